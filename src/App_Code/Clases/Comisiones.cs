/*
 * Reads, creates, changes and deletes commission rate records, and lists or checks for them,
 * through stored procedures on the connection that BDAcceso.GetConnectionPVentas returns. An
 * instance holds one record: the lookup fields (client, product, shipment type, origin office,
 * destination country and city, weight rate), the insurance and annex rates, observations, user
 * code, and origin country and city. The eight-argument constructor fills the remaining fields
 * from the database, and Actualizar or Eliminar can then send them back. The default constructor
 * needs the caller to set properties before Adicionar. The static methods take every value as an
 * argument and share no state with instances.
 */
using BRIDEVEL.Componentes.BD;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace BraneTro.Clases
{
    public class Comisiones
    {
        int intCliente_l;
        int intProducto_l;
        int intTipoEnvio_l;
        string strOficinaOrigen_l;
        string strPaisDestino_l;
        string strCiudadDestino_l;
        double dblTarifaPesoComision_l;
        /// <summary>
        /// Insurance and annex rates are sent only by Adicionar and Actualizar; in the loading
        /// constructor they come back as output parameters.
        /// </summary>
        double dblTarifaSeguroComision_l;
        double dblTarifaAnexosComision_l;
        string strObservaciones_l;
        int intCodigoUsuario_l;
        string strPaisOrigen_l;
        string strCiudadOrigen_l;

        public int Cliente
        {
            get { return intCliente_l; }
            set { intCliente_l = value; }
        }
        public int Producto
        {
            get { return intProducto_l; }
            set { intProducto_l = value; }
        }
        public int TipoEnvio
        {
            get { return intTipoEnvio_l; }
            set { intTipoEnvio_l = value; }
        }
        public string OficinaOrigen
        {
            get { return strOficinaOrigen_l; }
            set { strOficinaOrigen_l = value; }
        }
        public string PaisDestino
        {
            get { return strPaisDestino_l; }
            set { strPaisDestino_l = value; }
        }
        public string CiudadDestino
        {
            get { return strCiudadDestino_l; }
            set { strCiudadDestino_l = value; }
        }
        public double TarifaPesoComision
        {
            get { return dblTarifaPesoComision_l; }
            set { dblTarifaPesoComision_l = value; }
        }
        public double TarifaSeguroComision
        {
            get { return dblTarifaSeguroComision_l; }
            set { dblTarifaSeguroComision_l = value; }
        }
        public double TarifaAnexosComision
        {
            get { return dblTarifaAnexosComision_l; }
            set { dblTarifaAnexosComision_l = value; }
        }
        public string Observaciones
        {
            get { return strObservaciones_l; }
            set { strObservaciones_l = value; }
        }
        public int CodigoUsuario
        {
            get { return intCodigoUsuario_l; }
            set { intCodigoUsuario_l = value; }
        }
        public string PaisOrigen
        {
            get { return strPaisOrigen_l; }
            set { strPaisOrigen_l = value; }
        }
        public string CiudadOrigen
        {
            get { return strCiudadOrigen_l; }
            set { strCiudadOrigen_l = value; }
        }

        /// <summary>
        /// Leaves every field at zero or null. A string property left null gives its parameter a
        /// null Value, which SqlClient does not send, so the procedure then falls back on its own
        /// default for that parameter.
        /// </summary>
        public Comisiones() { }

        public Comisiones(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p, string strPaisDestino_p, string strCiudadDestino_p, double dblPesoMaximo_p, int intCodigoUsuario_p)
        {
            intCliente_l = intCliente_p;
            intProducto_l = intProducto_p;
            intTipoEnvio_l = intTipoEnvio_p;
            strOficinaOrigen_l = strOficinaOrigen_p;
            strPaisDestino_l = strPaisDestino_p;
            strCiudadDestino_l = strCiudadDestino_p;
            dblTarifaPesoComision_l = dblPesoMaximo_p;
            intCodigoUsuario_l = intCodigoUsuario_p;

            // Each method builds its own BDAcceso and connection and opens the connection only for
            // its single call, so instances hold no open connection between calls.
            BDAcceso objConexion = new BDAcceso();
            SqlConnection sqlCnn = objConexion.GetConnectionPVentas();
            SqlCommand sqlCmm = new SqlCommand("ENV_GETCOMISIONES", sqlCnn);
            sqlCmm.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlParam = new SqlParameter("@CODCLI", SqlDbType.Int);
            sqlParam.Value = intCliente_p;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODPRD", SqlDbType.Int);
            sqlParam.Value = intProducto_p;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlParam.Value = intTipoEnvio_p;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            sqlParam.Value = strOficinaOrigen_p;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlParam.Value = strPaisDestino_p;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            sqlParam.Value = strCiudadDestino_p;
            sqlCmm.Parameters.Add(sqlParam);
            // This parameter keeps the default Input direction, so the procedure can read it but
            // cannot change it.
            sqlParam = new SqlParameter("@TARPESOCOMISION", SqlDbType.Float);
            sqlParam.Value = dblPesoMaximo_p;
            sqlCmm.Parameters.Add(sqlParam);
            // The next five parameters are declared Output without a value. SqlClient fills their
            // Value only after the command has executed.
            sqlParam = new SqlParameter("@TARSEGUROCOMISION", SqlDbType.Float);
            sqlParam.Direction = System.Data.ParameterDirection.Output;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@TARANEXOSCOMISION", SqlDbType.Float);
            sqlParam.Direction = System.Data.ParameterDirection.Output;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@OBSTAR", SqlDbType.VarChar, 100);
            sqlParam.Direction = System.Data.ParameterDirection.Output;
            sqlCmm.Parameters.Add(sqlParam);
            // The origin country and city outputs have size 3, so SqlClient truncates anything
            // longer the procedure assigns to them.
            sqlParam = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            sqlParam.Direction = System.Data.ParameterDirection.Output;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            sqlParam.Direction = System.Data.ParameterDirection.Output;
            sqlCmm.Parameters.Add(sqlParam);
            // @CODUSU is an input and is added last. With CommandType.StoredProcedure, SqlClient
            // binds parameters by name, so this order does not matter to the procedure.
            sqlParam = new SqlParameter("@CODUSU", SqlDbType.Int);
            sqlParam.Value = intCodigoUsuario_p;
            sqlCmm.Parameters.Add(sqlParam);
            // Output values are already stored in the parameter objects when ExecuteNonQuery
            // returns, which is why the connection can be closed before they are read.
            sqlCnn.Open();
            sqlCmm.ExecuteNonQuery();
            sqlCnn.Close();
            // A DBNull output converts through ToString to an empty string, so a missing origin
            // country or city leaves these properties empty rather than null.
            PaisOrigen = sqlCmm.Parameters["@CODPAIORI"].Value.ToString();
            CiudadOrigen = sqlCmm.Parameters["@CODCIUORI"].Value.ToString();
            // Since @TARPESOCOMISION is input-only, this step only turns the sent value back into
            // a double. For example, 2.5 becomes "2.5" and then 2.5 again, because both
            // conversions use the current culture.
            TarifaPesoComision = Convert.ToDouble(sqlCmm.Parameters["@TARPESOCOMISION"].Value.ToString());
            TarifaSeguroComision = Convert.ToDouble(sqlCmm.Parameters["@TARSEGUROCOMISION"].Value.ToString());
            TarifaAnexosComision = Convert.ToDouble(sqlCmm.Parameters["@TARANEXOSCOMISION"].Value.ToString());
            Observaciones = sqlCmm.Parameters["@OBSTAR"].Value.ToString();
        }

        /// <summary>
        /// Inserts the current field values through ENV_INSERTARCOMISION inside a local
        /// transaction. It sends the same parameter set as Actualizar, and both leave out the
        /// origin country and city.
        /// </summary>
        public void Adicionar()
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection sqlCnn = objConexion.GetConnectionPVentas();
            SqlCommand sqlCmm = new SqlCommand("ENV_INSERTARCOMISION", sqlCnn);
            sqlCmm.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParam = new SqlParameter("@CODCLI", SqlDbType.Int);
            sqlParam.Value = intCliente_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODPRD", SqlDbType.Int);
            sqlParam.Value = intProducto_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlParam.Value = intTipoEnvio_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            sqlParam.Value = strOficinaOrigen_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlParam.Value = strPaisDestino_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            sqlParam.Value = strCiudadDestino_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@TARPESOCOMISION", SqlDbType.Float);
            sqlParam.Value = dblTarifaPesoComision_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@TARSEGUROCOMISION", SqlDbType.Float);
            sqlParam.Value = dblTarifaSeguroComision_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@TARANEXOSCOMISION", SqlDbType.Float);
            sqlParam.Value = dblTarifaAnexosComision_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@OBSTAR", SqlDbType.VarChar, 100);
            // Observaciones and CodigoUsuario are read through their properties, which return the
            // same fields that the other parameters use directly.
            sqlParam.Value = Observaciones;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODUSU", SqlDbType.Int);
            sqlParam.Value = CodigoUsuario;
            sqlCmm.Parameters.Add(sqlParam);

            // The transaction can only begin on an open connection. The command must also be given
            // that transaction, because SqlClient rejects executing a command that has no
            // transaction set while its connection has one pending.
            sqlCnn.Open();
            SqlTransaction sqlTrans = sqlCnn.BeginTransaction();
            sqlCmm.Transaction = sqlTrans;
            try
            {
                sqlCmm.ExecuteNonQuery();
                // Commit comes before Close. A connection closed with an uncommitted transaction
                // would have that transaction rolled back.
                sqlTrans.Commit();
                sqlCnn.Close();
            }
            catch (Exception ex)
            {
                // On any failure the transaction is rolled back and the connection closed before
                // the exception is thrown again to the caller, so a failed insert leaves no
                // partial changes.
                sqlTrans.Rollback();
                sqlCnn.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Sends the same twelve parameters as Adicionar to ENV_ACTUALIZARCOMISION, with the same
        /// transaction handling. Which record changes is decided inside the procedure from the
        /// values sent.
        /// </summary>
        public void Actualizar()
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection sqlCnn = objConexion.GetConnectionPVentas();
            SqlCommand sqlCmm = new SqlCommand("ENV_ACTUALIZARCOMISION", sqlCnn);
            sqlCmm.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParam = new SqlParameter("@CODCLI", SqlDbType.Int);
            sqlParam.Value = intCliente_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODPRD", SqlDbType.Int);
            sqlParam.Value = intProducto_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlParam.Value = intTipoEnvio_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            sqlParam.Value = strOficinaOrigen_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlParam.Value = strPaisDestino_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            sqlParam.Value = strCiudadDestino_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@TARPESOCOMISION", SqlDbType.Float);
            sqlParam.Value = dblTarifaPesoComision_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@TARSEGUROCOMISION", SqlDbType.Float);
            sqlParam.Value = dblTarifaSeguroComision_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@TARANEXOSCOMISION", SqlDbType.Float);
            sqlParam.Value = dblTarifaAnexosComision_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@OBSTAR", SqlDbType.VarChar, 100);
            sqlParam.Value = Observaciones;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODUSU", SqlDbType.Int);
            sqlParam.Value = CodigoUsuario;
            sqlCmm.Parameters.Add(sqlParam);

            // The sequence is the same as in Adicionar: open, begin the transaction, attach it to
            // the command, execute, then commit or roll back and close in each branch.
            sqlCnn.Open();
            SqlTransaction sqlTrans = sqlCnn.BeginTransaction();
            sqlCmm.Transaction = sqlTrans;
            try
            {
                sqlCmm.ExecuteNonQuery();
                sqlTrans.Commit();
                sqlCnn.Close();
            }
            catch (Exception ex)
            {
                sqlTrans.Rollback();
                sqlCnn.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Calls ENV_ELIMINARCOMISON with the lookup fields, the weight rate and the user code, but
        /// not the insurance or annex rates or the observations. It runs without an explicit
        /// transaction, so the procedure's statement runs on its own.
        /// </summary>
        public void Eliminar()
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection sqlCnn = objConexion.GetConnectionPVentas();
            SqlCommand sqlCmm = new SqlCommand("ENV_ELIMINARCOMISON", sqlCnn);
            sqlCmm.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlParam = new SqlParameter("@CODCLI", SqlDbType.Int);
            sqlParam.Value = intCliente_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODPRD", SqlDbType.Int);
            sqlParam.Value = intProducto_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlParam.Value = intTipoEnvio_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            sqlParam.Value = strOficinaOrigen_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlParam.Value = strPaisDestino_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            sqlParam.Value = strCiudadDestino_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@TARPESOCOMISION", SqlDbType.Float);
            sqlParam.Value = dblTarifaPesoComision_l;
            sqlCmm.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODUSU", SqlDbType.Int);
            sqlParam.Value = CodigoUsuario;
            sqlCmm.Parameters.Add(sqlParam);
            sqlCnn.Open();
            sqlCmm.ExecuteNonQuery();
            sqlCnn.Close();
        }

        /// <summary>
        /// Returns the rows from ENV_GETLISTADOCOMISIONES filtered by the six lookup values. No
        /// weight rate or user code is sent.
        /// </summary>
        public static DataTable TraerListadoComisiones(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p, string strPaisDestino_p, string strCiudadDestino_p)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection sqlCnn = objConexion.GetConnectionPVentas();
            // Building the adapter from the procedure name creates its SelectCommand. Fill opens
            // the connection itself when it is closed and closes it again afterwards, so no Open
            // call is needed here.
            SqlDataAdapter sqlDAd = new SqlDataAdapter("ENV_GETLISTADOCOMISIONES", sqlCnn);
            sqlDAd.SelectCommand.CommandType = CommandType.StoredProcedure;
            DataSet dtsEnv = new DataSet();

            SqlParameter sqlParam = new SqlParameter("@CODCLI", SqlDbType.Int);
            sqlParam.Value = intCliente_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODPRD", SqlDbType.Int);
            sqlParam.Value = intProducto_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlParam.Value = intTipoEnvio_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            sqlParam.Value = strOficinaOrigen_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlParam.Value = strPaisDestino_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            sqlParam.Value = strCiudadDestino_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);

            // The first result set is stored under the name ENV_COMISIONES, and any further result
            // sets become ENV_COMISIONES1 and so on. Only the first is returned.
            sqlDAd.Fill(dtsEnv, "ENV_COMISIONES");

            // Tables[0] assumes the procedure returned at least one result set.
            return dtsEnv.Tables[0];
        }

        public static DataTable TraerListadoComisiones(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p, string strPaisDestino_p, string strCiudadDestino_p, int intCodigoUsuario_p)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection sqlCnn = objConexion.GetConnectionPVentas();
            SqlDataAdapter sqlDAd = new SqlDataAdapter("ENV_GETLISTADOCOMISIONES", sqlCnn);
            sqlDAd.SelectCommand.CommandType = CommandType.StoredProcedure;
            DataSet dtsEnv = new DataSet();

            SqlParameter sqlParam = new SqlParameter("@CODCLI", SqlDbType.Int);
            sqlParam.Value = intCliente_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODPRD", SqlDbType.Int);
            sqlParam.Value = intProducto_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlParam.Value = intTipoEnvio_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            sqlParam.Value = strOficinaOrigen_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlParam.Value = strPaisDestino_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            sqlParam.Value = strCiudadDestino_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODUSU", SqlDbType.Int);
            sqlParam.Value = intCodigoUsuario_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);

            sqlDAd.Fill(dtsEnv, "ENV_COMISIONES");

            return dtsEnv.Tables[0];
        }

        /// <summary>
        /// Calls ENV_GETCOMISIONCLIENTEUSUARIO for a client and user pair and reports whether the
        /// first result set has any rows. One row or many both give true.
        /// </summary>
        public static bool ExisteComisionUsuarioCliente(int intCliente_p, int intCodigoUsuario_p)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection sqlCnn = objConexion.GetConnectionPVentas();
            SqlDataAdapter sqlDAd = new SqlDataAdapter("ENV_GETCOMISIONCLIENTEUSUARIO", sqlCnn);
            sqlDAd.SelectCommand.CommandType = CommandType.StoredProcedure;
            DataSet dtsEnv = new DataSet();

            SqlParameter sqlParam = new SqlParameter("@CODCLI", SqlDbType.Int);
            sqlParam.Value = intCliente_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODUSU", SqlDbType.Int);
            sqlParam.Value = intCodigoUsuario_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);

            sqlDAd.Fill(dtsEnv, "ENV_COMISIONCLIENTEUSUARIO");

            if (dtsEnv.Tables[0].Rows.Count > 0)
                return true;
            else
                return false;
        }

        public static bool ExisteComision(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p, string strPaisDestino_p, string strCiudadDestino_p, double dblPesoMaximo_p)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection sqlCnn = objConexion.GetConnectionPVentas();
            SqlDataAdapter sqlDAd = new SqlDataAdapter("ENV_GETVALCOMISION", sqlCnn);
            sqlDAd.SelectCommand.CommandType = CommandType.StoredProcedure;
            DataSet dtsEnv = new DataSet();

            SqlParameter sqlParam = new SqlParameter("@CODCLI", SqlDbType.Int);
            sqlParam.Value = intCliente_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODPRD", SqlDbType.Int);
            sqlParam.Value = intProducto_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlParam.Value = intTipoEnvio_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            sqlParam.Value = strOficinaOrigen_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlParam.Value = strPaisDestino_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            sqlParam.Value = strCiudadDestino_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);
            sqlParam = new SqlParameter("@TARPESOCOMISION", SqlDbType.Float);
            sqlParam.Value = dblPesoMaximo_p;
            sqlDAd.SelectCommand.Parameters.Add(sqlParam);

            sqlDAd.Fill(dtsEnv, "ENV_COMISIONES");

            // When the procedure returns no result set, Fill adds no table, and this check makes
            // that case return false instead of failing on Tables[0].
            if (dtsEnv.Tables.Count > 0)
            {
                if (dtsEnv.Tables[0].Rows.Count == 0)
                    return false;
                else
                    return true;
            }
            else
                return false;
        }
    }
}
