/*
 * Represents a transport client that extends Tercero with contract and responsible-party data, and
 * persists it through stored procedures on the connection returned by
 * BDAcceso.GetConnectionPVentas. Adicionar and Actualizar send the object's current field values
 * as procedure parameters inside a local transaction, and return either the affected-row count or
 * 3 when the database reports a unique-key violation. getListaCliente returns a DataSet filtered
 * only by the arguments that carry a value. The two loading constructors fill the object from the
 * first row a query returns, and one of them also sets ExisteCliente to 1 when a row was found.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Transporte
{
    public class Cliente : Tercero
    {
        /// <summary>
        /// Contract code sent as VarChar of length 4 by both write methods.
        /// </summary>
        private string strContratoMaster;
        private string strResponsableNombre;
        private string strResponsableDireccion;
        /// <summary>
        /// Held as a double but sent as a Decimal parameter through its ToString text, for example
        /// 900123456 becomes "900123456".
        /// </summary>
        private double dblResponsableDocumento;
        private string strResponsableTelefono;
        /// <summary>
        /// Sent as a Bit parameter from the text "True" or "False". When loading, it is set only if
        /// ESTADOCLIENTE has a value, so otherwise it stays at its default of false.
        /// </summary>
        private Boolean blnEstado;
        /// <summary>
        /// Controls whether Adicionar sends the contract-object parameters at all. Actualizar
        /// always sends them.
        /// </summary>
        private Boolean blnDefineObjetocontrato;
        private string strObjetocontrato;
        /// <summary>
        /// Sent as VarChar of length 4, the same as ContratoMaster.
        /// </summary>
        private string strContratoHijo;
        /// <summary>
        /// Stays 0 unless the document constructor finds a matching row, in which case it becomes
        /// 1. No shown code sets it anywhere else except through the property.
        /// </summary>
        private int intExisteCliente;

        public string ContratoMaster
        {
            get { return this.strContratoMaster; }
            set { this.strContratoMaster = value; }
        }

        public string ResponsableNombre
        {
            get { return this.strResponsableNombre; }
            set { this.strResponsableNombre = value; }
        }

        public double ResponsableDocumento
        {
            get { return this.dblResponsableDocumento; }
            set { this.dblResponsableDocumento = value; }
        }

        public string ResponsableDireccion
        {
            get { return this.strResponsableDireccion; }
            set { this.strResponsableDireccion = value; }
        }

        public string ResponsableTelefono
        {
            get { return this.strResponsableTelefono; }
            set { this.strResponsableTelefono = value; }
        }
        public Boolean Estado
        {
            get { return this.blnEstado; }
            set { this.blnEstado = value; }
        }
        public Boolean DefineObjetoContrato
        {
            get { return this.blnDefineObjetocontrato; }
            set { this.blnDefineObjetocontrato = value; }
        }
        public string ObjetoContrato
        {
            get { return this.strObjetocontrato; }
            set { this.strObjetocontrato = value; }
        }
        public string ContratoHijo
        {
            get { return this.strContratoHijo; }
            set { this.strContratoHijo = value;}
        }

        public int ExisteCliente
        {
            get { return this.intExisteCliente; }
            set { this.intExisteCliente=value;}
        }
        /// <summary>
        /// Inserts the client through set_Insertar_TRP_CLIENTE and returns ExecuteNonQuery's
        /// affected-row count. A failure whose message contains "UNIQUE KEY" is rolled back and
        /// turned into the return value 3, and any other exception propagates after the rollback
        /// and close.
        /// </summary>
        public int Adicionar()
        {
            BDAcceso ObjBd = new BDAcceso();
            SqlConnection spConexionBD = ObjBd.GetConnectionPVentas();
            SqlCommand spComando = new SqlCommand("set_Insertar_TRP_CLIENTE", spConexionBD);
            SqlTransaction trans = null;

            try
            {
                spComando.CommandType = CommandType.StoredProcedure;
                // ID differs from every other parameter only in the final argument passed to
                // getSqlParameter, and it gets an empty value.
                spComando.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, string.Empty, true));
                // Numeric and boolean values all travel as strings built with ToString, so
                // getSqlParameter must turn them back into the declared SqlDbType.
                spComando.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", SqlDbType.Int, 0, TipoIdentificacion1.ToString(), false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, Documento.ToString(), false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("APELLIDOS", SqlDbType.VarChar, 200, Apellidos, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("NOMBRES", SqlDbType.VarChar, 200, Nombres, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("CONTRATOMASTER", SqlDbType.VarChar, 4, strContratoMaster, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("RESPONSABLENOMBRE", SqlDbType.VarChar, 200, strResponsableNombre, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("RESPONSABLEDOCUMENTO", SqlDbType.Decimal, 0, dblResponsableDocumento.ToString(), false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("RESPONSABLETELEFONO", SqlDbType.VarChar, 30, strResponsableTelefono, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Bit, 1, blnEstado.ToString(), false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("INDPERSONANATURAL", SqlDbType.Bit, 1, PersonaNatural.ToString(), false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("COMPANIA", SqlDbType.VarChar, 400,Compania , false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", SqlDbType.VarChar, 256, Direccion, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("CONTRATOHIJO", SqlDbType.VarChar, 4, strContratoHijo, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", SqlDbType.VarChar, 256, Telefono1, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO2", SqlDbType.VarChar, 256, Telefono2, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", SqlDbType.VarChar, 256, Celular, false));
                
                // The two contract-object parameters are added only when the flag is true. When it
                // is false the procedure receives neither of them and uses whatever it does for
                // missing parameters.
                if (blnDefineObjetocontrato)
                {
                    spComando.Parameters.Add(BDAcceso.getSqlParameter("INDOBJETOCONTRATO", SqlDbType.Bit, 1, blnDefineObjetocontrato.ToString(), false));
                    spComando.Parameters.Add(BDAcceso.getSqlParameter("OBJETOCONTRATO", SqlDbType.VarChar, 2000, strObjetocontrato, false));
                }
                // The connection is opened only after every parameter is built, so a failure while
                // building leaves trans null and the catch skips the rollback.
                spConexionBD.Open();
                trans = spConexionBD.BeginTransaction();
                // SqlCommand refuses to run on a connection with a pending local transaction
                // unless the command is enlisted in it, so this assignment must come after
                // BeginTransaction and before ExecuteNonQuery.
                spComando.Transaction = trans;
                // With a single procedure call, the transaction only bounds this one statement.
                // Commit is reached only when the call succeeds.
                int intResultado = spComando.ExecuteNonQuery();
                trans.Commit();
                spConexionBD.Close();
                return intResultado;
            }
            catch (Exception p_Excep)
            {
                // trans is still null when Open or BeginTransaction fails, so the rollback is
                // guarded to avoid replacing the original error with a null reference.
                if (trans != null)
                    trans.Rollback();
                spConexionBD.Close();
                // The duplicate case is detected only by text in the exception message. Every
                // other error is rethrown with throw to keep its original stack trace.
                if (p_Excep.Message.Contains("UNIQUE KEY"))
                    return 3;
                else
                    throw;
            }
        }

        /// <summary>
        /// Updates the row identified by intId through set_Actualizar_TRP_CLIENTE, with the same
        /// transaction, close and unique-key handling as Adicionar, including the return value 3.
        /// </summary>
        public int Actualizar(int intId)
        {
            BDAcceso ObjBd = new BDAcceso();
            SqlConnection spConexionBD = ObjBd.GetConnectionPVentas();
            SqlCommand spComando = new SqlCommand("set_Actualizar_TRP_CLIENTE", spConexionBD);
            SqlTransaction trans = null;

            try
            {
                spComando.CommandType = CommandType.StoredProcedure;
                // Unlike Adicionar, ID carries the caller's key as an ordinary value with the last
                // flag false.
                spComando.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intId.ToString(), false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", SqlDbType.Int, 0, TipoIdentificacion1.ToString(), false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, Documento.ToString(), false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("APELLIDOS", SqlDbType.VarChar, 200, Apellidos, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("NOMBRES", SqlDbType.VarChar, 200, Nombres, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("CONTRATOMASTER", SqlDbType.VarChar, 4, strContratoMaster, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("RESPONSABLENOMBRE", SqlDbType.VarChar, 200, strResponsableNombre, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("RESPONSABLEDOCUMENTO", SqlDbType.Decimal, 0, dblResponsableDocumento.ToString(), false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("RESPONSABLETELEFONO", SqlDbType.VarChar, 30, strResponsableTelefono, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Bit, 1, blnEstado.ToString(), false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("INDPERSONANATURAL", SqlDbType.Bit, 1, PersonaNatural.ToString(), false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("COMPANIA", SqlDbType.VarChar, 400,Compania , false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", SqlDbType.VarChar, 256, Direccion, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("CONTRATOHIJO", SqlDbType.VarChar, 4, strContratoHijo, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", SqlDbType.VarChar, 256, Telefono1, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO2", SqlDbType.VarChar, 256, Telefono2, false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", SqlDbType.VarChar, 256, Celular, false));
                // Both contract-object parameters are sent on every update. When the flag is
                // false, the stored text, possibly null, is still passed along.
                spComando.Parameters.Add(BDAcceso.getSqlParameter("INDOBJETOCONTRATO", SqlDbType.Bit, 1, blnDefineObjetocontrato.ToString(), false));
                spComando.Parameters.Add(BDAcceso.getSqlParameter("OBJETOCONTRATO", SqlDbType.VarChar, 2000, strObjetocontrato, false));

                spConexionBD.Open();
                trans = spConexionBD.BeginTransaction();
                spComando.Transaction = trans;
                int intResultado = spComando.ExecuteNonQuery();
                trans.Commit();
                spConexionBD.Close();
                return intResultado;
            }
            catch (Exception p_Excep)
            {
                if (trans != null)
                    trans.Rollback();
                spConexionBD.Close();
                if (p_Excep.Message.Contains("UNIQUE KEY"))
                    return 3;
                else
                    throw;
            }
        }

        /// <summary>
        /// Returns the rows of get_Lista_TRP_CLIENTE in a table named Lista_TRP_CLIENTE. Each
        /// filter is sent only when it is meaningful, so calling it with (0, 0, "") sends no
        /// parameters.
        /// </summary>
        public static DataSet getListaCliente(int intId, double dblDocumento, string strNombre)
        {
            try
            {
                BDAcceso ObjBd = new BDAcceso();
                SqlConnection spConexionBD = ObjBd.GetConnectionPVentas();
                SqlCommand spComando = new SqlCommand("get_Lista_TRP_CLIENTE", spConexionBD);
                spComando.CommandType = CommandType.StoredProcedure;
                // Zero or negative IDs and documents count as "no filter" rather than as values to
                // match.
                if (intId > 0)
                {
                    spComando.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intId.ToString(), false));
                }
                if (dblDocumento > 0)
                {
                    spComando.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, dblDocumento.ToString(), false));
                }
                // Only the exact empty string skips the name filter. A null name is not equal to
                // string.Empty, so it is still added as a parameter.
                if (strNombre != string.Empty)
                {
                    spComando.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", SqlDbType.VarChar, 400, strNombre, false));
                }
                // The connection is never opened here. SqlDataAdapter.Fill opens a closed
                // connection itself and closes it again when it finishes.
                SqlDataAdapter adaptador = new SqlDataAdapter(spComando);
                DataSet dsSet = new DataSet();
                adaptador.Fill(dsSet, "Lista_TRP_CLIENTE");
                return dsSet;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Leaves every field at its default, which Adicionar then sends as is, for example
        /// ExisteCliente 0 and Estado false.
        /// </summary>
        public Cliente()
        { 

        }
        /// <summary>
        /// Loads a client through get_TRP_TERCERO, passing ID_TIPOTERCERO as the fixed text "1". If
        /// no row comes back, the object keeps its default values and no error is raised.
        /// </summary>
        public Cliente(int IdTercero)
        {
            try
            {
                BDAcceso ObjBd = new BDAcceso();
                SqlConnection spConexionBD = ObjBd.GetConnectionPVentas();
                SqlCommand spComando = new SqlCommand("get_TRP_TERCERO", spConexionBD);
                try
                {
                    
                    spComando.CommandType = CommandType.StoredProcedure;
                    spComando.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOTERCERO", SqlDbType.SmallInt, 0, "1", false));
                    // With an ID of zero or less, only the tercero-type filter is sent, and the
                    // first row returned, whichever it is, gets loaded below.
                    if (IdTercero > 0)
                    {
                        spComando.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, IdTercero.ToString(), false));
                    }
                }
                catch (Exception)
                {
                    throw;
                }

                SqlDataAdapter adaptador = new SqlDataAdapter(spComando);
                DataSet dsSet = new DataSet();
                adaptador.Fill(dsSet, "get_TRP_TERCERO");
                // Only the first row of the first table is read. Any further rows are ignored.
                if (dsSet.Tables.Count > 0 && dsSet.Tables[0].Rows.Count > 0)
                {
                    // Id is taken from the argument, not from the row, so a call with 0 leaves Id
                    // at 0 even when a row is loaded.
                    Id = IdTercero;
                    // Converting through ToString relies on the current culture parsing the
                    // database's decimal text, for example "80012345" becomes 80012345.0.
                    Documento = Convert.ToDouble(dsSet.Tables[0].Rows[0]["DOCUMENTO"].ToString());
                    Apellidos = dsSet.Tables[0].Rows[0]["APELLIDOS"].ToString();
                    Nombres = dsSet.Tables[0].Rows[0]["NOMBRES"].ToString();
                    strContratoMaster = dsSet.Tables[0].Rows[0]["CONTRATOMASTER"].ToString();
                    strResponsableNombre = dsSet.Tables[0].Rows[0]["RESPONSABLENOMBRE"].ToString();
                    dblResponsableDocumento = Convert.ToDouble(dsSet.Tables[0].Rows[0]["RESPONSABLEDOCUMENTO"].ToString());
                    Direccion = dsSet.Tables[0].Rows[0]["DIRECCION"].ToString();
                    strResponsableTelefono = dsSet.Tables[0].Rows[0]["RESPONSABLETELEFONO"].ToString();
                    TipoIdentificacion1 = Convert.ToInt32(dsSet.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString());
                    // A database NULL arrives as DBNull, which is not null but whose ToString is
                    // empty, so this test skips null values and Estado keeps its previous value.
                    if (dsSet.Tables[0].Rows[0]["ESTADOCLIENTE"] != null && dsSet.Tables[0].Rows[0]["ESTADOCLIENTE"].ToString() != string.Empty)
                    {
                        Estado = Convert.ToBoolean(Convert.ToInt32(dsSet.Tables[0].Rows[0]["ESTADOCLIENTE"]));
                    }
                    // INDOBJETOCONTRATO and INDPERSONANATURAL are converted without an emptiness
                    // check, so these columns must hold a numeric value or Convert.ToInt32 throws.
                    // Any non-zero value becomes true.
                    blnDefineObjetocontrato = Convert.ToBoolean(Convert.ToInt32(dsSet.Tables[0].Rows[0]["INDOBJETOCONTRATO"]));
                    // Row values are DBNull rather than null, so this test always passes. A NULL
                    // column therefore produces an empty string.
                    if (dsSet.Tables[0].Rows[0]["OBJETOCONTRATO"] != null)
                    {
                        strObjetocontrato = dsSet.Tables[0].Rows[0]["OBJETOCONTRATO"].ToString();
                    }
                    PersonaNatural = Convert.ToBoolean(Convert.ToInt32(dsSet.Tables[0].Rows[0]["INDPERSONANATURAL"]));
                    Compania = dsSet.Tables[0].Rows[0]["COMPANIA"].ToString();
                    strContratoHijo = dsSet.Tables[0].Rows[0]["CONTRATOHIJO"].ToString();
                    // The phone fields keep whatever Tercero set unless the column holds non-empty
                    // text.
                    if (dsSet.Tables[0].Rows[0]["TELEFONO1"] != null && dsSet.Tables[0].Rows[0]["TELEFONO1"].ToString() != string.Empty)
                    {
                        Telefono1 = dsSet.Tables[0].Rows[0]["TELEFONO1"].ToString();
                    }
                    if (dsSet.Tables[0].Rows[0]["TELEFONO2"] != null && dsSet.Tables[0].Rows[0]["TELEFONO2"].ToString() != string.Empty)
                    {
                        Telefono2 = dsSet.Tables[0].Rows[0]["TELEFONO2"].ToString();
                    }
                    if (dsSet.Tables[0].Rows[0]["CELULAR"] != null && dsSet.Tables[0].Rows[0]["CELULAR"].ToString() != string.Empty)
                    {
                        Celular = dsSet.Tables[0].Rows[0]["CELULAR"].ToString();
                    }
                }
            }
            catch (Exception p_Excep)
            {
                // Wrapping in a new Exception keeps only the message, so callers lose the
                // SqlException type and the original stack trace.
                throw new Exception(p_Excep.Message);
            }
        }

        /// <summary>
        /// Loads the first client that get_Lista_TRP_CLIENTE returns for the given document, and
        /// sets ExisteCliente to 1 only when a row is found.
        /// </summary>
        public Cliente(decimal dDocumento)
        {
            try
            {
                BDAcceso ObjBd = new BDAcceso();
                SqlConnection spConexionBD = ObjBd.GetConnectionPVentas();
                SqlCommand spComando = new SqlCommand("get_Lista_TRP_CLIENTE", spConexionBD);
                try
                {
                    spComando.CommandType = CommandType.StoredProcedure;
                    // A document of zero or less sends no filter, so the unfiltered list's first
                    // row is loaded and ExisteCliente still becomes 1 if the list is not empty.
                    if (dDocumento > 0)
                    {
                        spComando.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, dDocumento.ToString(), false));
                    }
                }
                catch (Exception)
                {
                    throw;
                }

                SqlDataAdapter adaptador = new SqlDataAdapter(spComando);
                DataSet dsSet = new DataSet();
                // The table name passed to Fill only labels the result inside the DataSet, and
                // everything below reads it by position through Tables[0].
                adaptador.Fill(dsSet, "get_TRP_TERCERO");
                if (dsSet.Tables.Count > 0 && dsSet.Tables[0].Rows.Count > 0)
                {
                    // Unlike the ID constructor, Id comes from the row's ID column, so the object
                    // ends up with the stored key.
                    Id =Convert.ToInt32(dsSet.Tables[0].Rows[0]["ID"].ToString());
                    Documento = Convert.ToDouble(dsSet.Tables[0].Rows[0]["DOCUMENTO"].ToString());
                    Apellidos = dsSet.Tables[0].Rows[0]["APELLIDOS"].ToString();
                    Nombres = dsSet.Tables[0].Rows[0]["NOMBRES"].ToString();
                    strContratoMaster = dsSet.Tables[0].Rows[0]["CONTRATOMASTER"].ToString();
                    strResponsableNombre = dsSet.Tables[0].Rows[0]["RESPONSABLENOMBRE"].ToString();
                    dblResponsableDocumento = Convert.ToDouble(dsSet.Tables[0].Rows[0]["RESPONSABLEDOCUMENTO"].ToString());
                    Direccion = dsSet.Tables[0].Rows[0]["DIRECCION"].ToString();
                    strResponsableTelefono = dsSet.Tables[0].Rows[0]["RESPONSABLETELEFONO"].ToString();
                    TipoIdentificacion1 = Convert.ToInt32(dsSet.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString());
                    // The mapping from here down matches the ID constructor, so the same column
                    // shapes and DBNull behaviour apply.
                    if (dsSet.Tables[0].Rows[0]["ESTADOCLIENTE"] != null && dsSet.Tables[0].Rows[0]["ESTADOCLIENTE"].ToString() != string.Empty)
                    {
                        Estado = Convert.ToBoolean(Convert.ToInt32(dsSet.Tables[0].Rows[0]["ESTADOCLIENTE"]));
                    }
                    blnDefineObjetocontrato = Convert.ToBoolean(Convert.ToInt32(dsSet.Tables[0].Rows[0]["INDOBJETOCONTRATO"]));
                    if (dsSet.Tables[0].Rows[0]["OBJETOCONTRATO"] != null)
                    {
                        strObjetocontrato = dsSet.Tables[0].Rows[0]["OBJETOCONTRATO"].ToString();
                    }
                    PersonaNatural = Convert.ToBoolean(Convert.ToInt32(dsSet.Tables[0].Rows[0]["INDPERSONANATURAL"]));
                    Compania = dsSet.Tables[0].Rows[0]["COMPANIA"].ToString();
                    strContratoHijo = dsSet.Tables[0].Rows[0]["CONTRATOHIJO"].ToString();
                    if (dsSet.Tables[0].Rows[0]["TELEFONO1"] != null && dsSet.Tables[0].Rows[0]["TELEFONO1"].ToString() != string.Empty)
                    {
                        Telefono1 = dsSet.Tables[0].Rows[0]["TELEFONO1"].ToString();
                    }
                    if (dsSet.Tables[0].Rows[0]["TELEFONO2"] != null && dsSet.Tables[0].Rows[0]["TELEFONO2"].ToString() != string.Empty)
                    {
                        Telefono2 = dsSet.Tables[0].Rows[0]["TELEFONO2"].ToString();
                    }
                    if (dsSet.Tables[0].Rows[0]["CELULAR"] != null && dsSet.Tables[0].Rows[0]["CELULAR"].ToString() != string.Empty)
                    {
                        Celular = dsSet.Tables[0].Rows[0]["CELULAR"].ToString();
                    }
                    // Set last, so it becomes 1 only when every conversion above succeeded. A
                    // throw leaves no object for the caller.
                    intExisteCliente = 1;
                }
            }
            catch (Exception)
            {
                // Rethrown unchanged, unlike the ID constructor, which wraps the error in a new
                // Exception.
                throw;
            }
        }
    }
}
