/*
 * Queries guide records from ENV_GUIA and related stored procedures and table-valued functions,
 * plus sales summaries, from the database reached through BDAcceso.GetConnectionPVentas, and
 * returns each result as a DataSet or a scalar. Most filters use a sentinel: an empty string, or
 * -1 (or a value not above 0 for some integer codes), means no filter, and any other value adds a
 * condition or a stored-procedure parameter. Filling is left to SqlDataAdapter, which opens and
 * closes the connection around Fill. The two scalar readers open and close the connection
 * explicitly around ExecuteNonQuery and read output parameters afterwards. The class keeps no
 * state, so the methods can be called in any order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Web;
using BRIDEVEL.Componentes.Log;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Envios
{
    /// <summary>
    /// Holds only static query methods and no fields; every call builds its own BDAcceso,
    /// connection, command and adapter.
    /// </summary>
    public class Guia
    {
        public static DataSet TraerGuiasEmbolsado(string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p, string strOficina_p,
        int intTipoEmbolsado_p, int intTipoEntrega_p, string strGuiaMaestra_p, int intCodigoCliente_p, string strApellido_p, string strNombre_p,
        string strTelefonoCliente_p, string strApellidoDest_p, string strNombreDest_p, string strDireccionDest_p, int intClienteConocido_p, int intProducto_p,
        int intTipoEnvio_p, string strFechaRegistro_p, int intEstado_p, string strCollect_p, string strGuia_p, string strPedido_p,
        string strIdentificacionDest_p, int intSuite_p)
        {
           //Clase de acceso a la BD
            BDAcceso objBDAcceso = new BDAcceso();

            //Creamos al conexion
            SqlConnection oconSQL = objBDAcceso.GetConnectionPVentas();

            //Creamos la instancia del comando
            SqlCommand ocomSQL;

            //Creamos el comando para llamar el procedimiento almacenado
            ocomSQL = new SqlCommand("ENV_GETGUIASEMBOLSADO", oconSQL);
            // Because the command is a stored procedure, parameters are matched by name, so each
            // name added below must match the procedure's declaration; a filter that is not added
            // is left to however the procedure treats a missing argument.
            ocomSQL.CommandType = CommandType.StoredProcedure;

            //Creamos la instancia de la variable para llenar el conjunto de datos
            DataSet dstEnvGuias;

            //Cargamos los parametros
            if(strPaisOrigen_p != "")
            {
                // Only the exact empty string skips a string filter, so a null argument still
                // passes the test and its parameter is added to the collection.
                SqlParameter oParCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
                oParCODPAI.Value = strPaisOrigen_p;
                ocomSQL.Parameters.Add(oParCODPAI);
            }

            if(strPaisDestino_p != "")
            {
                SqlParameter oParCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                oParCODPAIDES.Value = strPaisDestino_p;
                ocomSQL.Parameters.Add(oParCODPAIDES);
            }

            if(strRegional_p != "")
            {
                SqlParameter oParCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
                oParCODREG.Value = strRegional_p;
                ocomSQL.Parameters.Add(oParCODREG);
            }

            if(strOficina_p != "")
            {
                SqlParameter oParCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                oParCODOFI.Value = strOficina_p;
                ocomSQL.Parameters.Add(oParCODOFI);
            }

            if(intTipoEmbolsado_p > 0)
            {
                SqlParameter oParCODTIPEMB = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
                oParCODTIPEMB.Value = intTipoEmbolsado_p;
                ocomSQL.Parameters.Add(oParCODTIPEMB);
            }

            // Delivery type goes to a bit parameter, so callers pass 0 or 1 to filter and -1 for
            // no filter; for example 1 sends @INDENTDOM = 1 and -1 leaves it out.
            if(intTipoEntrega_p != -1)
            {
                SqlParameter oParINDENTDOM = new SqlParameter("@INDENTDOM", SqlDbType.Bit);
                oParINDENTDOM.Value = intTipoEntrega_p;
                ocomSQL.Parameters.Add(oParINDENTDOM);
            }

            if(strGuiaMaestra_p != "")
            {
                SqlParameter oParCODREGGUIMAE = new SqlParameter("@CODREGGUIMAE", SqlDbType.VarChar, 5);
                oParCODREGGUIMAE.Value = strGuiaMaestra_p;
                ocomSQL.Parameters.Add(oParCODREGGUIMAE);
            }

            if(intCodigoCliente_p > 0)
            {
                SqlParameter oParCODCLI = new SqlParameter("@CODCLI", SqlDbType.VarChar, 56);
                oParCODCLI.Value = intCodigoCliente_p;
                ocomSQL.Parameters.Add(oParCODCLI);
            }

            if(strApellido_p != "")
            {
                SqlParameter oParAPECLI = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
                oParAPECLI.Value = strApellido_p;
                ocomSQL.Parameters.Add(oParAPECLI);
            }

            if(strNombre_p != "")
            {
                SqlParameter oParNOMCLI = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
                oParNOMCLI.Value = strNombre_p;
                ocomSQL.Parameters.Add(oParNOMCLI);
            }

            if(strTelefonoCliente_p != "")
            {
                SqlParameter oParTELCLI = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
                oParTELCLI.Value = strTelefonoCliente_p;
                ocomSQL.Parameters.Add(oParTELCLI);
            }

            if(strApellidoDest_p != "")
            {
                SqlParameter oParAPEDES = new SqlParameter("@APEDES", SqlDbType.VarChar, 50);
                oParAPEDES.Value = strApellidoDest_p;
                ocomSQL.Parameters.Add(oParAPEDES);
            }

            if(strNombreDest_p != "")
            {
                SqlParameter oParNOMDES = new SqlParameter("@NOMDES", SqlDbType.VarChar, 50);
                oParNOMDES.Value = strNombreDest_p;
                ocomSQL.Parameters.Add(oParNOMDES);
            }

            if(strDireccionDest_p != "")
            {
                SqlParameter oParDIRDES = new SqlParameter("@DIRDES", SqlDbType.VarChar, 100);
                oParDIRDES.Value = strDireccionDest_p;
                ocomSQL.Parameters.Add(oParDIRDES);
            }

            if(intClienteConocido_p != -1)
            {
                SqlParameter oParINDCLICON = new SqlParameter("@INDCLICON", SqlDbType.Bit);
                oParINDCLICON.Value = intClienteConocido_p;
                ocomSQL.Parameters.Add(oParINDCLICON);
            }

            if(intProducto_p > 0)
            {
                SqlParameter oParCODPRD = new SqlParameter("@CODPRD", SqlDbType.Int);
                oParCODPRD.Value = intProducto_p;
                ocomSQL.Parameters.Add(oParCODPRD);
            }

            if(intTipoEnvio_p > 0)
            {
                SqlParameter oParCODTIPENV = new SqlParameter("@CODTIPENV", SqlDbType.Int);
                oParCODTIPENV.Value = intTipoEnvio_p;
                ocomSQL.Parameters.Add(oParCODTIPENV);
            }

            // The registration date arrives as text but is bound to a DateTime parameter, so the
            // string must be convertible to a date, otherwise the call fails when Fill executes
            // the command.
            if(strFechaRegistro_p != "")
            {
                SqlParameter oParFECREGGUI = new SqlParameter("@FECREGGUI", SqlDbType.DateTime);
                oParFECREGGUI.Value = strFechaRegistro_p;
                ocomSQL.Parameters.Add(oParFECREGGUI);
            }

            if(intEstado_p != -1)
            {
                SqlParameter oParCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
                oParCODEST.Value = intEstado_p;
                ocomSQL.Parameters.Add(oParCODEST);
            }

            if(strCollect_p != "" && strCollect_p != "Todos")
            {
                SqlParameter oParINDCOLLECT = new SqlParameter("@INDCOLLECT", SqlDbType.Bit);
                oParINDCOLLECT.Value = strCollect_p;
                ocomSQL.Parameters.Add(oParINDCOLLECT);
            }

            if(strGuia_p != "")
            {
                SqlParameter oParGUIA = new SqlParameter("@GUIA", SqlDbType.VarChar, 56);
                oParGUIA.Value = strGuia_p;
                ocomSQL.Parameters.Add(oParGUIA);
            }

            // The order number is sent as @PEDIDO1; the procedure's parameter name, not the local
            // variable name, is what has to match.
            if(strPedido_p != "")
            {
                SqlParameter oParPEDIDO = new SqlParameter("@PEDIDO1", SqlDbType.VarChar, 20);
                oParPEDIDO.Value = strPedido_p;
                ocomSQL.Parameters.Add(oParPEDIDO);
            }

            if(strIdentificacionDest_p != "")
            {
                SqlParameter oParIDEDES = new SqlParameter("@IDEDES", SqlDbType.VarChar, 20);
                oParIDEDES.Value = strIdentificacionDest_p;
                ocomSQL.Parameters.Add(oParIDEDES);
            }

            if(intSuite_p > 0)
            {
                SqlParameter oParCLIEXT = new SqlParameter("@CLIEXT", SqlDbType.Int);
                oParCLIEXT.Value = intSuite_p;
                ocomSQL.Parameters.Add(oParCLIEXT);
            }

            // Creamos del Data Adapter
            SqlDataAdapter odadSQL = new SqlDataAdapter(ocomSQL);

            // Creamos el DataSet a cargar
            dstEnvGuias = new DataSet();

            // Llenamos el DataSet
            odadSQL.Fill(dstEnvGuias, "ENV_GUIAEMBOLSADO");

            // The returned set holds a single table named ENV_GUIAEMBOLSADO; the adapter opened
            // and closed the connection itself because it was still closed when Fill started.
            return dstEnvGuias;
        }
        
        /// <summary>
        /// Builds a text query over ENV_GUIA joined to the office in CODOFIBOL, the delivery-time
        /// table and the shipment-type table, filters it by the given codes and by client
        /// (intUsuario_p), and returns the guides in table ENV_GUIA. Country, region and office are
        /// bound as parameters; the integer filters are written into the SQL text as numbers, each
        /// skipped at -1.
        /// </summary>
        public static DataSet TraerGuiasEmbolsadoClienteCorp(string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p, string strOficina_p, int intEstado_p, int intTipoEmbolsado_p, int intClienteConocido_p, int intTipoEntrega_p, int intUsuario_p)
        {

            //Variable que contendra la sentencia a ejecutar
            string strSQL = "";
            // strWhere starts empty, and each active filter either opens it with WHERE or extends
            // it with AND, so a filter can be added, removed or reordered on its own as long as
            // that pattern is kept.
            string strWhere = "";
            // CONSEC concatenates office and consecutive, the same expression the ORDER BY sorts
            // on; NOMREM joins the sender's surname and name with a space.
            strSQL = "	SELECT	ENV_GUIA.CODOFI, ENV_GUIA.CONGUI, (ENV_GUIA.CODOFI + ENV_GUIA.CONGUI) CONSEC, (ENV_GUIA.APECLI+ ' ' + ENV_GUIA.NOMCLI) AS NOMREM,  ENV_GUIA.NOMEST, ENV_GUIA.FECREGGUI, ENV_GUIA.VALPAG, ENV_GUIA.PESPAQ, ENV_GUIA.CODOFIBOL, PRD_TIPOSENVIO.NOMTIPENV, ENV_GUIA.CODTIPENV ";
            strSQL = strSQL + "	FROM	ENV_GUIA ";
            strSQL = strSQL + "			INNER JOIN GEN_OFICINAS ON ENV_GUIA.CODOFIBOL = GEN_OFICINAS.CODOFI";
            // The LEFT OUTER JOIN keeps guides with no delivery-time row for their office, origin
            // country, city, destination, product and shipment-type combination; for those
            // DIAS_ENTULADO is NULL, and the age test below treats it as 0.
            strSQL = strSQL + "			LEFT OUTER JOIN GEN_TIEMPOSENTREGA ON ENV_GUIA.CODOFI = GEN_TIEMPOSENTREGA.CODOFI ";
            strSQL = strSQL + "				AND ENV_GUIA.CODPAI = GEN_TIEMPOSENTREGA.CODPAIORI ";
            strSQL = strSQL + "				AND ENV_GUIA.CODCIU = GEN_TIEMPOSENTREGA.CODCIUORI ";
            strSQL = strSQL + "				AND ENV_GUIA.CODPAIDES = GEN_TIEMPOSENTREGA.CODPAIDES ";
            strSQL = strSQL + "				AND ENV_GUIA.CODPRD = GEN_TIEMPOSENTREGA.CODPRD ";
            strSQL = strSQL + "				AND ENV_GUIA.CODTIPENV = GEN_TIEMPOSENTREGA.CODTIPENV ";
            strSQL = strSQL + "			LEFT OUTER JOIN PRD_TIPOSENVIO ON PRD_TIPOSENVIO.CODTIPENV = ENV_GUIA.CODTIPENV ";
            if (strPaisOrigen_p != "")
                strWhere = "WHERE ENV_GUIA.CODPAI = @CODPAI";

            if (strPaisDestino_p != "")
            {
                if (strWhere != "")
                    strWhere = strWhere + " AND ENV_GUIA.CODPAIDES = @CODPAIDES";
                else
                    strWhere = "WHERE ENV_GUIA.CODPAIDES = @CODPAIDES";
            }

            // The region filter tests GEN_OFICINAS, reached through the INNER JOIN on CODOFIBOL,
            // while the office filter tests ENV_GUIA.CODOFI, so the two can refer to different
            // offices of the same guide.
            if (strRegional_p != "")
            {
                if (strWhere != "")
                    strWhere = strWhere + " AND GEN_OFICINAS.CODREG = @CODREG";
                else
                    strWhere = "WHERE GEN_OFICINAS.CODREG = @CODREG";
            }

            if (strOficina_p != "")
            {
                if (strWhere != "")
                    strWhere = strWhere + " AND ENV_GUIA.CODOFI= @CODOFI";
                else
                    strWhere = "WHERE ENV_GUIA.CODOFI = @CODOFI";
            }

            // State, client, known-client and delivery-type values are concatenated into the SQL
            // as integers with -1 meaning no filter; 0 is a real value, for example
            // intClienteConocido_p = 0 adds ENV_GUIA.INDCLICON = 0.
            if (intEstado_p != -1)
            {
                if (strWhere != "")
                    strWhere = strWhere + " AND ENV_GUIA.CODEST = " + intEstado_p;
                else
                    strWhere = "WHERE ENV_GUIA.CODEST = " + intEstado_p;
            }

            if (intUsuario_p != -1)
            {
                if (strWhere != "")
                    strWhere = strWhere + " AND ENV_GUIA.CODCLI = " + intUsuario_p;
                else
                    strWhere = "WHERE ENV_GUIA.CODCLI = " + intUsuario_p;
            }
           

            // The embolsado type is matched indirectly: a guide qualifies when its shipment type
            // is one of the types listed for that embolsado code in PRD_TIPOEMBOLSADODET.
            if (intTipoEmbolsado_p != -1)
            {
                if (strWhere != "")
                    strWhere = strWhere + " AND ENV_GUIA.CODTIPENV IN (SELECT CODTIPENV FROM PRD_TIPOEMBOLSADODET WHERE CODTIPEMB = " + intTipoEmbolsado_p + ") ";
                else
                    strWhere = "WHERE ENV_GUIA.CODTIPENV IN (SELECT CODTIPENV FROM PRD_TIPOEMBOLSADODET WHERE CODTIPEMB = " + intTipoEmbolsado_p + ") ";
            }

            if (intClienteConocido_p != -1)
            {
                if (strWhere != "")
                    strWhere = strWhere + " AND ENV_GUIA.INDCLICON = " + intClienteConocido_p;
                else
                    strWhere = "WHERE ENV_GUIA.INDCLICON = " + intClienteConocido_p;
            }

            if (intTipoEntrega_p != -1)
            {
                if (strWhere != "")
                    strWhere = strWhere + " AND ENV_GUIA.INDENTDOM = " + intTipoEntrega_p;
                else
                    strWhere = "WHERE ENV_GUIA.INDENTDOM = " + intTipoEntrega_p;

            }

            // The age condition is always appended, so the final query always has a WHERE clause.
            // A guide passes when the day boundaries between its registration and the value from
            // Utilidades.General.TraerHora for the origin country, quoted into the SQL, are at
            // least DIAS_ENTULADO; with DIAS_ENTULADO = 3, a guide 2 days old is left out and one
            // 3 days old is kept.
            if (strWhere != "")
            {
                strWhere = strWhere + " AND (DATEDIFF (\"d\", ENV_GUIA.FECREGGUI,'" + Utilidades.General.TraerHora(strPaisOrigen_p) + "') >= ISNULL(GEN_TIEMPOSENTREGA.DIAS_ENTULADO,0))";
            }
            else
            {
                strWhere = "WHERE (DATEDIFF (\"d\", ENV_GUIA.FECREGGUI,'" + Utilidades.General.TraerHora(strPaisOrigen_p) + "') >= ISNULL(GEN_TIEMPOSENTREGA.DIAS_ENTULADO,0))";
            }

              
            // For example, with only intEstado_p = 5 set and every other filter unset, the text
            // ends in WHERE ENV_GUIA.CODEST = 5 AND (DATEDIFF(...) >= ISNULL(...)), followed by
            // the ORDER BY.
            strSQL = strSQL + " " + strWhere;
            // Guides are sorted by the concatenated office-plus-consecutive key, with the newest
            // registration first within the same key.
            strSQL = strSQL + "	ORDER BY (ENV_GUIA.CODOFI + ENV_GUIA.CONGUI), ENV_GUIA.FECREGGUI DESC";
            //-----------------------------------------------------------------
            //Creamos la conexión a la Base de datos
            //-----------------------------------------------------------------
            //Creamos la instancia de la clase de acceso a la BD
            BDAcceso objBDAcceso = new BDAcceso();

            //Creamos la conexión
            SqlConnection oconSQL = objBDAcceso.GetConnectionPVentas();
     
            //Creamos el comando SQL
            SqlCommand ocomSQL = new SqlCommand(strSQL, oconSQL);
            // The parameters bound below must mirror the named placeholders put into strWhere.
            // Each one is added under the same empty-string test that added its condition, so
            // changing one test without the other leaves either an undeclared variable or an
            // unused parameter. A null argument passes the test and is bound as an empty string
            // through ??.
            ocomSQL.CommandType = CommandType.Text;

            //Parametros de los filtros
            if (strPaisOrigen_p != "")
                ocomSQL.Parameters.Add("@CODPAI", SqlDbType.VarChar, 3).Value = strPaisOrigen_p ?? "";
            if (strPaisDestino_p != "")
                ocomSQL.Parameters.Add("@CODPAIDES", SqlDbType.VarChar, 3).Value = strPaisDestino_p ?? "";
            if (strRegional_p != "")
                ocomSQL.Parameters.Add("@CODREG", SqlDbType.VarChar, 5).Value = strRegional_p ?? "";
            if (strOficina_p != "")
                ocomSQL.Parameters.Add("@CODOFI", SqlDbType.VarChar, 6).Value = strOficina_p ?? "";

            //Creamos el Data Adapter
            SqlDataAdapter odadSQL = new SqlDataAdapter(ocomSQL);

            //Creamos la instancia del DataSet
            DataSet dstDatos = new DataSet();

            //Llenamos el Dataset
            odadSQL.Fill(dstDatos, "ENV_GUIA");

            //Retornamos el resultado
            return dstDatos;
        }

        /// <summary>
        /// Returns three tables from the table-valued function ENV_GUIASRANGOFECHAS for the same
        /// range: every row (ENV_GUIAS), the distinct country and region list (ENV_REGIONALESGUIAS)
        /// and the distinct country, region and office list (ENV_OFICINASGUIAS). The dates are
        /// written into the SQL text as MM/dd/yyyy, so any time of day is dropped, and the function
        /// is queried once per table.
        /// </summary>
        public static DataSet TraerGuiasRangoFechas(DateTime fecFechaInicial_p, DateTime fecFechaFinal_p)
        {
           //Clase de acceso a la BD
            BDAcceso objBDAcceso = new BDAcceso();

            //Creamos al conexion
            SqlConnection oconSQL = objBDAcceso.GetConnectionPVentas();

            // Creamos del Data Adapter
            SqlDataAdapter odadSQL = new SqlDataAdapter("SELECT * FROM dbo.ENV_GUIASRANGOFECHAS('" + fecFechaInicial_p.ToString("MM/dd/yyyy") + "', '" + fecFechaFinal_p.ToString("MM/dd/yyyy") + "')", oconSQL);

            // Creamos el DataSet a cargar
            DataSet dstEnvGuias = new DataSet();

            // Llenamos el DataSet
            odadSQL.Fill(dstEnvGuias, "ENV_GUIAS");

            //Guardamos las regionales
            SqlDataAdapter odadSQL1 = new SqlDataAdapter("SELECT DISTINCT CODPAI, CODREG, NOMREG FROM dbo.ENV_GUIASRANGOFECHAS('" + fecFechaInicial_p.ToString("MM/dd/yyyy") + "', '" + fecFechaFinal_p.ToString("MM/dd/yyyy") + "')", oconSQL);
            // Fill adds this as a separate table in the same DataSet because the table name
            // differs; reusing an existing name would add the rows to that table instead.
            odadSQL1.Fill(dstEnvGuias, "ENV_REGIONALESGUIAS");

            //Guardamos las oficinas
            SqlDataAdapter odadSQL2 = new SqlDataAdapter("SELECT DISTINCT CODPAI, CODREG, CODOFI, NOMOFI FROM dbo.ENV_GUIASRANGOFECHAS('" + fecFechaInicial_p.ToString("MM/dd/yyyy") + "', '" + fecFechaFinal_p.ToString("MM/dd/yyyy") + "')", oconSQL);
            odadSQL2.Fill(dstEnvGuias, "ENV_OFICINASGUIAS");

            return dstEnvGuias;
        }

        /// <summary>
        /// Runs ENV_GETVENTASOTROSCOBROS and shapes its result into a related DataSet: the first
        /// three result sets are renamed OtrosCobros, Regionales and Oficinas, keyed, and linked so
        /// that a region row leads to its offices and an office row to its sales. Unlike the guide
        /// queries, every parameter is always sent, with an empty string turned into DBNull.
        /// </summary>
        public static DataSet TraerVentasOtrosCobros(DateTime fecFechaInicial_p, DateTime fecFechaFinal_p, string pCodigoPais, string pCodigoRegional, string pCodigoOficina, string pLoginUsuario)
        {
            //Clase de acceso a la BD
            BDAcceso objBDAcceso = new BDAcceso();

            //Creamos al conexion
            SqlConnection oconSQL = objBDAcceso.GetConnectionPVentas();

            //Instancia de el comando y le asignamos la conexión
            SqlCommand ocomSQL = new SqlCommand("ENV_GETVENTASOTROSCOBROS", oconSQL);

            //Tipo procedimiento almacenado
            ocomSQL.CommandType = CommandType.StoredProcedure;

            //Parametros
            //Fecha inicial
            SqlParameter parFecIni = new SqlParameter("@pFECINI", SqlDbType.DateTime);
            parFecIni.Value = fecFechaInicial_p;
            ocomSQL.Parameters.Add(parFecIni);
            
            //Fecha Fin
            SqlParameter parFecFin = new SqlParameter("@pFECFIN", SqlDbType.DateTime);
            parFecFin.Value = fecFechaFinal_p;
            ocomSQL.Parameters.Add(parFecFin);

            //Código Pais
            SqlParameter parCODPAI = new SqlParameter("@pCODPAI", SqlDbType.VarChar, 3);
            // An empty code becomes DBNull so the procedure receives SQL NULL rather than an empty
            // string; only String.Empty triggers this, and a null argument is assigned unchanged.
            if (pCodigoPais == String.Empty) { parCODPAI.Value = DBNull.Value; } else { parCODPAI.Value = pCodigoPais; }
            ocomSQL.Parameters.Add(parCODPAI);

            //Código Regional
            SqlParameter parCODREG = new SqlParameter("@pCODREG", SqlDbType.VarChar, 5);
            if (pCodigoRegional == String.Empty) { parCODREG.Value = DBNull.Value; } else { parCODREG.Value = pCodigoRegional; }
            ocomSQL.Parameters.Add(parCODREG);

            //Código Oficina
            SqlParameter parCODOFI = new SqlParameter("@pCODOFI", SqlDbType.VarChar, 6);
            if (pCodigoOficina == String.Empty) { parCODOFI.Value = DBNull.Value; } else { parCODOFI.Value = pCodigoOficina; }
            ocomSQL.Parameters.Add(parCODOFI);

            //Login Usuario
            SqlParameter parLOGUSU = new SqlParameter("@pLOGUSU", SqlDbType.VarChar, 70);
            if (pLoginUsuario == String.Empty) { parLOGUSU.Value = DBNull.Value; } else { parLOGUSU.Value = pLoginUsuario; }
            ocomSQL.Parameters.Add(parLOGUSU);

            //Data Adapter
            SqlDataAdapter odadSQL = new SqlDataAdapter(ocomSQL);

            //Creamos el DataSet a cargar
            DataSet dstPVentasOtrosCobros = new DataSet();

            //Llenamos el Data Adapter
            odadSQL.Fill(dstPVentasOtrosCobros);

            //Dandole Nombre a las Tablas
            dstPVentasOtrosCobros.Tables[0].TableName = "OtrosCobros";
            // The names depend on result-set order: the procedure must return the sales first,
            // regions second and offices third, and Tables[1] or Tables[2] throws if fewer sets
            // come back.
            dstPVentasOtrosCobros.Tables[1].TableName = "Regionales";
            dstPVentasOtrosCobros.Tables[2].TableName = "Oficinas";

            //Estableciendo las Relaciones
            DataTable dtRegional = dstPVentasOtrosCobros.Tables["Regionales"];
            DataTable dtOficina = dstPVentasOtrosCobros.Tables["Oficinas"];
            DataTable dtOtrosCobros = dstPVentasOtrosCobros.Tables["OtrosCobros"];

            //Primary keys
            dtRegional.PrimaryKey = new DataColumn[] {dtRegional.Columns["CODPAI"], dtRegional.Columns["CODREG"]};
            // Setting a primary key enforces uniqueness, so this throws if the procedure returns
            // two regions with the same country and region, or two offices with the same code.
            dtOficina.PrimaryKey = new DataColumn[] { dtOficina.Columns["CODOFI"] };

            //Relaciones
            dstPVentasOtrosCobros.Relations.Add("Regional_Oficina", new DataColumn[] { dtRegional.Columns["CODPAI"], dtRegional.Columns["CODREG"] }, new DataColumn[] { dtOficina.Columns["CODPAI"], dtOficina.Columns["CODREG"] });
            // Relations.Add also creates constraints by default, so each office's CODPAI and
            // CODREG must exist in Regionales and each sale's CODOFI in Oficinas, or adding the
            // relation throws. Callers can then walk the hierarchy with
            // GetChildRows("Regional_Oficina") and GetChildRows("Oficina_Ventas").
            dstPVentasOtrosCobros.Relations.Add("Oficina_Ventas", dtOficina.Columns["CODOFI"], dtOtrosCobros.Columns["CODOFI"]);

            return dstPVentasOtrosCobros;
        }

        /// <summary>
        /// Takes the same parameters and applies the same table naming, keys and relations as
        /// TraerVentasOtrosCobros, but reads from ENV_GETVENTASOTROSCOBROS1; the same result-set
        /// order and uniqueness rules apply.
        /// </summary>
        public static DataSet TraerVentasOtrosCobros1(DateTime fecFechaInicial_p, DateTime fecFechaFinal_p, string pCodigoPais, string pCodigoRegional, string pCodigoOficina, string pLoginUsuario)
        {
            //Clase de acceso a la BD
            BDAcceso objBDAcceso = new BDAcceso();

            //Creamos al conexion
            SqlConnection oconSQL = objBDAcceso.GetConnectionPVentas();

            //Instancia de el comando y le asignamos la conexión
            SqlCommand ocomSQL = new SqlCommand("ENV_GETVENTASOTROSCOBROS1", oconSQL);

            //Tipo procedimiento almacenado
            ocomSQL.CommandType = CommandType.StoredProcedure;

            //Parametros
            //Fecha inicial
            SqlParameter parFecIni = new SqlParameter("@pFECINI", SqlDbType.DateTime);
            parFecIni.Value = fecFechaInicial_p;
            ocomSQL.Parameters.Add(parFecIni);

            //Fecha Fin
            SqlParameter parFecFin = new SqlParameter("@pFECFIN", SqlDbType.DateTime);
            parFecFin.Value = fecFechaFinal_p;
            ocomSQL.Parameters.Add(parFecFin);

            //Código Pais
            SqlParameter parCODPAI = new SqlParameter("@pCODPAI", SqlDbType.VarChar, 3);
            if (pCodigoPais == String.Empty) { parCODPAI.Value = DBNull.Value; } else { parCODPAI.Value = pCodigoPais; }
            ocomSQL.Parameters.Add(parCODPAI);

            //Código Regional
            SqlParameter parCODREG = new SqlParameter("@pCODREG", SqlDbType.VarChar, 5);
            if (pCodigoRegional == String.Empty) { parCODREG.Value = DBNull.Value; } else { parCODREG.Value = pCodigoRegional; }
            ocomSQL.Parameters.Add(parCODREG);

            //Código Oficina
            SqlParameter parCODOFI = new SqlParameter("@pCODOFI", SqlDbType.VarChar, 6);
            if (pCodigoOficina == String.Empty) { parCODOFI.Value = DBNull.Value; } else { parCODOFI.Value = pCodigoOficina; }
            ocomSQL.Parameters.Add(parCODOFI);

            //Login Usuario
            SqlParameter parLOGUSU = new SqlParameter("@pLOGUSU", SqlDbType.VarChar, 70);
            if (pLoginUsuario == String.Empty) { parLOGUSU.Value = DBNull.Value; } else { parLOGUSU.Value = pLoginUsuario; }
            ocomSQL.Parameters.Add(parLOGUSU);

            //Data Adapter
            SqlDataAdapter odadSQL = new SqlDataAdapter(ocomSQL);

            //Creamos el DataSet a cargar
            DataSet dstPVentasOtrosCobros = new DataSet();

            //Llenamos el Data Adapter
            odadSQL.Fill(dstPVentasOtrosCobros);

            //Dandole Nombre a las Tablas
            dstPVentasOtrosCobros.Tables[0].TableName = "OtrosCobros";
            dstPVentasOtrosCobros.Tables[1].TableName = "Regionales";
            dstPVentasOtrosCobros.Tables[2].TableName = "Oficinas";

            //Estableciendo las Relaciones
            DataTable dtRegional = dstPVentasOtrosCobros.Tables["Regionales"];
            DataTable dtOficina = dstPVentasOtrosCobros.Tables["Oficinas"];
            DataTable dtOtrosCobros = dstPVentasOtrosCobros.Tables["OtrosCobros"];

            //Primary keys
            dtRegional.PrimaryKey = new DataColumn[] { dtRegional.Columns["CODPAI"], dtRegional.Columns["CODREG"] };
            dtOficina.PrimaryKey = new DataColumn[] { dtOficina.Columns["CODOFI"] };

            //Relaciones
            dstPVentasOtrosCobros.Relations.Add("Regional_Oficina", new DataColumn[] { dtRegional.Columns["CODPAI"], dtRegional.Columns["CODREG"] }, new DataColumn[] { dtOficina.Columns["CODPAI"], dtOficina.Columns["CODREG"] });
            dstPVentasOtrosCobros.Relations.Add("Oficina_Ventas", dtOficina.Columns["CODOFI"], dtOtrosCobros.Columns["CODOFI"]);

            return dstPVentasOtrosCobros;
        }

        public static string TraerPais(string strCodigo_p)
        {
            //Creamos la conexion
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection oconSQL = objBDAcceso.GetConnectionPVentas();

            //Creamos la ejecucionm
            SqlCommand ocomSQL = new SqlCommand("GEN_GETPAIS", oconSQL);
            ocomSQL.CommandType = CommandType.StoredProcedure;

            //Parametro de entrada
            SqlParameter parCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parCODPAI.Value = strCodigo_p;
            ocomSQL.Parameters.Add(parCODPAI);

            //Parametro de salida
            SqlParameter parNOMPAI = new SqlParameter("@NOMPAI", SqlDbType.VarChar, 40);
            // The output size of 40 limits the name read back to 40 characters.
            parNOMPAI.Direction = ParameterDirection.Output;
            ocomSQL.Parameters.Add(parNOMPAI);

            //Parametro de salida
            SqlParameter parCULTURA = new SqlParameter("@CULTURA", SqlDbType.VarChar, 5);
            parCULTURA.Direction = ParameterDirection.Output;
            ocomSQL.Parameters.Add(parCULTURA);

            //Ejecutamos
            oconSQL.Open();
            // ExecuteNonQuery needs an open connection, unlike the Fill calls elsewhere, hence the
            // explicit Open and Close; output values are only set once it returns.
            ocomSQL.ExecuteNonQuery();
            oconSQL.Close();

            // If the procedure leaves @NOMPAI as NULL, the value is DBNull and ToString yields an
            // empty string.
            return parNOMPAI.Value.ToString();
        }

        /// <summary>
        /// Reads ENV_GETVENTASDIARIASCONSOLIDADAS for a country in two modes. With bolTraerGuias_p
        /// false it returns only the regions (ENV_REGIONALES) and offices (ENV_OFICINAS) that have
        /// consolidated rows; with true it returns one row per calendar day joined to that day's
        /// consolidated rows (ENV_CONSOLIDADO). Region and office are optional filters, and the
        /// country is always bound.
        /// </summary>
        public static DataSet TraerVentasConsolidadoDias(DateTime fecFechaInicial_p, DateTime fecFechaFinal_p, string strPais_p, string strRegional_p, string strOficina_p, bool bolTraerGuias_p)
        {
            //Creamos la conexion
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection oconSQL = objBDAcceso.GetConnectionPVentas();

            //Variable con la sentencia a ejecutar
            string strSQL = "";

            //Creamos la instancia del ds a retornar
            DataSet dstVentas = new DataSet();

            //Si es falso, solo traemos regionales y oficinas
            if(!bolTraerGuias_p)
            {
                //Regionales
                strSQL = "SELECT DISTINCT GEN_REGIONALES.CODPAI, GEN_REGIONALES.CODREG, GEN_REGIONALES.NOMREG";
                // Dates are written as yyyyMMdd HH:mm:ss with the invariant culture, a digits-only
                // date form that SQL Server reads the same way whatever the session's language or
                // date format.
                strSQL = strSQL + " FROM dbo.ENV_GETVENTASDIARIASCONSOLIDADAS('" + fecFechaInicial_p.ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture) + "', '" + fecFechaFinal_p.ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture) + "', @CODPAI) CONSOLIDADO INNER JOIN GEN_REGIONALES ON CONSOLIDADO.CODPAI = GEN_REGIONALES.CODPAI AND CONSOLIDADO.CODREG = GEN_REGIONALES.CODREG";

                // In the region list only the region filter applies; the office filter is used
                // just for the office list.
                if (strRegional_p != "")
                {
                    strSQL = strSQL + " WHERE CONSOLIDADO.CODREG = @CODREG";
                }

                SqlDataAdapter odadRegionales = new SqlDataAdapter(strSQL, oconSQL);
                // @CODPAI is always bound, with an unset country becoming an empty string, because
                // the function call always references it.
                odadRegionales.SelectCommand.Parameters.Add("@CODPAI", SqlDbType.VarChar, 3).Value = strPais_p ?? "";
                if (strRegional_p != "")
                {
                    odadRegionales.SelectCommand.Parameters.Add("@CODREG", SqlDbType.VarChar, 5).Value = strRegional_p ?? "";
                }
                odadRegionales.Fill(dstVentas, "ENV_REGIONALES");

                //Oficinas
                strSQL = "SELECT DISTINCT CONSOLIDADO.CODPAI, CONSOLIDADO.CODREG, CONSOLIDADO.CODOFI, GEN_OFICINAS.NOMOFI";
                strSQL = strSQL + " FROM dbo.ENV_GETVENTASDIARIASCONSOLIDADAS('" + fecFechaInicial_p.ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture) + "', '" + fecFechaFinal_p.ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture) + "', @CODPAI) CONSOLIDADO INNER JOIN GEN_OFICINAS ON CONSOLIDADO.CODOFI = GEN_OFICINAS.CODOFI";
                if (strRegional_p != "")
                {
                    strSQL = strSQL + " WHERE CONSOLIDADO.CODREG = @CODREG";
                }
                if(strOficina_p != "")
                {
                    // The office condition opens the WHERE clause itself only when no region
                    // condition was added: an empty region with an office set gives WHERE
                    // CONSOLIDADO.CODOFI = @CODOFI, and both set give WHERE CONSOLIDADO.CODREG =
                    // @CODREG AND CONSOLIDADO.CODOFI = @CODOFI.
                    strSQL = strSQL + (strRegional_p != "" ? " AND" : " WHERE") + " CONSOLIDADO.CODOFI = @CODOFI";
                }

                // Each adapter has its own SelectCommand, so every placeholder in this text needs
                // its parameter added here again, even though the region query bound the same
                // values.
                SqlDataAdapter odadOficinas = new SqlDataAdapter(strSQL, oconSQL);
                odadOficinas.SelectCommand.Parameters.Add("@CODPAI", SqlDbType.VarChar, 3).Value = strPais_p ?? "";
                if (strRegional_p != "")
                {
                    odadOficinas.SelectCommand.Parameters.Add("@CODREG", SqlDbType.VarChar, 5).Value = strRegional_p ?? "";
                }
                if (strOficina_p != "")
                {
                    odadOficinas.SelectCommand.Parameters.Add("@CODOFI", SqlDbType.VarChar, 6).Value = strOficina_p ?? "";
                }
                odadOficinas.Fill(dstVentas, "ENV_OFICINAS");
            }
            else
            {
                // The calendar function supplies the days of the range and drives the LEFT JOIN,
                // so days without sales still appear, with NULL in the CONSOLIDADO columns.
                strSQL = "SELECT CALENDARIO.*, CONSOLIDADO.*";
                strSQL = strSQL + " FROM dbo.GEN_GETDIASRANGOFECHAS('" + fecFechaInicial_p.ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture) + "', '" + fecFechaFinal_p.ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture) + "') CALENDARIO";
                strSQL = strSQL + " LEFT JOIN dbo.ENV_GETVENTASDIARIASCONSOLIDADAS('" + fecFechaInicial_p.ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture) + "', '" + fecFechaFinal_p.ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture) + "', @CODPAI) CONSOLIDADO";
                strSQL = strSQL + " ON CALENDARIO.FECHA = CONSOLIDADO.FECREGGUI";
                // Region and office filters sit in the ON clause, not in a WHERE: non-matching
                // consolidated rows are dropped, but every calendar day is kept, whereas the same
                // tests in a WHERE would remove the days without sales.
                if (strRegional_p != "")
                {
                    strSQL = strSQL + " AND CONSOLIDADO.CODREG = @CODREG";
                }
                if (strOficina_p != "")
                {
                    strSQL = strSQL + " AND CONSOLIDADO.CODOFI = @CODOFI";
                }

                SqlDataAdapter odadCosolidado = new SqlDataAdapter(strSQL, oconSQL);
                odadCosolidado.SelectCommand.Parameters.Add("@CODPAI", SqlDbType.VarChar, 3).Value = strPais_p ?? "";
                if (strRegional_p != "")
                {
                    odadCosolidado.SelectCommand.Parameters.Add("@CODREG", SqlDbType.VarChar, 5).Value = strRegional_p ?? "";
                }
                if (strOficina_p != "")
                {
                    odadCosolidado.SelectCommand.Parameters.Add("@CODOFI", SqlDbType.VarChar, 6).Value = strOficina_p ?? "";
                }
                odadCosolidado.Fill(dstVentas, "ENV_CONSOLIDADO");
            }
            // Only the tables of the chosen mode are present in the returned set.
            return dstVentas;
        }

        /// <summary>
        /// Returns the document count that the scalar function ENV_GETDOCUMENTOSRANGOFECHA computes
        /// for an office and date range, or 0 when the function yields NULL.
        /// </summary>
        public static int DocumentosRangoFecha(string strOficina_p, DateTime fecFechaInicial_p, DateTime fecFechaFinal_p)
        {
            //Creamos la conexion
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection oconSQL = objBDAcceso.GetConnectionPVentas();


            // The function result is assigned to the output variable @DOCUMENTOS inside a text
            // batch, which lets ExecuteNonQuery return the value through a parameter instead of a
            // result set.
            SqlCommand ocomSQL = new SqlCommand("SELECT @DOCUMENTOS = dbo.ENV_GETDOCUMENTOSRANGOFECHA(@FECINI, @FECFIN, @CODOFI)", oconSQL);
            ocomSQL.CommandType = CommandType.Text;

            SqlParameter parFECINI = new SqlParameter("@FECINI", SqlDbType.DateTime);
            parFECINI.Value = fecFechaInicial_p;
            ocomSQL.Parameters.Add(parFECINI);

            SqlParameter parFECFIN = new SqlParameter("@FECFIN", SqlDbType.DateTime);
            parFECFIN.Value = fecFechaFinal_p;
            ocomSQL.Parameters.Add(parFECFIN);

            SqlParameter parCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parCODOFI.Value = strOficina_p;
            ocomSQL.Parameters.Add(parCODOFI);

            SqlParameter parDOCUMENTOS = new SqlParameter("@DOCUMENTOS", SqlDbType.Int);
            parDOCUMENTOS.Direction = ParameterDirection.Output;
            ocomSQL.Parameters.Add(parDOCUMENTOS);

            //Ejecutamos
            oconSQL.Open();
            ocomSQL.ExecuteNonQuery();
            oconSQL.Close();

            int intRetorno = 0;
            // DBNull is checked before conversion because Convert.ToInt32 throws on DBNull, so a
            // NULL count becomes 0.
            if (parDOCUMENTOS.Value != System.DBNull.Value)
            {
                intRetorno = Convert.ToInt32(parDOCUMENTOS.Value);
            }

            return intRetorno;
        }
    }
}
