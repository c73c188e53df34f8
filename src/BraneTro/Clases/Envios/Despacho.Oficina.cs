/*
 * Records and manages dispatches of bags sent from an office to a destination country, through
 * stored procedures on the connection from BDAcceso.GetConnectionPVentas. An instance carries the
 * header data and the bag table built in the constructor. Adicionar writes the header and one
 * detail row per bag in a single transaction, then logs an observation. The static members either
 * fill DataSets for listings, searches and detail views, or change dispatch and bag states, each
 * inside its own transaction. EnviarMail reads recipients from the database and sends HTML fetched
 * from a page of the same site. Before Adicionar, callers must set OficinaRegistro and PaisDestino
 * and fill BolsasIncluidas.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using System.Data;
using BraneTro.Clases.Envios;
using BraneTro.Utilidades;
using System.Web.Mail;
using System.Net;
using System.Configuration;
using BraneTro.Clases.Envios.Estados;
using BraneTro.Clases.Administracion;

namespace BraneTro.Clases.Envios
{
    /// <summary>
    /// One instance is one dispatch being built for insertion; the static members work by office
    /// code and dispatch consecutive.
    /// </summary>
    public class DespachoOficina
    {

        /// <summary>
        /// Adicionar reads Codigo, Nombre, Pais, Ciudad and Regional from this office, so none of
        /// them may be null when it runs.
        /// </summary>
        Administracion.Oficina objOficina_l;
        /// <summary>
        /// Adicionar sets this to the generated consecutive just before the header insert, so it
        /// keeps that value even if the transaction is later rolled back.
        /// </summary>
        private string strCodigoDespacho_l;
        Administracion.Pais objPaisDestino_l;
        private double dblPesoSistema_l;
        private string strObservaciones_l;
        private DateTime fecFechaRegistro_l;
        private int intEstado_l;
        /// <summary>
        /// Adicionar reads CODBOL, PESBOL, CODTIPENV and NOMTIPENV from each row. A table given
        /// through the setter must have these columns, with PESBOL holding a non-null double,
        /// because TraerPesoContenido casts it directly.
        /// </summary>
        private DataTable datBolsas_l = new DataTable("BOLSAS");
        /// <summary>
        /// Only passed to the observation written after a successful Adicionar.
        /// </summary>
        public int intCodigoUsuario;

        #region "Propiedades"

        public Administracion.Oficina OficinaRegistro
        {
            get { return objOficina_l; }
            set { objOficina_l = value; }
        }

        public string Codigo
        {
            get { return strCodigoDespacho_l; }
            set { strCodigoDespacho_l = value; }
        }

        public Administracion.Pais PaisDestino
        {
            get { return objPaisDestino_l; }
            set { objPaisDestino_l = value; }
        }

        /// <summary>
        /// Stays 0 until Adicionar sets it to the sum of the bag weights.
        /// </summary>
        public double PesoSistema
        {
            get { return dblPesoSistema_l; }
        }

        public string Observaciones
        {
            get { return strObservaciones_l; }
            set { strObservaciones_l = value; }
        }

        /// <summary>
        /// Set only by Adicionar, from General.TraerHora for the office's country rather than from
        /// the server clock.
        /// </summary>
        public DateTime FechaRegistro
        {
            get { return fecFechaRegistro_l; }
        }

        /// <summary>
        /// Adicionar sets this to 0, the code EstadosDespachoOficina.Registada.
        /// </summary>
        public int Estado
        {
            get { return intEstado_l; }
        }

        public DataTable BolsasIncluidas
        {
            get { return datBolsas_l; }
            set { datBolsas_l = value; }
        }

        #endregion

        public DespachoOficina()
        {
            // The local name points at the same table, so the columns are added to the field's
            // table; a table set later through BolsasIncluidas replaces it.
            DataTable datBolsas = datBolsas_l;

            datBolsas.Columns.Add("CODBOL", typeof(string));
            datBolsas.Columns.Add("PESBOL", typeof(double));
            datBolsas.Columns.Add("CODTIPENV", typeof(int));
            datBolsas.Columns.Add("NOMTIPENV", typeof(string));
            datBolsas.Columns.Add("INDRECBOL", typeof(bool));
        }

        /// <summary>
        /// All parameters are built before the connection opens, so a null office, country, city or
        /// regional fails before any database work. Returns the new consecutive.
        /// </summary>
        public string Adicionar()
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("ENV_INSERTARDESPACHO", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter pCODESTDES = new SqlParameter("@CODESTDES", SqlDbType.Int); //1

            // State 0 goes with the name "Registrada", the same pair AnularDespacho gives bags it
            // returns.
            this.intEstado_l = 0;
            pCODESTDES.Value = intEstado_l;
            objCommand.Parameters.Add(pCODESTDES);

            SqlParameter pNOMESTDES = new SqlParameter("@NOMESTDES", SqlDbType.VarChar, 50);//2
            pNOMESTDES.Value = "Registrada";
            objCommand.Parameters.Add(pNOMESTDES);

            SqlParameter pCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);//3
            pCODOFI.Value = objOficina_l.Codigo;
            objCommand.Parameters.Add(pCODOFI);

            SqlParameter pNOMOFI = new SqlParameter("@NOMOFI", SqlDbType.VarChar, 50);//4
            pNOMOFI.Value = objOficina_l.Nombre;
            objCommand.Parameters.Add(pNOMOFI);

            SqlParameter pCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);//5
            pCODPAI.Value = objOficina_l.Pais.Codigo;
            objCommand.Parameters.Add(pCODPAI);

            SqlParameter pCODDPT = new SqlParameter("@CODDEP", SqlDbType.Int);//6
            pCODDPT.Value = objOficina_l.Ciudad.Departamento;
            objCommand.Parameters.Add(pCODDPT);

            SqlParameter pCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar,3);//7
            pCODCIU.Value = objOficina_l.Ciudad.Codigo;
            objCommand.Parameters.Add(pCODCIU);

            SqlParameter pCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar,5);//8
            pCODREG.Value = objOficina_l.Regional.Codigo;
            objCommand.Parameters.Add(pCODREG);

            SqlParameter pCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);//9
            pCODPAIDES.Value = objPaisDestino_l.Codigo;
            objCommand.Parameters.Add(pCODPAIDES);

            SqlParameter pNOMPAIDES = new SqlParameter("@NOMPAIDES", SqlDbType.VarChar,40);//10
            pNOMPAIDES.Value = objPaisDestino_l.Nombre;
            objCommand.Parameters.Add(pNOMPAIDES);

            SqlParameter pFECREGDES = new SqlParameter("@FECREGDES", SqlDbType.DateTime);//11
            this.fecFechaRegistro_l = General.TraerHora(objOficina_l.Pais.Codigo);
            pFECREGDES.Value = fecFechaRegistro_l;
            objCommand.Parameters.Add(pFECREGDES);

            SqlParameter pOBSDES = new SqlParameter("@OBSDES", SqlDbType.VarChar, 1000);//12
            pOBSDES.IsNullable = true;
            // Both null and empty observations are sent as DBNull.
            if (strObservaciones_l != "" && strObservaciones_l != null)
                pOBSDES.Value = strObservaciones_l;
            else
                pOBSDES.Value = DBNull.Value;
            objCommand.Parameters.Add(pOBSDES);

            SqlParameter pPESSIS = new SqlParameter("@PESSIS", SqlDbType.Float);//13
            // The weight is worked out from the rows present right now; for example, bags of 2.5
            // and 1.25 give 3.75, and an empty table gives 0.
            dblPesoSistema_l = TraerPesoContenido();
            pPESSIS.Value = dblPesoSistema_l;
            objCommand.Parameters.Add(pPESSIS);

            objConexion.Open();
            // The transaction starts only after the header parameters are ready; every later
            // insert and update uses this command or this transaction.
            SqlTransaction objTransaccion = objConexion.BeginTransaction();
            objCommand.Transaction = objTransaccion;

            try
            {
                SqlParameter pCONDES = new SqlParameter("@CONDES", SqlDbType.VarChar, 50);
                // The consecutive is drawn with the open transaction, and then serves as both this
                // dispatch's code and the detail key.
                pCONDES.Value = objOficina_l.GenerarConsecutivoDespacho(objTransaccion);
                strCodigoDespacho_l = pCONDES.Value.ToString();
                objCommand.Parameters.Add(pCONDES);

                objCommand.ExecuteNonQuery();

                // The same command is reused for the detail procedure. Clearing the collection
                // lets the same pCODOFI and pCONDES objects be added again, since a SqlParameter
                // can belong to only one collection at a time.
                objCommand.CommandText = "ENV_INSERTARDETALLEDESPACHO";
                objCommand.CommandType = CommandType.StoredProcedure;

                objCommand.Parameters.Clear();

                objCommand.Parameters.Add(pCODOFI);
                objCommand.Parameters.Add(pCONDES);

                SqlParameter pCODBOL = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);//3
                objCommand.Parameters.Add(pCODBOL);

                SqlParameter pPESBOL = new SqlParameter("@PESBOL", SqlDbType.Float);//4
                objCommand.Parameters.Add(pPESBOL);

                SqlParameter pCODTIPENV = new SqlParameter("@CODTIPENV", SqlDbType.Int);//5
                objCommand.Parameters.Add(pCODTIPENV);

                SqlParameter pNOMTIPENV = new SqlParameter("@NOMTIPENV", SqlDbType.VarChar, 50);//6
                objCommand.Parameters.Add(pNOMTIPENV);

                // For each bag row, one detail insert and one bag update run in the same
                // transaction. With no rows, only the header is written.
                foreach (DataRow dr in datBolsas_l.Rows)
                {

                    pCODBOL.Value = dr["CODBOL"];
                    pPESBOL.Value = dr["PESBOL"];
                    pCODTIPENV.Value = dr["CODTIPENV"];
                    pNOMTIPENV.Value = dr["NOMTIPENV"];

                    objCommand.ExecuteNonQuery();

                    // The office code is read back from the header parameter, so the bag update
                    // uses the same office as the detail row.
                    Bolsa.DespacharBolsaOficina(objTransaccion, pCODOFI.Value.ToString(), pCODBOL.Value.ToString(), strCodigoDespacho_l);
                }
                objTransaccion.Commit();
                objConexion.Close();

                // This observation is written after the commit and outside the transaction, so it
                // is not undone with the dispatch rows.
                ObservacionGuia observacionParent = new ObservacionGuia();
                observacionParent.AdicionarObservacionDespacho
                    (objOficina_l.Codigo, strCodigoDespacho_l, EstadoGuia.GeneracionDespacho().Codigo,
                     string.Format("Despacho Elaborado Nro. {0}", strCodigoDespacho_l), intCodigoUsuario);


                return strCodigoDespacho_l;

            }
            catch (Exception ex)
            {
                // Undoes the header, the detail rows and the bag updates together.
                objTransaccion.Rollback();
                objConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Lists dispatches filtered by origin country, regional, dispatch state and destination
        /// country. SqlDataAdapter.Fill opens and closes the connection itself, so the method does
        /// not open it.
        /// </summary>
        public static DataSet TraerListado(string strPaisOrigen_p, string strRegional_p, int intEstadoDespacho_p,string strPaisDestino_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("ENV_GETLSISTADODESPACHOS", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;


            SqlParameter pCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            pCODPAI.Value = strPaisOrigen_p;
            objCommand.Parameters.Add(pCODPAI);
            
            SqlParameter pCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            pCODPAIDES.Value = strPaisDestino_p;
            objCommand.Parameters.Add(pCODPAIDES);

            SqlParameter pCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            pCODREG.Value = strRegional_p;
            objCommand.Parameters.Add(pCODREG);

            SqlParameter pCODESTDES = new SqlParameter("@CODESTDES", SqlDbType.Int);
            pCODESTDES.Value = intEstadoDespacho_p;
            objCommand.Parameters.Add(pCODESTDES);

            SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand);
            DataSet setDatosListado = new DataSet();

            // The rows land in a table named ENV_DESPACHO within the returned DataSet.
            objAdapter.Fill(setDatosListado, "ENV_DESPACHO");

            return setDatosListado;
        }

        /// <summary>
        /// The same as TraerListado, but it filters by office instead of regional and calls the
        /// office-level procedure.
        /// </summary>
        public static DataSet TraerListadoDespachosOficina(string strPaisOrigen_p, string strOficina_p, int intEstadoDespacho_p, string strPaisDestino_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("ENV_GETLSISTADODESPACHOSOFICINA", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;


            SqlParameter pCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            pCODPAI.Value = strPaisOrigen_p;
            objCommand.Parameters.Add(pCODPAI);

            SqlParameter pCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            pCODPAIDES.Value = strPaisDestino_p;
            objCommand.Parameters.Add(pCODPAIDES);

            SqlParameter pCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            pCODOFI.Value = strOficina_p;
            objCommand.Parameters.Add(pCODOFI);

            SqlParameter pCODESTDES = new SqlParameter("@CODESTDES", SqlDbType.Int);
            pCODESTDES.Value = intEstadoDespacho_p;
            objCommand.Parameters.Add(pCODESTDES);

            SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand);
            DataSet setDatosListado = new DataSet();

            objAdapter.Fill(setDatosListado, "ENV_DESPACHO");

            return setDatosListado;
        }

        /// <summary>
        /// Returns the bags of one dispatch that are in the given bag state, in a table named
        /// ENV_DESPACHODET.
        /// </summary>
        public static DataSet TraerBolsasEstado(string strOficina_p, string strDespacho_p, int intEstadoBolsa_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("ENV_GETBOLSASDESP", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter pCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            pCODOFI.Value = strOficina_p;
            objCommand.Parameters.Add(pCODOFI);

            SqlParameter pCONDES = new SqlParameter("@CONDES", SqlDbType.VarChar, 50);
            pCONDES.Value = strDespacho_p;
            objCommand.Parameters.Add(pCONDES);

            SqlParameter pCODESTBOL = new SqlParameter("@CODESTBOL", SqlDbType.Int);
            pCODESTBOL.Value = intEstadoBolsa_p;
            objCommand.Parameters.Add(pCODESTBOL);

            SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand);
            DataSet dsDatos = new DataSet();

            objAdapter.Fill(dsDatos, "ENV_DESPACHODET");

            return dsDatos;
        }

        /// <summary>
        /// Adds up PESBOL over every bag row, starting from 0. A DBNull weight makes the cast
        /// throw.
        /// </summary>
        private double TraerPesoContenido()
        {
            double dblResultado = 0;

            foreach (DataRow dr in datBolsas_l.Rows)
            {
                dblResultado = dblResultado + (double)dr["PESBOL"];
            }

            return dblResultado;
        }

        /// <summary>
        /// Moves the dispatch to state 3, EstadosDespachoOficina.Enviada, in its own transaction.
        /// </summary>
        public static void EnviarDespacho(string strOficina_p, string strDespacho_p)
        {
            ActualizarEstadoDespacho(strOficina_p, strDespacho_p, 3, "Enviada");
        }

        public static DataTable TraerEnvioDespachoEmail(string strPais_p, string strRegional_p, string strOficina_p)
        {

            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("ENV_GETENVIODESPACHOEMAIL", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter pCODPAI = new SqlParameter("@PCODPAI", SqlDbType.VarChar, 3);
            pCODPAI.Value = strPais_p;
            objCommand.Parameters.Add(pCODPAI);

            SqlParameter pCODREG = new SqlParameter("@PCODREG", SqlDbType.VarChar, 5);
            pCODREG.Value = strRegional_p;
            objCommand.Parameters.Add(pCODREG);

            SqlParameter pCODOFI = new SqlParameter("@PCODOFI", SqlDbType.VarChar, 6);
            pCODOFI.Value = strOficina_p;
            objCommand.Parameters.Add(pCODOFI);

            SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand);
            DataSet dsDatos = new DataSet();

            objAdapter.Fill(dsDatos, "ENV_GETENVIODESPACHOEMAIL");

            return dsDatos.Tables["ENV_GETENVIODESPACHOEMAIL"];
        }

        /// <summary>
        /// Sends one email about the dispatches in strListaDespachos to every address found for the
        /// country, regional and office. With no rows, it sends nothing.
        /// </summary>
        public static void EnviarMail(string strListaDespachos, string strCodPais, string strCodRegional, string strCodOficina,Uri pUrl)
        {
            DataTable datInformacion = null;

            datInformacion = TraerEnvioDespachoEmail(strCodPais, strCodRegional, strCodOficina);

            if (datInformacion.Rows.Count > 0)
            {
                MailMessage mail = new MailMessage();

                // The blind-copy list stays empty until all addresses are gathered below.
                mail.Bcc = String.Empty;
                // Sender, subject and SMTP server come from the AppSettings keys
                // EmailEnvioDespacho_From, EmailEnvioDespacho_Asunto and mailServer.
                mail.From = ConfigurationSettings.AppSettings["EmailEnvioDespacho_From"];
                mail.Subject = ConfigurationSettings.AppSettings["EmailEnvioDespacho_Asunto"];
                mail.BodyFormat = MailFormat.Html;

                // The base URL is cut at the first "modulos". For example, an address whose path
                // is /app/modulos/envios/page.aspx becomes
                // /app/anonymous/EnviarDespachoEmail.aspx?codigos= followed by strListaDespachos,
                // unencoded. If "modulos" is absent, IndexOf returns -1 and Remove throws.
                int lstPos = pUrl.AbsoluteUri.IndexOf("modulos");
                string url = pUrl.AbsoluteUri.Remove(lstPos, pUrl.AbsoluteUri.Length - lstPos) + string.Format("anonymous/EnviarDespachoEmail.aspx?codigos={0}", strListaDespachos);

                Encoding encoding = Encoding.UTF8;

                // The body is the HTML returned by that page, downloaded synchronously and decoded
                // as UTF-8.
                mail.Body = encoding.GetString(new WebClient().DownloadData(url));
                

                StringBuilder sb = new StringBuilder();

                foreach (DataRow dr in datInformacion.Rows)
                {
                    sb.Append("," + dr["CORELEUSU"]);
                }

                // Each address was added with a leading comma, so only the first comma is dropped;
                // two rows a and b give ",a,b" and then "a,b". The row check above guarantees the
                // builder is not empty.
                sb = sb.Remove(0, 1);
                mail.Bcc = sb.ToString();

                SmtpMail.SmtpServer = System.Configuration.ConfigurationSettings.AppSettings["mailServer"];

                try
                {
                    // Any exception from Send is caught here, so the caller gets no sign of a
                    // failed delivery.
                    SmtpMail.Send(mail);
                }
                catch (Exception)
                {
                }
            }

        }

        /// <summary>
        /// Changes one dispatch's state and name on its own connection and transaction, committing
        /// or rolling back before returning.
        /// </summary>
        private static void ActualizarEstadoDespacho(string strOficina_p, string strDespacho_p, int intEstadoDespacho_p, string strNombreEstado_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("ENV_ACTUALIZARESTADODESPACHO", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter pCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);//1
            pCODOFI.Value = strOficina_p;
            objCommand.Parameters.Add(pCODOFI);

            SqlParameter pCONDES = new SqlParameter("@CONDES", SqlDbType.VarChar, 50);//2
            pCONDES.Value = strDespacho_p;
            objCommand.Parameters.Add(pCONDES);

            SqlParameter pCODESTDES = new SqlParameter("@CODESTDES", SqlDbType.Int);//3
            pCODESTDES.Value = intEstadoDespacho_p;
            objCommand.Parameters.Add(pCODESTDES);

            SqlParameter pNOMESTDES = new SqlParameter("@NOMESTDES", SqlDbType.VarChar, 50);//4
            pNOMESTDES.Value = strNombreEstado_p;
            objCommand.Parameters.Add(pNOMESTDES);

            objConexion.Open();
            SqlTransaction objTransaccion = objConexion.BeginTransaction();
            objCommand.Transaction = objTransaccion;

            try
            {
                objCommand.ExecuteNonQuery();
                objTransaccion.Commit();
                objConexion.Close();

            }
            catch (Exception ex)
            {
                objTransaccion.Rollback();
                objConexion.Close();

                throw ex;
            }
        }

        /// <summary>
        /// This overload runs on the caller's transaction and connection and neither commits nor
        /// closes them. The caller owns both and decides whether the change stays.
        /// </summary>
        private static void ActualizarEstadoDespacho(SqlTransaction objTransaccion_p, string strOficina_p, string strDespacho_p, int intEstadoDespacho_p, string strNombreEstado_p)
        {
            SqlCommand objCommand = new SqlCommand("ENV_ACTUALIZARESTADODESPACHO", objTransaccion_p.Connection);
            objCommand.CommandType = CommandType.StoredProcedure;
            objCommand.Transaction = objTransaccion_p;

            SqlParameter pCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);//1
            pCODOFI.Value = strOficina_p;
            objCommand.Parameters.Add(pCODOFI);

            SqlParameter pCONDES = new SqlParameter("@CONDES", SqlDbType.VarChar, 50);//2
            pCONDES.Value = strDespacho_p;
            objCommand.Parameters.Add(pCONDES);

            SqlParameter pCODESTDES = new SqlParameter("@CODESTDES", SqlDbType.Int);//3
            pCODESTDES.Value = intEstadoDespacho_p;
            objCommand.Parameters.Add(pCODESTDES);

            SqlParameter pNOMESTDES = new SqlParameter("@NOMESTDES", SqlDbType.VarChar, 50);//4
            pNOMESTDES.Value = strNombreEstado_p;
            objCommand.Parameters.Add(pNOMESTDES);

            try
            {
                objCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Annulment takes three steps in one transaction: the guides go back to the
        /// EstadoEmbolsada state, the bags go back to state 0 "Registrada", and the dispatch is set
        /// to Anulada (2). A failure in any step undoes all of them.
        /// </summary>
        public static void AnularDespacho(string strOficina_p, string strDespacho_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("ENV_EXCLUIRGUIASDESPACHO", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;

            // This procedure names the office parameter @CODOFIbol, so the next procedure needs a
            // new parameter named @CODOFI.
            SqlParameter pCODOFI = new SqlParameter("@CODOFIbol", SqlDbType.VarChar, 6);//1
            pCODOFI.Value = strOficina_p;
            objCommand.Parameters.Add(pCODOFI);

            SqlParameter pCONDES = new SqlParameter("@CONDES", SqlDbType.VarChar, 50);//2
            pCONDES.Value = strDespacho_p;
            objCommand.Parameters.Add(pCONDES);

            EstadoGuia objEstado = EstadoGuia.EstadoEmbolsada();

            SqlParameter pCODEST = new SqlParameter("@CODEST", SqlDbType.Int);//3
            pCODEST.Value = objEstado.Codigo;
            objCommand.Parameters.Add(pCODEST);

            SqlParameter pNOMEST = new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);//4
            pNOMEST.Value = objEstado.Nombre;
            objCommand.Parameters.Add(pNOMEST);

            objConexion.Open();
            SqlTransaction objTransaccion = objConexion.BeginTransaction();
            objCommand.Transaction = objTransaccion;

            try
            {
                objCommand.ExecuteNonQuery();

                // After clearing, pCONDES, pCODEST and pNOMEST are added again with new values for
                // the bag procedure.
                objCommand.Parameters.Clear();

                objCommand.CommandText = "ENV_EXCLUIRBOLSASDESPACHO";

                SqlParameter pCODOFIInterno = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);//1
                pCODOFIInterno.Value = strOficina_p;
                objCommand.Parameters.Add(pCODOFIInterno);

                objCommand.Parameters.Add(pCONDES);

                pCODEST.Value = 0;
                objCommand.Parameters.Add(pCODEST);

                pNOMEST.Value = "Registrada";
                objCommand.Parameters.Add(pNOMEST);

                objCommand.ExecuteNonQuery();

                // Runs on the same transaction, so the state change is committed together with
                // both exclusions.
                ActualizarEstadoDespacho(objTransaccion, strOficina_p, strDespacho_p, EstadosDespachoOficina.Anulada, "Anulada");

                objTransaccion.Commit();
                objConexion.Close();

            }
            catch (Exception ex)
            {
                objTransaccion.Rollback();
                objConexion.Close();

                throw ex;
            }
        }

        /// <summary>
        /// Marks as "Recibida" (state 2) each bag whose INDRECBOL is true, writing an observation
        /// for each in the same transaction. The dispatch itself becomes Recibida only when every
        /// row was marked.
        /// </summary>
        public static void RecibirDespacho(string strOficina_p, string strDespacho_p, System.Data.DataTable datBolsas_p, int pCodUsu)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("ENV_ACTUALIZARESTADOBOLSA", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter pCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            pCODOFI.Value = strOficina_p;
            objCommand.Parameters.Add(pCODOFI);

            SqlParameter pCODBOL = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            objCommand.Parameters.Add(pCODBOL);

            SqlParameter pCODESTBOL = new SqlParameter("@CODESTBOL", SqlDbType.Int);
            pCODESTBOL.Value = 2;
            objCommand.Parameters.Add(pCODESTBOL);

            SqlParameter pNOMESTBOL = new SqlParameter("@NOMESTBOL", SqlDbType.VarChar, 50);
            pNOMESTBOL.Value = "Recibida";
            objCommand.Parameters.Add(pNOMESTBOL);

            objConexion.Open();
            SqlTransaction objTransaccion = objConexion.BeginTransaction();
            objCommand.Transaction = objTransaccion;

            try
            {
                int intSumaEstados=0;

                foreach (DataRow dr in datBolsas_p.Rows)
                {

                    // Going through a string accepts both bool values and text such as "True".
                    // DBNull turns into an empty string, which Convert.ToBoolean rejects with a
                    // FormatException, and the whole receipt rolls back.
                    if (Convert.ToBoolean(Convert.ToString(dr["INDRECBOL"])) == true)
                    {
                        pCODBOL.Value = dr["CODBOL"];
                        objCommand.ExecuteNonQuery();
                        intSumaEstados = intSumaEstados + 1;

                        ObservacionGuia observacionHijo = new ObservacionGuia();
                        observacionHijo.AdicionarObservacionBolsa
                            (strOficina_p, dr["CODBOL"].ToString(), EstadoGuia.RecibeDespacho().Codigo
                            , string.Format("Se recibe Despacho Nro. {0}", strDespacho_p), pCodUsu, objTransaccion);

                    }
                }

                // For example, 3 rows with 2 marked update those 2 bags and leave the dispatch
                // state unchanged. An empty table gives 0 == 0, so the dispatch is marked Recibida
                // with no bag updates.
                if (intSumaEstados == datBolsas_p.Rows.Count)
                {
                    objCommand.CommandText = "ENV_ACTUALIZARESTADODESPACHO";
                    objCommand.Parameters.Clear();

                    // The office parameter object is reused; @CODOFI means the same thing in both
                    // procedures.
                    objCommand.Parameters.Add(pCODOFI);

                    SqlParameter pCONDES = new SqlParameter("@CONDES", SqlDbType.VarChar, 50);//2
                    pCONDES.Value = strDespacho_p;
                    objCommand.Parameters.Add(pCONDES);

                    SqlParameter pCODESTDES = new SqlParameter("@CODESTDES", SqlDbType.Int);//3
                    pCODESTDES.Value = EstadosDespachoOficina.Recibida;
                    objCommand.Parameters.Add(pCODESTDES);

                    SqlParameter pNOMESTDES = new SqlParameter("@NOMESTDES", SqlDbType.VarChar, 50);//4
                    pNOMESTDES.Value = "Recibida";
                    objCommand.Parameters.Add(pNOMESTDES);

                    objCommand.ExecuteNonQuery();
                }

                objTransaccion.Commit();
                objConexion.Close();
            }
            catch (Exception ex)
            {
                objTransaccion.Rollback();
                objConexion.Close();

                throw ex;
            }
        }

        public static DataSet TraerDatosDespacho(string strOficina_p, string strConsecutivo_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("ENV_GETDESPACHO", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter pCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            pCODOFI.Value = strOficina_p;
            objCommand.Parameters.Add(pCODOFI);

            SqlParameter pCONDES = new SqlParameter("@CONDES", SqlDbType.VarChar, 50);
            pCONDES.Value = strConsecutivo_p;
            objCommand.Parameters.Add(pCONDES);

            SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand);
            DataSet dsDatos = new DataSet();

            objAdapter.Fill(dsDatos, "ENV_DESPACHO");

            objCommand.CommandText = "ENV_GETDESPACHODET";

            objAdapter.Fill(dsDatos, "ENV_DESPACHODET");

            return dsDatos;
        }

        public static DataSet RecuperarDespachosBusqueda(string strPais_p, string strRegional_p, string strOficina_p, DateTime fecha_p, string strConDes_p, string strOrden_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objCommand;

            #region "procedimiento"

            objCommand = new SqlCommand("ENV_GETDESPACHOSBUS", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter pCODPAI = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            pCODPAI.Value = strPais_p;
            objCommand.Parameters.Add(pCODPAI);

            SqlParameter pCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            pCODREG.Value = strRegional_p;
            objCommand.Parameters.Add(pCODREG);

            SqlParameter pCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            pCODOFI.Value = strOficina_p;
            objCommand.Parameters.Add(pCODOFI);


            // DateTime.MinValue means no date was given, and then @FECREGDES is left out of the
            // call entirely.
            if (fecha_p != DateTime.MinValue)
            {
                SqlParameter pFECREGDES = new SqlParameter("@FECREGDES", SqlDbType.DateTime);
                pFECREGDES.Value = fecha_p;
                objCommand.Parameters.Add(pFECREGDES);
            }

            SqlParameter pCONDES = new SqlParameter("@CONDES", SqlDbType.VarChar, 50);
            pCONDES.Value = strConDes_p;
            objCommand.Parameters.Add(pCONDES);

            SqlParameter pORDEN = new SqlParameter("@ORDEN", SqlDbType.VarChar, 200);
            pORDEN.Value = strOrden_p;
            objCommand.Parameters.Add(pORDEN);
            #endregion

            SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand);
            DataSet dsDatos = new DataSet();

            objAdapter.Fill(dsDatos, "ENV_DESPACHOSBUS");

            return dsDatos;

        }

    }
}
