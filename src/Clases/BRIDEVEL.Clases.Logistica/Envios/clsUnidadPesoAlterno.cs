/*
 * Static helpers convert weights between pounds and kilograms with one shared factor, picking the
 * direction from a unit string or country code and rounding to two decimals.
 */
using BRIDEVEL.Componentes.BD;
using System;
using System.Data.SqlClient;

namespace BraneTro.Clases.Envios
{
    public partial class UnidadPesoAlterno
    {
        public UnidadPesoAlterno() { }

        /// <summary>
        /// Pounds per kilogram: divide to get kilograms, multiply to get pounds.
        /// </summary>
        private const double dblKilogramo_c = 2.2046;

        /// <summary>
        /// Input taken as pounds: 10 gives 10 / 2.2046 = 4.5359, rounded to 4.54.
        /// </summary>
        public static double Convertir(double dblPeso_p)
        {
            return Math.Round((dblPeso_p / dblKilogramo_c), 2);
        }

        /// <summary>
        /// Convierte el peso a KILOS
        /// </summary>
        public static double ConvertiraKilos(double dblPeso_p, string unidadInicial)
        {
            double dblPesoRetorno;
            // Exact, case-sensitive match: "lb" passes through unconverted; a null unit throws.
            if (unidadInicial.Equals("Lb"))
                dblPesoRetorno = Math.Round((dblPeso_p / dblKilogramo_c),2);
            else
                dblPesoRetorno = dblPeso_p;

            return dblPesoRetorno;
        }

        /// <summary>
        /// Retornar el peso en KILOS
        /// </summary>
        public static double ConvertiraKilosPaisOrigen(double dblPeso_p, string strCODPAI)
        {
            double dblPesoRetorno;
            // Only these codes mean pounds; other codes, null included, return the weight
            // unchanged.
            if (strCODPAI == "US" || strCODPAI == "CA" || strCODPAI == "PA")
                dblPesoRetorno = Math.Round((dblPeso_p / dblKilogramo_c), 2);
            else
                dblPesoRetorno = dblPeso_p;

            return dblPesoRetorno;
        }

        /// <summary>
        /// Retornar el peso en LIBRAS
        /// </summary>
        public static double ConvertiraLibrasPaisOrigen(double dblPeso_p, string strCODPAI)
        {
            double dblPesoRetorno;
            // These codes mean kilograms: 5 becomes 11.023, rounded to 11.02.
            if (strCODPAI == "ES" || strCODPAI == "EC" || strCODPAI == "VE" || strCODPAI == "AW" || strCODPAI == "CO")
                dblPesoRetorno = Math.Round((dblPeso_p * dblKilogramo_c), 2);
            else
                dblPesoRetorno = dblPeso_p;

            return dblPesoRetorno;
        }

        public static string Convertir(double dblPeso_p, string unidadInicial)
        {
            // Appends the opposite unit to the converted number; any unit other than "Lb" or "Kg"
            // yields "0".
            if (unidadInicial.Equals("Lb"))
                return Math.Round((dblPeso_p / dblKilogramo_c), 2).ToString() + " Kg";
            else if (unidadInicial.Equals("Kg"))
                return Math.Round((dblPeso_p * dblKilogramo_c), 2).ToString() + " Lb";
            else
                return "0";
        }

    }
}
