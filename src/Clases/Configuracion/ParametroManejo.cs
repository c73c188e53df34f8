/*
 * Holds one handling-parameter rate keyed by client, product, send type, origin office and
 * destination country and city, and moves it between this object and the sales database through
 * stored procedures. The full constructor stores the key, calls the lookup procedure and copies
 * its output values into this object and its TarifaBasica base. Adicionar, Actualizar and Eliminar
 * send the instance fields back as insert, update and delete calls. Static methods work without an
 * instance: a range delete, two list queries that add each filter only when it has a value, an
 * existence check and a maximum-weight lookup. Each method gets its own connection from BDAcceso
 * instead of sharing one.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;
using BraneTro.Clases.Productos;

namespace BraneTro.Clases.Configuracion
{
    public class ParametroManejo : TarifaBasica
    {
        /// <summary>
        /// Key fields read by Adicionar, Actualizar and Eliminar. The full constructor sets all of
        /// them from its arguments except the origin country and city, which it takes from the
        /// procedure's output instead.
        /// </summary>
        private int intCliente_l;
        private int intProducto_l;
        private int intTipoEnvio_l;
        private string strPaisOrigen_l;
        private string strCiudadOrigen_l;
        private string strOficinaOrigen_l;
        private string strPaisDestino_l;
        private string strCiudadDestino_l;
        private bool blnTarifaFija_l = false;

        public int Cliente 
        {
            get { return intCliente_l; }           
            set { intCliente_l = value; }
        }

        public int Producto 
        {
            get { return intProducto_l; }
            set { intProducto_l = value; }
        }

        public int TipoEnvio
        {
            get { return intTipoEnvio_l; }
           
            set { intTipoEnvio_l = value; }
        }

        public string PaisOrigen 
        {
            get { return strPaisOrigen_l; }      
            set { strPaisOrigen_l = value; }
        }

        public string CiudadOrigen 
        {
            get { return strCiudadOrigen_l; }
            set { strCiudadOrigen_l = value; }
        }

        public string OficinaOrigen 
        {
            get { return strOficinaOrigen_l; }          
            set { strOficinaOrigen_l = value; }
        }

        public string PaisDestino 
        {
            get { return strPaisDestino_l; }           
            set { strPaisDestino_l = value; }
        }

        public string CiudadDestino 
        {
            get { return strCiudadDestino_l; }
            set { strCiudadDestino_l = value; }
        }

        public bool TarifaFija 
        {
            get { return blnTarifaFija_l; }
            set { blnTarifaFija_l = value; }
        }

        /// <summary>
        /// Leaves every field at its default, for callers that fill the properties themselves
        /// before calling Adicionar, Actualizar or Eliminar.
        /// </summary>
        public ParametroManejo()
        {

        }
        private int intZona_l = 0;

        public int Zona
        {
            get { return intZona_l; }
            set { intZona_l = value; }
        }

        /// <summary>
        /// Loads an existing rate. The arguments are stored first and then sent to
        /// GEN_GETPARAMETROMANEJO. The procedure's outputs then overwrite the origin codes, unit
        /// value, additional fraction value and observations. Any exception from opening the
        /// connection or executing the command reaches the caller, so the constructor either
        /// returns a loaded object or throws.
        /// </summary>
        public ParametroManejo(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p, string strPaisDestino_p, string strCiudadDestino_p, double dblPesoMaximo_p)
        {
            intCliente_l = intCliente_p;
            intProducto_l = intProducto_p;
            intTipoEnvio_l = intTipoEnvio_p;
            strOficinaOrigen_l = strOficinaOrigen_p;
            strPaisDestino_l = strPaisDestino_p;
            strCiudadDestino_l = strCiudadDestino_p;
            PesoMaximo = dblPesoMaximo_p;
              
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection conn = objBDAcceso.GetConnectionPVentas();
            

            SqlCommand cmd = new SqlCommand("GEN_GETPARAMETROMANEJO", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodigoCliente = new SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
            parCodigoCliente.Value = intCliente_p;
            cmd.Parameters.Add(parCodigoCliente);

            SqlParameter parCodigoProducto = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            parCodigoProducto.Value = intProducto_p;
            cmd.Parameters.Add(parCodigoProducto);

            SqlParameter parCodigoTipoEnvio = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCodigoTipoEnvio.Value = intTipoEnvio_p;
            cmd.Parameters.Add(parCodigoTipoEnvio);

            SqlParameter parCodigoOficinaOri = new SqlParameter("@CODOFIORI", System.Data.SqlDbType.VarChar, 6);
            parCodigoOficinaOri.Value = strOficinaOrigen_p;
            cmd.Parameters.Add(parCodigoOficinaOri);

            SqlParameter parCodigoPaisDes = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            parCodigoPaisDes.Value = strPaisDestino_p;
            cmd.Parameters.Add(parCodigoPaisDes);

            SqlParameter parCodigoCiudadDes = new SqlParameter("@CODCIUDES", System.Data.SqlDbType.VarChar, 3);
            parCodigoCiudadDes.Value = strCiudadDestino_p;
            cmd.Parameters.Add(parCodigoCiudadDes);

            SqlParameter parPesMax = new SqlParameter("@PESMAX", System.Data.SqlDbType.Float);
            parPesMax.Value = dblPesoMaximo_p;
            cmd.Parameters.Add(parPesMax);

            // The next five parameters are outputs with no value set. The procedure fills them,
            // and they hold data only after ExecuteNonQuery returns.
            SqlParameter parValUni = new SqlParameter("@VALUNI", System.Data.SqlDbType.Float);
            parValUni.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(parValUni);

            SqlParameter parValUniAdi = new SqlParameter("@VALUNIADI", System.Data.SqlDbType.Float);
            parValUniAdi.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(parValUniAdi);

            // On an output VarChar the declared size sets how many characters can come back, so
            // observations are capped at 100.
            SqlParameter parObservaciones = new SqlParameter("@OBSTAR", System.Data.SqlDbType.VarChar,100);
            parObservaciones.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(parObservaciones);

            SqlParameter parCodigoPaisOri = new SqlParameter("@CODPAIORI", System.Data.SqlDbType.VarChar,3);
            parCodigoPaisOri.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(parCodigoPaisOri);

            SqlParameter parCodigoCiudadOri = new SqlParameter("@CODCIUORI", System.Data.SqlDbType.VarChar, 3);
            parCodigoCiudadOri.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(parCodigoCiudadOri);
                        
            conn.Open();
            cmd.ExecuteNonQuery();
            conn.Close();

            #region Datos Encontrados
            // Outputs are read through ToString. A null output (DBNull) therefore becomes an empty
            // string for the two origin codes and the observations.
            PaisOrigen = parCodigoPaisOri.Value.ToString();
            CiudadOrigen = parCodigoCiudadOri.Value.ToString();
            PesoMaximo = Convert.ToDouble(parPesMax.Value.ToString());
            ValorUnidad = Convert.ToDouble(parValUni.Value.ToString());
            ValorFraccionAdicional = Convert.ToDouble(parValUniAdi.Value.ToString());
            Observaciones = parObservaciones.Value.ToString();
            #endregion
        }
        
        /// <summary>
        /// Inserts the rate through GEN_INSERTARPARAMETROMANEJO inside a transaction. It sends the
        /// key fields, the inherited ValorUnidad and Observaciones, TarifaFija and Zona;
        /// ValorFraccionAdicional and PesoMaximo are not sent. Set all of these before calling.
        /// </summary>
        public void Adicionar()
        {                       
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection conn = objBDAcceso.GetConnectionPVentas();
            

            SqlCommand cmd = new SqlCommand("GEN_INSERTARPARAMETROMANEJO", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodigoCliente = new SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
            parCodigoCliente.Value = intCliente_l;
            cmd.Parameters.Add(parCodigoCliente);

            SqlParameter parCodigoProducto = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            parCodigoProducto.Value = intProducto_l;
            cmd.Parameters.Add(parCodigoProducto);

            SqlParameter parCodigoTipoEnvio = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCodigoTipoEnvio.Value = intTipoEnvio_l;
            cmd.Parameters.Add(parCodigoTipoEnvio);

            SqlParameter parCodigoOficinaOri = new SqlParameter("@CODOFIORI", System.Data.SqlDbType.VarChar,6);
            parCodigoOficinaOri.Value = strOficinaOrigen_l;
            cmd.Parameters.Add(parCodigoOficinaOri);

            SqlParameter parCodigoPaisDes = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            parCodigoPaisDes.Value = strPaisDestino_l;
            cmd.Parameters.Add(parCodigoPaisDes);

            SqlParameter parCodigoCiudadDes = new SqlParameter("@CODCIUDES", System.Data.SqlDbType.VarChar, 3);
            parCodigoCiudadDes.Value = strCiudadDestino_l;
            cmd.Parameters.Add(parCodigoCiudadDes);

            SqlParameter parValUni = new SqlParameter("@VALUNI", System.Data.SqlDbType.Float);
            parValUni.Value = ValorUnidad;
            cmd.Parameters.Add(parValUni);

            SqlParameter parObservaciones = new SqlParameter("@OBSTAR", System.Data.SqlDbType.VarChar, 100);
            parObservaciones.Value = Observaciones;
            cmd.Parameters.Add(parObservaciones);

            SqlParameter parTarifaFija = new SqlParameter("@TARIFAFIJA", System.Data.SqlDbType.VarChar, 100);
            parTarifaFija.Value = blnTarifaFija_l;
            cmd.Parameters.Add(parTarifaFija);

            SqlParameter parZona = new SqlParameter("@CODZONA", System.Data.SqlDbType.VarChar, 100);
            parZona.Value = intZona_l;
            cmd.Parameters.Add(parZona);

            conn.Open();

            // The transaction must begin after Open and be attached to the command before
            // execution. SqlClient rejects a command whose connection has a pending local
            // transaction that the command does not carry.
            SqlTransaction myTrans = conn.BeginTransaction();
            cmd.Transaction = myTrans;

            try
            {
                cmd.ExecuteNonQuery();
                myTrans.Commit();
                conn.Close();
            }
            catch (Exception exp)
            {
                // On any failure the insert is rolled back and the connection is closed, then the
                // exception is thrown again to the caller.
                myTrans.Rollback();
                conn.Close();
                throw exp;
            }
        }

        public void Actualizar()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection conn = objBDAcceso.GetConnectionPVentas();
            

            SqlCommand cmd = new SqlCommand("GEN_ACTUALIZARPARAMETROMANEJO", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodigoCliente = new SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
            parCodigoCliente.Value = intCliente_l;
            cmd.Parameters.Add(parCodigoCliente);

            SqlParameter parCodigoProducto = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            parCodigoProducto.Value = intProducto_l;
            cmd.Parameters.Add(parCodigoProducto);

            SqlParameter parCodigoTipoEnvio = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCodigoTipoEnvio.Value = intTipoEnvio_l;
            cmd.Parameters.Add(parCodigoTipoEnvio);

            SqlParameter parCodigoOficinaOri = new SqlParameter("@CODOFIORI", System.Data.SqlDbType.VarChar,6);
            parCodigoOficinaOri.Value = strOficinaOrigen_l;
            cmd.Parameters.Add(parCodigoOficinaOri);

            SqlParameter parCodigoPaisDes = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            parCodigoPaisDes.Value = strPaisDestino_l;
            cmd.Parameters.Add(parCodigoPaisDes);

            SqlParameter parCodigoCiudadDes = new SqlParameter("@CODCIUDES", System.Data.SqlDbType.VarChar, 3);
            parCodigoCiudadDes.Value = strCiudadDestino_l;
            cmd.Parameters.Add(parCodigoCiudadDes);

            SqlParameter parValUni = new SqlParameter("@VALUNI", System.Data.SqlDbType.Float);
            parValUni.Value = ValorUnidad;
            cmd.Parameters.Add(parValUni);
           
            SqlParameter parObservaciones = new SqlParameter("@OBSTAR", System.Data.SqlDbType.VarChar, 100);
            parObservaciones.Value = Observaciones;
            cmd.Parameters.Add(parObservaciones);

            SqlParameter parTarifaFija = new SqlParameter("@TARIFAFIJA", System.Data.SqlDbType.VarChar, 100);
            parTarifaFija.Value = blnTarifaFija_l;
            cmd.Parameters.Add(parTarifaFija);

            conn.Open();

            SqlTransaction myTrans = conn.BeginTransaction();
            cmd.Transaction = myTrans;

            try
            {
                cmd.ExecuteNonQuery();
                myTrans.Commit();
                conn.Close();
            }
            catch (Exception exp)
            {
                myTrans.Rollback();
                conn.Close();
                throw exp;
            }
        }

        /// <summary>
        /// Deletes through GEN_ELIMINARPARAMETROMANEJO using the six key fields plus TarifaFija.
        /// Unlike Adicionar and Actualizar it runs without a transaction, so an error goes straight
        /// to the caller with no rollback step.
        /// </summary>
        public void Eliminar()
        {            

            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection conn = objBDAcceso.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("GEN_ELIMINARPARAMETROMANEJO", conn);
            cmd.CommandType = CommandType.StoredProcedure;
            
            SqlParameter parCodigoCliente = new SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
            parCodigoCliente.Value = intCliente_l;
            cmd.Parameters.Add(parCodigoCliente);

            SqlParameter parCodigoProducto = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            parCodigoProducto.Value = intProducto_l;
            cmd.Parameters.Add(parCodigoProducto);

            SqlParameter parCodigoTipoEnvio = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCodigoTipoEnvio.Value = intTipoEnvio_l;
            cmd.Parameters.Add(parCodigoTipoEnvio);

            SqlParameter parCodigoOficinaOri = new SqlParameter("@CODOFIORI", System.Data.SqlDbType.VarChar, 6);
            parCodigoOficinaOri.Value = strOficinaOrigen_l;
            cmd.Parameters.Add(parCodigoOficinaOri);

            SqlParameter parCodigoPaisDes = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            parCodigoPaisDes.Value = strPaisDestino_l;
            cmd.Parameters.Add(parCodigoPaisDes);

            SqlParameter parCodigoCiudadDes = new SqlParameter("@CODCIUDES", System.Data.SqlDbType.VarChar, 3);
            parCodigoCiudadDes.Value = strCiudadDestino_l;
            cmd.Parameters.Add(parCodigoCiudadDes);

            SqlParameter parTarifaFija = new SqlParameter("@TARIFAFIJA", System.Data.SqlDbType.VarChar, 100);
            parTarifaFija.Value = blnTarifaFija_l;
            cmd.Parameters.Add(parTarifaFija);

            conn.Open();

            cmd.ExecuteNonQuery();
            conn.Close();
        }

        public static void Eliminar(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p, string strPaisDestino_p, string strCiudadDestino_p,string strCiudadOrigen_p, int intZonaDestino_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection conn = objBDAcceso.GetConnectionPVentas();


            SqlCommand cmd = new SqlCommand("GEN_ELIMINARRANGOPARAMETROMANEJO", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodigoCliente = new SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
            parCodigoCliente.Value = intCliente_p;
            cmd.Parameters.Add(parCodigoCliente);

            // For product, send type and zone, a code of zero or below means no filter.
            if (intProducto_p > 0)
            {
                SqlParameter parCodigoProducto = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
                parCodigoProducto.Value = intProducto_p;
                cmd.Parameters.Add(parCodigoProducto);
            }
            if (intTipoEnvio_p > 0)
            {
                SqlParameter parCodigoTipoEnvio = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
                parCodigoTipoEnvio.Value = intTipoEnvio_p;
                cmd.Parameters.Add(parCodigoTipoEnvio);
            }
            
            // Office, destination city and origin city treat both an empty string and "0" as no
            // filter; the destination country is checked only for empty.
            if (strOficinaOrigen_p != string.Empty && strOficinaOrigen_p != "0")
            {
                SqlParameter parCodigoOficinaOri = new SqlParameter("@CODOFIORI", System.Data.SqlDbType.VarChar, 6);
                parCodigoOficinaOri.Value = strOficinaOrigen_p;
                cmd.Parameters.Add(parCodigoOficinaOri);
            }
            
            if (strPaisDestino_p != string.Empty)
            {
                SqlParameter parCodigoPaisDes = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
                parCodigoPaisDes.Value = strPaisDestino_p;
                cmd.Parameters.Add(parCodigoPaisDes);
            }
            
            if (strCiudadDestino_p != string.Empty && strCiudadDestino_p != "0")
            {
                SqlParameter parCodigoCiudadDes = new SqlParameter("@CODCIUDES", System.Data.SqlDbType.VarChar, 3);
                parCodigoCiudadDes.Value = strCiudadDestino_p;
                cmd.Parameters.Add(parCodigoCiudadDes);
            }
            
            if (intZonaDestino_p > 0)
            {
                SqlParameter parZonaDestino = new SqlParameter("@CODZONA", System.Data.SqlDbType.Int);
                parZonaDestino.Value = intZonaDestino_p;
                cmd.Parameters.Add(parZonaDestino);
            }
            
            // Here the origin city is an input filter, whereas the full constructor reads
            // @CODCIUORI back as an output.
            if (strCiudadOrigen_p != string.Empty && strCiudadOrigen_p != "0")
            {
                SqlParameter parCodigoCiudadOri = new SqlParameter("@CODCIUORI", System.Data.SqlDbType.VarChar, 3);
                parCodigoCiudadOri.Value = strCiudadOrigen_p;
                cmd.Parameters.Add(parCodigoCiudadOri);
            }
            

            conn.Open();

            int intCursor = cmd.ExecuteNonQuery();

            conn.Close();
        }

        /// <summary>
        /// Lists rates through GEN_GETLISTADOPARAMETROMANEJO and returns the first table filled.
        /// Client and send type are always sent, even when the send type is 0. Product and zone are
        /// sent only when above 0, and office and destination codes only when not empty; "0" counts
        /// as a value here.
        /// </summary>
        public static DataTable TraerListadoTarifas(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p, string strPaisDestino_p, string strCiudadDestino_p, int intZona_p)
        {            

            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection conn = objBDAcceso.GetConnectionPVentas();


            SqlDataAdapter objsqldt = new SqlDataAdapter("GEN_GETLISTADOPARAMETROMANEJO", conn);
            objsqldt.SelectCommand.CommandType = CommandType.StoredProcedure;

            DataSet objds = new DataSet();

            SqlParameter parCodigoCliente = new SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
            parCodigoCliente.Value = intCliente_p;
            objsqldt.SelectCommand.Parameters.Add(parCodigoCliente);

            if (intProducto_p > 0)
            {
                SqlParameter parCodigoProducto = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
                parCodigoProducto.Value = intProducto_p;
                objsqldt.SelectCommand.Parameters.Add(parCodigoProducto);
            }

            SqlParameter parCodigoTipoEnvio = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCodigoTipoEnvio.Value = intTipoEnvio_p;
            objsqldt.SelectCommand.Parameters.Add(parCodigoTipoEnvio);

            if (strOficinaOrigen_p != string.Empty)
            {
                SqlParameter parCodigoOficinaOri = new SqlParameter("@CODOFIORI", System.Data.SqlDbType.VarChar, 6);
                parCodigoOficinaOri.Value = strOficinaOrigen_p;
                objsqldt.SelectCommand.Parameters.Add(parCodigoOficinaOri);
            }

            if (strPaisDestino_p != string.Empty)
            {
                SqlParameter parCodigoPaisDes = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
                parCodigoPaisDes.Value = strPaisDestino_p;
                objsqldt.SelectCommand.Parameters.Add(parCodigoPaisDes);
            }

            if (strCiudadDestino_p != string.Empty)
            {
                SqlParameter parCodigoCiudadDes = new SqlParameter("@CODCIUDES", System.Data.SqlDbType.VarChar, 3);
                parCodigoCiudadDes.Value = strCiudadDestino_p;
                objsqldt.SelectCommand.Parameters.Add(parCodigoCiudadDes);
            }
            if (intZona_p > 0)
            {
                SqlParameter parZona= new SqlParameter("@CODZONA", System.Data.SqlDbType.Int);
                parZona.Value=intZona_p;
                objsqldt.SelectCommand.Parameters.Add(parZona);
            }

            // The connection is still closed, so Fill opens and closes it itself. The table is
            // named GEN_PARAMETROMANEJO, but the caller receives it by index.
            objsqldt.Fill(objds, "GEN_PARAMETROMANEJO");

            // If the procedure returns no result set, the DataSet has no tables and this index
            // throws.
            return objds.Tables[0];
        }

        /// <summary>
        /// Calls the same procedure as TraerListadoTarifas, but with the filter rules of the static
        /// Eliminar: send type is skipped when not above 0, "0" means no filter for office and both
        /// cities, and origin city can be filtered. The same arguments therefore give both
        /// procedures the same set of parameters.
        /// </summary>
        public static DataTable TraerListadoTarifasEliminar(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p, string strPaisDestino_p, string strCiudadDestino_p,string strCiudadOrigen_p,int intZona_p)
        {            
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection conn = objBDAcceso.GetConnectionPVentas();

            SqlDataAdapter objsqldt = new SqlDataAdapter("GEN_GETLISTADOPARAMETROMANEJO", conn);
            objsqldt.SelectCommand.CommandType = CommandType.StoredProcedure;

            DataSet objds = new DataSet();

            SqlParameter parCodigoCliente = new SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
            parCodigoCliente.Value = intCliente_p;
            objsqldt.SelectCommand.Parameters.Add(parCodigoCliente);

            if (intProducto_p > 0)
            {
                SqlParameter parCodigoProducto = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
                parCodigoProducto.Value = intProducto_p;
                objsqldt.SelectCommand.Parameters.Add(parCodigoProducto);
            }
            if (intTipoEnvio_p > 0)
            {
                SqlParameter parCodigoTipoEnvio = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
                parCodigoTipoEnvio.Value = intTipoEnvio_p;
                objsqldt.SelectCommand.Parameters.Add(parCodigoTipoEnvio);
            }
            if (strOficinaOrigen_p != string.Empty && strOficinaOrigen_p != "0")
            {
                SqlParameter parCodigoOficinaOri = new SqlParameter("@CODOFIORI", System.Data.SqlDbType.VarChar, 6);
                parCodigoOficinaOri.Value = strOficinaOrigen_p;
                objsqldt.SelectCommand.Parameters.Add(parCodigoOficinaOri);
            }
            
            if (strPaisDestino_p != string.Empty)
            {
                SqlParameter parCodigoPaisDes = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
                parCodigoPaisDes.Value = strPaisDestino_p;
                objsqldt.SelectCommand.Parameters.Add(parCodigoPaisDes);
            }
           
            if (strCiudadDestino_p != string.Empty && strCiudadDestino_p != "0")
            {
                SqlParameter parCodigoCiudadDes = new SqlParameter("@CODCIUDES", System.Data.SqlDbType.VarChar, 3);
                parCodigoCiudadDes.Value = strCiudadDestino_p;
                objsqldt.SelectCommand.Parameters.Add(parCodigoCiudadDes);
            }
            if (strCiudadOrigen_p != string.Empty && strCiudadOrigen_p != "0")
            {
                SqlParameter parCodigoCiudadOri = new SqlParameter("@CODCIUORI", System.Data.SqlDbType.VarChar, 3);
                parCodigoCiudadOri.Value = strCiudadOrigen_p;
                objsqldt.SelectCommand.Parameters.Add(parCodigoCiudadOri);
            }
            if (intZona_p > 0)
            {
                SqlParameter parZona = new SqlParameter("@CODZONA", System.Data.SqlDbType.Int);
                parZona.Value = intZona_p;
                objsqldt.SelectCommand.Parameters.Add(parZona);
            }

            objsqldt.Fill(objds, "GEN_PARAMETROMANEJO");

            return objds.Tables[0];
        }

        /// <summary>
        /// Checks for a rate with exactly this key through GEN_GETVALPARAMETROMANEJO. Unlike the
        /// list queries, it always sends all six arguments.
        /// </summary>
        public static bool ExisteTarifa(int intCliente_p,int intProducto_p,int intTipoEnvio_p,string strOficinaOrigen_p,string strPaisDestino_p,string strCiudadDestino_p)
        {            

            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection conn = objBDAcceso.GetConnectionPVentas();


            SqlDataAdapter objsqldt = new SqlDataAdapter("GEN_GETVALPARAMETROMANEJO", conn);
            objsqldt.SelectCommand.CommandType = CommandType.StoredProcedure;

            DataSet objds = new DataSet();

            SqlParameter parCodigoCliente = new SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
            parCodigoCliente.Value = intCliente_p;
            objsqldt.SelectCommand.Parameters.Add(parCodigoCliente);

            SqlParameter parCodigoProducto = new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            parCodigoProducto.Value = intProducto_p;
            objsqldt.SelectCommand.Parameters.Add(parCodigoProducto);

            SqlParameter parCodigoTipoEnvio = new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCodigoTipoEnvio.Value = intTipoEnvio_p;
            objsqldt.SelectCommand.Parameters.Add(parCodigoTipoEnvio);

            SqlParameter parCodigoOficinaOri = new SqlParameter("@CODOFIORI", System.Data.SqlDbType.VarChar, 6);
            parCodigoOficinaOri.Value = strOficinaOrigen_p;
            objsqldt.SelectCommand.Parameters.Add(parCodigoOficinaOri);

            SqlParameter parCodigoPaisDes = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            parCodigoPaisDes.Value = strPaisDestino_p;
            objsqldt.SelectCommand.Parameters.Add(parCodigoPaisDes);

            SqlParameter parCodigoCiudadDes = new SqlParameter("@CODCIUDES", System.Data.SqlDbType.VarChar, 3);
            parCodigoCiudadDes.Value = strCiudadDestino_p;
            objsqldt.SelectCommand.Parameters.Add(parCodigoCiudadDes);

            objsqldt.Fill(objds, "PRD_GETVALTARIFACOR");

            // Returns true only when the first returned table has at least one row; no table or an
            // empty table gives false.
            if (objds.Tables.Count > 0)
            {
                if (objds.Tables[0].Rows.Count == 0)
                    return false;
                else
                    return true;
            }
            else
                return false;
        }

        public static double PesoMaximoPermitido(int intCliente_p,string strOficinaOrigen_p,string strPaisDestino_p,string strCiudadDestino_p, int intProducto_p, int intTipoEnvio_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection conn = objBDAcceso.GetConnectionPVentas();
            

            SqlCommand cmd = new SqlCommand("GEN_PESOMAXIMOPARAMETROMANEJO", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter parCodigoCliente = new SqlParameter("@CODCLI", System.Data.SqlDbType.Int);
            parCodigoCliente.Value = intCliente_p;
            cmd.Parameters.Add(parCodigoCliente);

            SqlParameter parCodigoProducto= new SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            parCodigoProducto.Value = intProducto_p;
            cmd.Parameters.Add(parCodigoProducto);

            SqlParameter parCodigoTipoEnvio= new SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            parCodigoTipoEnvio.Value = intTipoEnvio_p;
            cmd.Parameters.Add(parCodigoTipoEnvio);

            SqlParameter parCodigoOficinaOri = new SqlParameter("@CODOFIORI", System.Data.SqlDbType.VarChar,6);
            parCodigoOficinaOri.Value = strOficinaOrigen_p;
            cmd.Parameters.Add(parCodigoOficinaOri);

            SqlParameter parCodigoPaisDes = new SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            parCodigoPaisDes.Value = strPaisDestino_p;
            cmd.Parameters.Add(parCodigoPaisDes);

            SqlParameter parCodigoCiudadDes = new SqlParameter("@CODCIUDES", System.Data.SqlDbType.VarChar, 3);
            parCodigoCiudadDes.Value = strCiudadDestino_p;
            cmd.Parameters.Add(parCodigoCiudadDes);

            SqlParameter parPesoMaximo = new SqlParameter("@PESMAX", System.Data.SqlDbType.Float);
            parPesoMaximo.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(parPesoMaximo);

            conn.Open();
            cmd.ExecuteNonQuery();
            conn.Close();

            // A null output is turned into an ApplicationException instead of being returned as a
            // weight.
            if (parPesoMaximo.Value == System.DBNull.Value)
                throw new System.ApplicationException("No existen tarifas para esta ruta-producto");
            
            // The value is converted through its string form, which uses the current culture in
            // both directions.
            return Convert.ToDouble(parPesoMaximo.Value.ToString());
        }
    }
}
