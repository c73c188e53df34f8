/*
 * Pais and PaisOperacion read and write country records in the database reached through
 * BDAcceso.GetConnectionPVentas, mostly through stored procedures and partly through inline
 * queries over table-valued functions. Pais holds a code, a name and a culture. Its code-taking
 * constructor fills these from output parameters, and its instance methods insert, update or
 * delete using whatever the backing fields hold at the time of the call. The static methods return
 * DataSets, or add and remove a country's link to an origin type in GEN_PAISESOPERACION.
 * PaisOperacion first loads the base country, then loads per-operation settings, and can write
 * those settings back or advance the invoice counter inside a transaction the caller owns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Administracion
{
    /// <summary>
    /// Country entity. The parameterless constructor leaves all three fields as empty strings, so a
    /// caller must set at least Codigo before InsertarPais, ActualizarPais or EliminarPais, because
    /// those methods send the backing fields as they stand.
    /// </summary>
    public class Pais
    {
        #region Propiedades

        /// <summary>
        /// Country code. Every command here declares it as VarChar of size 3, and SqlClient
        /// truncates a longer input value to that size before sending it.
        /// </summary>
        private string strCodigo_g = "";
        public string Codigo { get { return strCodigo_g; } set { strCodigo_g = value; } }

        /// <summary>
        /// Country name, declared as VarChar(40) both when it is read and when it is written.
        /// </summary>
        private string strNombre_g = "";
        public string Nombre { get { return strNombre_g; } set { strNombre_g = value; } }

        /// <summary>
        /// Culture value, declared as VarChar(5) in every command that reads or writes it.
        /// </summary>
        private string strCultura_g = "";
        public string Cultura { get { return strCultura_g; } set { strCultura_g = value; } }

        #endregion Propiedades

        #region Constructores

        public Pais()
        { }

        /// <summary>
        /// Loads one country in a single round trip to GEN_GETPAIS: the code goes in, and the name
        /// and culture come back as output parameters rather than as a result set.
        /// </summary>
        public Pais(string strCodigo_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("GEN_GETPAIS", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            // Parametro Codigo Pais
            SqlParameter objParametroCodigoPais = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objParametroCodigoPais.Value = strCodigo_p;
            objComando.Parameters.Add(objParametroCodigoPais);

            // Parametro Nombre Pais
            SqlParameter objParametroNombrePais = new SqlParameter("@NOMPAI", SqlDbType.VarChar, 40);
            // An output parameter needs its size declared to receive text, so a name longer than
            // 40 characters comes back cut to 40.
            objParametroNombrePais.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametroNombrePais);

            // Parametro Cultura
            SqlParameter objParametroCultura = new SqlParameter("@CULTURA", SqlDbType.VarChar, 5);
            objParametroCultura.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametroCultura);

            // The connection is opened only around the single call and closed right after it.
            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();

            // Codigo is taken from the argument, not from the database, so it keeps the requested
            // code even when no country matched.
            strCodigo_g = strCodigo_p;
            // An output parameter the procedure leaves unset holds DBNull, whose ToString is an
            // empty string, so an unknown code gives an empty name and culture instead of
            // throwing.
            strNombre_g = objParametroNombrePais.Value.ToString();
            strCultura_g = objParametroCultura.Value.ToString();
        }

        #endregion Constructores

        #region Metodos

        /// <summary>
        /// Actualiza un pais en la base de datos.
        /// </summary>
        /// <returns>Un error controlado</returns>
        public string ActualizarPais()
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("GEN_ACTUALIZAPAISES", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            // Parametro Codigo Pais
            SqlParameter objParametroCodigoPais = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objParametroCodigoPais.Value = strCodigo_g;
            objComando.Parameters.Add(objParametroCodigoPais);

            // Parametro Nombre Pais
            SqlParameter objParametroNombrePais = new SqlParameter("@NOMPAI", SqlDbType.VarChar, 40);
            objParametroNombrePais.Value = strNombre_g;
            objComando.Parameters.Add(objParametroNombrePais);

            // Parametro Cultura
            SqlParameter objParametroCultura = new SqlParameter("@CULTURA", SqlDbType.VarChar, 5);
            objParametroCultura.Value = strCultura_g;
            objComando.Parameters.Add(objParametroCultura);

            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();

            return "";
        }

        /// <summary>
        /// Inserta un pais en la base de datos.
        /// </summary>
        /// <returns>Un error controlado</returns>
        public string InsertarPais()
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("GEN_INSERTAPAISES", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            // Parametro Codigo Pais
            SqlParameter objParametroCodigoPais = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objParametroCodigoPais.Value = strCodigo_g;
            objComando.Parameters.Add(objParametroCodigoPais);

            // Parametro Nombre Pais
            SqlParameter objParametroNombrePais = new SqlParameter("@NOMPAI", SqlDbType.VarChar, 40);
            objParametroNombrePais.Value = strNombre_g;
            objComando.Parameters.Add(objParametroNombrePais);

            // Parametro Cultura
            SqlParameter objParametroCultura = new SqlParameter("@CULTURA", SqlDbType.VarChar, 5);
            objParametroCultura.Value = strCultura_g;
            objComando.Parameters.Add(objParametroCultura);

            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();

            return "";
        }

        /// <summary>
        /// Elimina un pais de la base de datos.
        /// </summary>
        /// <returns>Un error controlado</returns>
        public string EliminarPais()
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("GEN_ELIMINAPAISES", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            // Parametro Codigo Pais
            SqlParameter objParametroCodigoPais = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objParametroCodigoPais.Value = strCodigo_g;
            objComando.Parameters.Add(objParametroCodigoPais);

            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();

            return "";
        }

        /// <summary>
        /// Retorna los paises existentes en el sistema.
        /// </summary>
        /// <returns>Dataset con los paises</returns>
        public DataSet TraerListadoPaises()
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            // The string constructor builds a Text SelectCommand, so the procedure name alone runs
            // as a batch. SQL Server executes a bare procedure name as EXEC when it is the first
            // statement. Fill opens and closes the connection itself.
            SqlDataAdapter objAdaptador = new SqlDataAdapter("GEN_GETLISTADOPAISES", objConexion);
            DataSet objDataSet = new DataSet();
            // The result table is named GEN_PAISES, and callers must look it up by that name.
            objAdaptador.Fill(objDataSet, "GEN_PAISES");

            return objDataSet;
        }

        /// <summary>
        /// Trae los paises 
        /// </summary>
        /// <param name="intTipOrigen_p">Tipo de origen</param>
        /// <returns>Lista de paises</returns>
        public static DataSet TraerPaises(int intTipOrigen_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            // Inline query over the table-valued function, with the integer written into the text
            // and rows sorted by NOMPAI. The result lands in a table named GEN_PAISESASIGNADOS.
            SqlDataAdapter objAdaptador = new SqlDataAdapter("SELECT * FROM GEN_GETPAISESOPERACION(" +
                                                            intTipOrigen_p.ToString() + ") ORDER BY NOMPAI", objConexion);
            DataSet objDataSet = new DataSet();
            objAdaptador.Fill(objDataSet, "GEN_PAISESASIGNADOS");

            return objDataSet;
        }

        /// <summary>
        /// Trae los paises disponibles para la operación.
        /// </summary>
        /// <param name="intTipOrigen_p">Tipo de origen</param>
        /// <returns>Lista de paises</returns>
        public static DataSet TraerPaisesDisponibles(int intTipOrigen_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            // Same pattern as TraerPaises but over GEN_GETPAISESDISPONIBLESOP. The result lands in
            // a table named GEN_PAISESDISPONIBLES.
            SqlDataAdapter objAdaptador = new SqlDataAdapter("SELECT * FROM GEN_GETPAISESDISPONIBLESOP(" + 
                                                intTipOrigen_p.ToString() + ") ORDER BY NOMPAI", objConexion);
            DataSet objDataSet = new DataSet();
            objAdaptador.Fill(objDataSet, "GEN_PAISESDISPONIBLES");

            return objDataSet;
        }

        /// <summary>
        /// Trae todos los paises operacion del sistema.
        /// </summary>
        /// <returns>Lista de paises</returns>
        public static DataSet TraerPaisesOperacion()
        {
            // Combines origin types 1 and 2. UNION drops rows that are identical in every column,
            // so a country returned the same way for both types appears once. There is no ORDER
            // BY, so row order is not fixed.
            string strSentenciaSQL = "SELECT * FROM GEN_GETPAISESOPERACION(1)" + " UNION " +
                                     "SELECT * FROM GEN_GETPAISESOPERACION(2)";

            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlDataAdapter objAdaptador = new SqlDataAdapter(strSentenciaSQL, objConexion);
            DataSet objDataSet = new DataSet();
            // Uses the same table name as TraerPaisesDisponibles, so callers cannot tell the two
            // results apart by name.
            objAdaptador.Fill(objDataSet, "GEN_PAISESDISPONIBLES");

            return objDataSet;
        }

        /// <summary>
        /// Trae los paises que hacen parte de la operación 
        /// </summary>
        /// <param name="intTipoOrigen_p">Tipo de operación</param>
        /// <returns>Lista de paises</returns>
        public static DataSet TraerPaisesOperacion(int intTipoOrigen_p)
        {
            // Single-type variant with no ORDER BY. The result lands in a table named
            // GEN_PAISESORIGEN.
            string strSentenciaSQL = "SELECT * FROM GEN_GETPAISESOPERACION(" + intTipoOrigen_p.ToString() + ")";

            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlDataAdapter objAdaptador = new SqlDataAdapter(strSentenciaSQL, objConexion);
            DataSet objDataSet = new DataSet();
            objAdaptador.Fill(objDataSet, "GEN_PAISESORIGEN");

            return objDataSet;
        }

        /// <summary>
        /// Eliminar un país de un tipo de operacion.
        /// </summary>
        /// <param name="strCodigo_p">Código del pais</param>
        /// <param name="intTipOrigen_p">Tipo de operación</param>
        public static void QuitarPaisTipoOrigen(string strCodigo_p, int intTipOrigen_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            // Removes every row matching both the code and the type. If no row matches, the
            // statement still succeeds and affects zero rows.
            string strSentenciaSQL  = "DELETE FROM GEN_PAISESOPERACION";
                   strSentenciaSQL += " WHERE CODPAI = @CODPAI AND INDTIPORI = " + intTipOrigen_p;
            SqlCommand objComando = new SqlCommand(strSentenciaSQL, objConexion);
            objComando.CommandType = CommandType.Text;
            // A null code is turned into an empty string, so the WHERE compares against '' instead
            // of NULL. The VarChar size is not given and is inferred from the value.
            objComando.Parameters.Add("@CODPAI", SqlDbType.VarChar).Value = strCodigo_p ?? string.Empty;

            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();
        }

        /// <summary>
        /// Asigna un pais a una operacion.
        /// </summary>
        /// <param name="strCodigo_p">Código del pais</param>
        /// <param name="intTipOrigen_p">Tipo de operación</param>
        public static void AdicionarPaisTipoOrigen(string strCodigo_p, int intTipOrigen_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            // The new row starts with the invoice counter '0000000001', office billing 0 and hour
            // difference 0, the same defaults that PaisOperacion's fields start with.
            string strSentenciaSQL  = "INSERT INTO GEN_PAISESOPERACION (CODPAI, INDTIPORI, CONFAC, INDFACOFI, HORADIFERENCIA) VALUES";
                   strSentenciaSQL += " (@CODPAI, " + intTipOrigen_p + ", '0000000001', 0, 0)";
            SqlCommand objComando = new SqlCommand(strSentenciaSQL, objConexion);
            objComando.CommandType = CommandType.Text;
            // As in QuitarPaisTipoOrigen, a null code is stored as an empty string rather than as
            // NULL.
            objComando.Parameters.Add("@CODPAI", SqlDbType.VarChar).Value = strCodigo_p ?? string.Empty;

            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();
        }

        /// <summary>
        /// Takes the country code as input and returns the rows of GEN_GETLISTADOCUENTASPUCPAIS in
        /// a table named GEN_CUENTASPUCPAIS.
        /// </summary>
        public static DataSet TraerListadoCuentasPUC(string strPais_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            // The collection initializer adds @CODPAI as VarChar(3) without a value, and the next
            // line fills that value in by parameter name.
            SqlCommand objComando = new SqlCommand("GEN_GETLISTADOCUENTASPUCPAIS", objConexion)
            {
                CommandType = CommandType.StoredProcedure,
                Parameters = { { "@CODPAI", SqlDbType.VarChar, 3 } }
            };
            objComando.Parameters["@CODPAI"].Value = strPais_p;

            // The adapter wraps the prepared command and opens and closes the connection itself
            // during Fill.
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objDataSet = new DataSet();
            objAdaptador.Fill(objDataSet, "GEN_CUENTASPUCPAIS");

            return objDataSet;
        }

        #endregion Metodos
    }

    /// <summary>
    /// Clase que contiene las propiedades de la configuración del pais para la operación.
    /// </summary>
    public class PaisOperacion : Pais
    {
        /// <summary>
        /// Defaults to origin type 1. The constructor always overwrites it, and the remaining
        /// defaults match the values AdicionarPaisTipoOrigen inserts.
        /// </summary>
        private int intTipoOperacion_l = 1;
        public int TipoOperacion { get { return intTipoOperacion_l; } set { intTipoOperacion_l = value; } }

        /// <summary>
        /// Invoice counter as text. GenerarConsecutivoFacturacion refreshes it, and Actualizar
        /// writes it back.
        /// </summary>
        private string strConsecutivoFactura_l = "0000000001";
        public string ConsecutivoFactura { get { return strConsecutivoFactura_l; } set { strConsecutivoFactura_l = value; } }

        /// <summary>
        /// Whether invoicing is done per office, read from and written to the bit column INDFACOFI.
        /// </summary>
        private bool bolFacturarOficina_l = false;
        public bool FacturarPorOficina { get { return bolFacturarOficina_l; } set { bolFacturarOficina_l = value; } }

        /// <summary>
        /// Hour difference stored as a whole number in HORADIFERENCIA.
        /// </summary>
        private int intHoraDiferencia_l = 0;
        public int HoraDiferencia { get { return intHoraDiferencia_l; } set { intHoraDiferencia_l = value; } }

        #region Constructores

        /// <summary>
        /// The base constructor runs first and makes its own round trip to GEN_GETPAIS, so building
        /// one instance opens two connections one after the other.
        /// </summary>
        public PaisOperacion(string strCodigo_p, int intTipoOperacion_p)
            : base(strCodigo_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("GEN_GETPAISOPERACION", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            // Parametro Codigo Pais
            SqlParameter objParametroCodigoPais = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objParametroCodigoPais.Value = strCodigo_p;
            objComando.Parameters.Add(objParametroCodigoPais);

            // Parametro Tipo de Operacion
            SqlParameter objParametroTipoOperacion = new SqlParameter("@INDTIPORI", SqlDbType.Int);
            // The type is sent as an input parameter here and also kept in intTipoOperacion_l, so
            // later updates and counter increments target the same row.
            objParametroTipoOperacion.Value = intTipoOperacion_p;
            objComando.Parameters.Add(objParametroTipoOperacion);

            // Parametro Consecutivo Factura
            SqlParameter objParametroConsecutivoFactura = new SqlParameter("@CONFAC", SqlDbType.VarChar, 50);
            objParametroConsecutivoFactura.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametroConsecutivoFactura);

            // Parametro Facturar por Oficina
            SqlParameter objParametroFacturarOficina = new SqlParameter("@INDFACOFI", SqlDbType.Bit);
            objParametroFacturarOficina.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametroFacturarOficina);

            // Parametro Hora Diferencia
            SqlParameter objParametroHoraDiferencia = new SqlParameter("@HORADIFERENCIA", SqlDbType.Int);
            objParametroHoraDiferencia.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametroHoraDiferencia);

            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();

            intTipoOperacion_l = intTipoOperacion_p;
            strConsecutivoFactura_l = Convert.ToString(objParametroConsecutivoFactura.Value);
            // If the procedure leaves the flag or the hour difference as NULL, for example when no
            // row exists for that type, Convert.ToBoolean or Convert.ToInt32 throws
            // InvalidCastException and construction fails. By contrast, Convert.ToString turns a
            // NULL counter into an empty string.
            bolFacturarOficina_l = Convert.ToBoolean(objParametroFacturarOficina.Value);
            intHoraDiferencia_l = Convert.ToInt32(objParametroHoraDiferencia.Value);
        }

        #endregion Constructores

        #region Métodos

        /// <summary>
        /// Actualiza un pais en la base de datos.
        /// </summary>
        public void Actualizar()
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("GEN_ACTUALIZAPAISESOPERACION", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            // Parametro Codigo Pais
            SqlParameter objParametroCodigoPais = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objParametroCodigoPais.Value = Codigo;
            objComando.Parameters.Add(objParametroCodigoPais);

            // Parametro Tipo de Operacion
            SqlParameter objParametroTipoOperacion = new SqlParameter("@INDTIPORI", SqlDbType.Int);
            objParametroTipoOperacion.Value = intTipoOperacion_l;
            objComando.Parameters.Add(objParametroTipoOperacion);

            // Parametro Consecutivo Factura
            SqlParameter objParametroConsecutivoFactura = new SqlParameter("@CONFAC", SqlDbType.VarChar, 50);
            objParametroConsecutivoFactura.Value = strConsecutivoFactura_l;
            objComando.Parameters.Add(objParametroConsecutivoFactura);

            // Parametro Facturar por Oficina
            SqlParameter objParametroFacturarOficina = new SqlParameter("@INDFACOFI", SqlDbType.Bit);
            objParametroFacturarOficina.Value = bolFacturarOficina_l;
            objComando.Parameters.Add(objParametroFacturarOficina);

            // Parametro Hora Diferencia
            SqlParameter objParametroHoraDiferencia = new SqlParameter("@HORADIFERENCIA", SqlDbType.Int);
            objParametroHoraDiferencia.Value = intHoraDiferencia_l;
            objComando.Parameters.Add(objParametroHoraDiferencia);

            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();
        }

        /// <summary>
        /// Retorna el consecutivo de la facturación para el pais.
        /// </summary>
        /// <returns>Consecutivo de facturación</returns>
        public string GenerarConsecutivoFacturacion(SqlTransaction objTransaccion_p)
        {
            try
            {
                SqlCommand objComandoConsecutivo = new SqlCommand("GEN_INCREMENTARCONSECUTIVOFACTURA", objTransaccion_p.Connection);
                objComandoConsecutivo.Transaction = objTransaccion_p;
                objComandoConsecutivo.CommandType = CommandType.StoredProcedure;
                objComandoConsecutivo.Parameters.Add("@CODPAI", SqlDbType.VarChar, 3);
                objComandoConsecutivo.Parameters["@CODPAI"].Value = Codigo;
                objComandoConsecutivo.Parameters.Add("@INDTIPORI", SqlDbType.Int);
                objComandoConsecutivo.Parameters["@INDTIPORI"].Value = intTipoOperacion_l;
                objComandoConsecutivo.Parameters.Add("@CONFAC", SqlDbType.VarChar, 50);
                objComandoConsecutivo.Parameters["@CONFAC"].Direction = ParameterDirection.Output;
                objComandoConsecutivo.ExecuteNonQuery();

                // The procedure returns the new number through @CONFAC.
                string strNumeroFacturacion = objComandoConsecutivo.Parameters["@CONFAC"].Value.ToString();
                // The new number is cached in the field even if the caller later rolls back, so
                // ConsecutivoFactura can then show a number that was never committed.
                strConsecutivoFactura_l = strNumeroFacturacion;

                return strNumeroFacturacion;
            }
            catch (Exception objError)
            {
                throw objError;
            }
        } 

        #endregion Métodos
    }
}
