/*
 * Looks up one configuration row by type and country code through
 * GEN_GETPARAMETROSWSBYTIPOANDCODPAI, and returns null when no row matches.
 */
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;


namespace BRIDEVEL.Clases.Administracion
{
	/// <summary>
	/// Summary description for ParametrosWS.
	/// </summary>
	public class ParametrosWS
	{
		public ParametrosWS()
		{
		}

		/// <summary>
		/// The connection is opened before Fill, so Fill leaves it open and the finally block
		/// closes it even if Fill throws. Only the first row is returned, and any further rows are
		/// dropped.
		/// </summary>
		public static DataRow TraerParametrosWSPorTipoPais(string pTipo, string pPais)
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD_l = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection objConn_l = objBD_l.GetConnectionPVentas();
			objConn_l.Open();
			SqlCommand objComm_l = new SqlCommand("GEN_GETPARAMETROSWSBYTIPOANDCODPAI", objConn_l);
			objComm_l.CommandType = CommandType.StoredProcedure;   

			SqlParameter objParam1 = new SqlParameter("@PTIPO", SqlDbType.VarChar, 30);
			objParam1.Value = pTipo;
			objComm_l.Parameters.Add(objParam1);

			SqlParameter objParam2 = new SqlParameter("@PCODPAI", SqlDbType.VarChar, 3);
			objParam2.Value = pPais;
			objComm_l.Parameters.Add(objParam2);

			SqlDataAdapter objSQLAdapter_l = new SqlDataAdapter(objComm_l);
			DataSet objDataset_l = new DataSet();
			try
			{
				objSQLAdapter_l.Fill(objDataset_l, "PARAMETROSWS");
			}
			finally
			{
				objConn_l.Close();
			}

			if (objDataset_l.Tables["PARAMETROSWS"].Rows.Count == 0)
				return null;
			else
				return objDataset_l.Tables["PARAMETROSWS"].Rows[0];
		}
	}
}
