/*
 * Reads shipping guides from the ENV_GUIA table for search screens and returns them as a DataSet
 * whose table is named ENV_GUIA, as a single DataTable, or as a DataView. Each method gets its own
 * connection through BDAcceso.GetConnectionPVentas, builds one command and fills a new DataSet, so
 * calls share no state and can run in any order. Most searches call a stored procedure and add a
 * parameter only when its argument differs from a "no filter" value, which is an empty string, -1
 * for states, or 0 or a negative number for codes. The other queries build SELECT text with named
 * parameters, and the bulk lookup first splits a comma-separated text into one parameter per
 * guide.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Clases.Envios.Estados;

namespace BRIDEVEL.Clases.Envios
{
    /// <summary>
    /// Clase para el manejo de la guía
    /// </summary>
    public partial class Guia
    {

        /// <summary>
        /// Devuelve las guias de acuerdo con a los datos suministrados
        /// </summary>
        public static DataSet TraerGuiasBusquedaSinGuion(string strRegional_p, string strOficinaSeleccionada_p, string strConsecutivo_p, string strPaisDestino_p, string strCiudadDestino_p, int intEstado_p, string strFecha_p, string strApellidos_p, string strNombre_p, string strTelefonoCliente_p, string strPaisOrigen_p, string strCollect, string strNombreDestinatario_p, string strApellidoDestinatario_p, string strDireccionDestinatario_p, int intCodigoCliente_p, string strIdentificacionDestinatario_p, string strPedido_p, int intProducto_p, int intTipoEnvio_p, int intTipoEmbolsado_p, int intSuite_p)
        {
            // Searches guides through the ENV_GETGUIASNOPAIS procedure, with every argument acting
            // as an optional filter; a parameter left out of the command is left to the
            // procedure's own handling. An empty string, -1 for the state, and 0 for the client,
            // product, shipment type and bagging type mean "no filter", while the suite is sent
            // only when it is greater than zero.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("ENV_GETGUIASNOPAIS", objConnection);
            objCommand.CommandType = CommandType.StoredProcedure;

            if (strConsecutivo_p != String.Empty)
            {
                // The consecutive is sent as given, up to 56 characters. For input parameters with
                // a declared size, a longer value is cut to that size before it is sent.
                SqlParameter objParameterConGui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 56);
                objParameterConGui.Value = strConsecutivo_p;
                objCommand.Parameters.Add(objParameterConGui);
            }
            // Regional and office codes are declared five and six characters wide.
            if (strRegional_p != String.Empty)
            {
                SqlParameter objParameterCodReg = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
                objParameterCodReg.Value = strRegional_p;
                objCommand.Parameters.Add(objParameterCodReg);
            }
            if (strOficinaSeleccionada_p != String.Empty)
            {
                SqlParameter objParameterCodOfi = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParameterCodOfi.Value = strOficinaSeleccionada_p;
                objCommand.Parameters.Add(objParameterCodOfi);
            }
            if (strPaisDestino_p != String.Empty)
            {
                // Destination country, origin country and destination city are each declared three
                // characters wide.
                SqlParameter objParameterCodPaiDes = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                objParameterCodPaiDes.Value = strPaisDestino_p;
                objCommand.Parameters.Add(objParameterCodPaiDes);
            }
            if (strPaisOrigen_p != String.Empty)
            {
                // The origin country goes in @CODPAI. The local name repeats the one in the
                // destination block, but this is a separate parameter object.
                SqlParameter objParameterCodPaiDes = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
                objParameterCodPaiDes.Value = strPaisOrigen_p;
                objCommand.Parameters.Add(objParameterCodPaiDes);
            }
            if (strCiudadDestino_p != String.Empty)
            {
                SqlParameter objParameterCodCiuDes = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
                objParameterCodCiuDes.Value = strCiudadDestino_p;
                objCommand.Parameters.Add(objParameterCodCiuDes);
            }
            // -1 is the "any state" value, so a state code of 0 is still a real filter.
            if (intEstado_p != -1)
            {
                SqlParameter objParameterCodEst = new SqlParameter("@CODEST", SqlDbType.Int);
                objParameterCodEst.Value = intEstado_p;
                objCommand.Parameters.Add(objParameterCodEst);
            }
            if (strFecha_p != String.Empty)
            {
                // The date travels as text in a SmallDateTime parameter. It is converted when the
                // command runs, so it must parse as a date or execution fails.
                SqlParameter objParameterFecRegGui = new SqlParameter("@FECREGGUI", SqlDbType.SmallDateTime);
                objParameterFecRegGui.Value = strFecha_p;
                objCommand.Parameters.Add(objParameterFecRegGui);
            }
            // Sender surname, first name and phone are each sent as up to 50 characters, and the
            // procedure decides how they are matched.
            if (strApellidos_p != String.Empty)
            {
                SqlParameter objParameterApeCli = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
                objParameterApeCli.Value = strApellidos_p;
                objCommand.Parameters.Add(objParameterApeCli);
            }
            if (strNombre_p != String.Empty)
            {
                SqlParameter objParameterNomCli = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
                objParameterNomCli.Value = strNombre_p;
                objCommand.Parameters.Add(objParameterNomCli);
            }
            if (strTelefonoCliente_p != String.Empty)
            {
                SqlParameter objParameterTelCli = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
                objParameterTelCli.Value = strTelefonoCliente_p;
                objCommand.Parameters.Add(objParameterTelCli);
            }
            // Recipient surname and first name use the same 50-character limit, and the address
            // below allows 100.
            if (strApellidoDestinatario_p != String.Empty)
            {
                SqlParameter objParameterApeDes = new SqlParameter("@APEDES", SqlDbType.VarChar, 50);
                objParameterApeDes.Value = strApellidoDestinatario_p;
                objCommand.Parameters.Add(objParameterApeDes);
            }
            if (strNombreDestinatario_p != String.Empty)
            {
                SqlParameter objParameterNomDes = new SqlParameter("@NOMDES", SqlDbType.VarChar, 50);
                objParameterNomDes.Value = strNombreDestinatario_p;
                objCommand.Parameters.Add(objParameterNomDes);
            }
            if (strDireccionDestinatario_p != String.Empty)
            {
                SqlParameter objParameterDirDes = new SqlParameter("@DIRDES", SqlDbType.VarChar, 100);
                objParameterDirDes.Value = strDireccionDestinatario_p;
                objCommand.Parameters.Add(objParameterDirDes);
            }
            // 0 means "any client", so a client code of 0 can't be searched for through this
            // method.
            if (intCodigoCliente_p != 0)
            {
                SqlParameter objParameterCodCli = new SqlParameter("@CODCLI", SqlDbType.Int);
                objParameterCodCli.Value = intCodigoCliente_p;
                objCommand.Parameters.Add(objParameterCodCli);
            }
            if (strCollect != String.Empty && strCollect != "Todos")
            {
                string strIndCollect;
                if (strCollect == "true")
                {
                    strIndCollect = "true";
                }
                else
                {
                    strIndCollect = "false";
                }
                // The bit parameter receives the strings "true" or "false", which become 1 and 0
                // when the command runs.
                SqlParameter objParameterIndCollect = new SqlParameter("@INDCOLLECT", SqlDbType.Bit);
                objParameterIndCollect.Value = strIndCollect;
                objCommand.Parameters.Add(objParameterIndCollect);
            }
            // Recipient identification and order number are each sent as up to 20 characters.
            if (strIdentificacionDestinatario_p != String.Empty)
            {
                SqlParameter objParameterIdeDes = new SqlParameter("@IDEDES", SqlDbType.VarChar, 20);
                objParameterIdeDes.Value = strIdentificacionDestinatario_p;
                objCommand.Parameters.Add(objParameterIdeDes);
            }
            if (strPedido_p != String.Empty)
            {
                SqlParameter objParameterPedido1 = new SqlParameter("@PEDIDO1", SqlDbType.VarChar, 20);
                objParameterPedido1.Value = strPedido_p;
                objCommand.Parameters.Add(objParameterPedido1);
            }
            // Product, shipment type and bagging type share one rule: 0 means no filter.
            if (intProducto_p != 0)
            {
                SqlParameter objParameterCodPrd = new SqlParameter("@CODPRD", SqlDbType.Int);
                objParameterCodPrd.Value = intProducto_p;
                objCommand.Parameters.Add(objParameterCodPrd);
            }
            if (intTipoEnvio_p != 0)
            {
                SqlParameter objParameterCodTipEnv = new SqlParameter("@CODTIPENV", SqlDbType.Int);
                objParameterCodTipEnv.Value = intTipoEnvio_p;
                objCommand.Parameters.Add(objParameterCodTipEnv);
            }
            if (intTipoEmbolsado_p != 0)
            {
                SqlParameter objParameterCodTipEmb = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
                objParameterCodTipEmb.Value = intTipoEmbolsado_p;
                objCommand.Parameters.Add(objParameterCodTipEmb);
            }
            // The suite is sent as @CLIEXT, and zero or negative values leave it out.
            if (intSuite_p > 0)
            {
                SqlParameter objParameterSuite = new SqlParameter("@CLIEXT", SqlDbType.Int);
                objParameterSuite.Value = intSuite_p;
                objCommand.Parameters.Add(objParameterSuite);
            }

            // Fill opens the connection if it is closed and returns it to its earlier state
            // afterward. The first result set becomes the table named ENV_GUIA.
            SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand);
            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "ENV_GUIA");
            return objDataSet;
        }

        /// <summary>
        /// Devuelve las guias de acuerdo con los datos suministrados
        /// </summary>
        public static DataSet TraerGuiasBusquedaRango(string strRegional_p, string strOficinaSeleccionada_p, string strConsecutivo_p, string strPaisDestino_p, string strCiudadDestino_p, int intEstado_p, string strFecha_p, string strFechaFinal_p, string strApellidos_p, string strNombre_p, string strTelefonoCliente_p, string strPaisOrigen_p, string strCollect)
        {
            // Builds the SELECT text here instead of calling a procedure, adding one condition per
            // non-empty argument. The two dates are independent bounds, so either one alone is
            // enough to filter.
            string strSQLBase = "";
            string strSQLAdicionales = "";

            // CONSEC joins office and consecutive with no separator. Office "OF01" and consecutive
            // "123" give "OF01123", which is the form a consecutive search must use.
            strSQLBase = "SELECT CODOFI, CONGUI, (CODOFI + CONGUI) CONSEC, (APECLI+ ' ' + NOMCLI) AS NOMREM, NOMEST, FECREGGUI, VALPAG";
            strSQLBase = strSQLBase + " FROM ENV_GUIA";

            //Buscar por Consecutivo
            if (strConsecutivo_p != "")
            {
                // Each block below starts the clause with WHERE if it is still empty and otherwise
                // appends AND. The conditions therefore keep the order of these blocks, and the
                // clause is valid for any subset of filters.
                strSQLAdicionales = "WHERE (CODOFI+CONGUI) = @CONSEC";
            }

            if (strRegional_p != "")
            {
                if (strSQLAdicionales != "")
                {
                    strSQLAdicionales = strSQLAdicionales + " AND CODREG = @CODREG";
                }
                else
                {
                    strSQLAdicionales = "WHERE CODREG = @CODREG";
                }
            }

            if (strOficinaSeleccionada_p != "")
            {
                if (strSQLAdicionales != "")
                {
                    strSQLAdicionales = strSQLAdicionales + " AND CODOFI = @CODOFI";
                }
                else
                {
                    strSQLAdicionales = "WHERE CODOFI = @CODOFI";
                }
            }

            if (strPaisDestino_p != "")
            {
                if (strSQLAdicionales != "")
                {
                    strSQLAdicionales = strSQLAdicionales + " AND CODPAIDES = @CODPAIDES";
                }
                else
                {
                    strSQLAdicionales = "WHERE CODPAIDES = @CODPAIDES";
                }
            }

            if (strPaisOrigen_p != "")
            {
                if (strSQLAdicionales != "")
                {
                    strSQLAdicionales = strSQLAdicionales + " AND CODPAI = @CODPAI";
                }
                else
                {
                    strSQLAdicionales = "WHERE CODPAI = @CODPAI";
                }
            }

            if (strCiudadDestino_p != "")
            {
                if (strSQLAdicionales != "")
                {
                    strSQLAdicionales = strSQLAdicionales + " AND CODCIUDES = @CODCIUDES";
                }
                else
                {
                    strSQLAdicionales = "WHERE CODCIUDES = @CODCIUDES";
                }
            }
            if (intEstado_p != -1)
            {
                if (strSQLAdicionales != "")
                {
                    // The state is written into the text as an integer literal rather than as a
                    // parameter. -1 skips it, as in the procedure-based search.
                    strSQLAdicionales = strSQLAdicionales + " AND CODEST = " + intEstado_p.ToString();
                }
                else
                {
                    strSQLAdicionales = "WHERE CODEST = " + intEstado_p.ToString();
                }
            }
            if (strApellidos_p != "")
            {
                if (strSQLAdicionales != "")
                {
                    // Surname and first name match as substrings, so "ez" finds any surname
                    // containing those letters. Percent and underscore characters inside the value
                    // still act as LIKE wildcards.
                    strSQLAdicionales = strSQLAdicionales + " AND APECLI LIKE '%' + @APECLI + '%'";
                }
                else
                {
                    strSQLAdicionales = "WHERE APECLI LIKE '%' + @APECLI + '%'";
                }
            }
            if (strNombre_p != "")
            {
                if (strSQLAdicionales != "")
                {
                    strSQLAdicionales = strSQLAdicionales + " AND NOMCLI LIKE '%' + @NOMCLI + '%'";
                }
                else
                {
                    strSQLAdicionales = "WHERE NOMCLI LIKE '%' + @NOMCLI + '%'";
                }
            }
            if (strTelefonoCliente_p != "")
            {
                if (strSQLAdicionales != "")
                {
                    // The phone must match exactly, unlike the names.
                    strSQLAdicionales = strSQLAdicionales + " AND TELCLI = @TELCLI";
                }
                else
                {
                    strSQLAdicionales = "WHERE TELCLI = @TELCLI";
                }
            }

            if (strFecha_p != "")
            {
                if (strSQLAdicionales != "")
                {
                    // Both date bounds are inclusive. Comparing FECREGGUI with a text parameter
                    // leaves the date conversion to the server.
                    strSQLAdicionales = strSQLAdicionales + " AND FECREGGUI >= @FECREGGUIINICIAL";
                }
                else
                {
                    strSQLAdicionales = "WHERE FECREGGUI >= @FECREGGUIINICIAL";
                }
            }

            if (strFechaFinal_p != "")
            {
                if (strSQLAdicionales != "")
                {
                    strSQLAdicionales = strSQLAdicionales + " AND FECREGGUI <= @FECREGGUIFINAL";
                }
                else
                {
                    strSQLAdicionales = "WHERE FECREGGUI <= @FECREGGUIFINAL";
                }
            }

            if (strCollect != "")
            {
                string strIndCollect;
                // "true" filters on INDCOLLECT = 1 and any other non-empty value filters on 0. The
                // digit is written straight into the text.
                if (strCollect == "true")
                {
                    strIndCollect = "1";
                }
                else
                {
                    strIndCollect = "0";
                }
                if (strSQLAdicionales != "")
                {
                    strSQLAdicionales = strSQLAdicionales + " AND INDCOLLECT = " + strIndCollect;
                }
                else
                {
                    strSQLAdicionales = "WHERE INDCOLLECT = " + strIndCollect;
                }
            }

            // With no filter at all, the query returns every row of ENV_GUIA.
            if (strSQLAdicionales != "")
            {
                strSQLBase = strSQLBase + " " + strSQLAdicionales;
            }

            // The connection is requested only after the text is complete.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConnection = objBDAcceso.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand(strSQLBase, objConnection);
            objCommand.CommandType = CommandType.Text;
            // Every parameter is added whether or not the text uses it, and null is replaced by an
            // empty string so each one carries a value. Parameters the text doesn't reference
            // don't change the result.
            objCommand.Parameters.AddWithValue("@CONSEC", strConsecutivo_p ?? String.Empty);
            objCommand.Parameters.AddWithValue("@CODREG", strRegional_p ?? String.Empty);
            objCommand.Parameters.AddWithValue("@CODOFI", strOficinaSeleccionada_p ?? String.Empty);
            objCommand.Parameters.AddWithValue("@CODPAIDES", strPaisDestino_p ?? String.Empty);
            objCommand.Parameters.AddWithValue("@CODPAI", strPaisOrigen_p ?? String.Empty);
            objCommand.Parameters.AddWithValue("@CODCIUDES", strCiudadDestino_p ?? String.Empty);
            objCommand.Parameters.AddWithValue("@APECLI", strApellidos_p ?? String.Empty);
            objCommand.Parameters.AddWithValue("@NOMCLI", strNombre_p ?? String.Empty);
            objCommand.Parameters.AddWithValue("@TELCLI", strTelefonoCliente_p ?? String.Empty);
            objCommand.Parameters.AddWithValue("@FECREGGUIINICIAL", strFecha_p ?? String.Empty);
            objCommand.Parameters.AddWithValue("@FECREGGUIFINAL", strFechaFinal_p ?? String.Empty);

            SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand);
            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "ENV_GUIA");
            return objDataSet;
        }

        /// <summary>
        /// Devuelve los datos de la guía consultada
        /// </summary>
        public static DataTable TraerGuiaConsecutivo(string strConsecutivo_p)
        {
            // Looks up one guide by office and consecutive joined without a separator, for example
            // "OF01123". It also returns the state code and gives back the ENV_GUIA table itself,
            // which has no rows when nothing matches.
            try
            {
                string strSQLBase = "";
                string strSQLAdicionales = "";

                // The displayed CONSEC puts a hyphen between the parts ("OF01-123"), while the
                // WHERE compares the joined form without it. Callers therefore pass the key
                // without the hyphen.
                strSQLBase = "SELECT CODOFI, CONGUI, (CODOFI + '-' +CONGUI) CONSEC, (APECLI+ ' ' + NOMCLI) AS NOMREM, NOMEST, FECREGGUI, VALPAG, CODEST";
                strSQLBase = strSQLBase + " FROM ENV_GUIA";

                //Buscar por Consecutivo
                strSQLAdicionales = "WHERE (CODOFI+CONGUI) = @CONSEC";

                if (strSQLAdicionales != "")
                {
                    strSQLBase = strSQLBase + " " + strSQLAdicionales;
                }

                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objConnection = objBDAcceso.GetConnectionPVentas();

                SqlCommand objCommand = new SqlCommand(strSQLBase, objConnection);
                objCommand.CommandType = CommandType.Text;
                // null becomes an empty string so the parameter always has a value.
                objCommand.Parameters.AddWithValue("@CONSEC", strConsecutivo_p ?? String.Empty);

                SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand);
                DataSet objDataSet = new DataSet();
                objAdapter.Fill(objDataSet, "ENV_GUIA");
                // Tables[0] is the ENV_GUIA table just filled, because the DataSet is new and
                // holds nothing else.
                return objDataSet.Tables[0];
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static DataSet TraerGuiasCargueMasivo(string strGuias_p)
        {
            List<string> lstGuias = SepararGuias(strGuias_p);
            List<string> lstNombresParametros = new List<string>();
            // Names come from the index, so the input "'OF01123','OF01124'" yields the list
            // "@GUIA0, @GUIA1".
            for (int i = 0; i < lstGuias.Count; i++)
            {
                lstNombresParametros.Add("@GUIA" + i.ToString());
            }
            // With no guides the list becomes NULL. IN (NULL) matches no row, so the result is an
            // empty table rather than a syntax error from an empty IN.
            string strListaParametros = lstNombresParametros.Count > 0 ? String.Join(", ", lstNombresParametros) : "NULL";

            // The inner join on destination country and city drops any guide whose pair has no row
            // in GEN_CIUDADES. Listing a guide twice does not return it twice, because IN matches
            // each row once.
            string strSQLBase = "" +
                        "SELECT	" +
                        "	CODOFI, " +
                        "	CONGUI, " +
                        "	IDEDES, " +
                        "	(NOMDES + ' ' + APEDES) AS DESTINATARIO, " +
                        "	DIRDES, " +
                        "	GEN_CIUDADES.NOMCIU, " +
                        "	TELDES, " +
                        "	PEDIDO1," +
                        "   DESCON " +
                        "FROM " +
                        "	ENV_GUIA " +
                        "   INNER JOIN GEN_CIUDADES ON " +
                        "	ENV_GUIA.CODPAIDES = GEN_CIUDADES.CODPAI AND ENV_GUIA.CODCIUDES = GEN_CIUDADES.CODCIU " +
                        "WHERE " +
                        "	(CODOFI + CONGUI) IN (" + strListaParametros + ")";

            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConnection = objBDAcceso.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand(strSQLBase, objConnection);
            objCommand.CommandType = CommandType.Text;
            // Parameter i is paired with value i from two lists built in the same order and
            // length. The VarChar parameters have no declared size, so each size follows its
            // value. SQL Server accepts at most 2100 parameters per request, which bounds how many
            // guides one call can take.
            for (int i = 0; i < lstGuias.Count; i++)
            {
                SqlParameter objParameterGuia = new SqlParameter(lstNombresParametros[i], SqlDbType.VarChar);
                objParameterGuia.Value = lstGuias[i];
                objCommand.Parameters.Add(objParameterGuia);
            }

            // Guides that are not found are simply absent from the result, with no marker for
            // them.
            SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand);
            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "ENV_GUIA");
            return objDataSet;
        }

        /// <summary>
        /// Splits the bulk text on commas and trims each item. It removes one pair of surrounding
        /// single quotes, turns doubled quotes inside into single ones, and drops items that end up
        /// empty. For example " 'AB''C' , ,X" gives "AB'C" and "X", and null input gives an empty
        /// list.
        /// </summary>
        private static List<string> SepararGuias(string strGuias_p)
        {
            List<string> lstGuias = new List<string>();
            // A null text counts as empty. Splitting an empty string yields one empty item, which
            // the emptiness check below drops.
            foreach (string strItem in (strGuias_p ?? String.Empty).Split(','))
            {
                string strGuia = strItem.Trim();
                // The length check keeps a lone "'" from being stripped, so it stays as a
                // one-character guide, while "''" becomes empty and is dropped.
                if (strGuia.Length >= 2 && strGuia.StartsWith("'") && strGuia.EndsWith("'"))
                {
                    // Only the outer pair of quotes is removed, so "'A'B'" becomes "A'B".
                    strGuia = strGuia.Substring(1, strGuia.Length - 2).Replace("''", "'");
                }
                if (strGuia != String.Empty)
                {
                    lstGuias.Add(strGuia);
                }
            }
            return lstGuias;
        }

        /// <summary>
        /// Devuelve las guias de acuerdo con los datos suministrados
        /// </summary>
        public static DataSet TraerGuiasEnvio(string strOficinaSeleccionada_p, string strConsecutivo_p, string strFechaInicial_p, string strFechaFinal_p, string strApellidos_p, string strNombre_p)
        {
            // Searches guides through ENV_GETGUIASENVIO with optional consecutive, office, date
            // range and sender names. TraerGuiasBonos and TraerGuiasEnvioNoAnuladas send the same
            // parameters to other procedures.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("ENV_GETGUIASENVIO", objConnection);
            objCommand.CommandType = CommandType.StoredProcedure;

            // The consecutive alone is sent as @CONGUI, up to 56 characters, and the office goes
            // in its own parameter.
            if (strConsecutivo_p != String.Empty)
            {
                SqlParameter objParameterConGui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 56);
                objParameterConGui.Value = strConsecutivo_p;
                objCommand.Parameters.Add(objParameterConGui);
            }
            if (strOficinaSeleccionada_p != String.Empty)
            {
                SqlParameter objParameterOficinaSeleccionada = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParameterOficinaSeleccionada.Value = strOficinaSeleccionada_p;
                objCommand.Parameters.Add(objParameterOficinaSeleccionada);
            }
            // Dates are sent only as a pair, so if either bound is empty neither is added and a
            // single date does not filter. They travel as text of at most ten characters, and a
            // longer value is cut to ten.
            if (strFechaInicial_p != String.Empty && strFechaFinal_p != String.Empty)
            {
                SqlParameter objParameterFecRegGuiInicial = new SqlParameter("@FECREGGUIINICIAL", SqlDbType.VarChar, 10);
                objParameterFecRegGuiInicial.Value = strFechaInicial_p;
                objCommand.Parameters.Add(objParameterFecRegGuiInicial);

                SqlParameter objParameterFecRegGuiFinal = new SqlParameter("@FECREGGUIFINAL", SqlDbType.VarChar, 10);
                objParameterFecRegGuiFinal.Value = strFechaFinal_p;
                objCommand.Parameters.Add(objParameterFecRegGuiFinal);
            }
            // Sender names are passed to the procedure as given, up to 50 characters.
            if (strApellidos_p != String.Empty)
            {
                SqlParameter objParameterApeCli = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
                objParameterApeCli.Value = strApellidos_p;
                objCommand.Parameters.Add(objParameterApeCli);
            }
            if (strNombre_p != String.Empty)
            {
                SqlParameter objParameterNomCli = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
                objParameterNomCli.Value = strNombre_p;
                objCommand.Parameters.Add(objParameterNomCli);
            }

            SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand);
            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "ENV_GUIA");
            return objDataSet;
        }

        /// <summary>
        /// Devuelve las guias de acuerdo con los datos suministrados
        /// </summary>
        public static DataSet TraerGuiasBonos(string strOficinaSeleccionada_p, string strConsecutivo_p, string strFechaInicial_p, string strFechaFinal_p, string strApellidos_p, string strNombre_p)
        {
            // Same parameter rules as TraerGuiasEnvio, sent to ENV_GETGUIASBONOSREGISTRADOS.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("ENV_GETGUIASBONOSREGISTRADOS", objConnection);
            objCommand.CommandType = CommandType.StoredProcedure;

            if (strConsecutivo_p != String.Empty)
            {
                SqlParameter objParameterConGui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 56);
                objParameterConGui.Value = strConsecutivo_p;
                objCommand.Parameters.Add(objParameterConGui);
            }
            if (strOficinaSeleccionada_p != String.Empty)
            {
                SqlParameter objParameterOficinaSeleccionada = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParameterOficinaSeleccionada.Value = strOficinaSeleccionada_p;
                objCommand.Parameters.Add(objParameterOficinaSeleccionada);
            }
            // Here too, a start or end date given alone is ignored.
            if (strFechaInicial_p != String.Empty && strFechaFinal_p != String.Empty)
            {
                SqlParameter objParameterFecRegGuiInicial = new SqlParameter("@FECREGGUIINICIAL", SqlDbType.VarChar, 10);
                objParameterFecRegGuiInicial.Value = strFechaInicial_p;
                objCommand.Parameters.Add(objParameterFecRegGuiInicial);

                SqlParameter objParameterFecRegGuiFinal = new SqlParameter("@FECREGGUIFINAL", SqlDbType.VarChar, 10);
                objParameterFecRegGuiFinal.Value = strFechaFinal_p;
                objCommand.Parameters.Add(objParameterFecRegGuiFinal);
            }
            if (strApellidos_p != String.Empty)
            {
                SqlParameter objParameterApeCli = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
                objParameterApeCli.Value = strApellidos_p;
                objCommand.Parameters.Add(objParameterApeCli);
            }
            if (strNombre_p != String.Empty)
            {
                SqlParameter objParameterNomCli = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
                objParameterNomCli.Value = strNombre_p;
                objCommand.Parameters.Add(objParameterNomCli);
            }

            SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand);
            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "ENV_GUIA");
            return objDataSet;
        }

        /// <summary>
        /// Searches through ENV_GETGUIASDESTINO and filters the state in memory rather than in the
        /// procedure. The whole result is loaded and the returned DataView hides rows by CODEST.
        /// Rows outside the filter stay in the underlying table, so a caller that clears RowFilter
        /// sees them.
        /// </summary>
        public static DataView TraerGuiasDestino(string strOficinaSeleccionada_p,
       string strConsecutivo_p, string strFechaInicial_p, string strFechaFinal_p,
       string strApellidos_p, string strNombre_p, int intEstado_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("ENV_GETGUIASDESTINO", objConnection);
            objCommand.CommandType = CommandType.StoredProcedure;

            // The state argument is not sent to the procedure; it is applied afterward through the
            // view's filter.
            if (strConsecutivo_p != String.Empty)
            {
                SqlParameter objParameterConGui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 56);
                objParameterConGui.Value = strConsecutivo_p;
                objCommand.Parameters.Add(objParameterConGui);
            }
            if (strOficinaSeleccionada_p != String.Empty)
            {
                SqlParameter objParameterOficinaSeleccionada = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParameterOficinaSeleccionada.Value = strOficinaSeleccionada_p;
                objCommand.Parameters.Add(objParameterOficinaSeleccionada);
            }
            // The dates filter only when both are given.
            if (strFechaInicial_p != String.Empty && strFechaFinal_p != String.Empty)
            {
                SqlParameter objParameterFecRegGuiInicial = new SqlParameter("@FECREGGUIINICIAL", SqlDbType.VarChar, 10);
                objParameterFecRegGuiInicial.Value = strFechaInicial_p;
                objCommand.Parameters.Add(objParameterFecRegGuiInicial);

                SqlParameter objParameterFecRegGuiFinal = new SqlParameter("@FECREGGUIFINAL", SqlDbType.VarChar, 10);
                objParameterFecRegGuiFinal.Value = strFechaFinal_p;
                objCommand.Parameters.Add(objParameterFecRegGuiFinal);
            }
            if (strApellidos_p != String.Empty)
            {
                SqlParameter objParameterApeCli = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
                objParameterApeCli.Value = strApellidos_p;
                objCommand.Parameters.Add(objParameterApeCli);
            }
            if (strNombre_p != String.Empty)
            {
                SqlParameter objParameterNomCli = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
                objParameterNomCli.Value = strNombre_p;
                objCommand.Parameters.Add(objParameterNomCli);
            }

            SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand);
            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "ENV_GUIA");
            // The view belongs to the table filled by this call, so its filter affects no other
            // call.
            DataView viewData = objDataSet.Tables[0].DefaultView;

            string strFilter;
            strFilter = string.Empty;

            // A specific state shows only that state. -1 shows every state from the initial
            // destination state upward, so if that state's code were 7 the filter would read
            // "CODEST >= 7".
            if (intEstado_p != -1)
            {
                strFilter = strFilter + "CODEST = " + intEstado_p.ToString();
            }
            else
            {
                strFilter = strFilter + "CODEST >= " + EstadoGuia.EstadoInicialDestino().Codigo.ToString();
            }

            viewData.RowFilter = strFilter;
            return viewData;
        }

		/// <summary>
		/// Devuelve las guias de acuerdo con los datos suministrados
		/// </summary>
		public static DataView TraerGuiasDestino(string strConsecutivo_p, string strOficinaSeleccionada_p,
        string strRegionalSeleccionada_p, string strFechaInicial_p, string strFechaFinal_p, int intCliente_p)
		{
			// Uses the same procedure with different filters. Regional and client are added, names
			// and state are not, and the DataView comes back unfiltered.
			BDAcceso objBDAcceso = new BDAcceso();
			SqlConnection objConnection = objBDAcceso.GetConnectionPVentas();
			SqlCommand objCommand = new SqlCommand("ENV_GETGUIASDESTINO", objConnection);
			objCommand.CommandType = CommandType.StoredProcedure;

            // The consecutive comes first in this overload, while the other overload takes the
            // office first.
            if (strConsecutivo_p != String.Empty)
            {
                SqlParameter objParameterConGui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 56);
                objParameterConGui.Value = strConsecutivo_p;
                objCommand.Parameters.Add(objParameterConGui);
            }
			if (strOficinaSeleccionada_p != String.Empty)
			{
				SqlParameter objParameterOficinaSeleccionada = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
				objParameterOficinaSeleccionada.Value = strOficinaSeleccionada_p;
				objCommand.Parameters.Add(objParameterOficinaSeleccionada);
			}

            // The regional is sent only by this overload, up to five characters.
            if (strRegionalSeleccionada_p != String.Empty)
            {
                SqlParameter objParameterCodReg = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
                objParameterCodReg.Value = strRegionalSeleccionada_p;
                objCommand.Parameters.Add(objParameterCodReg);
            }

			if (strFechaInicial_p != String.Empty && strFechaFinal_p != String.Empty)
			{
				SqlParameter objParameterFecRegGuiInicial = new SqlParameter("@FECREGGUIINICIAL", SqlDbType.VarChar, 10);
				objParameterFecRegGuiInicial.Value = strFechaInicial_p;
				objCommand.Parameters.Add(objParameterFecRegGuiInicial);

				SqlParameter objParameterFecRegGuiFinal = new SqlParameter("@FECREGGUIFINAL", SqlDbType.VarChar, 10);
				objParameterFecRegGuiFinal.Value = strFechaFinal_p;
				objCommand.Parameters.Add(objParameterFecRegGuiFinal);
			}
            // Only a negative client code omits the filter. Unlike the other searches, 0 is sent
            // as a real client code.
            if (intCliente_p >= 0)
            {
                SqlParameter objParameterCodCli = new SqlParameter("@CODCLI", SqlDbType.Int);
                objParameterCodCli.Value = intCliente_p;
                objCommand.Parameters.Add(objParameterCodCli);
            }

			// Returns the default view of the first table with no row filter applied.
			SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand);
			DataSet objDataSet = new DataSet();
			objAdapter.Fill(objDataSet, "ENV_GUIA");
			return objDataSet.Tables[0].DefaultView;
		}

        /// <summary>
        /// Devuelve las guias de acuerdo con los datos suministrados
        /// </summary>
        public static DataSet TraerGuiasEnvioNoAnuladas(string strOficinaSeleccionada_p, string strConsecutivo_p, string strFechaInicial_p, string strFechaFinal_p, string strApellidos_p, string strNombre_p)
        {
            // Same parameters as TraerGuiasEnvio, sent to ENV_GETGUIASENVIONOANULADAS.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("ENV_GETGUIASENVIONOANULADAS", objConnection);
            objCommand.CommandType = CommandType.StoredProcedure;

            if (strConsecutivo_p != String.Empty)
            {
                SqlParameter objParameterConGui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 56);
                objParameterConGui.Value = strConsecutivo_p;
                objCommand.Parameters.Add(objParameterConGui);
            }
            if (strOficinaSeleccionada_p != String.Empty)
            {
                SqlParameter objParameterOficinaSeleccionada = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParameterOficinaSeleccionada.Value = strOficinaSeleccionada_p;
                objCommand.Parameters.Add(objParameterOficinaSeleccionada);
            }
            // As in the other guide searches, start and end dates are sent only together.
            if (strFechaInicial_p != String.Empty && strFechaFinal_p != String.Empty)
            {
                SqlParameter objParameterFecRegGuiInicial = new SqlParameter("@FECREGGUIINICIAL", SqlDbType.VarChar, 10);
                objParameterFecRegGuiInicial.Value = strFechaInicial_p;
                objCommand.Parameters.Add(objParameterFecRegGuiInicial);

                SqlParameter objParameterFecRegGuiFinal = new SqlParameter("@FECREGGUIFINAL", SqlDbType.VarChar, 10);
                objParameterFecRegGuiFinal.Value = strFechaFinal_p;
                objCommand.Parameters.Add(objParameterFecRegGuiFinal);
            }
            if (strApellidos_p != String.Empty)
            {
                SqlParameter objParameterApeCli = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
                objParameterApeCli.Value = strApellidos_p;
                objCommand.Parameters.Add(objParameterApeCli);
            }
            if (strNombre_p != String.Empty)
            {
                SqlParameter objParameterNomCli = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
                objParameterNomCli.Value = strNombre_p;
                objCommand.Parameters.Add(objParameterNomCli);
            }

            // The caller receives the DataSet with the rows in the table named ENV_GUIA.
            SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand);
            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "ENV_GUIA");
            return objDataSet;
        }
    }
}
