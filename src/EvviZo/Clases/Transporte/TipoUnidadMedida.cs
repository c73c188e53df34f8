/*
 * Lists units of measure as a DataSet from the GetConnectionPVentas connection, and describes one
 * unit by a long id, an integer code and a description held in private fields.
 */
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using System.Web.Services.Protocols;

namespace BraneTro.Clases.Transporte
{
    public class TipoUnidadMedida
    {

        #region "Atributos"
        private long intId;
        private int intCodigo;
        private string strDescripcion;
        #endregion

        #region "Propiedades"

        public long id
        {
            get
            {
                return this.intId;
            }
            set
            {
                this.intId = value;
            }
        }

        public int Codigo
        {
            get
            {
                return this.intCodigo;
            }
            set
            {
                this.intCodigo = value;
            }
        }

        public string Descripcion
        {
            get
            {
                return this.strDescripcion;
            }
            set
            {
                this.strDescripcion = value;
            }
        }
        #endregion

        public static DataSet TraerListaTipoUnidadMedida()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnxSGA = objBD.GetConnectionPVentas();

            // No CommandType is set, so the procedure name is sent as command text, which SQL
            // Server runs as a procedure call when it is the whole batch.
            SqlDataAdapter da = new SqlDataAdapter("get_TRP_TIPOUNIDADMEDIDA", cnxSGA);

            DataSet ds = new DataSet();
            // Fill opens and closes the connection; the table is named TRP_TIPOUNIDADMEDIDA.
            da.Fill(ds, "TRP_TIPOUNIDADMEDIDA");
            return ds;
        }

       
    }

}
