/*
 * Reads shipment guide (guía) data from the sales database for callers elsewhere in the program.
 * Each public static method gets a connection from BDAcceso.GetConnectionPVentas and runs either a
 * stored procedure or, in the two search methods, SQL text built at run time. Most methods
 * identify a guide by office code (@CODOFI) plus consecutive (@CONGUI). The DataSet methods name
 * their table "ENV_GUIA", except the driver history, which uses "TRP_HISTORICOGUIA". Three methods
 * instead call ExecuteNonQuery and turn one output parameter into a scalar. The class keeps no
 * state, so calls may come in any order; the searches share only the private ParametroTexto
 * helper.
 */
using BRIDEVEL.Componentes.BD;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using BRIDEVEL.Componentes;

namespace BRIDEVEL.Clases.Envios
{
    /// <summary>
    /// Descripción breve de Guia
    /// </summary>
    public class Guia
    {
        /// <summary>
        /// Every member is static and there are no fields, so an instance carries nothing and is
        /// never needed to call the queries.
        /// </summary>
        public Guia()
        {
        }


        /// <summary>
        /// obtener datos de guía
        /// </summary>
        /// <param name="strListaGuias_p">guia s separados por comas</param>
        /// <returns></returns>
        public static DataSet TraerDatosListaGuias(string strListaGuias_p)
        {

            // ENV_GETGUIALISTA gets the whole comma-separated list as a single @LISTA value. No
            // splitting, trimming or quoting is done here, unlike TraerDatosGuiasCapturadas, so
            // the caller must send the list already in the form the procedure expects.
            BDAcceso ConsultarDatos = new BDAcceso();
            SqlConnection ConexionSql = ConsultarDatos.GetConnectionPVentas();
            SqlCommand sqlCommand = new SqlCommand("ENV_GETGUIALISTA", ConexionSql);
            sqlCommand.CommandType = CommandType.StoredProcedure;

            // The declared size is 5000 characters. That bounds how many guides one call can
            // carry, since each listed guide plus its comma counts toward it.
            SqlParameter prmListaGuias = new SqlParameter("@LISTA", SqlDbType.VarChar, 5000);
            prmListaGuias.Value = strListaGuias_p;
            sqlCommand.Parameters.Add(prmListaGuias);

            SqlDataAdapter daDatosGuia = new SqlDataAdapter(sqlCommand);

            DataSet dsDatosGuia = new DataSet();

            // SqlDataAdapter.Fill opens the connection itself when it is closed and closes it
            // again afterwards. That is why this method, like the other DataSet methods here,
            // never calls Open.
            daDatosGuia.Fill(dsDatosGuia, "ENV_GUIA");

            return dsDatosGuia;


        }


        /// <summary>
        /// Historico de guias del conductor al que pertenece el usuario
        /// </summary>
        /// <param name="intCodusu"></param>
        /// <param name="strFecha"></param>
        /// <returns></returns>
        public static DataSet getHistoricoGuiasConductor(Int32 intCodusu, String strFecha)
        {

            
            try
            {
                // The try/catch only rethrows with a bare throw, so the original exception and its
                // stack trace reach the caller unchanged. Unlike the TraerDatosGuia overloads,
                // failures are not turned into a null result.
                BDAcceso accesoBaseDatos = new BDAcceso();

                SqlConnection ConexionSql = accesoBaseDatos.GetConnectionPVentas();



                SqlCommand sqlCommand = new SqlCommand("get_ENV_GUIA_HISTORICO", ConexionSql);
                sqlCommand.CommandType = CommandType.StoredProcedure;

                // Obtener Parametros Necesarios para el SP
                sqlCommand.Parameters.Add(BDAcceso.getSqlParameter("CODUSU", SqlDbType.Int, 0, intCodusu.ToString(), false));
                // The user code goes in as its string form, and the date as text of up to 20
                // characters. Any date formatting the procedure needs must already be done by the
                // caller; nothing is parsed or validated here.
                sqlCommand.Parameters.Add(BDAcceso.getSqlParameter("FECHAREGISTRO", SqlDbType.VarChar, 20, strFecha, false));

                SqlDataAdapter daConsulta = new SqlDataAdapter(sqlCommand);

                DataSet ds = new DataSet();

                // Here the result table is named TRP_HISTORICOGUIA rather than ENV_GUIA, so
                // callers must read it by that name.
                daConsulta.Fill(ds, "TRP_HISTORICOGUIA");

                return ds;

            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Metodo utilizado por TrackingProcess
        /// </summary>
        /// <param name="strOficina_p"></param>
        /// <param name="strConsecutivo_p"></param>
        /// <returns></returns>
        public static DataSet TraerDatosGuia(string strOficina_p, string strConsecutivo_p)
        {

            String strCodConsecutivoCorto = strConsecutivo_p.Substring(0, strConsecutivo_p.Length - 1);
            try
            {
                // Any exception raised inside the try, such as a connection or procedure failure,
                // is swallowed and the method returns null. Callers must check for null before
                // reading ds.Tables.
                BDAcceso accesoBaseDatos = new BDAcceso();

                SqlConnection ConexionSql = accesoBaseDatos.GetConnectionPVentas();

                SqlCommand sqlCommand = new SqlCommand("ENV_GETGUIA", ConexionSql);
                sqlCommand.CommandType = CommandType.StoredProcedure;

                // oficina real que emitió la guía
                SqlParameter prmCodoficonsec = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                // The office code is declared as VarChar(6) and the consecutive as VarChar(50).
                // The full consecutive string is sent, not a shortened form.
                prmCodoficonsec.Value = strOficina_p;
                sqlCommand.Parameters.Add(prmCodoficonsec);


                SqlParameter prmCongui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                prmCongui.Value = strConsecutivo_p;
                sqlCommand.Parameters.Add(prmCongui);



                SqlDataAdapter daConsulta = new SqlDataAdapter(sqlCommand);

                DataSet ds = new DataSet();

                daConsulta.Fill(ds, "ENV_GUIA");

                return ds;

            }
            catch (Exception E)
            {
                return null;
            }
        }





        /// <summary>
        /// Runs the same ENV_GETGUIA call with the same two parameters as the two-argument
        /// TraerDatosGuia, and also returns null on any exception. The only difference is that it
        /// does not compute a substring of the consecutive first.
        /// </summary>
        public static DataSet TraerDatosGuia2(string strOficina_p, string strConsecutivo_p)
        {

            try
            {
                BDAcceso accesoBaseDatos = new BDAcceso();

                SqlConnection ConexionSql = accesoBaseDatos.GetConnectionPVentas();



                SqlCommand sqlCommand = new SqlCommand("ENV_GETGUIA", ConexionSql);
                sqlCommand.CommandType = CommandType.StoredProcedure;

                // oficina real que emitió la guía
                SqlParameter prmCodoficonsec = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                prmCodoficonsec.Value = strOficina_p;
                sqlCommand.Parameters.Add(prmCodoficonsec);


                SqlParameter prmCongui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                prmCongui.Value = strConsecutivo_p;
                sqlCommand.Parameters.Add(prmCongui);



                SqlDataAdapter daConsulta = new SqlDataAdapter(sqlCommand);

                DataSet ds = new DataSet();

                daConsulta.Fill(ds, "ENV_GUIA");

                return ds;

            }
            catch (Exception E)
            {
                return null;
            }
        }


        /// <summary>
        /// obtener datos de guía
        /// </summary>
        /// <returns></returns>
        public static DataSet TraerDatosGuia(string strOficina_p, string strConsecutivo_p, int intImagenLogo)
        {

            try
            {
                // This overload sends a third parameter, @CODIMAGE, to the same ENV_GETGUIA
                // procedure. Like the other overloads, it returns null whenever anything inside
                // the try throws.
                BDAcceso accesoBaseDatos = new BDAcceso();

                SqlConnection ConexionSql = accesoBaseDatos.GetConnectionPVentas();

                SqlCommand sqlCommand = new SqlCommand("ENV_GETGUIA", ConexionSql);
                sqlCommand.CommandType = CommandType.StoredProcedure;

                // oficina real que emitió la guía
                SqlParameter prmCodoficonsec = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                prmCodoficonsec.Value = strOficina_p;
                sqlCommand.Parameters.Add(prmCodoficonsec);


                SqlParameter prmCongui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                prmCongui.Value = strConsecutivo_p;
                sqlCommand.Parameters.Add(prmCongui);

                SqlParameter prmCodigoImagen = new SqlParameter("@CODIMAGE", SqlDbType.Int);
                // The integer is passed straight through; no range check is made here, and its
                // meaning is left to the procedure.
                prmCodigoImagen.Value = intImagenLogo;
                sqlCommand.Parameters.Add(prmCodigoImagen);

                SqlDataAdapter daConsulta = new SqlDataAdapter(sqlCommand);

                DataSet ds = new DataSet();

                daConsulta.Fill(ds, "ENV_GUIA");

                return ds;

            }
            catch (Exception E)
            {
                return null;
            }
        }


        /// <summary>
        /// obtener datos de guía
        /// </summary>
        /// <returns></returns>
        public static DataSet TraerDatosGuiaReajuste(string strOficina_p, string strConsecutivo_p)
        {

            // Same office/consecutive lookup as TraerDatosGuia but through ENV_GETGUIAREAJUSTE.
            // There is no try/catch, so database errors propagate to the caller instead of
            // producing null. The table is still named ENV_GUIA.
            BDAcceso accesoBaseDatos = new BDAcceso();

            SqlConnection ConexionSql = accesoBaseDatos.GetConnectionPVentas();

            SqlCommand sqlCommand = new SqlCommand("ENV_GETGUIAREAJUSTE", ConexionSql);
            sqlCommand.CommandType = CommandType.StoredProcedure;

            // oficina real que emitió la guía
            SqlParameter prmCodoficonsec = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmCodoficonsec.Value = strOficina_p;
            sqlCommand.Parameters.Add(prmCodoficonsec);


            SqlParameter prmCongui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            prmCongui.Value = strConsecutivo_p;
            sqlCommand.Parameters.Add(prmCongui);



            SqlDataAdapter daConsulta = new SqlDataAdapter(sqlCommand);

            DataSet ds = new DataSet();

            daConsulta.Fill(ds, "ENV_GUIA");

            return ds;


        }


        public static DataSet TraerDatosGuiaEstados(string strOficina_p, string strConsecutivo_p)
        {

            BDAcceso accesoBaseDatos = new BDAcceso();

            SqlConnection ConexionSql = accesoBaseDatos.GetConnectionPVentas();

            SqlCommand sqlCommand = new SqlCommand("ENV_GETGUIAESTADOS", ConexionSql);
            sqlCommand.CommandType = CommandType.StoredProcedure;
            // A CommandTimeout of 0 tells SqlClient to wait without limit, so a slow
            // ENV_GETGUIAESTADOS run blocks the caller for as long as it takes instead of failing
            // after the default 30 seconds.
            sqlCommand.CommandTimeout = 0;

            // oficina real que emitió la guía
            SqlParameter prmCodoficonsec = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmCodoficonsec.Value = strOficina_p;
            sqlCommand.Parameters.Add(prmCodoficonsec);


            SqlParameter prmCongui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            prmCongui.Value = strConsecutivo_p;
            sqlCommand.Parameters.Add(prmCongui);



            SqlDataAdapter daConsulta = new SqlDataAdapter(sqlCommand);

            DataSet ds = new DataSet();

            daConsulta.Fill(ds, "ENV_GUIA");

            return ds;


        }

        public static string TraerPosicionArancelariaGuia(string strOficina_p, string strConsecutivo_p)
        {
            // Starts at "0" so a guide without a tariff position yields "0" rather than an empty
            // string.
            string strPosicionArancelaria = "0";

            BDAcceso accesoBaseDatos = new BDAcceso();

            SqlConnection ConexionSql = accesoBaseDatos.GetConnectionPVentas();

            SqlCommand sqlCommand = new SqlCommand("ENV_GETPOSICIONARANCELARIAGUIA", ConexionSql);
            sqlCommand.CommandType = CommandType.StoredProcedure;

            // oficina real que emitió la guía
            SqlParameter prmCodoficonsec = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmCodoficonsec.Value = strOficina_p;
            sqlCommand.Parameters.Add(prmCodoficonsec);


            SqlParameter prmCongui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            prmCongui.Value = strConsecutivo_p;
            sqlCommand.Parameters.Add(prmCongui);

            // Output-only VarChar(15). Its value is readable only after ExecuteNonQuery returns,
            // which is why the command is executed before the check below.
            SqlParameter prmParam = new SqlParameter("@VALPOSARANCEL", SqlDbType.VarChar, 15);
            prmParam.Direction = ParameterDirection.Output;
            sqlCommand.Parameters.Add(prmParam);


            // The command returns no result set to fill, so the connection is opened explicitly
            // here and closed once the output parameter has been filled.
            ConexionSql.Open();
            sqlCommand.ExecuteNonQuery();
            ConexionSql.Close();

            // DBNull.Value.ToString() is the empty string, so a NULL output also fails this test.
            // Example: NULL or "" leaves the result "0", while "0101.21" is returned as is.
            if (prmParam.Value.ToString() != "")
            {
                strPosicionArancelaria = prmParam.Value.ToString();
            }

            return strPosicionArancelaria;
        }

        public static double TraerTotalConceptosAdicionales(string strOficina_p, string strConsecutivo_p)
        {
            // Defaults to 0 so a guide with no additional concepts yields 0 rather than an error.
            double dbleValor = 0;
            BDAcceso accesoBaseDatos = new BDAcceso();

            SqlConnection ConexionSql = accesoBaseDatos.GetConnectionPVentas();

            SqlCommand sqlCommand = new SqlCommand("ENV_GETTOTALADICIONALES", ConexionSql);
            sqlCommand.CommandType = CommandType.StoredProcedure;

            // oficina real que emitió la guía
            SqlParameter prmCodoficonsec = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmCodoficonsec.Value = strOficina_p;
            sqlCommand.Parameters.Add(prmCodoficonsec);


            SqlParameter prmCongui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            prmCongui.Value = strConsecutivo_p;
            sqlCommand.Parameters.Add(prmCongui);

            SqlParameter prmParam = new SqlParameter("@VALORTOTAL", SqlDbType.Float);
            prmParam.Direction = ParameterDirection.Output;
            sqlCommand.Parameters.Add(prmParam);


            ConexionSql.Open();
            sqlCommand.ExecuteNonQuery();
            ConexionSql.Close();

            // A NULL total is left as 0. Any other value is converted, so a stored total of 12.5
            // returns 12.5.
            if (prmParam.Value != DBNull.Value)
            {
                dbleValor = Convert.ToDouble(prmParam.Value);
            }

            return dbleValor;
        }


        public static string TraerTextoCollect(string strOficina_p, string strConsecutivo_p)
        {
            // Empty by default. The method returns either this empty string or one fixed label,
            // never the output value itself.
            string strTextoCollect = "";
            BDAcceso accesoBaseDatos = new BDAcceso();

            SqlConnection ConexionSql = accesoBaseDatos.GetConnectionPVentas();

            SqlCommand sqlCommand = new SqlCommand("ENV_GETESCOLLECT", ConexionSql);
            sqlCommand.CommandType = CommandType.StoredProcedure;

            // oficina real que emitió la guía
            SqlParameter prmCodoficonsec = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmCodoficonsec.Value = strOficina_p;
            sqlCommand.Parameters.Add(prmCodoficonsec);


            SqlParameter prmCongui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            prmCongui.Value = strConsecutivo_p;
            sqlCommand.Parameters.Add(prmCongui);

            // The procedure's @NUMPREFAC output is read only to see whether it holds a value; its
            // content is never returned.
            SqlParameter prmParam = new SqlParameter("@NUMPREFAC", SqlDbType.VarChar, 20);
            prmParam.Direction = ParameterDirection.Output;
            sqlCommand.Parameters.Add(prmParam);


            ConexionSql.Open();
            sqlCommand.ExecuteNonQuery();
            ConexionSql.Close();

            // Because DBNull.Value.ToString() is already "", the first test alone rejects NULL and
            // the second adds nothing. Any non-empty value, whatever its content, turns on the
            // "Pago en destino Collect" label.
            if ((prmParam.Value.ToString() != "") && (prmParam.Value != DBNull.Value))
            {
                strTextoCollect = "Pago en destino Collect";
            }

            return strTextoCollect;
        }


        public static DataSet TraerDatosGuiasCapturadas(string strPaisDestino, string[] arrGuias)
        {
            // Builds a quoted, comma-separated list from the array for @CADGUIAS. Blank or
            // whitespace-only entries are skipped. Example: ["A1", " ", "B2"] becomes 'A1','B2'.
            string strGuias = "";

            BDAcceso accesoBaseDatos = new BDAcceso();

            SqlConnection ConexionSql = accesoBaseDatos.GetConnectionPVentas();

            SqlCommand sqlCommand = new SqlCommand("ENV_GETGUIASPAISDESTINO", ConexionSql);
            sqlCommand.CommandType = CommandType.StoredProcedure;

            for (int i = 0; i < arrGuias.Length; i++)
            {
                // Trim is called on each element, so a null entry in the array throws
                // NullReferenceException. The array itself must not be null either, because Length
                // is read first.
                if (arrGuias[i].Trim() != "")
                {
                    // A comma is added only once the list already has an entry, so there is never
                    // a leading or doubled comma, even when blanks sit between guides.
                    if (strGuias.Trim() != "")
                    {
                        strGuias += ",";
                    }
                    // The untrimmed element is quoted, so surrounding spaces inside a kept entry
                    // stay inside the quotes: " A1" becomes ' A1'.
                    strGuias += "'" + arrGuias[i] + "'";
                }
            }

            // Country code parameter is limited to 3 characters.
            SqlParameter prmCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmCODPAIDES.Value = strPaisDestino;
            sqlCommand.Parameters.Add(prmCODPAIDES);


            // The assembled list must fit in 3000 characters, and the quotes and commas count
            // toward that limit.
            SqlParameter prmCADGUIAS = new SqlParameter("@CADGUIAS", SqlDbType.VarChar, 3000);
            prmCADGUIAS.Value = strGuias;
            sqlCommand.Parameters.Add(prmCADGUIAS);



            SqlDataAdapter daConsulta = new SqlDataAdapter(sqlCommand);

            DataSet ds = new DataSet();

            daConsulta.Fill(ds, "ENV_GUIA");

            return ds;


        }


        public static DataSet TraerDatosGuiasCapturadas_CambioEstado(string strPaisDestino, string[] arrGuias)
        {
            // Builds the list exactly as TraerDatosGuiasCapturadas does: blanks skipped, entries
            // quoted and joined by commas. Only the procedure differs,
            // ENV_GETGUIASPAISDESTINO_CAMBIOESTADO.
            string strGuias = "";

            BDAcceso accesoBaseDatos = new BDAcceso();

            SqlConnection ConexionSql = accesoBaseDatos.GetConnectionPVentas();

            SqlCommand sqlCommand = new SqlCommand("ENV_GETGUIASPAISDESTINO_CAMBIOESTADO", ConexionSql);
            sqlCommand.CommandType = CommandType.StoredProcedure;

            for (int i = 0; i < arrGuias.Length; i++)
            {
                if (arrGuias[i].Trim() != "")
                {
                    if (strGuias.Trim() != "")
                    {
                        strGuias += ",";
                    }
                    strGuias += "'" + arrGuias[i] + "'";
                }
            }

            SqlParameter prmCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmCODPAIDES.Value = strPaisDestino;
            sqlCommand.Parameters.Add(prmCODPAIDES);


            SqlParameter prmCADGUIAS = new SqlParameter("@CADGUIAS", SqlDbType.VarChar, 3000);
            prmCADGUIAS.Value = strGuias;
            sqlCommand.Parameters.Add(prmCADGUIAS);



            SqlDataAdapter daConsulta = new SqlDataAdapter(sqlCommand);

            DataSet ds = new DataSet();

            daConsulta.Fill(ds, "ENV_GUIA");

            return ds;
        }


        public static DataSet TraerGuiasPendientesPais(string strPaisDestino)
        {


            // Filters only by destination country; no guide list is sent. Results come back in a
            // table named ENV_GUIA.
            BDAcceso accesoBaseDatos = new BDAcceso();

            SqlConnection ConexionSql = accesoBaseDatos.GetConnectionPVentas();

            SqlCommand sqlCommand = new SqlCommand("ENV_GETGUIASPENDIENTESPAISDESTINO", ConexionSql);
            sqlCommand.CommandType = CommandType.StoredProcedure;

            // pais destino
            SqlParameter prmCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmCODPAIDES.Value = strPaisDestino;
            sqlCommand.Parameters.Add(prmCODPAIDES);


            SqlDataAdapter daConsulta = new SqlDataAdapter(sqlCommand);

            DataSet ds = new DataSet();

            daConsulta.Fill(ds, "ENV_GUIA");

            return ds;


        }

        /// <summary>
        /// parametro de texto para las consultas de busqueda
        /// </summary>
        private static SqlParameter ParametroTexto(string strNombre, string strValor)
        {
            // No size is given, so the parameter's size follows its value. A null value is
            // replaced by the empty string, which turns a null filter into a comparison against ''
            // rather than a NULL parameter.
            SqlParameter prmTexto = new SqlParameter(strNombre, SqlDbType.VarChar);
            prmTexto.Value = strValor ?? "";
            return prmTexto;
        }

        public static DataSet TraerGuiasBusqueda(string strRegional_p, string strOficinaSeleccionada_p, string strOficina_p, string strConsecutivo_p, string strPaisDestino_p, string strCiudadDestino_p, int intEstado_p, string strFecha_p, string strApellidos_p, string strNombre_p, string strTelefonoCliente_p, string strPaisOrigen_p, string strCollect)
        {
            // strCondicion grows one clause per non-empty filter. The first clause starts with
            // WHERE and every later one with AND, so each branch checks whether strCondicion is
            // still empty.
            String strCondicion = "";
            String strAux = "";
            List<SqlParameter> lstParametros = new List<SqlParameter>();
            // The selected columns are the office code, the consecutive, their concatenation as
            // CONSEC, the sender's surname and name joined as NOMREM, the state name, the
            // registration date and the amount paid.
            strAux = "SELECT CODOFI, CONGUI, (CODOFI + CONGUI) CONSEC, (APECLI+ ' ' + NOMCLI) AS NOMREM, NOMEST, FECREGGUI, VALPAG";
            strAux += " FROM ENV_GUIA";

            // The consecutive filter pairs the consecutive with strOficina_p under @CODOFI. The
            // selected-office filter further down uses a separate @CODOFISEL, so both CODOFI
            // conditions can appear in the same query without a duplicate parameter name.
            if (strConsecutivo_p != "")
            {
                strCondicion = "WHERE CODOFI = @CODOFI";
                strCondicion += " AND CONGUI = @CONGUI";
                lstParametros.Add(ParametroTexto("@CODOFI", strOficina_p));
                lstParametros.Add(ParametroTexto("@CONGUI", strConsecutivo_p));
            }

            // Filters are tested against "" only. A null argument passes the test, and
            // ParametroTexto then sends it as "", so null searches for rows whose column is empty
            // instead of skipping the filter.
            if (strRegional_p != "")
            {
                if (strCondicion != "")
                {
                    strCondicion += " AND CODREG = @CODREG";
                }
                else
                {
                    strCondicion = "WHERE CODREG = @CODREG";
                }
                lstParametros.Add(ParametroTexto("@CODREG", strRegional_p));
            }

            if (strOficinaSeleccionada_p != "")
            {
                if (strCondicion != "")
                {
                    strCondicion += " AND CODOFI = @CODOFISEL";
                }
                else
                {
                    strCondicion = "WHERE CODOFI = @CODOFISEL";
                }
                lstParametros.Add(ParametroTexto("@CODOFISEL", strOficinaSeleccionada_p));
            }

            if (strPaisDestino_p != "")
            {
                if (strCondicion != "")
                {
                    strCondicion += " AND CODPAIDES = @CODPAIDES";
                }
                else
                {
                    strCondicion = "WHERE CODPAIDES = @CODPAIDES";
                }
                lstParametros.Add(ParametroTexto("@CODPAIDES", strPaisDestino_p));
            }

            if (strPaisOrigen_p != "")
            {
                if (strCondicion != "")
                {
                    strCondicion += " AND CODPAI = @CODPAI";
                }
                else
                {
                    strCondicion = "WHERE CODPAI = @CODPAI";
                }
                lstParametros.Add(ParametroTexto("@CODPAI", strPaisOrigen_p));
            }

            if (strCiudadDestino_p != "")
            {
                if (strCondicion != "")
                {
                    strCondicion += " AND CODCIUDES = @CODCIUDES";
                }
                else
                {
                    strCondicion = "WHERE CODCIUDES = @CODCIUDES";
                }
                lstParametros.Add(ParametroTexto("@CODCIUDES", strCiudadDestino_p));
            }

            // -1 means no state filter. Any other integer, including 0, is written straight into
            // the SQL text rather than passed as a parameter.
            if (intEstado_p != -1)
            {
                if (strCondicion != "")
                {
                    strCondicion += " AND CODEST = " + intEstado_p.ToString();
                }
                else
                {
                    strCondicion = "WHERE CODEST = " + intEstado_p.ToString();
                }
            }

            if (strFecha_p != "")
            {
                if (strCondicion != "")
                {
                    strCondicion += " AND FECREGGUI = @FECREGGUI";
                }
                else
                {
                    strCondicion = "WHERE FECREGGUI = @FECREGGUI";
                }
                lstParametros.Add(ParametroTexto("@FECREGGUI", strFecha_p));
            }

            // The surname and name filters match substrings. The % wildcards are joined to the
            // parameter value on the server, so "ROD" matches "RODRIGUEZ".
            if (strApellidos_p != "")
            {
                if (strCondicion != "")
                {
                    strCondicion += " AND APECLI LIKE '%' + @APECLI + '%'";
                }
                else
                {
                    strCondicion = "WHERE APECLI LIKE '%' + @APECLI + '%'";
                }
                lstParametros.Add(ParametroTexto("@APECLI", strApellidos_p));
            }

            if (strNombre_p != "")
            {
                if (strCondicion != "")
                {
                    strCondicion += " AND NOMCLI LIKE '%' + @NOMCLI + '%'";
                }
                else
                {
                    strCondicion = "WHERE NOMCLI LIKE '%' + @NOMCLI + '%'";
                }
                lstParametros.Add(ParametroTexto("@NOMCLI", strNombre_p));
            }

            // The phone filter, unlike the name filters, requires an exact match.
            if (strTelefonoCliente_p != "")
            {
                if (strCondicion != "")
                {
                    strCondicion += " AND TELCLI = @TELCLI";
                }
                else
                {
                    strCondicion = "WHERE TELCLI = @TELCLI";
                }
                lstParametros.Add(ParametroTexto("@TELCLI", strTelefonoCliente_p));
            }

            // Only the exact string "true" selects collect guides (INDCOLLECT = 1). Any other
            // non-empty value, such as "false" or "True", selects INDCOLLECT = 0.
            if (strCollect != "")
            {
                string strCollectAux;

                if (strCollect == "true")
                {
                    strCollectAux = "1";
                }
                else
                {
                    strCollectAux = "0";
                }

                if (strCondicion != "")
                {
                    strCondicion += " AND INDCOLLECT = " + strCollectAux;
                }
                else
                {
                    strCondicion = "WHERE INDCOLLECT = " + strCollectAux;
                }
            }

            // With every filter empty, no WHERE is added and the query returns all rows of
            // ENV_GUIA, in no specified order. Example: a consecutive of "123" plus regional "R1"
            // gives WHERE CODOFI = @CODOFI AND CONGUI = @CONGUI AND CODREG = @CODREG.
            if (strCondicion != "")
            {
                strAux += " " + strCondicion;
            }



            BDAcceso accesoBaseDatos = new BDAcceso();

            SqlConnection ConexionSql = accesoBaseDatos.GetConnectionPVentas();

            SqlCommand sqlCommand = new SqlCommand(strAux, ConexionSql);
            sqlCommand.CommandType = CommandType.Text;
            // The parameter list holds exactly the parameters whose clauses were appended. The
            // state and collect filters are literals in the text and have no parameter.
            sqlCommand.Parameters.AddRange(lstParametros.ToArray());


            SqlDataAdapter daConsulta = new SqlDataAdapter(sqlCommand);

            DataSet ds = new DataSet();

            daConsulta.Fill(ds, "ENV_GUIA");

            return ds;


        }

        public static DataSet TraerGuiasBusquedaSinGuion(string strRegional_p, string strOficinaSeleccionada_p, string strConsecutivo_p, string strPaisDestino_p,
            string strCiudadDestino_p, int intEstado_p, string strFecha_p, string strApellidos_p, string strNombre_p, string strTelefonoCliente_p,
            string strPaisOrigen_p, string strCollect, string strNombreDestinatario_p, string strApellidoDestinatario_p,
            string strDireccionDestinatario_p, int intCodigoCliente_p)
        {
            var strAux = string.Empty;
            // Adds the client code, PEDIDO1, the recipient's name and surname joined as
            // DESTINATARIO, and the recipient address to the columns returned by
            // TraerGuiasBusqueda.
            strAux =
                "SELECT CODOFI, CONGUI, (CODOFI+CONGUI) CONSEC, (APECLI+ ' ' + NOMCLI) AS NOMREM, NOMEST, FECREGGUI, VALPAG, CODCLI, PEDIDO1, (NOMDES + ' ' + APEDES) AS DESTINATARIO, DIRDES" +
                      " FROM ENV_GUIA";

            var strSbCondicion = new System.Text.StringBuilder();
            var lstParametros = new List<SqlParameter>();

            // WHERE 1=1 is always true, which lets every filter below simply append " AND ...".
            // The WHERE/AND choice made in TraerGuiasBusqueda is not needed here.
            strSbCondicion.Append(" WHERE 1=1 ");

            // The consecutive is compared with CODOFI+CONGUI, so the caller passes office and
            // consecutive as one joined string. Example: office "AB" and consecutive "123" are
            // searched as "AB123".
            if (strConsecutivo_p != string.Empty)
            {
                strSbCondicion.Append(" AND (CODOFI+CONGUI) = @CONSEC");
                lstParametros.Add(ParametroTexto("@CONSEC", strConsecutivo_p));
            }

            // Every filter here also compares with string.Empty only, so a null argument becomes a
            // parameter holding "" rather than being skipped.
            if (strRegional_p != string.Empty)
            {
                strSbCondicion.Append(" AND CODREG = @CODREG");
                lstParametros.Add(ParametroTexto("@CODREG", strRegional_p));
            }

            if (strOficinaSeleccionada_p != string.Empty)
            {
                strSbCondicion.Append(" AND CODOFI = @CODOFI");
                lstParametros.Add(ParametroTexto("@CODOFI", strOficinaSeleccionada_p));
            }

            if (strPaisDestino_p != string.Empty)
            {
                strSbCondicion.Append(" AND CODPAIDES = @CODPAIDES");
                lstParametros.Add(ParametroTexto("@CODPAIDES", strPaisDestino_p));
            }

            if (strPaisOrigen_p != string.Empty)
            {
                strSbCondicion.Append(" AND CODPAI = @CODPAI");
                lstParametros.Add(ParametroTexto("@CODPAI", strPaisOrigen_p));
            }

            if (strCiudadDestino_p != string.Empty)
            {
                strSbCondicion.Append(" AND CODCIUDES = @CODCIUDES");
                lstParametros.Add(ParametroTexto("@CODCIUDES", strCiudadDestino_p));
            }


            // -1 disables the state filter; any other value is inlined into the SQL as an integer.
            if (intEstado_p != -1)
            {
                strSbCondicion.Append(" AND CODEST = " + intEstado_p);
            }

            if (strFecha_p != string.Empty)
            {
                strSbCondicion.Append(" AND FECREGGUI = @FECREGGUI");
                lstParametros.Add(ParametroTexto("@FECREGGUI", strFecha_p));
            }

            if (strApellidos_p != string.Empty)
            {
                strSbCondicion.Append(" AND APECLI LIKE '%' + @APECLI + '%'");
                lstParametros.Add(ParametroTexto("@APECLI", strApellidos_p));
            }

            if (strNombre_p != string.Empty)
            {
                strSbCondicion.Append(" AND NOMCLI LIKE '%' + @NOMCLI + '%'");
                lstParametros.Add(ParametroTexto("@NOMCLI", strNombre_p));
            }

            if (strTelefonoCliente_p != string.Empty)
            {
                strSbCondicion.Append(" AND TELCLI = @TELCLI");
                lstParametros.Add(ParametroTexto("@TELCLI", strTelefonoCliente_p));
            }

            // The recipient surname, name and address filters match substrings, using the same
            // server-side % wrapping as the sender-name filters.
            if (strApellidoDestinatario_p != string.Empty)
            {
                strSbCondicion.Append(" AND APEDES LIKE '%' + @APEDES + '%'");
                lstParametros.Add(ParametroTexto("@APEDES", strApellidoDestinatario_p));
            }

            if (strNombreDestinatario_p != string.Empty)
            {
                strSbCondicion.Append(" AND NOMDES LIKE '%' + @NOMDES + '%'");
                lstParametros.Add(ParametroTexto("@NOMDES", strNombreDestinatario_p));
            }

            if (strDireccionDestinatario_p != string.Empty)
            {
                strSbCondicion.Append(" AND DIRDES LIKE '%' + @DIRDES + '%'");
                lstParametros.Add(ParametroTexto("@DIRDES", strDireccionDestinatario_p));
            }

            // 0 disables the client filter; any other client code is written into the SQL text as
            // an integer.
            if (intCodigoCliente_p != 0)
            {
                strSbCondicion.Append($" AND CODCLI = {intCodigoCliente_p} ");
            }

            // As in TraerGuiasBusqueda, only "true" maps to INDCOLLECT = 1 and every other
            // non-empty value maps to 0.
            if (strCollect != string.Empty)
            {
                string strCollectAux;

                if (strCollect == "true")
                {
                    strCollectAux = "1";
                }
                else
                {
                    strCollectAux = "0";
                }

                strSbCondicion.Append(" AND INDCOLLECT = " + strCollectAux);
            }

            // Results are sorted newest registration date first, then by office and consecutive,
            // so guides registered on the same date keep a stable order.
            var strConsulta = strAux + " " + strSbCondicion + " ORDER BY FECREGGUI DESC, CODOFI, CONGUI";

            var accesoBaseDatos = new BDAcceso();

            SqlConnection ConexionSql = accesoBaseDatos.GetConnectionPVentas();

            var sqlCommand = new SqlCommand(strConsulta, ConexionSql);
            sqlCommand.CommandType = CommandType.Text;
            // Only parameters for the filters that were appended are added, and each name appears
            // once, so the text and the collection stay in step.
            sqlCommand.Parameters.AddRange(lstParametros.ToArray());


            var daConsulta = new SqlDataAdapter(sqlCommand);

            var ds = new DataSet();

            daConsulta.Fill(ds, "ENV_GUIA");

            return ds;
        }
    }
}
