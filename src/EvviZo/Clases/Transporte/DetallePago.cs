/*
 * Writes one payment detail row, and reads back the latest month and amount paid for a plate and
 * concept. Both go through stored procedures on the connection from BDAcceso.GetConnectionPVentas.
 * An instance is filled through its properties, and then Adicionar sends those five values as one
 * insert. UltimoMesPago is static and returns its results through ref arguments instead of an
 * instance.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Transporte
{
    /// <summary>
    /// Comlementos de los pagos
    /// </summary>
    public class DetallePago
    {
        private int intIdPago;
        private int intIdTipoConcepto;
        private int intIdVehiculo;
        private double dblValor;
        private int intMes;

        public int IdPago
        {
            get { return intIdPago; }
            set { intIdPago = value; }
        }

        public int IdVehiculo
        {
            get { return intIdVehiculo; }
            set { intIdVehiculo = value; }
        }

        public double Valor
        {
            get { return dblValor; }
            set { dblValor = value; }
        }


        public int TipoConcepto
        {
            get { return intIdTipoConcepto; }
            set { intIdTipoConcepto = value; }
        }


        public int Mes
        {
            get { return intMes; }
            set { intMes = value; }
        }


        /// <summary>
        /// Inserts the current property values through ENV_INSERTARDETALLEPAGO and returns nothing.
        /// The connection is opened here and closed in the finally block, even when the insert
        /// throws.
        /// </summary>
        public void Adicionar()
        {
            BDAcceso ObjDB = new BDAcceso();
            SqlConnection ObjConn = ObjDB.GetConnectionPVentas();

            SqlCommand ObjCmd = new SqlCommand("ENV_INSERTARDETALLEPAGO", ObjConn);
            ObjCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlParam = new SqlParameter("@ID_PAGO", SqlDbType.Int);
            sqlParam.Value = intIdPago;
            ObjCmd.Parameters.Add(sqlParam);

            sqlParam = new SqlParameter("@ID_TIPOCONCEPTOPAGO", SqlDbType.Int);
            sqlParam.Value = intIdTipoConcepto;
            ObjCmd.Parameters.Add(sqlParam);

            sqlParam = new SqlParameter("@ID_VEHICULO", SqlDbType.Int);
            sqlParam.Value = intIdVehiculo;
            ObjCmd.Parameters.Add(sqlParam);

            sqlParam = new SqlParameter("@VALOR", SqlDbType.Float);
            sqlParam.Value = dblValor;
            ObjCmd.Parameters.Add(sqlParam);

            sqlParam = new SqlParameter("@MES", SqlDbType.Int);
            sqlParam.Value = intMes;
            ObjCmd.Parameters.Add(sqlParam);

            try
            {
                ObjConn.Open();
                ObjCmd.ExecuteNonQuery();
            }
            finally
            {
                ObjCmd.Dispose();
                ObjConn.Close();
            }
        }


        public static void UltimoMesPago(int intConcepto, string strPlaca, ref int intMes, ref double dblValor)
        {
            BDAcceso ObjDB = new BDAcceso();
            SqlConnection ObjConn = ObjDB.GetConnectionPVentas();

            SqlCommand ObjCmd = new SqlCommand("TRP_GET_ULTIMOPAGO", ObjConn);
            ObjCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlParam = new SqlParameter("@ID_TIPOCONCEPTOPAGO", SqlDbType.Int);
            sqlParam.Value = intConcepto;
            ObjCmd.Parameters.Add(sqlParam);
            // The plate is sent as NVarChar of size 6, so ADO.NET cuts a longer value to its first
            // six characters.
            sqlParam = new SqlParameter("@PLACA", SqlDbType.NVarChar, 6);
            sqlParam.Value = strPlaca;
            ObjCmd.Parameters.Add(sqlParam);


            SqlParameter sqlParamMes = new SqlParameter("@MES", SqlDbType.Int);
            sqlParamMes.Direction = ParameterDirection.Output;
            ObjCmd.Parameters.Add(sqlParamMes);

            sqlParam = new SqlParameter("@VALORPAGOMES", SqlDbType.Float);
            sqlParam.Direction = ParameterDirection.Output;
            ObjCmd.Parameters.Add(sqlParam);

            // A CommandTimeout of 0 lets the call wait without limit.
            ObjCmd.CommandTimeout = 0;
            ObjConn.Open();
            ObjCmd.ExecuteNonQuery();
            ObjConn.Close();


            // A SQL NULL output arrives as DBNull.Value, and this check keeps it away from
            // int.Parse.
            if (sqlParamMes.Value != null && sqlParamMes.Value != System.DBNull.Value)
            {
                intMes = int.Parse(sqlParamMes.Value.ToString());
            }

            // sqlParam was last reassigned to the @VALORPAGOMES output, so this reads the amount,
            // not the plate.
            if (sqlParam.Value != null && sqlParam.Value != System.DBNull.Value)
            {
                dblValor = double.Parse(sqlParam.Value.ToString());
            }
        }
    }
}
