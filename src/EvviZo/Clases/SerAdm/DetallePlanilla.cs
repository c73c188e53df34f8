/*
 * Stores one detail line of a planilla (a planilla id, a product code and a quantity) and inserts
 * it with the ENV_INSERTARDETALLEPLANTILLA stored procedure. Callers set the three properties
 * first and then call Adicionar. The properties only wrap the fields, so any value left unset is
 * sent as 0.
 */
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases
{
    public class DetallePlanilla
    {

        #region CAMPOS DE CLASE
        private int intIdPlanilla;
        private int intIdProducto;
        private int intCantidad;
        #endregion

        #region PROPIEDADES

        public int IdPlanilla
        {
            get { return intIdPlanilla; }
            set { intIdPlanilla = value; }
        }

        public int Producto
        {
            get { return intIdProducto; }
            set { intIdProducto = value; }
        }

        public int Cantidad
        {
            get { return intCantidad; }
            set { intCantidad = value; }
        }
        #endregion

        public void Adicionar()
        {

            BDAcceso clsbd = new BDAcceso();
            SqlConnection mySqlConnection = clsbd.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("ENV_INSERTARDETALLEPLANTILLA", mySqlConnection);
            objCommand.CommandType = CommandType.StoredProcedure;


            SqlParameter parmIdPlanilla = new SqlParameter("@ID_MPLANILLA", SqlDbType.Int);
            parmIdPlanilla.Value = intIdPlanilla;
            objCommand.Parameters.Add(parmIdPlanilla);

            SqlParameter parmProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
            parmProducto.Value = intIdProducto;
            objCommand.Parameters.Add(parmProducto);

            SqlParameter parmCantidad = new SqlParameter("@CANTIDAD", SqlDbType.Int);
            parmCantidad.Value = intCantidad;
            objCommand.Parameters.Add(parmCantidad);

            // The finally closes the connection even when ExecuteNonQuery throws, and the
            // exception still reaches the caller.
            try
            {
                mySqlConnection.Open();
                objCommand.ExecuteNonQuery();
            }
            finally
            {
                mySqlConnection.Close();
            }
        }
    }
}
