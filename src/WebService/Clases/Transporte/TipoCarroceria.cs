/*
 * Returns the vehicle body types produced by get_TRP_TIPOCARROCERIA as a DataSet whose first table
 * is named TRP_TIPOCARROCERIA.
 */
using BRIDEVEL.Componentes.BD;
using System;
using System.Data;
using System.Data.SqlClient;

namespace BraneTro.Clases.Transporte
{
    public class TipoCarroceria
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
        public static DataSet AllCarroceria()
        {
            try
            {
                BDAcceso vDatos = new BDAcceso();
                SqlConnection vConexion = vDatos.GetConnectionPVentas();
                //consulta principal
                SqlCommand vComando = new SqlCommand("get_TRP_TIPOCARROCERIA", vConexion);
                vComando.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter vAdaptador = new SqlDataAdapter(vComando);
                DataSet dsResultado = new DataSet();
                vAdaptador.Fill(dsResultado, "TRP_TIPOCARROCERIA");

                return dsResultado;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public TipoCarroceria()
        {
        }
    }
}
