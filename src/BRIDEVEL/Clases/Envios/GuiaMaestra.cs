/*
 * Holds one master guide with its bag table and groups the database work that moves master guides,
 * their bags and the guides inside them through their states. An instance is filled through its
 * properties and Bolsas; then Adicionar writes the header and the bag detail in one transaction
 * and leaves Consecutivo and FechaRegistro set. The static methods take codes instead of an
 * instance. Some change states inside a transaction, EnviarGuiaMaestra also posts accounting
 * entries, others return query results, and two write export text files. Database methods without
 * a SqlTransaction argument get a fresh connection from BDAcceso, while the overloads that take
 * one run on the caller's connection and so see its uncommitted changes.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.IO;
using BRIDEVEL.Clases.Administracion;
using BRIDEVEL.Clases.Envios.Estados;
using BRIDEVEL.Utilidades;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Envios
{
	public class GuiaMaestra
	{
		/// <summary>
		/// Bag list read by Adicionar. The constructor replaces the table built here with one named
		/// BOLSASGUIAMAESTRA that has typed CODOFI, CODBOL, PESSIS and INDRECBOL columns. A table
		/// handed in through Bolsas must carry at least CODOFI, CODBOL and PESSIS, because those
		/// are the columns Adicionar reads for each row.
		/// </summary>
		private DataTable  datBolsas_l					= new DataTable("BOLSAS");
		private Regional	objRegional_l				= null;
		private Ciudad		objCiudad_l					= null;
		/// <summary>
		/// Dispatch consecutive of the regional. It has no setter and is assigned only inside
		/// Adicionar, from the value GenerarConsecutivoGuia returns, so it stays null until a save
		/// has been attempted.
		/// </summary>
		private string		strConsecutivoDespacho_l;
		private string		strCodigoGuiaMaestra_l;
		private string		strAeropuertoOrigen_l;
		private Ciudad		objCiudadDestino_l			= null;
		private string		strRegionalDestino_l;
		private string		strDireccionDestino_l;
		private TransporteAereo	objEmpresaTransportadora_l = null;
		/// <summary>
		/// Flight date, sent as a SQL DateTime in Adicionar. The default DateTime.MinValue lies
		/// before the first date that SQL Server's datetime type accepts (the year 1753), so it has
		/// to be set to a real date before saving.
		/// </summary>
		private DateTime	fecFechaVuelo_l				= DateTime.MinValue;
		private string		strAeropuertoDestino_l;
		private string		strNumeroVuelo_l;
		private int			intNumeroBolsas_l			= 0;
		private double		dblPesoSistema_l			= 0;
		private double		dblPesoKilo_l				= 0;
		private string		strObservaciones_l;
		private string		strUnidadMedida_l;
		/// <summary>
		/// Registration time. It is read-only from outside and is filled by Adicionar, just before
		/// the insert, from General.TraerHora called with the origin country code.
		/// </summary>
		private DateTime	fecFechaRegistro_l			= DateTime.MinValue;
		private int			intEstado_l					= 0;

		public Regional RegionalOrigen
		{
			get
			{
				return this.objRegional_l;
			}
			set
			{
				this.objRegional_l = value;
			}
		}
		/// <summary>
		/// Names the unit that PesoSistema is expressed in. Adicionar hands it to
		/// UnidadPesoAlterno.ConvertiraKilos to produce the kilogram weight.
		/// </summary>
		public string UnidadMedida
		{
			get
			{
				return this.strUnidadMedida_l;
			}
			set
			{
				this.strUnidadMedida_l = value;
			}
		}
		public Ciudad CiudadOrigen
		{
			get
			{
				return this.objCiudad_l;
			}
			set
			{
				this.objCiudad_l = value;
			}
		}
		public string Consecutivo
		{
			get
			{
				return this.strConsecutivoDespacho_l;
			}
		}
		public string CodigoGuiaMaestra
		{
			get
			{
				return this.strCodigoGuiaMaestra_l;
			}
			set
			{
				this.strCodigoGuiaMaestra_l = value;
			}
		}
		public Ciudad CiudadDestino
		{
			get
			{
				return this.objCiudadDestino_l;
			}
			set
			{
				this.objCiudadDestino_l = value;
			}
		}
		public string RegionalDestino
		{
			get
			{
				return this.strRegionalDestino_l;
			}
			set
			{
				this.strRegionalDestino_l = value;
			}
		}
		public string DireccionDestino
		{
			get
			{
				return this.strDireccionDestino_l;
			}
			set
			{
				this.strDireccionDestino_l = value;
			}
		}
		public TransporteAereo EmpresaTransportadora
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
		public System.DateTime FechaVuelo
		{
			get
			{
				return this.fecFechaVuelo_l;
			}
			set
			{
				this.fecFechaVuelo_l = value;
			}
		}
		public string AeropuertoOrigen
		{
			get
			{
				return this.strAeropuertoOrigen_l;
			}
			set
			{
				this.strAeropuertoOrigen_l = value;
			}
		}
		public string AeropuertoDestino
		{
			get
			{
				return this.strAeropuertoDestino_l;
			}
			set
			{
				this.strAeropuertoDestino_l = value;
			}
		}
		public string NumeroVuelo
		{
			get
			{
				return this.strNumeroVuelo_l;
			}
			set
			{
				this.strNumeroVuelo_l = value;
			}
		}
		public int NumeroBolsas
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
		public double PesoSistema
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
		public double PesoKilo
		{
			get
			{
				return this.dblPesoKilo_l;
			}
			set
			{
				this.dblPesoKilo_l = value;
			}
		}
		public string Observaciones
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
		public System.DateTime FechaRegistro
		{
			get
			{
				return this.fecFechaRegistro_l;
			}
		}
		public int Estado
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
   
		/// <summary>
		/// Replaces the field's default bag table with an empty one carrying the four expected
		/// columns. PESSIS is typed to hold doubles and INDRECBOL to hold booleans. Rows are
		/// expected to be added, one per bag, before Adicionar runs.
		/// </summary>
		public GuiaMaestra()
		{
			System.Data.DataTable datBolsas= new System.Data.DataTable("BOLSASGUIAMAESTRA");
			datBolsas.Columns.Add( "CODOFI",typeof(System.String));
			datBolsas.Columns.Add( "CODBOL",typeof(System.String));
			datBolsas.Columns.Add( "PESSIS",typeof(System.Double));
			datBolsas.Columns.Add( "INDRECBOL",typeof(System.Boolean));
			this.datBolsas_l = datBolsas;
		}

		/// <summary>
		/// Saves the master guide. The header goes through ENV_INSERTARGUIAMAESTRA; then each bag
		/// row gets one ENV_INSERTARGUIAMAESTRADET insert and one Bolsa.IncluirBolsaGuiaMaestra
		/// call. All of this shares one transaction, so a failure on any bag also rolls back the
		/// header. RegionalOrigen (including its Pais), CiudadOrigen, CiudadDestino and
		/// EmpresaTransportadora are dereferenced while the parameters are built, so a null among
		/// them throws before the connection opens.
		/// </summary>
		public void Adicionar()
		{
			SqlConnection  objConexion		= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd			= new SqlCommand("ENV_INSERTARGUIAMAESTRA", objConexion);
			objSqlCmd.CommandType			= CommandType.StoredProcedure;
			// The 120-second timeout applies to every execution of this command object. That
			// covers the header insert and each detail insert, because the same command is reused
			// for the bags.
			objSqlCmd.CommandTimeout		= 120;
			


			SqlParameter objCODPAI		= new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
			objCODPAI.Value				= this.objRegional_l.Pais.Codigo;
			objSqlCmd.Parameters.Add(objCODPAI);
			
			SqlParameter objCODREG		= new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
			objCODREG.Value				= this.objRegional_l.Codigo;
			objSqlCmd.Parameters.Add(objCODREG);

			SqlParameter objCODGUIMAE	= new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
			objCODGUIMAE.Value			= this.strCodigoGuiaMaestra_l;
			objSqlCmd.Parameters.Add(objCODGUIMAE);

			SqlParameter objCODCIUORI	= new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
			objCODCIUORI.Value			= this.objCiudad_l.Codigo;
			objSqlCmd.Parameters.Add(objCODCIUORI);

			SqlParameter objNOMCIUORI	= new SqlParameter("@NOMCIUORI", SqlDbType.VarChar, 70);
			objNOMCIUORI.Value			= this.objCiudad_l.Nombre;
			objSqlCmd.Parameters.Add(objNOMCIUORI);

			SqlParameter objAERORI		= new SqlParameter("@AERORI", SqlDbType.VarChar, 100);
			objAERORI.Value				= this.strAeropuertoOrigen_l;
			objSqlCmd.Parameters.Add(objAERORI);

			SqlParameter objCODPAIDES	= new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
			objCODPAIDES.Value			= this.objCiudadDestino_l.Pais;
			objSqlCmd.Parameters.Add(objCODPAIDES);

			SqlParameter objCODREGDES	= new SqlParameter("@CODREGDES", SqlDbType.VarChar, 5);
			objCODREGDES.Value			= this.strRegionalDestino_l;
			objSqlCmd.Parameters.Add(objCODREGDES);

			SqlParameter objCODCIUDES	= new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
			objCODCIUDES.Value			= this.objCiudadDestino_l.Codigo;
			objSqlCmd.Parameters.Add(objCODCIUDES);

			SqlParameter objNOMCIUDES	= new SqlParameter("@NOMCIUDES", SqlDbType.VarChar, 70);
			objNOMCIUDES.Value			= this.objCiudadDestino_l.Nombre;
			objSqlCmd.Parameters.Add(objNOMCIUDES);

			SqlParameter objDIRDES	= new SqlParameter("@DIRDES", SqlDbType.VarChar, 100);
			objDIRDES.Value			= this.strDireccionDestino_l;
			objSqlCmd.Parameters.Add(objDIRDES);

			SqlParameter objNOMCAR		= new SqlParameter("@NOMCAR", SqlDbType.VarChar, 50);
			objNOMCAR.Value				= this.objEmpresaTransportadora_l.Nombre;
			objSqlCmd.Parameters.Add(objNOMCAR);
			
			SqlParameter objCODTRAAER	= new SqlParameter("@CODTRAAER", SqlDbType.Int);
			objCODTRAAER.Value			= this.objEmpresaTransportadora_l.Codigo;
			objSqlCmd.Parameters.Add(objCODTRAAER);

			SqlParameter objFECVUE		= new SqlParameter("@FECVUE", SqlDbType.DateTime);
			objFECVUE.Value				= this.fecFechaVuelo_l;
			objSqlCmd.Parameters.Add(objFECVUE);

			SqlParameter objAERDES		= new SqlParameter("@AERDES", SqlDbType.VarChar, 100);
			objAERDES.Value				= this.strAeropuertoDestino_l;
			objSqlCmd.Parameters.Add(objAERDES);

			SqlParameter objNUMVUE		= new SqlParameter("@NUMVUE", SqlDbType.VarChar, 50);
			objNUMVUE.Value				= this.strNumeroVuelo_l;
			objSqlCmd.Parameters.Add(objNUMVUE);

			SqlParameter objNUMBOL		= new SqlParameter("@NUMBOL", SqlDbType.Int);
			objNUMBOL.Value				= this.intNumeroBolsas_l;
			objSqlCmd.Parameters.Add(objNUMBOL);

			SqlParameter objPESSIS		= new SqlParameter("@PESSIS", SqlDbType.Float);
			objPESSIS.Value				= this.dblPesoSistema_l;
			objSqlCmd.Parameters.Add(objPESSIS);

			SqlParameter objPESKIL		= new SqlParameter("@PESKIL", SqlDbType.Float);
			// @PESKIL is computed here from PesoSistema and UnidadMedida through
			// UnidadPesoAlterno.ConvertiraKilos, not read from the PesoKilo property.
			objPESKIL.Value				= UnidadPesoAlterno.ConvertiraKilos(this.dblPesoSistema_l, UnidadMedida);
			objSqlCmd.Parameters.Add(objPESKIL);

			SqlParameter objOBSGUIMAE	= new SqlParameter("@OBSGUIMAE", SqlDbType.VarChar, 1000);
			objOBSGUIMAE.IsNullable		= true;
			// An empty or null text is stored as DBNull rather than as an empty string. Any other
			// text, including text made only of spaces, is sent unchanged.
			if (strObservaciones_l != "" && strObservaciones_l != null)
			{
				objOBSGUIMAE.Value			= this.strObservaciones_l;
			}
			else
			{
				objOBSGUIMAE.Value			= System.DBNull.Value;
			}
			objSqlCmd.Parameters.Add(objOBSGUIMAE);

			SqlParameter objFECREGGUIMAE = new SqlParameter("@FECREGGUIMAE", SqlDbType.DateTime);
			// The registration time is stored on the object before the save, so FechaRegistro
			// afterwards matches the value that was sent. The time is obtained for the origin
			// regional's country code.
			this.fecFechaRegistro_l		 = BRIDEVEL.Utilidades.General.TraerHora(this.objRegional_l.Pais.Codigo);
			objFECREGGUIMAE.Value		 = this.fecFechaRegistro_l;
			objSqlCmd.Parameters.Add(objFECREGGUIMAE);

			SqlParameter objCODESTGUIMAE = new SqlParameter("@CODESTGUIMAE", SqlDbType.Int);
			// A new master guide is inserted with state code 0 and the name Registrada, whatever
			// Estado holds. The later state changes in this class use the pairs 1 Enviada, 2
			// Anulada and 3 Recibida en Destino.
			objCODESTGUIMAE.Value		 = 0;
			objSqlCmd.Parameters.Add(objCODESTGUIMAE);

			SqlParameter objNOMESTGUIMAE = new SqlParameter("@NOMESTGUIMAE", SqlDbType.VarChar, 50);
			objNOMESTGUIMAE.Value		 = "Registrada";
			objSqlCmd.Parameters.Add(objNOMESTGUIMAE);

			// The connection opens only after every header parameter exists. A failure while
			// building them therefore leaves no open connection or transaction behind.
			objConexion.Open();
			SqlTransaction objTransaccion = objConexion.BeginTransaction();
			objSqlCmd.Transaction = objTransaccion;
      
			try
			{
				
				// The consecutive is generated while the transaction is open, and
				// GenerarConsecutivoGuia receives that transaction. The value is copied to
				// Consecutivo before the insert runs, so the object keeps it even if the
				// transaction is later rolled back.
				SqlParameter objCONDESREG = new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
				objCONDESREG.Value = objRegional_l.GenerarConsecutivoGuia(objTransaccion);
				this.strConsecutivoDespacho_l = objCONDESREG.Value.ToString();
				objSqlCmd.Parameters.Add(objCONDESREG);

				objSqlCmd.ExecuteNonQuery();

				// The same command and transaction are reused for the detail rows. Clearing
				// detaches the header parameters; the four shared ones are then re-added. @CODPAI,
				// @CODREG and @CONDESREG keep their header values, while @PESSIS is overwritten
				// for each bag.
				objSqlCmd.CommandText		= "ENV_INSERTARGUIAMAESTRADET";
				objSqlCmd.CommandType		= CommandType.StoredProcedure;
				
				objSqlCmd.Parameters.Clear();
				objSqlCmd.Parameters.Add(objCODPAI);
				objSqlCmd.Parameters.Add(objCODREG);
				objSqlCmd.Parameters.Add(objCONDESREG);
				objSqlCmd.Parameters.Add(objPESSIS);

				SqlParameter objCODOFI	= new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
				objSqlCmd.Parameters.Add(objCODOFI);
				SqlParameter objCODBOL	= new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
				objSqlCmd.Parameters.Add(objCODBOL);


				// Every row of Bolsas is inserted, whatever its INDRECBOL value. Example: rows
				// (office A, bag 1, 3.5) and (office A, bag 2, 1.2) give two detail inserts, with
				// @PESSIS set to 3.5 and then 1.2. They also give two IncluirBolsaGuiaMaestra
				// calls carrying the header's regional and consecutive. An empty table saves only
				// the header.
				foreach(DataRow objFila in this.datBolsas_l.Rows)
				{
					objCODOFI.Value	= objFila["CODOFI"];
					objCODBOL.Value	= objFila["CODBOL"];
					objPESSIS.Value	= objFila["PESSIS"];
					objSqlCmd.ExecuteNonQuery();

					//Actualizar la bolsa a estado despachada
					Bolsa.IncluirBolsaGuiaMaestra(objTransaccion
						, objCODOFI.Value.ToString()
						, objCODBOL.Value.ToString()
						, objCODREG.Value.ToString()
						, objCONDESREG.Value.ToString());
				}
				objTransaccion.Commit();
				objConexion.Close();
			}
			catch(Exception objError)
			{
				// Rollback undoes the header, the detail rows and the bag updates made on this
				// transaction. The connection is closed and the exception is then passed back to
				// the caller.
				objTransaccion.Rollback();
				objConexion.Close();
				throw objError;
			}
		}

		/// <summary>
		/// Metodo que permite traer los datos de Despacho a Regionales
		/// </summary>
		/// <param name="strRegional_p">Codigo de la regional</param>
		/// <param name="strConsecutivo_p">Consecutivo de la regional</param>
		/// <returns></returns>
		public static DataSet TraerDatosGuiaMaestra(string strRegional_p, string strConsecutivo_p)
		{
			// Returns one DataSet with two tables. ENV_GUIAMAESTRA holds the header from
			// ENV_GETGUIAMAESTRA, and ENV_GUIAMAESTRADET holds its bags from
			// ENV_GETGUIAMAESTRADET. The connection is never opened here, so the adapter opens and
			// closes it itself around each Fill.
			SqlConnection objConexion	= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd		= new SqlCommand("ENV_GETGUIAMAESTRA", objConexion);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODREG		= new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
			objCODREG.Value				= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);

			SqlParameter objCONDESREG	= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value			= strConsecutivo_p; 
			objSqlCmd.Parameters.Add(objCONDESREG);
			
			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "ENV_GUIAMAESTRA");

			// Clear detaches the two parameter objects, so they can be added back to the same
			// command for the detail procedure with their values unchanged.
			objSqlCmd.Parameters.Clear();
			objSqlCmd.CommandText		= "ENV_GETGUIAMAESTRADET";
			objSqlCmd.CommandType		= CommandType.StoredProcedure;
			objSqlCmd.Parameters.Add(objCODREG);
			objSqlCmd.Parameters.Add(objCONDESREG);
			objAdaptador.Fill(objDatos, "ENV_GUIAMAESTRADET");


			return objDatos;
		}

		/// <summary>
		/// ActualizarGuiaMaestra
		/// </summary>
		/// <param name="strPais_p"></param>
		/// <param name="strRegional_p"></param>
		/// <param name="strConsecutivo_p"></param>
		/// <param name="strCodigoGuiaMaestra_p"></param>
		/// <param name="datFechaVuelo_p"></param>
		public static void ActualizarGuiaMaestra(string strPais_p, string strRegional_p, string strConsecutivo_p, string strCodigoGuiaMaestra_p, DateTime datFechaVuelo_p, string strUsuario_p, string strRegDian_p, DateTime dtFecDian_p)
		{
			// Updates the master guide code and the flight date of one dispatch, identified by
			// country, regional and consecutive, and records the user. It is a single procedure
			// call made without a transaction.
			SqlConnection objConexion	= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd		= new SqlCommand("ENV_ACTUALIZARGUIAMAESTRA", objConexion);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODPAI			= new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
			objCODPAI.Value					= strPais_p; 
			objSqlCmd.Parameters.Add(objCODPAI);

			SqlParameter objCODREG			= new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
			objCODREG.Value					= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);

			SqlParameter objCONDESREG		= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value				= strConsecutivo_p; 
			objSqlCmd.Parameters.Add(objCONDESREG);

			SqlParameter objCODGUIMAE		= new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
			objCODGUIMAE.Value				= strCodigoGuiaMaestra_p; 
			objSqlCmd.Parameters.Add(objCODGUIMAE);
	
			SqlParameter objFECVUE			= new SqlParameter("@FECVUE", SqlDbType.DateTime);
			objFECVUE.Value					= datFechaVuelo_p; 
			objSqlCmd.Parameters.Add(objFECVUE);

			SqlParameter objUSUARIO				= new SqlParameter("@USUARIO", SqlDbType.VarChar, 50);
			objUSUARIO.Value					= strUsuario_p; 
			objSqlCmd.Parameters.Add(objUSUARIO);

			// The customs register and date are optional. An empty or null register, or a
			// DateTime.MinValue date, leaves that parameter out of the call entirely, so the
			// procedure receives no value for it.
			if ( strRegDian_p!=String.Empty && strRegDian_p!=null )
			{
				SqlParameter othRegDian				= new SqlParameter("@REGDIAN", SqlDbType.VarChar, 20);
				othRegDian.Value					= strRegDian_p; 
				objSqlCmd.Parameters.Add(othRegDian);
			}


			if ( dtFecDian_p!=DateTime.MinValue )
			{
				SqlParameter othFecDian				= new SqlParameter("@FECDIAN", SqlDbType.DateTime);
				othFecDian.Value					= dtFecDian_p; 
				objSqlCmd.Parameters.Add(othFecDian);
			}


			objConexion.Open();
			objSqlCmd.ExecuteNonQuery();
			objConexion.Close();
		}

		public static void ActualizarEstadoGuiaDesdeMaestra(string strPais_p, string strRegional_p, string strConsecutivo_p, int intCodigoEstado_p, string strNombreEstado_p, string strObservacion_p, int intCodigoUsuario_p)
		{
			// Passes one dispatch's new state code and name, an observation and a user code to a
			// single procedure call; which guides change is decided inside the procedure. @CODUSU
			// is SmallInt, so the int user code must lie between -32768 and 32767, or the call
			// fails when it executes.
			SqlConnection objConexion		= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd			= new SqlCommand("ENV_ACTUALIZARESTADOGUIADESDEMAESTRA", objConexion);
			objSqlCmd.CommandType			= CommandType.StoredProcedure;

			SqlParameter objCODPAI			= new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
			objCODPAI.Value					= strPais_p; 
			objSqlCmd.Parameters.Add(objCODPAI);

			SqlParameter objCODREG			= new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
			objCODREG.Value					= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);

			SqlParameter objCONDESREG		= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value				= strConsecutivo_p; 
			objSqlCmd.Parameters.Add(objCONDESREG);

			SqlParameter objCODESTNUEVA		= new SqlParameter("@CODESTNUEVA", SqlDbType.Int);
			objCODESTNUEVA.Value			= intCodigoEstado_p; 
			objSqlCmd.Parameters.Add(objCODESTNUEVA);

			SqlParameter objNOMESTNUEVA		= new SqlParameter("@NOMESTNUEVA", SqlDbType.VarChar, 100);
			objNOMESTNUEVA.Value			= strNombreEstado_p; 
			objSqlCmd.Parameters.Add(objNOMESTNUEVA);

			SqlParameter objOBSERVACION		= new SqlParameter("@OBS", SqlDbType.VarChar, 5000);
			objOBSERVACION.Value			= strObservacion_p; 
			objSqlCmd.Parameters.Add(objOBSERVACION);

			SqlParameter objCODUSU		= new SqlParameter("@CODUSU", SqlDbType.SmallInt);
			objCODUSU.Value				= intCodigoUsuario_p; 
			objSqlCmd.Parameters.Add(objCODUSU);

			objConexion.Open();
			objSqlCmd.ExecuteNonQuery();
			objConexion.Close();
		}

		/// <summary>
		/// TraerDatosGuiaMaestra
		/// </summary>
		/// <param name="strRegional_p"></param>
		/// <param name="strConsecutivo_p"></param>
		/// <returns></returns>
		public static DataSet TraerDatosGuiaMaestraDetalle(string strRegional_p, string strConsecutivo_p)
		{
			// Performs the same header read as TraerDatosGuiaMaestra, but the second table comes
			// from ENV_GETGUIASGUIAMAESTRA_DETALLE. That table keeps the name ENV_GUIAMAESTRADET,
			// so callers reading that name get different columns depending on which method filled
			// it.
			SqlConnection objConexion	= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd		= new SqlCommand("ENV_GETGUIAMAESTRA", objConexion);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODREG		= new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
			objCODREG.Value				= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);

			SqlParameter objCONDESREG	= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value			= strConsecutivo_p; 
			objSqlCmd.Parameters.Add(objCONDESREG);
			
			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "ENV_GUIAMAESTRA");

			objSqlCmd.Parameters.Clear();
			objSqlCmd.CommandText		= "ENV_GETGUIASGUIAMAESTRA_DETALLE";
			objSqlCmd.CommandType		= CommandType.StoredProcedure;
			objSqlCmd.Parameters.Add(objCODREG);
			objSqlCmd.Parameters.Add(objCONDESREG);
			objAdaptador.Fill(objDatos, "ENV_GUIAMAESTRADET");


			return objDatos;
		}

		public static DataSet TraerDatosGuiaMaestraDetalleLocal(string strRegional_p, string strConsecutivo_p)
		{
			// Reads the local detail of one dispatch into a single table named
			// ENV_GUIAMAESTRADETALLELOCAL.
			SqlConnection objConexion	= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd		= new SqlCommand("ENV_GETGUIASGUIAMAESTRADETALLELOCAL", objConexion);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODREG		= new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
			objCODREG.Value				= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);

			SqlParameter objCONDESREG	= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value			= strConsecutivo_p; 
			objSqlCmd.Parameters.Add(objCONDESREG);
			
			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "ENV_GUIAMAESTRADETALLELOCAL");

			return objDatos;
		}

		public static DataSet TraerDatosGuiasRecepcionCiudades(string strCodPai, string strCodCiu, int intConBolCiu)
		{
			// Reads the guides of one city bag, given the destination country, the city and the
			// bag consecutive, which is the value EmbolsarGuiasCiudad returns as @CONBOLCIU.
			SqlConnection objConexion	= new BDAcceso().GetConnectionPVentas();
			SqlCommand   objSqlCmd		= new SqlCommand("ENV_GETGUIASRECEPCIONCIUDADES", objConexion);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODPAIDES	= new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
			objCODPAIDES.Value			= strCodPai; 
			objSqlCmd.Parameters.Add(objCODPAIDES);

			SqlParameter objCODCIUDES	= new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
			objCODCIUDES.Value			= strCodCiu; 
			objSqlCmd.Parameters.Add(objCODCIUDES);

			// The size 20 has no effect on an Int parameter; only the integer value is sent.
			SqlParameter objCONBOLCIU	= new SqlParameter("@CONBOLCIU", SqlDbType.Int, 20);
			objCONBOLCIU.Value			= intConBolCiu; 
			objSqlCmd.Parameters.Add(objCONBOLCIU);
						
			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "ENV_GETGUIASRECEPCIONCIUDADES");

			return objDatos;
		}

		/// <summary>
		/// TraerDatosGuiasDespachoCiudad
		/// </summary>
		/// <param name="strCiudad"></param>
		/// <returns></returns>
		public static DataSet TraerDatosGuiasDespachoCiudad(string strCiudad)
		{
			// Lists the guides for one destination city. It fills a table named
			// ENV_GETGUIASDESPACHOSCIUDADES, the same name TraerGuiasDespachoACiudad uses, so
			// readers of that name must know which method filled it.
			SqlConnection objConexion	= new BDAcceso().GetConnectionPVentas();
			SqlCommand   objSqlCmd		= new SqlCommand("ENV_GETGUIASDESPACHOSCIUDADES", objConexion);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODCIUDES			= new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
			objCODCIUDES.Value				= strCiudad; 
			objSqlCmd.Parameters.Add(objCODCIUDES);
			
			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "ENV_GETGUIASDESPACHOSCIUDADES");

			return objDatos;
		}

		public static DataSet TraerGuiasDespachoACiudad(string strPais, string strCiudad, string strGuias)
		{
			SqlConnection objConexion	= new BDAcceso().GetConnectionPVentas();
			SqlCommand   objSqlCmd		= new SqlCommand("ENV_GETGUIASDESPACHOSACIUDADES", objConexion);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODPAIDES		= new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
			objCODPAIDES.Value				= strPais; 
			objSqlCmd.Parameters.Add(objCODPAIDES);

			SqlParameter objCODCIUDES		= new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
			objCODCIUDES.Value				= strCiudad; 
			objSqlCmd.Parameters.Add(objCODCIUDES);

			// The guide list travels as one string of up to 3000 characters; how that string is
			// split is left to the procedure.
			SqlParameter objCADGUIAS		= new SqlParameter("@CADGUIAS", SqlDbType.VarChar, 3000);
			objCADGUIAS.Value				= strGuias; 
			objSqlCmd.Parameters.Add(objCADGUIAS);
						
			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "ENV_GETGUIASDESPACHOSCIUDADES");

			return objDatos;
		}
		
		public static DataSet TraerBolsasPendientesCiudad(string strCiudad)
		{
			SqlConnection objConexion	= new BDAcceso().GetConnectionPVentas();
			// Reads the bags still awaiting reception for one destination city code into
			// ENV_GETBOLSASRECEPCIONCIUDADES.
			SqlCommand   objSqlCmd		= new SqlCommand("ENV_GETBOLSASRECEPCIONCIUDADES", objConexion);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODCIUDES			= new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
			objCODCIUDES.Value				= strCiudad; 
			objSqlCmd.Parameters.Add(objCODCIUDES);
						
			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "ENV_GETBOLSASRECEPCIONCIUDADES");

			return objDatos;
		}
		
		/// <summary>
		/// TraerDatosGuiasDespachoCiudad
		/// </summary>
		/// <param name="strPais"></param>
		/// <returns></returns>
		public static DataSet TraerBolsasDespachoCiudad(string strPais)
		{
			// Reads the local dispatch bags for one destination country, even though the parameter
			// is called strPais and the summary mentions a city.
			SqlConnection objConexion	= new BDAcceso().GetConnectionPVentas();
			SqlCommand   objSqlCmd		= new SqlCommand("ENV_GETBOLSASDESPACHOLOCAL", objConexion);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODPAIDES			= new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
			objCODPAIDES.Value				= strPais; 
			objSqlCmd.Parameters.Add(objCODPAIDES);
						
			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "ENV_GETBOLSASDESPACHOLOCAL");

			return objDatos;
		}

		public static void AnularBolsasDespachoCiudad(decimal intIdBolsa)
		{
			// Cancels one city bag by its decimal id. The call runs inside its own transaction;
			// any exception rolls it back, closes the connection and is passed back to the caller.
			SqlConnection objConexion		= new BDAcceso().GetConnectionPVentas();
			SqlCommand   objSqlCmd			= new SqlCommand("ENV_ANULARBOLSASDESPACHOLOCAL", objConexion);
			objSqlCmd.CommandType			= CommandType.StoredProcedure;

			SqlParameter objCODBOLCIU		= new SqlParameter("@CODBOLCIU", SqlDbType.Decimal);
			objCODBOLCIU.Value				= intIdBolsa; 
			objSqlCmd.Parameters.Add(objCODBOLCIU);
			
			objConexion.Open();
			SqlTransaction	objTransaccion = objConexion.BeginTransaction();
			try
			{
				objSqlCmd.Transaction = objTransaccion;
				objSqlCmd.ExecuteNonQuery();

				objTransaccion.Commit();
				objConexion.Close();
			}
			catch(Exception error)
			{
				objTransaccion.Rollback();
				objConexion.Close();
				throw error;
			}

		}

		public static DataSet TraerDatosGuiasPendientesCiudades(string strCODPAI)
		{
			// Reads the guides pending for cities of one destination country into
			// ENV_GETGUIASPENDIENTESCIUDADES.
			SqlConnection objConexion	= new BDAcceso().GetConnectionPVentas();
			SqlCommand   objSqlCmd		= new SqlCommand("ENV_GETGUIASPENDIENTESCIUDADES", objConexion);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODPAIDES			= new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
			objCODPAIDES.Value				= strCODPAI; 
			objSqlCmd.Parameters.Add(objCODPAIDES);
						
			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "ENV_GETGUIASPENDIENTESCIUDADES");

			return objDatos;
		}
		/// <summary>
		/// TraerDatosGuiaMaestra
		/// </summary>
		/// <param name="objTransaccion_p"></param>
		/// <param name="strRegional_p"></param>
		/// <param name="strConsecutivo_p"></param>
		/// <returns></returns>
		public static DataSet TraerDatosGuiaMaestra(SqlTransaction objTransaccion_p, string strRegional_p, string strConsecutivo_p)
		{
			// Performs the same two-table read as the other TraerDatosGuiaMaestra, but on the
			// caller's transaction and connection, so EnviarGuiaMaestra sees the states it has
			// just changed. The already open connection stays open, and the transaction is neither
			// committed nor rolled back here.
			SqlCommand objSqlCmd		= new SqlCommand("ENV_GETGUIAMAESTRA"
				, objTransaccion_p.Connection
				, objTransaccion_p);
			
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODREG		= new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
			objCODREG.Value				= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);

			SqlParameter objCONDESREG	= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value			= strConsecutivo_p; 
			objSqlCmd.Parameters.Add(objCONDESREG);
			
			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "ENV_GUIAMAESTRA");

			objSqlCmd.Parameters.Clear();
			objSqlCmd.CommandText		= "ENV_GETGUIAMAESTRADET";
			objSqlCmd.CommandType		= CommandType.StoredProcedure;
			objSqlCmd.Parameters.Add(objCODREG);
			objSqlCmd.Parameters.Add(objCONDESREG);
			objAdaptador.Fill(objDatos, "ENV_GUIAMAESTRADET");

			return objDatos;
		}

		public static DataSet TraerGuiasGuiaMaestra(string strRegional_p, string strDespacho_p)
		{

			// Reads the guides carried in one dispatch into ENV_GUIASGUIAMAESTRA. The export
			// methods call the same procedure directly and read columns such as CODOFI, CONGUI,
			// PESPAQ and VALDEC from its rows.
			SqlConnection objConexion	= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd		= new SqlCommand("ENV_GETGUIASGUIAMAESTRA", objConexion);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODREG		= new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
			objCODREG.Value				= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);

			SqlParameter objCONDESREG	= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value			= strDespacho_p; 
			objSqlCmd.Parameters.Add(objCONDESREG);

			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();

			objAdaptador.Fill(objDatos, "ENV_GUIASGUIAMAESTRA");

			return objDatos;
		}

		/// <summary>
		/// TraerDatosGuiaMaestra
		/// </summary>
		/// <param name="objTransaccion_p"></param>
		/// <param name="strRegional_p"></param>
		/// <param name="strDespacho_p"></param>
		/// <returns></returns>
		public static DataSet TraerGuiasGuiaMaestra(SqlTransaction objTransaccion_p, string strRegional_p, string strDespacho_p)
		{
			// Transaction-bound version used by EnviarGuiaMaestra. That method reads CODOFI,
			// CONGUI, CODPAIDES, INDENTDOM, INDACESEG and PESPAQ from the first table to build
			// each guide's accounting key.
			SqlCommand objSqlCmd		= new SqlCommand("ENV_GETGUIASGUIAMAESTRA"
				, objTransaccion_p.Connection
				, objTransaccion_p);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODREG		= new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
			objCODREG.Value				= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);

			SqlParameter objCONDESREG	= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value			= strDespacho_p; 
			objSqlCmd.Parameters.Add(objCONDESREG);

			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "ENV_GUIASGUIAMAESTRA");

			return objDatos;
		}

		public static DataSet TraerGuiasImprimir(string strRegional_p, string strDespacho_p)
		{
			// Runs ENV_GETGUIASIMPRIMIR, yet names the result table ENV_GUIASGUIAMAESTRA, the same
			// name TraerGuiasGuiaMaestra uses.
			SqlConnection objConexion	= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd		= new SqlCommand("ENV_GETGUIASIMPRIMIR", objConexion);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODREG		= new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
			objCODREG.Value				= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);

			SqlParameter objCONDESREG	= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value			= strDespacho_p; 
			objSqlCmd.Parameters.Add(objCONDESREG);

			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();

			objAdaptador.Fill(objDatos, "ENV_GUIASGUIAMAESTRA");

			return objDatos;
		}
		/// <summary>
		/// TraerGuiaMaestraEstado
		/// </summary>
		/// <param name="strPais_p"></param>
		/// <param name="strRegional_p"></param>
		/// <param name="intEstadoGuia_p"></param>
		/// <returns></returns>
		public static DataSet TraerGuiaMaestraEstado(string strPais_p, string strRegional_p, int intEstadoGuia_p)
		{
			// Lists the master guides of one origin country and regional that are in a given state
			// code, for example 1, the Enviada state set by EnviarGuiaMaestra.
			SqlConnection objConexion	= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd		= new SqlCommand("ENV_GETGUIAMAESTRAESTADO", objConexion);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODPAI		= new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
			objCODPAI.Value				= strPais_p;
			objSqlCmd.Parameters.Add(objCODPAI);

			SqlParameter objCODREG		= new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
			objCODREG.Value				= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);

			SqlParameter objCODESTGUIMAE		= new SqlParameter("@CODESTGUIMAE", SqlDbType.Int);
			objCODESTGUIMAE.Value				= intEstadoGuia_p; 
			objSqlCmd.Parameters.Add(objCODESTGUIMAE);

			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();

			objAdaptador.Fill(objDatos, "ENV_GUIAMAESTRA");

			return objDatos;
		}

		public static DataSet TraerBolsasGuiaMaestraEstado(string strPais_p, string strRegional_p, string strDespacho_p, int intEstadoBolsa_p)
		{
			// Lists the bags of one dispatch that are in a given bag state, returned in a table
			// named ENV_GUIAMAESTRADET.
			SqlConnection objConexion	= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd		= new SqlCommand("ENV_GETBOLSASGUIAMAESTRAESTADO", objConexion);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODPAI		= new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
			objCODPAI.Value				= strPais_p; 
			objSqlCmd.Parameters.Add(objCODPAI);

			SqlParameter objCODREG		= new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
			objCODREG.Value				= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);

			SqlParameter objCONDESREG	= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value			= strDespacho_p; 
			objSqlCmd.Parameters.Add(objCONDESREG);

			SqlParameter objCODESTBOL	= new SqlParameter("@CODESTBOL", SqlDbType.Int);
			objCODESTBOL.Value			= intEstadoBolsa_p; 
			objSqlCmd.Parameters.Add(objCODESTBOL);
			
			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();

			objAdaptador.Fill(objDatos, "ENV_GUIAMAESTRADET");

			return objDatos;
		}

		public static DataSet TraerBolsasGuiaMaestraEstado(System.Data.SqlClient.SqlTransaction objTransaccion_p, string strPais_p, string strRegional_p, string strDespacho_p, int intEstadoBolsa_p)
		{
			// Transaction-bound version. RecibirBolsaGuiaMaestra calls it with state 4, the state
			// EnviarGuiaMaestra gives each bag, to learn whether any bag of the dispatch is still
			// waiting to be received.
			SqlCommand objSqlCmd		= new SqlCommand("ENV_GETBOLSASGUIAMAESTRAESTADO"
				, objTransaccion_p.Connection
				, objTransaccion_p);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODPAI		= new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
			objCODPAI.Value				= strPais_p; 
			objSqlCmd.Parameters.Add(objCODPAI);

			SqlParameter objCODREG		= new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
			objCODREG.Value				= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);

			SqlParameter objCONDESREG	= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value			= strDespacho_p; 
			objSqlCmd.Parameters.Add(objCONDESREG);

			SqlParameter objCODESTBOL	= new SqlParameter("@CODESTBOL", SqlDbType.Int);
			objCODESTBOL.Value			= intEstadoBolsa_p; 
			objSqlCmd.Parameters.Add(objCODESTBOL);
			
			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();

			objAdaptador.Fill(objDatos, "ENV_GUIAMAESTRADET");

			return objDatos;
		}

		public static DataSet TraerGuiaMaestraDestinoEstado(string strPais_p, string strRegional_p, int intEstadoGuia_p, string strPaisOrigen_p)
		{
			// Destination-side search. strPais_p and strRegional_p go to the destination
			// parameters @CODPAIDES and @CODREGDES, while strPaisOrigen_p goes to @CODPAI.
			SqlConnection objConexion	= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd		= new SqlCommand("ENV_GETGUIAMAESTRADESTINO", objConexion);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODPAIDES		= new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
			objCODPAIDES.Value				= strPais_p; 
			objSqlCmd.Parameters.Add(objCODPAIDES);

			SqlParameter objCODREGDES		= new SqlParameter("@CODREGDES", SqlDbType.VarChar, 5);
			objCODREGDES.Value				= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREGDES);

			SqlParameter objCODESTGUIMAE		= new SqlParameter("@CODESTGUIMAE", SqlDbType.Int);
			objCODESTGUIMAE.Value				= intEstadoGuia_p; 
			objSqlCmd.Parameters.Add(objCODESTGUIMAE);

			SqlParameter objCODPAI				= new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
			objCODPAI.Value						= strPaisOrigen_p; 
			objSqlCmd.Parameters.Add(objCODPAI);

			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();

			objAdaptador.Fill(objDatos, "ENV_GUIAMAESTRA");

			return objDatos;
		}


		public static void AnularGuiaMaestra(
			string strRegional_p
			,string strDespachoRegional_p)
		{
			// Cancels a dispatch in one transaction. The header goes to state 2, Anulada; then
			// each of its bags returns to state 2, Recibida, and has its guides removed through
			// Bolsa.ExcluirGuiasGuiaMaestra. Either every change is applied, or the rollback
			// leaves the dispatch as it was.
			SqlConnection objConexion		= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd			= new SqlCommand("ENV_ACTUALIZARESTADOGUIAMAESTRA", objConexion);
			objSqlCmd.CommandType			= CommandType.StoredProcedure;

			SqlParameter objCODREG			= new SqlParameter("@CODREG"
				, SqlDbType.VarChar, 5);
			objCODREG.Value					= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);


			SqlParameter objCONDESREG		= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value				= strDespachoRegional_p; 
			objSqlCmd.Parameters.Add(objCONDESREG);

			SqlParameter objCODESTGUIMAE	= new SqlParameter("@CODESTGUIMAE", SqlDbType.Int);
			objCODESTGUIMAE.Value			= 2; 
			objSqlCmd.Parameters.Add(objCODESTGUIMAE);

			SqlParameter objNOMESTGUIMAE	= new SqlParameter("@NOMESTGUIMAE", SqlDbType.VarChar, 50);
			objNOMESTGUIMAE.Value			= "Anulada"; 
			objSqlCmd.Parameters.Add(objNOMESTGUIMAE);


			objConexion.Open();
			SqlTransaction objTransaccion	= objConexion.BeginTransaction();
			objSqlCmd.Transaction			= objTransaccion;

			try
			{
				
				objSqlCmd.ExecuteNonQuery();

				// The detail is read through the same command, which is still bound to the
				// transaction, so the adapter runs inside it and sees the header change just made.
				objSqlCmd.CommandText		= "ENV_GETGUIAMAESTRADET";
				objSqlCmd.CommandType		= CommandType.StoredProcedure;

				objSqlCmd.Parameters.Clear();
				objSqlCmd.Parameters.Add(objCODREG);
				objSqlCmd.Parameters.Add(objCONDESREG);

				DataSet objBolsas			= new DataSet();
				new SqlDataAdapter(objSqlCmd).Fill(objBolsas, "ENV_GUIAMAESTRADET");

				foreach(DataRow objBolsa in objBolsas.Tables["ENV_GUIAMAESTRADET"].Rows)
				{
					// The (string) casts throw InvalidCastException if CODOFI or CODBOL come back
					// as DBNull, and that rolls back the whole cancellation.
					Bolsa.CambiarEstadoBolsa(objTransaccion
						, (string)objBolsa["CODOFI"]
						, (string)objBolsa["CODBOL"]
						, 2
						, "Recibida");

					//Sacar las guias de la bolsa
					Bolsa.ExcluirGuiasGuiaMaestra(
						objTransaccion
						, (string)objBolsa["CODOFI"]
						, (string)objBolsa["CODBOL"]
						);
				}
				objTransaccion.Commit();
				objConexion.Close();
			}
			catch(Exception objError)
			{
				objTransaccion.Rollback();
				objConexion.Close();
				throw objError;
			}
		}



		public static void EnviarGuiaMaestra(
			string strRegional_p
			,string strDespachoRegional_p
			,int intAerolinea_p)
		{

			// Marks a dispatch as sent and posts its accounting in one transaction. The header
			// goes to state 1, Enviada; each bag goes to state 4, Enviada a Destino; and each
			// bag's guides go to EntregadaAeropuertoOrigen. Then two sets of entries are written
			// per guide. intAerolinea_p picks the airline whose VendorID goes on the second set,
			// while the header's CODTRAAER is passed only inside the evaluation key.
			SqlConnection objConexion		= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd			= new SqlCommand("ENV_ACTUALIZARESTADOGUIAMAESTRA", objConexion);
			objSqlCmd.CommandType			= CommandType.StoredProcedure;

			SqlParameter objCODREG			= new SqlParameter("@CODREG"
				, SqlDbType.VarChar, 5);
			objCODREG.Value					= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);


			SqlParameter objCONDESREG		= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value				= strDespachoRegional_p; 
			objSqlCmd.Parameters.Add(objCONDESREG);

			SqlParameter objCODESTGUIMAE	= new SqlParameter("@CODESTGUIMAE", SqlDbType.Int);
			objCODESTGUIMAE.Value			= 1; 
			objSqlCmd.Parameters.Add(objCODESTGUIMAE);

			SqlParameter objNOMESTGUIMAE	= new SqlParameter("@NOMESTGUIMAE", SqlDbType.VarChar, 50);
			objNOMESTGUIMAE.Value			= "Enviada"; 
			objSqlCmd.Parameters.Add(objNOMESTGUIMAE);


			objConexion.Open();
			SqlTransaction objTransaccion	= objConexion.BeginTransaction();
			objSqlCmd.Transaction			= objTransaccion;

			try
			{
				objSqlCmd.ExecuteNonQuery(); //Despacho a destino

				objSqlCmd.CommandText		= "ENV_GETGUIAMAESTRADET";
				objSqlCmd.CommandType		= CommandType.StoredProcedure;

				objSqlCmd.Parameters.Clear();
				objSqlCmd.Parameters.Add(objCODREG);
				objSqlCmd.Parameters.Add(objCONDESREG);

				DataSet objBolsas			= new DataSet();
				new SqlDataAdapter(objSqlCmd).Fill(objBolsas, "ENV_GUIAMAESTRADET");

				// Bags left in state 4 here are what RecibirBolsaGuiaMaestra later looks for when
				// deciding whether the whole dispatch has been received.
				foreach(DataRow objBolsa in objBolsas.Tables["ENV_GUIAMAESTRADET"].Rows)
				{
					//Actualizar la bolsa a estado despachada
					Bolsa.CambiarEstadoBolsa(objTransaccion
											, (string)objBolsa["CODOFI"]
											, (string)objBolsa["CODBOL"]
											, 4
											, "Enviada a Destino");

					//Actualizar Guias a Salida a Aeropuerto Origen
					EstadoGuia objEstado = EstadoGuia.EntregadaAeropuertoOrigen();
					// Guides move to EntregadaAeropuertoOrigen, the state RecibirBolsaGuiaMaestra
					// counts when deciding whether a bag has been fully received.
					Bolsa.CambiarEstadoGuiasBolsa(objTransaccion
													, (string)objBolsa["CODOFI"]
													, (string)objBolsa["CODBOL"]
													, objEstado);
				}
				//Se hace el asiento contable
				//Se toman los datos de la guia maestra
				DataSet objDatos				= TraerDatosGuiaMaestra(objTransaccion, strRegional_p, strDespachoRegional_p);
				//Se toman los datos de las guias
				DataTable objGuias				= TraerGuiasGuiaMaestra(objTransaccion, strRegional_p, strDespachoRegional_p).Tables[0];
				//Se arma el objeto de la regional
				Regional objRegionalDestino		= new Regional(objDatos.Tables["ENV_GUIAMAESTRA"].Rows[0]["CODPAIDES"].ToString(), objDatos.Tables["ENV_GUIAMAESTRA"].Rows[0]["CODREGDES"].ToString());
				//Se arma el objeto de la aereolinea
				TransporteAereo objTransporte	= new TransporteAereo(intAerolinea_p);
				// For each guide, the loop builds an office from CODOFI, a route from that
				// office's country to the guide's destination country, and a key table.
				// AsientosDocumento.EvaluarAsientos uses that key table first with document code
				// 50 and then with 51. objParametrosAsiento stays an empty Hashtable for both
				// evaluations.
				foreach (DataRow objGuia in objGuias.Rows)
				{
					ParametrosOficina objParametros		= null;
					Oficina objOficina					= new Oficina(objGuia["CODOFI"].ToString());
					AsientosDocumento objAsientoDoc		= new AsientosDocumento(objOficina, 50);
					Ruta objRuta						= new Ruta(objOficina.Pais.Codigo, objGuia["CODPAIDES"].ToString());
					objParametros						= new ParametrosOficina(objOficina, objRuta);
					IDictionary objParametrosAsiento	= new Hashtable();
					IDictionary objLlave				= new Hashtable();

					objLlave.Add("CODOFI", objOficina.Codigo);
					objLlave.Add("CONGUI", objGuia["CONGUI"].ToString());

					// Boolean flags are stored in the key as int 1 or 0. For example, INDENTDOM
					// true and INDACESEG false give INDENTDOM=1 and INDACESEG=0.
					if (Convert.ToBoolean(objGuia["INDENTDOM"]))
					{
						objLlave.Add("INDENTDOM", (int)1);
					}
					else
					{
						objLlave.Add("INDENTDOM", (int)0);
					}
					if (Convert.ToBoolean(objGuia["INDACESEG"]))
					{
						objLlave.Add("INDACESEG", (int)1);
					}
					else
					{
						objLlave.Add("INDACESEG", (int)0);
					}
					// PESPAQ and CODTRAAER enter the key as strings, while the other header codes
					// are added as the raw column objects.
					objLlave.Add("PESPAQ", (string)objGuia["PESPAQ"].ToString());
					objLlave.Add("CODPAIDES", objDatos.Tables["ENV_GUIAMAESTRA"].Rows[0]["CODPAIDES"]);
					objLlave.Add("CODREGDES", objDatos.Tables["ENV_GUIAMAESTRA"].Rows[0]["CODREGDES"]);
					objLlave.Add("CODPAI", objDatos.Tables["ENV_GUIAMAESTRA"].Rows[0]["CODPAI"]);
					objLlave.Add("CODREGORI", objDatos.Tables["ENV_GUIAMAESTRA"].Rows[0]["CODREG"]);
					objLlave.Add("CONDESREG", objDatos.Tables["ENV_GUIAMAESTRA"].Rows[0]["CONDESREG"]);
					objLlave.Add("CODTRAAER", Convert.ToString(objDatos.Tables["ENV_GUIAMAESTRA"].Rows[0]["CODTRAAER"]));
					objAsientoDoc.EvaluarAsientos(objParametrosAsiento, objLlave, objTransaccion);

					// Each evaluated entry becomes one AsientoContableGuia, tied to the guide
					// consecutive and the destination regional's vendor, and is written on the
					// transaction.
					foreach(AsientoContable objAsiento in objAsientoDoc.Asientos.Values)
					{
						AsientoContableGuia objA = new AsientoContableGuia();
						objA.OficinaCuenta		= objAsiento.OficinaCuenta;
						objA.VendorID			= objRegionalDestino.VendorId;
						objA.ConsecutivoGuia	= objGuia["CONGUI"].ToString();
						objA.TipoCuenta			= objAsiento.TipoCuenta;
						objA.Cuenta				= objAsiento.Cuenta;
						objA.Descripcion		= objAsiento.Descripcion;
						objA.DocumentoOrigen	= objAsientoDoc.DocumentoOrigen;
						objA.NaturalezaAsiento	= objAsiento.NaturalezaAsiento;
						objA.TipoDistribucion	= objAsiento.TipoDistribucion;
						objA.Valor				= objAsiento.Valor;
						objA.AdicionarAsciento(objTransaccion);
					}

					//GP para aerolinea
					AsientosDocumento objAsientoDocGP = new AsientosDocumento(objOficina, 51);
					objAsientoDocGP.EvaluarAsientos(objParametrosAsiento, objLlave, objTransaccion);

					foreach(AsientoContable objAsiento in objAsientoDocGP.Asientos.Values)
					{
						AsientoContableGuia objA = new AsientoContableGuia();
						objA.OficinaCuenta		= objAsiento.OficinaCuenta;
						objA.VendorID			= objTransporte.VendorID;
						objA.ConsecutivoGuia	= objGuia["CONGUI"].ToString();
						objA.TipoCuenta			= objAsiento.TipoCuenta;
						objA.Cuenta				= objAsiento.Cuenta;
						objA.Descripcion		= objAsiento.Descripcion;
						objA.DocumentoOrigen	= objAsientoDocGP.DocumentoOrigen;
						objA.NaturalezaAsiento	= objAsiento.NaturalezaAsiento;
						objA.TipoDistribucion	= objAsiento.TipoDistribucion;
						objA.Valor				= objAsiento.Valor;
						objA.AdicionarAsciento(objTransaccion);
					}
				}

				// The commit makes the state changes and all the accounting entries visible
				// together; any earlier exception undoes every one of them.
				objTransaccion.Commit();
				objConexion.Close();
			}
			catch(Exception objError)
			{
				objTransaccion.Rollback();
				objConexion.Close();
				throw objError;
			}
		}

		public static void RecibirBolsaGuiaMaestra(string strPais_p, string strRegional_p, string strDespachoRegional_p, string strOficina_p, string strBolsa_p, DataTable datGuias_p, string strEstado_p, string strDescEst_p)
		{
			// Receives one bag of a dispatch at destination in one transaction. Ticked guides are
			// marked RecibidaPaisDestino; the bag is closed when none of its guides remains in
			// EntregadaAeropuertoOrigen; the dispatch is closed when none of its bags remains in
			// state 4. Example: a bag holds three guides and two are ticked, so one guide stays
			// behind and bag and dispatch keep their states. A later call ticking the third sets
			// the bag to 5 and, if it was the last state-4 bag, the dispatch to 3.
			SqlConnection objConexion		= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd			= new SqlCommand("ENV_ACTUALIZARESTADOGUIA", objConexion);
			objSqlCmd.CommandType			= CommandType.StoredProcedure;

			SqlParameter objCODOFI			= new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
			objSqlCmd.Parameters.Add(objCODOFI);


			SqlParameter objCONGUI			= new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
			objSqlCmd.Parameters.Add(objCONGUI);

			EstadoGuia objEstado			= EstadoGuia.RecibidaPaisDestino();
			SqlParameter objCODEST			= new SqlParameter("@CODEST", SqlDbType.Int);
			objCODEST.Value					= objEstado.Codigo;
			objSqlCmd.Parameters.Add(objCODEST);

			SqlParameter objNOMEST			= new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);
			objNOMEST.Value					= objEstado.Nombre;
			objSqlCmd.Parameters.Add(objNOMEST);


			objConexion.Open();
			SqlTransaction objTransaccion = objConexion.BeginTransaction();
			objSqlCmd.Transaction = objTransaccion;
			try
			{
				int intGuias = 0;
				foreach (DataRow objFila in datGuias_p.Rows)
				{
					// INDRECGUI is read through its string form, so a boolean column or the text
					// True or False works, with case ignored. A DBNull becomes an empty string,
					// which makes Convert.ToBoolean throw and rolls back the receipt.
					if (Convert.ToBoolean(Convert.ToString(objFila["INDRECGUI"])))
					{
						objCODOFI.Value		= objFila["CODOFI"];
						objCONGUI.Value		= objFila["CONGUI"];
						
						objSqlCmd.ExecuteNonQuery();
						
						intGuias = intGuias +1;
					}
				}
				//Validar si esta en estado de salida del amarre
				if (Bolsa.TraerGuiasBolsaEstado(objTransaccion
						, strOficina_p
						, strBolsa_p
						, EstadoGuia.EntregadaAeropuertoOrigen().Codigo).Tables[0].DefaultView.Count == 0)
					{
						// Reached only when the bag has no guides left in
						// EntregadaAeropuertoOrigen. The count is taken on this transaction, so
						// the guide updates just made are included.
						Bolsa.CambiarEstadoBolsa(objTransaccion
							, strOficina_p
							, strBolsa_p
							, 5
							, "Recibida en Destino");
					}

				//Para actualizar los estados de la guia maestra si las bolsas ya no existen en el estado Enviado
				if (GuiaMaestra.TraerBolsasGuiaMaestraEstado(objTransaccion
						, strPais_p
						, strRegional_p
						, strDespachoRegional_p
						, 4).Tables[0].Rows.Count == 0)
				{
					// The command is switched to the dispatch state procedure. The guide
					// parameters are cleared first, because this procedure takes the regional and
					// consecutive instead.
					objSqlCmd.Parameters.Clear();
					objSqlCmd.CommandText		= "ENV_ACTUALIZARESTADOGUIAMAESTRA";
					objSqlCmd.CommandType		= CommandType.StoredProcedure;

					SqlParameter objCODREGGM			= new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
					objCODREGGM.Value					= strRegional_p;
					objSqlCmd.Parameters.Add(objCODREGGM);

					

					SqlParameter objCONDESREGGM			= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
					objCONDESREGGM.Value				= strDespachoRegional_p;
					objSqlCmd.Parameters.Add(objCONDESREGGM);

					SqlParameter objCODESTGUIMAE	= new SqlParameter("@CODESTGUIMAE", SqlDbType.Int);
					objCODESTGUIMAE.Value			= 3;
					objSqlCmd.Parameters.Add(objCODESTGUIMAE);

					SqlParameter objNOMESTGUIMAE	= new SqlParameter("@NOMESTGUIMAE", SqlDbType.VarChar, 50);
					objNOMESTGUIMAE.Value			= "Recibida en Destino";
					objSqlCmd.Parameters.Add(objNOMESTGUIMAE);

					// The dispatch moves to state 3, Recibida en Destino, only once its last
					// state-4 bag has been received.
					objSqlCmd.ExecuteNonQuery();
				}
				
				objTransaccion.Commit();
				objConexion.Close();
			}
			catch(Exception error)
			{
				objTransaccion.Rollback();
				objConexion.Close();
				throw error;
			}

		}

		public static void ActualizarEstadoGuias(DataTable datGuias_p, EstadoGuia objEstado_t)
		{
			// Sets every row of datGuias_p, identified by CODOFI and CONGUI, to the given state in
			// one transaction. No selection column is checked, so all rows change or none do, and
			// an empty table commits with no changes.
			SqlConnection objConexion		= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd			= new SqlCommand("ENV_ACTUALIZARESTADOGUIA", objConexion);
			objSqlCmd.CommandType			= CommandType.StoredProcedure;

			SqlParameter objCODOFI			= new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
			objSqlCmd.Parameters.Add(objCODOFI);


			SqlParameter objCONGUI			= new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
			objSqlCmd.Parameters.Add(objCONGUI);

			SqlParameter objCODEST			= new SqlParameter("@CODEST", SqlDbType.Int);
			objCODEST.Value					= objEstado_t.Codigo;
			objSqlCmd.Parameters.Add(objCODEST);

			SqlParameter objNOMEST			= new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);
			objNOMEST.Value					= objEstado_t.Nombre;
			objSqlCmd.Parameters.Add(objNOMEST);


			objConexion.Open();
			SqlTransaction objTransaccion = objConexion.BeginTransaction();
			objSqlCmd.Transaction = objTransaccion;
			try
			{
				foreach (DataRow objFila in datGuias_p.Rows)
				{
					objCODOFI.Value		= objFila["CODOFI"];
					objCONGUI.Value		= objFila["CONGUI"];
						
					objSqlCmd.ExecuteNonQuery();
				}
				objTransaccion.Commit();
				objConexion.Close();
			}
			catch(Exception error)
			{
				objTransaccion.Rollback();
				objConexion.Close();
				throw error;
			}

		}

		public static DataSet ReportarGuiasBolsaCiudad(string strPaisDes, string strCiudadDes, int intCodigoBolsa)
		{
			// Reads the guides of one city bag into ENV_GUIASCIUDAD. The bag number is the
			// consecutive that EmbolsarGuiasCiudad returns.
			SqlConnection	objConexion		= new BDAcceso().GetConnectionPVentas();
			SqlCommand		objSqlCmd		= new SqlCommand("ENV_GETGUIASBOLSACIUDAD", objConexion);
			objSqlCmd.CommandType			= CommandType.StoredProcedure;

			SqlParameter	objCODPAIDES	= new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
			objCODPAIDES.Value				= strPaisDes;
			objSqlCmd.Parameters.Add(objCODPAIDES);

			SqlParameter	objCODCIUDES	= new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
			objCODCIUDES.Value				= strCiudadDes;
			objSqlCmd.Parameters.Add(objCODCIUDES);

			SqlParameter	objCONBOLCIU	= new SqlParameter("@CONBOLCIU", SqlDbType.Int);
			objCONBOLCIU.Value				= intCodigoBolsa;
			objSqlCmd.Parameters.Add(objCONBOLCIU);

			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "ENV_GUIASCIUDAD");

			return objDatos;
		}

		public static int EmbolsarGuiasCiudad(string strPaisDes
				, string strCiudadDes
				, DataTable datGuias_p
				, string strMarbete
				, string strPrecinto
				, string strObservaciones)
		{
			//Variable de retorno
			int intCONBOLCIU							= 0;

			SqlConnection  objConexion		= new BDAcceso().GetConnectionPVentas();
			objConexion.Open();
			SqlTransaction	objTransaccion			= objConexion.BeginTransaction();

			SqlCommand		objSqlCmd		= new SqlCommand("ENV_INSERTARBOLSACIUDAD", objConexion);
			objSqlCmd.CommandType			= CommandType.StoredProcedure;
			objSqlCmd.Transaction			= objTransaccion;

			SqlParameter	objCODBOLCIU			= new SqlParameter("@CODBOLCIU", SqlDbType.Int);
			objCODBOLCIU.Direction					= ParameterDirection.Output;
			objSqlCmd.Parameters.Add(objCODBOLCIU);

			SqlParameter	objMARBETE				= new SqlParameter("@MARBETE", SqlDbType.VarChar, 20);
			objSqlCmd.Parameters.Add(objMARBETE);
			objMARBETE.Value						= strMarbete;

			SqlParameter	objPRECINTO				= new SqlParameter("@PRECINTO", SqlDbType.VarChar, 20);
			objSqlCmd.Parameters.Add(objPRECINTO);
			objPRECINTO.Value						= strPrecinto;

			SqlParameter	objCODPAIDES			= new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
			objSqlCmd.Parameters.Add(objCODPAIDES);
			objCODPAIDES.Value						= strPaisDes;

			SqlParameter	objCODCIUDES			= new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
			objSqlCmd.Parameters.Add(objCODCIUDES);
			objCODCIUDES.Value						= strCiudadDes;

			SqlParameter	objOBSBOL				= new SqlParameter("@OBSBOL", SqlDbType.VarChar, 500);
			objSqlCmd.Parameters.Add(objOBSBOL);
			objOBSBOL.Value							= strObservaciones;

			SqlParameter	objCONBOLCIU			= new SqlParameter("@CONBOLCIU", SqlDbType.Int);
			objCONBOLCIU.Direction					= ParameterDirection.Output;
			objSqlCmd.Parameters.Add(objCONBOLCIU);

			objSqlCmd.ExecuteNonQuery();

			// Both output values are cast straight to int, so the procedure has to set them; a
			// DBNull output would throw InvalidCastException here.
			int		intCodigoBolsa				= (int)objCODBOLCIU.Value;
			intCONBOLCIU						= (int)objCONBOLCIU.Value;

			SqlCommand	objCmdDetalle					= new SqlCommand("ENV_INSERTARDETALLEBOLSACIUDAD", objConexion);
			objCmdDetalle.CommandType					= CommandType.StoredProcedure;
			objCmdDetalle.Transaction					= objTransaccion;

			SqlParameter	objCODBOLCIUGUI			= new SqlParameter("@CODBOLCIU", SqlDbType.Int);
			objCmdDetalle.Parameters.Add(objCODBOLCIUGUI);
			objCODBOLCIUGUI.Value					= intCodigoBolsa;

			SqlParameter	objCODOFIGUI			= new SqlParameter("@CODOFIGUI", SqlDbType.VarChar, 6);
			objCmdDetalle.Parameters.Add(objCODOFIGUI);

			SqlParameter	objCONGUI				= new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
			objCmdDetalle.Parameters.Add(objCONGUI);

			// The two commands share the open connection and the transaction. The state code and
			// name are fixed once, and only the office and guide values change for each row.
			SqlCommand	objCmdCambiarEstado				= new SqlCommand("ENV_ACTUALIZARESTADOGUIA", objConexion);
			objCmdCambiarEstado.CommandType				= CommandType.StoredProcedure;
			objCmdCambiarEstado.Transaction				= objTransaccion;

			SqlParameter	objCODOFI						= new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
			objCmdCambiarEstado.Parameters.Add(objCODOFI);

			SqlParameter	objCONGUImod					= new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
			objCmdCambiarEstado.Parameters.Add(objCONGUImod);

			EstadoGuia		objEstado						= EstadoGuia.EnviadaCiudadDestino();
			SqlParameter	objCODEST						= new SqlParameter("@CODEST", SqlDbType.Int);
			objCODEST.Value									= objEstado.Codigo;
			objCmdCambiarEstado.Parameters.Add(objCODEST);

			SqlParameter	objNOMEST						= new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);
			objNOMEST.Value									= objEstado.Nombre;
			objCmdCambiarEstado.Parameters.Add(objNOMEST);

			try
			{
				foreach(DataRow objFila in datGuias_p.Rows)
				{
					objCODOFI.Value			= objFila["CODOFI"];
					objCONGUImod.Value		= objFila["CONGUI"];
					objCODOFIGUI.Value		= objFila["CODOFI"];
					objCONGUI.Value			= objFila["CONGUI"];

					// 1ero actualiza el estado de la guia a EnviadaCiudadDestino
					objCmdCambiarEstado.ExecuteNonQuery();
					//2do Inserta el detalle de la bolsa
					objCmdDetalle.ExecuteNonQuery();
				}
				objTransaccion.Commit();
				objConexion.Close();
				return intCONBOLCIU;
			}
			catch(Exception error)
			{
				objTransaccion.Rollback();
				objConexion.Close();
				throw error;
			}
		}

		public static DataSet RecuperarBolsasBusqueda(string strPais_p
			,string strRegional_p, DateTime fechaVueloIni_p
			, DateTime fechaVueloFin_p
			,string strNumDoc_p
			,string strGuiaMaestra_p
			,string strOrden_p)
		{
			// Searches master guides. Country and regional are always sent, flight dates only when
			// they are not DateTime.MinValue, and then the dispatch number, the master guide code
			// and an ordering string of up to 200 characters.
			SqlConnection objConexion		= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd			= new SqlCommand("ENV_GETGUIASMAESTRASBUS", objConexion);
			objSqlCmd.CommandType			= CommandType.StoredProcedure;

			SqlParameter objCODPAIDES		= new SqlParameter("@CODPAIDES",
				SqlDbType.VarChar, 3);
			objCODPAIDES.Value				= strPais_p; 
			objSqlCmd.Parameters.Add(objCODPAIDES);

			SqlParameter objCODREG			= new SqlParameter("@CODREG", 
				SqlDbType.VarChar, 5);
			objCODREG.Value					= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);

			if (fechaVueloIni_p!=DateTime.MinValue)
			{
				SqlParameter objFECVUEINI = new SqlParameter("@FECVUEINI", SqlDbType.DateTime);
				objFECVUEINI.Value = fechaVueloIni_p;
				objSqlCmd.Parameters.Add(objFECVUEINI);
			}

			if (fechaVueloFin_p!=DateTime.MinValue)
			{
				SqlParameter objFECVUEFIN = new SqlParameter("@FECVUEFIN", SqlDbType.DateTime);
				objFECVUEFIN.Value = fechaVueloFin_p;
				objSqlCmd.Parameters.Add(objFECVUEFIN);
			}

			SqlParameter objCONDESREG		= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value				= strNumDoc_p; 
			objSqlCmd.Parameters.Add(objCONDESREG);

			SqlParameter objCODGUIMAE		= new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
			objCODGUIMAE.Value				= strGuiaMaestra_p; 
			objSqlCmd.Parameters.Add(objCODGUIMAE);

			SqlParameter objORDEN			= new SqlParameter("@ORDEN", SqlDbType.VarChar, 200);
			objORDEN.Value					= strOrden_p; 
			objSqlCmd.Parameters.Add(objORDEN);

			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "ENV_GUIASMAESTRASBUS");

			return objDatos;
		}
		/// <summary>
		/// Genera un datatable basado en la consulta a la guia maestra online
		/// </summary>
		/// <param name="strCodReg"></param>
		/// <param name="strCondesReg"></param>
		/// <returns></returns>
		public static DataTable RecuperarManifiestoExpress(string strCodReg, string strCondesReg)
		{
			// Reads every column of MANIFIESTOXPRESS for one regional and dispatch using a
			// parameterized text query. A null argument is sent as an empty string, so the filter
			// compares against empty text rather than against NULL.
			SqlConnection objConexion		= new BDAcceso().GetConnectionPVentas();
			StringBuilder objCadSql			= new StringBuilder();
			SqlCommand objSqlCmd			= new SqlCommand("",objConexion);

			objCadSql.Append("Select * FROM MANIFIESTOXPRESS");
			 
			objCadSql.Append(" WHERE CodReg = @CODREG AND CONDESREG = @CONDESREG");

			objSqlCmd.CommandText			= objCadSql.ToString();   			
			// A VarChar parameter without a size lets the provider size it from the value
			// assigned.
			objSqlCmd.Parameters.Add(new SqlParameter("@CODREG", SqlDbType.VarChar)).Value		= (object)strCodReg ?? "";
			objSqlCmd.Parameters.Add(new SqlParameter("@CONDESREG", SqlDbType.VarChar)).Value	= (object)strCondesReg ?? "";

			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataTable		objDatos		= new DataTable();

			 objAdaptador.Fill(objDatos);
			return objDatos;

		}
		/// <summary>
		/// Genera un datatable basado en la consulta a la guia maestra online
		/// </summary>
		/// <param name="strCodReg"></param>
		/// <param name="strCondesReg"></param>
		/// <returns></returns>
		public static DataTable RecuperarManifiestoVueloExpress(string strCodReg, string strCondesReg)
		{
			// Same parameterized read as RecuperarManifiestoExpress, but over
			// MANIFIESTOVUELOEXPRESS, with null codes likewise sent as empty strings.
			SqlConnection objConexion		= new BDAcceso().GetConnectionPVentas();
			StringBuilder objCadSql			= new StringBuilder();
			SqlCommand objSqlCmd			= new SqlCommand("",objConexion);

			objCadSql.Append("Select * FROM MANIFIESTOVUELOEXPRESS");
			 
			objCadSql.Append(" WHERE CodReg = @CODREG AND CONDESREG = @CONDESREG");

			objSqlCmd.CommandText			= objCadSql.ToString();   			
			objSqlCmd.Parameters.Add(new SqlParameter("@CODREG", SqlDbType.VarChar)).Value		= (object)strCodReg ?? "";
			objSqlCmd.Parameters.Add(new SqlParameter("@CONDESREG", SqlDbType.VarChar)).Value	= (object)strCondesReg ?? "";

			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataTable		objDatos		= new DataTable();

			 objAdaptador.Fill(objDatos);
			return objDatos;

		}
		/// <summary>
		/// Genera un datatable basado en la consulta a la guia maestra online empleado para el distribuidor
		/// </summary>
		/// <param name="strCodReg"></param>
		/// <param name="strCondesReg"></param>
		/// <returns></returns>
		public static DataTable RecuperarManifiestoDistribuidor(string strCodReg, string strCondesReg)
		{
			// Same parameterized read, this time over MANIFIESTODISTRIBUIDOR, with null codes sent
			// as empty strings.
			SqlConnection objConexion		= new BDAcceso().GetConnectionPVentas();
			StringBuilder objCadSql			= new StringBuilder();
			SqlCommand objSqlCmd			= new SqlCommand("",objConexion);

			objCadSql.Append("Select * FROM MANIFIESTODISTRIBUIDOR");
			 
			objCadSql.Append(" WHERE CodReg = @CODREG AND CONDESREG = @CONDESREG");

			objSqlCmd.CommandText			= objCadSql.ToString();   			
			objSqlCmd.Parameters.Add(new SqlParameter("@CODREG", SqlDbType.VarChar)).Value		= (object)strCodReg ?? "";
			objSqlCmd.Parameters.Add(new SqlParameter("@CONDESREG", SqlDbType.VarChar)).Value	= (object)strCondesReg ?? "";

			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataTable		objDatos		= new DataTable();

			 objAdaptador.Fill(objDatos);
			return objDatos;

		}

		public static DataTable RecuperarBolsasBusqueda(
			string strPaisOrigen_p
			,string strPaisDestino_p
			,DateTime fechaVueloInicio_p
			,DateTime fechaVueloFinal_p
			,int intEstado_p)
		{
			// Each filter is sent only when it is set: countries when they are not string.Empty,
			// dates when they are not DateTime.MinValue, and the state when it is not 0. A null
			// country is not equal to string.Empty, so it is still added, carrying a null value.
			// Only the first result table is returned.
			SqlConnection objConexion		= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd			= new SqlCommand("ENV_GETGUIASMAESTRASBUS_EDITAR",objConexion);
			objSqlCmd.CommandType			= CommandType.StoredProcedure;

			if (strPaisOrigen_p!=string.Empty)
			{
				SqlParameter objCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
				objCODPAI.Value = strPaisOrigen_p;
				objSqlCmd.Parameters.Add(objCODPAI);
			}

			if (strPaisDestino_p!=string.Empty)
			{
				SqlParameter objCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
				objCODPAIDES.Value = strPaisDestino_p;
				objSqlCmd.Parameters.Add(objCODPAIDES);
			}
			if (fechaVueloInicio_p!=DateTime.MinValue)
			{
				SqlParameter objFECVUEINI = new SqlParameter("@FECVUEINI", SqlDbType.DateTime);
				objFECVUEINI.Value = fechaVueloInicio_p;
				objSqlCmd.Parameters.Add(objFECVUEINI);
			}

			if (fechaVueloFinal_p!=DateTime.MinValue)
			{
				SqlParameter objFECVUEFIN = new SqlParameter("@FECVUEFIN", SqlDbType.DateTime);
				objFECVUEFIN.Value = fechaVueloFinal_p;
				objSqlCmd.Parameters.Add(objFECVUEFIN);
			}
			if (intEstado_p!=0)
			{
				SqlParameter objCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
				objCODEST.Value = intEstado_p;
				objSqlCmd.Parameters.Add(objCODEST);
			}
			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "ENV_GETGUIASMAESTRASBUS_EDITAR");
            
			objConexion.Close();
			return objDatos.Tables[0];
		}
		/// <summary>
		/// Para la pagina de actualizar guia al lado de destino
		/// </summary>
		/// <param name="strPaisOrigen_p"></param>
		/// <param name="strPaisDestino_p"></param>
		/// <param name="fechaVueloInicio_p"></param>
		/// <param name="fechaVueloFinal_p"></param>
		/// <returns></returns>
		public static DataTable RecuperarBolsasBusqueda(string strPaisOrigen_p
			,string strPaisDestino_p
			,DateTime fechaVueloInicio_p
			,DateTime fechaVueloFinal_p, string GuiaMaestra_p)
		{
			try
			{
				// Uses the same optional-filter pattern as the state-based search, but without a
				// state and with an optional master guide code, against
				// ENV_GETGUIASMAESTRASBUS_GUIA.
				SqlConnection objConexion		= new BDAcceso().GetConnectionPVentas();
				SqlCommand objSqlCmd			= new SqlCommand("ENV_GETGUIASMAESTRASBUS_GUIA",objConexion);
				objSqlCmd.CommandType			= CommandType.StoredProcedure;

				if (strPaisOrigen_p!=string.Empty)
				{
					SqlParameter objCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
					objCODPAI.Value = strPaisOrigen_p;
					objSqlCmd.Parameters.Add(objCODPAI);
				}

				if (strPaisDestino_p!=string.Empty)
				{
					SqlParameter objCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
					objCODPAIDES.Value = strPaisDestino_p;
					objSqlCmd.Parameters.Add(objCODPAIDES);
				}
				if (fechaVueloInicio_p!=DateTime.MinValue)
				{
					SqlParameter objFECVUEINI = new SqlParameter("@FECVUEINI", SqlDbType.DateTime);
					objFECVUEINI.Value = fechaVueloInicio_p;
					objSqlCmd.Parameters.Add(objFECVUEINI);
				}

				if (fechaVueloFinal_p!=DateTime.MinValue)
				{
					SqlParameter objFECVUEFIN = new SqlParameter("@FECVUEFIN", SqlDbType.DateTime);
					objFECVUEFIN.Value = fechaVueloFinal_p;
					objSqlCmd.Parameters.Add(objFECVUEFIN);
				}
				if (GuiaMaestra_p!=string.Empty)
				{
					SqlParameter objFECVUEFIN = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
					objFECVUEFIN.Value = GuiaMaestra_p;
					objSqlCmd.Parameters.Add(objFECVUEFIN);
				}

				SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
				DataSet			objDatos		= new DataSet();
				objAdaptador.Fill(objDatos, "ENV_GETGUIASMAESTRASBUS_GUIA");
            
				objConexion.Close();
				return objDatos.Tables[0];
			}
			catch(	Exception  objError)
			{
				throw objError;
			}
		}

		public static DataSet RecuperarBolsasBusquedaRango(string strPais_p
			,string strRegional_p, DateTime fechaInicio_p
			, DateTime fechaFin_p
			,string strNumDoc_p
			,string strOrden_p)
		{
			// Country, regional, dispatch number and ordering string are always sent.
			SqlConnection objConexion		= new BDAcceso().GetConnectionPVentas();
			SqlCommand objSqlCmd			= new SqlCommand("ENV_GETGUIASMAESTRASBUS_RANGO", objConexion);
			objSqlCmd.CommandType			= CommandType.StoredProcedure;

			SqlParameter objCODPAIDES		= new SqlParameter("@CODPAIDES",
				SqlDbType.VarChar, 3);
			objCODPAIDES.Value				= strPais_p; 
			objSqlCmd.Parameters.Add(objCODPAIDES);

			SqlParameter objCODREG			= new SqlParameter("@CODREG", 
				SqlDbType.VarChar, 5);
			objCODREG.Value					= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);

			if (fechaInicio_p!=DateTime.MinValue)
			{
				// Start and end are sent together, gated only on the start date. A caller giving a
				// start must also give a real end, because a DateTime.MinValue end is outside the
				// SQL DateTime range and fails when the command executes.
				SqlParameter objFECINICIAL = new SqlParameter("@FECINICIAL", SqlDbType.DateTime);
				objFECINICIAL.Value = fechaInicio_p;
				objSqlCmd.Parameters.Add(objFECINICIAL);

				SqlParameter objFECFINAL = new SqlParameter("@FECFINAL", SqlDbType.DateTime);
				objFECFINAL.Value = fechaFin_p;
				objSqlCmd.Parameters.Add(objFECFINAL);
			}

			SqlParameter objCONDESREG		= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value				= strNumDoc_p; 
			objSqlCmd.Parameters.Add(objCONDESREG);

			SqlParameter objORDEN			= new SqlParameter("@ORDEN", SqlDbType.VarChar, 200);
			objORDEN.Value					= strOrden_p; 
			objSqlCmd.Parameters.Add(objORDEN);

			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "ENV_GUIASMAESTRASBUS");

			return objDatos;
		}

		public static string GenerarArchivoECUADOR(string strDirectorio_p
			, string strRegional_p
			, string strDespacho_p
			, string strGuiaMaestra_p
			, string strPaisDestino_p
			, string strRegionalDestino_p)
		{
			// Writes one tab-separated line per guide of a dispatch to a file in strDirectorio_p
			// and returns only the file name, not the full path. Example: destination country AB,
			// regional R1 and master guide 123 give EC_ABR1123.txt. FileMode.Create overwrites any
			// file with that name, and the text is encoded with code page 1250.
			SqlConnection   objConexion	= new BDAcceso().GetConnectionPVentas();
			SqlCommand   objSqlCmd		= new SqlCommand("ENV_GETGUIASGUIAMAESTRA", objConexion);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODREG			= new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
			objCODREG.Value					= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);

			SqlParameter objCONDESREG		= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value				= strDespacho_p; 
			objSqlCmd.Parameters.Add(objCONDESREG);

			// Because the connection is opened before Fill, the adapter leaves it open; it is
			// closed only after the file has been written.
			objConexion.Open();
			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "ENV_GUIA");

			DataTable objGuias				= objDatos.Tables[0];
			string strNombre				= "";
			strNombre						= "EC_" 
				+ strPaisDestino_p 
				+ strRegionalDestino_p 
				+ strGuiaMaestra_p + ".txt";
			StreamWriter objStreamWriter	= new StreamWriter (new FileStream ( strDirectorio_p + @"\" + strNombre, FileMode.Create ), Encoding.GetEncoding(1250));
			foreach (DataRow objFila in objGuias.Rows)
			{
				objStreamWriter.WriteLine ( 
					GuiaMaestra.GetLineaECUADOR( 
					objFila ) );
			}
			// Closing the writer flushes the buffered lines into the file and releases the file
			// stream.
			objStreamWriter.Close ();

			objConexion.Close();
			
			return strNombre;
		}

		/// <summary>
		/// Builds 22 tab-separated fields with no padding, so field widths follow the data. Kilos
		/// are rounded up (2.3 becomes 3) and VALDEC is rounded to one decimal (12.46 becomes
		/// 12.5). The date uses the current culture's short format. A value containing a tab would
		/// shift every later column.
		/// </summary>
		private static string GetLineaECUADOR ( DataRow objFila_p )
		{
			StringBuilder objBuilder	= new StringBuilder();
			string		strTexto	= "";

			//Linea Despacho
			//COdigo de Pais Origen 1- 2
			strTexto=System.Convert.ToString(objFila_p["CODPAI"]);
			objBuilder.Append(strTexto);

			//Código de Ciudad Origen 3-6
			strTexto=System.Convert.ToString(objFila_p["CODCIU"]);
			objBuilder.Append("\t" + strTexto);
			
			//Codigo de pais Destino 7-8
			strTexto=System.Convert.ToString(objFila_p["CODPAIDES"]);
			objBuilder.Append("\t" + strTexto);
			
			//Codigo de Ciudad Destino 9-12
			strTexto=System.Convert.ToString(objFila_p["CODCIUDES"]);
			objBuilder.Append("\t" + strTexto);

			// D:DOCUMENTO FISICO ND:NODOCUMENTO
			strTexto=System.Convert.ToString(objFila_p["NOMTIPENV"]);
			objBuilder.Append("\t" + strTexto);

			//No. Guia
			strTexto=string.Concat(objFila_p["CODOFI"], objFila_p["CONGUI"]);
			objBuilder.Append("\t" + strTexto);
			
			//Kilos
			strTexto=System.Convert.ToString(System.Math.Ceiling(System.Convert.ToDouble(objFila_p["PESPAQ"])));
			strTexto = strTexto;
			objBuilder.Append("\t" + strTexto);

			//Unidad de Medida
			strTexto="LBS";
			objBuilder.Append("\t" + strTexto);

			//Moneda:USD por ahora
			strTexto="USD";
			objBuilder.Append("\t" + strTexto);

			//Peso Cubico
			strTexto=System.Convert.ToString(System.Math.Round(System.Convert.ToDouble(objFila_p["VALDEC"]),1));
			strTexto = strTexto;
			objBuilder.Append("\t" + strTexto);

			//Fecha de Emision 
			strTexto=System.Convert.ToDateTime(objFila_p["FECREGGUI"]).ToShortDateString();
			objBuilder.Append("\t" + strTexto);
			
			//Indica si el tiquet aplica seguro o no
			if (System.Convert.ToInt32(objFila_p["INDACESEG"])==1)
			{
				// PP when INDACESEG converts to 1 (a true boolean also converts to 1), otherwise
				// PC.
				strTexto="PP";
			}
			else
			{
				strTexto="PC";
			}
			objBuilder.Append("\t" + strTexto);

			strTexto="1";
			objBuilder.Append("\t" + strTexto);

			//Nombre del Remitente
			strTexto= System.Convert.ToString(objFila_p["NOMCLI"]) + " " +System.Convert.ToString(objFila_p["APECLI"]) ;
			strTexto = strTexto;
			objBuilder.Append("\t" + strTexto);

			//Calle del Remitente
			strTexto=System.Convert.ToString(objFila_p["DIRCLI"]);
			objBuilder.Append("\t" + strTexto);

			//Ciudad del Remitente
			strTexto=new Ciudad(System.Convert.ToString(objFila_p["CODPAI"]),System.Convert.ToString(objFila_p["CODCIU"])).Nombre;
			// Sender and recipient city names come from a Ciudad built from the row's country and
			// city codes, with one lookup for each side of every line.
			objBuilder.Append("\t" + strTexto);

			//Telefono del Remitente
			strTexto=System.Convert.ToString(objFila_p["TELCLI"]);
			objBuilder.Append("\t" + strTexto);


			//Nombre del Destinatario
			strTexto= System.Convert.ToString(objFila_p["NOMDES"]) + " " +System.Convert.ToString(objFila_p["APEDES"]);
			objBuilder.Append("\t" + strTexto);

			//Calle del Destinatario
			strTexto=System.Convert.ToString(objFila_p["DIRDES"]);
			objBuilder.Append("\t" + strTexto);

			//Ciudad del Destinatario
			strTexto=new Ciudad(System.Convert.ToString(objFila_p["CODPAIDES"]),System.Convert.ToString(objFila_p["CODCIUDES"])).Nombre;
			objBuilder.Append("\t" + strTexto);

			//Telefono del Destinatario
			strTexto=System.Convert.ToString(objFila_p["TELDES"]);
			objBuilder.Append("\t" + strTexto);
            
			//Tipo de Envio
			strTexto=System.Convert.ToString(objFila_p["DESCON"]);
			objBuilder.Append("\t" + strTexto);

			return objBuilder.ToString();
		}


        /// <summary>
		/// GeneraArchivoTG 
        /// </summary>
        /// <param name="strDirectorio_p"></param>
        /// <param name="strRegional_p"></param>
        /// <param name="strDespacho_p"></param>
        /// <param name="strGuiaMaestra_p"></param>
        /// <param name="strPaisDestino_p"></param>
        /// <param name="strRegionalDestino_p"></param>
        /// <returns></returns>
		public static string GenerarArchivoTGEXPRESS(string strDirectorio_p
			, string strRegional_p
			, string strDespacho_p
			, string strGuiaMaestra_p
			, string strPaisDestino_p
			, string strRegionalDestino_p)
		{
			// Uses the same query and the same file naming as GenerarArchivoECUADOR, with the TG_
			// prefix instead. Each guide produces five fixed-width lines in the order 200000,
			// 202000, 300000, 400000 and 500000, so a dispatch of n guides gives 5n lines.
			SqlConnection   objConexion	= new BDAcceso().GetConnectionPVentas();
			SqlCommand   objSqlCmd		= new SqlCommand("ENV_GETGUIASGUIAMAESTRA", objConexion);
			objSqlCmd.CommandType		= CommandType.StoredProcedure;

			SqlParameter objCODREG			= new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
			objCODREG.Value					= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREG);

			SqlParameter objCONDESREG		= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value				= strDespacho_p; 
			objSqlCmd.Parameters.Add(objCONDESREG);

			objConexion.Open();
			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "ENV_GUIA");

			DataTable objGuias				= objDatos.Tables[0];
			string strNombre				= "";
		            
			strNombre						= "TG_" 
				+ strPaisDestino_p 
				+ strRegionalDestino_p 
				+ strGuiaMaestra_p + ".txt";
			StreamWriter objStreamWriter	= new StreamWriter (new FileStream ( strDirectorio_p + @"\" + strNombre, FileMode.Create ), Encoding.GetEncoding(1250));
			foreach (DataRow objFila in objGuias.Rows)
			{
				objStreamWriter.WriteLine ( 
					GuiaMaestra.GetLineaTGEXPRESS(200000, objFila ) );
				objStreamWriter.WriteLine ( 
					GuiaMaestra.GetLineaTGEXPRESS(202000, objFila ) );
				objStreamWriter.WriteLine (
					GuiaMaestra.GetLineaTGEXPRESS(300000, objFila ) );
				objStreamWriter.WriteLine ( 
					GuiaMaestra.GetLineaTGEXPRESS(400000, objFila ) );
				objStreamWriter.WriteLine ( 
					GuiaMaestra.GetLineaTGEXPRESS(500000, objFila ) );
			}
			objStreamWriter.Close ();

			objConexion.Close();
			
			return strNombre;
		}

		/// <summary>
		/// GetLinea
		/// </summary>
		/// <param name="intCodigoLinea_p"></param>
		/// <param name="objFila_p"></param>
		/// <returns></returns>
		private static string GetLineaTGEXPRESS ( int intCodigoLinea_p , DataRow objFila_p )
		{
			// Builds one fixed-width line: a 50-character prefix shared by every line code,
			// followed by a section chosen by intCodigoLinea_p. Widths come from PadRight and then
			// PadLeft, and PadRight never truncates, so a value longer than its width pushes
			// everything after it to the right. Fields passed through Substring after padding are
			// cut to exactly their width.
			StringBuilder objBuilder	= new StringBuilder();
			string				strTexto	= "";

			//Linea Despacho
			//COdigo de Pais Origen 1- 2
			strTexto=System.Convert.ToString(objFila_p["CODPAI"]).PadRight(2);
			// The prefix holds origin country (2), origin city (4), destination country (2),
			// destination city (4), the type letter (21), office plus guide number (11) and the
			// six-digit line code. That totals 50 characters when each value fits.
			objBuilder.Append(strTexto);

			//Código de Ciudad Origen 3-6
			strTexto=System.Convert.ToString(objFila_p["CODCIU"]).PadRight(4);
			objBuilder.Append(strTexto);
			
			//Codigo de pais Destino 7-8
			strTexto=System.Convert.ToString(objFila_p["CODPAIDES"]).PadRight(2);
			objBuilder.Append(strTexto);
			
			//Codigo de Ciudad Destino 9-12
			strTexto=System.Convert.ToString(objFila_p["CODCIUDES"]).PadRight(4);
			objBuilder.Append(strTexto);

			//Documento vacio segun formato
			if(objFila_p["NOMTIPENV"].ToString().ToUpper().IndexOf("DOCUMENTO") >= 0)
			{
				// A type name containing DOCUMENTO in upper case gives N here and any other name
				// gives D, right-aligned in 21 characters.
				objBuilder.Append("N".PadLeft(21));
			}
			else
			{
				objBuilder.Append("D".PadLeft(21));
			}

			//Agencia Origen + consecutivo
			strTexto=string.Concat(objFila_p["CODOFI"], objFila_p["CONGUI"]).PadRight(11);
			objBuilder.Append(strTexto);
			
			//AGREGAR EL DOCUMENTO A LA FILA DE TIPO DE GUIA 200000 (linea de la guia)
			objBuilder.Append(intCodigoLinea_p.ToString());

			// A code with no matching case adds nothing after the prefix.
			switch (intCodigoLinea_p)
			{
				case 200000:
					//1-11->Codigo de la oficina que envia + Consecutivo de la guia
					strTexto=string.Concat(objFila_p["CODOFI"], objFila_p["CONGUI"]).PadRight(18);
					// This guide section is 271 characters when every value fits: id (18), type
					// letter (5), weight (8), LBS (3), USD (34), declared value (57), liquidation
					// value (40), date (77), four spaces and freight terms (25).
					objBuilder.Append(strTexto);

					//Documento
					if(objFila_p["NOMTIPENV"].ToString().ToUpper().IndexOf("DOCUMENTO") >= 0)
					{
						strTexto = "D";
					}
					else
					{
						strTexto = "N";
					}
					// Here the letter is D for a DOCUMENTO type and N otherwise, right-aligned in
					// five characters.
					strTexto=strTexto.PadLeft(5);
					objBuilder.Append(strTexto);

					//Kilogramos
					strTexto=System.Convert.ToString(System.Math.Ceiling(System.Convert.ToDouble(objFila_p["PESPAQ"]))).PadRight(5);
					// Example: PESPAQ 2.3 rounds up to 3, is padded right to five characters as "3
					// " and then left to eight, which leaves three leading spaces.
					strTexto=strTexto.PadLeft(8);
					objBuilder.Append(strTexto);

					//Unidad de peso
					strTexto="LBS";
					objBuilder.Append(strTexto);

					//Moneda
					strTexto="USD".PadLeft(34);
					objBuilder.Append(strTexto);

					//Peso cubico
					strTexto=System.Convert.ToString(System.Math.Round(System.Convert.ToDouble(objFila_p["VALDEC"]),1)*100).PadRight(10);
					// VALDEC is rounded to one decimal and multiplied by 100 to remove the decimal
					// point. For example, 12.46 gives 12.5 and then 1250, padded right to 10 and
					// then left to 57.
					strTexto=strTexto.PadLeft(57);
					objBuilder.Append(strTexto);

					//Valor DEC
					strTexto=System.Convert.ToString(System.Math.Round(
						(new ConceptoLiquidacionGuia((string)objFila_p["CODOFI"], (string)objFila_p["CONGUI"], 0).Valor), 1)*100).PadRight(9);
					// The second amount comes from ConceptoLiquidacionGuia for this office, guide
					// and 0, scaled the same way into 9 and then 40 characters. The (string) casts
					// require CODOFI and CONGUI to hold strings.
					strTexto=strTexto.PadLeft(40);
					objBuilder.Append(strTexto);

					//Fecha de emision cadena
					strTexto=System.Convert.ToDateTime(objFila_p["FECREGGUI"]).ToString("ddMMMyyyy").PadLeft(77);
					// The MMM part takes its month abbreviation from the current culture, so the
					// text depends on the culture of the process that writes the file.
					objBuilder.Append(strTexto);

					strTexto="".PadLeft(4);
					objBuilder.Append(strTexto);

					if (System.Convert.ToInt32(objFila_p["INDACESEG"])==1)
					{
						// F/D when INDACESEG is 1, otherwise P/P, right-aligned in 25 characters.
						strTexto="F/D";
					}
					else
					{
						strTexto="P/P";
					}
					objBuilder.Append(strTexto.PadLeft(25));
					break;
				case 202000:

					//inicio bytes
					strTexto=string.Concat(objFila_p["CODOFI"], objFila_p["CONGUI"]).PadRight(18);
					objBuilder.Append(strTexto.PadLeft(0));
        
					strTexto="1".PadRight(5);
					objBuilder.Append(strTexto.PadLeft(36));

					break;
				case 300000:

					// Sender block, with widths 12, 41, 35, 70, 48, 92 and 54 after the prefix:
					// the type code, sender name, street, origin city, phone, type name and the
					// sender name again. Each value is padded to its width and cut to it where
					// Substring is applied.
					strTexto=System.Convert.ToString(objFila_p["CODTIPENV"]).PadRight(4);
					objBuilder.Append(strTexto.PadLeft(12));

					strTexto=System.Convert.ToString(objFila_p["NOMCLI"])+ " " + System.Convert.ToString(objFila_p["APECLI"]);
					strTexto=strTexto.PadRight(35);
					strTexto=strTexto.Substring(0,35);
					objBuilder.Append(strTexto.PadLeft(41));

					strTexto=System.Convert.ToString(objFila_p["DIRCLI"]).PadRight(35).Substring(0,35);
					objBuilder.Append(strTexto);

					strTexto=new Ciudad(System.Convert.ToString(objFila_p["CODPAI"]),System.Convert.ToString(objFila_p["CODCIU"])).Nombre.PadRight(35).Substring(0,35);
					objBuilder.Append(strTexto.PadLeft(70));
					
					strTexto=System.Convert.ToString(objFila_p["TELCLI"]).PadRight(14).Substring(0,14);
					objBuilder.Append(strTexto.PadLeft(48));

					//Tipo de envio
					strTexto=System.Convert.ToString(objFila_p["NOMTIPENV"]).PadRight(16).Substring(0,16);
					objBuilder.Append(strTexto.PadLeft(92));

					//nombre del cliente
					strTexto=(System.Convert.ToString(objFila_p["NOMCLI"])+ " " + System.Convert.ToString(objFila_p["APECLI"])).PadRight(35).Substring(0,35);
					objBuilder.Append(strTexto.PadLeft(54));
	            
					break;
				case 400000:

					// Recipient block: the type code, the full name in 35 inside 41, the first 25
					// characters of the name, the street in 55, the city in 25 inside 40, and the
					// phone in 14 inside 58.
					strTexto=System.Convert.ToString(objFila_p["CODTIPENV"]).PadRight(4);
					objBuilder.Append(strTexto.PadLeft(12));

					strTexto=(System.Convert.ToString(objFila_p["NOMDES"])+ " " + System.Convert.ToString(objFila_p["APEDES"])).PadRight(35).Substring(0,35);
					objBuilder.Append(strTexto.PadLeft(41));

					// Padding to 35 before Substring(0,25) guarantees at least 25 characters, so a
					// short name cannot make Substring throw.
					strTexto=(System.Convert.ToString(objFila_p["NOMDES"])+ " " + System.Convert.ToString(objFila_p["APEDES"])).PadRight(35).Substring(0,25);
					objBuilder.Append(strTexto.PadLeft(25));

					strTexto=System.Convert.ToString(objFila_p["DIRDES"]).PadRight(55).Substring(0,55);
					objBuilder.Append(strTexto.PadLeft(55));

					strTexto=new Ciudad(System.Convert.ToString(objFila_p["CODPAIDES"]),System.Convert.ToString(objFila_p["CODCIUDES"])).Nombre.PadRight(25).Substring(0,25);
					objBuilder.Append(strTexto.PadLeft(40));
	            
					strTexto=System.Convert.ToString(objFila_p["TELDES"]).PadRight(14).Substring(0,14);
					objBuilder.Append(strTexto.PadLeft(58));

					break;
				case 500000:

                    
					// Content block: the type code padded to 3 inside 7, DESCON cut or padded to
					// exactly 30, and VALDEC scaled by 100 as in the guide section, padded to 11
					// inside 85.
					strTexto= System.Convert.ToString(objFila_p["CODTIPENV"]).PadRight(3);
					objBuilder.Append(strTexto.PadLeft(7));
					
					strTexto= System.Convert.ToString(objFila_p["DESCON"]).PadRight(30).Substring(0,30);
					objBuilder.Append(strTexto.PadLeft(30));
					
					strTexto= System.Convert.ToString(
						System.Math.Round(
							System.Convert.ToDouble(objFila_p["VALDEC"]),1)*100).PadRight(11);
					strTexto = strTexto.PadLeft(85);
                    
					objBuilder.Append(strTexto);

					break;
			
				case 501000:
                    
					strTexto= System.Convert.ToString(objFila_p["CODTIPENV"]).PadRight(3);
					objBuilder.Append(strTexto.PadLeft(7));
					
					strTexto= System.Convert.ToString(objFila_p["DESCON"]).PadRight(30).Substring(0,30);
					objBuilder.Append(strTexto.PadLeft(30));
					
					strTexto= System.Convert.ToString(System.Math.Round(System.Convert.ToDouble(objFila_p["VALDEC"]),1)*100).PadRight(11);
					strTexto = strTexto.PadLeft(85);
                    
					objBuilder.Append(strTexto);

					break;
			}

			return objBuilder.ToString();
		}


		/// <summary>
		/// Returns true only when the procedure's first value is exactly 1 for this instance's
		/// CodigoGuiaMaestra; any other integer gives false. The result is unboxed straight to int,
		/// so a missing row (null) or a non-int value throws instead of returning false.
		/// </summary>
		public bool YaExiste()
		{
			SqlConnection  objConexion		= new BDAcceso().GetConnectionPVentas();
			SqlCommand		objSqlCmd		= new SqlCommand("ENV_GETYAEXISTEGUIAMAESTRA", objConexion);
			objSqlCmd.CommandType			= CommandType.StoredProcedure;

			SqlParameter	objCODGUIMAE			= new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
			objCODGUIMAE.Value						= this.CodigoGuiaMaestra;
			objSqlCmd.Parameters.Add(objCODGUIMAE);


			objConexion.Open();

			if((int)objSqlCmd.ExecuteScalar() == 1)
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
		/// Returns the first value the procedure gives for a master guide code as text, or an empty
		/// string when there is no row. The procedure is executed once to test for null and again
		/// to read the value. A DBNull result passes that test and becomes an empty string through
		/// ToString.
		/// </summary>
		public static string GetDesGuiaMaestraSugerida(string CODGUIMAE)
		{
			SqlConnection  objConexion		= new BDAcceso().GetConnectionPVentas();
			SqlCommand		objSqlCmd		= new SqlCommand("ENV_GETDESGUIAMAESTRASUGERIDA", objConexion);
			objSqlCmd.CommandType			= CommandType.StoredProcedure;

			SqlParameter	objCODGUIMAE			= new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
			objCODGUIMAE.Value						= CODGUIMAE;
			objSqlCmd.Parameters.Add(objCODGUIMAE);


			
			objConexion.Open();

			string strNomEst = string.Empty;
			if (objSqlCmd.ExecuteScalar()!=null)
			{
				strNomEst		= objSqlCmd.ExecuteScalar().ToString();	
			}			
			objConexion.Close();
			return strNomEst;

		}

        /// <summary>
        /// Carga el combo de busqueda por Regional
        /// </summary>
        /// <param name="pConTodos">indica si incluye la opcion (todos) en el conbo.</param>
        /// <returns></returns>
        public static DataTable Distinct_Codregguimae(bool pConTodos)
        {
            SqlConnection objConexion = new BDAcceso().GetConnectionPVentas();
            SqlCommand objSqlCmd = new SqlCommand("ENV_DISTINCTCODREGGUIMAE", objConexion);
            objSqlCmd.CommandType = CommandType.StoredProcedure;            

            SqlDataAdapter objAdaptador = new SqlDataAdapter(objSqlCmd);
            DataSet objDatos = new DataSet();
            objAdaptador.Fill(objDatos, "Distinct_Codregguimae");

            if (pConTodos) {
                // ADICIONA LA OPCION TODOS
                DataRow NewRow = objDatos.Tables["Distinct_Codregguimae"].NewRow();
                NewRow.ItemArray = new Object[] { "(TODOS)" };               
                objDatos.Tables["Distinct_Codregguimae"].Rows.InsertAt(NewRow, 0);            
            }

            return objDatos.Tables["Distinct_Codregguimae"];            
        }

		public static DataTable Dian_SE(string strPais_p, string strRegional_p, string strDespachoRegional_p)
		{
			// Reads, through ENV_GETTODOSFTP, the rows for one country, master guide regional and
			// dispatch. Only the first result table is returned.
			SqlConnection  objConexion		= new BDAcceso().GetConnectionPVentas();
			SqlCommand      objSqlCmd		= new SqlCommand("ENV_GETTODOSFTP", objConexion);
			objSqlCmd.CommandType			= CommandType.StoredProcedure;

			SqlParameter	objCODPAI			= new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
			objCODPAI.Value						= strPais_p;
			objSqlCmd.Parameters.Add(objCODPAI);

			SqlParameter objCODREGGUIMAE		= new SqlParameter("@CODREGGUIMAE", SqlDbType.VarChar, 5);
			objCODREGGUIMAE.Value				= strRegional_p; 
			objSqlCmd.Parameters.Add(objCODREGGUIMAE);

			SqlParameter objCONDESREG			= new SqlParameter("@CONDESREG", SqlDbType.VarChar, 50);
			objCONDESREG.Value					= strDespachoRegional_p;
			objSqlCmd.Parameters.Add(objCONDESREG);

			SqlDataAdapter	objAdaptador	= new SqlDataAdapter(objSqlCmd);
			DataSet			objDatos		= new DataSet();
			objAdaptador.Fill(objDatos, "Dian_SE");
			return objDatos.Tables[0];
		}

	}
}
