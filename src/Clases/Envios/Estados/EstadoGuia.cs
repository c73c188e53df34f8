/*
 * Loads state records from the ENV_ESTADOS data through stored procedures, exposes them read-only,
 * and returns lists of states as DataSets for combos, along with observation lookups, an
 * observation insert and a state check. Each of the three loading constructors runs one procedure
 * with one input and several output parameters, then copies the outputs into private fields by
 * converting them through strings. The named static factories all go through the integer
 * constructor, so each call makes its own database round trip. Every method gets its own
 * connection from BDAcceso.GetConnectionPVentas, and no connection is shared between calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using BRIDEVEL.Componentes.BD;


namespace  BRIDEVEL.Clases.Envios.Estados
{
    /// <summary>
    /// Each instance holds one state row: its code, name, description, automatic flag, visibility
    /// flag and the code of the state before it (CODESTANT). The two-table joins in TraerCombo(int,
    /// int, bool) follow that CODESTANT link in either direction.
    /// </summary>
    public class EstadoGuia
    {
        private int intCodigo_l;
        private string strNombre_l;
        private string strDescripcion_l;
        private bool bolEstadoAutomatico_l;
        private int intEstadoAnterior_l;
        /// <summary>
        /// Only the integer and string constructors fill this; the box constructor leaves it false.
        /// </summary>
        private bool bolVisible_l;
        /// <summary>
        /// Only the IdProceso setter assigns this; no constructor does, not even the one taking
        /// strIdProceso_p.
        /// </summary>
        private int intIdProceso_l;


        public int Codigo
        {
            get { return intCodigo_l; }
        }

        public string Nombre
        {
            get { return strNombre_l; }
        }

        public string Descripcion
        {
            get { return strDescripcion_l; }
        }

        public bool Automatico
        {
            get { return bolEstadoAutomatico_l; }
        }

        public int EstadoAnterior
        {
            get { return intEstadoAnterior_l; }
        }

        public bool Visible
        {
            get { return bolVisible_l; }
        }

        public int IdProceso
        {
            get { return intIdProceso_l; }
            set { intIdProceso_l = value; }
        }


        /// <summary>
        /// Leaves every field at its default (0, null or false) without touching the database, so
        /// Nombre and Descripcion return null.
        /// </summary>
        public EstadoGuia()
        {
        }


        public EstadoGuia(int intCodigo_p)
        {
            BDAcceso objBDAccDiana = new BDAcceso();
            SqlConnection objConnDiana = objBDAccDiana.GetConnectionPVentas();

            SqlCommand objCommDiana = new SqlCommand("ENV_GETESTADO", objConnDiana);
            objCommDiana.CommandType = CommandType.StoredProcedure;

            SqlParameter objparCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
            objparCODEST.Value = intCodigo_p;
            objCommDiana.Parameters.Add(objparCODEST);

            SqlParameter objparCODESTANT = new SqlParameter("@CODESTANT", SqlDbType.Int);
            objparCODESTANT.Direction = ParameterDirection.Output;
            objCommDiana.Parameters.Add(objparCODESTANT);

            SqlParameter objparNOMEST = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
            objparNOMEST.Direction = ParameterDirection.Output;
            objCommDiana.Parameters.Add(objparNOMEST);

            SqlParameter objparDESEST = new SqlParameter("@DESEST", SqlDbType.VarChar, 1000);
            objparDESEST.Direction = ParameterDirection.Output;
            objCommDiana.Parameters.Add(objparDESEST);

            SqlParameter objparINDESTAUT = new SqlParameter("@INDESTAUT", SqlDbType.Bit);
            objparINDESTAUT.Direction = ParameterDirection.Output;
            objCommDiana.Parameters.Add(objparINDESTAUT);

            SqlParameter objparINDVISCLI = new SqlParameter("@INDVISCLI", SqlDbType.Bit);
            objparINDVISCLI.Direction = ParameterDirection.Output;
            objCommDiana.Parameters.Add(objparINDVISCLI);


            // Output values can only be read after ExecuteNonQuery has run, so the conversions
            // below must stay after it. Closing first does no harm, because the values stay on the
            // parameter objects.
            objConnDiana.Open();
            objCommDiana.ExecuteNonQuery();
            objConnDiana.Close();

            intCodigo_l = intCodigo_p;
            // Each output is turned into a string and parsed back. A NULL output is DBNull, whose
            // string is empty, so Convert.ToInt32 or Convert.ToBoolean throws FormatException. A
            // bit output comes back as a bool, so its string is "True" or "False" and it parses
            // cleanly.
            intEstadoAnterior_l = Convert.ToInt32(objparCODESTANT.Value.ToString());
            strNombre_l = objparNOMEST.Value.ToString();
            strDescripcion_l = objparDESEST.Value.ToString();
            bolEstadoAutomatico_l = Convert.ToBoolean(objparINDESTAUT.Value.ToString());
            bolVisible_l = Convert.ToBoolean(objparINDVISCLI.Value.ToString());
        }

        /// <summary>
        /// Looks a state up by strIdProceso_p rather than by its code, through ENV_GETESTADOTCC.
        /// That procedure also returns the state code as an output.
        /// </summary>
        public EstadoGuia(string strIdProceso_p)
        {
            try
            {
                BDAcceso objBDAccDiana = new BDAcceso();
                SqlConnection objConnDiana = objBDAccDiana.GetConnectionPVentas();

                SqlCommand objCommDiana = new SqlCommand("ENV_GETESTADOTCC", objConnDiana);
                objCommDiana.CommandType = CommandType.StoredProcedure;
                
                SqlParameter objparIDPROCESO = new SqlParameter("@IDPROCESO", SqlDbType.Int);
                // A string goes into an Int-typed parameter, and ADO.NET converts it when the
                // command runs. A non-numeric value such as "12a" therefore fails at
                // ExecuteNonQuery, not here.
                objparIDPROCESO.Value = strIdProceso_p;
                objCommDiana.Parameters.Add(objparIDPROCESO);

                SqlParameter objparCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
                objparCODEST.Direction = ParameterDirection.Output;
                objCommDiana.Parameters.Add(objparCODEST);
                
                SqlParameter objparCODESTANT = new SqlParameter("@CODESTANT", SqlDbType.Int);
                objparCODESTANT.Direction = ParameterDirection.Output;
                objCommDiana.Parameters.Add(objparCODESTANT);

                SqlParameter objparNOMEST = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
                objparNOMEST.Direction = ParameterDirection.Output;
                objCommDiana.Parameters.Add(objparNOMEST);

                SqlParameter objparDESEST = new SqlParameter("@DESEST", SqlDbType.VarChar, 1000);
                objparDESEST.Direction = ParameterDirection.Output;
                objCommDiana.Parameters.Add(objparDESEST);

                SqlParameter objparINDESTAUT = new SqlParameter("@INDESTAUT", SqlDbType.Bit);
                objparINDESTAUT.Direction = ParameterDirection.Output;
                objCommDiana.Parameters.Add(objparINDESTAUT);

                SqlParameter objparINDVISCLI = new SqlParameter("@INDVISCLI", SqlDbType.Bit);
                objparINDVISCLI.Direction = ParameterDirection.Output;
                objCommDiana.Parameters.Add(objparINDVISCLI);


                objConnDiana.Open();
                objCommDiana.ExecuteNonQuery();
                objConnDiana.Close();

                // The missing-code check runs before any conversion. An unknown id gives this
                // message naming strIdProceso_p instead of the FormatException the Int32
                // conversion of an empty string would raise.
                if (objparCODEST.Value == System.DBNull.Value)
                {
                    throw new Exception("No existe el codigo de estado TCC " + strIdProceso_p);
                }

                intCodigo_l = Convert.ToInt32(objparCODEST.Value.ToString());
                intEstadoAnterior_l = Convert.ToInt32(objparCODESTANT.Value.ToString());
                strNombre_l = objparNOMEST.Value.ToString();
                strDescripcion_l = objparDESEST.Value.ToString();
                bolEstadoAutomatico_l = Convert.ToBoolean(objparINDESTAUT.Value.ToString());
                bolVisible_l = Convert.ToBoolean(objparINDVISCLI.Value.ToString());
            }
            catch (Exception objExcep)
            {
                throw objExcep;
            }
        }

        public EstadoGuia(int intCodigo_p, bool blnEstadoBox_p)
        {
            BDAcceso objBDAccDiana = new BDAcceso();
            SqlConnection objConnDiana = objBDAccDiana.GetConnectionPVentas();

            SqlCommand objCommDiana = new SqlCommand("ENV_GETESTADOBOX", objConnDiana);
            objCommDiana.CommandType = CommandType.StoredProcedure;

            SqlParameter objparCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
            objparCODEST.Value = intCodigo_p;
            objCommDiana.Parameters.Add(objparCODEST);

            SqlParameter objparCODESTANT = new SqlParameter("@CODESTANT", SqlDbType.Int);
            objparCODESTANT.Direction = ParameterDirection.Output;
            objCommDiana.Parameters.Add(objparCODESTANT);

            SqlParameter objparNOMEST = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
            objparNOMEST.Direction = ParameterDirection.Output;
            objCommDiana.Parameters.Add(objparNOMEST);

            SqlParameter objparDESEST = new SqlParameter("@DESEST", SqlDbType.VarChar, 1000);
            objparDESEST.Direction = ParameterDirection.Output;
            objCommDiana.Parameters.Add(objparDESEST);

            SqlParameter objparINDESTAUT = new SqlParameter("@INDESTAUT", SqlDbType.Bit);
            objparINDESTAUT.Direction = ParameterDirection.Output;
            objCommDiana.Parameters.Add(objparINDESTAUT);


            objConnDiana.Open();
            objCommDiana.ExecuteNonQuery();
            objConnDiana.Close();

            intCodigo_l = intCodigo_p;
            intEstadoAnterior_l = Convert.ToInt32(objparCODESTANT.Value.ToString());
            strNombre_l = objparNOMEST.Value.ToString();
            strDescripcion_l = objparDESEST.Value.ToString();
            bolEstadoAutomatico_l = Convert.ToBoolean(objparINDESTAUT.Value.ToString());
        }


        /// <summary>
        /// Returns code and name for the codes 35, 204, 205 and 206 that exist in ENV_ESTADOS,
        /// ordered so 35 comes first, in a table named ENV_ESTADO. Fill opens and closes the
        /// connection itself, which is why none is opened here.
        /// </summary>
        public static DataSet TraerCombo()
        {
            BDAcceso objBDAccDiana = new BDAcceso();

            SqlConnection objConnDiana = objBDAccDiana.GetConnectionPVentas();

            SqlDataAdapter mobjDtAdDiana = new SqlDataAdapter("SELECT CODEST, NOMEST FROM ENV_ESTADOS WHERE  (CODEST >= 204 AND CODEST <= 206) OR (CODEST = 35) ORDER BY CODEST", objConnDiana);

            DataSet mobjDtsDiana = new DataSet();

            mobjDtAdDiana.Fill(mobjDtsDiana, "ENV_ESTADO");

            return mobjDtsDiana;
        }


        /// <summary>
        /// Lists states with INDVISCLIWEB = 1 in code order. This column is separate from the
        /// INDVISCLI output behind Visible.
        /// </summary>
        public static DataSet TraerEstadosWeb()
        {
            BDAcceso objBDAccDiana = new BDAcceso();

            SqlConnection objConnDiana = objBDAccDiana.GetConnectionPVentas();

            SqlDataAdapter mobjDtAdDiana = new SqlDataAdapter("SELECT CODEST, NOMEST FROM ENV_ESTADOS WHERE INDVISCLIWEB = 1 ORDER BY CODEST", objConnDiana);

            DataSet mobjDtsDiana = new DataSet();

            mobjDtAdDiana.Fill(mobjDtsDiana, "ENV_ESTADO");

            return mobjDtsDiana;
        }


        /// <summary>
        /// Returns the same rows as TraerEstadosWeb, but the CASE gives code 600 sort key 1 and
        /// every other code key 2, so 600 comes first. Rows sharing key 2 have no defined order.
        /// Code 600 is the one EntregadaDestinatario loads.
        /// </summary>
        public DataSet TraerEstadosMobile()
        {
            BDAcceso objBDAccDiana = new BDAcceso();

            SqlConnection objConnDiana = objBDAccDiana.GetConnectionPVentas();

            SqlDataAdapter mobjDtAdDiana = new SqlDataAdapter("SELECT CODEST, NOMEST FROM ENV_ESTADOS WHERE INDVISCLIWEB = 1 ORDER BY case CODEST WHEN 600 THEN 1 ELSE 2 END", objConnDiana);

            DataSet mobjDtsDiana = new DataSet();

            mobjDtAdDiana.Fill(mobjDtsDiana, "ENV_ESTADO");

            return mobjDtsDiana;
        }


        /// <summary>
        /// Returns only codes 200 and 50, in descending order, so 200 is the first row. These are
        /// the codes RecibidaPaisDestino and EstadoAnulada load.
        /// </summary>
        public  DataSet TraerEstadosEscaneo()
        {
            BDAcceso objBDAccDiana = new BDAcceso();
        
            SqlConnection objConnDiana = objBDAccDiana.GetConnectionPVentas();
          
            SqlDataAdapter mobjDtAdDiana = new SqlDataAdapter("SELECT CODEST, NOMEST FROM ENV_ESTADOS WHERE CODEST IN (200,50) ORDER BY CODEST DESC", objConnDiana);
            
            DataSet mobjDtsDiana = new DataSet();
          
            mobjDtAdDiana.Fill(mobjDtsDiana, "ENV_ESTADO");

            return mobjDtsDiana;
        }

        /// <summary>
        /// Reads TRP_TIPOUNIDADCALENDARIO rather than a state table, sorted by description, into a
        /// DataSet table of the same name. It reads no instance field.
        /// </summary>
        public DataSet TraerCalendario()
        {
            BDAcceso objBDAccDiana = new BDAcceso();

            SqlConnection objConnDiana = objBDAccDiana.GetConnectionPVentas();

            SqlDataAdapter mobjDtAdDiana = new SqlDataAdapter("SELECT ID, CODIGO,DESCRIPCION FROM TRP_TIPOUNIDADCALENDARIO ORDER BY DESCRIPCION", objConnDiana);

            DataSet mobjDtsDiana = new DataSet();

            mobjDtAdDiana.Fill(mobjDtsDiana, "TRP_TIPOUNIDADCALENDARIO");

            return mobjDtsDiana;
        }


        /// <summary>
        /// Merges both state tables into one list and keeps their codes apart by offset. Code 20
        /// from ENV_ESTADOS becomes 1020 with "ENVIO - " before its name, and code 20 from
        /// ENV_ESTADOSBOX becomes 2020 with "BOX - ". Subtracting 1000 or 2000 recovers the source
        /// code only while source codes stay below 1000. UNION drops duplicate rows, but the
        /// prefixes keep rows from the two tables distinct. Sorting by the prefixed name groups the
        /// rows by source.
        /// </summary>
        public static DataSet TraerEstadosEmailBox()
        {
            BDAcceso objBDAccDiana = new BDAcceso();

            SqlConnection objConnDiana = objBDAccDiana.GetConnectionPVentas();

            SqlDataAdapter mobjDtAdDiana = new SqlDataAdapter("SELECT (1000 + CODEST) AS CODEST, ('ENVIO - ' + NOMEST) AS NOMEST FROM	ENV_ESTADOS UNION " +
                                                              "SELECT (2000 + CODEST) AS CODEST, ('BOX - ' + NOMEST) AS NOMEST FROM	ENV_ESTADOSBOX " +
                                                              "ORDER BY NOMEST", objConnDiana);

            DataSet mobjDtsDiana = new DataSet();

            mobjDtAdDiana.Fill(mobjDtsDiana, "ENV_ESTADO");

            return mobjDtsDiana;
        }

        /// <summary>
        /// pstrCriterio is pasted straight after "WHERE CODEST ", so it must be the rest of a
        /// comparison. For example, "= 600" gives "WHERE CODEST = 600 ORDER BY CODEST", and "IN
        /// (200,50)" returns both rows. An empty string leaves "WHERE CODEST ORDER BY", which the
        /// server rejects.
        /// </summary>
        public static DataSet TraerCombo(string pstrCriterio)
        {
            BDAcceso objBDAccDiana = new BDAcceso();

            SqlConnection objConnDiana = objBDAccDiana.GetConnectionPVentas();

            SqlDataAdapter mobjDtAdDiana = new SqlDataAdapter("SELECT CODEST, NOMEST FROM ENV_ESTADOS WHERE CODEST " + pstrCriterio + " ORDER BY CODEST", objConnDiana);

            DataSet mobjDtsDiana = new DataSet();

            mobjDtAdDiana.Fill(mobjDtsDiana, "ENV_ESTADO");

            return mobjDtsDiana;
        }

        /// <summary>
        /// Runs ENV_GETOBSERVACIONESESTADOS for one state code. With no table name, Fill stores the
        /// result sets as Table, Table1 and so on, and it opens and closes the connection itself.
        /// </summary>
        public static DataSet ConsultarObservacionesEstado(int intEstado)
        {
            BDAcceso objBDAccDiana = new BDAcceso();
            SqlConnection objConnDiana = objBDAccDiana.GetConnectionPVentas();
            SqlCommand objCommDiana = new SqlCommand("ENV_GETOBSERVACIONESESTADOS", objConnDiana);
            objCommDiana.CommandType = CommandType.StoredProcedure;
            SqlParameter objparCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
            objparCODEST.Value = intEstado;
            objCommDiana.Parameters.Add(objparCODEST);
            SqlDataAdapter mobjDtAdDiana = new SqlDataAdapter(objCommDiana);
            DataSet mobjDtsDiana = new DataSet();
            mobjDtAdDiana.Fill(mobjDtsDiana);
            return mobjDtsDiana;
        }


        public static DataSet ConsultarObservacionesEstadoTCC(int intNovedad)
        {
            BDAcceso objBDAccDiana = new BDAcceso();
            SqlConnection objConnDiana = objBDAccDiana.GetConnectionPVentas();
            SqlCommand objCommDiana = new SqlCommand("ENV_GETOBSERVACIONESESTADOSTCC", objConnDiana);
            objCommDiana.CommandType = CommandType.StoredProcedure;
            SqlParameter objparIDNOVEDAD = new SqlParameter("@IDNOVEDAD", SqlDbType.Int);
            objparIDNOVEDAD.Value = intNovedad;
            objCommDiana.Parameters.Add(objparIDNOVEDAD);
            SqlDataAdapter mobjDtAdDiana = new SqlDataAdapter(objCommDiana);
            DataSet mobjDtsDiana = new DataSet();
            mobjDtAdDiana.Fill(mobjDtsDiana);
            return mobjDtsDiana;
        }


        public static void InsertarObservacionesEstadoGuia(int intCODOBS, string strCODOFI, string strCONGUI)
        {
            BDAcceso objBDAccDiana = new BDAcceso();
            SqlConnection objConnDiana = objBDAccDiana.GetConnectionPVentas();
            SqlCommand objCommDiana = new SqlCommand("ENV_INSERTAROBSERVACIONESTADOGUIA", objConnDiana);
            objCommDiana.CommandType = CommandType.StoredProcedure;
            SqlParameter objparCODOBS = new SqlParameter("@CODOBS", SqlDbType.Int);
            objparCODOBS.Value = intCODOBS;
            objCommDiana.Parameters.Add(objparCODOBS);
            SqlParameter objparCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objparCODOFI.Value = strCODOFI;
            objCommDiana.Parameters.Add(objparCODOFI);
            SqlParameter objparCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objparCONGUI.Value = strCONGUI;
            objCommDiana.Parameters.Add(objparCONGUI);
            objConnDiana.Open();
            objCommDiana.ExecuteNonQuery();
            objConnDiana.Close();
        }


        /// <summary>
        /// Splits states by ESTGENORI: true lists rows where it is 1, false rows where it is 0.
        /// Rows with NULL or any other value appear in neither list.
        /// </summary>
        public static DataSet TraerCombo(bool bolEstadosOrigen_p)
        {
            BDAcceso objBDAccDiana = new BDAcceso();

            SqlConnection objConnDiana = objBDAccDiana.GetConnectionPVentas();

            String strEstados_l = "";

            if (bolEstadosOrigen_p)
            {
                strEstados_l = "SELECT CODEST, NOMEST FROM ENV_ESTADOS WHERE ESTGENORI=1 ORDER BY CODEST";
            }
            else
            {
                strEstados_l = "SELECT CODEST, NOMEST FROM ENV_ESTADOS WHERE ESTGENORI=0 ORDER BY CODEST";
            }

            SqlDataAdapter mobjDtAdDiana = new SqlDataAdapter(strEstados_l, objConnDiana);

            DataSet mobjDtsDiana = new DataSet();

            mobjDtAdDiana.Fill(mobjDtsDiana, "ENV_ESTADO");

            return mobjDtsDiana;
        }


        public static bool ValidarEstado(string pCodOficina, string pConGuia, int pEstadoGuia)
        {
            BDAcceso objBDAccDiana = new BDAcceso();
            SqlConnection objConnDiana = objBDAccDiana.GetConnectionPVentas();

            SqlCommand objCommDiana = new SqlCommand("ENV_VALIDARESTADOGUIA", objConnDiana);
            objCommDiana.CommandType = CommandType.StoredProcedure;

            SqlParameter objparCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objparCODOFI.Value = pCodOficina;
            objCommDiana.Parameters.Add(objparCODOFI);

            SqlParameter objparCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objparCONGUI.Value = pConGuia;
            objCommDiana.Parameters.Add(objparCONGUI);

            SqlParameter objparCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
            objparCODEST.Value = pEstadoGuia;
            objCommDiana.Parameters.Add(objparCODEST);

            objConnDiana.Open();
            bool paso = (bool)objCommDiana.ExecuteScalar();
            objConnDiana.Close();

            return paso;
        }


        /// <summary>
        /// intTipoEstado_p picks a direction along CODESTANT: 1 returns the state before
        /// intEstado_p, and 2 returns the states whose predecessor is intEstado_p. bolAutomaticos_p
        /// then keeps only rows with INDESTAUT 1, or only rows with 0.
        /// </summary>
        public static DataSet TraerCombo(int intEstado_p, int intTipoEstado_p, bool bolAutomaticos_p)
        {
            string strEstados_l = "";

            switch (intTipoEstado_p)
            {
                // For example, if state 300 has CODESTANT 200, TraerCombo(300, 1, false) returns
                // code 200 with row 200's name. It does so only when row 200 has INDESTAUT = 0,
                // because in this direction the filter applies to the predecessor.
                case 1:
                    strEstados_l = "SELECT ENV_ESTADOS.CODESTANT AS CODEST, ENV_ESTADOS_1.NOMEST";
                    strEstados_l += " FROM ENV_ESTADOS INNER JOIN ENV_ESTADOS ENV_ESTADOS_1 ON ENV_ESTADOS.CODESTANT = ENV_ESTADOS_1.CODEST";
                    strEstados_l += " WHERE ENV_ESTADOS.CODEST = " + intEstado_p;

                    if (bolAutomaticos_p)
                    {
                        strEstados_l += " AND ENV_ESTADOS_1.INDESTAUT = 1";
                    }
                    else
                    {
                        strEstados_l += " AND ENV_ESTADOS_1.INDESTAUT = 0";
                    }

                    strEstados_l += " ORDER BY ENV_ESTADOS.CODESTANT";
                    break;

                // Here the join only requires the predecessor row to exist, and the filter applies
                // to each child's own INDESTAUT. So TraerCombo(200, 2, true) lists automatic
                // states whose CODESTANT is 200.
                case 2:
                    strEstados_l = "SELECT ENV_ESTADOS.CODEST, ENV_ESTADOS.NOMEST";
                    strEstados_l += " FROM ENV_ESTADOS INNER JOIN ENV_ESTADOS ENV_ESTADOS_1 ON ENV_ESTADOS.CODESTANT = ENV_ESTADOS_1.CODEST";
                    strEstados_l += " WHERE ENV_ESTADOS.CODESTANT = " + intEstado_p;

                    if (bolAutomaticos_p)
                    {
                        strEstados_l += " AND ENV_ESTADOS.INDESTAUT = 1";
                    }
                    else
                    {
                        strEstados_l += " AND ENV_ESTADOS.INDESTAUT = 0";
                    }

                    strEstados_l += " ORDER BY ENV_ESTADOS.CODEST";
                    break;
            }

            // A type other than 1 or 2 leaves the query text empty, and Fill then throws because
            // the command has no text.
            BDAcceso objBDAccDiana = new BDAcceso();
            SqlConnection objConnDiana = objBDAccDiana.GetConnectionPVentas();

            SqlDataAdapter mobjDtAdDiana = new SqlDataAdapter(strEstados_l, objConnDiana);

            DataSet mobjDtsDiana = new DataSet();
            // Unlike the other lists, this table is named ENV_ESTADOS, so callers must read it by
            // that name.
            mobjDtAdDiana.Fill(mobjDtsDiana, "ENV_ESTADOS");

            return mobjDtsDiana;
        }


        /// <summary>
        /// This factory and the ones after it go through the integer constructor, so each call
        /// makes its own ENV_GETESTADO round trip and returns a new instance.
        /// </summary>
        public static EstadoGuia EstadoInicial()
        {
            return new EstadoGuia(0);
        }

        /// <summary>
        /// Loads code 50, the same as Anulada; the two return separate instances holding the same
        /// data.
        /// </summary>
        public static EstadoGuia EstadoAnulada()
        {
            return new EstadoGuia(50);
        }


        public static EstadoGuia EstadoEmbolsada()
        {
            return new EstadoGuia(10);
        }

        public static EstadoGuia EstadoDespachada()
        {
            return new EstadoGuia(20);
        }

        public static EstadoGuia IncluidaGuiaMaestra()
        {
            return new EstadoGuia(30);
        }

        public static EstadoGuia Anulada()
        {
            return new EstadoGuia(50);
        }


        public static EstadoGuia EntregadaAeropuertoOrigen()
        {
            return new EstadoGuia(100);
        }



        public static EstadoGuia RecibidaPaisDestino()
        {
            return new EstadoGuia(200);
        }


        public static EstadoGuia Factura()
        {
            return new EstadoGuia(210);
        }

        public static EstadoGuia ComunicacionCliente()
        {
            return new EstadoGuia(211);
        }


        public static EstadoGuia GeneracionDespacho()
        {
            return new EstadoGuia(212);
        }


        public static EstadoGuia RecibeDespacho()
        {
            return new EstadoGuia(213);
        }


        public static EstadoGuia EnClacificacion()
        {
            return new EstadoGuia(300);
        }


        public static EstadoGuia EnviadaCiudadDestino()
        {
            return new EstadoGuia(400);
        }

        public static EstadoGuia EnDistribución()
        {
            return new EstadoGuia(500);
        }


        public static EstadoGuia EntregadaDestinatario()
        {
            return new EstadoGuia(600);
        }


        public static EstadoGuia RechazadaPorDestinatario()
        {
            return new EstadoGuia(700);
        }


        public static EstadoGuia AbandonoFavorNación()
        {
            return new EstadoGuia(800);
        }


        
        /// <summary>
        /// Delegates to RecibidaPaisDestino, so it also loads code 200.
        /// </summary>
        public static EstadoGuia EstadoInicialDestino()
        {
            return EstadoGuia.RecibidaPaisDestino();
        }
    }
}
