/*
 * Holds a configuration type's id and description, and AllConfiguracion runs
 * get_TRP_TIPOCONFIGURACION with no parameters and returns the rows in a DataSet table named
 * TRP_TIPOCONFIGURACION for callers to read directly.
 */
using System;
using System.Data;
using System.Web;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Transporte {
    public class TipoConfiguracion
    {
        private int intId;
        private string strDescripcion;
        public int Id { get => intId; set => intId = value; }
        public string Descripcion { get => strDescripcion; set => strDescripcion = value; }
        
        /**
         * Retorna todos los tipos de configuración
         */
        public static DataSet AllConfiguracion()
        {

            try
            {
                BDAcceso ConsultaBD = new BDAcceso();
                System.Data.SqlClient.SqlConnection myConnection = ConsultaBD.GetConnectionPVentas();
                /*definimos comando y parametros de entrada*/
                System.Data.SqlClient.SqlCommand cmdSelect = new System.Data.SqlClient.SqlCommand("get_TRP_TIPOCONFIGURACION", myConnection);

                cmdSelect.CommandType = CommandType.StoredProcedure;
                
                // Fill opens the closed connection itself and closes it again when done.
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter(cmdSelect);
                DataSet myDataSet = new DataSet();
                myDataAdapter.Fill(myDataSet, "TRP_TIPOCONFIGURACION");

                return myDataSet;
            }
            catch (Exception)
            {
                // Rethrown unchanged, with its stack trace.
                throw;
            }
        }
    }
}
