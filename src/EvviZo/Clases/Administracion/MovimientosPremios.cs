/*
 * Loads one prize's points, discount and validity months by id, and lists all prizes and bonuses,
 * both through stored procedures on the GetConnectionPVentas connection. The constructor queries
 * at once and copies the first returned row into the fields behind the properties, so an instance
 * is already populated when construction ends. The static list method needs no instance.
 */
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Administracion
{
    /// <summary>
    /// Description of MovimientosPremios.
    /// </summary>
    public class MovimientosPremios
    {
        /// <summary>
        /// These stay 0 when the constructor finds no row, so PREM_ID 0 marks a prize that was not
        /// found.
        /// </summary>
        int intPREM_ID_g = 0;
        int intPREM_PUNTOS_g = 0;
        int intPREM_DESCUENTO_g = 0;
        int intPREM_VIGENCIA_MESES_g = 0;

        #region Métodos de Propiedad

        /// <summary>
        /// Propiedad: PREM_ID
        /// </summary>
        public int PREM_ID
        {
            get
            {
                return this.intPREM_ID_g;
            }
            set
            {
                this.intPREM_ID_g = value;
            }
        }

        /// <summary>
        /// Propiedad: PREM_PUNTOS
        /// </summary>
        public int PREM_PUNTOS
        {
            get
            {
                return this.intPREM_PUNTOS_g;
            }
            set
            {
                this.intPREM_PUNTOS_g = value;
            }
        }

        /// <summary>
        /// Propiedad: PREM_DESCUENTO
        /// </summary>
        public int PREM_DESCUENTO
        {
            get
            {
                return this.intPREM_DESCUENTO_g;
            }
            set
            {
                this.intPREM_DESCUENTO_g = value;
            }
        }

        /// <summary>
        /// Propiedad: PREM_VIGENCIA_MESES
        /// </summary>
        public int PREM_VIGENCIA_MESES
        {
            get
            {
                return this.intPREM_VIGENCIA_MESES_g;
            }
            set
            {
                this.intPREM_VIGENCIA_MESES_g = value;
            }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="intPREM_ID_p"></param>
        public MovimientosPremios(int intPREM_ID_p)
        {
            BDAcceso objconn = new BDAcceso();
            SqlConnection objconnecion = objconn.GetConnectionPVentas();
            SqlCommand cmdComando = new SqlCommand("GEN_GETMOVIMIENTOS_PREMIOSID", objconnecion);
            cmdComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmParametro = new SqlParameter("@PREM_ID", SqlDbType.Int, 4);
            prmParametro.Value = intPREM_ID_p;
            cmdComando.Parameters.Add(prmParametro);

            // Opened by hand so the Fill below leaves the connection open. It is closed before the
            // row is parsed, and the data stays in the DataSet afterwards.
            objconnecion.Open();
            SqlDataAdapter sdaAdaptador = new SqlDataAdapter(cmdComando);
            DataSet dtsConfig = new DataSet();
            sdaAdaptador.Fill(dtsConfig, "MOVIMIENTOS_PREMIOS");
            objconnecion.Close();
            // Only the first row is read and any extra rows are ignored. With no row, every field
            // keeps its initial 0.
            if (dtsConfig.Tables[0].Rows.Count > 0)
            {
                // Each column goes through ToString and int.Parse. A NULL column (empty text) or a
                // non-integer value such as a decimal throws FormatException and the constructor
                // fails.
                this.intPREM_ID_g = int.Parse(dtsConfig.Tables[0].Rows[0]["PREM_ID"].ToString());
                this.intPREM_PUNTOS_g = int.Parse(dtsConfig.Tables[0].Rows[0]["PREM_PUNTOS"].ToString());
                this.intPREM_DESCUENTO_g = int.Parse(dtsConfig.Tables[0].Rows[0]["PREM_DESCUENTO"].ToString());
                this.intPREM_VIGENCIA_MESES_g = int.Parse(dtsConfig.Tables[0].Rows[0]["PREM_VIGENCIA_MESES"].ToString());
            }
        }

        /// <summary>
        /// Traer lista de opciones de bonos o premios
        /// </summary>
        /// <returns></returns>
        public static DataSet TraerListadoPremiosBonos()
        {

            BDAcceso objconn = new BDAcceso();
            SqlConnection objconnecion = objconn.GetConnectionPVentas();
            // Takes no filter, so the table holds whatever the procedure returns for all prizes
            // and bonuses.
            SqlCommand cmdComando = new SqlCommand("GEN_GETMOVIMIENTOS_PREMIOS", objconnecion);
            cmdComando.CommandType = CommandType.StoredProcedure;

            objconnecion.Open();
            SqlDataAdapter sdaAdaptador = new SqlDataAdapter(cmdComando);
            DataSet dtsConfig = new DataSet();
            sdaAdaptador.Fill(dtsConfig, "MOVIMIENTOS_PREMIOS");
            objconnecion.Close();
            return dtsConfig;
        }
    }
}
