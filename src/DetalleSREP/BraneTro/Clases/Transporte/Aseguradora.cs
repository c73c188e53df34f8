/*
 * Reads every row returned by the get_TRP_ASEGURADORA stored procedure into a DataSet and declares
 * plain id, identification type, document and name properties. The static read method needs no
 * instance and uses none of the instance members.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace BraneTro.Clases.Transporte
{
    public class Aseguradora
    {
        private int intId;
        private double dblDocumento;
        private string strNombre;
        public int Id { get; set; }
        public TipoIdentificacion TipoIdentificacion { get; set; }
        public double Documento { get; set; }
        public string Nombre { get; set; }
        TipoIdentificacion entTipoIdentificacion = null;

        public static DataSet AllAseguradora()
        {
            try
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();
                SqlConnection conexion = objAccesoBD.GetConnectionPVentas();

                SqlCommand cmd = new SqlCommand("get_TRP_ASEGURADORA", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                // Fill opens the connection when it is closed and puts it back in its prior state,
                // so no explicit Open is needed; the rows go into a table named TRP_ASEGURADORA.
                da.Fill(ds, "TRP_ASEGURADORA");

                return ds;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
