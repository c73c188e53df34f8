/*
 * Reads transport records from the PVentas database. The constructor fetches one entry by code
 * through output parameters of GEN_GETTRANPORTEBOX and copies its name, active flag, order and
 * tracking URL into fields. TraerListadoTransportador returns the full list as a DataSet. There is
 * no parameterless constructor, so every instance comes from a database lookup.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Web;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Administracion
{
    /// <summary>
    /// Summary description for TransporteBox
    /// </summary>
    public class TransporteBox
    {
        /// <summary>
        /// Starts as an empty string, so UrlTracking is "" rather than null when no URL is
        /// returned; Nombre has no such default and stays null in that case.
        /// </summary>
        private string strUrlTracking = string.Empty;
        private int intTipo;
        public int Tipo
        {
            get { return intTipo; }
            set { intTipo = value; }
        }

        private string strNombre;
        public string Nombre
        {
            get { return strNombre; }
            set { strNombre = value; }
        }

        private bool blnActivo;
        public bool Activo
        {
            get { return blnActivo; }
            set { blnActivo = value; }
        }

        private int intOrden;
        public string UrlTracking
        {
            get { return strUrlTracking; }
            set { strUrlTracking = value; }
        }

        public int Orden
        {
            get { return intOrden; }
            set { intOrden = value; }
        }

        public TransporteBox(int pintCodigo)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnSQL = objBD.GetConnectionPVentas();
            SqlCommand objSQLCommand = new SqlCommand("GEN_GETTRANPORTEBOX", cnSQL);
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCodTipTran = new SqlParameter("@CODTIPTRAN", SqlDbType.Int);
            prmCodTipTran.Value = pintCodigo;
            objSQLCommand.Parameters.Add(prmCodTipTran);

            SqlParameter prmNomTraBox = new SqlParameter("@NOMTRABOX", SqlDbType.VarChar, 100);
            prmNomTraBox.Direction = ParameterDirection.Output;
            objSQLCommand.Parameters.Add(prmNomTraBox);

            SqlParameter prmIndActivo = new SqlParameter("@INDACTIVO", SqlDbType.Bit);
            prmIndActivo.Direction = ParameterDirection.Output;
            objSQLCommand.Parameters.Add(prmIndActivo);

            SqlParameter prmORDEN = new SqlParameter("@ORDEN", SqlDbType.Int);
            prmORDEN.Direction = ParameterDirection.Output;
            objSQLCommand.Parameters.Add(prmORDEN);

            SqlParameter prmURLTRACKING = new SqlParameter("@URLTRACKING", SqlDbType.VarChar, 3000);
            prmURLTRACKING.Direction = ParameterDirection.Output;
            objSQLCommand.Parameters.Add(prmURLTRACKING);

            cnSQL.Open();
            objSQLCommand.ExecuteNonQuery();
            cnSQL.Close();

            // Each output is copied only when its text is non-empty. A NULL output comes back as
            // DBNull, whose ToString is "", so that field keeps its default: a null name, false, 0
            // or "".
            if (prmNomTraBox.Value.ToString() != string.Empty)
                strNombre = prmNomTraBox.Value.ToString();

            // A bit output arrives as a bool whose ToString is "True" or "False", and
            // Convert.ToBoolean parses that text back.
            if (prmIndActivo.Value.ToString() != string.Empty)
                blnActivo = Convert.ToBoolean(prmIndActivo.Value.ToString());

            if (prmORDEN.Value.ToString() != string.Empty)
                intOrden  = Convert.ToInt32(prmORDEN.Value.ToString());
            if (prmURLTRACKING.Value.ToString() != string.Empty)
                strUrlTracking = prmURLTRACKING.Value.ToString();
        }

        /// <summary>
        /// Fill opens and closes the connection itself, and the rows land in a table named
        /// GEN_TRANSPORTEBOX.
        /// </summary>
        public static DataSet TraerListadoTransportador()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnSQL = objBD.GetConnectionPVentas();
            SqlDataAdapter objSQLDA = new SqlDataAdapter("GEN_GETLISTADOTRANSPORTEBOX",
                cnSQL);
            DataSet objDS = new DataSet();
            objSQLDA.Fill(objDS, "GEN_TRANSPORTEBOX");

            return objDS;
        }
       
    }
}
