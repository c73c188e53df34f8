/*
 * Loads, inserts, updates and queries one workflow step of a call-center process through stored
 * procedures on the connection from BDAcceso.GetConnectionPVentas, and decides whether a step's
 * prerequisite formula is met for a given case. The private fields mirror the step row. The
 * constructor that takes a code fills them from CCT_GETPASO, and Crear and Editar send them back,
 * so a caller sets the properties before calling either one. Consultar and the three list methods
 * read only the step code, and two of the lists store their result in Usuarios. EvaluarFormula
 * builds a Paso and a PasoCaso, then checks the formula against the case's step rows, using
 * FindInDataTable to locate each referenced step.
 */
using System;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data;

namespace BRIDEVEL.Clases.CallCenter
{
    /// <summary>
    /// Holds one step row in memory; each method creates its own connection for the call, so no
    /// connection is shared between methods or instances.
    /// </summary>
    public class Paso : MetodoBasicos
    {
        #region Atributos
        private Int32 intCodigoPaso;
        private Int32 intCodigoProceso;
        private String strNombrePaso;
        /// <summary>
        /// The step time is kept as Decimal and sent as a SqlDbType.Decimal parameter.
        /// </summary>
        private Decimal fltTiempo;
        /// <summary>
        /// Filled from TIPPASID by the loading constructor; a value other than 1, 2 or 3 leaves the
        /// enum at its default.
        /// </summary>
        private TiposPasos tippasTipoPaso;
        /// <summary>
        /// Sent only by Editar, as a Char parameter of size 1.
        /// </summary>
        private String strAsignacion;
        /// <summary>
        /// Prerequisite formula read by EvaluarFormula: groups are joined by '&amp;' and terms
        /// inside a group by '|'. An empty string means the step has no prerequisites.
        /// </summary>
        private String strFormulaRequisito;
        /// <summary>
        /// Sent by Crear and Editar as a Char parameter of size 1, under a different parameter name
        /// in each.
        /// </summary>
        private String strOficina;
        private DataTable dtFormularios = null;
        /// <summary>
        /// Replaced by each call to ListarUsuariosResponsablesPaso or
        /// ListarUsuariosResponsablesPasoSiguiente, so it holds the result of whichever of the two
        /// ran last.
        /// </summary>
        private DataTable dtUsuarios = null;
        #endregion
        #region Propiedades

        public Int32 CodigoPaso
        {
            get { return intCodigoPaso; }
            set { intCodigoPaso = value; }
        }

        public Int32 CodigoProceso
        {
            get { return intCodigoProceso; }
            set { intCodigoProceso = value; }
        }

        public TiposPasos TipoPaso
        {
            get { return tippasTipoPaso; }
            set { tippasTipoPaso = value; }
        }

        public String NombrePaso
        {
            get { return strNombrePaso; }
            set { strNombrePaso = value; }
        }

        public String FormulaRequisito
        {
            get { return strFormulaRequisito; }
            set { strFormulaRequisito = value; }
        }

        public String Oficina
        {
            get { return strOficina; }
            set { strOficina = value; }
        }
        
        public String Asignacion
        {
            get { return strAsignacion; }
            set { strAsignacion = value; }
        }

        public DataTable Formularios
        {
            get { return dtFormularios; }
            set { dtFormularios = value; }
        }

        public DataTable Usuarios
        {
            get { return dtUsuarios; }
            set { dtUsuarios = value; }
        }

        public Decimal Tiempo
        {
            get { return fltTiempo; }
            set { fltTiempo = value; }
        }
        #endregion

        public Paso() { }

        /// <summary>
        /// Loads the step by code. SqlDataAdapter.Fill opens and closes the connection itself. Only
        /// the first returned row is read, and if no row comes back every field keeps its default:
        /// strings stay null and numbers zero.
        /// </summary>
        public Paso(Int32 CodigoPaso)
        {
            BDAcceso objConn = new BDAcceso();
            SqlConnection sqlCon = objConn.GetConnectionPVentas();
            SqlCommand sqlCom = new SqlCommand("CCT_GETPASO", sqlCon);
            sqlCom.CommandType = CommandType.StoredProcedure;
            SqlParameter prmPASID = new SqlParameter("@PASID", SqlDbType.Int);
            prmPASID.Value = CodigoPaso;
            sqlCom.Parameters.Add(prmPASID);

            try
            {
                SqlDataAdapter sda = new SqlDataAdapter(sqlCom);
                DataSet ds = new DataSet();
                sda.Fill(ds, "CCT_PASO");
                if (ds.Tables[0] != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        this.intCodigoPaso = Convert.ToInt32((ds.Tables[0].Rows[0]["PASID"]));
                        this.intCodigoProceso = Convert.ToInt32(ds.Tables[0].Rows[0]["PROID"]);
                        this.strNombrePaso = ds.Tables[0].Rows[0]["PASNOMBRE"].ToString();
                        this.strOficina = ds.Tables[0].Rows[0]["PASOFICINAREGIONAL"].ToString();
                        this.strFormulaRequisito = ds.Tables[0].Rows[0]["PASFORMULA"].ToString();
                        this.fltTiempo = Convert.ToDecimal(ds.Tables[0].Rows[0]["PASTIEMPO"]);
                        // TIPPASID is compared as text, so a numeric column value 2 becomes "2"
                        // and maps to Decision.
                        switch (ds.Tables[0].Rows[0]["TIPPASID"].ToString())
                        {
                            case "1":
                                this.tippasTipoPaso = TiposPasos.Simple;
                                break;
                            case "2":
                                this.tippasTipoPaso = TiposPasos.Decision;
                                break;
                            case "3":
                                this.tippasTipoPaso = TiposPasos.Notificacion;
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                String strError = e.Message;
                // A bare throw keeps the original stack trace, and the finally block closes the
                // connection on both paths.
                throw;
            }
            finally
            {
                sqlCon.Close();
            }
        }

        public void Crear()
        {
            BDAcceso objConn = new BDAcceso();
            SqlConnection sqlCon = objConn.GetConnectionPVentas();
            SqlCommand sqlCom = new SqlCommand("CCT_INSERTARPASO", sqlCon);
            sqlCom.CommandType = CommandType.StoredProcedure;
            //Parámetros
            SqlParameter prmPASID = new SqlParameter("@PASID", SqlDbType.Int);
            prmPASID.Value = intCodigoPaso;
            sqlCom.Parameters.Add(prmPASID);
            SqlParameter prmPROID = new SqlParameter("@PROID", SqlDbType.Int);
            prmPROID.Value = intCodigoProceso;
            sqlCom.Parameters.Add(prmPROID);
            SqlParameter prmTIPPASID = new SqlParameter("@TIPPASID", SqlDbType.SmallInt);
            // Passes the enum's underlying numeric value as a SmallInt.
            prmTIPPASID.Value = Convert.ToInt16(tippasTipoPaso);
            sqlCom.Parameters.Add(prmTIPPASID);
            SqlParameter prmPASNOMBRE = new SqlParameter("@PASNOMBRE", SqlDbType.VarChar,100);
            prmPASNOMBRE.Value = strNombrePaso;
            sqlCom.Parameters.Add(prmPASNOMBRE);            
            SqlParameter prmPASTIEMPO = new SqlParameter("@PASTIEMPO", SqlDbType.Decimal);
            prmPASTIEMPO.Value = fltTiempo;
            sqlCom.Parameters.Add(prmPASTIEMPO);
            SqlParameter prmPASFORMULA = new SqlParameter("@PASFORMULA", SqlDbType.VarChar, 100);
            prmPASFORMULA.Value = strFormulaRequisito;
            sqlCom.Parameters.Add(prmPASFORMULA); 
            SqlParameter prmPASOFICINA = new SqlParameter("@PASOFICINA", SqlDbType.Char,1);
            prmPASOFICINA.Value = strOficina;
            sqlCom.Parameters.Add(prmPASOFICINA);

            // The connection is opened explicitly here because BeginTransaction needs an open
            // connection.
            sqlCon.Open();
            SqlTransaction trsTran = sqlCon.BeginTransaction();
            // A command on a connection with a pending local transaction must be bound to that
            // transaction, or ExecuteNonQuery throws.
            sqlCom.Transaction = trsTran;
            try 
            {
                sqlCom.ExecuteNonQuery();
                trsTran.Commit();
                sqlCon.Close();
            } 
            catch (Exception e) 
            {
                // Undoes the insert before closing the connection, then passes the exception on to
                // the caller.
                trsTran.Rollback();
                sqlCon.Close();
                throw e;
            }
        }

        public void Editar()
        {
            BDAcceso objConn = new BDAcceso();
            SqlConnection sqlCon = objConn.GetConnectionPVentas();
            SqlCommand sqlCom = new SqlCommand("CCT_ACTUALIZARPASO", sqlCon);
            sqlCom.CommandType = CommandType.StoredProcedure;
            //Parámetros
            SqlParameter prmPASID = new SqlParameter("@PASID", SqlDbType.Int);
            prmPASID.Value = intCodigoPaso;
            sqlCom.Parameters.Add(prmPASID);
            SqlParameter prmTIPPASID = new SqlParameter("@TIPPASID", SqlDbType.SmallInt);
            prmTIPPASID.Value = Convert.ToInt16(tippasTipoPaso);
            sqlCom.Parameters.Add(prmTIPPASID);
            SqlParameter prmPASNOMBRE = new SqlParameter("@PASNOMBRE", SqlDbType.VarChar, 100);
            prmPASNOMBRE.Value = strNombrePaso;
            sqlCom.Parameters.Add(prmPASNOMBRE);
            SqlParameter prmPASTIEMPO = new SqlParameter("@PASTIEMPO", SqlDbType.Decimal);
            prmPASTIEMPO.Value = fltTiempo;
            sqlCom.Parameters.Add(prmPASTIEMPO);
            SqlParameter prmPASOFICINA = new SqlParameter("@PASOFICINAREGIONAL", SqlDbType.Char, 1);
            prmPASOFICINA.Value = strOficina;
            sqlCom.Parameters.Add(prmPASOFICINA);
            SqlParameter prmPASORECIBEASIGNACION = new SqlParameter("@PASORECIBEASIGNACION", SqlDbType.Char, 1);
            prmPASORECIBEASIGNACION.Value = strAsignacion;
            sqlCom.Parameters.Add(prmPASORECIBEASIGNACION);

            sqlCon.Open();
            SqlTransaction trsTran = sqlCon.BeginTransaction();
            sqlCom.Transaction = trsTran;
            try
            {
                sqlCom.ExecuteNonQuery();
                trsTran.Commit();
                sqlCon.Close();
            }
            catch (Exception e)
            {
                trsTran.Rollback();
                sqlCon.Close();
                throw e;
            }
        }

        /// <summary>
        /// Runs the same procedure as the loading constructor for the current CodigoPaso. It
        /// returns the raw DataSet, with its table named "CCT_Paso", and does not fill any fields.
        /// </summary>
        public DataSet Consultar()
        {
            BDAcceso objConn = new BDAcceso();
            SqlConnection sqlCon = objConn.GetConnectionPVentas();
            SqlCommand sqlCom = new SqlCommand("CCT_GETPASO", sqlCon);
            sqlCom.CommandType = CommandType.StoredProcedure;
            //Parámetros
            SqlParameter prmIDPASO = new SqlParameter("@PASID", SqlDbType.Int);
            prmIDPASO.Value = intCodigoPaso;
            sqlCom.Parameters.Add(prmIDPASO);            
            SqlDataAdapter sqlDtAd = new SqlDataAdapter(sqlCom);
            DataSet ds = new DataSet();
            sqlDtAd.Fill(ds, "CCT_Paso");
            sqlCon.Close();
            return ds;
        }

        public void AsignarTiempo() { }
        public void AsignarUsuariosResponsables() { }
        public void AsignarEscalabilidadUsuario() { }
        public void BorrarUsuarioResponsable() { }
        /// <summary>
        /// Fills a new table with the responsible users for the current step, stores it in Usuarios
        /// and returns that same reference, so a later call replaces what the property returns.
        /// </summary>
        public DataTable ListarUsuariosResponsablesPaso()
        {
            BDAcceso objConn = new BDAcceso();
            SqlConnection sqlCon = objConn.GetConnectionPVentas();
            SqlCommand sqlCom = new SqlCommand("CCT_GETLISTAUSUARIOSRESPONSABLESPASO", sqlCon);
            sqlCom.CommandType = CommandType.StoredProcedure;
            //Parámetros
            SqlParameter prmPASID = new SqlParameter("@PASID", SqlDbType.Int);
            prmPASID.Value = intCodigoPaso;
            sqlCom.Parameters.Add(prmPASID);
            SqlDataAdapter sqlDtAd = new SqlDataAdapter(sqlCom);
            dtUsuarios = new DataTable();
            sqlDtAd.Fill(dtUsuarios);
            sqlCon.Close();
            return this.Usuarios;
        }
        /// <summary>
        /// Works like ListarUsuariosResponsablesPaso but runs the procedure for the next step's
        /// responsible users; it also overwrites Usuarios.
        /// </summary>
        public DataTable ListarUsuariosResponsablesPasoSiguiente() {
            BDAcceso objConn = new BDAcceso();
            SqlConnection sqlCon = objConn.GetConnectionPVentas();
            SqlCommand sqlCom = new SqlCommand("CCT_GETLISTAUSUARIOSRESPONSABLESPASOSIGUIENTE", sqlCon);
            sqlCom.CommandType = CommandType.StoredProcedure;
            //Parámetros
            SqlParameter prmPASID = new SqlParameter("@PASID", SqlDbType.Int);
            prmPASID.Value = intCodigoPaso;
            sqlCom.Parameters.Add(prmPASID);
            SqlDataAdapter sqlDtAd = new SqlDataAdapter(sqlCom);
            dtUsuarios = new DataTable();
            sqlDtAd.Fill(dtUsuarios);
            sqlCon.Close();
            return this.Usuarios;
        }
        /// <summary>
        /// Returns a new table of escalation users for the step without storing it on the instance.
        /// </summary>
        public DataTable ListarUsuariosEscalonamientoPaso() {
            BDAcceso objConn = new BDAcceso();
            SqlConnection sqlCon = objConn.GetConnectionPVentas();
            SqlCommand sqlCom = new SqlCommand("CCT_GETLISTAUSUARIOSESCALONAMIENTOPASO", sqlCon);
            sqlCom.CommandType = CommandType.StoredProcedure;
            //Parámetros
            SqlParameter prmIDPASO = new SqlParameter("@PASID", SqlDbType.Int);
            prmIDPASO.Value = intCodigoPaso;
            sqlCom.Parameters.Add(prmIDPASO);
            SqlDataAdapter sqlDtAd = new SqlDataAdapter(sqlCom);
            DataTable dt = new DataTable();
            sqlDtAd.Fill(dt);
            sqlCon.Close();
            return dt;
        }

        /// <summary>
        /// Returns true when the step's formula is met by the case's steps. Every '&amp;' group
        /// must hold, and a group holds if any of its '|' terms holds. A step with an empty formula
        /// always passes.
        /// </summary>
        public static bool EvaluarFormula(Int32 codigoPaso, Int64 codigoCaso)
        {
            string strOperacion = "&";
            string strOperacion2 = "|";
            int Indice = 0;
            bool requisito = false;
            bool requisito2 = false;
            bool requisito3 = true;
            // ListarPasosCasoPorCaso fills PasosCaso with the case's step rows, and every term
            // below looks up its step there by PASID.
            PasoCaso objPasoCaso = new PasoCaso();
            BRIDEVEL.Clases.CallCenter.Paso objPaso = new BRIDEVEL.Clases.CallCenter.Paso(codigoPaso);
            objPasoCaso.CodigoCaso = codigoCaso;
            objPasoCaso.ListarPasosCasoPorCaso();
            char[] separators = strOperacion.ToCharArray();
            char[] separators2 = strOperacion2.ToCharArray();            
            if (objPaso.strFormulaRequisito != "") //Sí existen requisitos
            {              
                    // Example: "S12|7&4" splits into the groups "S12|7" and "4". The first group
                    // holds if step 12 has PASRESPUESTA "SI" with ESTID "3", or if step 7 has
                    // ESTID "3". The second group needs step 4 with ESTID "3". The result is true
                    // only if both groups hold.
                    string[] arrMatch = objPaso.strFormulaRequisito.Split(separators[0]);
                    string[] arrMatchOr = null;
                    foreach (String s in arrMatch)
                    {
                        // Blank groups, such as the one after a trailing '&', are skipped and do
                        // not affect the result.
                        if (s.Trim() != "")
                        {
                            arrMatchOr = s.Split(separators2[0]);
                            // Each group starts as false, and its terms are then ORed together
                            // below.
                            requisito = false;
                            if (arrMatchOr.Length > 0)
                            {
                                foreach (String sOr in arrMatchOr)
                                {
                                    // A literal "0" term is always met.
                                    if (sOr == "0")
                                    {
                                        requisito2 = true;
                                    }
                                    else
                                    {
                                        // A leading N or S means the rest of the term is a step
                                        // code. That step's recorded answer must be "NO" for N or
                                        // "SI" for S, and its ESTID must be "3".
                                        if ((sOr.Substring(0, 1) == "N") || (sOr.Substring(0, 1) == "S"))//Respuesta si/no
                                        {
                                            Indice = FindInDataTable(objPasoCaso.PasosCaso, "PASID", sOr.Substring(1, sOr.Length - 1));
                                            if (Indice > -1)
                                            {
                                                if (sOr.Substring(0, 1) == "N")
                                                {
                                                    if (objPasoCaso.PasosCaso.Rows[Indice]["PASRESPUESTA"].ToString() == "NO" & objPasoCaso.PasosCaso.Rows[Indice]["ESTID"].ToString() == "3")
                                                    {
                                                        requisito2 = true;
                                                    }
                                                    else
                                                    {
                                                        requisito2 = false;
                                                    }
                                                }
                                                else
                                                {
                                                    if (objPasoCaso.PasosCaso.Rows[Indice]["PASRESPUESTA"].ToString() == "SI" & objPasoCaso.PasosCaso.Rows[Indice]["ESTID"].ToString() == "3")
                                                    {
                                                        requisito2 = true;
                                                    }
                                                    else
                                                    {
                                                        requisito2 = false;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                requisito2 = false;
                                            }
                                        }
                                        else
                                        {
                                            // A term with no prefix is a bare step code, which is
                                            // met only when that step has ESTID "3" in the case.
                                            Indice = FindInDataTable(objPasoCaso.PasosCaso, "PASID", sOr);
                                            if (Indice > -1)
                                            {
                                                if (objPasoCaso.PasosCaso.Rows[Indice]["ESTID"].ToString() == "3")
                                                {
                                                    requisito2 = true;
                                                }
                                                else
                                                {
                                                    requisito2 = false;
                                                }
                                            }
                                            else
                                            {
                                                // A step code that is not among the case's steps
                                                // counts as not met.
                                                requisito2 = false;
                                            }
                                        }
                                    }
                                    // Once any term in the group is true, the group stays true.
                                    if (requisito == false)
                                    {
                                        requisito = requisito2;
                                    }
                                }
                                // Once any group is false, the overall result stays false; later
                                // groups are still evaluated but cannot change it.
                                if (requisito3 == true)
                                {
                                    requisito3 = requisito;
                                }
                            }
                        }
                    }
            }
            return requisito3;
        }
        /// <summary>
        /// Scans the rows in order and returns the index of the first row whose cell in the named
        /// column, compared as text, equals objvalue. Returns -1 when no row matches, including
        /// when the table is empty.
        /// </summary>
        public static int FindInDataTable(DataTable dt, string columnName, string objvalue)
        {
            int colIndex = dt.Columns.IndexOf(columnName);

            for (int rowIndex = 0; rowIndex < dt.Rows.Count; rowIndex++)
            {
                if (dt.Rows[rowIndex][colIndex].ToString() == objvalue)
                {
                    return rowIndex;
                }
            }
            return -1;
        }  
    }
}
