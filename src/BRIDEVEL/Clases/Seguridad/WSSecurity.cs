/*
 * Holds two classes that share the GetConnectionPVentas connection pattern but no state.
 * WSSecurity checks credentials with two static methods. Each runs a stored procedure, reads a
 * single scalar, and turns it into a bool, with false for any error thrown while the command
 * executes. Zonas maps one zone row: its overloaded constructor loads a zone through output
 * parameters. AdicionarZona and ActualizarZona write the fields inside a transaction, and
 * EliminarZona deletes by the current code. In both reads and writes, a user or parent zone of 0
 * stands for a database null.
 */
using System;
using System.Web;

using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Seguridad
{
    /// <summary>
    /// Only static methods are used; the empty constructor holds no state.
    /// </summary>
    public class WSSecurity
    {
        public WSSecurity()
        {
        }

        /// <summary>
        /// Returns true only when SEG_GETACCESO_WS, given the user name and password, answers with
        /// the value 1.
        /// </summary>
        public static bool ConsultarUsuarioWS(string Usuario, string Psw)

        {
            bool esExiste = false;

            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("SEG_GETACCESO_WS", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;


            SqlParameter paramUsuario = new SqlParameter("@USUARIO", SqlDbType.VarChar, 50);
            paramUsuario.Value = Usuario;
            objComando.Parameters.Add(paramUsuario);

            SqlParameter paramPsw = new SqlParameter("@PSW", SqlDbType.VarChar, 50);
            paramPsw.Value = Psw;
            objComando.Parameters.Add(paramPsw);
            
            // Open is outside the try, so a connection failure reaches the caller as an exception
            // instead of returning false.
            objConexion.Open();
            
            try
            {
                // Only the exact text "1" gives true. A null scalar makes ToString throw, and the
                // catch then returns false, as does any other database error.
                if (objComando.ExecuteScalar().ToString() == "1")
                {
                    esExiste = true;
                }
            }
            catch
            {
                esExiste = false;
            }
            finally
            {
                // The finally closes the connection on both the success and the error path.
                objConexion.Close();
            }
            return esExiste;
        }

        /// <summary>
        /// Checks a user and key against a specific service and method name through
        /// SEG_VALIDARUSUARIOWS.
        /// </summary>
        public static bool ConsultarUsuarioWebService(string strServicio, string strMetodo, string strUsuario,
            string strClave)
        {
            bool esExiste = false;

            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("SEG_VALIDARUSUARIOWS", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            // Each value is sent as a 150-character VarChar built by BDAcceso.getSqlParameter.
            objComando.Parameters.Add(BDAcceso.getSqlParameter("SERVICIO", SqlDbType.VarChar, 150, strServicio, false));
            objComando.Parameters.Add(BDAcceso.getSqlParameter("METODO", SqlDbType.VarChar, 150, strMetodo, false));
            objComando.Parameters.Add(BDAcceso.getSqlParameter("USUARIO", SqlDbType.VarChar, 150, strUsuario, false));
            objComando.Parameters.Add(BDAcceso.getSqlParameter("CLAVE", SqlDbType.VarChar, 150, strClave, false));
            
            objConexion.Open();

            try
            {
                // Unlike ConsultarUsuarioWS, any result other than "0" gives true, so 1, 2 or -1
                // would all pass. A null result or an error gives false through the catch.
                if (objComando.ExecuteScalar().ToString() != "0")
                {
                    esExiste = true;
                }
            }
            catch (Exception)
            {
                esExiste = false;
            }
            finally
            {
                objConexion.Close();
            }
            return esExiste;
        }
    }
    /// <summary>
    /// Clase zonas
    /// </summary>
    public class Zonas
    {
        /// <summary>
        /// intUsuarioRes_g and intZonaPadre_g use 0 for "none": the load constructor leaves them at
        /// 0 when the database returns null. The writes send null whenever they are 0.
        /// </summary>
        int intCodigo_g;
        string strNombre_g;
        string strDescripcion_g;
        int intUsuarioRes_g;
        int intZonaPadre_g;

        /// <summary>
        /// Codigo
        /// </summary>
        public int Codigo
        {
            get { return intCodigo_g; }
            set { intCodigo_g = value; }
        }
        /// <summary>
        /// Nombre
        /// </summary>
        public string Nombre
        {
            get { return strNombre_g; }
            set { strNombre_g = value; }
        }
        /// <summary>
        /// Descripción
        /// </summary>
        public string Descripcion
        {
            get { return strDescripcion_g; }
            set { strDescripcion_g = value; }
        }
        /// <summary>
        /// Usuario Responsable
        /// </summary>
        public int UsuarioRes
        {
            get { return intUsuarioRes_g; }
            set { intUsuarioRes_g = value; }
        }
        /// <summary>
        /// Codigo Zona padre
        /// </summary>
        public int ZonaPadre
        {
            get { return intZonaPadre_g; }
            set { intZonaPadre_g = value; }
        }

        /// <summary>
        /// Construnctor
        /// </summary>
        public Zonas() { }
        /// <summary>
        /// Constructor sobrecargado
        /// </summary>
        /// <param name="intCodigoZona_p">Codigo zona</param>
        public Zonas(int intCodigoZona_p)
        {
            // Loads the zone with the given code. SEG_GETZONA returns every column except the code
            // through output parameters, so no result set is read.
            BDAcceso objBD = new BDAcceso();
            System.Data.SqlClient.SqlConnection objConexion = objBD.GetConnectionPVentas();
            System.Data.SqlClient.SqlCommand objComando = new System.Data.SqlClient.SqlCommand("SEG_GETZONA", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            System.Data.SqlClient.SqlParameter paramCodigoZona = new
                System.Data.SqlClient.SqlParameter("@CODZON", SqlDbType.Int);
            paramCodigoZona.Value = intCodigoZona_p;
            objComando.Parameters.Add(paramCodigoZona);

            // Output VarChar parameters need a size; at most 100 and 500 characters can come back
            // for the name and description.
            System.Data.SqlClient.SqlParameter paramNombreZona = new
                System.Data.SqlClient.SqlParameter("@NOMZON", SqlDbType.VarChar, 100);
            paramNombreZona.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(paramNombreZona);

            System.Data.SqlClient.SqlParameter paramDescripcionZona = new
                System.Data.SqlClient.SqlParameter("@DESZON", SqlDbType.VarChar, 500);
            paramDescripcionZona.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(paramDescripcionZona);

            System.Data.SqlClient.SqlParameter paramUsuarioRes = new
                System.Data.SqlClient.SqlParameter("@CODUSU", SqlDbType.Int);
            paramUsuarioRes.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(paramUsuarioRes);

            System.Data.SqlClient.SqlParameter paramZonaPadre = new
                System.Data.SqlClient.SqlParameter("@CODZONPAD", SqlDbType.Int);
            paramZonaPadre.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(paramZonaPadre);

            objConexion.Open();
            objComando.ExecuteNonQuery();
            // Output values are already filled in once ExecuteNonQuery returns, so the connection
            // can be closed before they are read. There is no try, so an error leaves the
            // connection open and goes to the caller.
            objConexion.Close();
            intCodigo_g = intCodigoZona_p;
            // DBNull.Value.ToString() is an empty string, so a null name or description becomes ""
            // rather than null.
            strNombre_g = paramNombreZona.Value.ToString();
            strDescripcion_g = paramDescripcionZona.Value.ToString();
            // The casts assume the procedure returns ints; a null leaves the field at 0.
            if (paramUsuarioRes.Value != DBNull.Value)
            {
                intUsuarioRes_g = (int)paramUsuarioRes.Value;
            }
            if (paramZonaPadre.Value != DBNull.Value)
            {
                intZonaPadre_g = (int)paramZonaPadre.Value;
            }
        }
        /// <summary>
        /// Actualizar zona
        /// </summary>
        public void ActualizarZona()
        {
            // Updates the row identified by intCodigo_g with the current name, description,
            // responsible user and parent zone inside a transaction.
            BDAcceso objBD = new BDAcceso();
            System.Data.SqlClient.SqlConnection objConexion = objBD.GetConnectionPVentas();
            System.Data.SqlClient.SqlCommand objComando = new System.Data.SqlClient.SqlCommand("SEG_ACTUALIZARZONA", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            //Parametro CODZON
            System.Data.SqlClient.SqlParameter paramCodigoZona = new
                System.Data.SqlClient.SqlParameter("@CODZON", SqlDbType.Int);
            paramCodigoZona.Value = intCodigo_g;
            objComando.Parameters.Add(paramCodigoZona);

            //Parametro NOMZON
            System.Data.SqlClient.SqlParameter paramNombreZona = new
                System.Data.SqlClient.SqlParameter("@NOMZON", SqlDbType.VarChar, 100);
            paramNombreZona.Value = strNombre_g;
            objComando.Parameters.Add(paramNombreZona);

            //Parametro DESZON
            System.Data.SqlClient.SqlParameter paramDescripcionZona = new
                System.Data.SqlClient.SqlParameter("@DESZON", SqlDbType.VarChar, 500);
            paramDescripcionZona.Value = strDescripcion_g;
            objComando.Parameters.Add(paramDescripcionZona);

            //Parametro CODUSU
            System.Data.SqlClient.SqlParameter paramUsuarioRes = new
                System.Data.SqlClient.SqlParameter("@CODUSU", SqlDbType.Int);
            // Reverses the constructor's mapping: 0 goes out as NULL, so a zone loaded with no
            // responsible user can be saved back without inventing user 0.
            if (intUsuarioRes_g != 0)
            {
                paramUsuarioRes.Value = intUsuarioRes_g;
            }
            else
            {
                paramUsuarioRes.Value = DBNull.Value;
            }
            objComando.Parameters.Add(paramUsuarioRes);

            //Parametro CODZONPAD
            System.Data.SqlClient.SqlParameter paramZonaPadre = new
                System.Data.SqlClient.SqlParameter("@CODZONPAD", SqlDbType.Int);
            if (intZonaPadre_g != 0)
            {
                paramZonaPadre.Value = intZonaPadre_g;
            }
            else
            {
                paramZonaPadre.Value = DBNull.Value;
            }
            objComando.Parameters.Add(paramZonaPadre);

            //Abrimos la  conexion
            objConexion.Open();
            //Abrimos la transacion
            System.Data.SqlClient.SqlTransaction objTransaction = objConexion.BeginTransaction();
            // The command is enlisted in the transaction before it runs, and the catch rolls back
            // and closes before rethrowing.
            objComando.Transaction = objTransaction;

            try
            {
                //Actualizamos la zona
                objComando.ExecuteNonQuery();
                //Aplicamos el cambio
                objTransaction.Commit();
                objConexion.Close();
            }
            catch (Exception e)
            {
                objTransaction.Rollback();
                objConexion.Close();
                //Retornamos la excepcion
                throw e;
            }
        }
        /// <summary>
        /// Adicionar Zona
        /// </summary>
        public void AdicionarZona()
        {
            // Inserts a new zone from the current fields. The database assigns the code and this
            // method writes it back into Codigo.
            BDAcceso objBD = new BDAcceso();
            System.Data.SqlClient.SqlConnection objConexion = objBD.GetConnectionPVentas();
            System.Data.SqlClient.SqlCommand objComando = new System.Data.SqlClient.SqlCommand("SEG_INSERTARZONA", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            //Parametro CODZON
            System.Data.SqlClient.SqlParameter paramCodigoZona = new
                System.Data.SqlClient.SqlParameter("@CODZON", SqlDbType.Int);
            // @CODZON is output only here: any Codigo already set is ignored by the insert.
            paramCodigoZona.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(paramCodigoZona);

            //Parametro NOMZON
            System.Data.SqlClient.SqlParameter paramNombreZona = new
                System.Data.SqlClient.SqlParameter("@NOMZON", SqlDbType.VarChar, 100);
            paramNombreZona.Value = strNombre_g;
            objComando.Parameters.Add(paramNombreZona);

            //Parametro DESZON
            System.Data.SqlClient.SqlParameter paramDescripcionZona = new
                System.Data.SqlClient.SqlParameter("@DESZON", SqlDbType.VarChar, 500);
            paramDescripcionZona.Value = strDescripcion_g;
            objComando.Parameters.Add(paramDescripcionZona);

            //Parametro CODUSU
            System.Data.SqlClient.SqlParameter paramUsuarioRes = new
                System.Data.SqlClient.SqlParameter("@CODUSU", SqlDbType.Int);
            if (intUsuarioRes_g != 0)
            {
                paramUsuarioRes.Value = intUsuarioRes_g;
            }
            else
            {
                paramUsuarioRes.Value = DBNull.Value;
            }
            objComando.Parameters.Add(paramUsuarioRes);

            //Parametro CodZonPad
            System.Data.SqlClient.SqlParameter paramZonaPadre = new
                System.Data.SqlClient.SqlParameter("@CODZONPAD", SqlDbType.Int);
            if (intZonaPadre_g != 0)
            {
                paramZonaPadre.Value = intZonaPadre_g;
            }
            else
            {
                paramZonaPadre.Value = DBNull.Value;
            }
            objComando.Parameters.Add(paramZonaPadre);

            //Abrimos la conexion
            objConexion.Open();
            //Abrimos la transaccion
            System.Data.SqlClient.SqlTransaction objTransaction = objConexion.BeginTransaction();
            objComando.Transaction = objTransaction;

            // The new code is read from the output parameter after the insert but before Commit.
            // The Convert goes through ToString, so a null output would fail here and roll the
            // insert back.
            try
            {
                //Insertamos la zona
                objComando.ExecuteNonQuery();
                //Tomamos el codigo de la zona insertada
                intCodigo_g = Convert.ToInt32(paramCodigoZona.Value.ToString());
                //Aplicamos el cambio
                objTransaction.Commit();
                objConexion.Close();
            }
            catch (Exception e)
            {
                objTransaction.Rollback();
                objConexion.Close();
                //Retornamos la excepcion
                throw e;
            }
        }
        /// <summary>
        /// Eliminar zona
        /// </summary>
        public void EliminarZona()
        {
            //Abrimos la conexión
            BDAcceso objBD = new BDAcceso();
            // Deletes the zone whose code is in intCodigo_g, so Codigo must be set first, by the
            // loading constructor, the property or AdicionarZona.
            System.Data.SqlClient.SqlConnection objConexion = objBD.GetConnectionPVentas();
            System.Data.SqlClient.SqlCommand objComando = new SqlCommand("SEG_ELIMINARZONA", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            //Parametro CODZON
            System.Data.SqlClient.SqlParameter paramCodigoZona = new
                System.Data.SqlClient.SqlParameter("@CODZON", SqlDbType.SmallInt);
            // The code is sent as SmallInt here, while the other zone procedures send it as Int.
            paramCodigoZona.Value = intCodigo_g;
            objComando.Parameters.Add(paramCodigoZona);

            // Open is outside the try, so only execution errors reach the close in the catch.
            // Nothing is wrapped in a transaction.
            objConexion.Open();
            try
            {
                //Elimina la zona
                objComando.ExecuteNonQuery();
                objConexion.Close();
            }
            catch (Exception ex)
            {
                objConexion.Close();
                //Enviamos la excepción a la capa superior
                throw ex;
            }
        }
        /// <summary>
        /// Traer listado de zonas (dataset)
        /// </summary>
        /// <returns></returns>
        public DataSet TraerListadoZonas()
        {
           
            // Uses no instance field. The command text calls SEG_GETLISTADOZONASADM with the
            // literal argument 'ZonasEditar.aspx' as a plain text command. Fill opens and closes
            // the connection and names the table "SEG_ZONAS".
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlDataAdapter dtsDatos = new SqlDataAdapter("SEG_GETLISTADOZONASADM 'ZonasEditar.aspx'", objConexion);
            DataSet dtsTMP = new DataSet();
            dtsDatos.Fill(dtsTMP, "SEG_ZONAS");
            return dtsTMP;
        }
    }
}
