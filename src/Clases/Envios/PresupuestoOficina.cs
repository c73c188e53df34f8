/*
 * Stores one office's budget for a given year and month and saves it through stored procedures,
 * using the connection that BDAcceso.GetConnectionPVentas returns. Callers set the four properties
 * first and then call Adicionar, Actualizar or Eliminar. Each of these reads the fields at call
 * time, builds a new connection and command, and opens the connection only for the one execution.
 * The static GetByOficina reads every budget row for an office without needing an instance.
 */
namespace BraneTro.Clases.Envios
{
	using System                           ;
	using System.Data.SqlClient            ;
	using System.Data                      ;
	using BRIDEVEL.Componentes.BD          ;

	public class PresupuestoOficina
		{
			/// <summary>
			/// Sent as VarChar with size 6, so SqlClient truncates longer codes to six characters
			/// when sending.
			/// </summary>
			private	string		codigoOficina	;
			private	int			anno			;
			/// <summary>
			/// Kept as short because it maps onto the SmallInt parameter the procedures expect.
			/// </summary>
			private	short		mes				;
			/// <summary>
			/// Sent as Decimal with no precision or scale set, so SqlClient takes both from the
			/// value itself.
			/// </summary>
			private	decimal		presupuesto		;


			public string CodigoOficina
			{
				get{return codigoOficina;}
				set{codigoOficina = value;}
			}
			
			public int Anno
			{
				get{return anno;}
				set{anno = value;}
			}

			public short Mes
			{
				get{return mes;}
				set{mes = value;}
			}
			
			public decimal Presupuesto
			{
				get{return presupuesto;}
				set{presupuesto = value;}
			}


			public PresupuestoOficina()
			{
			}



			/// <summary>
			/// Inserts the current office, year, month and amount, and opens a connection just for
			/// this call.
			/// </summary>
			public void Adicionar()
			{
				BDAcceso bda						= new BDAcceso()						;
				SqlConnection sqlcon				= bda.GetConnectionPVentas()					;
				SqlCommand objCommand				= new SqlCommand("GEN_INSERTARPRESUPUESTOOFICINA",sqlcon)	;
				objCommand.CommandType				= CommandType.StoredProcedure				;
				SqlParameter SP_COD_OFICINA			= new SqlParameter("@pCODOFI",SqlDbType.VarChar,6)		;
				SP_COD_OFICINA.Value				= codigoOficina						;
				objCommand.Parameters.Add(SP_COD_OFICINA)					;
				SqlParameter SP_ANNO				= new SqlParameter("@pANNO",SqlDbType.Int)				;
				SP_ANNO.Value					= anno							;
				objCommand.Parameters.Add(SP_ANNO)						;
				SqlParameter SP_MES				= new SqlParameter("@pMES",SqlDbType.SmallInt)			;
				SP_MES.Value					= mes							;
				objCommand.Parameters.Add(SP_MES)						;
				SqlParameter SP_PRESU			= new SqlParameter("@pPRESUPUESTO",SqlDbType.Decimal)		;
				SP_PRESU.Value					= presupuesto						;
				objCommand.Parameters.Add(SP_PRESU)						;
				try
				{
					// Close is only reached on success; the catch below handles closing on
					// failure.
					sqlcon.Open()							;
					objCommand.ExecuteNonQuery()					;
					sqlcon.Close()							;
				}
				catch(Exception exc )
				{
					// Closes the connection before the exception goes back to the caller, so a
					// failed insert does not leave it open.
					if(sqlcon != null)
						sqlcon.Close();
					throw exc	;
				}
			}


			/// <summary>
			/// Runs the same steps and sends the same four parameters as Adicionar, but to the
			/// update procedure.
			/// </summary>
			public void Actualizar()
			{
				BDAcceso bda						= new BDAcceso()						;
				SqlConnection sqlcon				= bda.GetConnectionPVentas()					;
				SqlCommand objCommand				= new SqlCommand("GEN_ACTUALIZARPRESUPUESTOOFICINA",sqlcon)	;
				objCommand.CommandType				= CommandType.StoredProcedure				;
				SqlParameter SP_COD_OFICINA			= new SqlParameter("@pCODOFI",SqlDbType.VarChar,6)		;
				SP_COD_OFICINA.Value				= codigoOficina						;
				objCommand.Parameters.Add(SP_COD_OFICINA)					;
				SqlParameter SP_ANNO				= new SqlParameter("@pANNO",SqlDbType.Int)				;
				SP_ANNO.Value					= anno							;
				objCommand.Parameters.Add(SP_ANNO)						;
				SqlParameter SP_MES				= new SqlParameter("@pMES",SqlDbType.SmallInt)			;
				SP_MES.Value					= mes							;
				objCommand.Parameters.Add(SP_MES)						;
				SqlParameter SP_PRESU			= new SqlParameter("@pPRESUPUESTO",SqlDbType.Decimal)		;
				SP_PRESU.Value					= presupuesto						;
				objCommand.Parameters.Add(SP_PRESU)						;
				try
				{
					sqlcon.Open()							;
					objCommand.ExecuteNonQuery()					;
					sqlcon.Close()							;
				}
				catch(Exception exc )
				{
					if(sqlcon != null)
						sqlcon.Close();
					throw exc	;
				}
			}



			/// <summary>
			/// Sends only office, year and month, because the amount is not needed to pick the row
			/// to delete.
			/// </summary>
			public void Eliminar()
			{
				BDAcceso bda						= new BDAcceso()						;
				SqlConnection sqlcon				= bda.GetConnectionPVentas()					;
				SqlCommand objCommand				= new SqlCommand("GEN_ELIMINARPRESUPUESTOOFICINA",sqlcon)	;
				objCommand.CommandType				= CommandType.StoredProcedure				;
				SqlParameter SP_COD_OFICINA			= new SqlParameter("@pCODOFI",SqlDbType.VarChar,6)		;
				SP_COD_OFICINA.Value				= codigoOficina						;
				objCommand.Parameters.Add(SP_COD_OFICINA)					;
				SqlParameter SP_ANNO				= new SqlParameter("@pANNO",SqlDbType.Int)				;
				SP_ANNO.Value					= anno							;
				objCommand.Parameters.Add(SP_ANNO)						;
				SqlParameter SP_MES				= new SqlParameter("@pMES",SqlDbType.SmallInt)			;
				SP_MES.Value					= mes							;
				objCommand.Parameters.Add(SP_MES)						;
				try
				{
					sqlcon.Open()							;
					objCommand.ExecuteNonQuery()					;
					sqlcon.Close()							;
				}
				catch(Exception exc )
				{
					if(sqlcon != null)
						sqlcon.Close();
					throw exc	;
				}
			}



			/// <summary>
			/// Static, so callers can list an office's budgets without creating an instance.
			/// </summary>
			public static DataTable GetByOficina(string pCODOFI)
			{
				DataSet ds							= new DataSet()						;
				BDAcceso bda						= new BDAcceso()						;
				SqlConnection sqlcon				= bda.GetConnectionPVentas()					;
				SqlCommand objCommand				= new SqlCommand("GEN_GETBYOFICINA_PRESUPUESTOOFICINA",sqlcon)	;
				objCommand.CommandType				= CommandType.StoredProcedure				;
				SqlParameter SP_KEY1				= new SqlParameter("@pCODOFI",SqlDbType.VarChar,6)		;
				SP_KEY1.Value					= pCODOFI						;
				objCommand.Parameters.Add(SP_KEY1)						;
				// No explicit Open is needed because Fill opens a closed connection itself and
				// closes it again afterwards.
				SqlDataAdapter da					= new SqlDataAdapter(objCommand)			;
				da.Fill(ds,"PRESUPUESTOOFICINA")					;
				// If the procedure returned several result sets, Fill names the extra tables
				// PRESUPUESTOOFICINA1 and so on, and only the first is returned here.
				return ds.Tables["PRESUPUESTOOFICINA"]				;			
			}		
		}
}
