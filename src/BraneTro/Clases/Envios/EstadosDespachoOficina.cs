/*
 * Integer codes for office dispatch states, each sent as @CODESTDES with its name.
 */
namespace BraneTro.Clases.Envios
{
    public class EstadosDespachoOficina
    {
        public const int Registada = 0;
        public const int Recibida = 1;
        public const int Anulada = 2;
        public const int Enviada = 3;
    }
}
