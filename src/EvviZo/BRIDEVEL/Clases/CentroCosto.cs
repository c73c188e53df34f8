/*
 * Describes one CentroCosto record as plain get/set properties and, separately, loads every row
 * through a static method that needs no instance; the properties and the loader share no state.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases
{
    public class CentroCosto
    {
        private int intId;
        private int intIdCliente;
        private string strNombre;

        public int Id
        {
            get
            {
                return intId;
            }
            set
            {
                intId = value;
            }
        }

        public int Cliente
        {
            get
            {
                return intIdCliente;
            }
            set
            {
                intIdCliente = value;
            }
        }


        public string Nombre
        {
            get
            {
                return strNombre;
            }
            set
            {
                strNombre = value;
            }
        }

        /// <summary>
        /// Runs the get_GEN_CENTROCOSTO procedure with no parameters on a fresh connection. The
        /// result table is named after the procedure, so callers can look it up by that name. Fill
        /// opens and closes the closed connection itself.
        /// </summary>
        public static DataSet getCentroCostos()
        {
            try
            {
                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
                SqlCommand objComando = new SqlCommand("get_GEN_CENTROCOSTO",objConexion);
                objComando.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter objDataAdapter = new SqlDataAdapter(objComando);
                DataSet dstDataSet = new DataSet();
                objDataAdapter.Fill(dstDataSet, "get_GEN_CENTROCOSTO");
                return dstDataSet;
            }
            catch (Exception)
            {
                // Any failure reaches the caller as a bare Exception with no message or inner
                // exception.
                throw new Exception();
            }
        }
    }
}
