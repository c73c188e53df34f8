/*
 * Holds a body type's id and description, and AllCarroceria runs get_TRP_TIPOCARROCERIA with no
 * parameters and returns its rows in a DataSet table named TRP_TIPOCARROCERIA.
 */
using System;
using System.Data;
using System.Web;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Transporte {
    public class TipoCarroceria
    {
        private int intId;
        private string strDescripcion;

        public int Id { get => intId; set => intId = value; }
        public string Descripcion { get => strDescripcion; set => strDescripcion = value; }
        
        /**
         * Retorna todos las carrocerias
         */
        public static DataSet AllCarroceria()
        {

            try
            {
                BDAcceso ConsultaBD = new BDAcceso();
                System.Data.SqlClient.SqlConnection myConnection = ConsultaBD.GetConnectionPVentas();
                /*definimos comando y parametros de entrada*/
                System.Data.SqlClient.SqlCommand cmdSelect = new System.Data.SqlClient.SqlCommand("get_TRP_TIPOCARROCERIA", myConnection);

                cmdSelect.CommandType = CommandType.StoredProcedure;

                // Fill opens the closed connection and closes it again afterwards.
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter(cmdSelect);
                DataSet myDataSet = new DataSet();
                myDataAdapter.Fill(myDataSet, "TRP_TIPOCARROCERIA");

                return myDataSet;
            }
            catch (Exception)
            {
                // Errors are rethrown unchanged, with their stack trace.
                throw;
            }
        }
    }
}
