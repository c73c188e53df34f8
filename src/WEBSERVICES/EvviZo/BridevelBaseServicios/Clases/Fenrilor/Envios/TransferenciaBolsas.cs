/*
 * Manages bag transfers between regionals through SQL Server stored procedures: registration,
 * sending, receiving, cancellation, searches and a notification mail. An instance collects header
 * values and the rows of the Bolsas table. Adicionar writes the header, one detail row per bag and
 * each bag's new state in one transaction, and generates the transfer consecutive inside it. The
 * static methods act on a transfer identified by regional code and consecutive;
 * EnviarTransferencia, RecibirTransferencia and AnularTransferencia each open their own connection
 * and transaction and pass it to the transaction-taking overloads, so every step commits or rolls
 * back together. Transfer state codes used here are 0 Registrada, 1 Enviada, 2 Anulada and 3
 * Recibida; bag state codes are 7 Transferida and 2 Recibida.
 */
#region Using
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;

using BRIDEVEL.Componentes.Manejo_Cadenas;
using BRIDEVEL.Componentes.BD;

using BRIDEVEL.Utilidades;
using BRIDEVEL.Clases.Administracion;

#endregion
#region Comentarios
// -------------------------------------------------------------------
//
// Nombre del Archivo   ( File Name )   : TransferenciaBolsas.cs
//
// Observaciones:
//                Este componente es una clase de ADO.NET y esta compuesto por métodos que se utilizan
//                en la capa de negocios para
//                                          -Insertar
//                                          -Actualizar
//                                          -Buscar
//
// -------------------------------------------------------------------
#endregion

namespace BRIDEVEL.Clases.Envios
{
	#region TransferenciaBolsas
	/// <summary>
	/// Clase TransferenciaBolsas
	/// </summary>
	public class TransferenciaBolsas
	{
		/// <summary>
		/// Detail table of the bags in the transfer, given its columns by the constructor;
		/// Adicionar reads CODOFI, CODBOL, PESSIS, CODTIPENV and NOMTIPENV from each row and does
		/// not read INDRECBOL.
		/// </summary>
		private DataTable datBolsas_l = new DataTable("BOLSAS");

		#region Campos
		/// <summary>
		/// Origin regional; Adicionar takes the country code from its Pais, the regional code from
		/// it and the new consecutive from it, so it must be set before Adicionar, whose first use
		/// of it comes before the connection is opened.
		/// </summary>
		private Regional objRegional_l;
		/// <summary>
		/// Filled only by Adicionar, with the value returned by the origin regional's consecutive
		/// generator; it stays null on a fresh instance.
		/// </summary>
		private string strConsecutivoTransferencia_l;
		private string strGuiaTransporte_l;
		private string strRegionalDestino_l;
		/// <summary>
		/// Destination country; Adicionar sends both its Codigo and Nombre, so it must be set
		/// before the insert.
		/// </summary>
		private Pais objPaisDestino_l;
		/// <summary>
		/// Carrier; Adicionar sends both its Nombre and Codigo, so it must be set before the
		/// insert.
		/// </summary>
		private TransporteTerrestre  objEmpresaTransportadora_l;
		private DateTime fecFechaTransporte_l;
		/// <summary>
		/// Sent as given on the header; Adicionar does not count the Bolsas rows, so keeping this
		/// in line with the table is up to the caller.
		/// </summary>
		private int intNumeroBolsas_l;
		private double dblPesoSistema_l;
		/// <summary>
		/// Null or empty text is stored as database NULL by Adicionar.
		/// </summary>
		private string strObservaciones_l;
		/// <summary>
		/// Set only by Adicionar, from General.TraerHora for the origin country, just before the
		/// connection is opened.
		/// </summary>
		private DateTime fecFechaRegistro_l;
		
		/// <summary>
		/// Held only in memory: Adicionar writes every new transfer with state 0 whatever this
		/// field holds, and the static state changes do not update it.
		/// </summary>
		private int intEstado_l;
		#endregion
		#region Properties
        /// <summary>
        /// Regional de origen de la transferencia de bolsas
        /// </summary>
        public Regional RegionalOrigen
        {
            get { return objRegional_l; }
            set { objRegional_l = value; }
        }

        /// <summary>
        /// Consecutivo de la transferencia de bolsas
        /// </summary>
        public string Consecutivo
        {
            // Read-only; holds a value only after Adicionar has generated the consecutive inside
            // its transaction.
            get { return strConsecutivoTransferencia_l; }
        }
        
		/// <summary>
		/// GuiaTransporte
		/// </summary>
		public string GuiaTransporte
		{
			get{ return strGuiaTransporte_l; }
			set{ strGuiaTransporte_l = value; }
		}
		
		/// <summary>
		/// RegionalDestino
		/// </summary>
		public string RegionalDestino
		{
			get{ return strRegionalDestino_l; }
			set{ strRegionalDestino_l = value; }
		}
		
		/// <summary>
		/// País de destino de la transferencia de bolsas
		/// </summary>
		public Pais PaisDestino
		{
			get{ return objPaisDestino_l; }
			set{ objPaisDestino_l = value; }
		}
		
		/// <summary>
		/// Empresa transportadora
		/// </summary>
        public TransporteTerrestre EmpresaTransportadora
		{
			get{ return objEmpresaTransportadora_l; }
			set{ objEmpresaTransportadora_l = value; }
		}
		
		/// <summary>
		/// Fecha del transporte
		/// </summary>
		public DateTime FechaTransporte
		{
			get{ return fecFechaTransporte_l; }
			set{ fecFechaTransporte_l = value; }
		}
		
		/// <summary>
		/// Cantidad de bolsas transferidas
		/// </summary>
		public int NumeroBolsas
		{
			get{ return intNumeroBolsas_l; }
			set{ intNumeroBolsas_l = value; }
		}
		
		/// <summary>
		/// Peso de la bolsa según el sistema
		/// </summary>
		public double PesoSistema
		{
			get{ return dblPesoSistema_l; }
			set{ dblPesoSistema_l = value; }
		}
		
		/// <summary>
		/// Observaciones generales
		/// </summary>
		public string Observaciones
		{
			get{ return strObservaciones_l; }
			set{ strObservaciones_l = value; }
		}
		
		/// <summary>
		/// Fecha de la transferencia de bolsas
		/// </summary>
		public DateTime FechaRegistro
		{
			// Read-only; reflects the registration time Adicionar computed and sent, and is
			// DateTime.MinValue before that.
			get{ return fecFechaRegistro_l; }
		}
		
		/// <summary>
		/// Estado de la transferencia de bolsas
		/// </summary>
		public int Estado
		{
			get{ return intEstado_l; }
			set{ intEstado_l = value; }
		}

	    /// <summary>
	    /// Bolsas de la transferencia, BOLSAS
	    /// Columnas:CODOFI,CODBOL,PESSIS,CODTIPENV,NOMTIPENV
	    /// </summary>
	    public DataTable Bolsas
	    {
	        get { return datBolsas_l; }
	        // A replacement table must still have the columns Adicionar reads, with values
	        // convertible to the parameter types, or the detail insert fails inside the
	        // transaction and everything is rolled back.
	        set { datBolsas_l = value; }
	    }
		#endregion
		#region Metodos
		/// <summary>
		/// Constructor
		/// </summary>
		public TransferenciaBolsas()
		{
		    // The local name refers to the field's table, so the columns are added to the same
		    // table the Bolsas property returns.
		    DataTable dtBolsas = datBolsas_l;
		    dtBolsas.Columns.Add("CODOFI", typeof(string));
		    dtBolsas.Columns.Add("CODBOL", typeof(string));
		    dtBolsas.Columns.Add("PESSIS", typeof(double));
		    dtBolsas.Columns.Add("CODTIPENV", typeof(int));
		    dtBolsas.Columns.Add("NOMTIPENV", typeof(string));
            // INDRECBOL marks whether a bag was received; RecibirTransferencia reads that column
            // from the table it is given, while Adicionar ignores it.
            dtBolsas.Columns.Add("INDRECBOL", typeof(bool));
		}

        /// <summary>
        /// Adiciona la transferencia de bolsas, toma los datos de la propiedad Bolsas del objeto
        /// </summary>
        public void Adicionar()
        {
            // Header parameters are all bound before the connection opens; the consecutive
            // parameter is added later because it is generated only once the transaction exists.
            BDAcceso objBD = new BDAcceso();
            SqlConnection connection = objBD.GetConnectionPVentas();

            SqlCommand cmdInsert = new SqlCommand("ENV_INSERTARTRANSFERENCIABOLSAS", connection);
            cmdInsert.CommandType = CommandType.StoredProcedure;

            SqlParameter paramCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            paramCODPAI.Value = objRegional_l.Pais.Codigo;
            cmdInsert.Parameters.Add(paramCODPAI);
            SqlParameter paramCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            paramCODREG.Value = objRegional_l.Codigo;
            cmdInsert.Parameters.Add(paramCODREG);
            SqlParameter paramCODGUITER = new SqlParameter("@CODGUITER", SqlDbType.VarChar, 50);
            paramCODGUITER.Value = strGuiaTransporte_l;
            cmdInsert.Parameters.Add(paramCODGUITER);
            SqlParameter paramCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            paramCODPAIDES.Value = objPaisDestino_l.Codigo;
            cmdInsert.Parameters.Add(paramCODPAIDES);
            SqlParameter paramNOMPAIDES = new SqlParameter("@NOMPAIDES", SqlDbType.VarChar, 40);
            paramNOMPAIDES.Value = objPaisDestino_l.Nombre;
            cmdInsert.Parameters.Add(paramNOMPAIDES);
            SqlParameter paramCODREGDES = new SqlParameter("@CODREGDES", SqlDbType.VarChar, 5);
            paramCODREGDES.Value = strRegionalDestino_l;
            cmdInsert.Parameters.Add(paramCODREGDES);
            SqlParameter paramNOMTRATER = new SqlParameter("@NOMTRATER", SqlDbType.VarChar, 50);
            paramNOMTRATER.Value = objEmpresaTransportadora_l.Nombre;
            cmdInsert.Parameters.Add(paramNOMTRATER);
            SqlParameter paramCODTRATER = new SqlParameter("@CODTRATER", SqlDbType.Int);
            paramCODTRATER.Value = objEmpresaTransportadora_l.Codigo;
            cmdInsert.Parameters.Add(paramCODTRATER);
            SqlParameter paramFECVIATER = new SqlParameter("@FECVIATER", SqlDbType.DateTime);
            paramFECVIATER.Value = fecFechaTransporte_l;
            cmdInsert.Parameters.Add(paramFECVIATER);
            SqlParameter paramNUMBOL = new SqlParameter("@NUMBOL", SqlDbType.Int);
            paramNUMBOL.Value = intNumeroBolsas_l;
            cmdInsert.Parameters.Add(paramNUMBOL);
            SqlParameter paramPESSIS = new SqlParameter("@PESSIS", SqlDbType.Float);
            paramPESSIS.Value = dblPesoSistema_l;
            cmdInsert.Parameters.Add(paramPESSIS);
            SqlParameter paramOBSTRA = new SqlParameter("@OBSTRA", SqlDbType.VarChar, 1000);
            paramOBSTRA.IsNullable = true;
            // Both null and "" map to DBNull.Value, so the column gets NULL rather than an empty
            // string.
            if (strObservaciones_l != "" && strObservaciones_l != null)
                paramOBSTRA.Value = strObservaciones_l;
            else
                paramOBSTRA.Value = DBNull.Value;
            cmdInsert.Parameters.Add(paramOBSTRA);
            SqlParameter paramFECREGTRA = new SqlParameter("@FECREGTRA", SqlDbType.DateTime);
            // The registration time is computed for the origin country and stored in the field
            // before it is sent, which is how FechaRegistro gets its value.
            fecFechaRegistro_l = General.TraerHora(objRegional_l.Pais.Codigo);
            paramFECREGTRA.Value = fecFechaRegistro_l;
            cmdInsert.Parameters.Add(paramFECREGTRA);

            // Every new transfer starts in state 0, named "Registrada"; the later state changes
            // move it to 1, 2 or 3.
            SqlParameter paramCODESTTRA = new SqlParameter("@CODESTTRA", SqlDbType.Int);
            paramCODESTTRA.Value = 0;
            cmdInsert.Parameters.Add(paramCODESTTRA);
            SqlParameter paramNOMESTTRA = new SqlParameter("@NOMESTTRA", SqlDbType.VarChar, 50);
            paramNOMESTTRA.Value = "Registrada";
            cmdInsert.Parameters.Add(paramNOMESTTRA);
            // Every command that follows, including the consecutive generation and the bag state
            // changes, runs on this single transaction.
            connection.Open();
            SqlTransaction transaction = connection.BeginTransaction();
            cmdInsert.Transaction = transaction;
            try
            {
                SqlParameter paramCONTRABOLREG = new SqlParameter("@CONTRABOLREG", SqlDbType.VarChar, 10);
                // The generator receives the open transaction; the returned value is used both as
                // the parameter value and, through ToString, as the Consecutivo field.
                paramCONTRABOLREG.Value = objRegional_l.GenerarConsecutivoTransferenciaBolsas(transaction);
                strConsecutivoTransferencia_l = paramCONTRABOLREG.Value.ToString();
                cmdInsert.Parameters.Add(paramCONTRABOLREG);
                
                // The header row is inserted first, so the detail rows inserted next can carry the
                // same country, regional and consecutive.
                cmdInsert.ExecuteNonQuery();

                // The same command object is switched to the detail procedure; it keeps its
                // connection and transaction, and only the text and parameters change.
                cmdInsert.CommandText = "ENV_INSERTARTRANSFERENCIABOLSASDET";
                cmdInsert.CommandType = CommandType.StoredProcedure;
                // Clearing detaches the header parameters; a SqlParameter can belong to only one
                // collection, so without this the country, regional and consecutive objects could
                // not be added again below.
                cmdInsert.Parameters.Clear();

                // These reused parameter objects keep their header values, so every detail row
                // gets the same country, regional and consecutive.
                cmdInsert.Parameters.Add(paramCODPAI);
                cmdInsert.Parameters.Add(paramCODREG);
                cmdInsert.Parameters.Add(paramCONTRABOLREG);
                // Detail parameters are added once without values and refilled for every row, so
                // the whole loop reuses one parameter set.
                SqlParameter paramPESBOL = new SqlParameter("@PESBOL", SqlDbType.Float);
                cmdInsert.Parameters.Add(paramPESBOL);
                SqlParameter paramCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                cmdInsert.Parameters.Add(paramCODOFI);
                SqlParameter paramCODBOL = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
                cmdInsert.Parameters.Add(paramCODBOL);
                SqlParameter paramCODTIPENV = new SqlParameter("@CODTIPENV", SqlDbType.Int);
                cmdInsert.Parameters.Add(paramCODTIPENV);
                SqlParameter paramNOMTIPENV = new SqlParameter("@NOMTIPENV", SqlDbType.VarChar, 50);
                cmdInsert.Parameters.Add(paramNOMTIPENV);
                // One detail insert and one bag state change per row; with an empty Bolsas table
                // only the header is written. Example: three rows give three inserts and three
                // calls setting each bag to state 7, "Transferida".
                foreach (DataRow drBolsa in datBolsas_l.Rows)
                {
                    paramCODOFI.Value = drBolsa["CODOFI"];
                    paramCODBOL.Value = drBolsa["CODBOL"];
                    paramPESBOL.Value = drBolsa["PESSIS"];
                    paramCODTIPENV.Value = drBolsa["CODTIPENV"];
                    paramNOMTIPENV.Value = drBolsa["NOMTIPENV"];
                    cmdInsert.ExecuteNonQuery();

                    // The bag's office and code are read back from the parameters just bound, so
                    // the state change applies to the same bag as the detail row.
                    Bolsa.CambiarEstadoBolsa(transaction, paramCODOFI.Value.ToString(), paramCODBOL.Value.ToString(), 7, "Transferida");
                }

                // Commit is reached only when the header, every detail row and every bag update
                // succeeded.
                transaction.Commit();
                connection.Close();
            }
            catch (Exception ex)
            {
                // Any failure inside the try undoes the header, details and bag state changes
                // together before the exception propagates to the caller.
                transaction.Rollback();
                connection.Close();
                throw ex;
            }
            
        }


	    /// <summary>
	    /// Trae las guias de la transferencia de bolsas
	    /// </summary>
	    /// <param name="objTransaccion_p"></param>
	    /// <param name="strPais_p"></param>
	    /// <param name="strRegional_p"></param>
	    /// <param name="strConsecutivo_p"></param>
	    /// <returns></returns>
        public static DataSet TraerGuiasTransferencia(SqlTransaction objTransaccion_p, string strPais_p, string strRegional_p, string strConsecutivo_p)
        {
            // Runs on the connection of the caller's transaction and is enlisted in it, so it sees
            // changes made earlier in that transaction; the caller owns opening, committing and
            // closing.
            SqlCommand cmdCommand = new SqlCommand("ENV_GETGUIASTRANSFERENCIABOLSAS", objTransaccion_p.Connection);
            cmdCommand.Transaction = objTransaccion_p;
            cmdCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter paramCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            paramCODPAI.Value = strPais_p;
            cmdCommand.Parameters.Add(paramCODPAI);
            SqlParameter paramCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            paramCODREG.Value = strRegional_p;
            cmdCommand.Parameters.Add(paramCODREG);
            SqlParameter paramCONTRABOLREG = new SqlParameter("@CONTRABOLREG", SqlDbType.VarChar, 50);
            paramCONTRABOLREG.Value = strConsecutivo_p;
            cmdCommand.Parameters.Add(paramCONTRABOLREG);

            SqlDataAdapter da = new SqlDataAdapter(cmdCommand);
            DataSet dsBolsas = new DataSet();
            // Results land in a table named ENV_GUIASTRANSFERENCIABOLSAS; EnviarTransferencia
            // reads it as Tables[0] and uses its CODOFI, CONGUI and CODPAIDES columns.
            da.Fill(dsBolsas, "ENV_GUIASTRANSFERENCIABOLSAS");
            return dsBolsas;
        }

        /// <summary>
        /// Trae datos maestro de la transferencia de bolsas
        /// </summary>
        /// <param name="strRegional_p"></param>
        /// <param name="strConsecutivo_p"></param>
        /// <returns></returns>
        public static DataRow TraerDatosTransferenciaBolsasMaestro(string strRegional_p, string strConsecutivo_p)
        {
            // Runs the same master procedure as TraerDatosTransferenciaBolsas but returns only one
            // row.
            BDAcceso objBD = new BDAcceso();
            SqlConnection connection = objBD.GetConnectionPVentas();

            SqlCommand cmdCommand = new SqlCommand("ENV_GETTRANSFERENCIABOLSAS", connection);
            cmdCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter paramCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            paramCODREG.Value = strRegional_p;
            cmdCommand.Parameters.Add(paramCODREG);
            SqlParameter paramCONTRABOLREG = new SqlParameter("@CONTRABOLREG", SqlDbType.VarChar, 50);
            paramCONTRABOLREG.Value = strConsecutivo_p;
            cmdCommand.Parameters.Add(paramCONTRABOLREG);

            // Fill opens the closed connection itself and closes it again when done.
            SqlDataAdapter da = new SqlDataAdapter(cmdCommand);
            DataSet dsDatos = new DataSet();
            da.Fill(dsDatos, "ENV_TRANSFERENCIABOLSAS");
            // Only the first row is returned; if the procedure returns no rows, Rows[0] throws
            // IndexOutOfRangeException.
            return dsDatos.Tables["ENV_TRANSFERENCIABOLSAS"].Rows[0];
        }


        /// <summary>
        /// Trae los datos maestros y detalles de una transferencia dada
        /// </summary>
        /// <param name="strRegional_p"></param>
        /// <param name="strConsecutivo_p"></param>
        /// <returns></returns>
        public static DataSet TraerDatosTransferenciaBolsas(string strRegional_p, string strConsecutivo_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection connection = objBD.GetConnectionPVentas();

            SqlCommand cmdCommand = new SqlCommand("ENV_GETTRANSFERENCIABOLSAS", connection);
            cmdCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter paramCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            paramCODREG.Value = strRegional_p;
            cmdCommand.Parameters.Add(paramCODREG);
            SqlParameter paramCONTRABOLREG = new SqlParameter("@CONTRABOLREG", SqlDbType.VarChar, 50);
            paramCONTRABOLREG.Value = strConsecutivo_p;
            cmdCommand.Parameters.Add(paramCONTRABOLREG);

            // The adapter keeps this command object as its select command, so changing the command
            // text below changes what the second Fill runs.
            SqlDataAdapter da = new SqlDataAdapter(cmdCommand);
            DataSet dsDatos = new DataSet();
            da.Fill(dsDatos, "ENV_TRANSFERENCIABOLSAS"); 

            // The same two parameter objects are re-added after clearing, so the detail procedure
            // gets exactly the regional and consecutive used for the master.
            cmdCommand.Parameters.Clear();

            cmdCommand.CommandText = "ENV_GETTRANSFERENCIABOLSASDET";
            cmdCommand.CommandType = CommandType.StoredProcedure;
            cmdCommand.Parameters.Add(paramCODREG);
            cmdCommand.Parameters.Add(paramCONTRABOLREG);

            // The result has two tables, ENV_TRANSFERENCIABOLSAS with the master and
            // ENV_TRANSFERENCIABOLSASDET with the bags; callers index them by these names.
            da.Fill(dsDatos, "ENV_TRANSFERENCIABOLSASDET");

            return dsDatos;
        }

        /// <summary>
        /// Trae los datos maestros y detalles de una transferencia dada, con transacción
        /// </summary>
        /// <param name="objTransaccion_p"></param>
        /// <param name="strRegional_p"></param>
        /// <param name="strConsecutivo_p"></param>
        /// <returns></returns>
        public static DataSet TraerDatosTransferenciaBolsas(SqlTransaction objTransaccion_p, string strRegional_p, string strConsecutivo_p)
        {
            // Same two reads as the overload without a transaction, but enlisted in the caller's
            // transaction so a state change made earlier in it is visible.
            SqlCommand cmdCommand = new SqlCommand("ENV_GETTRANSFERENCIABOLSAS", objTransaccion_p.Connection);
            cmdCommand.Transaction = objTransaccion_p;
            cmdCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter paramCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            paramCODREG.Value = strRegional_p;
            cmdCommand.Parameters.Add(paramCODREG);
            SqlParameter paramCONTRABOLREG = new SqlParameter("@CONTRABOLREG", SqlDbType.VarChar, 50);
            paramCONTRABOLREG.Value = strConsecutivo_p;
            cmdCommand.Parameters.Add(paramCONTRABOLREG);

            SqlDataAdapter da = new SqlDataAdapter(cmdCommand);
            DataSet dsDatos = new DataSet();
            da.Fill(dsDatos, "ENV_TRANSFERENCIABOLSAS");

            cmdCommand.Parameters.Clear();

            cmdCommand.CommandText = "ENV_GETTRANSFERENCIABOLSASDET";
            cmdCommand.CommandType = CommandType.StoredProcedure;
            cmdCommand.Parameters.Add(paramCODREG);
            cmdCommand.Parameters.Add(paramCONTRABOLREG);

            // The connection is already open here, so Fill leaves it open for the caller to commit
            // and close.
            da.Fill(dsDatos, "ENV_TRANSFERENCIABOLSASDET");

            return dsDatos;
        }

	    /// <summary>
	    /// Envia la transferencia para que sea recibida
	    /// </summary>
	    /// <param name="strPais_p"></param>
	    /// <param name="strRegional_p"></param>
	    /// <param name="strTransferencia_p"></param>
	    /// <param name="intTransportadora_p"></param>
	    /// <param name="intUser_p"></param>
	    public static void EnviarTransferencia(string strPais_p, string strRegional_p, string strTransferencia_p, int intTransportadora_p, int intUser_p)
	    {
	        // The carrier is loaded before any connection opens; only its VendorID is used, on
	        // each accounting entry.
	        TransporteTerrestre objTransportdora = new TransporteTerrestre(intTransportadora_p);

	        BDAcceso objBD = new BDAcceso();
	        SqlConnection connection = objBD.GetConnectionPVentas();
	        connection.Open();
	        // State change, entries and observations for all guides share this transaction, so a
	        // failure on any guide rolls back every guide and the state change.
	        SqlTransaction transaction = connection.BeginTransaction();
	        try
	        {
	            // The state moves to 1, "Enviada", first; the reads that follow run in the same
	            // transaction and therefore see it.
	            CambiarEstadoTransferencia(transaction, strRegional_p, strTransferencia_p, 1, "Enviada");
	            // The master row supplies CODPAI, CODREG, CONTRABOLREG and CODTRATER for every
	            // guide; row 0 of ENV_TRANSFERENCIABOLSAS is read, so a missing master row throws
	            // and rolls back.
	            DataSet dsDatos = TraerDatosTransferenciaBolsas(transaction, strRegional_p, strTransferencia_p);
                DataSet dsGuias = TraerGuiasTransferencia(transaction, strPais_p, strRegional_p, strTransferencia_p);
                // One pass per guide row: accounting entries are evaluated for the guide's office
                // and saved, then an observation is added to the guide. With no guide rows only
                // the state change is committed.
                foreach (DataRow dr in dsGuias.Tables[0].Rows)
                {
                    Oficina objOficinaGuia = new Oficina(dr["CODOFI"].ToString());
                    // The entry set is built for the guide's office with the fixed value 30 passed
                    // to AsientosDocumento.
                    AsientosDocumento objAsientos = new AsientosDocumento(objOficinaGuia, 30);
                    ParametrosOficina objParametrosGuia = new ParametrosOficina(objOficinaGuia, new Ruta(objOficinaGuia.Pais.Codigo, dr["CODPAIDES"].ToString()));
                    // di is passed empty; the values the evaluation receives here come from
                    // dcolEvaluar.
                    System.Collections.IDictionary di = new System.Collections.Hashtable();
                    System.Collections.IDictionary dcolEvaluar = new System.Collections.Hashtable();
                    // Keys identify the guide (office and CONGUI) and the transfer (country,
                    // regional, consecutive, carrier code); CODTRATER goes through
                    // Convert.ToString, so a DBNull value becomes an empty string.
                    dcolEvaluar.Add("CODOFI", objOficinaGuia.Codigo);
                    dcolEvaluar.Add("CONGUI", dr["CONGUI"].ToString());
                    dcolEvaluar.Add("CODPAI", dsDatos.Tables["ENV_TRANSFERENCIABOLSAS"].Rows[0]["CODPAI"]);
                    dcolEvaluar.Add("CODREG", dsDatos.Tables["ENV_TRANSFERENCIABOLSAS"].Rows[0]["CODREG"]);
                    dcolEvaluar.Add("CONTRABOLREG", dsDatos.Tables["ENV_TRANSFERENCIABOLSAS"].Rows[0]["CONTRABOLREG"]);
                    dcolEvaluar.Add("CODTRATER", Convert.ToString(dsDatos.Tables["ENV_TRANSFERENCIABOLSAS"].Rows[0]["CODTRATER"]));
                    // Evaluation runs on the open transaction and fills objAsientos.Asientos,
                    // which the loop below reads.
                    objAsientos.EvaluarAsientos(di, dcolEvaluar, transaction);
                    // Each evaluated entry is copied field by field into a guide entry, adding the
                    // carrier's VendorID, the guide consecutive and the document's
                    // DocumentoOrigen, and saved in the same transaction.
                    foreach (AsientoContable objAsientoContable in objAsientos.Asientos.Values)
                    {
                        AsientoContableGuia objAsientoContableGuia = new AsientoContableGuia();
                        objAsientoContableGuia.OficinaCuenta = objAsientoContable.OficinaCuenta;
                        objAsientoContableGuia.VendorID = objTransportdora.VendorID;
                        objAsientoContableGuia.ConsecutivoGuia = dr["CONGUI"].ToString();
                        objAsientoContableGuia.TipoCuenta = objAsientoContable.TipoCuenta;
                        objAsientoContableGuia.Cuenta = objAsientoContable.Cuenta;
                        objAsientoContableGuia.Descripcion = objAsientoContable.Descripcion;
                        objAsientoContableGuia.DocumentoOrigen = objAsientos.DocumentoOrigen;
                        objAsientoContableGuia.NaturalezaAsiento = objAsientoContable.NaturalezaAsiento;
                        objAsientoContableGuia.TipoDistribucion = objAsientoContable.TipoDistribucion;
                        objAsientoContableGuia.Valor = objAsientoContable.Valor;
                        objAsientoContableGuia.AdicionarAsciento(transaction);
                    }
                    // One observation per guide records the transfer consecutive, e.g. "Se
                    // transfiere en bolsa con CONTRABOLREG: 15." for consecutive 15, registered
                    // under the intUser_p argument.
                    ObservacionGuia objObservacionGuia = new ObservacionGuia();
                    objObservacionGuia.Oficina = objOficinaGuia.Codigo;
                    objObservacionGuia.ConsecutivoGuia = dr["CONGUI"].ToString();
                    objObservacionGuia.UsuarioRegistro = intUser_p;
                    objObservacionGuia.Observacion = string.Format("Se transfiere en bolsa con CONTRABOLREG: {0}.", dsDatos.Tables["ENV_TRANSFERENCIABOLSAS"].Rows[0]["CONTRABOLREG"]);
                    // The cast requires CODPAI to be text; a DBNull there throws
                    // InvalidCastException and the whole send is rolled back.
                    objObservacionGuia.Pais = (string)dsDatos.Tables["ENV_TRANSFERENCIABOLSAS"].Rows[0]["CODPAI"];
                    objObservacionGuia.AdicionarObservacion(transaction);
                }
	            transaction.Commit();
	            connection.Close();
	        }
	        catch (Exception ex)
	        {
	            // Rollback undoes the state change and every entry and observation written for
	            // earlier guides.
	            transaction.Rollback();
	            connection.Close();
	            throw ex;
	        }

	    }

        /// <summary>
        /// Trae el email de la transferencia de bolsas
        /// </summary>
        /// <param name="strPais_p"></param>
        /// <param name="strRegional_p"></param>
        /// <param name="strConsecutivo_p"></param>
        /// <returns></returns>
        public static DataTable TraerTransferenciaBolsasEmail(string strPais_p, string strRegional_p, string strConsecutivo_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection connection = objBD.GetConnectionPVentas();

            SqlCommand cmdCommand = new SqlCommand("ENV_GETTRANSFERENCIABOLSASEMAIL", connection);
            cmdCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter paramPCODPAI = new SqlParameter("@PCODPAI", SqlDbType.VarChar, 3);
            paramPCODPAI.Value = strPais_p;
            cmdCommand.Parameters.Add(paramPCODPAI);
            SqlParameter paramPCODREG = new SqlParameter("@PCODREG", SqlDbType.VarChar, 5);
            paramPCODREG.Value = strRegional_p;
            cmdCommand.Parameters.Add(paramPCODREG);
            // The consecutive parameter here is VarChar 10, the same size Adicionar uses, and the
            // names carry a P prefix unlike the other procedures in this class.
            SqlParameter paramPCONTRABOLREG = new SqlParameter("@PCONTRABOLREG", SqlDbType.VarChar, 10);
            paramPCONTRABOLREG.Value = strConsecutivo_p;
            cmdCommand.Parameters.Add(paramPCONTRABOLREG);

            SqlDataAdapter da = new SqlDataAdapter(cmdCommand);
            DataSet dsBolsas = new DataSet();
            da.Fill(dsBolsas, "ENV_GETTRANSFERENCIABOLSASEMAIL");
            // Only the one table is returned; EnviarMail reads its CORELEUSU column.
            return dsBolsas.Tables["ENV_GETTRANSFERENCIABOLSASEMAIL"];
        }

        /// <summary>
        /// Envía por mail las transferencias de bolsas
        /// </summary>
        /// <param name="strPais_p"></param>
        /// <param name="strRegional_p"></param>
        /// <param name="strConsecutivo_p"></param>
        /// <param name="pUrl"></param>
        public static void EnviarMail(string strPais_p, string strRegional_p, string strConsecutivo_p, Uri pUrl)
        {
            // Both reads run before the row check, so a transfer without a master row throws even
            // when there are no recipients.
            DataTable dtbInfoMail = TraerTransferenciaBolsasEmail(strPais_p, strRegional_p, strConsecutivo_p);
            DataRow drMaestro = TraerDatosTransferenciaBolsasMaestro(strRegional_p, strConsecutivo_p);
            // With no recipient rows nothing is built or sent.
            if (dtbInfoMail.Rows.Count > 0)
            {
                System.Web.Mail.MailMessage eMail1 = new System.Web.Mail.MailMessage();
                eMail1.Bcc = String.Empty;

                // Sender and subject come from the EmailTransferenciaBolsas_From and
                // EmailTransferenciaBolsas_Asunto configuration keys.
                eMail1.From = System.Configuration.ConfigurationSettings.AppSettings["EmailTransferenciaBolsas_From"];
                eMail1.Subject = System.Configuration.ConfigurationSettings.AppSettings["EmailTransferenciaBolsas_Asunto"];
                eMail1.BodyFormat = System.Web.Mail.MailFormat.Html;

                // The page URL is cut from the caller's URI at the first "modulos". Example: for
                // <base>/modulos/envios/page.aspx, regional R1 and consecutive 25, the result is
                // <base>/anonymous/TransferenciaBolsasEmail.aspx?codigos=R1-25. If "modulos" is
                // absent, IndexOf returns -1 and Remove throws ArgumentOutOfRangeException.
                int interseccion = pUrl.AbsoluteUri.IndexOf("modulos");

                string strURL = pUrl.AbsoluteUri.Remove(interseccion, pUrl.AbsoluteUri.Length - interseccion) + "anonymous/TransferenciaBolsasEmail.aspx";
                strURL += "?codigos=" + strRegional_p + "-" + strConsecutivo_p;
                System.Text.Encoding win = System.Text.Encoding.UTF8;

                // The HTML body is the rendered page downloaded over HTTP and decoded as UTF-8;
                // this download sits outside the try below, so its failures propagate to the
                // caller.
                eMail1.Body = win.GetString(new System.Net.WebClient().DownloadData(strURL));

                StringBuilder sbdEmail = new StringBuilder();
                // Addresses are joined with leading commas and the first character is then
                // removed. Example: A and B give ",A,B", then "A,B". The row count was checked
                // above, so there is always a comma for Remove(0,1) to drop.
                foreach (DataRow dr in dtbInfoMail.Rows)
                {
                    sbdEmail.Append("," + dr["CORELEUSU"]);
                }
                sbdEmail = sbdEmail.Remove(0,1);
                // Recipients go only in Bcc, so none of them sees the others' addresses.
                eMail1.Bcc = sbdEmail.ToString();
                // SmtpServer is a static setting, shared by everything in the process that sends
                // through SmtpMail.
                System.Web.Mail.SmtpMail.SmtpServer = System.Configuration.ConfigurationSettings.AppSettings["mailServer"];

                try
                {
                    // Any exception from Send is caught and discarded; the method returns normally
                    // either way.
                    System.Web.Mail.SmtpMail.Send(eMail1);
                    
                }
                catch (System.Exception)
                {
                }
            }

        }

        /// <summary>
        /// Cambia el estado de la transferencia de bolsas
        /// </summary>
        /// <param name="strRegional_p"></param>
        /// <param name="strTransferencia_p"></param>
        /// <param name="intEstado_p"></param>
        /// <param name="strNombreEstado_p"></param>
        public static void CambiarEstadoTransferencia(string strRegional_p, string strTransferencia_p, int intEstado_p, string strNombreEstado_p)
        {
            // Uses its own connection, opened just for this update and closed after it,
            // independent of any other transaction.
            try
            {
                BDAcceso objBD = new BDAcceso();
                SqlConnection connection = objBD.GetConnectionPVentas();

                // The procedure receives the state code and the state name together, so the stored
                // name is whatever the caller passes.
                SqlCommand cmdCommand = new SqlCommand("ENV_ACTUALIZARESTADOTRANSFERENCIABOLSAS", connection);
                cmdCommand.CommandType = CommandType.StoredProcedure;
                SqlParameter paramCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
                paramCODREG.Value = strRegional_p;
                cmdCommand.Parameters.Add(paramCODREG);
                SqlParameter paramCONTRABOLREG = new SqlParameter("@CONTRABOLREG", SqlDbType.VarChar, 50);
                paramCONTRABOLREG.Value = strTransferencia_p;
                cmdCommand.Parameters.Add(paramCONTRABOLREG);
                SqlParameter paramCODESTTRA = new SqlParameter("@CODESTTRA", SqlDbType.Int);
                paramCODESTTRA.Value = intEstado_p;
                cmdCommand.Parameters.Add(paramCODESTTRA);
                SqlParameter paramNOMESTTRA = new SqlParameter("@NOMESTTRA", SqlDbType.VarChar, 50);
                paramNOMESTTRA.Value = strNombreEstado_p;
                cmdCommand.Parameters.Add(paramNOMESTTRA);

                connection.Open();
                cmdCommand.ExecuteNonQuery();
                connection.Close();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Cambia el estado de la transferencia de bolsas, con transacción
        /// </summary>
        /// <param name="objTransaccion_p"></param>
        /// <param name="strRegional_p"></param>
        /// <param name="strTransferencia_p"></param>
        /// <param name="intEstado_p"></param>
        /// <param name="strNombreEstado_p"></param>
        public static void CambiarEstadoTransferencia(SqlTransaction objTransaccion_p, string strRegional_p, string strTransferencia_p, int intEstado_p, string strNombreEstado_p)
        {
            try
            {
                // Runs on the caller's transaction and neither opens nor closes the connection;
                // EnviarTransferencia, RecibirTransferencia and AnularTransferencia use this
                // overload.
                SqlCommand cmdCommand = new SqlCommand("ENV_ACTUALIZARESTADOTRANSFERENCIABOLSAS", objTransaccion_p.Connection);
                cmdCommand.Transaction = objTransaccion_p;
                cmdCommand.CommandType = CommandType.StoredProcedure;
                SqlParameter paramCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
                paramCODREG.Value = strRegional_p;
                cmdCommand.Parameters.Add(paramCODREG);
                SqlParameter paramCONTRABOLREG = new SqlParameter("@CONTRABOLREG", SqlDbType.VarChar, 50);
                paramCONTRABOLREG.Value = strTransferencia_p;
                cmdCommand.Parameters.Add(paramCONTRABOLREG);
                SqlParameter paramCODESTTRA = new SqlParameter("@CODESTTRA", SqlDbType.Int);
                paramCODESTTRA.Value = intEstado_p;
                cmdCommand.Parameters.Add(paramCODESTTRA);
                SqlParameter paramNOMESTTRA = new SqlParameter("@NOMESTTRA", SqlDbType.VarChar, 50);
                paramNOMESTTRA.Value = strNombreEstado_p;
                cmdCommand.Parameters.Add(paramNOMESTTRA);
                
                // The update commits or rolls back with the caller's transaction.
                cmdCommand.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Recibe la transferencia de bolsas
        /// </summary>
        /// <param name="strRegional_p"></param>
        /// <param name="strTransferencia_p"></param>
        /// <param name="datBolsas_p">Las bolsas a recibir vienen con el campo INDRECBOL</param>
        /// <param name="strRegionalDestino_p"></param>
        public static void RecibirTransferencia(string strRegional_p, string strTransferencia_p, DataTable datBolsas_p, string strRegionalDestino_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection connection = objBD.GetConnectionPVentas();
            connection.Open();
            SqlTransaction transaction = connection.BeginTransaction();

            try
            {
                // Counts the bags marked received, to decide whether the whole transfer can be
                // closed.
                int intRecibidas = 0;
                foreach (DataRow drBolsa in datBolsas_p.Rows)
                {
                    // INDRECBOL is turned into text and parsed as a boolean, so values such as
                    // True or "true" pass; text that does not parse throws and rolls back every
                    // bag handled so far.
                    if (Convert.ToBoolean(Convert.ToString(drBolsa["INDRECBOL"])))
                    {
                        // Each marked bag is first moved to the destination regional and then set
                        // to state 2, "Recibida"; unmarked bags are left untouched.
                        Bolsa.TransmitirBolsaRegional(transaction, drBolsa["CODOFI"].ToString(), drBolsa["CODBOL"].ToString(), strRegionalDestino_p);
                        Bolsa.CambiarEstadoBolsa(transaction, drBolsa["CODOFI"].ToString(), drBolsa["CODBOL"].ToString(), 2, "Recibida");
                        intRecibidas++;
                    }
                }
                // The transfer moves to state 3 only when every row was marked. Example: 5 rows
                // with 3 marked leave the transfer state unchanged, while those 3 bags are still
                // moved and committed; an empty table gives 0 == 0 and marks the transfer
                // received.
                if (intRecibidas == datBolsas_p.Rows.Count)
                {
                    CambiarEstadoTransferencia(transaction, strRegional_p, strTransferencia_p, 3, "Recibida");
                }

                // Commit covers the bag moves, the bag states and, if reached, the transfer state
                // together.
                transaction.Commit();
                connection.Close();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Recupera las guias maestras de acuerdo a los parametros de búsqueda
        /// </summary>
        /// <param name="strPais_p"></param>
        /// <param name="strRegional_p"></param>
        /// <param name="FechaTransporte_p"></param>
        /// <param name="strNumDoc_p"></param>
        /// <param name="strOrden_p"></param>
        /// <returns></returns>
        public static DataSet RecuperarBolsasBusqueda(string strPais_p, string strRegional_p, DateTime FechaTransporte_p, string strNumDoc_p, string strOrden_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection connection = objBD.GetConnectionPVentas();

            SqlCommand cmdCommand = new SqlCommand("ENV_GETGUIASMAESTRASBUS", connection);
            cmdCommand.CommandType = CommandType.StoredProcedure;
            // The country goes to @CODPAIDES and the regional to @CODREG, not @CODREGDES.
            SqlParameter paramCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            paramCODPAIDES.Value = strPais_p;
            cmdCommand.Parameters.Add(paramCODPAIDES);
            SqlParameter paramCODREGDES = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            paramCODREGDES.Value = strRegional_p;
            cmdCommand.Parameters.Add(paramCODREGDES);
            // DateTime.MinValue means no travel-date filter, and @FECVIATER is then not sent at
            // all.
            if (FechaTransporte_p != DateTime.MinValue)
            {
                SqlParameter paramFECVIATER = new SqlParameter("@FECVIATER", SqlDbType.DateTime);
                paramFECVIATER.Value = FechaTransporte_p;
                cmdCommand.Parameters.Add(paramFECVIATER);            
            }
            
            SqlParameter paramNUMDOC = new SqlParameter("@CONTRABOLREG", SqlDbType.VarChar, 50);
            paramNUMDOC.Value = strNumDoc_p;
            cmdCommand.Parameters.Add(paramNUMDOC);

            // The ordering text is passed to the procedure as given, up to 200 characters.
            SqlParameter paramORDEN = new SqlParameter("@ORDEN", SqlDbType.VarChar,200);
            paramORDEN.Value = strOrden_p;
            cmdCommand.Parameters.Add(paramORDEN);

            SqlDataAdapter da = new SqlDataAdapter(cmdCommand);
            DataSet dsBolsas = new DataSet();
            // Results are in a table named ENV_GUIASMAESTRASBUS.
            da.Fill(dsBolsas, "ENV_GUIASMAESTRASBUS");
            return dsBolsas;
        }


        /// <summary>
        /// Trae las transferencias de acuerdo al estado de las guias, para el destino
        /// </summary>
        /// <param name="strPais_p"></param>
        /// <param name="strRegional_p"></param>
        /// <param name="intEstadoGuia_p"></param>
        /// <param name="strPaisDestino_p"></param>
        /// <returns></returns>
        public static DataSet TraerTransferenciaDestinoEstado(string strPais_p, string strRegional_p, int intEstadoGuia_p, string strPaisDestino_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection connection = objBD.GetConnectionPVentas();

            SqlCommand cmdCommand = new SqlCommand("ENV_GETTRANSFERENCIABOLSASDESTINO", connection);
            cmdCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter paramCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            paramCODPAI.Value = strPais_p;
            cmdCommand.Parameters.Add(paramCODPAI);
            SqlParameter paramCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            paramCODPAIDES.Value = strPaisDestino_p;
            cmdCommand.Parameters.Add(paramCODPAIDES);

            // The regional argument is sent as the destination regional @CODREGDES, while origin
            // and destination countries are separate arguments.
            SqlParameter paramCODREGDES = new SqlParameter("@CODREGDES", SqlDbType.VarChar, 5);
            paramCODREGDES.Value = strRegional_p;
            cmdCommand.Parameters.Add(paramCODREGDES);

            // The value received as guide state is sent as the transfer state @CODESTTRA.
            SqlParameter paramCODESTTRA = new SqlParameter("@CODESTTRA", SqlDbType.Int);
            paramCODESTTRA.Value = intEstadoGuia_p;
            cmdCommand.Parameters.Add(paramCODESTTRA);
            
            SqlDataAdapter da = new SqlDataAdapter(cmdCommand);
            DataSet dsDatos = new DataSet();
            da.Fill(dsDatos, "ENV_TRANSFERENCIABOLSAS");
            return dsDatos;
        }


        /// <summary>
        /// Trae las bolsas en el estado especificado de la transferencia
        /// </summary>
        /// <param name="strRegional_p"></param>
        /// <param name="strTransferencia_p"></param>
        /// <param name="intEstadoBolsa_p"></param>
        /// <returns></returns>
        public static DataSet TraerBolsasEstado(string strRegional_p, string strTransferencia_p, int intEstadoBolsa_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection connection = objBD.GetConnectionPVentas();

            // Selects the bags of one transfer by bag state code, such as 2 for bags set received
            // by RecibirTransferencia.
            SqlCommand cmdCommand = new SqlCommand("ENV_GETBOLSASTRANSFERENCIA", connection);
            cmdCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter paramCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            paramCODREG.Value = strRegional_p;
            cmdCommand.Parameters.Add(paramCODREG);
            SqlParameter paramCONTRABOLREG = new SqlParameter("@CONTRABOLREG", SqlDbType.VarChar, 50);
            paramCONTRABOLREG.Value = strTransferencia_p;
            cmdCommand.Parameters.Add(paramCONTRABOLREG);
            SqlParameter paramCODESTBOL = new SqlParameter("@CODESTBOL", SqlDbType.Int);
            paramCODESTBOL.Value = intEstadoBolsa_p;
            cmdCommand.Parameters.Add(paramCODESTBOL);

            SqlDataAdapter da = new SqlDataAdapter(cmdCommand);
            DataSet dsDatos = new DataSet();
            // The result table is named ENV_DESPACHODET, so callers must use that name, not the
            // transfer table names.
            da.Fill(dsDatos, "ENV_DESPACHODET");
            return dsDatos;
        }



        /// <summary>
        /// TraerTransferenciaBolsasEstado: Trae las transferencias de bolsas de acuerdo al estado especificado
        /// </summary>
        /// <param name="strPais_p"></param>
        /// <param name="strRegional_p"></param>
        /// <param name="intEstado_p"></param>
        /// <returns>Transferencias de bolsas</returns>
        public static DataSet TraerTransferenciaBolsasEstado(string strPais_p, string strRegional_p, int intEstado_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection connection = objBD.GetConnectionPVentas();

            // Lists the transfers of one country and origin regional in one transfer state, such
            // as 1 for sent or 2 for cancelled.
            SqlCommand cmdCommand = new SqlCommand("ENV_GETTRANSFERENCIABOLSASESTADO", connection);
            cmdCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter paramCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            paramCODPAI.Value = strPais_p;
            cmdCommand.Parameters.Add(paramCODPAI);
            SqlParameter paramCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            paramCODREG.Value = strRegional_p;
            cmdCommand.Parameters.Add(paramCODREG);

            SqlParameter paramCODESTTRA = new SqlParameter("@CODESTTRA", SqlDbType.Int);
            paramCODESTTRA.Value = intEstado_p;
            cmdCommand.Parameters.Add(paramCODESTTRA);

            SqlDataAdapter da = new SqlDataAdapter(cmdCommand);
            DataSet dsDatos = new DataSet();
            da.Fill(dsDatos, "ENV_TRANSFERENCIABOLSAS");
            return dsDatos;
        }

        /// <summary>
        /// Anula la transferencia de bolsas
        /// </summary>
        /// <param name="strPais_p"></param>
        /// <param name="strRegional_p"></param>
        /// <param name="strTransferencia_p"></param>
        public static void AnularTransferencia(string strPais_p, string strRegional_p, string strTransferencia_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection connection = objBD.GetConnectionPVentas();
            connection.Open();
            SqlTransaction transaction = connection.BeginTransaction();
            try
            {
                // The transfer moves to state 2, "Anulada", first; the detail bags are then read
                // in the same transaction and each set to bag state 2, "Recibida".
                CambiarEstadoTransferencia(transaction, strRegional_p, strTransferencia_p, 2, "Anulada");
                // Only the detail procedure is run here, on the transaction's connection.
                SqlCommand cmdCommand = new SqlCommand("ENV_GETTRANSFERENCIABOLSASDET", transaction.Connection);
                cmdCommand.CommandType = CommandType.StoredProcedure;
                SqlParameter paramCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
                paramCODREG.Value = strRegional_p;
                cmdCommand.Parameters.Add(paramCODREG);
                SqlParameter paramCONTRABOLREG = new SqlParameter("@CONTRABOLREG", SqlDbType.VarChar, 50);
                paramCONTRABOLREG.Value = strTransferencia_p;
                cmdCommand.Parameters.Add(paramCONTRABOLREG);
                
                // The transaction must be set before Fill: while the connection has an open
                // transaction, SqlClient rejects a command that is not enlisted in it.
                cmdCommand.Transaction = transaction;

                SqlDataAdapter da = new SqlDataAdapter(cmdCommand);
                DataSet dsBolsasTransferencia = new DataSet();
                da.Fill(dsBolsasTransferencia, "ENV_TRANSFERENCIABOLSASDET");
                // One bag state change per detail row; with no detail rows only the transfer state
                // changes.
                foreach (DataRow dr in dsBolsasTransferencia.Tables["ENV_TRANSFERENCIABOLSASDET"].Rows)
                {
                    Bolsa.CambiarEstadoBolsa(transaction, dr["CODOFI"].ToString(), dr["CODBOL"].ToString(), 2, "Recibida");
                }
                transaction.Commit();
                connection.Close();
            }
            catch (Exception ex)
            {
                // Rollback undoes the transfer state change together with any bag states already
                // changed.
                transaction.Rollback();
                connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Trae las transferencias de acuerdo a los parametros de búsqueda
        /// </summary>
        /// <param name="strPais_p"></param>
        /// <param name="strRegional_p"></param>
        /// <param name="strOficina_p"></param>
        /// <param name="fechaIni_p"></param>
        /// <param name="fechaFin_p"></param>
        /// <param name="strConTraBol_p"></param>
        /// <param name="strBolsa_p"></param>
        /// <param name="strGuia_p"></param>
        /// <returns></returns>
        public static DataSet TraerTransferenciaBolsaBusqueda(string strPais_p , string strRegional_p, string strOficina_p, DateTime fechaIni_p, DateTime fechaFin_p, string strConTraBol_p, string strBolsa_p, string strGuia_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection connection = objBD.GetConnectionPVentas();

            SqlCommand cmdCommand = new SqlCommand("ENV_GETTRANSFERENCIABOLSASBUS", connection);
            cmdCommand.CommandType = CommandType.StoredProcedure;

            // Each filter is added only when its argument is not String.Empty (for dates, not
            // DateTime.MinValue); an omitted filter's parameter is simply not sent, so passing ""
            // removes that filter.
            if (strPais_p != String.Empty)
            {
                // The country argument is sent as the destination country @PCODPAIDES.
                SqlParameter paramPCODPAI = new SqlParameter("@PCODPAIDES", SqlDbType.VarChar, 3);
                paramPCODPAI.Value = strPais_p;
                cmdCommand.Parameters.Add(paramPCODPAI);
            }
            if (strRegional_p != String.Empty)
            {
                SqlParameter paramPCODREG = new SqlParameter("@PCODREG", SqlDbType.VarChar, 5);
                paramPCODREG.Value = strRegional_p;
                cmdCommand.Parameters.Add(paramPCODREG);
            }
            if (strOficina_p != String.Empty)
            {
                SqlParameter paramPCODOFI = new SqlParameter("@PCODOFI", SqlDbType.VarChar, 6);
                paramPCODOFI.Value = strOficina_p;
                cmdCommand.Parameters.Add(paramPCODOFI);
            }
            // Start and end dates are checked separately, so either can be given alone to bound
            // the range on one side.
            if (fechaIni_p != DateTime.MinValue)
            {
                SqlParameter paramPFECREGDESINI = new SqlParameter("@PFECREGDESINI", SqlDbType.DateTime);
                paramPFECREGDESINI.Value = fechaIni_p;
                cmdCommand.Parameters.Add(paramPFECREGDESINI);
            }
            if (fechaFin_p != DateTime.MinValue)
            {
                SqlParameter paramPFECREGDESFIN = new SqlParameter("@PFECREGDESFIN", SqlDbType.DateTime);
                paramPFECREGDESFIN.Value = fechaFin_p;
                cmdCommand.Parameters.Add(paramPFECREGDESFIN);
            }
            if (strConTraBol_p != String.Empty)
            {
                SqlParameter paramCONTRABOLREG = new SqlParameter("@PCONTRABOLREG", SqlDbType.VarChar, 50);
                paramCONTRABOLREG.Value = strConTraBol_p;
                cmdCommand.Parameters.Add(paramCONTRABOLREG);
            }
            if (strBolsa_p != String.Empty)
            {
                SqlParameter paramCODBOL = new SqlParameter("@PCODBOL", SqlDbType.VarChar, 50);
                paramCODBOL.Value = strBolsa_p;
                cmdCommand.Parameters.Add(paramCODBOL);
            }
            if (strGuia_p != String.Empty)
            {
                SqlParameter paramCONGUI = new SqlParameter("@PCONGUI", SqlDbType.VarChar, 50);
                paramCONGUI.Value = strGuia_p;
                cmdCommand.Parameters.Add(paramCONGUI);
            }
            SqlDataAdapter da = new SqlDataAdapter(cmdCommand);
            DataSet dsBolsas = new DataSet();
            // Results are in a table named ENV_GETTRANSFERENCIABOLSASBUS.
            da.Fill(dsBolsas, "ENV_GETTRANSFERENCIABOLSASBUS");
            return dsBolsas;
        }

		#endregion
	}
	#endregion
}
