using System.Web;

namespace BraneTro.Clases.Envios
{
    public class TipoEntregaBolsa
    {
        /// <summary>
        /// These plain ints reuse TipoClienteBolsa's 0 and 1, so mixing the two sets still
        /// compiles.
        /// </summary>
        public const int Taquilla = 0;
        public const int Domicilio = 1;

        // = Los 2 tipos anteriores
        public const int Todos = -1;
    }
}
