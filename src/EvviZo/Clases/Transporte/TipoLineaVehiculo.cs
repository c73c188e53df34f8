/*
 * Works with vehicle lines, each tied to a vehicle brand, through stored procedures on the
 * GetConnectionPVentas connection. The constructor loads one line by id into its fields,
 * getTipoLineaVehiculo lists the lines of a given brand as a DataSet, and ValorMes reads a single
 * amount for a concept, a line and a month. Each method builds its own connection, so they share
 * no state and need no call order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using System.Web.Services.Protocols;

namespace BraneTro.Clases.Transporte
{
    public class TipoLineaVehiculo
    {
        private int intId;
        /// <summary>
        /// The constructor fills neither the brand object nor intTipoMarcaVehiculo, so they stay
        /// null and 0 until a caller sets them.
        /// </summary>
        private TipoMarcaVehiculo TipoMarcaVehiculo1;
        private int intTipoMarcaVehiculo;
        private string strDescripcion;

        #region "Propiedades"

        public int Id
        {
            get { return this.intId; }
            set { this.intId = value; }
        }

        public string Descripcion
        {
            get { return this.strDescripcion; }
            set { this.strDescripcion = value; }
        }

        public TipoMarcaVehiculo entTipoMarcaVehiculo
        {
            get { return this.TipoMarcaVehiculo1; }
            set { this.TipoMarcaVehiculo1 = value; }
        }

        public int TipoMarcaVehiculo
        {
            get { return this.intTipoMarcaVehiculo; }
            set { this.intTipoMarcaVehiculo = value; }
        }
        #endregion
        #region "Constructor"

        /// <summary>
        /// If the procedure returns no table, or anything other than exactly one row, the object
        /// keeps Id 0 and a null Descripcion and no error is raised.
        /// </summary>
        public TipoLineaVehiculo(int Id)
        {
            try
            {
                BDAcceso objBD = new BDAcceso();
                SqlConnection cnxSGA = objBD.GetConnectionPVentas();
                SqlCommand cmdLTPA = new SqlCommand("get_TRP_TipoLineaVehiculo", cnxSGA);
                cmdLTPA.CommandType = CommandType.StoredProcedure;
                cmdLTPA.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.SmallInt, 0, Id.ToString(), false));

                SqlDataAdapter da = new SqlDataAdapter(cmdLTPA);
                DataSet this_getDS = new DataSet();

                da.Fill(this_getDS, "TRP_TipoLineaVehiculo");

                if (this_getDS.Tables.Count > 0)
                {
                    if (this_getDS.Tables[0].Rows.Count == 1)
                    {
                        // A DBNull ID turns into an empty string here, which Convert.ToInt32
                        // rejects with a FormatException.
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
        /// <summary>
        /// The brand id goes in as ID_TIPOMARCAVEHICULO, where the constructor sends ID to fetch a
        /// single line.
        /// </summary>
        public static DataSet getTipoLineaVehiculo(int intTipoMarca)
        {
            try
            {
                BDAcceso objBD = new BDAcceso();
                SqlConnection cnxSGA = objBD.GetConnectionPVentas();
                SqlCommand cmdCR = new SqlCommand("get_TRP_TIPOLINEAVEHICULO", cnxSGA);
                cmdCR.CommandType = CommandType.StoredProcedure;
                cmdCR.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOMARCAVEHICULO", SqlDbType.SmallInt, 0, intTipoMarca.ToString(), false));

                SqlDataAdapter da = new SqlDataAdapter(cmdCR);
                DataSet dsCR = new DataSet();
                da.Fill(dsCR, "TRP_TIPOLINEAVEHICULO");

                return dsCR;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public static double ValorMes(int intConcepto, int intLinea, int intMes)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnxSGA = objBD.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("TRP_GET_VALORMES", cnxSGA);
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter Paramconcepto = new SqlParameter("@ID_TIPOCONCEPTOPAGO", SqlDbType.Int);
            Paramconcepto.Value = intConcepto;
            cmd.Parameters.Add(Paramconcepto);

            SqlParameter ParamLinea = new SqlParameter("@ID_TIPPOLINEAVEHICULO", SqlDbType.Int);
            ParamLinea.Value = intLinea;
            cmd.Parameters.Add(ParamLinea);

            SqlParameter Parammes = new SqlParameter("@MES", SqlDbType.Int);
            Parammes.Value = intMes;
            cmd.Parameters.Add(Parammes);

            SqlParameter ParamValor = new SqlParameter("@VALOR", SqlDbType.Float);
            ParamValor.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(ParamValor);

            

            // A timeout of 0 lets the command run with no time limit.
            cmd.CommandTimeout = 0;
            // Unlike the Fill-based methods, ExecuteNonQuery needs the connection opened by hand,
            // and the output value is only readable after it has run.
            cnxSGA.Open();
            cmd.ExecuteNonQuery();
            cnxSGA.Close();
            if (ParamValor.Value != null && ParamValor.Value != DBNull.Value)
            {
                // The value is parsed back from its string form, so parsing follows the current
                // culture's number format.
                return double.Parse(ParamValor.Value.ToString());
            }
            else
                return 0;
        }
        #endregion
    }
}
