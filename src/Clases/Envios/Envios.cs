/*
 * Builds and runs read-only queries over shipping guides (ENV_GUIA) and returns each result as a
 * DataSet, taking the connection from a new BDAcceso through GetConnectionPVentas. Most methods
 * assemble a SELECT text and append a WHERE clause one condition at a time, adding a condition
 * only when its argument is non-empty or not -1. String arguments are bound as VarChar parameters,
 * while integer codes and dates are written into the text. Two methods instead call stored
 * procedures, adding only the optional parameters that were supplied, opening and closing the
 * connection themselves and naming the result tables. The methods share no state.
 */
using System;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using System.Data;
using BraneTro.Clases.Productos;
using BraneTro.Utilidades;

using Newtonsoft.Json;
using System.Xml.Serialization;

namespace BraneTro.Clases.Envios
{
    public partial class Guia
    {
        /// <summary>
        /// Returns the guides matching the supplied filters, always limited to a registration-date
        /// range, in a table named ENV_GUIA. An empty string turns a string filter off and -1 turns
        /// the exact state filter off. The left join to ENV_GUIAMAESTRA on country, regional and
        /// CONDESREG keeps guides that have no master guide; for those, CODREGDES comes back null.
        /// </summary>
        public static DataSet TraerGuiasBusquedaDestino(string strOficina_p, string strConsecutivo_p, string strPaisDestino_p,
         string strCiudadDestino_p, string strRegionalDestino_p, int intEstado_p, DateTime datFechaInicial_p, DateTime datFechaFinal_p
         , string strCodRegDespachoRegional_p, string strCodDesRegDespachoRegional, string strBolsaOficina_p, string strBolsaConsecutivo_p)
        {
            string strSQL = "";
            string strFiltro = "";

            // CONSEC joins office and consecutive with a hyphen, so office "A1" and consecutive
            // "0042" show as "A1-0042". NOMREM joins APECLI and NOMCLI with a space.
            strSQL = "SELECT ENV_GUIA.CODOFI, ENV_GUIA.CONGUI, (ENV_GUIA.CODOFI + '-' + ENV_GUIA.CONGUI) CONSEC, (ENV_GUIA.APECLI+ ' ' + ENV_GUIA.NOMCLI) AS NOMREM, ENV_GUIA.NOMEST, ENV_GUIA.FECREGGUI, ENV_GUIA.VALPAG, ENV_GUIA.PESPAQ, ENV_GUIAMAESTRA.CODREGDES";
            strSQL += " FROM ENV_GUIA LEFT OUTER JOIN ENV_GUIAMAESTRA ON ENV_GUIA.CODPAI = ENV_GUIAMAESTRA.CODPAI AND ENV_GUIA.CODREGGUIMAE = ENV_GUIAMAESTRA.CODREG AND ENV_GUIA.CONDESREG = ENV_GUIAMAESTRA.CONDESREG";

            // The office code is applied only together with the consecutive, so a non-empty
            // strOficina_p with an empty strConsecutivo_p filters nothing.
            if (strConsecutivo_p != "")
            {
                strFiltro = "WHERE ENV_GUIA.CODOFI = @CODOFI";
                strFiltro = strFiltro + " AND ENV_GUIA.CONGUI = @CONGUI";
            }

            // Each of the following conditions opens the clause with WHERE when nothing precedes
            // it and otherwise appends with AND, so the order of these blocks changes only the
            // text, not the result.
            if (strPaisDestino_p != "")
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.CODPAIDES = @CODPAIDES";
                else
                    strFiltro = "WHERE ENV_GUIA.CODPAIDES = @CODPAIDES";
            }

            if (strCiudadDestino_p != "")
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.CODCIUDES = @CODCIUDES";
                else
                    strFiltro = "WHERE ENV_GUIA.CODCIUDES = @CODCIUDES";
            }

            // This condition tests the joined master guide, so once a regional is given, guides
            // whose left join found no master row (null CODREGDES) drop out.
            if (strRegionalDestino_p != "")
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIAMAESTRA.CODREGDES = @CODREGDES";
                else
                    strFiltro = "WHERE ENV_GUIAMAESTRA.CODREGDES = @CODREGDES";
            }

            // The state code is written straight into the SQL text as a number rather than bound
            // as a parameter.
            if (intEstado_p != -1)
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.CODEST = " + intEstado_p.ToString();
                else
                    strFiltro = "WHERE ENV_GUIA.CODEST = " + intEstado_p.ToString();
            }
            else
            {
                // With -1, the state filter is not dropped; the query keeps every state whose code
                // is at least that of EstadoGuia.EstadoInicialDestino(). For example, if that code
                // were 5, states 5 and above are returned, while passing 7 returns only state 7.
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.CODEST >= " + BraneTro.Clases.Envios.Estados.EstadoGuia.EstadoInicialDestino().Codigo.ToString();
                else
                    strFiltro = "WHERE ENV_GUIA.CODEST >= " + BraneTro.Clases.Envios.Estados.EstadoGuia.EstadoInicialDestino().Codigo.ToString();
            }

            //agregar fecha solo para la busqueda en destino
            if (strFiltro == string.Empty)
                strFiltro = "WHERE ";
            else
                strFiltro += " AND ";

            // Both bounds are formatted as yyyyMMdd literals, which SQL Server reads the same
            // under any date-format setting. Because they carry no time part, BETWEEN compares
            // FECREGGUI against midnight of each date and includes both ends.
            strFiltro += string.Format("FECREGGUI BETWEEN '{0:yyyyMMdd}' AND '{1:yyyyMMdd}' ", datFechaInicial_p, datFechaFinal_p);

            // By this point the clause is known to hold at least the date condition, so the
            // remaining filters are appended with AND without checking.
            if (strCodRegDespachoRegional_p != string.Empty)
            {
                strFiltro += " AND CODREGGUIMAE = @CODREGGUIMAE";
            }

            if (strCodDesRegDespachoRegional != string.Empty)
            {
                strFiltro += " AND ENV_GUIA.CONDESREG = @CONDESREG";
            }

            // A non-empty bag office adds both the bag-office and the bag-consecutive conditions,
            // and the consecutive is matched even when strBolsaConsecutivo_p is empty.
            if (strBolsaOficina_p != string.Empty)
            {
                strFiltro += " AND CODOFIBOL = @CODOFIBOL AND CODBOL = @CODBOL ";
            }

            if (strFiltro != "")
                strSQL = strSQL + " " + strFiltro;
            
            // The connection is handed to the adapter unopened; SqlDataAdapter.Fill opens a closed
            // connection for the duration of the fill and closes it again.
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            // The text is run as plain SQL; VarChar parameters added without a size take their
            // length from the value.
            SqlCommand objComando = new SqlCommand(strSQL, objConexion);
            objComando.CommandType = CommandType.Text;
            // Every parameter is bound whether or not its condition made it into the text, and SQL
            // Server accepts declared parameters that the text never references. The ?? keeps each
            // value non-null, since a parameter whose Value is null is reported as not supplied.
            objComando.Parameters.Add("@CODOFI", SqlDbType.VarChar).Value = strOficina_p ?? string.Empty;
            objComando.Parameters.Add("@CONGUI", SqlDbType.VarChar).Value = strConsecutivo_p ?? string.Empty;
            objComando.Parameters.Add("@CODPAIDES", SqlDbType.VarChar).Value = strPaisDestino_p ?? string.Empty;
            objComando.Parameters.Add("@CODCIUDES", SqlDbType.VarChar).Value = strCiudadDestino_p ?? string.Empty;
            objComando.Parameters.Add("@CODREGDES", SqlDbType.VarChar).Value = strRegionalDestino_p ?? string.Empty;
            objComando.Parameters.Add("@CODREGGUIMAE", SqlDbType.VarChar).Value = strCodRegDespachoRegional_p ?? string.Empty;
            objComando.Parameters.Add("@CONDESREG", SqlDbType.VarChar).Value = strCodDesRegDespachoRegional ?? string.Empty;
            objComando.Parameters.Add("@CODOFIBOL", SqlDbType.VarChar).Value = strBolsaOficina_p ?? string.Empty;
            objComando.Parameters.Add("@CODBOL", SqlDbType.VarChar).Value = strBolsaConsecutivo_p ?? string.Empty;

            SqlDataAdapter dapGuias = new SqlDataAdapter(objComando);
            DataSet dtstGuias = new DataSet();

            // The single result set goes into a table named ENV_GUIA, which callers look up by
            // that name.
            dapGuias.Fill(dtstGuias, "ENV_GUIA");

            return dtstGuias;
        }

        /// <summary>
        /// A destination search that matches the guide by office and consecutive joined without a
        /// separator, with no date, master-guide or bag filters, and that also returns CODOFIBOL.
        /// State handling is the same as in TraerGuiasBusquedaDestino: -1 means any state at or
        /// past the initial destination state.
        /// </summary>
        public static DataSet TraerGuiasBusquedaDestinoSinGuion(string strConsecutivo_p, string strPaisDestino_p,
         string strCiudadDestino_p, string strRegionalDestino_p, int intEstado_p)
        {
            string strSQL = "";
            string strFiltro = "";

            // CONSEC here is the plain concatenation, so "A1" and "0042" give "A10042", the same
            // form the caller must pass in strConsecutivo_p.
            strSQL = "SELECT ENV_GUIA.CODOFI, ENV_GUIA.CONGUI, (ENV_GUIA.CODOFI + ENV_GUIA.CONGUI) CONSEC, (ENV_GUIA.APECLI+ ' ' + ENV_GUIA.NOMCLI) AS NOMREM,  ENV_GUIA.NOMEST, ENV_GUIA.FECREGGUI, ENV_GUIA.VALPAG, ENV_GUIA.PESPAQ, ENV_GUIAMAESTRA.CODREGDES, ENV_GUIA.CODOFIBOL";
            strSQL += " FROM ENV_GUIA LEFT OUTER JOIN ENV_GUIAMAESTRA ON ENV_GUIA.CODPAI = ENV_GUIAMAESTRA.CODPAI AND ENV_GUIA.CODREGGUIMAE = ENV_GUIAMAESTRA.CODREG AND ENV_GUIA.CONDESREG = ENV_GUIAMAESTRA.CONDESREG";

            if (strConsecutivo_p != "")
            {
                // The caller passes the office and consecutive already joined with no separator,
                // as in CONSEC, and each row's combined value is compared with it.
                strFiltro = "WHERE (CODOFI+CONGUI) = @CONSEC";
            }

            if (strPaisDestino_p != "")
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.CODPAIDES = @CODPAIDES";
                else
                    strFiltro = "WHERE ENV_GUIA.CODPAIDES = @CODPAIDES";
            }

            if (strCiudadDestino_p != "")
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.CODCIUDES = @CODCIUDES";
                else
                    strFiltro = "WHERE ENV_GUIA.CODCIUDES = @CODCIUDES";
            }

            if (strRegionalDestino_p != "")
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIAMAESTRA.CODREGDES = @CODREGDES";
                else
                    strFiltro = "WHERE ENV_GUIAMAESTRA.CODREGDES = @CODREGDES";
            }

            if (intEstado_p != -1)
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.CODEST = " + intEstado_p.ToString();
                else
                    strFiltro = "WHERE ENV_GUIA.CODEST = " + intEstado_p.ToString();
            }
            else
            {
                // As in the other destination search, -1 narrows the result to states at or past
                // the initial destination state rather than lifting the state filter.
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.CODEST >= " + BraneTro.Clases.Envios.Estados.EstadoGuia.EstadoInicialDestino().Codigo.ToString();
                else
                    strFiltro = "WHERE ENV_GUIA.CODEST >= " + BraneTro.Clases.Envios.Estados.EstadoGuia.EstadoInicialDestino().Codigo.ToString();
            }


            if (strFiltro != "")
                strSQL = strSQL + " " + strFiltro;

            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand(strSQL, objConexion);
            objComando.CommandType = CommandType.Text;
            // Only the four parameters this variant can reference are bound, each coalesced to an
            // empty string.
            objComando.Parameters.Add("@CONSEC", SqlDbType.VarChar).Value = strConsecutivo_p ?? string.Empty;
            objComando.Parameters.Add("@CODPAIDES", SqlDbType.VarChar).Value = strPaisDestino_p ?? string.Empty;
            objComando.Parameters.Add("@CODCIUDES", SqlDbType.VarChar).Value = strCiudadDestino_p ?? string.Empty;
            objComando.Parameters.Add("@CODREGDES", SqlDbType.VarChar).Value = strRegionalDestino_p ?? string.Empty;

            SqlDataAdapter dapGuias = new SqlDataAdapter(objComando);
            DataSet dtstGuias = new DataSet();

            dapGuias.Fill(dtstGuias, "ENV_GUIA");

            return dtstGuias;
        }

        /// <summary>
        /// Returns guides filtered by origin and destination country, the bag office's regional,
        /// the issuing office, the joined consecutive and four integer codes, in a table named
        /// ENV_GUIA. Empty strings and -1 turn the matching filter off, and with every filter off
        /// all guides that have a matching bag office are returned.
        /// </summary>
        public static DataSet TraerGuias(string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p, string strOficina_p, 
            int intEstado_p, int intTipoEnvio_p, int intClienteConocido_p, int intTipoEntrega_p, string strConsecutivo_p)
        {
            string strSQL = string.Empty;
            string strFiltro = string.Empty;

            // DESTINATARIO puts NOMDES before APEDES, the reverse of the surname-first order used
            // for NOMREM.
            strSQL = "SELECT ENV_GUIA.CODOFI, ENV_GUIA.CONGUI, (ENV_GUIA.CODOFI + ENV_GUIA.CONGUI) CONSEC, (ENV_GUIA.APECLI+ ' ' + ENV_GUIA.NOMCLI) AS NOMREM,  ENV_GUIA.NOMEST, ENV_GUIA.FECREGGUI, ENV_GUIA.VALPAG, ENV_GUIA.PESPAQ, ENV_GUIA.CODOFIBOL, PEDIDO1, (NOMDES + ' ' + APEDES) AS DESTINATARIO ";
            // The inner join drops any guide whose CODOFIBOL has no row in GEN_OFICINAS. It is
            // also what lets the regional filter below use the bag office's CODREG.
            strSQL += " FROM ENV_GUIA INNER JOIN GEN_OFICINAS ON ENV_GUIA.CODOFIBOL = GEN_OFICINAS.CODOFI";
            // WHERE 1=1 is always true, so every optional condition can be appended with a leading
            // AND.
            strSQL += " WHERE 1=1 ";
            if (strConsecutivo_p != "")
            {
                strFiltro = strFiltro + " AND (ENV_GUIA.CODOFI+ENV_GUIA.CONGUI) = @CONSEC";
            }

            if (strPaisOrigen_p != string.Empty)
            {
                strFiltro = strFiltro + " AND ENV_GUIA.CODPAI = @CODPAI";
            }

            if (strPaisDestino_p != "")
            {
                strFiltro = strFiltro + " AND ENV_GUIA.CODPAIDES = @CODPAIDES";
            }

            if (strRegional_p != "")
            {
                // The regional comes from the bag office joined above, not from the issuing office
                // in ENV_GUIA.CODOFI.
                strFiltro = strFiltro + " AND GEN_OFICINAS.CODREG = @CODREG";
            }

            if (strOficina_p != "")
            {
                strFiltro = strFiltro + " AND ENV_GUIA.CODOFI= @CODOFI";
            }

            // The integer filters are concatenated as literals. Because -1 is the sentinel for no
            // filter, a code of -1 itself can never be searched for.
            if (intEstado_p != -1)
            {
                strFiltro = strFiltro + " AND ENV_GUIA.CODEST = " + intEstado_p.ToString();
            }

            // intTipoEnvio_p, intClienteConocido_p and intTipoEntrega_p follow the same -1 rule
            // and map to CODTIPENV, INDCLICON and INDENTDOM.
            if (intTipoEnvio_p != -1)
            {
                strFiltro = strFiltro + " AND ENV_GUIA.CODTIPENV = " + intTipoEnvio_p.ToString();
            }

            if (intClienteConocido_p != -1)
            {
                strFiltro = strFiltro + " AND ENV_GUIA.INDCLICON = " + intClienteConocido_p.ToString();
            }

            if (intTipoEntrega_p != -1)
            {
                strFiltro = strFiltro + " AND ENV_GUIA.INDENTDOM = " + intTipoEntrega_p.ToString();
            }

            strSQL = strSQL + " " + strFiltro;

            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand(strSQL, objConexion);
            objComando.CommandType = CommandType.Text;
            // All five string parameters are bound unconditionally, with empty strings in place of
            // null.
            objComando.Parameters.Add("@CONSEC", SqlDbType.VarChar).Value = strConsecutivo_p ?? string.Empty;
            objComando.Parameters.Add("@CODPAI", SqlDbType.VarChar).Value = strPaisOrigen_p ?? string.Empty;
            objComando.Parameters.Add("@CODPAIDES", SqlDbType.VarChar).Value = strPaisDestino_p ?? string.Empty;
            objComando.Parameters.Add("@CODREG", SqlDbType.VarChar).Value = strRegional_p ?? string.Empty;
            objComando.Parameters.Add("@CODOFI", SqlDbType.VarChar).Value = strOficina_p ?? string.Empty;

            SqlDataAdapter dapGuias = new SqlDataAdapter(objComando);
            DataSet dtstGuias = new DataSet();

            dapGuias.Fill(dtstGuias, "ENV_GUIA");

            return dtstGuias;
        }

        /// <summary>
        /// Calls the stored procedure ENV_GETGUIASPAISFECHAS for a date range and returns its two
        /// result sets, linked as countries and guide counts. The dates are always sent, while
        /// country and regional parameters are left out of the call when their argument is empty.
        /// </summary>
        public static DataSet TraerGuiasPais(string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p, 
            DateTime dtFechaInicial_p, DateTime dtFechaFinal_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            SqlCommand comando = new SqlCommand("ENV_GETGUIASPAISFECHAS", objConexion);
            comando.CommandType = CommandType.StoredProcedure;

            // Dates go as DateTime parameters with their time part intact, unlike the text
            // queries, which reduce them to yyyyMMdd.
            SqlParameter fechaInicial = new SqlParameter("@FECHAINICIAL", SqlDbType.DateTime);
            fechaInicial.Value = dtFechaInicial_p;
            comando.Parameters.Add(fechaInicial);

            SqlParameter fechaFinal = new SqlParameter("@FECHAFINAL", SqlDbType.DateTime);
            fechaFinal.Value = dtFechaFinal_p;
            comando.Parameters.Add(fechaFinal);

            if (strPaisOrigen_p != null && strPaisOrigen_p != string.Empty)
            {
                // Country codes are declared as VarChar of size 3, and a longer input value is
                // truncated to that size when sent.
                SqlParameter strPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
                strPaisOrigen.Value = strPaisOrigen_p;
                comando.Parameters.Add(strPaisOrigen);
            }

            if (strPaisDestino_p != null && strPaisDestino_p != string.Empty)
            {
                SqlParameter strPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                strPaisDestino.Value = strPaisDestino_p;
                comando.Parameters.Add(strPaisDestino);
            }

            if (strRegional_p != string.Empty)
            {
                // The regional is declared as VarChar of size 5.
                SqlParameter strRegional = new SqlParameter("@CODREGIONAL", SqlDbType.VarChar, 5);
                strRegional.Value = strRegional_p;
                comando.Parameters.Add(strRegional);
            }

            // The connection is opened here and closed in the finally block, so it is released
            // even when Fill throws; Fill leaves a connection that is already open as it found it.
            objConexion.Open();

            SqlDataAdapter adapter = new SqlDataAdapter(comando);
            DataSet dtstPaises = new DataSet();

            try
            {
                adapter.Fill(dtstPaises);
            }
            finally
            {
                objConexion.Close();
            }

            // The procedure must return at least two result sets, because with fewer, Tables[1]
            // throws. The names given here are the ones the relation below and callers rely on.
            dtstPaises.Tables[0].TableName = "PAISESORIGEN";
            dtstPaises.Tables[1].TableName = "CANTIDADGUIAS";

            DataTable paises = dtstPaises.Tables["PAISESORIGEN"];
            DataTable guias = dtstPaises.Tables["CANTIDADGUIAS"];

            // Setting PAIS_ORIGEN as the primary key requires each origin country to appear only
            // once in the first result set; a duplicate makes this assignment throw.
            paises.PrimaryKey = new DataColumn[] { paises.Columns["PAIS_ORIGEN"] };

            // By default Relations.Add also creates a unique constraint on the parent column and a
            // foreign key on the child, so every PAIS_ORIGEN in CANTIDADGUIAS must exist in
            // PAISESORIGEN or the call throws. Callers can then walk from a country row to its
            // count rows through the relation named Pais_Guias.
            dtstPaises.Relations.Add("Pais_Guias", new DataColumn[] { paises.Columns["PAIS_ORIGEN"] }, new DataColumn[] { guias.Columns["PAIS_ORIGEN"] });

            return dtstPaises;
        }

        /// <summary>
        /// Calls ENV_GETGUIASRECIBIDASPAIS for a date range, with optional origin country,
        /// destination country, current state and master guide, and returns its first result set
        /// named GUIASRECIBIDAS. Each optional parameter is added only when its argument is
        /// non-empty.
        /// </summary>
        public static DataSet TraerGuiasRecibidaPais(string strPaisOrigen_p, string strPaisDestino_p,
            DateTime dtFechaInicial_p, DateTime dtFechaFinal_p, string strEstadoActual_p, string strGuiaMaestra_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            SqlCommand comando = new SqlCommand("ENV_GETGUIASRECIBIDASPAIS", objConexion);
            comando.CommandType = CommandType.StoredProcedure;

            SqlParameter fechaInicial = new SqlParameter("@FECHAINICIAL", SqlDbType.DateTime);
            fechaInicial.Value = dtFechaInicial_p;
            comando.Parameters.Add(fechaInicial);

            SqlParameter fechaFinal = new SqlParameter("@FECHAFINAL", SqlDbType.DateTime);
            fechaFinal.Value = dtFechaFinal_p;
            comando.Parameters.Add(fechaFinal);

            if (strPaisOrigen_p != null && strPaisOrigen_p != string.Empty)
            {
                SqlParameter strPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
                strPaisOrigen.Value = strPaisOrigen_p;
                comando.Parameters.Add(strPaisOrigen);
            }

            if (strPaisDestino_p != null && strPaisDestino_p != string.Empty)
            {
                SqlParameter strPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                strPaisDestino.Value = strPaisDestino_p;
                comando.Parameters.Add(strPaisDestino);
            }

            if (strEstadoActual_p != string.Empty)
            {
                // The state arrives as a string but is declared as an Int parameter, so it must
                // convert to a whole number when the command runs.
                SqlParameter strEstadoActual = new SqlParameter("@CODTIPOEST", SqlDbType.Int);
                strEstadoActual.Value = strEstadoActual_p;
                comando.Parameters.Add(strEstadoActual);
            }

            if (strGuiaMaestra_p != string.Empty)
            {
                // The master guide code is sent as VarChar of size 50.
                SqlParameter strGuiaMaestra = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
                strGuiaMaestra.Value = strGuiaMaestra_p;
                comando.Parameters.Add(strGuiaMaestra);
            }

            // Same pattern as TraerGuiasPais: open the connection, fill, and close it in finally
            // even when the fill fails.
            objConexion.Open();

            SqlDataAdapter adapter = new SqlDataAdapter(comando);
            DataSet dtstPaises = new DataSet();
            try
            {
                adapter.Fill(dtstPaises);
            }
            finally
            {
                objConexion.Close();
            }
            // Only the first result set is renamed; any further sets keep the adapter's default
            // names.
            dtstPaises.Tables[0].TableName = "GUIASRECIBIDAS";

            return dtstPaises;
        }

        /// <summary>
        /// Filters by origin country, issuing office and state, and keeps only guides registered on
        /// or after dtFechaMaxima_p. The date condition is always applied, so the query always has
        /// a WHERE clause; results go into a table named ENV_GUIA and include CODCIUDES and
        /// CODOFIBOL.
        /// </summary>
        public static DataSet TraerGuias(string strPaisOrigen_p, string strOficina_p, int intEstado_p, DateTime dtFechaMaxima_p)
        {
            string strSQL = string.Empty;
            string strFiltro = string.Empty;

            strSQL = "SELECT ENV_GUIA.CODOFI, ENV_GUIA.CONGUI, (ENV_GUIA.CODOFI + ENV_GUIA.CONGUI) CONSEC, (ENV_GUIA.APECLI+ ' ' + ENV_GUIA.NOMCLI) AS NOMREM,  ENV_GUIA.NOMEST, ENV_GUIA.FECREGGUI, ENV_GUIA.VALPAG, ENV_GUIA.PESPAQ,ENV_GUIA.CODCIUDES, ENV_GUIA.CODOFIBOL";
            // The inner join to GEN_OFICINAS on the bag office drops guides whose CODOFIBOL has no
            // office row, even though this method neither selects nor filters any office column.
            strSQL += " FROM ENV_GUIA INNER JOIN GEN_OFICINAS ON ENV_GUIA.CODOFIBOL = GEN_OFICINAS.CODOFI";

            if (strPaisOrigen_p != string.Empty)
            {
                strFiltro = "WHERE ENV_GUIA.CODPAI = @CODPAI";
            }

            if (strOficina_p != string.Empty)
            {
                // The conditional operator chooses WHERE for the first condition and AND for later
                // ones, so when no country is given, this office condition opens the clause.
                strFiltro += (strFiltro == string.Empty ? "WHERE " : " AND ") + "ENV_GUIA.CODOFI= @CODOFI";
            }

            if (intEstado_p != -1)
            {
                strFiltro += (strFiltro == string.Empty ? "WHERE " : " AND ") + "ENV_GUIA.CODEST = " + intEstado_p.ToString();
            }

            // The date is reduced to a yyyyMMdd literal, so the comparison starts at midnight of
            // that day and includes every guide registered that day or later.
            strFiltro += (strFiltro == string.Empty ? "WHERE " : " AND ") + "ENV_GUIA.FECREGGUI >= '" + dtFechaMaxima_p.ToString("yyyyMMdd") + "'";

            strSQL = strSQL + " " + strFiltro;

            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand(strSQL, objConexion);
            objComando.CommandType = CommandType.Text;
            // Both parameters are bound even when their condition is absent from the text.
            objComando.Parameters.Add("@CODPAI", SqlDbType.VarChar).Value = strPaisOrigen_p ?? string.Empty;
            objComando.Parameters.Add("@CODOFI", SqlDbType.VarChar).Value = strOficina_p ?? string.Empty;

            SqlDataAdapter dapGuias = new SqlDataAdapter(objComando);
            DataSet dtstGuias = new DataSet();

            dapGuias.Fill(dtstGuias, "ENV_GUIA");

            return dtstGuias;
        }

        /// <summary>
        /// Returns guides whose age in days since registration has reached the DIAS_ENTULADO of
        /// their matching delivery-time row, filtered by the other arguments and sorted by joined
        /// consecutive and then newest registration. The office argument filters the issuing office
        /// CODOFI, and the columns include recipient name, address, shipping type name and PEDIDO1.
        /// </summary>
        public static DataSet TraerGuiasDistribuir(string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p, string strOficina_p, int intEstado_p,
            int intTipoEmbolsado_p, int intClienteConocido_p, int intTipoEntrega_p)
        {
            string strSQL = "";
            string strFiltro = "";

            strSQL = "	SELECT	ENV_GUIA.CODOFI, ENV_GUIA.CONGUI, (ENV_GUIA.CODOFI + ENV_GUIA.CONGUI) CONSEC, (ENV_GUIA.APECLI+ ' ' + ENV_GUIA.NOMCLI) AS NOMREM,  ENV_GUIA.NOMEST, ENV_GUIA.FECREGGUI, ENV_GUIA.VALPAG, ENV_GUIA.PESPAQ, ENV_GUIA.CODOFIBOL, PRD_TIPOSENVIO.NOMTIPENV, ENV_GUIA.CODTIPENV, (ENV_GUIA.APEDES+ ' ' + ENV_GUIA.NOMDES) AS NOMDEST, ENV_GUIA.DIRDES, PEDIDO1 ";
            strSQL += "	FROM	ENV_GUIA ";
            strSQL += "			INNER JOIN GEN_OFICINAS ON ENV_GUIA.CODOFIBOL = GEN_OFICINAS.CODOFI";
            // The delivery-time row must match on office, origin country, origin city, destination
            // country, product and shipping type; if any of the six differs, the joined columns
            // are null.
            strSQL += "			LEFT OUTER JOIN GEN_TIEMPOSENTREGA ON ENV_GUIA.CODOFI = GEN_TIEMPOSENTREGA.CODOFI ";
            strSQL += "				AND ENV_GUIA.CODPAI = GEN_TIEMPOSENTREGA.CODPAIORI ";
            strSQL += "				AND ENV_GUIA.CODCIU = GEN_TIEMPOSENTREGA.CODCIUORI ";
            strSQL += "				AND ENV_GUIA.CODPAIDES = GEN_TIEMPOSENTREGA.CODPAIDES ";
            strSQL += "				AND ENV_GUIA.CODPRD = GEN_TIEMPOSENTREGA.CODPRD ";
            strSQL += "				AND ENV_GUIA.CODTIPENV = GEN_TIEMPOSENTREGA.CODTIPENV ";
            // NOMTIPENV comes from this left join, so a guide whose shipping type has no
            // PRD_TIPOSENVIO row is still returned, with a null name.
            strSQL += "			LEFT OUTER JOIN PRD_TIPOSENVIO ON PRD_TIPOSENVIO.CODTIPENV = ENV_GUIA.CODTIPENV ";

            if (strPaisOrigen_p != "")
            {
                strFiltro = "WHERE ENV_GUIA.CODPAI = @CODPAI";
            }

            if (strPaisDestino_p != "")
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.CODPAIDES = @CODPAIDES";
                else
                    strFiltro = "WHERE ENV_GUIA.CODPAIDES = @CODPAIDES";
            }

            if (strRegional_p != "")
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND GEN_OFICINAS.CODREG = @CODREG";
                else
                    strFiltro = "WHERE GEN_OFICINAS.CODREG = @CODREG";
            }

            if (strOficina_p != "")
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.CODOFI= @CODOFI";
                else
                    strFiltro = "WHERE ENV_GUIA.CODOFI = @CODOFI";
            }

            if (intEstado_p != -1)
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.CODEST = " + intEstado_p.ToString();
                else
                    strFiltro = "WHERE ENV_GUIA.CODEST = " + intEstado_p.ToString();
            }

            if (intTipoEmbolsado_p != -1)
            {
                // The bagging type keeps only guides whose shipping type is listed in
                // PRD_TIPOEMBOLSADODET under that CODTIPEMB, and the type code goes into the text
                // as a number.
                strFiltro += (strFiltro == string.Empty ? "WHERE " : " AND ") + string.Format("ENV_GUIA.CODTIPENV IN (SELECT CODTIPENV FROM PRD_TIPOEMBOLSADODET WHERE CODTIPEMB = {0}) ", intTipoEmbolsado_p);
            }

            if (intClienteConocido_p != -1)
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.INDCLICON = " + intClienteConocido_p.ToString();
                else
                    strFiltro = "WHERE ENV_GUIA.INDCLICON = " + intClienteConocido_p.ToString();
            }

            if (intTipoEntrega_p != -1)
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.INDENTDOM = " + intTipoEntrega_p.ToString();
                else
                    strFiltro = "WHERE ENV_GUIA.INDENTDOM = " + intTipoEntrega_p.ToString();
            }

            // DATEDIFF with "d" counts day boundaries from FECREGGUI up to the value
            // General.TraerHora returns for the origin country, which is placed in the text as a
            // quoted literal. ISNULL turns a missing delivery-time row into 0. For example, a
            // guide registered three days earlier with DIAS_ENTULADO 5 gives 3 >= 5 and is left
            // out until the count reaches 5.
            if (strFiltro != "")
                strFiltro = strFiltro + " AND (DATEDIFF (\"d\", ENV_GUIA.FECREGGUI,'" + BraneTro.Utilidades.General.TraerHora(strPaisOrigen_p) + "') >= ISNULL(GEN_TIEMPOSENTREGA.DIAS_ENTULADO,0))";
            else
                strFiltro = "WHERE (DATEDIFF (\"d\", ENV_GUIA.FECREGGUI,'" + BraneTro.Utilidades.General.TraerHora(strPaisOrigen_p) + "') >= ISNULL(GEN_TIEMPOSENTREGA.DIAS_ENTULADO,0))";

            if (strFiltro != "")
                strSQL = strSQL + " " + strFiltro;

            // Rows are sorted as text by the joined office-and-consecutive string, then by
            // registration date, newest first.
            strSQL += "	ORDER BY (ENV_GUIA.CODOFI + ENV_GUIA.CONGUI), ENV_GUIA.FECREGGUI DESC";

            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand(strSQL, objConexion);
            objComando.CommandType = CommandType.Text;
            // All four parameters are bound regardless of which conditions were added.
            objComando.Parameters.Add("@CODPAI", SqlDbType.VarChar).Value = strPaisOrigen_p ?? string.Empty;
            objComando.Parameters.Add("@CODPAIDES", SqlDbType.VarChar).Value = strPaisDestino_p ?? string.Empty;
            objComando.Parameters.Add("@CODREG", SqlDbType.VarChar).Value = strRegional_p ?? string.Empty;
            objComando.Parameters.Add("@CODOFI", SqlDbType.VarChar).Value = strOficina_p ?? string.Empty;

            SqlDataAdapter dapGuias = new SqlDataAdapter(objComando);
            DataSet dtstGuias = new DataSet();

            dapGuias.Fill(dtstGuias, "ENV_GUIA");

            return dtstGuias;
        }

        /// <summary>
        /// Uses the same query shape as TraerGuiasDistribuir, including the delivery-time age
        /// condition and the ordering. The office argument filters the bag office CODOFIBOL instead
        /// of the issuing office, and the columns end with CODCIUDES instead of recipient data.
        /// </summary>
        public static DataSet TraerGuiasEmbolsado(string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p, string strOficina_p, int intEstado_p,
            int intTipoEmbolsado_p, int intClienteConocido_p, int intTipoEntrega_p)
        {
            string strSQL = "";
            string strFiltro = "";

            strSQL = "	SELECT	ENV_GUIA.CODOFI, ENV_GUIA.CONGUI, (ENV_GUIA.CODOFI + ENV_GUIA.CONGUI) CONSEC, (ENV_GUIA.APECLI+ ' ' + ENV_GUIA.NOMCLI) AS NOMREM, ENV_GUIA.NOMEST, ENV_GUIA.FECREGGUI, ENV_GUIA.VALPAG, ENV_GUIA.PESPAQ, ENV_GUIA.CODOFIBOL, PRD_TIPOSENVIO.NOMTIPENV, ENV_GUIA.CODTIPENV, ENV_GUIA.CODCIUDES ";
            strSQL += "	FROM	ENV_GUIA ";
            strSQL += "			INNER JOIN GEN_OFICINAS ON ENV_GUIA.CODOFIBOL = GEN_OFICINAS.CODOFI";
            strSQL += "			LEFT OUTER JOIN GEN_TIEMPOSENTREGA ON ENV_GUIA.CODOFI = GEN_TIEMPOSENTREGA.CODOFI ";
            strSQL += "				AND ENV_GUIA.CODPAI = GEN_TIEMPOSENTREGA.CODPAIORI ";
            strSQL += "				AND ENV_GUIA.CODCIU = GEN_TIEMPOSENTREGA.CODCIUORI ";
            strSQL += "				AND ENV_GUIA.CODPAIDES = GEN_TIEMPOSENTREGA.CODPAIDES ";
            strSQL += "				AND ENV_GUIA.CODPRD = GEN_TIEMPOSENTREGA.CODPRD ";
            strSQL += "				AND ENV_GUIA.CODTIPENV = GEN_TIEMPOSENTREGA.CODTIPENV ";
            strSQL += "			LEFT OUTER JOIN PRD_TIPOSENVIO ON PRD_TIPOSENVIO.CODTIPENV = ENV_GUIA.CODTIPENV ";

            if (strPaisOrigen_p != "")
            {
                strFiltro = "WHERE ENV_GUIA.CODPAI = @CODPAI";
            }

            if (strPaisDestino_p != "")
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.CODPAIDES = @CODPAIDES";
                else
                    strFiltro = "WHERE ENV_GUIA.CODPAIDES = @CODPAIDES";
            }

            if (strRegional_p != "")
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND GEN_OFICINAS.CODREG = @CODREG";
                else
                    strFiltro = "WHERE GEN_OFICINAS.CODREG = @CODREG";
            }

            if (strOficina_p != "")
            {
                // The office is compared with CODOFIBOL, bound below as @CODOFIBOL, which is also
                // the column the inner join to GEN_OFICINAS uses.
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.CODOFIBOL= @CODOFIBOL";
                else
                    strFiltro = "WHERE ENV_GUIA.CODOFIBOL = @CODOFIBOL";
            }

            if (intEstado_p != -1)
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.CODEST = " + intEstado_p.ToString();
                else
                    strFiltro = "WHERE ENV_GUIA.CODEST = " + intEstado_p.ToString();
            }

            if (intTipoEmbolsado_p != -1)
            {
                // Same bagging-type subquery as in TraerGuiasDistribuir, with the type code
                // written into the text.
                strFiltro += (strFiltro == string.Empty ? "WHERE " : " AND ") + string.Format("ENV_GUIA.CODTIPENV IN (SELECT CODTIPENV FROM PRD_TIPOEMBOLSADODET WHERE CODTIPEMB = {0}) ", intTipoEmbolsado_p);
            }

            if (intClienteConocido_p != -1)
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.INDCLICON = " + intClienteConocido_p.ToString();
                else
                    strFiltro = "WHERE ENV_GUIA.INDCLICON = " + intClienteConocido_p.ToString();
            }

            if (intTipoEntrega_p != -1)
            {
                if (strFiltro != "")
                    strFiltro = strFiltro + " AND ENV_GUIA.INDENTDOM = " + intTipoEntrega_p.ToString();
                else
                    strFiltro = "WHERE ENV_GUIA.INDENTDOM = " + intTipoEntrega_p.ToString();
            }

            // The age condition is always added: a guide stays out until the days since FECREGGUI
            // reach its DIAS_ENTULADO, or zero when no delivery-time row matched.
            if (strFiltro != "")
                strFiltro = strFiltro + " AND (DATEDIFF (\"d\", ENV_GUIA.FECREGGUI,'" + BraneTro.Utilidades.General.TraerHora(strPaisOrigen_p) + "') >= ISNULL(GEN_TIEMPOSENTREGA.DIAS_ENTULADO,0))";
            else
                strFiltro = "WHERE (DATEDIFF (\"d\", ENV_GUIA.FECREGGUI,'" + BraneTro.Utilidades.General.TraerHora(strPaisOrigen_p) + "') >= ISNULL(GEN_TIEMPOSENTREGA.DIAS_ENTULADO,0))";

            if (strFiltro != "")
                strSQL = strSQL + " " + strFiltro;

            strSQL += "	ORDER BY (ENV_GUIA.CODOFI + ENV_GUIA.CONGUI), ENV_GUIA.FECREGGUI DESC";

            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand(strSQL, objConexion);
            objComando.CommandType = CommandType.Text;
            objComando.Parameters.Add("@CODPAI", SqlDbType.VarChar).Value = strPaisOrigen_p ?? string.Empty;
            objComando.Parameters.Add("@CODPAIDES", SqlDbType.VarChar).Value = strPaisDestino_p ?? string.Empty;
            objComando.Parameters.Add("@CODREG", SqlDbType.VarChar).Value = strRegional_p ?? string.Empty;
            // @CODOFIBOL takes strOficina_p, and the four string parameters are bound whether used
            // or not.
            objComando.Parameters.Add("@CODOFIBOL", SqlDbType.VarChar).Value = strOficina_p ?? string.Empty;

            SqlDataAdapter dapGuias = new SqlDataAdapter(objComando);
            DataSet dtstGuias = new DataSet();

            // Results go into a table named ENV_GUIA, as in the other text queries.
            dapGuias.Fill(dtstGuias, "ENV_GUIA");

            return dtstGuias;
        }
    }
}
