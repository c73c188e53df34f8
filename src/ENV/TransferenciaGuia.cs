/*
 * Records transfers of guides between offices and reads them back from the sales-point database.
 * Adicionar takes the instance state and inserts a header through one stored procedure. That state
 * is the origin office, the destination country and office, the shipment type, the notes, and the
 * GuiasIncluidas table the caller fills. Adicionar then inserts one detail row per guide through a
 * second procedure and calls Guia.TransmitirPrincipal for each guide, all inside one SQL
 * transaction. The static methods are separate read queries: three call stored procedures, and one
 * builds a filtered SELECT from whichever arguments are non-empty. Each returns a DataSet that the
 * caller reads by table name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Clases.Administracion;
using BRIDEVEL.Utilidades;

namespace BRIDEVEL.Clases.Envios
{
    public class TransferenciaGuia
    {
        private DataTable datGuias_l = new DataTable("GUIASTRANSFERENCIA");
        Oficina objOficina_l;
        string strPaisDestino_l;
        /// <summary>
        /// Filled by Adicionar with the generated consecutive before the header insert runs; it
        /// keeps that value even if a later step rolls the transaction back.
        /// </summary>
        string strCodigoTransferenciaGuia_l;
        BRIDEVEL.Clases.Productos.TipoEnvio objTipoEnvio_l;
        string strObservaciones_l;
        /// <summary>
        /// Stays DateTime.MinValue until Adicionar assigns it; there is no setter, so FechaRegistro
        /// is read-only to callers.
        /// </summary>
        DateTime fecFechaRegistro_l;
        Oficina objOficinaDestino_l;

        public Oficina OficinaRegistro
        {
            get { return objOficina_l; }
            set { objOficina_l = value; }
        }
        public string PaisDestino
        {
            get { return strPaisDestino_l; }
            set { strPaisDestino_l = value; }
        }
        public string Codigo
        {
            get { return strCodigoTransferenciaGuia_l; }
            set { strCodigoTransferenciaGuia_l = value; }
        }
        public BRIDEVEL.Clases.Productos.TipoEnvio TipoEnvioTransferenciaGuia
        {
            get { return objTipoEnvio_l; }
            set { objTipoEnvio_l = value; }
        }
        public string Observaciones
        {
            get { return strObservaciones_l; }
            set { strObservaciones_l = value; }
        }
        public DateTime FechaRegistro
        {
            get { return fecFechaRegistro_l; }
        }
        public Oficina OficinaDestino
        {
            get { return objOficinaDestino_l; }
            set { objOficinaDestino_l = value; }
        }
        /// <summary>
        /// Adicionar casts CODOFIGUI and CONGUI to String and reads PESPAQ by name, so a
        /// replacement table must keep those three column names, and a null in either string column
        /// throws inside the transaction.
        /// </summary>
        public DataTable GuiasIncluidas
        {
            get { return datGuias_l; }
            set { datGuias_l = value; }
        }
        /// <summary>
        /// Defines the detail columns (office code, guide consecutive and package weight) that
        /// callers add rows to before calling Adicionar.
        /// </summary>
        public TransferenciaGuia()
        {
            datGuias_l = new DataTable("GUIASTRANSFERENCIA");
            datGuias_l.Columns.Add("CODOFIGUI", typeof(string));
            datGuias_l.Columns.Add("CONGUI", typeof(string));
            datGuias_l.Columns.Add("PESPAQ", typeof(double));
        }
        /// <summary>
        /// Inserts the transfer and its guides as one unit. OficinaRegistro with its Pais, Ciudad
        /// and Regional, and OficinaDestino must be set, because they are read while building
        /// parameters before the connection opens. If any of them is null, the call throws before
        /// any database work. Any failure after the transaction starts is rolled back and rethrown
        /// to the caller.
        /// </summary>
        public void Adicionar()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_INSERTARTRANSFERENCIAGUIA", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            // The header parameters describe the origin office: its code, its country, its city's
            // department and code, and its regional.
            SqlParameter parCodigoOficina = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parCodigoOficina.Value = objOficina_l.Codigo;
            objComando.Parameters.Add(parCodigoOficina);

            SqlParameter parCodigoPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parCodigoPaisDestino.Value = strPaisDestino_l;
            objComando.Parameters.Add(parCodigoPaisDestino);

            SqlParameter parCodigoPais = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parCodigoPais.Value = objOficina_l.Pais.Codigo;
            objComando.Parameters.Add(parCodigoPais);

            SqlParameter parCodigoDepartamento = new SqlParameter("@CODDEP", SqlDbType.Int);
            parCodigoDepartamento.Value = objOficina_l.Ciudad.Departamento;
            objComando.Parameters.Add(parCodigoDepartamento);

            SqlParameter parCodigoCiudad = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            parCodigoCiudad.Value = objOficina_l.Ciudad.Codigo;
            objComando.Parameters.Add(parCodigoCiudad);

            SqlParameter parCodigoRegional = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            parCodigoRegional.Value = objOficina_l.Regional.Codigo;
            objComando.Parameters.Add(parCodigoRegional);

            SqlParameter parFechaRegistroTransferenciaGuia = new SqlParameter("@FECREGTRA", SqlDbType.DateTime);
            // The registration time comes from General.TraerHora for the origin office's country
            // code; it is kept on the instance so FechaRegistro reports exactly the value that was
            // inserted.
            fecFechaRegistro_l=General.TraerHora(objOficina_l.Pais.Codigo);
            parFechaRegistroTransferenciaGuia.Value = fecFechaRegistro_l;
            objComando.Parameters.Add(parFechaRegistroTransferenciaGuia);

            SqlParameter parObservaciones = new SqlParameter("@OBSTRA", SqlDbType.VarChar, 1000);
            parObservaciones.IsNullable = true;
            // Both null and empty notes are sent as SQL NULL rather than as an empty string.
            if (strObservaciones_l != "" && strObservaciones_l != null)
            {
                parObservaciones.Value = strObservaciones_l;
            }
            else
            {
                parObservaciones.Value = DBNull.Value;
            }
            objComando.Parameters.Add(parObservaciones);

            SqlParameter parCodigoTipoEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            // Without a shipment type, both its code and its name are sent as NULL, so the two
            // parameters are always null together.
            if (objTipoEnvio_l == null)
            {
                parCodigoTipoEnvio.Value = DBNull.Value;
            }
            else
            {
                parCodigoTipoEnvio.Value = objTipoEnvio_l.Codigo;

            }
            objComando.Parameters.Add(parCodigoTipoEnvio);

            SqlParameter parNombreTipoEnvio = new SqlParameter("@NOMTIPENV", SqlDbType.VarChar, 50);
            if (objTipoEnvio_l == null)
            {
                parNombreTipoEnvio.Value = DBNull.Value;
            }
            else
            {
                parNombreTipoEnvio.Value = objTipoEnvio_l.Nombre;

            }
            objComando.Parameters.Add(parNombreTipoEnvio);

            SqlParameter parOficinaDestino = new SqlParameter("@CODOFIDES", SqlDbType.VarChar, 6);
            parOficinaDestino.Value = objOficinaDestino_l.Codigo;
            objComando.Parameters.Add(parOficinaDestino);

            // The connection opens only after all header parameters are built, and the transaction
            // is attached to the command so every later ExecuteNonQuery on it runs inside that
            // transaction.
            objConexion.Open();
            SqlTransaction objTransaccion = objConexion.BeginTransaction();
            objComando.Transaction = objTransaccion;
            try
            {
                SqlParameter parCodigo = new SqlParameter("@CODTRA", SqlDbType.VarChar, 50);

                // The consecutive is requested with the open transaction passed in, so it is taken
                // on the same connection before the header insert; its string form becomes Codigo.
                parCodigo.Value = objOficina_l.GenerarConsecutivoTransferencia(objTransaccion);
                strCodigoTransferenciaGuia_l = parCodigo.Value.ToString();
                objComando.Parameters.Add(parCodigo);
                objComando.ExecuteNonQuery();
                // The same command is reused for the detail procedure. Parameters.Clear detaches
                // the office and code parameters so they can be added again, and every detail row
                // then carries the header's office and transfer code.
                objComando.CommandText = "ENV_INSERTARDETALLETRANSFERENCIA";
                objComando.CommandType = CommandType.StoredProcedure;
                objComando.Parameters.Clear();
                objComando.Parameters.Add(parCodigoOficina);
                objComando.Parameters.Add(parCodigo);

                SqlParameter parCodigoOficinaGuia = new SqlParameter("@CODOFIGUI", SqlDbType.VarChar, 6);
                objComando.Parameters.Add(parCodigoOficinaGuia);

                SqlParameter parConsecutivoGuia = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                objComando.Parameters.Add(parConsecutivoGuia);

                SqlParameter parPesoGuia = new SqlParameter("@PESPAQ", SqlDbType.Float);
                objComando.Parameters.Add(parPesoGuia);

                // One detail insert runs per row, and the three per-guide parameter values are
                // overwritten on each pass. An empty table commits a header with no details. Two
                // rows, for example, give two detail inserts and two TransmitirPrincipal calls
                // under the one transaction.
                foreach (DataRow objFila in this.datGuias_l.Rows)
                {
                    parCodigoOficinaGuia.Value = objFila["CODOFIGUI"];
                    parConsecutivoGuia.Value = objFila["CONGUI"];
                    parPesoGuia.Value = objFila["PESPAQ"];

                    objComando.ExecuteNonQuery();

                    // Each guide is handed to Guia.TransmitirPrincipal with the destination office
                    // code and the same transaction, so a failure here also undoes the header and
                    // the earlier detail rows.
                    Guia.TransmitirPrincipal(objTransaccion, 
                                            (String)objFila["CODOFIGUI"], 
                                            (String)objFila["CONGUI"],
                                            objOficinaDestino_l.Codigo);
                }

                objTransaccion.Commit();
                objConexion.Close();
            }
            catch (Exception objError)
            {
                // Rollback undoes the header, the details and whatever work the consecutive and
                // transmit calls did through this transaction before the error propagates.
                objTransaccion.Rollback();
                objConexion.Close();
                throw objError;
            }
        }
        /// <summary>
        /// Metodo con el que se realiza la búsqueda de las transferencias de guías a aceptar
        /// </summary>
        public static DataSet TraerListado(string strPaisOrigen_p, string strPaisDestino_p, string strOficina_p, int intEstadoTransferenciaGuia_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETLISTADOTransferenciaGuiaS", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            // Origin country, destination country, office and state code are passed as given,
            // without any validation here.
            SqlParameter parCodigoPaisOrigen = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parCodigoPaisOrigen.Value = strPaisOrigen_p;
            objComando.Parameters.Add(parCodigoPaisOrigen);

            SqlParameter parCodigoPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parCodigoPaisDestino.Value = strPaisDestino_p;
            objComando.Parameters.Add(parCodigoPaisDestino);

            SqlParameter parCodigoOficina = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parCodigoOficina.Value = strOficina_p;
            objComando.Parameters.Add(parCodigoOficina);

            SqlParameter parCodigoEstadoTransferenciaGuia = new SqlParameter("@CODESTBOL", SqlDbType.Int);
            parCodigoEstadoTransferenciaGuia.Value = intEstadoTransferenciaGuia_p;
            objComando.Parameters.Add(parCodigoEstadoTransferenciaGuia);

            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objDataSet = new DataSet();

            // Fill opens the closed connection, reads the result into a table named
            // ENV_TransferenciaGuia, and closes the connection again.
            objAdaptador.Fill(objDataSet, "ENV_TransferenciaGuia");
            return objDataSet;
        }
        /// <summary>
        /// Metodo con el que se realiza la búsqueda de las transferencias de guías a aceptar
        /// </summary>
        public static DataSet TraerListado(string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p, int intEstadoTransferenciaGuia_p,
                                            int intClienteConocido_p, int intTipoEnvio_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            // This regional variant filters by regional instead of by office and adds a
            // client-known indicator and a shipment type code.
            SqlCommand objComando = new SqlCommand("ENV_GETLISTADOTransferenciaGuiaSREGIONAL", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodigoPaisOrigen = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parCodigoPaisOrigen.Value = strPaisOrigen_p;
            objComando.Parameters.Add(parCodigoPaisOrigen);

            SqlParameter parCodigoPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parCodigoPaisDestino.Value = strPaisDestino_p;
            objComando.Parameters.Add(parCodigoPaisDestino);

            SqlParameter parCodigoRegional = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            parCodigoRegional.Value = strRegional_p;
            objComando.Parameters.Add(parCodigoRegional);

            SqlParameter parCodigoEstadoTransferenciaGuia = new SqlParameter("@CODESTBOL", SqlDbType.Int);
            parCodigoEstadoTransferenciaGuia.Value = intEstadoTransferenciaGuia_p;
            objComando.Parameters.Add(parCodigoEstadoTransferenciaGuia);

            SqlParameter parClienteConocido = new SqlParameter("@INDCLICON", SqlDbType.Int);
            parClienteConocido.Value = intClienteConocido_p;
            objComando.Parameters.Add(parClienteConocido);

            SqlParameter parTipoEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            parTipoEnvio.Value = intTipoEnvio_p;
            objComando.Parameters.Add(parTipoEnvio);

            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objDataSet = new DataSet();
            objAdaptador.Fill(objDataSet, "ENV_TransferenciaGuia");
            return objDataSet;
        }
        /// <summary>
        /// Traer los datos de la transferencia de guía consultada
        /// </summary>
        /// <param name="strOficina_p">Codigo de la oficina</param>
        /// <param name="strConsecutivo_p">Consecutivo del transferencia de guía</param>
        public static DataSet TraerDatosTransferenciaGuia(string strOficina_p, string strConsecutivo_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETTRANSFERENCIAGUIA", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodigoOficina = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parCodigoOficina.Value = strOficina_p;
            objComando.Parameters.Add(parCodigoOficina);

            SqlParameter parConsecutivoBolsa = new SqlParameter("@CODTRA", SqlDbType.VarChar, 50);
            parConsecutivoBolsa.Value = strConsecutivo_p;
            objComando.Parameters.Add(parConsecutivoBolsa);

            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objDataSet = new DataSet();

            // This first fill reads the transfer header into ENV_TRANSFERENCIA.
            objAdaptador.Fill(objDataSet, "ENV_TRANSFERENCIA");
            // Changing only CommandText keeps both parameters, so the second procedure receives
            // the same office and transfer code and its rows go into ENV_TRANSFERENCIADET. The
            // returned DataSet holds both tables.
            objComando.CommandText = "ENV_GETGUIASTRANSFERENCIA";

            objAdaptador.Fill(objDataSet, "ENV_TRANSFERENCIADET");

            return objDataSet;
        }
        /// <summary>
        /// Traer los datos para el listado de transferencia
        /// </summary>
        /// <param name="strRegional_p">Codigo de la regional</param>
        /// <param name="strOficina_p">Codigo de la oficina</param>
        /// <param name="strConsecutivo_p">Consecutivo de la transferencia</param>
        /// <param name="strPaisDestino_p">Pais de Destino</param>
        /// <param name="strFecha_p">Fecha de registro de la transferencia</param>
        public static DataSet TraerTransferenciasBusqueda(string strRegional_p, string strOficina_p, string strConsecutivo_p,
                                                            string strPaisDestino_p, string strFecha_p)
        {
            // Each non-empty argument adds one condition, joined with AND in a fixed order:
            // office, code, regional, destination country, then date. Values travel as parameters
            // and never as text inside the query. With only a regional of R1 the query becomes
            // SELECT * FROM ENV_TRANSFERENCIA WHERE CODREG = @CODREG. With every argument empty it
            // returns the whole table.
            string strSQL = "";
            string strCondiciones = "";
            List<SqlParameter> lstParametros = new List<SqlParameter>();
            strSQL = @"SELECT * FROM ENV_TRANSFERENCIA";

            // Only the empty string skips a filter. A null argument passes this check, and
            // CrearParametroTexto then sends it as an empty string.
            if (strOficina_p != "")
            {
                strCondiciones = "WHERE CODOFI = @CODOFI";
                lstParametros.Add(CrearParametroTexto("@CODOFI", strOficina_p));
            }
            if (strConsecutivo_p != "")
            {
                // The first active filter opens with WHERE and each later one is appended with
                // AND; the same pattern repeats for each remaining filter.
                if (strCondiciones != "")
                {
                    strCondiciones = strCondiciones + " AND CODTRA = @CODTRA";
                }
                else
                {
                    strCondiciones = strCondiciones + "WHERE CODTRA = @CODTRA";
                }
                lstParametros.Add(CrearParametroTexto("@CODTRA", strConsecutivo_p));
            }
            if (strRegional_p != "")
            {
                if (strCondiciones != "")
                {
                    strCondiciones = strCondiciones + " AND CODREG = @CODREG";
                }
                else
                {
                    strCondiciones = "WHERE CODREG = @CODREG";
                }
                lstParametros.Add(CrearParametroTexto("@CODREG", strRegional_p));
            }
            if (strPaisDestino_p != "")
            {
                if (strCondiciones != "")
                {
                    strCondiciones = strCondiciones + " AND CODPAIDES = @CODPAIDES";
                }
                else
                {
                    strCondiciones = "WHERE CODPAIDES = @CODPAIDES";
                }
                lstParametros.Add(CrearParametroTexto("@CODPAIDES", strPaisDestino_p));
            }

            // The date filter covers one whole day, from @FECREGTRA inclusive to one day later
            // exclusive, so rows registered at any time that day match. The value is sent as
            // VarChar text and converted by SQL Server.
            if (strFecha_p != "")
            {
                if (strCondiciones != "")
                {
                    strCondiciones = strCondiciones + " AND FECREGTRA >= @FECREGTRA";
                    strCondiciones = strCondiciones + " AND FECREGTRA < DATEADD(day, 1, @FECREGTRA)";
                }
                else
                {
                    strCondiciones = " WHERE FECREGTRA >= @FECREGTRA";
                    strCondiciones = strCondiciones + " AND FECREGTRA < DATEADD(day, 1, @FECREGTRA)";
                }
                lstParametros.Add(CrearParametroTexto("@FECREGTRA", strFecha_p));

            }
            // The condition text is appended only when at least one filter was added.
            if (strCondiciones != "")
            {
                strSQL = strSQL + " " + strCondiciones;
            }
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand(strSQL, objConexion);
            objComando.CommandType = CommandType.Text;
            // Each parameter was added in the same branch as its placeholder, so the list and the
            // query text always match one to one.
            objComando.Parameters.AddRange(lstParametros.ToArray());
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objDataSet = new DataSet();

            objAdaptador.Fill(objDataSet, "ENV_TRANSFERENCIA");

            return objDataSet;
        }
        /// <summary>
        /// Builds a VarChar parameter without a fixed size, so its size follows the value; null
        /// becomes an empty string instead of SQL NULL.
        /// </summary>
        private static SqlParameter CrearParametroTexto(string strNombre_p, string strValor_p)
        {
            SqlParameter parParametro = new SqlParameter(strNombre_p, SqlDbType.VarChar);
            parParametro.Value = strValor_p ?? "";
            return parParametro;
        }
    }
}
