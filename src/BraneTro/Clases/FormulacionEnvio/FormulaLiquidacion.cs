using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

namespace BraneTro.Clases.FormulacionEnvio
{
    /// <summary>
    /// Clase que encapsula una formula de liquidacion
    /// </summary>
    public class FormulaLiquidacion : FormulaBase
    {
        #region Variales privadas
        private double dblValor_l = 0;
        private bool bolEvaluada_l = false;
        private IDictionary dicConjuntoFormulas_l;
        private bool blnHabilitadaBalanza_l;
        private int intUsuario;
        #endregion

        #region Propiedades
        /// <summary>
        /// True indica que la variable ya ha sido evaluada.  False indica que no ha sido evaluada
        /// </summary>
        public bool Evaluada
        {
            get { return bolEvaluada_l; }
        }
        /// <summary>
        /// Valor resultante de la evaluación de la fórmula.
        /// </summary>
        public double Valor
        {
            get { return dblValor_l; }
        }
        public bool HabilitadaBalanza
        {
            get 
            {
                return blnHabilitadaBalanza_l;
            }
            set 
            {
                blnHabilitadaBalanza_l = value;
            }
        }
        public int Usuario
        {
            get { return intUsuario; }
            set { intUsuario = value; }
        }
        #endregion

        #region Constructores
        /// <summary>
        /// Crea una formula asociada al conjunto de fórmulas indicado.
        /// </summary>
        /// <param name="dicConjuntoFormulas_p">Colección de formulas</param>
        /// Conjunto de fórmulas que pertenecen a un mismo conjuto de formulacion de envío
        public FormulaLiquidacion(IDictionary dicConjuntoFormulas_p)
        {
            this.dicConjuntoFormulas_l = dicConjuntoFormulas_p;
        }

        #endregion

        #region Métodos
        /// <summary>
        /// Evalua la formula Definicion
        /// </summary>
        /// <param name="strPaisOrigen_p">Código del país de origen</param>
        /// <param name="strPaisDestino_p">Código del país de destino</param>
        /// <param name="strCiudadOrigen_p">Código de la ciudad de origen</param>
        /// <param name="intProducto_p">Código del producto</param>
        /// <param name="intTipoEnvio_p">Tipo de envío</param>
        /// <param name="objParametros_p">Diccionario de parametros de formulación incluyendo los datos del envío</param>
        /// <param name="intCliente_p">Código del cliente</param>
        /// <param name="strOficinaOrigen_p">Oficina de origen</param>
        /// <param name="strCiudadDestino_p">Ciudad de destino</param>
        public void EvaluarFormula(String strPaisOrigen_p, String strPaisDestino_p, String strCiudadOrigen_p, Int32 intProducto_p, Int32 intTipoEnvio_p, IDictionary objParametros_p, Int32 intCliente_p, String strOficinaOrigen_p, String strCiudadDestino_p, int intUsuario_p, int intSessionCliente = 0, int cantidadGuias = 1)
        {
            try
            {
                this.Usuario = intUsuario_p;
                dblValor_l = Evaluar(this.Definicion, strPaisOrigen_p, strPaisDestino_p, strCiudadOrigen_p, intProducto_p, intTipoEnvio_p, objParametros_p, intCliente_p, strOficinaOrigen_p, strCiudadDestino_p, intSessionCliente, cantidadGuias);
                bolEvaluada_l = true;
            }
            catch (Exception)
            {
                bolEvaluada_l = false;
            }
        }
        /// <summary>
        /// Evalua una definición de un formula dependiendo de los parámetros
        /// </summary>
        /// <param name="strFormula_p">Formula a evaluar</param>
        /// <param name="strPaisOrigen_p">Código de país de origen</param>
        /// <param name="strPaisDestino_p">Código de país de destino</param>
        /// <param name="strCiudadOrigen_p">Código de la ciudad de origen</param>
        /// <param name="intProducto_p">Código del producto</param>
        /// <param name="intTipoEnvio_p">Tipo de envío</param>
        /// <param name="objParametros_p">Diccionario de parametros</param>
        /// <param name="intCliente_p">Código del cliente</param>
        /// <param name="strOficinaOrigen_p">Código de la oficina de origen</param>
        /// <param name="strCiudadDestino_p">Código de la ciudad de destino</param>
        /// <returns>La evaluación de la formula.</returns>
        private Double Evaluar(String strFormula_p, String strPaisOrigen_p, String strPaisDestino_p, String strCiudadOrigen_p, Int32 intProducto_p, Int32 intTipoEnvio_p, IDictionary objParametros_p, Int32 intCliente_p, String strOficinaOrigen_p, String strCiudadDestino_p, int intSessionCliente = 0, int cantidadGuias = 1)
        {
            double dblValor = 0.0;
            String strTemp = "";
            //Si la formula esta en blanco retorne cero
            if ((strFormula_p == "") || (strFormula_p == null))
                return dblValor;

            //Evalua primero las formulas más externas reduciendolas hasta que se evalua solo una constante
            //Parte en el último + o -, o si no hay, en el último * o /: así se opera de izquierda a derecha y se multiplica y divide antes de sumar y restar
            int intOperador = strFormula_p.LastIndexOfAny(new char[] { '+', '-' });
            if (intOperador < 0)
                intOperador = strFormula_p.LastIndexOfAny(new char[] { '*', '/' });
            for (int i = 0; i <= strFormula_p.Length - 1; i++)
            {
                String strCaracter = strFormula_p.Substring(i, 1);
                switch (i == intOperador ? strCaracter.Trim() : "")
                {
                    case "+":
                        dblValor = Evaluar(strTemp, strPaisOrigen_p, strPaisDestino_p, strCiudadOrigen_p, intProducto_p, intTipoEnvio_p, objParametros_p, intCliente_p, strOficinaOrigen_p, strCiudadDestino_p, intSessionCliente, cantidadGuias) + Evaluar(strFormula_p.Substring(i + 1), strPaisOrigen_p, strPaisDestino_p, strCiudadOrigen_p, intProducto_p, intTipoEnvio_p, objParametros_p, intCliente_p, strOficinaOrigen_p, strCiudadDestino_p, intSessionCliente, cantidadGuias);
                        return Redondear(dblValor);
                    case "-":
                        dblValor = Evaluar(strTemp, strPaisOrigen_p, strPaisDestino_p, strCiudadOrigen_p, intProducto_p, intTipoEnvio_p, objParametros_p, intCliente_p, strOficinaOrigen_p, strCiudadDestino_p, intSessionCliente, cantidadGuias) - Evaluar(strFormula_p.Substring(i + 1), strPaisOrigen_p, strPaisDestino_p, strCiudadOrigen_p, intProducto_p, intTipoEnvio_p, objParametros_p, intCliente_p, strOficinaOrigen_p, strCiudadDestino_p, intSessionCliente, cantidadGuias);
                        return Redondear(dblValor);
                    case "/":
                        dblValor = Evaluar(strTemp, strPaisOrigen_p, strPaisDestino_p, strCiudadOrigen_p, intProducto_p, intTipoEnvio_p, objParametros_p, intCliente_p, strOficinaOrigen_p, strCiudadDestino_p, intSessionCliente, cantidadGuias) / Evaluar(strFormula_p.Substring(i + 1), strPaisOrigen_p, strPaisDestino_p, strCiudadOrigen_p, intProducto_p, intTipoEnvio_p, objParametros_p, intCliente_p, strOficinaOrigen_p, strCiudadDestino_p, intSessionCliente, cantidadGuias);
                        return dblValor;
                    case "*":
                        dblValor = Evaluar(strTemp, strPaisOrigen_p, strPaisDestino_p, strCiudadOrigen_p, intProducto_p, intTipoEnvio_p, objParametros_p, intCliente_p, strOficinaOrigen_p, strCiudadDestino_p, intSessionCliente, cantidadGuias) * Evaluar(strFormula_p.Substring(i + 1), strPaisOrigen_p, strPaisDestino_p, strCiudadOrigen_p, intProducto_p, intTipoEnvio_p, objParametros_p, intCliente_p, strOficinaOrigen_p, strCiudadDestino_p, intSessionCliente, cantidadGuias);
                        return Redondear(dblValor);
                }
                strTemp = strTemp + strCaracter;
            }

            //Si la nueva formula tiene la estructura de {X} => es que es una referencia a otra formula
            //donde X es el id de la formula
            if ((strTemp.IndexOf("{") == 0) && (strTemp.EndsWith("}")))
            {
                //Reemplazo { y } por vacio para que quede el número del id de la formula
                strTemp = strTemp.Replace("{", "");
                strTemp = strTemp.Replace("}", "");
                //Si la formula fue evaluada obtenga su valor  de lo contrario genera error
                if (((FormulaLiquidacion)dicConjuntoFormulas_l[Convert.ToInt32(strTemp)]).Evaluada)
                    dblValor = ((FormulaLiquidacion)dicConjuntoFormulas_l[Convert.ToInt32(strTemp)]).Valor;
                else
                    throw new Exception();
            }
            else
                //Si la formula tiene la estructura [XXXXX] => es que es una referencia a un parámetro
                //donde XXXXX es el ID del parámetro
                if ((strTemp.IndexOf("[") == 0) && (strTemp.EndsWith("]")))
                {
                    //Remplaza [ y ] por vacio para que quede el número del id del parametro
                    strTemp = strTemp.Replace("[", "");
                    strTemp = strTemp.Replace("]", "");
                    dblValor = Convert.ToDouble(objParametros_p[strTemp]);
                }
                else
                    //Si la formula tiene la estructura SELECT o EXEC es que es una referencia a un SQL
                    if ((strTemp.StartsWith("SELECT")) || (strTemp.StartsWith("EXEC")))
                    {
                        //Enlaza los parametros de la cadena SQL con su valor para luego poder evaluar la consulta.
                        List<SqlParameter> lstParametros = new List<SqlParameter>();
                        int intIndice = 0;
                        foreach (String strLlave in objParametros_p.Keys)
                        {
                            strTemp = EnlazarParametro(strTemp, "[" + strLlave + "]", "@PARFOR" + intIndice.ToString(), objParametros_p[strLlave], lstParametros);
                            intIndice++;
                        }
                        strTemp = EnlazarParametro(strTemp, "@CODPAIORI", "@CODPAIORI", strPaisOrigen_p, lstParametros);
                        strTemp = EnlazarParametro(strTemp, "@CODPAIDES", "@CODPAIDES", strPaisDestino_p, lstParametros);
                        strTemp = EnlazarParametro(strTemp, "@CODCIUORI", "@CODCIUORI", strCiudadOrigen_p, lstParametros);
                        strTemp = strTemp.Replace("@CODPRD", intProducto_p.ToString());
                        strTemp = strTemp.Replace("@CODTIPENV", intTipoEnvio_p.ToString());
                        strTemp = strTemp.Replace("@CODCLI", intCliente_p.ToString());
                        strTemp = EnlazarParametro(strTemp, "@CODOFIORI", "@CODOFIORI", strOficinaOrigen_p, lstParametros);
                        strTemp = EnlazarParametro(strTemp, "@CODCIUDES", "@CODCIUDES", strCiudadDestino_p, lstParametros);
                        strTemp = strTemp.Replace("@CODUSU", Usuario.ToString());
                        strTemp = strTemp.Replace("@CANTGUIASCONSOLIDADAS", cantidadGuias.ToString());
                        strTemp = strTemp.Replace("SESSION(CODCLI)", intSessionCliente.ToString());
                        if (HabilitadaBalanza)
                            strTemp = strTemp.Replace("ENV_VALORENVIOPESO", "ENV_VALORENVIOPESO_TARIFAFIJA");
                        dblValor = EvaluarSQL(strTemp, lstParametros);
                    }
                    else
                        //No se encontro ningún caracter extraño, por lo tanto  debe ser una constante;
                        dblValor = Convert.ToDouble(strTemp);

            return Redondear(dblValor);
        }
        //Evalua la formula SQL en la base de datos y retorna el valor resultante de ejecutar la consulta
        private Double EvaluarSQL(String strSQL_p)
        {
            return EvaluarSQL(strSQL_p, new List<SqlParameter>());
        }
        //Evalua la formula SQL con sus parametros enlazados y retorna el valor resultante de ejecutar la consulta
        private Double EvaluarSQL(String strSQL_p, List<SqlParameter> lstParametros_p)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAcceso = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand(strSQL_p, objConexion);
            objComando.CommandType = CommandType.Text;
            objComando.Parameters.AddRange(lstParametros_p.ToArray());
            try
            {
                objConexion.Open();
                return Convert.ToDouble(objComando.ExecuteScalar());
            }
            finally
            {
                if ((objConexion != null) && (objConexion.State == ConnectionState.Open))
                    objConexion.Close();
            }

        }
        //Sustituye el marcador (con o sin comillas) por el nombre del parametro y agrega el parametro con su valor.
        private static String EnlazarParametro(String strSQL_p, String strMarcador_p, String strNombre_p, Object objValor_p, List<SqlParameter> lstParametros_p)
        {
            if (strSQL_p.IndexOf(strMarcador_p, StringComparison.Ordinal) < 0)
                return strSQL_p;
            String strTemp = strSQL_p.Replace("'" + strMarcador_p + "'", strNombre_p).Replace(strMarcador_p, strNombre_p);
            lstParametros_p.Add(new SqlParameter(strNombre_p, objValor_p ?? String.Empty));
            return strTemp;
        }
        //reemplaza los parámetros de la formula con su valor.
        private String ReemplazarParametrosValor(String strFormula_p, IDictionary dicParametros_p)
        {
            String strTemp = strFormula_p;
            foreach (String strLlave in dicParametros_p.Keys)
            {
                String strBuscar = "[" + strLlave + "]";
                String strValor = Convert.ToString(dicParametros_p[strLlave]);
                strTemp = strTemp.Replace(strBuscar, strValor);
            }

            return strTemp;
        }
        private Double Redondear(Double dblValor_p)
        {
            return Math.Round(dblValor_p, 2);

        }
        #endregion
    }
}
