/*
 * Loads the liquidation formulas set up for an origin and destination country pair, then evaluates
 * them over repeated passes until each one reports itself evaluated. The route constructor runs
 * the stored procedure ENV_GETFORMULASRUTA and fills a Hashtable keyed by the integer formula
 * code. Every FormulaLiquidacion it creates receives that same dictionary. LiquidarFormula walks
 * the codes in ascending order and hands each pending formula the route countries, the
 * HabilitadaBalanza flag and the caller's shipment data. It repeats the pass while Evaluada is
 * false, for at most twenty passes.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

using BRIDEVEL.Componentes.BD;

using BraneTro.Clases.Productos;

namespace BraneTro.Clases.FormulacionEnvio
{
    [Serializable]
    public class FormulasRuta
    {
        /// <summary>
        /// Both country codes are set by the route constructor and passed as the first two
        /// arguments of every EvaluarFormula call.
        /// </summary>
        private string strPaisOrigen_l;
        private string strPaisDestino_l;
        /// <summary>
        /// Holds formulas keyed by boxed int code. It stays null after the parameterless
        /// constructor, so Evaluada and LiquidarFormula need the route constructor to have run
        /// first.
        /// </summary>
        private IDictionary dicFormulas_l;
        /// <summary>
        /// Copied onto each formula just before that formula is evaluated, so a change between
        /// calls reaches only the formulas still pending.
        /// </summary>
        private bool blnHabilitadaBalanza_l;
        private int intUsuario;

        public string PaisOrigen
        {
            get { return strPaisOrigen_l; }
            set { strPaisOrigen_l = value; }
        }
        public string PaisDestino
        {
            get { return strPaisDestino_l; }
            set { strPaisDestino_l = value; }
        }
        public bool HabilitadaBalanza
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
        public bool Evaluada
        {
            get
            {
                // Starts true, so an empty dictionary counts as evaluated. The loop stops at the
                // first false; for example, flags true, false, true give false.
                bool bolSwEvaluada_l = true;
                foreach (FormulaLiquidacion objFormula_l in dicFormulas_l.Values)
                {
                    bolSwEvaluada_l = objFormula_l.Evaluada;
                    if (!bolSwEvaluada_l)
                        break;
                }
                return bolSwEvaluada_l;
            }
        }

        public FormulasRuta()
        {
        }

        /// <summary>
        /// Constructor a partir de la ruta
        /// </summary>
        public FormulasRuta(string strPaisOrigen_p, string strPaisDestino_p)
        {
            BDAcceso objBD_l = new BDAcceso();
            SqlConnection objConeccionSqlPVentas_l = objBD_l.GetConnectionPVentas();

            SqlCommand objCommand_l = new SqlCommand("ENV_GETFORMULASRUTA", objConeccionSqlPVentas_l);
            objCommand_l.CommandType = CommandType.StoredProcedure;

            // A VarChar parameter of size 3 sends at most three characters, so a longer code such
            // as "ABCD" reaches the procedure as "ABC".
            SqlParameter sqlCODPAIORI_l = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            sqlCODPAIORI_l.Value = strPaisOrigen_p;
            objCommand_l.Parameters.Add(sqlCODPAIORI_l);

            SqlParameter sqlCODPAIDES_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlCODPAIDES_l.Value = strPaisDestino_p;
            objCommand_l.Parameters.Add(sqlCODPAIDES_l);

            strPaisOrigen_l = strPaisOrigen_p;
            strPaisDestino_l = strPaisDestino_p;

            // A fresh Hashtable per construction, so formulas from another route are never mixed
            // in.
            dicFormulas_l = new Hashtable();

            objConeccionSqlPVentas_l.Open();

            SqlDataReader objReaderFormulas_l = objCommand_l.ExecuteReader();
            FormulaLiquidacion objFormula_l;
            while (objReaderFormulas_l.Read())
            {
                // The new formula gets a reference to the dictionary it is about to join, which
                // already holds the rows read before it.
                objFormula_l = new FormulaLiquidacion(dicFormulas_l);

                // Columns are read by position: 0 is the code and 1 to 4 are the texts.
                // Convert.ToString turns a DBNull into an empty string.
                objFormula_l.Nombre = Convert.ToString(objReaderFormulas_l.GetValue(1));
                objFormula_l.Definicion = Convert.ToString(objReaderFormulas_l.GetValue(2));
                objFormula_l.Observaciones = Convert.ToString(objReaderFormulas_l.GetValue(3));
                objFormula_l.NombreBox = Convert.ToString(objReaderFormulas_l.GetValue(4));

                // Hashtable.Add throws ArgumentException if the procedure returns the same code
                // twice, which ends construction with the connection left open.
                dicFormulas_l.Add(Convert.ToInt32(objReaderFormulas_l.GetValue(0)), objFormula_l);
            }

            objConeccionSqlPVentas_l.Close();

        }

        /// <summary>
        /// The intUsuario passed to EvaluarFormula is this optional parameter, which hides the
        /// field of the same name. The Usuario property is therefore not used here, and the default
        /// sent is 0.
        /// </summary>
        public void LiquidarFormula(string strCiudadOrigen_p,
                                    int intProducto_p,
                                    int intTipoEnvio_p,
                                    IDictionary objParametros_p,
                                    int intCliente_p,
                                    string strOficinaOrigen_p,
                                    string strCiudadDestino_p,
                                    int intUsuario = 0,
                                    int intSessionCliente = 0,
                                    int cantidadGuias = 1)
        {
            ArrayList arregloCodFormulas_l = new ArrayList();

            // The codes are copied and sorted, so every pass runs in ascending numeric order; for
            // example, keys 30, 10, 20 run as 10, 20, 30.
            foreach (int intCodigo_l in dicFormulas_l.Keys)
                arregloCodFormulas_l.Add(intCodigo_l);
            arregloCodFormulas_l.Sort();

            int intContadorIteraciones = 1;

            int intQFormulasEvaluadas_l = 0;
            // Each full pass skips formulas already evaluated, so a formula runs again only while
            // it is still pending.
            while (!Evaluada)
            {
                for (int i = 0; i <= arregloCodFormulas_l.Count - 1; i++)
                {
                    FormulaLiquidacion objFormula_l = (FormulaLiquidacion)dicFormulas_l[arregloCodFormulas_l[i]];
                    if (!objFormula_l.Evaluada)
                    {
                        objFormula_l.HabilitadaBalanza = HabilitadaBalanza;

                        objFormula_l.EvaluarFormula(strPaisOrigen_l,
                                                    strPaisDestino_l,
                                                   strCiudadOrigen_p,
                                                   intProducto_p,
                                                   intTipoEnvio_p,
                                                   objParametros_p,
                                                   intCliente_p,
                                                   strOficinaOrigen_p,
                                                   strCiudadDestino_p,
                                                   intUsuario,
                                                   intSessionCliente,
                                                   cantidadGuias);

                        intQFormulasEvaluadas_l++;
                    }
                }
                // The counter starts at 1 and rises after each pass, reaching 21 after the
                // twentieth pass. The loop then ends even if some formulas are still pending.
                intContadorIteraciones++;
                //Para evitar referencia circular
                if (intContadorIteraciones > 20)
                    break;
            }
        }
        /// <summary>
        /// Formulas Transitorias
        /// </summary>

        public static int FormulaSinImpuestos(string strPaisOrigen_p, string strOPaisDestino_p)
        {
            // Returns a fixed value and never reads its arguments, like the two methods below.
            return 750;
        }

        public static int FormulaConImpuestos(string strPaisOrigen_p, string strOPaisDestino_p)
        {
            return 900;
        }
        public static int ConceptoPeso(string strPaisOrigen_p, string strOPaisDestino_p)
        {
            return 0;
        }


    }
}
