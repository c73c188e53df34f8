/*
 * Loads vehicle brands with the stored procedure get_TRP_TIPOMARCAVEHICULO. The constructor sends
 * an ID parameter and fills one instance from the single row it expects. AllTipoMarcaVehiculo
 * calls the same procedure without parameters and returns the whole result as a DataSet.
 * TipoLineaVehiculo holds a reference of this type.
 */
namespace BRIDEVEL.Clases.Transporte
{
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using System;

public class TipoMarcaVehiculo
{
    private int intId;
    private string strDescripcion;

    public int Id
    {
        get { return intId; }
        set { intId = value; }
    }
    public string Descripcion
    {
        get { return strDescripcion; }
        set { strDescripcion = value; }
    }

    public TipoMarcaVehiculo(int Id)
    {
        try
        {
            BDAcceso objGeneral = new BDAcceso();
            SqlConnection conn = objGeneral.GetConnectionPVentas();
            SqlCommand command = new
              SqlCommand("get_TRP_TIPOMARCAVEHICULO", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add(BDAcceso.getSqlParameter("ID",
              SqlDbType.SmallInt, 0, Id.ToString(), false));
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            DataSet ds = new DataSet();
            adapter.Fill(ds, "get_TRP_TIPOMARCAVEHICULO");
            // Only an exact one-row result fills the fields; otherwise Id stays 0 and Descripcion
            // stays null.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 1)
            {
                intId = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"].ToString());
                strDescripcion = ds.Tables[0].Rows[0]["DESCRIPCION"].ToString();
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// The result table is named get_TRP_TIPOMARCAVEHICULO, keeping the get_ prefix that the other
    /// lookup classes drop, so lookups by table name must use this exact name.
    /// </summary>
    public static DataSet AllTipoMarcaVehiculo()
    {
        try
        {
            BDAcceso objGeneral = new BDAcceso();
            SqlConnection conn = objGeneral.GetConnectionPVentas();
            SqlCommand command = new
              SqlCommand("get_TRP_TIPOMARCAVEHICULO", conn);
            command.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            DataSet ds = new DataSet();
            adapter.Fill(ds, "get_TRP_TIPOMARCAVEHICULO");
            return ds;
        }
        catch (Exception)
        {
            throw;
        }
    }
}
}
