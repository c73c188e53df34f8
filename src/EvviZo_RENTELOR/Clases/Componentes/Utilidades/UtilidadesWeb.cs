using System;
using System.IO;
using System.Text.RegularExpressions;

namespace BRIDEVEL.Componentes.Utilidades
{
    public static class UtilidadesWeb
    {
        /// <summary>
        /// Agrega el texto como una linea al final del archivo
        /// </summary>
        public static void LogInFile(string strRuta_p, string strTexto_p)
        {
            File.AppendAllText(strRuta_p, strTexto_p + Environment.NewLine);
        }

        /// <summary>
        /// Deja un solo salto de linea donde hay varios seguidos, y quita los del inicio y el final
        /// </summary>
        public static string EliminarLineasAdicionales(string strTexto_p)
        {
            if (strTexto_p == null)
                return null;
            return Regex.Replace(strTexto_p, @"(\r?\n\s*)+\r?\n", Environment.NewLine).Trim('\r', '\n');
        }
    }
}
