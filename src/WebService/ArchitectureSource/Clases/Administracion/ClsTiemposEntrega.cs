/*
 * Reads and writes delivery-time records in the PVentas database through stored procedures. Each
 * record is identified by origin country, destination country, origin city, product, shipment type
 * and office. An instance holds one record in private fields. The six-argument constructor loads
 * an existing record, while setting the properties on an empty instance prepares one for
 * InsertarTiempoEntrega, ActualizarTiempoEntrega or the filtered listing. Every method gets a
 * fresh connection from BDAcceso, opens it just before executing and closes it after reading.
 * GetTiempoEntrega runs the same lookup as the loading constructor but returns only the ETA text,
 * without building an object.
 */
using System.Text;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Administracion
{
    /// <summary>
    /// Summary description for TiemposEntrega
    /// </summary>
    public class TiemposEntrega
    {
        /// <summary>
        /// String fields start as empty strings and numeric ones at zero, so an instance built with
        /// the empty constructor sends "" and 0 to the procedures rather than nulls.
        /// </summary>
        private string strPaisOrigen_g = "";
        public string PaisOrigen
        {
            get { return strPaisOrigen_g; }
            set { strPaisOrigen_g = value; }
        }

        private string strPaisDestino_g = "";
        public string PaisDestino
        {
            get { return strPaisDestino_g; }
            set { strPaisDestino_g = value; }
        }

        private string strCiudad_g = "";
        public string Ciudad
        {
            get { return strCiudad_g; }
            set { strCiudad_g = value; }
        }

        private int intProducto_g = 0;
        public int Producto
        {
            get { return intProducto_g; }
            set { intProducto_g = value; }
        }

        private int intTipoEnvio_g = 0;
        public int TipoEnvio
        {
            get { return intTipoEnvio_g; }
            set { intTipoEnvio_g = value; }
        }

        private string strOficina_g = "";
        public string Oficina
        {
            get { return strOficina_g; }
            set { strOficina_g = value; }
        }

        /// <summary>
        /// TiempoEstimado holds the ETA column as free text and is sent to the write procedures as
        /// VarChar(50); DiasEntulado carries the DIAS_ENTULADO integer.
        /// </summary>
        private string strTiempoEstimado_g = "";
        public string TiempoEstimado
        {
            get { return strTiempoEstimado_g; }
            set { strTiempoEstimado_g = value; }
        }

        private int intDiasEntulado_g = 0;
        public int DiasEntulado
        {
            get { return intDiasEntulado_g; }
            set { intDiasEntulado_g = value; }
        }

        /// <summary>
        /// Leaves every field at its default; callers set the properties before inserting, updating
        /// or listing.
        /// </summary>
        public TiemposEntrega()
        {
            /* do nothing */
        }

        /// <summary>
        /// Looks up one record by its six identifying values through GEN_GETTIEMPOSENTREGAID. When
        /// no row comes back, nothing is assigned, so even PaisOrigen, Producto and the other
        /// identifying properties stay at "" and 0 instead of echoing the arguments.
        /// </summary>
        public TiemposEntrega(string strPaisOrigen_p, string strPaisDestino_p, string strCiudad_p, int intProducto_p, int intTipoEnvio_p, string strOficina_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnSQL = objBD.GetConnectionPVentas();
            SqlCommand objSQLCommand = new SqlCommand("GEN_GETTIEMPOSENTREGAID", cnSQL);
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            // Country, city and office codes are all sent as VarChar(3), while product and
            // shipment type go as Int; the same layout is repeated in every method of this class.
            SqlParameter paramPaisOri = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            paramPaisOri.Value = strPaisOrigen_p;
            objSQLCommand.Parameters.Add(paramPaisOri);

            SqlParameter paramPaisDes = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            paramPaisDes.Value = strPaisDestino_p;
            objSQLCommand.Parameters.Add(paramPaisDes);

            SqlParameter paramCiudad = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            paramCiudad.Value = strCiudad_p;
            objSQLCommand.Parameters.Add(paramCiudad);

            SqlParameter paramProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
            paramProducto.Value = intProducto_p;
            objSQLCommand.Parameters.Add(paramProducto);

            SqlParameter paramTipEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            paramTipEnvio.Value = intTipoEnvio_p;
            objSQLCommand.Parameters.Add(paramTipEnvio);

            SqlParameter paramOficina = new SqlParameter("@CODOFI", SqlDbType.VarChar, 3);
            paramOficina.Value = strOficina_p;
            objSQLCommand.Parameters.Add(paramOficina);

            cnSQL.Open();
            SqlDataReader drTiemposEnt = objSQLCommand.ExecuteReader();
            // Only the first row is read; any further rows the procedure returns are ignored.
            if (drTiemposEnt.Read())
            {
                strPaisOrigen_g = strPaisOrigen_p;
                strPaisDestino_g = strPaisDestino_p;
                strCiudad_g = strCiudad_p;
                intProducto_g = intProducto_p;
                intTipoEnvio_g = intTipoEnvio_p;
                strOficina_g = strOficina_p;
                // Columns are located by name with GetOrdinal, so the procedure's result must
                // expose columns named ETA and DIAS_ENTULADO, typed as text and integer for
                // GetString and GetInt32.
                strTiempoEstimado_g = drTiemposEnt.GetString(drTiemposEnt.GetOrdinal("ETA"));
                intDiasEntulado_g = drTiemposEnt.GetInt32(drTiemposEnt.GetOrdinal("DIAS_ENTULADO"));
            }

            drTiemposEnt.Close();
            cnSQL.Close();
        }


        public string ActualizarTiempoEntrega()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnSQL = objBD.GetConnectionPVentas();
            SqlCommand objSQLCommand = new SqlCommand("GEN_ACTUALIZARTIEMPOSENTREGA", cnSQL);
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramPaisOri = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            paramPaisOri.Value = strPaisOrigen_g;
            objSQLCommand.Parameters.Add(paramPaisOri);

            SqlParameter paramPaisDes = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            paramPaisDes.Value = strPaisDestino_g;
            objSQLCommand.Parameters.Add(paramPaisDes);

            SqlParameter paramCiudad = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            paramCiudad.Value = strCiudad_g;
            objSQLCommand.Parameters.Add(paramCiudad);

            SqlParameter paramProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
            paramProducto.Value = intProducto_g;
            objSQLCommand.Parameters.Add(paramProducto);

            SqlParameter paramTipEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            paramTipEnvio.Value = intTipoEnvio_g;
            objSQLCommand.Parameters.Add(paramTipEnvio);

            SqlParameter paramOficina = new SqlParameter("@CODOFI", SqlDbType.VarChar, 3);
            paramOficina.Value = strOficina_g;
            objSQLCommand.Parameters.Add(paramOficina);

            SqlParameter paramETA = new SqlParameter("@ETA", SqlDbType.VarChar, 50);
            paramETA.Value = strTiempoEstimado_g;
            objSQLCommand.Parameters.Add(paramETA);

            SqlParameter paramDiasEntulado = new SqlParameter("@DIAS_ENTULADO", SqlDbType.Int);
            paramDiasEntulado.Value = intDiasEntulado_g;
            objSQLCommand.Parameters.Add(paramDiasEntulado);

            cnSQL.Open();
            // The affected-row count from ExecuteNonQuery is discarded, so a call that changes no
            // row still returns "".
            objSQLCommand.ExecuteNonQuery();
            cnSQL.Close();

            return "";
        }

        /// <summary>
        /// Sends the same eight parameters as ActualizarTiempoEntrega, but to
        /// GEN_INSERTARTIEMPOSENTREGA, so every property should be set on the instance first. The
        /// return value is "" whenever no exception is raised.
        /// </summary>
        public string InsertarTiempoEntrega()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnSQL = objBD.GetConnectionPVentas();
            SqlCommand objSQLCommand = new SqlCommand("GEN_INSERTARTIEMPOSENTREGA", cnSQL);
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramPaisOri = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            paramPaisOri.Value = strPaisOrigen_g;
            objSQLCommand.Parameters.Add(paramPaisOri);

            SqlParameter paramPaisDes = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            paramPaisDes.Value = strPaisDestino_g;
            objSQLCommand.Parameters.Add(paramPaisDes);

            SqlParameter paramCiudad = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            paramCiudad.Value = strCiudad_g;
            objSQLCommand.Parameters.Add(paramCiudad);

            SqlParameter paramProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
            paramProducto.Value = intProducto_g;
            objSQLCommand.Parameters.Add(paramProducto);

            SqlParameter paramTipEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            paramTipEnvio.Value = intTipoEnvio_g;
            objSQLCommand.Parameters.Add(paramTipEnvio);

            SqlParameter paramOficina = new SqlParameter("@CODOFI", SqlDbType.VarChar, 3);
            paramOficina.Value = strOficina_g;
            objSQLCommand.Parameters.Add(paramOficina);

            SqlParameter paramETA = new SqlParameter("@ETA", SqlDbType.VarChar, 50);
            paramETA.Value = strTiempoEstimado_g;
            objSQLCommand.Parameters.Add(paramETA);

            SqlParameter paramDiasEntulado = new SqlParameter("@DIAS_ENTULADO", SqlDbType.Int);
            paramDiasEntulado.Value = intDiasEntulado_g;
            objSQLCommand.Parameters.Add(paramDiasEntulado);

            cnSQL.Open();
            objSQLCommand.ExecuteNonQuery();
            cnSQL.Close();

            return "";
        }

        /// <summary>
        /// Lists records filtered by the instance's origin country, destination country, city,
        /// product and shipment type. Oficina is not passed here, unlike in the lookup and write
        /// procedures. Rows go into a DataSet table named GEN_TIEMPOSENTREGA, which callers index
        /// by that name.
        /// </summary>
        public DataSet TraerListadoTiemposEntrega()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnSQL = objBD.GetConnectionPVentas();
            SqlCommand objSQLCmd = new SqlCommand("GEN_GETTIEMPOSENTREGAFILTRO", cnSQL);
            objSQLCmd.CommandType = CommandType.StoredProcedure;

            //Parametros de entrada
            SqlParameter prmPaisOri = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            prmPaisOri.Value = strPaisOrigen_g;
            objSQLCmd.Parameters.Add(prmPaisOri);

            SqlParameter prmPaisDes = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmPaisDes.Value = strPaisDestino_g;
            objSQLCmd.Parameters.Add(prmPaisDes);

            SqlParameter prmCiudad = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            prmCiudad.Value = strCiudad_g;
            objSQLCmd.Parameters.Add(prmCiudad);

            SqlParameter pmrProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
            pmrProducto.Value = intProducto_g;
            objSQLCmd.Parameters.Add(pmrProducto);

            SqlParameter prmEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            prmEnvio.Value = intTipoEnvio_g;
            objSQLCmd.Parameters.Add(prmEnvio);

            // Because the connection is opened explicitly, Fill uses it as it is and leaves it
            // open; the Close after Fill is what releases it.
            cnSQL.Open();
            SqlDataAdapter objSQLDA = new SqlDataAdapter(objSQLCmd);
            DataSet objDS = new DataSet();
            objSQLDA.Fill(objDS, "GEN_TIEMPOSENTREGA");
            cnSQL.Close();

            return objDS;
        }

        /// <summary>
        /// Static form of the lookup. It runs the same GEN_GETTIEMPOSENTREGAID call as the
        /// six-argument constructor, with the same parameters, and returns only the ETA text of the
        /// first row. When no row matches, the initial empty string is returned, so a missing
        /// record and one whose ETA is stored as "" look the same to the caller.
        /// </summary>
        public static string GetTiempoEntrega(string strPaisOrigen_p, string strPaisDestino_p, string strCiudad_p, int intProducto_p, int intTipoEnvio_p, string strOficina_p)
        {
            string strETA = "";
            
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnSQL = objBD.GetConnectionPVentas();
            SqlCommand objSQLCommand = new SqlCommand("GEN_GETTIEMPOSENTREGAID", cnSQL);
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramPaisOri = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            paramPaisOri.Value = strPaisOrigen_p;
            objSQLCommand.Parameters.Add(paramPaisOri);

            SqlParameter paramPaisDes = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            paramPaisDes.Value = strPaisDestino_p;
            objSQLCommand.Parameters.Add(paramPaisDes);

            SqlParameter paramCiudad = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            paramCiudad.Value = strCiudad_p;
            objSQLCommand.Parameters.Add(paramCiudad);

            SqlParameter paramProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
            paramProducto.Value = intProducto_p;
            objSQLCommand.Parameters.Add(paramProducto);

            SqlParameter paramTipEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            paramTipEnvio.Value = intTipoEnvio_p;
            objSQLCommand.Parameters.Add(paramTipEnvio);

            SqlParameter paramOficina = new SqlParameter("@CODOFI", SqlDbType.VarChar, 3);
            paramOficina.Value = strOficina_p;
            objSQLCommand.Parameters.Add(paramOficina);

            cnSQL.Open();
            SqlDataReader drTiemposEnt = objSQLCommand.ExecuteReader();
            // As in the constructor, only the first row counts and DIAS_ENTULADO is not read at
            // all.
            if (drTiemposEnt.Read())
            {
                strETA = drTiemposEnt.GetString(drTiemposEnt.GetOrdinal("ETA"));
            }

            drTiemposEnt.Close();
            cnSQL.Close();

            return strETA;
        }
    }
}
