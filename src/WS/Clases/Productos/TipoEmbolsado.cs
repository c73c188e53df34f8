/*
 * Stores one bagging type (name, origin and destination country codes, active flag) together with
 * a table of its shipping-type detail rows, and reads and writes both through stored procedures.
 * Instance writes go through the `cCurrentConnection`/`cCurrentTransaction` fields.
 * `InsertarTipoEmbolsado` and `ActualizarTipoEmbolsado` write the header and then call
 * `InsertarListaTipoEmbolsadoDet`, which calls `InsertarTipoEmbolsadoDet` once per row. Each
 * nested call passes the same two fields to `GetTransaction`, so it receives whatever the outer
 * call stored there. The static methods open their own connection from `GetConnectionPVentas` for
 * one query or delete and close it afterwards.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Productos
{
    public class TipoEmbolsado
    {
        #region "Variables"
        private int intCodigo_l = new int();
        private string strNombre_l = "";
        private string strPaisOrigen_l = "";
        private string strPaisDestino_l = "";
        /// <summary>
        /// New instances are active unless the caller sets `Activo` to false before inserting.
        /// </summary>
        private bool bolActivo_l = true;

        #endregion

        #region "Propiedades"

        public int Codigo
        {
            get { return intCodigo_l; }
            set { intCodigo_l = value; }
        }

        public string Nombre
        {
            get { return strNombre_l; }
            set { strNombre_l = value; }
        }

        public string PaisOrigen
        {
            get { return strPaisOrigen_l; }
            set { strPaisOrigen_l = value; }
        }

        public string PaisDestino
        {
            get { return strPaisDestino_l; }
            set { strPaisDestino_l = value; }
        }

        public bool Activo
        {
            get { return bolActivo_l; }
            set { bolActivo_l = value; }
        }


        /// <summary>
        /// Detail rows for this bagging type. The insert and update paths insert every row in this
        /// table, so it must hold the complete set of shipping types wanted.
        /// </summary>
        DataTable datEnvio_l;
        public DataTable DetalleEnvios
        {
            set { datEnvio_l = value; }
            get { return datEnvio_l; }
        }

        #endregion

        //Para transaccion
        private SqlConnection cCurrentConnection; // Referencia a la conexión actual utilizada
        /// <summary>
        /// Filled by `GetTransaction` through `ref` in every instance write method. Nested calls
        /// made while an outer write is running receive the values the outer call left here.
        /// </summary>
        private SqlTransaction cCurrentTransaction; // Referencia a al transacción actual.

        #region "Constructores"

        /// <summary>
        /// Builds an empty detail table whose columns match what the detail-insert loop reads and
        /// writes: `CODTIPENV` is read per row, and `CODTIPEMBDET` receives the generated code.
        /// </summary>
        public TipoEmbolsado()
        {
            datEnvio_l = new DataTable("TIPEMBDET");
            datEnvio_l.Columns.Add("CODTIPEMBDET", typeof(int));
            datEnvio_l.Columns.Add("CODTIPENV", typeof(int));
            datEnvio_l.Columns.Add("NOMTIPENV", typeof(string));
        }


        /// <summary>
        /// Loads one bagging type by code and its detail rows in one go. No transaction is
        /// involved, and the adapter opens and closes the connection around `Fill` by itself.
        /// </summary>
        public TipoEmbolsado(int intCodigo_p)
        {
            BDAcceso oBDAcceso = new BDAcceso();
            SqlConnection sqlConexion;
            sqlConexion = oBDAcceso.GetConnectionPVentas();

            SqlCommand cmdEmpresa = new SqlCommand("PRD_GETTIPOEMBOLSADO", sqlConexion);
            cmdEmpresa.CommandType = CommandType.StoredProcedure;

            SqlParameter prmEmpresa = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
            prmEmpresa.Value = intCodigo_p;
            cmdEmpresa.Parameters.Add(prmEmpresa);


            SqlDataAdapter daEmpresa = new SqlDataAdapter(cmdEmpresa);
            DataSet dsEmpresa = new DataSet();

            // The result set lands in a table named PRD_TIPOEMBOLSADO, which the lookups below use
            // by name. The emptiness check uses index 0, which is the same table here because it
            // is the only one filled.
            daEmpresa.Fill(dsEmpresa, "PRD_TIPOEMBOLSADO");

            //verificamos si no existe el tipo de embolsado
            if (dsEmpresa.Tables[0].Rows.Count == 0)
            {
                // An unknown code fails construction, so a caller never gets a half-filled object.
                throw new ApplicationException("No se encontro Tipo de Consolidado");
            }
            else
            {
                //si existe le asignamos los datos a las variables
                this.intCodigo_l = (int)dsEmpresa.Tables["PRD_TIPOEMBOLSADO"].Rows[0]["CODTIPEMB"];
                // These are direct casts, so a NULL column (DBNull) makes the constructor throw
                // `InvalidCastException` rather than leave an empty string.
                this.strNombre_l = (string)dsEmpresa.Tables["PRD_TIPOEMBOLSADO"].Rows[0]["NOMTIPEMB"];
                this.strPaisOrigen_l = (string)dsEmpresa.Tables["PRD_TIPOEMBOLSADO"].Rows[0]["CODPAIORI"];
                this.strPaisDestino_l = (string)dsEmpresa.Tables["PRD_TIPOEMBOLSADO"].Rows[0]["CODPAIDES"];
                this.bolActivo_l = (bool)dsEmpresa.Tables["PRD_TIPOEMBOLSADO"].Rows[0]["ACTTIPEMB"];
                // Replaces the table built by the parameterless constructor's layout with the
                // table the detail query returns. Its columns are whatever that procedure selects.
                this.datEnvio_l = TraerTipoEnvioPorTipoEmbolsado(intCodigo_p);

            }
        }


        #endregion

        #region "Metodos publicos"

        /// <summary>
        /// Inserts the header, takes the generated code, then inserts all detail rows, inside one
        /// transaction obtained through `GetTransaction`. On any exception the transaction is
        /// rolled back with the same `isNew` flag and the error is rethrown. The `finally` block
        /// always calls `CloseTransaction`.
        /// </summary>
        public void InsertarTipoEmbolsado()
        {
            BDAcceso oBDAcceso = null;
            SqlConnection sqlCnn = null;
            SqlTransaction sqlTx = null;
            bool isNew = false; // Indica si la conexion y transaccion fueron creadas durante este metodo.

            try
            {
                // Created inside the `try`, so `catch` and `finally` use it. The `true` argument
                // passed to `GetTransaction` differs from the `false` used by the single-row
                // detail methods.
                oBDAcceso = new BDAcceso();
                //Obtenemos la conexión utilizada por el componente de acceso a datos para realizar la operación.
                oBDAcceso.GetTransaction(ref cCurrentConnection, ref cCurrentTransaction, true, ref isNew);
                sqlCnn = cCurrentConnection;
                sqlTx = cCurrentTransaction;

                SqlCommand cmdEmpresa = new SqlCommand("PRD_INSERTARTIPOEMBOLSADO", sqlCnn);
                cmdEmpresa.CommandType = CommandType.StoredProcedure;
                // Commands run on a connection that has a pending transaction must have it
                // assigned, so it is attached whenever one was returned.
                if (sqlTx != null) cmdEmpresa.Transaction = sqlTx;

                SqlParameter prmEmpresa = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
                // The procedure produces the new code through this output parameter. No input
                // value is sent.
                prmEmpresa.Direction = ParameterDirection.Output;
                cmdEmpresa.Parameters.Add(prmEmpresa);

                SqlParameter prmNombreEmpresa = new SqlParameter("@NOMTIPEMB", SqlDbType.VarChar, 50);
                prmNombreEmpresa.Value = strNombre_l;
                cmdEmpresa.Parameters.Add(prmNombreEmpresa);

                SqlParameter prmPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
                prmPaisOrigen.Value = strPaisOrigen_l;
                cmdEmpresa.Parameters.Add(prmPaisOrigen);

                SqlParameter prmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                prmPaisDestino.Value = strPaisDestino_l;
                cmdEmpresa.Parameters.Add(prmPaisDestino);

                SqlParameter prmActivo = new SqlParameter("@ACTTIPEMB", SqlDbType.Bit);
                prmActivo.Value = bolActivo_l;
                cmdEmpresa.Parameters.Add(prmActivo);

                cmdEmpresa.ExecuteNonQuery();

                // Must happen before the detail insert, because `InsertarTipoEmbolsadoDet` sends
                // `intCodigo_l` as the parent code. If the procedure left the output as NULL, this
                // cast would throw and trigger the rollback.
                this.intCodigo_l = (int)prmEmpresa.Value;


                // Runs on the connection and transaction held in the fields, so the detail rows
                // are part of the same `GetTransaction` sequence as the header.
                InsertarListaTipoEmbolsadoDet(this.datEnvio_l);


                // Reached only after the header and every detail row succeed.
                oBDAcceso.CommitTransaction(sqlTx, isNew);

            }
            catch (Exception)
            {
                // The same `isNew` flag obtained above is passed to rollback, commit and close
                // alike.
                oBDAcceso.RollBackTransaction(sqlTx, isNew);
                throw;
            }
            finally
            {
                // Runs on success and failure, after the commit or rollback.
                oBDAcceso.CloseTransaction(cCurrentConnection, cCurrentTransaction, isNew);
            }
        }


        /// <summary>
        /// Deletes by code on a separately opened connection, without a transaction and without
        /// touching any instance fields. `Close` is the last statement after the command runs.
        /// </summary>
        public static void EliminarTipoEmbolsado(int intCodigo_p)
        {
            BDAcceso oBDAcceso = new BDAcceso();
            SqlConnection sqlConexion;

            sqlConexion = oBDAcceso.GetConnectionPVentas();

            SqlCommand cmdEliminar = new SqlCommand("PRD_ELIMINARTIPOEMBOLSADO", sqlConexion);
            cmdEliminar.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCodigo = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
            prmCodigo.Value = intCodigo_p;
            cmdEliminar.Parameters.Add(prmCodigo);

            sqlConexion.Open();
            cmdEliminar.ExecuteNonQuery();

            sqlConexion.Close();
        }


        /// <summary>
        /// Updates the header by its current code, then deletes every detail row of that code and
        /// reinserts the rows in `DetalleEnvios`. Each reinserted row gets a newly generated
        /// `CODTIPEMBDET`. All of this shares one `GetTransaction` call, followed by commit or
        /// rollback and close.
        /// </summary>
        public void ActualizarTipoEmbolsado()
        {
            BDAcceso oBDAcceso = null;
            SqlConnection sqlCnn = null;
            SqlTransaction sqlTx = null;
            bool isNew = false; // Indica si la conexion y transaccion fueron creadas durante este metodo.
            try
            {
                oBDAcceso = new BDAcceso();
                //Obtenemos la conexión utilizada por el componente de acceso a datos para realizar la operación.
                oBDAcceso.GetTransaction(ref cCurrentConnection, ref cCurrentTransaction, true, ref isNew);
                sqlCnn = cCurrentConnection;
                sqlTx = cCurrentTransaction;

                SqlCommand cmdEmpresa = new SqlCommand("PRD_ACTUALIZARTIPOEMBOLSADO", sqlCnn);
                cmdEmpresa.CommandType = CommandType.StoredProcedure;
                if (sqlTx != null) cmdEmpresa.Transaction = sqlTx;

                SqlParameter prmEmpresa = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
                prmEmpresa.Value = this.intCodigo_l;
                cmdEmpresa.Parameters.Add(prmEmpresa);

                SqlParameter prmNombreEmpresa = new SqlParameter("@NOMTIPEMB", SqlDbType.VarChar, 50);
                prmNombreEmpresa.Value = this.strNombre_l;
                cmdEmpresa.Parameters.Add(prmNombreEmpresa);

                SqlParameter prmPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
                prmPaisOrigen.Value = this.strPaisOrigen_l;
                cmdEmpresa.Parameters.Add(prmPaisOrigen);

                SqlParameter prmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                prmPaisDestino.Value = this.strPaisDestino_l;
                cmdEmpresa.Parameters.Add(prmPaisDestino);

                SqlParameter prmActivo = new SqlParameter("@ACTTIPEMB", SqlDbType.Bit);
                prmActivo.Value = this.bolActivo_l;
                cmdEmpresa.Parameters.Add(prmActivo);

                cmdEmpresa.ExecuteNonQuery();


                // Delete first, insert second: reversing them would remove the rows just inserted.
                // Rows dropped from `DetalleEnvios` disappear from the database after this pair
                // runs.
                EliminarTipoEmbolsadoDetPorTipoEmbolsado();
                InsertarListaTipoEmbolsadoDet(this.datEnvio_l);


                oBDAcceso.CommitTransaction(sqlTx, isNew);
            }
            catch (Exception)
            {
                oBDAcceso.RollBackTransaction(sqlTx, isNew);
                throw;
            }
            finally
            {
                oBDAcceso.CloseTransaction(cCurrentConnection, cCurrentTransaction, isNew);
            }
        }


        /// <summary>
        /// Lists bagging types for an origin/destination pair of country codes, sent as VarChar(3).
        /// The connection is opened explicitly and closed after `Fill`.
        /// </summary>
        public static DataTable TraerTipoEmbolsadoPorRuta(string pOrigen, string pDestino)
        {
            BDAcceso oBDAcceso = new BDAcceso();
            SqlConnection sqlConexion;
            sqlConexion = oBDAcceso.GetConnectionPVentas();
            sqlConexion.Open();

            //obtenemos las filas
            SqlCommand cmdEmpresa = new SqlCommand("PRD_GETTIPOEMBOLSADOBYRUTA", sqlConexion);
            cmdEmpresa.CommandType = CommandType.StoredProcedure;

            SqlParameter prmOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            prmOrigen.Value = pOrigen;
            cmdEmpresa.Parameters.Add(prmOrigen);

            SqlParameter prmDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmDestino.Value = pDestino;
            cmdEmpresa.Parameters.Add(prmDestino);


            SqlDataAdapter daEmpresa = new SqlDataAdapter(cmdEmpresa);
            DataSet dsEmpresa = new DataSet();

            // The table name given to `Fill` is the key used to return it below. With no matching
            // rows, an empty table is still returned.
            daEmpresa.Fill(dsEmpresa, "TIPEMB");

            sqlConexion.Close();
            //Retornamos la tabla de los Tipo de Embolsado
            return dsEmpresa.Tables["TIPEMB"];
        }


        //Traer Tipo de Envio Por Tipo de Embolsado
        public static DataTable TraerTipoEnvioPorTipoEmbolsado(int intCodigo_p)
        {
            // Returns the detail rows of one bagging type under the table name TIPEMBDET. The
            // code-based constructor uses this to fill `DetalleEnvios`.
            BDAcceso oBDAcceso = new BDAcceso();
            SqlConnection sqlConexion;
            sqlConexion = oBDAcceso.GetConnectionPVentas();
            sqlConexion.Open();

            //obtenemos las filas
            SqlCommand cmdEmpresa = new SqlCommand("PRD_GETTIPOENVIOBYTIPOEMBOLSADO", sqlConexion);
            cmdEmpresa.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCodigo = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
            prmCodigo.Value = intCodigo_p;
            cmdEmpresa.Parameters.Add(prmCodigo);


            SqlDataAdapter daEmpresa = new SqlDataAdapter(cmdEmpresa);
            DataSet dsEmpresa = new DataSet();

            daEmpresa.Fill(dsEmpresa, "TIPEMBDET");

            sqlConexion.Close();
            //Retornamos la tabla de los Tipo de Envio
            return dsEmpresa.Tables["TIPEMBDET"];
        }

        /// <summary>
        /// Calls the procedure with the bagging type code plus both country codes and returns its
        /// first result set as TIPEMBDET. The procedure decides which shipping types come back.
        /// </summary>
        public static DataTable TraerTipoEnvioEXTipoEmbolsado(int intCodigo_p, string pOrigen, string pDestino)
        {
            BDAcceso oBDAcceso = new BDAcceso();
            SqlConnection sqlConexion;
            sqlConexion = oBDAcceso.GetConnectionPVentas();
            sqlConexion.Open();

            //obtenemos las filas
            SqlCommand cmdEmpresa = new SqlCommand("PRD_GETTIPOENVIOEXTIPOEMBOLSADO", sqlConexion);
            cmdEmpresa.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCodigo = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
            prmCodigo.Value = intCodigo_p;
            cmdEmpresa.Parameters.Add(prmCodigo);

            SqlParameter prmOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            prmOrigen.Value = pOrigen;
            cmdEmpresa.Parameters.Add(prmOrigen);

            SqlParameter prmDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmDestino.Value = pDestino;
            cmdEmpresa.Parameters.Add(prmDestino);

            SqlDataAdapter daEmpresa = new SqlDataAdapter(cmdEmpresa);
            DataSet dsEmpresa = new DataSet();

            daEmpresa.Fill(dsEmpresa, "TIPEMBDET");

            sqlConexion.Close();
            //Retornamos la tabla de los Tipo de Envio
            return dsEmpresa.Tables["TIPEMBDET"];
        }




        //Insertar Tipo de Embolsado Detalle
        public int  InsertarTipoEmbolsadoDet(DataRow pTIPEMBDET)
        {
            // Inserts a single detail row for the current code and returns the generated detail
            // code. This method has no commit or rollback of its own, only the close in `finally`
            // with its own `isNew` flag.
            BDAcceso oBDAcceso = null;
            SqlConnection sqlCnn = null;
            SqlTransaction sqlTx = null;
            bool isNew = false; // Indica si la conexion y transaccion fueron creadas durante este metodo.

            try
            {
                oBDAcceso = new BDAcceso();
                //Obtenemos la conexión utilizada por el componente de acceso a datos para realizar la operación.
                oBDAcceso.GetTransaction(ref cCurrentConnection, ref cCurrentTransaction, false, ref isNew);

                sqlCnn = cCurrentConnection;
                sqlTx = cCurrentTransaction;

                // The `false` argument passed to `GetTransaction` above is the only difference
                // from the header and list methods in how the transaction is obtained.
                SqlCommand cmdEmpresa = new SqlCommand("PRD_INSERTARTIPOEMBOLSADODET", sqlCnn);
                cmdEmpresa.CommandType = CommandType.StoredProcedure;
                if (sqlTx != null) cmdEmpresa.Transaction = sqlTx;

                SqlParameter prmEmpresa = new SqlParameter("@CODTIPEMBDET", SqlDbType.Int);
                prmEmpresa.Direction = ParameterDirection.Output;
                cmdEmpresa.Parameters.Add(prmEmpresa);

                SqlParameter prmCodigo = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
                prmCodigo.Value = this.intCodigo_l;
                cmdEmpresa.Parameters.Add(prmCodigo);

                SqlParameter prmTipoEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
                // Only `CODTIPENV` is read from the row. The row must contain that column with a
                // non-null integer, or the cast throws before any SQL runs.
                prmTipoEnvio.Value = (int)pTIPEMBDET["CODTIPENV"];
                cmdEmpresa.Parameters.Add(prmTipoEnvio);

                cmdEmpresa.ExecuteNonQuery();

                // The return value comes from the output parameter filled by the procedure. The
                // `finally` block runs after this value is evaluated.
                return (int)prmEmpresa.Value;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                oBDAcceso.CloseTransaction(cCurrentConnection, cCurrentTransaction, isNew);
            }
        }




        //eliminar Tipo de Embolsado Detalle
        public void EliminarTipoEmbolsadoDetPorTipoEmbolsado()
        {
            // Removes every detail row belonging to `intCodigo_l`, so that field must already hold
            // the saved code. Only `ActualizarTipoEmbolsado` calls it here, immediately before
            // reinserting.
            BDAcceso oBDAcceso = null;
            SqlConnection sqlCnn = null;
            SqlTransaction sqlTx = null;
            bool isNew = false; // Indica si la conexion y transaccion fueron creadas durante este metodo.

            try
            {
                oBDAcceso = new BDAcceso();
                //Obtenemos la conexión utilizada por el componente de acceso a datos para realizar la operación.
                oBDAcceso.GetTransaction(ref cCurrentConnection, ref cCurrentTransaction, false, ref isNew);

                sqlCnn = cCurrentConnection;
                sqlTx = cCurrentTransaction;

                // The transaction is attached as in the other writes, so the delete takes part in
                // the caller's sequence.
                SqlCommand cmdEmpresa = new SqlCommand("PRD_ELIMINARTIPOEMBOLSADODETBYTIPOEMBOLSADO", sqlCnn);
                cmdEmpresa.CommandType = CommandType.StoredProcedure;
                if (sqlTx != null) cmdEmpresa.Transaction = sqlTx;

                SqlParameter prmCodigo = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
                prmCodigo.Value = this.intCodigo_l;
                cmdEmpresa.Parameters.Add(prmCodigo);


                cmdEmpresa.ExecuteNonQuery();

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                oBDAcceso.CloseTransaction(cCurrentConnection, cCurrentTransaction, isNew);
            }
        }

        //Recorremos la lista de Tipo de Embolsado Detalle
        public void InsertarListaTipoEmbolsadoDet(DataTable pTIPEMBDET)
        {
            // Inserts each row of the given table and writes the generated detail code back into
            // that same row. When the argument is `datEnvio_l`, the object's `DetalleEnvios`
            // reflects the stored codes afterwards. An empty table performs no inserts but still
            // reaches the commit.
            BDAcceso oBDAcceso = null;
            SqlTransaction sqlTx = null;
            bool isNew = false; // Indica si la conexion y transaccion fueron creadas durante este metodo.

            try
            {
                oBDAcceso = new BDAcceso();

                //Obtenemos la conexión utilizada por el componente de acceso a datos para realizar la operación.
                oBDAcceso.GetTransaction(ref cCurrentConnection, ref cCurrentTransaction, true, ref isNew);
                // `sqlCnn` is not used after this assignment. The row inserts obtain the
                // connection themselves from the same fields.
                SqlConnection sqlCnn = cCurrentConnection;
                sqlTx = cCurrentTransaction;

                int intCodigo;
                
                // Only values of existing rows are changed inside the loop, never the row
                // collection itself, so iterating `Rows` with `foreach` stays valid.
                foreach (DataRow drTIPEMBDET in pTIPEMBDET.Rows)
                {
                    intCodigo = InsertarTipoEmbolsadoDet(drTIPEMBDET);
                    // For example, if the procedure returns 42 for the first row, that row's
                    // `CODTIPEMBDET` becomes 42 before the next row is inserted.
                    drTIPEMBDET["CODTIPEMBDET"] = intCodigo;
                }


                //Finalizamos el proceso Transaccional
                oBDAcceso.CommitTransaction(sqlTx, isNew);
            }
            catch (Exception)
            {
                // A failure on any row reaches this rollback, and the exception is then rethrown
                // to the header method, which calls its own rollback with its own `isNew` flag.
                oBDAcceso.RollBackTransaction(sqlTx, isNew);
                throw;
            }
            finally
            {
                oBDAcceso.CloseTransaction(cCurrentConnection, cCurrentTransaction, isNew);
            }

        }

        #endregion
    }
}
