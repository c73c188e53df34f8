/*
 * Maps one vehicle record between the database and an in-memory object, reaching every query
 * through stored procedures on a connection from BDAcceso.GetConnectionPVentas. Two constructors
 * load a vehicle, by plate or code or by numeric id, reading the first result table. Only the
 * plate/code one computes the expiry flags and the ExisteVehiculo outcome code. Insertar and
 * Actualizar send the object's current fields as parameters, so every value the procedure needs
 * must be set first. Eliminar, the static list query and the checklist methods read or write
 * through their own parameters and share no state with a loaded instance.
 */
using System;
using System.Linq;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data;
using System.Web;

namespace BraneTro.Clases.Transporte
{
    /// <summary>
    /// Holds two forms of most related data: an integer id (TipoColor, Aseguradora, Propietario and
    /// so on) and an entity object (entTipoColor, entAseguradora, entPropietario). Insertar and
    /// Actualizar send only the integer ids, so setting just the entity objects does not change
    /// what gets saved.
    /// </summary>
    public class Vehiculo
    {
        #region Variables

        int intId;
        string strCodigo;
        string strPlaca;
        int intModelo;
        int intModeloRepotenciado;
        string strSerie;
        int intPeso;
        string strRegistro;
        string strSoat;
        DateTime dtFechaVencimientoSoat;
        string strCapacidad;
        /// <summary>
        /// Decimal value read from TARJETAOPERACION and sent back as a Decimal parameter with size
        /// 18.
        /// </summary>
        decimal dblTarjetaOperacion;
        int intClase;
        /// <summary>
        /// Class name text from TIPOCLASEVEHICULO, kept beside its numeric id intClase, which is
        /// the value actually saved.
        /// </summary>
        string strClase;
        int intTipoMarcaVehiculo;
        /// <summary>
        /// Brand entity; both loading constructors build it by passing ID_TIPOMARCAVEHICULO to the
        /// TipoMarcaVehiculo constructor.
        /// </summary>
        TipoMarcaVehiculo entTipoMarcaVehiculo1;
        TipoColor enTipoColor1;
        TipoCarroceria enTipoCarroceria1;
        Aseguradora enAseguradora1;
        Aseguradora enAseguradoraRCC;
        Propietario enPropietario1;
        Tenedor enTenedor1;
        Proveedor enProveedor1;
        TipoServicioVehiculo enTipoServicioVehiculo1;
        TipoConfiguracion enTipoConfiguracion1;
        int intLineaVehiculo;
        /// <summary>
        /// The five expiry flags are computed only by the plate/code constructor, by comparing each
        /// stored date with DateTime.Now at load time; they are never refreshed afterwards.
        /// </summary>
        bool bSoatVencido;
        bool bRCEVencido;
        bool bRCCVencido;
        bool bTarjetaOperacionVencido;
        bool bTecnicoMecanicaVencido;
        /// <summary>
        /// Outcome code set by the plate/code constructor: 1 when exactly one row came back, 2 when
        /// the first table had zero or several rows, 0 when no table came back. It also stays 0
        /// when both search strings are empty and no query runs.
        /// </summary>
        int intExisteVehiculo;
        int intTipoColor1;
        int intTipoCarroceria1;
        int intAseguradora1;
        int intAseguradoraRCC;
        /// <summary>
        /// Nullable so that a missing FECHAVENPREVENTIVA column value can stay null; when null,
        /// Insertar and Actualizar leave the parameter out.
        /// </summary>
        DateTime? dtFechaVencimientoPreventiva;
        int intPropietario1;
        int intTenedor1;
        int intProveedor1;
        int intTipoServicioVehiculo1;
        int intTipoConfiguracion1;
        int intCilindraje;
        int intTipoUnidad;
        /// <summary>
        /// Loaded from an integer ESTADO column, where any nonzero value becomes true, and sent as
        /// a Bit parameter on save.
        /// </summary>
        bool bEstado;
        int intIdUsuarioCrea;
        int? intIdUsuarioModifica;
        int? intIdTipoCombustible;
        DateTime? dtFechaVencimientoTarjetaOperacion;
        DateTime? dtFechaVencimientoTecnicomecanica;
        DateTime? dtFechaVencimientoRCC;
        DateTime? dtFechaVencimientoRCE;
        DateTime dtFechaRegistro;

        #endregion

        #region Propiedades

        public int Id
        {
            get { return intId; }
            set { intId = value; }
        }

        public string Codigo
        {
            get { return strCodigo; }
            set { strCodigo = value; }
        }

        public string Placa
        {
            get { return strPlaca; }
            set { strPlaca = value; }
        }

        /// <summary>
        /// Brand as an entity object; the integer property TipoMarcaVehiculo holds the id that is
        /// actually saved.
        /// </summary>
        public TipoMarcaVehiculo entTipoMarcaVehiculo
        {
            get { return entTipoMarcaVehiculo1; }
            set { entTipoMarcaVehiculo1 = value; }
        }

        public int Modelo
        {
            get { return intModelo; }
            set { intModelo = value; }
        }

        public int ModeloRepotenciado
        {
            get { return intModeloRepotenciado; }
            set { intModeloRepotenciado = value; }
        }

        public string Serie
        {
            get { return strSerie; }
            set { strSerie = value; }
        }

        public TipoColor entTipoColor
        {
            get { return enTipoColor1; }
            set { enTipoColor1 = value; }
        }

        public TipoCarroceria entTipoCarroceria
        {
            get { return enTipoCarroceria1; }
            set { enTipoCarroceria1 = value; }
        }

        public int Peso
        {
            get { return intPeso; }
            set { intPeso = value; }
        }

        public string Registro
        {
            get { return strRegistro; }
            set { strRegistro = value; }
        }

        /// <summary>
        /// Despite its name, the plate/code constructor fills this with the ASEGURADORA column
        /// text, while the insurer id goes to the Aseguradora property.
        /// </summary>
        public string Soat
        {
            get { return strSoat; }
            set { strSoat = value; }
        }

        /// <summary>
        /// Insurer entity; neither constructor fills it, so it stays null unless a caller assigns
        /// it.
        /// </summary>
        public Aseguradora entAseguradora
        {
            get { return enAseguradora1; }
            set { enAseguradora1 = value; }
        }

        public Aseguradora entAseguradoraRCC
        {
            get { return enAseguradoraRCC; }
            set { enAseguradoraRCC = value; }
        }

        /// <summary>
        /// Non-nullable, so a vehicle that was never loaded or assigned holds DateTime.MinValue;
        /// that value would then be sent as is by Insertar and Actualizar.
        /// </summary>
        public DateTime FechaVencimientoSoat
        {
            get { return dtFechaVencimientoSoat; }
            set { dtFechaVencimientoSoat = value; }
        }

        public string Capacidad
        {
            get { return strCapacidad; }
            set { strCapacidad = value; }
        }

        public Propietario entPropietario
        {
            get { return enPropietario1; }
            set { enPropietario1 = value; }
        }

        public Tenedor entTenedor
        {
            get { return enTenedor1; }
            set { enTenedor1 = value; }
        }

        public Proveedor entProveedor
        {
            get { return enProveedor1; }
            set { enProveedor1 = value; }
        }

        public TipoServicioVehiculo entTipServVeh
        {
            get { return enTipoServicioVehiculo1; }
            set { enTipoServicioVehiculo1 = value; }
        }

        public TipoConfiguracion entTipoConfiguracion
        {
            get { return enTipoConfiguracion1; }
            set { enTipoConfiguracion1 = value; }
        }

        public decimal TarjetaOperacion
        {
            get { return dblTarjetaOperacion; }
            set { dblTarjetaOperacion = value; }
        }
        public string Clase
        {
            get { return strClase; }
            set { strClase = value; }
        }

        public int LineaVehiculo
        {
            get { return intLineaVehiculo; }
            set { intLineaVehiculo = value; }
        }

        /// <summary>
        /// Set by the plate/code constructor only; true when FechaVencimientoSoat is earlier than
        /// the moment of loading.
        /// </summary>
        public bool SoatVencido
        {
            get { return bSoatVencido; }
            set { bSoatVencido = value; }
        }

        public bool RCEVencido
        {
            get { return bRCEVencido; }
            set { bRCEVencido = value; }
        }

        public bool RCCVencido
        {
            get { return bRCCVencido; }
            set { bRCCVencido = value; }
        }

        public bool TarjetaOperacionVencido
        {
            get { return bTarjetaOperacionVencido; }
            set { bTarjetaOperacionVencido = value; }
        }

        public bool TecnicoMecanicaVencido
        {
            get { return bTecnicoMecanicaVencido; }
            set { bTecnicoMecanicaVencido = value; }
        }

        /// <summary>
        /// See the field: 1 found, 2 zero or several rows, 0 no table or no search made.
        /// </summary>
        public int ExisteVehiculo
        {
            get { return intExisteVehiculo; }
            set { intExisteVehiculo = value; }
        }

        public int TipoMarcaVehiculo
        {
            get { return intTipoMarcaVehiculo; }
            set { intTipoMarcaVehiculo = value; }
        }

        public int TipoColor
        {
            get { return intTipoColor1; }
            set { intTipoColor1 = value; }
        }

        public int TipoCarroceria
        {
            get { return intTipoCarroceria1; }
            set { intTipoCarroceria1 = value; }
        }

        public int Aseguradora
        {
            get { return intAseguradora1; }
            set { intAseguradora1 = value; }
        }

        public int AseguradoraRCC
        {
            get { return intAseguradoraRCC; }
            set { intAseguradoraRCC = value; }
        }

        /// <summary>
        /// Null means no preventive date; in that case the parameter is not added when saving.
        /// </summary>
        public DateTime? FechaVencimientoPreventiva
        {
            get { return dtFechaVencimientoPreventiva; }
            set { dtFechaVencimientoPreventiva = value; }
        }

        public int Propietario
        {
            get { return intPropietario1; }
            set { intPropietario1 = value; }
        }

        public int Tenedor
        {
            get { return intTenedor1; }
            set { intTenedor1 = value; }
        }

        public int Proveedor
        {
            get { return intProveedor1; }
            set { intProveedor1 = value; }
        }

        public int TipoServicioVehiculo
        {
            get { return intTipoServicioVehiculo1; }
            set { intTipoServicioVehiculo1 = value; }
        }

        public int TipoConfiguracion
        {
            get { return intTipoConfiguracion1; }
            set { intTipoConfiguracion1 = value; }
        }

        public int Cilindraje
        {
            get { return intCilindraje; }
            set { intCilindraje = value; }
        }

        public int TipoUnidad
        {
            get { return intTipoUnidad; }
            set { intTipoUnidad = value; }
        }

        public int IdClase
        {
            get { return intClase; }
            set { intClase = value; }
        }

        /// <summary>
        /// Bool form of the ESTADO column, sent as a Bit on insert and update.
        /// </summary>
        public bool Estado
        {
            get { return bEstado; }
            set { bEstado = value; }
        }

        public int IdUsuarioCrea
        {
            get { return intIdUsuarioCrea; }
            set { intIdUsuarioCrea = value; }
        }

        /// <summary>
        /// Only Actualizar reads this; a null value is passed straight into the parameter.
        /// </summary>
        public int? IdUsuarioModifica
        {
            get { return intIdUsuarioModifica; }
            set { intIdUsuarioModifica = value; }
        }

        public int? IdTipoCombustible
        {
            get { return intIdTipoCombustible; }
            set { intIdTipoCombustible = value; }
        }

        public DateTime? FechaVencimientoTarjetaOperacion
        {
            get { return dtFechaVencimientoTarjetaOperacion; }
            set { dtFechaVencimientoTarjetaOperacion = value; }
        }

        public DateTime? FechaVencimientoTecnicomecanica
        {
            get { return dtFechaVencimientoTecnicomecanica; }
            set { dtFechaVencimientoTecnicomecanica = value; }
        }

        public DateTime? FechaVencimientoRCC
        {
            get { return dtFechaVencimientoRCC; }
            set { dtFechaVencimientoRCC = value; }
        }

        public DateTime? FechaVencimientoRCE
        {
            get { return dtFechaVencimientoRCE; }
            set { dtFechaVencimientoRCE = value; }
        }

        public DateTime FechaRegistro
        {
            get { return dtFechaRegistro; }
            set { dtFechaRegistro = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates an empty vehicle with every field at its default; callers fill the properties
        /// before calling Insertar.
        /// </summary>
        public Vehiculo()
        {

        }

        /// <summary>
        /// Looks up one vehicle by plate, by code, or both. When both strings are empty it runs no
        /// query and leaves every field at its default, with ExisteVehiculo 0.
        /// </summary>
        public Vehiculo(string strPlaca = "", string strMovil = "")
        {
            try
            {
                // At least one search value is required; the empty-string checks below then decide
                // which of the two parameters are added.
                if (!String.IsNullOrEmpty(strPlaca) || !String.IsNullOrEmpty(strMovil))
                {
                    // The connection is passed to the adapter unopened; SqlDataAdapter.Fill opens
                    // and closes it itself.
                    BDAcceso conexion = new BDAcceso();
                    SqlConnection cn = conexion.GetConnectionPVentas();
                    // Shares the procedure name with the id constructor but passes a different set
                    // of parameters.
                    SqlCommand cmd = new SqlCommand("get_TRP_VEHICULO", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Each search value becomes a parameter only when not empty, so passing just a
                    // code searches by code alone.
                    if (strPlaca != string.Empty) cmd.Parameters.Add(BDAcceso.getSqlParameter("PLACA", SqlDbType.VarChar, 6, strPlaca, false));
                    if (strMovil != string.Empty) cmd.Parameters.Add(BDAcceso.getSqlParameter("CODIGO", SqlDbType.VarChar, 18, strMovil, false));
                    // Requires the session to hold USUARIOEXTERNO as text Convert.ToBoolean can
                    // read, such as "True" or "False". When it is true the session's ID_TERCERO is
                    // added as a further filter, so the lookup is limited to that third party.
                    if (Convert.ToBoolean(HttpContext.Current.Session["USUARIOEXTERNO"].ToString())) cmd.Parameters.Add(BDAcceso.getSqlParameter("ID_TERCERO", SqlDbType.Int, 0, HttpContext.Current.Session["ID_TERCERO"].ToString(), false));
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    // Results go into a table named after the procedure, but the code below reads
                    // it by index 0.
                    da.Fill(ds, "get_TRP_VEHICULO");
                    // When no table comes back at all the else branch sets ExisteVehiculo to 0.
                    if (ds.Tables.Count > 0)
                    {
                        // Only a single matching row is loaded; zero rows and several rows are
                        // treated the same and set ExisteVehiculo to 2.
                        if (ds.Tables[0].Rows.Count == 1)
                        {
                            // ID, CODIGO, MODELO and the other columns read without a check must
                            // be present and parseable; Convert.ToInt32 of an empty string, which
                            // is what a DBNull value turns into via ToString, throws
                            // FormatException.
                            intId = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"].ToString());
                            strCodigo = ds.Tables[0].Rows[0]["CODIGO"].ToString();
                            intModelo = Convert.ToInt32(ds.Tables[0].Rows[0]["MODELO"].ToString());
                            // DataRow returns DBNull rather than null for a missing value, and
                            // DBNull.ToString() is an empty string, so the empty-string test is
                            // what actually skips database nulls here; the field then keeps its
                            // default 0.
                            if (ds.Tables[0].Rows[0]["MODELOREPOTENCIADO"] != null && ds.Tables[0].Rows[0]["MODELOREPOTENCIADO"].ToString() != string.Empty) intModeloRepotenciado = Convert.ToInt32(ds.Tables[0].Rows[0]["MODELOREPOTENCIADO"].ToString());
                            if (ds.Tables[0].Rows[0]["SERIE"] != null && ds.Tables[0].Rows[0]["SERIE"].ToString() != string.Empty) strSerie = ds.Tables[0].Rows[0]["SERIE"].ToString();
                            if (ds.Tables[0].Rows[0]["PESO"] != null && ds.Tables[0].Rows[0]["PESO"].ToString() != string.Empty) intPeso = Convert.ToInt32(ds.Tables[0].Rows[0]["PESO"].ToString());
                            if (ds.Tables[0].Rows[0]["REGISTRO"] != null && ds.Tables[0].Rows[0]["REGISTRO"].ToString() != string.Empty) strRegistro = ds.Tables[0].Rows[0]["REGISTRO"].ToString();
                            // Stores the insurer text column in strSoat; the insurer id goes to
                            // intAseguradora1 on the next line.
                            strSoat = ds.Tables[0].Rows[0]["ASEGURADORA"].ToString();
                            intAseguradora1 = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_ASEGURADORA"].ToString());
                            // Dates make a round trip through text: ToString formats the value and
                            // Convert.ToDateTime parses it back, both with the current culture.
                            dtFechaVencimientoSoat = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAVENCIMIENTOSOAT"].ToString());
                            strCapacidad = ds.Tables[0].Rows[0]["CAPACIDAD"].ToString();
                            dblTarjetaOperacion = Convert.ToDecimal(ds.Tables[0].Rows[0]["TARJETAOPERACION"].ToString());
                            strClase = ds.Tables[0].Rows[0]["TIPOCLASEVEHICULO"].ToString();
                            intClase = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TIPOCLASEVEHICULO"].ToString());
                            // The constructor parameter strPlaca hides the field of the same name,
                            // so this line writes the parameter, not the field; the value reaches
                            // the field only through the Placa assignment further down.
                            strPlaca = ds.Tables[0].Rows[0]["PLACA"].ToString();
                            // Goes through the property rather than the field; both store
                            // dtFechaRegistro.
                            FechaRegistro = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAREGISTRO"].ToString());
                            intLineaVehiculo = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TIPOLINEAVEHICULO"].ToString());
                            // These five optional columns use an explicit DBNull test; when the
                            // value is null the nullable field stays null.
                            if (ds.Tables[0].Rows[0]["FECHAVENRCC"] != DBNull.Value) dtFechaVencimientoRCC = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAVENRCC"].ToString());
                            if (ds.Tables[0].Rows[0]["FECHAVENRCE"] != DBNull.Value) dtFechaVencimientoRCE = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAVENRCE"].ToString());
                            if (ds.Tables[0].Rows[0]["ID_ASEGURADORARCC"] != DBNull.Value) intAseguradoraRCC = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_ASEGURADORARCC"].ToString());
                            if (ds.Tables[0].Rows[0]["FECHAVENPREVENTIVA"] != DBNull.Value) dtFechaVencimientoPreventiva = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAVENPREVENTIVA"].ToString());
                            if (ds.Tables[0].Rows[0]["FECHAVENCTARJETAOPERACION"] != DBNull.Value) dtFechaVencimientoTarjetaOperacion = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAVENCTARJETAOPERACION"].ToString());
                            if (ds.Tables[0].Rows[0]["FECHAVENCTECNICOMECANICA"] != DBNull.Value) dtFechaVencimientoTecnicomecanica = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAVENCTECNICOMECANICA"].ToString());
                            // The SOAT date is always read above, so this flag always reflects a
                            // real comparison with the current time.
                            if (dtFechaVencimientoSoat < DateTime.Now) SoatVencido = true; else SoatVencido = false;
                            // These nullable dates are compared with lifted operators, which yield
                            // false when the value is null, so a vehicle with no RCC, RCE,
                            // operation card or technical inspection date gets a false flag for
                            // it.
                            if (dtFechaVencimientoRCC < DateTime.Now) RCCVencido = true; else RCCVencido = false;
                            if (dtFechaVencimientoRCE < DateTime.Now) RCEVencido = true; else RCEVencido = false;
                            if (dtFechaVencimientoTarjetaOperacion < DateTime.Now) bTarjetaOperacionVencido = true; else bTarjetaOperacionVencido = false;
                            if (dtFechaVencimientoTecnicomecanica < DateTime.Now) bTecnicoMecanicaVencido = true; else bTecnicoMecanicaVencido = false;
                            // Copies the plate from the hidden parameter into the field; without
                            // this line the field would keep its default null even after a
                            // successful load.
                            Placa = strPlaca;
                            // Building the brand entity may itself run a query inside
                            // TipoMarcaVehiculo; its id is not copied to the integer
                            // TipoMarcaVehiculo property here.
                            TipoMarcaVehiculo entTipMarcVeh = new TipoMarcaVehiculo(Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TIPOMARCAVEHICULO"].ToString()));
                            entTipoMarcaVehiculo1 = entTipMarcVeh;
                            // Set last, so a value of 1 also means every conversion above
                            // succeeded; any exception leaves the code from the previous stage and
                            // is rethrown.
                            ExisteVehiculo = 1;
                        }
                        else
                        {
                            // Zero rows and several rows both land here.
                            ExisteVehiculo = 2;    //MARCA COMO ERRADOS LOS DATOS DE ENTRADA PARA ESPECIFICAR, SI ENCONTRO EL VEHICULO O NO
                        }
                    }
                    else
                    {
                        // No result table returned.
                        ExisteVehiculo = 0;    //NO EXISTE NINGUN VEHICULO
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows the original exception unchanged; the catch adds no handling.
                throw;
            }
        }

        /// <summary>
        /// Loads one vehicle by id with a wider set of columns than the plate/code constructor
        /// (owner, provider, holder, body, color, configuration, fuel, cylinder size, unit). It
        /// sets no expiry flags and no ExisteVehiculo value, and leaves every field at its default
        /// when the row is not found.
        /// </summary>
        public Vehiculo(int pIdVehiculo)
        {
            try
            {
                BDAcceso conexion = new BDAcceso();
                SqlConnection cn = conexion.GetConnectionPVentas();
                SqlCommand cmd = new SqlCommand("get_TRP_VEHICULO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Only the id filter is sent; the session-based third-party filter of the other
                // constructor is not applied.
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID_VEHICULO", SqlDbType.Int, 10, pIdVehiculo.ToString(), false));
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // Fill opens and closes the unopened connection on its own.
                da.Fill(ds, "get_TRP_VEHICULO");

                if (ds.Tables.Count > 0)
                {
                    // Rows other than exactly one are ignored silently, unlike the plate/code
                    // constructor which reports them through ExisteVehiculo.
                    if (ds.Tables[0].Rows.Count == 1)
                    {
                        // Besides the columns read in the other constructor, this path requires
                        // IDTIPOSERVICIOVEHICULO, ID_TIPOCARROCERIA, ID_TIPOCOLOR,
                        // ID_TIPOMARCAVEHICULO, ID_TIPOCONFIGURACION, ID_TERCEROPROPIETARIO and
                        // ID_TERCEROPROVEEDOR to hold integers.
                        intId = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"].ToString());
                        strCodigo = ds.Tables[0].Rows[0]["CODIGO"].ToString();
                        intModelo = Convert.ToInt32(ds.Tables[0].Rows[0]["MODELO"].ToString());
                        // Fills the integer service-type id that Actualizar sends back, so a
                        // loaded vehicle can be saved without resetting it.
                        intTipoServicioVehiculo1 = Convert.ToInt32(ds.Tables[0].Rows[0]["IDTIPOSERVICIOVEHICULO"].ToString());
                        // The empty-string tests skip DBNull values, because DBNull.ToString() is
                        // empty.
                        if (ds.Tables[0].Rows[0]["MODELOREPOTENCIADO"] != null && ds.Tables[0].Rows[0]["MODELOREPOTENCIADO"].ToString() != string.Empty) intModeloRepotenciado = Convert.ToInt32(ds.Tables[0].Rows[0]["MODELOREPOTENCIADO"].ToString());
                        if (ds.Tables[0].Rows[0]["SERIE"] != null && ds.Tables[0].Rows[0]["SERIE"].ToString() != string.Empty) strSerie = ds.Tables[0].Rows[0]["SERIE"].ToString();
                        if (ds.Tables[0].Rows[0]["PESO"] != null && ds.Tables[0].Rows[0]["PESO"].ToString() != string.Empty) intPeso = Convert.ToInt32(ds.Tables[0].Rows[0]["PESO"].ToString());
                        if (ds.Tables[0].Rows[0]["REGISTRO"] != null && ds.Tables[0].Rows[0]["REGISTRO"].ToString() == string.Empty) strRegistro = ds.Tables[0].Rows[0]["REGISTRO"].ToString();
                        strSoat = ds.Tables[0].Rows[0]["ASEGURADORA"].ToString();
                        intAseguradora1 = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_ASEGURADORA"].ToString());
                        dtFechaVencimientoSoat = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAVENCIMIENTOSOAT"].ToString());
                        strCapacidad = ds.Tables[0].Rows[0]["CAPACIDAD"].ToString();
                        dblTarjetaOperacion = Convert.ToDecimal(ds.Tables[0].Rows[0]["TARJETAOPERACION"].ToString());
                        strClase = ds.Tables[0].Rows[0]["TIPOCLASEVEHICULO"].ToString();
                        intClase = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TIPOCLASEVEHICULO"].ToString());
                        // Assigns REGISTRO unconditionally, so after this line strRegistro always
                        // holds the column's text, an empty string when it was null.
                        strRegistro = ds.Tables[0].Rows[0]["REGISTRO"].ToString();
                        // These ids fill the integer properties that Insertar and Actualizar send,
                        // unlike the plate/code constructor which leaves them at 0.
                        intTipoCarroceria1 = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TIPOCARROCERIA"].ToString());
                        intTipoColor1 = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TIPOCOLOR"].ToString());
                        intTipoMarcaVehiculo = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TIPOMARCAVEHICULO"].ToString());
                        intTipoConfiguracion1 = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TIPOCONFIGURACION"].ToString());
                        if (ds.Tables[0].Rows[0]["CILINDRAJE"] != null && ds.Tables[0].Rows[0]["CILINDRAJE"].ToString() != string.Empty) intCilindraje = Convert.ToInt32(ds.Tables[0].Rows[0]["CILINDRAJE"].ToString());
                        if (ds.Tables[0].Rows[0]["ID_TIPOLINEAVEHICULO"] != null && ds.Tables[0].Rows[0]["ID_TIPOLINEAVEHICULO"].ToString() != string.Empty) intLineaVehiculo = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TIPOLINEAVEHICULO"].ToString());
                        strPlaca = ds.Tables[0].Rows[0]["PLACA"].ToString();
                        if (ds.Tables[0].Rows[0]["ID_TIPOUNIDADMEDIDA"] != null && ds.Tables[0].Rows[0]["ID_TIPOUNIDADMEDIDA"].ToString() != string.Empty) intTipoUnidad = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TIPOUNIDADMEDIDA"].ToString());
                        // Owner and provider entities are always created with id and full name
                        // from the row; the integer Propietario and Proveedor properties, which
                        // are what gets saved, are not filled from them.
                        entPropietario = new Propietario();
                        // Assigned through the property, which writes enPropietario1.
                        entPropietario.Id = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TERCEROPROPIETARIO"].ToString());
                        entPropietario.NombreCompleto = ds.Tables[0].Rows[0]["TERCEROPROPIETARIO"].ToString();
                        entProveedor = new Proveedor();
                        entProveedor.Id = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TERCEROPROVEEDOR"].ToString());
                        entProveedor.NombreCompleto = ds.Tables[0].Rows[0]["TERCEROPROVEEDOR"].ToString();
                        // The holder entity is created only when ID_TERCEROTENEDOR is not empty,
                        // so entTenedor stays null for vehicles without one; callers must check
                        // for null before using it.
                        if (ds.Tables[0].Rows[0]["ID_TERCEROTENEDOR"].ToString() != string.Empty)
                        {
                            entTenedor = new Tenedor();
                            entTenedor.Id = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TERCEROTENEDOR"].ToString());
                            entTenedor.NombreCompleto = ds.Tables[0].Rows[0]["TERCEROTENEDOR"].ToString();
                        }
                        // Also skips DBNull, since its text is empty.
                        if (ds.Tables[0].Rows[0]["ESTADO"] != null && ds.Tables[0].Rows[0]["ESTADO"].ToString() != string.Empty)
                        {
                            // The value is converted to an integer first and then to bool, so 0
                            // gives false and any other number gives true.
                            this.Estado = Convert.ToBoolean(Convert.ToInt32(ds.Tables[0].Rows[0]["ESTADO"]));
                        }
                        // These three optional columns use the empty-text test and assign through
                        // the properties, so a null column leaves the nullable value null.
                        if (ds.Tables[0].Rows[0]["FECHAVENCTARJETAOPERACION"] != null && ds.Tables[0].Rows[0]["FECHAVENCTARJETAOPERACION"].ToString() != string.Empty) FechaVencimientoTarjetaOperacion = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAVENCTARJETAOPERACION"].ToString());
                        if (ds.Tables[0].Rows[0]["FECHAVENCTECNICOMECANICA"] != null && ds.Tables[0].Rows[0]["FECHAVENCTECNICOMECANICA"].ToString() != string.Empty) FechaVencimientoTecnicomecanica = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAVENCTECNICOMECANICA"].ToString());
                        if (ds.Tables[0].Rows[0]["ID_TIPOCOMBUSTIBLE"] != null && ds.Tables[0].Rows[0]["ID_TIPOCOMBUSTIBLE"].ToString() != string.Empty) IdTipoCombustible = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TIPOCOMBUSTIBLE"].ToString());
                        // Same DBNull-guarded reads as in the plate/code constructor; here they
                        // are not followed by any expiry comparison.
                        if (ds.Tables[0].Rows[0]["FECHAVENRCC"] != DBNull.Value) dtFechaVencimientoRCC = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAVENRCC"].ToString());
                        if (ds.Tables[0].Rows[0]["FECHAVENRCE"] != DBNull.Value) dtFechaVencimientoRCE = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAVENRCE"].ToString());
                        if (ds.Tables[0].Rows[0]["ID_ASEGURADORARCC"] != DBNull.Value) intAseguradoraRCC = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_ASEGURADORARCC"].ToString());
                        if (ds.Tables[0].Rows[0]["FECHAVENPREVENTIVA"] != DBNull.Value) dtFechaVencimientoPreventiva = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAVENPREVENTIVA"].ToString());
                        // The brand entity is built from the same column that filled
                        // intTipoMarcaVehiculo above, so both forms of the brand agree after this
                        // constructor.
                        TipoMarcaVehiculo entTipMarcVeh = new TipoMarcaVehiculo(Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TIPOMARCAVEHICULO"].ToString()));
                        entTipoMarcaVehiculo1 = entTipMarcVeh;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Returns whatever tables GETALLSOATVEHICULO produces, with no parameters and no use of
        /// this instance's fields.
        /// </summary>
        public DataSet AllSoatVehiculo()
        {
            try
            {
                BDAcceso conexion = new BDAcceso();
                SqlConnection cn = conexion.GetConnectionPVentas();
                SqlCommand cmd = new SqlCommand("GETALLSOATVEHICULO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The first table is named GETALLSOATVEHICULO inside the returned DataSet, so
                // callers may read it by that name or by index 0.
                da.Fill(ds, "GETALLSOATVEHICULO");
                return ds;

            }
            catch (Exception)
            {
                throw;
            }
        }

        #region INSERTAR

        /// <summary>
        /// Metodo que inserta un vehiculo
        /// </summary>
        public int Insertar()
        {
            // Sends every field of this instance to set_Insertar_TRP_VEHICULO. It returns the
            // count from ExecuteNonQuery, 3 when the database reports a UNIQUE KEY violation, and
            // rethrows any other failure as a plain Exception with the same message.
            try
            {
                // The count returned by ExecuteNonQuery can be -1 when the procedure suppresses
                // row counts, so callers should not assume a positive number on success.
                int intResultado = 0;

                BDAcceso conexion = new BDAcceso();
                SqlConnection cn = conexion.GetConnectionPVentas();
                SqlCommand cmd = new SqlCommand("set_Insertar_TRP_VEHICULO", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                // The id is sent even on insert; what the procedure does with it is decided inside
                // the procedure.
                SqlParameter spIDVEHICULO = new SqlParameter("@IDVEHICULO", SqlDbType.Int, 10);
                spIDVEHICULO.Value = intId;
                cmd.Parameters.Add(spIDVEHICULO);

                SqlParameter spCODIGOVEHICULO = new SqlParameter("@CODIGOVEHICULO", SqlDbType.VarChar, 18);
                spCODIGOVEHICULO.Value = strCodigo;
                cmd.Parameters.Add(spCODIGOVEHICULO);

                SqlParameter spPLACA = new SqlParameter("@PLACA", SqlDbType.VarChar, 8);
                spPLACA.Value = strPlaca;
                cmd.Parameters.Add(spPLACA);

                SqlParameter spIDTIPOMARCAVEHICULO = new SqlParameter("@IDTIPOMARCAVEHICULO", SqlDbType.Int, 10);
                // Integer ids, not the entity objects, are sent for brand, color, body,
                // configuration, insurer, owner, holder, provider and service type.
                spIDTIPOMARCAVEHICULO.Value = this.TipoMarcaVehiculo;
                cmd.Parameters.Add(spIDTIPOMARCAVEHICULO);

                SqlParameter spMODELO = new SqlParameter("@MODELO", SqlDbType.Int, 10);
                spMODELO.Value = intModelo;
                cmd.Parameters.Add(spMODELO);

                SqlParameter spMODELOREPOTENCIADO = new SqlParameter("@MODELOREPOTENCIADO", SqlDbType.Int, 10);
                spMODELOREPOTENCIADO.Value = ModeloRepotenciado;
                cmd.Parameters.Add(spMODELOREPOTENCIADO);

                SqlParameter spSERIE = new SqlParameter("@SERIE", SqlDbType.VarChar, 25);
                spSERIE.Value = Serie;
                cmd.Parameters.Add(spSERIE);

                SqlParameter spIDTIPOCOLOR = new SqlParameter("@IDTIPOCOLOR", SqlDbType.Int, 10);
                spIDTIPOCOLOR.Value = this.TipoColor;
                cmd.Parameters.Add(spIDTIPOCOLOR);

                SqlParameter spIDTIPOCARROCERIA = new SqlParameter("@IDTIPOCARROCERIA", SqlDbType.Int, 10);
                spIDTIPOCARROCERIA.Value = this.TipoCarroceria;
                cmd.Parameters.Add(spIDTIPOCARROCERIA);

                SqlParameter spIDTIPOCONFIGURACION = new SqlParameter("@IDTIPOCONFIGURACION", SqlDbType.Int, 10);
                spIDTIPOCONFIGURACION.Value = this.TipoConfiguracion;
                cmd.Parameters.Add(spIDTIPOCONFIGURACION);

                SqlParameter spPESO = new SqlParameter("@PESO", SqlDbType.Int, 10);
                spPESO.Value = Peso;
                cmd.Parameters.Add(spPESO);

                SqlParameter spREGISTRO = new SqlParameter("@REGISTRO", SqlDbType.VarChar, 30);
                spREGISTRO.Value = this.Registro;
                cmd.Parameters.Add(spREGISTRO);

                SqlParameter spIDASEGURADORA = new SqlParameter("@IDASEGURADORA", SqlDbType.Int, 10);
                spIDASEGURADORA.Value = this.Aseguradora;
                cmd.Parameters.Add(spIDASEGURADORA);

                SqlParameter spFECHAVENCIMIENTOSOAT = new SqlParameter("@FECHAVENCIMIENTOSOAT", SqlDbType.DateTime, 10);
                spFECHAVENCIMIENTOSOAT.Value = FechaVencimientoSoat;
                cmd.Parameters.Add(spFECHAVENCIMIENTOSOAT);

                // Capacidad is a string sent as an Int parameter, so its text must convert to an
                // integer when the command runs or the call fails.
                SqlParameter spCAPACIDAD = new SqlParameter("@CAPACIDAD", SqlDbType.Int, 10);
                spCAPACIDAD.Value = Capacidad;
                cmd.Parameters.Add(spCAPACIDAD);

                SqlParameter spIDTERCEROPROPIETARIO = new SqlParameter("@IDTERCEROPROPIETARIO", SqlDbType.Int, 10);
                // Owner, holder and provider are sent as integer ids; a default 0 is sent when
                // they were never set.
                spIDTERCEROPROPIETARIO.Value = this.Propietario;
                cmd.Parameters.Add(spIDTERCEROPROPIETARIO);

                SqlParameter spIDTERCEROTENEDOR = new SqlParameter("@IDTERCEROTENEDOR", SqlDbType.Int, 10);
                spIDTERCEROTENEDOR.Value = this.Tenedor;
                cmd.Parameters.Add(spIDTERCEROTENEDOR);

                SqlParameter spIDTERCEROPROVEEDOR = new SqlParameter("@IDTERCEROPROVEEDOR", SqlDbType.Int, 10);
                spIDTERCEROPROVEEDOR.Value = this.Proveedor;
                cmd.Parameters.Add(spIDTERCEROPROVEEDOR);

                // Size 18 is set on a Decimal parameter; precision and scale are left at their
                // defaults.
                SqlParameter spTARJETAOPERACION = new SqlParameter("@TARJETAOPERACION", SqlDbType.Decimal, 18);
                spTARJETAOPERACION.Value = dblTarjetaOperacion;
                cmd.Parameters.Add(spTARJETAOPERACION);

                SqlParameter spIDTIPOSERVICIOVEHICULO = new SqlParameter("@IDTIPOSERVICIOVEHICULO", SqlDbType.Int, 10);
                spIDTIPOSERVICIOVEHICULO.Value = this.TipoServicioVehiculo;
                cmd.Parameters.Add(spIDTIPOSERVICIOVEHICULO);

                // The variable name says operation but the parameter is the vehicle line id from
                // LineaVehiculo.
                SqlParameter spIDTIPOOPERACIONVEHICULO = new SqlParameter("@ID_TIPOLINEAVEHICULO", SqlDbType.Int);
                spIDTIPOOPERACIONVEHICULO.Value = LineaVehiculo;
                cmd.Parameters.Add(spIDTIPOOPERACIONVEHICULO);

                SqlParameter spCILINDRAJE = new SqlParameter("@CILINDRAJE", SqlDbType.Int, 10);
                spCILINDRAJE.Value = Cilindraje;
                cmd.Parameters.Add(spCILINDRAJE);

                // Sent as SmallInt, so TipoUnidad must fit in the range -32768 to 32767.
                SqlParameter spIDUNIDADMEDIDA = new SqlParameter("@IDTIPOUNIDADMEDIDA", SqlDbType.SmallInt, 5);
                spIDUNIDADMEDIDA.Value = this.TipoUnidad;
                cmd.Parameters.Add(spIDUNIDADMEDIDA);

                SqlParameter spIDCLASE = new SqlParameter("@IDTIPOCLASEVEHICULO", SqlDbType.Int, 10);
                spIDCLASE.Value = IdClase;
                cmd.Parameters.Add(spIDCLASE);

                // Bit parameter; Estado true becomes 1 and false becomes 0.
                SqlParameter spESTADO = new SqlParameter("@ESTADO", SqlDbType.Bit, 1);
                spESTADO.Value = this.Estado;
                cmd.Parameters.Add(spESTADO);

                SqlParameter spUSUARIOCREACION = new SqlParameter("@CODUSUCREA", SqlDbType.Int, 5);
                spUSUARIOCREACION.Value = this.IdUsuarioCrea;
                cmd.Parameters.Add(spUSUARIOCREACION);

                SqlParameter spIDTIPOCOMBUSTIBLE = new SqlParameter("@ID_TIPOCOMBUSTIBLE", SqlDbType.Int, 5);
                // Nullable values such as IdTipoCombustible and the optional dates are assigned to
                // Value directly, whether or not they hold a value.
                spIDTIPOCOMBUSTIBLE.Value = this.IdTipoCombustible;
                cmd.Parameters.Add(spIDTIPOCOMBUSTIBLE);

                SqlParameter spFECHAVENCIMIENTOTARJETAOPERACION = new SqlParameter("@FECHAVENCTARJETAOPERACION", SqlDbType.DateTime, 10);
                spFECHAVENCIMIENTOTARJETAOPERACION.Value = this.FechaVencimientoTarjetaOperacion;
                cmd.Parameters.Add(spFECHAVENCIMIENTOTARJETAOPERACION);

                SqlParameter spFECHAVENCIMIENTOTECNICOMECANICA = new SqlParameter("@FECHAVENCTECNICOMECANICA", SqlDbType.DateTime, 10);
                spFECHAVENCIMIENTOTECNICOMECANICA.Value = this.FechaVencimientoTecnicomecanica;
                cmd.Parameters.Add(spFECHAVENCIMIENTOTECNICOMECANICA);

                SqlParameter spFECHAVENRCC = new SqlParameter("@FECHAVENRCC", SqlDbType.DateTime, 10);
                spFECHAVENRCC.Value = this.FechaVencimientoRCC;
                cmd.Parameters.Add(spFECHAVENRCC);

                SqlParameter spFECHAVENRCE = new SqlParameter("@FECHAVENRCE", SqlDbType.DateTime, 10);
                spFECHAVENRCE.Value = this.FechaVencimientoRCE;
                cmd.Parameters.Add(spFECHAVENRCE);

                SqlParameter spIDASEGURADORARCC = new SqlParameter("@IDASEGURADORARCC", SqlDbType.Int, 10);
                spIDASEGURADORARCC.Value = this.AseguradoraRCC;
                cmd.Parameters.Add(spIDASEGURADORARCC);

                // The preventive date is the only optional parameter that is left out entirely
                // when null, so the procedure falls back on however it declares
                // @FECHAVENPREVENTIVA.
                if (FechaVencimientoPreventiva != null)
                {
                    SqlParameter spFECHAVENCIMIENTOPREVENTIVA = new SqlParameter("@FECHAVENPREVENTIVA", SqlDbType.DateTime, 10);
                    spFECHAVENCIMIENTOPREVENTIVA.Value = this.FechaVencimientoPreventiva;
                    cmd.Parameters.Add(spFECHAVENCIMIENTOPREVENTIVA);
                }

                // Opened explicitly because ExecuteNonQuery, unlike Fill, needs an open
                // connection.
                cn.Open();
                intResultado = cmd.ExecuteNonQuery();
                cn.Close();

                return intResultado;
            }
            catch (Exception ex)
            {
                // Duplicate detection relies on the text of the database error message containing
                // UNIQUE KEY, not on an error number.
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    // Duplicate insert reported to the caller as the value 3 instead of an
                    // exception.
                    return 3;
                }
                else
                {
                    // Any other error is rethrown as a plain Exception with only the message, so
                    // the original exception type does not reach the caller.
                    throw new Exception(ex.Message);
                }
            }
        }

        #endregion

        #region ACTUALIZAR

        /// <summary>
        /// Metodo que actualiza un vehiculo
        /// </summary>
        public int Actualizar()
        {
            // Sends the same field set as Insertar to set_Actualizar_TRP_VEHICULO, with the
            // modifying user in place of the creating user and without the UNIQUE KEY special
            // case.
            try
            {
                // Holds the ExecuteNonQuery count returned to the caller.
                int intResultado = 0;
                
                BDAcceso conexion = new BDAcceso();
                SqlConnection cn = conexion.GetConnectionPVentas();
                SqlCommand cmd = new SqlCommand("set_Actualizar_TRP_VEHICULO", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                // The id identifies the vehicle to update, so the instance should come from the id
                // constructor or have Id set before calling.
                SqlParameter spIDVEHICULO = new SqlParameter("@IDVEHICULO", SqlDbType.Int, 10);
                spIDVEHICULO.Value = intId;
                cmd.Parameters.Add(spIDVEHICULO);

                SqlParameter spCODIGOVEHICULO = new SqlParameter("@CODIGOVEHICULO", SqlDbType.VarChar, 18);
                spCODIGOVEHICULO.Value = strCodigo;
                cmd.Parameters.Add(spCODIGOVEHICULO);

                SqlParameter spPLACA = new SqlParameter("@PLACA", SqlDbType.VarChar, 8);
                spPLACA.Value = strPlaca;
                cmd.Parameters.Add(spPLACA);

                SqlParameter spIDTIPOMARCAVEHICULO = new SqlParameter("@IDTIPOMARCAVEHICULO", SqlDbType.Int, 10);
                spIDTIPOMARCAVEHICULO.Value = this.TipoMarcaVehiculo;
                cmd.Parameters.Add(spIDTIPOMARCAVEHICULO);

                SqlParameter spMODELO = new SqlParameter("@MODELO", SqlDbType.Int, 10);
                spMODELO.Value = intModelo;
                cmd.Parameters.Add(spMODELO);

                SqlParameter spMODELOREPOTENCIADO = new SqlParameter("@MODELOREPOTENCIADO", SqlDbType.Int, 10);
                spMODELOREPOTENCIADO.Value = ModeloRepotenciado;
                cmd.Parameters.Add(spMODELOREPOTENCIADO);

                SqlParameter spSERIE = new SqlParameter("@SERIE", SqlDbType.VarChar, 25);
                spSERIE.Value = Serie;
                cmd.Parameters.Add(spSERIE);

                SqlParameter spIDTIPOCOLOR = new SqlParameter("@IDTIPOCOLOR", SqlDbType.Int, 10);
                spIDTIPOCOLOR.Value = this.TipoColor;
                cmd.Parameters.Add(spIDTIPOCOLOR);

                SqlParameter spIDTIPOCARROCERIA = new SqlParameter("@IDTIPOCARROCERIA", SqlDbType.Int, 10);
                spIDTIPOCARROCERIA.Value = this.TipoCarroceria;
                cmd.Parameters.Add(spIDTIPOCARROCERIA);

                SqlParameter spIDTIPOCONFIGURACION = new SqlParameter("@IDTIPOCONFIGURACION", SqlDbType.Int, 10);
                spIDTIPOCONFIGURACION.Value = this.TipoConfiguracion;
                cmd.Parameters.Add(spIDTIPOCONFIGURACION);

                SqlParameter spPESO = new SqlParameter("@PESO", SqlDbType.Int, 10);
                spPESO.Value = Peso;
                cmd.Parameters.Add(spPESO);

                SqlParameter spREGISTRO = new SqlParameter("@REGISTRO", SqlDbType.VarChar, 30);
                spREGISTRO.Value = this.Registro;
                cmd.Parameters.Add(spREGISTRO);

                SqlParameter spIDASEGURADORA = new SqlParameter("@IDASEGURADORA", SqlDbType.Int, 10);
                spIDASEGURADORA.Value = this.Aseguradora;
                cmd.Parameters.Add(spIDASEGURADORA);

                SqlParameter spFECHAVENCIMIENTOSOAT = new SqlParameter("@FECHAVENCIMIENTOSOAT", SqlDbType.DateTime, 10);
                spFECHAVENCIMIENTOSOAT.Value = FechaVencimientoSoat;
                cmd.Parameters.Add(spFECHAVENCIMIENTOSOAT);

                SqlParameter spCAPACIDAD = new SqlParameter("@CAPACIDAD", SqlDbType.Int, 10);
                spCAPACIDAD.Value = Capacidad;
                cmd.Parameters.Add(spCAPACIDAD);

                SqlParameter spIDTERCEROPROPIETARIO = new SqlParameter("@IDTERCEROPROPIETARIO", SqlDbType.Int, 10);
                spIDTERCEROPROPIETARIO.Value = this.Propietario;
                cmd.Parameters.Add(spIDTERCEROPROPIETARIO);

                SqlParameter spIDTERCEROTENEDOR = new SqlParameter("@IDTERCEROTENEDOR", SqlDbType.Int, 10);
                spIDTERCEROTENEDOR.Value = this.Tenedor;
                cmd.Parameters.Add(spIDTERCEROTENEDOR);

                SqlParameter spIDTERCEROPROVEEDOR = new SqlParameter("@IDTERCEROPROVEEDOR", SqlDbType.Int, 10);
                spIDTERCEROPROVEEDOR.Value = this.Proveedor;
                cmd.Parameters.Add(spIDTERCEROPROVEEDOR);

                SqlParameter spTARJETAOPERACION = new SqlParameter("@TARJETAOPERACION", SqlDbType.Decimal, 18);
                spTARJETAOPERACION.Value = dblTarjetaOperacion;
                cmd.Parameters.Add(spTARJETAOPERACION);

                SqlParameter spIDTIPOSERVICIOVEHICULO = new SqlParameter("@IDTIPOSERVICIOVEHICULO", SqlDbType.Int, 10);
                spIDTIPOSERVICIOVEHICULO.Value = this.TipoServicioVehiculo;
                cmd.Parameters.Add(spIDTIPOSERVICIOVEHICULO);

                SqlParameter spIDTIPOOPERACIONVEHICULO = new SqlParameter("@ID_TIPOLINEAVEHICULO", SqlDbType.Int);
                spIDTIPOOPERACIONVEHICULO.Value = LineaVehiculo;
                cmd.Parameters.Add(spIDTIPOOPERACIONVEHICULO);

                SqlParameter spCILINDRAJE = new SqlParameter("@CILINDRAJE", SqlDbType.Int, 10);
                spCILINDRAJE.Value = Cilindraje;
                cmd.Parameters.Add(spCILINDRAJE);

                SqlParameter spIDUNIDADMEDIDA = new SqlParameter("@IDTIPOUNIDADMEDIDA", SqlDbType.SmallInt, 5);
                spIDUNIDADMEDIDA.Value = this.TipoUnidad;
                cmd.Parameters.Add(spIDUNIDADMEDIDA);

                SqlParameter spIDCLASE = new SqlParameter("@IDTIPOCLASEVEHICULO", SqlDbType.Int, 10);
                spIDCLASE.Value = IdClase;
                cmd.Parameters.Add(spIDCLASE);

                SqlParameter spESTADO = new SqlParameter("@ESTADO", SqlDbType.Bit, 1);
                spESTADO.Value = this.Estado;
                cmd.Parameters.Add(spESTADO);

                // IdUsuarioModifica is nullable and is passed as it stands.
                SqlParameter spUSUARIOMODIFICA = new SqlParameter("@CODUSUMODIFICA", SqlDbType.Int, 5);
                spUSUARIOMODIFICA.Value = this.IdUsuarioModifica;
                cmd.Parameters.Add(spUSUARIOMODIFICA);

                SqlParameter spIDTIPOCOMBUSTIBLE = new SqlParameter("@ID_TIPOCOMBUSTIBLE", SqlDbType.Int, 5);
                spIDTIPOCOMBUSTIBLE.Value = this.IdTipoCombustible;
                cmd.Parameters.Add(spIDTIPOCOMBUSTIBLE);

                SqlParameter spFECHAVENCIMIENTOTARJETAOPERACION = new SqlParameter("@FECHAVENCTARJETAOPERACION", SqlDbType.DateTime, 10);
                spFECHAVENCIMIENTOTARJETAOPERACION.Value = this.FechaVencimientoTarjetaOperacion;
                cmd.Parameters.Add(spFECHAVENCIMIENTOTARJETAOPERACION);

                SqlParameter spFECHAVENCIMIENTOTECNICOMECANICA = new SqlParameter("@FECHAVENCTECNICOMECANICA", SqlDbType.DateTime, 10);
                spFECHAVENCIMIENTOTECNICOMECANICA.Value = this.FechaVencimientoTecnicomecanica;
                cmd.Parameters.Add(spFECHAVENCIMIENTOTECNICOMECANICA);

                SqlParameter spFECHAVENRCC = new SqlParameter("@FECHAVENRCC", SqlDbType.DateTime, 10);
                spFECHAVENRCC.Value = this.FechaVencimientoRCC;
                cmd.Parameters.Add(spFECHAVENRCC);

                SqlParameter spFECHAVENRCE = new SqlParameter("@FECHAVENRCE", SqlDbType.DateTime, 10);
                spFECHAVENRCE.Value = this.FechaVencimientoRCE;
                cmd.Parameters.Add(spFECHAVENRCE);

                SqlParameter spIDASEGURADORARCC = new SqlParameter("@IDASEGURADORARCC", SqlDbType.Int, 10);
                spIDASEGURADORARCC.Value = this.AseguradoraRCC;
                cmd.Parameters.Add(spIDASEGURADORARCC);

                // As in Insertar, a null preventive date omits the parameter.
                if (FechaVencimientoPreventiva != null)
                {
                    SqlParameter spFECHAVENCIMIENTOPREVENTIVA = new SqlParameter("@FECHAVENPREVENTIVA", SqlDbType.DateTime, 10);
                    spFECHAVENCIMIENTOPREVENTIVA.Value = this.FechaVencimientoPreventiva;
                    cmd.Parameters.Add(spFECHAVENCIMIENTOPREVENTIVA);
                }
                

                cn.Open();
                intResultado = cmd.ExecuteNonQuery();
                cn.Close();

                return intResultado;
            }
            catch (Exception ex)
            {
                // Every failure, duplicates included, is rethrown as a plain Exception with the
                // same message.
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region ELIMINAR

        /// <summary>
        /// Metodo que elimina un vehiculo
        /// </summary>
        public int Eliminar(int pIdVehiculo)
        {
            // Deletes by the id passed in, not by this instance's Id, so it can be called on any
            // Vehiculo object.
            try
            {
                int intResultado = 0;

                BDAcceso conexion = new BDAcceso();
                SqlConnection cn = conexion.GetConnectionPVentas();
                // Only @ID is sent; ELIMINARVEHICULO decides what deletion means for the row.
                SqlCommand cmd = new SqlCommand("ELIMINARVEHICULO", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter spID = new SqlParameter("@ID", SqlDbType.Int, 10);
                spID.Value = pIdVehiculo;
                cmd.Parameters.Add(spID);

                cn.Open();
                // Returns the count reported by ExecuteNonQuery; 0 can mean no row matched the id.
                intResultado = cmd.ExecuteNonQuery();
                cn.Close();

                return intResultado;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region OTROS

        /// <summary>
        /// Static search returning the raw DataSet from get_Lista_TRP_VEHICULO, with plate and code
        /// filters added only when not empty.
        /// </summary>
        public static DataSet getListaVehiculo(string strPlaca, string strMovil)
        {
            try
            {
                BDAcceso conexion = new BDAcceso();
                SqlConnection cn = conexion.GetConnectionPVentas();
                SqlCommand cmd = new SqlCommand("get_Lista_TRP_VEHICULO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // With both strings empty no filter parameter is added, and the procedure's
                // defaults decide which rows come back.
                if (strPlaca != string.Empty) cmd.Parameters.Add(BDAcceso.getSqlParameter("PLACA", SqlDbType.VarChar, 6, strPlaca, false));
                // The code filter is named MOVIL here, whereas the plate/code constructor sends it
                // as CODIGO to a different procedure.
                if (strMovil != string.Empty) cmd.Parameters.Add(BDAcceso.getSqlParameter("MOVIL", SqlDbType.VarChar, 18, strMovil, false));
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The first table is named Lista_TRP_VEHICULO in the returned DataSet.
                da.Fill(ds, "Lista_TRP_VEHICULO");
                return ds;
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Returns the checklist questions from get_ListaPreguntasCheck; no parameters are sent.
        /// </summary>
        public DataSet ListadoPreguntas()
        {
            BDAcceso conexion = new BDAcceso();
            SqlConnection cn = conexion.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("get_ListaPreguntasCheck", cn);
            cmd.CommandType = CommandType.StoredProcedure;
            // The connection is opened before Fill, so Fill leaves it open and the explicit Close
            // below is what releases it.
            cn.Open();
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            // Fill without a table name gives the default table name Table.
            da.Fill(ds);
            cn.Close();
            return ds;
        }

        public DataSet ListadoPreguntasPESV()
        {
            BDAcceso conexion = new BDAcceso();
            SqlConnection cn = conexion.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("get_ListaPreguntasCheckPesv", cn);
            cmd.CommandType = CommandType.StoredProcedure;

            if (strPlaca != null)
            {
                SqlParameter OracleParam = new SqlParameter("@ID_VEHICULO", SqlDbType.Int);
                OracleParam.Value = intClase;
                cmd.Parameters.Add(OracleParam);
            }
            
            // Opened before Fill, so Close below is needed to release it.
            cn.Open();
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds);
            cn.Close();
            return ds;
        }

        /// <summary>
        /// Records one checklist answer (question, whether it was met, user, date, vehicle) through
        /// FrmHistoricoPreguntas inside a transaction on a fresh connection.
        /// </summary>
        public static void AdicionarCheckList(int intIdpreguta, bool blCumple, int intCodusu, DateTime dtFechaReg, int idVehiculo)
        {
            BDAcceso conexion = new BDAcceso();
            SqlConnection cn = conexion.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("FrmHistoricoPreguntas", cn);
            // Starts null so the catch can tell whether the transaction was begun before the
            // failure.
            SqlTransaction tran = null;
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;
                SqlParameter OracleParam1 = new SqlParameter("@CODUSU", SqlDbType.Int);
                OracleParam1.Value = intCodusu;
                cmd.Parameters.Add(OracleParam1);

                SqlParameter OracleParam2 = new SqlParameter("@ESTADO", SqlDbType.Bit);
                OracleParam2.Value = blCumple;
                cmd.Parameters.Add(OracleParam2);

                SqlParameter OracleParam3 = new SqlParameter("@FECHAREG", SqlDbType.DateTime);
                OracleParam3.Value = dtFechaReg;
                cmd.Parameters.Add(OracleParam3);

                SqlParameter OracleParam9 = new SqlParameter("@ID_PREGUNTA", SqlDbType.Int);
                OracleParam9.Value = intIdpreguta;
                cmd.Parameters.Add(OracleParam9);

                SqlParameter OracleParam10 = new SqlParameter("@ID_VEHICULO", SqlDbType.Int);
                OracleParam10.Value = idVehiculo;
                cmd.Parameters.Add(OracleParam10);

                // The transaction can only begin on an open connection, so the order open, begin,
                // attach, execute is required.
                cn.Open();
                // Holds a single command, so commit or rollback covers just this one procedure
                // call.
                tran = cn.BeginTransaction();
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();
                // Committed before closing; closing an open connection with a pending transaction
                // would roll it back.
                tran.Commit();
                cn.Close();
            }
            catch (Exception ex)
            {
                // When the failure came from creating the parameters or opening the connection,
                // tran is still null and there is nothing to roll back.
                if (tran != null) tran.Rollback();
                cn.Close();
                throw ex;
            }
        }
        
        /// <summary>
        /// Same flow as AdicionarCheckList against FrmHistoricoPreguntasPESV, with an extra
        /// observation text.
        /// </summary>
        public static void AdicionarCheckListPESV(int intIdpreguta, bool blCumple, int intCodusu, DateTime dtFechaReg, int idVehiculo, string strObs)
        {
            BDAcceso conexion = new BDAcceso();
            SqlConnection cn = conexion.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("FrmHistoricoPreguntasPESV", cn);
            SqlTransaction tran = null;
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;
                SqlParameter OracleParam1 = new SqlParameter("@CODUSU", SqlDbType.Int);
                OracleParam1.Value = intCodusu;
                cmd.Parameters.Add(OracleParam1);

                SqlParameter OracleParam2 = new SqlParameter("@ESTADO", SqlDbType.Bit);
                OracleParam2.Value = blCumple;
                cmd.Parameters.Add(OracleParam2);

                SqlParameter OracleParam3 = new SqlParameter("@FECHAREG", SqlDbType.DateTime);
                OracleParam3.Value = dtFechaReg;
                cmd.Parameters.Add(OracleParam3);

                SqlParameter OracleParam9 = new SqlParameter("@ID_PREGUNTA", SqlDbType.Int);
                OracleParam9.Value = intIdpreguta;
                cmd.Parameters.Add(OracleParam9);

                SqlParameter OracleParam10 = new SqlParameter("@ID_VEHICULO", SqlDbType.Int);
                OracleParam10.Value = idVehiculo;
                cmd.Parameters.Add(OracleParam10);

                // The observation is sent as VarChar with size 600, and the parameter size limits
                // how much of the text is sent.
                SqlParameter OracleParam11 = new SqlParameter("@OBSERVACION", SqlDbType.VarChar,600);
                OracleParam11.Value = strObs;
                cmd.Parameters.Add(OracleParam11);

                cn.Open();
                tran = cn.BeginTransaction();
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();
                tran.Commit();
                cn.Close();
            }
            catch (Exception ex)
            {
                if (tran != null) tran.Rollback();
                cn.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Updates checklist history through set_UpdateHistoricoCheckV using only the user, the met
        /// flag and the change date; no question or vehicle id is sent, so the procedure picks the
        /// rows from those three values.
        /// </summary>
        public static void UpdateCheckList(int intCodusu, bool blCumple, DateTime dtFechaModificacion)
        {
            BDAcceso conexion = new BDAcceso();
            SqlConnection cn = conexion.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("set_UpdateHistoricoCheckV", cn);
            SqlTransaction tran = null;
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;
                SqlParameter OracleParam1 = new SqlParameter("@CODUSU", SqlDbType.Int);
                OracleParam1.Value = intCodusu;
                cmd.Parameters.Add(OracleParam1);

                // The met flag is sent as @CUMPLE here, whereas the insert methods send the same
                // kind of value as @ESTADO.
                SqlParameter OracleParam2 = new SqlParameter("@CUMPLE", SqlDbType.Bit);
                OracleParam2.Value = blCumple;
                cmd.Parameters.Add(OracleParam2);

                SqlParameter OracleParam3 = new SqlParameter("@FECHAMODIFICACION", SqlDbType.DateTime);
                OracleParam3.Value = dtFechaModificacion;
                cmd.Parameters.Add(OracleParam3);

                cn.Open();
                tran = cn.BeginTransaction();
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();
                tran.Commit();
                cn.Close();
            }
            catch (Exception ex)
            {
                if (tran != null) tran.Rollback();
                cn.Close();
                throw ex;
            }
        }

        #endregion
        #endregion
    }
}
