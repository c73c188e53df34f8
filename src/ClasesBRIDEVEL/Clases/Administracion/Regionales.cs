using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Componentes.Exceptions;

using BraneTro.Clases.Seguridad;
namespace BraneTro.Clases.Administracion
{
    /// <summary>
    /// Clase que controla las acciones relacionadas con la entidad de regional
    /// dentro del sistema
    /// </summary>
    public class Regional
    {
        #region Variables
        private string strCodigo_l = "";

        /// <summary>
        /// Objeto con la información del país dentro del cual está la regional
        /// </summary>
        private Pais objPais_t;

        private string strNombre_l = "";
        private double dblPorcentajeFlete_l = 0.00;
        private string strConsecutivoDespacho_l = "";
        private string strConsecutivoTransferenciaBolsa_l = "";
        /// <summary>
        /// 0 marks a regional without a responsible user, and it is also the value a NULL from the
        /// database loads as.
        /// </summary>
        private int intUsuarioRes_l = 0;
        private string strVendorID_l = "";

        #endregion

        #region Propiedades

        /// <summary>
        /// Código de la regional dentro del país
        /// </summary>
        public string Codigo
        {
            get { return strCodigo_l; }
            set { strCodigo_l = value; }
        }

        /// <summary>
        /// Objeto con la información del país dentro del cual está la regional
        /// </summary>
        public Pais Pais
        {
            get { return objPais_t; }
            set { objPais_t = value; }
        }

        /// <summary>
        /// Nombre de la regional
        /// </summary>
        public string Nombre
        {
            get { return strNombre_l; }
            set { strNombre_l = value; }
        }

        /// <summary>
        /// Porcentaje del valor del flete cobrado sobre la regional
        /// </summary>
        public double PorcentajeFlete
        {
            get { return dblPorcentajeFlete_l; }
            set { dblPorcentajeFlete_l = value; }
        }

        /// <summary>
        /// Consecutivo de las guías de la regional
        /// </summary>
        public string ConsecutivoDespachoRegional
        {
            get { return strConsecutivoDespacho_l; }
            set { strConsecutivoDespacho_l = value; }
        }

        /// <summary>
        /// Consecutivo de las transferencias de dinero realizadas por la regional
        /// </summary>
        public string ConsecutivoTransferenciaBolsa
        {
            get { return strConsecutivoTransferenciaBolsa_l; }
            set { strConsecutivoTransferenciaBolsa_l = value; }
        }

        /// <summary>
        /// Usuario responsable de la regional en el caso que exista alguno
        /// En el caso contrario cuando la regional no tiene responsable entonces 
        /// el usuario que viene en este campo es cero
        /// </summary>
        public int UsuarioRes
        {
            get { return intUsuarioRes_l; }
            set { intUsuarioRes_l = value; }
        }

        public string VendorId
        {
            get { return strVendorID_l; }
            set { strVendorID_l = value; }
        }
        #endregion

        #region Constructores

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public Regional()
        {
            // Creating an empty Pais lets AdicionarRegional and ActualizarRegional read
            // Pais.Codigo without a country being assigned first.
            objPais_t = new Pais();
        }

        /// <summary>
        /// Constructor que carga la información de la clase a partir
        /// de los códigos del país y la regional pasados como parámetros
        /// </summary>
        /// <param name="strPais_p">
        /// Código del páis al cual pertenece la regional 
        /// </param>
        /// <param name="strRegional_p">
        /// Código de la regional 
        /// </param>
        public Regional(string strPais_p, string strRegional_p)
        {
            BDAcceso objBd = new BDAcceso();
            SqlConnection objConexion = objBd.GetConnectionPVentas();

            /// Se crea el comando que va a consultar la información de la regional
            string strSql = "GEN_GETREGIONAL";

            SqlCommand objSqlCommand = new SqlCommand(strSql, objConexion);
            objSqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter param;

            /// Se agregan los parámetros de entrada
            param = new SqlParameter("@CODPAI", System.Data.SqlDbType.VarChar, 3);
            param.Value = strPais_p;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 5);
            param.Value = strRegional_p;
            objSqlCommand.Parameters.Add(param);

            /// Se agregan los parámetros de salida
            param = new SqlParameter("@NOMREG", System.Data.SqlDbType.VarChar, 50);
            // Variable-length output parameters need a Size; a string output declared with size 0
            // is rejected when the command executes.
            param.Direction = System.Data.ParameterDirection.Output;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@CODUSU", System.Data.SqlDbType.Int);
            param.Direction = System.Data.ParameterDirection.Output;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@PRCFLT", System.Data.SqlDbType.Float);
            param.Direction = System.Data.ParameterDirection.Output;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@CONDESREG", System.Data.SqlDbType.VarChar, 10);
            param.Direction = System.Data.ParameterDirection.Output;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@CONTRABOLREG", System.Data.SqlDbType.VarChar, 10);
            param.Direction = System.Data.ParameterDirection.Output;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@VENID", System.Data.SqlDbType.VarChar,20);
            param.Direction = System.Data.ParameterDirection.Output;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@PUERTAEMBARQUE", System.Data.SqlDbType.VarChar, 30);
            param.Direction = System.Data.ParameterDirection.Output;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@INDREEX", System.Data.SqlDbType.Bit);
            param.Direction = System.Data.ParameterDirection.Output;
            objSqlCommand.Parameters.Add(param);

            /// Se abre conexión y se ejecuta la instrucción
            objConexion.Open();
            objSqlCommand.ExecuteNonQuery();

            /// Se cierra la conexión con la base de datos
            objConexion.Close();

            /// Se cargan los valores a la clase
            strCodigo_l = strRegional_p;
            // The country object is built from the code passed in, not from any procedure output.
            objPais_t = new Pais(strPais_p);
            // A NULL text output turns into an empty string through DBNull.ToString.
            strNombre_l = ((SqlParameter)objSqlCommand.Parameters["@NOMREG"]).Value.ToString();
            dblPorcentajeFlete_l = Convert.ToDouble(((SqlParameter)objSqlCommand.Parameters["@PRCFLT"]).Value.ToString());
            strConsecutivoDespacho_l = ((SqlParameter)objSqlCommand.Parameters["@CONDESREG"]).Value.ToString();
            strConsecutivoTransferenciaBolsa_l = ((SqlParameter)objSqlCommand.Parameters["@CONTRABOLREG"]).Value.ToString();
            strVendorID_l = ((SqlParameter)objSqlCommand.Parameters["@VENID"]).Value.ToString();
            // A NULL responsible user leaves UsuarioRes at 0, and the insert and update send 0
            // back as NULL. This way 0 and NULL stand for the same state: no responsible user.
            if (((SqlParameter)objSqlCommand.Parameters["@CODUSU"]).Value != DBNull.Value)
                intUsuarioRes_l = (int)((SqlParameter)objSqlCommand.Parameters["@CODUSU"]).Value;
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Método encargado de actualizar la información de la regional
        /// </summary>
        public void ActualizarRegional()
        {
            // Every field is written, keyed by country and regional code. All properties must hold
            // their intended values before the call, not only the ones that changed.
            BDAcceso objBd = new BDAcceso();
            SqlConnection objConexion = objBd.GetConnectionPVentas();

            string strSql = "GEN_ACTUALIZARREGIONAL";

            SqlCommand objSqlCommand = new SqlCommand(strSql, objConexion);
            objSqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter param;

            //Agregar cada uno de los campos que requiere el procedimiento almacenado
            param = new SqlParameter("@CODPAI", System.Data.SqlDbType.VarChar, 3);
            param.Value = objPais_t.Codigo;
            objSqlCommand.Parameters.Add(param);

            // A value longer than the declared size is cut to that size when sent. For example, a
            // 7-character regional code arrives as its first 5 characters.
            param = new SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 5);
            param.Value = strCodigo_l;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@NOMREG", System.Data.SqlDbType.VarChar, 50);
            param.Value = strNombre_l;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@PRCFLT", System.Data.SqlDbType.Float);
            param.Value = dblPorcentajeFlete_l;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@CODUSU", System.Data.SqlDbType.Int);
            // 0 marks a regional with no responsible user and is sent as NULL, never as the number
            // 0.
            if (intUsuarioRes_l != 0)
                param.Value = intUsuarioRes_l;
            else
                param.Value = System.DBNull.Value;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@CONDESREG", System.Data.SqlDbType.VarChar, 10);
            param.Value = strConsecutivoDespacho_l;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@CONTRABOLREG", System.Data.SqlDbType.VarChar, 10);
            param.Value = strConsecutivoTransferenciaBolsa_l;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@VENID", System.Data.SqlDbType.VarChar,20);
            param.Value = strVendorID_l;
            objSqlCommand.Parameters.Add(param);
            /// Cuando ya se pusieron los parámetros del comando SQL se abre la conexión y
            /// se inicia la transacción
            objConexion.Open();
            SqlTransaction tran = objConexion.BeginTransaction();

            // ADO.NET rejects a command whose Transaction property is not set while a local
            // transaction is pending on its connection. This assignment must therefore come before
            // ExecuteNonQuery.
            objSqlCommand.Transaction = tran;

            /// Se trata de ejecutar el procedimiento, en el caso que este falle  
            /// Se devuelven todos los cambios y se cierra la conexión
            /// En el caso de que el procedimiento se haya ejecutado correctamente
            /// Se guarda la información de la transacción y se cierra la conexión
            try
            {
                objSqlCommand.ExecuteNonQuery();
                tran.Commit();
                objConexion.Close();
            }
            catch (Exception excepcion)
            {
                tran.Rollback();
                objConexion.Close();
                throw excepcion;
            }
        }

        /// <summary>
        /// Método encargado de adicionar regionales al sistema
        /// </summary>
        public void AdicionarRegional()
        {
            // Sends the same fields as ActualizarRegional, with the same NULL rule for a
            // responsible user of 0, inside its own transaction.
            BDAcceso objBd = new BDAcceso();
            SqlConnection objConexion = objBd.GetConnectionPVentas();

            string strSql = "GEN_INSERTARREGIONAL";

            SqlCommand objSqlCommand = new SqlCommand(strSql, objConexion);
            objSqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter param;

            //Agregar cada uno de los campos que requiere el procedimiento almacenado
            param = new SqlParameter("@CODPAI", System.Data.SqlDbType.VarChar, 3);
            param.Value = objPais_t.Codigo;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 5);
            param.Value = strCodigo_l;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@NOMREG", System.Data.SqlDbType.VarChar, 50);
            param.Value = strNombre_l;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@PRCFLT", System.Data.SqlDbType.Float);
            param.Value = dblPorcentajeFlete_l;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@CODUSU", System.Data.SqlDbType.Int);
            if (intUsuarioRes_l != 0)
                param.Value = intUsuarioRes_l;
            else
                param.Value = System.DBNull.Value;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@CONDESREG", System.Data.SqlDbType.VarChar, 10);
            param.Value = strConsecutivoDespacho_l;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@CONTRABOLREG", System.Data.SqlDbType.VarChar, 10);
            param.Value = strConsecutivoTransferenciaBolsa_l;
            objSqlCommand.Parameters.Add(param);

            param = new SqlParameter("@VENID", System.Data.SqlDbType.VarChar,20);
            param.Value = strVendorID_l;
            objSqlCommand.Parameters.Add(param);
            /// Cuando ya se pusieron los parámetros del comando SQL se abre la conexión y
            /// se inicia la transacción
            objConexion.Open();
            SqlTransaction tran = objConexion.BeginTransaction();
            objSqlCommand.Transaction = tran;

            /// Se trata de ejecutar el procedimiento, en el caso que este falle  
            /// Se devuelven todos los cambios y se cierra la conexión
            /// En el caso de que el procedimiento se haya ejecutado correctamente
            /// Se guarda la información de la transacción y se cierra la conexión
            try
            {
                objSqlCommand.ExecuteNonQuery();
                tran.Commit();
                objConexion.Close();
            }
            catch (Exception excepcion)
            {
                tran.Rollback();
                objConexion.Close();
                throw excepcion;
            }
        }

        /// <summary>
        /// Método encargado de eliminar las regionales en el sistema
        /// </summary>
        /// <param name="strPais_p">
        /// Código del país al cual pertenece la regional
        /// </param>
        /// <param name="strRegional">
        /// Código de la regional que vamos a eliminar
        /// </param>
        public void EliminarRegional(string strPais_p, string strRegional)
        {
            // Works from its parameters alone, so the instance's own fields play no part. It runs
            // without an explicit transaction.
            BDAcceso objBd = new BDAcceso();
            SqlConnection objConexion = objBd.GetConnectionPVentas();

            string strSql = "GEN_ELIMINARREGIONAL";

            SqlCommand objSqlCommand = new SqlCommand(strSql, objConexion);
            objSqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter param;

            /// Se agrega el país
            param = new SqlParameter("@CODPAI", System.Data.SqlDbType.VarChar, 3);
            param.Value = strPais_p;
            objSqlCommand.Parameters.Add(param);

            /// Se agrega la regional
            param = new SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 5);
            param.Value = strRegional;
            objSqlCommand.Parameters.Add(param);

            /// Se abre la conexión
            objConexion.Open();

            /// Se ejecuta el procedimiento y se cierra la conexión
            try
            {
                objSqlCommand.ExecuteNonQuery();
                objConexion.Close();
            }
            catch (Exception excepcion)
            {
                objConexion.Close();
                throw excepcion;
            }
        }

        /// <summary>
        /// Método encargado de incrementar el consecutivo del despacho
        /// </summary>
        public string GenerarConsecutivoGuia(SqlTransaction objTransaccion_p)
        {
            try
            {
                string consecutivo;

                string doChange = "GEN_INCREMENTARCONSECUTIVODESPACHOREGIONAL";

                // The command runs on the caller's connection and transaction, and this method
                // never opens, commits or closes them. The caller must pass a transaction on an
                // open connection, and rolling that transaction back also undoes the increment.
                SqlCommand cambiar = new SqlCommand(doChange, objTransaccion_p.Connection);
                cambiar.Transaction = objTransaccion_p;
                cambiar.CommandType = System.Data.CommandType.StoredProcedure;

                cambiar.Parameters.Add("@CODREG", System.Data.SqlDbType.VarChar, 5);
                cambiar.Parameters["@CODREG"].Value = strCodigo_l;

                cambiar.Parameters.Add("@CONDESREG", System.Data.SqlDbType.VarChar, 10);
                cambiar.Parameters["@CONDESREG"].Direction = System.Data.ParameterDirection.Output;

                cambiar.ExecuteNonQuery();
                consecutivo = cambiar.Parameters["@CONDESREG"].Value.ToString();

                ConfiguracionSistema objConfi = new ConfiguracionSistema();

                consecutivo = objConfi.FormatearConsecutivo(consecutivo);
                // The field keeps the value returned by FormatearConsecutivo, while the
                // constructor stores the raw @CONDESREG output. What the property holds therefore
                // depends on which of the two set it last.
                strConsecutivoDespacho_l = consecutivo;
                return consecutivo;
            }
            catch (Exception excepion)
            {
                throw excepion;
            }
        }

        /// <summary>
        /// Same pattern as GenerarConsecutivoGuia, for the money transfer consecutive: it runs
        /// inside the caller's transaction and caches the formatted value.
        /// </summary>
        public string GenerarConsecutivoTransferenciaBolsas(SqlTransaction objTransaccion_p)
        {
            try
            {
                string consecutivo;

                string strSql = "GEN_INCREMENTARCONSECUTIVOTRANSFERENCIABOLSA";

                SqlCommand objSqlCommand = new SqlCommand(strSql, objTransaccion_p.Connection);
                objSqlCommand.Transaction = objTransaccion_p;
                objSqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

                objSqlCommand.Parameters.Add("@CODREG", System.Data.SqlDbType.VarChar, 5);
                objSqlCommand.Parameters["@CODREG"].Value = strCodigo_l;

                objSqlCommand.Parameters.Add("@CONTRABOLREG", System.Data.SqlDbType.VarChar, 10);
                objSqlCommand.Parameters["@CONTRABOLREG"].Direction = System.Data.ParameterDirection.Output;

                objSqlCommand.ExecuteNonQuery();
                consecutivo = objSqlCommand.Parameters["@CONTRABOLREG"].Value.ToString();

                ConfiguracionSistema objConfi = new ConfiguracionSistema();

                consecutivo = objConfi.FormatearConsecutivo(consecutivo);
                // As in GenerarConsecutivoGuia, the field keeps the formatted value, not the raw
                // @CONTRABOLREG output that the constructor stores.
                strConsecutivoTransferenciaBolsa_l = consecutivo;
                return consecutivo;
            }
            catch (Exception excepion)
            {
                throw excepion;
            }
        }


        /// <summary>
        /// Método encargado de retornar la oficina principal de la regional
        /// cuyo código se le está pasando como parámetro
        /// </summary>
        /// <param name="strRegional_p">
        /// Código de la regional cuya oficina principal se quiere extraer
        /// </param>
        /// <returns>
        /// Devuelve el código de la oficina principal de la regional
        /// </returns>
        public static string TraerOficinaPrincipal(string strRegional_p)
        {
            try
            {
                string strCodOFi;

                string strSql = "GEN_GETOFICINAPPALREGIONAL";

                BDAcceso objBd = new BDAcceso();
                SqlConnection objConexion = objBd.GetConnectionPVentas();

                SqlCommand objSqlCommand = new SqlCommand(strSql, objConexion);
                objSqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

                objSqlCommand.Parameters.Add("@CODREG", System.Data.SqlDbType.VarChar, 5);
                objSqlCommand.Parameters["@CODREG"].Value = strRegional_p;

                objSqlCommand.Parameters.Add("@CODOFI", System.Data.SqlDbType.VarChar, 50);
                // IsNullable lets the procedure return NULL. NULL is read as "no main office" and
                // raises SREPException instead of returning an empty code.
                objSqlCommand.Parameters["@CODOFI"].IsNullable = true;
                objSqlCommand.Parameters["@CODOFI"].Direction = System.Data.ParameterDirection.Output;

                /// Se abre la conexión y se lanza la ejecución del comando
                objConexion.Open();
                try
                {
                    objSqlCommand.ExecuteNonQuery();
                }
                finally
                {
                    // The finally block closes the connection even when the procedure fails. The
                    // output value can still be read after the connection is closed.
                    objConexion.Close();
                }

                /// Se valida que la regional tenga una oficina principal definida
                if (objSqlCommand.Parameters["@CODOFI"].Value != DBNull.Value)
                    strCodOFi = objSqlCommand.Parameters["@CODOFI"].Value.ToString();
                else
                    throw new SREPException("La regional a la cual pertenece no tiene una oficina principal asignada.  COMUNIQUESE CON EL ADMINISTRADOR DEL SISTEMA.", true);

                /// Se cierra la conexión y se retorna el valor de código de la oficina solicitada
                objConexion.Close();
                return strCodOFi;
            }
            catch (Exception excepcion)
            {
                throw excepcion;
            }
        }

        /// <summary>
        /// Método encargado de retornar dataset con el listado de las regionales activas 
        /// en el sistema.
        /// </summary>
        /// <returns>DataSet con el listado de regionales</returns>
        public static DataSet TraerListadoRegional()
        {
            /// Se crea un objeto de la clase BDAcceso la cual establece la conexión con
            /// Las tablas de las regionales y con el DataSet
            BDAcceso objBd = new BDAcceso();
            SqlConnection objConexion = objBd.GetConnectionPVentas();
            // With no CommandType set, the text runs as a batch made only of the procedure name,
            // which SQL Server executes as a call with no parameters. Fill opens and closes the
            // connection itself.
            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter("GEN_GETLISTADOREGIONAL", objConexion);
            DataSet objDataSet = new DataSet();

            /// Se asigna el listado de regionales activas a el DataSet
            objSqlDataAdapter.Fill(objDataSet, "GEN_REGIONALES");

            /// Se retorna el listado de las regionales
            return objDataSet;
        }

        public static DataSet TraerListadoCargues(string strCodigoDist, string strCodRegional, string strCodEstDist, string Origen = null,string Destino = null,string Ruta = null, string fechaini = null, string fechafin = null)
        {
            BDAcceso objBd = new BDAcceso();
            SqlConnection objConexion = objBd.GetConnectionPVentas();

            /// Se crea el procedimiento que trae el registro solicitado
            SqlCommand objSqlCommand = new SqlCommand("GET_LISTADOENVCARGUES", objConexion);
            objSqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            // Unlike the other filters, "0" here is sent as a real code, and only the empty string
            // leaves the parameter out. A null code is still added.
            if (strCodigoDist != string.Empty)
            {
                SqlParameter param = new SqlParameter("@CODCARGUE", System.Data.SqlDbType.VarChar, 20);
                param.Value = strCodigoDist;
                objSqlCommand.Parameters.Add(param);
            }

            // "0" or an empty string means no filter, so the parameter is left out. The call then
            // succeeds only if the procedure gives these parameters defaults.
            if (strCodRegional != "0" && strCodRegional != string.Empty)
            {
                SqlParameter param = new SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 20);
                param.Value = strCodRegional;
                objSqlCommand.Parameters.Add(param);
            }

            if (strCodEstDist != "0" && strCodEstDist != string.Empty)
            {
                SqlParameter param = new SqlParameter("@CODEST", System.Data.SqlDbType.Int);
                // A non-numeric state code makes Convert.ToInt32 throw FormatException before the
                // query runs.
                param.Value = Convert.ToInt32(strCodEstDist);
                objSqlCommand.Parameters.Add(param);
            }

            // Origen defaults to null, which is neither "0" nor empty, so the parameter is added.
            // A null Value sends no value, so the procedure's default applies.
            if(Origen != "0" && Origen != string.Empty)
                {
                    SqlParameter param = new SqlParameter("@ORIGEN", System.Data.SqlDbType.VarChar, 10);
                    param.Value = Origen;
                    objSqlCommand.Parameters.Add(param);
                }

            // @TIPO is always added, even when Ruta is null.
            SqlParameter param2 = new SqlParameter("@TIPO", System.Data.SqlDbType.VarChar, 10);
            param2.Value = Ruta;
            objSqlCommand.Parameters.Add(param2);
            /// Se utiliza un dataadapter como artimaña para poder pasar entre el procedimiento almacenado
            /// con sus parámetros y el dataset
            

            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objDataSet = new DataSet();
            objDataAdapter.Fill(objDataSet, "GEN_CARGUES");

            /// Se retorna el objeto DataSet
            return objDataSet;
        }

        /// <summary>
        /// Método encargado de retornar dataset con el listado de las regionales activas 
        /// en el sistema.
        /// </summary>
        ///<param name="strPais_p"> Código del país </param>
        /// <returns>DataView con el listado de regionales</returns>
        public static DataView TraerListadoRegional(string strPais_p) 
        {
            /// Se crea un objeto de la clase BDAcceso la cual establece la conexión con
            /// Las tablas de las regionales y con el DataSet
            BDAcceso objBd = new BDAcceso();
            SqlConnection objConexion = objBd.GetConnectionPVentas();
            // All regionals are loaded and then filtered in memory by CODPAI. Quotes are doubled
            // so that a code containing an apostrophe stays a literal inside the filter. A null
            // code becomes an empty string and so matches only rows whose CODPAI is empty.
            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter("GEN_GETLISTADOREGIONAL", objConexion);
            DataSet objDataSet = new DataSet();

            /// Se asigna el listado de regionales activas a el DataSet
            objSqlDataAdapter.Fill(objDataSet, "GEN_REGIONALES");            

            /// Se aplica un filtro con el país
            objDataSet.Tables[0].DefaultView.RowFilter = "CODPAI='" + (strPais_p ?? string.Empty).Replace("'", "''") + "'";

            /// Se retorna la vista correspondiente a las regionales con el filtro aplicado
            return objDataSet.Tables[0].DefaultView;
        }

        public static DataSet TraerListadoRegionales()
        {
            string strReg = string.Empty;
            // The country code is fixed in the query text, and only rows whose CODREG equals
            // CODREGREX are returned, ordered by name.
            strReg = "SELECT * "
                  + "FROM GEN_REGIONALES "
                  + "WHERE GEN_REGIONALES.CODPAI = 'CO' AND CODREG = CODREGREX "
                  + "ORDER BY NOMREG";

            BDAcceso objBd = new BDAcceso();
            SqlConnection objConexion = objBd.GetConnectionPVentas();

            SqlCommand objSqlCmd = new SqlCommand(strReg, objConexion);
            objSqlCmd.CommandType = CommandType.Text;

            SqlDataAdapter objData = new SqlDataAdapter(objSqlCmd);
            DataSet objDs = new DataSet();

            // Llenamos el DataSet
            objData.Fill(objDs, "ENV_REGIONALES");
            // The table is named ENV_REGIONALES here, not GEN_REGIONALES as in
            // TraerListadoRegional, so callers looking it up by name must use this one.
            return objDs;
        }
       
        #endregion
    }
}
