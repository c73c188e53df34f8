using System;

namespace BRIDEVEL.Componentes.Utilidades
{
    public static class ResponseUrl
    {
        /// <summary>
        /// Arma la direccion de la pagina de redireccion que lleva a strUrl_p (codificada si bolCodificar_p);
        /// intSegundos_p, si es mayor que 0, es la espera antes de redirigir.
        /// </summary>
        public static string Redirect1(string strPagina_p, string strUrl_p, bool bolCodificar_p, int intSegundos_p)
        {
            string strDestino = bolCodificar_p ? Uri.EscapeDataString(strUrl_p) : strUrl_p;
            string strDireccion = strPagina_p + ".aspx?url=" + strDestino;
            if (intSegundos_p > 0)
                strDireccion = strDireccion + "&t=" + intSegundos_p;
            return strDireccion;
        }
    }
}
