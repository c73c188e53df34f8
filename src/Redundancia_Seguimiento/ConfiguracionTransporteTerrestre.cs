/*
 * Manages land transport records (code, name, vendor id) through stored procedures and
 * table-valued functions on the connection from BDAcceso.GetConnectionPVentas. Building an
 * instance from a code loads its name and vendor id through output parameters. Adicionar inserts
 * the current fields and takes the generated code, and Actualizar writes them back under the
 * current code. The country methods work on the code held in the instance, so that code must be
 * loaded, generated or set first. Every method gets its own connection for a single command.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Administracion
{
    public class TransporteTerrestre
    {
        private int     intCodigo_l;
        private string  strNombre_l;
        private string  strVendorID_l;

        #region Propiedades

        public int Codigo
        {
            get { return intCodigo_l;}
            set { intCodigo_l = value;}
        }

        public string Nombre
        {
            get { return strNombre_l;}
            set { strNombre_l = value;}
        }

        public string VendorID
        {
            get { return strVendorID_l;}
            set { strVendorID_l = value;}
        }

        #endregion


        #region Constructores
        public TransporteTerrestre()
        {}

        public TransporteTerrestre(int intCodigo_p)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objConsulta = objConexion.GetConnectionPVentas();

            SqlCommand objComando;
            objComando = new SqlCommand("GEN_GETTRANSPORTETERRESTRE", objConsulta);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametro = new SqlParameter("@CODTRATER", SqlDbType.Int);
            objParametro.Value = intCodigo_p;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@NOMTRATER", SqlDbType.VarChar, 100);
            objParametro.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            objParametro.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametro);

            objConsulta.Open();
            objComando.ExecuteNonQuery();
            // Output values are read after Close; they are already filled once ExecuteNonQuery
            // returns. A database NULL comes back as DBNull, whose ToString gives an empty string
            // rather than null.
            objConsulta.Close();

            intCodigo_l = intCodigo_p;
            strNombre_l = objComando.Parameters["@NOMTRATER"].Value.ToString();
            strVendorID_l = objComando.Parameters["@VENID"].Value.ToString();
        }
        #endregion

        #region Metodos Públicos

        /// <summary>
        /// Sends the fields as currently held. intCodigo_l selects the row, so it must come from
        /// the loading constructor, Adicionar or the Codigo setter.
        /// </summary>
        public void Actualizar()
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objConsulta = objConexion.GetConnectionPVentas();

            SqlCommand objComando;
            objComando = new SqlCommand("GEN_ACTUALIZARTRANSTERRESTRE", objConsulta);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametro = new SqlParameter("@CODTRATER", SqlDbType.Int);
            objParametro.Value = intCodigo_l;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@NOMTRATER", SqlDbType.VarChar, 100);
            objParametro.Value = strNombre_l;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            objParametro.Value = strVendorID_l;
            objComando.Parameters.Add(objParametro);

            objConsulta.Open();
            objComando.ExecuteNonQuery();
            objConsulta.Close();
        }

        /// <summary>
        /// The code is an output parameter, so any Codigo set beforehand is replaced by the value
        /// the procedure returns. Convert.ToInt32 throws if that value comes back as DBNull.
        /// </summary>
        public void Adicionar()
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objConsulta = objConexion.GetConnectionPVentas();

            SqlCommand objComando;
            objComando = new SqlCommand("GEN_INSERTARTRANSTERRESTRE", objConsulta);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametro = new SqlParameter("@CODTRATER", SqlDbType.Int);
            objParametro.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@NOMTRATER", SqlDbType.VarChar, 100);
            objParametro.Value = strNombre_l;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            objParametro.Value = strVendorID_l;
            objComando.Parameters.Add(objParametro);

            objConsulta.Open();
            objComando.ExecuteNonQuery();
            objConsulta.Close();

            intCodigo_l = Convert.ToInt32(objComando.Parameters["@CODTRATER"].Value);
        }

        /// <summary>
        /// Static because it needs only the code, not a loaded instance.
        /// </summary>
        public static void Eliminar(int intCodigo_p)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objConsulta = objConexion.GetConnectionPVentas();

            SqlCommand objComando;
            objComando = new SqlCommand("GEN_ELIMINARTRANSTERRESTRE", objConsulta);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametro = new SqlParameter("@CODTRATER", SqlDbType.Int);
            objParametro.Value = intCodigo_p;
            objComando.Parameters.Add(objParametro);

            objConsulta.Open();
            objComando.ExecuteNonQuery();
            objConsulta.Close();
        }

        /// <summary>
        /// The adapter gets the procedure name as plain command text with no parameters, which SQL
        /// Server runs as a call to that procedure. Fill opens and closes the connection itself and
        /// names the table GEN_TransporteTerrestre.
        /// </summary>
        public static DataSet TraerListado()
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objConsulta = objConexion.GetConnectionPVentas();

            SqlDataAdapter objAdapter;
            objAdapter = new SqlDataAdapter("GEN_GETLISTADOTRANSTERRESTRE", objConsulta);

            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "GEN_TransporteTerrestre");

            return objDataSet;
        }

        /// <summary>
        /// Selects from a table-valued function with the instance's code written into the query
        /// text. For example, code 12 gives SELECT * FROM GEN_GETPAISESASIGTRANSTERRESTRE(12). With
        /// a zero code (the default after the parameterless constructor), the query asks for code
        /// 0.
        /// </summary>
        public DataSet TraerComboPaisesAsignados()
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objConsulta = objConexion.GetConnectionPVentas();

            SqlDataAdapter objAdapter;
            SqlCommand objComando = new SqlCommand("SELECT * FROM GEN_GETPAISESASIGTRANSTERRESTRE" + "(" + intCodigo_l.ToString() + ")", objConsulta);
            objComando.CommandType = CommandType.Text;
            objAdapter = new SqlDataAdapter(objComando);

            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "GEN_PAISESASIGTRANSTERRESTRE");

            return objDataSet;
        }

        /// <summary>
        /// Same pattern as TraerComboPaisesAsignados, against GEN_GETPAISESDISPTRANSTERRESTRE,
        /// filled into a table of that name.
        /// </summary>
        public DataSet TraerComboPaisesDisponibles()
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objConsulta = objConexion.GetConnectionPVentas();

            SqlDataAdapter objAdapter;
            SqlCommand objComando = new SqlCommand("SELECT * FROM GEN_GETPAISESDISPTRANSTERRESTRE" + "(" + intCodigo_l.ToString() + ")", objConsulta);
            objComando.CommandType = CommandType.Text;
            objAdapter = new SqlDataAdapter(objComando);

            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "GEN_PAISESDISPTRANSTERRESTRE");

            return objDataSet;
        }

        /// <summary>
        /// Sends the current code, a country code of up to three characters and an origin type.
        /// QuitarPais sends the same three values to GEN_QUITARPAISTRANSTERRESTRE, so both need the
        /// code set first.
        /// </summary>
        public void AdicionarPais(string strPais_p, int intTipoOrigen_p)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objConsulta = objConexion.GetConnectionPVentas();

            SqlCommand objComando;
            objComando = new SqlCommand("GEN_ADICIONARPAISTRANSTERRESTRE", objConsulta);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametro = new SqlParameter("@CODTRATER", SqlDbType.Int);
            objParametro.Value = intCodigo_l;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objParametro.Value = strPais_p;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@INDTIPORI", SqlDbType.Int);
            objParametro.Value = intTipoOrigen_p;
            objComando.Parameters.Add(objParametro);

            objConsulta.Open();
            objComando.ExecuteNonQuery();
            objConsulta.Close();
        }

        public void QuitarPais(string strPais_p, int intTipoOrigen_p)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objConsulta = objConexion.GetConnectionPVentas();

            SqlCommand objComando;
            objComando = new SqlCommand("GEN_QUITARPAISTRANSTERRESTRE", objConsulta);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametro = new SqlParameter("@CODTRATER", SqlDbType.Int);
            objParametro.Value = intCodigo_l;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objParametro.Value = strPais_p;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@INDTIPORI", SqlDbType.Int);
            objParametro.Value = intTipoOrigen_p;
            objComando.Parameters.Add(objParametro);

            objConsulta.Open();
            objComando.ExecuteNonQuery();
            objConsulta.Close();
        }

        #endregion
    }
}
