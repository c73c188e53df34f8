/*
 * Registers bag transfers between regionals and moves them through their states, using stored
 * procedures over the connection that BDAcceso.GetConnectionPVentas returns. A caller fills an
 * instance with the header data and the bag table built by the constructor, then calls Adicionar.
 * Adicionar writes the header and one detail row per bag in a single transaction, under a
 * consecutive the origin regional generates, and marks each bag state 7. The static
 * EnviarTransferencia, RecibirTransferencia and AnularTransferencia each open their own
 * transaction and pass it to the transactional overloads, so each state change commits or rolls
 * back as one unit. The remaining static methods are queries that fill DataSets, plus EnviarMail,
 * which downloads a web page as the body and sends it to the addresses a query returns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using BraneTro.Utilidades;
using System.Configuration;
using System.Net;
using System.Text;
using BraneTro.Clases.Administracion;

namespace BraneTro.Clases.Envios
{
    /// <summary>
    /// Only the constructor and Adicionar work on instance state. Every other member is static and
    /// takes the country, regional and consecutive of an existing transfer as arguments.
    /// </summary>
    public class TransferenciaBolsas
    {
        #region Atributos
        //RegionalOrigen                  
        private Regional objRegional_l;
        /// <summary>
        /// Has no setter. Adicionar assigns it from the generated consecutive, so it is null until
        /// Adicionar has run on this instance.
        /// </summary>
        private string strConsecutivoTransferencia_l;
        private string strGuiaTransporte_l;
        //RegionalDestino                  
        private string strRegionalDestino_l;
        //PaisDestino                  
        private Pais objPaisDestino_l;
        //EmpresaTransportadora
        private TransporteTerrestre objEmpresaTransportadora_l;
        private DateTime fecFechaTransporte_l;
        private Int32 intNumeroBolsas_l;
        private Double dblPesoSistema_l;
        /// <summary>
        /// Adicionar sends null or an empty string as DBNull. Any other text, whitespace included,
        /// is sent as it is.
        /// </summary>
        private String strObservaciones_l;
        private DateTime fecFechaRegistro_l;
        /// <summary>
        /// Adicionar does not read this field. A new transfer is always inserted with state code 0.
        /// </summary>
        private Int32 intEstado_l;
        /// <summary>
        /// The constructor replaces this empty table with one that carries the bag columns.
        /// </summary>
        private DataTable datBolsas_l = new DataTable("BOLSAS");
        #endregion

        #region propiedades

        //RegionalOrigen                  
        public Regional RegionalOrigen
        {
            get
            {
                return objRegional_l;
            }
            set
            {
                objRegional_l = value;
            }
        } //Fin RegionalOrigen                 

        /// <summary>
        /// Read-only. It holds the consecutive under which Adicionar inserted the header and the
        /// details.
        /// </summary>
        public string Consecutivo
        {
            get
            {
                return this.strConsecutivoTransferencia_l;
            }
        }

        public string GuiaTransporte
        {
            get
            {
                return strGuiaTransporte_l;
            }
            set
            {
                strGuiaTransporte_l = value;
            }
        }

        //RegionalDestino                  
        public string RegionalDestino
        {
            get
            {
                return strRegionalDestino_l;
            }
            set
            {
                strRegionalDestino_l = value;
            }
        } //Fin RegionalDestino                  

        //PaisDestino                  
        public Pais PaisDestino
        {
            get
            {
                return objPaisDestino_l;
            }
            set
            {
                objPaisDestino_l = value;
            }
        } //Fin PaisDestino 
        public TransporteTerrestre EmpresaTransportadora
        {
            get
            {
                return this.objEmpresaTransportadora_l;
            }
            set
            {
                this.objEmpresaTransportadora_l = value;
            }
        }

        public DateTime FechaTransporte
        {
            get
            {
                return this.fecFechaTransporte_l;
            }
            set
            {
                this.fecFechaTransporte_l = value;
            }

        }
        public Int32 NumeroBolsas
        {
            get
            {
                return this.intNumeroBolsas_l;
            }
            set
            {
                this.intNumeroBolsas_l = value;
            }

        }
        public Double PesoSistema
        {
            get
            {
                return this.dblPesoSistema_l;
            }
            set
            {
                this.dblPesoSistema_l = value;
            }

        }
        public String Observaciones
        {
            get
            {
                return this.strObservaciones_l;
            }
            set
            {
                this.strObservaciones_l = value;
            }

        }
        /// <summary>
        /// Read-only. It has a value only after Adicionar has called General.TraerHora.
        /// </summary>
        public DateTime FechaRegistro
        {
            get
            {
                return this.fecFechaRegistro_l;
            }

        }
        /// <summary>
        /// Stored for callers only. No method in this class reads it.
        /// </summary>
        public Int32 Estado
        {
            get
            {
                return this.intEstado_l;
            }
            set
            {
                this.intEstado_l = value;
            }
        }

        /// <summary>
        /// A replacement table must have the columns CODOFI, CODBOL, PESSIS, CODTIPENV and
        /// NOMTIPENV, because Adicionar reads each of them by name from every row.
        /// </summary>
        public DataTable Bolsas
        {
            get
            {
                return this.datBolsas_l;
            }
            set
            {
                this.datBolsas_l = value;
            }
        }


        #endregion

        /// <summary>
        /// Builds the bag table that Adicionar walks. INDRECBOL is not read by Adicionar. It is the
        /// column name that RecibirTransferencia reads from the table passed to it.
        /// </summary>
        public TransferenciaBolsas()
        {
            System.Data.DataTable objBolsas_l = new System.Data.DataTable("BOLSASTRANSFERIR");
            objBolsas_l.Columns.Add("CODOFI", typeof(System.String));
            objBolsas_l.Columns.Add("CODBOL", typeof(System.String));
            objBolsas_l.Columns.Add("PESSIS", typeof(System.Double));
            objBolsas_l.Columns.Add("CODTIPENV", typeof(System.Int32));
            objBolsas_l.Columns.Add("NOMTIPENV", typeof(System.String));
            objBolsas_l.Columns.Add("INDRECBOL", typeof(System.Boolean));
            this.datBolsas_l = objBolsas_l;
        }

        /// <summary>
        /// Inserts the transfer header, then one detail row per bag, and sets each bag to state 7,
        /// all in one transaction. Every header parameter is built from instance fields before the
        /// connection opens. A null RegionalOrigen, PaisDestino or EmpresaTransportadora therefore
        /// throws before any database work starts.
        /// </summary>
        public void Adicionar()
        {
            //Instancia de la Clase BDAcceso
            BDAcceso objDB_l = new BDAcceso();

            //Creación del objeto de conexión a la base de datos
            System.Data.SqlClient.SqlConnection objConexionPVentas_l = objDB_l.GetConnectionPVentas();

            //Asignando comando para la base de datos
            System.Data.SqlClient.SqlCommand SQLComando_l = new SqlCommand("ENV_INSERTARTRANSFERENCIABOLSAS", objConexionPVentas_l);

            //Información del comando
            SQLComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            //Adicionar parámetros
            System.Data.SqlClient.SqlParameter objPais = new System.Data.SqlClient.SqlParameter("@CODPAI", System.Data.SqlDbType.VarChar, 3);
            // The origin country is read through the regional, not from a separate field. The same
            // code selects the clock at the registration-time step below.
            objPais.Value = objRegional_l.Pais.Codigo;
            SQLComando_l.Parameters.Add(objPais);

            System.Data.SqlClient.SqlParameter objRegional = new System.Data.SqlClient.SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 5);
            objRegional.Value = objRegional_l.Codigo;
            SQLComando_l.Parameters.Add(objRegional);

            // GuiaTransporte is sent as set, with no null check. The Observaciones parameter is
            // the only one here mapped to DBNull.
            System.Data.SqlClient.SqlParameter objGuiaTransporte = new System.Data.SqlClient.SqlParameter("@CODGUITER", System.Data.SqlDbType.VarChar, 50);
            objGuiaTransporte.Value = this.strGuiaTransporte_l;
            SQLComando_l.Parameters.Add(objGuiaTransporte);

            System.Data.SqlClient.SqlParameter objPaisDestino = new System.Data.SqlClient.SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            objPaisDestino.Value = objPaisDestino_l.Codigo;
            SQLComando_l.Parameters.Add(objPaisDestino);

            System.Data.SqlClient.SqlParameter objNomPaisDestino = new System.Data.SqlClient.SqlParameter("@NOMPAIDES", System.Data.SqlDbType.VarChar, 40);
            objNomPaisDestino.Value = objPaisDestino_l.Nombre;
            SQLComando_l.Parameters.Add(objNomPaisDestino);

            System.Data.SqlClient.SqlParameter objRegionalD = new System.Data.SqlClient.SqlParameter("@CODREGDES", System.Data.SqlDbType.VarChar, 5);
            objRegionalD.Value = this.strRegionalDestino_l;
            SQLComando_l.Parameters.Add(objRegionalD);

            System.Data.SqlClient.SqlParameter objNomTranspTer = new System.Data.SqlClient.SqlParameter("@NOMTRATER", System.Data.SqlDbType.VarChar, 50);
            objNomTranspTer.Value = objEmpresaTransportadora_l.Nombre;
            SQLComando_l.Parameters.Add(objNomTranspTer);

            System.Data.SqlClient.SqlParameter objCodTranspTer = new System.Data.SqlClient.SqlParameter("@CODTRATER", System.Data.SqlDbType.Int);
            objCodTranspTer.Value = objEmpresaTransportadora_l.Codigo;
            SQLComando_l.Parameters.Add(objCodTranspTer);

            System.Data.SqlClient.SqlParameter objFechaTranspTer = new System.Data.SqlClient.SqlParameter("@FECVIATER", System.Data.SqlDbType.DateTime);
            objFechaTranspTer.Value = this.fecFechaTransporte_l;
            SQLComando_l.Parameters.Add(objFechaTranspTer);

            System.Data.SqlClient.SqlParameter objNumeroBolsas = new System.Data.SqlClient.SqlParameter("@NUMBOL", System.Data.SqlDbType.Int);
            objNumeroBolsas.Value = this.intNumeroBolsas_l;
            SQLComando_l.Parameters.Add(objNumeroBolsas);

            System.Data.SqlClient.SqlParameter objPesoSistema = new System.Data.SqlClient.SqlParameter("@PESSIS", System.Data.SqlDbType.Float);
            objPesoSistema.Value = dblPesoSistema_l;
            SQLComando_l.Parameters.Add(objPesoSistema);

            System.Data.SqlClient.SqlParameter objObservaciones = new System.Data.SqlClient.SqlParameter("@OBSTRA", System.Data.SqlDbType.VarChar, 1000);
            objObservaciones.IsNullable = true;
            // Both checks are needed because String.Empty and null are different values. With
            // either one, the procedure receives SQL NULL instead of an empty string.
            if (strObservaciones_l != String.Empty && strObservaciones_l != null)
                objObservaciones.Value = this.strObservaciones_l;
            else
                objObservaciones.Value = System.DBNull.Value;
            SQLComando_l.Parameters.Add(objObservaciones);

            //Fecha de registro de la transferencia
            System.Data.SqlClient.SqlParameter objRegistro = new System.Data.SqlClient.SqlParameter("@FECREGTRA", System.Data.SqlDbType.DateTime);
            // The time comes from General.TraerHora for the origin country code, not from the
            // local machine clock. It is written to the field first, so FechaRegistro afterwards
            // shows exactly the value inserted.
            fecFechaRegistro_l = General.TraerHora(objRegional_l.Pais.Codigo);
            objRegistro.Value = fecFechaRegistro_l;
            SQLComando_l.Parameters.Add(objRegistro);

            System.Data.SqlClient.SqlParameter objCodEstadoTransferencia = new System.Data.SqlClient.SqlParameter("@CODESTTRA", System.Data.SqlDbType.Int);
            // Every new transfer starts as code 0 "Registrada". The other codes this class writes
            // are 1 "Enviada", 2 "Anulada" and 3 "Recibida".
            objCodEstadoTransferencia.Value = 0;
            SQLComando_l.Parameters.Add(objCodEstadoTransferencia);

            System.Data.SqlClient.SqlParameter objNomEstadoTransferencia = new System.Data.SqlClient.SqlParameter("@NOMESTTRA", System.Data.SqlDbType.VarChar, 50);
            objNomEstadoTransferencia.Value = "Registrada";
            SQLComando_l.Parameters.Add(objNomEstadoTransferencia);

            //Abre la conexión e inicia la transacción
            objConexionPVentas_l.Open();
            // The transaction begins only after the connection is open. All header parameters are
            // already built at this point.
            System.Data.SqlClient.SqlTransaction objTransaccion_l = objConexionPVentas_l.BeginTransaction();

            try
            {
                // SqlClient refuses to run a command on a connection with a pending local
                // transaction unless the command is enlisted, so this must come before any
                // ExecuteNonQuery.
                SQLComando_l.Transaction = objTransaccion_l;

                System.Data.SqlClient.SqlParameter objConsecutivo = new System.Data.SqlClient.SqlParameter("@CONTRABOLREG", System.Data.SqlDbType.VarChar, 10);
                // The origin regional generates the consecutive and receives the open transaction.
                // Its string form is stored for the Consecutivo property. The same parameter
                // object then keys both the header and every detail row.
                objConsecutivo.Value = objRegional_l.GenerarConsecutivoTransferenciaBolsas(objTransaccion_l);
                strConsecutivoTransferencia_l = objConsecutivo.Value.ToString();
                SQLComando_l.Parameters.Add(objConsecutivo);
                SQLComando_l.ExecuteNonQuery();

                // The header command is reused for the details. The text and type are swapped in
                // place, and the command stays on the same connection and transaction.
                SQLComando_l.CommandText = "ENV_INSERTARTRANSFERENCIABOLSASDET";
                SQLComando_l.CommandType = System.Data.CommandType.StoredProcedure;
                // Clearing is required before re-adding. A SqlParameter already held by a
                // collection cannot be added again, and re-adding the same objects keeps country,
                // regional and consecutive equal to the header's values.
                SQLComando_l.Parameters.Clear();

                SQLComando_l.Parameters.Add(objPais);
                SQLComando_l.Parameters.Add(objRegional);
                SQLComando_l.Parameters.Add(objConsecutivo);

                // The detail parameters are created once with no value. The loop below overwrites
                // their values for each bag row.
                System.Data.SqlClient.SqlParameter objPesoBolsa = new System.Data.SqlClient.SqlParameter("@PESBOL", System.Data.SqlDbType.Float);
                SQLComando_l.Parameters.Add(objPesoBolsa);

                System.Data.SqlClient.SqlParameter objCodigoOficina = new System.Data.SqlClient.SqlParameter("@CODOFI", System.Data.SqlDbType.VarChar, 6);
                SQLComando_l.Parameters.Add(objCodigoOficina);

                System.Data.SqlClient.SqlParameter objCodigoBolsa = new System.Data.SqlClient.SqlParameter("@CODBOL", System.Data.SqlDbType.VarChar, 50);
                SQLComando_l.Parameters.Add(objCodigoBolsa);

                System.Data.SqlClient.SqlParameter objCodTipEnvio = new System.Data.SqlClient.SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
                SQLComando_l.Parameters.Add(objCodTipEnvio);

                System.Data.SqlClient.SqlParameter objNomTipEnv = new System.Data.SqlClient.SqlParameter("@NOMTIPENV", System.Data.SqlDbType.VarChar, 50);
                SQLComando_l.Parameters.Add(objNomTipEnv);


                // One detail insert runs per bag row. With zero rows, only the header is inserted
                // and the transaction still commits. Row values are passed as objects, so a DBNull
                // cell reaches the procedure as NULL.
                foreach (System.Data.DataRow drwBolsa in datBolsas_l.Rows)
                {
                    objCodigoOficina.Value = drwBolsa["CODOFI"];
                    objCodigoBolsa.Value = drwBolsa["CODBOL"];
                    objPesoBolsa.Value = drwBolsa["PESSIS"];
                    objCodTipEnvio.Value = drwBolsa["CODTIPENV"];
                    objNomTipEnv.Value = drwBolsa["NOMTIPENV"];


                    // After each detail insert, the same bag is set to state 7 "Transferida"
                    // through the open transaction. The bag is identified by the office and bag
                    // codes just copied from the row.
                    SQLComando_l.ExecuteNonQuery();

                    //Cambiar en ENVBOL el estado de la bolsa
                    Envios.Bolsa.CambiarEstadoBolsa(objTransaccion_l, objCodigoOficina.Value.ToString(), objCodigoBolsa.Value.ToString(), 7, "Transferida");
                }

                // Realiza un COMMIT a la transacción
                objTransaccion_l.Commit();
                // The connection is closed only after a successful commit. The failure path below
                // closes it on its own.
                objConexionPVentas_l.Close();
            }
            catch (Exception objExcepcion_l)
            {
                // The rollback undoes the header, all detail inserts and every bag state change
                // made through this transaction. The exception then goes to the caller.
                objTransaccion_l.Rollback();
                objConexionPVentas_l.Close();
                throw (objExcepcion_l);
            }
        }

        /// <summary>
        /// Runs inside the caller's transaction on its connection, so it sees changes the caller
        /// has not yet committed. EnviarTransferencia reads the result as Tables[0] and uses the
        /// columns CODOFI, CONGUI and CODPAIDES of each row.
        /// </summary>
        public static DataSet TraerGuiasTransferencia(System.Data.SqlClient.SqlTransaction objTransaccion_p, string strPais_p, string strRegional_p, string strConsecutivo_p)
        {
            // The caller must have opened the connection. Fill leaves an already open connection
            // open, which keeps the caller's transaction usable afterwards.
            System.Data.SqlClient.SqlCommand SQLComando_l = new System.Data.SqlClient.SqlCommand("ENV_GETGUIASTRANSFERENCIABOLSAS", objTransaccion_p.Connection);

            SQLComando_l.Transaction = objTransaccion_p;
            SQLComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            //Adicionar parámetros
            System.Data.SqlClient.SqlParameter objPais = new System.Data.SqlClient.SqlParameter("@CODPAI", System.Data.SqlDbType.VarChar, 3);
            objPais.Value = strPais_p;
            SQLComando_l.Parameters.Add(objPais);

            System.Data.SqlClient.SqlParameter objRegional = new System.Data.SqlClient.SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 5);
            objRegional.Value = strRegional_p;
            SQLComando_l.Parameters.Add(objRegional);

            System.Data.SqlClient.SqlParameter objConsecutivo = new System.Data.SqlClient.SqlParameter("@CONTRABOLREG", System.Data.SqlDbType.VarChar, 50);
            objConsecutivo.Value = strConsecutivo_p;
            SQLComando_l.Parameters.Add(objConsecutivo);

            //Asignando información al DataSet
            System.Data.SqlClient.SqlDataAdapter objDataAdapter = new System.Data.SqlClient.SqlDataAdapter(SQLComando_l);
            System.Data.DataSet objDataSet = new System.Data.DataSet();
            objDataAdapter.Fill(objDataSet, "ENV_GUIASTRANSFERENCIABOLSAS");

            return objDataSet;
        }

        /// <summary>
        /// Returns only the first header row. With a closed connection, Fill opens and closes it
        /// itself. If the procedure returns no rows, Rows[0] throws IndexOutOfRangeException.
        /// </summary>
        public static DataRow TraerDatosTransferenciaBolsasMaestro(string strRegional_p, string strConsecutivo_p)
        {
            BDAcceso objDB_l = new BDAcceso();
            SqlConnection objConexionPVentas_l = objDB_l.GetConnectionPVentas();
            SqlCommand SQLComando_l = new SqlCommand("ENV_GETTRANSFERENCIABOLSAS", objConexionPVentas_l);

            SQLComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            //Adicionar parámetros
            System.Data.SqlClient.SqlParameter objRegional = new System.Data.SqlClient.SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 5);
            objRegional.Value = strRegional_p;
            SQLComando_l.Parameters.Add(objRegional);

            System.Data.SqlClient.SqlParameter objConsecutivo = new System.Data.SqlClient.SqlParameter("@CONTRABOLREG", System.Data.SqlDbType.VarChar, 50);
            objConsecutivo.Value = strConsecutivo_p;
            SQLComando_l.Parameters.Add(objConsecutivo);

            //Asignando información al DataSet
            System.Data.SqlClient.SqlDataAdapter objDataAdapter = new System.Data.SqlClient.SqlDataAdapter(SQLComando_l);
            System.Data.DataSet objDataSet = new System.Data.DataSet();
            objDataAdapter.Fill(objDataSet, "ENV_TRANSFERENCIABOLSAS");

            return objDataSet.Tables["ENV_TRANSFERENCIABOLSAS"].Rows[0];
        }

        /// <summary>
        /// Returns a DataSet with two tables from one adapter: the header as
        /// ENV_TRANSFERENCIABOLSAS and the bags as ENV_TRANSFERENCIABOLSASDET. Each Fill opens and
        /// closes the connection on its own.
        /// </summary>
        public static DataSet TraerDatosTransferenciaBolsas(string strRegional_p, string strConsecutivo_p)
        {
            BDAcceso objDB_l = new BDAcceso();
            //Creación del objeto de conexión a la base de datos
            System.Data.SqlClient.SqlConnection objConexionPVentas_l = objDB_l.GetConnectionPVentas();

            //Asignando comando para la base de datos
            System.Data.SqlClient.SqlCommand SQLComando_l = new System.Data.SqlClient.SqlCommand("ENV_GETTRANSFERENCIABOLSAS", objConexionPVentas_l);

            SQLComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            //Adicionar parámetros
            System.Data.SqlClient.SqlParameter objRegional = new System.Data.SqlClient.SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 5);
            objRegional.Value = strRegional_p;
            SQLComando_l.Parameters.Add(objRegional);

            System.Data.SqlClient.SqlParameter objConsecutivo = new System.Data.SqlClient.SqlParameter("@CONTRABOLREG", System.Data.SqlDbType.VarChar, 50);
            objConsecutivo.Value = strConsecutivo_p;
            SQLComando_l.Parameters.Add(objConsecutivo);

            //Asignando información al DataSet
            System.Data.SqlClient.SqlDataAdapter objDataAdapter = new System.Data.SqlClient.SqlDataAdapter(SQLComando_l);
            System.Data.DataSet objDataSet = new System.Data.DataSet();
            objDataAdapter.Fill(objDataSet, "ENV_TRANSFERENCIABOLSAS");

            // The adapter keeps a reference to this same command object, so changing its text and
            // parameters redirects the second Fill. Clear must come first so that the regional and
            // consecutive objects can be added again.
            SQLComando_l.Parameters.Clear();
            SQLComando_l.CommandText = "ENV_GETTRANSFERENCIABOLSASDET";
            SQLComando_l.CommandType = CommandType.StoredProcedure;
            SQLComando_l.Parameters.Add(objRegional);
            SQLComando_l.Parameters.Add(objConsecutivo);

            // A second table is added under a new name. Reusing the first name would merge the
            // detail rows into the header table.
            objDataAdapter.Fill(objDataSet, "ENV_TRANSFERENCIABOLSASDET");

            return objDataSet;
        }

        /// <summary>
        /// Same two-table result as the overload above, but run on the caller's open transaction.
        /// EnviarTransferencia uses it to read the header after it has changed the state.
        /// </summary>
        public static DataSet TraerDatosTransferenciaBolsas(SqlTransaction objTransaccion_p, string strRegional_p, string strConsecutivo_p)
        {
            //Asignando comando para la base de datos
            System.Data.SqlClient.SqlCommand SQLComando_l = new System.Data.SqlClient.SqlCommand("ENV_GETTRANSFERENCIABOLSAS", objTransaccion_p.Connection);

            SQLComando_l.Transaction = objTransaccion_p;
            SQLComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            //Adicionar parámetros
            System.Data.SqlClient.SqlParameter objRegional = new System.Data.SqlClient.SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 5);
            objRegional.Value = strRegional_p;
            SQLComando_l.Parameters.Add(objRegional);

            System.Data.SqlClient.SqlParameter objConsecutivo = new System.Data.SqlClient.SqlParameter("@CONTRABOLREG", System.Data.SqlDbType.VarChar, 50);
            objConsecutivo.Value = strConsecutivo_p;
            SQLComando_l.Parameters.Add(objConsecutivo);

            //Asignando información al DataSet
            System.Data.SqlClient.SqlDataAdapter objDataAdapter = new System.Data.SqlClient.SqlDataAdapter(SQLComando_l);
            System.Data.DataSet objDataSet = new System.Data.DataSet();
            objDataAdapter.Fill(objDataSet, "ENV_TRANSFERENCIABOLSAS");

            SQLComando_l.Parameters.Clear();
            SQLComando_l.CommandText = "ENV_GETTRANSFERENCIABOLSASDET";
            SQLComando_l.CommandType = CommandType.StoredProcedure;
            SQLComando_l.Parameters.Add(objRegional);
            SQLComando_l.Parameters.Add(objConsecutivo);

            objDataAdapter.Fill(objDataSet, "ENV_TRANSFERENCIABOLSASDET");

            return objDataSet;
        }

        /// <summary>
        /// Marks the transfer as "Enviada" (state 1). For every guide in the transfer, it evaluates
        /// accounting entries, stores them per guide and adds an observation, all in one
        /// transaction. The carrier passed in supplies the VendorID for every stored entry. It is
        /// loaded before the connection opens.
        /// </summary>
        public static void EnviarTransferencia(string strPais_p, string strRegional_p, string strTransferencia_p, int intTransportadora_p, int intUser_p)
        {
            TransporteTerrestre objTransporte = new TransporteTerrestre(intTransportadora_p);

            //Instancia de la Clase BDAcceso
            BDAcceso objDB_l = new BDAcceso();
            //Creación del objeto de conexión a la base de datos
            System.Data.SqlClient.SqlConnection objConexionPVentas_l = objDB_l.GetConnectionPVentas();

            objConexionPVentas_l.Open();
            System.Data.SqlClient.SqlTransaction objTransaccion_l = objConexionPVentas_l.BeginTransaction();
            try
            {
                // The state update runs first in the transaction. Because the reads that follow
                // share the transaction, they see the state as already changed.
                Envios.TransferenciaBolsas.CambiarEstadoTransferencia(objTransaccion_l, strRegional_p, strTransferencia_p, 1, "Enviada");

                // The header and the guides are read through the open transaction. A read on a
                // separate connection could block on the rows this transaction has just updated.
                DataSet objTransferenciaBolsa_l = Envios.TransferenciaBolsas.TraerDatosTransferenciaBolsas(objTransaccion_l, strRegional_p, strTransferencia_p);
                DataTable objGuia_l = Envios.TransferenciaBolsas.TraerGuiasTransferencia(objTransaccion_l, strPais_p, strRegional_p, strTransferencia_p).Tables[0];

                // One pass per guide row. A transfer with no guides only changes state and then
                // commits.
                foreach (DataRow drwGuia_l in objGuia_l.Rows)
                {
                    // The origin office comes from each guide's CODOFI. It sets the office for the
                    // entries and the observation, and the country for the route.
                    Oficina objOficinaOri_l = new Oficina(drwGuia_l["CODOFI"].ToString());

                    //PAENVAD
                    AsientosDocumento objAsientoDocumento_l = new AsientosDocumento(objOficinaOri_l, 30);
                    ParametrosOficina objParametroOficinaDes_l = new ParametrosOficina(objOficinaOri_l, new Ruta(objOficinaOri_l.Pais.Codigo, drwGuia_l["CODPAIDES"].ToString()));
                    // No informative fields are supplied. The value map gives the entry evaluation
                    // the guide keys and the transfer keys, the latter read from the first header
                    // row.
                    System.Collections.IDictionary objCamposInformativos_l = new System.Collections.Hashtable();
                    System.Collections.IDictionary objValoresCampos_l = new System.Collections.Hashtable();
                    objValoresCampos_l.Add("CODOFI", objOficinaOri_l.Codigo);
                    objValoresCampos_l.Add("CONGUI", drwGuia_l["CONGUI"].ToString());
                    // Each guide reads the header's first row again. If the header query returns
                    // no rows, this throws inside the try, and the state change is rolled back.
                    objValoresCampos_l.Add("CODPAI", objTransferenciaBolsa_l.Tables["ENV_TRANSFERENCIABOLSAS"].Rows[0]["CODPAI"]);
                    objValoresCampos_l.Add("CODREG", objTransferenciaBolsa_l.Tables["ENV_TRANSFERENCIABOLSAS"].Rows[0]["CODREG"]);
                    objValoresCampos_l.Add("CONTRABOLREG", objTransferenciaBolsa_l.Tables["ENV_TRANSFERENCIABOLSAS"].Rows[0]["CONTRABOLREG"]);
                    // CODTRATER is converted to a string here, while the other header values go
                    // into the map as the raw cell objects.
                    objValoresCampos_l.Add("CODTRATER", Convert.ToString(objTransferenciaBolsa_l.Tables["ENV_TRANSFERENCIABOLSAS"].Rows[0]["CODTRATER"]));
                    // Evaluation runs in the same transaction. The loop below then reads whatever
                    // entries it left in the Asientos collection.
                    objAsientoDocumento_l.EvaluarAsientos(objCamposInformativos_l, objValoresCampos_l, objTransaccion_l);

                    //Carga asientos a PAENVAT
                    foreach (AsientoContable objAsientoContable_l in objAsientoDocumento_l.Asientos.Values)
                    {
                        AsientoContableGuia objAsientoContableGuia_l = new Envios.AsientoContableGuia();
                        objAsientoContableGuia_l.OficinaCuenta = objAsientoContable_l.OficinaCuenta;
                        objAsientoContableGuia_l.VendorID = objTransporte.VendorID;
                        objAsientoContableGuia_l.ConsecutivoGuia = drwGuia_l["CONGUI"].ToString();
                        objAsientoContableGuia_l.TipoCuenta = objAsientoContable_l.TipoCuenta;
                        objAsientoContableGuia_l.Cuenta = objAsientoContable_l.Cuenta;
                        objAsientoContableGuia_l.Descripcion = objAsientoContable_l.Descripcion;
                        objAsientoContableGuia_l.DocumentoOrigen = objAsientoDocumento_l.DocumentoOrigen;
                        objAsientoContableGuia_l.NaturalezaAsiento = objAsientoContable_l.NaturalezaAsiento;
                        objAsientoContableGuia_l.TipoDistribucion = objAsientoContable_l.TipoDistribucion;
                        objAsientoContableGuia_l.Valor = objAsientoContable_l.Valor;
                        objAsientoContableGuia_l.AdicionarAsciento(objTransaccion_l);
                    }

                    // Inserta observación
                    ObservacionGuia objObservacionGuia_l = new ObservacionGuia();
                    objObservacionGuia_l.Oficina = objOficinaOri_l.Codigo;
                    objObservacionGuia_l.ConsecutivoGuia = drwGuia_l["CONGUI"].ToString();
                    objObservacionGuia_l.UsuarioRegistro = intUser_p;
                    objObservacionGuia_l.Observacion = String.Format("Se transfiere en bolsa con CONTRABOLREG: {0}.", objTransferenciaBolsa_l.Tables["ENV_TRANSFERENCIABOLSAS"].Rows[0]["CONTRABOLREG"]);
                    // A direct cast is used here, so a DBNull CODPAI throws InvalidCastException
                    // and rolls back the whole send.
                    objObservacionGuia_l.Pais = (string)objTransferenciaBolsa_l.Tables["ENV_TRANSFERENCIABOLSAS"].Rows[0]["CODPAI"];
                    objObservacionGuia_l.AdicionarObservacion(objTransaccion_l);
                }

                // Realiza un COMMIT a la transacción
                objTransaccion_l.Commit();
                objConexionPVentas_l.Close();
            }
            catch (Exception objExcepcion_l)
            {
                // Any failure, in any guide, undoes all guides and the state change. None of the
                // send is left partly applied.
                objTransaccion_l.Rollback();
                objConexionPVentas_l.Close();
                throw (objExcepcion_l);
            }
        }

        /// <summary>
        /// The query parameters carry a leading P, unlike the other procedures in this class.
        /// EnviarMail reads the column CORELEUSU from each returned row as one address.
        /// </summary>
        public static DataTable TraerTransferenciaBolsasEmail(string strPais_p, string strRegional_p, string strConsecutivo_p)
        {
            // Instancia a Base de datos
            BDAcceso objDB_l = new BDAcceso();
            SqlConnection objConexionPVentas_l = objDB_l.GetConnectionPVentas();

            //Traer los datos
            System.Data.SqlClient.SqlCommand objComando_l = new System.Data.SqlClient.SqlCommand("ENV_GETTRANSFERENCIABOLSASEMAIL", objConexionPVentas_l);
            objComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.SqlClient.SqlParameter objPais = new System.Data.SqlClient.SqlParameter("@PCODPAI", System.Data.SqlDbType.VarChar, 3);
            objPais.Value = strPais_p;
            objComando_l.Parameters.Add(objPais);

            System.Data.SqlClient.SqlParameter objRegional = new System.Data.SqlClient.SqlParameter("@PCODREG", System.Data.SqlDbType.VarChar, 5);
            objRegional.Value = strRegional_p;
            objComando_l.Parameters.Add(objRegional);

            System.Data.SqlClient.SqlParameter objConsecutivo = new System.Data.SqlClient.SqlParameter("@PCONTRABOLREG", System.Data.SqlDbType.VarChar, 10);
            objConsecutivo.Value = strConsecutivo_p;
            objComando_l.Parameters.Add(objConsecutivo);

            //Consultar los datos
            System.Data.SqlClient.SqlDataAdapter objAdaptador_l = new System.Data.SqlClient.SqlDataAdapter(objComando_l);
            System.Data.DataSet objDataSet_l = new DataSet();
            objAdaptador_l.Fill(objDataSet_l, "ENV_GETTRANSFERENCIABOLSASEMAIL");
            return objDataSet_l.Tables["ENV_GETTRANSFERENCIABOLSASEMAIL"];
        }

        /// <summary>
        /// Sends one HTML message to every address the email query returns. Nothing is sent when
        /// that query returns no rows.
        /// </summary>
        public static void EnviarMail(string strPais_p, string strRegional_p, string strConsecutivo_p, Uri pUrl)
        {
            // Datos del email
            DataTable objDatos_l = Envios.TransferenciaBolsas.TraerTransferenciaBolsasEmail(strPais_p, strRegional_p, strConsecutivo_p);

            // This call happens before the recipient check. A consecutive with no header row
            // therefore makes this method throw even when there would be no one to email.
            DataRow objDatosTransferencia_l = TraerDatosTransferenciaBolsasMaestro(strRegional_p, strConsecutivo_p);

            // Si existen emails los envía
            if (objDatos_l.Rows.Count > 0)
            {
                System.Web.Mail.MailMessage objMensaje_l = new System.Web.Mail.MailMessage();
                //setting the Blind-carbon-copy 
                objMensaje_l.Bcc = string.Empty;
                //setting the send-from email address
                objMensaje_l.From = ConfigurationSettings.AppSettings["EmailTransferenciaBolsas_From"];
                //setting the message Subject
                objMensaje_l.Subject = ConfigurationSettings.AppSettings["EmailTransferenciaBolsas_Asunto"];
                //setting the email format
                objMensaje_l.BodyFormat = System.Web.Mail.MailFormat.Html;
                //Cargando la página web para añadir el HTML al objeto objMensaje_l.Body
                int intIndex_l = pUrl.AbsoluteUri.IndexOf("modulos");
                string strUrlCorreo_l = pUrl.AbsoluteUri.Remove(intIndex_l, pUrl.AbsoluteUri.Length - intIndex_l)
                    + String.Format(
                    "anonymous/TransferenciaBolsasEmail.aspx?codigos={0}-{1}",
                    strRegional_p, strConsecutivo_p);
                //Configura el encoded
                Encoding objUTF = Encoding.UTF8;
                // The page is downloaded synchronously, and its bytes are decoded as UTF-8
                // whatever encoding the page declares. A download failure happens outside the try
                // below, so it reaches the caller.
                objMensaje_l.Body = objUTF.GetString(new WebClient().DownloadData(strUrlCorreo_l));

                // Adiciona destinatarios
                StringBuilder strCadenaCorreos_l = new StringBuilder();
                // Every row adds a comma and then its address. For example, rows a@x and b@y give
                // ",a@x,b@y", and the Remove below turns that into "a@x,b@y". Remove is only
                // reached with at least one row, so the string is never empty at that point.
                foreach (System.Data.DataRow objRow_l in objDatos_l.Rows)
                {
                    strCadenaCorreos_l.Append("," + objRow_l["CORELEUSU"]);
                }
                //Remueve la primera coma
                strCadenaCorreos_l = strCadenaCorreos_l.Remove(0, 1);
                // All recipients go in Bcc, and To is left unset, so the recipients do not see
                // each other's addresses.
                objMensaje_l.Bcc = strCadenaCorreos_l.ToString();
                //Manejo del email para el envío
                System.Web.Mail.SmtpMail.SmtpServer = ConfigurationSettings.AppSettings["mailServer"];
                try
                {
                    // Exceptions from Send are caught and discarded. The caller gets no sign of
                    // whether the message went out.
                    System.Web.Mail.SmtpMail.Send(objMensaje_l);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Standalone variant. It opens its own connection and runs the update outside any explicit
        /// transaction, so the change stands on its own once the procedure returns.
        /// </summary>
        public static void CambiarEstadoTransferencia(string strRegional_p, string strTransferencia_p, int intEstado_p, string strNombreEstado_p)
        {
            try
            {
                BDAcceso objDB_l = new BDAcceso();
                SqlConnection objConexionPVentas_l = objDB_l.GetConnectionPVentas();
                SqlCommand SQLComando_l = new SqlCommand("ENV_ACTUALIZARESTADOTRANSFERENCIABOLSAS", objConexionPVentas_l);
                SQLComando_l.CommandType = System.Data.CommandType.StoredProcedure;

                SqlParameter objRegionalP_l = new SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 5);
                objRegionalP_l.Value = strRegional_p;
                SQLComando_l.Parameters.Add(objRegionalP_l);

                SqlParameter objTransferenciaP_l = new SqlParameter("@CONTRABOLREG", System.Data.SqlDbType.VarChar, 50);
                objTransferenciaP_l.Value = strTransferencia_p;
                SQLComando_l.Parameters.Add(objTransferenciaP_l);

                SqlParameter objEstadoP_l = new SqlParameter("@CODESTTRA", System.Data.SqlDbType.Int);
                objEstadoP_l.Value = intEstado_p;
                SQLComando_l.Parameters.Add(objEstadoP_l);

                SqlParameter objNomEstadoP_l = new SqlParameter("@NOMESTTRA", System.Data.SqlDbType.VarChar, 50);
                objNomEstadoP_l.Value = strNombreEstado_p;
                SQLComando_l.Parameters.Add(objNomEstadoP_l);

                objConexionPVentas_l.Open();
                SQLComando_l.ExecuteNonQuery();
                objConexionPVentas_l.Close();
            }
            catch (Exception objExcepcion_l)
            {
                throw objExcepcion_l;
            }

        }

        /// <summary>
        /// Transactional variant. It neither opens nor closes anything, and the caller owns the
        /// connection and the commit. EnviarTransferencia, RecibirTransferencia and
        /// AnularTransferencia use it so the state change rolls back together with their other
        /// work.
        /// </summary>
        public static void CambiarEstadoTransferencia(SqlTransaction objTransaccion_p, string strRegional_p, string strTransferencia_p, int intEstado_p, string strNombreEstado_p)
        {
            try
            {
                SqlCommand SQLComando_l = new SqlCommand("ENV_ACTUALIZARESTADOTRANSFERENCIABOLSAS", objTransaccion_p.Connection);
                SQLComando_l.Transaction = objTransaccion_p;
                SQLComando_l.CommandType = System.Data.CommandType.StoredProcedure;

                SqlParameter objRegionalP_l = new SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 5);
                objRegionalP_l.Value = strRegional_p;
                SQLComando_l.Parameters.Add(objRegionalP_l);

                SqlParameter objTransferenciaP_l = new SqlParameter("@CONTRABOLREG", System.Data.SqlDbType.VarChar, 50);
                objTransferenciaP_l.Value = strTransferencia_p;
                SQLComando_l.Parameters.Add(objTransferenciaP_l);

                SqlParameter objEstadoP_l = new SqlParameter("@CODESTTRA", System.Data.SqlDbType.Int);
                objEstadoP_l.Value = intEstado_p;
                SQLComando_l.Parameters.Add(objEstadoP_l);

                SqlParameter objNomEstadoP_l = new SqlParameter("@NOMESTTRA", System.Data.SqlDbType.VarChar, 50);
                objNomEstadoP_l.Value = strNombreEstado_p;
                SQLComando_l.Parameters.Add(objNomEstadoP_l);

                SQLComando_l.ExecuteNonQuery();
            }
            catch (Exception objExcepcion_l)
            {
                throw objExcepcion_l;
            }

        }

        /// <summary>
        /// In one transaction, transmits every bag whose INDRECBOL is true to the destination
        /// regional, sets each of those bags to state 2 "Recibida", and counts them. The transfer
        /// itself moves to state 3 only when every row was checked.
        /// </summary>
        public static void RecibirTransferencia(string strRegional_p, string strTransferencia_p, DataTable datBolsas_p, string strRegionalDestino_p)
        {
            //Instancia de la Clase BDAcceso
            BDAcceso objDB_l = new BDAcceso();
            //Creación del objeto de conexión a la base de datos
            System.Data.SqlClient.SqlConnection objConexionPVentas_l = objDB_l.GetConnectionPVentas();

            objConexionPVentas_l.Open();
            System.Data.SqlClient.SqlTransaction objTransaccion_l = objConexionPVentas_l.BeginTransaction();
            try
            {
                // Counts only the bags actually received. The count decides below whether the
                // whole transfer is closed.
                int conP = 0;
                // Recibe las bolsas
                foreach (System.Data.DataRow drwBolsa_l in datBolsas_p.Rows)
                {
                    // INDRECBOL goes through a string so that "True"/"False" text and booleans
                    // both convert. A DBNull becomes "", and ToBoolean("") throws FormatException,
                    // which rolls back every bag received so far.
                    if (Convert.ToBoolean(Convert.ToString(drwBolsa_l["INDRECBOL"])))
                    {
                        //Enviar bolsa
                        Bolsa.TransmitirBolsaRegional(objTransaccion_l, drwBolsa_l["CODOFI"].ToString(), drwBolsa_l["CODBOL"].ToString(), strRegionalDestino_p);

                        // Cambia el estado de la bolsa
                        Bolsa.CambiarEstadoBolsa(objTransaccion_l, drwBolsa_l["CODOFI"].ToString(), drwBolsa_l["CODBOL"].ToString(), 2, "Recibida");
                        // Each bag is transmitted before its state changes. Both calls share the
                        // transaction, so the order only matters for what the second call can
                        // read.
                        conP++;
                    }
                }

                // Example: 5 rows with 5 checked marks the transfer "Recibida", while 4 checked
                // receives 4 bags and leaves the transfer's state as it was. An empty table gives
                // 0 == 0, so the transfer is marked "Recibida" with no bags received.
                if (conP == datBolsas_p.Rows.Count)
                {
                    //Cambiar el estado de la transferencia
                    Envios.TransferenciaBolsas.CambiarEstadoTransferencia(objTransaccion_l, strRegional_p, strTransferencia_p, 3, "Recibida");
                }

                // Realiza un COMMIT a la transacción
                objTransaccion_l.Commit();
                objConexionPVentas_l.Close();
            }
            catch (Exception objExcepcion_l)
            {
                objTransaccion_l.Rollback();
                objConexionPVentas_l.Close();
                throw (objExcepcion_l);
            }
        }

        public static DataSet RecuperarBolsasBusqueda(string strPais_p, string strRegional_p, DateTime FechaTransporte_p,
                                                    string strNumDoc_p, string strOrden_p)
        {
            // Instancia a Base de datos
            BDAcceso objDB_l = new BDAcceso();
            SqlConnection objConexionPVentas_l = objDB_l.GetConnectionPVentas();

            //Traer los datos
            System.Data.SqlClient.SqlCommand objComando_l = new System.Data.SqlClient.SqlCommand("ENV_GETGUIASMAESTRASBUS", objConexionPVentas_l);
            objComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.SqlClient.SqlParameter objPais = new System.Data.SqlClient.SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            objPais.Value = strPais_p;
            objComando_l.Parameters.Add(objPais);

            System.Data.SqlClient.SqlParameter objRegional = new System.Data.SqlClient.SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 5);
            objRegional.Value = strRegional_p;
            objComando_l.Parameters.Add(objRegional);

            // DateTime.MinValue means "no date". In that case @FECVIATER is omitted and the
            // procedure decides how to treat its absence.
            if (FechaTransporte_p != DateTime.MinValue)
            {
                System.Data.SqlClient.SqlParameter objFechaTranspTer = new System.Data.SqlClient.SqlParameter("@FECVIATER", System.Data.SqlDbType.DateTime);
                objFechaTranspTer.Value = FechaTransporte_p;
                objComando_l.Parameters.Add(objFechaTranspTer);
            }

            SqlParameter objConsecutivo = new SqlParameter("@CONTRABOLREG", System.Data.SqlDbType.VarChar, 50);
            objConsecutivo.Value = strNumDoc_p;
            objComando_l.Parameters.Add(objConsecutivo);

            // The ordering text is passed to the procedure as given, up to 200 characters, with no
            // checking here.
            SqlParameter objOrden = new SqlParameter("@ORDEN", System.Data.SqlDbType.VarChar, 200);
            objOrden.Value = strOrden_p;
            objComando_l.Parameters.Add(objOrden);

            //Consultar los datos
            System.Data.SqlClient.SqlDataAdapter objAdaptador_l = new System.Data.SqlClient.SqlDataAdapter(objComando_l);
            System.Data.DataSet objDataSet_l = new DataSet();
            objAdaptador_l.Fill(objDataSet_l, "ENV_GUIASMAESTRASBUS");
            return objDataSet_l;
        }

        public static DataSet TraerTransferenciaDestinoEstado(string strPais_p, string strRegional_p, int intEstadoGuia_p, string strPaisDestino_p)
        {
            //Instancia de la Clase BDAcceso
            BDAcceso objDB_l = new BDAcceso();
            //Creación del objeto de conexión a la base de datos
            System.Data.SqlClient.SqlConnection objConexionPVentas_l = objDB_l.GetConnectionPVentas();

            //Asignando comando para la base de datos
            System.Data.SqlClient.SqlCommand SQLComando_l = new System.Data.SqlClient.SqlCommand("ENV_GETTRANSFERENCIABOLSASDESTINO", objConexionPVentas_l);

            SQLComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            //Adicionar parámetros
            System.Data.SqlClient.SqlParameter objPais_l = new System.Data.SqlClient.SqlParameter("@CODPAI", System.Data.SqlDbType.VarChar, 3);
            objPais_l.Value = strPais_p;
            SQLComando_l.Parameters.Add(objPais_l);

            System.Data.SqlClient.SqlParameter objPaisDes_l = new System.Data.SqlClient.SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            objPaisDes_l.Value = strPaisDestino_p;
            SQLComando_l.Parameters.Add(objPaisDes_l);

            System.Data.SqlClient.SqlParameter objRegDes = new System.Data.SqlClient.SqlParameter("@CODREGDES", System.Data.SqlDbType.VarChar, 5);
            objRegDes.Value = strRegional_p;
            SQLComando_l.Parameters.Add(objRegDes);

            System.Data.SqlClient.SqlParameter objEstado = new System.Data.SqlClient.SqlParameter("@CODESTTRA", System.Data.SqlDbType.Int);
            objEstado.Value = intEstadoGuia_p;
            SQLComando_l.Parameters.Add(objEstado);

            //Asignando información al DataSet
            System.Data.SqlClient.SqlDataAdapter objDataAdapter = new System.Data.SqlClient.SqlDataAdapter(SQLComando_l);
            System.Data.DataSet objDataSet = new System.Data.DataSet();
            objDataAdapter.Fill(objDataSet, "ENV_TRANSFERENCIABOLSAS");

            return objDataSet;
        }

        public static DataSet TraerBolsasEstado(string strRegional_p, string strTransferencia_p, int intEstadoBolsa_p)
        {
            BDAcceso objDB_l = new BDAcceso();
            SqlConnection objConexionPVentas_l = objDB_l.GetConnectionPVentas();
            SqlCommand SQLComando_l = new SqlCommand("ENV_GETBOLSASTRANSFERENCIA", objConexionPVentas_l);
            SQLComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter objRegionalP_l = new SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 5);
            objRegionalP_l.Value = strRegional_p;
            SQLComando_l.Parameters.Add(objRegionalP_l);

            SqlParameter objTransferenciaP_l = new SqlParameter("@CONTRABOLREG", System.Data.SqlDbType.VarChar, 50);
            objTransferenciaP_l.Value = strTransferencia_p;
            SQLComando_l.Parameters.Add(objTransferenciaP_l);

            SqlParameter objEstadoP_l = new SqlParameter("@CODESTBOL", System.Data.SqlDbType.Int);
            objEstadoP_l.Value = intEstadoBolsa_p;
            SQLComando_l.Parameters.Add(objEstadoP_l);

            //Asignando información al DataSet
            System.Data.SqlClient.SqlDataAdapter objDataAdapter = new System.Data.SqlClient.SqlDataAdapter(SQLComando_l);
            System.Data.DataSet objDataSet = new System.Data.DataSet();
            objDataAdapter.Fill(objDataSet, "ENV_DESPACHODET");

            return objDataSet;
        }

        /// <summary>
        /// Lists transfers by origin country, origin regional and transfer state, for example state
        /// 0 for ones just registered by Adicionar.
        /// </summary>
        public static DataSet TraerTransferenciaBolsasEstado(string strPais_p, string strRegional_p, int intEstado_p)
        {
            //Instancia de la Clase BDAcceso
            BDAcceso objDB_l = new BDAcceso();
            //Creación del objeto de conexión a la base de datos
            System.Data.SqlClient.SqlConnection objConexionPVentas_l = objDB_l.GetConnectionPVentas();

            //Asignando comando para la base de datos
            System.Data.SqlClient.SqlCommand SQLComando_l = new System.Data.SqlClient.SqlCommand("ENV_GETTRANSFERENCIABOLSASESTADO", objConexionPVentas_l);

            SQLComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            //Adicionar parámetros
            System.Data.SqlClient.SqlParameter objPais_l = new System.Data.SqlClient.SqlParameter("@CODPAI", System.Data.SqlDbType.VarChar, 3);
            objPais_l.Value = strPais_p;
            SQLComando_l.Parameters.Add(objPais_l);

            System.Data.SqlClient.SqlParameter objReg_l = new System.Data.SqlClient.SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 5);
            objReg_l.Value = strRegional_p;
            SQLComando_l.Parameters.Add(objReg_l);

            System.Data.SqlClient.SqlParameter objEstado = new System.Data.SqlClient.SqlParameter("@CODESTTRA", System.Data.SqlDbType.Int);
            objEstado.Value = intEstado_p;
            SQLComando_l.Parameters.Add(objEstado);

            //Asignando información al DataSet
            System.Data.SqlClient.SqlDataAdapter objDataAdapter = new System.Data.SqlClient.SqlDataAdapter(SQLComando_l);
            System.Data.DataSet objDataSet = new System.Data.DataSet();
            objDataAdapter.Fill(objDataSet, "ENV_TRANSFERENCIABOLSAS");

            return objDataSet;
        }

        /// <summary>
        /// Marks the transfer "Anulada" (state 2) and sets each of its bags to state 2 "Recibida",
        /// the same bag state RecibirTransferencia writes. Both steps run in one transaction.
        /// </summary>
        public static void AnularTransferencia(string strPais_p, string strRegional_p, string strTransferencia_p)
        {
            //Instancia de la Clase BDAcceso
            BDAcceso objDB_l = new BDAcceso();
            //Creación del objeto de conexión a la base de datos
            System.Data.SqlClient.SqlConnection objConexionPVentas_l = objDB_l.GetConnectionPVentas();

            objConexionPVentas_l.Open();
            System.Data.SqlClient.SqlTransaction objTransaccion_l = objConexionPVentas_l.BeginTransaction();
            try
            {
                // The state change comes first. The detail read below runs in the same
                // transaction, so its rows are unaffected by the update.
                Envios.TransferenciaBolsas.CambiarEstadoTransferencia(objTransaccion_l, strRegional_p, strTransferencia_p, 2, "Anulada");

                // Datos de las bolsas
                SqlCommand SQLComando_l = new System.Data.SqlClient.SqlCommand("ENV_GETTRANSFERENCIABOLSASDET", objTransaccion_l.Connection);
                SQLComando_l.CommandType = System.Data.CommandType.StoredProcedure;

                System.Data.SqlClient.SqlParameter objRegionalOrigenP_l = new System.Data.SqlClient.SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 5);
                objRegionalOrigenP_l.Value = strRegional_p;
                SQLComando_l.Parameters.Add(objRegionalOrigenP_l);

                System.Data.SqlClient.SqlParameter objTransferenciaP_l = new System.Data.SqlClient.SqlParameter("@CONTRABOLREG", System.Data.SqlDbType.VarChar, 50);
                objTransferenciaP_l.Value = strTransferencia_p;
                SQLComando_l.Parameters.Add(objTransferenciaP_l);

                // Enlisting the command is required before Fill, since the connection has a
                // pending local transaction.
                SQLComando_l.Transaction = objTransaccion_l;
                System.Data.SqlClient.SqlDataAdapter objDA_l = new System.Data.SqlClient.SqlDataAdapter(SQLComando_l);
                DataSet objTrasferenciaDetalle_l = new System.Data.DataSet();

                // The connection is already open, so Fill leaves it open, and the transaction
                // remains usable for the bag updates.
                objDA_l.Fill(objTrasferenciaDetalle_l, "ENV_TRANSFERENCIABOLSASDET");
                System.Data.DataTable objTableTransferenciaDetalle_l = objTrasferenciaDetalle_l.Tables["ENV_TRANSFERENCIABOLSASDET"];

                // One state update runs per detail row. With no rows, only the transfer's state
                // changes before the commit.
                foreach (System.Data.DataRow drwBolsa_l in objTableTransferenciaDetalle_l.Rows)
                {
                    //Cambiar en ENVBOL el estado de la bolsa
                    Envios.Bolsa.CambiarEstadoBolsa(objTransaccion_l, drwBolsa_l["CODOFI"].ToString(), drwBolsa_l["CODBOL"].ToString(), 2, "Recibida");
                }

                // Realiza un COMMIT a la transacción
                objTransaccion_l.Commit();
                objConexionPVentas_l.Close();

            }
            catch (Exception objExcepcion_l)
            {
                // The rollback also reverses the "Anulada" state, so a failure on any bag leaves
                // the transfer as it was.
                objTransaccion_l.Rollback();
                objConexionPVentas_l.Close();
                throw (objExcepcion_l);
            }
        }

        public static DataSet TraerTransferenciaBolsaBusqueda(string strPais_p, string strRegional_p, string strOficina_p,
                                            DateTime fechaIni_p, DateTime fechaFin_p,
                                            string strConTraBol_p, string strBolsa_p, string strGuia_p)
        {
            BDAcceso objDB_l = new BDAcceso();
            SqlConnection objConexionPVentas_l = objDB_l.GetConnectionPVentas();
            SqlCommand SQLComando_l = new SqlCommand("ENV_GETTRANSFERENCIABOLSASBUS", objConexionPVentas_l);
            SQLComando_l.CommandType = System.Data.CommandType.StoredProcedure;

            // Parámetros
            if (strPais_p != String.Empty)
            {
                SqlParameter objPaisP_l = new SqlParameter("@PCODPAIDES", System.Data.SqlDbType.VarChar, 3);
                objPaisP_l.Value = strPais_p;
                SQLComando_l.Parameters.Add(objPaisP_l);
            }

            if (strRegional_p != String.Empty)
            {
                SqlParameter objRegionalP_l = new SqlParameter("@PCODREG", System.Data.SqlDbType.VarChar, 5);
                objRegionalP_l.Value = strRegional_p;
                SQLComando_l.Parameters.Add(objRegionalP_l);
            }

            if (strOficina_p != String.Empty)
            {
                SqlParameter objOficinaP_l = new SqlParameter("@PCODOFI", System.Data.SqlDbType.VarChar, 6);
                objOficinaP_l.Value = strOficina_p;
                SQLComando_l.Parameters.Add(objOficinaP_l);
            }

            // The two dates are independent. Either one can be sent alone, giving a search bounded
            // on one side only.
            if (fechaIni_p != DateTime.MinValue)
            {
                SqlParameter objFechIniP_l = new SqlParameter("@PFECREGDESINI", System.Data.SqlDbType.DateTime);
                objFechIniP_l.Value = fechaIni_p;
                SQLComando_l.Parameters.Add(objFechIniP_l);
            }

            if (fechaFin_p != DateTime.MinValue)
            {
                SqlParameter objFechFinP_l = new SqlParameter("@PFECREGDESFIN", System.Data.SqlDbType.DateTime);
                objFechFinP_l.Value = fechaFin_p;
                SQLComando_l.Parameters.Add(objFechFinP_l);
            }

            if (strConTraBol_p != String.Empty)
            {
                SqlParameter objConTraBolP_l = new SqlParameter("@PCONTRABOLREG", System.Data.SqlDbType.VarChar, 50);
                objConTraBolP_l.Value = strConTraBol_p;
                SQLComando_l.Parameters.Add(objConTraBolP_l);
            }

            if (strBolsa_p != String.Empty)
            {
                SqlParameter objBolP_l = new SqlParameter("@PCODBOL", System.Data.SqlDbType.VarChar, 50);
                objBolP_l.Value = strBolsa_p;
                SQLComando_l.Parameters.Add(objBolP_l);
            }

            if (strGuia_p != String.Empty)
            {
                SqlParameter objGuiaP_l = new SqlParameter("@PCONGUI", System.Data.SqlDbType.VarChar, 50);
                objGuiaP_l.Value = strGuia_p;
                SQLComando_l.Parameters.Add(objGuiaP_l);
            }

            //Consultar los datos
            System.Data.SqlClient.SqlDataAdapter objAdaptador_l = new System.Data.SqlClient.SqlDataAdapter(SQLComando_l);
            System.Data.DataSet objDataSet_l = new DataSet();
            // The result table is named after the procedure. Callers must use that name, or
            // Tables[0], to read it.
            objAdaptador_l.Fill(objDataSet_l, "ENV_GETTRANSFERENCIABOLSASBUS");

            return objDataSet_l;
        }
    }
}
