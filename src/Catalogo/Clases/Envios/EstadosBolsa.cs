/*
 * Integer state codes kept as public constants, compared as plain ints rather than through an enum
 * type.
 */
using System.Web;

namespace BraneTro.Clases.Envios
{
    public class EstadosBolsa
    {
        public const int Registada          = 0;
        public const int Despachada         = 1;
        public const int Recibida           = 2;
        /// <summary>
        /// Value 7 exceeds Anulada's 6, so the numbers don't follow listing order.
        /// </summary>
        public const int Transferida        = 7;

        public const int IncluidaGuiaMaestra = 3;
        public const int EnviadaDestino     = 4;
        public const int RecibidaDestino    = 5;

        // Anulación de guías
        public const int Anulada            = 6;
    }
}
