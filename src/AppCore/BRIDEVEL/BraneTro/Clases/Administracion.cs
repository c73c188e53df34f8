using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
#region DOCUMENTO
//******************************************
//TIPO: Clase
//NOMBRE: Pais
//FECHA CREACION: 2008/04/29
//DESCRIPCION: Clase que representa la entidad pais 
//FECHA ACTUALIZACION: 2008/08/19
//******************************************
#endregion

namespace BraneTro.Clases.Administracion
{
    /// <summary>
    /// Country entity read and written through stored procedures on the GetConnectionPVentas
    /// connection. Each method creates and opens its own connection.
    /// </summary>
    public class Pais
    {
        #region PROPIEDADES
        #region Codigo
        /// <summary>
        /// Starts empty, so a Pais built with the parameterless constructor sends empty strings,
        /// not nulls, to the procedures.
        /// </summary>
        private string strCodigo_g = "";
        /// <summary>
        /// Código del Pais
        /// </summary>
        public string Codigo
        {
            get { return strCodigo_g; }
            set { strCodigo_g = value; }
        }
        #endregion

        #region Nombre
        private string strNombre_g = "";
        /// <summary>
        /// Nombre del Pais
        /// </summary>
        public string Nombre
        {
            get { return strNombre_g; }
            set { strNombre_g = value; }
        }
        #endregion

        #region Cultura
        private string strCultura_g = "";
        /// <summary>
        /// Cultura del Pais
        /// </summary>
        public string Cultura
        {
            get { return strCultura_g; }
            set { strCultura_g = value; }
        }
        #endregion
        #endregion

        #region MÉTODOS PUBLICOS
        //*************************************************
        //Metodo: Constructor de la Clase
        //Descripcion: Constructor de la Clase
        //Creación: 2008/04/29
        //*************************************************
        public Pais()
        {
        }

        //*************************************************
        //Metodo: Obtener informacion del Pais
        //Descripcion: Obtener informacion del Pais
        //Creación: 2008/04/29
        //*************************************************
        public Pais(string strCodigo_p)
        {
            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objSql = new SqlCommand("GEN_GETPAIS", objConexion);
            objSql.CommandType = System.Data.CommandType.StoredProcedure;

            // SqlClient trims an input value to Size, so a code longer than three characters is
            // sent cut to its first three.
            SqlParameter objP_Codigo = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objP_Codigo.Value = strCodigo_p;
            objSql.Parameters.Add(objP_Codigo);

            // Size also caps what is received: a name longer than 40 characters comes back cut to
            // 40, and Cultura to 5.
            SqlParameter objP_Nombre = new SqlParameter("@NOMPAI", SqlDbType.VarChar, 40);
            objP_Nombre.Direction = ParameterDirection.Output;
            objSql.Parameters.Add(objP_Nombre);

            SqlParameter objP_Cultura = new SqlParameter("@CULTURA", SqlDbType.VarChar, 5);
            objP_Cultura.Direction = ParameterDirection.Output;
            objSql.Parameters.Add(objP_Cultura);

            objConexion.Open();
            objSql.ExecuteNonQuery();
            // The output parameters were filled when ExecuteNonQuery returned, so reading them
            // after Close still works.
            objConexion.Close();
            //Propiedades del objeto
            this.strCodigo_g = strCodigo_p;
            // An output parameter the procedure leaves null comes back as DBNull, whose ToString
            // gives an empty string, so in that case Nombre and Cultura end up empty instead of
            // throwing.
            this.strNombre_g = objP_Nombre.Value.ToString();
            this.strCultura_g = objP_Cultura.Value.ToString();
        }//Fin del método

        //*************************************************
        //Metodo: Actualizar Pais
        //Descripcion: Método que actualiza el pais
        //Creación: 2008/04/29
        //*************************************************
        public string ActualizarPais()
        {
            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            // Sends the current field values, so Codigo must be the key of an existing country.
            SqlCommand objSql = new SqlCommand("GEN_ACTUALIZAPAISES", objConexion);
            objSql.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter objP_Codigo = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objP_Codigo.Value = strCodigo_g;
            objSql.Parameters.Add(objP_Codigo);

            SqlParameter objP_Nombre = new SqlParameter("@NOMPAI", SqlDbType.VarChar, 40);
            objP_Nombre.Value = strNombre_g;
            objSql.Parameters.Add(objP_Nombre);

            SqlParameter objP_Cultura = new SqlParameter("@CULTURA", SqlDbType.VarChar, 5);
            objP_Cultura.Value = strCultura_g;
            objSql.Parameters.Add(objP_Cultura);

            objConexion.Open();
            objSql.ExecuteNonQuery();
            objConexion.Close();
            // Always returns an empty string. Failures surface only as exceptions from Open or
            // ExecuteNonQuery.
            return "";
        }

        //*************************************************
        //Metodo: Insertar Pais
        //Descripcion: Método que inserta el objeto
        //Creación: 2008/04/30
        //*************************************************
        public string InsertarPais()
        {
            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            // Sends the current field values, with the same size limits as the read: 3, 40 and 5
            // characters.
            SqlCommand objSql = new SqlCommand("GEN_INSERTAPAISES", objConexion);
            objSql.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter objP_Codigo = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objP_Codigo.Value = strCodigo_g;
            objSql.Parameters.Add(objP_Codigo);

            SqlParameter objP_Nombre = new SqlParameter("@NOMPAI", SqlDbType.VarChar, 40);
            objP_Nombre.Value = strNombre_g;
            objSql.Parameters.Add(objP_Nombre);

            SqlParameter objP_Cultura = new SqlParameter("@CULTURA", SqlDbType.VarChar, 5);
            objP_Cultura.Value = strCultura_g;
            objSql.Parameters.Add(objP_Cultura);

            objConexion.Open();
            objSql.ExecuteNonQuery();
            objConexion.Close();
            // Always returns an empty string. A failed insert surfaces only as an exception.
            return "";
        }//Fin del método InsertarPais

        //*************************************************
        //Metodo: Eliminar Pais
        //Descripcion: Método que elimina el objeto
        //Creación: 2008/05/01
        //*************************************************
        public string EliminarPais()
        {
            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objSql = new SqlCommand("GEN_ELIMINAPAISES", objConexion);
            objSql.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter objP_Codigo = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objP_Codigo.Value = strCodigo_g;
            objSql.Parameters.Add(objP_Codigo);

            objConexion.Open();
            objSql.ExecuteNonQuery();
            objConexion.Close();
            // Always returns an empty string. Only CODPAI is sent, so Nombre and Cultura play no
            // part in the delete.
            return "";
        }//Fin del método EliminarPais

        //*************************************************
        //Metodo: Traer Listado de Paises
        //Descripcion: Método que retorna el Listado de Paises
        //Creación: 2008/05/01
        //*************************************************
        public DataSet TraerListadoPaises()
        {
            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            // The adapter's command defaults to CommandType.Text. The procedure name is sent as a
            // one-statement batch, which SQL Server runs as a procedure call. Fill opens the
            // closed connection and closes it again, which is why no Open or Close appears here.
            SqlDataAdapter objSql = new SqlDataAdapter("GEN_GETLISTADOPAISES", objConexion);
            DataSet objDataSet_l = new DataSet();
            // Callers find the rows under the DataTable name GEN_PAISES.
            objSql.Fill(objDataSet_l, "GEN_PAISES");
            return objDataSet_l;
        }//Fin del método TraerListadoPaises

        //*************************************************
        //Metodo: Traer Paises
        //Descripcion: Método que retorna el Listado de Paises
        //Creación: 2008/08/19
        //*************************************************
        public static DataSet TraerPaises(int intTipOrigen_p)
        {
            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            // Only an integer's text is concatenated into the query. ORDER BY NOMPAI sorts the
            // countries by name, and GEN_PAISESASIGNADOS is the table name callers must use to
            // read them.
            SqlDataAdapter objSql = new SqlDataAdapter("SELECT * FROM GEN_GETPAISESOPERACION(" + intTipOrigen_p.ToString() + ") ORDER BY NOMPAI", objConexion);
            DataSet objDataSet_l = new DataSet();
            objSql.Fill(objDataSet_l, "GEN_PAISESASIGNADOS");
            return objDataSet_l;
        }//Fin del método TraerPaises

        //*************************************************
        //Metodo: Traer Paises Disponibles
        //Descripcion: Método que retorna el Listado de Paises
        //Creación: 2008/08/19
        //*************************************************
        public static DataSet TraerPaisesDisponibles(int intTipOrigen_p)
        {
            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlDataAdapter objSql = new SqlDataAdapter("SELECT * FROM GEN_GETPAISESDISPONIBLESOP(" + intTipOrigen_p.ToString() + ") ORDER BY NOMPAI", objConexion);
            DataSet objDataSet_l = new DataSet();
            objSql.Fill(objDataSet_l, "GEN_PAISESDISPONIBLES");
            return objDataSet_l;
        }//Fin del método TraerPaisesDisponibles

        //*************************************************
        //Metodo: Traer Paises Operacion
        //Descripcion: Método que retorna el Listado de Paises
        //Creación: 2008/08/19
        //*************************************************
        public static DataSet TraerPaisesOperacion()
        {
            // UNION drops rows that are identical in every column. A country assigned to both
            // types appears once only if the function returns the same values for both. With no
            // ORDER BY, the row order is not fixed.
            string strSQL = "SELECT * FROM GEN_GETPAISESOPERACION(1)";
            strSQL += " UNION ";
            strSQL += "SELECT * FROM GEN_GETPAISESOPERACION(2)";

            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlDataAdapter objSql = new SqlDataAdapter(strSQL, objConexion);
            DataSet objDataSet_l = new DataSet();
            // This is the same DataTable name that TraerPaisesDisponibles uses. Code that reads
            // tables by name gets this result under that name.
            objSql.Fill(objDataSet_l, "GEN_PAISESDISPONIBLES");
            return objDataSet_l;
        }//Fin del método TraerPaisesOperacion

        //*************************************************
        //Metodo: Traer Paises Operacion
        //Descripcion: Método que retorna el Listado de Paises
        //Creación: 2008/08/19
        //*************************************************
        public static DataSet TraerPaisesOperacion(int intTipoOrigen_p)
        {
            // Same function as TraerPaises, but unsorted, and filled into a table named
            // GEN_PAISESORIGEN.
            string strSQL = "SELECT * FROM GEN_GETPAISESOPERACION(" + intTipoOrigen_p.ToString() + ")";
            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlDataAdapter objSql = new SqlDataAdapter(strSQL, objConexion);
            DataSet objDataSet_l = new DataSet();
            objSql.Fill(objDataSet_l, "GEN_PAISESORIGEN");
            return objDataSet_l;
        }//Fin del método TraerPaisesOperacion

        //*************************************************
        //Metodo: Quitar Pais Tipo Origen
        //Descripcion: Método que quita el pais del tipo de origen
        //Creación: 2008/08/19
        //*************************************************
        public static void QuitarPaisTipoOrigen(string strCodigo_p, int intTipOrigen_p)
        {
            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            string strSQL = "DELETE FROM GEN_PAISESOPERACION";
            strSQL += " WHERE CODPAI = @CODPAI AND INDTIPORI = " + intTipOrigen_p;
            SqlCommand objSql = new SqlCommand(strSQL, objConexion);
            objSql.CommandType = System.Data.CommandType.Text;
            // A null code is sent as an empty string, so the parameter is always supplied. The
            // delete then matches only rows whose CODPAI is empty. With no Size given, the length
            // is taken from the value.
            objSql.Parameters.Add("@CODPAI", SqlDbType.VarChar).Value = strCodigo_p ?? "";

            objConexion.Open();
            objSql.ExecuteNonQuery();
            objConexion.Close();
        }//Fin del método QuitarPaisTipoOrigen

        //*************************************************
        //Metodo: Adicionar Pais Tipo Origen
        //Descripcion: Método que adiciona el pais al tipo de origen
        //Creación: 2008/08/19
        //*************************************************
        public static void AdicionarPaisTipoOrigen(string strCodigo_p, int intTipOrigen_p)
        {
            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            string strSQL = "INSERT INTO GEN_PAISESOPERACION (CODPAI, INDTIPORI, CONFAC, INDFACOFI, HORADIFERENCIA) VALUES";
            // A new assignment starts at consecutive '0000000001', with office billing off and a
            // zero hour difference. These are the same values PaisOperacion uses as its field
            // defaults.
            strSQL += " (@CODPAI, " + intTipOrigen_p + ", '0000000001', 0, 0)";

            SqlCommand objSql = new SqlCommand(strSQL, objConexion);
            objSql.CommandType = System.Data.CommandType.Text;
            // As in QuitarPaisTipoOrigen, a null code becomes an empty string instead of a missing
            // parameter.
            objSql.Parameters.Add("@CODPAI", SqlDbType.VarChar).Value = strCodigo_p ?? "";

            objConexion.Open();
            objSql.ExecuteNonQuery();
            objConexion.Close();
        }//Fin del método AdicionarPaisTipoOrigen

        //*************************************************
        //Metodo: TraerListadoCuentasPUC
        //Descripcion: Método que retorna el Listado de Cuentas del Pais
        //Creación: 2010/04/07
        //*************************************************
        public static DataSet TraerListadoCuentasPUC(string strPais_p)
        {
            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objSql = new SqlCommand("GEN_GETLISTADOCUENTASPUCPAIS", objConexion);
            objSql.CommandType = System.Data.CommandType.StoredProcedure;
            // Size 3 trims a longer country code before it reaches the procedure.
            objSql.Parameters.Add("@CODPAI", SqlDbType.VarChar, 3);
            objSql.Parameters["@CODPAI"].Value = strPais_p;

            // The adapter runs the prepared command. Fill opens and closes the connection itself.
            SqlDataAdapter objAdapter = new SqlDataAdapter(objSql);

            DataSet objDataSet_l = new DataSet();
            objAdapter.Fill(objDataSet_l, "GEN_CUENTASPUCPAIS");

            return objDataSet_l;
        }//Fin del método TraerListadoCuentasPUC

        #endregion

    }//Fin de la clase Pais

}//Fin del Namespace BraneTro.Clases.Administracion

#region DOCUMENTO
//******************************************
//TIPO: Clase
//NOMBRE: PaisOperacion
//FECHA CREACION: 2008/05/01
//DESCRIPCION: Clase que hereda de Pais para permitir parametrizar diferentes
//campos correspondientes a las operaciones de envío y recibo desde el país
//FECHA ACTUALIZACION: 2008/05/09
//******************************************
#endregion

namespace BraneTro.Clases.Administracion
{
    /// <summary>
    /// Settings of one country for one operation type. The row is identified by the country code
    /// together with INDTIPORI.
    /// </summary>
    public class PaisOperacion : Pais
    {
        #region PROPIEDADES
        #region TipoOperacion

        private int intTipoOperacion_l = 1;
        /// <summary>
        /// Propiedad del tipo de operacion del pais
        /// </summary>
        public int TipoOperacion
        {
            get { return intTipoOperacion_l; }
            set { intTipoOperacion_l = value; }
        }

        #endregion

        #region Consecutivo de Factura
        /// <summary>
        /// Same ten-character starting value that AdicionarPaisTipoOrigen inserts for a new
        /// assignment.
        /// </summary>
        private string strConsecutivoFactura_l = "0000000001";
        /// <summary>
        /// Propiedad del consecutivo de facruras del pais
        /// </summary>
        public string ConsecutivoFactura
        {
            get { return strConsecutivoFactura_l; }
            set { strConsecutivoFactura_l = value; }
        }


        #endregion

        #region Tipo Facturacion por Oficina
        private bool bolFacturarOficina_l = false;
        /// <summary>
        /// Propiedad del tipo de facurasción por oficina
        /// </summary>
        public bool FacturarPorOficina
        {
            get { return bolFacturarOficina_l; }
            set { bolFacturarOficina_l = value; }
        }


        #endregion

        #region HoraDiferencia
        private int intHoraDiferencia_l = 0;
        /// <summary>
        /// Propiedad de la diferencia horaria de un pais con respecto al de la empres
        /// </summary>
        public int HoraDiferencia
        {
            get { return intHoraDiferencia_l; }
            set { intHoraDiferencia_l = value; }
        }

        #endregion

        #endregion

        #region MÉTODOS PUBLICOS
        //*************************************************
        //Metodo: Constructor de la Clase
        //Descripcion: Constructor de la Clase
        //Creación: 2008/05/01
        //*************************************************
        public PaisOperacion(string strCodigo_p, int intTipoOperacion_p)
            : base(strCodigo_p)
        {
            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            // base(strCodigo_p) has already run GEN_GETPAIS on its own connection before this
            // point. Building this object therefore costs two round trips, and Nombre and Cultura
            // come from that first call.
            SqlCommand objSql = new SqlCommand("GEN_GETPAISOPERACION", objConexion);
            objSql.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter objP_Codigo = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objP_Codigo.Value = strCodigo_p;
            objSql.Parameters.Add(objP_Codigo);

            SqlParameter objP_TipoOrigen = new SqlParameter("@INDTIPORI", SqlDbType.Int);
            objP_TipoOrigen.Value = intTipoOperacion_p;
            objSql.Parameters.Add(objP_TipoOrigen);

            SqlParameter objP_Consecutivo = new SqlParameter("@CONFAC", SqlDbType.VarChar, 50);
            objP_Consecutivo.Direction = ParameterDirection.Output;
            objSql.Parameters.Add(objP_Consecutivo);

            SqlParameter objP_TipoFacturacion = new SqlParameter("@INDFACOFI", SqlDbType.Bit);
            objP_TipoFacturacion.Direction = ParameterDirection.Output;
            objSql.Parameters.Add(objP_TipoFacturacion);

            SqlParameter objP_HoraDiferencia = new SqlParameter("@HORADIFERENCIA", SqlDbType.Int);
            objP_HoraDiferencia.Direction = ParameterDirection.Output;
            objSql.Parameters.Add(objP_HoraDiferencia);

            objConexion.Open();
            objSql.ExecuteNonQuery();
            objConexion.Close();
            //Propiedades del objeto
            this.intTipoOperacion_l = intTipoOperacion_p;
            this.strConsecutivoFactura_l = Convert.ToString(objP_Consecutivo.Value);
            // Convert.ToBoolean and Convert.ToInt32 throw InvalidCastException on DBNull, so the
            // constructor fails whenever the procedure leaves @INDFACOFI or @HORADIFERENCIA null.
            // Convert.ToString on the line above yields an empty string for DBNull instead.
            this.bolFacturarOficina_l = Convert.ToBoolean(objP_TipoFacturacion.Value);
            this.intHoraDiferencia_l = Convert.ToInt32(objP_HoraDiferencia.Value);
        }//Fin del método

        //*************************************************
        //Metodo: Actualizar PaisOperacion
        //Descripcion: Método que actualiza el objeto PaisOperacion
        //Creación: 2008/05/01
        //*************************************************
        public void Actualizar()
        {
            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objSql = new SqlCommand("GEN_ACTUALIZAPAISESOPERACION", objConexion);
            objSql.CommandType = System.Data.CommandType.StoredProcedure;

            SqlParameter objP_Codigo = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            // Codigo has a public setter. Changing it before this call updates the row of another
            // country for the same operation type.
            objP_Codigo.Value = base.Codigo;
            objSql.Parameters.Add(objP_Codigo);

            SqlParameter objP_TipoOrigen = new SqlParameter("@INDTIPORI", SqlDbType.Int);
            // Together with the code, the operation type selects which GEN_PAISESOPERACION row the
            // procedure updates.
            objP_TipoOrigen.Value = intTipoOperacion_l;
            objSql.Parameters.Add(objP_TipoOrigen);

            SqlParameter objP_Consecutivo = new SqlParameter("@CONFAC", SqlDbType.VarChar, 50);
            objP_Consecutivo.Value = strConsecutivoFactura_l;
            objSql.Parameters.Add(objP_Consecutivo);

            SqlParameter objP_TipoFacturacion = new SqlParameter("@INDFACOFI", SqlDbType.Bit);
            objP_TipoFacturacion.Value = bolFacturarOficina_l;
            objSql.Parameters.Add(objP_TipoFacturacion);

            SqlParameter objP_HoraDiferencia = new SqlParameter("@HORADIFERENCIA", SqlDbType.Int);
            objP_HoraDiferencia.Value = intHoraDiferencia_l;
            objSql.Parameters.Add(objP_HoraDiferencia);

            objConexion.Open();
            objSql.ExecuteNonQuery();
            objConexion.Close();
        }

        //*************************************************
        //Metodo: GenerarConsecutivoFacturacion
        //Descripcion: Método que genera el siguiente consecutivo de facturación del pais
        //Creación: 2008/01/01
        //*************************************************
        public string GenerarConsecutivoFacturacion(System.Data.SqlClient.SqlTransaction objTransaccion_p)
        {
            try
            {
                string strCodigo_l;
                String strSQL_l = "GEN_INCREMENTARCONSECUTIVOFACTURA";
                // A null transaction, or one already committed or rolled back (its Connection is
                // then null), makes this line fail before anything is executed.
                SqlCommand objSql = new SqlCommand(strSQL_l, objTransaccion_p.Connection);
                // The command must be enlisted in the caller's transaction. SqlClient refuses to
                // execute a command on a connection with a pending local transaction unless
                // Transaction is set. The connection is neither opened nor closed here: the caller
                // owns it, and it must already be open.
                objSql.Transaction = objTransaccion_p;
                objSql.CommandType = System.Data.CommandType.StoredProcedure;

                objSql.Parameters.Add("@CODPAI", SqlDbType.VarChar, 3);
                objSql.Parameters["@CODPAI"].Value = this.Codigo;

                objSql.Parameters.Add("@INDTIPORI", SqlDbType.Int);
                objSql.Parameters["@INDTIPORI"].Value = this.intTipoOperacion_l;

                objSql.Parameters.Add("@CONFAC", SqlDbType.VarChar, 50);
                objSql.Parameters["@CONFAC"].Direction = ParameterDirection.Output;

                objSql.ExecuteNonQuery();

                // Kept as a string so leading zeros of the consecutive, as in '0000000001', are
                // preserved.
                strCodigo_l = objSql.Parameters["@CONFAC"].Value.ToString();
                // The cached consecutive is replaced before the caller decides the transaction. If
                // it is rolled back afterwards, this object keeps a number the database no longer
                // holds.
                this.strConsecutivoFactura_l = strCodigo_l;
                return strCodigo_l;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion

    }//Fin de la clase
}//Fin del Namespace BraneTro.Clases.Administracion



namespace BraneTro.Clases.Administracion
{
    /// <summary>
    /// Route filter built from country and city codes. The office address and code are computed by
    /// the database on every read.
    /// </summary>
    public class ParametroRutaBox
    {
        private string strPaisOrigen = string.Empty;
        private string strPaisDestino = string.Empty;
        private string strCiudadOrigen = string.Empty;
        private string strCiudadDestino = string.Empty;
        private string strDireccionOficina = string.Empty;
        private string strCodigoOficina = string.Empty;
        #region PaisOrigen
        /// <summary>
        /// Código Pais Origen.
        /// </summary>
        public string PaisOrigen
        {
            get { return strPaisOrigen; }
            set { strPaisOrigen = value; }
        }
        #endregion
        #region PaisDestino
        /// <summary>
        /// Código Pais Destino.
        /// </summary>
        public string PaisDestino
        {
            get { return strPaisDestino; }
            set { strPaisDestino = value; }
        }
        #endregion

        #region CiudadOrigen
        /// <summary>
        /// Código Ciudad Origen.
        /// </summary>
        public string CiudadOrigen
        {
            get { return strCiudadOrigen; }
            set { strCiudadOrigen = value; }
        }
        #endregion

        #region CiudadDestino
        /// <summary>
        /// Código Ciudad Destino.
        /// </summary>
        public string CiudadDestino
        {
            get { return strCiudadDestino; }
            set { strCiudadDestino = value; }
        }
        #endregion

        #region DireccionOficina
        /// <summary>
        /// Propiedad Dirección Oficina
        /// </summary>
        public string DireccionOficina
        {
            get 
            { 
                // Every read runs GEN_GETDIRECCIONPARAMETROSRUTABOX again and overwrites the
                // stored field, so a value given to the setter is never returned. The result
                // always reflects the four route code fields as they are at the moment of reading.
                this.strDireccionOficina = strDireccion();
                return this.strDireccionOficina;
            }
            set { this.strDireccionOficina = value; }
        }
        #endregion

        #region Oficina
        /// <summary>
        /// Propiedad Oficina
        /// </summary>
        public string Oficina
        {
            get 
            {
                // As with DireccionOficina, each read queries the database and replaces whatever
                // the setter stored, so the setter has no lasting effect on what the getter
                // returns.
                this.strCodigoOficina = strOficina();
                return this.strCodigoOficina; 
            }
            set { this.strCodigoOficina = value; }
        }
        #endregion

        //*************************************************
        //Metodo: strDireccion
        //Descripcion: Obtiene la Dirección del parámetro.
        //Creación: 2008/09/25
        //*************************************************
        private string strDireccion()
        {
            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objSql = new SqlCommand("GEN_GETDIRECCIONPARAMETROSRUTABOX", objConexion);
            objSql.CommandType = System.Data.CommandType.StoredProcedure;

            // Empty fields are left out entirely, so the procedure falls back on its own defaults
            // for them. A procedure without a default for an omitted parameter raises an error.
            if (this.strPaisOrigen != string.Empty)
            {
                SqlParameter objP_CODPAIORI = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
                objP_CODPAIORI.Value = strPaisOrigen;
                objSql.Parameters.Add(objP_CODPAIORI);
            }

            if (this.strPaisDestino != string.Empty)
            {
                SqlParameter objP_CODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                objP_CODPAIDES.Value = strPaisDestino;
                objSql.Parameters.Add(objP_CODPAIDES);
            }

            if (this.strCiudadOrigen != string.Empty)
            {
                SqlParameter objP_CODCIUORI = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
                objP_CODCIUORI.Value = this.strCiudadOrigen;
                objSql.Parameters.Add(objP_CODCIUORI);
            }

            if (this.strCiudadDestino != string.Empty)
            {
                SqlParameter objP_CODCIUDES = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
                objP_CODCIUDES.Value = strCiudadDestino;
                objSql.Parameters.Add(objP_CODCIUDES);
            }

            // The returned address is capped at 50 characters by Size.
            SqlParameter objP_UBIOFIBOX = new SqlParameter("@UBIOFIBOX", SqlDbType.VarChar, 50);
            objP_UBIOFIBOX.Direction = ParameterDirection.Output;
            objSql.Parameters.Add(objP_UBIOFIBOX);

            objConexion.Open();
            objSql.ExecuteNonQuery();
            objConexion.Close();

            // When the procedure leaves the output null, DBNull.ToString gives an empty string
            // rather than an exception.
            return objP_UBIOFIBOX.Value.ToString();
        }//Fin del método strDireccion

        //*************************************************
        //Metodo: strOficina
        //Descripcion: Obtiene la oficina del parámetro.
        //Creación: 2008/10/03
        //*************************************************
        private string strOficina()
        {
            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objSql = new SqlCommand("GEN_GETOFICINAPARAMETROSRUTABOX", objConexion);
            objSql.CommandType = System.Data.CommandType.StoredProcedure;

            if (this.strPaisOrigen != string.Empty)
            {
                SqlParameter objP_CODPAIORI = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
                objP_CODPAIORI.Value = strPaisOrigen;
                objSql.Parameters.Add(objP_CODPAIORI);
            }

            if (this.strPaisDestino != string.Empty)
            {
                SqlParameter objP_CODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                objP_CODPAIDES.Value = strPaisDestino;
                objSql.Parameters.Add(objP_CODPAIDES);
            }

            if (this.strCiudadOrigen != string.Empty)
            {
                SqlParameter objP_CODCIUORI = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
                objP_CODCIUORI.Value = this.strCiudadOrigen;
                objSql.Parameters.Add(objP_CODCIUORI);
            }

            if (this.strCiudadDestino != string.Empty)
            {
                SqlParameter objP_CODCIUDES = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
                objP_CODCIUDES.Value = strCiudadDestino;
                objSql.Parameters.Add(objP_CODCIUDES);
            }

            SqlParameter objP_CODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 50);
            objP_CODOFI.Direction = ParameterDirection.Output;
            objSql.Parameters.Add(objP_CODOFI);

            objConexion.Open();
            objSql.ExecuteNonQuery();
            objConexion.Close();

            // Same rule as strDireccion: a null output yields an empty office code.
            return objP_CODOFI.Value.ToString();
        }//Fin del método strOficina

        //*************************************************
        //Metodo: TraerPaisOrigenParametroRutaBox
        //Descripcion: Obtener datos del Parámetro.
        //Creación: 2008/02/07
        //*************************************************
        public static System.Data.DataSet TraerPaisOrigenParametroRutaBox(string strPaisOrigen, string strCiudadOrigen, string strOficina)
        {
            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objSql = new SqlCommand("GEN_GETPARAMETROSRUTABOX", objConexion);
            objSql.CommandType = System.Data.CommandType.StoredProcedure;

            // Only origin filters are supplied here; the destination parameters are never sent by
            // this method.
            if (strPaisOrigen != string.Empty)
            {
                SqlParameter objP_CODPAIORI = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
                objP_CODPAIORI.Value = strPaisOrigen;
                objSql.Parameters.Add(objP_CODPAIORI);
            }

            if (strCiudadOrigen != string.Empty)
            {
                SqlParameter objP_CODCIUORI = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
                objP_CODCIUORI.Value = strCiudadOrigen;
                objSql.Parameters.Add(objP_CODCIUORI);
            }

            if (strOficina != string.Empty)
            {
                SqlParameter objP_CODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 50);
                objP_CODOFI.Value = strOficina;
                objSql.Parameters.Add(objP_CODOFI);
            }

            SqlDataAdapter objAdapter = new SqlDataAdapter(objSql);

            System.Data.DataSet objDataSet_l = new System.Data.DataSet();
            // The origin and destination lookups both run GEN_GETPARAMETROSRUTABOX and both fill a
            // table named ENV_GUIA. They differ only in which parameters are supplied.
            objAdapter.Fill(objDataSet_l, "ENV_GUIA");
            return objDataSet_l;
        }//Fin del método TraerPaisOrigenParametroRutaBox

        //*************************************************
        //Metodo: TraerPaisDestinoParametroRutaBox
        //Descripcion: Obtener datos del Parámetro.
        //Creación: 2008/10/03
        //*************************************************
        public static System.Data.DataSet TraerPaisDestinoParametroRutaBox(string strPaisDestino, string strCiudadDestino, string strOficina)
        {
            //Objeto de acceso a datos
            BDAcceso objBD = new BDAcceso();
            //Obtiene la conección
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objSql = new SqlCommand("GEN_GETPARAMETROSRUTABOX", objConexion);
            objSql.CommandType = System.Data.CommandType.StoredProcedure;

            // Mirror of the origin lookup: only destination filters are supplied, each one only
            // when it is non-empty.
            if (strPaisDestino != string.Empty)
            {
                SqlParameter objP_CODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                objP_CODPAIDES.Value = strPaisDestino;
                objSql.Parameters.Add(objP_CODPAIDES);
            }

            if (strCiudadDestino != string.Empty)
            {
                SqlParameter objP_CODCIUDES = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
                objP_CODCIUDES.Value = strCiudadDestino;
                objSql.Parameters.Add(objP_CODCIUDES);
            }

            if (strOficina != string.Empty)
            {
                SqlParameter objP_CODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 50);
                objP_CODOFI.Value = strOficina;
                objSql.Parameters.Add(objP_CODOFI);
            }

            SqlDataAdapter objAdapter = new SqlDataAdapter(objSql);

            System.Data.DataSet objDataSet_l = new System.Data.DataSet();
            objAdapter.Fill(objDataSet_l, "ENV_GUIA");
            return objDataSet_l;
        }//Fin del método TraerPaisDestinoParametroRutaBox
    }//Fin de la clase ParametroRutaBox
}//Fin del Namespace BraneTro.Clases.Administracion
