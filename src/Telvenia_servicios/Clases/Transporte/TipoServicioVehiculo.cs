/*
 * Holds a vehicle service type (id, code and description) and offers one static query that returns
 * every service type from get_TRP_TIPOSERVICIOVEHICULO as a DataSet.
 */
namespace BRIDEVEL.Clases.Transporte
{
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

public class TipoServicioVehiculo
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
    public string TipoServicio
    {
        get { return strDescripcion; }
        set { strDescripcion = value; }
    }

    public TipoServicioVehiculo()
    {
        
    }

    public static DataSet TraerListaTiposervicioVehiculo()
    {
        BDAcceso objGeneral = new BDAcceso();
        SqlConnection conn = objGeneral.GetConnectionPVentas();
        // The procedure name is passed as plain command text, without CommandType.StoredProcedure;
        // SQL Server still runs it because a bare procedure name as the first statement of a batch
        // executes as a call.
        SqlDataAdapter adapter = new SqlDataAdapter("get_TRP_TIPOSERVICIOVEHICULO",
         conn);
        DataSet ds = new DataSet();
        // Fill opens the connection when needed and stores the rows in the table
        // TRP_TIPOSERVICIOVEHICULO.
        adapter.Fill(ds, "TRP_TIPOSERVICIOVEHICULO");
        return ds;
    }
}
}
