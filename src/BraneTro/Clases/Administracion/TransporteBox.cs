/*
 * Loads one box carrier by its type code, reading name, active flag, order and tracking URL from
 * output parameters of a stored procedure, and lists all box carriers as a DataSet. The only
 * constructor is the loading one, and the setters change values in memory only.
 */
using System;

using System.Data;
using System.Data.SqlClient;

using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Administracion 
{
    /// <summary>
    /// Transporte de Box
    /// </summary>
    public class TransporteBox
    {
        #region Varaibles

        /// <summary>
        /// Type code. The constructor does not copy pintCodigo into it, so Tipo reads 0 after
        /// loading unless a caller sets it.
        /// </summary>
        private int intTipo;
        /// <summary>
        /// Stays null unless the procedure returns a non-empty name.
        /// </summary>
        private string strNombre;
        private bool blnActivo;
        private int intOrden;

        #endregion

        #region Propiedades

        /// <summary>
        /// Codigo del Transporte de Box
        /// </summary>
        public int Tipo
        {
            get { return intTipo; }
            set { intTipo = value; }
        }

        /// <summary>
        /// Nombre del Transporte de Box
        /// </summary>
        public string Nombre
        {
            get { return strNombre; }
            set { strNombre = value; }
        }

        /// <summary>
        /// Activo
        /// </summary>
        public bool Activo
        {
            get { return blnActivo; }
            set { blnActivo = value; }
        }

        /// <summary>
        /// Url Tracking
        /// </summary>
        public string UrlTracking
        {
            get { return strUrlTracking; }
            set { strUrlTracking = value; }
        }

         /// <summary>
        /// Orden
        /// </summary>
        public int Orden
        {
            get { return intOrden; }
            set { intOrden = value; }
        }
        #endregion

        #region Constructores

        /// <summary>
        /// Constructor para atributos 
        /// </summary>
        /// <param name="pintCodigo"></param>
        public TransporteBox(int pintCodigo)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlCon = objBDAcceso.GetConnectionPVentas();
            SqlCommand sqlCmd = new SqlCommand("GEN_GETTRANPORTEBOX", sqlCon);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam0 = new SqlParameter("@CODTIPTRAN", SqlDbType.Int);
            sqlparam0.Value = pintCodigo;
            sqlCmd.Parameters.Add(sqlparam0);
            SqlParameter sqlparam1 = new SqlParameter("@NOMTRABOX", SqlDbType.VarChar, 100);
            sqlparam1.Direction = ParameterDirection.Output;
            sqlCmd.Parameters.Add(sqlparam1);
            SqlParameter sqlparam2 = new SqlParameter("@INDACTIVO", SqlDbType.Bit);
            sqlparam2.Direction = ParameterDirection.Output;
            sqlCmd.Parameters.Add(sqlparam2);

            SqlParameter sqlparam3 = new SqlParameter("@ORDEN", SqlDbType.Int);
            sqlparam3.Direction = ParameterDirection.Output;
            sqlCmd.Parameters.Add(sqlparam3);

            SqlParameter sqlparam4 = new SqlParameter("@URLTRACKING", SqlDbType.VarChar, 3000);
            sqlparam4.Direction = ParameterDirection.Output;
            sqlCmd.Parameters.Add(sqlparam4);

            // Outputs are read after Close, since their values remain on the parameter objects.
            sqlCon.Open();
            sqlCmd.ExecuteNonQuery();
            sqlCon.Close();

            // Each field is copied only when its output text is non-empty. A NULL output comes
            // back as DBNull, whose ToString is "", so the field keeps its default. The bit
            // output's text, "True" or "False", converts back through Convert.ToBoolean, and order
            // text such as "3" becomes 3.
            if (sqlparam1.Value.ToString() != string.Empty) strNombre = sqlparam1.Value.ToString();
            if (sqlparam2.Value.ToString() != string.Empty) blnActivo = Convert.ToBoolean(sqlparam2.Value.ToString());
            if (sqlparam3.Value.ToString() != string.Empty) intOrden = Convert.ToInt32(sqlparam3.Value.ToString());
            if (sqlparam4.Value.ToString() != string.Empty) strUrlTracking = sqlparam4.Value.ToString();

        }

        #endregion

        #region Métodos Estáticos

        /// <summary>
        /// Trae el listado de todos los transportes
        /// </summary>
        /// <returns></returns>
        public static DataSet TraerListadoTransportador()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlCon = objBDAcceso.GetConnectionPVentas();
            // The procedure name is sent as command text. Fill opens and closes the connection
            // itself and names the table GEN_TRANSPORTEBOX.
            SqlDataAdapter objDataAdapter = new SqlDataAdapter("GEN_GETLISTADOTRANSPORTEBOX", sqlCon);
            DataSet objDataSet = new DataSet();
            objDataAdapter.Fill(objDataSet, "GEN_TRANSPORTEBOX");
            return objDataSet;

        }

        #endregion
        /// <summary>
        /// Starts as an empty string, so UrlTracking reads "" rather than null when the procedure
        /// returns no URL.
        /// </summary>
        private string strUrlTracking = string.Empty;
    }
}
