/*
 * Holds a transport contract's data and writes it to the database through stored procedures,
 * together with its drivers, its itinerary legs and an optional occasional-contract record.
 * Adicionar and Actualizar open one connection from BDAcceso.GetConnectionPVentas and start one
 * SqlTransaction. They run the contract procedure first, then pass that same transaction to each
 * ConductorContrato, Itinerario and ContratosOcasionales call, so the contract and its children
 * commit or roll back together. Actualizar replaces child rows by clearing them and inserting the
 * current lists again. The static get methods each run one read procedure, keyed by contract id or
 * by search filters, and return the filled DataSet.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace BRIDEVEL.Clases.Transporte
{
    public class Contrato
    {
        private int intId;
        private double dblNumeroFUEC;
        /// <summary>
        /// Adicionar sends this as a 4-character VarChar, and it must not be null there; Actualizar
        /// does not send it.
        /// </summary>
        private string strNumeroContrato;
        private string strDescripcion;
        private TipoEstrategiaComercial objTipoEstrategiaComercial;
        private string strEmpresaAliada;
        private DateTime dtFechaInicial;
        private DateTime dtFechaFinal;
        /// <summary>
        /// Sent as FECHAVIGENCIA only when it is no more than 100 years before today; left unset,
        /// it keeps DateTime.MinValue and the parameter is omitted.
        /// </summary>
        private DateTime dtFechaVigenciaFUEC;
        private Vehiculo objVehiculo;
        private Cliente entTerceroContratante;
        /// <summary>
        /// Must be non-null when saving, because its Length sizes the OBSERVACIONITINERARIO
        /// parameter.
        /// </summary>
        private string strObservacionItinerario;
        /// <summary>
        /// Adicionar and Actualizar send this one value as both ID_TERCEROCLIENTE and
        /// ID_TERCEROCONTRATANTE.
        /// </summary>
        private int intIdContratante;
        private int intIdTipoEstrategiaComercial;
        private int intIdVehiculo;
        private int intIdCliente;
        /// <summary>
        /// Must be non-null before Adicionar or Actualizar, whose foreach loops read it; an empty
        /// list simply adds no driver rows.
        /// </summary>
        private List<ConductorContrato> lstConductorContrato;
        /// <summary>
        /// Must be non-null before saving, like the driver list; each entry becomes one itinerary
        /// row of the contract.
        /// </summary>
        private List<Itinerario> lstItinerario;
        private int intIdUsuarioCrea;
        /// <summary>
        /// Nullable; in Actualizar a null value becomes an empty string through ToString before it
        /// is sent as CODUSUMODIFICA.
        /// </summary>
        private int? intIdUsuarioModifica;
        /// <summary>
        /// When true, Adicionar and Actualizar also save entContratosOcasionales inside the same
        /// transaction, so that object must be set.
        /// </summary>
        private bool bContratanteOcasional;
        private FENTEDEX.Clases.Transporte.ContratosOcasionales entContratosOcasionales;

        public int Id { get; set; }
        public double NumeroFUEC
        {
            get { return dblNumeroFUEC; }
            set { dblNumeroFUEC = value; }
        }
        public string NumeroContrato
        {
            get { return strNumeroContrato; }
            set { strNumeroContrato = value; }
        }
        public string Descripcion
        {
            get { return strDescripcion; }
            set { strDescripcion = value; }
        }
        public TipoEstrategiaComercial entTipoEstrategiaComercial
        {
            get { return objTipoEstrategiaComercial; }
            set { objTipoEstrategiaComercial = value; }
        }
        public string EmpresaAliada
        {
            get { return strEmpresaAliada; }
            set { strEmpresaAliada = value; }
        }
        public DateTime FechaInicial
        {
            get { return dtFechaInicial; }
            set { dtFechaInicial = value; }
        }
        public DateTime FechaFinal
        {
            get { return dtFechaFinal; }
            set { dtFechaFinal = value; }
        }
        public Vehiculo entVehiculo
        {
            get { return objVehiculo; }
            set { objVehiculo = value; }
        }
        public Cliente Contratante
        {
            get { return entTerceroContratante; }
            set { entTerceroContratante = value; }
        }
        public string ObservacionItinerario
        {
            get { return strObservacionItinerario; }
            set { strObservacionItinerario = value; }
        }
        public int IdContratante
        {
            get { return intIdContratante; }
            set { intIdContratante = value; }
        }
        public int IdTipoEstrategiaComercial
        {
            get { return intIdTipoEstrategiaComercial; }
            set { intIdTipoEstrategiaComercial = value; }
        }
        public int IdVehiculo
        {
            get { return intIdVehiculo; }
            set { intIdVehiculo = value; }
        }
        public int IdCliente
        {
            get { return intIdCliente; }
            set { intIdCliente = value; }
        }
        public List<ConductorContrato> entConductorContrato
        {
            get { return lstConductorContrato; }
            set { lstConductorContrato = value; }
        }
        public List<Itinerario> entItinerario
        {
            get { return lstItinerario; }
            set { lstItinerario = value; }
        }
        public int IdUsuarioCrea
        {
            get { return intIdUsuarioCrea; }
            set { intIdUsuarioCrea = value; }
        }
        public int? IdUsuarioModifica
        {
            get { return intIdUsuarioModifica; }
            set { intIdUsuarioModifica = value; }
        }
        public bool ContratanteOcasional
        {
            get { return bContratanteOcasional; }
            set { bContratanteOcasional = value; }
        }
        public FENTEDEX.Clases.Transporte.ContratosOcasionales entityContratosOcasionales
        {
            get { return entContratosOcasionales; }
            set { entContratosOcasionales = value; }
        }
        public DateTime FechaVigenciaFUEC
        {
            set { dtFechaVigenciaFUEC = value; }
            get { return dtFechaVigenciaFUEC; }
        }

        /// <summary>
        /// Inserts the contract and all its child rows in one transaction and returns the new
        /// contract id. The parameters are built before the connection opens, so a null
        /// strNumeroContrato or strObservacionItinerario throws at that point. No transaction
        /// exists yet then, so the catch only closes the connection. Any failure after
        /// BeginTransaction rolls back every insert made so far and rethrows the original
        /// exception.
        /// </summary>
        public int Adicionar()
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccessBD = new Componentes.BD.BDAcceso();
            SqlConnection objConnection = objAccessBD.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("set_Insertar_TRP_CONTRATO", objConnection);
            SqlTransaction objTransaction = null;
            int ID;
            try
            {
                objCommand.CommandType = CommandType.StoredProcedure;
                // Unlike the others, this parameter is flagged with true. After execution its
                // Value is read back as the new id, so it must stay at index 0.
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, String.Empty, true));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("NUMEROFUEC", SqlDbType.Int, 0, dblNumeroFUEC.ToString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_TERCEROCLIENTE", SqlDbType.Int, 0, IdContratante.ToString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("NUMEROCONTRATO", SqlDbType.VarChar, 4, strNumeroContrato.ToString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("DESCRIPCION", SqlDbType.VarChar, 2000, strDescripcion, false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_TIPOESTRATEGIACOMERCIAL", SqlDbType.SmallInt, 0, intIdTipoEstrategiaComercial.ToString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("EMPRESAALIADA", SqlDbType.VarChar, 150, strEmpresaAliada, false));
                // Dates go out as ToShortDateString text in the current culture, so the time of
                // day is dropped; for example, a start at 8:30 AM is sent as its date alone.
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("FECHAINICIAL", SqlDbType.DateTime, 0, dtFechaInicial.ToShortDateString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("FECHAFINAL", SqlDbType.DateTime, 0, dtFechaFinal.ToShortDateString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_VEHICULO", SqlDbType.Int, 0, intIdVehiculo.ToString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_TERCEROCONTRATANTE", SqlDbType.Int, 0, intIdContratante.ToString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("OBSERVACIONITINERARIO", SqlDbType.Text, strObservacionItinerario.Length, strObservacionItinerario, false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("CODUSUCREA", SqlDbType.VarChar, 500, intIdUsuarioCrea.ToString(), false));
                // An unset DateTime is DateTime.MinValue, in year 1, which is far before today
                // minus 100 years, so the parameter is then left out of the call.
                if (dtFechaVigenciaFUEC >= DateTime.Today.AddYears(-100))
                {
                    objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("FECHAVIGENCIA", SqlDbType.DateTime, 0, dtFechaVigenciaFUEC.ToShortDateString(), false));
                }

                // The connection opens only after every parameter is built. The command joins the
                // transaction before it runs, so it and the child inserts form one unit of work.
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand.Transaction = objTransaction;
                objCommand.ExecuteNonQuery();

                // This id is produced by the procedure, and every child row below is linked to it.
                ID = Convert.ToInt32(objCommand.Parameters[0].Value.ToString());

                // Each driver row and each itinerary leg is inserted under the same transaction,
                // so a failing child also undoes the contract insert.
                foreach (ConductorContrato obj in lstConductorContrato)
                {
                    obj.Adicionar(ID, objTransaction);
                }

                foreach (Itinerario obj in lstItinerario)
                {
                    obj.Adicionar(ID, objTransaction);
                }

                // The occasional-contract record is saved only when the contracting party is
                // flagged as occasional, again inside the transaction.
                if (bContratanteOcasional)
                {
                    FENTEDEX.Clases.Transporte.ContratosOcasionales objOcasional = new FENTEDEX.Clases.Transporte.ContratosOcasionales();
                    entContratosOcasionales.Adicionar(ID, objTransaction);
                }

                // Commit is reached only after every child insert succeeded.
                objTransaction.Commit();
                objConnection.Close();

                return ID;

            }
            catch (Exception)
            {
                // objTransaction is still null when the failure came before BeginTransaction, for
                // example while building parameters or opening the connection, so there is nothing
                // to roll back.
                if (objTransaction != null)
                {
                    objTransaction.Rollback();
                }
                objConnection.Close();
                throw;
            }
        }

        /// <summary>
        /// Updates the contract whose id is intIdContrato and rewrites its child rows, all in one
        /// transaction. Unlike Adicionar, it sends no NUMEROCONTRATO, and it sends CODUSUMODIFICA
        /// in place of CODUSUCREA. The FECHAVIGENCIA rule and the rollback on failure are the same
        /// as in Adicionar.
        /// </summary>
        public void Actualizar(int intIdContrato)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccessBD = new Componentes.BD.BDAcceso();
            SqlConnection objConnection = objAccessBD.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("set_Actualizar_TRP_CONTRATO", objConnection);
            SqlTransaction objTransaction = null;
            try
            {
                objCommand.CommandType = CommandType.StoredProcedure;
                // The id comes from the argument, not from the Id property.
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intIdContrato.ToString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("NUMEROFUEC", SqlDbType.Int, 0, dblNumeroFUEC.ToString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_TERCEROCLIENTE", SqlDbType.Int, 0, IdContratante.ToString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("DESCRIPCION", SqlDbType.VarChar, 2000, strDescripcion, false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_TIPOESTRATEGIACOMERCIAL", SqlDbType.SmallInt, 0, intIdTipoEstrategiaComercial.ToString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("EMPRESAALIADA", SqlDbType.VarChar, 150, strEmpresaAliada, false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("FECHAINICIAL", SqlDbType.DateTime, 0, dtFechaInicial.ToShortDateString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("FECHAFINAL", SqlDbType.DateTime, 0, dtFechaFinal.ToShortDateString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_VEHICULO", SqlDbType.Int, 0, intIdVehiculo.ToString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_TERCEROCONTRATANTE", SqlDbType.Int, 0, intIdContratante.ToString(), false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("OBSERVACIONITINERARIO", SqlDbType.Text, strObservacionItinerario.Length, strObservacionItinerario, false));
                objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("CODUSUMODIFICA", SqlDbType.VarChar, 500, intIdUsuarioModifica.ToString(), false));
                if (dtFechaVigenciaFUEC >= DateTime.Today.AddYears(-100))
                {
                    objCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("FECHAVIGENCIA", SqlDbType.DateTime, 0, dtFechaVigenciaFUEC.ToShortDateString(), false));
                }

                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand.Transaction = objTransaction;
                objCommand.ExecuteNonQuery();

                // Driver rows are replaced rather than merged. Eliminar runs for the contract
                // first and then each entry of the current list is added, so a driver missing from
                // the list is gone after commit.
                new ConductorContrato().Eliminar(intIdContrato, objTransaction);
                foreach (ConductorContrato obj in lstConductorContrato)
                {
                    obj.Adicionar(intIdContrato, objTransaction);
                }

                // Itinerary legs follow the same clear-then-add order under the transaction; with
                // an empty list the contract ends up with no legs.
                new Itinerario().Eliminar(intIdContrato, objTransaction);
                foreach (Itinerario obj in lstItinerario)
                {
                    obj.Adicionar(intIdContrato, objTransaction);
                }

                // The occasional record is updated only when the flag is true; when it is false,
                // no call touches that record.
                if (bContratanteOcasional)
                {
                    FENTEDEX.Clases.Transporte.ContratosOcasionales objOcasional = new FENTEDEX.Clases.Transporte.ContratosOcasionales();
                    entContratosOcasionales.Actualizar(intIdContrato, objTransaction);
                }

                objTransaction.Commit();
                objConnection.Close();

            }
            catch (Exception)
            {
                if (objTransaction != null)
                {
                    objTransaction.Rollback();
                }
                objConnection.Close();
                throw;
            }
        }

        /// <summary>
        /// Runs get_TRP_CONTRATO for one contract id and returns the result in a DataSet whose
        /// table is named after the procedure. The connection is never opened here, because
        /// SqlDataAdapter.Fill opens and closes a closed connection itself.
        /// </summary>
        public static DataSet getContrato(int IdContrato)
        {
            try
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccessBD = new Componentes.BD.BDAcceso();
                SqlConnection objConn = objAccessBD.GetConnectionPVentas();
                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(new SqlCommand("get_TRP_CONTRATO", objConn) { CommandType = CommandType.StoredProcedure, Parameters = { BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_CONTRATO", System.Data.SqlDbType.Int, 0, IdContrato.ToString(), false) } });
                DataSet ds = new DataSet();
                objSqlDataAdapter.Fill(ds, "get_TRP_CONTRATO");
                return ds;
            }
            catch (Exception)
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Searches contracts using optional filters, each of which becomes a parameter only when
        /// supplied. A string filter is left out only when it equals String.Empty; null does not
        /// equal it, so a null filter is passed on. The dates are sent as short date text; for
        /// example, a value at 3 PM goes out as its date alone.
        /// </summary>
        public static DataSet getListaContrato(string strIdContrato, string strPlaca, DateTime? dtFechaInicial, DateTime? dtFechaFinal, string strMovil, string strMaster)
        {
            try
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccessBD = new Componentes.BD.BDAcceso();
                SqlConnection objConn = objAccessBD.GetConnectionPVentas();
                SqlCommand objSqlCommand = new SqlCommand("get_Lista_TRP_CONTRATO", objConn);

                int idTercero = 0;
                objSqlCommand.CommandType = CommandType.StoredProcedure;
                if (strIdContrato != String.Empty)
                {
                    objSqlCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("NUMEROCONTRATO", SqlDbType.VarChar, 4, strIdContrato, false));
                }
                if (strPlaca != String.Empty)
                {
                    objSqlCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("PLACA", SqlDbType.VarChar, 6, strPlaca, false));
                }
                if (strMovil != String.Empty)
                {
                    objSqlCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("MOVIL", SqlDbType.VarChar, 18, strMovil, false));
                }
                if (strMaster != String.Empty)
                {
                    objSqlCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("NUMEROMAESTRO", SqlDbType.VarChar, 4, strMaster, false));
                }
                if (dtFechaInicial != null)
                {
                    objSqlCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("FECREGINICIAL", SqlDbType.DateTime, 10, Convert.ToDateTime(dtFechaInicial).ToShortDateString(), false));
                }
                if (dtFechaFinal != null)
                {
                    objSqlCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("FECREGFINAL", SqlDbType.DateTime, 10, Convert.ToDateTime(dtFechaFinal).ToShortDateString(), false));
                }
                if (idTercero > 0)
                    objSqlCommand.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_TERCERO", SqlDbType.Int, 0, Convert.ToString(idTercero), false));
                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
                DataSet ds = new DataSet();
                objSqlDataAdapter.Fill(ds, "get_Lista_TRP_CONTRATO");
                return ds;
            }
            catch (Exception e)
            {
                // The rethrown exception carries the original stack trace as its message, but not
                // the original exception type or any inner exception.
                throw new Exception(e.StackTrace);
            }
        }

        /// <summary>
        /// Runs get_ItinerarioContrato for one contract id with the same fill pattern as
        /// getContrato, but any failure rethrows the original exception unchanged.
        /// </summary>
        public static DataSet getItinerarioContrato(int IdContrato)
        {
            try
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccessBD = new Componentes.BD.BDAcceso();
                SqlConnection objConn = objAccessBD.GetConnectionPVentas();
                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(new SqlCommand("get_ItinerarioContrato", objConn) { CommandType = CommandType.StoredProcedure, Parameters = { BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_CONTRATO", System.Data.SqlDbType.Int, 0, IdContrato.ToString(), false) } });
                DataSet ds = new DataSet();
                objSqlDataAdapter.Fill(ds, "get_ItinerarioContrato");
                return ds;
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Returns one contract's rows from get_TRP_CONDUCTORCONTRATO in a table named after the
        /// procedure; Fill manages the connection, and errors propagate unchanged.
        /// </summary>
        public static DataSet getListaConductorContrato(int IdContrato)
        {
            try
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccessBD = new Componentes.BD.BDAcceso();
                SqlConnection objConn = objAccessBD.GetConnectionPVentas();
                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(new SqlCommand("get_TRP_CONDUCTORCONTRATO", objConn) { CommandType = CommandType.StoredProcedure, Parameters = { BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_CONTRATO", System.Data.SqlDbType.Int, 0, IdContrato.ToString(), false) } });
                DataSet ds = new DataSet();
                objSqlDataAdapter.Fill(ds, "get_TRP_CONDUCTORCONTRATO");
                return ds;
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Returns one contract's rows from get_EstrategiaContrato in a table named after the
        /// procedure; errors reach the caller unchanged.
        /// </summary>
        public static DataSet getEstrategiaContrato(int IdContrato)
        {
            try
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccessBD = new Componentes.BD.BDAcceso();
                SqlConnection objConn = objAccessBD.GetConnectionPVentas();
                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(new SqlCommand("get_EstrategiaContrato", objConn) { CommandType = CommandType.StoredProcedure, Parameters = { BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_CONTRATO", System.Data.SqlDbType.Int, 0, IdContrato.ToString(), false) } });
                DataSet ds = new DataSet();
                objSqlDataAdapter.Fill(ds, "get_EstrategiaContrato");
                return ds;
            }
            catch (Exception)
            {

                throw;
            }
        }
    }
}
