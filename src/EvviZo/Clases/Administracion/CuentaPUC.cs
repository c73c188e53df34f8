/*
 * Holds one account setting as plain properties: a numeric account type, the account code and
 * description, an entry nature, a distribution type, a formula and a source document number. It
 * does no database work itself; CuentaPUCOficina derives from it, fills these properties from a
 * procedure and writes them back.
 */
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Administracion
{
    public class CuentaPUC
    {
        private int intTipoCuenta_l;
        private string strCuenta_l;
        private string strDescripcion_l;
        private string strNaturalezaAsiento_l;
        private string strTipodistribucion_l;
        private string strFormula_l;
        private int intDocumentoOrigen_l;

        public int TipoCuenta
        {
            get
            {
                return intTipoCuenta_l;
            }
            set
            {
                intTipoCuenta_l = value;
            }
        }
        public string Cuenta
        {
            get
            {
                return strCuenta_l;
            }
            set
            {
                strCuenta_l = value;
            }
        }
        public string Descripcion
        {
            get
            {
                return strDescripcion_l;
            }
            set
            {
                strDescripcion_l = value;
            }
        }
        public string NaturalezaAsiento
        {
            get
            {
                return strNaturalezaAsiento_l;
            }
            set
            {
                strNaturalezaAsiento_l = value;
            }
        }
        public string TipoDistribucion
        {
            get
            {
                return strTipodistribucion_l;
            }
            set
            {
                strTipodistribucion_l = value;
            }
        }
        public string Formula
        {
            get
            {
                return strFormula_l;
            }
            set
            {
                strFormula_l = value;
            }
        }
        public int DocumentoOrigen
        {
            get
            {
                return intDocumentoOrigen_l;
            }
            set
            {
                intDocumentoOrigen_l = value;
            }
        }
        /// <summary>
        /// Leaves the strings null and both integers at zero until a caller or a derived class
        /// assigns them.
        /// </summary>
        public CuentaPUC() { }
    }
}
