/*
 * Returns the vehicle colors produced by get_TRP_TIPOCOLOR as a DataSet whose first table is named
 * TRP_TIPOCOLOR.
 */
using BRIDEVEL.Componentes.BD;
using System;
using System.Data.SqlClient;
using System.Data;

namespace BraneTro.Clases.Transporte
{
    public class TipoColor
    {
        //Propiedades
        private int intId;
        public int Id { get; set; }
        private string strDescripcion;
        public string Descripcion { get; set; }

        /// <summary>
        /// Sends no parameters; Fill opens the closed connection for the call, closes it
        /// afterwards, and any error is rethrown unchanged.
        /// </summary>
        public static DataSet AllColor()
        {
            try
            {
                BDAcceso vDatos = new BDAcceso();
                SqlConnection vConexion = vDatos.GetConnectionPVentas();
                //consulta principal
                SqlCommand vComando = new SqlCommand("get_TRP_TIPOCOLOR", vConexion);
                vComando.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter vAdaptador = new SqlDataAdapter(vComando);
                DataSet dsResultado = new DataSet();
                vAdaptador.Fill(dsResultado, "TRP_TIPOCOLOR");

                return dsResultado;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public TipoColor()
        {
        }
    }
}
