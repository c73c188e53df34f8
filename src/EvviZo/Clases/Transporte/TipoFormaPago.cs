/*
 * Lists payment methods as a DataSet from the GetConnectionPVentas connection, and describes one
 * payment method by a code, a name and an active flag, each backed by a private field.
 */
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using System.Web.Services.Protocols;

namespace BraneTro.Clases.Transporte
{
    public class TipoFormaPago
    {
        #region "Atributos"
        private int intId;
        private string strNombre;
        private bool blnActiva;
        #endregion

        #region "Propiedades"

        public int Codigo
        {
            get
            {
                return this.intId;
            }
            set
            {
                this.intId = value;
            }
        }
        public string Nombre
        {
            get
            {
                return this.strNombre;
            }
            set
            {
                this.strNombre = value;
            }
        }
        public bool Activa
        {
            get
            {
                return this.blnActiva;
            }
            set
            {
                this.blnActiva = value;
            }
        }

        #endregion

        #region "Metodos"

        public static DataSet TraerListadoFormasPago()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnxSGA = objBD.GetConnectionPVentas();
            // No CommandType is set, so the procedure name is sent as plain command text; SQL
            // Server runs a batch made only of a procedure name as a call to that procedure.
            SqlDataAdapter da = new SqlDataAdapter("TRP_GETLISTADOFORMASPAGO", cnxSGA);
            
            DataSet ds = new DataSet();
            // The result table is named TRP_TIPOFORMAPAGO rather than after the procedure, so
            // callers must read it under this name; Fill opens and closes the connection itself.
            da.Fill(ds, "TRP_TIPOFORMAPAGO");
            return ds;

        }
        #endregion
    }
}
