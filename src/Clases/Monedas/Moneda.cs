/*
 * Holds a currency's code, description, active flag and indicative, and loads the full currency
 * list from the sales database.
 */
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Monedas
{
    public class Moneda
    {
        private int intCodigo = 0;

        public int Codigo
        {
            get { return intCodigo; }
            set { intCodigo = value; }
        }

        private string strDescripcion = string.Empty;

        public string Descripcion
        {
            get { return strDescripcion; }
            set { strDescripcion = value; }
        }

        /// <summary>
        /// A new currency starts active.
        /// </summary>
        private bool blnActivo = true;

        public bool Activo
        {
            get { return blnActivo; }
            set { blnActivo = value; }
        }

        private string strIndicativo = string.Empty;

        public string Indicativo
        {
            get { return strIndicativo; }
            set { strIndicativo = value; }
        }

        //Constructor
        public Moneda()
        {

        }

        /// <summary>
        /// Runs ENV_GETMONEDA with no parameters and returns the DataSet, with the result in a
        /// table named ListadoMonedas. The connection is opened before Fill, so Fill leaves it open
        /// and it is closed explicitly afterwards.
        /// </summary>
        public static DataSet TraerListadoMonedas()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection conn = objBDAcceso.GetConnectionPVentas();
            
            SqlCommand cmd = new SqlCommand("ENV_GETMONEDA", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            conn.Open();

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();

            da.Fill(ds, "ListadoMonedas");

            conn.Close();

            return ds;
        }
    }
}
