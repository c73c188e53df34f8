/*
 * Saves and queries shipping guide records in the sales database through stored procedures, each
 * given typed SqlParameters. Actualizar copies a guide's fields from a DataRow into one update
 * command. Inside a single transaction it also saves the client, the payments, the observations
 * and, for readjusted guides, the settlement and additional-value concepts, all taken from
 * instance lists that must be filled before the call. After the commit it compares the stored
 * state with the new one and may send a state e-mail. The static methods load prefactura datasets,
 * confirm printing, or bag a guide inside a transaction the caller already holds.
 */
using System;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Clases.Clientes;
using BRIDEVEL.Clases.Administracion;
using BRIDEVEL.Clases.Envios.Estados;
using BRIDEVEL.Clases.SEU;
using System.Web;
using System.Web.Services;


namespace BRIDEVEL.Clases.Envios
{
    public partial class Guia
    {
        /// <summary>
        /// Saves the guide held in pGuia. Every column named below must exist in the row, or the
        /// indexer throws before any connection is opened. A DBNull value in a column is passed
        /// through as SQL NULL. Besides the row, it uses instance state: objCliente_l, arrPagos_l,
        /// arrObservaciones_l, arrConceptosLiquidacion_l, arrConceptosAdicionales_l and
        /// bolIndicadorCargoManejo. Setting pblnActualizarCliente to false skips only the client
        /// save; every other step still runs.
        /// </summary>
        public void Actualizar(System.Data.DataRow pGuia, bool pblnActualizarCliente=true)
        {
            // Reads the guide as it is stored now, before anything is written, keyed by the row's
            // office and consecutive. The state in this snapshot is compared with the new state
            // after the commit to decide whether an e-mail goes out. The read is not part of the
            // transaction opened below.
            DataSet dtsDatosGuiaOld = TraerDatosGuia(pGuia["CODOFI"].ToString(), pGuia["CONGUI"].ToString());

            // The update command is built in full before the connection opens, so a missing column
            // fails without touching the database.
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_ACTUALIZARGUIA", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;


            SqlParameter prmCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
            prmCODEST.Value = pGuia["CODEST"];
            objComando.Parameters.Add(prmCODEST);

            SqlParameter prmNOMEST = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
            prmNOMEST.Value = pGuia["NOMEST"];
            objComando.Parameters.Add(prmNOMEST);

            SqlParameter prmCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmCODOFI.Value = pGuia["CODOFI"];
            objComando.Parameters.Add(prmCODOFI);

            SqlParameter prmCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            prmCODPAI.Value = pGuia["CODPAI"];
            objComando.Parameters.Add(prmCODPAI);

            SqlParameter prmCODDEP = new SqlParameter("@CODDEP", SqlDbType.Int);
            prmCODDEP.Value = pGuia["CODDEP"];
            objComando.Parameters.Add(prmCODDEP);

            SqlParameter prmCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            prmCODCIU.Value = pGuia["CODCIU"];
            objComando.Parameters.Add(prmCODCIU);

            SqlParameter prmCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            prmCODREG.Value = pGuia["CODREG"];
            objComando.Parameters.Add(prmCODREG);

            SqlParameter prmFECREGGUI = new SqlParameter("@FECREGGUI", SqlDbType.DateTime);
            prmFECREGGUI.Value = pGuia["FECREGGUI"];
            objComando.Parameters.Add(prmFECREGGUI);

            SqlParameter prmAPECLI = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
            prmAPECLI.Value = pGuia["APECLI"];
            objComando.Parameters.Add(prmAPECLI);

            SqlParameter prmNOMCLI = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
            prmNOMCLI.Value = pGuia["NOMCLI"];
            objComando.Parameters.Add(prmNOMCLI);

            SqlParameter prmCODPAICLI = new SqlParameter("@CODPAICLI", SqlDbType.VarChar, 3);
            prmCODPAICLI.Value = pGuia["CODPAICLI"];
            objComando.Parameters.Add(prmCODPAICLI);

            SqlParameter prmCODCIUCLI = new SqlParameter("@CODCIUCLI", SqlDbType.VarChar, 3);
            prmCODCIUCLI.Value = pGuia["CODCIUCLI"];
            objComando.Parameters.Add(prmCODCIUCLI);

            SqlParameter prmCODDEPCLI = new SqlParameter("@CODDEPCLI", SqlDbType.Int);
            prmCODDEPCLI.Value = pGuia["CODDEPCLI"];
            objComando.Parameters.Add(prmCODDEPCLI);

            SqlParameter prmABRDEPCLI = new SqlParameter("@ABRDEPCLI", SqlDbType.VarChar, 5);
            prmABRDEPCLI.Value = pGuia["ABRDEPCLI"];
            objComando.Parameters.Add(prmABRDEPCLI);

            SqlParameter prmZIPCODCLI = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
            prmZIPCODCLI.Value = pGuia["ZIPCODCLI"];
            objComando.Parameters.Add(prmZIPCODCLI);

            SqlParameter prmDIRCLI = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
            prmDIRCLI.Value = pGuia["DIRCLI"];
            objComando.Parameters.Add(prmDIRCLI);

            SqlParameter prmTELCLI = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
            prmTELCLI.Value = pGuia["TELCLI"];
            objComando.Parameters.Add(prmTELCLI);

            SqlParameter prmINDCLICON = new SqlParameter("@INDCLICON", SqlDbType.Bit);
            prmINDCLICON.Value = pGuia["INDCLICON"];
            objComando.Parameters.Add(prmINDCLICON);

            SqlParameter prmAPEDES = new SqlParameter("@APEDES", SqlDbType.VarChar, 50);
            prmAPEDES.Value = pGuia["APEDES"];
            objComando.Parameters.Add(prmAPEDES);

            SqlParameter prmNOMDES = new SqlParameter("@NOMDES", SqlDbType.VarChar, 50);
            prmNOMDES.Value = pGuia["NOMDES"];
            objComando.Parameters.Add(prmNOMDES);

            SqlParameter prmCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmCODPAIDES.Value = pGuia["CODPAIDES"];
            objComando.Parameters.Add(prmCODPAIDES);

            SqlParameter prmCODCIUDES = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            prmCODCIUDES.Value = pGuia["CODCIUDES"];
            objComando.Parameters.Add(prmCODCIUDES);

            SqlParameter prmCODDEPDES = new SqlParameter("@CODDEPDES", SqlDbType.Int);
            prmCODDEPDES.Value = pGuia["CODDEPDES"];
            objComando.Parameters.Add(prmCODDEPDES);

            SqlParameter prmABRDEPDES = new SqlParameter("@ABRDEPDES", SqlDbType.VarChar, 5);
            prmABRDEPDES.Value = pGuia["ABRDEPDES"];
            objComando.Parameters.Add(prmABRDEPDES);

            SqlParameter prmZIPCODDES = new SqlParameter("@ZIPCODDES", SqlDbType.VarChar, 10);
            prmZIPCODDES.Value = pGuia["ZIPCODDES"];
            objComando.Parameters.Add(prmZIPCODDES);

            SqlParameter prmDIRDES = new SqlParameter("@DIRDES", SqlDbType.VarChar, 100);
            prmDIRDES.Value = pGuia["DIRDES"];
            objComando.Parameters.Add(prmDIRDES);

            SqlParameter prmTELDES = new SqlParameter("@TELDES", SqlDbType.VarChar, 50);
            prmTELDES.Value = pGuia["TELDES"];
            objComando.Parameters.Add(prmTELDES);

            SqlParameter prmDESCON = new SqlParameter("@DESCON", SqlDbType.VarChar, 1000);
            prmDESCON.Value = pGuia["DESCON"];
            objComando.Parameters.Add(prmDESCON);

            SqlParameter prmOBSGEN = new SqlParameter("@OBSGEN", SqlDbType.VarChar, 1000);
            prmOBSGEN.IsNullable = true;
            prmOBSGEN.Value = pGuia["OBSGEN"];
            objComando.Parameters.Add(prmOBSGEN);

            SqlParameter prmINDENTDOM = new SqlParameter("@INDENTDOM", SqlDbType.Bit);
            prmINDENTDOM.Value = pGuia["INDENTDOM"];
            objComando.Parameters.Add(prmINDENTDOM);

            SqlParameter prmINDACESEG = new SqlParameter("@INDACESEG", SqlDbType.Bit);
            prmINDACESEG.Value = pGuia["INDACESEG"];
            objComando.Parameters.Add(prmINDACESEG);

            SqlParameter prmVALDEC = new SqlParameter("@VALDEC", SqlDbType.Float);
            prmVALDEC.Value = pGuia["VALDEC"];
            objComando.Parameters.Add(prmVALDEC);

            SqlParameter prmVALASE = new SqlParameter("@VALASE", SqlDbType.Float);
            prmVALASE.Value = pGuia["VALASE"];
            objComando.Parameters.Add(prmVALASE);

            SqlParameter prmPESPAQ = new SqlParameter("@PESPAQ", SqlDbType.Float);
            prmPESPAQ.Value = pGuia["PESPAQ"];
            objComando.Parameters.Add(prmPESPAQ);

            SqlParameter prmCODPRD = new SqlParameter("@CODPRD", SqlDbType.Int);
            prmCODPRD.Value = pGuia["CODPRD"];
            objComando.Parameters.Add(prmCODPRD);

            SqlParameter prmNOMPRD = new SqlParameter("@NOMPRD", SqlDbType.VarChar, 50);
            prmNOMPRD.Value = pGuia["NOMPRD"];
            objComando.Parameters.Add(prmNOMPRD);

            SqlParameter prmCODTIPENV = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            prmCODTIPENV.Value = pGuia["CODTIPENV"];
            objComando.Parameters.Add(prmCODTIPENV);

            SqlParameter prmNOMTIPENV = new SqlParameter("@NOMTIPENV", SqlDbType.VarChar, 50);
            prmNOMTIPENV.Value = pGuia["NOMTIPENV"];
            objComando.Parameters.Add(prmNOMTIPENV);

            SqlParameter prmVALPAG = new SqlParameter("@VALPAG", SqlDbType.Float);
            prmVALPAG.Value = pGuia["VALPAG"];
            objComando.Parameters.Add(prmVALPAG);

            SqlParameter prmCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int);
            prmCODUSU.Value = pGuia["CODUSU"];
            objComando.Parameters.Add(prmCODUSU);

            SqlParameter prmINDFAC = new SqlParameter("@INDFAC", SqlDbType.Bit);
            prmINDFAC.Value = pGuia["INDFAC"];
            objComando.Parameters.Add(prmINDFAC);

            SqlParameter prmNOMBRE_COMPANIADES = new SqlParameter("@NOMBRE_COMPANIADES", SqlDbType.VarChar, 50);
            prmNOMBRE_COMPANIADES.Value = pGuia["NOMBRE_COMPANIADES"];
            objComando.Parameters.Add(prmNOMBRE_COMPANIADES);

            SqlParameter prmNOMBRE_COMPANIAORI = new SqlParameter("@NOMBRE_COMPANIAORI", SqlDbType.VarChar, 50);
            prmNOMBRE_COMPANIAORI.Value = pGuia["NOMBRE_COMPANIAORI"];
            objComando.Parameters.Add(prmNOMBRE_COMPANIAORI);

            SqlParameter prmFRAGIL = new SqlParameter("@FRAGIL", SqlDbType.Bit);
            prmFRAGIL.Value = pGuia["FRAGIL"];
            objComando.Parameters.Add(prmFRAGIL);

            SqlParameter prmINDCOLLECT = new SqlParameter("@INDCOLLECT", SqlDbType.Bit);
            prmINDCOLLECT.Value = pGuia["INDCOLLECT"];
            objComando.Parameters.Add(prmINDCOLLECT);

            SqlParameter prmLICCONCLI = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
            prmLICCONCLI.Value = pGuia["LICCONCLI"];
            objComando.Parameters.Add(prmLICCONCLI);

            SqlParameter prmIDECLI = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
            prmIDECLI.Value = pGuia["IDECLI"];
            objComando.Parameters.Add(prmIDECLI);

            SqlParameter prmIDEDES = new SqlParameter("@IDEDES", SqlDbType.VarChar, 20);
            prmIDEDES.Value = pGuia["IDEDES"];
            objComando.Parameters.Add(prmIDEDES);

            SqlParameter prmNUMPREFAC = new SqlParameter("@NUMPREFAC", SqlDbType.VarChar, 20);
            prmNUMPREFAC.Value = pGuia["NUMPREFAC"];
            objComando.Parameters.Add(prmNUMPREFAC);

            SqlParameter prmINDIMPPREFAC = new SqlParameter("@INDIMPPREFAC", SqlDbType.Bit);
            prmINDIMPPREFAC.Value = pGuia["INDIMPPREFAC"];
            objComando.Parameters.Add(prmINDIMPPREFAC);

            SqlParameter prmINDFLYBOX = new SqlParameter("@INDFLYBOX", SqlDbType.Bit);
            prmINDFLYBOX.Value = pGuia["INDFLYBOX"];
            objComando.Parameters.Add(prmINDFLYBOX);

            SqlParameter prmPESREA = new SqlParameter("@PESREA", SqlDbType.Float);
            prmPESREA.Value = pGuia["PESREA"];
            objComando.Parameters.Add(prmPESREA);

            SqlParameter prmPESVOL = new SqlParameter("@PESVOL", SqlDbType.Float);
            prmPESVOL.Value = pGuia["PESVOL"];
            objComando.Parameters.Add(prmPESVOL);

            SqlParameter prmPESANC = new SqlParameter("@PESANC", SqlDbType.Float);
            prmPESANC.Value = pGuia["PESANC"];
            objComando.Parameters.Add(prmPESANC);

            SqlParameter prmPESLAR = new SqlParameter("@PESLAR", SqlDbType.Float);
            prmPESLAR.Value = pGuia["PESLAR"];
            objComando.Parameters.Add(prmPESLAR);

            SqlParameter prmPESALT = new SqlParameter("@PESALT", SqlDbType.Float);
            prmPESALT.Value = pGuia["PESALT"];
            objComando.Parameters.Add(prmPESALT);

            SqlParameter prmCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
            prmCODCLI.Value = pGuia["CODCLI"];
            objComando.Parameters.Add(prmCODCLI);

            SqlParameter prmCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            prmCONGUI.Value = pGuia["CONGUI"];
            objComando.Parameters.Add(prmCONGUI);

            SqlParameter prmINDCHECK = new SqlParameter("@INDCHECK", SqlDbType.Bit);
            prmINDCHECK.Value = pGuia["INDCHECK"];
            objComando.Parameters.Add(prmINDCHECK);

            SqlParameter prmINDCARMAN = new SqlParameter("@INDCARMAN", SqlDbType.Bit);
            // Unlike the other parameters, this flag comes from the instance field, not from the
            // row, so it must be set on the object before Actualizar runs.
            prmINDCARMAN.Value = bolIndicadorCargoManejo;
            objComando.Parameters.Add(prmINDCARMAN);

            SqlParameter prmINDREAJ = new SqlParameter("@INDREAJ", SqlDbType.Bit);
            prmINDREAJ.Value = pGuia["INDREAJ"];
            objComando.Parameters.Add(prmINDREAJ);


            // Only objComando and the observation and concept calls below are given
            // objTransaccion. The client and payment saves receive no transaction argument here.
            objConexion.Open();
            SqlTransaction objTransaccion = objConexion.BeginTransaction();
            objComando.Transaction = objTransaccion;
            try
            {
                if (pblnActualizarCliente)
                {
                    // Passes null rather than objTransaccion; the client save runs before the
                    // guide row is written.
                    objCliente_l.Actualizar(null);
                }

                // Rebuilds objOficina_l from the row's office code on every call. Its country is
                // then copied onto each payment, and its Codigo onto each concept. The cast needs
                // CODOFI to hold a string; a DBNull value throws InvalidCastException, which sends
                // control to the catch block.
                objOficina_l = new Oficina((string)pGuia["CODOFI"]);

                // Each payment gets the office's country code before it is saved. An empty
                // arrPagos_l simply skips this step.
                foreach (Pago objPago in arrPagos_l)
                {
                    objPago.Pais = objOficina_l.Pais.Codigo;
                    objPago.Actualizar();
                }

                // Writes the guide row itself. This happens after client and payments are saved
                // and before observations and concepts, which are stamped with the same office and
                // consecutive.
                objComando.ExecuteNonQuery();

                // Each pending observation is tied to this guide's office, consecutive, state and
                // country and inserted in the open transaction. The casts need CODEST to be a
                // boxed int and the other columns to be strings; DBNull in any of them throws.
                foreach (ObservacionGuia observacion in arrObservaciones_l)
                {
                    observacion.Oficina = (string)pGuia["CODOFI"];
                    observacion.ConsecutivoGuia = (string)pGuia["CONGUI"];
                    observacion.Estado = (int)pGuia["CODEST"];
                    observacion.Pais = (string)pGuia["CODPAI"];
                    observacion.AdicionarObservacion(objTransaccion);
                }


                // Concepts are inserted only when INDREAJ is true. When it is false, both concept
                // lists are ignored even if they hold items. Convert.ToBoolean throws on DBNull,
                // so the row must carry a real value here.
                if (Convert.ToBoolean(pGuia["INDREAJ"]))
                {
                    // Settlement concepts use the office code read from objOficina_l rather than
                    // the raw row value, together with the row's consecutive.
                    foreach (ConceptoLiquidacionGuia concepto in arrConceptosLiquidacion_l)
                    {
                        concepto.Oficina = objOficina_l.Codigo;
                        concepto.ConsecutivoGuia = (string)pGuia["CONGUI"];
                        concepto.AdicionarConcepto(objTransaccion);
                    }

                    // Additional-value concepts are stamped the same way as the settlement
                    // concepts and written in the same transaction.
                    foreach (ConceptoValorAdicionalGuia concepto in arrConceptosAdicionales_l)
                    {
                        concepto.Oficina = objOficina_l.Codigo;
                        concepto.ConsecutivoGuia = (string)pGuia["CONGUI"];
                        concepto.AdicionarConceptoAdicional(objTransaccion);
                    } 
                }
                    

                // After Commit the transaction's Connection becomes null. If anything below
                // throws, the catch block therefore skips Rollback and the committed data stays.
                objTransaccion.Commit();
                // object.Equals compares the boxed values. For example, a stored CODEST of 2 and a
                // new CODEST of 5 trigger the e-mail, while 5 and 5 of the same type do not.
                // Values of different boxed types, such as int and long, count as unequal. An
                // empty first table makes Rows[0] throw after the commit.
                if (!object.Equals(dtsDatosGuiaOld.Tables[0].Rows[0]["CODEST"], pGuia["CODEST"]))
	                {
                        // The guide key is the office code followed directly by the consecutive,
                        // with no separator. The client code, the new state and the registration
                        // date are read from the row.
                        EmailEstados.EnviarEmail(pGuia["CODOFI"].ToString() + pGuia["CONGUI"].ToString(), Convert.ToInt32(pGuia["CODCLI"]), 1, Convert.ToInt32(pGuia["CODEST"]), Convert.ToDateTime(pGuia["FECREGGUI"]), null); 
                }
                                    
                objConexion.Close();
            }
            catch (Exception ex)
            {
                // Rollback is attempted only while the transaction still has a connection. This is
                // true when the failure happened before Commit, not after it.
                if (objTransaccion.Connection != null)
                    objTransaccion.Rollback();
                objConexion.Close();
                // The connection is closed first, then the caller receives the exception that
                // stopped the save.
                throw ex;
            }

        }





        /// <summary>
        /// Loads guides with incomplete prefacturas for one destination country into a table named
        /// ENV_GUIA. Fill opens and closes the connection itself, so no explicit Open or Close is
        /// needed.
        /// </summary>
        public static DataSet TraerPrefacturasIncompletas(string strPaisDestino)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            // The timeout is set both here and on the adapter's SelectCommand. Both refer to the
            // same command object, so the value is 120 seconds either way.
            SqlCommand objComando = new SqlCommand("ENV_GETPREFACTURASIMCOMPLETASGUIAS", objConexion) {CommandType = CommandType.StoredProcedure,CommandTimeout=120 };

            SqlParameter prmCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmCODPAIDES.Value = strPaisDestino;
            objComando.Parameters.Add(prmCODPAIDES);

            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            objAdaptador.SelectCommand.CommandTimeout = 120;
            DataSet dtsPrefacturaIncompletas = new DataSet();

            objAdaptador.Fill(dtsPrefacturaIncompletas, "ENV_GUIA");

            return dtsPrefacturaIncompletas;
        }


        /// <summary>
        /// Loads a guide's data by a single order key of up to 20 characters into a table named
        /// DATOSGUIA. Actualizar reads the first table, first row, CODEST of a result built the
        /// same way.
        /// </summary>
        public static DataSet TraerDatosGuia(string strPedido1)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("set_DATOS_GUIA", objConexion) { CommandType = CommandType.StoredProcedure, CommandTimeout = 120 };

            SqlParameter prmPEDIDO1 = new SqlParameter("@PEDIDO1", SqlDbType.VarChar, 20);
            prmPEDIDO1.Value = strPedido1;
            objComando.Parameters.Add(prmPEDIDO1);

            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            objAdaptador.SelectCommand.CommandTimeout = 120;
            // The local name is shared with the prefactura loaders; the dataset holds the guide
            // data loaded above.
            DataSet dtsPrefacturaIncompletas = new DataSet();

            objAdaptador.Fill(dtsPrefacturaIncompletas, "DATOSGUIA");

            return dtsPrefacturaIncompletas;
        }

        /// <summary>
        /// Same shape as TraerPrefacturasIncompletas, with the same 120-second timeout and ENV_GUIA
        /// table name. Only the stored procedure called differs.
        /// </summary>
        public static DataSet TraerPrefacturasIncompletasFuera(string strPaisDestino)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETPREFACTURASIMCOMPLETASGUIASFUERA", objConexion) { CommandType = CommandType.StoredProcedure, CommandTimeout = 120 };

            SqlParameter prmCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmCODPAIDES.Value = strPaisDestino;
            objComando.Parameters.Add(prmCODPAIDES);

            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            objAdaptador.SelectCommand.CommandTimeout = 120;
            DataSet dtsPrefacturaIncompletas = new DataSet();

            objAdaptador.Fill(dtsPrefacturaIncompletas, "ENV_GUIA");

            return dtsPrefacturaIncompletas;
        }

        /// <summary>
        /// Loads prefacturas to print, filtered by destination country and by optional filters.
        /// Blank or empty filters are sent as NULL. strNumPrefactura, FechaInicial and FechaFinal
        /// must not be null, because Trim is called on them. strIndicadorImpreso, decPorcentaje and
        /// bolCorporativo are always passed as given.
        /// </summary>
        public static DataSet TraerPrefacturasImpresion(string strPaisDestino, string[] strCodigoGuia, string strNumPrefactura, string FechaInicial, string FechaFinal, string strIndicadorImpreso, string[] strIdentificacion, decimal decPorcentaje, bool bolCorporativo)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETPREFACTURASIMPRESION", objConexion) { CommandType = CommandType.StoredProcedure, CommandTimeout = 90 };

            SqlParameter prmCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmCODPAIDES.Value = strPaisDestino;
            objComando.Parameters.Add(prmCODPAIDES);

            SqlParameter prmCODIGOGUIA = new SqlParameter("@CODGUI", SqlDbType.VarChar, 2000);
            // A null or empty array sends NULL for the guide-code filter.
            if (strCodigoGuia == null || strCodigoGuia.Length == 0)
            {
                prmCODIGOGUIA.Value = DBNull.Value;
            }
            else
            {
                // Joins the codes into a quoted list. For example, {"A1","B2"} becomes A1','B2,
                // and after wrapping it is 'A1','B2'. A single empty string joins to "", which is
                // sent as NULL. Two empty strings join to "','" and are sent as '',''.
                string strValores = String.Join("','", strCodigoGuia);
                if (strValores != string.Empty)
                {
                    strValores = "'" + strValores + "'";
                    prmCODIGOGUIA.Value = strValores;
                }
                else
                {
                    prmCODIGOGUIA.Value = DBNull.Value;
                }
            } 
            objComando.Parameters.Add(prmCODIGOGUIA);

            SqlParameter prmNUMPREFACTURA = new SqlParameter("@NUMPREFAC", SqlDbType.VarChar, 20);
            // A number made only of spaces counts as blank and sends NULL.
            if (strNumPrefactura.Trim() == string.Empty)
            {
                prmNUMPREFACTURA.Value = DBNull.Value;
            }
            else
            {
                prmNUMPREFACTURA.Value = strNumPrefactura;
            }
            objComando.Parameters.Add(prmNUMPREFACTURA);

            // The date arrives as a string and is placed in a DateTime parameter. Its text is
            // converted only when the command runs, so a string that cannot be read as a date
            // fails inside Fill.
            SqlParameter prmFECENVINI = new SqlParameter("@FECENVINI", SqlDbType.DateTime);
            if (FechaInicial.Trim() == string.Empty)
            {
                prmFECENVINI.Value = DBNull.Value;
            }
            else
            {
                prmFECENVINI.Value = FechaInicial;
            }
            objComando.Parameters.Add(prmFECENVINI);

            // Same rule as the start date: blank text sends NULL, anything else is sent as given.
            SqlParameter prmFECENVFIN = new SqlParameter("@FECENVFIN", SqlDbType.DateTime);
            if (FechaFinal.Trim() == string.Empty)
            {
                prmFECENVFIN.Value = DBNull.Value;
            }
            else
            {
                prmFECENVFIN.Value = FechaFinal;
            }
            objComando.Parameters.Add(prmFECENVFIN);

            // Passed through unchanged, with no blank-to-NULL handling, in a one-character
            // parameter.
            SqlParameter prmINDIMPPREFAC = new SqlParameter("@INDIMPPREFAC", System.Data.SqlDbType.VarChar, 1);
            prmINDIMPPREFAC.Value = strIndicadorImpreso;
            objComando.Parameters.Add(prmINDIMPPREFAC);


            // Builds the destination identification filter the same way as the guide-code list:
            // null or empty gives NULL, otherwise a quoted list joined by ','.
            SqlParameter prmIDEDES = new SqlParameter("@IDEDES", SqlDbType.VarChar, 2000);
            if (strIdentificacion == null || strIdentificacion.Length == 0)
            {
                prmIDEDES.Value = DBNull.Value;
            }
            else
            {
                string strValores = String.Join("','", strIdentificacion);
                if (strValores != string.Empty)
                {
                    strValores = "'" + strValores + "'";
                    prmIDEDES.Value = strValores;
                }
                else
                {
                    prmIDEDES.Value = DBNull.Value;
                }
            }
            objComando.Parameters.Add(prmIDEDES);

            SqlParameter prmPORCENTAJE = new SqlParameter("@PORCENTAJE", SqlDbType.Decimal);
            prmPORCENTAJE.Value = decPorcentaje;
            objComando.Parameters.Add(prmPORCENTAJE);

            SqlParameter prmCORPORATIVO = new SqlParameter("@CORPORATIVO", SqlDbType.Bit);
            prmCORPORATIVO.Value = bolCorporativo;
            objComando.Parameters.Add(prmCORPORATIVO);



            // This command keeps its 90-second timeout set in the initializer, with no second
            // assignment on the adapter.
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet dtsPrefacturaIncompletas = new DataSet();

            objAdaptador.Fill(dtsPrefacturaIncompletas, "ENV_GUIA");

            // Keys the result on office plus consecutive, so callers can find a guide with
            // Rows.Find using both values. Setting the key throws if the result holds the same
            // pair twice or lacks either column.
            dtsPrefacturaIncompletas.Tables["ENV_GUIA"].PrimaryKey = new DataColumn[] { dtsPrefacturaIncompletas.Tables["ENV_GUIA"].Columns["CODOFI"], dtsPrefacturaIncompletas.Tables["ENV_GUIA"].Columns["CONGUI"] };


            return dtsPrefacturaIncompletas;
        }


        /// <summary>
        /// Loads prefactura data for the print format. strcadGuias is sent exactly as received, so
        /// the caller must build it in whatever form the procedure expects. No timeout is set, so
        /// the command default of 30 seconds applies.
        /// </summary>
        public static DataSet TraerPrefacturasFormato(string strPaisDestino, string strcadGuias, decimal decPorcentaje)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETPREFACTURASFORMATOIMPRESION", objConexion) { CommandType = CommandType.StoredProcedure };

            SqlParameter prmCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmCODPAIDES.Value = strPaisDestino;
            objComando.Parameters.Add(prmCODPAIDES);

            SqlParameter prmCADGUIAS = new SqlParameter("@CADGUIAS", SqlDbType.VarChar, 3000);
            prmCADGUIAS.Value = strcadGuias;
            objComando.Parameters.Add(prmCADGUIAS);

            SqlParameter prmPORCENTAJE = new SqlParameter("@PORCENTAJE", SqlDbType.Decimal);
            prmPORCENTAJE.Value = decPorcentaje;
            objComando.Parameters.Add(prmPORCENTAJE);

            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet dtsPrefacturaIncompletas = new DataSet();

            objAdaptador.Fill(dtsPrefacturaIncompletas, "ENV_GUIA");
            return dtsPrefacturaIncompletas;
        }

       

        /// <summary>
        /// Marks a set of prefacturas as printed for one destination country. The list string is
        /// passed through unchanged, and the number of affected rows is discarded. It runs on its
        /// own connection with no transaction.
        /// </summary>
        public static void ConfirmarImpresionPrefacturas(string strPaisDestino, string strCadPrefacturas)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_CONFIRMARIMPRESIONPREFACTURAS", objConexion) { CommandType = CommandType.StoredProcedure };

            SqlParameter prmCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmCODPAIDES.Value = strPaisDestino;
            objComando.Parameters.Add(prmCODPAIDES);

            SqlParameter prmCADPREFACTURAS = new SqlParameter("@CADPREFACTURAS", SqlDbType.VarChar, 3000);
            prmCADPREFACTURAS.Value = strCadPrefacturas;
            objComando.Parameters.Add(prmCADPREFACTURAS);

            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();

            
        }
        /// <summary>
        /// Confirms printing by guide list instead of prefactura list. Like the country-based
        /// version, it opens its own connection, runs the procedure once and closes.
        /// </summary>
        public static void ConfirmarImpresionPrefacturasGuias(string strCadGuias)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_CONFIRMARIMPRESIONPREFACTURASGUIA", objConexion) { CommandType = CommandType.StoredProcedure };

            SqlParameter prmCADGUIAS = new SqlParameter("@CADGUIAS", SqlDbType.VarChar, 3000);
            prmCADGUIAS.Value = strCadGuias;
            objComando.Parameters.Add(prmCADGUIAS);

            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();


        }

        /// <summary>
        /// Returns true only when every payment in arrPagos_l is invoiced. For example, payments
        /// flagged true, false, true give false. An empty list gives true. Once the flag turns
        /// false, the check skips Facturado on the remaining payments.
        /// </summary>
        bool FacturadaGuia()
        {

            bool bolFac_l=true;
            foreach (Pago objPago in arrPagos_l)
            {
                if (bolFac_l)
                {
                    bolFac_l = bolFac_l && objPago.Facturado;
                }
            }

            return bolFac_l;
        }

        /// <summary>
        /// Puts a guide into a bag and sets its state to the bagged state, within the caller's
        /// transaction. objTransaccion_p must be open with a live connection. Committing or rolling
        /// back is left to the caller.
        /// </summary>
        public static void EmbolsarGuia(SqlTransaction objTransaccion_p, string strOficinaGuia_p, string strConsecutivoGuia_p, string strOficinaBolsa_p, string strCodigoBolsa_p)
        {
            // The state code and name are both taken from this one object, so they always match
            // each other.
            EstadoGuia estado_l = EstadoGuia.EstadoEmbolsada();

            // Reuses the transaction's own connection, so no connection is opened or closed here.
            SqlCommand objCommando = new SqlCommand("ENV_EMBOLSARGUIA", objTransaccion_p.Connection);
            objCommando.Transaction = objTransaccion_p;
            objCommando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmCODOFI.Value = strOficinaGuia_p;
            objCommando.Parameters.Add(prmCODOFI);

            // The consecutive is declared with size 10 here, while Actualizar declares the same
            // procedure field as 50.
            SqlParameter prmCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
            prmCONGUI.Value = strConsecutivoGuia_p;
            objCommando.Parameters.Add(prmCONGUI);

            SqlParameter prmCODOFIBOL = new SqlParameter("@CODOFIBOL", SqlDbType.VarChar, 6);
            prmCODOFIBOL.Value = strOficinaBolsa_p;
            objCommando.Parameters.Add(prmCODOFIBOL);

            SqlParameter prmCODBOL = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            prmCODBOL.Value = strCodigoBolsa_p;
            objCommando.Parameters.Add(prmCODBOL);

            SqlParameter prmCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
            prmCODEST.Value = estado_l.Codigo;
            objCommando.Parameters.Add(prmCODEST);

            SqlParameter prmNOMEST = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
            prmNOMEST.Value = estado_l.Nombre;
            objCommando.Parameters.Add(prmNOMEST);


            // Any failure propagates unhandled to the caller, who decides whether to roll back the
            // shared transaction.
            objCommando.ExecuteNonQuery();

        }



    }
}
