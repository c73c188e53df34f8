using System;
using System.Linq;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data;

namespace BraneTro.Clases.Pagos
{
    /// <summary>
    /// Clase que encapsula una forma de pago
    /// </summary>
    public class FormaPago
    {
        #region Variables privadas
        /// <summary>
        /// Codigo is assigned by the database in Adicionar. An object built with the empty
        /// constructor keeps 0 until then, and Actualizar sends whatever Codigo holds.
        /// </summary>
        private Int32 intCodigo_l;
        private String strNombre_l;
        private bool bolRequiereRef_l;
        private bool bolCuentaCorporativa_l;
        private bool bolCredito_l;
        private bool bolActiva_l;
        #endregion

        #region Propiedades
        /// <summary>
        /// Código de la forma de pago
        /// </summary>
        public Int32 Codigo
        {
            get { return intCodigo_l; }
            set { intCodigo_l = value; }
        }

        /// <summary>
        /// Nombre de la forma de pago
        /// </summary>
        public String Nombre
        {
            get { return strNombre_l; }
            set { strNombre_l = value; }
        }
        /// <summary>
        /// Indica si la forma de pago requiere número de referencia
        /// </summary>
        public bool RequiereReferencia
        {
            get { return bolRequiereRef_l; }
            set { bolRequiereRef_l = value; }
        }
        /// <summary>
        /// Indica si la forma de pago descuenta de la cuenta corporativa, que significa descontar este cobro del total de la cuenta corporativa.
        /// </summary>
        public bool CuentaCorporativa
        {
            get { return bolCuentaCorporativa_l; }
            set { bolCuentaCorporativa_l = value; }
        }
        /// <summary>
        /// Indica  si la forma de pago acredita a la cuenta, es decir si aunmenta el saldo de la cuenta corporativa.
        /// </summary>
        public bool Credito
        {
            get { return bolCredito_l; }
            set { bolCredito_l = value; }
        }
        /// <summary>
        /// Indica si la forma de pago esta activa, si no lo está no se pueden adicionar movimientos sobre ésta forma de pago.
        /// </summary>
        public bool Activa
        {
            get { return bolActiva_l; }
            set { bolActiva_l = value; }
        }
        #endregion

        #region Constructores
        /// <summary>
        /// Crea una forma de pago vacía
        /// </summary>
        public FormaPago()
        {
        }
        /// <summary>
        /// Crea una forma de pago cargando los datos de la base
        /// </summary>
        /// <param name="intCodigo_p">Código de la forma de pago</param>
        public FormaPago(Int32 intCodigo_p)
        {
            // Loads through output parameters instead of a result set, so the procedure must fill
            // all five outputs for this constructor to succeed.
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_GETFORMAPAGO", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objCodFormaPago = new SqlParameter("@CODFORPAG", SqlDbType.Int);
            objCodFormaPago.Value = intCodigo_p;
            objComando.Parameters.Add(objCodFormaPago);

            SqlParameter objNomFormaPago = new SqlParameter("@NOMFORPAG", SqlDbType.VarChar, 100);
            objNomFormaPago.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objNomFormaPago);

            SqlParameter objReqRef = new SqlParameter("@REQREF", SqlDbType.Bit);
            objReqRef.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objReqRef);

            SqlParameter objIndCueCor = new SqlParameter("@INDCUECOR", SqlDbType.Bit);
            objIndCueCor.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objIndCueCor);

            SqlParameter objIndCre = new SqlParameter("@INDCRE", SqlDbType.Bit);
            objIndCre.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objIndCre);

            SqlParameter objIndAct = new SqlParameter("@INDACT", SqlDbType.Bit);
            objIndAct.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objIndAct);

            // Opened explicitly because ExecuteNonQuery needs an open connection, unlike the data
            // adapters further down.
            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();

            // Output values are only readable after the command has run. A bit output gives "True"
            // or "False", which Convert.ToBoolean parses. If an output comes back as DBNull,
            // ToString gives an empty string and Convert.ToBoolean throws FormatException.
            intCodigo_l = intCodigo_p;
            strNombre_l = objNomFormaPago.Value.ToString();
            bolRequiereRef_l = Convert.ToBoolean(objReqRef.Value.ToString());
            bolCuentaCorporativa_l = Convert.ToBoolean(objIndCueCor.Value.ToString());
            bolCredito_l = Convert.ToBoolean(objIndCre.Value.ToString());
            bolActiva_l = Convert.ToBoolean(objIndAct.Value.ToString());
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Adiciona una nueva forma de pago en la base de datos
        /// </summary>
        public void Adicionar()
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_INSERTARFORMAPAGO", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            // Output only. The new code generated by the procedure is read back after execution.
            SqlParameter objCodFormaPago = new SqlParameter("@CODFORPAG", SqlDbType.Int);
            objCodFormaPago.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objCodFormaPago);

            SqlParameter objNomFormaPago = new SqlParameter("@NOMFORPAG", SqlDbType.VarChar, 100);
            objNomFormaPago.Value = strNombre_l;
            objComando.Parameters.Add(objNomFormaPago);

            SqlParameter objReqRef = new SqlParameter("@REQREF", SqlDbType.Bit);
            objReqRef.Value = bolRequiereRef_l;
            objComando.Parameters.Add(objReqRef);

            SqlParameter objIndCueCor = new SqlParameter("@INDCUECOR", SqlDbType.Bit);
            objIndCueCor.Value = bolCuentaCorporativa_l;
            objComando.Parameters.Add(objIndCueCor);

            SqlParameter objIndCre = new SqlParameter("@INDCRE", SqlDbType.Bit);
            objIndCre.Value = bolCredito_l;
            objComando.Parameters.Add(objIndCre);

            SqlParameter objIndAct = new SqlParameter("@INDACT", SqlDbType.Bit);
            objIndAct.Value = bolActiva_l;
            objComando.Parameters.Add(objIndAct);

            // The transaction must be started on an open connection and attached to the command
            // before it executes. A command on a connection with a pending local transaction but
            // no Transaction set throws.
            objConexion.Open();
            SqlTransaction objTransaccion;
            objTransaccion = objConexion.BeginTransaction();

            //Ligar la transacción a los comandos que se van a ejecutar
            objComando.Transaction = objTransaccion;
            try
            {
                objComando.ExecuteNonQuery();

                // The generated code is read before Commit, so a failure converting it also rolls
                // back the insert.
                intCodigo_l = Convert.ToInt32(objCodFormaPago.Value.ToString());
                objTransaccion.Commit();
                objConexion.Close();
            }
            catch (Exception exc)
            {
                //Si alguno de los comandos falla retrazar los cambios
                objTransaccion.Rollback();
                objConexion.Close();
                throw exc;
            }

        }
        /// <summary>
        /// Actualiza la forma de pago en la base de datos con los datos actuales.
        /// </summary>
        public void Actualizar()
        {
            // The row is matched by Codigo, so the object needs a code from the loading
            // constructor, from Adicionar, or set by hand. Otherwise the procedure receives 0.
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("ENV_ACTUALIZARFORMAPAGO", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter objCodFormaPago = new SqlParameter("@CODFORPAG", SqlDbType.Int);
            objCodFormaPago.Value = intCodigo_l;
            objComando.Parameters.Add(objCodFormaPago);

            SqlParameter objNomFormaPago = new SqlParameter("@NOMFORPAG", SqlDbType.VarChar, 100);
            objNomFormaPago.Value = strNombre_l;
            objComando.Parameters.Add(objNomFormaPago);

            SqlParameter objReqRef = new SqlParameter("@REQREF", SqlDbType.Bit);
            objReqRef.Value = bolRequiereRef_l;
            objComando.Parameters.Add(objReqRef);

            SqlParameter objIndCueCor = new SqlParameter("@INDCUECOR", SqlDbType.Bit);
            objIndCueCor.Value = bolCuentaCorporativa_l;
            objComando.Parameters.Add(objIndCueCor);

            SqlParameter objIndCre = new SqlParameter("@INDCRE", SqlDbType.Bit);
            objIndCre.Value = bolCredito_l;
            objComando.Parameters.Add(objIndCre);

            SqlParameter objIndAct = new SqlParameter("@INDACT", SqlDbType.Bit);
            objIndAct.Value = bolActiva_l;
            objComando.Parameters.Add(objIndAct);

            objConexion.Open();
            SqlTransaction objTransaccion;
            objTransaccion = objConexion.BeginTransaction();

            //Ligar la transacción a los comandos que se van a ejecutar
            objComando.Transaction = objTransaccion;
            try
            {
                // Commit happens only after the command succeeds. Any error goes to the catch and
                // rolls back.
                objComando.ExecuteNonQuery();
                objTransaccion.Commit();
                objConexion.Close();
            }
            catch (Exception exc)
            {
                //Si alguno de los comandos falla retrazar los cambios
                objTransaccion.Rollback();
                objConexion.Close();
                throw exc;
            }
        }
        //Elimina una forma de pago
        public static void Eliminar(Int32 intCodigo_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            // Sent as command text, so the code becomes the procedure's first positional argument.
            String strComando = "ENV_ELIMINARFORMAPAGO " + intCodigo_p.ToString();
            SqlCommand objComando = new SqlCommand(strComando, objConexion);
            objComando.CommandType = CommandType.Text;
            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();
        }

        /// <summary>
        /// Obtiene el listado de formas de pago filtrado por estado específico
        /// </summary>
        /// <param name="bolEstado_p">Estado</param>
        /// <returns>Listado de formas de pago en un DataView con el estado indicado</returns>
        public static DataView TraerListadoFormasPagoEstado(bool bolEstado_p)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            // The adapter's command defaults to CommandType.Text. A bare procedure name sent as
            // text still executes the procedure, with no arguments.
            SqlDataAdapter objComando = new SqlDataAdapter("ENV_GETLISTADOFORMASPAGO", objConexion);
            DataSet dsListado = new DataSet();
            objComando.Fill(dsListado, "ENV_FORMASPAGO");
            DataView dvListado = dsListado.Tables["ENV_FORMASPAGO"].DefaultView;
            // Filtering happens in memory over the full list. bool.ToString gives "True" or
            // "False", which the DataView expression syntax accepts as boolean literals against
            // INDACT.
            dvListado.RowFilter = "INDACT = " + bolEstado_p.ToString();

            return dvListado;
        }

        /// <summary>
        /// Obtiene el listado de formas de pago
        /// </summary>
        /// <returns>Listado de formas de pago en un DataSet</returns>
        public static DataSet TraerListadoFormasPago()
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlDataAdapter objComando = new SqlDataAdapter("ENV_GETLISTADOFORMASPAGO", objConexion);
            DataSet dsListado = new DataSet();
            objComando.Fill(dsListado, "ENV_FORMASPAGO");

            return dsListado;
        }
        
        /// <summary>
        /// Obtiene el listado de formas de pago habilitadas o no habilitadas independiente de su estado
        /// Utilizado para el registro de las ordenes de niveles autorizados
        /// </summary>
        /// <param name="bolEstado_p"></param>
        /// <param name="strCodCiu"></param>
        /// <returns></returns>
        public static DataView TraerListadoFormasPagoEstado(bool bolEstado_p, string strCodCiu)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            // Unlike the other two listings, this one passes @CODCIU, so the procedure is called
            // with one argument here.
            SqlCommand objComando = new SqlCommand("ENV_GETLISTADOFORMASPAGO", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            // City codes longer than 10 characters are truncated when sent.
            SqlParameter objCodCiu = new SqlParameter("@CODCIU", SqlDbType.VarChar, 10);
            objCodCiu.Value = strCodCiu;
            objComando.Parameters.Add(objCodCiu);

            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet dsListado = new DataSet();
            objAdaptador.Fill(dsListado, "ENV_FORMASPAGO");

            DataView dvListado = dsListado.Tables["ENV_FORMASPAGO"].DefaultView;
            // HABILITAR is filtered only when the result includes a CODCIU column. Otherwise this
            // behaves like the one-argument overload. Both flags are compared with the same value.
            // For example, a row with INDACT = True and HABILITAR = False is dropped whether
            // bolEstado_p is true or false.
            if (dvListado.Table.Columns.Contains("CODCIU"))
            {
                dvListado.RowFilter = "INDACT = " + bolEstado_p.ToString() + " AND HABILITAR = " + bolEstado_p.ToString();
            }
            else
                dvListado.RowFilter = "INDACT = " + bolEstado_p.ToString();

            return dvListado;
        }
        #endregion
    }
}
