/*
 * Reads guia records from the database that BDAcceso.GetConnectionPVentas connects to. Each static
 * method builds its own connection and command, then either fills a DataSet or reads one output
 * parameter, so calls share no state and need no set order. Most methods call a stored procedure
 * keyed by office code (@CODOFI) and consecutive (@CONGUI) and name the filled table ENV_GUIA,
 * which is the name callers read it by. The two search methods instead build a SELECT over
 * ENV_GUIA from whichever filters are non-empty. The three TraerDatosGuia-style readers turn
 * failures into null, while the other methods let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Envios
{
    public partial class Guia
    {
        public static DataSet TraerDatosListaGuias(string strListaGuias_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIALISTA", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter objParametro = new SqlParameter("@LISTA", SqlDbType.VarChar, 5000);
            objParametro.Value = strListaGuias_p;
            objComando.Parameters.Add(objParametro);
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objDataSet = new DataSet();
            objAdaptador.Fill(objDataSet, "ENV_GUIA");
            return objDataSet;
        }

        /// <summary>
        /// Same flow as TraerDatosListaGuias but calls ENV_GETGUIALISTA_WS. The result table is
        /// also named ENV_GUIA, so code that reads the table works with either method.
        /// </summary>
        public static DataSet TraerDatosListaGuiasWS(string strListaGuias_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIALISTA_WS", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter objParametro = new SqlParameter("@LISTA", SqlDbType.VarChar, 5000);
            objParametro.Value = strListaGuias_p;
            objComando.Parameters.Add(objParametro);
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objDataSet = new DataSet();
            objAdaptador.Fill(objDataSet, "ENV_GUIA");
            return objDataSet;
        }

        /// <summary>
        /// Unlike the other readers, this fills a table named TRP_HISTORICOGUIA, and callers must
        /// look it up by that name. The date travels as VarChar(20), not as a date type, so its
        /// text format must match what get_ENV_GUIA_HISTORICO parses.
        /// </summary>
        public static DataSet getHistoricoGuiasConductor(int intCodusu, string strFecha)
        {
            try
            {
                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
                SqlCommand objComando = new SqlCommand("get_ENV_GUIA_HISTORICO", objConexion);
                objComando.CommandType = CommandType.StoredProcedure;
                // The integer is turned into a string for BDAcceso.getSqlParameter, which receives
                // SqlDbType.Int alongside it to type the parameter.
                objComando.Parameters.Add(BDAcceso.getSqlParameter("CODUSU", SqlDbType.Int, 0, intCodusu.ToString(), false));
                objComando.Parameters.Add(BDAcceso.getSqlParameter("FECHAREGISTRO", SqlDbType.VarChar, 20, strFecha, false));

                SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
                DataSet objDataSet = new DataSet();
                objAdaptador.Fill(objDataSet, "TRP_HISTORICOGUIA");

                return objDataSet;
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace, so callers see the same exception
                // they would see without the try.
                throw;
            }
        }

        /// <summary>
        /// Looks up one guia through ENV_GETGUIA. Any exception inside the try becomes a null
        /// return, so callers must check for null before reading the ENV_GUIA table.
        /// </summary>
        public static DataSet TraerDatosGuia(string strOficina_p, string strConsecutivo_p)
        {
            // This line runs before the try, so it is not covered by the null return. A null
            // consecutive throws NullReferenceException, and an empty one throws
            // ArgumentOutOfRangeException from Substring(0, -1). For "12345" it yields "1234",
            // while @CONGUI below still receives strConsecutivo_p itself.
            String strConse = strConsecutivo_p.Substring(0, strConsecutivo_p.Length - 1);
            try
            {
                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
                SqlCommand objComando = new SqlCommand("ENV_GETGUIA", objConexion);
                objComando.CommandType = CommandType.StoredProcedure;

                SqlParameter objParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParametro.Value = strOficina_p;
                objComando.Parameters.Add(objParametro);
                SqlParameter objParametro1 = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                objParametro1.Value = strConsecutivo_p;
                objComando.Parameters.Add(objParametro1);

                SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
                DataSet objDataSet = new DataSet();
                objAdaptador.Fill(objDataSet, "ENV_GUIA");
                return objDataSet;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same query and the same null-on-failure contract as the two-argument TraerDatosGuia. It
        /// has no Substring step, so an empty consecutive reaches the procedure instead of
        /// throwing.
        /// </summary>
        public static DataSet TraerDatosGuia2(string strOficina_p, string strConsecutivo_p)
        {
            try
            {
                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
                SqlCommand objComando = new SqlCommand("ENV_GETGUIA", objConexion);
                objComando.CommandType = CommandType.StoredProcedure;

                SqlParameter objParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParametro.Value = strOficina_p;
                objComando.Parameters.Add(objParametro);
                SqlParameter objParametro1 = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                objParametro1.Value = strConsecutivo_p;
                objComando.Parameters.Add(objParametro1);

                SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
                DataSet objDataSet = new DataSet();
                objAdaptador.Fill(objDataSet, "ENV_GUIA");
                return objDataSet;

            }
            catch (Exception)
            {
                return null;
            }
        }

        public static DataSet TraerDatosGuia(string strOficina_p, string strConsecutivo_p,int intImagenLogo)
        {
            try
            {
                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
                SqlCommand objComando = new SqlCommand("ENV_GETGUIA", objConexion);
                objComando.CommandType = CommandType.StoredProcedure;

                SqlParameter objParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParametro.Value = strOficina_p;
                objComando.Parameters.Add(objParametro);
                SqlParameter objParametro1 = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                objParametro1.Value = strConsecutivo_p;
                objComando.Parameters.Add(objParametro1);

                SqlParameter objParametroImagen = new SqlParameter("@CODIMAGE", SqlDbType.Int);
                objParametroImagen.Value = intImagenLogo;
                objComando.Parameters.Add(objParametroImagen);

                SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
                DataSet objDataSet = new DataSet();
                objAdaptador.Fill(objDataSet, "ENV_GUIA");
                return objDataSet;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Calls ENV_GETGUIAREAJUSTE with the same office and consecutive pair. It has no try, so
        /// unlike the TraerDatosGuia variants, database errors reach the caller instead of becoming
        /// null.
        /// </summary>
        public static DataSet TraerDatosGuiaReajuste(string strOficina_p, string strConsecutivo_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIAREAJUSTE", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametro.Value = strOficina_p;
            objComando.Parameters.Add(objParametro);
            SqlParameter objParametro1 = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objParametro1.Value = strConsecutivo_p;
            objComando.Parameters.Add(objParametro1);
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objDataSet = new DataSet();
            objAdaptador.Fill(objDataSet, "ENV_GUIA");
            return objDataSet;
        }

        public static DataSet TraerDatosGuiaEstados(string strOficina_p, string strConsecutivo_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIAESTADOS", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            // In ADO.NET a CommandTimeout of 0 means no time limit, so Fill waits as long as
            // ENV_GETGUIAESTADOS runs. Removing this line restores the default limit of 30
            // seconds.
            objComando.CommandTimeout = 0;

            SqlParameter objParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametro.Value = strOficina_p;
            objComando.Parameters.Add(objParametro);
            SqlParameter objParametroConGui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objParametroConGui.Value = strConsecutivo_p;
            objComando.Parameters.Add(objParametroConGui);

            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objDataSet = new DataSet();
            objAdaptador.Fill(objDataSet, "ENV_GUIA");
            return objDataSet;
        }

        public static String TraerPosicionArancelariaGuia(String strOficina_p, String strConsecutivo_p)
        {
            // The fallback returned when the procedure leaves the output NULL or empty.
            String strRetorno = "0";
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETPOSICIONARANCELARIAGUIA", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametro.Value = strOficina_p;
            objComando.Parameters.Add(objParametro);
            SqlParameter objParametroConGui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objParametroConGui.Value = strConsecutivo_p;
            objComando.Parameters.Add(objParametroConGui);
            // Declared as VarChar(15), so the value is returned as text and never parsed as a
            // number here.
            SqlParameter objOUT = new SqlParameter("@VALPOSARANCEL", SqlDbType.VarChar, 15);
            objOUT.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objOUT);
            objConexion.Open();

            objComando.ExecuteNonQuery();
            objConexion.Close();

            // A database NULL comes back as DBNull, whose ToString() is "". So both NULL and an
            // empty string leave the "0" default in place.
            if (objOUT.Value.ToString() != "")
                strRetorno = objOUT.Value.ToString();

            return strRetorno;
        }

        public static double TraerTotalConceptosAdicionales(String strOficina_p, String strConsecutivo_p)
        {
            double dblRetorno = 0;
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETTOTALADICIONALES", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametro.Value = strOficina_p;
            objComando.Parameters.Add(objParametro);
            SqlParameter objParametroConGui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objParametroConGui.Value = strConsecutivo_p;
            objComando.Parameters.Add(objParametroConGui);
            SqlParameter objOUT = new SqlParameter("@VALORTOTAL", SqlDbType.Float);
            objOUT.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objOUT);
            objConexion.Open();

            objComando.ExecuteNonQuery();
            objConexion.Close();

            // A NULL total yields 0, so a guia with no additional concepts and a guia the
            // procedure does not find both return 0.
            if (objOUT.Value != DBNull.Value)
                dblRetorno = Convert.ToDouble(objOUT.Value);

            return dblRetorno;
        }

        public static String TraerTextoCollect(String strOficina_p, String strConsecutivo_p)
        {
            String strRetorno = "";
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETESCOLLECT", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametro.Value = strOficina_p;
            objComando.Parameters.Add(objParametro);
            SqlParameter objParametroConGui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objParametroConGui.Value = strConsecutivo_p;
            objComando.Parameters.Add(objParametroConGui);


            SqlParameter objOUT = new SqlParameter("@NUMPREFAC", SqlDbType.VarChar, 20);
            objOUT.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objOUT);
            objConexion.Open();

            objComando.ExecuteNonQuery();
            objConexion.Close();

            // DBNull.ToString() is "", so a NULL output fails the first test, and && stops before
            // the second one runs. Either way, NULL and "" both give an empty result.
            if (objOUT.Value.ToString() != "" && objOUT.Value != DBNull.Value)
                strRetorno = "Pago en destino Collect";

            return strRetorno;
        }

        public static DataSet TraerDatosGuiasCapturadas(String strPaisDestino, string[] arrGuias)
        {
            String strCade = "";
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASPAISDESTINO", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            // Example: {"A1", " ", "B'2"} becomes 'A1','B''2'. Blank entries are skipped, each
            // kept entry is wrapped in single quotes with any inner quote doubled, and a comma
            // goes before every kept entry except the first. An empty array gives "", and a null
            // element throws from Trim().
            for (int j = 0; j < arrGuias.Length; j++)
            {
                if (arrGuias[j].Trim() != "")
                {
                    // After the first entry strCade always starts with a quote, so this test means
                    // "something was already appended". It is what keeps a leading comma out of
                    // the list.
                    if (strCade.Trim() != "")
                        strCade += ",";
                    strCade += "'" + arrGuias[j].Replace("'", "''") + "'";
                }
            }
            SqlParameter objParametro = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objParametro.Value = strPaisDestino;
            objComando.Parameters.Add(objParametro);
            // The joined list goes through as VarChar(3000), so the array's combined length, with
            // quotes and commas, has to fit that declared size.
            SqlParameter objParametroGuias = new SqlParameter("@CADGUIAS", SqlDbType.VarChar, 3000);
            objParametroGuias.Value = strCade;
            objComando.Parameters.Add(objParametroGuias);
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objDataSet = new DataSet();
            objAdaptador.Fill(objDataSet, "ENV_GUIA");
            return objDataSet;
        }

        /// <summary>
        /// Builds the list exactly as TraerDatosGuiasCapturadas does and differs only in the
        /// procedure it calls. Any change to the list format must be made in both methods so the
        /// two procedures receive the same shape.
        /// </summary>
        public static DataSet TraerDatosGuiasCapturadas_CambioEstado(String strPaisDestino, string[] arrGuias)
        {
            String strCade = "";
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASPAISDESTINO_CAMBIOESTADO", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            for (int j = 0; j < arrGuias.Length; j++)
            {
                if (arrGuias[j].Trim() != "")
                {
                    if (strCade.Trim() != "")
                        strCade += ",";
                    strCade += "'" + arrGuias[j].Replace("'", "''") + "'";
                }
            }
            SqlParameter objParametro = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objParametro.Value = strPaisDestino;
            objComando.Parameters.Add(objParametro);
            SqlParameter objParametroGuias = new SqlParameter("@CADGUIAS", SqlDbType.VarChar, 3000);
            objParametroGuias.Value = strCade;
            objComando.Parameters.Add(objParametroGuias);
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objDataSet = new DataSet();
            objAdaptador.Fill(objDataSet, "ENV_GUIA");
            return objDataSet;
        }

        /// <summary>
        /// Sends only the destination country (VarChar(3)) to ENV_GETGUIASPENDIENTESPAISDESTINO.
        /// There is no guia list, so the procedure decides which rows to return.
        /// </summary>
        public static DataSet TraerGuiasPendientesPais(String strPaisDestino)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASPENDIENTESPAISDESTINO", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter objParametro = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objParametro.Value = strPaisDestino;
            objComando.Parameters.Add(objParametro);
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objDataSet = new DataSet();
            objAdaptador.Fill(objDataSet, "ENV_GUIA");
            return objDataSet;
        }

        /// <summary>
        /// Builds a SELECT over ENV_GUIA, adding one condition for each filter that is not "". The
        /// first condition starts the WHERE and the later ones join with AND. A null argument still
        /// passes the != "" test and is bound as "" through ??. strOficina_p is read only when
        /// strConsecutivo_p is non-empty.
        /// </summary>
        public static DataSet TraerGuiasBusqueda(String strRegional_p, String strOficinaSeleccionada_p, string strOficina_p, String strConsecutivo_p, String strPaisDestino_p, String strCiudadDestino_p, int intEstado_p, String strFecha_p, String strApellidos_p, String strNombre_p, string strTelefonoCliente_p, string strPaisOrigen_p, string strCollect)
        {
            String cadena = "";
            String strCampos = "";
            List<SqlParameter> lstParametros = new List<SqlParameter>();
            // CONSEC is the office code followed by the consecutive. NOMREM joins the client's
            // surname and name with a space.
            strCampos = "SELECT CODOFI, CONGUI, (CODOFI + CONGUI) CONSEC, (APECLI+ ' ' + NOMCLI) AS NOMREM, NOMEST, FECREGGUI, VALPAG";
            strCampos += " FROM ENV_GUIA";
            if (strConsecutivo_p != "")
            {
                // The office and consecutive pair is the only filter that sets two conditions at
                // once, and it is always checked first. That is why it can assign cadena directly
                // without the WHERE/AND test.
                cadena = "WHERE CODOFI = @CODOFI";
                cadena += " AND CONGUI = @CONGUI";
                lstParametros.Add(new SqlParameter("@CODOFI", strOficina_p ?? ""));
                lstParametros.Add(new SqlParameter("@CONGUI", strConsecutivo_p ?? ""));
            }
            if (strRegional_p != "")
            {
                if (cadena != "")
                    cadena += " AND CODREG = @CODREG";
                else
                    cadena = "WHERE CODREG = @CODREG";
                lstParametros.Add(new SqlParameter("@CODREG", strRegional_p ?? ""));
            }
            if (strOficinaSeleccionada_p != "")
            {
                // If both the consecutive filter and this one apply, the query holds CODOFI =
                // @CODOFI AND CODOFI = @CODOFISEL. That only matches when strOficina_p equals
                // strOficinaSeleccionada_p.
                if (cadena != "")
                    cadena += " AND CODOFI = @CODOFISEL";
                else
                    cadena = "WHERE CODOFI = @CODOFISEL";
                lstParametros.Add(new SqlParameter("@CODOFISEL", strOficinaSeleccionada_p ?? ""));
            }
            if (strPaisDestino_p != "")
            {
                if (cadena != "")
                    cadena += " AND CODPAIDES = @CODPAIDES";
                else
                    cadena = "WHERE CODPAIDES = @CODPAIDES";
                lstParametros.Add(new SqlParameter("@CODPAIDES", strPaisDestino_p ?? ""));
            }
            if (strPaisOrigen_p != "")
            {
                if (cadena != "")
                    cadena += " AND CODPAI = @CODPAI";
                else
                    cadena = "WHERE CODPAI = @CODPAI";
                lstParametros.Add(new SqlParameter("@CODPAI", strPaisOrigen_p ?? ""));
            }
            if (strCiudadDestino_p != "")
            {
                if (cadena != "")
                    cadena += " AND CODCIUDES = @CODCIUDES";
                else
                    cadena = "WHERE CODCIUDES = @CODCIUDES";
                lstParametros.Add(new SqlParameter("@CODCIUDES", strCiudadDestino_p ?? ""));
            }
            // -1 means no state filter. The state is written into the SQL text as an integer
            // literal rather than bound as a parameter.
            if (intEstado_p != -1)
            {
                if (cadena != "")
                    cadena += " AND CODEST = " + intEstado_p;
                else
                    cadena = "WHERE CODEST = " + intEstado_p;
            }
            if (strFecha_p != "")
            {
                if (cadena != "")
                    cadena += " AND FECREGGUI = @FECREGGUI";
                else
                    cadena = "WHERE FECREGGUI = @FECREGGUI";
                lstParametros.Add(new SqlParameter("@FECREGGUI", strFecha_p ?? ""));
            }
            if (strApellidos_p != "")
            {
                // The % wildcards are added in SQL around the bound value, so APECLI only needs to
                // contain the text. Any % or _ inside the value still acts as a LIKE wildcard.
                if (cadena != "")
                    cadena += " AND APECLI LIKE '%' + @APECLI + '%'";
                else
                    cadena = "WHERE APECLI LIKE '%' + @APECLI + '%'";
                lstParametros.Add(new SqlParameter("@APECLI", strApellidos_p ?? ""));
            }
            if (strNombre_p != "")
            {
                if (cadena != "")
                    cadena += " AND NOMCLI LIKE '%' + @NOMCLI + '%'";
                else
                    cadena = "WHERE NOMCLI LIKE '%' + @NOMCLI + '%'";
                lstParametros.Add(new SqlParameter("@NOMCLI", strNombre_p ?? ""));
            }
            if (strTelefonoCliente_p != "")
            {
                if (cadena != "")
                    cadena += " AND TELCLI = @TELCLI";
                else
                    cadena = "WHERE TELCLI = @TELCLI";
                lstParametros.Add(new SqlParameter("@TELCLI", strTelefonoCliente_p ?? ""));
            }

            if (strCollect != "")
            {
                String strCollectFinal;
                // Only the exact text "true" gives INDCOLLECT = 1. Any other non-empty value,
                // including "True" or "false", gives 0.
                if (strCollect == "true")
                    strCollectFinal = "1";
                else
                    strCollectFinal = "0";
                if (cadena != "")
                    cadena += " AND INDCOLLECT = " + strCollectFinal;
                else
                    cadena = "WHERE INDCOLLECT = " + strCollectFinal;
            }

            // With no filters, the statement selects every row of ENV_GUIA in no guaranteed order.
            if (cadena != "")
                strCampos = strCampos + " " + cadena;

            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand(strCampos, objConexion);
            objComando.CommandType = CommandType.Text;
            // Each parameter name is added at most once per call, so AddRange never receives
            // duplicates. The SqlParameter objects are all new, so none already belongs to another
            // command.
            objComando.Parameters.AddRange(lstParametros.ToArray());
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objDataSet = new DataSet();
            objAdaptador.Fill(objDataSet, "ENV_GUIA");
            return objDataSet;
        }

        /// <summary>
        /// A variant of TraerGuiasBusqueda that matches the consecutive against CODOFI+CONGUI as
        /// one string. It also adds filters on recipient name, surname and address and on client
        /// code, returns those extra columns, and always sorts the result.
        /// </summary>
        public static DataSet TraerGuiasBusquedaSinGuion(String strRegional_p, String strOficinaSeleccionada_p, String strConsecutivo_p, String strPaisDestino_p, String strCiudadDestino_p, int intEstado_p, String strFecha_p, String strApellidos_p, String strNombre_p, string strTelefonoCliente_p, string strPaisOrigen_p, string strCollect, String strNombreDestinatario_p,
           String strApellidoDestinatario_p, String strDireccionDestinatario_p, int intCodigoCliente_p)
        {

            string strSql = string.Empty;
            System.Text.StringBuilder cadena = new System.Text.StringBuilder();
            List<SqlParameter> lstParametros = new List<SqlParameter>();
            strSql = "SELECT CODOFI, CONGUI, (CODOFI+CONGUI) CONSEC, (APECLI+ ' ' + NOMCLI) AS NOMREM, NOMEST, FECREGGUI, VALPAG, CODCLI, PEDIDO1, (NOMDES + ' ' + APEDES) AS DESTINATARIO, DIRDES";
            strSql += " FROM ENV_GUIA";
            // The constant WHERE 1=1 lets every filter simply append " AND ...", with no
            // first-condition branch. With no filters it still matches every row.
            cadena.Append(" WHERE 1=1 ");
            if (strConsecutivo_p != string.Empty)
            {
                // Example: a row with CODOFI "A1" and CONGUI "0045" matches strConsecutivo_p
                // "A10045". Here a single combined code replaces the separate office and
                // consecutive arguments.
                cadena.Append(" AND (CODOFI+CONGUI) = @CONSEC");
                lstParametros.Add(new SqlParameter("@CONSEC", strConsecutivo_p ?? ""));
            }
            if (strRegional_p != string.Empty)
            {
                cadena.Append(" AND CODREG = @CODREG");
                lstParametros.Add(new SqlParameter("@CODREG", strRegional_p ?? ""));
            }
            if (strOficinaSeleccionada_p != string.Empty)
            {
                // In this variant @CODOFI comes from strOficinaSeleccionada_p, because no separate
                // office argument exists.
                cadena.Append(" AND CODOFI = @CODOFI");
                lstParametros.Add(new SqlParameter("@CODOFI", strOficinaSeleccionada_p ?? ""));
            }
            if (strPaisDestino_p != string.Empty)
            {
                cadena.Append(" AND CODPAIDES = @CODPAIDES");
                lstParametros.Add(new SqlParameter("@CODPAIDES", strPaisDestino_p ?? ""));
            }
            if (strPaisOrigen_p != string.Empty)
            {
                cadena.Append(" AND CODPAI = @CODPAI");
                lstParametros.Add(new SqlParameter("@CODPAI", strPaisOrigen_p ?? ""));
            }
            if (strCiudadDestino_p != string.Empty)
            {
                cadena.Append(" AND CODCIUDES = @CODCIUDES");
                lstParametros.Add(new SqlParameter("@CODCIUDES", strCiudadDestino_p ?? ""));
            }
            if (intEstado_p != -1)
            {
                cadena.Append(" AND CODEST = " + intEstado_p);
            }
            if (strFecha_p != string.Empty)
            {
                cadena.Append(" AND FECREGGUI = @FECREGGUI");
                lstParametros.Add(new SqlParameter("@FECREGGUI", strFecha_p ?? ""));
            }
            if (strApellidos_p != string.Empty)
            {
                cadena.Append(" AND APECLI LIKE '%' + @APECLI + '%'");
                lstParametros.Add(new SqlParameter("@APECLI", strApellidos_p ?? ""));
            }
            if (strNombre_p != string.Empty)
            {
                cadena.Append(" AND NOMCLI LIKE '%' + @NOMCLI + '%'");
                lstParametros.Add(new SqlParameter("@NOMCLI", strNombre_p ?? ""));
            }
            if (strTelefonoCliente_p != string.Empty)
            {
                cadena.Append(" AND TELCLI = @TELCLI");
                lstParametros.Add(new SqlParameter("@TELCLI", strTelefonoCliente_p ?? ""));
            }
            // The recipient surname, name and address use the same substring LIKE pattern as the
            // sender filters. A value of "" skips the filter.
            if (strApellidoDestinatario_p != string.Empty)
            {
                cadena.Append(" AND APEDES LIKE '%' + @APEDES + '%'");
                lstParametros.Add(new SqlParameter("@APEDES", strApellidoDestinatario_p ?? ""));
            }
            if (strNombreDestinatario_p != string.Empty)
            {
                cadena.Append(" AND NOMDES LIKE '%' + @NOMDES + '%'");
                lstParametros.Add(new SqlParameter("@NOMDES", strNombreDestinatario_p ?? ""));
            }
            if (strDireccionDestinatario_p != string.Empty)
            {
                cadena.Append(" AND DIRDES LIKE '%' + @DIRDES + '%'");
                lstParametros.Add(new SqlParameter("@DIRDES", strDireccionDestinatario_p ?? ""));
            }
            // 0 means no client filter. Like the state, the client code is written into the text
            // as an integer literal through string.Format.
            if (intCodigoCliente_p != 0)
            {
                cadena.Append(string.Format(" AND CODCLI = {0} ", intCodigoCliente_p));
            }
            if (strCollect != string.Empty)
            {
                String strCollectFinal;
                if (strCollect == "true")
                {
                    strCollectFinal = "1";
                }
                else
                    strCollectFinal = "0";
                // Same mapping as TraerGuiasBusqueda: exactly "true" gives 1, and any other
                // non-empty text gives 0.
                cadena.Append(" AND INDCOLLECT = " + strCollectFinal);

            }

            // Sorts newest registration date first, then by office and consecutive, so rows from
            // the same date come out in a stable order.
            strSql = strSql + " " + cadena.ToString() + " ORDER BY FECREGGUI DESC, CODOFI, CONGUI";

            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand(strSql, objConexion);
            objComando.CommandType = CommandType.Text;
            objComando.Parameters.AddRange(lstParametros.ToArray());
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objDataSet = new DataSet();
            objAdaptador.Fill(objDataSet, "ENV_GUIA");
            return objDataSet;
        }

    }
}
