/*
 * Stores and queries payment transaction records through stored procedures on the connection
 * returned by BDAcceso.GetConnectionPVentas. An instance carries one record's fields. Adicionar
 * inserts them, Adctualizar changes only the guide-shipping state of the record matched by
 * ReferenceSale, and the static getListaTransaccionesPayu reads records filtered by whichever
 * arguments are supplied. Each method builds its own connection. The two writes wrap their single
 * command in a local transaction that is committed on success and rolled back on failure.
 */
using System;
using System.Linq;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data;

namespace FENTEDEX.Clases
{
    public class TransaccionesPayu
    {
        #region Atributos

        private int intId;

        private decimal dMerchantId;

        private string strReferenceSale;

        private string strPolTransState;

        /// <summary>
        /// Nullable. When it has no value, Nullable ToString yields an empty string, and that is
        /// what Adicionar passes to the parameter helper.
        /// </summary>
        private DateTime? dTransactionDate;

        private string strResponseMessage;

        private string strReferencePol;

        /// <summary>
        /// Nullable, so the guide-shipping state can be left unset. Only Adctualizar sends it;
        /// Adicionar ignores it.
        /// </summary>
        private int? intEstadoEnvioGuia;

        #endregion Atributos

        #region "Propiedades"

        public int Id { get { return intId; } set { intId = value; } }
        public decimal MerchantId { get { return dMerchantId; } set { dMerchantId = value; } }
        public string ReferenceSale { get { return strReferenceSale; } set { strReferenceSale = value; } }
        public string PolTransState { get { return strPolTransState; } set { strPolTransState = value; } }
        public DateTime? TransactionDate { get { return dTransactionDate; } set { dTransactionDate = value; } }
        public string ResponseMessage { get { return strResponseMessage; } set { strResponseMessage = value; } }
        public string ReferencePol { get { return strReferencePol; } set { strReferencePol = value; } }
        public int? EstadoEnvioGuia { get { return intEstadoEnvioGuia; } set { intEstadoEnvioGuia = value; } }

        #endregion Propiedades

        #region Métodos

        /// <summary>
        /// Adiciona un registro de la tabla ENV_TRANSACCIONES_PAYU
        /// </summary>
        public int Adicionar()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection Conexion = objBD.GetConnectionPVentas();
            SqlCommand SqlComando = new SqlCommand("set_Insertar_ENV_TRANSACCIONES_PAYU", Conexion);
            SqlTransaction SqlTransaccion = null;

            try
            {
                SqlComando.CommandType = CommandType.StoredProcedure;

                // The ID parameter is built with an empty value and a final argument of true,
                // unlike every other parameter here. The Id property is never sent.
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, "", true));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("MERCHANT_ID", SqlDbType.Decimal, 12, dMerchantId.ToString(), false));
                // ToString is called on strReferenceSale, so ReferenceSale must be set first. If
                // it is null, the NullReferenceException is caught below, the unopened connection
                // is closed and the exception is rethrown.
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("REFERENCE_SALE", SqlDbType.VarChar, 255, strReferenceSale.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("POLTRANSACTIONSTATE", SqlDbType.VarChar, 36, strPolTransState, false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("TRANSACTION_DATE",SqlDbType.DateTime, 10, dTransactionDate.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("RESPONSE_MESSAGE_POL", SqlDbType.VarChar, 255, strResponseMessage, false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("REFERENCE_POL", SqlDbType.VarChar, 255, strReferencePol, false));


                // The connection opens only after every parameter is built, so a failure while
                // building them leaves no transaction to roll back.
                Conexion.Open();
                SqlTransaccion = Conexion.BeginTransaction();
                SqlComando.Transaction = SqlTransaccion;

                // ExecuteNonQuery returns the row count reported by the procedure, and that count
                // is passed straight back to the caller.
                int intresut = SqlComando.ExecuteNonQuery();
                SqlTransaccion.Commit();
                Conexion.Close();
                return intresut;

            }
            catch (Exception ex)
            {
                // SqlTransaccion is still null when the failure came before BeginTransaction, so
                // in that case the rollback is skipped.
                if (SqlTransaccion != null)
                    SqlTransaccion.Rollback();
                Conexion.Close();
                // A duplicate-key error, recognised by the text "UNIQUE KEY" in its message, is
                // reported as the return value 3 instead of an exception. Every other error is
                // rethrown with its stack intact.
                if (ex.Message.Contains("UNIQUE KEY"))
                    return 3;
                else
                    throw;
            }
        }

        /// <summary>
        /// Sends only EstadoEnvioGuia and ReferenceSale, which is the value the procedure matches
        /// on. No other field is written. It opens, commits, rolls back and maps "UNIQUE KEY" to 3
        /// exactly as Adicionar does.
        /// </summary>
        public int Adctualizar()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection Conexion = objBD.GetConnectionPVentas();
            SqlCommand SqlComando = new SqlCommand("set_Actualizar_ENV_TRANSACCIONES_PAYU", Conexion);
            SqlTransaction SqlTransaccion = null;

            try
            {
                SqlComando.CommandType = CommandType.StoredProcedure;
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("ESTADO_ENVIO_GUIA", SqlDbType.Int, 5, intEstadoEnvioGuia.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("REFERENCE_SALE", SqlDbType.VarChar, 255, strReferenceSale, false));

                Conexion.Open();
                SqlTransaccion = Conexion.BeginTransaction();
                SqlComando.Transaction = SqlTransaccion;

                int intresut = SqlComando.ExecuteNonQuery();
                SqlTransaccion.Commit();
                Conexion.Close();
                return intresut;

            }
            catch (Exception ex)
            {
                if (SqlTransaccion != null)
                    SqlTransaccion.Rollback();
                Conexion.Close();
                if (ex.Message.Contains("UNIQUE KEY"))
                    return 3;
                else
                    throw;
            }
        }

         /// <summary>
        /// Obtiene la lista de registros de la tabla ENV_TRANSACCIONES_PAYU
        /// </summary> 
        public static DataSet getListaTransaccionesPayu(decimal? pMerchantId, string pPeferenceSale, string pReferencePol, DateTime? pTransactionDate, int? pIdusuario)
        {
            // The catch below only rethrows, so any database error reaches the caller unchanged.
            try
            {
                BDAcceso objBD = new BDAcceso();
                SqlConnection Conexion = objBD.GetConnectionPVentas();
                SqlCommand SqlComando = new SqlCommand("get_ENV_TRANSACCIONES_PAYU", Conexion);
                //Tipo del comando
                SqlComando.CommandType = CommandType.StoredProcedure;
                // Each filter is added only when it has a value, and empty strings count as
                // missing. An omitted filter is left to the procedure's default. For example,
                // (null, "ABC", null, null, 5) sends only REFERENCE_SALE and ID_USUARIO.
                if (pMerchantId != null)
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("MERCHANT_ID", SqlDbType.Decimal, 6, pMerchantId.ToString(), false));
                if (!string.IsNullOrEmpty(pPeferenceSale))
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("REFERENCE_SALE", SqlDbType.VarChar, 255, pPeferenceSale, false));
                if (!string.IsNullOrEmpty(pReferencePol))
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("REFERENCE_POL", SqlDbType.VarChar, 255, pReferencePol, false));

                if (pTransactionDate != null)
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("TRANSACTION_DATE", SqlDbType.DateTime, 10, pTransactionDate.ToString(), false));
                if (pIdusuario != null) { SqlComando.Parameters.Add(BDAcceso.getSqlParameter("ID_USUARIO", SqlDbType.Int, 10, pIdusuario.ToString(), false)); }

                //Clase usada para llenar el dataset
                SqlDataAdapter SqlAdaptador = new SqlDataAdapter(SqlComando);
                // Fill opens the closed connection for the query and closes it again, so this
                // method never opens or closes it itself. The result table is named after the
                // procedure.
                DataSet Ds = new DataSet();
                //Llenamos el dataset
                SqlAdaptador.Fill(Ds, "get_ENV_TRANSACCIONES_PAYU");
                return Ds;
            }
            catch (Exception)
            { throw; }
        }




        public TransaccionesPayu()
        {

        }

        #endregion
    }
}
