/*
 * Loads the company record as soon as an instance is created and exposes its columns as
 * properties. The constructor runs get_TRP_EMPRESA and copies the row's columns into the fields.
 * The two static methods work without an instance: one stores the cash-desk email date through
 * set_TRP_EMPRESA, and the other reads a single named column through get_TRP_EMPRESA_PARAMETRO.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace BRIDEVEL.Clases.Transporte
{
    public class Empresa
    {
        private int intId;
        private string strNit;
        private string strNombre;
        private string strDireccion;
        private string strTelefono1;
        private string strTelefono2;
        private string strEmail;
        private string strResolucion;
        private string strResolucionAnno;
        private string strNumeroDepto;
        private int intIdOcasional;
        private string strEmailCaja;
        /// <summary>
        /// Stays DateTime.MinValue when the FECHAEMAILCAJA column is null or empty, and also when
        /// no single row was loaded.
        /// </summary>
        private DateTime dtFechaEmailCaja;

        public int Id
        {
            get { return intId; }
            set { intId = value; }
        }
        public string Nit
        {
            get { return strNit; }
            set { strNit = value; }
        }
        public string Nombre
        {
            get { return strNombre; }
            set { strNombre = value; }
        }
        public string Direccion
        {
            get { return strDireccion; }
            set { strDireccion = value; }
        }
        public string Telefono1
        {
            get { return strTelefono1; }
            set { strTelefono1 = value; }
        }
        public string Telefono2
        {
            get { return strTelefono2; }
            set { strTelefono2 = value; }
        }
        public string Email
        {
            get { return strEmail; }
            set { strEmail = value; }
        }
        public string Resolucion
        {
            get { return strResolucion; }
            set { strResolucion = value; }
        }
        public string ResolucionAnno
        {
            set { strResolucionAnno = value; }
            get { return strResolucionAnno; }
        }
        public string NumeroDepto
        {
            get { return strNumeroDepto; }
            set { strNumeroDepto = value; }
        }
        public int IdOcasional
        {
            get { return intIdOcasional; }
            set { intIdOcasional = value; }
        }
        public string EmailCaja
        {
            set { strEmailCaja = value; }
            get { return strEmailCaja; }
        }
        public DateTime FechaEmailCaja
        {
            set { dtFechaEmailCaja = value; }
            get { return dtFechaEmailCaja; }
        }

        /// <summary>
        /// Fills the fields only when the procedure returns exactly one row; with zero or several
        /// rows every field keeps its default, so Id stays 0 and Nit stays null. If the ID or
        /// IDOCASIONAL column is null, Convert.ToInt32 receives an empty string, throws a
        /// FormatException, and that exception reaches the caller.
        /// </summary>
        public Empresa()
        {
            try
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccessBD = new Componentes.BD.BDAcceso();
                SqlConnection objConn = objAccessBD.GetConnectionPVentas();
                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(new SqlCommand("get_TRP_EMPRESA", objConn) { CommandType = CommandType.StoredProcedure });
                DataSet ds = new DataSet();
                objSqlDataAdapter.Fill(ds, "get_TRP_EMPRESA");
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 1)
                {
                    intId = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"].ToString());
                    strNit = ds.Tables[0].Rows[0]["NIT"].ToString();
                    strNombre = ds.Tables[0].Rows[0]["NOMBRE"].ToString();
                    strDireccion = ds.Tables[0].Rows[0]["DIRECCION"].ToString();
                    strTelefono1 = ds.Tables[0].Rows[0]["TELEFONO1"].ToString();
                    strTelefono2 = ds.Tables[0].Rows[0]["TELEFONO2"].ToString();
                    strEmail = ds.Tables[0].Rows[0]["EMAIL"].ToString();
                    strResolucion = ds.Tables[0].Rows[0]["RESOLUCION"].ToString();
                    strResolucionAnno = ds.Tables[0].Rows[0]["RESOLUCIONANNO"].ToString();
                    strNumeroDepto = ds.Tables[0].Rows[0]["NUMEROFUECDPTO"].ToString();
                    intIdOcasional = Convert.ToInt32(ds.Tables[0].Rows[0]["IDOCASIONAL"].ToString());
                    strEmailCaja = ds.Tables[0].Rows[0]["EMAILCAJA"].ToString();

                    // A database null becomes an empty string through ToString, so this check
                    // leaves the date at its default instead of parsing empty text.
                    if (ds.Tables[0].Rows[0]["FECHAEMAILCAJA"].ToString() != string.Empty)
                    {
                        dtFechaEmailCaja = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAEMAILCAJA"].ToString());  
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sends dtFecha to set_TRP_EMPRESA as a SmallDateTime, which holds values only to the
        /// minute. The using block disposes the connection even when the call throws.
        /// </summary>
        public static void ActualizarFechaEmailCaja(DateTime dtFecha)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccessBD = new Componentes.BD.BDAcceso();
            using (SqlConnection objConn = objAccessBD.GetConnectionPVentas())
            {
            SqlCommand objCommand = new SqlCommand("set_TRP_EMPRESA", objConn) { CommandType = CommandType.StoredProcedure };
            SqlParameter param = new SqlParameter("@FECHAEMAILCAJA", SqlDbType.SmallDateTime);
            param.Value = dtFecha;
            objCommand.Parameters.Add(param);
            objConn.Open();
            objCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the column named strParametro from the single row that get_TRP_EMPRESA_PARAMETRO
        /// yields, or an empty string when there is not exactly one row. The name must match a
        /// column of the result, or the row indexer throws.
        /// </summary>
        public static string ParametroEmpresa(string strParametro)
        {
            try{
                BRIDEVEL.Componentes.BD.BDAcceso objAccessBD = new Componentes.BD.BDAcceso();
                using (SqlConnection objConn = objAccessBD.GetConnectionPVentas())
                {
                SqlCommand objCommand = new SqlCommand("get_TRP_EMPRESA_PARAMETRO", objConn) { CommandType = CommandType.StoredProcedure};
                SqlParameter param = new SqlParameter("@PARAMETRO", SqlDbType.VarChar, 30);
                param.Value = strParametro;
                objCommand.Parameters.Add(param);
                objConn.Open();
                objCommand.ExecuteNonQuery();
                // The adapter reuses the same command and parameter; because the connection is
                // already open, Fill leaves it open and the using block closes it.
                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objCommand);
                DataSet ds = new DataSet();
                objSqlDataAdapter.Fill(ds, "get_TRP_EMPRESA_PARAMETRO");         
                if(ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 1){
                    return ds.Tables[0].Rows[0][strParametro].ToString();
                }else{
                    return "";
                }
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

    }
}
