/*
 * Holds one transport contract with its vehicle, contracting party, dates, conductor list and
 * itinerary list, and saves it to the database. Adicionar and Actualizar each open one connection
 * and one SqlTransaction and write the contract row first. They then pass the same transaction to
 * ConductorContrato, Itinerario and, for an occasional contracting party, ContratosOcasionales,
 * and commit only if every write succeeds. The static methods are separate reads: each calls one
 * stored procedure and returns its rows as a DataSet table named after it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BraneTro.Clases.Transporte
{
    public class Contrato
    {
        #region Atributos
        private int intId;
        /// <summary>
        /// Held as a double but sent to the database as an Int parameter in its string form.
        /// </summary>
        private double dblNumeroFUEC;
        private string strNumeroContrato;
        private string strDescripcion;
        private TipoEstrategiaComercial entTipoEstrategiaComercial1;
        private string strEmpresaAliada;
        private DateTime dtFechaInicial;
        private DateTime dtFechaFinal;
        private DateTime dtFechaVigenciaFUEC;
        private Vehiculo entVehiculo1;
        private Cliente entTerceroContratante1;
        private string strObservacionItinerario;
        private int intIdContratante;
        private int intIdTipoEstrategiaComercial;
        private int intIdVehiculo;
        private int intIdCliente;
        /// <summary>
        /// Must be non-null, though it may be empty, before Adicionar or Actualizar runs, because
        /// both iterate it inside the transaction.
        /// </summary>
        private List<ConductorContrato> entConductorContrato1;
        /// <summary>
        /// Same rule as the conductor list; each item is written under the contract id that the
        /// save method supplies.
        /// </summary>
        private List<Itinerario> entItinerario1;
        private int intIdUsuarioCrea;
        /// <summary>
        /// A null value becomes an empty string when Actualizar calls ToString on it.
        /// </summary>
        private Nullable<int> intIdUsuarioModifica;
        private bool bContratanteOcasional;
        /// <summary>
        /// Must be set whenever bContratanteOcasional is true. Otherwise the call on it throws
        /// after the contract row is written, and the catch rolls back the transaction.
        /// </summary>
        private ContratosOcasionales entContratosOcasionales;
        #endregion
        #region Propiedades
        /// <summary>
        /// Kept apart from intId, and neither save method reads or sets it; Adicionar returns the
        /// new id instead of storing it here.
        /// </summary>
        public int Id { get; set; }
        public double NumeroFUEC
        {
            get
            {
                return dblNumeroFUEC;
            }
            set
            {
                dblNumeroFUEC = value;
            }
        }
        public string NumeroContrato
        {
            get
            {
                return strNumeroContrato;
            }
            set
            {
                strNumeroContrato = value;
            }
        }
        public string Descripcion
        {
            get
            {
                return strDescripcion;
            }
            set
            {
                strDescripcion = value;
            }
        }
        public TipoEstrategiaComercial entTipoEstrategiaComercial
        {
            get
            {
                return entTipoEstrategiaComercial1;
            }
            set
            {
                entTipoEstrategiaComercial1 = value;
            }
        }
        public string EmpresaAliada
        {
            get
            {
                return strEmpresaAliada;
            }
            set
            {
                strEmpresaAliada = value;
            }
        }
        public DateTime FechaInicial
        {
            get
            {
                return dtFechaInicial;
            }
            set
            {
                dtFechaInicial = value;
            }
        }
        public DateTime FechaFinal
        {
            get
            {
                return dtFechaFinal;
            }
            set
            {
                dtFechaFinal = value;
            }
        }
        public Vehiculo entVehiculo
        {
            get
            {
                return entVehiculo1;
            }
            set
            {
                entVehiculo1 = value;
            }
        }
        public Cliente Contratante
        {
            get
            {
                return entTerceroContratante1;
            }
            set
            {
                entTerceroContratante1 = value;
            }
        }
        public string ObservacionItinerario
        {
            get
            {
                return strObservacionItinerario;
            }
            set
            {
                strObservacionItinerario = value;
            }
        }
        /// <summary>
        /// This one value fills both ID_TERCEROCLIENTE and ID_TERCEROCONTRATANTE in the save
        /// methods.
        /// </summary>
        public int IdContratante
        {
            get
            {
                return intIdContratante;
            }
            set
            {
                intIdContratante = value;
            }
        }
        public int IdTipoEstrategiaComercial
        {
            get
            {
                return intIdTipoEstrategiaComercial;
            }
            set
            {
                intIdTipoEstrategiaComercial = value;
            }
        }
        public int IdVehiculo
        {
            get
            {
                return intIdVehiculo;
            }
            set
            {
                intIdVehiculo = value;
            }
        }
        public int IdCliente
        {
            get
            {
                return intIdCliente;
            }
            set
            {
                intIdCliente = value;
            }
        }

        public List<ConductorContrato> entConductorContrato
        {
            get
            {
                return entConductorContrato1;
            }
            set
            {
                entConductorContrato1 = value;
            }
        }

        public List<Itinerario> entItinerario
        {
            get
            {
                return entItinerario1;
            }
            set
            {
                entItinerario1 = value;
            }
        }

        public int IdUsuarioCrea
        {
            get
            {
                return intIdUsuarioCrea;
            }
            set
            {
                intIdUsuarioCrea = value;
            }
        }

        public Nullable<int> IdUsuarioModifica
        {
            get
            {
                return intIdUsuarioModifica;
            }
            set
            {
                intIdUsuarioModifica = value;
            }
        }
        /// <summary>
        /// When true, the save methods also write entityContratosOcasionales in the same
        /// transaction.
        /// </summary>
        public bool ContratanteOcasional
        {
            get
            {
                return bContratanteOcasional;
            }
            set
            {
                bContratanteOcasional = value;
            }
        }

        public ContratosOcasionales entityContratosOcasionales
        {
            get
            {
                return entContratosOcasionales;
            }
            set
            {
                entContratosOcasionales = value;
            }
        }
        /// <summary>
        /// Left at default(DateTime), it is not sent when saving; see the hundred-year check in
        /// Adicionar.
        /// </summary>
        public DateTime FechaVigenciaFUEC
        {
            get
            {
                return dtFechaVigenciaFUEC;
            }
            set
            {
                dtFechaVigenciaFUEC = value;
            }
        }
        #endregion
        #region Metodos

        /// <summary>
        /// Inserts the contract and all its children in one transaction and returns the new id read
        /// back from parameter 0. NumeroContrato and ObservacionItinerario must be non-null, since
        /// ToString and Length are called on them, and both lists must be non-null.
        /// </summary>
        public int Adicionar()
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection conexion = objAccesoBD.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("set_Insertar_TRP_CONTRATO", conexion);
            SqlTransaction transaction = null;
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;

                // Parameter 0 is added with an empty value and the last flag true; after execution
                // its Value holds the id that the children are linked to.
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, string.Empty, true));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("NUMEROFUEC", SqlDbType.Int, 0, dblNumeroFUEC.ToString(), false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_TERCEROCLIENTE", SqlDbType.Int, 0, IdContratante.ToString(), false));
                // Declared as a VarChar of length 4.
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("NUMEROCONTRATO", SqlDbType.VarChar, 4, strNumeroContrato.ToString(), false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("DESCRIPCION", SqlDbType.VarChar, 2000, strDescripcion, false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_TIPOESTRATEGIACOMERCIAL", SqlDbType.SmallInt, 0, intIdTipoEstrategiaComercial.ToString(), false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("EMPRESAALIADA", SqlDbType.VarChar, 150, strEmpresaAliada, false));
                // ToShortDateString keeps only the date part, formatted by the current culture, so
                // any time of day is dropped.
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("FECHAINICIAL", SqlDbType.DateTime, 0, dtFechaInicial.ToShortDateString(), false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("FECHAFINAL", SqlDbType.DateTime, 0, dtFechaFinal.ToShortDateString(), false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_VEHICULO", SqlDbType.Int, 0, intIdVehiculo.ToString(), false));
                // Gets the same intIdContratante that was sent as ID_TERCEROCLIENTE above.
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_TERCEROCONTRATANTE", SqlDbType.Int, 0, intIdContratante.ToString(), false));
                // The Text size is the string's length, so a null observation throws here, before
                // the connection is opened.
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("OBSERVACIONITINERARIO", SqlDbType.Text, strObservacionItinerario.Length, strObservacionItinerario, false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("CODUSUCREA", SqlDbType.VarChar, 500, intIdUsuarioCrea.ToString(), false));
                // An unset date holds DateTime.MinValue, which is earlier than any date a hundred
                // years before today. So FECHAVIGENCIA is sent only when a real date was assigned.
                if(dtFechaVigenciaFUEC>=DateTime.Today.AddYears(-100))
                    cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("FECHAVIGENCIA", SqlDbType.DateTime, 0,

                                   dtFechaVigenciaFUEC.ToShortDateString(), false));
                // The connection is opened only after every parameter is built, so an error while
                // building them leaves no transaction to roll back.
                conexion.Open();
                // The transaction has to be started and set on the command before ExecuteNonQuery,
                // because the child writes below reuse it.
                transaction = conexion.BeginTransaction();
                cmd.Transaction = transaction;
                cmd.ExecuteNonQuery();
                // After execution, parameter 0 holds the new id; if it cannot be converted, the
                // catch rolls back the insert.
                int id = Convert.ToInt32(cmd.Parameters[0].Value.ToString());

                // Children are written only after the contract row exists, because they need its
                // id; if any child fails, the catch rolls back the contract as well.
                foreach (ConductorContrato entCondutor in entConductorContrato1)
                    entCondutor.Adicionar(id, transaction);

                foreach (Itinerario entItinerario in entItinerario1)
                    entItinerario.Adicionar(id, transaction);

                // Writes the occasional-party record under the new id through the instance held in
                // entContratosOcasionales.
                if (bContratanteOcasional)
                {
                    ContratosOcasionales entOcasional = new ContratosOcasionales();
                    entOcasional = entContratosOcasionales;
                    entOcasional.Adicionar(id, transaction);
                }

                // The commit happens only after every child write has succeeded; then the
                // connection is closed and the id returned.
                transaction.Commit();

                conexion.Close();

                return id;
            }
            catch (Exception)
            {
                // The transaction is null when the failure came before BeginTransaction, for
                // example a null string while building parameters, so there is nothing to roll
                // back.
                if (transaction != null)
                    transaction.Rollback();

                conexion.Close();

                throw;
            }
        }

        /// <summary>
        /// Updates the contract row identified by intIdContrato and rebuilds its conductor and
        /// itinerary links, all in one transaction. Unlike Adicionar, it does not send
        /// NUMEROCONTRATO, and it sends the modifying user instead of the creating one.
        /// </summary>
        public void Actualizar(int intIdContrato)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection conexion = objAccesoBD.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("set_Actualizar_TRP_CONTRATO", conexion);
            SqlTransaction transaction = null;
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intIdContrato.ToString(), false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("NUMEROFUEC", SqlDbType.Int, 0, dblNumeroFUEC.ToString(), false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_TERCEROCLIENTE", SqlDbType.Int, 0, IdContratante.ToString(), false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("DESCRIPCION", SqlDbType.VarChar, 2000, strDescripcion, false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_TIPOESTRATEGIACOMERCIAL", SqlDbType.SmallInt, 0, intIdTipoEstrategiaComercial.ToString(), false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("EMPRESAALIADA", SqlDbType.VarChar, 150, strEmpresaAliada, false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("FECHAINICIAL", SqlDbType.DateTime, 0, dtFechaInicial.ToShortDateString(), false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("FECHAFINAL", SqlDbType.DateTime, 0, dtFechaFinal.ToShortDateString(), false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_VEHICULO", SqlDbType.Int, 0, intIdVehiculo.ToString(), false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_TERCEROCONTRATANTE", SqlDbType.Int, 0, intIdContratante.ToString(), false));
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("OBSERVACIONITINERARIO", SqlDbType.Text, strObservacionItinerario.Length, strObservacionItinerario, false));
                // A null IdUsuarioModifica gives an empty string here, because
                // Nullable<int>.ToString returns an empty string when there is no value.
                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("CODUSUMODIFICA", SqlDbType.VarChar, 500, intIdUsuarioModifica.ToString(), false));
                if (dtFechaVigenciaFUEC >= DateTime.Today.AddYears(-100))
                    cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("FECHAVIGENCIA", SqlDbType.DateTime, 0,

                                   dtFechaVigenciaFUEC.ToShortDateString(), false));
                conexion.Open();
                transaction = conexion.BeginTransaction();
                cmd.Transaction = transaction;
                cmd.ExecuteNonQuery();

                // Existing conductor links are removed by contract id, and then each conductor in
                // the list is added again, so the stored set is rebuilt from the current list.
                new ConductorContrato().Eliminar(intIdContrato, transaction);
                foreach (ConductorContrato entConductor in entConductorContrato1)
                {
                    entConductor.Adicionar(intIdContrato, transaction);
                }

                // Itineraries are rebuilt the same way, inside the same transaction.
                new Itinerario().Eliminar(intIdContrato, transaction);
                foreach (Itinerario entItinerario in entItinerario1)
                {
                    entItinerario.Adicionar(intIdContrato, transaction);
                }

                if (bContratanteOcasional)
                {
                    ContratosOcasionales entOcasional = new ContratosOcasionales();
                    entOcasional = entContratosOcasionales;
                    // The occasional-party record goes through its own Actualizar instead of being
                    // removed and added again.
                    entOcasional.Actualizar(intIdContrato, transaction);
                }

                transaction.Commit();

                conexion.Close();
            }
            catch (Exception)
            {
                // Rolling back also undoes the deletes above, so a failed rebuild leaves the
                // previous links in place.
                if (transaction != null)
                    transaction.Rollback();

                conexion.Close();

                throw;
            }
        }
        #endregion
        #region Metodos Staticos
        /// <summary>
        /// Returns the get_TRP_CONTRATO rows for one contract id; any failure is rethrown as a new
        /// Exception with no message and no inner exception.
        /// </summary>
        public static DataSet getContrato(int IdContrato)
        {
            try
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();
                SqlConnection conexion = objAccesoBD.GetConnectionPVentas();

                SqlCommand cmd = new SqlCommand("get_TRP_CONTRATO", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_CONTRATO", SqlDbType.Int, 0, IdContrato.ToString(), false));

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                da.Fill(ds, "get_TRP_CONTRATO");

                return ds;
            }
            catch (Exception)
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Searches contracts with optional filters. A string filter is sent only when it differs
        /// from string.Empty, and a date only when it has a value, so callers pass empty strings or
        /// null dates for the filters they do not want. A null string is not equal to string.Empty,
        /// so it is still added.
        /// </summary>
        public static DataSet getListaContrato(string strIdContrato, string strPlaca, DateTime? dtFechaInicial
            , DateTime? dtFechaFinal, string strMovil, string strMaster)
        {
            try
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();
                SqlConnection conexion = objAccesoBD.GetConnectionPVentas();

                SqlCommand cmd = new SqlCommand("get_Lista_TRP_CONTRATO", conexion);
                int idCliente = 0;
                cmd.CommandType = CommandType.StoredProcedure;

                if (strIdContrato != string.Empty)
                    cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("NUMEROCONTRATO", SqlDbType.VarChar, 4, strIdContrato, false));
                if (strPlaca != string.Empty)
                    cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("PLACA", SqlDbType.VarChar, 6, strPlaca, false));
                if (strMovil != string.Empty)
                    cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("MOVIL", SqlDbType.VarChar, 18, strMovil, false));
                if (strMaster != string.Empty)
                    cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("NUMEROMAESTRO", SqlDbType.VarChar, 4, strMaster, false));
                if (dtFechaInicial != null)
                {
                    // Convert.ToDateTime unwraps the nullable, and only the short date text is
                    // passed, so the time of day plays no part in the range.
                    cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("FECREGINICIAL", System.Data.SqlDbType.DateTime, 10,
                       Convert.ToDateTime(dtFechaInicial).ToShortDateString(), false));
                }
                if (dtFechaFinal != null)
                {
                    cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("FECREGFINAL", System.Data.SqlDbType.DateTime, 10,
                        Convert.ToDateTime(dtFechaFinal).ToShortDateString(), false));
                }
                if (idCliente > 0)
                {
                    cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_TERCERO", SqlDbType.Int, 0, Convert.ToString(idCliente), false));
                } 
                
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                da.Fill(ds, "get_Lista_TRP_CONTRATO");
                return ds;
            }
            catch (Exception ex)
            {
                // The new exception carries the original stack trace as its message and does not
                // keep the original exception as its inner exception.
                throw new Exception(ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the itinerary rows for one contract from get_ItinerarioContrato; errors pass
        /// through the bare throw with their original stack.
        /// </summary>
        public static DataSet getItinerarioContrato(int IdContrato)
        {
            try
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();
                SqlConnection conexion = objAccesoBD.GetConnectionPVentas();

                SqlCommand cmd = new SqlCommand("get_ItinerarioContrato", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_CONTRATO", SqlDbType.Int, 0, IdContrato.ToString(), false));

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                da.Fill(ds, "get_ItinerarioContrato");

                return ds;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the conductor rows linked to one contract, which are the rows that
        /// ConductorContrato writes and removes.
        /// </summary>
        public static DataSet getListaConductorContrato(int IdContrato)
        {
            try
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();
                SqlConnection conexion = objAccesoBD.GetConnectionPVentas();

                SqlCommand cmd = new SqlCommand("get_TRP_CONDUCTORCONTRATO", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_CONTRATO", SqlDbType.Int, 0, IdContrato.ToString(), false));

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                da.Fill(ds, "get_TRP_CONDUCTORCONTRATO");

                return ds;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the commercial strategy rows for one contract from get_EstrategiaContrato, in a
        /// table of the same name.
        /// </summary>
        public static DataSet getEstrategiaContrato(int IdContrato)
        {
            try
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();
                SqlConnection conexion = objAccesoBD.GetConnectionPVentas();

                SqlCommand cmd = new SqlCommand("get_EstrategiaContrato", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(BRIDEVEL.Componentes.BD.BDAcceso.getSqlParameter("ID_CONTRATO", SqlDbType.Int, 0, IdContrato.ToString(), false));

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                da.Fill(ds, "get_EstrategiaContrato");

                return ds;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
    }
}
