/*
 * Describes a vehicle class by id and description. The constructor fills one instance from
 * get_TRP_TIPOCLASEVEHICULO filtered by ID, while AllTipoClaseVehiculo runs the same procedure
 * without that parameter and returns the raw DataSet.
 */
using System;
using System.Data;
using System.Web;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Transporte {
    public class TipoClaseVehiculo
    {
        private int intId;
        private string strDescripcion;
        public int Id { get => intId; set => intId = value; }
        public string Descripcion { get => strDescripcion; set => strDescripcion = value; }
        /// <summary>
        /// Inside this constructor, Id is the parameter, which hides the property of the same name;
        /// it is sent as SmallInt, so its value must fit that range.
        /// </summary>
        public TipoClaseVehiculo(int Id)
        {
            try
            {
                BDAcceso ConsultaBD = new BDAcceso();
                System.Data.SqlClient.SqlConnection myConnection = ConsultaBD.GetConnectionPVentas();
                /*definimos comando y parametros de entrada*/
                System.Data.SqlClient.SqlCommand cmdSelect = new System.Data.SqlClient.SqlCommand("get_TRP_TIPOCLASEVEHICULO", myConnection)
                {
                    CommandType = CommandType.StoredProcedure,
                    Parameters ={
                        BDAcceso.getSqlParameter("ID",SqlDbType.SmallInt, 0, Id.ToString(), false)
                    }
                };
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter(cmdSelect);
                DataSet myDataSet = new DataSet();
                myDataAdapter.Fill(myDataSet, "get_TRP_TIPOCLASEVEHICULO");
                /*carga objeto*/
                if (myDataSet.Tables.Count > 0 && myDataSet.Tables[0].Rows.Count == 1)
                {
                    // Id is read back from the ID column rather than copied from the argument.
                    this.intId = Convert.ToInt32(myDataSet.Tables[0].Rows[0]["ID"].ToString());
                    this.strDescripcion = myDataSet.Tables[0].Rows[0]["DESCRIPCION"].ToString();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        
        /**
         * Retorna todos los tipos de clase de vehiculo
         */
        public static DataSet AllTipoClaseVehiculo()
        {

            try
            {
                BDAcceso ConsultaBD = new BDAcceso();
                System.Data.SqlClient.SqlConnection myConnection = ConsultaBD.GetConnectionPVentas();
                /*definimos comando y parametros de entrada*/
                System.Data.SqlClient.SqlCommand cmdSelect = new System.Data.SqlClient.SqlCommand("get_TRP_TIPOCLASEVEHICULO", myConnection);

                cmdSelect.CommandType = CommandType.StoredProcedure;
                
                // Fill opens and closes the connection itself; the table here is named
                // TRP_TIPOCLASEVEHICULO, while the constructor uses get_TRP_TIPOCLASEVEHICULO.
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter(cmdSelect);
                DataSet myDataSet = new DataSet();
                myDataAdapter.Fill(myDataSet, "TRP_TIPOCLASEVEHICULO");

                return myDataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
