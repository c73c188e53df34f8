using System;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;
using BraneTro.Utilidades;

namespace BraneTro.Clases.Envios
{
	/// <summary>
	/// Descripción breve de Pago.
	/// </summary>
	public class Pago
	{
        /// <summary>
        /// A payment on a master guide. The loading constructor looks it up by office, guide
        /// consecutivo and forma de pago.
        /// </summary>
        private string strCodigoOficina_l;
        private string strPais_l;
        private string strConsecutivoGuia_l;
        private int intCodigoFormaPago_l;
        private string strNombreFormaPago_l;
        private double dblValorPago_l;
        private string strReferencia_l;
        private DateTime fecFechaRegistro_l;
        private bool bolFacturado_l;

        #region Propiedades

        /// <summary>
        /// Propiedad que identifica el código de la oficina a la cual se le asocia el pago.
        /// </summary>
        public string Oficina
        {
            get { return this.strCodigoOficina_l; }
            set { this.strCodigoOficina_l = value; }
        }

        /// <summary>
        /// Propiedad que identifica el consecutivo de la guía maestra a la cual se le asocia el pago
        /// </summary>
        public string ConsecutivoGuia
        {
            get { return this.strConsecutivoGuia_l; }
            set { this.strConsecutivoGuia_l = value; }
        }
        /// <summary>
        /// Propiedad que identifica el Código de la forma de pago asociado.
        /// </summary>
        public int FormaPago
        {
            get { return this.intCodigoFormaPago_l; }
            set { this.intCodigoFormaPago_l = value; }
        }
        /// <summary>
        /// Nombre de la forma de pago asociado
        /// </summary>
        public string NombreFormaPago
        {
            get { return this.strNombreFormaPago_l; }
            set { this.strNombreFormaPago_l = value; }
        }
        /// <summary>
        /// Propiedad que identifica el Valor del pago realizado.
        /// </summary>
        public double Valor
        {
            get { return this.dblValorPago_l; }
            set { this.dblValorPago_l = value; }
        }

        /// <summary>
        /// Propiedad que indica si ya has sido facturado
        /// </summary>
        public bool Facturado
        {
            get { return this.bolFacturado_l; }
            set { this.bolFacturado_l = value; }
        }

        /// <summary>
        /// Propiedad que identifica la referencia del pago
        /// </summary>
        public string Referencia
        {
            get { return this.strReferencia_l; }
            set { this.strReferencia_l = value; }
        }

        /// <summary>
        /// Propiedad que identifica la fecha de registro
        /// </summary>
        public DateTime FechaRegistro
        {
            get { return this.fecFechaRegistro_l; }
            set { this.fecFechaRegistro_l = value; }
        }

        /// <summary>
        /// Propiedad de País a la que pertenece la oficina destino
        /// </summary>
        public string Pais
        {
            set { this.strPais_l = value; }
            get { return this.strPais_l; }
        }
        #endregion

        #region Constructores
		
		/// <summary>
		/// Constructor para inicializar una nueva instancia de la clase Pago.
		/// </summary>
        public Pago()
        {

        }
        /// <summary>
        /// Constructor para inicializar una nueva instancia de la clase Pago.
        /// </summary>
        /// <param name="strOficina_p">Código de la oficina a la que pertenece la Guía</param>
        /// <param name="strGuia_p">Consecutivo de la Guía</param>
        /// <param name="intFormaPago_p">Forma de pago</param>
        public Pago(string strOficina_p, string strGuia_p, int intFormaPago_p)
        {
            // Loads one payment through output parameters on a connection it opens and closes
            // itself.
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objAcceso_l.GetConnectionPVentas();

            SqlCommand objComando_l = new SqlCommand("ENV_GETPAGOGUIA", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter pmtCodigoOficina_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            pmtCodigoOficina_l.Value = strOficina_p;
            objComando_l.Parameters.Add(pmtCodigoOficina_l);

            SqlParameter pmtConsecutivoGuia_l = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            pmtConsecutivoGuia_l.Value = strGuia_p;
            objComando_l.Parameters.Add(pmtConsecutivoGuia_l);

            SqlParameter pmtFormaPago_l = new SqlParameter("@CODFORPAG", SqlDbType.Int);
            pmtFormaPago_l.Value = intFormaPago_p;
            objComando_l.Parameters.Add(pmtFormaPago_l);

            SqlParameter pmtNombreFormaPago_l = new SqlParameter("@NOMFORPAG", SqlDbType.VarChar, 100);
            pmtNombreFormaPago_l.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(pmtNombreFormaPago_l);

            SqlParameter pmtValor_l = new SqlParameter("@VALOR", SqlDbType.Float);
            pmtValor_l.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(pmtValor_l);

            SqlParameter pmtReferencia_l = new SqlParameter("@REFPAG", SqlDbType.VarChar, 50);
            pmtReferencia_l.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(pmtReferencia_l);

            // The registration date comes back as text rather than DateTime. Below,
            // Convert.ToDateTime parses it under the thread's current culture, and a format that
            // culture cannot read throws FormatException.
            SqlParameter pmtFechaRegistro_l = new SqlParameter("@FECREGPAG", SqlDbType.VarChar, 50);
            pmtFechaRegistro_l.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(pmtFechaRegistro_l);

            SqlParameter pmtFacturado_l = new SqlParameter("@INDFAC", SqlDbType.Bit);
            pmtFacturado_l.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(pmtFacturado_l);
            objConexion_l.Open();
            objComando_l.ExecuteNonQuery();
            objConexion_l.Close();

            // Fields are assigned only after the call succeeds. Pais is not loaded, so it stays
            // null until set.
            this.strCodigoOficina_l = strOficina_p;
            this.strConsecutivoGuia_l = strGuia_p;
            this.intCodigoFormaPago_l = intFormaPago_p;
            this.strNombreFormaPago_l = pmtNombreFormaPago_l.Value.ToString();
            this.dblValorPago_l = Convert.ToDouble(pmtValor_l.Value.ToString());
            this.strReferencia_l = pmtReferencia_l.Value.ToString();
            this.fecFechaRegistro_l = Convert.ToDateTime(pmtFechaRegistro_l.Value.ToString());
            // A Bit output reads back as "True" or "False", which Convert.ToBoolean accepts.
            this.bolFacturado_l = Convert.ToBoolean(pmtFacturado_l.Value.ToString());
        }

        /// <summary>
        /// Constructor para inicializar una nueva instancia de la clase Pago.
        /// </summary>
        /// <param name="strOficina_p">Código de la oficina a la que pertenece la Guía</param>
        /// <param name="strGuia_p">Consecutivo de la Guía</param>
        /// <param name="intFormaPago_p">Forma de Pago</param>
        /// <param name="strNombreFormaPago_p">Nombre de la forma de pago</param>
        /// <param name="dblValor_p">Valor del Pago</param>
        /// <param name="strReferencia_p">Refeencia del pago</param>
        /// <param name="bolFacturado_p">Indica si la clase ya fue facturada</param>
        public Pago(string strOficina_p, string strGuia_p, int intFormaPago_p, string strNombreFormaPago_p,
            double dblValor_p, string strReferencia_p, bool bolFacturado_p)
        {
            // FechaRegistro and Pais are not set here, so FechaRegistro stays DateTime.MinValue
            // and AdicionarPago takes the date from Pais.
            this.strCodigoOficina_l = strOficina_p;
            this.strConsecutivoGuia_l = strGuia_p;
            this.intCodigoFormaPago_l = intFormaPago_p;
            this.strNombreFormaPago_l = strNombreFormaPago_p;
            this.dblValorPago_l = dblValor_p;
            this.strReferencia_l = strReferencia_p;
            this.bolFacturado_l = bolFacturado_p;
        }
		#endregion
        #region Métodos Públicos
		/// <summary>
		/// Método para crear un nuevo pago asociado a una guía maestra.
		/// </summary>
		/// <param name="objTransaccion_p">Transacción que contiene la conexión a BD.</param>
		public void AdicionarPago(SqlTransaction objTransaccion_p)
		{
			SqlCommand objComando_l=new SqlCommand("ENV_INSERTARPAGOGUIA", objTransaccion_p.Connection);
			// The command must carry the caller's transaction to run on that connection. This
			// method never commits, so the payment is kept or discarded with the rest of the
			// caller's work.
			objComando_l.Transaction = objTransaccion_p;
			objComando_l.CommandType=CommandType.StoredProcedure;
			
			SqlParameter pmtCodigoOficina_l=new SqlParameter("@CODOFI",SqlDbType.VarChar,6);
			pmtCodigoOficina_l.Value=this.strCodigoOficina_l;
			objComando_l.Parameters.Add(pmtCodigoOficina_l);

			// Input strings are truncated to the parameter size: more than 10 characters of
			// consecutivo or 6 of office code are cut.
			SqlParameter pmtConsecutivoGuia_l=new SqlParameter("@CONGUI",SqlDbType.VarChar,10);
			pmtConsecutivoGuia_l.Value=this.strConsecutivoGuia_l;
			objComando_l.Parameters.Add(pmtConsecutivoGuia_l);

			SqlParameter pmtCodigoFormaPago_l=new SqlParameter("@CODFORPAG",SqlDbType.Int);
			pmtCodigoFormaPago_l.Value=this.intCodigoFormaPago_l;
			objComando_l.Parameters.Add(pmtCodigoFormaPago_l);

			SqlParameter pmtNombreFormaPago_l=new SqlParameter("@NOMFORPAG",SqlDbType.VarChar,100);
			pmtNombreFormaPago_l.Value=this.strNombreFormaPago_l;
			objComando_l.Parameters.Add(pmtNombreFormaPago_l);

            // SQL float is a 64-bit double, so Valor passes through without rounding.
            SqlParameter pmtValor_l = new SqlParameter("@VALOR", SqlDbType.Float);
			pmtValor_l.Value=this.dblValorPago_l;
			objComando_l.Parameters.Add(pmtValor_l);

			SqlParameter pmtReferencia_l=new SqlParameter("@REFPAG",SqlDbType.VarChar,50);
			pmtReferencia_l.Value=this.strReferencia_l;
			objComando_l.Parameters.Add(pmtReferencia_l);

            SqlParameter pmtFechaRegistro_l = new SqlParameter("@FECREGPAG", SqlDbType.DateTime);
            // DateTime.MinValue marks a date that was never set. A date loaded or assigned before
            // the insert is kept. Otherwise the date is taken from TraerHora for the Pais
            // property, which must be set by then.
            if (this.fecFechaRegistro_l == DateTime.MinValue)
                this.fecFechaRegistro_l = General.TraerHora(strPais_l);
            pmtFechaRegistro_l.Value = this.fecFechaRegistro_l;
			objComando_l.Parameters.Add(pmtFechaRegistro_l);

            SqlParameter pmtFacturado_l = new SqlParameter("@INDFAC", SqlDbType.Bit);
            pmtFacturado_l.Value = this.bolFacturado_l;
            objComando_l.Parameters.Add(pmtFacturado_l);

			objComando_l.ExecuteNonQuery();
		}
        #endregion

		#region Métodos Públicos Estáticos
        /// <summary>
        /// Método para traer todos los pagos que tiene una Guía
        /// </summary>
        /// <param name="strOficina_p">Código de la oficina a la que pertenece la Guía</param>
        /// <param name="strGuia_p">Consecutivo de la Guía</param>
        /// <returns>DataSet de Pagos.</returns>
        public static DataSet TraePagosGuia(string strOficina_p, string strGuia_p)
        {
            //Crear la conexión
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objAcceso_l.GetConnectionPVentas();

            SqlCommand objComando_l = new SqlCommand("ENV_GETLISTADOPAGOSGUIA", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter pmtCodigoOficina_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            pmtCodigoOficina_l.Value = strOficina_p;
            objComando_l.Parameters.Add(pmtCodigoOficina_l);

            SqlParameter pmtGuia_l = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            pmtGuia_l.Value = strGuia_p;
            objComando_l.Parameters.Add(pmtGuia_l);

            SqlDataAdapter objAdaptadorPagos_l = new SqlDataAdapter(objComando_l);
            DataSet dstPagos_l = new DataSet();
            // Fill opens and closes the connection itself. Rows land in a table named ENV_PAGOS,
            // not in one named after the procedure.
            objAdaptadorPagos_l.Fill(dstPagos_l, "ENV_PAGOS");

            return dstPagos_l;
        }
		#endregion
        #region Métodos
        /// <summary>
        /// Actualizar los pagos
        /// </summary>
        public void Actualizar()
        {
            //Crear la conexión
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objAcceso_l.GetConnectionPVentas();

            SqlCommand objComando_l = new SqlCommand("ENV_ACTUALIZARPAGOGUIA", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter pmtCodigoOficina_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            pmtCodigoOficina_l.Value = this.strCodigoOficina_l;
            objComando_l.Parameters.Add(pmtCodigoOficina_l);

            // A consecutivo longer than 10 characters is truncated here as well, so the update may
            // target a different guide key than the one held.
            SqlParameter pmtConsecutivoGuia_l = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
            pmtConsecutivoGuia_l.Value = this.strConsecutivoGuia_l;
            objComando_l.Parameters.Add(pmtConsecutivoGuia_l);

            SqlParameter pmtCodigoFormaPago_l = new SqlParameter("@CODFORPAG", SqlDbType.Int);
            pmtCodigoFormaPago_l.Value = this.intCodigoFormaPago_l;
            objComando_l.Parameters.Add(pmtCodigoFormaPago_l);

            SqlParameter pmtNombreFormaPago_l = new SqlParameter("@NOMFORPAG", SqlDbType.VarChar, 100);
            pmtNombreFormaPago_l.Value = this.strNombreFormaPago_l;
            objComando_l.Parameters.Add(pmtNombreFormaPago_l);

            SqlParameter pmtValor_l = new SqlParameter("@VALOR", SqlDbType.Float);
            pmtValor_l.Value = this.dblValorPago_l;
            objComando_l.Parameters.Add(pmtValor_l);

            SqlParameter pmtReferencia_l = new SqlParameter("@REFPAG", SqlDbType.VarChar, 50);
            pmtReferencia_l.Value = this.strReferencia_l;
            objComando_l.Parameters.Add(pmtReferencia_l);

            SqlParameter pmtFechaRegistro_l = new SqlParameter("@FECREGPAG", SqlDbType.DateTime);
            // Always replaces the registration date with the value TraerHora gives for Pais, so
            // every update moves FechaRegistro and the previously stored date is lost.
            this.fecFechaRegistro_l = General.TraerHora(strPais_l);
            pmtFechaRegistro_l.Value = this.fecFechaRegistro_l;
            objComando_l.Parameters.Add(pmtFechaRegistro_l);

            SqlParameter pmtFacturado_l = new SqlParameter("@INDFAC", SqlDbType.Bit);
            pmtFacturado_l.Value = this.bolFacturado_l;
            objComando_l.Parameters.Add(pmtFacturado_l);

            objConexion_l.Open();
            // Raises the timeout for this update from the SqlCommand default of 30 seconds to 120.
            objComando_l.CommandTimeout = 120;
            objComando_l.ExecuteNonQuery();
            objConexion_l.Close();
        }

        #endregion
    }
}
