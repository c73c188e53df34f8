/*
 * Loads the list of states into a DataSet through a single stored-procedure read. The id, code and
 * description fields mirror a row, but the static method does not fill them.
 */
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data;

namespace FENTEDEX.Clases.Transporte
{
    public class Estado
    {
        private long intId;
        private int intCodigo;
        private string strDescripcion;

        public long id { get { return intId; } set { intId = value; } }
        public int Codigo { get { return intCodigo; } set { intCodigo = value; } }
        public string Descripcion { get { return strDescripcion; } set { strDescripcion = value; } }

        /// <summary>
        /// Obtiene la lista de Estados
        /// </summary>
        public static DataSet TraerListaEstado()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection Conexion = objBD.GetConnectionPVentas();
            // Only the procedure name is given as command text, and SQL Server runs such a batch
            // as a call to that procedure. Fill opens and closes the connection itself.
            SqlDataAdapter SqlAdaptador = new SqlDataAdapter("get_TRP_ESTADOS", Conexion);
            // The result table is named "TRP_ESTADOS", not after the procedure, so readers must
            // use that name.
            DataSet Ds = new DataSet();
            //Llenamos el dataset
            SqlAdaptador.Fill(Ds, "TRP_ESTADOS");
            return Ds;
        }	
    }
}
