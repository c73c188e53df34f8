/*
 * Non-fatal exception that can store its own message in the database. RegistrarException opens its
 * own connection and calls the Set_Insertar_TblExcepciones stored procedure with the current local
 * time and Message. The call runs inside a transaction that is committed on success.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Componentes.Exceptions
{
    public class SREPGenericException : SREPException
    {
        public SREPGenericException(string message)
            : base(message, false)
        {
        }

        internal void RegistrarException()
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection cnx = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("Set_Insertar_TblExcepciones", cnx);
            SqlTransaction transaccion = null;

            try
            {
                objComando.CommandType = System.Data.CommandType.StoredProcedure;

                SqlParameter oParam1 = new SqlParameter("@FechaExcepcion", System.Data.SqlDbType.DateTime);
                oParam1.Value = DateTime.Now;
                objComando.Parameters.Add(oParam1);

                // No size is declared, so the parameter length follows the message value.
                SqlParameter oParam2 = new SqlParameter("@MensajeExcepcion", System.Data.SqlDbType.NVarChar);
                oParam2.Value = Message;
                objComando.Parameters.Add(oParam2);

                cnx.Open();
                // The transaction is assigned to the command before execution, because a command
                // on a connection with an open transaction must be enlisted in it.
                transaccion = cnx.BeginTransaction();
                objComando.Transaction = transaccion;
                objComando.ExecuteNonQuery();
                transaccion.Commit();
                cnx.Close();
            }
            catch (Exception excepcion)
            {
                // The rollback runs only if BeginTransaction succeeded. The connection is then
                // closed and the error is rethrown to the caller.
                if (transaccion != null) transaccion.Rollback();
                cnx.Close();
                throw excepcion;
            }
        }
    }
}
