/*
 * Holds a product's basic parameters as plain mutable values: declared and insured maximums and
 * minimums, two percentages, an incremental base, several charge amounts, two flags, two text
 * fields and a collect service value. Every property reads and writes its own private field
 * directly. There are no checks, conversions or links between properties, so callers can set
 * values in any order and read them back unchanged.
 */
namespace BRIDEVEL.Clases.Productos
{
    public class ParametrosBasicos
    {
        /// <summary>
        /// Numeric fields start at 0 until set. Nothing keeps a minimum at or below its matching
        /// maximum, so ValorMinimoDeclarado 500 with ValorMaximoDeclarado 100 is stored as given.
        /// </summary>
        private double dblValorMaximoDeclarado_l;
        private double dblValorMaximoAsegurado_l;
        private double dblValorMinimoDeclarado_l;
        private double dblValorMinimoAsegurado_l;
        private double dblPrcAplicarDeclarado_l;
        private double dblPrcAplicarAsegurado_l;
        private double dblValorBaseIncremento_l;
        private double dblIVA_l;
        private double dblIVAORI_l;
        private double dblARANCEL_l;
        private double dblITBM_l;
        private double dblCOMBUSTIBLE_l;
        private double dblIMPUESTODOC_l;
        private bool bolImpuestosPaisDestino_l;
        private bool bolAcumulaPuntos_l;
        private double dblValorServicioCollect_l;
        /// <summary>
        /// This is a float, unlike the double amounts, so assigning a double to prcServicioCompra
        /// needs an explicit cast, and the value keeps only about seven significant digits.
        /// </summary>
        private float prcServicioCompra_l;
        
        public double ValorMaximoDeclarado
        {
            get { return dblValorMaximoDeclarado_l; }
            set { dblValorMaximoDeclarado_l = value; }
        }
       
        public double ValorMaximoAsegurado
        {
            get { return dblValorMaximoAsegurado_l; }
            set { dblValorMaximoAsegurado_l = value; }
        }

       
        /// <summary>
        /// The percentage is returned exactly as stored; whether 5 or 0.05 is meant is left to the
        /// callers.
        /// </summary>
        public double PrcAplicarDeclarado
        {
            get { return dblPrcAplicarDeclarado_l; }
            set { dblPrcAplicarDeclarado_l = value; }
        }

        
        public double PrcAplicarAsegurado
        {
            get { return dblPrcAplicarAsegurado_l; }
            set { dblPrcAplicarAsegurado_l = value; }
        }

     
        public double ValBaseIncremental
        {
            get { return dblValorBaseIncremento_l; }
            set { dblValorBaseIncremento_l = value; }
        }

        public double IVA
        {
            get { return dblIVA_l; }
            set { dblIVA_l = value; }
        }

        public double IVAORI
        {
            get { return dblIVAORI_l; }
            set { dblIVAORI_l = value; }
        }

        public double ARANCEL
        {
            get { return dblARANCEL_l; }
            set { dblARANCEL_l = value; }
        }
        public double ITBM
        {
            get { return dblITBM_l; }
            set { dblITBM_l = value; }
        }
        public double COMBUSTIBLE
        {
            get { return dblCOMBUSTIBLE_l; }
            set { dblCOMBUSTIBLE_l = value; }
        }
        public double IMPUESTODOC
        {
            get { return dblIMPUESTODOC_l; }
            set { dblIMPUESTODOC_l = value; }
        }


        public string DescripcionTiempo
        {
            get { return strDESCRIPCION_TIEMPO_l; }
            set { strDESCRIPCION_TIEMPO_l = value; }
        }
        /// <summary>
        /// Starts as an empty string, so reading DescripcionTiempo before any set gives "" rather
        /// than null; a later null assignment is still accepted.
        /// </summary>
        private string strDESCRIPCION_TIEMPO_l = "";

        /// <summary>
        /// Leaves every field at its initializer or default value; all data is supplied afterwards
        /// through the setters.
        /// </summary>
        public ParametrosBasicos()
        {
           
        }
        //Valor minimo declarado
        public double ValorMinimoDeclarado
        {
            get { return dblValorMinimoDeclarado_l; }
            set { dblValorMinimoDeclarado_l = value; }
        }
        //Valor minimo asegurado
        public double ValorMinimoAsegurado
        {
            get { return dblValorMinimoAsegurado_l; }
            set { dblValorMinimoAsegurado_l = value; }
        }
        /// <summary>
        /// Both flags default to false until a caller sets them.
        /// </summary>
        public bool ImpuestosPaisDestino
        {
            get { return bolImpuestosPaisDestino_l; }
            set { bolImpuestosPaisDestino_l = value; }
        }
        public bool AcumulaPuntos
        {
            get { return bolAcumulaPuntos_l; }
            set { bolAcumulaPuntos_l = value; }
        }

        /// <summary>
        /// Uses the same empty-string default as the time description, and no format is checked on
        /// assignment.
        /// </summary>
        private string strPosicionArancelaria_l = "";
        public string PosicionArancelaria
        {
            get { return strPosicionArancelaria_l; }
            set { strPosicionArancelaria_l = value; }
        }

        public double ValorServicioCollect
        {
            get { return dblValorServicioCollect_l; }
            set { dblValorServicioCollect_l = value; }
        }
        /// <summary>
        /// The public name differs from its backing field only by the field's _l suffix.
        /// </summary>
        public float prcServicioCompra
        {
            get { return prcServicioCompra_l; }
            set { prcServicioCompra_l = value; }
        }
    }
}
