/*
 * Holder party: a Tercero with no members beyond the base.
 */
using System.Web;

namespace BraneTro.Clases.Transporte
{
    public class Tenedor :Tercero
    { 
        
        public Tenedor() : base() { }
    }
}
