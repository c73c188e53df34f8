/*
 * Loads, saves and lists freight and commission percentages for a route, given by its origin and
 * destination countries, within a regional, using stored procedures on the sales database. The
 * two-argument constructor reads five float outputs from GEN_GETPARAMETRORUTA into fields. Callers
 * edit the values through the properties, and ActualizarParametro writes them back under the same
 * three keys. calcularValorFlete reads only the freight percentage through its own procedure and
 * applies it to a weight. TraerListadoParametrosRuta returns the rows for a country pair.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace BRIDEVEL.Clases.Administracion
{
	/// <summary>
	/// Summary description for ParametrosRuta.
	/// </summary>
	public class ParametrosRuta
	{
		//Atributos
		private Ruta objRuta_l;
		/// <summary>
		/// Its Codigo is a key in every call except the listing, which filters by the two countries
		/// alone.
		/// </summary>
		private Regional objRegional_l;
		private double dblPorcentajeFlete_l;
		private double dblPrcComisionPeso_l;
		private double dblPrcComisionDomicilio_l;
		private double dblPrcCostoTaquilla_l;
		private double dblPrcCostoDomicilio_l;

		//Property
		public Ruta RutaParametro
		{
			set {this.objRuta_l = value;}
		    get {return this.objRuta_l;}
		}

		public Regional RegionalParametro
		{
			set {this.objRegional_l = value;}
			get {return this.objRegional_l;}
		}

		public double PorcentajeFlete
		{
			set {this.dblPorcentajeFlete_l = value;}
			get {return this.dblPorcentajeFlete_l;}
		}

		public double PrcComisionPeso
		{
			set {this.dblPrcComisionPeso_l = value;}
			get {return this.dblPrcComisionPeso_l;}
		}

		public double PrcComisionDomicilio
		{
			set {this.dblPrcComisionDomicilio_l = value;}
			get {return this.dblPrcComisionDomicilio_l;}
		}

		public double PrcCostoTaquilla
		{
			set {this.dblPrcCostoTaquilla_l = value;}
			get {return this.dblPrcCostoTaquilla_l;}
		}

		public double PrcCostoDomicilio
		{
			set {this.dblPrcCostoDomicilio_l = value;}
			get {return this.dblPrcCostoDomicilio_l;}
		}
		/// <summary>
		/// Builds an empty route and regional with every percentage at 0 and does no database work;
		/// the codes must be set before ActualizarParametro is called.
		/// </summary>
		public ParametrosRuta()
		{
			objRuta_l  = new Ruta();
			objRegional_l = new Regional();
			dblPorcentajeFlete_l = 0;
		}

		/// <summary>
		/// Unlike the office parameters, these keys are VarChar and the origin comes from the route
		/// itself.
		/// </summary>
		public ParametrosRuta(Ruta objRuta_p,Regional objRegional_p)
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD_l = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection objConn_l = objBD_l.GetConnectionPVentas();
            SqlCommand objComm_l = new SqlCommand("GEN_GETPARAMETRORUTA", objConn_l);
			objComm_l.CommandType = CommandType.StoredProcedure;

			SqlParameter param1 = new SqlParameter("@CODPAIORI",SqlDbType.VarChar,3);
			param1.Value = objRuta_p.PaisOrigen;
			objComm_l.Parameters.Add(param1);
		    
			SqlParameter param2 = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
			param2.Value = objRuta_p.PaisDestino;
			objComm_l.Parameters.Add(param2);
		    
			SqlParameter param3 = new SqlParameter("@CODREG",SqlDbType.VarChar,5);
			param3.Value = objRegional_p.Codigo;
			objComm_l.Parameters.Add(param3);

			SqlParameter param4 = new SqlParameter("@PRCFLT",SqlDbType.Float);
			param4.Direction = ParameterDirection.Output;
			objComm_l.Parameters.Add(param4);
		    
			SqlParameter param5 = new SqlParameter("@PRCCOMPES",SqlDbType.Float);
			param5.Direction = ParameterDirection.Output;
			objComm_l.Parameters.Add(param5);
		    
			SqlParameter param6 = new SqlParameter("@PRCCOMDOM",SqlDbType.Float);
			param6.Direction = ParameterDirection.Output;
			objComm_l.Parameters.Add(param6);
		    
			SqlParameter param7 = new SqlParameter("@PRCCOSTAQ",SqlDbType.Float);
			param7.Direction = ParameterDirection.Output;
			objComm_l.Parameters.Add(param7);
		    
			SqlParameter param8 = new SqlParameter("@PRCCOSDOM",SqlDbType.Float);
			param8.Direction = ParameterDirection.Output;
			objComm_l.Parameters.Add(param8);
		    
			objConn_l.Open();
			objComm_l.ExecuteNonQuery();
			objConn_l.Close();

            objRuta_l = objRuta_p;
            objRegional_l = objRegional_p;
            dblPorcentajeFlete_l = System.Convert.ToDouble(param4.Value.ToString());
            dblPrcComisionPeso_l = System.Convert.ToDouble(param5.Value.ToString());
            dblPrcComisionDomicilio_l = System.Convert.ToDouble(param6.Value.ToString());
            dblPrcCostoTaquilla_l = System.Convert.ToDouble(param7.Value.ToString());
            dblPrcCostoDomicilio_l = System.Convert.ToDouble(param8.Value.ToString());
		}
		    		    
		public static double calcularValorFlete(double floLibras_p, string strPaisOrigen_p, string strPaisDestino_p, string strRegional_p)
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD_l = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection objConn_l = objBD_l.GetConnectionPVentas();
            SqlCommand objComm_l = new SqlCommand("GEN_GETPARAMETRORUTA_FLETE", objConn_l);
			objComm_l.CommandType = CommandType.StoredProcedure;

			SqlParameter param1 = new SqlParameter("@CODPAIORI",SqlDbType.VarChar,3);
			param1.Value = strPaisOrigen_p;
			objComm_l.Parameters.Add(param1);
		    
			SqlParameter param2 = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
			param2.Value = strPaisDestino_p;
			objComm_l.Parameters.Add(param2);
		    
			SqlParameter param3 = new SqlParameter("@CODREG",SqlDbType.VarChar,5);
			param3.Value = strRegional_p;
			objComm_l.Parameters.Add(param3);

			SqlParameter param4 = new SqlParameter("@PRCFLT",SqlDbType.Float);
			param4.Direction = ParameterDirection.Output;
			objComm_l.Parameters.Add(param4);
		    
			objConn_l.Open();
			objComm_l.ExecuteNonQuery();
			objConn_l.Close();

			double dblFactorFlete_l = System.Convert.ToDouble(param4.Value.ToString());
			return (floLibras_p * dblFactorFlete_l) / 100;

		}

		/// <summary>
		/// Sends all five fields, keyed by the current route countries and regional; the connection
		/// is open only around ExecuteNonQuery.
		/// </summary>
		public void ActualizarParametro()
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD_l = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection objConn_l = objBD_l.GetConnectionPVentas();
           
            SqlCommand objComm_l = new SqlCommand("GEN_ACTUALIZARPARAMETRORUTA",objConn_l);
			objComm_l.CommandType = CommandType.StoredProcedure;

			SqlParameter param1 = new SqlParameter("@CODPAIORI",SqlDbType.VarChar,3);
			param1.Value = objRuta_l.PaisOrigen;
			objComm_l.Parameters.Add(param1);

			SqlParameter param2 = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
			param2.Value = objRuta_l.PaisDestino;
			objComm_l.Parameters.Add(param2);

			SqlParameter param3 = new SqlParameter("@CODREG",SqlDbType.VarChar,5);
			param3.Value = objRegional_l.Codigo;
			objComm_l.Parameters.Add(param3);

			SqlParameter param4 = new SqlParameter("@PRCFLT",SqlDbType.Float);
			param4.Value = dblPorcentajeFlete_l;
			objComm_l.Parameters.Add(param4);

			SqlParameter param5 = new SqlParameter("@PRCCOMPES",SqlDbType.Float);
			param5.Value = dblPrcComisionPeso_l;
			objComm_l.Parameters.Add(param5);

			SqlParameter param6 = new SqlParameter("@PRCCOMDOM",SqlDbType.Float);
			param6.Value = dblPrcComisionDomicilio_l;
			objComm_l.Parameters.Add(param6);

			SqlParameter param7 = new SqlParameter("@PRCCOSTAQ",SqlDbType.Float);
			param7.Value = dblPrcCostoTaquilla_l;
			objComm_l.Parameters.Add(param7);

			SqlParameter param8 = new SqlParameter("@PRCCOSDOM",SqlDbType.Float);
			param8.Value = dblPrcCostoDomicilio_l;
			objComm_l.Parameters.Add(param8);


            objConn_l.Open();
			objComm_l.ExecuteNonQuery();
			objConn_l.Close();

		}

		/// <summary>
		/// No regional is sent, so the rows are filtered by country pair only; Fill opens and
		/// closes the connection itself.
		/// </summary>
		public static DataSet TraerListadoParametrosRuta(Ruta objRuta_p)
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD_l = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection objConn_l = objBD_l.GetConnectionPVentas();
            SqlCommand objComm_l = new SqlCommand("GEN_GETLISTADOPARAMETROSRUTA",objConn_l);
			objComm_l.CommandType = CommandType.StoredProcedure;

			SqlParameter param1 = new SqlParameter("@CODPAIORI", SqlDbType.VarChar,3);
			param1.Value = objRuta_p.PaisOrigen;
			objComm_l.Parameters.Add(param1);

			SqlParameter param2 = new SqlParameter("@CODPAIDES", SqlDbType.VarChar,3);
			param2.Value = objRuta_p.PaisDestino;
			objComm_l.Parameters.Add(param2);

			SqlDataAdapter objAdapter_l = new SqlDataAdapter(objComm_l);
			DataSet objDataset_l = new DataSet();
			objAdapter_l.Fill(objDataset_l,"GEN_PARAMETROSRUTA"); 
			return objDataset_l;
		}
	}
}
