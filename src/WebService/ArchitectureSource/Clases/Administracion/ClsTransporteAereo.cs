/*
 * Maintains air carriers in the PVentas database, each with an integer code, a name and a vendor
 * ID, linked to routes given as origin and destination country pairs. An instance is either loaded
 * by code through the constructor or created by Adicionar, which takes the code the database
 * assigns. Actualizar, the two route combo queries, AdicionarRuta and QuitarRuta all act on that
 * stored code, so one of those two must run first. Eliminar and both TraerListado overloads are
 * static and need no instance. Stored procedures handle reads and writes, while the combos select
 * from table-valued functions.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Web;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Administracion
{
    /// <summary>
    /// Summary description for TransporteAereo
    /// </summary>
    public class TransporteAereo
    {
        /// <summary>
        /// Holds the carrier code used by every instance method; it stays 0 until the constructor
        /// or Adicionar sets it.
        /// </summary>
        private int intCodigo_l;
        public int Codigo
        {
            get { return intCodigo_l; }
            set { intCodigo_l = value; }
        }

        private string strNombre_l = "";
        public string Nombre
        {
            get { return strNombre_l; }
            set { strNombre_l = value; }
        }

        /// <summary>
        /// Unlike the name, the vendor ID has no initializer and stays null until it is set or
        /// loaded.
        /// </summary>
        private string strVendorID_l;
        public string VendorID
        {
            get { return strVendorID_l; }
            set { strVendorID_l = value; }
        }

        public TransporteAereo()
        { /* do nothing */ }

        /// <summary>
        /// Loads the name and vendor ID for the given code through output parameters of
        /// GEN_GETTRANSPORTEAEREO rather than through a result set.
        /// </summary>
        public TransporteAereo(int intCodigo_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnSQL = objBD.GetConnectionPVentas();
            SqlCommand objSQLCommand = new SqlCommand("GEN_GETTRANSPORTEAEREO", cnSQL);
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramCodigoBuscar = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            paramCodigoBuscar.Value = intCodigo_p;
            objSQLCommand.Parameters.Add(paramCodigoBuscar);

            SqlParameter paramNombre = new SqlParameter("@NOMTRAAER", SqlDbType.VarChar, 100);
            paramNombre.Direction = ParameterDirection.Output;
            objSQLCommand.Parameters.Add(paramNombre);

            SqlParameter paramVenID = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            paramVenID.Direction = ParameterDirection.Output;
            objSQLCommand.Parameters.Add(paramVenID);

            // Output values are available once ExecuteNonQuery returns, which is why they are read
            // after the connection has been closed.
            cnSQL.Open();
            objSQLCommand.ExecuteNonQuery();
            cnSQL.Close();

            // If the procedure leaves an output NULL, it comes back as DBNull, whose ToString
            // gives an empty string, so the carrier keeps the passed code with an empty name or
            // vendor ID. Any exception in these assignments is swallowed, leaving the fields not
            // yet reached at their earlier values.
            try
            {
                intCodigo_l = intCodigo_p;
                strNombre_l = paramNombre.Value.ToString();
                strVendorID_l = paramVenID.Value.ToString();
            }
            catch
            { }
        }

        /// <summary>
        /// Saves the current name and vendor ID for the stored code, sent as VarChar(100) and
        /// VarChar(20), matching the sizes used by the lookup.
        /// </summary>
        public void Actualizar()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnSQL = objBD.GetConnectionPVentas();
            SqlCommand objSQLCommand = new SqlCommand("GEN_ACTUALIZARTRANSPORTEAEREO", cnSQL);
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramCodigo = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            paramCodigo.Value = intCodigo_l;
            objSQLCommand.Parameters.Add(paramCodigo);

            SqlParameter paramNombre = new SqlParameter("@NOMTRAAER", SqlDbType.VarChar, 100);
            paramNombre.Value = strNombre_l;
            objSQLCommand.Parameters.Add(paramNombre);

            SqlParameter paramVenId = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            paramVenId.Value = strVendorID_l;
            objSQLCommand.Parameters.Add(paramVenId);

            cnSQL.Open();
            objSQLCommand.ExecuteNonQuery();
            cnSQL.Close();
        }

        public void Adicionar()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnSQL = objBD.GetConnectionPVentas();
            SqlCommand objSQLCommand = new SqlCommand("GEN_INSERTARTRANSPORTEAEREO", cnSQL);
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramCodigo = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            paramCodigo.Direction = ParameterDirection.Output;
            objSQLCommand.Parameters.Add(paramCodigo);

            SqlParameter paramNombre = new SqlParameter("@NOMTRAAER", SqlDbType.VarChar, 100);
            paramNombre.Value = strNombre_l;
            objSQLCommand.Parameters.Add(paramNombre);

            SqlParameter paramVenID = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            paramVenID.Value = strVendorID_l;
            objSQLCommand.Parameters.Add(paramVenID);

            cnSQL.Open();
            objSQLCommand.ExecuteNonQuery();
            cnSQL.Close();

            // The generated code is copied into the instance only after execution, so route
            // methods called afterwards act on the new carrier; if the procedure returns 12,
            // Codigo becomes 12.
            intCodigo_l = Convert.ToInt32(paramCodigo.Value);
        }

        /// <summary>
        /// Deletes by code without needing a loaded instance.
        /// </summary>
        public static void Eliminar(int intCodigo_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnSQL = objBD.GetConnectionPVentas();
            SqlCommand objSQLCommand = new SqlCommand("GEN_ELIMINARTRANSPORTEAEREO", cnSQL);
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramCodigo = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            paramCodigo.Value = intCodigo_p;
            objSQLCommand.Parameters.Add(paramCodigo);

            cnSQL.Open();
            objSQLCommand.ExecuteNonQuery();
            cnSQL.Close();
        }

        /// <summary>
        /// No connection is opened here because Fill opens the closed connection for the query and
        /// closes it again. Results land in a table named GEN_TRANSPORTEAEREO.
        /// </summary>
        public static DataSet TraerListado()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnSQL = objBD.GetConnectionPVentas();
            SqlDataAdapter objSQLDA = new SqlDataAdapter("GEN_GETLISTADOTRANSPORTEAEREO",
                cnSQL);
            DataSet objDS = new DataSet();
            objSQLDA.Fill(objDS, "GEN_TRANSPORTEAEREO");

            return objDS;
        }

        /// <summary>
        /// Lists the carriers for one origin and destination country pair, filling the same
        /// GEN_TRANSPORTEAEREO table name as the unfiltered overload, so both results can be read
        /// the same way.
        /// </summary>
        public static DataSet TraerListado(string strPaisOrigen_p, string strPaisDestino_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnSQL = objBD.GetConnectionPVentas();
            SqlCommand objSQLCmd = new SqlCommand("GEN_GETLISTADOTRANSAEREORUTA", cnSQL);
            objSQLCmd.CommandType = CommandType.StoredProcedure;

            SqlParameter prmPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            prmPaisOrigen.Value = strPaisOrigen_p;
            objSQLCmd.Parameters.Add(prmPaisOrigen);

            SqlParameter prmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmPaisDestino.Value = strPaisDestino_p;
            objSQLCmd.Parameters.Add(prmPaisDestino);

            SqlDataAdapter objSQLDA = new SqlDataAdapter(objSQLCmd);
            DataSet objDS = new DataSet();
            objSQLDA.Fill(objDS, "GEN_TRANSPORTEAEREO");

            return objDS;
        }

        public DataSet TraerComboRutasAsignadasTransporteAereo(string strSeparador_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnSQL = objBD.GetConnectionPVentas();
            string strSQL = "SELECT * FROM GEN_GETRUTASASIGTRANSPORTEAEREO";
            // The code is written into the SQL text while the separator goes as a parameter; with
            // Codigo 7 the command reads SELECT * FROM GEN_GETRUTASASIGTRANSPORTEAEREO(7,
            // @SEPARADOR).
            strSQL = strSQL + "(" + intCodigo_l.ToString() + ", @SEPARADOR)";
            SqlCommand objSQLCmd = new SqlCommand(strSQL, cnSQL);
            objSQLCmd.CommandType = CommandType.Text;
            // A null separator is replaced by an empty string, so the function always receives a
            // string value.
            objSQLCmd.Parameters.AddWithValue("@SEPARADOR", strSeparador_p ?? "");

            SqlDataAdapter objSQLDA = new SqlDataAdapter(objSQLCmd);
            DataSet objDS = new DataSet();
            objSQLDA.Fill(objDS, "GEN_RUTASASIGTRANSPORTEAEREO");

            return objDS;
        }

        /// <summary>
        /// Counterpart of the assigned-routes query over GEN_GETRUTASDISPTRANSPORTEAEREO. It is
        /// built the same way from the stored code and the separator, and fills a table named
        /// GEN_RUTASDISPTRANSPORTEAEREO.
        /// </summary>
        public DataSet TraerComboRutasDisponiblesTransporteAereo(string strSeparador_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnSQL = objBD.GetConnectionPVentas();
            string strSQL = "SELECT * FROM GEN_GETRUTASDISPTRANSPORTEAEREO";
            strSQL = strSQL + "(" + intCodigo_l.ToString() + ", @SEPARADOR)";
            SqlCommand objSQLCmd = new SqlCommand(strSQL, cnSQL);
            objSQLCmd.CommandType = CommandType.Text;
            objSQLCmd.Parameters.AddWithValue("@SEPARADOR", strSeparador_p ?? "");

            SqlDataAdapter objSQLDA = new SqlDataAdapter(objSQLCmd);
            DataSet objDS = new DataSet();
            objSQLDA.Fill(objDS, "GEN_RUTASDISPTRANSPORTEAEREO");

            return objDS;
        }

        /// <summary>
        /// Links the route from the origin to the destination country to the stored carrier code.
        /// Call it only after the code has been loaded or assigned, since it otherwise defaults to
        /// 0.
        /// </summary>
        public void AdicionarRuta(string strPaisOrigen_p, string strPaisDestino_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnSQL = objBD.GetConnectionPVentas();
            SqlCommand objSQLCmd = new SqlCommand("GEN_ADICIONARRUTATRANSPORTEAEREO", cnSQL);
            objSQLCmd.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCodigo = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            prmCodigo.Value = intCodigo_l;
            objSQLCmd.Parameters.Add(prmCodigo);

            SqlParameter prmPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            prmPaisOrigen.Value = strPaisOrigen_p;
            objSQLCmd.Parameters.Add(prmPaisOrigen);

            SqlParameter prmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmPaisDestino.Value = strPaisDestino_p;
            objSQLCmd.Parameters.Add(prmPaisDestino);

            cnSQL.Open();
            objSQLCmd.ExecuteNonQuery();
            cnSQL.Close();
        }

        /// <summary>
        /// Removes the link between the stored code and the given country pair, using the same
        /// three parameters as AdicionarRuta.
        /// </summary>
        public void QuitarRuta(string strPaisOrigen_p, string strPaisDestino_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnSQL = objBD.GetConnectionPVentas();
            SqlCommand objSQLCmd = new SqlCommand("GEN_QUITARRUTATRANSPORTEAEREO", cnSQL);
            objSQLCmd.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCodigo = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            prmCodigo.Value = intCodigo_l;
            objSQLCmd.Parameters.Add(prmCodigo);

            SqlParameter prmPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            prmPaisOrigen.Value = strPaisOrigen_p;
            objSQLCmd.Parameters.Add(prmPaisOrigen);

            SqlParameter prmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmPaisDestino.Value = strPaisDestino_p;
            objSQLCmd.Parameters.Add(prmPaisDestino);

            cnSQL.Open();
            objSQLCmd.ExecuteNonQuery();
            cnSQL.Close();
        }
    }
}
