/*
 * Abstract base holding a maximum weight and a unit value as plain doubles. Franqueo inherits
 * both, fills them from its stored procedures and sends them back.
 */
namespace BRIDEVEL.Clases.Productos
{
	/// <summary>
	/// ClaseTarifaFranqueo .
	/// </summary>
	
	public abstract class TarifaFranqueo
	{
		

        
        #region Propiedades
        private double dblPesoMaximo_l;
        private double dblValorUnidad_l;

        public double PesoMaximo
        {
           get { return dblPesoMaximo_l; }
           set { dblPesoMaximo_l = value; }
        }
        public double ValorUnidad
        {
           get { return dblValorUnidad_l; }
           set { dblValorUnidad_l = value; }
        }
       
        #endregion

	}
}
