/*
 * Holds the weight limit, price, cost and observation values shared by rate classes such as
 * Tarifa. Tarifa fills PesoMaximo, ValorUnidad, ValorFraccionAdicional and Observaciones from its
 * stored procedure calls and sends them back on insert and update.
 */
#region INCLUDES
#endregion

namespace BraneTro.Clases.Productos
{
	/// <summary>
	/// Clase que representa una tarifa
	/// </summary>
	public abstract class TarifaBasica
	{
		#region ELEMENTOS DE ENCAPSULACION
		/// <summary>
		/// In Tarifa, PesoMaximo also serves as a key value when a single rate is fetched or
		/// deleted.
		/// </summary>
		public double PesoMaximo
		{
			get {return dblPesoMaximo_l;}
			set {dblPesoMaximo_l = value;}
		}
		private double dblPesoMaximo_l;
		public double ValorUnidad
		{
			get {return dblValorUnidad_l;}
			set {dblValorUnidad_l = value;}
		}
		private double dblValorUnidad_l;
		public double ValorFraccionAdicional
		{
			get {return dblValorFacionAdiciona_l;}
			set {dblValorFacionAdiciona_l = value;}
		}
		private double dblValorFacionAdiciona_l;
		public double CostoUnidad
		{
			get {return dblCostoUnidad_l;}
			set {dblCostoUnidad_l = value;}
		}
		private double dblCostoUnidad_l;
		public double CostoFraccionAdicional
		{
			get {return dblCostoFacionAdiciona_l;}
			set {dblCostoFacionAdiciona_l = value;}
		}
		private double dblCostoFacionAdiciona_l;
		public string Observaciones
		{
			get{return strObservaciones_l;}
			set{strObservaciones_l = value;}
		}
		private string strObservaciones_l;
		#endregion
	}
}
