/*
 * Represents a delivery recipient that belongs to a client and moves its data to and from the
 * database. The instance fields are filled through the properties and then read by Insertar and
 * Actualizar, which pass them to stored procedures as typed parameters; Insertar also writes the
 * generated recipient code back into the object. The static methods work without an instance: one
 * builds a filtered search query and returns a DataTable, and the others run single-purpose update
 * procedures. The instance writes either open and close a connection of their own, or join a
 * transaction the caller already started and leave committing to it.
 */
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Clases.Administracion;
using System.Data.SqlClient;
using System;
using System.Data;
namespace BRIDEVEL.Clases.Envios.Destinatarios
{
	public class Destinatario
	{
		#region attributes
		/// <summary>
		/// String fields start as empty rather than null, so the optional ones (barrio, sector,
		/// zona, región, sección, campaña, recolección) are left out of the procedure calls until a
		/// caller sets them to something non-empty.
		/// </summary>
		private string strApellidos_l = string.Empty;
		private string strNombres_l = string.Empty;
		/// <summary>
		/// Supplies the country, city and department codes for Insertar and Actualizar, and the
		/// department is also used to look up its abbreviation, so it must be set before either
		/// call or the first dereference throws a NullReferenceException.
		/// </summary>
		private Ciudad objCiudad_l;
		private string strCodigoPostal_l = string.Empty;
		private string strDireccion_l = string.Empty;
		private string strTelefono_l = string.Empty;
        private string strTelefono_2 = string.Empty;
        private string strNombreCompania_l = string.Empty;
		private string strIdentificacion_l = string.Empty;
		private string strEmail_l = string.Empty;
		/// <summary>
		/// Zero on a new instance; Insertar fills it from the procedure's output parameter, and
		/// Actualizar uses it as the key of the row to update.
		/// </summary>
		private int intCodigoDestinatario_l;
		private int intTipoIdentificacion;
		/// <summary>
		/// Starts as true, so a new recipient counts as home delivery unless a caller sets
		/// Domicilio to false.
		/// </summary>
		private bool bolDomicilio_l = true;
		private string strBarrio_l = string.Empty;
		private string strSector_l = string.Empty;
		private string strZona_l = string.Empty;
		private string strRegion_l = string.Empty;
		private string strSeccion_l = string.Empty;
		private string strCampana_l = string.Empty;
		private string strRecoleccion_l = string.Empty;
		private int intCodigoCliente_l;
		private string striCodigoPostal_l = string.Empty;
        private string strCodZona_l = string.Empty;


        #endregion
        #region properties
        public int TipoIdentificacion
		{
			get
			{
				return this.intTipoIdentificacion;
			}
			set
			{
				intTipoIdentificacion = value;
			}
		}
		public string Apellido
		{
			get
			{
				return this.strApellidos_l;
			}
			set
			{
				strApellidos_l = value;
			}
		}
		public string Nombre
		{
			get
			{
				return this.strNombres_l;
			}
			set
			{
				strNombres_l = value;
			}
		}

        public string NombreCompania
        {
            get
            {
                return this.strNombreCompania_l;
            }
            set
            {
                strNombreCompania_l = value;
            }
        }
		/// <summary>
		/// Ciudad
		/// </summary>
		public Ciudad Ciudad
		{
			get
			{
				return this.objCiudad_l;
			}
			set
			{
				objCiudad_l = value;
			}
		}
		public string CodigoPostal
		{
			get
			{
				return this.strCodigoPostal_l;
			}
			set
			{
				strCodigoPostal_l = value;
			}
		}
		/// <summary>
		/// Dirección
		/// </summary>
		public string Direccion
		{
			get
			{
				return this.strDireccion_l;
			}
			set
			{
				strDireccion_l = value;
			}
		}
		public string Telefono
		{
			get
			{
				return this.strTelefono_l;
			}
			set
			{
				strTelefono_l = value;
			}
		}
        public string Telefono2
        {
            get
            {
                return this.strTelefono_2;
            }
            set
            {
                strTelefono_2 = value;
            }
        }
		public string Identificacion
		{
			get
			{
				return this.strIdentificacion_l;
			}
			set
			{
				strIdentificacion_l = value;
			}
		}

		/// <summary>
		/// Read back after Insertar to get the code the database assigned; set it before Actualizar
		/// on an object that was not just inserted.
		/// </summary>
		public int CodigoDestinatario
		{
			get
			{
				return this.intCodigoDestinatario_l;
			}
			set
			{
				intCodigoDestinatario_l = value;
			}
		}
		public int CodigoCliente
		{
			get
			{
				return this.intCodigoCliente_l;
			}
			set
			{
				intCodigoCliente_l = value;
			}
		}
		public string Email
		{
			get
			{
				return this.strEmail_l;
			}
			set
			{
				strEmail_l = value;
			}
		}
		/// <summary>
		/// Indica si el destinatario es a domicilio
		/// </summary>
		public bool Domicilio
		{
			get
			{
				return this.bolDomicilio_l;
			}
			set
			{
				bolDomicilio_l = value;
			}
		}
		public string Barrio
		{
			get
			{
				return this.strBarrio_l;
			}
			set
			{
				strBarrio_l = value;
			}
		}
		public string Sector
		{
			get
			{
				return this.strSector_l;
			}
			set
			{
				strSector_l = value;
			}
		}
		public string Zona
		{
			get
			{
				return this.strZona_l;
			}
			set
			{
				strZona_l = value;
			}
		}
		public string Region
		{
			get
			{
				return this.strRegion_l;
			}
			set
			{
				strRegion_l = value;
			}
		}
		public string Seccion
		{
			get
			{
				return this.strSeccion_l;
			}
			set
			{
				strSeccion_l = value;
			}
		}
		public string Campana
		{
			get
			{
				return this.strCampana_l;
			}
			set
			{
				strCampana_l = value;
			}
		}
		public string Recoleccion
		{
			get
			{
				return this.strRecoleccion_l;
			}
			set
			{
				strRecoleccion_l = value;
			}
		}
		public string StrCodigoPostal
		{
			get
			{
				return this.striCodigoPostal_l;
			}
			set
			{
				striCodigoPostal_l = value;
			}
		}
		public string CodZona
		{
			get
			{
				return this.strCodZona_l;
			}
			set
			{
				strCodZona_l = value;
			}
		}
		#endregion

		#region public methods
		/// <summary>
		/// Busca los destinatarios basandose en algunos criterios
		/// </summary>
		/// <param name="intCodDes_p">Código del destinatario</param>
		/// <param name="strApellidos_p">Apellidos del destinatario</param>
		/// <param name="strNombre_p">Nombres del destinatario</param>
		/// <param name="strTelefono_p">Teléfono del destinatario</param>
		/// <param name="intCodCli_p">Destinatarios de un cliente específico</param>
		public static DataTable TraerDestinatarioBusqueda
			(int intCodDes_p, string strApellidos_p, string strNombre_p,
			string strTelefono_p, int intCodCli_p)
		{
			// Holds only the WHERE part while the filters are added; the SELECT with the city join
			// is put in front at the end.
			string strSql = string.Empty;

            // The inner join on both country and city codes adds the city name NOMCIU to each row,
            // and it also drops any recipient whose country and city pair has no match in
            // GEN_CIUDADES.
            string strSqlBase = "SELECT CLI_DESTINATARIO.*, GEN_CIUDADES.NOMCIU " +
            "FROM CLI_DESTINATARIO INNER JOIN GEN_CIUDADES ON CLI_DESTINATARIO.CODPAI = GEN_CIUDADES.CODPAI AND CLI_DESTINATARIO.CODCIU = GEN_CIUDADES.CODCIU ";

            // The client filter and the active flag are always applied, so the search never
            // returns inactive recipients or those of another client; the numeric values are put
            // straight into the text because they are integers.
            strSql = " WHERE CODCLI = " + intCodCli_p.ToString() + " AND INDACTDES = 1 ";


            // Zero means "any recipient code"; any other value narrows the result to that single
            // code.
            if (intCodDes_p != 0)
            {
                strSql += " AND CODDES = " + intCodDes_p.ToString();
            }
            // Each text filter is added only when its argument is non-empty, and the matching
            // parameter is added further down under the same test, so the placeholders and the
            // parameters always agree. A null argument is not equal to string.Empty, so it also
            // adds its filter.
            if (strApellidos_p != string.Empty)
            {
                strSql += " AND APEDES LIKE @APEDES";
            }
            if (strNombre_p != string.Empty)
            {
                strSql += " AND NOMDES LIKE @NOMDES";
            }
            if (strTelefono_p != string.Empty)
            {
                strSql += " AND TELDES LIKE @TELDES";
            }
			strSql = strSqlBase + " " + strSql;
			// No explicit Open is needed here because SqlDataAdapter.Fill opens a closed
			// connection for the fill and closes it again.
			BDAcceso objBd = new BDAcceso ();
			SqlConnection objConn = objBd.GetConnectionPVentas ();
			SqlCommand objComm = new SqlCommand (strSql, objConn);
			objComm.CommandType = CommandType.Text;
            if (strApellidos_p != string.Empty)
            {
                // Appending "%" turns each text filter into a prefix match: an apellido of "Ro"
                // becomes "Ro%" and matches "Rodríguez" and "Romero". A null argument becomes just
                // "%", which matches any non-null value.
                objComm.Parameters.AddWithValue ("@APEDES", strApellidos_p + "%");
            }
            if (strNombre_p != string.Empty)
            {
                objComm.Parameters.AddWithValue ("@NOMDES", strNombre_p + "%");
            }
            if (strTelefono_p != string.Empty)
            {
                objComm.Parameters.AddWithValue ("@TELDES", strTelefono_p + "%");
            }
			SqlDataAdapter objDa = new SqlDataAdapter (objComm);
			DataSet objDs = new DataSet ();
			// The result table is named CLI_DESTINATARIO inside a fresh DataSet, and Tables[0]
			// returns it because it is the only table filled.
			objDa.Fill (objDs, "CLI_DESTINATARIO");
			return objDs.Tables [0];
		}
		/// <summary>
		/// Inserta un destinatario
		/// </summary>
		public void Insertar (SqlTransaction pSqlTransaction = null)
		{
			// Without a transaction the method gets its own connection and is responsible for
			// opening and closing it; with a transaction it borrows that transaction's connection,
			// which the caller has already opened and must later commit or roll back.
			SqlConnection objConn = null;
			SqlCommand objComm;
			if (pSqlTransaction == null)
			{
				BDAcceso objBd = new BDAcceso ();
				objConn = objBd.GetConnectionPVentas ();
			}
			else
			{
				objConn = pSqlTransaction.Connection;
			}
			objComm = new SqlCommand ("CLI_INSERTARDESTINATARIO", objConn);
			objComm.CommandType = CommandType.StoredProcedure;
			// The new recipient code comes back through this output parameter, so a reference to
			// it is kept in its own variable and read after the procedure has run.
			SqlParameter objParCodDes = new SqlParameter ("@CODDES", SqlDbType.Int);
			objParCodDes.Direction = ParameterDirection.Output;
			objComm.Parameters.Add (objParCodDes);
			SqlParameter objPar = new SqlParameter ("@CODCLI", SqlDbType.Int);
			objPar.Value = intCodigoCliente_l;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@ID_IDENTIFICACION", SqlDbType.Int);
			objPar.Value = intTipoIdentificacion;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@APEDES", SqlDbType.VarChar, 50);
			objPar.Value = strApellidos_l;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@NOMDES", SqlDbType.VarChar, 50);
			objPar.Value = strNombres_l;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@CODPAI", SqlDbType.VarChar, 3);
			objPar.Value = objCiudad_l.Pais;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@CODCIU", SqlDbType.VarChar, 5);
			objPar.Value = objCiudad_l.Codigo;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@CODDEP", SqlDbType.Int);
			objPar.Value = objCiudad_l.Departamento;
			objComm.Parameters.Add (objPar);
			// The abbreviation is not stored on this object; a Departamento is built from the
			// city's department code and its Abreviatura is sent alongside the code.
			objPar = new SqlParameter ("@ABRDEPDES", SqlDbType.VarChar, 5); 
			objPar.Value = new BRIDEVEL.Clases.Administracion.Departamento (objCiudad_l.Departamento).Abreviatura;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@ZIPCODDES", SqlDbType.VarChar, 10);
			objPar.Value = strCodigoPostal_l;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@DIRDES", SqlDbType.VarChar, 100);
			objPar.Value = strDireccion_l;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@TELDES", SqlDbType.VarChar, 50);
			objPar.Value = strTelefono_l;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@IDEDES", SqlDbType.VarChar, 20);
            objPar.Value = strIdentificacion_l;
			objComm.Parameters.Add (objPar);
			// The same timestamp is used for creation and modification, so a new row starts with
			// both dates equal.
			DateTime objToday = System.DateTime.Now;
			objPar = new SqlParameter ("@FECCREDES", SqlDbType.DateTime);
			objPar.Value = objToday;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@FECMODDES", SqlDbType.DateTime);
			objPar.Value = objToday;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@MAILDES", SqlDbType.VarChar, 50);
			objPar.Value = strEmail_l;
			objComm.Parameters.Add (objPar);
			// A new recipient is always created as active.
			objPar = new SqlParameter ("@INDACTDES", SqlDbType.Bit);
			objPar.Value = 1;
			objComm.Parameters.Add (objPar);
            objPar = new SqlParameter("@TEDDES2", SqlDbType.VarChar, 50);
            objPar.Value = strTelefono_2;
            objComm.Parameters.Add(objPar);
            objPar = new SqlParameter("@NOMBRE_COMPANIADES", SqlDbType.VarChar, 50);
            objPar.Value = strNombreCompania_l;
            objComm.Parameters.Add(objPar);
            // Each optional field is sent only when non-empty; an empty value leaves the parameter
            // out of the call entirely instead of sending an empty string.
            if (strBarrio_l != string.Empty)
            {
                objPar = new SqlParameter ("@BARRIODES", SqlDbType.VarChar, 100);
				objPar.Value = strBarrio_l;
				objComm.Parameters.Add (objPar);
			}
			if (strSector_l != string.Empty)
			{
				objPar = new SqlParameter ("@SECTORDES", SqlDbType.VarChar, 10);
				objPar.Value = strSector_l;
				objComm.Parameters.Add (objPar);
			}
			if (strZona_l != string.Empty)
			{
				objPar = new SqlParameter ("@ZONADES", SqlDbType.VarChar, 30);
				objPar.Value = strZona_l;
				objComm.Parameters.Add (objPar);
			}
			if (strRegion_l != string.Empty)
			{
				objPar = new SqlParameter ("@REGIONDES", SqlDbType.VarChar, 10);
				objPar.Value = strRegion_l;
				objComm.Parameters.Add (objPar);
			}
			if (strSeccion_l != string.Empty)
			{
				objPar = new SqlParameter ("@SECCIONDES", SqlDbType.VarChar, 20);
				objPar.Value = strSeccion_l;
				objComm.Parameters.Add (objPar);
			}
			if (strCampana_l != string.Empty)
			{
				objPar = new SqlParameter ("@CAMPANA", SqlDbType.VarChar, 100);
				objPar.Value = strCampana_l;
				objComm.Parameters.Add (objPar);
			}
			if (strRecoleccion_l != string.Empty)
			{
				objPar = new SqlParameter ("@RECOLECCION", SqlDbType.VarChar, 30);
				objPar.Value = strRecoleccion_l;
				objComm.Parameters.Add (objPar);
			}
            try
            {
				// When the command joins the caller's transaction it must be given that
				// transaction explicitly, since a command on a connection with a pending local
				// transaction will not run without it.
				if (pSqlTransaction == null)
				{
					objConn.Open ();
				}
				else
				{
					objComm.Transaction = pSqlTransaction;
				}
				objComm.ExecuteNonQuery ();
				// Reading the output parameter only after ExecuteNonQuery matters, because its
				// value is filled in when the procedure returns; this is what makes
				// CodigoDestinatario usable right after the insert.
				intCodigoDestinatario_l = Convert.ToInt32 (objParCodDes.Value);
				if (pSqlTransaction == null)
				{
					objConn.Close ();
				}
			}
			catch (Exception err)
			{
				throw err;
			}
		}

		/// <summary>
		/// Actualiza un destinatario
		/// </summary>
		public void Actualizar (SqlTransaction pSqlTransaction = null)
		{
			// Same connection handling as Insertar: its own connection when no transaction is
			// passed, otherwise the transaction's connection, with the caller keeping control of
			// it.
			SqlConnection objConn = null;
			SqlCommand objComm;
			if (pSqlTransaction == null)
			{
				BDAcceso objBd = new BDAcceso ();
				objConn = objBd.GetConnectionPVentas ();
			}
			else
			{
				objConn = pSqlTransaction.Connection;
			}
			objComm = new SqlCommand ("CLI_ACTUALIZARDESTINATARIO", objConn);
			objComm.CommandType = CommandType.StoredProcedure;

			// The stored recipient code is the key of the update, so it must be set first; on a
			// new instance it is zero.
			SqlParameter objPar = new SqlParameter ("@CODDES", SqlDbType.Int);
			objPar.Value = intCodigoDestinatario_l;
			objComm.Parameters.Add (objPar);
			// Unlike Insertar, no identification type and no creation date are sent, so an update
			// only carries the modification date for its timestamps.
			objPar = new SqlParameter ("@CODCLI", SqlDbType.Int);
			objPar.Value = intCodigoCliente_l;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@APEDES", SqlDbType.VarChar, 50);
			objPar.Value = strApellidos_l;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@NOMDES", SqlDbType.VarChar, 50);
			objPar.Value = strNombres_l;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@CODPAI", SqlDbType.VarChar, 3);
			objPar.Value = objCiudad_l.Pais;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@CODCIU", SqlDbType.VarChar, 5);
			objPar.Value = objCiudad_l.Codigo;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@CODDEP", SqlDbType.Int);
			objPar.Value = objCiudad_l.Departamento;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@ABRDEPDES", SqlDbType.VarChar, 5);
			objPar.Value = new BRIDEVEL.Clases.Administracion.Departamento (objCiudad_l.Departamento).Abreviatura;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@ZIPCODDES", SqlDbType.VarChar, 10);
			objPar.Value = strCodigoPostal_l;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@DIRDES", SqlDbType.VarChar, 100);
			objPar.Value = strDireccion_l;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@TELDES", SqlDbType.VarChar, 50);
			objPar.Value = strTelefono_l;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@IDEDES", SqlDbType.VarChar, 20);
			objPar.Value = strIdentificacion_l;
			objComm.Parameters.Add (objPar);
			DateTime objToday = System.DateTime.Now;
			objPar = new SqlParameter ("@FECMODDES", SqlDbType.DateTime);
			objPar.Value = objToday;
			objComm.Parameters.Add (objPar);
			objPar = new SqlParameter ("@MAILDES", SqlDbType.VarChar, 50);
			objPar.Value = strEmail_l;
			objComm.Parameters.Add (objPar);
			// The active flag is always sent as 1, so an update of an inactive recipient carries
			// the active value; Activar is the method that sends a chosen value.
			objPar = new SqlParameter ("@INDACTDES", SqlDbType.Bit);
			objPar.Value = 1;
			objComm.Parameters.Add (objPar);
            objPar = new SqlParameter("@TEDDES2", SqlDbType.VarChar, 50);
            objPar.Value = strTelefono_2;
            objComm.Parameters.Add(objPar);
            objPar = new SqlParameter("@NOMBRE_COMPANIADES", SqlDbType.VarChar, 50);
            objPar.Value = strNombreCompania_l;
            objComm.Parameters.Add(objPar);
            // As in Insertar, the optional fields are sent only when non-empty, so clearing one of
            // them to empty on the object leaves that parameter out of the update call rather than
            // sending a blank value.
            if (strBarrio_l != string.Empty)
            {
                objPar = new SqlParameter("@BARRIODES", SqlDbType.VarChar, 100);
                objPar.Value = strBarrio_l;
                objComm.Parameters.Add(objPar);
			}
	
			if (strSector_l != string.Empty)
			{
				objPar = new SqlParameter ("@SECTORDES", SqlDbType.VarChar, 10);
				objPar.Value = strSector_l;
				objComm.Parameters.Add (objPar);
			}
			if (strZona_l != string.Empty)
			{
				objPar = new SqlParameter ("@ZONADES", SqlDbType.VarChar, 30);
				objPar.Value = strZona_l;
				objComm.Parameters.Add (objPar);
			}
			if (strRegion_l != string.Empty)
			{
				objPar = new SqlParameter ("@REGIONDES", SqlDbType.VarChar, 10);
				objPar.Value = strRegion_l;
				objComm.Parameters.Add (objPar);
			}
			if (strSeccion_l != string.Empty)
			{
				objPar = new SqlParameter ("@SECCIONDES", SqlDbType.VarChar, 20);
				objPar.Value = strSeccion_l;
				objComm.Parameters.Add (objPar);
			}
			if (strCampana_l != string.Empty)
			{
				objPar = new SqlParameter ("@CAMPANA", SqlDbType.VarChar, 100);
				objPar.Value = strCampana_l;
				objComm.Parameters.Add (objPar);
			}
			if (strRecoleccion_l != string.Empty)
			{
				objPar = new SqlParameter ("@RECOLECCION", SqlDbType.VarChar, 30);
				objPar.Value = strRecoleccion_l;
				objComm.Parameters.Add (objPar);
			}
			try
			{
				if (pSqlTransaction == null)
				{
					objConn.Open ();
				}
				else
				{
					objComm.Transaction = pSqlTransaction;
				}
				objComm.ExecuteNonQuery ();
				if (pSqlTransaction == null)
				{
					objConn.Close ();
				}
			}
			catch (Exception err)
			{
				throw err;
			}
		}

		/// <summary>
		/// Activa o desactiva un destinatario
		/// </summary>
		public static void Activar (int pCodigoDestinatario, bool pActivo)
		{
			// Static and independent of any instance: it always opens and closes its own
			// connection and takes no transaction, so it cannot be part of a larger unit of work.
			BDAcceso objBd = new BDAcceso ();
			SqlConnection objConn = objBd.GetConnectionPVentas ();
			SqlCommand objComm = new SqlCommand ("CLI_ACTIVARDESTINATARIO", objConn);
			objComm.CommandType = CommandType.StoredProcedure;
			SqlParameter objPar = new SqlParameter ("@CODDES", SqlDbType.Int);
			objPar.Value = pCodigoDestinatario;
			objComm.Parameters.Add (objPar); objPar = new SqlParameter ("@INDACTDES", SqlDbType.Bit);
			// The bool goes straight into the bit parameter, so true activates and false
			// deactivates the recipient with the given code.
			objPar.Value = pActivo;
			objComm.Parameters.Add (objPar);
			try
			{
				objConn.Open ();
				objComm.ExecuteNonQuery ();
				objConn.Close ();
			}
			catch (Exception err)
			{
				throw err;
			}
		}


        /// <summary>
        /// Actualiza un destinatario por parte de la aplicación web
        /// </summary>
        public static void ActualizarDestinatario(int codcli, string strNombre, string strApellido,
            string strCorreo, string strTelefono, string strDocumento, string strDireccion, string strCompania, int intCodIde = 1)
        {

            // Unlike the instance methods, this one starts and commits its own local transaction
            // around the single procedure call, so the procedure's changes are kept or discarded
            // together.
            BDAcceso objBd = new BDAcceso();
            SqlConnection objConn = objBd.GetConnectionPVentas();
            SqlCommand objComm = new SqlCommand("CLI_ACTUALIZARDESTINATARIOAPP", objConn);
            SqlTransaction myTrans = null;
            try
            {


                objComm.CommandType = CommandType.StoredProcedure;

                // Every value comes from the arguments and none from an instance; the parameter
                // names are the ones the procedure CLI_ACTUALIZARDESTINATARIOAPP expects, and the
                // recipient is identified only by the client code codcli.
                SqlParameter objPar = new SqlParameter("@CODCLI", SqlDbType.Int);
                objPar.Value = codcli;
                objComm.Parameters.Add(objPar);

                objPar = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
                objPar.Value = strNombre;
                objComm.Parameters.Add(objPar); 
                objPar = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
                objPar.Value = strApellido;
                objComm.Parameters.Add(objPar); 
                
                objPar = new SqlParameter("@CORECLI", SqlDbType.VarChar, 250);
                objPar.Value = strCorreo;
                objComm.Parameters.Add(objPar);
                
                objPar = new SqlParameter("@CELCLI", SqlDbType.VarChar, 250);
                objPar.Value = strTelefono;
                objComm.Parameters.Add(objPar);
               
                
                
                objPar = new SqlParameter("@IDECLI", SqlDbType.VarChar, 50);
                objPar.Value = strDocumento;
                objComm.Parameters.Add(objPar);

                   objPar = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 50);
                objPar.Value = strDireccion;
                objComm.Parameters.Add(objPar);

                

                   objPar = new SqlParameter("@COMPANIA", SqlDbType.VarChar, 50);
                objPar.Value = strCompania;
                objComm.Parameters.Add(objPar);



                // intCodIde defaults to 1 when the caller leaves it out.
                objPar = new SqlParameter("@CODIDE", SqlDbType.VarChar, 50);
                objPar.Value = intCodIde;
                objComm.Parameters.Add(objPar);



              



                // The connection has to be open before BeginTransaction, and the command must be
                // given the transaction before it runs, or ExecuteNonQuery fails.
                objConn.Open();


                myTrans  = objConn.BeginTransaction();
                objComm.Transaction = myTrans;
                objComm.ExecuteNonQuery();
                myTrans.Commit();
                objConn.Close();
                
            }
            catch (Exception err)
            {
                // myTrans stays null if the failure happened before BeginTransaction, for example
                // while opening the connection, so the rollback is attempted only when a
                // transaction actually exists; the connection is then closed and the exception
                // passed on to the caller.
                if (myTrans != null)
                {
                    myTrans.Rollback();
                }
                objConn.Close();
                
                throw err;
            }
        }


        /// <summary>
        /// Actualizar el email del detinatario
        /// </summary>
        public static void ActualizarEmail(int pCodDestinatario, string strEmail)
        {
            // Changes only the email of the recipient with the given code, on a connection of its
            // own and without a transaction or a try block, so any failure goes straight to the
            // caller.
            BDAcceso objBd = new BDAcceso();
            SqlConnection objConn = objBd.GetConnectionPVentas();
            SqlCommand objComm = new SqlCommand("CLI_ACTUALIZARDESTINATARIOEMAIL", objConn);
            objComm.CommandType = CommandType.StoredProcedure;
            SqlParameter objPar = new SqlParameter("@CODDES", SqlDbType.Int);
            objPar.Value = pCodDestinatario;
            objComm.Parameters.Add(objPar);
            objPar = new SqlParameter("@MAILDES", SqlDbType.VarChar, 50);
            objPar.Value = strEmail;
            objComm.Parameters.Add(objPar);
            objConn.Open();
            objComm.ExecuteNonQuery();
            objConn.Close();
        }
        #endregion
    }
}
