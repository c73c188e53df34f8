/*
 * Holds a freight percentage plus weight and delivery commission and ticket-office and delivery
 * cost percentages for a route within a regional, and moves them to and from the database through
 * stored procedures. The (Ruta, Regional) constructor reads all five percentages as output
 * parameters keyed by route origin, route destination and regional code. ActualizarParametro
 * writes the current field values back under those same keys. Of the static methods,
 * calcularValorFlete turns a quantity into a freight amount using only the freight percentage, and
 * TraerListadoParametrosRuta lists the parameter rows for an origin and destination pair. Unlike
 * the office parameters, the origin country here comes from the route itself.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
namespace BraneTro.Clases.Administracion
{
    /// <summary>
    /// Estructura para almacenamiento de parametros del la ruta por oficina
    /// </summary>
    public class ParametrosRuta
    {
        //Estructura de la ruta
        private Ruta objRuta_l;
        //Estructura Regional
        private Regional objRegional_l; 

        /// <summary>
        /// Supplies PaisOrigen and PaisDestino, the first two keys for the constructor and for
        /// ActualizarParametro.
        /// </summary>
        public Ruta RutaParametro
        {
            get { return objRuta_l; }
            set { objRuta_l = value; }
        }

        /// <summary>
        /// Supplies the regional Codigo, the third key. TraerListadoParametrosRuta does not filter
        /// by regional.
        /// </summary>
        public Regional RegionalParametro
        {
            get { return objRegional_l; }
            set { objRegional_l = value; }
        }

        /// <summary>
        /// Porcentaje de Flete
        /// </summary>
        private double dblPorcentajeFlete_l = 0;

        /// <summary>
        /// Porcentaje de comision por peso
        /// </summary>
        private double dblPrcComisionPeso_l = 0;

        /// <summary>
        /// Porcentaje de comision por domicilio
        /// </summary>
        private double dblPrcComisionDomicilio_l = 0;

        /// <summary>
        /// Porcentaje por costo de taquilla
        /// </summary>
        private double dblPrcCostoTaquilla_l = 0;

        /// <summary>
        /// Porcentaje de costo por domicilio
        /// </summary>
        private double dblPrcCostoDomicilio_l = 0;


        /// <summary>
        /// Propiedad para el porcentaje del flete
        /// </summary>
        public double PorcentajeFlete
        {
            get { return dblPorcentajeFlete_l; }
            set { dblPorcentajeFlete_l = value; }
        }

        /// <summary>
        /// Propiedad para el porcentaje de comision por peso
        /// </summary>
        public double PrcComisionPeso
        {
            get { return dblPrcComisionPeso_l; }
            set { dblPrcComisionPeso_l = value; }
        }

        /// <summary>
        /// Propiedad para el porcentaje de comison por 
        /// domicilio
        /// </summary>
        public double PrcComisionDomicilio
        {
            get { return dblPrcComisionDomicilio_l; }
            set { dblPrcComisionDomicilio_l = value; }
        }

        /// <summary>
        /// Propiedad para el refunciamiento de porcentaje
        /// de costo por taquilla
        /// </summary>
        public double PrcCostoTaquilla
        {
            get { return dblPrcCostoTaquilla_l; }
            set { dblPrcCostoTaquilla_l = value; }
        }

        /// <summary>
        /// Propiedad para el refunciamiento del porcentaje 
        /// de costo por domicilo
        /// </summary>
        public double PrcCostoDomicilio
        {
            get { return dblPrcCostoDomicilio_l; }
            set { dblPrcCostoDomicilio_l = value; }
        }

        /// <summary>
        /// Constructor por defecto - VACIO
        /// </summary>
        public ParametrosRuta()
        {
            // Creating empty route and regional objects lets a caller fill them through the
            // properties and then call ActualizarParametro.
            objRuta_l = new Ruta();
            objRegional_l = new Regional();
            dblPorcentajeFlete_l = 0;
        }

        /// <summary>
        /// Constructor de la clase - retorna los porcentajes 
        /// de parametros por ruta y regional
        /// </summary>
        /// <param name="objRuta_p">Estructura de la ruta</param>
        /// <param name="objRegional_p">Estructura de la regional</param>
        public ParametrosRuta(Ruta objRuta_p, Regional objRegional_p)
        {
            // The passed route and regional objects are kept, so a later ActualizarParametro
            // writes back under the same three keys that were read.
            BDAcceso objBdAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objBdAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("GEN_GETPARAMETRORUTA", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            // These are VarChar here, while the office parameters use NVarChar for the same names.
            // With explicit sizes, longer codes are cut to 3, 3 and 5 characters.
            SqlParameter objPrmPaisOrigen_l = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            objPrmPaisOrigen_l.Value = objRuta_p.PaisOrigen;
            objComando_l.Parameters.Add(objPrmPaisOrigen_l);

            SqlParameter objPrmPaisDestino_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objPrmPaisDestino_l.Value = objRuta_p.PaisDestino;
            objComando_l.Parameters.Add(objPrmPaisDestino_l);

            SqlParameter objPrmReg_l = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            objPrmReg_l.Value = objRegional_p.Codigo;
            objComando_l.Parameters.Add(objPrmReg_l);

            SqlParameter objPrmPrcFlt = new SqlParameter("@PRCFLT", SqlDbType.Float);
            objPrmPrcFlt.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(objPrmPrcFlt);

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

            this.objRuta_l = objRuta_p;
            this.objRegional_l = objRegional_p;
            this.dblPorcentajeFlete_l = Convert.ToDouble(objPrmPrcFlt.Value.ToString());
            this.dblPrcComisionPeso_l = Convert.ToDouble(objPrmPrcComisionPeso.Value.ToString());
            this.dblPrcComisionDomicilio_l = Convert.ToDouble(objPrmPrcComisionDomicilio.Value.ToString());
            this.dblPrcCostoTaquilla_l = Convert.ToDouble(objPrmPrcCostoTaquilla.Value.ToString());
            this.dblPrcCostoDomicilio_l = Convert.ToDouble(objPrmPrcCostoDomicilio.Value.ToString());
        }


        public static double calcularValorFlete(double floLibras_p, string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p)
        {
            BDAcceso objBdAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objBdAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("GEN_GETPARAMETRORUTA_FLETE", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter objPrmPaisOrigen_l = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            objPrmPaisOrigen_l.Value = strPaisOrigen_p;
            objComando_l.Parameters.Add(objPrmPaisOrigen_l);

            SqlParameter objPrmPaisDestino_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objPrmPaisDestino_l.Value = strPaisDestino_p;
            objComando_l.Parameters.Add(objPrmPaisDestino_l);

            SqlParameter objPrmReg_l = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            objPrmReg_l.Value = strRegional_p;
            objComando_l.Parameters.Add(objPrmReg_l);

            SqlParameter objPrmPrcFlt = new SqlParameter("@PRCFLT", SqlDbType.Float);
            objPrmPrcFlt.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(objPrmPrcFlt);

            objConexion_l.Open();
            objComando_l.ExecuteNonQuery();
            objConexion_l.Close();

            double dblPrcFlt_l = Convert.ToDouble(objPrmPrcFlt.Value.ToString());

            return floLibras_p * dblPrcFlt_l / 100;
        }

        /// <summary>
        /// Actualizar el parametro de una ruta
        /// </summary>
        public void ActualizarParametro()
        {
            // RutaParametro and RegionalParametro must be non-null. The parameters are built
            // before the connection opens, so a null there throws without touching the database.
            BDAcceso objBdAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objBdAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("GEN_ACTUALIZARPARAMETRORUTA", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter objPrmPaisOrigen_l = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            objPrmPaisOrigen_l.Value = objRuta_l.PaisOrigen;
            objComando_l.Parameters.Add(objPrmPaisOrigen_l);

            SqlParameter objPrmPaisDestino_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objPrmPaisDestino_l.Value = objRuta_l.PaisDestino;
            objComando_l.Parameters.Add(objPrmPaisDestino_l);

            SqlParameter objPrmReg_l = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            objPrmReg_l.Value = objRegional_l.Codigo;
            objComando_l.Parameters.Add(objPrmReg_l);

            SqlParameter objPrmPrcFlt = new SqlParameter("@PRCFLT", SqlDbType.Float);
            objPrmPrcFlt.Value = dblPorcentajeFlete_l;
            objComando_l.Parameters.Add(objPrmPrcFlt);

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
            objComando_l.ExecuteNonQuery();
            objConexion_l.Close();
        }

        /// <summary>
        /// Metodo para traer un conjunto de datos de la ruta
        /// filtrado por otra ruta
        /// </summary>
        /// <param name="objRuta_p">Estructura de la ruta</param>
        /// <returns>Regresa un conjunto de datos</returns>
        public static DataSet TraerListadoParametrosRuta(Ruta objRuta_p)
        {
            // Lists parameter rows filtered only by origin and destination country, with no
            // regional key, into a table named GEN_PARAMETROSRUTA. Fill opens and closes the
            // connection itself.
            BDAcceso objBdAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objBdAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("GEN_GETLISTADOPARAMETROSRUTA", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter objPrmPaisOrigen_l = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            objPrmPaisOrigen_l.Value = objRuta_p.PaisOrigen;
            objComando_l.Parameters.Add(objPrmPaisOrigen_l);

            SqlParameter objPrmPaisDestino_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            objPrmPaisDestino_l.Value = objRuta_p.PaisDestino;
            objComando_l.Parameters.Add(objPrmPaisDestino_l);

            SqlDataAdapter objAdaptador_l = new SqlDataAdapter(objComando_l);
            DataSet objDatos_l = new DataSet();
            objAdaptador_l.Fill(objDatos_l, "GEN_PARAMETROSRUTA");
            return objDatos_l;
        }
    }
}
