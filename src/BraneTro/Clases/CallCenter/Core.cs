using System.Web;
using System.Data;


namespace BraneTro.Clases.CallCenter
{
    /// <summary>
    /// Estados en los que se puede encontrar un paso que no sea el final. No se pueden repetir los numeros
    /// </summary>
    public enum EstadoPaso
    {
        /// <summary>
        /// Each value is distinct, so an int maps back to one state; a new state needs an unused
        /// number.
        /// </summary>
        Abierto = 1,
        AbiertoVencido = 2,
        Cerrado = 3
    }

    /// <summary>
    /// Este es el Tipo de Contacto que se puede realizar.
    /// </summary>
    public enum TipoContacto
    {
        R = 1,
        D = 2,
        O = 3
    }

    /// <summary>
    /// Este es el Tipo de Pasos que se puede realizar.
    /// </summary>
    public enum TiposPasos
    {
        Simple = 1,
        Decision = 2,
        Notificacion = 3
    }

    /// <summary>
    /// Este es el Estado de los procesos que se kiere realizar.
    /// </summary>
    public enum EstadosProcesos
    {
        Activo = 1,
        /// <summary>
        /// Inactivo is 0, so a default or uninitialized EstadosProcesos value reads as Inactivo.
        /// </summary>
        Inactivo = 0
    }
}

namespace BraneTro.Clases.CallCenter
{
    /// <summary>
    /// Interface que se usa para que el metodo de registrar llamada no sea realizado por la interface. Es decir, es un interface que se usar al momento de poner formulario usuario
    /// </summary>
    public interface MetodoBasicos
    {
        /// <summary>
        /// Se definede el nombre que se usaran a la operacion
        /// </summary>
        void Crear();

        /// <summary>
        /// Se define el temino que se usar a para referirse a un edicion
        /// </summary>
        void Editar();

        /// <summary>
        /// Se define el temino que se usar a para referirse a una consulta
        /// </summary>
        /// <returns></returns>
        DataSet Consultar();
    }
}
