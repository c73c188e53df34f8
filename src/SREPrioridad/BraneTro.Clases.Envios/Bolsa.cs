/*
 * Builds a shipping bag (Bolsa) and moves it and its guides through database states, using stored
 * procedures on the connection from BDAcceso.GetConnectionPVentas. A caller fills the instance
 * properties and the GuiasIncluidas table (CODOFI, CONGUI, PESPAQ), then calls Adicionar.
 * Adicionar inserts the header, takes back the final bag code, and inserts one detail row per
 * guide, while marking each guide as bagged and writing its observation and history in the same
 * transaction. The static methods change the state of an existing bag and its guides (dispatched,
 * included in a master guide, annulled or a state the caller picks). They work either inside a
 * transaction the caller owns or in one they open and close themselves. The remaining static
 * methods read listings, bag details and loads into DataSets, and AgregarGuiasCargue reuses the
 * same guide table to record a load, joining a caller's transaction when it gets one.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using BraneTro.Clases.Productos;
using BraneTro.Clases.Administracion;
using BraneTro.Clases.Envios.Estados;

namespace BraneTro.Clases.Envios
{
    /// <summary>
    /// An instance carries the data that Adicionar and AgregarGuiasCargue write. The static methods
    /// work only from their arguments, apart from AnularBolsa, which builds a temporary instance to
    /// hold the office, code and guide list.
    /// </summary>
    public class Bolsa
    {
        #region Declaración de Variables

        private Oficina objOficina_l;
        public Oficina OficinaRegistro
        {
            get { return this.objOficina_l; }
            set { this.objOficina_l = value; }
        }

        private string strPaisDestino_l;
        public string PaisDestino
        {
            get { return this.strPaisDestino_l; }
            set { this.strPaisDestino_l = value; }
        }

        private string strCodigoBolsa_l;
        public string Codigo
        {
            get { return this.strCodigoBolsa_l; }
            set { this.strCodigoBolsa_l = value; }
        }

        /// <summary>
        /// Shipment type. Adicionar sends both its Codigo and Nombre, so it must be non-null before
        /// that call.
        /// </summary>
        private TipoEnvio objTipoEnvio_l;
        public TipoEnvio TipoEnvioBolsa
        {
            get { return this.objTipoEnvio_l; }
            set { this.objTipoEnvio_l = value; }
        }

        private int intClientesConocidos_l;
        public int ClientesConocidos
        {
            get { return this.intClientesConocidos_l; }
            set { this.intClientesConocidos_l = value; }
        }

        private int intTipoEntrega_l;
        public int TipoEntrega
        {
            get { return this.intTipoEntrega_l; }
            set { this.intTipoEntrega_l = value; }
        }

        /// <summary>
        /// Read-only system weight. It is 0 until Adicionar fills it with the sum of the PESPAQ
        /// column, using the rows present at that moment.
        /// </summary>
        private double dblPesoSistema_l;
        public double PesoSistema
        {
            get { return this.dblPesoSistema_l; }
        }

        private double dblPesoReal_l;
        public double PesoReal
        {
            get { return this.dblPesoReal_l; }
            set { this.dblPesoReal_l = value; }
        }

        /// <summary>
        /// Free text up to 1000 characters in the parameter. Adicionar turns null or empty into
        /// DBNull.
        /// </summary>
        private string strObservaciones_l;
        public string Observaciones
        {
            get { return this.strObservaciones_l; }
            set { this.strObservaciones_l = value; }
        }

        /// <summary>
        /// Read-only registration time. Only Adicionar sets it, from TraerHora for the office's
        /// country; before that call it holds DateTime.MinValue.
        /// </summary>
        private DateTime fecFechaRegistro_l;
        public DateTime FechaRegistro
        {
            get { return this.fecFechaRegistro_l; }
        }

        private int intEstado_l;
        public int Estado
        {
            get { return this.intEstado_l; }
        }

        private string strGuiaMaestra_l;

        /// <summary>
        /// Backing field of UsuarioAsignado. In Adicionar it is the user whose assigned orders are
        /// updated and whose assignment is written to each guide's history.
        /// </summary>
        private int intUsuarioAsignado_l;
        public int TipoEmbolsado
        {
            get { return this.objTipoEmbolsado_l; }
            set { this.objTipoEmbolsado_l = value; }
        }
        private int objTipoEmbolsado_l;

        /// <summary>
        /// The setter swaps in any table. Adicionar and TraerPesoContenido cast CODOFI and CONGUI
        /// to string and PESPAQ to double, so a replacement table needs those columns with those
        /// types. A DBNull in any of them makes the casts throw.
        /// </summary>
        public DataTable GuiasIncluidas
        {
            get { return this.datGuias_l; }
            set { this.datGuias_l = value; }
        }
        /// <summary>
        /// The field initializer creates a table that the constructor replaces at once with one
        /// that has the expected columns.
        /// </summary>
        private DataTable datGuias_l = new DataTable("GUIASBOLSA");

        public string GuiaMaestraSugerida
        {
            get { return this.strGuiaMaestra_l; }
            set { this.strGuiaMaestra_l = value; }
        }

        public int UsuarioAsignado
        {
            get { return intUsuarioAsignado_l; }
            set { intUsuarioAsignado_l = value; }
        }

        #endregion

        #region Constructores

        /// <summary>
        /// Defines the guide table schema. The CODOFI and CONGUI pair identifies a guide, and
        /// PESPAQ holds its package weight, which feeds PesoSistema.
        /// </summary>
        public Bolsa()
        {
            datGuias_l = new DataTable("GUIASBOLSA");
            datGuias_l.Columns.Add("CODOFI", typeof(string));
            datGuias_l.Columns.Add("CONGUI", typeof(string));
            datGuias_l.Columns.Add("PESPAQ", typeof(double));
        }

        #endregion

        #region Metodos Publicos

        /// <summary>
        /// Adicionar Cabecera y detalle de la bolsa de acuerdo a lo ingresado.
        /// </summary>
        /// <returns>Código de de la bolsa creada.</returns>
        public string Adicionar(int intUserId)
        {
            //Componente de acceso a Datos.
            BDAcceso objDatos_l = new BDAcceso();
            //Objeto para obtener la conexión a la BD.
            SqlConnection cnnDataBase_l = objDatos_l.GetConnectionPVentas();

            // Adicionar uses one command object for both steps: first ENV_INSERTARBOLSA for the
            // header, then ENV_INSERTARDETALLEBOLSA once per guide row. It returns the final bag
            // code.
            SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_INSERTARBOLSA", cnnDataBase_l);
            cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

            // The header is always written with state code 0, paired with the name "Registrada".
            SqlParameter parOficina = new SqlParameter("@CODESTBOL", SqlDbType.Int);
            parOficina.Value = 0;
            cmdComandoBaseSql.Parameters.Add(parOficina);

            SqlParameter parNomEstado = new SqlParameter("@NOMESTBOL", SqlDbType.VarChar, 50);
            parNomEstado.Value = "Registrada";
            cmdComandoBaseSql.Parameters.Add(parNomEstado);

            // Kept in a variable because the same parameter object is added again to the detail
            // command after the header runs.
            SqlParameter parOficinaBolsa = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parOficinaBolsa.Value = objOficina_l.Codigo;
            cmdComandoBaseSql.Parameters.Add(parOficinaBolsa);

            SqlParameter parPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parPaisDestino.Value = strPaisDestino_l;
            cmdComandoBaseSql.Parameters.Add(parPaisDestino);

            // Also reused in the detail step; its value is refreshed if the procedure returns a
            // new code.
            SqlParameter parCodigoBolsa = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parCodigoBolsa.Value = this.strCodigoBolsa_l;
            cmdComandoBaseSql.Parameters.Add(parCodigoBolsa);

            SqlParameter parPaisOrigen = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parPaisOrigen.Value = objOficina_l.Pais.Codigo;
            cmdComandoBaseSql.Parameters.Add(parPaisOrigen);

            SqlParameter parDepartamento = new SqlParameter("@CODDEP", SqlDbType.Int);
            parDepartamento.Value = objOficina_l.Ciudad.Departamento;
            cmdComandoBaseSql.Parameters.Add(parDepartamento);

            SqlParameter parCiudad = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
            parCiudad.Value = objOficina_l.Ciudad.Codigo;
            cmdComandoBaseSql.Parameters.Add(parCiudad);

            SqlParameter parCodigoRegional = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            parCodigoRegional.Value = objOficina_l.Regional.Codigo;
            cmdComandoBaseSql.Parameters.Add(parCodigoRegional);

            SqlParameter parFechaRegistro = new SqlParameter("@FECREGBOL", SqlDbType.DateTime);
            // The time comes from TraerHora for the office's country, not from the local clock.
            // The field is set before the insert runs, so FechaRegistro holds this value even if
            // the insert later fails.
            fecFechaRegistro_l = BraneTro.Utilidades.General.TraerHora(objOficina_l.Pais.Codigo);
            parFechaRegistro.Value = fecFechaRegistro_l;
            cmdComandoBaseSql.Parameters.Add(parFechaRegistro);

            SqlParameter parClientesConocidos = new SqlParameter("@INDCLICON", SqlDbType.Int);
            parClientesConocidos.Value = intClientesConocidos_l;
            cmdComandoBaseSql.Parameters.Add(parClientesConocidos);

            SqlParameter parTipoEntrega = new SqlParameter("@ENTDOM", SqlDbType.Int);
            parTipoEntrega.Value = intTipoEntrega_l;
            cmdComandoBaseSql.Parameters.Add(parTipoEntrega);

            SqlParameter parObservaciones = new SqlParameter("@OBSBOL", SqlDbType.VarChar, 1000);
            parObservaciones.IsNullable = true;
            // Null and empty are both sent as DBNull, so an empty text is never stored as an empty
            // string.
            if (strObservaciones_l != "" && strObservaciones_l != null)
                parObservaciones.Value = strObservaciones_l;
            else
                parObservaciones.Value = DBNull.Value;
            cmdComandoBaseSql.Parameters.Add(parObservaciones);

            SqlParameter parPesoSistema = new SqlParameter("@PESSIS", SqlDbType.Float);
            // Computed just before the insert from the rows in GuiasIncluidas. For example, rows
            // with PESPAQ 1.5 and 2.25 give 3.75, and an empty table gives 0.
            dblPesoSistema_l = TraerPesoContenido();
            parPesoSistema.Value = dblPesoSistema_l;
            cmdComandoBaseSql.Parameters.Add(parPesoSistema);

            SqlParameter parPesoReal = new SqlParameter("@PESREA", SqlDbType.Float);
            parPesoReal.Value = dblPesoReal_l;
            cmdComandoBaseSql.Parameters.Add(parPesoReal);

            SqlParameter parCodTipoEnv = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            parCodTipoEnv.Value = objTipoEnvio_l.Codigo;
            cmdComandoBaseSql.Parameters.Add(parCodTipoEnv);

            SqlParameter parNomTipoEnv = new SqlParameter("@NOMTIPENV", SqlDbType.VarChar, 50);
            parNomTipoEnv.Value = objTipoEnvio_l.Nombre;
            cmdComandoBaseSql.Parameters.Add(parNomTipoEnv);

            SqlParameter parGuiaMaestraRegional = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
            parGuiaMaestraRegional.IsNullable = true;
            if (strGuiaMaestra_l != "" && strGuiaMaestra_l != null) parGuiaMaestraRegional.Value = strGuiaMaestra_l;
            else parGuiaMaestraRegional.Value = DBNull.Value;
            cmdComandoBaseSql.Parameters.Add(parGuiaMaestraRegional);

            SqlParameter parCodTipoEmb = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
            parCodTipoEmb.Value = objTipoEmbolsado_l;
            cmdComandoBaseSql.Parameters.Add(parCodTipoEmb);

            // Output parameter that gets the stored bag code back. Its size of 50 matches @CODBOL.
            SqlParameter parParametroSalida = new SqlParameter("@NEWCODBOL", SqlDbType.VarChar, 50);
            parParametroSalida.Direction = ParameterDirection.Output;
            cmdComandoBaseSql.Parameters.Add(parParametroSalida);

            // The connection opens here, and the header, every detail row and every per-guide
            // update run in this one transaction.
            cnnDataBase_l.Open();
            SqlTransaction tx = cnnDataBase_l.BeginTransaction();
            cmdComandoBaseSql.Transaction = tx;

            try
            {
                //Ejecutar sentencia de inserción.
                cmdComandoBaseSql.ExecuteNonQuery();

                // When the procedure leaves the output null, the code the caller set is kept.
                // Otherwise both the field and parCodigoBolsa take the returned code, so the
                // detail rows, EmbolsarGuia and the observation text all use the stored code.
                if (parParametroSalida.Value != DBNull.Value)
                {
                    strCodigoBolsa_l = parParametroSalida.Value.ToString();
                    parCodigoBolsa.Value = this.strCodigoBolsa_l;
                }

                // Changing CommandText on the same command keeps its connection and its
                // transaction.
                cmdComandoBaseSql.CommandText = "ENV_INSERTARDETALLEBOLSA";
                cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

                // Clear drops the header parameters. Because a SqlParameter can belong to only one
                // collection at a time, clearing is also what allows parOficinaBolsa and
                // parCodigoBolsa to be added again below.
                cmdComandoBaseSql.Parameters.Clear();

                cmdComandoBaseSql.Parameters.Add(parOficinaBolsa);

                cmdComandoBaseSql.Parameters.Add(parCodigoBolsa);

                // The per-guide parameters are created once, and only their values change in each
                // pass of the loop.
                SqlParameter parOficinaGuia = new SqlParameter("@CODOFIGUI", SqlDbType.VarChar, 6);
                cmdComandoBaseSql.Parameters.Add(parOficinaGuia);

                SqlParameter parGuia = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                cmdComandoBaseSql.Parameters.Add(parGuia);

                SqlParameter parPesPaq = new SqlParameter("@PESPAQ", SqlDbType.Float);
                cmdComandoBaseSql.Parameters.Add(parPesPaq);


                // One detail insert plus bagging, observation and history per row. With an empty
                // table the header is still inserted and committed with no details.
                foreach (DataRow objFila_l in datGuias_l.Rows)
                {
                    parOficinaGuia.Value = objFila_l["CODOFI"];
                    parGuia.Value = objFila_l["CONGUI"];
                    parPesPaq.Value = objFila_l["PESPAQ"];

                    cmdComandoBaseSql.ExecuteNonQuery();
                    // Marks the guide as bagged in this bag, passing tx so the change commits or
                    // rolls back with the header.
                    Guia.EmbolsarGuia(tx, (string)objFila_l["CODOFI"], (string)objFila_l["CONGUI"], objOficina_l.Codigo, strCodigoBolsa_l);
                    ObservacionGuia objObservacionGuia = new ObservacionGuia();
                    // Each guide's observation records the bagged state and a text that carries
                    // the final bag code, for example "Registro incluido en el cierre Nro: "
                    // followed by that code.
                    EstadoGuia objEstado_l = EstadoGuia.EstadoEmbolsada();
                    objObservacionGuia.Oficina = (string)objFila_l["CODOFI"];
                    objObservacionGuia.ConsecutivoGuia = (string)objFila_l["CONGUI"];
                    objObservacionGuia.Observacion = "Registro incluido en el cierre Nro: " + strCodigoBolsa_l;
                    objObservacionGuia.Estado = objEstado_l.Codigo;
                    objObservacionGuia.UsuarioRegistro = intUserId;
                    // The observation is written through tx, so it is undone together with the bag
                    // if a later row fails.
                    objObservacionGuia.AdicionarObservacion(tx);
                    // The assigned user's orders are updated with the bagged state only when the
                    // observation still carries that state after AdicionarObservacion.
                    if (objObservacionGuia.Estado == objEstado_l.Codigo)
                        Seguridad.Usuario.ActualizarPedidosAsignados(this.UsuarioAsignado, objObservacionGuia.Estado);
                    // Writes the history entry for the guide with the bagged state, the origin
                    // country and UsuarioAsignado, inside tx.
                    HistoricoGuia.AdicionarUsuarioAsignado(tx, (string)objFila_l["CODOFI"], (string)objFila_l["CONGUI"], objEstado_l, objOficina_l.Pais.Codigo, this.UsuarioAsignado);
                }
                // The commit comes only after every row succeeds; then the connection is closed
                // and the stored code is returned.
                tx.Commit();
                cnnDataBase_l.Close();

                return strCodigoBolsa_l;
            }
            catch (Exception ex)
            {
                // Any failure rolls back the header, the detail rows and the per-guide updates
                // done through tx, closes the connection and rethrows the exception to the caller.
                tx.Rollback();
                cnnDataBase_l.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Sums PESPAQ over all guide rows. An empty table gives 0, and a row whose PESPAQ is not a
        /// boxed double throws InvalidCastException.
        /// </summary>
        private double TraerPesoContenido()
        {
            double dblPeso_l = 0;
            foreach (DataRow objFila_l in datGuias_l.Rows)
            {
                dblPeso_l += (double)objFila_l["PESPAQ"];
            }
            return dblPeso_l;
        }


        /// <summary>
        /// Trae las bolsas de una oficina, una Regional o un país destino.
        /// </summary>
        /// <param name="strPaisOrigen_p">País origen de las bolsas.</param>
        /// <param name="strPaisDestino_p">País destino de las bolsas.</param>
        /// <param name="strRegional_p">Código de la regional para la cual se van a elegir las bolsas.</param>
        /// <param name="strOficina_p">Código de la oficina donde se registraron las bolsas.</param>
        /// <returns>Dataset con las bolsas que cumplen las condiciones.</returns>
        public static DataSet TraerListado(string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p, string strOficina_p, int intEstadoBolsa_p)
        {
            //Componente de acceso a Datos.
            BDAcceso objDatos_l = new BDAcceso();
            //Objeto para obtener la conexión a la BD.
            SqlConnection cnnDataBase_l = objDatos_l.GetConnectionPVentas();

            // Lists bags filtered by origin country, destination country, regional, office and bag
            // state. The connection is never opened here because SqlDataAdapter.Fill opens a
            // closed connection and closes it again when it finishes.
            SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_GETLISTADOBOLSAS", cnnDataBase_l);
            cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

            SqlParameter parPaisOrigen = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parPaisOrigen.Value = strPaisOrigen_p;
            cmdComandoBaseSql.Parameters.Add(parPaisOrigen);

            SqlParameter parPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parPaisDestino.Value = strPaisDestino_p;
            cmdComandoBaseSql.Parameters.Add(parPaisDestino);

            SqlParameter parCodigoRegional = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            parCodigoRegional.Value = strRegional_p;
            cmdComandoBaseSql.Parameters.Add(parCodigoRegional);

            SqlParameter parOficina = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parOficina.Value = strOficina_p;
            cmdComandoBaseSql.Parameters.Add(parOficina);

            SqlParameter parEstadoBolsa = new SqlParameter("@CODESTBOL", SqlDbType.Int);
            parEstadoBolsa.Value = intEstadoBolsa_p;
            cmdComandoBaseSql.Parameters.Add(parEstadoBolsa);

            SqlDataAdapter daBolsas = new SqlDataAdapter(cmdComandoBaseSql);
            DataSet dsBolsas = new DataSet();

            // Callers read the result through the table name ENV_BOLSA.
            daBolsas.Fill(dsBolsas, "ENV_BOLSA");

            return dsBolsas;
        }

        /// <summary>
        /// Trae las bolsas de una oficina, una Regional o un país destino.
        /// </summary>
        /// <param name="strPaisOrigen_p">País origen de las bolsas.</param>
        /// <param name="strPaisDestino_p">País destino de las bolsas.</param>
        /// <param name="strRegional_p">Código de la regional para la cual se van a elegir las bolsas.</param>
        /// <returns>Dataset con las bolsas que cumplen las condiciones.</returns>
        public static DataSet TraerListado(string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p, int intEstadoBolsa_p, int intClienteConocido_p, int intTipoEmbolsado_p)
        {
            //Componente de acceso a Datos.
            BDAcceso objDatos_l = new BDAcceso();
            //Objeto para obtener la conexión a la BD.
            SqlConnection cnnDataBase_l = objDatos_l.GetConnectionPVentas();

            // This overload filters by regional, bag state, known-customer indicator and bagging
            // type instead of by office, and it calls ENV_GETLISTADOBOLSASREGIONAL. It returns the
            // same ENV_BOLSA table name.
            SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_GETLISTADOBOLSASREGIONAL", cnnDataBase_l);
            cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

            SqlParameter parPaisOrigen = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parPaisOrigen.Value = strPaisOrigen_p;
            cmdComandoBaseSql.Parameters.Add(parPaisOrigen);

            SqlParameter parPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parPaisDestino.Value = strPaisDestino_p;
            cmdComandoBaseSql.Parameters.Add(parPaisDestino);

            SqlParameter parCodigoRegional = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            parCodigoRegional.Value = strRegional_p;
            cmdComandoBaseSql.Parameters.Add(parCodigoRegional);

            SqlParameter parEstadoBolsa = new SqlParameter("@CODESTBOL", SqlDbType.Int);
            parEstadoBolsa.Value = intEstadoBolsa_p;
            cmdComandoBaseSql.Parameters.Add(parEstadoBolsa);

            SqlParameter parClienteConocido = new SqlParameter("@INDCLICON", SqlDbType.Int);
            parClienteConocido.Value = intClienteConocido_p;
            cmdComandoBaseSql.Parameters.Add(parClienteConocido);

            SqlParameter parTipoEmbolsado = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
            parTipoEmbolsado.Value = intTipoEmbolsado_p;
            cmdComandoBaseSql.Parameters.Add(parTipoEmbolsado);

            SqlDataAdapter daBolsas = new SqlDataAdapter(cmdComandoBaseSql);
            DataSet dsBolsas = new DataSet();

            daBolsas.Fill(dsBolsas, "ENV_BOLSA");

            return dsBolsas;
        }

        /// <summary>
        /// Despacha las bolsas que se van a embolsar como tal.
        /// </summary>
        /// <param name="objTransaccion_p">Objeto de transacción.</param>
        /// <param name="strOficinaBolsa_p">Oficina de la bolsa.</param>
        /// <param name="strCodigoBolsa_p">Código de la bolsa.</param>
        public static void DespacharBolsaOficina(SqlTransaction objTransaccion_p, string strOficinaBolsa_p, string strCodigoBolsa_p, string strDespacho_p)
        {
            // Dispatches a bag on the caller's transaction. Commit, rollback and connection state
            // are left to the caller. The bag row is updated first, and then its guides are
            // updated with the same office, code and dispatch number.
            try
            {
                SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_DESPACHARBOLSAOFI", objTransaccion_p.Connection);
                cmdComandoBaseSql.Transaction = objTransaccion_p;
                cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

                SqlParameter parOficinaDespacho = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                parOficinaDespacho.Value = strOficinaBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parOficinaDespacho);

                SqlParameter parCodigoBolsa = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parCodigoBolsa.Value = strCodigoBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parCodigoBolsa);

                SqlParameter parConsecutivoDespacho = new SqlParameter("@CONDES", SqlDbType.VarChar, 50);
                parConsecutivoDespacho.Value = strDespacho_p;
                cmdComandoBaseSql.Parameters.Add(parConsecutivoDespacho);

                SqlParameter parCodigoEstado = new SqlParameter("@CODESTBOL", SqlDbType.Int);
                // The bag state is always code 1, paired with the name "Despachada".
                parCodigoEstado.Value = 1;
                cmdComandoBaseSql.Parameters.Add(parCodigoEstado);

                SqlParameter parNombreEstado = new SqlParameter("@NOMESTBOL", SqlDbType.VarChar, 50);
                parNombreEstado.Value = "Despachada";
                cmdComandoBaseSql.Parameters.Add(parNombreEstado);

                cmdComandoBaseSql.ExecuteNonQuery();

                // The guides are updated only after the bag update returns, so a failure there
                // skips the guide step and the caller can roll back both.
                DespacharGuiaOficina(objTransaccion_p, strOficinaBolsa_p, strCodigoBolsa_p, strDespacho_p);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Despacha las guias de una bolsa 
        /// </summary>
        /// <param name="objTransaccion_p"></param>
        /// <param name="strOficinaBolsa_p"></param>
        /// <param name="strCodigoBolsa_p"></param>
        /// <param name="strDespacho_p"></param>
        public static void DespacharGuiaOficina(SqlTransaction objTransaccion_p, string strOficinaBolsa_p, string strCodigoBolsa_p, string strDespacho_p)
        {
            try
            {
                // Sets every guide of the bag to the state from EstadoGuia.EstadoDespachada and
                // links it to the dispatch number in @CONDES, on the caller's transaction.
                SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_DESPACHARGUIAOFI", objTransaccion_p.Connection);
                cmdComandoBaseSql.Transaction = objTransaccion_p;
                cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

                SqlParameter parCodOfBolsa = new SqlParameter("@CODOFIBOL", SqlDbType.VarChar, 6);
                parCodOfBolsa.Value = strOficinaBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parCodOfBolsa);

                SqlParameter parCodBol = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parCodBol.Value = strCodigoBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parCodBol);

                EstadoGuia objEstado_l = EstadoGuia.EstadoDespachada();
                SqlParameter parCodEst = new SqlParameter("@CODEST", SqlDbType.Int);
                parCodEst.Value = objEstado_l.Codigo;
                cmdComandoBaseSql.Parameters.Add(parCodEst);

                SqlParameter parNomEst = new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);
                parNomEst.Value = objEstado_l.Nombre;
                cmdComandoBaseSql.Parameters.Add(parNomEst);

                SqlParameter parConDes = new SqlParameter("@CONDES", SqlDbType.VarChar, 50);
                parConDes.Value = strDespacho_p;
                cmdComandoBaseSql.Parameters.Add(parConDes);

                cmdComandoBaseSql.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Incluye las bolsas que se van a embolsar en guías maestras.
        /// </summary>
        /// <param name="objTransaccion_p">Objeto de transacción.</param>
        /// <param name="strOficinaBolsa_p">Oficina de la bolsa.</param>
        /// <param name="strCodigoBolsa_p">Código de la bolsa.</param>
        public static void IncluirBolsaGuiaMaestra(SqlTransaction objTransaccion_p, string strOficinaBolsa_p, string strCodigoBolsa_p, string strRegional_p, string strDespacho_p)
        {
            try
            {
                // Marks the bag as included in a master guide, then does the same for its guides,
                // both on the caller's transaction. The 120-second timeout replaces the 30-second
                // default of SqlCommand.
                SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_ACTUALIZARESTADOBOLSA", objTransaccion_p.Connection);
                cmdComandoBaseSql.Transaction = objTransaccion_p;
                cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;
                cmdComandoBaseSql.CommandTimeout = 120;

                SqlParameter parOficinaDespacho = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                parOficinaDespacho.Value = strOficinaBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parOficinaDespacho);

                SqlParameter parCodigoBolsa = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parCodigoBolsa.Value = strCodigoBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parCodigoBolsa);

                SqlParameter parCodigoEstado = new SqlParameter("@CODESTBOL", SqlDbType.Int);
                // The bag state is always code 3, paired with the name "Incluida en Guía Maestra".
                parCodigoEstado.Value = 3;
                cmdComandoBaseSql.Parameters.Add(parCodigoEstado);

                SqlParameter parNombreEstado = new SqlParameter("@NOMESTBOL", SqlDbType.VarChar, 50);
                parNombreEstado.Value = "Incluida en Guía Maestra";
                cmdComandoBaseSql.Parameters.Add(parNombreEstado);

                cmdComandoBaseSql.ExecuteNonQuery();

                // The regional and dispatch values reach only the guide update, and are stored as
                // @CODREGGUIMAE and @CONDESREG.
                IncluirGuiasGuiaMaestra(objTransaccion_p, strOficinaBolsa_p, strCodigoBolsa_p, strRegional_p, strDespacho_p);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        /// <summary>
        /// Incluir las guías de la bolsa en la guia maestra.
        /// </summary>
        /// <param name="objTransaccion_p"></param>
        /// <param name="strOficinaBolsa_p"></param>
        /// <param name="strCodigoBolsa_p"></param>
        public static void IncluirGuiasGuiaMaestra(SqlTransaction objTransaccion_p, string strOficinaBolsa_p, string strCodigoBolsa_p, string strRegional_p, string strDespacho_p)
        {
            try
            {
                // Sets all guides of the bag to the IncluidaGuiaMaestra state and records the
                // regional and the regional dispatch number. It uses a 120-second timeout and the
                // caller's transaction.
                SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_INCLUIRGUIASGUIAMAESTRA", objTransaccion_p.Connection);
                cmdComandoBaseSql.Transaction = objTransaccion_p;
                cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;
                cmdComandoBaseSql.CommandTimeout = 120;

                SqlParameter parCodOfBolsa = new SqlParameter("@CODOFIBOL", SqlDbType.VarChar, 6);
                parCodOfBolsa.Value = strOficinaBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parCodOfBolsa);

                SqlParameter parCodBol = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parCodBol.Value = strCodigoBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parCodBol);

                EstadoGuia objEstado_l = EstadoGuia.IncluidaGuiaMaestra();
                SqlParameter parCodEst = new SqlParameter("@CODEST", SqlDbType.Int);
                parCodEst.Value = objEstado_l.Codigo;
                cmdComandoBaseSql.Parameters.Add(parCodEst);

                SqlParameter parNomEst = new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);
                parNomEst.Value = objEstado_l.Nombre;
                cmdComandoBaseSql.Parameters.Add(parNomEst);

                SqlParameter parCodReg = new SqlParameter("@CODREGGUIMAE", SqlDbType.VarChar, 5);
                parCodReg.Value = strRegional_p;
                cmdComandoBaseSql.Parameters.Add(parCodReg);

                SqlParameter parConDes = new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
                parConDes.Value = strDespacho_p;
                cmdComandoBaseSql.Parameters.Add(parConDes);

                cmdComandoBaseSql.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Annuls a bag in a transaction it owns. It first reads the current state and the
        /// suggested master guide, then sets the bag to code 6 "Registro Anulado" and adds an
        /// observation to each guide. Finally ENV_EXCLUIRGUIASBOLSA resets the guides to the
        /// initial state and assigns them to strOficinaGuias_p.
        /// </summary>
        public static void AnularBolsa(int intUserId, string strOficinaBolsa_p, string strCodigoBolsa_p, string strOficinaGuias_p)
        {
            // Both reads run on their own connections before the transaction starts, so they
            // return the bag as it was before annulment. A failure here stops the method before
            // any update.
            string estadoactual = GetEstadoBolsa(strOficinaBolsa_p, strCodigoBolsa_p);
            string guiaMaestraSug = GetGuiaMaestraSug(strOficinaBolsa_p, strCodigoBolsa_p);
            BRIDEVEL.Componentes.BD.BDAcceso objDatos_l = new BRIDEVEL.Componentes.BD.BDAcceso();
            System.Data.SqlClient.SqlConnection cnnDataBase_l = objDatos_l.GetConnectionPVentas();
            System.Data.SqlClient.SqlCommand cmdComandoBaseSql = new System.Data.SqlClient.SqlCommand("ENV_ACTUALIZARESTADOBOLSA", cnnDataBase_l);
            cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;
            System.Data.SqlClient.SqlParameter parOficinaBolsa = new System.Data.SqlClient.SqlParameter("@CODOFI", System.Data.SqlDbType.VarChar, 6);
            parOficinaBolsa.Value = strOficinaBolsa_p;
            cmdComandoBaseSql.Parameters.Add(parOficinaBolsa);

            SqlParameter parCodigoBolsa = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parCodigoBolsa.Value = strCodigoBolsa_p;
            cmdComandoBaseSql.Parameters.Add(parCodigoBolsa);

            SqlParameter parCodigoEstado = new SqlParameter("@CODESTBOL", SqlDbType.Int);
            // The annulled state is always code 6 with the name "Registro Anulado".
            parCodigoEstado.Value = 6;
            cmdComandoBaseSql.Parameters.Add(parCodigoEstado);

            SqlParameter parNombreEstado = new SqlParameter("@NOMESTBOL", SqlDbType.VarChar, 50);
            parNombreEstado.Value = "Registro Anulado";
            cmdComandoBaseSql.Parameters.Add(parNombreEstado);

            // The transaction starts only after the parameters are built and the two reads are
            // done.
            cnnDataBase_l.Open();
            SqlTransaction tx = cnnDataBase_l.BeginTransaction();
            cmdComandoBaseSql.Transaction = tx;

            try
            {
                // The bag state change is the first statement in tx, so a later failure in the
                // guide loop also undoes it.
                cmdComandoBaseSql.ExecuteNonQuery();

                cmdComandoBaseSql.Parameters.Clear();

                // The temporary Bolsa only carries the office and code for the guide lookup. Its
                // guide table is replaced with the rows read from the database.
                Bolsa objBolsa = new Bolsa();
                objBolsa.OficinaRegistro = new Oficina(Convert.ToString(strOficinaBolsa_p));
                objBolsa.Codigo = strCodigoBolsa_p;
                // The guide list is read by TraerGuiasAsociadasABolsa on its own connection, not
                // through tx. Its rows are expected to carry CODOFIGUI, CONGUI and CODEST.
                DataTable dtGuias_l = TraerGuiasAsociadasABolsa(objBolsa.OficinaRegistro.Codigo, objBolsa.Codigo).Tables[0];
                objBolsa.GuiasIncluidas = dtGuias_l;

                foreach (DataRow objFila_l in dtGuias_l.Rows)
                {
                    ObservacionGuia objObservacion_l = new ObservacionGuia();
                    objObservacion_l.Oficina = Convert.ToString(objFila_l["CODOFIGUI"]);
                    objObservacion_l.ConsecutivoGuia = Convert.ToString(objFila_l["CONGUI"]);
                    // Each observation names the bag code, its state before annulment, the office
                    // that receives the guides and the description of the suggested master guide
                    // from GuiaMaestra.GetDesGuiaMaestraSugerida.
                    objObservacion_l.Observacion = "Se anula Tula Nro. " + Convert.ToString(strCodigoBolsa_p) + "(" + estadoactual + ") - La guia se libera y queda para embolsar en la oficina " + strOficinaGuias_p + ", Guia Maestra Sugerida " + GuiaMaestra.GetDesGuiaMaestraSugerida(guiaMaestraSug);
                    // The observation keeps the guide's current state from CODEST; the reset to
                    // the initial state happens afterwards, in one call for the whole bag.
                    objObservacion_l.Estado = Convert.ToInt32(objFila_l["CODEST"]);
                    objObservacion_l.UsuarioRegistro = intUserId;
                    objObservacion_l.AdicionarObservacion(tx);
                    cmdComandoBaseSql.Parameters.Clear();
                }

                // The same command, still on tx, now releases all guides of the bag in one
                // procedure call.
                cmdComandoBaseSql.CommandText = "ENV_EXCLUIRGUIASBOLSA";

                // The variable now holds a new parameter named @CODOFIBOL. parCodigoBolsa is the
                // same object used for the state update and is added again after the earlier
                // Clear.
                parOficinaBolsa = new System.Data.SqlClient.SqlParameter("@CODOFIBOL", System.Data.SqlDbType.VarChar, 6);
                parOficinaBolsa.Value = strOficinaBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parOficinaBolsa);


                cmdComandoBaseSql.Parameters.Add(parCodigoBolsa);

                // Guides return to EstadoGuia.EstadoInicial and are assigned to strOficinaGuias_p
                // through @CODOFIASI.
                EstadoGuia objEstado_l = EstadoGuia.EstadoInicial();
                SqlParameter parCodigoEstado1 = new SqlParameter("@CODEST", System.Data.SqlDbType.Int);
                parCodigoEstado1.Value = objEstado_l.Codigo;
                cmdComandoBaseSql.Parameters.Add(parCodigoEstado1);

                SqlParameter parNombreEstado1 = new SqlParameter("@NOMEST", System.Data.SqlDbType.VarChar, 100);
                parNombreEstado1.Value = objEstado_l.Nombre;
                cmdComandoBaseSql.Parameters.Add(parNombreEstado1);

                SqlParameter parOficinaBolAsi = new System.Data.SqlClient.SqlParameter("@CODOFIASI", System.Data.SqlDbType.VarChar, 6);
                parOficinaBolAsi.Value = strOficinaGuias_p;
                cmdComandoBaseSql.Parameters.Add(parOficinaBolAsi);


                cmdComandoBaseSql.ExecuteNonQuery();

                // The state change, the observations and the guide release all commit together.
                tx.Commit();
                cnnDataBase_l.Close();
            }
            catch (Exception ex)
            {
                // On any failure everything done through tx is rolled back, the connection is
                // closed and the exception is rethrown.
                tx.Rollback();
                cnnDataBase_l.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Returns the bag's current state as text on a connection it opens itself, and closes it
        /// in finally even when the call throws. When the procedure returns no row, ExecuteScalar
        /// gives null and ToString throws NullReferenceException. A database NULL comes back as
        /// DBNull, whose ToString is an empty string.
        /// </summary>
        private static string GetEstadoBolsa(string strOficinaBolsa_p, string strCodigoBolsa_p)
        {
            BDAcceso objDatos_l = new BDAcceso();
            SqlConnection cnnDataBase_l = objDatos_l.GetConnectionPVentas();
            SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_GETESTADOBOLSA", cnnDataBase_l);
            cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;
            SqlParameter parCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parCODOFI.Value = strOficinaBolsa_p;
            cmdComandoBaseSql.Parameters.Add(parCODOFI);
            SqlParameter parCODBOL = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parCODBOL.Value = strCodigoBolsa_p;
            cmdComandoBaseSql.Parameters.Add(parCODBOL);
            cnnDataBase_l.Open();
            try
            {
                return cmdComandoBaseSql.ExecuteScalar().ToString();
            }
            finally
            {
                cnnDataBase_l.Close();
            }
        }

        /// <summary>
        /// Same pattern as GetEstadoBolsa for the suggested master guide code. A NULL column gives
        /// an empty string, and no row at all makes ToString throw.
        /// </summary>
        private static string GetGuiaMaestraSug(string strOficinaBolsa_p, string strCodigoBolsa_p)
        {
            BDAcceso objDatos_l = new BDAcceso();
            SqlConnection cnnDataBase_l = objDatos_l.GetConnectionPVentas();
            SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_GETGUIAMAESTRASUG", cnnDataBase_l);
            cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;
            SqlParameter parCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parCODOFI.Value = strOficinaBolsa_p;
            cmdComandoBaseSql.Parameters.Add(parCODOFI);
            SqlParameter parCODBOL = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parCODBOL.Value = strCodigoBolsa_p;
            cmdComandoBaseSql.Parameters.Add(parCODBOL);
            cnnDataBase_l.Open();
            try
            {
                return cmdComandoBaseSql.ExecuteScalar().ToString();
            }
            finally
            {
                cnnDataBase_l.Close();
            }
        }

        /// <summary>
        /// Liberar las bolsas que se van a embolsar.
        /// </summary>
        /// <param name="objTransaccion_p">Objeto de transacción.</param>
        /// <param name="strOficinaBolsa_p">Oficina de la bolsa.</param>
        /// <param name="strCodigoBolsa_p">Código de la bolsa.</param>
        public static void CambiarEstadoBolsa(SqlTransaction objTransaccion_p, string strOficinaBolsa_p, string strCodigoBolsa_p, int intEstadoBolsa_p, string strNombreEstado_p)
        {
            // Sets any state code and name the caller supplies on the bag row only, inside the
            // caller's transaction. The bag's guides are not touched.
            try
            {
                SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_ACTUALIZARESTADOBOLSA", objTransaccion_p.Connection);
                cmdComandoBaseSql.Transaction = objTransaccion_p;
                cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

                SqlParameter parOficinaBolsa = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                parOficinaBolsa.Value = strOficinaBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parOficinaBolsa);

                SqlParameter parCodigoBolsa = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parCodigoBolsa.Value = strCodigoBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parCodigoBolsa);

                SqlParameter parCodigoEstado = new SqlParameter("@CODESTBOL", SqlDbType.Int);
                parCodigoEstado.Value = intEstadoBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parCodigoEstado);

                SqlParameter parNombreEstado = new SqlParameter("@NOMESTBOL", SqlDbType.VarChar, 50);
                parNombreEstado.Value = strNombreEstado_p;
                cmdComandoBaseSql.Parameters.Add(parNombreEstado);

                cmdComandoBaseSql.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Excluye las guías de una bolsa.
        /// </summary>
        /// <param name="objTransaccion_p"></param>
        /// <param name="strOficinaBolsa_p"></param>
        /// <param name="strCodigoBolsa_p"></param>
        private void ExcluirGuiasBolsa(SqlTransaction objTransaccion_p, string strOficinaBolsa_p, string strCodigoBolsa_p)
        {
            try
            {
                // Calls the same procedure as IncluirGuiasGuiaMaestra, but with the guide state
                // from EstadoDespachada and DBNull for the regional and the regional dispatch
                // number, on the caller's transaction.
                SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_INCLUIRGUIASGUIAMAESTRA", objTransaccion_p.Connection);
                cmdComandoBaseSql.Transaction = objTransaccion_p;
                cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

                SqlParameter parCodOfGui = new SqlParameter("@CODOFIBOL", SqlDbType.VarChar, 6);
                parCodOfGui.Value = strOficinaBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parCodOfGui);

                SqlParameter parCodBol = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parCodBol.Value = strCodigoBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parCodBol);

                EstadoGuia objEstado_l = EstadoGuia.EstadoDespachada();
                SqlParameter parCodEst = new SqlParameter("@CODEST", SqlDbType.Int);
                parCodEst.Value = objEstado_l.Codigo;
                cmdComandoBaseSql.Parameters.Add(parCodEst);

                SqlParameter parNomEst = new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);
                parNomEst.Value = objEstado_l.Nombre;
                cmdComandoBaseSql.Parameters.Add(parNomEst);

                SqlParameter parCodReg = new SqlParameter("@CODREGGUIMAE", SqlDbType.VarChar, 5);
                parCodReg.IsNullable = true;
                parCodReg.Value = DBNull.Value;
                cmdComandoBaseSql.Parameters.Add(parCodReg);

                SqlParameter parConDes = new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
                parConDes.IsNullable = true;
                parConDes.Value = DBNull.Value;
                cmdComandoBaseSql.Parameters.Add(parConDes);

                cmdComandoBaseSql.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Excluir las guías de la bolsa de la guia maestra.
        /// </summary>
        /// <param name="objTransaccion_p"></param>
        /// <param name="strOficinaBolsa_p"></param>
        /// <param name="strCodigoBolsa_p"></param>
        public static void ExcluirGuiasGuiaMaestra(SqlTransaction objTransaccion_p, string strOficinaBolsa_p, string strCodigoBolsa_p)
        {
            try
            {
                // Returns the bag's guides from a master guide by calling
                // ENV_INCLUIRGUIASGUIAMAESTRA with the dispatched state and DBNull in
                // @CODREGGUIMAE and @CONDESREG. Unlike IncluirGuiasGuiaMaestra it keeps the
                // default command timeout.
                SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_INCLUIRGUIASGUIAMAESTRA", objTransaccion_p.Connection);
                cmdComandoBaseSql.Transaction = objTransaccion_p;
                cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

                SqlParameter parCodOfGui = new SqlParameter("@CODOFIBOL", SqlDbType.VarChar, 6);
                parCodOfGui.Value = strOficinaBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parCodOfGui);

                SqlParameter parCodBol = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parCodBol.Value = strCodigoBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parCodBol);

                EstadoGuia objEstado_l = EstadoGuia.EstadoDespachada();
                SqlParameter parCodEst = new SqlParameter("@CODEST", SqlDbType.Int);
                parCodEst.Value = objEstado_l.Codigo;
                cmdComandoBaseSql.Parameters.Add(parCodEst);

                SqlParameter parNomEst = new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);
                parNomEst.Value = objEstado_l.Nombre;
                cmdComandoBaseSql.Parameters.Add(parNomEst);

                SqlParameter parCodReg = new SqlParameter("@CODREGGUIMAE", SqlDbType.VarChar, 5);
                parCodReg.IsNullable = true;
                parCodReg.Value = DBNull.Value;
                cmdComandoBaseSql.Parameters.Add(parCodReg);

                SqlParameter parConDes = new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
                parConDes.IsNullable = true;
                parConDes.Value = DBNull.Value;
                cmdComandoBaseSql.Parameters.Add(parConDes);

                cmdComandoBaseSql.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Marcar las guias embolsadas como en despacho.
        /// </summary>
        /// <param name="objTransaccion_p"></param>
        /// <param name="strOficinaBolsa_p"></param>
        /// <param name="strCodigoBolsa_p"></param>
        public static void CambiarEstadoGuiasBolsa(SqlTransaction objTransaccion_p, string strOficinaBolsa_p, string strCodigoBolsa_p, EstadoGuia objEstado_p)
        {
            try
            {
                // Sets every guide of the bag to the code and name of objEstado_p, on the caller's
                // transaction. A null objEstado_p throws before the command runs.
                SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_ACTUALIZAESTADOGUIASBOLSA", objTransaccion_p.Connection);
                cmdComandoBaseSql.Transaction = objTransaccion_p;
                cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

                SqlParameter parOficinaGuiasBolsa = new SqlParameter("@CODOFIBOL", SqlDbType.VarChar, 6);
                parOficinaGuiasBolsa.Value = strOficinaBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parOficinaGuiasBolsa);

                SqlParameter parCodigoBolsa = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parCodigoBolsa.Value = strCodigoBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parCodigoBolsa);

                SqlParameter parEstadoGuia = new SqlParameter("@CODEST", SqlDbType.Int);
                parEstadoGuia.Value = objEstado_p.Codigo;
                cmdComandoBaseSql.Parameters.Add(parEstadoGuia);

                SqlParameter parNombreGuia = new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);
                parNombreGuia.Value = objEstado_p.Nombre;
                cmdComandoBaseSql.Parameters.Add(parNombreGuia);

                cmdComandoBaseSql.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Trae el dataset con los datos de la bolsa.
        /// </summary>
        /// <param name="strOficina_p">Oficina registro de la bolsa.</param>
        /// <param name="strConsecutivo_p">Consecutivo del cargue de las bolsas.</param>
        /// <returns>Dataset con los registros de la bolsa y las guías de que la compoen.</returns>
        public static DataSet TraerDatosBolsa(string strOficina_p, string strConsecutivo_p)
        {
            // Fills two tables from one command: the header into ENV_BOLSA, and after CommandText
            // changes, the guides into ENV_BOLSADET. Both calls use the same @CODOFI and @CODBOL
            // values.
            BDAcceso objDatos_l = new BDAcceso();
            SqlConnection cnnDataBase_l = objDatos_l.GetConnectionPVentas();

            SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_GETBOLSA", cnnDataBase_l);
            cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

            SqlParameter parOficinaBolsa = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parOficinaBolsa.Value = strOficina_p;
            cmdComandoBaseSql.Parameters.Add(parOficinaBolsa);

            SqlParameter parCodigoBolsa = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parCodigoBolsa.Value = strConsecutivo_p;
            cmdComandoBaseSql.Parameters.Add(parCodigoBolsa);

            DataSet dsGuias = new DataSet();
            SqlDataAdapter daGuias = new SqlDataAdapter(cmdComandoBaseSql);
            daGuias.Fill(dsGuias, "ENV_BOLSA");

            // The adapter holds this same command object as its SelectCommand, so changing
            // CommandText makes the second Fill run ENV_GETGUIASBOLSA. Each Fill opens and closes
            // the connection itself.
            cmdComandoBaseSql.CommandText = "ENV_GETGUIASBOLSA";
            daGuias.Fill(dsGuias, "ENV_BOLSADET");
            return dsGuias;
        }

        /// <summary>
        /// Valida que el estado de la bolsa sea difernete a la bolsa.
        /// </summary>
        /// <param name="strOficina_p"></param>
        /// <param name="strConsecutivo_p"></param>
        /// <param name="pEstado"></param>
        /// <returns></returns>
        public static bool ValidarDifEstadoBolsa(string strOficina_p, string strConsecutivo_p, int pEstado)
        {
            // Returns true when the stored CODESTBOL differs from pEstado; for example, stored 1
            // and pEstado 3 give true. With no header row, Rows[0] throws. The cast needs the
            // column to be an int that is not null.
            DataSet dsBolsa_l = TraerDatosBolsa(strOficina_p, strConsecutivo_p);
            return ((int)dsBolsa_l.Tables["ENV_BOLSA"].Rows[0]["CODESTBOL"]) != pEstado;
        }

        /// <summary>
        /// Trae las guías de una bolsa.
        /// </summary>
        /// <param name="strOficina_p">Oficina de registro de la bolsa.</param>
        /// <param name="strConsecutivo_p">Código de la bolsa.</param>
        /// <returns>Las guías relacionadas a la bolsa.</returns>
        public static DataSet TraerGuiasAsociadasABolsa(string strOficina_p, string strConsecutivo_p)
        {
            // Reads only the guides of the bag, into a table named ENV_GETGUIASBOLSA. AnularBolsa
            // reads it by position as Tables[0].
            BDAcceso objDatos_l = new BDAcceso();
            SqlConnection cnnDataBase_l = objDatos_l.GetConnectionPVentas();

            SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_GETGUIASBOLSA", cnnDataBase_l);
            cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

            SqlParameter parOficinaBolsa = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parOficinaBolsa.Value = strOficina_p;
            cmdComandoBaseSql.Parameters.Add(parOficinaBolsa);

            SqlParameter parCodigoBolsa = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parCodigoBolsa.Value = strConsecutivo_p;
            cmdComandoBaseSql.Parameters.Add(parCodigoBolsa);

            DataSet dsGuias = new DataSet();
            SqlDataAdapter daGuias = new SqlDataAdapter(cmdComandoBaseSql);
            daGuias.Fill(dsGuias, "ENV_GETGUIASBOLSA");
            return dsGuias;
        }

        /// <summary>
        /// Returns the bag's guides that are in the state intEstadoGuia_p, in table ENV_BOLSADET,
        /// using its own connection opened and closed by Fill.
        /// </summary>
        public static DataSet TraerGuiasBolsaEstado(string strOficina_p, string strBolsa_p, int intEstadoGuia_p)
        {
            BDAcceso objDatos_l = new BDAcceso();
            SqlConnection cnnDataBase_l = objDatos_l.GetConnectionPVentas();

            SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_GETGUIASBOLSAESTADO", cnnDataBase_l);
            cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

            SqlParameter parOficina = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parOficina.Value = strOficina_p;
            cmdComandoBaseSql.Parameters.Add(parOficina);

            SqlParameter parBolsa = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parBolsa.Value = strBolsa_p;
            cmdComandoBaseSql.Parameters.Add(parBolsa);

            SqlParameter parEstadoGuia = new SqlParameter("@CODEST", SqlDbType.Int);
            parEstadoGuia.Value = intEstadoGuia_p;
            cmdComandoBaseSql.Parameters.Add(parEstadoGuia);

            DataSet dsRetornar = new DataSet();
            SqlDataAdapter daGuias = new SqlDataAdapter(cmdComandoBaseSql);
            daGuias.Fill(dsRetornar, "ENV_BOLSADET");
            return dsRetornar;
        }

        /// <summary>
        /// Runs the same query on the caller's transaction and connection, so it sees changes
        /// already made in that transaction. Fill leaves an open connection open.
        /// </summary>
        public static DataSet TraerGuiasBolsaEstado(SqlTransaction objTransaccion_p, string strOficina_p, string strBolsa_p, int intEstadoGuia_p)
        {
            BDAcceso objDatos_l = new BDAcceso();
            SqlConnection cnnDataBase_l = objDatos_l.GetConnectionPVentas();

            SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_GETGUIASBOLSAESTADO", objTransaccion_p.Connection, objTransaccion_p);
            cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

            SqlParameter parOficina = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parOficina.Value = strOficina_p;
            cmdComandoBaseSql.Parameters.Add(parOficina);

            SqlParameter parBolsa = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parBolsa.Value = strBolsa_p;
            cmdComandoBaseSql.Parameters.Add(parBolsa);

            SqlParameter parEstadoGuia = new SqlParameter("@CODEST", SqlDbType.Int);
            parEstadoGuia.Value = intEstadoGuia_p;
            cmdComandoBaseSql.Parameters.Add(parEstadoGuia);

            DataSet dsRetornar = new DataSet();
            SqlDataAdapter daGuias = new SqlDataAdapter(cmdComandoBaseSql);
            daGuias.Fill(dsRetornar, "ENV_BOLSADET");
            return dsRetornar;
        }

        public static void CambiarCodigoBolsa(string strPais_p, string strOficinaBolsa_p, string strCodigoBolsa_p, string strNurvoCodigoBolsa_p)
        {
            try
            {
                BDAcceso objDatos_l = new BDAcceso();
                SqlConnection cnnDataBase_l = objDatos_l.GetConnectionPVentas();

                SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_CAMBIARNUMEROBOLSA", cnnDataBase_l);
                cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

                SqlParameter parCodPais = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
                parCodPais.Value = strPais_p;
                cmdComandoBaseSql.Parameters.Add(parCodPais);

                SqlParameter parOficinaBolsa = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                parOficinaBolsa.Value = strOficinaBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parOficinaBolsa);

                SqlParameter parCodigoBo = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parCodigoBo.Value = strCodigoBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parCodigoBo);

                SqlParameter parCodBolrea = new SqlParameter("@CODBOLREA", SqlDbType.VarChar, 50);
                parCodBolrea.Value = strNurvoCodigoBolsa_p;
                cmdComandoBaseSql.Parameters.Add(parCodBolrea);

                cnnDataBase_l.Open();
                cmdComandoBaseSql.ExecuteNonQuery();
                cnnDataBase_l.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static DataSet RecuperarBolsasBusqueda(string strPais_p, string strRegional_p, string strOficina_p,
                                                     DateTime fecha_p, DateTime fechafinal_p, string strCodbol_p,
                                                     string strOrden_p, string strGuiaMaestra)
        {
            BDAcceso objDatos_l = new BDAcceso();
            SqlConnection cnnDataBase_l = objDatos_l.GetConnectionPVentas();

            SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_GETBOLSASBUS", cnnDataBase_l);
            cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodPai = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parCodPai.Value = strPais_p;
            cmdComandoBaseSql.Parameters.Add(parCodPai);

            SqlParameter parCodReg = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            parCodReg.Value = strRegional_p;
            cmdComandoBaseSql.Parameters.Add(parCodReg);

            SqlParameter parCodOfi = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parCodOfi.Value = strOficina_p;
            cmdComandoBaseSql.Parameters.Add(parCodOfi);

            // DateTime.MinValue means that no start date was given, and the parameter is then left
            // out of the call. @FECFINAL below follows the same rule.
            if (fecha_p != DateTime.MinValue)
            {
                SqlParameter parFec = new SqlParameter("@FECREGBOL", SqlDbType.DateTime);
                parFec.Value = fecha_p;
                cmdComandoBaseSql.Parameters.Add(parFec);
            }

            if (fechafinal_p != DateTime.MinValue)
            {
                SqlParameter parFecFinal = new SqlParameter("@FECFINAL", SqlDbType.DateTime);
                parFecFinal.Value = fechafinal_p;
                cmdComandoBaseSql.Parameters.Add(parFecFinal);
            }

            SqlParameter parCod = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parCod.Value = strCodbol_p;
            cmdComandoBaseSql.Parameters.Add(parCod);

            SqlParameter parOr = new SqlParameter("@ORDEN", SqlDbType.VarChar, 200);
            parOr.Value = strOrden_p;
            cmdComandoBaseSql.Parameters.Add(parOr);

            SqlParameter parGuiMa = new SqlParameter("@CODGUIMAE", System.Data.SqlDbType.VarChar, 50);
            parGuiMa.Value = strGuiaMaestra;
            cmdComandoBaseSql.Parameters.Add(parGuiMa);

            SqlDataAdapter daBolsas = new SqlDataAdapter(cmdComandoBaseSql);
            DataSet dsBolsas = new DataSet();

            daBolsas.Fill(dsBolsas, "ENV_BOLSASBUS");

            return dsBolsas;
        }

        /// <summary>
        /// Adicionar Cabecera y detalle del cargue de las bolsas de acuerdo a lo ingresado.
        /// </summary>
        /// <returns>Código de del cargue creado.</returns>
        public string AgregarGuiasCargue(ref SqlTransaction objSqlTransaction_p, int intUserId, string strCodCargue, int intCantGuias, double dbTotal)
        {
            //Componente de acceso a Datos.
            BRIDEVEL.Componentes.BD.BDAcceso objDatos_l = new BRIDEVEL.Componentes.BD.BDAcceso();
            //Objeto para obtener la conexión a la BD.
            System.Data.SqlClient.SqlConnection cnnDataBase_l = objSqlTransaction_p != null ? objSqlTransaction_p.Connection : objDatos_l.GetConnectionPVentas();
            // The method owns the transaction only when the caller passes null. In that case it
            // opens the connection, begins and ends the transaction and closes the connection.
            // Otherwise it runs on the caller's connection and leaves commit, rollback and closing
            // to the caller. The ref parameter is never reassigned.
            bool blnTransaccionPropia_l = objSqlTransaction_p == null;

            SqlCommand cmdComandoBaseSql = new SqlCommand("ENV_AGREGARGUIACARGUE", cnnDataBase_l);
            cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

            if (objOficina_l != null)
            {
                SqlParameter parOficina = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                parOficina.Value = objOficina_l.Codigo;
                cmdComandoBaseSql.Parameters.Add(parOficina);
            }

            // The load time comes from the local clock with DateTime.Now, unlike Adicionar, which
            // uses TraerHora for the office's country.
            SqlParameter parFecReg = new SqlParameter("@FECREG", SqlDbType.DateTime);
            parFecReg.Value = DateTime.Now;
            cmdComandoBaseSql.Parameters.Add(parFecReg);

            SqlParameter parNumGuias = new SqlParameter("@CANTGUIAS", SqlDbType.Int);
            parNumGuias.Value = intCantGuias;
            cmdComandoBaseSql.Parameters.Add(parNumGuias);

            SqlParameter parTotal = new SqlParameter("@TOTAL", SqlDbType.Float);
            parTotal.Value = dbTotal;
            cmdComandoBaseSql.Parameters.Add(parTotal);

            SqlParameter parCodCargue = new SqlParameter("@CODCARGUE", SqlDbType.VarChar, 20);
            parCodCargue.Value = strCodCargue;
            cmdComandoBaseSql.Parameters.Add(parCodCargue);

            // A caller's transaction brings its own open connection, so only the method's own
            // connection is opened here.
            if (blnTransaccionPropia_l) cnnDataBase_l.Open();
            SqlTransaction tx = blnTransaccionPropia_l ? cnnDataBase_l.BeginTransaction() : objSqlTransaction_p;
            cmdComandoBaseSql.Transaction = tx;

            try
            {
                //Ejecutar sentencia de inserción.
                cmdComandoBaseSql.ExecuteNonQuery();

                // After the header, one ENV_INSERTARDETALLELECARGUE call runs per guide row on the
                // same command and transaction.
                cmdComandoBaseSql.CommandText = "ENV_INSERTARDETALLELECARGUE";
                cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

                cmdComandoBaseSql.Parameters.Clear();

                SqlParameter parCodigoCargue = new SqlParameter("@CODCARGUE", SqlDbType.VarChar, 50);
                cmdComandoBaseSql.Parameters.Add(parCodigoCargue);

                SqlParameter parOficinaGuia = new SqlParameter("@CODOFIGUI", SqlDbType.VarChar, 6);
                cmdComandoBaseSql.Parameters.Add(parOficinaGuia);

                SqlParameter parGuia = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                cmdComandoBaseSql.Parameters.Add(parGuia);


                // Only CODOFI and CONGUI are sent for each row; PESPAQ is not used for loads. With
                // an empty table only the header is written.
                foreach (DataRow objFila_l in datGuias_l.Rows)
                {
                    parCodigoCargue.Value = strCodCargue;
                    parOficinaGuia.Value = objFila_l["CODOFI"];
                    parGuia.Value = objFila_l["CONGUI"];
                    cmdComandoBaseSql.ExecuteNonQuery();
                }

                // With a caller's transaction nothing is committed here, and the returned code is
                // just the strCodCargue that was passed in.
                if (blnTransaccionPropia_l)
                {
                    tx.Commit();
                    cnnDataBase_l.Close();
                }
                return strCodCargue;
            }
            catch (Exception ex)
            {
                // With a caller's transaction the exception is rethrown without a rollback, so the
                // caller must roll back.
                if (blnTransaccionPropia_l)
                {
                    tx.Rollback();
                    cnnDataBase_l.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// Trae el dataset con los datos del cargue.
        /// </summary>
        /// <param name="strOficina_p">Oficina registro del cargue.</param>
        /// <param name="strConsecutivo_p">Consecutivo del cargue y las guias que lo compone.</param>
        /// <returns>Dataset con los registros del cargue y las guías de que la compoen.</returns>
        public static DataSet TraerDatosCargue(string strOficina_p, string strConsecutivo_p)
        {
            // Reads a load header with EV_GETCARGUE into table EV_GETCARGUE, then, on the same
            // command with its text changed, reads its guides with ENV_GETGUIASCARGUE into
            // EV_GETCARGUEDET.
            BDAcceso objDatos_l = new BDAcceso();
            SqlConnection cnnDataBase_l = objDatos_l.GetConnectionPVentas();

            SqlCommand cmdComandoBaseSql = new SqlCommand("EV_GETCARGUE", cnnDataBase_l);
            cmdComandoBaseSql.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodigoofi = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parCodigoofi.Value = strOficina_p;
            cmdComandoBaseSql.Parameters.Add(parCodigoofi);

            SqlParameter parCodigocargue = new SqlParameter("@CODCARGUE", SqlDbType.VarChar, 50);
            parCodigocargue.Value = strConsecutivo_p;
            cmdComandoBaseSql.Parameters.Add(parCodigocargue);

            DataSet dsGuias = new DataSet();
            SqlDataAdapter daGuias = new SqlDataAdapter(cmdComandoBaseSql);
            daGuias.Fill(dsGuias, "EV_GETCARGUE");

            cmdComandoBaseSql.CommandText = "ENV_GETGUIASCARGUE";
            daGuias.Fill(dsGuias, "EV_GETCARGUEDET");

            return dsGuias;
        }
        
        public static void TransmitirBolsaRegional(SqlTransaction objTransaccion_p, string strOficina_p, string strBolsa_p, string strRegionalDestino_p)
        {
            SqlCommand objComando_l = new SqlCommand("ENV_CAMBIARREGIONALBOLSA", objTransaccion_p.Connection);
            objComando_l.Transaction = objTransaccion_p;
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodOfi = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parCodOfi.Value = strOficina_p;
            objComando_l.Parameters.Add(parCodOfi);

            SqlParameter parCodBol = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parCodBol.Value = strBolsa_p;
            objComando_l.Parameters.Add(parCodBol);

            SqlParameter parCodReg = new SqlParameter("@CODREGREA", SqlDbType.VarChar, 5);
            parCodReg.Value = strRegionalDestino_p;
            objComando_l.Parameters.Add(parCodReg);

            try
            {
                Int32 filas = objComando_l.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
