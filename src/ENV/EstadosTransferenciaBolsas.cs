/*
 * Defines the integer state codes for a bag transfer, from registered through received.
 */
namespace BRIDEVEL.Clases.Envios
{
    public class EstadosTransferenciaBolsas
    {
        public const int Registada = 0;
        public const int Enviada = 1;
        public const int Anulada=2;
        public const int Recibida = 3;
    }
}
