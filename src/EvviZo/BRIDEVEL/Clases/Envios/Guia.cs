/*
 * Handles guide (Guia) data access, report files and email for shipments, working directly against
 * the database. GenerarReporteDestinoDetalle writes a tab-separated file from one stored
 * procedure. GenerarFacturacion calls TraerDatosGuiasFacturar, which must first link client rows
 * to guide rows through the FACTURASDET relation; it then creates one Factura per client row and
 * gathers every failure message into a single SREPException. InsertarEnvioEmailGuia records an
 * email send, and EnviarMail builds its HTML body by downloading a rendered page. The remaining
 * methods run queries whose parameters are sent only when their inputs are filled in, and each
 * database method gets its own connection from BDAcceso.GetConnectionPVentas.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes;
using BRIDEVEL.Componentes.Exceptions;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Clases.Seguridad;
using BRIDEVEL.Clases.Administracion;
using BRIDEVEL.Clases.Clientes;

namespace BRIDEVEL.Clases.Envios
{
    public partial class Guia
    {
        #region "Metodos"

        #region "Proceso: Destinos detalle y facturación"

        /// <summary>
        /// Función que se encarga de generar el reporte de guías de envíos que tuvieron como destino país y regional
        /// el parámetro suministrado.
        /// </summary>
        /// <param name="strPaisDestino_p"></param>
        /// <param name="strRegionalDestino_p"></param>
        /// <returns></returns>
        public static string GenerarReporteDestinoDetalle(string strDirectorio_p, string strPaisDestino_p, string strRegionalDestino_p,DateTime fecFechaInicial_p, DateTime fecFechaFinal_p)
        {
            BRIDEVEL.Clases.Seguridad.ConfiguracionSistema objConfiguracion = new ConfiguracionSistema();

            BDAcceso objBDAccesoSREP = new BDAcceso();
            SqlConnection objConexionSREP = objBDAccesoSREP.GetConnectionPVentas();
            // All rows come from the stored procedure ENV_GETGUIASDESTINODETALLE, filtered by
            // destination country, regional and the two dates.
            SqlCommand objCommandSREP = new SqlCommand("ENV_GETGUIASDESTINODETALLE", objConexionSREP);
            objCommandSREP.CommandType = CommandType.StoredProcedure;

            // The declared sizes, 3 characters for the country and 5 for the regional, bound what
            // is sent to the procedure.
            SqlParameter objParametroPaisDest = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objParametroPaisDest.Value = strPaisDestino_p;
            objCommandSREP.Parameters.Add(objParametroPaisDest);

            SqlParameter objParametroRegDest = new SqlParameter("@CODREGDES", SqlDbType.VarChar, 5);
            objParametroRegDest.Value = strRegionalDestino_p;
            objCommandSREP.Parameters.Add(objParametroRegDest);

            // The dates are passed as DateTime values unchanged, so whether the bounds are
            // inclusive is decided by the procedure.
            SqlParameter objParametroFecIni = new SqlParameter("@FECINI", SqlDbType.DateTime);
            objParametroFecIni.Value = fecFechaInicial_p;
            objCommandSREP.Parameters.Add(objParametroFecIni);

            SqlParameter objParametroFecFin = new SqlParameter("@FECFIN", SqlDbType.DateTime);
            objParametroFecFin.Value = fecFechaFinal_p;
            objCommandSREP.Parameters.Add(objParametroFecFin);

            // The connection is opened before Fill, so Fill leaves it open and it stays open until
            // the explicit Close after the file is written.
            objConexionSREP.Open();
            SqlDataAdapter objAdaptadorSREP = new SqlDataAdapter(objCommandSREP);
            DataSet objDataSetSREP = new DataSet();
            objAdaptadorSREP.Fill(objDataSetSREP, "ENV_GUIA");
            // Only the first result set is used, even though Fill named it ENV_GUIA.
            DataTable tblGuiasSREP = objDataSetSREP.Tables[0];

            String strArchivo;
            // The file name joins country, regional, then month and day padded to two digits by
            // ConvertirNumero, then the four-digit year of the end date; country "ABC", regional
            // "XY123", month 3 and day 7 give "ABCXY1230307" followed by the year and ".txt".
            strArchivo = strPaisDestino_p + strRegionalDestino_p + ConvertirNumero(fecFechaFinal_p.Month) + ConvertirNumero(fecFechaFinal_p.Day) + fecFechaFinal_p.Year.ToString() + ".txt";
            // The directory and file name are joined with a backslash. FileMode.Create overwrites
            // any earlier file with the same name, so two runs with the same country, regional and
            // end date replace each other, and the text is written in code page 1252.
            System.IO.StreamWriter StWArchivo = new System.IO.StreamWriter(new System.IO.FileStream(strDirectorio_p + @"\" + strArchivo, System.IO.FileMode.Create), System.Text.Encoding.GetEncoding(1252));
            // The header has 26 names, matching the column indexes 0 to 25 used below; the two are
            // tied by position only, so reordering the procedure's columns shifts the file's
            // columns.
            StWArchivo.WriteLine("FECHA\tFECHAPROC\tCODGUIA\tCODOFICINAORI\tREMITENTE\tDIRECCIONREM\tCONTACTOREM\tTELEFONOREM\tCODCLIENTE\tCIUDADDES\tDESTINATARIO\tDIRECCIONDES\tCONTACTODES\tCODCIUDADDES\tTELEFONODES\tCODSERVICIO\tREFERENCIA\tOBSERVACION\tCODPAISDES\tCODTIPOPAG\tCODTIPOENV\tNUMEROPIE\tPESOVOL\tPESOBRU\tMERCANCIA\tDESCRIPCIONCON");
            
            foreach (DataRow drwFila in tblGuiasSREP.Rows)
            {
                // The first two columns are converted to DateTime and written in the current
                // culture's short date format, so a DBNull there throws, while DBNull in the other
                // columns concatenates as an empty field.
                String arch = Convert.ToDateTime(drwFila[0]).ToShortDateString();
                arch = arch + "\t" + Convert.ToDateTime(drwFila[1]).ToShortDateString();
                arch = arch + "\t" + drwFila[2];
                arch = arch + "\t" + drwFila[3];
                arch = arch + "\t" + drwFila[4];
                arch = arch + "\t" + drwFila[5];
                arch = arch + "\t" + drwFila[6];
                arch = arch + "\t" + drwFila[7];
                arch = arch + "\t" + drwFila[8];
                arch = arch + "\t" + drwFila[9];
                arch = arch + "\t" + drwFila[10];
                arch = arch + "\t" + drwFila[11];
                arch = arch + "\t" + drwFila[12];
                arch = arch + "\t" + drwFila[13];
                arch = arch + "\t" + drwFila[14];
                arch = arch + "\t" + drwFila[15];
                arch = arch + "\t" + drwFila[16];
                arch = arch + "\t" + drwFila[17];
                arch = arch + "\t" + drwFila[18];
                arch = arch + "\t" + drwFila[19];
                arch = arch + "\t" + drwFila[20];
                arch = arch + "\t" + drwFila[21];
                arch = arch + "\t" + drwFila[22];
                arch = arch + "\t" + drwFila[23];
                arch = arch + "\t" + drwFila[24];
                arch = arch + "\t" + drwFila[25];
                StWArchivo.WriteLine(arch);
            }
            // Closing the writer flushes the buffered text and closes the underlying FileStream.
            StWArchivo.Close();

            objConexionSREP.Close();

            // Only the file name is returned, not the full path; a caller that needs the file must
            // join it with strDirectorio_p again.
            return strArchivo;
        }

        /// <summary>
        /// Función que se encarga de generar el DataTable con la información de cada guía del reporte facturación.
        /// </summary>
        /// <param name="fecFechaInicial_p"></param>
        /// <param name="fecFechaFinal_p"></param>
        /// <returns></returns>
        public static DataTable GenerarFacturacion(string strPaisOrigen_p, DateTime fecFechaInicial_p, DateTime fecFechaFinal_p, bool bolFacturarOficina_p)
        {
            // Collects messages from failed client lookups and failed invoice creation, so every
            // client is tried before any error is reported.
            ArrayList lstError = new ArrayList();
            // Despite its name, this table only receives a row for each invoice that Adicionar
            // created successfully.
            DataTable tblErrores = new DataTable("FAC_FACTURA");
            tblErrores.Columns.Add("CODPAI", typeof(string));
            tblErrores.Columns.Add("CONFAC", typeof(string));
            tblErrores.Columns.Add("CUEPUCCLI", typeof(string));
            tblErrores.Columns.Add("APECLI", typeof(string));
            tblErrores.Columns.Add("NOMCLI", typeof(string));
            tblErrores.Columns.Add("TELCLI", typeof(string));
            tblErrores.Columns.Add("VALTOTFAC", typeof(double));

            // Returns ENV_CLIENTES as parent rows and ENV_GUIAS as child rows, linked by the
            // FACTURASDET relation that the loop below walks.
            DataSet dstDatosGuiasFacturar = TraerDatosGuiasFacturar(strPaisOrigen_p, fecFechaInicial_p, fecFechaFinal_p, bolFacturarOficina_p);

            //Recorrido de clientes que tienen guías a facturar.
            foreach (DataRow drwClientesFacturar in dstDatosGuiasFacturar.Tables["ENV_CLIENTES"].Rows)
            {
                //Se inicializa el objeto factura.
                Factura objFactura = new Factura();
                objFactura.PaisFactura = new PaisOperacion(strPaisOrigen_p, 1);
                
                // True means the client was resolved and the invoice should be built; it is set to
                // false only when both Cliente lookups fail.
                bool bolError = true;
                //Identificación del cliente de acuerdo a los datos retornados.
                try
                {
                    // Resolves the client by surname, name and phone first; if that constructor
                    // throws, it falls back to a lookup by REFPAG. If that also throws, the
                    // fallback's message is recorded, the first exception's message is discarded,
                    // and the client is skipped.
                    objFactura.ClienteFactura = new Cliente(Convert.ToString(drwClientesFacturar["APECLI"]), Convert.ToString(drwClientesFacturar["NOMCLI"]), Convert.ToString(drwClientesFacturar["TELCLI"]));
                }
                catch (Exception Ex)
                {
                    try
                    {
                        objFactura.ClienteFactura = new Cliente(Convert.ToString(drwClientesFacturar["REFPAG"]));
                    }
                    catch (Exception e1)
                    {
                        lstError.Add(e1.Message);
                        bolError = false;
                    }
                }

                // The row values then overwrite the client's properties whichever lookup
                // succeeded, so the invoice carries the data exactly as returned by the query.
                if (bolError)
                {
                    //Establece propiedades del cliente.
                    objFactura.ClienteFactura.Apellido = Convert.ToString(drwClientesFacturar["APECLI"]);
                    objFactura.ClienteFactura.Nombre = Convert.ToString(drwClientesFacturar["NOMCLI"]);
                    objFactura.ClienteFactura.Telefono = Convert.ToString(drwClientesFacturar["TELCLI"]);
                    // The accounting account is taken from REFPAG, the same column used for the
                    // fallback lookup.
                    objFactura.ClienteFactura.CuentaPUC = Convert.ToString(drwClientesFacturar["REFPAG"]);

                    #region RECORRIDO DE LAS GUIAS QUE TIENEN ESTOS DATOS DEL CLIENTE

                    //Relaciona filas de detalle con esta fila de cliente.
                    foreach (DataRow drwDatosGuia in drwClientesFacturar.GetChildRows("FACTURASDET"))
                    {
                        //Se crea el objeto guía con propiedades específicas para el proceso de facturación.
                        Guia objGuia = new Guia(Convert.ToString(drwDatosGuia["CODOFI"]), Convert.ToString(drwDatosGuia["CONGUI"]));
                        // Only the registration date and total value are set on each guide. These
                        // conversions sit outside any try, so a DBNull in FECREGGUI or VALOR ends
                        // the whole method with that exception, and the messages already collected
                        // in lstError are lost.
                        objGuia.FechaRegistro = Convert.ToDateTime(drwDatosGuia["FECREGGUI"]);
                        objGuia.ValorTotal = Convert.ToDouble(drwDatosGuia["VALOR"]);

                        //Agrega la guía al listado de guías a facturar de este pedido de factura.
                        objFactura.IncluirGuia(objGuia);
                    }
                    #endregion

                    #region "INICIALIZA LOS DATOS DE LA FACTURA"

                    try
                    {
                        // Consecutivo and ValorTotal are read only after Adicionar returns. If it
                        // throws, the message is kept and processing moves on to the next client,
                        // and invoices created for earlier clients are not undone here.
                        objFactura.Adicionar();
                        //Registra factura en el nuevo DataTable de errores.
                        DataRow rowFacturasExito = tblErrores.NewRow();
                        rowFacturasExito["CODPAI"] = strPaisOrigen_p;
                        rowFacturasExito["CONFAC"] = objFactura.Consecutivo;
                        rowFacturasExito["CUEPUCCLI"] = objFactura.ClienteFactura.CuentaPUC;
                        rowFacturasExito["APECLI"] = objFactura.ClienteFactura.Apellido;
                        rowFacturasExito["NOMCLI"] = objFactura.ClienteFactura.Nombre;
                        rowFacturasExito["TELCLI"] = objFactura.ClienteFactura.Telefono;
                        rowFacturasExito["VALTOTFAC"] = objFactura.ValorTotal;
                        tblErrores.Rows.Add(rowFacturasExito);
                    }
                    catch (Exception Ex)
                    {
                        lstError.Add(Ex.Message);
                    }
                    #endregion
                }
            }


            // When any message was collected, the table of created invoices is not returned, even
            // though those invoices were already added.
            if (lstError.Count != 0)
            {
                throw new SREPException(lstError); 
            }

            return tblErrores;
        }

        /// <summary>
        /// Runs two queries against the same table-valued function, ENV_SALDOFACTURARGUIA: one for
        /// the distinct client keys and one for all guide rows. It then relates them so that each
        /// client row can reach its guides.
        /// </summary>
        private static DataSet TraerDatosGuiasFacturar(string strPais_p, DateTime fecFechaInicial_p, DateTime fecFechaFinal_p, bool bolFacturarOficina_p)
        {
            try
            {
                BDAcceso objBDAccesoSREP = new BDAcceso();
                SqlConnection objConexionSREP = objBDAccesoSREP.GetConnectionPVentas();
                string strSQL = "";
                DataSet dstRetorno = new DataSet();

                // With office billing, CODOFI becomes part of the client key, so a client with
                // guides in two offices yields two parent rows and therefore two invoices; without
                // it the same client yields one.
                if (bolFacturarOficina_p)
                {
                    strSQL = "SELECT DISTINCT VCC.CODPAI, VCC.CODOFI, ";
                }
                else
                {
                    strSQL = "SELECT DISTINCT CODPAI, ";
                }
                strSQL = strSQL + "APECLI, NOMCLI, TELCLI, REFPAG";
                // The SQL text itself is fixed apart from the column list, and country and dates
                // reach the function only as parameters.
                strSQL = strSQL + " FROM dbo.ENV_SALDOFACTURARGUIA(@CODPAI, @FECINI, @FECFIN) VCC";

                SqlCommand objCommandSREP = new SqlCommand(strSQL, objConexionSREP);
                // A null country is replaced by an empty string so the parameter always carries a
                // value.
                objCommandSREP.Parameters.Add("@CODPAI", SqlDbType.VarChar).Value = strPais_p ?? string.Empty;
                // Dates are sent as invariant "yyyyMMdd HH:mm:ss" strings, a form SQL Server reads
                // the same way under any language setting.
                objCommandSREP.Parameters.Add("@FECINI", SqlDbType.VarChar).Value = fecFechaInicial_p.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                objCommandSREP.Parameters.Add("@FECFIN", SqlDbType.VarChar).Value = fecFechaFinal_p.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

                SqlDataAdapter objAdapterSREP = new SqlDataAdapter(objCommandSREP);
                // The connection is never opened explicitly here, so each Fill opens and closes it
                // on its own.
                objAdapterSREP.Fill(dstRetorno, "ENV_CLIENTES");

                // DATOS DE LAS GUIAS A FACTURAR
                strSQL = "SELECT * FROM dbo.ENV_SALDOFACTURARGUIA(@CODPAI, @FECINI, @FECFIN) GUIAS";

                // The second command repeats the same three parameter values so that both result
                // sets describe the same country and date range.
                SqlCommand objCommand2SREP = new SqlCommand(strSQL, objConexionSREP);
                objCommand2SREP.Parameters.Add("@CODPAI", SqlDbType.VarChar).Value = strPais_p ?? string.Empty;
                objCommand2SREP.Parameters.Add("@FECINI", SqlDbType.VarChar).Value = fecFechaInicial_p.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                objCommand2SREP.Parameters.Add("@FECFIN", SqlDbType.VarChar).Value = fecFechaFinal_p.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                
                SqlDataAdapter objAdapter2SREP = new SqlDataAdapter(objCommand2SREP);
                objAdapter2SREP.Fill(dstRetorno, "ENV_GUIAS");
                // Relations.Add with true also creates a unique constraint on the parent columns
                // and a foreign key on the child columns. Parent keys must therefore be unique,
                // and every guide row must match a client row, or Add throws.
                if (bolFacturarOficina_p)
                {
                    DataColumn[] objCols = new DataColumn[] { dstRetorno.Tables["ENV_CLIENTES"].Columns["CODPAI"]
                                                              , dstRetorno.Tables["ENV_CLIENTES"].Columns["CODOFI"]
                                                              , dstRetorno.Tables["ENV_CLIENTES"].Columns["APECLI"]
                                                              , dstRetorno.Tables["ENV_CLIENTES"].Columns["NOMCLI"]
                                                              , dstRetorno.Tables["ENV_CLIENTES"].Columns["TELCLI"]   
                                                              , dstRetorno.Tables["ENV_CLIENTES"].Columns["REFPAG"]};       
                    DataColumn[] objCols2 = new DataColumn[] { dstRetorno.Tables["ENV_GUIAS"].Columns["CODPAI"]
                                                              , dstRetorno.Tables["ENV_GUIAS"].Columns["CODOFI"]
                                                              , dstRetorno.Tables["ENV_GUIAS"].Columns["APECLI"]
                                                              , dstRetorno.Tables["ENV_GUIAS"].Columns["NOMCLI"]
                                                              , dstRetorno.Tables["ENV_GUIAS"].Columns["TELCLI"] 
                                                              , dstRetorno.Tables["ENV_GUIAS"].Columns["REFPAG"]};  
                    dstRetorno.Relations.Add("FACTURASDET", objCols, objCols2, true);
                }
                else
                {
                    // Without office billing the key is surname, name, phone and REFPAG only, so
                    // guides from different offices share one parent row.
                    DataColumn[] objCols = new DataColumn[] { dstRetorno.Tables["ENV_CLIENTES"].Columns["APECLI"]
                                                              , dstRetorno.Tables["ENV_CLIENTES"].Columns["NOMCLI"]
                                                              , dstRetorno.Tables["ENV_CLIENTES"].Columns["TELCLI"]   
                                                              , dstRetorno.Tables["ENV_CLIENTES"].Columns["REFPAG"]};       
                    DataColumn[] objCols2 = new DataColumn[] { dstRetorno.Tables["ENV_GUIAS"].Columns["APECLI"]
                                                              , dstRetorno.Tables["ENV_GUIAS"].Columns["NOMCLI"]
                                                              , dstRetorno.Tables["ENV_GUIAS"].Columns["TELCLI"] 
                                                              , dstRetorno.Tables["ENV_GUIAS"].Columns["REFPAG"]};  
                    dstRetorno.Relations.Add("FACTURASDET", objCols, objCols2, true);
                }
                return dstRetorno;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion

        #region "PROCEDIMIENTOS PARA ENVIOS DE EMAILS GUIAS"
        /// <summary>
        /// Records through ENV_INSERTAREMAILGUIA that a guide, identified by office and
        /// consecutive, was emailed by a user.
        /// </summary>
        public static void InsertarEnvioEmailGuia(string strOficina, string strConsecutivo, int intUsuario, string strTo, string strDestinatario)
        {
            BDAcceso objBDAccesoSREP = new BDAcceso();
            SqlConnection objConexionSREP = objBDAccesoSREP.GetConnectionPVentas();
            SqlCommand objCommandSREP = new SqlCommand("ENV_INSERTAREMAILGUIA", objConexionSREP);
            objCommandSREP.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametroCODOFI = new SqlParameter("@CODOFI", System.Data.SqlDbType.VarChar, 6);
            objParametroCODOFI.Value = strOficina;
            objCommandSREP.Parameters.Add(objParametroCODOFI);

            SqlParameter objParametroCONGUI = new SqlParameter("@CONGUI", System.Data.SqlDbType.VarChar, 50);
            objParametroCONGUI.Value = strConsecutivo;
            objCommandSREP.Parameters.Add(objParametroCONGUI);

            SqlParameter objParametroCODUSU = new SqlParameter("@CODUSU", System.Data.SqlDbType.SmallInt);
            objParametroCODUSU.Value = intUsuario;
            objCommandSREP.Parameters.Add(objParametroCODUSU);

            // Despite its variable name, this parameter carries the recipient address in @EMAILTO.
            SqlParameter objFechaActual = new SqlParameter("@EMAILTO", System.Data.SqlDbType.VarChar, 100);
            objFechaActual.Value = strTo;
            objCommandSREP.Parameters.Add(objFechaActual);

            // @EMAILDES is added only for a non-empty value, so in the other case the procedure
            // receives no such argument at all.
            if (strDestinatario != null && strDestinatario != string.Empty)
            {
                SqlParameter objDestinatario = new SqlParameter("@EMAILDES", System.Data.SqlDbType.VarChar, 100);
                objDestinatario.Value = strDestinatario;
                objCommandSREP.Parameters.Add(objDestinatario);
            }

            // Unlike the Fill-based methods, ExecuteNonQuery needs the connection open, hence the
            // explicit Open and Close around it.
            objConexionSREP.Open();
            objCommandSREP.ExecuteNonQuery();
            objConexionSREP.Close();
        }

        /// <summary>
        /// Sends a guide by email; strEmailDestinatario becomes the CC when filled in, and the
        /// sender and SMTP server come from appSettings.
        /// </summary>
        public static void EnviarMail(string strEmailDestino, string strEmailDestinatario, string strAsunto, string strOficina, string strConsecutivo, Uri pUrl)
        {
            System.Web.Mail.MailMessage objEmail = new System.Web.Mail.MailMessage();
            //Para
            objEmail.To = strEmailDestino;
            if (strEmailDestinatario != null && strEmailDestinatario != string.Empty)
            {
                //CC
                objEmail.Cc = strEmailDestinatario;
            }
            //De
            objEmail.From = System.Configuration.ConfigurationSettings.AppSettings["EmailEnvioDespacho_From"];
            //Asunto
            objEmail.Subject = strAsunto;
            //Cuerpo
            objEmail.BodyFormat = System.Web.Mail.MailFormat.Html;
            // The base address is everything before the first "modulos" in the current URL;
            // "<root>/modulos/Envios/Page.aspx" becomes "<root>/", to which the anonymous format
            // page is appended. If "modulos" is not present, IndexOf returns -1 and Remove throws
            // ArgumentOutOfRangeException.
            int intModulos = pUrl.AbsoluteUri.IndexOf("modulos");
            string strUrlFormato = pUrl.AbsoluteUri.Remove(intModulos, pUrl.AbsoluteUri.Length - intModulos) +
                string.Format("anonymous/Envios/FormatoGuiaOrigenEmail.aspx?codofi={0}&congui={1}", strOficina, strConsecutivo);
            System.Text.Encoding encode = System.Text.Encoding.UTF8;
            // The rendered page is fetched synchronously and decoded as UTF-8 whatever charset it
            // declares. A download failure is outside the try below, so it reaches the caller.
            objEmail.Body = encode.GetString(new System.Net.WebClient().DownloadData(strUrlFormato));
            // SmtpMail.SmtpServer is static, so this setting applies to every later send in the
            // process.
            System.Web.Mail.SmtpMail.SmtpServer = System.Configuration.ConfigurationSettings.AppSettings["mailServer"];
            try
            {
                // Any send failure is swallowed, so the caller gets no sign that the mail was not
                // delivered.
                System.Web.Mail.SmtpMail.Send(objEmail);
            }
            catch (Exception)
            {
                //si hay error no hacer nada.
            }
        }
        #endregion

        #region "PROCEDMIENTOS AUXILIARES"

        /// <summary>
        /// Función que se encarga de convertir en cadena el número que se le suministre
        /// validando si es inferior a 10.
        /// </summary>
        /// <param name="intNum_p"></param>
        /// <returns></returns>
        private static string ConvertirNumero(int intNum_p)
        {
            // Pads to two digits for the report file name: 7 becomes "07", while 12 stays "12".
            if (intNum_p < 10)
            {
                return "0" + intNum_p.ToString();
            }
            return intNum_p.ToString();
        }

        /// <summary>
        /// Metodo que se encarga de convertir el Valor a pesos, a la divisa del pais origen
        /// </summary>
        /// <param name="dblValor_p">valor a pesos</param>
        /// <param name="strCODPAI_p">pais</param>
        /// <param name="datFecha_p">fecha de la TRM</param>
        /// <returns></returns>
        public static double convertirMoneda(double dblValor_p, string strCODPAI_p, DateTime datFecha_p)
        {
            // The conversion itself is done by TasasCambio, built for the given country and rate
            // date; this method only forwards the value and returns the result.
            TasasCambio objTasaCambio = new TasasCambio(strCODPAI_p, datFecha_p);
            dblValor_p = objTasaCambio.ConvertirValor(dblValor_p);
            return dblValor_p;
        }


        /// <summary>
        /// Retrona los datos de la consulta de guias para una identificacion
        /// de consignaciones
        /// </summary>
        /// <param name="strOficinaSeleccionada_p"></param>
        /// <param name="strConsecutivo_p"></param>
        /// <param name="strFechaInicial_p"></param>
        /// <param name="strFechaFinal_p"></param>
        /// <param name="strApellidos_p"></param>
        /// <param name="strNombre_p"></param>
        /// <returns></returns>
        public static DataSet TraerGuiasIdentificacion(string strOficinaSeleccionada_p, string strConsecutivo_p, string strFechaInicial_p, string strFechaFinal_p, string strApellidos_p, string strNombre_p)
        {
            // Builds a call to ENV_GETGUIASIDENTIFICACION in which each filter is added only when
            // its string is non-empty, so omitted filters are simply not passed to the procedure.
            BDAcceso objBDAccesoSREP = new BDAcceso();
            SqlConnection objConexionSREP = objBDAccesoSREP.GetConnectionPVentas();
            SqlCommand objCommadSREP = new SqlCommand("ENV_GETGUIASIDENTIFICACION", objConexionSREP);
            objCommadSREP.CommandType = CommandType.StoredProcedure;

            if (strConsecutivo_p != string.Empty)
            {
                SqlParameter objParametroGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar,56);
                objParametroGUI.Value = strConsecutivo_p;
                objCommadSREP.Parameters.Add(objParametroGUI);
            }

            if (strOficinaSeleccionada_p != string.Empty)
            {
                SqlParameter objParametroOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParametroOFI.Value = strOficinaSeleccionada_p;
                objCommadSREP.Parameters.Add(objParametroOFI);
            }

            // The date range is applied only when both ends are given; a single date on its own is
            // ignored. Both are sent as strings of up to 10 characters, so their format is
            // whatever the caller supplied.
            if (strFechaInicial_p != string.Empty && strFechaFinal_p != string.Empty)
            {
                SqlParameter objParametroFecIni = new SqlParameter("@FECREGGUIINICIAL", SqlDbType.VarChar, 10);
                objParametroFecIni.Value = strFechaInicial_p;
                objCommadSREP.Parameters.Add(objParametroFecIni);

                SqlParameter objParametroFecFin = new SqlParameter("@FECREGGUIFINAL", SqlDbType.VarChar, 10);
                objParametroFecFin.Value = strFechaFinal_p;
                objCommadSREP.Parameters.Add(objParametroFecFin);
            }
            
            if (strApellidos_p != string.Empty)
            {
                SqlParameter objParametroAPE = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
                objParametroAPE.Value = strApellidos_p;
                objCommadSREP.Parameters.Add(objParametroAPE);
            }

            if (strNombre_p != string.Empty)
            {
                SqlParameter objParametroNOM = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
                objParametroNOM.Value = strNombre_p;
                objCommadSREP.Parameters.Add(objParametroNOM);
            }

            // No explicit Open is needed, because Fill opens and closes the connection itself.
            SqlDataAdapter objAdaptadorSREP = new SqlDataAdapter(objCommadSREP);
            DataSet dstRetonoSREP = new DataSet();
            objAdaptadorSREP.Fill(dstRetonoSREP,"ENV_GUIA");
            return dstRetonoSREP;
        }



        /// <summary>
        /// Queries ENV_GETRECAUDO in one of two modes: by dates and flags when no consecutive is
        /// given, or by a single guide otherwise. The attachment filter is then applied to the
        /// result in memory.
        /// </summary>
        public static DataView TraerRecaudoGuia(string strFechaInicial_p, string strFechaFinal_p, int intReajuste_p, int intCollect_p, int intAnexos_p, string strConsecutivo_p)
        {
            BDAcceso objBDAccesoSREP = new BDAcceso();
            SqlConnection objConexionSREP = objBDAccesoSREP.GetConnectionPVentas();
            SqlCommand objCommadSREP = new SqlCommand("ENV_GETRECAUDO", objConexionSREP);
            objCommadSREP.CommandType = CommandType.StoredProcedure;

            // The integer flags are three-way: 1 sends true, 2 sends false, and any other value
            // leaves the parameter out so it does not filter.
            if (strConsecutivo_p == string.Empty) // Búsqueda por fecha de registro en la consignación.
            {
                if (strFechaInicial_p != string.Empty && strFechaFinal_p != string.Empty)
                {
                    SqlParameter objParametroFechaInicial = new SqlParameter("@FECHAINICIAL", SqlDbType.VarChar, 10);
                    objParametroFechaInicial.Value = strFechaInicial_p;
                    objCommadSREP.Parameters.Add(objParametroFechaInicial);

                    SqlParameter objParametroFechaFinal = new SqlParameter("@FECHAFINAL", SqlDbType.VarChar, 10);
                    objParametroFechaFinal.Value = strFechaFinal_p;
                    objCommadSREP.Parameters.Add(objParametroFechaFinal);
                }

                if (intReajuste_p == 1)
                {
                    SqlParameter objParametroReajuste = new SqlParameter("@INDREAJ", SqlDbType.Bit);
                    objParametroReajuste.Value = true;
                    objCommadSREP.Parameters.Add(objParametroReajuste);
                }
                else if (intReajuste_p == 2)
                {
                    SqlParameter objParametroReajuste = new SqlParameter("@INDREAJ", SqlDbType.Bit);
                    objParametroReajuste.Value = false;
                    objCommadSREP.Parameters.Add(objParametroReajuste);
                }

                if (intCollect_p == 1)
                {
                    SqlParameter objParametroCollect = new SqlParameter("@INDCOLLECT", SqlDbType.Bit);
                    objParametroCollect.Value = true;
                    objCommadSREP.Parameters.Add(objParametroCollect);
                }
                else if (intCollect_p == 2)
                {
                    SqlParameter objParametroCollect = new SqlParameter("@INDCOLLECT", SqlDbType.Bit);
                    objParametroCollect.Value = false;
                    objCommadSREP.Parameters.Add(objParametroCollect);
                }
            }
            else
            {
                // The consecutive is split into a 4-character office and the guide number, so
                // "ABCD12345" gives "ABCD" and "12345"; a string shorter than 4 characters makes
                // Substring throw. In this mode the dates and flags are ignored.
                string strCODOFI = strConsecutivo_p.Substring(0, 4);
                string strCONGUI = strConsecutivo_p.Substring(4);
                SqlParameter objParametroCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParametroCODOFI.Value = strCODOFI;
                objCommadSREP.Parameters.Add(objParametroCODOFI);

                SqlParameter objParametroCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                objParametroCONGUI.Value = strCONGUI;
                objCommadSREP.Parameters.Add(objParametroCONGUI);
            }
            SqlDataAdapter objAdaptadorSREP = new SqlDataAdapter(objCommadSREP);
            DataSet dstRetonoSREP = new DataSet();
            objAdaptadorSREP.Fill(dstRetonoSREP, "ENV_RECAUDO");
            // Filtering happens on the table's DefaultView: 1 keeps rows with ANEXOS > 0, 2 keeps
            // rows with ANEXOS = 0, and any other value keeps every row. The result must therefore
            // contain an ANEXOS column whenever 1 or 2 is used.
            DataView dataView = dstRetonoSREP.Tables[0].DefaultView;
            if (intAnexos_p == 1)
            {
                dataView.RowFilter = "ANEXOS > 0";
            }
            else if (intAnexos_p == 2)
            {
                dataView.RowFilter = "ANEXOS = 0";
            }

            return dataView;
        }

        public static bool InsertGuiasIdentificacion(
            string CODOFI,
            string CONGUI,
            int CODFORPAG,
            string REFPAG,
            double RECAUDO,
            string ARCNOMBRE,
            string ARCRUTA,
            int CODUSU,
            int IDMONEDA,
            string FECHACONSIG)
        {
            // Inserts one identification record through ENV_INSERTGUIASIDENTIFICACION, reporting
            // success as a bool rather than an exception.
            BDAcceso objBDAccesoSREP = new BDAcceso();
            SqlConnection objConexionSREP = objBDAccesoSREP.GetConnectionPVentas();
            try
            {
                SqlCommand objCommadSREP = new SqlCommand("ENV_INSERTGUIASIDENTIFICACION", objConexionSREP);
                objCommadSREP.CommandType = CommandType.StoredProcedure;

                // These VarChar parameters declare no size, so the size is inferred from each
                // value that is sent.
                SqlParameter objParametroCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar);
                objParametroCODOFI.Value = CODOFI;
                objCommadSREP.Parameters.Add(objParametroCODOFI);

                SqlParameter objParametroCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar);
                objParametroCONGUI.Value = CONGUI;
                objCommadSREP.Parameters.Add(objParametroCONGUI);

                SqlParameter objParametroCODFORPAG = new SqlParameter("@CODFORPAG", SqlDbType.Int);
                objParametroCODFORPAG.Value = CODFORPAG;
                objCommadSREP.Parameters.Add(objParametroCODFORPAG);

                SqlParameter objParametroREFPAG = new SqlParameter("@REFPAG", SqlDbType.VarChar);
                objParametroREFPAG.Value = REFPAG;
                objCommadSREP.Parameters.Add(objParametroREFPAG);

                SqlParameter objParametroRECAUDO = new SqlParameter("@RECAUDO", SqlDbType.Float);
                objParametroRECAUDO.Value = RECAUDO;
                objCommadSREP.Parameters.Add(objParametroRECAUDO);

                SqlParameter objParametroARCNOMBRE = new SqlParameter("@ARCNOMBRE", SqlDbType.VarChar);
                objParametroARCNOMBRE.Value = ARCNOMBRE;
                objCommadSREP.Parameters.Add(objParametroARCNOMBRE);

                SqlParameter objParametroARCRUTA = new SqlParameter("@ARCRUTA", SqlDbType.VarChar);
                objParametroARCRUTA.Value = ARCRUTA;
                objCommadSREP.Parameters.Add(objParametroARCRUTA);

                SqlParameter objParametroCODUSU = new SqlParameter("@CODUSU", SqlDbType.SmallInt);
                objParametroCODUSU.Value = CODUSU;
                objCommadSREP.Parameters.Add(objParametroCODUSU);

                SqlParameter objParametroIDMONEDA = new SqlParameter("@IDMONEDA", SqlDbType.Int);
                objParametroIDMONEDA.Value = IDMONEDA;
                objCommadSREP.Parameters.Add(objParametroIDMONEDA);

                // The consignment date travels as a string, so its format is left to the caller
                // and the procedure.
                SqlParameter objParametroFECHACONSIG = new SqlParameter("@FECHACONSIG", SqlDbType.VarChar);
                objParametroFECHACONSIG.Value = FECHACONSIG;
                objCommadSREP.Parameters.Add(objParametroFECHACONSIG);

                objConexionSREP.Open();
                objCommadSREP.ExecuteNonQuery();
                objConexionSREP.Close();

                return true;
            }
            catch (Exception)
            {
                // Any exception, whether raised while connecting or while executing, becomes
                // false, and its message is discarded.
                return false;
            }
        }


        /// <summary>
        /// An instance method that uses no instance state. Because Fill is given no table name, the
        /// result sets are named Table, Table1 and so on.
        /// </summary>
        public DataSet TraerDatosReserva()
        {
            BDAcceso objBDAccesoSREP = new BDAcceso();
            SqlConnection objConexionSREP = objBDAccesoSREP.GetConnectionPVentas();
            SqlCommand objCommadSREP = new SqlCommand("get_DatosReservaApp", objConexionSREP);
            objCommadSREP.CommandType = CommandType.StoredProcedure;

            objConexionSREP.Open();
            SqlDataAdapter objAdaptadorSREP = new SqlDataAdapter(objCommadSREP);
            DataSet dstRetonoSREP = new DataSet();
            objAdaptadorSREP.Fill(dstRetonoSREP);
            objConexionSREP.Close();
            return dstRetonoSREP;
        }


        /// <summary>
        /// Loads the records from ENV_GETSERVICIOSMOBILE for a user between two server dates, with
        /// all three parameters always sent.
        /// </summary>
        public DataSet TraerServiciosMobile(int intUsuario, DateTime DtFechaServer, DateTime DtFechaServerfin)
        {
            BDAcceso objBDAccesoSREP = new BDAcceso();
            SqlConnection objConexionSREP = objBDAccesoSREP.GetConnectionPVentas();
            SqlCommand objCommadSREP = new SqlCommand("ENV_GETSERVICIOSMOBILE", objConexionSREP);
            objCommadSREP.CommandType = CommandType.StoredProcedure;


            SqlParameter objParametroCodigo = new SqlParameter("@CODUSU", SqlDbType.Int);
            objParametroCodigo.Value = intUsuario;
            objCommadSREP.Parameters.Add(objParametroCodigo);

            SqlParameter objParametroFecha = new SqlParameter("@FECHA", SqlDbType.DateTime);
            objParametroFecha.Value = DtFechaServer;
            objCommadSREP.Parameters.Add(objParametroFecha);

            SqlParameter objParametroFechaFin = new SqlParameter("@FECHAFIN", SqlDbType.DateTime);
            objParametroFechaFin.Value = DtFechaServerfin;
            objCommadSREP.Parameters.Add(objParametroFechaFin);
            
                    


            objConexionSREP.Open();
            SqlDataAdapter objAdaptadorSREP = new SqlDataAdapter(objCommadSREP);
            DataSet dstRetonoSREP = new DataSet();
            objAdaptadorSREP.Fill(dstRetonoSREP);
            objConexionSREP.Close();
            return dstRetonoSREP;
        }

        public DataSet TraerDatosDeServicio(string strNroServicio)
        {
            BDAcceso objBDAccesoSREP = new BDAcceso();
            SqlConnection objConexionSREP = objBDAccesoSREP.GetConnectionPVentas();
            SqlCommand objCommadSREP = new SqlCommand("ENV_GETSERVICIOSMOBILE", objConexionSREP);
            objCommadSREP.CommandType = CommandType.StoredProcedure;


            SqlParameter objParametroCodigo = new SqlParameter("@CODIGO", SqlDbType.VarChar,50);
            objParametroCodigo.Value = strNroServicio;
            objCommadSREP.Parameters.Add(objParametroCodigo);

            
            objConexionSREP.Open();
            SqlDataAdapter objAdaptadorSREP = new SqlDataAdapter(objCommadSREP);
            DataSet dstRetonoSREP = new DataSet();
            objAdaptadorSREP.Fill(dstRetonoSREP);
            objConexionSREP.Close();
            return dstRetonoSREP;
        }



        /// <summary>
        /// Any failure, including a date that cannot be parsed, is caught and turned into a null
        /// return, so callers must check for null.
        /// </summary>
        public static DataSet getListaGuiasRegional(string strCodReg, string strCodRegDest, string strFechaIncio, string strFechaFin, string strGuia, int intBl)
        {
            try
            {
                BDAcceso objBDAccesoSREP = new BDAcceso();
                SqlConnection objConexionSREP = objBDAccesoSREP.GetConnectionPVentas();
                SqlCommand objCommadSREP = new SqlCommand("ENV_LISTAGUIASCARGUEREGIONAL", objConexionSREP);
                objCommadSREP.CommandType = CommandType.StoredProcedure;

                if (strCodReg != string.Empty)
                {
                    SqlParameter objParametroCodReg = new SqlParameter("@CODREG", SqlDbType.VarChar, 10);
                    objParametroCodReg.Value = strCodReg;
                    objCommadSREP.Parameters.Add(objParametroCodReg);
                }
                if (strCodRegDest != string.Empty)
                {
                    SqlParameter objParametroCodRegDest = new SqlParameter("@CODREGDEST", SqlDbType.VarChar, 10);
                    objParametroCodRegDest.Value = strCodRegDest;
                    objCommadSREP.Parameters.Add(objParametroCodRegDest);
                }

                if (strFechaIncio != string.Empty)
                {
                    // The date strings are parsed with Convert.ToDateTime under the current
                    // culture, so the same text can be read as a different day and month on
                    // another culture.
                    DateTime dtFechaInicio = Convert.ToDateTime(strFechaIncio);
                    SqlParameter objParametroFecIni = new SqlParameter("@FECHAINICIO", SqlDbType.DateTime);
                    objParametroFecIni.Value = dtFechaInicio;
                    objCommadSREP.Parameters.Add(objParametroFecIni);
                }

                if (strFechaFin != string.Empty)
                {
                    DateTime dtFechaFinal = Convert.ToDateTime(strFechaFin);
                    SqlParameter objParametroFecFin = new SqlParameter("@FECHAFINAL", SqlDbType.DateTime);
                    objParametroFecFin.Value = dtFechaFinal;
                    objCommadSREP.Parameters.Add(objParametroFecFin);
                }


                if (strGuia != string.Empty)
                {
                    SqlParameter objParametroGuia = new SqlParameter("@GUIA", SqlDbType.VarChar,20);
                    objParametroGuia.Value = strGuia;
                    objCommadSREP.Parameters.Add(objParametroGuia);
                }

                // @ADMINISTRATIVO is the one parameter always sent, whatever the other filters
                // are.
                SqlParameter objParametroBl = new SqlParameter("@ADMINISTRATIVO", SqlDbType.Int);
                objParametroBl.Value = intBl;
                objCommadSREP.Parameters.Add(objParametroBl);

                SqlDataAdapter objAdaptadorSREP = new SqlDataAdapter(objCommadSREP);
                DataSet dstRetonoSREP = new DataSet();
                objAdaptadorSREP.Fill(dstRetonoSREP,"ENV_LISTAGUIASCARGUEREGIONAL");

                return dstRetonoSREP;

            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    } 
    
    #endregion

}
