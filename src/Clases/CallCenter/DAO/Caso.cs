/*
 * Represents a case and carries its keys, process codes, guide, state and comments between the web
 * layer and the database. The write methods (Crear, Reclasificar, Cerrar, AgregarComentarios) read
 * the object's fields and call one stored procedure each inside a local transaction, rolling back
 * and rethrowing on failure. Crear also writes the new case key into CodigoCaso, which the other
 * write methods and ObtenerComentarios then use. The read methods fill a DataTable through a
 * SqlDataAdapter; several take their filter as an argument and ignore the object's fields, so they
 * work on a fresh instance. Every call opens its own connection from
 * BDAcceso.GetConnectionPVentas.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.Utilidades;

namespace BRIDEVEL.Clases.CallCenter
{
	public class Caso
	{
        #region "Variables Privadas"
        /// <summary>
        /// This public field also backs the ProcesoAsociado property, so both give the same object.
        /// </summary>
        public Proceso proProcesoAsociado;
        /// <summary>
        /// Optional reclassification process code. Crear sends zero as NULL, but Reclasificar sends
        /// it as 0.
        /// </summary>
        private int intProcesoReclasificacion = 0;
        /// <summary>
        /// Process code of the case. It gets the same zero handling as intProcesoReclasificacion:
        /// NULL in Crear, 0 in Reclasificar.
        /// </summary>
        private int intProceso;
        /// <summary>
        /// Case key, set by Crear from the output parameter or by the caller. Reclasificar, Cerrar,
        /// AgregarComentarios and ObtenerComentarios use it.
        /// </summary>
        private long longCodigoCaso;        
        private string strGuia;
        private long longCodigoContacto;
        private DataTable dtPasosAsociados;
        private string strEstadoCaso;
        private string strCasoComentarios;
        #endregion

        #region "Propiedades"

        public long CodigoCaso
        {
            get { return longCodigoCaso; }
            set { longCodigoCaso = value; }
        }

        public long CodigoContacto
        {
            get { return longCodigoContacto; }
            set { longCodigoContacto = value; }
        }

        public int ProcesoReclasificacion
        {
            get { return intProcesoReclasificacion; }
            set { intProcesoReclasificacion = value; }
        }

        public int Proceso
        {
            get { return intProceso; }
            set { intProceso = value; }
        }

        public Proceso ProcesoAsociado
        {
            get { return proProcesoAsociado; }
            set { proProcesoAsociado = value; }
        }

        public string Guia
        {
            get { return strGuia; }
            set { strGuia = value; }
        }

        public DataTable PasosAsociados
        {
            get { return dtPasosAsociados;}
            set { dtPasosAsociados = value;}
        }

        public string EstadoCaso
        {
            get { return strEstadoCaso; }
            set { strEstadoCaso = value; }
        }

        public string CasoComentarios
        {
            get { return strCasoComentarios; }
            set { strCasoComentarios = value; }
        }

        #endregion

        /// <summary>
        /// Crea un caso y se asigna el Id del nuevo caso.
        /// </summary>
        public void Crear()
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand(@"CCT_INSERTARCASO", oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter oParCasoID = new SqlParameter("@CASOID", SqlDbType.BigInt);
            oParCasoID.Direction = ParameterDirection.Output;
            oCmd.Parameters.Add(oParCasoID);
            SqlParameter oParProceso = new SqlParameter("@PROID", SqlDbType.Int);
            // A process code of 0 means none and is stored as NULL. For example, Proceso = 0 sends
            // DBNull and Proceso = 7 sends 7.
            if (intProceso == 0) { oParProceso.Value = DBNull.Value; } else { oParProceso.Value = intProceso; }
            oCmd.Parameters.Add(oParProceso);
            SqlParameter oParProcsoReclasificacion = new SqlParameter("@PROIDRECLA", SqlDbType.Int);
            // ProcesoReclasificacion starts at 0, so the new case gets a NULL reclassification
            // process unless a caller sets it.
            if (intProcesoReclasificacion == 0) { oParProcsoReclasificacion.Value = DBNull.Value; } else { oParProcsoReclasificacion.Value = intProcesoReclasificacion; }
            oCmd.Parameters.Add(oParProcsoReclasificacion);
            SqlParameter oParCodigoContacto = new SqlParameter("@CONID", SqlDbType.BigInt); oParCodigoContacto.Value = longCodigoContacto; oCmd.Parameters.Add(oParCodigoContacto);
            // Only the empty string is mapped to NULL here; any other guide value is passed on as
            // set.
            SqlParameter oParGuia = new SqlParameter("@CONGUI", SqlDbType.VarChar, 60); if (strGuia == "") { oParGuia.Value = DBNull.Value; } else { oParGuia.Value = strGuia; } oCmd.Parameters.Add(oParGuia);
            SqlParameter oParCasoEstado = new SqlParameter("@CASOESTADO", SqlDbType.Char, 1);
            oParCasoEstado.Value = strEstadoCaso; oCmd.Parameters.Add(oParCasoEstado);
            oCon.Open();
            SqlTransaction oTran = oCon.BeginTransaction();
            oCmd.Transaction = oTran;
            try
            {
                oCmd.ExecuteNonQuery();
                // Read after execution and before Commit. A NULL output makes Convert.ToInt64 fail
                // on an empty string, which lands in the catch and rolls the insert back.
                longCodigoCaso = Convert.ToInt64(oParCasoID.Value.ToString());
                oTran.Commit();
                oCon.Close();
            }
            catch (Exception ex)
            {
                // Rolls back, closes and rethrows, so the transaction's work is discarded before
                // the caller sees the error.
                oTran.Rollback();
                oCon.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Updates the case in CodigoCaso to this object's Proceso and ProcesoReclasificacion. In
        /// the same call and transaction it records the user, contact reason, optional category and
        /// subcategory, and both call texts. Unlike Crear, both process codes are sent as they are,
        /// so 0 reaches the procedure as 0.
        /// </summary>
        public void Reclasificar(short usuarioReclasificacion, short motivoContacto, short categoria, short subcategoria, string motivoLlamada, string solucionLlamada)
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand(@"CCT_RECLASIFICARCASO", oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter oParCasoID = new SqlParameter("@CASOID", SqlDbType.BigInt);  oParCasoID.Value = longCodigoCaso;  oCmd.Parameters.Add(oParCasoID);
            SqlParameter oParProceso = new SqlParameter("@PROID", SqlDbType.Int); oParProceso.Value = intProceso; oCmd.Parameters.Add(oParProceso);
            SqlParameter oParProcsoReclasificacion = new SqlParameter("@PROIDRECLA", SqlDbType.Int); oParProcsoReclasificacion.Value = intProcesoReclasificacion; oCmd.Parameters.Add(oParProcsoReclasificacion);
            SqlParameter oParUsuarioReclasificacion = new SqlParameter("@USUID", SqlDbType.SmallInt);  oParUsuarioReclasificacion.Value = usuarioReclasificacion;  oCmd.Parameters.Add(oParUsuarioReclasificacion);
            SqlParameter oParMotivoContacto = new SqlParameter("@MOTCONTID", SqlDbType.SmallInt); oParMotivoContacto.Value = motivoContacto; oCmd.Parameters.Add(oParMotivoContacto);
            // A category or subcategory of 0 means none and goes to the database as NULL. For
            // example, categoria 4 with subcategoria 0 sends 4 and NULL.
            SqlParameter oParCategoria = new SqlParameter("@CATID", SqlDbType.SmallInt); if (categoria == 0) { oParCategoria.Value = DBNull.Value; } else { oParCategoria.Value = categoria; } oCmd.Parameters.Add(oParCategoria);
            SqlParameter oParSubcategoria = new SqlParameter("@SUBCATID", SqlDbType.SmallInt); if (subcategoria == 0) { oParSubcategoria.Value = DBNull.Value; } else { oParSubcategoria.Value = subcategoria; }  oCmd.Parameters.Add(oParSubcategoria);
            SqlParameter oParMotivoLlamada= new SqlParameter("@MOTIVOLLAMADA", SqlDbType.VarChar, 1000); oParMotivoLlamada.Value = motivoLlamada; oCmd.Parameters.Add(oParMotivoLlamada);
            SqlParameter oParSolucionLlamada = new SqlParameter("@SOLUCIONLLAMADA", SqlDbType.VarChar, 1000); oParSolucionLlamada.Value = solucionLlamada; oCmd.Parameters.Add(oParSolucionLlamada);
            oCon.Open();
            SqlTransaction oTran = oCon.BeginTransaction();
            oCmd.Transaction = oTran;
            try
            {
                oCmd.ExecuteNonQuery();                
                oTran.Commit();
                oCon.Close();
            }
            catch (Exception ex)
            {
                oTran.Rollback();
                oCon.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Sets the state of the case in CodigoCaso to the fixed value "1". It neither reads nor
        /// updates EstadoCaso on this object.
        /// </summary>
        public void Cerrar()
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand(@"CCT_CERRARCASO", oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter oParCasoID = new SqlParameter("@CASOID", SqlDbType.BigInt); oParCasoID.Value = longCodigoCaso; oCmd.Parameters.Add(oParCasoID);
            SqlParameter oParCasoEstado = new SqlParameter("@CASOESTADO", SqlDbType.Char, 1);
            oParCasoEstado.Value = "1"; oCmd.Parameters.Add(oParCasoEstado);
            oCon.Open();
            SqlTransaction oTran = oCon.BeginTransaction();
            oCmd.Transaction = oTran;
            try
            {
                oCmd.ExecuteNonQuery();
                oTran.Commit();
                oCon.Close();
            }
            catch (Exception ex)
            {
                oTran.Rollback();
                oCon.Close();
                throw ex;
            }
        }       

        /// <summary>
        /// Stores CasoComentarios for the case in CodigoCaso after passing the text through
        /// UtilidadesWeb.EliminarLineasAdicionales. CodigoCaso must be set first.
        /// </summary>
        public void AgregarComentarios()
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand("CCT_AGREGARCOMENTARIOSCASO", oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter oParCasoID = new SqlParameter("@CASOID", SqlDbType.BigInt);
            oParCasoID.Value = longCodigoCaso;
            oCmd.Parameters.Add(oParCasoID);
            SqlParameter oParComentariosCaso = new SqlParameter("@CASOCOMENTARIOS", SqlDbType.VarChar, 5000);
            oParComentariosCaso.Value = UtilidadesWeb.EliminarLineasAdicionales(strCasoComentarios);
            oCmd.Parameters.Add(oParComentariosCaso);
            oCon.Open();
            SqlTransaction oTran = oCon.BeginTransaction();
            oCmd.Transaction = oTran;
            try
            {
                oCmd.ExecuteNonQuery();                
                oTran.Commit();
                oCon.Close();
            }
            catch (Exception ex)
            {
                oTran.Rollback();
                oCon.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Returns the comment rows for CodigoCaso. Fill opens and closes the connection itself, so
        /// the later Close call finds it already closed.
        /// </summary>
        public DataTable ObtenerComentarios()
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand("CCT_GETLISTACOMENTARIOSCASO", oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter oParCasoID = new SqlParameter("@CASOID", SqlDbType.BigInt);
            oParCasoID.Value = longCodigoCaso;
            oCmd.Parameters.Add(oParCasoID);
            SqlDataAdapter oAdapter = new SqlDataAdapter(oCmd);
            DataTable dtComentarios = new DataTable();
            oAdapter.Fill(dtComentarios);
            oCon.Close();
            return dtComentarios;
        }

        /// <summary>
        /// Returns the pending steps for the given user, independent of this object's fields.
        /// </summary>
        public DataTable ObtenerPasosPendientesUsuario(short shtCodigoUsuario)
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand(@"CCT_GETPASOSPENDIENTESUSUARIO", oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter oParCodigoUsuario = new SqlParameter("@USUID", SqlDbType.SmallInt);
            oParCodigoUsuario.Value = shtCodigoUsuario;
            oCmd.Parameters.Add(oParCodigoUsuario);
            // A timeout of 0 lets the query run with no time limit instead of the 30-second
            // default.
            oCmd.CommandTimeout = 0;
            SqlDataAdapter oAdapter = new SqlDataAdapter(oCmd);
            DataSet oDs = new DataSet();
            oAdapter.Fill(oDs, "CCT_USUARIORESPONSABLEPASO");
            // Returns only the first table of the DataSet, the one Fill named
            // CCT_USUARIORESPONSABLEPASO.
            return oDs.Tables[0];
        }

        /// <summary>
        /// Same lookup, narrowed to one case and one step. The case comes from codigoCaso rather
        /// than CodigoCaso, and since there is no timeout override, the default timeout applies.
        /// </summary>
        public DataTable ObtenerPasosPendientesUsuarioPaso(short shtCodigoUsuario, int codigoPaso, long codigoCaso)
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand(@"CCT_GETPASOSPENDIENTESUSUARIOPASO", oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter oParCodigoUsuario = new SqlParameter("@USUID", SqlDbType.SmallInt);
            oParCodigoUsuario.Value = shtCodigoUsuario;
            oCmd.Parameters.Add(oParCodigoUsuario);
            SqlParameter oParCaso = new SqlParameter("@CASOID", SqlDbType.BigInt);
            oParCaso.Value = codigoCaso;
            oCmd.Parameters.Add(oParCaso);
            SqlParameter oParPaso = new SqlParameter("@PASID", SqlDbType.Int);
            oParPaso.Value = codigoPaso;
            oCmd.Parameters.Add(oParPaso);
            SqlDataAdapter oAdapter = new SqlDataAdapter(oCmd);
            DataSet oDs = new DataSet();
            oAdapter.Fill(oDs, "CCT_USUARIORESPONSABLEPASO");
            return oDs.Tables[0];
        }

        /// <summary>
        /// Looks up a case by the casoId argument rather than CodigoCaso, so it works on any
        /// instance.
        /// </summary>
        public DataTable ObtenerInformacionCaso(long casoId)
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand("CCT_GETINFOCASO", oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter oParCasoID = new SqlParameter("@CASOID", SqlDbType.BigInt);
            oParCasoID.Value = casoId;
            oCmd.Parameters.Add(oParCasoID);
            SqlDataAdapter oAdapter = new SqlDataAdapter(oCmd);
            DataTable dtInformacionCaso = new DataTable();
            oAdapter.Fill(dtInformacionCaso);
            oCon.Close();
            return dtInformacionCaso;
        }

        public DataTable ObtenerInformacionCasoPorGuia(string codigoGuia)
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand("CCT_GETINFOCASOGUIA", oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter oParCodigoGuia= new SqlParameter("@CONGUI", SqlDbType.VarChar, 60);
            oParCodigoGuia.Value = codigoGuia;
            oCmd.Parameters.Add(oParCodigoGuia);
            SqlDataAdapter oAdapter = new SqlDataAdapter(oCmd);
            DataTable dtInformacionCaso = new DataTable();
            oAdapter.Fill(dtInformacionCaso);
            oCon.Close();
            return dtInformacionCaso;
        }
        
        /// <summary>
        /// Finds case information for the contact key passed in, not for the CodigoContacto
        /// property.
        /// </summary>
        public DataTable ObtenerInformacionCasoPorContacto(long codigoContacto)
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand("CCT_GETINFOCASOCONTACTO", oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter oParCodigoContacto = new SqlParameter("@CONID", SqlDbType.BigInt);
            oParCodigoContacto.Value = codigoContacto;
            oCmd.Parameters.Add(oParCodigoContacto);
            SqlDataAdapter oAdapter = new SqlDataAdapter(oCmd);
            DataTable dtInformacionCaso = new DataTable();
            oAdapter.Fill(dtInformacionCaso);
            oCon.Close();
            return dtInformacionCaso;
        }

        /// <summary>
        /// Lists rows from CCT_GETLISTAPASOSSIGUIENTESCONASIGNACION for the step codigoPaso; it
        /// sends no case or user filter.
        /// </summary>
        public DataTable ObtenerPasosSiguientesConAsignación(int codigoPaso)
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand("CCT_GETLISTAPASOSSIGUIENTESCONASIGNACION", oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter oParCodigoPaso = new SqlParameter("@PASID", SqlDbType.Int);
            oParCodigoPaso.Value = codigoPaso;
            oCmd.Parameters.Add(oParCodigoPaso);
            SqlDataAdapter oAdapter = new SqlDataAdapter(oCmd);
            DataTable dtPasos = new DataTable();
            oAdapter.Fill(dtPasos);
            oCon.Close();
            return dtPasos;
        }        
	}
}
