using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using BraneTro.Clases.Administracion;
using BraneTro.Clases.Productos;

namespace BraneTro.Clases.Envios
{
    /// <summary>
    /// Clase de las Guias de Transferencias de la oficina.
    /// </summary>
    public class TransferenciaGuia
    {
        #region Atributos

        private Oficina objOficina_l;
        private string strPaisDestino_l;
        private string strCodigoTransferenciaGuia_l;
        private TipoEnvio objTipoEnvio_l;
        private string strObservaciones_l;
        private DateTime fecFechaRegistro_l;
        private Oficina objOficinaDestino_l;

        /// <summary>
        /// Guias que se le transferiran a la oficina destino
        /// </summary>
        private DataTable datGuias_l = new DataTable("GUIASTRANSFERENCIA");

        #endregion Atributos

        #region Propiedades

        /// <summary>
        /// Oficina que registra la guia de transferencia
        /// </summary>
        public Oficina OficinaRegistro
        {
            get { return objOficina_l; }
            set { objOficina_l = value; }
        }

        /// <summary>
        /// Pais destino de la transferencia de Guia
        /// </summary>
        public string PaisDestino
        {
            get { return strPaisDestino_l; }
            set { strPaisDestino_l = value; }
        }

        /// <summary>
        /// Consecutivo de la transferencia Guia
        /// </summary>
        public string Codigo
        {
            get { return strCodigoTransferenciaGuia_l; }
            set { strCodigoTransferenciaGuia_l = value; }
        }

        /// <summary>
        /// Tipo envio de la transferencia.
        /// </summary>
        public TipoEnvio TipoEnvioTransferenciaGuia
        {
            get { return objTipoEnvio_l; }
            set { objTipoEnvio_l = value; }
        }

        /// <summary>
        /// Observaciones de la transferencia de los productos.
        /// </summary>
        public string Observaciones
        {
            get { return strObservaciones_l; }
            set { strObservaciones_l = value; }
        }

        /// <summary>
        /// Fecha de registro de la transferencia
        /// </summary>
        public DateTime FechaRegistro
        {
            // There is no setter; Adicionar fills this just before the insert, so until then it
            // holds the default DateTime.
            get { return fecFechaRegistro_l; }
        }

        /// <summary>
        /// Oficina a la cual se le realizara la transferencia
        /// </summary>
        public Oficina OficinaDestino
        {
            get { return objOficinaDestino_l; }
            set { objOficinaDestino_l = value; }
        }

        /// <summary>
        /// Guias que se le realizaran la transferencia
        /// </summary>
        public DataTable GuiasIncluidas
        {
            get { return datGuias_l; }
            // A replacement table must keep the CODOFIGUI, CONGUI and PESPAQ columns, because
            // Adicionar reads each row by those names.
            set { datGuias_l = value; }
        }

        #endregion Propiedades

        #region Constructores

        /// <summary>
        /// Constructor, inicializa la tabla de las guias transferencia
        /// </summary>
        public TransferenciaGuia()
        {
            // These three column names are the ones Adicionar reads per row. Rows with null
            // CODOFIGUI or CONGUI fail the string casts there and roll back the whole transfer.
            datGuias_l = new DataTable("GUIASTRANSFERENCIA");
            datGuias_l.Columns.Add("CODOFIGUI", typeof(string));
            datGuias_l.Columns.Add("CONGUI", typeof(string));
            datGuias_l.Columns.Add("PESPAQ", typeof(double));
        }

        #endregion Constructores

        #region Metodos

        /// <summary>
        /// Graba la transferencia y actualiza los estados de la guias involucra en ella.
        /// La oficina a la que se le transfiere puede recibirla digitando en ella el consecutivo, no tiene que indicar oficina envio.
        /// </summary>
        public void Adicionar()
        {
            // Definir el objeto
            BDAcceso objAccesoBDV_l = new BDAcceso();
            // Asignar un objeto de tipo conexión sql.
            SqlConnection sqlConexion_l = objAccesoBDV_l.GetConnectionPVentas();
            // Objeto de la el sql commans
            SqlCommand sqlComando_l = new SqlCommand("ENV_INSERTARTRANSFERENCIAGUIA", sqlConexion_l);
            sqlComando_l.CommandType = CommandType.StoredProcedure;

            // Parámetro de la oficina que registra la transferencia.
            SqlParameter parOficina_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            // All the OficinaRegistro, OficinaDestino, Pais, Ciudad and Regional references are
            // read here, before the connection opens. A null one throws with no transaction to
            // undo.
            parOficina_l.Value = objOficina_l.Codigo;
            sqlComando_l.Parameters.Add(parOficina_l);

            // Parámetro de pais destino de la transferencia
            SqlParameter parPaisDestino_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parPaisDestino_l.Value = strPaisDestino_l;
            sqlComando_l.Parameters.Add(parPaisDestino_l);

            // Parámetro del pais origen de la transferencia
            SqlParameter parPaisOrigen_l = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parPaisOrigen_l.Value = objOficina_l.Pais.Codigo;
            sqlComando_l.Parameters.Add(parPaisOrigen_l);

            // Parámetro del departamento
            SqlParameter parCiudad_l = new SqlParameter("@CODDEP", SqlDbType.Int);
            parCiudad_l.Value = objOficina_l.Ciudad.Departamento;
            sqlComando_l.Parameters.Add(parCiudad_l);

            // Parámetro de la ciudad
            SqlParameter parDepartamento_l = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            parDepartamento_l.Value = objOficina_l.Ciudad.Codigo;
            sqlComando_l.Parameters.Add(parDepartamento_l);

            // Parámetro de la Regional de la oficina
            SqlParameter parRegional_l = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            parRegional_l.Value = objOficina_l.Regional.Codigo;
            sqlComando_l.Parameters.Add(parRegional_l);

            // Parámetro de la fecha de registro.
            SqlParameter parFecha_l = new SqlParameter("@FECREGTRA", SqlDbType.DateTime);
            // The date comes from TraerHora with the origin country code, and is stored in the
            // field as well as sent, so FechaRegistro matches the saved row.
            fecFechaRegistro_l = BraneTro.Utilidades.General.TraerHora(objOficina_l.Pais.Codigo);
            parFecha_l.Value = fecFechaRegistro_l;
            sqlComando_l.Parameters.Add(parFecha_l);

            // Parámetro de la observacion.
            SqlParameter parObs_l = new SqlParameter("@OBSTRA", SqlDbType.VarChar, 1000);
            parObs_l.IsNullable = true;
            // Both null and an empty string are stored as database NULL, so a blank observation is
            // never saved as an empty value.
            if (strObservaciones_l != "" && strObservaciones_l != null)
                parObs_l.Value = strObservaciones_l;
            else
                parObs_l.Value = DBNull.Value;
            sqlComando_l.Parameters.Add(parObs_l);

            // Parámetro del tipo envio de la transferencia
            SqlParameter parTipoEnv_l = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            // With no TipoEnvio, both @CODTIPENV and @NOMTIPENV go as NULL together. They are
            // never half filled.
            if (objTipoEnvio_l == null)
                parTipoEnv_l.Value = DBNull.Value;
            else
                parTipoEnv_l.Value = objTipoEnvio_l.Codigo;
            sqlComando_l.Parameters.Add(parTipoEnv_l);

            // Parámetro del nombre del tipo envio de la transferencia
            SqlParameter parTipoEnvNom_l = new SqlParameter("@NOMTIPENV", SqlDbType.VarChar, 50);
            if (objTipoEnvio_l == null)
                parTipoEnvNom_l.Value = DBNull.Value;
            else
                parTipoEnvNom_l.Value = objTipoEnvio_l.Nombre;
            sqlComando_l.Parameters.Add(parTipoEnvNom_l);

            // Parámetro del consecutivo de la oficina destino
            SqlParameter parOficDestCons_l = new SqlParameter("@CODOFIDES", SqlDbType.VarChar, 6);
            parOficDestCons_l.Value = objOficinaDestino_l.Codigo;
            sqlComando_l.Parameters.Add(parOficDestCons_l);

            // Abrir la conexion
            sqlConexion_l.Open();
            // Definir el inicio de la transacción.
            SqlTransaction sqlTransaccion_l = sqlConexion_l.BeginTransaction();

            // Every statement below, including the consecutive generation and TransmitirPrincipal,
            // gets this transaction, so one commit or rollback covers them all.
            sqlComando_l.Transaction = sqlTransaccion_l;


            try
            {
                #region Graba la transferenca general y los detalles

                // Parámetro del código.
                SqlParameter parCodigo_l = new SqlParameter("@CODTRA", SqlDbType.VarChar, 50);
                // The code is generated inside the try and copied to Codigo before the header
                // insert, so callers can read it after success. If a later step fails, Codigo
                // still holds this value although the transaction is rolled back.
                parCodigo_l.Value = objOficina_l.GenerarConsecutivoTransferencia(sqlTransaccion_l);
                strCodigoTransferenciaGuia_l = parCodigo_l.Value.ToString();
                sqlComando_l.Parameters.Add(parCodigo_l);

                // The header row must exist before the detail rows that reference the same @CODOFI
                // and @CODTRA.
                sqlComando_l.ExecuteNonQuery();

                sqlComando_l.CommandText = "ENV_INSERTARDETALLETRANSFERENCIA";
                sqlComando_l.CommandType = CommandType.StoredProcedure;

                // The same command is reused for the details. Clearing is needed because a
                // SqlParameter can belong to only one collection at a time. The office and code
                // parameters are then added back so every detail carries the header's keys.
                sqlComando_l.Parameters.Clear();
                sqlComando_l.Parameters.Add(parOficina_l);
                sqlComando_l.Parameters.Add(parCodigo_l);

                // Parámetro de la oficina remitente de la guia.
                SqlParameter parOficinaGuiaRem_l = new SqlParameter("@CODOFIGUI", SqlDbType.VarChar, 6);
                sqlComando_l.Parameters.Add(parOficinaGuiaRem_l);

                SqlParameter parCodigoGuia_l = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                sqlComando_l.Parameters.Add(parCodigoGuia_l);

                // Parámetro del peso total de los paqeutes
                SqlParameter parPeso_l = new SqlParameter("@PESPAQ", SqlDbType.Float);
                sqlComando_l.Parameters.Add(parPeso_l);

                // An empty GuiasIncluidas still commits a header with no details. For each row,
                // the detail insert runs first and then TransmitirPrincipal, both in the same
                // transaction. The three row parameters are created once and only their values
                // change per row.
                foreach (DataRow dtGuia_l in datGuias_l.Rows)
                {
                    parOficinaGuiaRem_l.Value = dtGuia_l["CODOFIGUI"];
                    parCodigoGuia_l.Value = dtGuia_l["CONGUI"];
                    parPeso_l.Value = dtGuia_l["PESPAQ"];
                    sqlComando_l.ExecuteNonQuery();

                    // transmite a la tabla de principal
                    Guia.TransmitirPrincipal(sqlTransaccion_l, (string)dtGuia_l["CODOFIGUI"], (string)dtGuia_l["CONGUI"], objOficinaDestino_l.Codigo);
                }
                // The commit comes only after every row has been inserted and transmitted, so the
                // header, details and guide updates are saved together or not at all.
                sqlTransaccion_l.Commit();
                sqlConexion_l.Close();
                #endregion Graba la transferencia general y los detalles
            }
            catch (Exception ex_l)
            {
                // Any failure after BeginTransaction, including a cast or column-name error on a
                // row, undoes every insert and closes the connection before the exception reaches
                // the caller.
                sqlTransaccion_l.Rollback();
                sqlConexion_l.Close();
                throw ex_l;
            }

        }

        /// <summary>
        /// Busca en la base de datos la lista de las  transferencias de guias con base a los parámetros proporcionados
        /// </summary>
        /// <param name="strPaisOrigen_p">Pais de origen</param>
        /// <param name="strPaisDestino_p">Pais Destino</param>
        /// <param name="strOficina_p">Oficina</param>
        /// <param name="intEstadoTransferenciaGuia_p">Estado de la transferencia Guia</param>
        /// <returns>Conjunto de datos</returns>
        public static DataSet TraerListado(string strPaisOrigen_p, string strPaisDestino_p, string strOficina_p, int intEstadoTransferenciaGuia_p)
        {
            // Definir el objeto
            BDAcceso objAccesoBDV_l = new BDAcceso();
            // Asignar un objeto de tipo conexión sql.
            SqlConnection sqlConexion_l = objAccesoBDV_l.GetConnectionPVentas();

            // Define el objeto del comando
            SqlCommand sqlComando_l = new SqlCommand("ENV_GETLISTADOTransferenciaGuiaS", sqlConexion_l);
            sqlComando_l.CommandType = CommandType.StoredProcedure;

            // Parámetro del pais de origen
            SqlParameter parPaisOrigen_l = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parPaisOrigen_l.Value = strPaisOrigen_p;
            sqlComando_l.Parameters.Add(parPaisOrigen_l);

            // Parámetro del pais de destino
            SqlParameter parPaisDestino_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parPaisDestino_l.Value = strPaisDestino_p;
            sqlComando_l.Parameters.Add(parPaisDestino_l);

            // Parámetro de la Oficina
            SqlParameter parOficina_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parOficina_l.Value = strOficina_p;
            sqlComando_l.Parameters.Add(parOficina_l);

            // Parámetro del estado de la transferencia.
            SqlParameter parEstado_l = new SqlParameter("@CODESTBOL", SqlDbType.Int);
            parEstado_l.Value = intEstadoTransferenciaGuia_p;
            sqlComando_l.Parameters.Add(parEstado_l);

            // The connection is never opened here. Fill opens it for the call and closes it again
            // because it was closed before.
            SqlDataAdapter sqlAdaptador_l = new SqlDataAdapter(sqlComando_l);
            DataSet dsBolsas_l = new DataSet();
            // The result goes into a single table named ENV_TransferenciaGuia, and callers read it
            // by that name.
            sqlAdaptador_l.Fill(dsBolsas_l, "ENV_TransferenciaGuia");
            return dsBolsas_l;
        }

        /// <summary>
        /// Busca en la base de datos la lista de las  transferencias de guias con base a los parámetros proporcionados
        /// </summary>
        /// <param name="strPaisOrigen_p">Pais de origen</param>
        /// <param name="strPaisDestino_p">Pais Destino</param>
        /// <param name="strRegional_p">Regional</param>
        /// <param name="intEstadoTransferenciaGuia_p">Estado de la transferencia Guia</param>
        /// <param name="intClienteConocido_p">Indica si la guia es con cliente conocido</param>
        /// <param name="intTipoEnvio_p">Tipo de envio de la transferencia</param>
        /// <returns>Conjunto de datos</returns>
        public static DataSet TraerListado(string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p, int intEstadoTransferenciaGuia_p, int intClienteConocido_p, int intTipoEnvio_p)
        {
            // Definir el objeto
            BDAcceso objAccesoBDV_l = new BDAcceso();
            // Asignar un objeto de tipo conexión sql.
            SqlConnection sqlConexion_l = objAccesoBDV_l.GetConnectionPVentas();

            // Define el objeto del comando
            SqlCommand sqlComando_l = new SqlCommand("ENV_GETLISTADOTransferenciaGuiaSREGIONAL", sqlConexion_l);
            sqlComando_l.CommandType = CommandType.StoredProcedure;

            // Parámetro del pais de origen
            SqlParameter parPaisOrigen_l = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parPaisOrigen_l.Value = strPaisOrigen_p;
            sqlComando_l.Parameters.Add(parPaisOrigen_l);

            // Parámetro del pais de destino
            SqlParameter parPaisDestino_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parPaisDestino_l.Value = strPaisDestino_p;
            sqlComando_l.Parameters.Add(parPaisDestino_l);

            // Parámetro de la Regional
            SqlParameter parRegional_l = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            parRegional_l.Value = strRegional_p;
            sqlComando_l.Parameters.Add(parRegional_l);

            // Parámetro del estado de la transferencia.
            SqlParameter parEstado_l = new SqlParameter("@CODESTBOL", SqlDbType.Int);
            parEstado_l.Value = intEstadoTransferenciaGuia_p;
            sqlComando_l.Parameters.Add(parEstado_l);

            // Parámetro del indicador de cliente conocido
            SqlParameter parClienteConocido_l = new SqlParameter("@INDCLICON", SqlDbType.Int);
            parClienteConocido_l.Value = intClienteConocido_p;
            sqlComando_l.Parameters.Add(parClienteConocido_l);

            // Parámetro del tipo de envio
            SqlParameter parTipoEnvio_l = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            parTipoEnvio_l.Value = intTipoEnvio_p;
            sqlComando_l.Parameters.Add(parTipoEnvio_l);

            // Same pattern as the other overload: Fill handles opening and closing, and the result
            // is in ENV_TransferenciaGuia.
            SqlDataAdapter sqlAdaptador_l = new SqlDataAdapter(sqlComando_l);
            DataSet dsBolsas_l = new DataSet();
            sqlAdaptador_l.Fill(dsBolsas_l, "ENV_TransferenciaGuia");
            return dsBolsas_l;
        }

        /// <summary>
        /// Trae los datos de una transaferencia de guía con base al consecutivo
        /// </summary>
        /// <param name="strOficina_p">Codigo de la oficina</param>
        /// <param name="strConsecutivo_p">Consecutivo de la transferencia de guia</param>
        /// <returns>Conjunto de datos</returns>
        public static DataSet TraerDatosTransferenciaGuia(string strOficina_p, string strConsecutivo_p)
        {
            // Define el objeto
            BDAcceso objAccesoBDV_l = new BDAcceso();
            // Asignar un objeto de tipo conexión sql.
            SqlConnection sqlConexion_l = objAccesoBDV_l.GetConnectionPVentas();

            SqlCommand sqlComando_l = new SqlCommand("ENV_GETTRANSFERENCIAGUIA", sqlConexion_l);
            sqlComando_l.CommandType = CommandType.StoredProcedure;

            // Parámetro de la oficina
            SqlParameter parOficina_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parOficina_l.Value = strOficina_p;
            sqlComando_l.Parameters.Add(parOficina_l);

            // Parámetro del consecutivo
            SqlParameter parConsecutivo_l = new SqlParameter("@CODTRA", SqlDbType.VarChar, 50);
            parConsecutivo_l.Value = strConsecutivo_p;
            sqlComando_l.Parameters.Add(parConsecutivo_l);

            SqlDataAdapter sqlAdaptador_l = new SqlDataAdapter(sqlComando_l);
            DataSet dsResp_l = new DataSet();
            sqlAdaptador_l.Fill(dsResp_l, "ENV_TRANSFERENCIA");

            // The adapter holds this same command, so the second Fill runs
            // ENV_GETGUIASTRANSFERENCIA with the same @CODOFI and @CODTRA values. The header goes
            // to ENV_TRANSFERENCIA and its guides to ENV_TRANSFERENCIADET in one DataSet.
            sqlComando_l.CommandText = "ENV_GETGUIASTRANSFERENCIA";
            sqlAdaptador_l.Fill(dsResp_l, "ENV_TRANSFERENCIADET");

            return dsResp_l;

        }

        /// <summary>
        /// Trae las tranferencias de los parámetros consultados
        /// </summary>
        /// <param name="strRegional_p">Regional</param>
        /// <param name="strOficina_p">Oficina</param>
        /// <param name="strConsecutivo_p">Consecutivo de la guía</param>
        /// <param name="strPaisDestino_p">Pais destino</param>
        /// <param name="strFecha_p">Fecha desde el cual se realiza la busqueda</param>
        /// <returns>Conjunto de datos</returns>
        public static DataSet TraerTransferenciasBusqueda(string strRegional_p, string strOficina_p, string strConsecutivo_p, string strPaisDestino_p, string strFecha_p)
        {
            string strQuery_l = "";
            string strWhere_l = "";

            strQuery_l = "SELECT * FROM ENV_TRANSFERENCIA";

            // Each filter is added only when its argument is non-empty. The first one found starts
            // the WHERE clause and later ones append " AND ...". Oficina is checked first, so it
            // needs no test for an existing clause. With every argument empty, the whole table is
            // returned.
            if (strOficina_p != "")
            {
                strWhere_l = "WHERE CODOFI = @CODOFI";
            }
            if (strConsecutivo_p != "")
            {
                if (strWhere_l != "")
                    strWhere_l = strWhere_l + " AND CODTRA = @CODTRA";
                else
                    strWhere_l = strWhere_l + "WHERE CODTRA = @CODTRA";

            }
            if (strRegional_p != "")
            {
                if (strWhere_l != "")
                    strWhere_l = strWhere_l + " AND CODREG = @CODREG";
                else
                    strWhere_l = "WHERE CODREG = @CODREG";
            }
            if (strPaisDestino_p != "")
            {
                if (strWhere_l != "")
                    strWhere_l = strWhere_l + " AND CODPAIDES = @CODPAIDES";
                else
                    strWhere_l = "WHERE CODPAIDES = @CODPAIDES";
            }

            // This matches one day starting at the given value: rows from that instant up to, but
            // not including, the same instant a day later. A value with no time part therefore
            // covers the whole calendar day.
            if (strFecha_p != "")
            {
                if (strWhere_l != "")
                {
                    strWhere_l = strWhere_l + " AND FECREGTRA >= @FECREGTRA"; // Fecha de Inicio
                    strWhere_l = strWhere_l + " AND FECREGTRA < DATEADD(day, 1, @FECREGTRA)"; // Fecha Final
                }
                else
                {
                    strWhere_l = " WHERE FECREGTRA >= @FECREGTRA"; // Fecha de Inicio
                    strWhere_l = strWhere_l + " AND FECREGTRA < DATEADD(day, 1, @FECREGTRA)"; // Fecha Final 
                }
            }
            
            // The single space keeps the WHERE clause apart from the table name. The date-only
            // branch adds its own leading space, which SQL ignores.
            if (strWhere_l != "")
                strQuery_l = strQuery_l + " " + strWhere_l;

            // Define el objeto
            BDAcceso objAccesoBDV_l = new BDAcceso();
            // Asignar un objeto de tipo conexión sql.
            SqlConnection sqlConexion_l = objAccesoBDV_l.GetConnectionPVentas();
            SqlCommand sqlComando_l = new SqlCommand(strQuery_l, sqlConexion_l);
            sqlComando_l.CommandType = CommandType.Text;

            // Parámetros de los filtros de la busqueda
            sqlComando_l.Parameters.Add("@CODOFI", SqlDbType.VarChar).Value = strOficina_p ?? "";
            // All five parameters are always bound, even when their filter was left out. The text
            // simply does not reference the unused ones. The date is sent as text, and SQL Server
            // converts it where it is compared with FECREGTRA and passed to DATEADD.
            sqlComando_l.Parameters.Add("@CODTRA", SqlDbType.VarChar).Value = strConsecutivo_p ?? "";
            sqlComando_l.Parameters.Add("@CODREG", SqlDbType.VarChar).Value = strRegional_p ?? "";
            sqlComando_l.Parameters.Add("@CODPAIDES", SqlDbType.VarChar).Value = strPaisDestino_p ?? "";
            sqlComando_l.Parameters.Add("@FECREGTRA", SqlDbType.VarChar).Value = strFecha_p ?? "";

            SqlDataAdapter sqlAdaptador_l = new SqlDataAdapter(sqlComando_l);
            DataSet dsResp_l = new DataSet();
            sqlAdaptador_l.Fill(dsResp_l, "ENV_TRANSFERENCIA");
            return dsResp_l;

        }

        #endregion Metodos
    }
}
