/*
 * Holds a hobby's identifier and name, and lists every hobby through GEN_GETLISTADOHOBBIES into a
 * DataSet table named CLI_HOBBIES.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Administracion
{
    public class Hobbie
    {
        private Int64 intId;
        private string strNameHobbie;

        /// <summary>
        /// Almacena el id gem_hobbie
        /// </summary>
        public Int64 id
        {
            set { intId = value; }
            get { return intId; }
        }

        /// <summary>
        /// Almacena el nombre del hobbie
        /// </summary>
        public string NameHobbie
        {
            set { strNameHobbie = value; }
            get { return strNameHobbie; }
        }

        /// <summary>
        /// Trae la información sobre el Hobbie
        /// </summary>
        public static DataSet TraerListadoHobbie()
        {
            BDAcceso objBDAcceso_t = new BDAcceso();
            SqlConnection objCon_t = objBDAcceso_t.GetConnectionPVentas();
            // The procedure name runs as a text command, and Fill opens and closes the connection
            // itself since it is passed closed.
            SqlDataAdapter objSqlData_t = new SqlDataAdapter("GEN_GETLISTADOHOBBIES", objCon_t);
            DataSet objSqlDataset_t = new DataSet();

            objSqlData_t.Fill(objSqlDataset_t, "CLI_HOBBIES");
            return objSqlDataset_t;
        }
    }
}
