/*
 * Reads and writes routes between two country codes, each with a home-delivery value, through
 * stored procedures on the connection from BDAcceso.GetConnectionPVentas. It also links products
 * to routes and returns route, rate and origin-country listings. An instance holds one route. The
 * two-argument constructor loads the delivery value for an origin and destination pair, while
 * InsertarRuta and ActualizarRuta send whatever the three fields hold at call time. The static
 * members take the route as arguments instead. Every method creates its own BDAcceso and
 * connection, so no connection or state is shared between calls.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Administracion
{
    public class Ruta
    {
        private String strPaisOrigen_l;
        private String strPaisDestino_l;
        private Double dblValorEntregaDomicilio_l;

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

        public Double ValorEntregaDomicilio 
        { 
            get { return dblValorEntregaDomicilio_l; } 
            set { dblValorEntregaDomicilio_l = value; } 
        }

        /// <summary>
        /// Leaves both codes null and the value 0, so the properties need to be set before
        /// InsertarRuta or ActualizarRuta reads them.
        /// </summary>
        public Ruta()
        { }

        /// <summary>
        /// Loads one route by running GEN_GETRUTA with the two codes and reading the delivery value
        /// back from an output parameter. The fields are assigned only after ExecuteNonQuery
        /// returns, so if the call throws, the constructor throws too and no instance reaches the
        /// caller.
        /// </summary>
        public Ruta(String strPaisOrigen_p, String strPaisDestino_p)
        {
            BDAcceso objBDAccesoCALTARA = new BDAcceso();
            SqlConnection objConexionSQL = objBDAccesoCALTARA.GetConnectionPVentas();
            SqlCommand objCMDGUIA = new SqlCommand("GEN_GETRUTA", objConexionSQL);
            objCMDGUIA.CommandType = CommandType.StoredProcedure;
            SqlParameter objPARCODPAIORI = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            objPARCODPAIORI.Value = strPaisOrigen_p;
            objCMDGUIA.Parameters.Add(objPARCODPAIORI);
            SqlParameter objPARCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objPARCODPAIDES.Value = strPaisDestino_p;
            objCMDGUIA.Parameters.Add(objPARCODPAIDES);
            // An output parameter's Value is filled only once the command has executed, which is
            // why it is read after ExecuteNonQuery below.
            SqlParameter objPARVALENTDOM = new SqlParameter("@VALENTDOM", SqlDbType.Float);
            objPARVALENTDOM.Direction = ParameterDirection.Output;
            objCMDGUIA.Parameters.Add(objPARVALENTDOM);

            objConexionSQL.Open();
            objCMDGUIA.ExecuteNonQuery();
            objConexionSQL.Close();

            strPaisOrigen_l = strPaisOrigen_p;
            strPaisDestino_l = strPaisDestino_p;
            dblValorEntregaDomicilio_l = Convert.ToDouble(objPARVALENTDOM.Value.ToString());
        }

        /// <summary>
        /// Inserts the route held in the three fields through GEN_INSERTARRUTAS. Nothing is read
        /// back, so the instance is unchanged.
        /// </summary>
        public void InsertarRuta()
        {
            BDAcceso objBDAccesoCALTARA = new BDAcceso();
            SqlConnection objConexionSQL = objBDAccesoCALTARA.GetConnectionPVentas();
            SqlCommand objCMDGUIA = new SqlCommand("GEN_INSERTARRUTAS", objConexionSQL);
            objCMDGUIA.CommandType = CommandType.StoredProcedure;
            SqlParameter objPARCODPAIORI = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            objPARCODPAIORI.Value = strPaisOrigen_l;
            objCMDGUIA.Parameters.Add(objPARCODPAIORI);
            SqlParameter objPARCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objPARCODPAIDES.Value = strPaisDestino_l;
            objCMDGUIA.Parameters.Add(objPARCODPAIDES);
            SqlParameter objPARVALENTDOM = new SqlParameter("@VALENTDOM", SqlDbType.Float);
            objPARVALENTDOM.Value = dblValorEntregaDomicilio_l;
            objCMDGUIA.Parameters.Add(objPARVALENTDOM);
            

            objConexionSQL.Open();
            objCMDGUIA.ExecuteNonQuery();
            objConexionSQL.Close();
        }

        /// <summary>
        /// Sends the same three parameters as InsertarRuta, but to GEN_ACTUALIZARRUTAS. Both codes
        /// must therefore already be set on the instance.
        /// </summary>
        public void ActualizarRuta()
        {
            BDAcceso objBDAccesoCALTARA = new BDAcceso();
            SqlConnection objConexionSQL = objBDAccesoCALTARA.GetConnectionPVentas();
            SqlCommand objCMDGUIA = new SqlCommand("GEN_ACTUALIZARRUTAS", objConexionSQL);
            objCMDGUIA.CommandType = CommandType.StoredProcedure;
            SqlParameter objPARCODPAIORI = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            objPARCODPAIORI.Value = strPaisOrigen_l;
            objCMDGUIA.Parameters.Add(objPARCODPAIORI);
            SqlParameter objPARCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objPARCODPAIDES.Value = strPaisDestino_l;
            objCMDGUIA.Parameters.Add(objPARCODPAIDES);
            SqlParameter objPARVALENTDOM = new SqlParameter("@VALENTDOM", SqlDbType.Float);
            objPARVALENTDOM.Value = dblValorEntregaDomicilio_l;
            objCMDGUIA.Parameters.Add(objPARVALENTDOM);


            objConexionSQL.Open();
            objCMDGUIA.ExecuteNonQuery();
            objConexionSQL.Close();
        }

        /// <summary>
        /// Static, so it deletes by the two codes passed in; no instance or delivery value is
        /// needed.
        /// </summary>
        public static void EliminarRuta(String strPaisOrigen_p, String strPaisDestino_p)
        {
            BDAcceso objBDAccesoCALTARA = new BDAcceso();
            SqlConnection objConexionSQL = objBDAccesoCALTARA.GetConnectionPVentas();
            SqlCommand objCMDGUIA = new SqlCommand("GEN_ELIMINARUTAS", objConexionSQL);
            objCMDGUIA.CommandType = CommandType.StoredProcedure;
            SqlParameter objPARCODPAIORI = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            objPARCODPAIORI.Value = strPaisOrigen_p;
            objCMDGUIA.Parameters.Add(objPARCODPAIORI);
            SqlParameter objPARCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objPARCODPAIDES.Value = strPaisDestino_p;
            objCMDGUIA.Parameters.Add(objPARCODPAIDES);

            objConexionSQL.Open();
            objCMDGUIA.ExecuteNonQuery();
            objConexionSQL.Close();
        }

        /// <summary>
        /// The adapter gets a bare procedure name with the default text command type, and SQL
        /// Server runs a lone procedure name at the start of a batch as a call. Because the
        /// connection is passed closed, Fill opens and closes it itself.
        /// </summary>
        public static DataSet TraerListadoRutas()
        {
            BDAcceso objBDAccesoCALTARA = new BDAcceso();
            SqlConnection objConexionSQL = objBDAccesoCALTARA.GetConnectionPVentas();
            SqlDataAdapter objADAPTER = new SqlDataAdapter("GEN_GETLISTADORUTAS", objConexionSQL);
            DataSet objTABLA = new DataSet();
            objADAPTER.Fill(objTABLA, "GEN_RUTAS");
            return objTABLA;
        }

        public static DataSet TraerComboRutas(string strSeparador_p)
        {
            BDAcceso objBDAccesoCALTARA = new BDAcceso();
            SqlConnection objConexionSQL = objBDAccesoCALTARA.GetConnectionPVentas();
            SqlCommand objCMDGUIA = new SqlCommand("GEN_GETCOMBORUTAS", objConexionSQL);
            objCMDGUIA.CommandType = CommandType.StoredProcedure;
            SqlParameter objPARSEP = new SqlParameter("@SEP", SqlDbType.VarChar, 3);
            objPARSEP.Value = strSeparador_p;
            objCMDGUIA.Parameters.Add(objPARSEP);
            SqlDataAdapter objADAPTER = new SqlDataAdapter(objCMDGUIA);
            DataSet objTABLA = new DataSet();
            objADAPTER.Fill(objTABLA, "GEN_RUTASCOMBO");
            return objTABLA;
        }

        /// <summary>
        /// Links product code intProducto_p to the route given by the two codes, through
        /// GEN_INSERTARPRODUCTORUTA.
        /// </summary>
        public static void AdicionarProducto(string strPaisOrigen_p, string strPaisDestino_p, int intProducto_p)
        {
            try
            {
                BDAcceso objBDAccesoCALTARA = new BDAcceso();
                SqlConnection objConexionSQL = objBDAccesoCALTARA.GetConnectionPVentas();
                SqlCommand objCMDGUIA = new SqlCommand("GEN_INSERTARPRODUCTORUTA", objConexionSQL);
                objCMDGUIA.CommandType = CommandType.StoredProcedure;
                SqlParameter objPARCODPAIORI = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
                objPARCODPAIORI.Value = strPaisOrigen_p;
                objCMDGUIA.Parameters.Add(objPARCODPAIORI);
                SqlParameter objPARCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                objPARCODPAIDES.Value = strPaisDestino_p;
                objCMDGUIA.Parameters.Add(objPARCODPAIDES);
                SqlParameter objPARPRODUCTO = new SqlParameter("@CODPRD", SqlDbType.Int);
                objPARPRODUCTO.Value = intProducto_p;
                objCMDGUIA.Parameters.Add(objPARPRODUCTO);

                objConexionSQL.Open();
                objCMDGUIA.ExecuteNonQuery();
                objConexionSQL.Close();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Counterpart of AdicionarProducto: it sends the same three parameters to
        /// GEN_ELIMINARPRODUCTORUTA.
        /// </summary>
        public static void EliminarProducto(string strPaisOrigen_p, string strPaisDestino_p, int intProducto_p)
        {
            BDAcceso objBDAccesoCALTARA = new BDAcceso();
            SqlConnection objConexionSQL = objBDAccesoCALTARA.GetConnectionPVentas();
            SqlCommand objCMDGUIA = new SqlCommand("GEN_ELIMINARPRODUCTORUTA", objConexionSQL);
            objCMDGUIA.CommandType = CommandType.StoredProcedure;
            SqlParameter objPARCODPAIORI = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            objPARCODPAIORI.Value = strPaisOrigen_p;
            objCMDGUIA.Parameters.Add(objPARCODPAIORI);
            SqlParameter objPARCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objPARCODPAIDES.Value = strPaisDestino_p;
            objCMDGUIA.Parameters.Add(objPARCODPAIDES);
            SqlParameter objPARPRODUCTO = new SqlParameter("@CODPRD", SqlDbType.Int);
            objPARPRODUCTO.Value = intProducto_p;
            objCMDGUIA.Parameters.Add(objPARPRODUCTO);

            objConexionSQL.Open();
            objCMDGUIA.ExecuteNonQuery();
            objConexionSQL.Close();
        }

        /// <summary>
        /// Fetches every route, then filters in memory through DataView.RowFilter on CODPAIORI. For
        /// example, strCodPais_p "CO" builds the filter CODPAIORI = 'CO', so only routes with that
        /// origin stay visible.
        /// </summary>
        public static DataView TraerListadoRutas(String strCodPais_p)
        {
            BDAcceso objBDAccesoCALTARA = new BDAcceso();
            SqlConnection objConexionSQL = objBDAccesoCALTARA.GetConnectionPVentas();
            SqlDataAdapter objADAPTER = new SqlDataAdapter("GEN_GETLISTADORUTAS", objConexionSQL);
            DataSet objTABLA = new DataSet();
            objADAPTER.Fill(objTABLA, "GEN_RUTAS");
            DataView objVIEW = objTABLA.Tables["GEN_RUTAS"].DefaultView;
            string strSQL = "CODPAIORI = '" + strCodPais_p + "'";
            objVIEW.RowFilter = strSQL;
            return objVIEW;
        }
        

        /// <summary>
        /// Same fetch-then-filter as the origin overload, but on CODPAIDES, so the view keeps
        /// routes whose destination equals the given code.
        /// </summary>
        public static DataView TraerListadoRutasDestino(String strCodPais_p)
        {
            BDAcceso objBDAccesoCALTARA = new BDAcceso();
            SqlConnection objConexionSQL = objBDAccesoCALTARA.GetConnectionPVentas();
            SqlDataAdapter objADAPTER = new SqlDataAdapter("GEN_GETLISTADORUTAS", objConexionSQL);
            DataSet objTABLA = new DataSet();
            objADAPTER.Fill(objTABLA, "GEN_RUTAS");
            DataView objVIEW = objTABLA.Tables["GEN_RUTAS"].DefaultView;
            string strSQL = "CODPAIDES = '" + strCodPais_p + "'";
            objVIEW.RowFilter = strSQL;
            return objVIEW;
        }

        public static DataView TraerListadoRutasTarifa(String strCodPais_p)
        {
            BDAcceso objBDAccesoCALTARA = new BDAcceso();
            SqlConnection objConexionSQL = objBDAccesoCALTARA.GetConnectionPVentas();
            SqlCommand objCMDTARIFA = new SqlCommand("GEN_GETLISTADORUTASTARIFA @CODPAIS", objConexionSQL);
            SqlParameter objPARCODPAIS = new SqlParameter("@CODPAIS", SqlDbType.VarChar);
            // A null code is replaced with an empty string, because a parameter whose Value is
            // null is not sent at all.
            objPARCODPAIS.Value = (object)strCodPais_p ?? "";
            objCMDTARIFA.Parameters.Add(objPARCODPAIS);
            SqlDataAdapter objADAPTER = new SqlDataAdapter(objCMDTARIFA);
            DataSet objTABLA = new DataSet();
            objADAPTER.Fill(objTABLA, "GEN_RUTASTARIFA");
            DataView objVIEW = objTABLA.Tables["GEN_RUTASTARIFA"].DefaultView;
            objVIEW.Sort = "NOMPAI";
            return objVIEW;
        }

        /// <summary>
        /// Same pattern as TraerListadoRutasTarifa, with client code and office code as the two
        /// positional parameters. A null office code is sent as an empty string, and rows are
        /// sorted by NOMPAI.
        /// </summary>
        public static DataView TraerListadoRutasTarifaCorporativa(int intCodigoCliente_p, string strCodigoOficina_p)
        {
            BDAcceso objBDAccesoCALTARA = new BDAcceso();
            SqlConnection objConexionSQL = objBDAccesoCALTARA.GetConnectionPVentas();
            SqlCommand objCMDTARIFA = new SqlCommand("GEN_GETLISTADORUTASTARIFACORPORATIVA @CODCLI, @CODOFI", objConexionSQL);
            SqlParameter objPARCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
            objPARCODCLI.Value = intCodigoCliente_p;
            objCMDTARIFA.Parameters.Add(objPARCODCLI);
            SqlParameter objPARCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar);
            objPARCODOFI.Value = (object)strCodigoOficina_p ?? "";
            objCMDTARIFA.Parameters.Add(objPARCODOFI);
            SqlDataAdapter objADAPTER = new SqlDataAdapter(objCMDTARIFA);
            DataSet objTABLA = new DataSet();
            objADAPTER.Fill(objTABLA, "GEN_RUTASTARIFA");
            DataView objVIEW = objTABLA.Tables["GEN_RUTASTARIFA"].DefaultView;
            objVIEW.Sort = "NOMPAI";
            return objVIEW;
        }

        public static DataView TraerListadoRutasOrigen(String strCodPais_p)
        {
            BDAcceso objBDAccesoCALTARA = new BDAcceso();
            SqlConnection objConexionSQL = objBDAccesoCALTARA.GetConnectionPVentas();
            SqlDataAdapter objADAPTER = new SqlDataAdapter("GEN_GETLISTADORUTAS", objConexionSQL);
            DataSet objTABLA = new DataSet();
            objADAPTER.Fill(objTABLA, "GEN_RUTAS");
            DataView objVIEW = objTABLA.Tables["GEN_RUTAS"].DefaultView;
            string strSQL = "CODPAIDES = '" + strCodPais_p + "'";
            objVIEW.RowFilter = strSQL;
            return objVIEW;
        }

        /// <summary>
        /// Returns the unfiltered, unsorted default view of the GEN_PAISESORIGEN table filled from
        /// GEN_GETLISTADOPAISESORIGENTARIFAS. Fill opens and closes the connection.
        /// </summary>
        public static DataView TraerListadoPaisesOrigen()
        {
            BDAcceso objBDAccesoCALTARA = new BDAcceso();
            SqlConnection objConexionSQL = objBDAccesoCALTARA.GetConnectionPVentas();
            SqlDataAdapter objADAPTER = new SqlDataAdapter("GEN_GETLISTADOPAISESORIGENTARIFAS", objConexionSQL);
            DataSet objTABLA = new DataSet();
            objADAPTER.Fill(objTABLA, "GEN_PAISESORIGEN");
            DataView objVIEW = objTABLA.Tables["GEN_PAISESORIGEN"].DefaultView;
            return objVIEW;
        }
    }
}
