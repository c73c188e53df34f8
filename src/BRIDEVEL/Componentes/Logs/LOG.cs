using System.Web;

namespace BRIDEVEL.Componentes.Logs
{
    /// <summary>
    /// Enumeracion del tipo de operacion que se realiza
    /// </summary>
    public enum OperacionLog
    {
        UPDATE = 1,
        INSERT = 2,
        DELETE = 3,
        DESACTIVAR = 4
    }
}
