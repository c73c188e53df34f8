/*
 * Represents one prealert master record, keyed by the integer CODCONADIBOX, together with a
 * string-keyed dictionary of detail concepts. An instance is either filled through its properties
 * and then written with Adicionar, or read back by code with Cargar. Adicionar inserts the master
 * first and then inserts every detail inside the same transaction, after giving each detail the
 * new master code. The static methods run list queries and single-column updates through stored
 * procedures. Three of the list queries collapse several rows per master code into one summary
 * row. Every method gets its connection from BDAcceso.GetConnectionPVentas and closes it before
 * returning.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Envios
{ 
    /// <summary>
    /// Instances carry one prealert. The static members need no instance and work only from their
    /// arguments.
    /// </summary>
    public class ConceptoAdicionalBox
    {
        #region Variables

		/// <summary>
		/// Master code (CODCONADIBOX). Cargar sets it from its argument, and Adicionar sets it from
		/// the procedure's output parameter.
		/// </summary>
		private int intConsecutivo;
		private int intClienteExterno;
		private int intTipoEnvio;
		private int intProveedor;
		/// <summary>
		/// Provider name read by Cargar from NOMPROBOX. Adicionar does not send it.
		/// </summary>
		private string strProveedor;
		private int intEmpresaTransporte;
		private string strGuiaLocal;
		private int intCliente;
		private int intCodigoProducto;
		private string strRegional;
		private string strOficina;
		private int intCodigoEstado;
		private double dblValor;
		private DateTime dtfFechaRegistro;
		private string strDescripcion;
		/// <summary>
		/// Guide text. Cargar builds it by joining office and guide consecutive; Adicionar does not
		/// send it.
		/// </summary>
		private string strGuia;

		public int Consecutivo 
		{ 
			get 
			{
				return intConsecutivo;
			}
			set
			{
				intConsecutivo = value;
			}
		}

		public int ClienteExterno
		{
			get
			{
				return intClienteExterno;
			}
			set
			{
				intClienteExterno = value;
			}
		}

		private string strPaisOrigen = String.Empty;
		public string PaisOrigen
		{
			get
			{
				return strPaisOrigen;
			}
			set
			{
				strPaisOrigen = value;
			}
		}

		private string strPaisDestino = String.Empty;
		public string PaisDestino
		{
			get
			{
				return strPaisDestino;
			}
			set
			{
				strPaisDestino = value;
			}
		}

		private string strCiudadOrigen = String.Empty;
		public string CiudadOrigen
		{
			get
			{
				return strCiudadOrigen;
			}
			set
			{
				strCiudadOrigen = value;
			}
		}

		public int TipoEnvio
		{
			get 
			{
				return intTipoEnvio;
			}
			set
			{
				intTipoEnvio = value;
			}
		}

		/// <summary>
		/// Writes the provider code used only by Adicionar; it is unrelated to NombreProveedor,
		/// which Cargar fills.
		/// </summary>
		public int Proveedor
		{
			get
			{
				return intProveedor;
			}
			set
			{
				intProveedor = value;
			}
		}

		public int EmpresaTransporte
		{
			get
			{
				return intEmpresaTransporte;
			}
			set
			{
				intEmpresaTransporte = value;
			}
		}

		public string GuiaLocal
		{
			get
			{
				return strGuiaLocal;
			}
			set
			{
				strGuiaLocal = value;
			}
		}

		/// <summary>
		/// Product code (CODPRD), stored in intCodigoProducto.
		/// </summary>
		public int Producto
		{
			get 
			{
				return intCodigoProducto;
			}
			set
			{
				intCodigoProducto = value;
			}
		}

		public int Cliente
		{
			get
			{
				return intCliente;
			}
			set
			{
				intCliente = value;
			}
		}

		public string Regional
		{
			get
			{
				return strRegional;
			}
			set
			{
				strRegional = value;
			}
		}

		public string Oficina
		{
			get
			{
				return strOficina;
			}
			set
			{
				strOficina = value;
			}
		}

		public int Estado
		{
			get
			{
				return intCodigoEstado;
			}
			set
			{
				intCodigoEstado = value;
			}
		}

		private double dblPeso = 0;
		public double Peso
		{
			get
			{
				return dblPeso;
			}
			set
			{
				dblPeso = value;
			}
		}

		public double Valor
		{
			get
			{
				return dblValor;
			}
			set
			{
				dblValor = value;
			}
		}

		/// <summary>
		/// Detail concepts saved by Adicionar. Only the values are used; the string keys play no
		/// part in the insert.
		/// </summary>
		private Dictionary<string, DConceptoAdicionalBox> objDConceptoAdicionalBox = new Dictionary<string, DConceptoAdicionalBox>();
		/// <summary>
		/// The setter replaces the whole dictionary. If it is set to null, Adicionar's foreach
		/// throws after the master insert, and the catch then rolls the insert back.
		/// </summary>
		public Dictionary<string, DConceptoAdicionalBox> Conceptos
		{
			get 
			{
				return objDConceptoAdicionalBox;
			}
			set
			{
				objDConceptoAdicionalBox = value;
			}
		}

		public DateTime FechaRegistro
		{
			get
			{
				return dtfFechaRegistro;
			}
			set
			{
				dtfFechaRegistro = value;
			}
		}

		public string Descripcion
		{
			get
			{
				return strDescripcion;
			}
			set
			{
				strDescripcion = value;
			}
		}

		public string NombreProveedor
		{
			get
			{
				return strProveedor;
			}
			set
			{
				strProveedor = value;
			}
		}


        #endregion
  
        #region Constructores
        /// <summary>
        /// Leaves numeric fields at 0, most strings null, and origin country, destination country
        /// and origin city as empty strings.
        /// </summary>
        public ConceptoAdicionalBox()
        {
        }

        /// <summary>
        /// Loads the record at once through Cargar. If the query does not return exactly one master
        /// row, the new object keeps its default values and no error is raised.
        /// </summary>
        public ConceptoAdicionalBox(int pintConsecutivo)
        {
            Cargar(pintConsecutivo);
        }
        #endregion

		/// <summary>
		/// Value built by Cargar, for example office "101" and guide "55" give "10155".
		/// </summary>
		public string Guia
		{
			get 
			{
				return strGuia;
			}
			set
			{
				strGuia = value;
			}
		}

        #region Métodos

        /// <summary>
        /// Fills this instance from ENV_GETPREALERTA. It expects two result sets: table 0 with the
        /// master row and table 1 with its concept rows.
        /// </summary>
        public void Cargar(int pintConsecutivo)
        {
			try
			{
				BDAcceso objBDAcceso = new BDAcceso();
				// The connection is not opened here; SqlDataAdapter.Fill opens a closed connection
				// and closes it again when it finishes.
				SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();

				SqlCommand objSqlCommand = new SqlCommand("ENV_GETPREALERTA", objSqlConnection);
				objSqlCommand.CommandType = CommandType.StoredProcedure;

				SqlParameter objSqlParameter = new SqlParameter("@CODCONADIBOX", SqlDbType.Int);
				objSqlParameter.Value = pintConsecutivo;
				objSqlCommand.Parameters.Add(objSqlParameter);
            
				SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
				DataSet objDataSet = new DataSet();
				// Fill names the first result table ENV_PREALERTADOS and numbers any later ones.
				// The code below reads the tables by index, so only their order matters.
				objSqlDataAdapter.Fill(objDataSet, "ENV_PREALERTADOS");

				// Any other table count skips all assignments silently, and the instance keeps its
				// previous values.
				if (objDataSet.Tables.Count == 2)
				{
					// This local shadows the field strDescripcion, which is why the field is
					// written later as this.strDescripcion.
					string strDescripcion = string.Empty;
					// Joins every DESCONCEPTO with ", ", for example "Ropa" and "Libros" give
					// "Ropa, Libros". With no detail rows the result stays empty.
					foreach (DataRow objDataRow in objDataSet.Tables[1].Rows)
					{
						if (strDescripcion == string.Empty)
							strDescripcion = objDataRow["DESCONCEPTO"].ToString();
						else
							strDescripcion = strDescripcion + ", " + objDataRow["DESCONCEPTO"].ToString();
					}

					// Fields are assigned only when exactly one master row comes back; zero or
					// several rows leave the instance unchanged.
					if (objDataSet.Tables[0].Rows.Count == 1)
					{
						intConsecutivo = pintConsecutivo;
						intClienteExterno = Convert.ToInt32(objDataSet.Tables[0].Rows[0]["CLIEEXT"]);
						strPaisOrigen = objDataSet.Tables[0].Rows[0]["CODPAIORI"].ToString();
						strPaisDestino = objDataSet.Tables[0].Rows[0]["CODPAIDES"].ToString();
						strCiudadOrigen = objDataSet.Tables[0].Rows[0]["CODCIUORI"].ToString();
						intTipoEnvio = Convert.ToInt32(objDataSet.Tables[0].Rows[0]["CODTIPENV"]);
						strProveedor = objDataSet.Tables[0].Rows[0]["NOMPROBOX"].ToString();
						intEmpresaTransporte = Convert.ToInt32(objDataSet.Tables[0].Rows[0]["CODTIPTRAN"]);
						strGuiaLocal = objDataSet.Tables[0].Rows[0]["GUIALOCAL"].ToString();
						intCliente = Convert.ToInt32(objDataSet.Tables[0].Rows[0]["CODCLI"]);
						intCodigoProducto = Convert.ToInt32(objDataSet.Tables[0].Rows[0]["CODPRD"]);
						strRegional = objDataSet.Tables[0].Rows[0]["CODREG"].ToString();
						strOficina = objDataSet.Tables[0].Rows[0]["CODOFI"].ToString();
						intCodigoEstado = Convert.ToInt32(objDataSet.Tables[0].Rows[0]["CODEST"]);
						dblPeso = Convert.ToDouble(objDataSet.Tables[0].Rows[0]["PESPAQ"]);
						dblValor = Convert.ToDouble(objDataSet.Tables[0].Rows[0]["VALDEC"]);
						dtfFechaRegistro = Convert.ToDateTime(objDataSet.Tables[0].Rows[0]["FECREG"]);
						this.strDescripcion = strDescripcion;
						// Concatenates CODOFI and CONGUI with no separator. The same pair is what
						// TraerMaestroGuiaPrealerta takes as its two arguments.
						strGuia = objDataSet.Tables[0].Rows[0]["CODOFI"].ToString() + objDataSet.Tables[0].Rows[0]["CONGUI"].ToString();
					}
				}
			}
			catch (Exception objEx)
			{
				// Callers receive a plain Exception that carries only the message text; the caught
				// exception's type and stack trace are not kept.
				throw new Exception(objEx.Message);
			}
        }

        /// <summary>
        /// Inserts the master row, then every detail in Conceptos, all in one transaction. Opening
        /// the connection and beginning the transaction happen before the try, so a failure there
        /// propagates with nothing to roll back.
        /// </summary>
        public void Adicionar()
        {
			BDAcceso objBDAcceso = new BDAcceso();
			SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
			objSqlConnection.Open();
			SqlTransaction objSqlTransaction = objSqlConnection.BeginTransaction();
			try
			{
				// The insert parameters are bound by name. Their order in the collection does not
				// matter to the stored procedure call.
				SqlCommand objSqlCommand = new SqlCommand("ENV_INSERTARMPREALERTA", objSqlConnection);
				objSqlCommand.CommandType = CommandType.StoredProcedure;

				SqlParameter objSqlParameter = new SqlParameter("@CLIEEXT", SqlDbType.Int);
				objSqlParameter.Value = intClienteExterno;
				objSqlCommand.Parameters.Add(objSqlParameter);

				// Country and city codes are limited to three characters by the declared VarChar
				// size.
				objSqlParameter = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
				objSqlParameter.Value = strPaisOrigen;
				objSqlCommand.Parameters.Add(objSqlParameter);

				objSqlParameter = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
				objSqlParameter.Value = strPaisDestino;
				objSqlCommand.Parameters.Add(objSqlParameter);

				objSqlParameter = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
				objSqlParameter.Value = strCiudadOrigen;
				objSqlCommand.Parameters.Add(objSqlParameter);

				objSqlParameter = new SqlParameter("@CODTIPENV", SqlDbType.Int);
				objSqlParameter.Value = intTipoEnvio;
				objSqlCommand.Parameters.Add(objSqlParameter);

				objSqlParameter = new SqlParameter("@CODTIPPRO", SqlDbType.Int);
				objSqlParameter.Value = intProveedor;
				objSqlCommand.Parameters.Add(objSqlParameter);

				objSqlParameter = new SqlParameter("@CODTIPTRAN", SqlDbType.Int);
				objSqlParameter.Value = intEmpresaTransporte;
				objSqlCommand.Parameters.Add(objSqlParameter);

				objSqlParameter = new SqlParameter("@GUIALOCAL", SqlDbType.VarChar, 50);
				objSqlParameter.Value = strGuiaLocal;
				objSqlCommand.Parameters.Add(objSqlParameter);

				objSqlParameter = new SqlParameter("@CODCLI", SqlDbType.Int);
				objSqlParameter.Value = intCliente;
				objSqlCommand.Parameters.Add(objSqlParameter);

				// Output parameter that receives the new master code. Its value is valid only
				// after ExecuteNonQuery returns.
				SqlParameter objSqlParameterConsecutivo = new SqlParameter("@CODCONADIBOX", SqlDbType.Int);
				objSqlParameterConsecutivo.Direction = ParameterDirection.Output;
				objSqlCommand.Parameters.Add(objSqlParameterConsecutivo);

				objSqlParameter = new SqlParameter("@CODPRD", SqlDbType.Int);
				objSqlParameter.Value = intCodigoProducto;
				objSqlCommand.Parameters.Add(objSqlParameter);

				// A state of 0 or less leaves @CODEST out of the call entirely.
				if (intCodigoEstado > 0)
				{
					objSqlParameter = new SqlParameter("@CODEST", SqlDbType.Int);
					objSqlParameter.Value = intCodigoEstado;
					objSqlCommand.Parameters.Add(objSqlParameter);
				}

				// Region and office are sized 5 and 6 characters, the same sizes used by the list
				// queries below.
				objSqlParameter = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
				objSqlParameter.Value = strRegional;
				objSqlCommand.Parameters.Add(objSqlParameter);

				objSqlParameter = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
				objSqlParameter.Value = strOficina;
				objSqlCommand.Parameters.Add(objSqlParameter);

				objSqlParameter = new SqlParameter("@PESO", SqlDbType.Float);
				objSqlParameter.Value = dblPeso;
				objSqlCommand.Parameters.Add(objSqlParameter);

				objSqlParameter = new SqlParameter("@VALOR", SqlDbType.Float);
				objSqlParameter.Value = dblValor;
				objSqlCommand.Parameters.Add(objSqlParameter);

				// A command run on a connection that has a pending local transaction must be
				// enlisted in it, otherwise SqlClient refuses to execute it.
				objSqlCommand.Transaction = objSqlTransaction;
				objSqlCommand.ExecuteNonQuery();
				// Consecutivo is updated before the details are inserted. It keeps this value even
				// if a later detail fails and the transaction rolls back.
				intConsecutivo = Convert.ToInt32(objSqlParameterConsecutivo.Value);

				// Each detail is linked to the new master code and then saved in the shared
				// transaction. If any detail insert throws, the master and the earlier details are
				// rolled back together.
				foreach (KeyValuePair<string, DConceptoAdicionalBox> Registro in objDConceptoAdicionalBox)
				{
					Registro.Value.ConsecutivoMaestro = Convert.ToInt32(objSqlParameterConsecutivo.Value);
					Registro.Value.AdicionarConceptoAdicional(objSqlTransaction);
				}

				// Commit happens only after every detail insert has succeeded.
				objSqlTransaction.Commit();
			}
			catch (Exception objEx)
			{
				objSqlTransaction.Rollback();
				throw objEx;
			}
			finally
			{
				// Runs on both success and failure, so the connection opened at the start is
				// always released.
				objSqlConnection.Close();
			}
        }

		/// <summary>
		/// Deletes by the argument, not by this instance's Consecutivo, and leaves the instance's
		/// fields untouched. It uses its own transaction, so it cannot join a caller's work.
		/// </summary>
		public void Eliminar(int intCodigoPrealerta)
		{
			BDAcceso objBDAcceso = new BDAcceso();
			SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
			objSqlConnection.Open();
			SqlTransaction objSqlTransaction = objSqlConnection.BeginTransaction();
			try
			{
				SqlCommand objSqlCommand = new SqlCommand("ENV_ELIMIARMPREALERTA", objSqlConnection);
				objSqlCommand.CommandType = CommandType.StoredProcedure;

				SqlParameter objSqlParameter = new SqlParameter("@CODCONADIBOX", SqlDbType.Int);
				objSqlParameter.Value = intCodigoPrealerta;
				objSqlCommand.Parameters.Add(objSqlParameter);

				objSqlCommand.Transaction = objSqlTransaction;
				objSqlCommand.ExecuteNonQuery();
				objSqlTransaction.Commit();
			}
			catch (Exception objEx)
			{
				objSqlTransaction.Rollback();
				throw objEx;
			}
			finally
			{
				objSqlConnection.Close();
			}
		}

        #endregion

		#region Metodos Estaticos

		/// <summary>
		/// Método que permite traer los prealertados de acuerdo a los parámetros enviados en última instancia busca todos los activos
		/// </summary>
		/// <param name="strPaisOrigen">Código del pais origen</param>
		/// <param name="strCiudadOrigen">Código de la ciudad origen</param>
		/// <param name="intTipoProducto">Código del tipo de producto</param>
		/// <param name="intClienteExterno">Código del cliente origen</param>
		/// <param name="intEstado">Código del estado</param>
		/// <returns>Lista de prealertados</returns>
		static public DataSet TraerPrealertados(string strPaisOrigen, string strCiudadOrigen, int intTipoProducto, int intClienteExterno, int intEstado)
		{
			// After the query, rows that share a CODCONADIBOX are collapsed into one row carrying
			// the joined descriptions, the total package count and the declared value.
			try
			{
				BDAcceso objBDAcceso = new BDAcceso();
				SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();

				SqlCommand objSqlCommand = new SqlCommand("ENV_GETPREALERTADOS", objSqlConnection);
				objSqlCommand.CommandType = CommandType.StoredProcedure;

				SqlParameter objSqlParameter = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
				objSqlParameter.Value = strPaisOrigen;
				objSqlCommand.Parameters.Add(objSqlParameter);

				objSqlParameter = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
				objSqlParameter.Value = strCiudadOrigen;
				objSqlCommand.Parameters.Add(objSqlParameter);

				// The product filter is sent only for codes above 0; 0 means no product filter.
				if (intTipoProducto > 0)
				{
					objSqlParameter = new SqlParameter("@CODPRD", SqlDbType.Int);
					objSqlParameter.Value = intTipoProducto;
					objSqlCommand.Parameters.Add(objSqlParameter);
				}

				// This query names the external-client parameter @CODCLIEXT, while the insert and
				// the other searches use @CLIEEXT.
				objSqlParameter = new SqlParameter("@CODCLIEXT", SqlDbType.Int);
				objSqlParameter.Value = intClienteExterno;
				objSqlCommand.Parameters.Add(objSqlParameter);

				objSqlParameter = new SqlParameter("@CODEST", SqlDbType.Int);
				objSqlParameter.Value = intEstado;
				objSqlCommand.Parameters.Add(objSqlParameter);
            
				SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
				DataSet objDataSet = new DataSet();
				objSqlDataAdapter.Fill(objDataSet, "ENV_PREALERTADOS");

				DataSet objDataSetNuevo = new DataSet();
				// Clone copies the table structure without rows, so the summary rows are added to
				// empty tables of the same shape.
				objDataSetNuevo = objDataSet.Clone();
				// Control value for detecting a new master code. Rows are merged only when
				// consecutive rows share a code, so the procedure's row order decides the
				// grouping, and a row whose code is 0 is never emitted.
				int intControlConsecutivo = 0;
				foreach (DataRow objDataRow in objDataSet.Tables[0].Rows)
				{
					if (intControlConsecutivo != Convert.ToInt32(objDataRow["CODCONADIBOX"]))
					{
						string strFiltro = "CODCONADIBOX = " + objDataRow["CODCONADIBOX"].ToString();
						// The filter applies to the whole source table, not just to adjacent rows.
						// If a code appears again after a different code, it is summarised and
						// emitted a second time.
						DataView objDataView = objDataSet.Tables[0].DefaultView;
						objDataView.RowFilter = strFiltro;

						string strDescripcion = string.Empty;
						double dblValorDeclarado = 0;
						int intCantidadBultos = 0;

						// Example for code 7 with rows (Ropa, CANTIDAD 2, MVALDEC 0, VALDEC 10)
						// and (Libros, 1, 0, 5): the result is "Ropa, Libros", 3 packages and a
						// declared value of 15.
						foreach (DataRowView objDataRowView in objDataView)
						{
							if (strDescripcion == string.Empty)
								strDescripcion = objDataRowView["DESCONCEPTO"].ToString();
							else
								strDescripcion = strDescripcion + ", " + objDataRowView["DESCONCEPTO"].ToString();

							intCantidadBultos = intCantidadBultos + Convert.ToInt32(objDataRowView["CANTIDAD"]);

							// A positive MVALDEC replaces the running value rather than adding to
							// it. For example, rows with MVALDEC 40 and then (MVALDEC 0, VALDEC 5)
							// give 40 and then 45.
							if (Convert.ToDouble(objDataRowView["MVALDEC"]) > 0)
								dblValorDeclarado = Convert.ToDouble(objDataRowView["MVALDEC"]);
							else
								dblValorDeclarado = dblValorDeclarado + Convert.ToDouble(objDataRowView["VALDEC"]);
						}

						// Columns are written by position, so the procedure must return
						// description, package count and declared value as its third, fourth and
						// fifth columns, with types that accept these values.
						objDataRow[2] = strDescripcion;
						objDataRow[3] = intCantidadBultos;
						objDataRow[4] = dblValorDeclarado;
						// ItemArray copies the updated values into a new row of the cloned table;
						// the source row stays in the source table.
						objDataSetNuevo.Tables[0].Rows.Add(objDataRow.ItemArray);
					}
					// Updated after every row, so only the first row of each run of equal codes
					// triggers a summary.
					intControlConsecutivo = Convert.ToInt32(objDataRow["CODCONADIBOX"]);
				}
				
				return objDataSetNuevo;
			}
			catch (Exception objEx)
			{
				throw objEx;
			}
		}

		/// <summary>
		/// Trae los prealertados según los filtros enviados
		/// </summary>
		static public DataSet TraerPrealestados(DateTime dtFechaInicial, DateTime dtFechaFinal, string strRegional, string strOficina, string strGuiaLocal, int intClienteExterno, string strNombreCliente, string strApellidoCliente)
		{
			// Searches ENV_GETALLPREALERTADOS with optional filters and collapses the rows per
			// master code exactly as TraerPrealertados does.
			try
			{
				BDAcceso objBDAcceso = new BDAcceso();
				SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();

				SqlCommand objSqlCommand = new SqlCommand("ENV_GETALLPREALERTADOS", objSqlConnection);
				objSqlCommand.CommandType = CommandType.StoredProcedure;

				// Any external client other than 0 also drops the date range. A negative client
				// code therefore sends neither dates nor a client filter.
				if (strGuiaLocal == string.Empty && intClienteExterno == 0) // Si es busquda por guia local no debe tener la fecha, ya que la búsqueda es global
				{
					SqlParameter objSqlParameter = new SqlParameter("@FECREGINICIAL", SqlDbType.SmallDateTime);
					objSqlParameter.Value = dtFechaInicial;
					objSqlCommand.Parameters.Add(objSqlParameter);

					objSqlParameter = new SqlParameter("@FECREGFINAL", SqlDbType.SmallDateTime);
					objSqlParameter.Value = dtFechaFinal;
					objSqlCommand.Parameters.Add(objSqlParameter);
				}

				// Region and office are always sent, even when empty.
				SqlParameter objSqlParameter1 = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
				objSqlParameter1.Value = strRegional;
				objSqlCommand.Parameters.Add(objSqlParameter1);

				objSqlParameter1 = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
				objSqlParameter1.Value = strOficina;
				objSqlCommand.Parameters.Add(objSqlParameter1);

				// Text filters are compared with string.Empty only, so a null argument passes the
				// check and is added as a parameter.
				if (strGuiaLocal != string.Empty)
				{
					objSqlParameter1 = new SqlParameter("@GUIALOCAL", SqlDbType.VarChar, 50);
					objSqlParameter1.Value = strGuiaLocal;
					objSqlCommand.Parameters.Add(objSqlParameter1);
				}
				if (intClienteExterno > 0)
				{
					objSqlParameter1 = new SqlParameter("@CLIEEXT", SqlDbType.Int);
					objSqlParameter1.Value = intClienteExterno;
					objSqlCommand.Parameters.Add(objSqlParameter1);
				}
				if (strNombreCliente != string.Empty)
				{
					objSqlParameter1 = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
					objSqlParameter1.Value = strNombreCliente;
					objSqlCommand.Parameters.Add(objSqlParameter1);
				}
				if (strApellidoCliente != string.Empty) 
				{
					objSqlParameter1 = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
					objSqlParameter1.Value = strApellidoCliente;
					objSqlCommand.Parameters.Add(objSqlParameter1);
				}

				SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
				DataSet objDataSet = new DataSet();
				objSqlDataAdapter.Fill(objDataSet, "ENV_ALLPREALERTADOS");

				DataSet objDataSetNuevo = new DataSet();
				// From here on the grouping repeats the one in TraerPrealertados: rows must arrive
				// ordered by CODCONADIBOX, and the description, package count and declared value
				// go into columns 2 to 4.
				objDataSetNuevo = objDataSet.Clone();
				int intControlConsecutivo = 0;
				foreach (DataRow objDataRow in objDataSet.Tables[0].Rows)
				{
					if (intControlConsecutivo != Convert.ToInt32(objDataRow["CODCONADIBOX"]))
					{
						string strFiltro = "CODCONADIBOX = " + objDataRow["CODCONADIBOX"].ToString();
						DataView objDataView = objDataSet.Tables[0].DefaultView;
						objDataView.RowFilter = strFiltro;

						string strDescripcion = string.Empty;
						double dblValorDeclarado = 0;
						int intCantidadBultos = 0;

						foreach (DataRowView objDataRowView in objDataView)
						{
							if (strDescripcion == string.Empty)
								strDescripcion = objDataRowView["DESCONCEPTO"].ToString();
							else
								strDescripcion = strDescripcion + ", " + objDataRowView["DESCONCEPTO"].ToString();

							intCantidadBultos = intCantidadBultos + Convert.ToInt32(objDataRowView["CANTIDAD"]);

							if (Convert.ToDouble(objDataRowView["MVALDEC"]) > 0)
								dblValorDeclarado = Convert.ToDouble(objDataRowView["MVALDEC"]);
							else
								dblValorDeclarado = dblValorDeclarado + Convert.ToDouble(objDataRowView["VALDEC"]);
						}

						// Positional writes; the same column layout as in TraerPrealertados is
						// required.
						objDataRow[2] = strDescripcion;
						objDataRow[3] = intCantidadBultos;
						objDataRow[4] = dblValorDeclarado;
						objDataSetNuevo.Tables[0].Rows.Add(objDataRow.ItemArray);
					}
					intControlConsecutivo = Convert.ToInt32(objDataRow["CODCONADIBOX"]);
				}

				return objDataSetNuevo;				
			}
			catch (Exception objEx)
			{
				throw objEx;
			}
		}

		/// <summary>
		/// Trae los prealertados pendientes de autorizar
		/// </summary>
		static public DataSet TraerPrealestadosPorAutorizar(DateTime dtFechaInicial, DateTime dtFechaFinal, string strRegional, string strOficina, string strGuiaLocal, int intClienteExterno, string strNombreCliente, string strApellidoCliente)
		{
			// Same filters and the same row collapsing as TraerPrealestados, but read from
			// ENV_GETPREALERTADOSPORAUTORIZAR.
			try
			{
				BDAcceso objBDAcceso = new BDAcceso();
				SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();

				SqlCommand objSqlCommand = new SqlCommand("ENV_GETPREALERTADOSPORAUTORIZAR", objSqlConnection);
				objSqlCommand.CommandType = CommandType.StoredProcedure;

				// The date range is omitted whenever a local guide or a non-zero external client
				// is given.
				if (strGuiaLocal == string.Empty && intClienteExterno == 0) // Si es busquda por guia local no debe tener la fecha, ya que la búsqueda es global
				{
					SqlParameter objSqlParameter = new SqlParameter("@FECREGINICIAL", SqlDbType.SmallDateTime);
					objSqlParameter.Value = dtFechaInicial;
					objSqlCommand.Parameters.Add(objSqlParameter);

					objSqlParameter = new SqlParameter("@FECREGFINAL", SqlDbType.SmallDateTime);
					objSqlParameter.Value = dtFechaFinal;
					objSqlCommand.Parameters.Add(objSqlParameter);
				}

				SqlParameter objSqlParameter1 = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
				objSqlParameter1.Value = strRegional;
				objSqlCommand.Parameters.Add(objSqlParameter1);

				objSqlParameter1 = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
				objSqlParameter1.Value = strOficina;
				objSqlCommand.Parameters.Add(objSqlParameter1);

				if (strGuiaLocal != string.Empty)
				{
					objSqlParameter1 = new SqlParameter("@GUIALOCAL", SqlDbType.VarChar, 50);
					objSqlParameter1.Value = strGuiaLocal;
					objSqlCommand.Parameters.Add(objSqlParameter1);
				}
				if (intClienteExterno > 0)
				{
					objSqlParameter1 = new SqlParameter("@CLIEEXT", SqlDbType.Int);
					objSqlParameter1.Value = intClienteExterno;
					objSqlCommand.Parameters.Add(objSqlParameter1);
				}
				if (strNombreCliente != string.Empty)
				{
					objSqlParameter1 = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
					objSqlParameter1.Value = strNombreCliente;
					objSqlCommand.Parameters.Add(objSqlParameter1);
				}
				if (strApellidoCliente != string.Empty)
				{
					objSqlParameter1 = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
					objSqlParameter1.Value = strApellidoCliente;
					objSqlCommand.Parameters.Add(objSqlParameter1);
				}

				SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
				DataSet objDataSet = new DataSet();
				objSqlDataAdapter.Fill(objDataSet, "ENV_ALLPREALERTADOS");

				DataSet objDataSetNuevo = new DataSet();
				// Schema copy that receives one summary row for each run of equal CODCONADIBOX
				// values.
				objDataSetNuevo = objDataSet.Clone();
				int intControlConsecutivo = 0;
				foreach (DataRow objDataRow in objDataSet.Tables[0].Rows)
				{
					if (intControlConsecutivo != Convert.ToInt32(objDataRow["CODCONADIBOX"]))
					{
						string strFiltro = "CODCONADIBOX = " + objDataRow["CODCONADIBOX"].ToString();
						DataView objDataView = objDataSet.Tables[0].DefaultView;
						objDataView.RowFilter = strFiltro;

						string strDescripcion = string.Empty;
						double dblValorDeclarado = 0;
						int intCantidadBultos = 0;

						foreach (DataRowView objDataRowView in objDataView)
						{
							if (strDescripcion == string.Empty)
								strDescripcion = objDataRowView["DESCONCEPTO"].ToString();
							else
								strDescripcion = strDescripcion + ", " + objDataRowView["DESCONCEPTO"].ToString();

							intCantidadBultos = intCantidadBultos + Convert.ToInt32(objDataRowView["CANTIDAD"]);

							if (Convert.ToDouble(objDataRowView["MVALDEC"]) > 0)
								dblValorDeclarado = Convert.ToDouble(objDataRowView["MVALDEC"]);
							else
								dblValorDeclarado = dblValorDeclarado + Convert.ToDouble(objDataRowView["VALDEC"]);
						}

						// Columns 2 to 4 must hold description, package count and declared value
						// in this procedure's result as well.
						objDataRow[2] = strDescripcion;
						objDataRow[3] = intCantidadBultos;
						objDataRow[4] = dblValorDeclarado;
						objDataSetNuevo.Tables[0].Rows.Add(objDataRow.ItemArray);
					}
					intControlConsecutivo = Convert.ToInt32(objDataRow["CODCONADIBOX"]);
				}

				return objDataSetNuevo;
			}
			catch (Exception objEx)
			{
				throw objEx;
			}
		}

		/// <summary>
		/// Trae los prealertados con peso cero
		/// </summary>
		static public DataSet TraerPrealestadosPesoCero(DateTime dtFechaInicial, DateTime dtFechaFinal, string strRegional, string strOficina, string strGuiaLocal, int intClienteExterno, string strNombreCliente, string strApellidoCliente)
		{
			// Same filters and the same row collapsing as TraerPrealestados, but read from
			// ENV_GETALLPREALERTADOSPESOCERO.
			try
			{
				BDAcceso objBDAcceso = new BDAcceso();
				SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();

				SqlCommand objSqlCommand = new SqlCommand("ENV_GETALLPREALERTADOSPESOCERO", objSqlConnection);
				objSqlCommand.CommandType = CommandType.StoredProcedure;

				// As in the other searches, a local guide or external client suppresses the date
				// parameters.
				if (strGuiaLocal == string.Empty && intClienteExterno == 0) // Si es busquda por guia local no debe tener la fecha, ya que la búsqueda es global
				{
					SqlParameter objSqlParameter = new SqlParameter("@FECREGINICIAL", SqlDbType.SmallDateTime);
					objSqlParameter.Value = dtFechaInicial;
					objSqlCommand.Parameters.Add(objSqlParameter);

					objSqlParameter = new SqlParameter("@FECREGFINAL", SqlDbType.SmallDateTime);
					objSqlParameter.Value = dtFechaFinal;
					objSqlCommand.Parameters.Add(objSqlParameter);
				}

				SqlParameter objSqlParameter1 = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
				objSqlParameter1.Value = strRegional;
				objSqlCommand.Parameters.Add(objSqlParameter1);

				objSqlParameter1 = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
				objSqlParameter1.Value = strOficina;
				objSqlCommand.Parameters.Add(objSqlParameter1);

				if (strGuiaLocal != string.Empty)
				{
					objSqlParameter1 = new SqlParameter("@GUIALOCAL", SqlDbType.VarChar, 50);
					objSqlParameter1.Value = strGuiaLocal;
					objSqlCommand.Parameters.Add(objSqlParameter1);
				}
				if (intClienteExterno > 0)
				{
					objSqlParameter1 = new SqlParameter("@CLIEEXT", SqlDbType.Int);
					objSqlParameter1.Value = intClienteExterno;
					objSqlCommand.Parameters.Add(objSqlParameter1);
				}
				if (strNombreCliente != string.Empty)
				{
					objSqlParameter1 = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
					objSqlParameter1.Value = strNombreCliente;
					objSqlCommand.Parameters.Add(objSqlParameter1);
				}
				if (strApellidoCliente != string.Empty)
				{
					objSqlParameter1 = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
					objSqlParameter1.Value = strApellidoCliente;
					objSqlCommand.Parameters.Add(objSqlParameter1);
				}

				SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
				DataSet objDataSet = new DataSet();
				objSqlDataAdapter.Fill(objDataSet, "ENV_ALLPREALERTADOS");

				DataSet objDataSetNuevo = new DataSet();
				// Empty copy of the result structure that collects the collapsed rows.
				objDataSetNuevo = objDataSet.Clone();
				int intControlConsecutivo = 0;
				foreach (DataRow objDataRow in objDataSet.Tables[0].Rows)
				{
					if (intControlConsecutivo != Convert.ToInt32(objDataRow["CODCONADIBOX"]))
					{
						string strFiltro = "CODCONADIBOX = " + objDataRow["CODCONADIBOX"].ToString();
						DataView objDataView = objDataSet.Tables[0].DefaultView;
						objDataView.RowFilter = strFiltro;

						string strDescripcion = string.Empty;
						double dblValorDeclarado = 0;
						int intCantidadBultos = 0;

						foreach (DataRowView objDataRowView in objDataView)
						{
							if (strDescripcion == string.Empty)
								strDescripcion = objDataRowView["DESCONCEPTO"].ToString();
							else
								strDescripcion = strDescripcion + ", " + objDataRowView["DESCONCEPTO"].ToString();

							intCantidadBultos = intCantidadBultos + Convert.ToInt32(objDataRowView["CANTIDAD"]);

							if (Convert.ToDouble(objDataRowView["MVALDEC"]) > 0)
								dblValorDeclarado = Convert.ToDouble(objDataRowView["MVALDEC"]);
							else
								dblValorDeclarado = dblValorDeclarado + Convert.ToDouble(objDataRowView["VALDEC"]);
						}

						// Positional writes, relying on the same column order as the other grouped
						// searches.
						objDataRow[2] = strDescripcion;
						objDataRow[3] = intCantidadBultos;
						objDataRow[4] = dblValorDeclarado;
						objDataSetNuevo.Tables[0].Rows.Add(objDataRow.ItemArray);
					}
					intControlConsecutivo = Convert.ToInt32(objDataRow["CODCONADIBOX"]);
				}

				return objDataSetNuevo;
			}
			catch (Exception objEx)
			{
				throw objEx;
			}
		}

		/// <summary>
		/// Método que permite obtener las guías de carga asociadas a un envío box
		/// </summary>
		/// <param name="strPaisOrigen">Código del pais origen</param>
		/// <param name="strCiudadOrigen">Código de la ciudad origen</param>
		/// <param name="intTipoProducto">Código del tipo de producto</param>
		/// <param name="dtFechaInicial">Fecha inical de busqueda</param>
		/// <param name="dtFechaFinal">Fecha final de búsqueda</param>
		/// <param name="intCodigoCliente">Código del cliente</param>
		/// <returns>Lista de guías de carga</returns>
		static public DataSet TraerGuiaPrealerta(string strPaisOrigen, string strCiudadOrigen, int intTipoProducto, DateTime dtFechaInicial, DateTime dtFechaFinal, int intCodigoCliente)
		{
			// Returns the procedure's rows as they come, with no collapsing. Unlike the grouped
			// searches, it always sends the date range.
			try
			{
				BDAcceso objBDAcceso = new BDAcceso();
				SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();

				SqlCommand objSqlCommand = new SqlCommand("ENV_GETGUIAPREALERTA", objSqlConnection);
				objSqlCommand.CommandType = CommandType.StoredProcedure;

				SqlParameter objSqlParameter = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
				objSqlParameter.Value = strPaisOrigen;
				objSqlCommand.Parameters.Add(objSqlParameter);

				objSqlParameter = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
				objSqlParameter.Value = strCiudadOrigen;
				objSqlCommand.Parameters.Add(objSqlParameter);

				// The product filter is sent only for codes above 0.
				if (intTipoProducto > 0)
				{
					objSqlParameter = new SqlParameter("@CODPRD", SqlDbType.Int);
					objSqlParameter.Value = intTipoProducto;
					objSqlCommand.Parameters.Add(objSqlParameter);
				}

				objSqlParameter = new SqlParameter("@FECREGINICIAL", SqlDbType.SmallDateTime);
				objSqlParameter.Value = dtFechaInicial;
				objSqlCommand.Parameters.Add(objSqlParameter);

				objSqlParameter = new SqlParameter("@FECREGFINAL", SqlDbType.SmallDateTime);
				objSqlParameter.Value = dtFechaFinal;
				objSqlCommand.Parameters.Add(objSqlParameter);

				// The client code is always sent, including 0.
				objSqlParameter = new SqlParameter("@CODCLI", SqlDbType.Int);
				objSqlParameter.Value = intCodigoCliente;
				objSqlCommand.Parameters.Add(objSqlParameter);
            
				SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
				DataSet objDataSet = new DataSet();

				objSqlDataAdapter.Fill(objDataSet, "ENV_PREALERTADOS");
				return objDataSet;
			}
			catch (Exception objEx)
			{
				throw objEx;
			}
		}

		/// <summary>
		/// Método que permite obtener el maestro de una planilla box
		/// </summary>
		/// <param name="strOficina">Código de la oficina donde está el box</param>
		/// <param name="strConsecutivo">Consecutivo de la guía</param>
		/// <returns>Maestro de la planilla box</returns>
		static public DataSet TraerMaestroGuiaPrealerta(string strOficina, string strConsecutivo)
		{
			// Looks up a master record by office code plus guide consecutive, the same two values
			// Cargar joins into Guia. Rows are returned as they come.
			try
			{
				BDAcceso objBDAcceso = new BDAcceso();
				SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();

				SqlCommand objSqlCommand = new SqlCommand("ENV_GETMCONCEPTOSADICIONALESBOX", objSqlConnection);
				objSqlCommand.CommandType = CommandType.StoredProcedure;

				SqlParameter objSqlParameter = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
				objSqlParameter.Value = strOficina;
				objSqlCommand.Parameters.Add(objSqlParameter);

				objSqlParameter = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
				objSqlParameter.Value = strConsecutivo;
				objSqlCommand.Parameters.Add(objSqlParameter);

				SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
				DataSet objDataSet = new DataSet();
				objSqlDataAdapter.Fill(objDataSet, "ENV_MCONCEPTOSADICIONALESBOX");
				return objDataSet;
			}
			catch (Exception objEx)
			{
				throw objEx;
			}
		}

		/// <summary>
		/// Método que permite obtener el detalle de una planilla box
		/// </summary>
		/// <param name="intCodigoBox">Código del box</param>
		/// <returns>Detalle del box</returns>
		static public DataSet TraerDetalleGuiaPrealerta(int intCodigoBox)
		{
			// Returns the concept rows of one master code as they come from the procedure.
			try
			{
				BDAcceso objBDAcceso = new BDAcceso();
				SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();

				SqlCommand objSqlCommand = new SqlCommand("ENV_GETDCONCEPTOSADICIONALESBOX", objSqlConnection);
				objSqlCommand.CommandType = CommandType.StoredProcedure;

				// The integer code is passed through a parameter declared as VarChar of size 6, so
				// it travels to the procedure as text.
				SqlParameter objSqlParameter = new SqlParameter("@CODCONADIBOX", SqlDbType.VarChar, 6);
				objSqlParameter.Value = intCodigoBox;
				objSqlCommand.Parameters.Add(objSqlParameter);
            
				SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
				DataSet objDataSet = new DataSet();
				objSqlDataAdapter.Fill(objDataSet, "ENV_DCONCEPTOSADICIONALESBOX");
				return objDataSet;
			}
			catch (Exception objEx)
			{
				throw objEx;
			}
		}

		/// <summary>
		/// Actualiza el estado de la guía de prealerta
		/// </summary>
		static public void ActualizarEstadoPrealertados(int intCodigosConceptoBox, int intCodigoEstado, SqlTransaction pSqlTransaction = null)
		{
			// Stays null until a connection is chosen, so the finally block can tell whether there
			// is anything to close.
			SqlConnection objSqlConnection = null;
			try
			{
				// With no transaction, the method opens and later closes its own connection and
				// runs without a transaction. With a transaction, it borrows that transaction's
				// connection and leaves commit and close to the caller.
				if (pSqlTransaction == null)
				{
					BDAcceso objBDAcceso = new BDAcceso();
					objSqlConnection = objBDAcceso.GetConnectionPVentas();
					objSqlConnection.Open();
				}
				else
					objSqlConnection = pSqlTransaction.Connection;

				SqlCommand objSqlCommand = new SqlCommand("ENV_UPDATEESTADOMPREALERTA", objSqlConnection);
				objSqlCommand.CommandType = CommandType.StoredProcedure;

				SqlParameter objSqlParameter = new SqlParameter("@CODCONADIBOX", SqlDbType.Int);
				objSqlParameter.Value = intCodigosConceptoBox;
				objSqlCommand.Parameters.Add(objSqlParameter);

				SqlParameter objSqlParameter1 = new SqlParameter("@CODEST", SqlDbType.Int);
				objSqlParameter1.Value = intCodigoEstado;
				objSqlCommand.Parameters.Add(objSqlParameter1);

				// Enlisting is required when the borrowed connection has a pending transaction.
				if (pSqlTransaction != null)
					objSqlCommand.Transaction = pSqlTransaction;

				objSqlCommand.ExecuteNonQuery();
			}
			catch (Exception objEx)
			{
				throw objEx;
			}
			finally
			{
				// Closes only a connection this method opened; a caller's connection stays open
				// for the rest of its transaction.
				if (pSqlTransaction == null && objSqlConnection != null)
					objSqlConnection.Close();
			}
		}

		/// <summary>
		/// Actualiza el consecutivo del envío box
		/// </summary>
		static public void ActualizarConsecutivoGuia(int intCodigosConceptoBox, string strConsecutivoGuia, SqlTransaction pSqlTransaction = null)
		{
			// Writes a new CONGUI for a master code, with the same optional-transaction handling
			// as ActualizarEstadoPrealertados. CONGUI is the value Cargar appends to the office
			// code to build Guia.
			SqlConnection objSqlConnection = null;
			try
			{
				if (pSqlTransaction == null)
				{
					BDAcceso objBDAcceso = new BDAcceso();
					objSqlConnection = objBDAcceso.GetConnectionPVentas();
					objSqlConnection.Open();
				}
				else
					objSqlConnection = pSqlTransaction.Connection;

				SqlCommand objSqlCommand = new SqlCommand("ENV_UPDATEGUIAMPREALERTA", objSqlConnection);
				objSqlCommand.CommandType = CommandType.StoredProcedure;

				SqlParameter objSqlParameter = new SqlParameter("@CODCONADIBOX", SqlDbType.Int);
				objSqlParameter.Value = intCodigosConceptoBox;
				objSqlCommand.Parameters.Add(objSqlParameter);

				SqlParameter objSqlParameter1 = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
				objSqlParameter1.Value = strConsecutivoGuia;
				objSqlCommand.Parameters.Add(objSqlParameter1);

				if (pSqlTransaction != null)
					objSqlCommand.Transaction = pSqlTransaction;

				objSqlCommand.ExecuteNonQuery();
			}
			catch (Exception objEx)
			{
				throw objEx;
			}
			finally
			{
				// Leaves a borrowed connection open so the caller's transaction can continue.
				if (pSqlTransaction == null && objSqlConnection != null)
					objSqlConnection.Close();
			}
		}

		/// <summary>
		/// Actualiza el valor declarado del envío box
		/// </summary>
		static public void ActualizarValorDeclaradoPrealertados(int intCodigoConceptoBox, double dblValorDeclarado, int intTipoEnvio)
		{
			// Updates the declared value (VALDEC) and also sends the shipment type. It always runs
			// in its own transaction and cannot join a caller's.
			BDAcceso objBDAcceso = new BDAcceso();
			SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
			objSqlConnection.Open();
			SqlTransaction objSqlTransaction = objSqlConnection.BeginTransaction();
			try
			{
				SqlCommand objSqlCommand = new SqlCommand("ENV_UPDATEVALDECMPREALERTA", objSqlConnection);
				objSqlCommand.CommandType = CommandType.StoredProcedure;

				SqlParameter objSqlParameter = new SqlParameter("@CODCONADIBOX", SqlDbType.Int);
				objSqlParameter.Value = intCodigoConceptoBox;
				objSqlCommand.Parameters.Add(objSqlParameter);

				SqlParameter objSqlParameter1 = new SqlParameter("@VALDEC", SqlDbType.Float);
				objSqlParameter1.Value = dblValorDeclarado;
				objSqlCommand.Parameters.Add(objSqlParameter1);

				SqlParameter objSqlParameter2 = new SqlParameter("@CODTIPENV", SqlDbType.Int);
				objSqlParameter2.Value = intTipoEnvio;
				objSqlCommand.Parameters.Add(objSqlParameter2);

				objSqlCommand.Transaction = objSqlTransaction;
				objSqlCommand.ExecuteNonQuery();
				// Committed here; on any error the catch rolls back before rethrowing.
				objSqlTransaction.Commit();
			}
			catch (Exception objEx)
			{
				objSqlTransaction.Rollback();
				throw objEx;
			}
			finally
			{
				objSqlConnection.Close();
			}
		}

		/// <summary>
		/// Actualiza el peso del envío box
		/// </summary>
		static public void ActualizarPesoPrealertados(int intCodigoConceptoBox, double dblPeso)
		{
			// Updates PESPAQ, the column Cargar reads into Peso, in its own short transaction.
			BDAcceso objBDAcceso = new BDAcceso();
			SqlConnection objSqlConnection = objBDAcceso.GetConnectionPVentas();
			objSqlConnection.Open();
			SqlTransaction objSqlTransaction = objSqlConnection.BeginTransaction();
			try
			{
				SqlCommand objSqlCommand = new SqlCommand("ENV_UPDATEPESOMPREALERTA", objSqlConnection);
				objSqlCommand.CommandType = CommandType.StoredProcedure;

				SqlParameter objSqlParameter = new SqlParameter("@CODCONADIBOX", SqlDbType.Int);
				objSqlParameter.Value = intCodigoConceptoBox;
				objSqlCommand.Parameters.Add(objSqlParameter);

				SqlParameter objSqlParameter1 = new SqlParameter("@PESPAQ", SqlDbType.Float);
				objSqlParameter1.Value = dblPeso;
				objSqlCommand.Parameters.Add(objSqlParameter1);

				objSqlCommand.Transaction = objSqlTransaction;
				objSqlCommand.ExecuteNonQuery();
				objSqlTransaction.Commit();
			}
			catch (Exception objEx)
			{
				objSqlTransaction.Rollback();
				throw objEx;
			}
			finally
			{
				// Runs whether the commit or the rollback path was taken.
				objSqlConnection.Close();
			}
		}

		#endregion
    }
}
