/*
 * Works with security codes stored in the database through stored procedures on the connection
 * returned by BDAcceso.GetConnectionPVentas. An instance holds one code, which Adicionar inserts
 * inside a transaction. The static methods delete a code by number or return DataSets listing
 * codes. The filtered listing turns its arguments into a single WHERE clause. It sends that clause
 * as one parameter and uses EscaparTexto to double the single quotes in every text value placed in
 * it. No state is shared between calls: each method opens and closes its own connection.
 */
using BRIDEVEL.Componentes.BD;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace BRIDEVEL.Clases.CodigoSeguridad
{
    /// <summary>
    /// Código de seguridad
    /// </summary>
    public class CodigoSeguridad
    {
        /// <summary>
        /// Adicionar sends only the code, creation date, user and client as parameters, and only
        /// these four have public properties.
        /// </summary>
        decimal decCodigo_l;
        DateTime dtFechaCreacion_l;
        int intCodigoUsuario_l;
        int intCodigoCliente_l;
        string strOficina_l;
        string strGuia_l;
        DateTime bolCuentaCorporativa_l;
        bool bolCredito_l;
        bool bolActiva_l;

        /// <summary>
        /// Código
        /// </summary>
        public decimal Codigo
        {
            get { return decCodigo_l; }
            set { decCodigo_l = value; }
        }

        /// <summary>
        /// Fecha creación
        /// </summary>
        public DateTime FechaCreacion
        {
            get { return dtFechaCreacion_l; }
            set { dtFechaCreacion_l = value; }
        }


        /// <summary>
        /// Usuario
        /// </summary>
        public int Usuario
        {
            get { return intCodigoUsuario_l; }
            set { intCodigoUsuario_l = value; }
        }

        /// <summary>
        /// Cliente
        /// </summary>
        public int Cliente
        {
            get { return intCodigoCliente_l; }
            set { intCodigoCliente_l = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CodigoSeguridad()
        {           
        }

        /// <summary>
        /// Adiciona un código de seguridad
        /// </summary>
        public void Adicionar()
        {
            // The values come from the instance fields, so set Codigo, FechaCreacion, Usuario and
            // Cliente before calling this method.
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            System.Data.SqlClient.SqlCommand objComando =
                new System.Data.SqlClient.SqlCommand("ENV_INSERTARGUIACODIGO", objConexion);

            objComando.CommandType = CommandType.StoredProcedure;
            
            SqlParameter paramCodigo = new SqlParameter("@CODSEG", SqlDbType.Decimal);
            paramCodigo.Value = decCodigo_l;
            objComando.Parameters.Add(paramCodigo);

            SqlParameter paramFechaCreacion = new SqlParameter("@FECCREACION", SqlDbType.DateTime);
            paramFechaCreacion.Value = dtFechaCreacion_l;
            objComando.Parameters.Add(paramFechaCreacion);

            SqlParameter paramCodigoUsuario = new SqlParameter("@CODUSU", SqlDbType.Int);
            paramCodigoUsuario.Value = intCodigoUsuario_l;
            objComando.Parameters.Add(paramCodigoUsuario);

            SqlParameter paramCodigoCliente = new SqlParameter("@CODCLI", SqlDbType.Int);
            paramCodigoCliente.Value = intCodigoCliente_l;
            objComando.Parameters.Add(paramCodigoCliente);

            // The procedure fills @EXISTE to say whether the code was already there; any nonzero
            // value reads as true when converted below.
            SqlParameter paramExiste = new SqlParameter("@EXISTE", SqlDbType.Int);
            paramExiste.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(paramExiste);


            // The connection is opened before BeginTransaction because a transaction can only
            // start on an open connection, and the command has to be enlisted in it before it
            // runs.
            objConexion.Open();
            SqlTransaction objTransaction = objConexion.BeginTransaction();
            objComando.Transaction = objTransaction;
            try
            {
                objComando.ExecuteNonQuery();

                // The duplicate case throws inside the try, so the catch rolls back whatever the
                // procedure did and closes the connection. For code 12345 and client 7 the message
                // reads "Codigo de seguridad 12345 ya existe, para el cliente7".
                if(Convert.ToBoolean(paramExiste.Value) )
                {
                    throw new Exception("Codigo de seguridad " + decCodigo_l.ToString() + " ya existe, para el cliente" + intCodigoCliente_l);
                }
                objTransaction.Commit();
                objConexion.Close();
            }
            catch (Exception ex)
            {
                // Every failure, whether from the database or from the duplicate check, ends here:
                // rollback, close, then the exception goes to the caller.
                objTransaction.Rollback();
                objConexion.Close();
                throw ex;
            }            
        }

        /// <summary>
        /// Elimina un código de seguridad
        /// </summary>
        /// <param name="intCodigo_p"></param>
        public static void Eliminar(int intCodigo_p)
        {
            // Deletes the row whose @CODSEG matches the argument; there is no transaction, and the
            // catch only closes the connection before rethrowing.
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            System.Data.SqlClient.SqlCommand objComando =
                new System.Data.SqlClient.SqlCommand("ENV_ELIMINARGUIACODIGO", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            try
            {
                SqlParameter paramCodigo = new SqlParameter("@CODSEG", SqlDbType.Int);
                paramCodigo.Value = intCodigo_p;
                objComando.Parameters.Add(paramCodigo);
                objConexion.Open();
                objComando.ExecuteNonQuery();
                objConexion.Close();
            }
            catch (Exception ex)
            {
                objConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Listado de codigos de seguridad
        /// </summary>
        /// <returns></returns>
        public static DataSet TraerListadoCodigoSeguridad()
        {
            // SqlDataAdapter.Fill opens a closed connection itself and closes it again afterwards,
            // so no explicit Open or Close is needed; the result table is named
            // "ENV_CODIGOSEGUIRDAD".
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlDataAdapter dtsDatos = new SqlDataAdapter("ENV_GETLISTADOCODIGSEGURIDAD", objConexion);
            DataSet dtsTMP = new DataSet();
            dtsDatos.Fill(dtsTMP, "ENV_CODIGOSEGUIRDAD");
            return dtsTMP;
        }

        /// <summary>
        /// Listado de codigos de seguridad por filtro
        /// </summary>
        /// <param name="intCodigoCliente_p"></param>
        /// <param name="intEstado_p"></param>
        /// <param name="strGuia_p"></param>
        /// <param name="strFechaInicial_p"></param>
        /// <param name="strFechaFinal_p"></param>
        /// <param name="strCodigos_p"></param>
        /// <returns></returns>
        public static DataSet TraerListadoCodigoSeguridad(int intCodigoCliente_p, int intEstado_p,
                                                            string strGuia_p,
                                                            string strFechaInicial_p, string strFechaFinal_p,
                                                            string strCodigos_p)
        {

            // Each condition below is added only when its argument is set, and joined to earlier
            // ones with " AND ".
            string strFiltro = string.Empty;

            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETLISTADOCODIGSEGURIDADFILTRO", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            // A client code of 0 or less means "any client".
            if (intCodigoCliente_p > 0)
            {
                strFiltro += "CODCLI = " + intCodigoCliente_p;
            }
            // Any state other than 2 is compared as a number against INDUTILIZADO.
            if (intEstado_p != 2) //2 Todos
            {
                if (strFiltro != string.Empty)
                {
                    strFiltro += " AND ";
                }
                strFiltro += "INDUTILIZADO = " + intEstado_p;
            }
            if (strGuia_p != string.Empty)
            {
                if (strFiltro != string.Empty)
                {
                    strFiltro += " AND ";
                }
                // Text values are placed inside quoted literals, so they pass through EscaparTexto
                // first.
                strFiltro += "GUIA = '" + EscaparTexto(strGuia_p) + "'";
            }
            // The range is applied only when both bounds are given. The date strings are inserted
            // as typed, so their format must be one the database can parse.
            if (strFechaInicial_p != string.Empty && strFechaFinal_p != string.Empty)
            {
                if (strFiltro != string.Empty)
                {
                    strFiltro += " AND ";
                }
                strFiltro += "FECCREACION BETWEEN '" + EscaparTexto(strFechaInicial_p) + "' AND '" + EscaparTexto(strFechaFinal_p) + "'";
            }
            if (strCodigos_p != string.Empty)
            {
                string[] strCodigoSeg;
                // Removing "\r" first lets Windows and Unix line endings both split on "\n". For
                // example, "A1\r\nB2" becomes 'A1','B2'. A trailing newline adds an empty ''
                // entry.
                strCodigoSeg = strCodigos_p.Replace("\r", string.Empty).Split('\n');
                if (strCodigoSeg.Length > 0)
                {
                    strCodigos_p = string.Empty;
                    foreach (string s in strCodigoSeg)
                    {
                        if (strCodigos_p != string.Empty)
                        {
                            strCodigos_p += ",";
                        }
                        strCodigos_p += "'" + EscaparTexto(s) + "'";
                    }
                }
                if (strFiltro != string.Empty)
                {
                    strFiltro += " AND ";
                }
                strFiltro += "CODSEG IN (" + strCodigos_p + ")";
            }

            // With no conditions, @FILTRO is not added at all and the procedure runs without it.
            if (strFiltro != string.Empty)
            {
                SqlParameter paramFiltro = new SqlParameter("@FILTRO", SqlDbType.VarChar, 500);
                string strWhere = " WHERE " + strFiltro;
                // The limit counts the " WHERE " prefix. For client 15 and state 0 the text is "
                // WHERE CODCLI = 15 AND INDUTILIZADO = 0", 39 characters. A long list of codes can
                // pass 500 and raises ArgumentException before any database call.
                if (strWhere.Length > paramFiltro.Size)
                {
                    throw new ArgumentException("El filtro de búsqueda excede la longitud máxima de " + paramFiltro.Size + " caracteres");
                }
                paramFiltro.Value = strWhere;
                objComando.Parameters.Add(paramFiltro);
            }

            try
            {

                // Fill opens and closes the connection; the catch closes it again only on failure
                // before rethrowing.
                SqlDataAdapter adpDatos = new SqlDataAdapter(objComando);
                DataSet dtsDatos = new DataSet();
                adpDatos.Fill(dtsDatos, "ENV_CODIGOSGUIAS");

                // Callers get null, not an empty DataSet, when the procedure returns no result
                // set.
                if (dtsDatos.Tables.Count == 0)
                {
                    return null;
                }
                else
                {
                    return dtsDatos;
                }
            }
            catch (Exception e)
            {
                objConexion.Close();
                throw e;
            }
        }

        /// <summary>
        /// Escapa las comillas simples de un valor de texto del filtro
        /// </summary>
        /// <param name="strValor_p"></param>
        /// <returns></returns>
        private static string EscaparTexto(string strValor_p)
        {
            // A null value becomes an empty string. Otherwise each single quote is doubled, for
            // example a'b becomes a''b, so the value stays one literal inside the quotes the
            // caller adds.
            if (strValor_p == null)
            {
                return string.Empty;
            }
            return strValor_p.Replace("'", "''");
        }
    }
}
