/*
 * Represents a vehicle record and moves it between this object and SQL Server stored procedures,
 * using connections obtained from BDAcceso. Two constructors load one vehicle. One looks it up by
 * plate and/or code, optionally narrowed to the third party held in the web session, and computes
 * expired-document flags against the current clock. The other looks it up by numeric ID and fills
 * a wider set of IDs and related objects. Insertar and Actualizar send the int ID properties and
 * scalar fields as procedure parameters and return the affected-row count. The listing and
 * check-list methods each build a new BDAcceso and run one procedure per call, sharing nothing
 * with the instance except, for the instance methods, the object itself.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using System.Web;

namespace BRIDEVEL.Clases.Transporte
{
    /// <summary>
    /// Plain data holder. A parameterless instance starts with every field at its default (0, null,
    /// false or DateTime.MinValue), and the caller must fill the properties before Insertar or
    /// Actualizar reads them.
    /// </summary>
    public class Vehiculo
    {
        #region Atributos
        private int intId;
        /// <summary>
        /// Holds the vehicle code as text. The plate constructor matches it through the CODIGO
        /// parameter, and both write methods send it as a VarChar of length 18.
        /// </summary>
        private string dblCodigo;
        private string strPlaca;
        private int intModelo;
        private int intModeloRepotenciado;
        private string strSerie;
        private int intPeso;
        /// <summary>
        /// Holds text read from the REGISTRO column. The write methods send it as a VarChar of
        /// length 30.
        /// </summary>
        private string intRegistro;
        /// <summary>
        /// Both loading constructors fill this from the ASEGURADORA column. Neither Insertar nor
        /// Actualizar sends it.
        /// </summary>
        private string strSoat;
        /// <summary>
        /// Non-nullable, so an object that was never loaded holds DateTime.MinValue here. Both
        /// loading constructors require FECHAVENCIMIENTOSOAT to be non-NULL, because
        /// Convert.ToDateTime rejects the empty text that a NULL column produces.
        /// </summary>
        private DateTime dtFechaVencimientoSoat;
        private string strCapacidad;
        /// <summary>
        /// Parsed with Convert.ToDecimal from the column's text, which follows the current
        /// culture's number format. It is written back as a Decimal parameter of size 18.
        /// </summary>
        private decimal dblTarjetaOperacion;
        private int intClase;
        private String strClase;
        private int intTipoMarcaVehiculo;
        /// <summary>
        /// These entity references, down to enTipoConfiguracion1, sit beside the plain int IDs
        /// declared further down. Insertar and Actualizar read only the int IDs, so setting an
        /// entity alone changes nothing that gets written.
        /// </summary>
        private TipoMarcaVehiculo entTipoMarcaVehiculo1;
        private TipoColor enTipoColor1;
        private TipoCarroceria enTipoCarroceria1;
        private Aseguradora enAseguradora1;
        private Aseguradora enAseguradoraRCC;
        private Propietario enPropietario1;
        private Tenedor enTenedor1;
        private Proveedor enProveedor1;
        private TipoServicioVehiculo enTipoServicioVehiculo1;
        private TipoConfiguracion enTipoConfiguracion1;
        private int intLineaVehiculo;
        /// <summary>
        /// The five expired flags, down to bTecnicoMecanicaVencido, are computed only by the
        /// plate/code constructor. The ID constructor leaves all of them false.
        /// </summary>
        private bool bSoatVencido;
        private bool bRCEVencido;
        private bool bRCCVencido;
        private bool bTarjetaOperacionVencido;
        private bool bTecnicoMecanicaVencido;
        /// <summary>
        /// Set only by the plate/code constructor. If both of its arguments are empty it does no
        /// lookup, and this stays at 0.
        /// </summary>
        private int intExisteVehiculo;
        private int intTipoColor1;
        private int intTipoCarroceria1;
        private int intAseguradora1;
        private int intAseguradoraRCC;
        private DateTime? dtFechaVencimientoPreventiva;
        private int intPropietario1;
        private int intTenedor1;
        private int intProveedor1;
        private int intTipoServicioVehiculo1;
        private int intTipoConfiguracion1;
        private int intCilindraje;
        private int intTipoUnidad;
        private bool bEstado;
        private int intIdUsuarioCrea;
        private int? intIdUsuarioModifica;
        private int? intIdTipoCombustible;
        private DateTime? dtFechaVencimientoTarjetaOperacion;
        private DateTime? dtFechaVencimientoTecnicomecanica;
        private DateTime? dtFechaVencimientoRCC;
        private DateTime? dtFechaVencimientoRCE;
        /// <summary>
        /// Only the plate/code constructor reads this, from FECHAREGISTRO. Neither write method
        /// sends it.
        /// </summary>
        private DateTime dtFechaRegistro;
        #endregion
        #region Propiedades
        public int Id
        {
            get { return intId; }
            set { intId = value; }
        }
        public string Codigo
        {
            get { return dblCodigo; }
            set { dblCodigo = value; }
        }
        public string Placa
        {
            get { return strPlaca; }
            set { strPlaca = value; }
        }
        /// <summary>
        /// Both loading constructors fill this by passing ID_TIPOMARCAVEHICULO to
        /// TipoMarcaVehiculo's int constructor. The write methods send the int TipoMarcaVehiculo
        /// property instead, so changing the brand for a save means setting that int.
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
            get { return intRegistro; }
            set { intRegistro = value; }
        }
        /// <summary>
        /// Returns the text loaded from the ASEGURADORA column, since the loaders store that column
        /// in strSoat.
        /// </summary>
        public string Soat
        {
            get { return strSoat; }
            set { strSoat = value; }
        }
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
        public String Clase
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
        /// Records the comparison made with DateTime.Now when the object was constructed. It is not
        /// recomputed later, so an object kept across midnight can report a stale value.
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
        /// 0: Error
        /// 1: Información existente
        /// 2: Información no existente
        /// </summary>
        public int ExisteVehiculo
        {
            get { return intExisteVehiculo; }
            set { intExisteVehiculo = value; }
        }
        /// <summary>
        /// This int property shares its name with the TipoMarcaVehiculo type, as do TipoColor,
        /// Aseguradora, Propietario and the other ID properties below. In an expression such as the
        /// parameter assignments in Insertar, the simple name binds to the property. After "new",
        /// or in a field's type, it binds to the type.
        /// </summary>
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
        public DateTime? FechaVencimientoPreventiva
        {
            get { return dtFechaVencimientoPreventiva; }
            set { dtFechaVencimientoPreventiva = value; }
        }
        /// <summary>
        /// The ID constructor fills entPropietario rather than this value. After loading by ID,
        /// this int, along with Tenedor and Proveedor, stays 0 unless the caller copies the entity
        /// Ids into it before calling Actualizar.
        /// </summary>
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
        /// <summary>
        /// The ID constructor reads this from ID_TIPOUNIDADMEDIDA, and the write methods send it as
        /// a SmallInt. Values above 32767 cannot be represented in that parameter type.
        /// </summary>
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
        /// The ID constructor loads this from ESTADO as an integer, where nonzero means true. The
        /// write methods send it as a Bit.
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
        public int? IdUsuarioModifica
        {
            get { return intIdUsuarioModifica; }
            set { intIdUsuarioModifica = value; }
        }
        /// <summary>
        /// Nullable. It stays null when the ID constructor finds no ID_TIPOCOMBUSTIBLE, and both
        /// write methods pass it as the parameter value as it stands.
        /// </summary>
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
        /// <summary>
        /// Only the plate/code constructor sets this. The property setter is used there, but it
        /// simply stores the value.
        /// </summary>
        public DateTime FechaRegistro
        {
            get { return dtFechaRegistro; }
            set { dtFechaRegistro = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Performs no database access and leaves every field at its default. Callers use it to
        /// build a vehicle property by property before Insertar.
        /// </summary>
        public Vehiculo()
        {
            
        }
        /// <summary>
        /// Loads the vehicle matching a plate, a code, or both through get_TRP_VEHICULO, and
        /// records in ExisteVehiculo whether exactly one row came back. The parameter strPlaca
        /// hides the field of the same name throughout this body. A call with no arguments binds to
        /// the parameterless constructor instead, because C# prefers the overload that needs no
        /// default arguments.
        /// </summary>
        public Vehiculo(string strPlaca = ""
            , string strMovil = "")
        {
            try
            {
                // If both arguments are null or empty, no query runs and the object stays blank,
                // with ExisteVehiculo left at 0.
                if (!String.IsNullOrEmpty(strPlaca) || !String.IsNullOrEmpty(strMovil))
                {
                    BDAcceso obj = new BDAcceso();
                    // The connection is never opened here. SqlDataAdapter.Fill opens a closed
                    // connection for the duration of the fill and closes it again.
                    SqlConnection objConexion = obj.GetConnectionPVentas();

                    SqlCommand objCommand = new SqlCommand("get_TRP_VEHICULO", objConexion);
                    objCommand.CommandType = CommandType.StoredProcedure;

                    // Each filter is added only when its argument is not empty, so the procedure
                    // receives PLACA, CODIGO, or both, limited to 6 and 18 characters
                    // respectively.
                    if (strPlaca != string.Empty)
                    {
                        objCommand.Parameters.Add(BDAcceso.getSqlParameter("PLACA", SqlDbType.VarChar, 6, strPlaca, false));
                    }
                    if (strMovil != string.Empty)
                    {
                        objCommand.Parameters.Add(BDAcceso.getSqlParameter("CODIGO", SqlDbType.VarChar, 18, strMovil, false));
                    }

                    // When the session's USUARIOEXTERNO text parses as true, the lookup is also
                    // restricted by the session's ID_TERCERO. This line reads HttpContext.Current
                    // and that session key on every lookup, so the constructor needs a web request
                    // whose session holds USUARIOEXTERNO.
                    if (Convert.ToBoolean(HttpContext.Current.Session["USUARIOEXTERNO"].ToString())) {
                        objCommand.Parameters.Add(BDAcceso.getSqlParameter("ID_TERCERO", SqlDbType.Int, 0, HttpContext.Current.Session["ID_TERCERO"].ToString(), false));
                    }
                    
                    SqlDataAdapter objDataAdapter = new SqlDataAdapter(objCommand);
                    DataSet datDataSet = new DataSet();
                    // The first result set is named get_TRP_VEHICULO in the DataSet and is read
                    // back below as Tables[0].
                    objDataAdapter.Fill(datDataSet, "get_TRP_VEHICULO");
                    if (datDataSet.Tables.Count > 0)
                    {
                        // Exactly one row is required. Zero rows or several rows both give
                        // ExisteVehiculo 2 and leave every field untouched. For example, a search
                        // by plate alone that matches two rows is reported the same way as a
                        // search that matches none.
                        if (datDataSet.Tables[0].Rows.Count == 1)
                        {
                          
                            // Columns read without a guard, such as ID, MODELO, ID_ASEGURADORA,
                            // TARJETAOPERACION, ID_TIPOCLASEVEHICULO, FECHAREGISTRO and
                            // ID_TIPOLINEAVEHICULO, must be non-NULL. Converting the empty text of
                            // a DBNull throws a FormatException, which leaves the constructor.
                            intId = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID"].ToString());
                            dblCodigo = datDataSet.Tables[0].Rows[0]["CODIGO"].ToString();
                            intModelo = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["MODELO"].ToString());
                            // The guard works through the empty-string test. An existing column
                            // never returns a C# null, and DBNull.Value.ToString() is empty, so a
                            // NULL column leaves the field at its default of 0 or null.
                            if (datDataSet.Tables[0].Rows[0]["MODELOREPOTENCIADO"] != null && datDataSet.Tables[0].Rows[0]["MODELOREPOTENCIADO"].ToString() != string.Empty)
                            {
                                intModeloRepotenciado = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["MODELOREPOTENCIADO"].ToString());
                            }
                            if (datDataSet.Tables[0].Rows[0]["SERIE"] != null && datDataSet.Tables[0].Rows[0]["SERIE"].ToString() != string.Empty)
                            {
                                strSerie = datDataSet.Tables[0].Rows[0]["SERIE"].ToString();
                            }
                            if (datDataSet.Tables[0].Rows[0]["PESO"] != null && datDataSet.Tables[0].Rows[0]["PESO"].ToString() != string.Empty)
                            {
                                intPeso = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["PESO"].ToString());
                            }
                            if (datDataSet.Tables[0].Rows[0]["REGISTRO"] != null && datDataSet.Tables[0].Rows[0]["REGISTRO"].ToString() != string.Empty)
                            {
                                intRegistro = datDataSet.Tables[0].Rows[0]["REGISTRO"].ToString();
                            }
                            // The insurer text goes into strSoat, and its numeric ID goes into
                            // intAseguradora1 on the next line.
                            strSoat = datDataSet.Tables[0].Rows[0]["ASEGURADORA"].ToString();
                            intAseguradora1 = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_ASEGURADORA"].ToString());
                            dtFechaVencimientoSoat = Convert.ToDateTime(datDataSet.Tables[0].Rows[0]["FECHAVENCIMIENTOSOAT"].ToString());
                            strCapacidad = datDataSet.Tables[0].Rows[0]["CAPACIDAD"].ToString();
                            dblTarjetaOperacion = Convert.ToDecimal(datDataSet.Tables[0].Rows[0]["TARJETAOPERACION"].ToString());
                            strClase = datDataSet.Tables[0].Rows[0]["TIPOCLASEVEHICULO"].ToString();
                            intClase = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_TIPOCLASEVEHICULO"].ToString());
                            // Because the parameter hides the field, this stores the PLACA column
                            // in the parameter, not the field. The value reaches the field only
                            // through the Placa assignment further down.
                            strPlaca = datDataSet.Tables[0].Rows[0]["PLACA"].ToString();
                            FechaRegistro = Convert.ToDateTime(datDataSet.Tables[0].Rows[0]["FECHAREGISTRO"].ToString());
                            intLineaVehiculo = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_TIPOLINEAVEHICULO"].ToString());

                            // These nullable dates are tested against DBNull.Value directly, so
                            // only a NULL column leaves them null.
                            if (datDataSet.Tables[0].Rows[0]["FECHAVENRCC"] != DBNull.Value)
                            {
                                dtFechaVencimientoRCC = Convert.ToDateTime(datDataSet.Tables[0].Rows[0]["FECHAVENRCC"].ToString());
                            }
                            if (datDataSet.Tables[0].Rows[0]["FECHAVENRCE"] != DBNull.Value)
                            {
                                dtFechaVencimientoRCE = Convert.ToDateTime(datDataSet.Tables[0].Rows[0]["FECHAVENRCE"].ToString());
                            }
                            if (datDataSet.Tables[0].Rows[0]["ID_ASEGURADORARCC"] != DBNull.Value)
                            {
                                intAseguradoraRCC = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_ASEGURADORARCC"].ToString());
                            }
                            if (datDataSet.Tables[0].Rows[0]["FECHAVENPREVENTIVA"] != DBNull.Value)
                            {
                                dtFechaVencimientoPreventiva = Convert.ToDateTime(datDataSet.Tables[0].Rows[0]["FECHAVENPREVENTIVA"].ToString());
                            }
                            if (datDataSet.Tables[0].Rows[0]["FECHAVENCTARJETAOPERACION"] != DBNull.Value)
                            {
                                dtFechaVencimientoTarjetaOperacion = Convert.ToDateTime(datDataSet.Tables[0].Rows[0]["FECHAVENCTARJETAOPERACION"].ToString());
                            }
                            if (datDataSet.Tables[0].Rows[0]["FECHAVENCTECNICOMECANICA"] != DBNull.Value)
                            {
                                dtFechaVencimientoTecnicomecanica = Convert.ToDateTime(datDataSet.Tables[0].Rows[0]["FECHAVENCTECNICOMECANICA"].ToString());
                            }

                            // Expiry is judged against the local clock at construction, and any
                            // date earlier than DateTime.Now counts as expired. For example, a
                            // FECHAVENCIMIENTOSOAT of today at 00:00 is already expired when the
                            // object is built at 09:00 the same day.
                            if (dtFechaVencimientoSoat < DateTime.Now)
                            {
                                SoatVencido = true;
                            }
                            else
                            {
                                SoatVencido = false;
                            }
                            // In C#, comparing a null DateTime? with < gives false. A vehicle with
                            // no RCC date, and likewise no RCE, TarjetaOperacion or
                            // Tecnicomecanica date below, is therefore flagged as not expired.
                            if (dtFechaVencimientoRCC < DateTime.Now)
                            {
                                RCCVencido = true;
                            }
                            else
                            {
                                RCCVencido = false;
                            }
                            if (dtFechaVencimientoRCE < DateTime.Now)
                            {
                                RCEVencido = true;
                            }
                            else
                            {
                                RCEVencido = false;
                            }
                            if (dtFechaVencimientoTarjetaOperacion < DateTime.Now)
                            {
                                bTarjetaOperacionVencido = true;
                            }
                            else
                            {
                                bTarjetaOperacionVencido = false;
                            }
                            if (dtFechaVencimientoTecnicomecanica < DateTime.Now)
                            {
                                bTecnicoMecanicaVencido = true;
                            }
                            else
                            {
                                bTecnicoMecanicaVencido = false;
                            }

                            // Copies the PLACA value, which the parameter holds at this point,
                            // into the field. Without this line the field would remain null after
                            // a successful load.
                            Placa = strPlaca;
                            // Builds the brand object from ID_TIPOMARCAVEHICULO. This constructor
                            // never sets the int TipoMarcaVehiculo property, so it stays 0 for a
                            // later save.
                            TipoMarcaVehiculo objDatosMarca = new TipoMarcaVehiculo(Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_TIPOMARCAVEHICULO"].ToString()));
                            entTipoMarcaVehiculo1 = objDatosMarca;
                            // Reached only after every column has converted without an exception.
                            // Any failure above propagates out of the constructor instead.
                            ExisteVehiculo = 1;
                        }
                        else
                        {
                            ExisteVehiculo = 2;
                        }
                    }
                    else
                    {
                        // Reached when the procedure returns no result set at all, as opposed to
                        // an empty one.
                        ExisteVehiculo = 0;
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows the original exception with its stack trace intact. The try/catch adds
                // no handling of its own.
                throw;
            }
        }
        /// <summary>
        /// Loads a vehicle by primary key through get_TRP_VEHICULO with ID_VEHICULO and no session
        /// third-party filter. It fills more fields than the plate constructor: the color, body,
        /// brand, configuration and service-type IDs, the owner, provider and holder objects, state
        /// and fuel type. It does not set the expired flags, ExisteVehiculo or FechaRegistro.
        /// </summary>
        public Vehiculo(int pIdVehiculo)
        {
            try
            {
                BDAcceso obj = new BDAcceso();
                SqlConnection objConexion = obj.GetConnectionPVentas();
                SqlCommand objCommand = new SqlCommand("get_TRP_VEHICULO", objConexion);
                objCommand.CommandType = CommandType.StoredProcedure;

                // The ID is passed as its text form. Only this one filter is sent, with no PLACA
                // or CODIGO parameter.
                objCommand.Parameters.Add(BDAcceso.getSqlParameter("ID_VEHICULO", SqlDbType.Int, 10, pIdVehiculo.ToString(), false));
                SqlDataAdapter objDataAdapter = new SqlDataAdapter(objCommand);
                DataSet datDataSet = new DataSet();
                objDataAdapter.Fill(datDataSet, "get_TRP_VEHICULO");
                // Both tests sit in one condition. An empty or multi-row result leaves every field
                // at its default without raising an error, so a caller can detect "not found" by
                // Id still being 0.
                if (datDataSet.Tables.Count > 0 && datDataSet.Tables[0].Rows.Count == 1)
                {
                    intId = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID"].ToString());
                    dblCodigo = datDataSet.Tables[0].Rows[0]["CODIGO"].ToString();
                    intModelo = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["MODELO"].ToString());
                    // IDTIPOSERVICIOVEHICULO is read without a guard, so this procedure call must
                    // return it as non-NULL.
                    intTipoServicioVehiculo1 = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["IDTIPOSERVICIOVEHICULO"].ToString());
                    if (datDataSet.Tables[0].Rows[0]["MODELOREPOTENCIADO"] != null && datDataSet.Tables[0].Rows[0]["MODELOREPOTENCIADO"].ToString() != string.Empty)
                    {
                        intModeloRepotenciado = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["MODELOREPOTENCIADO"].ToString());
                    }
                    if (datDataSet.Tables[0].Rows[0]["SERIE"] != null && datDataSet.Tables[0].Rows[0]["SERIE"].ToString() != string.Empty)
                    {
                        strSerie = datDataSet.Tables[0].Rows[0]["SERIE"].ToString();
                    }
                    if (datDataSet.Tables[0].Rows[0]["PESO"] != null && datDataSet.Tables[0].Rows[0]["PESO"].ToString() != string.Empty)
                    {
                        intPeso = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["PESO"].ToString());
                    }
                    if (datDataSet.Tables[0].Rows[0]["REGISTRO"] != null && datDataSet.Tables[0].Rows[0]["REGISTRO"].ToString() != string.Empty)
                    {
                        intRegistro = datDataSet.Tables[0].Rows[0]["REGISTRO"].ToString();
                    }
                    strSoat = datDataSet.Tables[0].Rows[0]["ASEGURADORA"].ToString();
                    intAseguradora1 = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_ASEGURADORA"].ToString());
                    dtFechaVencimientoSoat = Convert.ToDateTime(datDataSet.Tables[0].Rows[0]["FECHAVENCIMIENTOSOAT"].ToString());
                    strCapacidad = datDataSet.Tables[0].Rows[0]["CAPACIDAD"].ToString();
                    dblTarjetaOperacion = Convert.ToDecimal(datDataSet.Tables[0].Rows[0]["TARJETAOPERACION"].ToString());
                    strClase = datDataSet.Tables[0].Rows[0]["TIPOCLASEVEHICULO"].ToString();
                    intClase = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_TIPOCLASEVEHICULO"].ToString());
                    intRegistro = datDataSet.Tables[0].Rows[0]["REGISTRO"].ToString();
                    // The body, color, brand and configuration IDs are read without a guard and
                    // feed straight into the int properties that Actualizar sends back.
                    intTipoCarroceria1 = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_TIPOCARROCERIA"].ToString());
                    intTipoColor1 = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_TIPOCOLOR"].ToString());
                    intTipoMarcaVehiculo = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_TIPOMARCAVEHICULO"].ToString());
                    intTipoConfiguracion1 = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_TIPOCONFIGURACION"].ToString());
                    // Optional numeric columns, such as CILINDRAJE, ID_TIPOLINEAVEHICULO and
                    // ID_TIPOUNIDADMEDIDA below, keep their default of 0 when NULL.
                    if (datDataSet.Tables[0].Rows[0]["CILINDRAJE"] != null && datDataSet.Tables[0].Rows[0]["CILINDRAJE"].ToString() != string.Empty)
                    {
                        intCilindraje = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["CILINDRAJE"].ToString());
                    }
                    if (datDataSet.Tables[0].Rows[0]["ID_TIPOLINEAVEHICULO"] != null && datDataSet.Tables[0].Rows[0]["ID_TIPOLINEAVEHICULO"].ToString() != string.Empty)
                    {
                        intLineaVehiculo = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_TIPOLINEAVEHICULO"].ToString());
                    }
                    // Here the assignment reaches the field directly, because this constructor has
                    // no parameter named strPlaca.
                    strPlaca = datDataSet.Tables[0].Rows[0]["PLACA"].ToString();
                    if (datDataSet.Tables[0].Rows[0]["ID_TIPOUNIDADMEDIDA"] != null && datDataSet.Tables[0].Rows[0]["ID_TIPOUNIDADMEDIDA"].ToString() != string.Empty)
                    {
                        intTipoUnidad = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_TIPOUNIDADMEDIDA"].ToString());
                    }

                    // The owner and provider objects are created for every loaded row, which
                    // requires non-NULL ID_TERCEROPROPIETARIO and ID_TERCEROPROVEEDOR values. Only
                    // their Id and NombreCompleto are set.
                    entPropietario = new Propietario();
                    entPropietario.Id = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_TERCEROPROPIETARIO"].ToString());
                    entPropietario.NombreCompleto = datDataSet.Tables[0].Rows[0]["TERCEROPROPIETARIO"].ToString();

                    entProveedor = new Proveedor();
                    entProveedor.Id = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_TERCEROPROVEEDOR"].ToString());
                    entProveedor.NombreCompleto = datDataSet.Tables[0].Rows[0]["TERCEROPROVEEDOR"].ToString();

                    // The holder is optional. For a vehicle without one, ID_TERCEROTENEDOR yields
                    // empty text and entTenedor stays null, so callers must null-check it.
                    if (datDataSet.Tables[0].Rows[0]["ID_TERCEROTENEDOR"].ToString() != string.Empty)
                    {
                        entTenedor = new Tenedor();
                        entTenedor.Id = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_TERCEROTENEDOR"].ToString());
                        entTenedor.NombreCompleto = datDataSet.Tables[0].Rows[0]["TERCEROTENEDOR"].ToString();
                    }
                    if (datDataSet.Tables[0].Rows[0]["ESTADO"] != null && datDataSet.Tables[0].Rows[0]["ESTADO"].ToString() != string.Empty)
                    {
                        // ESTADO goes through Convert.ToInt32 first, so 1 becomes true and 0
                        // becomes false. A column already typed as bit also converts, because
                        // Convert.ToInt32(true) is 1.
                        Estado = Convert.ToBoolean(Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ESTADO"]));
                    }
                    // These two dates use the same empty-text guard as the numeric columns and are
                    // assigned through their properties. A NULL column leaves them null.
                    if (datDataSet.Tables[0].Rows[0]["FECHAVENCTARJETAOPERACION"] != null && datDataSet.Tables[0].Rows[0]["FECHAVENCTARJETAOPERACION"].ToString() != string.Empty)
                    {
                        FechaVencimientoTarjetaOperacion = Convert.ToDateTime(datDataSet.Tables[0].Rows[0]["FECHAVENCTARJETAOPERACION"].ToString());
                    }
                    if (datDataSet.Tables[0].Rows[0]["FECHAVENCTECNICOMECANICA"] != null && datDataSet.Tables[0].Rows[0]["FECHAVENCTECNICOMECANICA"].ToString() != string.Empty)
                    {
                        FechaVencimientoTecnicomecanica = Convert.ToDateTime(datDataSet.Tables[0].Rows[0]["FECHAVENCTECNICOMECANICA"].ToString());
                    }
                    if (datDataSet.Tables[0].Rows[0]["ID_TIPOCOMBUSTIBLE"] != null && datDataSet.Tables[0].Rows[0]["ID_TIPOCOMBUSTIBLE"].ToString() != string.Empty)
                    {
                        IdTipoCombustible = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_TIPOCOMBUSTIBLE"].ToString());                        
                    }
                    // The RCC, RCE and preventive dates, and the RCC insurer ID, are set only when
                    // their column is not DBNull.
                    if (datDataSet.Tables[0].Rows[0]["FECHAVENRCC"] != DBNull.Value)
                    {
                        dtFechaVencimientoRCC = Convert.ToDateTime(datDataSet.Tables[0].Rows[0]["FECHAVENRCC"].ToString());
                    }
                    if (datDataSet.Tables[0].Rows[0]["FECHAVENRCE"] != DBNull.Value)
                    {
                        dtFechaVencimientoRCE = Convert.ToDateTime(datDataSet.Tables[0].Rows[0]["FECHAVENRCE"].ToString());
                    }
                    if (datDataSet.Tables[0].Rows[0]["ID_ASEGURADORARCC"] != DBNull.Value)
                    {
                        intAseguradoraRCC = Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_ASEGURADORARCC"].ToString());
                    }
                    if (datDataSet.Tables[0].Rows[0]["FECHAVENPREVENTIVA"] != DBNull.Value)
                    {
                        dtFechaVencimientoPreventiva = Convert.ToDateTime(datDataSet.Tables[0].Rows[0]["FECHAVENPREVENTIVA"].ToString());
                    }
                    // Builds the brand object from the same ID_TIPOMARCAVEHICULO value that was
                    // stored in the int property above.
                    TipoMarcaVehiculo objDatosMarca = new TipoMarcaVehiculo(Convert.ToInt32(datDataSet.Tables[0].Rows[0]["ID_TIPOMARCAVEHICULO"].ToString()));
                    entTipoMarcaVehiculo1 = objDatosMarca;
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
        /// Método para extraer la información de los vehiculos con la fecha de vencimiento 
        /// </summary>
        public DataSet AllSoatVehiculo()
        {
            try
            {
                BDAcceso obj = new BDAcceso();
                SqlConnection objConexion = obj.GetConnectionPVentas();
                SqlCommand objCommand = new SqlCommand("GETALLSOATVEHICULO", objConexion);
                objCommand.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter objDataAdapter = new SqlDataAdapter(objCommand);
                DataSet datDataSet = new DataSet();
                objDataAdapter.Fill(datDataSet, "GETALLSOATVEHICULO");
                // The DataSet is returned as filled. Filtering or sorting by date, if any, happens
                // inside the procedure.
                return datDataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Metodo para insertar el vehiculo
        /// </summary>
        public int Insertar()
        {
            try
            {
                BDAcceso obj = new BDAcceso();
                SqlConnection objConexion = obj.GetConnectionPVentas();
                SqlCommand sqlComando = new SqlCommand("set_Insertar_TRP_VEHICULO", objConexion);
                sqlComando.CommandType = CommandType.StoredProcedure;
                SqlParameter prmIdVehiculo = new SqlParameter("@IDVEHICULO", SqlDbType.Int, 10);
                // @IDVEHICULO is sent on insert as well, carrying whatever Id holds, which is 0 on
                // a fresh object.
                prmIdVehiculo.Value = intId;
                sqlComando.Parameters.Add(prmIdVehiculo);

                SqlParameter prmCodigo = new SqlParameter("@CODIGOVEHICULO", SqlDbType.VarChar, 18);
                prmCodigo.Value = dblCodigo;
                sqlComando.Parameters.Add(prmCodigo);

                SqlParameter prmPlaca = new SqlParameter("@PLACA", SqlDbType.VarChar, 8);
                prmPlaca.Value = strPlaca;
                sqlComando.Parameters.Add(prmPlaca);

                SqlParameter prmIdTipoMarcaVehiculo = new SqlParameter("@IDTIPOMARCAVEHICULO", SqlDbType.Int, 10);
                // TipoMarcaVehiculo here is the int property, not the brand entity. The same
                // applies to TipoColor, TipoCarroceria and the other ID properties below.
                prmIdTipoMarcaVehiculo.Value = TipoMarcaVehiculo;
                sqlComando.Parameters.Add(prmIdTipoMarcaVehiculo);

                SqlParameter prmModelo = new SqlParameter("@MODELO", SqlDbType.Int, 10);
                prmModelo.Value = intModelo;
                sqlComando.Parameters.Add(prmModelo);

                SqlParameter prmModeloRepotenciado = new SqlParameter("@MODELOREPOTENCIADO", SqlDbType.Int, 10);
                prmModeloRepotenciado.Value = ModeloRepotenciado;
                sqlComando.Parameters.Add(prmModeloRepotenciado);

                SqlParameter prmSerie = new SqlParameter("@SERIE", SqlDbType.VarChar, 25);
                prmSerie.Value = Serie;
                sqlComando.Parameters.Add(prmSerie);

                SqlParameter prmIdTipoColor = new SqlParameter("@IDTIPOCOLOR", SqlDbType.Int, 10);
                prmIdTipoColor.Value = TipoColor;
                sqlComando.Parameters.Add(prmIdTipoColor);

                SqlParameter prmIdTipoCarroceria = new SqlParameter("@IDTIPOCARROCERIA", SqlDbType.Int, 10);
                prmIdTipoCarroceria.Value = TipoCarroceria;
                sqlComando.Parameters.Add(prmIdTipoCarroceria);

                SqlParameter prmIdTipoConfiguracion = new SqlParameter("@IDTIPOCONFIGURACION", SqlDbType.Int, 10);
                prmIdTipoConfiguracion.Value = TipoConfiguracion;
                sqlComando.Parameters.Add(prmIdTipoConfiguracion);

                SqlParameter prmPeso = new SqlParameter("@PESO", SqlDbType.Int, 10);
                prmPeso.Value = Peso;
                sqlComando.Parameters.Add(prmPeso);

                SqlParameter prmRegistro = new SqlParameter("@REGISTRO", SqlDbType.VarChar, 30);
                prmRegistro.Value = Registro;
                sqlComando.Parameters.Add(prmRegistro);

                SqlParameter prmIdAseguradora = new SqlParameter("@IDASEGURADORA", SqlDbType.Int, 10);
                prmIdAseguradora.Value = Aseguradora;
                sqlComando.Parameters.Add(prmIdAseguradora);

                SqlParameter prmFechaVencimientoSoat = new SqlParameter("@FECHAVENCIMIENTOSOAT", SqlDbType.DateTime, 10);
                prmFechaVencimientoSoat.Value = FechaVencimientoSoat;
                sqlComando.Parameters.Add(prmFechaVencimientoSoat);

                SqlParameter prmCapacidad = new SqlParameter("@CAPACIDAD", SqlDbType.Int, 10);
                // Capacidad is text but is sent as an Int parameter, so it must hold digits that
                // SqlClient can convert when the command runs. For example, "30" is sent as 30.
                prmCapacidad.Value = Capacidad;
                sqlComando.Parameters.Add(prmCapacidad);

                SqlParameter prmIdPropietario = new SqlParameter("@IDTERCEROPROPIETARIO", SqlDbType.Int, 10);
                // Propietario, Tenedor and Proveedor are the int properties. The entity objects
                // filled by the ID constructor are not consulted here.
                prmIdPropietario.Value = Propietario;
                sqlComando.Parameters.Add(prmIdPropietario);

                SqlParameter prmIdTenedor = new SqlParameter("@IDTERCEROTENEDOR", SqlDbType.Int, 10);
                prmIdTenedor.Value = Tenedor;
                sqlComando.Parameters.Add(prmIdTenedor);

                SqlParameter prmIdProveedor = new SqlParameter("@IDTERCEROPROVEEDOR", SqlDbType.Int, 10);
                prmIdProveedor.Value = Proveedor;
                sqlComando.Parameters.Add(prmIdProveedor);

                SqlParameter prmTarjetaOperacion = new SqlParameter("@TARJETAOPERACION", SqlDbType.Decimal, 18);
                prmTarjetaOperacion.Value = dblTarjetaOperacion;
                sqlComando.Parameters.Add(prmTarjetaOperacion);

                SqlParameter prmIdTipoServicioVehiculo = new SqlParameter("@IDTIPOSERVICIOVEHICULO", SqlDbType.Int, 10);
                prmIdTipoServicioVehiculo.Value = TipoServicioVehiculo;
                sqlComando.Parameters.Add(prmIdTipoServicioVehiculo);

                SqlParameter prmTipoLineaVehiculo = new SqlParameter("@ID_TIPOLINEAVEHICULO", SqlDbType.Int);
                prmTipoLineaVehiculo.Value = LineaVehiculo;
                sqlComando.Parameters.Add(prmTipoLineaVehiculo);

                SqlParameter prmCilindraje = new SqlParameter("@CILINDRAJE", SqlDbType.Int, 10);
                prmCilindraje.Value = Cilindraje;
                sqlComando.Parameters.Add(prmCilindraje);

                // SmallInt limits TipoUnidad to the range -32768 to 32767.
                SqlParameter prmTipoUnidad = new SqlParameter("@IDTIPOUNIDADMEDIDA", SqlDbType.SmallInt, 5);
                prmTipoUnidad.Value = TipoUnidad;
                sqlComando.Parameters.Add(prmTipoUnidad);

                SqlParameter prmTipoClase = new SqlParameter("@IDTIPOCLASEVEHICULO", SqlDbType.Int, 10);
                prmTipoClase.Value = IdClase;
                sqlComando.Parameters.Add(prmTipoClase);

                SqlParameter prmEstado = new SqlParameter("@ESTADO", SqlDbType.Bit, 1);
                prmEstado.Value = Estado;
                sqlComando.Parameters.Add(prmEstado);

                SqlParameter prmIdUsuarioCrea = new SqlParameter("@CODUSUCREA", SqlDbType.Int, 5);
                prmIdUsuarioCrea.Value = IdUsuarioCrea;
                sqlComando.Parameters.Add(prmIdUsuarioCrea);

                SqlParameter prmIdTipoCombustible = new SqlParameter("@ID_TIPOCOMBUSTIBLE", SqlDbType.Int, 5);
                // IdTipoCombustible and the nullable dates below are assigned as they are, so an
                // unset value leaves the parameter's Value null.
                prmIdTipoCombustible.Value = IdTipoCombustible;
                sqlComando.Parameters.Add(prmIdTipoCombustible);

                SqlParameter prmFechaVencimientoTarjetaOperacion = new SqlParameter("@FECHAVENCTARJETAOPERACION", SqlDbType.DateTime, 10);
                prmFechaVencimientoTarjetaOperacion.Value = FechaVencimientoTarjetaOperacion;
                sqlComando.Parameters.Add(prmFechaVencimientoTarjetaOperacion);

                SqlParameter prmFechaVencimientoTecnicomecanica = new SqlParameter("@FECHAVENCTECNICOMECANICA", SqlDbType.DateTime, 10);
                prmFechaVencimientoTecnicomecanica.Value = FechaVencimientoTecnicomecanica;
                sqlComando.Parameters.Add(prmFechaVencimientoTecnicomecanica);

                SqlParameter prmFechaVencimientoRCC = new SqlParameter("@FECHAVENRCC", SqlDbType.DateTime, 10);
                prmFechaVencimientoRCC.Value = FechaVencimientoRCC;
                sqlComando.Parameters.Add(prmFechaVencimientoRCC);

                SqlParameter prmFechaVencimientoRCE = new SqlParameter("@FECHAVENRCE", SqlDbType.DateTime, 10);
                prmFechaVencimientoRCE.Value = FechaVencimientoRCE;
                sqlComando.Parameters.Add(prmFechaVencimientoRCE);

                SqlParameter prmIdAseguradoraRCC = new SqlParameter("@IDASEGURADORARCC", SqlDbType.Int, 10);
                prmIdAseguradoraRCC.Value = AseguradoraRCC;
                sqlComando.Parameters.Add(prmIdAseguradoraRCC);
                
                // The preventive date is the only parameter added conditionally. When it has no
                // value, @FECHAVENPREVENTIVA is left out of the call entirely.
                if (FechaVencimientoPreventiva.HasValue == true)
                {
                    SqlParameter prmFechaVencimientoPreventiva = new SqlParameter("@FECHAVENPREVENTIVA", SqlDbType.DateTime, 10);
                    prmFechaVencimientoPreventiva.Value = FechaVencimientoPreventiva;
                    sqlComando.Parameters.Add(prmFechaVencimientoPreventiva);
                }

                // The connection is opened explicitly here because ExecuteNonQuery, unlike Fill,
                // requires an already open connection.
                objConexion.Open();
                int resultado = sqlComando.ExecuteNonQuery();
                objConexion.Close();
                return resultado;
            }
            catch (Exception ex)
            {
                // A duplicate is recognised only by the text UNIQUE KEY appearing in the exception
                // message, and it becomes the return value 3. Callers must tell that value apart
                // from a row count.
                if (ex.Message.Contains("UNIQUE KEY") == true)
                {
                    return 3;
                }
                else
                {
                    // Any other failure is raised again as a new plain Exception carrying only the
                    // message text. Callers therefore cannot catch SqlException from this method.
                    throw new Exception(ex.Message);
                }
                
            }
        }

        /// <summary>
        /// Metodo para actualizar el vehiculo
        /// </summary>
        public int Actualizar()
        {
            try
            {
                BDAcceso obj = new BDAcceso();
                SqlConnection objConexion = obj.GetConnectionPVentas();
                SqlCommand sqlComando = new SqlCommand("set_Actualizar_TRP_VEHICULO", objConexion);
                sqlComando.CommandType = CommandType.StoredProcedure;
                SqlParameter prmIdVehiculo = new SqlParameter("@IDVEHICULO", SqlDbType.Int, 10);
                // The existing Id is sent, so the instance must carry a real key, for example by
                // being loaded first through the ID constructor.
                prmIdVehiculo.Value = intId;
                sqlComando.Parameters.Add(prmIdVehiculo);

                SqlParameter prmCodigo = new SqlParameter("@CODIGOVEHICULO", SqlDbType.VarChar, 18);
                prmCodigo.Value = dblCodigo;
                sqlComando.Parameters.Add(prmCodigo);

                SqlParameter prmPlaca = new SqlParameter("@PLACA", SqlDbType.VarChar, 8);
                prmPlaca.Value = strPlaca;
                sqlComando.Parameters.Add(prmPlaca);

                SqlParameter prmIdTipoMarcaVehiculo = new SqlParameter("@IDTIPOMARCAVEHICULO", SqlDbType.Int, 10);
                // As in Insertar, this sends the int brand ID, not entTipoMarcaVehiculo. A brand
                // changed only on the entity is not saved.
                prmIdTipoMarcaVehiculo.Value = TipoMarcaVehiculo;
                sqlComando.Parameters.Add(prmIdTipoMarcaVehiculo);

                SqlParameter prmModelo = new SqlParameter("@MODELO", SqlDbType.Int, 10);
                prmModelo.Value = intModelo;
                sqlComando.Parameters.Add(prmModelo);

                SqlParameter prmModeloRepotenciado = new SqlParameter("@MODELOREPOTENCIADO", SqlDbType.Int, 10);
                prmModeloRepotenciado.Value = ModeloRepotenciado;
                sqlComando.Parameters.Add(prmModeloRepotenciado);

                SqlParameter prmSerie = new SqlParameter("@SERIE", SqlDbType.VarChar, 25);
                prmSerie.Value = Serie;
                sqlComando.Parameters.Add(prmSerie);

                SqlParameter prmIdTipoColor = new SqlParameter("@IDTIPOCOLOR", SqlDbType.Int, 10);
                prmIdTipoColor.Value = TipoColor;
                sqlComando.Parameters.Add(prmIdTipoColor);

                SqlParameter prmIdTipoCarroceria = new SqlParameter("@IDTIPOCARROCERIA", SqlDbType.Int, 10);
                prmIdTipoCarroceria.Value = TipoCarroceria;
                sqlComando.Parameters.Add(prmIdTipoCarroceria);

                SqlParameter prmIdTipoConfiguracion = new SqlParameter("@IDTIPOCONFIGURACION", SqlDbType.Int, 10);
                prmIdTipoConfiguracion.Value = TipoConfiguracion;
                sqlComando.Parameters.Add(prmIdTipoConfiguracion);

                SqlParameter prmPeso = new SqlParameter("@PESO", SqlDbType.Int, 10);
                prmPeso.Value = Peso;
                sqlComando.Parameters.Add(prmPeso);

                SqlParameter prmRegistro = new SqlParameter("@REGISTRO", SqlDbType.VarChar, 30);
                prmRegistro.Value = Registro;
                sqlComando.Parameters.Add(prmRegistro);

                SqlParameter prmIdAseguradora = new SqlParameter("@IDASEGURADORA", SqlDbType.Int, 10);
                prmIdAseguradora.Value = Aseguradora;
                sqlComando.Parameters.Add(prmIdAseguradora);

                SqlParameter prmFechaVencimientoSoat = new SqlParameter("@FECHAVENCIMIENTOSOAT", SqlDbType.DateTime, 10);
                prmFechaVencimientoSoat.Value = FechaVencimientoSoat;
                sqlComando.Parameters.Add(prmFechaVencimientoSoat);

                SqlParameter prmCapacidad = new SqlParameter("@CAPACIDAD", SqlDbType.Int, 10);
                prmCapacidad.Value = Capacidad;
                sqlComando.Parameters.Add(prmCapacidad);

                SqlParameter prmIdPropietario = new SqlParameter("@IDTERCEROPROPIETARIO", SqlDbType.Int, 10);
                // These three ints stay 0 after loading by ID unless the caller sets them. Only
                // entPropietario, entTenedor and entProveedor are filled by that constructor.
                prmIdPropietario.Value = Propietario;
                sqlComando.Parameters.Add(prmIdPropietario);

                SqlParameter prmIdTenedor = new SqlParameter("@IDTERCEROTENEDOR", SqlDbType.Int, 10);
                prmIdTenedor.Value = Tenedor;
                sqlComando.Parameters.Add(prmIdTenedor);

                SqlParameter prmIdProveedor = new SqlParameter("@IDTERCEROPROVEEDOR", SqlDbType.Int, 10);
                prmIdProveedor.Value = Proveedor;
                sqlComando.Parameters.Add(prmIdProveedor);

                SqlParameter prmTarjetaOperacion = new SqlParameter("@TARJETAOPERACION", SqlDbType.Decimal, 18);
                prmTarjetaOperacion.Value = dblTarjetaOperacion;
                sqlComando.Parameters.Add(prmTarjetaOperacion);

                SqlParameter prmIdTipoServicioVehiculo = new SqlParameter("@IDTIPOSERVICIOVEHICULO", SqlDbType.Int, 10);
                prmIdTipoServicioVehiculo.Value = TipoServicioVehiculo;
                sqlComando.Parameters.Add(prmIdTipoServicioVehiculo);

                SqlParameter prmTipoLineaVehiculo = new SqlParameter("@ID_TIPOLINEAVEHICULO", SqlDbType.Int);
                prmTipoLineaVehiculo.Value = LineaVehiculo;
                sqlComando.Parameters.Add(prmTipoLineaVehiculo);

                SqlParameter prmCilindraje = new SqlParameter("@CILINDRAJE", SqlDbType.Int, 10);
                prmCilindraje.Value = Cilindraje;
                sqlComando.Parameters.Add(prmCilindraje);

                SqlParameter prmTipoUnidad = new SqlParameter("@IDTIPOUNIDADMEDIDA", SqlDbType.SmallInt, 5);
                prmTipoUnidad.Value = TipoUnidad;
                sqlComando.Parameters.Add(prmTipoUnidad);

                SqlParameter prmTipoClase = new SqlParameter("@IDTIPOCLASEVEHICULO", SqlDbType.Int, 10);
                prmTipoClase.Value = IdClase;
                sqlComando.Parameters.Add(prmTipoClase);

                SqlParameter prmEstado = new SqlParameter("@ESTADO", SqlDbType.Bit, 1);
                prmEstado.Value = Estado;
                sqlComando.Parameters.Add(prmEstado);

                // Despite the variable name, this carries IdUsuarioModifica into @CODUSUMODIFICA.
                SqlParameter prmIdUsuarioCrea = new SqlParameter("@CODUSUMODIFICA", SqlDbType.Int, 5);
                prmIdUsuarioCrea.Value = IdUsuarioModifica;
                sqlComando.Parameters.Add(prmIdUsuarioCrea);

                SqlParameter prmIdTipoCombustible = new SqlParameter("@ID_TIPOCOMBUSTIBLE", SqlDbType.Int, 5);
                prmIdTipoCombustible.Value = IdTipoCombustible;
                sqlComando.Parameters.Add(prmIdTipoCombustible);

                SqlParameter prmFechaVencimientoTarjetaOperacion = new SqlParameter("@FECHAVENCTARJETAOPERACION", SqlDbType.DateTime, 10);
                prmFechaVencimientoTarjetaOperacion.Value = FechaVencimientoTarjetaOperacion;
                sqlComando.Parameters.Add(prmFechaVencimientoTarjetaOperacion);

                SqlParameter prmFechaVencimientoTecnicomecanica = new SqlParameter("@FECHAVENCTECNICOMECANICA", SqlDbType.DateTime, 10);
                prmFechaVencimientoTecnicomecanica.Value = FechaVencimientoTecnicomecanica;
                sqlComando.Parameters.Add(prmFechaVencimientoTecnicomecanica);

                SqlParameter prmFechaVencimientoRCC = new SqlParameter("@FECHAVENRCC", SqlDbType.DateTime, 10);
                prmFechaVencimientoRCC.Value = FechaVencimientoRCC;
                sqlComando.Parameters.Add(prmFechaVencimientoRCC);

                SqlParameter prmFechaVencimientoRCE = new SqlParameter("@FECHAVENRCE", SqlDbType.DateTime, 10);
                prmFechaVencimientoRCE.Value = FechaVencimientoRCE;
                sqlComando.Parameters.Add(prmFechaVencimientoRCE);

                SqlParameter prmIdAseguradoraRCC = new SqlParameter("@IDASEGURADORARCC", SqlDbType.Int, 10);
                prmIdAseguradoraRCC.Value = AseguradoraRCC;
                sqlComando.Parameters.Add(prmIdAseguradoraRCC);
                
                // As in Insertar, @FECHAVENPREVENTIVA is sent only when the date has a value.
                if (FechaVencimientoPreventiva.HasValue == true)
                {
                    SqlParameter prmFechaVencimientoPreventiva = new SqlParameter("@FECHAVENPREVENTIVA", SqlDbType.DateTime, 10);
                    prmFechaVencimientoPreventiva.Value = FechaVencimientoPreventiva;
                    sqlComando.Parameters.Add(prmFechaVencimientoPreventiva);
                }

                // The connection must be open before ExecuteNonQuery. The returned count is
                // whatever the procedure's row counting reports.
                objConexion.Open();
                int resultado = sqlComando.ExecuteNonQuery();
                objConexion.Close();
                return resultado;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Método para eliminar el vehiculo
        /// </summary>
        public int Eliminar(int pIdVehiculo)
        {
            try
            {
                BDAcceso obj = new BDAcceso();
                SqlConnection objConexion = obj.GetConnectionPVentas();
                SqlCommand sqlComando = new SqlCommand("ELIMINARVEHICULO", objConexion);
                sqlComando.CommandType = CommandType.StoredProcedure;
                SqlParameter prmIdVehiculo = new SqlParameter("@ID", SqlDbType.Int, 10);
                prmIdVehiculo.Value = pIdVehiculo;
                sqlComando.Parameters.Add(prmIdVehiculo);

                objConexion.Open();
                int resultado = sqlComando.ExecuteNonQuery();
                objConexion.Close();
                return resultado;
            }
            catch (Exception ex)
            {
                // Failures are raised again as a plain Exception holding only the original
                // message.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Metodo estatico para obtener datos de los Vehiculos
        /// </summary>
        public static DataSet getListaVehiculo(string strPlaca, string strMovil)
        {
            try
            {
                BDAcceso obj = new BDAcceso();
                SqlConnection objConexion = obj.GetConnectionPVentas();
                SqlCommand objCommand = new SqlCommand("get_Lista_TRP_VEHICULO", objConexion);
                objCommand.CommandType = CommandType.StoredProcedure;
                if (strPlaca != string.Empty)
                {
                    objCommand.Parameters.Add(BDAcceso.getSqlParameter("PLACA", SqlDbType.VarChar, 6, strPlaca, false));
                }
                if (strMovil != string.Empty)
                {
                    objCommand.Parameters.Add(BDAcceso.getSqlParameter("MOVIL", SqlDbType.VarChar, 18, strMovil, false));
                }
                // Fill opens and closes the connection itself, since it is not opened here.
                SqlDataAdapter objDataAdapter = new SqlDataAdapter(objCommand);
                DataSet datDataSet = new DataSet();
                objDataAdapter.Fill(datDataSet, "Lista_TRP_VEHICULO");
                return datDataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Returns the check-list questions from get_ListaPreguntasCheck. Because the connection is
        /// opened before Fill, Fill leaves it open, and the explicit Close afterwards is what
        /// releases it. No table name is given, so the first table is named Table.
        /// </summary>
        public DataSet ListadoPreguntas()
        {
            BDAcceso obj = new BDAcceso();
            SqlConnection objconexion = obj.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("get_ListaPreguntasCheck", objconexion);
            objCommand.CommandType = CommandType.StoredProcedure;            
            objconexion.Open();

            SqlDataAdapter objData = new SqlDataAdapter(objCommand);
            DataSet objResultado = new DataSet();
            objData.Fill(objResultado);
            objconexion.Close();
            return objResultado;
        }
        /// <summary>
        /// Works the same way as ListadoPreguntas, but reads the question set from
        /// get_ListaPreguntasCheckPesv. The first table is likewise named Table.
        /// </summary>
        public DataSet ListadoPreguntasPESV()
        {
            BDAcceso obj = new BDAcceso();
            SqlConnection objconexion = obj.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("get_ListaPreguntasCheckPesv", objconexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            objconexion.Open();

            SqlDataAdapter objData = new SqlDataAdapter(objCommand);
            DataSet objResultado = new DataSet();
            objData.Fill(objResultado);
            objconexion.Close();
            return objResultado;
        }

        /// <summary>
        /// Stores one answer, made up of the question, whether it is met, the user, the date and
        /// the vehicle, through FrmHistoricoPreguntas. The call runs on its own connection inside a
        /// transaction, so all writes made by that procedure call commit or roll back together.
        /// </summary>
        public static void AdicionarCheckList(int intIdpreguta, bool blCumple, int intCodusu, DateTime dtFechaReg, int idVehiculo)
        {
            BDAcceso obj = new BDAcceso();
            SqlConnection objConexion = obj.GetConnectionPVentas();

            SqlCommand objCommandHistorial = new SqlCommand("FrmHistoricoPreguntas", objConexion);
            // Declared before the try block so that the catch block can roll the transaction back.
            SqlTransaction objTran = null;
            try
            {
                objCommandHistorial.CommandType = CommandType.StoredProcedure;

                SqlParameter prmCodusu = new SqlParameter("@CODUSU", SqlDbType.Int);
                prmCodusu.Value = intCodusu;
                objCommandHistorial.Parameters.Add(prmCodusu);

                SqlParameter prmEstado = new SqlParameter("@ESTADO", SqlDbType.Bit);
                prmEstado.Value = blCumple;
                objCommandHistorial.Parameters.Add(prmEstado);

                SqlParameter prmFechaReg = new SqlParameter("@FECHAREG", SqlDbType.DateTime);
                prmFechaReg.Value = dtFechaReg;
                objCommandHistorial.Parameters.Add(prmFechaReg);

                SqlParameter prmIdPregunta = new SqlParameter("@ID_PREGUNTA", SqlDbType.Int);
                prmIdPregunta.Value = intIdpreguta;
                objCommandHistorial.Parameters.Add(prmIdPregunta);

                SqlParameter prmIdvehiculo = new SqlParameter("@ID_VEHICULO", SqlDbType.Int);
                prmIdvehiculo.Value = idVehiculo;
                objCommandHistorial.Parameters.Add(prmIdvehiculo);
                

                // The transaction can begin only on an open connection. The command must also be
                // enlisted through its Transaction property, or SqlClient refuses to run it while
                // the connection has a pending transaction.
                objConexion.Open();
                objTran = objConexion.BeginTransaction();
                objCommandHistorial.Transaction = objTran;
                objCommandHistorial.ExecuteNonQuery();
                objTran.Commit();
                objConexion.Close();

            }
            catch (Exception ex)
            {
                // Undoes anything the procedure wrote before failing, closes the connection, and
                // raises the caught exception again.
                objTran.Rollback();
                objConexion.Close();
                throw ex;
            }

        }

        /// <summary>
        /// Follows the same steps as AdicionarCheckList, but writes through
        /// FrmHistoricoPreguntasPESV. It takes the same five values and uses the same transaction
        /// and rollback handling.
        /// </summary>
        public static void AdicionarCheckListPESV(int intIdpreguta, bool blCumple, int intCodusu, DateTime dtFechaReg, int idVehiculo)
        {
            BDAcceso obj = new BDAcceso();
            SqlConnection objConexion = obj.GetConnectionPVentas();

            SqlCommand objCommandHistorial = new SqlCommand("FrmHistoricoPreguntasPESV", objConexion);
            SqlTransaction objTran = null;
            try
            {
                objCommandHistorial.CommandType = CommandType.StoredProcedure;

                SqlParameter prmCodusu = new SqlParameter("@CODUSU", SqlDbType.Int);
                prmCodusu.Value = intCodusu;
                objCommandHistorial.Parameters.Add(prmCodusu);

                SqlParameter prmEstado = new SqlParameter("@ESTADO", SqlDbType.Bit);
                prmEstado.Value = blCumple;
                objCommandHistorial.Parameters.Add(prmEstado);

                SqlParameter prmFechaReg = new SqlParameter("@FECHAREG", SqlDbType.DateTime);
                prmFechaReg.Value = dtFechaReg;
                objCommandHistorial.Parameters.Add(prmFechaReg);

                SqlParameter prmIdPregunta = new SqlParameter("@ID_PREGUNTA", SqlDbType.Int);
                prmIdPregunta.Value = intIdpreguta;
                objCommandHistorial.Parameters.Add(prmIdPregunta);

                SqlParameter prmIdvehiculo = new SqlParameter("@ID_VEHICULO", SqlDbType.Int);
                prmIdvehiculo.Value = idVehiculo;
                objCommandHistorial.Parameters.Add(prmIdvehiculo);
                

                // Opening, beginning the transaction and enlisting the command must happen in this
                // order for the same reasons as in AdicionarCheckList.
                objConexion.Open();
                objTran = objConexion.BeginTransaction();
                objCommandHistorial.Transaction = objTran;
                objCommandHistorial.ExecuteNonQuery();
                objTran.Commit();
                objConexion.Close();

            }
            catch (Exception ex)
            {
                objTran.Rollback();
                objConexion.Close();
                throw ex;
            }

        }

        /// <summary>
        /// Updates the stored check-list history through set_UpdateHistoricoCheckV, passing only a
        /// user, a met/not-met flag and a modification date. No vehicle or question ID is sent, so
        /// the procedure alone decides which rows change.
        /// </summary>
        public static void UpdateCheckList(int intCodusu, bool blCumple,DateTime dtFechaModificacion)
        {
            BDAcceso obj = new BDAcceso();
            SqlConnection objconexion = obj.GetConnectionPVentas();

            SqlCommand objUpdate = new SqlCommand("set_UpdateHistoricoCheckV", objconexion);
            SqlTransaction objTran = null;
            try
            {
                objUpdate.CommandType = CommandType.StoredProcedure;

                SqlParameter prmCodUsu = new SqlParameter("@CODUSU", SqlDbType.Int);
                prmCodUsu.Value = intCodusu;
                objUpdate.Parameters.Add(prmCodUsu);

                SqlParameter prmCumple = new SqlParameter("@CUMPLE", SqlDbType.Bit);
                prmCumple.Value = blCumple;
                objUpdate.Parameters.Add(prmCumple);

                SqlParameter prmfechamodificacion = new SqlParameter("@FECHAMODIFICACION", SqlDbType.DateTime);
                prmfechamodificacion.Value = dtFechaModificacion;
                objUpdate.Parameters.Add(prmfechamodificacion);

                // Runs in its own transaction, like the insert methods. The commit happens only
                // after ExecuteNonQuery returns without an exception.
                objconexion.Open();
                objTran = objconexion.BeginTransaction();
                objUpdate.Transaction = objTran;
                objUpdate.ExecuteNonQuery();
                objTran.Commit();
                objconexion.Close();

            }
            catch (Exception ex)
            {
                // Rolls back whatever the update procedure changed, closes the connection, and
                // raises the exception again to the caller.
                objTran.Rollback();
                objconexion.Close();
                throw ex;
            }
        }
        #endregion
    }
}
