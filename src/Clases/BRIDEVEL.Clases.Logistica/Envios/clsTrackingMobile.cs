/*
 * Adds to the partial UnidadPesoAlterno class a query that returns a user's mobile services from a
 * stored procedure as a DataSet.
 */
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Envios
{
    public partial class UnidadPesoAlterno
    {

        public DataSet TraerServiciosMobile(int intUsuario)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection conEnvios = objBD.GetConnectionPVentas();

            SqlCommand cmdEnvios = new SqlCommand("ENV_GETSERVICIOSMOBILE", conEnvios);
            cmdEnvios.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int);
            prmCODUSU.Value = intUsuario;
            cmdEnvios.Parameters.Add(prmCODUSU);

            SqlDataAdapter daEnvios = new SqlDataAdapter(cmdEnvios);
            DataSet dsEnvios = new DataSet();
            // Fill opens and closes the still-closed connection itself; the first result set
            // becomes table ENV_ESTADO, any further ones ENV_ESTADO1, ENV_ESTADO2.
            daEnvios.Fill(dsEnvios, "ENV_ESTADO");
            return dsEnvios;
        }

    }
}
