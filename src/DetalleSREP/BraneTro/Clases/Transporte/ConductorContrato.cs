/*
 * Inserts and removes the links between a conductor id and a contract through two stored
 * procedures. Both methods take the contract id as an argument and do not read IdContrato. Each
 * runs either on its own connection or inside a caller's SqlTransaction, which lets Contrato save
 * or roll back the links together with the contract.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace BraneTro.Clases.Transporte
{
    public class ConductorContrato
    {
        private int intId;
        private int intIdConductor;
        private int intIdContrato;

        public int Id { get { return intId; } set { intId = value; } }

        public int IdConductor { get { return intIdConductor; } set { intIdConductor = value; } }

        public int IdContrato { get { return intIdContrato; } set { intIdContrato = value; } }

        /// <summary>
        /// With no transaction it gets a connection from BDAcceso, opens it, runs the insert and
        /// closes it. With a transaction it borrows that transaction's connection, which the caller
        /// has already opened and closes itself.
        /// </summary>
        public void Adicionar(int intContrato, SqlTransaction objTransaction = null)
        {
            SqlConnection conexion = null;
            SqlCommand cmd = new SqlCommand("set_Insertar_TRP_CONDUCTORCONTRATO", conexion);
            if (objTransaction == null)
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();
                conexion = objAccesoBD.GetConnectionPVentas();
            }
            else
            {
                conexion = objTransaction.Connection;
                // A connection with a pending local transaction rejects a command unless the
                // command is enlisted in that transaction.
                cmd.Transaction = objTransaction;
            }
            cmd.Connection = conexion;
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;

                // ID_TERCERO comes from this instance's conductor id and ID_CONTRATO from the
                // argument, so one object can be added under any contract.
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_TERCERO", SqlDbType.Int, 0, intIdConductor.ToString(), false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_CONTRATO", SqlDbType.Int, 0, intContrato.ToString(), false));

                if (objTransaction == null) conexion.Open();

                cmd.ExecuteNonQuery();

                if (objTransaction == null) conexion.Close();
            }
            catch (Exception)
            {
                // It closes only a connection it opened itself, so the caller's connection stays
                // open and the caller can still roll back.
                if (objTransaction == null)
                    conexion.Close();

                throw;
            }
        }

        /// <summary>
        /// It sends only ID_CONTRATO, so the rows it removes are chosen by contract alone and not
        /// by this instance's conductor. Contrato.Actualizar calls it on a fresh instance before
        /// adding the current list again.
        /// </summary>
        public void Eliminar(int intContrato, SqlTransaction objTransaction = null)
        {
            SqlConnection conexion = null;
            SqlCommand cmd = new SqlCommand("set_Eliminar_TRP_CONDUCTORCONTRATO", conexion); ;
            if (objTransaction == null)
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();
                conexion = objAccesoBD.GetConnectionPVentas();
            }
            else
            {
                conexion = objTransaction.Connection;
                cmd.Transaction = objTransaction;
            }
            cmd.Connection = conexion;
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_CONTRATO", SqlDbType.Int, 0, intContrato.ToString(), false));

                if (objTransaction == null) conexion.Open();

                cmd.ExecuteNonQuery();

                if (objTransaction == null) conexion.Close();
            }
            catch (Exception)
            {
                if (objTransaction == null)
                    conexion.Close();

                throw;
            }
        }

       
    }
}
