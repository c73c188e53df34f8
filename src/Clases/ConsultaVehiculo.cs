/*
 * Reads and writes vehicle inspection data through SQL Server stored procedures on the connection
 * returned by BDAcceso.GetConnectionPVentas. The two insert methods build typed parameters and
 * open the connection. Each then runs one stored procedure inside its own transaction and commits,
 * rolling back and rethrowing on failure. The two read methods fill a DataSet from a stored
 * procedure and return it to the caller. Each method creates its own BDAcceso and connection, so
 * calls share no state and can run in any order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases
{
    /// <summary>
    /// Carries the fields of one vehicle check as properties. None of the methods below read or
    /// write them: the static inserts and queries take every value as an argument.
    /// </summary>
    public class ConsultaVehiculo
    {
        private int intId;
        private int intCodigoUsuario;
        private string StrTecnomecanica;
        private string StrPreventiva;
        private string StrSoat;
        private string StrLlantas;
        private string StrEquipoCarretera;
        private int intIdVehiculo;
        private string strPlaca;

        public ConsultaVehiculo()
        {
        }

        public int Id
        {
            get { return intId; }
            set { intId = value; }
        }

        public int CodigoUsuario
        {
            get { return intCodigoUsuario; }
            set { intCodigoUsuario = value; }
        }

        public string Tecnomecanica
        {
            get { return StrTecnomecanica; }
            set { StrTecnomecanica = value; }
        }

        public string Preventiva
        {
            get { return StrPreventiva; }
            set { StrPreventiva = value; }
        }

        public string Soat
        {
            get { return StrSoat; }
            set { StrSoat = value; }
        }

        public string LLantas
        {
            get { return StrLlantas; }
            set { StrLlantas = value; }
        }

        public string EquipoCarretera
        {
            get { return StrEquipoCarretera; }
            set { StrEquipoCarretera = value; }
        }

        public int IdVehiculo
        {
            get { return intIdVehiculo; }
            set { intIdVehiculo = value; }
        }

        public string Placa
        {
            get { return strPlaca; }
            set { strPlaca = value; }
        }

        /// <summary>
        /// Records one vehicle check for a user. Each of the five item flags arrives as an int and
        /// is sent as its decimal text in a VarChar(10) parameter, so a value of 1 reaches the
        /// procedure as "1".
        /// </summary>
        public static void Adicionar(int IdUsuario, int intTecnomecanica, int intPreventiva, int intSoat, int intLlantas, int intEquipoCarretera)
        {
            string tecnomecanica = Convert.ToString(intTecnomecanica);
            string preventiva = Convert.ToString(intPreventiva);
            string soat = Convert.ToString(intSoat);
            string llantas = Convert.ToString(intLlantas);
            string equipoCarretera = Convert.ToString(intEquipoCarretera);
            BDAcceso acceso = new BDAcceso();
            SqlConnection conexion = acceso.GetConnectionPVentas();
            SqlCommand comando = new SqlCommand("SEG_INSERTARCONSULTAVEHICULO", conexion);
            SqlTransaction transaccion = null;
            try
            {
                comando.CommandType = CommandType.StoredProcedure;
                SqlParameter paramUsuario = new SqlParameter("@CODUSU", SqlDbType.Int);
                paramUsuario.Value = IdUsuario;
                comando.Parameters.Add(paramUsuario);
                SqlParameter paramTecnomecanica = new SqlParameter("@TECNOMECANICA", SqlDbType.VarChar, 10);
                paramTecnomecanica.Value = tecnomecanica;
                comando.Parameters.Add(paramTecnomecanica);
                SqlParameter paramPreventiva = new SqlParameter("@PREVENTIVA", SqlDbType.VarChar, 10);
                paramPreventiva.Value = preventiva;
                comando.Parameters.Add(paramPreventiva);
                SqlParameter paramSoat = new SqlParameter("@SOAT", SqlDbType.VarChar, 10);
                paramSoat.Value = soat;
                comando.Parameters.Add(paramSoat);
                SqlParameter paramLlantas = new SqlParameter("@LLANTAS", SqlDbType.VarChar, 10);
                paramLlantas.Value = llantas;
                comando.Parameters.Add(paramLlantas);
                SqlParameter paramEquipo = new SqlParameter("@EQUIPOCARRETERA", SqlDbType.VarChar, 10);
                paramEquipo.Value = equipoCarretera;
                comando.Parameters.Add(paramEquipo);
                // The connection is opened only after all parameters are added. The transaction is
                // then started on it and attached to the command before execution, because
                // SqlClient requires a command on a connection with a pending local transaction to
                // carry that transaction.
                conexion.Open();
                transaccion = conexion.BeginTransaction();
                comando.Transaction = transaccion;
                comando.ExecuteNonQuery();
                transaccion.Commit();
                conexion.Close();
            }
            catch (Exception ex)
            {
                // transaccion is still null if Open or BeginTransaction failed, so a rollback is
                // attempted only once a transaction exists; the exception then goes back to the
                // caller.
                if (transaccion != null)
                {
                    transaccion.Rollback();
                }
                conexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Returns the driver and vehicle data for intTercero, which is passed to the procedure as
        /// parameter ID in text form. The result lands in a table named TRP_CONDUCTORVEHICULO, and
        /// callers use that name to look it up.
        /// </summary>
        public static DataSet getConsultaConductorVehiculo(int intTercero)
        {
            try
            {
                BDAcceso acceso = new BDAcceso();
                SqlConnection conexion = acceso.GetConnectionPVentas();
                SqlCommand comando = new SqlCommand("get_ConductorVehiculoApp", conexion);
                comando.CommandType = CommandType.StoredProcedure;
                comando.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intTercero.ToString(), false));
                SqlDataAdapter adaptador = new SqlDataAdapter(comando);
                DataSet datos = new DataSet();
                // Fill opens the closed connection itself and closes it again when done.
                adaptador.Fill(datos, "TRP_CONDUCTORVEHICULO");
                return datos;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the question list from get_ListaPreguntas without sending any parameters.
        /// Because the connection is opened before Fill, Fill leaves it open, and the explicit
        /// Close afterwards is what releases it. No table name is given, so the result table keeps
        /// the default name Table.
        /// </summary>
        public DataSet ListaPreguntas()
        {
            BDAcceso acceso = new BDAcceso();
            SqlConnection conexion = acceso.GetConnectionPVentas();
            SqlCommand comando = new SqlCommand("get_ListaPreguntas", conexion);
            comando.CommandType = CommandType.StoredProcedure;
            comando.CommandType = CommandType.StoredProcedure;
            conexion.Open();
            SqlDataAdapter adaptador = new SqlDataAdapter(comando);
            DataSet datos = new DataSet();
            adaptador.Fill(datos);
            conexion.Close();
            return datos;
        }

        /// <summary>
        /// Stores one answer to a question for a user: the question id, the registration date, the
        /// user code and whether the item was met. That last value is passed as a Bit, so true
        /// becomes 1 and false becomes 0. It follows the same open, begin, execute, commit sequence
        /// as Adicionar, with rollback and rethrow on failure.
        /// </summary>
        public static void AdicionarHistorico(int idPregunta, DateTime FechaReg, int Codusu, bool blestado)
        {
            BDAcceso acceso = new BDAcceso();
            SqlConnection conexion = acceso.GetConnectionPVentas();
            SqlCommand comando = new SqlCommand("set_InsertHistoricoPreguntas", conexion);
            SqlTransaction transaccion = null;
            try
            {
                comando.CommandType = CommandType.StoredProcedure;
                SqlParameter paramPregunta = new SqlParameter("@ID_PREGUNTA", SqlDbType.Int);
                paramPregunta.Value = idPregunta;
                comando.Parameters.Add(paramPregunta);
                SqlParameter paramFecha = new SqlParameter("@FECHA", SqlDbType.DateTime);
                paramFecha.Value = FechaReg;
                comando.Parameters.Add(paramFecha);
                SqlParameter paramUsuario = new SqlParameter("@CODUSU", SqlDbType.Int);
                paramUsuario.Value = Codusu;
                comando.Parameters.Add(paramUsuario);
                SqlParameter paramCumple = new SqlParameter("@CUMPLE", SqlDbType.Bit);
                paramCumple.Value = blestado;
                comando.Parameters.Add(paramCumple);
                conexion.Open();
                transaccion = conexion.BeginTransaction();
                comando.Transaction = transaccion;
                comando.ExecuteNonQuery();
                transaccion.Commit();
                conexion.Close();
            }
            catch (Exception ex)
            {
                if (transaccion != null)
                {
                    transaccion.Rollback();
                }
                conexion.Close();
                throw ex;
            }
        }
    }
}
