/*
 * Represents one itinerary leg of a contract, from an origin department and city to a destination
 * department and city, and reads or writes such legs through stored procedures. Adicionar and
 * Eliminar take an optional SqlTransaction. With one, they run on its connection and leave
 * opening, committing and closing to the caller, as Contrato.Adicionar and Contrato.Actualizar do.
 * Without one, they open and close a connection of their own.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace BRIDEVEL.Clases.Transporte
{
    public class Itinerario
    {
        private int intId;
        private int intIdContrato;
        private int intDeptoOrigen;
        private string strCiudadOrigen;
        private int intDeptoDestino;
        private string strCiudadDestino; 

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

        /// <summary>
        /// Returns the legs of one contract from get_TRP_ITINERARIO; Fill opens and closes the
        /// connection.
        /// </summary>
        public static DataSet getItinerario(int IdContrato)
        {
            try
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccessBD = new Componentes.BD.BDAcceso();
                SqlConnection objConn = objAccessBD.GetConnectionPVentas();
                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(new SqlCommand("get_TRP_ITINERARIO", objConn) { CommandType = CommandType.StoredProcedure, Parameters = { BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_CONTRATO", System.Data.SqlDbType.Int, 0, IdContrato.ToString(), false) } });
                DataSet ds = new DataSet();
                objSqlDataAdapter.Fill(ds, "get_TRP_ITINERARIO");
                return ds;
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Inserts this leg for contract intContrato. The command is created without a connection
        /// and gets one afterwards, depending on whether a transaction was passed.
        /// </summary>
        public void Adicionar(int intContrato, SqlTransaction objTransaction = null)
        {
            SqlConnection objConnection = null;
            SqlCommand objCommand = new SqlCommand("set_Insertar_TRP_ITINERARIO",
                                                   objConnection);

            if (objTransaction == null)
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccessBD = new Componentes.BD.BDAcceso();
                objConnection = objAccessBD.GetConnectionPVentas();
            }
            else {
                // Joining the caller's transaction needs both the transaction's connection and the
                // command's Transaction property; a command on that connection without its
                // Transaction set is rejected while the transaction is pending.
                objConnection = objTransaction.Connection;
                objCommand.Transaction = objTransaction;
            }

            objCommand.Connection = objConnection;

            try
            {
                objCommand.CommandType = CommandType.StoredProcedure;
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_CONTRATO", SqlDbType.Int, 0, intContrato.ToString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("CODDEPORI", SqlDbType.Int, 0, intDeptoOrigen.ToString(), false));
                // City codes are sent as 3-character VarChar values, while department codes are
                // sent as integers.
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("CODCIUORI", SqlDbType.VarChar, 3, strCiudadOrigen, false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("CODDEPDES", SqlDbType.Int, 0, intDeptoDestino.ToString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("CODCIUDES", SqlDbType.VarChar, 3, strCiudadDestino, false));

                // A passed-in transaction's connection is already open and belongs to the caller,
                // so it is neither opened nor closed here.
                if(objTransaction == null){
                    objConnection.Open();
                }
                    
                objCommand.ExecuteNonQuery();

                if(objTransaction == null){
                    objConnection.Close();
                }
                
            }
            catch (Exception)
            {
                // On failure, only a connection this method opened is closed; with a transaction,
                // the exception returns to the caller, which decides about rollback.
                if(objTransaction == null){
                    objConnection.Close();
                }
                throw;
            }
        }

        /// <summary>
        /// Runs set_Eliminar_TRP_ITINERARIO for contract intContrato, with the same connection and
        /// transaction handling as Adicionar. Contrato.Actualizar calls it inside its transaction
        /// before adding the current legs again.
        /// </summary>
        public void Eliminar(int intContrato, SqlTransaction objTransaction = null)
        {
            SqlConnection objConnection = null;
            SqlCommand objCommand = new SqlCommand("set_Eliminar_TRP_ITINERARIO", objConnection);

            if (objTransaction == null)
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccessBD = new Componentes.BD.BDAcceso();
                objConnection = objAccessBD.GetConnectionPVentas();
            }
            else {
                objConnection = objTransaction.Connection;
                objCommand.Transaction = objTransaction;
            }

            objCommand.Connection = objConnection;

            try
            {
                objCommand.CommandType = CommandType.StoredProcedure;
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_CONTRATO", SqlDbType.Int, 0, intContrato.ToString(), false));

                if (objTransaction == null)
                {
                    objConnection.Open();
                }

                objCommand.ExecuteNonQuery();

                if (objTransaction == null)
                {
                    objConnection.Close();
                }

            }
            catch (Exception)
            {
                if (objTransaction == null)
                {
                    objConnection.Close();
                }
                throw;
            }
        }
    }
}
