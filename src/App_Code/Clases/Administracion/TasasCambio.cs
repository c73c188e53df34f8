/*
 * Holds one exchange rate keyed by a two-character country code and a date, and moves it to and
 * from the database through stored procedures on the connection from
 * BDAcceso.GetConnectionPVentas. The lookup constructor fills the fields from the rate procedure.
 * InsertarTasa, Actualizar and Eliminar send the object's current field values, so callers set
 * Pais, Fecha, Valor and CODUSU before calling them. Each method opens and closes its own
 * connection. TraerListadoTasas returns the rates of a country, and ConvertirValor applies the
 * loaded rate to an amount.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Administracion
{
    public class TasasCambio
    {
        #region Propiedades

        /// <summary>
        /// Two-character country code; the value "CO" makes InsertarTasa and Actualizar replace
        /// Valor with its reciprocal before writing.
        /// </summary>
        private string strPAIS_g = "";
        public string Pais
        {
            get
            {
                return (strPAIS_g);
            }
            set
            {
                strPAIS_g = value;
            }
        }

        private DateTime datFECHA_g;
        public DateTime Fecha
        {
            get
            {
                return (datFECHA_g);
            }
            set
            {
                datFECHA_g = value;
            }
        }

        private double dobVALOR_g;
        public double Valor
        {
            get
            {
                return (dobVALOR_g);
            }
            set
            {
                dobVALOR_g = value;
            }
        }

        private int CODUSU_g;
        public int CODUSU
        {
            get
            {
                return (CODUSU_g);
            }
            set
            {
                CODUSU_g = value;
            }
        }

        #endregion

        public TasasCambio()
        { }

        /// <summary>
        /// Looks up the rate for one country and date. If the procedure returns no row, every field
        /// keeps its default (empty country, DateTime.MinValue, value 0), so ConvertirValor then
        /// returns 0 for any amount.
        /// </summary>
        public TasasCambio(string strPais_p, DateTime datFecha_p)
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();

            SqlCommand cmdX = new SqlCommand("GEN_GETTASACAMBIO_VALOR", cnnConexion);
            cmdX.CommandType = CommandType.StoredProcedure;

            SqlParameter prmPais = new SqlParameter("@PAIS", SqlDbType.Char, 2);
            prmPais.Value = strPais_p;
            cmdX.Parameters.Add(prmPais);

            SqlParameter prmFecha = new SqlParameter("@FECHA", SqlDbType.DateTime);
            prmFecha.Value = datFecha_p;
            cmdX.Parameters.Add(prmFecha);

            cnnConexion.Open();
            SqlDataReader reader = cmdX.ExecuteReader();

            if (reader.Read())
            {
                strPAIS_g = strPais_p;
                datFECHA_g = datFecha_p;
                // The rate is taken from the third column by position and parsed from its string
                // form using the current culture.
                dobVALOR_g = double.Parse(reader[2].ToString());
            }
            reader.Close();

            cnnConexion.Close();
        }

        public string InsertarTasa()
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();

            SqlCommand cmdX = new SqlCommand("ENV_INSERTAR_TASASCAMBIO", cnnConexion);
            cmdX.CommandType = CommandType.StoredProcedure;

            // For "CO" the field itself is replaced before sending, e.g. 4000 becomes 0.00025;
            // calling this again on the same object turns it back into 4000, and a value of 0
            // becomes positive infinity.
            if (strPAIS_g == "CO")
            { dobVALOR_g = 1 / dobVALOR_g; }

            SqlParameter prmPais = new SqlParameter("@PAIS", SqlDbType.Char, 2);
            prmPais.Value = strPAIS_g;
            cmdX.Parameters.Add(prmPais);

            SqlParameter prmFecha = new SqlParameter("@FECHA", SqlDbType.DateTime);
            prmFecha.Value = datFECHA_g;
            cmdX.Parameters.Add(prmFecha);

            SqlParameter prmValor = new SqlParameter("@VALOR", SqlDbType.Decimal);
            prmValor.Value = dobVALOR_g;
            cmdX.Parameters.Add(prmValor);

            SqlParameter prmUsuario = new SqlParameter("@CODUSU", SqlDbType.Int);
            prmUsuario.Value = CODUSU_g;
            cmdX.Parameters.Add(prmUsuario);

            cnnConexion.Open();
            cmdX.ExecuteNonQuery();
            cnnConexion.Close();

            // Returns an empty string once the procedure has run; database errors reach the caller
            // as exceptions instead.
            return ("");
        }

        public void Actualizar()
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();

            SqlCommand cmdX = new SqlCommand("GEN_ACTUALIZARTASASCAMBIO", cnnConexion);
            cmdX.CommandType = CommandType.StoredProcedure;

            // Same reciprocal step as InsertarTasa, and it also changes the value held by this
            // object.
            if (strPAIS_g == "CO")
            { dobVALOR_g = 1 / dobVALOR_g; }

            SqlParameter prmPais = new SqlParameter("@PAIS", SqlDbType.Char, 2);
            prmPais.Value = strPAIS_g;
            cmdX.Parameters.Add(prmPais);

            SqlParameter prmFecha = new SqlParameter("@FECHA", SqlDbType.DateTime);
            prmFecha.Value = datFECHA_g;
            cmdX.Parameters.Add(prmFecha);

            SqlParameter prmValor = new SqlParameter("@VALOR", SqlDbType.Decimal);
            prmValor.Value = dobVALOR_g;
            cmdX.Parameters.Add(prmValor);

            SqlParameter prmUsuario = new SqlParameter("@CODUSU", SqlDbType.Int);
            prmUsuario.Value = CODUSU_g;
            cmdX.Parameters.Add(prmUsuario);

            cnnConexion.Open();
            cmdX.ExecuteNonQuery();
            cnnConexion.Close();
        }

        /// <summary>
        /// Sends only the country and date, so those two fields pick the rate to cancel; Valor and
        /// CODUSU play no part.
        /// </summary>
        public void Eliminar()
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();

            SqlCommand cmdX = new SqlCommand("GEN_ANULARTASASCAMBIO", cnnConexion);
            cmdX.CommandType = CommandType.StoredProcedure;

            SqlParameter prmPais = new SqlParameter("@PAIS", SqlDbType.Char, 2);
            prmPais.Value = strPAIS_g;
            cmdX.Parameters.Add(prmPais);

            SqlParameter prmFecha = new SqlParameter("@FECHA", SqlDbType.DateTime);
            prmFecha.Value = datFECHA_g;
            cmdX.Parameters.Add(prmFecha);

            cnnConexion.Open();
            cmdX.ExecuteNonQuery();
            cnnConexion.Close();
        }

        /// <summary>
        /// Fills one table named ListadoTasas with the procedure's rows for the given country.
        /// </summary>
        public static DataSet TraerListadoTasas(string str_Pais_p)
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();

            SqlCommand cmdX = new SqlCommand("GEN_GETTASACAMBIO_LISTADO", cnnConexion);
            cmdX.CommandType = CommandType.StoredProcedure;

            SqlParameter prmPais = new SqlParameter("@PAIS", SqlDbType.Char, 2);
            prmPais.Value = str_Pais_p;
            cmdX.Parameters.Add(prmPais);

            cnnConexion.Open();
            SqlDataAdapter adpX = new SqlDataAdapter(cmdX);

            DataSet dstX = new DataSet();
            adpX.Fill(dstX, "ListadoTasas");
            cnnConexion.Close();

            return dstX;
        }

        /// <summary>
        /// Multiplies by the loaded rate, e.g. 100 with a rate of 0.25 gives 25; after a "CO"
        /// insert or update the field holds the reciprocal, so the result changes with it.
        /// </summary>
        public double ConvertirValor(double dbl_ValorOriginal_p)
        {
            return dbl_ValorOriginal_p * dobVALOR_g;
        }
    }
}
