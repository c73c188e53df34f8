/*
 * Maps one shipping-type record in the PVentas database to an object and runs the stored
 * procedures that load, insert, update, delete and list these records. Each method gets a fresh
 * connection from BD.BDAcceso.GetConnectionPVentas, builds a command whose parameter names match
 * the procedure's, and opens the connection only around execution. The loading constructor, the
 * insert and the update all handle the same twelve data fields, as outputs or inputs, so a field
 * added or removed must change in all three places. A new object gets its code only from
 * InsertarTipoEnvio, and ActualizarTipoEnvio then uses that code as the key. The static methods
 * return DataSets, or a list of objects built through the loading constructor.
 */
using System;
using System.Data.SqlClient;
using BRIDEVEL.Componentes;
using BD = BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Productos
{
    /// <summary>
    /// Properties read and write their backing fields directly with no validation, so any value set
    /// here reaches the stored procedures as it is.
    /// </summary>
    public class TipoEnvio
    {
        #region Propiedades

        /// <summary>
        /// Key of the record. It stays 0 on a new object until InsertarTipoEnvio reads the
        /// generated code back. The loading constructor sets it from its argument even when no
        /// record is found.
        /// </summary>
        private int intCodigo_l = 0;
        public int Codigo
        {
            get { return intCodigo_l; }
            set { intCodigo_l = value; }
        }

        /// <summary>
        /// Starts empty. The loading constructor treats an empty name returned from the database as
        /// the sign that nothing was loaded. It is written as VarChar(50).
        /// </summary>
        private string strNombre_l = "";
        public string Nombre
        {
            get { return strNombre_l; }
            set { strNombre_l = value; }
        }

        /// <summary>
        /// Defaults to true, as AplicarFlete does, while the other flags default to false. A loaded
        /// object keeps these defaults when the procedure returns no name.
        /// </summary>
        private bool bolRequiereSeguro_l = true;
        public bool RequiereSeguro
        {
            get { return bolRequiereSeguro_l; }
            set { bolRequiereSeguro_l = value; }
        }

        private bool bolAplicarFlete_l = true;
        public bool AplicarFlete
        {
            get { return bolAplicarFlete_l; }
            set { bolAplicarFlete_l = value; }
        }

        /// <summary>
        /// This flag and the ones below start false, so a type created with the empty constructor
        /// has only seguro and flete switched on.
        /// </summary>
        private bool bolEmbolsarRegional_l = false;
        public bool EmbolsarRegional
        {
            get { return bolEmbolsarRegional_l; }
            set { bolEmbolsarRegional_l = value; }
        }
        
        private bool bolTarifaPublica_l = false;
        public bool TarifaPublica
        {
            get { return bolTarifaPublica_l; }
            set { bolTarifaPublica_l = value; }
        }

        private bool bolImprimirFactura_l = false;
        public bool ImprimirFactura
        {
            get { return bolImprimirFactura_l; }
            set { bolImprimirFactura_l = value; }
        }

        private bool bolPesoVolumetrico_l = false;
        public bool PesoVolumetrico
        {
            get { return bolPesoVolumetrico_l; }
            set { bolPesoVolumetrico_l = value; }
        }

        private bool bolFranqueoPostal_l = false;
        public bool FranqueoPostal
        {
            get { return bolFranqueoPostal_l; }
            set { bolFranqueoPostal_l = value; }
        }

        /// <summary>
        /// Written through a Float SQL parameter. The loading constructor parses the returned value
        /// from its text form.
        /// </summary>
        private float fltPesoDesde = 0;
        public float PesoDesde
        {
            get { return fltPesoDesde; }
            set { fltPesoDesde = value; }
        }
        
        /// <summary>
        /// Sent and read as VarChar(100), twice the size allowed for Nombre.
        /// </summary>
        private string strDescripcionArancel_l = string.Empty;
        public string DescripcionArancel
        {
            get { return strDescripcionArancel_l; }
            set { strDescripcionArancel_l = value; }
        }


        private bool blnAplicaArancel_l = false;
        public bool AplicaArancel
        {
            get { return blnAplicaArancel_l; }
            set { blnAplicaArancel_l = value; }
        }

        /// <summary>
        /// Nullable: a NULL column loads as null, but a new object starts at 0 rather than null.
        /// </summary>
        private int? intMInPiezas = 0;
        public int? MinPiezas
        {
            get { return intMInPiezas; }
            set { intMInPiezas = value; }
        }

        #endregion

        #region Constructores

        /// <summary>
        /// Leaves every field at its initializer value, ready to be filled and saved with
        /// InsertarTipoEnvio.
        /// </summary>
        public TipoEnvio()
        {
        }

        /// <summary>
        /// Loads one record by code through PRD_GETTIPOENVIO, which hands back every column through
        /// output parameters rather than a result set.
        /// </summary>
        public TipoEnvio(int intCodigo_p)
        {
            // Every method creates its own BDAcceso and connection, so nothing is shared between
            // calls or instances.
            BD.BDAcceso objAcceso = new BD.BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand cmmConsultar = new SqlCommand("PRD_GETTIPOENVIO", objConexion);
            // With StoredProcedure the command text is only the procedure name, and the parameters
            // bind by name, not by the order they are added.
            cmmConsultar.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter parCodTipoEnvio = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCodTipoEnvio.Value = intCodigo_p;
            cmmConsultar.Parameters.Add(parCodTipoEnvio);

            // Output strings need an explicit size here. Fifty matches the size used when Nombre
            // is written.
            SqlParameter parNomTipoEnvio = new SqlParameter("@NOMTIPENV", System.Data.SqlDbType.VarChar, 50);
            parNomTipoEnvio.Direction = System.Data.ParameterDirection.Output;
            cmmConsultar.Parameters.Add(parNomTipoEnvio);

            SqlParameter parReqSeguro = new SqlParameter("@REQDECSEG", System.Data.SqlDbType.Bit);
            parReqSeguro.Direction = System.Data.ParameterDirection.Output;
            cmmConsultar.Parameters.Add(parReqSeguro);

            SqlParameter parAplFlete = new SqlParameter("@APLFLT", System.Data.SqlDbType.Bit);
            parAplFlete.Direction = System.Data.ParameterDirection.Output;
            cmmConsultar.Parameters.Add(parAplFlete);

            SqlParameter parEmbRegional = new SqlParameter("@EMBREG", System.Data.SqlDbType.Bit);
            parEmbRegional.Direction = System.Data.ParameterDirection.Output;
            cmmConsultar.Parameters.Add(parEmbRegional);

            SqlParameter parTarifaPublica = new SqlParameter("@TARPUB", System.Data.SqlDbType.Bit);
            parTarifaPublica.Direction = System.Data.ParameterDirection.Output;
            cmmConsultar.Parameters.Add(parTarifaPublica);

            SqlParameter parImprimirFactura = new SqlParameter("@FACIMP", System.Data.SqlDbType.Bit);
            parImprimirFactura.Direction = System.Data.ParameterDirection.Output;
            cmmConsultar.Parameters.Add(parImprimirFactura);

            SqlParameter parPesoVolumetrico = new SqlParameter("@PESVOL", System.Data.SqlDbType.Bit);
            parPesoVolumetrico.Direction = System.Data.ParameterDirection.Output;
            cmmConsultar.Parameters.Add(parPesoVolumetrico);

            SqlParameter parFranqueoPostal = new SqlParameter("@APLFRANQUEO", System.Data.SqlDbType.Bit);
            parFranqueoPostal.Direction = System.Data.ParameterDirection.Output;
            cmmConsultar.Parameters.Add(parFranqueoPostal);

            SqlParameter parPesoDesde = new SqlParameter("@PESDES", System.Data.SqlDbType.Float);
            parPesoDesde.Direction = System.Data.ParameterDirection.Output;
            cmmConsultar.Parameters.Add(parPesoDesde);

            SqlParameter parDescripcionArancel = new SqlParameter("@DESCRIPCIONARA", System.Data.SqlDbType.VarChar, 100);
            parDescripcionArancel.Direction = System.Data.ParameterDirection.Output;
            cmmConsultar.Parameters.Add(parDescripcionArancel);


            SqlParameter parAplicaArancel = new SqlParameter("@APLARA", System.Data.SqlDbType.Bit);
            parAplicaArancel.Direction = System.Data.ParameterDirection.Output;
            cmmConsultar.Parameters.Add(parAplicaArancel);

            SqlParameter parMinPiezas = new SqlParameter("@MINPIEZAS", System.Data.SqlDbType.Int);
            parMinPiezas.Direction = System.Data.ParameterDirection.Output;
            cmmConsultar.Parameters.Add(parMinPiezas);

            // The connection is opened just for this call and closed right after it.
            objConexion.Open();
            cmmConsultar.ExecuteNonQuery();
            objConexion.Close();

            // The requested code is kept even if the procedure finds nothing. In that case the
            // object carries this code with default field values.
            intCodigo_l = intCodigo_p;
            // An output left NULL comes back as DBNull, whose ToString is empty. A missing name
            // therefore skips the whole copy, and the initializer defaults remain.
            if (parNomTipoEnvio.Value.ToString() != string.Empty)
            {
                strNombre_l = parNomTipoEnvio.Value.ToString();
                // Bit outputs arrive as bool and are read through their text. For example, true
                // becomes "True", which Convert.ToBoolean turns back into true.
                bolRequiereSeguro_l = Convert.ToBoolean(parReqSeguro.Value.ToString());
                bolAplicarFlete_l = Convert.ToBoolean(parAplFlete.Value.ToString());
                bolEmbolsarRegional_l = Convert.ToBoolean(parEmbRegional.Value.ToString());
                bolTarifaPublica_l = Convert.ToBoolean(parTarifaPublica.Value.ToString());
                bolImprimirFactura_l = Convert.ToBoolean(parImprimirFactura.Value.ToString());
                bolPesoVolumetrico_l = Convert.ToBoolean(parPesoVolumetrico.Value.ToString());
                bolFranqueoPostal_l = Convert.ToBoolean(parFranqueoPostal.Value.ToString());
                // The Float output comes back as a double. For 2.5, its text "2.5" is parsed by
                // float.Parse into the float field.
                fltPesoDesde = float.Parse(parPesoDesde.Value.ToString());
                strDescripcionArancel_l = parDescripcionArancel.Value.ToString();
                blnAplicaArancel_l = Convert.ToBoolean(parAplicaArancel.Value.ToString());
                // MinPiezas is the only output checked for DBNull here. A NULL column becomes null
                // instead of a number.
                intMInPiezas = parMinPiezas.Value == DBNull.Value ? (int?)null : Convert.ToInt32(parMinPiezas.Value);
            }
        }
        #endregion

        #region Metodos

        /// <summary>
        /// Writes every field back through PRD_ACTUALIZARTIPOENVIO, using intCodigo_l as the key.
        /// The object must therefore carry the code of an existing record, from the loading
        /// constructor or from InsertarTipoEnvio.
        /// </summary>
        public void ActualizarTipoEnvio()
        {
            BD.BDAcceso objAcceso = new BD.BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand cmdInsertar = new SqlCommand("PRD_ACTUALIZARTIPOENVIO", objConexion);
            cmdInsertar.CommandType = System.Data.CommandType.StoredProcedure;

            // Unlike in InsertarTipoEnvio, the code is an input here and picks the record to
            // change.
            SqlParameter parCodTipoEnvio = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCodTipoEnvio.Value = intCodigo_l;
            cmdInsertar.Parameters.Add(parCodTipoEnvio);

            SqlParameter parNomTipoEnvio = new SqlParameter("@NOMTIPENV", System.Data.SqlDbType.VarChar, 50);
            parNomTipoEnvio.Value = strNombre_l;
            cmdInsertar.Parameters.Add(parNomTipoEnvio);

            SqlParameter parReqSeguro = new SqlParameter("@REQDECSEG", System.Data.SqlDbType.Bit);
            parReqSeguro.Value = bolRequiereSeguro_l;
            cmdInsertar.Parameters.Add(parReqSeguro);


            SqlParameter parAplFlete = new SqlParameter("@APLFLT", System.Data.SqlDbType.Bit);
            parAplFlete.Value = bolAplicarFlete_l;
            cmdInsertar.Parameters.Add(parAplFlete);

            SqlParameter parEmbRegional = new SqlParameter("@EMBREG", System.Data.SqlDbType.Bit);
            parEmbRegional.Value = bolEmbolsarRegional_l;
            cmdInsertar.Parameters.Add(parEmbRegional);

            SqlParameter parTarifaPublica = new SqlParameter("@TARPUB", System.Data.SqlDbType.Bit);
            parTarifaPublica.Value = bolTarifaPublica_l;
            cmdInsertar.Parameters.Add(parTarifaPublica);

            SqlParameter parImprimirFactura = new SqlParameter("@FACIMP", System.Data.SqlDbType.Bit);
            parImprimirFactura.Value = bolImprimirFactura_l;
            cmdInsertar.Parameters.Add(parImprimirFactura);

            SqlParameter parPesoVolumetrico = new SqlParameter("@PESVOL", System.Data.SqlDbType.Bit);
            parPesoVolumetrico.Value = bolPesoVolumetrico_l;
            cmdInsertar.Parameters.Add(parPesoVolumetrico);

            SqlParameter parFranqueoPostal = new SqlParameter("@APLFRANQUEO", System.Data.SqlDbType.Bit);
            parFranqueoPostal.Value = bolFranqueoPostal_l;
            cmdInsertar.Parameters.Add(parFranqueoPostal);

            SqlParameter parPesoDesde = new SqlParameter("@PESDES", System.Data.SqlDbType.Float);
            parPesoDesde.Value = fltPesoDesde;
            cmdInsertar.Parameters.Add(parPesoDesde);

            SqlParameter parDescripcionArancel = new SqlParameter("@DESCRIPCIONARA", System.Data.SqlDbType.VarChar, 100);
            parDescripcionArancel.Value = strDescripcionArancel_l;
            cmdInsertar.Parameters.Add(parDescripcionArancel);


            SqlParameter parAplicaArancel = new SqlParameter("@APLARA", System.Data.SqlDbType.Bit);
            parAplicaArancel.Value = blnAplicaArancel_l;
            cmdInsertar.Parameters.Add(parAplicaArancel);

            SqlParameter parMinPiezas = new SqlParameter("@MINPIEZAS", System.Data.SqlDbType.Int);
            parMinPiezas.Value = intMInPiezas;
            cmdInsertar.Parameters.Add(parMinPiezas);
            // The command runs only after all thirteen parameters are attached. The connection is
            // held open just for this one call.
            objConexion.Open();
            cmdInsertar.ExecuteNonQuery();
            objConexion.Close();
        }

        /// <summary>
        /// Creates a record through PRD_INSERTARTIPOENVIO from the current fields. The code comes
        /// from the procedure, not from this object.
        /// </summary>
        public void InsertarTipoEnvio()
        {
            BD.BDAcceso objAcceso = new BD.BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand cmdInsertar = new SqlCommand("PRD_INSERTARTIPOENVIO", objConexion);
            cmdInsertar.CommandType = System.Data.CommandType.StoredProcedure;

            // Declared as output, so any Codigo set before the call is not sent.
            SqlParameter parCodTipoEnvio = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCodTipoEnvio.Direction = System.Data.ParameterDirection.Output;
            cmdInsertar.Parameters.Add(parCodTipoEnvio);

            SqlParameter parNomTipoEnvio = new SqlParameter("@NOMTIPENV", System.Data.SqlDbType.VarChar,50);
            parNomTipoEnvio.Value = strNombre_l;
            cmdInsertar.Parameters.Add(parNomTipoEnvio);

            SqlParameter parReqSeguro = new SqlParameter("@REQDECSEG", System.Data.SqlDbType.Bit);
            parReqSeguro.Value = bolRequiereSeguro_l;
            cmdInsertar.Parameters.Add(parReqSeguro);


            SqlParameter parAplFlete = new SqlParameter("@APLFLT", System.Data.SqlDbType.Bit);
            parAplFlete.Value = bolAplicarFlete_l;
            cmdInsertar.Parameters.Add(parAplFlete);

            SqlParameter parEmbRegional = new SqlParameter("@EMBREG", System.Data.SqlDbType.Bit);
            parEmbRegional.Value = bolEmbolsarRegional_l;
            cmdInsertar.Parameters.Add(parEmbRegional);

            SqlParameter parTarifaPublica = new SqlParameter("@TARPUB", System.Data.SqlDbType.Bit);
            parTarifaPublica.Value = bolTarifaPublica_l;
            cmdInsertar.Parameters.Add(parTarifaPublica);

            SqlParameter parImprimirFactura = new SqlParameter("@FACIMP", System.Data.SqlDbType.Bit);
            parImprimirFactura.Value = bolImprimirFactura_l;
            cmdInsertar.Parameters.Add(parImprimirFactura);

            SqlParameter parPesoVolumetrico = new SqlParameter("@PESVOL", System.Data.SqlDbType.Bit);
            parPesoVolumetrico.Value = bolPesoVolumetrico_l;
            cmdInsertar.Parameters.Add(parPesoVolumetrico);

            SqlParameter parFranqueoPostal = new SqlParameter("@APLFRANQUEO", System.Data.SqlDbType.Bit);
            parFranqueoPostal.Value = bolFranqueoPostal_l;
            cmdInsertar.Parameters.Add(parFranqueoPostal);

            SqlParameter parPesoDesde = new SqlParameter("@PESDES", System.Data.SqlDbType.Float);
            parPesoDesde.Value = fltPesoDesde;
            cmdInsertar.Parameters.Add(parPesoDesde);

            SqlParameter parDescripcionArancel = new SqlParameter("@DESCRIPCIONARA", System.Data.SqlDbType.VarChar, 100);
            parDescripcionArancel.Value = strDescripcionArancel_l;
            cmdInsertar.Parameters.Add(parDescripcionArancel);


            SqlParameter parAplicaArancel = new SqlParameter("@APLARA", System.Data.SqlDbType.Bit);
            parAplicaArancel.Value = blnAplicaArancel_l;
            cmdInsertar.Parameters.Add(parAplicaArancel);

            SqlParameter parMinPiezas = new SqlParameter("@MINPIEZAS", System.Data.SqlDbType.Int);
            parMinPiezas.Value = intMInPiezas;
            cmdInsertar.Parameters.Add(parMinPiezas);

            objConexion.Open();
            cmdInsertar.ExecuteNonQuery();
            objConexion.Close();
            // Output values are available only after ExecuteNonQuery returns. Reading the new code
            // here lets the same object go straight to ActualizarTipoEnvio.
            intCodigo_l = Convert.ToInt32(parCodTipoEnvio.Value.ToString());
        }

        /// <summary>
        /// Static: it deletes by code and needs no loaded object. The connection lives only for
        /// this one call.
        /// </summary>
        public static void EliminarTipoEnvio(int intCodigo_p)
        {
            BD.BDAcceso objAcceso = new BD.BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand cmdEliminar = new SqlCommand("PRD_ELIMINARTIPOENVIO", objConexion);
            cmdEliminar.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter parCodTipoEnvio = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCodTipoEnvio.Value = intCodigo_p;
            cmdEliminar.Parameters.Add(parCodTipoEnvio);

            objConexion.Open();
            cmdEliminar.ExecuteNonQuery();
            objConexion.Close();
        }

        public static System.Data.DataSet TraerListadoTipoEnvios(string filtro)
        {
            BD.BDAcceso objAcceso = new BD.BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            // The adapter's SelectCommand is built from the procedure name. Fill opens the closed
            // connection and closes it again by itself, so there is no explicit Open or Close
            // here.
            SqlDataAdapter daConsulta = new SqlDataAdapter("PRD_GETLISTADOTIPOSENVIO", objConexion);
            daConsulta.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
            if (filtro != null && filtro != string.Empty)
            {
                SqlParameter filt = new SqlParameter("@NOMTIPENV", System.Data.SqlDbType.VarChar, 50);
                filt.Value = filtro;
                daConsulta.SelectCommand.Parameters.Add(filt);
            }
            System.Data.DataSet dsTiposEnvio = new System.Data.DataSet();
            daConsulta.Fill(dsTiposEnvio, "PRD_TIPOSENVIO");
            return dsTiposEnvio;

        }

        /// <summary>
        /// Returns the shipping types for a pair of origin and destination countries, in a table
        /// named PRD_TIPOSENVIO.
        /// </summary>
        public static System.Data.DataSet TraerTiposEnviosRuta(string strPaisOrigen_p, string strPaisDestino_p)
        {
            BD.BDAcceso objAcceso = new BD.BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            // The command type is left as text, so the procedure name and its two placeholders are
            // written in the command itself. The values bind to the procedure's parameters in the
            // order written.
            SqlDataAdapter daConsulta = new SqlDataAdapter("PRD_GETTIPOSENVIORUTA @PAISORIGEN, @PAISDESTINO", objConexion);
            // A null country is sent as an empty string. No size is given, so the parameter size
            // follows the length of the value.
            daConsulta.SelectCommand.Parameters.Add(new SqlParameter("@PAISORIGEN", System.Data.SqlDbType.VarChar) { Value = (object)strPaisOrigen_p ?? string.Empty });
            daConsulta.SelectCommand.Parameters.Add(new SqlParameter("@PAISDESTINO", System.Data.SqlDbType.VarChar) { Value = (object)strPaisDestino_p ?? string.Empty });
            System.Data.DataSet dsTiposEnvio = new System.Data.DataSet();
            daConsulta.Fill(dsTiposEnvio, "PRD_TIPOSENVIO");
            return dsTiposEnvio;

        }

        /// <summary>
        /// Builds a full TipoEnvio for each row returned by PRD_GETTIPOSENVIOPRD. A call with only
        /// the product code binds to this overload, because C# prefers the candidate that needs no
        /// default argument. The DataSet overload is reached only when the flag is passed
        /// explicitly.
        /// </summary>
        public static System.Collections.IEnumerable TiposEnvioProducto(int intCodigoProducto_p)
        {
            System.Collections.ArrayList objTiposEnvio = new System.Collections.ArrayList();
            BD.BDAcceso objAcceso = new BD.BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand cmmConsultar = new SqlCommand("PRD_GETTIPOSENVIOPRD", objConexion);
            cmmConsultar.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter parCodProducto = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            parCodProducto.Value = intCodigoProducto_p;
            cmmConsultar.Parameters.Add(parCodProducto);

            objConexion.Open();
            // The reader stays open while the loop runs. Each constructor call opens its own
            // separate connection, so N rows cost N extra round trips to PRD_GETTIPOENVIO.
            SqlDataReader drdTipos = cmmConsultar.ExecuteReader();

            while (drdTipos.Read())
            {
                // Only column 0 is used, read as the shipping-type code. The constructor then
                // loads the rest of each record again by that code.
                objTiposEnvio.Add(new TipoEnvio(Convert.ToInt32(drdTipos.GetValue(0))));
            }

            objConexion.Close();
            return objTiposEnvio;
        }

        /// <summary>
        /// Retorna dataset con los tipos de envios asignados o no a un producto.
        /// </summary>
        /// <param name="intCodigoProducto_p"></param>
        /// <param name="blnAsignadoProducto_p"></param>
        /// <returns></returns>
        public static System.Data.DataSet TiposEnvioProducto(int intCodigoProducto_p, bool blnAsignadoProducto_p = true)
        {
            // Runs the same procedure as the list overload, adding the assigned-or-not flag as
            // @ASIGPRD, and returns the rows instead of loaded objects.
            BD.BDAcceso objAcceso = new BD.BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand cmmConsultar = new SqlCommand("PRD_GETTIPOSENVIOPRD", objConexion);
            cmmConsultar.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter parCodProducto = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            parCodProducto.Value = intCodigoProducto_p;
            cmmConsultar.Parameters.Add(parCodProducto);

            SqlParameter parPrdAsignado = new SqlParameter("@ASIGPRD", System.Data.SqlDbType.Int);
            parPrdAsignado.Value = blnAsignadoProducto_p;
            cmmConsultar.Parameters.Add(parPrdAsignado);

            // The connection is opened before Fill, so Fill leaves it open, and the explicit Close
            // below is what closes it.
            objConexion.Open();
            SqlDataAdapter daConsultaTiposEnvio = new SqlDataAdapter(cmmConsultar);
            System.Data.DataSet dsTiposEnvio = new System.Data.DataSet();
            // The table is named PRD_TIPOSENVIO, the same name the listing methods use.
            daConsultaTiposEnvio.Fill(dsTiposEnvio, "PRD_TIPOSENVIO");
            objConexion.Close();

            return dsTiposEnvio;
        }

        /// <summary>
        /// Runs PRD_GETTIPOSENVIOPRD with only the product code, like the list overload, but
        /// returns the rows in a DataSet. Its table is named PRD_PRODUCTOSRUTA, so callers must
        /// look the table up by that name rather than PRD_TIPOSENVIO.
        /// </summary>
        public static System.Data.DataSet TiposEnvioProductoCom(int intCodigoProducto_p)
        {
            System.Collections.ArrayList objTiposEnvio = new System.Collections.ArrayList();
            BD.BDAcceso objAcceso = new BD.BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand cmmConsultar = new SqlCommand("PRD_GETTIPOSENVIOPRD", objConexion);
            cmmConsultar.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter parCodProducto = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            parCodProducto.Value = intCodigoProducto_p;
            cmmConsultar.Parameters.Add(parCodProducto);

            // The connection is opened before Fill here as well, and it stays open until the Close
            // below.
            objConexion.Open();
            SqlDataAdapter daConsultaTiposEnvio = new SqlDataAdapter(cmmConsultar);
            System.Data.DataSet dsTiposEnvio = new System.Data.DataSet();
            daConsultaTiposEnvio.Fill(dsTiposEnvio, "PRD_PRODUCTOSRUTA");
            objConexion.Close();

            return dsTiposEnvio;
        }
        #endregion

    }
}
