/*
 * Registers a shipment guide and all its dependent rows in one SQL transaction, and separately
 * rewrites the recipient data of an existing guide. AdicionarMasivo reads the partial class's
 * fields to build the ENV_INSERTARGUIA call, saves the client and recipient, runs the insert to
 * obtain the guide consecutive, and then writes bonus, status history, observations, payments,
 * settlement concepts, content, accounting entries, loyalty points and security-code use, all
 * keyed by office code plus that consecutive. It commits, sends a status email, and reports
 * failure by returning the exception message instead of throwing. ActualizarDestinatario needs the
 * office and consecutive already set on the instance and runs one stored procedure without a
 * transaction.
 */
using System;
using System.Collections.Generic;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data;
using BraneTro.Clases.Clientes;
using BraneTro.Clases.Envios.Destinatarios;
using BraneTro.Clases.Envios.Estados;
using BraneTro.Clases.Administracion;
using System.Configuration;
using BraneTro.Clases.Productos;
using BraneTro.Utilidades;
using System.Collections;


namespace BraneTro.Clases.Envios
{
    public partial class Guia
    {
        /// <summary>
        /// Returns string.Empty on success, or the message of the exception that rolled the
        /// transaction back, for example "0004" or "0005" from the security-code check. Exceptions
        /// thrown while parameters are built, or by Open or BeginTransaction, happen before the try
        /// block, so they reach the caller as exceptions and are not returned as text.
        /// </summary>
        public string AdicionarMasivo()
        {
            // Holds the value of the settlement concept with code 750. If both concept lists
            // contain it, the later one wins, because each match overwrites this value. It stays 0
            // when no such concept exists, and is converted to loyalty points near the end.
            double dblpuntos = 0;
            // The connection is only created here. It is opened after every guide parameter is in
            // place, so nothing is held open while the parameters are assembled.
            BDAcceso objacceso = new BDAcceso();
            SqlConnection objconnection = objacceso.GetConnectionPVentas();
            SqlCommand objcommand = new SqlCommand("ENV_INSERTARGUIA", objconnection);
            objcommand.CommandType = CommandType.StoredProcedure;

            SqlParameter par_codest = new SqlParameter("@CODEST", SqlDbType.Int);
            par_codest.Value = objEstadoGuia_l.Codigo;
            objcommand.Parameters.Add(par_codest);

            SqlParameter par_nomest = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
            par_nomest.Value = objEstadoGuia_l.Nombre;
            objcommand.Parameters.Add(par_nomest);

            SqlParameter par_codofi = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            par_codofi.Value = objOficina_l.Codigo;
            objcommand.Parameters.Add(par_codofi);

            SqlParameter par_codpai = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            par_codpai.Value = objOficina_l.Pais.Codigo;
            objcommand.Parameters.Add(par_codpai);

            SqlParameter par_coddep = new SqlParameter("@CODDEP", SqlDbType.Int);
            par_coddep.Value = objOficina_l.Ciudad.Departamento;
            objcommand.Parameters.Add(par_coddep);

            SqlParameter par_codciu = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            par_codciu.Value = objOficina_l.Ciudad.Codigo;
            objcommand.Parameters.Add(par_codciu);

            SqlParameter par_codreg = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            par_codreg.Value = objOficina_l.Regional.Codigo;
            objcommand.Parameters.Add(par_codreg);

            // The registration time comes from the office's country code, not from the server
            // clock. The field keeps the full value, and every database use below passes only its
            // Date part, so @FECREGGUI, the points movement and the security-code usage date all
            // get midnight of that day.
            fecFechaRegistro_l = General.TraerHora(objOficina_l.Pais.Codigo);

            SqlParameter par_fecregcli = new SqlParameter("@FECREGGUI", SqlDbType.DateTime);
            par_fecregcli.Value = fecFechaRegistro_l.Date;
            objcommand.Parameters.Add(par_fecregcli);

            SqlParameter par_apecli = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
            par_apecli.Value = objCliente_l.Apellido;
            objcommand.Parameters.Add(par_apecli);

            SqlParameter par_nomcli = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
            par_nomcli.Value = objCliente_l.Nombre;
            objcommand.Parameters.Add(par_nomcli);

            SqlParameter par_codpaicli = new SqlParameter("@CODPAICLI", SqlDbType.VarChar, 3);
            par_codpaicli.Value = objCliente_l.Ciudad.Pais;
            objcommand.Parameters.Add(par_codpaicli);

            SqlParameter par_codciucli = new SqlParameter("@CODCIUCLI", SqlDbType.VarChar, 3);
            par_codciucli.Value = objCliente_l.Ciudad.Codigo;
            objcommand.Parameters.Add(par_codciucli);

            SqlParameter par_coddepcli = new SqlParameter("@CODDEPCLI", SqlDbType.Int);
            par_coddepcli.Value = objCliente_l.Ciudad.Departamento;
            objcommand.Parameters.Add(par_coddepcli);

            SqlParameter par_abrdepcli = new SqlParameter("@ABRDEPCLI", SqlDbType.VarChar, 5);
            // The department abbreviation is not a field of the client. A Departamento object is
            // built from the city's department code and only its Abreviatura is sent. The
            // recipient parameter below works the same way.
            par_abrdepcli.Value = new Departamento(objCliente_l.Ciudad.Departamento).Abreviatura;
            objcommand.Parameters.Add(par_abrdepcli);

            SqlParameter par_zipcodcli = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
            par_zipcodcli.Value = objCliente_l.CodigoPostal;
            objcommand.Parameters.Add(par_zipcodcli);

            SqlParameter par_dircli = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
            par_dircli.Value = objCliente_l.Direccion;
            objcommand.Parameters.Add(par_dircli);

            SqlParameter par_telcli = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
            par_telcli.Value = objCliente_l.Telefono;
            objcommand.Parameters.Add(par_telcli);

            SqlParameter par_cliurg = new SqlParameter("@INDCLICON", SqlDbType.Bit);
            par_cliurg.Value = objCliente_l.Conocido;
            objcommand.Parameters.Add(par_cliurg);

            SqlParameter par_apedes = new SqlParameter("@APEDES", SqlDbType.VarChar, 50);
            par_apedes.Value = objDestinatario_l.Apellido;
            objcommand.Parameters.Add(par_apedes);

            SqlParameter par_nomdes = new SqlParameter("@NOMDES", SqlDbType.VarChar, 50);
            par_nomdes.Value = objDestinatario_l.Nombre;
            objcommand.Parameters.Add(par_nomdes);

            SqlParameter par_codpaides = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            par_codpaides.Value = objDestinatario_l.Ciudad.Pais;
            objcommand.Parameters.Add(par_codpaides);

            SqlParameter par_codciudes = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            par_codciudes.Value = objDestinatario_l.Ciudad.Codigo;
            objcommand.Parameters.Add(par_codciudes);

            SqlParameter par_coddepdes = new SqlParameter("@CODDEPDES", SqlDbType.Int);
            par_coddepdes.Value = objDestinatario_l.Ciudad.Departamento;
            objcommand.Parameters.Add(par_coddepdes);

            SqlParameter par_abrdepdes = new SqlParameter("@ABRDEPDES", SqlDbType.VarChar, 5);
            par_abrdepdes.Value = new Departamento(objDestinatario_l.Ciudad.Departamento).Abreviatura;
            objcommand.Parameters.Add(par_abrdepdes);

            SqlParameter par_zipcoddes = new SqlParameter("@ZIPCODDES", SqlDbType.VarChar, 10);
            par_zipcoddes.Value = objDestinatario_l.CodigoPostal;
            objcommand.Parameters.Add(par_zipcoddes);

            SqlParameter par_dirdes = new SqlParameter("@DIRDES", SqlDbType.VarChar, 100);
            par_dirdes.Value = objDestinatario_l.Direccion;
            objcommand.Parameters.Add(par_dirdes);

            SqlParameter par_teldes = new SqlParameter("@TELDES", SqlDbType.VarChar, 50);
            par_teldes.Value = objDestinatario_l.Telefono;
            objcommand.Parameters.Add(par_teldes);

            SqlParameter par_descon = new SqlParameter("@DESCON", SqlDbType.VarChar, 1000);
            par_descon.Value = strContenido_l;
            objcommand.Parameters.Add(par_descon);

            SqlParameter par_obsgen = new SqlParameter("@OBSGEN", SqlDbType.VarChar, 1000);
            par_obsgen.IsNullable = true;
            par_obsgen.Value = strObservaciones_l;
            objcommand.Parameters.Add(par_obsgen);

            SqlParameter par_indentdom = new SqlParameter("@INDENTDOM", SqlDbType.Bit);
            par_indentdom.Value = bolEntregaDomicilio_l;
            objcommand.Parameters.Add(par_indentdom);

            SqlParameter par_indaceseg = new SqlParameter("@INDACESEG", SqlDbType.Bit);
            par_indaceseg.Value = bolAceptaPagoImpuestos_l;
            objcommand.Parameters.Add(par_indaceseg);

            SqlParameter par_valdec = new SqlParameter("@VALDEC", SqlDbType.Float);
            par_valdec.Value = dblValorDeclarado_l;
            objcommand.Parameters.Add(par_valdec);

            SqlParameter par_valase = new SqlParameter("@VALASE", SqlDbType.Float);
            par_valase.Value = dblValorAsegurado_l;
            objcommand.Parameters.Add(par_valase);

            SqlParameter par_pespaq = new SqlParameter("@PESPAQ", SqlDbType.Float);
            par_pespaq.Value = dblPeso_l;
            objcommand.Parameters.Add(par_pespaq);

            SqlParameter par_codprd = new SqlParameter("@CODPRD", SqlDbType.Int);
            par_codprd.Value = objProducto_l.Codigo;
            objcommand.Parameters.Add(par_codprd);

            SqlParameter par_nomprd = new SqlParameter("@NOMPRD", SqlDbType.VarChar, 50);
            par_nomprd.Value = objProducto_l.Nombre;
            objcommand.Parameters.Add(par_nomprd);

            SqlParameter par_codtipenv = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            par_codtipenv.Value = objTipoEnvio_l.Codigo;
            objcommand.Parameters.Add(par_codtipenv);

            SqlParameter par_nomtipenv = new SqlParameter("@NOMTIPENV", SqlDbType.VarChar, 50);
            par_nomtipenv.Value = objTipoEnvio_l.Nombre;
            objcommand.Parameters.Add(par_nomtipenv);

            SqlParameter par_valpag = new SqlParameter("@VALPAG", SqlDbType.Float);
            par_valpag.Value = dblValorTotal_l;
            objcommand.Parameters.Add(par_valpag);

            SqlParameter par_codusu = new SqlParameter("@CODUSU", SqlDbType.Int);
            par_codusu.Value = intUsuario_l;
            objcommand.Parameters.Add(par_codusu);

            SqlParameter par_indfac = new SqlParameter("@INDFAC", SqlDbType.Bit);
            // FacturadaGuia is evaluated once, while the command is being built, so its result
            // reflects the guide's state before any of the inserts below run.
            par_indfac.Value = this.FacturadaGuia();
            objcommand.Parameters.Add(par_indfac);

            SqlParameter par_NombreCompania = new SqlParameter("@NOMBRE_COMPANIADES", SqlDbType.VarChar, 50);
            par_NombreCompania.Value = objDestinatario_l.NombreCompania;
            objcommand.Parameters.Add(par_NombreCompania);

            SqlParameter par_NombreCompaniaOri = new SqlParameter("@NOMBRE_COMPANIAORI", SqlDbType.VarChar, 50);
            par_NombreCompaniaOri.Value = objCliente_l.NombreCompañia;
            objcommand.Parameters.Add(par_NombreCompaniaOri);

            SqlParameter par_fragil = new SqlParameter("@FRAGIL", SqlDbType.Bit);
            par_fragil.Value = bolFragil_l;
            objcommand.Parameters.Add(par_fragil);

            SqlParameter par_collect = new SqlParameter("@INDCOLLECT", SqlDbType.Bit);
            par_collect.Value = bolCollect;
            objcommand.Parameters.Add(par_collect);

            // The licence parameter is sent only when the text is not empty, so for an empty
            // licence the procedure receives no @LICCONCLI at all.
            if (strLicenciaCliente != string.Empty)
            {
                SqlParameter par_liccli = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
                par_liccli.Value = strLicenciaCliente;
                objcommand.Parameters.Add(par_liccli);
            }

            SqlParameter par_idecli = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
            par_idecli.Value = strIdentCliente;
            objcommand.Parameters.Add(par_idecli);

            SqlParameter par_idedes = new SqlParameter("@IDEDES", SqlDbType.VarChar, 20);
            par_idedes.Value = objDestinatario_l.Identificacion;
            objcommand.Parameters.Add(par_idedes);

            SqlParameter par_numprefac = new SqlParameter("@NUMPREFAC", SqlDbType.VarChar, 20);
            // New guides are always registered without a pre-invoice number.
            // ActualizarDestinatario is where a value for @NUMPREFAC is sent.
            par_numprefac.Value = DBNull.Value;
            objcommand.Parameters.Add(par_numprefac);

            SqlParameter par_indimpprefac = new SqlParameter("@INDIMPPREFAC", SqlDbType.Bit);
            par_indimpprefac.Value = bolIndicadorImpresaPrefactura;
            objcommand.Parameters.Add(par_indimpprefac);

            SqlParameter par_flybox = new SqlParameter("@INDFLYBOX", SqlDbType.Bit);
            par_flybox.Value = bolFlybox;
            objcommand.Parameters.Add(par_flybox);

            SqlParameter par_pesrea = new SqlParameter("@PESREA", SqlDbType.Float);
            par_pesrea.Value = dblPesoReal;
            objcommand.Parameters.Add(par_pesrea);

            SqlParameter par_pesvol = new SqlParameter("@PESVOL", SqlDbType.Float);
            par_pesvol.Value = dblPesoVolumetrico;
            objcommand.Parameters.Add(par_pesvol);

            SqlParameter par_pesanc = new SqlParameter("@PESANC", SqlDbType.Float);
            par_pesanc.Value = dblPesoAncho;
            objcommand.Parameters.Add(par_pesanc);

            SqlParameter par_peslar = new SqlParameter("@PESLAR", SqlDbType.Float);
            par_peslar.Value = dblPesoLargo;
            objcommand.Parameters.Add(par_peslar);

            SqlParameter par_pesalt = new SqlParameter("@PESALT", SqlDbType.Float);
            par_pesalt.Value = dblPesoAlto;
            objcommand.Parameters.Add(par_pesalt);

            SqlParameter par_indcheck = new SqlParameter("@INDCHECK", SqlDbType.Bit);
            par_indcheck.Value = bolIndicadorChequeo;
            objcommand.Parameters.Add(par_indcheck);

            // The signature is sent as a Text parameter only when it is non-null and non-empty.
            // Otherwise @FIRMA is left out of the call.
            if (Firma != null && Firma != string.Empty)
            {
                SqlParameter par_firma = new SqlParameter("@FIRMA", SqlDbType.Text);
                par_firma.Value = Firma;
                objcommand.Parameters.Add(par_firma);
            }


            SqlParameter par_indCarMan = new SqlParameter("@INDCARMAN", SqlDbType.Bit);
            par_indCarMan.Value = bolIndicadorCargoManejo;
            objcommand.Parameters.Add(par_indCarMan);

            SqlParameter par_pedido1 = new SqlParameter("@PEDIDO1", SqlDbType.VarChar, 20);
            par_pedido1.Value = strPedido1_l;
            objcommand.Parameters.Add(par_pedido1);

            SqlParameter par_pedido2 = new SqlParameter("@PEDIDO2", SqlDbType.VarChar, 20);
            par_pedido2.Value = strPedido2_l;
            objcommand.Parameters.Add(par_pedido2);

            // A box type is sent only for positive codes. A value of 0 or less leaves @TIPOCAJA
            // out of the call.
            if (intTipoCaja_l > 0)
            {
                SqlParameter par_tipocaja = new SqlParameter("@TIPOCAJA", SqlDbType.VarChar, 20);
                par_tipocaja.Value = intTipoCaja_l;
                objcommand.Parameters.Add(par_tipocaja);
            }

            // The invoice number is attached only when strFactura_l is not empty. Otherwise
            // @NUMFAC is not sent.
            if (strFactura_l != string.Empty)
            {
                SqlParameter par_numfac = new SqlParameter("@NUMFAC", SqlDbType.VarChar, 20);
                par_numfac.Value = strFactura_l;
                objcommand.Parameters.Add(par_numfac);
            }

            objconnection.Open();
            // Every later write that receives objtransaction, and the guide insert itself, commits
            // or rolls back as one unit. objcommand must be enlisted before ExecuteNonQuery,
            // because SqlClient rejects a command on a connection with a pending transaction
            // unless the command carries that transaction.
            SqlTransaction objtransaction = objconnection.BeginTransaction();
            objcommand.Transaction = objtransaction;

            try
            {

                // Codigo 0 marks a client not yet stored. Both the recipient link and @CODCLI read
                // objCliente_l.Codigo after this call, so whatever Insertar or Actualizar leaves
                // in it is the code the guide is saved under. Both calls receive null, not
                // objtransaction.
                if (objCliente_l.Codigo == 0)
                    objCliente_l.Insertar(null);
                else
                    objCliente_l.Actualizar(null);


                // The recipient is tied to the client before it is saved. Codigo 0 on the
                // recipient selects insert, and any other value selects update.
                objDestinatario_l.CodigoCliente = objCliente_l.Codigo;
                if (objDestinatario_l.CodigoDestinatario == 0)
                    objDestinatario_l.Insertar(null);
                else
                    objDestinatario_l.Actualizar(null);

                // @CODCLI is added only now, after the client save, because for a new client the
                // code is 0 until Insertar has run.
                SqlParameter par_codcli = new SqlParameter("@CODCLI", SqlDbType.Int);
                par_codcli.Value = objCliente_l.Codigo;
                objcommand.Parameters.Add(par_codcli);

                // The guide consecutive is produced by the stored procedure and read back through
                // this output parameter. It is the key every later row uses together with the
                // office code.
                SqlParameter par_congui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                par_congui.Direction = ParameterDirection.Output;
                objcommand.Parameters.Add(par_congui);

                objcommand.ExecuteNonQuery();
                // If the procedure leaves the output as DB null, DBNull.Value.ToString() gives an
                // empty string, and that empty consecutive is what the dependent rows receive.
                strConsecutivo_l = par_congui.Value.ToString();

                // When there is a bonus, the same command object is reused for a plain INSERT.
                // Clearing the parameters and switching CommandText and CommandType make
                // objcommand useless for the guide procedure from here on. The transaction
                // assignment stays in place. The null-coalescing casts send an empty string
                // instead of null for the office or consecutive.
                if (strBono_l != string.Empty && strBono_l != null)
                {
                    objcommand.Parameters.Clear();
                    objcommand.CommandText = "INSERT INTO ENV_BONOS (CODOFI, CONGUI, BONO) VALUES (@CODOFI, @CONGUI, @BONO)";
                    objcommand.CommandType = CommandType.Text;
                    objcommand.Parameters.AddWithValue("@CODOFI", (object)objOficina_l.Codigo ?? string.Empty);
                    objcommand.Parameters.AddWithValue("@CONGUI", (object)strConsecutivo_l ?? string.Empty);
                    objcommand.Parameters.AddWithValue("@BONO", strBono_l);
                    objcommand.ExecuteNonQuery();
                }


                // The first history entry records the guide's initial status, together with the
                // office's country and city, inside the same transaction.
                HistoricoGuia.AdicionarEstado(objtransaction, objOficina_l.Codigo, strConsecutivo_l, objEstadoGuia_l, objOficina_l.Pais.Codigo, objOficina_l.Ciudad.Codigo);

                // Each observation is stamped with the office, the new consecutive, the initial
                // status code and the office country before it is saved, so observations cannot be
                // stored before the consecutive exists.
                foreach (ObservacionGuia objobservacion in arrObservaciones_l)
                {
                    objobservacion.Oficina = objOficina_l.Codigo;
                    objobservacion.ConsecutivoGuia = strConsecutivo_l;
                    objobservacion.Estado = objEstadoGuia_l.Codigo;
                    objobservacion.Pais = objOficina_l.Pais.Codigo;

                    objobservacion.AdicionarObservacion(objtransaction);
                }

                // Payments get the office, consecutive and country before they are saved in the
                // transaction. An empty list simply stores no payments.
                foreach (Pago objpago in arrPagos_l)
                {
                    objpago.Oficina = objOficina_l.Codigo;
                    objpago.ConsecutivoGuia = strConsecutivo_l;

                    objpago.Pais = objOficina_l.Pais.Codigo;
                    objpago.AdicionarPago(objtransaction);

                }




                // Settlement concepts are saved with only office and consecutive. A concept with
                // code 750 also sets the points base.
                foreach (ConceptoLiquidacionGuia objconcepto in arrConceptosLiquidacion_l)
                {
                    objconcepto.Oficina = objOficina_l.Codigo;
                    objconcepto.ConsecutivoGuia = strConsecutivo_l;

                    objconcepto.AdicionarConcepto(objtransaction);



                    // 750 is compared as a literal concept code. A match here may be overwritten
                    // by a match in the display list that follows.
                    if (objconcepto.Concepto == 750)
                        dblpuntos = objconcepto.Valor;
                }

                // Display concepts also carry the guide's weight, declared value and insured
                // value, copied from the fields sent to the procedure, before
                // AdicionarConceptoMostrar saves them.
                foreach (ConceptoLiquidacionGuia objconcepto in arrConceptosLiquidacionMostrar_l)
                {
                    objconcepto.Oficina = objOficina_l.Codigo;
                    objconcepto.ConsecutivoGuia = strConsecutivo_l;
                    objconcepto.Peso = dblPeso_l;
                    objconcepto.ValorDeclarado = dblValorDeclarado_l;
                    objconcepto.ValorAsegurado = dblValorAsegurado_l;
                    objconcepto.AdicionarConceptoMostrar(objtransaction);

                    if (objconcepto.Concepto == 750)
                        dblpuntos = objconcepto.Valor;
                }

                // Additional-value concepts need only the office and consecutive to be linked to
                // the guide.
                foreach (ConceptoValorAdicionalGuia objconcepto in arrConceptosAdicionales_l)
                {
                    objconcepto.Oficina = objOficina_l.Codigo;
                    objconcepto.ConsecutivoGuia = strConsecutivo_l;
                    objconcepto.AdicionarConceptoAdicional(objtransaction);
                }

                // Content details are optional. When ContenidoGuia is null, nothing is written for
                // content.
                if (ContenidoGuia != null)
                {
                    ContenidoGuia.Oficina = objOficina_l.Codigo;
                    ContenidoGuia.Guia = strConsecutivo_l;
                    ContenidoGuia.Insertar(objtransaction);
                }


                // Accounting entries are produced by AsientosDocumento for this office with
                // document argument 10. ParametrosOficina is built from the route between the
                // office country and the recipient country plus the product, and supplies the
                // percentages fed in below.
                AsientosDocumento objasientosdocumento = new AsientosDocumento(objOficina_l, 10);
                ParametrosOficina objparametrosof = new ParametrosOficina(objOficina_l, new Ruta(objOficina_l.Pais.Codigo, objDestinatario_l.Ciudad.Pais), Producto);

                // These named values are the variables available to the entry evaluation. The keys
                // must match what EvaluarAsientos looks up, so renaming one changes the result
                // silently or breaks it.
                Hashtable objvariables = new Hashtable();
                objvariables.Add("PRCCOMPES", objparametrosof.ComisionPeso);
                objvariables.Add("PRCCOMDOM", objparametrosof.ComisionDomicilio);
                objvariables.Add("PRCCOSTAQ", objparametrosof.CostoTaquilla);
                objvariables.Add("PRCCOSDOM", objparametrosof.CostoDomicilio);

                // This identifies the guide and its delivery mode for the evaluation. Home
                // delivery is passed as 1 or 0 instead of a bool.
                IDictionary parametros = new Hashtable();
                parametros.Add("CODOFI", objOficina_l.Codigo);
                parametros.Add("CONGUI", strConsecutivo_l);

                if (bolEntregaDomicilio_l)
                    parametros.Add("INDENTDOM", 1);
                else
                    parametros.Add("INDENTDOM", 0);

                // The evaluation runs inside the transaction, so it can read the guide rows
                // written above before they are committed.
                objasientosdocumento.EvaluarAsientos(objvariables, parametros, objtransaction);

                // Each evaluated entry is copied field by field into a guide-level entry, with the
                // vendor taken from its office account, the document origin from the whole
                // document and the guide consecutive attached, and then saved in the transaction.
                foreach (AsientoContable objasientoc in objasientosdocumento.Asientos.Values)
                {
                    AsientoContableGuia objasientoguia = new AsientoContableGuia();
                    objasientoguia.OficinaCuenta = objasientoc.OficinaCuenta;
                    objasientoguia.VendorID = objasientoc.OficinaCuenta.VendorID;
                    objasientoguia.ConsecutivoGuia = strConsecutivo_l;
                    objasientoguia.TipoCuenta = objasientoc.TipoCuenta;
                    objasientoguia.Cuenta = objasientoc.Cuenta;
                    objasientoguia.Descripcion = objasientoc.Descripcion;
                    objasientoguia.DocumentoOrigen = objasientosdocumento.DocumentoOrigen;
                    objasientoguia.NaturalezaAsiento = objasientoc.NaturalezaAsiento;
                    objasientoguia.TipoDistribucion = objasientoc.TipoDistribucion;
                    objasientoguia.Valor = objasientoc.Valor;
                    objasientoguia.AdicionarAsciento(objtransaction);
                }

                double dblPuntosMoneda = Convert.ToDouble(ConfigurationSettings.AppSettings.Get("PuntosPorUnidMoneda"));

                bool bolAcumulaPuntos = new ParametrosProducto(objOficina_l.Pais.Codigo, objDestinatario_l.Ciudad.Pais,
                    objProducto_l.Codigo, objTipoEnvio_l.Codigo).AcumulaPuntos;

                // Worked example: a concept 750 value of 12.5 with a rate of 1 gives 12.5.
                // Convert.ToInt32 rounds half to even, so 12 points are recorded, while 13.5 would
                // become 14.
                dblpuntos = dblpuntos * dblPuntosMoneda;
                // Points of type "G" are recorded only for clients with a birthday on file (not
                // DateTime.MinValue) who are not corporate, and only when the product parameters
                // for this route, product and shipment type allow accumulation. Otherwise the
                // computed points are discarded.
                if (objCliente_l.FechaCumpleanos != DateTime.MinValue && !objCliente_l.Corporativo && bolAcumulaPuntos)
                    MovimientoPuntos.InsertarMovimientoPuntos(objtransaction, objCliente_l.Codigo, fecFechaRegistro_l.Date, "G", "Envio guia Numero : " + objOficina_l.Codigo + "-" + strConsecutivo_l, Convert.ToInt32(dblpuntos), objOficina_l.Codigo, strConsecutivo_l);

                //Validar si el cliente fue referido para darle los puntos equivalentes al cliente referido.
                if (objCliente_l.CodigoReferido > 0)
                {
                    // The referrer, identified by CodigoReferido, receives the fixed
                    // PuntosReferidos amount as a type "R" movement. The birthday and corporate
                    // checks read objClienteOriginal_l, not objCliente_l.
                    if (objClienteOriginal_l.FechaCumpleanos != DateTime.MinValue && !objClienteOriginal_l.Corporativo)
                        MovimientoPuntos.InsertarMovimientoPuntos(objtransaction, objCliente_l.CodigoReferido, fecFechaRegistro_l.Date, "R", "Nuevo cliente referido : " + objCliente_l.Codigo.ToString(), Convert.ToInt32(ConfigurationSettings.AppSettings.Get("PuntosReferidos")), objOficina_l.Codigo, strConsecutivo_l);
                }

                // A positive security code is first validated against the user and client and then
                // marked as used for this guide. Both steps use the same connection and
                // transaction, so a rejected code undoes the entire guide.
                if (intCodigoSeguridad_l > 0)
                {
                    SqlCommand objcommandc = new SqlCommand("ENV_VALIDARCODIGOSEGURIDAD", objconnection);
                    objcommandc.CommandType = CommandType.StoredProcedure;
                    objcommandc.Transaction = objtransaction;

                    SqlParameter par_codseg1 = new SqlParameter("@CODSEG", SqlDbType.Int);
                    par_codseg1.Value = intCodigoSeguridad_l;
                    objcommandc.Parameters.Add(par_codseg1);

                    SqlParameter par_codusu1 = new SqlParameter("@CODUSU", SqlDbType.Int);
                    par_codusu1.Value = intUsuario_l;
                    objcommandc.Parameters.Add(par_codusu1);

                    SqlParameter par_codcli1 = new SqlParameter("@CODCLI", SqlDbType.Int);
                    par_codcli1.Value = objCliente_l.Codigo;
                    objcommandc.Parameters.Add(par_codcli1);

                    SqlParameter par_msg = new SqlParameter("@MSG", SqlDbType.VarChar, 4);
                    par_msg.Direction = ParameterDirection.Output;
                    objcommandc.Parameters.Add(par_msg);

                    objcommandc.ExecuteNonQuery();

                    // The output codes "0004" and "0005" become exceptions whose message is the
                    // code itself. The outer catch rolls back and returns that text to the caller.
                    // Any other output value lets the code be marked as used.
                    if (par_msg.Value.ToString() == "0004")
                        throw new Exception("0004");
                    else if (par_msg.Value.ToString() == "0005")
                        throw new Exception("0005");

                    // The usage record ties the code to the office and consecutive, with the
                    // registration date and a used flag of 1.
                    SqlCommand objcommand2 = new SqlCommand("ENV_UPDATEGUIACODIGO", objconnection);
                    objcommand2.CommandType = CommandType.StoredProcedure;
                    objcommand2.Transaction = objtransaction;

                    SqlParameter par_codseg = new SqlParameter("@CODSEG", SqlDbType.Int);
                    par_codseg.Value = intCodigoSeguridad_l;
                    objcommand2.Parameters.Add(par_codseg);

                    SqlParameter par_codofi2 = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                    par_codofi2.Value = objOficina_l.Codigo;
                    objcommand2.Parameters.Add(par_codofi2);

                    SqlParameter par_congui2 = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                    par_congui2.Value = strConsecutivo_l;
                    objcommand2.Parameters.Add(par_congui2);

                    SqlParameter par_fecutil = new SqlParameter("@FECUTILIZADO", SqlDbType.DateTime);
                    par_fecutil.Value = fecFechaRegistro_l.Date;
                    objcommand2.Parameters.Add(par_fecutil);

                    SqlParameter par_indutil = new SqlParameter("@INDUTILIZADO", SqlDbType.Bit);
                    par_indutil.Value = 1;
                    objcommand2.Parameters.Add(par_indutil);

                    SqlParameter par_codusu2 = new SqlParameter("@CODUSU", SqlDbType.Int);
                    par_codusu2.Value = intUsuario_l;
                    objcommand2.Parameters.Add(par_codusu2);

                    SqlParameter par_codcli2 = new SqlParameter("@CODCLI", SqlDbType.Int);
                    // The client code here is read through the Cliente property, not objCliente_l,
                    // unlike the validation call above.
                    par_codcli2.Value = Cliente.Codigo;
                    objcommand2.Parameters.Add(par_codcli2);

                    objcommand2.ExecuteNonQuery();
                }


                // After the commit, nothing that follows can undo the guide. This is why the email
                // below has its own try block instead of relying on the outer catch.
                objtransaction.Commit();
                try
                {
                    // The email receives the office code and consecutive joined with no separator,
                    // together with the client, the initial status and the registration date.
                    EmailEstados.EnviarEmail(objOficina_l.Codigo + strConsecutivo_l, objCliente_l.Codigo, 1, objEstadoGuia_l.Codigo, fecFechaRegistro_l.Date, null);
                }
                catch (Exception)
                {
                    // La guia ya quedo registrada; el envio del correo no afecta el resultado.
                }
                // The connection is closed only after the email attempt, so it stays open while
                // the email is sent.
                objconnection.Close();

                // An empty string is the success signal. Callers have to compare against it,
                // because no exception is raised on failure.
                return string.Empty;
            }
            catch (Exception ex)
            {
                // A rollback here undoes the guide insert and all dependent rows written with
                // objtransaction, and any exception message, including a security-code result, is
                // returned as the result.
                objtransaction.Rollback();
                objconnection.Close();
                return ex.Message;
            }
        }

        /// <summary>
        /// Rewrites the recipient's name, address, phone, identification and country, plus the
        /// pre-invoice number, on the guide identified by the office code and strConsecutivo_l.
        /// Both must already hold an existing guide's values, because nothing here creates or looks
        /// them up.
        /// </summary>
        public void ActualizarDestinatario()
        {
            BDAcceso objacceso = new BDAcceso();
            SqlConnection objconnection = objacceso.GetConnectionPVentas();
            SqlCommand objcommand = new SqlCommand("ENV_ACTUALIZARDESTINATARIOGUIA", objconnection);
            objcommand.CommandType = CommandType.StoredProcedure;


            SqlParameter par_codofi = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            par_codofi.Value = objOficina_l.Codigo;
            objcommand.Parameters.Add(par_codofi);

            SqlParameter par_congui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            par_congui.Value = strConsecutivo_l;
            objcommand.Parameters.Add(par_congui);

            // Only the country of the recipient's city is sent. City, department and postal code
            // are not part of this update.
            SqlParameter par_codpaides = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            par_codpaides.Value = Destinatario.Ciudad.Pais;
            objcommand.Parameters.Add(par_codpaides);

            SqlParameter par_apedes = new SqlParameter("@APEDES", SqlDbType.VarChar, 50);
            par_apedes.Value = Destinatario.Apellido;
            objcommand.Parameters.Add(par_apedes);

            SqlParameter par_nomdes = new SqlParameter("@NOMDES", SqlDbType.VarChar, 50);
            par_nomdes.Value = Destinatario.Nombre;
            objcommand.Parameters.Add(par_nomdes);

            SqlParameter par_dirdes = new SqlParameter("@DIRDES", SqlDbType.VarChar, 100);
            par_dirdes.Value = Destinatario.Direccion;
            objcommand.Parameters.Add(par_dirdes);

            SqlParameter par_teldes = new SqlParameter("@TELDES", SqlDbType.VarChar, 50);
            par_teldes.Value = Destinatario.Telefono;
            objcommand.Parameters.Add(par_teldes);

            SqlParameter par_idedes = new SqlParameter("@IDEDES", SqlDbType.VarChar, 20);
            par_idedes.Value = Destinatario.Identificacion;
            objcommand.Parameters.Add(par_idedes);

            // This is where a pre-invoice number reaches the guide, since AdicionarMasivo always
            // sends DBNull for it.
            SqlParameter par_numprefac = new SqlParameter("@NUMPREFAC", SqlDbType.VarChar, 20);
            par_numprefac.Value = strNumeroPrefactura;
            objcommand.Parameters.Add(par_numprefac);

            // The update runs as a single statement with no explicit transaction and no catch, so
            // any database error propagates to the caller as an exception.
            objconnection.Open();
            objcommand.ExecuteNonQuery();
            objconnection.Close();
        }
    }

}
