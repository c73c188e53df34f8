/*
 * Reads, inserts, updates, deletes and lists records keyed by a string code, each through a stored
 * procedure on the connection from BDAcceso.GetConnectionPVentas. The string constructor fills
 * every field from output parameters of one procedure call. Adicionar and Actualizar send the
 * current field values back inside a local transaction that is rolled back and rethrown on
 * failure. Actualizar sends fewer values than Adicionar: shipment type, country, regional and
 * destination country are only written on insert. Eliminar and the listing methods are static and
 * work from codes passed in, not from instance state.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Clases.Administracion;

namespace BRIDEVEL.Clases.Envios
{
    public class ConsecutivoGuiaMaestra
    {
        private string strConsecutivo_l = "";
        private string strVuelo_l = "";
        /// <summary>
        /// Defaults to today's date at midnight, so an insert without an explicit Fecha stores the
        /// creation day.
        /// </summary>
        private DateTime fecFechaVuelo_l = DateTime.Today;
        private int intTipoEnvio_l;
        private string strPaisDestino_l = "";
        /// <summary>
        /// Stays null after the parameterless constructor; Adicionar and Actualizar read its Nombre
        /// and Codigo, so it must be assigned before either call.
        /// </summary>
        private TransporteAereo objAerolinea_l;
        private int intEstado_l;
        /// <summary>
        /// Unlike the other strings this starts as null, and the loading constructor never fills
        /// it, so it is only set by callers before writing.
        /// </summary>
        private string strNombreEstado_l;
        /// <summary>
        /// Null until assigned or loaded; Adicionar reads its Pais.Codigo and Codigo, so both
        /// levels must be non-null for an insert.
        /// </summary>
        private Regional objRegional;

        public int TipoEnvio
        {
            get { return intTipoEnvio_l; }
            set { intTipoEnvio_l = value; }
        }

        public string Consecutivo
        {
            get { return strConsecutivo_l; }
            set { strConsecutivo_l = value; }
        }              

        public TransporteAereo Aerolinea
        {
            get { return objAerolinea_l; }
            set { objAerolinea_l = value; }
        }
        
        public string Vuelo
        {
            get { return strVuelo_l; }
            set { strVuelo_l = value; }
        }
        
        public System.DateTime Fecha
        {
            get { return fecFechaVuelo_l; }
            set { fecFechaVuelo_l = value; }
        }

        public int Estado
        {
            get { return intEstado_l; }
            set { intEstado_l = value; }
        }

        public string NombreEstado
        {
            get { return strNombreEstado_l; }
            set { strNombreEstado_l = value; }
        }

        public Regional Regional
        {
            get { return objRegional; }
            set { objRegional = value; }
        }

        public string PaisDestino
        {
            get { return strPaisDestino_l; }
            set { strPaisDestino_l = value; }
        }

        /// <summary>
        /// Leaves Aerolinea and Regional null, so a caller must set them before Adicionar or
        /// Actualizar.
        /// </summary>
        public ConsecutivoGuiaMaestra()
        {
        }

        public ConsecutivoGuiaMaestra(string strCodigo_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection sqlCnSqlServer = objBD.GetConnectionPVentas();
            SqlCommand sqlCmdVentasObtener = new SqlCommand("ENV_GETDATOSCONSECUTIVOGM", sqlCnSqlServer);
            sqlCmdVentasObtener.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParCodigo = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
            sqlParCodigo.Value = strCodigo_p;
            sqlCmdVentasObtener.Parameters.Add(sqlParCodigo);

            SqlParameter sqlParAerolinea = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            sqlParAerolinea.Direction = ParameterDirection.Output;
            sqlCmdVentasObtener.Parameters.Add(sqlParAerolinea);

            SqlParameter sqlParVuelo = new SqlParameter("@NUMVUE", SqlDbType.VarChar, 50);
            sqlParVuelo.Direction = ParameterDirection.Output;
            sqlCmdVentasObtener.Parameters.Add(sqlParVuelo);

            SqlParameter sqlParFecha = new SqlParameter("@FECVUE", SqlDbType.DateTime);
            sqlParFecha.Direction = ParameterDirection.Output;
            sqlCmdVentasObtener.Parameters.Add(sqlParFecha);

            SqlParameter sqlParEstado = new SqlParameter("@ESTCON", SqlDbType.Int);
            sqlParEstado.Direction = ParameterDirection.Output;
            sqlCmdVentasObtener.Parameters.Add(sqlParEstado);

            SqlParameter sqlParTipoEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlParTipoEnvio.Direction = ParameterDirection.Output;
            sqlCmdVentasObtener.Parameters.Add(sqlParTipoEnvio);

            SqlParameter sqlParCodPais = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            sqlParCodPais.Direction = ParameterDirection.Output;
            sqlCmdVentasObtener.Parameters.Add(sqlParCodPais);

            SqlParameter sqlParCodRegional = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            sqlParCodRegional.Direction = ParameterDirection.Output;
            sqlCmdVentasObtener.Parameters.Add(sqlParCodRegional);

            SqlParameter sqlParCodPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlParCodPaisDestino.Direction = ParameterDirection.Output;
            sqlCmdVentasObtener.Parameters.Add(sqlParCodPaisDestino);

            // Output parameter values stay readable on the SqlParameter objects after the
            // connection is closed.
            sqlCnSqlServer.Open();
            sqlCmdVentasObtener.ExecuteNonQuery();
            sqlCnSqlServer.Close();

            // The code is kept as passed in, not read back from the database.
            strConsecutivo_l = strCodigo_p;            

            // A null airline code yields an empty TransporteAereo instead of a loaded one, so
            // Aerolinea is never null after this constructor.
            if (sqlParAerolinea.Value != DBNull.Value)
            {
                objAerolinea_l = new TransporteAereo(Convert.ToInt32(sqlParAerolinea.Value.ToString()));
            }
            else
            {
                objAerolinea_l = new TransporteAereo();
            }

            // DBNull.Value.ToString() returns an empty string, so a null flight number becomes "".
            strVuelo_l = sqlParVuelo.Value.ToString();
            // The date and integers go through ToString and back; a null output gives "", on which
            // Convert.ToDateTime throws FormatException, and Convert.ToInt32 does the same on the
            // next two lines.
            fecFechaVuelo_l = Convert.ToDateTime(sqlParFecha.Value.ToString());
            intEstado_l = Convert.ToInt32(sqlParEstado.Value.ToString());            
            intTipoEnvio_l = Convert.ToInt32(sqlParTipoEnvio.Value.ToString());
            // Regional is rebuilt from the separate country and regional code outputs.
            objRegional = new Regional(sqlParCodPais.Value.ToString(), sqlParCodRegional.Value.ToString());
            strPaisDestino_l = sqlParCodPaisDestino.Value.ToString();
        }

        /// <summary>
        /// Writes the airline, flight, date, state and state name back for the record named by
        /// Consecutivo; shipment type, Regional and PaisDestino are not sent, so changing them here
        /// has no effect on the stored row.
        /// </summary>
        public void Actualizar()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection sqlCnSqlServer = objBD.GetConnectionPVentas();

            SqlCommand sqlCmdVentasActualizar = new SqlCommand("ENV_ACTUALIZARCONSECUTIVOGM", sqlCnSqlServer);
            sqlCmdVentasActualizar.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParCodigo = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
            sqlParCodigo.Value = strConsecutivo_l;
            sqlCmdVentasActualizar.Parameters.Add(sqlParCodigo);

            SqlParameter sqlParNomAerolinea = new SqlParameter("@NOMCAR", SqlDbType.VarChar, 50);
            // Both the airline name and its code are sent, so the airline object needs both
            // members set, not just the code.
            sqlParNomAerolinea.Value = objAerolinea_l.Nombre;
            sqlCmdVentasActualizar.Parameters.Add(sqlParNomAerolinea);

            SqlParameter sqlParCodAerolinea = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            sqlParCodAerolinea.Value = objAerolinea_l.Codigo;
            sqlCmdVentasActualizar.Parameters.Add(sqlParCodAerolinea);

            SqlParameter sqlParVuelo = new SqlParameter("@NUMVUE", SqlDbType.VarChar, 50);
            sqlParVuelo.Value = strVuelo_l;
            sqlCmdVentasActualizar.Parameters.Add(sqlParVuelo);

            SqlParameter sqlParFecha = new SqlParameter("@FECVUE", SqlDbType.DateTime);
            sqlParFecha.Value = fecFechaVuelo_l;
            sqlCmdVentasActualizar.Parameters.Add(sqlParFecha);

            SqlParameter sqlParEstado = new SqlParameter("@ESTCON", SqlDbType.Int);
            sqlParEstado.Value = intEstado_l;
            sqlCmdVentasActualizar.Parameters.Add(sqlParEstado);

            SqlParameter sqlParNombreEstado = new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);
            // NombreEstado starts null, and a null SqlParameter.Value is not the same as
            // DBNull.Value, so callers should set it before writing.
            sqlParNombreEstado.Value = strNombreEstado_l;
            sqlCmdVentasActualizar.Parameters.Add(sqlParNombreEstado);
            
            sqlCnSqlServer.Open();
            // The command must be given the transaction explicitly; executing it on a connection
            // with a pending local transaction but no Transaction set throws
            // InvalidOperationException.
            SqlTransaction sqlTran = sqlCnSqlServer.BeginTransaction();
            sqlCmdVentasActualizar.Transaction = sqlTran;
            try
            {
                sqlCmdVentasActualizar.ExecuteNonQuery();
                sqlTran.Commit();
                sqlCnSqlServer.Close();
            }
            catch (Exception exc)
            {
                // Rollback comes before Close so the pending work is undone on the open connection
                // before the exception reaches the caller.
                sqlTran.Rollback();
                sqlCnSqlServer.Close();
                throw exc;
            } 
        }

        /// <summary>
        /// Inserts a new record from every field, including shipment type, origin country and
        /// regional, and destination country, inside one transaction.
        /// </summary>
        public void Adicionar()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection sqlCnSqlServer = objBD.GetConnectionPVentas();
            SqlCommand sqlCmdVentasInsertar = new SqlCommand("ENV_INSERTARCONSECUTIVOGM", sqlCnSqlServer);
            sqlCmdVentasInsertar.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParCodigo = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
            sqlParCodigo.Value = strConsecutivo_l;
            sqlCmdVentasInsertar.Parameters.Add(sqlParCodigo);

            SqlParameter sqlParNomAerolinea = new SqlParameter("@NOMCAR", SqlDbType.VarChar, 50);
            sqlParNomAerolinea.Value = objAerolinea_l.Nombre;
            sqlCmdVentasInsertar.Parameters.Add(sqlParNomAerolinea);

            SqlParameter sqlParCodAerolinea = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            sqlParCodAerolinea.Value = objAerolinea_l.Codigo;
            sqlCmdVentasInsertar.Parameters.Add(sqlParCodAerolinea);

            SqlParameter sqlParVuelo = new SqlParameter("@NUMVUE", SqlDbType.VarChar, 50);
            sqlParVuelo.Value = strVuelo_l;
            sqlCmdVentasInsertar.Parameters.Add(sqlParVuelo);

            SqlParameter sqlParFecha = new SqlParameter("@FECVUE", SqlDbType.DateTime);
            sqlParFecha.Value = fecFechaVuelo_l;
            sqlCmdVentasInsertar.Parameters.Add(sqlParFecha);

            SqlParameter sqlParEstado = new SqlParameter("@ESTCON", SqlDbType.Int);
            sqlParEstado.Value = intEstado_l;
            sqlCmdVentasInsertar.Parameters.Add(sqlParEstado);

            SqlParameter sqlParTipoEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlParTipoEnvio.Value = intTipoEnvio_l;
            sqlCmdVentasInsertar.Parameters.Add(sqlParTipoEnvio);

            SqlParameter sqlParCodPais = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            // Origin country is taken from the Regional object, not stored separately, so
            // Regional.Pais must be loaded.
            sqlParCodPais.Value = objRegional.Pais.Codigo;
            sqlCmdVentasInsertar.Parameters.Add(sqlParCodPais);

            SqlParameter sqlParCodRegional = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            sqlParCodRegional.Value = objRegional.Codigo;
            sqlCmdVentasInsertar.Parameters.Add(sqlParCodRegional);

            SqlParameter sqlParNombreEstado = new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);
            sqlParNombreEstado.Value = strNombreEstado_l;
            sqlCmdVentasInsertar.Parameters.Add(sqlParNombreEstado);

            SqlParameter sqlParCodPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            // Destination country is a plain string sent in a three-character parameter, matching
            // the @CODPAIDES size used when loading.
            sqlParCodPaisDestino.Value = strPaisDestino_l;
            sqlCmdVentasInsertar.Parameters.Add(sqlParCodPaisDestino);

            sqlCnSqlServer.Open();
            SqlTransaction sqlTran = sqlCnSqlServer.BeginTransaction();
            sqlCmdVentasInsertar.Transaction = sqlTran;
            try
            {
                sqlCmdVentasInsertar.ExecuteNonQuery();
                sqlTran.Commit();
                sqlCnSqlServer.Close();
            }
            catch (Exception exc)
            {
                sqlTran.Rollback();
                sqlCnSqlServer.Close();
                throw exc;
            } 
        }

        /// <summary>
        /// Static delete by code with no transaction; the connection is closed on both the success
        /// and failure paths and the exception is rethrown.
        /// </summary>
        public static void Eliminar(string strConsecutivo_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection sqlCnSqlServer = objBD.GetConnectionPVentas();

            SqlCommand sqlCmdVentasEliminar = new SqlCommand("ENV_ELIMINARCONSECUTIVOGM", sqlCnSqlServer);
            sqlCmdVentasEliminar.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParCodigo = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
            sqlParCodigo.Value = strConsecutivo_p;
            sqlCmdVentasEliminar.Parameters.Add(sqlParCodigo);

            sqlCnSqlServer.Open();
            try
            {
                sqlCmdVentasEliminar.ExecuteNonQuery();
                sqlCnSqlServer.Close();
            }
            catch (Exception exc)
            {
                sqlCnSqlServer.Close();
                throw exc;
            } 
        }

        /// <summary>
        /// The adapter is built with only the procedure name as command text; SQL Server runs a
        /// batch that starts with a procedure name as a call, which works because no parameters are
        /// sent. Fill opens and closes the connection itself.
        /// </summary>
        public static DataSet TraerListado()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection sqlCnSqlServer = objBD.GetConnectionPVentas();
            SqlDataAdapter sqlDaVentasObtener = new SqlDataAdapter("ENV_GETLISTADOCONSECUTIVOSGM", sqlCnSqlServer);

            DataSet dsResultado = new DataSet();
            // The table is named ENV_CONSECUTIVOSGM, so callers can look it up by that name as
            // well as by index 0.
            sqlDaVentasObtener.Fill(dsResultado, "ENV_CONSECUTIVOSGM");

            return dsResultado;
        }

        /// <summary>
        /// Fetches the full listing and filters it in memory through DataView.RowFilter rather than
        /// in the procedure, so every row is still transferred.
        /// </summary>
        public static DataView TraerListado(int intTipoEnvio_p, string strPais_p, string strRegional_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection sqlCnSqlServer = objBD.GetConnectionPVentas();
            SqlDataAdapter sqlDaVentasObtener = new SqlDataAdapter("ENV_GETLISTADOCONSECUTIVOSGM", sqlCnSqlServer);

            DataSet dsResultado = new DataSet();
            sqlDaVentasObtener.Fill(dsResultado, "ENV_CONSECUTIVOSGM");
            DataView dvResultado = dsResultado.Tables[0].DefaultView;

            // For type 2, country "CO" and regional "BOG" the filter becomes CODTIPENV = '2' AND
            // CODPAI = 'CO' AND CODREG = 'BOG'; all three conditions must match.
            string strFiltro = "CODTIPENV = '" + intTipoEnvio_p.ToString() + "'";
            strFiltro = strFiltro + " AND CODPAI = '" + strPais_p + "'";
            strFiltro = strFiltro + " AND CODREG = '" + strRegional_p + "'";

            // The filter applies to the table's DefaultView, which is what is returned, so the
            // rows removed by it are still present in the underlying table.
            dvResultado.RowFilter = strFiltro;            

            return dvResultado;
        }

        public static DataView TraerCombo(int intTipoEmbolsado_p, string strPais_p, string strRegional_p, string strPaisDestino_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection sqlCnSqlServer = objBD.GetConnectionPVentas();
            SqlCommand sqlCmdVentasObtener = new SqlCommand("ENV_GETCOMBOCONSECUTIVOSGM", sqlCnSqlServer);
            sqlCmdVentasObtener.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParModalidad = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
            sqlParModalidad.Value = intTipoEmbolsado_p;
            sqlCmdVentasObtener.Parameters.Add(sqlParModalidad);

            SqlParameter sqlParPais = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            sqlParPais.Value = strPais_p;
            sqlCmdVentasObtener.Parameters.Add(sqlParPais);

            SqlParameter sqlParRegional = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            sqlParRegional.Value = strRegional_p;
            sqlCmdVentasObtener.Parameters.Add(sqlParRegional);

            SqlParameter sqlParPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlParPaisDestino.Value = strPaisDestino_p;
            sqlCmdVentasObtener.Parameters.Add(sqlParPaisDestino);                       

            // Wrapping the prepared command lets Fill run it with its parameters and manage
            // opening and closing the connection.
            SqlDataAdapter sqlDaVentasObtener = new SqlDataAdapter(sqlCmdVentasObtener);

            DataSet dsResultado = new DataSet();
            sqlDaVentasObtener.Fill(dsResultado, "ENV_CONSECUTIVOSGM");

            // Returns the unfiltered default view of the first filled table.
            return dsResultado.Tables[0].DefaultView;
        }
    }
}
