using System;
using System.Web;

namespace BraneTro.Clases.Productos
{
    /// <summary>
    /// Clase que se utilizará como el objeto
    /// para retornar los datos de los parámetros
    /// básicos para el calculo de la cotización.
    /// </summary>
    public class ParametrosBasicos
    {
        #region VARIABLES
        /// <summary>
        /// All numeric limits start at zero, and no setter checks that a minimum stays at or below
        /// its maximum or that a value is non-negative.
        /// </summary>
        private double dblValorMaximoDeclarado_l = 0;
        private double dblValorMaximoAsegurado_l = 0;
        private double dblValorMinimoDeclarado_l = 0;
        private double dblValorMinimoAsegurado_l = 0;
        private double dblPrcAplicarDeclarado_l = 0;
        private double dblPrcAplicarAsegurado_l = 0;
        private double dblValorBaseIncremento_l = 0;
        private double dblIVA_l = 0;
        private double dblIVAORI_l = 0;
        private double dblARANCEL_l = 0;
        private double dblITBM_l = 0;
        private double dblCOMBUSTIBLE_l = 0;
        private double dblIMPUESTODOC_l = 0;
        /// <summary>
        /// Strings start empty, but the setters accept null, so a read can return null once a
        /// caller assigns it.
        /// </summary>
        private string strDESCRIPCION_TIEMPO_l = "";
        /// <summary>
        /// Both flags default to false, so destination taxes and points only apply when a caller
        /// sets them explicitly.
        /// </summary>
        private Boolean bolImpuestosPaisDestino_l = false;
        private Boolean bolAcumulaPuntos_l = false;
        private String strPosicionArancelaria_l = "";

        private double dblValorServicioCollect_l = 0;
        /// <summary>
        /// This is a float while every other amount is a double; in mixed arithmetic it is widened
        /// to double and keeps only about seven significant digits.
        /// </summary>
        private float prcServicioCompra_l = 0;
        #endregion

        #region .Constructor.
        /// <summary>
        /// Nothing is set here, so any parameter the caller never assigns reads as 0, "" or false,
        /// and that cannot be told apart from a value that really is zero or empty.
        /// </summary>
        public ParametrosBasicos()
        {

        }
        #endregion

        #region .Propiedades.
        /// <summary>
        /// Valor máximo declarado permitido
        /// </summary>
        public double ValorMaximoDeclarado
        {
            get { return dblValorMaximoDeclarado_l; }
            // Values are stored exactly as given, with no range check or rounding.
            set { dblValorMaximoDeclarado_l = value; }
        }
        /// <summary>
        /// Valor máximo asegurado permitido.
        /// </summary>
        public double ValorMaximoAsegurado
        {
            get { return dblValorMaximoAsegurado_l; }
            set { dblValorMaximoAsegurado_l = value; }
        }
        /// <summary>
        /// Valor mínimo declarado permitido.
        /// </summary>
        public double ValorMinimoDeclarado
        {
            get { return dblValorMinimoDeclarado_l; }
            set { dblValorMinimoDeclarado_l = value; }
        }
        /// <summary>
        /// Valor mínimo asegurado permitido
        /// </summary>
        public double ValorMinimoAsegurado
        {
            get { return dblValorMinimoAsegurado_l; }
            set { dblValorMinimoAsegurado_l = value; }
        }
        /// <summary>
        /// Porcentaje a aplicar sobre el valor declarado por incremento
        /// </summary>
        public double PrcAplicarDeclarado
        {
            // The scale of the percentage (fraction or hundreds) is whatever the caller stores;
            // nothing here converts it.
            get { return dblPrcAplicarDeclarado_l; }
            set { dblPrcAplicarDeclarado_l = value; }
        }
        /// <summary>
        /// Porcentaje a aplicar sobre el valor asegurado por incremento
        /// </summary>
        public double PrcAplicarAsegurado
        {
            get { return dblPrcAplicarAsegurado_l; }
            set { dblPrcAplicarAsegurado_l = value; }
        }
        /// <summary>
        /// Valor base para cálculo de incrementos
        /// </summary>
        public double ValBaseIncremental
        {
            get { return dblValorBaseIncremento_l; }
            set { dblValorBaseIncremento_l = value; }
        }
        /// <summary>
        /// Valor porcentaje de IVA
        /// </summary>
        public double IVA
        {
            get { return dblIVA_l; }
            set { dblIVA_l = value; }
        }
        /// <summary>
        /// Valor porcentaje a aplicar sobre el iva del destino
        /// </summary>
        public double IVAORI
        {
            get { return dblIVAORI_l; }
            set { dblIVAORI_l = value; }
        }
        /// <summary>
        /// Valor para el cálculo del arancel
        /// </summary>
        public double ARANCEL
        {
            get { return dblARANCEL_l; }
            set { dblARANCEL_l = value; }
        }
        /// <summary>
        /// Valor para el cáculo del ITBM
        /// </summary>
        public double ITBM
        {
            get { return dblITBM_l; }
            set { dblITBM_l = value; }
        }
        /// <summary>
        /// Valor para el cálculo del combustible
        /// </summary>
        public double COMBUSTIBLE
        {
            get { return dblCOMBUSTIBLE_l; }
            set { dblCOMBUSTIBLE_l = value; }
        }
        /// <summary>
        /// Valor para el cálculo del impuesto por documentos
        /// </summary>
        public double IMPUESTODOC
        {
            get { return dblIMPUESTODOC_l; }
            set { dblIMPUESTODOC_l = value; }
        }
        /// <summary>
        /// Descripción del tiempo de tránsito
        /// </summary>
        public string DescripcionTiempo
        {
            get { return strDESCRIPCION_TIEMPO_l; }
            set { strDESCRIPCION_TIEMPO_l = value; }
        }
        /// <summary>
        /// Indica si se deben aplicar impuestos par el pais de destino.
        /// </summary>
        public Boolean ImpuestosPaisDestino
        {
            get { return bolImpuestosPaisDestino_l; }
            set { bolImpuestosPaisDestino_l = value; }
        }
        /// <summary>
        /// Indica si se debe acumular puntos.
        /// </summary>
        public Boolean AcumulaPuntos
        {
            get { return bolAcumulaPuntos_l; }
            set { bolAcumulaPuntos_l = value; }
        }
        /// <summary>
        /// Indica la posición arancelaria del producto.
        /// </summary>
        public String PosicionArancelaria
        {
            get { return strPosicionArancelaria_l; }
            set { strPosicionArancelaria_l = value; }
        }
        /// <summary>
        /// Indica el servicio extra del collect.
        /// </summary>
        public double ValorServicioCollect
        {
            get { return dblValorServicioCollect_l; }
            set { dblValorServicioCollect_l = value; }
        }
        /// <summary>
        /// Indica el servicio extra del servicio de compra
        /// </summary>
        public float prcServicioCompra
        {
            // The stored value keeps float precision, so 0.1f read into a double becomes
            // 0.100000001490116 rather than 0.1.
            get { return prcServicioCompra_l; }
            set { prcServicioCompra_l = value; }
        }
        #endregion

    }
}
