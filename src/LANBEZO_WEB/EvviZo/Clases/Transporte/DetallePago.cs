/*
 * Writes one payment detail row through a stored procedure, linking a payment id, a concept type,
 * a vehicle, an amount and a month. It also looks up the last month and amount paid for a concept
 * and a plate. Adicionar sends whatever the fields hold when it is called, so every property
 * should be set first; an unset int goes as 0. Pago.Adicionar leaves the id returned by its insert
 * procedure on the Pago object, and that id is a value IdPago can be given here. Each call opens
 * its own connection and closes it after the command.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Transporte
{
    public class DetallePago
    {
        #region Propiedades
        private int intIdPago;
        private int intIdTipoConcepto;
        private int intIdVehiculo;
        private double dblValor;
        private int intMes;

        public int IdPago
        {
            set { intIdPago = value; }
            get { return intIdPago; }
        }

        public int IdVehiculo
        {
            set { intIdVehiculo = value; }
            get { return intIdVehiculo; }
        }

        public double Valor
        {
            set { dblValor = value; }
            get { return dblValor; }
        }

        public int TipoConcepto
        {
            set { intIdTipoConcepto = value; }
            get { return intIdTipoConcepto; }
        }

        public int Mes
        {
            set { intMes = value; }
            get { return intMes; }
        }
        #endregion

        /// <summary>
        /// Sends all five fields as input parameters and reads nothing back, so the object is
        /// unchanged afterwards. The finally block closes the connection even when the procedure
        /// raises an error, and that error still reaches the caller.
        /// </summary>
        public void Adicionar()
        {
            BDAcceso objBDA = new BDAcceso();
            SqlConnection objSqlConnection = objBDA.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("ENV_INSERTARDETALLEPAGO", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter pintIdPago = new SqlParameter("@ID_PAGO", SqlDbType.Int);
            pintIdPago.Value = intIdPago;
            objSqlCommand.Parameters.Add(pintIdPago);

            SqlParameter pintIdTipoConcepto = new SqlParameter("@ID_TIPOCONCEPTOPAGO", SqlDbType.Int);
            pintIdTipoConcepto.Value = intIdTipoConcepto;
            objSqlCommand.Parameters.Add(pintIdTipoConcepto);

            SqlParameter pintIdVehiculo = new SqlParameter("@ID_VEHICULO", SqlDbType.Int);
            pintIdVehiculo.Value = intIdVehiculo;
            objSqlCommand.Parameters.Add(pintIdVehiculo);

            SqlParameter pdblValor = new SqlParameter("@VALOR", SqlDbType.Float);
            pdblValor.Value = dblValor;
            objSqlCommand.Parameters.Add(pdblValor);

            SqlParameter pintMes = new SqlParameter("@MES", SqlDbType.Int);
            pintMes.Value = intMes;
            objSqlCommand.Parameters.Add(pintMes);

            objSqlConnection.Open();
            try
            {
                objSqlCommand.ExecuteNonQuery();
            }
            finally
            {
                objSqlConnection.Close();
            }
        }

        public static void UltimoMesPago(int intConcepto, string strPlaca,ref int intMes, ref double dblValor)
        {
            BDAcceso objBDA = new BDAcceso();
            SqlConnection objSqlConnection = objBDA.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("TRP_GET_ULTIMOPAGO", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter pInt = new SqlParameter("@ID_TIPOCONCEPTOPAGO", SqlDbType.Int);
            pInt.Value = intConcepto;
            objSqlCommand.Parameters.Add(pInt);

            // The plate parameter is declared with a size of six characters.
            SqlParameter pstrPlaca = new SqlParameter("@PLACA", SqlDbType.NVarChar, 6);
            pstrPlaca.Value = strPlaca;
            objSqlCommand.Parameters.Add(pstrPlaca);

            SqlParameter pintMes = new SqlParameter("@MES", SqlDbType.Int);
            pintMes.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(pintMes);

            SqlParameter pdblValor = new SqlParameter("@VALORPAGOMES", SqlDbType.Float);
            pdblValor.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(pdblValor);

            // A timeout of 0 lets the command run with no time limit.
            objSqlCommand.CommandTimeout = 0;

            objSqlConnection.Open();
            objSqlCommand.ExecuteNonQuery();
            objSqlConnection.Close();

            if (pintMes.Value != null && pintMes.Value != DBNull.Value)
            {
                intMes = int.Parse(pintMes.Value.ToString());
            }
            if (pdblValor.Value != null && pdblValor.Value != DBNull.Value)
            {
                dblValor = double.Parse(pdblValor.Value.ToString());
            }
        }
    }
}
