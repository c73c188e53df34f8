/*
 * Holds one form field's code, name and value as fields.
 */
namespace BraneTro.Clases.CallCenter
{
    public class CamposFormulario
    {
        public int Codigo;
        public string Nombre;
        private string TipoDato;
        public string Valor;
        public CamposFormulario()
        { }
    }
}
