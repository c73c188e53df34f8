/*
 * Holds the data of one step of a case and reads or writes it in the database through stored
 * procedures. Callers fill the properties first, then call one method; each method builds a fresh
 * connection from BDAcceso.GetConnectionPVentas, binds the fields to named parameters and runs one
 * procedure. Write methods wrap the procedure in a transaction that is committed on success, or
 * rolled back and rethrown on failure, closing the connection either way. Read methods fill a
 * DataSet through a SqlDataAdapter and return its first table, two of them also keeping it in
 * PasosCaso. Several writes turn the values 0, empty string and DateTime.MinValue into SQL NULL,
 * but each method applies its own subset of these rules.
 */
using System;
using BRIDEVEL.Componentes.BD;
using System.Data;
using System.Data.SqlClient;

namespace BraneTro.Clases.CallCenter
{
    /// <summary>
    /// No method takes arguments, so every call reads whatever the properties hold at that moment,
    /// and one instance can be reused for several calls in a row.
    /// </summary>
    public class PasoCaso
    {
        private int intCodigoPaso;
        private Int64 longCodigoCaso;
        private EstadoPaso estpasEstado;
        private string strDescripcion;
        /// <summary>
        /// Unlike FechaFin it has no MinValue check, so it must hold a date within the SQL datetime
        /// range; the default DateTime.MinValue, year 1, lies before that range, which starts in
        /// 1753.
        /// </summary>
        private DateTime dateFechaInicio;
        /// <summary>
        /// DateTime.MinValue, the value of an unset field, stands for no end date and becomes SQL
        /// NULL in AgregarPasoCaso and CerrarPasoCaso.
        /// </summary>
        private DateTime dateFechaFin;
        /// <summary>
        /// 0 means no user only in AgregarPasoCaso, which sends NULL for it; CerrarPasoCaso sends 0
        /// as a real value.
        /// </summary>
        private Int16 shrtUsuario;
        /// <summary>
        /// 0 becomes NULL in ReAsignarUsuarioPasoCaso but is sent as 0 by AsignarUsuarioPasoCaso.
        /// </summary>
        private Int16 shrtUsuarioAsignacion;
        /// <summary>
        /// Holds the last table read by ObtenerPasosCaso or ListarPasosCasoPorCaso;
        /// ListarPasosNoEjecutados leaves it untouched.
        /// </summary>
        private DataTable dtPasosCaso;
        /// <summary>
        /// Sent as a one-character value; an empty string becomes NULL, while null does not match
        /// the == "" checks and is passed on unchanged.
        /// </summary>
        private string strRespuesta;
        private string strOficina;
        private string strRegional;
        private string strPais;
        /// <summary>
        /// 0 becomes NULL only in ReAsignarUsuarioPasoCaso; the other assignment methods send it as
        /// stored.
        /// </summary>
        private Int16 shrtTipoAsignacion;

        #region Propiedades
        public Int16 Usuario
        {
            get { return shrtUsuario; }
            set { shrtUsuario = value; }
        }

        public Int16 UsuarioAsignacion
        {
            get { return shrtUsuarioAsignacion; }
            set { shrtUsuarioAsignacion = value; }
        }

        public Int64 CodigoCaso
        {
            get { return longCodigoCaso; }
            set { longCodigoCaso = value; }
        }

        public Int32 CodigoPaso
        {
            get { return intCodigoPaso; }
            set { intCodigoPaso = value; }
        }
        public EstadoPaso Estado
        {
            get { return estpasEstado; }
            set { estpasEstado = value; }
        }

        public string Descripcion
        {
            get { return strDescripcion; }
            set { strDescripcion = value; }
        }

        public DateTime FechaInicio
        {
            get { return dateFechaInicio; }
            set { dateFechaInicio = value; }
        }

        public DateTime FechaFin
        {
            get { return dateFechaFin; }
            set { dateFechaFin = value; }
        }

        /// <summary>
        /// Setting it replaces the cached table; the next call to ObtenerPasosCaso or
        /// ListarPasosCasoPorCaso overwrites it again.
        /// </summary>
        public DataTable PasosCaso
        {
            get { return dtPasosCaso; }
            set { dtPasosCaso = value; }
        }

        public string Respuesta
        {
            get { return strRespuesta; }
            set { strRespuesta = value; }
        }

        public string Oficina
        { 
            get{return strOficina;}
            set { strOficina = value; }
        }
        
        public string Regional
        { 
            get { return strRegional; }
            set { strRegional = value; }
        }
        
        public string Pais
        { 
            get { return strPais; }
            set { strPais = value; }
        }

        public Int16 TipoAsignacion
        { 
            get { return shrtTipoAsignacion; }
            set { shrtTipoAsignacion = value;}
        }
        #endregion
        public void AgregarValoresFormulario()
        {
        }

        /// <summary>
        /// Inserts the step through CCT_INSERTARPASOSCASO with all step fields; Usuario 0, FechaFin
        /// MinValue and Respuesta "" are sent as NULL, so a step can be stored without a user, an
        /// end date or an answer.
        /// </summary>
        public void AgregarPasoCaso()
        {
            // A new BDAcceso and connection are made on each call; calls share nothing but the
            // instance fields.
            BDAcceso clsAccesoDatos = new BDAcceso();
            SqlConnection cnnConexion = clsAccesoDatos.GetConnectionPVentas();
            // With CommandType.StoredProcedure, SqlClient binds parameters by name, so the order
            // in which they are added does not matter.
            SqlCommand cmmComando = new SqlCommand("CCT_INSERTARPASOSCASO", cnnConexion);
            cmmComando.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParametro = new SqlParameter("@PASID", SqlDbType.Int);
            sqlParametro.Value = intCodigoPaso;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@CASOID", SqlDbType.BigInt);
            sqlParametro.Value = longCodigoCaso;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@ESTID", SqlDbType.SmallInt);
            sqlParametro.Value = Convert.ToInt16(estpasEstado);
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@USUID", SqlDbType.SmallInt);
            // 0 is read as no user: for example, Usuario = 0 sends @USUID as NULL, and Usuario = 5
            // sends 5.
            if (shrtUsuario == 0) sqlParametro.Value = DBNull.Value;
            else sqlParametro.Value = Convert.ToInt16(shrtUsuario);
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@DESPASO", SqlDbType.VarChar, 500);
            sqlParametro.Value = strDescripcion;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@PASFECHAINICIO", SqlDbType.DateTime);
            sqlParametro.Value = dateFechaInicio;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@PASFECHAFIN", SqlDbType.DateTime);
            // An unset FechaFin equals DateTime.MinValue and is sent as NULL; any other value is
            // sent as is.
            if (dateFechaFin == DateTime.MinValue)
                sqlParametro.Value = DBNull.Value;
            else
                sqlParametro.Value = dateFechaFin;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@PASRESPUESTA", SqlDbType.Char, 1);
            // An empty answer becomes NULL; a null string does not pass this test and is sent
            // unchanged.
            if (strRespuesta == "") sqlParametro.Value = DBNull.Value;
            else sqlParametro.Value = strRespuesta;
            cmmComando.Parameters.Add(sqlParametro);

            // Open and BeginTransaction run before the try, so a failure in either propagates with
            // no transaction to roll back.
            cnnConexion.Open();
            SqlTransaction trsTransaccion = cnnConexion.BeginTransaction();
            cmmComando.Transaction = trsTransaccion;
            // The single procedure call runs inside the transaction, so all of its changes are
            // committed together or undone together.
            try
            {
                cmmComando.ExecuteNonQuery();
                trsTransaccion.Commit();
                cnnConexion.Close();
            }
            catch (Exception ex)
            {
                // Rollback undoes whatever the procedure had done; then the connection is closed
                // and the caught exception is thrown again to the caller.
                trsTransaccion.Rollback();
                cnnConexion.Close();
                throw ex;
            }
        }

        public void CerrarPasoCaso()
        {
            BDAcceso clsAccesoDatos = new BDAcceso();
            SqlConnection cnnConexion = clsAccesoDatos.GetConnectionPVentas();
            SqlCommand cmmComando = new SqlCommand("CCT_ACTUALIZARPASOSCASO", cnnConexion);
            cmmComando.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParametro = new SqlParameter("@PASID", SqlDbType.Int);
            sqlParametro.Value = intCodigoPaso;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@CASOID", SqlDbType.BigInt);
            sqlParametro.Value = longCodigoCaso;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@ESTID", SqlDbType.SmallInt);
            sqlParametro.Value = Convert.ToInt16(estpasEstado);
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@USUID", SqlDbType.SmallInt);
            // There is no 0 check here: Usuario = 0 is sent as 0, not NULL.
            sqlParametro.Value = Convert.ToInt16(shrtUsuario);
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@DESPASO", SqlDbType.VarChar, 500);
            sqlParametro.Value = strDescripcion;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@PASFECHAINICIO", SqlDbType.DateTime);
            sqlParametro.Value = dateFechaInicio;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@PASFECHAFIN", SqlDbType.DateTime);
            // Same MinValue-to-NULL rule as in AgregarPasoCaso.
            if (dateFechaFin == DateTime.MinValue)
                sqlParametro.Value = DBNull.Value;
            else
                sqlParametro.Value = dateFechaFin;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@PASRESPUESTA", SqlDbType.Char, 1);
            if (strRespuesta == "") sqlParametro.Value = DBNull.Value;
            else sqlParametro.Value = strRespuesta;
            cmmComando.Parameters.Add(sqlParametro);

            // Same open, transaction, commit and rollback sequence as in AgregarPasoCaso.
            cnnConexion.Open();
            SqlTransaction trsTransaccion = cnnConexion.BeginTransaction();
            cmmComando.Transaction = trsTransaccion;
            try
            {
                cmmComando.ExecuteNonQuery();
                trsTransaccion.Commit();
                cnnConexion.Close();
            }
            catch (Exception ex)
            {
                trsTransaccion.Rollback();
                cnnConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Runs CCT_ASIGNARREGIONALPASOSCASO with the step and case keys plus Regional and Pais;
        /// none of these values is mapped to NULL.
        /// </summary>
        public void AsignarRegionalPasoCaso()
        {
            BDAcceso clsAccesoDatos = new BDAcceso();
            SqlConnection cnnConexion = clsAccesoDatos.GetConnectionPVentas();
            SqlCommand cmmComando = new SqlCommand("CCT_ASIGNARREGIONALPASOSCASO", cnnConexion);
            cmmComando.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParametro = new SqlParameter("@PASID", SqlDbType.Int);
            sqlParametro.Value = intCodigoPaso;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@CASOID", SqlDbType.BigInt);
            sqlParametro.Value = longCodigoCaso;
            cmmComando.Parameters.Add(sqlParametro);

            // Sized to six characters, while @PASOPAIS below is sized to three.
            sqlParametro = new SqlParameter("@PASOREGION", SqlDbType.VarChar, 6);
            sqlParametro.Value = strRegional;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@PASOPAIS", SqlDbType.VarChar, 3);
            sqlParametro.Value = strPais;
            cmmComando.Parameters.Add(sqlParametro);

            cnnConexion.Open();
            SqlTransaction trsTransaccion = cnnConexion.BeginTransaction();
            cmmComando.Transaction = trsTransaccion;
            try
            {
                cmmComando.ExecuteNonQuery();
                trsTransaccion.Commit();
                cnnConexion.Close();
            }
            catch (Exception ex)
            {
                trsTransaccion.Rollback();
                cnnConexion.Close();
                throw ex;
            }

        }

        /// <summary>
        /// Runs CCT_ASIGNAROFICINAPASOSCASO with Oficina, Regional, Pais and TipoAsignacion added
        /// to the step and case keys; values are sent exactly as stored, so empty strings and 0
        /// reach the procedure unchanged.
        /// </summary>
        public void AsignarOficinaPasoCaso()
        {
            BDAcceso clsAccesoDatos = new BDAcceso();
            SqlConnection cnnConexion = clsAccesoDatos.GetConnectionPVentas();
            SqlCommand cmmComando = new SqlCommand("CCT_ASIGNAROFICINAPASOSCASO", cnnConexion);
            cmmComando.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParametro = new SqlParameter("@PASID", SqlDbType.Int);
            sqlParametro.Value = intCodigoPaso;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@CASOID", SqlDbType.BigInt);
            sqlParametro.Value = longCodigoCaso;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@PASOFICINA", SqlDbType.VarChar, 6);
            sqlParametro.Value = strOficina;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@PASOREGION", SqlDbType.VarChar, 6);
            sqlParametro.Value = strRegional;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@PASOPAIS", SqlDbType.VarChar, 3);
            sqlParametro.Value = strPais;
            cmmComando.Parameters.Add(sqlParametro);

            // TipoAsignacion 0 is sent as 0 here, unlike in ReAsignarUsuarioPasoCaso.
            sqlParametro = new SqlParameter("@TIPASIGID", SqlDbType.SmallInt);
            sqlParametro.Value = shrtTipoAsignacion;
            cmmComando.Parameters.Add(sqlParametro);

            cnnConexion.Open();
            SqlTransaction trsTransaccion = cnnConexion.BeginTransaction();
            cmmComando.Transaction = trsTransaccion;
            try
            {
                cmmComando.ExecuteNonQuery();
                trsTransaccion.Commit();
                cnnConexion.Close();
            }
            catch (Exception ex)
            {
                trsTransaccion.Rollback();
                cnnConexion.Close();
                throw ex;
            }

        }

        /// <summary>
        /// Runs CCT_ASIGNARUSUARIOPASOSCASO with the step and case keys, TipoAsignacion and
        /// UsuarioAsignacion, sending both of the last two as stored, including 0.
        /// </summary>
        public void AsignarUsuarioPasoCaso()
        {
            BDAcceso clsAccesoDatos = new BDAcceso();
            SqlConnection cnnConexion = clsAccesoDatos.GetConnectionPVentas();
            SqlCommand cmmComando = new SqlCommand("CCT_ASIGNARUSUARIOPASOSCASO", cnnConexion);
            cmmComando.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParametro = new SqlParameter("@PASID", SqlDbType.Int);
            sqlParametro.Value = intCodigoPaso;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@CASOID", SqlDbType.BigInt);
            sqlParametro.Value = longCodigoCaso;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@TIPASIGID", SqlDbType.SmallInt);
            sqlParametro.Value = shrtTipoAsignacion;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@PASOUSUASIGID", SqlDbType.SmallInt);
            sqlParametro.Value = shrtUsuarioAsignacion;
            cmmComando.Parameters.Add(sqlParametro);

            cnnConexion.Open();
            SqlTransaction trsTransaccion = cnnConexion.BeginTransaction();
            cmmComando.Transaction = trsTransaccion;
            try
            {
                cmmComando.ExecuteNonQuery();
                trsTransaccion.Commit();
                cnnConexion.Close();
            }
            catch (Exception ex)
            {
                trsTransaccion.Rollback();
                cnnConexion.Close();
                throw ex;
            }

        }

        public void ReAsignarUsuarioPasoCaso()
        {
            BDAcceso clsAccesoDatos = new BDAcceso();
            SqlConnection cnnConexion = clsAccesoDatos.GetConnectionPVentas();
            SqlCommand cmmComando = new SqlCommand("CCT_REASIGNARPASOSCASO", cnnConexion);
            cmmComando.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParametro = new SqlParameter("@PASID", SqlDbType.Int);
            sqlParametro.Value = intCodigoPaso;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@CASOID", SqlDbType.BigInt);
            sqlParametro.Value = longCodigoCaso;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@PASOFICINA", SqlDbType.VarChar, 6);
            // Only the empty string is mapped to NULL; a null Oficina is passed on unchanged, and
            // the same holds for Regional and Pais below.
            if (strOficina == "") sqlParametro.Value = DBNull.Value;
            else sqlParametro.Value = strOficina;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@PASOREGION", SqlDbType.VarChar, 6);
            if (strRegional == "") sqlParametro.Value = DBNull.Value;
            else sqlParametro.Value = strRegional;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@PASOPAIS", SqlDbType.VarChar, 3);
            if (strPais == "") sqlParametro.Value = DBNull.Value;
            else sqlParametro.Value = strPais;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@PASOUSUASIGID", SqlDbType.SmallInt);
            // Zero means no assigned user here.
            if (shrtUsuarioAsignacion == 0) sqlParametro.Value = DBNull.Value;
            else sqlParametro.Value = shrtUsuarioAsignacion;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@TIPASIGID", SqlDbType.SmallInt);
            if (shrtTipoAsignacion == 0) sqlParametro.Value = DBNull.Value;
            else sqlParametro.Value = shrtTipoAsignacion;
            cmmComando.Parameters.Add(sqlParametro);

            cnnConexion.Open();
            SqlTransaction trsTransaccion = cnnConexion.BeginTransaction();
            cmmComando.Transaction = trsTransaccion;
            try
            {
                cmmComando.ExecuteNonQuery();
                trsTransaccion.Commit();
                cnnConexion.Close();
            }
            catch (Exception ex)
            {
                trsTransaccion.Rollback();
                cnnConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Reads CCT_GETPASOSCASO for one case and step, stores the first result table in PasosCaso
        /// and returns it.
        /// </summary>
        public DataTable ObtenerPasosCaso()
        {
            BDAcceso clsAccesoDatos = new BDAcceso();
            SqlConnection cnnConexion = clsAccesoDatos.GetConnectionPVentas();
            SqlCommand cmmComando = new SqlCommand("CCT_GETPASOSCASO", cnnConexion);
            cmmComando.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParametro = new SqlParameter("@CASOID", SqlDbType.BigInt);
            sqlParametro.Value = longCodigoCaso;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@PASID", SqlDbType.Int);
            sqlParametro.Value = intCodigoPaso;
            cmmComando.Parameters.Add(sqlParametro);

            // Fill opens the connection if it is closed and closes it again afterwards, so this
            // method does not call Open or Close itself.
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(cmmComando);
            DataSet dstDatos = new DataSet();
            // The first result set is named CCT_PASOSCASO; any further result sets get numbered
            // names, and only Tables[0] is used.
            sqlDataAdapter.Fill(dstDatos, "CCT_PASOSCASO");

            // If the procedure returns no result set, the DataSet has no tables and this index
            // throws.
            dtPasosCaso = dstDatos.Tables[0];
            return dtPasosCaso;
        }

        public DataTable ListarPasosCasoPorCaso()
        {
            BDAcceso clsAccesoDatos = new BDAcceso();
            SqlConnection cnnConexion = clsAccesoDatos.GetConnectionPVentas();
            SqlCommand cmmComando = new SqlCommand("CCT_GETPASOSCASOPORCASO", cnnConexion);
            cmmComando.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParametro = new SqlParameter("@CASOID", SqlDbType.BigInt);
            sqlParametro.Value = longCodigoCaso;
            cmmComando.Parameters.Add(sqlParametro);

            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(cmmComando);
            DataSet dstDatos = new DataSet();
            sqlDataAdapter.Fill(dstDatos, "CCT_PASOSCASO");

            dtPasosCaso = dstDatos.Tables[0];
            return dtPasosCaso;
        }

        /// <summary>
        /// Reads CCT_GETLISTAPASOSCASONOEJECUTADOS for the case and returns the first table without
        /// storing it in PasosCaso.
        /// </summary>
        public DataTable ListarPasosNoEjecutados()
        {
            BDAcceso clsAccesoDatos = new BDAcceso();
            SqlConnection cnnConexion = clsAccesoDatos.GetConnectionPVentas();
            SqlCommand cmmComando = new SqlCommand("CCT_GETLISTAPASOSCASONOEJECUTADOS", cnnConexion);
            cmmComando.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParametro = new SqlParameter("@CASOID", SqlDbType.BigInt);
            sqlParametro.Value = longCodigoCaso;
            cmmComando.Parameters.Add(sqlParametro);

            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(cmmComando);
            DataSet dstDatos = new DataSet();
            // The table name differs from the other reads, but the DataSet is local and only
            // Tables[0] leaves the method.
            sqlDataAdapter.Fill(dstDatos, "CCT_CASO");

            return dstDatos.Tables[0];
        }

        /// <summary>
        /// Runs CCT_ASIGNARORIGENPASOSCASO with the step and case keys and TipoAsignacion, which is
        /// sent as stored, including 0.
        /// </summary>
        public void AsignarOrigenPasoCaso()
        {
            BDAcceso clsAccesoDatos = new BDAcceso();
            SqlConnection cnnConexion = clsAccesoDatos.GetConnectionPVentas();
            SqlCommand cmmComando = new SqlCommand("CCT_ASIGNARORIGENPASOSCASO", cnnConexion);
            cmmComando.CommandType = CommandType.StoredProcedure;

            SqlParameter sqlParametro = new SqlParameter("@PASID", SqlDbType.Int);
            sqlParametro.Value = intCodigoPaso;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@CASOID", SqlDbType.BigInt);
            sqlParametro.Value = longCodigoCaso;
            cmmComando.Parameters.Add(sqlParametro);

            sqlParametro = new SqlParameter("@TIPASIGID", SqlDbType.SmallInt);
            sqlParametro.Value = shrtTipoAsignacion;
            cmmComando.Parameters.Add(sqlParametro);

            cnnConexion.Open();
            SqlTransaction trsTransaccion = cnnConexion.BeginTransaction();
            cmmComando.Transaction = trsTransaccion;
            try
            {
                cmmComando.ExecuteNonQuery();
                trsTransaccion.Commit();
                cnnConexion.Close();
            }
            catch (Exception ex)
            {
                trsTransaccion.Rollback();
                cnnConexion.Close();
                throw ex;
            }

        }
    }
}
