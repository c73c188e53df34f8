/*
 * Keeps a bag of shipment guides, called a tula in the record texts, and moves the bag and its
 * guides through their states by calling stored procedures on the connection from
 * BDAcceso.GetConnectionPVentas. A caller fills the properties and the GuiasIncluidas rows.
 * Adicionar then writes the bag header and one detail line per guide inside its own transaction,
 * while AgregarGuiasCargue writes a load header and its details inside a transaction the caller
 * owns. The static methods that take a SqlTransaction change bag or guide states on the caller's
 * connection and never commit, so the caller decides when a bag change and its guide change become
 * durable together. AnularBolsa opens and commits its own transaction, CambiarCodigoBolsa writes
 * without one, and most other members are reads that return DataSets or single values.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Clases.Administracion;
using BRIDEVEL.Clases.Seguridad;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Clases.Envios.Estados;
using BRIDEVEL.Utilidades;
using BRIDEVEL.Clases.Productos;

namespace BRIDEVEL.Clases.Envios
{
    /// <summary>
    /// Holds one bag's header values and its guide list for the insert methods, and groups the
    /// static state changes and queries, which identify a bag by office code plus bag code.
    /// </summary>
    public class Bolsa
    {
        private Oficina objOficina_l;           //OficinaRegistro
        private string strPaisDestino_l;        
        /// <summary>
        /// Bag code, declared as 50 characters in the parameters; together with the office code it
        /// identifies the bag in most of the static methods.
        /// </summary>
        private string strCodigoBolsa_l;        //Código
        /// <summary>
        /// Adicionar sends both Codigo and Nombre of this object, so it must be non-null before
        /// that call.
        /// </summary>
        private TipoEnvio objTipoEnvio_l;
        private int intClientesConocidos_l;     //ClientesConocidos
        private int intTipoEntrega_l;           //TipoEntrega
        /// <summary>
        /// Set only inside Adicionar, from the sum of PESPAQ over the guide rows, and exposed
        /// read-only through PesoSistema.
        /// </summary>
        private double dblPesoSistema_l;        //PesoSistema
        private double dblPesoReal_l;           //PesoReal
        private string strObservaciones_l;      //Observaciones
        /// <summary>
        /// Filled by Adicionar just before the insert, so until then FechaRegistro returns the
        /// default DateTime value.
        /// </summary>
        private DateTime fecFechaRegistro_l;    //FechaRegistro
        /// <summary>
        /// This initial table has no columns; the constructor replaces it with one that has them,
        /// and the GuiasIncluidas setter can replace it again.
        /// </summary>
        private DataTable datGuias_l = new DataTable("GUIASBOLSA");
        private int intEstado_l;
        private string strGuiaMaestra_l;
        private int objTipoEmbolsado_l;
        /// <summary>
        /// In Adicionar, the user whose assigned orders are updated and whose id goes into each
        /// guide's history entry; it is not the user who registers the observations.
        /// </summary>
        private int intUsuarioAsignado_l;

        public Oficina OficinaRegistro
        {
            get { return objOficina_l; }
            set { objOficina_l = value; }
        }
        public string PaisDestino
        {
            get { return strPaisDestino_l; }
            set { strPaisDestino_l = value; }
        }
        public string Codigo
        {
            get { return strCodigoBolsa_l; }
            set { strCodigoBolsa_l = value; }
        }
        /// <summary>
        /// Objeto con la información del tipo de empaque.
        /// </summary>
        public TipoEnvio TipoEnvioBolsa
        {
            get { return objTipoEnvio_l; }
            set { objTipoEnvio_l = value; }
        }
        public int ClientesConocidos
        {
            get { return intClientesConocidos_l; }
            set { intClientesConocidos_l = value; }
        }
        public int TipoEntrega
        {
            get { return intTipoEntrega_l; }
            set { intTipoEntrega_l = value; }
        }
        /// <summary>
        /// Peso que suma del sistema por la adición de guías al bolso.
        /// </summary>
        public double PesoSistema
        {
            get { return dblPesoSistema_l; }
        }
        /// <summary>
        /// Peso del bolso de acuerdo con lo generado por la cantidad de guias añadidas y el tipo de empaque.
        /// </summary>
        public double PesoReal
        {
            get { return dblPesoReal_l; }
            set { dblPesoReal_l = value; }
        }
        /// <summary>
        /// Detalle o información adicional que proporcione más datos sobre el bolso, su forma de embalaje, el transporte, etc.
        /// </summary>
        public string Observaciones
        {
            get { return strObservaciones_l; }
            set { strObservaciones_l = value; }
        }
        public DateTime FechaRegistro
        {
            // Holds the time Adicionar stored; it carries a meaningful value only after Adicionar
            // has run on this instance.
            get { return fecFechaRegistro_l; }
        }
        /// <summary>
        /// Estado en que se encuentra el paquete en la secuencia de flujo para ser registrado, completado, despachado o invalidado.
        /// </summary>
        public int Estado
        {
            get { return intEstado_l; }
        }        
        public int TipoEmbolsado
        {
            get { return objTipoEmbolsado_l; }
            set { objTipoEmbolsado_l = value; }
        }
        /// <summary>
        /// Adicionar and TraerPesoContenido read CODOFI, CONGUI and PESPAQ from these rows, and
        /// AgregarGuiasCargue reads CODOFI and CONGUI, so a replacement table must carry those
        /// columns. AnularBolsa assigns a table with the query's own columns.
        /// </summary>
        public DataTable GuiasIncluidas
        {
            get { return datGuias_l; }
            set { datGuias_l = value; }
        }
        /// <summary>
        /// Suggested master guide; Adicionar sends null or empty as NULL.
        /// </summary>
        public string GuiaMaestraSugerida
        {
            get { return strGuiaMaestra_l; }
            set { strGuiaMaestra_l = value; }
        }
        /// <summary>
        /// Read by Adicionar for the assigned-orders update and the history entry of each guide.
        /// </summary>
        public int UsuarioAsignado
        {
            get { return intUsuarioAsignado_l; }
            set { intUsuarioAsignado_l = value; }
        }
        /// <summary>
        /// Builds the in-memory guide list with the three columns the insert and weight methods
        /// read. The caller adds rows through GuiasIncluidas before calling Adicionar or
        /// AgregarGuiasCargue.
        /// </summary>
        public Bolsa()
        {
            datGuias_l = new DataTable("GUIASBOLSA");
            // CODOFI and CONGUI are strings and PESPAQ is a double, which matches the casts in
            // Adicionar and the unboxing in TraerPesoContenido.
            datGuias_l.Columns.Add("CODOFI", typeof(string));
            datGuias_l.Columns.Add("CONGUI", typeof(string));
            datGuias_l.Columns.Add("PESPAQ", typeof(double));
        }
        /// <summary>
        /// Inserts the bag header with ENV_INSERTARBOLSA. Then, for each row of GuiasIncluidas, it
        /// writes the detail line, the guide's bagging, an observation, the assigned-orders update
        /// and a history entry, all on one connection. Header parameters are built before the
        /// connection opens, so a null office, country, city, regional or TipoEnvioBolsa fails
        /// before that point. With an empty guide table only the header is written and PesoSistema
        /// becomes 0.
        /// </summary>
        public void Adicionar(int intUserId)
        {
            BDAcceso objBDAcceso_l = new BDAcceso();
            SqlConnection objSqlConnection_l = objBDAcceso_l.GetConnectionPVentas();
            SqlCommand objSqlCommand_l = new SqlCommand("ENV_INSERTARBOLSA", objSqlConnection_l);
            objSqlCommand_l.CommandType = CommandType.StoredProcedure;

            //Siempre se inserta bajo el estado "Registrada", independiente del estado seleccionado.
            SqlParameter parCodEst_l, parNomEst_l;  
            parCodEst_l = new SqlParameter("@CODESTBOL", SqlDbType.Int);
            // The state code and its name travel as a pair, so a change to one here needs the
            // matching change to the other.
            parCodEst_l.Value = Convert.ToInt32(0);
            objSqlCommand_l.Parameters.Add(parCodEst_l);
            parNomEst_l = new SqlParameter("@NOMESTBOL", SqlDbType.VarChar, 50);
            parNomEst_l.Value = "Registrada";
            objSqlCommand_l.Parameters.Add(parNomEst_l);
            
            SqlParameter parCodOfi_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            // This office code parameter is added again below for each detail row and is also the
            // bag office passed to Guia.EmbolsarGuia; it is declared six characters wide.
            parCodOfi_l.Value = objOficina_l.Codigo;
            objSqlCommand_l.Parameters.Add(parCodOfi_l);
            SqlParameter parPaiDes_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parPaiDes_l.Value = strPaisDestino_l;
            objSqlCommand_l.Parameters.Add(parPaiDes_l);
            SqlParameter parCodBol_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parCodBol_l.Value = strCodigoBolsa_l;
            objSqlCommand_l.Parameters.Add(parCodBol_l);

            SqlParameter parPaiOri_l = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            // Origin country, department, city and regional all come from the office object rather
            // than from separate properties, so they match OficinaRegistro.
            parPaiOri_l.Value = objOficina_l.Pais.Codigo;
            objSqlCommand_l.Parameters.Add(parPaiOri_l);
            SqlParameter parCodDep_l = new SqlParameter("@CODDEP", SqlDbType.Int);
            parCodDep_l.Value = objOficina_l.Ciudad.Departamento;
            objSqlCommand_l.Parameters.Add(parCodDep_l);
            SqlParameter parCodCiu_l = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            parCodCiu_l.Value = objOficina_l.Ciudad.Codigo;
            objSqlCommand_l.Parameters.Add(parCodCiu_l);
            SqlParameter parCodReg_l = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            parCodReg_l.Value = objOficina_l.Regional.Codigo;
            objSqlCommand_l.Parameters.Add(parCodReg_l);

            SqlParameter parFecReg_l = new SqlParameter("@FECREGBOL", SqlDbType.DateTime);
            // The registration time comes from General.TraerHora for the office's country instead
            // of the local clock. It is kept in the field so FechaRegistro shows the value that
            // was inserted.
            fecFechaRegistro_l = General.TraerHora(objOficina_l.Pais.Codigo);
            parFecReg_l.Value = fecFechaRegistro_l;
            objSqlCommand_l.Parameters.Add(parFecReg_l);
            
            SqlParameter parCliCon_l = new SqlParameter("@INDCLICON", SqlDbType.Int);
            parCliCon_l.Value = intClientesConocidos_l;
            objSqlCommand_l.Parameters.Add(parCliCon_l);
            SqlParameter parEntDom_l = new SqlParameter("@ENTDOM", SqlDbType.Int);
            parEntDom_l.Value = intTipoEntrega_l;
            objSqlCommand_l.Parameters.Add(parEntDom_l);
            SqlParameter parObsBol_l = new SqlParameter("@OBSBOL", SqlDbType.VarChar, 1000);
            parObsBol_l.IsNullable = true;
            // Null and empty both become database NULL; any other text is sent as is, including
            // text made only of spaces.
            if (strObservaciones_l != "" && strObservaciones_l != null)
            {
                parObsBol_l.Value = strObservaciones_l;
            }
            else { parObsBol_l.Value = DBNull.Value; }
            objSqlCommand_l.Parameters.Add(parObsBol_l);
            //PESO SISTEMA
            SqlParameter parPesSis_l = new SqlParameter("@PESSIS", SqlDbType.Float);
            // The system weight is recomputed from the rows at insert time, overwriting any
            // earlier value; for example, rows of 1.5 and 2.25 give 3.75.
            dblPesoSistema_l = TraerPesoContenido();
            parPesSis_l.Value = dblPesoSistema_l;
            objSqlCommand_l.Parameters.Add(parPesSis_l);
            //PESO REAL
            SqlParameter parPesRea_l = new SqlParameter("@PESREA", SqlDbType.Float);
            parPesRea_l.Value = dblPesoReal_l;
            objSqlCommand_l.Parameters.Add(parPesRea_l);

            SqlParameter parCodTipEnv_l = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            parCodTipEnv_l.Value = objTipoEnvio_l.Codigo;
            objSqlCommand_l.Parameters.Add(parCodTipEnv_l);
            SqlParameter parNomTipEnv_l = new SqlParameter("@NOMTIPENV", SqlDbType.VarChar, 50);
            parNomTipEnv_l.Value = objTipoEnvio_l.Nombre;
            objSqlCommand_l.Parameters.Add(parNomTipEnv_l);

            SqlParameter parCodGuiMae_l = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
            parCodGuiMae_l.IsNullable = true;
            // Same rule as the observations: null or empty is sent as NULL.
            if (strGuiaMaestra_l != "" && strGuiaMaestra_l != null)
            {
                parCodGuiMae_l.Value = strGuiaMaestra_l;
            }
            else { parCodGuiMae_l.Value = DBNull.Value; }
            objSqlCommand_l.Parameters.Add(parCodGuiMae_l);

            SqlParameter parCodTipEmb_l = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
            parCodTipEmb_l.Value = objTipoEmbolsado_l;
            objSqlCommand_l.Parameters.Add(parCodTipEmb_l);

            // The connection opens and the transaction begins only after every header parameter is
            // built. From here on, the header, the details and the helpers that receive
            // objTransaccion_l share one transaction.
            objSqlConnection_l.Open();
            SqlTransaction objTransaccion_l = objSqlConnection_l.BeginTransaction();
            objSqlCommand_l.Transaction = objTransaccion_l;

            try
            {
                objSqlCommand_l.ExecuteNonQuery();
                
                // The same command object is reused for the detail procedure.
                objSqlCommand_l.CommandText = "ENV_INSERTARDETALLEBOLSA";
                objSqlCommand_l.CommandType = CommandType.StoredProcedure;
                // Clear detaches the header parameters, so parCodOfi_l and parCodBol_l can be
                // added back while still holding the office and bag code.
                objSqlCommand_l.Parameters.Clear();
                objSqlCommand_l.Parameters.Add(parCodOfi_l);
                objSqlCommand_l.Parameters.Add(parCodBol_l);

                // These three parameters are added once, and only their values change for each
                // row.
                SqlParameter parCodOfiDet_l = new SqlParameter("@CODOFIGUI", SqlDbType.VarChar, 6);
                objSqlCommand_l.Parameters.Add(parCodOfiDet_l);
                SqlParameter parCodGuiDet_l = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                objSqlCommand_l.Parameters.Add(parCodGuiDet_l);
                SqlParameter parPesPaq_l = new SqlParameter("@PESPAQ", SqlDbType.Float);
                objSqlCommand_l.Parameters.Add(parPesPaq_l);

                // Each row needs non-null CODOFI and CONGUI, because the string casts below throw
                // on DBNull. Such an error lands in the catch and rolls back the whole bag, header
                // included.
                foreach (DataRow objFila_l in datGuias_l.Rows)
                {
                    parCodOfiDet_l.Value = objFila_l["CODOFI"];
                    parCodGuiDet_l.Value = objFila_l["CONGUI"];
                    parPesPaq_l.Value = objFila_l["PESPAQ"];
                    objSqlCommand_l.ExecuteNonQuery();

                    // Marks the guide as bagged in this office's bag, within the same transaction
                    // and after its detail line exists.
                    Guia.EmbolsarGuia(objTransaccion_l, (string)objFila_l["CODOFI"], (string)objFila_l["CONGUI"], objOficina_l.Codigo, strCodigoBolsa_l);

                    // Loads the registering user for its Codigo, which becomes the observation's
                    // UsuarioRegistro.
                    Usuario objUsuario_l = new Usuario(intUserId);

                    ObservacionGuia objObservacion_l = new ObservacionGuia();
                    // The guide's new state comes from EstadoGuia.EstadoEmbolsada. The same object
                    // is later passed to the history entry, so the observation and the history
                    // carry the same state.
                    EstadoGuia objEstado_l = EstadoGuia.EstadoEmbolsada();
                    objObservacion_l.Oficina = (string)objFila_l["CODOFI"];
                    objObservacion_l.ConsecutivoGuia = (string)objFila_l["CONGUI"];
                    // The stored observation text names the bag code.
                    objObservacion_l.Observacion = "Registro incluido en la Tula Nro: " + strCodigoBolsa_l + "(Estado Registrado), Master Incial";
                    objObservacion_l.Estado = objEstado_l.Codigo;
                    objObservacion_l.UsuarioRegistro = objUsuario_l.Codigo;
                    objObservacion_l.AdicionarObservacion(objTransaccion_l);

                    // Compares the observation's state with the code assigned to it above. When
                    // they match, the assigned orders of UsuarioAsignado are updated with that
                    // state; this call receives no transaction argument.
                    if (objObservacion_l.Estado == objEstado_l.Codigo)
                    {
                        Usuario.ActualizarPedidosAsignados(UsuarioAsignado, objObservacion_l.Estado);
                    }
                    // Writes the guide's history with the bagged state, the office's country code
                    // and UsuarioAsignado, inside the transaction.
                    HistoricoGuia.AdicionarUsuarioAsignado(objTransaccion_l, (string)objFila_l["CODOFI"], (string)objFila_l["CONGUI"], objEstado_l, objOficina_l.Pais.Codigo, UsuarioAsignado);
                }

                // Commit happens only after every row has succeeded, so a failure on any row also
                // discards the header.
                objTransaccion_l.Commit();                
                objSqlConnection_l.Close();
            }
            catch (Exception e)
            {
                // The rollback covers the header, the details and the work of the helpers that
                // were handed objTransaccion_l. The connection is closed and the exception is
                // rethrown to the caller.
                objTransaccion_l.Rollback();
                objSqlConnection_l.Close();
                throw e;
            }
        }

        /// <summary>
        /// Calcula la sumatoria del peso del sistema de las guías asignadas al contenido de la bolsa.
        /// </summary>
        private double TraerPesoContenido()
        {
            // Starts at 0, so an empty table gives 0. Each PESPAQ is unboxed as a double, which
            // throws for DBNull or for a column of another type; for example, rows of 2.0, 0.5 and
            // 1.25 sum to 3.75.
            double dblPesoSistema_l = 0;
            foreach (DataRow objFila_l in datGuias_l.Rows)
            {
                dblPesoSistema_l += (double)objFila_l["PESPAQ"];
            }
            return dblPesoSistema_l;
        }

        /// <summary>
        /// Traer listado de las tulas creadas.
        /// </summary>
        public static DataSet TraerListado(string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p, string strOficina_p, int intEstadoBolsa_p)
        {
            BDAcceso objBDAcceso_l = new BDAcceso();
            SqlConnection objSqlConnection_l = objBDAcceso_l.GetConnectionPVentas();
            // Lists bags by origin country, destination country, regional, office and bag state,
            // passing every filter unchanged to ENV_GETLISTADOBOLSAS.
            SqlCommand objSqlCommand_l = new SqlCommand("ENV_GETLISTADOBOLSAS", objSqlConnection_l);
            objSqlCommand_l.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodPai_l = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parCodPai_l.Value = strPaisOrigen_p;
            objSqlCommand_l.Parameters.Add(parCodPai_l);
            SqlParameter parCodPaiDes_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parCodPaiDes_l.Value = strPaisDestino_p;
            objSqlCommand_l.Parameters.Add(parCodPaiDes_l);
            SqlParameter parCodReg_l = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            parCodReg_l.Value = strRegional_p;
            objSqlCommand_l.Parameters.Add(parCodReg_l);
            SqlParameter parCodOfi_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parCodOfi_l.Value = strOficina_p;
            objSqlCommand_l.Parameters.Add(parCodOfi_l);
            SqlParameter parCodEst_l = new SqlParameter("@CODESTBOL", SqlDbType.Int);
            parCodEst_l.Value = intEstadoBolsa_p;
            objSqlCommand_l.Parameters.Add(parCodEst_l);

            SqlDataAdapter objSqlDataAdapter_l = new SqlDataAdapter(objSqlCommand_l);
            DataSet objDataSet_l = new DataSet();
            // Fill opens and closes the connection itself because it is handed a closed one, so no
            // explicit Open or Close is needed; the rows land in a table named ENV_BOLSA.
            objSqlDataAdapter_l.Fill(objDataSet_l, "ENV_BOLSA");

            return objDataSet_l;
        }

        /// <summary>
        /// Traer listado de las tulas creadas.
        /// </summary>
        public static DataSet TraerListado(string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p, int intEstadoBolsa_p, int intClienteConocido_p, int intTipoEmbolsado_p)
        {
            BDAcceso objBDAcceso_l = new BDAcceso();
            SqlConnection objSqlConnection_l = objBDAcceso_l.GetConnectionPVentas();
            // Drops the office filter, adds the known-clients flag and the bagging type, and uses
            // the regional listing procedure. The result table has the same name as in the other
            // overload, so callers can read either one the same way.
            SqlCommand objSqlCommand_l = new SqlCommand("ENV_GETLISTADOBOLSASREGIONAL", objSqlConnection_l);
            objSqlCommand_l.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodPai_l = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parCodPai_l.Value = strPaisOrigen_p;
            objSqlCommand_l.Parameters.Add(parCodPai_l);
            SqlParameter parCodPaiDes_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parCodPaiDes_l.Value = strPaisDestino_p;
            objSqlCommand_l.Parameters.Add(parCodPaiDes_l);
            SqlParameter parCodReg_l = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            parCodReg_l.Value = strRegional_p;
            objSqlCommand_l.Parameters.Add(parCodReg_l);
            SqlParameter parCodEst_l = new SqlParameter("@CODESTBOL", SqlDbType.Int);
            parCodEst_l.Value = intEstadoBolsa_p;
            objSqlCommand_l.Parameters.Add(parCodEst_l);
            SqlParameter parIndClicon_l = new SqlParameter("@INDCLICON", SqlDbType.Int);
            parIndClicon_l.Value = intClienteConocido_p;
            objSqlCommand_l.Parameters.Add(parIndClicon_l);
            SqlParameter parCodTipEmb_l = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
            parCodTipEmb_l.Value = intTipoEmbolsado_p;
            objSqlCommand_l.Parameters.Add(parCodTipEmb_l);

            SqlDataAdapter objSqlDataAdapter_l = new SqlDataAdapter(objSqlCommand_l);
            DataSet objDataSet_l = new DataSet();
            objSqlDataAdapter_l.Fill(objDataSet_l, "ENV_BOLSA");

            return objDataSet_l;
        }

        /// <summary>
        /// Despacho la bolsa a la oficina de origen o a la oficina en donde haya guías incluidas en la guía maestra.
        /// </summary>
        public static void DespacharBolsaOficina(SqlTransaction objTransaccion_p, string strOficinaBolsa_p, string strCodigoBolsa_p, string strDespacho_p)
        {
            try
            {
                // Runs on the caller's connection and transaction. The caller must already have
                // both open and must commit or roll back, since nothing here does either.
                SqlCommand objSqlCommand_l = new SqlCommand("ENV_DESPACHARBOLSAOFI", objTransaccion_p.Connection);
                objSqlCommand_l.Transaction = objTransaccion_p;
                objSqlCommand_l.CommandType = CommandType.StoredProcedure;

                SqlParameter parCodOfi_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                parCodOfi_l.Value = strOficinaBolsa_p;
                objSqlCommand_l.Parameters.Add(parCodOfi_l);
                SqlParameter parCodBol_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parCodBol_l.Value = strCodigoBolsa_p;
                objSqlCommand_l.Parameters.Add(parCodBol_l);

                SqlParameter parConDes_l = new SqlParameter("@CONDES", SqlDbType.VarChar, 50);
                parConDes_l.Value = strDespacho_p;
                objSqlCommand_l.Parameters.Add(parConDes_l);

                // The bag moves to code 1, paired with the name Despachada; @CONDES records the
                // dispatch consecutive.
                SqlParameter parEstBol_l = new SqlParameter("@CODESTBOL", SqlDbType.Int);
                parEstBol_l.Value = 1;
                objSqlCommand_l.Parameters.Add(parEstBol_l);
                SqlParameter parNomBol_l = new SqlParameter("@NOMESTBOL", SqlDbType.VarChar, 50);
                parNomBol_l.Value = "Despachada";
                objSqlCommand_l.Parameters.Add(parNomBol_l);

                objSqlCommand_l.ExecuteNonQuery();

                // The guides are dispatched after the bag, in the same transaction, so the caller
                // can roll back both if either fails.
                DespacharGuiaOficina(objTransaccion_p, strOficinaBolsa_p, strCodigoBolsa_p, strDespacho_p);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Despacha las guias asociadas a la bolsa con destino a la oficina origen o a la oficina de origen, si al tomar el despacho el bolso esta incluido en una guía maestra.
        /// </summary>
        public static void DespacharGuiaOficina(SqlTransaction objTransaccion_p, string strOficinaBolsa_p, string strCodigoBolsa_p, string strDespacho_p)
        {
            try
            {
                // Updates the guides of the bag identified by office and code to the dispatched
                // state. Code and name are both taken from EstadoGuia.EstadoDespachada so they
                // stay paired.
                SqlCommand objSqlCommand_l = new SqlCommand("ENV_DESPACHARGUIAOFI", objTransaccion_p.Connection);
                objSqlCommand_l.Transaction = objTransaccion_p;
                objSqlCommand_l.CommandType = CommandType.StoredProcedure;

                SqlParameter parOfiDes_l = new SqlParameter("@CODOFIBOL", SqlDbType.VarChar, 6);
                parOfiDes_l.Value = strOficinaBolsa_p;
                objSqlCommand_l.Parameters.Add(parOfiDes_l);
                SqlParameter parBol_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parBol_l.Value = strCodigoBolsa_p;
                objSqlCommand_l.Parameters.Add(parBol_l);

                EstadoGuia objEstado_l = EstadoGuia.EstadoDespachada();
                SqlParameter parCodEst_l = new SqlParameter("@CODEST", SqlDbType.Int);
                parCodEst_l.Value = objEstado_l.Codigo;
                objSqlCommand_l.Parameters.Add(parCodEst_l);
                SqlParameter parNomEst_l = new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);
                parNomEst_l.Value = objEstado_l.Nombre;
                objSqlCommand_l.Parameters.Add(parNomEst_l);

                SqlParameter parConDes_l = new SqlParameter("@CONDES", SqlDbType.VarChar, 50);
                parConDes_l.Value = strDespacho_p;
                objSqlCommand_l.Parameters.Add(parConDes_l);

                objSqlCommand_l.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Proceso que cambia la información de la bolsa a estado incluido en guía maestra y realiza el mismo tratamiento para las guías incluidas en la tula.
        /// </summary>
        public static void IncluirBolsaGuiaMaestra(SqlTransaction objTransaccion_p, string strOficinaBolsa_p, string strCodigoBolsa_p, string strRegional_p, string strDespacho_p)
        {
            try
            {
                // Reuses the state update procedure that AnularBolsa and CambiarEstadoBolsa also
                // call.
                SqlCommand objSqlCommand_l = new SqlCommand("ENV_ACTUALIZARESTADOBOLSA", objTransaccion_p.Connection);
                objSqlCommand_l.Transaction = objTransaccion_p;
                objSqlCommand_l.CommandType = CommandType.StoredProcedure;
                // The timeout is raised to 120 seconds here and in the guide update that follows.
                objSqlCommand_l.CommandTimeout = 120;

                SqlParameter parOfiDes_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                parOfiDes_l.Value = strOficinaBolsa_p;
                objSqlCommand_l.Parameters.Add(parOfiDes_l);
                SqlParameter parBol_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parBol_l.Value = strCodigoBolsa_p;
                objSqlCommand_l.Parameters.Add(parBol_l);
                SqlParameter parEstBol_l = new SqlParameter("@CODESTBOL", SqlDbType.Int);
                // Code 3 is paired with the name Incluida en Guía Maestra.
                parEstBol_l.Value = 3;
                objSqlCommand_l.Parameters.Add(parEstBol_l);
                SqlParameter parNomBol_l = new SqlParameter("@NOMESTBOL", SqlDbType.VarChar, 50);
                parNomBol_l.Value = "Incluida en Guía Maestra";
                objSqlCommand_l.Parameters.Add(parNomBol_l);

                objSqlCommand_l.ExecuteNonQuery();

                // After the bag, its guides are moved in the same transaction, carrying the
                // regional and dispatch consecutive.
                IncluirGuiasGuiaMaestra(objTransaccion_p, strOficinaBolsa_p, strCodigoBolsa_p, strRegional_p, strDespacho_p);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Proceso utilizado para dejar las guías de una bolsa incluidas en una guía maestra.
        /// </summary>
        public static void IncluirGuiasGuiaMaestra(SqlTransaction objTransaccion_p, string strOficinaBolsa_p, string strCodigoBolsa_p, string strRegional_p, string strDespacho_p)
        {
            try
            {
                // Sets the bag's guides to the IncluidaGuiaMaestra state and records the master
                // guide's regional and dispatch consecutive through @CODREGGUIMAE and @CONDESREG.
                // It runs in the caller's transaction with a 120-second timeout.
                SqlCommand objSqlCommand_l = new SqlCommand("ENV_INCLUIRGUIASGUIAMAESTRA", objTransaccion_p.Connection);
                objSqlCommand_l.Transaction = objTransaccion_p;
                objSqlCommand_l.CommandType = CommandType.StoredProcedure;
                objSqlCommand_l.CommandTimeout = 120;

                SqlParameter parOfiBol_l = new SqlParameter("@CODOFIBOL", SqlDbType.VarChar, 6);
                parOfiBol_l.Value = strOficinaBolsa_p;
                objSqlCommand_l.Parameters.Add(parOfiBol_l);
                SqlParameter parCodBol_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parCodBol_l.Value = strCodigoBolsa_p;
                objSqlCommand_l.Parameters.Add(parCodBol_l);

                EstadoGuia objEstado_l = EstadoGuia.IncluidaGuiaMaestra();
                SqlParameter parCodEst_l = new SqlParameter("@CODEST", SqlDbType.Int);
                parCodEst_l.Value = objEstado_l.Codigo;
                objSqlCommand_l.Parameters.Add(parCodEst_l);
                SqlParameter parNomEst_l = new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);
                parNomEst_l.Value = objEstado_l.Nombre;
                objSqlCommand_l.Parameters.Add(parNomEst_l);
                SqlParameter parOfiDes_l = new SqlParameter("@CODREGGUIMAE", SqlDbType.VarChar, 5);
                parOfiDes_l.Value = strRegional_p;
                objSqlCommand_l.Parameters.Add(parOfiDes_l);
                SqlParameter parConDes_l = new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
                parConDes_l.Value = strDespacho_p;
                objSqlCommand_l.Parameters.Add(parConDes_l);

                objSqlCommand_l.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Permite anular el bolso.
        /// </summary>
        public static void AnularBolsa(int intUserId, string strOficinaBolsa_p, string strCodigoBolsa_p, string strOficinaGuias_p)
        {
            // Both reads use their own connections before the annulment transaction starts, so the
            // state name and suggested master guide in the observation text are the values from
            // before the change. Either read throws if its procedure returns no row, and then
            // nothing is written.
            string strEstGuia_l = GetEstadoBolsa(strOficinaBolsa_p, strCodigoBolsa_p);
            string strGuiaMaestraSug_l = GetGuiaMaestraSug(strOficinaBolsa_p, strCodigoBolsa_p);

            BDAcceso objBDAcceso_l = new BDAcceso();
            SqlConnection objSqlConnection_l = objBDAcceso_l.GetConnectionPVentas();
            SqlCommand objSqlCommand_l = new SqlCommand("ENV_ACTUALIZARESTADOBOLSA", objSqlConnection_l);
            objSqlCommand_l.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodOfi_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parCodOfi_l.Value = strOficinaBolsa_p;
            objSqlCommand_l.Parameters.Add(parCodOfi_l);
            SqlParameter parCodBol_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parCodBol_l.Value = strCodigoBolsa_p;
            objSqlCommand_l.Parameters.Add(parCodBol_l);
            SqlParameter parCodEst_l = new SqlParameter("@CODESTBOL", SqlDbType.Int);
            // Code 6 is paired with the name Registro Anulado.
            parCodEst_l.Value = 6;
            objSqlCommand_l.Parameters.Add(parCodEst_l);
            SqlParameter parNomEst_l = new SqlParameter("@NOMESTBOL", SqlDbType.VarChar, 50);
            parNomEst_l.Value = "Registro Anulado";
            objSqlCommand_l.Parameters.Add(parNomEst_l);

            objSqlConnection_l.Open();

            SqlTransaction objSqlTransaction_l = objSqlConnection_l.BeginTransaction();
            objSqlCommand_l.Transaction = objSqlTransaction_l;

            try
            {
                // The bag state changes first, then the guides are read and annotated, and finally
                // they are released, all before a single commit.
                objSqlCommand_l.ExecuteNonQuery();
                objSqlCommand_l.Parameters.Clear();

                //Adiciona a la guia la observacion de anulacion de tulas.
                Bolsa objTula_l = new Bolsa();
                // A temporary Bolsa carries only the office and bag code used for the guide query;
                // the office code is read back through the Oficina object.
                objTula_l.OficinaRegistro = new Oficina(Convert.ToString(strOficinaBolsa_p));
                objTula_l.Codigo = strCodigoBolsa_p;

                // TraerGuiasAsociadasABolsa opens its own connection outside this transaction. Its
                // Tables[0] must have CODOFIGUI, CONGUI and CODEST columns for the loop below.
                DataTable objGuiasRegistradas_l = TraerGuiasAsociadasABolsa(objTula_l.OficinaRegistro.Codigo, objTula_l.Codigo).Tables[0];
                objTula_l.GuiasIncluidas = objGuiasRegistradas_l;

                foreach (DataRow objFila_l in objGuiasRegistradas_l.Rows)
                {
                    ObservacionGuia objObGuia_l = new ObservacionGuia();
                    objObGuia_l.Oficina = Convert.ToString(objFila_l["CODOFIGUI"]);
                    objObGuia_l.ConsecutivoGuia = Convert.ToString(objFila_l["CONGUI"]);
                    // The text records the bag code, the bag's state name before annulment, the
                    // office the guide is released to, and the suggested master guide as described
                    // by GuiaMaestra.GetDesGuiaMaestraSugerida.
                    objObGuia_l.Observacion = "Se anula Tula Nro. " + Convert.ToString(strCodigoBolsa_p) + "(" + strEstGuia_l + ") - La guia se libera y queda para embolsar en la oficina " + strOficinaGuias_p + ", Guia Maestra Sugerida " + GuiaMaestra.GetDesGuiaMaestraSugerida(strGuiaMaestraSug_l);
                    // The observation keeps each guide's state code as the query returned it; the
                    // state change itself happens in the exclusion step after the loop.
                    objObGuia_l.Estado = Convert.ToInt32(objFila_l["CODEST"]);
                    objObGuia_l.UsuarioRegistro = intUserId;
                    objObGuia_l.AdicionarObservacion(objSqlTransaction_l);
                    objSqlCommand_l.Parameters.Clear();
                }

                //Excluye las guías de la tula, las deja en el estado inicial y las asigna a la oficina indicada.
                objSqlCommand_l.CommandText = "ENV_EXCLUIRGUIASBOLSA";
                // The command switches to ENV_EXCLUIRGUIASBOLSA, and parCodBol_l from the first
                // step is added back, still holding the bag code.
                SqlParameter parOfiBol_l = new SqlParameter("@CODOFIBOL", SqlDbType.VarChar, 6);
                parOfiBol_l.Value = strOficinaBolsa_p;
                objSqlCommand_l.Parameters.Add(parOfiBol_l);
                objSqlCommand_l.Parameters.Add(parCodBol_l);

                // Released guides go back to the state from EstadoGuia.EstadoInicial and are
                // assigned to strOficinaGuias_p, the same office named in the observations.
                BRIDEVEL.Clases.Envios.Estados.EstadoGuia objEstado_l = EstadoGuia.EstadoInicial();
                SqlParameter parCodEst_l2 = new SqlParameter("@CODEST", SqlDbType.Int);
                parCodEst_l2.Value = objEstado_l.Codigo;
                objSqlCommand_l.Parameters.Add(parCodEst_l2);
                SqlParameter parEstGui_l = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
                parEstGui_l.Value = objEstado_l.Nombre;
                objSqlCommand_l.Parameters.Add(parEstGui_l);
                SqlParameter parOfiAsi_l = new SqlParameter("@CODOFIASI", SqlDbType.VarChar, 6);
                parOfiAsi_l.Value = strOficinaGuias_p;
                objSqlCommand_l.Parameters.Add(parOfiAsi_l);

                objSqlCommand_l.ExecuteNonQuery();

                // One commit makes the bag state, all observations and the release durable
                // together.
                objSqlTransaction_l.Commit();
                objSqlConnection_l.Close();
            }
            catch (Exception e)
            {
                // Any failure undoes the annulment, the observations and the release together; the
                // exception is then rethrown.
                objSqlTransaction_l.Rollback();
                objSqlConnection_l.Close();
                throw e;
            }
        }

        /// <summary>
        /// Trae el estado actual de la bolsa.
        /// </summary>
        private static string GetEstadoBolsa(string strOficinaBolsa_p, string strCodigoBolsa_p)
        {
            BDAcceso objBDAcceso_l = new BDAcceso();
            SqlConnection objSqlConnection_l = objBDAcceso_l.GetConnectionPVentas();
            // Returns the bag's current state as text, as used in AnularBolsa's observation. It
            // opens and closes its own connection.
            SqlCommand objSqlCommand_l = new SqlCommand("ENV_GETESTADOBOLSA", objSqlConnection_l);
            objSqlCommand_l.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodOfi_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parCodOfi_l.Value = strOficinaBolsa_p;
            objSqlCommand_l.Parameters.Add(parCodOfi_l);
            SqlParameter parCodBol_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parCodBol_l.Value = strCodigoBolsa_p;
            objSqlCommand_l.Parameters.Add(parCodBol_l);

            objSqlConnection_l.Open();
            try
            {
                // ExecuteScalar gives null when no row comes back, so ToString throws in that
                // case; a NULL column value becomes an empty string.
                return objSqlCommand_l.ExecuteScalar().ToString();
            }
            finally
            {
                // The finally block closes the connection whether the read returned or threw.
                objSqlConnection_l.Close();
            }
        }

        /// <summary>
        /// trae la guia maestra sugerida que ya estuviera asignada
        /// </summary>
        private static string GetGuiaMaestraSug(string strOficinaBolsa_p, string strCodigoBolsa_p)
        {
            BDAcceso objBDAcceso_l = new BDAcceso();
            SqlConnection objSqlConnection_l = objBDAcceso_l.GetConnectionPVentas();
            // Reads the suggested master guide stored for the bag, with the same no-row and NULL
            // outcomes as GetEstadoBolsa; AnularBolsa passes the result to
            // GuiaMaestra.GetDesGuiaMaestraSugerida.
            SqlCommand objSqlCommand_l = new SqlCommand("ENV_GETGUIAMAESTRASUG", objSqlConnection_l);
            objSqlCommand_l.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodOfi_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parCodOfi_l.Value = strOficinaBolsa_p;
            objSqlCommand_l.Parameters.Add(parCodOfi_l);
            SqlParameter parCodBol_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parCodBol_l.Value = strCodigoBolsa_p;
            objSqlCommand_l.Parameters.Add(parCodBol_l);

            objSqlConnection_l.Open();
            try
            {
                return objSqlCommand_l.ExecuteScalar().ToString();
            }
            finally
            {
                objSqlConnection_l.Close();
            }
        }

        /// <summary>
        /// Cambia a un nuevo estado la bolsa.
        /// </summary>
        public static void CambiarEstadoBolsa(SqlTransaction objTransaccion_p, string strOficinaBolsa_p, string strCodigoBolsa_p, int intEstadoBolsa_p, string strNombreEstado_p)
        {
            try
            {
                // The caller supplies both the state code and the name, so keeping them consistent
                // is up to the caller. The update runs in the caller's transaction and is not
                // committed here.
                SqlCommand objSqlCommand_l = new SqlCommand("ENV_ACTUALIZARESTADOBOLSA", objTransaccion_p.Connection);
                objSqlCommand_l.Transaction = objTransaccion_p;
                objSqlCommand_l.CommandType = CommandType.StoredProcedure;

                SqlParameter parCodOfi_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                parCodOfi_l.Value = strOficinaBolsa_p;
                objSqlCommand_l.Parameters.Add(parCodOfi_l);
                SqlParameter parCodBol_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parCodBol_l.Value = strCodigoBolsa_p;
                objSqlCommand_l.Parameters.Add(parCodBol_l);
                SqlParameter parCodEst_l = new SqlParameter("@CODESTBOL", SqlDbType.Int);
                parCodEst_l.Value = intEstadoBolsa_p;
                objSqlCommand_l.Parameters.Add(parCodEst_l);
                SqlParameter parNomBol_l = new SqlParameter("@NOMESTBOL", SqlDbType.VarChar, 50);
                parNomBol_l.Value = strNombreEstado_p;
                objSqlCommand_l.Parameters.Add(parNomBol_l);

                objSqlCommand_l.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Moves the bag's guides to the dispatched state through ENV_INCLUIRGUIASGUIAMAESTRA,
        /// sending NULL for the master guide's regional and dispatch consecutive. It sends the same
        /// parameters as ExcluirGuiasGuiaMaestra, but it is a private instance method that reads no
        /// instance state.
        /// </summary>
        private void ExcluirGuiasBolsa(SqlTransaction objTransaccion_p, string strOficinaBolsa_p, string strCodigoBolsa_p)
        {
            try
            {
                SqlCommand objSqlCommand_l = new SqlCommand("ENV_INCLUIRGUIASGUIAMAESTRA", objTransaccion_p.Connection);
                objSqlCommand_l.Transaction = objTransaccion_p;
                objSqlCommand_l.CommandType = CommandType.StoredProcedure;

                SqlParameter parOfiBol_l = new SqlParameter("@CODOFIBOL", SqlDbType.VarChar, 6);
                parOfiBol_l.Value = strOficinaBolsa_p;
                objSqlCommand_l.Parameters.Add(parOfiBol_l);
                SqlParameter parCodBol_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parCodBol_l.Value = strCodigoBolsa_p;
                objSqlCommand_l.Parameters.Add(parCodBol_l);

                EstadoGuia objEstado_l = EstadoGuia.EstadoDespachada();
                SqlParameter parCodEst_l = new SqlParameter("@CODEST", SqlDbType.Int);
                parCodEst_l.Value = objEstado_l.Codigo;
                objSqlCommand_l.Parameters.Add(parCodEst_l);
                SqlParameter parNomEst_l = new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);
                parNomEst_l.Value = objEstado_l.Nombre;
                objSqlCommand_l.Parameters.Add(parNomEst_l);
                // IsNullable together with DBNull.Value sends SQL NULL, so the master guide's
                // regional and consecutive are cleared rather than set.
                SqlParameter parOfiDes_l = new SqlParameter("@CODREGGUIMAE", SqlDbType.VarChar, 5);
                parOfiDes_l.IsNullable = true;
                parOfiDes_l.Value = DBNull.Value;
                objSqlCommand_l.Parameters.Add(parOfiDes_l);
                SqlParameter parConDes_l = new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
                parConDes_l.IsNullable = true;
                parConDes_l.Value = DBNull.Value;
                objSqlCommand_l.Parameters.Add(parConDes_l);

                objSqlCommand_l.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Proceso utilizado para dejar las guías de una bolsa en estado despachadas justo en el momento de anular la guía maestra.
        /// </summary>
        public static void ExcluirGuiasGuiaMaestra(SqlTransaction objTransaccion_p, string strOficinaBolsa_p, string strCodigoBolsa_p)
        {
            try
            {
                // Calls the inclusion procedure for the reverse move: the guides go to
                // EstadoDespachada and the master guide references are sent as NULL, within the
                // caller's transaction.
                SqlCommand objSqlCommand_l = new SqlCommand("ENV_INCLUIRGUIASGUIAMAESTRA", objTransaccion_p.Connection);
                objSqlCommand_l.Transaction = objTransaccion_p;
                objSqlCommand_l.CommandType = CommandType.StoredProcedure;

                SqlParameter parOfiBol_l = new SqlParameter("@CODOFIBOL", SqlDbType.VarChar, 6);
                parOfiBol_l.Value = strOficinaBolsa_p;
                objSqlCommand_l.Parameters.Add(parOfiBol_l);
                SqlParameter parCodBol_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parCodBol_l.Value = strCodigoBolsa_p;
                objSqlCommand_l.Parameters.Add(parCodBol_l);

                EstadoGuia objEstado_l = EstadoGuia.EstadoDespachada();
                SqlParameter parCodEst_l = new SqlParameter("@CODEST", SqlDbType.Int);
                parCodEst_l.Value = objEstado_l.Codigo;
                objSqlCommand_l.Parameters.Add(parCodEst_l);
                SqlParameter parNomEst_l = new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);
                parNomEst_l.Value = objEstado_l.Nombre;
                objSqlCommand_l.Parameters.Add(parNomEst_l);
                SqlParameter parOfiDes_l = new SqlParameter("@CODREGGUIMAE", SqlDbType.VarChar, 5);
                parOfiDes_l.IsNullable = true;
                parOfiDes_l.Value = DBNull.Value;
                objSqlCommand_l.Parameters.Add(parOfiDes_l);
                SqlParameter parConDes_l = new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
                parConDes_l.IsNullable = true;
                parConDes_l.Value = DBNull.Value;
                objSqlCommand_l.Parameters.Add(parConDes_l);

                objSqlCommand_l.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Sets the bag's guides to the given EstadoGuia, passing its code and name together.
        /// objEstado_p must be non-null, and the caller owns the transaction.
        /// </summary>
        public static void CambiarEstadoGuiasBolsa(SqlTransaction objTransaccion_p, string strOficinaBolsa_p, string strCodigoBolsa_p, BRIDEVEL.Clases.Envios.Estados.EstadoGuia objEstado_p)
        {
            try
            {
                SqlCommand objSqlCommand_l = new SqlCommand("ENV_ACTUALIZAESTADOGUIASBOLSA", objTransaccion_p.Connection);
                objSqlCommand_l.Transaction = objTransaccion_p;
                objSqlCommand_l.CommandType = CommandType.StoredProcedure;

                SqlParameter parOfiBol_l = new SqlParameter("@CODOFIBOL", SqlDbType.VarChar, 6);
                parOfiBol_l.Value = strOficinaBolsa_p;
                objSqlCommand_l.Parameters.Add(parOfiBol_l);
                SqlParameter parCodBol_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parCodBol_l.Value = strCodigoBolsa_p;
                objSqlCommand_l.Parameters.Add(parCodBol_l);
                SqlParameter parCodEst_l = new SqlParameter("@CODEST", SqlDbType.Int);
                parCodEst_l.Value = objEstado_p.Codigo;
                objSqlCommand_l.Parameters.Add(parCodEst_l);
                SqlParameter parNomEst_l = new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);
                parNomEst_l.Value = objEstado_p.Nombre;
                objSqlCommand_l.Parameters.Add(parNomEst_l);

                objSqlCommand_l.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Trae la información básica de la bolsa
        /// </summary>
        public static DataSet TraerDatosBolsa(string strOficina_p, string strConsecutivo_p)
        {
            BDAcceso objBDAcceso_l = new BDAcceso();
            SqlConnection objSqlConnection_l = objBDAcceso_l.GetConnectionPVentas();
            // Fills two tables from one command: the bag header into ENV_BOLSA, then the guides
            // from ENV_GETGUIASBOLSA into ENV_BOLSADET.
            SqlCommand objSqlCommand_l = new SqlCommand("ENV_GETBOLSA", objSqlConnection_l);
            objSqlCommand_l.CommandType = CommandType.StoredProcedure;

            SqlParameter parOficina_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parOficina_l.Value = strOficina_p;
            objSqlCommand_l.Parameters.Add(parOficina_l);

            SqlParameter parConsecutivo_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parConsecutivo_l.Value = strConsecutivo_p;
            objSqlCommand_l.Parameters.Add(parConsecutivo_l);

            SqlDataAdapter objSqlDataAdapter_l = new SqlDataAdapter(objSqlCommand_l);
            DataSet objDataSet_l = new DataSet();

            objSqlDataAdapter_l.Fill(objDataSet_l, "ENV_BOLSA");

            // Changing CommandText is enough because the adapter holds this same command and both
            // procedures take @CODOFI and @CODBOL. Fill opens and closes the connection on each
            // call.
            objSqlCommand_l.CommandText = "ENV_GETGUIASBOLSA";
            objSqlDataAdapter_l.Fill(objDataSet_l, "ENV_BOLSADET");

            return objDataSet_l;
        }

        /// <summary>
        /// Valida si la tula estaba en un estado pasado.
        /// </summary>
        public static bool ValidarDifEstadoBolsa(string strOficina_p, string strConsecutivo_p, int pEstado)
        {
            // Returns false when the bag's current CODESTBOL equals pEstado and true otherwise;
            // for example, a bag at state 1 checked against 1 gives false, and against 3 gives
            // true.
            DataSet objDataSet_l = TraerDatosBolsa(strOficina_p, strConsecutivo_p);
            // Rows[0] throws when no bag matches, and Convert.ToInt32 throws on a NULL state.
            if (Convert.ToInt32(objDataSet_l.Tables["ENV_BOLSA"].Rows[0]["CODESTBOL"]) == pEstado)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Traer las guías que componen la bolsa.
        /// </summary>
        public static DataSet TraerGuiasAsociadasABolsa(string strOficina_p, string strConsecutivo_p)
        {
            BDAcceso objBDAcceso_l = new BDAcceso();
            SqlConnection objSqlConnection_l = objBDAcceso_l.GetConnectionPVentas();
            // Returns the bag's guide rows in a table named ENV_GETGUIASBOLSA; AnularBolsa reads
            // it as Tables[0].
            SqlCommand objSqlCommand_l = new SqlCommand("ENV_GETGUIASBOLSA", objSqlConnection_l);
            objSqlCommand_l.CommandType = CommandType.StoredProcedure;

            SqlParameter parOficina_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parOficina_l.Value = strOficina_p;
            objSqlCommand_l.Parameters.Add(parOficina_l);

            SqlParameter parConsecutivo_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parConsecutivo_l.Value = strConsecutivo_p;
            objSqlCommand_l.Parameters.Add(parConsecutivo_l);

            SqlDataAdapter objSqlDataAdapter_l = new SqlDataAdapter(objSqlCommand_l);
            DataSet objDataSet_l = new DataSet();
            objSqlDataAdapter_l.Fill(objDataSet_l, "ENV_GETGUIASBOLSA");

            return objDataSet_l;
        }
 

        /// <summary>
        /// Trae la informacion de las guias de acuerdo al estado
        /// </summary>
        public static DataSet TraerGuiasBolsaEstado(string strOficina_p, string strBolsa_p, int intEstadoGuia_p)
        {
            BDAcceso objBDAcceso_l = new BDAcceso();
            SqlConnection objSqlConnection_l = objBDAcceso_l.GetConnectionPVentas();
            // Returns the bag's guides that have one guide state code, in a table named
            // ENV_BOLSADET like the detail table of TraerDatosBolsa.
            SqlCommand objSqlCommand_l = new SqlCommand("ENV_GETGUIASBOLSAESTADO", objSqlConnection_l);
            objSqlCommand_l.CommandType = CommandType.StoredProcedure;

            SqlParameter parOficina_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parOficina_l.Value = strOficina_p;
            objSqlCommand_l.Parameters.Add(parOficina_l);

            SqlParameter parConsecutivo_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parConsecutivo_l.Value = strBolsa_p;
            objSqlCommand_l.Parameters.Add(parConsecutivo_l);

            SqlParameter parEstado_l = new SqlParameter("@CODEST", SqlDbType.Int);
            parEstado_l.Value = intEstadoGuia_p;
            objSqlCommand_l.Parameters.Add(parEstado_l);

            SqlDataAdapter objSqlDataAdapter_l = new SqlDataAdapter(objSqlCommand_l);
            DataSet objDataSet_l = new DataSet();
            objSqlDataAdapter_l.Fill(objDataSet_l, "ENV_BOLSADET");

            return objDataSet_l;
        }


        /// <summary>
        /// Trae la informacion de las guias de acuerdo al estado. v2
        /// </summary>
        public static DataSet TraerGuiasBolsaEstado(SqlTransaction objTransaccion_p, string strOficina_p, string strBolsa_p, int intEstadoGuia_p)
        {
            BDAcceso objBDAcceso_l = new BDAcceso();
            objBDAcceso_l.GetConnectionPVentas();
            // Runs the query on the caller's connection and transaction, so it sees rows changed
            // earlier in that transaction. The connection must already be open, and Fill leaves it
            // open.
            SqlCommand objSqlCommand_l = new SqlCommand("ENV_GETGUIASBOLSAESTADO", objTransaccion_p.Connection, objTransaccion_p);
            objSqlCommand_l.CommandType = CommandType.StoredProcedure;

            SqlParameter parOficina_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parOficina_l.Value = strOficina_p;
            objSqlCommand_l.Parameters.Add(parOficina_l);

            SqlParameter parConsecutivo_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parConsecutivo_l.Value = strBolsa_p;
            objSqlCommand_l.Parameters.Add(parConsecutivo_l);

            SqlParameter parEstado_l = new SqlParameter("@CODEST", SqlDbType.Int);
            parEstado_l.Value = intEstadoGuia_p;
            objSqlCommand_l.Parameters.Add(parEstado_l);

            SqlDataAdapter objSqlDataAdapter_l = new SqlDataAdapter(objSqlCommand_l);
            DataSet objDataSet_l = new DataSet();
            objSqlDataAdapter_l.Fill(objDataSet_l, "ENV_BOLSADET");

            return objDataSet_l;
        }


        /// <summary>
        /// Cambia el código de la bolsa.
        /// </summary>
        public static void CambiarCodigoBolsa(string strPais_p, string strOficinaBolsa_p, string strCodigoBolsa_p, string strNurvoCodigoBolsa_p)
        {
            try
            {
                BDAcceso objBDAcceso_l = new BDAcceso();
                SqlConnection objSqlConnection_l = objBDAcceso_l.GetConnectionPVentas();
                // Renames the bag from @CODBOL to @CODBOLREA within the given country and office,
                // on its own connection and outside any transaction.
                SqlCommand objSqlCommand_l = new SqlCommand("ENV_CAMBIARNUMEROBOLSA", objSqlConnection_l);
                objSqlCommand_l.CommandType = CommandType.StoredProcedure;

                SqlParameter parPai_l = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
                parPai_l.Value = strPais_p;
                objSqlCommand_l.Parameters.Add(parPai_l);
                SqlParameter parOficina_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                parOficina_l.Value = strOficinaBolsa_p;
                objSqlCommand_l.Parameters.Add(parOficina_l);
                SqlParameter parCodBol_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                parCodBol_l.Value = strCodigoBolsa_p;
                objSqlCommand_l.Parameters.Add(parCodBol_l);
                SqlParameter parCodBolRea_l = new SqlParameter("@CODBOLREA", SqlDbType.VarChar, 50);
                parCodBolRea_l.Value = strNurvoCodigoBolsa_p;
                objSqlCommand_l.Parameters.Add(parCodBolRea_l);

                objSqlConnection_l.Open();
                objSqlCommand_l.ExecuteNonQuery();
                objSqlConnection_l.Close();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static DataSet RecuperarBolsasBusqueda(string strPais_p, string strRegional_p, string strOficina_p, DateTime fecha_p, DateTime fechafinal_p, string strCodbol_p, string strOrden_p, string strGuiaMaestra)
        {
            BDAcceso objBDAcceso_l = new BDAcceso();
            SqlConnection objSqlConnection_l = objBDAcceso_l.GetConnectionPVentas();
            SqlCommand objSqlCommand_l = new SqlCommand("ENV_GETBOLSASBUS", objSqlConnection_l);
            objSqlCommand_l.CommandType = CommandType.StoredProcedure;


            SqlParameter parCodPaiDes_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parCodPaiDes_l.Value = strPais_p;
            objSqlCommand_l.Parameters.Add(parCodPaiDes_l);

            SqlParameter parCodReg_l = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            parCodReg_l.Value = strRegional_p;
            objSqlCommand_l.Parameters.Add(parCodReg_l);

            SqlParameter parCodOfi_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parCodOfi_l.Value = strOficina_p;
            objSqlCommand_l.Parameters.Add(parCodOfi_l);

            // DateTime.MinValue means no date: the parameter is left out of the call instead of
            // being sent; the same rule applies to @FECFINAL below.
            if (fecha_p != DateTime.MinValue)
            {
                SqlParameter parFecReg_l = new SqlParameter("@FECREGBOL", SqlDbType.DateTime);
                parFecReg_l.Value = fecha_p;
                objSqlCommand_l.Parameters.Add(parFecReg_l);
            }

            if (fechafinal_p != DateTime.MinValue)
            {
                SqlParameter parFecFinal_l = new SqlParameter("@FECFINAL", SqlDbType.DateTime);
                parFecFinal_l.Value = fechafinal_p;
                objSqlCommand_l.Parameters.Add(parFecFinal_l);
            }

            SqlParameter parCodBol_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parCodBol_l.Value = strCodbol_p;
            objSqlCommand_l.Parameters.Add(parCodBol_l);

            // The ordering text is passed as a value of up to 200 characters.
            SqlParameter parOrden_l = new SqlParameter("@ORDEN", SqlDbType.VarChar, 200);
            parOrden_l.Value = strOrden_p;
            objSqlCommand_l.Parameters.Add(parOrden_l);

            SqlParameter parGuiMae = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
            parGuiMae.Value = strGuiaMaestra;
            objSqlCommand_l.Parameters.Add(parGuiMae);

            SqlDataAdapter objSqlDataAdapter_l = new SqlDataAdapter(objSqlCommand_l);
            DataSet objDataSet_l = new DataSet();
            // Results land in a table named ENV_BOLSASBUS.
            objSqlDataAdapter_l.Fill(objDataSet_l, "ENV_BOLSASBUS");

            return objDataSet_l;
        }

        /// <summary>
        /// Método que adiciona las guías de cargue.  Devuelve el consecutivo de la guia de cargue.
        /// </summary>
        public string AgregarGuiasCargue(ref SqlTransaction objSqlTransaction_p, int intUserId, string strCodCargue, int intCantGuias, double dbTotal)
        {
            BDAcceso objBDAcceso_l = new BDAcceso();
            SqlConnection objSqlConnection_l = objBDAcceso_l.GetConnectionPVentas();
            // The header and detail commands both run on the caller's transaction and its
            // connection. This method neither commits nor rolls back, and it does not reassign the
            // ref parameter.
            SqlCommand objSqlCommand_l = new SqlCommand("ENV_AGREGARGUIACARGUE", objSqlTransaction_p.Connection);
            objSqlCommand_l.CommandType = CommandType.StoredProcedure;

            // Without OficinaRegistro, no @CODOFI parameter is added at all.
            if (objOficina_l!=null )
            {
                SqlParameter parCodOfi_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                parCodOfi_l.Value = objOficina_l.Codigo;
                objSqlCommand_l.Parameters.Add(parCodOfi_l);
            }
            SqlParameter parFecReg_l = new SqlParameter("@FECREG", SqlDbType.DateTime);
            // The load date comes from the local clock through DateTime.Now, unlike Adicionar,
            // which asks General.TraerHora for the office country's time.
            parFecReg_l.Value = DateTime.Now;
            objSqlCommand_l.Parameters.Add(parFecReg_l);
            SqlParameter parCanEnv_l = new SqlParameter("@CANTGUIAS", SqlDbType.Int);
            parCanEnv_l.Value = intCantGuias;
            objSqlCommand_l.Parameters.Add(parCanEnv_l);
            SqlParameter parCosto_l = new SqlParameter("@TOTAL", SqlDbType.Float);
            parCosto_l.Value = dbTotal;
            objSqlCommand_l.Parameters.Add(parCosto_l);
            
            SqlParameter parCodCargue_l = new SqlParameter("@CODCARGUE", SqlDbType.VarChar, 20);
            parCodCargue_l.Value = strCodCargue;
            objSqlCommand_l.Parameters.Add(parCodCargue_l);
            
            objSqlCommand_l.Transaction = objSqlTransaction_p;

            try
            {
                objSqlCommand_l.ExecuteNonQuery();

                // The same command is reused for the details. After Clear, one set of parameters
                // is filled for each row of GuiasIncluidas with the load code and the row's CODOFI
                // and CONGUI; PESPAQ is not sent.
                objSqlCommand_l.CommandText = "ENV_INSERTARDETALLELECARGUE";
                objSqlCommand_l.CommandType = CommandType.StoredProcedure;
                objSqlCommand_l.Parameters.Clear();

                SqlParameter parCodCarDet_l = new SqlParameter("@CODCARGUE", SqlDbType.VarChar, 50);
                objSqlCommand_l.Parameters.Add(parCodCarDet_l);
                SqlParameter parCodOfiDet_l = new SqlParameter("@CODOFIGUI", SqlDbType.VarChar, 6);
                objSqlCommand_l.Parameters.Add(parCodOfiDet_l);
                SqlParameter parCodGuiDet_l = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                objSqlCommand_l.Parameters.Add(parCodGuiDet_l);

                foreach (DataRow objFila_l in datGuias_l.Rows)
                {
                    parCodCarDet_l.Value = strCodCargue;
                    parCodOfiDet_l.Value = objFila_l["CODOFI"];
                    parCodGuiDet_l.Value = objFila_l["CONGUI"];
                    objSqlCommand_l.ExecuteNonQuery();
                }

                // The returned value is the strCodCargue passed in; nothing here generates a new
                // consecutive.
                return strCodCargue;
            }
            catch (Exception e)
            {
                // Exceptions are rethrown without a rollback, leaving that to whoever owns the
                // transaction.
                throw e;
            }

        }

        /// <summary>
        /// Trae la información básica de la guia de cargue
        /// </summary>
        public static DataSet TraerDatosCargue(string strOficina_p, string strConsecutivo_p)
        {
            BDAcceso objBDAcceso_l = new BDAcceso();
            SqlConnection objSqlConnection_l = objBDAcceso_l.GetConnectionPVentas();
            // Reads the load header into a table named EV_GETCARGUE, then switches the same
            // command to ENV_GETGUIASCARGUE for its guides, filling EV_GETCARGUEDET. Both
            // procedures receive @CODOFI and @CODCARGUE.
            SqlCommand objSqlCommand_l = new SqlCommand("EV_GETCARGUE", objSqlConnection_l);
            objSqlCommand_l.CommandType = CommandType.StoredProcedure;

            SqlParameter parOficina_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parOficina_l.Value = strOficina_p;
            objSqlCommand_l.Parameters.Add(parOficina_l);

            SqlParameter parConsecutivo_l = new SqlParameter("@CODCARGUE", SqlDbType.VarChar, 50);
            parConsecutivo_l.Value = strConsecutivo_p;
            objSqlCommand_l.Parameters.Add(parConsecutivo_l);

            SqlDataAdapter objSqlDataAdapter_l = new SqlDataAdapter(objSqlCommand_l);
            DataSet objDataSet_l = new DataSet();

            objSqlDataAdapter_l.Fill(objDataSet_l, "EV_GETCARGUE");

            objSqlCommand_l.CommandText = "ENV_GETGUIASCARGUE";
            objSqlDataAdapter_l.Fill(objDataSet_l, "EV_GETCARGUEDET");

            return objDataSet_l;
        }

        /// <summary>
        /// Proceso que cambia el campo de la regional quien hace despacho + prefijo de la regional de quien esta recibiendo.
        /// </summary>
        public static void TransmitirBolsaRegional(SqlTransaction objTransaccion_p, string strOficina_p, string strBolsa_p, string strRegionalDestino_p)
        {
            // Sets the bag's regional to strRegionalDestino_p through @CODREGREA, in the caller's
            // transaction. The command is built outside the try, so only errors raised during
            // execution pass through the catch.
            SqlCommand objSqlCommand_l = new SqlCommand("ENV_CAMBIARREGIONALBOLSA", objTransaccion_p.Connection);
            objSqlCommand_l.Transaction = objTransaccion_p;
            objSqlCommand_l.CommandType = CommandType.StoredProcedure;

            SqlParameter parOfiCab_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parOfiCab_l.Value = strOficina_p;
            objSqlCommand_l.Parameters.Add(parOfiCab_l);
            SqlParameter parCabGuia_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            parCabGuia_l.Value = strBolsa_p;
            objSqlCommand_l.Parameters.Add(parCabGuia_l);
            SqlParameter parRegDes_l = new SqlParameter("@CODREGREA", SqlDbType.VarChar, 5);
            parRegDes_l.Value = strRegionalDestino_p;
            objSqlCommand_l.Parameters.Add(parRegDes_l);
            
            try
            {
                objSqlCommand_l.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

    }
}
