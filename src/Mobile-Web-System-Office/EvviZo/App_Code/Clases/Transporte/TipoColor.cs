/*
 * Holds a colour's id and description, and AllColor runs get_TRP_TIPOCOLOR with no parameters and
 * returns the result in a DataSet table named TRP_TIPOCOLOR, so callers read rows from it rather
 * than from instances of this class.
 */
using System;
using System.Data;
using System.Web;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Transporte {
    public class TipoColor
    {
        private int intId;
        private string strDescripcion;
        public int Id { get => intId; set => intId = value; }
        public string Descripcion { get => strDescripcion; set => strDescripcion = value; }
        
        /**
         * Retorna todos los colores
         */
        public static DataSet AllColor()
        {

            try
            {
                BDAcceso ConsultaBD = new BDAcceso();
                System.Data.SqlClient.SqlConnection myConnection = ConsultaBD.GetConnectionPVentas();
                /*definimos comando y parametros de entrada*/
                System.Data.SqlClient.SqlCommand cmdSelect = new System.Data.SqlClient.SqlCommand("get_TRP_TIPOCOLOR", myConnection);

                cmdSelect.CommandType = CommandType.StoredProcedure;
                
                // Fill opens the closed connection and closes it again afterwards.
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter(cmdSelect);
                DataSet myDataSet = new DataSet();
                myDataAdapter.Fill(myDataSet, "TRP_TIPOCOLOR");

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
