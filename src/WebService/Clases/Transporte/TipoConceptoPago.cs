/*
 * Lists payment concept types through get_TRP_TIPOCONCEPTOPAGO, optionally narrowed to one ID, and
 * returns them in a table named TRP_TIPOCONCEPTOPAGO.
 */
using BRIDEVEL.Componentes.BD;
using System;
using System.Data;
using System.Data.SqlClient;

namespace BraneTro.Clases.Transporte
{
    public class TipoConceptoPago
    {
        private int intId;
        public int Id { get; set; }
        private string strDescripcion;
        public string Descripcion { get; set; }

        /// <summary>
        /// intId defaults to 0, which sends no ID parameter. The argument shadows the private field
        /// of the same name, so that field is neither read nor written here.
        /// </summary>
        public static DataSet getLista(int intId = 0 )
        {
            try
            {
                BDAcceso vDatos = new BDAcceso();
                SqlConnection vConexion = vDatos.GetConnectionPVentas();
                SqlCommand vComando = new SqlCommand("get_TRP_TIPOCONCEPTOPAGO", vConexion);
                vComando.CommandType = CommandType.StoredProcedure;
                if (intId>0)
                {
                    // Built directly rather than through BDAcceso.getSqlParameter, with the @
                    // prefix in the name and the value assigned as an int.
                    SqlParameter vParametro = new SqlParameter("@ID",SqlDbType.Int);
                    vParametro.Value = intId;
                    vComando.Parameters.Add(vParametro);
                }
                SqlDataAdapter vAdaptador = new SqlDataAdapter(vComando);
                DataSet dsResultado = new DataSet();
                vAdaptador.Fill(dsResultado, "TRP_TIPOCONCEPTOPAGO");
                return dsResultado;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public TipoConceptoPago()
        {
        }
    }
}
