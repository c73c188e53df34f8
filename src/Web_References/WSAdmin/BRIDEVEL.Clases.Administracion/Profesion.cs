/*
 * Holds a profession id and name, and lists professions from the sales database as a DataSet.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace BRIDEVEL.Clases.Administracion
{
	/// <summary>
	/// Summary description for Profesion.
	/// </summary>
	public class Profesion
	{
		private Int64 intId; 
		private String strNameProfesion;

		public long id
		{
			get { return intId; }
			set { intId = value; }
		}

		public String NameProfesion
		{
			get { return strNameProfesion; }
			set { strNameProfesion = value; }
		}

		public static DataSet TraerListadoProfesion()
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD_l = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection objConn_l = objBD_l.GetConnectionPVentas();

			// The procedure name is sent as a text batch, which SQL Server runs as a call; Fill
			// opens and closes the connection, and the rows go into a table named CLI_PROFESIONES.
			SqlDataAdapter objAdapter_l = new SqlDataAdapter("GEN_GETLISTADOPROFESIONES", objConn_l);
			DataSet objDataset_l = new DataSet();
			objAdapter_l.Fill(objDataset_l,"CLI_PROFESIONES"); 
			return objDataset_l;

		}

		public Profesion()
		{}
	}
}
