/*
 * Reads and maintains commission tariffs for shipments, keyed by client, product, shipment type,
 * origin office and destination country and city, using stored procedures. The parameterised
 * constructor looks a tariff up through ENV_GETCOMISIONES and fills the remaining properties from
 * the procedure's output parameters. Adicionar, Actualizar and Eliminar send the instance's
 * current field values, so callers must set the properties (or use the lookup constructor) first.
 * The static methods list commissions as a DataTable or report whether matching rows exist. Every
 * method opens its own connection from BDAcceso.GetConnectionPVentas, so no connection or
 * transaction is shared between calls.
 */
using System;

namespace BRIDEVEL.Clases
{
    #region Comisiones

    /// <summary>
    /// One instance carries one commission row in memory. Nothing here validates the values; they
    /// reach the database only when a method sends them.
    /// </summary>
    public class Comisiones
    {
        #region Propiedades

        private int intCliente_l;
        private int intProducto_l;
        private int intTipoEnvio_l;
        private string strOficinaOrigen_l;
        private string strPaisDestino_l;
        private string strCiudadDestino_l;
        private double dblTarifaPesoComision_l;
        private double dblTarifaSeguroComision_l;
        private double dblTarifaAnexosComision_l;
        /// <summary>
        /// Sent and received through a VarChar(100) parameter, so at most 100 characters reach the
        /// database.
        /// </summary>
        private string strObservaciones_l;
        private int intCodigoUsuario_l;
        /// <summary>
        /// Origin country and city are only filled from the lookup constructor's output parameters.
        /// Adicionar and Actualizar do not send them.
        /// </summary>
        private string strPaisOrigen_l;
        private string strCiudadOrigen_l;


        public int Cliente
        {
            get { return intCliente_l; }
            set { intCliente_l = value; }
        }

        public int Producto
        {
            get { return intProducto_l; }
            set { intProducto_l = value; }
        }

        public int TipoEnvio
        {
            get { return intTipoEnvio_l; }
            set { intTipoEnvio_l = value; }
        }

        public string OficinaOrigen
        {
            get { return strOficinaOrigen_l; }
            set { strOficinaOrigen_l = value; }
        }

        public string PaisDestino
        {
            get { return strPaisDestino_l; }
            set { strPaisDestino_l = value; }
        }

        public string CiudadDestino
        {
            get { return strCiudadDestino_l; }
            set { strCiudadDestino_l = value; }
        }

        public double TarifaPesoComision
        {
            get { return dblTarifaPesoComision_l; }
            set { dblTarifaPesoComision_l = value; }
        }

        public double TarifaSeguroComision
        {
            get { return dblTarifaSeguroComision_l; }
            set { dblTarifaSeguroComision_l = value; }
        }

        public double TarifaAnexosComision
        {
            get { return dblTarifaAnexosComision_l; }
            set { dblTarifaAnexosComision_l = value; }
        }

        public string Observaciones
        {
            get { return strObservaciones_l; }
            set { strObservaciones_l = value; }
        }

        public int CodigoUsuario
        {
            get { return intCodigoUsuario_l; }
            set { intCodigoUsuario_l = value; }
        }

        public string PaisOrigen
        {
            get { return strPaisOrigen_l; }
            set { strPaisOrigen_l = value; }
        }

        public string CiudadOrigen
        {
            get { return strCiudadOrigen_l; }
            set { strCiudadOrigen_l = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves the integers and doubles at 0 and the strings at null. The caller sets the
        /// properties before calling Adicionar, Actualizar or Eliminar.
        /// </summary>
        public Comisiones()
        {
        }

        //----------------------------------------------------------------------------------------
        /**
        * Constructor para el caso que va actualizar los datos del Bean
        * @ deppcripcion Constructor para el caso que va actualizar los datos del Bean
        * @parameter int intCliente_p, Cliente registrado
        * @parameter int intProducto_p, Producto asociado
        * @parameter int intTipoEnvio_p, Tipo de envio que se enviara
        * @parameter string strOficinaOrigen_p, Oficina de origen del envio
        * @parameter string strPaisDestino_p, Pais de destino del envio
        * @parameter string strCiudadDestino_p, Ciudad de destino del envio
        * @parameter double dblPesoMaximo_p, Peso maximo del envio        
        */
        //----------------------------------------------------------------------------------------
        public Comisiones(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p, string strPaisDestino_p, string strCiudadDestino_p, double dblPesoMaximo_p, int intCodigoUsuario_p)
        {
            // The key fields and user are stored before the query runs, so they keep the caller's
            // values even if the lookup fails.
            intCliente_l = intCliente_p;
            intProducto_l = intProducto_p;
            intTipoEnvio_l = intTipoEnvio_p;
            strOficinaOrigen_l = strOficinaOrigen_p;
            strPaisDestino_l = strPaisDestino_p;
            strCiudadDestino_l = strCiudadDestino_p;
            // The maximum weight passed in is kept as the weight tariff and sent as the input
            // @TARPESOCOMISION.
            dblTarifaPesoComision_l = dblPesoMaximo_p;
            intCodigoUsuario_l = intCodigoUsuario_p;

            BRIDEVEL.Componentes.BD.BDAcceso objBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            System.Data.SqlClient.SqlConnection objConexion = objBD.GetConnectionPVentas();
            // ENV_GETCOMISIONES runs as a stored procedure. It takes the key, the weight and the
            // user as inputs and returns the insurance and attachment tariffs, the remarks and the
            // origin country and city as outputs.
            System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand("ENV_GETCOMISIONES", objConexion);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.SqlClient.SqlParameter parCod_Cli = new System.Data.SqlClient.SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
            parCod_Cli.Value = intCliente_p;
            objCommand.Parameters.Add(parCod_Cli);

            System.Data.SqlClient.SqlParameter parCod_Prd = new System.Data.SqlClient.SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            parCod_Prd.Value = intProducto_p;
            objCommand.Parameters.Add(parCod_Prd);

            System.Data.SqlClient.SqlParameter parCod_TipEnv = new System.Data.SqlClient.SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCod_TipEnv.Value = intTipoEnvio_p;
            objCommand.Parameters.Add(parCod_TipEnv);

            // The explicit Size caps the value sent. For example, a seven-character office code
            // goes out as its first six characters, and the country and city codes are capped at
            // three.
            System.Data.SqlClient.SqlParameter parCod_OfiOri = new System.Data.SqlClient.SqlParameter("@CODOFIORI", System.Data.SqlDbType.VarChar, 6);
            parCod_OfiOri.Value = strOficinaOrigen_p;
            objCommand.Parameters.Add(parCod_OfiOri);

            System.Data.SqlClient.SqlParameter parCod_PaiDes = new System.Data.SqlClient.SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            parCod_PaiDes.Value = strPaisDestino_p;
            objCommand.Parameters.Add(parCod_PaiDes);

            System.Data.SqlClient.SqlParameter parCod_CiuDes = new System.Data.SqlClient.SqlParameter("@CODCIUDES", System.Data.SqlDbType.VarChar, 3);
            parCod_CiuDes.Value = strCiudadDestino_p;
            objCommand.Parameters.Add(parCod_CiuDes);

            System.Data.SqlClient.SqlParameter parTar_PesCom = new System.Data.SqlClient.SqlParameter("@TARPESOCOMISION", System.Data.SqlDbType.Float);
            parTar_PesCom.Value = dblPesoMaximo_p;
            objCommand.Parameters.Add(parTar_PesCom);

            // The output parameters get no Value. The float outputs need no size, while the
            // VarChar outputs declare one (100 or 3) because SqlClient needs a size to receive a
            // variable-length output.
            System.Data.SqlClient.SqlParameter intTar_SegCom = new System.Data.SqlClient.SqlParameter("@TARSEGUROCOMISION", System.Data.SqlDbType.Float);
            intTar_SegCom.Direction = System.Data.ParameterDirection.Output;
            objCommand.Parameters.Add(intTar_SegCom);

            System.Data.SqlClient.SqlParameter intTar_AnxCom = new System.Data.SqlClient.SqlParameter("@TARANEXOSCOMISION", System.Data.SqlDbType.Float);
            intTar_AnxCom.Direction = System.Data.ParameterDirection.Output;
            objCommand.Parameters.Add(intTar_AnxCom);

            System.Data.SqlClient.SqlParameter parObsTar = new System.Data.SqlClient.SqlParameter("@OBSTAR", System.Data.SqlDbType.VarChar, 100);
            parObsTar.Direction = System.Data.ParameterDirection.Output;
            objCommand.Parameters.Add(parObsTar);

            System.Data.SqlClient.SqlParameter parCod_PaiOri = new System.Data.SqlClient.SqlParameter("@CODPAIORI", System.Data.SqlDbType.VarChar, 3);
            parCod_PaiOri.Direction = System.Data.ParameterDirection.Output;
            objCommand.Parameters.Add(parCod_PaiOri);

            System.Data.SqlClient.SqlParameter parCod_CiuOri = new System.Data.SqlClient.SqlParameter("@CODCIUORI", System.Data.SqlDbType.VarChar, 3);
            parCod_CiuOri.Direction = System.Data.ParameterDirection.Output;
            objCommand.Parameters.Add(parCod_CiuOri);

            System.Data.SqlClient.SqlParameter parCod_Usu = new System.Data.SqlClient.SqlParameter("@CODUSU", System.Data.SqlDbType.Int);
            parCod_Usu.Value = intCodigoUsuario_p;
            objCommand.Parameters.Add(parCod_Usu);

            // The output values are available on the parameter objects once ExecuteNonQuery
            // returns, so the connection can be closed before they are read.
            objConexion.Open();
            objCommand.ExecuteNonQuery();
            objConexion.Close();

            // A NULL string output arrives as DBNull, whose ToString is empty, so PaisOrigen,
            // CiudadOrigen and Observaciones become empty strings instead of null.
            PaisOrigen = parCod_PaiOri.Value.ToString();
            CiudadOrigen = parCod_CiuOri.Value.ToString();
            TarifaPesoComision = Convert.ToDouble(parTar_PesCom.Value.ToString());
            TarifaSeguroComision = Convert.ToDouble(intTar_SegCom.Value.ToString());
            TarifaAnexosComision = Convert.ToDouble(intTar_AnxCom.Value.ToString());
            Observaciones = parObsTar.Value.ToString();
        }

        //----------------------------------------------------------------------------------------

        #endregion

        //----------------------------------------------------------------------------------------
        /**
        * MŽtodo para adicionar la tarifa de comision del servicio en la base de datos
        */
        //----------------------------------------------------------------------------------------
        public void Adicionar()
        {
            // Inserts the current field values through ENV_INSERTARCOMISION. All three tariffs,
            // the remarks and the user are sent, but not PaisOrigen or CiudadOrigen.
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            System.Data.SqlClient.SqlConnection objBD = objConexion.GetConnectionPVentas();
            System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand("ENV_INSERTARCOMISION", objBD);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.SqlClient.SqlParameter parCod_Cli = new System.Data.SqlClient.SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
            parCod_Cli.Value = intCliente_l;
            objCommand.Parameters.Add(parCod_Cli);

            System.Data.SqlClient.SqlParameter parCod_Prd = new System.Data.SqlClient.SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            parCod_Prd.Value = intProducto_l;
            objCommand.Parameters.Add(parCod_Prd);

            System.Data.SqlClient.SqlParameter parCod_TipEnv = new System.Data.SqlClient.SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCod_TipEnv.Value = intTipoEnvio_l;
            objCommand.Parameters.Add(parCod_TipEnv);

            System.Data.SqlClient.SqlParameter parCod_OfiOri = new System.Data.SqlClient.SqlParameter("@CODOFIORI", System.Data.SqlDbType.VarChar, 6);
            parCod_OfiOri.Value = strOficinaOrigen_l;
            objCommand.Parameters.Add(parCod_OfiOri);

            System.Data.SqlClient.SqlParameter parCod_PaiDes = new System.Data.SqlClient.SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            parCod_PaiDes.Value = strPaisDestino_l;
            objCommand.Parameters.Add(parCod_PaiDes);

            System.Data.SqlClient.SqlParameter parCod_CiuDes = new System.Data.SqlClient.SqlParameter("@CODCIUDES", System.Data.SqlDbType.VarChar, 3);
            parCod_CiuDes.Value = strCiudadDestino_l;
            objCommand.Parameters.Add(parCod_CiuDes);

            System.Data.SqlClient.SqlParameter parTar_PesCom = new System.Data.SqlClient.SqlParameter("@TARPESOCOMISION", System.Data.SqlDbType.Float);
            parTar_PesCom.Value = dblTarifaPesoComision_l;
            objCommand.Parameters.Add(parTar_PesCom);

            System.Data.SqlClient.SqlParameter parTar_SegCom = new System.Data.SqlClient.SqlParameter("@TARSEGUROCOMISION", System.Data.SqlDbType.Float);
            parTar_SegCom.Value = dblTarifaSeguroComision_l;
            objCommand.Parameters.Add(parTar_SegCom);

            System.Data.SqlClient.SqlParameter parTar_AnxCom = new System.Data.SqlClient.SqlParameter("@TARANEXOSCOMISION", System.Data.SqlDbType.Float);
            parTar_AnxCom.Value = dblTarifaAnexosComision_l;
            objCommand.Parameters.Add(parTar_AnxCom);

            System.Data.SqlClient.SqlParameter parObsTar = new System.Data.SqlClient.SqlParameter("@OBSTAR", System.Data.SqlDbType.VarChar, 100);
            // Observaciones goes through the property as it stands. If it is null, the parameter
            // has no value, and the procedure's default for it, if any, applies.
            parObsTar.Value = Observaciones;
            objCommand.Parameters.Add(parObsTar);

            System.Data.SqlClient.SqlParameter parCod_Usu = new System.Data.SqlClient.SqlParameter("@CODUSU", System.Data.SqlDbType.Int);
            parCod_Usu.Value = CodigoUsuario;
            objCommand.Parameters.Add(parCod_Usu);

            // The connection must be open before BeginTransaction. Once a local transaction is
            // pending, SqlClient requires the command's Transaction to be set to it before it will
            // execute.
            objBD.Open();
            System.Data.SqlClient.SqlTransaction objTransaction = objBD.BeginTransaction();
            objCommand.Transaction = objTransaction;

            try
            {
                // Commit happens only after the procedure completes without error, and the
                // connection is closed on this path as well.
                objCommand.ExecuteNonQuery();
                objTransaction.Commit();
                objBD.Close();
            }
            catch (Exception e)
            {
                // Any failure, from the procedure or from Commit, is rolled back and the
                // connection closed. The exception is then rethrown, so the caller sees the
                // original error type.
                objTransaction.Rollback();
                objBD.Close();
                throw (e);
            }
        }

        //----------------------------------------------------------------------------------------
        /**
        * MŽtodo para actualizar la tarifa de comision del servicio en la base de datos
        */
        //----------------------------------------------------------------------------------------
        public void Actualizar()
        {
            // Sends the same eleven values as Adicionar, in the same order, to
            // ENV_ACTUALIZARCOMISION. Which row gets updated is decided inside the procedure from
            // the key fields sent.
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            System.Data.SqlClient.SqlConnection objBD = objConexion.GetConnectionPVentas();
            System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand("ENV_ACTUALIZARCOMISION", objBD);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.SqlClient.SqlParameter parCod_Cli = new System.Data.SqlClient.SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
            parCod_Cli.Value = intCliente_l;
            objCommand.Parameters.Add(parCod_Cli);

            System.Data.SqlClient.SqlParameter parCod_Prd = new System.Data.SqlClient.SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            parCod_Prd.Value = intProducto_l;
            objCommand.Parameters.Add(parCod_Prd);

            System.Data.SqlClient.SqlParameter parCod_TipEnv = new System.Data.SqlClient.SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCod_TipEnv.Value = intTipoEnvio_l;
            objCommand.Parameters.Add(parCod_TipEnv);

            System.Data.SqlClient.SqlParameter parCod_OfiOri = new System.Data.SqlClient.SqlParameter("@CODOFIORI", System.Data.SqlDbType.VarChar, 6);
            parCod_OfiOri.Value = strOficinaOrigen_l;
            objCommand.Parameters.Add(parCod_OfiOri);

            System.Data.SqlClient.SqlParameter parCod_PaiDes = new System.Data.SqlClient.SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            parCod_PaiDes.Value = strPaisDestino_l;
            objCommand.Parameters.Add(parCod_PaiDes);

            System.Data.SqlClient.SqlParameter parCod_CiuDes = new System.Data.SqlClient.SqlParameter("@CODCIUDES", System.Data.SqlDbType.VarChar, 3);
            parCod_CiuDes.Value = strCiudadDestino_l;
            objCommand.Parameters.Add(parCod_CiuDes);

            System.Data.SqlClient.SqlParameter parTar_PesCom = new System.Data.SqlClient.SqlParameter("@TARPESOCOMISION", System.Data.SqlDbType.Float);
            parTar_PesCom.Value = dblTarifaPesoComision_l;
            objCommand.Parameters.Add(parTar_PesCom);

            System.Data.SqlClient.SqlParameter parTar_SegCom = new System.Data.SqlClient.SqlParameter("@TARSEGUROCOMISION", System.Data.SqlDbType.Float);
            parTar_SegCom.Value = dblTarifaSeguroComision_l;
            objCommand.Parameters.Add(parTar_SegCom);

            System.Data.SqlClient.SqlParameter parTar_AnxCom = new System.Data.SqlClient.SqlParameter("@TARANEXOSCOMISION", System.Data.SqlDbType.Float);
            parTar_AnxCom.Value = dblTarifaAnexosComision_l;
            objCommand.Parameters.Add(parTar_AnxCom);

            System.Data.SqlClient.SqlParameter parObsTar = new System.Data.SqlClient.SqlParameter("@OBSTAR", System.Data.SqlDbType.VarChar, 100);
            parObsTar.Value = Observaciones;
            objCommand.Parameters.Add(parObsTar);

            System.Data.SqlClient.SqlParameter parCod_Usu = new System.Data.SqlClient.SqlParameter("@CODUSU", System.Data.SqlDbType.Int);
            parCod_Usu.Value = CodigoUsuario;
            objCommand.Parameters.Add(parCod_Usu);

            // Same transaction pattern as Adicionar: open, begin, attach to the command, then
            // commit on success or roll back and rethrow on failure.
            objBD.Open();
            System.Data.SqlClient.SqlTransaction objTransaction = objBD.BeginTransaction();
            objCommand.Transaction = objTransaction;

            try
            {
                objCommand.ExecuteNonQuery();
                objTransaction.Commit();
                objBD.Close();
            }
            catch (Exception e)
            {
                objTransaction.Rollback();
                objBD.Close();
                throw (e);
            }
        }

        //----------------------------------------------------------------------------------------
        /**
        * MŽtodo para eliminar la tarifa de comision del servicio en la base de datos
        */
        //----------------------------------------------------------------------------------------
        public void Eliminar()
        {
            // Deletes through ENV_ELIMINARCOMISON, sending the six key fields, the weight tariff
            // and the user. The insurance and attachment tariffs and the remarks are not sent.
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            System.Data.SqlClient.SqlConnection objBD = objConexion.GetConnectionPVentas();
            System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand("ENV_ELIMINARCOMISON", objBD);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.SqlClient.SqlParameter parCod_Cli = new System.Data.SqlClient.SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
            parCod_Cli.Value = intCliente_l;
            objCommand.Parameters.Add(parCod_Cli);

            System.Data.SqlClient.SqlParameter parCod_Prd = new System.Data.SqlClient.SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            parCod_Prd.Value = intProducto_l;
            objCommand.Parameters.Add(parCod_Prd);

            System.Data.SqlClient.SqlParameter parCod_TipEnv = new System.Data.SqlClient.SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCod_TipEnv.Value = intTipoEnvio_l;
            objCommand.Parameters.Add(parCod_TipEnv);

            System.Data.SqlClient.SqlParameter parCod_OfiOri = new System.Data.SqlClient.SqlParameter("@CODOFIORI", System.Data.SqlDbType.VarChar, 6);
            parCod_OfiOri.Value = strOficinaOrigen_l;
            objCommand.Parameters.Add(parCod_OfiOri);

            System.Data.SqlClient.SqlParameter parCod_PaiDes = new System.Data.SqlClient.SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            parCod_PaiDes.Value = strPaisDestino_l;
            objCommand.Parameters.Add(parCod_PaiDes);

            System.Data.SqlClient.SqlParameter parCod_CiuDes = new System.Data.SqlClient.SqlParameter("@CODCIUDES", System.Data.SqlDbType.VarChar, 3);
            parCod_CiuDes.Value = strCiudadDestino_l;
            objCommand.Parameters.Add(parCod_CiuDes);

            System.Data.SqlClient.SqlParameter parTar_PesCom = new System.Data.SqlClient.SqlParameter("@TARPESOCOMISION", System.Data.SqlDbType.Float);
            parTar_PesCom.Value = dblTarifaPesoComision_l;
            objCommand.Parameters.Add(parTar_PesCom);

            System.Data.SqlClient.SqlParameter parCod_Usu = new System.Data.SqlClient.SqlParameter("@CODUSU", System.Data.SqlDbType.Int);
            parCod_Usu.Value = CodigoUsuario;
            objCommand.Parameters.Add(parCod_Usu);

            // Runs without a transaction. Any exception from ExecuteNonQuery propagates straight
            // to the caller.
            objBD.Open();
            objCommand.ExecuteNonQuery();
            objBD.Close();
        }

        //----------------------------------------------------------------------------------------
        /**
        * MŽtodo para traer el listado de las comisiones segŽn parametros de filtro
        * @parameter int intCliente_p, Cliente registrado
        * @parameter int intProducto_p, Producto asociado
        * @parameter int intTipoEnvio_p, Tipo de envio que se enviara
        * @parameter string strOficinaOrigen_p, Oficina de origen del envio
        * @parameter string strPaisDestino_p, Pais de destino del envio
        * @parameter string strCiudadDestino_p, Ciudad de destino del envio  
        * @return System.Data.DataTable, Contiene las comisiones existentes
        */
        //----------------------------------------------------------------------------------------
        public static System.Data.DataTable TraerListadoComisiones(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p, string strPaisDestino_p, string strCiudadDestino_p)
        {
            // Building the adapter from the procedure name creates its SelectCommand, which is
            // switched to StoredProcedure before the filter parameters are added. Fill opens and
            // closes the connection itself.
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            System.Data.SqlClient.SqlConnection objBD = objConexion.GetConnectionPVentas();
            System.Data.SqlClient.SqlDataAdapter objCommand = new System.Data.SqlClient.SqlDataAdapter("ENV_GETLISTADOCOMISIONES", objBD);
            objCommand.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.DataSet dsDatosConsulta = new System.Data.DataSet();

            System.Data.SqlClient.SqlParameter parCodCli = new System.Data.SqlClient.SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
            parCodCli.Value = intCliente_p;
            objCommand.SelectCommand.Parameters.Add(parCodCli);

            System.Data.SqlClient.SqlParameter parCodPrd = new System.Data.SqlClient.SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            parCodPrd.Value = intProducto_p;
            objCommand.SelectCommand.Parameters.Add(parCodPrd);

            System.Data.SqlClient.SqlParameter parCodTipEnv = new System.Data.SqlClient.SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCodTipEnv.Value = intTipoEnvio_p;
            objCommand.SelectCommand.Parameters.Add(parCodTipEnv);

            System.Data.SqlClient.SqlParameter parCodOfiOri = new System.Data.SqlClient.SqlParameter("@CODOFIORI", System.Data.SqlDbType.VarChar, 6);
            parCodOfiOri.Value = strOficinaOrigen_p;
            objCommand.SelectCommand.Parameters.Add(parCodOfiOri);

            System.Data.SqlClient.SqlParameter parCodPaiDes = new System.Data.SqlClient.SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            parCodPaiDes.Value = strPaisDestino_p;
            objCommand.SelectCommand.Parameters.Add(parCodPaiDes);

            System.Data.SqlClient.SqlParameter parCodCiuDes = new System.Data.SqlClient.SqlParameter("@CODCIUDES", System.Data.SqlDbType.VarChar, 3);
            parCodCiuDes.Value = strCiudadDestino_p;
            objCommand.SelectCommand.Parameters.Add(parCodCiuDes);

            objCommand.Fill(dsDatosConsulta, "ENV_COMISIONES");

            // Only the first result set is returned. If the procedure returns no result set, Fill
            // creates no table and indexing Tables[0] throws.
            return (dsDatosConsulta.Tables[0]);
        }

        //----------------------------------------------------------------------------------------
        /**
        * MŽtodo para traer el listado de las comisiones segŽn parametros de filtro
        * @parameter int intCliente_p, Cliente registrado
        * @parameter int intProducto_p, Producto asociado
        * @parameter int intTipoEnvio_p, Tipo de envio que se enviara
        * @parameter string strOficinaOrigen_p, Oficina de origen del envio
        * @parameter string strPaisDestino_p, Pais de destino del envio
        * @parameter string strCiudadDestino_p, Ciudad de destino del envio  
        * @return System.Data.DataTable, Contiene las comisiones existentes
        */
        //----------------------------------------------------------------------------------------
        public static System.Data.DataTable TraerListadoComisiones(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p, string strPaisDestino_p, string strCiudadDestino_p, int intCodigoUsuario_p)
        {
            // Overload that also sends @CODUSU to the same ENV_GETLISTADOCOMISIONES procedure.
            // Otherwise the parameters and the returned first table are identical to the
            // six-argument version.
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            System.Data.SqlClient.SqlConnection objBD = objConexion.GetConnectionPVentas();
            System.Data.SqlClient.SqlDataAdapter objCommand = new System.Data.SqlClient.SqlDataAdapter("ENV_GETLISTADOCOMISIONES", objBD);
            objCommand.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.DataSet dsDatosConsulta = new System.Data.DataSet();

            System.Data.SqlClient.SqlParameter parCodCli = new System.Data.SqlClient.SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
            parCodCli.Value = intCliente_p;
            objCommand.SelectCommand.Parameters.Add(parCodCli);

            System.Data.SqlClient.SqlParameter parCodPrd = new System.Data.SqlClient.SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            parCodPrd.Value = intProducto_p;
            objCommand.SelectCommand.Parameters.Add(parCodPrd);

            System.Data.SqlClient.SqlParameter parCodTipEnv = new System.Data.SqlClient.SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCodTipEnv.Value = intTipoEnvio_p;
            objCommand.SelectCommand.Parameters.Add(parCodTipEnv);

            System.Data.SqlClient.SqlParameter parCodOfiOri = new System.Data.SqlClient.SqlParameter("@CODOFIORI", System.Data.SqlDbType.VarChar, 6);
            parCodOfiOri.Value = strOficinaOrigen_p;
            objCommand.SelectCommand.Parameters.Add(parCodOfiOri);

            System.Data.SqlClient.SqlParameter parCodPaiDes = new System.Data.SqlClient.SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            parCodPaiDes.Value = strPaisDestino_p;
            objCommand.SelectCommand.Parameters.Add(parCodPaiDes);

            System.Data.SqlClient.SqlParameter parCodCiuDes = new System.Data.SqlClient.SqlParameter("@CODCIUDES", System.Data.SqlDbType.VarChar, 3);
            parCodCiuDes.Value = strCiudadDestino_p;
            objCommand.SelectCommand.Parameters.Add(parCodCiuDes);

            System.Data.SqlClient.SqlParameter parCodUsu = new System.Data.SqlClient.SqlParameter("@CODUSU", System.Data.SqlDbType.Int);
            parCodUsu.Value = intCodigoUsuario_p;
            objCommand.SelectCommand.Parameters.Add(parCodUsu);

            objCommand.Fill(dsDatosConsulta, "ENV_COMISIONES");

            return (dsDatosConsulta.Tables[0]);
        }

        //----------------------------------------------------------------------------------------
        /**
       * MŽtodo para validar si el cliente tiene asociado un usuario operativo
       * @parameter int intCliente_p, Cliente registrado
       */
        //----------------------------------------------------------------------------------------
        public static bool ExisteComisionUsuarioCliente(int intCliente_p, int intCodigoUsuario_p)
        {
            // Asks ENV_GETCOMISIONCLIENTEUSUARIO for rows linking the client and the user, sending
            // only those two values.
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            System.Data.SqlClient.SqlConnection objBD = objConexion.GetConnectionPVentas();
            System.Data.SqlClient.SqlDataAdapter objCommand = new System.Data.SqlClient.SqlDataAdapter("ENV_GETCOMISIONCLIENTEUSUARIO", objBD);
            objCommand.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.DataSet dsDatosConsulta = new System.Data.DataSet();

            System.Data.SqlClient.SqlParameter parCodCli = new System.Data.SqlClient.SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
            parCodCli.Value = intCliente_p;
            objCommand.SelectCommand.Parameters.Add(parCodCli);

            System.Data.SqlClient.SqlParameter parCodUsu = new System.Data.SqlClient.SqlParameter("@CODUSU", System.Data.SqlDbType.Int);
            parCodUsu.Value = intCodigoUsuario_p;
            objCommand.SelectCommand.Parameters.Add(parCodUsu);

            objCommand.Fill(dsDatosConsulta, "ENV_COMISIONCLIENTEUSUARIO");

            // Any returned row, for example 1 or 3, gives true, and 0 rows gives false. Unlike
            // ExisteComision this does not check Tables.Count first, so a procedure returning no
            // result set makes Tables[0] throw.
            if (dsDatosConsulta.Tables[0].Rows.Count > 0)
                return (true);
            else
                return (false);
        }

        //----------------------------------------------------------------------------------------
        /**
       * MŽtodo para validar si ya existe el registro segun parametros de filtro
       * @parameter int intCliente_p, Cliente registrado
       * @parameter int intProducto_p, Producto asociado
       * @parameter int intTipoEnvio_p, Tipo de envio que se enviara
       * @parameter string strOficinaOrigen_p, Oficina de origen del envio
       * @parameter string strPaisDestino_p, Pais de destino del envio
       * @parameter string strCiudadDestino_p, Ciudad de destino del envio  
       * @parameter double dblPesoMaximo_p, Peso maximo de la comision  
       */
        //----------------------------------------------------------------------------------------
        public static bool ExisteComision(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p, string strPaisDestino_p, string strCiudadDestino_p, double dblPesoMaximo_p)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objConexion = new BRIDEVEL.Componentes.BD.BDAcceso();
            System.Data.SqlClient.SqlConnection objBD = objConexion.GetConnectionPVentas();
            // Checks for a duplicate through ENV_GETVALCOMISION, using the six key fields plus the
            // maximum weight sent as @TARPESOCOMISION.
            System.Data.SqlClient.SqlDataAdapter objCommand = new System.Data.SqlClient.SqlDataAdapter("ENV_GETVALCOMISION", objBD);
            objCommand.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.DataSet dsDatosConsulta = new System.Data.DataSet();

            System.Data.SqlClient.SqlParameter parCodCli = new System.Data.SqlClient.SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
            parCodCli.Value = intCliente_p;
            objCommand.SelectCommand.Parameters.Add(parCodCli);

            System.Data.SqlClient.SqlParameter parCodPrd = new System.Data.SqlClient.SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            parCodPrd.Value = intProducto_p;
            objCommand.SelectCommand.Parameters.Add(parCodPrd);

            System.Data.SqlClient.SqlParameter parCodTipEnv = new System.Data.SqlClient.SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCodTipEnv.Value = intTipoEnvio_p;
            objCommand.SelectCommand.Parameters.Add(parCodTipEnv);

            System.Data.SqlClient.SqlParameter parCodOfiOri = new System.Data.SqlClient.SqlParameter("@CODOFIORI", System.Data.SqlDbType.VarChar, 6);
            parCodOfiOri.Value = strOficinaOrigen_p;
            objCommand.SelectCommand.Parameters.Add(parCodOfiOri);

            System.Data.SqlClient.SqlParameter parCodPaiDes = new System.Data.SqlClient.SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            parCodPaiDes.Value = strPaisDestino_p;
            objCommand.SelectCommand.Parameters.Add(parCodPaiDes);

            System.Data.SqlClient.SqlParameter parCodCiuDes = new System.Data.SqlClient.SqlParameter("@CODCIUDES", System.Data.SqlDbType.VarChar, 3);
            parCodCiuDes.Value = strCiudadDestino_p;
            objCommand.SelectCommand.Parameters.Add(parCodCiuDes);

            System.Data.SqlClient.SqlParameter parCodPesCom = new System.Data.SqlClient.SqlParameter("@TARPESOCOMISION", System.Data.SqlDbType.Float);
            parCodPesCom.Value = dblPesoMaximo_p;
            objCommand.SelectCommand.Parameters.Add(parCodPesCom);

            objCommand.Fill(dsDatosConsulta, "ENV_COMISIONES");

            // Tables.Count is checked first, so a procedure that returns no result set yields
            // false instead of an exception. Otherwise 0 rows gives false and one or more rows
            // gives true.
            if (dsDatosConsulta.Tables.Count > 0)
            {
                if (dsDatosConsulta.Tables[0].Rows.Count == 0)
                    return (false);
                return (true);
            }
            else
                return (false);
        }
    }

    #endregion
}
