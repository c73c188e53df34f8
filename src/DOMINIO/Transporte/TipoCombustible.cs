/*
 * Loads the list of fuel types into a DataSet through one stored-procedure read. The fields mirror
 * a row, but the static method does not use them.
 */
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data;

namespace FENTEDEX.Clases.Transporte
{
    public class TipoCombustible
    {
        private long intId;
        private string strCodigo;
        private string strDescripcion;

        public long id { get { return intId; } set { intId = value; } }
        public string Codigo { get { return strCodigo; } set { strCodigo = value; } }
        public string Descripcion { get { return strDescripcion; } set { strDescripcion = value; } }

        /// <summary>
        /// Obtiene la lista de tipos de combustible
        /// </summary>
        public static DataSet TraerListaTipoCombustible()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection Conexion = objBD.GetConnectionPVentas();
            // Only the procedure name is given as command text, and SQL Server runs such a batch
            // as a call to it. Fill opens and closes the connection, and the result table is named
            // "get_TRP_TIPOCOMBUSTIBLE".
            SqlDataAdapter SqlAdaptador = new SqlDataAdapter("get_TRP_TIPOCOMBUSTIBLE", Conexion);
            DataSet Ds = new DataSet();
            //Llenamos el dataset
            SqlAdaptador.Fill(Ds, "get_TRP_TIPOCOMBUSTIBLE");
            return Ds;
        }		
    }
}
