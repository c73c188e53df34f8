/*
 * Holds one step of a case and saves it through stored procedures on the connection from
 * BDAcceso.GetConnectionPVentas. A caller first fills the properties, then calls one method, which
 * reads the backing fields it needs into SQL parameters. Each write method opens the connection,
 * runs its procedure inside a local transaction, and either commits, or rolls back and rethrows
 * the same exception. The read methods fill a DataSet through SqlDataAdapter and return its first
 * table; two of them also keep that table in PasosCaso. Each call creates its own BDAcceso and
 * connection, so nothing is shared between calls except the instance fields.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Drawing.Imaging;
using BRIDEVEL.Componentes;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Clases;

namespace BRIDEVEL.Clases.CallCenter
{
    /// <summary>
    /// Define los datos y métodos para la trazabilidad de los casos en sus pasos
    /// </summary>
    public class PasoCaso
    {
        //Declaración de variables
        private int intCodigoPaso;
        private long longCodigoCaso;
        private EstadoPaso estpasEstado;
        private string strDescripcion;
        private DateTime dateFechaInicio;
        /// <summary>
        /// End date; DateTime.MinValue, the value of a field never assigned, is how the write
        /// methods recognise "no end date" and send NULL.
        /// </summary>
        private DateTime dateFechaFin;
        /// <summary>
        /// Creating user; AgregarPasoCaso treats 0 as "no user" and sends NULL, while
        /// CerrarPasoCaso sends 0 as a real value.
        /// </summary>
        private short shrtUsuario;
        private short shrtUsuarioAsignacion;
        /// <summary>
        /// Cache of the last table read by ObtenerPasosCaso or ListarPasosCasoPorCaso; it stays
        /// null until one of them runs or the property is set, and ListarPasosNoEjecutados does not
        /// touch it.
        /// </summary>
        private DataTable dtPasosCaso;
        private String strRespuesta;
        /// <summary>
        /// Office code, VarChar(6); turned from "" into NULL only by ReAsignarUsuarioPasoCaso.
        /// </summary>
        private String strOficina;
        /// <summary>
        /// Region code, VarChar(6), used by both assignment methods and the reassignment; ""
        /// becomes NULL only in ReAsignarUsuarioPasoCaso.
        /// </summary>
        private String strRegional;
        /// <summary>
        /// Country code, VarChar(3); the same empty-to-NULL rule as the office and region applies
        /// only in ReAsignarUsuarioPasoCaso.
        /// </summary>
        private String strPais;
        private short shrtTipoAsignacion;

        /// <summary>
        /// Puropiedad para acceder al usuario que creo el paso
        /// </summary>
        public short Usuario
        {
            // Leaving this at 0 makes AgregarPasoCaso record the step with no user.
            get { return shrtUsuario; }
            set { shrtUsuario = value; }
        }

        /// <summary>
        /// Puropiedad para acceder al usuario sobre el caso 
        /// </summary>
        public short UsuarioAsignacion
        {
            get { return shrtUsuarioAsignacion; }
            set { shrtUsuarioAsignacion = value; }
        }

        /// <summary>
        /// Puropiedad del código del caso
        /// </summary>
        public long CodigoCaso
        {
            get { return longCodigoCaso; }
            set { longCodigoCaso = value; }
        }
        /// <summary>
        /// Puropiedad del código del paso
        /// </summary>
        public int CodigoPaso
        {
            get { return intCodigoPaso; }
            set { intCodigoPaso = value; }
        }
        /// <summary>
        /// Puropiedad del estado del paso
        /// </summary>
        public EstadoPaso Estado
        {
            get { return estpasEstado; }
            set { estpasEstado = value; }
        }
        /// <summary>
        /// Puropiedad de la descripción del paso
        /// </summary>
        public string Descripcion
        {
            get { return strDescripcion; }
            set { strDescripcion = value; }
        }
        /// <summary>
        /// Puropiedad de la fecha de inicio del paso
        /// </summary>
        public DateTime FechaInicio
        {
            get { return dateFechaInicio; }
            set { dateFechaInicio = value; }
        }
        /// <summary>
        /// Puropiedad de la fecha de fin del paso
        /// </summary>
        public DateTime FechaFin
        {
            get { return dateFechaFin; }
            set { dateFechaFin = value; }
        }
        /// <summary>
        /// Puropiedad de la tabla de los pasos del caso
        /// </summary>
        public DataTable PasosCaso
        {
            // Setting this only replaces the cached table; no method in this class reads it as
            // input, and the next call to ObtenerPasosCaso or ListarPasosCasoPorCaso overwrites
            // it.
            get { return dtPasosCaso; }
            set { dtPasosCaso = value; }
        }

        /// <summary>
        /// Puropiedad de la respuesta del paso
        /// </summary>
        public String Respuesta
        {
            get { return strRespuesta; }
            set { strRespuesta = value; }
        }

        /// <summary>
        /// Puropiedad del código de Oficina del paso
        /// </summary>
        public String Oficina
        {
            get { return strOficina; }
            set { strOficina = value; }
        }

        /// <summary>
        /// Puropiedad del código de Regional del paso
        /// </summary>
        public String Regional
        {
            get { return strRegional; }
            set { strRegional = value; }
        }

        /// <summary>
        /// Puropiedad del código de Pais del paso
        /// </summary>
        public String Pais
        {
            get { return strPais; }
            set { strPais = value; }
        }

        /// <summary>
        /// Puropiedad del código de Tipo de Asignaación
        /// </summary>
        public short TipoAsignacion
        {
            get { return shrtTipoAsignacion; }
            set { shrtTipoAsignacion = value; }
        }

        /// <summary>
        /// Aqui se definen los parametro de la clase
        /// </summary>
        public void AgregarValoresFormulario()
        {
        }

        /// <summary>
        /// Método para agregar un paso a un caso
        /// </summary>
        public void AgregarPasoCaso()
        {
            // Inserts the step with CCT_INSERTARPASOSCASO from the step, case, state, user,
            // description, dates and answer; the office, region, country and assignment fields are
            // not sent.
            BDAcceso BDHelper = new BDAcceso();

            SqlConnection objConnection = BDHelper.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("CCT_INSERTARPASOSCASO", objConnection);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter parId = new SqlParameter("@PASID", SqlDbType.Int);
            parId.Value = intCodigoPaso;
            objCommand.Parameters.Add(parId);
            SqlParameter parCasoId = new SqlParameter("@CASOID", SqlDbType.BigInt);
            parCasoId.Value = longCodigoCaso;
            objCommand.Parameters.Add(parCasoId);
            SqlParameter parEstado = new SqlParameter("@ESTID", SqlDbType.SmallInt);
            parEstado.Value = Convert.ToInt16(estpasEstado);
            objCommand.Parameters.Add(parEstado);
            SqlParameter parUsuario = new SqlParameter("@USUID", SqlDbType.SmallInt);
            // Zero is the field's default, so an unset user is stored as NULL; for example Usuario
            // = 0 sends NULL, Usuario = 12 sends 12.
            if (shrtUsuario == 0)
            {
                parUsuario.Value = DBNull.Value;
            }
            else
            {
                parUsuario.Value = Convert.ToInt16(shrtUsuario);
            }
            objCommand.Parameters.Add(parUsuario);
            SqlParameter parDescripcion = new SqlParameter("@DESPASO", SqlDbType.VarChar, 500);
            parDescripcion.Value = strDescripcion;
            objCommand.Parameters.Add(parDescripcion);
            SqlParameter parFechaInicio = new SqlParameter("@PASFECHAINICIO", SqlDbType.DateTime);
            parFechaInicio.Value = dateFechaInicio;
            objCommand.Parameters.Add(parFechaInicio);
            SqlParameter parFechaFin = new SqlParameter("@PASFECHAFIN", SqlDbType.DateTime);
            // An unset end date is stored as NULL, which also keeps year 1 away from SQL Server's
            // datetime type, whose range does not reach it.
            if (dateFechaFin == DateTime.MinValue)
            {
                parFechaFin.Value = DBNull.Value;

            }
            else
            {
                parFechaFin.Value = dateFechaFin;

            }
            objCommand.Parameters.Add(parFechaFin);

            SqlParameter parRespuesta = new SqlParameter("@PASRESPUESTA", SqlDbType.Char, 1);
            // Only the empty string is mapped to NULL; a null reference is not caught by this test
            // and is passed on unchanged as the parameter value.
            if (strRespuesta == "")
            {
                parRespuesta.Value = DBNull.Value;
            }
            else
            {
                parRespuesta.Value = strRespuesta;
            }
            objCommand.Parameters.Add(parRespuesta);


            // The connection is opened only after every parameter is built, so an error while
            // preparing parameters leaves no connection open.
            objConnection.Open();
            SqlTransaction trs = objConnection.BeginTransaction();
            // SqlClient requires the command to carry the connection's pending local transaction;
            // without this assignment ExecuteNonQuery throws InvalidOperationException.
            objCommand.Transaction = trs;

            try
            {
                objCommand.ExecuteNonQuery();
                // Commit has to come before Close, because closing a connection with a pending
                // transaction rolls that transaction back.
                trs.Commit();
                objConnection.Close();
            }
            catch (Exception ex)
            {
                // Only failures inside the try, from ExecuteNonQuery or Commit, reach this
                // handler; an exception from Open or BeginTransaction propagates without a
                // rollback.
                trs.Rollback();
                objConnection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Método para cerrar un paso a un caso
        /// </summary>
        public void CerrarPasoCaso()
        {
            // Updates the step with CCT_ACTUALIZARPASOSCASO using the same eight parameters as
            // AgregarPasoCaso; the one difference is how the user is sent.
            BDAcceso BDHelper = new BDAcceso();

            SqlConnection objConnection = BDHelper.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("CCT_ACTUALIZARPASOSCASO", objConnection);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter parId = new SqlParameter("@PASID", SqlDbType.Int);
            parId.Value = intCodigoPaso;
            objCommand.Parameters.Add(parId);
            SqlParameter parCasoId = new SqlParameter("@CASOID", SqlDbType.BigInt);
            parCasoId.Value = longCodigoCaso;
            objCommand.Parameters.Add(parCasoId);
            SqlParameter parEstado = new SqlParameter("@ESTID", SqlDbType.SmallInt);
            parEstado.Value = Convert.ToInt16(estpasEstado);
            objCommand.Parameters.Add(parEstado);
            SqlParameter parUsuario = new SqlParameter("@USUID", SqlDbType.SmallInt);
            // Unlike AgregarPasoCaso, a user of 0 is sent as 0 here and not as NULL.
            parUsuario.Value = Convert.ToInt16(shrtUsuario);
            objCommand.Parameters.Add(parUsuario);
            SqlParameter parDescripcion = new SqlParameter("@DESPASO", SqlDbType.VarChar, 500);
            parDescripcion.Value = strDescripcion;
            objCommand.Parameters.Add(parDescripcion);
            SqlParameter parFechaInicio = new SqlParameter("@PASFECHAINICIO", SqlDbType.DateTime);
            parFechaInicio.Value = dateFechaInicio;
            objCommand.Parameters.Add(parFechaInicio);
            SqlParameter parFechaFin = new SqlParameter("@PASFECHAFIN", SqlDbType.DateTime);
            // When closing, FechaFin would normally be set; if it is still DateTime.MinValue the
            // procedure receives NULL, just as on insert.
            if (dateFechaFin == DateTime.MinValue)
            {
                parFechaFin.Value = DBNull.Value;

            }
            else
            {
                parFechaFin.Value = dateFechaFin;

            }
            objCommand.Parameters.Add(parFechaFin);

            SqlParameter parRespuesta = new SqlParameter("@PASRESPUESTA", SqlDbType.Char, 1);
            if (strRespuesta == "")
            {
                parRespuesta.Value = DBNull.Value;
            }
            else
            {
                parRespuesta.Value = strRespuesta;
            }
            objCommand.Parameters.Add(parRespuesta);

            // Same open, begin, execute, commit or roll back sequence as AgregarPasoCaso.
            objConnection.Open();
            SqlTransaction trs = objConnection.BeginTransaction();
            objCommand.Transaction = trs;

            try
            {
                objCommand.ExecuteNonQuery();
                trs.Commit();
                objConnection.Close();
            }
            catch (Exception ex)
            {
                trs.Rollback();
                objConnection.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Método para asignar la regional de un paso a un caso
        /// </summary>
        public void AsignarRegionalPasoCaso()
        {
            // Sends only the step, case, region and country to CCT_ASIGNARREGIONALPASOSCASO; the
            // office is not sent, and empty strings go through as they are, with no NULL mapping.
            BDAcceso BDHelper = new BDAcceso();

            SqlConnection objConnection = BDHelper.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("CCT_ASIGNARREGIONALPASOSCASO", objConnection);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter parId = new SqlParameter("@PASID", SqlDbType.Int);
            parId.Value = intCodigoPaso;
            objCommand.Parameters.Add(parId);
            SqlParameter parCasoId = new SqlParameter("@CASOID", SqlDbType.BigInt);
            parCasoId.Value = longCodigoCaso;
            objCommand.Parameters.Add(parCasoId);

            SqlParameter parregional = new SqlParameter("@PASOREGION", SqlDbType.VarChar, 6);
            parregional.Value = strRegional;
            objCommand.Parameters.Add(parregional);

            SqlParameter parpais = new SqlParameter("@PASOPAIS", SqlDbType.VarChar, 3);
            parpais.Value = strPais;
            objCommand.Parameters.Add(parpais);

            objConnection.Open();
            SqlTransaction trs = objConnection.BeginTransaction();
            objCommand.Transaction = trs;

            try
            {
                objCommand.ExecuteNonQuery();
                trs.Commit();
                objConnection.Close();
            }
            catch (Exception ex)
            {
                trs.Rollback();
                objConnection.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Método para asignar la oficina de un paso a un caso
        /// </summary>
        public void AsignarOficinaPasoCaso()
        {
            // Sends the office, region, country and assignment type with the step and case to
            // CCT_ASIGNAROFICINAPASOSCASO, all passed as stored, including "" and 0.
            BDAcceso BDHelper = new BDAcceso();

            SqlConnection objConnection = BDHelper.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("CCT_ASIGNAROFICINAPASOSCASO", objConnection);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter parId = new SqlParameter("@PASID", SqlDbType.Int);
            parId.Value = intCodigoPaso;
            objCommand.Parameters.Add(parId);
            SqlParameter parCasoId = new SqlParameter("@CASOID", SqlDbType.BigInt);
            parCasoId.Value = longCodigoCaso;
            objCommand.Parameters.Add(parCasoId);

            SqlParameter paroficina = new SqlParameter("@PASOFICINA", SqlDbType.VarChar, 6);
            paroficina.Value = strOficina;
            objCommand.Parameters.Add(paroficina);

            SqlParameter parregional = new SqlParameter("@PASOREGION", SqlDbType.VarChar, 6);
            parregional.Value = strRegional;
            objCommand.Parameters.Add(parregional);

            SqlParameter parpais = new SqlParameter("@PASOPAIS", SqlDbType.VarChar, 3);
            parpais.Value = strPais;
            objCommand.Parameters.Add(parpais);

            SqlParameter parTipoAsignacion = new SqlParameter("@TIPASIGID", SqlDbType.SmallInt);
            // The short field is assigned straight to the SmallInt parameter, so a 0 is sent as 0.
            parTipoAsignacion.Value = shrtTipoAsignacion;
            objCommand.Parameters.Add(parTipoAsignacion);

            objConnection.Open();
            SqlTransaction trs = objConnection.BeginTransaction();
            objCommand.Transaction = trs;

            try
            {
                objCommand.ExecuteNonQuery();
                trs.Commit();
                objConnection.Close();
            }
            catch (Exception ex)
            {
                trs.Rollback();
                objConnection.Close();
                throw ex;
            }
        }



        /// <summary>
        /// Método para asignar el usuario de un paso a un caso
        /// </summary>
        public void AsignarUsuarioPasoCaso()
        {
            // Sends the assignment type and assigned user to CCT_ASIGNARUSUARIOPASOSCASO; neither
            // is checked, so a 0 in either is stored as 0.
            BDAcceso BDHelper = new BDAcceso();

            SqlConnection objConnection = BDHelper.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("CCT_ASIGNARUSUARIOPASOSCASO", objConnection);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter parId = new SqlParameter("@PASID", SqlDbType.Int);
            parId.Value = intCodigoPaso;
            objCommand.Parameters.Add(parId);
            SqlParameter parCasoId = new SqlParameter("@CASOID", SqlDbType.BigInt);
            parCasoId.Value = longCodigoCaso;
            objCommand.Parameters.Add(parCasoId);

            SqlParameter TipoAsignacion = new SqlParameter("@TIPASIGID", SqlDbType.SmallInt);
            TipoAsignacion.Value = shrtTipoAsignacion;
            objCommand.Parameters.Add(TipoAsignacion);

            SqlParameter UsuarioAsignacion = new SqlParameter("@PASOUSUASIGID", SqlDbType.SmallInt);
            UsuarioAsignacion.Value = shrtUsuarioAsignacion;
            objCommand.Parameters.Add(UsuarioAsignacion);

            objConnection.Open();
            SqlTransaction trs = objConnection.BeginTransaction();
            objCommand.Transaction = trs;

            try
            {
                objCommand.ExecuteNonQuery();
                trs.Commit();
                objConnection.Close();
            }
            catch (Exception ex)
            {
                trs.Rollback();
                objConnection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Método para reasignar el usuario de un paso a un caso
        /// </summary>
        public void ReAsignarUsuarioPasoCaso()
        {
            // Reassignment through CCT_REASIGNARPASOSCASO; it is the only method that maps every
            // optional value to NULL when unset: "" for office, region and country, 0 for user and
            // type. For example UsuarioAsignacion = 0 and TipoAsignacion = 3 send @PASOUSUASIGID
            // NULL and @TIPASIGID 3.
            BDAcceso BDHelper = new BDAcceso();

            SqlConnection objConnection = BDHelper.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("CCT_REASIGNARPASOSCASO", objConnection);
            objCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter parId = new SqlParameter("@PASID", SqlDbType.Int);
            parId.Value = intCodigoPaso;
            objCommand.Parameters.Add(parId);

            SqlParameter parCasoId = new SqlParameter("@CASOID", SqlDbType.BigInt);
            parCasoId.Value = longCodigoCaso;
            objCommand.Parameters.Add(parCasoId);

            SqlParameter paroficina = new SqlParameter("@PASOFICINA", SqlDbType.VarChar, 6);
            // As with the answer field, only "" counts as empty here; a null string is passed on
            // unchanged.
            if (strOficina == "")
            {
                paroficina.Value = DBNull.Value;
            }
            else
            {
                paroficina.Value = strOficina;
            }
            objCommand.Parameters.Add(paroficina);

            SqlParameter parregional = new SqlParameter("@PASOREGION", SqlDbType.VarChar, 6);
            if (strRegional == "")
            {
                parregional.Value = DBNull.Value;
            }
            else
            {
                parregional.Value = strRegional;
            }
            objCommand.Parameters.Add(parregional);

            SqlParameter parpais = new SqlParameter("@PASOPAIS", SqlDbType.VarChar, 3);
            if (strPais == "")
            {
                parpais.Value = DBNull.Value;
            }
            else
            {
				parpais.Value = strPais;
            }
            objCommand.Parameters.Add(parpais);

            SqlParameter UsuarioAsignacion = new SqlParameter("@PASOUSUASIGID", SqlDbType.SmallInt);
            // A zero assigned user is sent as NULL here, unlike AsignarUsuarioPasoCaso, which
            // sends 0.
            if (shrtUsuarioAsignacion == 0)
            {
                UsuarioAsignacion.Value = DBNull.Value;
            }
            else
            {
                UsuarioAsignacion.Value = shrtUsuarioAsignacion;
            }
            
            objCommand.Parameters.Add(UsuarioAsignacion);

            SqlParameter TipoAsignacion = new SqlParameter("@TIPASIGID", SqlDbType.SmallInt);
            // The assignment type follows the same rule: 0 becomes NULL, any other value is sent
            // as given.
            if (shrtTipoAsignacion == 0)
            {
                TipoAsignacion.Value = DBNull.Value;
            }
            else
            {
                TipoAsignacion.Value = shrtTipoAsignacion;
            }
            objCommand.Parameters.Add(TipoAsignacion);

            objConnection.Open();
            // Same transaction sequence as the other write methods; a failure rolls back the
            // reassignment as a whole.
            SqlTransaction trs = objConnection.BeginTransaction();
            objCommand.Transaction = trs;

            try
            {
                objCommand.ExecuteNonQuery();
                trs.Commit();
                objConnection.Close();
            }
            catch (Exception ex)
            {
                trs.Rollback();
                objConnection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Método para obtener los pasos de un caso
        /// </summary>
        public DataTable ObtenerPasosCaso()
        {
            // Reads the rows for one case and one step through CCT_GETPASOSCASO; there is no
            // explicit Open because SqlDataAdapter.Fill opens a closed connection itself and
            // closes it again afterwards.
            BDAcceso BDHelper = new BDAcceso();

            SqlConnection objConnection = BDHelper.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("CCT_GETPASOSCASO", objConnection);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter parCaso = new SqlParameter("@CASOID", SqlDbType.BigInt);
            parCaso.Value = longCodigoCaso;
            objCommand.Parameters.Add(parCaso);
            SqlParameter parId = new SqlParameter("@PASID", SqlDbType.Int);
            parId.Value = intCodigoPaso;
            objCommand.Parameters.Add(parId);
            SqlDataAdapter da = new SqlDataAdapter(objCommand);
            DataSet ds = new DataSet();
            // Fill names the first result set "CCT_PASOSCASO"; Tables[0] returns that first set,
            // and any further result sets the procedure returns are not used.
            da.Fill(ds, "CCT_PASOSCASO");
            // Storing the table makes it available afterwards through PasosCaso as well as through
            // the return value.
            dtPasosCaso = ds.Tables[0];
            return dtPasosCaso;
        }

        /// <summary>
        /// Método para listar los pasos de un caso por el codigo del caso 
        /// </summary>
        public DataTable ListarPasosCasoPorCaso()
        {
            // Like ObtenerPasosCaso but filtered by case only; the step code is not sent, so all
            // steps of the case are returned.
            BDAcceso BDHelper = new BDAcceso();

            SqlConnection objConnection = BDHelper.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("CCT_GETPASOSCASOPORCASO", objConnection);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter parCaso = new SqlParameter("@CASOID", SqlDbType.BigInt);
            parCaso.Value = longCodigoCaso;
            objCommand.Parameters.Add(parCaso);
            SqlDataAdapter da = new SqlDataAdapter(objCommand);
            DataSet ds = new DataSet();
            da.Fill(ds, "CCT_PASOSCASO");
            // Overwrites the same cache as ObtenerPasosCaso, so PasosCaso holds whichever of the
            // two ran last.
            dtPasosCaso = ds.Tables[0];
            return dtPasosCaso;
        }

        /// <summary>
        /// Método para listar los pasos que no se han cerrado de un caso
        /// </summary>
        public DataTable ListarPasosNoEjecutados()
        {
            // Returns the case's steps that are not yet closed from
            // CCT_GETLISTAPASOSCASONOEJECUTADOS; only the case code is sent.
            BDAcceso BDHelper = new BDAcceso();

            SqlConnection objConnection = BDHelper.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("CCT_GETLISTAPASOSCASONOEJECUTADOS", objConnection);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter parCaso = new SqlParameter("@CASOID", SqlDbType.BigInt);
            parCaso.Value = longCodigoCaso;
            objCommand.Parameters.Add(parCaso);
            SqlDataAdapter da = new SqlDataAdapter(objCommand);
            DataSet ds = new DataSet();
            da.Fill(ds, "CCT_CASO");
            // The result is returned directly and not stored in dtPasosCaso, so PasosCaso keeps
            // its earlier value after this call.
            return ds.Tables[0];
        }

        /// <summary>
        /// Método para asignar el origen de un paso a un caso
        /// </summary>
        public void AsignarOrigenPasoCaso()
        {
            // Sends only the step, case and assignment type to CCT_ASIGNARORIGENPASOSCASO; the
            // type is passed as stored, so 0 is sent as 0.
            BDAcceso BDHelper = new BDAcceso();
            SqlConnection objConnection = BDHelper.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("CCT_ASIGNARORIGENPASOSCASO", objConnection);
            objCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter parId = new SqlParameter("@PASID", SqlDbType.Int);
            parId.Value = intCodigoPaso;
            objCommand.Parameters.Add(parId);

            SqlParameter parCasoId = new SqlParameter("@CASOID", SqlDbType.BigInt);
            parCasoId.Value = longCodigoCaso;
            objCommand.Parameters.Add(parCasoId);

            SqlParameter parTipoAsignacion = new SqlParameter("@TIPASIGID", SqlDbType.SmallInt);
            parTipoAsignacion.Value = shrtTipoAsignacion;
            objCommand.Parameters.Add(parTipoAsignacion);

            objConnection.Open();
            SqlTransaction trs = objConnection.BeginTransaction();
            objCommand.Transaction = trs;

            try
            {
                // Runs inside the same commit or roll back and rethrow pattern as the other write
                // methods.
                objCommand.ExecuteNonQuery();
                trs.Commit();
                objConnection.Close();
            }
            catch (Exception ex)
            {
                trs.Rollback();
                objConnection.Close();
                throw ex;
            }
        }
    }
}
