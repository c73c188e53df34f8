/*
 * Holds one payment of a guide and moves it to and from the database through stored procedures. An
 * instance is either loaded from the database for an office, guide and payment form, or filled in
 * memory by the other constructors and setters. It is then written with AdicionarPago inside the
 * caller's transaction, or with Actualizar on a connection of its own. Whenever a registration
 * time has to be produced, it comes from General.TraerHora for Pais, so Pais should be set first.
 * TraePagosGuia lists the payments of a guide as a DataSet without creating instances.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using BRIDEVEL.Utilidades;

namespace BRIDEVEL.Clases.Envios
{
    /// <summary>
    /// Summary description for Pago
    /// </summary>
    public class Pago
    {
        /// <summary>
        /// Backing fields; Pais is read only when a registration time has to be produced, and no
        /// constructor fills it.
        /// </summary>
        private String strCodigoOficina_l, strPais_l, strConsecutivoGuia_l, strNombreFormaPago_l, strReferencia_l;
        private Int32 intCodigoFormaPago_l;
        private Double dblValorPago_l;
        private DateTime fecFechaRegistro_l;
        private Boolean bolFacturado_l;

        #region Propiedades
        public String Oficina
        {
            get { return strCodigoOficina_l; }
            set { strCodigoOficina_l = value; }
        }

        public String ConsecutivoGuia
        {
            get { return strConsecutivoGuia_l; }
            set { strConsecutivoGuia_l = value; }
        }

        public Int32 FormaPago
        {
            get { return intCodigoFormaPago_l; }
            set { intCodigoFormaPago_l = value; }
        }

        public String NombreFormaPago
        {
            get { return strNombreFormaPago_l; }
            set { strNombreFormaPago_l = value; }
        }

        public Double Valor
        {
            get { return dblValorPago_l; }
            set { dblValorPago_l = value; }
        }

        public Boolean Facturado
        {
            get { return bolFacturado_l; }
            set { bolFacturado_l = value; }
        }

        public String Referencia
        {
            get { return strReferencia_l; }
            set { strReferencia_l = value; }
        }

        public DateTime FechaRegistro
        {
            get { return fecFechaRegistro_l; }
            set { fecFechaRegistro_l = value; }
        }
        public string Pais
        {
            get
            {
                return strPais_l;
            }
            set
            {
                strPais_l = value;
            }
        }
        #endregion
        # region Constructores
        /// <summary>
        /// Leaves FechaRegistro at DateTime.MinValue, which AdicionarPago treats as no time yet.
        /// </summary>
        public Pago()
        {
        }

        /// <summary>
        /// Loads one payment, keyed by office, guide and payment form, entirely from output
        /// parameters of ENV_GETPAGOGUIA instead of from a result set.
        /// </summary>
        public Pago(String strOficina_p, String strGuia_p, Int32 intFormaPago_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();

            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComandoSQL = new SqlCommand("ENV_GETPAGOGUIA", objConexion);
            objComandoSQL.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametroCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroCODOFI.Value = strOficina_p;
            objComandoSQL.Parameters.Add(objParametroCODOFI);

            SqlParameter objParametroCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objParametroCONGUI.Value = strGuia_p;
            objComandoSQL.Parameters.Add(objParametroCONGUI);

            SqlParameter objParametroFormaPago = new SqlParameter("@CODFORPAG", SqlDbType.Int);
            objParametroFormaPago.Value = intFormaPago_p;
            objComandoSQL.Parameters.Add(objParametroFormaPago);

            // The name, value, reference, date and invoiced flag all come back as output
            // parameters.
            SqlParameter objParametroNomFormaPago = new SqlParameter("@NOMFORPAG", SqlDbType.VarChar, 100);
            objParametroNomFormaPago.Direction = ParameterDirection.Output;
            objComandoSQL.Parameters.Add(objParametroNomFormaPago);

            SqlParameter objParametroValor = new SqlParameter("@VALOR", SqlDbType.Float);
            objParametroValor.Direction = ParameterDirection.Output;
            objComandoSQL.Parameters.Add(objParametroValor);

            SqlParameter objParametroReferencia = new SqlParameter("@REFPAG", SqlDbType.VarChar, 50);
            objParametroReferencia.Direction = ParameterDirection.Output;
            objComandoSQL.Parameters.Add(objParametroReferencia);

            // The date comes back as text (VarChar(50)) rather than as a DateTime, and it is
            // parsed below.
            SqlParameter objParametroFecha = new SqlParameter("@FECREGPAG", SqlDbType.VarChar, 50);
            objParametroFecha.Direction = ParameterDirection.Output;
            objComandoSQL.Parameters.Add(objParametroFecha);

            SqlParameter objParametroFacturado = new SqlParameter("@INDFAC", SqlDbType.Bit);
            objParametroFacturado.Direction = ParameterDirection.Output;
            objComandoSQL.Parameters.Add(objParametroFacturado);

            // The connection is open only for the single call; output values stay readable after
            // Close.
            objConexion.Open();
            objComandoSQL.ExecuteNonQuery();
            objConexion.Close();

            // The key fields come from the arguments; the rest come from the outputs.
            strCodigoOficina_l = strOficina_p;
            strConsecutivoGuia_l = strGuia_p;
            intCodigoFormaPago_l = intFormaPago_p;
            strNombreFormaPago_l = objParametroNomFormaPago.Value.ToString();
            dblValorPago_l = Convert.ToDouble(objParametroValor.Value.ToString());
            strReferencia_l = objParametroReferencia.Value.ToString();
            fecFechaRegistro_l = Convert.ToDateTime(objParametroFecha.Value.ToString());
            // A bit output reads back as "True" or "False", which Convert.ToBoolean turns into the
            // flag.
            bolFacturado_l = Convert.ToBoolean(objParametroFacturado.Value.ToString());
        }

        /// <summary>
        /// Builds a payment in memory only. FechaRegistro stays at DateTime.MinValue and Pais is
        /// not set, so Pais should be assigned before AdicionarPago, which derives the time from
        /// it.
        /// </summary>
        public Pago(String strOficina_p, String strGuia_p, Int32 intFormaPago_p,
            String strNombreFormaPago_p, Double dblValor_p, String strReferencia_p, Boolean bolFacturado_p)
        {
            strCodigoOficina_l = strOficina_p;
            strConsecutivoGuia_l = strGuia_p;
            intCodigoFormaPago_l = intFormaPago_p;
            strNombreFormaPago_l = strNombreFormaPago_p;
            dblValorPago_l = dblValor_p;
            strReferencia_l = strReferencia_p;
            bolFacturado_l = bolFacturado_p;
        }
        # endregion
        /// <summary>
        /// M&eacute;todo que graba el pago de la guia en la base de datos
        /// </summary>

        public void AdicionarPago(SqlTransaction objTransaccion_p)
        {
            // Runs on the caller's transaction and connection; the connection must be open, and
            // commit or rollback is left to the caller.
            SqlCommand objComandoSql = new SqlCommand("ENV_INSERTARPAGOGUIA", objTransaccion_p.Connection);
            objComandoSql.Transaction = objTransaccion_p;

            objComandoSql.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametroCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroCODOFI.Value = strCodigoOficina_l;
            objComandoSql.Parameters.Add(objParametroCODOFI);

            // On write the guide number is VarChar(10), while the loading constructor and
            // TraePagosGuia declare it VarChar(50).
            SqlParameter objParametroCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
            objParametroCONGUI.Value = strConsecutivoGuia_l;
            objComandoSql.Parameters.Add(objParametroCONGUI);

            SqlParameter objParametroCODFORPAG = new SqlParameter("@CODFORPAG", SqlDbType.Int);
            objParametroCODFORPAG.Value = intCodigoFormaPago_l;
            objComandoSql.Parameters.Add(objParametroCODFORPAG);

            SqlParameter objParametroNOMFORPAG = new SqlParameter("@NOMFORPAG", SqlDbType.VarChar, 100);
            objParametroNOMFORPAG.Value = strNombreFormaPago_l;
            objComandoSql.Parameters.Add(objParametroNOMFORPAG);

            SqlParameter objParametroVALOR = new SqlParameter("@VALOR", SqlDbType.Float);
            objParametroVALOR.Value = dblValorPago_l;
            objComandoSql.Parameters.Add(objParametroVALOR);

            SqlParameter objParametroREFPAG = new SqlParameter("@REFPAG", SqlDbType.VarChar, 50);
            objParametroREFPAG.Value = strReferencia_l;
            objComandoSql.Parameters.Add(objParametroREFPAG);

            SqlParameter objParametroFECREGPAG = new SqlParameter("@FECREGPAG", SqlDbType.DateTime);
            // DateTime.MinValue marks an unset time. A payment built in memory gets its time from
            // General.TraerHora for Pais, while a time already set, by the loading constructor or
            // the setter, is kept and stored unchanged.
            if (fecFechaRegistro_l == DateTime.MinValue)
            {
                fecFechaRegistro_l = General.TraerHora(strPais_l);
            }
            objParametroFECREGPAG.Value = fecFechaRegistro_l;
            objComandoSql.Parameters.Add(objParametroFECREGPAG);

            SqlParameter objParametroINDFAC = new SqlParameter("@INDFAC", SqlDbType.Bit);
            objParametroINDFAC.Value = bolFacturado_l;
            objComandoSql.Parameters.Add(objParametroINDFAC);

            // Nothing comes back from this call; the instance keeps the values it sent, including
            // the time chosen above.
            objComandoSql.ExecuteNonQuery();
        }

        /// <summary>
        /// M&eacute;todo que trae los pagos realizados de la gu&iacute;as.
        /// </summary>
        /// <param name="strOficina_p"></param>
        /// <param name="strGuia_p"></param>
        /// <returns></returns>
        public static DataSet TraePagosGuia(string strOficina_p, string strGuia_p)
        {
            // Static, like the observation listing: it needs only the office and guide codes.
            BDAcceso objBDAcceso = new BDAcceso();

            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComandoSQL = new SqlCommand("ENV_GETLISTADOPAGOSGUIA", objConexion);
            objComandoSQL.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametroCodOfi = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroCodOfi.Value = strOficina_p;
            objComandoSQL.Parameters.Add(objParametroCodOfi);

            SqlParameter objParametroGuia = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objParametroGuia.Value = strGuia_p;
            objComandoSQL.Parameters.Add(objParametroGuia);

            // Fill opens and closes the connection itself.
            SqlDataAdapter objAdaptadorSql = new SqlDataAdapter(objComandoSQL);
            DataSet objDataSet = new DataSet();
            // The rows are placed in a table named ENV_PAGOS, which is the name callers must use
            // to find them in the DataSet.
            objAdaptadorSql.Fill(objDataSet, "ENV_PAGOS");
            return objDataSet;
        }

        /// <summary>
        /// M&eacute;todo que actualiza la informaci&oacute;n del pago de la gu&iacute;a
        /// </summary>
        public void Actualizar()
        {
            // Runs on its own connection outside any transaction, so the change takes effect as
            // soon as the call returns.
            BDAcceso objConsulta = new BDAcceso();
            SqlConnection objConexion = objConsulta.GetConnectionPVentas();

            SqlCommand objComandoSql = new SqlCommand("ENV_ACTUALIZARPAGOGUIA", objConexion);

            objComandoSql.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametroCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroCODOFI.Value = strCodigoOficina_l;
            objComandoSql.Parameters.Add(objParametroCODOFI);

            SqlParameter objParametroCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
            objParametroCONGUI.Value = strConsecutivoGuia_l;
            objComandoSql.Parameters.Add(objParametroCONGUI);

            SqlParameter objParametroCODFORPAG = new SqlParameter("@CODFORPAG", SqlDbType.Int);
            objParametroCODFORPAG.Value = intCodigoFormaPago_l;
            objComandoSql.Parameters.Add(objParametroCODFORPAG);

            SqlParameter objParametroNOMFORPAG = new SqlParameter("@NOMFORPAG", SqlDbType.VarChar, 100);
            objParametroNOMFORPAG.Value = strNombreFormaPago_l;
            objComandoSql.Parameters.Add(objParametroNOMFORPAG);

            SqlParameter objParametroVALOR = new SqlParameter("@VALOR", SqlDbType.Float);
            objParametroVALOR.Value = dblValorPago_l;
            objComandoSql.Parameters.Add(objParametroVALOR);

            SqlParameter objParametroREFPAG = new SqlParameter("@REFPAG", SqlDbType.VarChar, 50);
            objParametroREFPAG.Value = strReferencia_l;
            objComandoSql.Parameters.Add(objParametroREFPAG);

            SqlParameter objParametroFECREGPAG = new SqlParameter("@FECREGPAG", SqlDbType.DateTime);
            // Unlike AdicionarPago, this always replaces the time with General.TraerHora for Pais.
            // A loaded or assigned FechaRegistro is therefore overwritten, both in the value sent
            // and in the instance.
            fecFechaRegistro_l = General.TraerHora(strPais_l);
            objParametroFECREGPAG.Value = fecFechaRegistro_l;
            objComandoSql.Parameters.Add(objParametroFECREGPAG);

            SqlParameter objParametroINDFAC = new SqlParameter("@INDFAC", SqlDbType.Bit);
            objParametroINDFAC.Value = bolFacturado_l;
            objComandoSql.Parameters.Add(objParametroINDFAC);

            objConexion.Open();
            // Set before execution so this update may run for up to 120 seconds, instead of the
            // 30-second default used by the other commands here.
            objComandoSql.CommandTimeout = 120;
            objComandoSql.ExecuteNonQuery();
            objConexion.Close();
        } 
    }
}
