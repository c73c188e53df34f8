using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data;

namespace FENTEDEX.Clases.Transporte
{
    /// <summary>
    /// Payment form type. Codigo is backed by intId, so the code and the id are the same value.
    /// </summary>
    public class TipoFormaPago
    {
        /// <summary>
        /// Atributo de la clase TIPO FORMA DE PAGO
        /// </summary>
        private int intId;
        /// <summary>
        /// Atributo de la clase TIPO FORMA DE PAGO
        /// </summary>
        private string strNombre;
        /// <summary>
        /// Atributo de la clase TIPO FORMA DE PAGO
        /// </summary>
        private bool blnActiva;

        #region Properties
        /// <summary>
        /// Propiedad de la clase TIPO FORMA DE PAGO
        /// </summary>
        public int Codigo { get { return intId; } set { intId = value; } }
        /// <summary>
        /// Propiedad de la clase TIPO FORMA DE PAGO
        /// </summary>
        public string Nombre { get { return strNombre; } set { strNombre = value; } }
        /// <summary>
        /// Propiedad de la clase TIPO FORMA DE PAGO
        /// </summary>
        public bool Activa { get { return blnActiva; } set { blnActiva = value; } }
        #endregion

        #region Functions
        /// <summary>
        /// Retorna un dataset con el listado de formas de pago
        /// </summary>
        /// <returns>DataSet</returns>
        public static DataSet TraerListadoFormasPago()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection Conexion = objBD.GetConnectionPVentas();
            // The command type stays Text, and a batch holding only a procedure name runs that
            // procedure. Fill opens and closes the connection itself. The result table is
            // TRP_TIPOFORMAPAGO, not the procedure name, so readers must use that name.
            SqlDataAdapter SqlAdaptador = new SqlDataAdapter("TRP_GETLISTADOFORMASPAGO", Conexion);

            DataSet Ds = new DataSet();

            SqlAdaptador.Fill(Ds, "TRP_TIPOFORMAPAGO");

            return Ds;
        }
        #endregion
    }
}
