/*
 * Tests order registration under the evvizo login. Each test sends a Bogota-to-Medellin order,
 * identified by an order string and a recipient id, and then checks the result rows. It also
 * checks the ENV_GUIA and CLI_DESTINATARIO tables through BaseDatos. Cities are sent as DANE
 * codes, while the guide and recipient rows are expected to hold MED, so the service translates
 * them. Each test uses its own order and recipient values so the rows written by one test do not
 * affect another.
 */
using System;
using System.Data;
using BraneTro.Clases.WS;
using EvviZo.Servicios.Envios;
using Xunit;

namespace EvviZo.Tests
{
    public class RegistrarPedidoTests
    {
        private static RegistrarPedido Servicio(string strClave_p)
        {
            return new RegistrarPedido { sHeader = new AuthHeader { Username = "evvizo", Password = strClave_p } };
        }

        /// <summary>Pedido de Bogota (DANE 11001) a Medellin (DANE 05001) desde la oficina 1101, con un destinatario que aun no existe.</summary>
        private static WSPedido Pedido(string strPedido_p, string strIdDestinatario_p)
        {
            return new WSPedido
            {
                CodigoDependencia = "1101",
                Origen = new WSPedidoOrigen { Pais = "CO", Ciudad = "11001" },
                PaisDestino = "CO",
                TipoProducto = 1,
                TipoEnvio = 1,
                Peso = 2,
                ValorDeclarado = 50000,
                ValorAsegurado = 50000,
                EsDomilicio = true,
                EsPagoContraEntrega = false,
                Usuario = 1,
                Remitente = new WSPedidoRemitente
                {
                    Nombre = new TipoNombrePedido { Apellido = "PEREZ", Nombre = "ANA", NombreCia = "TIENDA ANA" },
                    Contacto = new WSPedidoRemitenteContacto
                    {
                        Ciudad = new TipoCiudadPedido { Pais = "CO", Ciudad = "11001" },
                        Direccion = "CALLE 1 # 2-3", Telefono = "3001112233", Email = "ana@tienda.co", CodigoPostal = "110111"
                    },
                    Id = "52000111"
                },
                Destinatario = new WSPedidoDestinatario
                {
                    Nombre = new TipoNombrePedido { Apellido = "GOMEZ", Nombre = "LUIS", NombreCia = "" },
                    Contacto = new TipoContactoPedido
                    {
                        Ciudad = new TipoCiudadPedido { Pais = "CO", Ciudad = "05001" },
                        Direccion = "CARRERA 70 # 44-10", Telefono = "3004445566", CodigoPostal = "050031"
                    },
                    Id = strIdDestinatario_p
                },
                DescripcionContenido = "ROPA",
                FormaPago = 1,
                EsFragil = false,
                Observaciones = "",
                Cantidad = 1,
                Pedido = strPedido_p
            };
        }

        /// <summary>
        /// Unlike Fila in the corporate tests, this demands exactly one matching row, so a
        /// duplicated result code also fails; the message lists every row via Filas.
        /// </summary>
        private static string Valor(DataSet dsResultado_p, string strCodigo_p)
        {
            DataRow[] arrFilas = dsResultado_p.Tables[0].Select("CODIGORESULTADO = '" + strCodigo_p + "'");
            Assert.True(arrFilas.Length == 1, "sin fila " + strCodigo_p + ": " + Filas(dsResultado_p));
            return arrFilas[0]["VALORRESULTADO"].ToString();
        }

        private static string Filas(DataSet dsResultado_p)
        {
            string strFilas = "";
            foreach (DataRow dr in dsResultado_p.Tables[0].Rows)
                strFilas += dr["CODIGORESULTADO"] + "=" + dr["VALORRESULTADO"] + "; ";
            return strFilas;
        }

        [Fact]
        public void GenerarRegistroPedido_GuardaLaGuiaConElPedidoYElDestinatarioNuevo()
        {
            // The second query below expects exactly one recipient row with this id to exist in
            // CLI_DESTINATARIO after the call.
            DataSet ds = Servicio("evvizo2024").GenerarRegistroPedido(Pedido("PRUEBA-PED-0001", "71000101"));

            Assert.Equal("PRUEBA-PED-0001", Valor(ds, "PEDIDO1"));
            Assert.Equal("1101", Valor(ds, "CODOFI"));
            string strConGui = Valor(ds, "CONGUI");
            Assert.False(string.IsNullOrEmpty(strConGui));
            // Both sides go through DateTime.ToString in the same culture, so this only rules out
            // an unset registration date.
            Assert.NotEqual(DateTime.MinValue.ToString(), Valor(ds, "FECREGGUI"));

            // Exactly one guide must carry the order number, with the same office and guide number
            // as the result rows.
            DataTable dtGuia = BaseDatos.Consultar("SELECT CODOFI, CONGUI, CODCIUDES, IDEDES, CODDES FROM ENV_GUIA WHERE PEDIDO1 = @PEDIDO1", "@PEDIDO1", "PRUEBA-PED-0001");
            Assert.Equal(1, dtGuia.Rows.Count);
            Assert.Equal("1101", dtGuia.Rows[0]["CODOFI"].ToString());
            Assert.Equal(strConGui, dtGuia.Rows[0]["CONGUI"].ToString());
            Assert.Equal("MED", dtGuia.Rows[0]["CODCIUDES"].ToString());

            DataTable dtDestinatario = BaseDatos.Consultar("SELECT CODDES, NOMDES, APEDES, CODCIU FROM CLI_DESTINATARIO WHERE IDEDES = @IDEDES", "@IDEDES", "71000101");
            Assert.Equal(1, dtDestinatario.Rows.Count);
            Assert.Equal("LUIS", dtDestinatario.Rows[0]["NOMDES"].ToString());
            Assert.Equal("MED", dtDestinatario.Rows[0]["CODCIU"].ToString());
            // The guide's CODDES must point at the recipient row just created, which ties the two
            // inserts together.
            Assert.Equal(dtDestinatario.Rows[0]["CODDES"].ToString(), dtGuia.Rows[0]["CODDES"].ToString());
        }

        [Fact]
        public void GenerarRegistroPedido_ElMismoPedidoDosVecesSeRechazaSinDuplicarDestinatario()
        {
            DataSet ds = Servicio("evvizo2024").GenerarRegistroPedido(Pedido("PRUEBA-PED-0002", "71000102"));
            Assert.Equal("PRUEBA-PED-0002", Valor(ds, "PEDIDO1"));

            // Resending the same order is rejected with a result row whose code is .0003 and whose
            // value contains GUIA MANUAL NO DISPONIBLE.
            ds = Servicio("evvizo2024").GenerarRegistroPedido(Pedido("PRUEBA-PED-0002", "71000102"));
            Assert.Contains("GUIA MANUAL NO DISPONIBLE", Valor(ds, ".0003"));

            // The rejection must leave neither a second guide for the repeated order nor a second
            // recipient row.
            Assert.Equal(1, BaseDatos.Consultar("SELECT CONGUI FROM ENV_GUIA WHERE PEDIDO1 = @PEDIDO1", "@PEDIDO1", "PRUEBA-PED-0002").Rows.Count);
            Assert.Equal(1, BaseDatos.Consultar("SELECT CODDES FROM CLI_DESTINATARIO WHERE IDEDES = @IDEDES", "@IDEDES", "71000102").Rows.Count);
        }

        [Fact]
        public void GenerarRegistroPedido_ClaveErradaNiegaElAcceso()
        {
            // Only the exception type and message are checked; the tables are not queried for this
            // order.
            Exception ex = Assert.Throws<Exception>(() => Servicio("otra").GenerarRegistroPedido(Pedido("PRUEBA-PED-0003", "71000103")));
            Assert.Equal("Acceso denegado, usuario no valido.", ex.Message);
        }
    }
}
