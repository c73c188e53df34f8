/*
 * Writes one application log row, holding the screen, user code and error text, through the
 * INSERT_LOG_APP stored procedure. It opens a new connection on each call.
 */
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Componentes.Logs
{
    public class LogApp
    {
        public LogApp()
        {
        }

        public void reportarLog(int intUsuario, string strPantalla, string strError)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection cnx = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("INSERT_LOG_APP",cnx);
            objComando.CommandType = CommandType.StoredProcedure;

            // The screen name parameter is limited to 100 characters, while the error text has no
            // declared size.
            SqlParameter p1 = new SqlParameter("@PANTALLA",SqlDbType.NVarChar, 100);
            p1.Value = strPantalla;
            objComando.Parameters.Add(p1);

            SqlParameter p2 = new SqlParameter("@CODUSU", SqlDbType.Int);
            p2.Value = intUsuario;
            objComando.Parameters.Add(p2);

            SqlParameter p3 = new SqlParameter("@ERROR", SqlDbType.NVarChar);
            p3.Value= strError;
            objComando.Parameters.Add(p3);

            // No transaction is used, so the insert commits on its own once ExecuteNonQuery
            // returns.
            cnx.Open();
            objComando.ExecuteNonQuery();
            cnx.Close();
        }

    }
}
