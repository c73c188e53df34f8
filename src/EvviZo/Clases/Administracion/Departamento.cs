/*
 * Maps a department row to an object with a numeric code, name, abbreviation and country code, and
 * moves it to and from the database through procedures. The loading constructor reads the row by
 * code from output parameters. Insertar gets the new code back the same way and stores it, and
 * Actualizar and Eliminar then use that code as their only key. The static TraerListado overloads
 * fetch every department and return either the DataSet or a DataView filtered in memory by
 * country.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Administracion
{
    public class Departamento
    {
        private int intCodigo_l;
        private string strNombre_l;
        private string strPais_l;
        private string strAbreviatura_l;

        public int Codigo
        {
            get
            {
                return intCodigo_l;
            }
            set
            {
                intCodigo_l = value;
            }
        }

        public string Nombre
        {
            get
            {
                return strNombre_l;
            }
            set
            {
                strNombre_l = value;
            }
        }

        public string Abreviatura
        {
            get
            {
                return strAbreviatura_l;
            }
            set
            {
                strAbreviatura_l = value;
            }
        }

        public string Pais
        {
            get
            {
                return strPais_l;
            }
            set
            {
                strPais_l = value;
            }
        }

        /// <summary>
        /// Leaves Codigo at zero; Insertar must run before Actualizar or Eliminar so they act on a
        /// real code.
        /// </summary>
        public Departamento() { }

        /// <summary>
        /// Trae la información sobre el departamento
        /// </summary>
        /// <param name="intCodigo_p">Código del departamento</param>
        public Departamento(int intCodigo_p)
        {
            // If the procedure leaves the outputs NULL, they become empty strings while Codigo
            // keeps the requested value, e.g. code 99 with no row gives Codigo 99 and blank
            // Nombre, Pais and Abreviatura.
            BDAcceso objBDAcceso_t = new BDAcceso();
            SqlConnection objCon_t = objBDAcceso_t.GetConnectionPVentas();
            SqlCommand objCommand_t = new SqlCommand("GEN_GETDEPARTAMENTO", objCon_t);
            objCommand_t.CommandType = CommandType.StoredProcedure;

            /* Parametros entrada */
            SqlParameter objCODDEP = new SqlParameter("@CODDEP", SqlDbType.Int);
            objCODDEP.Value = intCodigo_p;
            objCommand_t.Parameters.Add(objCODDEP);
            /* Parametros salida */
            SqlParameter objCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objCODPAI.Direction = ParameterDirection.Output;
            objCommand_t.Parameters.Add(objCODPAI);
            SqlParameter objABRDEP = new SqlParameter("@ABRDEP", SqlDbType.VarChar, 5);
            objABRDEP.Direction = ParameterDirection.Output;
            objCommand_t.Parameters.Add(objABRDEP);
            SqlParameter objNOMDEP = new SqlParameter("@NOMDEP", SqlDbType.VarChar, 40);
            objNOMDEP.Direction = ParameterDirection.Output;
            objCommand_t.Parameters.Add(objNOMDEP);

            objCon_t.Open();
            objCommand_t.ExecuteNonQuery();
            objCon_t.Close();

            // Codigo is taken from the argument, not read back from the database.
            intCodigo_l = intCodigo_p;
            strPais_l = objCODPAI.Value.ToString();
            strNombre_l = objNOMDEP.Value.ToString();
            strAbreviatura_l = objABRDEP.Value.ToString();
        }

        /// <summary>
        /// Actualiza la información del departamento
        /// </summary>
        public void Actualizar()
        {
            // Sends only the code and name, so Pais and Abreviatura on the object are not written;
            // a name longer than 40 characters is cut to 40 by the parameter size.
            BDAcceso objBDAcceso_t = new BDAcceso();
            SqlConnection objCon_t = objBDAcceso_t.GetConnectionPVentas();
            SqlCommand objCommand_t = new SqlCommand("GEN_ACTUALIZARDEPARTAMENTO", objCon_t);
            objCommand_t.CommandType = CommandType.StoredProcedure;

            /* Parámetros */
            SqlParameter objCODDEP = new SqlParameter("@CODDEP", SqlDbType.SmallInt);
            objCODDEP.Value = intCodigo_l;
            objCommand_t.Parameters.Add(objCODDEP);
            SqlParameter objNOMDEP = new SqlParameter("@NOMDEP", SqlDbType.VarChar, 40);
            objNOMDEP.Value = strNombre_l;
            objCommand_t.Parameters.Add(objNOMDEP);

            //Ejecución
            objCon_t.Open();
            objCommand_t.ExecuteNonQuery();
            objCon_t.Close();
        }

        /// <summary>
        /// Inserta un departamento 
        /// </summary>
        public void Insertar()
        {
            BDAcceso objBDAcceso_t = new BDAcceso();
            SqlConnection objCon_t = objBDAcceso_t.GetConnectionPVentas();
            SqlCommand objCommand_t = new SqlCommand("GEN_INSERTARDEPARTAMENTO", objCon_t);
            objCommand_t.CommandType = CommandType.StoredProcedure;
            // The code is an output: the procedure assigns it, and any value already in Codigo is
            // not sent.
            SqlParameter objCODDEP = new SqlParameter("@CODDEP", SqlDbType.Int,4);
            objCODDEP.Direction = ParameterDirection.Output;
            objCommand_t.Parameters.Add(objCODDEP);
            SqlParameter objNOMDEP = new SqlParameter("@NOMDEP", SqlDbType.VarChar, 40);
            objNOMDEP.Value = strNombre_l;
            objCommand_t.Parameters.Add(objNOMDEP);
            SqlParameter objCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 40);
            objCODPAI.Value = strPais_l;
            objCommand_t.Parameters.Add(objCODPAI);
            SqlParameter objABRDEP = new SqlParameter("@ABRDEP", SqlDbType.VarChar, 5);
            objABRDEP.Value = strAbreviatura_l;
            objCommand_t.Parameters.Add(objABRDEP);

            objCon_t.Open();
            objCommand_t.ExecuteNonQuery();
            // Read after execution; a NULL output becomes an empty string and makes
            // Convert.ToInt32 throw FormatException.
            intCodigo_l = Convert.ToInt32(objCODDEP.Value.ToString());
            objCon_t.Close();
        }

        /// <summary>
        /// Elimina un departamento
        /// </summary>
        public void Eliminar()
        {
            // Deletes by Codigo alone; the other fields are not sent.
            BDAcceso objBDAcceso_t = new BDAcceso();
            SqlConnection objCon_t = objBDAcceso_t.GetConnectionPVentas();
            SqlCommand objCommand_t = new SqlCommand("GEN_ELIMINARDEPARTAMENTO", objCon_t);
            objCommand_t.CommandType = CommandType.StoredProcedure;
            SqlParameter objCODDEP = new SqlParameter("@CODDEP", SqlDbType.SmallInt);
            objCODDEP.Value = intCodigo_l;
            objCommand_t.Parameters.Add(objCODDEP);

            objCon_t.Open();
            objCommand_t.ExecuteNonQuery();
            objCon_t.Close();
        }

        /// <summary>
        /// Trae la información de los estados
        /// </summary>
        public static DataSet TraerListado()
        {
            BDAcceso objBDAcceso_t = new BDAcceso();
            SqlConnection objCon_t = objBDAcceso_t.GetConnectionPVentas();
            // Runs the procedure name as text; Fill opens and closes the connection because it is
            // passed closed.
            SqlDataAdapter objSqlData_t = new SqlDataAdapter("GEN_GETLISTADODEPARTAMENTOS", objCon_t);
            DataSet objSqlDataset_t = new DataSet();

            objSqlData_t.Fill(objSqlDataset_t, "GEN_DEPARTAMENTOS");
            return objSqlDataset_t;
        }

        /// <summary>
        /// Trae la información de los estados filtrados por el pais
        /// </summary>
        public static DataView TraerListado(string strPais_p)
        {
            BDAcceso objBDAcceso_t = new BDAcceso();
            SqlConnection objCon_t = objBDAcceso_t.GetConnectionPVentas();
            SqlDataAdapter objSqlData_t = new SqlDataAdapter("GEN_GETLISTADODEPARTAMENTOS", objCon_t);
            DataSet objSqlDataset_t = new DataSet();

            objSqlData_t.Fill(objSqlDataset_t, "GEN_DEPARTAMENTOS");

            // Tables[0] is the GEN_DEPARTAMENTOS table just filled, and the returned view keeps it
            // reachable.
            DataView objDATVIEW = objSqlDataset_t.Tables[0].DefaultView;
            // Filter expression for the view, e.g. country ABC gives CODPAI = 'ABC'; every
            // department is fetched and narrowed in memory.
            objDATVIEW.RowFilter = "CODPAI = '" + strPais_p + "'";
            return objDATVIEW;
        }
    }
}
