/*
 * Maps a call-center case's operations to stored procedures on the BDAcceso.GetConnectionPVentas
 * connection. The write methods Crear, Reclasificar, Cerrar and AgregarComentarios read the
 * instance's fields, run one procedure inside a local transaction, and commit, or roll back and
 * rethrow. Crear writes the new id into CodigoCaso. Reclasificar, Cerrar, AgregarComentarios and
 * ObtenerComentarios all key on that field, so Crear, or setting CodigoCaso, must come first. The
 * remaining read methods take their keys as arguments and ignore the instance's fields. Every
 * method opens its own connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Componentes.Utilidades;

namespace BraneTro.Clases.CallCenter
{
    public class Caso
    {
        #region Atributos
        /// <summary>
        /// Public field that also backs ProcesoAsociado; none of the methods here read it.
        /// </summary>
        public Proceso proProcesoAsociado;
        /// <summary>
        /// Process ids, where zero marks "none": Crear sends zero as NULL, while Reclasificar sends
        /// zero as is.
        /// </summary>
        private int intProcesoReclasificacion;
        private int intProceso;
        private long longCodigoCaso;
        private string strGuia;
        private long longCodigoContacto;
        private DataTable dtPasosAsociados;
        /// <summary>
        /// One-character state code that only Crear sends; Cerrar ignores it and always sends "1".
        /// </summary>
        private string strEstadoCaso;
        /// <summary>
        /// Comment text that AgregarComentarios sends after passing it through
        /// UtilidadesWeb.EliminarLineasAdicionales.
        /// </summary>
        private string strCasoComentarios;
        #endregion

        #region Propiedades
        public long CodigoCaso
        {
            get
            {
                return longCodigoCaso;
            }
            set
            {
                longCodigoCaso = value;
            }
        }
        public long CodigoContacto
        {
            get
            {
                return longCodigoContacto;
            }
            set
            {
                longCodigoContacto = value;
            }
        }
        public int ProcesoReclasificacion
        {
            get
            {
                return intProcesoReclasificacion;
            }
            set
            {
                intProcesoReclasificacion = value;
            }
        }
        public int Proceso
        {
            get
            {
                return intProceso;
            }
            set
            {
                intProceso = value;
            }
        }
        public Proceso ProcesoAsociado
        {
            get
            {
                return proProcesoAsociado;
            }
            set
            {
                proProcesoAsociado = value;
            }
        }
        public string Guia
        {
            get
            {
                return strGuia;
            }
            set
            {
                strGuia = value;
            }
        }
        public DataTable PasosAsociados
        {
            get
            {
                return dtPasosAsociados;
            }
            set
            {
                dtPasosAsociados = value;
            }
        }
        public string EstadoCaso
        {
            get
            {
                return strEstadoCaso;
            }
            set
            {
                strEstadoCaso = value;
            }
        }
        public string CasoComentarios
        {
            get
            {
                return strCasoComentarios;
            }
            set
            {
                strCasoComentarios = value;
            }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Inserts a new case from the current fields with CCT_INSERTARCASO and stores the
        /// generated id in CodigoCaso, which later write methods on this instance need.
        /// </summary>
        public void Crear()
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_INSERTARCASO", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter prmcasoid = new SqlParameter("@CASOID", SqlDbType.BigInt);
            prmcasoid.Direction = ParameterDirection.Output;

            objSqlCommand.Parameters.Add(prmcasoid);

            SqlParameter prmproid = new SqlParameter("@PROID", SqlDbType.Int);
            // Zero becomes SQL NULL: intProceso = 0 sends NULL, while intProceso = 7 sends 7.
            if (intProceso == 0)
                prmproid.Value = System.DBNull.Value;
            else
                prmproid.Value = intProceso;
            objSqlCommand.Parameters.Add(prmproid);

            SqlParameter prmproidrecla = new SqlParameter("@PROIDRECLA", SqlDbType.Int);
            // The same zero-to-NULL rule applies to the reclassification process.
            if (intProcesoReclasificacion == 0)
                prmproidrecla.Value = System.DBNull.Value;
            else
                prmproidrecla.Value = intProcesoReclasificacion;
            objSqlCommand.Parameters.Add(prmproidrecla);

            SqlParameter prmconid = new SqlParameter("@CONID", SqlDbType.BigInt);
            prmconid.Value = longCodigoContacto;
            objSqlCommand.Parameters.Add(prmconid);

            SqlParameter prmcongui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 60);
            // Only the exact empty string maps to NULL; a string of spaces is sent unchanged.
            if (strGuia == "")
                prmcongui.Value = System.DBNull.Value;
            else
                prmcongui.Value = strGuia;

            objSqlCommand.Parameters.Add(prmcongui);

            // Char(1) parameter: strEstadoCaso is passed with no check on its length or content.
            SqlParameter prmcasoestado = new SqlParameter("@CASOESTADO", SqlDbType.Char, 1);
            prmcasoestado.Value = strEstadoCaso;
            objSqlCommand.Parameters.Add(prmcasoestado);

            objConexion.Open();

            // The transaction must be set on the command before execution, as in every write
            // method of this class.
            SqlTransaction myTrans = objConexion.BeginTransaction();
            objSqlCommand.Transaction = myTrans;
            try
            {
                objSqlCommand.ExecuteNonQuery();
                // The output id is read before Commit, so a conversion failure, such as a DBNull
                // output, still rolls the insert back.
                longCodigoCaso = Convert.ToInt64(prmcasoid.Value.ToString());
                myTrans.Commit();
                objConexion.Close();

            }
            catch (Exception ex)
            {
                myTrans.Rollback();
                objConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Records a reclassification of case CodigoCaso through CCT_RECLASIFICARCASO. It sends the
        /// two process ids held in the fields together with the user, contact reason, category,
        /// subcategory, reason text and solution text passed in.
        /// </summary>
        public void Reclasificar(short usuarioReclasificacion, short motivoContacto, short categoria, short subcategoria, string motivoLlamada, string solucionLlamada)
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_RECLASIFICARCASO", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;


            SqlParameter prmcasoid = new SqlParameter("@CASOID", SqlDbType.BigInt);
            prmcasoid.Value = longCodigoCaso;
            objSqlCommand.Parameters.Add(prmcasoid);

            SqlParameter prmproid = new SqlParameter("@PROID", SqlDbType.Int);
            // Unlike Crear, both process ids are sent even when zero; no NULL mapping applies
            // here.
            prmproid.Value = intProceso;
            objSqlCommand.Parameters.Add(prmproid);

            SqlParameter prmproidrecla = new SqlParameter("@PROIDRECLA", SqlDbType.Int);
            prmproidrecla.Value = intProcesoReclasificacion;
            objSqlCommand.Parameters.Add(prmproidrecla);

            SqlParameter prmusuid = new SqlParameter("@USUID", SqlDbType.SmallInt);
            prmusuid.Value = usuarioReclasificacion;
            objSqlCommand.Parameters.Add(prmusuid);

            SqlParameter prmmotcon = new SqlParameter("@MOTCONTID", SqlDbType.SmallInt);
            prmmotcon.Value = motivoContacto;
            objSqlCommand.Parameters.Add(prmmotcon);

            SqlParameter prmcat = new SqlParameter("@CATID", SqlDbType.SmallInt);
            // A category or subcategory of 0 is sent as NULL. For example, categoria 3 with
            // subcategoria 0 sends 3 and NULL.
            if (categoria == 0)
                prmcat.Value = System.DBNull.Value;
            else
                prmcat.Value = categoria;

            objSqlCommand.Parameters.Add(prmcat);

            SqlParameter prmsubcat = new SqlParameter("@SUBCATID", SqlDbType.SmallInt);
            if (subcategoria == 0)
                prmsubcat.Value = System.DBNull.Value;
            else
                prmsubcat.Value = subcategoria;

            objSqlCommand.Parameters.Add(prmsubcat);


            // Reason and solution texts are passed as given, each with declared size 1000.
            SqlParameter prmmotivollamada = new SqlParameter("@MOTIVOLLAMADA", SqlDbType.VarChar, 1000);
            prmmotivollamada.Value = motivoLlamada;
            objSqlCommand.Parameters.Add(prmmotivollamada);

            SqlParameter prmsolucionllamada = new SqlParameter("@SOLUCIONLLAMADA", SqlDbType.VarChar, 1000);
            prmsolucionllamada.Value = solucionLlamada;
            objSqlCommand.Parameters.Add(prmsolucionllamada);

            objConexion.Open();

            // Everything up to Open runs outside the try, so a failure while building parameters
            // leaves no transaction to roll back.
            SqlTransaction myTrans = objConexion.BeginTransaction();
            objSqlCommand.Transaction = myTrans;
            try
            {
                objSqlCommand.ExecuteNonQuery();
                myTrans.Commit();
                objConexion.Close();

            }
            catch (Exception ex)
            {
                // Any failure undoes the reclassification, closes the connection and rethrows.
                myTrans.Rollback();
                objConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Closes case CodigoCaso by sending state "1" to CCT_CERRARCASO. The EstadoCaso field is
        /// neither read nor updated, so afterwards it may still hold the earlier state.
        /// </summary>
        public void Cerrar()
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_CERRARCASO", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;


            SqlParameter prmcasoid = new SqlParameter("@CASOID", SqlDbType.BigInt);
            prmcasoid.Value = longCodigoCaso;
            objSqlCommand.Parameters.Add(prmcasoid);

            SqlParameter prmcasoestado = new SqlParameter("@CASOESTADO", SqlDbType.Char, 1);
            prmcasoestado.Value = "1";
            objSqlCommand.Parameters.Add(prmcasoestado);

            objConexion.Open();

            SqlTransaction myTrans = objConexion.BeginTransaction();
            objSqlCommand.Transaction = myTrans;
            try
            {
                objSqlCommand.ExecuteNonQuery();
                myTrans.Commit();
                objConexion.Close();

            }
            catch (Exception ex)
            {
                myTrans.Rollback();
                objConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Saves CasoComentarios for case CodigoCaso.
        /// </summary>
        public void AgregarComentarios()
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_AGREGARCOMENTARIOSCASO", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter prmcasoid = new SqlParameter("@CASOID", SqlDbType.BigInt);
            prmcasoid.Value = longCodigoCaso;
            objSqlCommand.Parameters.Add(prmcasoid);

            SqlParameter prmcasocomentarios = new SqlParameter("@CASOCOMENTARIOS", SqlDbType.VarChar, 5000);
            // The stored text is whatever UtilidadesWeb.EliminarLineasAdicionales returns for the
            // field, not the raw property. Because this call runs before Open, an exception here
            // leaves no connection open.
            prmcasocomentarios.Value = UtilidadesWeb.EliminarLineasAdicionales(strCasoComentarios);
            objSqlCommand.Parameters.Add(prmcasocomentarios);

            objConexion.Open();

            SqlTransaction myTrans = objConexion.BeginTransaction();
            objSqlCommand.Transaction = myTrans;
            try
            {
                objSqlCommand.ExecuteNonQuery();
                myTrans.Commit();
                objConexion.Close();

            }
            catch (Exception ex)
            {
                myTrans.Rollback();
                objConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Lists the comments of case CodigoCaso. Fill opens the closed connection and closes it
        /// again, so the table is complete before Close runs.
        /// </summary>
        public DataTable ObtenerComentarios()
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_GETLISTACOMENTARIOSCASO", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter prmcasoid = new SqlParameter("@CASOID", SqlDbType.BigInt);
            prmcasoid.Value = longCodigoCaso;
            objSqlCommand.Parameters.Add(prmcasoid);

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataTable objdatatable = new DataTable();
            objSqlDataAdapter.Fill(objdatatable);
            objConexion.Close();
            return objdatatable;
        }

        /// <summary>
        /// Returns the pending steps for the given user, whatever the case fields hold. Only the
        /// first table of the result comes back, and Tables[0] throws if the procedure returns no
        /// result set.
        /// </summary>
        public DataTable ObtenerPasosPendientesUsuario(short shtCodigoUsuario)
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_GETPASOSPENDIENTESUSUARIO", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter prmUSUID = new SqlParameter("@USUID", SqlDbType.SmallInt);
            prmUSUID.Value = shtCodigoUsuario;
            objSqlCommand.Parameters.Add(prmUSUID);
            // A timeout of 0 lets the command wait with no limit instead of SqlCommand's default
            // of 30 seconds.
            objSqlCommand.CommandTimeout = 0;
            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objdataset = new DataSet();
            objSqlDataAdapter.Fill(objdataset, "CCT_USUARIORESPONSABLEPASO");
            return objdataset.Tables[0];
        }

        /// <summary>
        /// Same kind of query, narrowed to one case and one step. The case comes from the
        /// codigoCaso argument, not from CodigoCaso, and only the first table is returned.
        /// </summary>
        public DataTable ObtenerPasosPendientesUsuarioPaso(short shtCodigoUsuario, int codigoPaso, long codigoCaso)
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_GETPASOSPENDIENTESUSUARIOPASO", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter prmUSUID = new SqlParameter("@USUID", SqlDbType.SmallInt);
            prmUSUID.Value = shtCodigoUsuario;
            objSqlCommand.Parameters.Add(prmUSUID);

            SqlParameter prmCASOID = new SqlParameter("@CASOID", SqlDbType.BigInt);
            prmCASOID.Value = codigoCaso;
            objSqlCommand.Parameters.Add(prmCASOID);

            SqlParameter prmPASID = new SqlParameter("@PASID", SqlDbType.Int);
            prmPASID.Value = codigoPaso;
            objSqlCommand.Parameters.Add(prmPASID);

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objdataset = new DataSet();
            objSqlDataAdapter.Fill(objdataset, "CCT_USUARIORESPONSABLEPASO");
            return objdataset.Tables[0];
        }

        /// <summary>
        /// Reads case details for casoId; the instance's CodigoCaso is neither used nor changed.
        /// </summary>
        public DataTable ObtenerInformacionCaso(long casoId)
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_GETINFOCASO", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCasoID = new SqlParameter("@CASOID", SqlDbType.BigInt);
            prmCasoID.Value = casoId;
            objSqlCommand.Parameters.Add(prmCasoID);

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataTable objdatatable = new DataTable();
            objSqlDataAdapter.Fill(objdatatable);
            objConexion.Close();
            return objdatatable;
        }

        public DataTable ObtenerInformacionCasoPorGuia(string codigoGuia)
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_GETINFOCASOGUIA", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCongui = new SqlParameter("@CONGUI", SqlDbType.VarChar,60);
            prmCongui.Value = codigoGuia;
            objSqlCommand.Parameters.Add(prmCongui);

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataTable objdatatable = new DataTable();
            objSqlDataAdapter.Fill(objdatatable);
            objConexion.Close();
            return objdatatable;
        }

        public DataTable ObtenerInformacionCasoPorContacto(long codigoContacto)
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_GETINFOCASOCONTACTO", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure; 

            SqlParameter prmConID = new SqlParameter("@CONID", SqlDbType.BigInt);
            prmConID.Value = codigoContacto;
            objSqlCommand.Parameters.Add(prmConID);

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataTable objdatatable = new DataTable();
            objSqlDataAdapter.Fill(objdatatable);
            objConexion.Close();
            return objdatatable;
        }

        /// <summary>
        /// Returns the rows CCT_GETLISTAPASOSSIGUIENTESCONASIGNACION gives for step codigoPaso; no
        /// case field is involved.
        /// </summary>
        public DataTable ObtenerPasosSiguientesConAsignación(int codigoPaso)
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_GETLISTAPASOSSIGUIENTESCONASIGNACION", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter prmPASID = new SqlParameter("@PASID", SqlDbType.Int);
            prmPASID.Value = codigoPaso;
            objSqlCommand.Parameters.Add(prmPASID);

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataTable objdatatable = new DataTable();
            objSqlDataAdapter.Fill(objdatatable);
            objConexion.Close();
            return objdatatable;
        }

        #endregion



    }
}
