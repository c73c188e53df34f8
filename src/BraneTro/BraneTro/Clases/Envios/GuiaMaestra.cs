/*
 * Stores and reads master air waybills and their bags through stored procedures on the connection
 * from BDAcceso.GetConnectionPVentas, and exports their guides to text files. An instance collects
 * header data plus a Bolsas table, and Adicionar writes both. Most other operations are static and
 * take the regional and dispatch consecutive as keys. Sending, voiding and receiving a master also
 * move its bags and guides to new states through Bolsa and EstadoGuia. Sending also posts
 * accounting entries for each guide. Methods that write several rows run them in one
 * SqlTransaction, so the rows commit or roll back together.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Collections;
using BD = BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Envios
{
    /// <summary>
    /// Holds one master waybill's header values and bag list until Adicionar inserts them. The
    /// static members work from keys alone and return DataSets or DataTables filled by the
    /// procedures.
    /// </summary>
    public class GuiaMaestra
    {
        private Administracion.Regional objRegional_l;
        private Administracion.Ciudad objCiudad_l;
        private string strConsecutivoDespacho_l;
        private string strCodigoGuiaMaestra_l;
        private string strAeropuertoOrigen_l;
        private Administracion.Ciudad objCiudadDestino_l;
        private string strRegionalDestino_l;
        private string strDireccionDestino_l;
        private Administracion.TransporteAereo objEmpresaTransportadora_l;
        private DateTime fecFechaVuelo_l;
        private string strAeropuertoDestino_l;
        private string strNumeroVuelo_l;
        private int intNumeroBolsas_l;
        private double dblPesoSistema_l;
        private double dblPesoKilo_l;
        private string strObservaciones_l;
        private string strUnidadMedida_l;
        private DateTime fecFechaRegistro_l;
        private int intEstado_l;

        /// <summary>
        /// Adicionar reads Pais.Codigo and Codigo from this object, so it must be set with its
        /// country before inserting.
        /// </summary>
        public Administracion.Regional RegionalOrigen
        {
            get { return objRegional_l; }
            set { objRegional_l = value; }
        }
        public string UnidadMedida
        {
            get { return strUnidadMedida_l; }
            set { strUnidadMedida_l = value; }
        }
        public Administracion.Ciudad CiudadOrigen
        {
            get { return objCiudad_l; }
            set { objCiudad_l = value; }
        }
        /// <summary>
        /// Read-only. Adicionar fills it with the value from RegionalOrigen.GenerarConsecutivoGuia,
        /// and that value is the key every static method uses with the regional code.
        /// </summary>
        public string Consecutivo
        {
            get { return strConsecutivoDespacho_l; }
        }
        
        public string CodigoGuiaMaestra
        {
            get { return strCodigoGuiaMaestra_l; }
            set { strCodigoGuiaMaestra_l = value; }
        }
        public Administracion.Ciudad CiudadDestino
        {
            get { return objCiudadDestino_l; }
            set { objCiudadDestino_l = value; }
        }
        public string RegionalDestino
        {
            get { return strRegionalDestino_l; }
            set { strRegionalDestino_l = value; }
        }
        public string DireccionDestino
        {
            get { return strDireccionDestino_l; }
            set { strDireccionDestino_l = value; }
        }
        public Administracion.TransporteAereo EmpresaTransportadora
        {
            get { return objEmpresaTransportadora_l; }
            set { objEmpresaTransportadora_l = value; }
        }
        public DateTime FechaVuelo
        {
            get { return fecFechaVuelo_l; }
            set { fecFechaVuelo_l = value; }
        }
        public string AeropuertoOrigen
        {
            get { return strAeropuertoOrigen_l; }
            set { strAeropuertoOrigen_l = value; }
        }
        public string AeropuertoDestino
        {
            get { return strAeropuertoDestino_l; }
            set { strAeropuertoDestino_l = value; }
        }
        public string NumeroVuelo
        {
            get { return strNumeroVuelo_l; }
            set { strNumeroVuelo_l = value; }
        }
        public int NumeroBolsas
        {
            get { return intNumeroBolsas_l; }
            set { intNumeroBolsas_l = value; }
        }
        public double PesoSistema
        {
            get { return dblPesoSistema_l; }
            set { dblPesoSistema_l = value; }
        }
        public double PesoKilo
        {
            get { return dblPesoKilo_l; }
            set { dblPesoKilo_l = value; }
        }
        public string Observaciones
        {
            get { return strObservaciones_l; }
            set { strObservaciones_l = value; }
        }
        /// <summary>
        /// Read-only. It keeps default(DateTime) until Adicionar sets it from General.TraerHora.
        /// </summary>
        public DateTime FechaRegistro
        {
            get { return fecFechaRegistro_l; }
        }
        /// <summary>
        /// Adicionar does not read this value and always writes state 0 with the name Registrada.
        /// </summary>
        public int Estado
        {
            get { return intEstado_l; }
            set { intEstado_l = value; }
        }
        /// <summary>
        /// Holds the bag rows that Adicionar attaches to the master. Each row needs CODOFI, CODBOL
        /// and PESSIS.
        /// </summary>
        private DataTable datBolsas_l = new DataTable("BOLSAS");
        /// <summary>
        /// Assigning a new table replaces the schema built by the constructor. The replacement must
        /// still have the CODOFI, CODBOL and PESSIS columns that Adicionar reads.
        /// </summary>
        public DataTable Bolsas
        {
            get { return datBolsas_l; }
            set { datBolsas_l = value; }
        }
        /// <summary>
        /// Builds the bag schema once for each instance, so callers can add rows straight into
        /// Bolsas before calling Adicionar.
        /// </summary>
        public GuiaMaestra()
        {
            DataTable datBolsas = datBolsas_l;
            datBolsas.Columns.Add("CODOFI", typeof(String));
            datBolsas.Columns.Add("CODBOL", typeof(String));
            datBolsas.Columns.Add("PESSIS", typeof(Double));
            datBolsas.Columns.Add("INDRECBOL", typeof(System.Boolean));
        }
        /// <summary>
        /// Inserts the master header, one detail row per Bolsas row, and a bag link for each row,
        /// all in one transaction. RegionalOrigen with its Pais, CiudadOrigen, CiudadDestino and
        /// EmpresaTransportadora must be set, because their members are read while the parameters
        /// are built. On success, Consecutivo and FechaRegistro hold the values that were written.
        /// On failure, the transaction is rolled back and the exception reaches the caller.
        /// </summary>
        public void Adicionar()
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_INSERTARGUIAMAESTRA",objConexion );
            objComando.CommandType  = CommandType.StoredProcedure;
            // Allows 120 seconds per execution. The header insert and every detail insert reuse
            // this command, so the same limit applies to each call.
            objComando.CommandTimeout = 120;
            // SqlParameter sends at most the declared Size of characters for a VarChar value. A
            // three-character limit here means only the first three characters of the country code
            // are sent.
            SqlParameter prmCODPAI = new SqlParameter("@CODPAI",SqlDbType.VarChar,3);
            prmCODPAI.Value = objRegional_l.Pais.Codigo ;
            objComando.Parameters.Add(prmCODPAI);
            SqlParameter prmCODREG = new SqlParameter("@CODREG",SqlDbType.VarChar,5 );
            prmCODREG.Value = objRegional_l.Codigo;
            objComando.Parameters.Add(prmCODREG);
            SqlParameter prmCODGUIMAE = new SqlParameter("@CODGUIMAE",SqlDbType.VarChar,50);
            prmCODGUIMAE.Value = strCodigoGuiaMaestra_l;
            objComando.Parameters.Add(prmCODGUIMAE);
            SqlParameter prmCODCIUORI = new SqlParameter("@CODCIUORI",SqlDbType.VarChar,3 );
            prmCODCIUORI.Value = objCiudad_l.Codigo;
            objComando.Parameters.Add(prmCODCIUORI);
            SqlParameter prmNOMCIUORI = new SqlParameter("@NOMCIUORI",SqlDbType.VarChar,70);
            prmNOMCIUORI.Value = objCiudad_l.Nombre;
            objComando.Parameters.Add(prmNOMCIUORI);
            SqlParameter prmAERORI = new SqlParameter("@AERORI",SqlDbType.VarChar,100 );
            prmAERORI.Value = strAeropuertoOrigen_l;
            objComando.Parameters.Add(prmAERORI);
            SqlParameter prmCODPAIDES = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
            prmCODPAIDES.Value = objCiudadDestino_l.Pais;
            objComando.Parameters.Add(prmCODPAIDES);
            SqlParameter prmCODREGDES = new SqlParameter("@CODREGDES",SqlDbType.VarChar,5);
            prmCODREGDES.Value = strRegionalDestino_l;
            objComando.Parameters.Add(prmCODREGDES);
            SqlParameter prmCODCIUDES = new SqlParameter("@CODCIUDES",SqlDbType.VarChar,3);
            prmCODCIUDES.Value = objCiudadDestino_l.Codigo;
            objComando.Parameters.Add(prmCODCIUDES);
            SqlParameter prmNOMCIUDES = new SqlParameter("@NOMCIUDES",SqlDbType.VarChar,70);
            prmNOMCIUDES.Value = objCiudadDestino_l.Nombre;
            objComando.Parameters.Add(prmNOMCIUDES);
            SqlParameter prmDIRDES = new SqlParameter("@DIRDES",SqlDbType.VarChar,100);
            prmDIRDES.Value =  strDireccionDestino_l;
            objComando.Parameters.Add(prmDIRDES);
            SqlParameter prmNOMCAR = new SqlParameter("@NOMCAR",SqlDbType.VarChar,50);
            prmNOMCAR.Value = objEmpresaTransportadora_l.Nombre;
            objComando.Parameters.Add(prmNOMCAR);
            SqlParameter prmCODTRAAER = new SqlParameter("@CODTRAAER",SqlDbType.Int );
            prmCODTRAAER.Value = objEmpresaTransportadora_l.Codigo;
            objComando.Parameters.Add(prmCODTRAAER);
            SqlParameter prmFECVUE = new SqlParameter("@FECVUE",SqlDbType.DateTime);
            prmFECVUE.Value = fecFechaVuelo_l;
            objComando.Parameters.Add(prmFECVUE);
            SqlParameter prmAERDES = new SqlParameter("@AERDES",SqlDbType.VarChar,100);
            prmAERDES.Value = strAeropuertoDestino_l;
            objComando.Parameters.Add(prmAERDES);
            SqlParameter prmNUMVUE = new SqlParameter("@NUMVUE",SqlDbType.VarChar,50);
            prmNUMVUE.Value = strNumeroVuelo_l ;
            objComando.Parameters.Add(prmNUMVUE);
            SqlParameter prmNUMBOL = new SqlParameter("@NUMBOL",SqlDbType.Int);
            prmNUMBOL.Value = intNumeroBolsas_l ;
            objComando.Parameters.Add(prmNUMBOL);
            SqlParameter prmPESSIS = new SqlParameter("@PESSIS",SqlDbType.Float);
            prmPESSIS.Value= dblPesoSistema_l ;
            objComando.Parameters.Add(prmPESSIS);
            SqlParameter prmPESKIL = new SqlParameter("@PESKIL",SqlDbType.Float);
            prmPESKIL.Value = UnidadPesoAlterno.ConvertiraKilos(dblPesoSistema_l, UnidadMedida);
            objComando.Parameters.Add(prmPESKIL);
            SqlParameter prmOBSGUIMAE = new SqlParameter("@OBSGUIMAE",SqlDbType.VarChar,1000);
            prmOBSGUIMAE.IsNullable = true;
            // Null and empty text are both stored as SQL NULL. Any other text is sent as is, up to
            // 1000 characters.
            if (strObservaciones_l != "" && strObservaciones_l != null)
                prmOBSGUIMAE.Value = strObservaciones_l;
            else
                prmOBSGUIMAE.Value = DBNull.Value;
            objComando.Parameters.Add(prmOBSGUIMAE);
            SqlParameter prmFECREGGUIMAE  = new SqlParameter("@FECREGGUIMAE",SqlDbType.DateTime);
            // Takes the registration time from General.TraerHora for the origin country. The same
            // value is kept on the instance so that FechaRegistro reports what was stored.
            fecFechaRegistro_l = BraneTro.Utilidades.General.TraerHora(objRegional_l.Pais.Codigo);
            prmFECREGGUIMAE.Value = fecFechaRegistro_l;
            objComando.Parameters.Add(prmFECREGGUIMAE);
            SqlParameter prmCODESTGUIMAE = new SqlParameter("@CODESTGUIMAE",SqlDbType.Int);
            // Every new master starts in state 0 with the name Registrada. The other methods move
            // it to 1 Enviada, 2 Anulada or 3 Recibida en Destino.
            prmCODESTGUIMAE.Value = 0;
            objComando.Parameters.Add(prmCODESTGUIMAE);
            SqlParameter prmNOMESTGUIMAE = new SqlParameter("@NOMESTGUIMAE",SqlDbType.VarChar,50);
            prmNOMESTGUIMAE.Value = "Registrada";
            objComando.Parameters.Add(prmNOMESTGUIMAE);
            // The connection opens only after all parameter values are built. If a related object
            // is missing, the method throws before any connection or transaction exists.
            objConexion.Open();
            SqlTransaction objTransaccion = objConexion.BeginTransaction();
            objComando.Transaction = objTransaccion;
            try
            {
                SqlParameter prmCONDESREG  = new SqlParameter("@CONDESREG",SqlDbType.VarChar,50);
                // Requests the consecutive with the open transaction. It becomes the @CONDESREG
                // key shared by the header, every detail row and every bag link.
                prmCONDESREG.Value = objRegional_l.GenerarConsecutivoGuia(objTransaccion);
                strConsecutivoDespacho_l = prmCONDESREG.Value.ToString();
                objComando.Parameters.Add(prmCONDESREG);
                objComando.ExecuteNonQuery();

                // Reuses the same command for the detail procedure. Parameters.Clear must come
                // first, because a SqlParameter can belong to only one collection at a time. The
                // four kept parameters are then added back with their current values.
                objComando.CommandText = "ENV_INSERTARGUIAMAESTRADET";
                objComando.CommandType = CommandType.StoredProcedure;
                objComando.Parameters.Clear();
                objComando.Parameters.Add(prmCODPAI);
                objComando.Parameters.Add(prmCODREG);
                objComando.Parameters.Add(prmCONDESREG);
                // prmPESSIS held the header total. Inside the loop it is overwritten with each
                // bag's own PESSIS before each execution.
                objComando.Parameters.Add(prmPESSIS);

                SqlParameter prmCODOFI = new SqlParameter("@CODOFI",SqlDbType.VarChar,6);
                objComando.Parameters.Add(prmCODOFI);
                SqlParameter prmCODBOL = new SqlParameter("@CODBOL",SqlDbType.VarChar,50);
                objComando.Parameters.Add(prmCODBOL);

                // If Bolsas is empty, only the header is inserted and committed. With two rows,
                // the loop makes two ENV_INSERTARGUIAMAESTRADET calls and two
                // IncluirBolsaGuiaMaestra calls, in row order.
                foreach(DataRow objFila in datBolsas_l.Rows)
                {
                    prmCODOFI.Value = objFila["CODOFI"];
                    prmCODBOL.Value = objFila["CODBOL"];
                    prmPESSIS.Value = objFila["PESSIS"];
                    objComando.ExecuteNonQuery();
                    // Links each bag to the master by office, bag code, regional and consecutive
                    // inside the open transaction. A failure on any bag therefore also undoes the
                    // header and the earlier bags.
                    Envios.Bolsa.IncluirBolsaGuiaMaestra(objTransaccion, prmCODOFI.Value.ToString(), prmCODBOL.Value.ToString(),
                        prmCODREG.Value.ToString() , prmCONDESREG.Value.ToString());
                }
                objTransaccion.Commit();
                objConexion.Close();
            }
            catch(Exception ex)
            {
                // The rollback discards the header, details and links written so far. The
                // exception is then rethrown to the caller.
                objTransaccion.Rollback();
                objConexion.Close();
                throw ex;
            }

        }
        /// <summary>
        /// Returns two tables for one regional and consecutive: ENV_GUIAMAESTRA with the header and
        /// ENV_GUIAMAESTRADET with the bag detail. The connection is passed to the adapter closed,
        /// so SqlDataAdapter.Fill opens and closes it on each call.
        /// </summary>
        public static DataSet TraerDatosGuiaMaestra(string strRegional_p, string strConsecutivo_p)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIAMAESTRA",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODREG = new SqlParameter("@CODREG",SqlDbType.VarChar,5 );
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);

            SqlParameter prmCONDESREG  = new SqlParameter("@CONDESREG",SqlDbType.VarChar,50);
            prmCONDESREG.Value = strConsecutivo_p;
            objComando.Parameters.Add(prmCONDESREG);

            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GUIAMAESTRA");

            // The collection is cleared so that the same two parameter objects can be added again
            // for the second procedure.
            objComando.Parameters.Clear();
            objComando.CommandText = "ENV_GETGUIAMAESTRADET";
            objComando.CommandType = CommandType.StoredProcedure;
            objComando.Parameters.Add(prmCODREG);
            objComando.Parameters.Add(prmCONDESREG);
            objadaptador.Fill(objConjuntoDatos,"ENV_GUIAMAESTRADET");

            return objConjuntoDatos;
        }
        public static void ActualizarGuiaMaestra(string strPais_p, string strRegional_p, string strConsecutivo_p,
            string strCodigoGuiaMaestra_p, DateTime datFechaVuelo_p, string strUsuario_p,  string strRegDian_p , DateTime dtFecDian_p)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_ACTUALIZARGUIAMAESTRA",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODPAI = new SqlParameter("@CODPAI",SqlDbType.VarChar,3);
            prmCODPAI.Value = strPais_p;
            objComando.Parameters.Add(prmCODPAI);

            SqlParameter prmCODREG = new SqlParameter("@CODREG",SqlDbType.VarChar,5 );
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);

            SqlParameter prmCONDESREG  = new SqlParameter("@CONDESREG",SqlDbType.VarChar,50);
            prmCONDESREG.Value = strConsecutivo_p;
            objComando.Parameters.Add(prmCONDESREG);

            SqlParameter prmCODGUIMAE = new SqlParameter("@CODGUIMAE",SqlDbType.VarChar,50);
            prmCODGUIMAE.Value = strCodigoGuiaMaestra_p;
            objComando.Parameters.Add(prmCODGUIMAE);

            SqlParameter prmFECVUE = new SqlParameter("@FECVUE",SqlDbType.DateTime);
            prmFECVUE.Value = datFechaVuelo_p;
            objComando.Parameters.Add(prmFECVUE);

            SqlParameter prmUsuario  = new SqlParameter("@USUARIO",SqlDbType.VarChar,50);
            prmUsuario.Value = strUsuario_p;
            objComando.Parameters.Add(prmUsuario);

            if (strRegDian_p != null && strRegDian_p != string.Empty)
            {
                SqlParameter prmRegDian = new SqlParameter("@REGDIAN", SqlDbType.VarChar, 20);
                prmRegDian.Value = strRegDian_p;
                objComando.Parameters.Add(prmRegDian);
            }
            if (dtFecDian_p != DateTime.MinValue)
            {
                SqlParameter prmdtFecDian = new SqlParameter("@FECDIAN", SqlDbType.DateTime);
                prmdtFecDian.Value = dtFecDian_p;
                objComando.Parameters.Add(prmdtFecDian);
            }
            
            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();
        }
        /// <summary>
        /// Sends a state code, a state name, an observation and a user for the dispatch identified
        /// by country, regional and consecutive. It does this in one
        /// ENV_ACTUALIZARESTADOGUIADESDEMAESTRA call, without a transaction.
        /// </summary>
        public static void ActualizarEstadoGuiaDesdeMaestra(string strPais_p, string strRegional_p, string strConsecutivo_p,
            int intCodigoEstado_p, string strNombreEstado_p , string strObservacion_p, int intCodigoUsuario_p)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_ACTUALIZARESTADOGUIADESDEMAESTRA",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODPAI = new SqlParameter("@CODPAI",SqlDbType.VarChar,3);
            prmCODPAI.Value = strPais_p;
            objComando.Parameters.Add(prmCODPAI);

            SqlParameter prmCODREG = new SqlParameter("@CODREG",SqlDbType.VarChar,5 );
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);

            SqlParameter prmCONDESREG  = new SqlParameter("@CONDESREG",SqlDbType.VarChar,50);
            prmCONDESREG.Value = strConsecutivo_p;
            objComando.Parameters.Add(prmCONDESREG);

            SqlParameter prmCODESTNUEVA = new SqlParameter("@CODESTNUEVA",SqlDbType.Int);
            prmCODESTNUEVA.Value = intCodigoEstado_p;
            objComando.Parameters.Add(prmCODESTNUEVA);

            SqlParameter prmNOMESTNUEVA = new SqlParameter("@NOMESTNUEVA",SqlDbType.VarChar,100);
            prmNOMESTNUEVA.Value = strNombreEstado_p;
            objComando.Parameters.Add(prmNOMESTNUEVA);

            SqlParameter prmOBS  = new SqlParameter("@OBS",SqlDbType.VarChar,5000);
            prmOBS.Value = strObservacion_p;
            objComando.Parameters.Add(prmOBS);

            // @CODUSU is SmallInt, so a user code outside -32768 to 32767 cannot be converted when
            // the command runs, and the call fails.
            SqlParameter prmCODUSU  = new SqlParameter("@CODUSU",SqlDbType.SmallInt);
            prmCODUSU.Value = intCodigoUsuario_p;
            objComando.Parameters.Add(prmCODUSU);

            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();
        }
        
        /// <summary>
        /// Runs the same header query as TraerDatosGuiaMaestra, but the second table comes from
        /// ENV_GETGUIASGUIAMAESTRA_DETALLE. It still uses the name ENV_GUIAMAESTRADET, so code that
        /// reads that table must know which method filled it.
        /// </summary>
        public static DataSet TraerDatosGuiaMaestraDetalle(string strRegional_p, string strConsecutivo_p)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIAMAESTRA",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter prmCODREG = new SqlParameter("@CODREG",SqlDbType.VarChar,5 );
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);

            SqlParameter prmCONDESREG  = new SqlParameter("@CONDESREG",SqlDbType.VarChar,50);
            prmCONDESREG.Value = strConsecutivo_p;
            objComando.Parameters.Add(prmCONDESREG);

            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GUIAMAESTRA");

            objComando.Parameters.Clear();
            objComando.CommandText = "ENV_GETGUIASGUIAMAESTRA_DETALLE";
            objComando.CommandType = CommandType.StoredProcedure;
            objComando.Parameters.Add(prmCODREG);
            objComando.Parameters.Add(prmCONDESREG);

            objadaptador.Fill(objConjuntoDatos,"ENV_GUIAMAESTRADET");
            return objConjuntoDatos;
        }
        
        /// <summary>
        /// Runs a single procedure that returns only the table ENV_GUIAMAESTRADETALLELOCAL, keyed
        /// by the same regional and consecutive as the other detail reads.
        /// </summary>
        public static DataSet TraerDatosGuiaMaestraDetalleLocal(string strRegional_p, string strConsecutivo_p)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASGUIAMAESTRADETALLELOCAL",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODREG = new SqlParameter("@CODREG",SqlDbType.VarChar,5 );
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);

            SqlParameter prmCONDESREG  = new SqlParameter("@CONDESREG",SqlDbType.VarChar,50);
            prmCONDESREG.Value = strConsecutivo_p;
            objComando.Parameters.Add(prmCONDESREG);

            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GUIAMAESTRADETALLELOCAL");

           

            return objConjuntoDatos;
        }
        public static DataSet TraerDatosGuiasRecepcionCiudades(string strCodPai, string strCodCiu, int intConBolCiu)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASRECEPCIONCIUDADES",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter prmCODPAI = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
            prmCODPAI.Value = strCodPai;
            objComando.Parameters.Add(prmCODPAI);
            SqlParameter prmCODCIU = new SqlParameter("@CODCIUDES",SqlDbType.VarChar,3);
            prmCODCIU.Value = strCodCiu;
            objComando.Parameters.Add(prmCODCIU);
            SqlParameter prmCONBOLCIU = new SqlParameter("@CONBOLCIU",SqlDbType.Int,20);
            prmCONBOLCIU.Value = intConBolCiu;
            objComando.Parameters.Add(prmCONBOLCIU);
            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GETGUIASRECEPCIONCIUDADES");
            return objConjuntoDatos;
        }
        /// <summary>
        /// Filters only by destination city code, and no country is sent. City codes that are the
        /// same in different countries are therefore not told apart here.
        /// </summary>
        public static DataSet TraerDatosGuiasDespachoCiudad(string strCiudad)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASDESPACHOSCIUDADES",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter prmCODCIUDES = new SqlParameter("@CODCIUDES",SqlDbType.VarChar,3);
            prmCODCIUDES.Value = strCiudad;
            objComando.Parameters.Add(prmCODCIUDES);
            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GETGUIASDESPACHOSCIUDADES");
            return objConjuntoDatos;
        }
        public static DataSet TraerGuiasDespachoACiudad(string strPais,string strCiudad, string strGuias)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASDESPACHOSACIUDADES",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter prmCODPAIDES = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
            prmCODPAIDES.Value = strPais;
            objComando.Parameters.Add(prmCODPAIDES);
            SqlParameter prmCODCIUDES = new SqlParameter("@CODCIUDES",SqlDbType.VarChar,3);
            prmCODCIUDES.Value = strCiudad;
            objComando.Parameters.Add(prmCODCIUDES);
            SqlParameter prmCADGUIAS = new SqlParameter("@CADGUIAS",SqlDbType.VarChar,3000);
            prmCADGUIAS.Value = strGuias;
            objComando.Parameters.Add(prmCADGUIAS);
            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GETGUIASDESPACHOSCIUDADES");
            return objConjuntoDatos;
        }
        /// <summary>
        /// Lists bags for one destination city through ENV_GETBOLSASRECEPCIONCIUDADES. Only the
        /// city code is sent.
        /// </summary>
        public static DataSet TraerBolsasPendientesCiudad(string strCiudad)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETBOLSASRECEPCIONCIUDADES",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter prmCODCIUDES = new SqlParameter("@CODCIUDES",SqlDbType.VarChar,3);
            prmCODCIUDES.Value = strCiudad;
            objComando.Parameters.Add(prmCODCIUDES);
            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GETBOLSASRECEPCIONCIUDADES");
            return objConjuntoDatos;
        }
        public static DataSet TraerBolsasDespachoCiudad(string strPais)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETBOLSASDESPACHOLOCAL",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter prmCODPAIDES = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
            prmCODPAIDES.Value = strPais;
            objComando.Parameters.Add(prmCODPAIDES);
            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GETBOLSASDESPACHOLOCAL");
            return objConjuntoDatos;
        }
        /// <summary>
        /// Voids one city bag by its decimal id in its own transaction. On error it rolls back and
        /// rethrows.
        /// </summary>
        public static void AnularBolsasDespachoCiudad(decimal decIdBolsa)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_ANULARBOLSASDESPACHOLOCAL",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter prmCODBOLCIU = new SqlParameter("@CODBOLCIU",SqlDbType.Decimal);
            prmCODBOLCIU.Value = decIdBolsa;
            objComando.Parameters.Add(prmCODBOLCIU);
            objConexion.Open();
            SqlTransaction objTransaccion = objConexion.BeginTransaction();
            try
            {
                objComando.Transaction = objTransaccion;
                objComando.ExecuteNonQuery();
                objTransaccion.Commit();
                objConexion.Close();
            }
            catch (Exception ex)
            {
                objTransaccion.Rollback();
                objConexion.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Lists pending guides for one destination country through ENV_GETGUIASPENDIENTESCIUDADES.
        /// </summary>
        public static DataSet TraerDatosGuiasPendientesCiudades(string strCODPAI)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASPENDIENTESCIUDADES",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter prmCODPAIDES = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
            prmCODPAIDES.Value = strCODPAI;
            objComando.Parameters.Add(prmCODPAIDES);
            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GETGUIASPENDIENTESCIUDADES");
            return objConjuntoDatos;
        }
        /// <summary>
        /// This overload is bound to a transaction. Both commands run on the transaction's open
        /// connection, so a caller such as EnviarGuiaMaestra reads the rows it changed earlier in
        /// the same transaction before committing.
        /// </summary>
        public static DataSet TraerDatosGuiaMaestra(SqlTransaction objTransaccion_p, string strRegional_p, string strConsecutivo_p)
        {
            SqlCommand objComando = new SqlCommand("ENV_GETGUIAMAESTRA", objTransaccion_p.Connection);
            objComando.Transaction = objTransaccion_p;
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODREG = new SqlParameter("@CODREG",SqlDbType.VarChar,5 );
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);

            SqlParameter prmCONDESREG  = new SqlParameter("@CONDESREG",SqlDbType.VarChar,50);
            prmCONDESREG.Value = strConsecutivo_p;
            objComando.Parameters.Add(prmCONDESREG);

            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GUIAMAESTRA");

            objComando.Parameters.Clear();
            objComando.CommandText = "ENV_GETGUIAMAESTRADET";
            objComando.CommandType = CommandType.StoredProcedure;
            objComando.Parameters.Add(prmCODREG);
            objComando.Parameters.Add(prmCONDESREG);
            objadaptador.Fill(objConjuntoDatos,"ENV_GUIAMAESTRADET");

            return objConjuntoDatos;
        }
        
        /// <summary>
        /// Lists the guides of one master, by regional and consecutive, into the table
        /// ENV_GUIASGUIAMAESTRA. The file generators run the same procedure directly.
        /// </summary>
        public static DataSet TraerGuiasGuiaMaestra(string strRegional_p, string strDespacho_p)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASGUIAMAESTRA", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODREG = new SqlParameter("@CODREG",SqlDbType.VarChar,5 );
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);

            SqlParameter prmCONDESREG  = new SqlParameter("@CONDESREG",SqlDbType.VarChar,50);
            prmCONDESREG.Value = strDespacho_p;
            objComando.Parameters.Add(prmCONDESREG);

            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GUIASGUIAMAESTRA");

            return objConjuntoDatos;
        }
        /// <summary>
        /// Runs the same guide list inside an open transaction. EnviarGuiaMaestra uses it to get
        /// the guides whose accounting entries it posts.
        /// </summary>
        public static DataSet TraerGuiasGuiaMaestra(SqlTransaction objTransaccion_p, string strRegional_p, string strDespacho_p)
        {
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASGUIAMAESTRA", objTransaccion_p.Connection);
            objComando.Transaction = objTransaccion_p;
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODREG = new SqlParameter("@CODREG",SqlDbType.VarChar,5 );
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);

            SqlParameter prmCONDESREG  = new SqlParameter("@CONDESREG",SqlDbType.VarChar,50);
            prmCONDESREG.Value = strDespacho_p;
            objComando.Parameters.Add(prmCONDESREG);

            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GUIASGUIAMAESTRA");

            return objConjuntoDatos;
        }
        /// <summary>
        /// Uses ENV_GETGUIASIMPRIMIR, but names the result table ENV_GUIASGUIAMAESTRA, the same as
        /// TraerGuiasGuiaMaestra.
        /// </summary>
        public static DataSet TraerGuiasImprimir(string strRegional_p, string strDespacho_p)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASIMPRIMIR", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODREG = new SqlParameter("@CODREG",SqlDbType.VarChar,5 );
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);

            SqlParameter prmCONDESREG  = new SqlParameter("@CONDESREG",SqlDbType.VarChar,50);
            prmCONDESREG.Value = strDespacho_p;
            objComando.Parameters.Add(prmCONDESREG);

            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GUIASGUIAMAESTRA");

            return objConjuntoDatos;
        }
        /// <summary>
        /// Lists the masters of one origin country and regional that are in a given state code.
        /// This class writes the states 0 Registrada, 1 Enviada, 2 Anulada and 3 Recibida en
        /// Destino.
        /// </summary>
        public static DataSet TraerGuiaMaestraEstado(string strPais_p, string strRegional_p, int intEstadoGuia_p)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIAMAESTRAESTADO",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODPAI = new SqlParameter("@CODPAI",SqlDbType.VarChar,3 );
            prmCODPAI.Value = strPais_p;
            objComando.Parameters.Add(prmCODPAI);

            SqlParameter prmCODREG = new SqlParameter("@CODREG",SqlDbType.VarChar,5 );
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);

            SqlParameter prmCODESTGUIMAE = new SqlParameter("@CODESTGUIMAE",SqlDbType.Int);
            prmCODESTGUIMAE.Value = intEstadoGuia_p;
            objComando.Parameters.Add(prmCODESTGUIMAE);

            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GUIAMAESTRA");

            return objConjuntoDatos;
        }
        /// <summary>
        /// Lists the bags of one master that are in a given bag state. RecibirBolsaGuiaMaestra
        /// calls the transaction overload with 4 to see whether any bag is still in the state set
        /// by EnviarGuiaMaestra.
        /// </summary>
        public static DataSet TraerBolsasGuiaMaestraEstado(string strPais_p, string strRegional_p, string strDespacho_p, int intEstadoBolsa_p)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETBOLSASGUIAMAESTRAESTADO",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODPAI = new SqlParameter("@CODPAI",SqlDbType.VarChar,3 );
            prmCODPAI.Value = strPais_p;
            objComando.Parameters.Add(prmCODPAI);

            SqlParameter prmCODREG = new SqlParameter("@CODREG",SqlDbType.VarChar,5 );
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);

            SqlParameter prmCONDESREG  = new SqlParameter("@CONDESREG",SqlDbType.VarChar,50);
            prmCONDESREG.Value = strDespacho_p;
            objComando.Parameters.Add(prmCONDESREG);

            SqlParameter prmCODESTBOL = new SqlParameter("@CODESTBOL",SqlDbType.Int);
            prmCODESTBOL.Value = intEstadoBolsa_p;
            objComando.Parameters.Add(prmCODESTBOL);

            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GUIAMAESTRADET");

            return objConjuntoDatos;
        }
        public static DataSet TraerBolsasGuiaMaestraEstado(SqlTransaction objTransaccion_p, string strPais_p, string strRegional_p, string strDespacho_p, int intEstadoBolsa_p)
        {
            // Passes the transaction to the SqlCommand constructor, so the query runs on that open
            // connection and sees the transaction's uncommitted updates.
            SqlCommand objComando = new SqlCommand("ENV_GETBOLSASGUIAMAESTRAESTADO", objTransaccion_p.Connection, objTransaccion_p);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODPAI = new SqlParameter("@CODPAI",SqlDbType.VarChar,3 );
            prmCODPAI.Value = strPais_p;
            objComando.Parameters.Add(prmCODPAI);

            SqlParameter prmCODREG = new SqlParameter("@CODREG",SqlDbType.VarChar,5 );
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);

            SqlParameter prmCONDESREG  = new SqlParameter("@CONDESREG",SqlDbType.VarChar,50);
            prmCONDESREG.Value = strDespacho_p;
            objComando.Parameters.Add(prmCONDESREG);

            SqlParameter prmCODESTBOL = new SqlParameter("@CODESTBOL",SqlDbType.Int);
            prmCODESTBOL.Value = intEstadoBolsa_p;
            objComando.Parameters.Add(prmCODESTBOL);

            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GUIAMAESTRADET");

            return objConjuntoDatos;
        }
        /// <summary>
        /// Looks up masters by destination country, destination regional and state, and also
        /// filters by origin country.
        /// </summary>
        public static DataSet TraerGuiaMaestraDestinoEstado(string strPais_p, string strRegional_p, int intEstadoGuia_p, string strPaisOrigen_p)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIAMAESTRADESTINO",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;
            // The local prmCODREG carries @CODPAIDES and the local prmCODPAI carries @CODREGDES.
            // The origin country goes in @CODPAI further down.
            SqlParameter prmCODREG = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3 );
            prmCODREG.Value = strPais_p;
            objComando.Parameters.Add(prmCODREG);
            SqlParameter prmCODPAI = new SqlParameter("@CODREGDES",SqlDbType.VarChar,5 );
            prmCODPAI.Value = strRegional_p;
            objComando.Parameters.Add(prmCODPAI);
            SqlParameter prmCODESTGUIMAE = new SqlParameter("@CODESTGUIMAE",SqlDbType.Int);
            prmCODESTGUIMAE.Value = intEstadoGuia_p;
            objComando.Parameters.Add(prmCODESTGUIMAE);
            SqlParameter prmCODPAIORIGEN = new SqlParameter("@CODPAI",SqlDbType.VarChar,3);
            prmCODPAIORIGEN.Value = strPaisOrigen_p;
            objComando.Parameters.Add(prmCODPAIORIGEN);
            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GUIAMAESTRA");

            return objConjuntoDatos;
        }
        /// <summary>
        /// Voids a master in one transaction. It sets the master to state 2 Anulada. Then, for
        /// every bag on the master, it sets the bag to state 2 Recibida and calls
        /// Bolsa.ExcluirGuiasGuiaMaestra. The header update runs before the bag list is read, and
        /// both use the same command object.
        /// </summary>
        public static void AnularGuiaMaestra(string strRegional_p, string strDespachoRegional_p)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_ACTUALIZARESTADOGUIAMAESTRA",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODREG = new SqlParameter("@CODREG",SqlDbType.VarChar,5 );
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);

            SqlParameter prmCONDESREG  = new SqlParameter("@CONDESREG",SqlDbType.VarChar,50);
            prmCONDESREG.Value = strDespachoRegional_p;
            objComando.Parameters.Add(prmCONDESREG);

            SqlParameter prmCODESTGUIMAE = new SqlParameter("@CODESTGUIMAE",SqlDbType.Int);
            prmCODESTGUIMAE.Value = 2;
            objComando.Parameters.Add(prmCODESTGUIMAE);

            SqlParameter prmNOMESTGUIMAE = new SqlParameter("@NOMESTGUIMAE",SqlDbType.VarChar,50);
            prmNOMESTGUIMAE.Value = "Anulada";
            objComando.Parameters.Add(prmNOMESTGUIMAE);

            objConexion.Open();
            SqlTransaction objTransaccion = objConexion.BeginTransaction();
            objComando.Transaction = objTransaccion;
            try
            {
                objComando.ExecuteNonQuery();

                objComando.CommandText = "ENV_GETGUIAMAESTRADET";
                objComando.CommandType = CommandType.StoredProcedure;
                // Clearing lets the regional and consecutive parameters be added again. The state
                // parameters are dropped because the detail query does not take them.
                objComando.Parameters.Clear();
                objComando.Parameters.Add(prmCODREG);
                objComando.Parameters.Add(prmCONDESREG);

                SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
                DataSet objds = new DataSet();

                // The command is already bound to the open connection and transaction. Fill leaves
                // an open connection open, so the connection stays available for the bag updates
                // that follow.
                objadaptador.Fill(objds,"ENV_GUIAMAESTRADET");
                DataTable objTabla = objds.Tables["ENV_GUIAMAESTRADET"];
                foreach(DataRow objFila in objTabla.Rows)
                {
                    // The string casts throw InvalidCastException if CODOFI or CODBOL is DBNull,
                    // and that rolls back the whole void.
                    Envios.Bolsa.CambiarEstadoBolsa(objTransaccion, (string)objFila["CODOFI"],(string)objFila["CODBOL"],  2,"Recibida");
                    Envios.Bolsa.ExcluirGuiasGuiaMaestra(objTransaccion, (string) objFila["CODOFI"], (string) objFila["CODBOL"]);
                }
                objTransaccion.Commit();
                
                objConexion.Close();
            }
            catch (Exception ex)
            {
                objTransaccion.Rollback();
                objConexion.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Marks a master as sent and posts its accounting in one transaction. It sets the master
        /// to 1 Enviada. It sets each bag to 4 Enviada a Destino and that bag's guides to
        /// EntregadaAeropuertoOrigen. Then it evaluates and stores two entry sets for each guide.
        /// Any failure rolls back everything, including the state changes.
        /// </summary>
        public static void EnviarGuiaMaestra(string strRegional_p, string strDespachoRegional_p, int intAerolinea_p)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_ACTUALIZARESTADOGUIAMAESTRA",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter prmCODREG = new SqlParameter("@CODREG",SqlDbType.VarChar,5 );
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);
            SqlParameter prmCONDESREG  = new SqlParameter("@CONDESREG",SqlDbType.VarChar,50);
            prmCONDESREG.Value = strDespachoRegional_p;
            objComando.Parameters.Add(prmCONDESREG);
            SqlParameter prmCODESTGUIMAE = new SqlParameter("@CODESTGUIMAE",SqlDbType.Int);
            prmCODESTGUIMAE.Value = 1;
            objComando.Parameters.Add(prmCODESTGUIMAE);
            SqlParameter prmNOMESTGUIMAE = new SqlParameter("@NOMESTGUIMAE",SqlDbType.VarChar,50);
            prmNOMESTGUIMAE.Value = "Enviada";
            objComando.Parameters.Add(prmNOMESTGUIMAE);
            objConexion.Open();
            SqlTransaction objTransaccion = objConexion.BeginTransaction();
            objComando.Transaction = objTransaccion;

            try
            {
                objComando.ExecuteNonQuery();

                objComando.CommandText = "ENV_GETGUIAMAESTRADET";
                objComando.CommandType = CommandType.StoredProcedure;
                objComando.Parameters.Clear();
                objComando.Parameters.Add(prmCODREG);
                objComando.Parameters.Add(prmCONDESREG);

                SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
                DataSet objds = new DataSet();

                objadaptador.Fill(objds,"ENV_GUIAMAESTRADET");
                DataTable objTabla = objds.Tables["ENV_GUIAMAESTRADET"];
                Envios.Estados.EstadoGuia objEstado;
                foreach(DataRow objFila in objTabla.Rows)
                {
                    Envios.Bolsa.CambiarEstadoBolsa(objTransaccion, (string)objFila["CODOFI"], (string) objFila["CODBOL"], 4, "Enviada a Destino");
                    objEstado = Envios.Estados.EstadoGuia.EntregadaAeropuertoOrigen();
                    Envios.Bolsa.CambiarEstadoGuiasBolsa(objTransaccion, (string)objFila["CODOFI"], (string)objFila["CODBOL"], objEstado);
                }

                // Header and guides are read again inside the transaction, so they reflect the
                // state changes just made above.
                DataSet datos = TraerDatosGuiaMaestra(objTransaccion, strRegional_p, strDespachoRegional_p);
                DataTable guias = TraerGuiasGuiaMaestra(objTransaccion, strRegional_p, strDespachoRegional_p).Tables[0]; 
                
                // Row 0 of the header table must exist. If the master is missing, this line throws
                // and the whole send is rolled back.
                Administracion.Regional regDestino = new Administracion.Regional(datos.Tables["ENV_GUIAMAESTRA"].Rows[0]["CODPAIDES"].ToString(),
                datos.Tables["ENV_GUIAMAESTRA"].Rows[0]["CODREGDES"].ToString());

                // The carrier whose VendorID goes on the second entry set comes from
                // intAerolinea_p. The CODTRAAER variable given to the evaluator is read from the
                // stored header instead.
                Administracion.TransporteAereo transporte = new Administracion.TransporteAereo(intAerolinea_p);

                foreach (DataRow fila in guias.Rows)
                {
                    Administracion.Oficina ofi = new Administracion.Oficina(fila["CODOFI"].ToString());
                    // Entry set 50 is built for the guide's own office. Its entries are stored
                    // with the destination regional's VendorId.
                    AsientosDocumento asientosGuia = new AsientosDocumento(ofi, 50);

                    Administracion.ParametrosOficina paramOficina = new Administracion.ParametrosOficina(ofi,new Administracion.Ruta(ofi.Pais.Codigo, fila["CODPAIDES"].ToString()));
                    // variablesReemplazar is passed in empty. Only the variables table carries
                    // values into EvaluarAsientos.
                    IDictionary variablesReemplazar = new Hashtable();    

                    IDictionary variables = new Hashtable();
                    variables.Add("CODOFI", ofi.Codigo);
                    variables.Add("CONGUI", fila["CONGUI"].ToString());
                    
                    // Boolean columns are turned into 1 or 0, so the evaluator receives integers.
                    // For example, INDENTDOM true becomes 1.
                    if( Convert.ToBoolean(fila["INDENTDOM"]))
                        variables.Add("INDENTDOM", 1);
                    else
                        variables.Add("INDENTDOM", 0);
                    if(Convert.ToBoolean(fila["INDACESEG"]))
                        variables.Add("INDACESEG", 1);
                    else
                        variables.Add("INDACESEG", 0);
                    variables.Add("PESPAQ", fila["PESPAQ"].ToString());
                    // Destination, origin, consecutive and carrier values come from the single
                    // header row, so every guide of this master gets the same values.
                    variables.Add("CODPAIDES", datos.Tables["ENV_GUIAMAESTRA"].Rows[0]["CODPAIDES"]);
                    variables.Add("CODREGDES", datos.Tables["ENV_GUIAMAESTRA"].Rows[0]["CODREGDES"]);

                    variables.Add("CODPAI",    datos.Tables["ENV_GUIAMAESTRA"].Rows[0]["CODPAI"]);
                    variables.Add("CODREGORI", datos.Tables["ENV_GUIAMAESTRA"].Rows[0]["CODREG"]);
                    variables.Add("CONDESREG", datos.Tables["ENV_GUIAMAESTRA"].Rows[0]["CONDESREG"]);
                    variables.Add("CODTRAAER", Convert.ToString(datos.Tables["ENV_GUIAMAESTRA"].Rows[0]["CODTRAAER"]));

                    asientosGuia.EvaluarAsientos(variablesReemplazar, variables, objTransaccion);
                    // Each evaluated entry becomes one AsientoContableGuia, tied to this guide's
                    // consecutive and saved through the open transaction.
                    foreach (AsientoContable asiento in asientosGuia.Asientos.Values)
                    {
                        AsientoContableGuia asientoGuia = new AsientoContableGuia();
                        asientoGuia.OficinaCuenta = asiento.OficinaCuenta;
                        asientoGuia.VendorID = regDestino.VendorId;
                        asientoGuia.ConsecutivoGuia = fila["CONGUI"].ToString();
                        asientoGuia.TipoCuenta = asiento.TipoCuenta;
                        asientoGuia.Cuenta = asiento.Cuenta;
                        asientoGuia.Descripcion = asiento.Descripcion;
                        asientoGuia.DocumentoOrigen = asientosGuia.DocumentoOrigen;
                        asientoGuia.NaturalezaAsiento = asiento.NaturalezaAsiento;
                        asientoGuia.TipoDistribucion = asiento.TipoDistribucion;
                        asientoGuia.Valor = asiento.Valor;
                        asientoGuia.AdicionarAsciento(objTransaccion);
                    }
                    // The second set is evaluated from the same variables. Its stored entries get
                    // the carrier's VendorID instead of the destination regional's.
                    AsientosDocumento asientosGuiaProveedor = new AsientosDocumento(ofi, 51);
                    asientosGuiaProveedor.EvaluarAsientos(variablesReemplazar, variables, objTransaccion);
                    foreach (AsientoContable asiento in asientosGuiaProveedor.Asientos.Values)
                    {
                        AsientoContableGuia asientoGuia = new AsientoContableGuia();
                        asientoGuia.OficinaCuenta = asiento.OficinaCuenta;
                        asientoGuia.VendorID = transporte.VendorID;
                        asientoGuia.ConsecutivoGuia = fila["CONGUI"].ToString();
                        asientoGuia.TipoCuenta = asiento.TipoCuenta;
                        asientoGuia.Cuenta = asiento.Cuenta;
                        asientoGuia.Descripcion = asiento.Descripcion;
                        asientoGuia.DocumentoOrigen = asientosGuiaProveedor.DocumentoOrigen;
                        asientoGuia.NaturalezaAsiento = asiento.NaturalezaAsiento;
                        asientoGuia.TipoDistribucion = asiento.TipoDistribucion;
                        asientoGuia.Valor = asiento.Valor;
                        asientoGuia.AdicionarAsciento(objTransaccion);
                    }                    
                }
                objTransaccion.Commit();
                objConexion.Close();
            }
            catch(Exception ex)
            {
                objTransaccion.Rollback();
                objConexion.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Records the receipt of one bag at destination in one transaction. First it marks the
        /// checked guides RecibidaPaisDestino. If none of the bag's guides is still
        /// EntregadaAeropuertoOrigen, the bag moves to state 5. If none of the master's bags is
        /// still in state 4, the master moves to state 3. For example, a bag of three guides with
        /// two checked keeps one guide pending, so the bag and the master are left unchanged.
        /// </summary>
        public static void RecibirBolsaGuiaMaestra(string strPais_p, string strRegional_p, string strDespachoRegional_p,
            string strOficina_p, string strBolsa_p, DataTable datGuias_p, string strEstado_p, string strDescEst_p)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_ACTUALIZARESTADOGUIA",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODOFI = new SqlParameter("@CODOFI",SqlDbType.VarChar,6 );
            objComando.Parameters.Add(prmCODOFI);

            SqlParameter prmCONGUI  = new SqlParameter("@CONGUI",SqlDbType.VarChar,50);
            objComando.Parameters.Add(prmCONGUI);

            Estados.EstadoGuia estado_t = Estados.EstadoGuia.RecibidaPaisDestino();

            SqlParameter prmCODEST = new SqlParameter("@CODEST",SqlDbType.Int);
            prmCODEST.Value = estado_t.Codigo;
            objComando.Parameters.Add(prmCODEST);
            SqlParameter prmNOMEST = new SqlParameter("@NOMEST",SqlDbType.VarChar,50);
            prmNOMEST.Value = estado_t.Nombre;
            objComando.Parameters.Add(prmNOMEST);

            objConexion.Open();
            SqlTransaction objTransaccion = objConexion.BeginTransaction();
            objComando.Transaction = objTransaccion;
            try
            {
                int intAfectados = 0;

                // Only rows whose INDRECGUI text parses as true are updated. Convert.ToBoolean on
                // a string accepts only True or False, so text such as 1, or the empty text of
                // DBNull, throws FormatException and rolls back the whole receipt.
                foreach(DataRow objFila in datGuias_p.Rows)
                {
                    if(Convert.ToBoolean(Convert.ToString(objFila["INDRECGUI"])))
                    {
                        prmCODOFI.Value = objFila["CODOFI"];
                        prmCONGUI.Value = objFila["CONGUI"];

                        int afe = objComando.ExecuteNonQuery();

                        intAfectados ++;
                    }
                }
                // This check runs after the guide updates, inside the same transaction, so the
                // guides just received no longer count as pending.
                DataView vistaGuias = Envios.Bolsa.TraerGuiasBolsaEstado(objTransaccion, strOficina_p, strBolsa_p, Estados.EstadoGuia.EntregadaAeropuertoOrigen().Codigo).Tables[0].DefaultView ;
                if(vistaGuias.Count == 0)
                {
                    Envios.Bolsa.CambiarEstadoBolsa(objTransaccion, strOficina_p, strBolsa_p, 5, "Recibida en Destino");
                }
                // State 4 is the bag state set by EnviarGuiaMaestra. An empty result means every
                // bag of this master has left that state, counting the bag just handled.
                DataSet bolsas = TraerBolsasGuiaMaestraEstado(objTransaccion, strPais_p, strRegional_p, strDespachoRegional_p, 4);
                if(bolsas.Tables[0].Rows.Count == 0)
                {
                    // The guide command is reused for the master update. Clearing it removes the
                    // office, guide and state parameters before the master key and state 3 are
                    // added.
                    objComando.Parameters.Clear();
                    objComando.CommandText = "ENV_ACTUALIZARESTADOGUIAMAESTRA";
                    objComando.CommandType = CommandType.StoredProcedure;
                    SqlParameter prmCODREG = new SqlParameter("@CODREG",SqlDbType.VarChar,5 );
                    prmCODREG.Value = strRegional_p;
                    objComando.Parameters.Add(prmCODREG);
                    SqlParameter prmCONDESREG  = new SqlParameter("@CONDESREG",SqlDbType.VarChar,50);
                    prmCONDESREG.Value = strDespachoRegional_p;
                    objComando.Parameters.Add(prmCONDESREG);
                    SqlParameter prmCODESTGUIMAE = new SqlParameter("@CODESTGUIMAE",SqlDbType.Int);
                    prmCODESTGUIMAE.Value = 3;
                    objComando.Parameters.Add(prmCODESTGUIMAE);
                    SqlParameter prmNOMESTGUIMAE = new SqlParameter("@NOMESTGUIMAE",SqlDbType.VarChar,50);
                    prmNOMESTGUIMAE.Value = "Recibida en Destino";
                    objComando.Parameters.Add(prmNOMESTGUIMAE);
                    objComando.ExecuteNonQuery();
                }
                objTransaccion.Commit();
                objConexion.Close();
            }
            catch(Exception ex)
            {
                objTransaccion.Rollback();
                objConexion.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Applies one state to every CODOFI and CONGUI row of the table in one transaction. An
        /// empty table makes no updates. A failing row rolls back the rows already updated.
        /// </summary>
        public static void ActualizarEstadoGuias(DataTable datGuias_p, Envios.Estados.EstadoGuia objEstado_t)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_ACTUALIZARESTADOGUIA",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter prmCODOFI = new SqlParameter("@CODOFI",SqlDbType.VarChar,6 );
            objComando.Parameters.Add(prmCODOFI);
            SqlParameter prmCONGUI  = new SqlParameter("@CONGUI",SqlDbType.VarChar,50);
            objComando.Parameters.Add(prmCONGUI);
            SqlParameter prmCODEST = new SqlParameter("@CODEST",SqlDbType.Int);
            prmCODEST.Value = objEstado_t.Codigo;
            objComando.Parameters.Add(prmCODEST);
            SqlParameter prmNOMEST = new SqlParameter("@NOMEST",SqlDbType.VarChar,50);
            prmNOMEST.Value = objEstado_t.Nombre;
            objComando.Parameters.Add(prmNOMEST);
            objConexion.Open();
            SqlTransaction objTransaccion = objConexion.BeginTransaction();
            objComando.Transaction = objTransaccion;
            try
            {
                foreach(DataRow objFila in datGuias_p.Rows)
                {
                    prmCODOFI.Value = objFila["CODOFI"];
                    prmCONGUI.Value = objFila["CONGUI"];
                    objComando.ExecuteNonQuery();
                }
                objTransaccion.Commit();
                objConexion.Close();
            }
            catch(Exception ex)
            {
                objTransaccion.Rollback();
                objConexion.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Reads the guides of one city bag, by destination country, city and bag consecutive, into
        /// the table ENV_GUIASCIUDAD.
        /// </summary>
        public static DataSet ReportarGuiasBolsaCiudad(string strPaisDes, string strCiudadDes, int intCodigoBolsa)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASBOLSACIUDAD",objConexion );
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter prmCODPAIDES = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3 );
            prmCODPAIDES.Value = strPaisDes;
            objComando.Parameters.Add(prmCODPAIDES);
            SqlParameter prmCODCIUDES = new SqlParameter("@CODCIUDES",SqlDbType.VarChar,3);
            prmCODCIUDES.Value = strCiudadDes;
            objComando.Parameters.Add(prmCODCIUDES);
            SqlParameter prmCONBOLCIU = new SqlParameter("@CONBOLCIU",SqlDbType.Int);
            prmCONBOLCIU.Value = intCodigoBolsa;
            objComando.Parameters.Add(prmCONBOLCIU);
            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GUIASCIUDAD");
            return objConjuntoDatos;
        }   
        public static int EmbolsarGuiasCiudad(string strPaisDes, string strCiudadDes, DataTable datGuias_p, string strMarbete, string strPrecinto, string strObservaciones)
        {
            int intCodBolsa = 0;
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            // The connection and transaction are opened before any command is built, because the
            // bag insert and the two later commands all share them.
            objConexion.Open();
            SqlTransaction objTransaccion = objConexion.BeginTransaction();

            SqlCommand objComando = new SqlCommand ("ENV_INSERTARBOLSACIUDAD", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            objComando.Transaction = objTransaccion;
            
            SqlParameter prmCODBOLCIU = new SqlParameter ("@CODBOLCIU", SqlDbType.Int);//2
            prmCODBOLCIU.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(prmCODBOLCIU);
            
            SqlParameter prmMARBETE = new SqlParameter("@MARBETE", SqlDbType.VarChar,20);//3
            objComando.Parameters.Add(prmMARBETE);
            prmMARBETE.Value = strMarbete;
            
            SqlParameter prmPRECINTO = new SqlParameter("@PRECINTO", SqlDbType.VarChar,20);//4
            objComando.Parameters.Add(prmPRECINTO);
            prmPRECINTO.Value = strPrecinto;
            
            SqlParameter prmCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar,3);//5
            objComando.Parameters.Add(prmCODPAIDES);
            prmCODPAIDES.Value = strPaisDes;
            
            SqlParameter prmCODCIUDES = new SqlParameter("@CODCIUDES", SqlDbType.VarChar,3);//6
            objComando.Parameters.Add(prmCODCIUDES);
            prmCODCIUDES.Value = strCiudadDes;
            
            SqlParameter prmOBSBOL = new SqlParameter("@OBSBOL", SqlDbType.VarChar,500);//7
            objComando.Parameters.Add(prmOBSBOL);
            prmOBSBOL.Value = strObservaciones;
            
            SqlParameter prmCONBOLCIU = new SqlParameter("@CONBOLCIU", SqlDbType.Int);//8
            prmCONBOLCIU.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(prmCONBOLCIU);

            objComando.ExecuteNonQuery();
            // Both output values are unboxed as int. The id feeds the detail rows, and the
            // consecutive is what the caller gets back.
            int intIDBOLSA = (int) prmCODBOLCIU.Value;
            intCodBolsa = (int) prmCONBOLCIU.Value;
            
            //Parámetros para el Procedimiento de insertar el detalle de la Bolsa
            SqlCommand objComando1 = new SqlCommand ("ENV_INSERTARDETALLEBOLSACIUDAD", objConexion);
            objComando1.CommandType = CommandType.StoredProcedure;
            objComando1.Transaction = objTransaccion;

            SqlParameter prmBOLCIU = new SqlParameter("@CODBOLCIU", SqlDbType.Int);//1
            objComando1.Parameters.Add(prmBOLCIU);
            prmBOLCIU.Value = intIDBOLSA;
            
            SqlParameter prmCODOFIGUI = new SqlParameter("@CODOFIGUI", SqlDbType.VarChar,6);//2
            objComando1.Parameters.Add(prmCODOFIGUI);
            
            SqlParameter prmCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar,50);//3
            objComando1.Parameters.Add(prmCONGUI);
            
            //Parámetros para el Procedimiento de actualizar el estado de la guía
            SqlCommand objComando2 = new SqlCommand("ENV_ACTUALIZARESTADOGUIA", objConexion);
            objComando2.CommandType = CommandType.StoredProcedure;
            objComando2.Transaction = objTransaccion;

            SqlParameter prmCODOFI1 = new SqlParameter("@CODOFI",SqlDbType.VarChar,6 );//1
            objComando2.Parameters.Add(prmCODOFI1);

            SqlParameter prmCONGUI1  = new SqlParameter("@CONGUI",SqlDbType.VarChar,50);//2
            objComando2.Parameters.Add(prmCONGUI1);

            Estados.EstadoGuia estado_t = Estados.EstadoGuia.EnviadaCiudadDestino();//tomo CIUDAD – ENVIADA CIUDAD DESTINO

            SqlParameter prmCODEST = new SqlParameter("@CODEST",SqlDbType.Int);//3
            prmCODEST.Value = estado_t.Codigo;
            objComando2.Parameters.Add(prmCODEST);

            SqlParameter prmNOMEST = new SqlParameter("@NOMEST",SqlDbType.VarChar,50);//4
            prmNOMEST.Value = estado_t.Nombre;
            objComando2.Parameters.Add(prmNOMEST);

            try
            {
                foreach(DataRow objFila in datGuias_p.Rows)
                {
                    prmCODOFI1.Value = objFila["CODOFI"];
                    prmCONGUI1.Value = objFila["CONGUI"];

                    prmCODOFIGUI.Value = objFila["CODOFI"];
                    prmCONGUI.Value = objFila["CONGUI"];

                    // For each guide, the state update runs before the detail insert, both inside
                    // the bag's transaction.
                    int intAfectadosGuia = objComando2.ExecuteNonQuery();
                    objComando1.ExecuteNonQuery();
                }

                //Cierro Conexiones
                objTransaccion.Commit();
                objConexion.Close();

                return intCodBolsa;
            }
            catch (Exception ex)
            {
                objTransaccion.Rollback();
                objConexion.Close();
                throw ex;
            }
        }        
        public static DataSet RecuperarBolsasBusqueda(string strPais_p, string strRegional_p, DateTime fechaVueloIni_p, DateTime fechaVueloFin_p, string strNumDoc_p, string strGuiaMaestra_p, string strOrden_p)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASMAESTRASBUS", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            
            SqlParameter prmCODPAI = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
            prmCODPAI.Value = strPais_p;
            objComando.Parameters.Add(prmCODPAI);

            SqlParameter prmCODREG = new SqlParameter("@CODREG",SqlDbType.VarChar,5);
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);
            
            // DateTime.MinValue means the date was not given. It also falls before the earliest
            // SQL DateTime value, so it could not be sent as this parameter anyway.
            if(fechaVueloIni_p != DateTime.MinValue)
            {
                SqlParameter prmFECVUEINI = new SqlParameter("@FECVUEINI",SqlDbType.DateTime);
                prmFECVUEINI.Value = fechaVueloIni_p;
                objComando.Parameters.Add(prmFECVUEINI);
            }
            if(fechaVueloFin_p != DateTime.MinValue)
            {
                SqlParameter prmFECVUEFIN = new SqlParameter("@FECVUEFIN",SqlDbType.DateTime);
                prmFECVUEFIN.Value = fechaVueloFin_p;
                objComando.Parameters.Add(prmFECVUEFIN);    
            }
            SqlParameter prmCONDESREG = new SqlParameter("@CONDESREG",SqlDbType.VarChar,50);
            prmCONDESREG.Value = strNumDoc_p;
            objComando.Parameters.Add(prmCONDESREG);
            SqlParameter prmCODGUIMAE = new SqlParameter("@CODGUIMAE",SqlDbType.VarChar,50);
            prmCODGUIMAE.Value = strGuiaMaestra_p;
            objComando.Parameters.Add(prmCODGUIMAE);
            SqlParameter prmORDEN = new SqlParameter("@ORDEN",SqlDbType.VarChar,200);
            prmORDEN.Value = strOrden_p;
            objComando.Parameters.Add(prmORDEN);

            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos,"ENV_GUIASMAESTRASBUS");

            return objConjuntoDatos;
        }
        /// <summary>
        /// Selects all columns from MANIFIESTOXPRESS with an inline parameterized query. A null
        /// argument is sent as SQL NULL. Under the default ANSI_NULLS setting an equality test
        /// against NULL matches no row, so the table then comes back empty.
        /// </summary>
        public static DataTable RecuperarManifiestoExpress(string strCodReg, string strCondesReg)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            StringBuilder strSQLCommand = new StringBuilder();
            SqlCommand cmdEstado = new SqlCommand("", objConexion);
            strSQLCommand.Append("Select * FROM MANIFIESTOXPRESS");
            strSQLCommand.Append(" WHERE CodReg = @CODREG AND CONDESREG = @CONDESREG");
            cmdEstado.CommandText = strSQLCommand.ToString();
            cmdEstado.Parameters.AddWithValue("@CODREG", (object)strCodReg ?? DBNull.Value);
            cmdEstado.Parameters.AddWithValue("@CONDESREG", (object)strCondesReg ?? DBNull.Value);
            SqlDataAdapter adpEstado = new SqlDataAdapter(cmdEstado);
            DataTable dtEstado = new DataTable();
            adpEstado.Fill(dtEstado);
            return dtEstado;
        }

        /// <summary>
        /// Runs the same query shape and null handling as RecuperarManifiestoExpress, against
        /// MANIFIESTOVUELOEXPRESS.
        /// </summary>
        public static DataTable RecuperarManifiestoVueloExpress(string strCodReg, string strCondesReg)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            StringBuilder strSQLCommand = new StringBuilder();
            SqlCommand cmdEstado = new SqlCommand("", objConexion);
            strSQLCommand.Append("Select * FROM MANIFIESTOVUELOEXPRESS");
            strSQLCommand.Append(" WHERE CodReg = @CODREG AND CONDESREG = @CONDESREG");
            cmdEstado.CommandText = strSQLCommand.ToString();
            cmdEstado.Parameters.AddWithValue("@CODREG", (object)strCodReg ?? DBNull.Value);
            cmdEstado.Parameters.AddWithValue("@CONDESREG", (object)strCondesReg ?? DBNull.Value);
            SqlDataAdapter adpEstado = new SqlDataAdapter(cmdEstado);
            DataTable dtEstado = new DataTable();
            adpEstado.Fill(dtEstado);
            return dtEstado;

        }

        /// <summary>
        /// Runs the same query shape and null handling as RecuperarManifiestoExpress, against
        /// MANIFIESTODISTRIBUIDOR.
        /// </summary>
        public static DataTable RecuperarManifiestoDistribuidor(string strCodReg, string strCondesReg)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            StringBuilder strSQLCommand = new StringBuilder();
            SqlCommand cmdEstado = new SqlCommand("", objConexion);
            strSQLCommand.Append("Select * FROM MANIFIESTODISTRIBUIDOR");
            strSQLCommand.Append(" WHERE CodReg = @CODREG AND CONDESREG = @CONDESREG");
            cmdEstado.CommandText = strSQLCommand.ToString();
            cmdEstado.Parameters.AddWithValue("@CODREG", (object)strCodReg ?? DBNull.Value);
            cmdEstado.Parameters.AddWithValue("@CONDESREG", (object)strCondesReg ?? DBNull.Value);
            SqlDataAdapter adpEstado = new SqlDataAdapter(cmdEstado);
            DataTable dtEstado = new DataTable();
            adpEstado.Fill(dtEstado);
            return dtEstado;

        }

        ///Consultar guías maestras para Editar/Enviar/Imprimir 
        public static DataTable RecuperarBolsasBusqueda(string strPaisOrigen_p,
            string strPaisDestino_p, DateTime fechaVueloInicio_p, DateTime fechaVueloFinal_p,
            int intEstado_p)
        {
            // Adds each filter only when it is set. Empty country strings, DateTime.MinValue dates
            // and state 0 are left out, so passing 0 means no state filter. Only the first result
            // table is returned.
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASMAESTRASBUS_EDITAR", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            if (strPaisOrigen_p != string.Empty)
            {
                SqlParameter prmCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
                prmCODPAI.Value = strPaisOrigen_p;
                objComando.Parameters.Add(prmCODPAI);
            }
            if (strPaisDestino_p != string.Empty)
            {
                SqlParameter prmCODPAI = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                prmCODPAI.Value = strPaisDestino_p;
                objComando.Parameters.Add(prmCODPAI);
            }
            if (fechaVueloInicio_p != DateTime.MinValue)
            {
                SqlParameter prmFECVUEINI = new SqlParameter("@FECVUEINI", SqlDbType.DateTime);
                prmFECVUEINI.Value = fechaVueloInicio_p;
                objComando.Parameters.Add(prmFECVUEINI);
            }
            if (fechaVueloFinal_p != DateTime.MinValue)
            {
                SqlParameter prmFECVUEFIN = new SqlParameter("@FECVUEFIN", SqlDbType.DateTime);
                prmFECVUEFIN.Value = fechaVueloFinal_p;
                objComando.Parameters.Add(prmFECVUEFIN);
            }
            //Estado
            if (intEstado_p != 0)
            {
                SqlParameter prmCODESTGUIMAE = new SqlParameter("@CODEST", SqlDbType.Int);
                prmCODESTGUIMAE.Value = intEstado_p;
                objComando.Parameters.Add(prmCODESTGUIMAE);
            }
            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos, "ENV_GETGUIASMAESTRASBUS_EDITAR");
            objConexion.Close();
            return objConjuntoDatos.Tables[0];
        }
        
        ///Consultar guías Maestras Por: Guia Maestra
        public static DataTable RecuperarBolsasBusqueda(string strPaisOrigen_p, string strPaisDestino_p,
            DateTime fechaVueloInicio_p, DateTime fechaVueloFinal_p, string GuiaMaestra_p)
        {
            // Works like the state search, but takes an optional master code instead of a state.
            // Each empty string or MinValue date is left out of the call.
            try
            {
                BD.BDAcceso objBD = new BD.BDAcceso();
                SqlConnection objConexion = objBD.GetConnectionPVentas();
                SqlCommand objComando = new SqlCommand("ENV_GETGUIASMAESTRASBUS_GUIA", objConexion);
                objComando.CommandType = CommandType.StoredProcedure;
                if (strPaisOrigen_p != string.Empty)
                {
                    SqlParameter prmCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
                    prmCODPAI.Value = strPaisOrigen_p;
                    objComando.Parameters.Add(prmCODPAI);
                }
                if (strPaisDestino_p != string.Empty)
                {
                    SqlParameter prmCODPAI = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                    prmCODPAI.Value = strPaisDestino_p;
                    objComando.Parameters.Add(prmCODPAI);
                }
                if (fechaVueloInicio_p != DateTime.MinValue)
                {
                    SqlParameter prmFECVUEINI = new SqlParameter("@FECVUEINI", SqlDbType.DateTime);
                    prmFECVUEINI.Value = fechaVueloInicio_p;
                    objComando.Parameters.Add(prmFECVUEINI);
                }
                if (fechaVueloFinal_p != DateTime.MinValue)
                {
                    SqlParameter prmFECVUEFIN = new SqlParameter("@FECVUEFIN", SqlDbType.DateTime);
                    prmFECVUEFIN.Value = fechaVueloFinal_p;
                    objComando.Parameters.Add(prmFECVUEFIN);
                }
                if (GuiaMaestra_p != string.Empty)
                {
                    SqlParameter prmCODGUIMAE = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
                    prmCODGUIMAE.Value = GuiaMaestra_p;
                    objComando.Parameters.Add(prmCODGUIMAE);
                }

                SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
                DataSet objConjuntoDatos = new DataSet();
                objadaptador.Fill(objConjuntoDatos, "ENV_GETGUIASMAESTRASBUS_GUIA");
                objConexion.Close();
                return objConjuntoDatos.Tables[0];
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        
        ///Consultar Guías Maestras Por: Rango de Fecha
        public static DataSet RecuperarBolsasBusquedaRango(string strPais_p, string strRegional_p, DateTime fechaInicio_p,
            DateTime fechaFin_p, string strNumDoc_p, string strOrden_p)
        {
            // Range search. When a start date is given, start and end are both sent, so fechaFin_p
            // must then be a real date within the SQL DateTime range. With no start date, neither
            // date is sent and fechaFin_p is ignored.
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASMAESTRASBUS_RANGO", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            
            SqlParameter prmCODPAI = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            prmCODPAI.Value = strPais_p;
            objComando.Parameters.Add(prmCODPAI);

            SqlParameter prmCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);
            
            if (fechaInicio_p != DateTime.MinValue)
            {
                SqlParameter prmFECINICIAL = new SqlParameter("@FECINICIAL", SqlDbType.DateTime);
                prmFECINICIAL.Value = fechaInicio_p;
                objComando.Parameters.Add(prmFECINICIAL);

                SqlParameter prmFECFINAL = new SqlParameter("@FECFINAL", SqlDbType.DateTime);
                prmFECFINAL.Value = fechaFin_p;
                objComando.Parameters.Add(prmFECFINAL);
            }
            SqlParameter prmCONDESREG = new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
            prmCONDESREG.Value = strNumDoc_p;
            objComando.Parameters.Add(prmCONDESREG);
            SqlParameter prmORDEN = new SqlParameter("@ORDEN", SqlDbType.VarChar, 200);
            prmORDEN.Value = strOrden_p;
            objComando.Parameters.Add(prmORDEN);

            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos, "ENV_GUIASMAESTRASBUS");

            return objConjuntoDatos;
        }
        /// <summary>
        /// Writes one tab-separated line per guide of the master to a file in strDirectorio_p and
        /// returns only the file name. For example, destination country AB, regional R1 and master
        /// 123 give EC_ABR1123.txt. FileMode.Create overwrites a file with the same name, and the
        /// text is encoded with code page 1250.
        /// </summary>
        public static string GenerarArchivoECUADOR(string strDirectorio_p, string strRegional_p, string strDespacho_p, string strGuiaMaestra_p,
            string strPaisDestino_p, string strRegionalDestino_p)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASGUIAMAESTRA", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);

            SqlParameter prmCONDESREG = new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
            prmCONDESREG.Value = strDespacho_p;
            objComando.Parameters.Add(prmCONDESREG);

            // The connection is opened here, so Fill leaves it open; it is closed after the file
            // has been written.
            objConexion.Open();
            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos, "ENV_GUIA");
            DataTable objTablaGuias = objConjuntoDatos.Tables[0];

            string strArchivo = "EC_" + strPaisDestino_p + strRegionalDestino_p + strGuiaMaestra_p + ".txt";
            FileStream fsFuente = new FileStream(strDirectorio_p + @"\" + strArchivo, FileMode.Create);
            StreamWriter swArchivo = new StreamWriter(fsFuente, System.Text.Encoding.GetEncoding(1250));

            foreach (DataRow datFila in objTablaGuias.Rows)
            {
                swArchivo.WriteLine(GetLineaECUADOR(datFila));
            }

            swArchivo.Close();
            objConexion.Close();
            return strArchivo;
        }
        /// <summary>
        /// Uses the same query and file naming as GenerarArchivoECUADOR, with the prefix TG_. Each
        /// guide produces five fixed-width lines with codes 200000, 202000, 300000, 400000 and
        /// 500000, in that order, so three guides give fifteen lines.
        /// </summary>
        public static string GenerarArchivoTGEXPRESS(string strDirectorio_p, string strRegional_p, string strDespacho_p, string strGuiaMaestra_p,
            string strPaisDestino_p, string strRegionalDestino_p)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETGUIASGUIAMAESTRA", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);

            SqlParameter prmCONDESREG = new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
            prmCONDESREG.Value = strDespacho_p;
            objComando.Parameters.Add(prmCONDESREG);

            objConexion.Open();
            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos, "ENV_GUIA");
            DataTable objTablaGuias = objConjuntoDatos.Tables[0];

            string strArchivo = "TG_" + strPaisDestino_p + strRegionalDestino_p + strGuiaMaestra_p + ".txt";
            FileStream fsFuente = new FileStream(strDirectorio_p + @"\" + strArchivo, FileMode.Create);
            StreamWriter swArchivo = new StreamWriter(fsFuente, System.Text.Encoding.GetEncoding(1250));

            foreach (DataRow datFila in objTablaGuias.Rows)
            {
                swArchivo.WriteLine(GetLineaTGEXPRESS(200000, datFila));
                swArchivo.WriteLine(GetLineaTGEXPRESS(202000, datFila));
                swArchivo.WriteLine(GetLineaTGEXPRESS(300000, datFila));
                swArchivo.WriteLine(GetLineaTGEXPRESS(400000, datFila));
                swArchivo.WriteLine(GetLineaTGEXPRESS(500000, datFila));
            }

            swArchivo.Close();
            objConexion.Close();
            return strArchivo;
        }

        /// <summary>
        /// Builds one fixed-width line: a common prefix, the six-digit line code, then a body
        /// chosen by the code. PadRight and PadLeft only widen a value, so a value that is too long
        /// shifts every later column. Fields passed through Substring are cut to their width. With
        /// no over-long field, prefix plus code is 2+4+2+4+21+11+6 = 50 characters. A code with no
        /// matching case gets only that much.
        /// </summary>
        private static string GetLineaTGEXPRESS(int intCodigoLinea_p, DataRow objFila_p)
        {
            StringBuilder strLinea = new StringBuilder();
            string strParte = "";
            strParte = Convert.ToString(objFila_p["CODPAI"]).PadRight(2);
            strLinea.Append(strParte);
            strParte = Convert.ToString(objFila_p["CODCIU"]).PadRight(4);
            strLinea.Append(strParte);
            strParte = Convert.ToString(objFila_p["CODPAIDES"]).PadRight(2);
            strLinea.Append(strParte);
            strParte = Convert.ToString(objFila_p["CODCIUDES"]).PadRight(4);
            strLinea.Append(strParte);
            
            // In the prefix, a NOMTIPENV containing DOCUMENTO in any letter case gives N,
            // right-aligned in 21 characters. Anything else gives D.
            if (objFila_p["NOMTIPENV"].ToString().ToUpper().IndexOf("DOCUMENTO") >= 0)
                strLinea.Append("N".PadLeft(21));
            else
                strLinea.Append("D".PadLeft(21));

            // Office code and guide consecutive are joined with no separator, for example 01 and 5
            // give 015, then padded on the right to 11.
            strParte = Convert.ToString(objFila_p["CODOFI"]) + Convert.ToString(objFila_p["CONGUI"]);
            strParte = strParte.PadRight(11);
            strLinea.Append(strParte);
            strLinea.Append(intCodigoLinea_p.ToString());

            switch (intCodigoLinea_p)
            {
                case 200000:
                    strParte = Convert.ToString(objFila_p["CODOFI"]) + Convert.ToString(objFila_p["CONGUI"]);
                    strParte = strParte.PadRight(18);
                    strLinea.Append(strParte);
                    
                    // In this body the mapping is the reverse of the prefix: DOCUMENTO gives D and
                    // anything else gives N, right-aligned in 5.
                    if (objFila_p["NOMTIPENV"].ToString().ToUpper().IndexOf("DOCUMENTO") >= 0)
                        strParte = "D";
                    else
                        strParte = "N";
                    strParte = strParte.PadLeft(5);
                    strLinea.Append(strParte);

                    // The weight is rounded up to a whole number, so 2.3 gives 3. That is padded
                    // to 3 followed by four spaces, then right-aligned in eight as three spaces, 3
                    // and four spaces.
                    strParte = Convert.ToString(Math.Ceiling(Convert.ToDouble(objFila_p["PESPAQ"])));
                    strParte = strParte.PadRight(5);
                    strParte = strParte.PadLeft(8);
                    strLinea.Append(strParte);

                    strParte = "LBS";
                    strLinea.Append(strParte);
                    strParte = "USD".PadLeft(34);
                    strLinea.Append(strParte);

                    // The declared value is rounded to one decimal and multiplied by 100, so 12.5
                    // gives 1250. Convert.ToString follows the current culture, so any fraction
                    // left after the multiplication prints that culture's decimal separator.
                    strParte = Convert.ToString(Math.Round(Convert.ToDouble(objFila_p["VALDEC"]), 1) * 100);
                    strParte = strParte.PadRight(10);
                    strParte = strParte.PadLeft(57);
                    strLinea.Append(strParte);

                    // The settlement amount is loaded per guide and formatted like the declared
                    // value: rounded to one decimal, multiplied by 100, padded to 9 and
                    // right-aligned in 40.
                    ConceptoLiquidacionGuia itemCLP = new ConceptoLiquidacionGuia((string)objFila_p["CODOFI"], (string)objFila_p["CONGUI"], 0);//0 indica que es
                    //los totales por concepto
                    strParte = Convert.ToString(Math.Round(itemCLP.Valor, 1) * 100);
                    strParte = strParte.PadRight(9);
                    strParte = strParte.PadLeft(40);
                    strLinea.Append(strParte);

                    // The ddMMMyyyy format uses the current culture's month abbreviations, so the
                    // text depends on machine settings. It is right-aligned in 77 characters.
                    strParte = Convert.ToDateTime(objFila_p["FECREGGUI"]).ToString("ddMMMyyyy");
                    strParte = strParte.PadLeft(77);
                    strLinea.Append(strParte);
                    strParte = "".PadLeft(4);
                    strLinea.Append(strParte);

                    // INDACESEG equal to 1 gives F/D and any other value gives P/P, right-aligned
                    // in 25.
                    if (Convert.ToInt32(objFila_p["INDACESEG"]) == 1)
                        strParte = "F/D";
                    else
                        strParte = "P/P";

                    strLinea.Append(strParte.PadLeft(25));

                    break;
                case 202000:
                    strParte = Convert.ToString(objFila_p["CODOFI"]) + Convert.ToString(objFila_p["CONGUI"]);
                    strParte = strParte.PadRight(18);
                    // PadLeft(0) never changes a string, so the 18-character guide id is appended
                    // as is.
                    strLinea.Append(strParte.PadLeft(0));
                    
                    // Writes 1, left-aligned in five characters and right-aligned in 36: 31
                    // spaces, then 1, then four spaces.
                    strParte = "1".PadRight(5);
                    strLinea.Append(strParte.PadLeft(36));
                    break;
                case 300000:
                    strParte = Convert.ToString(objFila_p["CODTIPENV"]);
                    strParte = strParte.PadRight(4);
                    strLinea.Append(strParte.PadLeft(12));
                    
                    // NOMCLI and APECLI are joined by one space and made exactly 35 characters
                    // long by padding and then Substring.
                    strParte = Convert.ToString(objFila_p["NOMCLI"]) + " " +
                    Convert.ToString(objFila_p["APECLI"]);
                    strParte = strParte.PadRight(35);
                    strParte = strParte.Substring(0, 35);
                    strLinea.Append(strParte.PadLeft(41));

                    strParte = Convert.ToString(objFila_p["DIRCLI"]);
                    strParte = strParte.PadRight(35).Substring(0, 35);
                    strLinea.Append(strParte);

                    // The city name is loaded through Administracion.Ciudad from the row's CODPAI
                    // and CODCIU, so each line makes its own lookup.
                    Administracion.Ciudad objCiudad = new
                        Administracion.Ciudad(Convert.ToString(objFila_p["CODPAI"]), Convert.ToString(objFila_p["CODCIU"]));

                    strParte = objCiudad.Nombre;
                    strParte = strParte.PadRight(35).Substring(0, 35);
                    strLinea.Append(strParte.PadLeft(70));

                    strParte = Convert.ToString(objFila_p["TELCLI"]);
                    strParte = strParte.PadRight(14);
                    strParte = strParte.Substring(0, 14);
                    strLinea.Append(strParte.PadLeft(48));

                    // NOMTIPENV is cut to 16 characters and right-aligned in 92.
                    strParte = Convert.ToString(objFila_p["NOMTIPENV"]);
                    strParte = strParte.PadRight(16);
                    strParte = strParte.Substring(0, 16);
                    strLinea.Append(strParte.PadLeft(92));
                    
                    // The NOMCLI and APECLI text appears again at the end of this line, again
                    // exactly 35 wide, right-aligned in 54.
                    strParte = Convert.ToString(objFila_p["NOMCLI"]) + " " +
                    Convert.ToString(objFila_p["APECLI"]);

                    strParte = strParte.PadRight(35);
                    strParte = strParte.Substring(0, 35);

                    strLinea.Append(strParte.PadLeft(54));
                    break;
                case 400000:
                    strParte = Convert.ToString(objFila_p["CODTIPENV"]);
                    strParte = strParte.PadRight(4);
                    strLinea.Append(strParte.PadLeft(12));

                    strParte = Convert.ToString(objFila_p["NOMDES"]) + " " +
                        Convert.ToString(objFila_p["APEDES"]);

                    // The NOMDES and APEDES text is written twice: first exactly 35 wide, then
                    // padded to 35 and cut to its first 25 characters.
                    strParte = strParte.PadRight(35);
                    strParte = strParte.Substring(0, 35);

                    strLinea.Append(strParte.PadLeft(41));

                    strParte = Convert.ToString(objFila_p["NOMDES"]) + " " +
                        Convert.ToString(objFila_p["APEDES"]);
                    
                    strParte = strParte.PadRight(35);
                    strParte = strParte.Substring(0, 25);

                    strLinea.Append(strParte.PadLeft(25));

                    // DIRDES is forced to exactly 55 characters, so PadLeft(55) then adds nothing.
                    strParte = Convert.ToString(objFila_p["DIRDES"]);
                    strParte = strParte.PadRight(55);
                    strParte = strParte.Substring(0, 55);
                    strLinea.Append(strParte.PadLeft(55));

                    // The destination city name is looked up from the row's CODPAIDES and
                    // CODCIUDES, cut to 25 characters and right-aligned in 40.
                    Administracion.Ciudad objCiudadDestino = new
                        Administracion.Ciudad(Convert.ToString(objFila_p["CODPAIDES"]), Convert.ToString(objFila_p["CODCIUDES"]));

                    strParte = objCiudadDestino.Nombre;
                    strParte = strParte.PadRight(25);
                    strParte = strParte.Substring(0, 25);
                    strLinea.Append(strParte.PadLeft(40));

                    strParte = Convert.ToString(objFila_p["TELDES"]);
                    strParte = strParte.PadRight(14).Substring(0, 14);
                    strLinea.Append(strParte.PadLeft(58));
                    
                    break;
                case 500000:
                    strParte = Convert.ToString(objFila_p["CODTIPENV"]);
                    strParte = strParte.PadRight(3);
                    strLinea.Append(strParte.PadLeft(7));
                    
                    strParte = Convert.ToString(objFila_p["DESCON"]).PadRight(30);
                    strParte = strParte.Substring(0, 30);
                    strLinea.Append(strParte.PadLeft(30));

                    // Uses the same value rule as the 200000 line: 12.5 gives 1250, here padded to
                    // 11 and right-aligned in 85.
                    strParte = Convert.ToString(Math.Round(Convert.ToDouble(objFila_p["VALDEC"]), 1) * 100);
                    strParte = strParte.PadRight(11);
                    strParte = strParte.PadLeft(85);
                    strLinea.Append(strParte);
                    break;
                // Produces the same layout as the 500000 branch.
                case 501000:
                    strParte = Convert.ToString(objFila_p["CODTIPENV"]);
                    strParte = strParte.PadRight(3);
                    strLinea.Append(strParte.PadLeft(7));
                    
                    strParte = Convert.ToString(objFila_p["DESCON"]).PadRight(30);
                    strParte = strParte.Substring(0, 30);
                    strLinea.Append(strParte.PadLeft(30));
                    
                    strParte = Convert.ToString(Math.Round(Convert.ToDouble(objFila_p["VALDEC"]), 1) * 100);
                    strParte = strParte.PadRight(11);
                    strParte = strParte.PadLeft(85);
                    strLinea.Append(strParte);
                    break;
            }
            return strLinea.ToString();
        }

        /// <summary>
        /// Builds one tab-separated line with no padding or truncation. A tab inside any value
        /// therefore shifts the columns a reader sees. The fields follow in a fixed order from
        /// CODPAI to DESCON, and each one after the first is preceded by a tab.
        /// </summary>
        private static string GetLineaECUADOR(DataRow objFila_p)
        {
            StringBuilder strLinea = new StringBuilder();
            string strParte = "";
            strParte = Convert.ToString(objFila_p["CODPAI"]);
            strLinea.Append(strParte);
            strParte = Convert.ToString(objFila_p["CODCIU"]);
            strLinea.Append("\t" + strParte);
            strParte = Convert.ToString(objFila_p["CODPAIDES"]);
            strLinea.Append("\t" + strParte);
            strParte = Convert.ToString(objFila_p["CODCIUDES"]);
            strLinea.Append("\t" + strParte);
            strParte = Convert.ToString(objFila_p["NOMTIPENV"]);
            strLinea.Append("\t" + strParte);
            
            strParte = Convert.ToString(objFila_p["CODOFI"]) + Convert.ToString(objFila_p["CONGUI"]);
            strLinea.Append("\t" + strParte);
            
            // The weight is rounded up as in the fixed-width file, so 2.3 gives 3. The value below
            // is only rounded to one decimal, not multiplied by 100, so 12.5 stays 12.5 and prints
            // with the current culture's separator.
            strParte = Convert.ToString(Math.Ceiling(Convert.ToDouble(objFila_p["PESPAQ"])));
            strParte = strParte;
            strLinea.Append("\t" + strParte);
            strParte = "LBS";
            strLinea.Append("\t" + strParte);
            strParte = "USD";
            strLinea.Append("\t" + strParte);
            strParte = Convert.ToString(Math.Round(Convert.ToDouble(objFila_p["VALDEC"]), 1));
            strParte = strParte;
            strLinea.Append("\t" + strParte);
            // ToShortDateString follows the current culture, so the date text differs between
            // machines with different regional settings.
            strParte = Convert.ToDateTime(objFila_p["FECREGGUI"]).ToShortDateString();
            strLinea.Append("\t" + strParte);
            // This file writes PP for INDACESEG 1 and PC otherwise, unlike the F/D and P/P codes
            // of the fixed-width file.
            if (Convert.ToInt32(objFila_p["INDACESEG"]) == 1)
                strParte = "PP";
            else
                strParte = "PC";

            strLinea.Append("\t" + strParte);
            // Writes a constant 1 for every guide.
            strParte = "1";
            strLinea.Append("\t" + strParte);
            strParte = Convert.ToString(objFila_p["NOMCLI"]) + " " +
                Convert.ToString(objFila_p["APECLI"]);
            strParte = strParte;
            strLinea.Append("\t" + strParte);
            strParte = Convert.ToString(objFila_p["DIRCLI"]);
            strLinea.Append("\t" + strParte);

            Administracion.Ciudad objCiudad = new
                Administracion.Ciudad(Convert.ToString(objFila_p["CODPAI"]), Convert.ToString(objFila_p["CODCIU"]));

            strParte = objCiudad.Nombre;
            strLinea.Append("\t" + strParte);
            strParte = Convert.ToString(objFila_p["TELCLI"]);
            strLinea.Append("\t" + strParte);
            // NOMDES and APEDES are joined by one space and written in full, since this format has
            // no width limits.
            strParte = Convert.ToString(objFila_p["NOMDES"]) + " " +
                Convert.ToString(objFila_p["APEDES"]);
            strLinea.Append("\t" + strParte);
            strParte = Convert.ToString(objFila_p["DIRDES"]);
            strLinea.Append("\t" + strParte);

            Administracion.Ciudad objCiudadDestino = new
                Administracion.Ciudad(Convert.ToString(objFila_p["CODPAIDES"]), Convert.ToString(objFila_p["CODCIUDES"]));

            strParte = objCiudadDestino.Nombre;
            strLinea.Append("\t" + strParte);
            strParte = Convert.ToString(objFila_p["TELDES"]);
            strLinea.Append("\t" + strParte);
            strParte = Convert.ToString(objFila_p["DESCON"]);
            strLinea.Append("\t" + strParte);
            return strLinea.ToString();
        }
        
        /// <summary>
        /// Asks ENV_GETYAEXISTEGUIAMAESTRA whether CodigoGuiaMaestra is already used. It returns
        /// true only when the scalar result is exactly 1 and false for any other integer. A null or
        /// non-int result cannot be unboxed to int and throws.
        /// </summary>
        public bool YaExiste()
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETYAEXISTEGUIAMAESTRA", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODGUIMAE = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
            prmCODGUIMAE.Value = this.CodigoGuiaMaestra;
            objComando.Parameters.Add(prmCODGUIMAE);

            objConexion.Open();

            if ((int)objComando.ExecuteScalar() == 1)
            {
                objConexion.Close();
                return true;
            }
            else
            {
                objConexion.Close();
                return false;
            }
        }
        /// <summary>
        /// Returns the first column of the first row from ENV_GETDESGUIAMAESTRASUGERIDA as text. It
        /// returns an empty string when no row comes back, and a SQL NULL value also gives an empty
        /// string through DBNull.ToString.
        /// </summary>
        public static string GetDesGuiaMaestraSugerida(string CODGUIMAE)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETDESGUIAMAESTRASUGERIDA", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODGUIMAE = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
            prmCODGUIMAE.Value = CODGUIMAE;
            objComando.Parameters.Add(prmCODGUIMAE);

            objConexion.Open();
            string strResultado = string.Empty;

            if (objComando.ExecuteScalar() != null)
                strResultado = objComando.ExecuteScalar().ToString();
            
            objConexion.Close();
            objBD = null;
            
            return strResultado;
        }

        public static DataTable Distinct_Codregguimae(bool pConTodos)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_DISTINCTCODREGGUIMAE", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos, "Distinct_Codregguimae");
            if (pConTodos)
            {
                DataRow objNuevaFila = objConjuntoDatos.Tables["Distinct_Codregguimae"].NewRow();
                objNuevaFila.ItemArray = new object[] { "(TODOS)" };
                objConjuntoDatos.Tables["Distinct_Codregguimae"].Rows.InsertAt(objNuevaFila, 0);
            }
            return objConjuntoDatos.Tables["Distinct_Codregguimae"];
        }


        public static DataTable Dian_SE(string strPais_p, string strRegional_p, string strDespachoRegional_p)
        {
            BD.BDAcceso objBD = new BD.BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETTODOSFTP", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            prmCODPAI.Value = strPais_p;
            objComando.Parameters.Add(prmCODPAI);

            SqlParameter prmCODREG = new SqlParameter("@CODREGGUIMAE", SqlDbType.VarChar, 5);
            prmCODREG.Value = strRegional_p;
            objComando.Parameters.Add(prmCODREG);
            
            SqlParameter prmCONDESREG = new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
            prmCONDESREG.Value = strDespachoRegional_p;
            objComando.Parameters.Add(prmCONDESREG);

            SqlDataAdapter objadaptador = new SqlDataAdapter(objComando);
            DataSet objConjuntoDatos = new DataSet();
            objadaptador.Fill(objConjuntoDatos, "Dian_SE");
            
            return objConjuntoDatos.Tables[0];
        }   
    }
}
