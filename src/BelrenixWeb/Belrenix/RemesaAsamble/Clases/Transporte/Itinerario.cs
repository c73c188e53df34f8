/*
 * Holds one origin-to-destination leg of a contract and reads, inserts and deletes legs in PVentas
 * through stored procedures. getItinerario returns all legs of a contract, Adicionar writes the
 * current instance's fields for a given contract, and Eliminar deletes every leg of a contract.
 * Adicionar and Eliminar run alone or inside a caller's SqlTransaction. Passing the same
 * transaction to Eliminar and then to repeated Adicionar calls lets a contract's legs be replaced
 * as one unit.
 */
namespace BraneTro.Clases.Transporte
{
    using BRIDEVEL.Componentes.BD;
    using System;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// Clase ITINERARIO
    /// </summary>
    public class Itinerario
    {
        #region " Declaración de Variables "

        int intId;
        /// <summary>
        /// Adicionar reads neither intId nor intIdContrato; it takes the contract id as an
        /// argument.
        /// </summary>
        int intIdContrato;
        /// <summary>
        /// Departments are integer codes, while cities are strings sent as VarChar of length 3.
        /// </summary>
        int intDeptoOrigen;
        string strCiudadOrigen;
        int intDeptoDestino;
        string strCiudadDestino;

        #endregion

        #region " Propiedades "

        public int Id
        {
            get { return intId; }
            set { intId = value; }
        }
        public int Contrato
        {
            get { return intIdContrato; }
            set { intIdContrato = value; }
        }
        public int DeptoOrigen
        {
            get { return intDeptoOrigen; }
            set { intDeptoOrigen = value; }
        }
        public string CiudadOrigen
        {
            get { return strCiudadOrigen; }
            set { strCiudadOrigen = value; }
        }
        public int DeptoDestino
        {
            get { return intDeptoDestino; }
            set { intDeptoDestino = value; }
        }
        public string CiudadDestino
        {
            get { return strCiudadDestino; }
            set { strCiudadDestino = value; }
        }


        #endregion

        #region " Métodos "

        /// <summary>
        /// Función que retorna el Itinerario de un Contrato
        /// </summary>
        /// <param name="IdContrato">Id del Contrato</param> 
        /// <returns>DataSet del Listado</returns>
        public static DataSet getItinerario(int IdContrato)
        {
            try
            {
                BDAcceso objBD = new BDAcceso();
                SqlConnection objConexion = objBD.GetConnectionPVentas();
                SqlCommand objSqlCommand = new SqlCommand("get_TRP_ITINERARIO", objConexion);
                objSqlCommand.CommandType = CommandType.StoredProcedure;
                // ID_CONTRATO is always sent, even when it is 0.
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("ID_CONTRATO", SqlDbType.Int, 0, IdContrato.ToString(), false));
                SqlDataAdapter objAdaptador = new SqlDataAdapter(objSqlCommand);
                DataSet objDataSet = new DataSet();
                objAdaptador.Fill(objDataSet, "get_TRP_ITINERARIO");
                return objDataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Función que permite guardar un registro de itinerario
        /// </summary>
        /// <param name="intContrato">Identificador del Contrato</param>        
        public void Adicionar(int intContrato, SqlTransaction objTransaction = null)
        {
            // Same connection choice as in the other write methods: its own connection, opened and
            // closed here, or the transaction's already-open connection, which the caller keeps.
            SqlConnection objConexion = null;
            SqlCommand objSqlCommand = new SqlCommand("set_Insertar_TRP_ITINERARIO", objConexion);
            if (objTransaction == null)
            {
                BDAcceso objBD = new BDAcceso();
                objConexion = objBD.GetConnectionPVentas();
            }
            else
            {
                objConexion = objTransaction.Connection;
                // The command must carry the transaction, because ADO.NET rejects a command on a
                // connection with a pending transaction that does not carry it.
                objSqlCommand.Transaction = objTransaction;
            }
            objSqlCommand.Connection = objConexion;

            try
            {
                objSqlCommand.CommandType = CommandType.StoredProcedure;
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("ID_CONTRATO", SqlDbType.Int, 0, intContrato.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("CODDEPORI", SqlDbType.Int, 0, this.intDeptoOrigen.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("CODCIUORI", SqlDbType.VarChar, 3, this.strCiudadOrigen, false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("CODDEPDES", SqlDbType.Int, 0, this.intDeptoDestino.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("CODCIUDES", SqlDbType.VarChar, 3, this.strCiudadDestino, false));

                if (objTransaction == null)
                    objConexion.Open();

                // The affected row count is discarded and the method returns nothing; errors
                // surface only as exceptions.
                objSqlCommand.ExecuteNonQuery();

                if (objTransaction == null)
                    objConexion.Close();

            }
            catch (Exception)
            {
                // The method closes only its own connection before rethrowing; inside a
                // transaction, rolling back is the caller's job.
                if (objTransaction == null)
                    objConexion.Close();

                throw;
            }
        }

        /// <summary>
        /// Función que permite eliminar todos los registros de itinerario
        /// </summary>
        /// <param name="intContrato">Identificador del Contrato</param>       
        public void Eliminar(int intContrato, SqlTransaction objTransaction = null)
        {
            // Removes every leg of the contract in one call, keyed only by the contract id and not
            // by any leg id.
            SqlConnection objConexion = null;
            SqlCommand objSqlCommand = new SqlCommand("set_Eliminar_TRP_ITINERARIO", objConexion);
            if (objTransaction == null)
            {
                BDAcceso objBD = new BDAcceso();
                objConexion = objBD.GetConnectionPVentas();
            }
            else
            {
                objConexion = objTransaction.Connection;
                objSqlCommand.Transaction = objTransaction;
            }
            objSqlCommand.Connection = objConexion;

            try
            {
                objSqlCommand.CommandType = CommandType.StoredProcedure;
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("ID_CONTRATO", SqlDbType.Int, 0, intContrato.ToString(), false));

                if (objTransaction == null)
                    objConexion.Open();

                // This method reports no count of deleted rows, so a contract with no legs gives
                // the same outcome as one with many.
                objSqlCommand.ExecuteNonQuery();

                if (objTransaction == null)
                    objConexion.Close();
            }
            catch (Exception)
            {
                if (objTransaction == null)
                    objConexion.Close();

                throw;
            }
        }

        #endregion
    }
}
