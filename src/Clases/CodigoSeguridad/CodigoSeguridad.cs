/*
 * Adds, deletes and lists security codes tied to a client by calling stored procedures on the
 * connection from BDAcceso.GetConnectionPVentas. Adicionar sends the code, creation date, user and
 * client that were set on the instance, so those properties must be set before the call. The
 * static methods take everything they need as arguments. The filtered listing turns its arguments
 * into one WHERE clause in text and hands it whole to a procedure, while the plain listing takes
 * no input. Each method builds its own connection, and database errors reach the caller.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.CodigoSeguridad
{
    /// <summary>
    /// Holds the values of one security code for Adicionar; the static members work without an
    /// instance.
    /// </summary>
    public class CodigoSeguridad
    {
        #region "Campos"
        private decimal decCodigo_l;                                    //Codigo
        private DateTime dtFechaCreacion_l;                             //Fecha de Creacion
        private int intCodigoUsuario_l;                                 //Codigo Usuario
        private int intCodigoCliente_l;                                 //Codigo Cliente
        private string strOficina_l;                                    //Oficina
        private string strGuia_l;                                       //Numero guia
        private DateTime bolCuentaCorporativa_l;                        //Si es Cuenta corporativa
        private bool bolCredito_l;                                      //Si es de Credito
        private bool bolActiva_l;
        #endregion

        #region "Propiedades"
        /// <summary>
        /// codigo
        /// </summary>
        public decimal Codigo
        {
            set { decCodigo_l = value; }
            get { return decCodigo_l; }

        }
        /// <summary>
        /// Fecha de Creacion
        /// </summary>
        public DateTime FechaCreacion
        {
            set { dtFechaCreacion_l = value; }
            get { return dtFechaCreacion_l; }

        }
        /// <summary>
        /// Codigo de Usuario
        /// </summary>
        public int Usuario
        {
            set { intCodigoUsuario_l = value; }
            get { return intCodigoUsuario_l; }
        }
        /// <summary>
        /// Codigo de Cliente
        /// </summary>
        public int Cliente
        {
            set { intCodigoCliente_l = value; }
            get { return intCodigoCliente_l; }
        }
        #endregion

        #region "Constructores"
        public CodigoSeguridad()
        {

        }
        #endregion

        #region "Metodos"

        ////<summary>
        ///Metodo que adiciona un nuevo codigo de seguridad
        ///</summary>
        public void Adicionar()
        {

            // A new BDAcceso and connection are made on every call. The connection is opened only
            // after all parameters are in place, and it is closed on both the success and the
            // failure path.
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objComandoConexion = objConexion.GetConnectionPVentas();

            //Comando
            SqlCommand objComando = new SqlCommand("ENV_INSERTARGUIACODIGO", objComandoConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            //Parametros de entrada
            SqlParameter objParametroCodigo = new SqlParameter("@CODSEG", SqlDbType.Decimal);
            objParametroCodigo.Value = decCodigo_l;
            objComando.Parameters.Add(objParametroCodigo);

            SqlParameter objParametroFechaCreacion = new SqlParameter("@FECCREACION", SqlDbType.DateTime);
            objParametroFechaCreacion.Value = dtFechaCreacion_l;
            objComando.Parameters.Add(objParametroFechaCreacion);

            SqlParameter objParametroUsuario = new SqlParameter("@CODUSU", SqlDbType.Int);
            objParametroUsuario.Value = intCodigoUsuario_l;
            objComando.Parameters.Add(objParametroUsuario);

            SqlParameter objParametroCliente = new SqlParameter("@CODCLI", SqlDbType.Int);
            objParametroCliente.Value = intCodigoCliente_l;
            objComando.Parameters.Add(objParametroCliente);
            
            //Parametros de salida
            SqlParameter objParametroExisteCodigo = new SqlParameter("@EXISTE", SqlDbType.Int);
            // Filled by the procedure and read only after ExecuteNonQuery; the code treats any
            // non-zero value as a code that already exists for the client.
            objParametroExisteCodigo.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametroExisteCodigo);
            
            //Ejecucion
            objComandoConexion.Open();

            // The call runs in a transaction so that a reported duplicate can be undone. The throw
            // below is caught by this same try's catch, which rolls back and then rethrows.
            SqlTransaction objTransaccion = objComandoConexion.BeginTransaction();
            objComando.Transaction = objTransaccion;
            try
            {
                objComando.ExecuteNonQuery();
                // Convert.ToBoolean gives true for any non-zero int: 1 leads to the exception and
                // a rollback, and 0 leads to Commit. Commit has to stay after this check, or
                // whatever the procedure wrote would be committed even when it reports a
                // duplicate.
                if (Convert.ToBoolean(objParametroExisteCodigo.Value))
                    throw new Exception("Codigo de seguridad " + decCodigo_l.ToString() + " ya existe, para el cliente" + intCodigoCliente_l);

                objTransaccion.Commit();
                objComandoConexion.Close();
            }
            catch (Exception ex)
            {
                // Rollback must run while the connection is still open, so it comes before Close.
                objTransaccion.Rollback();
                objComandoConexion.Close();
                throw ex;
            }
        }

        ////<summary>
        ///Metodo que elimina un codigo de seguridad
        ///</summary>
        public static void Eliminar(int intCodigo_p)
        {

            // Deletes through ENV_ELIMINARGUIACODIGO without a transaction. The code goes to
            // @CODSEG as an Int, and the connection is closed whether the call succeeds or throws.
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objComandoConexion = objConexion.GetConnectionPVentas();

            //Comando
            SqlCommand objComando = new SqlCommand("ENV_ELIMINARGUIACODIGO", objComandoConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            try
            {
                //Parametros de Entrada
                SqlParameter objParametroCodigo = new SqlParameter("@CODSEG", SqlDbType.Int);
                objParametroCodigo.Value = intCodigo_p;
                objComando.Parameters.Add(objParametroCodigo);
                //Ejecucion
                objComandoConexion.Open();
                objComando.ExecuteNonQuery();
                objComandoConexion.Close();
            }
            catch (Exception ex)
            {
                objComandoConexion.Close();
                throw ex;
            }
        }
        
        ////<summary>
        ///Metodo que trae el listado de codigos de seguridad
        ///</summary>
        public static DataSet TraerListadoCodigoSeguridad()
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objComandoConexion = objConexion.GetConnectionPVentas();

            // The procedure name is run as command text. Fill opens and closes the connection
            // itself when it starts closed, so there is no explicit Open or Close here.
            SqlDataAdapter cmdListado = new SqlDataAdapter("ENV_GETLISTADOCODIGSEGURIDAD", objComandoConexion);
            DataSet dsListado = new DataSet();

            cmdListado.Fill(dsListado, "ENV_CODIGOSEGUIRDAD");

            return dsListado;

        }
        /// <summary>
        /// Traer lista de codigo de seguridad para aplicar filtro
        /// </summary>
        public static DataSet TraerListadoCodigoSeguridad(int intCodigoCliente_p, int intEstado_p, string strGuia_p, string strFechaInicial_p, string strFechaFinal_p, string strCodigos_p)
        {
            // Builds strFiltro as SQL text, joining conditions with AND and adding each one only
            // when its argument is set. For example, client 15, state 0, guide A1, no dates and no
            // codes give CODCLI = 15 AND INDUTILIZADO = 0 AND GUIA = 'A1'.
            string strFiltro = string.Empty;
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objComandoConexion = objConexion.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("ENV_GETLISTADOCODIGSEGURIDADFILTRO", objComandoConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            #region Armar el filtro
            // A client code of 0 or less adds no client condition.
            if (intCodigoCliente_p > 0)
                strFiltro += "CODCLI = " + intCodigoCliente_p;
            // A state of 2 adds no INDUTILIZADO condition. Any other value is written as a bare
            // number, so 1 gives INDUTILIZADO = 1.
            if (intEstado_p != 2)
            {
                if (strFiltro != string.Empty)
                    strFiltro += " AND ";
                strFiltro += "INDUTILIZADO = " + intEstado_p;
            }
            if (strGuia_p != string.Empty)
            {
                if (strFiltro != string.Empty)
                    strFiltro += " AND ";
                strFiltro += "GUIA = '" + EscaparValor(strGuia_p) + "'";
            }
            // The range is added only when both bounds are non-empty, so a single bound is
            // ignored. Both bounds are written as quoted text, so they must be in a form the
            // database accepts in a BETWEEN against FECCREACION.
            if (strFechaInicial_p != string.Empty && strFechaFinal_p != string.Empty)
            {
                if (strFiltro != string.Empty)
                    strFiltro += " AND ";
                strFiltro += "FECCREACION BETWEEN '" + EscaparValor(strFechaInicial_p) + "' AND '" + EscaparValor(strFechaFinal_p) + "'";
            }
            if (strCodigos_p != string.Empty)
            {
               // Codes arrive one per line. Carriage returns are dropped and the text is split on
               // line feeds, so 10\r\n20 becomes '10','20' and then CODSEG IN ('10','20'). A
               // trailing line break leaves an empty entry, which adds ''.
               string[] strCodigos = strCodigos_p.Replace("\r", string.Empty).Split((char)10);
               if (strCodigos.Length > 0)
               {
                   // strCodigos_p is reused to hold the quoted, comma-separated list.
                   strCodigos_p = string.Empty;
                   foreach(string Codigo in strCodigos)
                   {
                       if(strCodigos_p != string.Empty)
                        strCodigos_p += ",";
                       strCodigos_p += "'" + EscaparValor(Codigo) + "'";
                   }
               }
               if (strFiltro != string.Empty)
                   strFiltro += " AND ";
               strFiltro += "CODSEG IN (" + strCodigos_p + ")";
            }
            if (strFiltro != string.Empty)
            {
                // The size of 500 is also the limit checked below. The whole " WHERE ..." text,
                // including its leading space, must be 500 characters or fewer, or an
                // ArgumentException is thrown before any query runs. With no conditions, no
                // @FILTRO parameter is sent at all.
                SqlParameter objParametroFiltro = new SqlParameter("@FILTRO", SqlDbType.VarChar, 500);
                string strWhere = " WHERE " + strFiltro;
                if (strWhere.Length > objParametroFiltro.Size)
                    throw new ArgumentException("El filtro excede la longitud maxima de " + objParametroFiltro.Size + " caracteres");
                objParametroFiltro.Value = strWhere;
                objComando.Parameters.Add(objParametroFiltro);
            }
            #endregion

            try
            {
                SqlDataAdapter objDaComando = new SqlDataAdapter(objComando);
                DataSet ds = new DataSet();
                // The result table is named ENV_CODIGOSGUIAS. The method returns null instead of
                // the DataSet only when Fill added no table, so callers must handle both null and
                // a table with no rows.
                objDaComando.Fill(ds, "ENV_CODIGOSGUIAS");
                //Si no existen registros - No hay datos
                if (ds.Tables.Count == 0)
                    return null;
                else
                    return ds;
            }
            catch (Exception ex)
            {
                objComandoConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Escapa las comillas simples de un valor para el filtro
        /// </summary>
        private static string EscaparValor(string strValor_p)
        {
            // Doubles each single quote so the value can sit between the quotes the filter puts
            // around it; for example, A'B becomes A''B. A null value gives an empty string, so a
            // null guide produces GUIA = ''.
            if (strValor_p == null)
                return string.Empty;
            return strValor_p.Replace("'", "''");
        }

        #endregion
    }
}
