/*
 * Reads vehicle line types from the database through stored procedures, each call creating its own
 * connection from BDAcceso. The constructor loads one line by id, getTipoLineaVehiculo lists the
 * lines for one brand id, and ValorMes asks the database for a single monthly value through an
 * output parameter. The brand reference and brand id properties are never filled by these queries,
 * so callers must set them themselves.
 */
namespace BRIDEVEL.Clases.Transporte
{
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using System;

public class TipoLineaVehiculo
{
    private int intId;
    private string strDescripcion;
    private TipoMarcaVehiculo TipoMarcaVehiculo1;
    private int intTipoMarcaVehiculo;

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

    public TipoMarcaVehiculo entTipoMarcaVehiculo
    {
        get { return TipoMarcaVehiculo1; }
        set { TipoMarcaVehiculo1 = value; }
    }

    public int TipoMarcaVehiculo
    {
        get { return intTipoMarcaVehiculo; }
        set { intTipoMarcaVehiculo = value; }
    }

    /// <summary>
    /// The id goes to BDAcceso.getSqlParameter as text, declared SmallInt, and the instance fields
    /// are filled from the first table of the result.
    /// </summary>
    public TipoLineaVehiculo(int Id)
    {
        try
        {
            BDAcceso objGeneral = new BDAcceso();
            SqlConnection conn = objGeneral.GetConnectionPVentas();
            SqlCommand command = new
              SqlCommand("get_TRP_TipoLineaVehiculo", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add(BDAcceso.getSqlParameter("ID",
              SqlDbType.SmallInt, 0, Id.ToString(), false));
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            DataSet ds = new DataSet();
            adapter.Fill(ds, "TRP_TipoLineaVehiculo");
            // The fields are copied only when exactly one row comes back; an unknown id or several
            // matches leave Id at 0 and Descripcion null instead of throwing.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 1)
            {
                // ID is read through ToString and then converted, so a NULL ID becomes an empty
                // string and Convert.ToInt32 throws FormatException.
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
    /// Runs the same procedure name as the constructor, but passes ID_TIPOMARCAVEHICULO instead of
    /// ID, so the rows are the lines of one brand, in a table named TRP_TIPOLINEAVEHICULO.
    /// </summary>
    public static DataSet getTipoLineaVehiculo(int intTipoMarca)
    {
        try
        {
            BDAcceso objGeneral = new BDAcceso();
            SqlConnection conn = objGeneral.GetConnectionPVentas();
            SqlCommand command = new
              SqlCommand("get_TRP_TIPOLINEAVEHICULO", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOMARCAVEHICULO",
                SqlDbType.SmallInt, 0, intTipoMarca.ToString(), false));
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            DataSet ds = new DataSet();
            adapter.Fill(ds, "TRP_TIPOLINEAVEHICULO");
            return ds;
        }
        catch (Exception)
        {
            throw;
        }
    }

    public static double ValorMes(int intConcepto, int intLinea, int intMes)
    {
        BDAcceso objGeneral = new BDAcceso();
        SqlConnection con = objGeneral.GetConnectionPVentas();
        SqlCommand comand = new SqlCommand("TRP_GET_VALORMES", con);
        comand.CommandType = CommandType.StoredProcedure;
        SqlParameter param1 = new SqlParameter("@ID_TIPOCONCEPTOPAGO", SqlDbType.Int);
        param1.Value = intConcepto;
        comand.Parameters.Add(param1);
        SqlParameter param2 = new SqlParameter("@ID_TIPPOLINEAVEHICULO", SqlDbType.Int);
        param2.Value = intLinea;
        comand.Parameters.Add(param2);
        SqlParameter param3 = new SqlParameter("@MES", SqlDbType.Int);
        param3.Value = intMes;
        comand.Parameters.Add(param3);
        SqlParameter param4 = new SqlParameter("@VALOR", SqlDbType.Float);
        param4.Direction = System.Data.ParameterDirection.Output;
        comand.Parameters.Add(param4);
        // A timeout of 0 means no limit, so the call waits as long as the procedure runs.
        comand.CommandTimeout = 0;
        con.Open();
        comand.ExecuteNonQuery();
        con.Close();
        // Returns 0 when @VALOR comes back NULL, so a missing value and a real zero look the same
        // to callers; for example, an output of 1500.5 returns 1500.5 and NULL returns 0.
        if (param4.Value != null && param4.Value != DBNull.Value)
        {
            return Double.Parse(param4.Value.ToString());
        }
        else
            return 0;
    }
}
}
