/*
 * Returns the list of states from get_TRP_ESTADOS as a DataSet. The id, Codigo and Descripcion
 * properties are plain holders that the query does not populate.
 */
namespace BraneTro.Clases.Transporte
{
    using BRIDEVEL.Componentes.BD;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// Clase TRP_ESTADOS
    /// </summary>
    public class Estado
    {
        #region Declaración de Variables


        /// <summary>
        /// The identifier is a long, while Codigo is an int.
        /// </summary>
        long intId;
        int intCodigo;
        string strDescripcion;

        #endregion

        #region Propiedades

        public long id
        {
            get { return intId; }
            set { intId = value; }
        }
        public int Codigo
        {
            get { return intCodigo; }
            set { intCodigo = value; }
        }
        public string Descripcion
        {
            get { return strDescripcion; }
            set { strDescripcion = value; }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Funcion que retorna el listado de los estados
        /// </summary>
        /// <returns>DataSet de la Operacion</returns>
        public static DataSet TraerListaEstado()
        {
            BDAcceso objbd = new BDAcceso();
            SqlConnection objConexion = objbd.GetConnectionPVentas();

            // The string constructor builds a text command whose text is just the procedure name,
            // with no parameters. The result table is named TRP_ESTADOS rather than after the
            // procedure.
            SqlDataAdapter adapter = new SqlDataAdapter("get_TRP_ESTADOS", objConexion);
            DataSet ds = new DataSet();
            adapter.Fill(ds, "TRP_ESTADOS");

            return ds;
        }
        #endregion
    }
}
