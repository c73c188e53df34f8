/*
 * Reads and writes the state history of a guide through stored procedures on the connection from
 * BDAcceso.GetConnectionPVentas. AdicionarEstado and AdicionarUsuarioAsignado run inside a
 * transaction owned by the caller and never commit or roll back, so a caller can add several
 * history rows as one unit. ActualizarFechaCiudadRegistro either joins a given transaction or
 * opens and closes its own connection. The read methods build a parameterised procedure call and
 * fill a DataSet through SqlDataAdapter; the registration-date method instead reads an output
 * parameter. Optional procedure arguments are left out entirely when a sentinel value (-1, an
 * empty string, "0" or null) is passed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using BRIDEVEL.Componentes.BD;
using BraneTro.Utilidades;

namespace BraneTro.Clases
{
  /// <summary>
  /// Instances are plain holders for one history entry; every method below is static and takes its
  /// inputs as parameters rather than reading these properties.
  /// </summary>
  public class HistoricoGuia
  {
    #region [Atributos]
    private string strCodigoOficina_l;
    private string strConsecutivoGuia_l;
    private int intCodigoEstado_l;
    private DateTime fecFechaEstado_l;
    private string strNombreEstado_l;
    private int intUsuarioAsignado_l;
    #endregion
    #region [Propiedades]
    public string Oficina { get { return strCodigoOficina_l; } set { strCodigoOficina_l = value; } }
    public string ConsecutivoGuia { get { return strConsecutivoGuia_l; } set { strConsecutivoGuia_l = value; } }
    public int Estado { get { return intCodigoEstado_l; } set { intCodigoEstado_l = value; } }
    public DateTime FechaRegistro { get { return fecFechaEstado_l; } }
    public string NombreEstado { get { return strNombreEstado_l; } set { strNombreEstado_l = value; } }
    public int UsuarioAsignado { get { return intUsuarioAsignado_l; } set { intUsuarioAsignado_l = value; } }
    #endregion
    #region Constructores
    public HistoricoGuia()
    {
    }
    #endregion
    #region Metodos
    public static void AdicionarUsuarioAsignado(SqlTransaction objTransaccion_p, string strOficina_p, string strConsecutivo_p, Envios.Estados.EstadoGuia objEstado_p, string strCODPAI_p, int intUsuarioAsignado)
    {
      SqlCommand cmdCmmdProces = new SqlCommand("ENV_ACTUALIZARUSUARIOESTADOHISTORICO", objTransaccion_p.Connection);
      // SqlClient refuses to run a command on a connection that has a pending local transaction
      // unless the command is bound to that transaction, so this assignment is required.
      cmdCmmdProces.Transaction = objTransaccion_p;
      cmdCmmdProces.CommandType = System.Data.CommandType.StoredProcedure;

      SqlParameter prmCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
      prmCODOFI.Value = strOficina_p;
      cmdCmmdProces.Parameters.Add(prmCODOFI);

      // SqlParameter cuts string values to the declared size of 10 characters when sending.
      SqlParameter prmCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
      prmCONGUI.Value = strConsecutivo_p;
      cmdCmmdProces.Parameters.Add(prmCONGUI);

      SqlParameter prmCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
      prmCODEST.Value = objEstado_p.Codigo;
      cmdCmmdProces.Parameters.Add(prmCODEST);

      SqlParameter prmNOMEST = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
      prmNOMEST.Value = objEstado_p.Nombre;
      cmdCmmdProces.Parameters.Add(prmNOMEST);

      SqlParameter prmFECREGEST = new SqlParameter("@FECREGEST", SqlDbType.DateTime);
      // The timestamp is taken from General.TraerHora with strCODPAI_p at the moment of the call,
      // so each row is stamped with the time of its own write rather than a value supplied by the
      // caller.
      prmFECREGEST.Value = General.TraerHora(strCODPAI_p);
      cmdCmmdProces.Parameters.Add(prmFECREGEST);

      SqlParameter prmINDVISCLI = new SqlParameter("@INDVISCLI", SqlDbType.Bit);
      // The state object, not the caller, decides the value of this visibility bit.
      prmINDVISCLI.Value = objEstado_p.Visible;
      cmdCmmdProces.Parameters.Add(prmINDVISCLI);

      SqlParameter prmCODASIG = new SqlParameter("@CODASIG", SqlDbType.Int);
      prmCODASIG.Value = intUsuarioAsignado;
      cmdCmmdProces.Parameters.Add(prmCODASIG);

      cmdCmmdProces.ExecuteNonQuery();
    }

    public static void AdicionarEstado(SqlTransaction objTransaccion_p, string strOficina_p, string strConsecutivo_p, Envios.Estados.EstadoGuia objEstado_p,
      string strCODPAI_p, string strCiudad_p = "")
    {
      SqlCommand cmdCmmdProces = new SqlCommand("ENV_INSERTARESTADOHISTORICO", objTransaccion_p.Connection);
      cmdCmmdProces.Transaction = objTransaccion_p;
      cmdCmmdProces.CommandType = System.Data.CommandType.StoredProcedure;

      SqlParameter prmCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
      prmCODOFI.Value = strOficina_p;
      cmdCmmdProces.Parameters.Add(prmCODOFI);

      SqlParameter prmCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
      prmCONGUI.Value = strConsecutivo_p;
      cmdCmmdProces.Parameters.Add(prmCONGUI);

      SqlParameter prmCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
      prmCODEST.Value = objEstado_p.Codigo;
      cmdCmmdProces.Parameters.Add(prmCODEST);

      SqlParameter prmNOMEST = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
      prmNOMEST.Value = objEstado_p.Nombre;
      cmdCmmdProces.Parameters.Add(prmNOMEST);

      SqlParameter prmFECREGEST = new SqlParameter("@FECREGEST", SqlDbType.DateTime);
      prmFECREGEST.Value = General.TraerHora(strCODPAI_p);
      cmdCmmdProces.Parameters.Add(prmFECREGEST);

      SqlParameter prmINDVISCLI = new SqlParameter("@INDVISCLI", SqlDbType.Bit);
      prmINDVISCLI.Value = objEstado_p.Visible;
      cmdCmmdProces.Parameters.Add(prmINDVISCLI);

      // Only string.Empty counts as "no city" here, whereas ActualizarFechaCiudadRegistro uses "0"
      // as its sentinel.
      if(strCiudad_p != string.Empty)
      {
        SqlParameter prmCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
        prmCODCIU.Value = strCiudad_p;
        cmdCmmdProces.Parameters.Add(prmCODCIU);
      }

      cmdCmmdProces.ExecuteNonQuery();
    }

    /// <summary>
    /// Sends ENV_ACTUALIZARFECHAREGISTRO to set the registration date of the given state for a
    /// guide, optionally with a city and coordinates. With a null transaction it gets a new
    /// connection from BDAcceso, opens it just before executing and closes it afterwards. With a
    /// transaction it reuses that connection and enlists the command, leaving opening, closing and
    /// commit to the caller. Unlike the two methods above, the date is supplied by the caller
    /// instead of General.TraerHora.
    /// </summary>
    public static void ActualizarFechaCiudadRegistro(
      string strOficina_p,
      string strCongui,
      DateTime dtFechaRegistro,
      Envios.Estados.EstadoGuia objEstado_p,
      string strCiudad,
      SqlTransaction pSqlTransaction = null, string strLatitud = null, string strLongitud = null
    )
    {
      SqlConnection objConexion = null;
      if (pSqlTransaction == null)
      {
        BDAcceso objAcceso = new BDAcceso();
        objConexion = objAcceso.GetConnectionPVentas();
      }
      else
        objConexion = pSqlTransaction.Connection;

      SqlCommand cmdCmmdProces = new SqlCommand("ENV_ACTUALIZARFECHAREGISTRO", objConexion);
      cmdCmmdProces.CommandType = System.Data.CommandType.StoredProcedure;

      SqlParameter prmCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
      prmCODOFI.Value = strOficina_p;
      cmdCmmdProces.Parameters.Add(prmCODOFI);

      SqlParameter prmCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
      prmCONGUI.Value = strCongui;
      cmdCmmdProces.Parameters.Add(prmCONGUI);

      SqlParameter prmCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
      prmCODEST.Value = objEstado_p.Codigo;
      cmdCmmdProces.Parameters.Add(prmCODEST);

      SqlParameter prmFECREGEST = new SqlParameter("@FECREGEST", SqlDbType.DateTime);
      prmFECREGEST.Value = dtFechaRegistro;
      cmdCmmdProces.Parameters.Add(prmFECREGEST);

      // A city of "0" means no city, and @CODCIU is left out.
      if (strCiudad != "0")
      {
        SqlParameter prmCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
        prmCODCIU.Value = strCiudad;
        cmdCmmdProces.Parameters.Add(prmCODCIU);
      }

      // Latitude and longitude are each checked on their own, so one can be sent without the
      // other; each is a string of up to 50 characters.
      if (strLatitud != null)
      {
        SqlParameter prmLATITUD = new SqlParameter("@LATITUD", SqlDbType.VarChar, 50);
        prmLATITUD.Value = strLatitud;
        cmdCmmdProces.Parameters.Add(prmLATITUD);
      }
      
      if (strLongitud != null)
      {
        SqlParameter prmLONGITUD = new SqlParameter("@LONGITUD", SqlDbType.VarChar, 50);
        prmLONGITUD.Value = strLongitud;
        cmdCmmdProces.Parameters.Add(prmLONGITUD);
      }

      // The connection is opened only when this method created it. A transaction's connection is
      // already open, and the command must then be bound to the transaction as in
      // AdicionarUsuarioAsignado.
      if (pSqlTransaction == null)
        objConexion.Open();
      else
        cmdCmmdProces.Transaction = pSqlTransaction;

      cmdCmmdProces.ExecuteNonQuery();

      // Only the connection this method created is closed; a shared transaction connection stays
      // open for the caller's next steps.
      if (pSqlTransaction == null)
        objConexion.Close();
    }

    /// <summary>
    /// Returns the history list for an office and guide as a DataSet with one table named
    /// ENV_HISTORICOGUIA. The connection is never opened explicitly, because SqlDataAdapter.Fill
    /// opens a closed connection itself and closes it again when done.
    /// </summary>
    public static DataSet TraerHistoricoGuia(string strOficina_p, string strConsecutivo_p, int intVisibleCliente_p)
    {
      BDAcceso objDataBase = new BDAcceso();
      SqlConnection objConexion = objDataBase.GetConnectionPVentas();
      SqlCommand cmdCodeprovin = new SqlCommand("ENV_GETLISTADOHISTORICOGUIA", objConexion);
      cmdCodeprovin.CommandType = System.Data.CommandType.StoredProcedure;

      SqlParameter prmCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
      prmCODOFI.Value = strOficina_p;
      cmdCodeprovin.Parameters.Add(prmCODOFI);

      SqlParameter prmCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
      prmCONGUI.Value = strConsecutivo_p;
      cmdCodeprovin.Parameters.Add(prmCONGUI);

      // A value of -1 means no visibility filter, and @INDVISCLI is omitted. Any other value, such
      // as 0 or 1, is sent as the bit argument.
      if (intVisibleCliente_p != -1)
      {
        SqlParameter prmINDVISCLI = new SqlParameter("@INDVISCLI", SqlDbType.Bit);
        prmINDVISCLI.Value = intVisibleCliente_p;
        cmdCodeprovin.Parameters.Add(prmINDVISCLI);
      }
      SqlDataAdapter adpDataAdapter = new SqlDataAdapter(cmdCodeprovin);
      DataSet dtsDataSet = new DataSet();
      adpDataAdapter.Fill(dtsDataSet, "ENV_HISTORICOGUIA");

      return dtsDataSet;
    }

    /// <summary>
    /// Same call shape as TraerHistoricoGuia, including the -1 rule for visibility, but against
    /// ENV_GETLISTADOHISTORICOGUIABOX, with the result table named ENV_HISTORICOGUIABOX.
    /// </summary>
    public static DataSet TraerHistoricoGuiaBox(string strOficina_p, string strConsecutivo_p, int intVisibleCliente_p)
    {
      BDAcceso objDataBase = new BDAcceso();
      SqlConnection objConexion = objDataBase.GetConnectionPVentas();
      SqlCommand cmdCodeprovin = new SqlCommand("ENV_GETLISTADOHISTORICOGUIABOX", objConexion);
      cmdCodeprovin.CommandType = System.Data.CommandType.StoredProcedure;

      SqlParameter prmCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
      prmCODOFI.Value = strOficina_p;
      cmdCodeprovin.Parameters.Add(prmCODOFI);

      SqlParameter prmCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
      prmCONGUI.Value = strConsecutivo_p;
      cmdCodeprovin.Parameters.Add(prmCONGUI);

      if (intVisibleCliente_p != -1)
      {
        SqlParameter prmINDVISCLI = new SqlParameter("@INDVISCLI", SqlDbType.Bit);
        prmINDVISCLI.Value = intVisibleCliente_p;
        cmdCodeprovin.Parameters.Add(prmINDVISCLI);
      }
      SqlDataAdapter adpDataAdapter = new SqlDataAdapter(cmdCodeprovin);
      DataSet dtsDataSet = new DataSet();
      adpDataAdapter.Fill(dtsDataSet, "ENV_HISTORICOGUIABOX");
      return dtsDataSet;
    }

    public static DataSet TraerHistoricoPedido(string strPedido_p, int intVisibleCliente_p)
    {
      BDAcceso objDataBase = new BDAcceso();
      SqlConnection objConexion = objDataBase.GetConnectionPVentas();
      SqlCommand cmdCodeprovin = new SqlCommand("ENV_GETLISTADOHISTORICOPEDIDO", objConexion);
      cmdCodeprovin.CommandType = System.Data.CommandType.StoredProcedure;

      SqlParameter prmPEDIDO = new SqlParameter("@PEDIDO1", SqlDbType.VarChar, 20);
      prmPEDIDO.Value = strPedido_p;
      cmdCodeprovin.Parameters.Add(prmPEDIDO);

      if (intVisibleCliente_p != -1)
      {
        SqlParameter prmINDVISCLI = new SqlParameter("@INDVISCLI", SqlDbType.Bit);
        prmINDVISCLI.Value = intVisibleCliente_p;
        cmdCodeprovin.Parameters.Add(prmINDVISCLI);
      }

      SqlDataAdapter adpDataAdapter = new SqlDataAdapter(cmdCodeprovin);
      DataSet dtsDataSet = new DataSet();
      adpDataAdapter.Fill(dtsDataSet, "ENV_GETLISTADOHISTORICOPEDIDO");
      return dtsDataSet;
    }

    /// <summary>
    /// Fetches the header for one office and guide, with no visibility argument. This overload and
    /// the next differ only in their key and procedure.
    /// </summary>
    public static DataSet TraerEncabezadoHistorico(string strOficina_p, string strConsecutivo_p)
    {
      BDAcceso objDataBase = new BDAcceso();
      SqlConnection objConexion = objDataBase.GetConnectionPVentas();
      SqlCommand cmdCodeprovin = new SqlCommand("ENV_GETENCABEZADOHISTORICOGUIA", objConexion);
      cmdCodeprovin.CommandType = System.Data.CommandType.StoredProcedure;

      SqlParameter prmCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
      prmCODOFI.Value = strOficina_p;
      cmdCodeprovin.Parameters.Add(prmCODOFI);

      SqlParameter prmCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
      prmCONGUI.Value = strConsecutivo_p;
      cmdCodeprovin.Parameters.Add(prmCONGUI);

      SqlDataAdapter adpDataAdapter = new SqlDataAdapter(cmdCodeprovin);
      DataSet dtsDataSet = new DataSet();
      adpDataAdapter.Fill(dtsDataSet, "ENV_GETENCABEZADOHISTORICOGUIA");
      return dtsDataSet;
    }

    /// <summary>
    /// Overload keyed by order instead of office and guide; it calls
    /// ENV_GETENCABEZADOHISTORICOPEDIDO.
    /// </summary>
    public static DataSet TraerEncabezadoHistorico(string strPedido1_p)
    {
      BDAcceso objDataBase = new BDAcceso();
      SqlConnection objConexion = objDataBase.GetConnectionPVentas();
      SqlCommand cmdCodeprovin = new SqlCommand("ENV_GETENCABEZADOHISTORICOPEDIDO", objConexion);
      cmdCodeprovin.CommandType = System.Data.CommandType.StoredProcedure;

      SqlParameter prmPEDIDO1 = new SqlParameter("@PEDIDO1", SqlDbType.VarChar, 20);
      prmPEDIDO1.Value = strPedido1_p;
      cmdCodeprovin.Parameters.Add(prmPEDIDO1);

      SqlDataAdapter adpDataAdapter = new SqlDataAdapter(cmdCodeprovin);
      DataSet dtsDataSet = new DataSet();
      adpDataAdapter.Fill(dtsDataSet, "ENV_GETENCABEZADOHISTORICOPEDIDO");
      return dtsDataSet;
    }

    public static DateTime TraerFechaHoraRegistroGuia(string strOficina_p, string strConsecutivo_p)
    {
      BDAcceso objDataBase = new BDAcceso();
      SqlConnection objConexion = objDataBase.GetConnectionPVentas();
      SqlCommand cmdCodeprovin = new SqlCommand("ENV_GETFECHAREGISTROGUIA", objConexion);
      cmdCodeprovin.CommandType = System.Data.CommandType.StoredProcedure;
      SqlParameter prmCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
      prmCODOFI.Value = strOficina_p;
      cmdCodeprovin.Parameters.Add(prmCODOFI);

      SqlParameter prmCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
      prmCONGUI.Value = strConsecutivo_p;
      cmdCodeprovin.Parameters.Add(prmCONGUI);

      SqlParameter prmCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
      // The state code is fixed to EstadoGuia.EstadoInicial(), so only the date of the
      // initial-state entry is requested.
      prmCODEST.Value = Envios.Estados.EstadoGuia.EstadoInicial().Codigo;
      cmdCodeprovin.Parameters.Add(prmCODEST);

      SqlParameter prmFECREGEST = new SqlParameter("@FECREGEST", SqlDbType.DateTime);
      prmFECREGEST.Direction = ParameterDirection.Output;
      cmdCodeprovin.Parameters.Add(prmFECREGEST);
      // Unlike the Fill calls above, ExecuteNonQuery needs an open connection. The output value
      // stays readable in prmFECREGEST after the command is disposed and the connection closed.
      objConexion.Open();
      cmdCodeprovin.ExecuteNonQuery();
      cmdCodeprovin.Dispose();
      objConexion.Close();

      if (prmFECREGEST.Value != DBNull.Value)
        return Convert.ToDateTime(prmFECREGEST.Value);

      return DateTime.MinValue;
    }

    /// <summary>
    /// Selects the IMAGEN column from IMAGEN_GUIA for the given guide code into a table named
    /// IMAGEN_HUIA, and a null code is sent as DBNull. Any exception, including a connection
    /// failure, ends in a null return, so callers check for null rather than catch.
    /// </summary>
    public static System.Data.DataSet ImagePedido(string _strPedido)
    {
      try
      {
        string sql = " SELECT IMAGEN FROM IMAGEN_GUIA  WHERE CODGUIA = @CODGUIA";
        BDAcceso objAcceso = new BDAcceso();
        SqlConnection objConexion = objAcceso.GetConnectionPVentas();
        SqlCommand cmdImagen = new SqlCommand(sql, objConexion);
        // AddWithValue infers the SQL type of @CODGUIA from the .NET value passed.
        cmdImagen.Parameters.AddWithValue("@CODGUIA", (object)_strPedido ?? DBNull.Value);
        SqlDataAdapter adpDataAdapter = new SqlDataAdapter(cmdImagen);
        System.Data.DataSet dtsDataSet = new DataSet();
        adpDataAdapter.Fill(dtsDataSet, "IMAGEN_HUIA");
        return dtsDataSet;
      }
      catch (Exception)
      {
        return null;
      }

    }
    #endregion
  }
}
