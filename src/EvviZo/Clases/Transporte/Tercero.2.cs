/*
 * Holds one third party's identity and contact data and moves it to and from the database through
 * stored procedures on the BDAcceso.GetConnectionPVentas connection. The decimal constructor loads
 * a party by document and sets ExisteTercero. ActualizarTercero writes the contact fields back and
 * picks up @CODUSU, and DocumentoDisponible checks a document against existing users. The static
 * methods return raw DataSets for lists of parties, due alerts and expired documents; getLista
 * also reads the ASP.NET session, so it needs a live request. Each method builds its own command,
 * and only ActualizarTercero can join a caller's transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Transporte
{
    /// <summary>
    /// Properties only store values and validate nothing, so any value reaches the stored
    /// procedures exactly as it was set.
    /// </summary>
    public class Tercero
    {
        private int intId;
        private double dblDocumento;
        private string strApellidos;
        private string strNombres;
        /// <summary>
        /// Not filled by the constructor and not sent by ActualizarTercero; it holds only what a
        /// caller assigns.
        /// </summary>
        private string strNombreCompleto;
        private int intTipoIdentificacion;
        private TipoTercero entTipoTercero1;
        /// <summary>
        /// Not loaded by the decimal constructor, which puts only ID_TIPOIDENTIFICACION into
        /// TipoIdentificacion1, so this entity stays null unless assigned.
        /// </summary>
        private TipoIdentificacion entTipoIdentificacion1;
        private int intIdUsuarioCrea;
        /// <summary>
        /// None of the methods here reads or writes it; it is nullable, so it can hold no value.
        /// </summary>
        private Nullable<int> intIdUsuarioModifica;
        private string strTelefono1;
        private string strTelefono2;
        private string strEmail;
        private string strDireccion;
        private string strCompania;
        /// <summary>
        /// False by default, and still false after loading a row whose INDPERSONANATURAL is NULL.
        /// </summary>
        private bool blnPersonaNatural;
        /// <summary>
        /// Stays 0 from the empty constructor or when the lookup finds no row; the decimal
        /// constructor sets it to 1 only after copying a found row.
        /// </summary>
        private int intExisteTercero;
        private string strCelular;
        private int intIdCodusu;


        /// <summary>
        /// Get/Set identificador de la tabla
        /// </summary>
        public int Id
        {
            get { return intId; }
            set { intId = value; }
        }


        /// <summary>
        /// Get/Set Número de documento
        /// </summary>
        public double Documento
        {
            get { return dblDocumento; }
            set { dblDocumento = value; }
        }



        /// <summary>
        /// Get/Set Apellidos del tercero
        /// </summary>
        public string Apellidos
        {
            get { return strApellidos; }
            set { strApellidos = value; }
        }



        /// <summary>
        /// Get/Set Nombres del tercero
        /// </summary>
        public string Nombres
        {
            get { return strNombres; }
            set { strNombres = value; }
        }



        /// <summary>
        /// Get/Set Nombre Concatenado del tercero
        /// </summary>
        public string NombreCompleto
        {
            get { return strNombreCompleto; }
            set { strNombreCompleto = value; }
        }


        /// <summary>
        /// Get/Set Id de la tabla TipoIdentificacion
        /// </summary>
        public int TipoIdentificacion1
        {
            get { return intTipoIdentificacion; }
            set { intTipoIdentificacion = value; }
        }


        /// <summary>
        /// Get/Set Entidad del Tipo Tercero
        /// </summary>
        public TipoTercero entTipoTercero
        {
            get { return entTipoTercero1; }
            set { entTipoTercero1 = value; }
        }


        /// <summary>
        /// Get/Set Entidad del Tipo Identificacion
        /// </summary>
        public TipoIdentificacion entTipoIdentificacion
        {
            get { return entTipoIdentificacion1; }
            set { entTipoIdentificacion1 = value; }
        }


        /// <summary>
        /// Get/Set Identificador del usuario que creó el registro
        /// </summary>
        public int IdUsuarioCrea
        {
            get { return intIdUsuarioCrea; }
            set { intIdUsuarioCrea = value; }
        }



        /// <summary>
        /// Get/Set Identificador del usuario que modifico el registro
        /// </summary>
        public Nullable<int> IdUsuarioModifica
        {
            get { return intIdUsuarioModifica; }
            set { intIdUsuarioModifica = value; }
        }



        /// <summary>
        /// Get/Set Telefono 1
        /// </summary>
        public string Telefono1
        {
            get { return strTelefono1; }
            set { strTelefono1 = value; }
        }



        /// <summary>
        /// Get/Set telefono 2
        /// </summary>
        public string Telefono2
        {
            get { return strTelefono2; }
            set { strTelefono2 = value; }
        }



        /// <summary>
        /// Get/Set Email
        /// </summary>
        public string Email
        {
            get { return strEmail; }
            set { strEmail = value; }
        }



        /// <summary>
        /// Get/Set Dirección
        /// </summary>
        public string Direccion
        {
            get { return strDireccion; }
            set { strDireccion = value; }
        }


        /// <summary>
        /// Get/Set Compañía
        /// </summary>
        public string Compania
        {
            get { return strCompania; }
            set { strCompania = value; }
        }


        /// <summary>
        /// Get/Set Indicador persona natural o jurídica
        /// </summary>
        public bool PersonaNatural
        {
            get { return blnPersonaNatural; }
            set { blnPersonaNatural = value; }
        }


        /// <summary>
        /// Get/Set indicador de si existe o no el tercero ( Inicialmente se inicializa en cero )
        /// </summary>
        public int ExisteTercero
        {
            get { return intExisteTercero; }
            set { intExisteTercero = value; }
        }


        /// <summary>
        /// Get/Set Celular
        /// </summary>
        public string Celular
        {
            get { return strCelular; }
            set { strCelular = value; }
        }


        /// <summary>
        /// Get/Set Codusu
        /// </summary>
        public int Codusu
        {
            get { return intIdCodusu; }
            set { intIdCodusu = value; }
        }


        /// <summary>
        /// Constructor vacio
        /// </summary>
        public Tercero()
        {


        }

        /// <summary>
        /// Constructor que recibe como parámetro el documento del tercero
        /// </summary>
        /// <param name="dDocumento">Número de documento</param>
        public Tercero(decimal dDocumento)
        {
            // Reads only the first row of the first result table. If there is none, every field
            // keeps its default and ExisteTercero stays 0, so the flag, not an exception, signals
            // a missing party.
            try
            {
                BDAcceso objDB = new BDAcceso();
                SqlConnection objConn = objDB.GetConnectionPVentas();

                SqlCommand objCmd = new SqlCommand("get_Lista_TRP_TERCERO", objConn);
                objCmd.CommandType = CommandType.StoredProcedure;
                // The decimal is passed as text to BDAcceso.getSqlParameter with type Decimal.
                objCmd.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", System.Data.SqlDbType.Decimal, 0, dDocumento.ToString(), false));

                SqlDataAdapter objAdapter = new SqlDataAdapter(objCmd);
                DataSet objDataSet = new DataSet();
                // Fill opens and closes the connection itself, so this read needs no explicit Open
                // or Close.
                objAdapter.Fill(objDataSet, "get_Lista_TRP_TERCERO");

                if (objDataSet.Tables[0] != null && objDataSet.Tables[0].Rows.Count > 0)
                {
                    // ID, DOCUMENTO and ID_TIPOIDENTIFICACION are converted without a check. A
                    // NULL in any of them becomes an empty string, and Convert throws
                    // FormatException, which the catch below rewraps.
                    Id = Convert.ToInt32(objDataSet.Tables[0].Rows[0]["ID"].ToString());
                    Documento = Convert.ToDouble(objDataSet.Tables[0].Rows[0]["DOCUMENTO"].ToString());
                    Apellidos = objDataSet.Tables[0].Rows[0]["APELLIDOS"].ToString();
                    Nombres = objDataSet.Tables[0].Rows[0]["NOMBRES"].ToString();
                    TipoIdentificacion1 = Convert.ToInt32(objDataSet.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString());



                    // A NULL column comes back as DBNull.Value, never null, and its ToString is
                    // empty. The empty-string test is therefore what skips NULL optional columns,
                    // leaving their properties at null or false. Convert.ToBoolean accepts the
                    // text True or False that a bit column yields.
                    if (objDataSet.Tables[0].Rows[0]["INDPERSONANATURAL"] != null && objDataSet.Tables[0].Rows[0]["INDPERSONANATURAL"].ToString() != String.Empty)
                    {
                        blnPersonaNatural = Convert.ToBoolean(objDataSet.Tables[0].Rows[0]["INDPERSONANATURAL"].ToString());
                    }

                    if (objDataSet.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"] != null && objDataSet.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString() != String.Empty)
                    {
                        TipoIdentificacion1 = Convert.ToInt32(objDataSet.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString());
                    }

                    if (objDataSet.Tables[0].Rows[0]["COMPANIA"] != null && objDataSet.Tables[0].Rows[0]["COMPANIA"].ToString() != String.Empty)
                    {
                        Compania = objDataSet.Tables[0].Rows[0]["COMPANIA"].ToString();
                    }

                    if (objDataSet.Tables[0].Rows[0]["TELEFONO1"] != null && objDataSet.Tables[0].Rows[0]["TELEFONO1"].ToString() != String.Empty)
                    {
                        Telefono1 = objDataSet.Tables[0].Rows[0]["TELEFONO1"].ToString();
                    }

                    if (objDataSet.Tables[0].Rows[0]["TELEFONO2"] != null && objDataSet.Tables[0].Rows[0]["TELEFONO2"].ToString() != String.Empty)
                    {
                        Telefono2 = objDataSet.Tables[0].Rows[0]["TELEFONO2"].ToString();
                    }

                    if (objDataSet.Tables[0].Rows[0]["EMAIL"] != null && objDataSet.Tables[0].Rows[0]["EMAIL"].ToString() != String.Empty)
                    {
                        Email = objDataSet.Tables[0].Rows[0]["EMAIL"].ToString();
                    }

                    if (objDataSet.Tables[0].Rows[0]["DIRECCION"] != null && objDataSet.Tables[0].Rows[0]["DIRECCION"].ToString() != String.Empty)
                    {
                        Direccion = objDataSet.Tables[0].Rows[0]["DIRECCION"].ToString();
                    }

                    if (objDataSet.Tables[0].Rows[0]["CELULAR"] != null && objDataSet.Tables[0].Rows[0]["CELULAR"].ToString() != String.Empty)
                    {
                        Celular = objDataSet.Tables[0].Rows[0]["CELULAR"].ToString();
                    }

                    ExisteTercero = 1;
                }
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception carrying only the original message, not the
                // original type or an inner exception.
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Método para actualizar los datos de la tabla TRP_TERCERO
        /// </summary>
        public void ActualizarTercero(SqlTransaction pSqlTransaction = null)
        {
            // With no transaction, the method opens and closes its own connection. With one, it
            // reuses the transaction's connection, which must already be open, and leaves opening,
            // commit and close to the caller.
            SqlConnection objConn = null;
            if (pSqlTransaction == null)
            {
                BDAcceso objDB = new BDAcceso();
                objConn = objDB.GetConnectionPVentas();
            }
            else
            {
                // The transaction's connection is reused as it is; the command is tied to the
                // transaction inside the try block below.
                objConn = pSqlTransaction.Connection;
            }

            SqlCommand objCmd = new SqlCommand("TRP_ACTUALIZARTERCERO", objConn);
            objCmd.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParam;
            sqlParam = new SqlParameter("@ID", SqlDbType.Int);
            sqlParam.Value = intId;
            objCmd.Parameters.Add(sqlParam);

            // Only Id, names, email, phones and address are sent; Documento, TipoIdentificacion1,
            // Compania and PersonaNatural are not written by this call. ADO.NET truncates strings
            // longer than each parameter's size, and a null string leaves the parameter unsupplied
            // rather than sending SQL NULL.
            sqlParam = new SqlParameter("@NOMBRE", SqlDbType.VarChar, 50);
            sqlParam.Value = strNombres;
            objCmd.Parameters.Add(sqlParam);

            sqlParam = new SqlParameter("@APELLIDO", SqlDbType.VarChar, 50);
            sqlParam.Value = strApellidos;
            objCmd.Parameters.Add(sqlParam);

            sqlParam = new SqlParameter("@EMAIL", SqlDbType.VarChar, 50);
            sqlParam.Value = strEmail;
            objCmd.Parameters.Add(sqlParam);


            sqlParam = new SqlParameter("@CELULAR", SqlDbType.VarChar, 10);
            sqlParam.Value = strCelular;
            objCmd.Parameters.Add(sqlParam);


            sqlParam = new SqlParameter("@TELEFONO1", SqlDbType.VarChar, 10);
            sqlParam.Value = strTelefono1;
            objCmd.Parameters.Add(sqlParam);


            sqlParam = new SqlParameter("@TELEFONO2", SqlDbType.VarChar, 10);
            sqlParam.Value = strTelefono2;
            objCmd.Parameters.Add(sqlParam);


            sqlParam = new SqlParameter("@DIRECCIONFINAL", SqlDbType.NVarChar, 256);
            sqlParam.Value = strDireccion;
            objCmd.Parameters.Add(sqlParam);


            // Output only; its value is read back into intIdCodusu after execution.
            sqlParam = new SqlParameter("@CODUSU", SqlDbType.Int);
            sqlParam.Direction = ParameterDirection.Output;
            objCmd.Parameters.Add(sqlParam);



            try
            {
                if (pSqlTransaction == null)
                {
                    objConn.Open();
                }
                else
                {
                    // Enlisting the command is required, because SqlCommand throws on a connection
                    // with a pending transaction unless its Transaction property is set.
                    objCmd.Transaction = pSqlTransaction;
                }

                // @CODUSU becomes readable only after this call completes.
                objCmd.ExecuteNonQuery();
                // sqlParam still points at the @CODUSU output created last.
                if (sqlParam.Value != System.DBNull.Value)
                {
                    intIdCodusu = Convert.ToInt32(sqlParam.Value);
                }

                if (pSqlTransaction == null)
                {
                    objConn.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Método que valida si el documento esta disponible o ya lo tiene otro usuario del sistema
        /// </summary>
        /// <param name="strDocumento">Número de documento que se desea validar</param>
        /// <returns>True - está disponible / False - No está disponible</returns>
        public bool DocumentoDisponible(string strDocumento)
        {
            // The whole outcome rests on the scalar. Only a result of 1 means the document is
            // taken and returns false. Zero, any other number, or no row at all (null, which
            // Convert.ToInt32 turns into 0) returns true.
            BDAcceso objDB = new BDAcceso();
            SqlConnection objConn = objDB.GetConnectionPVentas();

            SqlCommand objCmd = new SqlCommand("SEG_VERIFICARDOCUMENTO", objConn);
            objCmd.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParam;
            // The document is sent as text here, not as the decimal or double used elsewhere in
            // this class.
            sqlParam = new SqlParameter("@DOCUMENTO", SqlDbType.VarChar, 100);
            sqlParam.Value = strDocumento;
            objCmd.Parameters.Add(sqlParam);

            try
            {
                objConn.Open();
                int Result = Convert.ToInt32(objCmd.ExecuteScalar());

                objConn.Close();

                if (Result == 1)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }




        /// <summary>
        /// Método que retorna el listado de propietarios o conductores según se indique
        /// </summary>
        /// <param name="IdTipoTercero">Identificador del tipo de tercero</param>
        /// <returns></returns>
        public static DataSet getLista(int IdTipoTercero)
        {
            // Returns the procedure's rows in a DataSet table named get_TRP_TERCERO. The adapter
            // opens and closes the connection itself, because the connection is still closed when
            // Fill runs.
            try
            {
                BDAcceso objDB = new BDAcceso();
                SqlConnection objConn = objDB.GetConnectionPVentas();

                SqlCommand objCmd = new SqlCommand("get_TRP_TERCERO", objConn);
                objCmd.CommandType = CommandType.StoredProcedure;
                objCmd.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOTERCERO", System.Data.SqlDbType.SmallInt, 0, IdTipoTercero.ToString(), false));

                // When the session holds USUARIOEXTERNO, the session's ID_TERCERO is also sent as
                // ID_TERCEROEXTERNO, and that key must then be present or ToString throws
                // NullReferenceException. HttpContext.Current is null outside a web request, so
                // the method needs one.
                if (HttpContext.Current.Session["USUARIOEXTERNO"] != null)
                {
                    objCmd.Parameters.Add(BDAcceso.getSqlParameter("ID_TERCEROEXTERNO", System.Data.SqlDbType.Int, 0, HttpContext.Current.Session["ID_TERCERO"].ToString(), false));
                }

                SqlDataAdapter objAdapter = new SqlDataAdapter(objCmd);
                DataSet objDataSet = new DataSet();
                objAdapter.Fill(objDataSet, "get_TRP_TERCERO");

                return objDataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Método que retorna los conductores próximos a vencimiento
        /// </summary>
        /// <param name="dtFecha">Fecha sobre la cual se hace la validación del vencimiento (Normalmente es la fecha a la cual se esta consultando)</param>
        /// <returns>Lista de vehiculos próximos a vencimiento</returns>
        public static DataSet getListaVencimiento(DateTime dtFecha)
        {
            try
            {
                BDAcceso objDB = new BDAcceso();
                SqlConnection objConn = objDB.GetConnectionPVentas();

                // The command is built with an object initializer. Only FECHA is sent, as the
                // short date text of dtFecha, so its time of day is dropped and the text follows
                // the current culture's date format.
                SqlDataAdapter Adapter = new SqlDataAdapter(new SqlCommand("get_Lista_TRP_ALERTAVENCIMIENTO", objConn)
                {
                    CommandType = CommandType.StoredProcedure,
                    Parameters ={
                    BDAcceso.getSqlParameter("FECHA", System.Data.SqlDbType.DateTime, 0, dtFecha.ToShortDateString(), false)
                   }
                });

                DataSet objDataSet = new DataSet();
                Adapter.Fill(objDataSet, "get_Lista_TRP_ALERTAVENCIMIENTO");

                return objDataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Método que retorna el listado de documentos vencidos a la fecha indicada
        /// </summary>
        /// <param name="strPlaca">Placa del vehiculo sobre la cual se desea consultar</param>
        /// <param name="strMovil">Número de móvil sobre el cual se desea consultar</param>
        /// <param name="dtFechaInicial">Si no se ingresó placa ni móvil, entonces toma el rango de fechas</param>
        /// <param name="dtFechaFinal">Si no se ingresó placa ni móvil, entonces toma el rango de fechas</param>
        /// <returns></returns>
        public static DataSet getListaDocumentosVencidos(string strPlaca, string strMovil, DateTime dtFechaInicial, DateTime dtFechaFinal)
        {
            try
            {
                BDAcceso objDB = new BDAcceso();
                SqlConnection objConn = objDB.GetConnectionPVentas();

                SqlCommand objCmd = new SqlCommand("get_TRP_LISTADOCUMENTOSVENCIDOS", objConn);
                objCmd.CommandType = CommandType.StoredProcedure;

                // Exactly one filter is sent, chosen in order: a non-empty plate wins, else a
                // non-empty mobile number, else both dates. For example, plate ABC123 with mobile
                // 15 sends only PLACA, while an empty plate and mobile send FECHAINICIAL and
                // FECHAFINAL. A null plate is not equal to string.Empty, so it also takes the
                // first branch.
                if (strPlaca != string.Empty)
                {
                    objCmd.Parameters.Add(BDAcceso.getSqlParameter("PLACA", System.Data.SqlDbType.NVarChar, 6, strPlaca, false));
                }
                else if (strMovil != string.Empty)
                {
                    objCmd.Parameters.Add(BDAcceso.getSqlParameter("MOVIL", System.Data.SqlDbType.NVarChar, 18, strMovil, false));
                }
                else
                {
                    // Dates go as short date text, so any time of day in the range bounds is not
                    // sent.
                    objCmd.Parameters.Add(BDAcceso.getSqlParameter("FECHAINICIAL", System.Data.SqlDbType.DateTime, 0, dtFechaInicial.ToShortDateString(), false));
                    objCmd.Parameters.Add(BDAcceso.getSqlParameter("FECHAFINAL", System.Data.SqlDbType.DateTime, 0, dtFechaFinal.ToShortDateString(), false));
                }

                SqlDataAdapter objAdapter = new SqlDataAdapter(objCmd);
                DataSet objDataSet = new DataSet();
                objAdapter.Fill(objDataSet, "get_TRP_LISTADOCUMENTOSVENCIDOS");


                return objDataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
