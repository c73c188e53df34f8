/*
 * Computes the price breakdown of a shipment for the point of sale. CalcularLiquidacion gathers
 * its inputs into a Hashtable under short keys, filled from the shipment type, bono, route,
 * product parameters, office and postage lookups, hands it to FormulasRuta.LiquidarFormula, and
 * copies the resulting formulas into three DataTables. A second formula run follows the office's
 * HabilitadaBalanza setting when it is on, and its values feed every output table. Any exception
 * is turned into a one-row message table instead of being thrown, so callers must inspect which
 * table came back.
 */
#region Using directives

using System;
using System.Data;
using BRIDEVEL.Clases.FormulacionEnvio;
using System.Collections;
using BRIDEVEL.Clases.Administracion;
using BRIDEVEL.Clases.Productos;
using System.Configuration;

#endregion

namespace BRIDEVEL.Clases
{
    /// <summary>
    /// Clase que maneja la liquidación en el punto de ventas
    /// </summary>
    public class Liquidacion
    {

        #region Declaraciones

        private string strCodigoOficina_l;

        #endregion

        #region _

        public Liquidacion()
        {
        }

        #endregion

        #region Propiedades

        public string Oficina
        {
            get { return strCodigoOficina_l; }
            set { strCodigoOficina_l = value; }
        }


        #endregion

        #region Métodos

        /// <summary>
        /// Short overload that forwards to the full one with client 0, an empty destination city,
        /// quantity 1, user 0, client session 0 and one guide, passing decPorcentual through as the
        /// bono percentage.
        /// </summary>
        public static DataSet CalcularLiquidacion(
                                                string strOficina_p, string strCodCiuOri_p,
                                                string strCodPaiOri_p, string strCodPaiDes_p, int intCodTipProd_p, int intCodTipEnv_p,
                                                double fltPeso_p, double fltValorDeclarado_p, double fltValorAsegurado_p,
                                                 sbyte sbEsDomicilio_p, string strBono_p, sbyte sbEsCollect_p,
                                                double fltTotalAdicionales_p, decimal decPorcentual = 0m)
        {
            return CalcularLiquidacion(strOficina_p, strCodCiuOri_p,
                                                 strCodPaiOri_p, strCodPaiDes_p, intCodTipProd_p, intCodTipEnv_p,
                                                 fltPeso_p, fltValorDeclarado_p, fltValorAsegurado_p,
                                                  sbEsDomicilio_p, strBono_p, sbEsCollect_p,
                                                 fltTotalAdicionales_p, 0, string.Empty, 1, 0,0,1, decPorcentual);
        }
        
      
        /// <summary>
        /// Full calculation: intCliente_p, strCiudadDestino_p, intUsuario, intSessionCliente and
        /// cantidadGuias go to the first formula run, and a positive decPorcentaje replaces the
        /// bono's stored percentage.
        /// </summary>
        public static DataSet CalcularLiquidacion(
                                                string strOficina_p, string strCodCiuOri_p,
                                                string strCodPaiOri_p, string strCodPaiDes_p, int intCodTipProd_p, int intCodTipEnv_p,
                                                double fltPeso_p, double fltValorDeclarado_p, double fltValorAsegurado_p,
                                                 sbyte sbEsDomicilio_p, string strBono_p, sbyte sbEsCollect_p,
                                                double fltTotalAdicionales_p , int intCliente_p , string strCiudadDestino_p, int intCantidad = 1,
                                                int intUsuario=0, int intSessionCliente = 0, int cantidadGuias = 1, decimal decPorcentaje = 0m)
        {
            // Created before the try so the catch block can fill and return it; on success it is
            // never used.
            DataTable objTable = new DataTable("Resultado");
            DataRow objRow;

            try
            {
                // Every input for the formulas is stored under a fixed key, and Hashtable.Add
                // throws on a repeated key, so each key must be added exactly once per call.
                IDictionary htbValoresLiquidacion = new Hashtable();
                decimal decPorcentajeBono = 0m;
                TipoEnvio objTipoEnvio = new TipoEnvio(intCodTipEnv_p);

                // A bono only counts when strBono_p has non-blank text; then a decPorcentaje above
                // zero wins over the BonoDescuento lookup. For example a bono with decPorcentaje
                // 10 gives PRCDESBON 10 without a lookup, with 0 it takes objBono.Porcentaje, and
                // a blank bono gives 0. A null strBono_p throws here and ends in the error table.
                if (strBono_p.Trim().Length > 0)
                {
                    if (decPorcentaje > decimal.Zero)
                    {
                        decPorcentajeBono = decPorcentaje;
                    }
                    else
                    {
                        BonoDescuento objBono = new BonoDescuento(strBono_p.Trim());
                        decPorcentajeBono = objBono.Porcentaje;
                    }
                }
                htbValoresLiquidacion.Add("PRCDESBON", decPorcentajeBono);

                htbValoresLiquidacion.Add("PESENV", fltPeso_p);
                // Declared and insured values enter the calculation only when the shipment type
                // requires insurance; otherwise both go in as 0, while the display tables below
                // still show the caller's values.
                if (objTipoEnvio.RequiereSeguro)
                {
                    htbValoresLiquidacion.Add("VALDEC", fltValorDeclarado_p);
                    htbValoresLiquidacion.Add("VALASE", fltValorAsegurado_p);
                }
                else
                {
                    htbValoresLiquidacion.Add("VALDEC", 0);
                    htbValoresLiquidacion.Add("VALASE", 0);
                }

                //Valor Entrega domicilio
                if (Convert.ToBoolean(sbEsDomicilio_p))
                {
                    // Any non-zero sbEsDomicilio_p counts as home delivery and adds the route's
                    // delivery value for the origin and destination pair; zero adds 0.
                    Ruta objRuta = new Ruta(strCodPaiOri_p, strCodPaiDes_p);
                    htbValoresLiquidacion.Add("VALENTDOM", objRuta.ValorEntregaDomicilio);
                }
                else
                {
                    htbValoresLiquidacion.Add("VALENTDOM", 0);
                }

               //Valores Producto
                ParametrosProducto par = new ParametrosProducto( strCodPaiOri_p, strCodPaiDes_p, intCodTipProd_p, intCodTipEnv_p);
                // Product parameters for the origin, destination, product type and shipment type
                // supply the percentage, tax and fee entries, while CANT takes cantidadGuias.
                htbValoresLiquidacion.Add("PRCDEC", par.PrcAplicarDeclarado);
                htbValoresLiquidacion.Add("PRCASE", par.PrcAplicarAsegurado);
                htbValoresLiquidacion.Add("VALBASINC", par.ValBaseIncremental);
                htbValoresLiquidacion.Add("CANT", cantidadGuias);
                htbValoresLiquidacion.Add("PORC_SERVICIOCOMPRA", par.prcServicioCompra);
                htbValoresLiquidacion.Add("PRCIVA", par.IVA);
                htbValoresLiquidacion.Add("PRCIVAORI", par.IVAORI);
                htbValoresLiquidacion.Add("PRCARL", par.ARANCEL);
                htbValoresLiquidacion.Add("PRCITBM", par.ITBM);
                htbValoresLiquidacion.Add("PRCCOMBUS", par.COMBUSTIBLE);
                htbValoresLiquidacion.Add("VALIMPDOC", par.IMPUESTODOC);
                // The product's collect fee is added only for a non-zero sbEsCollect_p; otherwise
                // VALCOLLECT is 0.
                if (Convert.ToBoolean(sbEsCollect_p))
                    htbValoresLiquidacion.Add("VALCOLLECT", par.ValorServicioCollect);
                else
                    htbValoresLiquidacion.Add("VALCOLLECT", 0);

                htbValoresLiquidacion.Add("VALADICIONALES", fltTotalAdicionales_p);

                // The office is loaded once and used both for the freight regional and for the
                // HabilitadaBalanza switch further down.
                Oficina objOficina = new Oficina(System.Convert.ToString(strOficina_p));

                // The freight percentage comes from the route parameters of the office's Regional
                // only when the shipment type applies freight; otherwise PRCFLT is 0.
                if (objTipoEnvio.AplicarFlete)
                    {
                        ParametrosRuta parRuta = new ParametrosRuta(new Ruta(strCodPaiOri_p, strCodPaiDes_p), objOficina.Regional);
                        htbValoresLiquidacion.Add("PRCFLT", parRuta.PorcentajeFlete);
                    }
                    else
                    { htbValoresLiquidacion.Add("PRCFLT", 0); }

                //si aplica franqueo se calcula el valor y se agregan los valores a la variable
                if (objTipoEnvio.FranqueoPostal)
                    {
                        // Postage is looked up by the origin parameter and the weight only for
                        // shipment types marked FranqueoPostal; otherwise VALFRAPOS is 0.
                        Franqueo objFranqueo = new Franqueo(strCodPaiOri_p, fltPeso_p);
                        htbValoresLiquidacion.Add("VALFRAPOS", objFranqueo.ValorUnidad);
                    }
                    else
                    { htbValoresLiquidacion.Add("VALFRAPOS", 0); }

                  //CALCULO DE LA LIQUIDACION

                FormulasRuta objFormulasRuta = new FormulasRuta(strCodPaiOri_p, strCodPaiDes_p);
                // The first run always has HabilitadaBalanza off and uses the caller's client,
                // user, session and guide count.
                objFormulasRuta.HabilitadaBalanza = false;
                objFormulasRuta.LiquidarFormula(strCodCiuOri_p, intCodTipProd_p, intCodTipEnv_p, htbValoresLiquidacion, intCliente_p,
                                                strOficina_p, strCiudadDestino_p, intUsuario, intSessionCliente,cantidadGuias);

                    //SE LIQUIDA CON BALANZA CUANDO ES NECESARIO
                    FormulasRuta objFormulasRutaBalanza = new FormulasRuta(strCodPaiOri_p, strCodPaiDes_p);
                    // The second run copies the office setting; when it is on, that run is
                    // liquidated with user 0, session 0 and one guide, reusing the same Hashtable
                    // of inputs.
                    objFormulasRutaBalanza.HabilitadaBalanza = objOficina.HabilitadaBalanza;

                // SE AGREGO PARA EVITAR ERROR POR FORMULAS NO CALCULADAS CON LA BALANZA
                if (!objOficina.HabilitadaBalanza)
                {
                    // Without a balanza both variables point to the same object, so the loops
                    // below read a single set of formulas and LiquidarFormula runs only once.
                    objFormulasRutaBalanza = objFormulasRuta;
                }
                    //si tiene balanza se hace calculo de la formula sugerida
                    else
                    {
                        objFormulasRutaBalanza.LiquidarFormula(strCodCiuOri_p, intCodTipProd_p, intCodTipEnv_p, htbValoresLiquidacion, intCliente_p,
                                             strOficina_p, strCiudadDestino_p, 0, 0, 1);
                    }

                    //crea datatable para el resultado liquidacion
                    //este datatable muestra resultado de la liquidacion
                    //sin flete ni iva
                    DataTable objResultado = new DataTable("Liquidacion");
                    objResultado.Columns.Add("CODVALFOR", typeof(int));
                    objResultado.Columns.Add("NOMVALFOR", typeof(string));
                    objResultado.Columns.Add("VALOR", typeof(double));

                    //crea datatable para el resultado liquidacion
                    DataTable objResultadoMostrar = new DataTable("LiquidacionMostrar");
                    objResultadoMostrar.Columns.Add("CODVALFOR", typeof(int));
                    objResultadoMostrar.Columns.Add("NOMVALFOR", typeof(string));
                    objResultadoMostrar.Columns.Add("VALOR", typeof(double));
                    objResultadoMostrar.Columns.Add("PESO", typeof(double));
                    objResultadoMostrar.Columns.Add("VALORDECLARADO", typeof(double));
                    objResultadoMostrar.Columns.Add("VALORASEGURADO", typeof(double));

                    //crea datatable para el resultado liquidacion de box
                    DataTable objResultadoBoxMostrar = new DataTable("LiquidacionBoxMostrar");
                    objResultadoBoxMostrar.Columns.Add("CODVALFOR", typeof(int));
                    objResultadoBoxMostrar.Columns.Add("NOMPUBBOX", typeof(string));
                    objResultadoBoxMostrar.Columns.Add("VALOR", typeof(double));
                    objResultadoBoxMostrar.Columns.Add("PESO", typeof(double));
                    objResultadoBoxMostrar.Columns.Add("VALORDECLARADO", typeof(double));
                    objResultadoBoxMostrar.Columns.Add("VALORASEGURADO", typeof(double));

                    //recorre las formulas para mostrar el detalle de la liquidacion de cada guia en el punto de ventas
                    foreach (int intKey in objFormulasRutaBalanza.Formulas.Keys)
                    {
                        // One display row per formula key, holding the formula name and value plus
                        // the caller's weight, declared and insured values repeated on every row.
                        DataRow objRowMostrar = objResultadoMostrar.NewRow();
                        objRowMostrar["CODVALFOR"] = intKey;
                        objRowMostrar["NOMVALFOR"] = ((FormulaLiquidacion)objFormulasRutaBalanza.Formulas[intKey]).Nombre;
                        objRowMostrar["VALOR"] = ((FormulaLiquidacion)objFormulasRutaBalanza.Formulas[intKey]).Valor * 1;
                        objRowMostrar["PESO"] = fltPeso_p;
                        objRowMostrar["VALORDECLARADO"] = fltValorDeclarado_p;
                        objRowMostrar["VALORASEGURADO"] = fltValorAsegurado_p;
                        objResultadoMostrar.Rows.Add(objRowMostrar);
                    }

                    //recorre las formulas para mostrar el detalle de la liquidacion de cada box en el punto de ventas
                    foreach (int intKey in objFormulasRutaBalanza.Formulas.Keys)
                    {
                        // Same rows as the display table but labelled with NombreBox, for the box
                        // view.
                        DataRow objRowMostrar = objResultadoBoxMostrar.NewRow();
                        objRowMostrar["CODVALFOR"] = intKey;
                        objRowMostrar["NOMPUBBOX"] = ((FormulaLiquidacion)objFormulasRutaBalanza.Formulas[intKey]).NombreBox;
                        objRowMostrar["VALOR"] = ((FormulaLiquidacion)objFormulasRutaBalanza.Formulas[intKey]).Valor * 1;
                        objRowMostrar["PESO"] = fltPeso_p;
                        objRowMostrar["VALORDECLARADO"] = fltValorDeclarado_p;
                        objRowMostrar["VALORASEGURADO"] = fltValorAsegurado_p;
                        objResultadoBoxMostrar.Rows.Add(objRowMostrar);
                    }

                    //recorre las formulas para el resultado de la liquidacion de cada guia
                    foreach (int intKey in objFormulasRuta.Formulas.Keys)
                    {
                        // Keys and names come from the first run while VALOR comes from the
                        // balanza run, so with a balanza enabled this table lists the first run's
                        // concepts priced by the second; without one both are the same object.
                        DataRow objRowMostrar = objResultado.NewRow();
                        objRowMostrar["CODVALFOR"] = intKey;
                        objRowMostrar["NOMVALFOR"] = ((FormulaLiquidacion)objFormulasRuta.Formulas[intKey]).Nombre;
                        objRowMostrar["VALOR"] = ((FormulaLiquidacion)objFormulasRutaBalanza.Formulas[intKey]).Valor * 1;
                        objResultado.Rows.Add(objRowMostrar);
                    }

                    // Only the DefaultView is sorted, so Rows keep insertion order; consumers that
                    // bind to the view see CODVALFOR in ascending order.
                    if (objResultadoMostrar.Rows.Count != 0 && objResultadoMostrar != null)
                    {
                        //Se ordenan las dos tablas por el código del concepto.
                        objResultadoMostrar.DefaultView.Sort = "CODVALFOR ASC";
                        objResultadoBoxMostrar.DefaultView.Sort = "CODVALFOR ASC";
                    }

                    bool redondeoMiles = false;
                    // A missing RedondeoMiles setting means no rounding; a present value must
                    // parse as true or false, otherwise Convert.ToBoolean throws and the error
                    // table is returned.
                    if (ConfigurationManager.AppSettings["RedondeoMiles"] != null)
                    {
                        redondeoMiles = Convert.ToBoolean(ConfigurationManager.AppSettings["RedondeoMiles"].ToString());
                    }

                    if (redondeoMiles)
                    {
                        foreach (DataRow row in objResultadoMostrar.Rows)
                        {
                            // Rounds to the nearest hundred with Math.Round's default
                            // round-half-to-even rule: 12345 gives 123.45, then 123, then 12300;
                            // 12250 gives 122.5, then 122, then 12200; 12350 gives 123.5, then
                            // 124, then 12400.
                            row["VALOR"] = Math.Round((Convert.ToDouble(row["VALOR"].ToString()) / 100)) * 100;
                        }
                        foreach (DataRow row in objResultado.Rows)
                        {
                            row["VALOR"] = Math.Round((Convert.ToDouble(row["VALOR"].ToString()) / 100)) * 100;
                        }
                        foreach (DataRow row in objResultadoBoxMostrar.Rows)
                        {
                            row["VALOR"] = Math.Round((Convert.ToDouble(row["VALOR"].ToString()) / 100)) * 100;
                        }
                    }

                    // The table order is fixed for callers: index 0 is LiquidacionMostrar, 1 is
                    // Liquidacion and 2 is LiquidacionBoxMostrar.
                    DataSet objReturn = new DataSet();
                    objReturn.Tables.Add(objResultadoMostrar);
                    objReturn.Tables.Add(objResultado);
                    objReturn.Tables.Add(objResultadoBoxMostrar);
                    return objReturn;
            }
            catch (Exception objErr)
            {
                // Failures anywhere above, from lookups, formulas or setting parsing, become a
                // single row in the Resultado table, with the exception message appended to the
                // user-facing text.
                objRow = objTable.NewRow();

                if (objTable.Columns.Count == 0)
                {
                    objTable.Columns.Add("TIPORESULTADO", Type.GetType("System.String"));
                    objTable.Columns.Add("DESCRIPTIVORESULTADO", Type.GetType("System.String"));
                    objTable.Columns.Add("VALORRESULTADO", Type.GetType("System.String"));
                }

                objRow["TIPORESULTADO"] = "Mensajes";
                objRow["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                objRow["VALORRESULTADO"] = "La liquidación no se ha podido realizar. Verifique los datos suministrados. (" + objErr.Message + ")";

                objTable.Rows.Add(objRow);

                DataSet objReturn = new DataSet();

                objReturn.Tables.Add(objTable);


                // The error DataSet holds only the Resultado table with its three text columns, so
                // callers can tell failure from success by the first table's name.
                return objReturn;
            }
        }

        #endregion
    }
}
