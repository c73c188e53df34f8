/*
 * Holds the pricing and customs parameters of one product on one route, identified by origin
 * country, destination country, product code and shipment type. It moves them between the database
 * and the properties inherited from ParametrosBasicos. The four-argument constructor sends the
 * route keys to a stored procedure and copies its many output parameters into those properties,
 * throwing ApplicationException when the route has no parameters. Actualizar writes the values
 * back inside a local transaction but sends neither the insurance-requirement flag nor the
 * purchase-service percentage. TraerListadoParametrosProductos is static and returns a listing
 * filtered by whichever of its three arguments are non-empty.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Productos
{
    /// <summary>
    /// PRODUCTOS
    /// </summary>
    public class ParametrosProducto : ParametrosBasicos
    {
        #region VARIABLES
        /// <summary>
        /// Origin and destination are sent as three-character VarChar parameters. Together with
        /// product and shipment type, they identify the row read by the constructor and written by
        /// Actualizar.
        /// </summary>
        private string strPaisOrigen_l;
        private string strPaisDestino_l;
        private int intProducto_l;
        private int intTipoEnvio_l;
        /// <summary>
        /// Set only by the four-argument constructor, so an instance from the parameterless
        /// constructor reports false.
        /// </summary>
        private bool bolRequiereSeguro_l;

        #endregion

        #region PROPIEDADES
        /// <summary>
        /// CODIGO DEL PAIS ORIGEN
        /// </summary>
        public string PaisOrigen
        {
            get { return strPaisOrigen_l; }
            set { strPaisOrigen_l = value; }
        }

        /// <summary>
        /// CODIGO DEL PAIS DESTINO
        /// </summary>
        public string PaisDestino
        {
            get { return strPaisDestino_l; }
            set { strPaisDestino_l = value; }
        }

        /// <summary>
        /// CODIGO DEL PRODUCTO
        /// </summary>
        public int Producto
        {
            get { return intProducto_l; }
            set { intProducto_l = value; }
        }

        /// <summary>
        /// CODIGO DEL TIPO DE ENVIO
        /// </summary>
        public int TipoEnvio
        {
            get { return intTipoEnvio_l; }
            set { intTipoEnvio_l = value; }
        }

        /// <summary>
        /// DEFINE SI EL PRODUCTO REQUIERE DECLARACION 
        /// DE MERCANCIA O ASEGURADO O NO REQUIERE SEGURO
        /// </summary>
        public bool RequiereDeclaracionSeguro
        {
            // Read-only: there is no setter and Actualizar does not send it, so the flag can only
            // come from the database lookup.
            get { return bolRequiereSeguro_l; }
        }
        #endregion

        #region CONSTRUCTORES
        /// <summary>
        /// INICIALIZA UNA NUEVA INSTANCIA DE PRODUCTOS
        /// </summary>
        public ParametrosProducto()
        { }

        /// <summary>
        /// INICIALIZA UNA NUEVA INSTANCIA DE PRODUCTOS
        /// </summary>
        /// <param name="strPaisOrigen_p"></param>
        /// <param name="strPaisDestino_p"></param>
        /// <param name="intProducto_p"></param>
        /// <param name="intTipoEnvio_p"></param>
        public ParametrosProducto(string strPaisOrigen_p, 
                                    string strPaisDestino_p,
                                    int intProducto_p, 
                                    int intTipoEnvio_p)
        {
            strPaisOrigen_l = strPaisOrigen_p;
            strPaisDestino_l = strPaisDestino_p;
            intProducto_l = intProducto_p;
            intTipoEnvio_l = intTipoEnvio_p;

            //CONSULTAR EN LA BASE DE DATOS - DE ACUERDO AL CODIGO DEL PAIS
            BDAcceso bd = new BDAcceso();
            SqlConnection cnn = bd.GetConnectionPVentas();

            // The procedure returns everything through output parameters, so ExecuteNonQuery is
            // used and no result set is read.
            SqlCommand cmd = new SqlCommand("PRD_GETPARAMETROSPRODUCTO_SREP", cnn);
            cmd.CommandType = CommandType.StoredProcedure;

            // The four input keys come first; every later parameter is output-only and is read
            // back after the call.
            SqlParameter p_CODPAIORI = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            p_CODPAIORI.Value = strPaisOrigen_p;
            cmd.Parameters.Add(p_CODPAIORI);

            SqlParameter p_CODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            p_CODPAIDES.Value = strPaisDestino_p;
            cmd.Parameters.Add(p_CODPAIDES);

            SqlParameter p_CODPRD = new SqlParameter("@CODPRD", SqlDbType.Int);
            p_CODPRD.Value = intProducto_p;
            cmd.Parameters.Add(p_CODPRD);

            SqlParameter p_CODTIPENV = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            p_CODTIPENV.Value = intTipoEnvio_p;
            cmd.Parameters.Add(p_CODTIPENV);

            // Besides its own value, this output is the existence check: DBNull here after
            // execution raises ApplicationException for the route.
            SqlParameter p_REQDECSEG = new SqlParameter("@REQDECSEG", SqlDbType.Bit);
            p_REQDECSEG.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_REQDECSEG);

            // The declared and insured maxima and minima, the percentages applied to each, and the
            // incremental base value are copied below into ValorMaximoDeclarado through
            // ValBaseIncremental.
            SqlParameter p_VALMAXDECPRD = new SqlParameter("@VALMAXDECPRD", SqlDbType.Float);
            p_VALMAXDECPRD.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_VALMAXDECPRD);

            SqlParameter p_VALMAXASEPRD = new SqlParameter("@VALMAXASEPRD", SqlDbType.Float);
            p_VALMAXASEPRD.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_VALMAXASEPRD);

            SqlParameter p_VALMINDECPRD = new SqlParameter("@VALMINDECPRD", SqlDbType.Float);
            p_VALMINDECPRD.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_VALMINDECPRD);

            SqlParameter p_VALMINASEPRD = new SqlParameter("@VALMINASEPRD", SqlDbType.Float);
            p_VALMINASEPRD.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_VALMINASEPRD);

            SqlParameter p_PRCAPLSEGDEC = new SqlParameter("@PRCAPLSEGDEC", SqlDbType.Float);
            p_PRCAPLSEGDEC.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_PRCAPLSEGDEC);

            SqlParameter p_PRCAPLSEGASE = new SqlParameter("@PRCAPLSEGASE", SqlDbType.Float);
            p_PRCAPLSEGASE.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_PRCAPLSEGASE);

            SqlParameter p_VALBASINC = new SqlParameter("@VALBASINC", SqlDbType.Float);
            p_VALBASINC.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_VALBASINC);

            // @PRCIVA is copied into IVA. The parameters after it, up to @VALIMPDOC, are copied
            // into IVAORI, ARANCEL, ITBM, COMBUSTIBLE and IMPUESTODOC in that order.
            SqlParameter p_PRCIVA= new SqlParameter("@PRCIVA", SqlDbType.Float);
            p_PRCIVA.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_PRCIVA);

            //IVA PAIS DE ORIGEN
            SqlParameter p_PRCIVAORI = new SqlParameter("@PRCIVAORI", SqlDbType.Float);
            p_PRCIVAORI.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_PRCIVAORI);

            SqlParameter p_PRCARL = new SqlParameter("@PRCARL", SqlDbType.Float);
            p_PRCARL.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_PRCARL);

            SqlParameter p_PRCITBM = new SqlParameter("@PRCITBM", SqlDbType.Float);
            p_PRCITBM.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_PRCITBM);

            SqlParameter p_PRCCOMBUS = new SqlParameter("@PRCCOMBUS", SqlDbType.Float);
            p_PRCCOMBUS.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_PRCCOMBUS);

            SqlParameter p_VALIMPDOC = new SqlParameter("@VALIMPDOC", SqlDbType.Float);
            p_VALIMPDOC.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_VALIMPDOC);

            // Output string parameters need an explicit size, which also caps the text the
            // procedure can return at 255 characters.
            SqlParameter p_DESCRIPCION_TIEMPO = new SqlParameter("@DESCRIPCION_TIEMPO", SqlDbType.VarChar, 255);
            p_DESCRIPCION_TIEMPO.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_DESCRIPCION_TIEMPO);

            // Bit outputs come back as boolean values. They are later passed through ToString and
            // Convert.ToBoolean, which parses the resulting True or False text.
            SqlParameter p_IMPPAISDESTINO = new SqlParameter("@IMPPAISDESTINO", SqlDbType.Bit);
            p_IMPPAISDESTINO.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_IMPPAISDESTINO);

            SqlParameter p_ACUMULAPUNTOS = new SqlParameter("@ACUMULAPUNTOS", SqlDbType.Bit);
            p_ACUMULAPUNTOS.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_ACUMULAPUNTOS);

            // Copied into PosicionArancelaria as text capped at 15 characters. Because it is only
            // converted with ToString, DBNull yields an empty string instead of an error.
            SqlParameter p_VALPOSARANCEL = new SqlParameter("@VALPOSARANCEL", SqlDbType.VarChar, 15);
            p_VALPOSARANCEL.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_VALPOSARANCEL);

            // Apart from @REQDECSEG, this is the only output checked for DBNull; a missing value
            // becomes 0.
            SqlParameter p_VALCOLLECT = new SqlParameter("@VALCOLLECT", SqlDbType.Float);
            p_VALCOLLECT.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_VALCOLLECT);

            // Read into prcServicioCompra with Convert.ToSingle, so it is held as a float rather
            // than a double.
            SqlParameter p_PORC_SERVICIOCOMPRA = new SqlParameter("@PORC_SERVICIOCOMPRA", SqlDbType.Float);
            p_PORC_SERVICIOCOMPRA.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p_PORC_SERVICIOCOMPRA);

            // Output values are filled in only when ExecuteNonQuery completes, and they stay
            // readable on the parameter objects after the connection is closed.
            cnn.Open();
            cmd.ExecuteNonQuery();
            cnn.Close();

            strPaisOrigen_l = strPaisOrigen_p;
            strPaisDestino_l = strPaisDestino_p;
            intProducto_l = intProducto_p;
            intTipoEnvio_l = intTipoEnvio_p;

            //SE ACTUALIZAN LOS PARAMETROS
            if (p_REQDECSEG.Value == System.DBNull.Value)
                throw new System.ApplicationException("No existen parametros para este producto/ruta - RUTASEGURO");

            bolRequiereSeguro_l = Convert.ToBoolean(p_REQDECSEG.Value.ToString());
            ValorMaximoDeclarado = Convert.ToDouble(p_VALMAXDECPRD.Value.ToString());
            ValorMaximoAsegurado = Convert.ToDouble(p_VALMAXASEPRD.Value.ToString());
            ValorMinimoDeclarado = Convert.ToDouble(p_VALMINDECPRD.Value.ToString());
            ValorMinimoAsegurado = Convert.ToDouble(p_VALMINASEPRD.Value.ToString());
            PrcAplicarDeclarado = Convert.ToDouble(p_PRCAPLSEGDEC.Value.ToString());
            PrcAplicarAsegurado = Convert.ToDouble(p_PRCAPLSEGASE.Value.ToString());
            ValBaseIncremental = Convert.ToDouble(p_VALBASINC.Value.ToString());
            IVA = Convert.ToDouble(p_PRCIVA.Value.ToString());
            IVAORI = Convert.ToDouble(p_PRCIVAORI.Value.ToString());
            ARANCEL = Convert.ToDouble(p_PRCARL.Value.ToString());
            ITBM = Convert.ToDouble(p_PRCITBM.Value.ToString());
            COMBUSTIBLE = Convert.ToDouble(p_PRCCOMBUS.Value.ToString());
            IMPUESTODOC = Convert.ToDouble(p_VALIMPDOC.Value.ToString());
            // DBNull.ToString returns an empty string, so a missing description gives an empty
            // DescripcionTiempo rather than an exception.
            DescripcionTiempo = p_DESCRIPCION_TIEMPO.Value.ToString();
            ImpuestosPaisDestino = Convert.ToBoolean(p_IMPPAISDESTINO.Value.ToString());
            AcumulaPuntos = Convert.ToBoolean(p_ACUMULAPUNTOS.Value.ToString());
            prcServicioCompra = Convert.ToSingle(p_PORC_SERVICIOCOMPRA.Value.ToString());

            // Example: a route whose procedure returns NULL for @VALCOLLECT gets
            // ValorServicioCollect = 0, while a returned 12.5 is parsed to 12.5.
            if (p_VALCOLLECT.Value == System.DBNull.Value)
            {
                ValorServicioCollect = 0;
            }
            else
            {
                ValorServicioCollect = Convert.ToDouble(p_VALCOLLECT.Value.ToString());
            }

            PosicionArancelaria = p_VALPOSARANCEL.Value.ToString();
        }
        #endregion

        #region METODOS
        /// <summary>
        /// ACTUALIZA UN REGISTRO
        /// </summary>
        public void Actualizar()
        {
            // Writes the current property values back for the route given by the four key fields.
            // It reads only in-memory state, so an instance from the parameterless constructor
            // must have its keys and values set first.
            BDAcceso bd = new BDAcceso();
            SqlConnection cnn = bd.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("PRD_ACTUALIZARPARAMETROSPRODUCTO", cnn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p_CODPAIORI = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            // A null string here leaves the parameter's Value null, which ADO.NET treats as not
            // supplied. The procedure then uses its own default or reports the missing argument.
            p_CODPAIORI.Value = strPaisOrigen_l;
            cmd.Parameters.Add(p_CODPAIORI);

            SqlParameter p_CODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            p_CODPAIDES.Value = strPaisDestino_l;
            cmd.Parameters.Add(p_CODPAIDES);

            SqlParameter p_CODPRD = new SqlParameter("@CODPRD", SqlDbType.Int);
            p_CODPRD.Value = intProducto_l;
            cmd.Parameters.Add(p_CODPRD);

            SqlParameter p_CODTIPENV = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            p_CODTIPENV.Value = intTipoEnvio_l;
            cmd.Parameters.Add(p_CODTIPENV);

            // Values go out with the same names and types the constructor reads them with, but
            // @REQDECSEG and @PORC_SERVICIOCOMPRA are absent, so this call passes no value for
            // them.
            SqlParameter p_VALMAXDECPRD = new SqlParameter("@VALMAXDECPRD", SqlDbType.Float);
            p_VALMAXDECPRD.Value = ValorMaximoDeclarado;
            cmd.Parameters.Add(p_VALMAXDECPRD);

            SqlParameter p_VALMAXASEPRD = new SqlParameter("@VALMAXASEPRD", SqlDbType.Float);
            p_VALMAXASEPRD.Value = ValorMaximoAsegurado;
            cmd.Parameters.Add(p_VALMAXASEPRD);

            SqlParameter p_VALMINDECPRD = new SqlParameter("@VALMINDECPRD", SqlDbType.Float);
            p_VALMINDECPRD.Value = ValorMinimoDeclarado;
            cmd.Parameters.Add(p_VALMINDECPRD);

            SqlParameter p_VALMINASEPRD = new SqlParameter("@VALMINASEPRD", SqlDbType.Float);
            p_VALMINASEPRD.Value = ValorMinimoAsegurado;
            cmd.Parameters.Add(p_VALMINASEPRD);

            SqlParameter p_PRCAPLSEGDEC = new SqlParameter("@PRCAPLSEGDEC", SqlDbType.Float);
            p_PRCAPLSEGDEC.Value = PrcAplicarDeclarado;
            cmd.Parameters.Add(p_PRCAPLSEGDEC);

            SqlParameter p_PRCAPLSEGASE = new SqlParameter("@PRCAPLSEGASE", SqlDbType.Float);
            p_PRCAPLSEGASE.Value = PrcAplicarAsegurado;
            cmd.Parameters.Add(p_PRCAPLSEGASE);

            SqlParameter p_VALBASINC = new SqlParameter("@VALBASINC", SqlDbType.Float);
            p_VALBASINC.Value = ValBaseIncremental;
            cmd.Parameters.Add(p_VALBASINC);

            SqlParameter p_PRCIVA = new SqlParameter("@PRCIVA", SqlDbType.Float);
            p_PRCIVA.Value = IVA;
            cmd.Parameters.Add(p_PRCIVA);

            SqlParameter p_PRCIVAORI = new SqlParameter("@PRCIVAORI", SqlDbType.Float);
            p_PRCIVAORI.Value = IVAORI;
            cmd.Parameters.Add(p_PRCIVAORI);

            SqlParameter p_PRCARL = new SqlParameter("@PRCARL", SqlDbType.Float);
            p_PRCARL.Value = ARANCEL;
            cmd.Parameters.Add(p_PRCARL);

            SqlParameter p_PRCITBM = new SqlParameter("@PRCITBM", SqlDbType.Float);
            p_PRCITBM.Value = ITBM;
            cmd.Parameters.Add(p_PRCITBM);

            SqlParameter p_PRCCOMBUS = new SqlParameter("@PRCCOMBUS", SqlDbType.Float);
            p_PRCCOMBUS.Value = COMBUSTIBLE;
            cmd.Parameters.Add(p_PRCCOMBUS);

            SqlParameter p_VALIMPDOC = new SqlParameter("@VALIMPDOC", SqlDbType.Float);
            p_VALIMPDOC.Value = IMPUESTODOC;
            cmd.Parameters.Add(p_VALIMPDOC);

            SqlParameter p_DESCRIPCION_TIEMPO = new SqlParameter("@DESCRIPCION_TIEMPO", SqlDbType.VarChar, 255);
            // Because the parameter size is set, a DescripcionTiempo longer than 255 characters is
            // cut to that size when sent.
            p_DESCRIPCION_TIEMPO.Value = DescripcionTiempo;
            cmd.Parameters.Add(p_DESCRIPCION_TIEMPO);

            SqlParameter p_IMPPAISDESTINO = new SqlParameter("@IMPPAISDESTINO", SqlDbType.Bit);
            p_IMPPAISDESTINO.Value = ImpuestosPaisDestino;
            cmd.Parameters.Add(p_IMPPAISDESTINO);

            SqlParameter p_ACUMULAPUNTOS = new SqlParameter("@ACUMULAPUNTOS", SqlDbType.Bit);
            p_ACUMULAPUNTOS.Value = AcumulaPuntos;
            cmd.Parameters.Add(p_ACUMULAPUNTOS);

            SqlParameter p_VALPOSARANCEL = new SqlParameter("@VALPOSARANCEL", SqlDbType.VarChar, 15);
            p_VALPOSARANCEL.Value = PosicionArancelaria;
            cmd.Parameters.Add(p_VALPOSARANCEL);

            SqlParameter p_VALCOLLECT = new SqlParameter("@VALCOLLECT", SqlDbType.Float);
            p_VALCOLLECT.Value = ValorServicioCollect;
            cmd.Parameters.Add(p_VALCOLLECT);

            cnn.Open();
            // ADO.NET rejects commands on a connection with a pending local transaction unless
            // they reference it, so the command is enlisted before it runs.
            SqlTransaction sqlTran = cnn.BeginTransaction();
            cmd.Transaction = sqlTran;

            try
            {
                cmd.ExecuteNonQuery();
                sqlTran.Commit();
                cnn.Close();
            }
            catch (Exception ex)
            {
                // On failure the update is rolled back, the connection closed and the exception
                // rethrown to the caller.
                sqlTran.Rollback();
                cnn.Close();
                throw ex;
            }
        }

        /// <summary>
        /// CONSULTA LOS PARAMETROS DE PRODUCTOS DE ACUERDO A LOS PAISES Y AL FILTRO
        /// </summary>
        /// <param name="codigoPaisOrigen"></param>
        /// <param name="codigoPaisDestino"></param>
        /// <param name="filtro"></param>
        /// <returns></returns>
        public static DataSet TraerListadoParametrosProductos(string codigoPaisOrigen, 
                                                                string codigoPaisDestino, 
                                                                string filtro)
        {
            BDAcceso bd = new BDAcceso();
            SqlConnection cnn = bd.GetConnectionPVentas();

            SqlDataAdapter cmd = new SqlDataAdapter("PRD_GETLISTADOPARAMETROSPRODUCTO", cnn);
            // Unlike the other listing calls, the command type is set to StoredProcedure so that
            // the optional parameters added below are bound by name.
            cmd.SelectCommand.CommandType = CommandType.StoredProcedure;

            // Null and empty strings both mean no filter, and the parameter is not added at all.
            // Example: an origin given, an empty destination and a null filter send only
            // @CODPAIORI.
            if (codigoPaisOrigen != null && codigoPaisOrigen != String.Empty)
            {
                SqlParameter p_CODPAIORI = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
                p_CODPAIORI.Value = codigoPaisOrigen;
                cmd.SelectCommand.Parameters.Add(p_CODPAIORI);
            }

            if (codigoPaisDestino != null && codigoPaisDestino != String.Empty)
            {
                SqlParameter p_CODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                p_CODPAIDES.Value = codigoPaisDestino;
                cmd.SelectCommand.Parameters.Add(p_CODPAIDES);
            }

            if (filtro != null && filtro != String.Empty)
            {
                // Free-text filter sent as @DESCRIPCION, up to 100 characters.
                SqlParameter p_DESCRIPCION = new SqlParameter("@DESCRIPCION", SqlDbType.VarChar, 100);
                p_DESCRIPCION.Value = filtro;
                cmd.SelectCommand.Parameters.Add(p_DESCRIPCION);
            }

            DataSet ds = new DataSet();
            // Fill opens and closes the connection itself and puts the rows in a table named
            // PRD_PARAMETROSPRODUCTO.
            cmd.Fill(ds, "PRD_PARAMETROSPRODUCTO");
            return ds;
        }
        #endregion
    }
}
