using System;
using System.Collections;
using System.Data.SqlClient;
using BRIDEVEL.Clases.Productos;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.FormulacionEnvio
{
    /// <summary>
    /// Clase que talla las formulas asociadas a un proceso de liquidacion en especial
    /// </summary>
	[Serializable]
	public class FormulasRuta
	{
		private String strPaisOrigen_l;
		private String strPaisDestino_l;
		/// <summary>
		/// Null after the parameterless constructor. Evaluada and LiquidarFormula read it without a
		/// check, so they need the route constructor.
		/// </summary>
		private IDictionary dicFormulas_l;
        private Boolean blnHabilitadaBalanza_l;
	    private int intUsuario;

		public String PaisOrigen
		{
			get { return strPaisOrigen_l; }
			set { strPaisOrigen_l = value; }
		}

		public String PaisDestino
		{
			get { return strPaisDestino_l; }
			set { strPaisDestino_l = value; }
		}

	    public Boolean HabilitadaBalanza
	    {
	        get { return blnHabilitadaBalanza_l; }
	        set { blnHabilitadaBalanza_l = value; }
	    }

	    public int Usuario
	    {
		    get { return intUsuario; }
		    set { intUsuario = value; }
	    }

		public IDictionary Formulas
		{
			get { return dicFormulas_l; }
		}

		/// <summary>
		/// True only when every formula reports Evaluada, and also true when the dictionary is
		/// empty. The loop stops at the first formula that is not evaluated.
		/// </summary>
		public Boolean Evaluada
		{
			get
			{
				Boolean evaluado = true;
				foreach(Object objFormula_l in dicFormulas_l.Values)
				{
					evaluado = ((FormulaLiquidacion) objFormula_l).Evaluada;
					if(evaluado == false)
						break;
				}
				
				return(evaluado);
			}
		}


        /// <summary>
        /// Constructor de la clase
        /// </summary>
		public FormulasRuta()
		{
		}

        /// <summary>
        /// Inicializa una ruta de formulas desde una ruta origen a un pais de destino
        /// </summary>
        /// <param name="strPaisOrigen_p">Pais Origen</param>
        /// <param name="strPaisDestino_p">Pais Destino</param>
		public FormulasRuta(String strPaisOrigen_p, String strPaisDestino_p)
		{
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objAcceso_l.GetConnectionPVentas();
			SqlCommand objComando_l = new SqlCommand("ENV_GETFORMULASRUTA", objConexion_l);
			objComando_l.CommandType = System.Data.CommandType.StoredProcedure;

			// With size 3, a longer country code is truncated to three characters before it is
			// sent.
			SqlParameter objsqlParametroPaisOrigen = new SqlParameter("@CODPAIORI", System.Data.SqlDbType.VarChar, 3);
			objsqlParametroPaisOrigen.Value = strPaisOrigen_p;
			objComando_l.Parameters.Add(objsqlParametroPaisOrigen);

			SqlParameter objsqlParametroPaisDestino = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
			objsqlParametroPaisDestino.Value = strPaisDestino_p;
			objComando_l.Parameters.Add(objsqlParametroPaisDestino);

			strPaisOrigen_l = strPaisOrigen_p;
			strPaisDestino_l = strPaisDestino_p;
			dicFormulas_l = new Hashtable();

			objConexion_l.Open();
			SqlDataReader objResultado_l = objComando_l.ExecuteReader();
			while(objResultado_l.Read())
			{
                // Each formula receives the same dictionary it is added to below.
                FormulaLiquidacion objFormula_l = new FormulaLiquidacion(dicFormulas_l);
				objFormula_l.Nombre = Convert.ToString(objResultado_l.GetValue(1));
				objFormula_l.Definicion = Convert.ToString(objResultado_l.GetValue(2));
				objFormula_l.Observaciones = Convert.ToString(objResultado_l.GetValue(3));
				objFormula_l.NombreBox = Convert.ToString(objResultado_l.GetValue(4));
				// Column 0 is the key. A repeated value makes Hashtable.Add throw
				// ArgumentException.
				dicFormulas_l.Add(Convert.ToInt32(objResultado_l.GetValue(0)), objFormula_l);
			}
			objConexion_l.Close();
		}

        /// <summary>
        /// Metodo que se encarga de liquidar las formulas enviadas como parametro y de llenar el valor de cada una con
        /// su valor general de liquidacion, mas los parametros necesarios para la liquidacion
        /// </summary>
        /// <param name="strCiudadOrigen_p">Ciudad Origen</param>
        /// <param name="intProducto_p">Producto</param>
        /// <param name="intTipoEnvio_p">Tipo de Envío</param>
        /// <param name="objParametros_p">Parámetros de liquidación recibidos</param>
        /// <param name="intCliente_p">Cliente</param>
        /// <param name="strOficinaOrigen_p">Oficina de origen</param>
        /// <param name="strCiudadDestino_p">Ciudad de destino</param>
	    ///  <param name="intUsuario">Usuario que hace el llamado a la evaluacion de la formula</param>
        public void LiquidarFormula(String strCiudadOrigen_p, Int32 intProducto_p, Int32 intTipoEnvio_p, IDictionary objParametros_p, Int32 intCliente_p, String strOficinaOrigen_p, String strCiudadDestino_p, int intUsuario = 0, int intSessionCliente = 0, int cantidadGuias = 1)
		{
			// Keys are copied and sorted so every pass visits formulas in ascending key order.
			// Keys must be Int32, or the cast in this foreach fails.
			ArrayList arrColKeys_l = new ArrayList();
			foreach(Int32 intColKeys_l in dicFormulas_l.Keys)
			{
				arrColKeys_l.Add(intColKeys_l);
			}
			arrColKeys_l.Sort();
			Int32 intIter_l = 1;
			Int32 index_l = 0;
			// A formula can stay unevaluated after a pass, so passes repeat until all formulas
			// report Evaluada or 20 passes have run. intIter_l starts at 1 and the loop breaks
			// once it exceeds 20. After that limit some formulas may still be unevaluated, which
			// Evaluada shows.
			while(Evaluada == false)
			{
				for(Int32 intColKeys_l = 0; intColKeys_l <= (arrColKeys_l.Count - 1); intColKeys_l++)
				{
					FormulaLiquidacion objFormula_l = (FormulaLiquidacion) dicFormulas_l[arrColKeys_l[intColKeys_l]];
					if(!objFormula_l.Evaluada)
					{
					    // Copied before each evaluation, so HabilitadaBalanza set between calls
					    // reaches formulas not yet evaluated.
					    objFormula_l.HabilitadaBalanza = this.HabilitadaBalanza;
						objFormula_l.EvaluarFormula(strPaisOrigen_l, strPaisDestino_l, strCiudadOrigen_p, intProducto_p, intTipoEnvio_p, objParametros_p, intCliente_p, strOficinaOrigen_p, strCiudadDestino_p, intUsuario, intSessionCliente, cantidadGuias);
						index_l++;
					}
				}
				intIter_l++;
				if(intIter_l > 20)
					break;
			}
		}

        /// <summary>
        /// Formula que retorna el valor de la liquidación sin los impuestos
        /// </summary>
        /// <param name="strPaisOrigen_p">Pais origen</param>
        /// <param name="strOPaisDestino_p">Pais Destino</param>
        /// <returns>750</returns>
        public static Int32 FormulaSinImpuestos(String strPaisOrigen_p, String strOPaisDestino_p)
        {
            // Fixed result; neither argument affects it.
            return 750;
        }

        /// <summary>
        /// Retorna el valor con impuestos de la liquidación
        /// </summary>
        /// <param name="strPaisOrigen_p">Pais Origen</param>
        /// <param name="strOPaisDestino_p">Pais Destino</param>
        /// <returns>900</returns>
        public static Int32 FormulaConImpuestos(String strPaisOrigen_p, String strOPaisDestino_p)
        {
            return 900;
        }

        /// <summary>
        /// Retorna el valor del concepto del peso
        /// </summary>
        /// <param name="strPaisOrigen_p">Pais Origen</param>
        /// <param name="strOPaisDestino_p">Pais Destino</param>
        /// <returns>0</returns>
        public static Int32 ConceptoPeso(String strPaisOrigen_p, String strOPaisDestino_p)
        {
            return 0;
        }
	}
}
