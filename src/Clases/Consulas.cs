/*
 * Runs fixed read-only queries for the reporting screens: the distinct years that have guide
 * records, the names of the reports, and report data. The data comes from one of four report
 * procedures chosen by code. Every method is static and builds its own connection through
 * BDAcceso.GetConnectionPVentas.
 */
using System.Web;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases
{
    public class Consultas
    {
        public Consultas()
		{
		}
		/// <summary>
		/// Returns one row per distinct year of FECREGGUI, as four-character text, newest first.
		/// Sorting the text gives the same order as sorting the numbers, because every value has
		/// exactly four digits.
		/// </summary>
		public static DataSet TraeAnosRegistrados()
		{
			BDAcceso objConexion = new BDAcceso();
			SqlConnection sqlCnn = objConexion.GetConnectionPVentas();
			SqlCommand sqlCmm = new SqlCommand("SELECT distinct(CAST(YEAR(FECREGGUI) AS varchar(4))) AS FECREGGUI FROM ENV_GUIA ORDER BY CAST(YEAR(FECREGGUI) AS varchar(4)) DESC", sqlCnn);
			sqlCmm.CommandType = CommandType.Text;
			SqlDataAdapter sqlDAd = new SqlDataAdapter(sqlCmm);
			DataSet dtsEnv = new DataSet();
			sqlDAd.Fill(dtsEnv, "GEN_ANOS");
			return dtsEnv;
		}
		/// <summary>
		/// Opens the connection itself because ExecuteReader, unlike an adapter's Fill, needs an
		/// open connection. It returns the first row's NOMREPORTE, or null when the code matches no
		/// report.
		/// </summary>
		public static string TraeNomReporte(int codReporte )
		{
		    string retorno;
			BDAcceso objConexion = new BDAcceso();
			SqlConnection sqlCnn = objConexion.GetConnectionPVentas();
			sqlCnn.Open();
			SqlCommand sqlCmm = new SqlCommand("SELECT NOMREPORTE FROM  SEG_REPORTES where CODREPORTE = @CODREPORTE",sqlCnn);
			sqlCmm.CommandType = CommandType.Text;
			sqlCmm.Parameters.Add(new SqlParameter("@CODREPORTE",SqlDbType.Int));
			sqlCmm.Parameters["@CODREPORTE"].Value = codReporte;
			SqlDataReader dr;
            dr = sqlCmm.ExecuteReader();
			// Only the first row is read, so if several rows share one code, the others are
			// ignored.
			if (dr.Read()) { retorno = dr.GetString(0); } else { retorno = null; }
			dr.Close();
			sqlCnn.Close();
			return retorno;
		}
		public static DataSet TraeReportes()
		{
			BDAcceso objConexion = new BDAcceso();
			SqlConnection sqlCnn = objConexion.GetConnectionPVentas();
			SqlCommand sqlCmm = new SqlCommand("SELECT CODREPORTE, NOMREPORTE FROM  SEG_REPORTES", sqlCnn);
			sqlCmm.CommandType = CommandType.Text;
			SqlDataAdapter sqlDAd = new SqlDataAdapter(sqlCmm);
			DataSet dtsEnv = new DataSet();
			sqlDAd.Fill(dtsEnv, "GEN_REPORTES");
			return dtsEnv;
		}
		public static DataSet TraeDataReporte( int mes , int ano , string codRuta, int codReporte,string codOficina,string codItem,string codRegional)
		{
			BDAcceso objConexion = new BDAcceso();
			SqlConnection sqlCnn = objConexion.GetConnectionPVentas();
			string sql = "";
			if (codReporte == 1){ sql = "sp_Reportes_Ventas @MES,@ANO,@CODOFICINA,@CODRUTA,@CODREGIONAL"; }
			if (codReporte == 2){ sql = "sp_Reportes_Libras @MES,@ANO,@CODOFICINA,@CODRUTA,@CODREGIONAL"; }
			if (codReporte == 3){ sql = "sp_Reportes_Tipo_Envio @MES,@ANO,@CODOFICINA,@CODRUTA,@CODITEM,@CODREGIONAL";}
			if (codReporte == 4){ sql = "sp_Reportes_Tipo_Ent_Doc @MES,@ANO,@CODOFICINA,@CODRUTA,@CODITEM,@CODREGIONAL"; }
			SqlCommand sqlCmm = new SqlCommand(sql, sqlCnn);
			sqlCmm.CommandType = CommandType.Text;
			// All six parameters are always added. SqlClient sends every one of them, and the
			// parameters that the chosen text does not reference are simply ignored.
			sqlCmm.Parameters.AddWithValue("@MES", mes);
			sqlCmm.Parameters.AddWithValue("@ANO", ano);
			// The null-coalescing operator replaces a null argument with an empty string. That way
			// each parameter carries a value, because a null Value would not be sent at all.
			sqlCmm.Parameters.AddWithValue("@CODOFICINA", codOficina ?? "");
			sqlCmm.Parameters.AddWithValue("@CODRUTA", codRuta ?? "");
			sqlCmm.Parameters.AddWithValue("@CODITEM", codItem ?? "");
			sqlCmm.Parameters.AddWithValue("@CODREGIONAL", codRegional ?? "");
			SqlDataAdapter sqlDAd = new SqlDataAdapter(sqlCmm);
			DataSet dtsEnv = new DataSet();
			sqlDAd.Fill(dtsEnv,"GEN_DATAGRI");
			return dtsEnv;
		}
    }
}
