/*
 * Reads, inserts, updates and deletes the rate of a product for a route by calling stored
 * procedures over the connection from BDAcceso.GetConnectionPVentas, and looks up the maximum
 * weight a route allows. The constructor with arguments fetches one rate and fills the inherited
 * price fields from output parameters. Adicionar, Actualizar, Eliminar and EliminarAll send the
 * object's current field values, so the route fields must be set first, either by that constructor
 * or through the setters after the empty constructor. Each method builds its own connection
 * instead of sharing one, and the static methods need no instance.
 */
#region INCLUDES

using System;
using System.Data;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;

#endregion

namespace BraneTro.Clases.Productos
{
	/// <summary>
	/// Clase que representa la tarifa de un producto para una ruta
	/// </summary>
	public class Tarifa:TarifaBasica
	{
		#region ELEMENTOS DE ENCAPSULACION
		private string strPaisOrigen_l;
		public string PaisOrigen
		{
			get{return strPaisOrigen_l;}
			set{strPaisOrigen_l = value;}
		}
		public string PaisDestino
		{
			get{return strPaisDestino_l;}
			set{strPaisDestino_l = value;}
		}
		private string strPaisDestino_l;

		public string Ciudad
		{
			get{return strCiudad_l;}
			set{strCiudad_l = value;}
		}
		private string strCiudad_l;
        public int Producto
		{
			get{return intProducto_l;}
			set{intProducto_l = value;}
		}
		private int intProducto_l;

		public int TipoEnvio
		{
			get{return intTipoEnvio_l;}
			set{intTipoEnvio_l = value;}
		}
		private int intTipoEnvio_l;
		#endregion

		/// <summary>
		/// Metodo constructor de la clase
		/// </summary>
		public Tarifa()
		{
		}

		/// <summary>
		/// Runs PRD_GETTARIFA for the given key plus the maximum weight, then copies the three
		/// output parameters into ValorUnidad, ValorFraccionAdicional and Observaciones. The
		/// arguments are also stored in the fields, so the object can then be passed straight to
		/// Actualizar or Eliminar.
		/// </summary>
		public Tarifa(string strPaisOrigen_p, string strPaisDestino_p, string strCiudadOrigen_p, int intProducto_p, int intTipoEnvio_p, double dblPesoMax_p)
		{
			strPaisOrigen_l = strPaisOrigen_p;
			strPaisDestino_l = strPaisDestino_p;
			strCiudad_l = strCiudadOrigen_p;
			intProducto_l = intProducto_p;
			intTipoEnvio_l = intTipoEnvio_p;
			PesoMaximo = dblPesoMax_p;
			BDAcceso objBDAcceso_l = new BDAcceso();
			SqlConnection objConexion_l = objBDAcceso_l.GetConnectionPVentas();
			SqlCommand objComando_l = new SqlCommand("PRD_GETTARIFA",objConexion_l);
			objComando_l.CommandType = CommandType.StoredProcedure;

			// The code parameters are declared with size 3, so SqlClient sends only the first
			// three characters of a longer code.
			SqlParameter parCodPaisOrigen = new SqlParameter("@CODPAIORI",SqlDbType.VarChar,3);
			parCodPaisOrigen.Value = strPaisOrigen_p;
			objComando_l.Parameters.Add(parCodPaisOrigen);

			SqlParameter parCodPaisDestino = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
			parCodPaisDestino.Value = strPaisDestino_p;
			objComando_l.Parameters.Add(parCodPaisDestino);

			SqlParameter parCodCiudadOrigen = new SqlParameter("@CODCIUORI",SqlDbType.VarChar,3);
			parCodCiudadOrigen.Value = strCiudadOrigen_p;
			objComando_l.Parameters.Add(parCodCiudadOrigen);

			SqlParameter parCodProducto = new SqlParameter("@CODPRD",SqlDbType.Int);
			parCodProducto.Value = intProducto_p;
			objComando_l.Parameters.Add(parCodProducto);

			SqlParameter parCodTipoEnvio = new SqlParameter("@CODTIPENV",SqlDbType.Int);
			parCodTipoEnvio.Value = intTipoEnvio_p;
			objComando_l.Parameters.Add(parCodTipoEnvio);

			SqlParameter parPesoMax = new SqlParameter("@PESMAX",SqlDbType.Float);
			parPesoMax.Value = dblPesoMax_p;
			objComando_l.Parameters.Add(parPesoMax);

			// The next three parameters are outputs; the procedure fills them during
			// ExecuteNonQuery and they are read only after the call returns.
			SqlParameter parValorUni = new SqlParameter("@VALUNI",SqlDbType.Float);
			parValorUni.Direction = ParameterDirection.Output;
			objComando_l.Parameters.Add(parValorUni);

			SqlParameter parValorUniAdi = new SqlParameter("@VALUNIADI",SqlDbType.Float);
			parValorUniAdi.Direction = ParameterDirection.Output;
			objComando_l.Parameters.Add(parValorUniAdi);

			// A variable-length output parameter needs an explicit size; 100 is the most
			// characters of observation text that can come back.
			SqlParameter parObsTar = new SqlParameter("@OBSTAR",SqlDbType.VarChar,100);
			parObsTar.Direction = ParameterDirection.Output;
			objComando_l.Parameters.Add(parObsTar);

			// The connection is opened only after every parameter has been added, and it is closed
			// before any output value is read, because output values stay on the parameter
			// objects.
			objConexion_l.Open();
			objComando_l.ExecuteNonQuery();
			objConexion_l.Close();
			strPaisOrigen_l = strPaisOrigen_p;
            strPaisDestino_l = strPaisDestino_p;
			strCiudad_l = strCiudadOrigen_p;
			intProducto_l = intProducto_p;
			intTipoEnvio_l = intTipoEnvio_p;
			PesoMaximo = dblPesoMax_p;
			ValorUnidad = System.Convert.ToDouble(parValorUni.Value.ToString());
			ValorFraccionAdicional = System.Convert.ToDouble(parValorUniAdi.Value.ToString());
			Observaciones = parObsTar.Value.ToString();

		}

		/// <summary>
		/// Inserts the rate with PRD_INSERTARTARIFA, sending the key fields plus PesoMaximo,
		/// ValorUnidad, ValorFraccionAdicional and Observaciones as plain input parameters.
		/// </summary>
		public void Adicionar()
		{
			BDAcceso objBDAcceso_l = new BDAcceso();
			SqlConnection objConexion_l = objBDAcceso_l.GetConnectionPVentas();
			SqlCommand objComando_l = new SqlCommand("PRD_INSERTARTARIFA",objConexion_l);
			objComando_l.CommandType = CommandType.StoredProcedure;

			SqlParameter parCodPaisOrigen = new SqlParameter("@CODPAIORI",SqlDbType.VarChar,3);
			parCodPaisOrigen.Value = strPaisOrigen_l;
			objComando_l.Parameters.Add(parCodPaisOrigen);

			SqlParameter parCodPaisDestino = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
			parCodPaisDestino.Value = strPaisDestino_l;
			objComando_l.Parameters.Add(parCodPaisDestino);

			SqlParameter parCodCiudadOrigen = new SqlParameter("@CODCIUORI",SqlDbType.VarChar,3);
			parCodCiudadOrigen.Value = strCiudad_l;
			objComando_l.Parameters.Add(parCodCiudadOrigen);

			SqlParameter parCodProducto = new SqlParameter("@CODPRD",SqlDbType.Int);
			parCodProducto.Value = intProducto_l;
			objComando_l.Parameters.Add(parCodProducto);

			SqlParameter parCodTipoEnvio = new SqlParameter("@CODTIPENV",SqlDbType.Int);
			parCodTipoEnvio.Value = intTipoEnvio_l;
			objComando_l.Parameters.Add(parCodTipoEnvio);

			SqlParameter parPesoMax = new SqlParameter("@PESMAX",SqlDbType.Float);
			// PesoMaximo and the price values come from the TarifaBasica base class, so they must
			// be set through its properties before this call.
			parPesoMax.Value = PesoMaximo;
			objComando_l.Parameters.Add(parPesoMax);

			SqlParameter parValorUni = new SqlParameter("@VALUNI",SqlDbType.Float);
			parValorUni.Value = ValorUnidad;
			objComando_l.Parameters.Add(parValorUni);

			SqlParameter parValorUniAdi = new SqlParameter("@VALUNIADI",SqlDbType.Float);
			parValorUniAdi.Value = ValorFraccionAdicional;
			objComando_l.Parameters.Add(parValorUniAdi);

			SqlParameter parObsTar = new SqlParameter("@OBSTAR",SqlDbType.VarChar,100);
			parObsTar.Value = Observaciones;
			objComando_l.Parameters.Add(parObsTar);

			objConexion_l.Open();
			// The transaction is started on the already opened connection and attached to the
			// command; a command on a connection with an open transaction must carry that
			// transaction or ExecuteNonQuery fails.
			SqlTransaction objTrans_l = objConexion_l.BeginTransaction();
			objComando_l.Transaction = objTrans_l;
			try
			{
				objComando_l.ExecuteNonQuery();
				objTrans_l.Commit();
				objConexion_l.Close();
			}
			catch(Exception objErrorComando_l)
			{
				// On any error the insert is rolled back and the connection closed before the same
				// exception object is thrown again to the caller.
				objTrans_l.Rollback();
				objConexion_l.Close();
				throw objErrorComando_l;
			}

		}

		/// <summary>
		/// Updates the rate with PRD_ACTUALIZARTARIFA. It sends the same nine parameters as
		/// Adicionar and uses the same transaction, rollback and rethrow pattern; only the
		/// procedure name differs.
		/// </summary>
		public void Actualizar()
		{
			BDAcceso objBDAcceso_l = new BDAcceso();
			SqlConnection objConexion_l = objBDAcceso_l.GetConnectionPVentas();
			SqlCommand objComando_l = new SqlCommand("PRD_ACTUALIZARTARIFA",objConexion_l);
			objComando_l.CommandType = CommandType.StoredProcedure;

			SqlParameter parCodPaisOrigen = new SqlParameter("@CODPAIORI",SqlDbType.VarChar,3);
			parCodPaisOrigen.Value = strPaisOrigen_l;
			objComando_l.Parameters.Add(parCodPaisOrigen);

			SqlParameter parCodPaisDestino = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
			parCodPaisDestino.Value = strPaisDestino_l;
			objComando_l.Parameters.Add(parCodPaisDestino);

			SqlParameter parCodCiudadOrigen = new SqlParameter("@CODCIUORI",SqlDbType.VarChar,3);
			parCodCiudadOrigen.Value = strCiudad_l;
			objComando_l.Parameters.Add(parCodCiudadOrigen);

			SqlParameter parCodProducto = new SqlParameter("@CODPRD",SqlDbType.Int);
			parCodProducto.Value = intProducto_l;
			objComando_l.Parameters.Add(parCodProducto);

			SqlParameter parCodTipoEnvio = new SqlParameter("@CODTIPENV",SqlDbType.Int);
			parCodTipoEnvio.Value = intTipoEnvio_l;
			objComando_l.Parameters.Add(parCodTipoEnvio);

			SqlParameter parPesoMax = new SqlParameter("@PESMAX",SqlDbType.Float);
			parPesoMax.Value = PesoMaximo;
			objComando_l.Parameters.Add(parPesoMax);

			SqlParameter parValorUni = new SqlParameter("@VALUNI",SqlDbType.Float);
			parValorUni.Value = ValorUnidad;
			objComando_l.Parameters.Add(parValorUni);

			SqlParameter parValorUniAdi = new SqlParameter("@VALUNIADI",SqlDbType.Float);
			parValorUniAdi.Value = ValorFraccionAdicional;
			objComando_l.Parameters.Add(parValorUniAdi);

			SqlParameter parObsTar = new SqlParameter("@OBSTAR",SqlDbType.VarChar,100);
			parObsTar.Value = Observaciones;
			objComando_l.Parameters.Add(parObsTar);

			objConexion_l.Open();
			SqlTransaction objTrans_l = objConexion_l.BeginTransaction();
			objComando_l.Transaction = objTrans_l;
			try
			{
				objComando_l.ExecuteNonQuery();
				objTrans_l.Commit();
				objConexion_l.Close();
			}
			catch(Exception objErrorComando_l)
			{
				objTrans_l.Rollback();
				objConexion_l.Close();
				throw objErrorComando_l;
			}

		}

		/// <summary>
		/// Deletes a single rate with PRD_ELIMINARTARIFA and no transaction. The connection is
		/// closed only when ExecuteNonQuery succeeds.
		/// </summary>
		public void Eliminar()
		{
			BDAcceso objBDAcceso_l = new BDAcceso();
			SqlConnection objConexion_l = objBDAcceso_l.GetConnectionPVentas();
			SqlCommand objComando_l = new SqlCommand("PRD_ELIMINARTARIFA",objConexion_l);
			objComando_l.CommandType = CommandType.StoredProcedure;

			SqlParameter parCodPaisOrigen = new SqlParameter("@CODPAIORI",SqlDbType.VarChar,3);
			parCodPaisOrigen.Value = strPaisOrigen_l;
			objComando_l.Parameters.Add(parCodPaisOrigen);

			SqlParameter parCodPaisDestino = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
			parCodPaisDestino.Value = strPaisDestino_l;
			objComando_l.Parameters.Add(parCodPaisDestino);

			SqlParameter parCodCiudadOrigen = new SqlParameter("@CODCIUORI",SqlDbType.VarChar,3);
			parCodCiudadOrigen.Value = strCiudad_l;
			objComando_l.Parameters.Add(parCodCiudadOrigen);

			SqlParameter parCodProducto = new SqlParameter("@CODPRD",SqlDbType.Int);
			parCodProducto.Value = intProducto_l;
			objComando_l.Parameters.Add(parCodProducto);

			SqlParameter parCodTipoEnvio = new SqlParameter("@CODTIPENV",SqlDbType.Int);
			parCodTipoEnvio.Value = intTipoEnvio_l;
			objComando_l.Parameters.Add(parCodTipoEnvio);

			// PesoMaximo is sent here as part of the key, so a route with several maximum-weight
			// rows is matched down to one weight band.
			SqlParameter parPesoMax = new SqlParameter("@PESMAX",SqlDbType.Float);
			parPesoMax.Value = PesoMaximo;
			objComando_l.Parameters.Add(parPesoMax);

			objConexion_l.Open();
			objComando_l.ExecuteNonQuery();
			objConexion_l.Close();
		}//fin de eliminar

		public void EliminarAll()
		{
			BDAcceso objBDAcceso_l = new BDAcceso();
			SqlConnection objConexion_l = objBDAcceso_l.GetConnectionPVentas();
			SqlCommand objComando_l = new SqlCommand("PRD_ELIMINARTARIFAS_ALL",objConexion_l);
			objComando_l.CommandType = CommandType.StoredProcedure;

			
			SqlParameter parCodPaisOrigen = new SqlParameter("@CODPAIORI",SqlDbType.VarChar,3);
			parCodPaisOrigen.Value = strPaisOrigen_l;
			objComando_l.Parameters.Add(parCodPaisOrigen);

			SqlParameter parCodPaisDestino = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
			parCodPaisDestino.Value = strPaisDestino_l;
			objComando_l.Parameters.Add(parCodPaisDestino);

			SqlParameter parCodCiudadOrigen = new SqlParameter("@CODCIUORI",SqlDbType.VarChar,3);
			parCodCiudadOrigen.Value = strCiudad_l;
			objComando_l.Parameters.Add(parCodCiudadOrigen);

			SqlParameter parCodProducto = new SqlParameter("@CODPRD",SqlDbType.Int);
			parCodProducto.Value = intProducto_l;
			objComando_l.Parameters.Add(parCodProducto);

			SqlParameter parCodTipoEnvio = new SqlParameter("@CODTIPENV",SqlDbType.Int);
			parCodTipoEnvio.Value = intTipoEnvio_l;
			objComando_l.Parameters.Add(parCodTipoEnvio);

			objConexion_l.Open();
			objComando_l.ExecuteNonQuery();
			objConexion_l.Close();
		}//fin de eliminar


		//------------------------------------------------------------------------
		/// <summary>
		/// Traer el listado de tarifas para todos los productos
		/// </summary>
		/// <returns>Dataset con el listado de tarifas</returns>
		public static DataSet TraerListadoTarifas()
		{
			// Returns the full rate list without needing an instance.
			BDAcceso objBDAcceso_l = new BDAcceso();
			SqlConnection objConexion_l = objBDAcceso_l.GetConnectionPVentas();
			// The adapter is built from a bare procedure name and CommandType is left at its
			// default of Text, so the name is sent as a text batch that runs the procedure with no
			// parameters.
			SqlDataAdapter objAdaptador_l = new SqlDataAdapter("PRD_GETLISTADOTARIFAS",objConexion_l);
			DataSet objDataSet_l = new DataSet();
			// Fill opens the closed connection itself and closes it again afterwards; the rows are
			// placed in a table named PRD_TARIFAS inside the returned DataSet.
			objAdaptador_l.Fill(objDataSet_l,"PRD_TARIFAS");
			return objDataSet_l;
		}//fin de traer el listado de tarifas

		/// <summary>
		/// Traer el peso maximo permitido para tarifa (Ruta ciudad-ciudad)
		/// </summary>
		/// <param name="strPaisOrigen_p"></param>
		/// <param name="strPaisDestino_p"></param>
		/// <param name="strCiudadOrigen_p"></param>
		/// <param name="intProducto_p"></param>
		/// <param name="intTipoEnvio_p"></param>
		/// <returns>El peso maximo para una tarifa determinada</returns>
		public static double PesoMaximoPermitido(string strPaisOrigen_p,
			string strPaisDestino_p,
			string strCiudadOrigen_p,
			int intProducto_p,
			int intTipoEnvio_p)
		{
			// Asks PRD_PESOMAXIMOTARIFA for the largest weight allowed on an origin country and
			// city, destination country, product and shipping type. For example, an output of 30
			// is returned as 30.0.
			BDAcceso objBDAcceso_l = new BDAcceso();
			SqlConnection objConexion_l = objBDAcceso_l.GetConnectionPVentas();
			SqlCommand objComando_l = new SqlCommand("PRD_PESOMAXIMOTARIFA",objConexion_l);
			objComando_l.CommandType = CommandType.StoredProcedure;

			SqlParameter parCodPaisOrigen = new SqlParameter("@CODPAIORI",SqlDbType.VarChar,3);
			parCodPaisOrigen.Value = strPaisOrigen_p;
			objComando_l.Parameters.Add(parCodPaisOrigen);

			SqlParameter parCodPaisDestino = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
			parCodPaisDestino.Value = strPaisDestino_p;
			objComando_l.Parameters.Add(parCodPaisDestino);

			SqlParameter parCodCiudadOrigen = new SqlParameter("@CODCIUORI",SqlDbType.VarChar,3);
			parCodCiudadOrigen.Value = strCiudadOrigen_p;
			objComando_l.Parameters.Add(parCodCiudadOrigen);

			SqlParameter parCodProducto = new SqlParameter("@CODPRD",SqlDbType.Int);
			parCodProducto.Value = intProducto_p;
			objComando_l.Parameters.Add(parCodProducto);

			SqlParameter parCodTipoEnvio = new SqlParameter("@CODTIPENV",SqlDbType.Int);
			parCodTipoEnvio.Value = intTipoEnvio_p;
			objComando_l.Parameters.Add(parCodTipoEnvio);


			// @PESMAX is output-only here, unlike the constructor, where it is an input.
			SqlParameter parPesoMaximo = new SqlParameter("@PESMAX",SqlDbType.Float);
			parPesoMaximo.Direction = ParameterDirection.Output;
			objComando_l.Parameters.Add(parPesoMaximo);

			objConexion_l.Open();
			objComando_l.ExecuteNonQuery();
			objConexion_l.Close();

            // DBNull in the output means the procedure found no rate for the route. This becomes
            // an ApplicationException, so callers never receive a default value.
            if (parPesoMaximo.Value == DBNull.Value)
                throw new ApplicationException("No existen tarifas para esta ruta/producto");

			// The value is converted through its text form, in the same way as in the constructor.
			return System.Convert.ToDouble(parPesoMaximo.Value.ToString());

		}//Fin Peso Maximo Permitido

        /// <summary>
        /// A second lookup through PRD_PESOMAXIMOTARIFACOR1 that identifies the route by origin
        /// office and destination country and city instead of origin country and city. The
        /// intCodigoCliente_p argument is not added to the command.
        /// </summary>
        public static double PesoMaximoPermitido(int intCodigoCliente_p,
                                                 int intProducto_p, int intTipoEnvio_p,
                                                 string strOficinaOrigen_p,
                                                 string strPaisDestino_p, string strCiudadDestino_p)
        {
            BDAcceso objBDAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objBDAcceso_l.GetConnectionPVentas();
            SqlCommand objComando_l = new SqlCommand("PRD_PESOMAXIMOTARIFACOR1", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
            parCodProducto.Value = intProducto_p;
            objComando_l.Parameters.Add(parCodProducto);

            SqlParameter parCodTipoEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            parCodTipoEnvio.Value = intTipoEnvio_p;
            objComando_l.Parameters.Add(parCodTipoEnvio);

            // Office codes are declared with size 6, twice the size of the country and city codes.
            SqlParameter parCodOficinaOrigen = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            parCodOficinaOrigen.Value = strOficinaOrigen_p;
            objComando_l.Parameters.Add(parCodOficinaOrigen);

            SqlParameter parCodPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            parCodPaisDestino.Value = strPaisDestino_p;
            objComando_l.Parameters.Add(parCodPaisDestino);

            SqlParameter parCodCiudadDestino = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            parCodCiudadDestino.Value = strCiudadDestino_p;
            objComando_l.Parameters.Add(parCodCiudadDestino);

            SqlParameter parPesoMaximo = new SqlParameter("@PESMAX", SqlDbType.Float);
            parPesoMaximo.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(parPesoMaximo);

            objConexion_l.Open();
            objComando_l.ExecuteNonQuery();
            objConexion_l.Close();

            // Handles a missing rate in the same way as the other overload: DBNull becomes an
            // ApplicationException with the same message.
            if (parPesoMaximo.Value == DBNull.Value)
                throw new ApplicationException("No existen tarifas para esta ruta/producto");

            return System.Convert.ToDouble(parPesoMaximo.Value.ToString());

        }//Fin Peso Maximo Permitido

	}//Fin de la clase
}//Fin de namespace
