/*
 * Produces a tax report of guides for a destination country, regional and date range by running a
 * stored procedure. It then rewrites the money columns of each result row as text, converted with
 * exchange rates for the row's country and date. The origin country and master guide code are sent
 * only when given, and any failure returns a DataSet with one message table instead of the report.
 * A helper keeps only the digits of a string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Clases.Administracion;
using BRIDEVEL.Clases.Seguridad;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases
{
    public class ReporteDianWS
    {
        public ReporteDianWS()
        {
        }

        #region METODOS
        /// <summary>
        /// On success the first table is named ENV_GUIA and on failure ResultadoReporte, so callers
        /// tell the two cases apart by the table name rather than by an exception.
        /// </summary>
        public static DataSet GenerarReporte(string strPaisOrigen_p, string strPaisDestino_p, string strRegionalDestino_p, DateTime fecFechaInicial_p, DateTime fecFechaFinal_p, string strCodigoGuiaMaestra_p)
        {
            try
            {
                DataTable datReporte = new DataTable("ResultadoReporte");
                ConfiguracionSistema configuracionReporte = new ConfiguracionSistema();

                BDAcceso bda = new BDAcceso();
                using (SqlConnection conn = bda.GetConnectionPVentas())
                {
                SqlCommand cmd = new SqlCommand("ENV_GETIMPUESTOSDIANPAISDESTINOws", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                // Empty or null optional values are left off the command entirely instead of being
                // sent with a null value.
                if ((((strPaisOrigen_p != null) && (strPaisOrigen_p != string.Empty))))
                {
                    SqlParameter paraCODPAIORI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
                    paraCODPAIORI.Value = strPaisOrigen_p;
                    cmd.Parameters.Add(paraCODPAIORI);
                }

                SqlParameter paraCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                paraCODPAIDES.Value = strPaisDestino_p;
                cmd.Parameters.Add(paraCODPAIDES);

                SqlParameter paraCODREGDES = new SqlParameter("@CODREGDES", SqlDbType.VarChar, 5);
                paraCODREGDES.Value = strRegionalDestino_p;
                cmd.Parameters.Add(paraCODREGDES);


                SqlParameter paraFECINI = new SqlParameter("@FECINI", SqlDbType.DateTime);
                paraFECINI.Value = fecFechaInicial_p;
                cmd.Parameters.Add(paraFECINI);

                SqlParameter paraFECFIN = new SqlParameter("@FECFIN", SqlDbType.DateTime);
                paraFECFIN.Value = fecFechaFinal_p;
                cmd.Parameters.Add(paraFECFIN);

                if (strCodigoGuiaMaestra_p != null && strCodigoGuiaMaestra_p != string.Empty)
                {
                    SqlParameter paraCODGUIMAE = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
                    paraCODGUIMAE.Value = strCodigoGuiaMaestra_p;
                    cmd.Parameters.Add(paraCODGUIMAE);
                }
              
                conn.Open();
                // The 120-second timeout is set before the Fill below, which is where the
                // procedure actually runs.
                cmd.CommandTimeout = 120;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet dsReporte = new DataSet();
                da.Fill(dsReporte, "ENV_GUIA");
                
                #region MONEDA DINAMICA
                //convierte las monedas de pais destino para el registro en DIAN
                foreach (DataRow drGuia in dsReporte.Tables[0].Rows)
                {
                    // Columns are addressed by position: column 17 holds the country code for the
                    // rate, column 3 the date, and columns 13 to 16 and 21 to 24 the amounts.
                    // Column 13 uses "#.00", which drops a leading zero (0.5 becomes ".50") and
                    // has no group separator, while the others use "N2", e.g. 1234.5 becomes
                    // "1,234.50" in an English culture. An empty amount parses as "" and throws,
                    // turning the whole report into the error table.
                    drGuia[13] = convertirMoneda(double.Parse(drGuia[13].ToString()), drGuia[17].ToString(), DateTime.Parse(drGuia[3].ToString())).ToString("#.00");
                    drGuia[14] = convertirMoneda(double.Parse(drGuia[14].ToString()), drGuia[17].ToString(), DateTime.Parse(drGuia[3].ToString())).ToString("N2");
                    drGuia[15] = convertirMoneda(double.Parse(drGuia[15].ToString()), drGuia[17].ToString(), DateTime.Parse(drGuia[3].ToString())).ToString("N2");
                    drGuia[16] = convertirMoneda(double.Parse(drGuia[16].ToString()), drGuia[17].ToString(), DateTime.Parse(drGuia[3].ToString())).ToString("N2");
                    drGuia[21] = convertirMoneda(double.Parse(drGuia[21].ToString()), drGuia[17].ToString(), DateTime.Parse(drGuia[3].ToString())).ToString("N2");
                    drGuia[22] = convertirMoneda(double.Parse(drGuia[22].ToString()), drGuia[17].ToString(), DateTime.Parse(drGuia[3].ToString())).ToString("N2");
                    drGuia[23] = convertirMoneda(double.Parse(drGuia[23].ToString()), drGuia[17].ToString(), DateTime.Parse(drGuia[3].ToString())).ToString("N2");
                    drGuia[24] = convertirMoneda(double.Parse(drGuia[24].ToString()), drGuia[17].ToString(), DateTime.Parse(drGuia[3].ToString())).ToString("N2");

                }
                #endregion

                conn.Close();
                return dsReporte;
                }
            }
            catch (Exception)
            {
                DataTable datResultado = new DataTable("ResultadoReporte");
                datResultado.Columns.Add("TIPORESULTADO", Type.GetType("System.String"));
                datResultado.Columns.Add("DESCRIPTIVORESULTADO", Type.GetType("System.String"));
                datResultado.Columns.Add("VALORRESULTADO", Type.GetType("System.String"));
                DataRow drwFila = datResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Mensajes";
                drwFila["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                drwFila["VALORRESULTADO"] = "La generación del reporte no se ha podido realizar. Verifique los datos suministrados. ";
                datResultado.Rows.Add(drwFila);

                return new DataSet() { Tables = { datResultado } };
            }
        }
        #region MONEDA DINAMICA
        /// <summary>
        /// Builds the exchange rates for the country and date on each call and returns the amount
        /// converted by them, so the report builds them eight times per row.
        /// </summary>
        public static double convertirMoneda(double dblValor_p, string strCODPAI_p, DateTime datFecha_p)
        {
            TasasCambio tc = new TasasCambio(strCODPAI_p, datFecha_p);
            dblValor_p = tc.ConvertirValor(dblValor_p);
            return dblValor_p;
        }

        /// <summary>
        /// Keeps the characters that Convert.ToInt16 accepts on their own, which are the decimal
        /// digits: "AB-12 3" gives "123". A null argument throws at the Length check.
        /// </summary>
        public static String quitarAlfanumericos(String strValor_p)
        {
            String resultado = "";
            for (int i = 0; i < strValor_p.Length; i++)
            {
                try
                {
                    Convert.ToInt16(strValor_p.Substring(i, 1));
                    resultado += strValor_p.Substring(i, 1);
                }
                catch
                {
                }
            }
            return resultado;
        }

        #endregion

        #endregion
    }
}
