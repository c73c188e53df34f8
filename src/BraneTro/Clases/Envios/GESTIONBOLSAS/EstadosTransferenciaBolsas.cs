namespace BraneTro.Clases.Envios
{
    /// <summary>
    /// Clase a la que se le asignan los diferentes estados de la transfencia de guias
    /// </summary>
    public class EstadosTransferenciaBolsas
    {
        /// <summary>
        /// Zero is also the default for int, so a state that was never set reads as Registada.
        /// </summary>
        public const int Registada = 0;
        public const int Enviada = 1;
        public const int Anulada = 2;
        public const int Recibida = 3;
    }
}
