//---------------------------------------------------------------------------------------
//    Sistema           : BRIDEVEL
//    Nombre del Fichero: Consultas.cs
//    Objetivo          : Acceso a datos general del sistema
//---------------------------------------------------------------------------------------

using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Sql;
using System.Data.SqlTypes;
//Se incluye los namespace respectivos.
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Clases;

namespace BRIDEVEL.Clases
{
	/// <summary>
	/// Static helpers for the reporting screens. Each call gets a fresh connection from
	/// BDAcceso.GetConnectionPVentas and returns its result, and the empty instance constructor
	/// holds no state.
	/// </summary>
	public class Consultas
	{
		public Consultas()
		{
		}
        /// <summary>
        /// Lists each distinct registration year found in ENV_GUIA.FECREGGUI as a four-character
        /// string, newest first, in a table named GEN_ANOS. Fill opens the closed connection itself
        /// and closes it again afterwards.
        /// </summary>
        public static DataSet TraeAnosRegistrados()
        {
            BDAcceso oBD = new BDAcceso();
            SqlConnection SPV = oBD.GetConnectionPVentas();
            SqlCommand InCMD1 = new SqlCommand("SELECT distinct(CAST(YEAR(FECREGGUI) AS varchar(4))) AS FECREGGUI FROM ENV_GUIA ORDER BY CAST(YEAR(FECREGGUI) AS varchar(4)) DESC", SPV);
            InCMD1.CommandType = CommandType.Text;
            
            SqlDataAdapter adap = new SqlDataAdapter(InCMD1);
            DataSet DSdo = new DataSet();

            adap.Fill(DSdo, "GEN_ANOS");
            return DSdo;
        }
        public static DataSet TraeReportes()
        {
            BDAcceso oBD = new BDAcceso();
            SqlConnection SPV = oBD.GetConnectionPVentas();
            // Loads every code and name from SEG_REPORTES into GEN_REPORTES. There is no ORDER BY,
            // so the server decides the row order.
            SqlCommand InCMD1 = new SqlCommand("SELECT CODREPORTE, NOMREPORTE FROM  SEG_REPORTES", SPV);
            InCMD1.CommandType = CommandType.Text;

            SqlDataAdapter adap = new SqlDataAdapter(InCMD1);
            DataSet DSdo = new DataSet();

            adap.Fill(DSdo, "GEN_REPORTES");
            return DSdo;
        }

        public static string TraeNomReporte(int codReporte)
        {
            string sNomRepor;
            BDAcceso oBD = new BDAcceso();
            SqlConnection SPV = oBD.GetConnectionPVentas();
            // The connection is opened by hand because ExecuteReader, unlike Fill, needs an
            // already open connection.
            SPV.Open();
            SqlCommand InCMD1 = new SqlCommand("SELECT NOMREPORTE FROM  SEG_REPORTES where CODREPORTE = @CODREPORTE", SPV);
            InCMD1.CommandType = CommandType.Text;
            InCMD1.Parameters.Add(new SqlParameter("@CODREPORTE", SqlDbType.Int));
            InCMD1.Parameters["@CODREPORTE"].Value = codReporte;                        
            SqlDataReader objDR = InCMD1.ExecuteReader();
            // Only the first matching row is read. When no report has this code the method returns
            // null rather than throwing.
            if (objDR.Read())
            {
                sNomRepor = objDR.GetString(0);
            }
            else
            {
                sNomRepor = null;
            }
            objDR.Close();
            SPV.Close();
            return sNomRepor;

        }

        ///Aqui solo se le pasan los valores os paremetros, los demas devuelven el sp;
        public static DataSet TraeDataReporte(int mes, int ano, string codRuta, int codReporte, string codOficina, string codItem, string codRegional)
        {
            BDAcceso oBD = new BDAcceso();
            SqlConnection SPV = oBD.GetConnectionPVentas();
            string sqlSp = "";

            // codReporte picks the stored procedure to run. Codes 1 and 2 take five arguments, and
            // codes 3 and 4 also take @CODITEM. Any other code leaves sqlSp empty, so the command
            // has no text to run.
            if (codReporte == 1)
                sqlSp = "sp_Reportes_Ventas @MES,@ANO,@CODOFICINA,@CODRUTA,@CODREGIONAL";


            if (codReporte == 2)
                sqlSp = "sp_Reportes_Libras  @MES,@ANO,@CODOFICINA,@CODRUTA,@CODREGIONAL";


            if (codReporte == 3)
                sqlSp = "sp_Reportes_Tipo_Envio  @MES,@ANO,@CODOFICINA,@CODRUTA,@CODITEM,@CODREGIONAL";


            if (codReporte == 4)
                sqlSp = "sp_Reportes_Tipo_Ent_Doc  @MES,@ANO,@CODOFICINA,@CODRUTA,@CODITEM,@CODREGIONAL";


            // The procedure is run as a text command with positional arguments bound to the named
            // parameters. All six parameters are always added, so for codes 1 and 2 @CODITEM is
            // supplied but never referenced in the text.
            SqlCommand cmdReporte = new SqlCommand(sqlSp, SPV) { CommandType = CommandType.Text };
            cmdReporte.Parameters.AddWithValue("@MES", mes);
            cmdReporte.Parameters.AddWithValue("@ANO", ano);
            // Null filters are sent as empty strings so that every referenced parameter carries a
            // value; what an empty filter means is left to the procedure.
            cmdReporte.Parameters.AddWithValue("@CODOFICINA", codOficina ?? "");
            cmdReporte.Parameters.AddWithValue("@CODRUTA", codRuta ?? "");
            cmdReporte.Parameters.AddWithValue("@CODITEM", codItem ?? "");
            cmdReporte.Parameters.AddWithValue("@CODREGIONAL", codRegional ?? "");

            SqlDataAdapter adap = new SqlDataAdapter(cmdReporte);
            DataSet DSdo = new DataSet();

            // Results land in GEN_DATAGRI. If the procedure returns several result sets, Fill adds
            // further tables named GEN_DATAGRI1, GEN_DATAGRI2 and so on.
            adap.Fill(DSdo, "GEN_DATAGRI");

            return DSdo;
        }
        
	}
}
