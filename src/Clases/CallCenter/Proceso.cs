/*
 * Reads and writes call-center process records through stored procedures and moves a case on to
 * its next steps. Crear, Editar, Consultar and ListarPasos all act on the process whose code is in
 * intCodigoProceso, so that code must be set first or come from Crear, which fills it from the
 * database. Writes open a connection for each call and run in a transaction that rolls back and
 * rethrows on any error. ConsultarPasoSiguiente takes a case's pending steps from PasoCaso and
 * tests each one with Paso.EvaluarFormula. It then opens or closes steps and, when the final step
 * passes, closes the case through Caso.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.CallCenter
{
    /// <summary>
    /// Summary description for Proceso
    /// </summary>
    public class Proceso: MetodoBasicos
    {
        public Proceso()
        {
        }

        #region "PROPIEDADES"
            /// <summary>
            /// Public, and also exposed through NombreProceso; both read and write the same value,
            /// which Crear and Editar send as VarChar(100).
            /// </summary>
            public string strNombreProceso;
            /// <summary>
            /// Also exposed through Descripcion; Crear and Editar send it as VarChar(300).
            /// </summary>
            public string strDescripcion;
            private Int32 intCodigoProceso;
            /// <summary>
            /// Sent to the database as the text of its numeric enum value in a one-character field.
            /// </summary>
            private EstadosProcesos estEstado;
            /// <summary>
            /// Only Editar sends this; Crear leaves it out of the insert.
            /// </summary>
            private string strRequiereGuia;
            /// <summary>
            /// Filled by ListarPasos. ConsultarPasoSiguiente declares a local table with the same
            /// name and never touches this field.
            /// </summary>
            private DataTable dtPasos;

            #region PROPIEDADES

            public Int32 CodigoProceso
            {
                set { intCodigoProceso = value; }
                get { return intCodigoProceso; }
            }
            public EstadosProcesos Estado
            {
                set { estEstado = value; }
                get { return estEstado; }
            }
            public string NombreProceso
            {
                get { return strNombreProceso; }
                set { strNombreProceso = value; }
            }
            public string Descripcion
            {
                set { strDescripcion = value; }
                get { return strDescripcion; }
            }
            public DataTable Pasos
            {
                set { dtPasos = value; }
                get { return dtPasos; }
            }
            public string RequiereGuia
            {
                set { strRequiereGuia = value; }
                get { return strRequiereGuia; }
            }
            #endregion
        #endregion

        #region "METODOS"

        /// <summary>
        /// Inserts the process and stores the generated code in CodigoProceso. The code is read
        /// from the output parameter after execution and before Commit, so if no value comes back
        /// the conversion throws and the insert is rolled back.
        /// </summary>
        public void Crear()
        {
            BDAcceso o = new BDAcceso();
            SqlConnection cn = o.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CCT_INSERTARPROCESO", cn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p1 = new SqlParameter("@PROID", SqlDbType.Int);
            p1.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p1);

            SqlParameter p2 = new SqlParameter("@PRONOMBRE", SqlDbType.VarChar, 100);
            p2.Value = strNombreProceso;
            cmd.Parameters.Add(p2);

            SqlParameter p3 = new SqlParameter("@PRODESCRIPCION", SqlDbType.VarChar, 300);
            p3.Value = strDescripcion;
            cmd.Parameters.Add(p3);

            SqlParameter p4 = new SqlParameter("@PROESTADO", SqlDbType.Char, 1);
            // The enum becomes its number and then text: an underlying value of 1 is sent as "1".
            p4.Value = Convert.ToString(Convert.ToInt32(estEstado));
            cmd.Parameters.Add(p4);
            
            // The open happens before the try, so if it fails the exception comes back with no
            // transaction to roll back.
            cn.Open();
            SqlTransaction tr = cn.BeginTransaction();
            cmd.Transaction = tr;

            try
            {
                cmd.ExecuteNonQuery();                
                intCodigoProceso = Convert.ToInt32(p1.Value.ToString());
                tr.Commit();
                cn.Close();
            }
            catch (Exception e)
            {
                // Any failure, including the ID conversion above, undoes the insert and closes the
                // connection before the exception reaches the caller.
                tr.Rollback();
                cn.Close();
                throw e;
            }
        }

        /// <summary>
        /// Updates the process keyed by CodigoProceso with its name, description, RequiereGuia and
        /// state in one transaction, rolling back and rethrowing on error.
        /// </summary>
        public void Editar()
        {
            BDAcceso o = new BDAcceso();
            SqlConnection cn = o.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CCT_ACTUALIZARPROCESO", cn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p1 = new SqlParameter("@PROID", SqlDbType.Int);
            p1.Value = intCodigoProceso;
            cmd.Parameters.Add(p1);

            SqlParameter p2 = new SqlParameter("@PRONOMBRE", SqlDbType.VarChar, 100);
            p2.Value = strNombreProceso;
            cmd.Parameters.Add(p2);

            SqlParameter p3 = new SqlParameter("@PRODESCRIPCION", SqlDbType.VarChar, 300);
            p3.Value = strDescripcion;
            cmd.Parameters.Add(p3);

            SqlParameter p5 = new SqlParameter("@PROREQUIEREGUIA", SqlDbType.Char, 1);
            p5.Value = Convert.ToString(strRequiereGuia);
            cmd.Parameters.Add(p5);

            SqlParameter p4 = new SqlParameter("@PROESTADO", SqlDbType.Char, 1);
            p4.Value = Convert.ToString(Convert.ToInt32(estEstado));
            cmd.Parameters.Add(p4);            

            cn.Open();
            SqlTransaction tr = cn.BeginTransaction();
            cmd.Transaction = tr;

            try
            {
                cmd.ExecuteNonQuery();
                tr.Commit();
                cn.Close();
            }
            catch (Exception e)
            {
                tr.Rollback();
                cn.Close();
                throw e;
            }
        }

        /// <summary>
        /// Returns the row for CodigoProceso in a DataSet table named CCT_PROCESO.
        /// SqlDataAdapter.Fill opens the closed connection and closes it again, so no explicit Open
        /// is needed.
        /// </summary>
        public DataSet Consultar()
        {
            BDAcceso o = new BDAcceso();
            SqlConnection cn = o.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CCT_GETPROCESO", cn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p1 = new SqlParameter("@PROID", SqlDbType.Int);
            p1.Value = intCodigoProceso;
            cmd.Parameters.Add(p1);            
         
            SqlDataAdapter da;
            da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds, "CCT_PROCESO");
            return ds;
        }

        /// <summary>
        /// Loads the steps of the process given by CodigoProceso, keeps them in Pasos and returns
        /// that same table object, so both references share later changes.
        /// </summary>
        public DataTable ListarPasos()
        {
            BDAcceso o = new BDAcceso();
            SqlConnection cn = o.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CCT_GETLISTAPASOSPROCESO", cn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p1 = new SqlParameter("@PROID", SqlDbType.Int);
            p1.Value = intCodigoProceso;
            cmd.Parameters.Add(p1);

            SqlDataAdapter da;
            da = new SqlDataAdapter(cmd);
            dtPasos = new DataTable();
            da.Fill(dtPasos);
            return dtPasos;
        }

        /// <summary>
        /// Runs CCT_GETLISTAPROCESO with no parameters and returns a new table; no field of this
        /// object is read or changed.
        /// </summary>
        public DataTable ListarProcesos()
        {
            BDAcceso o = new BDAcceso();
            SqlConnection cn = o.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CCT_GETLISTAPROCESO", cn);
            cmd.CommandType = CommandType.StoredProcedure;  

            SqlDataAdapter da;
            da = new SqlDataAdapter(cmd);
            DataTable tabla = new DataTable();
            da.Fill(tabla);
            return tabla;
        }

        /// <summary>
        /// Mediante este método se consultan cual es el siguiente paso que debe ejecutarse en un proceso de un caso.
        /// </summary>
        /// <param name="codigoCaso">Código de caso que se consulta</param>
        /// <returns>retorna un tipo bool true si el caso ya finalizo, false si el caso aun no finaliza</returns>
        public Boolean ConsultarPasoSiguiente(Int64 codigoCaso, short codigoUsuario, int codigoPaso)
        {
            // Starts false and becomes true only when the last pending step passes its formula or
            // when no pending steps remain.
            Boolean BCasoCerrado = false;          
            Int32 Iconsecutivo;            
            PasoCaso oPasoCaso = new PasoCaso();
            oPasoCaso.CodigoCaso = codigoCaso;
            // Local table that hides the dtPasos field. Its row order decides which step counts as
            // final.
            DataTable dtPasos = oPasoCaso.ListarPasosNoEjecutados();
            
            // A null or empty list means nothing is pending, so the else branch reports the case
            // as closed without writing anything.
            if (dtPasos != null && dtPasos.Rows.Count > 0)
            {
                // The PASID of the last row is treated as the final step; for example, pending
                // rows with PASID 10, 12 and 15 give 15.
                Iconsecutivo = Convert.ToInt32(dtPasos.Rows[dtPasos.Rows.Count - 1]["PASID"]);                
                // Every row is tested, not only the first that passes, so one call can record
                // several steps. The same oPasoCaso is reused, and any property not set again
                // keeps its value from an earlier row.
                for (Int32 i = 0; i < dtPasos.Rows.Count; i++)
                {
                    // Rows whose formula fails are skipped. With rows 10, 12 and 15, if only 12
                    // passes, step 12 is opened and false is returned; if 15 passes, it is closed,
                    // the case is closed and true is returned.
                    if (Paso.EvaluarFormula(Convert.ToInt32(dtPasos.Rows[i]["PASID"]), codigoCaso))                    
                    {                        
                        oPasoCaso.CodigoPaso = Convert.ToInt32(dtPasos.Rows[i]["PASID"]);
                        // SI el paso es el último de todo el proceso y se cumple la fórmula                  
                        if (oPasoCaso.CodigoPaso == Iconsecutivo)
                        {                           
                            //Se actualiza el paso que es el último para todo el proceso y se cierra
                            oPasoCaso.Descripcion = "PASO CERRADO";
                            // The final step is recorded as closed, with its start and end both
                            // set to now and the calling user as its user.
                            oPasoCaso.Estado = EstadoPaso.Cerrado;
                            oPasoCaso.FechaInicio = DateTime.Now;
                            oPasoCaso.FechaFin = DateTime.Now;
                            oPasoCaso.Respuesta = "";
                            oPasoCaso.Usuario = codigoUsuario;
                            oPasoCaso.AgregarPasoCaso();

                            BCasoCerrado = true;

                            // Se actualiza el caso a cerrado
                            Caso oCaso = new Caso();
                            oCaso.CodigoCaso = codigoCaso;
                            oCaso.EstadoCaso = "1"; //1 es estado caso cerrado
                            oCaso.Cerrar();
                        }
                        else
                        {                            
                            //Se actualiza el estado paso en proceso del caso
                            oPasoCaso.Descripcion = "";
                            // A step that is not final is recorded as open with user 0, the start
                            // set to now and DateTime.MinValue as the end.
                            oPasoCaso.Estado = EstadoPaso.Abierto;
                            oPasoCaso.FechaFin = DateTime.MinValue;
                            oPasoCaso.FechaInicio = DateTime.Now;
                            oPasoCaso.Respuesta = "";
                            oPasoCaso.Usuario = 0;
                            oPasoCaso.AgregarPasoCaso();
                            
                            //Ahora si en caso de es reasignación de usuarios los asigna previamente.
                            if (dtPasos.Rows[i]["PASORECIBEASIGNACION"].ToString() == "1")
                            {
                                // The assignment values are read from the record of step
                                // codigoPaso in this case, not from the step just opened.
                                // CodigoPaso is switched back to the new PASID before reassigning.
                                oPasoCaso.CodigoPaso = codigoPaso;
                                oPasoCaso.CodigoCaso = codigoCaso;
                                DataTable dtPasoCaso = oPasoCaso.ObtenerPasosCaso();
                            
                                // If that record is missing, no reassignment happens, and
                                // CodigoPaso stays at codigoPaso until the next passing row sets
                                // it again.
                                if (dtPasoCaso != null && dtPasoCaso.Rows.Count > 0)
                                {
                                    oPasoCaso.CodigoPaso = Convert.ToInt32(dtPasos.Rows[i]["PASID"]);                            
                                    // Empty text, which DBNull also gives through ToString,
                                    // becomes 0 or an empty string, so the conversions below never
                                    // receive an empty value.
                                    if (dtPasoCaso.Rows[0]["TIPASIGID"].ToString() == "")
                                    {
                                        oPasoCaso.TipoAsignacion = 0;
                                    }
                                    else
                                    {
                                        oPasoCaso.TipoAsignacion = Convert.ToInt16(dtPasoCaso.Rows[0]["TIPASIGID"]);
                                    }
                                    if (dtPasoCaso.Rows[0]["PASOREGION"].ToString() == "")
                                    {
                                        oPasoCaso.Regional = "";
                                    }
                                    else
                                    {
                                        oPasoCaso.Regional = dtPasoCaso.Rows[0]["PASOREGION"].ToString();
                                    }
                                    if (dtPasoCaso.Rows[0]["PASOPAIS"].ToString() == "")
                                    {
                                        oPasoCaso.Pais = "";
                                    }
                                    else
                                    {
                                        oPasoCaso.Pais = dtPasoCaso.Rows[0]["PASOPAIS"].ToString();
                                    }
                                    if (dtPasoCaso.Rows[0]["PASOFICINA"].ToString() == "")
                                    {
                                        oPasoCaso.Oficina = "";
                                    }
                                    else
                                    {
                                        oPasoCaso.Oficina = dtPasoCaso.Rows[0]["PASOFICINA"].ToString();
                                    }
                                    // "0" and empty both store 0. Any other value must fit in a
                                    // short, or Convert.ToInt16 throws.
                                    if (dtPasoCaso.Rows[0]["PASOUSUASIGID"].ToString() == "0" || dtPasoCaso.Rows[0]["PASOUSUASIGID"].ToString() == "")
                                    {
                                        oPasoCaso.UsuarioAsignacion = 0;
                                    }
                                    else
                                    {
                                        oPasoCaso.UsuarioAsignacion = Convert.ToInt16(dtPasoCaso.Rows[0]["PASOUSUASIGID"].ToString());
                                    }
                                    // Runs with the copied assignment values and the new step's
                                    // PASID set on oPasoCaso.
                                    oPasoCaso.ReAsignarUsuarioPasoCaso();
                                }
                            }
                        }
                    }
                }                
            }
            else
            {
                BCasoCerrado = true;
            }
            return BCasoCerrado;
        }

        #endregion
    }
}
