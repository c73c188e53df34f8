/*
 * Defines four named integer codes, 0 to 3, for the states of a master guide, so that code which
 * compares or stores such a state can use a name instead of a bare number.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Utilidades;
using BRIDEVEL.Componentes;
using BRIDEVEL.Reportes.Envios;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using BRIDEVEL.Clases;


namespace BRIDEVEL.Clases.Envios
{
    public class EstadosGuiaMaestra
    {
        public const int Registada = 0;
        public const int Enviada = 1;
        public const int Anulada = 2;
        public const int Recibida = 3;
    }
}
