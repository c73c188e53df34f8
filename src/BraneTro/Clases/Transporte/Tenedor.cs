/*
 * Declares a Tercero subtype that adds nothing but a parameterless constructor.
 */
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;

namespace BRIDEVEL.Clases.Transporte
{
	public class Tenedor : Tercero
    {
        #region INSTANCIAS
        public Tenedor()
        {
        }
        #endregion
	}
}
