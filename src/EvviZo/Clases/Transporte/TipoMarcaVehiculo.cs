/*
 * Loads vehicle brands through one stored procedure, get_TRP_TIPOMARCAVEHICULO, on the
 * GetConnectionPVentas connection. The constructor sends an ID to read one brand into the object,
 * while AllTipoMarcaVehiculo calls the same procedure with no parameters and returns whatever it
 * yields as a DataSet. Each call builds its own connection, so the two paths share nothing but the
 * procedure.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using System.Web.Services.Protocols;

namespace BraneTro.Clases.Transporte
{
    public class TipoMarcaVehiculo
    {
        #region "Atributos"
        private int intId;
        private string strDescripcion;
        #endregion

        #region "Propiedades"

        public int Id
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

        #region "Constructor"
        /// <summary>
        /// Fills Id and Descripcion only when the first returned table has exactly one row; with
        /// zero or several rows the object keeps Id 0 and a null Descripcion, and the caller gets
        /// no error.
        /// </summary>
        public TipoMarcaVehiculo(int Id)
        {
            try
            {
                BDAcceso objBD = new BDAcceso();
                SqlConnection cnxSGA = objBD.GetConnectionPVentas();

                SqlCommand cmdLTPA = new SqlCommand("get_TRP_TIPOMARCAVEHICULO", cnxSGA);
                cmdLTPA.CommandType = CommandType.StoredProcedure;
                cmdLTPA.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.SmallInt, 0, Id.ToString(), false));

                SqlDataAdapter da = new SqlDataAdapter(cmdLTPA);
                DataSet this_getDS = new DataSet();

                da.Fill(this_getDS, "get_TRP_TIPOMARCAVEHICULO");

                if (this_getDS.Tables.Count > 0)
                {
                    if (this_getDS.Tables[0].Rows.Count == 1)
                    {
                        // A DBNull ID would become an empty string, which Convert.ToInt32 rejects
                        // with a FormatException.
                        this.intId = Convert.ToInt32(this_getDS.Tables[0].Rows[0]["ID"].ToString());
                        this.strDescripcion = this_getDS.Tables[0].Rows[0]["DESCRIPCION"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }

        }
        #endregion

        #region "Funciones"
        public static DataSet AllTipoMarcaVehiculo()
        {
            try
            {
                BDAcceso objBD = new BDAcceso();
                SqlConnection cnxSGA = objBD.GetConnectionPVentas();
                SqlCommand cmdCR = new SqlCommand("get_TRP_TIPOMARCAVEHICULO", cnxSGA);
                cmdCR.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(cmdCR);
                DataSet dsCR = new DataSet();
                // The table carries the procedure's name, the same name the constructor uses for
                // its table.
                da.Fill(dsCR, "get_TRP_TIPOMARCAVEHICULO");

                return dsCR;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion
    }
}
