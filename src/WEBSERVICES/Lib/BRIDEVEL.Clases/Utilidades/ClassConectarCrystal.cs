/*
 * Binds DataTables to a Crystal Reports .rpt file and shows the result in a web
 * CrystalReportViewer. A caller sets path_reporte, usually through one of the Path methods, fills
 * dtDatos and any subreport tables, assigns CrystalReport, then calls ConectarCrystal or
 * ConectarCrystalGuiaInvoice. Those calls return false instead of throwing and leave the exception
 * text in mensaje, which they empty on success.
 */
using System;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Web;
using System.Data;
using System.Configuration;

namespace BRIDEVEL.Clases.Utilidades
{
    public class ClassConectarCrystal
    {
        private string connectionString;

        public string path_reporte;
        public string titulo;
        public string empn_id;

        /// <summary>
        /// Holds the exception message from the last connect call that failed, or an empty string
        /// after a success; read it when a connect call returns false.
        /// </summary>
        public string mensaje;

        public CrystalReportViewer CrystalReport; //Objeto conexión tipo CrystalReportViewer
        public ReportDocument CrReport = new ReportDocument(); //Objeto conexión tipo Reporte

        public DataTable dtDatos; //Objeto con los datos a mostrar en el reporte
        public DataTable dtDatosSub; //Objeto con los datos a mostrar en el
        public DataTable dtDatosSub1; //Objeto con los datos a mostrar en el
        //reporte
        public DataTable dtdatosSub2;
        /// <summary>
        /// Creates a fresh ReportDocument on each call, so data sources from earlier calls are
        /// dropped. With subReporte true the report needs at least one subreport, and dtDatosSub
        /// goes to the first. Any failure, including an unset CrystalReport viewer, is caught and
        /// reported through mensaje.
        /// </summary>
        public bool ConectarCrystal(Boolean subReporte = false)
        {
            #region conectar a crystal

            try
            {
                CrReport = new ReportDocument();
                CrReport.FileName = path_reporte;
                SummaryInfo Infotitulo = CrReport.SummaryInfo;
                // A null titulo also passes this test and is assigned as the title; only an empty
                // string keeps the title stored in the .rpt.
                if (titulo != "")
                    Infotitulo.ReportTitle = titulo;
                CrReport.SetDataSource(dtDatos);
                if (subReporte)
                    CrReport.Subreports[0].SetDataSource(dtDatosSub);

                CrystalReport.ReportSource = CrReport;
                // Cleared on success so a message from an earlier failed call does not linger.
                mensaje = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                mensaje = ex.Message;
                return false;
            }

            #endregion
        }

        //CONECTAR CRYSTAL PARA GUIA ORIGEN CON 3 SUBREPORTES
        public bool ConectarCrystalGuiaInvoice(Boolean subReporte = false)
        {
            #region conectar a crystal

            try
            {
                CrReport = new ReportDocument();
                CrReport.FileName = path_reporte;
                SummaryInfo Infotitulo = CrReport.SummaryInfo;
                if (titulo != "")
                    Infotitulo.ReportTitle = titulo;
                CrReport.SetDataSource(dtDatos);
                // Follows the same flow as ConectarCrystal, but the report needs at least three
                // subreports: index 0 takes dtDatosSub, index 1 takes dtdatosSub2 and index 2
                // takes dtDatosSub1, so the table names do not follow the indexes.
                if (subReporte)                
                {
                    CrReport.Subreports[0].SetDataSource(dtDatosSub);
                    CrReport.Subreports[1].SetDataSource(dtdatosSub2);
                    CrReport.Subreports[2].SetDataSource(dtDatosSub1);
                }

                CrystalReport.ReportSource = CrReport;
                mensaje = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                mensaje = ex.Message;
                return false;
            }

            #endregion
        }

        //ruta formato para la guia
        public void PathFormatoGuiaCorp()
        {
            // The PathReportes setting is joined to the file name with no separator, so it must
            // end with one: Reportes\ plus FormatoGuiaOrigenCorp.rpt gives
            // Reportes\FormatoGuiaOrigenCorp.rpt. A missing key contributes nothing, leaving the
            // bare file name.
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "FormatoGuiaOrigenCorp.rpt";
        }
        //ruta formato para la guia
        public void PathFormatoGuiaCorpInvoice()
        {
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "FormatoGuiaOrigenCorpInvoice.rpt";
        }

        //ruta formato para la Invoice
        public void PathFormatoCorpInvoice()
        {
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "FormatoCorpInvoice.rpt";
        }


        //ruta formato para la guia Masivo
        public void PathFormatoGuiasCargueMasivo()
        {
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "rptGuiasCargueMasivo.rpt";
        }
        //ruta formato para la Invoice Masivo
        public void PathReporteInvoice()
        {
            // Each Path method overwrites path_reporte, so only the last one called before a
            // connect call takes effect.
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "Invoice.rpt";
        }
        public void PathReporteInvoiceDetalle()
        {
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "InvoiceDetalle.rpt";
        }
        public void PathReporteVentasPorFecha()
        {
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "rptVentasPorFecha.rpt";
        }
        public void PathReporteGuiasEmbolsado()
        {
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "rptGuiasEmbolsado.rpt";
        }

        public void PathReporteVentasCargaPorFecha()
        {
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "rptVentasCargaPorFecha.rpt";
        }

        public void PathReporteEstadisticaVentas()
        {
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "rptEstadisticaVentas.rpt";
        }

        public void PathReporteRecaudoPorFecha()
        {
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "rptRecaudoPorFecha.rpt";
        }
        public void PathReporteVentasClientes()
        {
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "rptVentasClientes.rpt";
        }
        public void PathReporteDescuentos()
        {
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "rptDescuentos.rpt";
        }
        public void PathReportePrealertados()
        {
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "rptPrealertados.rpt";
        }
        public void PathReportePorAutorizar()
        {
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "rptPorAutorizar.rpt";
        }

        public void PathReporteCruceFinanciera()
        {
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "rptCruceFinanciera.rpt";
        }
        public void PathReporteFUEC()
        {
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "rptFUEC.rpt";
        }

        public void PathReporteDocVencidos()
        {
            // Like the other Path methods, it only sets path_reporte and checks nothing about the
            // file.
            path_reporte = System.Configuration.ConfigurationSettings.AppSettings["PathReportes"] + "rptDocVencidos.rpt";
        }
    }
}
