/*
 * Links a driver to a contract through two stored procedures: Adicionar inserts the pair and
 * Eliminar removes links by contract. Both methods work either alone, opening and closing their
 * own connection, or inside a caller's SqlTransaction, using its connection and leaving opening,
 * closing, commit and rollback to the caller. Neither method reads the IdContrato property; the
 * contract arrives as a parameter.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace BRIDEVEL.Clases.Transporte
{
    public class ConductorContrato
    {
        private Int32 intId;
        private Int32 intIdConductor;
        private Int32 intIdContrato;

        public Int32 Id
        {
            get { return intId; }
            set { intId = value; }
        }

        public Int32 IdConductor
        {
            get { return intIdConductor; }
            set { intIdConductor = value; }
        }

        public Int32 IdContrato
        {
            get { return intIdContrato; }
            set { intIdContrato = value; }
        }

        /// <summary>
        /// Sends ID_TERCERO from the IdConductor property and ID_CONTRATO from intContrato, so
        /// IdConductor must be set first. When a transaction is passed, its connection must already
        /// be open, because this method only opens connections it created itself.
        /// </summary>
        public void Adicionar(Int32 intContrato, SqlTransaction objTransaction = null)
        {
            SqlConnection objConnection = null;            
            // The command is built before the connection is chosen; the real connection is
            // attached once the branch below has picked it.
            SqlCommand objAdicionar = new SqlCommand("set_Insertar_TRP_CONDUCTORCONTRATO", objConnection);

            if (objTransaction == null)
            {
                Componentes.BD.BDAcceso objBDAcceso = new Componentes.BD.BDAcceso();
                objConnection = objBDAcceso.GetConnectionPVentas();
            }
            else
            {
                // Enlisting the command is required: SqlClient rejects a command run on a
                // connection with a pending transaction unless its Transaction is set.
                objConnection = objTransaction.Connection;
                objAdicionar.Transaction = objTransaction;
            }

            objAdicionar.Connection = objConnection;

            try
            {
                objAdicionar.CommandType = System.Data.CommandType.StoredProcedure;
                objAdicionar.Parameters.Add(Componentes.BD.BDAcceso.getSqlParameter("ID_TERCERO", SqlDbType.Int, 0, intIdConductor.ToString(), false));
                objAdicionar.Parameters.Add(Componentes.BD.BDAcceso.getSqlParameter("ID_CONTRATO", SqlDbType.Int, 0, intContrato.ToString(), false));

                if (objTransaction == null)
                {
                    objConnection.Open();
                }

                objAdicionar.ExecuteNonQuery();

                if (objTransaction == null)
                {
                    objConnection.Close();
                }
            }
            catch (Exception)
            {
                // Only a connection this method opened is closed on failure; a caller's connection
                // stays open so the caller can roll back.
                if (objTransaction == null)
                {
                    objConnection.Close();
                }
                throw;
            }
        }

        /// <summary>
        /// Only ID_CONTRATO is sent, so removal is keyed by contract alone and IdConductor plays no
        /// part. Connection handling matches Adicionar.
        /// </summary>
        public void Eliminar(Int32 intContrato, SqlTransaction objTransaction = null)
        {
            SqlConnection objConnection = null;
            SqlCommand objAdicionar = new SqlCommand("set_Eliminar_TRP_CONDUCTORCONTRATO", objConnection);

            if (objTransaction == null)
            {
                Componentes.BD.BDAcceso objBDAcceso = new Componentes.BD.BDAcceso();
                objConnection = objBDAcceso.GetConnectionPVentas();
            }
            else
            {
                objConnection = objTransaction.Connection;
                objAdicionar.Transaction = objTransaction;
            }

            objAdicionar.Connection = objConnection;

            try
            {
                objAdicionar.CommandType = System.Data.CommandType.StoredProcedure;
                objAdicionar.Parameters.Add(Componentes.BD.BDAcceso.getSqlParameter("ID_CONTRATO", SqlDbType.Int, 0, intContrato.ToString(), false));

                if (objTransaction == null)
                {
                    objConnection.Open();
                }

                objAdicionar.ExecuteNonQuery();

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
