/*
 * Writes and reads occasional transport contracts through stored procedures. An instance holds the
 * client's data and the optional data of the person responsible for the client. Adicionar and
 * Actualizar send those fields for the contract id given as an argument, and
 * GetListaContratosOcasionales searches by id, document or name. Both writes can either run inside
 * a transaction the caller already opened, leaving commit, rollback and closing to the caller, or
 * use a connection of their own. Optional fields travel only when they hold a value, so the
 * procedures fill in the rest.
 */
using System;
using System.Linq;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data;

namespace FENTEDEX.Clases.Transporte
{
    public class ContratosOcasionales
    {

        #region "Atributos"

        private int intIdContrato;

        private int intIdTipoIdentificacion;

        private decimal dDocumento;

        private string strNombre;

        /// <summary>
        /// Sent as bool ToString, that is "True" or "False".
        /// </summary>
        private bool bEstado;

        /// <summary>
        /// Neither write method sends this value.
        /// </summary>
        private DateTime dFechaRegistro;

        /// <summary>
        /// Sent as the creating user by Adicionar and as the modifying user by Actualizar.
        /// </summary>
        private int intIdUsuarioCrea;

        private string strDireccion;

        private string strTelefono1;

        /// <summary>
        /// The responsible person's numeric fields are sent only when greater than zero.
        /// </summary>
        private int intIdTipoIdentificacionReponsable;

        private decimal dDocumentoReponsable;

        /// <summary>
        /// The responsible person's text fields are skipped only when exactly String.Empty.
        /// </summary>
        private string strNombreReponsable;

        private string strDireccionReponsable;

        private string strTelefonoReponsable;

        #endregion
     
        #region "Propiedades"


        /// <summary>
        /// Id del contrato
        /// </summary>
        public int IdContrato { get { return intIdContrato; } set { intIdContrato = value; } }
        /// <summary>
        /// Id del tipo de identificación
        /// </summary>
        public int IdTipoIdentificacion { get { return intIdTipoIdentificacion; } set { intIdTipoIdentificacion = value; } }
        /// <summary>
        /// Documento
        /// </summary>
        public decimal Documento { get { return dDocumento; } set { dDocumento = value; } }
        /// <summary>
        /// Nombre
        /// </summary>
        public String Nombre { get { return strNombre; } set { strNombre = value; } }
        /// <summary>
        /// Estado del contrato
        /// </summary>
        public Boolean Estado { get { return bEstado; } set { bEstado = value; } }
        /// <summary>
        /// Fecha de registro del contrato
        /// </summary>
        public DateTime FechaRegistro { get { return dFechaRegistro; } set { dFechaRegistro = value; } }
        /// <summary>
        /// Usuario que registra
        /// </summary>
        public int IdUsuarioCrea { get { return intIdUsuarioCrea; } set { intIdUsuarioCrea = value; } }
        /// <summary>
        /// Direccion del cliente
        /// </summary>
        public string Direccion { get { return strDireccion; } set { strDireccion = value; } }
        /// <summary>
        /// Teléfono del cliente
        /// </summary>
        public string Telefono1 { get { return strTelefono1; } set { strTelefono1 = value; } }
        /// <summary>
        /// Id del tipo de indentificación
        /// </summary>
        public int IdTipoIdentificacionResponsable { get { return intIdTipoIdentificacionReponsable; } set { intIdTipoIdentificacionReponsable = value; } }
        /// <summary>
        /// Documento del representante del cliente
        /// </summary>
        public decimal DocumentoReponsable { get { return dDocumentoReponsable; } set { dDocumentoReponsable = value; } }
        /// <summary>
        /// Nombre del representante del cliente
        /// </summary>
        public String NombreResponsable { get { return strNombreReponsable; } set { strNombreReponsable = value; } }
        /// <summary>
        /// Dirección del representante del cliente
        /// </summary>
        public string DireccionResponsable { get { return strDireccionReponsable; } set { strDireccionReponsable = value; } }
        /// <summary>
        /// Telefono del representante del cliente
        /// </summary>
        public string TelefonoReponsable { get { return strTelefonoReponsable; } set { strTelefonoReponsable = value; } }

        #endregion  

        #region "metodos"

        /// <summary>
        /// Inserts using vIdContrato, not the IdContrato property. With a caller transaction the
        /// command runs on that transaction's connection and nothing is opened, committed or closed
        /// here. Without one it opens and closes its own connection and starts no transaction.
        /// </summary>
        public int Adicionar(int vIdContrato, SqlTransaction objTransaction = null)
        {
            SqlConnection Conexion = null;
            // Conexion is still null here. The command gets its real connection once the branch
            // below has chosen it.
            SqlCommand SqlComando = new SqlCommand("set_Insertar_TRP_CONTRATOSOCASIONALES", Conexion);

            //CREA O RECUPERA LA CONEXION PARA OPERAR CON LA SIGUIENTE PROCESO            
            if (objTransaction == null)
            {
                BDAcceso objBD = new BDAcceso();
                Conexion = objBD.GetConnectionPVentas();

            }
            else
            {
                Conexion = objTransaction.Connection;
                // The command must be enlisted in the caller's transaction. SqlClient refuses to
                // execute a command on a connection with a pending local transaction unless the
                // command carries it.
                SqlComando.Transaction = objTransaction;
            }
            SqlComando.Connection = Conexion;
            //CONFIGURACION DEL PROCEDIMIENTO ALMACENADO                           


            try
            {
                SqlComando.CommandType = CommandType.StoredProcedure;
                // The contract id comes from the argument, so IdContrato on the instance is
                // ignored.
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("IDCONTRATO", SqlDbType.Int, 10, vIdContrato.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", SqlDbType.Int, 0, intIdTipoIdentificacion.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, dDocumento.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", SqlDbType.VarChar, 400, strNombre, false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Bit, 1, bEstado.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("CODUSUCREA", SqlDbType.Int, 10, intIdUsuarioCrea.ToString(), false));
                // A string is skipped only when it equals String.Empty; a null string is not equal
                // to it and still adds a parameter. For example, Telefono1 "" and
                // DocumentoReponsable 0 leave out both TELEFONO1 and DOCUMENTORESP.
                if (strDireccion != String.Empty)
                {   
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", SqlDbType.VarChar, 256, strDireccion, false));
                }
                if (strTelefono1 != String.Empty)
                {
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", SqlDbType.VarChar, 30, strTelefono1, false));
                }
                if (intIdTipoIdentificacionReponsable > 0)
                { SqlComando.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACIONRESP", SqlDbType.Int, 0, intIdTipoIdentificacionReponsable.ToString(), false)); }
                if (dDocumentoReponsable > 0)
                {
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTORESP", SqlDbType.Decimal, 0, dDocumentoReponsable.ToString(), false));
                }
                if (strNombreReponsable != String.Empty)
                {
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("NOMBRERESP", SqlDbType.VarChar, 400, strNombreReponsable, false));
                }
                if (strDireccionReponsable != String.Empty)
                {
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("DIRECCIONRESP", SqlDbType.VarChar, 256, strDireccionReponsable, false));
                }
                if (strTelefonoReponsable != String.Empty)
                {
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("TELEFONORESP", SqlDbType.VarChar, 30, strTelefonoReponsable, false));
                }

                //APERTURA DE LA CONEXION
                if (objTransaction == null)
                {
                    // Only a connection created here is opened. A caller's connection already
                    // belongs to an open transaction.
                    Conexion.Open();
                }
                int intresut = SqlComando.ExecuteNonQuery();

                //CIERRE DE LA CONEXION
                if (objTransaction == null)
                {
                    Conexion.Close();
                }
                // Returns the row count reported by ExecuteNonQuery.
                return intresut;

            }
            catch (Exception ex)
            {
                //CIERRE DE LA CONEXION
                if (objTransaction == null)
                {
                    // Only a connection created here is closed. A caller's connection and
                    // transaction are left as they are.
                    Conexion.Close();
                }
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    // A "UNIQUE KEY" error becomes 3 without rethrowing. With a caller
                    // transaction, that transaction remains for the caller to commit or roll back.
                    return 3;
                }
                throw;
            }
        }

        /// <summary>
        /// Unlike Adicionar, when no transaction is passed it starts its own, commits it on success
        /// and rolls it back on failure, so the update is never run outside a transaction.
        /// </summary>
        public int Actualizar(int vIdContrato, SqlTransaction objTransaction = null)
        {
            BDAcceso objBD = new BDAcceso();
            // The caller's transaction decides the connection. Otherwise a new one comes from
            // BDAcceso.
            SqlConnection Conexion = objTransaction == null ? objBD.GetConnectionPVentas() : objTransaction.Connection;
            SqlCommand SqlComando = new SqlCommand("set_Actualizar_TRP_CONTRATOSOCASIONALES", Conexion);
            // Starts as the caller's transaction and is replaced below only when none was given.
            SqlTransaction SqlTransaccion = objTransaction;
            try
            {
                SqlComando.CommandType = CommandType.StoredProcedure;
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("IDCONTRATO", SqlDbType.Int, 10, vIdContrato.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", SqlDbType.Int, 0, intIdTipoIdentificacion.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, dDocumento.ToString(), false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", SqlDbType.VarChar, 400, strNombre, false));
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Bit, 1, bEstado.ToString(), false));
                // The IdUsuarioCrea value is sent as the modifying user, so callers set it to the
                // user making the change.
                SqlComando.Parameters.Add(BDAcceso.getSqlParameter("CODUSUMODIFICA", SqlDbType.Int, 10, IdUsuarioCrea.ToString(), false));
                if (strDireccion != String.Empty)
                {
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", SqlDbType.VarChar, 256, strDireccion, false));
                }
                if (strTelefono1 != String.Empty)
                {
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", SqlDbType.VarChar, 30, strTelefono1, false));
                }
                // Optional fields follow the same rules as in Adicionar: numbers greater than
                // zero, strings other than String.Empty.
                if (intIdTipoIdentificacionReponsable > 0)
                { SqlComando.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACIONRESP", SqlDbType.Int, 0, intIdTipoIdentificacionReponsable.ToString(), false)); }
                if (dDocumentoReponsable > 0)
                {
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTORESP", SqlDbType.Decimal, 0, dDocumentoReponsable.ToString(), false));
                }
                if (strNombreReponsable != String.Empty)
                {
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("NOMBRERESP", SqlDbType.VarChar, 400, strNombreReponsable, false));
                }
                if (strDireccionReponsable != String.Empty)
                {
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("DIRECCIONRESP", SqlDbType.VarChar, 256, strDireccionReponsable, false));
                }
                if (strTelefonoReponsable != String.Empty)
                {
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("TELEFONORESP", SqlDbType.VarChar, 30, strTelefonoReponsable, false));
                }

                if (objTransaction == null)
                {
                    Conexion.Open();
                    SqlTransaccion = Conexion.BeginTransaction();
                }
                SqlComando.Transaction = SqlTransaccion;

                int intresut = SqlComando.ExecuteNonQuery();
                // With a caller transaction, both commit and close are left to the caller.
                if (objTransaction == null)
                {
                    SqlTransaccion.Commit();
                    Conexion.Close();
                }
                return intresut;

            }
            catch (Exception ex)
            {
                if (objTransaction == null)
                {
                    // Only a transaction this method started is rolled back. A caller's
                    // transaction stays open.
                    SqlTransaccion.Rollback();
                    Conexion.Close();
                }
                if (ex.Message.Contains("UNIQUE KEY"))
                    return 3;
                else
                    throw;
            }
        }

        /// <summary>
        /// Obtiene la lista de contratos
        /// </summary>
        public static DataSet GetListaContratosOcasionales(int vIdContrato, decimal vDocumento, String vNombre)
        {
            // The catch below only rethrows, so database errors reach the caller unchanged.
            try
            {
                BDAcceso objBD = new BDAcceso();
                SqlConnection Conexion = objBD.GetConnectionPVentas();
                SqlCommand SqlComando = new SqlCommand("get_Lista_TRP_CONTRATOSOCASIONALES", Conexion);
                //Tipo del comando
                SqlComando.CommandType = CommandType.StoredProcedure;
                // A filter is sent only when it is meaningful: an id above zero, a name other than
                // String.Empty, a document above zero. For example, (0, 900123, "") sends only
                // DOCUMENTO, and a null name still adds NOMBRE.
                if (vIdContrato > 0)
                {
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("IDCONTRATO", SqlDbType.Int, 0, vIdContrato.ToString(), false));
                }
                if (vNombre != String.Empty)
                {
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", SqlDbType.VarChar, 400, vNombre, false));
                }
                if (vDocumento > 0)
                {
                    SqlComando.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, vDocumento.ToString(), false));
                }
                // Fill opens and closes the connection around the query. The result table is named
                // after the procedure.
                SqlDataAdapter SqlAdaptador = new SqlDataAdapter(SqlComando);
                DataSet Ds = new DataSet();
                //Llenamos el dataset
                SqlAdaptador.Fill(Ds, "get_Lista_TRP_CONTRATOSOCASIONALES");
                return Ds;
            }
            catch (Exception)
            { throw; }
        }

        #endregion

        /// <summary>
        /// All string fields start null, which is not String.Empty. The optional string parameters
        /// are therefore still added by both write methods unless the caller sets them.
        /// </summary>
        public ContratosOcasionales()
        {

        }
    }
}
