/*
 * Holds one occasional contract, with its holder and an optional responsible party, and writes or
 * lists these contracts in the PVentas database through stored procedures. Callers set the
 * properties first, then call Adicionar or Actualizar with the contract id. Both methods read the
 * fields at call time and send them as parameters. Each write can run alone on its own connection
 * or join a caller's SqlTransaction; in the second case the caller owns opening, committing and
 * closing. GetListaContratosOcasionales is static and filters only by the arguments that carry a
 * value.
 */
namespace BraneTro.Clases.Transporte
{
    using BRIDEVEL.Componentes.BD;
    using System;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// Clase CONTRATOSOCASIONALES
    /// </summary>
    public class ContratosOcasionales
    {
        #region " Declaración de Variables "

        /// <summary>
        /// intIdContrato is exposed through IdContrato, but neither write method reads it; both
        /// take the contract id as an argument instead.
        /// </summary>
        int intIdContrato;
        int intIdTipoIdentificacion;
        decimal dDocumento;
        string strNombre;
        bool bEstado;
        DateTime dFechaRegistro;
        int intIdUsuarioCrea;
        string strDireccion;
        string strTelefono1;
        /// <summary>
        /// The responsible-party fields are optional: each is sent only when it has a value, and is
        /// otherwise left out of the parameter list.
        /// </summary>
        int intIdTipoIdentificacionReponsable;
        decimal dDocumentoReponsable;
        string strNombreReponsable;
        string strDireccionReponsable;
        string strTelefonoReponsable;

        #endregion

        #region " Propiedades "

        public int IdContrato
        {
            get { return intIdContrato; }
            set { intIdContrato = value; }
        }
        public int IdTipoIdentificacion
        {
            get { return intIdTipoIdentificacion; }
            set { intIdTipoIdentificacion = value; }
        }
        public decimal Documento
        {
            get { return dDocumento; }
            set { dDocumento = value; }
        }
        public string Nombre
        {
            get { return strNombre; }
            set { strNombre = value; }
        }
        public bool Estado
        {
            get { return bEstado; }
            set { bEstado = value; }
        }
        public DateTime FechaRegistro
        {
            get { return dFechaRegistro; }
            set { dFechaRegistro = value; }
        }
        public int IdUsuarioCrea
        {
            get { return intIdUsuarioCrea; }
            set { intIdUsuarioCrea = value; }
        }
        public string Direccion
        {
            get { return strDireccion; }
            set { strDireccion = value; }
        }
        public string Telefono1
        {
            get { return strTelefono1; }
            set { strTelefono1 = value; }
        }
        public int IdTipoIdentificacionResponsable
        {
            get { return intIdTipoIdentificacionReponsable; }
            set { intIdTipoIdentificacionReponsable = value; }
        }
        public decimal DocumentoReponsable
        {
            get { return dDocumentoReponsable; }
            set { dDocumentoReponsable = value; }
        }
        public string NombreResponsable
        {
            get { return strNombreReponsable; }
            set { strNombreReponsable = value; }
        }
        public string DireccionResponsable
        {
            get { return strDireccionReponsable; }
            set { strDireccionReponsable = value; }
        }
        public string TelefonoReponsable
        {
            get { return strTelefonoReponsable; }
            set { strTelefonoReponsable = value; }
        }

        #endregion

        #region " Métodos "

        /// <summary>
        /// Inserts through set_Insertar_TRP_CONTRATOSOCASIONALES and returns the affected row count
        /// from ExecuteNonQuery. If the server error message contains "UNIQUE KEY", it returns 3
        /// instead of throwing. Any other exception is rethrown after this method closes its own
        /// connection.
        /// </summary>
        public int Adicionar(int vIdContrato, SqlTransaction objTransaction = null)
        {
            SqlConnection objConexion = null;
            // The command is created before the connection is chosen, and the connection is
            // assigned to it below once it is known.
            SqlCommand objSqlCommand = new SqlCommand("set_Insertar_TRP_CONTRATOSOCASIONALES", objConexion);
            // With no transaction, the method gets a fresh connection from BDAcceso. With a
            // transaction, it reuses that transaction's connection and enlists the command,
            // because ADO.NET rejects a command on a connection with a pending transaction unless
            // the command carries it.
            if (objTransaction == null)
            {
                BDAcceso objBD = new BDAcceso();
                objConexion = objBD.GetConnectionPVentas();
            }
            else
            {
                objConexion = objTransaction.Connection;
                objSqlCommand.Transaction = objTransaction;
            }
            objSqlCommand.Connection = objConexion;

            try
            {
                objSqlCommand.CommandType = CommandType.StoredProcedure;
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("IDCONTRATO", SqlDbType.Int, 10, vIdContrato.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", SqlDbType.Int, 0, this.intIdTipoIdentificacion.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, this.dDocumento.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", SqlDbType.VarChar, 400, this.strNombre, false));
                // bool.ToString gives "True" or "False", and that text is handed to
                // getSqlParameter for the Bit parameter.
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Bit, 1, this.bEstado.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("CODUSUCREA", SqlDbType.Int, 10, this.intIdUsuarioCrea.ToString(), false));
                // An optional holder field equal to string.Empty is left out of the parameter list
                // rather than sent as an empty string.
                if (strDireccion != string.Empty)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", SqlDbType.VarChar, 256, this.strDireccion, false));
                if (strTelefono1 != string.Empty)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", SqlDbType.VarChar, 30, this.strTelefono1, false));

                // Responsible id and document are omitted when zero or negative. For example, a
                // value left at its default of 0 is never sent.
                if (intIdTipoIdentificacionReponsable > 0)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACIONRESP", SqlDbType.Int, 0, this.intIdTipoIdentificacionReponsable.ToString(), false));
                if (dDocumentoReponsable > 0)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTORESP", SqlDbType.Decimal, 0, this.dDocumentoReponsable.ToString(), false));
                if (strNombreReponsable != string.Empty)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("NOMBRERESP", SqlDbType.VarChar, 400, this.strNombreReponsable, false));
                if (strDireccionReponsable != string.Empty)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("DIRECCIONRESP", SqlDbType.VarChar, 256, this.strDireccionReponsable, false));
                if (strTelefonoReponsable != string.Empty)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("TELEFONORESP", SqlDbType.VarChar, 30, this.strTelefonoReponsable, false));

                // Only a connection this method created is opened here; a transaction's connection
                // is already open and stays open for the caller.
                if (objTransaction == null)
                    objConexion.Open();

                int i = objSqlCommand.ExecuteNonQuery();

                if (objTransaction == null)
                    objConexion.Close();

                return i;
            }
            catch (Exception ex)
            {
                // Close also runs when Open was never reached; calling SqlConnection.Close on a
                // closed connection does nothing.
                if (objTransaction == null)
                    objConexion.Close();

                // A duplicate is detected by the error text and reported as the code 3, so callers
                // can branch on a return value instead of catching.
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

        /// <summary>
        /// Updates through set_Actualizar_TRP_CONTRATOSOCASIONALES with the same parameters and the
        /// same return convention as Adicionar, including 3 on "UNIQUE KEY". When no outer
        /// transaction is given, it wraps the single call in its own transaction and commits it
        /// after the execute.
        /// </summary>
        public int Actualizar(int vIdContrato, SqlTransaction objTransaction = null)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objTransaction == null ? objBD.GetConnectionPVentas() : objTransaction.Connection;
            SqlCommand objSqlCommand = new SqlCommand("set_Actualizar_TRP_CONTRATOSOCASIONALES", objConexion);
            SqlTransaction objSqlTransaction = null;
            try
            {
                objSqlCommand.CommandType = CommandType.StoredProcedure;
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("IDCONTRATO", SqlDbType.Int, 10, vIdContrato.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", SqlDbType.Int, 0, this.intIdTipoIdentificacion.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, this.dDocumento.ToString(), false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", SqlDbType.VarChar, 400, this.strNombre, false));
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Bit, 1, this.bEstado.ToString(), false));
                // The modifying user is taken from IdUsuarioCrea, so callers set that property to
                // the editing user before calling.
                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("CODUSUMODIFICA", SqlDbType.Int, 10, this.IdUsuarioCrea.ToString(), false));
                if (strDireccion != string.Empty)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", SqlDbType.VarChar, 256, this.strDireccion, false));
                if (strTelefono1 != string.Empty)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", SqlDbType.VarChar, 30, this.strTelefono1, false));

                if (intIdTipoIdentificacionReponsable > 0)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACIONRESP", SqlDbType.Int, 0, this.intIdTipoIdentificacionReponsable.ToString(), false));
                if (dDocumentoReponsable > 0)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTORESP", SqlDbType.Decimal, 0, this.dDocumentoReponsable.ToString(), false));
                if (strNombreReponsable != string.Empty)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("NOMBRERESP", SqlDbType.VarChar, 400, this.strNombreReponsable, false));
                if (strDireccionReponsable != string.Empty)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("DIRECCIONRESP", SqlDbType.VarChar, 256, this.strDireccionReponsable, false));
                if (strTelefonoReponsable != string.Empty)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("TELEFONORESP", SqlDbType.VarChar, 30, this.strTelefonoReponsable, false));

                // The local transaction can only begin after Open, because BeginTransaction needs
                // an open connection.
                if (objTransaction == null)
                {
                    objConexion.Open();
                    objSqlTransaction = objConexion.BeginTransaction();
                }
                // The command uses the caller's transaction when there is one, otherwise the local
                // transaction.
                objSqlCommand.Transaction = objTransaction ?? objSqlTransaction;

                int i = objSqlCommand.ExecuteNonQuery();

                if (objTransaction == null)
                {
                    objSqlTransaction.Commit();
                    objConexion.Close();
                }

                return i;
            }
            catch (Exception ex)
            {
                // Only the local transaction is rolled back; an outer transaction is left for the
                // caller to roll back. objSqlTransaction is still null if the failure came before
                // BeginTransaction, so the rollback is skipped.
                if (objSqlTransaction != null)
                    objSqlTransaction.Rollback();
                if (objTransaction == null)
                    objConexion.Close();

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

        /// <summary>
        /// Each filter is added only when set: id above 0, name not equal to string.Empty, and
        /// document above 0. For example, (0, 0, "") sends no parameters at all. Fill opens and
        /// closes the connection itself because the connection starts closed, and the result table
        /// is named after the procedure.
        /// </summary>
        public static DataSet GetListaContratosOcasionales(int vIdContrato, decimal vDocumento, string vNombre)
        {
            try
            {
                BDAcceso objBD = new BDAcceso();
                SqlConnection objConexion = objBD.GetConnectionPVentas();
                SqlCommand objSqlCommand = new SqlCommand("get_Lista_TRP_CONTRATOSOCASIONALES", objConexion);
                objSqlCommand.CommandType = CommandType.StoredProcedure;
                if (vIdContrato > 0)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("IDCONTRATO", SqlDbType.Int, 0, vIdContrato.ToString(), false));
                if (vNombre != string.Empty)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", SqlDbType.VarChar, 400, vNombre, false));
                if (vDocumento > 0)
                    objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, vDocumento.ToString(), false));

                SqlDataAdapter objAdaptador = new SqlDataAdapter(objSqlCommand);
                DataSet objDataSet = new DataSet();
                objAdaptador.Fill(objDataSet, "get_Lista_TRP_CONTRATOSOCASIONALES");
                return objDataSet;
            }
            catch (Exception)
            {
                // throw without an argument rethrows while keeping the original stack trace.
                throw;
            }
        }

        #endregion
    }
}
