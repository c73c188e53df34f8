/*
 * Holds the weight and delivery commission percentages and the ticket-office and delivery cost
 * percentages for one office and destination country, and moves them to and from the database
 * through stored procedures. The constructors that take an office and a route run a read procedure
 * and fill the percentages from its output parameters. Passing a product as well switches to the
 * _EXT procedure and adds the product code as a key. Actualizar and Actualizar_ext write the
 * current field values back under the same keys: office code, office country as origin, route
 * destination country and office regional code. The _ext form also sends the product code and two
 * extra commissions. The static listing methods return the parameter rows of one office code as a
 * DataSet.
 */
using System;
using System.Data;
using BraneTro.Clases.Productos;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
namespace BraneTro.Clases.Administracion
{
    /// <summary>
    /// Clase que maneja los parametros por oficina
    /// </summary>
    public class ParametrosOficina
    {
        /// <summary>
        /// Estructura que almacena la oficina
        /// </summary>
        private Oficina objOficina_l;

        /// <summary>
        /// Only PaisDestino of this route is used, as the destination key of reads and updates. The
        /// origin country always comes from the office's Pais, never from the route.
        /// </summary>
        private Ruta objRuta_l;

        public Ruta RutaParametro
        {
            get { return objRuta_l; }
            set { objRuta_l = value; }
        }

        private Producto objProducto_l;

        /// <summary>
        /// Propiedad de lectura y escritura a la oficina
        /// </summary>
        public Oficina OficinaParametro
        {
            get { return objOficina_l; }
            set { objOficina_l = value; }
        }

        /// <summary>
        /// Lectura y escritura del producto
        /// </summary>
        public Producto ProductoParametro
        {
            get { return objProducto_l; }
            set { objProducto_l = value; }
        }


        /// <summary>
        /// Porcentaje de comision por peso
        /// </summary>
        private double dblPrcComisionPeso_l;

        /// <summary>
        /// Porcentaje de comision por domicilio
        /// </summary>
        private double dblPrcComisionDomicilio_l;

        /// <summary>
        /// Porcentaje por costo de taquilla
        /// </summary>
        private double dblPrcCostoTaquilla_l;

        /// <summary>
        /// Porcentaje de costo por domicilio
        /// </summary>
        private double dblPrcCostoDomicilio_l;

        /// <summary>
        /// Propiedad para la estructura de comision por peso
        /// </summary>
        public double ComisionPeso
        {
            get { return dblPrcComisionPeso_l; }
            set { dblPrcComisionPeso_l = value; }
        }

        /// <summary>
        /// Propiedad para la estructura de comision por domicilio
        /// </summary>
        public double ComisionDomicilio
        {
            get { return dblPrcComisionDomicilio_l; }
            set { dblPrcComisionDomicilio_l = value; }
        }

        /// <summary>
        /// Propiedad para la estructura de costo por taquilla
        /// </summary>
        public double CostoTaquilla
        {
            get { return dblPrcCostoTaquilla_l; }
            set { dblPrcCostoTaquilla_l = value; }
        }

        /// <summary>
        /// Propiedad para la estructura de costo por domicilio
        /// </summary>
        public double CostoDomicilio
        {
            get { return dblPrcCostoDomicilio_l; }
            set { dblPrcCostoDomicilio_l = value; }
        }

        /// <summary>
        /// Constructor del la clase vacia
        /// </summary>
        public ParametrosOficina()
        {
            // Creating empty related objects lets a caller fill the office, route and product
            // through the properties and then call an update method. The percentages start at 0.
            objOficina_l = new Oficina();
            objRuta_l = new Ruta();
            objProducto_l = new Producto();
        }

        private double dblComisionSeguros_l;

        public double ComisionSeguros
        {
            get { return dblComisionSeguros_l; }
            set { dblComisionSeguros_l = value; }
        }

        private double dblComisionOtros_l;

        public double ComisionOtros
        {
            get { return dblComisionOtros_l; }
            set { dblComisionOtros_l = value; }
        }


        /// <summary>
        /// Loads the four percentages for one office and destination. The office supplies its code,
        /// its country (as origin) and its regional code, and the route supplies only its
        /// destination country. This overload does not run the parameterless constructor, so
        /// ProductoParametro stays null until assigned.
        /// </summary>
        public ParametrosOficina(Oficina objOficina_p, Ruta objRuta_p)
        {
            BDAcceso objBdAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objBdAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("GEN_GETPARAMETROSOFICINA", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            // With an explicit Size, SqlClient sends at most 6, 3, 3 and 5 characters for the
            // office, origin, destination and regional codes. Longer values are cut to those
            // lengths.
            SqlParameter objPrmOficina_l = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            objPrmOficina_l.Value = objOficina_p.Codigo;
            objComando_l.Parameters.Add(objPrmOficina_l);

            SqlParameter objPrmPaisOrigen_l = new SqlParameter("@CODPAIORI", SqlDbType.NVarChar, 3);
            objPrmPaisOrigen_l.Value = objOficina_p.Pais.Codigo;
            objComando_l.Parameters.Add(objPrmPaisOrigen_l);

            SqlParameter objPrmPaisDestino_l = new SqlParameter("@CODPAIDES", SqlDbType.NVarChar, 3);
            objPrmPaisDestino_l.Value = objRuta_p.PaisDestino;
            objComando_l.Parameters.Add(objPrmPaisDestino_l);

            SqlParameter objPrmReg_l = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
            objPrmReg_l.Value = objOficina_p.Regional.Codigo;
            objComando_l.Parameters.Add(objPrmReg_l);

            // The four percentages come back as output parameters rather than as a result set, so
            // ExecuteNonQuery is enough to obtain them.
            SqlParameter objPrmPrcComisionPeso = new SqlParameter("@PRCCOMPES", SqlDbType.Float);
            objPrmPrcComisionPeso.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(objPrmPrcComisionPeso);

            SqlParameter objPrmPrcComisionDomicilio = new SqlParameter("@PRCCOMDOM", SqlDbType.Float);
            objPrmPrcComisionDomicilio.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(objPrmPrcComisionDomicilio);

            SqlParameter objPrmPrcCostoTaquilla = new SqlParameter("@PRCCOSTAQ", SqlDbType.Float);
            objPrmPrcCostoTaquilla.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(objPrmPrcCostoTaquilla);

            SqlParameter objPrmPrcCostoDomicilio = new SqlParameter("@PRCCOSDOM", SqlDbType.Float);
            objPrmPrcCostoDomicilio.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(objPrmPrcCostoDomicilio);

            objConexion_l.Open();
            objComando_l.ExecuteNonQuery();
            // Output parameter values stay on the SqlParameter objects after execution, so they
            // can still be read once the connection is closed.
            objConexion_l.Close();

            this.objOficina_l = objOficina_p;
            this.objRuta_l = objRuta_p;
            this.dblPrcComisionPeso_l = Convert.ToDouble(objPrmPrcComisionPeso.Value);
            this.dblPrcComisionDomicilio_l = Convert.ToDouble(objPrmPrcComisionDomicilio.Value);
            this.dblPrcCostoTaquilla_l = Convert.ToDouble(objPrmPrcCostoTaquilla.Value);
            this.dblPrcCostoDomicilio_l = Convert.ToDouble(objPrmPrcCostoDomicilio.Value);
        }

        public ParametrosOficina(Oficina objOficina_p, Ruta objRuta_p, Producto objProducto_p)
        {
            BDAcceso objBdAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objBdAcceso_l.GetConnectionPVentas();
            // Same flow as the two-argument overload, but it calls the _EXT procedure, adds the
            // product key and keeps the product object. The @COMSEGU and @COMOTROS commissions are
            // still not loaded.
            SqlCommand objComando_l = new SqlCommand("GEN_GETPARAMETROSOFICINA_EXT", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter objPrmOficina_l = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            objPrmOficina_l.Value = objOficina_p.Codigo;
            objComando_l.Parameters.Add(objPrmOficina_l);

            SqlParameter objPrmPaisOrigen_l = new SqlParameter("@CODPAIORI", SqlDbType.NVarChar, 3);
            objPrmPaisOrigen_l.Value = objOficina_p.Pais.Codigo;
            objComando_l.Parameters.Add(objPrmPaisOrigen_l);

            SqlParameter objPrmPaisDestino_l = new SqlParameter("@CODPAIDES", SqlDbType.NVarChar, 3);
            objPrmPaisDestino_l.Value = objRuta_p.PaisDestino;
            objComando_l.Parameters.Add(objPrmPaisDestino_l);

            SqlParameter objPrmReg_l = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
            objPrmReg_l.Value = objOficina_p.Regional.Codigo;
            objComando_l.Parameters.Add(objPrmReg_l);

            // The product key is sent as an integer, unlike the text keys for office, countries
            // and regional.
            SqlParameter objPrmProducto_l = new SqlParameter("@CODPRD", SqlDbType.Int);
            objPrmProducto_l.Value = objProducto_p.Codigo;
            objComando_l.Parameters.Add(objPrmProducto_l);

            SqlParameter objPrmPrcComisionPeso = new SqlParameter("@PRCCOMPES", SqlDbType.Float);
            objPrmPrcComisionPeso.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(objPrmPrcComisionPeso);

            SqlParameter objPrmPrcComisionDomicilio = new SqlParameter("@PRCCOMDOM", SqlDbType.Float);
            objPrmPrcComisionDomicilio.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(objPrmPrcComisionDomicilio);

            SqlParameter objPrmPrcCostoTaquilla = new SqlParameter("@PRCCOSTAQ", SqlDbType.Float);
            objPrmPrcCostoTaquilla.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(objPrmPrcCostoTaquilla);

            SqlParameter objPrmPrcCostoDomicilio = new SqlParameter("@PRCCOSDOM", SqlDbType.Float);
            objPrmPrcCostoDomicilio.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(objPrmPrcCostoDomicilio);

            objConexion_l.Open();
            objComando_l.ExecuteNonQuery();
            objConexion_l.Close();

            this.objOficina_l = objOficina_p;
            this.objRuta_l = objRuta_p;
            this.objProducto_l = objProducto_p;
            this.dblPrcComisionPeso_l = Convert.ToDouble(objPrmPrcComisionPeso.Value);
            this.dblPrcComisionDomicilio_l = Convert.ToDouble(objPrmPrcComisionDomicilio.Value);
            this.dblPrcCostoTaquilla_l = Convert.ToDouble(objPrmPrcCostoTaquilla.Value);
            this.dblPrcCostoDomicilio_l = Convert.ToDouble(objPrmPrcCostoDomicilio.Value);
        }

        /// <summary>
        /// Metodo que trae un conjunto de datos de parametros por oficina
        /// </summary>
        /// <param name="strOficina_p">Codigo de la ofininna</param>
        /// <returns>Regresa un conjunto de datos</returns>
        public static DataSet TraerListadoParametros(string strOficina_p)
        {
            // Fill opens the closed connection itself and closes it when done, so no explicit Open
            // is needed. The result is placed in a table named GEN_PARAMETROSOFICINA inside the
            // returned DataSet.
            BDAcceso objBdAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objBdAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("GEN_GETLISTADOPARAMETROSOFICINA", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter objPrmOficina_l = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            objPrmOficina_l.Value = strOficina_p;
            objComando_l.Parameters.Add(objPrmOficina_l);

            SqlDataAdapter objAdaptador_l = new SqlDataAdapter(objComando_l);
            DataSet objDatos_l = new DataSet();
            objAdaptador_l.Fill(objDatos_l, "GEN_PARAMETROSOFICINA");
            return objDatos_l;
        }


        public static DataSet TraerListadoParametros_ext(string strOficina_p)
        {
            BDAcceso objBdAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objBdAcceso_l.GetConnectionPVentas();
            // Same listing as TraerListadoParametros, but from the _EXT procedure. It is loaded
            // under the same table name, GEN_PARAMETROSOFICINA.
            SqlCommand objComando_l = new SqlCommand("GEN_GETLISTADOPARAMETROSOFICINA_EXT", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter objPrmOficina_l = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            objPrmOficina_l.Value = strOficina_p;
            objComando_l.Parameters.Add(objPrmOficina_l);

            SqlDataAdapter objAdaptador_l = new SqlDataAdapter(objComando_l);
            DataSet objDatos_l = new DataSet();
            objAdaptador_l.Fill(objDatos_l, "GEN_PARAMETROSOFICINA");
            return objDatos_l;
        }

        /// <summary>
        /// Metodo que actualiza un parametro por oficina
        /// </summary>
        public void Actualizar()
        {
            // The office, its Pais and Regional, and the route must all be non-null. All
            // parameters are built before the connection opens, so a null there throws before the
            // database is touched.
            BDAcceso objBdAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objBdAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("GEN_ACTUALIZARPARAMETROSOFICINA", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter objPrmOficina_l = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            objPrmOficina_l.Value = objOficina_l.Codigo;
            objComando_l.Parameters.Add(objPrmOficina_l);

            SqlParameter objPrmPaisOrigen_l = new SqlParameter("@CODPAIORI", SqlDbType.NVarChar, 3);
            objPrmPaisOrigen_l.Value = objOficina_l.Pais.Codigo;
            objComando_l.Parameters.Add(objPrmPaisOrigen_l);

            SqlParameter objPrmPaisDestino_l = new SqlParameter("@CODPAIDES", SqlDbType.NVarChar, 3);
            objPrmPaisDestino_l.Value = objRuta_l.PaisDestino;
            objComando_l.Parameters.Add(objPrmPaisDestino_l);

            SqlParameter objPrmReg_l = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
            objPrmReg_l.Value = objOficina_l.Regional.Codigo;
            objComando_l.Parameters.Add(objPrmReg_l);

            // These use the same parameter names as the read procedure, but as inputs carrying the
            // current field values instead of outputs.
            SqlParameter objPrmPrcComisionPeso = new SqlParameter("@PRCCOMPES", SqlDbType.Float);
            objPrmPrcComisionPeso.Value = dblPrcComisionPeso_l;
            objComando_l.Parameters.Add(objPrmPrcComisionPeso);

            SqlParameter objPrmPrcComisionDomicilio = new SqlParameter("@PRCCOMDOM", SqlDbType.Float);
            objPrmPrcComisionDomicilio.Value = dblPrcComisionDomicilio_l;
            objComando_l.Parameters.Add(objPrmPrcComisionDomicilio);

            SqlParameter objPrmPrcCostoTaquilla = new SqlParameter("@PRCCOSTAQ", SqlDbType.Float);
            objPrmPrcCostoTaquilla.Value = dblPrcCostoTaquilla_l;
            objComando_l.Parameters.Add(objPrmPrcCostoTaquilla);

            SqlParameter objPrmPrcCostoDomicilio = new SqlParameter("@PRCCOSDOM", SqlDbType.Float);
            objPrmPrcCostoDomicilio.Value = dblPrcCostoDomicilio_l;
            objComando_l.Parameters.Add(objPrmPrcCostoDomicilio);

            objConexion_l.Open();
            // The connection is closed on both success and failure, and the caught exception is
            // thrown again to the caller.
            try
            {
                objComando_l.ExecuteNonQuery();
                objConexion_l.Close();
            }
            catch (Exception ex_p)
            {
                objConexion_l.Close();
                throw ex_p;
            }
            // Reached only when the command succeeded, since the catch block rethrows.
            objConexion_l.Dispose();
        }



        public void Actualizar_ext()
        {
            BDAcceso objBdAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objBdAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("GEN_ACTUALIZARPARAMETROSOFICINA_EXT", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter objPrmOficina_l = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            objPrmOficina_l.Value = objOficina_l.Codigo;
            objComando_l.Parameters.Add(objPrmOficina_l);

            SqlParameter objPrmPaisOrigen_l = new SqlParameter("@CODPAIORI", SqlDbType.NVarChar, 3);
            objPrmPaisOrigen_l.Value = objOficina_l.Pais.Codigo;
            objComando_l.Parameters.Add(objPrmPaisOrigen_l);

            SqlParameter objPrmPaisDestino_l = new SqlParameter("@CODPAIDES", SqlDbType.NVarChar, 3);
            objPrmPaisDestino_l.Value = objRuta_l.PaisDestino;
            objComando_l.Parameters.Add(objPrmPaisDestino_l);

            // This is added before @CODREG, unlike in the other methods. Stored-procedure
            // parameters are bound by name, so the order of the Add calls has no effect.
            SqlParameter objPrmProducto_l = new SqlParameter("@CODPRD", SqlDbType.Int);
            objPrmProducto_l.Value = objProducto_l.Codigo;
            objComando_l.Parameters.Add(objPrmProducto_l);

            SqlParameter objPrmReg_l = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
            objPrmReg_l.Value = objOficina_l.Regional.Codigo;
            objComando_l.Parameters.Add(objPrmReg_l);

            SqlParameter objPrmPrcComisionPeso = new SqlParameter("@PRCCOMPES", SqlDbType.Float);
            objPrmPrcComisionPeso.Value = dblPrcComisionPeso_l;
            objComando_l.Parameters.Add(objPrmPrcComisionPeso);

            SqlParameter objPrmPrcComisionDomicilio = new SqlParameter("@PRCCOMDOM", SqlDbType.Float);
            objPrmPrcComisionDomicilio.Value = dblPrcComisionDomicilio_l;
            objComando_l.Parameters.Add(objPrmPrcComisionDomicilio);

            SqlParameter objPrmPrcCostoTaquilla = new SqlParameter("@PRCCOSTAQ", SqlDbType.Float);
            objPrmPrcCostoTaquilla.Value = dblPrcCostoTaquilla_l;
            objComando_l.Parameters.Add(objPrmPrcCostoTaquilla);

            SqlParameter objPrmPrcCostoDomicilio = new SqlParameter("@PRCCOSDOM", SqlDbType.Float);
            objPrmPrcCostoDomicilio.Value = dblPrcCostoDomicilio_l;
            objComando_l.Parameters.Add(objPrmPrcCostoDomicilio);

            // These two values come only from the ComisionSeguros and ComisionOtros setters,
            // because no read in this class fills them.
            SqlParameter objPrmPrcCostoSeguros = new SqlParameter("@COMSEGU", SqlDbType.Float);
            objPrmPrcCostoSeguros.Value = dblComisionSeguros_l;
            objComando_l.Parameters.Add(objPrmPrcCostoSeguros);

            SqlParameter objPrmPrcCostoOtros = new SqlParameter("@COMOTROS", SqlDbType.Float);
            objPrmPrcCostoOtros.Value = dblComisionOtros_l;
            objComando_l.Parameters.Add(objPrmPrcCostoOtros);

            objConexion_l.Open();
            try
            {
                objComando_l.ExecuteNonQuery();
                objConexion_l.Close();
            }
            catch (Exception ex_p)
            {
                objConexion_l.Close();
                throw ex_p;
            }
            objConexion_l.Dispose();
        }
    }
}
