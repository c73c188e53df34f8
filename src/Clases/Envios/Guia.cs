/*
 * Saves a shipping guide and runs related state changes in the point-of-sale database. Adicionar
 * builds the ENV_INSERTARGUIAAAP parameters from the guide's office, client, recipient, product
 * and amounts. Inside a transaction it gets a consecutive number from the office and runs the
 * insert. It then writes, in the same transaction, the bono, the first history state,
 * observations, payments, liquidation concepts, content, accounting entries, loyalty points and
 * security-code usage. It either joins a transaction passed in by the caller, who then commits or
 * rolls back, or opens its own connection and transaction and finishes them itself.
 * TransmitirPrincipal and ActualizarEstado each run one stored procedure inside a transaction, and
 * ActualizarEstado creates that transaction when given null and returns it by reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using System.Data;
using System.Data.SqlClient;

using BRIDEVEL.Componentes.BD;
using BraneTro.Clases.Administracion;
using BraneTro.Clases.Clientes;
using BraneTro.Clases.Envios.Destinatarios;
using BraneTro.Clases.Productos;
using System.Configuration;

using BraneTro.Utilidades;

using System.Drawing.Imaging;
using System.Drawing;


namespace BraneTro.Clases.Envios
{
    public partial class Guia
    {
        #region Metodos
        /// <summary>
        /// Función para adicionar una guia en la base de datos.
        /// </summary>
        public void Adicionar(SqlTransaction pSqlTransaction = null, Boolean eltevik = false, String pedido1ELTEVIK = "")
        {
            //validar si la guia aun no ha sido utilizada.
            if (ExisteGuiaManual(Pedido1) & !Pedido1.Equals(""))
            {
                // Both operands of & are evaluated, so ExisteGuiaManual queries the database even
                // when Pedido1 is empty. The exception is raised only when Pedido1 is non-empty
                // and an ENV_GUIA row already has it. This check runs before this method creates
                // any connection or transaction, so nothing has to be undone when it throws.
                throw new Exception( " GUIA MANUAL NO DISPONIBLE");
            }
            // Receives the value of liquidation concept 750 in the concept loops below and is
            // later multiplied by the PuntosPorUnidMoneda setting to give loyalty points. It stays
            // 0 when no concept 750 is present, so any points movement inserted then carries 0
            // points.
            double dblValorPuntos_l = 0;
            // Either a new connection owned by this call or the connection of the caller's
            // transaction. The guide command and every child insert below run on it.
            SqlConnection cnOffLine = null;
            SqlCommand scCOffLine;

            // A null transaction means this call owns the unit of work: it opens, commits or rolls
            // back, and closes its own connection. Otherwise the caller's connection must already
            // be open, and the caller decides whether to commit.
            if (pSqlTransaction == null)
            {
                //Se obtiene la conexion a la base de datos offline.
                BDAcceso objBDConexion = new BDAcceso();
                // The connection is only created here and is opened later, just before the
                // transaction begins, so a failure while parameters are built leaves no open
                // connection.
                cnOffLine = objBDConexion.GetConnectionPVentas();
            }
            else
                cnOffLine = pSqlTransaction.Connection;

            // This one command object is used twice: first for the guide insert stored procedure,
            // then, with its parameters cleared, for the bono INSERT.
            scCOffLine = new SqlCommand("ENV_INSERTARGUIAAAP", cnOffLine);
            scCOffLine.CommandType = CommandType.StoredProcedure;

            //se crean los parámetros del sp de almacenar la información general de la guia.
            SqlParameter pCODEST = new SqlParameter("@CODEST", System.Data.SqlDbType.Int);
            // Both the code and the name of the guide's current state are sent. The same
            // objEstadoGuia_l is later written to the history and stamped on each observation.
            pCODEST.Value = objEstadoGuia_l.Codigo;
            scCOffLine.Parameters.Add(pCODEST);

            SqlParameter pNOMEST = new SqlParameter("@NOMEST", System.Data.SqlDbType.VarChar, 100);
            pNOMEST.Value = objEstadoGuia_l.Nombre;
            scCOffLine.Parameters.Add(pNOMEST);

            // Origin office data: the office code plus country, department, city and regional
            // codes read from the office's related objects. objOficina_l and those objects must be
            // loaded before Adicionar is called.
            SqlParameter pCODOFI = new SqlParameter("@CODOFI", System.Data.SqlDbType.VarChar, 6);
            pCODOFI.Value = objOficina_l.Codigo;
            scCOffLine.Parameters.Add(pCODOFI);

            SqlParameter pCODPAI = new SqlParameter("@CODPAI", System.Data.SqlDbType.VarChar, 3);
            pCODPAI.Value = objOficina_l.Pais.Codigo;
            scCOffLine.Parameters.Add(pCODPAI);

            SqlParameter pCODDEP = new SqlParameter("@CODDEP", System.Data.SqlDbType.Int);
            pCODDEP.Value = objOficina_l.Ciudad.Departamento;
            scCOffLine.Parameters.Add(pCODDEP);

            SqlParameter pCODUSA = new SqlParameter("@CODUSUCREA", System.Data.SqlDbType.Int);
            pCODUSA.Value = UsuarioCrea;
            scCOffLine.Parameters.Add(pCODUSA);

            SqlParameter pCODCIU = new SqlParameter("@CODCIU", System.Data.SqlDbType.VarChar, 5);
            pCODCIU.Value = objOficina_l.Ciudad.Codigo;
            scCOffLine.Parameters.Add(pCODCIU);

            SqlParameter pCODREG = new SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 5);
            pCODREG.Value = objOficina_l.Regional.Codigo;
            scCOffLine.Parameters.Add(pCODREG);

            SqlParameter pFECREG = new SqlParameter("@FECREGGUI", System.Data.SqlDbType.DateTime);
            // The registration time comes from General.TraerHora for the office's country and is
            // kept in fecFechaRegistro_l. Its date part is reused for the points movements and as
            // the security-code usage date, so all records of one guide share it.
            fecFechaRegistro_l = General.TraerHora(objOficina_l.Pais.Codigo);
            pFECREG.Value = fecFechaRegistro_l;
            scCOffLine.Parameters.Add(pFECREG);

            // Sender (client) data. The department abbreviation is not read from the client; it
            // comes from a Departamento built from the client's department code.
            SqlParameter pAPECLI = new SqlParameter("@APECLI", System.Data.SqlDbType.VarChar, 50);
            pAPECLI.Value = objCliente_l.Apellido;
            scCOffLine.Parameters.Add(pAPECLI);

            SqlParameter pNOMCLI = new SqlParameter("@NOMCLI", System.Data.SqlDbType.VarChar, 50);
            pNOMCLI.Value = objCliente_l.Nombre;
            scCOffLine.Parameters.Add(pNOMCLI);

            SqlParameter pCODPAICLI = new SqlParameter("@CODPAICLI", System.Data.SqlDbType.VarChar, 3);
            pCODPAICLI.Value = objCliente_l.Ciudad.Pais;
            scCOffLine.Parameters.Add(pCODPAICLI);

            SqlParameter pCODCIUCLI = new SqlParameter("@CODCIUCLI", System.Data.SqlDbType.VarChar, 5);
            pCODCIUCLI.Value = objCliente_l.Ciudad.Codigo;
            scCOffLine.Parameters.Add(pCODCIUCLI);

            SqlParameter pCODDEPCLI = new SqlParameter("@CODDEPCLI", System.Data.SqlDbType.Int);
            pCODDEPCLI.Value = objCliente_l.Ciudad.Departamento;
            scCOffLine.Parameters.Add(pCODDEPCLI);

            SqlParameter pABRDEPCLI = new SqlParameter("@ABRDEPCLI", System.Data.SqlDbType.VarChar, 5);
            pABRDEPCLI.Value = new Departamento(objCliente_l.Ciudad.Departamento).Abreviatura;
            scCOffLine.Parameters.Add(pABRDEPCLI);

            SqlParameter pZIPCODDEPCLI = new SqlParameter("@ZIPCODCLI", System.Data.SqlDbType.VarChar, 10);
            pZIPCODDEPCLI.Value = objCliente_l.CodigoPostal;
            scCOffLine.Parameters.Add(pZIPCODDEPCLI);

            SqlParameter pDIRCLI = new SqlParameter("@DIRCLI", System.Data.SqlDbType.VarChar, 100);
            pDIRCLI.Value = objCliente_l.Direccion;
            scCOffLine.Parameters.Add(pDIRCLI);

            SqlParameter pTELCLI = new SqlParameter("@TELCLI", System.Data.SqlDbType.VarChar, 50);
            pTELCLI.Value = objCliente_l.Telefono;
            scCOffLine.Parameters.Add(pTELCLI);

            SqlParameter pINDCLICON = new SqlParameter("@INDCLICON", System.Data.SqlDbType.Bit);
            pINDCLICON.Value = objCliente_l.Conocido;
            scCOffLine.Parameters.Add(pINDCLICON);

            // Recipient data mirrors the client block with the same sizes and the same
            // Departamento lookup for the abbreviation.
            SqlParameter pAPEDES = new SqlParameter("@APEDES", System.Data.SqlDbType.VarChar, 50);
            pAPEDES.Value = objDestinatario_l.Apellido;
            scCOffLine.Parameters.Add(pAPEDES);

            SqlParameter pNOMDES = new SqlParameter("@NOMDES", System.Data.SqlDbType.VarChar, 50);
            pNOMDES.Value = objDestinatario_l.Nombre;
            scCOffLine.Parameters.Add(pNOMDES);

            SqlParameter pCODPAIDES = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            pCODPAIDES.Value = objDestinatario_l.Ciudad.Pais;
            scCOffLine.Parameters.Add(pCODPAIDES);

            SqlParameter pCODCIUDES = new SqlParameter("@CODCIUDES", System.Data.SqlDbType.VarChar, 5);
            pCODCIUDES.Value = objDestinatario_l.Ciudad.Codigo;
            scCOffLine.Parameters.Add(pCODCIUDES);

            SqlParameter pCODDEPDES = new SqlParameter("@CODDEPDES", System.Data.SqlDbType.Int);
            pCODDEPDES.Value = objDestinatario_l.Ciudad.Departamento;
            scCOffLine.Parameters.Add(pCODDEPDES);

            SqlParameter pABRDEPDES = new SqlParameter("@ABRDEPDES", System.Data.SqlDbType.VarChar, 5);
            pABRDEPDES.Value = new Departamento(objDestinatario_l.Ciudad.Departamento).Abreviatura;
            scCOffLine.Parameters.Add(pABRDEPDES);

            SqlParameter pZIPCODDEPDES = new SqlParameter("@ZIPCODDES", System.Data.SqlDbType.VarChar, 10);
            pZIPCODDEPDES.Value = objDestinatario_l.CodigoPostal;
            scCOffLine.Parameters.Add(pZIPCODDEPDES);

            SqlParameter pDIRDES = new SqlParameter("@DIRDES", System.Data.SqlDbType.VarChar, 100);
            pDIRDES.Value = objDestinatario_l.Direccion;
            scCOffLine.Parameters.Add(pDIRDES);

            SqlParameter pTELDES = new SqlParameter("@TELDES", System.Data.SqlDbType.VarChar, 50);
            pTELDES.Value = objDestinatario_l.Telefono;
            scCOffLine.Parameters.Add(pTELDES);

            // Content description and general observations each accept up to 1000 characters.
            SqlParameter pDESCON = new SqlParameter("@DESCON", System.Data.SqlDbType.VarChar, 1000);
            pDESCON.Value = strContenido_l;
            scCOffLine.Parameters.Add(pDESCON);

            // Only this parameter is marked IsNullable, and strObservaciones_l is assigned
            // unchanged.
            SqlParameter pOBSGEN = new SqlParameter("@OBSGEN", System.Data.SqlDbType.VarChar, 1000);
            pOBSGEN.IsNullable = true;
            pOBSGEN.Value = strObservaciones_l;
            scCOffLine.Parameters.Add(pOBSGEN);

            SqlParameter pINDENTDOM = new SqlParameter("@INDENTDOM", System.Data.SqlDbType.Bit);
            pINDENTDOM.Value = bolEntregaDomicilio_l;
            scCOffLine.Parameters.Add(pINDENTDOM);

            SqlParameter pINDACESEG = new SqlParameter("@INDACESEG", System.Data.SqlDbType.Bit);
            pINDACESEG.Value = bolAceptaPagoImpuestos_l;
            scCOffLine.Parameters.Add(pINDACESEG);

            // Declared value, insured value and weight are sent as floats. The same three values
            // are copied later onto each displayed liquidation concept.
            SqlParameter pVALDEC = new SqlParameter("@VALDEC", System.Data.SqlDbType.Float);
            pVALDEC.Value = dblValorDeclarado_l;
            scCOffLine.Parameters.Add(pVALDEC);

            SqlParameter pVALASE = new SqlParameter("@VALASE", System.Data.SqlDbType.Float);
            pVALASE.Value = dblValorAsegurado_l;
            scCOffLine.Parameters.Add(pVALASE);

            SqlParameter pPESPAQ = new SqlParameter("@PESPAQ", System.Data.SqlDbType.Float);
            pPESPAQ.Value = dblPeso_l;
            scCOffLine.Parameters.Add(pPESPAQ);

            SqlParameter pCODPRD = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            pCODPRD.Value = objProducto_l.Codigo;
            scCOffLine.Parameters.Add(pCODPRD);

            SqlParameter pNOMPRD = new SqlParameter("@NOMPRD", System.Data.SqlDbType.VarChar, 50);
            pNOMPRD.Value = objProducto_l.Nombre;
            scCOffLine.Parameters.Add(pNOMPRD);

            SqlParameter pCODTIPENV = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            pCODTIPENV.Value = objTipoEnvio_l.Codigo;
            scCOffLine.Parameters.Add(pCODTIPENV);

            SqlParameter pNOMTIPENV = new SqlParameter("@NOMTIPENV", System.Data.SqlDbType.VarChar, 50);
            pNOMTIPENV.Value = objTipoEnvio_l.Nombre;
            scCOffLine.Parameters.Add(pNOMTIPENV);

            // The total paid comes from dblValorTotal_l. It is separate from the individual
            // payments inserted later from arrPagos_l.
            SqlParameter pVALPAG = new SqlParameter("@VALPAG", System.Data.SqlDbType.Float);
            pVALPAG.Value = dblValorTotal_l;
            scCOffLine.Parameters.Add(pVALPAG);
            
            SqlParameter pCODUSU = new SqlParameter("@CODUSU", System.Data.SqlDbType.Int);
            pCODUSU.Value = intUsuario_l;
            scCOffLine.Parameters.Add(pCODUSU);

            // FacturadaGuia() is evaluated here, while parameters are built and before the
            // transaction or the consecutive exist.
            SqlParameter pINDFAC = new SqlParameter("@INDFAC", System.Data.SqlDbType.Bit);
            pINDFAC.Value = FacturadaGuia();
            scCOffLine.Parameters.Add(pINDFAC);

            // The recipient's company name is read from NombreCompania, and the sender's from the
            // client's NombreCompañia.
            SqlParameter pNOMBRE_COMPANIA = new SqlParameter("@NOMBRE_COMPANIADES", System.Data.SqlDbType.VarChar, 50);
            pNOMBRE_COMPANIA.Value = objDestinatario_l.NombreCompania;
            scCOffLine.Parameters.Add(pNOMBRE_COMPANIA);

            SqlParameter pNOMBRE_COMPANIAORI = new SqlParameter("@NOMBRE_COMPANIAORI", System.Data.SqlDbType.VarChar, 50);
            pNOMBRE_COMPANIAORI.Value = objCliente_l.NombreCompañia;
            scCOffLine.Parameters.Add(pNOMBRE_COMPANIAORI);

            SqlParameter pFRAGIL = new SqlParameter("@FRAGIL", System.Data.SqlDbType.Bit);
            pFRAGIL.Value = bolFragil_l;
            scCOffLine.Parameters.Add(pFRAGIL);

            SqlParameter pCOLLECT = new SqlParameter("@INDCOLLECT", System.Data.SqlDbType.Bit);            
            pCOLLECT.Value = bolCollect;
            scCOffLine.Parameters.Add(pCOLLECT);

            // The license is sent only when strLicenciaCliente differs from the empty string.
            // Otherwise the parameter is not added to the call.
            if (strLicenciaCliente != string.Empty)
            {
                SqlParameter pLICCONCLI = new SqlParameter("@LICCONCLI", System.Data.SqlDbType.VarChar, 20);
                pLICCONCLI.Value = strLicenciaCliente;
                scCOffLine.Parameters.Add(pLICCONCLI);
            }

            // Client and recipient identifications are sent as strings of up to 20 characters.
            SqlParameter pIDECLI = new SqlParameter("@IDECLI", System.Data.SqlDbType.VarChar, 20);
            pIDECLI.Value = objCliente_l.IdentificacionCliente;
            scCOffLine.Parameters.Add(pIDECLI);

            SqlParameter pIDEDES = new SqlParameter("@IDEDES", System.Data.SqlDbType.VarChar, 20);
            pIDEDES.Value = objDestinatario_l.Identificacion;
            scCOffLine.Parameters.Add(pIDEDES);

            SqlParameter pNUMPREFAC = new SqlParameter("@NUMPREFAC", System.Data.SqlDbType.VarChar, 20);
            // The pre-invoice number is always sent as DBNull on insert.
            pNUMPREFAC.Value = System.DBNull.Value;
            scCOffLine.Parameters.Add(pNUMPREFAC);

            SqlParameter pINDIMPPREFAC = new SqlParameter("@INDIMPPREFAC", System.Data.SqlDbType.Bit);
            pINDIMPPREFAC.Value = bolIndicadorImpresaPrefactura;
            scCOffLine.Parameters.Add(pINDIMPPREFAC);

            SqlParameter pINDFLYBOX = new SqlParameter("@INDFLYBOX", System.Data.SqlDbType.Bit);
            pINDFLYBOX.Value = bolFlybox;
            scCOffLine.Parameters.Add(pINDFLYBOX);

            // Real weight, volumetric weight and the width, length and height values are sent
            // separately from the PESPAQ weight.
            SqlParameter pPESREA = new SqlParameter("@PESREA", System.Data.SqlDbType.Float);
            pPESREA.Value = dblPesoReal;
            scCOffLine.Parameters.Add(pPESREA);

            SqlParameter pPESVOL = new SqlParameter("@PESVOL", System.Data.SqlDbType.Float);
            pPESVOL.Value = dblPesoVolumetrico;
            scCOffLine.Parameters.Add(pPESVOL);

            SqlParameter pPESANC = new SqlParameter("@PESANC", System.Data.SqlDbType.Float);
            pPESANC.Value = dblPesoAncho;
            scCOffLine.Parameters.Add(pPESANC);

            SqlParameter pPESLAR = new SqlParameter("@PESLAR", System.Data.SqlDbType.Float);
            pPESLAR.Value = dblPesoLargo;
            scCOffLine.Parameters.Add(pPESLAR);

            SqlParameter pPESALT = new SqlParameter("@PESALT", System.Data.SqlDbType.Float);
            pPESALT.Value = dblPesoAlto;
            scCOffLine.Parameters.Add(pPESALT);

            SqlParameter pINDCHECK = new SqlParameter("@INDCHECK", System.Data.SqlDbType.Bit);
            pINDCHECK.Value = bolIndicadorChequeo;
            scCOffLine.Parameters.Add(pINDCHECK);

            // The signature is sent as a Text parameter only when it is neither null nor empty.
            if (Firma != null)
                if (Firma != String.Empty)
                {
                    SqlParameter pFIRMA = new SqlParameter("@FIRMA", System.Data.SqlDbType.Text);
                    pFIRMA.Value = Firma;
                    scCOffLine.Parameters.Add(pFIRMA);
                }

            SqlParameter pINDCARMAN = new SqlParameter("@INDCARMAN", System.Data.SqlDbType.Bit);
            pINDCARMAN.Value = bolIndicadorCargoManejo;
            scCOffLine.Parameters.Add(pINDCARMAN);

            // sqlTransaction is the caller's transaction if one was passed, or a new one on the
            // freshly opened connection. Everything after this runs inside it, so the consecutive
            // update and all inserts succeed or fail together.
            SqlTransaction sqlTransaction = pSqlTransaction;
            if (pSqlTransaction == null)
            {
                //se abre la conexion y se crea un transacion para actualizar el consecutivo, adicionar y actualizar la información de la guía.
                cnOffLine.Open();
                sqlTransaction = cnOffLine.BeginTransaction();
            }

            try
            {
                // Reading the ManejaConsecutivoPedido setting and generating the consecutive both
                // happen inside the try. A missing setting (ToString on null throws) or a failed
                // consecutive update therefore takes the rollback path. GenerarConsecutivoGuia
                // returns an array: element 0 becomes CONGUI, and element 1 can supply PEDIDO1.
                bool bolManejaConsecutivoPedido = Convert.ToBoolean(ConfigurationManager.AppSettings["ManejaConsecutivoPedido"].ToString());

                //actualizar consecutivo de la guía
                string[] arrConseGuia = objOficina_l.GenerarConsecutivoGuia(sqlTransaction, bolManejaConsecutivoPedido);

                string strConsecutivoGuia;

                // The PEDIDO1 candidate is strPedido1_l if set; otherwise element 1 of the
                // consecutive array if non-empty; otherwise Oficina.Codigo followed by element 0.
                // Example: strPedido1_l empty, array {"57", ""} and office code "OF1" give
                // "OF157".
                string strConserPedido1;
                if (strPedido1_l != string.Empty)
                {
                    strConserPedido1 = strPedido1_l;
                }
                else
                {
                    if (arrConseGuia[1] != string.Empty)
                    {
                        strConserPedido1 = arrConseGuia[1];
                    }
                    else
                        strConserPedido1 = Oficina.Codigo + arrConseGuia[0];
                }
                //Validacion para ELTEVIK
                if (!String.IsNullOrWhiteSpace(pedido1ELTEVIK))
                {
                    SqlParameter pPEDIDO_1 = new System.Data.SqlClient.SqlParameter("@PEDIDO1", System.Data.SqlDbType.VarChar, 20);
                    pPEDIDO_1.Value = pedido1ELTEVIK;
                    scCOffLine.Parameters.Add(pPEDIDO_1);
                    strConsecutivoGuia = arrConseGuia[1];
                }
                else if (bolManejaConsecutivoPedido)
                {
                    SqlParameter pPEDIDO_1 = new System.Data.SqlClient.SqlParameter("@PEDIDO1", System.Data.SqlDbType.VarChar, 20);
                    pPEDIDO_1.Value = strConserPedido1;
                    scCOffLine.Parameters.Add(pPEDIDO_1);
                    strConsecutivoGuia = arrConseGuia[1];
                }
                else
                {
                    SqlParameter pPEDIDO_1 = new System.Data.SqlClient.SqlParameter("@PEDIDO1", System.Data.SqlDbType.VarChar, 20);
                    pPEDIDO_1.Value = strConserPedido1;
                    scCOffLine.Parameters.Add(pPEDIDO_1);
                    strConsecutivoGuia = strPedido1_l;
                }

                // PEDIDO2 is sent as stored, with no fallback.
                SqlParameter pPEDIDO_2 = new System.Data.SqlClient.SqlParameter("@PEDIDO2", System.Data.SqlDbType.VarChar, 20);
                pPEDIDO_2.Value = strPedido2_l;
                scCOffLine.Parameters.Add(pPEDIDO_2);

                // The planilla id is sent only when it is positive. A planilla of zero also allows
                // the points accrual further down.
                if (intPlanilla_l > 0)
                {
                    SqlParameter pPlanilla = new SqlParameter("@ID_MPLANILLA", System.Data.SqlDbType.Int);
                    pPlanilla.Value = intPlanilla_l;
                    scCOffLine.Parameters.Add(pPlanilla);
                }

                // Carta porte and its type are sent as strings of up to 20 characters.
                SqlParameter pCartaPorteQuaneno = new SqlParameter("@CartaPorte", System.Data.SqlDbType.VarChar,20);
                pCartaPorteQuaneno.Value = strCartaPorte;
                scCOffLine.Parameters.Add(pCartaPorteQuaneno);

                SqlParameter pTipoCartaPorteQuaneno = new SqlParameter("@TipoCartaPorte", System.Data.SqlDbType.VarChar, 20);
                pTipoCartaPorteQuaneno.Value = strTipoCartaPorte;
                scCOffLine.Parameters.Add(pTipoCartaPorteQuaneno);

                // This second recipient postal value comes from StrCodigoPostal (up to 50
                // characters), separate from the CodigoPostal sent as @ZIPCODDES.
                SqlParameter pZIPCOD = new SqlParameter("@ZIPCOD", System.Data.SqlDbType.VarChar, 50);
                pZIPCOD.Value = objDestinatario_l.StrCodigoPostal;
                scCOffLine.Parameters.Add(pZIPCOD);

                SqlParameter pCODZONA = new SqlParameter("@CODZONA", System.Data.SqlDbType.VarChar, 50);
                pCODZONA.Value = objDestinatario_l.CodZona;
                scCOffLine.Parameters.Add(pCODZONA);

                // strImagen is decoded from Base64 here. An empty string gives an empty byte
                // array, while null or malformed text throws inside the try and rolls the
                // transaction back.
                SqlParameter pImg = new SqlParameter("@IMGWEB", System.Data.SqlDbType.Image);
                pImg.Value = Base64ToBytes(strImagen);
                scCOffLine.Parameters.Add(pImg);

                // The command must join the transaction before it executes. SqlCommand refuses to
                // run on a connection with a pending local transaction unless its Transaction
                // property is set.
                scCOffLine.Transaction = sqlTransaction;

                // The recipient gets the client's code before CodigoDestinatario is read for
                // @CODDES.
                objDestinatario_l.CodigoCliente = objCliente_l.Codigo;

                SqlParameter pCODDES = new System.Data.SqlClient.SqlParameter("@CODDES", System.Data.SqlDbType.VarChar, 50);
                pCODDES.Value = objDestinatario_l.CodigoDestinatario;
                scCOffLine.Parameters.Add(pCODDES);

                SqlParameter pCODCLI= new System.Data.SqlClient.SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
                pCODCLI.Value = objCliente_l.Codigo;
                scCOffLine.Parameters.Add(pCODCLI);

                // The QR value is the redirect produced by ResponseUrl.Redirect1 for the guide
                // report page. It carries the office code, element 0 of the consecutive as CONGUI,
                // the fixed PDF value "11_blank" and SENDEMAIL=1.
                SqlParameter pQR = new SqlParameter("@QR", SqlDbType.VarChar, 500);
                string CODOFI = objOficina_l.Codigo;
                string CONGUI = arrConseGuia[0];
                string SENDEMAIL = "1";
                string PDF = "11_blank";                

                pQR.Value = BRIDEVEL.Componentes.Utilidades.ResponseUrl.Redirect1(
                    "Redirect", string.Concat(
                        "rptFormatoGuiaOrigenCorp.aspx?CODOFI=", CODOFI,
                        "&CONGUI=", CONGUI,
                        "&PDF=", PDF,
                        "&SENDEMAIL=", SENDEMAIL                                                     ),
                    true, 0);
                scCOffLine.Parameters.Add(pQR);

                // pCONGUI is created now but added after the quantity parameter. Its value,
                // element 0 of the consecutive array, becomes strConsecutivo_l, the key that links
                // every child record below to this guide.
                SqlParameter pCONGUI = new SqlParameter("@CONGUI", System.Data.SqlDbType.VarChar, 50);
                pCONGUI.Value = arrConseGuia[0];

                // Quantity defaults to 1: any intCantidad of 0 or below, for example -2, is sent
                // as 1.
                if (intCantidad > 0)
                {
                    SqlParameter pCantidad = new System.Data.SqlClient.SqlParameter("@CANTIDAD", System.Data.SqlDbType.Int);
                    pCantidad.Value = intCantidad;
                    scCOffLine.Parameters.Add(pCantidad);
                }
                else
                {
                    SqlParameter pCantidad = new System.Data.SqlClient.SqlParameter("@CANTIDAD", System.Data.SqlDbType.Int);
                    pCantidad.Value = 1;
                    scCOffLine.Parameters.Add(pCantidad);
                }

                strConsecutivo_l = pCONGUI.Value.ToString();
                scCOffLine.Parameters.Add(pCONGUI);

                // Runs the guide insert with all the parameters collected above in this one call.
                scCOffLine.ExecuteNonQuery();
                //Adicionar el bono
                if (strBono_l != string.Empty && strBono_l != null)
                {
                    // The bono is stored only when strBono_l is neither empty nor null. The same
                    // command, still bound to the transaction, is switched to plain text with new
                    // parameters, and a null office code is sent as an empty string.
                    scCOffLine.Parameters.Clear();
                    scCOffLine.CommandText = "INSERT INTO ENV_BONOS (CODOFI, CONGUI, BONO) VALUES (@CODOFI, @CONGUI, @BONO)";
                    scCOffLine.CommandType = CommandType.Text;
                    scCOffLine.Parameters.AddWithValue("@CODOFI", objOficina_l.Codigo ?? string.Empty);
                    scCOffLine.Parameters.AddWithValue("@CONGUI", strConsecutivo_l);
                    scCOffLine.Parameters.AddWithValue("@BONO", strBono_l);

                    scCOffLine.ExecuteNonQuery();
                }

                //se insertan el estado de la guia                    
                HistoricoGuia.AdicionarEstado(sqlTransaction, objOficina_l.Codigo, strConsecutivo_l, objEstadoGuia_l, this.objOficina_l.Pais.Codigo, this.objOficina_l.Ciudad.Codigo);

                //se insertan las observaciones
                foreach (ObservacionGuia objObservacion_ll in arrObservaciones_l)
                {
                    // Each observation is stamped with the office, consecutive, current state code
                    // and country so it belongs to the new guide, then inserted in the same
                    // transaction.
                    objObservacion_ll.Oficina = objOficina_l.Codigo;
                    objObservacion_ll.ConsecutivoGuia = strConsecutivo_l;
                    objObservacion_ll.Estado = objEstadoGuia_l.Codigo;
                    objObservacion_ll.Pais = objOficina_l.Pais.Codigo;
                    objObservacion_ll.AdicionarObservacion(sqlTransaction);
                }

                //se insertan los pagos
                foreach (Pago objPago_ in arrPagos_l)
                {
                    // Payments get the office, consecutive and country before they are inserted.
                    // An empty arrPagos_l writes nothing.
                    objPago_.Oficina = objOficina_l.Codigo;
                    objPago_.ConsecutivoGuia = strConsecutivo_l;
                    objPago_.Pais = objOficina_l.Pais.Codigo;
                    objPago_.AdicionarPago(sqlTransaction);
                }

                //se insertan los conceptos de liquidación de la guía.
                foreach (ConceptoLiquidacionGuia objConceptoLiquidacion_ll in arrConceptosLiquidacion_l)
                {
                    // Each liquidation concept is inserted. When its code is 750, its value is
                    // taken for the points calculation, and with several matches the last one
                    // wins.
                    objConceptoLiquidacion_ll.Oficina = objOficina_l.Codigo;
                    objConceptoLiquidacion_ll.ConsecutivoGuia = strConsecutivo_l;
                    objConceptoLiquidacion_ll.AdicionarConcepto(sqlTransaction);
                    if (objConceptoLiquidacion_ll.Concepto == 750)
                        dblValorPuntos_l = objConceptoLiquidacion_ll.Valor;
                }

                //se insertan los conceptos a mostrar en la liquidación de la guia.
                foreach (ConceptoLiquidacionGuia objConceptoLiquidacionMostrar_l in arrConceptosLiquidacionMostrar_l)
                {
                    // Displayed concepts also receive the guide's weight and its declared and
                    // insured values. A concept 750 here overwrites any value found in the
                    // previous loop: 20 from the first list and 25 here leaves 25.
                    objConceptoLiquidacionMostrar_l.Oficina = objOficina_l.Codigo;
                    objConceptoLiquidacionMostrar_l.ConsecutivoGuia = strConsecutivo_l;
                    objConceptoLiquidacionMostrar_l.Peso = dblPeso_l;
                    objConceptoLiquidacionMostrar_l.ValorDeclarado = dblValorDeclarado_l;
                    objConceptoLiquidacionMostrar_l.ValorAsegurado = dblValorAsegurado_l;
                    objConceptoLiquidacionMostrar_l.AdicionarConceptoMostrar(sqlTransaction);
                    if (objConceptoLiquidacionMostrar_l.Concepto == 750)
                        dblValorPuntos_l = objConceptoLiquidacionMostrar_l.Valor;
                }

                //Guardar Petalizados
                if(this.ContenidoGuia != null)
                {
                    // Content details are saved only when ContenidoGuia has been set.
                    this.ContenidoGuia.Oficina = objOficina_l.Codigo;
                    this.ContenidoGuia.Guia = strConsecutivo_l;
                    this.ContenidoGuia.Insertar(sqlTransaction);
                }


                //se hace la evaluación de los asientos.
                AsientosDocumento objAsientoDocumento_l = new AsientosDocumento(objOficina_l, 10);
                // An AsientosDocumento for the office (built with the argument 10) evaluates
                // accounting entries. It uses office parameters chosen by office, by a route from
                // the office's country to the recipient's country, and by product. The PRCCOMPES,
                // PRCCOMDOM, PRCCOSTAQ and PRCCOSDOM variables and the CODOFI, CONGUI and
                // INDENTDOM fields are its inputs.
                ParametrosOficina objParametroOficina_l = new ParametrosOficina(objOficina_l, new Ruta(objOficina_l.Pais.Codigo, objDestinatario_l.Ciudad.Pais), Producto);
                IDictionary htVariables_ll = new Hashtable();
                htVariables_ll.Add("PRCCOMPES", objParametroOficina_l.ComisionPeso);
                htVariables_ll.Add("PRCCOMDOM", objParametroOficina_l.ComisionDomicilio);
                htVariables_ll.Add("PRCCOSTAQ", objParametroOficina_l.CostoTaquilla);
                htVariables_ll.Add("PRCCOSDOM", objParametroOficina_l.CostoDomicilio);

                IDictionary htCampos_ll = new Hashtable();
                htCampos_ll.Add("CODOFI", objOficina_l.Codigo);
                htCampos_ll.Add("CONGUI", strConsecutivo_l);
                // Home delivery is passed as 1 or 0 rather than as a boolean.
                if (bolEntregaDomicilio_l)
                    htCampos_ll.Add("INDENTDOM", 1);
                else
                    htCampos_ll.Add("INDENTDOM", 0);

                objAsientoDocumento_l.EvaluarAsientos(htVariables_ll, htCampos_ll, sqlTransaction);

                // Each evaluated entry is copied into an AsientoContableGuia tied to this guide's
                // consecutive, with the vendor id taken from the entry's office account, and
                // inserted in the transaction.
                foreach (AsientoContable objAsiento_ll in objAsientoDocumento_l.Asientos.Values)
                {
                    AsientoContableGuia objAsientoGuia = new AsientoContableGuia();
                    objAsientoGuia.OficinaCuenta = objAsiento_ll.OficinaCuenta;
                    objAsientoGuia.VendorID = objAsiento_ll.OficinaCuenta.VendorID;
                    objAsientoGuia.ConsecutivoGuia = strConsecutivo_l;
                    objAsientoGuia.TipoCuenta = objAsiento_ll.TipoCuenta;
                    objAsientoGuia.Cuenta = objAsiento_ll.Cuenta;
                    objAsientoGuia.Descripcion = objAsiento_ll.Descripcion;
                    objAsientoGuia.DocumentoOrigen = objAsientoDocumento_l.DocumentoOrigen;
                    objAsientoGuia.NaturalezaAsiento = objAsiento_ll.NaturalezaAsiento;
                    objAsientoGuia.TipoDistribucion = objAsiento_ll.TipoDistribucion;
                    objAsientoGuia.Valor = objAsiento_ll.Valor;
                    objAsientoGuia.AdicionarAsciento(sqlTransaction);
                }

                //Actualiza los puntos

                if (intPlanilla_l == 0 && !eltevik)
                {

                    // Points accrue only for guides without a planilla and outside the ELTEVIK
                    // path. Points are the concept 750 value times PuntosPorUnidMoneda, converted
                    // with Convert.ToInt32, which rounds ties to even: value 25 and factor 0.5
                    // give 12.5, stored as 12. The movement is written only when the client has a
                    // birthday (not DateTime.MinValue), is not corporate, and the product
                    // parameters allow accrual.
                    double dblPuntosPorUnidMoneda_l = Convert.ToDouble(System.Configuration.ConfigurationSettings.AppSettings["PuntosPorUnidMoneda"]);
                    bool bolAcumulaPuntos_l = new ParametrosProducto(objOficina_l.Pais.Codigo, objDestinatario_l.Ciudad.Pais, objProducto_l.Codigo, objTipoEnvio_l.Codigo).AcumulaPuntos;
                    dblValorPuntos_l = dblValorPuntos_l * dblPuntosPorUnidMoneda_l;
                    if (objCliente_l.FechaCumpleanos != DateTime.MinValue && !objCliente_l.Corporativo && bolAcumulaPuntos_l)
                        MovimientoPuntos.InsertarMovimientoPuntos(sqlTransaction, objCliente_l.Codigo, fecFechaRegistro_l.Date, "G", "Envio guía Número : " + objOficina_l.Codigo + "-" + strConsecutivo_l, Convert.ToInt32(dblValorPuntos_l), objOficina_l.Codigo, strConsecutivo_l);
                }

                // A referring client receives the fixed PuntosReferidos amount with type "R",
                // whatever the planilla or ELTEVIK state. The birthday and corporate checks use
                // objClienteOriginal_l, not objCliente_l.
                if (objCliente_l.CodigoReferido > 0)
                {
                    if (objClienteOriginal_l.FechaCumpleanos != DateTime.MinValue && !objClienteOriginal_l.Corporativo)
                        MovimientoPuntos.InsertarMovimientoPuntos(sqlTransaction, objCliente_l.CodigoReferido, fecFechaRegistro_l.Date, "R", "Nuevo cliente referido : " + objCliente_l.Codigo.ToString(), Convert.ToInt32(System.Configuration.ConfigurationSettings.AppSettings["PuntosReferidos"]), objOficina_l.Codigo, strConsecutivo_l);
                }

                //Se valida si la guía fue cotizada usuando un código de seguridad.
                if (intCodigoSeguridad_l > 0)
                {
                    // When the quote used a security code, ENV_VALIDARCODIGOSEGURIDAD checks it
                    // for this user and client and answers through the 4-character @MSG output.
                    SqlCommand scVALIDARSEGURIDAD = new SqlCommand("ENV_VALIDARCODIGOSEGURIDAD", cnOffLine);
                    scVALIDARSEGURIDAD.CommandType = CommandType.StoredProcedure;
                    scVALIDARSEGURIDAD.Transaction = sqlTransaction;

                    SqlParameter pCODSEG = new System.Data.SqlClient.SqlParameter("@CODSEG", System.Data.SqlDbType.Int);
                    pCODSEG.Value = intCodigoSeguridad_l;
                    scVALIDARSEGURIDAD.Parameters.Add(pCODSEG);

                    SqlParameter pCODUSU_SG = new System.Data.SqlClient.SqlParameter("@CODUSU", System.Data.SqlDbType.Int);
                    pCODUSU_SG.Value = intUsuario_l;
                    scVALIDARSEGURIDAD.Parameters.Add(pCODUSU_SG);

                    SqlParameter pCOD_CLI_SG = new System.Data.SqlClient.SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
                    pCOD_CLI_SG.Value = objCliente_l.Codigo;
                    scVALIDARSEGURIDAD.Parameters.Add(pCOD_CLI_SG);

                    SqlParameter pMSG = new System.Data.SqlClient.SqlParameter("@MSG", System.Data.SqlDbType.VarChar, 4);
                    pMSG.Direction = ParameterDirection.Output;
                    scVALIDARSEGURIDAD.Parameters.Add(pMSG);

                    scVALIDARSEGURIDAD.ExecuteNonQuery();

                    // The codes "0004" and "0005" are thrown as the exception message. The catch
                    // below rolls back an owned transaction and rethrows with the same message, so
                    // callers can match these exact strings. Any other value lets the flow
                    // continue.
                    if (pMSG.Value.ToString() == "0004")
                        throw new Exception("0004");
                    else if (pMSG.Value.ToString() == "0005")
                        throw new Exception("0005");

                    // The code is then marked as used for this guide, with the registration date
                    // (time dropped), the user and this.Cliente's code.
                    SqlCommand scUPDATEGUIACODIGO = new SqlCommand("ENV_UPDATEGUIACODIGO", cnOffLine);
                    scUPDATEGUIACODIGO.CommandType = CommandType.StoredProcedure;
                    scUPDATEGUIACODIGO.Transaction = sqlTransaction;

                    SqlParameter pCODSEG_GU = new System.Data.SqlClient.SqlParameter("@CODSEG", System.Data.SqlDbType.Int);
                    pCODSEG_GU.Value = intCodigoSeguridad_l;
                    scUPDATEGUIACODIGO.Parameters.Add(pCODSEG_GU);

                    SqlParameter pCODOFI_GU = new System.Data.SqlClient.SqlParameter("@CODOFI", System.Data.SqlDbType.VarChar, 6);
                    pCODOFI_GU.Value = objOficina_l.Codigo;
                    scUPDATEGUIACODIGO.Parameters.Add(pCODOFI_GU);

                    SqlParameter pCONGUI_GU = new System.Data.SqlClient.SqlParameter("@CONGUI", System.Data.SqlDbType.VarChar, 50);
                    pCONGUI_GU.Value = strConsecutivo_l;
                    scUPDATEGUIACODIGO.Parameters.Add(pCONGUI_GU);

                    SqlParameter pFECUTILIZADO = new System.Data.SqlClient.SqlParameter("@FECUTILIZADO", System.Data.SqlDbType.DateTime);
                    pFECUTILIZADO.Value = fecFechaRegistro_l.Date;
                    scUPDATEGUIACODIGO.Parameters.Add(pFECUTILIZADO);

                    SqlParameter pINDUTILIZADO = new System.Data.SqlClient.SqlParameter("@INDUTILIZADO", System.Data.SqlDbType.Bit);
                    pINDUTILIZADO.Value = 1;
                    scUPDATEGUIACODIGO.Parameters.Add(pINDUTILIZADO);

                    SqlParameter pCODUSU_GU = new System.Data.SqlClient.SqlParameter("@CODUSU", System.Data.SqlDbType.Int);
                    pCODUSU_GU.Value = intUsuario_l;
                    scUPDATEGUIACODIGO.Parameters.Add(pCODUSU_GU);

                    SqlParameter pCODCLI_GU = new System.Data.SqlClient.SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
                    pCODCLI_GU.Value = this.Cliente.Codigo;
                    scUPDATEGUIACODIGO.Parameters.Add(pCODCLI_GU);

                    scUPDATEGUIACODIGO.ExecuteNonQuery();

                }

                //se hace el commit a la transacción
                if (pSqlTransaction == null)
                {
                    // Commit and close happen only for an owned transaction. With a caller's
                    // transaction, nothing is committed here.
                    sqlTransaction.Commit();
                    cnOffLine.Close();
                }
            }
            catch (Exception e1)
            {
                //se hace el rollback cuando ocurre una excepción
                if (pSqlTransaction == null)
                {
                    // Only an owned transaction is rolled back. A caller's transaction is left for
                    // the caller to roll back.
                    sqlTransaction.Rollback();
                    cnOffLine.Close();
                }
                // The error is rethrown as a plain Exception that carries only the message, so the
                // original exception type and stack trace do not reach the caller.
                throw new Exception(e1.Message);
            }

        }
        
        /// <summary>
        /// Runs ENV_TRANSMITIRGUIAPRINCIPAL for one guide and a destination office inside the given
        /// transaction. The transaction must be non-null with an open connection. This method
        /// neither commits nor closes anything.
        /// </summary>
        public static void TransmitirPrincipal(SqlTransaction objTransaccion_p, string strOficina_p, string strConsecutivo_p, string strOficinaDestino_p)
        {
            SqlCommand objComando_l = new SqlCommand("ENV_TRANSMITIRGUIAPRINCIPAL", objTransaccion_p.Connection);
            objComando_l.Transaction = objTransaccion_p;
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodOfi = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parCodOfi.Value = strOficina_p;
            objComando_l.Parameters.Add(parCodOfi);

            SqlParameter parConGui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            parConGui.Value = strConsecutivo_p;
            objComando_l.Parameters.Add(parConGui);

            SqlParameter parCodOfiDes = new SqlParameter("@CODOFIDES", SqlDbType.VarChar, 6);
            parCodOfiDes.Value = strOficinaDestino_p;
            objComando_l.Parameters.Add(parCodOfiDes);

            objComando_l.ExecuteNonQuery();
        }

        /// <summary>
        /// Cambia la guia al estado dado dentro de la transaccion; si la transaccion es nula abre una conexion nueva y la inicia.
        /// </summary>
        public static void ActualizarEstado(ref SqlTransaction objTransaccion_p, string strOficina_p, string strConsecutivo_p, Estados.EstadoGuia objEstado_p, string strLatitud_p, string strLongitud_p)
        {
            // With no transaction supplied, a new connection is opened, a transaction is begun and
            // written back through the ref parameter. The caller then owns it and must commit or
            // roll back and close the connection; this method does neither.
            if (objTransaccion_p == null)
            {
                BDAcceso objBDConexion = new BDAcceso();
                SqlConnection cnOffLine = objBDConexion.GetConnectionPVentas();
                cnOffLine.Open();
                objTransaccion_p = cnOffLine.BeginTransaction();
            }

            SqlCommand objComando_l = new SqlCommand("ENV_ACTUALIZARESTADOGUIA", objTransaccion_p.Connection);
            objComando_l.Transaction = objTransaccion_p;
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodOfi = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parCodOfi.Value = strOficina_p;
            objComando_l.Parameters.Add(parCodOfi);

            SqlParameter parConGui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
            parConGui.Value = strConsecutivo_p;
            objComando_l.Parameters.Add(parConGui);

            SqlParameter parCodEst = new SqlParameter("@CODEST", SqlDbType.Int);
            parCodEst.Value = objEstado_p.Codigo;
            objComando_l.Parameters.Add(parCodEst);

            SqlParameter parNomEst = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
            parNomEst.Value = objEstado_p.Nombre;
            objComando_l.Parameters.Add(parNomEst);

            // The state's Visible flag is sent as @INDVISCLI.
            SqlParameter parIndVisCli = new SqlParameter("@INDVISCLI", SqlDbType.Bit);
            parIndVisCli.Value = objEstado_p.Visible;
            objComando_l.Parameters.Add(parIndVisCli);

            // Coordinates are optional: null leaves the parameter out, while an empty string is
            // still sent.
            if (strLatitud_p != null)
            {
                SqlParameter parLatitud = new SqlParameter("@LATITUD", SqlDbType.VarChar, 50);
                parLatitud.Value = strLatitud_p;
                objComando_l.Parameters.Add(parLatitud);
            }

            if (strLongitud_p != null)
            {
                SqlParameter parLongitud = new SqlParameter("@LONGITUD", SqlDbType.VarChar, 50);
                parLongitud.Value = strLongitud_p;
                objComando_l.Parameters.Add(parLongitud);
            }

            objComando_l.ExecuteNonQuery();
        }

        /// <summary>
        /// Wraps Convert.FromBase64String: an empty string returns an empty array, null throws
        /// ArgumentNullException, and malformed input throws FormatException.
        /// </summary>
        private static byte[] Base64ToBytes(string base64String)
        {
            return Convert.FromBase64String(base64String);
        }

        /// <summary>
        /// Opens its own connection, outside any transaction used by Adicionar, and counts ENV_GUIA
        /// rows whose PEDIDO1 equals the given value. A null argument is searched as an empty
        /// string. Any count above zero, for example 2 duplicates, returns true.
        /// </summary>
        private static bool ExisteGuiaManual(string strGuiaManual)
        {
            BDAcceso objBDConexion = new BDAcceso();
            SqlConnection cnOffLine = objBDConexion.GetConnectionPVentas();
            cnOffLine.Open();
            string sql = "SELECT COUNT(*) FROM ENV_GUIA WHERE PEDIDO1 = @PEDIDO1";
            SqlCommand oCmd = new SqlCommand(sql, cnOffLine);
            oCmd.Parameters.AddWithValue("@PEDIDO1", strGuiaManual ?? string.Empty);
            // COUNT(*) comes back from SQL Server as an int, so the direct cast matches the scalar
            // type.
            int nCount = (int)oCmd.ExecuteScalar();
            cnOffLine.Close();
            if (nCount == 0)
            {
                return false;
            }
            else
                return true;

        }
        #endregion
    }
}
