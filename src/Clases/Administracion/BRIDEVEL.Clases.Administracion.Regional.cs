/*
 * Models a regional and persists it through stored procedures, always on a connection from
 * BDAcceso.GetConnectionPVentas. The two-argument constructor loads one regional from output
 * parameters, while the parameterless one starts an empty object whose properties are filled
 * before AdicionarRegional or ActualizarRegional write every field back inside a transaction of
 * their own. Country code plus regional code are the key sent to each procedure that takes both.
 * The two consecutive generators run inside a transaction owned by the caller and also overwrite
 * the cached consecutive fields. Static members read the office and listings without needing an
 * instance.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Clases.Seguridad;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Componentes.Exceptions;


namespace BRIDEVEL.Clases.Administracion
{
    public class Regional
    {
        #region Atributos

        /// <summary>
        /// Fields start as empty strings or zero, so an object from the parameterless constructor
        /// can be saved without setting every property; the insert and update send these values as
        /// they are.
        /// </summary>
        private string strCodigo_l	= "";
		private string strNombre_l	= "";
        private Pais objPais_t;
		private double dblPorcentajeFlete_l = 0;
		/// <summary>
		/// Holds either the raw value read by the loading constructor or the formatted value
		/// returned by GenerarConsecutivoGuia, so its shape depends on how it was last filled.
		/// </summary>
		private	string strConsecutivoDespacho_l = "";
		private	string strConsecutivoTransferenciaBolsa_l = "";
		/// <summary>
		/// Zero means no user: insert and update send DB null for it, and the loading constructor
		/// leaves it at zero when the database returns null, so the value round-trips.
		/// </summary>
		private int intUsuarioRes_l = 0;
		private	string strVendorID_l = "";

        /// <summary>
        /// No validation here; the value goes out as VarChar(5), and SqlParameter sends at most
        /// Size characters, so a longer code reaches the database cut to five.
        /// </summary>
        public string Codigo
        {
            get
            {
                return strCodigo_l;
            }
            set
            {
                strCodigo_l = value;
            }
        }

        public Pais Pais
        {
            get
            {
                return objPais_t;
            }
            set
            {
                objPais_t = value;
            }
        }

        public string Nombre
        {
            get
            {
                return strNombre_l;
            }
            set
            {
                strNombre_l = value;
            }
        }

		/// <summary>
		/// Get/Set del procentaje de flete
		/// </summary>
		public double PorcentajeFlete
		{
			
			get
			{
				return dblPorcentajeFlete_l;
			}
			set
			{
				dblPorcentajeFlete_l= value;
			}
		}

		/// <summary>
		/// Consecutivo de despacho regional
		/// </summary>
		public string ConsecutivoDespachoRegional
		{
			
			get
			{
				return strConsecutivoDespacho_l;
			}
			set
			{
				strConsecutivoDespacho_l= value;
			}
		}

		/// <summary>
		/// Consecutivo de transferencias regional
		/// </summary>
		public string ConsecutivoTransferenciaBolsa
		{
			
			get
			{
				return strConsecutivoTransferenciaBolsa_l;
			}
			set
			{
				strConsecutivoTransferenciaBolsa_l= value;
			}
		}

		/// <summary>
		/// Identificador del Ejecutivo regional
		/// </summary>
		public int UsuarioRes
		{
			
			get
			{
				return intUsuarioRes_l;
			}
			set
			{
				intUsuarioRes_l= value;
			}
		}

		/// <summary>
		/// Identificador de venta regional
		/// </summary>
		public string VendorId
		{
			
			get
			{
				return strVendorID_l;
			}
			set
			{
				strVendorID_l= value;
			}
		}
		#endregion
		
        #region Constructores

        /// <summary>
        /// Creates an empty Pais so Pais.Codigo can be read by insert and update without a null
        /// reference when the caller only sets properties.
        /// </summary>
        public Regional()
        {
            objPais_t = new Pais();
        }

        /// <summary>
        /// Loads one regional by calling GEN_GETREGIONAL with country and regional as inputs and
        /// reading every other value from output parameters once the procedure has run.
        /// </summary>
        public Regional(string strPais_p, string strRegional_p)
        {

           BDAcceso objBDAcceso = new BDAcceso();
           
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("GEN_GETREGIONAL", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametro = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objParametro.Value = strPais_p;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            objParametro.Value = strRegional_p;
            objComando.Parameters.Add(objParametro);

            // Output parameter objects are kept in their own variables so their Value can be read
            // after execution; the VarChar sizes cap how many characters come back.
            SqlParameter objParametroNombre = new SqlParameter("@NOMREG", SqlDbType.VarChar, 50);
            objParametroNombre.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametroNombre);

			SqlParameter objParametroUsuario = new SqlParameter("@CODUSU", SqlDbType.Int);
			objParametroUsuario.Direction = ParameterDirection.Output;
			objComando.Parameters.Add(objParametroUsuario);

			SqlParameter objParametroFlete = new SqlParameter("@PRCFLT", SqlDbType.Float);
			objParametroFlete.Direction = ParameterDirection.Output;
			objComando.Parameters.Add(objParametroFlete);

			SqlParameter objParametroDespacho = new SqlParameter("@CONDESREG", SqlDbType.VarChar, 10);
			objParametroDespacho.Direction = ParameterDirection.Output;
			objComando.Parameters.Add(objParametroDespacho);

			SqlParameter objParametroBolsa = new SqlParameter("@CONTRABOLREG", SqlDbType.VarChar, 10);
			objParametroBolsa.Direction = ParameterDirection.Output;
			objComando.Parameters.Add(objParametroBolsa);

			SqlParameter objParametroVendor = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
			objParametroVendor.Direction = ParameterDirection.Output;
			objComando.Parameters.Add(objParametroVendor);

			objParametro = new SqlParameter("@PUERTAEMBARQUE", SqlDbType.VarChar, 30);

			objParametro.Direction = ParameterDirection.Output;
			
			objComando.Parameters.Add(objParametro);

			objParametro = new SqlParameter("@INDREEX", SqlDbType.Bit);
			objParametro.Direction = ParameterDirection.Output;
			objComando.Parameters.Add(objParametro);

            // Output parameter values are only filled after ExecuteNonQuery returns, so the field
            // assignments below must follow it.
            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();

			// Code and country come from the arguments, not the database, so the object carries
			// the requested keys even if no row matched.
			this.strCodigo_l = strRegional_p;
			this.objPais_t = new Pais(strPais_p);
			// When no row matches, outputs come back as DBNull, whose ToString is the empty
			// string, so text fields end up empty rather than null.
			this.strNombre_l = objParametroNombre.Value.ToString();                       
			this.dblPorcentajeFlete_l = Convert.ToDouble(objParametroFlete.Value.ToString());

			this.strConsecutivoDespacho_l = objParametroDespacho.Value.ToString();

			this.strConsecutivoTransferenciaBolsa_l = objParametroBolsa.Value.ToString();

			this.strVendorID_l = objParametroVendor.Value.ToString();

			// Checked for DBNull because casting DBNull to int throws InvalidCastException; when
			// null the field keeps its zero, matching the rule insert and update use.
			if(objParametroUsuario.Value != Convert.DBNull)
			{
				this.intUsuarioRes_l = (int)objParametroUsuario.Value;
			}

        }

        #endregion
		
        #region Metodos

		/// <summary>
		/// Actualizacion de los datos de la regional
		/// </summary>
		public void ActualizarRegional()
		{			
			// Writes all in-memory fields to GEN_ACTUALIZARREGIONAL using Pais.Codigo and Codigo
			// as the key; the parameter list is identical to AdicionarRegional.
			BDAcceso objBDAcceso = new BDAcceso();
			SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
			SqlCommand objComando = new SqlCommand();

			objComando.CommandText = "GEN_ACTUALIZARREGIONAL";
			objComando.Connection = objConexion;
			objComando.CommandType = CommandType.StoredProcedure;

			objComando.Parameters.Add ("@CODPAI", SqlDbType.VarChar, 3);
			objComando.Parameters["@CODPAI"].Value = objPais_t.Codigo;

			objComando.Parameters.Add ("@CODREG", SqlDbType.VarChar, 5);
			objComando.Parameters["@CODREG"].Value = this.strCodigo_l;

			objComando.Parameters.Add ("@NOMREG", SqlDbType.VarChar, 50);
			objComando.Parameters["@NOMREG"].Value = this.strNombre_l;

			objComando.Parameters.Add ("@PRCFLT", SqlDbType.Float);
			objComando.Parameters["@PRCFLT"].Value = this.dblPorcentajeFlete_l;

			objComando.Parameters.Add ("@CODUSU", SqlDbType.Int);
			// Example: UsuarioRes 0 is sent as DB null, while UsuarioRes 17 is sent as 17.
			if(this.intUsuarioRes_l == 0)
			{
				objComando.Parameters["@CODUSU"].Value = System.DBNull.Value;
			}
			else
			{
				objComando.Parameters["@CODUSU"].Value = this.intUsuarioRes_l;
			}

			objComando.Parameters.Add ("@CONDESREG", SqlDbType.VarChar, 10);
			objComando.Parameters["@CONDESREG"].Value = this.strConsecutivoDespacho_l;

			objComando.Parameters.Add ("@CONTRABOLREG", SqlDbType.VarChar, 10);
			objComando.Parameters["@CONTRABOLREG"].Value = this.strConsecutivoTransferenciaBolsa_l;

			objComando.Parameters.Add ("@VENID", SqlDbType.VarChar, 20);
			objComando.Parameters["@VENID"].Value = this.strVendorID_l;

			objConexion.Open();

			// BeginTransaction needs an open connection, and the command must be given the
			// transaction, since SqlClient refuses to run a command without it on a connection
			// that has a pending local transaction.
			SqlTransaction tranRegional = objConexion.BeginTransaction();
			objComando.Transaction = tranRegional;

			try
			{
				objComando.ExecuteNonQuery();
				tranRegional.Commit();
				objConexion.Close();					
			}
			catch(Exception objException_t)
			{
				// Rolls back before closing so the failed update leaves no partial change, then
				// rethrows to the caller.
				tranRegional.Rollback();
				objConexion.Close();
				throw objException_t;
			}

		}
		/// <summary>
		/// Agregar una regional
		/// </summary>
		public void AdicionarRegional()
		{
			// Inserts a new regional through GEN_INSERTARREGIONAL with the same parameters,
			// zero-to-null rule and commit or rollback pattern as ActualizarRegional.
			BDAcceso objDAcceso = new BDAcceso();
			SqlConnection objConexion = objDAcceso.GetConnectionPVentas();
			SqlCommand objComando = new SqlCommand();

			objComando.CommandText = "GEN_INSERTARREGIONAL";
			objComando.Connection = objConexion;
			objComando.CommandType = CommandType.StoredProcedure;

			objComando.Parameters.Add ("@CODPAI", SqlDbType.VarChar, 3);
			objComando.Parameters["@CODPAI"].Value = objPais_t.Codigo;

			objComando.Parameters.Add ("@CODREG", SqlDbType.VarChar, 5);
			objComando.Parameters["@CODREG"].Value = this.strCodigo_l;

			objComando.Parameters.Add ("@NOMREG", SqlDbType.VarChar, 50);
			objComando.Parameters["@NOMREG"].Value = this.strNombre_l;

			objComando.Parameters.Add ("@PRCFLT", SqlDbType.Float);
			objComando.Parameters["@PRCFLT"].Value = this.dblPorcentajeFlete_l;

			objComando.Parameters.Add ("@CODUSU", SqlDbType.Int);
			if(this.intUsuarioRes_l == 0)
			{
				objComando.Parameters["@CODUSU"].Value = System.DBNull.Value;
			}
			else
			{
				objComando.Parameters["@CODUSU"].Value = this.intUsuarioRes_l;
			}

			objComando.Parameters.Add ("@CONDESREG", SqlDbType.VarChar, 10);
			objComando.Parameters["@CONDESREG"].Value = this.strConsecutivoDespacho_l;

			objComando.Parameters.Add ("@CONTRABOLREG", SqlDbType.VarChar, 10);
			objComando.Parameters["@CONTRABOLREG"].Value = this.strConsecutivoTransferenciaBolsa_l;

			objComando.Parameters.Add ("@VENID", SqlDbType.VarChar, 20);
			objComando.Parameters["@VENID"].Value = this.strVendorID_l;

			objConexion.Open();

			SqlTransaction tranRegional = objConexion.BeginTransaction();
			objComando.Transaction = tranRegional;

			try{
				objComando.ExecuteNonQuery();
				tranRegional.Commit();
				objConexion.Close();		
			
			}
			catch(Exception objException_t)
			{
				tranRegional.Rollback();
				objConexion.Close();
				throw objException_t;
			}

		}

		/// <summary>
		/// Eliminacion de una regional
		/// </summary>
		public void EliminarRegional(string strPais_p, string strRegional)
		{
			// Deletes by the keys passed as arguments rather than this object's fields, so it can
			// be called on any instance; the single call runs without an explicit transaction.
			BDAcceso objBDAcceso = new BDAcceso();
			SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
			SqlCommand objComando = new SqlCommand();

			objComando.CommandText = "GEN_ELIMINARREGIONAL";
			objComando.Connection = objConexion;
			objComando.CommandType = CommandType.StoredProcedure;

			objComando.Parameters.Add ("@CODPAI", SqlDbType.VarChar,3);
			objComando.Parameters["@CODPAI"].Value = strPais_p;

			objComando.Parameters.Add ("@CODREG", SqlDbType.VarChar,5);
			objComando.Parameters["@CODREG"].Value = strRegional;

			objConexion.Open();

			try
			{
				objComando.ExecuteNonQuery();
				objConexion.Close();
			}
			catch(Exception objException_t)
			{
				// The connection is closed on failure as well before the exception is passed on.
				objConexion.Close();
				throw objException_t;
			}
		}

		/// <summary>
		/// Método genérico
		/// Genera el Numero de la guia para la regional
		/// </summary>
		/// <returns>numero guia</returns>
		public string GenerarConsecutivoGuia(SqlTransaction objTransaccion_p) 
		{
			// Runs inside the caller's transaction and on its connection, which must already be
			// open; this method neither commits nor closes, leaving both to the caller.
			try
			{
				//Se inicializa el comando
				SqlCommand objComando = new SqlCommand("GEN_INCREMENTARCONSECUTIVODESPACHOREGIONAL", objTransaccion_p.Connection);									
				//Se especifica la transacción
				objComando.Transaction = objTransaccion_p;
				//Tipo comando
				objComando.CommandType = CommandType.StoredProcedure;

				//Se adicionan los parámetros
				objComando.Parameters.Add("@CODREG", SqlDbType.VarChar, 5);			
				// Only the regional code is sent, not the country code.
				objComando.Parameters["@CODREG"].Value = this.strCodigo_l;		

				objComando.Parameters.Add("@CONDESREG", SqlDbType.VarChar, 10);
				// The procedure returns the new consecutive in this output parameter.
				objComando.Parameters["@CONDESREG"].Direction = ParameterDirection.Output;									

				//Se ejecuta el procedimiento
				objComando.ExecuteNonQuery();

				//Se actualiza la propiedad desp.guia
				string strConsecutivoGuia_l = objComando.Parameters["@CONDESREG"].Value.ToString();
				// The raw consecutive is passed through ConfiguracionSistema.FormatearConsecutivo
				// before being cached and returned.
				ConfiguracionSistema objConfiguracionSistema_l = new ConfiguracionSistema();
				strConsecutivoGuia_l = objConfiguracionSistema_l.FormatearConsecutivo(strConsecutivoGuia_l);
				// The cached value changes as soon as the procedure runs; if the caller later
				// rolls back, this object still holds a number the database did not keep.
				this.strConsecutivoDespacho_l = strConsecutivoGuia_l;

				return strConsecutivoGuia_l;
			}
			catch(Exception objException_t)
			{
				// Any failure propagates unchanged so the caller can roll back its transaction.
				throw objException_t;
			}		
			
		}

        /// <summary>
        /// Método genérico
        /// Genera el Numero de la transferencia de bolsa para la regional
        /// </summary>		
        /// <returns>consecutivo guia</returns>
        public string GenerarConsecutivoTransferenciaBolsas(SqlTransaction objTransaccion_p)
        {
            // Same pattern as GenerarConsecutivoGuia but for the bag transfer consecutive:
            // caller's open transaction, only @CODREG sent, result formatted and cached in
            // ConsecutivoTransferenciaBolsa.
            try
            {
                //Se inicializa el comando
                SqlCommand objComando = new SqlCommand("GEN_INCREMENTARCONSECUTIVOTRANSFERENCIABOLSA", objTransaccion_p.Connection);
                //Se especifica la transacción
                objComando.Transaction = objTransaccion_p;
                //Tipo comando
                objComando.CommandType = CommandType.StoredProcedure;

                //Se adicionan los parámetros
                objComando.Parameters.Add("@CODREG", SqlDbType.VarChar, 5);
                objComando.Parameters["@CODREG"].Value = this.strCodigo_l;

                objComando.Parameters.Add("@CONTRABOLREG", SqlDbType.VarChar, 10);
                objComando.Parameters["@CONTRABOLREG"].Direction = ParameterDirection.Output;

                //Se ejecuta el procedimiento
                objComando.ExecuteNonQuery();

                //Se actualiza la propiedad desp.guia
                string strConsecutivoGuiaBolsa_l = objComando.Parameters["@CONTRABOLREG"].Value.ToString();
                ConfiguracionSistema objConfiguracionSistema_l = new ConfiguracionSistema();
                strConsecutivoGuiaBolsa_l = objConfiguracionSistema_l.FormatearConsecutivo(strConsecutivoGuiaBolsa_l);
                // Cached before the caller commits, so it can differ from the database after a
                // rollback.
                this.strConsecutivoTransferenciaBolsa_l = strConsecutivoGuiaBolsa_l;

                return strConsecutivoGuiaBolsa_l;
            }
            catch (Exception objException_t)
            {
                throw objException_t;
            }

        }

		/// <summary>
		/// Método para traer la oficina principal de una regional
		/// </summary>
		/// <param name="strRegional_p">Regional</param>
		/// <returns>Código de la oficina principal</returns>
		public static string TraerOficinaPrincipal(string strRegional_p)
		{			
			// Looks up the main office code of a regional through an output parameter; a missing
			// office is an error rather than an empty result.
			try
			{
				string strNombreSp_l = "GEN_GETOFICINAPPALREGIONAL";
				BDAcceso objBDAcceso = new BDAcceso();			
				string strOficina = "";

				SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
				SqlCommand objComando = new SqlCommand(strNombreSp_l, objConexion);
				objComando.CommandType = System.Data.CommandType.StoredProcedure;

				//Se adicionan los parámetros
				objComando.Parameters.Add("@CODREG", SqlDbType.VarChar,5);			
				objComando.Parameters["@CODREG"].Value = strRegional_p;

				objComando.Parameters.Add("@CODOFI", SqlDbType.VarChar, 50);
				// Marked nullable so the procedure can return null when the regional has no main
				// office; that case is handled below.
				objComando.Parameters["@CODOFI"].IsNullable = true;
				objComando.Parameters["@CODOFI"].Direction = ParameterDirection.Output;

				//Se abre la conexión y se ejecuta el comando
				objConexion.Open();				
				// The inner finally closes the connection even if execution throws, before the
				// output value is read.
				try
				{
					objComando.ExecuteNonQuery();
				}
				finally
				{
					objConexion.Close();
				}

                // A DBNull result raises SREPException with a message telling the user to contact
                // the administrator, so callers never receive an empty office code.
                if (objComando.Parameters["@CODOFI"].Value != System.DBNull.Value)
                {
                    strOficina = objComando.Parameters["@CODOFI"].Value.ToString();
                }
                else
                {
                    throw new SREPException("La regional a la cual pertenece no tiene una oficina principal asignada.  " +
                    "COMUNIQUESE CON EL ADMINISTRADOR DEL SISTEMA.", true);
                }

				//Se cierra la conexión y se retorna la oficina
				objConexion.Close();

				// Returns the code as text, up to the 50 characters allowed by the output
				// parameter.
				return strOficina;
			}
			catch(Exception objException_t)
			{
				throw objException_t;
			}
		}
		
		/// <summary>
		/// Método estático para traer el listado de las Regionales
		/// </summary>
		/// <returns>DataSet con la informacion consultada</returns>
		public static DataSet TraerListadoRegional()
		{			
			// Returns every regional in a DataSet table named GEN_REGIONALES; Fill opens and
			// closes the closed connection by itself.
			BDAcceso objBDAcceso = new BDAcceso();
			SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
			SqlDataAdapter objAdapter = new SqlDataAdapter("GEN_GETLISTADOREGIONAL", objConexion);
			
			DataSet objDataSet = new DataSet();
			objAdapter.Fill(objDataSet, "GEN_REGIONALES");
			return objDataSet;
		}

		/// <summary>
		/// TraerListadoCargues
		/// </summary>
		/// <param name="strCodigoDist">Codigo de cargue</param>
		/// <param name="strCodRegional">regional</param>
		/// <param name="intCodEstDist">estado</param>
		public static DataSet TraerListadoCargues(string strCodigoDist, string strCodRegional, string intCodEstDist)
		{
			// Each filter becomes a parameter only when given; empty and "0" mean no filter for
			// regional and state, while the load code is skipped only when empty.
			BDAcceso objBDAcceso = new BDAcceso();
			SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
			SqlCommand objComando =  new SqlCommand("GET_LISTADOENVCARGUES", objConexion); 
			objComando.CommandType = CommandType.StoredProcedure;

			// Example: ("", "0", "3") sends only @CODEST = 3; ("C1", "", "") sends only
			// @CODCARGUE.
			if(strCodigoDist != string.Empty)
			{
				SqlParameter objParametro = new SqlParameter("@CODCARGUE", SqlDbType.VarChar, 20);
				objParametro.Value = strCodigoDist;
				objComando.Parameters.Add(objParametro);
			}

			if(strCodRegional != "0" && strCodRegional != string.Empty)
			{
				SqlParameter objParametro = new SqlParameter("@CODREG", SqlDbType.VarChar, 20);
				objParametro.Value = strCodRegional;
				objComando.Parameters.Add(objParametro);
			}

			if(intCodEstDist != "0" && intCodEstDist != string.Empty)
			{
				SqlParameter objParametro = new SqlParameter("@CODEST", SqlDbType.Int);
				// The state arrives as text and is parsed here, so a non-numeric value other than
				// "0" or empty throws FormatException.
				objParametro.Value = Convert.ToInt32(intCodEstDist);
				objComando.Parameters.Add(objParametro);
			}
			
			// The adapter opens and closes the connection around Fill, so no explicit Open is
			// needed.
			SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
			DataSet objDataSet = new DataSet();
			objAdaptador.Fill(objDataSet, "GEN_CARGUES");
			return objDataSet;
		}

		/// <summary>
		/// Método estático para traer el listado de las regionales de un país
		/// </summary>
		/// <returns>Vista de regionales</returns>
		public static DataView TraerListadoRegional(string strPais_p)
		{			
			// Loads every regional, then filters in memory by country through the DataView instead
			// of asking the procedure to filter.
			BDAcceso objBDAcceso = new BDAcceso();
			SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
			SqlDataAdapter objAdapter = new SqlDataAdapter("GEN_GETLISTADOREGIONAL", objConexion);
			
			DataSet objDataSet = new DataSet();
			objAdapter.Fill(objDataSet, "GEN_REGIONALES");
			// Tables[0] is the GEN_REGIONALES table just filled.
			DataView objDataView = objDataSet.Tables[0].DefaultView;
			// Example: country "AB" gives the filter CODPAI='AB', so the returned view shows only
			// that country's rows over the full table.
			objDataView.RowFilter = "CODPAI='" + strPais_p + "'"; 
			return objDataView; 
		}
		#endregion
    }
}
