/*
 * Reads and writes city records in a SQL Server database through stored procedures and a few text
 * queries, all on the connection that BDAcceso.GetConnectionPVentas returns. Instances act as a
 * record: the lookup constructors and get* methods copy the first matching row into the private
 * fields, and Actualizar and Insertar send those same fields back, so an update normally follows a
 * lookup or property assignments. The static TraerListado* methods load whole result sets into a
 * DataSet and return a table or a DataView, several of which narrow the rows on the client with a
 * RowFilter. Each method creates its own BDAcceso and connection, so no state is shared between
 * instances or calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Administracion
{
    public class Ciudad
    {
        #region Declarar Variables privadas

        /// <summary>
        /// Record state filled by the lookups and read by Actualizar and Insertar; a lookup that
        /// finds no row leaves every field as it was, so a fresh instance keeps null strings and 0.
        /// </summary>
        private string strPais_l;
        private int intDepartamento_l;
        private string strCodigo_l;
        private string strNombre_l;
        private string strEstado_l;
        /// <summary>
        /// Loaded only by the two-argument constructor, getCiudadByDane and getCiudadByName, and
        /// neither Actualizar nor Insertar sends it back.
        /// </summary>
        private string strDANE_l;
        /// <summary>
        /// The two indicator flags are never read from the database in this class; callers set
        /// them, and Actualizar and Insertar send them as bit parameters.
        /// </summary>
        private bool blnIndCiudad_l;
        private bool blnIndCiudadRegPub_l;

        #endregion

        #region Declarar Propiedades

        public string Codigo
        {
            get
            {
                return strCodigo_l;
            }
            set
            {
                strCodigo_l = value;
            }
        }
        public string Nombre
        {
            get
            {
                return strNombre_l;
            }
            set
            {
                strNombre_l = value;
            }
        }
        public string Pais
        {
            get
            {
                return strPais_l;
            }
            set
            {
                strPais_l = value;
            }
        }
        public int Departamento
        {
            get
            {
                return intDepartamento_l;
            }
            set
            {
                intDepartamento_l = value;
            }
        }
        public string Estado
        {
            get
            {
                return strEstado_l;
            }
            set
            {
                strEstado_l = value;
            }
        }
        public string DANE
        {
            get
            {
                return strDANE_l;
            }
            set
            {
                strDANE_l = value;
            }
        }
        public bool IndCiudad
        {
            get
            {
                return blnIndCiudad_l;
            }
            set
            {
                blnIndCiudad_l = value;
            }
        }
        public bool IndCiudadRegPub
        {
            get
            {
                return blnIndCiudadRegPub_l;
            }
            set
            {
                blnIndCiudadRegPub_l = value;
            }
        }
        #endregion
        #region Constructor sin parametros

        public Ciudad() { }

        #endregion

        #region Constructores Con Parametros

        /// <summary>
        /// Looks a city up by code alone and copies only the first row GEN_GETCIUDADCOD returns;
        /// Codigo keeps the argument rather than a column value. With no row the object keeps its
        /// defaults (null strings, Departamento 0), and DANE is never loaded here.
        /// </summary>
        public Ciudad(string strCodigo_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlCommand cmmQuery = new SqlCommand("GEN_GETCIUDADCOD", cnnBD);
            cmmQuery.CommandType = CommandType.StoredProcedure;

            // With Size 3 the parameter truncates longer strings, so a code of 12345 reaches the
            // procedure as 123.
            SqlParameter pmrCOD = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            pmrCOD.Value = strCodigo_p;
            cmmQuery.Parameters.Add(pmrCOD);

            cnnBD.Open();
            SqlDataReader drdInfo = cmmQuery.ExecuteReader();
            if (drdInfo.Read())
            {
                strCodigo_l = strCodigo_p;
                strPais_l = drdInfo.GetString(drdInfo.GetOrdinal("CODPAI"));
                strNombre_l = drdInfo.GetString(drdInfo.GetOrdinal("NOMCIU"));
                // CODDEP goes through ToString and int.Parse so any numeric column type works; a
                // NULL becomes an empty string, which int.Parse rejects with a FormatException.
                intDepartamento_l = int.Parse(drdInfo.GetValue(drdInfo.GetOrdinal("CODDEP")).ToString());
                strEstado_l = drdInfo.GetString(drdInfo.GetOrdinal("ESTADO"));
            }
            drdInfo.Close();
            cnnBD.Close();
        }

        /// <summary>
        /// Same lookup as the one-argument constructor, also filtered by a one-character state. As
        /// an instance method it overwrites the fields only on a hit, so a miss leaves values from
        /// any earlier lookup in place.
        /// </summary>
        public void getCiudadEstado(string strCodigo_p, string strEstado_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();
            SqlCommand cmmQuery = new SqlCommand("GEN_GETCIUDADCOD_ESTADO", cnnBD);
            cmmQuery.CommandType = CommandType.StoredProcedure;

            SqlParameter pmrCOD = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            pmrCOD.Value = strCodigo_p;
            cmmQuery.Parameters.Add(pmrCOD);

            SqlParameter pmrEstado = new SqlParameter("@ESTADO", SqlDbType.Char, 1);
            pmrEstado.Value = strEstado_p;
            cmmQuery.Parameters.Add(pmrEstado);

            cnnBD.Open();
            SqlDataReader drdInfo = cmmQuery.ExecuteReader();
            if (drdInfo.Read())
            {
                strCodigo_l = strCodigo_p;
                strPais_l = drdInfo.GetString(drdInfo.GetOrdinal("CODPAI"));
                strNombre_l = drdInfo.GetString(drdInfo.GetOrdinal("NOMCIU"));
                intDepartamento_l = int.Parse(drdInfo.GetValue(drdInfo.GetOrdinal("CODDEP")).ToString());
                strEstado_l = drdInfo.GetString(drdInfo.GetOrdinal("ESTADO"));
            }
            drdInfo.Close();
            cnnBD.Close();
        }

        /// <summary>
        /// Looks a city up by country and city code, both sent as VarChar(5), and is the only
        /// constructor that also loads DANE from CODP_CODIGO; Pais and Codigo come from the
        /// arguments, not from the row.
        /// </summary>
        public Ciudad(string strPais_p, string strCodigo_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlCommand cmmQuery = new SqlCommand("GEN_GETCIUDAD", cnnBD);
            cmmQuery.CommandType = CommandType.StoredProcedure;

            SqlParameter pmrCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 5);
            pmrCODPAI.Value = strPais_p;
            cmmQuery.Parameters.Add(pmrCODPAI);

            SqlParameter pmrCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
            pmrCODCIU.Value = strCodigo_p;
            cmmQuery.Parameters.Add(pmrCODCIU);

            cnnBD.Open();
            SqlDataReader drdInfo = cmmQuery.ExecuteReader();
            if (drdInfo.Read())
            {
                strCodigo_l = strCodigo_p;
                strPais_l = strPais_p;
                strNombre_l = drdInfo.GetString(drdInfo.GetOrdinal("NOMCIU"));
                intDepartamento_l = int.Parse(drdInfo.GetValue(drdInfo.GetOrdinal("CODDEP")).ToString());
                strEstado_l = drdInfo.GetString(drdInfo.GetOrdinal("ESTADO"));
                strDANE_l = drdInfo.GetString(drdInfo.GetOrdinal("CODP_CODIGO"));
            }
            drdInfo.Close();
            cnnBD.Close();
        }

        /// <summary>
        /// Reverse lookup from a CODP_CODIGO value: every field except the two flags is taken from
        /// the row, Codigo included, so this finds a city when only that code is known. A miss
        /// leaves the fields unchanged.
        /// </summary>
        public void getCiudadByDane(string strDANE_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlCommand cmmQuery = new SqlCommand("GEN_GETCIUDADDANE", cnnBD);
            cmmQuery.CommandType = CommandType.StoredProcedure;

            SqlParameter pmrCOD = new SqlParameter("@CODP_CODIGO", SqlDbType.VarChar, 10);
            pmrCOD.Value = strDANE_p;
            cmmQuery.Parameters.Add(pmrCOD);

            cnnBD.Open();
            SqlDataReader drdInfo = cmmQuery.ExecuteReader();
            if (drdInfo.Read())
            {
                strCodigo_l = drdInfo.GetString(drdInfo.GetOrdinal("CODCIU"));
                strPais_l = drdInfo.GetString(drdInfo.GetOrdinal("CODPAI"));
                strNombre_l = drdInfo.GetString(drdInfo.GetOrdinal("NOMCIU"));
                intDepartamento_l = int.Parse(drdInfo.GetValue(drdInfo.GetOrdinal("CODDEP")).ToString());
                strEstado_l = drdInfo.GetString(drdInfo.GetOrdinal("ESTADO"));
                strDANE_l = drdInfo.GetString(drdInfo.GetOrdinal("CODP_CODIGO"));
            }
            drdInfo.Close();
            cnnBD.Close();
        }
        /// <summary>
        /// Searches by name with a DataAdapter and a 120-second timeout instead of a reader. Fields
        /// are filled only when exactly one row comes back; no match and a name with two or more
        /// matches both leave the object unchanged. Values go through ToString, so NULL text
        /// columns become empty strings instead of throwing.
        /// </summary>
        public void getCiudadByName(string strNAME_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlCommand cmmQuery = new SqlCommand("GEN_GETCIUDADNAME", cnnBD);
            cmmQuery.CommandType = CommandType.StoredProcedure;
            cmmQuery.CommandTimeout = 120;

            SqlParameter pmrNOMCIU = new SqlParameter("@NOMCIU", SqlDbType.VarChar, 70);
            pmrNOMCIU.Value = strNAME_p;
            cmmQuery.Parameters.Add(pmrNOMCIU);

            // Fill opens the connection itself when it is closed and closes it again afterwards,
            // which is why no Open call precedes it.
            SqlDataAdapter da = new SqlDataAdapter(cmmQuery);
            da.SelectCommand.CommandTimeout = 120;
            DataSet dts = new DataSet();
            da.Fill(dts, "GEN_CIUDADES");

            if (dts.Tables.Count == 1)
            {
                if (dts.Tables[0].Rows.Count == 1)
                {
                    strCodigo_l = dts.Tables[0].Rows[0]["CODCIU"].ToString();
                    strPais_l = dts.Tables[0].Rows[0]["CODPAI"].ToString();
                    strNombre_l = dts.Tables[0].Rows[0]["NOMCIU"].ToString();
                    intDepartamento_l = int.Parse(dts.Tables[0].Rows[0]["CODDEP"].ToString());
                    strEstado_l = dts.Tables[0].Rows[0]["ESTADO"].ToString();
                    strDANE_l = dts.Tables[0].Rows[0]["CODP_CODIGO"].ToString();
                }
            }
            cnnBD.Close();
        }

        /// <summary>
        /// Lookup by country, city code and state, with both codes as VarChar(3), so a longer code
        /// is cut to three characters. Pais and Codigo come from the arguments, and DANE is not
        /// loaded.
        /// </summary>
        public void getCiudadPaisEstado(string strPais_p, string strCodigo_p, string strEstado_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlCommand cmmQuery = new SqlCommand("GEN_GETCIUDADPAIS_ESTADO", cnnBD);
            cmmQuery.CommandType = CommandType.StoredProcedure;

            SqlParameter pmrPais = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            pmrPais.Value = strPais_p;
            cmmQuery.Parameters.Add(pmrPais);

            SqlParameter pmrCOD = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            pmrCOD.Value = strCodigo_p;
            cmmQuery.Parameters.Add(pmrCOD);

            SqlParameter pmrEstado = new SqlParameter("@ESTADO", SqlDbType.Char, 1);
            pmrEstado.Value = strEstado_p;
            cmmQuery.Parameters.Add(pmrEstado);

            cnnBD.Open();
            SqlDataReader drdInfo = cmmQuery.ExecuteReader();
            if (drdInfo.Read())
            {
                strCodigo_l = strCodigo_p;
                strPais_l = strPais_p;
                strNombre_l = drdInfo.GetString(drdInfo.GetOrdinal("NOMCIU"));
                intDepartamento_l = int.Parse(drdInfo.GetValue(drdInfo.GetOrdinal("CODDEP")).ToString());
                strEstado_l = drdInfo.GetString(drdInfo.GetOrdinal("ESTADO"));
            }
            drdInfo.Close();
            cnnBD.Close();
        }
        #endregion

        #region metodos para actualizar los datos en la base de datos
        /// <summary>
        /// Writes the current fields back, keyed by country and city code. Departamento and DANE
        /// are not sent, so only name, state and the two flags are passed to the procedure; Nombre
        /// travels as VarChar(40), which truncates longer names.
        /// </summary>
        public void Actualizar()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlCommand cmmQuery = new SqlCommand("GEN_ACTUALIZARCIUDAD", cnnBD);
            cmmQuery.CommandType = CommandType.StoredProcedure;

            SqlParameter pmrPAIs = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            pmrPAIs.Value = strPais_l;
            cmmQuery.Parameters.Add(pmrPAIs);

            SqlParameter pmrCOD = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            pmrCOD.Value = strCodigo_l;
            cmmQuery.Parameters.Add(pmrCOD);

            SqlParameter pmrNOM = new SqlParameter("@NOMCIU", SqlDbType.VarChar, 40);
            pmrNOM.Value = strNombre_l;
            cmmQuery.Parameters.Add(pmrNOM);

            SqlParameter pmrEstado = new SqlParameter("@ESTADO", SqlDbType.Char, 1);
            pmrEstado.Value = strEstado_l;
            cmmQuery.Parameters.Add(pmrEstado);

            SqlParameter pmrCIU = new SqlParameter("@INDICADORCIU", SqlDbType.Bit);
            pmrCIU.Value = blnIndCiudad_l;
            cmmQuery.Parameters.Add(pmrCIU);

            SqlParameter pmrCRP = new SqlParameter("@INDICADORCIUREGPUB", SqlDbType.Bit);
            pmrCRP.Value = blnIndCiudadRegPub_l;
            cmmQuery.Parameters.Add(pmrCRP);

            cnnBD.Open();
            cmmQuery.ExecuteNonQuery();
            cnnBD.Close();

        }
        #endregion

        /// <summary>
        /// Static write of CODP_CODIGO and PLAZ_CODIGO for one city, keyed by country and city
        /// code; it reads and changes no instance.
        /// </summary>
        public static void ActualizarAlertran(string codpai, string codciu, string codp_codigo, string plaz_codigo)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlCommand cmmQuery = new SqlCommand("GEN_ACTUALIZARCIUDADALERTRAN", cnnBD);
            cmmQuery.CommandType = CommandType.StoredProcedure;

            SqlParameter pmrPAIs = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            pmrPAIs.Value = codpai;
            cmmQuery.Parameters.Add(pmrPAIs);

            SqlParameter pmrCOD = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            pmrCOD.Value = codciu;
            cmmQuery.Parameters.Add(pmrCOD);

            SqlParameter pmrCODP = new SqlParameter("@CODP_CODIGO", SqlDbType.VarChar, 10);
            pmrCODP.Value = codp_codigo;
            cmmQuery.Parameters.Add(pmrCODP);

            SqlParameter pmrPLAZ = new SqlParameter("@PLAZ_CODIGO", SqlDbType.VarChar, 6);
            pmrPLAZ.Value = plaz_codigo;
            cmmQuery.Parameters.Add(pmrPLAZ);

            cnnBD.Open();
            cmmQuery.ExecuteNonQuery();
            cnnBD.Close();
        }

        #region metodos para insertar los datos en la base de datos
        /// <summary>
        /// Inserts a row built from the current fields; unlike Actualizar it also sends
        /// Departamento as an int, but DANE is still not sent. A duplicate key or other SQL error
        /// surfaces as a SqlException from ExecuteNonQuery.
        /// </summary>
        public void Insertar()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlCommand cmmQuery = new SqlCommand("GEN_INSERTARCIUDAD", cnnBD);
            cmmQuery.CommandType = CommandType.StoredProcedure;

            SqlParameter pmrPAIs = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            pmrPAIs.Value = strPais_l;
            cmmQuery.Parameters.Add(pmrPAIs);

            SqlParameter pmrCOD = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            pmrCOD.Value = strCodigo_l;
            cmmQuery.Parameters.Add(pmrCOD);

            SqlParameter pmrNOM = new SqlParameter("@NOMCIU", SqlDbType.VarChar, 40);
            pmrNOM.Value = strNombre_l;
            cmmQuery.Parameters.Add(pmrNOM);

            SqlParameter pmrDEP = new SqlParameter("@CODDEP", SqlDbType.Int, 4);
            pmrDEP.Value = intDepartamento_l;
            cmmQuery.Parameters.Add(pmrDEP);

            SqlParameter pmrESTADO = new SqlParameter("@ESTADO", SqlDbType.Char, 1);
            pmrESTADO.Value = strEstado_l;
            cmmQuery.Parameters.Add(pmrESTADO);

            SqlParameter pmrIndCiudad = new SqlParameter("@INDICADORCIU", SqlDbType.Bit);
            pmrIndCiudad.Value = blnIndCiudad_l;
            cmmQuery.Parameters.Add(pmrIndCiudad);

            SqlParameter pmrINDCIURP = new SqlParameter("@INDICADORCIUREGPUB", SqlDbType.Bit);
            pmrINDCIURP.Value = blnIndCiudadRegPub_l;
            cmmQuery.Parameters.Add(pmrINDCIURP);

            cnnBD.Open();
            cmmQuery.ExecuteNonQuery();
            cnnBD.Close();

        }
        #endregion

        /// <summary>
        /// Deletes by country and city code without needing an instance.
        /// </summary>
        public static void Eliminar(string strPais_p, string strCodigo_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlCommand cmmQuery = new SqlCommand("GEN_ELIMINARCIUDAD", cnnBD);
            cmmQuery.CommandType = CommandType.StoredProcedure;

            SqlParameter pmrPAIs = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            pmrPAIs.Value = strPais_p;
            cmmQuery.Parameters.Add(pmrPAIs);

            SqlParameter pmrCOD = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            pmrCOD.Value = strCodigo_p;
            cmmQuery.Parameters.Add(pmrCOD);

            cnnBD.Open();
            cmmQuery.ExecuteNonQuery();
            cnnBD.Close();
        }

        /// <summary>
        /// Returns the full, unfiltered city list in a table named GEN_CIUDADES. The adapter sends
        /// the procedure name as command text, and SQL Server runs a procedure named as the first
        /// statement of a batch.
        /// </summary>
        public DataSet TraerListadoCiudades()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlDataAdapter da = new SqlDataAdapter("GEN_GETLISTADOCIUDADES", cnnBD);
            DataSet ds = new DataSet();
            da.Fill(ds, "GEN_CIUDADES");

            return ds;
        }
        public static DataSet TraerListadoCiudadesTarifaCorporativa(int intCodigoCliente_p, string strCodigoOficina_p, string strCodigoPais_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlCommand cmmQuery = new SqlCommand("EXEC GEN_GETLISTADOCIUDADESTARIFACORPORATIVA @CODCLI, @CODOFI, @CODPAI", cnnBD);
            cmmQuery.Parameters.AddWithValue("@CODCLI", intCodigoCliente_p);
            cmmQuery.Parameters.AddWithValue("@CODOFI", (object)strCodigoOficina_p ?? string.Empty);
            cmmQuery.Parameters.AddWithValue("@CODPAI", (object)strCodigoPais_p ?? string.Empty);

            SqlDataAdapter da = new SqlDataAdapter(cmmQuery);
            DataSet ds = new DataSet();
            da.Fill(ds, "GEN_CIUDADES");

            return ds;
        }

        /// <summary>
        /// Same as TraerListadoCiudadesTarifaCorporativa plus a city name, also sent as an empty
        /// string when null; the result table is named GEN_CIUDADESBUSQUEDA.
        /// </summary>
        public static DataSet TraerListadoCiudadesTarifaCorporativaBusqueda(int intCodigoCliente_p, string strCodigoOficina_p, string strCodigoPais_p, string strNomciu)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlCommand cmmQuery = new SqlCommand("EXEC GEN_GETLISTADOCIUDADESTARIFACORPORATIVABUSQUEDA @CODCLI, @CODOFI, @CODPAI, @NOMCIU", cnnBD);
            cmmQuery.Parameters.AddWithValue("@CODCLI", intCodigoCliente_p);
            cmmQuery.Parameters.AddWithValue("@CODOFI", (object)strCodigoOficina_p ?? string.Empty);
            cmmQuery.Parameters.AddWithValue("@CODPAI", (object)strCodigoPais_p ?? string.Empty);
            cmmQuery.Parameters.AddWithValue("@NOMCIU", (object)strNomciu ?? string.Empty);

            SqlDataAdapter da = new SqlDataAdapter(cmmQuery);
            DataSet ds = new DataSet();
            da.Fill(ds, "GEN_CIUDADESBUSQUEDA");

            return ds;
        }
        /// <summary>
        /// Fetches every city, then filters on the client, comparing intEstado_p against CODDEP.
        /// For example ('AB', 5) builds the filter CODPAI = 'AB' AND CODDEP = 5. The view returned
        /// is the table's DefaultView, so it stays bound to the DataSet built here.
        /// </summary>
        public static DataView TraerListadoCiudades(string strPais_p, int intEstado_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlDataAdapter da = new SqlDataAdapter("GEN_GETLISTADOCIUDADES", cnnBD);
            DataSet ds = new DataSet();
            da.Fill(ds, "GEN_CIUDADES");
            DataView dv = ds.Tables[0].DefaultView;
            string filtro = "CODPAI = '" + strPais_p + "' AND CODDEP = " + intEstado_p.ToString();
            dv.RowFilter = filtro;
            return dv;
        }
        /// <summary>
        /// Same client-side filter as the two-argument TraerListadoCiudades, applied to the list
        /// from GEN_GETLISTADOCIUDADESSINZONAASIGNADA.
        /// </summary>
        public static DataView TraerListadoCiudadesSinZonaAsignada(string strPais_p, int intEstado_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlDataAdapter da = new SqlDataAdapter("GEN_GETLISTADOCIUDADESSINZONAASIGNADA", cnnBD);
            DataSet ds = new DataSet();
            da.Fill(ds, "GEN_CIUDADES");
            DataView dv = ds.Tables[0].DefaultView;
            string filtro = "CODPAI = '" + strPais_p + "' AND CODDEP = " + intEstado_p.ToString();
            dv.RowFilter = filtro;
            return dv;
        }
        /// <summary>
        /// Country-only variant: all rows are fetched and the view keeps those whose CODPAI equals
        /// the argument exactly.
        /// </summary>
        public static DataView TraerListadoCiudades(string strPais_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlDataAdapter da = new SqlDataAdapter("GEN_GETLISTADOCIUDADES", cnnBD);
            DataSet ds = new DataSet();
            da.Fill(ds, "GEN_CIUDADES");
            DataView dv = ds.Tables[0].DefaultView;
            string filtro = "CODPAI = '" + strPais_p + "'";
            dv.RowFilter = filtro;
            return dv;
        }

        /// <summary>
        /// Takes either a single two-character country code or a list ready for an IN clause.
        /// </summary>
        public static DataView TraerListadoCiudadesactivas(string strPais_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlDataAdapter da = new SqlDataAdapter("GEN_GETLISTADOCIUDADESACTIVAS", cnnBD);
            DataSet ds = new DataSet();
            da.Fill(ds, "GEN_CIUDADES");

            DataView dv = ds.Tables[0].DefaultView;
            // Only a two-character value is quoted; anything else goes in as written. AB becomes
            // CODPAI IN ('AB'), while a caller-quoted 'AB','CD' becomes CODPAI IN ('AB','CD'). A
            // null argument throws NullReferenceException on Length.
            if (strPais_p.Length == 2)
                strPais_p = "'" + strPais_p + "'";
            string filtro = "CODPAI IN (" + strPais_p + ")";
            dv.RowFilter = filtro;
            return dv;
        }

        /// <summary>
        /// Reuses the active-cities procedure and keeps one country's rows whose INDICADORCIUREGPUB
        /// is 1.
        /// </summary>
        public static DataView TraerListadoCiudadesRegistroPublico(string strPais_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlDataAdapter da = new SqlDataAdapter("GEN_GETLISTADOCIUDADESACTIVAS", cnnBD);
            DataSet ds = new DataSet();
            da.Fill(ds, "GEN_CIUDADES");
            DataView dv = ds.Tables[0].DefaultView;
            string filtro = "CODPAI = '" + strPais_p + "' AND INDICADORCIUREGPUB = 1";

            dv.RowFilter = filtro;
            return dv;
        }

        /// <summary>
        /// Here the country goes to the procedure as a parameter, null as an empty string, and no
        /// client filter is set; the view only sorts ascending by NOMCIU.
        /// </summary>
        public static DataView TraerListadoCiudadesOficina(string strPais_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();
            SqlCommand cmmQuery = new SqlCommand("EXEC GEN_GETCIUDADESOFICINA @CODPAI", cnnBD);
            cmmQuery.Parameters.AddWithValue("@CODPAI", (object)strPais_p ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmmQuery);
            DataSet ds = new DataSet();
            da.Fill(ds, "GEN_CIUDADES");
            DataView dv = ds.Tables[0].DefaultView;
            dv.Sort = "NOMCIU";
            return dv;
        }

        /// <summary>
        /// Client-side country filter plus ascending sort by NOMCIU over the list from
        /// GEN_GETLISTADOCIUDADESTARIFAS.
        /// </summary>
        public static DataView TraerListadoCiudadesOficinaTarifas(string strPais_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlDataAdapter da = new SqlDataAdapter("GEN_GETLISTADOCIUDADESTARIFAS", cnnBD);
            DataSet ds = new DataSet();
            da.Fill(ds, "GEN_CIUDADES");
            DataView dv = ds.Tables[0].DefaultView;
            string filtro = "CODPAI = '" + strPais_p + "'";
            dv.RowFilter = filtro;
            dv.Sort = "NOMCIU";
            return dv;
        }

        /// <summary>
        /// Parameterized text query by CODP_CODIGO returning name, city code and that code. The
        /// table comes back with zero rows when nothing matches, and a null argument is searched as
        /// an empty string.
        /// </summary>
        public static DataTable TraerCiudadBusqueda(string str_codigopostal)
        {
            string strbuscar = string.Empty;
            string strCondicion = string.Empty;
            strbuscar = "Select Cd.NOMCIU, Cd.CODCIU, Cd.CODP_CODIGO From GEN_CIUDADES Cd ";
            strCondicion = " where Cd.CODP_CODIGO = @CODP_CODIGO";
            strbuscar += strCondicion;

            BDAcceso objBD = new BDAcceso();
            SqlConnection conexion = objBD.GetConnectionPVentas();

            SqlCommand cmmIMP = new SqlCommand(strbuscar, conexion);
            cmmIMP.CommandType = CommandType.Text;
            cmmIMP.Parameters.AddWithValue("@CODP_CODIGO", (object)str_codigopostal ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmmIMP);
            DataSet ds = new DataSet();
            da.Fill(ds, "GEN_CIUDAD");
            return ds.Tables[0];
        }
    }
}
