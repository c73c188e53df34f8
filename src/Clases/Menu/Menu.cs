/*
 * Holds a parent and a child menu entry as four plain properties, and reads menu data through
 * stored procedures on the connection that BDAcceso supplies. TraerListadoMenu fills a DataSet
 * from SEG_GETLISTADOMENUOPCIONES. TraerOpcionMenu maps a URL to an option code through an output
 * parameter. Neither method reads or writes the four properties, so the two halves of the class
 * are independent.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;


namespace BRIDEVEL.Clases.Menu
{
	public class Menu
	{
		#region Descripción
		///Mòdulo: Clases
		///Descripcion: Clase que define el Mene principal.
		#endregion 
		#region Constructores
		public Menu()
		{
		}
		#endregion

		#region Propiedades
		private string strNompadre_g="";
		private string strNomhijo_g="";
		private int intCodpadre_g;
		private int intCodhijo_g;
		public int CodigoPadre
		{
			set
			{
				intCodpadre_g=value; 
			}
			get{	return intCodpadre_g;}
		}
		public string NombrePadre
		{
			set
			{
				strNompadre_g=value; 
			}
			get{	return strNompadre_g;}
		}
		public int CodigoHijo
		{
			set
			{
				intCodhijo_g=value; 
			}
			get{	return intCodhijo_g;}
		}
		public string NombreHijo
		{
			set
			{
				strNomhijo_g=value; 
			}
			get{	return strNomhijo_g;}
		}
		#endregion


		#region MétodosPublicos
		public  DataSet TraerListadoMenu()
		{
			#region Código
			
			//---Crear la Conexion
			BDAcceso objBD=new BDAcceso();
			SqlConnection objCon=objBD.GetConnectionPVentas();
			
			//---Crear el Adaptador
			SqlDataAdapter objAdapter=new SqlDataAdapter("SEG_GETLISTADOMENUOPCIONES",objCon);
			
			//---llenar dataset
			DataSet ds=new DataSet();
			// Fill opens a closed connection and closes it again by itself, so no explicit Open is
			// needed here. The rows land in a table named SEG_MENU, which callers look up by that
			// name.
			objAdapter.Fill(ds,"SEG_MENU");
			return(ds);
			#endregion

		}
		public int TraerOpcionMenu(string pstrUrl)
		{
			#region Código
			try
			{
				//---Create an instance of SqlConnection
				BDAcceso objBD=new BDAcceso();
				SqlConnection objCon=objBD.GetConnectionPVentas();   
			
				//---Create a SqlCommand object
				SqlCommand objCommand=new SqlCommand("SEG_GETOPCIONMENU",objCon);
				//---Specifies the type of command is a store procedure
				objCommand.CommandType=CommandType.StoredProcedure;

				//---Add parameters																																		
				SqlParameter pNombre=new SqlParameter("@DIRURLMEN",SqlDbType.VarChar,1000);
				pNombre.Value=pstrUrl;
				objCommand.Parameters.Add(pNombre);								
		
				SqlParameter pCodigo=new SqlParameter("@CODOPC",SqlDbType.Int);
				pCodigo.Direction=ParameterDirection.Output;
				objCommand.Parameters.Add(pCodigo);
							
				objCon.Open();
			
				objCommand.ExecuteNonQuery();
				objCon.Close();
				return Convert.ToInt32(pCodigo.Value);
			}
			catch(Exception)
			{
				// Any failure returns -1 instead of throwing. This includes a NULL @CODOPC, which
				// Convert.ToInt32 cannot convert, so callers must test for -1.
				return -1;
			}
			#endregion
		}	
		#endregion	
	}
}
