using System.Web;


namespace BRIDEVEL.Clases.Envios
{
    public class TipoClienteBolsa
    {
        public const int NoConocido = 0;
        public const int Conocido = 1;
        public const int Todos = -1;

    }
}
