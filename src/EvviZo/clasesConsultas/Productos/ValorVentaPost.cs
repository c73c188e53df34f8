/*
 * Reads and writes one post-sale value concept, tied to a route (origin country, destination
 * country, origin city), a product and a shipment type, through SQL Server stored procedures on
 * the connection returned by BDAcceso.GetConnectionPVentas. The four query methods return a new
 * DataSet whose result lands in a table named PRD_VALORESVENTAPOST, so callers read that table
 * name whichever query they use. The constructor that takes a code fills every field from output
 * parameters, so an edit usually goes: load by code, change properties, then call
 * ActualizarValorVentaPost or DesactivarValorVentaPost, which both key on Codigo. Every method
 * opens a fresh connection of its own.
 */
using System;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Productos
{
    /// <summary>
    /// Each instance holds one concept row; the parameterless constructor leaves every field at its
    /// default (null strings, zero numbers, false flags), so Codigo is 0 until it is set or loaded.
    /// </summary>
    public class ValorVentaPost
    {
        /// <summary>
        /// Origin country code; every procedure here declares it as VarChar(3), so only the first
        /// three characters ever reach the database.
        /// </summary>
        private String strPaisOrigen_l;
        private String strPaisDestino_l;
        /// <summary>
        /// Origin city code, also sent and received as VarChar(3); the insert and the
        /// active/default queries use it, but the route-only query and the update do not.
        /// </summary>
        private String strCiudadOrigen_l;
        /// <summary>
        /// Product and shipment type are plain integers passed as SQL Int parameters; no range
        /// check is made here.
        /// </summary>
        private Int32 intProducto_l;
        private Int32 intTipoEnvio_l;
        /// <summary>
        /// Fixed amount of the concept, sent as SQL Float, which maps to a .NET Double without
        /// loss.
        /// </summary>
        private Double dblValorConcepto_l;
        /// <summary>
        /// Key of the concept; the update, the deactivation and the loading constructor all
        /// identify the row by this value.
        /// </summary>
        private Int32 intCodigo_l;
        /// <summary>
        /// Description, sent and received as VarChar(200); longer text is cut to 200 characters by
        /// the parameter size.
        /// </summary>
        private String strDescripcionConcepto_l;
        /// <summary>
        /// The three flags are sent as SQL Bit, so true becomes 1 and false becomes 0.
        /// </summary>
        private Boolean bolCantidades_l;
        private Boolean bolDefault_l;
        private Boolean bolActivo_l;
        /// <summary>
        /// Percentage of the concept, sent as Float next to the fixed value; nothing here checks
        /// that it lies in any range.
        /// </summary>
        private Double dblPorcConcepto_l;

        public String PaisOrigen
        {
            get { return strPaisOrigen_l; }
            set { strPaisOrigen_l = value; }
        }

        public String PaisDestino
        {
            get { return strPaisDestino_l; }
            set { strPaisDestino_l = value; }
        }

        public String CiudadOrigen
        {
            get { return strCiudadOrigen_l; }
            set { strCiudadOrigen_l = value; }
        }

        public Int32 Producto
        {
            get { return intProducto_l; }
            set { intProducto_l = value; }
        }

        public Int32 TipoEnvio
        {
            get { return intTipoEnvio_l; }
            set { intTipoEnvio_l = value; }
        }

        public Double ValorConcepto
        {
            get { return dblValorConcepto_l; }
            set { dblValorConcepto_l = value; }
        }

        public Int32 Codigo
        {
            get { return intCodigo_l; }
            set { intCodigo_l = value; }
        }

        public String DescripcionConcepto
        {
            get { return strDescripcionConcepto_l; }
            set { strDescripcionConcepto_l = value; }
        }

        public Boolean IndCantidades
        {
            get { return bolCantidades_l; }
            set { bolCantidades_l = value; }
        }

        public Boolean IndDefault
        {
            get { return bolDefault_l; }
            set { bolDefault_l = value; }
        }

        public Boolean IndActivo
        {
            get { return bolActivo_l; }
            set { bolActivo_l = value; }
        }

        public Double PorcentajeConcepto
        {
            get { return dblPorcConcepto_l; }
            set { dblPorcConcepto_l = value; }
        }

        //**********************************************************************************
        // public ValorVentaPost
        //**********************************************************************************
        public ValorVentaPost()
        {
        }

        //**********************************************************************************
        // public TraerListadoConceptosAdicionales
        //**********************************************************************************
        public System.Data.DataSet TraerListadoConceptosAdicionales()
        {
            // Takes no filter: the procedure is called with no parameters, so every row it returns
            // ends up in the DataSet.
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l;
            objConexion_l = objAcceso_l.GetConnectionPVentas();
            // CommandType is left at its default (Text), so the procedure name is sent as the
            // whole batch; SQL Server runs a bare procedure name that stands first in a batch as
            // an EXEC.
            SqlDataAdapter objDatos_l = new SqlDataAdapter("PRD_GETLISTADOVALORESVENTAPOST", objConexion_l);
            System.Data.DataSet objConceptos_l = new System.Data.DataSet();
            // The adapter opens the still-closed connection for the fill and closes it again
            // afterwards, which is why this method never calls Open or Close.
            objDatos_l.Fill(objConceptos_l, "PRD_VALORESVENTAPOST");

            return objConceptos_l;
        }

        //**********************************************************************************
        // public TraerValoresVentaPostRutaPaisDestino
        //**********************************************************************************
        public System.Data.DataSet TraerValoresVentaPostRutaPaisDestino(String strPaisOrigen_p, String strPaisDestino_p, Int32 intProducto_p, Int32 intTipoEnvio_p)
        {
            // Lists the concepts of a country-to-country route for one product and shipment type;
            // the origin city is not part of this filter.
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l;
            objConexion_l = objAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("PRD_GETVALORESVENTAPOSTRUTAPAISDESTINO", objConexion_l);
            objComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            // Size 3 truncates the value on send: an origin of "ABCD" reaches the procedure as
            // "ABC", so longer codes can match a different route.
            SqlParameter objsqlParametroCodigoPaisOrigen = new SqlParameter("@CODPAIORI", System.Data.SqlDbType.VarChar, 3);
            objsqlParametroCodigoPaisOrigen.Value = strPaisOrigen_p;
            objComando_l.Parameters.Add(objsqlParametroCodigoPaisOrigen);

            SqlParameter objsqlParametroCodigoPaisDestino = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            objsqlParametroCodigoPaisDestino.Value = strPaisDestino_p;
            objComando_l.Parameters.Add(objsqlParametroCodigoPaisDestino);

            // Int parameters need no size; the boxed Int32 is sent as is.
            SqlParameter objsqlParametroProducto = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            objsqlParametroProducto.Value = intProducto_p;
            objComando_l.Parameters.Add(objsqlParametroProducto);

            SqlParameter objsqlParametroTipoEnvio = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            objsqlParametroTipoEnvio.Value = intTipoEnvio_p;
            objComando_l.Parameters.Add(objsqlParametroTipoEnvio);

            // Wrapping the command keeps its StoredProcedure type and its parameters for the fill;
            // as above, Fill opens and closes the connection itself.
            SqlDataAdapter objDatos_l = new SqlDataAdapter(objComando_l);
            System.Data.DataSet objConceptos_l = new System.Data.DataSet();
            // A new DataSet is built on each call, so callers never share rows between two calls.
            objDatos_l.Fill(objConceptos_l, "PRD_VALORESVENTAPOST");

            return objConceptos_l;
        }


        //**********************************************************************************
        // public TraerAdicionalesActivosRutaPaisDestino
        //**********************************************************************************
        public System.Data.DataSet TraerAdicionalesActivosRutaPaisDestino(String strPaisOrigen_p, String strPaisDestino_p, String strCiudadOrigen_p, Int32 intProducto_p, Int32 intTipoEnvio_p)
        {
            // Same filter as TraerValoresVentaPostRutaPaisDestino plus the origin city, using the
            // procedure named for active concepts.
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l;
            objConexion_l = objAcceso_l.GetConnectionPVentas();

            SqlCommand objComando_l = new SqlCommand("PRD_GETVENTASPOSTACTIVOSRUTAPAISDESTINO", objConexion_l);
            objComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter objsqlParametroCodigoPaisOrigen = new SqlParameter("@CODPAIORI", System.Data.SqlDbType.VarChar, 3);
            objsqlParametroCodigoPaisOrigen.Value = strPaisOrigen_p;
            objComando_l.Parameters.Add(objsqlParametroCodigoPaisOrigen);

            SqlParameter objsqlParametroCodigoPaisDestino = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            objsqlParametroCodigoPaisDestino.Value = strPaisDestino_p;
            objComando_l.Parameters.Add(objsqlParametroCodigoPaisDestino);

            // City code goes as VarChar(3) too, so the same truncation rule holds: only three
            // characters are compared.
            SqlParameter objsqlParametroCiudadOrigen = new SqlParameter("@CODCIUORI", System.Data.SqlDbType.VarChar, 3);
            objsqlParametroCiudadOrigen.Value = strCiudadOrigen_p;
            objComando_l.Parameters.Add(objsqlParametroCiudadOrigen);

            SqlParameter objsqlParametroProducto = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            objsqlParametroProducto.Value = intProducto_p;
            objComando_l.Parameters.Add(objsqlParametroProducto);

            SqlParameter objsqlParametroTipoEnvio = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            objsqlParametroTipoEnvio.Value = intTipoEnvio_p;
            objComando_l.Parameters.Add(objsqlParametroTipoEnvio);

            SqlDataAdapter objDatos_l = new SqlDataAdapter(objComando_l);
            System.Data.DataSet objConceptos_l = new System.Data.DataSet();
            // Table name matches the other queries, so grid or binding code reading
            // PRD_VALORESVENTAPOST works with any of them.
            objDatos_l.Fill(objConceptos_l, "PRD_VALORESVENTAPOST");

            return objConceptos_l;
        }

        //**********************************************************************************
        // public TraerAdicionalesDefaultRutaPaisDestino
        //**********************************************************************************
        public System.Data.DataSet TraerAdicionalesDefaultRutaPaisDestino(String strPaisOrigen_p, String strPaisDestino_p, String strCiudadOrigen_p, Int32 intProducto_p, Int32 intTipoEnvio_p)
        {
            // Same five filters as the active query but sent to the procedure named for default
            // concepts; the parameter setup is identical, only the procedure differs.
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l;
            objConexion_l = objAcceso_l.GetConnectionPVentas();

            SqlCommand objComando_l = new SqlCommand("PRD_GETVENTASPOSTDEFAULTRUTAPAISDESTINO", objConexion_l);
            objComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter objsqlParametroCodigoPaisOrigen = new SqlParameter("@CODPAIORI", System.Data.SqlDbType.VarChar, 3);
            objsqlParametroCodigoPaisOrigen.Value = strPaisOrigen_p;
            objComando_l.Parameters.Add(objsqlParametroCodigoPaisOrigen);

            SqlParameter objsqlParametroCodigoPaisDestino = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            objsqlParametroCodigoPaisDestino.Value = strPaisDestino_p;
            objComando_l.Parameters.Add(objsqlParametroCodigoPaisDestino);

            SqlParameter objsqlParametroCiudadOrigen = new SqlParameter("@CODCIUORI", System.Data.SqlDbType.VarChar, 3);
            objsqlParametroCiudadOrigen.Value = strCiudadOrigen_p;
            objComando_l.Parameters.Add(objsqlParametroCiudadOrigen);

            SqlParameter objsqlParametroProducto = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            objsqlParametroProducto.Value = intProducto_p;
            objComando_l.Parameters.Add(objsqlParametroProducto);

            SqlParameter objsqlParametroTipoEnvio = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            objsqlParametroTipoEnvio.Value = intTipoEnvio_p;
            objComando_l.Parameters.Add(objsqlParametroTipoEnvio);

            SqlDataAdapter objDatos_l = new SqlDataAdapter(objComando_l);
            System.Data.DataSet objConceptos_l = new System.Data.DataSet();
            // Result is returned unchanged; an empty match gives a DataSet whose table has no
            // rows, not null.
            objDatos_l.Fill(objConceptos_l, "PRD_VALORESVENTAPOST");

            return objConceptos_l;
        }

        //**********************************************************************************
        // public InsertarValorVentaPost
        //**********************************************************************************
        public String InsertarValorVentaPost(ValorVentaPost objValorVentaPost_p)
        {
            // Inserts the concept held by the argument, not by this instance, so the calling
            // object's own fields are ignored here.
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l;
            objConexion_l = objAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("PRD_INSERTAVALORVENTAPOST", objConexion_l);
            objComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            // Description is bound as VarChar(200) from the argument's property; a null
            // description is passed as the parameter's value with no check here.
            SqlParameter objsqlParametroDescripcionConcepto = new SqlParameter("@DESCONCEPTO", System.Data.SqlDbType.VarChar, 200);
            objsqlParametroDescripcionConcepto.Value = objValorVentaPost_p.DescripcionConcepto;
            objComando_l.Parameters.Add(objsqlParametroDescripcionConcepto);

            SqlParameter objsqlParametroValorConcepto = new SqlParameter("@VALCONCEPTO", System.Data.SqlDbType.Float);
            objsqlParametroValorConcepto.Value = objValorVentaPost_p.ValorConcepto;
            objComando_l.Parameters.Add(objsqlParametroValorConcepto);

            // The three Bit flags come straight from the argument's Boolean properties.
            SqlParameter objsqlParametroIndCantidades = new SqlParameter("@INDCANTIDADES", System.Data.SqlDbType.Bit);
            objsqlParametroIndCantidades.Value = objValorVentaPost_p.IndCantidades;
            objComando_l.Parameters.Add(objsqlParametroIndCantidades);

            SqlParameter objsqlParametroIndDefault = new SqlParameter("@INDDEFAULT", System.Data.SqlDbType.Bit);
            objsqlParametroIndDefault.Value = objValorVentaPost_p.IndDefault;
            objComando_l.Parameters.Add(objsqlParametroIndDefault);

            SqlParameter objsqlParametroIndActivo = new SqlParameter("@INDACTIVO", System.Data.SqlDbType.Bit);
            objsqlParametroIndActivo.Value = objValorVentaPost_p.IndActivo;
            objComando_l.Parameters.Add(objsqlParametroIndActivo);

            // Route and product values are bound in the same order as the loading constructor
            // reads them back, with the same types and sizes.
            SqlParameter objsqlParametroCodigoOrigen = new SqlParameter("@CODPAIORI", System.Data.SqlDbType.VarChar, 3);
            objsqlParametroCodigoOrigen.Value = objValorVentaPost_p.PaisOrigen;
            objComando_l.Parameters.Add(objsqlParametroCodigoOrigen);

            SqlParameter objsqlParametroPaisDestino = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            objsqlParametroPaisDestino.Value = objValorVentaPost_p.PaisDestino;
            objComando_l.Parameters.Add(objsqlParametroPaisDestino);

            SqlParameter objsqlParametroCodigoCiuOrigen = new SqlParameter("@CODCIUORI", System.Data.SqlDbType.VarChar, 3);
            objsqlParametroCodigoCiuOrigen.Value = objValorVentaPost_p.CiudadOrigen;
            objComando_l.Parameters.Add(objsqlParametroCodigoCiuOrigen);

            SqlParameter objsqlParametroCodigoPrd = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            objsqlParametroCodigoPrd.Value = objValorVentaPost_p.Producto;
            objComando_l.Parameters.Add(objsqlParametroCodigoPrd);

            SqlParameter objsqlParametroCodigoTipEnvio = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            objsqlParametroCodigoTipEnvio.Value = objValorVentaPost_p.TipoEnvio;
            objComando_l.Parameters.Add(objsqlParametroCodigoTipEnvio);

            // Percentage goes as Float alongside the fixed value, so both figures are stored for
            // the same concept.
            SqlParameter objsqlParametroPorcentajeConcepto = new SqlParameter("@PORCCONCEPTO", System.Data.SqlDbType.Float);
            objsqlParametroPorcentajeConcepto.Value = objValorVentaPost_p.PorcentajeConcepto;
            objComando_l.Parameters.Add(objsqlParametroPorcentajeConcepto);
            
            // The code parameter is bound from the argument's Codigo and then switched to Output
            // two lines below.
            SqlParameter objsqlParametroCodigo = new SqlParameter("@CODCONCEPTO", System.Data.SqlDbType.Int);
            objsqlParametroCodigo.Value = objValorVentaPost_p.Codigo;
            objComando_l.Parameters.Add(objsqlParametroCodigo);

            // Direction is set after the parameter is already added; it still takes effect because
            // the command reads each parameter's direction at execution time.
            objsqlParametroCodigo.Direction = System.Data.ParameterDirection.Output;

            // Connection is opened only for the single ExecuteNonQuery and closed right after it.
            objConexion_l.Open();
            objComando_l.ExecuteNonQuery();
            objConexion_l.Close();

            // Returns an empty string whenever the call completes; a database error surfaces as an
            // exception instead.
            return "";
        }

        //**********************************************************************************
        // public ActualizarValorVentaPost
        //**********************************************************************************
        public String ActualizarValorVentaPost()
        {
            // Updates the row keyed by this instance's Codigo with its current description, value,
            // flags and percentage; route, city, product and shipment type are not sent, so this
            // method cannot move a concept to another route.
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l;
            objConexion_l = objAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("PRD_ACTUALIZAVALORVENTAPOST", objConexion_l);
            objComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            // Codigo must have been loaded or set first; with the default 0 the procedure receives
            // 0 as the key.
            SqlParameter objsqlParametroCodigo = new SqlParameter("@CODCONCEPTO", System.Data.SqlDbType.Int);
            objsqlParametroCodigo.Value = intCodigo_l;
            objComando_l.Parameters.Add(objsqlParametroCodigo);

            SqlParameter objsqlParametroDescripcionConcepto = new SqlParameter("@DESCONCEPTO", System.Data.SqlDbType.VarChar, 200);
            objsqlParametroDescripcionConcepto.Value = strDescripcionConcepto_l;
            objComando_l.Parameters.Add(objsqlParametroDescripcionConcepto);

            SqlParameter objsqlParametroValorConcepto = new SqlParameter("@VALCONCEPTO", System.Data.SqlDbType.Float);
            objsqlParametroValorConcepto.Value = dblValorConcepto_l;
            objComando_l.Parameters.Add(objsqlParametroValorConcepto);

            SqlParameter objsqlParametroIndCantidades = new SqlParameter("@INDCANTIDADES", System.Data.SqlDbType.Bit);
            objsqlParametroIndCantidades.Value = bolCantidades_l;
            objComando_l.Parameters.Add(objsqlParametroIndCantidades);

            SqlParameter objsqlParametroIndDefault = new SqlParameter("@INDDEFAULT", System.Data.SqlDbType.Bit);
            objsqlParametroIndDefault.Value = bolDefault_l;
            objComando_l.Parameters.Add(objsqlParametroIndDefault);

            SqlParameter objsqlParametroIndActivo = new SqlParameter("@INDACTIVO", System.Data.SqlDbType.Bit);
            objsqlParametroIndActivo.Value = bolActivo_l;
            objComando_l.Parameters.Add(objsqlParametroIndActivo);

            // Percentage is sent from the field directly, so a value set through
            // PorcentajeConcepto is the one written.
            SqlParameter objsqlParametroPorcentajeConcepto = new SqlParameter("@PORCCONCEPTO", System.Data.SqlDbType.Float);
            objsqlParametroPorcentajeConcepto.Value = dblPorcConcepto_l;
            objComando_l.Parameters.Add(objsqlParametroPorcentajeConcepto);

            objConexion_l.Open();
            objComando_l.ExecuteNonQuery();
            objConexion_l.Close();

            // Always returns an empty string after a completed call.
            return "";
        }

        //**********************************************************************************
        // public DesactivarValorVentaPost
        //**********************************************************************************
        public String DesactivarValorVentaPost()
        {
            // Sends only the code and the current IndActivo value to the deactivation procedure.
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l;
            objConexion_l = objAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("PRD_DESACTIVAVALORVENTAPOST", objConexion_l);
            objComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter objsqlParametroCodigo = new SqlParameter("@CODCONCEPTO", System.Data.SqlDbType.Int);
            objsqlParametroCodigo.Value = intCodigo_l;
            objComando_l.Parameters.Add(objsqlParametroCodigo);

            // The flag is not forced to false here: whatever IndActivo holds (for example true
            // right after loading an active concept) is what the procedure receives.
            SqlParameter objsqlParametroIndActivo = new SqlParameter("@INDACTIVO", System.Data.SqlDbType.Bit);
            objsqlParametroIndActivo.Value = this.IndActivo;
            objComando_l.Parameters.Add(objsqlParametroIndActivo);

            objConexion_l.Open();
            objComando_l.ExecuteNonQuery();
            objConexion_l.Close();

            return "";
        }

        //**********************************************************************************
        // public ValorVentaPost
        //**********************************************************************************
        public ValorVentaPost(Int32 intCodigoValor_p)
        {
            // Loads one concept by its code; the procedure answers through output parameters, not
            // through a result set.
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l;
            objConexion_l = objAcceso_l.GetConnectionPVentas();

            SqlCommand objComando_l = new SqlCommand("PRD_GETDATOSVALORVENTAPOST", objConexion_l);
            objComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            // The code is the only input; every parameter added after it is declared Output.
            SqlParameter objsqlParametroCodigoValor = new SqlParameter("@CODCONCEPTO", System.Data.SqlDbType.Int);
            objsqlParametroCodigoValor.Value = intCodigoValor_p;
            objComando_l.Parameters.Add(objsqlParametroCodigoValor);

            // Output sizes cap the returned text: at most 200 characters for the description and 3
            // for each country or city code.
            SqlParameter objsqlParametroDescripcionConcepto = new SqlParameter("@DESCONCEPTO", System.Data.SqlDbType.VarChar, 200);
            objsqlParametroDescripcionConcepto.Direction = System.Data.ParameterDirection.Output;
            objComando_l.Parameters.Add(objsqlParametroDescripcionConcepto);

            SqlParameter objsqlParametroValorConcepto = new SqlParameter("@VALCONCEPTO", System.Data.SqlDbType.Float);
            objsqlParametroValorConcepto.Direction = System.Data.ParameterDirection.Output;
            objComando_l.Parameters.Add(objsqlParametroValorConcepto);

            SqlParameter objsqlParametroIndCantidades = new SqlParameter("@INDCANTIDADES", System.Data.SqlDbType.Bit);
            objsqlParametroIndCantidades.Direction = System.Data.ParameterDirection.Output;
            objComando_l.Parameters.Add(objsqlParametroIndCantidades);

            SqlParameter objsqlParametroIndDefault = new SqlParameter("@INDDEFAULT", System.Data.SqlDbType.Bit);
            objsqlParametroIndDefault.Direction = System.Data.ParameterDirection.Output;
            objComando_l.Parameters.Add(objsqlParametroIndDefault);

            SqlParameter objsqlParametroIndActivo = new SqlParameter("@INDACTIVO", System.Data.SqlDbType.Bit);
            objsqlParametroIndActivo.Direction = System.Data.ParameterDirection.Output;
            objComando_l.Parameters.Add(objsqlParametroIndActivo);

            SqlParameter objsqlParametroCodigoOrigen = new SqlParameter("@CODPAIORI", System.Data.SqlDbType.VarChar, 3);
            objsqlParametroCodigoOrigen.Direction = System.Data.ParameterDirection.Output;
            objComando_l.Parameters.Add(objsqlParametroCodigoOrigen);

            SqlParameter objsqlParametroPaisDestino = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            objsqlParametroPaisDestino.Direction = System.Data.ParameterDirection.Output;
            objComando_l.Parameters.Add(objsqlParametroPaisDestino);

            SqlParameter objsqlParametroCodigoCiu = new SqlParameter("@CODCIUORI", System.Data.SqlDbType.VarChar, 3);
            objsqlParametroCodigoCiu.Direction = System.Data.ParameterDirection.Output;
            objComando_l.Parameters.Add(objsqlParametroCodigoCiu);

            SqlParameter objsqlParametroProducto = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            objsqlParametroProducto.Direction = System.Data.ParameterDirection.Output;
            objComando_l.Parameters.Add(objsqlParametroProducto);

            SqlParameter objsqlParametroCodigoTipEnvio = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            objsqlParametroCodigoTipEnvio.Direction = System.Data.ParameterDirection.Output;
            objComando_l.Parameters.Add(objsqlParametroCodigoTipEnvio);

            // After ExecuteNonQuery returns, the output parameters already hold their values, so
            // they are read below even though the connection is closed.
            objConexion_l.Open();
            objComando_l.ExecuteNonQuery();
            objConexion_l.Close();

            // Codigo is copied from the argument, not from the database, so it is set even if no
            // row exists.
            intCodigo_l = intCodigoValor_p;
            // An unset output comes back as DBNull, whose ToString is an empty string, so a
            // missing description becomes "".
            strDescripcionConcepto_l = objsqlParametroDescripcionConcepto.Value.ToString();
            dblValorConcepto_l = Convert.ToDouble(objsqlParametroValorConcepto.Value);
            // Flags go through the property setters, which only assign the fields;
            // Convert.ToBoolean on DBNull throws in the same way.
            this.IndCantidades = Convert.ToBoolean(objsqlParametroIndCantidades.Value);
            this.IndDefault = Convert.ToBoolean(objsqlParametroIndDefault.Value);
            this.IndActivo = Convert.ToBoolean(objsqlParametroIndActivo.Value);
            // Convert.ToString turns DBNull into an empty string, so missing codes load as ""
            // rather than null.
            strPaisOrigen_l = Convert.ToString(objsqlParametroCodigoOrigen.Value);
            strPaisDestino_l = Convert.ToString(objsqlParametroPaisDestino.Value);
            strCiudadOrigen_l = Convert.ToString(objsqlParametroCodigoCiu.Value);
            // Product and shipment type use Convert.ToInt32, which also throws on DBNull.
            intProducto_l = Convert.ToInt32(objsqlParametroProducto.Value);
            intTipoEnvio_l = Convert.ToInt32(objsqlParametroCodigoTipEnvio.Value);
        }
    }
}
