/*
 * Holds one exchange rate for a country and date and moves it to and from the database through
 * stored procedures on the connection from BDAcceso.GetConnectionPVentas. The two-argument
 * constructor loads the rate, InsertarTasa and Actualizar write the current fields together with
 * the user code, and Eliminar sends only country and date. ConvertirValor multiplies an amount by
 * the rate held in memory. For country "CO", both write methods replace the rate field with its
 * reciprocal before sending, so the instance itself changes and later calls see the inverted
 * value.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;


namespace BraneTro.Clases.Administracion
{
    public class TasasCambio
    {
        /// <summary>
        /// A fresh instance has country "", rate 0 and DateTime.MinValue as its date. The loading
        /// constructor keeps these defaults when no row is found.
        /// </summary>
        private string strPAIS_g = "";
        private DateTime datFECHA_g;
        private double dobVALOR_g = 0;
        private int CODUSU_g;

        public string Pais
        {
            get { return strPAIS_g; }
            set { strPAIS_g = value; }
        }

        public DateTime Fecha
        {
            get { return datFECHA_g; }
            set { datFECHA_g = value; }
        }


        public double Valor
        {
            get { return dobVALOR_g; }
            set { dobVALOR_g = value; }
        }

        public int CODUSU
        {
            get { return CODUSU_g; }
            set { CODUSU_g = value; }
        }

        public TasasCambio()
        { }

        /// <summary>
        /// Loads the rate by country and date through GEN_GETTASACAMBIO_VALOR. Only the first row
        /// is read, and the rate comes from its third column (index 2). With no row every field
        /// keeps its default, so an empty Pais is what tells an unfound rate apart from a zero one.
        /// </summary>
        public TasasCambio(string strPais_p, DateTime datFecha_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("GEN_GETTASACAMBIO_VALOR", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter objPARAM1 = new SqlParameter("@PAIS", SqlDbType.Char, 2);
            objPARAM1.Value = strPais_p;
            objComando.Parameters.Add(objPARAM1);
            SqlParameter objPARAM2 = new SqlParameter("@FECHA", SqlDbType.DateTime);
            objPARAM2.Value = datFecha_p;
            objComando.Parameters.Add(objPARAM2);
            objConexion.Open();
            SqlDataReader objReader = objComando.ExecuteReader();
            if (objReader.Read() == true)
            {
                strPAIS_g = strPais_p;
                datFECHA_g = datFecha_p;
                // Parsed through ToString and double.Parse under the current culture. A DBNull in
                // that column gives an empty string, and double.Parse then throws FormatException.
                dobVALOR_g = double.Parse(objReader[2].ToString());
            }
            objReader.Close();
            objConexion.Close();
        }


        public string InsertarTasa()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_INSERTAR_TASASCAMBIO", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            // Reciprocal for CO: a Valor of 4000 is sent, and kept, as 0.00025. Calling
            // InsertarTasa again on the same instance inverts it back to 4000. A Valor of 0
            // becomes positive infinity, which a Decimal parameter cannot hold.
            if (strPAIS_g == "CO")
                dobVALOR_g = 1 / dobVALOR_g;
            SqlParameter objPARAM1 = new SqlParameter("@PAIS", SqlDbType.Char, 2);
            objPARAM1.Value = strPAIS_g;
            objComando.Parameters.Add(objPARAM1);
            SqlParameter objPARAM2 = new SqlParameter("@FECHA", SqlDbType.DateTime);
            objPARAM2.Value = datFECHA_g;
            objComando.Parameters.Add(objPARAM2);
            SqlParameter objPARAM3 = new SqlParameter("@VALOR", SqlDbType.Decimal);
            objPARAM3.Value = dobVALOR_g;
            objComando.Parameters.Add(objPARAM3);
            SqlParameter objPARAM4 = new SqlParameter("@CODUSU", SqlDbType.Int);
            objPARAM4.Value = CODUSU_g;
            objComando.Parameters.Add(objPARAM4);
            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();
            // Always returns an empty string, whatever the procedure did.
            return "";
        }

        /// <summary>
        /// Uses the same parameters and the same CO inversion as InsertarTasa, sent to
        /// GEN_ACTUALIZARTASASCAMBIO.
        /// </summary>
        public void Actualizar()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("GEN_ACTUALIZARTASASCAMBIO", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            if (strPAIS_g == "CO")
                dobVALOR_g = 1 / dobVALOR_g;
            SqlParameter objPARAM1 = new SqlParameter("@PAIS", SqlDbType.Char, 2);
            objPARAM1.Value = strPAIS_g;
            objComando.Parameters.Add(objPARAM1);
            SqlParameter objPARAM2 = new SqlParameter("@FECHA", SqlDbType.DateTime);
            objPARAM2.Value = datFECHA_g;
            objComando.Parameters.Add(objPARAM2);
            SqlParameter objPARAM3 = new SqlParameter("@VALOR", SqlDbType.Decimal);
            objPARAM3.Value = dobVALOR_g;
            objComando.Parameters.Add(objPARAM3);
            SqlParameter objPARAM4 = new SqlParameter("@CODUSU", SqlDbType.Int);
            objPARAM4.Value = CODUSU_g;
            objComando.Parameters.Add(objPARAM4);
            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();

        }

        /// <summary>
        /// Sends only country and date to GEN_ANULARTASASCAMBIO; the rate and user code are not
        /// passed.
        /// </summary>
        public void Eliminar()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("GEN_ANULARTASASCAMBIO", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter objPARAM1 = new SqlParameter("@PAIS", SqlDbType.Char, 2);
            objPARAM1.Value = strPAIS_g;
            objComando.Parameters.Add(objPARAM1);
            SqlParameter objPARAM2 = new SqlParameter("@FECHA", SqlDbType.DateTime);
            objPARAM2.Value = datFECHA_g;
            objComando.Parameters.Add(objPARAM2);
            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();

        }

        /// <summary>
        /// Unlike the other methods, the connection is opened before Fill, so Fill leaves it open
        /// and the explicit Close below is what releases it.
        /// </summary>
        public static DataSet TraerListadoTasas(string str_Pais_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("GEN_GETTASACAMBIO_LISTADO", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter objPARAM1 = new SqlParameter("@PAIS", SqlDbType.Char, 2);
            objPARAM1.Value = str_Pais_p;
            objComando.Parameters.Add(objPARAM1);
            objConexion.Open();
            SqlDataAdapter objADAPTER = new SqlDataAdapter(objComando);
            DataSet objTABLA = new DataSet();
            objADAPTER.Fill(objTABLA, "ListadoTasas");
            objConexion.Close();
            return objTABLA;



        }

        /// <summary>
        /// Multiplies by the in-memory rate; for example, 200 with a rate of 0.5 gives 100. On a
        /// default instance or an unfound rate the result is 0, and after a CO write it uses the
        /// inverted rate.
        /// </summary>
        public double ConvertirValor(double dbl_ValorOriginal_p)
        {
            double dblResultado = 0;
            dblResultado = dbl_ValorOriginal_p * dobVALOR_g;
            return dblResultado;
        }
    }
}
