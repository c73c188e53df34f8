/*
 * Reads and writes bulletins, their sections and their links to offices through stored procedures,
 * each run on a connection from BDAcceso.GetConnectionPVentas. An instance holds one bulletin or
 * section: the loading constructors fill its fields from the first row a procedure returns, and
 * the instance methods send those fields back as parameters to insert, update or delete. Static
 * methods manage bulletin-to-office links and return lists as DataSets. Every method and loading
 * constructor opens its own connection, runs one procedure and closes it, so calls share no state
 * beyond the instance fields.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using System.Web;

namespace BRIDEVEL.Clases.Administracion
{
    public class Boletines
    {
        /// <summary>
        /// Bulletin key; the update and delete methods read it, so it must be set or loaded before
        /// calling them, and it stays 0 on a default instance.
        /// </summary>
        private int intGEN_BOL_CODIGO_g = 0;
        /// <summary>
        /// Section key; bulletin methods send it as the bulletin's section, while section methods
        /// send it as the section's own key.
        /// </summary>
        private int intGEN_SEC_CODIGO_g = 0;
        private string strGEN_BOL_TITULO_g = "";
        private string strGEN_BOL_CONTENIDO_g = "";
        /// <summary>
        /// Creation date is only ever filled by the loading constructors; neither insert nor update
        /// sends it.
        /// </summary>
        private DateTime datGEN_BOL_FECHA_CREACION_g;
        /// <summary>
        /// Start and end dates stay at DateTime.MinValue until set or loaded; both write methods
        /// reject a start later than the end.
        /// </summary>
        private DateTime datGEN_BOL_FECHA_INICIO_g;
        private DateTime datGEN_BOL_FECHA_FINAL_g;
        private string strGEN_BOL_ARCHIVO_g = "";
        /// <summary>
        /// Section name and priority are filled together with the bulletin by the first two
        /// constructors, or alone by the section constructor.
        /// </summary>
        private string strGEN_SECC_NOMBRE_g = "";
        private int intGEN_SECC_PRIORIDAD_g = 0;

        public int CodigoBoletin
        {
            get { return intGEN_BOL_CODIGO_g; }
            set { intGEN_BOL_CODIGO_g = value; }
        }

        public int CodigoSeccion
        {
            get { return intGEN_SEC_CODIGO_g; }
            set { intGEN_SEC_CODIGO_g = value; }
        }

        public string Titulo
        {
            get { return strGEN_BOL_TITULO_g; }
            set { strGEN_BOL_TITULO_g = value; }
        }

        public string Contenido
        {
            get { return strGEN_BOL_CONTENIDO_g; }
            set { strGEN_BOL_CONTENIDO_g = value; }
        }

        public DateTime FechaCreacion
        {
            get { return datGEN_BOL_FECHA_CREACION_g; }
            set { datGEN_BOL_FECHA_CREACION_g = value; }
        }

        public DateTime FechaInicio
        {
            get { return datGEN_BOL_FECHA_INICIO_g; }
            set { datGEN_BOL_FECHA_INICIO_g = value; }
        }

        public DateTime FechaFin
        {
            get { return datGEN_BOL_FECHA_FINAL_g; }
            set { datGEN_BOL_FECHA_FINAL_g = value; }
        }

        public string Archivo
        {
            get { return strGEN_BOL_ARCHIVO_g; }
            set { strGEN_BOL_ARCHIVO_g = value; }
        }

        public string SeccionNombre
        {
            get { return strGEN_SECC_NOMBRE_g; }
            set { strGEN_SECC_NOMBRE_g = value; }
        }

        public int Prioridad
        {
            get { return intGEN_SECC_PRIORIDAD_g; }
            set { intGEN_SECC_PRIORIDAD_g = value; }
        }

        /// <summary>
        /// Leaves every field at its default; used to build a bulletin or section that the Insertar
        /// methods will then send.
        /// </summary>
        public Boletines()
        { }

        /// <summary>
        /// Loads one bulletin by key with GEN_GETBOLETINESID; if no row comes back, every field
        /// keeps its default, including the key.
        /// </summary>
        public Boletines(int intGEN_BOL_CODIGO_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConn = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComm = new SqlCommand("GEN_GETBOLETINESID", objConn);
            objComm.CommandType = CommandType.StoredProcedure;
            SqlParameter objparam = new SqlParameter("@GEN_BOL_CODIGO", SqlDbType.Int);
            objparam.Value = intGEN_BOL_CODIGO_p;
            objComm.Parameters.Add(objparam);
            objConn.Open();
            SqlDataReader dr = objComm.ExecuteReader();
            // Only the first row is read, and a NULL in any column read below makes the matching
            // Get call throw.
            if (dr.Read())
            {
                // The key is copied from the argument, not from the row, so the procedure need not
                // return it.
                intGEN_BOL_CODIGO_g = intGEN_BOL_CODIGO_p;
                intGEN_SEC_CODIGO_g = dr.GetInt32(dr.GetOrdinal("GEN_SEC_CODIGO"));
                strGEN_BOL_TITULO_g = dr.GetString(dr.GetOrdinal("GEN_BOL_TITULO"));
                strGEN_BOL_CONTENIDO_g = dr.GetString(dr.GetOrdinal("GEN_BOL_CONTENIDO"));
                datGEN_BOL_FECHA_CREACION_g = dr.GetDateTime(dr.GetOrdinal("GEN_BOL_FECHA_CREACION"));
                datGEN_BOL_FECHA_INICIO_g = dr.GetDateTime(dr.GetOrdinal("GEN_BOL_FECHA_INICIO"));
                datGEN_BOL_FECHA_FINAL_g = dr.GetDateTime(dr.GetOrdinal("GEN_BOL_FECHA_FINAL"));
                strGEN_BOL_ARCHIVO_g = dr.GetString(dr.GetOrdinal("GEN_BOL_ARCHIVO"));
                strGEN_SECC_NOMBRE_g = dr.GetString(dr.GetOrdinal("GEN_SECC_NOMBRE"));
                // The column is read as a 16-bit value and widened into the int field, so it must
                // come back as a smallint.
                intGEN_SECC_PRIORIDAD_g = dr.GetInt16(dr.GetOrdinal("GEN_SECC_PRIORIDAD"));
            }
            dr.Close();
            objConn.Close();
        }

        /// <summary>
        /// Loads the first bulletin GEN_GETBOLETINESSECCIONOFICINA returns for a section and an
        /// office code; which row comes first is decided by the procedure.
        /// </summary>
        public Boletines(int intGEN_SEC_CODIGO_p, string strCodofi_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConn = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComm = new SqlCommand("GEN_GETBOLETINESSECCIONOFICINA", objConn);
            objComm.CommandType = CommandType.StoredProcedure;
            SqlParameter objparam = new SqlParameter("@GEN_SEC_CODIGO", SqlDbType.Int);
            objparam.Value = intGEN_SEC_CODIGO_p;
            objComm.Parameters.Add(objparam);
            // The office code is declared as VarChar of size 6, so ADO.NET truncates a longer
            // value before sending it.
            objparam = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objparam.Value = strCodofi_p;
            objComm.Parameters.Add(objparam);
            objConn.Open();
            SqlDataReader dr = objComm.ExecuteReader();
            if (dr.Read())
            {
                // Unlike the single-key constructor, the bulletin key here comes from the row
                // because the caller does not know it.
                intGEN_BOL_CODIGO_g = dr.GetInt32(dr.GetOrdinal("GEN_BOL_CODIGO"));
                intGEN_SEC_CODIGO_g = dr.GetInt32(dr.GetOrdinal("GEN_SEC_CODIGO"));
                strGEN_BOL_TITULO_g = dr.GetString(dr.GetOrdinal("GEN_BOL_TITULO"));
                strGEN_BOL_CONTENIDO_g = dr.GetString(dr.GetOrdinal("GEN_BOL_CONTENIDO"));
                datGEN_BOL_FECHA_CREACION_g = dr.GetDateTime(dr.GetOrdinal("GEN_BOL_FECHA_CREACION"));
                datGEN_BOL_FECHA_INICIO_g = dr.GetDateTime(dr.GetOrdinal("GEN_BOL_FECHA_INICIO"));
                datGEN_BOL_FECHA_FINAL_g = dr.GetDateTime(dr.GetOrdinal("GEN_BOL_FECHA_FINAL"));
                strGEN_BOL_ARCHIVO_g = dr.GetString(dr.GetOrdinal("GEN_BOL_ARCHIVO"));
                strGEN_SECC_NOMBRE_g = dr.GetString(dr.GetOrdinal("GEN_SECC_NOMBRE"));
                intGEN_SECC_PRIORIDAD_g = dr.GetInt16(dr.GetOrdinal("GEN_SECC_PRIORIDAD"));
            }
            dr.Close();
            objConn.Close();
        }

        /// <summary>
        /// Loads only a section's name and priority; opcion is not read, and its value only selects
        /// this overload over the one taking a single int.
        /// </summary>
        public Boletines(int intGEN_SEC_CODIGO_p, int opcion)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConn = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComm = new SqlCommand("GEN_GETSECCIONES_BOLETINESID", objConn);
            objComm.CommandType = CommandType.StoredProcedure;
            SqlParameter objparam = new SqlParameter("@GEN_SECC_CODIGO", SqlDbType.Int);
            objparam.Value = intGEN_SEC_CODIGO_p;
            objComm.Parameters.Add(objparam);
            objConn.Open();
            SqlDataReader dr = objComm.ExecuteReader();
            if (dr.Read())
            {
                // Bulletin fields stay at their defaults, so this instance suits the section
                // methods, not the bulletin ones.
                intGEN_SEC_CODIGO_g = intGEN_SEC_CODIGO_p;
                strGEN_SECC_NOMBRE_g = dr.GetString(dr.GetOrdinal("GEN_SECC_NOMBRE"));
                // This procedure's priority column is read as a 32-bit int, unlike the other two
                // constructors which read it as 16-bit.
                intGEN_SECC_PRIORIDAD_g = dr.GetInt32(dr.GetOrdinal("GEN_SECC_PRIORIDAD"));
            }
            dr.Close();
            objConn.Close();
        }

        /// <summary>
        /// Sends every bulletin field except the creation date to GEN_ACTUALIZABOLETINES, keyed by
        /// CodigoBoletin, and returns an empty string on success.
        /// </summary>
        public string ActualizarBoletin()
        {
            // The test is strict, so equal start and end pass; a start one day after the end
            // throws before any connection is opened.
            if (datGEN_BOL_FECHA_INICIO_g > datGEN_BOL_FECHA_FINAL_g)
            {
                throw (new Exception("La fecha inicial no puede ser superior a la fecha final"));
            }
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConn = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComm = new SqlCommand("GEN_ACTUALIZABOLETINES", objConn);
            objComm.CommandType = CommandType.StoredProcedure;
            SqlParameter objparam = new SqlParameter("@GEN_BOL_CODIGO", SqlDbType.Int);
            objparam.Value = intGEN_BOL_CODIGO_g;
            objComm.Parameters.Add(objparam);
            objparam = new SqlParameter("@GEN_SEC_CODIGO", SqlDbType.Int);
            objparam.Value = intGEN_SEC_CODIGO_g;
            objComm.Parameters.Add(objparam);
            // Title, content and file name are declared with sizes 255, 2000 and 150; ADO.NET
            // truncates longer strings to those sizes on input rather than failing.
            objparam = new SqlParameter("@GEN_BOL_TITULO", SqlDbType.VarChar, 255);
            objparam.Value = strGEN_BOL_TITULO_g;
            objComm.Parameters.Add(objparam);
            objparam = new SqlParameter("@GEN_BOL_CONTENIDO", SqlDbType.VarChar, 2000);
            objparam.Value = strGEN_BOL_CONTENIDO_g;
            objComm.Parameters.Add(objparam);
            objparam = new SqlParameter("@GEN_BOL_FECHA_INICIO", SqlDbType.DateTime);
            objparam.Value = datGEN_BOL_FECHA_INICIO_g;
            objComm.Parameters.Add(objparam);
            objparam = new SqlParameter("@GEN_BOL_FECHA_FINAL", SqlDbType.DateTime);
            objparam.Value = datGEN_BOL_FECHA_FINAL_g;
            objComm.Parameters.Add(objparam);
            objparam = new SqlParameter("@GEN_BOL_ARCHIVO", SqlDbType.VarChar, 150);
            objparam.Value = strGEN_BOL_ARCHIVO_g;
            objComm.Parameters.Add(objparam);

            // ExecuteNonQuery's affected-row count is discarded, so updating a key that matches no
            // row still returns an empty string.
            objConn.Open();
            objComm.ExecuteNonQuery();
            objConn.Close();
            return "";
        }

        /// <summary>
        /// Writes the section's name and priority, keyed by CodigoSeccion, to
        /// GEN_ACTUALIZARSECCIONES_BOLETINES and returns an empty string when it completes.
        /// </summary>
        public string ActualizarSeccionBoletin()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConn = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComm = new SqlCommand("GEN_ACTUALIZARSECCIONES_BOLETINES", objConn);
            objComm.CommandType = CommandType.StoredProcedure;
            SqlParameter objparam = new SqlParameter("@GEN_SECC_CODIGO", SqlDbType.Int);
            objparam.Value = intGEN_SEC_CODIGO_g;
            objComm.Parameters.Add(objparam);
            objparam = new SqlParameter("@GEN_SECC_NOMBRE", SqlDbType.VarChar, 50);
            objparam.Value = strGEN_SECC_NOMBRE_g;
            objComm.Parameters.Add(objparam);
            // The int priority field is sent as SmallInt, matching the 16-bit read in the bulletin
            // constructors.
            objparam = new SqlParameter("@GEN_SECC_PRIORIDAD", SqlDbType.SmallInt);
            objparam.Value = intGEN_SECC_PRIORIDAD_g;
            objComm.Parameters.Add(objparam);

            objConn.Open();
            objComm.ExecuteNonQuery();
            objConn.Close();
            return "";
        }

        /// <summary>
        /// Inserts a bulletin from the current fields with the same date check as the update; no
        /// key is sent or read back, so CodigoBoletin keeps its prior value afterwards.
        /// </summary>
        public string InsertarBoletines()
        {
            if (datGEN_BOL_FECHA_INICIO_g > datGEN_BOL_FECHA_FINAL_g)
            {
                throw (new Exception("La fecha inicial no puede ser superior a la fecha final"));
            }
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConn = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComm = new SqlCommand("GEN_INSERTARBOLETINES", objConn);
            objComm.CommandType = CommandType.StoredProcedure;
            // The section key is sent first, linking the new bulletin to a section; a default
            // instance sends 0.
            SqlParameter objparam = new SqlParameter("@GEN_SEC_CODIGO", SqlDbType.Int);
            objparam.Value = intGEN_SEC_CODIGO_g;
            objComm.Parameters.Add(objparam);
            objparam = new SqlParameter("@GEN_BOL_TITULO", SqlDbType.VarChar, 255);
            objparam.Value = strGEN_BOL_TITULO_g;
            objComm.Parameters.Add(objparam);
            objparam = new SqlParameter("@GEN_BOL_CONTENIDO", SqlDbType.VarChar, 2000);
            objparam.Value = strGEN_BOL_CONTENIDO_g;
            objComm.Parameters.Add(objparam);
            objparam = new SqlParameter("@GEN_BOL_FECHA_INICIO", SqlDbType.DateTime);
            objparam.Value = datGEN_BOL_FECHA_INICIO_g;
            objComm.Parameters.Add(objparam);
            objparam = new SqlParameter("@GEN_BOL_FECHA_FINAL", SqlDbType.DateTime);
            objparam.Value = datGEN_BOL_FECHA_FINAL_g;
            objComm.Parameters.Add(objparam);
            objparam = new SqlParameter("@GEN_BOL_ARCHIVO", SqlDbType.VarChar, 150);
            objparam.Value = strGEN_BOL_ARCHIVO_g;
            objComm.Parameters.Add(objparam);

            objConn.Open();
            objComm.ExecuteNonQuery();
            objConn.Close();
            return "";
        }

        /// <summary>
        /// Links one bulletin to one office with GEN_SETBOLETIN_OFICINAS; being static, it needs no
        /// loaded instance, only both keys.
        /// </summary>
        public static void InsertarBoletinesOficina(string strCODOFI_p, int intBOL_CODIGO_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConn = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComm = new SqlCommand("GEN_SETBOLETIN_OFICINAS", objConn);
            objComm.CommandType = CommandType.StoredProcedure;
            SqlParameter objparam = new SqlParameter("@BOL_CODIGO", SqlDbType.Int);
            objparam.Value = intBOL_CODIGO_p;
            objComm.Parameters.Add(objparam);
            // Here the office code is declared with size 66, while the lookups by office in this
            // class declare size 6.
            objparam = new SqlParameter("@CODOFI", SqlDbType.VarChar, 66);
            objparam.Value = strCODOFI_p;
            objComm.Parameters.Add(objparam);
            objConn.Open();
            objComm.ExecuteNonQuery();
            objConn.Close();
        }

        /// <summary>
        /// Removes the link between one bulletin and one office through
        /// GEN_ELIMINARBOLETIN_OFICINAS, taking the same two parameters as the insert above.
        /// </summary>
        public static void EliminarBoletinesOficina(string strCODOFI_p, int intBOL_CODIGO_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConn = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComm = new SqlCommand("GEN_ELIMINARBOLETIN_OFICINAS", objConn);
            objComm.CommandType = CommandType.StoredProcedure;
            SqlParameter objparam = new SqlParameter("@BOL_CODIGO", SqlDbType.Int);
            objparam.Value = intBOL_CODIGO_p;
            objComm.Parameters.Add(objparam);
            objparam = new SqlParameter("@CODOFI", SqlDbType.VarChar, 66);
            objparam.Value = strCODOFI_p;
            objComm.Parameters.Add(objparam);
            objConn.Open();
            objComm.ExecuteNonQuery();
            objConn.Close();
        }

        /// <summary>
        /// Inserts a section from the name and priority fields only; no key is sent, and
        /// CodigoSeccion is not updated with whatever key the database assigns.
        /// </summary>
        public string InsertarSeccionBoletin()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConn = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComm = new SqlCommand("GEN_INSERTARSECCIONES_BOLETINES", objConn);
            objComm.CommandType = CommandType.StoredProcedure;
            SqlParameter objparam = new SqlParameter("@GEN_SECC_NOMBRE", SqlDbType.VarChar, 50);
            objparam.Value = strGEN_SECC_NOMBRE_g;
            objComm.Parameters.Add(objparam);
            objparam = new SqlParameter("@GEN_SECC_PRIORIDAD", SqlDbType.SmallInt);
            objparam.Value = intGEN_SECC_PRIORIDAD_g;
            objComm.Parameters.Add(objparam);

            objConn.Open();
            objComm.ExecuteNonQuery();
            objConn.Close();
            return "";
        }

        /// <summary>
        /// Deletes the bulletin whose key is in CodigoBoletin; on a default instance that key is 0.
        /// </summary>
        public string EliminarBoletin()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConn = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComm = new SqlCommand("GEN_ELIMINARBOLETINES", objConn);
            objComm.CommandType = CommandType.StoredProcedure;
            SqlParameter objparam = new SqlParameter("@GEN_BOL_CODIGO", SqlDbType.Int);
            objparam.Value = intGEN_BOL_CODIGO_g;
            objComm.Parameters.Add(objparam);

            // Whether office links to this bulletin are removed too depends on
            // GEN_ELIMINARBOLETINES, which this method does not control.
            objConn.Open();
            objComm.ExecuteNonQuery();
            objConn.Close();
            return "";
        }

        /// <summary>
        /// Deletes the section whose key is in CodigoSeccion, using only that field.
        /// </summary>
        public string EliminarSeccionBoletin()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConn = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComm = new SqlCommand("GEN_ELIMINARSECCIONES_BOLETINES", objConn);
            objComm.CommandType = CommandType.StoredProcedure;
            SqlParameter objparam = new SqlParameter("@GEN_SECC_CODIGO", SqlDbType.Int);
            objparam.Value = intGEN_SEC_CODIGO_g;
            objComm.Parameters.Add(objparam);

            objConn.Open();
            objComm.ExecuteNonQuery();
            objConn.Close();
            return "";
        }

        /// <summary>
        /// Lists the bulletins for one office code into a DataSet table named GEN_BOLETINES, which
        /// callers must use to find the rows.
        /// </summary>
        public static DataSet TraerListadoBoletinesOficina(string strCodofi_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConn = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComm = new SqlCommand("GEN_GETBOLETINESOFICINA", objConn);
            objComm.CommandType = CommandType.StoredProcedure;
            SqlParameter objparam = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objparam.Value = strCodofi_p;
            objComm.Parameters.Add(objparam);

            // The connection is opened before Fill, and SqlDataAdapter leaves an already open
            // connection open, which is why it is closed explicitly afterwards.
            objConn.Open();
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objComm);
            DataSet objDataSet = new DataSet();
            objDataAdapter.Fill(objDataSet, "GEN_BOLETINES");
            objConn.Close();
            return objDataSet;
        }

        /// <summary>
        /// Lists every bulletin of one section into a table named GEN_BOLETINES; a section with no
        /// bulletins yields that table with no rows.
        /// </summary>
        public static DataSet TraerListadoBoletinesSeccion(int intGEN_SEC_CODIGO_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConn = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComm = new SqlCommand("GEN_GETBOLETINESSECCION", objConn);
            objComm.CommandType = CommandType.StoredProcedure;
            SqlParameter objparam = new SqlParameter("@GEN_SEC_CODIGO", SqlDbType.Int);
            objparam.Value = intGEN_SEC_CODIGO_p;
            objComm.Parameters.Add(objparam);

            objConn.Open();
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objComm);
            DataSet objDataSet = new DataSet();
            objDataAdapter.Fill(objDataSet, "GEN_BOLETINES");
            objConn.Close();
            return objDataSet;
        }

        /// <summary>
        /// Lists all sections with no parameter, into a table named GEN_SECCIONES_BOLETINES.
        /// </summary>
        public static DataSet TraerListadoSecciones()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConn = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComm = new SqlCommand("GEN_GETSECCIONES_BOLETINES", objConn);
            objComm.CommandType = CommandType.StoredProcedure;

            objConn.Open();
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objComm);
            DataSet objDataSet = new DataSet();
            objDataAdapter.Fill(objDataSet, "GEN_SECCIONES_BOLETINES");
            objConn.Close();
            return objDataSet;
        }

        /// <summary>
        /// Lists the offices linked to one bulletin, but the result table is still named
        /// GEN_BOLETINES, so callers look it up under that name.
        /// </summary>
        public static DataSet TraerListadoOficinasBoletin(int intBOL_CODIGO_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConn = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComm = new SqlCommand("GEN_GETBOLETIN_OFICINAS", objConn);
            objComm.CommandType = CommandType.StoredProcedure;
            SqlParameter objparam = new SqlParameter("@BOL_CODIGO", SqlDbType.Int);
            objparam.Value = intBOL_CODIGO_p;
            objComm.Parameters.Add(objparam);

            objConn.Open();
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objComm);
            DataSet objDataSet = new DataSet();
            objDataAdapter.Fill(objDataSet, "GEN_BOLETINES");
            objConn.Close();
            return objDataSet;
        }
    }
}
