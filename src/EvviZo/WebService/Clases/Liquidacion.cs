/*
 * Computes the price breakdown of a shipment. It collects rates, percentages and flags from
 * several lookup objects into a keyed Hashtable and hands that table to a FormulasRuta formula
 * engine for the route. The short overload forwards to the full one with fixed defaults. The full
 * method may run the formulas a second time using the office's scale setting, then turns the
 * results into three DataTables, optionally rounded to hundreds. Any exception inside is turned
 * into a one-table DataSet carrying an error message rather than being thrown.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Configuration;
using System.Web.Configuration;


namespace BraneTro.Clases
{
  /// <summary>
  /// Instances only carry an office code; both calculation overloads are static and take all their
  /// inputs as parameters.
  /// </summary>
  public class Liquidacion
  {
    #region [Atributos]
    private string strCodigoOficina_l;
    #endregion
    #region [Propiedades]
    public string Oficina { get { return strCodigoOficina_l; } set { strCodigoOficina_l = value; } }
    #endregion
    #region Constructores
    public Liquidacion()
    {
    }
    #endregion
    #region Metodos
    /// <summary>
    /// Convenience overload that maps decPorcentual onto decPorcentaje and fixes intCantidad=1,
    /// intUsuario=0, intSessionCliente=0 and cantidadGuias=1. intCliente_p and strCiudadDestino_p
    /// move ahead of those quantity arguments in the target signature.
    /// </summary>
    public static DataSet CalcularLiquidacion(string strOficina_p, string strCodCiuOri_p, string strCodPaiOri_p, string strCodPaiDes_p,
           int intCodTipProd_p, int intCodTipEnv_p, double fltPeso_p, double fltValorDeclarado_p, double fltValorAsegurado_p,
           sbyte sbEsDomicilio_p, string strBono_p, sbyte sbEsCollect_p, double fltTotalAdicionales_p, decimal decPorcentual = 0, int intCliente_p = 0, string strCiudadDestino_p = "")
    {
      return CalcularLiquidacion( strOficina_p, strCodCiuOri_p, strCodPaiOri_p, strCodPaiDes_p,
       intCodTipProd_p, intCodTipEnv_p, fltPeso_p, fltValorDeclarado_p, fltValorAsegurado_p,
       sbEsDomicilio_p, strBono_p, sbEsCollect_p, fltTotalAdicionales_p, intCliente_p, strCiudadDestino_p,1,0,0, 1, decPorcentual);
    }

      /// <summary>
      /// On success it returns three tables, indexed by position: 0 is LiquidacionMostrar, 1 is
      /// Liquidacion and 2 is LiquidacionBoxMostrar. On failure it returns a single Resultado table
      /// with one error row, so callers can tell the two cases apart by table name or count.
      /// </summary>
      public static DataSet CalcularLiquidacion(string strOficina_p, string strCodCiuOri_p, string strCodPaiOri_p, string strCodPaiDes_p, 
      int intCodTipProd_p, int intCodTipEnv_p, double fltPeso_p, double fltValorDeclarado_p, double fltValorAsegurado_p, 
      sbyte sbEsDomicilio_p, string strBono_p, sbyte sbEsCollect_p, double fltTotalAdicionales_p, int intCliente_p, string strCiudadDestino_p, 
      int intCantidad = 1, int intUsuario = 0, int intSessionCliente = 0, int cantidadGuias = 1, decimal decPorcentaje = 0 )
    {
      DataSet dtsDataSet;

      DataTable objDataTable = new DataTable("Resultado");
      try
      {
        IDictionary hstValores = new Hashtable();
        decimal decPorcentajeBono = 0;

        // A blank bonus code gives a discount of 0. For a non-blank code, decPorcentaje is used as
        // given when it is above 0; otherwise the percentage is read from BonoDescuento for the
        // trimmed code. A null strBono_p throws at Trim and ends in the error DataSet.
        if (strBono_p.Trim().Length > 0)
        {
          if (decPorcentaje > 0)
          {
            decPorcentajeBono = decPorcentaje;
          }
          else {
            BraneTro.Clases.Administracion.BonoDescuento objBono = new BraneTro.Clases.Administracion.BonoDescuento(strBono_p.Trim());
            decPorcentajeBono = objBono.Porcentaje;
          }
        }

        // Every key added here travels to LiquidarFormula inside hstValores. Hashtable.Add throws
        // on a duplicate key, so each key is added exactly once on every branch.
        hstValores.Add("PRCDESBON", decPorcentajeBono);
        hstValores.Add("PESENV", fltPeso_p);

        Productos.TipoEnvio objTipoEnvio = new Productos.TipoEnvio(intCodTipEnv_p);

        // Declared and insured values count only for shipment types that require insurance;
        // otherwise both enter the formulas as 0. The display tables below still show the values
        // that were passed in.
        if (objTipoEnvio.RequiereSeguro)
        {
          hstValores.Add("VALDEC", fltValorDeclarado_p);
          hstValores.Add("VALASE", fltValorAsegurado_p);
        }
        else
        {
          hstValores.Add("VALDEC", 0);
          hstValores.Add("VALASE", 0);
        }
        
        // Any non-zero sbyte, for example 1 or -1, counts as true, and the route's home-delivery
        // charge is then added.
        if (Convert.ToBoolean(sbEsDomicilio_p))
        {
          Administracion.Ruta objRuta = new Administracion.Ruta(strCodPaiOri_p, strCodPaiDes_p);
          hstValores.Add("VALENTDOM", objRuta.ValorEntregaDomicilio);
        }
        else
          hstValores.Add("VALENTDOM", 0);

        Productos.ParametrosProducto objParamProducto = new Productos.ParametrosProducto(strCodPaiOri_p, strCodPaiDes_p, intCodTipProd_p, intCodTipEnv_p);

        hstValores.Add("PRCDEC", objParamProducto.PrcAplicarDeclarado);
        hstValores.Add("PRCASE", objParamProducto.PrcAplicarAsegurado);
        hstValores.Add("VALBASINC", objParamProducto.ValBaseIncremental);
        // CANT carries cantidadGuias, the same count passed to the first LiquidarFormula call.
        hstValores.Add("CANT", cantidadGuias);
        hstValores.Add("PORC_SERVICIOCOMPRA", objParamProducto.prcServicioCompra);
        hstValores.Add("PRCIVA", objParamProducto.IVA);
        hstValores.Add("PRCIVAORI", objParamProducto.IVAORI);
        hstValores.Add("PRCARL", objParamProducto.ARANCEL);
        hstValores.Add("PRCITBM", objParamProducto.ITBM);
        hstValores.Add("PRCCOMBUS", objParamProducto.COMBUSTIBLE);
        hstValores.Add("VALIMPDOC", objParamProducto.IMPUESTODOC);

        // The collect service charge is included only when sbEsCollect_p is non-zero.
        if (Convert.ToBoolean( sbEsCollect_p))
        {
          
          hstValores.Add("VALCOLLECT", objParamProducto.ValorServicioCollect);
        }
        else {
          hstValores.Add("VALCOLLECT", 0);
        }

        hstValores.Add("VALADICIONALES", fltTotalAdicionales_p);

        Administracion.Oficina objOficina = new Administracion.Oficina(Convert.ToString(strOficina_p));
        // The freight percentage comes from the route's parameters for the office's region, and
        // only when the shipment type applies freight.
        if (objTipoEnvio.AplicarFlete)
        {
          Administracion.Ruta objRuta = new Administracion.Ruta(strCodPaiOri_p, strCodPaiDes_p);
          Administracion.ParametrosRuta objParametrosRuta = new Administracion.ParametrosRuta(objRuta, objOficina.Regional);
          hstValores.Add("PRCFLT", objParametrosRuta.PorcentajeFlete);
        }
        else
          hstValores.Add("PRCFLT", 0);

        // Postage is looked up by origin and weight, and only for shipment types flagged for
        // postal franking.
        if (objTipoEnvio.FranqueoPostal)
        {
          Productos.Franqueo objFranqueo = new Productos.Franqueo(strCodPaiOri_p, fltPeso_p);
          hstValores.Add("VALFRAPOS", objFranqueo.ValorUnidad);
        }
        else
          hstValores.Add("VALFRAPOS", 0);

        // First run: the scale is disabled, and the real user, session and guide count are passed.
        FormulacionEnvio.FormulasRuta objFormulasRuta = new FormulacionEnvio.FormulasRuta(strCodPaiOri_p, strCodPaiDes_p);
        objFormulasRuta.HabilitadaBalanza = false;        
        objFormulasRuta.LiquidarFormula(strCodCiuOri_p, intCodTipProd_p, intCodTipEnv_p, hstValores, intCliente_p, strOficina_p, strCiudadDestino_p, intUsuario, intSessionCliente, cantidadGuias);

        // Second run, for detail. When the office has the scale enabled, the formulas are
        // evaluated again with the same hstValores but with user 0, session 0 and a count of 1.
        // Otherwise the detail variable simply points at the first run's object, so both result
        // sets are the same.
        FormulacionEnvio.FormulasRuta objFormulasRutaDetalle = new FormulacionEnvio.FormulasRuta(strCodPaiOri_p, strCodPaiDes_p);
        objFormulasRutaDetalle.HabilitadaBalanza = objOficina.HabilitadaBalanza;
        if (!objOficina.HabilitadaBalanza)
          objFormulasRutaDetalle = objFormulasRuta;
        else
          objFormulasRutaDetalle.LiquidarFormula(strCodCiuOri_p, intCodTipProd_p, intCodTipEnv_p, hstValores, intCliente_p, strOficina_p, strCiudadDestino_p, 0, 0, 1);

        DataTable dtbDataTableLiquidacion = new DataTable("Liquidacion");
        dtbDataTableLiquidacion.Columns.Add("CODVALFOR", typeof(int));
        dtbDataTableLiquidacion.Columns.Add("NOMVALFOR", typeof(string));
        dtbDataTableLiquidacion.Columns.Add("VALOR", typeof(double));

        DataTable dtbDataTableLiquidacionMostrar = new DataTable("LiquidacionMostrar");
        dtbDataTableLiquidacionMostrar.Columns.Add("CODVALFOR", typeof(int));
        dtbDataTableLiquidacionMostrar.Columns.Add("NOMVALFOR", typeof(string));
        dtbDataTableLiquidacionMostrar.Columns.Add("VALOR", typeof(double));
        dtbDataTableLiquidacionMostrar.Columns.Add("PESO", typeof(double));
        dtbDataTableLiquidacionMostrar.Columns.Add("VALORDECLARADO", typeof(double));
        dtbDataTableLiquidacionMostrar.Columns.Add("VALORASEGURADO", typeof(double));

        DataTable dtbDataTableLiquidacionMostrarBox = new DataTable("LiquidacionBoxMostrar");
        dtbDataTableLiquidacionMostrarBox.Columns.Add("CODVALFOR", typeof(int));
        dtbDataTableLiquidacionMostrarBox.Columns.Add("NOMPUBBOX", typeof(string));
        dtbDataTableLiquidacionMostrarBox.Columns.Add("VALOR", typeof(double));
        dtbDataTableLiquidacionMostrarBox.Columns.Add("PESO", typeof(double));
        dtbDataTableLiquidacionMostrarBox.Columns.Add("VALORDECLARADO", typeof(double));
        dtbDataTableLiquidacionMostrarBox.Columns.Add("VALORASEGURADO", typeof(double));

        // Both display tables list every formula of the detail run and repeat the weight, declared
        // value and insured value on each row; the Box table uses NombreBox as its name column.
        foreach (int intCODVALFOR in objFormulasRutaDetalle.Formulas.Keys)
        {
          DataRow dtrDataRow = dtbDataTableLiquidacionMostrar.NewRow();
          dtrDataRow["CODVALFOR"] = intCODVALFOR;
          dtrDataRow["NOMVALFOR"] = ((FormulacionEnvio.FormulaLiquidacion)objFormulasRutaDetalle.Formulas[intCODVALFOR]).Nombre;
          dtrDataRow["VALOR"] = ((FormulacionEnvio.FormulaLiquidacion)objFormulasRutaDetalle.Formulas[intCODVALFOR]).Valor * 1;
          dtrDataRow["PESO"] = fltPeso_p;
          dtrDataRow["VALORDECLARADO"] = fltValorDeclarado_p;
          dtrDataRow["VALORASEGURADO"] = fltValorAsegurado_p;
          dtbDataTableLiquidacionMostrar.Rows.Add(dtrDataRow);
        }


        foreach (int intCODVALFOR in objFormulasRutaDetalle.Formulas.Keys)
        {
          DataRow dtrDataRow = dtbDataTableLiquidacionMostrarBox.NewRow();
          dtrDataRow["CODVALFOR"] = intCODVALFOR;
          dtrDataRow["NOMPUBBOX"] = ((FormulacionEnvio.FormulaLiquidacion)objFormulasRutaDetalle.Formulas[intCODVALFOR]).NombreBox;
          dtrDataRow["VALOR"] = ((FormulacionEnvio.FormulaLiquidacion)objFormulasRutaDetalle.Formulas[intCODVALFOR]).Valor * 1;
          dtrDataRow["PESO"] = fltPeso_p;
          dtrDataRow["VALORDECLARADO"] = fltValorDeclarado_p;
          dtrDataRow["VALORASEGURADO"] = fltValorAsegurado_p;
          dtbDataTableLiquidacionMostrarBox.Rows.Add(dtrDataRow);

        }


        // Liquidacion takes its codes and names from the first run but its values from the detail
        // run under the same code. With the scale enabled, its amounts therefore reflect the
        // second evaluation.
        foreach (int intCODVALFOR in objFormulasRuta.Formulas.Keys)
        {
          DataRow dtrDataRow = dtbDataTableLiquidacion.NewRow();
          dtrDataRow["CODVALFOR"] = intCODVALFOR;
          dtrDataRow["NOMVALFOR"] = ((FormulacionEnvio.FormulaLiquidacion)objFormulasRuta.Formulas[intCODVALFOR]).Nombre;
          dtrDataRow["VALOR"] = ((FormulacionEnvio.FormulaLiquidacion)objFormulasRutaDetalle.Formulas[intCODVALFOR]).Valor * 1;
          dtbDataTableLiquidacion.Rows.Add(dtrDataRow);
        }

        if ((dtbDataTableLiquidacionMostrar.Rows.Count != 0) && (dtbDataTableLiquidacionMostrar != null))
        {
          // Sorting applies only to DefaultView. The rows of the returned tables keep insertion
          // order, so a consumer reading Rows directly sees them unsorted.
          dtbDataTableLiquidacionMostrar.DefaultView.Sort = "CODVALFOR ASC";
          dtbDataTableLiquidacionMostrarBox.DefaultView.Sort = "CODVALFOR ASC";
        }

        bool redondeoMiles = false;

        // The RedondeoMiles setting is optional. When present it must parse as a Boolean such as
        // "true"; otherwise Convert.ToBoolean throws and the error DataSet is returned.
        if (System.Configuration.ConfigurationManager.AppSettings["RedondeoMiles"] != null )
          redondeoMiles = System.Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["RedondeoMiles"].ToString());

        // Each VALOR is rounded to the nearest hundred using Math.Round's default
        // round-half-to-even rule. For example, 12345 → 123.45 → 123 → 12300; 12350 → 123.5 → 124
        // → 12400; 12250 → 122.5 → 122 → 12200.
        if (redondeoMiles)
        {
          foreach(DataRow dr in dtbDataTableLiquidacionMostrar.Rows )
            dr["VALOR"] = (Math.Round(Convert.ToDouble(dr["VALOR"].ToString()) / 100) * 100);
          foreach (DataRow dr in dtbDataTableLiquidacion.Rows)
            dr["VALOR"] = (Math.Round(Convert.ToDouble(dr["VALOR"].ToString()) / 100) * 100);
          foreach (DataRow dr in dtbDataTableLiquidacionMostrarBox.Rows)
            dr["VALOR"] = (Math.Round(Convert.ToDouble(dr["VALOR"].ToString()) / 100) * 100);
        }

        dtsDataSet = new DataSet();
        dtsDataSet.Tables.Add(dtbDataTableLiquidacionMostrar);
        dtsDataSet.Tables.Add(dtbDataTableLiquidacion);
        dtsDataSet.Tables.Add(dtbDataTableLiquidacionMostrarBox);
      }
      catch (Exception exc)
      {
        // On any failure an error table is built with three string columns and one "Mensajes" row
        // whose text ends with the exception message; no partial results are returned.
        DataRow drw = objDataTable.NewRow();
        if (objDataTable.Columns.Count == 0)
        {
          objDataTable.Columns.Add("TIPORESULTADO", System.Type.GetType("System.String"));
          objDataTable.Columns.Add("DESCRIPTIVORESULTADO", System.Type.GetType("System.String"));
          objDataTable.Columns.Add("VALORRESULTADO", System.Type.GetType("System.String"));
        }
        drw["TIPORESULTADO"] = "Mensajes";
        drw["DESCRIPTIVORESULTADO"] = "Mensaje de error";
        drw["VALORRESULTADO"] = "La liquidación no se ha podido realizar. Verifique los datos suministrados. ("+exc.Message+")";
        objDataTable.Rows.Add(drw);
        dtsDataSet = new DataSet();
        dtsDataSet.Tables.Add(objDataTable);
      }

      return dtsDataSet;
    }
    #endregion
  }
}
