/*
 * Loads, converts and stores the charge concepts of a shipping guide, identified by office code,
 * guide consecutive and concept code. The loading constructors call a stored procedure with those
 * three keys and read the concept name and amount from its output parameters. Some overloads also
 * pass the amount through TasasCambio for an origin country and date. One overload combines two
 * such loads into a single amount. The insert methods write the current field values through a
 * caller-supplied SqlTransaction, and a static method returns every liquidation row of a guide as
 * a DataSet.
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
using BRIDEVEL.Clases.Administracion;

namespace BRIDEVEL.Clases.Envios
{
    /// <summary>
    /// Descripción breve de ConceptoLiquidacionGuia
    /// </summary>
    public class ConceptoLiquidacionGuia
    {
        private String strCodigoOficina_l;
        private String strConsecutivoGuia_l;
        private Int32 intCodigoConcepto_l;
        private Double dblValor_l;
        private String strNombreConcepto_l;
        /// <summary>
        /// Weight. A value above zero makes AdicionarConcepto switch to the adjustment procedure
        /// and also send weight, declared value and insured value.
        /// </summary>
        private Double dblPeso_l;
        /// <summary>
        /// Declared and insured values are only sent to the database; no code in the class fills
        /// them, so they must be set through their properties before an insert.
        /// </summary>
        private Double dblValorDeclarado_l;
        private Double dblValorAsegurado_l;

        #region  Propiedades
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

        public Int32 Concepto
        {
            get { return intCodigoConcepto_l; }
            set { intCodigoConcepto_l = value; }
        }

        public Double Valor
        {
            get { return dblValor_l; }
            set { dblValor_l = value; }
        }
        public Double ValorDeclarado
        {
            get { return dblValorDeclarado_l; }
            set { dblValorDeclarado_l = value; }
        }
        public Double ValorAsegurado
        {
            get { return dblValorAsegurado_l; }
            set { dblValorAsegurado_l = value; }
        }
        public Double Peso
        {
            get { return dblPeso_l; }
            set { dblPeso_l = value; }
        }
        public String NombreConcepto
        {
            get { return strNombreConcepto_l; }
            set { strNombreConcepto_l = value; }
        }
        #endregion

        #region Constructores
        /// <summary>
        /// Leaves every field at its default (null strings, zero numbers). Callers set the
        /// properties before calling AdicionarConcepto or AdicionarConceptoMostrar.
        /// </summary>
        public ConceptoLiquidacionGuia()
        {
        }

        /// <summary>
        /// Loads a concept from ENV_GETCONCEPTOLIQUIDACIONGUIA on its own connection. The three
        /// keys are inputs, and name and amount come back as output parameters. The amount is left
        /// unconverted.
        /// </summary>
        public ConceptoLiquidacionGuia(String strOficina_p, String strGuia_p, Int32 intConcepto_P)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETCONCEPTOLIQUIDACIONGUIA", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter objParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametro.Value = strOficina_p;
            objComando.Parameters.Add(objParametro);
            SqlParameter objParametro1 = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objParametro1.Value = strGuia_p;
            objComando.Parameters.Add(objParametro1);
            SqlParameter objParametro2 = new SqlParameter("@CODVALFOR", SqlDbType.Int);
            objParametro2.Value = intConcepto_P;
            objComando.Parameters.Add(objParametro2);
            SqlParameter objParametro3 = new SqlParameter("@NOMVALFOR", SqlDbType.VarChar, 100);
            objParametro3.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametro3);
            SqlParameter objParametro4 = new SqlParameter("@VALOR", SqlDbType.Float);
            objParametro4.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametro4);
            // Output parameter values can be read only after ExecuteNonQuery has run, so every
            // field assignment comes after the close.
            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();
            strCodigoOficina_l = strOficina_p;
            strConsecutivoGuia_l = strGuia_p;
            intCodigoConcepto_l = intConcepto_P;
            // A NULL name output arrives as DBNull, and ToString turns it into empty text rather
            // than null.
            strNombreConcepto_l = objParametro3.Value.ToString();
            try
            {
                dblValor_l = Convert.ToDouble(objParametro4.Value.ToString());
            }
            catch
            {
                dblValor_l = 0;
            }
        }

        /// <summary>
        /// Same as the three-key constructor but calls ENV_GETCONCEPTOLIQUIDACIONGUIAREAJUSTE. The
        /// value of blnReajuste is never read; passing true or false only selects this overload.
        /// </summary>
        public ConceptoLiquidacionGuia(String strOficina_p, String strGuia_p, Int32 intConcepto_P, bool blnReajuste)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETCONCEPTOLIQUIDACIONGUIAREAJUSTE", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter objParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametro.Value = strOficina_p;
            objComando.Parameters.Add(objParametro);
            SqlParameter objParametro1 = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objParametro1.Value = strGuia_p;
            objComando.Parameters.Add(objParametro1);
            SqlParameter objParametro2 = new SqlParameter("@CODVALFOR", SqlDbType.Int);
            objParametro2.Value = intConcepto_P;
            objComando.Parameters.Add(objParametro2);
            SqlParameter objParametro3 = new SqlParameter("@NOMVALFOR", SqlDbType.VarChar, 100);
            objParametro3.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametro3);
            SqlParameter objParametro4 = new SqlParameter("@VALOR", SqlDbType.Float);
            objParametro4.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametro4);
            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();
            strCodigoOficina_l = strOficina_p;
            strConsecutivoGuia_l = strGuia_p;
            intCodigoConcepto_l = intConcepto_P;
            strNombreConcepto_l = objParametro3.Value.ToString();
            try
            {
                dblValor_l = Convert.ToDouble(objParametro4.Value.ToString());
            }
            catch
            {
                dblValor_l = 0;
            }
        }

        /// <summary>
        /// Builds only an amount, from the converted loads of the overloads below. Office, guide,
        /// concept code and name stay at their defaults on the resulting object. Each inner load
        /// opens its own connection, so up to two round trips happen here.
        /// </summary>
        public ConceptoLiquidacionGuia(String strOficina_p, String strGuia_p, Int32 intConcepto_P, String strPaisOrigen_p, DateTime datFecha_p, Boolean blnINDACESEG_p, bool blnINDCOLLECT_p, bool blnException_p)
        {
            // The test holds whenever blnINDACESEG_p is false, whatever blnINDCOLLECT_p is. In
            // that case the amount is the converted adjustment value alone.
            if ((!blnINDACESEG_p && !blnINDCOLLECT_p) || (!blnINDACESEG_p && blnINDCOLLECT_p))
            {
                ConceptoLiquidacionGuia objConceptoAcuerdos = new ConceptoLiquidacionGuia(strOficina_p, strGuia_p, intConcepto_P, strPaisOrigen_p, datFecha_p, true);
                this.dblValor_l = objConceptoAcuerdos.Valor;
            }
            else
            {
                // With blnINDACESEG_p true, blnException_p decides between the plain adjustment
                // value and the difference computed below.
                if (blnException_p)
                {
                    ConceptoLiquidacionGuia objConceptoAcuerdos = new ConceptoLiquidacionGuia(strOficina_p, strGuia_p, intConcepto_P, strPaisOrigen_p, datFecha_p, true);
                    this.dblValor_l = objConceptoAcuerdos.Valor;
                }
                else
                {

                    // Loads both the adjustment value and the base value, each converted with the
                    // same country and date. Example: adjustment 120 and base 100 give an amount
                    // of 20. If the base is larger, the result is negative.
                    ConceptoLiquidacionGuia objConceptoAcuerdos = new ConceptoLiquidacionGuia(strOficina_p, strGuia_p, intConcepto_P, strPaisOrigen_p, datFecha_p, true);
                    ConceptoLiquidacionGuia objAdicionar = new ConceptoLiquidacionGuia(strOficina_p, strGuia_p, intConcepto_P, strPaisOrigen_p, datFecha_p);
                    this.dblValor_l = objConceptoAcuerdos.Valor - objAdicionar.Valor;
                }//if(blnException_p)
            }//if((!blnINDACESEG_p && !blnINDCOLLECT_p) || (!blnINDACESEG_p && blnINDCOLLECT_p))
        }

        /// <summary>
        /// Loads from ENV_GETCONCEPTOLIQUIDACIONGUIA like the three-key constructor, then passes
        /// the amount through TasasCambio built from the origin country and date.
        /// </summary>
        public ConceptoLiquidacionGuia(String strOficina_p, String strGuia_p, Int32 intConcepto_P, String strPaisOrigen_p, DateTime datFecha_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETCONCEPTOLIQUIDACIONGUIA", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter objParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametro.Value = strOficina_p;
            objComando.Parameters.Add(objParametro);
            SqlParameter objParametro1 = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objParametro1.Value = strGuia_p;
            objComando.Parameters.Add(objParametro1);
            SqlParameter objParametro2 = new SqlParameter("@CODVALFOR", SqlDbType.Int);
            objParametro2.Value = intConcepto_P;
            objComando.Parameters.Add(objParametro2);
            SqlParameter objParametro3 = new SqlParameter("@NOMVALFOR", SqlDbType.VarChar, 100);
            objParametro3.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametro3);
            SqlParameter objParametro4 = new SqlParameter("@VALOR", SqlDbType.Float);
            objParametro4.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametro4);
            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();
            strCodigoOficina_l = strOficina_p;
            strConsecutivoGuia_l = strGuia_p;
            intCodigoConcepto_l = intConcepto_P;
            strNombreConcepto_l = objParametro3.Value.ToString();
            try
            {
                dblValor_l = Convert.ToDouble(objParametro4.Value.ToString());
                // The exchange object is built only after the raw amount has been parsed, so a
                // failed parse never reaches it.
                TasasCambio objTasa = new TasasCambio(strPaisOrigen_p, datFecha_p);
                dblValor_l = objTasa.ConvertirValor(dblValor_l);
            }
            catch (Exception objException)
            {
                // Unlike the unconverted overloads, there is no zero fallback here. A NULL amount
                // or a failure inside TasasCambio reaches the caller, and the object is not
                // created.
                throw objException;
            }
        }

        /// <summary>
        /// Converted variant of the adjustment load. It calls
        /// ENV_GETCONCEPTOLIQUIDACIONGUIAREAJUSTE, then TasasCambio. As in the four-argument
        /// overload, blnReajuste only selects the overload.
        /// </summary>
        public ConceptoLiquidacionGuia(String strOficina_p, String strGuia_p, Int32 intConcepto_P, String strPaisOrigen_p, DateTime datFecha_p, Boolean blnReajuste)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETCONCEPTOLIQUIDACIONGUIAREAJUSTE", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter objParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametro.Value = strOficina_p;
            objComando.Parameters.Add(objParametro);
            SqlParameter objParametro1 = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objParametro1.Value = strGuia_p;
            objComando.Parameters.Add(objParametro1);
            SqlParameter objParametro2 = new SqlParameter("@CODVALFOR", SqlDbType.Int);
            objParametro2.Value = intConcepto_P;
            objComando.Parameters.Add(objParametro2);
            SqlParameter objParametro3 = new SqlParameter("@NOMVALFOR", SqlDbType.VarChar, 100);
            objParametro3.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametro3);
            SqlParameter objParametro4 = new SqlParameter("@VALOR", SqlDbType.Float);
            objParametro4.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametro4);
            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();
            strCodigoOficina_l = strOficina_p;
            strConsecutivoGuia_l = strGuia_p;
            intCodigoConcepto_l = intConcepto_P;
            strNombreConcepto_l = objParametro3.Value.ToString();
            try
            {
                dblValor_l = Convert.ToDouble(objParametro4.Value.ToString());
                TasasCambio objTasa = new TasasCambio(strPaisOrigen_p, datFecha_p);
                dblValor_l = objTasa.ConvertirValor(dblValor_l);
            }
            catch (Exception objException)
            {
                throw objException;
            }
        }
        #endregion

        #region  Metodos Publicos

        /// <summary>
        /// Inserts the current fields as one liquidation concept inside the caller's transaction.
        /// Commit or rollback and the connection's lifetime belong to the caller, which must pass a
        /// transaction whose connection is open.
        /// </summary>
        public void AdicionarConcepto(SqlTransaction objTransaccion_p)
        {
            // The command reuses the transaction's connection. SqlClient requires the Transaction
            // property to be set as well, which is done on the next line.
            SqlCommand objComando = new SqlCommand("ENV_INSERTARCONCEPTOLIQUIDACION", objTransaccion_p.Connection);
            objComando.Transaction = objTransaccion_p;
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter objParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametro.Value = strCodigoOficina_l;
            objComando.Parameters.Add(objParametro);
            SqlParameter objParametro1 = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
            objParametro1.Value = strConsecutivoGuia_l;
            objComando.Parameters.Add(objParametro1);
            SqlParameter objParametro2 = new SqlParameter("@CODVALFOR", SqlDbType.Int);
            objParametro2.Value = intCodigoConcepto_l;
            objComando.Parameters.Add(objParametro2);
            SqlParameter objParametro3 = new SqlParameter("@NOMVALFOR", SqlDbType.VarChar, 100);
            objParametro3.Value = strNombreConcepto_l;
            objComando.Parameters.Add(objParametro3);
            SqlParameter objParametro4 = new SqlParameter("@VALOR", SqlDbType.Float);
            objParametro4.Value = dblValor_l;
            objComando.Parameters.Add(objParametro4);
            // The procedure and the parameter set are chosen by weight. For example, Peso 2.5
            // calls ENV_INSERTARCONCEPTOLIQUIDACIONREAJUSTE with eight parameters, while Peso 0 or
            // below calls the base procedure with the first five only.
            if (dblPeso_l > 0)
            {
                // Only CommandText changes. The five parameters already added stay in place and
                // the three extra ones are appended.
                objComando.CommandText = "ENV_INSERTARCONCEPTOLIQUIDACIONREAJUSTE";
                SqlParameter objParametro5 = new SqlParameter("@PESO", SqlDbType.Float);
                objParametro5.Value = dblPeso_l;
                objComando.Parameters.Add(objParametro5);
                SqlParameter objParametro6 = new SqlParameter("@VALORDECLARADO", SqlDbType.Float);
                objParametro6.Value = dblValorDeclarado_l;
                objComando.Parameters.Add(objParametro6);
                SqlParameter objParametro7 = new SqlParameter("@VALORASEGURADO", SqlDbType.Float);
                objParametro7.Value = dblValorAsegurado_l;
                objComando.Parameters.Add(objParametro7);
            }
                // Database errors surface to the caller, which should roll back the shared
                // transaction.
                objComando.ExecuteNonQuery();
        }

        /// <summary>
        /// Always calls ENV_INSERTARCONCEPTOLIQUIDACION_TARIFAFIJA with all eight parameters,
        /// including weight, declared and insured values, whatever the weight is. It uses the
        /// caller's open transaction as AdicionarConcepto does.
        /// </summary>
        public void AdicionarConceptoMostrar(SqlTransaction objTransaccion_p)
        {
            SqlCommand objComando = new SqlCommand("ENV_INSERTARCONCEPTOLIQUIDACION_TARIFAFIJA", objTransaccion_p.Connection);
            objComando.Transaction = objTransaccion_p;
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter objParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametro.Value = strCodigoOficina_l;
            objComando.Parameters.Add(objParametro);
            SqlParameter objParametro1 = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
            objParametro1.Value = strConsecutivoGuia_l;
            objComando.Parameters.Add(objParametro1);
            SqlParameter objParametro2 = new SqlParameter("@CODVALFOR", SqlDbType.Int);
            objParametro2.Value = intCodigoConcepto_l;
            objComando.Parameters.Add(objParametro2);
            SqlParameter objParametro3 = new SqlParameter("@NOMVALFOR", SqlDbType.VarChar, 100);
            objParametro3.Value = strNombreConcepto_l;
            objComando.Parameters.Add(objParametro3);
            SqlParameter objParametro4 = new SqlParameter("@VALOR", SqlDbType.Float);
            objParametro4.Value = dblValor_l;
            objComando.Parameters.Add(objParametro4);
            SqlParameter objParametro5 = new SqlParameter("@PESO", SqlDbType.Float);
            objParametro5.Value = dblPeso_l;
            objComando.Parameters.Add(objParametro5);            
            SqlParameter objParametro6 = new SqlParameter("@VALORDECLARADO", SqlDbType.Float);
            objParametro6.Value = dblValorDeclarado_l;
            objComando.Parameters.Add(objParametro6);            
            SqlParameter objParametro7 = new SqlParameter("@VALORASEGURADO", SqlDbType.Float);
            objParametro7.Value = dblValorAsegurado_l;
            objComando.Parameters.Add(objParametro7);
          
            objComando.ExecuteNonQuery();
        }
        /// <summary>
        /// Returns the liquidation rows of a guide from ENV_GETLIQUIDACIONGUIA without creating an
        /// instance.
        /// </summary>
        public static DataSet TraerValorConceptoLiquidacion(String strOficina_p, String strConsecutivo_p)
        {
                BDAcceso objBD = new BDAcceso();
                SqlConnection objConexion = objBD.GetConnectionPVentas();
                SqlCommand objComando = new SqlCommand("ENV_GETLIQUIDACIONGUIA", objConexion);

                objComando.CommandType = CommandType.StoredProcedure;
                SqlParameter objParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParametro.Value = strOficina_p;
                objComando.Parameters.Add(objParametro);
                SqlParameter objParametro1 = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                objParametro1.Value = strConsecutivo_p;
                objComando.Parameters.Add(objParametro1);
                // SqlDataAdapter.Fill opens the still-closed connection itself and closes it again
                // when it finishes.
                SqlDataAdapter dap = new SqlDataAdapter(objComando);
                DataSet dts = new DataSet();
                // The result table is named ENV_GUIA, and callers look it up by that name.
                dap.Fill(dts, "ENV_GUIA");
                return dts;        
        }        
        #endregion
    }
}
