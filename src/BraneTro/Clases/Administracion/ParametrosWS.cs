/*
 * Looks up the settings for a type string and a country code through a stored procedure. It
 * returns the first matching DataRow, or null when nothing matches.
 */
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Administracion
{
    public class ParametrosWS
    {
        public ParametrosWS() { }

        public static DataRow TraerParametrosWSPorTipoPais(string pTipo, string pPais)
        {
            BDAcceso objBdAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objBdAcceso_l.GetConnectionPVentas();
            // The connection is opened before Fill, so Fill leaves it open and the finally block
            // closes it even when Fill throws. The returned row stays readable afterwards because
            // it lives in the DataSet.
            objConexion_l.Open();
            SqlCommand objComando_l = new SqlCommand("GEN_GETPARAMETROSWSBYTIPOANDCODPAI", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter objPrmTipo_l = new SqlParameter("@PTIPO", SqlDbType.VarChar, 30);
            objPrmTipo_l.Value = pTipo;
            objComando_l.Parameters.Add(objPrmTipo_l);

            SqlParameter objPrmCodPai_l = new SqlParameter("@PCODPAI", SqlDbType.VarChar, 3);
            objPrmCodPai_l.Value = pPais;
            objComando_l.Parameters.Add(objPrmCodPai_l);

            SqlDataAdapter objAdaptador_l = new SqlDataAdapter(objComando_l);
            DataSet objDatos_l = new DataSet();
            try
            {
                objAdaptador_l.Fill(objDatos_l, "PARAMETROSWS");
            }
            finally
            {
                objConexion_l.Close();
            }

            // When several rows match, only the first is returned. Callers must check for null.
            if (objDatos_l.Tables["PARAMETROSWS"].Rows.Count == 0)
                return null;
            else
                return objDatos_l.Tables["PARAMETROSWS"].Rows[0];
        }
    }
}
