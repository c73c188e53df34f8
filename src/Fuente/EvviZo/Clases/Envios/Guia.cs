/*
 * Reads and writes shipping-guide records through SQL Server stored procedures, each call making
 * its own connection from BDAcceso.GetConnectionPVentas. Actualizar sends every column of a
 * DataRow to ENV_ACTUALIZARGUIA. In one transaction it also adds the guide's observations and,
 * when INDREAJ is true, its concept lists, then emails after commit if the state code changed.
 * Actualizar and FacturadaGuia work from instance fields holding the client, the office, the
 * payments, the observations and the concept lists. The static Traer methods build a
 * stored-procedure command and let SqlDataAdapter.Fill open and close the connection before
 * returning a DataSet; the Confirmar methods open, execute and close themselves. EmbolsarGuia
 * instead runs inside a transaction the caller already opened and leaves commit and close to that
 * caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using BraneTro.Clases.Administracion;
using BraneTro.Clases.Clientes;
using BraneTro.Clases.Envios.Estados;

namespace BraneTro.Clases.Envios
{
    /// <summary>
    /// Clase que encapsula la guia
    /// </summary>
    public partial class Guia
    {
        #region Funciones
        /// <summary>
        /// Actualiza los datos de la guía
        /// </summary>
        /// <param name="pGuia">Datos en un Row de la tabla</param>
        public void Actualizar(DataRow pGuia, bool pblnActualizarCliente = true)
        {
            //Datos de la guia para comparar antes de almacenar
            DataSet dstGuia = TraerDatosGuia(pGuia["CODOFI"].ToString(), pGuia["CONGUI"].ToString());

            // A new BDAcceso and connection are made per call; the connection stays closed while
            // the parameters are built and is opened just before the transaction begins.
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("ENV_ACTUALIZARGUIA", objConexion_l);

            objComando_l.CommandType = CommandType.StoredProcedure;

            // Every parameter value is read from the row by column name, so the row must carry
            // each of these columns or the DataRow indexer throws ArgumentException before
            // anything is sent; a DBNull cell is passed on as SQL NULL.
            SqlParameter objParametroEST = new SqlParameter("@CODEST", SqlDbType.Int);
            objParametroEST.Value = pGuia["CODEST"];
            objComando_l.Parameters.Add(objParametroEST);

            SqlParameter objParametroNomEST = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
            objParametroNomEST.Value = pGuia["NOMEST"];
            objComando_l.Parameters.Add(objParametroNomEST);

            SqlParameter objParametroOFIBOL = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroOFIBOL.Value = pGuia["CODOFI"];
            objComando_l.Parameters.Add(objParametroOFIBOL);

            SqlParameter objParametroPaiOri = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objParametroPaiOri.Value = pGuia["CODPAI"];
            objComando_l.Parameters.Add(objParametroPaiOri);

            SqlParameter objParametroDepOri = new SqlParameter("@CODDEP", SqlDbType.Int);
            objParametroDepOri.Value = pGuia["CODDEP"];
            objComando_l.Parameters.Add(objParametroDepOri);

            SqlParameter objParametroCiuOri = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            objParametroCiuOri.Value = pGuia["CODCIU"];
            objComando_l.Parameters.Add(objParametroCiuOri);

            SqlParameter objParametroRegionOri = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            objParametroRegionOri.Value = pGuia["CODREG"];
            objComando_l.Parameters.Add(objParametroRegionOri);

            // FECREGGUI is read again after commit and passed through Convert.ToDateTime as the
            // date of the state email, so the cell must hold something that converts to a date.
            SqlParameter objParametroFechaGuia = new SqlParameter("@FECREGGUI", SqlDbType.DateTime);
            objParametroFechaGuia.Value = pGuia["FECREGGUI"];
            objComando_l.Parameters.Add(objParametroFechaGuia);

            SqlParameter objParametroAPECLI = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
            objParametroAPECLI.Value = pGuia["APECLI"];
            objComando_l.Parameters.Add(objParametroAPECLI);

            SqlParameter objParametroNOMCLI = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
            objParametroNOMCLI.Value = pGuia["NOMCLI"];
            objComando_l.Parameters.Add(objParametroNOMCLI);

            SqlParameter objParametroPAICLI = new SqlParameter("@CODPAICLI", SqlDbType.VarChar, 3);
            objParametroPAICLI.Value = pGuia["CODPAICLI"];
            objComando_l.Parameters.Add(objParametroPAICLI);

            SqlParameter objParametroCIUCLI = new SqlParameter("@CODCIUCLI", SqlDbType.VarChar, 3);
            objParametroCIUCLI.Value = pGuia["CODCIUCLI"];
            objComando_l.Parameters.Add(objParametroCIUCLI);

            SqlParameter objParametroDEPCLI = new SqlParameter("@CODDEPCLI", SqlDbType.Int);
            objParametroDEPCLI.Value = pGuia["CODDEPCLI"];
            objComando_l.Parameters.Add(objParametroDEPCLI);

            SqlParameter objParametroABRDEPCLI = new SqlParameter("@ABRDEPCLI", SqlDbType.VarChar, 5);
            objParametroABRDEPCLI.Value = pGuia["ABRDEPCLI"];
            objComando_l.Parameters.Add(objParametroABRDEPCLI);

            SqlParameter objParametroZIPCODCLI = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
            objParametroZIPCODCLI.Value = pGuia["ZIPCODCLI"];
            objComando_l.Parameters.Add(objParametroZIPCODCLI);

            SqlParameter objParametroDIRCLI = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
            objParametroDIRCLI.Value = pGuia["DIRCLI"];
            objComando_l.Parameters.Add(objParametroDIRCLI);

            SqlParameter objParametroTELCLI = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
            objParametroTELCLI.Value = pGuia["TELCLI"];
            objComando_l.Parameters.Add(objParametroTELCLI);

            SqlParameter objParametroIndicadorCli = new SqlParameter("@INDCLICON", SqlDbType.Bit);
            objParametroIndicadorCli.Value = pGuia["INDCLICON"];
            objComando_l.Parameters.Add(objParametroIndicadorCli);

            SqlParameter objParametroAPEDES = new SqlParameter("@APEDES", SqlDbType.VarChar, 50);
            objParametroAPEDES.Value = pGuia["APEDES"];
            objComando_l.Parameters.Add(objParametroAPEDES);

            SqlParameter objParametroNOMDES = new SqlParameter("@NOMDES", SqlDbType.VarChar, 50);
            objParametroNOMDES.Value = pGuia["NOMDES"];
            objComando_l.Parameters.Add(objParametroNOMDES);

            SqlParameter objParametroPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objParametroPAIDES.Value = pGuia["CODPAIDES"];
            objComando_l.Parameters.Add(objParametroPAIDES);

            SqlParameter objParametroCIUDES = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            objParametroCIUDES.Value = pGuia["CODCIUDES"];
            objComando_l.Parameters.Add(objParametroCIUDES);

            SqlParameter objParametroDEPDES = new SqlParameter("@CODDEPDES", SqlDbType.Int);
            objParametroDEPDES.Value = pGuia["CODDEPDES"];
            objComando_l.Parameters.Add(objParametroDEPDES);

            SqlParameter objParametroABRDEPDES = new SqlParameter("@ABRDEPDES", SqlDbType.VarChar, 5);
            objParametroABRDEPDES.Value = pGuia["ABRDEPDES"];
            objComando_l.Parameters.Add(objParametroABRDEPDES);

            SqlParameter objParametroZIPCODDES = new SqlParameter("@ZIPCODDES", SqlDbType.VarChar, 10);
            objParametroZIPCODDES.Value = pGuia["ZIPCODDES"];
            objComando_l.Parameters.Add(objParametroZIPCODDES);

            SqlParameter objParametroDIRDES = new SqlParameter("@DIRDES", SqlDbType.VarChar, 100);
            objParametroDIRDES.Value = pGuia["DIRDES"];
            objComando_l.Parameters.Add(objParametroDIRDES);

            SqlParameter objParametroTELDES = new SqlParameter("@TELDES", SqlDbType.VarChar, 50);
            objParametroTELDES.Value = pGuia["TELDES"];
            objComando_l.Parameters.Add(objParametroTELDES);

            SqlParameter objParametroDESCON = new SqlParameter("@DESCON", SqlDbType.VarChar, 1000);
            objParametroDESCON.Value = pGuia["DESCON"];
            objComando_l.Parameters.Add(objParametroDESCON);

            SqlParameter objParametroObsGen = new SqlParameter("@OBSGEN", SqlDbType.VarChar, 1000); objParametroObsGen.IsNullable = true;
            objParametroObsGen.Value = pGuia["OBSGEN"];
            objComando_l.Parameters.Add(objParametroObsGen);

            SqlParameter objParametroINDENTDOM = new SqlParameter("@INDENTDOM", SqlDbType.Bit);
            objParametroINDENTDOM.Value = pGuia["INDENTDOM"];
            objComando_l.Parameters.Add(objParametroINDENTDOM);

            SqlParameter objParametroINDACESEG = new SqlParameter("@INDACESEG", SqlDbType.Bit);
            objParametroINDACESEG.Value = pGuia["INDACESEG"];
            objComando_l.Parameters.Add(objParametroINDACESEG);

            // VALDEC, VALASE, PESPAQ and the PES* columns below go as SqlDbType.Float, so a
            // decimal cell in the row reaches the procedure as a double.
            SqlParameter objParametroVALDEC = new SqlParameter("@VALDEC", SqlDbType.Float);
            objParametroVALDEC.Value = pGuia["VALDEC"];
            objComando_l.Parameters.Add(objParametroVALDEC);


            SqlParameter objParametroVALASE = new SqlParameter("@VALASE", SqlDbType.Float);
            objParametroVALASE.Value = pGuia["VALASE"];
            objComando_l.Parameters.Add(objParametroVALASE);

            SqlParameter objParametroPESPAQ = new SqlParameter("@PESPAQ", SqlDbType.Float);
            objParametroPESPAQ.Value = pGuia["PESPAQ"];
            objComando_l.Parameters.Add(objParametroPESPAQ);

            SqlParameter objParametroCODPRD = new SqlParameter("@CODPRD", SqlDbType.Int);
            objParametroCODPRD.Value = pGuia["CODPRD"];
            objComando_l.Parameters.Add(objParametroCODPRD);

            SqlParameter objParametroNOMPRD = new SqlParameter("@NOMPRD", SqlDbType.VarChar, 50);
            objParametroNOMPRD.Value = pGuia["NOMPRD"];
            objComando_l.Parameters.Add(objParametroNOMPRD);

            SqlParameter objParametroCODTIPENV = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            objParametroCODTIPENV.Value = pGuia["CODTIPENV"];
            objComando_l.Parameters.Add(objParametroCODTIPENV);

            SqlParameter objParametroNOMTIPENV = new SqlParameter("@NOMTIPENV", SqlDbType.VarChar, 50);
            objParametroNOMTIPENV.Value = pGuia["NOMTIPENV"];
            objComando_l.Parameters.Add(objParametroNOMTIPENV);

            SqlParameter objParametroVALPAG = new SqlParameter("@VALPAG", SqlDbType.Float);
            objParametroVALPAG.Value = pGuia["VALPAG"];
            objComando_l.Parameters.Add(objParametroVALPAG);

            SqlParameter objParametroCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int);
            objParametroCODUSU.Value = pGuia["CODUSU"];
            objComando_l.Parameters.Add(objParametroCODUSU);

            SqlParameter objParametroINDFAC = new SqlParameter("@INDFAC", SqlDbType.Bit);
            objParametroINDFAC.Value = pGuia["INDFAC"];
            objComando_l.Parameters.Add(objParametroINDFAC);

            SqlParameter objParametroNOMBRE_COMPANIADES = new SqlParameter("@NOMBRE_COMPANIADES", SqlDbType.VarChar, 50);
            objParametroNOMBRE_COMPANIADES.Value = pGuia["NOMBRE_COMPANIADES"];
            objComando_l.Parameters.Add(objParametroNOMBRE_COMPANIADES);

            SqlParameter objParametroNOMBRE_COMPANIAORI = new SqlParameter("@NOMBRE_COMPANIAORI", SqlDbType.VarChar, 50);
            objParametroNOMBRE_COMPANIAORI.Value = pGuia["NOMBRE_COMPANIAORI"];
            objComando_l.Parameters.Add(objParametroNOMBRE_COMPANIAORI);

            SqlParameter objParametroFRAGIL = new SqlParameter("@FRAGIL", SqlDbType.Bit);
            objParametroFRAGIL.Value = pGuia["FRAGIL"];
            objComando_l.Parameters.Add(objParametroFRAGIL);

            SqlParameter objParametroINDCOLLECT = new SqlParameter("@INDCOLLECT", SqlDbType.Bit);
            objParametroINDCOLLECT.Value = pGuia["INDCOLLECT"];
            objComando_l.Parameters.Add(objParametroINDCOLLECT);

            SqlParameter objParametroLICCONCLI = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
            objParametroLICCONCLI.Value = pGuia["LICCONCLI"];
            objComando_l.Parameters.Add(objParametroLICCONCLI);

            SqlParameter objParametroIDECLI = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
            objParametroIDECLI.Value = pGuia["IDECLI"];
            objComando_l.Parameters.Add(objParametroIDECLI);

            SqlParameter objParametroIDEDES = new SqlParameter("@IDEDES", SqlDbType.VarChar, 20);
            objParametroIDEDES.Value = pGuia["IDEDES"];
            objComando_l.Parameters.Add(objParametroIDEDES);

            SqlParameter objParametroNUMPREFAC = new SqlParameter("@NUMPREFAC", SqlDbType.VarChar, 20);
            objParametroNUMPREFAC.Value = pGuia["NUMPREFAC"];
            objComando_l.Parameters.Add(objParametroNUMPREFAC);


            SqlParameter objParametroINDIMPPREFAC = new SqlParameter("@INDIMPPREFAC", SqlDbType.Bit);
            objParametroINDIMPPREFAC.Value = pGuia["INDIMPPREFAC"];
            objComando_l.Parameters.Add(objParametroINDIMPPREFAC);

            SqlParameter objParametroINDFLYBOX = new SqlParameter("@INDFLYBOX", SqlDbType.Bit);
            objParametroINDFLYBOX.Value = pGuia["INDFLYBOX"];
            objComando_l.Parameters.Add(objParametroINDFLYBOX);


            SqlParameter objParametroPESREA = new SqlParameter("@PESREA", SqlDbType.Float);
            objParametroPESREA.Value = pGuia["PESREA"];
            objComando_l.Parameters.Add(objParametroPESREA);

            SqlParameter objParametroPESVOL = new SqlParameter("@PESVOL", SqlDbType.Float);
            objParametroPESVOL.Value = pGuia["PESVOL"];
            objComando_l.Parameters.Add(objParametroPESVOL);

            SqlParameter objParametroPESANC = new SqlParameter("@PESANC", SqlDbType.Float);
            objParametroPESANC.Value = pGuia["PESANC"];
            objComando_l.Parameters.Add(objParametroPESANC);

            SqlParameter objParametroPESLAR = new SqlParameter("@PESLAR", SqlDbType.Float);
            objParametroPESLAR.Value = pGuia["PESLAR"];
            objComando_l.Parameters.Add(objParametroPESLAR);

            SqlParameter objParametroPESALT = new SqlParameter("@PESALT", SqlDbType.Float);
            objParametroPESALT.Value = pGuia["PESALT"];
            objComando_l.Parameters.Add(objParametroPESALT);

            SqlParameter objParametroCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
            objParametroCODCLI.Value = pGuia["CODCLI"];
            objComando_l.Parameters.Add(objParametroCODCLI);

            // CODOFI and CONGUI are the same pair used at the top to read the stored data and,
            // after commit, to build the email key.
            SqlParameter objParametroCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objParametroCONGUI.Value = pGuia["CONGUI"];
            objComando_l.Parameters.Add(objParametroCONGUI);

            SqlParameter objParametroINDCHECK = new SqlParameter("@INDCHECK", SqlDbType.Bit);
            objParametroINDCHECK.Value = pGuia["INDCHECK"];
            objComando_l.Parameters.Add(objParametroINDCHECK);

            //Enviar el indicador de Cargo de Manejo

            SqlParameter objParametroINDCARMAN = new SqlParameter("@INDCARMAN", SqlDbType.Bit);
            // INDCARMAN is the one parameter not taken from the row: it comes from the field
            // bolIndicadorCargoManejo, which must hold the wanted value on this object before the
            // call.
            objParametroINDCARMAN.Value = bolIndicadorCargoManejo;
            objComando_l.Parameters.Add(objParametroINDCARMAN);

            SqlParameter objParametroINDREAJ = new SqlParameter("@INDREAJ", SqlDbType.Bit);
            objParametroINDREAJ.Value = pGuia["INDREAJ"];
            objComando_l.Parameters.Add(objParametroINDREAJ);

            // The connection is opened and the transaction begun only after every parameter is in
            // place; the guide command is tied to the transaction here, while the observation and
            // concept calls below receive it as an argument.
            objConexion_l.Open();
            SqlTransaction objTransaccion_l = objConexion_l.BeginTransaction();
            objComando_l.Transaction = objTransaccion_l;

            // Inside the try the steps run as client, payments, guide row, observations, then
            // concepts; a throw at any step lands in the catch, which rolls back the work enlisted
            // on objTransaccion_l.
            try
            {
                //Actualización del cliente
                if (pblnActualizarCliente)
                    objCliente_l.Actualizar(null);

                // A new Oficina is built from the row's CODOFI and kept in objOficina_l for the
                // payment and concept loops; the direct string cast throws InvalidCastException if
                // the cell is DBNull.
                objOficina_l = new Oficina((string)pGuia["CODOFI"]);

                // Each payment in arrPagos_l is given the office's country code before its own
                // Actualizar runs; that call takes no transaction argument and runs before the
                // guide row is written.
                foreach (Pago objPago in arrPagos_l)
                {
                    objPago.Pais = objOficina_l.Pais.Codigo;
                    objPago.Actualizar();
                }

                // The guide row is written only after the client and payment steps above have
                // returned without throwing.
                objComando_l.ExecuteNonQuery();

                //Almacenar todas las observaciones
                foreach (ObservacionGuia objObservacion in arrObservaciones_l)
                {
                    // Each observation is stamped with the row's office, consecutive, state and
                    // origin country before being added on the same transaction; the (int)
                    // unboxing needs CODEST to hold an Int32, so a cell holding a long 5 throws
                    // InvalidCastException.
                    objObservacion.Oficina = (string)pGuia["CODOFI"];
                    objObservacion.ConsecutivoGuia = (string)pGuia["CONGUI"];
                    objObservacion.Estado = (int)pGuia["CODEST"];
                    objObservacion.Pais = (string)pGuia["CODPAI"];
                    objObservacion.AdicionarObservacion(objTransaccion_l);
                }

                // Convert.ToBoolean accepts a bool, a number (0 is false, anything else true) or a
                // string such as "True"; a DBNull cell throws InvalidCastException. When the
                // result is false, neither concept list is written.
                if (Convert.ToBoolean(pGuia["INDREAJ"]))
                {
                    foreach (ConceptoLiquidacionGuia objConcepto in arrConceptosLiquidacion_l)
                    {
                        // Concepts take the office code from objOficina_l, the Oficina built
                        // above, rather than from the row's CODOFI cell.
                        objConcepto.Oficina = objOficina_l.Codigo;
                        objConcepto.ConsecutivoGuia = (string)pGuia["CONGUI"];
                        objConcepto.AdicionarConcepto(objTransaccion_l);
                    }

                    foreach (ConceptoValorAdicionalGuia objConcepto in arrConceptosAdicionales_l)
                    {
                        objConcepto.Oficina = objOficina_l.Codigo;
                        objConcepto.ConsecutivoGuia = (string)pGuia["CONGUI"];
                        objConcepto.AdicionarConceptoAdicional(objTransaccion_l);
                    }
                }

                // Commit comes before the email so a mail goes out only for a change that is
                // already stored; after Commit the transaction's Connection property becomes null.
                objTransaccion_l.Commit();

                // The state read at the top into dstGuia is compared with the new CODEST through
                // object.Equals on boxed values: boxed 3 against boxed 3 is equal and sends
                // nothing, 3 against 7 sends; Int32 3 against Int64 3 counts as different. The key
                // joins office and consecutive, so "A01" and "77" give "A0177".
                if (!Equals(dstGuia.Tables[0].Rows[0]["CODEST"], pGuia["CODEST"]))
                    EmailEstados.EnviarEmail(pGuia["CODOFI"].ToString() + pGuia["CONGUI"].ToString(), Convert.ToInt32(pGuia["CODCLI"]), 1, Convert.ToInt32(pGuia["CODEST"]), Convert.ToDateTime(pGuia["FECREGGUI"]));
                // Closed here on success; the catch closes it on the failure path.
                objConexion_l.Close();
            }
            catch (Exception excepcion_l)
            {
                // Rollback runs only while the transaction still has a connection: a failure
                // before Commit rolls back, while one after it, such as Rows[0] finding no stored
                // row or the email throwing, finds Connection null and leaves the committed data
                // in place.
                if (objTransaccion_l.Connection != null)
                    objTransaccion_l.Rollback();
                objConexion_l.Close();
                // The exception reaches the caller only after the connection has been closed.
                throw excepcion_l;
            }
        }

        /// <summary>
        /// Obtiene las guías en estado prefactura incompleta por país destino en formato DataSet
        /// </summary>
        /// <returns>DataSet con las guías</returns>
        public static DataSet TraerPrefacturasIncompletas(string strPaisDestino)
        {
            // Reads guides by a three-character destination country code through
            // ENV_GETPREFACTURASIMCOMPLETASGUIAS; no Open or Close is called because Fill opens
            // the closed connection and closes it again.
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("ENV_GETPREFACTURASIMCOMPLETASGUIAS", objConexion_l);

            objComando_l.CommandType = CommandType.StoredProcedure;
            // 120 seconds in place of the ADO.NET default of 30; the adapter's SelectCommand is
            // this same command object.
            objComando_l.CommandTimeout = 120;

            SqlParameter objParametroCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objParametroCODPAIDES.Value = strPaisDestino;
            objComando_l.Parameters.Add(objParametroCODPAIDES);

            SqlDataAdapter objDataAdapter_l = new SqlDataAdapter(objComando_l);
            objDataAdapter_l.SelectCommand.CommandTimeout = 120;

            DataSet dstDatos_l = new DataSet();
            // Fill names the first result table ENV_GUIA; further result sets from the procedure
            // would be added as ENV_GUIA1, ENV_GUIA2 and so on.
            objDataAdapter_l.Fill(dstDatos_l, "ENV_GUIA");
            return dstDatos_l;
        }

        /// <summary>
        /// Obtiene los datos de la guía en formato DataSet
        /// </summary>
        /// <returns>DataSet con los datos de la guía</returns>
        public static DataSet TraerDatosGuia(string strPedido1)
        {
            // Same read pattern as above, keyed by one VarChar(20) value, @PEDIDO1, with the
            // result table named DATOSGUIA.
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("set_DATOS_GUIA", objConexion_l);

            objComando_l.CommandType = CommandType.StoredProcedure;
            objComando_l.CommandTimeout = 120;

            SqlParameter objParametroCODPAIDES = new SqlParameter("@PEDIDO1", SqlDbType.VarChar, 20);
            objParametroCODPAIDES.Value = strPedido1;
            objComando_l.Parameters.Add(objParametroCODPAIDES);

            SqlDataAdapter objDataAdapter_l = new SqlDataAdapter(objComando_l);
            objDataAdapter_l.SelectCommand.CommandTimeout = 120;

            DataSet dstDatos_l = new DataSet();
            objDataAdapter_l.Fill(dstDatos_l, "DATOSGUIA");
            return dstDatos_l;
        }


        /// <summary>
        /// Obtiene las guías en estado prefactura incompleta por país destino en formato DataSet
        /// </summary>
        /// <returns>DataSet con las guías</returns>
        public static DataSet TraerPrefacturasIncompletasFuera(string strPaisDestino)
        {
            // Same parameter, timeout and table name as TraerPrefacturasIncompletas, but calls
            // ENV_GETPREFACTURASIMCOMPLETASGUIASFUERA.
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("ENV_GETPREFACTURASIMCOMPLETASGUIASFUERA", objConexion_l);

            objComando_l.CommandType = CommandType.StoredProcedure;
            objComando_l.CommandTimeout = 120;

            SqlParameter objParametroCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objParametroCODPAIDES.Value = strPaisDestino;
            objComando_l.Parameters.Add(objParametroCODPAIDES);

            SqlDataAdapter objDataAdapter_l = new SqlDataAdapter(objComando_l);
            objDataAdapter_l.SelectCommand.CommandTimeout = 120;

            DataSet dstDatos_l = new DataSet();
            objDataAdapter_l.Fill(dstDatos_l, "ENV_GUIA");
            return dstDatos_l;
        }

        /// <summary>
        /// Obtiene las guías en estado prefactura emitida para reimpresión por país destino
        /// </summary>
        /// <returns>DataSet con las guías</returns>
        public static DataSet TraerPrefacturasImpresion(string strPaisDestino, string[] strCodigoGuia, string strNumPrefactura, string FechaInicial, string FechaFinal, string strIndicadorImpreso, string[] strIdentificacion, decimal decPorcentaje, bool bolCorporativo)
        {
            // Each optional filter becomes DBNull.Value when blank, so the procedure gets NULL for
            // any filter left empty; strNumPrefactura, FechaInicial and FechaFinal are trimmed
            // before the test and must not be null, or Trim throws NullReferenceException.
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("ENV_GETPREFACTURASIMPRESION", objConexion_l);

            objComando_l.CommandType = CommandType.StoredProcedure;
            // 90 seconds here, against 120 in the incomplete-prefactura reads and the default 30
            // in TraerPrefacturasFormato.
            objComando_l.CommandTimeout = 90;

            SqlParameter objParametroCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objParametroCODPAIDES.Value = strPaisDestino;
            objComando_l.Parameters.Add(objParametroCODPAIDES);

            // Guide codes go as one quoted, comma-separated text of up to 2000 characters; a null
            // or empty array, or one whose joined text is empty, sends NULL. For example ["A1",
            // "B2"] is sent as 'A1','B2'.
            SqlParameter objParametroGuia = new SqlParameter("@CODGUI", SqlDbType.VarChar, 2000);
            if (strCodigoGuia == null || strCodigoGuia.Length == 0)
                objParametroGuia.Value = System.DBNull.Value;
            else
            {
                string cad = UnirValoresLista(strCodigoGuia);
                if (cad != string.Empty)
                {
                    // The outer quotes finish the list UnirValoresLista started: its output
                    // A1','B2 becomes 'A1','B2'.
                    cad = "'" + cad + "'";
                    objParametroGuia.Value = cad;
                }
                else
                    objParametroGuia.Value = System.DBNull.Value;
            }
            objComando_l.Parameters.Add(objParametroGuia);

            SqlParameter objParametroPREFAC = new SqlParameter("@NUMPREFAC", SqlDbType.VarChar, 20);
            if (strNumPrefactura.Trim() == string.Empty)
                objParametroPREFAC.Value = System.DBNull.Value;
            else
                objParametroPREFAC.Value = strNumPrefactura;
            objComando_l.Parameters.Add(objParametroPREFAC);

            SqlParameter objParametroFechaInicial = new SqlParameter("@FECENVINI", SqlDbType.DateTime);
            // The date strings go to DateTime parameters unparsed; the provider converts them when
            // the command runs, so a text that cannot be read as a date fails at Fill rather than
            // here.
            if (FechaInicial.Trim() == string.Empty)
                objParametroFechaInicial.Value = System.DBNull.Value;
            else
                objParametroFechaInicial.Value = FechaInicial;
            objComando_l.Parameters.Add(objParametroFechaInicial);

            SqlParameter objParametroFechaFinal = new SqlParameter("@FECENVFIN", SqlDbType.DateTime);
            if (FechaFinal.Trim() == string.Empty)
                objParametroFechaFinal.Value = System.DBNull.Value;
            else
                objParametroFechaFinal.Value = FechaFinal;
            objComando_l.Parameters.Add(objParametroFechaFinal);

            // strIndicadorImpreso is sent as given, one character, with no blank-to-NULL handling.
            SqlParameter objParametroINDIMPPREFAC = new SqlParameter("@INDIMPPREFAC", SqlDbType.VarChar, 1);
            objParametroINDIMPPREFAC.Value = strIndicadorImpreso;
            objComando_l.Parameters.Add(objParametroINDIMPPREFAC);

            // The identification list follows the same quoting and NULL rules as the guide codes
            // above.
            SqlParameter objParametroIDE = new SqlParameter("@IDEDES", SqlDbType.VarChar, 2000);
            if (strIdentificacion == null || strIdentificacion.Length == 0)
                objParametroIDE.Value = System.DBNull.Value;
            else
            {
                string cad = UnirValoresLista(strIdentificacion);
                if (cad != string.Empty)
                {
                    cad = "'" + cad + "'";
                    objParametroIDE.Value = cad;
                }
                else
                    objParametroIDE.Value = System.DBNull.Value;
            }
            objComando_l.Parameters.Add(objParametroIDE);

            SqlParameter objParametroPORCENTAJE = new SqlParameter("@PORCENTAJE", SqlDbType.Decimal);
            objParametroPORCENTAJE.Value = decPorcentaje;
            objComando_l.Parameters.Add(objParametroPORCENTAJE);

            SqlParameter objParametroCORPORATIVO = new SqlParameter("@CORPORATIVO", SqlDbType.Bit);
            objParametroCORPORATIVO.Value = bolCorporativo;
            objComando_l.Parameters.Add(objParametroCORPORATIVO);

            SqlDataAdapter objDataAdapter_l = new SqlDataAdapter(objComando_l);

            DataSet dstDatos_l = new DataSet();
            objDataAdapter_l.Fill(dstDatos_l, "ENV_GUIA");
            // ENV_GUIA gets a composite key of CODOFI plus CONGUI, so callers can use Rows.Find
            // with both values; if the result holds two rows with the same pair, setting the key
            // throws.
            dstDatos_l.Tables["ENV_GUIA"].PrimaryKey = new DataColumn[] {
                                        dstDatos_l.Tables["ENV_GUIA"].Columns["CODOFI"], 
                                        dstDatos_l.Tables["ENV_GUIA"].Columns["CONGUI"]
                                        };
            return dstDatos_l;
        }

        /// <summary>
        /// Une los valores en una lista separada por comillas, duplicando las comillas internas
        /// </summary>
        private static string UnirValoresLista(string[] arrValores_p)
        {
            // Each value has its single quotes doubled, so O'B becomes O''B, and the values are
            // joined with ',' between them: A1 and O'B give A1','O''B, with no outer quotes. A
            // null entry stays null and String.Join writes it as empty text, so [null] yields an
            // empty string and the callers send NULL, while two empty strings yield ',' and are
            // sent.
            string[] arrValoresLista_l = new string[arrValores_p.Length];
            for (int i = 0; i < arrValores_p.Length; i++)
                arrValoresLista_l[i] = arrValores_p[i] == null ? null : arrValores_p[i].Replace("'", "''");
            return String.Join("','", arrValoresLista_l);
        }

        #region TraerPrefacturasFormato
        /// <summary>
        /// Passes strcadGuias to the procedure unchanged, with no quoting or NULL handling, and
        /// leaves the command timeout at its default.
        /// </summary>
        public static DataSet TraerPrefacturasFormato(string strPaisDestino, string strcadGuias, decimal decPorcentaje)
        {
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("ENV_GETPREFACTURASFORMATOIMPRESION", objConexion_l);

            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametroCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objParametroCODPAIDES.Value = strPaisDestino;
            objComando_l.Parameters.Add(objParametroCODPAIDES);

            SqlParameter objParametroCADGUIAS = new SqlParameter("@CADGUIAS", SqlDbType.VarChar, 3000);
            objParametroCADGUIAS.Value = strcadGuias;
            objComando_l.Parameters.Add(objParametroCADGUIAS);

            SqlParameter objParametroPORCENTAJE = new SqlParameter("@PORCENTAJE", SqlDbType.Decimal);
            objParametroPORCENTAJE.Value = decPorcentaje;
            objComando_l.Parameters.Add(objParametroPORCENTAJE);

            SqlDataAdapter objDataAdapter_l = new SqlDataAdapter(objComando_l);

            DataSet dstDatos_l = new DataSet();
            objDataAdapter_l.Fill(dstDatos_l, "ENV_GUIA");
            return dstDatos_l;
        }
        #endregion

        /// <summary>
        /// Confirma la impresión de las prefacturas por país destino
        /// </summary>
        public static void ConfirmarImpresionPrefacturas(string strPaisDestino, string strCadPrefacturas)
        {
            // Opens, executes and closes its own connection without a transaction;
            // strCadPrefacturas is passed as given, up to 3000 characters.
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("ENV_CONFIRMARIMPRESIONPREFACTURAS", objConexion_l);

            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametroCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objParametroCODPAIDES.Value = strPaisDestino;
            objComando_l.Parameters.Add(objParametroCODPAIDES);

            SqlParameter objParametroNUMPREFAC = new SqlParameter("@CADPREFACTURAS", SqlDbType.VarChar, 3000);
            objParametroNUMPREFAC.Value = strCadPrefacturas;
            objComando_l.Parameters.Add(objParametroNUMPREFAC);

            objConexion_l.Open();
            objComando_l.ExecuteNonQuery();
            objConexion_l.Close();
        }

        /// <summary>
        /// Same pattern as ConfirmarImpresionPrefacturas, but takes only a string of guides, with
        /// no country.
        /// </summary>
        public static void ConfirmarImpresionPrefacturasGuias(string strCadGuias)
        {
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("ENV_CONFIRMARIMPRESIONPREFACTURASGUIA", objConexion_l);

            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametroCODPAIDES = new SqlParameter("@CADGUIAS", SqlDbType.VarChar, 3000);
            objParametroCODPAIDES.Value = strCadGuias;
            objComando_l.Parameters.Add(objParametroCODPAIDES);

            objConexion_l.Open();
            objComando_l.ExecuteNonQuery();
            objConexion_l.Close();
        }

        /// <summary>
        ///Se verifica si la guia ha sido facturada revisando todos sus pagos
        ///</summary>		
        private bool FacturadaGuia()
        {
            // Starts true, so a guide whose arrPagos_l is empty counts as invoiced.
            bool bolGuiaFacturada_l = true;

            foreach (Pago objPago in arrPagos_l)
            {
                // Once one payment is not invoiced the flag stays false and the rest are no longer
                // read; payments true, false, true give false after the second.
                if (bolGuiaFacturada_l)
                    bolGuiaFacturada_l = bolGuiaFacturada_l && objPago.Facturado;
            }

            return bolGuiaFacturada_l;
        }

        /// <summary>
        ///Almcena la relación entre una guia y su bolsa y actualiza el estado
        ///</summary>
        public static void EmbolsarGuia(SqlTransaction objTransaccion_p, string strOficinaGuia_p, string strConsecutivoGuia_p, string strOficinaBolsa_p, string strCodigoBolsa_p)
        {
            //Actualizar el estado mediante TSQL e insertar en el reporte de trazabilidad
            EstadoGuia objEstado = EstadoGuia.EstadoEmbolsada();
            // Runs on the caller's transaction and its connection, which must already be open;
            // nothing here commits or closes, so the caller decides whether the bagging is kept.
            SqlCommand objComando_l = new SqlCommand("ENV_EMBOLSARGUIA", objTransaccion_p.Connection);

            objComando_l.Transaction = objTransaccion_p;
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametroOficina = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroOficina.Value = strOficinaGuia_p;
            objComando_l.Parameters.Add(objParametroOficina);

            SqlParameter objParametroConsec = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
            objParametroConsec.Value = strConsecutivoGuia_p;
            objComando_l.Parameters.Add(objParametroConsec);

            SqlParameter objParametroOfiBol = new SqlParameter("@CODOFIBOL", SqlDbType.VarChar, 6);
            objParametroOfiBol.Value = strOficinaBolsa_p;
            objComando_l.Parameters.Add(objParametroOfiBol);

            SqlParameter objParametroBolsa = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            objParametroBolsa.Value = strCodigoBolsa_p;
            objComando_l.Parameters.Add(objParametroBolsa);

            // State code and name come from EstadoGuia.EstadoEmbolsada(), not from the caller, so
            // every guide passed here is written with that state.
            SqlParameter objParametroEstado = new SqlParameter("@CODEST", SqlDbType.Int);
            objParametroEstado.Value = objEstado.Codigo;
            objComando_l.Parameters.Add(objParametroEstado);

            SqlParameter objParametroNombreEstado = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
            objParametroNombreEstado.Value = objEstado.Nombre;
            objComando_l.Parameters.Add(objParametroNombreEstado);

            objComando_l.ExecuteNonQuery();
        }

        #endregion
    }
}
