/*
 * Registers a shipment waybill ("guia") and its related records in SQL Server, and updates the
 * recipient of a waybill that is already saved. AdicionarMasivo first loads the ENV_INSERTARGUIA
 * parameters from the instance's office, client, recipient, product and shipping fields, then
 * opens a transaction and saves the client and recipient. It then runs the insert, and uses the
 * waybill number it returns to add bonus, state history, observations, payments, concepts,
 * contents, accounting entries, points and security-code rows in that same transaction before it
 * commits. Errors raised after the transaction starts come back as a returned message, and success
 * returns an empty string. ActualizarDestinatario sends the current recipient data for an existing
 * office and waybill pair in one call with no transaction.
 */
#region Directivas
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
#endregion

namespace BRIDEVEL.Clases.Envios
{
    /// <summary>
    /// Resumen descriptivo de guia.
    /// </summary>
    public partial class Guia
    {
        #region Metodos
        /// <summary>
        /// Works only from instance fields: state, office (with Pais, Ciudad and Regional), client,
        /// recipient, product and shipping type must be set, and every collection it loops over
        /// must be non-null. Anything that fails while parameters are built or while the connection
        /// opens is thrown to the caller, because the try block starts only after the transaction
        /// begins.
        /// </summary>
        public string AdicionarMasivo()
        {
            // Holds the value of liquidation concept 750 and is later turned into loyalty points.
            // With a concept value of 12.25 and PuntosPorUnidMoneda set to 2, the product is 24.5,
            // and Convert.ToInt32 rounds it to the even value 24.
            double dblValorSeguro = 0;

            BRIDEVEL.Componentes.BD.BDAcceso objBDAcceso_l = new BRIDEVEL.Componentes.BD.BDAcceso();
            // The connection is only created here; it is opened further down, after every
            // parameter of the main command has been built.
            SqlConnection objConnection_l = objBDAcceso_l.GetConnectionPVentas();
            // This command object runs the waybill insert first and is then reused for the bonus
            // insert, so it stays tied to the same transaction.
            SqlCommand objCommand_l = new SqlCommand("ENV_INSERTARGUIA", objConnection_l);
            objCommand_l.CommandType = CommandType.StoredProcedure;

            SqlParameter objParameter_l = new SqlParameter("@CODEST", SqlDbType.Int);
            objParameter_l.Value = objEstadoGuia_l.Codigo;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
            objParameter_l.Value = objEstadoGuia_l.Nombre;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParameter_l.Value = objOficina_l.Codigo;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objParameter_l.Value = objOficina_l.Pais.Codigo;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@CODDEP", SqlDbType.Int);
            objParameter_l.Value = objOficina_l.Ciudad.Departamento;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            objParameter_l.Value = objOficina_l.Ciudad.Codigo;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            objParameter_l.Value = objOficina_l.Regional.Codigo;
            objCommand_l.Parameters.Add(objParameter_l);

            // Stores the office country's current time in the instance field; only its Date part
            // is used, here and later for the points date, the security-code usage date and the
            // email. A reading of 14:30 is therefore saved as midnight of the same day.
            fecFechaRegistro_l = Utilidades.General.TraerHora(objOficina_l.Pais.Codigo);
            objParameter_l = new SqlParameter("@FECREGGUI", SqlDbType.DateTime);
            objParameter_l.Value = fecFechaRegistro_l.Date;
            objCommand_l.Parameters.Add(objParameter_l);

            // Datos del cliente
            objParameter_l = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
            objParameter_l.Value = objCliente_l.Apellido;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
            objParameter_l.Value = objCliente_l.Nombre;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@CODPAICLI", SqlDbType.VarChar, 3);
            objParameter_l.Value = objCliente_l.Ciudad.Pais;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@CODCIUCLI", SqlDbType.VarChar, 3);
            objParameter_l.Value = objCliente_l.Ciudad.Codigo;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@CODDEPCLI", SqlDbType.Int);
            objParameter_l.Value = objCliente_l.Ciudad.Departamento;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@ABRDEPCLI", SqlDbType.VarChar, 5);
            // Builds a Departamento from the client city's department code only to read its
            // Abreviatura. The numeric department code itself goes in @CODDEPCLI just above.
            objParameter_l.Value = new BRIDEVEL.Clases.Administracion.Departamento(objCliente_l.Ciudad.Departamento).Abreviatura;
            objCommand_l.Parameters.Add(objParameter_l);


            objParameter_l = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
            objParameter_l.Value = objCliente_l.CodigoPostal;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
            objParameter_l.Value = objCliente_l.Direccion;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
            objParameter_l.Value = objCliente_l.Telefono;
            objCommand_l.Parameters.Add(objParameter_l);


            objParameter_l = new SqlParameter("@INDCLICON", SqlDbType.Bit);
            objParameter_l.Value = objCliente_l.Conocido;
            objCommand_l.Parameters.Add(objParameter_l);

            // Fin Datos del Cliente

            // Datos del Destinatario
            objParameter_l = new SqlParameter("@APEDES", SqlDbType.VarChar, 50);
            objParameter_l.Value = objDestinatario_l.Apellido;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@NOMDES", SqlDbType.VarChar, 50);
            objParameter_l.Value = objDestinatario_l.Nombre;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objParameter_l.Value = objDestinatario_l.Ciudad.Pais;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            objParameter_l.Value = objDestinatario_l.Ciudad.Codigo;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@CODDEPDES", SqlDbType.Int);
            objParameter_l.Value = objDestinatario_l.Ciudad.Departamento;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@ABRDEPDES", SqlDbType.VarChar, 5);
            // Same lookup as for the client, applied to the recipient city's department code.
            objParameter_l.Value = new BRIDEVEL.Clases.Administracion.Departamento(objDestinatario_l.Ciudad.Departamento).Abreviatura;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@ZIPCODDES", SqlDbType.VarChar, 10);
            objParameter_l.Value = objDestinatario_l.CodigoPostal;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@DIRDES", SqlDbType.VarChar, 100);
            objParameter_l.Value = objDestinatario_l.Direccion;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@TELDES", SqlDbType.VarChar, 50);
            objParameter_l.Value = objDestinatario_l.Telefono;
            objCommand_l.Parameters.Add(objParameter_l);
            // Fin datos del Destinatario

            objParameter_l = new SqlParameter("@DESCON", SqlDbType.VarChar, 1000);
            // Free-text content description, limited to 1000 characters by the parameter size.
            objParameter_l.Value = strContenido_l;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@OBSGEN", SqlDbType.VarChar, 1000);
            objParameter_l.IsNullable = true;
            objParameter_l.Value = strObservaciones_l;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@INDENTDOM", SqlDbType.Bit);
            objParameter_l.Value = bolEntregaDomicilio_l;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@INDACESEG", SqlDbType.Bit);
            objParameter_l.Value = bolAceptaPagoImpuestos_l;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@VALDEC", SqlDbType.Float);
            objParameter_l.Value = dblValorDeclarado_l;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@VALASE", SqlDbType.Float);
            objParameter_l.Value = dblValorAsegurado_l;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@PESPAQ", SqlDbType.Float);
            objParameter_l.Value = dblPeso_l;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@CODPRD", SqlDbType.Int);
            objParameter_l.Value = objProducto_l.Codigo;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@NOMPRD", SqlDbType.VarChar, 50);
            objParameter_l.Value = objProducto_l.Nombre;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            objParameter_l.Value = objTipoEnvio_l.Codigo;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@NOMTIPENV", SqlDbType.VarChar, 50);
            objParameter_l.Value = objTipoEnvio_l.Nombre;
            objCommand_l.Parameters.Add(objParameter_l);


            // Total amount to pay, taken from dblValorTotal_l as it stands when this method is
            // called.
            objParameter_l = new SqlParameter("@VALPAG", SqlDbType.Float);
            objParameter_l.Value = dblValorTotal_l;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@CODUSU", SqlDbType.Int);
            objParameter_l.Value = intUsuario_l;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@INDFAC", SqlDbType.Bit);
            // FacturadaGuia() is evaluated once, here, while parameters are built, before any
            // record of this waybill is written.
            objParameter_l.Value = FacturadaGuia();
            objCommand_l.Parameters.Add(objParameter_l);

            // Nombre de compañia
            objParameter_l = new SqlParameter("@NOMBRE_COMPANIADES", SqlDbType.VarChar, 50);
            objParameter_l.Value = objDestinatario_l.NombreCompania;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@NOMBRE_COMPANIAORI", SqlDbType.VarChar, 50);
            objParameter_l.Value = objCliente_l.NombreCompañia;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@FRAGIL", SqlDbType.Bit);
            objParameter_l.Value = bolFragil_l;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@INDCOLLECT", SqlDbType.Bit);
            objParameter_l.Value = bolCollect;
            objCommand_l.Parameters.Add(objParameter_l);

            // @LICCONCLI is added only when a license is present, so for an empty value the
            // procedure gets no such parameter at all. A null string still passes this comparison
            // and gets added.
            if (strLicenciaCliente != string.Empty)
            {
                SqlParameter parLicencia;

                parLicencia = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
                parLicencia.Value = strLicenciaCliente;
                objCommand_l.Parameters.Add(parLicencia);
            }

            SqlParameter parIdCli;

            // The client identification comes from strIdentCliente, not from objCliente_l, while
            // the recipient identification below comes from the recipient object.
            parIdCli = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
            parIdCli.Value = strIdentCliente;
            objCommand_l.Parameters.Add(parIdCli);

            SqlParameter parIdDes;

            parIdDes = new SqlParameter("@IDEDES", SqlDbType.VarChar, 20);
            parIdDes.Value = objDestinatario_l.Identificacion;
            objCommand_l.Parameters.Add(parIdDes);

            SqlParameter parNumPre;

            parNumPre = new SqlParameter("@NUMPREFAC", SqlDbType.VarChar, 20);
            // The pre-invoice number is always sent as DBNull on insert. In this file it only gets
            // a value through ActualizarDestinatario, which sends strNumeroPrefactura.
            parNumPre.Value = DBNull.Value;
            objCommand_l.Parameters.Add(parNumPre);

            SqlParameter parIndImpPre;

            parIndImpPre = new SqlParameter("@INDIMPPREFAC", SqlDbType.Bit);
            parIndImpPre.Value = bolIndicadorImpresaPrefactura;
            objCommand_l.Parameters.Add(parIndImpPre);

            SqlParameter parFlybox;

            parFlybox = new SqlParameter("@INDFLYBOX", SqlDbType.Bit);
            parFlybox.Value = bolFlybox;
            objCommand_l.Parameters.Add(parFlybox);

            SqlParameter parPesoReal;

            parPesoReal = new SqlParameter("@PESREA", SqlDbType.Float);
            parPesoReal.Value = dblPesoReal;
            objCommand_l.Parameters.Add(parPesoReal);

            SqlParameter parPesoVol;

            parPesoVol = new SqlParameter("@PESVOL", SqlDbType.Float);
            parPesoVol.Value = dblPesoVolumetrico;
            objCommand_l.Parameters.Add(parPesoVol);

            SqlParameter parPesoAlt;

            // The SQL parameter name decides the mapping, whatever the local variable is called:
            // @PESANC gets dblPesoAncho, @PESLAR gets dblPesoLargo and @PESALT gets dblPesoAlto.
            parPesoAlt = new SqlParameter("@PESANC", SqlDbType.Float);
            parPesoAlt.Value = dblPesoAncho;
            objCommand_l.Parameters.Add(parPesoAlt);

            SqlParameter parPesoLar;

            parPesoLar = new SqlParameter("@PESLAR", SqlDbType.Float);
            parPesoLar.Value = dblPesoLargo;
            objCommand_l.Parameters.Add(parPesoLar);

            SqlParameter parPesoAncho;

            parPesoAncho = new SqlParameter("@PESALT", SqlDbType.Float);
            parPesoAncho.Value = dblPesoAlto;
            objCommand_l.Parameters.Add(parPesoAncho);

            SqlParameter parIndCheck;

            parIndCheck = new SqlParameter("@INDCHECK", SqlDbType.Bit);
            parIndCheck.Value = bolIndicadorChequeo;
            objCommand_l.Parameters.Add(parIndCheck);

            // The signature parameter is sent as Text, and only when Firma is neither null nor
            // empty.
            if (Firma != null && Firma != string.Empty)
            {
                SqlParameter parFirma;

                parFirma = new SqlParameter("@FIRMA", SqlDbType.Text);
                parFirma.Value = Firma;
                objCommand_l.Parameters.Add(parFirma);
            }

            SqlParameter parIndCargoManejo;

            parIndCargoManejo = new SqlParameter("@INDCARMAN", SqlDbType.Bit);
            parIndCargoManejo.Value = bolIndicadorCargoManejo;
            objCommand_l.Parameters.Add(parIndCargoManejo);

            SqlParameter parPedido1;

            parPedido1 = new SqlParameter("@PEDIDO1", SqlDbType.VarChar, 20);
            parPedido1.Value = strPedido1_l;
            objCommand_l.Parameters.Add(parPedido1);

            SqlParameter parPedido2;

            parPedido2 = new SqlParameter("@PEDIDO2", SqlDbType.VarChar, 20);
            parPedido2.Value = strPedido2_l;
            objCommand_l.Parameters.Add(parPedido2);

            // The box type is an integer but goes out as VarChar(20), and only when it is greater
            // than zero; zero or a negative value leaves @TIPOCAJA out.
            if (intTipoCaja_l > 0)
            {
                SqlParameter parTipoCaja;

                parTipoCaja = new SqlParameter("@TIPOCAJA", SqlDbType.VarChar, 20);
                parTipoCaja.Value = intTipoCaja_l;
                objCommand_l.Parameters.Add(parTipoCaja);
            }

            // @NUMFAC is added only for a non-empty invoice number.
            if (strFactura_l != string.Empty)
            {
                SqlParameter parFactura;

                parFactura = new SqlParameter("@NUMFAC", SqlDbType.VarChar, 20);
                parFactura.Value = strFactura_l;
                objCommand_l.Parameters.Add(parFactura);
            }

            // The transaction starts only after the parameters are ready. SqlClient needs any
            // command run on a connection with a pending local transaction to have its Transaction
            // property set, which is why it is assigned right away.
            objConnection_l.Open();
            SqlTransaction objTransaction_l = objConnection_l.BeginTransaction();

            objCommand_l.Transaction = objTransaction_l;
            try
            {
                // A client code of 0 marks a new client, which is inserted; any other code is
                // updated. The code is read again only after this step, when it is copied to the
                // recipient and to @CODCLI, so whatever code the save leaves on the object is the
                // one used.
                if (objCliente_l.Codigo == 0)
                {
                    objCliente_l.Insertar(null);
                }
                else
                {
                    objCliente_l.Actualizar(null);
                }

                // The recipient is linked to the client before it is itself inserted (code 0) or
                // updated (any other code).
                objDestinatario_l.CodigoCliente = objCliente_l.Codigo;
                if (objDestinatario_l.CodigoDestinatario == 0)
                {
                    objDestinatario_l.Insertar(null);
                }
                else
                {
                    objDestinatario_l.Actualizar(null);
                }

                // @CODCLI is the only input added inside the try, because it has to carry the
                // client code as it stands after the save above.
                objParameter_l = new SqlParameter("@CODCLI", SqlDbType.Int);
                objParameter_l.Value = objCliente_l.Codigo;
                objCommand_l.Parameters.Add(objParameter_l);


                // Parametro de salida.
                objParameter_l = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                // The procedure returns the waybill number through this output parameter. Together
                // with the office code it is the key given to every row written after this point.
                objParameter_l.Direction = ParameterDirection.Output;
                objCommand_l.Parameters.Add(objParameter_l);

                objCommand_l.ExecuteNonQuery();
                strConsecutivo_l = objParameter_l.Value.ToString();

                // The null test runs after the empty test, so null still falls through both.
                // Parameters are cleared because the same command switches to a plain-text INSERT,
                // and it keeps its transaction.
                if (strBono_l != string.Empty && strBono_l != null)
                {
                    // Adicionar el bono.
                    objCommand_l.Parameters.Clear();
                    objCommand_l.CommandText = "INSERT INTO ENV_BONOS (CODOFI, CONGUI, BONO) VALUES (@CODOFI, @CONGUI, @BONO)";
                    objCommand_l.CommandType = CommandType.Text;
                    objCommand_l.Parameters.AddWithValue("@CODOFI", objOficina_l.Codigo);
                    objCommand_l.Parameters.AddWithValue("@CONGUI", strConsecutivo_l);
                    objCommand_l.Parameters.AddWithValue("@BONO", strBono_l);
                    objCommand_l.ExecuteNonQuery();
                }

                // Writes the first history entry for the new waybill, with the initial state and
                // the office's country and city, in the same transaction.
                HistoricoGuia.AdicionarEstado(
                    objTransaction_l,
                    objOficina_l.Codigo,
                    strConsecutivo_l,
                    objEstadoGuia_l,
                    objOficina_l.Pais.Codigo,
                    objOficina_l.Ciudad.Codigo);

                // Adiciona las observaciones
                foreach (ObservacionGuia objObservacion_l in arrObservaciones_l)
                {
                    // Each observation is stamped with office, waybill number, current state and
                    // country before it is saved, so values it carried before are overwritten.
                    objObservacion_l.Oficina = objOficina_l.Codigo;
                    objObservacion_l.ConsecutivoGuia = strConsecutivo_l;
                    objObservacion_l.Estado = objEstadoGuia_l.Codigo;
                    objObservacion_l.Pais = objOficina_l.Pais.Codigo;
                    objObservacion_l.AdicionarObservacion(objTransaction_l);
                }

                // Adicionar los pagos.
                foreach (Pago objPago_l in arrPagos_l)
                {
                    // Payments get office, waybill number and country before they are saved in the
                    // transaction.
                    objPago_l.Oficina = objOficina_l.Codigo;
                    objPago_l.ConsecutivoGuia = strConsecutivo_l;
                    objPago_l.Pais = objOficina_l.Pais.Codigo;
                    objPago_l.AdicionarPago(objTransaction_l);
                }

                // Only the last concept with code 750 counts. The "Mostrar" list is handled after
                // the liquidation list, so a 750 there wins: 10 in the first list and 15 in the
                // second leave 15.
                dblValorSeguro = 0;
                foreach (ConceptoLiquidacionGuia objConceptoGuia_l in arrConceptosLiquidacion_l)
                {
                    objConceptoGuia_l.Oficina = objOficina_l.Codigo;
                    objConceptoGuia_l.ConsecutivoGuia = strConsecutivo_l;
                    objConceptoGuia_l.AdicionarConcepto(objTransaction_l);

                    if (objConceptoGuia_l.Concepto == 750)
                    {
                        dblValorSeguro = objConceptoGuia_l.Valor;
                    }
                }

                // Conceptos Mostrar
                foreach (ConceptoLiquidacionGuia objConceptoGuia_l in arrConceptosLiquidacionMostrar_l)
                {
                    objConceptoGuia_l.Oficina = objOficina_l.Codigo;
                    objConceptoGuia_l.ConsecutivoGuia = strConsecutivo_l;
                    // Display concepts also copy the waybill's weight, declared value and insured
                    // value before they are saved.
                    objConceptoGuia_l.Peso = dblPeso_l;
                    objConceptoGuia_l.ValorDeclarado = dblValorDeclarado_l;
                    objConceptoGuia_l.ValorAsegurado = dblValorAsegurado_l;
                    objConceptoGuia_l.AdicionarConceptoMostrar(objTransaction_l);

                    if (objConceptoGuia_l.Concepto == 750)
                    {
                        dblValorSeguro = objConceptoGuia_l.Valor;
                    }
                }

                // Conceptos Adicionales
                foreach (ConceptoValorAdicionalGuia objConceptoAdicionalGuia_l in arrConceptosAdicionales_l)
                {
                    // Additional-value concepts only get office and waybill number before they are
                    // saved.
                    objConceptoAdicionalGuia_l.Oficina = objOficina_l.Codigo;
                    objConceptoAdicionalGuia_l.ConsecutivoGuia = strConsecutivo_l;
                    objConceptoAdicionalGuia_l.AdicionarConceptoAdicional(objTransaction_l);
                }

                // El contenido
                if (ContenidoGuia != null)
                {
                    // Contents are optional; when ContenidoGuia is null nothing is written for
                    // them.
                    ContenidoGuia.Oficina = objOficina_l.Codigo;
                    ContenidoGuia.Guia = strConsecutivo_l;
                    ContenidoGuia.Insertar(objTransaction_l);
                }

                // Adicionar Asientos guia
                AsientosDocumento objAsientoGuia_l = new AsientosDocumento(objOficina_l, 10);


                // Office parameters are looked up for the route from the office's country to the
                // recipient's country, and use the Producto property rather than objProducto_l.
                BRIDEVEL.Clases.Administracion.ParametrosOficina objParametrosOficina_l = new BRIDEVEL.Clases.Administracion.ParametrosOficina(objOficina_l, new BRIDEVEL.Clases.Administracion.Ruta(objOficina_l.Pais.Codigo, objDestinatario_l.Ciudad.Pais), Producto);

                // Commissions and costs from the office parameters are handed to EvaluarAsientos
                // under these four keys.
                System.Collections.IDictionary objParametrosCalculados_l = new System.Collections.Hashtable();
                objParametrosCalculados_l.Add("PRCCOMPES", objParametrosOficina_l.ComisionPeso);
                objParametrosCalculados_l.Add("PRCCOMDOM", objParametrosOficina_l.ComisionDomicilio);
                objParametrosCalculados_l.Add("PRCCOSTAQ", objParametrosOficina_l.CostoTaquilla);
                objParametrosCalculados_l.Add("PRCCOSDOM", objParametrosOficina_l.CostoDomicilio);

                System.Collections.IDictionary objParametrosGuia_l = new System.Collections.Hashtable();
                objParametrosGuia_l.Add("CODOFI", objOficina_l.Codigo);
                objParametrosGuia_l.Add("CONGUI", strConsecutivo_l);
                // The home-delivery flag goes in as the integer 1 or 0, not as a bool.
                if (bolEntregaDomicilio_l)
                {
                    objParametrosGuia_l.Add("INDENTDOM", 1);
                }
                else
                {
                    objParametrosGuia_l.Add("INDENTDOM", 0);
                }

                // Entry evaluation runs in the transaction and fills Asientos. Each resulting
                // entry is copied into an AsientoContableGuia together with the waybill number and
                // the document's DocumentoOrigen, then saved.
                objAsientoGuia_l.EvaluarAsientos(objParametrosCalculados_l, objParametrosGuia_l, objTransaction_l);

                foreach (AsientoContable objAsientoContable_l in objAsientoGuia_l.Asientos.Values)
                {
                    AsientoContableGuia objAsientoContableGuia_l = new AsientoContableGuia();

                    objAsientoContableGuia_l.OficinaCuenta = objAsientoContable_l.OficinaCuenta;
                    objAsientoContableGuia_l.VendorID = objAsientoContable_l.OficinaCuenta.VendorID;
                    objAsientoContableGuia_l.ConsecutivoGuia = strConsecutivo_l;
                    objAsientoContableGuia_l.TipoCuenta = objAsientoContable_l.TipoCuenta;
                    objAsientoContableGuia_l.Cuenta = objAsientoContable_l.Cuenta;
                    objAsientoContableGuia_l.Descripcion = objAsientoContable_l.Descripcion;
                    objAsientoContableGuia_l.DocumentoOrigen = objAsientoGuia_l.DocumentoOrigen;
                    objAsientoContableGuia_l.NaturalezaAsiento = objAsientoContable_l.NaturalezaAsiento;
                    objAsientoContableGuia_l.TipoDistribucion = objAsientoContable_l.TipoDistribucion;
                    objAsientoContableGuia_l.Valor = objAsientoContable_l.Valor;

                    objAsientoContableGuia_l.AdicionarAsciento(objTransaction_l);
                }

                double dblUnidadesPuntos_l = Convert.ToDouble(ConfigurationSettings.AppSettings["PuntosPorUnidMoneda"]);
                bool bolAcumulaPuntos_l = new BRIDEVEL.Clases.Productos.ParametrosProducto(objOficina_l.Pais.Codigo, objDestinatario_l.Ciudad.Pais, objProducto_l.Codigo, objTipoEnvio_l.Codigo).AcumulaPuntos;

                dblValorSeguro = dblValorSeguro * dblUnidadesPuntos_l;
                // The client earns "G" points only when a birthday is recorded, the client is not
                // corporate and the product parameters for this route and shipping type allow
                // points.
                if ((objCliente_l.FechaCumpleanos != DateTime.MinValue && !objCliente_l.Corporativo) && bolAcumulaPuntos_l)
                {
                    BRIDEVEL.Clases.Administracion.MovimientoPuntos.InsertarMovimientoPuntos(
                    objTransaction_l,
                    objCliente_l.Codigo,
                    fecFechaRegistro_l.Date,
                    "G",
                    "Envio guia Numero : " + objOficina_l.Codigo + "-" + strConsecutivo_l,
                    Convert.ToInt32(dblValorSeguro),
                    objOficina_l.Codigo,
                    strConsecutivo_l);
                }

                // Referral points go to CodigoReferido in a fixed amount from PuntosReferidos,
                // with type "R". Eligibility is checked against objClienteOriginal_l, not
                // objCliente_l, and the rule is applied on each call whenever a referrer code is
                // present.
                if (objCliente_l.CodigoReferido > 0 && objClienteOriginal_l.FechaCumpleanos != DateTime.MinValue && !objClienteOriginal_l.Corporativo)
                {
                    BRIDEVEL.Clases.Administracion.MovimientoPuntos.InsertarMovimientoPuntos(
                    objTransaction_l,
                    objCliente_l.CodigoReferido,
                    fecFechaRegistro_l.Date,
                    "R",
                    "Nuevo cliente referido : " + Convert.ToString(objCliente_l.Codigo),
                    Convert.ToInt32(ConfigurationSettings.AppSettings["PuntosReferidos"]),
                    objOficina_l.Codigo,
                    strConsecutivo_l);
                }

                // Valida codigo de seguridad y lo actualiza
                if (intCodigoSeguridad_l > 0)
                {
                    // A security code is handled only when it is positive. The validation
                    // procedure returns a four-character @MSG; "0004" or "0005" throws, which
                    // rolls back the whole waybill, and that code becomes the method's return
                    // value. Any other message goes on.
                    SqlCommand objCommandCodSeg_l = new SqlCommand("ENV_VALIDARCODIGOSEGURIDAD", objConnection_l);
                    objCommandCodSeg_l.CommandType = CommandType.StoredProcedure;
                    objCommandCodSeg_l.Transaction = objTransaction_l;

                    SqlParameter paraCodSeg;

                    paraCodSeg = new SqlParameter("@CODSEG", SqlDbType.Int);
                    paraCodSeg.Value = intCodigoSeguridad_l;
                    objCommandCodSeg_l.Parameters.Add(paraCodSeg);

                    SqlParameter paraCodUsu;

                    paraCodUsu = new SqlParameter("@CODUSU", SqlDbType.Int);
                    paraCodUsu.Value = intUsuario_l;
                    objCommandCodSeg_l.Parameters.Add(paraCodUsu);

                    SqlParameter paraCodCli;

                    paraCodCli = new SqlParameter("@CODCLI", SqlDbType.Int);
                    paraCodCli.Value = objCliente_l.Codigo;
                    objCommandCodSeg_l.Parameters.Add(paraCodCli);

                    SqlParameter paraMensaje;

                    paraMensaje = new SqlParameter("@MSG", SqlDbType.VarChar, 4);
                    paraMensaje.Direction = ParameterDirection.Output;
                    objCommandCodSeg_l.Parameters.Add(paraMensaje);

                    objCommandCodSeg_l.ExecuteNonQuery();

                    if (paraMensaje.Value.ToString() == "0004")
                    {
                        throw new Exception("0004");
                    }
                    else if (paraMensaje.Value.ToString() == "0005")
                    {
                        throw new Exception("0005");
                    }

                    // After a code passes validation, it is marked as used, linked to this office
                    // and waybill, with the registration date, the usage flag set to 1, the user
                    // and Cliente.Codigo.
                    SqlCommand objCommandUdCodSeg_l = new SqlCommand("ENV_UPDATEGUIACODIGO", objConnection_l);
                    objCommandUdCodSeg_l.CommandType = CommandType.StoredProcedure;
                    objCommandUdCodSeg_l.Transaction = objTransaction_l;


                    SqlParameter paraUdCodSeg;

                    paraUdCodSeg = new SqlParameter("@CODSEG", SqlDbType.Int);
                    paraUdCodSeg.Value = intCodigoSeguridad_l;
                    objCommandUdCodSeg_l.Parameters.Add(paraUdCodSeg);

                    SqlParameter paraUdCodOfi;

                    paraUdCodOfi = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                    paraUdCodOfi.Value = objOficina_l.Codigo;
                    objCommandUdCodSeg_l.Parameters.Add(paraUdCodOfi);

                    SqlParameter paraUdCodGui;

                    paraUdCodGui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                    paraUdCodGui.Value = strConsecutivo_l;
                    objCommandUdCodSeg_l.Parameters.Add(paraUdCodGui);

                    SqlParameter paraUdFechaUtilizado;

                    paraUdFechaUtilizado = new SqlParameter("@FECUTILIZADO", SqlDbType.DateTime);
                    paraUdFechaUtilizado.Value = fecFechaRegistro_l.Date;
                    objCommandUdCodSeg_l.Parameters.Add(paraUdFechaUtilizado);

                    SqlParameter paraUdIndUtilizado;

                    paraUdIndUtilizado = new SqlParameter("@INDUTILIZADO", SqlDbType.Bit);
                    paraUdIndUtilizado.Value = 1;
                    objCommandUdCodSeg_l.Parameters.Add(paraUdIndUtilizado);

                    SqlParameter paraUdCodUsu;

                    paraUdCodUsu = new SqlParameter("@CODUSU", SqlDbType.Int);
                    paraUdCodUsu.Value = intUsuario_l;
                    objCommandUdCodSeg_l.Parameters.Add(paraUdCodUsu);

                    SqlParameter paraUdCodCli;

                    paraUdCodCli = new SqlParameter("@CODCLI", SqlDbType.Int);
                    paraUdCodCli.Value = Cliente.Codigo;
                    objCommandUdCodSeg_l.Parameters.Add(paraUdCodCli);

                    objCommandUdCodSeg_l.ExecuteNonQuery();
                }

                // Fin Validacion codigo de seguridad

                objTransaction_l.Commit();

                // The email is sent only after the commit, keyed by office code and waybill number
                // joined with no separator: office "A1" and number "77" give "A177".
                try
                {
                    EmailEstados.EnviarEmail(objOficina_l.Codigo + strConsecutivo_l, objCliente_l.Codigo, 1, objEstadoGuia_l.Codigo, fecFechaRegistro_l.Date, null);
                }
                catch (Exception)
                {
                    // La guia ya quedo registrada; el envio del correo no afecta el resultado.
                }


                // An empty string tells the caller the waybill was saved; any other value is an
                // error message.
                objConnection_l.Close();
                return string.Empty;
            }
            catch (Exception ex_l)
            {
                // The rollback undoes every write made through the transaction, and the exception
                // message, possibly a security-code result such as "0004", is returned instead of
                // thrown.
                objTransaction_l.Rollback();
                objConnection_l.Close();
                return ex_l.Message;
            }

        }

        /// <summary>
        /// Actualiza los datos del destinatario de la guia
        /// </summary>
        public void ActualizarDestinatario()
        {
            // Needs office and waybill number already set, that is, a waybill that is already
            // saved. The recipient data comes from the Destinatario property. It uses no
            // transaction, and exceptions reach the caller.
            BRIDEVEL.Componentes.BD.BDAcceso objBDAcceso_l = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objConnection_l = objBDAcceso_l.GetConnectionPVentas();
            SqlCommand objCommand_l = new SqlCommand("ENV_ACTUALIZARDESTINATARIOGUIA", objConnection_l);
            objCommand_l.CommandType = CommandType.StoredProcedure;

            SqlParameter objParameter_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParameter_l.Value = objOficina_l.Codigo;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objParameter_l.Value = strConsecutivo_l;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objParameter_l.Value = this.Destinatario.Ciudad.Pais;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@APEDES", SqlDbType.VarChar, 50);
            objParameter_l.Value = this.Destinatario.Apellido;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@NOMDES", SqlDbType.VarChar, 50);
            objParameter_l.Value = this.Destinatario.Nombre;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@DIRDES", SqlDbType.VarChar, 100);
            objParameter_l.Value = this.Destinatario.Direccion;
            objCommand_l.Parameters.Add(objParameter_l);

            objParameter_l = new SqlParameter("@TELDES", SqlDbType.VarChar, 50);
            objParameter_l.Value = this.Destinatario.Telefono;
            objCommand_l.Parameters.Add(objParameter_l);

            SqlParameter paraIdDes;
            paraIdDes = new SqlParameter("@IDEDES", SqlDbType.VarChar, 20);
            paraIdDes.Value = this.Destinatario.Identificacion;
            objCommand_l.Parameters.Add(paraIdDes);

            SqlParameter paraNumPre;
            paraNumPre = new SqlParameter("@NUMPREFAC", SqlDbType.VarChar, 20);
            // Unlike the insert, which always sends DBNull here, this call sends
            // strNumeroPrefactura as the pre-invoice number.
            paraNumPre.Value = strNumeroPrefactura;
            objCommand_l.Parameters.Add(paraNumPre);


            objConnection_l.Open();
            objCommand_l.ExecuteNonQuery();
            objConnection_l.Close();
        }

        #endregion
    }
}
