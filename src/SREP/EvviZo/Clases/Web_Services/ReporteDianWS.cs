/*
 * Builds a tax report dataset from the ENV_GETIMPUESTOSDIANPAISDESTINOws stored procedure and
 * converts its money columns into the currency of the country each row names. GenerarReporte sends
 * the filters and fills the result. It then rewrites eight columns per row through
 * convertirMoneda, which hands each amount to TasasCambio for that country and date. Any failure
 * instead yields a one-table dataset with a single message row. quitarAlfanumericos is a separate
 * string helper that the report path does not call.
 */
using System;
using System.Data;
using BraneTro.Clases.Administracion;
using BraneTro.Clases.Seguridad;
using BRIDEVEL.Componentes;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;

namespace BraneTro.Clases
{
    /// <summary>
    /// Clase Base ReporteDianWS
    /// </summary>
    public class ReporteDianWS
    {
        #region Constructores
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public ReporteDianWS()
        {

        }
        #endregion

        #region Métodos

        /// <summary>
        /// Genera un reporte para la DIAN
        /// </summary>
        /// <param name="strPaisOrigen_p">Código del país de origen. Nulo o vacío trae todos los paises</param>
        /// <param name="strPaisDestino_p">Código del país de destino</param>
        /// <param name="strRegionalDestino_p">Código de la regional del país de destino</param>
        /// <param name="fecFechaInicial_p">Fecha inicial del periodo a generar el reporte</param>
        /// <param name="fecFechaFinal_p">Fecha final del periodo a generar el reporte</param>
        /// <param name="strCodigoGuiaMaestra_p">Código de la guía maestra a generar el reporte. Vacío o nulo se trae todas las guías maestras</param>
        public static DataSet GenerarReporte(string strPaisOrigen_p, string strPaisDestino_p, string strRegionalDestino_p, DateTime fecFechaInicial_p, DateTime fecFechaFinal_p, string strCodigoGuiaMaestra_p)
        {
            SqlConnection consqlPVentas = null;
            try
            {
                DataTable datResultado = new DataTable("ResultadoReporte");
                ConfiguracionSistema clsConfiguracionSistema = new ConfiguracionSistema();

                BDAcceso objBDAcceso = new BDAcceso();
                consqlPVentas = objBDAcceso.GetConnectionPVentas();

                SqlCommand sqlConsulta = new SqlCommand("ENV_GETIMPUESTOSDIANPAISDESTINOws", consqlPVentas);
                sqlConsulta.CommandType = CommandType.StoredProcedure;

                // The origin and master-guide filters are added only when non-empty; null or empty
                // leaves the parameter off entirely rather than sending it. Destination, regional
                // and both dates are always sent.
                if (strPaisOrigen_p != null && strPaisOrigen_p != string.Empty)
                {
                    SqlParameter parCodPai = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
                    parCodPai.Value = strPaisOrigen_p;
                    sqlConsulta.Parameters.Add(parCodPai);
                }

                SqlParameter parCodPaiDes = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                parCodPaiDes.Value = strPaisDestino_p;
                sqlConsulta.Parameters.Add(parCodPaiDes);

                SqlParameter parCodRegDes = new SqlParameter("@CODREGDES", SqlDbType.VarChar, 5);
                parCodRegDes.Value = strRegionalDestino_p;
                sqlConsulta.Parameters.Add(parCodRegDes);

                SqlParameter parFecIni = new SqlParameter("@FECINI", SqlDbType.DateTime);
                parFecIni.Value = fecFechaInicial_p;
                sqlConsulta.Parameters.Add(parFecIni);

                SqlParameter parFecFin = new SqlParameter("@FECFIN", SqlDbType.DateTime);
                parFecFin.Value = fecFechaFinal_p;
                sqlConsulta.Parameters.Add(parFecFin);

                if (strCodigoGuiaMaestra_p != null && strCodigoGuiaMaestra_p != string.Empty)
                {
                    SqlParameter parGuiaMaestra = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
                    parGuiaMaestra.Value = strCodigoGuiaMaestra_p;
                    sqlConsulta.Parameters.Add(parGuiaMaestra);
                }

                // The connection is opened explicitly, so Fill leaves it open and the Close calls
                // below are what release it. The 120-second timeout is set before Fill, the step
                // that runs the procedure.
                consqlPVentas.Open();
                sqlConsulta.CommandTimeout = 120;
                SqlDataAdapter datAdaptador = new SqlDataAdapter(sqlConsulta);
                DataSet dataSetConsulta = new DataSet();
                datAdaptador.Fill(dataSetConsulta, "ENV_GUIA");
                // Only the first result table is converted, but the whole dataset is returned.
                datResultado = dataSetConsulta.Tables[0];

                // Columns are addressed by position, so the procedure's column order is part of
                // the contract: 17 holds the country code, 3 the date, and 13 to 16 and 21 to 24
                // the amounts. Each amount is parsed from text, converted and written back as
                // text. Column 13 uses "#.00", so 1234.5 becomes "1234.50" and 0 becomes ".00".
                // The others use "N2", which adds group separators, giving "1,234.50" under an
                // English culture.
                foreach (DataRow drwFila in datResultado.Rows)
                {
                    drwFila[13] = convertirMoneda(double.Parse(drwFila[13].ToString()), drwFila[17].ToString(), DateTime.Parse(drwFila[3].ToString())).ToString("#.00");
                    drwFila[14] = convertirMoneda(double.Parse(drwFila[14].ToString()), drwFila[17].ToString(), DateTime.Parse(drwFila[3].ToString())).ToString("N2");
                    drwFila[15] = convertirMoneda(double.Parse(drwFila[15].ToString()), drwFila[17].ToString(), DateTime.Parse(drwFila[3].ToString())).ToString("N2");
                    drwFila[16] = convertirMoneda(double.Parse(drwFila[16].ToString()), drwFila[17].ToString(), DateTime.Parse(drwFila[3].ToString())).ToString("N2");
                    drwFila[21] = convertirMoneda(double.Parse(drwFila[21].ToString()), drwFila[17].ToString(), DateTime.Parse(drwFila[3].ToString())).ToString("N2");
                    drwFila[22] = convertirMoneda(double.Parse(drwFila[22].ToString()), drwFila[17].ToString(), DateTime.Parse(drwFila[3].ToString())).ToString("N2");
                    drwFila[23] = convertirMoneda(double.Parse(drwFila[23].ToString()), drwFila[17].ToString(), DateTime.Parse(drwFila[3].ToString())).ToString("N2");
                    drwFila[24] = convertirMoneda(double.Parse(drwFila[24].ToString()), drwFila[17].ToString(), DateTime.Parse(drwFila[3].ToString())).ToString("N2");
                }

                consqlPVentas.Close();
                return dataSetConsulta;
            }
            catch (Exception)
            {
                // Any exception, including a parse failure in the conversion loop, closes the
                // connection if it was obtained and returns a three-column message table. Unlike
                // the order service's table, it has no CODIGORESULTADO column, and the exception
                // text is not included.
                if (consqlPVentas != null)
                    consqlPVentas.Close();
                DataTable datResultado = new DataTable("ResultadoReporte");
                datResultado.Columns.Add("TIPORESULTADO", typeof(string));
                datResultado.Columns.Add("DESCRIPTIVORESULTADO", typeof(string));
                datResultado.Columns.Add("VALORRESULTADO", typeof(string));

                DataRow drwResultado = datResultado.NewRow();
                drwResultado["TIPORESULTADO"] = "Mensajes";
                drwResultado["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                drwResultado["VALORRESULTADO"] = "La generación del reporte no se ha podido realizar. Verifique los datos suministrados. ";
                datResultado.Rows.Add(drwResultado);

                DataSet dstResultado = new DataSet();
                dstResultado.Tables.Add(datResultado);

                return dstResultado;
            }
        }
        /// <summary>
        /// Convierte de moneda COP a moneda extranjera en una fecha determinada
        /// </summary>
        /// <param name="dblValor_p">Valor a convertir</param>
        /// <param name="strCODPAI_p">Código del país al cual convertir</param>
        /// <param name="datFecha_p">Fecha de la conversion</param>
        /// <returns></returns>
        public static double convertirMoneda(double dblValor_p, string strCODPAI_p, DateTime datFecha_p)
        {
            // A new TasasCambio is built on every call, so the report loop creates one per amount,
            // eight per row.
            TasasCambio tasCambio = new TasasCambio(strCODPAI_p, datFecha_p);
            dblValor_p = tasCambio.ConvertirValor(dblValor_p);
            return dblValor_p;
        }

        /// <summary>
        /// Quita los caracteres no numéricos de un string
        /// </summary>
        /// <param name="strValor_p">String con todos los caracteres</param>
        /// <returns></returns>
        public static string quitarAlfanumericos(string strValor_p)
        {
            int intValor;
            string strResultado = "";
            // Each character is kept only if Convert.ToInt16 accepts it alone, which holds for the
            // digits 0 to 9; letters, signs and spaces throw and the empty catch skips them. For
            // example, "A1-2b" gives "12", and input with no digits gives an empty string. A null
            // input throws at Length, outside the try.
            for (int i = 0; i < strValor_p.Length; i++)
            {
                try
                {
                    intValor = Convert.ToInt16(strValor_p.Substring(i, 1));
                    strResultado += strValor_p.Substring(i, 1);
                }
                catch { }
            }
            return strResultado;
        }
        #endregion
    }
}
