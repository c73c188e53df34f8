/*
 * Stores and lists mail-sending records through stored procedures, one set per tercero id, each
 * holding a send count, four yes/no flags and a send type id. Adicionar and Actualizar send the
 * same eight parameters built from the object's properties. They differ in the procedure called
 * and in whether ID is taken from Id. Both run their single command inside a transaction and
 * return the count reported by ExecuteNonQuery. A unique-key violation becomes the return value 3,
 * and every other error is rethrown. The static list method returns all records for one tercero
 * id.
 */
using BRIDEVEL.Componentes.BD;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace BraneTro.Clases.Transporte
{
    public class RegistroEnvioCorreos
    {
        #region Propiedades
        private int intId;
        private int intIdTercero;
        private int intNumEnvios;
        private bool bSemanaAntes;
        private bool bDiaAntes;
        private bool bDia;
        private bool bVencida;
        private DateTime dtFechaRegistro;
        private int intIdTipoEnvioCorreo;

        public int Id
        {
            set { intId = value; }
            get { return intId; }
        }

        public int IdTercero
        {
            set { intIdTercero = value; }
            get { return intIdTercero; }
        }

        public int NumEnvios
        {
            set { intNumEnvios = value; }
            get { return intNumEnvios; }
        }

        public bool SemanaAntes
        {
            set { bSemanaAntes = value; }
            get { return bSemanaAntes; }
        }

        public bool DiaAntes
        {
            set { bDiaAntes = value; }
            get { return bDiaAntes; }
        }

        public bool Dia
        {
            set { bDia = value; }
            get { return bDia; }
        }

        public bool Vencida
        {
            set { bVencida = value; }
            get { return bVencida; }
        }

        public int IdTipoEnvioCorreo
        {
            set { intIdTipoEnvioCorreo = value; }
            get { return intIdTipoEnvioCorreo; }
        }
        #endregion

        #region Constructor y finalizadores
        public RegistroEnvioCorreos()
        {
            try
            {

            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Insertar un nuevo registro de envio de correos
        /// </summary>
        public int Adicionar()
        {
            // Parameters are built before the connection opens, so the transaction covers only the
            // ExecuteNonQuery call. The returned count is -1 if the procedure turns row counting
            // off. Id on this object is not updated from the ID parameter.
            BDAcceso objBDA = new BDAcceso();
            SqlConnection objSqlConnection = objBDA.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("set_Insertar_TRP_REGISTROENVIOCORREOS", objSqlConnection);
            SqlTransaction objSqlTransaction = null;
            try
            {
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, string.Empty, true));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("IDTERCERO", SqlDbType.Int, 0, IdTercero.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("NUMEROENVIOS", SqlDbType.Int, 0, intNumEnvios.ToString(), false));
                // Each flag is sent as the text True or False produced by bool.ToString, with size
                // 1.
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("SEMANAANTES", SqlDbType.Bit, 1, SemanaAntes.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("DIAANTES", SqlDbType.Bit, 1, DiaAntes.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("DIA", SqlDbType.Bit, 1, Dia.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("VENCIDA", SqlDbType.Bit, 1, Vencida.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("IDTIPOENVIOCORREO", SqlDbType.Int, 9, IdTipoEnvioCorreo.ToString(), false));

                objSqlConnection.Open();
                objSqlTransaction = objSqlConnection.BeginTransaction();
                objSqlCommand.Transaction = objSqlTransaction;

                // Commit comes before Close, because closing a connection with a pending
                // transaction rolls that transaction back.
                int intResultado = objSqlCommand.ExecuteNonQuery();
                objSqlTransaction.Commit();
                objSqlConnection.Close();
                return intResultado; //Resultado de la transacción
            }
            catch (Exception objExcepcion)
            {
                // The null check covers failures before BeginTransaction, such as Open failing,
                // where there is nothing to roll back. Calling Close on a connection that never
                // opened does nothing.
                if (objSqlTransaction != null) objSqlTransaction.Rollback();
                objSqlConnection.Close();
                // A duplicate is recognised only by the text UNIQUE KEY in the exception message.
                // In that case the call, already rolled back, returns 3 instead of throwing.
                if (objExcepcion.Message.Contains("UNIQUE KEY"))
                {
                    return 3; //Llave duplicada
                }
                else
                {
                    // throw; rethrows the same exception with its stack trace, after the rollback
                    // and close above.
                    throw; //Cuando la excepción es una desconocida
                }
            }
        }

        /// <summary>
        /// Same flow as Adicionar, but ID is sent as an input taken from Id, so Id must identify
        /// the record to change. A unique-key violation again yields 3 after rollback, and any
        /// other error is rethrown.
        /// </summary>
        public int Actualizar()
        {
            BDAcceso objBDA = new BDAcceso();
            SqlConnection objSqlConnection = objBDA.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("set_Actualizar_TRP_REGISTROENVIOCORREOS", objSqlConnection);
            SqlTransaction objSqlTransaction = null;
            try
            {
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, Id.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("IDTERCERO", SqlDbType.Int, 0, IdTercero.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("NUMEROENVIOS", SqlDbType.Int, 0, intNumEnvios.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("SEMANAANTES", SqlDbType.Bit, 1, SemanaAntes.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("DIAANTES", SqlDbType.Bit, 1, DiaAntes.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("DIA", SqlDbType.Bit, 1, Dia.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("VENCIDA", SqlDbType.Bit, 1, Vencida.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("IDTIPOENVIOCORREO", SqlDbType.Int, 9, IdTipoEnvioCorreo.ToString(), false));

                objSqlConnection.Open();
                objSqlTransaction = objSqlConnection.BeginTransaction();
                objSqlCommand.Transaction = objSqlTransaction;

                int intResultado = objSqlCommand.ExecuteNonQuery();
                objSqlTransaction.Commit();
                objSqlConnection.Close();
                return intResultado;
            }
            catch (Exception objExcepcion)
            {
                if (objSqlTransaction != null) objSqlTransaction.Rollback();
                objSqlConnection.Close();
                if (objExcepcion.Message.Contains("UNIQUE KEY"))
                {
                    return 3; //Llave duplicada
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The adapter opens and closes the connection itself during Fill. Results come back in one
        /// table named TRP_REGISTROENVIOCORREOS, and errors are rethrown unchanged with their stack
        /// trace.
        /// </summary>
        public static DataSet getListaRegistroEnvioCorreos(int intIdTercero)
        {
            try
            {
                BDAcceso objBDA = new BDAcceso();
                SqlConnection objSqlConnection = objBDA.GetConnectionPVentas();
                SqlCommand objSqlCommand = new SqlCommand("get_Lista_TRP_REGISTROENVIOCORREOS", objSqlConnection);
                objSqlCommand.CommandType = CommandType.StoredProcedure;
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("IDTERCERO", SqlDbType.Int, 0, intIdTercero.ToString(), false));

                SqlDataAdapter objSqlData = new SqlDataAdapter(objSqlCommand);
                DataSet objDataSet = new DataSet();
                objSqlData.Fill(objDataSet, "TRP_REGISTROENVIOCORREOS");

                return objDataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
    }
}
