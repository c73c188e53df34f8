/*
 * Stores and looks up postal franking rates, each identified by a country code and a maximum
 * weight and carrying a unit value. All of the work goes through stored procedures on the
 * connection returned by BDAcceso.GetConnectionPVentas. The two-argument constructor fetches the
 * unit value for one country and weight. The instance methods send the current Pais together with
 * the inherited PesoMaximo and ValorUnidad, so those must be set before they are called. Adicionar
 * and Actualizar run inside a local transaction, while Eliminar and EliminarAll run without one,
 * and the two static methods return the full listing and a country's largest allowed weight.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Productos
{
    /// <summary>
    /// PRODUCTO: FRANQUEO POSTAL
    /// </summary>
    public class Franqueo : TarifaFranqueo
    {
        #region VARIABLES
        private string strPais_l;
        #endregion

        #region PROPIEDADES
        /// <summary>
        /// CODIGO DEL PAIS
        /// </summary>
        public string Pais
        {
            get { return strPais_l; }
            set { strPais_l = value; }
        }
        #endregion

        #region CONSTRUCTORES
        /// <summary>
        /// INICIALIZA UNA NUEVA INSTANCIA DE FRANQUEO
        /// </summary>
        public Franqueo()
        { }

        /// <summary>
        /// INICIALIZA UNA NUEVA INSTANCIA DE FRANQUEO
        /// </summary>
        /// <param name="strPais_p"></param>
        /// <param name="dblPesoMax_p"></param>
        public Franqueo(string strPais_p, double dblPesoMax_p)
        {
            strPais_l = strPais_p;
            PesoMaximo = dblPesoMax_p;

            BDAcceso bd = new BDAcceso();
            SqlConnection cnn = bd.GetConnectionPVentas();

            // The procedure returns the unit value only through the @VALUNI output parameter, not
            // as a result set, so ExecuteNonQuery is enough to run the lookup.
            SqlCommand cmd = new SqlCommand("PRD_GETFRANQUEOPOSTAL", cnn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p_CODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            p_CODPAI.Value = strPais_p;
            cmd.Parameters.Add(p_CODPAI);

            SqlParameter p_PESMAX = new SqlParameter("@PESMAX", SqlDbType.Float);
            p_PESMAX.Value = dblPesoMax_p;
            cmd.Parameters.Add(p_PESMAX);

            // Output-only, so no value is sent; the procedure's value is read back after
            // execution.
            SqlParameter p_VALUNI = new SqlParameter("@VALUNI", SqlDbType.Float);
            p_VALUNI.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_VALUNI);

            cnn.Open();
            cmd.ExecuteNonQuery();
            cnn.Close();

            strPais_l = strPais_p;
            PesoMaximo = dblPesoMax_p;
            ValorUnidad = Convert.ToDouble(p_VALUNI.Value.ToString());
        }
        #endregion

        #region METODOS
        /// <summary>
        /// AGREGA UN NUEVO REGISTRO
        /// </summary>
        public void Adicionar()
        {
            // Inserts a row from the current Pais, PesoMaximo and ValorUnidad. An instance built
            // with the parameterless constructor and filled through the properties works here,
            // because no database lookup is needed first.
            BDAcceso bd = new BDAcceso();
            SqlConnection cnn = bd.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("PRD_INSERTARFRANQUEOPOSTAL", cnn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p_CODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            p_CODPAI.Value = strPais_l;
            cmd.Parameters.Add(p_CODPAI);

            SqlParameter p_PESMAX = new SqlParameter("@PESMAX", SqlDbType.Float);
            p_PESMAX.Value = PesoMaximo;
            cmd.Parameters.Add(p_PESMAX);

            SqlParameter p_VALUNI = new SqlParameter("@VALUNI", SqlDbType.Float);
            p_VALUNI.Value = ValorUnidad;
            cmd.Parameters.Add(p_VALUNI);

            cnn.Open();
            // Once the connection has a pending local transaction, ADO.NET rejects commands on it
            // that do not reference that transaction, so the command is attached before
            // ExecuteNonQuery.
            SqlTransaction sqlTran = cnn.BeginTransaction();
            cmd.Transaction = sqlTran;

            try
            {
                cmd.ExecuteNonQuery();
                sqlTran.Commit();
                cnn.Close();
            }
            catch (Exception ex)
            {
                // Undoes the insert, releases the connection and rethrows, so the caller still
                // sees the failure.
                sqlTran.Rollback();
                cnn.Close();
                throw ex;
            }
        }

        /// <summary>
        /// ACTUALIZA UN REGISTRO
        /// </summary>
        public void Actualizar()
        {
            // Sends the same three values as Adicionar, but to the update procedure; which row is
            // matched and which columns change are decided by that procedure.
            BDAcceso bd = new BDAcceso();
            SqlConnection cnn = bd.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("PRD_ACTUALIZARFRANQUEOPOSTAL", cnn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p_CODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            p_CODPAI.Value = strPais_l;
            cmd.Parameters.Add(p_CODPAI);

            SqlParameter p_PESMAX = new SqlParameter("@PESMAX", SqlDbType.Float);
            p_PESMAX.Value = PesoMaximo;
            cmd.Parameters.Add(p_PESMAX);

            SqlParameter p_VALUNI = new SqlParameter("@VALUNI", SqlDbType.Float);
            p_VALUNI.Value = ValorUnidad;
            cmd.Parameters.Add(p_VALUNI);

            cnn.Open();
            SqlTransaction sqlTran = cnn.BeginTransaction();
            cmd.Transaction = sqlTran;

            try
            {
                cmd.ExecuteNonQuery();
                sqlTran.Commit();
                cnn.Close();
            }
            catch (Exception ex)
            {
                sqlTran.Rollback();
                cnn.Close();
                throw ex;
            }
        }

        /// <summary>
        /// ELIMINA UN REGISTRO
        /// </summary>
        public void Eliminar()
        {
            // Sends only the country and weight, with no transaction.
            BDAcceso bd = new BDAcceso();
            SqlConnection cnn = bd.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("PRD_ELIMINARFRANQUEOPOSTAL", cnn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p_CODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            p_CODPAI.Value = strPais_l;
            cmd.Parameters.Add(p_CODPAI);

            SqlParameter p_PESMAX = new SqlParameter("@PESMAX", SqlDbType.Float);
            p_PESMAX.Value = PesoMaximo;
            cmd.Parameters.Add(p_PESMAX);

            cnn.Open();
            cmd.ExecuteNonQuery();
            cnn.Close();
        }

        /// <summary>
        /// ELIMINA TODOS REGISTRO DEL PAIS
        /// </summary>
        public void EliminarAll()
        {
            // The procedure receives only the country code, so the weight and unit value of this
            // instance play no part.
            BDAcceso bd = new BDAcceso();
            SqlConnection cnn = bd.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("PRD_ELIMINARFRANQUEOPOSTAL_ALL", cnn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p_CODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            p_CODPAI.Value = strPais_l;
            cmd.Parameters.Add(p_CODPAI);

            cnn.Open();
            cmd.ExecuteNonQuery();
            cnn.Close();
        }

        /// <summary>
        /// TRAE LOS REGISTROS
        /// </summary>
        /// <returns></returns>
        public static DataSet TraerListadoFranqueoPostal()
        {
            BDAcceso bd = new BDAcceso();
            SqlConnection cnn = bd.GetConnectionPVentas();

            // The adapter is built from a bare procedure name, so its command keeps the default
            // Text type, and SQL Server runs a batch that is only a procedure name as a call to
            // it. Fill opens the closed connection itself and closes it again when done.
            SqlDataAdapter cmd = new SqlDataAdapter("PRD_GETLISTADOFRANQUEOPOSTAL", cnn);
            DataSet ds = new DataSet();
            // The rows land in a table named PRD_FRANQUEOPOSTAL inside the returned DataSet.
            cmd.Fill(ds, "PRD_FRANQUEOPOSTAL");
            return ds;
        }

        /// <summary>
        /// RETORNA EL PESO MAXIMO PERMITIDO DEL PAIS
        /// </summary>
        /// <param name="strPais_p"></param>
        /// <returns></returns>
        public static double PesoMaximoPermitido(string strPais_p)
        {
            BDAcceso bd = new BDAcceso();
            SqlConnection cnn = bd.GetConnectionPVentas();

            // The limit is read only through the @PESMAX output parameter.
            SqlCommand cmd = new SqlCommand("PRD_PESOMAXIMOFRANQUEOPOSTAL", cnn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p_CODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            p_CODPAI.Value = strPais_p;
            cmd.Parameters.Add(p_CODPAI);

            SqlParameter p_PESMAX = new SqlParameter("@PESMAX", SqlDbType.Float);
            p_PESMAX.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_PESMAX);

            cnn.Open();
            cmd.ExecuteNonQuery();
            cnn.Close();

            return Convert.ToDouble(p_PESMAX.Value.ToString());
        }
        #endregion
    }
}
