/*
 * Returns the process-type list as a DataSet by running the stored procedure get_TRP_TIPOPROCESO
 * on the BDAcceso sales connection; Id and Descripcion are plain auto-properties this query does
 * not fill.
 */
namespace BRIDEVEL.Clases.Transporte
{
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using System;

public class TipoProceso
{
    private int intId;
    private string strDescripcion;
	public TipoProceso()
	{		
	}

    public int Id { get; set; }

    public string Descripcion { get; set; }

    public static DataSet getTipoProceso()
    {
        try
        {
            BDAcceso objGeneral = new BDAcceso();
            SqlConnection conn = objGeneral.GetConnectionPVentas();
            SqlCommand command = new
              SqlCommand("get_TRP_TIPOPROCESO", conn);
            command.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            DataSet ds = new DataSet();
            // Fill opens and restores the connection itself; callers find the rows in the table
            // TRP_TIPOPROCESO, which is also Tables[0].
            adapter.Fill(ds, "TRP_TIPOPROCESO");
            return ds;
        }
        catch (Exception)
        {
            throw;
        }
    }
}
}
