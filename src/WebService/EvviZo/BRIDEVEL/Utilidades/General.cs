/*
 * Static helpers with no shared state; the constructor does nothing. They cover days left in a
 * month, a fixed operating date range, number-to-label mappings, removing accented vowels and ñ,
 * the current time shifted by a country's hour offset, and ASP.NET alert/confirm scripts
 * registered through ScriptManager.
 */
using System;
using System.Data.SqlClient;

namespace BraneTro.Utilidades
{
    public class General
    {

        public General()
        {

        }

        /// <summary>
        /// Returns how many days of the month remain, counting today. If today is past the month it
        /// returns 0; if the month has not started yet, it returns the whole month. For example, in
        /// a 30-day month with today on day 21: 30 - 21 = 9, plus 1 gives 10. An invalid month or
        /// year makes the DateTime constructor throw.
        /// </summary>
        public static int DiasFaltaMes(int pAnno, int pMes)
        {
            DateTime dtInicial = new DateTime(pAnno, pMes, 1);
            // Adding one month and then going back one day gives the last day of the month,
            // whether it has 28, 29, 30 or 31 days.
            DateTime dtFinal = dtInicial.AddMonths(1).AddDays(-1);
            if (DateTime.Today > dtFinal)
            {
                return 0;
            }
            else
            {
                if (DateTime.Today < dtInicial)
                {
                    TimeSpan intDiasMes = dtFinal.Subtract(dtInicial);
                    return intDiasMes.Days + 1;
                }
                else
                {
                    // DateTime.Today has no time part, so the subtraction yields whole days. The
                    // +1 counts today itself.
                    return dtFinal.Subtract(DateTime.Today).Days + 1;
                }
            }
        }

        /// <summary>
        /// Fecha minima de operación.
        /// </summary>
        public static System.DateTime MinOperationDate
        {
            
            get { return new System.DateTime(2000, 1, 1); }
        }

        /// <summary>
        /// Fecha máxima de operación
        /// </summary>
        public static System.DateTime MaxOperationDate
        {
            
            get { return new System.DateTime(2020, 12, 31); }
        }

        public static string TraerTipoCliente(int intTipocliente_p)
        {
            string strTipocliente_v = "";
            // Only 1, 0 and -1 are mapped; any other value returns an empty string.
            // TraerTipoEntrega follows the same rule.
            switch (intTipocliente_p)
            {
                case 1:
                    strTipocliente_v = "Cliente Conocido";
                    break;
                case 0:
                    strTipocliente_v = "Cliente No Conocido";
                    break;
                case -1:
                    strTipocliente_v = "Todos";
                    break;
            }

            return strTipocliente_v;
        }

        public static string TraerTipoEntrega(int intTipoEntrega_p)
        {
            string strTipoEntrega_v = "";
            switch (intTipoEntrega_p)
            {
                case 1:
                    strTipoEntrega_v = "Domicilios";
                    break;
                case 0:
                    strTipoEntrega_v = "Taquilla";
                    break;
                case -1:
                    strTipoEntrega_v = "Domicilios y Taquilla";
                    break;
            }

            return strTipoEntrega_v;
        }

        public static string FormatearBoolean(string strValor_p)
        {
            string strvalor_v = "Si";
            // The comparison is an exact, case-sensitive match against "False", so "false", null
            // and empty text all give "Si".
            if (strValor_p == Boolean.FalseString)
            {
                strvalor_v = "No";
            }

            return strvalor_v;
        }

        public static DateTime TraerHora(String strCODPAIORI_p)
        {
            DateTime dtHora_v = System.DateTime.Now;
            // Builds a PaisOperacion for the origin country code and reads its HoraDiferencia. A
            // negative difference moves the server's local time backwards.
            Clases.Administracion.PaisOperacion objPaisOperacion = new Clases.Administracion.PaisOperacion(strCODPAIORI_p, 1);
            Int32 intDiferencia_v = objPaisOperacion.HoraDiferencia;
            dtHora_v = dtHora_v.AddHours((Convert.ToDouble(intDiferencia_v)));
            return dtHora_v;
        }

        /// <summary>
        /// Replaces only the five acute-accented vowels in each case. Other marks such as ü or à
        /// are left as they are, and a null string throws.
        /// </summary>
        public static String QuitarTildes(String strCadena)
        {
            return strCadena.Replace('á', 'a').Replace('é', 'e').Replace('í', 'i').Replace('ó', 'o').Replace('ú', 'u').Replace('Á', 'A').Replace('É', 'E').Replace('Í', 'I').Replace('Ó', 'O').Replace('Ú', 'U');
        }

        public static String QuitarEnhe(String strCadena)
        {
            return strCadena.Replace('ñ', 'n').Replace('Ñ', 'N');
        }

        public static void Message(String pstrMessage, System.Web.UI.Control pControl)
        {
            // The message is placed inside a single-quoted JavaScript string and the script tags
            // are written by hand, because RegisterStartupScript is called with addScriptTags set
            // to false.
            string stMensaje = "<script>window.alert('" + pstrMessage + "');</script>";
            stMensaje = String.Format(stMensaje, pstrMessage);
            // All three helpers register under the same type and the key "alerta". ScriptManager
            // keeps only the first script registered with a given type and key, so only one such
            // message is emitted per request.
            System.Web.UI.ScriptManager.RegisterStartupScript(pControl, typeof(System.Web.UI.Page), "alerta", stMensaje, false);
        }

        public static void Message(String pstrMessage, System.Web.UI.Control pControl, string strUrl)
        {
            string stMensaje = "<script>window.alert('" + pstrMessage + "');window.location.href='" + strUrl + "';</script>";
            stMensaje = String.Format(stMensaje, pstrMessage);
            System.Web.UI.ScriptManager.RegisterStartupScript(pControl, typeof(System.Web.UI.Page), "alerta", stMensaje, false);
        }

        public static void MessageConfirm(String pstrMessage, System.Web.UI.Control pControl)
        {
            // window.confirm returns true or false. That value is posted back with event target
            // 'Message', so the page's postback handling must read the answer from the event
            // argument.
            string stMensaje = "<script> var respuesta = window.confirm('" + pstrMessage + "'); __doPostBack('Message',respuesta); </script>";
            stMensaje = String.Format(stMensaje, pstrMessage);
            System.Web.UI.ScriptManager.RegisterStartupScript(pControl, typeof(System.Web.UI.Page), "alerta", stMensaje, false);
        }

    }
}
