/*
 * Returns the vehicle configuration types produced by get_TRP_TIPOCONFIGURACION as a DataSet whose
 * first table is named TRP_TIPOCONFIGURACION.
 */
using BRIDEVEL.Componentes.BD;
using System;
using System.Data;
using System.Data.SqlClient;

namespace BraneTro.Clases.Transporte
{
    public class TipoConfiguracion
    {
        private int intId;
        public int Id { get; set; }
        private string strDescripcion;
        public string Descripcion { get; set; }
        
        /// <summary>
        /// Sends no parameters; Fill opens the closed connection for the call, closes it
        /// afterwards, and any error is rethrown unchanged.
        /// </summary>
        public static DataSet AllConfiguracion()
        {
            try
            {
                BDAcceso vDatos = new BDAcceso();
                SqlConnection vConexion = vDatos.GetConnectionPVentas();
                //consulta principal
                SqlCommand vComando = new SqlCommand("get_TRP_TIPOCONFIGURACION", vConexion);
                vComando.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter vAdaptador = new SqlDataAdapter(vComando);
                DataSet dsResultado = new DataSet();
                vAdaptador.Fill(dsResultado, "TRP_TIPOCONFIGURACION");

                return dsResultado;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public TipoConfiguracion()
        {

        }
    }
}
