/*
 * Represents a route between an origin and a destination country code together with a
 * home-delivery value. It reads and writes routes, their products and related listings through
 * stored procedures on the GetConnectionPVentas connection. The two-argument constructor loads a
 * route's delivery value, InsertarRuta and ActualizarRuta write the three fields of the current
 * object, and the static methods take their keys as arguments instead. The listing methods return
 * DataSets or DataViews; several load the full route list and then narrow it in memory with a
 * RowFilter on the origin or destination column.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Administracion
{
    public class Ruta
    {
        /// <summary>
        /// Origin and destination travel as VarChar(3) codes and are passed as the route's two keys
        /// to every route procedure here; the delivery value is the only other field.
        /// </summary>
        private string strPaisOrigen_l;
        private string strPaisDestino_l;
        private double dblValorEntregaDomicilio_l;
        public string PaisOrigen
        {
            get
            {
                return strPaisOrigen_l;
            }
            set
            {
                strPaisOrigen_l = value;
            }
        }
        public string PaisDestino
        {
            get
            {
                return strPaisDestino_l;
            }
            set
            {
                strPaisDestino_l = value;
            }
        }
        public double ValorEntregaDomicilio
        {
            get
            {
                return dblValorEntregaDomicilio_l;
            }
            set
            {
                dblValorEntregaDomicilio_l = value;
            }
        }
        public Ruta()
        {
        }
        public Ruta(string strPaisOrigen_p, string strPaisDestino_p)
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();
            SqlCommand cmdX = new SqlCommand("GEN_GETRUTA", cnnConexion);
            cmdX.CommandType = CommandType.StoredProcedure;
            SqlParameter prmPais = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            prmPais.Value = strPaisOrigen_p;
            cmdX.Parameters.Add(prmPais);
            SqlParameter prmDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmDestino.Value = strPaisDestino_p;
            cmdX.Parameters.Add(prmDestino);
            // Marked Output and given no input value, so the procedure alone fills it.
            SqlParameter prmValorEntrega = new SqlParameter("@VALENTDOM", SqlDbType.Float);
            prmValorEntrega.Direction = ParameterDirection.Output;
            cmdX.Parameters.Add(prmValorEntrega);
            cnnConexion.Open();
            cmdX.ExecuteNonQuery();
            cnnConexion.Close();
            strPaisOrigen_l = strPaisOrigen_p;
            strPaisDestino_l = strPaisDestino_p;
            dblValorEntregaDomicilio_l = Convert.ToDouble(prmValorEntrega.Value.ToString());
        }
        /// <summary>
        /// Writes the object's current fields, so PaisOrigen, PaisDestino and ValorEntregaDomicilio
        /// must be set before calling.
        /// </summary>
        public void InsertarRuta()
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();
            SqlCommand cmdX = new SqlCommand("GEN_INSERTARRUTAS", cnnConexion);
            cmdX.CommandType = CommandType.StoredProcedure;
            SqlParameter prmPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            prmPaisOrigen.Value = strPaisOrigen_l;
            cmdX.Parameters.Add(prmPaisOrigen);
            SqlParameter prmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmPaisDestino.Value = strPaisDestino_l;
            cmdX.Parameters.Add(prmPaisDestino);
            SqlParameter prmValorEntregadomicilio = new SqlParameter("@VALENTDOM", SqlDbType.Float);
            prmValorEntregadomicilio.Value = dblValorEntregaDomicilio_l;
            cmdX.Parameters.Add(prmValorEntregadomicilio);
            cnnConexion.Open();
            cmdX.ExecuteNonQuery();
            cnnConexion.Close();
        }
        /// <summary>
        /// The update procedure receives the same three values as InsertarRuta, taken from this
        /// object's fields.
        /// </summary>
        public void ActualizarRuta()
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();
            SqlCommand cmdX = new SqlCommand("GEN_ACTUALIZARRUTAS", cnnConexion);
            cmdX.CommandType = CommandType.StoredProcedure;
            SqlParameter prmPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            prmPaisOrigen.Value = strPaisOrigen_l;
            cmdX.Parameters.Add(prmPaisOrigen);
            SqlParameter prmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmPaisDestino.Value = strPaisDestino_l;
            cmdX.Parameters.Add(prmPaisDestino);
            SqlParameter prmValorEntregadomicilio = new SqlParameter("@VALENTDOM", SqlDbType.Float);
            prmValorEntregadomicilio.Value = dblValorEntregaDomicilio_l;
            cmdX.Parameters.Add(prmValorEntregadomicilio);
            cnnConexion.Open();
            cmdX.ExecuteNonQuery();
            cnnConexion.Close();
        }
        /// <summary>
        /// Static, so a route can be removed by its two codes without loading it first.
        /// </summary>
        public static void EliminarRuta(string strPaisOrigen_p, string strPaisDestino_p)
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();
            SqlCommand cmdX = new SqlCommand("GEN_ELIMINARUTAS", cnnConexion);
            cmdX.CommandType = CommandType.StoredProcedure;
            SqlParameter prmPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            prmPaisOrigen.Value = strPaisOrigen_p;
            cmdX.Parameters.Add(prmPaisOrigen);
            SqlParameter prmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmPaisDestino.Value = strPaisDestino_p;
            cmdX.Parameters.Add(prmPaisDestino);
            cnnConexion.Open();
            cmdX.ExecuteNonQuery();
            cnnConexion.Close();
        }
        /// <summary>
        /// The adapter runs the procedure name as a text command with no parameters; Fill opens the
        /// closed connection itself and closes it again when done.
        /// </summary>
        public static DataSet TraerListadoRutas()
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();
            SqlDataAdapter adpX = new SqlDataAdapter("GEN_GETLISTADORUTAS", cnnConexion);
            DataSet dstX = new DataSet();
            adpX.Fill(dstX, "GEN_RUTAS");
            return dstX;
        }
        public static DataSet TraerComboRutas(string strSeparador_p)
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();
            SqlCommand cmdX = new SqlCommand("GEN_GETCOMBORUTAS", cnnConexion);
            cmdX.CommandType = CommandType.StoredProcedure;
            SqlParameter prmSeparador = new SqlParameter("@SEP", SqlDbType.VarChar, 3);
            prmSeparador.Value = strSeparador_p;
            cmdX.Parameters.Add(prmSeparador);
            SqlDataAdapter adpX = new SqlDataAdapter(cmdX);
            DataSet dstX = new DataSet();
            adpX.Fill(dstX, "GEN_RUTASCOMBO");
            return dstX;
        }
        /// <summary>
        /// Links a product code to a route; any exception from building or running the command is
        /// caught and thrown again to the caller.
        /// </summary>
        public static void AdicionarProducto(string strPaisOrigen_p, string strPaisDestino_p, int intProducto_p)
        {
            try
            {
                BDAcceso objData = new BDAcceso();
                SqlConnection cnnConexion = objData.GetConnectionPVentas();
                SqlCommand cmdX = new SqlCommand("GEN_INSERTARPRODUCTORUTA", cnnConexion);
                cmdX.CommandType = CommandType.StoredProcedure;
                SqlParameter prmPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
                prmPaisOrigen.Value = strPaisOrigen_p;
                cmdX.Parameters.Add(prmPaisOrigen);
                SqlParameter prmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                prmPaisDestino.Value = strPaisDestino_p;
                cmdX.Parameters.Add(prmPaisDestino);
                SqlParameter prmcodProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
                prmcodProducto.Value = intProducto_p;
                cmdX.Parameters.Add(prmcodProducto);
                cnnConexion.Open();
                cmdX.ExecuteNonQuery();
                cnnConexion.Close();
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Removes a product from a route using the same three keys as AdicionarProducto, without
        /// the try block.
        /// </summary>
        public static void EliminarProducto(string strPaisOrigen_p, string strPaisDestino_p, int intProducto_p)
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();
            SqlCommand cmdX = new SqlCommand("GEN_ELIMINARPRODUCTORUTA", cnnConexion);
            cmdX.CommandType = CommandType.StoredProcedure;
            SqlParameter prmPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            prmPaisOrigen.Value = strPaisOrigen_p;
            cmdX.Parameters.Add(prmPaisOrigen);
            SqlParameter prmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmPaisDestino.Value = strPaisDestino_p;
            cmdX.Parameters.Add(prmPaisDestino);
            SqlParameter prmcodProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
            prmcodProducto.Value = intProducto_p;
            cmdX.Parameters.Add(prmcodProducto);
            cnnConexion.Open();
            cmdX.ExecuteNonQuery();
            cnnConexion.Close();
        }

        /// <summary>
        /// Overload of TraerListadoRutas that loads every route and keeps only those whose origin
        /// matches, through a RowFilter on the table's default view.
        /// </summary>
        public static DataView TraerListadoRutas(string strCodPais_p)
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();
            SqlDataAdapter adpX = new SqlDataAdapter("GEN_GETLISTADORUTAS", cnnConexion);
            DataSet dstX = new DataSet();
            String strFiltro;
            DataView dttX;
            adpX.Fill(dstX, "GEN_RUTAS");
            dttX = dstX.Tables["GEN_RUTAS"].DefaultView;
            // Single quotes are doubled so the code stays inside the filter literal, and null
            // becomes an empty string; e.g. A'B gives CODPAIORI = 'A''B'.
            strFiltro = "CODPAIORI = '" + (strCodPais_p ?? "").Replace("'", "''") + "'";
            dttX.RowFilter = strFiltro;
            return dttX;
        }
        /// <summary>
        /// Same steps as the filtered TraerListadoRutas, but matching the destination column
        /// CODPAIDES.
        /// </summary>
        public static DataView TraerListadoRutasDestino(string strCodPais_p)
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();
            SqlDataAdapter adpX = new SqlDataAdapter("GEN_GETLISTADORUTAS", cnnConexion);
            DataSet dstX = new DataSet();
            String strFiltro;
            DataView dttX;
            adpX.Fill(dstX, "GEN_RUTAS");
            dttX = dstX.Tables["GEN_RUTAS"].DefaultView;
            strFiltro = "CODPAIDES = '" + (strCodPais_p ?? "").Replace("'", "''") + "'";
            dttX.RowFilter = strFiltro;
            return dttX;
        }
        public static DataView TraerListadoRutasTarifa(string strCodPais_p)
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();
            SqlCommand cmdX = new SqlCommand("GEN_GETLISTADORUTASTARIFA @CODPAI", cnnConexion);
            SqlParameter prmPais = new SqlParameter("@CODPAI", SqlDbType.VarChar);
            prmPais.Value = strCodPais_p ?? "";
            cmdX.Parameters.Add(prmPais);
            SqlDataAdapter adpX = new SqlDataAdapter(cmdX);
            DataSet dstX = new DataSet();
            DataView dttX;
            adpX.Fill(dstX, "GEN_RUTASTARIFA");
            dttX = dstX.Tables["GEN_RUTASTARIFA"].DefaultView;
            // The returned view is ordered by the NOMPAI column of the result; the table itself
            // keeps the procedure's order.
            dttX.Sort = "NOMPAI";
            return dttX;
        }

        /// <summary>
        /// Tariff route listing for one client and office, built like TraerListadoRutasTarifa with
        /// two bound parameters and the same NOMPAI sort; a null office code is sent as an empty
        /// string.
        /// </summary>
        public static DataView TraerListadoRutasTarifaCorporativa(int intCodigoCliente_p, string strCodigoOficina_p)
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();
            SqlCommand cmdX = new SqlCommand("GEN_GETLISTADORUTASTARIFACORPORATIVA @CODCLI, @CODOFI", cnnConexion);
            SqlParameter prmCliente = new SqlParameter("@CODCLI", SqlDbType.Int);
            prmCliente.Value = intCodigoCliente_p;
            cmdX.Parameters.Add(prmCliente);
            SqlParameter prmOficina = new SqlParameter("@CODOFI", SqlDbType.VarChar);
            prmOficina.Value = strCodigoOficina_p ?? "";
            cmdX.Parameters.Add(prmOficina);
            SqlDataAdapter adpX = new SqlDataAdapter(cmdX);
            DataSet dstX = new DataSet();
            DataView dttX;
            adpX.Fill(dstX, "GEN_RUTASTARIFA");
            dttX = dstX.Tables["GEN_RUTASTARIFA"].DefaultView;
            dttX.Sort = "NOMPAI";
            return dttX;
        }
        /// <summary>
        /// Filters on CODPAIDES exactly as TraerListadoRutasDestino does, so for the same code both
        /// return the same rows.
        /// </summary>
        public static DataView TraerListadoRutasOrigen(string strCodPais_p)
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();
            SqlDataAdapter adpX = new SqlDataAdapter("GEN_GETLISTADORUTAS", cnnConexion);
            DataSet dstX = new DataSet();
            String strFiltro;
            DataView dttX;
            adpX.Fill(dstX, "GEN_RUTAS");
            dttX = dstX.Tables["GEN_RUTAS"].DefaultView;
            strFiltro = "CODPAIDES = '" + (strCodPais_p ?? "").Replace("'", "''") + "'";
            dttX.RowFilter = strFiltro;
            return dttX;
        }
        /// <summary>
        /// Loads the origin-country list with no parameters and returns the default view of the
        /// GEN_PAISESORIGEN table, with no filter or sort applied.
        /// </summary>
        public static DataView TraerListadoPaisesOrigen()
        {
            BDAcceso objData = new BDAcceso();
            SqlConnection cnnConexion = objData.GetConnectionPVentas();
            SqlDataAdapter adpX = new SqlDataAdapter("GEN_GETLISTADOPAISESORIGENTARIFAS", cnnConexion);
            DataSet dstX = new DataSet();
            adpX.Fill(dstX, "GEN_PAISESORIGEN");
            return dstX.Tables["GEN_PAISESORIGEN"].DefaultView;
        }
    }
}
