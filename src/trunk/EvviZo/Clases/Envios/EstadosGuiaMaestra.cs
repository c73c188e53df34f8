namespace BraneTro.Clases.Envios
{
    /// <summary>
    /// Definición de constantes de los estados de la Guía Maestra
    /// </summary>
    public class EstadosGuiaMaestra
    {
        /// <summary>
        /// Registrada (0)
        /// </summary>
        public const int Registada = 0;

        /// <summary>
        /// Enviada (1)
        /// </summary>
        public const int Enviada = 1;

        /// <summary>
        /// Anulada (2)
        /// </summary>
        public const int Anulada = 2;

        /// <summary>
        /// Recibida (3)
        /// </summary>
        public const int Recibida = 3;
    }
}
