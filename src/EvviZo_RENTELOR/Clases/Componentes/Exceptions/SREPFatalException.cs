/*
 * Exception variant whose constructors always set IsFatal to true.
 */
namespace BRIDEVEL.Componentes.Exceptions
{
    public class SREPFatalException:SREPException
    {
        public SREPFatalException() : base("", true) { }

        public SREPFatalException(string message) : base(message, true) { }
    }
}
