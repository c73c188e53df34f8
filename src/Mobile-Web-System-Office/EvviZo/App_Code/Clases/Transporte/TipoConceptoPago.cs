using System;
using System.Data;
using System.Web;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Transporte {
    /// <summary>
    /// Clase que obtiene la informacion de TipoConceptoPago,
    /// su objetivo es que los datos sean tratados como un objeto
    /// </summary>
    public class TipoConceptoPago
    {
        private int intId;
        private string strDescripcion;
        public int Id { get => intId; set => intId = value; }
        public string Descripcion { get => strDescripcion; set => strDescripcion = value; }

        /**
         * Obtiene el listado de los TipoConceptoPago dependiendo
         * de los parametros que se le ingresen a la funcion,
         * los parametros seleccionan un dato unico o un listado completo
         */
        public static DataSet getLista(int intId = 0)
        {
            // With the default 0, or any value at or below 0, no ID is sent and the full list
            // returns. Above 0 the procedure filters by @ID.
            try{
                // carga la conexion
                BDAcceso _conexionBD = new BDAcceso();
                // obtiene la conexion para la base de datos
                System.Data.SqlClient.SqlConnection conexionBD = _conexionBD.GetConnectionPVentas();
                
                System.Data.SqlClient.SqlCommand cmdSelect = new System.Data.SqlClient.SqlCommand("get_TRP_TIPOCONCEPTOPAGO", conexionBD);
                cmdSelect.CommandType = CommandType.StoredProcedure;

                if (intId > 0)
                {
                    // Built directly as an Int SqlParameter rather than through getSqlParameter,
                    // so the value is passed as a number and not as a string.
                    System.Data.SqlClient.SqlParameter paID = new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.Int);
                    paID.Value = intId;
                    cmdSelect.Parameters.Add(paID);
                }

                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter(cmdSelect);
                DataSet myDataSet = new DataSet();
                // Fill opens and closes the connection itself. The result table is
                // TRP_TIPOCONCEPTOPAGO.
                myDataAdapter.Fill(myDataSet, "TRP_TIPOCONCEPTOPAGO");

                return myDataSet;
            }catch (Exception){
                throw;
            }
        }
        
    }
}
