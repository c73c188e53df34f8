/*
 * Maps PayU payment transactions to database rows through stored procedures on the
 * GetConnectionPVentas connection. An instance is filled through its properties. Adicionar then
 * inserts it, or Adctualizar sets its EstadoEnvioGuia value by sale reference, each in its own
 * short transaction. Both return the row count reported by ExecuteNonQuery, or 3 when the database
 * reports a unique-key violation. getListaTransaccionesPayu queries with whichever filters are
 * supplied.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases
{
    /// <summary>
    /// The properties are plain storage. TransactionDate and EstadoEnvioGuia are nullable so they
    /// can stay unset.
    /// </summary>
    public class TransaccionesPayu
    {
        private int intId;
        public int Id
        {
            get { return intId; }
            set { intId = value; }
        }
        private decimal dMerchantId;
        public decimal MerchantId
        {
            get { return dMerchantId; }
            set { dMerchantId = value; }
        }
        private string strReferenceSale;
        public string ReferenceSale
        {
            get { return strReferenceSale; }
            set { strReferenceSale = value; }
        }
        private string strPolTransState;
        public string PolTransState
        {
            get { return strPolTransState; }
            set { strPolTransState = value; }
        }
        private Nullable<DateTime> dTransactionDate;
        public Nullable<DateTime> TransactionDate
        {
            get { return dTransactionDate; }
            set { dTransactionDate = value; }
        }
        private string strResponseMessage;
        public string ResponseMessage
        {
            get { return strResponseMessage; }
            set { strResponseMessage = value; }
        }

        private string strReferencePol;
        public string ReferencePol
        {
            get { return strReferencePol; }
            set { strReferencePol = value; }
        }
        private Nullable<int> intEstadoEnvioGuia;
        public Nullable<int> EstadoEnvioGuia
        {
            get { return intEstadoEnvioGuia; }
            set { intEstadoEnvioGuia = value; }
        }
        #region Metodos

        /// <summary>
        /// Inserts the current property values, passing each one to BDAcceso.getSqlParameter as a
        /// string. A null TransactionDate becomes an empty string. ReferenceSale must not be null,
        /// because ToString is called on it; that throws before the connection opens, and the catch
        /// rethrows it.
        /// </summary>
        public int Adicionar()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objBDConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("set_Insertar_ENV_TRANSACCIONES_PAYU", objBDConexion);
            SqlTransaction objTransaccion = null;
            try
            {
                objComando.CommandType = CommandType.StoredProcedure;
                objComando.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, string.Empty, true));
                objComando.Parameters.Add(BDAcceso.getSqlParameter("MERCHANT_ID", SqlDbType.Decimal, 12, dMerchantId.ToString(), false));
                objComando.Parameters.Add(BDAcceso.getSqlParameter("REFERENCE_SALE", SqlDbType.VarChar, 255, strReferenceSale.ToString(), false));
                objComando.Parameters.Add(BDAcceso.getSqlParameter("POLTRANSACTIONSTATE", SqlDbType.VarChar, 36, strPolTransState, false));
                objComando.Parameters.Add(BDAcceso.getSqlParameter("TRANSACTION_DATE", SqlDbType.DateTime, 10, dTransactionDate.ToString(), false));
                objComando.Parameters.Add(BDAcceso.getSqlParameter("RESPONSE_MESSAGE_POL", SqlDbType.VarChar, 255, strResponseMessage, false));
                objComando.Parameters.Add(BDAcceso.getSqlParameter("REFERENCE_POL", SqlDbType.VarChar, 255, strReferencePol, false));
                objBDConexion.Open();
                objTransaccion = objBDConexion.BeginTransaction();
                objComando.Transaction = objTransaccion;
                int rows = objComando.ExecuteNonQuery();
                objTransaccion.Commit();
                objBDConexion.Close();
                return rows;
            }
            catch (Exception objError)
            {
                if (objTransaccion != null)
                    objTransaccion.Rollback();
                objBDConexion.Close();
                // A duplicate is recognised only by the words UNIQUE KEY in the error message and
                // is reported as 3 instead of an exception. Any other error is rethrown with its
                // stack trace intact.
                if (objError.Message.Contains("UNIQUE KEY"))
                {
                    return 3;//el dato ya existe
                }
                else
                {
                    throw;
                }
            }
        }
        /// <summary>
        /// Sends only EstadoEnvioGuia and ReferenceSale, so the row to change is found by
        /// ReferenceSale alone. A null EstadoEnvioGuia is passed as an empty string.
        /// </summary>
        public int Adctualizar()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objBDConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("set_Actualizar_ENV_TRANSACCIONES_PAYU", objBDConexion);
            SqlTransaction objTransaccion = null;
            try
            {
                objComando.CommandType = CommandType.StoredProcedure;
                objComando.Parameters.Add(BDAcceso.getSqlParameter("ESTADO_ENVIO_GUIA", SqlDbType.Int, 5, intEstadoEnvioGuia.ToString(), false));
                objComando.Parameters.Add(BDAcceso.getSqlParameter("REFERENCE_SALE", SqlDbType.VarChar, 255, strReferenceSale, false));
                objBDConexion.Open();
                objTransaccion = objBDConexion.BeginTransaction();
                objComando.Transaction = objTransaccion;
                int rows = objComando.ExecuteNonQuery();
                objTransaccion.Commit();
                objBDConexion.Close();
                return rows;
            }
            catch (Exception objError)
            {
                if (objTransaccion != null)
                    objTransaccion.Rollback();
                objBDConexion.Close();
                // Maps duplicates the same way as Adicionar: a UNIQUE KEY message gives 3, and
                // other errors propagate.
                if (objError.Message.Contains("UNIQUE KEY"))
                {
                    return 3;//el dato ya existe
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Each filter is added only when it has a value, or for the two references only when it is
        /// non-empty, so the procedure receives just the supplied filters. The adapter opens and
        /// closes the connection itself. The result table is named after the procedure, and the
        /// catch rethrows errors unchanged.
        /// </summary>
        public static DataSet getListaTransaccionesPayu(Decimal? pMerchantId, string pPeferenceSale, string pReferencePol, DateTime? pTransactionDate, Nullable<int> pIdusuario)
        {
            try
            {
                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objBDConexion = objBDAcceso.GetConnectionPVentas();
                SqlCommand objComando = new SqlCommand("get_ENV_TRANSACCIONES_PAYU", objBDConexion);
                objComando.CommandType = CommandType.StoredProcedure;
                if (pMerchantId.HasValue) objComando.Parameters.Add(BDAcceso.getSqlParameter("MERCHANT_ID", SqlDbType.Decimal, 6, pMerchantId.ToString(), false));
                if (!String.IsNullOrEmpty(pPeferenceSale)) objComando.Parameters.Add(BDAcceso.getSqlParameter("REFERENCE_SALE", SqlDbType.VarChar, 255, pPeferenceSale, false));
                if (!String.IsNullOrEmpty(pReferencePol)) objComando.Parameters.Add(BDAcceso.getSqlParameter("REFERENCE_POL", SqlDbType.VarChar, 255, pReferencePol, false));
                if (pTransactionDate.HasValue) objComando.Parameters.Add(BDAcceso.getSqlParameter("TRANSACTION_DATE", SqlDbType.DateTime, 10, pTransactionDate.ToString(), false));
                if (pIdusuario.HasValue) objComando.Parameters.Add(BDAcceso.getSqlParameter("ID_USUARIO", SqlDbType.Int, 10, pIdusuario.ToString(), false));
                SqlDataAdapter miAdapter = new SqlDataAdapter(objComando);
                DataSet dsListaTransaccionesPayu = new DataSet();
                miAdapter.Fill(dsListaTransaccionesPayu, "get_ENV_TRANSACCIONES_PAYU");
                return dsListaTransaccionesPayu;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion
    }
}
