/*
 * Reads and writes discount-code records through stored procedures on the connection returned by
 * BDAcceso.GetConnectionPVentas. Each method builds a SqlCommand with typed parameters, opens the
 * connection, executes, and closes. An instance holds one code's fields. The string constructor
 * loads them. InsertarBono, ActualizarBono and EliminarBono send those fields back, keyed by the
 * code. Static methods list, validate and link codes to product and shipping-type options,
 * generate unique random codes, and create or update whole groups of codes of one type in a single
 * transaction. Several procedures report their outcome through an integer output parameter, which
 * the code turns into exceptions, booleans or messages.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BRIDEVEL.Componentes.BD;


namespace BraneTro.Clases.Administracion
{
    public class BonoDescuento
    {
        #region variables locales
        
        private string strBONO_g = "";
        private bool bolUTILIZADO_g = false;


        /// <summary>
        /// InsertarBono and both ActualizarBono overloads reject a start date later than the end
        /// date before touching the database; equal dates pass.
        /// </summary>
        private DateTime datFECHA_INICIAL_g;
        private DateTime datFECHA_FINAL_g;
        private DateTime datFECHA_CREACION_g;

        /// <summary>
        /// Sent as a Decimal parameter with size 9 by insert and update.
        /// </summary>
        private decimal decPORCENTAJE_g = 0;
        /// <summary>
        /// Product and shipping type are held only through their properties; the loading
        /// constructor does not fill them.
        /// </summary>
        private Int32 intCODPRD_g = 0;
        private Int32 intCODTIPENV_g = 0;
        private string strOficina_g = "";
        private string strConseGuia_g = "";
        private string strTipoBono_g = "";

        private Boolean bolReutilizable = false;

        #endregion

        #region propiedades
        public string Bono
        {
            get { return strBONO_g; }
            set { strBONO_g = value; }
        }

        public bool Utilizado
        {
            get { return bolUTILIZADO_g; }
            set { bolUTILIZADO_g = value; }
        }

        public DateTime Fecha_Inicio
        {
            get { return datFECHA_INICIAL_g; }
            set { datFECHA_INICIAL_g = value; }
        }

        public DateTime Fecha_Fin
        {
            get { return datFECHA_FINAL_g; }
            set { datFECHA_FINAL_g = value; }
        }

        public DateTime Fecha_Creacion
        {
            get { return datFECHA_CREACION_g; }
            set { datFECHA_CREACION_g = value; }
        }

        public decimal Porcentaje
        {
            get { return decPORCENTAJE_g; }
            set { decPORCENTAJE_g = value; }
        }

        /// <summary>
        /// Stays 0 after loading by code, because the load constructor does not read a product
        /// column.
        /// </summary>
        public Int32 Producto
        {
            get { return intCODPRD_g; }
            set { intCODPRD_g = value; }
        }

        public Int32 TipoEnvio
        {
            get { return intCODTIPENV_g; }
            set { intCODTIPENV_g = value; }
        }

        public string TipoBono
        {
            get { return strTipoBono_g; }
            set { strTipoBono_g = value; }
        }
        public String Oficina
        {
            get { return strOficina_g; }
            set { strOficina_g = value; }
        }
        public String ConseGuia
        {
            get { return strConseGuia_g; }
            set { strConseGuia_g = value; }
        }

        #endregion
        
        #region constructores

        /// <summary>
        /// Gives a blank record, with dates at DateTime.MinValue and an empty code, to be filled
        /// through properties before InsertarBono.
        /// </summary>
        public BonoDescuento()
        {

        }
        /// <summary>
        /// Loads one code through ENV_GETBONOSREGISTRADOS. Only the first returned row is read. If
        /// no row comes back, the instance keeps its defaults, so Bono stays "" and callers can
        /// test that to detect a missing code.
        /// </summary>
        public BonoDescuento(String strBONO_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("ENV_GETBONOSREGISTRADOS", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramBONO = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            paramBONO.Value = strBONO_p;
            objSqlCommand.Parameters.Add(paramBONO);

            objSqlConnection.Open();
            SqlDataReader objSqlDataReader = objSqlCommand.ExecuteReader();

            // The code is copied into the instance only on a hit, so a miss leaves Bono empty
            // instead of echoing the requested value.
            if (objSqlDataReader.Read())
            {
                strBONO_g = strBONO_p;
                bolUTILIZADO_g = objSqlDataReader.GetBoolean(objSqlDataReader.GetOrdinal("UTILIZADO"));
                datFECHA_INICIAL_g = objSqlDataReader.GetDateTime(objSqlDataReader.GetOrdinal("FECHA_INICIAL"));
                datFECHA_FINAL_g = objSqlDataReader.GetDateTime(objSqlDataReader.GetOrdinal("FECHA_FINAL"));
                datFECHA_CREACION_g = objSqlDataReader.GetDateTime(objSqlDataReader.GetOrdinal("FECHA_CREACION"));
                decPORCENTAJE_g = objSqlDataReader.GetDecimal(objSqlDataReader.GetOrdinal("PORCENTAJE"));

                // GetString and GetBoolean throw on a NULL column value, so these columns must be
                // non-null for the load to succeed.
                strOficina_g = objSqlDataReader.GetString(objSqlDataReader.GetOrdinal("CODOFI"));
                strConseGuia_g = objSqlDataReader.GetString(objSqlDataReader.GetOrdinal("CONGUI"));
                strTipoBono_g = objSqlDataReader.GetString(objSqlDataReader.GetOrdinal("TIPO_BONO"));
                bolReutilizable = objSqlDataReader.GetBoolean(objSqlDataReader.GetOrdinal("REUTILIZABLE"));
            }
            // The reader is closed before the connection; the connection is not closed if any Get
            // call above throws.
            objSqlDataReader.Close();
            objSqlConnection.Close();
        }
        #endregion


        /// <summary>
        /// Fetches one code through ENV_GETBONOSREGISTRADOS_UNICO into a DataSet. The table is
        /// named ENV_GETBONOSREGISTRADOS, which differs from the table name used by the listing
        /// methods below. A null strBono throws at ToString before any database work.
        /// </summary>
        public static DataSet getDatosBono(string strBono)
        {
            try
            {
                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
                SqlCommand objSqlCommand = new SqlCommand("ENV_GETBONOSREGISTRADOS_UNICO", objSqlConnection);

                objSqlCommand.CommandType = CommandType.StoredProcedure;

                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("BONO", SqlDbType.VarChar, 50, strBono.ToString(), false));

                // The adapter opens and closes the still-closed connection itself during Fill.
                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);

                DataSet objDataSet = new DataSet();
                objSqlDataAdapter.Fill(objDataSet, "ENV_GETBONOSREGISTRADOS");

                return objDataSet;
            }
            catch(Exception)
            {
                // A bare throw rethrows with the original stack trace; the catch adds no handling.
                throw;
            }
        }
        #region metodos de proceso

        /// <summary>
        /// Updates the record through ENV_ACTUALIZARBONOSREGISTRADOS. Passing true lets a record
        /// that is already marked used be written, for example after setting Utilizado = true to
        /// consume a code. With false, the check below refuses any change to a used code.
        /// </summary>
        public string ActualizarBono(Boolean blPasarAUsado=false)
        {
            // For example, a start of March 10 with an end of March 1 throws here, and nothing is
            // sent to the database.
            if (datFECHA_INICIAL_g > datFECHA_FINAL_g)
                throw new Exception("La fecha de inicio no puede ser mayor a la fecha de finalización.");

            // This check reads the in-memory flag, so it reflects whatever was loaded or set on
            // the instance, not the current database row.
            if (bolUTILIZADO_g && !blPasarAUsado)
                throw new Exception("El bono ya fué utilizado, por lo tanto no se puede modificar.");

            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("ENV_ACTUALIZARBONOSREGISTRADOS", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramBONO = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            paramBONO.Value = strBONO_g;
            objSqlCommand.Parameters.Add(paramBONO);

            SqlParameter paramUTILIZADO = new SqlParameter("@UTILIZADO", SqlDbType.Bit);
            paramUTILIZADO.Value = bolUTILIZADO_g;
            objSqlCommand.Parameters.Add(paramUTILIZADO);

            SqlParameter paramPORCINICIAL = new SqlParameter("@FECHA_INICIAL", SqlDbType.DateTime);
            paramPORCINICIAL.Value = datFECHA_INICIAL_g;
            objSqlCommand.Parameters.Add(paramPORCINICIAL);

            SqlParameter paramPORCFINAL = new SqlParameter("@FECHA_FINAL", SqlDbType.DateTime);
            paramPORCFINAL.Value = datFECHA_FINAL_g;
            objSqlCommand.Parameters.Add(paramPORCFINAL);

            SqlParameter paramPORCENTAJE = new SqlParameter("@PORCENTAJE", SqlDbType.Decimal,9);
            paramPORCENTAJE.Value = decPORCENTAJE_g;
            objSqlCommand.Parameters.Add(paramPORCENTAJE);

            // The type is sent as Char 20 here. The insert and list paths declare it as Char 8.
            SqlParameter paramTIPOBONO = new SqlParameter("@TIPO_BONO", SqlDbType.Char, 20);
            paramTIPOBONO.Value = strTipoBono_g;
            objSqlCommand.Parameters.Add(paramTIPOBONO);

            objSqlConnection.Open();
            objSqlCommand.ExecuteNonQuery();
            objSqlConnection.Close();

            // Success is always reported as an empty string; every failure surfaces as an
            // exception.
            return "";
        }

        /// <summary>
        /// A call written as ActualizarBono() binds to this overload, because C# prefers the
        /// candidate that needs no omitted optional arguments. It behaves like the overload above
        /// with false, refusing any update of a used code.
        /// </summary>
        public string ActualizarBono()
        {
            if (datFECHA_INICIAL_g > datFECHA_FINAL_g)
                throw new Exception("La fecha de inicio no puede ser mayor a la fecha de finalización.");

            if (bolUTILIZADO_g)
                throw new Exception("El bono ya fué utilizado, por lo tanto no se puede modificar.");

            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("ENV_ACTUALIZARBONOSREGISTRADOS", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramBONO = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            paramBONO.Value = strBONO_g;
            objSqlCommand.Parameters.Add(paramBONO);

            SqlParameter paramUTILIZADO = new SqlParameter("@UTILIZADO", SqlDbType.Bit);
            paramUTILIZADO.Value = bolUTILIZADO_g;
            objSqlCommand.Parameters.Add(paramUTILIZADO);

            SqlParameter paramPORCINICIAL = new SqlParameter("@FECHA_INICIAL", SqlDbType.DateTime);
            paramPORCINICIAL.Value = datFECHA_INICIAL_g;
            objSqlCommand.Parameters.Add(paramPORCINICIAL);

            SqlParameter paramPORCFINAL = new SqlParameter("@FECHA_FINAL", SqlDbType.DateTime);
            paramPORCFINAL.Value = datFECHA_FINAL_g;
            objSqlCommand.Parameters.Add(paramPORCFINAL);

            SqlParameter paramPORCENTAJE = new SqlParameter("@PORCENTAJE", SqlDbType.Decimal, 9);
            paramPORCENTAJE.Value = decPORCENTAJE_g;
            objSqlCommand.Parameters.Add(paramPORCENTAJE);

            SqlParameter paramTIPOBONO = new SqlParameter("@TIPO_BONO", SqlDbType.Char, 20);
            paramTIPOBONO.Value = strTipoBono_g;
            objSqlCommand.Parameters.Add(paramTIPOBONO);

            objSqlConnection.Open();
            objSqlCommand.ExecuteNonQuery();
            objSqlConnection.Close();

            return "";
        }

        public string InsertarBono()
        {
            // Holds the procedure's @ERROR output once the command has run.
            int intError = 0;

            if (datFECHA_INICIAL_g > datFECHA_FINAL_g)
                throw new Exception("La fecha de inicio no puede ser mayor a la fecha de finalización");

            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("ENV_INSERTARBONOSREGISTRADOS", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramBONO = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            paramBONO.Value = strBONO_g;
            objSqlCommand.Parameters.Add(paramBONO);

            SqlParameter paramUTILIZADO = new SqlParameter("@UTILIZADO", SqlDbType.Bit);
            paramUTILIZADO.Value = bolUTILIZADO_g;
            objSqlCommand.Parameters.Add(paramUTILIZADO);

            SqlParameter paramPORCINICIAL = new SqlParameter("@FECHA_INICIAL", SqlDbType.DateTime);
            paramPORCINICIAL.Value = datFECHA_INICIAL_g;
            objSqlCommand.Parameters.Add(paramPORCINICIAL);

            SqlParameter paramPORCFINAL = new SqlParameter("@FECHA_FINAL", SqlDbType.DateTime);
            paramPORCFINAL.Value = datFECHA_FINAL_g;
            objSqlCommand.Parameters.Add(paramPORCFINAL);

            SqlParameter paramPORCENTAJE = new SqlParameter("@PORCENTAJE", SqlDbType.Decimal,9);
            paramPORCENTAJE.Value = decPORCENTAJE_g;
            objSqlCommand.Parameters.Add(paramPORCENTAJE);

            // Char 8 here, so the type text must fit eight characters, as "PlanLeal" does in
            // GenerarBonoAutomatico.
            SqlParameter paramTIPOBONO = new SqlParameter("@TIPO_BONO", SqlDbType.Char, 8);
            paramTIPOBONO.Value = strTipoBono_g;
            objSqlCommand.Parameters.Add(paramTIPOBONO);

            // Output parameter read after execution; the value 1 marks a duplicate code.
            SqlParameter paramERROR = new SqlParameter("@ERROR", SqlDbType.Int);
            paramERROR.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(paramERROR);

            objSqlConnection.Open();
            objSqlCommand.ExecuteNonQuery();
            objSqlConnection.Close();

            // The output is read only after ExecuteNonQuery has returned and the connection is
            // closed, since output values are filled in when the command completes.
            intError = int.Parse(paramERROR.Value.ToString());
            // Only 1 is treated as an error; any other value counts as success.
            if (intError == 1)
                throw new Exception("El bono que intenta ingresar ya se encuentra registrado en el sistema");

            return "";
        }

        /// <summary>
        /// Links one code to one product and shipping-type pair in the options table. The same pair
        /// is used as the key by EliminarBonoOpcion.
        /// </summary>
        public static string InsertarBonoOpcion(string strBONO_p, int intCODPRD_p, int intCODTIPENV_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("ENV_INSERTARBONOSOPCIONES", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramBONO = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            paramBONO.Value = strBONO_p;
            objSqlCommand.Parameters.Add(paramBONO);

            SqlParameter paramCODPRD = new SqlParameter("@CODPRD", SqlDbType.Int);
            paramCODPRD.Value = intCODPRD_p;
            objSqlCommand.Parameters.Add(paramCODPRD);

            SqlParameter paramCODTIPENV = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            paramCODTIPENV.Value = intCODTIPENV_p;
            objSqlCommand.Parameters.Add(paramCODTIPENV);

            objSqlConnection.Open();
            objSqlCommand.ExecuteNonQuery();
            objSqlConnection.Close();

            return "";
        }
        /// <summary>
        /// Asocia al bono todas las opciones disponibles
        /// </summary>
        /// <param name="strBONO_p">Código del bono</param>
        public static void InsertarBonoOpcionesDisponibles(string strBONO_p)
        {
            // Sends only the code; the procedure alone decides which options are attached.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("ENV_INSERTARBONOSOPCIONES_ALL", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramBONO = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            paramBONO.Value = strBONO_p;
            objSqlCommand.Parameters.Add(paramBONO);

            objSqlConnection.Open();
            objSqlCommand.ExecuteNonQuery();
            objSqlConnection.Close();
        }

        /// <summary>
        /// Deletes the record keyed by the in-memory code. The instance's Utilizado flag is checked
        /// first, so a code loaded as used cannot be removed this way.
        /// </summary>
        public string EliminarBono()
        {
            if (bolUTILIZADO_g)
                throw new Exception("El bono ya fué utilizado, por tanto no se puede eliminar del sistema.");

            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("ENV_ELIMINARBONOSREGISTRADOS", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramBONO = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            paramBONO.Value = strBONO_g;
            objSqlCommand.Parameters.Add(paramBONO);

            objSqlConnection.Open();
            objSqlCommand.ExecuteNonQuery();
            objSqlConnection.Close();

            return "";
        }

        /// <summary>
        /// Removes the single option pair that InsertarBonoOpcion would have added for this code.
        /// </summary>
        public static string EliminarBonoOpcion(string strBONO_p, int intCODPRD_p, int intCODTIPENV_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("ENV_ELIMINARBONOSOPCIONES", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramBONO = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            paramBONO.Value = strBONO_p;
            objSqlCommand.Parameters.Add(paramBONO);

            SqlParameter paramCODPRD = new SqlParameter("@CODPRD", SqlDbType.Int);
            paramCODPRD.Value = intCODPRD_p;
            objSqlCommand.Parameters.Add(paramCODPRD);

            SqlParameter paramCODTIPENV = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            paramCODTIPENV.Value = intCODTIPENV_p;
            objSqlCommand.Parameters.Add(paramCODTIPENV);

            objSqlConnection.Open();
            objSqlCommand.ExecuteNonQuery();
            objSqlConnection.Close();

            return "";
        }
        #endregion

        #region métodos estáticos

        /// <summary>
        /// Lists codes through ENV_GETBONOSREGISTRADOS_FILTRO, filtered by product, shipping type
        /// and used flag, in a table named ENV_BONOSREGISTRADOS.
        /// </summary>
        public static DataSet TraerListadoBonos(Int32 int_Producto_p, Int32 intTipoEnvio_p, bool bolUtilizado_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("ENV_GETBONOSREGISTRADOS_FILTRO", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramCODPRD = new SqlParameter("@CODPRD", SqlDbType.Int);
            paramCODPRD.Value = int_Producto_p;
            objSqlCommand.Parameters.Add(paramCODPRD);

            SqlParameter paramCODTIPENV = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            paramCODTIPENV.Value = intTipoEnvio_p;
            objSqlCommand.Parameters.Add(paramCODTIPENV);

            SqlParameter paramUTILIZADO = new SqlParameter("@UTILIZADO", SqlDbType.Bit);
            paramUTILIZADO.Value = bolUtilizado_p;
            objSqlCommand.Parameters.Add(paramUTILIZADO);

            // Because the connection is already open, Fill leaves it open, and the Close below is
            // what releases it.
            objSqlConnection.Open();

            SqlDataAdapter objTablaDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objTablaDataSet = new DataSet();
            objTablaDataAdapter.Fill(objTablaDataSet, "ENV_BONOSREGISTRADOS");

            objSqlConnection.Close();

            return objTablaDataSet;
        }
        /// <summary>
        /// Trae el listado de bonos de un tipo
        /// </summary>
        /// <param name="Tipo_bono">Tipo de bono (Responsable, CTL ....)en texto</param>
        /// <returns>Dataset con ENV_BONOSREGISTRADOS</returns>
        public static DataSet TraerListadoBonosTipo(string Tipo_bono)
        {
            // Lists every code of one type into a table named ENV_BONOSREGISTRADOS, the same name
            // TraerListadoBonos uses, so callers can bind either result the same way.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("ENV_GETBONOSREGISTRADOS_TIPOBONO", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            // Char 8 pads shorter type names with spaces on the server side.
            SqlParameter paramTIPO_BONO = new SqlParameter("@TIPO_BONO", SqlDbType.Char, 8);
            paramTIPO_BONO.Value = Tipo_bono;
            objSqlCommand.Parameters.Add(paramTIPO_BONO);

            objSqlConnection.Open();

            SqlDataAdapter objTablaDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objTablaDataSet = new DataSet();
            objTablaDataAdapter.Fill(objTablaDataSet, "ENV_BONOSREGISTRADOS");

            objSqlConnection.Close();

            return objTablaDataSet;
        }

        /// <summary>
        /// TraerInfoBonosBatch
        /// </summary>
        /// <param name="Tipo_bono">Tipo de bono (Responsable, CTL ....)en texto</param>
        /// <returns>Dataset con ENV_BONOSBATCH</returns>
        public static DataSet TraerInfoBonosBatch(string Tipo_bono)
        {
            // Same call pattern as TraerListadoBonosTipo, but through
            // ENV_GETBONOSREGISTRADOS_BATCH, with the table named ENV_BONOSBATCH.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("ENV_GETBONOSREGISTRADOS_BATCH", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramTIPO_BONO = new SqlParameter("@TIPO_BONO", SqlDbType.Char, 8);
            paramTIPO_BONO.Value = Tipo_bono;
            objSqlCommand.Parameters.Add(paramTIPO_BONO);

            objSqlConnection.Open();

            SqlDataAdapter objTablaDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objTablaDataSet = new DataSet();
            objTablaDataAdapter.Fill(objTablaDataSet, "ENV_BONOSBATCH");

            objSqlConnection.Close();

            return objTablaDataSet;
        }

        public static bool ExisteBonoValido(string strBono_p, Int32 intProducto, Int32 intTipoEnvio, DateTime fecha_envio, out string strMensaje_p, Int32 intPiezas = -2, Int32 intCorp = -2)
        {
            int intError = 0;
            bool bolExiste = false;
            strMensaje_p = "";

            try
            {
                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
                SqlCommand objSqlCommand = new SqlCommand("ENV_GETBONOSREGISTRADOS_VALIDAR", objSqlConnection);
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                SqlParameter paramBONO = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
                paramBONO.Value = strBono_p;
                objSqlCommand.Parameters.Add(paramBONO);


                SqlParameter paramFECHA_ENVIO = new SqlParameter("@FECHA_ENVIO", SqlDbType.DateTime);
                paramFECHA_ENVIO.Value = fecha_envio;
                objSqlCommand.Parameters.Add(paramFECHA_ENVIO);
                
                SqlParameter paramCODPRD = new SqlParameter("@CODPRD", SqlDbType.Int);
                paramCODPRD.Value = intProducto;
                objSqlCommand.Parameters.Add(paramCODPRD);

                
                SqlParameter paramCODTIPENV = new SqlParameter("@CODTIPENV", SqlDbType.Int);
                paramCODTIPENV.Value = intTipoEnvio;
                objSqlCommand.Parameters.Add(paramCODTIPENV);


                // -2 is the "not given" value: with the default, the @ISCORP parameter is left out
                // of the call entirely instead of being sent.
                if (intCorp!=-2)
                {
                    SqlParameter paramISCORP = new SqlParameter("@ISCORP", SqlDbType.Int);
                    paramISCORP.Value = intCorp;
                    objSqlCommand.Parameters.Add(paramISCORP);

                }
                // The same rule applies to the piece count: for example, intPiezas = 3 adds
                // @CANTPIEZAS = 3, while the default -2 omits it.
                if (intPiezas!=-2)
                {
                    SqlParameter paramCANTPIEZAS = new SqlParameter("@CANTPIEZAS", SqlDbType.Int);
                    paramCANTPIEZAS.Value = intPiezas;
                    objSqlCommand.Parameters.Add(paramCANTPIEZAS);

                }

                SqlParameter paramCOD_ERROR = new SqlParameter("@COD_ERROR", SqlDbType.Int);
                paramCOD_ERROR.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(paramCOD_ERROR);

               

                objSqlConnection.Open();
                objSqlCommand.ExecuteNonQuery();
                objSqlConnection.Close();

                // Convert.ToInt32 throws on a DBNull output. That lands in the catch below, so the
                // method returns false with the conversion message.
                intError = Convert.ToInt32(paramCOD_ERROR.Value);

                // Codes 1 to 6 each map to a rejection reason. Any other nonzero value leaves
                // bolExiste false and the message empty.
                switch (intError)
                {
                    case 0:
                        bolExiste = true;
                        break;
                    case 1:
                        strMensaje_p = "El código descuento esta incorrecto";
                        break;
                    case 2:
                        strMensaje_p = "El código digitado ya ha sido utilizado.";
                        break;
                    case 3:
                        strMensaje_p = "El rango de utilización del código no aplica para la fecha ingresada.";
                        break;
                    case 4:
                        strMensaje_p = "El código digitado no aplica para producto y tipo de envio seleccionados";
                        break;
                    case 5:
                        strMensaje_p = "El código digitado no aplica para la cantidad de piezas";
                        break;
                    case 6:
                        strMensaje_p = "El código digitado no aplica para cliente corporativo";
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure, database or conversion, is reported as "not valid", with the
                // exception text as the message.
                bolExiste = false;
                strMensaje_p = ex.Message;
            }

            return bolExiste;
        }
        /// <summary>
        /// Asks ENV_GETBONOSREGISTRADOS_EXISTE whether a code exists. Output 0 means it does not
        /// exist; any other value is taken as existing. Errors are rethrown, not turned into a
        /// result.
        /// </summary>
        public static bool ExisteBono(string strBono_p)
        {
            // Starts at true, so only an explicit 0 from the procedure clears it.
            bool bolExiste = true;


            try
            {
                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
                SqlCommand objSqlCommand = new SqlCommand("ENV_GETBONOSREGISTRADOS_EXISTE", objSqlConnection);
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                SqlParameter paramBONO = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
                paramBONO.Value = strBono_p;
                objSqlCommand.Parameters.Add(paramBONO);

                SqlParameter paramCOD_ERROR = new SqlParameter("@COD_ERROR", SqlDbType.Int);
                paramCOD_ERROR.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(paramCOD_ERROR);

                objSqlConnection.Open();
                objSqlCommand.ExecuteNonQuery();
                objSqlConnection.Close();

                // For example, an output of 0 returns false, while an output of 1 leaves the
                // result true.
                if (Convert.ToInt32(paramCOD_ERROR.Value) == 0)
                    bolExiste = false;
            }
            catch (Exception)
            {
                // The assignment has no effect on the caller, because the exception is rethrown
                // right after.
                bolExiste = true;
                throw;
            }

            return bolExiste;
        }

        /// <summary>
        /// Verifica la existencia de un bono usando una conexión abierta
        /// </summary>
        /// <param name="strBono_p">Código del bono</param>
        /// <param name="conn">Conexión abierta</param>
        /// <returns>true si el bono existe</returns>
        public static bool ExisteBono(string strBono_p, SqlConnection conn)
        {
            // Same check as the overload above, but on a connection the caller supplies. The
            // caller must already have it open, and it is neither opened nor closed here, so it
            // can be reused across many checks.
            bool bolExiste = true;


            try
            {
                SqlCommand objSqlCommand = new SqlCommand("ENV_GETBONOSREGISTRADOS_EXISTE", conn);
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                SqlParameter paramBONO = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
                paramBONO.Value = strBono_p;
                objSqlCommand.Parameters.Add(paramBONO);

                SqlParameter paramCOD_ERROR = new SqlParameter("@COD_ERROR", SqlDbType.Int);
                paramCOD_ERROR.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(paramCOD_ERROR);

                objSqlCommand.ExecuteNonQuery();

                // Same rule as the other overload: only an output of 0 means the code is absent.
                if (Convert.ToInt32(paramCOD_ERROR.Value) == 0)
                    bolExiste = false;
            }
            catch (Exception ex)
            {
                bolExiste = true;
                throw ex;
            }
            return bolExiste;
        }

        /// <summary>
        /// Lists the product and shipping-type options linked to one code, in a table named
        /// ENV_BONOSOPCIONES.
        /// </summary>
        public static DataSet TraerListadoBonosOpciones(string strBono_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("ENV_GETBONOSOPCIONES", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramBONO = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            paramBONO.Value = strBono_p;
            objSqlCommand.Parameters.Add(paramBONO);

            objSqlConnection.Open();

            SqlDataAdapter objTablaDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objTablaDataSet = new DataSet();
            objTablaDataAdapter.Fill(objTablaDataSet, "ENV_BONOSOPCIONES");

            objSqlConnection.Close();

            return objTablaDataSet;
        }
        #endregion
    
        #region métodos de generación del bono aleatorio

        /// <summary>
        /// Builds and stores a new "PlanLeal" code that is valid from now for the given number of
        /// months at the given percentage. It then links all available options to it. The insert
        /// and the option linking run on separate connections with no shared transaction.
        /// </summary>
        public void GenerarBonoAutomatico(int intMesVigencia_p, decimal decPorcentaje_p)
        {
            try
            {
                // The fields are set before the code is drawn, so InsertarBono below sees a
                // complete record.
                bolUTILIZADO_g = false;
                datFECHA_INICIAL_g = DateTime.Now;
                // AddMonths clamps to the month's last day. For example, Jan 31 plus 1 month gives
                // Feb 28, or Feb 29 in a leap year. The time of day is kept.
                datFECHA_FINAL_g = DateTime.Now.AddMonths(intMesVigencia_p);
                datFECHA_CREACION_g = DateTime.Now;
                decPORCENTAJE_g = decPorcentaje_p;
                // obtenerAleatorio excludes the upper bound, so codes fall between 700000 and
                // 749999.
                strBONO_g = generarNumeroBono(700000,750000);
                strTipoBono_g = "PlanLeal";

                // The insert must come before the option linking, which is keyed by the code just
                // stored.
                InsertarBono();

                //Cargar todas las opciones
                InsertarBonoOpcionesDisponibles(strBONO_g);
            }
            catch (Exception ex)
            {
                // Any failure, including a duplicate code from InsertarBono, is rewrapped with a
                // generic message, and the original exception is kept as InnerException.
                throw new Exception("Ha ocurrido un error en la generación del nuevo descuento. Por favor inténtelo nuevamente", ex);
            }
        }

        /// <summary>
        /// Draws random values in [intMinValue_p, intMaxValue_p) until ExisteBono reports one
        /// absent, and returns it as text. Each attempt opens its own connection.
        /// </summary>
        public static string generarNumeroBono(int intMinValue_p, int intMaxValue_p)
        {
            int intValorAleatorio = 0;

            bool bolNoEncontrado = true;

            while (bolNoEncontrado)
            {
                intValorAleatorio = obtenerAleatorio(intMinValue_p, intMaxValue_p);

                // The loop continues while the drawn code exists; ExisteBono's exceptions
                // propagate out of this method.
                bolNoEncontrado = BonoDescuento.ExisteBono(intValorAleatorio.ToString());
            }

            return intValorAleatorio.ToString();
        }

        /// <summary>
        /// Returns a uniformly distributed integer in [intMinValue_p, intMaxValue_p) using
        /// cryptographic random bytes. Rejection sampling avoids the bias a plain modulo would add.
        /// </summary>
        private static int obtenerAleatorio(int intMinValue_p, int intMaxValue_p)
        {
            if (intMinValue_p > intMaxValue_p)
                throw new ArgumentOutOfRangeException("intMinValue_p");

            // The range is computed in long so that, for example, int.MinValue to int.MaxValue
            // does not overflow.
            long lngRango = (long)intMaxValue_p - intMinValue_p;
            // A range of 0 or 1 has only one possible result. For example, min 5 and max 6 returns
            // 5, and min 5 and max 5 also returns 5.
            if (lngRango <= 1)
                return intMinValue_p;

            // The limit is the largest multiple of the range that fits in 2^32. For min 700000 and
            // max 750000, the range is 50000, 2^32 mod 50000 is 17296, and the limit is
            // 4294950000. Values at or above it are redrawn.
            ulong ulgLimite = 0x100000000UL - (0x100000000UL % (ulong)lngRango);
            byte[] bytDatos = new byte[4];
            using (RNGCryptoServiceProvider objGenerador = new RNGCryptoServiceProvider())
            {
                while (true)
                {
                    objGenerador.GetBytes(bytDatos);
                    // Four random bytes become one unsigned 32-bit value, from 0 to 4294967295.
                    ulong ulgValor = BitConverter.ToUInt32(bytDatos, 0);
                    // An accepted value is reduced modulo the range and shifted. For example,
                    // 123456 with a range of 50000 gives 23456, and adding 700000 gives 723456.
                    if (ulgValor < ulgLimite)
                        return (int)(intMinValue_p + (long)(ulgValor % (ulong)lngRango));
                }
            }
        }
        #endregion
        #region métodos batch

        /// <summary>
        /// Creates intNumeroBonos new unused codes of one type, each with the same dates and
        /// percentage. It then links every option row in dtbOpciones to that type, all inside one
        /// transaction, so either everything is committed or everything is rolled back.
        /// </summary>
        public static void insertarBonoBatch(int intNumeroBonos, int rangoMin, int rangoMax, DataTable dtbOpciones,
                DateTime fecInicio, DateTime fecFinal, decimal decPorcentaje, string strTipoBono)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("ENV_INSERTARBONOSREGISTRADOS", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramBONO = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            // The code value is set per attempt inside the loop below, where the same command is
            // reused.
            objSqlCommand.Parameters.Add(paramBONO);

            SqlParameter paramUTILIZADO = new SqlParameter("@UTILIZADO", SqlDbType.Bit);
            paramUTILIZADO.Value = false;
            objSqlCommand.Parameters.Add(paramUTILIZADO);

            SqlParameter paramPORCINICIAL = new SqlParameter("@FECHA_INICIAL", SqlDbType.DateTime);
            paramPORCINICIAL.Value = fecInicio;
            objSqlCommand.Parameters.Add(paramPORCINICIAL);

            SqlParameter paramPORCFINAL = new SqlParameter("@FECHA_FINAL", SqlDbType.DateTime);
            paramPORCFINAL.Value = fecFinal;
            objSqlCommand.Parameters.Add(paramPORCFINAL);

            SqlParameter paramPORCENTAJE = new SqlParameter("@PORCENTAJE", SqlDbType.Decimal, 9);
            paramPORCENTAJE.Value = decPorcentaje;
            objSqlCommand.Parameters.Add(paramPORCENTAJE);

            SqlParameter paramTIPOBONO = new SqlParameter("@TIPO_BONO", SqlDbType.Char, 8);
            paramTIPOBONO.Value = strTipoBono;
            objSqlCommand.Parameters.Add(paramTIPOBONO);

            SqlParameter paramERROR = new SqlParameter("@ERROR", SqlDbType.Int);
            paramERROR.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(paramERROR);

            objSqlConnection.Open();
            // The command must be enlisted in the transaction, because SqlCommand refuses to run
            // on a connection that has a pending transaction it is not part of.
            SqlTransaction objSqlTransaction = objSqlConnection.BeginTransaction();
            objSqlCommand.Transaction = objSqlTransaction;
            int intError = 0;
            try
            {
                // With intNumeroBonos at 0 or less, no codes are inserted, but the option rows are
                // still applied.
                for (int intContador = 1; intContador <= intNumeroBonos; intContador++)
                {
                    intError = 1;
                    // @ERROR = 1 means the drawn code already existed, so a new value is drawn and
                    // the insert is retried. Any other output ends the retries for this code.
                    while (intError == 1)
                    {
                        // A boxed int is sent for the VarChar parameter, so the number is stored
                        // as its text form.
                        paramBONO.Value = obtenerAleatorio(rangoMin, rangoMax);
                        objSqlCommand.ExecuteNonQuery();
                        //Saber si ya existia el bono
                        intError = Convert.ToInt32(paramERROR.Value);
                    }
                }

                //Insertar las opciones
                objSqlCommand.CommandText = "ENV_INSERTARBONOSOPCIONES_TIPO";
                // The insert parameters are cleared so the same command can be reused for the
                // options procedure within the same transaction.
                objSqlCommand.Parameters.Clear();

                SqlParameter paramTipoBono = new SqlParameter("@TIPO_BONO", SqlDbType.Char, 8);
                paramTipoBono.Value = strTipoBono;
                objSqlCommand.Parameters.Add(paramTipoBono);

                SqlParameter paramCODPRD = new SqlParameter("@CODPRD", SqlDbType.Int);
                objSqlCommand.Parameters.Add(paramCODPRD);

                SqlParameter paramCODTIPENV = new SqlParameter("@CODTIPENV", SqlDbType.Int);
                objSqlCommand.Parameters.Add(paramCODTIPENV);

                foreach (DataRow objOpciones in dtbOpciones.Rows)
                {
                    // Column 0 of each row is read as the product code and column 1 as the
                    // shipping type; the column names are not used.
                    paramCODPRD.Value = objOpciones[0];
                    paramCODTIPENV.Value = objOpciones[1];
                    objSqlCommand.ExecuteNonQuery();
                }
                // Commit is the only point at which the inserted codes and options become
                // permanent.
                objSqlTransaction.Commit();
                objSqlConnection.Close();
            }
            catch (Exception ex)
            {
                // Rolls back every code and option written so far, then rethrows.
                objSqlTransaction.Rollback();
                objSqlConnection.Close();
                throw ex;
            }
            finally
            {
                // Runs after the Close calls above as well; calling Close on a closed
                // SqlConnection has no effect.
                objSqlConnection.Close();
            }
        }

        /// <summary>
        /// Applies new dates and percentage to all codes of one type through a single procedure
        /// call. It then adds every option row in dtbOpciones for that type, all in one
        /// transaction. This method performs no date-order check.
        /// </summary>
        public static void actualizarBonoBatch(DataTable dtbOpciones,
                DateTime fecInicio, DateTime fecFinal, decimal decPorcentaje, string strTipoBono)
        {
            
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("ENV_ACTUALIZARBONOSREGISTRADOS_BATCH", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramPORCINICIAL = new SqlParameter("@FECHA_INICIAL", SqlDbType.DateTime);
            paramPORCINICIAL.Value = fecInicio;
            objSqlCommand.Parameters.Add(paramPORCINICIAL);

            SqlParameter paramPORCFINAL = new SqlParameter("@FECHA_FINAL", SqlDbType.DateTime);
            paramPORCFINAL.Value = fecFinal;
            objSqlCommand.Parameters.Add(paramPORCFINAL);

            SqlParameter paramPORCENTAJE = new SqlParameter("@PORCENTAJE", SqlDbType.Decimal, 9);
            paramPORCENTAJE.Value = decPorcentaje;
            objSqlCommand.Parameters.Add(paramPORCENTAJE);

            SqlParameter paramTIPOBONO = new SqlParameter("@TIPO_BONO", SqlDbType.Char, 20);
            paramTIPOBONO.Value = strTipoBono;
            objSqlCommand.Parameters.Add(paramTIPOBONO);

            objSqlConnection.Open();
            // Both the update and the option inserts share this transaction, so a failing option
            // row also undoes the update.
            SqlTransaction objSqlTransaction = objSqlConnection.BeginTransaction();
            objSqlCommand.Transaction = objSqlTransaction;
            int intError = 0;
            try
            {
                // The update runs once for the whole type; which rows it touches is decided by the
                // procedure, using only the type.
                objSqlCommand.ExecuteNonQuery();

                objSqlCommand.CommandText = "ENV_INSERTARBONOSOPCIONES_TIPO";
                // The update parameters are cleared before the command is reused for the options
                // procedure; the type is re-added as Char 8, while the update above sends it as
                // Char 20.
                objSqlCommand.Parameters.Clear();

                SqlParameter paramTipoBono = new SqlParameter("@TIPO_BONO", SqlDbType.Char, 8);
                paramTipoBono.Value = strTipoBono;
                objSqlCommand.Parameters.Add(paramTipoBono);

                SqlParameter paramCODPRD = new SqlParameter("@CODPRD", SqlDbType.Int);
                objSqlCommand.Parameters.Add(paramCODPRD);

                SqlParameter paramCODTIPENV = new SqlParameter("@CODTIPENV", SqlDbType.Int);
                objSqlCommand.Parameters.Add(paramCODTIPENV);

                // As in insertarBonoBatch, column 0 is sent as the product code and column 1 as
                // the shipping type for each row.
                foreach (DataRow objOpciones in dtbOpciones.Rows)
                {
                    paramCODPRD.Value = objOpciones[0];
                    paramCODTIPENV.Value = objOpciones[1];
                    objSqlCommand.ExecuteNonQuery();
                }
                // Commit makes the update and all the option rows permanent together.
                objSqlTransaction.Commit();
                objSqlConnection.Close();
            }
            catch (Exception ex)
            {
                // The rollback undoes both the bulk update and any options already inserted.
                objSqlTransaction.Rollback();
                objSqlConnection.Close();
                throw ex;
            }
            finally
            {
                // A repeated Close is harmless, so the connection ends up closed on both the
                // success and the failure paths.
                objSqlConnection.Close();
            }
        }
        #endregion
    }
}
