/*
 * Holds one detail line of an additional concept and inserts it through ENV_INSERTARDPREALERTA
 * within the caller's transaction. The line is linked to its parent record through
 * ConsecutivoMaestro, and its unit value, quantity, total and description are taken from
 * properties set beforehand. The description starts as an empty string rather than null, so an
 * unset value is sent as empty text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Clases;
using BRIDEVEL.Clases.Contabilidad;
using BRIDEVEL.Clases.Administracion;

namespace BRIDEVEL.Clases.Envios
{
    /// <summary>
    /// Descripción breve de ConceptoAdicionalBox
    /// </summary>
    public class DConceptoAdicionalBox
    {   private String strConcepto = String.Empty;
        private  int intConsecutivo;
        private  int intConsecutivoMaestro;
         private double dblValorUnitario;
        private  int intCantidad;
        private  double dblPeso;
        private double dblValorTotal;
        
        public int Consecutivo
        {
            get
            {
                return intConsecutivo;
            }
            set
            {
                intConsecutivo = value;
            }
        }

        public int ConsecutivoMaestro
        {
            get
            {
                return intConsecutivoMaestro;
            }
            set
            {
                intConsecutivoMaestro = value;
            }
        }
        public double ValorUnitario
        {
            get
            {
                return dblValorUnitario;
            }
            set
            {
                dblValorUnitario = value;
            }
        }
        public int Cantidad
        {
            get
            {
                return intCantidad;
            }
            set
            {
                intCantidad = value;
            }
        }
       
        public double ValorTotal
        {
            get
            {
                return dblValorTotal;
            }
            set
            {
                dblValorTotal = value;
            }
        }

        public string Concepto
        {
            get
            {
                return strConcepto;
            }
            set
            {
                strConcepto = value;
            }
        }

        public double Peso
        {
            get
            {
                return dblPeso;
            }
            set
            {
                dblPeso = value;
            }
        }

        /// <summary>
        /// Inserts this line using the connection and transaction of the caller, which must be
        /// open. The total is sent as set and is not derived from unit value and quantity.
        /// </summary>
        public void AdicionarConceptoAdicional(SqlTransaction objTransaccion_p)
        {
            SqlCommand objComando = new SqlCommand("ENV_INSERTARDPREALERTA", objTransaccion_p.Connection);
            objComando.Transaction = objTransaccion_p;
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter objParametro = new SqlParameter("@CODCONADIBOX", SqlDbType.Int);
            objParametro.Value = ConsecutivoMaestro;
            objComando.Parameters.Add(objParametro);
            SqlParameter objParametro2 = new SqlParameter("@VALORUNITARIO", SqlDbType.Float);
            objParametro2.Value = dblValorUnitario;
            objComando.Parameters.Add(objParametro2);
            SqlParameter objParametro4 = new SqlParameter("@CANTIDAD", SqlDbType.Int);
            objParametro4.Value = intCantidad;
            objComando.Parameters.Add(objParametro4);
            SqlParameter objParametro5 = new SqlParameter("@VALORTOTAL", SqlDbType.Float);
            objParametro5.Value = dblValorTotal;
            objComando.Parameters.Add(objParametro5);
            SqlParameter objParametro6 = new SqlParameter("@DESCONCEPTO", SqlDbType.VarChar, 200);
            objParametro6.Value = strConcepto;
            // Executes after every parameter is added. Database errors reach the caller, which
            // decides whether to roll back.
            objComando.Parameters.Add(objParametro6);            objComando.ExecuteNonQuery();
        }
    }
}
