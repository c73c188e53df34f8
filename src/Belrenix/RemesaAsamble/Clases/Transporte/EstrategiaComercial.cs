/*
 * Reads the catalog of commercial strategy types through get_TRP_TIPOESTRATEGIACOMERCIAL and
 * returns it as a DataSet. The Id and Descripcion properties are plain holders that getLista does
 * not fill.
 */
namespace BraneTro.Clases.Transporte
{
    using BRIDEVEL.Componentes.BD;
    using System;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// Clase TRP_TIPOESTRATEGIACOMERCIAL
    /// </summary>
    public class EstrategiaComercial
    {
        #region " Declaración de Variables "

        int intId;
        string strDescripcion;

        #endregion

        #region " Propiedades "

        public int Id
        {
            get { return intId; }
            set { intId = value; }
        }
        public string Descripcion
        {
            get { return strDescripcion; }
            set { strDescripcion = value; }
        }

        #endregion

        #region " Métodos "

        /// <summary>
        /// Función que retorna el Listado de Estrategias Comerciales
        /// </summary>
        /// <returns>DataSet del Listado</returns>
        public static DataSet getLista()
        {
            try
            {
                BDAcceso objBD = new BDAcceso();
                SqlConnection objConexion = objBD.GetConnectionPVentas();
                SqlCommand objSqlCommand = new SqlCommand("get_TRP_TIPOESTRATEGIACOMERCIAL", objConexion);
                objSqlCommand.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter objAdaptador = new SqlDataAdapter(objSqlCommand);
                DataSet objDataSet = new DataSet();
                // The connection starts closed, so Fill opens and closes it. The table is named
                // after the procedure, so callers find it by that name or as Tables[0].
                objAdaptador.Fill(objDataSet, "get_TRP_TIPOESTRATEGIACOMERCIAL");
                return objDataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion
    }
}
