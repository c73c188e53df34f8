/*
 * Plain data holder with Id and Descripcion auto-properties and no database access of its own.
 */
namespace BRIDEVEL.Clases.Transporte
{
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

public class TipoTercero
{
    private int intId;
    private string strDescripcion;

    public int Id { get; set; }

    public string Descripcion { get; set; }

	public TipoTercero()
	{		
	}
}
}
