/*
 * Represents one shipping type as a mutable record with a code, a name, a weight threshold, a
 * tariff description and several flags, and moves it to and from SQL Server through stored
 * procedures. Every method gets its connection from BDAcceso.GetConnectionPVentas and opens and
 * closes it within the same call, so the only state shared between calls is the object's own
 * fields. The constructor that takes a code fills those fields from output parameters, while
 * ActualizarTipoEnvio and InsertarTipoEnvio send them back as inputs. The static methods delete by
 * code or return lists, either as DataSets or as fully loaded TipoEnvio instances.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Collections;
using BRIDEVEL.Componentes.BD ;
using System.Data;
using System.Data.SqlClient;

namespace BRIDEVEL.Clases.Productos
{
    /// <summary>
    /// Every property is a plain get/set over a private field with no validation, so the values
    /// sent by ActualizarTipoEnvio and InsertarTipoEnvio are exactly what the caller last assigned.
    /// </summary>
    public class TipoEnvio
    {
        /// <summary>
        /// Stays 0 until the loading constructor assigns it or InsertarTipoEnvio stores the
        /// database-generated code, and ActualizarTipoEnvio uses it as the key of the row to
        /// change.
        /// </summary>
        private int intCodigo_l; 
        private string strNombre_l = "";
        /// <summary>
        /// Defaults to true, so a new object or one whose lookup found nothing still reports that
        /// insurance is required.
        /// </summary>
        private bool bolRequiereSeguro_l = true;
        //Indica si se le aplica el flete al tipo de envío
        private bool bolAplicarFlete_l = true;
        /// <summary>
        /// This flag and the ones after it default to false, while RequiereSeguro and AplicarFlete
        /// default to true, which matters when a lookup finds no row and the defaults are kept.
        /// </summary>
        private bool bolEmbolsarRegional_l;
        private bool bolTarifaPublica_l;
        private bool bolImprimirFactura_l;
        private bool bolPesoVolumetrico_l;
        private bool bolFranqueoPostal_l;
        /// <summary>
        /// Held as float, but it travels as SqlDbType.Float, which is a double, so a loaded value
        /// is narrowed to float precision.
        /// </summary>
        private float fltPesoDesde;
        /// <summary>
        /// Starts as an empty string rather than null, so an unset description is sent to the
        /// procedures as an empty string.
        /// </summary>
        private string strDescripcionArancel_l = String.Empty;
        private bool blnAplicaArancel_l;
        
        public int Codigo
        {
            get { return intCodigo_l; }
            set { intCodigo_l = value; }
        }

        public string Nombre
        {
            get { return strNombre_l; }
            set { strNombre_l = value; }
        }

        public string DescripcionArancel
        {
            get { return strDescripcionArancel_l; }
            set { strDescripcionArancel_l = value; }
        }

        
        public bool RequiereSeguro
        {
            get { return bolRequiereSeguro_l; }
            set { bolRequiereSeguro_l = value; }
        }

        public bool AplicaArancel
        {
            get { return blnAplicaArancel_l; }
            set { blnAplicaArancel_l = value; }
        }
        

        /// <summary>
        /// Indica si se le aplica el flete al tipo de envío
        /// </summary>
        public bool AplicarFlete
        {
            get { return bolAplicarFlete_l; }
            set { bolAplicarFlete_l = value; }
        }

        /// <summary>
        /// Indica si se embolsan los despachos con regionales
        /// </summary>
        public bool EmbolsarRegional
        {
            get { return bolEmbolsarRegional_l; }
            set { bolEmbolsarRegional_l = value; }
        }

        public bool TarifaPublica
        {
            get { return bolTarifaPublica_l; }
            set { bolTarifaPublica_l = value; }
        }

        public bool ImprimirFactura
        {
            get { return bolImprimirFactura_l; }
            set { bolImprimirFactura_l = value; }
        }

        public bool PesoVolumetrico
        {
            get { return bolPesoVolumetrico_l; }
            set { bolPesoVolumetrico_l = value; }
        }

        public bool FranqueoPostal
        {
            get { return bolFranqueoPostal_l; }
            set { bolFranqueoPostal_l = value; }
        }

        public float PesoDesde
        {
            get { return fltPesoDesde; }
            set { fltPesoDesde = value; }
        }

        /// <summary>
        /// Leaves every field at its default, and is meant to be filled through the properties
        /// before calling InsertarTipoEnvio.
        /// </summary>
        public TipoEnvio() { }

        /// <summary>
        /// Loads one shipping type with a single call to PRD_GETTIPOENVIO, where the code is the
        /// only input and the other eleven values come back as output parameters.
        /// </summary>
        public TipoEnvio(int intCodigo_p)
        {
            BDAcceso objBD_l = new BDAcceso();
            SqlConnection objConexion_l = objBD_l.GetConnectionPVentas();
            SqlCommand objDatos_l = new SqlCommand("PRD_GETTIPOENVIO", objConexion_l);
            objDatos_l.CommandType = CommandType.StoredProcedure;
            
            // The one input value, and also the value later copied into intCodigo_l whatever the
            // lookup returns.
            SqlParameter prmCodigo_l = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            prmCodigo_l.Value = intCodigo_p;
            objDatos_l.Parameters.Add(prmCodigo_l);

            //tipo envio
            SqlParameter prmNombre_l = new SqlParameter("@NOMTIPENV", System.Data.SqlDbType.VarChar, 50);
            // Marking the parameter as output, with its size of 50, lets the procedure write the
            // name back; the same pattern repeats for each field below.
            prmNombre_l.Direction = ParameterDirection.Output;
            objDatos_l.Parameters.Add(prmNombre_l);

            SqlParameter prmRequiereSeguro_l = new SqlParameter("@REQDECSEG", System.Data.SqlDbType.Bit);
            prmRequiereSeguro_l.Direction = ParameterDirection.Output;
            objDatos_l.Parameters.Add(prmRequiereSeguro_l);

            SqlParameter prmAplicaFlete_l = new SqlParameter("@APLFLT", System.Data.SqlDbType.Bit);
            prmAplicaFlete_l.Direction = ParameterDirection.Output;
            objDatos_l.Parameters.Add(prmAplicaFlete_l);

            SqlParameter prmEmbolsarRegional_l = new SqlParameter("@EMBREG", System.Data.SqlDbType.Bit);
            prmEmbolsarRegional_l.Direction = ParameterDirection.Output;
            objDatos_l.Parameters.Add(prmEmbolsarRegional_l);

            SqlParameter prmTarifaPublica_l = new SqlParameter("@TARPUB", System.Data.SqlDbType.Bit);
            prmTarifaPublica_l.Direction = ParameterDirection.Output;
            objDatos_l.Parameters.Add(prmTarifaPublica_l);

            SqlParameter prmImprimirFactura_l = new SqlParameter("@FACIMP", System.Data.SqlDbType.Bit);
            prmImprimirFactura_l.Direction = ParameterDirection.Output;
            objDatos_l.Parameters.Add(prmImprimirFactura_l);

            SqlParameter prmPesoVolumetrico_l = new SqlParameter("@PESVOL", System.Data.SqlDbType.Bit);
            prmPesoVolumetrico_l.Direction = ParameterDirection.Output;
            objDatos_l.Parameters.Add(prmPesoVolumetrico_l);

            SqlParameter prmFranqueoPostal_l = new SqlParameter("@APLFRANQUEO", System.Data.SqlDbType.Bit);
            prmFranqueoPostal_l.Direction = ParameterDirection.Output;
            objDatos_l.Parameters.Add(prmFranqueoPostal_l);

            SqlParameter prmPesoDesde_l = new SqlParameter("@PESDES", System.Data.SqlDbType.Float);
            prmPesoDesde_l.Direction = ParameterDirection.Output;
            objDatos_l.Parameters.Add(prmPesoDesde_l);

            // The size of 100 caps the description the procedure can return.
            SqlParameter prmDescripcionArancel_l = new SqlParameter("@DESCRIPCIONARA", System.Data.SqlDbType.VarChar, 100);
            prmDescripcionArancel_l.Direction = ParameterDirection.Output;
            objDatos_l.Parameters.Add(prmDescripcionArancel_l);

            SqlParameter prmAplicaArancel_l = new SqlParameter("@APLARA", System.Data.SqlDbType.Bit);
            prmAplicaArancel_l.Direction = ParameterDirection.Output;
            objDatos_l.Parameters.Add(prmAplicaArancel_l);
            
            // Output parameter values can only be read after ExecuteNonQuery has finished, which
            // is why they are read after the connection is closed.
            objConexion_l.Open();
            objDatos_l.ExecuteNonQuery();
            objConexion_l.Close();
            
            // The code is assigned before the found check, so an unknown code yields an object
            // that carries that code but keeps all other fields at their defaults.
            intCodigo_l = intCodigo_p;
            // An empty name means no row was found. A null output comes back as DBNull, whose
            // ToString is an empty string, so for example code 999 with no row leaves Nombre as
            // "", AplicarFlete true and PesoDesde 0.
            if (prmNombre_l.Value.ToString() != string.Empty)
            {
                strNombre_l = prmNombre_l.Value.ToString();
                // A bit output comes back as a bool, and its text "True" or "False" parses back
                // with Convert.ToBoolean. A null flag gives "", which makes Convert.ToBoolean
                // throw FormatException even when the name was found.
                bolRequiereSeguro_l = Convert.ToBoolean(prmRequiereSeguro_l.Value.ToString());
                bolAplicarFlete_l = Convert.ToBoolean(prmAplicaFlete_l.Value.ToString());
                bolEmbolsarRegional_l = Convert.ToBoolean(prmEmbolsarRegional_l.Value.ToString());
                bolTarifaPublica_l = Convert.ToBoolean(prmTarifaPublica_l.Value.ToString());
                bolImprimirFactura_l = Convert.ToBoolean(prmImprimirFactura_l.Value.ToString());
                bolPesoVolumetrico_l = Convert.ToBoolean(prmPesoVolumetrico_l.Value.ToString());
                bolFranqueoPostal_l = Convert.ToBoolean(prmFranqueoPostal_l.Value.ToString());
                // The double is turned into text and parsed back as float in the same culture, so
                // 2.5 becomes "2.5" and then 2.5f. A null weight gives "", and float.Parse throws
                // on it.
                fltPesoDesde = float.Parse(prmPesoDesde_l.Value.ToString());
                strDescripcionArancel_l = prmDescripcionArancel_l.Value.ToString();
                blnAplicaArancel_l = Convert.ToBoolean(prmAplicaArancel_l.Value.ToString());
            }
        }

        /// <summary>
        /// Writes every field back to the row keyed by intCodigo_l through PRD_ACTUALIZARTIPOENVIO.
        /// Nothing is read back, so the object is not refreshed with any change the procedure
        /// makes.
        /// </summary>
        public void ActualizarTipoEnvio()
        {
            BDAcceso objBD_l = new BDAcceso();
            SqlConnection objConexion_l = objBD_l.GetConnectionPVentas();
            SqlCommand objDatos_l = new SqlCommand("PRD_ACTUALIZARTIPOENVIO", objConexion_l);
            objDatos_l.CommandType = CommandType.StoredProcedure;
            
            SqlParameter prmCodigo_l = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            // For an object built with the parameterless constructor and never inserted, this
            // sends code 0.
            prmCodigo_l.Value = intCodigo_l;
            objDatos_l.Parameters.Add(prmCodigo_l);

            SqlParameter prmNombre_l = new SqlParameter("@NOMTIPENV", System.Data.SqlDbType.VarChar, 50);
            prmNombre_l.Value = strNombre_l;
            objDatos_l.Parameters.Add(prmNombre_l);

            SqlParameter prmRequiereSeguro_l = new SqlParameter("@REQDECSEG", System.Data.SqlDbType.Bit);
            prmRequiereSeguro_l.Value = bolRequiereSeguro_l;
            objDatos_l.Parameters.Add(prmRequiereSeguro_l);

            SqlParameter prmAplicaFlete_l = new SqlParameter("@APLFLT", System.Data.SqlDbType.Bit);
            prmAplicaFlete_l.Value = bolAplicarFlete_l;
            objDatos_l.Parameters.Add(prmAplicaFlete_l);

            SqlParameter prmEmbolsarRegional_l = new SqlParameter("@EMBREG", System.Data.SqlDbType.Bit);
            prmEmbolsarRegional_l.Value = bolEmbolsarRegional_l;
            objDatos_l.Parameters.Add(prmEmbolsarRegional_l);

            SqlParameter prmTarifaPublica_l = new SqlParameter("@TARPUB", System.Data.SqlDbType.Bit);
            prmTarifaPublica_l.Value = bolTarifaPublica_l;
            objDatos_l.Parameters.Add(prmTarifaPublica_l);

            SqlParameter prmImprimirFactura_l = new SqlParameter("@FACIMP", System.Data.SqlDbType.Bit);
            prmImprimirFactura_l.Value = bolImprimirFactura_l;
            objDatos_l.Parameters.Add(prmImprimirFactura_l);

            SqlParameter prmPesoVolumetrico_l = new SqlParameter("@PESVOL", System.Data.SqlDbType.Bit);
            prmPesoVolumetrico_l.Value = bolPesoVolumetrico_l;
            objDatos_l.Parameters.Add(prmPesoVolumetrico_l);

            SqlParameter prmFranqueoPostal_l = new SqlParameter("@APLFRANQUEO", System.Data.SqlDbType.Bit);
            prmFranqueoPostal_l.Value = bolFranqueoPostal_l;
            objDatos_l.Parameters.Add(prmFranqueoPostal_l);

            SqlParameter prmPesoDesde_l = new SqlParameter("@PESDES", System.Data.SqlDbType.Float);
            prmPesoDesde_l.Value = fltPesoDesde;
            objDatos_l.Parameters.Add(prmPesoDesde_l);

            SqlParameter prmDescripcionArancel_l = new SqlParameter("@DESCRIPCIONARA", System.Data.SqlDbType.VarChar, 100);
            prmDescripcionArancel_l.Value = strDescripcionArancel_l;
            objDatos_l.Parameters.Add(prmDescripcionArancel_l);
            
            SqlParameter prmAplicaArancel_l = new SqlParameter("@APLARA", System.Data.SqlDbType.Bit);
            prmAplicaArancel_l.Value = blnAplicaArancel_l;
            objDatos_l.Parameters.Add(prmAplicaArancel_l);

            objConexion_l.Open();
            objDatos_l.ExecuteNonQuery();
            objConexion_l.Close();
        }

        /// <summary>
        /// Inserts a new row through PRD_INSERTARTIPOENVIO with the same inputs as the update, but
        /// here the code is an output the procedure fills.
        /// </summary>
        public void InsertarTipoEnvio()
        {
            BDAcceso objBD_l = new BDAcceso();
            SqlConnection objConexion_l = objBD_l.GetConnectionPVentas();
            SqlCommand objDatos_l = new SqlCommand("PRD_INSERTARTIPOENVIO", objConexion_l);
            objDatos_l.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCodigo_l = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            // No value is set here; the procedure supplies the new code through this parameter.
            prmCodigo_l.Direction = ParameterDirection.Output;
            objDatos_l.Parameters.Add(prmCodigo_l);

            SqlParameter prmNombre_l = new SqlParameter("@NOMTIPENV", System.Data.SqlDbType.VarChar, 50);
            prmNombre_l.Value = strNombre_l;
            objDatos_l.Parameters.Add(prmNombre_l);

            SqlParameter prmRequiereSeguro_l = new SqlParameter("@REQDECSEG", System.Data.SqlDbType.Bit);
            prmRequiereSeguro_l.Value = bolRequiereSeguro_l;
            objDatos_l.Parameters.Add(prmRequiereSeguro_l);

            SqlParameter prmAplicaFlete_l = new SqlParameter("@APLFLT", System.Data.SqlDbType.Bit);
            prmAplicaFlete_l.Value = bolAplicarFlete_l;
            objDatos_l.Parameters.Add(prmAplicaFlete_l);

            SqlParameter prmEmbolsarRegional_l = new SqlParameter("@EMBREG", System.Data.SqlDbType.Bit);
            prmEmbolsarRegional_l.Value = bolEmbolsarRegional_l;
            objDatos_l.Parameters.Add(prmEmbolsarRegional_l);

            SqlParameter prmTarifaPublica_l = new SqlParameter("@TARPUB", System.Data.SqlDbType.Bit);
            prmTarifaPublica_l.Value = bolTarifaPublica_l;
            objDatos_l.Parameters.Add(prmTarifaPublica_l);

            SqlParameter prmImprimirFactura_l = new SqlParameter("@FACIMP", System.Data.SqlDbType.Bit);
            prmImprimirFactura_l.Value = bolImprimirFactura_l;
            objDatos_l.Parameters.Add(prmImprimirFactura_l);

            SqlParameter prmPesoVolumetrico_l = new SqlParameter("@PESVOL", System.Data.SqlDbType.Bit);
            prmPesoVolumetrico_l.Value = bolPesoVolumetrico_l;
            objDatos_l.Parameters.Add(prmPesoVolumetrico_l);

            SqlParameter prmFranqueoPostal_l = new SqlParameter("@APLFRANQUEO", System.Data.SqlDbType.Bit);
            prmFranqueoPostal_l.Value = bolFranqueoPostal_l;
            objDatos_l.Parameters.Add(prmFranqueoPostal_l);

            SqlParameter prmPesoDesde_l = new SqlParameter("@PESDES", System.Data.SqlDbType.Float);
            prmPesoDesde_l.Value = fltPesoDesde;
            objDatos_l.Parameters.Add(prmPesoDesde_l);

            SqlParameter prmDescripcionArancel_l = new SqlParameter("@DESCRIPCIONARA", System.Data.SqlDbType.VarChar, 100);
            prmDescripcionArancel_l.Value = strDescripcionArancel_l;
            objDatos_l.Parameters.Add(prmDescripcionArancel_l);

            SqlParameter prmAplicaArancel_l = new SqlParameter("@APLARA", System.Data.SqlDbType.Bit);
            prmAplicaArancel_l.Value = blnAplicaArancel_l;
            objDatos_l.Parameters.Add(prmAplicaArancel_l);

            objConexion_l.Open();
            objDatos_l.ExecuteNonQuery();
            objConexion_l.Close();

            // Storing the returned code makes a later ActualizarTipoEnvio on the same object
            // update the new row. If the procedure leaves the code null, the text is "" and
            // Convert.ToInt32 throws FormatException after the row may already have been written.
            intCodigo_l = Convert.ToInt32(prmCodigo_l.Value.ToString());
        }

        /// <summary>
        /// Static, so no instance is needed. It passes only the code to PRD_ELIMINARTIPOENVIO and
        /// discards the affected-row count, so deleting a code that does not exist raises no error
        /// here.
        /// </summary>
        public static void EliminarTipoEnvio(int  intCodigo_p)
        {
            BDAcceso objBD_l = new BDAcceso();
            SqlConnection objConexion_l = objBD_l.GetConnectionPVentas();
            SqlCommand objDatos_l = new SqlCommand("PRD_ELIMINARTIPOENVIO", objConexion_l);
            objDatos_l.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCodigo_l = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            prmCodigo_l.Value = intCodigo_p;
            objDatos_l.Parameters.Add(prmCodigo_l);

            objConexion_l.Open();
            objDatos_l.ExecuteNonQuery();
            objConexion_l.Close();
        }



        /// <summary>
        /// Returns the list in a DataSet whose single filled table is named PRD_TIPOSENVIO, which
        /// callers must use to find the rows.
        /// </summary>
        public static DataSet TraerListadoTipoEnvios(string filtro)
        {
            BDAcceso objBD_l = new BDAcceso();
            SqlConnection objConexion_l = objBD_l.GetConnectionPVentas();
            SqlDataAdapter objDatos_l = new SqlDataAdapter("PRD_GETLISTADOTIPOSENVIO", objConexion_l);
            objDatos_l.SelectCommand.CommandType = CommandType.StoredProcedure;
            
            // The name filter is added only when it is non-null and non-empty. Otherwise the
            // procedure is called with no parameters at all.
            if (filtro != null && filtro != string.Empty)
            {
                SqlParameter prmNombre_l = new SqlParameter("@NOMTIPENV", System.Data.SqlDbType.VarChar, 50);
                prmNombre_l.Value = filtro;
                objDatos_l.SelectCommand.Parameters.Add(prmNombre_l);
            }
            
            DataSet objDS_l = new DataSet();
            // The connection is never opened here. SqlDataAdapter.Fill opens a closed connection
            // itself and closes it again when done.
            objDatos_l.Fill(objDS_l, "PRD_TIPOSENVIO");
            return objDS_l;
        }

        /// <summary>
        /// Recupera los tipos de envío siempre y cuando se han hecho acuerdos entre los países
        /// </summary>
        /// <param name="strPaisOrigen_p">Código del país origen</param>
        /// <param name="strPaisDestino_p">Código del país destino</param>
        /// <returns>DataSet con el objeto recuperado</returns>
        public static DataSet TraerTiposEnviosRuta(string strPaisOrigen_p, string strPaisDestino_p)
        {
            BDAcceso objBD_l = new BDAcceso();
            SqlConnection objConexion_l = objBD_l.GetConnectionPVentas();
            // This is a text command that executes the procedure with named placeholders, so
            // CommandType stays at its default of Text rather than StoredProcedure.
            SqlDataAdapter objDatos_l = new SqlDataAdapter("PRD_GETTIPOSENVIORUTA @PAISORIGEN, @PAISDESTINO", objConexion_l);
            // A null country code is replaced with an empty string, so the parameter always
            // carries a value. AddWithValue infers a string type from the value.
            objDatos_l.SelectCommand.Parameters.AddWithValue("@PAISORIGEN", (object)strPaisOrigen_p ?? string.Empty);
            objDatos_l.SelectCommand.Parameters.AddWithValue("@PAISDESTINO", (object)strPaisDestino_p ?? string.Empty);
            DataSet objDS_l = new DataSet();
            objDatos_l.Fill(objDS_l, "PRD_TIPOSENVIO");
            return objDS_l;
        }

        /// <summary>
        /// Recupera los tipos de envíos asociados a cierto producto
        /// </summary>
        /// <param name="intCodigoProducto_p">Código del producto</param>
        /// <returns>ArrayList con los códigos</returns>
        public static IEnumerable TiposEnvioProducto(int intCodigoProducto_p)
        {
            // Returns an ArrayList of fully loaded TipoEnvio objects, not raw codes. A call with
            // one int argument binds to this overload, because the other overload needs its
            // optional bool filled in.
            ArrayList objLista_l = new ArrayList();
            BDAcceso objBD_l = new BDAcceso();
            SqlConnection objConexion_l = objBD_l.GetConnectionPVentas();
            SqlCommand objDatos_l = new SqlCommand("PRD_GETTIPOSENVIOPRD", objConexion_l);
            objDatos_l.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCodigo_l = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            prmCodigo_l.Value = intCodigoProducto_p;
            objDatos_l.Parameters.Add(prmCodigo_l);

            objConexion_l.Open();
            // The first column of each row is read as a shipping-type code. The reader stays open
            // on this connection while each row's objects are built.
            SqlDataReader objDR_l = objDatos_l.ExecuteReader();
            while (objDR_l.Read()) {
                // Each row runs the loading constructor, which opens its own second connection and
                // calls PRD_GETTIPOENVIO. For example, three rows mean one list query plus three
                // lookups. A null code in the column makes Convert.ToInt32 throw.
                objLista_l.Add(new TipoEnvio(Convert.ToInt32(objDR_l.GetValue(0)))); 
            }
            // Closing the connection also ends the open reader.
            objConexion_l.Close();

            return objLista_l;
        }

        /// <summary>
        /// Recupera los tipos de envíos asociados a cierto producto Ó los que no está asignados.
        /// </summary>
        /// <param name="intCodigoProducto_p">Código del producto</param>
        /// <returns>DataSet con los datos</returns>
        public static DataSet TiposEnvioProducto(int intCodigoProducto_p, bool blnAsignadoProducto_p = true)
        {
            // This overload is reached only when the bool is passed explicitly. It returns rows
            // from the same procedure as a DataSet table named PRD_TIPOSENVIO.
            BDAcceso objBD_l = new BDAcceso();
            SqlConnection objConexion_l = objBD_l.GetConnectionPVentas();
            SqlCommand objDatos_l = new SqlCommand("PRD_GETTIPOSENVIOPRD", objConexion_l);
            objDatos_l.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCodigo_l = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            prmCodigo_l.Value = intCodigoProducto_p;
            objDatos_l.Parameters.Add(prmCodigo_l);

            SqlParameter prmAsignado_l = new SqlParameter("@ASIGPRD", System.Data.SqlDbType.Int);
            // The bool goes through an Int-typed parameter, so true is sent as 1 and false as 0.
            prmAsignado_l.Value = blnAsignadoProducto_p;
            objDatos_l.Parameters.Add(prmAsignado_l);

            // Because the connection is opened before Fill, the adapter leaves it open afterwards,
            // so the explicit Close below is what releases it.
            objConexion_l.Open();
           
            
            SqlDataAdapter objDS = new SqlDataAdapter(objDatos_l);
            DataSet objDR_l = new DataSet();
            objDS.Fill(objDR_l,"PRD_TIPOSENVIO");
            objConexion_l.Close();

            return objDR_l;
        }

        public static DataSet TiposEnvioProductoCom(int intCodigoProducto_p)
        {
            BDAcceso objBD_l = new BDAcceso();
            SqlConnection objConexion_l = objBD_l.GetConnectionPVentas();
            SqlCommand objDatos_l = new SqlCommand("PRD_GETTIPOSENVIOPRD", objConexion_l);
            objDatos_l.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCodigo_l = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            prmCodigo_l.Value = intCodigoProducto_p;
            objDatos_l.Parameters.Add(prmCodigo_l);

            // The connection is opened explicitly here as well, so Fill does not close it and the
            // later Close is required.
            objConexion_l.Open();


            SqlDataAdapter objDS = new SqlDataAdapter(objDatos_l);
            DataSet objDR_l = new DataSet();
            // The table is named PRD_PRODUCTOSRUTA instead of PRD_TIPOSENVIO, so callers of this
            // method must look it up under that name.
            objDS.Fill(objDR_l, "PRD_PRODUCTOSRUTA");
            objConexion_l.Close();

            return objDR_l;
        }


    }
}
