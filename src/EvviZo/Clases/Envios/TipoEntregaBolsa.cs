using System.Web;

namespace BRIDEVEL.Clases.Envios
{
    public class TipoEntregaBolsa
    {
        public const int Taquilla = 0;
        public const int Domicilio = 1;
        public const int Todos = -1;
    }
}
