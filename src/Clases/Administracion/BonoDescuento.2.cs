/*
 * Keeps one discount code (bono) in memory and moves it to and from the sales database through
 * stored procedures, with static helpers for listings, validation, product and shipment-type
 * option pairs and bulk creation. An instance is either loaded by code through the string
 * constructor or filled through its properties, and then written with InsertarBono, ActualizarBono
 * or EliminarBono, which read the private fields directly. Most methods build their own connection
 * from BDAcceso and open and close it around a single procedure call. The two batch methods run
 * many calls inside one transaction, and one ExisteBono overload works on a connection the caller
 * supplies. New numeric codes come from a cryptographic random generator with rejection sampling,
 * and a code is redrawn until the database reports it as free.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Security.Cryptography;
using BRIDEVEL.Componentes.BD;


namespace BRIDEVEL.Clases.Administracion
{
    /// <summary>
    /// Holds the state of one code. Instance methods check that state before writing it, while
    /// static methods take all their inputs as arguments and keep nothing between calls.
    /// </summary>
    public class BonoDescuento
    {

        #region "Propiedades"
        /// <summary>
        /// Backing fields that the write methods read directly. The properties below get and set
        /// them with no checks, so the date and usage rules apply only when a write method runs.
        /// </summary>
        private String strBONO_g = "";
        /// <summary>
        /// Read by both ActualizarBono overloads and by EliminarBono to refuse changes to a code
        /// that is already used.
        /// </summary>
        private Boolean bolUTILIZADO_g;
        private DateTime datFECHA_INICIAL_g;
        private DateTime datFECHA_FINAL_g;
        private DateTime datFECHA_CREACION_g;
        /// <summary>
        /// Sent as a SqlDbType.Decimal parameter of size 9 by the insert and update methods.
        /// </summary>
        private Decimal decPORCENTAJE_g;
        /// <summary>
        /// The constructor does not load this field, and InsertarBono and ActualizarBono do not
        /// send it. Product and shipment-type pairs are written through the static option methods
        /// instead.
        /// </summary>
        private int intCODPRD_g;
        private int intCODTIPENV_g;

        public string Bono
        {
            get
            {
                return strBONO_g;
            }
            set
            {
                strBONO_g = value;
            }
        }

        public Boolean Utilizado
        {
            get
            {
                return bolUTILIZADO_g;
            }
            set
            {
                bolUTILIZADO_g = value;
            }
        }

        public DateTime Fecha_Inicio
        {
            get
            {
                return datFECHA_INICIAL_g;
            }
            set
            {
                datFECHA_INICIAL_g = value;
            }
        }

        public DateTime Fecha_Fin
        {
            get
            {
                return datFECHA_FINAL_g;
            }
            set
            {
                datFECHA_FINAL_g = value;
            }
        }

        public DateTime Fecha_Creacion
        {
            get
            {
                return datFECHA_CREACION_g;
            }
            set
            {
                datFECHA_CREACION_g = value;
            }
        }

        public Decimal Porcentaje
        {
            get
            {
                return decPORCENTAJE_g;
            }
            set
            {
                decPORCENTAJE_g = value;
            }
        }

        public int Producto
        {
            get
            {
                return intCODPRD_g;
            }
            set
            {
                intCODPRD_g = value;
            }
        }

        public int TipoEnvio
        {
            get
            {
                return intCODTIPENV_g;
            }
            set
            {
                intCODTIPENV_g = value;
            }
        }

        /// <summary>
        /// 
        /// Parametro: TipoBono
        /// Descripción: Representa el tipo que sele asigna al bono
        ///              creado por los ejecutivos de venta. 
        ///              E->Estandar, P->Promocional
        /// </summary>      
        private String strTipoBono_g = "";

        /// <summary>
        /// ActualizarBono sends this value as Char 20 and InsertarBono sends it as Char 8, so on
        /// the insert path only the first eight characters are carried.
        /// </summary>
        public string TipoBono
        {
            get
            {
                return strTipoBono_g;
            }
            set
            {
                strTipoBono_g = value;
            }
        }

        /// <summary>
        /// 
        /// Parametro: Oficina
        /// Descripción: Representa el codigo de la oficina registrada para
        ///              el código del bono.
        /// </summary>      
        private String strOficina_g = "";

        /// <summary>
        /// The string constructor loads this from the CODOFI column. None of the write methods in
        /// this class pass it to a procedure.
        /// </summary>
        public string Oficina
        {
            get
            {
                return strOficina_g;
            }
            set
            {
                strOficina_g = value;
            }
        }

        /// <summary>
        /// 
        /// Parametro: ConseGuia
        /// Descripción: Representa el número de guia a la que fue asginado el bono.
        /// </summary>      
        private String strConseGuia_g = "";
        /// <summary>
        /// The string constructor loads this from the CONGUI column. No procedure call in this
        /// class passes it back.
        /// </summary>
        public string ConseGuia
        {
            get
            {
                return strConseGuia_g;
            }
            set
            {
                strConseGuia_g = value;
            }
        }

        /// <summary>
        /// The string constructor loads this from the REUTILIZABLE column. No property exposes it.
        /// </summary>
        private bool bolReutilizable;

        #endregion


        #region "Contructores"
        
        /// <summary>
        /// Leaves strings empty and dates at DateTime.MinValue. SQL DateTime cannot hold that
        /// value, so callers must set Bono and both dates before InsertarBono.
        /// </summary>
        public BonoDescuento()
        {

        }

        /// <summary>
        /// Instancia un objeto Bono a partir del ID de la identificacion
        /// </summary>
        /// <param name="strBONO_p"></param>
        public BonoDescuento(String strBONO_p)
        {
            // Looks the code up through ENV_GETBONOSREGISTRADOS and reads only the first returned
            // row. If no row comes back, every field keeps its default, including Bono, which
            // stays empty instead of taking the argument.
            BDAcceso objBda = new BDAcceso();
            SqlConnection dbConnection = objBda.GetConnectionPVentas();

            SqlCommand dbCommand = new SqlCommand("ENV_GETBONOSREGISTRADOS", dbConnection);
            dbCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter dbParameter0 = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            dbParameter0.Value = strBONO_p;
            dbCommand.Parameters.Add(dbParameter0);

            dbConnection.Open();

            SqlDataReader dtrRegistro = dbCommand.ExecuteReader();
            // Columns are found by name with GetOrdinal, so their order in the result may change,
            // but each named column must exist. A NULL in any of them makes the typed getter
            // throw.
            if (dtrRegistro.Read())
            {
                this.strBONO_g = strBONO_p;
                this.bolUTILIZADO_g = dtrRegistro.GetBoolean(dtrRegistro.GetOrdinal("UTILIZADO"));
                this.datFECHA_INICIAL_g = dtrRegistro.GetDateTime(dtrRegistro.GetOrdinal("FECHA_INICIAL"));
                this.datFECHA_FINAL_g =   dtrRegistro.GetDateTime(dtrRegistro.GetOrdinal("FECHA_FINAL"));
                this.datFECHA_CREACION_g = dtrRegistro.GetDateTime(dtrRegistro.GetOrdinal("FECHA_CREACION"));
                this.decPORCENTAJE_g = dtrRegistro.GetDecimal(dtrRegistro.GetOrdinal("PORCENTAJE"));
                this.strOficina_g = dtrRegistro.GetString(dtrRegistro.GetOrdinal("CODOFI"));
                this.strConseGuia_g = dtrRegistro.GetString(dtrRegistro.GetOrdinal("CONGUI"));
                this.strTipoBono_g = dtrRegistro.GetString(dtrRegistro.GetOrdinal("TIPO_BONO"));
                this.bolReutilizable = dtrRegistro.GetBoolean(dtrRegistro.GetOrdinal("REUTILIZABLE"));

            }

            // Both the reader and the connection are closed before the constructor returns, so the
            // object holds no open database resources afterwards.
            dtrRegistro.Close();
            dbConnection.Close();

        }

        /// <summary>
        /// Returns the rows of ENV_GETBONOSREGISTRADOS_UNICO for one code in a table named
        /// ENV_GETBONOSREGISTRADOS, without copying them into fields. A null code throws
        /// NullReferenceException at strBono.ToString() before the command is built.
        /// </summary>
        public static DataSet getDatosBono(String strBono)
        {
            try
            {
                BDAcceso objBaseDatos = new BDAcceso();
                SqlConnection conn = objBaseDatos.GetConnectionPVentas();

                SqlCommand cmd = new SqlCommand("ENV_GETBONOSREGISTRADOS_UNICO", conn)
                {
                    CommandType = CommandType.StoredProcedure,
                    Parameters = 
                    {BDAcceso.getSqlParameter("BONO",SqlDbType.VarChar,50,strBono.ToString(),false)}
                };

                // Fill opens the closed connection itself and closes it again when it finishes,
                // which is why no Open or Close call appears here.
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "ENV_GETBONOSREGISTRADOS");

                return ds;
            }
            catch (Exception)
            {                
                // Rethrows unchanged, so callers get the original exception with its stack trace.
                throw;
            }
        }
                

        #endregion

        /// <summary>
        /// Aqui se actualiza un bono, cuando se requiera que el estado sea utilizado
        /// </summary>
        /// <returns></returns>
        public String ActualizarBono(bool blPasarAUsado = false)
        {
            // Equal start and end dates pass the check. Only a start later than the end is
            // rejected, and this happens before any connection is made.
            if (this.datFECHA_INICIAL_g > this.datFECHA_FINAL_g)
            {
                throw new Exception("La fecha de inicio no puede ser mayor a la fecha de finalización.");                
            }

            // blPasarAUsado lets a used code be written: Utilizado true with the flag true writes,
            // and Utilizado true with the flag false throws. A call written as ActualizarBono()
            // binds to the parameterless overload below, not to this one with its default, so this
            // method runs only when an argument is passed.
            if (this.bolUTILIZADO_g && !blPasarAUsado)
            {
                throw new Exception("El bono ya fué utilizado, por lo tanto no se puede modificar.");
            }

            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection conn = objBaseDatos.GetConnectionPVentas();

            // Passes the code, usage flag, dates, percentage and type. Office, guide number,
            // product and shipment type are not passed.
            SqlCommand cmd = new SqlCommand("ENV_ACTUALIZARBONOSREGISTRADOS", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter pr = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            pr.Value = this.strBONO_g;
            cmd.Parameters.Add(pr);

            SqlParameter pr1 = new SqlParameter("@UTILIZADO", SqlDbType.Bit);
            pr1.Value = this.bolUTILIZADO_g;
            cmd.Parameters.Add(pr1);

            SqlParameter pr2 = new SqlParameter("@FECHA_INICIAL", SqlDbType.DateTime);
            pr2.Value = this.datFECHA_INICIAL_g;
            cmd.Parameters.Add(pr2);

            SqlParameter pr3 = new SqlParameter("@FECHA_FINAL", SqlDbType.DateTime);
            pr3.Value = this.datFECHA_FINAL_g;
            cmd.Parameters.Add(pr3);

            SqlParameter pr4 = new SqlParameter("@PORCENTAJE", SqlDbType.Decimal,9);
            pr4.Value = this.decPORCENTAJE_g;
            cmd.Parameters.Add(pr4);

            // TIPO_BONO is declared Char 20 here, wider than the Char 8 that InsertarBono uses.
            SqlParameter pr7 = new SqlParameter("@TIPO_BONO", SqlDbType.Char, 20);
            pr7.Value = strTipoBono_g;
            cmd.Parameters.Add(pr7);
        
            conn.Open();

            // The row count from ExecuteNonQuery is ignored. Whenever the call completes, the
            // method returns an empty string, so failures reach the caller only as exceptions.
            cmd.ExecuteNonQuery();
            conn.Close();

            return "";
        }

        /// <summary>
        /// Aqui se actualiza un bono, cuando no se envia nada para que no lo envie en USADO
        /// si se envia false por parametro, el bono quedará sin pasar el valor de la bd
        /// </summary>
        /// <returns></returns>
        public String ActualizarBono()
        {
            // Makes the same checks and the same write as the overload above, except that a code
            // whose Utilizado flag is true is refused in every case.
            if (this.datFECHA_INICIAL_g > this.datFECHA_FINAL_g)
            {
                throw new Exception("La fecha de inicio no puede ser mayor a la fecha de finalización.");
            }

            if (this.bolUTILIZADO_g)
            {
                throw new Exception("El bono ya fué utilizado, por lo tanto no se puede modificar.");
            }

            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection conn = objBaseDatos.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("ENV_ACTUALIZARBONOSREGISTRADOS", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter pr = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            pr.Value = this.strBONO_g;
            cmd.Parameters.Add(pr);

            SqlParameter pr1 = new SqlParameter("@UTILIZADO", SqlDbType.Bit);
            // Because of the check above, this value is always false when execution reaches this
            // line.
            pr1.Value = this.bolUTILIZADO_g;
            cmd.Parameters.Add(pr1);

            SqlParameter pr2 = new SqlParameter("@FECHA_INICIAL", SqlDbType.DateTime);
            pr2.Value = this.datFECHA_INICIAL_g;
            cmd.Parameters.Add(pr2);

            SqlParameter pr3 = new SqlParameter("@FECHA_FINAL", SqlDbType.DateTime);
            pr3.Value = this.datFECHA_FINAL_g;
            cmd.Parameters.Add(pr3);

            SqlParameter pr4 = new SqlParameter("@PORCENTAJE", SqlDbType.Decimal, 9);
            pr4.Value = this.decPORCENTAJE_g;
            cmd.Parameters.Add(pr4);

            SqlParameter pr7 = new SqlParameter("@TIPO_BONO", SqlDbType.Char, 20);
            pr7.Value = strTipoBono_g;
            cmd.Parameters.Add(pr7);

            conn.Open();

            cmd.ExecuteNonQuery();
            conn.Close();

            return "";
        }

        public String InsertarBono()
        {
            // Same rule as in ActualizarBono: equal dates are allowed, and a start later than the
            // end throws before any database work.
            if (this.datFECHA_INICIAL_g > this.datFECHA_FINAL_g)
            {
                throw new Exception("La fecha de inicio no puede ser mayor a la fecha de finalización");

            }

            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection conn = objBaseDatos.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("ENV_INSERTARBONOSREGISTRADOS", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter pr = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            pr.Value = this.strBONO_g;
            cmd.Parameters.Add(pr);

            SqlParameter pr1 = new SqlParameter("@UTILIZADO", SqlDbType.Bit);
            pr1.Value = this.bolUTILIZADO_g;
            cmd.Parameters.Add(pr1);

            SqlParameter pr2 = new SqlParameter("@FECHA_INICIAL", SqlDbType.DateTime);
            pr2.Value = this.datFECHA_INICIAL_g;
            cmd.Parameters.Add(pr2);

            SqlParameter pr3 = new SqlParameter("@FECHA_FINAL", SqlDbType.DateTime);
            pr3.Value = this.datFECHA_FINAL_g;
            cmd.Parameters.Add(pr3);

            SqlParameter pr4 = new SqlParameter("@PORCENTAJE", SqlDbType.Decimal, 9);
            pr4.Value = this.decPORCENTAJE_g;
            cmd.Parameters.Add(pr4);

            // With Char 8, a type such as PlanLeal, which is eight characters long, fits exactly.
            // Longer values are cut to the parameter size.
            SqlParameter pr7 = new SqlParameter("@TIPO_BONO", SqlDbType.Char, 8);
            pr7.Value = strTipoBono_g;
            cmd.Parameters.Add(pr7);

            // Output parameter read after the call completes. A value of 1 means the code already
            // exists.
            SqlParameter pr5 = new SqlParameter("@ERROR", SqlDbType.Int);
            pr5.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(pr5);

            conn.Open();

            cmd.ExecuteNonQuery();
            conn.Close();

            //Existe Error es porque el bono ya esta registrado.
            if (int.Parse(pr5.Value.ToString()) == 1)
            {
                // DBNull prints as an empty string, so int.Parse throws FormatException if the
                // procedure leaves @ERROR NULL. Any parsed value other than 1 is treated as
                // success.
                throw new Exception("El bono que intenta ingresar ya se encuentra registrado en el sistema");
            }
            

            return "";
        }

        /// <summary>
        /// Adds one product and shipment-type pair to a code. Call it once per pair; each call uses
        /// its own connection.
        /// </summary>
        public static String InsertarBonoOpcion(String strBONO_p, int intCODPRD_p, int intCODTIPENV_p)
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection conn = objBaseDatos.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("ENV_INSERTARBONOSOPCIONES", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter pr = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            pr.Value = strBONO_p;
            cmd.Parameters.Add(pr);

            SqlParameter pr2 = new SqlParameter("@CODPRD", SqlDbType.Int);
            pr2.Value = intCODPRD_p;
            cmd.Parameters.Add(pr2);

            SqlParameter pr3 = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            pr3.Value = intCODTIPENV_p;
            cmd.Parameters.Add(pr3);

            conn.Open();

            cmd.ExecuteNonQuery();
            conn.Close();

            return "";
        }


        /// <summary>
        /// Se insertan todas las opciones de productos y tipo envios para un respectivo bono
        /// </summary>
        /// <param name="strBONO_p"></param>
        /// <returns></returns>
        public static void InsertarBonoOpcionesDisponibles(String strBONO_p)
        {
            // Lets ENV_INSERTARBONOSOPCIONES_ALL attach option pairs for the code in a single
            // server call. GenerarBonoAutomatico runs it after InsertarBono, so the code row
            // exists first.
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection conn = objBaseDatos.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("ENV_INSERTARBONOSOPCIONES_ALL", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter pr = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            pr.Value = strBONO_p;
            cmd.Parameters.Add(pr);

            conn.Open();

            cmd.ExecuteNonQuery();
            conn.Close();
        }

        public String EliminarBono()
        {
            // The check reads the in-memory flag, as loaded by the constructor or set by a caller,
            // not a fresh value from the database.
            if (this.bolUTILIZADO_g)
            {
                throw new Exception("El bono ya fué utilizado, por tanto no se puede eliminar del sistema.");
            }

            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection conn = objBaseDatos.GetConnectionPVentas();

            // Only the code is passed. The dates and other fields play no part in the delete.
            SqlCommand cmd = new SqlCommand("ENV_ELIMINARBONOSREGISTRADOS", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter pr = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            pr.Value = this.strBONO_g;
            cmd.Parameters.Add(pr);

            conn.Open();

            cmd.ExecuteNonQuery();
            conn.Close();

            return "";
        }

        /// <summary>
        /// Removes one product and shipment-type pair. It is the counterpart of InsertarBonoOpcion
        /// and takes the same three parameters.
        /// </summary>
        public static String EliminarBonoOpcion(String strBONO_p, int intCODPRD_p, int intCODTIPENV_p)
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection conn = objBaseDatos.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("ENV_ELIMINARBONOSOPCIONES", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter pr = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            pr.Value = strBONO_p;
            cmd.Parameters.Add(pr);

            SqlParameter pr2 = new SqlParameter("@CODPRD", SqlDbType.Int);
            pr2.Value = intCODPRD_p;
            cmd.Parameters.Add(pr2);

            SqlParameter pr3 = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            pr3.Value = intCODTIPENV_p;
            cmd.Parameters.Add(pr3);

            conn.Open();

            cmd.ExecuteNonQuery();
            conn.Close();

            return "";
        }

        /// <summary>
        /// Filters by product, shipment type and usage flag and returns the rows in a table named
        /// ENV_BONOSREGISTRADOS.
        /// </summary>
        public static DataSet TraerListadoBonos(int int_Producto_p, int intTipoEnvio_p, bool bolUtilizado_p)
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection conn = objBaseDatos.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("ENV_GETBONOSREGISTRADOS_FILTRO", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter pr = new SqlParameter("@CODPRD", SqlDbType.Int);
            pr.Value = int_Producto_p;
            cmd.Parameters.Add(pr);

            SqlParameter pr2 = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            pr2.Value = intTipoEnvio_p;
            cmd.Parameters.Add(pr2);

            SqlParameter pr3 = new SqlParameter("@UTILIZADO", SqlDbType.Bit);
            pr3.Value = bolUtilizado_p;
            cmd.Parameters.Add(pr3);

            // The connection is opened before Fill, so Fill leaves it open, and the Close below is
            // what releases it.
            conn.Open();

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds, "ENV_BONOSREGISTRADOS");
            conn.Close();
            return ds;
        }


        /// <summary>
        /// TraerListadoBonosTipo
        /// Parámetros:
        ///   Tipo_bono - Tipo del código de descuento.
        ///   
        /// Descripción:
        ///  Realiza una consulta filtrando por tipo de código de descuento.
        /// </summary>
        public static DataSet TraerListadoBonosTipo(String Tipo_bono)
        {
            // Uses the same table name, ENV_BONOSREGISTRADOS, as TraerListadoBonos, so code
            // reading either result can address the table the same way.
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection conn = objBaseDatos.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("ENV_GETBONOSREGISTRADOS_TIPOBONO", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            // Char 8 matches the size that InsertarBono and insertarBonoBatch use for the type.
            SqlParameter pr = new SqlParameter("@TIPO_BONO", SqlDbType.Char, 8);
            pr.Value = Tipo_bono;
            cmd.Parameters.Add(pr);

            conn.Open();

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds, "ENV_BONOSREGISTRADOS");
            conn.Close();
            return ds;
        }

        /// <summary>
        /// TraerInfoBonosBatch
        /// Parámetros:
        ///   Tipo_bono - Tipo del código de descuento.
        ///   
        /// Descripción:
        ///  Realiza una consulta filtrando por tipo de código de descuento.
        /// </summary>
        public static DataSet TraerInfoBonosBatch(String Tipo_bono)
        {
            // Follows the same pattern as TraerListadoBonosTipo but calls
            // ENV_GETBONOSREGISTRADOS_BATCH and names the result table ENV_BONOSBATCH.
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection conn = objBaseDatos.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("ENV_GETBONOSREGISTRADOS_BATCH", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter pr = new SqlParameter("@TIPO_BONO", SqlDbType.Char, 8);
            pr.Value = Tipo_bono;
            cmd.Parameters.Add(pr);

            conn.Open();

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds, "ENV_BONOSBATCH");
            conn.Close();
            return ds;
        }


        /// <summary>
        /// ExisteBonoValido
        /// Parámetros :
        ///  strBono_p  - Código del Bono
        ///  intProducto- Tipo Producto
        ///  intTipoEnvio- Tipo Envío
        ///  fecha_envio - Fecha de Envío
        ///  strMensaje_p -- Mensaje de Retorno
        /// </summary>
        /// <param name="strBono_p"></param>
        /// <returns></returns>

        public static bool ExisteBonoValido(String strBono_p, int intProducto,int intTipoEnvio, DateTime fecha_envio,out string strMensaje_p)
        {

            // The @COD_ERROR result maps as follows: 0 means valid (true, empty message), 1 wrong
            // code, 2 already used, 3 date outside the validity range, 4 product and shipment type
            // not allowed. Any other value returns false with an empty message.
            int ret = 0;
            bool validar = false;
            // An out parameter must be assigned on every path. Starting it empty is what leaves
            // result codes outside 0 to 4 without a message.
            strMensaje_p = "";
            
            // Errors, including connection failures, are not thrown. They come back as false, with
            // the exception text in strMensaje_p.
            try
            {
                    BDAcceso objBaseDatos = new BDAcceso();
                    SqlConnection conn = objBaseDatos.GetConnectionPVentas();

                    SqlCommand cmd = new SqlCommand("ENV_GETBONOSREGISTRADOS_VALIDAR", conn);
                    cmd.CommandType = CommandType.StoredProcedure;

                    SqlParameter pr = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
                    pr.Value = strBono_p;
                    cmd.Parameters.Add(pr);

                    SqlParameter pr1 = new SqlParameter("@FECHA_ENVIO", SqlDbType.DateTime);
                    pr1.Value = fecha_envio;
                    cmd.Parameters.Add(pr1);

                    SqlParameter pr2 = new SqlParameter("@CODPRD", SqlDbType.Int);
                    pr2.Value = intProducto;
                    cmd.Parameters.Add(pr2);

                    SqlParameter pr3 = new SqlParameter("@CODTIPENV", SqlDbType.Int);
                    pr3.Value = intTipoEnvio;
                    cmd.Parameters.Add(pr3);

                    SqlParameter pr4 = new SqlParameter("@COD_ERROR", SqlDbType.Int);
                    pr4.Direction = ParameterDirection.Output;
                    cmd.Parameters.Add(pr4);

                    conn.Open();
                    // executar
                    cmd.ExecuteNonQuery();

                    // cerrar conexion
                    conn.Close();

                    // Convert.ToInt32 throws InvalidCastException on DBNull, and the catch turns
                    // that into a false result carrying that message.
                    ret = Convert.ToInt32(pr4.Value);
                if (ret == 0)
                {
                    validar = true;
                }
                else if (ret == 1)
                {
                    strMensaje_p = "El código descuento esta incorrecto";
                }
                else if (ret == 2) {
                    strMensaje_p = "El código digitado ya ha sido utilizado.";
                }
                else if (ret == 3)
                {
                    strMensaje_p = "El rango de utilización del código no aplica para la fecha ingresada.";
                }
                else if (ret == 4) {
                    strMensaje_p = "El código digitado no aplica para  producto y tipo de envio seleccionados";
                }

            }
            catch (Exception ex)
            {
                validar = false;
                strMensaje_p = ex.Message;
            }

            return validar;
            
        }

        /// <summary>
        /// ExisteBono
        /// Parámetros :
        ///  strBono_p  - Código del Bono
        ///  
        /// Descripción : Metodo utilizado desde Zalravik para validar si el código de bono ya existe.
        /// </summary>
        /// <param name="strBono_p"></param>
        /// <returns></returns>

        public static bool ExisteBono(String strBono_p)
        {
            // Starts at true, so the code is reported free only when @COD_ERROR is exactly 0; any
            // other value counts as existing. generarNumeroBono keeps drawing until this returns
            // false.
            bool existe = true;
            try {
                BDAcceso objBaseDatos = new BDAcceso();
                SqlConnection conn = objBaseDatos.GetConnectionPVentas();

                SqlCommand cmd = new SqlCommand("ENV_GETBONOSREGISTRADOS_EXISTE", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter pr = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
                pr.Value = strBono_p;
                cmd.Parameters.Add(pr);

                SqlParameter pr1 = new SqlParameter("@COD_ERROR", SqlDbType.Int);
                pr1.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(pr1);

                conn.Open();

                cmd.ExecuteNonQuery();

                conn.Close();

                if (Convert.ToInt32(pr1.Value) == 0)
                {
                    existe = false;
                }
            }
            catch (Exception) {
                // The exception is rethrown rather than turned into a result, so a generator loop
                // calling this stops on a database error instead of retrying.
                existe = true;
                throw;
            }
            
            return existe;

        }
        /// <summary>
        /// ExisteBono
        /// Parámetros :
        ///  strBono_p  - Código del Bono
        ///  conn       - Conexión a la bd existente
        /// Descripción : Metodo llamado desde la generación automática de bonos (MANTENIMIENTO SERVICIO)     
        /// </summary>
        /// <param name="strBono_p"></param>
        /// <returns></returns>

        public static bool ExisteBono(String strBono_p, SqlConnection conn)
        {
            // Uses the caller's connection as given: it is neither opened nor closed here, so it
            // must already be open, and it stays open for further checks. The command is not given
            // a transaction, so SqlClient rejects the call if that connection has a pending local
            // transaction.
            bool existe = true;
            try
            {
                SqlCommand cmd = new SqlCommand("ENV_GETBONOSREGISTRADOS_EXISTE", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter pr = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
                pr.Value = strBono_p;
                cmd.Parameters.Add(pr);

                SqlParameter pr1 = new SqlParameter("@COD_ERROR", SqlDbType.Int);
                pr1.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(pr1);
                
                cmd.ExecuteNonQuery();

                if (Convert.ToInt32(pr1.Value) == 0)
                {
                    existe = false;
                }
            }
            catch (Exception ex)
            {
                existe = true;
                throw ex;
            }

            return existe;

        }


        /// <summary>
        /// Lists the product and shipment-type pairs stored for one code, in a table named
        /// ENV_BONOSOPCIONES.
        /// </summary>
        public static DataSet TraerListadoBonosOpciones(String strBono_p)
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection conn = objBaseDatos.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("ENV_GETBONOSOPCIONES", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter pr = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            pr.Value = strBono_p;
            cmd.Parameters.Add(pr);

            conn.Open();

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds, "ENV_BONOSOPCIONES");

            conn.Close();

            return ds;
        }

        /// <summary>
        /// Fills this instance as a new unused code valid from now for intMesVigencia_p months,
        /// inserts it, and then attaches option pairs. AddMonths clamps to the month's last day, so
        /// a code created on the 31st with one month ends on the 30th of a 30-day month. The two
        /// writes use separate connections with no shared transaction, so if the second fails the
        /// inserted code stays. Any exception is wrapped in a general one, with the original kept
        /// as the inner exception.
        /// </summary>
        public void GenerarBonoAutomatico(int intMesVigencia_p, decimal decPorcentaje_p)
        {
            try
            {
                

                this.bolUTILIZADO_g = false;
                // DateTime.Now is read separately for the start, the end and the creation date, so
                // they can differ by a few ticks.
                this.datFECHA_INICIAL_g = DateTime.Now;
                this.datFECHA_FINAL_g = DateTime.Now.AddMonths(intMesVigencia_p);
                this.datFECHA_CREACION_g = DateTime.Now;
                this.decPORCENTAJE_g = decPorcentaje_p;
                // Draws from 700000 to 749999, because obtenerAleatorio excludes its upper bound.
                this.strBONO_g = generarNumeroBono(700000, 750000);
                // Fixed type for automatically generated codes. TraerListadoBonosTipo can filter
                // on this value.
                this.strTipoBono_g = "PlanLeal";
                // InsertarBono still checks for duplicates through @ERROR. This covers a code
                // taken between the ExisteBono check in generarNumeroBono and this insert.
                this.InsertarBono();

                InsertarBonoOpcionesDisponibles(strBONO_g);

                
            }
            catch (Exception ex)
            {
                throw new Exception("Ha ocurrido un error en la generación del nuevo descuento. Por favor inténtelo nuevamente", ex);
            }
        }

        /// <summary>
        /// Draws numbers in [intMinValue_p, intMaxValue_p) and asks ExisteBono about each one until
        /// a draw is free; every check opens its own connection. The loop ends only when a free
        /// number is drawn, so the range must still contain unused codes. The result is the
        /// number's decimal text, so 712345 becomes "712345".
        /// </summary>
        public static string  generarNumeroBono(int intMinValue_p, int intMaxValue_p)
        {
            int intBono = 0;
            bool existe = true;
            
            // One generator serves the whole loop and is disposed when the using block ends.
            using (RandomNumberGenerator objE = RandomNumberGenerator.Create())
            {
                while(existe)
                { 
                         intBono = obtenerAleatorio(objE, intMinValue_p, intMaxValue_p);
                         existe = ExisteBono(intBono.ToString());
                }
            }
            return intBono.ToString();    
        }

        /// <summary>
        /// Returns a uniformly distributed number from intMin_p up to but not including intMax_p,
        /// or intMin_p itself when both bounds are equal.
        /// </summary>
        private static int obtenerAleatorio(RandomNumberGenerator rng, int intMin_p, int intMax_p)
        {
            if (intMin_p > intMax_p)
            {
                throw new ArgumentOutOfRangeException("intMin_p");
            }
            if (intMin_p == intMax_p)
            {
                return intMin_p;
            }

            // Subtracting in long avoids int overflow. For int.MinValue to int.MaxValue the range
            // is 4294967295, which still fits a 32-bit draw.
            ulong rango = (ulong)((long)intMax_p - intMin_p);
            // limite is the largest multiple of rango not above 2^32. Draws at or above it are
            // redrawn so that each remainder is equally likely. For rango 50000, 2^32 % 50000 is
            // 17296, so limite is 4294950000.
            ulong limite = 0x100000000UL - (0x100000000UL % rango);
            byte[] buffer = new byte[4];
            ulong valor;
            do
            {
                rng.GetBytes(buffer);
                // Reads the four random bytes as an unsigned 32-bit value from 0 to 4294967295.
                valor = BitConverter.ToUInt32(buffer, 0);
            } while (valor >= limite);

            // With intMin_p 700000 and rango 50000, a draw of 123456 gives 123456 % 50000 = 23456,
            // and the result is 723456.
            return (int)(intMin_p + (long)(valor % rango));
        }


        /// <summary>
        /// insertarBonoBatch
        /// Descripción: Método encargado de realizar una inserción en batch de bonos
        ///              que serán asignados a los desc de venta.
        /// </summary>
        /// <param name="intNumeroBonos">Número de bonos a insertar.</param>
        /// <param name="rangoMin">Número mínimo de los bonos.</param>
        /// <param name="rangoMax">Número máximo de los bonos.</param>
        /// <param name="dtbOpciones">Opciones de producto y tipo envio</param>
        /// <param name="fecInicio">Fecha de inicio de vigencia.</param>
        /// <param name="fecFinal">Fecha de final de vigencia.</param>
        /// <param name="decPorcentaje">Porcentaje de descuento.</param>
        /// <param name="strTipoBono">Tipo del bono a insertar.</param>
        public static void insertarBonoBatch(int intNumeroBonos, int rangoMin, int rangoMax, 
                                             DataTable dtbOpciones, DateTime fecInicio, DateTime fecFinal, 
                                             decimal decPorcentaje, String strTipoBono)
        {
            // A single command object serves the whole batch. The fixed parameters are set once,
            // and only @BONO changes on each attempt.
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection conn = objBaseDatos.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("ENV_INSERTARBONOSREGISTRADOS", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter pr = new SqlParameter("@BONO", SqlDbType.VarChar, 50);
            // Its value is set inside the loop for each attempt.
            cmd.Parameters.Add(pr);

            SqlParameter pr1 = new SqlParameter("@UTILIZADO", SqlDbType.Bit);
            pr1.Value = false;
            cmd.Parameters.Add(pr1);

            SqlParameter pr2 = new SqlParameter("@FECHA_INICIAL", SqlDbType.DateTime);
            pr2.Value = fecInicio;
            cmd.Parameters.Add(pr2);

            SqlParameter pr3 = new SqlParameter("@FECHA_FINAL", SqlDbType.DateTime);
            pr3.Value = fecFinal;
            cmd.Parameters.Add(pr3);

            SqlParameter pr4 = new SqlParameter("@PORCENTAJE", SqlDbType.Decimal, 9);
            pr4.Value = decPorcentaje;
            cmd.Parameters.Add(pr4);

            SqlParameter pr7 = new SqlParameter("@TIPO_BONO", SqlDbType.Char, 8);
            pr7.Value = strTipoBono;
            cmd.Parameters.Add(pr7);

            SqlParameter pr8 = new SqlParameter("@ERROR", SqlDbType.Int);
            pr8.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(pr8);

            conn.Open();

            // Every insert, retry and option row runs in this one transaction, so an error
            // anywhere rolls back the whole batch, including codes already inserted.
            SqlTransaction tran = conn.BeginTransaction();
            cmd.Transaction = tran;

            int ret = 0;

            try
            {
                using (RandomNumberGenerator objE = RandomNumberGenerator.Create())
                {
                    // Runs intNumeroBonos times. A count of zero or less inserts no codes but
                    // still writes the option rows below.
                    for (int i = 1; i <= intNumeroBonos; i++)
                    {
                        ret = 1;
                        // An @ERROR of 1 means the drawn code already exists, so a new number is
                        // drawn and the insert is repeated; any other value moves on. The range
                        // must hold at least intNumeroBonos free codes for the loop to finish.
                        while (ret == 1)
                        {
                            // Codes fall in [rangoMin, rangoMax). For example, 1000 to 2000 gives
                            // 1000 through 1999, which is at most 1000 distinct codes.
                            pr.Value = obtenerAleatorio(objE, rangoMin, rangoMax);

                            cmd.ExecuteNonQuery();

                            ret = Convert.ToInt32(pr8.Value);
                        }
                    }
                }

                // Changing the text and clearing the parameters reuses the same command, and with
                // it the open transaction, for the option rows.
                cmd.CommandText = "ENV_INSERTARBONOSOPCIONES_TIPO";
                cmd.Parameters.Clear();
                SqlParameter pr9 = new SqlParameter("@TIPO_BONO", SqlDbType.Char,8);
                pr9.Value = strTipoBono;
                cmd.Parameters.Add(pr9);
                SqlParameter pr10 = new SqlParameter("@CODPRD", SqlDbType.Int);
                cmd.Parameters.Add(pr10);
                SqlParameter pr11 = new SqlParameter("@CODTIPENV", SqlDbType.Int);
                cmd.Parameters.Add(pr11);

                // Column 0 of each row is used as the product code and column 1 as the shipment
                // type, by position, so the column names in dtbOpciones do not matter. The
                // procedure receives the type, not the individual codes.
                foreach (DataRow dtr in dtbOpciones.Rows) 
                {
                    pr10.Value = dtr[0];
                    pr11.Value = dtr[1];
                    cmd.ExecuteNonQuery();
                }

                // Commit happens only after every code and every option row has succeeded.
                tran.Commit();
                conn.Close();
            }
            catch (Exception e)
            {
                // Rollback undoes all codes and options written in this call before the exception
                // goes back to the caller.
                tran.Rollback();
                conn.Close();
                throw e;
            }
            finally{
                conn.Close();
            }

        }

        /// <summary>
        /// actualizarBonoBatch.
        /// Descripción: Método encargado de realizar una actualización en batch de bonos
        ///              que serán asignados a los desc de venta.
        /// </summary>
        /// <param name="dtbOpciones">Opciones de producto y tipo envio</param>
        /// <param name="fecInicio">Fecha de inicio de vigencia.</param>
        /// <param name="fecFinal">Fecha de final de vigencia.</param>
        /// <param name="decPorcentaje">Porcentaje de descuento.</param>
        /// <param name="strTipoBono">Tipo del bono a insertar.</param>
        public static void actualizarBonoBatch(DataTable dtbOpciones, DateTime fecInicio, DateTime fecFinal, decimal decPorcentaje, String strTipoBono)
        {
            // Sends the new dates and percentage keyed only by type, then writes the option rows
            // for that type, all in one transaction. Unlike ActualizarBono, no check on the order
            // of the dates is made here.
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection conn = objBaseDatos.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("ENV_ACTUALIZARBONOSREGISTRADOS_BATCH", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter pr2 = new SqlParameter("@FECHA_INICIAL", SqlDbType.DateTime);
            pr2.Value = fecInicio;
            cmd.Parameters.Add(pr2);

            SqlParameter pr3 = new SqlParameter("@FECHA_FINAL", SqlDbType.DateTime);
            pr3.Value = fecFinal;
            cmd.Parameters.Add(pr3);

            SqlParameter pr4 = new SqlParameter("@PORCENTAJE", SqlDbType.Decimal, 9);
            pr4.Value = decPorcentaje;
            cmd.Parameters.Add(pr4);

            // Char 20 here but Char 8 for the option rows below, so a type longer than eight
            // characters reaches the two procedures at different lengths.
            SqlParameter pr7 = new SqlParameter("@TIPO_BONO", SqlDbType.Char, 20);
            pr7.Value = strTipoBono;
            cmd.Parameters.Add(pr7);           

            conn.Open();

            SqlTransaction tran = conn.BeginTransaction();
            cmd.Transaction = tran;

            try
            {
                
                cmd.ExecuteNonQuery();

                // The option rows use the same procedure and column positions as in
                // insertarBonoBatch: column 0 is the product and column 1 the shipment type.
                cmd.CommandText = "ENV_INSERTARBONOSOPCIONES_TIPO";
                cmd.Parameters.Clear();
                SqlParameter pr9 = new SqlParameter("@TIPO_BONO", SqlDbType.Char, 8);
                pr9.Value = strTipoBono;
                cmd.Parameters.Add(pr9);
                SqlParameter pr10 = new SqlParameter("@CODPRD", SqlDbType.Int);
                cmd.Parameters.Add(pr10);
                SqlParameter pr11 = new SqlParameter("@CODTIPENV", SqlDbType.Int);
                cmd.Parameters.Add(pr11);

                foreach (DataRow dtr in dtbOpciones.Rows)
                {
                    pr10.Value = dtr[0];
                    pr11.Value = dtr[1];
                    cmd.ExecuteNonQuery();
                }

                // The update and the option rows commit together, and the rollback below undoes
                // both.
                tran.Commit();
                conn.Close();
            }
            catch (Exception e)
            {
                tran.Rollback();
                conn.Close();
                throw e;
            }
            finally
            {
                conn.Close();
            }

        }
    }
}
