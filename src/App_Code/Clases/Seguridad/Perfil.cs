/*
 * Creates, updates and deletes user groups, links groups to users, and reads group lists, each by
 * calling one stored procedure. Callers fill the properties on an instance, then call a write
 * method, which sends those fields as parameters. The read methods take their inputs as arguments
 * and return a DataSet or a list of group codes. Every database method makes a new BDAcceso, takes
 * a connection from GetConnectionPVentas, and runs a single command on it. TieneGrupoUsuario is
 * static, so membership can be checked without an instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Seguridad
{
    /// <summary>
    /// Summary description for Perfil
    /// </summary>
    public class Perfil
    {
        public const int AccesoTotalConsultas = 9;
        /// <summary>
        /// Fields start at 0 and empty string, so a write method called before a property is set
        /// sends those values rather than null.
        /// </summary>
        private Int32 intCodigo_g = 0;
        private string strNombre_g = "";
        private string strDescripcion_g = "";
        /// <summary>
        /// The user code is read only by InsertarPerfilPorUsuario and EliminarPerfilPorUsuario; the
        /// other methods ignore it.
        /// </summary>
        private Int32 intCodigoUsuario_g = 0;

        public Int32 Codigo
        {
            get
            {
                return this.intCodigo_g;
            }
            set
            {
                this.intCodigo_g = value;
            }
        }

        public Int32 Usuario
        {
            get
            {
                return this.intCodigoUsuario_g; 
            }
            set
            {
                this.intCodigoUsuario_g = value;
            }
        }

        public string Nombre
        {
            get
            {
                return this.strNombre_g;
            }
            set
            {
                this.strNombre_g = value;
            }
        }

        public string Descripcion
        {
            get
            {
                return this.strDescripcion_g;
            }
            set
            {
                this.strDescripcion_g = value;
            }
        }

        public Perfil()
        {
        }

        /// <summary>
        /// Sends the current Codigo, Nombre and Descripcion to SEG_ACTUALIZAPERFILES and always
        /// returns an empty string. Any failure surfaces only as an exception from Open or
        /// ExecuteNonQuery.
        /// </summary>
        public string ActualizarPerfil()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("SEG_ACTUALIZAPERFILES", objConexion);

            objComando.CommandType = CommandType.StoredProcedure;

            // The Int32 code is sent as SmallInt, so it must fit that type's range (at most
            // 32767).
            SqlParameter objID = new SqlParameter("@CODGRUUSU", SqlDbType.SmallInt);
            objID.Value = this.intCodigo_g;
            objComando.Parameters.Add(objID);

            // A size of 40 caps what is sent for VarChar, so a 50-character name reaches the
            // procedure as its first 40 characters.
            SqlParameter objPerfil = new SqlParameter("@NOMGRUUSU", SqlDbType.VarChar, 40);
            objPerfil.Value = this.strNombre_g;
            objComando.Parameters.Add(objPerfil);

            SqlParameter objDescripcion = new SqlParameter("@DESGRUUSU", SqlDbType.VarChar, 40);
            objDescripcion.Value = this.strDescripcion_g;
            objComando.Parameters.Add(objDescripcion);

            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();
            return "";
        }

        /// <summary>
        /// Sends no code parameter, so the stored procedure decides the new group's key. The Codigo
        /// property stays at its previous value after the insert.
        /// </summary>
        public string InsertarPerfil()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();


            SqlCommand objComando = new SqlCommand("SEG_INSERTAPERFILES", objConexion);

            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objPerfil = new SqlParameter("@NOMGRUUSU", SqlDbType.VarChar, 40);
            objPerfil.Value = this.strNombre_g;
            objComando.Parameters.Add(objPerfil);

            SqlParameter objDescripcion = new SqlParameter("@DESGRUUSU", SqlDbType.VarChar, 40);
            objDescripcion.Value = this.strDescripcion_g;
            objComando.Parameters.Add(objDescripcion);

            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();
            return "";
        }

        /// <summary>
        /// Only Codigo matters here; Nombre and Descripcion are not sent.
        /// </summary>
        public string EliminarPerfil()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("SEG_ELIMINAPERFILES", objConexion);

            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objID = new SqlParameter("@CODGRUUSU", SqlDbType.SmallInt);
            objID.Value = this.intCodigo_g;
            objComando.Parameters.Add(objID);

            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();

            return "";
        }

        /// <summary>
        /// Both Codigo (group) and Usuario must be set beforehand. Unlike the group methods above,
        /// both are typed Int here rather than SmallInt.
        /// </summary>
        public void InsertarPerfilPorUsuario()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("SEG_INSERTARUSUARIOGRUPO", objConexion);

            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objID = new SqlParameter("@CODGRUUSU", SqlDbType.Int);
            objID.Value = this.intCodigo_g;
            objComando.Parameters.Add(objID);

            SqlParameter objID2 = new SqlParameter("@CODUSU", SqlDbType.Int);
            objID2.Value = this.intCodigoUsuario_g;
            objComando.Parameters.Add(objID2);

            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();
        }

        /// <summary>
        /// Uses the same pair of codes as InsertarPerfilPorUsuario, so setting the two properties
        /// and calling each method in turn adds and then removes the same link.
        /// </summary>
        public void EliminarPerfilPorUsuario()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("SEG_ELIMINARUSUARIOGRUPO", objConexion);

            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objID = new SqlParameter("@CODGRUUSU", SqlDbType.Int);
            objID.Value = this.intCodigo_g;
            objComando.Parameters.Add(objID);

            SqlParameter objID2 = new SqlParameter("@CODUSU", SqlDbType.Int);
            objID2.Value = this.intCodigoUsuario_g;
            objComando.Parameters.Add(objID2);

            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();
        }


        /// <summary>
        /// Returns true whenever ExecuteScalar yields anything other than null. An empty result set
        /// gives false. A row whose first column is NULL comes back as DBNull, which is not null,
        /// so that still counts as true.
        /// </summary>
        public static bool TieneGrupoUsuario(Int32 intCodigoGrupo_p, Int32 intCodigoUsuario_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("SEG_GETTIENEGRUPOUSUARIO", objConexion);

            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objPerfil = new SqlParameter("@CODGRUUSU", SqlDbType.SmallInt);
            objPerfil.Value = intCodigoGrupo_p;
            objComando.Parameters.Add(objPerfil);


            // Both codes go in as SmallInt, so values above 32767 do not fit.
            SqlParameter objUsuario  = new SqlParameter("@CODUSU", SqlDbType.SmallInt);
            objUsuario.Value = intCodigoUsuario_p;
            objComando.Parameters.Add(objUsuario);

            objConexion.Open();

            bool blnTieneGrupo = objComando.ExecuteScalar() != null;
            objConexion.Close();
            return blnTieneGrupo;
        }


        /// <summary>
        /// Uses only its argument, not the instance fields. It reads the first column of every row,
        /// converts it with Convert.ToInt32, and collects the codes in an ArrayList. A user with no
        /// rows gets an empty list; a NULL value in that column makes Convert.ToInt32 throw.
        /// </summary>
        public IEnumerable TraerGruposUsuario(Int32 intCodigoUsuario_p)
        {
            ArrayList arrReturn = new ArrayList();
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();


            SqlCommand objComando = new SqlCommand("SEG_GETGRUPOSUSUARIO", objConexion);

            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objUsuario = new SqlParameter("@CODUSU", SqlDbType.SmallInt);
            objUsuario.Value = intCodigoUsuario_p;
            objComando.Parameters.Add(objUsuario);

            objConexion.Open();
            SqlDataReader  objTabla = objComando.ExecuteReader();
            while (objTabla.Read())
            {
                arrReturn.Add(Convert.ToInt32(objTabla.GetValue(0)));
            }

            // Closing the connection here ends the reader's use as well; the list is already
            // filled by this point.
            objConexion.Close();
            return arrReturn;

        }

        public DataSet TraerListadoPerfiles()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            // The command text is the procedure name followed by a quoted page-name argument. It
            // runs as a text batch rather than as a StoredProcedure command, and Fill opens and
            // closes the connection on its own.
            SqlDataAdapter objAdaptador = new SqlDataAdapter("SEG_GETLISTADOPERFILES 'PerfilesXMenu.aspx'", objConexion);

            DataSet objSet = new DataSet();

            // The result goes into a table named SEG_GRUPOSUSUARIOS, which TraerComboPerfiles also
            // uses, so callers can read either result by the same table name.
            objAdaptador.Fill(objSet, "SEG_GRUPOSUSUARIOS");
            return objSet;
        }

        public DataSet TraerComboPerfiles()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            SqlDataAdapter objAdaptador = new SqlDataAdapter("SEG_GETCOMBOPERFILES", objConexion);

            DataSet objSet = new DataSet();

            objAdaptador.Fill(objSet, "SEG_GRUPOSUSUARIOS");
            return objSet;
        }


        /// <summary>
        /// Takes the user code as a string but binds it to an Int parameter. The conversion happens
        /// when the command runs, so a non-numeric string such as "abc" fails inside Fill rather
        /// than here.
        /// </summary>
        public DataSet TraerPerfiles(string pstrUsuario, bool pblnAsignados)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("SEG_GETPERFILESUSUARIOS", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter objUsuario = new SqlParameter("@CODUSU", SqlDbType.Int);
            objUsuario.Value = pstrUsuario;
            objComando.Parameters.Add(objUsuario);

            // The flag is passed unchanged as the bit @ASIGNADOS; how it filters the profiles is
            // left to the stored procedure.
            SqlParameter objAsignados = new SqlParameter("@ASIGNADOS", SqlDbType.Bit);
            objAsignados.Value = pblnAsignados;
            objComando.Parameters.Add(objAsignados);
            
            // The adapter runs the prepared StoredProcedure command with both parameters and fills
            // a table named SEG_PERFILESUSUARIOS.
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);

            DataSet objSet = new DataSet();

            objAdaptador.Fill(objSet, "SEG_PERFILESUSUARIOS");
            return objSet;
        }
    }
}
