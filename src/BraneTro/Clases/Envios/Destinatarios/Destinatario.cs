/*
 * Holds one recipient's contact and address data in settable properties and moves it to and from
 * the database through stored procedures and built queries. An instance is filled through its
 * properties and then passed to Insertar, which calls the insert procedure and writes the
 * generated code back into CodigoDestinatario. It can instead go to Actualizar, which sends that
 * code to the update procedure along with the other fields. Both can run on a connection of their
 * own or join a caller's open transaction. The static members work from parameters alone: two
 * TraerDestinatarioBusqueda overloads return search results as a DataTable, and Activar,
 * ActualizarEmail and ActualizarDestinatario each call one procedure. Connections not taken from a
 * transaction come from BDAcceso.GetConnectionPVentas.
 */
using System;
using System.Web;
using BRIDEVEL.Componentes.BD;
using System.Data;
using System.Data.SqlClient;

namespace BraneTro.Clases.Envios.Destinatarios
{
    public class Destinatario
    {
        private string strApellidos_l = string.Empty;
        private string strNombres_l = string.Empty;
        /// <summary>
        /// Starts null and has to be set before Insertar or Actualizar, because both read Pais,
        /// Codigo and Departamento from it with no null check.
        /// </summary>
        private BraneTro.Clases.Administracion.Ciudad objCiudad_l = null;
        private string strCodigoPostal_l = string.Empty;
        private string strDireccion_l = string.Empty;
        private string strTelefono_l = string.Empty;
        private string strTelefono_2 = string.Empty;
        private string strNombreCompania_l = string.Empty;
        private string strIdentificacion_l = string.Empty;
        private string strDetalle = string.Empty;

        /// <summary>
        /// Coordinates are kept as float here but are sent as SqlDbType.Float, which is double
        /// precision, so they carry only single-precision digits.
        /// </summary>
        private float flt_latitud = 0;
        private float flt_longitud = 0;
        
        /// <summary>
        /// Stays 0 until Insertar reads the new code from the output parameter or a caller sets it.
        /// Actualizar sends this value as the key of the row to change.
        /// </summary>
        private int intCodigoDestinatario_l = 0;
        private int intTipoIdentificacion = 0;
        private int intCodigoCliente_l = 0;
        private string strEmail_l = string.Empty;
        /// <summary>
        /// Defaults to true, so a new instance counts as a home address unless the caller sets it
        /// otherwise.
        /// </summary>
        private bool bolDomicilio_l = true;
        /// <summary>
        /// The seven strings from Barrio to Recoleccion are optional for both Insertar and
        /// Actualizar. Each one is added as a parameter only when it is not string.Empty.
        /// </summary>
        private string strBarrio_l = string.Empty;
        private string strSector_l = string.Empty;
        private string strZona_l = string.Empty;
        private string strRegion_l = string.Empty;
        private string strSeccion_l = string.Empty;
        private string strCampana_l = string.Empty;
        private string strRecoleccion_l = string.Empty;
        private string striCodigoPostal_l = string.Empty;
        private string strCodZona_l = string.Empty;

        private int intSede;

        /// <summary>
        /// Codigo del tipo de identificación del destinatario
        /// </summary>
        public int TipoIdentificacion
        {
            // Read only by Insertar. Actualizar sends no identification type.
            get
            {
                return intTipoIdentificacion;
            }
            set
            {
                intTipoIdentificacion = value;
            }
        }

        /// <summary>
        /// Apellido de la persona destinataria
        /// </summary>
        public string Apellido
        {
            get
            {
                return strApellidos_l;
            }
            set
            {
                strApellidos_l = value;
            }
        }

        /// <summary>
        /// Nombre de la persona destinataria
        /// </summary>
        public string Nombre
        {
            get
            {
                return strNombres_l;
            }
            set
            {
                strNombres_l = value;
            }
        }


        /// <summary>
        /// Nombre de la compañia de la persona destinataria
        /// </summary>
        public string NombreCompania
        {
            get
            {
                return strNombreCompania_l;
            }
            set
            {
                strNombreCompania_l = value;
            }
        }

        /// <summary>
        /// Ciudad y pais de la persona destinataria
        /// </summary>
        public BraneTro.Clases.Administracion.Ciudad Ciudad
        {
            get
            {
                return objCiudad_l;
            }
            // Nothing is checked on assignment. A null left here makes Insertar and Actualizar
            // throw NullReferenceException before any database work starts.
            set
            {
                objCiudad_l = value;
            }
        }

        /// <summary>
        /// Código postal del destino de la persona destinataria
        /// </summary>
        public string CodigoPostal
        {
            get
            {
                return strCodigoPostal_l;
            }
            set
            {
                strCodigoPostal_l = value;
            }
        }

        /// <summary>
        /// Dirección del destino de la persona destinataria
        /// </summary>
        public string Direccion
        {
            get
            {
                return strDireccion_l;
            }
            set
            {
                strDireccion_l = value;
            }
        }

        /// <summary>
        /// Teléfono del destinatario
        /// </summary>
        public string Telefono
        {
            get
            {
                return strTelefono_l;
            }
            set
            {
                strTelefono_l = value;
            }
        }

        /// <summary>
        /// Teléfono número 2 del destinatario
        /// </summary>
        public string Telefono2
        {
            get
            {
                return strTelefono_2;
            }
            set
            {
                strTelefono_2 = value;
            }
        }

        /// <summary>
        /// Identificación única del destinatario
        /// </summary>
        public string Identificacion
        {
            get
            {
                return strIdentificacion_l;
            }
            set
            {
                strIdentificacion_l = value;
            }
        }

        /// <summary>
        /// Codigo único de identificación para el destinatario
        /// </summary>
        public int CodigoDestinatario
        {
            get
            {
                return intCodigoDestinatario_l;
            }
            // Setting this by hand lets Actualizar target an existing row without a prior Insertar
            // on the same object.
            set
            {
                intCodigoDestinatario_l = value;
            }
        }

        /// <summary>
        /// Codigo único de identificación para el cliente
        /// </summary>
        public int CodigoCliente
        {
            get
            {
                return intCodigoCliente_l;
            }
            // Sent as @CODCLI by both Insertar and Actualizar, including when it is still 0.
            set
            {
                intCodigoCliente_l = value;
            }
        }

        public string Detalle
        {
            get
            {
                return strDetalle;
            }
            set
            {
                strDetalle = value;
            }
        }

        public float Latitud
        {
            get
            {
                return flt_latitud;
            }
            set
            {
                flt_latitud = value;
            }
        }

        public float Longitud
        {
            get
            {
                return flt_longitud;
            }
            set
            {
                flt_longitud = value;
            }
        }

        /// <summary>
        /// Email del destinatario
        /// </summary>
        public string Email
        {
            get
            {
                return strEmail_l;
            }
            set
            {
                strEmail_l = value;
            }
        }

        /// <summary>
        /// Indica que la dirección del destinatario es un domicilio por defecto. True (Dirección es un domicilio), False (Dirección no domicilio)
        /// </summary>
        public bool Domicilio
        {
            get
            {
                return bolDomicilio_l;
            }
            // No procedure call in this class sends this flag.
            set
            {
                bolDomicilio_l = value;
            }
        }

        /// <summary>
        /// Barrio del destino de la persona destinataria
        /// </summary>
        public string Barrio
        {
            get
            {
                return strBarrio_l;
            }
            set
            {
                strBarrio_l = value;
            }
        }

        /// <summary>
        /// Sector del destino de la persona destinataria
        /// </summary>
        public string Sector
        {
            get
            {
                return strSector_l;
            }
            set
            {
                strSector_l = value;
            }
        }

        /// <summary>
        /// Zona del destino de la persona destinataria
        /// </summary>
        public string Zona
        {
            get
            {
                return strZona_l;
            }
            set
            {
                strZona_l = value;
            }
        }

        /// <summary>
        /// Region del destino de la persona destinataria
        /// </summary>
        public string Region
        {
            get
            {
                return strRegion_l;
            }
            set
            {
                strRegion_l = value;
            }
        }


        /// <summary>
        /// Seccion del destino de la persona destinataria
        /// </summary>
        public string Seccion
        {
            get
            {
                return strSeccion_l;
            }
            set
            {
                strSeccion_l = value;
            }
        }

        /// <summary>
        /// Campana del destino de la persona destinataria
        /// </summary>
        public string Campana
        {
            get
            {
                return strCampana_l;
            }
            set
            {
                strCampana_l = value;
            }
        }

        /// <summary>
        /// Recoleccion del destino de la persona destinataria
        /// </summary>
        public string Recoleccion
        {
            get
            {
                return strRecoleccion_l;
            }
            set
            {
                strRecoleccion_l = value;
            }
        }


        /// <summary>
        /// Código postal del destino de la persona destinataria
        /// </summary>
        public string StrCodigoPostal
        {
            // Separate from CodigoPostal. Insertar and Actualizar take the ZIP code from
            // CodigoPostal.
            get
            {
                return striCodigoPostal_l;
            }
            set
            {
                striCodigoPostal_l = value;
            }
        }

        
        /// <summary>
        /// Codigo zona a la que pertenece el cliente
        /// </summary>
        public string CodZona
        {
            get
            {
                return strCodZona_l;
            }
            set
            {
                strCodZona_l = value;
            }
        }

        /// <summary>
        /// Sede a la que pertenece el cliente
        /// </summary>
        public int Sede
        {
            get
            {
                return intSede;
            }
            // Sede is sent on every insert and update, so leaving it unset sends 0.
            set
            {
                intSede = value;
            }
        }

        /// <summary>
        /// Construye un objeto de tipo Destinatario
        /// </summary>
        public Destinatario()
        {
             
        }

		/// <summary>
		/// Trae una tabla con destinatarios, para listarlos
		/// </summary>
		/// <param name="intCodDes_p">Codigo del destinatario</param>
		/// <param name="strApellidos_p">Apellido del destinatario</param>
		/// <param name="strNombre_p">Nombre del destinatario</param>
		/// <param name="strTelefono_p">Telefono del destinatario</param>
		/// <param name="intCodCli_p">Codigo del cliente</param>
		/// <returns>Tabla de destinatarios</returns>
        public static System.Data.DataTable TraerDestinatarioBusqueda(int intCodDes_p, string strApellidos_p, string strNombre_p, string strTelefono_p, int intCodCli_p)
        {
            // The SELECT text and the WHERE text are built apart and joined at the end, so each
            // optional filter only appends to the WHERE part.
            string strQueryDestinatariosBusqueda = string.Empty;
            string strWhereDestinatariosBusqueda = string.Empty;
            // The command is created before its text exists so that each filter branch can add its
            // own parameter as it goes.
            SqlCommand objCommand = new SqlCommand();

            // Returns every CLI_DESTINATARIO column plus the city name. The inner join drops any
            // recipient whose country and city pair has no GEN_CIUDADES row.
            strQueryDestinatariosBusqueda = "SELECT CLI_DESTINATARIO.*, GEN_CIUDADES.NOMCIU ";
            strQueryDestinatariosBusqueda += "FROM CLI_DESTINATARIO INNER JOIN GEN_CIUDADES ON CLI_DESTINATARIO.CODPAI = GEN_CIUDADES.CODPAI AND CLI_DESTINATARIO.CODCIU = GEN_CIUDADES.CODCIU ";
            // Client code and the active flag are fixed filters, formatted into the text as
            // integers. Only rows with INDACTDES = 1 come back, so recipients switched off through
            // Activar never appear here.
            strWhereDestinatariosBusqueda = " WHERE CODCLI = " + intCodCli_p.ToString() + " AND INDACTDES = 1 ";

            // Zero means no recipient filter. Any other value narrows the result to that single
            // code, still within the client.
            if (intCodDes_p != 0)
            {
                strWhereDestinatariosBusqueda += " AND CODDES = " + intCodDes_p.ToString();
            }

            // Prefix match: "Gar" becomes "Gar%" and matches surnames that start with Gar. A null
            // argument is not equal to string.Empty, so it turns into the bare pattern "%", which
            // still leaves out rows whose surname is NULL.
            if (strApellidos_p != string.Empty)
            {
                strWhereDestinatariosBusqueda += " AND APEDES LIKE @APEDES";
                objCommand.Parameters.AddWithValue("@APEDES", strApellidos_p + "%");
            }

            // Same prefix rule as the surname filter, applied to NOMDES. For example, "Lu" matches
            // "Luis" and "Lucia".
            if (strNombre_p != string.Empty)
            {
                strWhereDestinatariosBusqueda += " AND NOMDES LIKE @NOMDES";
                objCommand.Parameters.AddWithValue("@NOMDES", strNombre_p + "%");
            }

            // Phone prefix match: "300" matches a TELDES value of "3001234567" but not "1300000".
            if (strTelefono_p != string.Empty)
            {
                strWhereDestinatariosBusqueda += " AND TELDES LIKE @TELDES";
                objCommand.Parameters.AddWithValue("@TELDES", strTelefono_p + "%");
            }


            // The WHERE text already begins with a space, so the extra space only adds room and
            // changes nothing.
            strQueryDestinatariosBusqueda = strQueryDestinatariosBusqueda + " " + strWhereDestinatariosBusqueda;

            BDAcceso objConDB = new BDAcceso();
            // The connection is never opened here. SqlDataAdapter.Fill opens a closed connection
            // itself and closes it again when it finishes.
            SqlConnection objConection = objConDB.GetConnectionPVentas();
            objCommand.CommandText = strQueryDestinatariosBusqueda;
            objCommand.Connection = objConection;
            objCommand.CommandType = CommandType.Text;
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objCommand);
            DataSet objDataSet = new DataSet();
            // The set holds only this one table, named CLI_DESTINATARIO, so index 0 is that table.
            objDataAdapter.Fill(objDataSet, "CLI_DESTINATARIO");
            return objDataSet.Tables[0];
        }

        /// <summary>
        /// Inserta el destinatario en la base de datos
        /// </summary>
        public void Insertar(System.Data.SqlClient.SqlTransaction pSqlTransaction = null)
        {
            // Either a new connection that this method opens and closes, or the connection of the
            // transaction passed in. In the second case the caller owns the connection and must
            // have it open already.
            SqlConnection myConnection = null;
            SqlCommand myCommandCLI_INSERTARDESTINATARIO;

            SqlParameter parCODDES_F;
            SqlParameter parCODCLI_F;
            SqlParameter parID_IDENTIFICACION;
            SqlParameter parAPEDES_F;
            SqlParameter parNOMDES_F;
            SqlParameter parCODPAI_F;
            SqlParameter parCODCIU_F;
            SqlParameter parCODDEP_F;
            SqlParameter parABRDEPDES_F;
            SqlParameter parZIPCODDES_F;
            SqlParameter parDIRDES_F;
            SqlParameter parTELDES_F;
            SqlParameter parIDEDES_F;
            DateTime FechaActual;
            SqlParameter parFECCREDES_F;
            SqlParameter parFECMODDES_F;
            SqlParameter parMAILDES_F;
            SqlParameter parINDACTDES_F;
            SqlParameter parTEDDES2_F;
            SqlParameter parNOMBRE_COMPANIADES;
            SqlParameter parDETALLE_F;
            SqlParameter parLATITUD;
            SqlParameter parLONG;
            SqlParameter parSEDE_F;
           

            // Without a transaction, BDAcceso supplies a fresh connection. With one, the command
            // reuses the transaction's connection, so the insert commits or rolls back together
            // with the caller's other work.
            if (pSqlTransaction == null)
            {
                BDAcceso objConectionDB = new BDAcceso();
                myConnection = objConectionDB.GetConnectionPVentas();
            }
            else
                myConnection = pSqlTransaction.Connection;

            myCommandCLI_INSERTARDESTINATARIO = new SqlCommand("CLI_INSERTARDESTINATARIO", myConnection);
            myCommandCLI_INSERTARDESTINATARIO.CommandType = CommandType.StoredProcedure;

            // @CODDES is output only: the procedure fills it, and the method reads it back after
            // ExecuteNonQuery.
            parCODDES_F = new SqlParameter("@CODDES", SqlDbType.Int);
            parCODDES_F.Direction = ParameterDirection.Output;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parCODDES_F);

            

            // Links the recipient to its client and is sent exactly as stored, with no check for
            // 0.
            parCODCLI_F = new SqlParameter("@CODCLI", SqlDbType.Int);
            parCODCLI_F.Value = intCodigoCliente_l;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parCODCLI_F);

            parID_IDENTIFICACION = new SqlParameter("@ID_IDENTIFICACION", SqlDbType.Int);
            parID_IDENTIFICACION.Value = intTipoIdentificacion;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parID_IDENTIFICACION);

            // The VarChar sizes declare the parameter length to SQL Server. For example, a
            // 60-character surname is declared as 50, so the text that is sent is cut to that
            // length.
            parAPEDES_F = new SqlParameter("@APEDES", SqlDbType.VarChar, 50);
            parAPEDES_F.Value = strApellidos_l;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parAPEDES_F);

            parNOMDES_F = new SqlParameter("@NOMDES", SqlDbType.VarChar, 50);
            parNOMDES_F.Value = strNombres_l;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parNOMDES_F);

            // Country, city and department all come from the Ciudad object. A null Ciudad fails on
            // this line, before the connection is opened.
            parCODPAI_F = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parCODPAI_F.Value = objCiudad_l.Pais;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parCODPAI_F);

            parCODCIU_F = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
            parCODCIU_F.Value = objCiudad_l.Codigo;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parCODCIU_F);

            parCODDEP_F = new SqlParameter("@CODDEP", SqlDbType.Int);
            parCODDEP_F.Value = objCiudad_l.Departamento;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parCODDEP_F);

            // The abbreviation comes from a Departamento built from the city's department code,
            // and its Abreviatura is sent as @ABRDEPDES.
            parABRDEPDES_F = new SqlParameter("@ABRDEPDES", SqlDbType.VarChar, 5);
            parABRDEPDES_F.Value = new BraneTro.Clases.Administracion.Departamento(objCiudad_l.Departamento).Abreviatura;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parABRDEPDES_F);

            // The ZIP code comes from CodigoPostal, not StrCodigoPostal.
            parZIPCODDES_F = new SqlParameter("@ZIPCODDES", SqlDbType.VarChar, 10);
            parZIPCODDES_F.Value = strCodigoPostal_l;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parZIPCODDES_F);

            parDIRDES_F = new SqlParameter("@DIRDES", SqlDbType.VarChar, 100);
            parDIRDES_F.Value = strDireccion_l;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parDIRDES_F);

            parTELDES_F = new SqlParameter("@TELDES", SqlDbType.VarChar, 50);
            parTELDES_F.Value = strTelefono_l;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parTELDES_F);

            parIDEDES_F = new SqlParameter("@IDEDES", SqlDbType.VarChar, 20);
            parIDEDES_F.Value = strIdentificacion_l;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parIDEDES_F);

            // Reads the local clock once and uses that value for both the creation and the
            // modification date, so a new row starts with the two equal.
            FechaActual = DateTime.Now;
            parFECCREDES_F = new SqlParameter("@FECCREDES", SqlDbType.DateTime);
            parFECCREDES_F.Value = FechaActual;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parFECCREDES_F);

            parFECMODDES_F = new SqlParameter("@FECMODDES", SqlDbType.DateTime);
            parFECMODDES_F.Value = FechaActual;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parFECMODDES_F);

            parMAILDES_F = new SqlParameter("@MAILDES", SqlDbType.VarChar, 50);
            parMAILDES_F.Value = strEmail_l;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parMAILDES_F);

            // Always 1: every recipient inserted here starts out active.
            parINDACTDES_F = new SqlParameter("@INDACTDES", SqlDbType.Bit);
            parINDACTDES_F.Value = 1;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parINDACTDES_F);

			parTEDDES2_F = new SqlParameter("@TEDDES2", SqlDbType.VarChar, 50);
			parTEDDES2_F.Value = strTelefono_2;
			myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parTEDDES2_F);

            parDETALLE_F = new SqlParameter("@DETALLE", SqlDbType.VarChar, 50);
            parDETALLE_F.Value = strDetalle;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parDETALLE_F);

            // The float field widens to double for the Float parameter. A latitude set as 4.6097f
            // arrives with only the digits a float can hold.
            parLATITUD = new SqlParameter("@LATITUD", SqlDbType.Float);
            parLATITUD.Value = flt_latitud;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parLATITUD);

            parLONG = new SqlParameter("@LONGITUD", SqlDbType.Float);
            parLONG.Value = flt_longitud;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parLONG);

            parNOMBRE_COMPANIADES = new SqlParameter("@NOMBRE_COMPANIADES", SqlDbType.VarChar, 50);
            parNOMBRE_COMPANIADES.Value = strNombreCompania_l;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parNOMBRE_COMPANIADES);

            // The seven address extras below follow one rule. A value equal to string.Empty leaves
            // its parameter out of the call, and any other value, null included, is added.
            if (strBarrio_l != string.Empty)
            {
                SqlParameter parBARRIODES_F = new SqlParameter("@BARRIODES", SqlDbType.VarChar, 100);
                parBARRIODES_F.Value = strBarrio_l;
                myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parBARRIODES_F);
            }

            if (strSector_l != string.Empty)
            {
                SqlParameter parSECTORDES_F = new SqlParameter("@SECTORDES", SqlDbType.VarChar, 10);
                parSECTORDES_F.Value = strSector_l;
                myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parSECTORDES_F);
            }

            if (strZona_l != string.Empty)
            {
                SqlParameter parZONADES_F = new SqlParameter("@ZONADES", SqlDbType.VarChar, 30);
                parZONADES_F.Value = strZona_l;
                myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parZONADES_F);
            }

            if (strRegion_l != string.Empty)
            {
                SqlParameter parREGIONDES_F = new SqlParameter("@REGIONDES", SqlDbType.VarChar, 10);
                parREGIONDES_F.Value = strRegion_l;
                myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parREGIONDES_F);
            }

            if (strSeccion_l != string.Empty)
            {
                SqlParameter parSECCIONDES_F = new SqlParameter("@SECCIONDES", SqlDbType.VarChar, 20);
                parSECCIONDES_F.Value = strSeccion_l;
                myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parSECCIONDES_F);
            }

            if (strCampana_l != string.Empty)
            {
                SqlParameter parCAMPANA = new SqlParameter("@CAMPANA", SqlDbType.VarChar, 100);
                parCAMPANA.Value = strCampana_l;
                myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parCAMPANA);
            }

            if (strRecoleccion_l != string.Empty)
            {
                SqlParameter parRECOLECCION = new SqlParameter("@RECOLECCION", SqlDbType.VarChar, 30);
                parRECOLECCION.Value = strRecoleccion_l;
                myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parRECOLECCION);
            }

            // Added after the optional extras and sent on every call.
            parSEDE_F = new SqlParameter("@ID_SEDE", SqlDbType.Int);
            parSEDE_F.Value = intSede;
            myCommandCLI_INSERTARDESTINATARIO.Parameters.Add(parSEDE_F);

            try
            {
                // Opens only the connection this method created. With a transaction the command is
                // enlisted instead, because SqlClient rejects a command without its Transaction
                // set on a connection that has a pending local transaction.
                if (pSqlTransaction == null)
                    myConnection.Open();
                else
                    myCommandCLI_INSERTARDESTINATARIO.Transaction = pSqlTransaction;
                // Output parameter values are filled in once ExecuteNonQuery returns.
                myCommandCLI_INSERTARDESTINATARIO.ExecuteNonQuery();

                // The generated code goes back into this instance, so a later Actualizar on the
                // same object sends the code of the row just inserted.
                intCodigoDestinatario_l = Convert.ToInt32(parCODDES_F.Value);
                // When a transaction was passed, its connection is left open for the caller's
                // later work.
                if (pSqlTransaction == null)
                    myConnection.Close();
            }
            catch (Exception ex)
            {
                // Errors reach the caller. CodigoDestinatario changes only when the call
                // succeeded, because the assignment above comes after ExecuteNonQuery.
                throw ex;
            }
        }

		/// <summary>
		/// Actualiza un destinatario en la base de datos
		/// </summary>
        public void Actualizar(System.Data.SqlClient.SqlTransaction pSqlTransaction = null)
        {
            // Same connection handling as Insertar: either a new connection that is opened and
            // closed here, or the open connection of the caller's transaction.
            SqlConnection myConnection = null;
            SqlCommand myCommandCLI_ACTUALIZARDESTINATARIO;

            SqlParameter parCODDES_F;
            SqlParameter parCODCLI_F;
            SqlParameter parAPEDES_F;
            SqlParameter parNOMDES_F;
            SqlParameter parCODPAI_F;
            SqlParameter parCODCIU_F;
            SqlParameter parCODDEP_F;
            SqlParameter parABRDEPDES_F;
            SqlParameter parZIPCODDES_F;
            SqlParameter parDIRDES_F;
            SqlParameter parTELDES_F;
            SqlParameter parIDEDES_F;
            DateTime FechaActual;
            SqlParameter parFECMODDES_F;
            SqlParameter parMAILDES_F;
            SqlParameter parINDACTDES_F;
			SqlParameter parTEDDES2_F;
            SqlParameter parNOMBRE_COMPANIADES;
            SqlParameter parSEDE_F;
            if (pSqlTransaction == null)
            {
                BDAcceso objConectionDB = new BDAcceso();
                myConnection = objConectionDB.GetConnectionPVentas();
            }
            else
                myConnection = pSqlTransaction.Connection;

            myCommandCLI_ACTUALIZARDESTINATARIO = new SqlCommand("CLI_ACTUALIZARDESTINATARIO", myConnection);
            myCommandCLI_ACTUALIZARDESTINATARIO.CommandType = CommandType.StoredProcedure;


            // Unlike Insertar, @CODDES is an input here. The value comes from CodigoDestinatario,
            // set by a prior Insertar or by the caller, and the default of 0 is sent as is.
            parCODDES_F = new SqlParameter("@CODDES", SqlDbType.Int);
            parCODDES_F.Value = intCodigoDestinatario_l;
            myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parCODDES_F);

            parCODCLI_F = new SqlParameter("@CODCLI", SqlDbType.Int);
            parCODCLI_F.Value = intCodigoCliente_l;
            myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parCODCLI_F);

            parAPEDES_F = new SqlParameter("@APEDES", SqlDbType.VarChar, 50);
            parAPEDES_F.Value = strApellidos_l;
            myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parAPEDES_F);

            parNOMDES_F = new SqlParameter("@NOMDES", SqlDbType.VarChar, 50);
            parNOMDES_F.Value = strNombres_l;
            myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parNOMDES_F);

            // As in Insertar, Ciudad has to be non-null, or this line throws before anything
            // reaches the database.
            parCODPAI_F = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parCODPAI_F.Value = objCiudad_l.Pais;
            myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parCODPAI_F);

            parCODCIU_F = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
            parCODCIU_F.Value = objCiudad_l.Codigo;
            myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parCODCIU_F);

            parCODDEP_F = new SqlParameter("@CODDEP", SqlDbType.Int);
            parCODDEP_F.Value = objCiudad_l.Departamento;
            myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parCODDEP_F);

            parABRDEPDES_F = new SqlParameter("@ABRDEPDES", SqlDbType.VarChar, 5);
            parABRDEPDES_F.Value = new BraneTro.Clases.Administracion.Departamento(objCiudad_l.Departamento).Abreviatura;
            myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parABRDEPDES_F);

            parZIPCODDES_F = new SqlParameter("@ZIPCODDES", SqlDbType.VarChar, 10);
            // The ZIP code again comes from CodigoPostal.
            parZIPCODDES_F.Value = strCodigoPostal_l;
            myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parZIPCODDES_F);

            parDIRDES_F = new SqlParameter("@DIRDES", SqlDbType.VarChar, 100);
            parDIRDES_F.Value = strDireccion_l;
            myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parDIRDES_F);

            parTELDES_F = new SqlParameter("@TELDES", SqlDbType.VarChar, 50);
            parTELDES_F.Value = strTelefono_l;
            myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parTELDES_F);

            parIDEDES_F = new SqlParameter("@IDEDES", SqlDbType.VarChar, 20);
            parIDEDES_F.Value = strIdentificacion_l;
            myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parIDEDES_F);

            // Only the modification date is sent. This call carries no creation date.
            FechaActual = DateTime.Now;
            parFECMODDES_F = new SqlParameter("@FECMODDES", SqlDbType.DateTime);
            parFECMODDES_F.Value = FechaActual;
            myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parFECMODDES_F);

            parMAILDES_F = new SqlParameter("@MAILDES", SqlDbType.VarChar, 50);
            parMAILDES_F.Value = strEmail_l;
            myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parMAILDES_F);

            // Sent as 1 on every update, whatever the recipient's current active state.
            parINDACTDES_F = new SqlParameter("@INDACTDES", SqlDbType.Bit);
            parINDACTDES_F.Value = 1;
            myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parINDACTDES_F);

			parTEDDES2_F = new SqlParameter("@TEDDES2", SqlDbType.VarChar, 50);
			parTEDDES2_F.Value = strTelefono_2;
			myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parTEDDES2_F);

            // Unlike Insertar, this call sends no identification type, detail or coordinates.
            // TipoIdentificacion, Detalle, Latitud and Longitud therefore do not reach the
            // database through Actualizar.
            parNOMBRE_COMPANIADES = new SqlParameter("@NOMBRE_COMPANIADES", SqlDbType.VarChar, 50);
            parNOMBRE_COMPANIADES.Value = strNombreCompania_l;
            myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parNOMBRE_COMPANIADES);

            // Same rule as in Insertar: optional address fields are added only when they are not
            // string.Empty. An empty value leaves the parameter out rather than sending empty
            // text.
            if (strBarrio_l != string.Empty)
            {
                SqlParameter parBARRIODES_F = new SqlParameter("@BARRIODES", SqlDbType.VarChar, 100);
                parBARRIODES_F.Value = strBarrio_l;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parBARRIODES_F);
            }

            if (strSector_l != string.Empty)
            {
                SqlParameter parSECTORDES_F = new SqlParameter("@SECTORDES", SqlDbType.VarChar, 10);
                parSECTORDES_F.Value = strSector_l;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parSECTORDES_F);
            }

            if (strZona_l != string.Empty)
            {
                SqlParameter parZONADES_F = new SqlParameter("@ZONADES", SqlDbType.VarChar, 30);
                parZONADES_F.Value = strZona_l;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parZONADES_F);
            }

            if (strRegion_l != string.Empty)
            {
                SqlParameter parREGIONDES_F = new SqlParameter("@REGIONDES", SqlDbType.VarChar, 10);
                parREGIONDES_F.Value = strRegion_l;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parREGIONDES_F);
            }

            if (strSeccion_l != string.Empty)
            {
                SqlParameter parSECCIONDES_F = new SqlParameter("@SECCIONDES", SqlDbType.VarChar, 20);
                parSECCIONDES_F.Value = strSeccion_l;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parSECCIONDES_F);
            }

            if (strCampana_l != string.Empty)
            {
                SqlParameter parCAMPANA = new SqlParameter("@CAMPANA", SqlDbType.VarChar, 100);
                parCAMPANA.Value = strCampana_l;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parCAMPANA);
            }

            if (strRecoleccion_l != string.Empty)
            {
                SqlParameter parRECOLECCION = new SqlParameter("@RECOLECCION", SqlDbType.VarChar, 30);
                parRECOLECCION.Value = strRecoleccion_l;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parRECOLECCION);
            }

            // Sent on every update, so an instance with Sede left unset sends 0.
            parSEDE_F = new SqlParameter("@ID_SEDE", SqlDbType.Int);
            parSEDE_F.Value = intSede;
            myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parSEDE_F);

            try
            {
                // Same rule as in Insertar: open the connection this method created, or else
                // enlist the command in the caller's transaction.
                if (pSqlTransaction == null)
                    myConnection.Open();
                else
                    myCommandCLI_ACTUALIZARDESTINATARIO.Transaction = pSqlTransaction;
                myCommandCLI_ACTUALIZARDESTINATARIO.ExecuteNonQuery();
                // A caller's connection stays open for the rest of its transaction.
                if (pSqlTransaction == null)
                    myConnection.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

		/// <summary>
		/// Activa o desactiva un destinatario en la base de datos
		/// </summary>
        public static void Activar(int pCodigoDestinatario, bool pActivo)
        {
            // Static: works from the recipient code alone, on its own connection, outside any
            // transaction.
            BDAcceso objConectionDB = new BDAcceso();
            SqlConnection myConnection = objConectionDB.GetConnectionPVentas();

            SqlCommand myCommandCLI_ACTUALIZARDESTINATARIOACTIVO;

            SqlParameter parCODDES_F;
            SqlParameter parINDACTDES_F;

            myCommandCLI_ACTUALIZARDESTINATARIOACTIVO = new SqlCommand("CLI_ACTIVARDESTINATARIO", myConnection);
            myCommandCLI_ACTUALIZARDESTINATARIOACTIVO.CommandType = CommandType.StoredProcedure;

            parCODDES_F = new SqlParameter("@CODDES", SqlDbType.Int);
            parCODDES_F.Value = pCodigoDestinatario;
            myCommandCLI_ACTUALIZARDESTINATARIOACTIVO.Parameters.Add(parCODDES_F);

            // pActivo true sets the flag and false clears it. Both search methods return only rows
            // whose flag is 1.
            parINDACTDES_F = new SqlParameter("@INDACTDES", SqlDbType.Bit);
            parINDACTDES_F.Value = pActivo;
            myCommandCLI_ACTUALIZARDESTINATARIOACTIVO.Parameters.Add(parINDACTDES_F);

            try
            {
                // The connection is opened right before the call and closed right after it on
                // success.
                myConnection.Open();
                myCommandCLI_ACTUALIZARDESTINATARIOACTIVO.ExecuteNonQuery();
                myConnection.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static void ActualizarDestinatario(int codcli, string strNombre, string strApellido, string strCorreo, 
                                                  string strTelefono, string strDocumento, string strDireccion, string strCompania, int intCodIde = 1,
                                                  string strDetalle=null, float flt_latitud = 0, float flt_longitud = 0)
        {
            // Uses its own connection and its own transaction, independent of any caller
            // transaction.
            BDAcceso objConectionDB = new BDAcceso();
            SqlConnection myConnection = objConectionDB.GetConnectionPVentas();

            SqlCommand myCommandCLI_ACTUALIZARDESTINATARIO = new SqlCommand("CLI_ACTUALIZARDESTINATARIOAPP", myConnection);
            // Stays null until BeginTransaction succeeds. The catch block checks it so that a
            // failure while building parameters or opening the connection does not try to roll
            // back.
            SqlTransaction transaccion = null;
            try
            {
                myCommandCLI_ACTUALIZARDESTINATARIO.CommandType = CommandType.StoredProcedure;
                SqlParameter parCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
                parCODCLI.Value = codcli;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parCODCLI);

                SqlParameter parNOMCLI = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
                parNOMCLI.Value = strNombre;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parNOMCLI);

                SqlParameter parAPECLI = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
                parAPECLI.Value = strApellido;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parAPECLI);

                // Email and phone are declared as VarChar 250 here, wider than the 50 that
                // Insertar and Actualizar use for the recipient's email and phone.
                SqlParameter parCORECLI = new SqlParameter("@CORECLI", SqlDbType.VarChar, 250);
                parCORECLI.Value = strCorreo;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parCORECLI);

                SqlParameter parCELCLI = new SqlParameter("@CELCLI", SqlDbType.VarChar, 250);
                parCELCLI.Value = strTelefono;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parCELCLI);

                SqlParameter parIDECLI = new SqlParameter("@IDECLI", SqlDbType.VarChar, 50);
                parIDECLI.Value = strDocumento;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parIDECLI);

                // The address is declared as VarChar 50 here, while Insertar and Actualizar
                // declare @DIRDES as 100.
                SqlParameter parDIRCLI = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 50);
                parDIRCLI.Value = strDireccion;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parDIRCLI);

                SqlParameter parCIUDAD = new SqlParameter("@COMPANIA", SqlDbType.VarChar, 50);
                parCIUDAD.Value = strCompania;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parCIUDAD);

                // An int goes into a VarChar parameter, and ADO.NET sends it as text. The default
                // of 1 arrives as "1".
                SqlParameter parCODIDE = new SqlParameter("@CODIDE", SqlDbType.VarChar, 50);
                parCODIDE.Value = intCodIde;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parCODIDE);

                SqlParameter parDETALLE_F = new SqlParameter("@DETALLE", SqlDbType.VarChar, 50);
                parDETALLE_F.Value = strDetalle;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parDETALLE_F);

                // The float coordinates widen to double for SqlDbType.Float, as in Insertar.
                SqlParameter parLATITUD = new SqlParameter("@LATITUD", SqlDbType.Float);
                parLATITUD.Value = flt_latitud;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parLATITUD);

                SqlParameter parLONG = new SqlParameter("@LONGITUD", SqlDbType.Float);
                parLONG.Value = flt_longitud;
                myCommandCLI_ACTUALIZARDESTINATARIO.Parameters.Add(parLONG);

                // All parameters are built before the connection opens, and the transaction begins
                // right after.
                myConnection.Open();

                transaccion = myConnection.BeginTransaction();

                // The command has to carry the transaction, because SqlClient rejects it on a
                // connection with a pending local transaction otherwise.
                myCommandCLI_ACTUALIZARDESTINATARIO.Transaction = transaccion;

                myCommandCLI_ACTUALIZARDESTINATARIO.ExecuteNonQuery();

                // Commit comes before Close. Closing with the transaction still pending would roll
                // it back.
                transaccion.Commit();
                myConnection.Close();
            }
            catch (Exception ex)
            {
                // Rolls back only when the transaction was begun, then closes the connection and
                // passes the error to the caller.
                if (transaccion != null)
                    transaccion.Rollback();
                // Close on a connection that never opened does nothing, so this line also runs
                // without error when Open itself failed.
                myConnection.Close();
                throw ex;
            }
        }


		/// <summary>
		/// Actualiza el email de un destinatario en la base de datos
		/// </summary>
		public static void ActualizarEmail(int pCodDestinatario, string strEmail)
		{
			// Static update of MAILDES alone, keyed by recipient code, on a new connection and
			// outside any transaction.
			BDAcceso objConectionDB = new BDAcceso();
			SqlConnection myConnection = objConectionDB.GetConnectionPVentas();

			SqlCommand myCommandCLI_ACTUALIZARDESTINATARIOEMAIL;

			SqlParameter parCODDES_F;
			SqlParameter parMAILDES_F;

			myCommandCLI_ACTUALIZARDESTINATARIOEMAIL = new SqlCommand("CLI_ACTUALIZARDESTINATARIOEMAIL", myConnection);
			myCommandCLI_ACTUALIZARDESTINATARIOEMAIL.CommandType = CommandType.StoredProcedure;

			parCODDES_F = new SqlParameter("@CODDES", SqlDbType.Int);
			parCODDES_F.Value = pCodDestinatario;
			myCommandCLI_ACTUALIZARDESTINATARIOEMAIL.Parameters.Add(parCODDES_F);

			// Declared as VarChar 50, the same size Insertar and Actualizar use for @MAILDES.
			parMAILDES_F = new SqlParameter("@MAILDES", SqlDbType.VarChar, 50);
			parMAILDES_F.Value = strEmail;
			myCommandCLI_ACTUALIZARDESTINATARIOEMAIL.Parameters.Add(parMAILDES_F);

			// Opens, runs the procedure and closes in sequence.
			myConnection.Open();
			myCommandCLI_ACTUALIZARDESTINATARIOEMAIL.ExecuteNonQuery();
			myConnection.Close();
		}

        /// <summary>
        /// Trae una tabla con destinatarios, para listarlos
        /// </summary>
        /// <param name="intCodDes_p">Codigo del destinatario</param>
        /// <param name="strApellidos_p">Apellido del destinatario</param>
        /// <param name="strNombre_p">Nombre del destinatario</param>
        /// <param name="strTelefono_p">Telefono del destinatario</param>
        /// <param name="intCodCli_p">Codigo del cliente</param>
        /// <param name="strCodCiu">Codigo de ciudad del destinatario</param>
        /// <param name="keyword">palabra buscada</param>
        /// <param name="campo">campo que busca</param>
        /// <returns>Tabla de destinatarios</returns>
        public static System.Data.DataTable TraerDestinatarioBusqueda(int intCodDes_p, string strApellidos_p, string strNombre_p, string strTelefono_p, int intCodCli_p, string strCodCiu = null, string keyword=null, string campo=null)
        {
            // This overload shares its first five parameters with the first one. C# binds a call
            // with exactly five positional arguments to the first overload, because it prefers the
            // candidate that needs no default values, so running this version takes at least one
            // of the last three arguments.
            string strQueryDestinatariosBusqueda = string.Empty;
            string strWhereDestinatariosBusqueda = string.Empty;
            SqlCommand objCommand = new SqlCommand();

            // TOP 1 combined with ORDER BY MAX(CODDES) DESC returns at most one row: the group
            // that holds the highest recipient code. Unlike the first overload, this one does not
            // list every column.
            strQueryDestinatariosBusqueda = "SELECT TOP 1 " +
                                      "Max(DEST.CODDES) CODDES, " +
                                      "DEST.NOMBRE_COMPANIADES, " +
                                      "DEST.NOMDES, " +
                                      "DEST.APEDES, " +
                                      "MAX(DEST.IDEDES) IDEDES, " +
                                      "MAX(DEST.TELDES) TELDES, " +
                                      "GEN_CIUDADES.NOMCIU," +
                                      " MAX(DEST.MAILDES) MAILDES, " +
                                      "MAX(DEST.DIRDES) DIRDES," +
                                      " MAX(DEST.TEDDES2)TEDDES2, " +
                                      "GEN_CIUDADES.CODCIU, " +
                                      "DEST.ZIPCODDES";

            // The inner join keeps only recipients whose country and city pair exists in
            // GEN_CIUDADES, as in the first overload.
            strQueryDestinatariosBusqueda += " FROM CLI_DESTINATARIO DEST INNER JOIN GEN_CIUDADES ON DEST.CODPAI = GEN_CIUDADES.CODPAI AND DEST.CODCIU = GEN_CIUDADES.CODCIU";
            // Same fixed client and active filters as the first overload, with the table alias
            // DEST.
            strWhereDestinatariosBusqueda = " WHERE DEST.CODCLI = " + intCodCli_p.ToString() + " AND DEST.INDACTDES = 1 ";

            // Zero skips the recipient filter, and any other code limits the groups to that one
            // recipient.
            if (intCodDes_p != 0)
            {
                strWhereDestinatariosBusqueda += " AND DEST.CODDES = " + intCodDes_p.ToString();
            }

            // Prefix match as before: "Gar" becomes "Gar%". A null argument becomes "%", which
            // leaves out rows whose surname is NULL.
            if (strApellidos_p != string.Empty)
            {
                strWhereDestinatariosBusqueda += " AND DEST.APEDES LIKE @APEDES";
                objCommand.Parameters.AddWithValue("@APEDES", strApellidos_p + "%");
            }

            // First-name prefix match, following the same null rule as the surname filter.
            if (strNombre_p != string.Empty)
            {
                strWhereDestinatariosBusqueda += " AND DEST.NOMDES LIKE @NOMDES";
                objCommand.Parameters.AddWithValue("@NOMDES", strNombre_p + "%");
            }

            // Phone prefix match on TELDES, following the same null rule.
            if (strTelefono_p != string.Empty)
            {
                strWhereDestinatariosBusqueda += " AND DEST.TELDES LIKE @TELDES";
                objCommand.Parameters.AddWithValue("@TELDES", strTelefono_p + "%");
            }


            // campo picks one contains-search column, and any other value, null included, ignores
            // keyword. A null keyword with a valid campo gives "%%", which matches every non-NULL
            // value. Example: "sa" becomes "%sa%" and matches a company named "Casa Norte".
            if (campo == "comds")
            {
                strWhereDestinatariosBusqueda = strWhereDestinatariosBusqueda + " And DEST.NOMBRE_COMPANIADES like @KEYWORD";
                objCommand.Parameters.AddWithValue("@KEYWORD", "%" + keyword + "%");
            }
            else if (campo == "nombre")
            {
                // Searches the full name as first name, space, surname. "ana p" matches "ana
                // perez". Under SQL Server's default null handling, a NULL first name or surname
                // makes the joined text NULL, so that row cannot match.
                strWhereDestinatariosBusqueda = strWhereDestinatariosBusqueda + " And (DEST.NOMDES +' ' + DEST.APEDES) like @KEYWORD";
                objCommand.Parameters.AddWithValue("@KEYWORD", "%" + keyword + "%");
            }
            else if (campo == "identificacion")
            {
                // Contains match on the identification text: "123" matches "9912345".
                strWhereDestinatariosBusqueda = strWhereDestinatariosBusqueda + " And DEST.IDEDES like @KEYWORD";
                objCommand.Parameters.AddWithValue("@KEYWORD", "%" + keyword + "%");
            }

            // The city filter uses IsNullOrEmpty, so both null and empty skip it, unlike the name
            // and phone checks above, where null adds a "%" filter.
            if (!string.IsNullOrEmpty(strCodCiu))
            {
                strWhereDestinatariosBusqueda += " AND GEN_CIUDADES.CODCIU = @CODCIU";
                objCommand.Parameters.AddWithValue("@CODCIU", strCodCiu.ToString());
            }


            // The trailing space keeps the WHERE text apart from the GROUP BY text appended next.
            strQueryDestinatariosBusqueda = strQueryDestinatariosBusqueda + " " + strWhereDestinatariosBusqueda + " ";

            // Rows are grouped by city, company, first name, surname and ZIP. Two rows for the
            // same person and city with codes 5 and 9 collapse into one group with CODDES 9. MAX
            // over IDEDES, TELDES, MAILDES, DIRDES and TEDDES2 compares text column by column, so
            // each of those values can come from either row.
            strQueryDestinatariosBusqueda = strQueryDestinatariosBusqueda + "GROUP BY GEN_CIUDADES.NOMCIU, " +
                                                                               "DEST.NOMBRE_COMPANIADES, " +
                                                                               "DEST.NOMDES, " +
                                                                               "DEST.APEDES, " +
                                                                               "GEN_CIUDADES.CODCIU, " +
                                                                               "DEST.ZIPCODDES " +
                                                                               "ORDER BY MAX(DEST.CODDES) DESC";

            BDAcceso objConDB = new BDAcceso();
            // The connection is never opened here. Fill opens it and closes it again around the
            // query.
            SqlConnection objConection = objConDB.GetConnectionPVentas();
            objCommand.CommandText = strQueryDestinatariosBusqueda;
            objCommand.Connection = objConection;
            objCommand.CommandType = CommandType.Text;
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objCommand);
            DataSet objDataSet = new DataSet();
            // The DataSet holds only this one table, so index 0 returns it. It has no rows when
            // nothing matches.
            objDataAdapter.Fill(objDataSet, "CLI_DESTINATARIO");
            return objDataSet.Tables[0];
        }

    }
}
