using System;
using System.Linq;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data;

namespace FENTEDEX.Clases.Transporte
{
    /// <summary>
    /// Record of e-mail sends to a tercero, with the SemanaAntes, DiaAntes, Dia and Vencida flags.
    /// dtFechaRegistro has no property and is never sent to the database by this class.
    /// </summary>
    public class RegistroEnvioCorreos
    {
        #region Atributos
        /// <summary>
        /// Atributo donde se indica el id
        /// </summary>
        private int intId;
        /// <summary>
        /// Atributo donde se indica el id del tercero
        /// </summary>
        private int intIdTercero;
        /// <summary>
        /// Atributo donde se indica el numero de envios
        /// </summary>
        private int intNumEnvios;
        /// <summary>
        /// Atributo donde se indica el la semana antes
        /// </summary>
        private bool bSemanaAntes;
        /// <summary>
        /// Atributo donde se indica el dia antes
        /// </summary>
        private bool bDiaAntes;
        /// <summary>
        /// Atributo donde se indica el dia
        /// </summary>
        private bool bDia;
        /// <summary>
        /// Atributo donde se indica si esta vencida
        /// </summary>
        private bool bVencida;
        /// <summary>
        /// Atributo donde se indica la fecha de registro
        /// </summary>
        private DateTime dtFechaRegistro;
        /// <summary>
        /// Atributo donde se indica el id del tipo de envio correo
        /// </summary>
        private int intIdTipoEnvioCorreo;
        #endregion

        #region Propiedades
        /// <summary>
        /// Propiedad donde se establece o se obtiene el id
        /// </summary>
        public int Id { get { return intId; } set { intId = value; } }
        /// <summary>
        /// Propiedad donde se establece o se obtiene el id del teercero
        /// </summary>
        public int IdTercero { get { return intIdTercero; } set { intIdTercero = value; } }
        /// <summary>
        /// Propiedad donde se establece o se obtiene el numero de envios
        /// </summary>
        public int NumEnvios { get { return intNumEnvios; } set { intNumEnvios = value; } }
        /// <summary>
        /// Propiedad donde se establece o se obtiene la semana antes
        /// </summary>
        public bool SemanaAntes { get { return bSemanaAntes; } set { bSemanaAntes = value; } }
        /// <summary>
        /// Propiedad donde se establece o se obtiene el dia antes
        /// </summary>
        public bool DiaAntes { get { return bDiaAntes; } set { bDiaAntes = value; } }
        /// <summary>
        /// Propiedad donde se establece o se obtiene el dia
        /// </summary>
        public bool Dia { get { return bDia; } set { bDia = value; } }
        /// <summary>
        /// Propiedad donde se establece o se obtiene si esta vencida
        /// </summary>
        public bool Vencida { get { return bVencida; } set { bVencida = value; } }
        /// <summary>
        /// Propiedad donde se establece o se obtiene el id del tipo de envio correo
        /// </summary>
        public int IdTipoEnvioCorreo { get { return intIdTipoEnvioCorreo; } set { intIdTipoEnvioCorreo = value; } }
        #endregion
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public RegistroEnvioCorreos()
        { }

        /// <summary>
        /// Inserts in its own transaction. Id is not read, and the ID parameter is built empty with
        /// the last flag set. Returns the affected-row count, or 3 when the message mentions UNIQUE
        /// KEY. Other errors are rethrown after the rollback.
        /// </summary>
        public int Adicionar()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection Conexion = objBD.GetConnectionPVentas();
            SqlCommand SqlComando = new SqlCommand("set_Insertar_TRP_REGISTROENVIOCORREOS", Conexion);
            SqlTransaction SqlTransaccion = null;

            try
            {
                SqlComando.CommandType = CommandType.StoredProcedure;

                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, "", true));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("IDTERCERO", SqlDbType.Int, 0, IdTercero.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("NUMEROENVIOS", SqlDbType.Int, 0, intNumEnvios.ToString(), false));
                // Bit flags are sent as "True" or "False" text from bool ToString.
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("SEMANAANTES", SqlDbType.Bit, 1, SemanaAntes.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("DIAANTES", SqlDbType.Bit, 1, DiaAntes.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("DIA", SqlDbType.Bit, 1, Dia.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("VENCIDA", SqlDbType.Bit, 1, Vencida.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("IDTIPOENVIOCORREO", SqlDbType.Int, 9, IdTipoEnvioCorreo.ToString(), false));

                Conexion.Open();
                // The transaction begins only after Open, and the command must be bound to it
                // before it executes.
                SqlTransaccion = Conexion.BeginTransaction();
                SqlComando.Transaction = SqlTransaccion;

                int intresut = SqlComando.ExecuteNonQuery();
                SqlTransaccion.Commit();
                Conexion.Close();
                return intresut;

            }
            catch (Exception ex)
            {
                // Still null when Open or BeginTransaction failed. The rollback runs before Close
                // because it needs the open connection.
                if (SqlTransaccion != null)
                    SqlTransaccion.Rollback();
                Conexion.Close();
                if (ex.Message.Contains("UNIQUE KEY"))
                    return 3;
                else
                    throw;
            }
        }

        /// <summary>
        /// Sends Id together with every other current value in its own transaction. Transaction
        /// handling and the UNIQUE KEY result are the same as in Adicionar.
        /// </summary>
        public int Actualizar()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection Conexion = objBD.GetConnectionPVentas();
            SqlCommand SqlComando = new SqlCommand("set_Actualizar_TRP_REGISTROENVIOCORREOS", Conexion);
            SqlTransaction SqlTransaccion = null;
            try
            {
                SqlComando.CommandType = CommandType.StoredProcedure;

                // Unlike in Adicionar, ID here carries the object's Id as an ordinary input value.
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, Id.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("IDTERCERO", SqlDbType.Int, 0, IdTercero.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("NUMEROENVIOS", SqlDbType.Int, 0, intNumEnvios.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("SEMANAANTES", SqlDbType.Bit, 1, SemanaAntes.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("DIAANTES", SqlDbType.Bit, 1, DiaAntes.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("DIA", SqlDbType.Bit, 1, Dia.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("VENCIDA", SqlDbType.Bit, 1, Vencida.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("IDTIPOENVIOCORREO", SqlDbType.Int, 1, IdTipoEnvioCorreo.ToString(), false));

                Conexion.Open();
                SqlTransaccion = Conexion.BeginTransaction();
                SqlComando.Transaction = SqlTransaccion;

                int intresut = SqlComando.ExecuteNonQuery();
                SqlTransaccion.Commit();
                Conexion.Close();
                return intresut;

            }
            catch (Exception ex)
            {
                if (SqlTransaccion != null)
                    SqlTransaccion.Rollback();
                Conexion.Close();
                if (ex.Message.Contains("UNIQUE KEY"))
                    return 3;
                else
                    throw;
            }
        }

        /// <summary>
        /// Obtiene la lista de registros de envio de correos de un tercero
        /// </summary>
        /// <param name="intIdTercero"></param>
        /// <returns></returns>
        public static DataSet getListaRegistroEnvioCorreos(int intIdTercero)
        {
            try
            {
                BDAcceso objBD = new BDAcceso();
                SqlConnection Conexion = objBD.GetConnectionPVentas();
                // The Parameters initializer adds to the command's existing collection. Fill then
                // opens and closes the connection itself.
                SqlDataAdapter SqlAdaptador = new SqlDataAdapter(new SqlCommand("get_Lista_TRP_REGISTROENVIOCORREOS", Conexion) 
                { CommandType = CommandType.StoredProcedure, Parameters = {BDAcceso.getSqlParameter("IDTERCERO", SqlDbType.Int, 0, intIdTercero.ToString(), false)} });
                DataSet Ds = new DataSet();
                //Llenamos el dataset
                SqlAdaptador.Fill(Ds, "TRP_REGISTROENVIOCORREOS");
                return Ds;
            }
            catch (Exception)
            { throw; }
        }	
    }
}
