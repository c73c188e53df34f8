/*
 * Maps one master guide consecutive record to stored procedures on the connection returned by
 * BDAcceso.GetConnectionPVentas. The constructor that takes a code loads a record through output
 * parameters and copies them into the fields behind the properties. Callers change those
 * properties and then call Adicionar to insert or Actualizar to update, and both copy the same
 * fields back into procedure parameters inside a local transaction. Eliminar, the two TraerListado
 * overloads and TraerCombo are static and need no instance: they delete by code or return rows as
 * a DataSet or DataView. Every method creates its own connection, so no connection or transaction
 * is shared between calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using BRIDEVEL.Componentes;
using BRIDEVEL.Componentes.BD;

using BraneTro.Clases.Administracion;

namespace BraneTro.Clases.Envios
{
    /// <summary>
    /// An instance is either empty, from the parameterless constructor with fields at their
    /// declared defaults, or filled from the database. In the empty case Aerolinea, Regional and
    /// NombreEstado are null until a caller assigns them.
    /// </summary>
    public class ConsecutivoGuiaMaestra
    {
        #region Constructor

        /// <summary>
        /// Constructor base de la clase.
        /// </summary>
        public ConsecutivoGuiaMaestra()
        { }

        /// <summary>
        /// Constructor con un parámetro específico.
        /// </summary>
        /// <param name="strCodigo_p">Código del consecutivo guia maestra</param>
        public ConsecutivoGuiaMaestra(string strCodigo_p)
        {
            // The code is the only input. The other eight parameters are outputs that
            // ENV_GETDATOSCONSECUTIVOGM fills for the record with that code.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand sqlCommand = new SqlCommand("ENV_GETDATOSCONSECUTIVOGM", sqlConnection);
            sqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlPAR_CODIGO = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
            sqlPAR_CODIGO.Value = strCodigo_p;
            sqlCommand.Parameters.Add(sqlPAR_CODIGO);

            // Output airline code. Below, it is turned into a TransporteAereo only when it is not
            // DBNull.
            SqlParameter sqlPAR_AEROLINEA = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            sqlPAR_AEROLINEA.Direction = ParameterDirection.Output;
            sqlCommand.Parameters.Add(sqlPAR_AEROLINEA);

            SqlParameter sqlPAR_VUELO = new SqlParameter("@NUMVUE", SqlDbType.VarChar, 50);
            sqlPAR_VUELO.Direction = ParameterDirection.Output;
            sqlCommand.Parameters.Add(sqlPAR_VUELO);

            SqlParameter sqlPAR_FECHA = new SqlParameter("@FECVUE", SqlDbType.DateTime);
            sqlPAR_FECHA.Direction = ParameterDirection.Output;
            sqlCommand.Parameters.Add(sqlPAR_FECHA);

            SqlParameter sqlPAR_ESTADO = new SqlParameter("@ESTCON", SqlDbType.Int);
            sqlPAR_ESTADO.Direction = ParameterDirection.Output;
            sqlCommand.Parameters.Add(sqlPAR_ESTADO);

            SqlParameter sqlPAR_TIPO = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlPAR_TIPO.Direction = ParameterDirection.Output;
            sqlCommand.Parameters.Add(sqlPAR_TIPO);

            SqlParameter sqlPAR_PAIS = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            sqlPAR_PAIS.Direction = ParameterDirection.Output;
            sqlCommand.Parameters.Add(sqlPAR_PAIS);

            SqlParameter sqlPAR_REGIONAL = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            sqlPAR_REGIONAL.Direction = ParameterDirection.Output;
            sqlCommand.Parameters.Add(sqlPAR_REGIONAL);

            SqlParameter sqlPAR_PAISDESTINO = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlPAR_PAISDESTINO.Direction = ParameterDirection.Output;
            sqlCommand.Parameters.Add(sqlPAR_PAISDESTINO);

            // The connection is closed straight after the call. The output values stay on the
            // SqlParameter objects, so the assignments below can read them after Close.
            sqlConnection.Open();
            sqlCommand.ExecuteNonQuery();
            sqlConnection.Close();

            // The stored code comes from the argument, not from an output parameter, so
            // Consecutivo keeps the requested code.
            strConsecutivo_l = strCodigo_p;

            // A DBNull airline code falls back to the parameterless TransporteAereo, so Aerolinea
            // is never null after this constructor.
            if (sqlPAR_AEROLINEA.Value != System.DBNull.Value)
                objAerolinea_l = new TransporteAereo(Convert.ToInt32(sqlPAR_AEROLINEA.Value.ToString()));
            else
                objAerolinea_l = new TransporteAereo();

            // DBNull.Value.ToString() gives an empty string, so a null flight number becomes ""
            // rather than null. The same holds for the destination country below.
            strVuelo_l = sqlPAR_VUELO.Value.ToString();
            // A DBNull date, status or type becomes "" through ToString, and Convert.ToDateTime or
            // Convert.ToInt32 then throws FormatException. The procedure must therefore return all
            // three for the constructor to finish. The date makes a round trip through the current
            // culture's general format, which keeps it only to whole seconds.
            fecFechaVuelo_l = Convert.ToDateTime(sqlPAR_FECHA.Value.ToString());
            intEstado_l = Convert.ToInt32(sqlPAR_ESTADO.Value.ToString());
            intTipoEnvio_l = Convert.ToInt32(sqlPAR_TIPO.Value.ToString());
            // Country and regional codes are both passed to Regional, and Adicionar later reads
            // them back as Regional.Pais.Codigo and Regional.Codigo.
            objRegional = new Regional(sqlPAR_PAIS.Value.ToString(), sqlPAR_REGIONAL.Value.ToString());
            // NombreEstado is not among the outputs, so it stays null here until a caller sets it.
            strPaisDestino_l = sqlPAR_PAISDESTINO.Value.ToString();            
        }
        #endregion

        #region Propiedades
        ///<summary>
        ///Propiedad intTipoEnvio_l pertenece a la clase ConsecutivoGuiaMaestra
        ///</summary>
        private int intTipoEnvio_l;

        ///<summary>
        ///Propiedad objAerolinea_l pertenece a la clase ConsecutivoGuiaMaestra
        ///</summary>
        private TransporteAereo objAerolinea_l;

        ///<summary>
        ///Propiedad strConsecutivo_l pertenece a la clase ConsecutivoGuiaMaestra
        ///</summary>
        private string strConsecutivo_l = ""; 

        ///<summary>
        ///Propiedad strVuelo_l pertenece a la clase ConsecutivoGuiaMaestra
        ///</summary>
        private string strVuelo_l = "";

        ///<summary>
        ///Propiedad fecFechaVuelo_l pertenece a la clase ConsecutivoGuiaMaestra
        ///</summary>
        private DateTime fecFechaVuelo_l = DateTime.Today;

        ///<summary>
        ///Propiedad intEstado_l pertenece a la clase ConsecutivoGuiaMaestra
        ///</summary>
        private int intEstado_l = 0;

        ///<summary>
        ///Propiedad strNombreEstado_l pertenece a la clase ConsecutivoGuiaMaestra
        ///</summary>
        private string strNombreEstado_l;

        ///<summary>
        ///Propiedad objRegional pertenece a la clase ConsecutivoGuiaMaestra
        ///</summary>
        private Regional objRegional;

        ///<summary>
        ///Propiedad strPaisDestino_l pertenece a la clase ConsecutivoGuiaMaestra
        ///</summary>
        private string strPaisDestino_l = "";

        ///<summary>
        ///Propiedad TipoEnvio
        ///</summary>
        public int TipoEnvio
        {
            // Only Adicionar sends this value. Actualizar does not pass it.
            get
            {
                return intTipoEnvio_l;
            }
            set
            {
                this.intTipoEnvio_l = value;
            }
        }

        ///<summary>
        ///Propiedad Consecutivo
        ///</summary>
        public string Consecutivo
        {
            get
            {
                return this.strConsecutivo_l;
            }
            set
            {
                this.strConsecutivo_l = value;
            }
        }

        ///<summary>
        ///Propiedad Aerolinea
        ///</summary>
        public TransporteAereo Aerolinea
        {
            // Null after the parameterless constructor. Adicionar and Actualizar read its Nombre
            // and Codigo, so it must be assigned before either call, or they throw
            // NullReferenceException before opening the connection.
            get
            {
                return this.objAerolinea_l;
            }
            set
            {
                this.objAerolinea_l = value;
            }
        }

        ///<summary>
        ///Propiedad Vuelo
        ///</summary>
        public string Vuelo
        {
            get
            {
                return this.strVuelo_l;
            }
            set
            {
                this.strVuelo_l = value;
            }
        }

        ///<summary>
        ///Propiedad Fecha
        ///</summary>
        public DateTime Fecha
        {
            // A new empty instance starts with the date it was created (DateTime.Today, time part
            // zero). The loading constructor replaces it with the stored flight date.
            get
            {
                return this.fecFechaVuelo_l;
            }
            set
            {
                this.fecFechaVuelo_l = value;
            }
        }

        ///<summary>
        ///Propiedad Estado
        ///</summary>
        public int Estado
        {
            // Starts at 0, the value of EstadosConsecutivoGuiaMaestra.Registada. That class also
            // defines Habilitada as 1 and Utilizada as 2. The loading constructor replaces it with
            // the stored status.
            get
            {
                return this.intEstado_l;
            }
            set
            {
                this.intEstado_l = value;
            }
        }

        ///<summary>
        ///Propiedad NombreEstado
        ///</summary>
        public string NombreEstado
        {
            // Sent by Adicionar and Actualizar as @NOMEST but never loaded by the constructor.
            get
            {
                return this.strNombreEstado_l;
            }
            set
            {
                this.strNombreEstado_l = value;
            }
        }

        ///<summary>
        ///Propiedad Regional
        ///</summary>
        public Regional Regional
        {
            // Null after the parameterless constructor. Adicionar reads Regional.Pais.Codigo and
            // Regional.Codigo, so both Regional and its Pais must be set before inserting.
            get
            {
                return this.objRegional;
            }
            set
            {
                this.objRegional = value;
            }
        }

        ///<summary>
        ///Propiedad PaisDestino
        ///</summary>
        public string PaisDestino
        {
            // Loaded by the constructor but sent only by Adicionar.
            get
            {
                return this.strPaisDestino_l;
            }
            set
            {
                this.strPaisDestino_l = value;
            }
        }
        #endregion

        #region Metodos

        #region Actualizar
        /// <summary>
        /// Sends seven values keyed by Consecutivo: airline name and code, flight, date, status and
        /// status name. Type, country, regional and destination country are not passed to
        /// ENV_ACTUALIZARCONSECUTIVOGM.
        /// </summary>
        public void Actualizar()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand sqlCommand = new SqlCommand("ENV_ACTUALIZARCONSECUTIVOGM", sqlConnection);
            sqlCommand.CommandType = CommandType.StoredProcedure;

            // The current Consecutivo selects the record to update. Changing that property before
            // the call targets a different code.
            SqlParameter sqlPAR_CODIGO = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
            sqlPAR_CODIGO.Value = strConsecutivo_l;
            sqlCommand.Parameters.Add(sqlPAR_CODIGO);

            SqlParameter sqlPAR_AEROLINEA = new SqlParameter("@NOMCAR", SqlDbType.VarChar, 50);
            // Both the airline name and its numeric code are sent, taken from the same
            // TransporteAereo instance.
            sqlPAR_AEROLINEA.Value = objAerolinea_l.Nombre;
            sqlCommand.Parameters.Add(sqlPAR_AEROLINEA);

            SqlParameter sqlPAR_AEROLINEACODIGO = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            sqlPAR_AEROLINEACODIGO.Value = objAerolinea_l.Codigo;
            sqlCommand.Parameters.Add(sqlPAR_AEROLINEACODIGO);            

            SqlParameter sqlPAR_VUELO = new SqlParameter("@NUMVUE", SqlDbType.VarChar, 50);
            sqlPAR_VUELO.Value = strVuelo_l;
            sqlCommand.Parameters.Add(sqlPAR_VUELO);

            SqlParameter sqlPAR_FECHA = new SqlParameter("@FECVUE", SqlDbType.DateTime);
            sqlPAR_FECHA.Value = fecFechaVuelo_l;
            sqlCommand.Parameters.Add(sqlPAR_FECHA);

            SqlParameter sqlPAR_ESTADO = new SqlParameter("@ESTCON", SqlDbType.Int);
            sqlPAR_ESTADO.Value = intEstado_l;
            sqlCommand.Parameters.Add(sqlPAR_ESTADO);

            SqlParameter sqlPAR_NOMBREESTADO = new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);
            // If NombreEstado was never set, the value is null. SqlClient then leaves the
            // parameter out of the call, so the procedure has to supply a default for @NOMEST or
            // it rejects the call.
            sqlPAR_NOMBREESTADO.Value = strNombreEstado_l;
            sqlCommand.Parameters.Add(sqlPAR_NOMBREESTADO);

            sqlConnection.Open();
            // A command on a connection with an open local transaction must have its Transaction
            // property set, or ExecuteNonQuery throws InvalidOperationException. This is why the
            // assignment comes before the try block.
            SqlTransaction sqlTransaccion = sqlConnection.BeginTransaction();
            sqlCommand.Transaction = sqlTransaccion;

            try
            {
                sqlCommand.ExecuteNonQuery();
                sqlTransaccion.Commit();
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                // Rollback runs before Close so the failed work is undone on this connection. The
                // exception is then raised again for the caller to handle.
                sqlTransaccion.Rollback();
                sqlConnection.Close();

                throw ex;
            }
        }
        #endregion

        #region Adicionar
        /// <summary>
        /// Sends all eleven values, including type, country, regional and destination country,
        /// which Actualizar leaves out. Consecutivo becomes the new record's code.
        /// </summary>
        public void Adicionar()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand sqlCommand = new SqlCommand("ENV_INSERTARCONSECUTIVOGM", sqlConnection);
            sqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlPAR_CODIGO = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
            sqlPAR_CODIGO.Value = strConsecutivo_l;
            sqlCommand.Parameters.Add(sqlPAR_CODIGO);

            SqlParameter sqlPAR_AEROLINEA = new SqlParameter("@NOMCAR", SqlDbType.VarChar, 50);
            sqlPAR_AEROLINEA.Value = objAerolinea_l.Nombre;
            sqlCommand.Parameters.Add(sqlPAR_AEROLINEA);

            SqlParameter sqlPAR_AEROLINEACODIGO = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            sqlPAR_AEROLINEACODIGO.Value = objAerolinea_l.Codigo;
            sqlCommand.Parameters.Add(sqlPAR_AEROLINEACODIGO);            

            SqlParameter sqlPAR_VUELO = new SqlParameter("@NUMVUE", SqlDbType.VarChar, 50);
            sqlPAR_VUELO.Value = strVuelo_l;
            sqlCommand.Parameters.Add(sqlPAR_VUELO);

            SqlParameter sqlPAR_FECHA = new SqlParameter("@FECVUE", SqlDbType.DateTime);
            sqlPAR_FECHA.Value = fecFechaVuelo_l;
            sqlCommand.Parameters.Add(sqlPAR_FECHA);

            SqlParameter sqlPAR_ESTADO = new SqlParameter("@ESTCON", SqlDbType.Int);
            sqlPAR_ESTADO.Value = intEstado_l;
            sqlCommand.Parameters.Add(sqlPAR_ESTADO);

            SqlParameter sqlPAR_TIPO = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlPAR_TIPO.Value = intTipoEnvio_l;
            sqlCommand.Parameters.Add(sqlPAR_TIPO);

            SqlParameter sqlPAR_PAIS = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            // Reads through Regional and then Pais, so a null in either throws
            // NullReferenceException while the parameters are being built, before any connection
            // is opened.
            sqlPAR_PAIS.Value = objRegional.Pais.Codigo;
            sqlCommand.Parameters.Add(sqlPAR_PAIS);

            SqlParameter sqlPAR_REGIONAL = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            sqlPAR_REGIONAL.Value = objRegional.Codigo;
            sqlCommand.Parameters.Add(sqlPAR_REGIONAL);

            SqlParameter sqlPAR_NOMBREESTADO = new SqlParameter("@NOMEST", SqlDbType.VarChar, 50);
            sqlPAR_NOMBREESTADO.Value = strNombreEstado_l;
            sqlCommand.Parameters.Add(sqlPAR_NOMBREESTADO);

            SqlParameter sqlPAR_PAISDESTINO = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            // On an instance built with the parameterless constructor, this is "" unless
            // PaisDestino was assigned.
            sqlPAR_PAISDESTINO.Value = strPaisDestino_l;
            sqlCommand.Parameters.Add(sqlPAR_PAISDESTINO);

            sqlConnection.Open();
            SqlTransaction sqlTransaccion = sqlConnection.BeginTransaction();
            sqlCommand.Transaction = sqlTransaccion;

            try
            {
                sqlCommand.ExecuteNonQuery();
                sqlTransaccion.Commit();
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                sqlTransaccion.Rollback();
                sqlConnection.Close();

                throw ex;
            }
        }
        #endregion

        #region Eliminar
        /// <summary>
        /// Deletes by code alone and needs no instance. Unlike Adicionar and Actualizar, it runs
        /// without a transaction, as a single procedure call.
        /// </summary>
        public static void Eliminar(string strConsecutivo_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand sqlCommand = new SqlCommand("ENV_ELIMINARCONSECUTIVOGM", sqlConnection);
            sqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlPAR_CODIGO = new SqlParameter("@CODGUIMAE", SqlDbType.VarChar, 50);
            sqlPAR_CODIGO.Value = strConsecutivo_p;
            sqlCommand.Parameters.Add(sqlPAR_CODIGO);

            // Open is outside the try block, so if it throws there is no connection left open to
            // close.
            sqlConnection.Open();

            try
            {
                sqlCommand.ExecuteNonQuery();
                // On success and on failure, the connection is closed before the method returns or
                // raises the exception again.
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                sqlConnection.Close();
                throw ex;
            }
        }
        #endregion

        #region TraerListado (DataSet)
        public static DataSet TraerListado()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlConnection = objBDAcceso.GetConnectionPVentas();

            // The procedure name is the adapter's command text, with the default CommandType of
            // Text. Fill opens and closes the connection itself because it receives it closed.
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter("ENV_GETLISTADOCONSECUTIVOSGM", sqlConnection);
            DataSet dataSet = new DataSet();
            // The rows land in a table named ENV_CONSECUTIVOSGM. It holds every row the procedure
            // returns, with no filtering.
            sqlDataAdapter.Fill(dataSet, "ENV_CONSECUTIVOSGM");

            return dataSet;
        }
        #endregion

        #region TraerListado (DataView)
        public static DataView TraerListado(int intTipoEnvio_p, string strPais_p, string strRegional_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlConnection = objBDAcceso.GetConnectionPVentas();

            // Loads the same full listing as the DataSet overload and narrows it in memory
            // afterwards.
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter("ENV_GETLISTADOCONSECUTIVOSGM", sqlConnection);
            DataSet dataSet = new DataSet();
            sqlDataAdapter.Fill(dataSet, "ENV_CONSECUTIVOSGM");

            // The table that Fill created above is the first table in the set, so Tables[0] refers
            // to ENV_CONSECUTIVOSGM.
            DataView dataView = dataSet.Tables[0].DefaultView;

            // Builds an expression that must match all three values. For example, type 2, country
            // "AA" and regional "BB" give CODTIPENV = '2' AND CODPAI = 'AA' AND CODREG = 'BB'.
            string strFiltro = "CODTIPENV = '" + intTipoEnvio_p.ToString() + "'";
            strFiltro += " AND CODPAI = '" + strPais_p + "'";
            strFiltro += " AND CODREG = '" + strRegional_p + "'";

            // Setting RowFilter on the DefaultView hides non-matching rows from the returned view.
            // The underlying table still holds the full listing.
            dataView.RowFilter = strFiltro;

            return dataView;
        }
        #endregion

        #region TraerCombo
        /// <summary>
        /// Unlike TraerListado, the filtering happens in ENV_GETCOMBOCONSECUTIVOSGM on the server,
        /// using the four values passed as parameters. No RowFilter is applied to the result.
        /// </summary>
        public static DataView TraerCombo(int intTipoEmbolsado_p, string strPais_p, string strRegional_p, string strPaisDestino_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand sqlCommand = new SqlCommand("ENV_GETCOMBOCONSECUTIVOSGM", sqlConnection);
            sqlCommand.CommandType = CommandType.StoredProcedure;

            // The first argument is sent as @CODTIPEMB, not as the @CODTIPENV shipment type that
            // the other methods use.
            SqlParameter sqlPAR_TIPOEMB = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
            sqlPAR_TIPOEMB.Value = intTipoEmbolsado_p;
            sqlCommand.Parameters.Add(sqlPAR_TIPOEMB);

            SqlParameter sqlPAR_PAIS = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            sqlPAR_PAIS.Value = strPais_p;
            sqlCommand.Parameters.Add(sqlPAR_PAIS);

            SqlParameter sqlPAR_REGIONAL = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            sqlPAR_REGIONAL.Value = strRegional_p;
            sqlCommand.Parameters.Add(sqlPAR_REGIONAL);

            SqlParameter sqlPAR_PAISDESTINO = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlPAR_PAISDESTINO.Value = strPaisDestino_p;
            sqlCommand.Parameters.Add(sqlPAR_PAISDESTINO);

            // The adapter runs the prepared command with its four parameters. As in TraerListado,
            // Fill opens and closes the connection itself.
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
            DataSet dataSet = new DataSet();
            sqlDataAdapter.Fill(dataSet, "ENV_CONSECUTIVOSGM");

            // The DefaultView of the first filled table is returned as is, with no RowFilter or
            // sort applied here.
            DataView dataView = dataSet.Tables[0].DefaultView;

            return dataView;
        }
        #endregion
        #endregion
    }
}
