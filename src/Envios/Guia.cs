/*
 * Builds and runs read-only queries over the ENV_GUIA table and returns the rows as DataSet
 * objects. Most methods assemble a SELECT in code and add one filter per argument that is not
 * empty, or not -1 for integer arguments. Text values go in as VarChar parameters made by
 * ParametroTextoBusqueda, while integer codes and dates are written into the SQL text. Each query
 * runs on the connection from BDAcceso.GetConnectionPVentas. TraerGuiasPais and
 * TraerGuiasRecibidaPais instead call stored procedures and rename the result tables they get
 * back. No method keeps state between calls, so they can be called in any order.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;
using PFramework.Clases.Selecciones;
using BRIDEVEL.Clases.Facturacion.Apertura;
using System.Collections.Generic;
using BRIDEVEL.Clases.GenerarArchivosFTP;
using BRIDEVEL.Clases.Envios.Estados;
using BRIDEVEL.Clases.Papeleria;
using BRIDEVEL.Clases.Reportes.ControlActividades;
using BRIDEVEL.Clases.Bolsas;
using BRIDEVEL.Clases.Reportes.ReporteSabanaDeConsolidado;
using BRIDEVEL.Utilidades;
using BRIDEVEL.Clases.Envios.Facturacion;

namespace BRIDEVEL.Clases.Envios
{
    public partial class Guia
    {
        /// <summary>
        /// Every text search value in this class goes through this helper. It returns a VarChar
        /// parameter whose Value is the given string, or an empty string when the value is null.
        /// </summary>
        private static SqlParameter ParametroTextoBusqueda(string strNombre_p, string strValor_p)
        {
            SqlParameter objParametro = new SqlParameter(strNombre_p, SqlDbType.VarChar);
            // A null value becomes an empty string rather than DBNull. A null argument that gets
            // past a caller's != "" check is therefore compared with '' in SQL, not treated as "no
            // filter".
            objParametro.Value = strValor_p ?? string.Empty;
            return objParametro;
        }

        /// <summary>
        /// Searches guides for the destination view. It always filters by registration date and by
        /// state, and adds optional filters for office plus consecutive, destination country, city
        /// and regional, dispatch regional codes, and bag office plus bag number. An empty string
        /// skips a text filter and -1 skips the exact-state filter. Returns one table named
        /// "ENV_GUIA".
        /// </summary>
        public static DataSet TraerGuiasBusquedaDestino(string strOficina_p, string strConsecutivo_p, string strPaisDestino_p, string strCiudadDestino_p,
            string strRegionalDestino_p, int intEstado_p, DateTime datFechaInicial_p, DateTime datFechaFinal_p, string strCodRegDespachoRegional_p,
            string strCodDesRegDespachoRegional, string strBolsaOficina_p, string strBolsaConsecutivo_p)
        {
            string cadenaQuery = "";
            string strCondicional = "";
            List<SqlParameter> lstParametros = new List<SqlParameter>();

            // CONSEC joins the two key parts with a dash, for example CODOFI "01" and CONGUI "123"
            // give "01-123". CODREGDES comes from ENV_GUIAMAESTRA through the outer join, so it is
            // NULL for guides with no matching ENV_GUIAMAESTRA row.
            cadenaQuery = "SELECT ENV_GUIA.CODOFI, ENV_GUIA.CONGUI, " +
                            "(ENV_GUIA.CODOFI + '-' + ENV_GUIA.CONGUI) CONSEC, " +
                            "(ENV_GUIA.APECLI+ ' ' + ENV_GUIA.NOMCLI) AS NOMREM, " +
                            "ENV_GUIA.NOMEST, ENV_GUIA.FECREGGUI, ENV_GUIA.VALPAG, ENV_GUIA.PESPAQ, ENV_GUIAMAESTRA.CODREGDES";

            // The LEFT OUTER JOIN keeps guides that have no matching ENV_GUIAMAESTRA row on
            // CODPAI, CODREGGUIMAE and CONDESREG.
            cadenaQuery = cadenaQuery + " FROM ENV_GUIA " +
                                "LEFT OUTER JOIN ENV_GUIAMAESTRA ON ENV_GUIA.CODPAI = ENV_GUIAMAESTRA.CODPAI AND ENV_GUIA.CODREGGUIMAE = ENV_GUIAMAESTRA.CODREG AND ENV_GUIA.CONDESREG = ENV_GUIAMAESTRA.CONDESREG";

            // strOficina_p is used only together with strConsecutivo_p. When strConsecutivo_p is
            // empty, the office argument is ignored.
            if (strConsecutivo_p != "")
            {
                strCondicional = "WHERE ENV_GUIA.CODOFI = @CODOFI";
                strCondicional = strCondicional + " AND ENV_GUIA.CONGUI = @CONGUI";
                lstParametros.Add(ParametroTextoBusqueda("@CODOFI", strOficina_p));
                lstParametros.Add(ParametroTextoBusqueda("@CONGUI", strConsecutivo_p));
            }

            // Each optional filter either starts the clause with "WHERE" or, if an earlier filter
            // already did, appends " AND". For example, consecutive "123" at office "01" plus
            // country "CO" gives "WHERE ENV_GUIA.CODOFI = @CODOFI AND ENV_GUIA.CONGUI = @CONGUI
            // AND ENV_GUIA.CODPAIDES = @CODPAIDES".
            if (strPaisDestino_p != "")
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIA.CODPAIDES = @CODPAIDES";
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.CODPAIDES = @CODPAIDES";
                }
                lstParametros.Add(ParametroTextoBusqueda("@CODPAIDES", strPaisDestino_p));
            }

            if (strCiudadDestino_p != "")
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIA.CODCIUDES = @CODCIUDES";
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.CODCIUDES = @CODCIUDES";
                }
                lstParametros.Add(ParametroTextoBusqueda("@CODCIUDES", strCiudadDestino_p));
            }

            if (strRegionalDestino_p != "")
            {
                if (strCondicional != "")
                {
                    // This filter is on the outer-joined table. When it is set, guides whose
                    // CODREGDES is NULL, including those with no ENV_GUIAMAESTRA row, cannot
                    // match.
                    strCondicional = strCondicional + " AND ENV_GUIAMAESTRA.CODREGDES = @CODREGDES";
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIAMAESTRA.CODREGDES = @CODREGDES";
                }
                lstParametros.Add(ParametroTextoBusqueda("@CODREGDES", strRegionalDestino_p));
            }

            // -1 means "no exact state". In that case the query instead keeps states whose code is
            // at least the one returned by EstadoGuia.EstadoInicialDestino(), so a state filter of
            // one kind or the other is always added.
            if (intEstado_p != -1)
            {
                if (strCondicional != "")
                {
                    // The state code is written into the SQL as its decimal text instead of being
                    // bound as a parameter.
                    strCondicional = strCondicional + " AND ENV_GUIA.CODEST = " + intEstado_p.ToString();
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.CODEST = " + intEstado_p.ToString();
                }
            }
            else
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIA.CODEST >= " + EstadoGuia.EstadoInicialDestino().Codigo.ToString();
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.CODEST >= " + EstadoGuia.EstadoInicialDestino().Codigo.ToString();
                }
            }

            // Because the state step always adds a condition, the date range is normally joined
            // with " AND".
            if (strCondicional == string.Empty)
                strCondicional = "WHERE ";
            else
                strCondicional += " AND ";
            // Both bounds are formatted as yyyyMMdd strings, so any time of day in
            // datFechaInicial_p or datFechaFinal_p is dropped before the BETWEEN comparison with
            // FECREGGUI.
            strCondicional += string.Format("FECREGGUI BETWEEN '{0:yyyyMMdd}' AND '{1:yyyyMMdd}' ", datFechaInicial_p, datFechaFinal_p);

            // These checks use string.Empty and always add " AND", which depends on the WHERE
            // clause already being started above. A null argument here is not equal to
            // string.Empty, so the filter is added and the helper compares the column with ''.
            if (strCodRegDespachoRegional_p != string.Empty)
            {
                strCondicional += " AND CODREGGUIMAE = @CODREGGUIMAE";
                lstParametros.Add(ParametroTextoBusqueda("@CODREGGUIMAE", strCodRegDespachoRegional_p));
            }

            if (strCodDesRegDespachoRegional != string.Empty)
            {
                strCondicional += " AND ENV_GUIA.CONDESREG = @CONDESREG";
                lstParametros.Add(ParametroTextoBusqueda("@CONDESREG", strCodDesRegDespachoRegional));
            }

            // The bag filter needs both values but only checks strBolsaOficina_p. An empty or null
            // strBolsaConsecutivo_p makes @CODBOL match only ''.
            if (strBolsaOficina_p != string.Empty)
            {
                strCondicional += " AND CODOFIBOL = @CODOFIBOL AND CODBOL = @CODBOL ";
                lstParametros.Add(ParametroTextoBusqueda("@CODOFIBOL", strBolsaOficina_p));
                lstParametros.Add(ParametroTextoBusqueda("@CODBOL", strBolsaConsecutivo_p));
            }

            if (strCondicional != "")
            {
                cadenaQuery = cadenaQuery + " " + strCondicional;
            }

            // The connection is not opened here. SqlDataAdapter.Fill opens a closed connection
            // itself and closes it again after filling.
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand(cadenaQuery, objConexion) { CommandType = CommandType.Text };
            objComando.Parameters.AddRange(lstParametros.ToArray());
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);

            DataSet objDataset = new DataSet();
            // Callers find the rows in the table named "ENV_GUIA". If nothing matches, the table
            // is present but has no rows.
            objAdaptador.Fill(objDataset, "ENV_GUIA");
            return objDataset;
        }

        /// <summary>
        /// Variant of the destination search where the guide is given as one joined key without a
        /// dash. It has no office, date, dispatch-regional or bag filters, but it keeps the same
        /// state rule: an exact state, or at least the destination starting state when intEstado_p
        /// is -1.
        /// </summary>
        public static DataSet TraerGuiasBusquedaDestinoSinGuion(string strConsecutivo_p, string strPaisDestino_p, string strCiudadDestino_p, 
            string strRegionalDestino_p, int intEstado_p)
        {
            string cadenaQuery = "";
            string strCondicional = "";
            List<SqlParameter> lstParametros = new List<SqlParameter>();

            // Here CONSEC has no separator, for example "01" and "123" give "01123". CODOFIBOL is
            // also returned.
            cadenaQuery = "SELECT ENV_GUIA.CODOFI, ENV_GUIA.CONGUI, " +
                            "(ENV_GUIA.CODOFI + ENV_GUIA.CONGUI) CONSEC, " +
                            "(ENV_GUIA.APECLI+ ' ' + ENV_GUIA.NOMCLI) AS NOMREM, " + 
                            "ENV_GUIA.NOMEST, ENV_GUIA.FECREGGUI, ENV_GUIA.VALPAG, ENV_GUIA.PESPAQ, ENV_GUIAMAESTRA.CODREGDES, ENV_GUIA.CODOFIBOL";

            cadenaQuery = cadenaQuery + " FROM ENV_GUIA " +
                                "LEFT OUTER JOIN ENV_GUIAMAESTRA ON ENV_GUIA.CODPAI = ENV_GUIAMAESTRA.CODPAI AND ENV_GUIA.CODREGGUIMAE = ENV_GUIAMAESTRA.CODREG AND ENV_GUIA.CONDESREG = ENV_GUIAMAESTRA.CONDESREG";

            if (strConsecutivo_p != "")
            {
                // The search value is compared with CODOFI and CONGUI joined together. "01123"
                // therefore matches office "01" with consecutive "123", and would also match
                // office "011" with consecutive "23".
                strCondicional = "WHERE (CODOFI+CONGUI) = @CONSECUTIVO";
                lstParametros.Add(ParametroTextoBusqueda("@CONSECUTIVO", strConsecutivo_p));
            }

            if (strPaisDestino_p != "")
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIA.CODPAIDES = @CODPAIDES";
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.CODPAIDES = @CODPAIDES";
                }
                lstParametros.Add(ParametroTextoBusqueda("@CODPAIDES", strPaisDestino_p));
            }

            if (strCiudadDestino_p != "")
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIA.CODCIUDES = @CODCIUDES";
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.CODCIUDES = @CODCIUDES";
                }
                lstParametros.Add(ParametroTextoBusqueda("@CODCIUDES", strCiudadDestino_p));
            }

            if (strRegionalDestino_p != "")
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIAMAESTRA.CODREGDES = @CODREGDES";
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIAMAESTRA.CODREGDES = @CODREGDES";
                }
                lstParametros.Add(ParametroTextoBusqueda("@CODREGDES", strRegionalDestino_p));
            }

            // As in TraerGuiasBusquedaDestino, -1 still adds a lower bound, so this condition is
            // always present and the WHERE clause below is never empty.
            if (intEstado_p != -1)
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIA.CODEST = " + intEstado_p.ToString();
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.CODEST = " + intEstado_p.ToString();
                }
            }
            else
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIA.CODEST >= " + EstadoGuia.EstadoInicialDestino().Codigo.ToString();
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.CODEST >= " + EstadoGuia.EstadoInicialDestino().Codigo.ToString();
                }
            }

            // No registration-date range is applied, so every guide matching the other filters is
            // returned whatever its age.
            if (strCondicional != "")
            {
                cadenaQuery = cadenaQuery + " " + strCondicional;
            }

            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand(cadenaQuery, objConexion) { CommandType = CommandType.Text };
            objComando.Parameters.AddRange(lstParametros.ToArray());
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);

            DataSet objDataset = new DataSet();
            objAdaptador.Fill(objDataset, "ENV_GUIA");
            return objDataset;
        }

        /// <summary>
        /// General guide search with optional origin and destination country, regional, office,
        /// consecutive, state, shipment type, known-client flag and delivery type. Each text filter
        /// is skipped when empty and each integer filter is skipped at -1. With every filter
        /// skipped, all guides that have a matching office row are returned.
        /// </summary>
        public static DataSet TraerGuias(string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p, string strOficina_p, int intEstado_p, int intTipoEnvio_p, int intClienteConocido_p, int intTipoEntrega_p, string strConsecutivo_p)
        {
            string strCondicional = string.Empty;
            string cadenaQuery = string.Empty;
            List<SqlParameter> lstParametros = new List<SqlParameter>();
            // "WHERE 1=1" lets every optional filter simply append " AND ..." with no first-filter
            // check. The INNER JOIN drops guides whose CODOFIBOL has no GEN_OFICINAS row.
            string cadenaComando = "SELECT ENV_GUIA.CODOFI, ENV_GUIA.CONGUI, " +
                                "(ENV_GUIA.CODOFI + ENV_GUIA.CONGUI) CONSEC, " +
                                "(ENV_GUIA.APECLI+ ' ' + ENV_GUIA.NOMCLI) AS NOMREM, " +
                                "ENV_GUIA.NOMEST, ENV_GUIA.FECREGGUI, ENV_GUIA.VALPAG, ENV_GUIA.PESPAQ, ENV_GUIA.CODOFIBOL, " +
                                "PEDIDO1, (NOMDES + ' ' + APEDES) AS DESTINATARIO " +
                                " FROM ENV_GUIA INNER JOIN GEN_OFICINAS ON ENV_GUIA.CODOFIBOL = GEN_OFICINAS.CODOFI" +
                                " WHERE 1=1 ";
      
            // Only the empty string skips a filter. A null argument passes the check and, through
            // ParametroTextoBusqueda, filters on ''.
            if (strConsecutivo_p != "")
            {
                strCondicional = strCondicional + " AND (ENV_GUIA.CODOFI+ENV_GUIA.CONGUI) = @CONSECUTIVO";
                lstParametros.Add(ParametroTextoBusqueda("@CONSECUTIVO", strConsecutivo_p));
            }

            if (strPaisOrigen_p != string.Empty)
            {
                strCondicional = strCondicional + " AND ENV_GUIA.CODPAI = @CODPAI";
                lstParametros.Add(ParametroTextoBusqueda("@CODPAI", strPaisOrigen_p));
            }

            if (strPaisDestino_p != "")
            {
                strCondicional = strCondicional + " AND ENV_GUIA.CODPAIDES = @CODPAIDES";
                lstParametros.Add(ParametroTextoBusqueda("@CODPAIDES", strPaisDestino_p));
            }

            if (strRegional_p != "")
            {
                // The regional filter applies to the GEN_OFICINAS row joined through CODOFIBOL,
                // not to the office in CODOFI.
                strCondicional = strCondicional + " AND GEN_OFICINAS.CODREG = @CODREG";
                lstParametros.Add(ParametroTextoBusqueda("@CODREG", strRegional_p));
            }

            if (strOficina_p != "")
            {
                strCondicional = strCondicional + " AND ENV_GUIA.CODOFI= @CODOFI";
                lstParametros.Add(ParametroTextoBusqueda("@CODOFI", strOficina_p));
            }

            // Unlike the destination searches, -1 here adds no state condition at all, so guides
            // in every state are returned.
            if (intEstado_p != -1)
            {
                strCondicional = strCondicional + " AND ENV_GUIA.CODEST = " + intEstado_p.ToString();
            }

            if (intTipoEnvio_p != -1)
            {
                strCondicional = strCondicional + " AND ENV_GUIA.CODTIPENV = " + intTipoEnvio_p.ToString();
            }

            if (intClienteConocido_p != -1)
            {
                strCondicional = strCondicional + " AND ENV_GUIA.INDCLICON = " + intClienteConocido_p.ToString();
            }

            if (intTipoEntrega_p != -1)
            {
                strCondicional = strCondicional + " AND ENV_GUIA.INDENTDOM = " + intTipoEntrega_p.ToString();
            }
             
            // The space keeps the first appended " AND" apart from "1=1". When no filter is set
            // the query ends with "WHERE 1=1".
            cadenaQuery = cadenaComando + " " + strCondicional;
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand(cadenaQuery, objConexion) { CommandType = CommandType.Text };
            objComando.Parameters.AddRange(lstParametros.ToArray());
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);

            DataSet objDataset = new DataSet();
            objAdaptador.Fill(objDataset, "ENV_GUIA");
            return objDataset;
        }

        /// <summary>
        /// Runs the ENV_GETGUIASPAISFECHAS procedure for a date range with optional origin country,
        /// destination country and regional. It returns two related tables: PAISESORIGEN as the
        /// parent and CANTIDADGUIAS as the child, linked by PAIS_ORIGEN through the relation
        /// "Pais_Guias".
        /// </summary>
        public static DataSet TraerGuiasPais(string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p, DateTime dtFechaInicial_p, DateTime dtFechaFinal_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASPAISFECHAS", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objPFechaInicial = new SqlParameter("@FECHAINICIAL", System.Data.SqlDbType.DateTime);
            objPFechaInicial.Value = dtFechaInicial_p;
            objComando.Parameters.Add(objPFechaInicial);

            SqlParameter objPFechaFinal= new SqlParameter("@FECHAFINAL", System.Data.SqlDbType.DateTime);
            objPFechaFinal.Value = dtFechaFinal_p;
            objComando.Parameters.Add(objPFechaFinal);

            // The country parameters are added only when the value is neither null nor empty, so
            // the procedure gets its own default when they are left out. They are declared
            // VarChar(3), so longer values are cut to three characters.
            if (strPaisOrigen_p != null && strPaisOrigen_p != string.Empty)
            {
                SqlParameter objPPaisOrigen = new SqlParameter("@CODPAIORI", System.Data.SqlDbType.VarChar, 3);
                objPPaisOrigen.Value = strPaisOrigen_p;
                objComando.Parameters.Add(objPPaisOrigen);
            }

            if (strPaisDestino_p != null && strPaisDestino_p != string.Empty)
            {
                SqlParameter objPPaisDestino = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
                objPPaisDestino.Value = strPaisDestino_p;
                objComando.Parameters.Add(objPPaisDestino);
            }

            // Only the empty string is checked here. A null regional still adds @CODREGIONAL with
            // a null Value.
            if (strRegional_p != string.Empty)
            {
                SqlParameter objPRegional = new SqlParameter("@CODREGIONAL", System.Data.SqlDbType.VarChar, 5);
                objPRegional.Value = strRegional_p;
                objComando.Parameters.Add(objPRegional);
            }

            // The connection is opened here and closed in the finally block, so it is released
            // even when Fill throws.
            objConexion.Open();
            SqlDataAdapter objDA = new SqlDataAdapter(objComando);

            DataSet objDataset = new DataSet();
            try
            {
                objDA.Fill(objDataset);
            }
            finally
            {
                objConexion.Close();
            }

            // The procedure has to return at least two result sets. The first becomes PAISESORIGEN
            // and the second CANTIDADGUIAS, and fewer than two makes Tables[1] throw.
            objDataset.Tables[0].TableName = "PAISESORIGEN";
            objDataset.Tables[1].TableName = "CANTIDADGUIAS";

            DataTable dtPaises;
            DataTable dtCantidadGuias;
            dtPaises = objDataset.Tables["PAISESORIGEN"];
            dtCantidadGuias = objDataset.Tables["CANTIDADGUIAS"];

            // Setting the primary key throws if PAIS_ORIGEN has duplicates in the first table.
            // Adding the relation also creates a foreign-key constraint, so it throws if any
            // CANTIDADGUIAS row has a PAIS_ORIGEN missing from PAISESORIGEN.
            dtPaises.PrimaryKey = new DataColumn[] { dtPaises.Columns["PAIS_ORIGEN"] };
            objDataset.Relations.Add("Pais_Guias", new DataColumn[]{ dtPaises.Columns["PAIS_ORIGEN"]},
                                            new DataColumn[]{dtCantidadGuias.Columns["PAIS_ORIGEN"]});

            return objDataset;
        }

        /// <summary>
        /// Runs the ENV_GETGUIASRECIBIDASPAIS procedure for a date range with optional origin and
        /// destination country, current state and master guide. The first result set is returned,
        /// named GUIASRECIBIDAS.
        /// </summary>
        public static DataSet TraerGuiasRecibidaPais(string strPaisOrigen_p, string strPaisDestino_p, 
            DateTime dtFechaInicial_p, DateTime dtFechaFinal_p, string strEstadoActual_p, string strGuiaMaestra_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASRECIBIDASPAIS", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objPFechaInicial = new SqlParameter("@FECHAINICIAL", System.Data.SqlDbType.DateTime);
            objPFechaInicial.Value = dtFechaInicial_p;
            objComando.Parameters.Add(objPFechaInicial);

            SqlParameter objPFechaFinal = new SqlParameter("@FECHAFINAL", System.Data.SqlDbType.DateTime);
            objPFechaFinal.Value = dtFechaFinal_p;
            objComando.Parameters.Add(objPFechaFinal);

            if (strPaisOrigen_p != null && strPaisOrigen_p != string.Empty)
            {
                SqlParameter objPPaisOrigen = new SqlParameter("@CODPAIORI", System.Data.SqlDbType.VarChar, 3);
                objPPaisOrigen.Value = strPaisOrigen_p;
                objComando.Parameters.Add(objPPaisOrigen);
            }

            if (strPaisDestino_p != null && strPaisDestino_p != string.Empty)
            {
                SqlParameter objPPaisDestino = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
                objPPaisDestino.Value = strPaisDestino_p;
                objComando.Parameters.Add(objPPaisDestino);
            }

            // The state arrives as a string but is declared Int. It is converted when the command
            // runs, so non-numeric text makes Fill throw. A null value passes the empty check.
            if (strEstadoActual_p != string.Empty)
            {
                SqlParameter objPEstado = new SqlParameter("@CODTIPOEST", System.Data.SqlDbType.Int);
                objPEstado.Value = strEstadoActual_p;
                objComando.Parameters.Add(objPEstado);
            }

            if (strGuiaMaestra_p != string.Empty)
            {
                SqlParameter objPGuiaMaestra = new SqlParameter("@CODGUIMAE", System.Data.SqlDbType.VarChar, 50);
                objPGuiaMaestra.Value = strGuiaMaestra_p;
                objComando.Parameters.Add(objPGuiaMaestra);
            }

            objConexion.Open();
            SqlDataAdapter objDA = new SqlDataAdapter(objComando);

            DataSet objDataset = new DataSet();
            try
            {
                objDA.Fill(objDataset);
            }
            finally
            {
                objConexion.Close();
            }

            // Only the first result set is renamed. Any further tables keep the default names the
            // adapter gives them.
            objDataset.Tables[0].TableName = "GUIASRECIBIDAS";

            return objDataset;
        }

        /// <summary>
        /// Overload that lists guides from dtFechaMaxima_p onward, with optional origin country,
        /// office (CODOFI) and exact state. An empty string or -1 skips the matching filter.
        /// </summary>
        public static DataSet TraerGuias(string strPaisOrigen_p, string strOficina_p, int intEstado_p, DateTime dtFechaMaxima_p)
        {
            string cadenaQuery = string.Empty;
            string strCondicional = string.Empty;
            List<SqlParameter> lstParametros = new List<SqlParameter>();
            string cadenaComando = "SELECT ENV_GUIA.CODOFI, ENV_GUIA.CONGUI, " +
                                "(ENV_GUIA.CODOFI + ENV_GUIA.CONGUI) CONSEC, " +
                                "(ENV_GUIA.APECLI+ ' ' + ENV_GUIA.NOMCLI) AS NOMREM, " +
                                "ENV_GUIA.NOMEST, ENV_GUIA.FECREGGUI, ENV_GUIA.VALPAG, ENV_GUIA.PESPAQ," +
                                "ENV_GUIA.CODCIUDES, ENV_GUIA.CODOFIBOL";

            cadenaComando = cadenaComando + " FROM ENV_GUIA INNER JOIN GEN_OFICINAS ON ENV_GUIA.CODOFIBOL = GEN_OFICINAS.CODOFI";

            if (strPaisOrigen_p != string.Empty)
            {
                strCondicional = "WHERE ENV_GUIA.CODPAI = @CODPAI";
                lstParametros.Add(ParametroTextoBusqueda("@CODPAI", strPaisOrigen_p));
            }

            if (strOficina_p != string.Empty)
            {
                // The conditional adds "WHERE " for the first filter and " AND " for each later
                // one. For example, country "CO" and office "01" give "WHERE ENV_GUIA.CODPAI =
                // @CODPAI AND ENV_GUIA.CODOFI= @CODOFI".
                strCondicional = strCondicional + ((strCondicional == string.Empty) ? "WHERE " : " AND ") +
                    "ENV_GUIA.CODOFI= @CODOFI";
                lstParametros.Add(ParametroTextoBusqueda("@CODOFI", strOficina_p));
            }

            if (intEstado_p != -1)
            {
                strCondicional = strCondicional + ((strCondicional == string.Empty) ? "WHERE " : " AND ") +
                    "ENV_GUIA.CODEST = " + intEstado_p.ToString();
            }

            // This date condition is always added. dtFechaMaxima_p acts as an inclusive lower
            // bound on FECREGGUI, using only its date part: 5 March gives FECREGGUI >= '20240305'.
            strCondicional = strCondicional + ((strCondicional == string.Empty) ? "WHERE " : " AND ") +
                "ENV_GUIA.FECREGGUI >= '" + dtFechaMaxima_p.ToString("yyyyMMdd") + "'";

            cadenaQuery = cadenaComando + " " + strCondicional;

            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand(cadenaQuery, objConexion)
            {
                CommandType = CommandType.Text
            };
            objComando.Parameters.AddRange(lstParametros.ToArray());
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);

            DataSet objDataset = new DataSet();
            objAdaptador.Fill(objDataset, "ENV_GUIA");
            return objDataset;
        }

        /// <summary>
        /// Lists guides for distribution. Optional filters are origin and destination country,
        /// regional, office (CODOFI), state, packing type, known-client flag and delivery type. A
        /// registration-age rule against GEN_TIEMPOSENTREGA is always applied. Results are ordered
        /// by joined key and then by newest registration.
        /// </summary>
        public static DataSet TraerGuiasDistribuir(string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p, string strOficina_p, int intEstado_p, 
            int intTipoEmbolsado_p, int intClienteConocido_p, int intTipoEntrega_p)
        {
            string cadenaQuery = "";
            string strCondicional = "";
            List<SqlParameter> lstParametros = new List<SqlParameter>();

            cadenaQuery = "	SELECT	ENV_GUIA.CODOFI, ENV_GUIA.CONGUI, " +
                            "		(ENV_GUIA.CODOFI + ENV_GUIA.CONGUI) CONSEC, " +
                            "		(ENV_GUIA.APECLI+ ' ' + ENV_GUIA.NOMCLI) AS NOMREM, " +
                            "		ENV_GUIA.NOMEST, ENV_GUIA.FECREGGUI, ENV_GUIA.VALPAG, ENV_GUIA.PESPAQ, ENV_GUIA.CODOFIBOL, " +
                            "		PRD_TIPOSENVIO.NOMTIPENV, ENV_GUIA.CODTIPENV, (ENV_GUIA.APEDES+ ' ' + ENV_GUIA.NOMDES) AS NOMDEST, ENV_GUIA.DIRDES, " +
                            "       PEDIDO1 ";

            // GEN_TIEMPOSENTREGA is matched on office, origin country, origin city, destination
            // country, product and shipment type. Because the join is outer, a guide with no
            // matching row is kept and its DIAS_ENTULADO reads as NULL.
            cadenaQuery = cadenaQuery + "	FROM	ENV_GUIA " +
                            "			INNER JOIN GEN_OFICINAS ON ENV_GUIA.CODOFIBOL = GEN_OFICINAS.CODOFI" +
                            "			LEFT OUTER JOIN GEN_TIEMPOSENTREGA ON ENV_GUIA.CODOFI = GEN_TIEMPOSENTREGA.CODOFI " +
                            "				AND ENV_GUIA.CODPAI = GEN_TIEMPOSENTREGA.CODPAIORI " +
                            "				AND ENV_GUIA.CODCIU = GEN_TIEMPOSENTREGA.CODCIUORI " +
                            "				AND ENV_GUIA.CODPAIDES = GEN_TIEMPOSENTREGA.CODPAIDES " +
			                "				AND ENV_GUIA.CODPRD = GEN_TIEMPOSENTREGA.CODPRD " +
			                "				AND ENV_GUIA.CODTIPENV = GEN_TIEMPOSENTREGA.CODTIPENV " +
			                "			LEFT OUTER JOIN PRD_TIPOSENVIO ON PRD_TIPOSENVIO.CODTIPENV = ENV_GUIA.CODTIPENV ";

            if (strPaisOrigen_p != "")
            {
                strCondicional = "WHERE ENV_GUIA.CODPAI = @CODPAI";
                lstParametros.Add(ParametroTextoBusqueda("@CODPAI", strPaisOrigen_p));
            }

            if (strPaisDestino_p != "")
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIA.CODPAIDES = @CODPAIDES";
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.CODPAIDES = @CODPAIDES";
                }
                lstParametros.Add(ParametroTextoBusqueda("@CODPAIDES", strPaisDestino_p));
            }

            if (strRegional_p != "")
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND GEN_OFICINAS.CODREG = @CODREG";
                }
                else
                {
                    strCondicional = "WHERE GEN_OFICINAS.CODREG = @CODREG";
                }
                lstParametros.Add(ParametroTextoBusqueda("@CODREG", strRegional_p));
            }

            if (strOficina_p != "")
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIA.CODOFI= @CODOFI";
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.CODOFI = @CODOFI";
                }
                lstParametros.Add(ParametroTextoBusqueda("@CODOFI", strOficina_p));
            }

            if (intEstado_p != -1)
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIA.CODEST = " + intEstado_p.ToString();
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.CODEST = " + intEstado_p.ToString();
                }
            }

            // The packing-type filter keeps guides whose CODTIPENV appears in PRD_TIPOEMBOLSADODET
            // for that CODTIPEMB. The code is written into the SQL text.
            if (intTipoEmbolsado_p != -1)
                strCondicional = strCondicional + ((strCondicional == string.Empty) ? "WHERE " : " AND ") +
                    string.Format("ENV_GUIA.CODTIPENV IN (SELECT CODTIPENV FROM PRD_TIPOEMBOLSADODET WHERE CODTIPEMB = {0}) ", intTipoEmbolsado_p);

            if (intClienteConocido_p != -1)
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIA.INDCLICON = " + intClienteConocido_p.ToString();
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.INDCLICON = " + intClienteConocido_p.ToString();
                }
            }

            if (intTipoEntrega_p != -1)
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIA.INDENTDOM = " + intTipoEntrega_p.ToString();
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.INDENTDOM = " + intTipoEntrega_p.ToString();
                }
            }
            
            // The age rule keeps a guide when the whole days from FECREGGUI to the value of
            // General.TraerHora(strPaisOrigen_p) are at least DIAS_ENTULADO, with 0 when there is
            // no matching row. For example, registered on the 1st with reference on the 4th gives
            // 3, which passes when DIAS_ENTULADO is 2 or less. With no matching row, 0 keeps every
            // guide not dated after the reference.
            if (strCondicional != "")
            {
 				strCondicional = strCondicional + " AND (DATEDIFF (\"d\", ENV_GUIA.FECREGGUI,'" +
								General.TraerHora(strPaisOrigen_p) + "') >= ISNULL(GEN_TIEMPOSENTREGA.DIAS_ENTULADO,0))"; 
            }
           	else
            {
                strCondicional = "WHERE (DATEDIFF (\"d\", ENV_GUIA.FECREGGUI,'" +
					General.TraerHora(strPaisOrigen_p) + "') >= ISNULL(GEN_TIEMPOSENTREGA.DIAS_ENTULADO,0))"; 
            }
           

            if (strCondicional != "")
            {
                cadenaQuery = cadenaQuery + " " + strCondicional;
            }

            // The order is applied after the WHERE clause: first by the joined CODOFI+CONGUI text,
            // then by FECREGGUI from newest to oldest within the same key.
            cadenaQuery = cadenaQuery + "	ORDER BY (ENV_GUIA.CODOFI + ENV_GUIA.CONGUI), ENV_GUIA.FECREGGUI DESC";

            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand(cadenaQuery, objConexion) { CommandType = CommandType.Text };
            objComando.Parameters.AddRange(lstParametros.ToArray());
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);

            DataSet objDataset = new DataSet();
            objAdaptador.Fill(objDataset, "ENV_GUIA");
            return objDataset;
        }

        /// <summary>
        /// Lists guides for bagging with the same joins, filters, age rule and order as
        /// TraerGuiasDistribuir. It selects CODCIUDES in place of recipient, address and PEDIDO1.
        /// </summary>
        public static DataSet TraerGuiasEmbolsado(string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p, string strOficina_p, int intEstado_p, 
            int intTipoEmbolsado_p, int intClienteConocido_p, int intTipoEntrega_p)
        {
            string cadenaQuery = "";
            string strCondicional = "";
            List<SqlParameter> lstParametros = new List<SqlParameter>();

            cadenaQuery = "	SELECT	ENV_GUIA.CODOFI, ENV_GUIA.CONGUI, " +
                            "		(ENV_GUIA.CODOFI + ENV_GUIA.CONGUI) CONSEC, " +
                            "		(ENV_GUIA.APECLI+ ' ' + ENV_GUIA.NOMCLI) AS NOMREM, " +
                            "		ENV_GUIA.NOMEST, ENV_GUIA.FECREGGUI, ENV_GUIA.VALPAG, ENV_GUIA.PESPAQ, ENV_GUIA.CODOFIBOL, " +
                            "		PRD_TIPOSENVIO.NOMTIPENV, ENV_GUIA.CODTIPENV, ENV_GUIA.CODCIUDES ";

            cadenaQuery = cadenaQuery + "	FROM	ENV_GUIA " +
                            "			INNER JOIN GEN_OFICINAS ON ENV_GUIA.CODOFIBOL = GEN_OFICINAS.CODOFI" +
                            "			LEFT OUTER JOIN GEN_TIEMPOSENTREGA ON ENV_GUIA.CODOFI = GEN_TIEMPOSENTREGA.CODOFI " +
                            "				AND ENV_GUIA.CODPAI = GEN_TIEMPOSENTREGA.CODPAIORI " +
                            "				AND ENV_GUIA.CODCIU = GEN_TIEMPOSENTREGA.CODCIUORI " +
                            "				AND ENV_GUIA.CODPAIDES = GEN_TIEMPOSENTREGA.CODPAIDES " +
			                "				AND ENV_GUIA.CODPRD = GEN_TIEMPOSENTREGA.CODPRD " +
			                "				AND ENV_GUIA.CODTIPENV = GEN_TIEMPOSENTREGA.CODTIPENV " +
			                "			LEFT OUTER JOIN PRD_TIPOSENVIO ON PRD_TIPOSENVIO.CODTIPENV = ENV_GUIA.CODTIPENV ";
            

            if (strPaisOrigen_p!="")
            {
                strCondicional = "WHERE ENV_GUIA.CODPAI = @CODPAI";
                lstParametros.Add(ParametroTextoBusqueda("@CODPAI", strPaisOrigen_p));
            }

            if (strPaisDestino_p != "")
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIA.CODPAIDES = @CODPAIDES";
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.CODPAIDES = @CODPAIDES";
                }
                lstParametros.Add(ParametroTextoBusqueda("@CODPAIDES", strPaisDestino_p));
            }

            if (strRegional_p != "")
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND GEN_OFICINAS.CODREG = @CODREG";
                }
                else
                {
                    strCondicional = "WHERE GEN_OFICINAS.CODREG = @CODREG";
                }
                lstParametros.Add(ParametroTextoBusqueda("@CODREG", strRegional_p));
            }

            // Unlike TraerGuiasDistribuir, the office argument here filters on CODOFIBOL rather
            // than CODOFI.
            if (strOficina_p != "")
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIA.CODOFIBOL= @CODOFIBOL";
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.CODOFIBOL = @CODOFIBOL";
                }
                lstParametros.Add(ParametroTextoBusqueda("@CODOFIBOL", strOficina_p));
            }

            if (intEstado_p != -1)
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIA.CODEST = " + intEstado_p.ToString();
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.CODEST = " + intEstado_p.ToString();
                }
            }

            if (intTipoEmbolsado_p != -1)
                strCondicional = strCondicional + ((strCondicional == string.Empty) ? "WHERE " : " AND ") +
                    string.Format("ENV_GUIA.CODTIPENV IN (SELECT CODTIPENV FROM PRD_TIPOEMBOLSADODET WHERE CODTIPEMB = {0}) ", intTipoEmbolsado_p);

            if (intClienteConocido_p != -1)
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIA.INDCLICON = " + intClienteConocido_p.ToString();
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.INDCLICON = " + intClienteConocido_p.ToString();
                }
            }

            if (intTipoEntrega_p != -1)
            {
                if (strCondicional != "")
                {
                    strCondicional = strCondicional + " AND ENV_GUIA.INDENTDOM = " + intTipoEntrega_p.ToString();
                }
                else
                {
                    strCondicional = "WHERE ENV_GUIA.INDENTDOM = " + intTipoEntrega_p.ToString();
                }
            }
            
            // Same age rule as in TraerGuiasDistribuir. Since it is always added, the query always
            // has a WHERE clause.
            if (strCondicional != "")
            {
 				strCondicional = strCondicional + " AND (DATEDIFF (\"d\", ENV_GUIA.FECREGGUI,'" +
								General.TraerHora(strPaisOrigen_p) + "') >= ISNULL(GEN_TIEMPOSENTREGA.DIAS_ENTULADO,0))"; 
            }
           	else
            {
                strCondicional = "WHERE (DATEDIFF (\"d\", ENV_GUIA.FECREGGUI,'" +
					General.TraerHora(strPaisOrigen_p) + "') >= ISNULL(GEN_TIEMPOSENTREGA.DIAS_ENTULADO,0))"; 
            }
           

            if (strCondicional != "")
            {
                cadenaQuery = cadenaQuery + " " + strCondicional;
            }

            // Same order as TraerGuiasDistribuir, so rows with the same joined key show their
            // newest registration first.
            cadenaQuery = cadenaQuery + "	ORDER BY (ENV_GUIA.CODOFI + ENV_GUIA.CONGUI), ENV_GUIA.FECREGGUI DESC";

            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand(cadenaQuery, objConexion) { CommandType = CommandType.Text };
            objComando.Parameters.AddRange(lstParametros.ToArray());
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);

            DataSet objDataset = new DataSet();
            objAdaptador.Fill(objDataset, "ENV_GUIA");
            return objDataset;
        }        
    }
}
