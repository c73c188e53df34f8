/*
 * Reads and stores the charge concepts that make up the settlement of a shipping guide, using SQL
 * Server stored procedures. Lookup constructors call ENV_GETCONCEPTOLIQUIDACIONGUIA or its
 * REAJUSTE variant with office, guide and concept code, and fill the name and value from output
 * parameters. Some of them also convert the value with TasasCambio for an origin country and date.
 * One constructor combines two such lookups into a difference. AdicionarConcepto and
 * AdicionarConceptoMostrar write an instance's fields inside a caller-supplied transaction, and
 * TraerValorConceptoLiquidacion returns the guide's whole settlement as a DataSet.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;
using BraneTro.Clases.Administracion;

namespace BraneTro.Clases.Envios
{
    /// <summary>
    /// Instances built by the lookup constructors carry office, guide, concept, name and value.
    /// Peso, ValorDeclarado and ValorAsegurado are never filled by any constructor and change only
    /// through their properties.
    /// </summary>
    public class ConceptoLiquidacionGuia
    {

        private string strCodigoOficina_l;
        private string strConsecutivoGuia_l;
        private int intCodigoConcepto_l;
        private double dblValor_l;
        private string strNombreConcepto_l;

        /// <summary>
        /// A weight above zero makes AdicionarConcepto switch to the REAJUSTE insert procedure and
        /// also send weight, declared value and insured value. At 0, the default, those three are
        /// not sent by that method.
        /// </summary>
        private double dblPeso_l;
        private double dblValorDeclarado_l;
        private double dblValorAsegurado_l;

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

        public double Valor
        {
            get
            {
                return dblValor_l;
            }
            set
            {
                dblValor_l = value;
            }
        }

        public double ValorDeclarado
        {
            get
            {
                return dblValorDeclarado_l;
            }
            set
            {
                dblValorDeclarado_l = value;
            }
        }

        public double ValorAsegurado
        {
            get
            {
                return dblValorAsegurado_l;
            }
            set
            {
                dblValorAsegurado_l = value;
            }
        }


        public double Peso
        {
            get
            {
                return dblPeso_l;
            }
            set
            {
                dblPeso_l = value;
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

        /// <summary>
        /// Leaves every field at its default, null strings and zero numbers, for callers that set
        /// the properties themselves before calling AdicionarConcepto or AdicionarConceptoMostrar.
        /// </summary>
        public ConceptoLiquidacionGuia()
        {
        }

        /// <summary>
        /// Trae un concepto de liquidacion de una guia de envio
        /// </summary>
        /// <param name="strOficina_p">Codigo de la Oficina</param>
        /// <param name="strGuia_p">Consecutivo de la Guia</param>
        /// <param name="intConcepto_P">Concepto de Liquidacion</param>
        public ConceptoLiquidacionGuia(string strOficina_p, string strGuia_p, int intConcepto_P)
        {
            // The connection is opened only around the single call and closed right after. Output
            // parameter values stay on the SqlParameter objects after Close, so reading them below
            // is valid.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("ENV_GETCONCEPTOLIQUIDACIONGUIA", objConnection);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter prmCodOfi = new SqlParameter("@CODOFI", System.Data.SqlDbType.VarChar, 6);
            prmCodOfi.Value = strOficina_p;
            objCommand.Parameters.Add(prmCodOfi);

            SqlParameter prmConsecutivo = new SqlParameter("@CONGUI", System.Data.SqlDbType.VarChar, 50);
            prmConsecutivo.Value = strGuia_p;
            objCommand.Parameters.Add(prmConsecutivo);

            SqlParameter prmCodigoConcepto = new SqlParameter("@CODVALFOR", System.Data.SqlDbType.Int);
            prmCodigoConcepto.Value = intConcepto_P;
            objCommand.Parameters.Add(prmCodigoConcepto);

            // @NOMVALFOR and @VALOR are outputs filled by the procedure. Only the first three
            // parameters identify the concept being looked up.
            SqlParameter prmNombreValFor = new SqlParameter("@NOMVALFOR", System.Data.SqlDbType.VarChar, 100);
            prmNombreValFor.Direction = System.Data.ParameterDirection.Output;
            objCommand.Parameters.Add(prmNombreValFor);


            SqlParameter prmValor = new SqlParameter("@VALOR", System.Data.SqlDbType.Float);
            prmValor.Direction = System.Data.ParameterDirection.Output;
            objCommand.Parameters.Add(prmValor);

            objConnection.Open();
            objCommand.ExecuteNonQuery();
            objConnection.Close();

            strCodigoOficina_l = strOficina_p;
            strConsecutivoGuia_l = strGuia_p;
            intCodigoConcepto_l = intConcepto_P;
            // If the procedure returns a null name, DBNull.ToString() yields an empty string, so
            // NombreConcepto ends up empty rather than null.
            strNombreConcepto_l = prmNombreValFor.Value.ToString();

            try
            {
                dblValor_l = Convert.ToDouble(prmValor.Value.ToString());
            }
            catch
            {
                dblValor_l = 0;   
            }
        
        }

        /// <summary>
        /// Trae un concepto de liquidacion de una guia de envio
        /// </summary>
        /// <param name="strOficina_p">Codigo de la Oficina</param>
        /// <param name="strGuia_p">Consecutivo de la Guia</param>
        /// <param name="intConcepto_P">Concepto de Liquidacion</param>
        public ConceptoLiquidacionGuia(string strOficina_p, string strGuia_p, int intConcepto_P, bool blnReajuste)
        {
            // Repeats the three-argument lookup step for step, but calls
            // ENV_GETCONCEPTOLIQUIDACIONGUIAREAJUSTE. The overload is chosen because the flag is
            // present, and the flag's value does not change what happens.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("ENV_GETCONCEPTOLIQUIDACIONGUIAREAJUSTE", objConnection);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter prmCodOfi = new SqlParameter("@CODOFI", System.Data.SqlDbType.VarChar, 6);
            prmCodOfi.Value = strOficina_p;
            objCommand.Parameters.Add(prmCodOfi);

            SqlParameter prmConsecutivo = new SqlParameter("@CONGUI", System.Data.SqlDbType.VarChar, 50);
            prmConsecutivo.Value = strGuia_p;
            objCommand.Parameters.Add(prmConsecutivo);

            SqlParameter prmCodigoConcepto = new SqlParameter("@CODVALFOR", System.Data.SqlDbType.Int);
            prmCodigoConcepto.Value = intConcepto_P;
            objCommand.Parameters.Add(prmCodigoConcepto);

            SqlParameter prmNombreValFor = new SqlParameter("@NOMVALFOR", System.Data.SqlDbType.VarChar, 100);
            prmNombreValFor.Direction = System.Data.ParameterDirection.Output;
            objCommand.Parameters.Add(prmNombreValFor);


            SqlParameter prmValor = new SqlParameter("@VALOR", System.Data.SqlDbType.Float);
            prmValor.Direction = System.Data.ParameterDirection.Output;
            objCommand.Parameters.Add(prmValor);

            objConnection.Open();
            objCommand.ExecuteNonQuery();
            objConnection.Close();

            strCodigoOficina_l = strOficina_p;
            strConsecutivoGuia_l = strGuia_p;
            intCodigoConcepto_l = intConcepto_P;
            strNombreConcepto_l = prmNombreValFor.Value.ToString();

            try
            {
                dblValor_l = Convert.ToDouble(prmValor.Value.ToString());
            }
            catch
            {
                dblValor_l = 0;
            }

        }

        /// <summary>
        /// Sets only Valor, from one or two converted lookups. Office, guide, concept and name stay
        /// null or 0 on this instance, so they must be set before it is written with
        /// AdicionarConcepto.
        /// </summary>
        public ConceptoLiquidacionGuia(string strOficina_p, string strGuia_p, int intConcepto_P, string strPaisOrigen_p, DateTime datFecha_p, bool blnINDACESEG_p, bool blnINDCOLLECT_p, bool blnException_p)
        {
            // This condition is true exactly when blnINDACESEG_p is false, whether or not the
            // collect flag is set. In that case Valor is the converted REAJUSTE amount.
            if ((blnINDACESEG_p || blnINDCOLLECT_p) == false || (blnINDACESEG_p == false && blnINDCOLLECT_p == true))
            {
                dblValor_l = new ConceptoLiquidacionGuia(strOficina_p, strGuia_p, intConcepto_P, strPaisOrigen_p, datFecha_p,true).Valor;
            }
            else
            {
                // With blnINDACESEG_p true, the exception flag keeps the full converted REAJUSTE
                // amount. Without it, Valor is REAJUSTE minus the plain lookup: for example, 150
                // and 100 give 50. Each nested object runs its own query and its own exchange-rate
                // lookup, so the subtraction costs two of each.
                if (blnException_p)
                    dblValor_l = new ConceptoLiquidacionGuia(strOficina_p, strGuia_p, intConcepto_P, strPaisOrigen_p, datFecha_p, true).Valor;
                else
                    dblValor_l = new ConceptoLiquidacionGuia(strOficina_p, strGuia_p, intConcepto_P, strPaisOrigen_p, datFecha_p, true).Valor - new ConceptoLiquidacionGuia(strOficina_p, strGuia_p, intConcepto_P, strPaisOrigen_p, datFecha_p).Valor;
            }
                
        }

        public ConceptoLiquidacionGuia(string strOficina_p, string strGuia_p, int intConcepto_P, string strPaisOrigen_p, DateTime datFecha_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("ENV_GETCONCEPTOLIQUIDACIONGUIA", objConnection);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter prmCodOfi = new SqlParameter("@CODOFI", System.Data.SqlDbType.VarChar, 6);
            prmCodOfi.Value = strOficina_p;
            objCommand.Parameters.Add(prmCodOfi);

            SqlParameter prmConsecutivo = new SqlParameter("@CONGUI", System.Data.SqlDbType.VarChar, 50);
            prmConsecutivo.Value = strGuia_p;
            objCommand.Parameters.Add(prmConsecutivo);

            SqlParameter prmCodigoConcepto = new SqlParameter("@CODVALFOR", System.Data.SqlDbType.Int);
            prmCodigoConcepto.Value = intConcepto_P;
            objCommand.Parameters.Add(prmCodigoConcepto);

            SqlParameter prmNombreValFor = new SqlParameter("@NOMVALFOR", System.Data.SqlDbType.VarChar, 100);
            prmNombreValFor.Direction = System.Data.ParameterDirection.Output;
            objCommand.Parameters.Add(prmNombreValFor);

            SqlParameter prmValor = new SqlParameter("@VALOR", System.Data.SqlDbType.Float);
            prmValor.Direction = System.Data.ParameterDirection.Output;
            objCommand.Parameters.Add(prmValor);

            objConnection.Open();
            objCommand.ExecuteNonQuery();
            objConnection.Close();

            strCodigoOficina_l = strOficina_p;
            strConsecutivoGuia_l = strGuia_p;
            intCodigoConcepto_l = intConcepto_P;
            strNombreConcepto_l = prmNombreValFor.Value.ToString();

            try
            {
                // Here a null @VALOR makes the parse throw, and the exception reaches the caller
                // rather than yielding 0.
                dblValor_l = Convert.ToDouble(prmValor.Value.ToString());
                
                //Hace la conversion del valor
                TasasCambio objTasasCambio = new TasasCambio(strPaisOrigen_p, datFecha_p);
                // Overwrites the raw amount with the converted one. The unconverted figure is not
                // kept anywhere on the instance.
                dblValor_l = objTasasCambio.ConvertirValor(dblValor_l);
            }
            catch (Exception err)
            {
                // Rethrows any parse or conversion error. Because a constructor is failing, no
                // instance is handed back to the caller.
                throw err;
            }

        }

       
        /// <summary>
        /// Combines the REAJUSTE procedure with the currency conversion. The combining constructor
        /// calls this overload by passing true as its sixth argument.
        /// </summary>
        public ConceptoLiquidacionGuia(string strOficina_p, string strGuia_p, int intConcepto_P, string strPaisOrigen_p, DateTime datFecha_p, bool blnReajuste)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("ENV_GETCONCEPTOLIQUIDACIONGUIAREAJUSTE", objConnection);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter prmCodOfi = new SqlParameter("@CODOFI", System.Data.SqlDbType.VarChar, 6);
            prmCodOfi.Value = strOficina_p;
            objCommand.Parameters.Add(prmCodOfi);

            SqlParameter prmConsecutivo = new SqlParameter("@CONGUI", System.Data.SqlDbType.VarChar, 50);
            prmConsecutivo.Value = strGuia_p;
            objCommand.Parameters.Add(prmConsecutivo);

            SqlParameter prmCodigoConcepto = new SqlParameter("@CODVALFOR", System.Data.SqlDbType.Int);
            prmCodigoConcepto.Value = intConcepto_P;
            objCommand.Parameters.Add(prmCodigoConcepto);

            SqlParameter prmNombreValFor = new SqlParameter("@NOMVALFOR", System.Data.SqlDbType.VarChar, 100);
            prmNombreValFor.Direction = System.Data.ParameterDirection.Output;
            objCommand.Parameters.Add(prmNombreValFor);

            SqlParameter prmValor = new SqlParameter("@VALOR", System.Data.SqlDbType.Float);
            prmValor.Direction = System.Data.ParameterDirection.Output;
            objCommand.Parameters.Add(prmValor);

            objConnection.Open();
            objCommand.ExecuteNonQuery();
            objConnection.Close();

            strCodigoOficina_l = strOficina_p;
            strConsecutivoGuia_l = strGuia_p;
            intCodigoConcepto_l = intConcepto_P;
            strNombreConcepto_l = prmNombreValFor.Value.ToString();

            try
            {
                dblValor_l = Convert.ToDouble(prmValor.Value.ToString());

                //Hace la conversion del valor
                TasasCambio objTasasCambio = new TasasCambio(strPaisOrigen_p, datFecha_p);
                dblValor_l = objTasasCambio.ConvertirValor(dblValor_l);
            }
            catch (Exception err)
            {
                throw err;
            }

        }



        /// <summary>
        /// Guarda el concepto de liquidacion de la guia
        /// </summary>
        /// <param name="objTransaccion_p">Conexion a la base de datos con su transaccion</param>
        public void AdicionarConcepto(SqlTransaction objTransaccion_p)
        {
            // The command runs on the transaction's connection and is enlisted in that
            // transaction. The connection must already be open, and commit or rollback stays with
            // the caller.
            SqlCommand objComando = new SqlCommand("ENV_INSERTARCONCEPTOLIQUIDACION", objTransaccion_p.Connection);

            objComando.Transaction = objTransaccion_p;
            objComando.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter prmCodOfi = new SqlParameter("@CODOFI", System.Data.SqlDbType.VarChar, 6);
            // The row is keyed by the instance's own office, guide and concept code. An instance
            // from the combining constructor still has null and 0 here unless the properties were
            // set.
            prmCodOfi.Value = strCodigoOficina_l;
            objComando.Parameters.Add(prmCodOfi);

            SqlParameter prmConsecutivo = new SqlParameter("@CONGUI", System.Data.SqlDbType.VarChar, 10);
            prmConsecutivo.Value = strConsecutivoGuia_l;
            objComando.Parameters.Add(prmConsecutivo);

            SqlParameter prmCodigoConcepto = new SqlParameter("@CODVALFOR", System.Data.SqlDbType.Int);
            prmCodigoConcepto.Value = intCodigoConcepto_l;
            objComando.Parameters.Add(prmCodigoConcepto);

            SqlParameter prmNombreValFor = new SqlParameter("@NOMVALFOR", System.Data.SqlDbType.VarChar, 100);
            prmNombreValFor.Value = strNombreConcepto_l;
            objComando.Parameters.Add(prmNombreValFor);

            SqlParameter prmValor = new SqlParameter("@VALOR", System.Data.SqlDbType.Float);
            prmValor.Value = dblValor_l;
            objComando.Parameters.Add(prmValor);

            // Only a positive weight selects the REAJUSTE insert and its three extra parameters.
            // For example, Peso 2.5 sends eight values, while Peso 0 sends the first five to
            // ENV_INSERTARCONCEPTOLIQUIDACION.
            if (dblPeso_l > 0)
            {
                // Changing CommandText keeps the parameters already added, so the REAJUSTE
                // procedure receives the same five plus the three added below.
                objComando.CommandText = "ENV_INSERTARCONCEPTOLIQUIDACIONREAJUSTE";

                SqlParameter prmPeso = new SqlParameter("@PESO", System.Data.SqlDbType.Float);
                prmPeso.Value = dblPeso_l;
                objComando.Parameters.Add(prmPeso);

                SqlParameter prmValorDeclarado = new SqlParameter("@VALORDECLARADO", System.Data.SqlDbType.Float);
                prmValorDeclarado.Value = dblValorDeclarado_l;
                objComando.Parameters.Add(prmValorDeclarado);
                

                SqlParameter prmValorAsegurado = new SqlParameter("@VALORASEGURADO", System.Data.SqlDbType.Float);
                prmValorAsegurado.Value = dblValorAsegurado_l;
                objComando.Parameters.Add(prmValorAsegurado);
            }

            //Ejecuta el comando
            objComando.ExecuteNonQuery();
        }

        /// <summary>
        /// Writes to ENV_INSERTARCONCEPTOLIQUIDACION_TARIFAFIJA with all eight values on every
        /// call. Unset weight, declared value and insured value therefore go as 0, unlike
        /// AdicionarConcepto, which adds them only for a positive weight.
        /// </summary>
        public void AdicionarConceptoMostrar(SqlTransaction objTransaccion_p)
        {
            SqlCommand objComando = new SqlCommand("ENV_INSERTARCONCEPTOLIQUIDACION_TARIFAFIJA", objTransaccion_p.Connection);

            // As in AdicionarConcepto, this needs an open connection from the caller's transaction
            // and does not commit.
            objComando.Transaction = objTransaccion_p;
            objComando.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter prmCodOfi = new SqlParameter("@CODOFI", System.Data.SqlDbType.VarChar, 6);
            prmCodOfi.Value = strCodigoOficina_l;
            objComando.Parameters.Add(prmCodOfi);

            SqlParameter prmConsecutivo = new SqlParameter("@CONGUI", System.Data.SqlDbType.VarChar, 10);
            prmConsecutivo.Value = strConsecutivoGuia_l;
            objComando.Parameters.Add(prmConsecutivo);

            SqlParameter prmCodigoConcepto = new SqlParameter("@CODVALFOR", System.Data.SqlDbType.Int);
            prmCodigoConcepto.Value = intCodigoConcepto_l;
            objComando.Parameters.Add(prmCodigoConcepto);

            SqlParameter prmNombreValFor = new SqlParameter("@NOMVALFOR", System.Data.SqlDbType.VarChar, 100);
            prmNombreValFor.Value = strNombreConcepto_l;
            objComando.Parameters.Add(prmNombreValFor);

            SqlParameter prmValor = new SqlParameter("@VALOR", System.Data.SqlDbType.Float);
            prmValor.Value = dblValor_l;
            objComando.Parameters.Add(prmValor);

            SqlParameter prmPeso = new SqlParameter("@PESO", System.Data.SqlDbType.Float);
            prmPeso.Value = dblPeso_l;
            objComando.Parameters.Add(prmPeso);
            
            SqlParameter prmValorDeclarado = new SqlParameter("@VALORDECLARADO", System.Data.SqlDbType.Float);
            prmValorDeclarado.Value = dblValorDeclarado_l;
            objComando.Parameters.Add(prmValorDeclarado);

            SqlParameter prmValorAsegurado = new SqlParameter("@VALORASEGURADO", System.Data.SqlDbType.Float);
            prmValorAsegurado.Value = dblValorAsegurado_l;
            objComando.Parameters.Add(prmValorAsegurado);

            //Ejecuta el comando
            objComando.ExecuteNonQuery();
        }

        /// <summary>
        /// Traer el valor unitario y total de un concepto de liquidacion de una guia de envio
        /// </summary>
        /// <param name="strOficina_p">Oficina</param>
        /// <param name="strConsecutivo_p">Guia</param>
        /// <returns>Retorna el valor unitario y total</returns>
        public static DataSet TraerValorConceptoLiquidacion(string strOficina_p, string strConsecutivo_p)
        {
            // No explicit Open is done. SqlDataAdapter.Fill opens the closed connection itself and
            // closes it again afterwards.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConnection = objBDAcceso.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("ENV_GETLIQUIDACIONGUIA", objConnection);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter prmCodOfi = new SqlParameter("@CODOFI", System.Data.SqlDbType.VarChar, 6);
            prmCodOfi.Value = strOficina_p;
            objCommand.Parameters.Add(prmCodOfi);

            SqlParameter prmConsecutivo = new SqlParameter("@CONGUI", System.Data.SqlDbType.VarChar, 50);
            prmConsecutivo.Value = strConsecutivo_p;
            objCommand.Parameters.Add(prmConsecutivo);

            SqlDataAdapter objDA = new SqlDataAdapter(objCommand);
            DataSet objDS = new DataSet();

            // The first result set is loaded as table ENV_GUIA. Any further result sets from the
            // procedure would be named ENV_GUIA1, ENV_GUIA2 and so on.
            objDA.Fill(objDS, "ENV_GUIA");

            return objDS;

        }
    }
}
