using System;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Productos
{
    /// <summary>
    /// Conceptos adicionales (valores adicionales) por ruta
    /// </summary>
    public class ValorAdicional
    {
        //Propiedades de la clase ValorAdicional
        private string strPaisOrigen_l;
        /// <summary>
        /// Each instance holds one additional concept for a route. Country and city codes are sent
        /// as VarChar(3), and SqlParameter truncates longer strings to its Size, so only the first
        /// 3 characters reach the procedure.
        /// </summary>
        private string strPaisDestino_l;
        private string strCiudadOrigen_l;
        private int intProducto_l;
        private int intTipoEnvio_l;
        private double dblValorConcepto_l;
        private int intCodigo_l;
        private string strDescripcionConcepto_l;
        private string strOficinaEnvio_l = string.Empty;
        private Boolean blnEditarValor_l = false;
        private int intCodigocliente_l = 0;

        private Boolean bolCantidades_l;
        private Boolean bolDefault_l;
        private Boolean bolActivo_l;
        /// <summary>
        /// IndComision is sent only by ActualizarValorAdicional. The insert and the loading
        /// constructor never read or set it, so it stays false unless a caller assigns it.
        /// </summary>
        private Boolean bolComision_l;

        public string PaisOrigen
        {
            get { return this.strPaisOrigen_l; }
            set { this.strPaisOrigen_l = value; }
        }

        public string PaisDestino
        {
            get { return this.strPaisDestino_l; }
            set { this.strPaisDestino_l = value; }
        }

        public string CiudadOrigen
        {
            get { return this.strCiudadOrigen_l; }
            set { this.strCiudadOrigen_l = value; }
        }

        public int Producto
        {
            get { return this.intProducto_l; }
            set { this.intProducto_l = value; }
        }

        public int TipoEnvio
        {
            get { return this.intTipoEnvio_l; }
            set { this.intTipoEnvio_l = value; }
        }

        public double ValorConcepto
        {
            get { return this.dblValorConcepto_l; }
            set { this.dblValorConcepto_l = value; }
        }

        public int Codigo
        {
            get { return this.intCodigo_l; }
            set { this.intCodigo_l = value; }
        }

        public string DescripcionConcepto
        {
            get { return this.strDescripcionConcepto_l; }
            set { this.strDescripcionConcepto_l = value; }
        }
        public Boolean IndCantidades
        {
            get { return this.bolCantidades_l; }
            set { this.bolCantidades_l = value; }
        }

        public Boolean IndDefault
        {
            get { return this.bolDefault_l; }
            set { this.bolDefault_l = value; }
        }
        public Boolean IndActivo
        {
            get { return this.bolActivo_l; }
            set { this.bolActivo_l = value; }
        }

        public Boolean IndComision
        {
            get { return this.bolComision_l; }
            set { this.bolComision_l = value; }
        }

        public string OficinaEnvio
        {
            get { return this.strOficinaEnvio_l; }
            set { this.strOficinaEnvio_l = value; }
        }

        public Boolean IndEditarValor
        {
            get { return this.blnEditarValor_l; }
            set { this.blnEditarValor_l = value; }
        }

        public int Cliente
        {
            get { return this.intCodigocliente_l; }
            set { this.intCodigocliente_l = value; }
        }


        //constructor de la clase
        public ValorAdicional()
        { }

        /*Trae los Valores adicionales que se muestran en la pantalla de " Mantenimiento de Conceptos Adicionales "
        */
        public DataSet TraerListadoConceptosAdicionales()
        {
            // Fill opens the connection when it is closed and closes it again afterwards, so no
            // explicit Open or Close is needed. The adapter's command type is Text, and a batch
            // that is only a procedure name runs that procedure with no parameters.
            BDAcceso objBD = new BDAcceso();
            //Obtenemos la conexion a la base datos
            SqlConnection cnxBD = objBD.GetConnectionPVentas();

            //Objeto para ejecutar la transaccion
            //Declaramos la instruccion SQL y la conexion como parametro
            SqlDataAdapter sqlSEL = new SqlDataAdapter("PRD_GETLISTADOVALORESADICIONALES", cnxBD);

            //Definimos el objeto dataset
            DataSet dsLista = new DataSet();

            //Llenamos el DataSet
            sqlSEL.Fill(dsLista, "PRD_VALORESADICIONALES");

            // Callers read the rows from the table named "PRD_VALORESADICIONALES", and every query
            // method here uses that same name. If the procedure returns several result sets, Fill
            // names the extra tables PRD_VALORESADICIONALES1, PRD_VALORESADICIONALES2 and so on.
            return dsLista;
        }

        /*Trae los valores adicionales de acuerdo a la ruta de origen, destino, un producto y un tipo de envio.
        Este metodo es utilzado en la pantalla de "Mantenimiento de Conceptos Adicionales".
        */
        public DataSet TraerValoresAdicionalesRutaPaisDestino(string strPaisOrigen_p, string strPaisDestino_p, int intProducto_p, int intTipoEnvio_p)
        {
            // Filters by country route, product and shipment type only, with no city, office or
            // client. Fill manages the connection as in the method above.
            BDAcceso objBD = new BDAcceso();
            //Obtenemos la conexion a la base datos
            SqlConnection cnxBD = objBD.GetConnectionPVentas();

            //Objeto para ejecutar la transaccion
            //Declaramos la instruccion SQL y la conexion como parametro
            SqlCommand sqlSEL = new SqlCommand("PRD_GETVALORESADICIONALESRUTAPAISDESTINO", cnxBD);
            // With StoredProcedure the parameters are matched by name, so the order in which they
            // are added does not matter.
            sqlSEL.CommandType = System.Data.CommandType.StoredProcedure;

            //Parametros
            // Codigo del Pais de Origen
            SqlParameter parPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            // A null argument leaves the parameter with no value, and SqlClient then treats it as
            // not supplied rather than as SQL NULL.
            parPaisOrigen.Value = strPaisOrigen_p;
            sqlSEL.Parameters.Add(parPaisOrigen);
            // Codigo del Pais Destino
            SqlParameter parPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parPaisDestino.Value = strPaisDestino_p;
            sqlSEL.Parameters.Add(parPaisDestino);
            // Codigo del Producto
            SqlParameter parCodPrd = new SqlParameter("@CODPRD", SqlDbType.Int);
            parCodPrd.Value = intProducto_p;
            sqlSEL.Parameters.Add(parCodPrd);
            // Codigo del Tipo de Envio
            SqlParameter parCodTipEnv = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            parCodTipEnv.Value = intTipoEnvio_p;
            sqlSEL.Parameters.Add(parCodTipEnv);

            //Definimos el objeto dataset
            SqlDataAdapter sqlAdapter = new SqlDataAdapter(sqlSEL);
            DataSet dsLista = new DataSet();

            //Llenamos el DataSet
            sqlAdapter.Fill(dsLista, "PRD_VALORESADICIONALES");

            return dsLista;
        }

        /*Trae los valores adicionales activos de acuerdo a la ruta de origen, destino, ciudad de origen, un producto y un tipo de envio.
        */
        public DataSet TraerAdicionalesActivosRutaPaisDestino(string strPaisOrigen_p, string strPaisDestino_p, string strCiudadOrigen_p, int intProducto_p, int intTipoEnvio_p)
        {
            // This form sends no @CODOFIORI. The six-argument overload below calls the same
            // procedure and adds it.
            BDAcceso objBD = new BDAcceso();
            //Obtenemos la conexion a la base datos
            SqlConnection cnxBD = objBD.GetConnectionPVentas();

            //Objeto para ejecutar la transaccion
            //Declaramos la instruccion SQL y la conexion como parametro
            SqlCommand sqlSEL = new SqlCommand("PRD_GETADICIONALESACTIVOSRUTAPAISDESTINO", cnxBD);
            sqlSEL.CommandType = System.Data.CommandType.StoredProcedure;

            //Parametros
            // Codigo del Pais de Origen
            SqlParameter parPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            parPaisOrigen.Value = strPaisOrigen_p;
            sqlSEL.Parameters.Add(parPaisOrigen);
            // Codigo del Pais Destino
            SqlParameter parPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parPaisDestino.Value = strPaisDestino_p;
            sqlSEL.Parameters.Add(parPaisDestino);

            // Codigo de la Ciudad Origen
            SqlParameter parCiudadOrigen = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            parCiudadOrigen.Value = strCiudadOrigen_p;
            sqlSEL.Parameters.Add(parCiudadOrigen);

            // Codigo del Producto
            SqlParameter parCodPrd = new SqlParameter("@CODPRD", SqlDbType.Int);
            parCodPrd.Value = intProducto_p;
            sqlSEL.Parameters.Add(parCodPrd);

            // Codigo del Tipo de Envio
            SqlParameter parCodTipEnv = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            parCodTipEnv.Value = intTipoEnvio_p;
            sqlSEL.Parameters.Add(parCodTipEnv);

            //Definimos el objeto dataset
            SqlDataAdapter sqlAdapter = new SqlDataAdapter(sqlSEL);
            DataSet dsLista = new DataSet();

            //Llenamos el DataSet
            sqlAdapter.Fill(dsLista, "PRD_VALORESADICIONALES");

            return dsLista;
        }

        /*Trae los valores adicionales de acuerdo a la ruta de origen, destino, un producto, un tipo de envio y una oficina de origen.
        Este metodo es utilzado en la pantalla de "Mantenimiento de Conceptos Adicionales".
        */
        public DataSet TraerAdicionalesActivosRutaPaisDestino(string strPaisOrigen_p, string strPaisDestino_p, string strCiudadOrigen_p, int intProducto_p, int intTipoEnvio_p, string strOficinaEnvio_p)
        {
            // Same procedure and parameters as the five-argument overload, plus the sending
            // office.
            BDAcceso objBD = new BDAcceso();
            //Obtenemos la conexion a la base datos
            SqlConnection cnxBD = objBD.GetConnectionPVentas();

            //Objeto para ejecutar la transaccion
            //Declaramos la instruccion SQL y la conexion como parametro
            SqlCommand sqlSEL = new SqlCommand("PRD_GETADICIONALESACTIVOSRUTAPAISDESTINO", cnxBD);
            sqlSEL.CommandType = System.Data.CommandType.StoredProcedure;

            //Parametros
            // Codigo del Pais de Origen
            SqlParameter parPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            parPaisOrigen.Value = strPaisOrigen_p;
            sqlSEL.Parameters.Add(parPaisOrigen);
            // Codigo del Pais Destino
            SqlParameter parPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parPaisDestino.Value = strPaisDestino_p;
            sqlSEL.Parameters.Add(parPaisDestino);

            // Codigo de la Ciudad Origen
            SqlParameter parCiudadOrigen = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            parCiudadOrigen.Value = strCiudadOrigen_p;
            sqlSEL.Parameters.Add(parCiudadOrigen);

            // Codigo del Producto
            SqlParameter parCodPrd = new SqlParameter("@CODPRD", SqlDbType.Int);
            parCodPrd.Value = intProducto_p;
            sqlSEL.Parameters.Add(parCodPrd);

            //// Codigo del Tipo de Envio
            SqlParameter parCodTipEnv = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            parCodTipEnv.Value = intTipoEnvio_p;
            sqlSEL.Parameters.Add(parCodTipEnv);

            //// Codigo de la Oficina de Envio
            SqlParameter parCodOfiEnv = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            // Office codes longer than 6 characters are truncated by the parameter Size.
            parCodOfiEnv.Value = strOficinaEnvio_p;
            sqlSEL.Parameters.Add(parCodOfiEnv);

            //Definimos el objeto dataset
            SqlDataAdapter sqlAdapter = new SqlDataAdapter(sqlSEL);
            DataSet dsLista = new DataSet();

            //Llenamos el DataSet
            sqlAdapter.Fill(dsLista, "PRD_VALORESADICIONALES");

            return dsLista;
        }

        /*Trae los adicionales default de acuerdo a la ruta de origen, destino, ciudad de origen, un producto y un tipo de envio.
        */
        public DataSet TraerAdicionalesDefaultRutaPaisDestino(string strPaisOrigen_p, string strPaisDestino_p, string strCiudadOrigen_p, int intProducto_p, int intTipoEnvio_p)
        {
            // This form sends neither @CODOFIORI nor @CODCLI. The six-argument overload below
            // sends both.
            BDAcceso objBD = new BDAcceso();
            //Obtenemos la conexion a la base datos
            SqlConnection cnxBD = objBD.GetConnectionPVentas();

            //Objeto para ejecutar la transaccion
            //Declaramos la instruccion SQL y la conexion como parametro
            SqlCommand sqlSEL = new SqlCommand("PRD_GETADICIONALESDEFAULTRUTAPAISDESTINO", cnxBD);
            sqlSEL.CommandType = System.Data.CommandType.StoredProcedure;

            //Parametros
            // Codigo del Pais de Origen
            SqlParameter parPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            parPaisOrigen.Value = strPaisOrigen_p;
            sqlSEL.Parameters.Add(parPaisOrigen);
            // Codigo del Pais Destino
            SqlParameter parPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parPaisDestino.Value = strPaisDestino_p;
            sqlSEL.Parameters.Add(parPaisDestino);

            // Codigo de la Ciudad Origen
            SqlParameter parCiudadOrigen = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            parCiudadOrigen.Value = strCiudadOrigen_p;
            sqlSEL.Parameters.Add(parCiudadOrigen);

            // Codigo del Producto
            SqlParameter parCodPrd = new SqlParameter("@CODPRD", SqlDbType.Int);
            parCodPrd.Value = intProducto_p;
            sqlSEL.Parameters.Add(parCodPrd);

            // Codigo del Tipo de Envio
            SqlParameter parCodTipEnv = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            parCodTipEnv.Value = intTipoEnvio_p;
            sqlSEL.Parameters.Add(parCodTipEnv);

            //Definimos el objeto dataset
            SqlDataAdapter sqlAdapter = new SqlDataAdapter(sqlSEL);
            DataSet dsLista = new DataSet();

            //Llenamos el DataSet
            sqlAdapter.Fill(dsLista, "PRD_VALORESADICIONALES");

            return dsLista;
        }
        /*Trae los adicinales default de acuerdo a la ruta de origen, destino, un producto, un tipo de envio y una oficina de origen.
        Este metodo es utilzado en la pantalla de "Mantenimiento de Conceptos Adicionales".
        */
        public DataSet TraerAdicionalesDefaultRutaPaisDestino(string strPaisOrigen_p, string strPaisDestino_p, string strCiudadOrigen_p, int intProducto_p, int intTipoEnvio_p, string strOficinaEnvio_p)
        {
            // Same procedure as the five-argument overload, plus the office argument and the
            // Cliente value of this instance.
            BDAcceso objBD = new BDAcceso();
            //Obtenemos la conexion a la base datos
            SqlConnection cnxBD = objBD.GetConnectionPVentas();

            //Objeto para ejecutar la transaccion
            //Declaramos la instruccion SQL y la conexion como parametro
            SqlCommand sqlSEL = new SqlCommand("PRD_GETADICIONALESDEFAULTRUTAPAISDESTINO", cnxBD);
            sqlSEL.CommandType = System.Data.CommandType.StoredProcedure;

            //Parametros
            // Codigo del Pais de Origen
            SqlParameter parPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            parPaisOrigen.Value = strPaisOrigen_p;
            sqlSEL.Parameters.Add(parPaisOrigen);
            // Codigo del Pais Destino
            SqlParameter parPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parPaisDestino.Value = strPaisDestino_p;
            sqlSEL.Parameters.Add(parPaisDestino);

            // Codigo de la Ciudad Origen
            SqlParameter parCiudadOrigen = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            parCiudadOrigen.Value = strCiudadOrigen_p;
            sqlSEL.Parameters.Add(parCiudadOrigen);

            // Codigo del Producto
            SqlParameter parCodPrd = new SqlParameter("@CODPRD", SqlDbType.Int);
            parCodPrd.Value = intProducto_p;
            sqlSEL.Parameters.Add(parCodPrd);

            //// Codigo del Tipo de Envio
            SqlParameter parCodTipEnv = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            parCodTipEnv.Value = intTipoEnvio_p;
            sqlSEL.Parameters.Add(parCodTipEnv);

            //// Codigo de la Oficina de Envio
            SqlParameter parCodOfiEnv = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            parCodOfiEnv.Value = strOficinaEnvio_p;
            sqlSEL.Parameters.Add(parCodOfiEnv);

            SqlParameter parCodCliente = new SqlParameter("@CODCLI", SqlDbType.Int);
            // @CODCLI comes from this instance's Cliente property, not from an argument, so
            // Cliente must be set before the call. Otherwise 0 is sent.
            parCodCliente.Value = intCodigocliente_l;
            sqlSEL.Parameters.Add(parCodCliente);

            //Definimos el objeto dataset
            SqlDataAdapter sqlAdapter = new SqlDataAdapter(sqlSEL);
            DataSet dsLista = new DataSet();

            //Llenamos el DataSet
            sqlAdapter.Fill(dsLista, "PRD_VALORESADICIONALES");

            return dsLista;
        }

        /*Este metodo permite registrar un nuevo valor adicional por medio de la pantalla
        de "Mantenimiento de Conceptos Adicionales"*/
        public string InsertarValorAdicional(ValorAdicional objValorAdicional_p)
        {
            // Route, product, shipment type, office, flags and code come from objValorAdicional_p.
            // IndComision is not sent by this method.
            BDAcceso objBD = new BDAcceso();
            //Obtenemos la conexion a la base de datos
            SqlConnection cnxBD = objBD.GetConnectionPVentas();

            //Declaramos el comando de sql con el procedure
            SqlCommand sqlSEL = new SqlCommand("PRD_INSERTAVALORADICIONAL", cnxBD);
            sqlSEL.CommandType = CommandType.StoredProcedure;

            // Descriptions longer than 200 characters are truncated by the parameter Size.
            SqlParameter parDesConcepto = new SqlParameter("@DESCONCEPTO", SqlDbType.VarChar, 200);
            parDesConcepto.Value = objValorAdicional_p.DescripcionConcepto;
            sqlSEL.Parameters.Add(parDesConcepto);

            SqlParameter parValConcepto = new SqlParameter("@VALCONCEPTO", SqlDbType.Float);
            // SqlDbType.Float is 64-bit, so the double value passes without loss.
            parValConcepto.Value = objValorAdicional_p.ValorConcepto;
            sqlSEL.Parameters.Add(parValConcepto);

            SqlParameter parIndCantidades = new SqlParameter("@INDCANTIDADES", SqlDbType.Bit);
            parIndCantidades.Value = objValorAdicional_p.IndCantidades;
            sqlSEL.Parameters.Add(parIndCantidades);

            SqlParameter parIndDefault = new SqlParameter("@INDDEFAULT", SqlDbType.Bit);
            parIndDefault.Value = objValorAdicional_p.IndDefault;
            sqlSEL.Parameters.Add(parIndDefault);

            SqlParameter parIndActivo = new SqlParameter("@INDACTIVO", SqlDbType.Bit);
            parIndActivo.Value = objValorAdicional_p.IndActivo;
            sqlSEL.Parameters.Add(parIndActivo);

            // Codigo del Pais de Origen
            SqlParameter parPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            parPaisOrigen.Value = objValorAdicional_p.PaisOrigen;
            sqlSEL.Parameters.Add(parPaisOrigen);

            SqlParameter parPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parPaisDestino.Value = objValorAdicional_p.PaisDestino;
            sqlSEL.Parameters.Add(parPaisDestino);

            SqlParameter parCiudadOrigen = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            parCiudadOrigen.Value = objValorAdicional_p.CiudadOrigen;
            sqlSEL.Parameters.Add(parCiudadOrigen);

            SqlParameter parProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
            parProducto.Value = objValorAdicional_p.Producto;
            sqlSEL.Parameters.Add(parProducto);

            SqlParameter parTipoEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            parTipoEnvio.Value = objValorAdicional_p.TipoEnvio;
            sqlSEL.Parameters.Add(parTipoEnvio);

            SqlParameter parCodigo = new SqlParameter("@CODCONCEPTO", SqlDbType.Int);
            parCodigo.Value = objValorAdicional_p.Codigo;
            sqlSEL.Parameters.Add(parCodigo);

            // Codigo de la oficina de origen
            SqlParameter parOfiOrigen = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            parOfiOrigen.Value = objValorAdicional_p.OficinaEnvio;
            sqlSEL.Parameters.Add(parOfiOrigen);
            // parCodigo is already in the collection, so these lines change that same parameter
            // object. Input is the default direction, and the value is the same Codigo set above.
            parCodigo.Direction = ParameterDirection.Input;
            parCodigo.Value = objValorAdicional_p.Codigo;

            // Indicador de Editar Valor
            SqlParameter parEditarValor = new SqlParameter("@INDEDITVAL", SqlDbType.Bit);
            // @INDEDITVAL and @CODCLI are read from this instance, not from objValorAdicional_p.
            // They must be set on the object the method is called on, and the argument's values
            // for them are ignored.
            parEditarValor.Value = blnEditarValor_l;
            sqlSEL.Parameters.Add(parEditarValor);

            SqlParameter parCodCliente = new SqlParameter("@CODCLI", SqlDbType.Int);
            parCodCliente.Value = intCodigocliente_l;
            sqlSEL.Parameters.Add(parCodCliente);

            //Abrimos la conexion
            cnxBD.Open();

            //Ejecutamos el comando
            sqlSEL.ExecuteNonQuery();

            //Cerramos la conexion
            cnxBD.Close();

            // Always returns an empty string. A failure shows up only as an exception from
            // ExecuteNonQuery, which leaves the method before Close runs.
            return "";
        }

        /*Este metodo permite actualizar los datos de valor adicional desde la pantalla
        de "Mantenimiento de Conceptos Adicionales"*/
        public string ActualizarValorAdicional()
        {
            // Updates the row identified by Codigo using this instance's fields. Route, product,
            // shipment type and office are not sent, so they cannot change here. Every flag is
            // sent, so an instance with unset flags writes false for each one, and a null
            // description is treated as not supplied.
            BDAcceso objBD = new BDAcceso();
            //Obtenemos la conexion a la base de datos
            SqlConnection cnxBD = objBD.GetConnectionPVentas();

            //Declaramos el comando de sql con el procedure
            SqlCommand sqlSEL = new SqlCommand("PRD_ACTUALIZAVALORADICIONAL", cnxBD);
            sqlSEL.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodigo = new SqlParameter("@CODCONCEPTO", SqlDbType.Int);
            parCodigo.Value = this.intCodigo_l;
            sqlSEL.Parameters.Add(parCodigo);

            SqlParameter parDesConcepto = new SqlParameter("@DESCONCEPTO", SqlDbType.VarChar, 200);
            parDesConcepto.Value = this.strDescripcionConcepto_l;
            sqlSEL.Parameters.Add(parDesConcepto);

            SqlParameter parValConcepto = new SqlParameter("@VALCONCEPTO", SqlDbType.Float);
            parValConcepto.Value = this.dblValorConcepto_l;
            sqlSEL.Parameters.Add(parValConcepto);

            SqlParameter parIndCantidades = new SqlParameter("@INDCANTIDADES", SqlDbType.Bit);
            parIndCantidades.Value = this.bolCantidades_l;
            sqlSEL.Parameters.Add(parIndCantidades);

            SqlParameter parIndDefault = new SqlParameter("@INDDEFAULT", SqlDbType.Bit);
            parIndDefault.Value = this.bolDefault_l;
            sqlSEL.Parameters.Add(parIndDefault);

            SqlParameter parIndActivo = new SqlParameter("@INDACTIVO", SqlDbType.Bit);
            parIndActivo.Value = this.bolActivo_l;
            sqlSEL.Parameters.Add(parIndActivo);

            SqlParameter parIndComision = new SqlParameter("@INDCOMISION", SqlDbType.Bit);
            parIndComision.Value = this.bolComision_l;
            sqlSEL.Parameters.Add(parIndComision);

            SqlParameter parEditarValor = new SqlParameter("@INDEDITVAL", SqlDbType.Bit);
            parEditarValor.Value = blnEditarValor_l;
            sqlSEL.Parameters.Add(parEditarValor);

            SqlParameter parCodCliente = new SqlParameter("@CODCLI", SqlDbType.Int);
            parCodCliente.Value = intCodigocliente_l;
            sqlSEL.Parameters.Add(parCodCliente);

            //Abrimos la conexion
            cnxBD.Open();

            //Ejecutamos el comando
            sqlSEL.ExecuteNonQuery();

            //Cerramos la conexion
            cnxBD.Close();

            // Always returns an empty string. Errors surface only as exceptions.
            return "";
        }

        /*Este metodo permite desactivar el valor adicional seleccionado en la pantalla
        "Mantenimiento de Conceptos Adicionales*/
        public string DesactivarValorAdicional()
        {
            // Codigo and IndActivo are sent as they stand. The method does not force IndActivo to
            // false, so the caller must set the value to store.
            BDAcceso objBD = new BDAcceso();
            //Obtenemos la conexion a la base de datos
            SqlConnection cnxBD = objBD.GetConnectionPVentas();

            //Declaramos el comando de sql con el procedure
            SqlCommand sqlSEL = new SqlCommand("PRD_DESACTIVAVALORADICIONAL", cnxBD);
            sqlSEL.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodigo = new SqlParameter("@CODCONCEPTO", SqlDbType.Int);
            parCodigo.Value = this.intCodigo_l;
            sqlSEL.Parameters.Add(parCodigo);

            SqlParameter parActivo = new SqlParameter("@INDACTIVO", SqlDbType.Bit);
            parActivo.Value = this.IndActivo;
            sqlSEL.Parameters.Add(parActivo);

            //Abrimos la conexion
            cnxBD.Open();

            //Ejecutamos el comando
            sqlSEL.ExecuteNonQuery();

            //Cerramos la conexion
            cnxBD.Close();

            // Always returns an empty string. Errors surface only as exceptions.
            return "";
        }

        /*Trae los datos de un valor adicional determinado, de acuerdo al código.
        Este metodo se utiliza en la pantalla de "Mantenimiento de Conceptos Adicionales".
        */
        public ValorAdicional(int intCodigoValor_p)
        {
            // Loads one concept by code through output parameters only. No result set is read.
            BDAcceso objBD = new BDAcceso();
            //Obtenemos la conexion a la base datos
            SqlConnection cnxBD = objBD.GetConnectionPVentas();

            //Objeto para ejecutar la transaccion
            //Declaramos la instruccion SQL y la conexion como parametro
            SqlCommand sqlSEL = new SqlCommand("PRD_GETDATOSVALORADICIONAL", cnxBD);
            sqlSEL.CommandType = System.Data.CommandType.StoredProcedure;

            //Parametros
            // Codigo del Valor Adicional
            SqlParameter parCodVal = new SqlParameter("@CODCONCEPTO", SqlDbType.Int);
            parCodVal.Value = intCodigoValor_p;
            sqlSEL.Parameters.Add(parCodVal);
            // Descripcion del Concepto
            SqlParameter parDesCon = new SqlParameter("@DESCONCEPTO", SqlDbType.VarChar, 200);
            // Output strings are capped at the parameter Size: 200 characters for the description,
            // and 3 for the country and city codes.
            parDesCon.Direction = System.Data.ParameterDirection.Output;
            sqlSEL.Parameters.Add(parDesCon);
            // Valor del Concepto
            SqlParameter parValCon = new SqlParameter("@VALCONCEPTO", SqlDbType.Float);
            parValCon.Direction = System.Data.ParameterDirection.Output;
            sqlSEL.Parameters.Add(parValCon);
            // Indicador de Cantidades
            SqlParameter parIndCan = new SqlParameter("@INDCANTIDADES", SqlDbType.Bit);
            parIndCan.Direction = System.Data.ParameterDirection.Output;
            sqlSEL.Parameters.Add(parIndCan);
            // Indicador de Default
            SqlParameter parIndDef = new SqlParameter("@INDDEFAULT", SqlDbType.Bit);
            parIndDef.Direction = System.Data.ParameterDirection.Output;
            sqlSEL.Parameters.Add(parIndDef);
            // Indicador de Activo
            SqlParameter parIndAct = new SqlParameter("@INDACTIVO", SqlDbType.Bit);
            parIndAct.Direction = System.Data.ParameterDirection.Output;
            sqlSEL.Parameters.Add(parIndAct);

            // Codigo del Pais de Origen
            SqlParameter parPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            parPaisOrigen.Direction = System.Data.ParameterDirection.Output;
            sqlSEL.Parameters.Add(parPaisOrigen);
            // Codigo del Pais Destino
            SqlParameter parPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parPaisDestino.Direction = System.Data.ParameterDirection.Output;
            sqlSEL.Parameters.Add(parPaisDestino);
            // Codigo de la Ciudad Origen
            SqlParameter parCiudadOrigen = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            parCiudadOrigen.Direction = System.Data.ParameterDirection.Output;
            sqlSEL.Parameters.Add(parCiudadOrigen);

            // Codigo del Producto
            SqlParameter parCodPrd = new SqlParameter("@CODPRD", SqlDbType.Int);
            parCodPrd.Direction = System.Data.ParameterDirection.Output;
            sqlSEL.Parameters.Add(parCodPrd);
            // Codigo del Tipo de Envio
            SqlParameter parCodTipEnv = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            parCodTipEnv.Direction = System.Data.ParameterDirection.Output;
            sqlSEL.Parameters.Add(parCodTipEnv);
            // Indicador de Editar Valor
            SqlParameter parEditarValor = new SqlParameter("@INDEDITVAL", SqlDbType.Bit);
            parEditarValor.Direction = System.Data.ParameterDirection.Output;
            sqlSEL.Parameters.Add(parEditarValor);

            //Abrimos la conexion
            cnxBD.Open();

            //Ejecutamos el comando
            sqlSEL.ExecuteNonQuery();

            //Cerramos la conexion
            cnxBD.Close();

            //Asignamos los valores obtenidos del procedimiento
            intCodigo_l = intCodigoValor_p;
            // Outputs are read only after ExecuteNonQuery. Closing the connection first is fine
            // because the values are already stored in the parameter objects. OficinaEnvio,
            // IndComision and Cliente are not returned, so they keep their initial values: an
            // empty string, false and 0.
            strDescripcionConcepto_l = parDesCon.Value.ToString();
            dblValorConcepto_l = System.Convert.ToDouble(parValCon.Value);
            this.IndCantidades = System.Convert.ToBoolean(parIndCan.Value);
            this.IndDefault = System.Convert.ToBoolean(parIndDef.Value);
            this.IndActivo = System.Convert.ToBoolean(parIndAct.Value);
            this.strPaisOrigen_l = System.Convert.ToString(parPaisOrigen.Value);
            this.strPaisDestino_l = System.Convert.ToString(parPaisDestino.Value);
            this.strCiudadOrigen_l = System.Convert.ToString(parCiudadOrigen.Value);
            this.intProducto_l = System.Convert.ToInt32(parCodPrd.Value);
            this.intTipoEnvio_l = System.Convert.ToInt32(parCodTipEnv.Value);
            this.blnEditarValor_l = System.Convert.ToBoolean(parEditarValor.Value);
        }
    }
}
