/*
 * Holds three named integer state codes, zero to two, for these sequence records.
 */
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Envios
{
    public class EstadosConsecutivoGuiaMaestra
    {
        public const int Registada = 0;
        public const int Habilitada = 1;
        public const int Utilizada = 2;
    }
}
