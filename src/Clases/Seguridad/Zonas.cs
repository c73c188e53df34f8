/*
 * Reads and writes zone records (name, description, responsible user and parent zone) through
 * stored procedures on the connection from BDAcceso.GetConnectionPVentas. The int constructor
 * loads one zone into the fields from output parameters. ActualizarZona, AdicionarZona and
 * EliminarZona send those fields back, so an instance is filled either by that constructor or by
 * setting its properties first. A user or parent value of 0 means none: it is written as NULL, and
 * a NULL read back leaves the field at 0. AdicionarZona keeps the new code that the database
 * returns.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft;
using Newtonsoft.Json;
using BRIDEVEL.Componentes;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Seguridad
{
    public class Zonas
    {
        #region "Campos"
        /// <summary>
        /// Zone code. It stays 0 until the loading constructor or AdicionarZona sets it.
        /// </summary>
        private int intCodigo_g=0;
        private string strNombre_g;
        private string strDescripcion_g;
        /// <summary>
        /// A value of 0 means no responsible user. ActualizarZona and AdicionarZona send it as
        /// NULL.
        /// </summary>
        private int intUsuarioRes_g;
        /// <summary>
        /// A value of 0 means no parent zone and is written as NULL, like the responsible user.
        /// </summary>
        private int intZonaPadre_g;
        #endregion

        #region "Propiedades"
       /// <summary>
        /// codigo
        /// </summary>
        public int Codigo
        {
            set { intCodigo_g = value; }
            get { return intCodigo_g; }

        }
        /// <summary>
        /// nombre
        /// </summary>
        public string Nombre
        {
            set { strNombre_g = value; }
            get { return strNombre_g; }

        }
        /// <summary>
        /// descripcion
        /// </summary>
        public string Descripcion
        {
            set { strDescripcion_g = value; }
            get { return strDescripcion_g; }

        }
        /// <summary>
        /// usuario responsable
        /// </summary>
        public int UsuarioRes
        {
            set { intUsuarioRes_g = value; }
            get { return intUsuarioRes_g; }

        }
        /// <summary>
        /// zona padre
        /// </summary>
        public int ZonaPadre
        {
            set { intZonaPadre_g = value; }
            get { return intZonaPadre_g; }

        }
        #endregion

        #region "Constructor"
        public Zonas()
        { }

        /// <summary>
        /// Loads zone intCodigoZona_p through the output parameters of SEG_GETZONA. Their values
        /// are read only after ExecuteNonQuery, because output parameters are filled once the
        /// command has run.
        /// </summary>
        public Zonas(int intCodigoZona_p)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objComandoConexion = objConexion.GetConnectionPVentas();

            //Comando
            SqlCommand objComando = new SqlCommand("SEG_GETZONA", objComandoConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            //Parametros de Entrada
            SqlParameter objParametroEntrada = new SqlParameter("@CODZON", SqlDbType.Int);
            objParametroEntrada.Value = intCodigoZona_p;
            objComando.Parameters.Add(objParametroEntrada);
            //Parametros de Salida
            SqlParameter objParametroResultado = new SqlParameter("@NOMZON", SqlDbType.VarChar, 100);
            objParametroResultado.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametroResultado);
            SqlParameter objParametroResultado1 = new SqlParameter("@DESZON", SqlDbType.VarChar, 500);
            objParametroResultado1.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametroResultado1);
            SqlParameter objParametroResultado2 = new SqlParameter("@CODUSU", SqlDbType.Int);
            objParametroResultado2.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametroResultado2);
            SqlParameter objParametroResultado3 = new SqlParameter("@CODZONPAD", SqlDbType.Int);
            objParametroResultado3.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametroResultado3);
            
            //Ejecucion
            objComandoConexion.Open();
            objComando.ExecuteNonQuery();
            objComandoConexion.Close();

            // The code comes from the argument rather than from an output parameter.
            intCodigo_g=intCodigoZona_p;
            // A NULL name or description becomes an empty string through DBNull's ToString.
            strNombre_g = objParametroResultado.Value.ToString();
            strDescripcion_g = objParametroResultado1.Value.ToString();
            // A NULL user or parent leaves the field at 0, matching the write rule. For example, a
            // NULL @CODZONPAD keeps intZonaPadre_g at 0, and a later ActualizarZona sends NULL
            // again.
            if (objParametroResultado2.Value != Convert.DBNull)
                intUsuarioRes_g = (int)objParametroResultado2.Value;
            if(objParametroResultado3.Value!= Convert.DBNull)
                intZonaPadre_g = (int)objParametroResultado3.Value;
            
        }
        #endregion

        #region "Metodos"
        ////<summary>
        ///Metodo que actualiza una zona
        ///</summary>
        public void ActualizarZona()
        {

            // Sends every field, keyed by intCodigo_g, to SEG_ACTUALIZARZONA inside a transaction.
            // The transaction is committed on success, or rolled back before the exception is
            // rethrown.
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objComandoConexion = objConexion.GetConnectionPVentas();

            //Comando
            SqlCommand objComando = new SqlCommand("SEG_ACTUALIZARZONA", objComandoConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            //Parametros de Entrada
            SqlParameter objParametroUsuario = new SqlParameter("@CODZON", SqlDbType.Int);
            objParametroUsuario.Value = intCodigo_g;
            objComando.Parameters.Add(objParametroUsuario);

            SqlParameter objParametroNombre = new SqlParameter("@NOMZON", SqlDbType.VarChar, 100);
            objParametroNombre.Value = strNombre_g;
            objComando.Parameters.Add(objParametroNombre);

            SqlParameter objParametroApellido = new SqlParameter("@DESZON", SqlDbType.VarChar, 500);
            objParametroApellido.Value = strDescripcion_g;
            objComando.Parameters.Add(objParametroApellido);

            SqlParameter objParametroZona = new SqlParameter("@CODUSU", SqlDbType.Int);
            // UsuarioRes = 7 sends 7, while UsuarioRes = 0 sends NULL, so the zone is saved with
            // no responsible user.
            if (intUsuarioRes_g != 0)
                objParametroZona.Value = intUsuarioRes_g;
            else
                objParametroZona.Value = DBNull.Value;
            objComando.Parameters.Add(objParametroZona);

            SqlParameter objParametroZonaManager = new SqlParameter("@CODZONPAD", SqlDbType.Int);
            if (intZonaPadre_g != 0)
                objParametroZonaManager.Value = intZonaPadre_g;
            else
                objParametroZonaManager.Value = DBNull.Value;
            objComando.Parameters.Add(objParametroZonaManager);


            //Ejecucion
            objComandoConexion.Open();
            SqlTransaction objTransaccion = objComandoConexion.BeginTransaction();
            objComando.Transaction = objTransaccion;
            try
            {
                objComando.ExecuteNonQuery();
                objTransaccion.Commit();
                objComandoConexion.Close();
            }
            catch (Exception ex)
            {
                objTransaccion.Rollback();
                objComandoConexion.Close();
                throw ex;
            }

        }

        ////<summary>
        ///Metodo que adiciona una zona
        ///</summary>
        public void AdicionarZona()
        {

            // Uses the same parameters as ActualizarZona, except that @CODZON is an output here.
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objComandoConexion = objConexion.GetConnectionPVentas();

            //Comando
            SqlCommand objComando = new SqlCommand("SEG_INSERTARZONA", objComandoConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            //Parametros de salida
            SqlParameter objParametroCodigo = new SqlParameter("@CODZON", SqlDbType.Int);
            objParametroCodigo.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametroCodigo);

            //Parametros de Entrada
            SqlParameter objParametroNombre = new SqlParameter("@NOMZON", SqlDbType.VarChar, 100);
            objParametroNombre.Value = strNombre_g;
            objComando.Parameters.Add(objParametroNombre);

            SqlParameter objParametroApellido = new SqlParameter("@DESZON", SqlDbType.VarChar, 500);
            objParametroApellido.Value = strDescripcion_g;
            objComando.Parameters.Add(objParametroApellido);

            SqlParameter objParametroZona = new SqlParameter("@CODUSU", SqlDbType.Int);
            if (intUsuarioRes_g != 0)
                objParametroZona.Value = intUsuarioRes_g;
            else
                objParametroZona.Value = DBNull.Value;
            objComando.Parameters.Add(objParametroZona);

            SqlParameter objParametroZonaManager = new SqlParameter("@CODZONPAD", SqlDbType.Int);
            if (intZonaPadre_g != 0)
                objParametroZonaManager.Value = intZonaPadre_g;
            else
                objParametroZonaManager.Value = DBNull.Value;
            objComando.Parameters.Add(objParametroZonaManager);


            //Ejecucion
            objComandoConexion.Open();
            SqlTransaction objTransaccion = objComandoConexion.BeginTransaction();
            objComando.Transaction = objTransaccion;
            try
            {
                objComando.ExecuteNonQuery();
                // The new code is read before Commit, so the instance carries it into later
                // ActualizarZona or EliminarZona calls. If the value cannot be converted, the
                // exception rolls back the insert.
                intCodigo_g = Convert.ToInt32(objParametroCodigo.Value.ToString());

                objTransaccion.Commit();
                objComandoConexion.Close();
            }
            catch (Exception ex)
            {
                objTransaccion.Rollback();
                objComandoConexion.Close();
                throw ex;
            }

        }

        ////<summary>
        ///Metodo que elimina una zona
        ///</summary>
        public  void EliminarZona()
        {

            // Deletes the zone whose code is held in intCodigo_g, without a transaction.
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objComandoConexion = objConexion.GetConnectionPVentas();

            //Comando
            SqlCommand objComando = new SqlCommand("SEG_ELIMINARZONA", objComandoConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            //Parametros de entrada
            SqlParameter objParametroCodigoUsuario = new SqlParameter("@CODZON", SqlDbType.SmallInt);
            objParametroCodigoUsuario.Value = intCodigo_g;
            objComando.Parameters.Add(objParametroCodigoUsuario);

            //Ejecucion
            objComandoConexion.Open();
            try
            {
                objComando.ExecuteNonQuery();
                objComandoConexion.Close();
            }
            catch (Exception ex)
            {
                objComandoConexion.Close();
                throw ex;
            }
        }
        

        ////<summary>
        ///Metodo que retorna el listado de zonas
        ///</summary>
        public DataSet TraerListadoZonas()
        {        
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objComandoConexion = objConexion.GetConnectionPVentas();
            // The command text calls SEG_GETLISTADOZONASADM with a literal string argument. Fill
            // opens and closes the connection, and the rows go into a table named SEG_ZONAS. No
            // instance field is used.
            SqlDataAdapter objCommand = new SqlDataAdapter("SEG_GETLISTADOZONASADM 'ZonasEditar.aspx'", objComandoConexion);
            DataSet dsDatos = new DataSet();

            objCommand.Fill(dsDatos, "SEG_ZONAS");

            return dsDatos;
        }

        #endregion
    }
}
