/*
 * Returns the fuel types produced by get_TRP_TIPOCOMBUSTIBLE as a DataSet whose first table has
 * the same name as the procedure.
 */
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Transporte
{
    public class TipoCombustible
    {
        //Propiedades
        private long intId;
        public long id
        {
            get { return intId; }
            set { intId = value; }
        }
        private string strCodigo;
        public string Codigo
        {
            get { return strCodigo; }
            set { strCodigo = value; }
        }
        private string strDescripcion;
        public string Descripcion
        {
            get { return strDescripcion; }
            set { strDescripcion = value; }
        }

        public static DataSet TraerListaTipoCombustible()
        {
            BDAcceso vDatos = new BDAcceso();
            SqlConnection vConexion = vDatos.GetConnectionPVentas();

            // The adapter is built from a command string, so the command type is Text. The
            // procedure name runs as a batch whose only statement is the call, which SQL Server
            // accepts without EXEC. With no try block, errors reach the caller directly.
            SqlDataAdapter vAdaptador = new SqlDataAdapter("get_TRP_TIPOCOMBUSTIBLE", vConexion);
            DataSet dsResultado = new DataSet();
            vAdaptador.Fill(dsResultado, "get_TRP_TIPOCOMBUSTIBLE");

            return dsResultado;
        }

        public TipoCombustible()
        {
        }
    }
}
