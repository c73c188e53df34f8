/*
 * Saves and loads driver records through stored procedures on the connection from
 * GetConnectionPVentas. It adds a license number, license validity date, status, country, city,
 * license category and an existence flag to the fields inherited from Tercero. Adicionar and
 * Actualizar send the same field set, plus the creating or modifying user, inside a transaction;
 * both turn a failure whose message contains "UNIQUE KEY" into the return value 3. The two loading
 * constructors copy the first row a query returns and set ExisteConductor to 1 only when a row was
 * found. The static queries return DataSets, and getConductorLicenciaVencida also writes the
 * license date into the session.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using BRIDEVEL.Componentes.BD;
using BraneTro.Clases.Administracion;

namespace BraneTro.Clases.Transporte
{
    /// <summary>
    /// Inherited members such as Id, Documento, Nombres, Apellidos, TipoIdentificacion1, the
    /// phones, Email, Direccion, Celular and the user ids come from Tercero and are read and
    /// written here alongside the driver fields.
    /// </summary>
    public class Conductor : Tercero
    {
        /// <summary>
        /// License number, sent as a Decimal parameter and read back with Convert.ToDecimal from
        /// the column text.
        /// </summary>
        private decimal dblLicencia;
        /// <summary>
        /// Read back by parsing the column text; on save it is sent as a short date string, so any
        /// time of day is dropped.
        /// </summary>
        private DateTime dtFechaVigenciaLicencia;
        /// <summary>
        /// Sent as the text "True" or "False"; when loaded, any nonzero ESTADOCONDUCTOR value
        /// becomes true.
        /// </summary>
        private bool bEstado;
        private string strPais;
        /// <summary>
        /// City code sent as CODCIU; the loading constructors never set it and fill vEntCiudad
        /// instead.
        /// </summary>
        private string strCiudad;
        /// <summary>
        /// Holds name and code of the city; it is filled only by the loading constructors, and only
        /// when CODCIU is non-empty.
        /// </summary>
        private Administracion.Ciudad vEntCiudad;
        /// <summary>
        /// Null until set or when the loaded ID_CATEGORIASLICENCIA is empty; a null value turns
        /// into an empty string when sent, because ToString on an empty int? returns "".
        /// </summary>
        private int? intCategoriaLicencia;
        /// <summary>
        /// Set to 1 by a loading constructor that found a row; otherwise it keeps its default 0,
        /// including after the parameterless constructor.
        /// </summary>
        private int intExisteConductor;
        public bool Estado
        {
            get { return bEstado; }
            set { bEstado = value; }
        }
        public decimal Licencia
        {
            get { return dblLicencia; }
            set { dblLicencia = value; }
        }
        public DateTime FechaVigenciaLicencia
        {
            get { return dtFechaVigenciaLicencia; }
            set { dtFechaVigenciaLicencia = value; }
        }
        public string Pais
        {
            get { return strPais; }
            set { strPais = value; }
        }
        public string Ciudad
        {
            get { return strCiudad; }
            set { strCiudad = value; }
        }
        public Administracion.Ciudad vCiudad
        {
            get { return vEntCiudad; }
            set { vEntCiudad = value; }
        }
        public int? CategoriaLicencia
        {
            get { return intCategoriaLicencia; }
            set { intCategoriaLicencia = value; }
        }
        public int ExisteConductor
        {
            get { return intExisteConductor; }
            set { intExisteConductor = value; }
        }

        /// <summary>
        /// Inserts the driver through set_Insertar_TRP_CONDUCTOR in its own transaction and returns
        /// the count ExecuteNonQuery reports. A failure is rolled back; it yields 3 when the
        /// message contains "UNIQUE KEY" and is rethrown otherwise.
        /// </summary>
        public int Adicionar()
        {
            BDAcceso vDatos = new BDAcceso();
            SqlConnection vConexion = vDatos.GetConnectionPVentas();
            SqlCommand vComando = new SqlCommand();
            vComando = new SqlCommand("set_Insertar_TRP_CONDUCTOR", vConexion)
            {
                CommandType = CommandType.StoredProcedure
            };

            // Declared before the try so the catch can see it; if Open or BeginTransaction fails
            // it is still null and no rollback is attempted.
            SqlTransaction transaction = null;

            try
            {
                // ID is the only parameter built with true as the last argument and an empty
                // value; every other value comes from the current object's properties.
                vComando.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, string.Empty, true));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", SqlDbType.Int, 0, TipoIdentificacion1.ToString(), false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, Documento.ToString(), false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("APELLIDOS", SqlDbType.VarChar, 200, Apellidos, false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("NOMBRES", SqlDbType.VarChar, 200, Nombres, false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("LICENCIA", SqlDbType.Decimal, 0, Licencia.ToString(), false));
                // ToShortDateString formats with the current culture and keeps only the date part.
                vComando.Parameters.Add(BDAcceso.getSqlParameter("VIGENCIALICENCIA", SqlDbType.DateTime, 0, FechaVigenciaLicencia.ToShortDateString(), false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Bit, 1, this.Estado.ToString(), false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("CODPAI", SqlDbType.VarChar, 3, Pais, false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("CODCIU", SqlDbType.VarChar, 3, Ciudad, false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("CODUSUCREA", SqlDbType.Int, 10, IdUsuarioCrea.ToString(), false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", SqlDbType.VarChar, 30, Telefono1, false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO2", SqlDbType.VarChar, 30, Telefono2, false));
                // When CategoriaLicencia is null this passes an empty string as the value.
                vComando.Parameters.Add(BDAcceso.getSqlParameter("ID_CATEGORIALICENCIA", SqlDbType.Int, 0, CategoriaLicencia.ToString(), false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("EMAIL", SqlDbType.VarChar, 256, Email, false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", SqlDbType.VarChar, 256, Direccion, false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", SqlDbType.VarChar, 256, Celular, false));

                // The connection is opened only after all parameters are built, and the command
                // has to be attached to the transaction begun on it before it executes.
                vConexion.Open();

                transaction = vConexion.BeginTransaction();
                vComando.Transaction = transaction;
                int intResult = vComando.ExecuteNonQuery();

                // Commit must come before Close, because closing a connection with a pending local
                // transaction rolls that transaction back.
                transaction.Commit();

                vConexion.Close();

                return intResult;
            }
            
            catch(Exception e)
            {
                // Rollback needs the connection still open, so it runs before Close.
                if (transaction != null) transaction.Rollback();
                vConexion.Close();
                
                // Matching is by substring of the exception message, so only messages that contain
                // the exact text "UNIQUE KEY" are mapped to 3.
                if (e.Message.Contains("UNIQUE KEY")) //Verifica si el error es por la restricción de la llave
                { 

                    return 3;
                }
                else
                {
                    // Rethrows with the original stack trace after the rollback and close above.
                    throw;
                }
               
            }
        }

        /// <summary>
        /// Follows the same flow as Adicionar against set_Actualizar_TRP_CONDUCTOR, with intId as
        /// the row to change and IdUsuarioModifica in place of IdUsuarioCrea. It returns the
        /// reported count, or 3 on a unique-key message.
        /// </summary>
        public int Actualizar(int intId)
        {
            BDAcceso vDatos = new BDAcceso();
            SqlConnection vConexion = vDatos.GetConnectionPVentas();
            SqlCommand vComando = new SqlCommand();
            vComando = new SqlCommand("set_Actualizar_TRP_CONDUCTOR", vConexion)
            {
                CommandType = CommandType.StoredProcedure
            };

            SqlTransaction transaction = null;
            try
            {
                // Here ID carries the row to update and is built with false as the last argument,
                // unlike the insert.
                vComando.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intId.ToString(), false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", SqlDbType.Int, 0, TipoIdentificacion1.ToString(), false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, Documento.ToString(), false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("APELLIDOS", SqlDbType.VarChar, 200, Apellidos, false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("NOMBRES", SqlDbType.VarChar, 200, Nombres, false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("LICENCIA", SqlDbType.Decimal, 0, Licencia.ToString(), false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("VIGENCIALICENCIA", SqlDbType.DateTime, 0, FechaVigenciaLicencia.ToShortDateString(), false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Bit, 1, this.Estado.ToString(), false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("CODPAI", SqlDbType.VarChar, 3, Pais, false));
                // The caller must set Ciudad; a Conductor filled by a loading constructor holds
                // its city code only in vCiudad.Codigo, so the Ciudad string sent here stays
                // unset.
                vComando.Parameters.Add(BDAcceso.getSqlParameter("CODCIU", SqlDbType.VarChar, 3, Ciudad, false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("CODUSUMODIFICA", SqlDbType.Int, 10, IdUsuarioModifica.ToString(), false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", SqlDbType.VarChar, 30, Telefono1, false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO2", SqlDbType.VarChar, 30, Telefono2, false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("ID_CATEGORIALICENCIA", SqlDbType.Int, 0, CategoriaLicencia.ToString(), false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("EMAIL", SqlDbType.VarChar, 256, Email, false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", SqlDbType.VarChar, 256, Direccion, false));
                vComando.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", SqlDbType.VarChar, 256, Celular, false));

                vConexion.Open();

                transaction = vConexion.BeginTransaction();
                vComando.Transaction = transaction;

                int intResult = vComando.ExecuteNonQuery();

                transaction.Commit();

                vConexion.Close();

                return intResult;
            }
            catch (Exception e)
            {
                if (transaction != null) transaction.Rollback();
                vConexion.Close();

                if (e.Message.Contains("UNIQUE KEY")) //Verifica si el error es por la restricción de la llave
                {

                    return 3;
                }
                else
                {
                    throw;
                }
            }
        }


        /// <summary>
        /// Runs get_Lista_TRP_CONDUCTOR with only the filters that are set, so calling it with 0, 0
        /// and "" sends no filter. Any error is rethrown unchanged.
        /// </summary>
        public static DataSet getListaConductor(int intId, decimal dblDocumento, string strNombre)
        {
            try
            {
                //consulta principal
                BDAcceso vDatos = new BDAcceso();
                SqlConnection vConexion = vDatos.GetConnectionPVentas();
                SqlCommand vComando = new SqlCommand("get_Lista_TRP_CONDUCTOR", vConexion);
                vComando.CommandType = CommandType.StoredProcedure;
                // intId and dblDocumento are added only when above zero; zero or negative values
                // send no parameter.
                if (intId > 0)
                    vComando.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intId.ToString(), false));
                if (dblDocumento > 0)
                    vComando.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, dblDocumento.ToString(), false));
                // A null strNombre is not equal to string.Empty, so it still adds a NOMBRE
                // parameter with a null value.
                if (strNombre != string.Empty)
                    vComando.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", SqlDbType.VarChar, 400, strNombre, false));
                // The USUARIOEXTERNO and ID_TERCERO session keys must both exist, since a missing
                // key throws on ToString, and USUARIOEXTERNO must parse as "True" or "False". When
                // it is true, the session's ID_TERCERO is sent as an extra parameter.
                if (Convert.ToBoolean(HttpContext.Current.Session["USUARIOEXTERNO"].ToString()))
                    vComando.Parameters.Add(BDAcceso.getSqlParameter("ID_TERCERO", SqlDbType.Int, 0, HttpContext.Current.Session["ID_TERCERO"].ToString(), false));

                SqlDataAdapter vAdaptador = new SqlDataAdapter(vComando);
                DataSet dsResultado = new DataSet();
                // Fill opens the closed connection for the call and closes it afterwards, so no
                // explicit Open is needed. The first result set lands in a table named
                // Lista_TRP_CONDUCTOR.
                vAdaptador.Fill(dsResultado, "Lista_TRP_CONDUCTOR");

                return dsResultado;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Creates an empty driver for callers that set properties and then call Adicionar or
        /// Actualizar; ExisteConductor stays 0.
        /// </summary>
        public Conductor()
        {

        }
        /// <summary>
        /// Loads a driver through get_TRP_TERCERO, filtered by third-party type and, when IdTercero
        /// is above zero, by ID, and copies only the first row of the first table.
        /// </summary>
        public Conductor(int intTipoTercero, int IdTercero)
        {
            try
            {
                BDAcceso vDatos = new BDAcceso();
                SqlConnection vConexion = vDatos.GetConnectionPVentas();
                SqlCommand vComando = new SqlCommand("get_TRP_TERCERO", vConexion);
                vComando.CommandType = CommandType.StoredProcedure;
                vComando.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOTERCERO", SqlDbType.SmallInt, 0, intTipoTercero.ToString(), false));
                if (IdTercero > 0)
                    vComando.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, IdTercero.ToString(), false));

                SqlDataAdapter vAdaptador = new SqlDataAdapter(vComando);
                DataSet dsResultado = new DataSet();
                vAdaptador.Fill(dsResultado, "get_TRP_TERCERO");

                if (dsResultado.Tables.Count > 0)
                {
                    if (dsResultado.Tables[0].Rows.Count > 0)
                    {
                        // Id comes from the argument, not the row. With IdTercero 0 no ID filter
                        // is sent, and the first returned row is loaded with Id 0.
                        Id = IdTercero;
                        // These four columns are converted without a check; a NULL reads as ""
                        // through DBNull.ToString, and the Convert call then throws
                        // FormatException.
                        Documento = Convert.ToDouble(dsResultado.Tables[0].Rows[0]["DOCUMENTO"].ToString());
                        Apellidos = dsResultado.Tables[0].Rows[0]["APELLIDOS"].ToString();
                        Nombres = dsResultado.Tables[0].Rows[0]["NOMBRES"].ToString();
                        dblLicencia = Convert.ToDecimal(dsResultado.Tables[0].Rows[0]["LICENCIA"].ToString());
                        dtFechaVigenciaLicencia = Convert.ToDateTime(dsResultado.Tables[0].Rows[0]["VIGENCIALICENCIA"].ToString());
                        TipoIdentificacion1 = Convert.ToInt32(dsResultado.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString());
                        // A NULL column comes back as DBNull, never as null, so the empty-string
                        // test is what skips it; the optional columns below use the same test and
                        // keep their previous values when skipped.
                        if (dsResultado.Tables[0].Rows[0]["CODPAI"] != null && dsResultado.Tables[0].Rows[0]["CODPAI"].ToString() != string.Empty)
                        {
                            Pais = dsResultado.Tables[0].Rows[0]["CODPAI"].ToString();
                        }
                        if (dsResultado.Tables[0].Rows[0]["ESTADOCONDUCTOR"] != null && dsResultado.Tables[0].Rows[0]["ESTADOCONDUCTOR"].ToString() != string.Empty)
                        {
                            // Converting through Int32 maps 0 to false and any other value, such
                            // as 1, to true.
                            Estado = Convert.ToBoolean(Convert.ToInt32(dsResultado.Tables[0].Rows[0]["ESTADOCONDUCTOR"]));
                        }
                        if (dsResultado.Tables[0].Rows[0]["CODCIU"] != null && dsResultado.Tables[0].Rows[0]["CODCIU"].ToString() != string.Empty)
                        {
                            // The city goes into a new vCiudad rather than the Ciudad string, and
                            // NOMCIU is copied without its own empty check.
                            vCiudad = new BraneTro.Clases.Administracion.Ciudad();
                            vCiudad.Nombre = dsResultado.Tables[0].Rows[0]["NOMCIU"].ToString();
                            vCiudad.Codigo = dsResultado.Tables[0].Rows[0]["CODCIU"].ToString();
                        }
                        if (dsResultado.Tables[0].Rows[0]["TELEFONO1"] != null && dsResultado.Tables[0].Rows[0]["TELEFONO1"].ToString() != string.Empty)
                        {
                            Telefono1 = dsResultado.Tables[0].Rows[0]["TELEFONO1"].ToString();
                        }
                        if (dsResultado.Tables[0].Rows[0]["TELEFONO2"] != null && dsResultado.Tables[0].Rows[0]["TELEFONO2"].ToString() != string.Empty)
                        {
                            Telefono2 = dsResultado.Tables[0].Rows[0]["TELEFONO2"].ToString();
                        }
                        if (dsResultado.Tables[0].Rows[0]["EMAIL"] != null && dsResultado.Tables[0].Rows[0]["EMAIL"].ToString() != string.Empty)
                        {
                            Email = dsResultado.Tables[0].Rows[0]["EMAIL"].ToString();
                        }
                        if (dsResultado.Tables[0].Rows[0]["DIRECCION"] != null && dsResultado.Tables[0].Rows[0]["DIRECCION"].ToString() != string.Empty)
                        {
                            Direccion = dsResultado.Tables[0].Rows[0]["DIRECCION"].ToString();
                        }
                        if (dsResultado.Tables[0].Rows[0]["ID_CATEGORIASLICENCIA"] != null && dsResultado.Tables[0].Rows[0]["ID_CATEGORIASLICENCIA"].ToString() != string.Empty)
                        {
                            CategoriaLicencia = Convert.ToInt32(dsResultado.Tables[0].Rows[0]["ID_CATEGORIASLICENCIA"].ToString());
                        }
                        if (dsResultado.Tables[0].Rows[0]["CELULAR"] != null && dsResultado.Tables[0].Rows[0]["CELULAR"].ToString() != string.Empty)
                        {
                            Celular = dsResultado.Tables[0].Rows[0]["CELULAR"].ToString();
                        }
                        // Reached only after a row was copied; with no tables or no rows every
                        // field keeps its default.
                        intExisteConductor = 1;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Loads the first driver that get_Lista_TRP_CONDUCTOR returns for the document. With
        /// dblDocumento 0 or less no filter is sent, and the first listed driver is loaded. It
        /// sends no session-based ID_TERCERO parameter.
        /// </summary>
        public Conductor(decimal dblDocumento)
        {
            try
            {
                BDAcceso vDatos = new BDAcceso();
                SqlConnection vConexion = vDatos.GetConnectionPVentas();
                SqlCommand vComando = new SqlCommand("get_Lista_TRP_CONDUCTOR", vConexion);
                vComando.CommandType = CommandType.StoredProcedure;
                if (dblDocumento > 0)
                    vComando.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, dblDocumento.ToString(), false));

                SqlDataAdapter vAdaptador = new SqlDataAdapter(vComando);
                DataSet dsResultado = new DataSet();
                vAdaptador.Fill(dsResultado, "Lista_TRP_CONDUCTOR");

                if (dsResultado.Tables.Count > 0)
                {
                    if (dsResultado.Tables[0].Rows.Count > 0)
                    {
                        // Unlike the type-and-id constructor, Id is read from the row's ID column.
                        Id = Convert.ToInt32(dsResultado.Tables[0].Rows[0]["ID"].ToString());
                        Documento = Convert.ToDouble(dsResultado.Tables[0].Rows[0]["DOCUMENTO"].ToString());
                        Apellidos = dsResultado.Tables[0].Rows[0]["APELLIDOS"].ToString();
                        Nombres = dsResultado.Tables[0].Rows[0]["NOMBRES"].ToString();
                        // As in the other loading constructor, a NULL license, date, document or
                        // identification type makes the conversion throw FormatException.
                        dblLicencia = Convert.ToDecimal(dsResultado.Tables[0].Rows[0]["LICENCIA"].ToString());
                        dtFechaVigenciaLicencia = Convert.ToDateTime(dsResultado.Tables[0].Rows[0]["VIGENCIALICENCIA"].ToString());
                        TipoIdentificacion1 = Convert.ToInt32(dsResultado.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString());
                        if (dsResultado.Tables[0].Rows[0]["CODPAI"] != null && dsResultado.Tables[0].Rows[0]["CODPAI"].ToString() != string.Empty)
                        {
                            Pais = dsResultado.Tables[0].Rows[0]["CODPAI"].ToString();
                        }
                        if (dsResultado.Tables[0].Rows[0]["ESTADOCONDUCTOR"] != null && dsResultado.Tables[0].Rows[0]["ESTADOCONDUCTOR"].ToString() != string.Empty)
                        {
                            Estado = Convert.ToBoolean(Convert.ToInt32(dsResultado.Tables[0].Rows[0]["ESTADOCONDUCTOR"]));
                        }
                        if (dsResultado.Tables[0].Rows[0]["CODCIU"] != null && dsResultado.Tables[0].Rows[0]["CODCIU"].ToString() != string.Empty)
                        {
                            vCiudad = new BraneTro.Clases.Administracion.Ciudad();
                            vCiudad.Nombre = dsResultado.Tables[0].Rows[0]["NOMCIU"].ToString();
                            vCiudad.Codigo = dsResultado.Tables[0].Rows[0]["CODCIU"].ToString();
                        }
                        if (dsResultado.Tables[0].Rows[0]["TELEFONO1"] != null && dsResultado.Tables[0].Rows[0]["TELEFONO1"].ToString() != string.Empty)
                        {
                            Telefono1 = dsResultado.Tables[0].Rows[0]["TELEFONO1"].ToString();
                        }
                        if (dsResultado.Tables[0].Rows[0]["TELEFONO2"] != null && dsResultado.Tables[0].Rows[0]["TELEFONO2"].ToString() != string.Empty)
                        {
                            Telefono2 = dsResultado.Tables[0].Rows[0]["TELEFONO2"].ToString();
                        }
                        if (dsResultado.Tables[0].Rows[0]["EMAIL"] != null && dsResultado.Tables[0].Rows[0]["EMAIL"].ToString() != string.Empty)
                        {
                            Email = dsResultado.Tables[0].Rows[0]["EMAIL"].ToString();
                        }
                        if (dsResultado.Tables[0].Rows[0]["DIRECCION"] != null && dsResultado.Tables[0].Rows[0]["DIRECCION"].ToString() != string.Empty)
                        {
                            Direccion = dsResultado.Tables[0].Rows[0]["DIRECCION"].ToString();
                        }
                        if (dsResultado.Tables[0].Rows[0]["ID_CATEGORIASLICENCIA"] != null && dsResultado.Tables[0].Rows[0]["ID_CATEGORIASLICENCIA"].ToString() != string.Empty)
                        {
                            CategoriaLicencia = Convert.ToInt32(dsResultado.Tables[0].Rows[0]["ID_CATEGORIASLICENCIA"].ToString());
                        }
                        if (dsResultado.Tables[0].Rows[0]["CELULAR"] != null && dsResultado.Tables[0].Rows[0]["CELULAR"].ToString() != string.Empty)
                        {
                            Celular = dsResultado.Tables[0].Rows[0]["CELULAR"].ToString();
                        }
                        intExisteConductor = 1;
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }

        }

        #region getConductorLicenciaVencida
        /// <summary>
        /// Metodo que determina la vigencia de licencia de conduccion
        /// </summary>
        /// <param name="intId">identificador del conductor</param>
        public static bool getConductorLicenciaVencida(int intId)
        {
            // Reads the first row of get_Lista_TRP_CONDUCTOR; with intId 0 or less no ID parameter
            // is sent, so the first listed driver is checked. It returns false when no table or no
            // row comes back.
            try
            {               
                BDAcceso vDatos = new BDAcceso();
                SqlConnection vConexion = vDatos.GetConnectionPVentas();
                SqlCommand vComando = new SqlCommand("get_Lista_TRP_CONDUCTOR", vConexion);
                vComando.CommandType = CommandType.StoredProcedure;
                if (intId > 0)
                    vComando.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intId.ToString(), false));

                SqlDataAdapter vAdaptador = new SqlDataAdapter(vComando);
                DataSet dsResultado = new DataSet();
                vAdaptador.Fill(dsResultado, "Lista_TRP_CONDUCTOR");

                if (dsResultado.Tables.Count > 0)
                {
                    if (dsResultado.Tables[0].Rows.Count > 0)
                    {
                        // Parsed from the column text; a NULL value yields "" and
                        // Convert.ToDateTime throws FormatException.
                        DateTime vLicenciaConduccion = Convert.ToDateTime(dsResultado.Tables[0].Rows[0]["VIGENCIALICENCIA"].ToString());
                        // Both session values are written for every row found, before the
                        // comparison and whatever its result, and they replace earlier values.
                        HttpContext.Current.Session["FechaMaximaFUEC"] = vLicenciaConduccion;
                        HttpContext.Current.Session["DocumentoVencido"] = "la Licencia de conducción";

                        // The comparison is strict against the current local time, including the
                        // hour. A validity date stored at 00:00 today is already earlier than Now
                        // after midnight, so the license counts as expired on that same day.
                        if(vLicenciaConduccion < DateTime.Now){
                                                                
                            return true;// licencia vencida
                        }

                        return false; // la licencia no esta vencida
                    }
                }
                //Retorna falso en caso de no encontrar resultados
                return false;

                
            }
            catch (Exception)
            {

                throw;
            }
        }
        #endregion

        #region setIdentificationIDConductor
        /// <summary>
        /// Runs set_IDENTIFICATIONIDCONDUCTOR for the given user code and returns every result set
        /// it yields. The first table is named DATOSIDENTIFICATIONID, and any further tables get
        /// numbered variants of that name from Fill.
        /// </summary>
        public static DataSet setIdentificationIDConductor(int idCodusu)
        {
            try
            {
                BDAcceso vDatos = new BDAcceso();
                SqlConnection vConexion = vDatos.GetConnectionPVentas();
                SqlCommand vComando = new SqlCommand("set_IDENTIFICATIONIDCONDUCTOR", vConexion);
                vComando.CommandType = CommandType.StoredProcedure;
                vComando.Parameters.Add(BDAcceso.getSqlParameter("CODUSU", SqlDbType.Int, 10, idCodusu.ToString(), false));

                SqlDataAdapter vAdaptador = new SqlDataAdapter(vComando);
                DataSet dsResultado = new DataSet();
                vAdaptador.Fill(dsResultado, "DATOSIDENTIFICATIONID");

                return dsResultado;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion


    }
}
