/*
 * Loads, inserts, updates and searches propietario records through stored procedures on the
 * connection returned by BDAcceso.GetConnectionPVentas. The lookup constructor runs the owner list
 * procedure with whichever filters are set and copies the first returned row into the inherited
 * Tercero properties and this class's own fields. Adicionar and Actualizar send every property as
 * a parameter inside a one-command transaction and turn a unique-key error into the return value
 * 3. The static methods run search procedures and hand back the filled DataSet without reading it.
 */
using BRIDEVEL.Componentes.BD;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace BRIDEVEL.Clases.Transporte
{
	/// <summary>
	/// Inherits Id, Documento, the name, contact and PersonaNatural fields and IdUsuarioCrea from
	/// Tercero, and adds the responsible person, the state and the lookup flag.
	/// </summary>
	public class Propietario : Tercero
	{
		#region PROPIEDADES
		private string strResponsableNombre;
		private double dblResponsableDocumento;
		private bool bEstado;
		/// <summary>
		/// Stays 0 unless the lookup constructor finds a matching row, when it becomes 1, so
		/// callers can tell a found record from an empty object.
		/// </summary>
		private int intExistePropietario;
		public string ResponsableNombre
		{
			get { return strResponsableNombre; }
			set { strResponsableNombre = value; }
		}

		public double ResponsableDocumento
		{
			get { return dblResponsableDocumento; }
			set { dblResponsableDocumento = value; }
		}

		/// <summary>
		/// Filled from IDESTADO when loading and sent as the ESTADO bit when saving.
		/// </summary>
		public bool Estado
		{
			get { return bEstado; }
			set { bEstado = value; }
		}
		public int ExistePropietario
		{
			get { return intExistePropietario; }
			set { intExistePropietario = value; }
		}
		#endregion

		#region INSTANCIAS
		/// <summary>
		/// Builds an empty object with ExistePropietario at 0, to be filled by hand before
		/// Adicionar.
		/// </summary>
		public Propietario()
		{
		}

		/// <summary>
		/// Each filter is sent only when it is positive or non-empty, so Propietario(0, "", 0)
		/// calls the procedure with no parameters. If no row comes back, the object keeps its
		/// defaults and ExistePropietario stays 0.
		/// </summary>
		public Propietario(int intIdTercero, string strNombre, decimal dDocumento)
		{
			try
			{
				BDAcceso objbaseDatos = new BDAcceso();
				SqlConnection cnn = objbaseDatos.GetConnectionPVentas();
				SqlCommand cmm = new SqlCommand("get_Lista_TRP_PROPIETARIO", cnn);
				cmm.CommandType = CommandType.StoredProcedure;

				if (intIdTercero > 0)
				{
					cmm.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 10, intIdTercero.ToString(), false));
				}

				if (!string.IsNullOrEmpty(strNombre))
				{
					cmm.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", SqlDbType.VarChar, 400, strNombre, false));
				}

				if (dDocumento > 0)
				{
					// The document is sent here as text, while the static lookup sends it as a
					// Decimal.
					cmm.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.VarChar, 400, dDocumento.ToString(), false));
				}

				SqlDataAdapter dat = new SqlDataAdapter(cmm);
				DataSet dts = new DataSet();
				// Fill opens and closes the connection itself, so no explicit Open is needed here.
				dat.Fill(dts, "get_Lista_TRP_PROPIETARIO");

				// Only the first row is read, even when the filters match several.
				if (dts.Tables.Count > 0 && dts.Tables[0].Rows.Count > 0)
				{
					this.Id = Convert.ToInt32(dts.Tables[0].Rows[0]["ID"].ToString());
					this.Documento = Convert.ToDouble(dts.Tables[0].Rows[0]["DOCUMENTO"].ToString());
					this.Apellidos = dts.Tables[0].Rows[0]["APELLIDOS"].ToString();
					this.Nombres = dts.Tables[0].Rows[0]["NOMBRES"].ToString();
					this.TipoIdentificacion1 = Convert.ToInt32(dts.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString());

					// Optional columns are copied only when they have content. A database null
					// converts to an empty string, so the property keeps its previous value.
					if (dts.Tables[0].Rows[0]["COMPANIA"] != null && dts.Tables[0].Rows[0]["COMPANIA"].ToString() != string.Empty)
					{
						this.Compania = dts.Tables[0].Rows[0]["COMPANIA"].ToString();
					}

					if (dts.Tables[0].Rows[0]["IDESTADO"] != null && dts.Tables[0].Rows[0]["IDESTADO"].ToString() != string.Empty)
					{
						// IDESTADO is converted to an integer and then to bool: 0 gives false, and
						// any other value, such as 1, gives true.
						this.Estado = Convert.ToBoolean(Convert.ToInt32(dts.Tables[0].Rows[0]["IDESTADO"]));
					}
					if (dts.Tables[0].Rows[0]["TELEFONO1"] != null && dts.Tables[0].Rows[0]["TELEFONO1"].ToString() != string.Empty)
					{
						this.Telefono1 = dts.Tables[0].Rows[0]["TELEFONO1"].ToString();
					}

					if (dts.Tables[0].Rows[0]["TELEFONO2"] != null && dts.Tables[0].Rows[0]["TELEFONO2"].ToString() != string.Empty)
					{
						this.Telefono2 = dts.Tables[0].Rows[0]["TELEFONO2"].ToString();
					}

					if (dts.Tables[0].Rows[0]["EMAIL"] != null && dts.Tables[0].Rows[0]["EMAIL"].ToString() != string.Empty)
					{
						this.Email = dts.Tables[0].Rows[0]["EMAIL"].ToString();
					}

					if (dts.Tables[0].Rows[0]["DIRECCION"] != null && dts.Tables[0].Rows[0]["DIRECCION"].ToString() != string.Empty)
					{
						this.Direccion = dts.Tables[0].Rows[0]["DIRECCION"].ToString();
					}

					if (dts.Tables[0].Rows[0]["CELULAR"] != null && dts.Tables[0].Rows[0]["CELULAR"].ToString() != string.Empty)
					{
						this.Celular = dts.Tables[0].Rows[0]["CELULAR"].ToString();
					}

					// Unlike the optional columns, this column and the ones read before the checks
					// are converted without a guard, so a null or empty value there makes the
					// conversion throw.
					this.PersonaNatural = Convert.ToBoolean(Convert.ToInt32(dts.Tables[0].Rows[0]["INDPERSONANATURAL"]));
					intExistePropietario = 1;
				}
			}
			catch (Exception ex)
			{
				// Any failure, including a conversion error, comes out as a plain Exception that
				// carries only the original message.
				throw new Exception(ex.Message);
			}
		}
		#endregion

		#region MÉTODOS
        /// <summary>
        /// Inserts the current property values through set_Insertar_TRP_PROPIETARIO. It returns the
        /// affected-row count from ExecuteNonQuery, or 3 when the error message mentions a unique
        /// key.
        /// </summary>
        public int Adicionar()
		{
			BDAcceso objbaseDatos = new BDAcceso();
			SqlConnection cnn = objbaseDatos.GetConnectionPVentas();
			SqlCommand cmm = new SqlCommand("set_Insertar_TRP_PROPIETARIO", cnn);
			SqlTransaction tran = null;
			try
			{
				cmm.CommandType = CommandType.StoredProcedure;
				// ID is the only parameter built with the last argument true, and it is given no
				// value.
				cmm.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, string.Empty, true));
				cmm.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", SqlDbType.Int, 0, this.TipoIdentificacion1.ToString(), false));
				cmm.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, this.Documento.ToString(), false));
				cmm.Parameters.Add(BDAcceso.getSqlParameter("APELLIDOS", SqlDbType.VarChar, 200, this.Apellidos, false));
				cmm.Parameters.Add(BDAcceso.getSqlParameter("NOMBRES", SqlDbType.VarChar, 200, this.Nombres, false));
				// Booleans are passed in their text form, True or False, for the bit parameters.
				cmm.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Bit, 1, this.Estado.ToString(), false));
				cmm.Parameters.Add(BDAcceso.getSqlParameter("INDPERSONANATURAL", SqlDbType.Bit, 1, this.PersonaNatural.ToString(), false));
				cmm.Parameters.Add(BDAcceso.getSqlParameter("COMPANIA", SqlDbType.VarChar, 400, this.Compania, false));
				cmm.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", SqlDbType.VarChar, 256, this.Direccion, false));
				cmm.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", SqlDbType.VarChar, 256, this.Telefono1, false));
				cmm.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO2", SqlDbType.VarChar, 256, this.Telefono2, false));
				cmm.Parameters.Add(BDAcceso.getSqlParameter("EMAIL", SqlDbType.VarChar, 256, this.Email, false));
				cmm.Parameters.Add(BDAcceso.getSqlParameter("IDUSUARIOCREA", SqlDbType.Int, 0, this.IdUsuarioCrea.ToString(), false));
				cmm.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", SqlDbType.VarChar, 256, this.Celular, false));


				// The connection is opened only after all parameters are built, and the command
				// must be attached to the transaction before it runs.
				cnn.Open();
				tran = cnn.BeginTransaction();
				cmm.Transaction = tran;
				int r = cmm.ExecuteNonQuery();
				tran.Commit();
				cnn.Close();

				return r;
			}
			catch (Exception ex)
			{
				// tran is still null if Open or BeginTransaction failed, so a rollback is
				// attempted only once a transaction exists.
				if (tran != null) tran.Rollback();
				cnn.Close();

				// Detection relies on the text of the error message. Every other failure is
				// rethrown unchanged after the rollback and close.
				if (ex.Message.Contains("UNIQUE KEY"))
				{
					return 3;
				}
				else
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Follows the same flow as Adicionar against set_Actualizar_TRP_PROPIETARIO, with the row
		/// chosen by intId rather than by the object's own Id.
		/// </summary>
		public int Actualizar(int intId)
        {
            BDAcceso objbaseDatos = new BDAcceso();
            SqlConnection cnn = objbaseDatos.GetConnectionPVentas();
            SqlCommand cmm = new SqlCommand("set_Actualizar_TRP_PROPIETARIO", cnn);
            SqlTransaction tran = null;
            try
            {
                cmm.CommandType = CommandType.StoredProcedure;
                cmm.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intId.ToString(), false));
                cmm.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", SqlDbType.Int, 0, this.TipoIdentificacion1.ToString(), false));
                cmm.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, this.Documento.ToString(), false));
                cmm.Parameters.Add(BDAcceso.getSqlParameter("APELLIDOS", SqlDbType.VarChar, 200, this.Apellidos, false));
                cmm.Parameters.Add(BDAcceso.getSqlParameter("NOMBRES", SqlDbType.VarChar, 200, this.Nombres, false));
                cmm.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Bit, 1, this.Estado.ToString(), false));
                cmm.Parameters.Add(BDAcceso.getSqlParameter("INDPERSONANATURAL", SqlDbType.Bit, 1, this.PersonaNatural.ToString(), false));
                cmm.Parameters.Add(BDAcceso.getSqlParameter("COMPANIA", SqlDbType.VarChar, 400, this.Compania, false));
                cmm.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", SqlDbType.VarChar, 256, this.Direccion, false));
                cmm.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", SqlDbType.VarChar, 256, this.Telefono1, false));
                cmm.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO2", SqlDbType.VarChar, 256, this.Telefono2, false));
                cmm.Parameters.Add(BDAcceso.getSqlParameter("EMAIL", SqlDbType.VarChar, 256, this.Email, false));
                cmm.Parameters.Add(BDAcceso.getSqlParameter("IDUSUARIOMOD", SqlDbType.Int, 0, this.IdUsuarioCrea.ToString(), false));
                cmm.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", SqlDbType.VarChar, 256, this.Celular, false));

                cnn.Open();
                tran = cnn.BeginTransaction();
                cmm.Transaction = tran;
                int r = cmm.ExecuteNonQuery();
                tran.Commit();
                cnn.Close();

                return r;
            }
            catch (Exception ex)
            {
                if (tran != null) tran.Rollback();
                cnn.Close();

                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;
                }
                else
                {
                    throw;
                }
            }
        }

		/// <summary>
		/// Runs TRP_GETTERCEROPROP with the search text and returns the raw DataSet, whose first
		/// table is named after the procedure. Errors are rethrown as a new Exception whose message
		/// is the original stack trace.
		/// </summary>
		public static DataSet GetListaTerceroProptierario(string pBusqueda)
		{
			try
			{
				BDAcceso objbaseDatos = new BDAcceso();
				SqlConnection cnn = objbaseDatos.GetConnectionPVentas();
				SqlCommand cmm = new SqlCommand("TRP_GETTERCEROPROP", cnn);
				cmm.CommandType = CommandType.StoredProcedure;
				cmm.Parameters.Add(BDAcceso.getSqlParameter("BUSQUEDA", SqlDbType.VarChar, 250, pBusqueda, false));
				SqlDataAdapter adap = new SqlDataAdapter(cmm);
				DataSet dts = new DataSet();
				adap.Fill(dts, "TRP_GETTERCEROPROP");
				return dts;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.StackTrace);
			}
		}

		/// <summary>
		/// Uses the same owner list procedure as the lookup constructor but returns every matching
		/// row. Filters are added only for a positive id or document and a name other than the
		/// empty string, so a null name is still passed.
		/// </summary>
		public static DataSet GetListaTerceroProptierario(int pIdTercero, decimal dblDocumento, string strNombre)
		{
			try
			{
				BDAcceso objbaseDatos = new BDAcceso();
				SqlConnection cnn = objbaseDatos.GetConnectionPVentas();
				SqlCommand cmm = new SqlCommand("get_Lista_TRP_PROPIETARIO", cnn);
				cmm.CommandType = CommandType.StoredProcedure;

				if (pIdTercero > 0)
				{
					cmm.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, pIdTercero.ToString(), false));
				}

				if (dblDocumento > 0)
				{
					cmm.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, dblDocumento.ToString(), false));
				}

				if (strNombre != string.Empty)
				{
					cmm.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", SqlDbType.VarChar, 400, strNombre, false));
				}

				SqlDataAdapter adap = new SqlDataAdapter(cmm);
				DataSet dts = new DataSet();
				adap.Fill(dts, "get_Lista_TRP_PROPIETARIO");
				return dts;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.StackTrace);
			}
		}

		/// <summary>
		/// Queries get_Lista_TRP_PROPIETARIO_VENCIDO filtered by owner, vehicle or both; a zero or
		/// negative id leaves that filter out.
		/// </summary>
		public static DataSet GetListaTerceroProptierarioVencimiento(int pIdTercero, int pIdVehiculo)
		{
			try
			{
				BDAcceso objbaseDatos = new BDAcceso();
				SqlConnection cnn = objbaseDatos.GetConnectionPVentas();
				SqlCommand cmm = new SqlCommand("get_Lista_TRP_PROPIETARIO_VENCIDO", cnn);
				cmm.CommandType = CommandType.StoredProcedure;

				if (pIdTercero > 0)
				{
					cmm.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, pIdTercero.ToString(), false));
				}

				if (pIdVehiculo > 0)
				{
					cmm.Parameters.Add(BDAcceso.getSqlParameter("IDVEHICULO", SqlDbType.Int, 0, pIdVehiculo.ToString(), false));
				}

				SqlDataAdapter adap = new SqlDataAdapter(cmm);
				DataSet dts = new DataSet();
				adap.Fill(dts, "get_Lista_TRP_PROPIETARIO_VENCIDO");
				return dts;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.StackTrace);
			}
		}

		/// <summary>
		/// Follows the same pattern as the text search above, against TRP_GETTERCEROTENEDOR.
		/// </summary>
		public static DataSet GetListaTerceroTenedor(string pBusqueda)
		{
			try
			{
				BDAcceso objbaseDatos = new BDAcceso();
				SqlConnection cnn = objbaseDatos.GetConnectionPVentas();
				SqlCommand cmm = new SqlCommand("TRP_GETTERCEROTENEDOR", cnn);
				cmm.CommandType = CommandType.StoredProcedure;
				cmm.Parameters.Add(BDAcceso.getSqlParameter("BUSQUEDA", SqlDbType.VarChar, 250, pBusqueda, false));
				SqlDataAdapter adap = new SqlDataAdapter(cmm);
				DataSet dts = new DataSet();
				adap.Fill(dts, "TRP_GETTERCEROTENEDOR");
				return dts;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.StackTrace);
			}
		}

		/// <summary>
		/// Follows the same text-search pattern against TRP_GETTERCEROPROVEEDOR, with the same
		/// stack-trace rethrow on error.
		/// </summary>
		public static DataSet GetListaTerceroProveedor(string pBusqueda)
		{
			try
			{
				BDAcceso objbaseDatos = new BDAcceso();
				SqlConnection cnn = objbaseDatos.GetConnectionPVentas();
				SqlCommand cmm = new SqlCommand("TRP_GETTERCEROPROVEEDOR", cnn);
				cmm.CommandType = CommandType.StoredProcedure;
				cmm.Parameters.Add(BDAcceso.getSqlParameter("BUSQUEDA", SqlDbType.VarChar, 250, pBusqueda, false));
				SqlDataAdapter adap = new SqlDataAdapter(cmm);
				DataSet dts = new DataSet();
				adap.Fill(dts, "TRP_GETTERCEROPROVEEDOR");
				return dts;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.StackTrace);
			}
		}
		#endregion
	}
}
