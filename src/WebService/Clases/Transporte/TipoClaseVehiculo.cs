/*
 * Reads vehicle class types from get_TRP_TIPOCLASEVEHICULO, either one type into an instance by
 * its ID or the whole result as a DataSet.
 */
using BRIDEVEL.Componentes.BD;
using System;
using System.Data;
using System.Data.SqlClient;

namespace BraneTro.Clases.Transporte
{
    public class TipoClaseVehiculo
    {
        //Propiedades
        private int intId;
        public int Id
        {
            get { return intId; }
            set { intId = value; }
        }
        private string strDescripcion;
        public string Descripcion
        {
            get { return strDescripcion; }
            set { strDescripcion = value; }
        }
        /// <summary>
        /// The parameter Id shadows the property, so the procedure receives the argument. The
        /// fields are filled only when exactly one row comes back; zero or several rows leave Id 0
        /// and Descripcion null, and the argument is not kept.
        /// </summary>
        public TipoClaseVehiculo(int Id)
        {
            try
            {
                BDAcceso vDatos = new BDAcceso();
                SqlConnection vConexion = vDatos.GetConnectionPVentas();
                SqlCommand vComando = new SqlCommand("get_TRP_TIPOCLASEVEHICULO", vConexion);
                vComando.CommandType = CommandType.StoredProcedure;
                // Sent as a SmallInt parameter through BDAcceso.getSqlParameter.
                vComando.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.SmallInt, 0, Id.ToString(), false));


                SqlDataAdapter vAdaptador = new SqlDataAdapter(vComando);
                DataSet dsResultado = new DataSet();
                vAdaptador.Fill(dsResultado, "get_TRP_TIPOCLASEVEHICULO");
                if (dsResultado.Tables.Count > 0)
                {
                    if (dsResultado.Tables[0].Rows.Count == 1)
                    {
                        intId = Convert.ToInt32(dsResultado.Tables[0].Rows[0]["ID"].ToString());
                        strDescripcion = dsResultado.Tables[0].Rows[0]["DESCRIPCION"].ToString();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Calls the same procedure as the constructor but sends no ID parameter. Its result table
        /// is named TRP_TIPOCLASEVEHICULO, a different name from the constructor's.
        /// </summary>
        public static DataSet AllTipoClaseVehiculo()
        {
            try
            {
                BDAcceso vDatos = new BDAcceso();
                SqlConnection vConexion = vDatos.GetConnectionPVentas();
                //consulta principal
                SqlCommand vComando = new SqlCommand("get_TRP_TIPOCLASEVEHICULO", vConexion);
                vComando.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter vAdaptador = new SqlDataAdapter(vComando);
                DataSet dsResultado = new DataSet();
                vAdaptador.Fill(dsResultado, "TRP_TIPOCLASEVEHICULO");

                return dsResultado;
            }
            catch (Exception)
            {
                throw;
            }
        }

    }
}
