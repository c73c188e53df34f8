/*
 * Checks the exchange-rate lookup by country and date. A date inside a stored rate's range gives
 * that rate, while an unknown country or a date outside every range gives 0, and a wrong password
 * throws.
 */
using System;
using EvviZo.Servicios.Envios;
using Xunit;

namespace EvviZo.Tests
{
    public class UtilidadesTests
    {
        private static Utilidades Servicio(string strClave_p)
        {
            return new Utilidades { sHeader = new AuthHeader { Username = "evvizo", Password = strClave_p } };
        }

        [Fact]
        public void ConsultarTasaCambio_DaLaTasaVigenteEntreDosFechas()
        {
            Assert.Equal(4100.25, Servicio("evvizo2024").ConsultarTasaCambio("CO", new DateTime(2024, 9, 15)));
        }

        [Fact]
        public void ConsultarTasaCambio_SinTasaParaPaisOFechaDaCero()
        {
            // Zero, not an exception, signals that no rate applies.
            Assert.Equal(0, Servicio("evvizo2024").ConsultarTasaCambio("CO", new DateTime(2023, 12, 31)));
            Assert.Equal(0, Servicio("evvizo2024").ConsultarTasaCambio("ZZ", new DateTime(2024, 9, 15)));
        }

        [Fact]
        public void ConsultarTasaCambio_ClaveErradaNiegaElAcceso()
        {
            Exception ex = Assert.Throws<Exception>(() => Servicio("otra").ConsultarTasaCambio("CO", new DateTime(2024, 9, 15)));
            Assert.Equal("Acceso denegado, usuario no valido.", ex.Message);
        }
    }
}
