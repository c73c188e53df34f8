/*
 * Produces a pre-settlement quote for a shipment and a readable summary of its inputs, returning
 * both as DataSets. CalcularPreliquidacion reads the discount voucher and rejects an insured value
 * above the declared value. It then asks parametrosValidos to check route, product, shipment type
 * and weight against the database, and only after that hands the inputs to
 * Liquidacion.CalcularLiquidacion. TraerNombresEntradas turns each input code into a name row
 * through the Ciudad, Pais, Producto and TipoEnvio lookups. Both builders report failure as data,
 * not as exceptions: a row with TIPORESULTADO "Mensajes" and the message text in VALORRESULTADO.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using BraneTro.Clases.Administracion;
using BraneTro.Clases.Productos;


namespace BraneTro.Clases
{
    public class Preliquidacion
    {

        public Preliquidacion()
        { }

        #region CAMPOS Y PROPIEDADES

        /// <summary>
        /// This property is the class's only instance state; the static methods below receive the
        /// office code as an argument instead.
        /// </summary>
        private string strCodigoOficina_l;
        public string Oficina
        {
            get { return strCodigoOficina_l; }
            set { strCodigoOficina_l = value; }
        }

        #endregion
        /// <summary>
        /// Obtiene los valores descriptivos para los códigos usados como entrada en la preliquidación.
        /// </summary>
        public static DataSet TraerNombresEntradas(string strOficina_p, string strCodCiuOri_p, string strCodPaiOri_p, string strCodPaiDes_p, int intCodTipProd_p, int intCodTipEnv_p, float fltPeso_p, float fltValorDeclarado_p, float fltValorAsegurado_p, sbyte sbEsDomicilio_p, string strBono_p)
        {
            // The table is created outside the try so that the catch can add error columns and a
            // message row to the same object.
            DataTable dtbDatosEntrada_l = new DataTable("DescripcionEntradasMostrar");
            DataRow dtrFilaActual;
            try
            {

                dtbDatosEntrada_l.Columns.Add("CODIGOENTRADA", typeof(string));
                dtbDatosEntrada_l.Columns.Add("DESCRIPTIVOENTRADA", typeof(string));

                //Información de entrada
                Ciudad ciuOrigen_l = new Ciudad(strCodPaiOri_p, strCodCiuOri_p);
                Pais paisOrigen_l = new Pais(strCodPaiOri_p);

                // Rows go in a fixed order of eleven: office, origin city, origin country,
                // destination country, product, shipment type, weight, declared value, insured
                // value, home delivery and voucher. Each row's position is therefore fixed.
                dtrFilaActual = dtbDatosEntrada_l.NewRow();
                dtrFilaActual["CODIGOENTRADA"] = strOficina_p;
                // The office row has no looked-up name, so its description is the empty string.
                dtrFilaActual["DESCRIPTIVOENTRADA"] = "";
                dtbDatosEntrada_l.Rows.Add(dtrFilaActual);


                dtrFilaActual = dtbDatosEntrada_l.NewRow();
                dtrFilaActual["CODIGOENTRADA"] = strCodCiuOri_p;
                dtrFilaActual["DESCRIPTIVOENTRADA"] = ciuOrigen_l.Nombre;
                dtbDatosEntrada_l.Rows.Add(dtrFilaActual);

                dtrFilaActual = dtbDatosEntrada_l.NewRow();
                dtrFilaActual["CODIGOENTRADA"] = strCodPaiOri_p;
                dtrFilaActual["DESCRIPTIVOENTRADA"] = paisOrigen_l.Nombre;
                dtbDatosEntrada_l.Rows.Add(dtrFilaActual);

                dtrFilaActual = dtbDatosEntrada_l.NewRow();
                dtrFilaActual["CODIGOENTRADA"] = strCodPaiDes_p;
                dtrFilaActual["DESCRIPTIVOENTRADA"] = new Pais(strCodPaiDes_p).Nombre;
                dtbDatosEntrada_l.Rows.Add(dtrFilaActual);

                dtrFilaActual = dtbDatosEntrada_l.NewRow();
                dtrFilaActual["CODIGOENTRADA"] = Convert.ToString(intCodTipProd_p);
                dtrFilaActual["DESCRIPTIVOENTRADA"] = new Producto(intCodTipProd_p).Nombre;
                dtbDatosEntrada_l.Rows.Add(dtrFilaActual);

                dtrFilaActual = dtbDatosEntrada_l.NewRow();
                dtrFilaActual["CODIGOENTRADA"] = Convert.ToString(intCodTipEnv_p);
                dtrFilaActual["DESCRIPTIVOENTRADA"] = new TipoEnvio(intCodTipEnv_p).Nombre;
                dtbDatosEntrada_l.Rows.Add(dtrFilaActual);


                dtrFilaActual = dtbDatosEntrada_l.NewRow();
                dtrFilaActual["CODIGOENTRADA"] = Convert.ToString(fltPeso_p);
                // Weight uses the general format, while the two money values below use the current
                // culture's currency format. CODIGOENTRADA keeps the plain Convert.ToString text.
                // Example: a declared value of 1500 gives code "1500" and, under en-US,
                // description "$1,500.00".
                dtrFilaActual["DESCRIPTIVOENTRADA"] = string.Format("{0:G}", fltPeso_p);
                dtbDatosEntrada_l.Rows.Add(dtrFilaActual);

                dtrFilaActual = dtbDatosEntrada_l.NewRow();
                dtrFilaActual["CODIGOENTRADA"] = Convert.ToString(fltValorDeclarado_p);
                dtrFilaActual["DESCRIPTIVOENTRADA"] = string.Format("{0:c}", fltValorDeclarado_p);
                dtbDatosEntrada_l.Rows.Add(dtrFilaActual);

                dtrFilaActual = dtbDatosEntrada_l.NewRow();
                dtrFilaActual["CODIGOENTRADA"] = Convert.ToString(fltValorAsegurado_p);
                dtrFilaActual["DESCRIPTIVOENTRADA"] = string.Format("{0:c}", fltValorAsegurado_p);
                dtbDatosEntrada_l.Rows.Add(dtrFilaActual);

                dtrFilaActual = dtbDatosEntrada_l.NewRow();
                dtrFilaActual["CODIGOENTRADA"] = Convert.ToString(sbEsDomicilio_p);

                // Only 1 and 0 are translated. Any other value leaves DESCRIPTIVOENTRADA unset, so
                // that row's description is DBNull.
                if (sbEsDomicilio_p == 1)
                    dtrFilaActual["DESCRIPTIVOENTRADA"] = "Si";
                else
                    if (sbEsDomicilio_p == 0)
                        dtrFilaActual["DESCRIPTIVOENTRADA"] = "No";
                dtbDatosEntrada_l.Rows.Add(dtrFilaActual);

                dtrFilaActual = dtbDatosEntrada_l.NewRow();
                // The voucher row reverses the pattern: the code is empty and the voucher text
                // itself is the description.
                dtrFilaActual["CODIGOENTRADA"] = "";
                dtrFilaActual["DESCRIPTIVOENTRADA"] = strBono_p;

                dtbDatosEntrada_l.Rows.Add(dtrFilaActual);


                DataSet dstRespuesta;
                dstRespuesta = new DataSet();
                dstRespuesta.Tables.Add(dtbDatosEntrada_l);



                return dstRespuesta;
            }
            catch (Exception)
            {

                // After a failure, the same table gains three result columns and one error row.
                // The returned set therefore holds any input rows already added, with nulls in the
                // new columns, next to a message row that has nulls in the first two columns.
                dtbDatosEntrada_l.Columns.Add("TIPORESULTADO", typeof(string));
                dtbDatosEntrada_l.Columns.Add("DESCRIPTIVORESULTADO", typeof(string));
                dtbDatosEntrada_l.Columns.Add("VALORRESULTADO", typeof(string));


                dtrFilaActual = dtbDatosEntrada_l.NewRow();
                dtrFilaActual["TIPORESULTADO"] = "Mensajes";
                dtrFilaActual["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                dtrFilaActual["VALORRESULTADO"] = "La generación de descriptivos no se ha podido realizar. Verifique los datos suministrados. ";
                dtbDatosEntrada_l.Rows.Add(dtrFilaActual);

                DataSet dstRespuesta = new DataSet();
                dstRespuesta.Tables.Add(dtbDatosEntrada_l);

                return dstRespuesta;
            }
        }


        public static DataSet CalcularPreliquidacion(string strOficina_p, string strCodCiuOri_p, string strCodPaiOri_p, string strCodPaiDes_p, int intCodTipProd_p, int intCodTipEnv_p, float fltPeso_p, float fltValorDeclarado_p, float fltValorAsegurado_p, sbyte sbEsDomicilio_p, string strBono_p, float fltTotalAdicionales_p)
        {

            // This table carries only error messages; on success the method returns the DataSet
            // produced by Liquidacion instead.
            DataTable dtbResultado_l = new DataTable("ResultadoCotizacion");
            DataRow dtrFilaActual;
            DataTable dtbCalculoPreliquidacion_l = new DataTable("LiquidacionMostrar");
            // Passed unchanged to CalcularLiquidacion, always with the value 1.
            sbyte sbDatosEntrada_l = 1;

            dtbResultado_l.Columns.Add("TIPORESULTADO", typeof(string));
            dtbResultado_l.Columns.Add("DESCRIPTIVORESULTADO", typeof(string));
            dtbResultado_l.Columns.Add("VALORRESULTADO", typeof(string));

            try
            {

                Hashtable htblInformacionDatosEntrada = new Hashtable();
                decimal decPorcentajeBon_l;

                decPorcentajeBon_l = 0;

                TipoEnvio teEnvio_l = new TipoEnvio(intCodTipEnv_p);

                // The voucher is looked up only when it has text left after trimming. This lookup
                // runs before the value check below. A null strBono_p makes Trim throw, which ends
                // in the catch with the generic failure message.
                if (strBono_p.Trim().Length > 0)
                {
                    BonoDescuento bdeBono_l = new BonoDescuento(strBono_p.Trim());
                    decPorcentajeBon_l = bdeBono_l.Porcentaje;
                }

                htblInformacionDatosEntrada.Add("PRCDESBON", decPorcentajeBon_l);

                // Si el valor asegurado es mayor al valor declarado, no permite cotizar
                if (fltValorAsegurado_p > fltValorDeclarado_p)
                {
                    // Example: an insured value of 150 against a declared value of 100 returns
                    // only this message row, without calling parametrosValidos or the calculation.
                    // Equal values pass.
                    dtrFilaActual = dtbResultado_l.NewRow();
                    dtrFilaActual["TIPORESULTADO"] = "Mensajes";
                    dtrFilaActual["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                    dtrFilaActual["VALORRESULTADO"] = "El valor asegurado no debe ser mayor al Valor Declarado Aduana Aduana. ";
                    dtbResultado_l.Rows.Add(dtrFilaActual);

                    DataSet dstRespuesta_l = new DataSet();
                    dstRespuesta_l.Tables.Add(dtbResultado_l);

                    return dstRespuesta_l;
                }


                //Verifica que los parámetros de que no se ingresaron mal los datos
                bool blnParametrosCorrectos_l;

                // The database check runs only after the value comparison. A false result returns
                // the inconsistency message and skips the calculation.
                blnParametrosCorrectos_l = parametrosValidos(strCodCiuOri_p, strCodPaiOri_p, strCodPaiDes_p, intCodTipProd_p, intCodTipEnv_p, fltPeso_p);

                if (blnParametrosCorrectos_l == false)
                {
                    dtrFilaActual = dtbResultado_l.NewRow();
                    dtrFilaActual["TIPORESULTADO"] = "Mensajes";
                    dtrFilaActual["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                    dtrFilaActual["VALORRESULTADO"] = "Los datos suministrados para preliquidar son inconsistentes, por favor verifique que correspondan a usuario, ruta y límites de peso. ";
                    dtbResultado_l.Rows.Add(dtrFilaActual);

                    DataSet dstRespuesta_l = new DataSet();
                    dstRespuesta_l.Tables.Add(dtbResultado_l);

                    return dstRespuesta_l;
                }

                DataSet dtsCalculoPreliquidacion_l = new DataSet("dsLiquidacion");

                // The float inputs are widened to double. The trailing decimal.Zero, 0 and "" are
                // always passed with these values.
                dtsCalculoPreliquidacion_l = Liquidacion.CalcularLiquidacion(strOficina_p, strCodCiuOri_p, strCodPaiOri_p, strCodPaiDes_p, intCodTipProd_p, intCodTipEnv_p, (double)fltPeso_p, (double)fltValorDeclarado_p, (double)fltValorAsegurado_p, sbEsDomicilio_p, strBono_p, sbDatosEntrada_l, (double)fltTotalAdicionales_p, decimal.Zero, 0, "");

                if (dtsCalculoPreliquidacion_l.Tables[0].Rows.Count != 0 && dtsCalculoPreliquidacion_l.Tables[0] != null)
                {
                    // Setting Sort changes only DefaultView. The rows in Tables[0] keep their
                    // stored order, so consumers must read through DefaultView to see them by
                    // CODVALFOR ascending.
                    dtsCalculoPreliquidacion_l.Tables[0].DefaultView.Sort = "CODVALFOR ASC";
                }

                // Clear removes every row of the second table but keeps the table and its columns,
                // so the returned set keeps its shape while that table comes back empty.
                if (dtsCalculoPreliquidacion_l.Tables.Count > 1)
                    dtsCalculoPreliquidacion_l.Tables[1].Clear();

                return dtsCalculoPreliquidacion_l;
            }
            catch (Exception )
            {
                // Any exception from the steps above becomes this single generic message row,
                // including those from the lookups, parametrosValidos or CalcularLiquidacion, and
                // the caller never sees the exception.
                dtrFilaActual = dtbResultado_l.NewRow();
                dtrFilaActual["TIPORESULTADO"] = "Mensajes";
                dtrFilaActual["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                dtrFilaActual["VALORRESULTADO"] = "La preliquidación no se ha podido realizar. Verifique los datos suministrados. ";
                dtbResultado_l.Rows.Add(dtrFilaActual);

                DataSet dstRespuesta_l = new DataSet();
                dstRespuesta_l.Tables.Add(dtbResultado_l);

                return dstRespuesta_l;
            }
        }



        /// <summary>
        /// Verifica que lo datos usados para el cálculo de la liquidación son válidos, y que no se haya cambiado la consistencia de estos
        /// respecto a como circularon en el front
        /// </summary>
        public static bool parametrosValidos(string strCodCiuOri_p, string strCodPaiOri_p, string strCodPaiDes_p, int intCodTipProd_p, int intCodTipEnv_p, float fltPeso_p)
        {
            // Runs GEN_GETVALIDACIONPRELIQUIDAR with the origin and destination codes (VarChar,
            // size 3), product, shipment type and weight, and returns the bit the procedure writes
            // to the output @RESULT. The weight is sent as @PESMAX. Exceptions here escape to the
            // caller; within CalcularPreliquidacion they land in its catch.
            BDAcceso clsbd = new BDAcceso();
            SqlConnection mySqlConnection = clsbd.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("GEN_GETVALIDACIONPRELIQUIDAR", mySqlConnection);
            objCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter parmCODPAIORI = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            parmCODPAIORI.Value = strCodPaiOri_p;
            objCommand.Parameters.Add(parmCODPAIORI);

            SqlParameter parmCODCIUORI = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            parmCODCIUORI.Value = strCodCiuOri_p;
            objCommand.Parameters.Add(parmCODCIUORI);

            SqlParameter parmCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parmCODPAIDES.Value = strCodPaiDes_p;
            objCommand.Parameters.Add(parmCODPAIDES);

            SqlParameter parmCODPRODUCTO = new SqlParameter("@CODPRD", SqlDbType.Int);
            parmCODPRODUCTO.Value = intCodTipProd_p;
            objCommand.Parameters.Add(parmCODPRODUCTO);

            SqlParameter parmCODTIPENV = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            parmCODTIPENV.Value = intCodTipEnv_p;
            objCommand.Parameters.Add(parmCODTIPENV);

            SqlParameter parmPESMAX = new SqlParameter("@PESMAX", SqlDbType.Float);
            parmPESMAX.Value = fltPeso_p;
            objCommand.Parameters.Add(parmPESMAX);

            SqlParameter parmRESULT = new SqlParameter("@RESULT", SqlDbType.Bit);
            parmRESULT.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(parmRESULT);

            mySqlConnection.Open();
            objCommand.ExecuteNonQuery();
            mySqlConnection.Close();

            // The output value is available only after ExecuteNonQuery has run. If the procedure
            // leaves @RESULT as DBNull, Convert.ToBoolean throws instead of returning false.
            return Convert.ToBoolean(parmRESULT.Value);
        }


    }
}
