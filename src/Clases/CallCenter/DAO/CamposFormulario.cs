/*
 * Plain holder for one form field's code, name and value, with public fields and no database
 * access.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace BRIDEVEL.Clases.CallCenter
{
    public class CamposFormulario
    {
        public int Codigo;
        public string Nombre;
        string TipoDato;
        public string Valor;

        public CamposFormulario()
        {

        }
    }
}
