/*
 * Represents one post-sale additional concept: a description, a fixed value, a percentage and
 * three flags. Each concept is tied to a route made of origin country, destination country, origin
 * city, product and shipment type. Concepts are read and written through stored procedures on the
 * connection from BDAcceso.GetConnectionPVentas. The four query methods fill a DataSet whose table
 * is named PRD_VALORESVENTAPOST whatever procedure produced it. Inserting takes its values from
 * the instance passed in, while updating and deactivating send this instance's own fields keyed by
 * Codigo. The code-based constructor loads those fields from output parameters, so it can prepare
 * an instance for those two calls.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web;

using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Productos
{
    /// <summary>
    /// Summary description for ValorVentaPost
    /// </summary>
    public class ValorVentaPost
    {
        /// <summary>
        /// Atributos de la clase ValorVentaPost.
        /// </summary>
        private String strPaisOrigen_l;
        /// <summary>
        /// Together with strPaisOrigen_l, these route fields are sent by InsertarValorVentaPost and
        /// filled by the code-based constructor. ActualizarValorVentaPost does not send them, so
        /// changing them on an existing concept is not saved by that call.
        /// </summary>
        private String strPaisDestino_l;
        private String strCiudadOrigen_l;
        private int intProducto_l;
        private int intTipoEnvio_l;
        /// <summary>
        /// Sent to SQL as Float, which matches the double range without conversion loss.
        /// </summary>
        private double dblValorConcepto_l;
        /// <summary>
        /// Key of the row that ActualizarValorVentaPost and DesactivarValorVentaPost address. The
        /// code-based constructor takes it from its argument, not from the database.
        /// </summary>
        private int intCodigo_l;
        private String strDescripcionConcepto_l;
        /// <summary>
        /// The three flags travel as SQL Bit parameters in the insert, update and load procedures.
        /// DesactivarValorVentaPost sends only the active flag.
        /// </summary>
        private bool bolCantidades_l;
        private bool bolDefault_l;
        private bool bolActivo_l;
        /// <summary>
        /// Stored and sent separately from dblValorConcepto_l; nothing in this class combines or
        /// checks the two.
        /// </summary>
        private double dblPorcConcepto_l;
        /// <summary>
        /// Fin Atributos.
        /// </summary>
        /// <summary>
        /// Métodos de la clase ValorVentaPost.
        /// </summary>
        public String PaisOrigen
        {
            set
            {
                strPaisOrigen_l = value;
            }
            get
            {
                return strPaisOrigen_l;
            }
        }
        public String PaisDestino
        {
            set
            {
                strPaisDestino_l = value;
            }
            get
            {
                return strPaisDestino_l;
            }
        }
        public String CiudadOrigen
        {
            set
            {
                strCiudadOrigen_l = value;
            }
            get
            {
                return strCiudadOrigen_l;
            }
        }
        public int Producto
        {
            set
            {
                intProducto_l = value;
            }
            get
            {
                return intProducto_l;
            }
        }
        public int TipoEnvio
        {
            set
            {
                intTipoEnvio_l = value;
            }
            get
            {
                return intTipoEnvio_l;
            }
        }
        public double ValorConcepto
        {
            set
            {
                dblValorConcepto_l = value;
            }
            get
            {
                return dblValorConcepto_l;
            }
        }
        /// <summary>
        /// Setting Codigo chooses which stored row the update and deactivate methods act on.
        /// </summary>
        public int Codigo
        {
            set
            {
                intCodigo_l = value;
            }
            get
            {
                return intCodigo_l;
            }
        }
        public String DescripcionConcepto
        {
            set
            {
                strDescripcionConcepto_l = value;
            }
            get
            {
                return strDescripcionConcepto_l;
            }
        }
        public bool IndCantidades
        {
            set
            {
                bolCantidades_l = value;
            }
            get
            {
                return bolCantidades_l;
            }
        }
        public bool IndDefault
        {
            set
            {
                bolDefault_l = value;
            }
            get
            {
                return bolDefault_l;
            }
        }
        /// <summary>
        /// DesactivarValorVentaPost sends whatever this property holds at call time and does not
        /// set a value itself.
        /// </summary>
        public bool IndActivo
        {
            set
            {
                bolActivo_l = value;
            }
            get
            {
                return bolActivo_l;
            }
        }
        public double PorcentajeConcepto
        {
            set
            {
                dblPorcConcepto_l = value;
            }
            get
            {
                return dblPorcConcepto_l;
            }
        }
        /*
         * Fin Métodos de la clase ValorVentaPost.
         */
        /// <summary>
        /// Constructor de la clase ValorVentaPost.
        /// </summary>
        public ValorVentaPost()
        {
        }
        /// <summary>
        /// Trae el listado de los conceptos adicionales
        /// </summary>
        public DataSet TraerListadoConceptosAdicionales()
        {
            //Obtiene la conexión
            BDAcceso objBD_l = new BDAcceso();
            // The connection is left closed here; SqlDataAdapter.Fill opens a closed connection
            // and closes it again when done.
            SqlConnection objConeccionSqlPVentas_l = objBD_l.GetConnectionPVentas();
            //Adaptador de Datos que recibe el nombre de la sentencia SQL en que se basa
            SqlDataAdapter objAdap_l = new SqlDataAdapter("PRD_GETLISTADOVALORESVENTAPOST",
                                                             objConeccionSqlPVentas_l);
            DataSet dstDataSet_l = new DataSet();

            // Callers read the rows from Tables["PRD_VALORESVENTAPOST"]; the other query methods
            // use the same table name.
            objAdap_l.Fill(dstDataSet_l, "PRD_VALORESVENTAPOST");
            return dstDataSet_l;
        }
        /// <summary>
        /// Trae los valores venta post para la ruta
        /// </summary>
        public DataSet TraerValoresVentaPostRutaPaisDestino(String strPaisOrigen_p,
                                                            String strPaisDestino_p,
                                                            int intProducto_p,
                                                            int intTipoEnvio_p)
        {
            //Obtiene la conexión
            BDAcceso objBD_l = new BDAcceso();
            // Fill opens and closes this connection itself, so no explicit Open is needed in this
            // method.
            SqlConnection objConeccionSqlPVentas_l = objBD_l.GetConnectionPVentas();
            //Adaptador de Datos que recibe el nombre de la sentencia SQL en que se basa
            SqlCommand objCommand_l = new SqlCommand("PRD_GETVALORESVENTAPOSTRUTAPAISDESTINO",
                                                     objConeccionSqlPVentas_l);
            objCommand_l.CommandType = CommandType.StoredProcedure;

            // Country codes are limited to three characters; longer strings are cut to their first
            // three before sending.
            SqlParameter sqlCODPAIORI_l = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            sqlCODPAIORI_l.Value = strPaisOrigen_p;
            objCommand_l.Parameters.Add(sqlCODPAIORI_l);

            SqlParameter sqlCODPAIDES_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlCODPAIDES_l.Value = strPaisDestino_p;
            objCommand_l.Parameters.Add(sqlCODPAIDES_l);

            // Product and shipment type go as Int parameters alongside the two countries; this
            // method filters by route countries only, with no city.
            SqlParameter sqlCODPRD_l = new SqlParameter("@CODPRD", SqlDbType.Int);
            sqlCODPRD_l.Value = intProducto_p;
            objCommand_l.Parameters.Add(sqlCODPRD_l);

            SqlParameter sqlCODTIPENV_l = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlCODTIPENV_l.Value = intTipoEnvio_p;
            objCommand_l.Parameters.Add(sqlCODTIPENV_l);

            // The adapter wraps the stored-procedure command, so the parameters above are sent
            // when Fill executes it.
            SqlDataAdapter objAdap_l = new SqlDataAdapter(objCommand_l);
            DataSet dstDataSet_l = new DataSet();

            objAdap_l.Fill(dstDataSet_l, "PRD_VALORESVENTAPOST");
            return dstDataSet_l;
        }/// <summary>
        /// Trae los adicionales activos para la ruta
        /// </summary>
        public DataSet TraerAdicionalesActivosRutaPaisDestino(String strPaisOrigen_p,
                                                              String strPaisDestino_p,
                                                              String strCiudadOrigen_p,
                                                              int intProducto_p,
                                                              int intTipoEnvio_p)
        {
            //Obtiene la conexión
            BDAcceso objBD_l = new BDAcceso();
            // Same connection pattern as above: Fill manages opening and closing.
            SqlConnection objConeccionSqlPVentas_l = objBD_l.GetConnectionPVentas();
            //Adaptador de Datos que recibe el nombre de la sentencia SQL en que se basa
            SqlCommand objCommand_l = new SqlCommand("PRD_GETVENTASPOSTACTIVOSRUTAPAISDESTINO",
                                                     objConeccionSqlPVentas_l);
            objCommand_l.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlCODPAIORI_l = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            sqlCODPAIORI_l.Value = strPaisOrigen_p;
            objCommand_l.Parameters.Add(sqlCODPAIORI_l);

            SqlParameter sqlCODPAIDES_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlCODPAIDES_l.Value = strPaisDestino_p;
            objCommand_l.Parameters.Add(sqlCODPAIDES_l);

            // The origin city is the extra filter that separates this query and the default query
            // from TraerValoresVentaPostRutaPaisDestino; it is also cut to three characters.
            SqlParameter sqlCODCIUORI_l = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            sqlCODCIUORI_l.Value = strCiudadOrigen_p;
            objCommand_l.Parameters.Add(sqlCODCIUORI_l);

            SqlParameter sqlCODPRD_l = new SqlParameter("@CODPRD", SqlDbType.Int);
            sqlCODPRD_l.Value = intProducto_p;
            objCommand_l.Parameters.Add(sqlCODPRD_l);

            SqlParameter sqlCODTIPENV_l = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlCODTIPENV_l.Value = intTipoEnvio_p;
            objCommand_l.Parameters.Add(sqlCODTIPENV_l);

            SqlDataAdapter objAdap_l = new SqlDataAdapter(objCommand_l);
            DataSet dstDataSet_l = new DataSet();

            // An empty result still yields a DataSet with the named table, only with no rows.
            objAdap_l.Fill(dstDataSet_l, "PRD_VALORESVENTAPOST");
            return dstDataSet_l;
        }

        /// <summary>
        /// Trae los adicionales por defecto para la ruta
        /// </summary>
        public DataSet TraerAdicionalesDefaultRutaPaisDestino(String strPaisOrigen_p,
                                                              String strPaisDestino_p,
                                                              String strCiudadOrigen_p,
                                                              int intProducto_p,
                                                              int intTipoEnvio_p)
        {
            //Obtiene la conexión
            BDAcceso objBD_l = new BDAcceso();
            // Takes the same five filters as TraerAdicionalesActivosRutaPaisDestino and differs
            // only in the procedure it calls.
            SqlConnection objConeccionSqlPVentas_l = objBD_l.GetConnectionPVentas();
            //Adaptador de Datos que recibe el nombre de la sentencia SQL en que se basa
            SqlCommand objCommand_l = new SqlCommand("PRD_GETVENTASPOSTDEFAULTRUTAPAISDESTINO",
                                                     objConeccionSqlPVentas_l);
            objCommand_l.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlCODPAIORI_l = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            sqlCODPAIORI_l.Value = strPaisOrigen_p;
            objCommand_l.Parameters.Add(sqlCODPAIORI_l);

            SqlParameter sqlCODPAIDES_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlCODPAIDES_l.Value = strPaisDestino_p;
            objCommand_l.Parameters.Add(sqlCODPAIDES_l);

            SqlParameter sqlCODCIUORI_l = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            sqlCODCIUORI_l.Value = strCiudadOrigen_p;
            objCommand_l.Parameters.Add(sqlCODCIUORI_l);

            SqlParameter sqlCODPRD_l = new SqlParameter("@CODPRD", SqlDbType.Int);
            sqlCODPRD_l.Value = intProducto_p;
            objCommand_l.Parameters.Add(sqlCODPRD_l);

            SqlParameter sqlCODTIPENV_l = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlCODTIPENV_l.Value = intTipoEnvio_p;
            objCommand_l.Parameters.Add(sqlCODTIPENV_l);

            SqlDataAdapter objAdap_l = new SqlDataAdapter(objCommand_l);
            DataSet dstDataSet_l = new DataSet();

            // Uses the shared table name, so code reading active and default concepts can handle
            // both results the same way.
            objAdap_l.Fill(dstDataSet_l, "PRD_VALORESVENTAPOST");
            return dstDataSet_l;
        }
        /// <summary>
        /// Inserta valor venta post
        /// </summary>
        public String InsertarValorVentaPost(ValorVentaPost objValorVentaPost_p)
        {
            //Obtiene la conexión
            BDAcceso objBD_l = new BDAcceso();
            // Every value comes from objValorVentaPost_p, not from this instance, so the caller
            // fills that object before calling.
            SqlConnection objConeccionSqlPVentas_l = objBD_l.GetConnectionPVentas();
            //Comando de ejecución de Sql
            SqlCommand objCommand_l = new SqlCommand("PRD_INSERTAVALORVENTAPOST",
                                                     objConeccionSqlPVentas_l);
            objCommand_l.CommandType = CommandType.StoredProcedure;

            // The description is sent as VarChar of size 200, so longer texts are cut to 200
            // characters.
            SqlParameter sqlDESCONCEPTO_l = new SqlParameter("@DESCONCEPTO", SqlDbType.VarChar, 200);
            sqlDESCONCEPTO_l.Value = objValorVentaPost_p.DescripcionConcepto;
            objCommand_l.Parameters.Add(sqlDESCONCEPTO_l);

            SqlParameter sqlVALCONCEPTO_l = new SqlParameter("@VALCONCEPTO", SqlDbType.Float);
            sqlVALCONCEPTO_l.Value = objValorVentaPost_p.ValorConcepto;
            objCommand_l.Parameters.Add(sqlVALCONCEPTO_l);

            SqlParameter sqlINDCANTIDADES_l = new SqlParameter("@INDCANTIDADES", SqlDbType.Bit);
            sqlINDCANTIDADES_l.Value = objValorVentaPost_p.IndCantidades;
            objCommand_l.Parameters.Add(sqlINDCANTIDADES_l);

            SqlParameter sqlINDDEFAULT_l = new SqlParameter("@INDDEFAULT", SqlDbType.Bit);
            sqlINDDEFAULT_l.Value = objValorVentaPost_p.IndDefault;
            objCommand_l.Parameters.Add(sqlINDDEFAULT_l);

            SqlParameter sqlINDACTIVO_l = new SqlParameter("@INDACTIVO", SqlDbType.Bit);
            sqlINDACTIVO_l.Value = objValorVentaPost_p.IndActivo;
            objCommand_l.Parameters.Add(sqlINDACTIVO_l);

            SqlParameter sqlCODPAIORI_l = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            sqlCODPAIORI_l.Value = objValorVentaPost_p.PaisOrigen;
            objCommand_l.Parameters.Add(sqlCODPAIORI_l);

            SqlParameter sqlCODPAIDES_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlCODPAIDES_l.Value = objValorVentaPost_p.PaisDestino;
            objCommand_l.Parameters.Add(sqlCODPAIDES_l);

            SqlParameter sqlCODCIUORI_l = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            sqlCODCIUORI_l.Value = objValorVentaPost_p.CiudadOrigen;
            objCommand_l.Parameters.Add(sqlCODCIUORI_l);

            SqlParameter sqlCODPRD_l = new SqlParameter("@CODPRD", SqlDbType.Int);
            sqlCODPRD_l.Value = objValorVentaPost_p.Producto;
            objCommand_l.Parameters.Add(sqlCODPRD_l);

            SqlParameter sqlCODTIPENV_l = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlCODTIPENV_l.Value = objValorVentaPost_p.TipoEnvio;
            objCommand_l.Parameters.Add(sqlCODTIPENV_l);

            // The percentage is sent together with the fixed value; this method lets the procedure
            // decide how to use each.
            SqlParameter sqlPORCCONCEPTO_l = new SqlParameter("@PORCCONCEPTO", SqlDbType.Float);
            sqlPORCCONCEPTO_l.Value = objValorVentaPost_p.PorcentajeConcepto;
            objCommand_l.Parameters.Add(sqlPORCCONCEPTO_l);

            SqlParameter sqlCODCONCEPTO_l = new SqlParameter("@CODCONCEPTO", SqlDbType.Int);
            sqlCODCONCEPTO_l.Value = objValorVentaPost_p.Codigo;
            objCommand_l.Parameters.Add(sqlCODCONCEPTO_l);
            // The direction set after Add still applies, because parameters are read only when
            // ExecuteNonQuery runs.
            sqlCODCONCEPTO_l.Direction = ParameterDirection.Output;


            // Unlike Fill, ExecuteNonQuery needs an already open connection, hence the explicit
            // Open and Close around it.
            objConeccionSqlPVentas_l.Open();

            objCommand_l.ExecuteNonQuery();

            objConeccionSqlPVentas_l.Close();

            // Every path that finishes returns an empty string; errors from the database surface
            // as exceptions from ExecuteNonQuery instead.
            return "";
        }
        /// <summary>
        /// Actualiza valor venta post
        /// </summary>
        public String ActualizarValorVentaPost()
        {
            //Obtiene la conexión
            BDAcceso objBD_l = new BDAcceso();
            // Sends this instance's fields, so Codigo and the other values must be set first, for
            // example by the code-based constructor.
            SqlConnection objConeccionSqlPVentas_l = objBD_l.GetConnectionPVentas();
            //Comando de ejecución de Sql
            SqlCommand objCommand_l = new SqlCommand("PRD_ACTUALIZAVALORVENTAPOST",
                                                     objConeccionSqlPVentas_l);
            objCommand_l.CommandType = CommandType.StoredProcedure;

            // The code selects the row. Only description, value, the three flags and percentage
            // follow it; the route keys are not sent.
            SqlParameter sqlCODCONCEPTO_l = new SqlParameter("@CODCONCEPTO", SqlDbType.Int);
            sqlCODCONCEPTO_l.Value = intCodigo_l;
            objCommand_l.Parameters.Add(sqlCODCONCEPTO_l);

            SqlParameter sqlDESCONCEPTO_l = new SqlParameter("@DESCONCEPTO", SqlDbType.VarChar, 200);
            sqlDESCONCEPTO_l.Value = strDescripcionConcepto_l;
            objCommand_l.Parameters.Add(sqlDESCONCEPTO_l);

            SqlParameter sqlVALCONCEPTO_l = new SqlParameter("@VALCONCEPTO", SqlDbType.Float);
            sqlVALCONCEPTO_l.Value = dblValorConcepto_l;
            objCommand_l.Parameters.Add(sqlVALCONCEPTO_l);

            SqlParameter sqlINDCANTIDADES_l = new SqlParameter("@INDCANTIDADES", SqlDbType.Bit);
            sqlINDCANTIDADES_l.Value = bolCantidades_l;
            objCommand_l.Parameters.Add(sqlINDCANTIDADES_l);

            SqlParameter sqlINDDEFAULT_l = new SqlParameter("@INDDEFAULT", SqlDbType.Bit);
            sqlINDDEFAULT_l.Value = bolDefault_l;
            objCommand_l.Parameters.Add(sqlINDDEFAULT_l);

            SqlParameter sqlINDACTIVO_l = new SqlParameter("@INDACTIVO", SqlDbType.Bit);
            sqlINDACTIVO_l.Value = bolActivo_l;
            objCommand_l.Parameters.Add(sqlINDACTIVO_l);

            SqlParameter sqlPORCCONCEPTO_l = new SqlParameter("@PORCCONCEPTO", SqlDbType.Float);
            sqlPORCCONCEPTO_l.Value = dblPorcConcepto_l;
            objCommand_l.Parameters.Add(sqlPORCCONCEPTO_l);


            // Opened just before execution so the connection is held only for this single call.
            objConeccionSqlPVentas_l.Open();

            objCommand_l.ExecuteNonQuery();

            objConeccionSqlPVentas_l.Close();

            // The return value carries no result; it is an empty string whenever the call
            // completes.
            return "";
        }
        /// <summary>
        /// Desactivar valor venta post
        /// </summary>
        public String DesactivarValorVentaPost()
        {
            //Obtiene la conexión
            BDAcceso objBD_l = new BDAcceso();
            // Sends only the code and the active flag, leaving every other column to the
            // procedure.
            SqlConnection objConeccionSqlPVentas_l = objBD_l.GetConnectionPVentas();
            //Comando de ejecución de Sql
            SqlCommand objCommand_l = new SqlCommand("PRD_DESACTIVAVALORVENTAPOST", objConeccionSqlPVentas_l);
            objCommand_l.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlCODCONCEPTO_l = new SqlParameter("@CODCONCEPTO", SqlDbType.Int);
            sqlCODCONCEPTO_l.Value = intCodigo_l;
            objCommand_l.Parameters.Add(sqlCODCONCEPTO_l);

            SqlParameter sqlINDACTIVO_l = new SqlParameter("@INDACTIVO", SqlDbType.Bit);
            // Reads the IndActivo property, so the flag set on the instance before the call is
            // what the procedure receives.
            sqlINDACTIVO_l.Value = IndActivo;
            objCommand_l.Parameters.Add(sqlINDACTIVO_l);


            objConeccionSqlPVentas_l.Open();

            objCommand_l.ExecuteNonQuery();

            objConeccionSqlPVentas_l.Close();

            // Returns an empty string on completion, like the insert and update methods.
            return "";
        }
        /// <summary>
        /// Construye un valor venta post a partir de su código
        /// </summary>
        public ValorVentaPost(int intCodigoValor_p)
        {
            //Obtiene la conexión
            BDAcceso objBD_l = new BDAcceso();
            // Loads a stored concept by code: one input parameter, and every other column returned
            // through an output parameter.
            SqlConnection objConeccionSqlPVentas_l = objBD_l.GetConnectionPVentas();
            //Comando de ejecución de Sql
            SqlCommand objCommand_l = new SqlCommand("PRD_GETDATOSVALORVENTAPOST",
                                                     objConeccionSqlPVentas_l);
            objCommand_l.CommandType = CommandType.StoredProcedure;

            // The only input; all parameters after it are declared Output and are filled by the
            // procedure.
            SqlParameter sqlCODDCONCEPTO_l = new SqlParameter("@CODCONCEPTO", SqlDbType.Int);
            sqlCODDCONCEPTO_l.Value = intCodigoValor_p;
            objCommand_l.Parameters.Add(sqlCODDCONCEPTO_l);

            // Output strings need a size: the description comes back with at most 200 characters
            // and each code with at most 3.
            SqlParameter sqlDESCONCEPTO_l = new SqlParameter("@DESCONCEPTO", SqlDbType.VarChar, 200);
            sqlDESCONCEPTO_l.Direction = ParameterDirection.Output;
            objCommand_l.Parameters.Add(sqlDESCONCEPTO_l);

            SqlParameter sqlVALCONCEPTO_l = new SqlParameter("@VALCONCEPTO", SqlDbType.Float);
            sqlVALCONCEPTO_l.Direction = ParameterDirection.Output;
            objCommand_l.Parameters.Add(sqlVALCONCEPTO_l);

            SqlParameter sqlINDCANTIDADES_l = new SqlParameter("@INDCANTIDADES", SqlDbType.Bit);
            sqlINDCANTIDADES_l.Direction = ParameterDirection.Output;
            objCommand_l.Parameters.Add(sqlINDCANTIDADES_l);

            SqlParameter sqlINDDEFAULT_l = new SqlParameter("@INDDEFAULT", SqlDbType.Bit);
            sqlINDDEFAULT_l.Direction = ParameterDirection.Output;
            objCommand_l.Parameters.Add(sqlINDDEFAULT_l);

            SqlParameter sqlINDACTIVO_l = new SqlParameter("@INDACTIVO", SqlDbType.Bit);
            sqlINDACTIVO_l.Direction = ParameterDirection.Output;
            objCommand_l.Parameters.Add(sqlINDACTIVO_l);

            SqlParameter sqlCODPAIORI_l = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            sqlCODPAIORI_l.Direction = ParameterDirection.Output;
            objCommand_l.Parameters.Add(sqlCODPAIORI_l);

            SqlParameter sqlCODPAIDES_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlCODPAIDES_l.Direction = ParameterDirection.Output;
            objCommand_l.Parameters.Add(sqlCODPAIDES_l);

            SqlParameter sqlCODCIUORI_l = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            sqlCODCIUORI_l.Direction = ParameterDirection.Output;
            objCommand_l.Parameters.Add(sqlCODCIUORI_l);

            SqlParameter sqlCODPRD_l = new SqlParameter("@CODPRD", SqlDbType.Int);
            sqlCODPRD_l.Direction = ParameterDirection.Output;
            objCommand_l.Parameters.Add(sqlCODPRD_l);

            SqlParameter sqlCODTIPENV_l = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlCODTIPENV_l.Direction = ParameterDirection.Output;
            objCommand_l.Parameters.Add(sqlCODTIPENV_l);

            // ExecuteNonQuery needs an open connection; no result set is read, only the outputs.
            objConeccionSqlPVentas_l.Open();

            objCommand_l.ExecuteNonQuery();

            // Output values are set on the parameter objects once ExecuteNonQuery returns, so they
            // can still be read after Close.
            objConeccionSqlPVentas_l.Close();

            // The code is taken from the argument rather than from an output parameter, so it is
            // set even if the procedure finds no row.
            intCodigo_l = intCodigoValor_p;
            // Calling ToString on a DBNull gives an empty string, so a NULL description becomes
            // "".
            strDescripcionConcepto_l = sqlDESCONCEPTO_l.Value.ToString();
            dblValorConcepto_l = Convert.ToDouble(sqlVALCONCEPTO_l.Value);
            // The flags are set through their properties and the rest directly on fields; the
            // setters only assign, so both ways give the same state.
            IndCantidades = Convert.ToBoolean(sqlINDCANTIDADES_l.Value);
            IndDefault = Convert.ToBoolean(sqlINDDEFAULT_l.Value);
            IndActivo = Convert.ToBoolean(sqlINDACTIVO_l.Value);
            strPaisOrigen_l = Convert.ToString(sqlCODPAIORI_l.Value);
            strPaisDestino_l = Convert.ToString(sqlCODPAIDES_l.Value);
            strCiudadOrigen_l = Convert.ToString(sqlCODCIUORI_l.Value);
            intProducto_l = Convert.ToInt32(sqlCODPRD_l.Value);
            intTipoEnvio_l = Convert.ToInt32(sqlCODTIPENV_l.Value);
        }/*
	 * Fin Constructor de la clase ValorVentaPost.
	 */
    }
}
