using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using BraneTro.Clases.Administracion;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Envios
{
    /// <summary>
    /// Conjunto de asientos a evaluar de origen de un documento en particular.
    /// </summary>
    public class AsientosDocumento
    {

        #region Variables

        private int intTipoCuenta_l;
        private IDictionary dicAsientosDocumento_l;
        private int intDocumentoOrigen_l;
        private Oficina objOficina_l;

        #endregion

        #region Constructores

        /// <summary>
        /// Constructor de AsientosDocumento
        /// </summary>
        public AsientosDocumento()
        {
        }

        /// <summary>
        /// Contructor de la clase AsientosDocumento
        /// </summary>
        /// <param name="objOficina_p">Oficina en la que se realiza el asiento</param>
        /// <param name="intDocumentoOrigen_p">Tipo de documento origen</param>
        public AsientosDocumento(Oficina objOficina_p, int intDocumentoOrigen_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            //Creo el comando
            SqlCommand objCommand = new SqlCommand("GEN_GETASIENTOSOFICINADOCUMENTO", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;

            //Parametros
            SqlParameter prmCodPai = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            prmCodPai.Value = objOficina_p.Pais.Codigo;
            objCommand.Parameters.Add(prmCodPai);

            SqlParameter prmCodOfi = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmCodOfi.Value = objOficina_p.Codigo;
            objCommand.Parameters.Add(prmCodOfi);

            SqlParameter prmCodDoc = new SqlParameter("@CODDOC", SqlDbType.Int);
            prmCodDoc.Value = intDocumentoOrigen_p;
            objCommand.Parameters.Add(prmCodDoc);

            this.objOficina_l = objOficina_p;
            this.intDocumentoOrigen_l = intDocumentoOrigen_p;

            this.dicAsientosDocumento_l = new Hashtable();
            objConexion.Open();
            SqlDataReader dtrReader = objCommand.ExecuteReader();
            while(dtrReader.Read()){
                AsientoContable objAsientoContable = new AsientoContable(this.dicAsientosDocumento_l);
                objAsientoContable.Cuenta = dtrReader.GetString(dtrReader.GetOrdinal("CUEPUC"));
                objAsientoContable.Descripcion = dtrReader.GetString(dtrReader.GetOrdinal("DESCUEPUC"));
                objAsientoContable.NaturalezaAsiento = dtrReader.GetString(dtrReader.GetOrdinal("NATASICON"));
                objAsientoContable.TipoDistribucion = dtrReader.GetString(dtrReader.GetOrdinal("TIPDISCON"));
                objAsientoContable.Formula = dtrReader.GetString(dtrReader.GetOrdinal("FORASICON"));
                objAsientoContable.OficinaCuenta = objOficina_p;
                objAsientoContable.TipoCuenta = dtrReader.GetInt32(dtrReader.GetOrdinal("CODCUEN"));

                this.dicAsientosDocumento_l.Add(dtrReader.GetInt32(dtrReader.GetOrdinal("CODCUEN")), objAsientoContable);
            }
            objConexion.Close();

        }
 
        #endregion

        #region Propiedades

        /// <summary>
        /// Tipo de la cuenta
        /// </summary>
        public int TipoCuenta
        {
            get { return this.intTipoCuenta_l; }
        }

        /// <summary>
        /// Tipo de documento origen del asiento contable
        /// </summary>
        public int DocumentoOrigen
        {
            get { return this.intDocumentoOrigen_l; }
        }

        /// <summary>
        /// Oficina que realiza un asiento 
        /// </summary>
        private Oficina OficinaOrigen
        {
            get { return this.objOficina_l; }
        }

        /// <summary>
        /// Conjunto de asientos que se debe de realizar
        /// </summary>
        public IDictionary Asientos
        {
            get { return this.dicAsientosDocumento_l; }
        }

        /// <summary>
        /// Revisa si todos los asientos han sido evaluados
        /// </summary>
        public bool Evaluada
        {
            get
            {
                bool bolEvaluada = true;
                foreach (AsientoContable objAsientoContable in this.dicAsientosDocumento_l.Values)
                {
                    bolEvaluada = objAsientoContable.Evaluada;
                    if (!bolEvaluada)
                    {
                        break;
                    }
                }
                return bolEvaluada;
            }
        }
        #endregion

        #region Funciones

        /// <summary>
        /// Evalua los asientos de este conjunto
        /// </summary>
        /// <param name="objParametros_p">lista de asociaciones de valores del documento</param>
        /// <param name="objReferencias_p">lista de referencias necesarias para la evaluación</param>
        /// <param name="objTransaccion_p">Transaccion actual de base de datos</param>
        public void EvaluarAsientos(IDictionary objParametros_p, IDictionary objReferencias_p, SqlTransaction objTransaccion_p)
        {
            while (!Evaluada)
            {
                bool bolAvance = false;
                foreach (AsientoContable objAsientoContable in this.dicAsientosDocumento_l.Values)
                {
                    if (!objAsientoContable.Evaluada)
                    {
                        objAsientoContable.EvaluarAsiento(objParametros_p, objReferencias_p, objTransaccion_p);
                        bolAvance = bolAvance || objAsientoContable.Evaluada;
                    }
                }   
                if (!bolAvance)
                {
                    throw new Exception("No fue posible evaluar todos los asientos del documento");
                }
            }            
        }
        
        #endregion
    }



    /// <summary>
    /// Representa un asiento contable registrado realizado para un documento.
    /// </summary>
    public class AsientoContableGuia : AsientoContable
    {

        #region Variables

        private string strConsecutivoGuia_l;
        private DateTime fecFechaRegistro_l;
        private string strVendorID_l;

        #endregion

        #region Propiedades

        /// <summary>
        /// Consecutivo de guía en SISCOSERVER.
        /// </summary>
        public string ConsecutivoGuia
        {
            get { return this.strConsecutivoGuia_l; }
            set { this.strConsecutivoGuia_l = value; }
        }

        /// <summary>
        /// Fecha en que se registró el asiento.
        /// </summary>
        public DateTime FechaRegistro
        {
            get { return this.fecFechaRegistro_l; }
        }

        /// <summary>
        /// VendorID del asiento.
        /// </summary>
        public string VendorID
        {
            get { return this.strVendorID_l; }
            set { this.strVendorID_l = value; }
        }

        #endregion

        #region Constructores

        /// <summary>
        /// Constructor de la clase AsientoContableGuia
        /// </summary>
        public AsientoContableGuia()
        {
        }
 
        #endregion

        #region Funciones

        /// <summary>
        /// Realiza la adición del asiento en la base de datos.
        /// </summary>
        /// <param name="objTransaccion_p">Transacción actual</param>
        public void AdicionarAsciento(SqlTransaction objTransaccion_p)
        {
            //CREO EL COMANDO
            SqlCommand objCommand = new SqlCommand("ENV_INSERTARASIENTOCONTABLEGUIA", objTransaccion_p.Connection);
            objCommand.Transaction = objTransaccion_p;
            objCommand.CommandType = CommandType.StoredProcedure;

            //PARAMETROS
            SqlParameter prmCodOfi = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmCodOfi.Value = this.OficinaCuenta.Codigo;
            objCommand.Parameters.Add(prmCodOfi);

            SqlParameter prmConGui = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            prmConGui.Value = this.strConsecutivoGuia_l;
            objCommand.Parameters.Add(prmConGui);

            SqlParameter prmCodPai = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            prmCodPai.Value = this.OficinaCuenta.Pais.Codigo;
            objCommand.Parameters.Add(prmCodPai);

            SqlParameter prmCodCue = new SqlParameter("@CODCUEN", SqlDbType.Int);
            prmCodCue.Value = this.TipoCuenta;
            objCommand.Parameters.Add(prmCodCue);

            SqlParameter prmCueAsi = new SqlParameter("@CUEPUC", SqlDbType.VarChar, 20);
            prmCueAsi.Value = this.Cuenta;
            objCommand.Parameters.Add(prmCueAsi);

            SqlParameter prmDesCue = new SqlParameter("@DESCUEPUC", SqlDbType.VarChar, 100);
            prmDesCue.Value = this.Descripcion;
            objCommand.Parameters.Add(prmDesCue);

            SqlParameter prmNatAsi = new SqlParameter("@NATASICON", SqlDbType.VarChar, 1);
            prmNatAsi.Value = this.NaturalezaAsiento;
            objCommand.Parameters.Add(prmNatAsi);

            SqlParameter prmTipoDis = new SqlParameter("@TIPDISCON", SqlDbType.VarChar, 10);
            prmTipoDis.Value = this.TipoDistribucion;
            objCommand.Parameters.Add(prmTipoDis);

            SqlParameter prmValAsi = new SqlParameter("@VALASICON", SqlDbType.Float);
            prmValAsi.Value = this.Valor;
            objCommand.Parameters.Add(prmValAsi);

            SqlParameter prmCodDoc = new SqlParameter("@CODDOC", SqlDbType.Int);
            prmCodDoc.Value = this.DocumentoOrigen;
            objCommand.Parameters.Add(prmCodDoc);

            this.fecFechaRegistro_l = BraneTro.Utilidades.General.TraerHora(this.OficinaCuenta.Pais.Codigo);

            SqlParameter prmFecReg = new SqlParameter("@FECREGASI", SqlDbType.DateTime);
            prmFecReg.Value = this.fecFechaRegistro_l.Date;
            objCommand.Parameters.Add(prmFecReg);


            SqlParameter prmVendor = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            if (this.strVendorID_l != "" && this.strVendorID_l != null)
            {
                prmVendor.Value = this.strVendorID_l;
            }
            else
            {
                if (this.OficinaCuenta.VendorID != "" && this.OficinaCuenta.VendorID != null)
                    prmVendor.Value = this.OficinaCuenta.VendorID;
                else
                    prmVendor.Value = DBNull.Value;
            }
            objCommand.Parameters.Add(prmVendor);

            try
            {
                objCommand.ExecuteNonQuery();
            }
            catch (Exception objException_p)
            {
                throw objException_p;
            }
        }
 
        #endregion
    }

    /// <summary>
    /// Representa cada unas de las operaciones contables que se realizan en el envío
    /// </summary>
    public class AsientoContable : CuentaPUCOficina
    {
        #region Variables

        private double dblValor_l = 0;
        private bool bolEvaluada_l = false;
        private IDictionary dicConjuntoAsientos_l;

        #endregion

        #region Propiedades

        /// <summary>
        /// valor del asiento
        /// </summary>
        public double Valor
        {
            get { return this.dblValor_l; }
            set { this.dblValor_l = value; }
        }

        /// <summary>
        /// Indica si el asiento ya fue evaluado
        /// </summary>
        public bool Evaluada
        {
            get { return this.bolEvaluada_l; }
        }
        #endregion

        #region Constructore

        /// <summary>
        /// Constructor de asiento contable
        /// </summary>
        /// <param name="dicConjuntoAsientos_p">Dictionary con los asientos calculados</param>
        public AsientoContable(IDictionary dicConjuntoAsientos_p)
        {
            this.dicConjuntoAsientos_l = dicConjuntoAsientos_p;
        }

        public AsientoContable()
        {

        }
        
        #endregion

        #region Funciones

        /// <summary>
        /// Realiza el asiento de este asiento contable.
        /// </summary>
        /// <param name="objParametros_p">lista de asociaciones de valores del documento</param>
        /// <param name="objReferencias_p">lista de referencias necesarias para la evaluación</param>
        /// <param name="objTransaccion_p">transacción actual</param>
        public void EvaluarAsiento(IDictionary objParametros_p, IDictionary objReferencias_p, SqlTransaction objTransaccion_p)
        {
            try
            {
                this.dblValor_l = Evaluar(this.Formula, objParametros_p, objReferencias_p, objTransaccion_p);
                this.bolEvaluada_l = true;
            }
            catch (Exception)
            {
                this.bolEvaluada_l = false;
            }
        }

        /// <summary>
        /// Evaluación recursiva de las formulas para los asientos
        /// </summary>
        /// <param name="strFormula_p">Formula a evaluar</param>
        /// <param name="objParametros_p">lista de asociaciones de valores del documento</param>
        /// <param name="objReferencias_p">lista de referencias necesarias para la evaluación</param>
        /// <param name="objTransaccion_p">transacción actual</param>
        /// <returns>resultado de la evaluación</returns>
        private double Evaluar(string strFormula_p, IDictionary objParametros_p, IDictionary objReferencias_p, SqlTransaction objTransaccion_p)
        {
            double dblResultado = 0;
            string strTemporal = "";

            if (strFormula_p == "" || strFormula_p == null)
            {
                return dblResultado;
            }

            //Recorro toda la cadena repectiva a la formula de evaluación 
            //para tomar cada una de las acciones correspondientes
            //Parte en el último + o -, o si no hay, en el último * o /: así se opera de izquierda a derecha y se multiplica y divide antes de sumar y restar
            int intOperador = strFormula_p.LastIndexOfAny(new char[] { '+', '-' });
            if (intOperador < 0)
                intOperador = strFormula_p.LastIndexOfAny(new char[] { '*', '/' });
            for (int intPosicion = 0; intPosicion <= strFormula_p.Length - 1; intPosicion++)
            {
                string strCaracter = strFormula_p.Substring(intPosicion, 1);

                switch (intPosicion == intOperador ? strCaracter : "")
                {
                    case "+":
                        dblResultado = Evaluar(strTemporal, objParametros_p, objReferencias_p, objTransaccion_p) + Evaluar(strFormula_p.Substring(intPosicion + 1),objParametros_p, objReferencias_p, objTransaccion_p);
                        return this.Redondear(dblResultado);
                    case "-":
                        dblResultado = Evaluar(strTemporal, objParametros_p, objReferencias_p, objTransaccion_p) - Evaluar(strFormula_p.Substring(intPosicion + 1),objParametros_p, objReferencias_p, objTransaccion_p);
                        return this.Redondear(dblResultado);
                    case "/":
                        dblResultado = Evaluar(strTemporal, objParametros_p, objReferencias_p, objTransaccion_p) / Evaluar(strFormula_p.Substring(intPosicion + 1),objParametros_p, objReferencias_p, objTransaccion_p);
                        return dblResultado;
                    case "*":
                        dblResultado = Evaluar(strTemporal, objParametros_p, objReferencias_p, objTransaccion_p) * Evaluar(strFormula_p.Substring(intPosicion + 1),objParametros_p, objReferencias_p, objTransaccion_p);
                        return this.Redondear(dblResultado);
                }
                strTemporal = strTemporal + strCaracter;
            }

            //Evaluación de los resultados
            //Valor de otros dictionary;
            if (strTemporal.IndexOf("{") == 0 && strTemporal.EndsWith("}"))
            {
                strTemporal = strTemporal.Replace("{", "");
                strTemporal = strTemporal.Replace("}", "");
                if (((AsientoContable)this.dicConjuntoAsientos_l[Convert.ToInt32(strTemporal)]).Evaluada)
                    dblResultado = ((AsientoContable)this.dicConjuntoAsientos_l[Convert.ToInt32(strTemporal)]).Valor;
                else
                {
                    Exception objException = new Exception();
                    throw objException;
                }
            }
            //Valores del documento
            else if (strTemporal.IndexOf("[") == 0 && strTemporal.EndsWith("]"))
            {
                strTemporal = strTemporal.Replace("[", "");
                strTemporal = strTemporal.Replace("]", "");
                dblResultado = Convert.ToDouble(objParametros_p[strTemporal]);
            }
            //consultas
            else if (strTemporal.StartsWith("SELECT") || strTemporal.StartsWith("EXEC"))
            {
                List<SqlParameter> lstParametros = new List<SqlParameter>();
                foreach (string strLlave in objParametros_p.Keys)
                {
                    strTemporal = this.AsignarParametro(strTemporal, "[" + strLlave + "]", objParametros_p[strLlave], lstParametros);
                }
                foreach (string strKey in objReferencias_p.Keys)
                {
                    strTemporal = this.AsignarParametro(strTemporal, "@" + strKey, objReferencias_p[strKey], lstParametros);
                }
                dblResultado = this.EvaluarSQL(strTemporal, lstParametros, objTransaccion_p);
            }
            //Expresión numérica
            else
                dblResultado = Convert.ToDouble(strTemporal);

            return this.Redondear(dblResultado);
        }

        /// <summary>
        /// Realiza una consulta SQL y devuelve un valor de tipo double
        /// </summary>
        /// <param name="strSQL_p">Instrucción SQL a ejecutar</param>
        /// <returns>Resultado de la consulta</returns>
        private double EvaluarSQL(string strSQL_p, SqlTransaction objTransaccion_p)
        {
            SqlCommand objCommand = new SqlCommand(strSQL_p, objTransaccion_p.Connection, objTransaccion_p);
            objCommand.CommandType = CommandType.Text;
            double dblRespuesta = Convert.ToDouble(objCommand.ExecuteScalar());
            return dblRespuesta;
        }

        /// <summary>
        /// Realiza una consulta SQL con parámetros y devuelve un valor de tipo double
        /// </summary>
        /// <param name="strSQL_p">Instrucción SQL a ejecutar</param>
        /// <param name="lstParametros_p">Parámetros de la instrucción</param>
        /// <returns>Resultado de la consulta</returns>
        private double EvaluarSQL(string strSQL_p, IList<SqlParameter> lstParametros_p, SqlTransaction objTransaccion_p)
        {
            SqlCommand objCommand = new SqlCommand(strSQL_p, objTransaccion_p.Connection, objTransaccion_p);
            objCommand.CommandType = CommandType.Text;
            foreach (SqlParameter prmParametro in lstParametros_p)
            {
                objCommand.Parameters.Add(prmParametro);
            }
            double dblRespuesta = Convert.ToDouble(objCommand.ExecuteScalar());
            return dblRespuesta;
        }

        /// <summary>
        /// Reemplaza una marca de la fórmula por un parámetro SQL con su valor
        /// </summary>
        /// <param name="strSQL_p">Instrucción SQL</param>
        /// <param name="strMarca_p">Marca a reemplazar</param>
        /// <param name="objValor_p">Valor de la marca</param>
        /// <param name="lstParametros_p">Lista de parámetros</param>
        /// <returns>Instrucción SQL con la marca reemplazada</returns>
        private string AsignarParametro(string strSQL_p, string strMarca_p, object objValor_p, IList<SqlParameter> lstParametros_p)
        {
            if (!strSQL_p.Contains(strMarca_p))
            {
                return strSQL_p;
            }
            string strNombre = "@prmFor" + lstParametros_p.Count.ToString();
            lstParametros_p.Add(new SqlParameter(strNombre, Convert.ToString(objValor_p)));
            return strSQL_p.Replace("'" + strMarca_p + "'", strNombre).Replace(strMarca_p, strNombre);
        }

        /// <summary>
        /// Realiza el reemplazo de los valores de los parámetros de caso
        /// </summary>
        /// <param name="strFormula_p">formula a evaluar</param>
        /// <param name="dicParametros_p">Dictionary de parámetros</param>
        /// <returns>fórmula con reemplazo de parámetros</returns>
        private string ReemplazarParametrosValor(string strFormula_p, IDictionary dicParametros_p)
        {
            string strRespuesta = strFormula_p;
            foreach (string strLlave in dicParametros_p.Keys)
            {
                string strReemplazar = "[" + strLlave + "]";
                string strConvertir = Convert.ToString(dicParametros_p[strLlave]);
                strRespuesta = strRespuesta.Replace(strReemplazar, strConvertir);
            }
            return strRespuesta;
        }

        /// <summary>
        /// Redondea el valor a dos decimales
        /// </summary>
        /// <param name="dblValor_p">Valor a redondear</param>
        /// <returns>valor redondeado a dos decimales</returns>
        private double Redondear(double dblValor_p)
        {
            return Math.Round(dblValor_p, 2);
        }

        #endregion
    }
}
