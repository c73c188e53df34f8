/*
 * Loads the accounting entries set up for an office and source document, computes each entry's
 * amount from a small formula language, and can insert a computed entry against a waybill.
 * AsientosDocumento reads the rows into a Hashtable keyed by account type and hands that same
 * table to every AsientoContable, so one formula can read another entry as {n}. EvaluarAsientos
 * sweeps the table repeatedly: entries whose references are not ready fail quietly and are retried
 * on the next sweep. A formula term may be a literal, a [name] parameter, or SELECT/EXEC text
 * whose placeholders are bound as command parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Utilidades;
using BRIDEVEL.Clases.Administracion;

namespace BRIDEVEL.Clases.Envios
{
    /// <summary>
    /// Owns the entries of one office and document. The dictionary exposed through Asientos is the
    /// same object each entry uses to resolve {n} terms, so changing its keys changes what formulas
    /// can see.
    /// </summary>
    public class AsientosDocumento
	{
        private int intTipoCuenta_l;
        private IDictionary dicAsientosDocumento_l;

        private int intDocumentoOrigen_l;
        private Oficina objOficina_l;

        #region Propiedades

        public int TipoCuenta
        {
            get { return intTipoCuenta_l;}
        }

        public int DocumentoOrigen
        {
            get { return intDocumentoOrigen_l;}
        }

        private Oficina OficinaOrigen
        {
            get { return objOficina_l;}
        }

        public IDictionary Asientos
        {
            get {return dicAsientosDocumento_l;}
        }
        
        /// <summary>
        /// Stops at the first entry not yet evaluated. With no entries the result stays true, so
        /// EvaluarAsientos returns at once for an empty document.
        /// </summary>
        public bool Evaluada
        {
            get
            {
                //--> Indica si todos los asientos estan evaluados o no, en cuyo caso devolvera un valor false
                bool bolEvaluada = true;
                foreach (AsientoContable objAsientoContable in dicAsientosDocumento_l.Values)
                {
                    bolEvaluada = objAsientoContable.Evaluada;
                    if (!bolEvaluada)
                        break;
                }

                return bolEvaluada;
            }
        }
        #endregion

        #region Constructores
		public AsientosDocumento()
		{
		}

        /// <summary>
        /// Runs GEN_GETASIENTOSOFICINADOCUMENTO for the office's country code, office code and
        /// document, and builds one entry per row. Every entry gets the office and a reference to
        /// the shared dictionary.
        /// </summary>
        public AsientosDocumento(Oficina objOficina_p,int intDocumentoOrigen_p)
		{
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objConsulta = objConexion.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("GEN_GETASIENTOSOFICINADOCUMENTO", objConsulta);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametro = new SqlParameter("@CODPAI",SqlDbType.VarChar,3);
            objParametro.Value = objOficina_p.Pais.Codigo;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@CODOFI",SqlDbType.VarChar,6);
            objParametro.Value = objOficina_p.Codigo;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@CODDOC", SqlDbType.Int);
            objParametro.Value = intDocumentoOrigen_p;
            objComando.Parameters.Add(objParametro);

            objOficina_l = objOficina_p;
            intDocumentoOrigen_l = intDocumentoOrigen_p;
            // The dictionary must exist before the loop, because each entry receives this
            // reference when it is created and only afterwards is added to it.
            dicAsientosDocumento_l = new Hashtable();

            objConsulta.Open();
            SqlDataReader objReader = objComando.ExecuteReader();
            while (objReader.Read())
            {
                AsientoContable objAsientoContable = new AsientoContable(dicAsientosDocumento_l);
                objAsientoContable.Cuenta = objReader.GetString(objReader.GetOrdinal("CUEPUC"));
                objAsientoContable.Descripcion = objReader.GetString(objReader.GetOrdinal("DESCUEPUC"));
                objAsientoContable.NaturalezaAsiento = objReader.GetString(objReader.GetOrdinal("NATASICON"));
                objAsientoContable.TipoDistribucion = objReader.GetString(objReader.GetOrdinal("TIPDISCON"));
                objAsientoContable.Formula = objReader.GetString(objReader.GetOrdinal("FORASICON"));
                objAsientoContable.OficinaCuenta = objOficina_p;
                objAsientoContable.TipoCuenta = objReader.GetInt32(objReader.GetOrdinal("CODCUEN"));
                // The account type is the key that {n} terms look up. A second row with the same
                // CODCUEN makes Hashtable.Add throw ArgumentException, which ends the constructor.
                dicAsientosDocumento_l.Add(objReader.GetInt32(objReader.GetOrdinal("CODCUEN")), objAsientoContable);
            }
            objConsulta.Close();
		}
		#endregion

        #region Métodos Públicos

        /// <summary>
        /// Resolves entries in dependency order without sorting them. Each pass tries every pending
        /// entry, and one whose formula reads an entry not yet evaluated stays pending until the
        /// next pass. For example, if entry 1 is {2}*2 and entry 2 is 50, a pass that reaches entry
        /// 1 first leaves it pending, entry 2 becomes 50, and the next pass gives entry 1 the value
        /// 100.
        /// </summary>
        public void EvaluarAsientos(IDictionary objParametros_p, IDictionary objReferencias_p,SqlTransaction objTransaccion_p)
        {
            while (!Evaluada)
            {
                bool bolAvance_l = false;
                foreach (AsientoContable objAsientoContable in dicAsientosDocumento_l.Values)
                {
                    if (!objAsientoContable.Evaluada)
                    {
                        objAsientoContable.EvaluarAsiento(objParametros_p, objReferencias_p, objTransaccion_p);
                        // Progress means at least one entry became evaluated in this pass. Entries
                        // already evaluated are skipped and never recomputed.
                        bolAvance_l = bolAvance_l || objAsientoContable.Evaluada;
                    }
                }
                // A pass with no progress means the remaining formulas cannot succeed with these
                // inputs. Examples are two entries that refer to each other, a missing key, a
                // non-numeric literal or a failing query. The loop ends with this exception
                // instead of repeating forever.
                if (!bolAvance_l)
                    throw new Exception("No fue posible evaluar todos los asientos del documento");
            }
        }
        #endregion
	}

    /// <summary>
    /// An entry that can also be stored against a waybill consecutive number. Valor and the
    /// inherited account fields are sent as they stand, whether or not EvaluarAsiento has run.
    /// </summary>
    public class AsientoContableGuia : AsientoContable
    {
        private string strConsecutivoGuia_l;
        /// <summary>
        /// Set only by AdicionarAsciento; before that call it holds DateTime.MinValue.
        /// </summary>
        private DateTime fecFechaRegistro_l;
        private string strVendorID_l;

        #region Propiedades

        public string ConsecutivoGuia
        {
            get { return strConsecutivoGuia_l; }
            set { strConsecutivoGuia_l = value;}
        }

        public DateTime FechaRegistro
        {
            get { return fecFechaRegistro_l; }
        }

        public string VendorID
        {
            get { return strVendorID_l; }
            set { strVendorID_l = value;}
        }
        #endregion

        #region Constructores

        public AsientoContableGuia()
            : base()
        {}
        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Inserts through ENV_INSERTARASIENTOCONTABLEGUIA on the connection of the caller's
        /// transaction, so the insert commits or rolls back together with that transaction. That
        /// connection must already be open.
        /// </summary>
        public void AdicionarAsciento(SqlTransaction objTransaccion_p)
        {
            SqlCommand objComando = new SqlCommand("ENV_INSERTARASIENTOCONTABLEGUIA",objTransaccion_p.Connection);
            objComando.Transaction = objTransaccion_p;
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametro = new SqlParameter("@CODOFI",SqlDbType.VarChar,6);
            objParametro.Value = OficinaCuenta.Codigo;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@CONGUI",SqlDbType.VarChar,50);
            objParametro.Value = strConsecutivoGuia_l;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@CODPAI",SqlDbType.VarChar,3);
            objParametro.Value = OficinaCuenta.Pais.Codigo;
            objComando.Parameters.Add(objParametro);

            
            objParametro = new SqlParameter("@CODCUEN",SqlDbType.Int);
            objParametro.Value = TipoCuenta;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@CUEPUC", SqlDbType.VarChar,20);
            objParametro.Value = Cuenta;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@DESCUEPUC", SqlDbType.VarChar,100);
            objParametro.Value = Descripcion;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@NATASICON", SqlDbType.VarChar,1);
            objParametro.Value = NaturalezaAsiento;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@TIPDISCON", SqlDbType.VarChar,10);
            objParametro.Value = TipoDistribucion;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@VALASICON", SqlDbType.Float);
            objParametro.Value = Valor;
            objComando.Parameters.Add(objParametro);

            objParametro = new SqlParameter("@CODDOC",SqlDbType.Int);
            objParametro.Value = DocumentoOrigen;
            objComando.Parameters.Add(objParametro);

            // The time comes from General.TraerHora for the account office's country, and only its
            // date part is sent. The full value stays readable through FechaRegistro.
            fecFechaRegistro_l = General.TraerHora(OficinaCuenta.Pais.Codigo);
            objParametro = new SqlParameter("@FECREGASI",SqlDbType.DateTime);
            objParametro.Value = fecFechaRegistro_l.Date;
            objComando.Parameters.Add(objParametro);
            // The vendor id is chosen in order: this entry's own value, then the office's, and
            // DBNull when both are null or empty.
            objParametro = new SqlParameter("@VENID",SqlDbType.VarChar,20);
            if(strVendorID_l != "" && strVendorID_l != null)
                objParametro.Value = strVendorID_l;
            else if(OficinaCuenta.VendorID != "" && OficinaCuenta.VendorID != null)
                objParametro.Value = OficinaCuenta.VendorID;
            else
                objParametro.Value = DBNull.Value;
            objComando.Parameters.Add(objParametro);

            try
            {
                objComando.ExecuteNonQuery();
            }
            catch(Exception objError_p)
            {
                throw objError_p;
            }
        }
        #endregion
    }

    /// <summary>
    /// An account line whose amount comes from its Formula. Evaluada records whether the last
    /// EvaluarAsiento call succeeded.
    /// </summary>
    public class AsientoContable : BRIDEVEL.Clases.Administracion.CuentaPUCOficina
	{
        private double dblValor_l;
        private bool bolEvaluada_l;
        /// <summary>
        /// The set of entries that {n} terms resolve against. It is null after the parameterless
        /// constructor, and then any {n} term fails.
        /// </summary>
        private IDictionary dicConjuntoAsientos_l;
        
        #region Propiedadades
        public double Valor
		{
            get { return dblValor_l ;}
            set { dblValor_l = value;}
        }

        public bool Evaluada
        {
            get { return bolEvaluada_l;}
        }
        #endregion

        #region Constructores
        public AsientoContable(IDictionary dicConjuntoAsientos_p) : base()
		{
            dicConjuntoAsientos_l = dicConjuntoAsientos_p;
		}

		public AsientoContable()  : base()
		{
		}
        #endregion

		#region Métodos Públicos

		/// <summary>
		/// Any failure is caught so that the caller can retry. On an exception Evaluada becomes
		/// false and Valor keeps its old value, because the assignment never runs.
		/// </summary>
		public void EvaluarAsiento(IDictionary objParametros_p, IDictionary objReferencias_p,  SqlTransaction objTransaccion_p)
		{
            try
            {
                dblValor_l = Evaluar(Formula, objParametros_p, objReferencias_p, objTransaccion_p);
                bolEvaluada_l = true;
            }
            catch(Exception)
            {
                bolEvaluada_l = false;
            }
		}
		#endregion

		#region Metodos Privados

		/// <summary>
		/// Recursive evaluator: it splits the text at one operator, evaluates each side as a
		/// formula of its own, and combines the results; a piece with no operator is read as a
		/// single term. For example, {1}+[Base]*2 splits at + into {1} and [Base]*2, and the right
		/// side then splits at *; with {1}=10 and Base=4 the result is 18. An empty piece counts as
		/// 0, so -5 splits at index 0 and gives 0-5. Pieces keep their spaces, so a term written as
		/// {…} or […] must have no spaces around it.
		/// </summary>
		private double Evaluar(string strFormula_p, IDictionary objParametros_p, IDictionary objReferencias_p, SqlTransaction objTransaccion_p)
		{
			double dblResultado_l = 0;
			string strElementoFormula_l = "";

			if(strFormula_p == "" || strFormula_p == null)
				return dblResultado_l;

			//Parte en el último + o -, o si no hay, en el último * o /: así se opera de izquierda a derecha y se multiplica y divide antes de sumar y restar
			int intOperador_l = strFormula_p.LastIndexOfAny(new char[] { '+', '-' });
			if (intOperador_l < 0)
				intOperador_l = strFormula_p.LastIndexOfAny(new char[] { '*', '/' });
			for(int i =0;i <= (strFormula_p.Length -1);i++)
			{
				string strCaracter_l = strFormula_p.Substring(i,1);

				// Only the character at the chosen split index can match a case. Every other
				// character is appended below, so a formula with no operator ends the loop holding
				// the whole text.
				switch(i == intOperador_l ? strCaracter_l : "")
				{
					case "+":
                        dblResultado_l = (Evaluar(strElementoFormula_l, objParametros_p, objReferencias_p,objTransaccion_p) + Evaluar(strFormula_p.Substring(i + 1), objParametros_p, objReferencias_p, objTransaccion_p));
                        return Redondear(dblResultado_l);
					case "-":
                        dblResultado_l = (Evaluar(strElementoFormula_l, objParametros_p, objReferencias_p,objTransaccion_p) - Evaluar(strFormula_p.Substring(i + 1), objParametros_p, objReferencias_p, objTransaccion_p));
                        return Redondear(dblResultado_l);
					case "/":
                        // The quotient skips Redondear. So 10/3 returns 3.333…, while 10/3+0
                        // rounds to 3.33 at the + level. With doubles, a zero divisor gives
                        // infinity or NaN rather than an exception.
                        dblResultado_l = (Evaluar(strElementoFormula_l, objParametros_p, objReferencias_p,objTransaccion_p) / Evaluar(strFormula_p.Substring(i + 1), objParametros_p, objReferencias_p, objTransaccion_p));
                        return dblResultado_l;
					case "*":
                        dblResultado_l = (Evaluar(strElementoFormula_l, objParametros_p, objReferencias_p,objTransaccion_p) * Evaluar(strFormula_p.Substring(i + 1), objParametros_p, objReferencias_p, objTransaccion_p));
                        return Redondear(dblResultado_l);
				}					
				strElementoFormula_l = strElementoFormula_l + strCaracter_l;
			}
            
            // OBTENER EL VALOR DE LOS ELEMENTOS { Lk.Asi } dentro del juego de objAsientoContable
            if (strElementoFormula_l.IndexOf("{") == 0 && strElementoFormula_l.EndsWith("}"))
            {
                strElementoFormula_l = strElementoFormula_l.Replace("{", "");
                strElementoFormula_l = strElementoFormula_l.Replace("}", "");

                // The text between the braces must parse as an int that matches a CODCUEN key. If
                // the referenced entry is not yet evaluated, this throws on purpose, so that
                // EvaluarAsientos retries this entry in a later pass.
                if (((AsientoContable)dicConjuntoAsientos_l[Convert.ToInt32(strElementoFormula_l)]).Evaluada)
                    dblResultado_l = ((AsientoContable)dicConjuntoAsientos_l[Convert.ToInt32(strElementoFormula_l)]).Valor;
                else
                    throw new Exception();
            }

            // OBTENER EL VALOR DE LOS ELEMENTOS [Valor.X] PASADOS COMO PARAMETRO
            else if (strElementoFormula_l.IndexOf("[") == 0 && strElementoFormula_l.EndsWith("]"))
            {
                strElementoFormula_l = strElementoFormula_l.Replace("[", "");
                strElementoFormula_l = strElementoFormula_l.Replace("]", "");

                dblResultado_l = Convert.ToDouble(objParametros_p[strElementoFormula_l]);
            }

            // OBTENER EL RESULTADO DE CONSULTAS DE CARGA O GRABACION PASADO SU RESPECTIVO STORE PROCCEDURE
            // CONSULTAS SQL
            else if (strElementoFormula_l.StartsWith("SELECT") || strElementoFormula_l.StartsWith("EXEC"))
            {
                // Holds the bound values in placeholder order. A value's index here is the number
                // written inside its mark.
                IList lstValoresSQL_l = new ArrayList();

                foreach (string strParametro in objParametros_p.Keys)
                {
                    strElementoFormula_l = AgregarValorSQL(strElementoFormula_l, "[" + strParametro + "]", objParametros_p[strParametro], lstValoresSQL_l);
                }
                
                // COLOCAR LAS REFERENCIAS [@Valor.X] DE REPORTE EN EL SQL O STORE PROCEDURE
                foreach (string objKeyReferences in objReferencias_p.Keys)
                {
                    strElementoFormula_l = AgregarValorSQL(strElementoFormula_l, "@" + objKeyReferences, objReferencias_p[objKeyReferences], lstValoresSQL_l);
                }
                
                dblResultado_l = EvaluarSQL(strElementoFormula_l, lstValoresSQL_l, objTransaccion_p);
                
            }
            else // SI NO DIO VALORES ADICIONALES
                dblResultado_l = Convert.ToDouble(strElementoFormula_l);

			return Redondear(dblResultado_l);
		}

        /// <summary>
        /// Devuelve el valor fijo del resultado del store procedure
        /// </summary>
        private double EvaluarSQL(string strSQL_p, SqlTransaction objTransaccion_p)
        {
            SqlCommand objComando = new SqlCommand(strSQL_p, objTransaccion_p.Connection, objTransaccion_p);
            objComando.CommandType = CommandType.Text;
            return (double)objComando.ExecuteScalar();
        }

        /// <summary>
        /// Devuelve el valor fijo del resultado del SQL, enviando los valores como parametros del comando
        /// </summary>
        private double EvaluarSQL(string strSQL_p, IList lstValores_p, SqlTransaction objTransaccion_p)
        {
            SqlCommand objComando = new SqlCommand();
            objComando.Connection = objTransaccion_p.Connection;
            objComando.Transaction = objTransaccion_p;
            objComando.CommandType = CommandType.Text;
            // Turns each mark into a named parameter: mark 0 becomes @ASIVAL0 bound to the first
            // collected value, and so on. The delimiter characters around each number keep mark 1
            // from matching inside mark 10.
            for (int i = 0; i < lstValores_p.Count; i++)
            {
                string strNombre_l = "@ASIVAL" + i.ToString();
                strSQL_p = strSQL_p.Replace("\u0001" + i.ToString() + "\u0001", strNombre_l);
                object objValor_l = lstValores_p[i];
                // Values that are not IConvertible are sent as their string form. Null is not
                // IConvertible, and Convert.ToString turns it into an empty string.
                objComando.Parameters.AddWithValue(strNombre_l, objValor_l is IConvertible ? objValor_l : Convert.ToString(objValor_l));
            }
            objComando.CommandText = strSQL_p;
            // The first column of the first row is converted to double. With no rows ExecuteScalar
            // returns null, which becomes 0, while a DBNull column value throws.
            return Convert.ToDouble(objComando.ExecuteScalar());
        }

        /// <summary>
        /// Marcar en el SQL la posicion de un valor que se enviara como parametro del comando
        /// </summary>
        private string AgregarValorSQL(string strSQL_p, string strEtiqueta_p, object objValor_p, IList lstValores_p)
        {
            // A tag that does not appear in the text adds nothing to the list, so the mark numbers
            // stay consecutive.
            if (strSQL_p.IndexOf(strEtiqueta_p) < 0)
                return strSQL_p;
            string strMarca_l = "\u0001" + lstValores_p.Count.ToString() + "\u0001";
            lstValores_p.Add(objValor_p);
            // The quoted form '[name]' is replaced before the bare form, so quotes written around
            // a placeholder disappear with it. For example, EXEC P '[Guia]', @Ref with both values
            // supplied ends as EXEC P @ASIVAL0, @ASIVAL1 after EvaluarSQL.
            return strSQL_p.Replace("'" + strEtiqueta_p + "'", strMarca_l).Replace(strEtiqueta_p, strMarca_l);
        }

        /// <summary>
        /// Reemplazar el valor de los parametros generadores de asientos por su valor designado
        /// </summary>
        private string ReemplazarParametrosValor(string strFormula_p, IDictionary dicParametros_p)
        {
            string strFormula_l = strFormula_p;

            foreach (string strParametro in dicParametros_p.Keys)
            {
                string strEtiquetaParam = "[" + strParametro + "]";
                string strValorParam = Convert.ToString(dicParametros_p[strParametro]);
                strFormula_l = strFormula_l.Replace(strEtiquetaParam, strValorParam);
            }
            return strFormula_l;
        }

        /// <summary>
        /// Redondear los decimales del calculo
        /// </summary>
        private double Redondear(double dblValor_p)
        {
            // Two decimals with Math.Round's default round-half-to-even rule; 10.0/3 gives 3.33.
            double dblValorRedondeado_l = System.Math.Round(dblValor_p, 2);
            return dblValorRedondeado_l;
        }

		#endregion

	}
}
