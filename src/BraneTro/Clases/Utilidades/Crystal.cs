/*
 * Loads Crystal Reports layouts into a web report viewer. A caller picks a layout with one of the
 * Path methods, which set path_reporte from the PathReportes app setting. The caller then fills
 * titulo and the DataTable fields, assigns the viewer to CrystalReport, and calls ConectarCrystal
 * or ConectarCrystalGuiaInvoice. Each Conectar call builds a fresh ReportDocument in CrReport,
 * binds the main table and, when asked, the subreport tables, and then hands the document to the
 * viewer. Errors are not thrown: the call returns false and leaves the exception message in
 * mensaje, which is emptied on success.
 */
using System;
using System.Web;
using CrystalDecisions.CrystalReports.Engine;
using System.Configuration;
using System.Data;
using CrystalDecisions.Web;
using CrystalDecisions.Shared;
using System.Security.Cryptography;
using System.Security;

namespace BraneTro.Clases.Utilidades
{
    public class ClassConectarCrystal
    {
        private string connectionString;
        /// <summary>
        /// Full path of the .rpt file loaded by the next Conectar call; the Path methods overwrite
        /// it, and callers may also set it directly.
        /// </summary>
        public string path_reporte;
        /// <summary>
        /// Only the empty string keeps the title stored in the .rpt file; any other value, null
        /// included, is written to SummaryInfo.ReportTitle.
        /// </summary>
        public string titulo;
        public string empn_id;
        /// <summary>
        /// Holds the text of the last failed Conectar call and becomes empty after a successful
        /// one, so it must be read together with the returned bool.
        /// </summary>
        public string mensaje;
        /// <summary>
        /// Main data source, bound to the report itself by both Conectar methods.
        /// </summary>
        public DataTable dtDatos;
        /// <summary>
        /// Bound to the subreport at index 0 in both Conectar methods, and only when subReporte is
        /// true.
        /// </summary>
        public DataTable dtDatosSub;
        /// <summary>
        /// Used only by ConectarCrystalGuiaInvoice, where it feeds the subreport at index 2 rather
        /// than index 1.
        /// </summary>
        public DataTable dtDatosSub1;
        /// <summary>
        /// Used only by ConectarCrystalGuiaInvoice, where it feeds the subreport at index 1.
        /// </summary>
        public DataTable dtdatosSub2;
        /// <summary>
        /// Must be assigned before a Conectar call: a null viewer throws inside the try, and the
        /// call then returns false.
        /// </summary>
        public CrystalReportViewer CrystalReport;
        /// <summary>
        /// Every Conectar call replaces this with a new ReportDocument, so the instance created
        /// here only matters before the first call.
        /// </summary>
        public CrystalDecisions.CrystalReports.Engine.ReportDocument CrReport = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

        public ClassConectarCrystal()
        {
        }
        /// <summary>
        /// With subReporte true, the loaded layout needs at least one subreport; otherwise
        /// Subreports[0] throws, the viewer keeps its previous source, and the method returns
        /// false.
        /// </summary>
        public bool ConectarCrystal(bool subReporte = false)
        {
            try
            {
                CrReport = new ReportDocument();
                // SummaryInfo and Subreports below are read from the layout named here, so
                // path_reporte has to be set before the call.
                CrReport.FileName = path_reporte;
                SummaryInfo dd = CrReport.SummaryInfo;
                if (titulo != "") dd.ReportTitle = titulo;
                CrReport.SetDataSource(dtDatos);
                if (subReporte) CrReport.Subreports[0].SetDataSource(dtDatosSub);
                CrystalReport.ReportSource = CrReport;
                mensaje = string.Empty;
                return true;
            }
            catch (Exception er)
            {
                // Catches loading, binding and viewer errors alike, which is why callers see only
                // the bool and this message.
                mensaje = er.Message;
                return false;
            }
        }

        /// <summary>
        /// Variant for layouts with three subreports. With subReporte true, index 0 gets
        /// dtDatosSub, index 1 gets dtdatosSub2 and index 2 gets dtDatosSub1. A layout with fewer
        /// subreports throws before the viewer is touched, and the method returns false.
        /// </summary>
        public bool ConectarCrystalGuiaInvoice(bool subReporte = false)
        {
            try
            {
                CrReport = new ReportDocument();
                CrReport.FileName = path_reporte;
                SummaryInfo dd = CrReport.SummaryInfo;
                if (titulo != "") dd.ReportTitle = titulo;
                CrReport.SetDataSource(dtDatos);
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
            catch (Exception er)
            {
                mensaje = er.Message;
                return false;
            }
        }

        /// <summary>
        /// Each Path method joins the PathReportes setting and a file name with no separator in
        /// between, so the setting has to end with one. If the key is missing, the null value joins
        /// as empty and only the bare file name is left.
        /// </summary>
        public void PathFormatoGuiaCorp()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "FormatoGuiaOrigenCorp.rpt";
        }

        public void PathFormatoGuiaCorpInvoice()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "FormatoGuiaOrigenCorpInvoice.rpt";
        }

        public void PathFormatoCorpInvoice()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "FormatoCorpInvoice.rpt";
        }

        public void PathFormatoGuiasCargueMasivo()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "rptGuiasCargueMasivo.rpt";
        }

        public void PathReporteInvoice()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "Invoice.rpt";
        }

        public void PathReporteInvoiceDetalle()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "InvoiceDetalle.rpt";
        }

        public void PathReporteVentasPorFecha()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "rptVentasPorFecha.rpt";
        }

        public void PathReporteGuiasEmbolsado()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "rptGuiasEmbolsado.rpt";
        }

        public void PathReporteVentasCargaPorFecha()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "rptVentasCargaPorFecha.rpt";
        }

        public void PathReporteEstadisticaVentas()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "rptEstadisticaVentas.rpt";
        }

        public void PathReporteRecaudoPorFecha()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "rptRecaudoPorFecha.rpt";
        }

        public void PathReporteVentasClientes()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "rptVentasClientes.rpt";
        }

        public void PathReporteDescuentos()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "rptDescuentos.rpt";
        }

        public void PathReportePrealertados()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "rptPrealertados.rpt";
        }

        public void PathReportePorAutorizar()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "rptPorAutorizar.rpt";
        }

        public void PathReporteCruceFinanciera()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "rptCruceFinanciera.rpt";
        }

        public void PathReporteFUEC()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "rptFUEC.rpt";
        }

        public void PathReporteDocVencidos()
        {
            path_reporte = ConfigurationSettings.AppSettings["PathReportes"] + "rptDocVencidos.rpt";
        }
    }
}
