/*
 * Checks web-service credentials by calling a stored procedure and reading its single scalar
 * result. Both static methods follow the same path: they build parameters, open the connection
 * from BDAcceso.GetConnectionPVentas, run ExecuteScalar, compare the result text and close the
 * connection in finally. Any error during execution is caught and reported as false. Opening the
 * connection happens outside the try, so a failure there still throws.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;


namespace BraneTro.Clases.Seguridad
{
    public class WSSecurity
    {
        public WSSecurity()
        { }

        ///<summary>
        ///Metodo que verifica un usuario de autenticacion web services
        ///</summary>
        public static bool ConsultarUsuarioWS(string Usuario, string Psw)
        {
            //Resultado
            bool Resultado = false;

            //Conexion
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objComandoConexion = objConexion.GetConnectionPVentas();

            //Comando
            SqlCommand objComando = new SqlCommand("SEG_GETACCESO_WS", objComandoConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            //Parametros de Entrada
            SqlParameter objParametroUsuario = new SqlParameter("@USUARIO", SqlDbType.VarChar, 50);
            objParametroUsuario.Value = Usuario;
            objComando.Parameters.Add(objParametroUsuario);

            SqlParameter objParametroPsw = new SqlParameter("@PSW", SqlDbType.VarChar, 50);
            objParametroPsw.Value = Psw;
            objComando.Parameters.Add(objParametroPsw);

            //Ejecucion
            objComandoConexion.Open();
            try
            {
                // Only the exact text "1" grants access. If the procedure returns no row,
                // ExecuteScalar yields null, ToString throws, and the catch turns that into false.
                string strResultado = objComando.ExecuteScalar().ToString();
                if(strResultado == "1") Resultado = true;
            }
            catch (Exception)
            {
                Resultado = false;
            }
            finally
            {
                objComandoConexion.Close();
            }
            return Resultado;
        }

        ///<summary>
        ///Metodo que verifica un usuario de autenticacion web services
        ///</summary>
        public static bool ConsultarUsuarioWebService(string strServicio, string strMetodo, string strUsuario, string strClave)
        {
            //Resultado
            bool Resultado = false;

            //Conexion
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objComandoConexion = objConexion.GetConnectionPVentas();

            //Comando
            SqlCommand objComando = new SqlCommand("SEG_VALIDARUSUARIOWS", objComandoConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            //Parametros de Entrada
            objComando.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("SERVICIO", SqlDbType.VarChar, 150, strServicio, false));
            objComando.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("METODO", SqlDbType.VarChar, 150, strMetodo, false));
            objComando.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("USUARIO", SqlDbType.VarChar, 150, strUsuario, false));
            objComando.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("CLAVE", SqlDbType.VarChar, 150, strClave, false));

            //Ejecucion
            objComandoConexion.Open();
            try
            {
                // Unlike ConsultarUsuarioWS, any result other than "0" counts as valid, so 1 and 5
                // both give true. No row still ends in false through the caught exception.
                string strResultado = objComando.ExecuteScalar().ToString();
                if (strResultado != "0") Resultado = true;
            }
            catch (Exception)
            {
                Resultado = false;
            }
            finally
            {
                objComandoConexion.Close();
            }
            return Resultado;
        }
    }
}
