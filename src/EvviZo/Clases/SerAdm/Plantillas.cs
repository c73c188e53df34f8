/*
 * Stores and reads upload templates, each a name with text content, and logs upload runs, all
 * through stored procedures on the BDAcceso.GetConnectionPVentas connection. Insertar and
 * Actualizar write a template. The two TraerDatosPlantilla overloads read all templates or one by
 * id. InsertarMaestroCargue records one upload of a file against a template id, with its processed
 * and failed counts. Every method is static and builds its own connection and command, so calls
 * share no state and can come in any order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases
{
    public class Plantilla
    {
        /// <summary>
        /// Inserts a new template. The parameter sizes cap the name at 150 characters and the
        /// content at 2000.
        /// </summary>
        public static void Insertar(string strNombre, int intUsuario, string strContenido)
        {
            BDAcceso clsbd = new BDAcceso();
            SqlConnection mySqlConnection = clsbd.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("ENV_INSERTARESTRUCTURACARGUEMASIVOS", mySqlConnection);
            objCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter parmNOMESTCARDAT = new SqlParameter("@NOMESTCARDAT", SqlDbType.VarChar, 150);
            parmNOMESTCARDAT.Value = strNombre;
            objCommand.Parameters.Add(parmNOMESTCARDAT);

            // The size of 4 matches a four-byte integer; SqlClient ignores Size for fixed-length
            // types such as Int.
            SqlParameter parmCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int, 4);
            parmCODUSU.Value = intUsuario;
            objCommand.Parameters.Add(parmCODUSU);

            SqlParameter parmCONTENIDO = new SqlParameter("@CONTENIDO", SqlDbType.VarChar, 2000);
            parmCONTENIDO.Value = strContenido;
            objCommand.Parameters.Add(parmCONTENIDO);

            mySqlConnection.Open();
            objCommand.ExecuteNonQuery();
            mySqlConnection.Close();
        }

        /// <summary>
        /// Overwrites the name, user and content of the template identified by intId. The id is
        /// declared SmallInt, so it must lie within -32768 to 32767.
        /// </summary>
        public static void Actualizar(int intId,string strNombre, int intUsuario, string strContenido)
        {
            BDAcceso clsbd = new BDAcceso();
            SqlConnection mySqlConnection = clsbd.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("ENV_ACTUALIZARESTRUCTURACARGUEMASIVOS", mySqlConnection);
            objCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter parmIDNOMESTCARDAT = new SqlParameter("@IDNOMESTCARDAT", SqlDbType.SmallInt);
            parmIDNOMESTCARDAT.Value = intId;
            objCommand.Parameters.Add(parmIDNOMESTCARDAT);
            
            SqlParameter parmNOMESTCARDAT = new SqlParameter("@NOMESTCARDAT", SqlDbType.VarChar, 150);
            parmNOMESTCARDAT.Value = strNombre;
            objCommand.Parameters.Add(parmNOMESTCARDAT);

            SqlParameter parmCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int, 4);
            parmCODUSU.Value = intUsuario;
            objCommand.Parameters.Add(parmCODUSU);

            SqlParameter parmCONTENIDO = new SqlParameter("@CONTENIDO", SqlDbType.VarChar, 2000);
            parmCONTENIDO.Value = strContenido;
            objCommand.Parameters.Add(parmCONTENIDO);

            mySqlConnection.Open();
            objCommand.ExecuteNonQuery();
            mySqlConnection.Close();
        }

        /// <summary>
        /// Reads every template by running the procedure without an id, into a table named
        /// ENV_ESTRUCTURACARGUEMASIVOS. Fill opens and closes the connection itself. Any exception
        /// is swallowed and null is returned, so callers must test for null before touching Tables.
        /// </summary>
        public static DataSet TraerDatosPlantilla()
        {

            try
            {
                BDAcceso clsbd = new BDAcceso();
                SqlConnection mySqlConnection = clsbd.GetConnectionPVentas();

                SqlCommand objCommand = new SqlCommand("ENV_GETESTRUCTURACARGUEMASIVOS", mySqlConnection);
                objCommand.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(objCommand);
                DataSet ds = new DataSet();
                da.Fill(ds, "ENV_ESTRUCTURACARGUEMASIVOS");

                return ds;

            }
            catch (Exception )
            {
                return null;
            }
        }

        public static DataSet TraerDatosPlantilla(int intId)
        {

            try
            {
                BDAcceso clsbd = new BDAcceso();
                SqlConnection mySqlConnection = clsbd.GetConnectionPVentas();

                SqlCommand objCommand = new SqlCommand("ENV_GETESTRUCTURACARGUEMASIVOS", mySqlConnection);
                objCommand.CommandType = CommandType.StoredProcedure;

                SqlParameter parmIDNOMESTCARDAT = new SqlParameter("@IDNOMESTCARDAT", SqlDbType.SmallInt);
                parmIDNOMESTCARDAT.Value = intId;
                objCommand.Parameters.Add(parmIDNOMESTCARDAT);

                SqlDataAdapter da = new SqlDataAdapter(objCommand);
                DataSet ds = new DataSet();
                da.Fill(ds, "ENV_ESTRUCTURACARGUEMASIVOS");

                return ds;

            }
            catch (Exception )
            {
                return null;
            }
        }

        public static void InsertarMaestroCargue(string strArchivo, int intMenu, int intUsuario, int intCliente, int intProcesados, int intNoProcesados, int intIdPlantilla, string strObservaciones)
        {
            BDAcceso clsbd = new BDAcceso();
            SqlConnection mySqlConnection = clsbd.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("ENV_INSERTARMAESTRACARGUEMASIVOS", mySqlConnection);
            objCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter parmARCNOMBRECAR = new SqlParameter("@ARCNOMBRECAR", SqlDbType.VarChar, 100);
            parmARCNOMBRECAR.Value = strArchivo;
            objCommand.Parameters.Add(parmARCNOMBRECAR);

            SqlParameter parmIDMENCAR = new SqlParameter("@IDMENCAR", SqlDbType.Int);
            parmIDMENCAR.Value = intMenu;
            objCommand.Parameters.Add(parmIDMENCAR);

            SqlParameter parmCODUSU = new SqlParameter("@CODUSU", SqlDbType.SmallInt);
            parmCODUSU.Value = intUsuario;
            objCommand.Parameters.Add(parmCODUSU);

            SqlParameter parmCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
            parmCODCLI.Value = intCliente;
            objCommand.Parameters.Add(parmCODCLI);

            SqlParameter parmCANREG = new SqlParameter("@CANREG", SqlDbType.Int);
            parmCANREG.Value = intProcesados;
            objCommand.Parameters.Add(parmCANREG);

            SqlParameter parmCANREGFAIL = new SqlParameter("@CANREGFAIL", SqlDbType.Int);
            parmCANREGFAIL.Value = intNoProcesados;
            objCommand.Parameters.Add(parmCANREGFAIL);

            SqlParameter parmIDNOMESTCARDAT = new SqlParameter("@IDNOMESTCARDAT", SqlDbType.SmallInt);
            parmIDNOMESTCARDAT.Value = intIdPlantilla;
            objCommand.Parameters.Add(parmIDNOMESTCARDAT);

            SqlParameter parmOBSERVACIONES = new SqlParameter("@OBSERVACIONES", SqlDbType.VarChar, 1000);
            parmOBSERVACIONES.Value = strObservaciones;
            objCommand.Parameters.Add(parmOBSERVACIONES);

            mySqlConnection.Open();
            objCommand.ExecuteNonQuery();
            mySqlConnection.Close();
        }
    }
}
