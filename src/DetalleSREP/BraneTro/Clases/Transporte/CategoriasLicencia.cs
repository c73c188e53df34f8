/*
 * Loads license categories, each an id, code and description, into a DataSet through the
 * get_TRP_CATEGORIASLICENCIA procedure; the properties only wrap their private fields.
 */
using System.Data;
using System.Data.SqlClient;

namespace BraneTro.Clases.Transporte
{
    public class CategoriasLicencia
    {
        #region Propiedades
        private long intId;
        public long id
        {
            get { return intId; }
            set { intId = value; }
        }

        private string strCodigo;
        public string Codigo
        {
            get { return strCodigo; }
            set { strCodigo = value; }
        }

        private string strDescripcion;
        public string Descripcion
        {
            get { return strDescripcion; }
            set { strDescripcion = value; }
        }
        #endregion
        #region Metodos



        public static DataSet TraerListaCategoriasLicencia()
        {


            BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection conexion = objAccesoBD.GetConnectionPVentas();
            // This adapter constructor builds a text command, and SQL Server runs a batch that
            // starts with a procedure name as a call to that procedure, here with no parameters.
            SqlDataAdapter da = new SqlDataAdapter("get_TRP_CATEGORIASLICENCIA", conexion);


            DataSet ds = new DataSet();

            // The table is named after the procedure, and with no try block any database error
            // reaches the caller unchanged.
            da.Fill(ds, "get_TRP_CATEGORIASLICENCIA");


            return ds;
        }
        #endregion
    }
}
