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

            // Only states flagged INDVISCLIWEB = 1 are returned, ordered by CODEST.
            SqlDataAdapter daEnvios = new SqlDataAdapter("SELECT CODEST, NOMEST FROM ENV_ESTADOS WHERE INDVISCLIWEB = 1 ORDER BY CODEST", conEnvios);
            DataSet dsEnvios = new DataSet();
            // The connection is still closed here, so Fill opens and closes it itself.
            daEnvios.Fill(dsEnvios, "ENV_ESTADO");
            return dsEnvios;
        }

    }
}
