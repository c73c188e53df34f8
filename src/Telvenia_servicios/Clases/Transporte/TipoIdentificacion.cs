/*
 * Loads the full identification-type list from the database by running the stored procedure
 * get_TRP_TIPOIDENTIFICACION on the BDAcceso sales connection and returning the rows as a DataSet;
 * Id and Descripcion are plain auto-properties the query does not set.
 */
namespace BRIDEVEL.Clases.Transporte
{
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using System;

public class TipoIdentificacion
{
    private int intId;
    private string strDescripcion;
	public TipoIdentificacion()
	{		
	}

    public int Id { get; set; }

    public string Descripcion { get; set; }

    public static DataSet getLista()
    {
        try
        {
            BDAcceso objGeneral = new BDAcceso();
            SqlConnection conn = objGeneral.GetConnectionPVentas();
            SqlCommand command = new
              SqlCommand("get_TRP_TIPOIDENTIFICACION", conn);
            command.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            DataSet ds = new DataSet();
            // Fill opens the connection if it is closed and returns it to its earlier state, and
            // it names the result table TRP_TIPOIDENTIFICACION, so callers can read it by that
            // name or as Tables[0].
            adapter.Fill(ds, "TRP_TIPOIDENTIFICACION");
            return ds;
        }
        catch (Exception)
        {
            throw;
        }
    }
}
}
