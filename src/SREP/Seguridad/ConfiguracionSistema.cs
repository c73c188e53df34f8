using System;
using System.Text;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data;

namespace BraneTro.Clases.Seguridad
{
    /// <summary>
    /// Clase auxiliar que encapsula la configuracion del sistema
    /// </summary>
    public class ConfiguracionSistema
    {
        /// <summary>
        /// Every value is read once in the constructor. There are no setters, so the values cannot
        /// change afterwards.
        /// </summary>
        private String strPrefijoArchivoFAA_l;
        private String strTipoCompaniaFAA_l;
        private String strNombreCompania_l;
        private double dblToleranciaPeso_l;
        private String strPartidaArancelaria_l;
        private String strPostFijoConsecutivoDocumento_l;
        private Int32 intNumeroDiasExpiracionPassword_l;


        /// <summary>
        /// 	Contiene el valor de tres caracteres que se imprimirán en la 
        /// parte inferior del radicado.
        /// </summary>
        public String PrefijoArchivoFAA
        {
            get { return strPrefijoArchivoFAA_l; }
        }
        /// <summary>
        /// Dejar vacío con el fin de que la aplicación tome el valor 
        /// de SH si es envío tipo sobre o PI si es envío tipo mensajería, 
        /// con respecto al tipo de producto haya o no impreso en la guía.Si al tipo de compañía se le asigna un valor se mantendrá fijo con SH ó PI dependiendo del valor que se ingrese.
        /// </summary>
        public String TipoCompaniaFAA
        {
            get { return strTipoCompaniaFAA_l; }
        }
        /// <summary>
        /// Nombre de la compañía. Este campo permite hasta un máximo de 30 caracteres alfanuméricos. Este campo no permite espacios al comienzo o final.
        /// </summary>
        public String NombreCompania
        {
            get { return strNombreCompania_l; }
        }
        /// <summary>
        /// Valor de la tolerancia en la diferencia del peso declarado contra el peso registrado. Este valor no se puede cambiar, ya que el aplicativo determina que sea siempre según lo especificado vigente por la DIAN, es decir 5%.
        /// </summary>
        public double ToleranciaPeso
        {
            get { return dblToleranciaPeso_l; }
        }
        /// <summary>
        /// Código de ocho dígitos de la Partida Arancelaria que permite agrupar,
        /// con el fin de obtener la estadística y porcentaje que la DIAN asigna
        /// para paquetes. Este campo no se puede cambiar o quitar.
        /// Por defección toma NULL.
        /// </summary>
        public String PartidaArancelaria
        {
            get { return strPartidaArancelaria_l; }
        }

        /// <summary>
        /// Valor tomado de la tabla PARADM o asignado por el usuario para
        /// determinar el post fijo del consecutivo de documentos.
        /// Por ejemplo IM5, IM2, IM1, IM, IZ, IK
        /// </summary>
        public String PostFijoConsecutivo
        {
            get { return strPostFijoConsecutivoDocumento_l; }
        }

        public Int32 DiasExpiracionPassword
        {
            get { return intNumeroDiasExpiracionPassword_l; }
        }
        //Carga la configuración del sistema de la base de datos
        public ConfiguracionSistema()
        {
            // Only the first row returned by SEG_GETCONFIGURACION is used, and further rows are
            // ignored. If no row comes back, the strings stay null and the tolerance and expiry
            // days stay 0.
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("SEG_GETCONFIGURACION",objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            objConexion.Open();
            SqlDataReader objRegistro = objComando.ExecuteReader();
            if (objRegistro.Read())
            {
                // GetString, GetDouble and GetInt32 throw on a NULL column, and only PARARA is
                // checked for DBNull, so the other columns must not be NULL. GetDouble also
                // requires TOLPES to be a float column, otherwise it throws InvalidCastException.
                strPrefijoArchivoFAA_l = objRegistro.GetString(objRegistro.GetOrdinal("PREFIXFIL"));
                strTipoCompaniaFAA_l = objRegistro.GetString(objRegistro.GetOrdinal("TIPCOM"));
                strNombreCompania_l = objRegistro.GetString(objRegistro.GetOrdinal("NOMCOM"));
                dblToleranciaPeso_l = objRegistro.GetDouble(objRegistro.GetOrdinal("TOLPES"));
                // A NULL PARARA maps to null rather than an empty string.
                strPartidaArancelaria_l = objRegistro.IsDBNull(objRegistro.GetOrdinal("PARARA")) ? null : objRegistro.GetString(objRegistro.GetOrdinal("PARARA"));
                strPostFijoConsecutivoDocumento_l = objRegistro.GetString(objRegistro.GetOrdinal("POSCONDOC"));
                intNumeroDiasExpiracionPassword_l = objRegistro.GetInt32(objRegistro.GetOrdinal("NUMDIAEXPPASUSU"));
            }
            objRegistro.Close();
            objConexion.Close();

        }

        public String FormatearConsecutivo (String strConsecutivo_p)
        {
            String strTemp = strConsecutivo_p;
            // A null or empty postfix leaves the number unchanged. For example, "12345" with
            // postfix "IM5" gives "12345IM5". A null consecutive with that postfix gives "IM5",
            // because concatenation treats null as empty.
            if ((this.PostFijoConsecutivo != "") && (this.PostFijoConsecutivo != null))
                strTemp = strTemp + this.PostFijoConsecutivo;
            return strTemp;
        }

    }
}
