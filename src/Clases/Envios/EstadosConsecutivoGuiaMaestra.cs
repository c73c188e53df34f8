using System.Data.SqlClient;

using BRIDEVEL.Componentes;
using BRIDEVEL.Componentes.BD;

using BraneTro.Clases.Administracion;

namespace BraneTro.Clases.Envios
{
    public class EstadosConsecutivoGuiaMaestra
    {
        #region Constructor

        /// <summary>
        /// Constructor base de la clase.
        /// </summary>
        public EstadosConsecutivoGuiaMaestra()
        { }
        #endregion

        #region Propiedades
        /// <summary>
        /// Estado registrada
        /// </summary>
        public const int Registada = 0;

        /// <summary>
        /// Estado habilitada
        /// </summary>
        public const int Habilitada = 1;
        #endregion

        /// <summary>
        /// Estado utilizada
        /// </summary>
        public const int Utilizada = 2;
    }
}
