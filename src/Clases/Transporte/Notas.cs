/*
 * Reads and writes transport notes, device identification strings, app service states and
 * maintenance history through SQL Server stored procedures. Callers fill the public properties of
 * a Notas instance, then call an instance method that turns those properties into procedure
 * parameters. The static methods take their filters as arguments and return a filled DataSet.
 * Every method gets a new connection from BDAcceso.GetConnectionPVentas and keeps no connection or
 * command between calls. Most write methods run their single command inside a local transaction
 * and return 3 instead of throwing when the database error text contains "UNIQUE KEY".
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using System.Web.Configuration;

using System.Web;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Transporte
{
    /// <summary>
    /// Holds one note or request at a time; the property values persist on the instance, so a
    /// reused instance sends whatever was last assigned unless the caller resets it.
    /// </summary>
    public class Notas
    {
        #region Atributos
        int intIdNota;
        int intIdNotaTransporte;
        int intIdEntidad;
        /// <summary>
        /// Sent as the note text (OBS or OBSERVACIONES), and AdicionarHistoricoMTO also sends it as
        /// KLACTUAL.
        /// </summary>
        string strNota;
        DateTime dtFechaNota;
        int intIdUsuario;
        string strLongitud;
        string strLatitud;
        /// <summary>
        /// Only sent to the database when greater than zero; see the checks in AdicionarNota,
        /// AdicionarNotaApp and EstadoServicioApp.
        /// </summary>
        int intTipoProceso;
        /// <summary>
        /// Estado and Estados are two separate values, sent by EstadoServicioApp as ESTADO and
        /// ESTADOS.
        /// </summary>
        int intEstado;
        int intEstados;

        /// <summary>
        /// Read only by EstadoServicioApp, which uses the field directly rather than the Codigo
        /// property.
        /// </summary>
        string strCodigo;
        string strIdentificationId;
        int intIdIdentification;
        int intIdParametro;
        /// <summary>
        /// AdicionarNotaApp takes its detail text from its strDetalle argument, not from this
        /// field.
        /// </summary>
        string strDetalleCel;


        public int IdNota
        {
            get { return intIdNota; }
            set { intIdNota = value; }
        }
        public int IdNotaTransporte
        {
            get { return intIdNotaTransporte; }
            set { intIdNotaTransporte = value; }
        }
        public int IdEntidad
        {
            get { return intIdEntidad; }
            set { intIdEntidad = value; }
        }
        public string Nota
        {
            get { return strNota; }
            set { strNota = value; }
        }
        public DateTime FechaRegistroNota
        {
            get { return dtFechaNota; }
            set { dtFechaNota = value; }
        }
        public int IdUsuario
        {
            get { return intIdUsuario; }
            set { intIdUsuario = value; }
        }
        public string Longitud
        {
            get { return strLongitud; }
            set { strLongitud = value; }
        }
        public string Latitud
        {
            get { return strLatitud; }
            set { strLatitud = value; }
        }
        public int IdTipoProceso
        {
            get { return intTipoProceso; }
            set { intTipoProceso = value; }
        }
        public int Estado
        {
            get { return intEstado; }
            set { intEstado = value; }
        }
        public int Estados
        {
            get { return intEstados; }
            set { intEstados = value; }
        }
        public string Codigo
        {
            get { return strCodigo; }
            set { strCodigo = value; }
        }
        public string IdentificationId
        {
            get { return strIdentificationId; }
            set { strIdentificationId = value; }
        }
        public int intIdentification
        {
            get { return intIdIdentification; }
            set { intIdIdentification = value; }
        }
        public int IdParametro
        {
            get { return intIdParametro; }
            set { intIdParametro = value; }
        }
        public string DetalleCel
        {
            get { return strDetalleCel; }
            set { strDetalleCel = value; }
        }


        #endregion Atributos
        #region Constructores
        public Notas()
        {
        }

        #endregion Constructores
        
        /// <summary>
        /// Inserts a note from the instance properties and returns ExecuteNonQuery's count of
        /// affected rows, or 3 on a unique-key violation. Latitud and Longitud are converted with
        /// ToString, so a null value for either throws NullReferenceException. This happens before
        /// the connection opens, so the catch block finds no transaction, closes the connection and
        /// rethrows.
        /// </summary>
        public int AdicionarNota()
        {
            BDAcceso cBD = new BDAcceso();
            SqlConnection conn = cBD.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("set_Insertar_TRP_NOTAS", conn);
            SqlTransaction trans = null;
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // IdNota is sent as ID and IdNotaTransporte as IDTIPONOTA; the property names do
                // not match the parameter names.
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 10, IdNota.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("IDENTIDAD", SqlDbType.Int, 10, IdEntidad.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("IDTIPONOTA", SqlDbType.Int, 10, IdNotaTransporte.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("OBS", SqlDbType.VarChar, 4000, Nota, false));
                // The date goes through DateTime.ToString, so its text follows the current culture
                // before the parameter helper receives it.
                cmd.Parameters.Add(BDAcceso.getSqlParameter("FECREGOBS", SqlDbType.DateTime, 10, FechaRegistroNota.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("CODUSU", SqlDbType.Int, 10, IdUsuario.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("LATITUD", SqlDbType.VarChar, 50, Latitud.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("LONGITUD", SqlDbType.VarChar, 50, Longitud.ToString(), false));
                // A zero or negative IdTipoProceso leaves IDTIPROCESO out of the call entirely,
                // rather than sending 0.
                if (IdTipoProceso > 0)
                    cmd.Parameters.Add(BDAcceso.getSqlParameter("IDTIPOPROCESO", SqlDbType.Int, 10, IdTipoProceso.ToString(), false));

                conn.Open();
                // The transaction can only begin after Open. The command must be enlisted in it,
                // because SqlCommand refuses to run on a connection that has a pending local
                // transaction unless it is enlisted.
                trans = conn.BeginTransaction();
                cmd.Transaction = trans;

                int NumReg = cmd.ExecuteNonQuery();
                trans.Commit();
                conn.Close();

                return NumReg;
            }
            catch (Exception ex)
            {
                // trans is still null when the failure happened before BeginTransaction, for
                // example while building parameters or opening the connection.
                if (trans != null)
                    trans.Rollback();
                conn.Close();
                // Only a message containing "UNIQUE KEY" becomes the return value 3. Every other
                // exception is rethrown with its original stack trace.
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;
                }
                throw;
            }
        }

        public int AdicionarNotaApp(String strDetalle)
        {
            BDAcceso cBD = new BDAcceso();
            SqlConnection conn = cBD.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("set_Insertar_TRP_NOTASAPP", conn);
            SqlTransaction trans = null;
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Declared as Output, so @ID carries no value in and is read back after
                // ExecuteNonQuery.
                SqlParameter ID = new SqlParameter("@ID", SqlDbType.Int);
                ID.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(ID);
                SqlParameter IDENTIDAD = new SqlParameter("@IDENTIDAD", SqlDbType.Int);
                IDENTIDAD.Value = this.IdEntidad;
                cmd.Parameters.Add(IDENTIDAD);
                SqlParameter IDTIPONOTA = new SqlParameter("@IDTIPONOTA", SqlDbType.Int);
                IDTIPONOTA.Value = this.IdNotaTransporte;
                cmd.Parameters.Add(IDTIPONOTA);
                // OBS is limited to 400 characters here, while AdicionarNota declares 4000.
                SqlParameter OBS = new SqlParameter("@OBS", SqlDbType.NVarChar, 400);
                OBS.Value = this.Nota;
                cmd.Parameters.Add(OBS);
                SqlParameter FECREGOBS = new SqlParameter("@FECREGOBS", SqlDbType.DateTime);
                FECREGOBS.Value = this.FechaRegistroNota;
                cmd.Parameters.Add(FECREGOBS);
                SqlParameter CODUSU = new SqlParameter("@CODUSU", SqlDbType.Int);
                CODUSU.Value = this.IdUsuario;
                cmd.Parameters.Add(CODUSU);
                SqlParameter LATITUD = new SqlParameter("@LATITUD", SqlDbType.NVarChar, 50);
                LATITUD.Value = this.Latitud;
                cmd.Parameters.Add(LATITUD);
                SqlParameter LONGITUD = new SqlParameter("@LONGITUD", SqlDbType.NVarChar, 50);
                LONGITUD.Value = this.Longitud;
                cmd.Parameters.Add(LONGITUD);
                if (IdTipoProceso > 0)
                {
                    SqlParameter IDTIPOPROCESO = new SqlParameter("@IDTIPOPROCESO", SqlDbType.Int);
                    IDTIPOPROCESO.Value = this.IdTipoProceso;
                    cmd.Parameters.Add(IDTIPOPROCESO);
                }
                // The detail text always comes from the strDetalle argument; a null argument
                // leaves the parameter value null.
                SqlParameter DETALLECEL = new SqlParameter("@DETALLECEL", SqlDbType.NVarChar,250);
                DETALLECEL.Value = strDetalle;
                cmd.Parameters.Add(DETALLECEL);

                // A timeout of 0 lets the command wait without limit instead of the default 30
                // seconds.
                cmd.CommandTimeout = 0;
                conn.Open();
                // This method runs no transaction. trans is never assigned, so the Rollback in the
                // catch block is skipped.
                cmd.ExecuteNonQuery();
                conn.Close();
                int newID;
                // Output values are only readable after execution completes. DBNull is checked
                // separately because Convert.ToInt32 throws on DBNull.
                if (ID.Value != null && ID.Value != System.DBNull.Value)
                    newID = Convert.ToInt32(ID.Value);
                else
                    newID = 0;
                return newID;
                
            }
            catch (Exception ex)
            {
                if (trans != null)
                    trans.Rollback();
                conn.Close();
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;
                }
                throw;
            }
        }

        /// <summary>
        /// Runs VALIDOR_IDENTIFICATIONID for a user and identification string and returns false
        /// only when the scalar result is exactly 1. A result of 0 or 2 returns true. A null result
        /// also returns true, because Convert.ToInt32(null) gives 0. A DBNull result throws
        /// InvalidCastException.
        /// </summary>
        public bool IdentificationIDValidacion(int intCodusu, string strIdentificationID)
        {

            BDAcceso cBD = new BDAcceso();
            SqlConnection conn = cBD.GetConnectionPVentas();
             SqlCommand cmd = new SqlCommand("VALIDOR_IDENTIFICATIONID", conn);
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter CODUSU = new SqlParameter("@CODUSU", SqlDbType.Int);
            CODUSU.Value = intCodusu;
            cmd.Parameters.Add(CODUSU);
            SqlParameter IDENTIFICATIONID = new SqlParameter("@IDENTIFICATIONID", SqlDbType.VarChar,500);
            IDENTIFICATIONID.Value = strIdentificationID;
            cmd.Parameters.Add(IDENTIFICATIONID);

            try
            {
                conn.Open();
                int count = Convert.ToInt32(cmd.ExecuteScalar());
                // The connection is closed only on success; on failure the exception is rethrown
                // without closing it.
                conn.Close();

                if (count == 1)
                    return false;
                else
                    return true;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        /// <summary>
        /// Stores the IdentificationId property for IdUsuario, sending IdNota as ID. It returns the
        /// affected-row count, or 3 on a unique-key violation. A null IdentificationId throws on
        /// ToString before the connection opens.
        /// </summary>
        public int AdicionarIdentificationID()
        {
            BDAcceso cBD = new BDAcceso();
            SqlConnection conn = cBD.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("INSERT_TRP_IDENTIFICATIONID", conn);
            SqlTransaction trans = null;
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 10, IdNota.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("CODUSU", SqlDbType.Int, 10, IdUsuario.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("IDENTIFICATIONID", SqlDbType.VarChar, 500, IdentificationId.ToString(), false));

                conn.Open();
                trans = conn.BeginTransaction();
                cmd.Transaction = trans;

                int NumReg = cmd.ExecuteNonQuery();
                trans.Commit();
                conn.Close();

                return NumReg;
            }
            catch (Exception ex)
            {
                if (trans != null)
                    trans.Rollback();
                conn.Close();
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;
                }
                throw;
            }
        }

        /// <summary>
        /// Calls the same INSERT_TRP_IDENTIFICATIONID procedure as AdicionarIdentificationID, but
        /// takes user and identification as arguments and always sends ID as 0. The instance
        /// properties are not read.
        /// </summary>
        public int AdicionarTokenDevice(int intCodusu, string strIdentificationID)
        {
            BDAcceso cBD = new BDAcceso();
            SqlConnection conn = cBD.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("INSERT_TRP_IDENTIFICATIONID", conn);
            SqlTransaction trans = null;
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;
                SqlParameter ID = new SqlParameter("@ID", SqlDbType.Int, 10);
                ID.Value = 0;
                cmd.Parameters.Add(ID);
                SqlParameter CODUSU = new SqlParameter("@CODUSU", SqlDbType.Int, 10);
                CODUSU.Value = intCodusu;
                cmd.Parameters.Add(CODUSU);
                SqlParameter IDENTIFICATIONID = new SqlParameter("@IDENTIFICATIONID", SqlDbType.VarChar, 500);
                IDENTIFICATIONID.Value = strIdentificationID;
                cmd.Parameters.Add(IDENTIFICATIONID);



                conn.Open();
                trans = conn.BeginTransaction();
                cmd.Transaction = trans;

                int NumReg = cmd.ExecuteNonQuery();
                trans.Commit();
                conn.Close();

                return NumReg;
            }
            catch (Exception ex)
            {
                if (trans != null)
                    trans.Rollback();
                conn.Close();
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;
                }
                throw;
            }
        }

        /// <summary>
        /// Sends the user and identification string to UPDATE_TRP_IDENTIFICATIONID in a
        /// transaction. It returns the affected-row count, or 3 on a unique-key error.
        /// </summary>
        public int ActualizarTokenDevice(int intCodusu, string strIdentificationID)
        {
            BDAcceso cBD = new BDAcceso();
            SqlConnection conn = cBD.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("UPDATE_TRP_IDENTIFICATIONID", conn);
            SqlTransaction trans = null;
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;
                SqlParameter CODUSU = new SqlParameter("@CODUSU", SqlDbType.Int, 10);
                CODUSU.Value = intCodusu;
                cmd.Parameters.Add(CODUSU);
                SqlParameter IDENTIFICATIONID = new SqlParameter("@IDENTIFICATIONID", SqlDbType.VarChar, 500);
                IDENTIFICATIONID.Value = strIdentificationID;
                cmd.Parameters.Add(IDENTIFICATIONID);


                conn.Open();
                trans = conn.BeginTransaction();
                cmd.Transaction = trans;

                int NumReg = cmd.ExecuteNonQuery();
                trans.Commit();
                conn.Close();

                return NumReg;
            }
            catch (Exception ex)
            {
                if (trans != null)
                    trans.Rollback();
                conn.Close();
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;
                }
                throw;
            }
        }






        /// <summary>
        /// Sends the code, entity, note type, observation text, user, coordinates and both state
        /// values to GET_ESTADOSSERVICIOSAPP inside a transaction. Despite the GET name it uses
        /// ExecuteNonQuery, so it returns an affected-row count and reads no result set.
        /// </summary>
        public int EstadoServicioApp()
        {
            BDAcceso cBD = new BDAcceso();
            SqlConnection conn = cBD.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("GET_ESTADOSSERVICIOSAPP", conn);
            SqlTransaction trans = null;

            try
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Uses the strCodigo and strNota fields directly; these hold the same values as
                // the Codigo and Nota properties.
                cmd.Parameters.Add(BDAcceso.getSqlParameter("CODIGO", SqlDbType.VarChar, 50, strCodigo, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("IDENTIDAD", SqlDbType.Int, 10, IdEntidad.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("IDTIPONOTA", SqlDbType.Int, 10, IdNotaTransporte.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("OBSERVACIONES", SqlDbType.VarChar, 4000, strNota, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("CODUSU", SqlDbType.Int, 10, IdUsuario.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("LATITUD", SqlDbType.VarChar, 50, Latitud.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("LONGITUD", SqlDbType.VarChar, 50, Longitud.ToString(), false));
                // IDTIPOPROCESO is added only for values above zero. It sits between the
                // coordinates and the state parameters, so ordering matters only if the parameter
                // helper does not name the parameters.
                if (IdTipoProceso > 0)
                    cmd.Parameters.Add(BDAcceso.getSqlParameter("IDTIPOPROCESO", SqlDbType.Int, 10, IdTipoProceso.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ESTADOS", SqlDbType.Int, 10, intEstados.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Int, 10, intEstado.ToString(), false));

                conn.Open();
                trans = conn.BeginTransaction();
                cmd.Transaction = trans;

                int NumReg = cmd.ExecuteNonQuery();
                trans.Commit();
                conn.Close();

                return NumReg;
            }
            catch (Exception ex)
            {
                if (trans != null)
                    trans.Rollback();
                conn.Close();
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;
                }
                throw;
            }
        }



        /// <summary>
        /// Returns notes in a table named get_Lista_TRP_NOTAS. Each filter is added only when it is
        /// above zero, so (0, 0) calls the procedure with no parameters. Note that intIdEntidad is
        /// sent as ID, not IDENTIDAD.
        /// </summary>
        public static DataSet getListaNotasVehiculo(int intIdEntidad, int intIdNota)
        {
            try
            {
                BDAcceso cBD = new BDAcceso();
                SqlConnection conn = cBD.GetConnectionPVentas();
                SqlCommand comm = new SqlCommand("get_Lista_TRP_NOTAS", conn);
                comm.CommandType = CommandType.StoredProcedure;
                if (intIdEntidad > 0)
                    comm.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intIdEntidad.ToString(), false));
                if (intIdNota > 0)
                    comm.Parameters.Add(BDAcceso.getSqlParameter("IDTIPONOTA", SqlDbType.Int, 0, intIdNota.ToString(), false));
                SqlDataAdapter adap = new SqlDataAdapter(comm);
                DataSet dsNotas = new DataSet();
                // Fill opens the closed connection itself and closes it again when it finishes, so
                // no explicit Open is needed.
                adap.Fill(dsNotas, "get_Lista_TRP_NOTAS");

                return dsNotas;
            }
            catch (Exception ex)
            {

                throw;
            }

        }

        /// <summary>
        /// Returns the process types for one note type in a table named TRP_TIPOPROCESO. The
        /// argument is always sent, even when it is zero.
        /// </summary>
        public static DataSet getTipoProceso(int tipoNotaProceso)
        {
            try
            {
                BDAcceso cBD = new BDAcceso();
                SqlConnection conn = cBD.GetConnectionPVentas();
                SqlCommand comm = new SqlCommand("get_TRP_TIPOPROCESO", conn);
                comm.CommandType = CommandType.StoredProcedure;
                comm.Parameters.Add(BDAcceso.getSqlParameter("ID_NOTASTRANSPORTE", SqlDbType.Int, 0, tipoNotaProceso.ToString(), false));

                SqlDataAdapter adap = new SqlDataAdapter(comm);
                DataSet dsNotas = new DataSet();
                adap.Fill(dsNotas, "TRP_TIPOPROCESO");

                return dsNotas;
            }
            catch (Exception ex)
            {

                throw;
            }

        }
        /// <summary>
        /// Returns the list of note types in a table named TRP_NOTASTRANSPORTE. CommandType is left
        /// at its default of Text, so the procedure name is sent as a batch that consists only of
        /// that name.
        /// </summary>
        public static DataSet getListaNotasTransporte()
        {
            try
            {
                BDAcceso cBD = new BDAcceso();
                SqlConnection conn = cBD.GetConnectionPVentas();
                SqlCommand comm = new SqlCommand("get_lista_TRPNOTATRANSPORTE", conn);
                SqlDataAdapter adap = new SqlDataAdapter(comm);
                DataSet dsNotas = new DataSet();
                adap.Fill(dsNotas, "TRP_NOTASTRANSPORTE");

                return dsNotas;

            }
            catch (Exception ex)
            {

                throw;
            }

        }

        /// <summary>
        /// Returns the maintenance operation parameters with no filter, in a table named after the
        /// procedure.
        /// </summary>
        public static DataSet getListaTRP_PARAMETROSOPERACIONMTO()
        {
            try
            {
                BDAcceso cBD = new BDAcceso();
                SqlConnection conn = cBD.GetConnectionPVentas();
                SqlCommand comm = new SqlCommand("get_Lista_TRP_PARAMETROSOPERACIONMTO", conn);
                comm.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter adap = new SqlDataAdapter(comm);
                DataSet dsOpMTO = new DataSet();
                adap.Fill(dsOpMTO, "get_Lista_TRP_PARAMETROSOPERACIONMTO");

                return dsOpMTO;
            }
            catch (Exception ex)
            {

                throw;
            }

        }


        /// <summary>
        /// Writes a maintenance history row. IdEntidad is sent as the vehicle, IdParametro as the
        /// parameter, and the Nota text as KLACTUAL. It returns the affected-row count, or 3 on a
        /// unique-key error.
        /// </summary>
        public int AdicionarHistoricoMTO()
        {
            BDAcceso cBD = new BDAcceso();
            SqlConnection conn = cBD.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("get_TRP_HISTORICOMTOINSERT", conn);
            SqlTransaction trans = null;
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // This ID parameter is built with an empty value and the helper's last flag set to
                // true, unlike every other parameter in this class.
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, string.Empty, true));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID_VEHICULO ", SqlDbType.Int, 10, IdEntidad.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID_PARAMETRO", SqlDbType.VarChar, 500, IdParametro.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("CODUSU ", SqlDbType.VarChar, 500, IdUsuario.ToString(), false));
                // Nota.ToString throws NullReferenceException when Nota is null. This happens
                // before Open, so nothing is rolled back.
                cmd.Parameters.Add(BDAcceso.getSqlParameter("KLACTUAL", SqlDbType.VarChar, 500, Nota.ToString(), false));
                conn.Open();
                trans = conn.BeginTransaction();
                cmd.Transaction = trans;

                int NumReg = cmd.ExecuteNonQuery();
                trans.Commit();
                conn.Close();

                return NumReg;
            }
            catch (Exception ex)
            {
                if (trans != null)
                    trans.Rollback();
                conn.Close();
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;
                }
                throw;
            }
        }

        /// <summary>
        /// Looks up existing history for a vehicle, parameter and user and returns it in a table
        /// named REGISTROEXISTENTE. Callers can check that table's row count before calling
        /// AdicionarHistoricoMTO.
        /// </summary>
        public static DataSet RegistroHistoricoExistente(int idVehiculo, int idParametro, int idCodusu)
        {
            try
            {
                BDAcceso cBD = new BDAcceso();
                SqlConnection conn = cBD.GetConnectionPVentas();
                SqlCommand comm = new SqlCommand("SELECT_HISTORICO_EXISTENTE", conn);
                comm.CommandType = CommandType.StoredProcedure;
                comm.Parameters.Add(BDAcceso.getSqlParameter("ID_VEHICULO", SqlDbType.Int, 10, idVehiculo.ToString(), false));
                comm.Parameters.Add(BDAcceso.getSqlParameter("ID_PARAMETRO", SqlDbType.Int, 10, idParametro.ToString(), false));
                comm.Parameters.Add(BDAcceso.getSqlParameter("CODUSU", SqlDbType.Int, 10, idCodusu.ToString(), false));

                SqlDataAdapter adap = new SqlDataAdapter(comm);
                DataSet dsOpMTO = new DataSet();
                adap.Fill(dsOpMTO, "REGISTROEXISTENTE");

                return dsOpMTO;
            }
            catch (Exception ex)
            {

                throw;
            }

        }

        /// <summary>
        /// Returns the maintenance questions for one ID in a table named SisPreguntaMTO. It is an
        /// instance method but reads no instance state. It has no try block, so database exceptions
        /// reach the caller unchanged.
        /// </summary>
        public DataSet ListaSisPreguntasMTO(int intPregunta)
        {
            BDAcceso cBD = new BDAcceso();
            SqlConnection conn = cBD.GetConnectionPVentas();
            SqlCommand comm = new SqlCommand("get_TRP_SISPREGUNTAMTO", conn);
            comm.CommandType = CommandType.StoredProcedure;
            comm.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0,intPregunta.ToString(), false));
            SqlDataAdapter adap = new SqlDataAdapter(comm);
            DataSet dsOpMTO = new DataSet();
            adap.Fill(dsOpMTO, "SisPreguntaMTO");
            return dsOpMTO;
        }
    }
}
