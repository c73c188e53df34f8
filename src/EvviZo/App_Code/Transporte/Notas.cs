/*
 * Reads and writes notes and related records for transport entities through SQL Server stored
 * procedures, on the connection that BDAcceso.GetConnectionPVentas returns. For the instance
 * methods, a caller first fills the public properties and then calls a write method such as
 * AdicionarNota, AdicionarNotaApp, EstadoServicioApp, AdicionarIdentificationID or
 * AdicionarHistoricoMTO, which copies those properties into procedure parameters. The static
 * methods take their filters as arguments and return a DataSet. Every method builds its own
 * connection and command, so calls share no state apart from the instance's own properties. All
 * five write methods turn a database error whose message contains UNIQUE KEY into the return value
 * 3, and four of them run the procedure inside an explicit transaction.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Transporte
{
    /// <summary>
    /// Summary description for Notas
    /// </summary>
    public class Notas
    {
        #region Variables Privadas

        /// <summary>
        /// Sent as the ID parameter by AdicionarNota and AdicionarIdentificationID; no method
        /// writes a generated id back into it.
        /// </summary>
        private int intIdNota;
        /// <summary>
        /// Sent as IDTIPONOTA by AdicionarNota, AdicionarNotaApp and EstadoServicioApp.
        /// </summary>
        private int intIdNotaTransporte;
        private int intIdEntidad;
        private string strNota;
        private DateTime dtFechaNota;
        private int intIdUsuario;
        private string strLongitud;
        private string strLatitud;
        /// <summary>
        /// Optional: the write methods pass it only when it is greater than zero.
        /// </summary>
        private int intTipoProceso;
        /// <summary>
        /// Of the write methods, this and intEstados are sent only by EstadoServicioApp, as ESTADO
        /// and ESTADOS.
        /// </summary>
        private int intEstado;
        private int intEstados;
        /// <summary>
        /// Read only by EstadoServicioApp, as the CODIGO parameter.
        /// </summary>
        private string strCodigo;
        private string strIdentificationId;
        private int intIdIdentification;
        private int intIdParametro;
        private string strDetalleCel;

        #endregion

        #region Propiedades
        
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

        /// <summary>
        /// The note text; AdicionarHistoricoMTO reuses it as KLACTUAL and calls ToString on it, so
        /// it must not be null there.
        /// </summary>
        public string Nota
        {
            get { return strNota; }
            set { strNota = value; }
        }

        /// <summary>
        /// An unset value is DateTime.MinValue, which lies below the smallest date SQL DateTime
        /// accepts, so set it before AdicionarNota or AdicionarNotaApp.
        /// </summary>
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
        
        /// <summary>
        /// AdicionarNota and EstadoServicioApp call ToString on Latitud and Longitud, so a null
        /// value throws before the connection opens; that error has no UNIQUE KEY text and is
        /// rethrown.
        /// </summary>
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

        /// <summary>
        /// Zero or negative means the IDTIPOPROCESO parameter is left out of every write command.
        /// </summary>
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

        /// <summary>
        /// Sent alongside Estado by EstadoServicioApp.
        /// </summary>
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

        /// <summary>
        /// Sent as text, not as an int, in the ID_PARAMETRO parameter of AdicionarHistoricoMTO.
        /// </summary>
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

        #endregion

        #region Constructor
        /// <summary>
        /// Leaves every field at its default: 0 for numbers, null for strings and DateTime.MinValue
        /// for the date.
        /// </summary>
        public Notas()
        {
        }
        #endregion

        #region Métodos

        #region SIRTRANSPORT

        #region WBassist
        /// <summary>
        /// Inserts a note through set_Insertar_TRP_NOTAS from IdNota, IdEntidad, IdNotaTransporte,
        /// Nota, FechaRegistroNota, IdUsuario and the coordinates, and returns the count from
        /// ExecuteNonQuery, or 3 on a unique-key violation.
        /// </summary>
        public int AdicionarNota()
        {
            BDAcceso bdAcceso = new BDAcceso();
            SqlConnection cnVentas = bdAcceso.GetConnectionPVentas();
            SqlCommand cmdEntidad = new SqlCommand("set_Insertar_TRP_NOTAS", cnVentas);
            SqlTransaction Transaction = null;
            try
            {
                cmdEntidad.CommandType = CommandType.StoredProcedure;
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 10, IdNota.ToString(), false));
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("IDENTIDAD", SqlDbType.Int, 10, IdEntidad.ToString(), false));
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("IDTIPONOTA", SqlDbType.Int, 10, IdNotaTransporte.ToString(), false));
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("OBS", SqlDbType.VarChar, 4000, Nota, false));
                // The date goes to BDAcceso as text from DateTime.ToString, so its format follows
                // the current culture.
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("FECREGOBS", SqlDbType.DateTime, 10, FechaRegistroNota.ToString(), false));
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("CODUSU", SqlDbType.Int, 10, IdUsuario.ToString(), false));
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("LATITUD", SqlDbType.VarChar, 50, Latitud.ToString(), false));
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("LONGITUD", SqlDbType.VarChar, 50, Longitud.ToString(), false));
                // When IdTipoProceso is 0, the command carries no IDTIPOPROCESO parameter at all.
                if (IdTipoProceso > 0)
                {
                    cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("IDTIPOPROCESO", SqlDbType.Int, 10, IdTipoProceso.ToString(), false));
                }
                // The connection must be open before BeginTransaction, and the command must be
                // enlisted before it executes, because SqlCommand refuses to run on a connection
                // that has a pending local transaction it is not part of.
                cnVentas.Open();
                Transaction = cnVentas.BeginTransaction();
                cmdEntidad.Transaction = Transaction;
                int insertar = cmdEntidad.ExecuteNonQuery();
                Transaction.Commit();
                cnVentas.Close();
                return insertar;
            }
            catch (Exception ex)
            {
                // Transaction is still null when Open or BeginTransaction failed, so there is
                // nothing to roll back in that case.
                if (Transaction != null) Transaction.Rollback();
                cnVentas.Close();
                // The failure is recognised only by the exception text; any other error propagates
                // with its original stack.
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;
                }
                else
                {
                    throw;
                }
            }
        }
        #endregion

        #region WBAPP

        public int AdicionarNotaApp(string strDetalle)
        {
            BDAcceso bdAcceso = new BDAcceso();
            SqlConnection cnVentas = bdAcceso.GetConnectionPVentas();
            SqlCommand cmdEntidad = new SqlCommand("set_Insertar_TRP_NOTASAPP", cnVentas);
            SqlTransaction Transaction = null;
            try
            {
                cmdEntidad.CommandType = CommandType.StoredProcedure;

                // Output-only parameter; its value can be read only after ExecuteNonQuery has
                // returned.
                SqlParameter idParam = new SqlParameter("@ID", SqlDbType.Int);
                idParam.Direction = ParameterDirection.Output;
                cmdEntidad.Parameters.Add(idParam);

                SqlParameter intIdEntidadParam = new SqlParameter("@IDENTIDAD", SqlDbType.Int);
                intIdEntidadParam.Value = IdEntidad;
                cmdEntidad.Parameters.Add(intIdEntidadParam);

                SqlParameter intIdNotaTransporteParam = new SqlParameter("@IDTIPONOTA", SqlDbType.Int);
                intIdNotaTransporteParam.Value = IdNotaTransporte;
                cmdEntidad.Parameters.Add(intIdNotaTransporteParam);

                // Sized at 400 characters here, while AdicionarNota allows 4000 for the same OBS
                // text.
                SqlParameter strNotaParam = new SqlParameter("@OBS", SqlDbType.NVarChar, 400);
                strNotaParam.Value = Nota;
                cmdEntidad.Parameters.Add(strNotaParam);

                SqlParameter dtFechaNotaParam = new SqlParameter("@FECREGOBS", SqlDbType.DateTime);
                dtFechaNotaParam.Value = FechaRegistroNota;
                cmdEntidad.Parameters.Add(dtFechaNotaParam);

                SqlParameter intIdUsuarioParam = new SqlParameter("@CODUSU", SqlDbType.Int);
                intIdUsuarioParam.Value = IdUsuario;
                cmdEntidad.Parameters.Add(intIdUsuarioParam);

                SqlParameter strLongitudParam = new SqlParameter("@LATITUD", SqlDbType.NVarChar, 50);
                strLongitudParam.Value = Latitud;
                cmdEntidad.Parameters.Add(strLongitudParam);

                SqlParameter strLatitudParam = new SqlParameter("@LONGITUD", SqlDbType.NVarChar, 50);
                strLatitudParam.Value = Longitud;
                cmdEntidad.Parameters.Add(strLatitudParam);

                // Same rule as AdicionarNota: a value of 0 leaves @IDTIPOPROCESO out.
                if (IdTipoProceso > 0)
                {
                    SqlParameter intIdTipoProcesoParam = new SqlParameter("@IDTIPOPROCESO", SqlDbType.Int);
                    intIdTipoProcesoParam.Value = IdTipoProceso;
                    cmdEntidad.Parameters.Add(intIdTipoProcesoParam);
                }

                SqlParameter strDetalleCelParam = new SqlParameter("@DETALLECEL", SqlDbType.NVarChar, 250);
                strDetalleCelParam.Value = strDetalle;
                cmdEntidad.Parameters.Add(strDetalleCelParam);

                // A timeout of 0 lets the command wait without a limit.
                cmdEntidad.CommandTimeout = 0;
                cnVentas.Open();
                cmdEntidad.ExecuteNonQuery();
                cnVentas.Close();
                int retorno;
                // For example, if the procedure sets @ID to 57 the method returns 57; if @ID stays
                // NULL it returns 0.
                if (idParam.Value != null && idParam.Value != System.DBNull.Value)
                {
                    retorno = Convert.ToInt32(idParam.Value);
                }
                else
                {
                    retorno = 0;

                }
                return retorno;
            }
            catch (Exception ex)
            {
                if (Transaction != null)
                {
                    Transaction.Rollback();
                }
                cnVentas.Close();
                // The same UNIQUE KEY check as the other inserts, so 3 can also come back from
                // this method.
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;                    
                }
                else
                {
                    throw;
                }
            }
        }

        #endregion

        #region Integracion
        /// <summary>
        /// Runs VALIDOR_IDENTIFICATIONID for a user and identification string and returns false
        /// when the procedure's scalar result is 1, and true for any other value.
        /// </summary>
        public bool IdentificationIDValidacion(int intCodusu, string strIdentificationID)
        {
            BDAcceso bdAcceso = new BDAcceso();
            SqlConnection cnVentas = bdAcceso.GetConnectionPVentas();
            SqlCommand cmdEntidad = new SqlCommand("VALIDOR_IDENTIFICATIONID", cnVentas);
            cmdEntidad.CommandType = CommandType.StoredProcedure;

            SqlParameter intCodusuParam = new SqlParameter("@CODUSU", SqlDbType.Int);
            intCodusuParam.Value = intCodusu;
            cmdEntidad.Parameters.Add(intCodusuParam);

            SqlParameter strIdentificationIDParam = new SqlParameter("@IDENTIFICATIONID", SqlDbType.VarChar, 500);
            strIdentificationIDParam.Value = strIdentificationID;
            cmdEntidad.Parameters.Add(strIdentificationIDParam);

            try
            {
                cnVentas.Open();
                // Convert.ToInt32 of a null scalar (no rows) gives 0, so an empty result makes the
                // method return true; a scalar of 1 gives false.
                int intResultado = Convert.ToInt32(cmdEntidad.ExecuteScalar());
                cnVentas.Close();
                if (intResultado == 1)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        /// <summary>
        /// Inserts a row through INSERT_TRP_IDENTIFICATIONID from IdNota, IdUsuario and
        /// IdentificationId, within a transaction, and returns the count from ExecuteNonQuery, or 3
        /// on a unique-key violation.
        /// </summary>
        public int AdicionarIdentificationID()
        {
            BDAcceso bdAcceso = new BDAcceso();
            SqlConnection cnVentas = bdAcceso.GetConnectionPVentas();
            SqlCommand cmdEntidad = new SqlCommand("INSERT_TRP_IDENTIFICATIONID", cnVentas);
            SqlTransaction Transaction = null;
            try
            {
                cmdEntidad.CommandType = CommandType.StoredProcedure;
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 10, IdNota.ToString(), false));
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("CODUSU", SqlDbType.Int, 10, IdUsuario.ToString(), false));
                // IdentificationId must be set, because ToString on a null string throws before
                // the connection is opened.
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("IDENTIFICATIONID", SqlDbType.VarChar, 500, IdentificationId.ToString(), false));
                cnVentas.Open();
                Transaction = cnVentas.BeginTransaction();
                cmdEntidad.Transaction = Transaction;
                int insertar = cmdEntidad.ExecuteNonQuery();
                Transaction.Commit();
                cnVentas.Close();
                return insertar;
            }
            catch (Exception ex)
            {
                if (Transaction != null) Transaction.Rollback();
                cnVentas.Close();
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;
                }
                else
                {
                    throw;
                }
            }
        }

        #region SP - Nuevo Trafico
        /// <summary>
        /// Runs GET_ESTADOSSERVICIOSAPP inside a transaction with the code, entity, note type, note
        /// text, user, coordinates, optional process id and both state values. It returns the count
        /// from ExecuteNonQuery, or 3 on a unique-key violation.
        /// </summary>
        public int EstadoServicioApp()
        {
            BDAcceso bdAcceso = new BDAcceso();
            SqlConnection cnVentas = bdAcceso.GetConnectionPVentas();
            SqlCommand cmdEntidad = new SqlCommand("GET_ESTADOSSERVICIOSAPP", cnVentas);
            SqlTransaction Transaction = null;

            try
            {
                cmdEntidad.CommandType = CommandType.StoredProcedure;
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("CODIGO", SqlDbType.VarChar, 50, strCodigo, false));
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("IDENTIDAD", SqlDbType.Int, 10, IdEntidad.ToString(), false));
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("IDTIPONOTA", SqlDbType.Int, 10, IdNotaTransporte.ToString(), false));
                // Passed straight from the field, without the ToString call that the LATITUD and
                // LONGITUD parameters below use.
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("OBSERVACIONES", SqlDbType.VarChar, 4000, strNota, false));
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("CODUSU", SqlDbType.Int, 10, IdUsuario.ToString(), false));
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("LATITUD", SqlDbType.VarChar, 50, Latitud.ToString(), false));
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("LONGITUD", SqlDbType.VarChar, 50, Longitud.ToString(), false));

                if (IdTipoProceso > 0)
                {
                    cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("IDTIPOPROCESO", SqlDbType.Int, 10, IdTipoProceso.ToString(), false));
                }

                // ESTADOS and ESTADO are appended after the optional IDTIPOPROCESO, so the
                // parameter list has 10 or 11 entries.
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("ESTADOS", SqlDbType.Int, 10, intEstados.ToString(), false));
                cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Int, 10, intEstado.ToString(), false));
                cnVentas.Open();
                Transaction = cnVentas.BeginTransaction();
                cmdEntidad.Transaction = Transaction;
                int insertar = cmdEntidad.ExecuteNonQuery();
                Transaction.Commit();
                cnVentas.Close();
                return insertar;
            }
            catch (Exception ex)
            {
                if (Transaction != null) Transaction.Rollback();
                cnVentas.Close();
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;
                }
                else
                {
                    throw;
                } 
            }
        }
        #endregion

        #region Lista Notas Transportes incluye coordenadas de cada nota
        /// <summary>
        /// Retorna todas las notas realizadas a un vehículo
        /// para el reporte y módulo de control de manifiestos
        /// o novedad al manifiesto
        /// </summary>
        public static DataSet getListaNotasVehiculo(int intIdEntidad, int intIdNota)
        {
            try
            {
                BDAcceso bdAcceso = new BDAcceso();
                SqlConnection cnVentas = bdAcceso.GetConnectionPVentas();
                SqlCommand cmdEntidad = new SqlCommand("get_Lista_TRP_NOTAS", cnVentas);
                cmdEntidad.CommandType = CommandType.StoredProcedure;
                // The entity id goes in a parameter named ID, not IDENTIDAD. Each filter is added
                // only when positive, so (0, 0) calls the procedure with no parameters and (5, 0)
                // sends only ID=5.
                if (intIdEntidad > 0)
                {
                    cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intIdEntidad.ToString(), false));
                }
                if (intIdNota > 0)
                {
                    cmdEntidad.Parameters.Add(BDAcceso.getSqlParameter("IDTIPONOTA", SqlDbType.Int, 0, intIdNota.ToString(), false));
                }
                SqlDataAdapter adtDetalles = new SqlDataAdapter(cmdEntidad);
                DataSet set = new DataSet();
                // SqlDataAdapter.Fill opens the closed connection itself and closes it again, so
                // no explicit Open or Close is needed here.
                adtDetalles.Fill(set, "get_Lista_TRP_NOTAS");
                return set;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Registros dependientes del proceso seleccionado
        /// <summary>
        /// Returns the TRP_TIPOPROCESO rows that the procedure selects for the given note-type id.
        /// </summary>
        public static DataSet getTipoProceso(int tipoNotaProceso)
        {
            try
            {
                BDAcceso bdAcceso = new BDAcceso();
                SqlConnection cnVentas = bdAcceso.GetConnectionPVentas();
                SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand("get_TRP_TIPOPROCESO", cnVentas) { CommandType = CommandType.StoredProcedure, Parameters = { BDAcceso.getSqlParameter("ID_NOTASTRANSPORTE", SqlDbType.Int, 0, tipoNotaProceso.ToString(), false) } });
                DataSet dataset = new DataSet();
                adapter.Fill(dataset, "TRP_TIPOPROCESO");
                return dataset;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion

        #region Registros que deben marcar un estado particular en el App
        /// <summary>
        /// Fills a DataSet named TRP_NOTASTRANSPORTE from get_lista_TRPNOTATRANSPORTE, with no
        /// parameters.
        /// </summary>
        public static DataSet getListaNotasTransporte()
        {
            BDAcceso bdAcceso = new BDAcceso();
            SqlConnection cnVentas = bdAcceso.GetConnectionPVentas();
            SqlDataAdapter cmd = new SqlDataAdapter(new SqlCommand("get_lista_TRPNOTATRANSPORTE", cnVentas));
            DataSet datos = new DataSet();
            cmd.Fill(datos, "TRP_NOTASTRANSPORTE");
            return datos;
        }
        #endregion

        #region Otras Notas
        /// <summary>
        /// Loads every row that get_Lista_TRP_PARAMETROSOPERACIONMTO returns, with no filter.
        /// </summary>
        public static DataSet getListaTRP_PARAMETROSOPERACIONMTO()
        {
            try
            {
                BDAcceso bdAcceso = new BDAcceso();
                SqlConnection cnVentas = bdAcceso.GetConnectionPVentas();
                SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand("get_Lista_TRP_PARAMETROSOPERACIONMTO", cnVentas) { CommandType = CommandType.StoredProcedure });
                DataSet dataset = new DataSet();
                adapter.Fill(dataset, "get_Lista_TRP_PARAMETROSOPERACIONMTO");
                return dataset;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Inserts through get_TRP_HISTORICOMTOINSERT within a transaction: IdEntidad as
        /// ID_VEHICULO, IdParametro and IdUsuario as text, and Nota as KLACTUAL. It returns the
        /// count from ExecuteNonQuery, or 3 on a unique-key violation.
        /// </summary>
        public int AdicionarHistoricoMTO()
        {
            BDAcceso bdAcceso = new BDAcceso();
            SqlConnection cnVentas = bdAcceso.GetConnectionPVentas();
            SqlCommand cmdDivisa = new SqlCommand("get_TRP_HISTORICOMTOINSERT", cnVentas);
            SqlTransaction Transaction = null;
            try
            {
                cmdDivisa.CommandType = CommandType.StoredProcedure;
                // This call passes an empty value and true in the last argument, unlike the other
                // parameters.
                cmdDivisa.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, string.Empty, true));
                cmdDivisa.Parameters.Add(BDAcceso.getSqlParameter("ID_VEHICULO ", SqlDbType.Int, 10, IdEntidad.ToString(), false));
                cmdDivisa.Parameters.Add(BDAcceso.getSqlParameter("ID_PARAMETRO", SqlDbType.VarChar, 500, IdParametro.ToString(), false));
                cmdDivisa.Parameters.Add(BDAcceso.getSqlParameter("CODUSU ", SqlDbType.VarChar, 500, IdUsuario.ToString(), false));
                cmdDivisa.Parameters.Add(BDAcceso.getSqlParameter("KLACTUAL", SqlDbType.VarChar, 500, Nota.ToString(), false));
                cnVentas.Open();
                Transaction = cnVentas.BeginTransaction();
                cmdDivisa.Transaction = Transaction;
                int insertar = cmdDivisa.ExecuteNonQuery();
                Transaction.Commit();
                cnVentas.Close();
                return insertar;
            }
            catch (Exception ex)
            {
                if (Transaction != null) Transaction.Rollback();
                cnVentas.Close();
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;
                }
                else
                {
                    throw;
                }
            }
        }

        #region RegistroExistente
        /// <summary>
        /// Looks up the rows that SELECT_HISTORICO_EXISTENTE returns for a vehicle, parameter and
        /// user, and fills them into a table named REGISTROEXISTENTE.
        /// </summary>
        public static DataSet RegistroHistoricoExistente(int idVehiculo, int idParametro, int idCodusu)
        {
            try
            {
                BDAcceso bdAcceso = new BDAcceso();
                SqlConnection cnVentas = bdAcceso.GetConnectionPVentas();
                SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand("SELECT_HISTORICO_EXISTENTE", cnVentas) { CommandType = CommandType.StoredProcedure, Parameters = { BDAcceso.getSqlParameter("ID_VEHICULO", SqlDbType.Int, 10, idVehiculo.ToString(), false), BDAcceso.getSqlParameter("ID_PARAMETRO", SqlDbType.Int, 10, idParametro.ToString(), false), BDAcceso.getSqlParameter("CODUSU", SqlDbType.Int, 10, idCodusu.ToString(), false) } });
                DataSet dataset = new DataSet();
                adapter.Fill(dataset, "REGISTROEXISTENTE");
                return dataset;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion

        #region Oficina Fiscal

        #region Consultar Pregunta
        /// <summary>
        /// datos de la condicion .
        /// </summary>
        public DataSet ListaSisPreguntasMTO(int intPregunta)
        {
            // An instance method that reads no instance state; it loads the get_TRP_SISPREGUNTAMTO
            // rows for one ID into a table named SisPreguntaMTO.
            BDAcceso bdAcceso = new BDAcceso();
            SqlConnection cnVentas = bdAcceso.GetConnectionPVentas();
            SqlDataAdapter cmd = new SqlDataAdapter(new SqlCommand("get_TRP_SISPREGUNTAMTO", cnVentas) { CommandType = CommandType.StoredProcedure, Parameters = { BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intPregunta.ToString(), false) } });
            DataSet datos = new DataSet();
            cmd.Fill(datos, "SisPreguntaMTO");
            return datos;
        }
        #endregion
        #endregion
        #endregion

        #endregion
        #endregion
    }
}
