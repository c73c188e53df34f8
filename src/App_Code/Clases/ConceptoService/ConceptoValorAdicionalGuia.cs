/*
 * Holds one additional charge of a shipping guide and inserts it with
 * ENV_INSERTARCONCEPTOVALORADICIONAL inside a transaction supplied by the caller. A static method
 * reads all additional charges of a guide, keyed by office and consecutive, into a DataSet. Every
 * value sent comes from properties set beforehand, because the only constructor leaves every field
 * at its default.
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

namespace BRIDEVEL.Clases.Envios
{
    /// <summary>
    /// Descripción breve de ConceptoValorAdicionalGuia
    /// </summary>
    public class ConceptoValorAdicionalGuia
    {
        private int intCodigoConcepto_l;
        private String strCodigoOficina_l;
        private String strConsecutivoGuia_l;
        /// <summary>
        /// Unit value and total are stored and sent exactly as set. Nothing here multiplies
        /// ValorUnitario by Cantidad, so the caller keeps the total consistent.
        /// </summary>
        private Double dblValorUnitario_l;
        private Double dblValorTotal_l;
        private int intCantidad_l;
        private String strNombreConcepto_l;
        private Boolean blnIndComision_l;


        #region  Propiedades

        public int Concepto
        {
            get { return intCodigoConcepto_l; }
            set { intCodigoConcepto_l = value; }
        }

        public String Oficina
        {
            get { return strCodigoOficina_l; }
            set { strCodigoOficina_l = value; }
        }

        public String ConsecutivoGuia
        {
            get { return strConsecutivoGuia_l; }
            set { strConsecutivoGuia_l = value; }
        }
        public Double ValorUnitario
        {
            get { return dblValorUnitario_l; }
            set { dblValorUnitario_l = value; }
        }
        public Double ValorTotal
        {
            get { return dblValorTotal_l; }
            set { dblValorTotal_l = value; }
        }
        public int Cantidad
        {
            get { return intCantidad_l; }
            set { intCantidad_l = value; }
        }

        public String NombreConcepto
        {
            get { return strNombreConcepto_l; }
            set { strNombreConcepto_l = value; }
        }
        public Boolean IndicadorComision
        {
            get { return blnIndComision_l; }
            set { blnIndComision_l = value; }
        }
        #endregion

        #region  Constructors
        public ConceptoValorAdicionalGuia()
        {
        }
        #endregion

        #region  Metodos Publicos
        /// <summary>
        /// Inserts the current fields in the caller's transaction, whose connection must already be
        /// open. Commit and rollback are left to the caller.
        /// </summary>
        public void AdicionarConceptoAdicional(SqlTransaction objTransaccion_p)
        {
            SqlCommand objComando = new SqlCommand("ENV_INSERTARCONCEPTOVALORADICIONAL", objTransaccion_p.Connection);
            objComando.Transaction = objTransaccion_p;
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter objParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametro.Value = strCodigoOficina_l;
            objComando.Parameters.Add(objParametro);
            SqlParameter objParametro1 = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objParametro1.Value = strConsecutivoGuia_l;
            objComando.Parameters.Add(objParametro1);
            SqlParameter objParametro2 = new SqlParameter("@CODCONCEPTO", SqlDbType.Int);
            objParametro2.Value = intCodigoConcepto_l;
            objComando.Parameters.Add(objParametro2);
            SqlParameter objParametro3 = new SqlParameter("@VALORUNITARIO", SqlDbType.Float);
            objParametro3.Value = dblValorUnitario_l;
            objComando.Parameters.Add(objParametro3);
            SqlParameter objParametro4 = new SqlParameter("@VALORTOTAL", SqlDbType.Float);
            objParametro4.Value = dblValorTotal_l;
            objComando.Parameters.Add(objParametro4);
            SqlParameter objParametro5 = new SqlParameter("@CANTIDAD", SqlDbType.Int);
            objParametro5.Value = intCantidad_l;
            objComando.Parameters.Add(objParametro5);
            SqlParameter objParametro6 = new SqlParameter("@DESCONCEPTO", SqlDbType.VarChar, 200);
            objParametro6.Value = strNombreConcepto_l;
            objComando.Parameters.Add(objParametro6);
            SqlParameter objParametro7 = new SqlParameter("@COMVAD", SqlDbType.Bit);
            objParametro7.Value = blnIndComision_l;
            objComando.Parameters.Add(objParametro7);
            // Database errors propagate, so the caller can roll back the shared transaction.
            objComando.ExecuteNonQuery();
        }

        /// <summary>
        /// Reads the additional concepts of a guide through ENV_GETCONCEPTOSADICIONALESGUIA. Fill
        /// opens and closes the connection itself.
        /// </summary>
        public static DataSet TraerConceptosAdicionales(String strOficina_p, String strConsecutivo_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETCONCEPTOSADICIONALESGUIA", objConexion);

            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter objParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametro.Value = strOficina_p;
            objComando.Parameters.Add(objParametro);
            SqlParameter objParametro1 = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objParametro1.Value = strConsecutivo_p;
            objComando.Parameters.Add(objParametro1);
            SqlDataAdapter dap = new SqlDataAdapter(objComando);
            DataSet dts = new DataSet();
            // The table is named ENV_GUIA, as in the liquidation query, so callers address it by
            // that name.
            dap.Fill(dts, "ENV_GUIA");
            return dts;
        }

        #endregion
    }
}
