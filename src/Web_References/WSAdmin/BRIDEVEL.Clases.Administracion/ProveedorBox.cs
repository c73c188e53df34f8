/*
 * Holds a type number, name and active flag, and lists rows from GEN_GETLISTADOPROVEEDORBOX as a
 * DataSet.
 */
using System.Data;
using System.Data.SqlClient;

namespace BRIDEVEL.Clases.Administracion
{
	/// <summary>
	/// Summary description for ProveedorBox.
	/// </summary>
	public class ProveedorBox
	{
		private int intTipo; 
		private string strNombre;
		private bool blnActivo;
		

		public int Tipo
		{
			get { return intTipo; }
			set { intTipo = value; }
		}

		public string Nombre
		{
			get { return strNombre; }
			set { strNombre = value; }
		}

		public bool Activo
		{
			get { return blnActivo; }
			set { blnActivo = value; }
		}
		public static DataSet TraerListadoProveedores()
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD_l = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection objConn_l = objBD_l.GetConnectionPVentas();

			// The procedure name runs as a parameterless text batch. Fill opens and closes the
			// connection, and the rows go into a table named GEN_PROVEEDORBOX rather than one
			// named after the procedure.
			SqlDataAdapter objAdapter_l = new SqlDataAdapter("GEN_GETLISTADOPROVEEDORBOX", objConn_l);
			DataSet objDataset_l = new DataSet();
			objAdapter_l.Fill(objDataset_l,"GEN_PROVEEDORBOX"); 
			return objDataset_l;

		}

		public ProveedorBox()
		{}
	}
}
