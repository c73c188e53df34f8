/*
 * Stores one profile (user group) record and maps it onto stored procedures, using connections
 * from BDAcceso.GetConnectionPVentas. The instance methods take their input from fields set
 * through the properties, so callers must set those properties first. Update and delete use
 * Codigo, insert uses Nombre and Descripcion, and the per-user link methods use Codigo together
 * with Usuario. TieneGrupoUsuario and the listing methods take their input as arguments, or need
 * none. Each method builds its own connection, and no connection is shared across calls.
 */
using System;
using System.Collections.Generic;

namespace BRIDEVEL.Clases.Seguridad
{
	public class Perfil
	{
		#region Variables

		private int intCodigo_g = 0;
		/// <summary>
		/// User code, read only by the two per-user link methods.
		/// </summary>
		private int intCodigoUsuario_g = 0;
		private string strNombre_g = "";
		private string strDescripcion_g = "";


		public const int AccesoTotalConsultas = 9;

		#endregion

		#region Propiedades

		public int Codigo
		{
			get
			{
				return intCodigo_g;
			}
			set
			{
				intCodigo_g = value;
			}
		}

		/// <summary>
		/// Wraps intCodigoUsuario_g; set it together with Codigo before linking or unlinking a
		/// user.
		/// </summary>
		public int Usuario
		{
			get
			{
				return intCodigoUsuario_g;
			}
			set
			{
				intCodigoUsuario_g = value;
			}
		}

		public string Nombre
		{
			get
			{
				return strNombre_g;
			}
			set
			{
				strNombre_g = value;
			}
		}

		public string Descripcion
		{
			get
			{
				return strDescripcion_g;
			}
			set
			{
				strDescripcion_g = value;
			}
		}

		#endregion

		#region Constructores
		public Perfil()
		{

		}
		#endregion	

		#region Metodos

		/// <summary>
		/// Sends Codigo, Nombre and Descripcion to SEG_ACTUALIZAPERFILES and always returns an
		/// empty string. The name and description parameters are VarChar sized 40, so an input
		/// value longer than 40 characters is cut to 40 when sent.
		/// </summary>
		public string ActualizarPerfil()
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD = new Componentes.BD.BDAcceso();
			System.Data.SqlClient.SqlConnection cnn = objBD.GetConnectionPVentas();
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("SEG_ACTUALIZAPERFILES", cnn);
			cmd.CommandType = System.Data.CommandType.StoredProcedure;

			System.Data.SqlClient.SqlParameter parCodigo = new System.Data.SqlClient.SqlParameter("@CODGRUUSU", System.Data.SqlDbType.SmallInt);
			parCodigo.Value = intCodigo_g;
			cmd.Parameters.Add(parCodigo);

			System.Data.SqlClient.SqlParameter parNombre = new System.Data.SqlClient.SqlParameter("@NOMGRUUSU", System.Data.SqlDbType.VarChar, 40);
			parNombre.Value = strNombre_g;
			cmd.Parameters.Add(parNombre);

			System.Data.SqlClient.SqlParameter parDescripcion = new System.Data.SqlClient.SqlParameter("@DESGRUUSU", System.Data.SqlDbType.VarChar, 40);
			parDescripcion.Value = strDescripcion_g;
			cmd.Parameters.Add(parDescripcion);

			// The connection is opened only after all parameters are attached and is closed right
			// after the command runs.
			cnn.Open();
			cmd.ExecuteNonQuery();
			cnn.Close();


			return "";
		}

		/// <summary>
		/// Creates a profile from Nombre and Descripcion only. No code is passed in or read back,
		/// so Codigo on this object keeps its old value after the insert.
		/// </summary>
		public string InsertarPerfil()
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD = new Componentes.BD.BDAcceso();
			System.Data.SqlClient.SqlConnection cnn = objBD.GetConnectionPVentas();
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("SEG_INSERTAPERFILES", cnn);
			cmd.CommandType = System.Data.CommandType.StoredProcedure;

			System.Data.SqlClient.SqlParameter parNombre = new System.Data.SqlClient.SqlParameter("@NOMGRUUSU", System.Data.SqlDbType.VarChar, 40);
			parNombre.Value = strNombre_g;
			cmd.Parameters.Add(parNombre);

			System.Data.SqlClient.SqlParameter parDescripcion = new System.Data.SqlClient.SqlParameter("@DESGRUUSU", System.Data.SqlDbType.VarChar, 40);
			parDescripcion.Value = strDescripcion_g;
			cmd.Parameters.Add(parDescripcion);

			cnn.Open();
			cmd.ExecuteNonQuery();
			cnn.Close();

			return "";
		}

		/// <summary>
		/// Deletes the profile whose code is in Codigo by calling SEG_ELIMINAPERFILES. With the
		/// default Codigo of 0, it sends 0.
		/// </summary>
		public string EliminarPerfil()
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD = new Componentes.BD.BDAcceso();
			System.Data.SqlClient.SqlConnection cnn = objBD.GetConnectionPVentas();
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("SEG_ELIMINAPERFILES", cnn);
			cmd.CommandType = System.Data.CommandType.StoredProcedure;

			System.Data.SqlClient.SqlParameter parCodigo = new System.Data.SqlClient.SqlParameter("@CODGRUUSU", System.Data.SqlDbType.SmallInt);
			parCodigo.Value = intCodigo_g;
			cmd.Parameters.Add(parCodigo);

			cnn.Open();
			cmd.ExecuteNonQuery();
			cnn.Close();
			return "";
		}

		/// <summary>
		/// Links the user in Usuario to the group in Codigo through SEG_INSERTARUSUARIOGRUPO.
		/// Unlike the profile methods, both codes are sent as Int.
		/// </summary>
		public void InsertarPerfilPorUsuario()
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD = new Componentes.BD.BDAcceso();
			System.Data.SqlClient.SqlConnection cnn = objBD.GetConnectionPVentas();
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("SEG_INSERTARUSUARIOGRUPO", cnn);
			cmd.CommandType = System.Data.CommandType.StoredProcedure;

			System.Data.SqlClient.SqlParameter parCodigo = new System.Data.SqlClient.SqlParameter("@CODGRUUSU", System.Data.SqlDbType.Int);
			parCodigo.Value = intCodigo_g;
			cmd.Parameters.Add(parCodigo);

			System.Data.SqlClient.SqlParameter parCodUsu = new System.Data.SqlClient.SqlParameter("@CODUSU", System.Data.SqlDbType.Int);
			parCodUsu.Value = intCodigoUsuario_g;
			cmd.Parameters.Add(parCodUsu);

			cnn.Open();
			cmd.ExecuteNonQuery();
			cnn.Close();
		}

		/// <summary>
		/// Removes the link between Usuario and Codigo through SEG_ELIMINARUSUARIOGRUPO, with the
		/// same two Int parameters as the insert.
		/// </summary>
		public void EliminarPerfilPorUsuario()
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD = new Componentes.BD.BDAcceso();
			System.Data.SqlClient.SqlConnection cnn = objBD.GetConnectionPVentas();
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("SEG_ELIMINARUSUARIOGRUPO", cnn);
			cmd.CommandType = System.Data.CommandType.StoredProcedure;

			System.Data.SqlClient.SqlParameter parCodigo = new System.Data.SqlClient.SqlParameter("@CODGRUUSU", System.Data.SqlDbType.Int);
			parCodigo.Value = intCodigo_g;
			cmd.Parameters.Add(parCodigo);

			System.Data.SqlClient.SqlParameter parCodUsu = new System.Data.SqlClient.SqlParameter("@CODUSU", System.Data.SqlDbType.Int);
			parCodUsu.Value = intCodigoUsuario_g;
			cmd.Parameters.Add(parCodUsu);

			cnn.Open();
			cmd.ExecuteNonQuery();
			cnn.Close();
		}

		/// <summary>
		/// Static check that needs no instance. ExecuteScalar returns null only when the procedure
		/// yields no rows, so any returned row counts as true, including one whose first column is
		/// DBNull. For example, no rows gives false, and one row gives true.
		/// </summary>
		public static bool TieneGrupoUsuario(int intCodigoGrupo_p, int intCodigoUsuario_p)
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD = new Componentes.BD.BDAcceso();
			System.Data.SqlClient.SqlConnection cnn = objBD.GetConnectionPVentas();
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("SEG_GETTIENEGRUPOUSUARIO", cnn);
			cmd.CommandType = System.Data.CommandType.StoredProcedure;

			System.Data.SqlClient.SqlParameter parCodigo = new System.Data.SqlClient.SqlParameter("@CODGRUUSU", System.Data.SqlDbType.SmallInt);
			parCodigo.Value = intCodigoGrupo_p;
			cmd.Parameters.Add(parCodigo);

			System.Data.SqlClient.SqlParameter parCodUsu = new System.Data.SqlClient.SqlParameter("@CODUSU", System.Data.SqlDbType.SmallInt);
			parCodUsu.Value = intCodigoUsuario_p;
			cmd.Parameters.Add(parCodUsu);

			cnn.Open();
			// The bool is computed before Close, since the scalar must be read while the
			// connection is open.
			bool blnTiene = (cmd.ExecuteScalar() != null);
			cnn.Close();
			return blnTiene;
		}

		/// <summary>
		/// Returns an ArrayList of boxed Int32 values, one for each row's first column.
		/// Convert.ToInt32 turns a SmallInt or string column into an int. When there are no rows,
		/// the list is empty.
		/// </summary>
		public System.Collections.IEnumerable TraerGruposUsuario(int intCodigoUsuario_p)
		{
			System.Collections.ArrayList ListForms = new System.Collections.ArrayList();

			BRIDEVEL.Componentes.BD.BDAcceso objBD = new Componentes.BD.BDAcceso();
			System.Data.SqlClient.SqlConnection cnn = objBD.GetConnectionPVentas();
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("SEG_GETGRUPOSUSUARIO", cnn);
			cmd.CommandType = System.Data.CommandType.StoredProcedure;

			System.Data.SqlClient.SqlParameter parCodUsu = new System.Data.SqlClient.SqlParameter("@CODUSU", System.Data.SqlDbType.SmallInt);
			parCodUsu.Value = intCodigoUsuario_p;
			cmd.Parameters.Add(parCodUsu);

			cnn.Open();
			System.Data.SqlClient.SqlDataReader objread = cmd.ExecuteReader();
			while (objread.Read())
			{
				ListForms.Add(Convert.ToInt32(objread.GetValue(0)));
			}
			// Closing the connection also ends the open reader.
			cnn.Close();
			return ListForms;
		}

		/// <summary>
		/// The adapter runs the text as a plain batch that calls SEG_GETLISTADOPERFILES with the
		/// literal page name as its argument. Fill opens and closes the connection itself.
		/// </summary>
		public System.Data.DataSet TraerListadoPerfiles()
		{

			BRIDEVEL.Componentes.BD.BDAcceso objBD = new Componentes.BD.BDAcceso();
			System.Data.SqlClient.SqlConnection cnn = objBD.GetConnectionPVentas();
			System.Data.SqlClient.SqlDataAdapter dap = new System.Data.SqlClient.SqlDataAdapter("SEG_GETLISTADOPERFILES 'PerfilesXMenu.aspx'", cnn);

			System.Data.DataSet dstRetorno = new System.Data.DataSet();
			// The rows land in a DataTable named SEG_GRUPOSUSUARIOS inside the returned DataSet.
			dap.Fill(dstRetorno, "SEG_GRUPOSUSUARIOS");
			return dstRetorno;
		}

		/// <summary>
		/// The bare procedure name works as command text because SQL Server executes a procedure
		/// name given as the first statement of a batch.
		/// </summary>
		public System.Data.DataSet TraerComboPerfiles()
		{

			BRIDEVEL.Componentes.BD.BDAcceso objBD = new Componentes.BD.BDAcceso();
			System.Data.SqlClient.SqlConnection cnn = objBD.GetConnectionPVentas();
			System.Data.SqlClient.SqlDataAdapter dap = new System.Data.SqlClient.SqlDataAdapter("SEG_GETCOMBOPERFILES", cnn);

			System.Data.DataSet dstRetorno = new System.Data.DataSet();
			// Uses the same table name as TraerListadoPerfiles, so callers can bind either result
			// the same way.
			dap.Fill(dstRetorno, "SEG_GRUPOSUSUARIOS");
			return dstRetorno;
		}

		public System.Data.DataSet TraerPerfiles(string pstrUsuario, bool pblnAsignados)
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD = new Componentes.BD.BDAcceso();
			System.Data.SqlClient.SqlConnection cnn = objBD.GetConnectionPVentas();
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("SEG_GETPERFILESUSUARIOS", cnn);
			cmd.CommandType = System.Data.CommandType.StoredProcedure;

			System.Data.SqlClient.SqlParameter pUser = new System.Data.SqlClient.SqlParameter("@CODUSU", System.Data.SqlDbType.Int);
			// The string is assigned to an Int parameter, so it is converted when the command
			// executes. A non-numeric pstrUsuario therefore fails inside Fill, not here.
			pUser.Value = pstrUsuario;
			cmd.Parameters.Add(pUser);

			System.Data.SqlClient.SqlParameter pAsignados = new System.Data.SqlClient.SqlParameter("@ASIGNADOS", System.Data.SqlDbType.Bit);
			pAsignados.Value = pblnAsignados;
			cmd.Parameters.Add(pAsignados);

			System.Data.SqlClient.SqlDataAdapter dap = new System.Data.SqlClient.SqlDataAdapter(cmd);

			System.Data.DataSet dstRetorno = new System.Data.DataSet();
			dap.Fill(dstRetorno, "SEG_PERFILESUSUARIOS");
			return dstRetorno;
		}
		#endregion


	}
}
