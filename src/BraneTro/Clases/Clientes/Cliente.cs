/*
 * Maps one client record between an in-memory object and a SQL Server database, and offers static
 * helpers that list, search, deactivate, delete and export clients. Each loader builds a
 * stored-procedure command whose output parameters the procedure fills, runs it with
 * ExecuteNonQuery, then copies the output values into the private fields, skipping many DBNull
 * values so the field defaults survive. Insertar and Actualizar run the reverse path, sending the
 * fields as input parameters. Both, like the transaction-aware loader, can join a caller's
 * SqlTransaction instead of opening their own connection. Listing methods return DataSets or a
 * DataView filled by SqlDataAdapter, and GenerarArchivoFAA streams a reader of known clients into
 * an XML file.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace BraneTro.Clases.Clientes
{
	/// <summary>
	/// Holds one client's data as mutable fields behind plain properties. An instance is either
	/// created empty by the default constructor and filled by the caller before Insertar, or loaded
	/// from the database by one of the other constructors or by ClienteExterno. No setter checks
	/// its value, so lengths and ranges are enforced only where the database enforces them.
	/// </summary>
	public class Cliente
	{
		/// <summary>
		/// Database key of the client. It is 0 until a load or Insertar sets it, and the
		/// name-and-phone constructor leaves it at 0 when nothing matches, so callers test Codigo
		/// == 0 to detect "not found". Actualizar sends this value as the key of the row to update.
		/// </summary>
		private int intCodigo_l = 0 ;
		private string strApellidos_l = "";
		private string strNombres_l = "" ;
		/// <summary>
		/// Null until a loader builds it from the country and city outputs. Insertar and Actualizar
		/// read Pais, Codigo and Departamento from it, so an object made with the default
		/// constructor needs Ciudad set before either call, or they throw NullReferenceException
		/// before touching the database.
		/// </summary>
		private Clases.Administracion.Ciudad objCiudad_l = null;
		private string strCodigoPostal_l = "";
		private string strDireccion_l = "";
		private string strTelefono_l = "";
		private string strTelefono2_l = "";
		private string strCelular_l = "";
		private string strPOB_l = "";
		private string strIRS_l = "";
		private string strEIN_l = "";
		private string strEMail_l = "";
		private bool bolClienteConocido_l = false;
		private bool bolEnvioInfoFAA_l = false;
		private DateTime fecFechaVisita_l;
		private bool bolClienteCorporativo_l = false;
		private string strCuentaPUC_l = "";
		/// <summary>
		/// Creation user code. Insertar also copies it into intUsuarioModificacion_l, so a newly
		/// inserted row has the same user in both audit columns.
		/// </summary>
		private int intUsuarioCreracion_l = 0;
		/// <summary>
		/// Written only by the loaders and by Insertar, which stamps DateTime.Now just before
		/// sending. FechaCreacion exposes it without a setter.
		/// </summary>
		private DateTime fecFechaCreacion_l;
		private int intUsuarioModificacion_l = 0;
		/// <summary>
		/// Insertar copies the creation stamp into it, and Actualizar overwrites it with
		/// DateTime.Now before each update call. It is read-only from outside through
		/// FechaModificacion.
		/// </summary>
		private DateTime fecFechaModificacion_l;
		private DateTime fecFechaCumpleanos_l = DateTime.MinValue;
		private string strNombreCompania_l = "";
		private int intCodigoReferido_l = 0;
		private bool bolReciente_l = false;
        private string strPartida = "";
        private string strNombreCuenta = "";
        private string strLicenciaCliente = "";
        private string strIdentCliente = "";
        private bool bolEstadoCliente = true;
        private int intTipoIdentificacion = 1;
        private bool bolMostrarCliente = true;
        private string strDireccionOficina = string.Empty;
        private bool bol_isCliext = false;
        private long intID_PROFESION = 8; // -------OTRAS--------
        private long intID_HOBBIE = 29;   // ---VARIOS INTERESES---
        private int intCliext = 0;

        private string strACTIVIDADCOMERCIAL = "";
        private string strREPRESENTANTELEGAL = "";
        private string strGERENTE = "";
        private string strCONTACTO = "";
        private string strCARGO = "";
        private string strFAX = "";

        private bool blnIndicadorCorreo = false;

        //Indicador del tipo de liquidación. 
        //Si es TRUE K-Kilos BRIDEVEL - Si FALSE 1-Unidades CRONOS
        private bool blnIndicadorTipoLiquidacion = false;

        //La Propiedad(variable).ValIndicadorTipoLiquidacion, 
        //De BASE DE DATOS S6 - V6: NUMERO 1: CLIENTE UNIDAD, VARIABLE K: CLIENTE LIQUIDA EN KILOS (VIENTO)
        //Se ha creado con la variable ValIndicadorTipoLiquidacion para no afectar la logica de seleccionar (K)
        //Solo para cuando se muestre el valor A: Actalizar Cliente o I: Insertar Cliente
        //En el cliente Web. Esta dentro de las reglas de negocio que no se pueden tocar.
        private string ValIndicadorTipoLiquidacion = ""; 
        private bool blnValidadorsms = false;
        private bool blnValidadorclicorpliq = false;
        private double dblValorAduanal = 0;
        private double dblValorMinima = 0;

        private int intCampanna = 0;
		private int intMTarifa = 0;
		private int intTipoCliente = 1;
		private int intRegimenCliente = -1;
		private double dblValorConsolidado = 0;
		private bool blnFraccionamiento = false;
		private string strPlacre = string.Empty;
		private string strRetencion = string.Empty;

		#region Propiedades
		public int Codigo
		{
			get { return intCodigo_l; }
			set { intCodigo_l = value; }
		}

		public string Apellido
		{
			get { return strApellidos_l; }
			set { strApellidos_l = value; }
		}

		public string Nombre
		{
			get { return strNombres_l; }
			set { strNombres_l = value; }
		}

		/// <summary>
		/// Replacing the city changes which country, city and department codes the next Insertar or
		/// Actualizar sends, since they are read from this object at write time.
		/// </summary>
		public Clases.Administracion.Ciudad Ciudad
		{
			get { return objCiudad_l; }
			set { objCiudad_l = value; }
		}

		public string CodigoPostal
		{
			get { return strCodigoPostal_l; }
			set { strCodigoPostal_l = value; }
		}

		public string Direccion
		{
			get { return strDireccion_l; }
			set { strDireccion_l = value; }
		}

		public string Telefono
		{
			get { return strTelefono_l; }
			set { strTelefono_l = value; }
		}

		public string Telefono2
		{
			get { return strTelefono2_l; }
			set { strTelefono2_l = value; }
		}

		public string Celular
		{
			get { return strCelular_l; }
			set { strCelular_l = value; }
		}

		public string POB
		{
			get { return strPOB_l; }
			set { strPOB_l = value; }
		}

		public string IRS
		{
			get { return strIRS_l; }
			set { strIRS_l = value; }
		}

		public string EIN
		{
			get { return strEIN_l; }
			set { strEIN_l = value; }
		}

		public string EMail
		{
			get { return strEMail_l; }
			set { strEMail_l = value; }
		}

		public bool Conocido
		{
			get { return bolClienteConocido_l; }
			set { bolClienteConocido_l = value; }
		}

		public bool EnviadaInfoFAA
		{
			get { return bolEnvioInfoFAA_l; }
			set { bolEnvioInfoFAA_l = value; }
		}

		public DateTime FechaVisita
		{
			get { return fecFechaVisita_l; }
			set { fecFechaVisita_l = value; }
		}

		public bool Corporativo
		{
			get { return bolClienteCorporativo_l; }
			set { bolClienteCorporativo_l = value; }
		}

		public string CuentaPUC
		{
			get { return strCuentaPUC_l; }
			set { strCuentaPUC_l = value; }
		}

		public string Partida
		{
			get { return strPartida; }
			set { strPartida = value; }
		}

		public string NombreCuenta
		{
			get { return strNombreCuenta; }
			set { strNombreCuenta = value; }
		}

		public int UsuarioCreacion
		{
			get { return intUsuarioCreracion_l; }
			set { intUsuarioCreracion_l = value; }
		}

		/// <summary>
		/// No setter exists; the value comes from a loader or from Insertar's DateTime.Now stamp.
		/// </summary>
		public DateTime FechaCreacion
		{
			get { return fecFechaCreacion_l; }
		}

		public int UsuarioModificación
		{
			get { return intUsuarioModificacion_l; }
			set { intUsuarioModificacion_l = value; }
		}

		/// <summary>
		/// Read-only; Actualizar replaces the stored value with DateTime.Now each time it runs,
		/// before executing the command.
		/// </summary>
		public DateTime FechaModificacion
		{
			get { return fecFechaModificacion_l; }
		}

		/// <summary>
		/// Assign DateTime.MinValue to clear the birthday: both writers then send NULL instead of a
		/// date.
		/// </summary>
		public DateTime FechaCumpleanos
		{
			get { return fecFechaCumpleanos_l; }
			set { fecFechaCumpleanos_l = value; }
		}

		public string NombreCompañia
		{
			get { return strNombreCompania_l; }
			set { strNombreCompania_l = value; }
		}

		public int CodigoReferido
		{
			get { return intCodigoReferido_l; }
			set { intCodigoReferido_l = value; }
		}

		public bool Reciente
		{
			get { return bolReciente_l; }
			set { bolReciente_l = value; }
		}

		public string LicenciaConduccion
		{
			get { return strLicenciaCliente; }
			set { strLicenciaCliente = value; }
		}

		public string IdentificacionCliente
		{
			get { return strIdentCliente; }
			set { strIdentCliente = value; }
		}

		public bool Estado
		{
			get { return bolEstadoCliente; }
			set { bolEstadoCliente = value; }
		}

		public bool EstadoMostrar
		{
			get { return bolMostrarCliente; }
			set { bolMostrarCliente = value; }
		}

		public bool isCliext
		{
			get { return bol_isCliext; }
			set { bol_isCliext = value; }
		}

		public long ID_PROFESION
		{
			get { return intID_PROFESION; }
			set { intID_PROFESION = value; }
		}

		public long ID_HOBBIE
		{
			get { return intID_HOBBIE; }
			set { intID_HOBBIE = value; }
		}

		/// <summary>
		/// Set by the by-code constructors and by Insertar from the procedure's outputs; no writer
		/// sends it back.
		/// </summary>
		public int Cliext
		{
			get { return intCliext; }
			set { intCliext = value; }
		}

		public string ACTIVIDADCOMERCIAL
		{
			get { return strACTIVIDADCOMERCIAL; }
			set { strACTIVIDADCOMERCIAL = value; }
		}

		public string REPRESENTANTELEGAL
		{
			get { return strREPRESENTANTELEGAL; }
			set { strREPRESENTANTELEGAL = value; }
		}

		public string GERENTE
		{
			get { return strGERENTE; }
			set { strGERENTE = value; }
		}

		public string CONTACTO
		{
			get { return strCONTACTO; }
			set { strCONTACTO = value; }
		}

		public string CARGO
		{
			get { return strCARGO; }
			set { strCARGO = value; }
		}

		public string FAX
		{
			get { return strFAX; }
			set { strFAX = value; }
		}

		public int TipoIdentificacion
		{
			get { return intTipoIdentificacion; }
			set { intTipoIdentificacion = value; }
		}

		public string DireccionOficina
		{
			get { return strDireccionOficina; }
			set { strDireccionOficina = value; }
		}

		public bool IndicadorCorreo
		{
			get { return blnIndicadorCorreo; }
			set { blnIndicadorCorreo = value; }
		}

		public bool IndicadorTipoLiquidacion
		{
			get { return blnIndicadorTipoLiquidacion; }
			set { blnIndicadorTipoLiquidacion = value; }
		}

		public string ValidadorIndicadorTipoLiquidacion
		{
			get { return ValIndicadorTipoLiquidacion; }
			set { ValIndicadorTipoLiquidacion = value; }
		}

		public bool Validadorsms
		{
			get { return blnValidadorsms; }
			set { blnValidadorsms = value; }
		}

		/// <summary>
		/// The loaders assign through this setter rather than the field; the effect is the same
		/// because the setter only stores the value.
		/// </summary>
		public bool Validadorclicorpliq
		{
			get { return blnValidadorclicorpliq; }
			set { blnValidadorclicorpliq = value; }
		}

		public double ValorAduanal
		{
			get { return dblValorAduanal; }
			set { dblValorAduanal = value; }
		}

		public double ValorMinima
		{
			get { return dblValorMinima; }
			set { dblValorMinima = value; }
		}

		public int Campanna
		{
			get { return intCampanna; }
			set { intCampanna = value; }
		}

		public int MaestroTarifa
		{
			get { return intMTarifa; }
			set { intMTarifa = value; }
		}

		public int TipoCliente
		{
			get { return intTipoCliente; }
			set { intTipoCliente = value; }
		}

		public int RegimenCliente
		{
			get { return intRegimenCliente; }
			set { intRegimenCliente = value; }
		}

		public double ValorConsolidado
		{
			get { return dblValorConsolidado; }
			set { dblValorConsolidado = value; }
		}

		/// <summary>
		/// Written by the one-argument by-code constructor and read by Insertar; no other method
		/// uses it.
		/// </summary>
		public bool Fraccionamiento
		{
			get { return blnFraccionamiento; }
			set { blnFraccionamiento = value; }
		}

		public string Placre
		{
			get { return strPlacre; }
			set { strPlacre = value; }
		}

		public string Retencion
		{
			get { return strRetencion; }
			set { strRetencion = value; }
		}
		#endregion

		#region Constructor General de la clase
		/// <summary>
		/// Constructor General
		/// </summary>
		public Cliente()
		{
		}
		#endregion

		#region Constructor Personalizado
		/// <summary>
		/// Constructor personalizado de la clase con base de datos
		/// </summary>
		/// <param name="intCodigo_p">Código del cliente a consultar</param>
		/// <param name="pSqlTransaction"></param>
		public Cliente(int intCodigo_p, SqlTransaction pSqlTransaction = null)
		{
			// Connection choice: without a transaction a fresh connection comes from BDAcceso and
			// is opened and closed here; with one, the command borrows the transaction's already
			// open connection and leaves it open for the caller. Because C# prefers the overload
			// needing no default arguments, new Cliente(code) binds to the one-argument
			// constructor below, and this one runs only when a second argument, even null, is
			// given.
			SqlConnection con = null;
			if (pSqlTransaction == null)
			{
				BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
				con = _acceso.GetConnectionPVentas();
			}
			else
				con = pSqlTransaction.Connection;
			// CLI_GETCLIENTE returns the client through output parameters rather than a result
			// set, which is why ExecuteNonQuery suffices. Every string output carries an explicit
			// size, which ADO.NET requires for variable-length output parameters.
			SqlCommand comando = new SqlCommand("CLI_GETCLIENTE", con);
			comando.CommandType = CommandType.StoredProcedure;
			// The client code is the only input; all parameters after it are outputs the procedure
			// fills.
			SqlParameter parametro0 = new SqlParameter("@CODCLI", SqlDbType.Int);
			parametro0.Value = intCodigo_p;
			comando.Parameters.Add(parametro0);
			SqlParameter parametro1 = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
			parametro1.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro1);
			SqlParameter parametro2 = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
			parametro2.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro2);
			SqlParameter parametro3 = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
			parametro3.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro3);
			SqlParameter parametro4 = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
			parametro4.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro4);
			SqlParameter parametro5 = new SqlParameter("@CODDEP", SqlDbType.Int);
			parametro5.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro5);
			SqlParameter parametro6 = new SqlParameter("@ABRDEP", SqlDbType.VarChar, 5);
			parametro6.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro6);
			SqlParameter parametro7 = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
			parametro7.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro7);
			SqlParameter parametro8 = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
			parametro8.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro8);
			SqlParameter parametro9 = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
			parametro9.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro9);
			SqlParameter parametro10 = new SqlParameter("@TELCLI2", SqlDbType.VarChar, 50);
			parametro10.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro10);
			SqlParameter parametro11 = new SqlParameter("@CELCLI", SqlDbType.VarChar, 50);
			parametro11.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro11);
			SqlParameter parametro12 = new SqlParameter("@POBCLI", SqlDbType.VarChar, 50);
			parametro12.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro12);
			SqlParameter parametro13 = new SqlParameter("@IRSCLI", SqlDbType.VarChar, 50);
			parametro13.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro13);
			SqlParameter parametro14 = new SqlParameter("@EINCLI", SqlDbType.VarChar, 10);
			parametro14.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro14);
			SqlParameter parametro15 = new SqlParameter("@CORELECLI", SqlDbType.VarChar, 100);
			parametro15.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro15);
			SqlParameter parametro16 = new SqlParameter("@INDCLICON", SqlDbType.Bit);
			parametro16.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro16);
			SqlParameter parametro17 = new SqlParameter("@ENVFAACLI", SqlDbType.Bit);
			parametro17.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro17);
			SqlParameter parametro18 = new SqlParameter("@INDCLICOR", SqlDbType.Bit);
			parametro18.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro18);
			SqlParameter parametro19 = new SqlParameter("@PUCCLI", SqlDbType.VarChar, 50);
			parametro19.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro19);
			SqlParameter parametro20 = new SqlParameter("@FECVISCLI", SqlDbType.DateTime);
			parametro20.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro20);
			SqlParameter parametro21 = new SqlParameter("@CODUSUCRE", SqlDbType.Int);
			parametro21.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro21);
			SqlParameter parametro22 = new SqlParameter("@FECCRECLI", SqlDbType.DateTime);
			parametro22.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro22);
			SqlParameter parametro23 = new SqlParameter("@CODUSUMOD", SqlDbType.Int);
			parametro23.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro23);
			SqlParameter parametro24 = new SqlParameter("@FECMODCLI", SqlDbType.DateTime);
			parametro24.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro24);
			SqlParameter parametro25 = new SqlParameter("@FECHA_CUMPLEANOS", SqlDbType.SmallDateTime);
			parametro25.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro25);
			SqlParameter parametro26 = new SqlParameter("@NOMBRE_COMPANIA", SqlDbType.VarChar, 100);
			parametro26.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro26);
			SqlParameter parametro27 = new SqlParameter("@RECIENTE", SqlDbType.Bit);
			parametro27.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro27);
			SqlParameter parametro28 = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
			parametro28.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro28);
			SqlParameter parametro29 = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
			parametro29.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro29);
			SqlParameter parametro30 = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
			parametro30.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro30);
			SqlParameter parametro31 = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
			parametro31.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro31);
			SqlParameter parametro32 = new SqlParameter("@INDCLIEST", SqlDbType.Bit);
			parametro32.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro32);
			SqlParameter parametro33 = new SqlParameter("@INDCLIACT", SqlDbType.Bit);
			parametro33.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro33);
			SqlParameter parametro35 = new SqlParameter("@CLIEXT", SqlDbType.Int);
			parametro35.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro35);
			SqlParameter parametro36 = new SqlParameter("@ID_PROFESION", SqlDbType.Int);
			parametro36.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro36);
			SqlParameter parametro37 = new SqlParameter("@ID_HOBBIE", SqlDbType.Int);
			parametro37.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro37);
			SqlParameter parametro38 = new SqlParameter("@ACTIVIDADCOMERCIAL", SqlDbType.VarChar, 100);
			parametro38.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro38);
			SqlParameter parametro39 = new SqlParameter("@REPRESENTANTELEGAL", SqlDbType.VarChar, 100);
			parametro39.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro39);
			SqlParameter parametro40 = new SqlParameter("@GERENTE", SqlDbType.VarChar, 100);
			parametro40.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro40);
			SqlParameter parametro41 = new SqlParameter("@CONTACTO", SqlDbType.VarChar, 100);
			parametro41.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro41);
			SqlParameter parametro42 = new SqlParameter("@CARGO", SqlDbType.VarChar, 100);
			parametro42.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro42);
			SqlParameter parametro43 = new SqlParameter("@FAX", SqlDbType.VarChar, 50);
			parametro43.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro43);
			SqlParameter parametro44 = new SqlParameter("@TIPOIDENTIFICACION", SqlDbType.Int);
			parametro44.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro44);
			SqlParameter parametro45 = new SqlParameter("@DIROFICLI", SqlDbType.VarChar, 100);
			parametro45.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro45);
			SqlParameter parametro46 = new SqlParameter("@INDCORREO", SqlDbType.Bit);
			parametro46.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro46);
			// Comes back as a one-character string that is stored in ValIndicadorTipoLiquidacion,
			// not in the boolean liquidation flag.
			SqlParameter parametro47 = new SqlParameter("@INDTIPOLIQ", SqlDbType.Char, 1);
			parametro47.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro47);
			SqlParameter parametro48 = new SqlParameter("@INDSMS", SqlDbType.Bit);
			parametro48.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro48);
			SqlParameter parametro49 = new SqlParameter("@INDCLICORPLIQ", SqlDbType.Bit);
			parametro49.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro49);
			SqlParameter parametro50 = new SqlParameter("@VALADUANAL", SqlDbType.Float);
			parametro50.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro50);
			SqlParameter parametro51 = new SqlParameter("@VALMINIMA", SqlDbType.Float);
			parametro51.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro51);
			// This variant declares no @VALCONSOLIDACION or @FRACCIONAMIENTO, so ValorConsolidado
			// and Fraccionamiento keep their defaults here, and the parameter variables after
			// @VALMINIMA are numbered one lower than in the one-argument constructor.
			SqlParameter parametro52 = new SqlParameter("@ID_CAMPANNA", SqlDbType.Int);
			parametro52.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro52);
			SqlParameter parametro53 = new SqlParameter("@ID_MTARIFA", SqlDbType.Int);
			parametro53.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro53);
			SqlParameter parametro54 = new SqlParameter("@ID_TIPOCLIENTE", SqlDbType.Int);
			parametro54.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro54);
			SqlParameter parametro55 = new SqlParameter("@ID_REGIMENCLIENTE", SqlDbType.Int);
			parametro55.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro55);
			try
			{
				// With a transaction the command has to be enlisted explicitly; SqlCommand refuses
				// to run on a connection with a pending local transaction when its Transaction
				// property is not set.
				if (pSqlTransaction == null)
					con.Open();
				else
					comando.Transaction = pSqlTransaction;

				// Output values exist only after execution, so all reads of parametroN.Value must
				// follow this call.
				comando.ExecuteNonQuery();
				// Output values stay on the SqlParameter objects after the connection closes, so
				// closing before copying them is fine; with a caller's transaction the connection
				// stays open.
				if (pSqlTransaction == null)
					con.Close();
				// Asignar los datos a las variables locales
				intCodigo_l = intCodigo_p;
				// Unguarded string outputs are copied with ToString, and DBNull.ToString() yields
				// an empty string, so these fields become "" rather than null when the column is
				// NULL.
				strApellidos_l = parametro1.Value.ToString();
				if (parametro2.Value != DBNull.Value)	// Nombre 
					strNombres_l = parametro2.Value.ToString();
				// Ciudad
				string strPais = parametro3.Value.ToString();
				string strCiudad = parametro4.Value.ToString();
				// Rebuilds the city object from the country and city codes; Insertar and
				// Actualizar later read the codes and the department back from it.
				objCiudad_l = new Clases.Administracion.Ciudad(strPais, strCiudad);
				strCodigoPostal_l = parametro7.Value.ToString();
				strDireccion_l = parametro8.Value.ToString();
				strTelefono_l = parametro9.Value.ToString();
				strTelefono2_l = parametro10.Value.ToString();
				strCelular_l = parametro11.Value.ToString();
				strPOB_l = parametro12.Value.ToString();
				strIRS_l = parametro13.Value.ToString();
				strEIN_l = parametro14.Value.ToString();
				strEMail_l = parametro15.Value.ToString();
				// A Bit output arrives as a bool whose ToString gives "True" or "False", which
				// Convert.ToBoolean parses back. The DBNull guard keeps the field's false default
				// for a NULL column.
				if (parametro16.Value != DBNull.Value)	// Cliente Conocido
					bolClienteConocido_l = Convert.ToBoolean(parametro16.Value.ToString());
				if (parametro17.Value != DBNull.Value)	// Envio Información FAA
					bolEnvioInfoFAA_l = Convert.ToBoolean(parametro17.Value.ToString());
				if (parametro18.Value != DBNull.Value)	// Cliente Corporativo
					bolClienteCorporativo_l = Convert.ToBoolean(parametro18.Value.ToString());
				if (parametro27.Value != DBNull.Value)	// Reciente
					bolReciente_l = Convert.ToBoolean(parametro27.Value.ToString());
				strCuentaPUC_l = parametro19.Value.ToString();
				// Dates are turned into a string in the current culture and parsed back by
				// Convert.ToDateTime. A NULL leaves default(DateTime), which the writers treat as
				// "no date".
				if (parametro20.Value != DBNull.Value)	// Fecha Última Visita
					fecFechaVisita_l = Convert.ToDateTime(parametro20.Value.ToString());
				if (parametro21.Value != DBNull.Value)	// Usuario Creación
					intUsuarioCreracion_l = Convert.ToInt32(parametro21.Value.ToString());
				if (parametro22.Value != DBNull.Value)	// Fecha Creación
					fecFechaCreacion_l = Convert.ToDateTime(parametro22.Value.ToString());
				if (parametro23.Value != DBNull.Value)	// Usuario Modificacion
					intUsuarioModificacion_l = Convert.ToInt32(parametro23.Value.ToString());
				if (parametro24.Value != DBNull.Value)	// Fehca Modificación
					fecFechaModificacion_l = Convert.ToDateTime(parametro24.Value.ToString());
				if (parametro25.Value != DBNull.Value)	//Fecha Cumpleaños Cliente
					fecFechaCumpleanos_l = Convert.ToDateTime(parametro25.Value.ToString());
				// Nombre Compañia Cliente
				strNombreCompania_l = parametro26.Value.ToString();
				strPartida = parametro28.Value.ToString();
				strNombreCuenta = parametro29.Value.ToString();
				strIdentCliente = parametro31.Value.ToString();
				strLicenciaCliente = parametro30.Value.ToString();
				// The unboxing casts need exactly bool and int, which is what Bit and Int outputs
				// give; NULL is skipped, so both flags keep their true defaults.
				if (parametro32.Value != DBNull.Value)	// Estado Activo Inactivo
					bolEstadoCliente = (bool)parametro32.Value;
				if (parametro33.Value != DBNull.Value)	// Mostrar Oculto Cliente en Listados
					bolMostrarCliente = (bool)parametro33.Value;
				if (parametro35.Value != DBNull.Value)	// Cliext en listados
					intCliext = (int)parametro35.Value;
				// On NULL the profession and hobby keep their defaults of 8 and 29, which Insertar
				// would send back unchanged.
				if (parametro36.Value != DBNull.Value) 
					intID_PROFESION = Convert.ToInt32(parametro36.Value);
				if (parametro37.Value != DBNull.Value) 
					intID_HOBBIE = Convert.ToInt32(parametro37.Value);

				// Commercial fields are copied without DBNull checks, so a NULL column becomes an
				// empty string.
				strACTIVIDADCOMERCIAL = parametro38.Value.ToString();
				strREPRESENTANTELEGAL = parametro39.Value.ToString();
				strGERENTE = parametro40.Value.ToString();
				strCONTACTO = parametro41.Value.ToString();
				strCARGO = parametro42.Value.ToString();
				strFAX = parametro43.Value.ToString();
				if (parametro44.Value != DBNull.Value)
					intTipoIdentificacion = Convert.ToInt32(parametro44.Value.ToString());
				if (parametro45.Value != DBNull.Value)
					strDireccionOficina = parametro45.Value.ToString();
				if (parametro46.Value != DBNull.Value)
					blnIndicadorCorreo = Convert.ToBoolean(parametro46.Value.ToString());
				// The character is stored as text only; IndicadorTipoLiquidacion is not derived
				// from it.
				if (parametro47.Value != DBNull.Value)
					ValIndicadorTipoLiquidacion = Convert.ToString(parametro47.Value.ToString());
				if (parametro48.Value != DBNull.Value)
					blnValidadorsms = Convert.ToBoolean(parametro48.Value.ToString());
				// Goes through the Validadorclicorpliq setter, which only stores the value.
				if (parametro49.Value != DBNull.Value)
					Validadorclicorpliq = Convert.ToBoolean(parametro49.Value.ToString());
				if (parametro50.Value != DBNull.Value)
					dblValorAduanal = Convert.ToDouble(parametro50.Value.ToString());
				if (parametro51.Value != DBNull.Value)
					dblValorMinima = Convert.ToDouble(parametro51.Value.ToString());
				if (parametro52.Value != DBNull.Value)
					intCampanna = Convert.ToInt32(parametro52.Value.ToString());
				if (parametro53.Value != DBNull.Value)
					intMTarifa = Convert.ToInt32(parametro53.Value.ToString());
				if (parametro54.Value != DBNull.Value)
					intTipoCliente = Convert.ToInt32(parametro54.Value.ToString());
				if (parametro55.Value != DBNull.Value)
					intRegimenCliente = Convert.ToInt32(parametro55.Value.ToString());
			}
			catch (Exception err)
			{
				// Any failure from execution or from converting an output reaches the caller, so a
				// failed load never hands out a partly built object.
				throw err;
			}
		}

		#endregion

		#region Constructor Personalizado con DAAB
		/// <summary>
		/// Constructor personalizado de la clase con DAAB
		/// </summary>
		/// <param name="intCodigo_p">Código del cliente a consultar</param>
		public Cliente(int intCodigo_p)
		{
			#region Creación de Objectos necesarios
			// Always opens its own connection from BDAcceso; this is the overload that a
			// single-argument new Cliente(code) binds to.
			BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection con = _acceso.GetConnectionPVentas();
			SqlCommand comando = new SqlCommand("CLI_GETCLIENTE", con);
			comando.CommandType = CommandType.StoredProcedure;
			#endregion

			#region Parámetros CLI_GETCLIENTE
			SqlParameter parametro0 = new SqlParameter("@CODCLI", SqlDbType.Int);
			parametro0.Value = intCodigo_p;
			comando.Parameters.Add(parametro0);
			SqlParameter parametro1 = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
			parametro1.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro1);
			SqlParameter parametro2 = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
			parametro2.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro2);
			SqlParameter parametro3 = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
			parametro3.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro3);
			SqlParameter parametro4 = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
			parametro4.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro4);
			SqlParameter parametro5 = new SqlParameter("@CODDEP", SqlDbType.Int);
			parametro5.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro5);
			SqlParameter parametro6 = new SqlParameter("@ABRDEP", SqlDbType.VarChar, 5);
			parametro6.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro6);
			SqlParameter parametro7 = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
			parametro7.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro7);
			SqlParameter parametro8 = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
			parametro8.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro8);
			SqlParameter parametro9 = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
			parametro9.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro9);
			SqlParameter parametro10 = new SqlParameter("@TELCLI2", SqlDbType.VarChar, 50);
			parametro10.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro10);
			SqlParameter parametro11 = new SqlParameter("@CELCLI", SqlDbType.VarChar, 50);
			parametro11.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro11);
			SqlParameter parametro12 = new SqlParameter("@POBCLI", SqlDbType.VarChar, 50);
			parametro12.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro12);
			SqlParameter parametro13 = new SqlParameter("@IRSCLI", SqlDbType.VarChar, 50);
			parametro13.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro13);
			SqlParameter parametro14 = new SqlParameter("@EINCLI", SqlDbType.VarChar, 10);
			parametro14.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro14);
			SqlParameter parametro15 = new SqlParameter("@CORELECLI", SqlDbType.VarChar, 100);
			parametro15.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro15);
			SqlParameter parametro16 = new SqlParameter("@INDCLICON", SqlDbType.Bit);
			parametro16.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro16);
			SqlParameter parametro17 = new SqlParameter("@ENVFAACLI", SqlDbType.Bit);
			parametro17.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro17);
			SqlParameter parametro18 = new SqlParameter("@INDCLICOR", SqlDbType.Bit);
			parametro18.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro18);
			SqlParameter parametro19 = new SqlParameter("@PUCCLI", SqlDbType.VarChar, 50);
			parametro19.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro19);
			SqlParameter parametro20 = new SqlParameter("@FECVISCLI", SqlDbType.DateTime);
			parametro20.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro20);
			SqlParameter parametro21 = new SqlParameter("@CODUSUCRE", SqlDbType.Int);
			parametro21.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro21);
			SqlParameter parametro22 = new SqlParameter("@FECCRECLI", SqlDbType.DateTime);
			parametro22.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro22);
			SqlParameter parametro23 = new SqlParameter("@CODUSUMOD", SqlDbType.Int);
			parametro23.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro23);
			SqlParameter parametro24 = new SqlParameter("@FECMODCLI", SqlDbType.DateTime);
			parametro24.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro24);
			SqlParameter parametro25 = new SqlParameter("@FECHA_CUMPLEANOS", SqlDbType.SmallDateTime);
			parametro25.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro25);
			SqlParameter parametro26 = new SqlParameter("@NOMBRE_COMPANIA", SqlDbType.VarChar, 100);
			parametro26.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro26);
			SqlParameter parametro27 = new SqlParameter("@RECIENTE", SqlDbType.Bit);
			parametro27.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro27);
			SqlParameter parametro28 = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
			parametro28.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro28);
			SqlParameter parametro29 = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
			parametro29.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro29);
			SqlParameter parametro30 = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
			parametro30.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro30);
			SqlParameter parametro31 = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
			parametro31.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro31);
			SqlParameter parametro32 = new SqlParameter("@INDCLIEST", SqlDbType.Bit);
			parametro32.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro32);
			SqlParameter parametro33 = new SqlParameter("@INDCLIACT", SqlDbType.Bit);
			parametro33.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro33);
			SqlParameter parametro35 = new SqlParameter("@CLIEXT", SqlDbType.Int);
			parametro35.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro35);
			SqlParameter parametro36 = new SqlParameter("@ID_PROFESION", SqlDbType.Int);
			parametro36.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro36);
			SqlParameter parametro37 = new SqlParameter("@ID_HOBBIE", SqlDbType.Int);
			parametro37.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro37);
			SqlParameter parametro38 = new SqlParameter("@ACTIVIDADCOMERCIAL", SqlDbType.VarChar, 100);
			parametro38.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro38);
			SqlParameter parametro39 = new SqlParameter("@REPRESENTANTELEGAL", SqlDbType.VarChar, 100);
			parametro39.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro39);
			SqlParameter parametro40 = new SqlParameter("@GERENTE", SqlDbType.VarChar, 100);
			parametro40.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro40);
			SqlParameter parametro41 = new SqlParameter("@CONTACTO", SqlDbType.VarChar, 100);
			parametro41.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro41);
			SqlParameter parametro42 = new SqlParameter("@CARGO", SqlDbType.VarChar, 100);
			parametro42.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro42);
			SqlParameter parametro43 = new SqlParameter("@FAX", SqlDbType.VarChar, 50);
			parametro43.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro43);
			SqlParameter parametro44 = new SqlParameter("@TIPOIDENTIFICACION", SqlDbType.Int);
			parametro44.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro44);
			SqlParameter parametro45 = new SqlParameter("@DIROFICLI", SqlDbType.VarChar, 100);
			parametro45.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro45);
			SqlParameter parametro46 = new SqlParameter("@INDCORREO", SqlDbType.Bit);
			parametro46.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro46);
			SqlParameter parametro47 = new SqlParameter("@INDTIPOLIQ", SqlDbType.Char,1);
			parametro47.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro47);
			SqlParameter parametro48 = new SqlParameter("@INDSMS", SqlDbType.Bit);
			parametro48.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro48);
			SqlParameter parametro49 = new SqlParameter("@INDCLICORPLIQ", SqlDbType.Bit);
			parametro49.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro49);
			SqlParameter parametro50 = new SqlParameter("@VALADUANAL", SqlDbType.Float);
			parametro50.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro50);
			SqlParameter parametro51 = new SqlParameter("@VALMINIMA", SqlDbType.Float);
			parametro51.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro51);
			// Unlike the transaction-aware constructor, this one also declares @VALCONSOLIDACION
			// and @FRACCIONAMIENTO, so only clients loaded here carry ValorConsolidado and
			// Fraccionamiento from the database.
			SqlParameter parametro52 = new SqlParameter("@VALCONSOLIDACION", SqlDbType.Float);
			parametro52.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro52);
			SqlParameter parametro53 = new SqlParameter("@ID_CAMPANNA", SqlDbType.Int);
			parametro53.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro53);
			SqlParameter parametro54 = new SqlParameter("@ID_MTARIFA", SqlDbType.Int);
			parametro54.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro54);
			SqlParameter parametro55 = new SqlParameter("@ID_TIPOCLIENTE", SqlDbType.Int);
			parametro55.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro55);
			SqlParameter parametro56 = new SqlParameter("@ID_REGIMENCLIENTE", SqlDbType.Int);
			parametro56.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro56);
			SqlParameter parametro57 = new SqlParameter("@FRACCIONAMIENTO", SqlDbType.Bit);
			parametro57.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro57);
			#endregion

			try
			{
				//Editar los Datos
				con.Open();
				// Output values are filled by this call; the copy below depends on it having run.
				comando.ExecuteNonQuery();
				con.Close();
				// Asignar los datos a las variables locales
				intCodigo_l = intCodigo_p;
				// The copy mirrors the transaction-aware constructor: unguarded strings turn NULL
				// into "", guarded values keep their defaults on NULL.
				strApellidos_l = parametro1.Value.ToString();
				if (parametro2.Value != DBNull.Value)	// Nombre 
					strNombres_l = parametro2.Value.ToString();
				// Ciudad
				string strPais = parametro3.Value.ToString();
				string strCiudad = parametro4.Value.ToString();
				objCiudad_l = new Clases.Administracion.Ciudad(strPais, strCiudad);
				strCodigoPostal_l = parametro7.Value.ToString();
				strDireccion_l = parametro8.Value.ToString();
				strTelefono_l = parametro9.Value.ToString();
				strTelefono2_l = parametro10.Value.ToString();
				strCelular_l = parametro11.Value.ToString();
				strPOB_l = parametro12.Value.ToString();
				strIRS_l = parametro13.Value.ToString();
				strEIN_l = parametro14.Value.ToString();
				strEMail_l = parametro15.Value.ToString();
				if (parametro16.Value != DBNull.Value)	// Cliente Conocido
					bolClienteConocido_l = Convert.ToBoolean(parametro16.Value.ToString());
				if (parametro17.Value != DBNull.Value)	// Envio Información FAA
					bolEnvioInfoFAA_l = Convert.ToBoolean(parametro17.Value.ToString());
				if (parametro18.Value != DBNull.Value)	// Cliente Corporativo
					bolClienteCorporativo_l = Convert.ToBoolean(parametro18.Value.ToString());
				if (parametro27.Value != DBNull.Value)	// Reciente
					bolReciente_l = Convert.ToBoolean(parametro27.Value.ToString());
				strCuentaPUC_l = parametro19.Value.ToString();
				if (parametro20.Value != DBNull.Value)	// Fecha Última Visita
					fecFechaVisita_l = Convert.ToDateTime(parametro20.Value.ToString());
				if (parametro21.Value != DBNull.Value)	// Usuario Creación
					intUsuarioCreracion_l = Convert.ToInt32(parametro21.Value.ToString());
				if (parametro22.Value != DBNull.Value)	// Fecha Creación
					fecFechaCreacion_l = Convert.ToDateTime(parametro22.Value.ToString());
				if (parametro23.Value != DBNull.Value)	// Usuario Modificacion
					intUsuarioModificacion_l = Convert.ToInt32(parametro23.Value.ToString());
				if (parametro24.Value != DBNull.Value)	// Fehca Modificación
					fecFechaModificacion_l = Convert.ToDateTime(parametro24.Value.ToString());
				if (parametro25.Value != DBNull.Value)	//Fecha Cumpleaños Cliente
					fecFechaCumpleanos_l = Convert.ToDateTime(parametro25.Value.ToString());
				// Nombre Compañia Cliente
				strNombreCompania_l = parametro26.Value.ToString();
				strPartida = parametro28.Value.ToString();
				strNombreCuenta = parametro29.Value.ToString();
				strIdentCliente = parametro31.Value.ToString();
				strLicenciaCliente = parametro30.Value.ToString();
				if (parametro32.Value != DBNull.Value)	// Estado Activo Inactivo
					bolEstadoCliente = (bool)parametro32.Value;
				if (parametro33.Value != DBNull.Value)	// Mostrar Oculto Cliente en Listados
					bolMostrarCliente = (bool)parametro33.Value;
				if (parametro35.Value != DBNull.Value)	// Cliext en listados
					intCliext = (int)parametro35.Value;
				if (parametro36.Value != DBNull.Value) 
					intID_PROFESION = Convert.ToInt32(parametro36.Value);
				if (parametro37.Value != DBNull.Value) 
					intID_HOBBIE = Convert.ToInt32(parametro37.Value);
				// -------------COMERCIALES-------------
				strACTIVIDADCOMERCIAL = parametro38.Value.ToString();
				strREPRESENTANTELEGAL = parametro39.Value.ToString();
				strGERENTE = parametro40.Value.ToString();
				strCONTACTO = parametro41.Value.ToString();
				strCARGO = parametro42.Value.ToString();
				strFAX = parametro43.Value.ToString();
				if (parametro44.Value != DBNull.Value)
					intTipoIdentificacion = Convert.ToInt32(parametro44.Value.ToString());
				if (parametro45.Value != DBNull.Value)
					strDireccionOficina = parametro45.Value.ToString();
				if (parametro46.Value != DBNull.Value)
					blnIndicadorCorreo = Convert.ToBoolean(parametro46.Value.ToString());
				if (parametro47.Value != DBNull.Value)
					ValIndicadorTipoLiquidacion = Convert.ToString(parametro47.Value.ToString());
				if (parametro48.Value != DBNull.Value)
					blnValidadorsms = Convert.ToBoolean(parametro48.Value.ToString());
				if (parametro49.Value != DBNull.Value)
					Validadorclicorpliq = Convert.ToBoolean(parametro49.Value.ToString());
				if (parametro50.Value != DBNull.Value)
					dblValorAduanal = Convert.ToDouble(parametro50.Value.ToString());
				if (parametro51.Value != DBNull.Value)
					dblValorMinima = Convert.ToDouble(parametro51.Value.ToString());
				// Only this loader fills ValorConsolidado; Insertar and Actualizar send it back as
				// @VALCONSOLIDACION.
				if (parametro52.Value != DBNull.Value)
					dblValorConsolidado = Convert.ToDouble(parametro52.Value.ToString());
				if (parametro53.Value != DBNull.Value)
					intCampanna = Convert.ToInt32(parametro53.Value.ToString());
				if (parametro54.Value != DBNull.Value)
					intMTarifa = Convert.ToInt32(parametro54.Value.ToString());				
				if (parametro55.Value != DBNull.Value)
					intTipoCliente = Convert.ToInt32(parametro55.Value.ToString());
				if (parametro56.Value != DBNull.Value)
					intRegimenCliente = Convert.ToInt32(parametro56.Value.ToString());
				// Assigned through the Fraccionamiento property; Insertar is the only writer that
				// sends this flag back.
				if (parametro57.Value != DBNull.Value)
					Fraccionamiento = Convert.ToBoolean(parametro57.Value.ToString());
			}
			catch (Exception err)
			{
				// Rethrows any failure from opening, executing or converting, so the constructor
				// either completes or returns no object.
				throw err;
			}
		}

		/// <summary>
		/// Constructor personalizado de la clase con DAAB
		/// </summary>
		/// <param name="intCodigoClienteExterno_p">Código del cliente a consultar en la tabla de clientes externos de la Base de datos</param>
		public void ClienteExterno(int intCodigoClienteExterno_p)
		{
			#region Creación de Objectos necesarios
			// Works as a loader on an existing instance rather than as a constructor: it
			// overwrites the current object's fields with the client found by its external code.
			// Fields this procedure does not return, such as profession, hobby, tariff and the
			// customs values, keep whatever the instance already held.
			BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection con = _acceso.GetConnectionPVentas();
			SqlCommand comando = new SqlCommand("CLI_GETCLIENTEEXTERNO", con);
			comando.CommandType = CommandType.StoredProcedure;
			#endregion

			#region Parámetros CLI_GETCLIENTEEXTERNO
			// The external code is the input; @CODCLI is declared further down as an output
			// carrying the resolved client code.
			SqlParameter parametro0 = new SqlParameter("@CLIEXT", SqlDbType.Int); //Código Cliente Externo
			parametro0.Value = intCodigoClienteExterno_p;
			comando.Parameters.Add(parametro0); //0
			SqlParameter parametro1 = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
			parametro1.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro1); //1
			SqlParameter parametro2 = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
			parametro2.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro2); //2
			SqlParameter parametro3 = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
			parametro3.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro3); //3
			SqlParameter parametro4 = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
			parametro4.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro4); //4
			SqlParameter parametro5 = new SqlParameter("@CODDEP", SqlDbType.Int);
			parametro5.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro5); //5
			SqlParameter parametro6 = new SqlParameter("@ABRDEP", SqlDbType.VarChar, 5);
			parametro6.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro6); //6
			SqlParameter parametro7 = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
			parametro7.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro7); //7
			SqlParameter parametro8 = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
			parametro8.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro8); //8
			SqlParameter parametro9 = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
			parametro9.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro9); //9
			SqlParameter parametro10 = new SqlParameter("@TELCLI2", SqlDbType.VarChar, 50);
			parametro10.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro10); //10
			SqlParameter parametro11 = new SqlParameter("@CELCLI", SqlDbType.VarChar, 50);
			parametro11.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro11); //11
			SqlParameter parametro12 = new SqlParameter("@POBCLI", SqlDbType.VarChar, 50);
			parametro12.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro12); //12
			SqlParameter parametro13 = new SqlParameter("@IRSCLI", SqlDbType.VarChar, 50);
			parametro13.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro13); //13
			SqlParameter parametro14 = new SqlParameter("@EINCLI", SqlDbType.VarChar, 10);
			parametro14.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro14); //14
			SqlParameter parametro15 = new SqlParameter("@CORELECLI", SqlDbType.VarChar, 100);
			parametro15.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro15); //15
			SqlParameter parametro16 = new SqlParameter("@INDCLICON", SqlDbType.Bit);
			parametro16.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro16); //16
			SqlParameter parametro17 = new SqlParameter("@ENVFAACLI", SqlDbType.Bit);
			parametro17.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro17); //17
			SqlParameter parametro18 = new SqlParameter("@INDCLICOR", SqlDbType.Bit);
			parametro18.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro18); //18
			SqlParameter parametro19 = new SqlParameter("@PUCCLI", SqlDbType.VarChar, 50);
			parametro19.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro19); //19
			SqlParameter parametro20 = new SqlParameter("@FECVISCLI", SqlDbType.DateTime);
			parametro20.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro20); //20
			SqlParameter parametro21 = new SqlParameter("@CODUSUCRE", SqlDbType.Int);
			parametro21.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro21); //21
			SqlParameter parametro22 = new SqlParameter("@FECCRECLI", SqlDbType.DateTime);
			parametro22.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro22); //22
			SqlParameter parametro23 = new SqlParameter("@CODUSUMOD", SqlDbType.Int);
			parametro23.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro23); //23
			SqlParameter parametro24 = new SqlParameter("@FECMODCLI", SqlDbType.DateTime);
			parametro24.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro24); //24
			SqlParameter parametro25 = new SqlParameter("@FECHA_CUMPLEANOS", SqlDbType.SmallDateTime);
			parametro25.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro25); //25
			SqlParameter parametro26 = new SqlParameter("@NOMBRE_COMPANIA", SqlDbType.VarChar, 100);
			parametro26.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro26); //26
			SqlParameter parametro27 = new SqlParameter("@RECIENTE", SqlDbType.Bit);
			parametro27.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro27); //27
			SqlParameter parametro28 = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
			parametro28.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro28); //28
			SqlParameter parametro29 = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
			parametro29.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro29); //29
			SqlParameter parametro30 = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
			parametro30.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro30); //30
			SqlParameter parametro31 = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
			parametro31.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro31); //31
			SqlParameter parametro32 = new SqlParameter("@INDCLIEST", SqlDbType.Bit);
			parametro32.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro32); //32
			SqlParameter parametro33 = new SqlParameter("@INDCLIACT", SqlDbType.Bit);
			parametro33.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro33); //33
			// An output here, not the key: the procedure resolves the client code from the
			// external code, and this value becomes intCodigo_l.
			SqlParameter parametro35 = new SqlParameter("@CODCLI", SqlDbType.Int);
			parametro35.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro35); //34
			SqlParameter parametro36 = new SqlParameter("@TIPOIDENTIFICACION", SqlDbType.Int);
			parametro36.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro36); //35
			SqlParameter parametro37 = new SqlParameter("@DIROFICLI", SqlDbType.VarChar, 100);
			parametro37.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro37); //36
			SqlParameter parametro38 = new SqlParameter("@INDCORREO", SqlDbType.Bit);
			parametro38.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro38); //37
			// Unlike the rest of this procedure's parameters, the last three are inputs taken from
			// the instance's current state, so set IndicadorTipoLiquidacion, Validadorsms and
			// Validadorclicorpliq before the call. With the defaults the procedure receives "1",
			// false and false.
			string strINDTIPOLIQ = "";
			if (blnIndicadorTipoLiquidacion)
				strINDTIPOLIQ = "K";
			else
				strINDTIPOLIQ = "1";
			// No size is given; for an input parameter ADO.NET infers it from the one-character
			// value.
			SqlParameter parametro39 = new SqlParameter("@INDTIPOLIQ", SqlDbType.Char);
			parametro39.Value = strINDTIPOLIQ;
			comando.Parameters.Add(parametro39); //38
			SqlParameter parametro40 = new SqlParameter("@INDSMS", SqlDbType.Bit);
			parametro40.Value = blnValidadorsms;
			comando.Parameters.Add(parametro40); //39
			SqlParameter parametro41 = new SqlParameter("@INDCLICORPLIQ", SqlDbType.Bit);
			parametro41.Value = blnValidadorclicorpliq;
			comando.Parameters.Add(parametro41); //40
			#endregion
			try
			{
				// Opens its own connection each time; this method does not accept a transaction.
				con.Open();
				comando.ExecuteNonQuery();
				con.Close();
				// Asignar los datos a las variables locales
				intCodigo_l = Convert.ToInt32(parametro35.Value.ToString());
				strApellidos_l = parametro1.Value.ToString();
				if (parametro2.Value != DBNull.Value)	// Nombre 
					strNombres_l = parametro2.Value.ToString();
				// Ciudad
				string strPais = parametro3.Value.ToString();
				string strCiudad = parametro4.Value.ToString();
				objCiudad_l = new Clases.Administracion.Ciudad(strPais, strCiudad);
				strCodigoPostal_l = parametro7.Value.ToString();
				strDireccion_l = parametro8.Value.ToString();
				strTelefono_l = parametro9.Value.ToString();
				strTelefono2_l = parametro10.Value.ToString();
				strCelular_l = parametro11.Value.ToString();
				strPOB_l = parametro12.Value.ToString();
				strIRS_l = parametro13.Value.ToString();
				strEIN_l = parametro14.Value.ToString();
				strEMail_l = parametro15.Value.ToString();
				if (parametro16.Value != DBNull.Value)	// Cliente Conocido
					bolClienteConocido_l = Convert.ToBoolean(parametro16.Value.ToString());
				if (parametro17.Value != DBNull.Value)	// Envio Información FAA
					bolEnvioInfoFAA_l = Convert.ToBoolean(parametro17.Value.ToString());
				if (parametro18.Value != DBNull.Value)	// Cliente Corporativo
					bolClienteCorporativo_l = Convert.ToBoolean(parametro18.Value.ToString());
				if (parametro27.Value != DBNull.Value)	// Reciente
					bolReciente_l = Convert.ToBoolean(parametro27.Value.ToString());
				strCuentaPUC_l = parametro19.Value.ToString();
				if (parametro20.Value != DBNull.Value)	// Fecha Última Visita
					fecFechaVisita_l = Convert.ToDateTime(parametro20.Value.ToString());
				if (parametro21.Value != DBNull.Value)	// Usuario Creación
					intUsuarioCreracion_l = Convert.ToInt32(parametro21.Value.ToString());
				if (parametro22.Value != DBNull.Value)	// Fecha Creación
					fecFechaCreacion_l = Convert.ToDateTime(parametro22.Value.ToString());
				if (parametro23.Value != DBNull.Value)	// Usuario Modificacion
					intUsuarioModificacion_l = Convert.ToInt32(parametro23.Value.ToString());
				if (parametro24.Value != DBNull.Value)	// Fehca Modificación
					fecFechaModificacion_l = Convert.ToDateTime(parametro24.Value.ToString());
				if (parametro25.Value != DBNull.Value)	//Fecha Cumpleaños Cliente
					fecFechaCumpleanos_l = Convert.ToDateTime(parametro25.Value.ToString());
				// Nombre Compañia Cliente
				strNombreCompania_l = parametro26.Value.ToString();
				strPartida = parametro28.Value.ToString();
				strNombreCuenta = parametro29.Value.ToString();
				strIdentCliente = parametro31.Value.ToString();
				strLicenciaCliente = parametro30.Value.ToString();
				if (parametro32.Value != DBNull.Value)	// Estado Activo Inactivo
					bolEstadoCliente = (bool)parametro32.Value;
				if (parametro33.Value != DBNull.Value)	// Mostrar Oculto Cliente en Listados
					bolMostrarCliente = (bool)parametro33.Value;
				if (parametro35.Value != DBNull.Value)	// Cliext en listados
					intCodigo_l = (int)parametro35.Value;

				// Identification type, office address and mail flag are the only values read back
				// from the trailing outputs; the three input flags are not reread.
				if (parametro36.Value != DBNull.Value)
					intTipoIdentificacion = Convert.ToInt32(parametro36.Value.ToString());
				if (parametro37.Value != DBNull.Value)
					strDireccionOficina = parametro37.Value.ToString();
				if (parametro38.Value != DBNull.Value)
					blnIndicadorCorreo = Convert.ToBoolean(parametro38.Value.ToString());
			}
			catch (Exception err)
			{
				throw err;
			}
		}
		#endregion

		#region Constructores desplegados
		/// <summary>
		/// Constructor personalizado de la clase
		/// </summary>
		/// <param name="strApellidos_p">Apellidos del cliente</param>
		/// <param name="strNombre_p">Nombres del cliente</param>
		/// <param name="strTelefono_p">Teléfono del cliente</param>
		public Cliente(string strApellidos_p, string strNombre_p, string strTelefono_p)
		{
			#region Creación de Objectos necesarios
			// Looks a client up by last name, first name and phone through CLI_GETCLIENTEALT:
			// these three go in as inputs and the other columns come back as outputs. The
			// procedure has no @RECIENTE, @CLIEXT, profession or hobby outputs, so those fields
			// keep their defaults.
			BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection con = _acceso.GetConnectionPVentas();
			SqlCommand comando = new SqlCommand("CLI_GETCLIENTEALT", con);
			comando.CommandType = CommandType.StoredProcedure;
			#endregion

			#region Parámetros CLI_GETCLIENTEALT
			// An output that the procedure leaves NULL when no client matches; the branch after
			// execution tests it.
			SqlParameter parametro0 = new SqlParameter("@CODCLI", SqlDbType.Int);
			parametro0.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro0);
			SqlParameter parametro1 = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
			parametro1.Value = strApellidos_p;
			comando.Parameters.Add(parametro1);
			SqlParameter parametro2 = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
			parametro2.Value = strNombre_p;
			comando.Parameters.Add(parametro2);
			SqlParameter parametro3 = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
			parametro3.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro3);
			SqlParameter parametro4 = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
			parametro4.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro4);
			SqlParameter parametro5 = new SqlParameter("@CODDEP", SqlDbType.Int);
			parametro5.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro5);
			SqlParameter parametro6 = new SqlParameter("@ABRDEP", SqlDbType.VarChar, 5);
			parametro6.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro6);
			SqlParameter parametro7 = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
			parametro7.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro7);
			SqlParameter parametro8 = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
			parametro8.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro8);
			SqlParameter parametro9 = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
			// The phone is an input, so the value later copied into strTelefono_l is the caller's
			// own string; the same holds for last and first name.
			parametro9.Value = strTelefono_p;
			comando.Parameters.Add(parametro9);
			SqlParameter parametro10 = new SqlParameter("@TELCLI2", SqlDbType.VarChar, 50);
			parametro10.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro10);
			SqlParameter parametro11 = new SqlParameter("@CELCLI", SqlDbType.VarChar, 50);
			parametro11.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro11);
			SqlParameter parametro12 = new SqlParameter("@POBCLI", SqlDbType.VarChar, 50);
			parametro12.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro12);
			SqlParameter parametro13 = new SqlParameter("@IRSCLI", SqlDbType.VarChar, 50);
			parametro13.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro13);
			SqlParameter parametro14 = new SqlParameter("@EINCLI", SqlDbType.VarChar, 10);
			parametro14.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro14);
			SqlParameter parametro15 = new SqlParameter("@CORELECLI", SqlDbType.VarChar, 100);
			parametro15.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro15);
			SqlParameter parametro16 = new SqlParameter("@INDCLICON", SqlDbType.Bit);
			parametro16.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro16);
			SqlParameter parametro17 = new SqlParameter("@ENVFAACLI", SqlDbType.Bit);
			parametro17.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro17);
			SqlParameter parametro18 = new SqlParameter("@INDCLICOR", SqlDbType.Bit);
			parametro18.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro18);
			SqlParameter parametro19 = new SqlParameter("@PUCCLI", SqlDbType.VarChar, 50);
			parametro19.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro19);
			SqlParameter parametro20 = new SqlParameter("@FECVISCLI", SqlDbType.DateTime);
			parametro20.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro20);
			SqlParameter parametro21 = new SqlParameter("@CODUSUCRE", SqlDbType.Int);
			parametro21.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro21);
			SqlParameter parametro22 = new SqlParameter("@FECCRECLI", SqlDbType.DateTime);
			parametro22.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro22);
			SqlParameter parametro23 = new SqlParameter("@CODUSUMOD", SqlDbType.Int);
			parametro23.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro23);
			SqlParameter parametro24 = new SqlParameter("@FECMODCLI", SqlDbType.DateTime);
			parametro24.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro24);
			SqlParameter parametro25 = new SqlParameter("@FECHA_CUMPLEANOS", SqlDbType.SmallDateTime);
			parametro25.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro25);
			SqlParameter parametro26 = new SqlParameter("@NOMBRE_COMPANIA", SqlDbType.VarChar, 100);
			parametro26.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro26);
			SqlParameter parametro27 = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
			parametro27.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro27);
			SqlParameter parametro28 = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
			parametro28.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro28);
			SqlParameter parametro29 = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
			parametro29.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro29);
			SqlParameter parametro30 = new SqlParameter("@IDECLI", SqlDbType.VarChar,20);
			parametro30.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro30);
			SqlParameter parametro31 = new SqlParameter("@INDCLIEST", SqlDbType.Bit);
			parametro31.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro31);
			SqlParameter parametro32 = new SqlParameter("@INDCLIACT", SqlDbType.Bit);
			parametro32.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro32);

			SqlParameter parametro33 = new SqlParameter("@INDCORREO", SqlDbType.Bit);
			parametro33.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro33);
			#endregion

			// Opens a private connection; a lookup failure surfaces only through the code, not as
			// an exception.
			try
			{
				//Editar los Datos
				con.Open();
				comando.ExecuteNonQuery();
				con.Close();
				// Asignar los datos a las variables locales
				if (parametro0.Value != DBNull.Value)
				{
					// A non-null code means a match and fills every field. Here the bit, audit
					// user and audit date outputs are converted without DBNull checks, so the
					// procedure must return non-null values for them whenever it finds a client,
					// or the empty string from DBNull makes the conversion throw FormatException.
					intCodigo_l = Convert.ToInt32(parametro0.Value.ToString());
					strApellidos_l = parametro1.Value.ToString();
					if (parametro2.Value != DBNull.Value)	// Nombre 
						strNombres_l = parametro2.Value.ToString();
					// Ciudad
					string strPais = parametro3.Value.ToString();
					string strCiudad = parametro4.Value.ToString();
					objCiudad_l = new Clases.Administracion.Ciudad(strPais, strCiudad);
					strCodigoPostal_l = parametro7.Value.ToString();
					strDireccion_l = parametro8.Value.ToString();
					strTelefono_l = parametro9.Value.ToString();
					strTelefono2_l = parametro10.Value.ToString();
					strCelular_l = parametro11.Value.ToString();
					strPOB_l = parametro12.Value.ToString();
					strIRS_l = parametro13.Value.ToString();
					strEIN_l = parametro14.Value.ToString();
					strEMail_l = parametro15.Value.ToString();
					bolClienteConocido_l = Convert.ToBoolean(parametro16.Value.ToString());
					bolEnvioInfoFAA_l = Convert.ToBoolean(parametro17.Value.ToString());
					bolClienteCorporativo_l = Convert.ToBoolean(parametro18.Value.ToString());
					strCuentaPUC_l = parametro19.Value.ToString();
					if (parametro20.Value != DBNull.Value)	// Fecha Última Visita
						fecFechaVisita_l = Convert.ToDateTime(parametro20.Value.ToString());							
					intUsuarioCreracion_l = Convert.ToInt32(parametro21.Value.ToString());
					fecFechaCreacion_l = Convert.ToDateTime(parametro22.Value.ToString());
					intUsuarioModificacion_l = Convert.ToInt32(parametro23.Value.ToString());
					fecFechaModificacion_l = Convert.ToDateTime(parametro24.Value.ToString());
					if (parametro25.Value != DBNull.Value)	//Fecha Cumpleaños Cliente
						fecFechaCumpleanos_l = Convert.ToDateTime(parametro25.Value.ToString());
					// Nombre Compañia Cliente
					strNombreCompania_l = parametro26.Value.ToString();
					strPartida = parametro27.Value.ToString();
					strNombreCuenta = parametro28.Value.ToString();
					strIdentCliente = parametro30.Value.ToString();
					strLicenciaCliente = parametro29.Value.ToString();
					if (parametro33.Value != DBNull.Value)
						blnIndicadorCorreo = Convert.ToBoolean(parametro33.Value.ToString());
				}
				else
				{
					// No match leaves every other field at its default and signals "not found"
					// only through Codigo == 0, without throwing.
					intCodigo_l = 0;
				}
			}
			catch (Exception err)
			{
				throw err;
			}
		}
		#endregion

		#region Función personalizada para determinar si un cliente existe
		public static bool ClienteExiste(string strApellidos_p, string strNombre_p, string strTelefono_p)
		{
			#region Creación de Objectos necesarios
			BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection con = _acceso.GetConnectionPVentas();
			SqlCommand comando = new SqlCommand("CLI_GETCLIENTEALT_EXISTE", con);
			comando.CommandType = CommandType.StoredProcedure;
			#endregion

			#region Parámetros CLI_GETCLIENTEALT
			// Parámetros de salida
			SqlParameter parametro0 = new SqlParameter("@CODCLI", SqlDbType.Int);
			parametro0.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro0);
			// Parámetros de entrada
			SqlParameter parametro1 = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
			parametro1.Value = strApellidos_p;
			comando.Parameters.Add(parametro1);
			SqlParameter parametro2 = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
			parametro2.Value = strNombre_p;
			comando.Parameters.Add(parametro2);
			SqlParameter parametro3 = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
			parametro3.Value = strTelefono_p;
			comando.Parameters.Add(parametro3);
			#endregion

			try
			{
				#region Ejecución del procedimiento almacenado
				// Uses a private connection; any database error is rethrown instead of being
				// reported as false.
				con.Open();
				comando.ExecuteNonQuery();
				con.Close();
				#endregion
				if (parametro0.Value != DBNull.Value)
					return true;
				return false;
			}
			catch (Exception err)
			{
				throw err;
			}
		}
		#endregion

		#region Constructor personalizado por medio de la cuenta PUC del cliente
		public Cliente(string strCuentaPUC_P)
		{
			#region Creación de Objectos necesarios
			// Loads a client by PUC account through CLI_GETCLIENTEPUC with its own connection. The
			// procedure returns fewer columns than CLI_GETCLIENTE, so fields such as Reciente,
			// Estado, profession, hobby and the commercial data keep their defaults.
			BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection con = _acceso.GetConnectionPVentas();
			SqlCommand comando = new SqlCommand("CLI_GETCLIENTEPUC", con);
			comando.CommandType = CommandType.StoredProcedure;
			#endregion
			#region Parámetros CLI_GETCLIENTEPUC
			// Parámetros de salida
			SqlParameter parametro0 = new SqlParameter("@CODCLI", SqlDbType.Int);
			parametro0.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro0);
			SqlParameter parametro1 = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
			parametro1.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro1);
			SqlParameter parametro2 = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
			parametro2.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro2);
			SqlParameter parametro3 = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
			parametro3.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro3);
			SqlParameter parametro4 = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
			parametro4.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro4);
			SqlParameter parametro5 = new SqlParameter("@CODDEP", SqlDbType.Int);
			parametro5.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro5);
			SqlParameter parametro6 = new SqlParameter("@ABRDEP", SqlDbType.VarChar, 5);
			parametro6.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro6);
			SqlParameter parametro7 = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
			parametro7.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro7);
			SqlParameter parametro8 = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
			parametro8.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro8);
			SqlParameter parametro9 = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
			parametro9.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro9);
			SqlParameter parametro10 = new SqlParameter("@TELCLI2", SqlDbType.VarChar, 50);
			parametro10.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro10);
			SqlParameter parametro11 = new SqlParameter("@CELCLI", SqlDbType.VarChar, 50);
			parametro11.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro11);
			SqlParameter parametro12 = new SqlParameter("@POBCLI", SqlDbType.VarChar, 50);
			parametro12.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro12);
			SqlParameter parametro13 = new SqlParameter("@IRSCLI", SqlDbType.VarChar, 50);
			parametro13.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro13);
			SqlParameter parametro14 = new SqlParameter("@EINCLI", SqlDbType.VarChar, 10);
			parametro14.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro14);
			SqlParameter parametro15 = new SqlParameter("@CORELECLI", SqlDbType.VarChar, 100);
			parametro15.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro15);
			SqlParameter parametro16 = new SqlParameter("@INDCLICON", SqlDbType.Bit);
			parametro16.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro16);
			SqlParameter parametro17 = new SqlParameter("@ENVFAACLI", SqlDbType.Bit);
			parametro17.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro17);
			SqlParameter parametro18 = new SqlParameter("@INDCLICOR", SqlDbType.Bit);
			parametro18.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro18);
			// Parámetro de entrada
			SqlParameter parametro19 = new SqlParameter("@PUCCLI", SqlDbType.VarChar, 50);
			// The account is the only input, placed among the outputs; with
			// CommandType.StoredProcedure parameters are passed by name, so their position in the
			// collection does not matter.
			parametro19.Value = strCuentaPUC_P;
			comando.Parameters.Add(parametro19);
			// Parámetros de salida
			SqlParameter parametro20 = new SqlParameter("@FECVISCLI", SqlDbType.DateTime);
			parametro20.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro20);
			SqlParameter parametro21 = new SqlParameter("@CODUSUCRE", SqlDbType.Int);
			parametro21.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro21);
			SqlParameter parametro22 = new SqlParameter("@FECCRECLI", SqlDbType.DateTime);
			parametro22.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro22);
			SqlParameter parametro23 = new SqlParameter("@CODUSUMOD", SqlDbType.Int);
			parametro23.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro23);
			SqlParameter parametro24 = new SqlParameter("@FECMODCLI", SqlDbType.DateTime);
			parametro24.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro24);
			SqlParameter parametro25 = new SqlParameter("@FECHA_CUMPLEANOS", SqlDbType.SmallDateTime);
			parametro25.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro25);
			SqlParameter parametro26 = new SqlParameter("@NOMBRE_COMPANIA", SqlDbType.VarChar, 100);
			parametro26.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro26);
			SqlParameter parametro27 = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
			parametro27.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro27);
			SqlParameter parametro28 = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
			parametro28.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro28);
			SqlParameter parametro29 = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
			parametro29.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro29);
			SqlParameter parametro30 = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
			parametro30.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro30);

			SqlParameter parametro31 = new SqlParameter("@INDCORREO", SqlDbType.Bit);
			parametro31.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro31);
			#endregion

			try
			{
				#region Ejecución del procedimiento almacenado
				con.Open();
				comando.ExecuteNonQuery();
				con.Close();
				#endregion
				// A non-null code means the account was found. As in the name-and-phone
				// constructor, the bit, audit user and audit date outputs are converted without
				// DBNull checks and must be non-null for a found client.
				if (parametro0.Value != DBNull.Value)
				{
					// Asignar los datos a las variables locales
					intCodigo_l = Convert.ToInt32(parametro0.Value.ToString());
					strApellidos_l = parametro1.Value.ToString();
					if (parametro2.Value != DBNull.Value)	// Nombre 
						strNombres_l = parametro2.Value.ToString();
					// Ciudad
					string strPais = parametro3.Value.ToString();
					string strCiudad = parametro4.Value.ToString();
					objCiudad_l = new Clases.Administracion.Ciudad(strPais, strCiudad);
					strCodigoPostal_l = parametro7.Value.ToString();
					strDireccion_l = parametro8.Value.ToString();
					strTelefono_l = parametro9.Value.ToString();
					strTelefono2_l = parametro10.Value.ToString();
					strCelular_l = parametro11.Value.ToString();
					strPOB_l = parametro12.Value.ToString();
					strIRS_l = parametro13.Value.ToString();
					strEIN_l = parametro14.Value.ToString();
					strEMail_l = parametro15.Value.ToString();
					bolClienteConocido_l = Convert.ToBoolean(parametro16.Value.ToString());
					bolEnvioInfoFAA_l = Convert.ToBoolean(parametro17.Value.ToString());
					bolClienteCorporativo_l = Convert.ToBoolean(parametro18.Value.ToString());
					// Copied from the input parameter, so it is the caller's own account string.
					strCuentaPUC_l = parametro19.Value.ToString();
					if (parametro20.Value != DBNull.Value)	// Fecha Última Visita
						fecFechaVisita_l = Convert.ToDateTime(parametro20.Value.ToString());
					intUsuarioCreracion_l = Convert.ToInt32(parametro21.Value.ToString());
					fecFechaCreacion_l = Convert.ToDateTime(parametro22.Value.ToString());
					intUsuarioModificacion_l = Convert.ToInt32(parametro23.Value.ToString());
					fecFechaModificacion_l = Convert.ToDateTime(parametro24.Value.ToString());
					if (parametro25.Value != DBNull.Value)	//Fecha Cumpleaños Cliente
						fecFechaCumpleanos_l = Convert.ToDateTime(parametro25.Value.ToString());
					// Nombre Compañia Cliente
					strNombreCompania_l = parametro26.Value.ToString();
					strPartida = parametro27.Value.ToString();
					strNombreCuenta = parametro28.Value.ToString();
					strIdentCliente = parametro30.Value.ToString();
					strLicenciaCliente = parametro29.Value.ToString();
					if (parametro31.Value != DBNull.Value)
						blnIndicadorCorreo = Convert.ToBoolean(parametro31.Value.ToString());
				}
				else
				{
					// Sets the code to 0 and then throws, so unlike the name-and-phone constructor
					// a missing account surfaces as an exception whose message names the searched
					// account; the catch below rethrows it unchanged.
					intCodigo_l = 0;
					throw new Exception("No existe un cliente idenfificado con la Cuenta PUC: " + strCuentaPUC_P + ".");
				}
			}
			catch (Exception err)
			{
				throw err;
			}
		}
		#endregion

		#region Métodos
		#region Método para actualizar un Cliente
		/// <summary>
		/// Método para actualizar un cliente
		/// </summary>
		public void Actualizar(SqlTransaction pSqlTransaction = null)
		{
			// Writes every field back through CLI_ACTUALIZARCLIENTE, keyed by intCodigo_l, so the
			// object must have been loaded or inserted first. The connection rules match the
			// transaction-aware constructor: a caller's transaction lends its open connection,
			// otherwise a private one is opened and closed here.
			SqlConnection con = null;
			if (pSqlTransaction == null)
			{
				BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
				con = _acceso.GetConnectionPVentas();
			}
			else
				con = pSqlTransaction.Connection;

			SqlCommand comando = new SqlCommand("CLI_ACTUALIZARCLIENTE", con);
			comando.CommandType = CommandType.StoredProcedure;
			// Parámetros de entrada
			SqlParameter parametro0 = new SqlParameter("@CODCLI", SqlDbType.Int);
			parametro0.Value = intCodigo_l;
			comando.Parameters.Add(parametro0);
			SqlParameter parametro1 = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
			parametro1.Value = strApellidos_l;
			comando.Parameters.Add(parametro1);
			SqlParameter parametro2 = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
			parametro2.Value = strNombres_l;
			comando.Parameters.Add(parametro2);
			SqlParameter parametro3 = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
			// Ciudad must be set: a null city throws NullReferenceException here, before any
			// database work.
			parametro3.Value = objCiudad_l.Pais;
			comando.Parameters.Add(parametro3);
			SqlParameter parametro4 = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
			parametro4.Value = objCiudad_l.Codigo;
			comando.Parameters.Add(parametro4);
			SqlParameter parametro5 = new SqlParameter("@CODDEP", SqlDbType.Int);
			parametro5.Value = objCiudad_l.Departamento;
			comando.Parameters.Add(parametro5);
			SqlParameter parametro6 = new SqlParameter("@ABRDEP", SqlDbType.VarChar, 5);
			// The department abbreviation is not stored on the client; each write looks it up
			// again by constructing a Departamento from the city's department code.
			parametro6.Value = new Clases.Administracion.Departamento(objCiudad_l.Departamento).Abreviatura;
			comando.Parameters.Add(parametro6);
			SqlParameter parametro7 = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
			parametro7.Value = strCodigoPostal_l;
			comando.Parameters.Add(parametro7);
			SqlParameter parametro8 = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
			parametro8.Value = strDireccion_l;
			comando.Parameters.Add(parametro8);
			SqlParameter parametro9 = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
			parametro9.Value = strTelefono_l;
			comando.Parameters.Add(parametro9);
			SqlParameter parametro10 = new SqlParameter("@TELCLI2", SqlDbType.VarChar, 50);
			parametro10.Value = strTelefono2_l;
			comando.Parameters.Add(parametro10);
			SqlParameter parametro11 = new SqlParameter("@CELCLI", SqlDbType.VarChar, 50);
			parametro11.Value = strCelular_l;
			comando.Parameters.Add(parametro11);
			SqlParameter parametro12 = new SqlParameter("@POBCLI", SqlDbType.VarChar, 50);
			parametro12.Value = strPOB_l;
			comando.Parameters.Add(parametro12);
			SqlParameter parametro13 = new SqlParameter("@IRSCLI", SqlDbType.VarChar, 50);
			parametro13.Value = strIRS_l;
			comando.Parameters.Add(parametro13);
			SqlParameter parametro14 = new SqlParameter("@EINCLI", SqlDbType.VarChar, 10);
			parametro14.Value = strEIN_l;
			comando.Parameters.Add(parametro14);
			SqlParameter parametro15 = new SqlParameter("@CORELECLI", SqlDbType.VarChar, 100);
			parametro15.Value = strEMail_l;
			comando.Parameters.Add(parametro15);
			SqlParameter parametro16 = new SqlParameter("@INDCLICON", SqlDbType.Bit);
			parametro16.Value = bolClienteConocido_l;
			comando.Parameters.Add(parametro16);
			SqlParameter parametro17 = new SqlParameter("@ENVFAACLI", SqlDbType.Bit);
			parametro17.Value = bolEnvioInfoFAA_l;
			comando.Parameters.Add(parametro17);
			SqlParameter parametro18 = new SqlParameter("@INDCLICOR", SqlDbType.Bit);
			parametro18.Value = bolClienteCorporativo_l;
			comando.Parameters.Add(parametro18);
			SqlParameter parametro19 = new SqlParameter("@PUCCLI", SqlDbType.VarChar, 50);
			parametro19.Value = strCuentaPUC_l;
			comando.Parameters.Add(parametro19);
			SqlParameter parametro20 = new SqlParameter("@FECHA_CUMPLEANOS", SqlDbType.SmallDateTime);
			// MinValue stands for "no birthday" and is sent as NULL; any other date is sent as it
			// is.
			if (fecFechaCumpleanos_l != DateTime.MinValue)	//Fecha Cumpleaños Cliente
				parametro20.Value = fecFechaCumpleanos_l;
			else
				parametro20.Value = DBNull.Value;
			comando.Parameters.Add(parametro20);
			SqlParameter parametro21 = new SqlParameter("@NOMBRE_COMPANIA", SqlDbType.VarChar, 100);
			parametro21.Value = strNombreCompania_l;
			comando.Parameters.Add(parametro21);
			SqlParameter parametro22 = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
			parametro22.Value = strPartida;
			comando.Parameters.Add(parametro22);
			SqlParameter parametro23 = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
			parametro23.Value = strNombreCuenta;
			comando.Parameters.Add(parametro23);
			SqlParameter parametro24 = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
			parametro24.Value = strLicenciaCliente;
			comando.Parameters.Add(parametro24);
			SqlParameter parametro25 = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
			parametro25.Value = strIdentCliente;
			comando.Parameters.Add(parametro25);
			SqlParameter parametro26 = new SqlParameter("@FECVISCLI", SqlDbType.DateTime);
			// DateTime.Equals compares ticks, so only an exact MinValue, the value of a never-set
			// field, is sent as NULL.
			if (!DateTime.Equals(fecFechaVisita_l, DateTime.MinValue))
				parametro26.Value = fecFechaVisita_l;
			else
				parametro26.Value = DBNull.Value;
			comando.Parameters.Add(parametro26);
			SqlParameter parametro27 = new SqlParameter("@CODUSUMOD", SqlDbType.Int);
			parametro27.Value = intUsuarioModificacion_l;
			comando.Parameters.Add(parametro27);
			// The object takes the new modification time before the call runs, so if the update
			// then fails it still shows the new stamp.
			fecFechaModificacion_l = DateTime.Now;
			SqlParameter parametro28 = new SqlParameter("@FECMODCLI", SqlDbType.DateTime);
			parametro28.Value = fecFechaModificacion_l;
			comando.Parameters.Add(parametro28);
			
			SqlParameter parametro30 = new SqlParameter("@INDCLIEST", SqlDbType.Bit);
			parametro30.Value = bolEstadoCliente;
			comando.Parameters.Add(parametro30);
			SqlParameter parametro31 = new SqlParameter("@INDCLIACT", SqlDbType.Bit);
			parametro31.Value = bolMostrarCliente;
			comando.Parameters.Add(parametro31);
			// Profession and hobby are optional parameters of the update: they are added only for
			// positive codes, so 0 or a negative value leaves both out and the procedure uses
			// whatever it does for missing parameters.
			if (intID_PROFESION > 0){
				SqlParameter parametro32 = new SqlParameter("@ID_PROFESION", SqlDbType.Int);
				parametro32.Value = intID_PROFESION;
				comando.Parameters.Add(parametro32);
			}
			if (intID_HOBBIE > 0){
				SqlParameter parametro33 = new SqlParameter("@ID_HOBBIE", SqlDbType.Int);
				parametro33.Value = intID_HOBBIE;
				comando.Parameters.Add(parametro33);
			}

			SqlParameter parametro34 = new SqlParameter("@ACTIVIDADCOMERCIAL", SqlDbType.VarChar,100);
			parametro34.Value = strACTIVIDADCOMERCIAL;
			comando.Parameters.Add(parametro34);
			SqlParameter parametro35 = new SqlParameter("@REPRESENTANTELEGAL", SqlDbType.VarChar, 100);
			parametro35.Value = strREPRESENTANTELEGAL;
			comando.Parameters.Add(parametro35);
			SqlParameter parametro36 = new SqlParameter("@GERENTE", SqlDbType.VarChar, 100);
			parametro36.Value = strGERENTE;
			comando.Parameters.Add(parametro36);
			SqlParameter parametro37 = new SqlParameter("@CONTACTO", SqlDbType.VarChar,100);
			parametro37.Value = strCONTACTO;
			comando.Parameters.Add(parametro37);
			SqlParameter parametro38 = new SqlParameter("@CARGO", SqlDbType.VarChar, 100);
			parametro38.Value = strCARGO;
			comando.Parameters.Add(parametro38);
			SqlParameter parametro39 = new SqlParameter("@FAX", SqlDbType.VarChar, 50);
			parametro39.Value = strFAX;
			comando.Parameters.Add(parametro39);
			SqlParameter parametro40 = new SqlParameter("@TIPOIDENTIFICACION", SqlDbType.Int);
			parametro40.Value = intTipoIdentificacion;
			comando.Parameters.Add(parametro40);
			SqlParameter parametro41 = new SqlParameter("@DIROFICLI", SqlDbType.VarChar,100);
			parametro41.Value = strDireccionOficina;
			comando.Parameters.Add(parametro41);
			SqlParameter parametro42 = new SqlParameter("@INDCORREO", SqlDbType.Bit);
			parametro42.Value = blnIndicadorCorreo;
			comando.Parameters.Add(parametro42);
			
			// The boolean flag becomes a single character: true sends "K", false sends "1".
			// ValidadorIndicadorTipoLiquidacion plays no part here.
			string strINDTIPOLIQ = "";
			if (blnIndicadorTipoLiquidacion)
				strINDTIPOLIQ = "K";
			else
				strINDTIPOLIQ = "1";
			SqlParameter parametro43 = new SqlParameter("@INDTIPOLIQ", SqlDbType.Char);
			parametro43.Value = strINDTIPOLIQ;
			comando.Parameters.Add(parametro43);
			SqlParameter parametro44 = new SqlParameter("@INDSMS", SqlDbType.Bit);
			parametro44.Value = blnValidadorsms;
			comando.Parameters.Add(parametro44);
			SqlParameter parametro45 = new SqlParameter("@INDCLICORPLIQ", SqlDbType.Bit);
			parametro45.Value = blnValidadorclicorpliq;
			comando.Parameters.Add(parametro45);
			SqlParameter parametro46 = new SqlParameter("@VALADUANAL", SqlDbType.Float);
			parametro46.Value = dblValorAduanal;
			comando.Parameters.Add(parametro46);
			SqlParameter parametro47 = new SqlParameter("@VALMINIMA", SqlDbType.Float);
			parametro47.Value = dblValorMinima;
			comando.Parameters.Add(parametro47);
			SqlParameter parametro48 = new SqlParameter("@VALCONSOLIDACION", SqlDbType.Float);
			parametro48.Value = dblValorConsolidado;
			comando.Parameters.Add(parametro48);
			// The update sends no @ID_CAMPANNA or @FRACCIONAMIENTO, so Campanna and
			// Fraccionamiento cannot change through this method.
			SqlParameter parametro50 = new SqlParameter("@ID_MTARIFA", SqlDbType.Int);
			parametro50.Value = intMTarifa;
			comando.Parameters.Add(parametro50);
			SqlParameter parametro51 = new SqlParameter("@ID_TIPOCLIENTE", SqlDbType.Int);
			parametro51.Value = intTipoCliente;
			comando.Parameters.Add(parametro51);
			SqlParameter parametro52 = new SqlParameter("@ID_REGIMENCLIENTE", SqlDbType.Int);
			parametro52.Value = intRegimenCliente;
			comando.Parameters.Add(parametro52);
			
			try
			{
				#region Ejecución del procedimiento almacenado
				// Enlisting the command is required when a transaction is given; otherwise the
				// private connection is opened just for this call.
				if (pSqlTransaction == null)
					con.Open();
				else
					comando.Transaction = pSqlTransaction;

				// Any exception from here propagates; with a caller's transaction, rolling back is
				// the caller's job.
				comando.ExecuteNonQuery();
				if (pSqlTransaction == null)
					con.Close();
				#endregion
			}
			catch (Exception err)
			{
				throw err;
			}
		}
		#endregion

		#region Método para ingresar un Nuevo Cliente
		/// <summary>
		/// Método para ingresar un nuevo Cliente
		/// </summary>
		public void Insertar(SqlTransaction pSqlTransaction = null)
		{
			// Creates a new row through CLI_INSERTARCLIENTE and adopts the generated key: after
			// execution intCodigo_l holds the new @CODCLI, and intCliext the @cliext output when
			// it is not NULL. Ciudad and UsuarioCreacion must be set first; the audit dates are
			// filled here.
			SqlConnection con = null;
			if (pSqlTransaction == null)
			{
				BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
				con = _acceso.GetConnectionPVentas();
			}
			else
				con = pSqlTransaction.Connection;

			SqlCommand comando = new SqlCommand("CLI_INSERTARCLIENTE", con);
			comando.CommandType = CommandType.StoredProcedure;
			// Parámetros de salida
			SqlParameter parametro0 = new SqlParameter("@CODCLI", SqlDbType.Int);
			parametro0.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro0);
			// Parámetros de entrada
			SqlParameter parametro1 = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
			parametro1.Value = strApellidos_l;
			comando.Parameters.Add(parametro1);
			SqlParameter parametro2 = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
			parametro2.Value = strNombres_l;
			comando.Parameters.Add(parametro2);
			SqlParameter parametro3 = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
			parametro3.Value = objCiudad_l.Pais;
			comando.Parameters.Add(parametro3);
			SqlParameter parametro4 = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
			parametro4.Value = objCiudad_l.Codigo;
			comando.Parameters.Add(parametro4);
			SqlParameter parametro5 = new SqlParameter("@CODDEP", SqlDbType.Int);
			parametro5.Value = objCiudad_l.Departamento;
			comando.Parameters.Add(parametro5);
			SqlParameter parametro6 = new SqlParameter("@ABRDEP", SqlDbType.VarChar, 5);
			parametro6.Value = new Clases.Administracion.Departamento(objCiudad_l.Departamento).Abreviatura;
			comando.Parameters.Add(parametro6);
			SqlParameter parametro7 = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
			parametro7.Value = strCodigoPostal_l;
			comando.Parameters.Add(parametro7);
			SqlParameter parametro8 = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
			parametro8.Value = strDireccion_l;
			comando.Parameters.Add(parametro8);
			SqlParameter parametro9 = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
			parametro9.Value = strTelefono_l;
			comando.Parameters.Add(parametro9);
			SqlParameter parametro10 = new SqlParameter("@TELCLI2", SqlDbType.VarChar, 50);
			parametro10.Value = strTelefono2_l;
			comando.Parameters.Add(parametro10);
			SqlParameter parametro11 = new SqlParameter("@CELCLI", SqlDbType.VarChar, 50);
			parametro11.Value = strCelular_l;
			comando.Parameters.Add(parametro11);
			SqlParameter parametro12 = new SqlParameter("@POBCLI", SqlDbType.VarChar, 50);
			parametro12.Value = strPOB_l;
			comando.Parameters.Add(parametro12);
			SqlParameter parametro13 = new SqlParameter("@IRSCLI", SqlDbType.VarChar, 50);
			parametro13.Value = strIRS_l;
			comando.Parameters.Add(parametro13);
			SqlParameter parametro14 = new SqlParameter("@EINCLI", SqlDbType.VarChar, 10);
			parametro14.Value = strEIN_l;
			comando.Parameters.Add(parametro14);
			SqlParameter parametro15 = new SqlParameter("@CORELECLI", SqlDbType.VarChar, 100);
			parametro15.Value = strEMail_l;
			comando.Parameters.Add(parametro15);
			SqlParameter parametro16 = new SqlParameter("@INDCLICON", SqlDbType.Bit);
			parametro16.Value = bolClienteConocido_l;
			comando.Parameters.Add(parametro16);
			SqlParameter parametro17 = new SqlParameter("@ENVFAACLI", SqlDbType.Bit);
			parametro17.Value = bolEnvioInfoFAA_l;
			comando.Parameters.Add(parametro17);
			SqlParameter parametro18 = new SqlParameter("@INDCLICOR", SqlDbType.Bit);
			parametro18.Value = bolClienteCorporativo_l;
			comando.Parameters.Add(parametro18);
			SqlParameter parametro19 = new SqlParameter("@PUCCLI", SqlDbType.VarChar, 50);
			parametro19.Value = strCuentaPUC_l;
			comando.Parameters.Add(parametro19);
			SqlParameter parametro20 = new SqlParameter("@FECVISCLI", SqlDbType.DateTime);
			if (!DateTime.Equals(fecFechaVisita_l, DateTime.MinValue))
				parametro20.Value = fecFechaVisita_l;
			else
				parametro20.Value = DBNull.Value;
			
			comando.Parameters.Add(parametro20);
			SqlParameter parametro21 = new SqlParameter("@CODUSUCRE", SqlDbType.Int);
			parametro21.Value = intUsuarioCreracion_l;
			comando.Parameters.Add(parametro21);
			// A single DateTime.Now read is reused for creation and modification, and the creating
			// user doubles as the modifying user, so a new row starts with identical audit pairs.
			fecFechaCreacion_l = DateTime.Now;
			SqlParameter parametro22 = new SqlParameter("@FECCRECLI", SqlDbType.DateTime);
			parametro22.Value = fecFechaCreacion_l;
			comando.Parameters.Add(parametro22);
			intUsuarioModificacion_l = intUsuarioCreracion_l;
			SqlParameter parametro23 = new SqlParameter("@CODUSUMOD", SqlDbType.Int);
			parametro23.Value = intUsuarioModificacion_l;
			comando.Parameters.Add(parametro23);
			fecFechaModificacion_l = fecFechaCreacion_l;
			SqlParameter parametro24 = new SqlParameter("@FECMODCLI", SqlDbType.DateTime);
			parametro24.Value = fecFechaModificacion_l;
			comando.Parameters.Add(parametro24);
			SqlParameter parametro25 = new SqlParameter("@FECHA_CUMPLEANOS", SqlDbType.SmallDateTime);
			if (fecFechaCumpleanos_l != DateTime.MinValue)	//Fecha Cumpleaños Cliente
				parametro25.Value = fecFechaCumpleanos_l;
			else
				parametro25.Value = DBNull.Value;
			comando.Parameters.Add(parametro25);
			SqlParameter parametro26 = new SqlParameter("@NOMBRE_COMPANIA", SqlDbType.VarChar, 100);
			parametro26.Value = strNombreCompania_l;
			comando.Parameters.Add(parametro26);
			SqlParameter parametro27 = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
			parametro27.Value = strPartida;
			comando.Parameters.Add(parametro27);
			SqlParameter parametro28 = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
			parametro28.Value = strNombreCuenta;
			comando.Parameters.Add(parametro28);
			SqlParameter parametro29 = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
			parametro29.Value = strLicenciaCliente;
			comando.Parameters.Add(parametro29);
			SqlParameter parametro30 = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
			parametro30.Value = strIdentCliente;
			comando.Parameters.Add(parametro30);
			// External-client bit taken from isCliext; the procedure reports any resulting
			// external code through @cliext.
			SqlParameter parametro31 = new SqlParameter("@es_cliext", SqlDbType.Bit);
			parametro31.Value = bol_isCliext;
			comando.Parameters.Add(parametro31);
			// Cliente External
			SqlParameter parametro32 = new SqlParameter("@ID_PROFESION", SqlDbType.Int);
			parametro32.Value = intID_PROFESION;
			comando.Parameters.Add(parametro32);
			SqlParameter parametro33 = new SqlParameter("@ID_HOBBIE", SqlDbType.Int);
			parametro33.Value = intID_HOBBIE;
			comando.Parameters.Add(parametro33);
			// Output only; read after execution and stored in intCliext when not NULL.
			SqlParameter parametro34 = new SqlParameter("@cliext", SqlDbType.Int);
			parametro34.Direction = ParameterDirection.Output;
			comando.Parameters.Add(parametro34);
			// Comerciales
			SqlParameter parametro35 = new SqlParameter("@ACTIVIDADCOMERCIAL", SqlDbType.VarChar, 100);
			parametro35.Value = strACTIVIDADCOMERCIAL;
			comando.Parameters.Add(parametro35);
			SqlParameter parametro36 = new SqlParameter("@REPRESENTANTELEGAL", SqlDbType.VarChar, 100);
			parametro36.Value = strREPRESENTANTELEGAL;
			comando.Parameters.Add(parametro36);
			SqlParameter parametro37 = new SqlParameter("@GERENTE", SqlDbType.VarChar, 100);
			parametro37.Value = strGERENTE;
			comando.Parameters.Add(parametro37);
			SqlParameter parametro38 = new SqlParameter("@CONTACTO", SqlDbType.VarChar, 100);
			parametro38.Value = strCONTACTO;
			comando.Parameters.Add(parametro38);
			SqlParameter parametro39 = new SqlParameter("@CARGO", SqlDbType.VarChar, 100);
			parametro39.Value = strCARGO;
			comando.Parameters.Add(parametro39);
			SqlParameter parametro40 = new SqlParameter("@FAX", SqlDbType.VarChar, 50);
			parametro40.Value = strFAX;
			comando.Parameters.Add(parametro40);
			SqlParameter parametro41 = new SqlParameter("@TIPOIDENTIFICACION", SqlDbType.Int);
			parametro41.Value = intTipoIdentificacion;
			comando.Parameters.Add(parametro41);
			SqlParameter parametro42 = new SqlParameter("@DIROFICLI", SqlDbType.VarChar, 100);
			parametro42.Value = strDireccionOficina;
			comando.Parameters.Add(parametro42);
			SqlParameter parametro43 = new SqlParameter("@INDCORREO", SqlDbType.Bit);
			parametro43.Value = blnIndicadorCorreo;

			comando.Parameters.Add(parametro43);
			SqlParameter parametro44 = new SqlParameter("@VALADUANAL", SqlDbType.Float);
			parametro44.Value = dblValorAduanal;
			comando.Parameters.Add(parametro44);
			SqlParameter parametro45 = new SqlParameter("@VALMINIMA", SqlDbType.Float);
			parametro45.Value = dblValorMinima;
			comando.Parameters.Add(parametro45);
			SqlParameter parametro46 = new SqlParameter("@VALCONSOLIDACION", SqlDbType.Float);
			parametro46.Value = dblValorConsolidado;
			comando.Parameters.Add(parametro46);
			SqlParameter parametro47 = new SqlParameter("@ID_CAMPANNA", SqlDbType.Int);
			parametro47.Value = intCampanna;
			comando.Parameters.Add(parametro47);
			SqlParameter parametro48 = new SqlParameter("@ID_MTARIFA", SqlDbType.Int);
			parametro48.Value = intMTarifa;
			comando.Parameters.Add(parametro48);
			SqlParameter parametro49 = new SqlParameter("@ID_TIPOCLIENTE", SqlDbType.Int);
			parametro49.Value = intTipoCliente;
			comando.Parameters.Add(parametro49);
			SqlParameter parametro50 = new SqlParameter("@ID_REGIMENCLIENTE", SqlDbType.Int);
			parametro50.Value = intRegimenCliente;
			comando.Parameters.Add(parametro50);

			SqlParameter parametro51 = new SqlParameter("@FRACCIONAMIENTO", SqlDbType.Bit);
			parametro51.Value = Fraccionamiento;
			comando.Parameters.Add(parametro51);

			blnIndicadorTipoLiquidacion = false;
			string strINDTIPOLIQ = "";
			if (blnIndicadorTipoLiquidacion)
				strINDTIPOLIQ = "K";
			else
				strINDTIPOLIQ = "1";
			SqlParameter parametro52 = new SqlParameter("@INDTIPOLIQ", SqlDbType.Char);
			parametro52.Value = strINDTIPOLIQ;
			comando.Parameters.Add(parametro52);

			try
			{
				#region Ejecución del procedimiento almacenado
				if (pSqlTransaction == null)
					con.Open();
				else
					comando.Transaction = pSqlTransaction;

				comando.ExecuteNonQuery();
				// Convert.ToInt32 on a DBNull value throws InvalidCastException, so the procedure
				// must always return the new code. With a caller's transaction the key is known
				// before commit and only lasts if the caller commits.
				intCodigo_l = Convert.ToInt32(parametro0.Value);
				if (parametro34.Value != DBNull.Value)
					intCliext = Convert.ToInt32(parametro34.Value);
				// With a caller's transaction the connection is left open, because the transaction
				// owns it.
				if (pSqlTransaction == null)
					con.Close();
				#endregion
			}
			catch (Exception err)
			{
				throw err;
			}
		}
		#endregion

		#region Método para eliminar un Cliente
		/// <summary>
		/// Permite eliminar un cliente de la Base de datos
		/// </summary>
		/// <param name="intCodigo_p">Código del cliente a eliminar</param>
		public static void Eliminar(int intCodigo_p)
		{
			#region Creación de Objetos necesarios
			// Static delete by code with its own connection; it does not touch any Cliente
			// instance, so an object already loaded for that code keeps its fields.
			BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection con = _acceso.GetConnectionPVentas();
			SqlCommand comando = new SqlCommand("CLI_ELIMINARCLIENTE", con);
			comando.CommandType = CommandType.StoredProcedure;
			#endregion

			#region Parámetros
			// Parámetro de entrada
			SqlParameter parametro1 = new SqlParameter("@CODCLI", SqlDbType.Int);
			parametro1.Value = intCodigo_p;
			comando.Parameters.Add(parametro1);
			#endregion

			try
			{
				#region Ejecución del procedimiento almacenado
				con.Open();
				comando.ExecuteNonQuery();
				con.Close();
				#endregion
			}
			catch (Exception err)
			{
				throw err;
			}
		}
		#endregion

		#region Método para desactivar cliente
		/// <summary>
		/// Este método permite realizar la desactivación de clientes con la rotación de clientes
		/// </summary>
		/// <param name="pCODCLI">Codigo del Cliente</param>
		/// <param name="pCODUSU">Código del usuario que está ejecutando la opción</param>
		/// <param name="pESTADO">Estado en el que se desea ubicar al cliente</param>
		public static void Desactivar(int pCODCLI, int pCODUSU, bool pESTADO)
		{
			#region Creación de Objetos necesarios
			// Sends the client code, the acting user as @pCODUSUDES and the target state bit.
			// pESTADO is passed through unchanged, so the procedure receives whichever state the
			// caller chooses.
			BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection con = _acceso.GetConnectionPVentas();
			SqlCommand comando = new SqlCommand("CLI_DESACTIVARCLIENTE", con);
			comando.CommandType = CommandType.StoredProcedure;
			#endregion

			#region Parámetros
			SqlParameter parametro1 = new SqlParameter("@pCODCLI", SqlDbType.Int);
			parametro1.Value = pCODCLI;
			comando.Parameters.Add(parametro1);
			SqlParameter parametro2 = new SqlParameter("@pCODUSUDES", SqlDbType.Int);
			parametro2.Value = pCODUSU;
			comando.Parameters.Add(parametro2);
			SqlParameter parametro3 = new SqlParameter("@pESTADO", SqlDbType.Bit);
			parametro3.Value = pESTADO;
			comando.Parameters.Add(parametro3);
			#endregion

			try
			{
				#region Ejecución del procedimiento almacenado
				con.Open();
				comando.ExecuteNonQuery();
				con.Close();
				#endregion
			}
			catch (Exception err)
			{
				throw err;
			}
		}
		#endregion

		#region Método para traer un DataSet con los tipos de identificación activos
		/// <summary>
		/// Método que trae un DataSet con los tipos de identificación activas
		/// </summary>
		/// <returns>DataSet WHERE INDEST = 1 ORDER BY DESIDE</returns>
		public static DataSet TraerTiposIdentificacionCliente()
		{
			#region Creación de Objetos necesarios
			// The adapter's command text is only the procedure name with the default
			// CommandType.Text; SQL Server runs a batch whose first statement is a bare procedure
			// name as an EXEC. Fill opens and closes the connection itself when it is closed, so
			// no explicit Open is needed.
			BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection con = _acceso.GetConnectionPVentas();
			SqlDataAdapter adaptador = new SqlDataAdapter("CLI_GETLISTADOIDENTIFICACIONACTIVAS", con);
			DataSet ds = new DataSet();
			#endregion
			
			// The result table is named CLI_LISTADOIDENTIFICACIONACTIVAS, so callers find it under
			// that name or at index 0.
			adaptador.Fill(ds, "CLI_LISTADOIDENTIFICACIONACTIVAS");
			return ds;
		}
		#endregion


		#region Método para traer .

		/// <summary>
		/// Trae todas los clientes
		/// </summary>
		/// <returns>Resultados en DataSet</returns>
		public static DataView TraerListadoCliente()
		{
			#region Creación de Objetos necesarios
			// Same text-command pattern as the identification list: the procedure name runs as a
			// one-statement batch and Fill handles opening and closing.
			BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection con = _acceso.GetConnectionPVentas();
			SqlDataAdapter adaptador = new SqlDataAdapter("CLI_GETLISTADOCLIENTES", con);
			#endregion

			#region Campos devueltos por la tabla
			//CLIENTE
			//CODCLI, -
			//APECLI,
			//NOMCLI,
			//NOMBRECOMPLETO,
			//DIRCLI,
			//TELCLI,
			//TELCLI2,
			//CELCLI,
			//POBCLI,
			//IRSCLI,
			//EINCLI,
			//CORELECLI,
			//INDCLICON,
			//ENVFAACLI,
			//INDCLICOR,
			//PUCCLI,
			//FECVISCLI,
			//CODUSUCRE,
			//FECCRECLI,
			//CODUSUMOD,
			//FECMODCLI,
			//FECHA_CUMPLEANOS,
			//NOMBRE_COMPANIA,
			//PARTIDA, 
			//NOMBRECUENTA,
			//LICCONCLI,
			//STR_RECIENTE,
			//RECIENTE,
			//IDECLI,
			//INDCLIEST,
			//INDCLIACT,
			//INDCORREO
			#endregion

			DataSet ds = new DataSet();
			// The first result table is named GEN_CLIENTES. Its DefaultView is returned, so a sort
			// or row filter the caller applies changes that single shared view of the table.
			adaptador.Fill(ds, "GEN_CLIENTES");
			//Se crea dataview a partir del DS
			DataView dv = ds.Tables[0].DefaultView;
			return dv;
		}
		#endregion

		#region Método para traer Información de los clientes para los mensajes de envió de facturas.
		/// <summary>
		/// Método para traer Información de los clientes para los mensajes de envió de facturas.
		/// </summary>
		/// <param name="strFechaInicio">String con la fecha inicial de elaboración del envío</param>
		/// <param name="strFechaFinal">String con la fecha final de elaboración del envío</param>
		/// <param name="strCiuOrigen">String con el codigo de la ciudad de origen</param>
		/// <param name="strPaiOrigen">String con el codigo del país de origen</param>
		/// <param name="strCiuDestino">String con el codigo de la ciudad de destino</param>
		/// <param name="strPaiDestino">String con el codigo del país de destino</param>
		/// <param name="intTipoEnvio">Integer con el código del tipo de envío</param>
		/// <returns></returns>
		public DataSet TraerInfoClienteEnvios(string strFechaInicio, string strFechaFinal, string strCiuOrigen, string strPaiOrigen,
			string strCiuDestino, string strPaiDestino, int intTipoEnvio)
		{
			#region Creación de Objetos necesarios
			// Builds filters for GEN_GETLISTADOINFOCLIENTES in which blank arguments become NULL.
			// It reads no field of the instance, so any Cliente object, even an empty one, can
			// call it.
			BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection con = _acceso.GetConnectionPVentas();
			SqlCommand comando = new SqlCommand("GEN_GETLISTADOINFOCLIENTES", con);
			comando.CommandType = CommandType.StoredProcedure;
			#endregion

			#region Parámetros GEN_GETLISTADOINFOCLIENTES
			// Dates travel as strings and ADO.NET converts them to smalldatetime when the command
			// executes, so a string that does not parse fails during Fill, not here. Each argument
			// is trimmed, so passing null throws NullReferenceException.
			SqlParameter parametro0 = new SqlParameter("@FECENVINI", SqlDbType.SmallDateTime);
			if (strFechaInicio.Trim() == "")
				parametro0.Value = DBNull.Value;
			else
				parametro0.Value = strFechaInicio;
			comando.Parameters.Add(parametro0);
			SqlParameter parametro1 = new SqlParameter("@FECENVFIN", SqlDbType.SmallDateTime);
			if (strFechaFinal.Trim() == "")
				parametro1.Value = DBNull.Value;
			else
				parametro1.Value = strFechaFinal;
			comando.Parameters.Add(parametro1);
			// For the four place codes "0" counts as blank: strCiuOrigen "0" or "  " both send
			// NULL, while any other text is sent as given. The VarChar size is inferred from the
			// value.
			SqlParameter parametro2 = new SqlParameter("@CODCIUCLI", SqlDbType.VarChar);
			if (strCiuOrigen.Trim() == "" || strCiuOrigen.Trim() =="0")
				parametro2.Value = DBNull.Value;
			else
				parametro2.Value = strCiuOrigen;
			comando.Parameters.Add(parametro2);
			SqlParameter parametro3 = new SqlParameter("@CODPAICLI", SqlDbType.VarChar);
			if (strPaiOrigen.Trim() == "" || strPaiOrigen.Trim() == "0")
				parametro3.Value = DBNull.Value;
			else
				parametro3.Value = strPaiOrigen;
			comando.Parameters.Add(parametro3);
			SqlParameter parametro4 = new SqlParameter("@CODCIUDES", SqlDbType.VarChar);
			if (strCiuDestino.Trim() == "" || strCiuDestino.Trim() == "0")
				parametro4.Value = DBNull.Value;
			else
				parametro4.Value = strCiuDestino;
			comando.Parameters.Add(parametro4);
			SqlParameter parametro5 = new SqlParameter("@CODPAIDES", SqlDbType.VarChar);
			if (strPaiDestino.Trim() == "" || strPaiDestino.Trim() == "0")
				parametro5.Value = DBNull.Value;
			else
				parametro5.Value = strPaiDestino;
			comando.Parameters.Add(parametro5);
			// The shipment type is always sent, with no blank-to-NULL rule.
			SqlParameter parametro6 = new SqlParameter("@CODTIPENV", SqlDbType.Int);
			parametro6.Value = intTipoEnvio;
			comando.Parameters.Add(parametro6);
			#endregion

			// The adapter wraps the configured command, keeping its StoredProcedure type and
			// parameters; Fill opens and closes the connection and names the result table
			// ENV_GUIA.
			SqlDataAdapter da = new SqlDataAdapter(comando);
			DataSet ds = new DataSet();
			#region Campos devueltos
			//CLIENTES
			//CODCLI,
			//APECLI,
			//NOMCLI,
			//NOMBRECOMPLETO,
			//DIRCLI,
			//TELCLI,
			//CELCLI,
			//CODCIU, 
			//ZIPCODCLI, -
			//CORELECLI,
			//NOMBRE_COMPANIA,
			//INDCLICON,
			//ENVFAACLI
			#endregion
			da.Fill(ds, "ENV_GUIA");
			return ds;
		}
		#endregion
		#region Método para traer Clientes de acuerdo a la búsqueda de los parámetros
		/// <summary>
		/// Trae los clientes de acuerdo a los parámetros recibidos
		/// </summary>
		/// <param name="strApellidos_p">Apellidos del cliente</param>
		/// <param name="strNombre_p">Nombre del cliente</param>
		/// <param name="strTelefono_p">Teléfono del cliente</param>
		/// <param name="strClienteConocido_p">Cliente Conocido</param>
		/// <param name="strClienteCorporativo_p">Cliente Corporativo</param>
		/// <param name="intMes_p">Mes del Cumpleaños del cliente</param>
		/// <param name="intDia_p">Día del Cumpleaños del cliente</param>
		/// <returns>Resultados en DataSet</returns>
		public static DataSet TraerClientesBusqueda(string strApellidos_p, string strNombre_p, string strTelefono_p, string strClienteConocido_p, string strClienteCorporativo_p, 
			int intMes_p, int intDia_p, int intCodCli_p, string strEmail = "", string strEmpresa ="")
		{
			#region Commando SQL para el Adaptador
			// Builds a dynamic SELECT * over CLI_CLIENTES: each non-empty filter appends one
			// condition, the first starting with WHERE and the rest with AND. With no filters the
			// query returns every row.
			string strSQL = "";
			string strWHERE = "";
			// Commando de SQL base
			strSQL = "SELECT *";
			strSQL += " FROM CLI_CLIENTES";
			// Text filters match by prefix: LIKE @APECLI + '%' with "Ro" finds any last name that
			// starts with Ro. The value itself is bound as a parameter further down.
			if (strApellidos_p != "")
			{
				if (strWHERE != "")
					strWHERE += " AND APECLI LIKE @APECLI + '%'";
				else
					strWHERE = "WHERE APECLI LIKE @APECLI + '%'";
			}
			if (strNombre_p != "")
			{
				if (strWHERE != "")
					strWHERE += " AND NOMCLI LIKE @NOMCLI + '%'";
				else
					strWHERE = "WHERE NOMCLI LIKE @NOMCLI + '%'";
			}
			if (strTelefono_p != "")
			{
				if (strWHERE != "")
					strWHERE += " AND TELCLI LIKE @TELCLI + '%'";
				else
					strWHERE = "WHERE TELCLI LIKE @TELCLI + '%'";
			}
			// Birthdays are compared against a fixed year 2000, so only rows whose stored date
			// falls in that year can match; month 3 and day 7 produce FECHA_CUMPLEANOS =
			// '3/7/2000', month first. The filter applies only when both parts are above 0.
			if (intDia_p > 0 && intMes_p > 0)
			{
				if (strWHERE != "")
					strWHERE += " AND FECHA_CUMPLEANOS = '" + intMes_p.ToString() + "/" + intDia_p.ToString() + "/2000'";
				else
					strWHERE = "WHERE FECHA_CUMPLEANOS = '" + intMes_p.ToString() + "/" + intDia_p.ToString() + "/2000'";
			}
			// The code goes into the text as an integer's string; 0 or less means no code filter.
			if (intCodCli_p > 0)
			{
				if (strWHERE != "")
					strWHERE += " AND CODCLI = " + intCodCli_p.ToString();
				else
					strWHERE = "WHERE CODCLI = " + intCodCli_p.ToString();
			}
			// Convert.ToBoolean(string) accepts only "True" or "False" in any letter case, so "1"
			// or "yes" throws FormatException. The result becomes the literal 1 or 0 compared with
			// INDCLICON.
			if( strClienteConocido_p != "" )
			{
				int intClienteConocido;
				if( Convert.ToBoolean(strClienteConocido_p) )
					intClienteConocido = 1;
				else
					intClienteConocido = 0;
				if( strWHERE != "" )
					strWHERE += " AND INDCLICON = " + intClienteConocido.ToString();
				else
					strWHERE = "WHERE INDCLICON = " + intClienteConocido.ToString();
			}

			// Same conversion as the known-client flag, compared with INDCLICOR.
			if( strClienteCorporativo_p != "" )
			{
				int intClienteCorporativo;
				if( Convert.ToBoolean( strClienteCorporativo_p ) )
					intClienteCorporativo = 1;
				else
					intClienteCorporativo = 0;
				if( strWHERE != "" )
					strWHERE += " AND INDCLICOR = " + intClienteCorporativo.ToString();
				else
					strWHERE = "WHERE INDCLICOR = " + intClienteCorporativo.ToString();
			}

			// Optional e-mail prefix; the default empty string skips it.
			if(strEmail != "")
			{
				if( strWHERE != "" )
					strWHERE += " AND CORELECLI LIKE @CORELECLI + '%'";
				else
					strWHERE = "WHERE CORELECLI LIKE @CORELECLI + '%'";
			}

			// Optional company-name prefix, matched against NOMBRE_COMPANIA.
			if( strEmpresa != "" )
			{
				if( strWHERE != "" )
					strWHERE += " AND NOMBRE_COMPANIA LIKE @NOMBRE_COMPANIA + '%'";
				else
					strWHERE = "WHERE NOMBRE_COMPANIA LIKE @NOMBRE_COMPANIA + '%'";
			}
			
			// The WHERE clause is attached only when at least one filter produced it.
			if(strWHERE != "")
				strSQL = strSQL + " " + strWHERE;
			#endregion
			BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
			System.Data.SqlClient.SqlConnection con = _acceso.GetConnectionPVentas();
			System.Data.SqlClient.SqlCommand comando = new System.Data.SqlClient.SqlCommand(strSQL, con);
			comando.CommandType = CommandType.Text;
			// Each parameter is added under the same test that added its condition, so the names
			// in the text and in the collection stay paired. A null argument passes the != ""
			// test, and ?? "" then sends an empty string, which with the trailing '%' matches
			// every non-null value of that column.
			if (strApellidos_p != "")
				comando.Parameters.AddWithValue("@APECLI", strApellidos_p ?? "");
			if (strNombre_p != "")
				comando.Parameters.AddWithValue("@NOMCLI", strNombre_p ?? "");
			if (strTelefono_p != "")
				comando.Parameters.AddWithValue("@TELCLI", strTelefono_p ?? "");
			if (strEmail != "")
				comando.Parameters.AddWithValue("@CORELECLI", strEmail ?? "");
			if (strEmpresa != "")
				comando.Parameters.AddWithValue("@NOMBRE_COMPANIA", strEmpresa ?? "");
			// The adapter opens and closes the connection during Fill, and the result table is
			// named CLI_CLIENTES.
			SqlDataAdapter adaptador = new SqlDataAdapter(comando);
			#region Campos devueltos por la tabla
			//CLIENTE
			//CODCLI, -
			//APECLI,
			//NOMCLI,
			//NOMBRECOMPLETO,
			//DIRCLI,
			//TELCLI,
			//TELCLI2,
			//CELCLI,
			//POBCLI,
			//IRSCLI,
			//EINCLI,
			//CORELECLI,
			//INDCLICON,
			//ENVFAACLI,
			//INDCLICOR,
			//PUCCLI,
			//FECVISCLI,
			//CODUSUCRE,
			//FECCRECLI,
			//CODUSUMOD,
			//FECMODCLI,
			//FECHA_CUMPLEANOS,
			//NOMBRE_COMPANIA,
			//PARTIDA, 
			//NOMBRECUENTA,
			//LICCONCLI,
			//STR_RECIENTE,
			//RECIENTE,
			//IDECLI,
			//INDCLIEST,
			//INDCLIACT,
			//INDCORREO
			#endregion
			DataSet DS = new DataSet();
			adaptador.Fill(DS, "CLI_CLIENTES");
			return DS;
		}
		#endregion
		#region Método Privado para Cambiar Formato a los números
		/// <summary>
		/// Método Privado para Cambiar Formato a los números
		/// </summary>
		/// <param name="intNum_p">Número a cambiar formato</param>
		/// <returns>Resultado en STRING</returns>
		private static string ConvertirNumero(int intNum_p)
		{
			// Pads to two digits: 7 gives "07", 12 gives "12". GenerarArchivoFAA uses it for the
			// month and day in the file name.
			if(intNum_p < 10)
				return "0"+intNum_p.ToString();
			else
				return intNum_p.ToString();
		}
		#endregion
		#region Método para generar el archivo del FAA
		/// <summary>
		/// Este método genera el archivo FAA que después se enviará a las compañias aereas
		/// </summary>
		/// <param name="strDirectorio_p">Directorio en donde se generará el archivo</param>
		/// <param name="intUsuario_p">Usuario que está generando el archivo</param>
		public static void GenerarArchivoFAA(string strDirectorio_p, int intUsuario_p)
		{
			#region Creación de objetos necesarios
			// The system configuration supplies the file prefix, company type and company name,
			// and the user object supplies the author's names, so both are created before any
			// output is written.
			BraneTro.Clases.Seguridad.ConfiguracionSistema _configSIS = new BraneTro.Clases.Seguridad.ConfiguracionSistema();
			BraneTro.Clases.Seguridad.Usuario _user = new BraneTro.Clases.Seguridad.Usuario(intUsuario_p);
			BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection con = _acceso.GetConnectionPVentas();
			SqlCommand comando = new SqlCommand("CLI_GETCLIENTESCONOCIDOS",con);
			comando.CommandType = CommandType.StoredProcedure;
			#endregion
			// A SqlDataReader needs its connection open for the whole loop, so it is opened
			// explicitly here and closed only after the file is written.
			con.Open();
			SqlDataReader Leer = comando.ExecuteReader();

			#region Creación del archivo
			// The name is directory, backslash, configured prefix, then month and day padded to
			// two digits and the last two digits of the year, plus ".xml": month 3 and day 9 give
			// "0309" followed by the two year digits. FileMode.Create overwrites a file of the
			// same name from the same day.
			System.IO.FileStream objArchivo = new System.IO.FileStream(strDirectorio_p +"\\"+ _configSIS.PrefijoArchivoFAA + 
				(ConvertirNumero(System.DateTime.Today.Month)) +(ConvertirNumero(System.DateTime.Today.Day)) +
				((System.DateTime.Today.Year).ToString().Substring(2,2))+ ".xml", System.IO.FileMode.Create );
			// A null encoding makes XmlTextWriter write UTF-8, and closing the writer later also
			// closes the FileStream.
			System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(objArchivo, null);
			writer.WriteStartDocument();
			#endregion
			// The root KnownShipper holds a Control_Area describing the sender and the time,
			// followed by a Data_Area with one Shipper per client.
			writer.WriteStartElement("KnownShipper");
				#region Control Area
				writer.WriteStartElement("Control_Area");
				#region Sender
				writer.WriteStartElement("Sender");
				writer.WriteStartElement("Autor");
				writer.WriteString(_user.Nombres + " " + _user.Apellidos);		//Usuario
				writer.WriteEndElement();				// Autor
				writer.WriteStartElement("CompanyType");
				writer.WriteString(_configSIS.TipoCompaniaFAA);					//Tipo Compania
				writer.WriteEndElement();				// CompanyType
				writer.WriteStartElement("CompanyType");
				writer.WriteString(_configSIS.NombreCompania);					//Nombre Copania
				writer.WriteEndElement();				// CompanyType
				writer.WriteEndElement();				// Sender
				#endregion
				#region DateTime
				// Each part comes from a separate DateTime.Now call and is written as an unpadded
				// number; Subsecond holds the whole seconds value. Timezone is the local standard
				// name, also during daylight time.
				writer.WriteStartElement("Datetime");
				writer.WriteStartElement("Year");
				writer.WriteString(Convert.ToString(System.DateTime.Now.Year));	//Año
				writer.WriteEndElement();				// Year
				writer.WriteStartElement("Month");
				writer.WriteString(Convert.ToString(System.DateTime.Now.Month));//Mes
				writer.WriteEndElement();				// Month
				writer.WriteStartElement("Day");
				writer.WriteString(Convert.ToString(System.DateTime.Now.Day));	//Día
				writer.WriteEndElement();				// Day
				writer.WriteStartElement("Hour");
				writer.WriteString(Convert.ToString(System.DateTime.Now.Hour));	//Hora
				writer.WriteEndElement();				// Hour
				writer.WriteStartElement("Minute");
				writer.WriteString(Convert.ToString(System.DateTime.Now.Minute));//Minuto
				writer.WriteEndElement();				// Minute
				writer.WriteStartElement("Subsecond");
				writer.WriteString(Convert.ToString(System.DateTime.Now.Second));//Segundo
				writer.WriteEndElement();				// Subsecond
				writer.WriteStartElement("Timezone");
				writer.WriteString(TimeZone.CurrentTimeZone.StandardName);		//Zona Horaria
				writer.WriteEndElement();				// Timezone
				writer.WriteEndElement();				// DateTime
				#endregion
				writer.WriteEndElement();				// Control_Area
				#endregion
			
				#region Data Area
				writer.WriteStartElement("Data_Area");
				// One Shipper element per reader row. GetString and GetInt32 throw on NULL
				// columns, so the procedure must return non-null APECLI, NOMCLI, DIRCLI, CODPAI,
				// CODCIU, ABRDEP, ZIPCODCLI, TELCLI and CODCLI for every row.
				while(Leer.Read())
				{
					writer.WriteStartElement("Shipper");

					writer.WriteStartElement("CompanyInfo"); // Información del Cliente
					writer.WriteStartElement("Name_1");
					// Name_1 is the last name, a space, then the first name.
					writer.WriteString(Leer.GetString(Leer.GetOrdinal("APECLI"))+" "+Leer.GetString(Leer.GetOrdinal("NOMCLI"))); //Nombre Cliente
					writer.WriteEndElement(); // Name_1
							
					writer.WriteStartElement("Address_1"); // Dirección del Cliente
					writer.WriteStartElement("PostalAddress");
					writer.WriteAttributeString("type","","streetAddress");
					writer.WriteStartElement("AddressLine");
					writer.WriteString(Leer.GetString(Leer.GetOrdinal("DIRCLI"))); // Dirección Cliente
					writer.WriteEndElement(); // AddressLine
					writer.WriteStartElement("Municipality");
					// The municipality is a city name, obtained per row by constructing a Ciudad
					// from the row's country and city codes, so each shipper adds one such
					// construction.
					writer.WriteString(new Clases.Administracion.Ciudad(Leer.GetString(Leer.GetOrdinal("CODPAI")), Leer.GetString(Leer.GetOrdinal("CODCIU"))).Nombre); //Ciudad Cliente
					writer.WriteEndElement(); // Municipality
					writer.WriteStartElement("Region");
					writer.WriteString(Leer.GetString(Leer.GetOrdinal("ABRDEP"))); // Departamento 
					writer.WriteEndElement(); // Region
					writer.WriteStartElement("PostalCode");
					writer.WriteString(Leer.GetString(Leer.GetOrdinal("ZIPCODCLI"))); // Código Postal
					writer.WriteEndElement(); // PostalCode
					writer.WriteStartElement("CountryCode");
					writer.WriteString(Leer.GetString(Leer.GetOrdinal("CODPAI"))); // País 
					writer.WriteEndElement(); // CountryCode
					writer.WriteEndElement(); // PostalAddress
					writer.WriteEndElement(); // Address_1
							
					writer.WriteStartElement("Phone_Number");
					writer.WriteString(Leer.GetString(Leer.GetOrdinal("TELCLI")));	// Teléfono Cliente
					writer.WriteEndElement(); // Phone_Number
					writer.WriteEndElement(); // CompanyInfo

					// The account number written for each shipper is the client's database code.
					writer.WriteStartElement("Account");
					writer.WriteString((Convert.ToString(Leer.GetInt32(Leer.GetOrdinal("CODCLI"))))); // Código Cliente
					writer.WriteEndElement(); // Account

					writer.WriteEndElement(); // Shipper
				}
				writer.WriteEndElement(); // Data_Area
				#endregion
			
			writer.WriteEndElement(); // KnownShipper
			writer.WriteEndDocument();
			// Closes the writer and its stream first, then the reader, then the connection.
			writer.Close();
			Leer.Close();
			con.Close();
		}
		#endregion
		#region Método para comprobar si el email ya está en uso
		// <summary>
		// Llama el método store procedure para comprobar si el email ingresado ya está associado a una cuenta.
		// </summary>
		// <param name="EMAIL">String con el email del cliente.</param>
		// <returns>
		// Retorna un valor boleano true o false dependiendo de si encontró coincidencia y retorna un objeto clientes
		// con las datos búsquedos.
		// </returns>
		public bool EmailDisponible(string EMAIL)
		{
			#region Creación objetos necesarios
			// Reads no instance field, so any Cliente object can run the check; CLI_VERIFICAREMAIL
			// receives the address as @CORELECLI.
			BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection con = _acceso.GetConnectionPVentas();
			SqlCommand comando = new SqlCommand("CLI_VERIFICAREMAIL",con);
			comando.CommandType = CommandType.StoredProcedure;
			int intSecuencia;
			#endregion
			#region 
			SqlParameter parametro1 = new SqlParameter("@CORELECLI", SqlDbType.VarChar,100);
			parametro1.Value = EMAIL;
			comando.Parameters.Add(parametro1);
			#endregion

			try
			{
				#region Ejecución del procedimiento almacenado
				con.Open();
				// ExecuteScalar returns the first column of the first row, or null when there are
				// no rows, and Convert.ToInt32(null) gives 0. Only a result equal to 1 returns
				// false; everything else, including no row, returns true.
				intSecuencia = Convert.ToInt32(comando.ExecuteScalar());
				con.Close();
				#endregion
				//Si la búsqueda tiene datos retorna el bolean false si no true
				if (intSecuencia == 1) 
					return false;//Esta ocupado
					else
					return true;// Disponible
			}
			catch (Exception err)
			{
				throw err;
			}
		}
		#endregion
		#region Método para comprobar si el documento ya está en uso
		// <summary>
		// Llama el método store procedure para comprobar si el documento ingresado ya existe.
		// </summary>
		// <param name="intDocumento">String con el documento del cliente.</param>
		// <returns>
		// Retorna un valor boleano true o false dependiendo de si encontró coincidencia y retorna un objeto clientes
		// con las datos búsquedos.
		// </returns>
		public bool DocumentoDisponible(string strDocumento)
		{
			#region Creación objetos necesarios
			// Same pattern as the e-mail check, sending the document as @IDECLI to
			// CLI_VERIFICARDOCUMENTO.
			BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection con = _acceso.GetConnectionPVentas();
			SqlCommand comando = new SqlCommand("CLI_VERIFICARDOCUMENTO", con);
			comando.CommandType = CommandType.StoredProcedure;
			int intSecuencia;
			#endregion
			#region 
			SqlParameter parametro1 = new SqlParameter("@IDECLI", SqlDbType.VarChar, 100);
			parametro1.Value = strDocumento;
			comando.Parameters.Add(parametro1);
			#endregion

			try
			{
				#region Ejecución del procedimiento almacenado
				con.Open();
				// As in the e-mail check, only a scalar equal to 1 means the document is taken; no
				// row converts to 0 and returns true.
				intSecuencia = Convert.ToInt32(comando.ExecuteScalar());
				con.Close();
				#endregion
				//Si la búsqueda tiene datos retorna el bolean false si no true
				if (intSecuencia == 1)
					return false;//Esta ocupado
				else
					return true;// Disponible
			}
			catch (Exception err)
			{
				throw err;
			}
		}
		#endregion
		#region Método para traer los tipos de identificación para el móvil
		// <summary>
		// Método que trae un DataSet con los tipos de identificación activas
		// </summary>
		// <returns>DataSet WHERE INDEST = 1 ORDER BY DESIDE</returns>
		public DataSet TraerIdentificacionMobile()
		{
			#region Creación de Objetos necesarios
			// Selects only ID and DESCRIPCION from TRP_TIPOIDENTIFICACION, ordered by ID, with
			// inline SQL and no filter of its own; the result table takes the source table's name.
			// It reads no instance state.
			BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection con = _acceso.GetConnectionPVentas();
			SqlDataAdapter adaptador = new SqlDataAdapter("SELECT " + 
				"  ID, " +
				"  DESCRIPCION " +
				"FROM TRP_TIPOIDENTIFICACION " +
				"ORDER BY ID", con);
			DataSet ds = new DataSet();
			#endregion
			adaptador.Fill(ds, "TRP_TIPOIDENTIFICACION");
			return ds;
		}
		#endregion

		#region Método para actualizar datos del cliente
		// <summary>
		// Método para actualizar cliente
		// </summary>
		public static void ActualizarCliente(int codcli, string strNombre, string strApellido, string strCorreo, string strTelefono, 
		    string strDocumento, string strDireccion, string strCompania, string strCodCiu = null, int intCodId = 1)
		{
			#region Creación objetos necesarios
			// Static update for the app flow: sends the given values to CLI_ACTUALIZARCLIENTEAPP
			// inside a local transaction on its own connection, committing after the single call
			// or rolling back on error. It works on the database only; no Cliente instance is
			// changed.
			BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection con = _acceso.GetConnectionPVentas();
			SqlCommand comando = new SqlCommand("CLI_ACTUALIZARCLIENTEAPP", con);
			SqlTransaction transaccion = null;
			#endregion
			#region 
			try
			{
				#region Parámetros
				comando.CommandType = CommandType.StoredProcedure;
				SqlParameter parametro1 = new SqlParameter("@CODCLI", SqlDbType.Int);
				parametro1.Value = codcli;
				comando.Parameters.Add(parametro1);
				SqlParameter parametro2 = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
				parametro2.Value = strNombre;
				comando.Parameters.Add(parametro2);
				SqlParameter parametro3 = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
				parametro3.Value = strApellido;
				comando.Parameters.Add(parametro3);
				SqlParameter parametro4 = new SqlParameter("@CORECLI", SqlDbType.VarChar, 250);
				parametro4.Value = strCorreo;
				comando.Parameters.Add(parametro4);
				SqlParameter parametro5 = new SqlParameter("@CELCLI", SqlDbType.VarChar, 250);
				parametro5.Value = strTelefono;
				comando.Parameters.Add(parametro5);
				SqlParameter parametro6 = new SqlParameter("@IDECLI", SqlDbType.VarChar, 50);
				parametro6.Value = strDocumento;
				comando.Parameters.Add(parametro6);
				SqlParameter parametro7 = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 50);
				parametro7.Value = strDireccion;
				comando.Parameters.Add(parametro7);
				SqlParameter parametro8 = new SqlParameter("@COMPANIA", SqlDbType.VarChar, 50);
				parametro8.Value = strCompania;
				comando.Parameters.Add(parametro8);
				SqlParameter parametro9 = new SqlParameter("@CODCIU", SqlDbType.VarChar, 10);
				parametro9.Value = strCodCiu;
				comando.Parameters.Add(parametro9);
				// intCodId goes into a VarChar parameter, so ADO.NET sends the integer as text:
				// the default 1 is sent as "1".
				SqlParameter parametro10 = new SqlParameter("@CODIDE", SqlDbType.VarChar, 50);
				parametro10.Value = intCodId;
				comando.Parameters.Add(parametro10);
				#endregion
				#region Ejecución del commando
				con.Open();
				// BeginTransaction needs an open connection, and the command must be enlisted
				// through comando.Transaction before executing, or SqlCommand refuses to run.
				transaccion = con.BeginTransaction();
				comando.Transaction = transaccion;
				comando.ExecuteNonQuery();
				//*****************Confirma la operación**********************
				transaccion.Commit();
				con.Close();
				#endregion
			}
			catch (Exception err)
			{
				// transaccion is still null when the failure happened before BeginTransaction, for
				// example when Open fails, so the rollback is skipped then. Close on a connection
				// that never opened does nothing, and the original exception is rethrown.
				if (transaccion != null)
					transaccion.Rollback();
				con.Close();
				throw err;
			}
			#endregion
		}
		#endregion

		#region	Nuevo Método para traer .

		/// <summary>
		/// Trae todas los clientes CORPORATIVOS
		/// </summary>
		public static DataSet getListaClientesCorp()
		{
			// The command keeps the default CommandType.Text, so the procedure name runs as a
			// one-statement batch, and Fill opens and closes the connection. The bare throw keeps
			// the original stack trace.
			try
			{
				BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
				System.Data.SqlClient.SqlConnection con = _acceso.GetConnectionPVentas();
				System.Data.SqlClient.SqlCommand comando = new System.Data.SqlClient.SqlCommand("get_LISTA_CLI_CLIENTES_CORP", con);
				SqlDataAdapter adaptador = new SqlDataAdapter(comando);

				DataSet ds = new DataSet();

				adaptador.Fill(ds, "CLI_CLIENTES");
				return ds;
			}
			catch (Exception)
			{
				throw;
			}
		}
		#endregion
		#region	Nuevo Método para traer .

		/// <summary>
		/// Trae todas los clientes CORPORATIVOS
		/// </summary>
		public static DataSet getListaClientesCorporativos()
		{
			// Same pattern as getListaClientesCorp but calls get_LISTA_CLI_CLIENTES; both name
			// their result table CLI_CLIENTES.
			try
			{
				BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
				System.Data.SqlClient.SqlConnection con = _acceso.GetConnectionPVentas();
				System.Data.SqlClient.SqlCommand comando = new System.Data.SqlClient.SqlCommand("get_LISTA_CLI_CLIENTES", con);
				SqlDataAdapter adaptador = new SqlDataAdapter(comando);

				DataSet ds = new DataSet();

				adaptador.Fill(ds, "CLI_CLIENTES");
				return ds;
			}
			catch (Exception)
			{
				throw;
			}
		}
		#endregion
		#region	Nuevo Método para traer .

		/// <summary>
		/// Trae el codigo del Cliente
		/// </summary>
		public static DataSet ClienteCodigo(int intCodCli)
		{
			// Returns the rows get_CLI_CLIENTES_COD gives for one client code, in a table named
			// CLI_CLIENTES; the connection is opened and closed by Fill.
			try
			{
				BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
				System.Data.SqlClient.SqlConnection con = _acceso.GetConnectionPVentas();
				System.Data.SqlClient.SqlCommand comando = new System.Data.SqlClient.SqlCommand("get_CLI_CLIENTES_COD", con);
				comando.CommandType = CommandType.StoredProcedure;
				#region Parámetros
				SqlParameter parametro1 = new SqlParameter("@CODCLI", SqlDbType.Int);
				parametro1.Value = intCodCli;
				comando.Parameters.Add(parametro1);
				#endregion

				SqlDataAdapter adaptador = new SqlDataAdapter(comando);

				DataSet ds = new DataSet();

				adaptador.Fill(ds, "CLI_CLIENTES");
				return ds;
			}
			catch (Exception)
			{
				throw;
			}
		}
		#endregion

		#region	Nuevo Método para traer la lista de cliente por parametros.

		/// <summary>
		/// Trae todas los clientes CORPORATIVOS
		/// </summary>
		public static DataSet ListaClientesParametros(string strParametroCli)
		{
			// The search text goes to GEN_GETLISTADOCLIENTES_PARAMETROS as @NOMCOMPANI,
			// VarChar(100), as given.
			try
			{
				BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
				System.Data.SqlClient.SqlConnection con = _acceso.GetConnectionPVentas();

				System.Data.SqlClient.SqlCommand comando = new System.Data.SqlClient.SqlCommand("GEN_GETLISTADOCLIENTES_PARAMETROS", con);
				comando.CommandType = CommandType.StoredProcedure;
				#region Parámetros
				SqlParameter parametro1 = new SqlParameter("@NOMCOMPANI", SqlDbType.VarChar, 100);
				parametro1.Value = strParametroCli;
				comando.Parameters.Add(parametro1);
				#endregion

				SqlDataAdapter adaptador = new SqlDataAdapter(comando);

				DataSet ds = new DataSet();

				adaptador.Fill(ds, "CLI_CLIENTES");
				return ds;
			}
			catch (Exception)
			{
				throw;
			}
		}
		#endregion

		#region	Nuevo Método para traer la lista de cliente por parametros.
		/// <summary>
		/// Trae todas los clientes CORPORATIVOS
		/// </summary>
		public static DataSet ListaClientesBusqueda(string strNomCli, string strCodCiudad)
		{
			// Sends a name text and a city code to GEN_GETLISTADOCLIENTESBUSQUEDA; the name
			// parameter is VarChar(200) here and the city code VarChar(10).
			try
			{
				BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
				System.Data.SqlClient.SqlConnection con = _acceso.GetConnectionPVentas();

				System.Data.SqlClient.SqlCommand comando = new System.Data.SqlClient.SqlCommand("GEN_GETLISTADOCLIENTESBUSQUEDA", con);
				comando.CommandType = CommandType.StoredProcedure;
				#region Parámetros
				SqlParameter parametro1 = new SqlParameter("@NOMCOMPANI", SqlDbType.VarChar, 200);
				parametro1.Value = strNomCli;
				comando.Parameters.Add(parametro1);
				SqlParameter parametro2 = new SqlParameter("@CODCIU", SqlDbType.VarChar, 10);
				parametro2.Value = strCodCiudad;
				comando.Parameters.Add(parametro2);
				#endregion

				SqlDataAdapter adaptador = new SqlDataAdapter(comando);

				DataSet ds = new DataSet();

				adaptador.Fill(ds, "CLI_CLIENTES");
				return ds;
			}
			catch (Exception)
			{
				throw;
			}
		}
		#endregion

		#region	Nuevo Método para traer la lista de cliente Destinatarios.
		/// <summary>
		/// Trae todas los clientes CORPORATIVOS
		/// </summary>
		public static DataSet getListaClientesDestinatarios(int intCodCli, string strNomDest)
		{
			// Lists recipients for one client, filtered by the name text; the result table is
			// named CLI_DESTINATARIO.
			try
			{
				BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
				System.Data.SqlClient.SqlConnection con = _acceso.GetConnectionPVentas();
				System.Data.SqlClient.SqlCommand comando = new System.Data.SqlClient.SqlCommand("get_LISTA_CLIENTES_DESTINATARIOS", con);
				comando.CommandType = CommandType.StoredProcedure;
				#region Parámetros
				SqlParameter parametro1 = new SqlParameter("@CODCLI", SqlDbType.Int);
				parametro1.Value = intCodCli;
				comando.Parameters.Add(parametro1);
				SqlParameter parametro2 = new SqlParameter("@NOMCOMPANI", SqlDbType.VarChar, 200);
				parametro2.Value = strNomDest;
				comando.Parameters.Add(parametro2);
				#endregion

				SqlDataAdapter adaptador = new SqlDataAdapter(comando);

				DataSet ds = new DataSet();

				adaptador.Fill(ds, "CLI_DESTINATARIO");
				return ds;
			}
			catch (Exception)
			{
				throw;
			}
		}
		#endregion

		#region Método para traer los datos del cliente corporativo.
		/// <summary>
		/// Trae los datos del cliente corporativo.
		/// </summary>
		public static DataSet DatosDelClienteCorp(int intCodCli)
		{
			// Returns the rows of get_DATOS_CLI_CLIENTE for one client code in a table named
			// DATOSCLIENTE.
			try
			{
				BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
				System.Data.SqlClient.SqlConnection con = _acceso.GetConnectionPVentas();
				System.Data.SqlClient.SqlCommand comando = new System.Data.SqlClient.SqlCommand("get_DATOS_CLI_CLIENTE", con);
				comando.CommandType = CommandType.StoredProcedure;
				#region Parámetros
				SqlParameter parametro1 = new SqlParameter("@CODCLI", SqlDbType.Int);
				parametro1.Value = intCodCli;
				comando.Parameters.Add(parametro1);
				#endregion

				SqlDataAdapter adaptador = new SqlDataAdapter(comando);

				DataSet ds = new DataSet();
				adaptador.Fill(ds, "DATOSCLIENTE");
				return ds;
			}
			catch (Exception)
			{
				throw;
			}
		}
		#endregion

		#region Método para traer los datos del cliente corporativo.
		/// <summary>
		/// Trae los datos del cliente corporativo.
		/// </summary>
		public static DataSet DatosDelClienteDestinatario(int intCodCli)
		{
			// Same as DatosDelClienteCorp but calls get_DATOS_CLI_DESTINATARIO and names the table
			// DATOSDESTINATARIO.
			try
			{
				BRIDEVEL.Componentes.BD.BDAcceso _acceso = new BRIDEVEL.Componentes.BD.BDAcceso();
				System.Data.SqlClient.SqlConnection con = _acceso.GetConnectionPVentas();
				System.Data.SqlClient.SqlCommand comando = new System.Data.SqlClient.SqlCommand("get_DATOS_CLI_DESTINATARIO", con);
				comando.CommandType = CommandType.StoredProcedure;
				#region Parámetros
				SqlParameter parametro1 = new SqlParameter("@CODCLI", SqlDbType.Int);
				parametro1.Value = intCodCli;
				comando.Parameters.Add(parametro1);
				#endregion

				SqlDataAdapter adaptador = new SqlDataAdapter(comando);

				DataSet ds = new DataSet();
				adaptador.Fill(ds, "DATOSDESTINATARIO");
				return ds;
			}
			catch (Exception)
			{
				throw;
			}
		}
		#endregion
		#endregion
	}
}
