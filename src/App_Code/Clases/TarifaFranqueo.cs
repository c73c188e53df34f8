namespace BraneTro.Clases.Productos
{
    /// <summary>
    /// PRODUCTO: FRANQUEO POSTAL
    /// </summary>
    public abstract class TarifaFranqueo
    {
        #region VARIABLES
        /// <summary>
        /// This base holds one postal tariff band: a maximum weight and its unit value. Both stay 0
        /// until they are set or loaded by a subclass.
        /// </summary>
        private double dblPesoMaximo_l;
        private double dblValorUnidad_l;
        #endregion

        #region PROPIEDADES
        /// <summary>
        /// PESO MAXIMO
        /// </summary>
        public double PesoMaximo
        {
            get { return dblPesoMaximo_l; }
            set { dblPesoMaximo_l = value; }
        }

        /// <summary>
        /// VALOR POR UNIDAD
        /// </summary>
        public double ValorUnidad
        {
            get { return dblValorUnidad_l; }
            set { dblValorUnidad_l = value; }
        }
        #endregion

        #region CONSTRUCTORES
        /// <summary>
        /// INICIALIZA UNA NUEVA INSTANCIA DE TARIFA DE FRANQUEO
        /// </summary>
        protected TarifaFranqueo()
        { }
        #endregion
    }
}
