/*
 * Inserts payment headers, switches their active flag, and reads payments back as DataSets. Each
 * operation calls its own stored procedure on a fresh connection. Adicionar, the one instance
 * method, sends the form of payment, notes, reference, date and user, then stores the id returned
 * by the procedure in Id. Each static reader fills one table named after its procedure, and
 * getPagos chooses its filters by which text arguments are empty. Activo is not sent on insert; in
 * this class the flag is written only through CambiarEstado.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;
using BraneTro.Clases.Transporte;

namespace BraneTro.Clases.Transporte
{
    public class Pago
    {
        #region Propiedades

        private int intId;
        private int intIdTipoFormaPago;
        private string strObservacion;
        private string strReferencia;
        private DateTime dtFecha;
        private int intUsuario;
        private bool blnActivo;

        public int Id
        {
            set { intId = value; }
            get { return intId; }
        }

        public int FormaPago
        {
            set { intIdTipoFormaPago = value; }
            get { return intIdTipoFormaPago; }
        }

        public string Observacion
        {
            set { strObservacion = value; }
            get { return strObservacion; }
        }

        public string Referencia
        {
            set { strReferencia = value; }
            get { return strReferencia; }
        }

        public DateTime Fecha
        {
            set { dtFecha = value; }
            get { return dtFecha; }
        }

        public int Usuario
        {
            set { intUsuario = value; }
            get { return intUsuario; }
        }

        public bool Activo
        {
            set { blnActivo = value; }
            get { return blnActivo; }
        }
        #endregion
    
        public void Adicionar()
        {
            BDAcceso objBDA = new BDAcceso();
            SqlConnection objSqlConnection = objBDA.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("ENV_INSERTARPAGO", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter pintId = new SqlParameter("@ID", SqlDbType.Int);
            pintId.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(pintId);

            SqlParameter pintIdTipoFormaPago = new SqlParameter("@ID_TIPOFORMAPAGO", SqlDbType.Int);
            pintIdTipoFormaPago.Value = intIdTipoFormaPago;
            objSqlCommand.Parameters.Add(pintIdTipoFormaPago);

            SqlParameter pstrObservacion = new SqlParameter("@OBSERVACION", SqlDbType.VarChar, 500);
            pstrObservacion.Value = strObservacion;
            objSqlCommand.Parameters.Add(pstrObservacion);

            SqlParameter pstrReferencia = new SqlParameter("@REFERENCIA", SqlDbType.VarChar, 50);
            pstrReferencia.Value = strReferencia;
            objSqlCommand.Parameters.Add(pstrReferencia);

            // Fecha must be set before inserting. The default DateTime value, year 1, lies outside
            // the SQL Server datetime range and makes the command fail.
            SqlParameter pdtFecha = new SqlParameter("@FECHA", SqlDbType.DateTime);
            pdtFecha.Value = dtFecha;
            objSqlCommand.Parameters.Add(pdtFecha);

            SqlParameter pint = new SqlParameter("@ID_USUARIO", SqlDbType.Int);
            pint.Value = intUsuario;
            objSqlCommand.Parameters.Add(pint);

            objSqlConnection.Open();
            try { objSqlCommand.ExecuteNonQuery(); }
            finally { objSqlConnection.Close(); }

            // The output value is read only after ExecuteNonQuery has returned, because output
            // parameters are filled when the command completes. The new id then stays on this
            // object, for example to be used as a DetallePago IdPago.
            if (pintId != null)
                intId = Convert.ToInt32(pintId.Value.ToString());
        }

        /// <summary>
        /// Being static, this needs no Pago instance. It sets the active flag of the payment whose
        /// id is given and closes the connection in finally, whether or not the procedure fails.
        /// </summary>
        public static void CambiarEstado(int intId, bool blnActivo)
        {
            BDAcceso objBDA = new BDAcceso();
            SqlConnection objSqlConnection = objBDA.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("UpdEstado_TRP_PAGO", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter pintId = new SqlParameter("@ID", SqlDbType.Int);
            pintId.Value = intId;
            objSqlCommand.Parameters.Add(pintId);

            SqlParameter pblnActivo = new SqlParameter("@INDACTIVO", SqlDbType.Bit);
            pblnActivo.Value = blnActivo;
            objSqlCommand.Parameters.Add(pblnActivo);

            objSqlConnection.Open();
            try { objSqlCommand.ExecuteNonQuery(); }
            finally { objSqlConnection.Close(); }
        }

        /// <summary>
        /// The data adapter opens the closed connection for Fill and closes it again, so no
        /// explicit Open is needed. The result holds one table named get_TRP_PAGO. Any failure
        /// reaches the caller as a new plain Exception, without the original error attached.
        /// </summary>
        public static DataSet getPago(int IdPago)
        {
            try
            {
                BDAcceso objBDA = new BDAcceso();
                SqlConnection objSqlConnection = objBDA.GetConnectionPVentas();
                SqlCommand objSqlCommand = new SqlCommand("get_TRP_PAGO", objSqlConnection);
                objSqlCommand.CommandType = CommandType.StoredProcedure;
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, IdPago.ToString(), false));

                SqlDataAdapter objSqlData = new SqlDataAdapter(objSqlCommand);
                DataSet objDataSet = new DataSet();
                objSqlData.Fill(objDataSet, "get_TRP_PAGO");

                return objDataSet;
            }
            catch (Exception)
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Returns the matching payments in one table named get_TRP_PAGOS, with the connection
        /// opened and closed by the adapter during Fill.
        /// </summary>
        public static DataSet getPagos(string strPlaca, string strMovil, DateTime dtFechaInicial, DateTime dtFechaFinal)
        {
          
            try
            {
                BDAcceso objBDA = new BDAcceso();
                SqlConnection objSqlConnection = objBDA.GetConnectionPVentas();
                SqlCommand objSqlCommand = new SqlCommand("get_TRP_PAGOS", objSqlConnection);
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                // The plate and code filters are independent: each is sent only when its text is
                // non-empty, so giving both sends both.
                if (strPlaca != string.Empty)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("PLACA", SqlDbType.VarChar, 0, strPlaca, false));

                if (strMovil != string.Empty)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("CODIGO", SqlDbType.VarChar, 0, strMovil, false));

                // The date range is used only when neither a plate nor a code is given. Example:
                // strPlaca "" and strMovil "" sends FECHAINICIAL and FECHAFINAL, while strPlaca
                // "ABC123" sends only PLACA and the dates are ignored.
                if (strPlaca == string.Empty && strMovil == string.Empty)
                {
                    // Dates go as short date text, which drops the time of day and follows the
                    // current culture's date format.
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("FECHAINICIAL", SqlDbType.DateTime, 0, dtFechaInicial.ToShortDateString(), false));
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("FECHAFINAL", SqlDbType.DateTime, 0, dtFechaFinal.ToShortDateString(), false));
                }
                SqlDataAdapter objSqlData = new SqlDataAdapter(objSqlCommand);
                DataSet objDataSet = new DataSet();
                objSqlData.Fill(objDataSet, "get_TRP_PAGOS");

                return objDataSet;
            }
            catch (Exception)
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Lista los pagos realizados el día actual
        /// </summary>
        /// <returns></returns>
        public static DataSet getPagosCierreDiario()
        {

            try
            {
                BDAcceso objBDA = new BDAcceso();
                SqlConnection objSqlConnection = objBDA.GetConnectionPVentas();
                SqlCommand objSqlCommand = new SqlCommand("get_TRP_PAGOSDIARIOS", objSqlConnection);
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                // No parameters are sent, so the procedure itself decides which day is covered.
                // Callers read the table named get_TRP_PAGOSDIARIOS.
                SqlDataAdapter objSqlData = new SqlDataAdapter(objSqlCommand);
                DataSet objDataSet = new DataSet();
                objSqlData.Fill(objDataSet, "get_TRP_PAGOSDIARIOS");

                return objDataSet;
            }
            catch (Exception)
            {
                throw new Exception();
            }
        }
    }
}
