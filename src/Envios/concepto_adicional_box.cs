/*
 * Holds one line of an additional concept linked to a master record by ConsecutivoMaestro, and
 * inserts it through ENV_INSERTARDPREALERTA inside a transaction supplied by the caller.
 */
using System.Data.SqlClient;


namespace BraneTro.Clases.Envios
{
    /// <summary>
    /// Consecutivo and Peso are kept on the object, but AdicionarConceptoAdicional does not send
    /// either of them.
    /// </summary>
    public class DConceptoAdicionalBox
    {
        private int intConsecutivo;
        private int intConsecutivoMaestro;
        private string strConcepto = string.Empty;
        private double dblValorUnitario;
        private int intCantidad;
        private double dblValorTotal;
        /// <summary>
        /// Defaults to 0 and is read by no method shown here.
        /// </summary>
        private double dblPeso = 0;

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
        /// Inserts this line using the caller's transaction. That transaction's connection must be
        /// open, and committing stays with the caller.
        /// </summary>
        public void AdicionarConceptoAdicional(SqlTransaction objTransaccion_p)
        {
            SqlCommand cmdComando = new SqlCommand("ENV_INSERTARDPREALERTA", objTransaccion_p.Connection);

            cmdComando.Transaction = objTransaccion_p;
            cmdComando.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter prmConsecutivoBox = new SqlParameter("@CODCONADIBOX", System.Data.SqlDbType.Int);
            // The master consecutive, not Consecutivo, is what links the inserted row, through
            // @CODCONADIBOX.
            prmConsecutivoBox.Value = ConsecutivoMaestro;
            cmdComando.Parameters.Add(prmConsecutivoBox);

            SqlParameter prmValorUnitario = new SqlParameter("@VALORUNITARIO", System.Data.SqlDbType.Float);
            prmValorUnitario.Value = dblValorUnitario;
            cmdComando.Parameters.Add(prmValorUnitario);

            SqlParameter prmCantidad = new SqlParameter("@CANTIDAD", System.Data.SqlDbType.Int);
            prmCantidad.Value = intCantidad;
            cmdComando.Parameters.Add(prmCantidad);

            SqlParameter prmValorTotal = new SqlParameter("@VALORTOTAL", System.Data.SqlDbType.Float);
            // ValorTotal is sent exactly as stored and is not derived here from ValorUnitario and
            // Cantidad. For example, quantity 3 at 10.5 sends whatever total was set, not 31.5
            // unless the caller set it.
            prmValorTotal.Value = dblValorTotal;
            cmdComando.Parameters.Add(prmValorTotal);

            // Concept text goes as VarChar 200. The field starts as an empty string, so an unset
            // concept is sent as empty rather than null.
            SqlParameter prmConcepto = new SqlParameter("@DESCONCEPTO", System.Data.SqlDbType.VarChar, 200);
            prmConcepto.Value = strConcepto;
            cmdComando.Parameters.Add(prmConcepto);

            
            cmdComando.ExecuteNonQuery();
        }
    }
}
