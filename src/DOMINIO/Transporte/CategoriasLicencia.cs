/*
 * Loads the driver-licence category list into a DataSet through one stored-procedure read. The
 * fields mirror a row, but the static method does not use them.
 */
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data;

namespace FENTEDEX.Clases.Transporte
{
    public class CategoriasLicencia
    {
        private long intId;
        private string strCodigo;
        private string strDescripcion;

        public long id { get { return intId; } set { intId = value; } }
        public string Codigo { get { return strCodigo; } set { strCodigo = value; } }
        public string Descripcion { get { return strDescripcion; } set { strDescripcion = value; } }

        /// <summary>
        /// Obtiene la lista de CategoriasLicencia
        /// </summary>
        public static DataSet TraerListaCategoriasLicencia()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection Conexion = objBD.GetConnectionPVentas();
            // Only the procedure name is given as command text. SQL Server runs a batch made of
            // just a procedure name as a call to it. Fill opens and closes the connection, and the
            // result table is named "get_TRP_CATEGORIASLICENCIA".
            SqlDataAdapter SqlAdaptador = new SqlDataAdapter("get_TRP_CATEGORIASLICENCIA", Conexion);
            DataSet Ds = new DataSet();
            //Llenamos el dataset
            SqlAdaptador.Fill(Ds, "get_TRP_CATEGORIASLICENCIA");
            return Ds;
        }	
    }
}
