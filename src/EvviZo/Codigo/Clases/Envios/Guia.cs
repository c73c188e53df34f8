/*
 * Saves a new shipping guide and all of its dependent records in one SQL Server transaction.
 * Adicionar first rejects the guide if ExisteGuiaManual finds its Pedido1 already stored. It then
 * binds the guide's fields to the ENV_INSERTARGUIAAAP procedure and gets a consecutive from the
 * office inside the transaction. Every later insert (bono, status history, observations, payments,
 * liquidation concepts, contents, accounting entries, points, security-code use) is keyed by that
 * office code and consecutive. The transaction is committed or rolled back here only when the
 * caller passed none; otherwise the caller owns it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Clases.Administracion;
using BRIDEVEL.Utilidades;

namespace BRIDEVEL.Clases.Envios
{
    public partial class Guia
    {
        /* Inserta guia 
        */
        public void Adicionar(SqlTransaction pSqlTransaction = null, bool eltevik=false, string pedido1ELTEVIK="")
        {
            //se verifica si existe la guia manual
            if (ExisteGuiaManual(Pedido1)==true)
            {
                // The lookup runs on its own connection before any transaction is opened, so a
                // duplicate Pedido1 stops the method before anything is written.
                throw new Exception(" GUIA MANUAL NO DISPONIBLE");
            }
            // Holds the liquidation value of concept 750, captured in the concept loops below; it
            // stays 0 when no such concept exists, which gives zero points later.
            double dblValorBase = 0;

            // With no caller transaction a fresh connection is taken and opened below; with one,
            // its connection is reused and is expected to be open already, since it is not opened
            // here.
            SqlConnection Connjohn = null;
            if (pSqlTransaction == null)
            {
                BRIDEVEL.Componentes.BD.BDAcceso objOperacionBaseDatos = new BRIDEVEL.Componentes.BD.BDAcceso();
                Connjohn = objOperacionBaseDatos.GetConnectionPVentas();
            }
            else
            {
                Connjohn = pSqlTransaction.Connection;
            }
            SqlCommand objSqlCommand = new SqlCommand("ENV_INSERTARGUIAAAP", Connjohn);

            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter objSqlParameter1 = new SqlParameter("@CODEST", SqlDbType.Int);
            objSqlParameter1.Value = objEstadoGuia_l.Codigo;
            objSqlCommand.Parameters.Add(objSqlParameter1);

            SqlParameter objSqlParameter2 = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
            objSqlParameter2.Value = objEstadoGuia_l.Nombre;
            objSqlCommand.Parameters.Add(objSqlParameter2);

            SqlParameter objSqlParameter3 = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objSqlParameter3.Value = objOficina_l.Codigo;
            objSqlCommand.Parameters.Add(objSqlParameter3);

            SqlParameter objSqlParameter4 = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objSqlParameter4.Value = objOficina_l.Pais.Codigo;
            objSqlCommand.Parameters.Add(objSqlParameter4);

            SqlParameter objSqlParameter5 = new SqlParameter("@CODDEP", SqlDbType.Int);
            objSqlParameter5.Value = objOficina_l.Ciudad.Departamento;
            objSqlCommand.Parameters.Add(objSqlParameter5);

            SqlParameter objSqlParameter6 = new SqlParameter("@CODUSUCREA", SqlDbType.Int);
            objSqlParameter6.Value = UsuarioCrea;
            objSqlCommand.Parameters.Add(objSqlParameter6);

            SqlParameter objSqlParameter8 = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
            objSqlParameter8.Value = objOficina_l.Ciudad.Codigo;
            objSqlCommand.Parameters.Add(objSqlParameter8);

            SqlParameter objSqlParameter9 = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            objSqlParameter9.Value = objOficina_l.Regional.Codigo;
            objSqlCommand.Parameters.Add(objSqlParameter9);

            SqlParameter objSqlParameter10 = new SqlParameter("@FECREGGUI", SqlDbType.DateTime);
            // se agrego la fecha y hora automatica del sisema
            objSqlParameter10.Value = General.TraerHora(objOficina_l.Pais.Codigo);
            objSqlCommand.Parameters.Add(objSqlParameter10);

            SqlParameter objSqlParameter11 = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
            objSqlParameter11.Value = objCliente_l.Apellido;
            objSqlCommand.Parameters.Add(objSqlParameter11);

            SqlParameter objSqlParameter12 = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
            objSqlParameter12.Value = objCliente_l.Nombre;
            objSqlCommand.Parameters.Add(objSqlParameter12);

            SqlParameter objSqlParameter13 = new SqlParameter("@CODPAICLI", SqlDbType.VarChar, 3);
            objSqlParameter13.Value = objCliente_l.Ciudad.Pais;
            objSqlCommand.Parameters.Add(objSqlParameter13);

            SqlParameter objSqlParameter14 = new SqlParameter("@CODCIUCLI", SqlDbType.VarChar, 5);
            objSqlParameter14.Value = objCliente_l.Ciudad.Codigo;
            objSqlCommand.Parameters.Add(objSqlParameter14);

            SqlParameter objSqlParameter15 = new SqlParameter("@CODDEPCLI", SqlDbType.Int);
            objSqlParameter15.Value = objCliente_l.Ciudad.Departamento;
            objSqlCommand.Parameters.Add(objSqlParameter15);

            SqlParameter objSqlParameter16 = new SqlParameter("@ABRDEPCLI", SqlDbType.VarChar, 5);
            objSqlParameter16.Value = new BRIDEVEL.Clases.Administracion.Departamento(objCliente_l.Ciudad.Departamento).Abreviatura;
            objSqlCommand.Parameters.Add(objSqlParameter16);

            SqlParameter objSqlParameter17 = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
            objSqlParameter17.Value = objCliente_l.CodigoPostal;
            objSqlCommand.Parameters.Add(objSqlParameter17);

            SqlParameter objSqlParameter18 = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
            objSqlParameter18.Value = objCliente_l.Direccion;
            objSqlCommand.Parameters.Add(objSqlParameter18);

            SqlParameter objSqlParameter19 = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
            objSqlParameter19.Value = objCliente_l.Telefono;
            objSqlCommand.Parameters.Add(objSqlParameter19);

            SqlParameter objSqlParameter20 = new SqlParameter("@INDCLICON", SqlDbType.Bit);
            objSqlParameter20.Value = objCliente_l.Conocido;
            objSqlCommand.Parameters.Add(objSqlParameter20);

            SqlParameter objSqlParameter21 = new SqlParameter("@APEDES", SqlDbType.VarChar, 50);
            objSqlParameter21.Value = objDestinatario_l.Apellido;
            objSqlCommand.Parameters.Add(objSqlParameter21);

            SqlParameter objSqlParameter22 = new SqlParameter("@NOMDES", SqlDbType.VarChar, 50);
            objSqlParameter22.Value = objDestinatario_l.Nombre;
            objSqlCommand.Parameters.Add(objSqlParameter22);

            SqlParameter objSqlParameter23 = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objSqlParameter23.Value = objDestinatario_l.Ciudad.Pais;
            objSqlCommand.Parameters.Add(objSqlParameter23);

            SqlParameter objSqlParameter24 = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 5);
            objSqlParameter24.Value = objDestinatario_l.Ciudad.Codigo;
            objSqlCommand.Parameters.Add(objSqlParameter24);

            SqlParameter objSqlParameter25 = new SqlParameter("@CODDEPDES", SqlDbType.Int);
            objSqlParameter25.Value = objDestinatario_l.Ciudad.Departamento;
            objSqlCommand.Parameters.Add(objSqlParameter25);

            SqlParameter objSqlParameter26 = new SqlParameter("@ABRDEPDES", SqlDbType.VarChar, 5);
            objSqlParameter26.Value = new BRIDEVEL.Clases.Administracion.Departamento(objDestinatario_l.Ciudad.Departamento).Abreviatura;
            objSqlCommand.Parameters.Add(objSqlParameter26);

            SqlParameter objSqlParameter27 = new SqlParameter("@ZIPCODDES", SqlDbType.VarChar, 10);
            objSqlParameter27.Value = objDestinatario_l.CodigoPostal;
            objSqlCommand.Parameters.Add(objSqlParameter27);

            SqlParameter objSqlParameter28 = new SqlParameter("@DIRDES", SqlDbType.VarChar, 100);
            objSqlParameter28.Value = objDestinatario_l.Direccion;
            objSqlCommand.Parameters.Add(objSqlParameter28);

            SqlParameter objSqlParameter29 = new SqlParameter("@TELDES", SqlDbType.VarChar, 50);
            objSqlParameter29.Value = objDestinatario_l.Telefono;
            objSqlCommand.Parameters.Add(objSqlParameter29);

            SqlParameter objSqlParameter30 = new SqlParameter("@DESCON", SqlDbType.VarChar, 1000);
            objSqlParameter30.Value = strContenido_l;
            objSqlCommand.Parameters.Add(objSqlParameter30);

            SqlParameter objSqlParameter31 = new SqlParameter("@OBSGEN", SqlDbType.VarChar, 1000);
            // Marked nullable so an observations value of DBNull can be passed through to the
            // procedure.
            objSqlParameter31.IsNullable = true;
            objSqlParameter31.Value = strObservaciones_l;
            objSqlCommand.Parameters.Add(objSqlParameter31);
            
            SqlParameter objSqlParameter31a = new SqlParameter("@INDENTDOM", SqlDbType.Bit);
            objSqlParameter31a.Value = this.bolEntregaDomicilio_l;
            objSqlCommand.Parameters.Add(objSqlParameter31a);

            SqlParameter objSqlParameter32 = new SqlParameter("@INDACESEG", SqlDbType.Bit);
            objSqlParameter32.Value = bolAceptaPagoImpuestos_l;
            objSqlCommand.Parameters.Add(objSqlParameter32);

            SqlParameter objSqlParameter33 = new SqlParameter("@VALDEC", SqlDbType.Float);
            objSqlParameter33.Value = dblValorDeclarado_l;
            objSqlCommand.Parameters.Add(objSqlParameter33);

            SqlParameter objSqlParameter34 = new SqlParameter("@VALASE", SqlDbType.Float);
            objSqlParameter34.Value = dblValorAsegurado_l;
            objSqlCommand.Parameters.Add(objSqlParameter34);

            SqlParameter objSqlParameter35 = new SqlParameter("@PESPAQ", SqlDbType.Float);
            objSqlParameter35.Value = dblPeso_l;
            objSqlCommand.Parameters.Add(objSqlParameter35);

            SqlParameter objSqlParameter36 = new SqlParameter("@CODPRD", SqlDbType.Int);
            objSqlParameter36.Value = objProducto_l.Codigo;
            objSqlCommand.Parameters.Add(objSqlParameter36);

            SqlParameter objSqlParameter37 = new SqlParameter("@NOMPRD", SqlDbType.VarChar, 50);
            objSqlParameter37.Value = objProducto_l.Nombre;
            objSqlCommand.Parameters.Add(objSqlParameter37);

            SqlParameter objSqlParameter38 = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            objSqlParameter38.Value = objTipoEnvio_l.Codigo;
            objSqlCommand.Parameters.Add(objSqlParameter38);

            SqlParameter objSqlParameter39 = new SqlParameter("@NOMTIPENV", SqlDbType.VarChar, 50);
            objSqlParameter39.Value = objTipoEnvio_l.Nombre;
            objSqlCommand.Parameters.Add(objSqlParameter39);

            SqlParameter objSqlParameter40 = new SqlParameter("@VALPAG", SqlDbType.Float);
            objSqlParameter40.Value = dblValorTotal_l;
            objSqlCommand.Parameters.Add(objSqlParameter40);

            SqlParameter objSqlParameter41 = new SqlParameter("@CODUSU", SqlDbType.Int);
            objSqlParameter41.Value = intUsuario_l;
            objSqlCommand.Parameters.Add(objSqlParameter41);

            SqlParameter objSqlParameter42 = new SqlParameter("@INDFAC", SqlDbType.Bit);
            // The invoiced flag is whatever FacturadaGuia returns at the time the parameters are
            // built, before the insert runs.
            objSqlParameter42.Value = FacturadaGuia();
            objSqlCommand.Parameters.Add(objSqlParameter42);

            SqlParameter objSqlParameter43 = new SqlParameter("@NOMBRE_COMPANIADES", SqlDbType.VarChar, 50);
            objSqlParameter43.Value = objDestinatario_l.NombreCompania;
            objSqlCommand.Parameters.Add(objSqlParameter43);

            SqlParameter objSqlParameter44 = new SqlParameter("@NOMBRE_COMPANIAORI", SqlDbType.VarChar, 50);
            objSqlParameter44.Value = objCliente_l.NombreCompañia;
            objSqlCommand.Parameters.Add(objSqlParameter44);

            SqlParameter objSqlParameter47 = new SqlParameter("@FRAGIL", SqlDbType.Bit);
            objSqlParameter47.Value = bolFragil_l;
            objSqlCommand.Parameters.Add(objSqlParameter47);

            SqlParameter objSqlParameter48 = new SqlParameter("@INDCOLLECT", SqlDbType.Bit);
            objSqlParameter48.Value = bolCollect;
            objSqlCommand.Parameters.Add(objSqlParameter48);

            // @LICCONCLI is added only when a licence is set; with an empty string the parameter
            // is left out of the procedure call entirely.
            if (strLicenciaCliente != string.Empty)
            {
                SqlParameter objSqlParameter45 = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
                objSqlParameter45.Value = strLicenciaCliente;
                objSqlCommand.Parameters.Add(objSqlParameter45);
            }
            SqlParameter objSqlParameter46 = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
            objSqlParameter46.Value = objCliente_l.IdentificacionCliente;
            objSqlCommand.Parameters.Add(objSqlParameter46);

            SqlParameter objSqlParameter49 = new SqlParameter("@IDEDES", SqlDbType.VarChar, 20);
            objSqlParameter49.Value = objDestinatario_l.Identificacion;
            objSqlCommand.Parameters.Add(objSqlParameter49);

            SqlParameter objSqlParameter50 = new SqlParameter("@NUMPREFAC", SqlDbType.VarChar, 20);
            // The prefactura number is always sent as SQL NULL when the guide is created.
            objSqlParameter50.Value = DBNull.Value;
            objSqlCommand.Parameters.Add(objSqlParameter50);

            SqlParameter objSqlParameter51 = new SqlParameter("@INDIMPPREFAC", SqlDbType.Bit);
            objSqlParameter51.Value = bolIndicadorImpresaPrefactura;
            objSqlCommand.Parameters.Add(objSqlParameter51);

            SqlParameter objSqlParameter52 = new SqlParameter("@INDFLYBOX", SqlDbType.Bit);
            objSqlParameter52.Value = bolFlybox;
            objSqlCommand.Parameters.Add(objSqlParameter52);

            SqlParameter objSqlParameter53 = new SqlParameter("@PESREA", SqlDbType.Float);
            objSqlParameter53.Value = dblPesoReal;
            objSqlCommand.Parameters.Add(objSqlParameter53);

            SqlParameter objSqlParameter54 = new SqlParameter("@PESVOL", SqlDbType.Float);
            objSqlParameter54.Value = dblPesoVolumetrico;
            objSqlCommand.Parameters.Add(objSqlParameter54);

            SqlParameter objSqlParameter55 = new SqlParameter("@PESANC", SqlDbType.Float);
            objSqlParameter55.Value = dblPesoAncho;
            objSqlCommand.Parameters.Add(objSqlParameter55);

            SqlParameter objSqlParameter56 = new SqlParameter("@PESLAR", SqlDbType.Float);
            objSqlParameter56.Value = dblPesoLargo;
            objSqlCommand.Parameters.Add(objSqlParameter56);

            SqlParameter objSqlParameter57 = new SqlParameter("@PESALT", SqlDbType.Float);
            objSqlParameter57.Value = dblPesoAlto;
            objSqlCommand.Parameters.Add(objSqlParameter57);

            SqlParameter objSqlParameter58 = new SqlParameter("@INDCHECK", SqlDbType.Bit);
            objSqlParameter58.Value = bolIndicadorChequeo;
            objSqlCommand.Parameters.Add(objSqlParameter58);

            // The signature goes as a Text parameter and only when it is neither null nor empty;
            // otherwise @FIRMA is not sent.
            if (Firma != null && Firma != string.Empty)
            {
                SqlParameter objSqlParameter59 = new SqlParameter("@FIRMA", SqlDbType.Text);
                objSqlParameter59.Value = Firma;
                objSqlCommand.Parameters.Add(objSqlParameter59);
            }

            SqlParameter objSqlParameter60 = new SqlParameter("@INDCARMAN", SqlDbType.Bit);
            objSqlParameter60.Value = bolIndicadorCargoManejo;
            objSqlCommand.Parameters.Add(objSqlParameter60);

            SqlTransaction objSqlTransaction = pSqlTransaction;
            if (pSqlTransaction == null)
            {
                Connjohn.Open();
                objSqlTransaction = Connjohn.BeginTransaction();
            }

            try
            {
                bool consecutivo;
                // Reads the ManejaConsecutivoPedido setting as a boolean; it is passed to the
                // office's consecutive generator. A missing or non-boolean value throws inside the
                // try, so an owned transaction is rolled back.
                consecutivo = System.Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["ManejaConsecutivoPedido"].ToString());

                // The consecutive is generated inside the transaction. Index 0 is the guide
                // consecutive used as CONGUI everywhere below; index 1 may carry a ready order
                // number.
                string[] strConsecutivos = objOficina_l.GenerarConsecutivoGuia(objSqlTransaction, consecutivo);
                string strPedido1;
                // Pedido1 comes from, in order: a value already set on the guide; index 1 of the
                // generated consecutives when non-empty; otherwise the office code followed by
                // index 0, e.g. office "OF1" and consecutive "500" give "OF1500".
                if (strPedido1_l != string.Empty)
                {
                    strPedido1 = strPedido1_l;
                }
                else
                {
                    if (strConsecutivos[1] != string.Empty)
                    {
                        strPedido1 = strConsecutivos[1];

                    }
                    else
                    {
                        strPedido1 = Oficina.Codigo + strConsecutivos[0];
                    }
                }
                // A non-blank pedido1ELTEVIK takes priority over the computed strPedido1;
                // otherwise strPedido1 is bound on both branches of the consecutivo setting.
                if (!String.IsNullOrWhiteSpace(pedido1ELTEVIK))
                {
                    SqlParameter objSqlParameter61 = new SqlParameter("@PEDIDO1", SqlDbType.VarChar, 20);
                    objSqlParameter61.Value = pedido1ELTEVIK;
                    objSqlCommand.Parameters.Add(objSqlParameter61);
                }
                else
                {
                    if (consecutivo)
                    {
                        SqlParameter objSqlParameter61 = new SqlParameter("@PEDIDO1", SqlDbType.VarChar, 20);
                        objSqlParameter61.Value = strPedido1;
                        objSqlCommand.Parameters.Add(objSqlParameter61);
                    }
                    else
                    {
                        SqlParameter objSqlParameter61 = new SqlParameter("@PEDIDO1", SqlDbType.VarChar, 20);
                        objSqlParameter61.Value = strPedido1;
                        objSqlCommand.Parameters.Add(objSqlParameter61);
                    }
                }

                SqlParameter objSqlParameter62 = new SqlParameter("@PEDIDO2", SqlDbType.VarChar, 20);
                objSqlParameter62.Value = strPedido2_l;
                objSqlCommand.Parameters.Add(objSqlParameter62);

                if (intPlanilla_l > 0)
                {
                SqlParameter objSqlParameter63 = new SqlParameter("@ID_MPLANILLA", SqlDbType.Int);
                objSqlParameter63.Value = intPlanilla_l;
                objSqlCommand.Parameters.Add(objSqlParameter63);
                }

                SqlParameter objSqlParameter64 = new SqlParameter("@CartaPorte", SqlDbType.VarChar, 20);
                objSqlParameter64.Value = strCartaPorte;
                objSqlCommand.Parameters.Add(objSqlParameter64);

                SqlParameter objSqlParameter65 = new SqlParameter("@TipoCartaPorte", SqlDbType.VarChar, 20);
                objSqlParameter65.Value = strTipoCartaPorte;
                objSqlCommand.Parameters.Add(objSqlParameter65);

                SqlParameter objSqlParameter66 = new SqlParameter("@ZIPCOD", SqlDbType.VarChar, 50);
                objSqlParameter66.Value = objDestinatario_l.StrCodigoPostal;
                objSqlCommand.Parameters.Add(objSqlParameter66);
                SqlParameter objSqlParameter67 = new SqlParameter("@CODZONA", SqlDbType.VarChar, 50);
                objSqlParameter67.Value = objDestinatario_l.CodZona;
                objSqlCommand.Parameters.Add(objSqlParameter67);

                SqlParameter objSqlParameter68 = new SqlParameter("@IMGWEB", SqlDbType.Image);
                // The image string is turned into bytes by Base64ToBytes before being stored in
                // the Image column.
                objSqlParameter68.Value = Base64ToBytes(strImagen);
                objSqlCommand.Parameters.Add(objSqlParameter68);


                // Attaching the transaction here, before ExecuteNonQuery, makes the guide insert
                // part of the same unit as every dependent insert that follows.
                objSqlCommand.Transaction = objSqlTransaction;

                // This changes the recipient object itself, copying the client code into it before
                // its recipient code is bound.
                objDestinatario_l.CodigoCliente = objCliente_l.Codigo;
                SqlParameter objSqlParameter18a = new SqlParameter("@CODDES", SqlDbType.VarChar,50);
                objSqlParameter18a.Value = objDestinatario_l.CodigoDestinatario;
                objSqlCommand.Parameters.Add(objSqlParameter18a);

                SqlParameter objSqlParameter19a = new SqlParameter("@CODCLI", SqlDbType.Int);
                objSqlParameter19a.Value = objCliente_l.Codigo;
                objSqlCommand.Parameters.Add(objSqlParameter19a);

                #region QR
                SqlParameter objSqlParameter70 = new SqlParameter("@QR", SqlDbType.VarChar,500);
                string CODOFI = objOficina_l.Codigo;
                string CONGUI = strConsecutivos[0];
                string PDF = "1";
                string IMP = "11_blank";
                // The URL points to the guide report with CODOFI and CONGUI set to the office and
                // the consecutive; as written, the PDF query value is "11_blank" and SENDEMAIL is
                // "1". Redirect1 turns it into the value stored in @QR.
                objSqlParameter70.Value = BRIDEVEL.Componentes.Utilidades.ResponseUrl.Redirect1("Redirect", "rptFormatoGuiaOrigenCorp.aspx?CODOFI="+CODOFI+"&CONGUI="+CONGUI+"&PDF="+IMP+"&SENDEMAIL="+PDF,true,0);
                objSqlCommand.Parameters.Add(objSqlParameter70);
                #endregion

                SqlParameter objSqlParameter71 = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                objSqlParameter71.Value = strConsecutivos[0];
                #region Insertar Cantidad
                //Cantidad de unidades
                if (intCantidad > 0)
                {
                    SqlParameter objSqlParameter72 = new SqlParameter("@CANTIDAD", SqlDbType.Int);
                    objSqlParameter72.Value = intCantidad;
                    objSqlCommand.Parameters.Add(objSqlParameter72);
                }
                else
                {
                    SqlParameter objSqlParameter72 = new SqlParameter("@CANTIDAD", SqlDbType.Int);
                    objSqlParameter72.Value = 1;
                    objSqlCommand.Parameters.Add(objSqlParameter72);
                }

                #endregion

                 // strConsecutivo_l is a field, so after a successful call it tells the caller
                 // which consecutive the guide received.
                 strConsecutivo_l = objSqlParameter71.Value.ToString();
                objSqlCommand.Parameters.Add(objSqlParameter71);
                // Inserts the guide row; any error here jumps to the catch, which rolls back an
                // owned transaction.
                objSqlCommand.ExecuteNonQuery();
                // A null bono fails the second test and an empty one fails the first, so only a
                // non-empty code reaches the insert.
                if (strBono_l != string.Empty && strBono_l != null)
                {
                    // Parameters are cleared and the command becomes plain text so the same
                    // command, still bound to the transaction, can insert the ENV_BONOS row.
                    objSqlCommand.Parameters.Clear();
                    objSqlCommand.CommandText =
                        "INSERT INTO ENV_BONOS " +
                        "(CODOFI, CONGUI, BONO) " +
                        "VALUES " +
                        "(@CODOFI, @CONGUI, @BONO)";
                    objSqlCommand.CommandType = CommandType.Text;

                    SqlParameter objSqlParameterBono1 = new SqlParameter("@CODOFI", SqlDbType.VarChar);
                    // A null office code is sent as an empty string rather than NULL; the
                    // consecutive gets the same treatment below.
                    objSqlParameterBono1.Value = (object)objOficina_l.Codigo ?? string.Empty;
                    objSqlCommand.Parameters.Add(objSqlParameterBono1);

                    SqlParameter objSqlParameterBono2 = new SqlParameter("@CONGUI", SqlDbType.VarChar);
                    objSqlParameterBono2.Value = (object)strConsecutivo_l ?? string.Empty;
                    objSqlCommand.Parameters.Add(objSqlParameterBono2);

                    SqlParameter objSqlParameterBono3 = new SqlParameter("@BONO", SqlDbType.VarChar);
                    objSqlParameterBono3.Value = strBono_l;
                    objSqlCommand.Parameters.Add(objSqlParameterBono3);

                    objSqlCommand.ExecuteNonQuery();

                }
                // Records the guide's initial status in the history, using the status object and
                // the office's country and city.
                HistoricoGuia.AdicionarEstado(objSqlTransaction, objOficina_l.Codigo, strConsecutivo_l, objEstadoGuia_l,
                    objOficina_l.Pais.Codigo, objOficina_l.Ciudad.Codigo);

                // Each observation is stamped with the office, consecutive, status and country of
                // this guide before being inserted in the transaction.
                foreach (ObservacionGuia objObservacionGuia in arrObservaciones_l)
                {
                    objObservacionGuia.Oficina = objOficina_l.Codigo;
                    objObservacionGuia.ConsecutivoGuia = strConsecutivo_l;
                    objObservacionGuia.Estado = objEstadoGuia_l.Codigo;
                    objObservacionGuia.Pais = objOficina_l.Pais.Codigo;
                    objObservacionGuia.AdicionarObservacion(objSqlTransaction);
                }
                // Payments are keyed to the guide the same way and inserted in the same
                // transaction, so a later failure removes them with the guide.
                foreach (Pago objPago in arrPagos_l)
                {
                    objPago.Oficina = objOficina_l.Codigo;
                    objPago.ConsecutivoGuia = strConsecutivo_l;
                    objPago.Pais = objOficina_l.Pais.Codigo;
                    objPago.AdicionarPago(objSqlTransaction);
                }
                // When more than one concept has code 750, the last one wins; the next loop runs
                // afterwards, so a 750 in the display list overrides one found here.
                foreach (ConceptoLiquidacionGuia objConceptoLiquidacionGuia in arrConceptosLiquidacion_l)
                {
                    objConceptoLiquidacionGuia.Oficina = objOficina_l.Codigo;
                    objConceptoLiquidacionGuia.ConsecutivoGuia = strConsecutivo_l;
                    objConceptoLiquidacionGuia.AdicionarConcepto(objSqlTransaction);
                    if (objConceptoLiquidacionGuia.Concepto == 750) //Hemos asumido a 750 como el valor base
                    {
                        dblValorBase = objConceptoLiquidacionGuia.Valor;
                    }
                }
                // Display concepts also receive the guide's weight, declared value and insured
                // value before insertion.
                foreach (ConceptoLiquidacionGuia objConceptoLiquidacionGuia in arrConceptosLiquidacionMostrar_l)
                {
                    objConceptoLiquidacionGuia.Oficina = objOficina_l.Codigo;
                    objConceptoLiquidacionGuia.ConsecutivoGuia = strConsecutivo_l;
                    objConceptoLiquidacionGuia.Peso = dblPeso_l;
                    objConceptoLiquidacionGuia.ValorDeclarado = dblValorDeclarado_l;
                    objConceptoLiquidacionGuia.ValorAsegurado = dblValorAsegurado_l;
                    objConceptoLiquidacionGuia.AdicionarConceptoMostrar(objSqlTransaction);
                    if (objConceptoLiquidacionGuia.Concepto == 750) //Hemos asumido a 750 como el valor base
                    {
                        dblValorBase = objConceptoLiquidacionGuia.Valor;
                    }
                }

                // The contents record is optional and only inserted when one is set.
                if (ContenidoGuia != null)
                {
                    ContenidoGuia.Oficina = objOficina_l.Codigo;
                    ContenidoGuia.Guia = strConsecutivo_l;
                    ContenidoGuia.Insertar(objSqlTransaction);
                }

                // Accounting entries are evaluated for this office with the fixed argument 10; the
                // route is built from the office country to the recipient's country.
                AsientosDocumento objAsientosDocumento = new AsientosDocumento(objOficina_l, 10);
                ParametrosOficina objParametrosOficina = new ParametrosOficina(
                    objOficina_l,
                    new Ruta(objOficina_l.Pais.Codigo, objDestinatario_l.Ciudad.Pais), Producto);

                // The two hashtables pass office commission and cost percentages and the guide's
                // key columns by name to EvaluarAsientos.
                System.Collections.IDictionary htValoresParametrosOficinaOrigen = new System.Collections.Hashtable();
                htValoresParametrosOficinaOrigen.Add("PRCCOMPES", objParametrosOficina.ComisionPeso);
                htValoresParametrosOficinaOrigen.Add("PRCCOMDOM", objParametrosOficina.ComisionDomicilio);
                htValoresParametrosOficinaOrigen.Add("PRCCOSTAQ", objParametrosOficina.CostoTaquilla);
                htValoresParametrosOficinaOrigen.Add("PRCCOSDOM", objParametrosOficina.CostoDomicilio);
                System.Collections.IDictionary htValoresDocumentoOrigen = new System.Collections.Hashtable();
                htValoresDocumentoOrigen.Add("CODOFI", objOficina_l.Codigo);
                htValoresDocumentoOrigen.Add("CONGUI", strConsecutivo_l);
                // The home-delivery flag is passed as 1 or 0 rather than as a bool.
                if (bolEntregaDomicilio_l)
                {
                    htValoresDocumentoOrigen.Add("INDENTDOM", 1);
                }
                else
                {
                    htValoresDocumentoOrigen.Add("INDENTDOM", 0);
                }
                objAsientosDocumento.EvaluarAsientos(htValoresParametrosOficinaOrigen, htValoresDocumentoOrigen,objSqlTransaction);

                // Every evaluated entry is copied into a guide-level accounting record keyed by
                // the consecutive and inserted in the transaction.
                foreach (AsientoContable objAsiento in objAsientosDocumento.Asientos.Values)
                {
                    AsientoContableGuia objAsientoContableGuia = new AsientoContableGuia();
                    objAsientoContableGuia.OficinaCuenta = objAsiento.OficinaCuenta;
                    objAsientoContableGuia.VendorID = objAsiento.OficinaCuenta.VendorID;
                    objAsientoContableGuia.ConsecutivoGuia = strConsecutivo_l;
                    objAsientoContableGuia.TipoCuenta = objAsiento.TipoCuenta;
                    objAsientoContableGuia.Cuenta = objAsiento.Cuenta;
                    objAsientoContableGuia.Descripcion = objAsiento.Descripcion;
                    objAsientoContableGuia.DocumentoOrigen = objAsientosDocumento.DocumentoOrigen;
                    objAsientoContableGuia.NaturalezaAsiento = objAsiento.NaturalezaAsiento;
                    objAsientoContableGuia.TipoDistribucion = objAsiento.TipoDistribucion;
                    objAsientoContableGuia.Valor = objAsiento.Valor;
                    objAsientoContableGuia.AdicionarAsciento(objSqlTransaction);
                }

                // Purchase points are only granted when the guide has no planilla and the call is
                // not flagged eltevik.
                if (intPlanilla_l == 0 && !eltevik)
                {
                    // Points per currency unit; a missing setting converts to 0, which makes the
                    // points 0.
                    double pntUnidMon = Convert.ToDouble(System.Configuration.ConfigurationSettings.AppSettings["PuntosPorUnidMoneda"]);
                    Productos.ParametrosProducto objParamProducto = new Productos.ParametrosProducto(objOficina_l.Pais.Codigo, objDestinatario_l.Ciudad.Pais,
                                                                                              objProducto_l.Codigo, objTipoEnvio_l.Codigo);
                    bool acumulaPuntos = objParamProducto.AcumulaPuntos;
                    // The base value becomes points by multiplication, then Convert.ToInt32 rounds
                    // half to even: a base of 12.25 at 2 points per unit gives 24.5, stored as 24.
                    dblValorBase = dblValorBase * pntUnidMon;
                    // Points are only written for clients with a birthday on record who are not
                    // corporate, and only when the product parameters for this route, product and
                    // shipping type allow accumulation.
                    if (objCliente_l.FechaCumpleanos != DateTime.MinValue && !objCliente_l.Corporativo && acumulaPuntos)
                    {
                        // The movement uses the registration date without its time and type "G",
                        // with the office and consecutive in its description.
                        Administracion.MovimientoPuntos.InsertarMovimientoPuntos(objSqlTransaction, objCliente_l.Codigo, fecFechaRegistro_l.Date,
                                    "G", "Envio guía Número : " + objOficina_l.Codigo + "-" + strConsecutivo_l, Convert.ToInt32(dblValorBase), objOficina_l.Codigo, strConsecutivo_l);
                    }
                }
                // Referral points go to the referring client and are checked against
                // objClienteOriginal_l, not the current client; this block runs whatever the
                // planilla or eltevik values are.
                if (objCliente_l.CodigoReferido > 0 && objClienteOriginal_l.FechaCumpleanos != DateTime.MinValue && !objClienteOriginal_l.Corporativo)
                {
                    Administracion.MovimientoPuntos.InsertarMovimientoPuntos(objSqlTransaction, objCliente_l.CodigoReferido, fecFechaRegistro_l.Date,
                        "R", "Nuevo cliente referido : " + objCliente_l.Codigo.ToString(), Convert.ToInt32(System.Configuration.ConfigurationSettings.AppSettings["PuntosReferidos"]),
                        objOficina_l.Codigo, strConsecutivo_l);
                }
                // A security code is only validated when positive, and this happens after the
                // guide rows are already written, so a rejection relies on rollback to undo them.
                if (intCodigoSeguridad_l > 0)
                {
                    SqlCommand objSqlCommandCS = new SqlCommand("ENV_VALIDARCODIGOSEGURIDAD",Connjohn);
                    objSqlCommandCS.CommandType = CommandType.StoredProcedure;
                    objSqlCommandCS.Transaction = objSqlTransaction;
                    //SE VALIDA EL CODIGO DE SEGURIDAD
                    SqlParameter objSqlParameterCS1 = new SqlParameter("@CODSEG", SqlDbType.Int);
                    objSqlParameterCS1.Value = intCodigoSeguridad_l;
                    objSqlCommandCS.Parameters.Add(objSqlParameterCS1);

                    SqlParameter objSqlParameterCS2 = new SqlParameter("@CODUSU", SqlDbType.Int);
                    objSqlParameterCS2.Value = intUsuario_l;
                    objSqlCommandCS.Parameters.Add(objSqlParameterCS2);

                    SqlParameter objSqlParameterCS3 = new SqlParameter("@CODCLI", SqlDbType.Int);
                    objSqlParameterCS3.Value = objCliente_l.Codigo;
                    objSqlCommandCS.Parameters.Add(objSqlParameterCS3);

                    // The procedure reports its outcome in a four-character output parameter.
                    SqlParameter objSqlParameterCS4 = new SqlParameter("@MSG", SqlDbType.VarChar, 4);
                    objSqlParameterCS4.Direction = ParameterDirection.Output;
                    objSqlCommandCS.Parameters.Add(objSqlParameterCS4);
                    objSqlCommandCS.ExecuteNonQuery();
                    // Codes "0004" and "0005" are thrown with the code as the message; the catch
                    // rethrows that message, so callers can match on it.
                    if (objSqlParameterCS4.Value.ToString() == "0004")
                    {
                        throw new Exception("0004");
                    }
                    if (objSqlParameterCS4.Value.ToString() == "0005")
                    {
                        throw new Exception("0005");
                    }

                    //SE ACTUALIZA LA GUIA QUE GENERÓ EL CÓDIGO DE SEGURIDAD
                    SqlCommand objSqlCommandGuiaCodigo = new SqlCommand("ENV_UPDATEGUIACODIGO", Connjohn);
                    objSqlCommandGuiaCodigo.CommandType = CommandType.StoredProcedure;
                    objSqlCommandGuiaCodigo.Transaction = objSqlTransaction;

                    SqlParameter objSqlParameterGuiaCodigo1 = new SqlParameter("@CODSEG", SqlDbType.Int);
                    objSqlParameterGuiaCodigo1.Value = intCodigoSeguridad_l;
                    objSqlCommandGuiaCodigo.Parameters.Add(objSqlParameterGuiaCodigo1);

                    SqlParameter objSqlParameterGuiaCodigo2 = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                    objSqlParameterGuiaCodigo2.Value = objOficina_l.Codigo;
                    objSqlCommandGuiaCodigo.Parameters.Add(objSqlParameterGuiaCodigo2);

                    SqlParameter objSqlParameterGuiaCodigo3 = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                    objSqlParameterGuiaCodigo3.Value = strConsecutivo_l;
                    objSqlCommandGuiaCodigo.Parameters.Add(objSqlParameterGuiaCodigo3);

                    SqlParameter objSqlParameterGuiaCodigo4 = new SqlParameter("@FECUTILIZADO", SqlDbType.DateTime);
                    objSqlParameterGuiaCodigo4.Value = fecFechaRegistro_l.Date;
                    objSqlCommandGuiaCodigo.Parameters.Add(objSqlParameterGuiaCodigo4);

                    SqlParameter objSqlParameterGuiaCodigo5 = new SqlParameter("@INDUTILIZADO", SqlDbType.Bit);
                    objSqlParameterGuiaCodigo5.Value = 1;
                    objSqlCommandGuiaCodigo.Parameters.Add(objSqlParameterGuiaCodigo5);

                    SqlParameter objSqlParameterGuiaCodigo6 = new SqlParameter("@CODUSU", SqlDbType.Int);
                    objSqlParameterGuiaCodigo6.Value = intUsuario_l;
                    objSqlCommandGuiaCodigo.Parameters.Add(objSqlParameterGuiaCodigo6);

                    SqlParameter objSqlParameterGuiaCodigo7 = new SqlParameter("@CODCLI", SqlDbType.Int);
                    objSqlParameterGuiaCodigo7.Value = Cliente.Codigo;
                    objSqlCommandGuiaCodigo.Parameters.Add(objSqlParameterGuiaCodigo7);
                    objSqlCommandGuiaCodigo.ExecuteNonQuery();
                }
                // Only a transaction begun here is committed and its connection closed; a caller's
                // transaction stays open for the caller to finish.
                if (pSqlTransaction == null)
                {
                    objSqlTransaction.Commit();
                    Connjohn.Close();
                }
            }
            catch (Exception objException)
            {
                // Rollback happens only for an owned transaction; with a caller transaction the
                // caller must roll back. The new exception carries only the original message.
                if (pSqlTransaction == null)
                {
                    objSqlTransaction.Rollback();
                    Connjohn.Close();
                }
                throw new Exception(objException.Message);
            }

        }

        //Guia manual
        private static bool ExisteGuiaManual(string strGuiaManual)
        {
            // Opens its own connection, separate from any transaction used by Adicionar.
            BRIDEVEL.Componentes.BD.BDAcceso objOperacionBaseDatos = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objSqlConnection = objOperacionBaseDatos.GetConnectionPVentas();
            objSqlConnection.Open();
            SqlCommand objSqlCommand = new SqlCommand(
                "SELECT COUNT(*) FROM ENV_GUIA WHERE PEDIDO1 = @PEDIDO1",
                objSqlConnection);
            SqlParameter objSqlParameter = new SqlParameter("@PEDIDO1", SqlDbType.VarChar);
            // A null Pedido1 is replaced before binding, because a null parameter value would not
            // be sent.
            objSqlParameter.Value = strGuiaManual ?? string.Empty;
            objSqlCommand.Parameters.Add(objSqlParameter);
            int intConsecutivoGuia = (int)objSqlCommand.ExecuteScalar();
            objSqlConnection.Close();

            // Returns true when one or more guides already have this Pedido1, false when the count
            // is zero.
            if (intConsecutivoGuia == 0)
            {
                return false;
            }
            return true;
        }
    }
}
