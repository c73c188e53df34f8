/*
 * Runs searches over shipping guides (rows of ENV_GUIA) on the connection returned by
 * BDAcceso.GetConnectionPVentas and returns the rows as a DataSet, DataTable or DataView. Each
 * public method stands alone: it builds its own command and adds a filter only when the argument
 * differs from its "no filter" marker, which is usually an empty string, -1 for the state, or 0 or
 * a negative number for numeric codes. It then fills a table named ENV_GUIA through a
 * SqlDataAdapter. Some methods call stored procedures with optional parameters; others build a
 * SELECT whose WHERE clause grows one condition at a time. The bulk lookup splits its
 * comma-separated input with SepararGuias and gives each piece its own parameter, and no state is
 * kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using BraneTro.Clases.Envios.Estados;

namespace BraneTro.Clases.Envios
{
    public partial class Guia
    {
        #region ----HTTP GET----
        /// <summary>
        /// Trae las guias que cumplan con los filtros de la busquedad que no sean pais destino.
        /// </summary>
        /// <param name="strRegional_p">Regional seleccionada para buscar, Vacio si todas.</param>
        /// <param name="strOficinaSeleccionada_p">Oficina generadora.</param>
        /// <returns>Dataset con las guías que cumplan con los filtros de la búsqueda.</returns>
        public static System.Data.DataSet TraerGuiasBusquedaSinGuion(string strRegional_p,
                                                                     string strOficinaSeleccionada_p,
                                                                     string strConsecutivo_p,
                                                                     string strPaisDestino_p,
                                                                     string strCiudadDestino_p,
                                                                     int intEstado_p,
                                                                     string strFecha_p,
                                                                     string strApellidos_p,
                                                                     string strNombre_p,
                                                                     string strTelefonoCliente_p,
                                                                     string strPaisOrigen_p,
                                                                     string strCollect,
                                                                     string strNombreDestinatario_p,
                                                                     string strApellidoDestinatario_p,
                                                                     string strDireccionDestinatario_p,
                                                                     int intCodigoCliente_p,
                                                                     string strIdentificacionDestinatario_p,
                                                                     string strPedido_p,
                                                                     int intProducto_p,
                                                                     int intTipoEnvio_p,
                                                                     int intTipoEmbolsado_p,
                                                                     int intSuite_p)
        {
            // One variable is reused for every optional parameter below, but each branch creates a
            // new SqlParameter before adding it, so reusing the variable never changes a parameter
            // already in the collection.
            SqlParameter objParameter;

            BDAcceso objConsultaBD = new BDAcceso();
            SqlConnection objSqlConnectionPVentas = objConsultaBD.GetConnectionPVentas();

            // The procedure receives only the parameters added below, so it must declare a default
            // for every parameter that can be left out, or the call fails when that filter is
            // omitted.
            SqlCommand objSqlCommand = new SqlCommand("ENV_GETGUIASNOPAIS", objSqlConnectionPVentas);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            // The consecutive goes into @CONGUI on its own, without the office code. The text
            // queries further down instead compare office code and consecutive joined together.
            if (strConsecutivo_p != string.Empty)
            {
                // Because Size is set, SqlClient truncates longer input values to that length. A
                // 60-character consecutive reaches the procedure as its first 56 characters, and
                // the same applies to the 5-character @CODREG, the 6-character @CODOFI, the
                // 3-character country and city codes and the other sized parameters below.
                objParameter = new SqlParameter("@CONGUI", SqlDbType.VarChar, 56);
                objParameter.Value = strConsecutivo_p;
                objSqlCommand.Parameters.Add(objParameter);
            }
            if (strRegional_p != string.Empty)
            {
                objParameter = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
                objParameter.Value = strRegional_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strOficinaSeleccionada_p != string.Empty)
            {
                objParameter = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParameter.Value = strOficinaSeleccionada_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strPaisDestino_p != string.Empty)
            {
                objParameter = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                objParameter.Value = strPaisDestino_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strPaisOrigen_p != string.Empty)
            {
                objParameter = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
                objParameter.Value = strPaisOrigen_p;
                objSqlCommand.Parameters.Add(objParameter);
            }
            if (strCiudadDestino_p != string.Empty)
            {
                objParameter = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
                objParameter.Value = strCiudadDestino_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            // Only -1 means "any state". 0 and every other value, including other negatives, are
            // sent as a state filter.
            if (intEstado_p != -1)
            {
                objParameter = new SqlParameter("@CODEST", SqlDbType.Int);
                objParameter.Value = intEstado_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strFecha_p != string.Empty)
            {
                // The date arrives as text, and SqlClient converts it to SmallDateTime when the
                // command runs. The text must therefore parse as a date, or the Fill call fails.
                objParameter = new SqlParameter("@FECREGGUI", SqlDbType.SmallDateTime);
                objParameter.Value = strFecha_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strApellidos_p != string.Empty)
            {
                objParameter = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
                objParameter.Value = strApellidos_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strNombre_p != string.Empty)
            {
                objParameter = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
                objParameter.Value = strNombre_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strTelefonoCliente_p != string.Empty)
            {
                objParameter = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
                objParameter.Value = strTelefonoCliente_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strApellidoDestinatario_p != string.Empty)
            {
                objParameter = new SqlParameter("@APEDES", SqlDbType.VarChar, 50);
                objParameter.Value = strApellidoDestinatario_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strNombreDestinatario_p != string.Empty)
            {
                objParameter = new SqlParameter("@NOMDES", SqlDbType.VarChar, 50);
                objParameter.Value = strNombreDestinatario_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strDireccionDestinatario_p != string.Empty)
            {
                objParameter = new SqlParameter("@DIRDES", SqlDbType.VarChar, 100);
                objParameter.Value = strDireccionDestinatario_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            // Numeric codes use 0 as "no filter", so a real code of 0 can't be searched for. The
            // product, shipment type and bagging type filters below follow the same rule.
            if (intCodigoCliente_p != 0)
            {
                objParameter = new SqlParameter("@CODCLI", SqlDbType.Int);
                objParameter.Value = intCodigoCliente_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strCollect != string.Empty && strCollect != "Todos")
            {
                string strCollect2 = "";
                if (strCollect == "true") strCollect2 = "true"; else strCollect2 = "false";

                objParameter = new SqlParameter("@INDCOLLECT", SqlDbType.Bit);
                objParameter.Value = strCollect2;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strIdentificacionDestinatario_p != string.Empty)
            {
                objParameter = new SqlParameter("@IDEDES", SqlDbType.VarChar, 20);
                objParameter.Value = strIdentificacionDestinatario_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strPedido_p != string.Empty)
            {
                // Order numbers longer than 20 characters are cut to 20 by the parameter size,
                // which can turn a longer order number into a different one.
                objParameter = new SqlParameter("@PEDIDO1", SqlDbType.VarChar, 20);
                objParameter.Value = strPedido_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (intProducto_p != 0)
            {
                objParameter = new SqlParameter("@CODPRD", SqlDbType.Int);
                objParameter.Value = intProducto_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (intTipoEnvio_p != 0)
            {
                objParameter = new SqlParameter("@CODTIPENV", SqlDbType.Int);
                objParameter.Value = intTipoEnvio_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (intTipoEmbolsado_p != 0)
            {
                objParameter = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
                objParameter.Value = intTipoEmbolsado_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            // Unlike the other numeric filters, this one is also skipped for negative values; only
            // values above 0 are sent.
            if (intSuite_p > 0)
            {
                objParameter = new SqlParameter("@CLIEXT", SqlDbType.Int);
                objParameter.Value = intSuite_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            // Fill opens the connection if it is closed and puts the procedure's first result set
            // into a table named ENV_GUIA. Any further result sets become extra tables named
            // ENV_GUIA1, ENV_GUIA2 and so on.
            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);

            System.Data.DataSet objDataSet = new System.Data.DataSet();

            objSqlDataAdapter.Fill(objDataSet, "ENV_GUIA");

            return objDataSet;
        }

        /// <summary>
        /// Se encarga de traer todas las guias que cumplan con los filtros aplicados.
        /// </summary>
        /// <param name="strRegional_p">Regional seleccionada, vacio si todas.</param>
        /// <param name="strOficinaSeleccionada_p">Oficina generadora. Vacio todas.</param>
        /// <returns>DataSet con las guías que cumplan todos lols filtros.</returns>
        public static System.Data.DataSet TraerGuiasBusquedaRango(string strRegional_p,
                                                                  string strOficinaSeleccionada_p,
                                                                  string strConsecutivo_p,
                                                                  string strPaisDestino_p,
                                                                  string strCiudadDestino_p,
                                                                  int intEstado_p,
                                                                  string strFecha_p,
                                                                  string strFechaFinal_p,
                                                                  string strApellidos_p,
                                                                  string strNombre_p,
                                                                  string strTelefonoCliente_p,
                                                                  string strPaisOrigen_p,
                                                                  string strCollect)
        {
            // Builds a plain SELECT instead of calling a procedure. strWhere starts empty; the
            // first active filter writes "WHERE ..." and each later one appends " AND ...", so
            // every given condition must hold. With only a regional and a start date given, the
            // text ends as "WHERE CODREG = @CODREG AND FECREGGUI >= @FECHAINICIAL".
            string strSelect = "";
            string strWhere = "";
            List<SqlParameter> lstParametros = new List<SqlParameter>();
            // CONSEC is the office code and the consecutive joined with no separator, the same
            // expression the consecutive filter compares against.
            strSelect = "SELECT CODOFI, CONGUI, (CODOFI + CONGUI) CONSEC, (APECLI+ ' ' + NOMCLI) AS NOMREM, NOMEST, FECREGGUI, VALPAG";
            strSelect += " FROM ENV_GUIA";

            if (strConsecutivo_p != "")
            {
                // The caller must pass the office code and the consecutive already joined: office
                // "01" with guide "123" has to be given as "01123".
                strWhere = "WHERE (CODOFI+CONGUI) = @CONSEC";
                lstParametros.Add(new SqlParameter("@CONSEC", SqlDbType.VarChar) { Value = strConsecutivo_p });
            }

            if (strRegional_p != "")
            {
                // The parameter is added in the same branch that writes its condition, so every
                // name that appears in strWhere has a matching entry in lstParametros.
                if (strWhere != "") strWhere += " AND CODREG = @CODREG"; else strWhere = "WHERE CODREG = @CODREG";
                lstParametros.Add(new SqlParameter("@CODREG", SqlDbType.VarChar) { Value = strRegional_p });
            }

            if (strOficinaSeleccionada_p != "")
            {
                if (strWhere != "") strWhere += " AND CODOFI = @CODOFI"; else strWhere = "WHERE CODOFI = @CODOFI";
                lstParametros.Add(new SqlParameter("@CODOFI", SqlDbType.VarChar) { Value = strOficinaSeleccionada_p });
            }

            if (strPaisDestino_p != "")
            {
                if (strWhere != "") strWhere += " AND CODPAIDES = @CODPAIDES"; else strWhere = "WHERE CODPAIDES = @CODPAIDES";
                lstParametros.Add(new SqlParameter("@CODPAIDES", SqlDbType.VarChar) { Value = strPaisDestino_p });
            }

            if (strPaisOrigen_p != "")
            {
                if (strWhere != "") strWhere += " AND CODPAI = @CODPAI"; else strWhere = "WHERE CODPAI = @CODPAI";
                lstParametros.Add(new SqlParameter("@CODPAI", SqlDbType.VarChar) { Value = strPaisOrigen_p });
            }

            if (strCiudadDestino_p != "")
            {
                if (strWhere != "") strWhere += " AND CODCIUDES = @CODCIUDES"; else strWhere = "WHERE CODCIUDES = @CODCIUDES";
                lstParametros.Add(new SqlParameter("@CODCIUDES", SqlDbType.VarChar) { Value = strCiudadDestino_p });
            }


            // The state is written into the SQL text as a literal, not as a parameter. As an int,
            // its text holds only digits and an optional minus sign. -1 means no state filter.
            if (intEstado_p != -1)
            {
                if (strWhere != "") strWhere += " AND CODEST = " + intEstado_p.ToString(); else strWhere = "WHERE CODEST = " + intEstado_p.ToString();
            }



            if (strApellidos_p != "")
            {
                // The wildcards are joined to the parameter on the server, so this is a substring
                // match: "ez" finds both "Perez" and "Gomez". Percent signs or underscores inside
                // the value still act as LIKE wildcards.
                if (strWhere != "") strWhere += " AND APECLI LIKE '%' + @APECLI + '%'"; else strWhere = "WHERE APECLI LIKE '%' + @APECLI + '%'";
                lstParametros.Add(new SqlParameter("@APECLI", SqlDbType.VarChar) { Value = strApellidos_p });
            }

            if (strNombre_p != "")
            {
                if (strWhere != "") strWhere += " AND NOMCLI LIKE '%' + @NOMCLI + '%'"; else strWhere = "WHERE NOMCLI LIKE '%' + @NOMCLI + '%'";
                lstParametros.Add(new SqlParameter("@NOMCLI", SqlDbType.VarChar) { Value = strNombre_p });
            }

            if (strTelefonoCliente_p != "")
            {
                // The telephone must match exactly, unlike the two name filters above.
                if (strWhere != "") strWhere += " AND TELCLI = @TELCLI"; else strWhere = "WHERE TELCLI = @TELCLI";
                lstParametros.Add(new SqlParameter("@TELCLI", SqlDbType.VarChar) { Value = strTelefonoCliente_p });
            }


            // Both dates are sent as text and compared with FECREGGUI, so SQL Server converts them
            // using its own date-format settings. Each bound is inclusive, and either one can be
            // given alone to get an open-ended range.
            if (strFecha_p != "")
            {
                if (strWhere != "") strWhere += " AND FECREGGUI >= @FECHAINICIAL"; else strWhere = "WHERE FECREGGUI >= @FECHAINICIAL";
                lstParametros.Add(new SqlParameter("@FECHAINICIAL", SqlDbType.VarChar) { Value = strFecha_p });
            }
            if (strFechaFinal_p != "")
            {
                if (strWhere != "") strWhere += " AND FECREGGUI <= @FECHAFINAL"; else strWhere = "WHERE FECREGGUI <= @FECHAFINAL";
                lstParametros.Add(new SqlParameter("@FECHAFINAL", SqlDbType.VarChar) { Value = strFechaFinal_p });
            }
            if (strCollect != "")
            {
                string strCollect2 = "";
                if (strCollect == "true") strCollect2 = "1"; else strCollect2 = "0";

                if (strWhere != "") strWhere += " AND INDCOLLECT = " + strCollect2; else strWhere = "WHERE INDCOLLECT = " + strCollect2;
            }

            // With no filter at all, the query returns every row of ENV_GUIA.
            if (strWhere != "")
                strSelect = strSelect + " " + strWhere;

            // The connection is fetched only after the SQL text is complete. The adapter's Fill
            // opens it if needed and returns it to its earlier state.
            BDAcceso objConsultaBD = new BDAcceso();
            SqlConnection objSqlConnectionPVentas = objConsultaBD.GetConnectionPVentas();

            SqlCommand objSqlCommand = new SqlCommand(strSelect, objSqlConnectionPVentas);
            objSqlCommand.CommandType = CommandType.Text;
            // The state and collect conditions need no entries here because they were written as
            // literals; every other condition has exactly one named parameter in the list.
            objSqlCommand.Parameters.AddRange(lstParametros.ToArray());

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);

            System.Data.DataSet objDataSet = new System.Data.DataSet();

            objSqlDataAdapter.Fill(objDataSet, "ENV_GUIA");

            return objDataSet;
        }

        /// <summary>
        /// Trae la información de una guía, dado su consecutivo
        /// </summary>
        public static System.Data.DataTable TraerGuiaConsecutivo(string strConsecutivo_p)
        {
            // Looks up one guide by office code and consecutive joined without a separator, while
            // the CONSEC column it returns shows them with a hyphen: input "01123" can come back
            // as CONSEC "01-123". Only the first table is returned, and it has zero rows when
            // nothing matches.
            try
            {
                string strSelect = "";
                string strWhere = "";
                strSelect = "SELECT CODOFI, CONGUI, (CODOFI + '-' +CONGUI) CONSEC, (APECLI+ ' ' + NOMCLI) AS NOMREM, NOMEST, FECREGGUI, VALPAG, CODEST";
                strSelect += " FROM ENV_GUIA";

                strWhere = "WHERE (CODOFI+CONGUI) = @CONSEC";

                if (strWhere != "")
                    strSelect = strSelect + " " + strWhere;

                BDAcceso objConsultaBD = new BDAcceso();
                SqlConnection objSqlConnectionPVentas = objConsultaBD.GetConnectionPVentas();

                SqlCommand objSqlCommand = new SqlCommand(strSelect, objSqlConnectionPVentas);
                objSqlCommand.CommandType = CommandType.Text;
                // A null argument is sent as DBNull. With the default ANSI_NULLS setting, a
                // comparison with NULL is never true, so the table comes back empty instead of the
                // call throwing.
                objSqlCommand.Parameters.Add(new SqlParameter("@CONSEC", SqlDbType.VarChar) { Value = (object)strConsecutivo_p ?? DBNull.Value });

                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);

                System.Data.DataSet objDataSet = new System.Data.DataSet();

                objSqlDataAdapter.Fill(objDataSet, "ENV_GUIA");

                return objDataSet.Tables[0];
            }
            catch (Exception)
            {
                throw;
            }
        }


        public static System.Data.DataSet TraerGuiasCargueMasivo(string strGuias_p)
        {
            List<SqlParameter> lstParametros = new List<SqlParameter>();
            List<string> lstNombres = new List<string>();
            foreach (string strGuia in SepararGuias(strGuias_p))
            {
                string strNombre = "@GUIA" + lstParametros.Count.ToString();
                lstNombres.Add(strNombre);
                lstParametros.Add(new SqlParameter(strNombre, SqlDbType.VarChar) { Value = strGuia });
            }

            // The inner join drops any guide whose destination country and city pair has no row in
            // GEN_CIUDADES. The result can therefore be shorter than the list passed in, and the
            // dropped guides are not reported.
            string strSelect = "SELECT	CODOFI, CONGUI, IDEDES, (NOMDES + ' ' + APEDES) AS DESTINATARIO, DIRDES, GEN_CIUDADES.NOMCIU, TELDES, PEDIDO1, DESCON " +
                                 "FROM	ENV_GUIA    " +
                                   "INNER JOIN GEN_CIUDADES ON	ENV_GUIA.CODPAIDES = GEN_CIUDADES.CODPAI " +
                                                          "AND ENV_GUIA.CODCIUDES = GEN_CIUDADES.CODCIU " +
                                 "WHERE	(CODOFI + CONGUI) IN (" + string.Join(", ", lstNombres) + ")";
            

            BDAcceso objConsultaBD = new BDAcceso();
            SqlConnection objSqlConnectionPVentas = objConsultaBD.GetConnectionPVentas();

            SqlCommand objSqlCommand = new SqlCommand(strSelect, objSqlConnectionPVentas);
            objSqlCommand.CommandType = CommandType.Text;
            objSqlCommand.Parameters.AddRange(lstParametros.ToArray());

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);

            System.Data.DataSet objDataSet = new System.Data.DataSet();

            // The DataSet holds the table ENV_GUIA with one row per matched guide and city;
            // callers must compare it with their input to find guides that were not returned.
            objSqlDataAdapter.Fill(objDataSet, "ENV_GUIA");

            return objDataSet;
        }

        /// <summary>
        /// Splits on commas first and strips quotes only afterwards, so a comma inside a quoted
        /// value still splits it. Each piece is trimmed and empty pieces are skipped. A piece
        /// wrapped in single quotes loses them and has its doubled quotes collapsed: " 'A''B' ,
        /// X,," gives ["A'B", "X"]. A null argument makes Split throw a NullReferenceException.
        /// </summary>
        private static List<string> SepararGuias(string strGuias_p)
        {
            List<string> lstGuias = new List<string>();
            foreach (string strItem in strGuias_p.Split(','))
            {
                string strGuia = strItem.Trim();
                if (strGuia.Length == 0) continue;
                // The length check stops a lone "'" from counting as both the opening and the
                // closing quote, so it is kept unchanged as the guide "'". The piece "''" passes
                // the check and becomes an empty string, which is still added even though blank
                // pieces were skipped above.
                if (strGuia.Length >= 2 && strGuia.StartsWith("'") && strGuia.EndsWith("'"))
                    strGuia = strGuia.Substring(1, strGuia.Length - 2).Replace("''", "'");
                lstGuias.Add(strGuia);
            }
            return lstGuias;
        }

        /// <summary>
        /// Trae las guias de envío que cumplen con los filtros aplicados.
        /// </summary>
        /// <param name="strOficinaSeleccionada_p">Oficina generadora, vacio todas.</param>
        public static System.Data.DataSet TraerGuiasEnvio(string strOficinaSeleccionada_p,
                                                          string strConsecutivo_p,
                                                          string strFechaInicial_p,
                                                          string strFechaFinal_p,
                                                          string strApellidos_p,
                                                          string strNombre_p)
        {
            // Uses the same optional-parameter pattern as TraerGuiasBusquedaSinGuion, but calls
            // ENV_GETGUIASENVIO with a smaller set of filters.
            SqlParameter objParameter;

            BDAcceso objConsultaBD = new BDAcceso();
            SqlConnection objSqlConnectionPVentas = objConsultaBD.GetConnectionPVentas();

            SqlCommand objSqlCommand = new SqlCommand("ENV_GETGUIASENVIO", objSqlConnectionPVentas);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            if (strConsecutivo_p != string.Empty)
            {
                objParameter = new SqlParameter("@CONGUI", SqlDbType.VarChar, 56);
                objParameter.Value = strConsecutivo_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strOficinaSeleccionada_p != string.Empty)
            {
                objParameter = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParameter.Value = strOficinaSeleccionada_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            // The date range is sent only when both ends are given. A start date alone or an end
            // date alone is dropped, and the search runs with no date filter. Each date is sized
            // to 10 characters, so longer text, such as a date with a time part, is cut to its
            // first 10 characters.
            if (strFechaInicial_p != string.Empty && strFechaFinal_p != string.Empty)
            {
                objParameter = new SqlParameter("@FECREGGUIINICIAL", SqlDbType.VarChar, 10);
                objParameter.Value = strFechaInicial_p;
                objSqlCommand.Parameters.Add(objParameter);

                objParameter = new SqlParameter("@FECREGGUIFINAL", SqlDbType.VarChar, 10);
                objParameter.Value = strFechaFinal_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strApellidos_p != string.Empty)
            {
                objParameter = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
                objParameter.Value = strApellidos_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strNombre_p != string.Empty)
            {
                objParameter = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
                objParameter.Value = strNombre_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);

            System.Data.DataSet objDataSet = new System.Data.DataSet();

            objSqlDataAdapter.Fill(objDataSet, "ENV_GUIA");

            return objDataSet;
        }

        /// <summary>
        /// Trae las guias que cumplen con los filtros de la busqueda de bonos, para ser mostrados en una variable.
        /// </summary>
        /// <param name="strOficinaSeleccionada_p">oficina generadora, vacio todas.</param>
        public static System.Data.DataSet TraerGuiasBonos(string strOficinaSeleccionada_p,
                                                          string strConsecutivo_p,
                                                          string strFechaInicial_p,
                                                          string strFechaFinal_p,
                                                          string strApellidos_p,
                                                          string strNombre_p)
        {
            // Takes the same filters and follows the same both-dates rule as TraerGuiasEnvio; only
            // the procedure name, ENV_GETGUIASBONOSREGISTRADOS, is different.
            SqlParameter objParameter;

            BDAcceso objConsultaBD = new BDAcceso();
            SqlConnection objSqlConnectionPVentas = objConsultaBD.GetConnectionPVentas();

            SqlCommand objSqlCommand = new SqlCommand("ENV_GETGUIASBONOSREGISTRADOS", objSqlConnectionPVentas);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            if (strConsecutivo_p != string.Empty)
            {
                objParameter = new SqlParameter("@CONGUI", SqlDbType.VarChar, 56);
                objParameter.Value = strConsecutivo_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strOficinaSeleccionada_p != string.Empty)
            {
                objParameter = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParameter.Value = strOficinaSeleccionada_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strFechaInicial_p != string.Empty && strFechaFinal_p != string.Empty)
            {
                objParameter = new SqlParameter("@FECREGGUIINICIAL", SqlDbType.VarChar, 10);
                objParameter.Value = strFechaInicial_p;
                objSqlCommand.Parameters.Add(objParameter);

                objParameter = new SqlParameter("@FECREGGUIFINAL", SqlDbType.VarChar, 10);
                objParameter.Value = strFechaFinal_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strApellidos_p != string.Empty)
            {
                objParameter = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
                objParameter.Value = strApellidos_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strNombre_p != string.Empty)
            {
                objParameter = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
                objParameter.Value = strNombre_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);

            System.Data.DataSet objDataSet = new System.Data.DataSet();

            objSqlDataAdapter.Fill(objDataSet, "ENV_GUIA");

            return objDataSet;
        }

        /// <summary>
        /// Calls ENV_GETGUIASDESTINO with the same optional filters as TraerGuiasEnvio, then
        /// applies the state filter in memory instead of in SQL. The returned DataView is the
        /// table's DefaultView, so its Table still holds every fetched row; only the view hides the
        /// rows outside the state filter.
        /// </summary>
        public static System.Data.DataView TraerGuiasDestino(string strOficinaSeleccionada_p,
                                                             string strConsecutivo_p,
                                                             string strFechaInicial_p,
                                                             string strFechaFinal_p,
                                                             string strApellidos_p,
                                                             string strNombre_p,
                                                             int intEstado_p)
        {
            SqlParameter objParameter;

            BDAcceso objConsultaBD = new BDAcceso();
            SqlConnection objSqlConnectionPVentas = objConsultaBD.GetConnectionPVentas();

            SqlCommand objSqlCommand = new SqlCommand("ENV_GETGUIASDESTINO", objSqlConnectionPVentas);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            if (strConsecutivo_p != string.Empty)
            {
                objParameter = new SqlParameter("@CONGUI", SqlDbType.VarChar, 56);
                objParameter.Value = strConsecutivo_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strOficinaSeleccionada_p != string.Empty)
            {
                objParameter = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParameter.Value = strOficinaSeleccionada_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strFechaInicial_p != string.Empty && strFechaFinal_p != string.Empty)
            {
                objParameter = new SqlParameter("@FECREGGUIINICIAL", SqlDbType.VarChar, 10);
                objParameter.Value = strFechaInicial_p;
                objSqlCommand.Parameters.Add(objParameter);

                objParameter = new SqlParameter("@FECREGGUIFINAL", SqlDbType.VarChar, 10);
                objParameter.Value = strFechaFinal_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strApellidos_p != string.Empty)
            {
                objParameter = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
                objParameter.Value = strApellidos_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strNombre_p != string.Empty)
            {
                objParameter = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
                objParameter.Value = strNombre_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);

            System.Data.DataSet objDataSet = new System.Data.DataSet();

            objSqlDataAdapter.Fill(objDataSet, "ENV_GUIA");

            // The view is taken from the first table filled above. Setting RowFilter on it changes
            // what this DefaultView shows, not the rows stored in the table.
            System.Data.DataView dataView = objDataSet.Tables[0].DefaultView;

            string strFiltro = string.Empty;

            // When a state is given, only that state is kept: 3 gives "CODEST = 3". With -1, every
            // row whose CODEST is at least the Codigo of EstadoGuia.EstadoInicialDestino() is
            // kept. The procedure's result must include a CODEST column, or setting RowFilter
            // throws.
            if (intEstado_p != -1)
                strFiltro += "CODEST = " + intEstado_p.ToString();
            else
                strFiltro += "CODEST >= " + BraneTro.Clases.Envios.Estados.EstadoGuia.EstadoInicialDestino().Codigo.ToString();

            dataView.RowFilter = strFiltro;

            return dataView;
        }

        /// <summary>
        /// This overload calls the same procedure but adds regional and client filters, drops the
        /// name filters and the in-memory state filter, and returns the unfiltered DefaultView. Its
        /// argument order is different: the consecutive comes first and the office second, and both
        /// are strings, so swapped arguments still compile.
        /// </summary>
        public static System.Data.DataView TraerGuiasDestino(string strConsecutivo_p,
                                                             string strOficinaSeleccionada_p,
                                                             string strRegionalSeleccionada_p,
                                                             string strFechaInicial_p,
                                                             string strFechaFinal_p,
                                                             int intCliente_p)
        {
            SqlParameter objParameter;

            BDAcceso objConsultaBD = new BDAcceso();
            SqlConnection objSqlConnectionPVentas = objConsultaBD.GetConnectionPVentas();

            SqlCommand objSqlCommand = new SqlCommand("ENV_GETGUIASDESTINO", objSqlConnectionPVentas);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            if (strConsecutivo_p != string.Empty)
            {
                objParameter = new SqlParameter("@CONGUI", SqlDbType.VarChar, 56);
                objParameter.Value = strConsecutivo_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strOficinaSeleccionada_p != string.Empty)
            {
                objParameter = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParameter.Value = strOficinaSeleccionada_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strRegionalSeleccionada_p != string.Empty)
            {
                objParameter = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
                objParameter.Value = strRegionalSeleccionada_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            // As in the other searches, the date range is sent only when both dates are given;
            // otherwise there is no date filter at all.
            if (strFechaInicial_p != string.Empty && strFechaFinal_p != string.Empty)
            {
                objParameter = new SqlParameter("@FECREGGUIINICIAL", SqlDbType.VarChar, 10);
                objParameter.Value = strFechaInicial_p;
                objSqlCommand.Parameters.Add(objParameter);

                objParameter = new SqlParameter("@FECREGGUIFINAL", SqlDbType.VarChar, 10);
                objParameter.Value = strFechaFinal_p;
                objSqlCommand.Parameters.Add(objParameter);
            }


            // Here 0 is a real client code and is sent to the procedure; only a negative value
            // skips the client filter. In TraerGuiasBusquedaSinGuion, by contrast, 0 means no
            // client filter.
            if (intCliente_p >= 0)
            {
                objParameter = new SqlParameter("@CODCLI", SqlDbType.Int);
                objParameter.Value = intCliente_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);

            System.Data.DataSet objDataSet = new System.Data.DataSet();

            objSqlDataAdapter.Fill(objDataSet, "ENV_GUIA");

            // No RowFilter is set, so the view shows every row the procedure returned.
            System.Data.DataView dataView = objDataSet.Tables[0].DefaultView;

            return dataView;
        }

        /// <summary>
        /// Trae las guias de envío que no están anuladas. 
        /// </summary>
        /// <param name="strOficinaSeleccionada_p">Oficina generadora, vacio todas.</param>
        public static System.Data.DataSet TraerGuiasEnvioNoAnuladas(string strOficinaSeleccionada_p,
                                                                    string strConsecutivo_p,
                                                                    string strFechaInicial_p,
                                                                    string strFechaFinal_p,
                                                                    string strApellidos_p,
                                                                    string strNombre_p)
        {
            // Takes the same filters and follows the same both-dates rule as TraerGuiasEnvio, but
            // calls ENV_GETGUIASENVIONOANULADAS. Which rows count as not voided is decided inside
            // that procedure.
            SqlParameter objParameter;

            BDAcceso objConsultaBD = new BDAcceso();
            SqlConnection objSqlConnectionPVentas = objConsultaBD.GetConnectionPVentas();

            SqlCommand objSqlCommand = new SqlCommand("ENV_GETGUIASENVIONOANULADAS", objSqlConnectionPVentas);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            if (strConsecutivo_p != string.Empty)
            {
                objParameter = new SqlParameter("@CONGUI", SqlDbType.VarChar, 56);
                objParameter.Value = strConsecutivo_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strOficinaSeleccionada_p != string.Empty)
            {
                objParameter = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParameter.Value = strOficinaSeleccionada_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strFechaInicial_p != string.Empty && strFechaFinal_p != string.Empty)
            {
                objParameter = new SqlParameter("@FECREGGUIINICIAL", SqlDbType.VarChar, 10);
                objParameter.Value = strFechaInicial_p;
                objSqlCommand.Parameters.Add(objParameter);

                objParameter = new SqlParameter("@FECREGGUIFINAL", SqlDbType.VarChar, 10);
                objParameter.Value = strFechaFinal_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strApellidos_p != string.Empty)
            {
                objParameter = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
                objParameter.Value = strApellidos_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            if (strNombre_p != string.Empty)
            {
                objParameter = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
                objParameter.Value = strNombre_p;
                objSqlCommand.Parameters.Add(objParameter);
            }

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);

            System.Data.DataSet objDataSet = new System.Data.DataSet();

            objSqlDataAdapter.Fill(objDataSet, "ENV_GUIA");

            return objDataSet;
        }
        #endregion
    }
}
