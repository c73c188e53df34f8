/*
 * Holds the fields of one bulletin record and of the section it belongs to, and moves them to and
 * from the database through stored procedures on the connection that BDAcceso.GetConnectionPVentas
 * returns. The constructors fill the fields by reading the first row a procedure returns. The
 * instance write methods send the current field values, so callers set properties first and then
 * call an insert, update or delete. The static methods take their keys as arguments and return raw
 * DataSets or write office links, without touching any instance state. Each call opens its own
 * connection and closes it before returning.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace BraneTro.Clases.Administracion
{
    public class Boletines
    {
        #region Variables

        #region Parámetros

        /// <summary>
        /// Row key for the update and delete methods; it stays 0 until a constructor or the
        /// CodigoBoletin setter gives it a value.
        /// </summary>
        private int intGEN_BOL_CODIGO_g = 0;
        /// <summary>
        /// Backed by strImgBoletin, declared further down; only the single-code constructor loads
        /// it, so the other constructors leave it as "".
        /// </summary>
        public string ImgBoletin { get { return strImgBoletin; } set { strImgBoletin = value; } }
        public int CodigoBoletin { get { return intGEN_BOL_CODIGO_g; } set { intGEN_BOL_CODIGO_g = value; } }
        /// <summary>
        /// Shared by both record kinds: bulletin writes send it as the owning section, and section
        /// writes send it as the section's own key.
        /// </summary>
        private int intGEN_SEC_CODIGO_g = 0;
        public int CodigoSeccion { get { return intGEN_SEC_CODIGO_g; } set { intGEN_SEC_CODIGO_g = value; } }
        private string strGEN_BOL_TITULO_g = "";
        public string Titulo { get { return strGEN_BOL_TITULO_g; } set { strGEN_BOL_TITULO_g = value; } }
        private string strGEN_BOL_CONTENIDO_g = "";
        public string Contenido { get { return strGEN_BOL_CONTENIDO_g; } set { strGEN_BOL_CONTENIDO_g = value; } }
        /// <summary>
        /// Unset dates stay at DateTime.MinValue, which lies below the SQL datetime range, so the
        /// insert and update methods need FechaInicio and FechaFin set before they send them.
        /// </summary>
        private DateTime datGEN_BOL_FECHA_CREACION_g;
        public DateTime FechaCreacion { get { return datGEN_BOL_FECHA_CREACION_g; } set { datGEN_BOL_FECHA_CREACION_g = value; } }
        private DateTime datGEN_BOL_FECHA_INICIO_g;
        public DateTime FechaInicio { get { return datGEN_BOL_FECHA_INICIO_g; } set { datGEN_BOL_FECHA_INICIO_g = value; } }
        private DateTime datGEN_BOL_FECHA_FINAL_g;
        public DateTime FechaFin { get { return datGEN_BOL_FECHA_FINAL_g; } set { datGEN_BOL_FECHA_FINAL_g = value; } }
        private string strGEN_BOL_ARCHIVO_g = "";
        public string Archivo { get { return strGEN_BOL_ARCHIVO_g; } set { strGEN_BOL_ARCHIVO_g = value; } }
        private string strGEN_SECC_NOMBRE_g = "";
        public string SeccionNombre { get { return strGEN_SECC_NOMBRE_g; } set { strGEN_SECC_NOMBRE_g = value; } }
        private string strImgBoletin = "";
        /// <summary>
        /// Sent as SmallInt, so it must fit in a 16-bit range; the constructors read it back as
        /// either Int16 or Int32 depending on which procedure supplies it.
        /// </summary>
        private int intGEN_SECC_PRIORIDAD_g = 0;
        public int Prioridad { get { return intGEN_SECC_PRIORIDAD_g; } set { intGEN_SECC_PRIORIDAD_g = value; } }

        #endregion

        #endregion

        #region Constructores

        /// <summary>
        /// Leaves every field at its default, for building a new record through the properties
        /// before calling InsertarBoletines or InsertarSeccionBoletin.
        /// </summary>
        public Boletines()
        {

        }

        /// <summary>
        /// Loads one bulletin by its code; if the procedure returns no row, nothing is assigned and
        /// CodigoBoletin stays 0, which lets a caller tell that no record was found.
        /// </summary>
        public Boletines(int intGEN_BOL_CODIGO_p)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objSQLConexion = objConexion.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_GETBOLETINESID", objSQLConexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter objParameter = new SqlParameter("@GEN_BOL_CODIGO", SqlDbType.Int);
            objParameter.Value = intGEN_BOL_CODIGO_p;
            objCommand.Parameters.Add(objParameter);

            // The connection is opened only after the command and its parameter are fully built,
            // so a failure while building them never leaves a connection open.
            objSQLConexion.Open();
            SqlDataReader dtrDatos = objCommand.ExecuteReader();
            // Only the first row is read; any further rows are ignored.
            if (dtrDatos.Read())
            {
                // The code is copied from the argument rather than from the row, and only once a
                // row exists, which keeps 0 as the not-found marker.
                intGEN_BOL_CODIGO_g = intGEN_BOL_CODIGO_p;
                // The typed getters do no conversion: a NULL throws SqlNullValueException and a
                // column of a different SQL type throws InvalidCastException, so every column read
                // here must be non-null and of the matching type.
                intGEN_SEC_CODIGO_g = dtrDatos.GetInt32(dtrDatos.GetOrdinal("GEN_SEC_CODIGO"));
                strGEN_BOL_TITULO_g = dtrDatos.GetString(dtrDatos.GetOrdinal("GEN_BOL_TITULO"));
                strGEN_BOL_CONTENIDO_g = dtrDatos.GetString(dtrDatos.GetOrdinal("GEN_BOL_CONTENIDO"));
                datGEN_BOL_FECHA_CREACION_g = dtrDatos.GetDateTime(dtrDatos.GetOrdinal("GEN_BOL_FECHA_CREACION"));
                datGEN_BOL_FECHA_INICIO_g = dtrDatos.GetDateTime(dtrDatos.GetOrdinal("GEN_BOL_FECHA_INICIO"));
                datGEN_BOL_FECHA_FINAL_g = dtrDatos.GetDateTime(dtrDatos.GetOrdinal("GEN_BOL_FECHA_FINAL"));
                strGEN_BOL_ARCHIVO_g = dtrDatos.GetString(dtrDatos.GetOrdinal("GEN_BOL_ARCHIVO"));
                strGEN_SECC_NOMBRE_g = dtrDatos.GetString(dtrDatos.GetOrdinal("GEN_SECC_NOMBRE"));
                // GetInt16 requires a smallint column; the short value is widened to int when it
                // is stored in the field.
                intGEN_SECC_PRIORIDAD_g = dtrDatos.GetInt16(dtrDatos.GetOrdinal("GEN_SECC_PRIORIDAD"));
                // Goes through the property setter, which writes strImgBoletin directly, so it has
                // the same effect as the field assignments above.
                ImgBoletin = dtrDatos.GetString(dtrDatos.GetOrdinal("IMGBOLETIN"));


            }
            // The reader is closed before the connection because the connection cannot run or
            // close cleanly while a reader is still open on it.
            dtrDatos.Close();
            objSQLConexion.Close();
        }

        /// <summary>
        /// Loads the first bulletin that the procedure returns for a section and office pair, and
        /// takes the bulletin code from the row itself.
        /// </summary>
        public Boletines(int intGEN_SEC_CODIGO_p, string strCodofi_p)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objSQLConexion = objConexion.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_GETBOLETINESSECCIONOFICINA", objSQLConexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter objParameter = new SqlParameter("@GEN_SEC_CODIGO", SqlDbType.Int);
            objParameter.Value = intGEN_SEC_CODIGO_p;
            objCommand.Parameters.Add(objParameter);

            // With Size 6, a longer office code is cut to its first six characters before it is
            // sent, so "ABCDEFGH" is matched as "ABCDEF".
            SqlParameter objParameter1 = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParameter1.Value = strCodofi_p;
            objCommand.Parameters.Add(objParameter1);

            objSQLConexion.Open();
            SqlDataReader dtrDatos = objCommand.ExecuteReader();
            // When no row comes back, every field keeps its default, including CodigoBoletin at 0;
            // ImgBoletin is never read on this path.
            if (dtrDatos.Read())
            {
                // Unlike the single-code constructor, the code comes from the row, so the object
                // identifies whichever bulletin the procedure listed first.
                intGEN_BOL_CODIGO_g = dtrDatos.GetInt32(dtrDatos.GetOrdinal("GEN_BOL_CODIGO"));
                intGEN_SEC_CODIGO_g = dtrDatos.GetInt32(dtrDatos.GetOrdinal("GEN_SEC_CODIGO"));
                strGEN_BOL_TITULO_g = dtrDatos.GetString(dtrDatos.GetOrdinal("GEN_BOL_TITULO"));
                strGEN_BOL_CONTENIDO_g = dtrDatos.GetString(dtrDatos.GetOrdinal("GEN_BOL_CONTENIDO"));
                datGEN_BOL_FECHA_CREACION_g = dtrDatos.GetDateTime(dtrDatos.GetOrdinal("GEN_BOL_FECHA_CREACION"));
                datGEN_BOL_FECHA_INICIO_g = dtrDatos.GetDateTime(dtrDatos.GetOrdinal("GEN_BOL_FECHA_INICIO"));
                datGEN_BOL_FECHA_FINAL_g = dtrDatos.GetDateTime(dtrDatos.GetOrdinal("GEN_BOL_FECHA_FINAL"));
                strGEN_BOL_ARCHIVO_g = dtrDatos.GetString(dtrDatos.GetOrdinal("GEN_BOL_ARCHIVO"));
                strGEN_SECC_NOMBRE_g = dtrDatos.GetString(dtrDatos.GetOrdinal("GEN_SECC_NOMBRE"));
                intGEN_SECC_PRIORIDAD_g = dtrDatos.GetInt16(dtrDatos.GetOrdinal("GEN_SECC_PRIORIDAD"));
            }
            dtrDatos.Close();
            objSQLConexion.Close();
        }

        /// <summary>
        /// Loads only the section fields (code, name and priority) and leaves the bulletin fields
        /// at their defaults.
        /// </summary>
        public Boletines(int intGEN_SEC_CODIGO_p, int opcion)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objSQLConexion = objConexion.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_GETSECCIONES_BOLETINESID", objSQLConexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter objParameter = new SqlParameter("@GEN_SECC_CODIGO", SqlDbType.Int);
            objParameter.Value = intGEN_SEC_CODIGO_p;
            objCommand.Parameters.Add(objParameter);

            objSQLConexion.Open();
            SqlDataReader dtrDatos = objCommand.ExecuteReader();
            if (dtrDatos.Read())
            {
                // The section code is copied from the argument only once a row exists, so a
                // missing section leaves CodigoSeccion at 0.
                intGEN_SEC_CODIGO_g = intGEN_SEC_CODIGO_p;
                strGEN_SECC_NOMBRE_g = dtrDatos.GetString(dtrDatos.GetOrdinal("GEN_SECC_NOMBRE"));
                // Here the priority column is read with GetInt32, so this procedure must return it
                // as int, while the bulletin procedures must return it as smallint.
                intGEN_SECC_PRIORIDAD_g = dtrDatos.GetInt32(dtrDatos.GetOrdinal("GEN_SECC_PRIORIDAD"));
            }
            dtrDatos.Close();
            objSQLConexion.Close();
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Rewrites an existing bulletin, identified by CodigoBoletin, with the current section,
        /// title, content, dates and file; the creation date and ImgBoletin are not sent. It
        /// returns "" when the call succeeds, and any failure comes back as an exception.
        /// </summary>
        public string ActualizarBoletin()
        {
            // Only a start strictly later than the end is rejected, so a one-day window with start
            // equal to end passes. The check runs before any connection is created, so a rejected
            // call does no database work.
            if (datGEN_BOL_FECHA_INICIO_g > datGEN_BOL_FECHA_FINAL_g)
                throw new Exception("La fecha inicial no puede ser superior a la fecha final");

            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objSQLConexion = objConexion.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_ACTUALIZABOLETINES", objSQLConexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter objParameter = new SqlParameter("@GEN_BOL_CODIGO", SqlDbType.Int);
            objParameter.Value = intGEN_BOL_CODIGO_g;
            objCommand.Parameters.Add(objParameter);
            objParameter = new SqlParameter("@GEN_SEC_CODIGO", SqlDbType.Int);
            objParameter.Value = intGEN_SEC_CODIGO_g;
            objCommand.Parameters.Add(objParameter);
            // Strings longer than the declared Size (255 for the title, 2000 for the content, 150
            // for the file) are cut to that length when sent instead of raising an error.
            objParameter = new SqlParameter("@GEN_BOL_TITULO", SqlDbType.VarChar, 255);
            objParameter.Value = strGEN_BOL_TITULO_g;
            objCommand.Parameters.Add(objParameter);
            objParameter = new SqlParameter("@GEN_BOL_CONTENIDO", SqlDbType.VarChar, 2000);
            objParameter.Value = strGEN_BOL_CONTENIDO_g;
            objCommand.Parameters.Add(objParameter);
            objParameter = new SqlParameter("@GEN_BOL_FECHA_INICIO", SqlDbType.DateTime);
            objParameter.Value = datGEN_BOL_FECHA_INICIO_g;
            objCommand.Parameters.Add(objParameter);
            objParameter = new SqlParameter("@GEN_BOL_FECHA_FINAL", SqlDbType.DateTime);
            objParameter.Value = datGEN_BOL_FECHA_FINAL_g;
            objCommand.Parameters.Add(objParameter);
            objParameter = new SqlParameter("@GEN_BOL_ARCHIVO", SqlDbType.VarChar, 150);
            objParameter.Value = strGEN_BOL_ARCHIVO_g;
            objCommand.Parameters.Add(objParameter);
            objSQLConexion.Open();
            // The affected-row count is discarded, so an update whose code matches no row still
            // returns "".
            objCommand.ExecuteNonQuery();
            objSQLConexion.Close();
            return "";
        }

        /// <summary>
        /// Writes the section name and priority for the section keyed by CodigoSeccion; a caller
        /// usually builds the object with the section constructor or sets the three properties
        /// first.
        /// </summary>
        public string ActualizarSeccionBoletin()
        {
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objSQLConexion = objConexion.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_ACTUALIZARSECCIONES_BOLETINES", objSQLConexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter objParameter = new SqlParameter("@GEN_SECC_CODIGO", SqlDbType.Int);
            objParameter.Value = intGEN_SEC_CODIGO_g;
            objCommand.Parameters.Add(objParameter);
            // A name longer than 50 characters is cut to 50 when sent.
            objParameter = new SqlParameter("@GEN_SECC_NOMBRE", SqlDbType.VarChar, 50);
            objParameter.Value = strGEN_SECC_NOMBRE_g;
            objCommand.Parameters.Add(objParameter);
            // Prioridad goes out as SmallInt, so a value outside the 16-bit range fails when the
            // parameter value is converted, before the procedure runs.
            objParameter = new SqlParameter("@GEN_SECC_PRIORIDAD", SqlDbType.SmallInt);
            objParameter.Value = intGEN_SECC_PRIORIDAD_g;
            objCommand.Parameters.Add(objParameter);
            objSQLConexion.Open();
            objCommand.ExecuteNonQuery();
            objSQLConexion.Close();
            return "";
        }

        /// <summary>
        /// Creates a bulletin from the current fields using the same date rule as the update. No
        /// code is sent and none is read back, so CodigoBoletin on this object keeps its previous
        /// value after the insert.
        /// </summary>
        public string InsertarBoletines()
        {
            // For example, a start one day after the end throws here, and the procedure is never
            // called.
            if (datGEN_BOL_FECHA_INICIO_g > datGEN_BOL_FECHA_FINAL_g)
                throw new Exception("La fecha inicial no puede ser superior a la fecha final");

            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objSQLConexion = objConexion.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_INSERTARBOLETINES", objSQLConexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter objParameter = new SqlParameter("@GEN_SEC_CODIGO", SqlDbType.Int);
            objParameter.Value = intGEN_SEC_CODIGO_g;
            objCommand.Parameters.Add(objParameter);
            objParameter = new SqlParameter("@GEN_BOL_TITULO", SqlDbType.VarChar, 255);
            objParameter.Value = strGEN_BOL_TITULO_g;
            objCommand.Parameters.Add(objParameter);
            objParameter = new SqlParameter("@GEN_BOL_CONTENIDO", SqlDbType.VarChar, 2000);
            objParameter.Value = strGEN_BOL_CONTENIDO_g;
            objCommand.Parameters.Add(objParameter);
            objParameter = new SqlParameter("@GEN_BOL_FECHA_INICIO", SqlDbType.DateTime);
            objParameter.Value = datGEN_BOL_FECHA_INICIO_g;
            objCommand.Parameters.Add(objParameter);
            objParameter = new SqlParameter("@GEN_BOL_FECHA_FINAL", SqlDbType.DateTime);
            objParameter.Value = datGEN_BOL_FECHA_FINAL_g;
            objCommand.Parameters.Add(objParameter);
            objParameter = new SqlParameter("@GEN_BOL_ARCHIVO", SqlDbType.VarChar, 150);
            objParameter.Value = strGEN_BOL_ARCHIVO_g;
            objCommand.Parameters.Add(objParameter);
            objSQLConexion.Open();
            objCommand.ExecuteNonQuery();
            objSQLConexion.Close();
            return "";
        }

        /// <summary>
        /// Links an office to a bulletin through a procedure; it needs no instance state, so it can
        /// be called directly with a code taken from a listing.
        /// </summary>
        public static void InsertarBoletinesOficina(string strCODOFI_p, int intBOL_CODIGO_p)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objSQLConexion = objConexion.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_SETBOLETIN_OFICINAS", objSQLConexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter objParameter = new SqlParameter("@BOL_CODIGO", SqlDbType.Int);
            objParameter.Value = intBOL_CODIGO_p;
            objCommand.Parameters.Add(objParameter);
            // The office code is declared with Size 66 here, while the read methods declare it
            // with Size 6.
            objParameter = new SqlParameter("@CODOFI", SqlDbType.VarChar, 66);
            objParameter.Value = strCODOFI_p;
            objCommand.Parameters.Add(objParameter);
            objSQLConexion.Open();
            objCommand.ExecuteNonQuery();
            objSQLConexion.Close();
        }

        /// <summary>
        /// Removes the office link for the same code pair that InsertarBoletinesOficina takes.
        /// </summary>
        public static void EliminarBoletinesOficina(string strCODOFI_p, int intBOL_CODIGO_p)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objSQLConexion = objConexion.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_ELIMINARBOLETIN_OFICINAS", objSQLConexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter objParameter = new SqlParameter("@BOL_CODIGO", SqlDbType.Int);
            objParameter.Value = intBOL_CODIGO_p;
            objCommand.Parameters.Add(objParameter);
            objParameter = new SqlParameter("@CODOFI", SqlDbType.VarChar, 66);
            objParameter.Value = strCODOFI_p;
            objCommand.Parameters.Add(objParameter);
            objSQLConexion.Open();
            objCommand.ExecuteNonQuery();
            objSQLConexion.Close();
        }

        /// <summary>
        /// Creates a section from the name and priority alone; any key is left to the procedure,
        /// and CodigoSeccion is not updated.
        /// </summary>
        public string InsertarSeccionBoletin()
        {
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objSQLConexion = objConexion.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_INSERTARSECCIONES_BOLETINES", objSQLConexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter objParameter = new SqlParameter("@GEN_SECC_NOMBRE", SqlDbType.VarChar, 50);
            objParameter.Value = strGEN_SECC_NOMBRE_g;
            objCommand.Parameters.Add(objParameter);
            objParameter = new SqlParameter("@GEN_SECC_PRIORIDAD", SqlDbType.SmallInt);
            objParameter.Value = intGEN_SECC_PRIORIDAD_g;
            objCommand.Parameters.Add(objParameter);
            objSQLConexion.Open();
            objCommand.ExecuteNonQuery();
            objSQLConexion.Close();
            return "";
        }

        /// <summary>
        /// Deletes the bulletin whose code is in CodigoBoletin, so the object must be loaded or
        /// have the property set first; with the default 0 the procedure receives 0.
        /// </summary>
        public string EliminarBoletin()
        {
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objSQLConexion = objConexion.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_ELIMINARBOLETINES", objSQLConexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter objParameter = new SqlParameter("@GEN_BOL_CODIGO", SqlDbType.Int);
            objParameter.Value = intGEN_BOL_CODIGO_g;
            objCommand.Parameters.Add(objParameter);
            objSQLConexion.Open();
            objCommand.ExecuteNonQuery();
            objSQLConexion.Close();
            return "";
        }

        /// <summary>
        /// Deletes the section keyed by CodigoSeccion; which dependent rows are affected is up to
        /// the procedure.
        /// </summary>
        public string EliminarSeccionBoletin()
        {
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objSQLConexion = objConexion.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_ELIMINARSECCIONES_BOLETINES", objSQLConexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter objParameter = new SqlParameter("@GEN_SECC_CODIGO", SqlDbType.Int);
            objParameter.Value = intGEN_SEC_CODIGO_g;
            objCommand.Parameters.Add(objParameter);
            objSQLConexion.Open();
            objCommand.ExecuteNonQuery();
            objSQLConexion.Close();
            return "";
        }

        /// <summary>
        /// Returns every bulletin row the procedure lists for an office, wrapped in a DataSet.
        /// </summary>
        public static DataSet TraerListadoBoletinesOficina(string strCodofi_p)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objSQLConexion = objConexion.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_GETBOLETINESOFICINA", objSQLConexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter objParameter = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParameter.Value = strCodofi_p;
            objCommand.Parameters.Add(objParameter);
            // Because the connection is already open when Fill runs, Fill leaves it open, which is
            // why it is closed explicitly after Fill.
            objSQLConexion.Open();
            SqlDataAdapter dadDatos = new SqlDataAdapter(objCommand);
            DataSet dtsDatos = new DataSet();
            // Callers find the rows under the table name "GEN_BOLETINES"; when the procedure
            // returns several result sets, the later ones are added as "GEN_BOLETINES1",
            // "GEN_BOLETINES2" and so on.
            dadDatos.Fill(dtsDatos, "GEN_BOLETINES");
            objSQLConexion.Close();
            return dtsDatos;
        }

        /// <summary>
        /// Lists the bulletins of one section into a table named "GEN_BOLETINES", opening and
        /// closing the connection the same way as the office listing.
        /// </summary>
        public static DataSet TraerListadoBoletinesSeccion(int intGEN_SEC_CODIGO_p)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objSQLConexion = objConexion.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_GETBOLETINESSECCION", objSQLConexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter objParameter = new SqlParameter("@GEN_SEC_CODIGO", SqlDbType.Int);
            objParameter.Value = intGEN_SEC_CODIGO_p;
            objCommand.Parameters.Add(objParameter);
            objSQLConexion.Open();
            SqlDataAdapter dadDatos = new SqlDataAdapter(objCommand);
            DataSet dtsDatos = new DataSet();
            dadDatos.Fill(dtsDatos, "GEN_BOLETINES");
            objSQLConexion.Close();
            return dtsDatos;
        }

        /// <summary>
        /// Lists the sections with no parameters; the rows land in a table named
        /// "GEN_SECCIONES_BOLETINES", not "GEN_BOLETINES".
        /// </summary>
        public static DataSet TraerListadoSecciones()
        {
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objSQLConexion = objConexion.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_GETSECCIONES_BOLETINES", objSQLConexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            objSQLConexion.Open();
            SqlDataAdapter dadDatos = new SqlDataAdapter(objCommand);
            DataSet dtsDatos = new DataSet();
            dadDatos.Fill(dtsDatos, "GEN_SECCIONES_BOLETINES");
            objSQLConexion.Close();
            return dtsDatos;
        }

        /// <summary>
        /// Lists the office rows linked to one bulletin; the table is still named "GEN_BOLETINES"
        /// even though it holds office links.
        /// </summary>
        public static DataSet TraerListadoOficinasBoletin(int intBOL_CODIGO_p)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objSQLConexion = objConexion.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_GETBOLETIN_OFICINAS", objSQLConexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter objParameter = new SqlParameter("@BOL_CODIGO", SqlDbType.Int);
            objParameter.Value = intBOL_CODIGO_p;
            objCommand.Parameters.Add(objParameter);
            objSQLConexion.Open();
            SqlDataAdapter dadDatos = new SqlDataAdapter(objCommand);
            DataSet dtsDatos = new DataSet();
            dadDatos.Fill(dtsDatos, "GEN_BOLETINES");
            objSQLConexion.Close();
            return dtsDatos;
        }

        /// <summary>
        /// Calls the same procedure as the single-code constructor but returns the raw rows, so
        /// NULL columns come back as DBNull.Value instead of throwing, and an unknown code yields
        /// an empty table instead of a zero code.
        /// </summary>
        public static DataSet TraerBoletinID(int intBOL_CODIGO_p)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objSQLConexion = objConexion.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_GETBOLETINESID", objSQLConexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter objParameter = new SqlParameter("@GEN_BOL_CODIGO", SqlDbType.Int);
            objParameter.Value = intBOL_CODIGO_p;
            objCommand.Parameters.Add(objParameter);
            objSQLConexion.Open();
            SqlDataAdapter dadDatos = new SqlDataAdapter(objCommand);
            DataSet dtsDatos = new DataSet();
            dadDatos.Fill(dtsDatos, "GEN_BOLETINES");
            objSQLConexion.Close();
            return dtsDatos;
        }

        #endregion

    }
}
