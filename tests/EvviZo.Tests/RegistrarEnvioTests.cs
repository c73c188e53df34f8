/*
 * These tests run the shipment registration service against the database. Each one builds a
 * service with an auth header, sends a fixed shipment, and checks the response DataSet together
 * with the rows stored for the guide. The response is read as rows keyed by CODIGORESULTADO
 * holding a VALORRESULTADO, and errors as rows whose TIPORESULTADO is 'Mensajes'. Stored values
 * are queried through BaseDatos.Valor. The last test evaluates liquidation formulas directly
 * against a fixed table of variables.
 */
using System;
using System.Collections;
using System.Data;
using BraneTro.Clases.FormulacionEnvio;
using BraneTro.Clases.WS;
using EvviZo.Servicios.Envios;
using Xunit;

namespace EvviZo.Tests
{
    public class RegistrarEnvioTests
    {
        /// <summary>
        /// Only the password varies between callers: the passing tests share one value, and any
        /// other value gets access denied.
        /// </summary>
        private static RegistrarEnvio Servicio(string strClave_p)
        {
            return new RegistrarEnvio { sHeader = new AuthHeader { Username = "evvizo", Password = strClave_p } };
        }

        // Envio de Bogota a Medellin de la remitente conocida ANA GOMEZ (cliente 1, con cumpleanos: acumula puntos).
        // La oficina 1150 solo la usan estas pruebas, asi sus consecutivos van seguidos.
        private static WSEnvio Envio(string strPaisDestino_p, float fltValorAsegurado_p)
        {
            // The destination country fills both PaisDestino and the recipient city's country.
            // Passing "EC" selects a route without product parameters, and an insured value above
            // the declared 100000 trips validation.
            return new WSEnvio
            {
                Oficina = "1150", Origen = new WSEnvioOrigen { Pais = "CO", Ciudad = "BOG" }, PaisDestino = strPaisDestino_p,
                TipoProducto = 1, TipoEnvio = 1, Peso = 3, ValorDeclarado = 100000, ValorAsegurado = fltValorAsegurado_p,
                TaxesOrigen = true, Usuario = 1, FormaPago = 1, DescripcionContenido = "LIBROS", Observaciones = "FRAGIL, NO DOBLAR",
                Remitente = new WSEnvioRemitente
                {
                    Nombre = new TipoNombre { Apellido = "GOMEZ", Nombre = "ANA", NombreCia = "" },
                    Contacto = new WSEnvioRemitenteContacto
                    {
                        Ciudad = new TipoCiudad { Pais = "CO", Ciudad = "bog" }, Direccion = "CARRERA 7 # 32-10",
                        Telefono = "3001234567", Email = "ana.gomez@correo.co", CodigoPostal = "110111"
                    },
                    MesCumple = 3, DiaCumple = 15, Id = "52123456", Conduccion = ""
                },
                Destinatario = new WSEnvioDestinatario
                {
                    Nombre = new TipoNombre { Apellido = "RUIZ", Nombre = "PEDRO", NombreCia = "" },
                    Contacto = new TipoContacto
                    {
                        Ciudad = new TipoCiudad { Pais = strPaisDestino_p, Ciudad = "MED" }, Direccion = "CALLE 10 # 43-20",
                        Telefono = "3009876543", CodigoPostal = "050021"
                    },
                    Id = "71234567"
                }
            };
        }

        /// <summary>
        /// This returns the first row with the given code, or null when there is none. The tests
        /// use null to confirm that no guide number was issued.
        /// </summary>
        private static string Valor(DataSet ds_p, string strCodigo_p)
        {
            DataRow[] arrFilas = ds_p.Tables[0].Select("CODIGORESULTADO = '" + strCodigo_p + "'");
            return arrFilas.Length == 0 ? null : arrFilas[0]["VALORRESULTADO"].ToString();
        }

        /// <summary>
        /// This takes the first 'Mensajes' row. A response with no such row throws an index error
        /// instead of failing an assertion.
        /// </summary>
        private static string MensajeError(DataSet ds_p)
        {
            return ds_p.Tables[0].Select("TIPORESULTADO = 'Mensajes'")[0]["VALORRESULTADO"].ToString();
        }

        [Fact]
        public void GenerarRegistroEnvio_GuardaLaGuiaConElPrecioDeLasFormulasYElConsecutivoSiguiente()
        {
            DataSet ds = Servicio("evvizo2024").GenerarRegistroEnvio(Envio("CO", 50000));
            // The order of the two calls matters, because the second response's guide number is
            // expected to be the first one's plus one.
            DataSet ds2 = Servicio("evvizo2024").GenerarRegistroEnvio(Envio("CO", 50000));

            Assert.Equal("1150", Valor(ds, "CODOFI"));
            string strGuia = Valor(ds, "CONGUI");
            Assert.Matches("^[0-9]{6}$", strGuia);
            // For example, a first guide "000041" must be followed by "000042". The "000000"
            // format keeps the zero padding so the string comparison holds.
            Assert.Equal((int.Parse(strGuia) + 1).ToString("000000"), Valor(ds2, "CONGUI"));

            // Flete 3 kg = 12000, manejo 1 % de 100000 = 1000, seguro 2 % de 50000 = 1000, recargo regional 10 % del flete = 1200:
            // 750 = 15200; IVA 19 % = 2888; 900 = 18088 (TaxesOrigen).
            Assert.Equal("15200", Valor(ds, "750"));
            // Assert.Equal infers object here, so the query must return a boxed double. A decimal
            // 18088 would not compare equal.
            Assert.Equal(18088.0, BaseDatos.Valor("SELECT VALPAG FROM ENV_GUIA WHERE CODOFI = '1150' AND CONGUI = @CONGUI", "@CONGUI", strGuia));
            Assert.Equal("MED", BaseDatos.Valor("SELECT CODCIUDES FROM ENV_GUIA WHERE CODOFI = '1150' AND CONGUI = @CONGUI", "@CONGUI", strGuia));

            // La fecha de registro queda en la guia: la respuesta y el movimiento de puntos la llevan.
            Assert.Equal(DateTime.Today, DateTime.Parse(Valor(ds, "FECREGGUI")).Date);
            // The points moved equal the 750 value 15200 times 1000, read back as a long.
            Assert.Equal(15200000L, Convert.ToInt64(BaseDatos.Valor("SELECT MOVI_PUNTOS FROM GEN_MOVIMIENTOS_PUNTOS WHERE CODOFI = '1150' AND CONGUI = @CONGUI", "@CONGUI", strGuia)));
        }

        [Fact]
        public void GenerarRegistroEnvio_ClaveErradaNiegaElAcceso()
        {
            // Assert.Throws<Exception> matches only the exact Exception type, not a subclass.
            Exception ex = Assert.Throws<Exception>(() => Servicio("otra").GenerarRegistroEnvio(Envio("CO", 50000)));
            Assert.Equal("Acceso denegado, usuario no valido.", ex.Message);
        }

        [Fact]
        public void GenerarRegistroEnvio_DatosInvalidosRespondenSuMensajeDeError()
        {
            DataSet dsAsegurado = Servicio("evvizo2024").GenerarRegistroEnvio(Envio("CO", 150000));
            // The message is compared verbatim, trailing space included.
            Assert.Equal("El valor asegurado no debe ser mayor al Valor Declarado Aduana Aduana. ", MensajeError(dsAsegurado));
            Assert.Null(Valor(dsAsegurado, "CONGUI"));

            // La ruta CO-EC existe pero no tiene parametros de producto.
            DataSet dsRuta = Servicio("evvizo2024").GenerarRegistroEnvio(Envio("EC", 50000));
            // StartsWith is used because the message goes on with further text after this prefix.
            Assert.StartsWith("Los datos suministrados para Cotizar son inconsistentes", MensajeError(dsRuta));
            Assert.Null(Valor(dsRuta, "CONGUI"));
        }

        // Las formulas de liquidacion operan de izquierda a derecha y multiplican y dividen antes de sumar y restar.
        [Fact]
        public void FormulaLiquidacion_RestaDivisionYPrecedencia()
        {
            // With A=10, B=3 and C=2, the formula gives 10-3-2 = 5 left to right. Grouping from
            // the right would give 9.
            Assert.Equal(5.0, Evaluar("[A]-[B]-[C]"));
            // This gives 10/2/2 = 2.5, where grouping from the right would give 10.
            Assert.Equal(2.5, Evaluar("[A]/[C]/[C]"));
            // This gives 10*3+2 = 32, where adding first would give 50.
            Assert.Equal(32.0, Evaluar("[A]*[B]+[C]"));
        }

        private static double Evaluar(string strDefinicion_p)
        {
            // The variable values come only from the Hashtable passed to EvaluarFormula. The other
            // arguments are route and product context.
            FormulaLiquidacion objFormula = new FormulaLiquidacion(new Hashtable()) { Definicion = strDefinicion_p };
            objFormula.EvaluarFormula("CO", "CO", "BOG", 1, 1, new Hashtable { { "A", 10 }, { "B", 3 }, { "C", 2 } }, 0, "1101", "MED", 1);
            // Checking Evaluada first makes an evaluation that did not complete fail here, instead
            // of being compared by its Valor.
            Assert.True(objFormula.Evaluada);
            return objFormula.Valor;
        }
    }
}
