/*
 * Reads and writes rows of the ENV_ESTADOSFOREDIBUSMAE table through the sales connection from
 * BDAcceso. Two static readers return DataSets: one with the rows from a stored procedure, and one
 * with only the published rows, holding code and name. An instance carries one row's fields, but
 * Actualizar and Adicionar send only its Codigo and Publicado values, each inside its own
 * transaction, so both must be set before either call.
 */
using System;
using System.Web;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data;
namespace BraneTro.Clases
{
    /// <summary>
    /// Summary description for EstadosBusquedaMaestra
    /// </summary>
    public class EstadosBusquedaMaestra

    {
        private int intCodigo_l;
        public int Codigo
        {
            get { return intCodigo_l; }
            set { intCodigo_l = value; }
        }

        private string strNombre_l;
        public string Nombre
        {
            get { return strNombre_l; }
            set { strNombre_l = value; }
        }

        private string strDescripcion_l;
        public string Descripcion
        {
            get { return strDescripcion_l; }
            set { strDescripcion_l = value; }
        }

        private bool bolEstadoPublicado_l;
        public bool Publicado
        {
            get { return bolEstadoPublicado_l; }
            set { bolEstadoPublicado_l = value; }
        }

        private int intEstadoAnterior_l;
        public int EstadoAnterior
        {
            get { return intEstadoAnterior_l; }
            set { intEstadoAnterior_l = value; }
        }

        private bool bolVisible_l;
        public bool Visible
        {
            get { return bolVisible_l; }
            set { bolVisible_l = value; }
        }
        /// <summary>
        /// Método que devuelve un DataSet con la información de los estados de la busqueda maestra 
        /// </summary>
        public static DataSet TraerEstadosGuiaMaestra()
        {

            // Fill opens a closed connection itself and closes it again afterwards, which is why
            // no Open or Close call appears here.
            BDAcceso objBD = new BDAcceso();
            System.Data.SqlClient.SqlConnection objConn = objBD.GetConnectionPVentas();
            // The adapter's command keeps the default text command type, so the procedure name
            // alone is sent as the batch text.
            SqlDataAdapter DAAG = new SqlDataAdapter("ENV_GETESTADOSFOREDIBUSMAE", objConn);

            DataSet DSG = new DataSet();
            // The rows go into a DataSet table named ENV_ESTADOSFOREDIBUSMAE, and can be looked up
            // by that name.
            DAAG.Fill(DSG, "ENV_ESTADOSFOREDIBUSMAE");

            return DSG;
        }
        public void Actualizar()
        {

            BDAcceso objBD = new BDAcceso();
            System.Data.SqlClient.SqlConnection objConn = objBD.GetConnectionPVentas();
            // The command, parameters and transaction handling match Adicionar step for step; only
            // the procedure name differs.
            SqlCommand objCommand = new SqlCommand("ENV_UPDATEESTADOSFOREDIBUSMAE", objConn);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter objParaCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
            objParaCODEST.Value = intCodigo_l;
            objCommand.Parameters.Add(objParaCODEST);

            SqlParameter objPIndPublicado = new SqlParameter("@INDPUBLICADO", SqlDbType.Bit);
            objPIndPublicado.Value = this.Publicado;
            objCommand.Parameters.Add(objPIndPublicado);

            // The connection must be open before BeginTransaction can start a transaction. The
            // command must also be enlisted in that transaction before it runs, because SqlClient
            // rejects a command on a connection with an open transaction unless it is enlisted.
            objConn.Open();
            SqlTransaction objTrans = objConn.BeginTransaction();
            objCommand.Transaction = objTrans;

            try
            {
                objCommand.ExecuteNonQuery();

                objTrans.Commit();
                objConn.Close();

            }
            catch (Exception exc)
            {
                // On any failure the work is rolled back, the connection is closed and the
                // exception is passed on, so a failed call leaves no partial change.
                objTrans.Rollback();
                objConn.Close();
                throw exc;
            }
        }
        public void Adicionar()
        {

            BDAcceso objBD = new BDAcceso();
            System.Data.SqlClient.SqlConnection objConn = objBD.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("ENV_ADDESTADOSFOREDIBUSMAE", objConn);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter objParaCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
            objParaCODEST.Value = intCodigo_l;
            objCommand.Parameters.Add(objParaCODEST);

            SqlParameter objPIndPublicado = new SqlParameter("@INDPUBLICADO", SqlDbType.Bit);
            objPIndPublicado.Value = this.Publicado;
            objCommand.Parameters.Add(objPIndPublicado);

            objConn.Open();
            SqlTransaction objTrans = objConn.BeginTransaction();
            objCommand.Transaction = objTrans;

            try
            {
                objCommand.ExecuteNonQuery();

                objTrans.Commit();
                objConn.Close();

            }
            catch (Exception exc)
            {
                objTrans.Rollback();
                objConn.Close();
                throw exc;
            }
        }
        public static DataSet TraerCombo()
        {

            BDAcceso objBD = new BDAcceso();
            System.Data.SqlClient.SqlConnection objConn = objBD.GetConnectionPVentas();
            // Returns only CODEST and NOMEST of published rows, ordered by code.
            SqlDataAdapter DAAG = new SqlDataAdapter("SELECT CODEST, NOMEST FROM ENV_ESTADOSFOREDIBUSMAE WHERE INDPUBLICADO = 1 ORDER BY CODEST", objConn);

            DataSet DSG = new DataSet();
            DAAG.Fill(DSG, "ENV_ESTADOSFOREDIBUSMAE");

            return DSG;
        }
    }
}
