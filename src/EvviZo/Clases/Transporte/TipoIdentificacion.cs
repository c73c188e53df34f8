/*
 * Reads identification types through a stored procedure on the GetConnectionPVentas connection and
 * returns them in a DataSet; Id and Descripcion hold a single type.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Transporte
{
    public class TipoIdentificacion
    {
        private int intId;
        private string strDescripcion;

        public int Id { get; set; }
        public string Descripcion { get; set; }


        public static DataSet getLista() {
            try 
            { 
                BDAcceso objBD = new BDAcceso();
                SqlConnection cnxSGA = objBD.GetConnectionPVentas();
                SqlCommand cmdCR = new SqlCommand("get_TRP_TIPOIDENTIFICACION", cnxSGA);
                cmdCR.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(cmdCR);
                DataSet dsCR = new DataSet();
                // Fill opens and closes the connection itself; the table is named
                // TRP_TIPOIDENTIFICACION, without the get_ prefix of the procedure.
                da.Fill(dsCR, "TRP_TIPOIDENTIFICACION");

                return dsCR;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
