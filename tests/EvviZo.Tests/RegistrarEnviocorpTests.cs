/*
 * Exercises the corporate shipment registration service end to end. Each test builds a service
 * with a login in its header and sends a fixed Bogota-to-Medellin shipment tagged with a security
 * code. It then checks both the returned result rows and the ENV_CODIGOSEGURIDAD row, which it
 * reads through BaseDatos. The static constructor runs before any service is built, so the web
 * configuration is found. Each test uses its own security code (770001, 770002, 770003) because a
 * successful call consumes its code, and the success tests expect their code to be unused when
 * they start.
 */
using System;
using System.Data;
using System.IO;
using BraneTro.Clases.WS;
using EvviZo.Servicios.Envios;
using Xunit;

namespace EvviZo.Tests
{
    public class RegistrarEnviocorpTests
    {
        /// <summary>
        /// El System.Web de Mono lee system.web/membership (y, desde entonces, appSettings) del Web.config de la aplicacion.
        /// Fuera del servidor, en el AppDomain de xunit, no hay aplicacion y no encuentra ninguno: como hace el servidor con
        /// src/WEBSERVICES, se le da a este dominio una raiz de aplicacion con la configuracion de las pruebas como Web.config.
        /// </summary>
        static RegistrarEnviocorpTests()
        {
            string strRaiz_l = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "aplicacion");
            Directory.CreateDirectory(strRaiz_l);
            // Overwrite is true so a second run in the same output folder does not fail because
            // Web.config already exists there.
            File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Path.Combine(strRaiz_l, "Web.config"), true);
            // All three SetData values must be in place before the first service is constructed,
            // which running them in the static constructor ensures.
            AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
            AppDomain.CurrentDomain.SetData(".appPath", strRaiz_l);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
        }

        private static RegistrarEnviocorp Servicio(string strUsuario_p, string strClave_p)
        {
            // Each call builds a new service whose AuthHeader carries the login; a wrong password
            // makes the call throw an Exception, as the last test shows.
            return new RegistrarEnviocorp { sHeader = new AuthHeader { Username = strUsuario_p, Password = strClave_p } };
        }

        /// <summary>Envio de Bogota a Medellin desde la oficina 1101 del cliente corporativo 500 (usuario 2), con un codigo de seguridad.</summary>
        private static WSEnvioCorp Envio(int intCodigoSeguridad_p)
        {
            return new WSEnvioCorp
            {
                Oficina = "1101",
                Origen = new WSEnvioOrigenCorp { Pais = "CO", Ciudad = "BOG" },
                PaisDestino = "CO",
                TipoProducto = 1,
                TipoEnvio = 1,
                Peso = 3,
                ValorDeclarado = 100000,
                ValorAsegurado = 50000,
                EsDomilicio = false,
                Bono = "",
                EsCollect = false,
                TaxesOrigen = true,
                Usuario = 2,
                Remitente = new WSEnvioRemitenteCorp
                {
                    Nombre = new TipoNombreCorp { Apellido = "ANDINA", Nombre = "COMERCIAL", NombreCia = "COMERCIAL ANDINA S.A.S." },
                    Contacto = new WSEnvioRemitenteContactoCorp
                    {
                        Ciudad = new TipoCiudadCorp { Pais = "CO", Ciudad = "BOG" },
                        Direccion = "AVENIDA 68 # 13-50", Telefono = "6015550500", Email = "envios@andina.com.co", CodigoPostal = "110911"
                    },
                    Id = "900500500", Conduccion = ""
                },
                Destinatario = new WSEnvioDestinatarioCorp
                {
                    Nombre = new TipoNombreCorp { Apellido = "RIOS", Nombre = "MARTA", NombreCia = "" },
                    Contacto = new TipoContactoCorp
                    {
                        Ciudad = new TipoCiudadCorp { Pais = "CO", Ciudad = "MED" },
                        Direccion = "CALLE 10 # 43-20", Telefono = "3007778899", CodigoPostal = "050021"
                    },
                    Id = "43000111"
                },
                DescripcionContenido = "DOCUMENTOS",
                FormaPago = 1,
                EsFragil = false,
                Observaciones = "",
                Referencia = "",
                Seguridad = new WSSeguridad { CodigoBarrasSeguridad = intCodigoSeguridad_p }
            };
        }

        /// <summary>
        /// Finds the result rows whose CODIGORESULTADO equals the given code and returns the last
        /// of them. On no match, the assertion message lists every row as code=description/value,
        /// so the failure shows what the service actually returned.
        /// </summary>
        private static DataRow Fila(DataSet dsResultado_p, string strCodigo_p)
        {
            DataRow[] arrFilas = dsResultado_p.Tables[0].Select("CODIGORESULTADO = '" + strCodigo_p + "'");
            string strFilas = "";
            foreach (DataRow dr in dsResultado_p.Tables[0].Rows)
                strFilas += dr["CODIGORESULTADO"] + "=" + dr["DESCRIPTIVORESULTADO"] + "/" + dr["VALORRESULTADO"] + "; ";
            Assert.True(arrFilas.Length > 0, "sin fila " + strCodigo_p + ": " + strFilas);
            return arrFilas[arrFilas.Length - 1];
        }

        /// <summary>
        /// Callers read Rows[0], so the code must already exist in the table; INDUTILIZADO tells
        /// whether it was consumed, and CODOFI/CONGUI tie it to an office and a guide.
        /// </summary>
        private static DataTable CodigoSeguridad(int intCodigo_p)
        {
            return BaseDatos.Consultar("SELECT INDUTILIZADO, CODOFI, CONGUI FROM ENV_CODIGOSEGURIDAD WHERE CODSEG = @CODSEG", "@CODSEG", intCodigo_p);
        }

        [Fact]
        public void GenerarRegistroEnvio_CodigoValidoRegistraLaGuiaYLoMarcaUsado_UsadoSeRechaza()
        {
            // Success is reported by a 0000 row, while the CODOFI, CONGUI and CODSEG rows echo the
            // office, the new guide number and the security code.
            DataSet ds = Servicio("corporativo", "Corp2024*").GenerarRegistroEnvio(Envio(770001));

            Assert.Equal("Proceso Exitoso", Fila(ds, "0000")["DESCRIPTIVORESULTADO"]);
            Assert.Equal("1101", Fila(ds, "CODOFI")["VALORRESULTADO"]);
            string strConGui = Fila(ds, "CONGUI")["VALORRESULTADO"].ToString();
            Assert.False(string.IsNullOrEmpty(strConGui));
            Assert.Equal("770001", Fila(ds, "CODSEG")["VALORRESULTADO"]);

            // The stored row must agree with the result: the code is flagged used and stamped with
            // the same office and guide number.
            DataTable dtCodigo = CodigoSeguridad(770001);
            Assert.True(Convert.ToBoolean(dtCodigo.Rows[0]["INDUTILIZADO"]));
            Assert.Equal("1101", dtCodigo.Rows[0]["CODOFI"]);
            Assert.Equal(strConGui, dtCodigo.Rows[0]["CONGUI"]);

            // Same code again: because the first call consumed it, the service answers with a 0004
            // row and leaves the stored guide number unchanged.
            ds = Servicio("corporativo", "Corp2024*").GenerarRegistroEnvio(Envio(770001));
            Assert.Equal("No esta definido el codigo de seguridad para el cliente y el usuario seleccionado, o ya fue utilizado.", Fila(ds, "0004")["VALORRESULTADO"]);
            Assert.Equal(strConGui, CodigoSeguridad(770001).Rows[0]["CONGUI"]);
        }

        [Fact]
        public void GenerarRegistroEnvio_ElCorreoDelUsuarioSirveDeLogin()
        {
            // Logs in with the user's e-mail instead of the user name; success is checked through
            // the 0000 row and the consumed code.
            DataSet ds = Servicio("corporativo@andina.com.co", "Corp2024*").GenerarRegistroEnvio(Envio(770002));

            Assert.Equal("Proceso Exitoso", Fila(ds, "0000")["DESCRIPTIVORESULTADO"]);
            Assert.True(Convert.ToBoolean(CodigoSeguridad(770002).Rows[0]["INDUTILIZADO"]));
        }

        [Fact]
        public void GenerarRegistroEnvio_ClaveErradaNiegaElAcceso()
        {
            // Assert.Throws needs the exact type Exception, not a subclass; after the denial, code
            // 770003 must still be marked unused.
            Exception ex = Assert.Throws<Exception>(() => Servicio("corporativo", "otra").GenerarRegistroEnvio(Envio(770003)));
            Assert.Equal("Acceso denegado, usuario no valido.", ex.Message);
            Assert.False(Convert.ToBoolean(CodigoSeguridad(770003).Rows[0]["INDUTILIZADO"]));
        }
    }
}
