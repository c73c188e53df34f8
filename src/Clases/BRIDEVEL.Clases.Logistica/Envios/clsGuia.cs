/*
 * Runs a stored procedure on the connection from GetConnectionPVentas to fetch reservation data
 * for one service number, returning its result sets in a new DataSet.
 */
using BRIDEVEL.Componentes.BD;
using System.Data;
using System.Data.SqlClient;

namespace BRIDEVEL.Clases.Envios
{
    public class Guia
    {
        public DataSet TraerDatosReserva(string strNroServicio)
	    {
		    BDAcceso objBD = new BDAcceso();
		    SqlConnection conEnvios;
		    SqlCommand cmdEnvios;
		    conEnvios = objBD.GetConnectionPVentas();
		    cmdEnvios = new SqlCommand("TRP_DATOSRESERVAPACIENTE", conEnvios);
		    cmdEnvios.CommandType = CommandType.StoredProcedure;
		    SqlParameter prmAgencia = new SqlParameter("@CODIGO", SqlDbType.VarChar, 50);
		    prmAgencia.Value = strNroServicio;
		    cmdEnvios.Parameters.Add(prmAgencia);
		    // Fill leaves an already-open connection open, so the finally block is what closes it,
		    // even when Fill throws.
		    conEnvios.Open();
		    SqlDataAdapter daEnvios = new SqlDataAdapter(cmdEnvios);
		    DataSet dsEnvios = new DataSet();
		    try
		    {
			    daEnvios.Fill(dsEnvios);
		    }
		    finally
		    {
			    conEnvios.Close();
		    }
		    return dsEnvios;
	    }
    }
}
