/*
 * Loads, saves and lists commission and cost percentages for one office and destination country,
 * using stored procedures on the connection that BDAcceso.GetConnectionPVentas returns. The two
 * loading constructors send the office code, the office's country as origin, the route's
 * destination and the office's regional, then copy four float output parameters into fields. The
 * three-argument constructor also sends a product code to the _EXT procedures. Callers change
 * values through the properties, then call Actualizar or Actualizar_ext to write the fields back.
 * The static methods return listings in a DataSet table named GEN_PARAMETROSOFICINA.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Clases.Productos;

namespace BRIDEVEL.Clases.Administracion
{
	/// <summary>
	/// Summary description for ParametrosOficina.
	/// </summary>
	public class ParametrosOficina
	{
		
		//Atributos
		private Oficina objOficina_l;
		/// <summary>
		/// Only PaisDestino of this route is ever sent; the origin country comes from the office's
		/// Pais instead.
		/// </summary>
		private Ruta objRuta_l;
        /// <summary>
        /// Its Codigo is sent only by the three-argument constructor and Actualizar_ext; the other
        /// calls ignore it.
        /// </summary>
        private Producto objProducto_l;
		private double dblPrcComisionPeso_l;
		private double dblPrcComisionDomicilio_l;
		private double dblPrcCostoTaquilla_l;
		private double dblPrcCostoDomicilio_l;
        private double dblComisionSeguros_l;
        private double dblComisionOtros_l;

        //Properties
        public Oficina OficinaParametro
        {
            set { this.objOficina_l = value; }
            get { return this.objOficina_l; }
        }

        public Producto ProductoParametro
        {
            set { this.objProducto_l = value; }
            get { return this.objProducto_l; }
        }

        public double ComisionPeso
        {
            set { this.dblPrcComisionPeso_l = value; }
            get { return this.dblPrcComisionPeso_l; }
        }

        public double ComisionDomicilio
        {
            set { this.dblPrcComisionDomicilio_l = value; }
            get { return this.dblPrcComisionDomicilio_l; }
        }

        public double CostoTaquilla
        {
            set { this.dblPrcCostoTaquilla_l = value; }
            get { return this.dblPrcCostoTaquilla_l; }
        }

        public double CostoDomicilio
        {
            set { this.dblPrcCostoDomicilio_l = value; }
            get { return this.dblPrcCostoDomicilio_l; }
        }

        public Ruta RutaParametro
        {
            set { this.objRuta_l = value; }
            get { return this.objRuta_l; }
        }

		/// <summary>
		/// Creates empty Oficina, Ruta and Producto objects with every amount at 0 and does no
		/// database work; the caller must fill in the codes and values before saving.
		/// </summary>
		public ParametrosOficina()
		{  
            objOficina_l = new Oficina();
            objRuta_l = new Ruta();
            objProducto_l = new Producto();
		}


        public double ComisionSeguros
        {
            set { this.dblComisionSeguros_l = value; }
            get { return this.dblComisionSeguros_l; }
        }
         
        public double ComisionOtros
        {
            set { this.dblComisionOtros_l = value; }
            get { return this.dblComisionOtros_l; }
        }

		/// <summary>
		/// Output values are only available after ExecuteNonQuery returns, so the fields are copied
		/// after the connection has been closed.
		/// </summary>
		public ParametrosOficina(Oficina objOficina_p,Ruta objRuta_p)
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD_l = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection objConn_l = objBD_l.GetConnectionPVentas();
            SqlCommand objComm_l = new SqlCommand("GEN_GETPARAMETROSOFICINA", objConn_l);
            objComm_l.CommandType = CommandType.StoredProcedure;

			// The NVarChar sizes are 6 for the office code, 3 for country codes and 5 for the
			// regional, and SqlClient cuts a longer input value to that size when it sends it.
			SqlParameter param1 = new SqlParameter("@CODOFI", SqlDbType.NVarChar,6);
			param1.Value = objOficina_p.Codigo;
			objComm_l.Parameters.Add(param1);

			SqlParameter param2 = new SqlParameter("@CODPAIORI",SqlDbType.NVarChar,3);
			param2.Value = objOficina_p.Pais.Codigo;
			objComm_l.Parameters.Add(param2);

			SqlParameter param3 = new SqlParameter("@CODPAIDES",SqlDbType.NVarChar,3);
			param3.Value = objRuta_p.PaisDestino;
			objComm_l.Parameters.Add(param3);

            SqlParameter param4 = new SqlParameter("@CODREG",SqlDbType.NVarChar,5);
			param4.Value = objOficina_p.Regional.Codigo;
			objComm_l.Parameters.Add(param4);

			SqlParameter param5 = new SqlParameter("@PRCCOMPES",SqlDbType.Float);
			param5.Direction = System.Data.ParameterDirection.Output;
			objComm_l.Parameters.Add(param5);

			SqlParameter param6 = new SqlParameter("@PRCCOMDOM",SqlDbType.Float);
			param6.Direction = System.Data.ParameterDirection.Output;
			objComm_l.Parameters.Add(param6);

            SqlParameter param7 = new SqlParameter("@PRCCOSTAQ", SqlDbType.Float);
			param7.Direction = System.Data.ParameterDirection.Output;
			objComm_l.Parameters.Add(param7);

            SqlParameter param8 = new SqlParameter("@PRCCOSDOM", SqlDbType.Float);
			param8.Direction = System.Data.ParameterDirection.Output;
			objComm_l.Parameters.Add(param8);

			objConn_l.Open();
			objComm_l.ExecuteNonQuery();
			objConn_l.Close();

            objOficina_l = objOficina_p;
            objRuta_l = objRuta_p;
            dblPrcComisionPeso_l = System.Convert.ToDouble(param5.Value);
            dblPrcComisionDomicilio_l = System.Convert.ToDouble(param6.Value);
            dblPrcCostoTaquilla_l = System.Convert.ToDouble(param7.Value);
            dblPrcCostoDomicilio_l = System.Convert.ToDouble(param8.Value);
		}

		public ParametrosOficina(Oficina objOficina_p,Ruta objRuta_p, Producto objProducto_p)
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD_l = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection objConn_l = objBD_l.GetConnectionPVentas();
			SqlCommand objComm_l = new SqlCommand("GEN_GETPARAMETROSOFICINA_EXT", objConn_l);
			objComm_l.CommandType = CommandType.StoredProcedure;

			SqlParameter param1 = new SqlParameter("@CODOFI",SqlDbType.NVarChar,6);
			param1.Value = objOficina_p.Codigo;
			objComm_l.Parameters.Add(param1);

			SqlParameter param2 = new SqlParameter("@CODPAIORI",SqlDbType.NVarChar,3);
			param2.Value = objOficina_p.Pais.Codigo;
			objComm_l.Parameters.Add(param2);

			SqlParameter param3 = new SqlParameter("@CODPAIDES",SqlDbType.NVarChar,3);
			param3.Value = objRuta_p.PaisDestino;
			objComm_l.Parameters.Add(param3);

			SqlParameter param4 = new SqlParameter("@CODREG",SqlDbType.NVarChar,5);
			param4.Value = objOficina_p.Regional.Codigo;
			objComm_l.Parameters.Add(param4);

			SqlParameter param5 = new SqlParameter("@CODPRD",SqlDbType.Int);
			param5.Value = objProducto_p.Codigo;
			objComm_l.Parameters.Add(param5);

			// The outputs move to param6 through param9 because param5 holds the product key; the
			// reads at the end follow that shift.
			SqlParameter param6 = new SqlParameter("@PRCCOMPES",SqlDbType.Float);
			param6.Direction = System.Data.ParameterDirection.Output;
			objComm_l.Parameters.Add(param6);

			SqlParameter param7 = new SqlParameter("@PRCCOMDOM",SqlDbType.Float);
			param7.Direction = System.Data.ParameterDirection.Output;
			objComm_l.Parameters.Add(param7);

			SqlParameter param8 = new SqlParameter("@PRCCOSTAQ",SqlDbType.Float);
			param8.Direction = System.Data.ParameterDirection.Output;
			objComm_l.Parameters.Add(param8);

			SqlParameter param9 = new SqlParameter("@PRCCOSDOM",SqlDbType.Float);
			param9.Direction = System.Data.ParameterDirection.Output;
			objComm_l.Parameters.Add(param9);

			objConn_l.Open();
			objComm_l.ExecuteNonQuery();
			objConn_l.Close();

            objOficina_l = objOficina_p;
            objRuta_l = objRuta_p;
            objProducto_l = objProducto_p;
            dblPrcComisionPeso_l = System.Convert.ToDouble(param6.Value);
            dblPrcComisionDomicilio_l = System.Convert.ToDouble(param7.Value);
            dblPrcCostoTaquilla_l = System.Convert.ToDouble(param8.Value);
            dblPrcCostoDomicilio_l = System.Convert.ToDouble(param9.Value);

		}

		/// <summary>
		/// The connection is never opened here because SqlDataAdapter.Fill opens a closed
		/// connection for the query and closes it again afterwards.
		/// </summary>
		public static DataSet TraerListadoParametros(string strOficina_p)
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD_l = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection objConn_l = objBD_l.GetConnectionPVentas();
            SqlCommand objComm_l = new SqlCommand("GEN_GETLISTADOPARAMETROSOFICINA", objConn_l);
			objComm_l.CommandType = CommandType.StoredProcedure;

			SqlParameter param1 = new SqlParameter("@CODOFI",SqlDbType.NVarChar,6);
			param1.Value = strOficina_p;
			objComm_l.Parameters.Add(param1);

			SqlDataAdapter objAdapter_l = new SqlDataAdapter(objComm_l);
			DataSet objDataset_l = new DataSet();
			objAdapter_l.Fill(objDataset_l, "GEN_PARAMETROSOFICINA"); 
			return objDataset_l;
		}

		/// <summary>
		/// The rows go into the same table name as the basic listing, so callers read either result
		/// in the same way.
		/// </summary>
		public static DataSet TraerListadoParametros_ext(string strOficina_p)
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD_l = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection objConn_l = objBD_l.GetConnectionPVentas();
			SqlCommand objComm_l = new SqlCommand("GEN_GETLISTADOPARAMETROSOFICINA_EXT", objConn_l);
			objComm_l.CommandType = CommandType.StoredProcedure;

			SqlParameter param1 = new SqlParameter("@CODOFI",SqlDbType.NVarChar,6);
			param1.Value = strOficina_p;
			objComm_l.Parameters.Add(param1);

			SqlDataAdapter objAdapter_l = new SqlDataAdapter(objComm_l);
			DataSet objDataset_l = new DataSet();
			objAdapter_l.Fill(objDataset_l, "GEN_PARAMETROSOFICINA"); 
			return objDataset_l;
		}


        /// <summary>
        /// Sends the current fields under the same four keys that the two-argument constructor
        /// reads, so property changes made before the call are what get stored; product, insurance
        /// and other commissions are left out.
        /// </summary>
        public void Actualizar()
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD_l = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection objConn_l = objBD_l.GetConnectionPVentas();
			SqlCommand objComm_l = new SqlCommand("GEN_ACTUALIZARPARAMETROSOFICINA",objConn_l);
            objComm_l.CommandType = CommandType.StoredProcedure;

			SqlParameter param1 = new SqlParameter("@CODOFI",SqlDbType.NVarChar,6);
			param1.Value = objOficina_l.Codigo;
			objComm_l.Parameters.Add(param1);

			SqlParameter param2 = new SqlParameter("@CODPAIORI",SqlDbType.NVarChar,3);
			param2.Value = objOficina_l.Pais.Codigo;
			objComm_l.Parameters.Add(param2);

			SqlParameter param3 = new SqlParameter("@CODPAIDES",SqlDbType.NVarChar,3);
			param3.Value = objRuta_l.PaisDestino;
			objComm_l.Parameters.Add(param3);

			SqlParameter param4 = new SqlParameter("@CODREG",SqlDbType.NVarChar,5);
			param4.Value = objOficina_l.Regional.Codigo;
			objComm_l.Parameters.Add(param4);

			SqlParameter param5 = new SqlParameter("@PRCCOMPES",SqlDbType.Float);
			param5.Value = dblPrcComisionPeso_l;
			objComm_l.Parameters.Add(param5);

			SqlParameter param6 = new SqlParameter("@PRCCOMDOM",SqlDbType.Float);
			param6.Value = dblPrcComisionDomicilio_l;
			objComm_l.Parameters.Add(param6);

            SqlParameter param7 = new SqlParameter("@PRCCOSTAQ", SqlDbType.Float);
			param7.Value = dblPrcCostoTaquilla_l;
			objComm_l.Parameters.Add(param7);

            SqlParameter param8 = new SqlParameter("@PRCCOSDOM", SqlDbType.Float);
			param8.Value = dblPrcCostoDomicilio_l;
			objComm_l.Parameters.Add(param8);
                        
			// The connection is closed on both paths, inside the try on success and in the catch
			// before the exception is rethrown, and it is disposed only after success.
			objConn_l.Open();
			try
			{
                objComm_l.ExecuteNonQuery();
				objConn_l.Close();
			}
			catch(Exception ex)
			{
				objConn_l.Close();
				throw ex;
			}
			objConn_l.Dispose();
        }

		/// <summary>
		/// Saves through the _EXT procedure with the product code and all six amounts, and is the
		/// only method that writes ComisionSeguros and ComisionOtros.
		/// </summary>
		public void Actualizar_ext()
		{
			BRIDEVEL.Componentes.BD.BDAcceso objBD_l = new BRIDEVEL.Componentes.BD.BDAcceso();
			SqlConnection objConn_l = objBD_l.GetConnectionPVentas();
			SqlCommand objComm_l = new SqlCommand("GEN_ACTUALIZARPARAMETROSOFICINA_EXT",objConn_l);
			objComm_l.CommandType = CommandType.StoredProcedure;

			SqlParameter param1 = new SqlParameter("@CODOFI",SqlDbType.NVarChar,6);
			param1.Value = objOficina_l.Codigo;
			objComm_l.Parameters.Add(param1);

			SqlParameter param2 = new SqlParameter("@CODPAIORI",SqlDbType.NVarChar,3);
			param2.Value = objOficina_l.Pais.Codigo;
			objComm_l.Parameters.Add(param2);

			SqlParameter param3 = new SqlParameter("@CODPAIDES",SqlDbType.NVarChar,3);
			param3.Value = objRuta_l.PaisDestino;
			objComm_l.Parameters.Add(param3);

			// @CODPRD is added before @CODREG here; with CommandType.StoredProcedure SqlClient
			// matches parameters by name, so the order of Add calls does not matter.
			SqlParameter param4 = new SqlParameter("@CODPRD",SqlDbType.Int);
			param4.Value = objProducto_l.Codigo;
			objComm_l.Parameters.Add(param4);

			SqlParameter param5 = new SqlParameter("@CODREG",SqlDbType.NVarChar,5);
			param5.Value = objOficina_l.Regional.Codigo;
			objComm_l.Parameters.Add(param5);

			SqlParameter param6 = new SqlParameter("@PRCCOMPES",SqlDbType.Float);
			param6.Value = dblPrcComisionPeso_l;
			objComm_l.Parameters.Add(param6);

			SqlParameter param7 = new SqlParameter("@PRCCOMDOM",SqlDbType.Float);
			param7.Value = dblPrcComisionDomicilio_l;
			objComm_l.Parameters.Add(param7);

			SqlParameter param8 = new SqlParameter("@PRCCOSTAQ",SqlDbType.Float);
			param8.Value = dblPrcCostoTaquilla_l;
			objComm_l.Parameters.Add(param8);

			SqlParameter param9 = new SqlParameter("@PRCCOSDOM",SqlDbType.Float);
			param9.Value = dblPrcCostoDomicilio_l;
			objComm_l.Parameters.Add(param9);

            SqlParameter param10 = new SqlParameter("@COMSEGU", SqlDbType.Float);
            param10.Value = dblComisionSeguros_l;
            objComm_l.Parameters.Add(param10);
                       
            SqlParameter param11 = new SqlParameter("@COMOTROS", SqlDbType.Float);
            param11.Value = dblComisionOtros_l;
            objComm_l.Parameters.Add(param11);
                       

			objConn_l.Open();
			try
			{
				objComm_l.ExecuteNonQuery();
				objConn_l.Close();
			}
			catch(Exception ex)
			{
				objConn_l.Close();
				throw ex;
			}
			objConn_l.Dispose();
		}
		}
}
