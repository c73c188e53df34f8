/*
 * Inserts, activates or deactivates, and queries payment records through stored procedures on the
 * connection from BDAcceso.GetConnectionPVentas. Adicionar copies the instance properties into
 * parameters and stores the id the procedure generates back into Id. CambiarEstado and the three
 * query methods are static and receive everything as arguments. Each call creates its own
 * connection, and the query methods replace any failure with a new Exception that has no message
 * and no inner exception.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

using System.Web.Services;
using System.Web.Script.Services;
using System.Web.Services.Protocols;


namespace BRIDEVEL.Clases.Transporte
{
    /// <summary>
    /// Summary description for Pago
    /// </summary>
    public class Pago
    {
        private int intId;
        private int intIdTipoFormaPago;
        private string strObservacion;
        private string strReferencia;
        private DateTime dtFecha;
        private int intUsuario;
        private bool blnActivo;

        #region Propiedades

        public int Id
        {
            get { return intId; }
            set { intId = value; }
        }

        public int FormaPago
        {
            get { return intIdTipoFormaPago; }
            set { intIdTipoFormaPago= value; }
        }

        public string Observacion
        {
            get { return strObservacion; }
            set { strObservacion = value; }
        }

        public string Referencia
        {
            get { return strReferencia; }
            set { strReferencia = value; }
        }

        public DateTime Fecha
        {
            get { return dtFecha; }
            set { dtFecha = value; }
        }

        public int Usuario
        {
            get { return intUsuario; }
            set { intUsuario = value; }
        }

        /// <summary>
        /// Adicionar does not send this value; the active flag is changed only through
        /// CambiarEstado.
        /// </summary>
        public bool Activo
        {
            get { return blnActivo; }
            set { blnActivo = value; }
        }

        #endregion Propiedades

        #region Metodos

        public void Adicionar()
        {
            BDAcceso bdAcceso = new BDAcceso();
            SqlConnection cnSICMT = bdAcceso.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("ENV_INSERTARPAGO", cnSICMT) { CommandType = CommandType.StoredProcedure };
            
            SqlParameter SqlParamId = new SqlParameter("@ID", SqlDbType.Int);
            SqlParamId.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(SqlParamId);

            SqlParameter SqlParamIdTipoFormaPago = new SqlParameter("@ID_TIPOFORMAPAGO", SqlDbType.Int);
            SqlParamIdTipoFormaPago.Value = intIdTipoFormaPago;
            cmd.Parameters.Add(SqlParamIdTipoFormaPago);

            SqlParameter SqlParamObservacion = new SqlParameter("@OBSERVACION", SqlDbType.VarChar, 500);
            SqlParamObservacion.Value = strObservacion;
            cmd.Parameters.Add(SqlParamObservacion);
           
            SqlParameter SqlParamReferencia = new SqlParameter("@REFERENCIA", SqlDbType.VarChar, 50);
            SqlParamReferencia.Value = strReferencia;
            cmd.Parameters.Add(SqlParamReferencia);

            SqlParameter SqlParamFecha = new SqlParameter("@FECHA", SqlDbType.DateTime);
            SqlParamFecha.Value= dtFecha;
            cmd.Parameters.Add(SqlParamFecha);

            SqlParameter SqlParamIdUsuario = new SqlParameter("@ID_USUARIO", SqlDbType.Int);
            SqlParamIdUsuario.Value = intUsuario;
            cmd.Parameters.Add(SqlParamIdUsuario);

            // The finally block closes the connection whether or not the procedure throws; on
            // failure the exception propagates and intId keeps its old value.
            try
            {
                cnSICMT.Open();
                cmd.ExecuteNonQuery();
            }
            finally
            {
                cnSICMT.Close();
            }
            
            // If @ID comes back NULL, DBNull.Value.ToString() gives an empty string and
            // Convert.ToInt32 throws a FormatException.
            if (SqlParamId != null)
                intId = Convert.ToInt32(SqlParamId.Value.ToString());
        }

        public static void CambiarEstado(int intId, bool blnActivo)
        {
            BDAcceso bdAcceso = new BDAcceso();
            SqlConnection cnSICMT = bdAcceso.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("UpdEstado_TRP_PAGO", cnSICMT) { CommandType = CommandType.StoredProcedure };

            SqlParameter SqlParamId = new SqlParameter("@ID", SqlDbType.Int);
            SqlParamId.Value = intId;
            cmd.Parameters.Add(SqlParamId);

            SqlParameter SqlParamActivo = new SqlParameter("@INDACTIVO", SqlDbType.Bit);
            SqlParamActivo.Value = blnActivo;
            cmd.Parameters.Add(SqlParamActivo);

            try
            {
                cnSICMT.Open();
                cmd.ExecuteNonQuery();
            }
            finally
            {
                cnSICMT.Close();
            }
        }

        /// <summary>
        /// Returns the get_TRP_PAGO rows for one payment id; any error is replaced by a new
        /// Exception with no message or inner exception.
        /// </summary>
        public static DataSet getPago(int IdPago)
        {
            try
            {
                BDAcceso bdAcceso = new BDAcceso();
                SqlConnection cnSICMT = bdAcceso.GetConnectionPVentas();

                SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand("get_TRP_PAGO", cnSICMT) { CommandType = CommandType.StoredProcedure, Parameters = { BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, IdPago.ToString(), false) } });
                DataSet dataset = new DataSet();
                adapter.Fill(dataset, "get_TRP_PAGO");
                return dataset;
            }
            catch (Exception ex)
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Either identifier filter switches off the date range. For example, with placa "" and
        /// movil "" both dates are sent; with a non-empty placa, only PLACA is sent and the dates
        /// are ignored; with both non-empty, PLACA and CODIGO are sent.
        /// </summary>
        public static DataSet getPagos(string strPlaca, string strMovil, DateTime dtFechaInicial, DateTime dtFechaFinal)
        {
            try
            {
                BDAcceso bdAcceso = new BDAcceso();
                SqlConnection cnSICMT = bdAcceso.GetConnectionPVentas();

                

                SqlCommand cmd = new SqlCommand("get_TRP_PAGOS", cnSICMT);
                cmd.CommandType = CommandType.StoredProcedure;
                if (strPlaca != string.Empty)
                {
                    cmd.Parameters.Add(BDAcceso.getSqlParameter("PLACA", SqlDbType.VarChar, 0, strPlaca, false));
                }
                if (strMovil != string.Empty)
                {
                    cmd.Parameters.Add(BDAcceso.getSqlParameter("CODIGO", SqlDbType.VarChar, 0, strMovil, false));
                }
                if(strPlaca == string.Empty && strMovil == string.Empty)
                {
                    // ToShortDateString drops the time of day and formats the date with the
                    // current culture before it is handed to BDAcceso.
                    cmd.Parameters.Add(BDAcceso.getSqlParameter("FECHAINICIAL", SqlDbType.DateTime, 0, dtFechaInicial.ToShortDateString(), false));
                    cmd.Parameters.Add(BDAcceso.getSqlParameter("FECHAFINAL", SqlDbType.DateTime, 0, dtFechaFinal.ToShortDateString(), false));
                }

                SqlDataAdapter AdapterPagos = new SqlDataAdapter(cmd);
                DataSet dsPagos = new DataSet();

                AdapterPagos.Fill(dsPagos, "get_TRP_PAGOS");

                 return dsPagos;
            }
            catch (Exception ex)
            {
                throw new Exception();
            }
        }
        
        /// <summary>
        /// Loads get_TRP_PAGOSDIARIOS with no parameters, wrapping any failure in the same
        /// message-less Exception.
        /// </summary>
        public static DataSet getPagosCierreDiario()
        {
            try
            {
                BDAcceso bdAcceso = new BDAcceso();
                SqlConnection cnSICMT = bdAcceso.GetConnectionPVentas();

                SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand("get_TRP_PAGOSDIARIOS", cnSICMT) { CommandType = CommandType.StoredProcedure });
                DataSet dataset = new DataSet();
                adapter.Fill(dataset, "get_TRP_PAGOSDIARIOS");
                return dataset;
            }
            catch (Exception ex)
            {
                throw new Exception();
            }
        }

        #endregion Metodos
    }
}
