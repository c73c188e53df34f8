using System;

namespace BraneTro.Clases.FormulacionEnvio
{
    /// <summary>
    /// Clase que encapsula una formula de Liquidación 
    /// </summary>
    public class FormulaBase
    {
        #region Variables privadas
        /// <summary>
        /// These are plain data fields. Values are stored exactly as given, with no trimming,
        /// parsing or checks.
        /// </summary>
        private String strNombre_l;
        private String strNombreBox_l;
        private String strDefinicion_l;
        private String strObservaciones_l;
        #endregion

        #region Propiedades
        /// <summary>
        /// Nombre de la fórmula.  Sirve para identificar la fórmula
        /// </summary>
        public String Nombre
        {
            get { return strNombre_l; }
            set { strNombre_l = value; }
        }
        /// <summary>
        /// Nombre de la fórmula en la UI
        /// </summary>
        public String NombreBox
        {
            get { return strNombreBox_l; }
            set { strNombreBox_l = value; }
        }
        /// <summary>
        /// Subrutina que calcula cada una de las variables de la fórmula. 
        /// </summary>
        public String Definicion
        {
            get { return strDefinicion_l; }
            set { strDefinicion_l = value; }
        }
        /// <summary>
        /// Cualquier observación que se tenga en cuenta sobre la fórmula
        /// </summary>
        public String Observaciones
        {
            get { return strObservaciones_l; }
            set { strObservaciones_l = value; }
        }
        #endregion

        #region Constructores
        /// <summary>
        /// Every property stays null until it is assigned. Nothing here reads or validates
        /// Definicion.
        /// </summary>
        public FormulaBase()
        {
        }
        #endregion
    }
}
