/*
 * Holds a unit-of-measure type (id, code and description) and offers one static query that returns
 * every unit from get_TRP_TIPOUNIDADMEDIDA as a DataSet.
 */
namespace BRIDEVEL.Clases.Transporte
{
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

public class TipoUnidadMedida
{
    private long intId;
    private int intCodigo;
    private string strDescripcion;

    public long id
    {
        get { return intId; }
        set { intId = value; }
    }
    public int Codigo
    {
        get { return intCodigo; }
        set { intCodigo = value; }
    }
    public string Descripcion
    {
        get { return strDescripcion; }
        set { strDescripcion = value; }
    }

    public TipoUnidadMedida()
    {
        
    }

    public static DataSet TraerListaTipoUnidadMedida()
    {
        BDAcceso objGeneral = new BDAcceso();
        SqlConnection conn = objGeneral.GetConnectionPVentas();
        // As in TipoServicioVehiculo, the procedure name is sent as command text with no
        // CommandType set, which SQL Server executes as a call because it is the batch's first
        // statement.
        SqlDataAdapter adapter = new SqlDataAdapter("get_TRP_TIPOUNIDADMEDIDA",
         conn);
        DataSet ds = new DataSet();
        // The rows land in the table TRP_TIPOUNIDADMEDIDA; Fill handles opening the connection.
        adapter.Fill(ds, "TRP_TIPOUNIDADMEDIDA");
        return ds;
    }
}
}
