/*
 * Reads and writes corporate tariff rows through stored procedures, on the connection that
 * BDAcceso.GetConnectionPVentas returns, and fills or sends the weight, value, cost and remark
 * properties inherited from TarifaBasica. A tariff is addressed by client, product, shipping type,
 * origin office, destination country, destination city and maximum weight. The seven-argument
 * constructor loads one tariff by these values and also receives its origin country and city.
 * Adicionar, Actualizar and the instance Eliminar send whatever the fields currently hold, so the
 * object must be filled first. The static methods list, check, range-delete and look up the weight
 * limit without any instance state, and each method builds its own BDAcceso and connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Productos
{
	/// <summary>
	/// Adds the routing and client identifiers of a corporate tariff to the pricing values kept by
	/// TarifaBasica. It also holds the fixed-tariff flag that the write and delete procedures
	/// receive.
	/// </summary>
	public class TarifaCorporativa : TarifaBasica
	{

		int intCliente_l;
		int intProducto_l;
		int intTipoEnvio_l;
		/// <summary>
		/// Origin country and city are filled only from the constructor's output parameters. No
		/// write or delete method here sends them.
		/// </summary>
		string strPaisOrigen_l;
		string strCiudadOrigen_l;
		/// <summary>
		/// Origin office and destination country and city are the string parts of the key. They are
		/// sized VarChar 6, 3 and 3 in every command.
		/// </summary>
		string strOficinaOrigen_l;
		string strPaisDestino_l;
		string strCiudadDestino_l;
		bool blnTarifaFija_l;

		public int Cliente
		{
			get{return intCliente_l;}
			set {intCliente_l = value;}
		}

		public int Producto
		{
			get{return intProducto_l;}
			set {intProducto_l = value;}
		}

		public int TipoEnvio
		{
			get{return intTipoEnvio_l;}
			set {intTipoEnvio_l = value;}
		}

		public string PaisOrigen
		{
			get{return strPaisOrigen_l;}
			set {strPaisOrigen_l = value;}
		}

		public string CiudadOrigen
		{
			get{return strCiudadOrigen_l;}
			set {strCiudadOrigen_l = value;}
		}

		public string OficinaOrigen
		{
			get{return strOficinaOrigen_l;}
			set {strOficinaOrigen_l = value;}
		}
		public string PaisDestino
		{
			get{return strPaisDestino_l;}
			set {strPaisDestino_l = value;}
		}

		public string CiudadDestino
		{
			get{return strCiudadDestino_l;}
			set {strCiudadDestino_l = value;}
		}

		public bool TarifaFija
		{
			get{return blnTarifaFija_l;}
			set {blnTarifaFija_l = value;}
		}
		

		/// <summary>
		/// Leaves every field at its default, without touching the database. Callers set the key
		/// and value properties before they call Adicionar, Actualizar or Eliminar.
		/// </summary>
		public TarifaCorporativa()
		{
		}

		/// <summary>
		/// Loads one tariff by its seven key values through PRD_GETTARIFACOR. The arguments are
		/// stored in the fields first, so the object keeps its key even though the procedure only
		/// returns values. Unit value, additional-fraction value, remarks and origin country and
		/// city come back as output parameters. Cost values are not read here, so they keep
		/// whatever TarifaBasica starts them with.
		/// </summary>
		public TarifaCorporativa(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p,string strPaisDestino_p, string strCiudadDestino_p, double dblPesoMaximo_p)
		{

			intCliente_l = intCliente_p;
			intProducto_l = intProducto_p;
			intTipoEnvio_l = intTipoEnvio_p;
			strOficinaOrigen_l = strOficinaOrigen_p;
			strPaisDestino_l = strPaisDestino_p;
			strCiudadDestino_l = strCiudadDestino_p;
			// PesoMaximo is stored before the query so the object has its weight even if the call
			// fails.
			this.PesoMaximo = dblPesoMaximo_p;
			BDAcceso B = new BDAcceso();

			SqlConnection con = B.GetConnectionPVentas();
			SqlCommand cmd = new SqlCommand("PRD_GETTARIFACOR",con);
			cmd.CommandType = CommandType.StoredProcedure;                        

			SqlParameter prm = new SqlParameter("@CODCLI",SqlDbType.Int); 
			prm.Value = intCliente_p;
			cmd.Parameters.Add(prm);
			
			SqlParameter prm1 = new SqlParameter("@CODPRD",SqlDbType.Int); 
			prm1.Value = intProducto_p;
			cmd.Parameters.Add(prm1);

			SqlParameter prm2 = new SqlParameter("@CODTIPENV",SqlDbType.Int); 
			prm2.Value = intTipoEnvio_p;
			cmd.Parameters.Add(prm2);

			SqlParameter prm3 = new SqlParameter("@CODOFIORI",SqlDbType.VarChar,6); 
			prm3.Value = strOficinaOrigen_p;
			cmd.Parameters.Add(prm3);

			SqlParameter prm4 = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3); 
			prm4.Value = strPaisDestino_p;
			cmd.Parameters.Add(prm4);

			SqlParameter prm5 = new SqlParameter("@CODCIUDES",SqlDbType.VarChar,3); 
			prm5.Value = strCiudadDestino_p;
			cmd.Parameters.Add(prm5);

			SqlParameter pmtPesMax = new SqlParameter("@PESMAX",SqlDbType.Float);
			pmtPesMax.Value = dblPesoMaximo_p;
			cmd.Parameters.Add(pmtPesMax);

			// These five parameters are Output. Their values can only be read after
			// ExecuteNonQuery has run.
			SqlParameter pmtValUni = new SqlParameter("@VALUNI",SqlDbType.Float); 
			pmtValUni.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(pmtValUni);

			SqlParameter pmtValUniAdi = new SqlParameter("@VALUNIADI",SqlDbType.Float); 
			pmtValUniAdi.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(pmtValUniAdi);

			SqlParameter pmtObs = new SqlParameter("@OBSTAR",SqlDbType.VarChar,100); 
			pmtObs.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(pmtObs);

			SqlParameter pmtCodPai = new SqlParameter("@CODPAIORI",SqlDbType.VarChar,3);
			pmtCodPai.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(pmtCodPai);

			SqlParameter pmtCodCiu = new SqlParameter("@CODCIUORI",SqlDbType.VarChar,3);
			pmtCodCiu.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(pmtCodCiu);


			// There is no try block here, so an exception from the procedure leaves the connection
			// open and no field below is assigned.
			con.Open();		            
			cmd.ExecuteNonQuery();			
			con.Close();

			this.PaisOrigen = pmtCodPai.Value.ToString();
			this.CiudadOrigen = pmtCodCiu.Value.ToString();
			this.PesoMaximo = Convert.ToDouble(pmtPesMax.Value.ToString());
			this.ValorUnidad = Convert.ToDouble(pmtValUni.Value.ToString());
			this.ValorFraccionAdicional = Convert.ToDouble(pmtValUniAdi.Value.ToString());
			this.Observaciones = pmtObs.Value.ToString();
			
		}

		/// <summary>
		/// Inserts the current field values through PRD_INSERTARTARIFACOR. This includes both cost
		/// values, which Actualizar does not send. The object must hold a full key and the prices
		/// first, because nothing is checked before the call.
		/// </summary>
		public void Adicionar()
		{			
			BDAcceso B = new BDAcceso();
			SqlConnection con = B.GetConnectionPVentas();
			SqlCommand cmd = new SqlCommand("PRD_INSERTARTARIFACOR", con);
			cmd.CommandType = CommandType.StoredProcedure;                        

			SqlParameter prm = new SqlParameter("@CODCLI",SqlDbType.Int); 
			prm.Value = intCliente_l;
			cmd.Parameters.Add(prm);
			
			SqlParameter prm1 = new SqlParameter("@CODPRD",SqlDbType.Int); 
			prm1.Value = intProducto_l;
			cmd.Parameters.Add(prm1);

			SqlParameter prm2 = new SqlParameter("@CODTIPENV",SqlDbType.Int); 
			prm2.Value = intTipoEnvio_l;
			cmd.Parameters.Add(prm2);

			SqlParameter prm3 = new SqlParameter("@CODOFIORI",SqlDbType.VarChar,6); 
			prm3.Value = strOficinaOrigen_l;
			cmd.Parameters.Add(prm3);

			SqlParameter prm4 = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3); 
			prm4.Value = strPaisDestino_l;
			cmd.Parameters.Add(prm4);

			SqlParameter prm5 = new SqlParameter("@CODCIUDES",SqlDbType.VarChar,3); 
			prm5.Value = strCiudadDestino_l;
			cmd.Parameters.Add(prm5);

			SqlParameter pmtPesMax = new SqlParameter("@PESMAX",SqlDbType.Float);
			pmtPesMax.Value = this.PesoMaximo;
			cmd.Parameters.Add(pmtPesMax);

			SqlParameter pmtValUni = new SqlParameter("@VALUNI",SqlDbType.Float);
			pmtValUni.Value = this.ValorUnidad;
			cmd.Parameters.Add(pmtValUni);

			SqlParameter pmtValUniAdi = new SqlParameter("@VALUNIADI",SqlDbType.Float);
			pmtValUniAdi.Value = this.ValorFraccionAdicional;
			cmd.Parameters.Add(pmtValUniAdi);

			SqlParameter pmtCosUni = new SqlParameter("@COSTOUNI",SqlDbType.Float);
			pmtCosUni.Value = this.CostoUnidad;		
			cmd.Parameters.Add(pmtCosUni);

			SqlParameter pmtCosUniAdi = new SqlParameter("@COSTOUNIADI",SqlDbType.Float);
			pmtCosUniAdi.Value = this.CostoFraccionAdicional;						
			cmd.Parameters.Add(pmtCosUniAdi);

			SqlParameter pmtObs = new SqlParameter("@OBSTAR",SqlDbType.VarChar,100); 
			pmtObs.Value = this.Observaciones;						
			cmd.Parameters.Add(pmtObs);

			// The bool field is placed straight into the parameter value, the same way in
			// Adicionar, Actualizar and Eliminar.
			SqlParameter pmtTarifaFija = new SqlParameter("@TARIFAFIJA",SqlDbType.VarChar,100); 
			pmtTarifaFija.Value = this.blnTarifaFija_l;						
			cmd.Parameters.Add(pmtTarifaFija);

			

			con.Open();
			// The transaction must be begun on an open connection. It must also be attached to the
			// command, because SqlClient refuses to run a command without it while the connection
			// has a pending local transaction.
			SqlTransaction trans = con.BeginTransaction();
			cmd.Transaction = trans;
			try
			{
				cmd.ExecuteNonQuery();
				trans.Commit();
				con.Close();
			}
			catch(Exception errores)
			{
				trans.Rollback();
				con.Close();
				throw errores;
			}					
		}

		/// <summary>
		/// Updates the tariff whose key matches the current fields through PRD_ACTUALIZARTARIFACOR.
		/// It sends the same values as Adicionar except the two cost parameters, so costs cannot be
		/// changed here. It uses the same commit, rollback and close pattern.
		/// </summary>
		public void Actualizar()
		{			
			BDAcceso B = new BDAcceso();
			SqlConnection con = B.GetConnectionPVentas();
			SqlCommand cmd = new SqlCommand("PRD_ACTUALIZARTARIFACOR", con);
			cmd.CommandType = CommandType.StoredProcedure;                        

			SqlParameter prm = new SqlParameter("@CODCLI",SqlDbType.Int); 
			prm.Value = intCliente_l;
			cmd.Parameters.Add(prm);
			
			SqlParameter prm1 = new SqlParameter("@CODPRD",SqlDbType.Int); 
			prm1.Value = intProducto_l;
			cmd.Parameters.Add(prm1);

			SqlParameter prm2 = new SqlParameter("@CODTIPENV",SqlDbType.Int); 
			prm2.Value = intTipoEnvio_l;
			cmd.Parameters.Add(prm2);

			SqlParameter prm3 = new SqlParameter("@CODOFIORI",SqlDbType.VarChar,6); 
			prm3.Value = strOficinaOrigen_l;
			cmd.Parameters.Add(prm3);

			SqlParameter prm4 = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3); 
			prm4.Value = strPaisDestino_l;
			cmd.Parameters.Add(prm4);

			SqlParameter prm5 = new SqlParameter("@CODCIUDES",SqlDbType.VarChar,3); 
			prm5.Value = strCiudadDestino_l;
			cmd.Parameters.Add(prm5);

			SqlParameter pmtPesMax = new SqlParameter("@PESMAX",SqlDbType.Float);
			pmtPesMax.Value = this.PesoMaximo;
			cmd.Parameters.Add(pmtPesMax);

			SqlParameter pmtValUni = new SqlParameter("@VALUNI",SqlDbType.Float);
			pmtValUni.Value = this.ValorUnidad;
			cmd.Parameters.Add(pmtValUni);

			SqlParameter pmtValUniAdi = new SqlParameter("@VALUNIADI",SqlDbType.Float);
			pmtValUniAdi.Value = this.ValorFraccionAdicional;
			cmd.Parameters.Add(pmtValUniAdi);
            
			SqlParameter pmtObs = new SqlParameter("@OBSTAR",SqlDbType.VarChar,100); 
			pmtObs.Value = this.Observaciones;						
			cmd.Parameters.Add(pmtObs);

			SqlParameter pmtTarifaFija = new SqlParameter("@TARIFAFIJA",SqlDbType.VarChar,100); 
			pmtTarifaFija.Value = this.blnTarifaFija_l;						
			cmd.Parameters.Add(pmtTarifaFija);

			

			// The connection opens only after every parameter is built, so a failure while
			// building them never leaves a connection open.
			con.Open();
			SqlTransaction trans = con.BeginTransaction();
			cmd.Transaction = trans;
			try
			{
				cmd.ExecuteNonQuery();
				trans.Commit();
				con.Close();
			}
			catch(Exception errores)
			{
				trans.Rollback();
				con.Close();
				throw errores;
			}
					
		}

		/// <summary>
		/// Deletes the tariff identified by the current key fields and PesoMaximo through
		/// PRD_ELIMINARTARIFACOR, along with the fixed-tariff flag. It sends no prices. Unlike
		/// Adicionar and Actualizar it runs without a transaction, and the connection stays open if
		/// the call throws.
		/// </summary>
		public void Eliminar()
		{
			BDAcceso B = new BDAcceso();
			SqlConnection con = B.GetConnectionPVentas();
			SqlCommand cmd = new SqlCommand("PRD_ELIMINARTARIFACOR", con);
			cmd.CommandType = CommandType.StoredProcedure;                        

			SqlParameter prm = new SqlParameter("@CODCLI",SqlDbType.Int); 
			prm.Value = intCliente_l;
			cmd.Parameters.Add(prm);
			
			SqlParameter prm1 = new SqlParameter("@CODPRD",SqlDbType.Int); 
			prm1.Value = intProducto_l;
			cmd.Parameters.Add(prm1);

			SqlParameter prm2 = new SqlParameter("@CODTIPENV",SqlDbType.Int); 
			prm2.Value = intTipoEnvio_l;
			cmd.Parameters.Add(prm2);

			SqlParameter prm3 = new SqlParameter("@CODOFIORI",SqlDbType.VarChar,6); 
			prm3.Value = strOficinaOrigen_l;
			cmd.Parameters.Add(prm3);

			SqlParameter prm4 = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3); 
			prm4.Value = strPaisDestino_l;
			cmd.Parameters.Add(prm4);

			SqlParameter prm5 = new SqlParameter("@CODCIUDES",SqlDbType.VarChar,3); 
			prm5.Value = strCiudadDestino_l;
			cmd.Parameters.Add(prm5);

			SqlParameter pmtPesMax = new SqlParameter("@PESMAX",SqlDbType.Float);
			pmtPesMax.Value = this.PesoMaximo;
			cmd.Parameters.Add(pmtPesMax);

			SqlParameter pmtTarifaFija = new SqlParameter("@TARIFAFIJA",SqlDbType.VarChar,100); 
			pmtTarifaFija.Value = this.blnTarifaFija_l;						
			cmd.Parameters.Add(pmtTarifaFija);

			con.Open();		            
			cmd.ExecuteNonQuery();
			con.Close();
			
		}

		public static void Eliminar(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p,string strPaisDestino_p, string strCiudadDestino_p, string strCiudadOrigen_p)
		{
			BDAcceso B = new BDAcceso();
			SqlConnection con = B.GetConnectionPVentas();
			SqlCommand cmd = new SqlCommand("PRD_ELIMINARRANGOTARIFACOR", con);
			cmd.CommandType = CommandType.StoredProcedure;                        

			SqlParameter prm = new SqlParameter("@CODCLI",SqlDbType.Int); 
			prm.Value = intCliente_p;
			cmd.Parameters.Add(prm);
			
			// Zero or a negative number means "any" for product and shipping type, so the
			// parameter is not added.
			if (intProducto_p > 0)
			{				
				SqlParameter prm1 = new SqlParameter("@CODPRD",SqlDbType.Int); 
				prm1.Value = intProducto_p;
				cmd.Parameters.Add(prm1);
			}

			if (intTipoEnvio_p > 0)
			{				
				SqlParameter prm2 = new SqlParameter("@CODTIPENV",SqlDbType.Int); 
				prm2.Value = intTipoEnvio_p;
				cmd.Parameters.Add(prm2);
			}
			
			// Office and both cities treat both the empty string and "0" as "any", so a "0" from a
			// caller is never sent as a code.
			if (strOficinaOrigen_p != string.Empty && strOficinaOrigen_p != "0")
			{
				SqlParameter prm3 = new SqlParameter("@CODOFIORI",SqlDbType.VarChar,6); 
				prm3.Value = strOficinaOrigen_p;
				cmd.Parameters.Add(prm3);
			}
			
			// Destination country only skips the empty string. A "0" here would be sent as a real
			// code.
			if (strPaisDestino_p != string.Empty)
			{
				SqlParameter prm4 = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3); 
				prm4.Value = strPaisDestino_p;
				cmd.Parameters.Add(prm4);
			}
			
			if (strCiudadDestino_p != string.Empty && strCiudadDestino_p != "0")
			{
				SqlParameter prm5 = new SqlParameter("@CODCIUDES",SqlDbType.VarChar,3); 
				prm5.Value = strCiudadDestino_p;
				cmd.Parameters.Add(prm5);
			}

			// This adds the origin-city filter, which the single-row Eliminar does not have. The
			// local name prm5 is reused, which is allowed because each if block has its own scope.
			if (strCiudadOrigen_p != string.Empty && strCiudadOrigen_p != "0")
			{
				SqlParameter prm5 = new SqlParameter("@CODCIUORI",SqlDbType.VarChar,3); 
				prm5.Value = strCiudadOrigen_p;				
				cmd.Parameters.Add(prm5);
			}
			
			con.Open();		            
			cmd.ExecuteNonQuery();
			con.Close();
		}
		

		/// <summary>
		/// Lists a client's tariffs through PRD_GETLISTADOTARIFASCOR, with optional filters. Its
		/// "not given" tests are looser than those of TraerListadoTarifasEliminar: a "0" office or
		/// city is sent as a value, and shipping type is always sent.
		/// </summary>
		public static DataTable TraerListadoTarifas(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p,  string strPaisDestino_p, string strCiudadDestino_p)
		{
			BDAcceso B = new BDAcceso();
			SqlConnection con = B.GetConnectionPVentas();
			SqlDataAdapter da = new SqlDataAdapter("PRD_GETLISTADOTARIFASCOR",con);  			
			// The adapter's Fill opens and closes the connection itself, so this method never
			// calls Open or Close.
			da.SelectCommand.CommandType = CommandType.StoredProcedure;   
			DataSet dts = new DataSet();			

			SqlParameter prm = new SqlParameter("@CODCLI",SqlDbType.Int);
			prm.Value = intCliente_p;
			da.SelectCommand.Parameters.Add(prm);

			if (intProducto_p > 0)
			{			
				SqlParameter prm1 = new SqlParameter("@CODPRD",SqlDbType.Int);
				prm1.Value = intProducto_p;
				da.SelectCommand.Parameters.Add(prm1);	
			}
			
			// The shipping type is sent even when it is 0, unlike product. With 0 the procedure
			// receives @CODTIPENV=0 rather than no filter.
			SqlParameter prm2 = new SqlParameter("@CODTIPENV",SqlDbType.Int);
			prm2.Value = intTipoEnvio_p;
			da.SelectCommand.Parameters.Add(prm2);	

			// Only the empty string is skipped here, so "0" reaches the procedure as an office,
			// country or city code.
			if (strOficinaOrigen_p != string.Empty)
			{
				SqlParameter prm3 = new SqlParameter("@CODOFIORI",SqlDbType.VarChar,6);
				prm3.Value = strOficinaOrigen_p;
				da.SelectCommand.Parameters.Add(prm3);	
			}

			if (strPaisDestino_p != string.Empty)
			{
				SqlParameter prm4 = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
				prm4.Value = strPaisDestino_p;
				da.SelectCommand.Parameters.Add(prm4);	
			}

			if (strCiudadDestino_p != string.Empty)
			{
				SqlParameter prm5 = new SqlParameter("@CODCIUDES",SqlDbType.VarChar,3);
				prm5.Value = strCiudadDestino_p;
				da.SelectCommand.Parameters.Add(prm5);	
			}
			
			// The first result set is loaded into a table named PRD_TARIFASCOR and returned.
			// Tables[0] assumes the procedure produced at least one result set, otherwise the
			// indexer throws.
			da.Fill(dts,"PRD_TARIFASCOR");
			return dts.Tables[0];														
		}

		/// <summary>
		/// Calls the same listing procedure as TraerListadoTarifas, but with the filter rules of
		/// the static Eliminar. These are: skip product and shipping type when they are 0 or less,
		/// skip office and cities when they are empty or "0", and add the origin-city filter. This
		/// lets it list the rows the range delete would select.
		/// </summary>
		public static DataTable TraerListadoTarifasEliminar(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p,  string strPaisDestino_p, string strCiudadDestino_p, string strCiudadOrigen_p)
		{
			BDAcceso B = new BDAcceso();
			SqlConnection con = B.GetConnectionPVentas();
			SqlDataAdapter da = new SqlDataAdapter("PRD_GETLISTADOTARIFASCOR",con);  			
			da.SelectCommand.CommandType = CommandType.StoredProcedure;   
			DataSet dts = new DataSet();			

			SqlParameter prm = new SqlParameter("@CODCLI",SqlDbType.Int);
			prm.Value = intCliente_p;
			da.SelectCommand.Parameters.Add(prm);

			if (intProducto_p > 0)
			{			
				SqlParameter prm1 = new SqlParameter("@CODPRD",SqlDbType.Int);
				prm1.Value = intProducto_p;
				da.SelectCommand.Parameters.Add(prm1);	
			}
			
			if (intTipoEnvio_p > 0)
			{			
				SqlParameter prm2 = new SqlParameter("@CODTIPENV",SqlDbType.Int);
				prm2.Value = intTipoEnvio_p;
				da.SelectCommand.Parameters.Add(prm2);	
			}

			if (strOficinaOrigen_p != string.Empty && strOficinaOrigen_p != "0")
			{
				SqlParameter prm3 = new SqlParameter("@CODOFIORI",SqlDbType.VarChar,6);
				prm3.Value = strOficinaOrigen_p;
				da.SelectCommand.Parameters.Add(prm3);	
			}

			if (strPaisDestino_p != string.Empty)
			{
				SqlParameter prm4 = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
				prm4.Value = strPaisDestino_p;
				da.SelectCommand.Parameters.Add(prm4);	
			}

			if (strCiudadDestino_p != string.Empty && strCiudadDestino_p != "0")
			{
				SqlParameter prm5 = new SqlParameter("@CODCIUDES",SqlDbType.VarChar,3);
				prm5.Value = strCiudadDestino_p;
				da.SelectCommand.Parameters.Add(prm5);	
			}

			// Only this listing method sends @CODCIUORI. Its "not given" rule matches the one in
			// the static Eliminar.
			if (strCiudadOrigen_p != string.Empty && strCiudadOrigen_p != "0")
			{
				SqlParameter prm6 = new SqlParameter("@CODCIUORI",SqlDbType.VarChar,3);
				prm6.Value = strCiudadOrigen_p;
				da.SelectCommand.Parameters.Add(prm6);	
			}
			
			da.Fill(dts,"PRD_TARIFASCOR");
			return dts.Tables[0];														
		}

		/// <summary>
		/// Lists fixed tariffs through PRD_GETLISTADOTARIFASCORFIJA. Every filter is sent as given,
		/// with no check for 0 or empty, so the caller supplies a complete route. It returns the
		/// first result set, named PRD_TARIFASCOR as in the other listings.
		/// </summary>
		public static DataTable TraerListadoTarifasFijas(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p,  string strPaisDestino_p, string strCiudadDestino_p)
		{
			BDAcceso B = new BDAcceso();
			SqlConnection con = B.GetConnectionPVentas();
			SqlDataAdapter da = new SqlDataAdapter("PRD_GETLISTADOTARIFASCORFIJA",con);  			
			da.SelectCommand.CommandType = CommandType.StoredProcedure;   
			DataSet dts = new DataSet();			

			SqlParameter prm = new SqlParameter("@CODCLI",SqlDbType.Int);
			prm.Value = intCliente_p;
			da.SelectCommand.Parameters.Add(prm);

			SqlParameter prm1 = new SqlParameter("@CODPRD",SqlDbType.Int);
			prm1.Value = intProducto_p;
			da.SelectCommand.Parameters.Add(prm1);	
			
			SqlParameter prm2 = new SqlParameter("@CODTIPENV",SqlDbType.Int);
			prm2.Value = intTipoEnvio_p;
			da.SelectCommand.Parameters.Add(prm2);	

			SqlParameter prm3 = new SqlParameter("@CODOFIORI",SqlDbType.VarChar,6);
			prm3.Value = strOficinaOrigen_p;
			da.SelectCommand.Parameters.Add(prm3);	

			SqlParameter prm4 = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
			prm4.Value = strPaisDestino_p;
			da.SelectCommand.Parameters.Add(prm4);	

			SqlParameter prm5 = new SqlParameter("@CODCIUDES",SqlDbType.VarChar,3);
			prm5.Value = strCiudadDestino_p;
			da.SelectCommand.Parameters.Add(prm5);				
			
			da.Fill(dts,"PRD_TARIFASCOR");
			return dts.Tables[0];														
		}

		/// <summary>
		/// Reports whether a tariff row is found for all seven key values, the same ones the
		/// loading constructor takes. Callers can check this first, because the constructor fails
		/// on numeric outputs that come back as DBNull.
		/// </summary>
		public static bool ExisteTarifa(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p, string strPaisDestino_p, string strCiudadDestino_p, double dblPesoMaximo_p)
		{
			BDAcceso B = new BDAcceso();

			SqlConnection con = B.GetConnectionPVentas();
			SqlDataAdapter da = new SqlDataAdapter("PRD_GETVALTARIFACOR",con);  			
			da.SelectCommand.CommandType = CommandType.StoredProcedure;   
			DataSet dts = new DataSet();

			SqlParameter prm = new SqlParameter("@CODCLI",SqlDbType.Int);
			prm.Value = intCliente_p;
			da.SelectCommand.Parameters.Add(prm);

			SqlParameter prm1 = new SqlParameter("@CODPRD",SqlDbType.Int);
			prm1.Value = intProducto_p;
			da.SelectCommand.Parameters.Add(prm1);	
			
			SqlParameter prm2 = new SqlParameter("@CODTIPENV",SqlDbType.Int);
			prm2.Value = intTipoEnvio_p;
			da.SelectCommand.Parameters.Add(prm2);	

			SqlParameter prm3 = new SqlParameter("@CODOFIORI",SqlDbType.VarChar,6);
			prm3.Value = strOficinaOrigen_p;
			da.SelectCommand.Parameters.Add(prm3);	

			SqlParameter prm4 = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
			prm4.Value = strPaisDestino_p;
			da.SelectCommand.Parameters.Add(prm4);	

			SqlParameter prm5 = new SqlParameter("@CODCIUDES",SqlDbType.VarChar,3);
			prm5.Value = strCiudadDestino_p;
			da.SelectCommand.Parameters.Add(prm5);				

			SqlParameter prm6 = new SqlParameter("@PESMAX",SqlDbType.Float);
			prm6.Value = dblPesoMaximo_p;
			da.SelectCommand.Parameters.Add(prm6);				

			da.Fill(dts, "PRD_GETVALTARIFACOR");
			// It returns false both when the procedure gives no result set and when the first one
			// is empty. Any returned row, even one, gives true.
			if (dts.Tables.Count >0)
			{
				if (dts.Tables[0].Rows.Count == 0)
				{
					return false;					
				}
				else
				{
					return true;					
				}
			}
			return false;
		}
		
		
		/// <summary>
		/// Asks PRD_PESOMAXIMOTARIFACOR for the maximum weight set for a route, product and
		/// shipping type. Note the argument order: office and destination come before product and
		/// shipping type, unlike the other methods here.
		/// </summary>
		public static double PesoMaximoPermitido(int intCliente_p, string strOficinaOrigen_p, string strPaisDestino_p, string strCiudadDestino_p, int intProducto_p, int intTipoEnvio_p)
		{
			BDAcceso B = new BDAcceso();

			SqlConnection con = B.GetConnectionPVentas();
			SqlCommand cmd = new SqlCommand("PRD_PESOMAXIMOTARIFACOR",con);
			cmd.CommandType = CommandType.StoredProcedure;                        

			SqlParameter prm = new SqlParameter("@CODCLI",SqlDbType.Int); 
			prm.Value = intCliente_p;
			cmd.Parameters.Add(prm);

			SqlParameter prm1 = new SqlParameter("@CODPRD",SqlDbType.Int); 
			prm1.Value = intProducto_p;
			cmd.Parameters.Add(prm1);

			SqlParameter prm2 = new SqlParameter("@CODTIPENV",SqlDbType.Int); 
			prm2.Value = intTipoEnvio_p;
			cmd.Parameters.Add(prm2);
			
			SqlParameter prm3 = new SqlParameter("@CODOFIORI",SqlDbType.VarChar,6); 
			prm3.Value = strOficinaOrigen_p;
			cmd.Parameters.Add(prm3);

			SqlParameter prm4 = new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3); 
			prm4.Value = strPaisDestino_p;
			cmd.Parameters.Add(prm4);

			SqlParameter prm5 = new SqlParameter("@CODCIUDES",SqlDbType.VarChar,3); 
			prm5.Value = strCiudadDestino_p;
			cmd.Parameters.Add(prm5);

			SqlParameter pmtPesMax = new SqlParameter("@PESMAX",SqlDbType.Float);
			// @PESMAX is output-only here, while the constructor and ExisteTarifa send it as
			// input.
			pmtPesMax.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(pmtPesMax);			
			
			con.Open();		            
			cmd.ExecuteNonQuery();			
			con.Close();
			
			// A DBNull output is taken to mean the route-product pair has no tariff. It is raised
			// as an ApplicationException with a message for the user, rather than the
			// FormatException that parsing an empty string would give.
			if	(pmtPesMax.Value == System.DBNull.Value)
			{
				throw new ApplicationException("No existen tarifas para esta ruta-producto");	
			}
			else
			{
				// The value is parsed through its string form, as in the constructor, so it can be
				// read back unchanged after formatting in the current culture.
				return Convert.ToDouble(pmtPesMax.Value.ToString());
			}
		}
	}
}
