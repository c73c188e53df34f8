using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Administracion
{
    /// <summary>
    /// Representa el proveedor de servicios de transporte terrestre
    /// </summary>
    public class TransporteTerrestre
    {
        #region Variables no visibles públicamente

        private int intCodigo_l;
        private string strNombre_l;
        private string strVendorID_l;

        #endregion

        #region Propiedades

        /// <summary>
        /// Código del proveedor de servicios de transporte terrestre.
        /// </summary>
        public int Codigo
        {
            get { return this.intCodigo_l; }
            set { this.intCodigo_l = value; }
        }

        /// <summary>
        /// Nombre del proveedor de servicios de transporte terrestre.
        /// </summary>
        public string Nombre
        {
            get { return this.strNombre_l; }
            set { this.strNombre_l = value; }
        }

        /// <summary>
        /// VendorID del proveedor de servicios de transporte terrestre.
        /// </summary>
        public string VendorID
        {
            get { return this.strVendorID_l; }
            set { this.strVendorID_l = value; }
        }

        #endregion

        #region Constructores

        /// <summary>
        /// Leaves Codigo at 0 and the texts null. This is for a new record before Adicionar, which
        /// fills Codigo from the database.
        /// </summary>
        public TransporteTerrestre()
        {
        }

        /// <summary>
        /// Construye un objeto de tipo TransporteTerrestre
        /// </summary>
        /// <param name="intCodigo_p">Código del transporte terrestre</param>
        public TransporteTerrestre(int intCodigo_p)
        {
            // Loads one transporter by code. The procedure returns the values through output
            // parameters, not a result set.
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            //Creo el comando
            SqlCommand objCommand = new SqlCommand("GEN_GETTRANSPORTETERRESTRE", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;

            //Parametros
            SqlParameter prmCodigo = new SqlParameter("@CODTRATER", SqlDbType.Int);
            prmCodigo.Value = intCodigo_p;
            objCommand.Parameters.Add(prmCodigo);

            // An output varchar needs a declared size. The 100 here and the 20 below bound how
            // much text comes back.
            SqlParameter prmNombre = new SqlParameter("@NOMTRATER", SqlDbType.VarChar, 100);
            prmNombre.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmNombre);
            
			SqlParameter prmVendor = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
			prmVendor.Direction = ParameterDirection.Output;
			objCommand.Parameters.Add(prmVendor);

            //Abro conexion y ejecuto
            objConexion.Open();
            // The connection is closed even when the procedure throws. Output values stay readable
            // on the parameters after closing, so they are copied afterwards.
            try
            {
                objCommand.ExecuteNonQuery();
            }
            finally
            {
                objConexion.Close();
            }

            // Codigo comes from the argument, not from the procedure.
            this.intCodigo_l = intCodigo_p;
            // A NULL output arrives as DBNull.Value, whose ToString gives an empty string. So
            // Nombre and VendorID are never null after this constructor.
            this.strNombre_l = prmNombre.Value.ToString();
            this.strVendorID_l = prmVendor.Value.ToString();
        }
 
        #endregion

        #region Métodos

        /// <summary>
        /// Realiza la actualización del transporte terrestre en la BD.
        /// </summary>
        public void Actualizar()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            //Creo el comando
            SqlCommand objCommand = new SqlCommand("GEN_ACTUALIZARTRANSTERRESTRE", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;

            //Parametros
            SqlParameter prmCodigo = new SqlParameter("@CODTRATER", SqlDbType.Int);
            // Updates the row identified by the current Codigo. Codigo must already be set by the
            // loading constructor or by Adicionar.
            prmCodigo.Value = this.intCodigo_l;
            objCommand.Parameters.Add(prmCodigo);

            SqlParameter prmNombre = new SqlParameter("@NOMTRATER", SqlDbType.VarChar, 100);
            prmNombre.Value = this.strNombre_l;
            objCommand.Parameters.Add(prmNombre);
            
			SqlParameter prmVendor = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
			prmVendor.Value = this.strVendorID_l;
			objCommand.Parameters.Add(prmVendor);

            //Abro conexion y ejecuto
            objConexion.Open();
            try
            {
                objCommand.ExecuteNonQuery();
            }
            finally
            {
                objConexion.Close();
            }
        }

        /// <summary>
        /// Adiciona un transporte terrestre a la BD.
        /// </summary>
        public void Adicionar()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            //Creo el comando
            SqlCommand objCommand = new SqlCommand("GEN_INSERTARTRANSTERRESTRE", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;

            //Parametros
            SqlParameter prmCodigo = new SqlParameter("@CODTRATER", SqlDbType.Int);
            // The database assigns the code, and it is read back after the call. Any value already
            // in Codigo is not sent.
            prmCodigo.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmCodigo);

            SqlParameter prmNombre = new SqlParameter("@NOMTRATER", SqlDbType.VarChar, 100);
            prmNombre.Value = this.strNombre_l;
            objCommand.Parameters.Add(prmNombre);
            
			SqlParameter prmVendor = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
			prmVendor.Value = this.strVendorID_l;
			objCommand.Parameters.Add(prmVendor);

            //Abro conexion y ejecuto
            objConexion.Open();
            try
            {
                objCommand.ExecuteNonQuery();
            }
            finally
            {
                objConexion.Close();
            }

            // Convert.ToInt32 throws if the procedure leaves the output NULL, and Codigo then
            // keeps its previous value.
            this.intCodigo_l = Convert.ToInt32(prmCodigo.Value);
        }

        /// <summary>
        /// Elimina el transporte terrestre de la BD.
        /// </summary>
        /// <param name="intCodigo_p">Código del transporte a eliminar de la BD.</param>
        public static void Eliminar(int intCodigo_p)
        {
            // Static, so a row can be removed by code without loading it first.
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            //Creo el comando
            SqlCommand objCommand = new SqlCommand("GEN_ELIMINARTRANSTERRESTRE", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;

            //Parametros
            SqlParameter prmCodigo = new SqlParameter("@CODTRATER", SqlDbType.Int);
            prmCodigo.Value = intCodigo_p;
            objCommand.Parameters.Add(prmCodigo);

            //Abro conexion y ejecuto
            objConexion.Open();
            try
            {
                objCommand.ExecuteNonQuery();
            }
            finally
            {
                objConexion.Close();
            }
        }

        /// <summary>
        /// Trae un listado del Dataset de los proveedores de transporte terrestre
        /// </summary>
        /// <returns>DataSet con la lista.</returns>
        public static DataSet TraerListado()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas(); 
 
            //Creacion de DataAdapter
            SqlDataAdapter objDataAdapter = new SqlDataAdapter("GEN_GETLISTADOTRANSTERRESTRE", objConexion);

            DataSet dsListado = new DataSet();
            // Callers find the rows under the table name GEN_TransporteTerrestre.
            objDataAdapter.Fill(dsListado, "GEN_TransporteTerrestre");

            return dsListado;
        }

        /// <summary>
        /// Trae un DataSet con los paises asignados al transporte terrestre.
        /// </summary>
        /// <returns>DataSet con los paises asignados al transporte terrestre.</returns>
        public DataSet TraerComboPaisesAsignados()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas(); 

            string strQuery = "SELECT * FROM GEN_GETPAISESASIGTRANSTERRESTRE";
            // Codigo is an int, so the appended text is its number. For 12 the query is SELECT *
            // FROM GEN_GETPAISESASIGTRANSTERRESTRE(12).
            strQuery += "(" + this.intCodigo_l.ToString() + ")";

            //Creacion del comando
            SqlCommand objCommand = new SqlCommand(strQuery, objConexion);
            objCommand.CommandType = CommandType.Text;

            //Creacion de DataAdapter
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objCommand);

            DataSet dsListado = new DataSet();
            // Callers read the result under this table name.
            objDataAdapter.Fill(dsListado, "GEN_PAISESASIGTRANSTERRESTRE");

            return dsListado;
        }

        /// <summary>
        /// Trae un DataSet con los paises NO asignados al transporte terrestre.
        /// </summary>
        /// <returns>DataSet con los paises disponibles para el transporte terrestre.</returns>
        public DataSet TraerComboPaisesDisponibles()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            string strQuery = "SELECT * FROM GEN_GETPAISESDISPTRANSTERRESTRE";
            // Same shape as the assigned list. For 12 the query is SELECT * FROM
            // GEN_GETPAISESDISPTRANSTERRESTRE(12).
            strQuery += "(" + this.intCodigo_l.ToString() + ")";

            //Creacion del comando
            SqlCommand objCommand = new SqlCommand(strQuery, objConexion);
            objCommand.CommandType = CommandType.Text;

            //Creacion de DataAdapter
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objCommand);

            DataSet dsListado = new DataSet();
            objDataAdapter.Fill(dsListado, "GEN_PAISESDISPTRANSTERRESTRE");

            return dsListado;
        }

        /// <summary>
        /// Adiciona un país al transporte terrestre.
        /// </summary>
        /// <param name="strPais_p">Código del país a adicionar.</param>
        /// <param name="intTipoOrigen_p">Tipo de tronco del país a adicionar.</param>
        public void AdicionarPais(string strPais_p, int intTipoOrigen_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            //Creo el comando
            SqlCommand objCommand = new SqlCommand("GEN_ADICIONARPAISTRANSTERRESTRE", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;

            //Parametros
            SqlParameter prmCodTraTer = new SqlParameter("@CODTRATER", SqlDbType.Int);
            // Uses this instance's Codigo. On an object from the parameterless constructor that is
            // 0 until Adicionar has run.
            prmCodTraTer.Value = this.intCodigo_l;
            objCommand.Parameters.Add(prmCodTraTer);

            // Country codes are up to three characters. Longer input text is cut to the declared
            // size.
            SqlParameter prmCodPai = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            prmCodPai.Value = strPais_p;
            objCommand.Parameters.Add(prmCodPai);

            SqlParameter prmTipoOrigen = new SqlParameter("@INDTIPORI", SqlDbType.Int);
            prmTipoOrigen.Value = intTipoOrigen_p;
            objCommand.Parameters.Add(prmTipoOrigen);

            //Abro conexion y ejecuto
            objConexion.Open();
            try
            {
                objCommand.ExecuteNonQuery();
            }
            finally
            {
                objConexion.Close();
            }
        }

        /// <summary>
        /// Elimina un país del transporte terrestre.
        /// </summary>
        /// <param name="strPais_p">Código del país a eliminar.</param>
        /// <param name="intTipoOrigen_p">Tipo de tronco del país a eliminar.</param>
        public void QuitarPais(string strPais_p, int intTipoOrigen_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();

            //Creo el comando
            SqlCommand objCommand = new SqlCommand("GEN_QUITARPAISTRANSTERRESTRE", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;

            //Parametros
            SqlParameter prmCodTraTer = new SqlParameter("@CODTRATER", SqlDbType.Int);
            prmCodTraTer.Value = this.intCodigo_l;
            objCommand.Parameters.Add(prmCodTraTer);

            SqlParameter prmCodPai = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            prmCodPai.Value = strPais_p;
            objCommand.Parameters.Add(prmCodPai);

            // QuitarPais sends the same three values as AdicionarPais, so an assignment is
            // addressed by transporter, country and origin type together.
            SqlParameter prmTipoOrigen = new SqlParameter("@INDTIPORI", SqlDbType.Int);
            prmTipoOrigen.Value = intTipoOrigen_p;
            objCommand.Parameters.Add(prmTipoOrigen);

            //Abro conexion y ejecuto
            objConexion.Open();
            try
            {
                objCommand.ExecuteNonQuery();
            }
            finally
            {
                objConexion.Close();
            }
        }

        #endregion
    }
}
