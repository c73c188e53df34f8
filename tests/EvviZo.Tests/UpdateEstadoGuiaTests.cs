/*
 * These tests drive the guide status update against seeded guides. Each call passes the office and
 * guide number as one string, followed by a date, a process code, a novelty code, an observation
 * and a DANE city code. The result is "true" or an error text, never an exception. Afterwards the
 * tests read ENV_GUIA, ENV_HISTORICOESTADOS and ENV_OBSERVACIONESGUIA to confirm what was written,
 * or that nothing was. The last test checks Guia.HabilitadaEmbolsarCriterio directly on one seeded
 * guide.
 */
using System;
using EvviZo.Servicios.Envios;
using Xunit;

namespace EvviZo.Tests
{
    // Guias 1101-900001 y 1101-900002 (stubs/SqlServer/esquema.sql): registradas en Bogota con destino Medellin;
    // 1101-900003 con destino en una ciudad que no esta en GEN_CIUDADES.
    public class UpdateEstadoGuiaTests
    {
        private static UpdateEstadoGuia Servicio(string strClave_p)
        {
            // Unlike registration, a wrong password here comes back as the returned string.
            return new UpdateEstadoGuia { sHeader = new AuthHeader { Username = "evvizo", Password = strClave_p } };
        }

        [Fact]
        public void ActualizarEstadoGuia_GuardaEstadoFechaCiudadYObservacion()
        {
            // The time includes seconds so the stored FECREGEST can be compared back exactly.
            DateTime fecEntrega_l = new DateTime(2024, 10, 3, 15, 45, 10);
            // proceso LANTALIA 6 = estado 600; novedad 11 = observacion 61; DANE 76001 = Cali
            Assert.Equal("true", Servicio("evvizo2024").ActualizarEstadoGuia("1101900001", fecEntrega_l, 6, 11, "Recibio el portero", "76001"));

            // The string "1101900001" maps to office 1101 and guide 900001, as these queries show.
            Assert.Equal(600, Convert.ToInt32(BaseDatos.Valor("SELECT CODEST FROM ENV_GUIA WHERE CODOFI = '1101' AND CONGUI = @CONGUI", "@CONGUI", "900001")));
            Assert.Equal(fecEntrega_l, Convert.ToDateTime(BaseDatos.Valor("SELECT FECREGEST FROM ENV_HISTORICOESTADOS WHERE CODOFI = '1101' AND CONGUI = @CONGUI AND CODEST = 600", "@CONGUI", "900001")));
            Assert.Equal("CAL", BaseDatos.Valor("SELECT CODCIU FROM ENV_HISTORICOESTADOS WHERE CODOFI = '1101' AND CONGUI = @CONGUI AND CODEST = 600", "@CONGUI", "900001"));
            Assert.Equal("Recibio el portero", BaseDatos.Valor("SELECT OBS FROM ENV_OBSERVACIONESGUIA WHERE CODOFI = '1101' AND CONGUI = @CONGUI AND CODEST = 61", "@CONGUI", "900001"));
        }

        [Fact]
        public void ActualizarEstadoGuia_SinCiudadDaneUsaLaCiudadDestinoYSinNovedadNoObserva()
        {
            DateTime fecReparto_l = new DateTime(2024, 10, 2, 8, 0, 0);
            // DANE 99999 is not found, so the history city falls back to the guide's destination,
            // MED. Novelty 0 with empty text leaves no observation rows.
            Assert.Equal("true", Servicio("evvizo2024").ActualizarEstadoGuia("1101900002", fecReparto_l, 5, 0, "", "99999"));

            Assert.Equal(500, Convert.ToInt32(BaseDatos.Valor("SELECT CODEST FROM ENV_GUIA WHERE CODOFI = '1101' AND CONGUI = @CONGUI", "@CONGUI", "900002")));
            Assert.Equal("MED", BaseDatos.Valor("SELECT CODCIU FROM ENV_HISTORICOESTADOS WHERE CODOFI = '1101' AND CONGUI = @CONGUI AND CODEST = 500", "@CONGUI", "900002"));
            Assert.Equal(0, Convert.ToInt32(BaseDatos.Valor("SELECT COUNT(*) FROM ENV_OBSERVACIONESGUIA WHERE CODOFI = '1101' AND CONGUI = @CONGUI", "@CONGUI", "900002")));
        }

        [Fact]
        public void ActualizarEstadoGuia_SinCiudadDaneNiCiudadDestinoNoEscribeNada()
        {
            // The DANE code is equally unknown, but this guide's destination is also missing from
            // GEN_CIUDADES, so the call returns the message.
            Assert.Equal("No se encontro la ciudad con codigo DANE 99999",
                Servicio("evvizo2024").ActualizarEstadoGuia("1101900003", new DateTime(2024, 10, 3, 9, 0, 0), 6, 11, "Recibio el portero", "99999"));

            // The status stays 0 and there are no observations, so nothing is partly written when
            // the city cannot be resolved.
            Assert.Equal(0, Convert.ToInt32(BaseDatos.Valor("SELECT CODEST FROM ENV_GUIA WHERE CODOFI = '1101' AND CONGUI = @CONGUI", "@CONGUI", "900003")));
            Assert.Equal(0, Convert.ToInt32(BaseDatos.Valor("SELECT COUNT(*) FROM ENV_OBSERVACIONESGUIA WHERE CODOFI = '1101' AND CONGUI = @CONGUI", "@CONGUI", "900003")));
        }

        [Fact]
        public void ActualizarEstadoGuia_EstadoDesconocidoOClaveErradaDevuelveElError()
        {
            // Both failures arrive as returned strings, and neither assertion reads stored data,
            // so the date passed does not matter.
            Assert.Equal("No esta creado el codigo de estado 99 en los estados de LANTALIA",
                Servicio("evvizo2024").ActualizarEstadoGuia("1101900001", DateTime.Now, 99, 0, "", "11001"));
            Assert.Equal("Acceso denegado, usuario no valido.",
                Servicio("otra").ActualizarEstadoGuia("1101900001", DateTime.Now, 6, 0, "", "11001"));
        }

        [Fact]
        public void Guia_HabilitadaEmbolsarCriterioComparaElTipoDeEnvio()
        {
            // 1101-900003 es de tipo de envio 1 con destino CO.
            Assert.True(BraneTro.Clases.Envios.Guia.HabilitadaEmbolsarCriterio("1101", "900003", "CO", -1, -1, 1));
            // The only change is the last argument: 1 matches this guide's shipment type and 2
            // does not.
            Assert.False(BraneTro.Clases.Envios.Guia.HabilitadaEmbolsarCriterio("1101", "900003", "CO", -1, -1, 2));
        }
    }
}
