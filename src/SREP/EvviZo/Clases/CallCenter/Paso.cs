using System.Data;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System;



namespace BraneTro.Clases.CallCenter
{
    public class Paso : MetodoBasicos
    {
        public Paso()
        {

        }



        /// <summary>
        /// Constructor sobrecargado
        /// </summary>
        public Paso(int CodigoPaso)
        {
            //Instancia a la clase acceso
            BDAcceso bdBD = new BDAcceso();

            //Instancia a la clase de conexión, le pasa el BD de pVentas
            SqlConnection cnnBD = bdBD.GetConnectionPVentas();

            //Instancia objeto comando
            SqlCommand cmBD = new SqlCommand("CCT_GETPASO", cnnBD);

            //Permite indicarle al objeto el comando que va a realizar
            cmBD.CommandType = CommandType.StoredProcedure;

            //Agrega parámetros
            SqlParameter parParametro1 = new SqlParameter("@PASID", System.Data.SqlDbType.Int);

            //Asigna valores a parámetros
            parParametro1.Value = CodigoPaso;

            //Agrega parámetros al comando
            cmBD.Parameters.Add(parParametro1);

            try
            {
                //Defino el dataAdapter con el objeto comando
                SqlDataAdapter daBD = new SqlDataAdapter(cmBD);
                DataSet dsBD = new DataSet();
                
                //Eejecuta y llena el dataset
                daBD.Fill(dsBD, "CCT_PASO");

                //Preguntar si hay algún dato dentro de la fila
                if (dsBD.Tables[0] != null && dsBD.Tables[0].Rows.Count > 0)
                {
                    //Asigna valores a los atributos de la clase.
                    intCodigoPaso = Convert.ToInt32(dsBD.Tables[0].Rows[0]["PASID"]);
                    
                    intCodigoProceso = Convert.ToInt32(dsBD.Tables[0].Rows[0]["PROID"]);

                    strNombrePaso = dsBD.Tables[0].Rows[0]["PASNOMBRE"].ToString();

                    strOficina = dsBD.Tables[0].Rows[0]["PASOFICINAREGIONAL"].ToString();

                    strFormulaRequisito = dsBD.Tables[0].Rows[0]["PASFORMULA"].ToString();

                    fltTiempo = Convert.ToDecimal(dsBD.Tables[0].Rows[0]["PASTIEMPO"]);

                    switch(dsBD.Tables[0].Rows[0]["TIPPASID"].ToString())
                    {
                        case "1": tippasTipoPaso = TiposPasos.Simple; break;
                        case "2": tippasTipoPaso = TiposPasos.Decision; break;
                        case "3": tippasTipoPaso = TiposPasos.Notificacion; break;
                    }
                    }
            }
            catch (Exception ex)
            {
                string mensajeerror = ex.Message;
                throw;
            }
            finally
            {
                //Cierra la conexión
                cnnBD.Close();
            }
        }

        #region Get & Set
        private int intCodigoPaso;

        public int CodigoPaso
        {
            get { return intCodigoPaso; }
            set { intCodigoPaso = value; }
        }

        private int intCodigoProceso;

        public int CodigoProceso
        {
            get { return intCodigoProceso; }
            set { intCodigoProceso = value; }
        }

        private TiposPasos tippasTipoPaso;

        public TiposPasos TipoPaso
        {
            get { return tippasTipoPaso; }
            set { tippasTipoPaso = value; }
        }


        private string strNombrePaso;

        public string NombrePaso
        {
            get { return strNombrePaso; }
            set { strNombrePaso = value; }
        }


        private string strFormulaRequisito;

        public string FormulaRequisito
        {
            get { return strFormulaRequisito; }
            set { strFormulaRequisito = value; }
        }


        private string strOficina;

        public string Oficina
        {
            get { return strOficina; }
            set { strOficina = value; }
        }

        private string strAsignacion;

        public string Asignacion
        {
            get { return strAsignacion; }
            set { strAsignacion = value; }
        }

        private DataTable dtFormularios;

        public DataTable Formularios
        {
            get { return dtFormularios; }
            set { dtFormularios = value; }
        }


        private DataTable dtUsuarios;

        public DataTable Usuarios
        {
            get { return dtUsuarios; }
            set { dtUsuarios = value; }
        }


        private decimal fltTiempo;
        public decimal Tiempo
        {
            get { return fltTiempo; }
            set { fltTiempo = value; }
        }

        #endregion

        #region Funciones y Procedimientos

        public void Crear()
        {
            //Instancia a la clase acceso
            BDAcceso bdBD = new BDAcceso();

            //Instancia a la clase de conexión, le pasa el BD de pVentas
            SqlConnection cnnBD = bdBD.GetConnectionPVentas();

            //Instancia objeto comando
            SqlCommand cmBD = new SqlCommand("CCT_INSERTARPASO", cnnBD);

            //Permite indicarle al objeto el comando que va a realizar
            cmBD.CommandType = CommandType.StoredProcedure;

            //Agrega parámetros
            SqlParameter parParametro1 = new SqlParameter("@PASID", System.Data.SqlDbType.Int);
            SqlParameter parParametro2 = new SqlParameter("@PROID", System.Data.SqlDbType.Int);
            SqlParameter parParametro3 = new SqlParameter("@TIPPASID", System.Data.SqlDbType.SmallInt);
            SqlParameter parParametro4 = new SqlParameter("@PASNOMBRE", System.Data.SqlDbType.VarChar, 100);
            SqlParameter parParametro5 = new SqlParameter("@PASTIEMPO", System.Data.SqlDbType.Decimal);
            SqlParameter parParametro6 = new SqlParameter("@PASFORMULA", System.Data.SqlDbType.VarChar, 100);
            SqlParameter parParametro7 = new SqlParameter("@PASOFICINA", System.Data.SqlDbType.Char, 1);

            //Asigna valores a parámetros
            parParametro1.Value = intCodigoPaso;
            parParametro2.Value = intCodigoProceso;
            parParametro3.Value = Convert.ToInt16(tippasTipoPaso);
            parParametro4.Value = strNombrePaso;
            parParametro5.Value = fltTiempo;
            parParametro6.Value = strFormulaRequisito;
            parParametro7.Value = strOficina;


            //Agrega parámetros
            cmBD.Parameters.Add(parParametro1);
            cmBD.Parameters.Add(parParametro2);
            cmBD.Parameters.Add(parParametro3);
            cmBD.Parameters.Add(parParametro4);
            cmBD.Parameters.Add(parParametro5);
            cmBD.Parameters.Add(parParametro6);
            cmBD.Parameters.Add(parParametro7);

            //Abre la conexión
            cnnBD.Open();

            //Indica el tipo de transacción que va ha tener incluido el comando
            SqlTransaction stTransaccion = cnnBD.BeginTransaction();

            //Se indica la transacción
            cmBD.Transaction = stTransaccion;

            try
            {
                //Eejecuta el comando
                cmBD.ExecuteNonQuery();

                //Cierra transacción
                stTransaccion.Commit();

                //Cierra la conexión
                cnnBD.Close();
            }
            catch (Exception ex)
            {
                //Deshace la transacción
                stTransaccion.Rollback();

                //Cierra la conexión
                cnnBD.Close();

                throw ex;
            }
        }

        public void Editar()
        {
            //Instancia a la clase acceso
            BDAcceso bdBD = new BDAcceso();

            //Instancia a la clase de conexión, le pasa el BD de pVentas
            SqlConnection cnnBD = bdBD.GetConnectionPVentas();

            //Instancia objeto comando
            SqlCommand cmBD = new SqlCommand("CCT_ACTUALIZARPASO", cnnBD);

            //Permite indicarle al objeto el comando que va a realizar
            cmBD.CommandType = CommandType.StoredProcedure;

            //Agrega parámetros
            SqlParameter parParametro1 = new SqlParameter("@PASID", System.Data.SqlDbType.Int);
            SqlParameter parParametro2 = new SqlParameter("@TIPPASID", System.Data.SqlDbType.SmallInt);
            SqlParameter parParametro3 = new SqlParameter("@PASNOMBRE", System.Data.SqlDbType.VarChar, 100);
            SqlParameter parParametro4 = new SqlParameter("@PASTIEMPO", System.Data.SqlDbType.Decimal);
            SqlParameter parParametro5 = new SqlParameter("@PASOFICINAREGIONAL", System.Data.SqlDbType.Char, 1);
            SqlParameter parParametro6 = new SqlParameter("@PASORECIBEASIGNACION", System.Data.SqlDbType.Char, 1);


            //Asigna valores a parámetros
            parParametro1.Value = intCodigoPaso;
            parParametro2.Value = Convert.ToInt16(tippasTipoPaso);
            parParametro3.Value = strNombrePaso;
            parParametro4.Value = fltTiempo;
            parParametro5.Value = strOficina;
            parParametro6.Value = strAsignacion;


            //Agrega parámetros
            cmBD.Parameters.Add(parParametro1);
            cmBD.Parameters.Add(parParametro2);
            cmBD.Parameters.Add(parParametro3);
            cmBD.Parameters.Add(parParametro4);
            cmBD.Parameters.Add(parParametro5);
            cmBD.Parameters.Add(parParametro6);

            //Abre la conexión
            cnnBD.Open();

            //Indica el tipo de transacción que va ha tener incluido el comando
            SqlTransaction stTransaccion = cnnBD.BeginTransaction();

            //Se indica la transacción
            cmBD.Transaction = stTransaccion;

            try
            {
                //Eejecuta el comando
                cmBD.ExecuteNonQuery();

                //Cierra transacción
                stTransaccion.Commit();

                //Cierra la conexión
                cnnBD.Close();
            }
            catch (Exception ex)
            {
                //Deshace la transacción
                stTransaccion.Rollback();

                //Cierra la conexión
                cnnBD.Close();

                throw ex;
            }
        }

        public DataSet Consultar()
        {
            //Instancia a la clase acceso
            BDAcceso bdBD = new BDAcceso();

            //Instancia a la clase de conexión, le pasa el BD de pVentas
            SqlConnection cnnBD = bdBD.GetConnectionPVentas();

            //Instancia objeto comando
            SqlCommand cmBD = new SqlCommand("CCT_GETPASO", cnnBD);

            //Permite indicarle al objeto el comando que va a realizar
            cmBD.CommandType = CommandType.StoredProcedure;

            //Agrega parámetros
            SqlParameter parParametro1 = new SqlParameter("@PASID", System.Data.SqlDbType.Int);

            //Asigna valores a parámetros
            parParametro1.Value = intCodigoPaso;

            //Agrega parámetros al comando
            cmBD.Parameters.Add(parParametro1);

            //Defino el dataAdapter con el objeto comando
            SqlDataAdapter daBD = new SqlDataAdapter(cmBD);
            DataSet dsBD = new DataSet();
            
            //Eejecuta y llena el dataset
            daBD.Fill(dsBD, "CCT_Paso");

            //Cierra la conexión
            cnnBD.Close();

            //Retorna dataset
            return dsBD;
        }

        public void AsignarTiempo()
        {

        }

        public void AsignarUsuariosResponsables()
        {

        }

        public void AsignarEscalabilidadUsuario()
        {

        }

        public void BorrarUsuarioResponsable()
        {

        }

        public DataTable ListarUsuariosResponsablesPaso()
        {
            //Instancia a la clase acceso
            BDAcceso bdBD = new BDAcceso();

            //Instancia a la clase de conexión, le pasa el BD de pVentas
            SqlConnection cnnBD = bdBD.GetConnectionPVentas();

            //Instancia objeto comando
            SqlCommand cmBD = new SqlCommand("CCT_GETLISTAUSUARIOSRESPONSABLESPASO", cnnBD);

            //Permite indicarle al objeto el comando que va a realizar
            cmBD.CommandType = CommandType.StoredProcedure;

            //Agrega parámetros
            SqlParameter parParametro1 = new SqlParameter("@PASID", System.Data.SqlDbType.Int);

            //Asigna valores a parámetros
            parParametro1.Value = intCodigoPaso;

            //Agrega parámetros al comando
            cmBD.Parameters.Add(parParametro1);

            //Defino el dataAdapter con el objeto comando
            SqlDataAdapter daBD = new SqlDataAdapter(cmBD);
            dtUsuarios = new DataTable();

            //Eejecuta y llena la tabla
            daBD.Fill(dtUsuarios);

            //Cierra la conexión
            cnnBD.Close();

            //Retorna la tabla
            return Usuarios;
        }

        public DataTable ListarUsuariosResponsablesPasoSiguiente()
        {
            //Instancia a la clase acceso
            BDAcceso bdBD = new BDAcceso();

            //Instancia a la clase de conexión, le pasa el BD de pVentas
            SqlConnection cnnBD = bdBD.GetConnectionPVentas();

            //Instancia objeto comando
            SqlCommand cmBD = new SqlCommand("CCT_GETLISTAUSUARIOSRESPONSABLESPASOSIGUIENTE", cnnBD);

            //Permite indicarle al objeto el comando que va a realizar
            cmBD.CommandType = CommandType.StoredProcedure;

            //Agrega parámetros
            SqlParameter parParametro1 = new SqlParameter("@PASID", System.Data.SqlDbType.Int);

            //Asigna valores a parámetros
            parParametro1.Value = intCodigoPaso;

            //Agrega parámetros al comando
            cmBD.Parameters.Add(parParametro1);

            //Defino el dataAdapter con el objeto comando
            SqlDataAdapter daBD = new SqlDataAdapter(cmBD);
            dtUsuarios = new DataTable();

            //Eejecuta y llena la tabla
            daBD.Fill(dtUsuarios);

            //Cierra la conexión
            cnnBD.Close();

            //Retorna la tabla
            return Usuarios;
        }

        public DataTable ListarUsuariosEscalonamientoPaso()
        {
            //Instancia a la clase acceso
            BDAcceso bdBD = new BDAcceso();

            //Instancia a la clase de conexión, le pasa el BD de pVentas
            SqlConnection cnnBD = bdBD.GetConnectionPVentas();

            //Instancia objeto comando
            SqlCommand cmBD = new SqlCommand("CCT_GETLISTAUSUARIOSESCALONAMIENTOPASO", cnnBD);

            //Permite indicarle al objeto el comando que va a realizar
            cmBD.CommandType = CommandType.StoredProcedure;

            //Agrega parámetros
            SqlParameter parParametro1 = new SqlParameter("@PASID", System.Data.SqlDbType.Int);

            //Asigna valores a parámetros
            parParametro1.Value = intCodigoPaso;

            //Agrega parámetros al comando
            cmBD.Parameters.Add(parParametro1);

            //Defino el dataAdapter con el objeto comando
            SqlDataAdapter daBD = new SqlDataAdapter(cmBD);
            DataTable dtBD = new DataTable();

            //Eejecuta y llena la tabla
            daBD.Fill(dtBD);

            //Cierra la conexión
            cnnBD.Close();

            //Retorna la tabla
            return dtBD;
        }

        public static bool EvaluarFormula(int codigoPaso, long codigoCaso)
        {
            string AND = "&";
            string OR = "|";
            int i = 0;
            bool blnInnerPuntoYComa = false;
            bool blnTmpExistePendientes = false;
            bool blnExistePendientes = true;

            PasoCaso lstPasosCaso = new PasoCaso();
            Paso pasActual = new Paso(codigoPaso);
            lstPasosCaso.CodigoCaso = codigoCaso;
            lstPasosCaso.ListarPasosCasoPorCaso();

            //Crear 2 Vectores
            char[] separadoresANDs = AND.ToCharArray();
            char[] separadoresORs = OR.ToCharArray();

            //Si existe formula de requisitos, entra a la evaluacion
            if (pasActual.strFormulaRequisito != "")
            {
                //se separa en grupos de condiciones
                string[] grupoCondiciones = pasActual.strFormulaRequisito.Split(separadoresANDs[0]);
                string[] grupocondicion = null;

                //recorrer los grupoCondiciones, hay condiciones con caracter & (ANDs)
                foreach (string tmpcondicion in grupoCondiciones)
                {
                    //si la condicion no esta vacía
                    if (tmpcondicion.Trim() != "")
                    {
                        //se separa en detalles
                        grupocondicion = tmpcondicion.Split(separadoresORs[0]);

                        //si el grupo de condiciones no esta vacio
                        if (grupocondicion.Length != 0)
                        {
                            blnTmpExistePendientes = false;

                            //recorrer el grupo de detalles
                            foreach (string tmpcondicionesgrupo in grupocondicion)
                            {
                                //si el grupo es 0 quiere decir que no hay condiciones, por lo tanto siempre se cumple
                                if (tmpcondicionesgrupo == "0")
                                    blnInnerPuntoYComa = true;
                                else
                                {
                                    //prefijo N (respuesta NO) o S (respuesta SI)
                                    if (tmpcondicionesgrupo.Substring(0, 1) == "N" || tmpcondicionesgrupo.Substring(0, 1) == "S")
                                    {
                                        i = FindInDataTable(lstPasosCaso.PasosCaso, "PASID", tmpcondicionesgrupo.Substring(1, tmpcondicionesgrupo.Length - 1));

                                        if (i > -1)
                                        {
                                            if (tmpcondicionesgrupo.Substring(0, 1) == "N")
                                            {
                                                if (lstPasosCaso.PasosCaso.Rows[i]["PASRESPUESTA"].ToString() == "NO" & lstPasosCaso.PasosCaso.Rows[i]["ESTID"].ToString() == "3")
                                                {
                                                    blnInnerPuntoYComa = true;
                                                }
                                                else
                                                    blnInnerPuntoYComa = false;
                                            }
                                            else
                                            {
                                                if (lstPasosCaso.PasosCaso.Rows[i]["PASRESPUESTA"].ToString() == "SI" & lstPasosCaso.PasosCaso.Rows[i]["ESTID"].ToString() == "3")
                                                {
                                                    blnInnerPuntoYComa = true;
                                                }
                                                else
                                                    blnInnerPuntoYComa = false;
                                            }
                                        }
                                        else
                                            blnInnerPuntoYComa = false;
                                    }
                                    else
                                    {
                                        i = FindInDataTable(lstPasosCaso.PasosCaso, "PASID", tmpcondicionesgrupo);

                                        if (i > -1)
                                        {
                                            if (lstPasosCaso.PasosCaso.Rows[i]["ESTID"].ToString() == "3")
                                                blnInnerPuntoYComa = true;
                                            else
                                                blnInnerPuntoYComa = false;
                                        }
                                        else
                                            blnInnerPuntoYComa = false;
                                    }
                                }
                                //sacar positivo o negativo
                                if (!blnTmpExistePendientes)
                                {
                                    blnTmpExistePendientes = blnInnerPuntoYComa;
                                }

                            }
                            //sacar positivo o negativo
                            if (blnExistePendientes)
                                blnExistePendientes = blnTmpExistePendientes;
                        }
                    }
                }
            }
            return blnExistePendientes;
        }

        public static int FindInDataTable(DataTable dt, string columnName, string objvalue)
        {

            int colummnindex = dt.Columns.IndexOf(columnName);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i][colummnindex].ToString() == objvalue)
                {
                    return i;
                }
            }
            //Lo que significa que no fue encontrado
            return -1;

        }

        #endregion
    }
}
