/*
 * Represents an additional-value concept charged on a shipping guide. AdicionarConceptoAdicional
 * inserts the instance's fields through ENV_INSERTARCONCEPTOVALORADICIONAL within a caller's
 * transaction. The static TraerConceptosAdicionales reads back every additional concept of a guide
 * into a DataSet. Instances are filled only through properties, since the class has just a
 * parameterless constructor.
 */
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;
using BraneTro.Clases.Administracion;


namespace BraneTro.Clases.Envios
{
    /// <summary>
    /// Unlike the settlement concept, this class keeps a unit value, a quantity and a total
    /// separately. All three are written as given, with no arithmetic linking them.
    /// </summary>
    public class ConceptoValorAdicionalGuia
    {   
        private int intCodigoConcepto_l;
        private string strCodigoOficina_l;
        private string strConsecutivoGuia_l;
        private double dblValorUnitario_l;
        private double dblValorTotal_l;
        private int intCantidad_l;
        private string strNombreConcepto_l;
        private bool blnIndComision_l = false;


        public int Concepto
        {
            get
            {
                return intCodigoConcepto_l;
            }
            set
            {
                intCodigoConcepto_l = value;
            }
        }
        public string Oficina
        {
            get
            {
                return strCodigoOficina_l;
            }
            set
            {
                strCodigoOficina_l = value;
            }
        }
        public string ConsecutivoGuia
        {
            get
            {
                return strConsecutivoGuia_l;
            }
            set
            {
                strConsecutivoGuia_l = value;
            }
        }
        public double ValorUnitario
        {
            get
            {
                return dblValorUnitario_l;
            }
            set
            {
                dblValorUnitario_l = value;
            }
        }
        public double ValorTotal
        {
            get
            {
                return dblValorTotal_l;
            }
            set
            {
                dblValorTotal_l = value;
            }
        }
        public int Cantidad
        {
            get
            {
                return intCantidad_l;
            }
            set
            {
                intCantidad_l = value;
            }
        }
        
        public string NombreConcepto
        {
            get
            {
                return strNombreConcepto_l;
            }
            set
            {
                strNombreConcepto_l = value;
            }
        }

        public bool IndicadorComision
        {
            get
            {
                return blnIndComision_l;
            }
            set
            {
                blnIndComision_l = value;
            }
        }        

        /// <summary>
        /// Leaves strings null and numbers 0. Callers set the properties before inserting, and null
        /// strings are what get sent for anything left unset.
        /// </summary>
        public ConceptoValorAdicionalGuia()
        {
        }

        /// <summary>
        /// Guarda el concepto de valor adicional de la guia
        /// </summary>
        /// <param name="objTransaccion_p">Conexion a la base de datos con su transaccion</param>
        public void AdicionarConceptoAdicional(SqlTransaction objTransaccion_p)
        {
            // The command runs on the transaction's connection and is enlisted in it. The
            // connection must be open, and the transaction is neither committed nor rolled back
            // here.
            SqlCommand objComando = new SqlCommand("ENV_INSERTARCONCEPTOVALORADICIONAL", objTransaccion_p.Connection);

            objComando.Transaction = objTransaccion_p;
            objComando.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter prmCodOfi = new SqlParameter("@CODOFI", System.Data.SqlDbType.VarChar, 6);
            prmCodOfi.Value = strCodigoOficina_l;
            objComando.Parameters.Add(prmCodOfi);

            SqlParameter prmConsecutivo = new SqlParameter("@CONGUI", System.Data.SqlDbType.VarChar,50);
            prmConsecutivo.Value = strConsecutivoGuia_l;
            objComando.Parameters.Add(prmConsecutivo);

            // The concept code goes as @CODCONCEPTO here, whereas the settlement concept class
            // sends its code as @CODVALFOR.
            SqlParameter prmCodigoConcepto = new SqlParameter("@CODCONCEPTO", System.Data.SqlDbType.Int);
            prmCodigoConcepto.Value = intCodigoConcepto_l;
            objComando.Parameters.Add(prmCodigoConcepto);

            SqlParameter prmValorUnitario = new SqlParameter("@VALORUNITARIO", System.Data.SqlDbType.Float);
            prmValorUnitario.Value =dblValorUnitario_l ;
            objComando.Parameters.Add(prmValorUnitario);

            // As with the box line, the total is written as stored, not computed from unit value
            // times quantity.
            SqlParameter prmValorTotal = new SqlParameter("@VALORTOTAL", System.Data.SqlDbType.Float);
            prmValorTotal.Value = dblValorTotal_l;
            objComando.Parameters.Add(prmValorTotal);        

            SqlParameter prmCantidad = new SqlParameter("@CANTIDAD", System.Data.SqlDbType.Int);
            prmCantidad.Value = intCantidad_l;
            objComando.Parameters.Add(prmCantidad);

            SqlParameter prmConcepto = new SqlParameter("@DESCONCEPTO", System.Data.SqlDbType.VarChar, 200);
            prmConcepto.Value = strNombreConcepto_l;
            objComando.Parameters.Add(prmConcepto);

            // The bool maps to a SQL bit, so true is stored as 1 and false as 0.
            SqlParameter prmConComisionValorAdicional = new SqlParameter("@COMVAD", System.Data.SqlDbType.Bit);
            prmConComisionValorAdicional.Value = blnIndComision_l;
            objComando.Parameters.Add(prmConComisionValorAdicional);


            //Ejecuta el comando
            objComando.ExecuteNonQuery();
        }

        /// <summary>
        /// Trae los conceptos adicionales usados en una guia
        /// </summary>
        /// <param name="strOficina_p">Oficina</param>
        /// <param name="strConsecutivo_p">Guia</param>
        /// <returns>Retorna los conceptos adicionales de la guia</returns>
        public static DataSet TraerConceptosAdicionales(string strOficina_p, string strConsecutivo_p)
        {
            // Builds the read command on a new connection from BDAcceso's PVentas source, keyed by
            // office and guide only. Every additional concept of that guide is returned.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("ENV_GETCONCEPTOSADICIONALESGUIA", objConnection);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter prmCodOfi = new SqlParameter("@CODOFI", System.Data.SqlDbType.VarChar, 6);
            prmCodOfi.Value = strOficina_p;
            objCommand.Parameters.Add(prmCodOfi);

            SqlParameter prmConsecutivo = new SqlParameter("@CONGUI", System.Data.SqlDbType.VarChar, 50);
            prmConsecutivo.Value = strConsecutivo_p;
            objCommand.Parameters.Add(prmConsecutivo);

            // Fill opens and closes the connection itself, so the command needs no explicit Open.
            SqlDataAdapter objDA = new SqlDataAdapter(objCommand);
            DataSet objDS = new DataSet();

            // The first result set becomes table ENV_GUIA, the same table name used by the
            // settlement read, so a caller merging the two sets must tell them apart.
            objDA.Fill(objDS, "ENV_GUIA");

            return objDS;

        }
    }
}
