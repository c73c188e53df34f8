/*
 * Reads and writes a client's corporate rate records through stored procedures, using a connection
 * from BDAcceso.GetConnectionPVentas. An instance carries a route key (client, product, shipment
 * type, origin office, destination country and city) plus the weight, value and cost properties
 * inherited from TarifaBasica. The seven-argument constructor loads one rate into a new instance,
 * and Adicionar, Actualizar and Eliminar send the instance's current state back. The static
 * methods take the key pieces as arguments: they list rates, check whether a rate exists, read a
 * route's top weight, and delete by a partial key, sending only the filters the caller filled in.
 * Each method gets its own connection, and only the add and update run inside a transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Productos
{
    public class TarifaCorporativa : TarifaBasica
    {
        /// <summary>
        /// These fields make up the route key. Adicionar, Actualizar and the instance Eliminar read
        /// them directly and do not validate them, so set them before calling those methods. Origin
        /// country and origin city are the exception: none of the instance methods send them.
        /// </summary>
        private int intCliente_l;
        private int intProducto_l;
        private int intTipoEnvio_l;
        private string strPaisOrigen_l;
        private string strCiudadOrigen_l;
        private string strOficinaOrigen_l;
        private string strPaisDestino_l;
        private string strCiudadDestino_l;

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

        // Propiedad para guardar o traer el dato sí la tarifa corporativa es fija
        // sin importar el peso máximo. Por defecto es false
        private bool blnTarifaFija_l = false;
        /// <summary>
        /// Only Adicionar, Actualizar and the instance Eliminar send this flag. The lookup
        /// constructor never sets it, so an instance loaded that way reports false whatever the
        /// stored rate holds.
        /// </summary>
        public bool TarifaFija {
            get { return blnTarifaFija_l; }
            set { blnTarifaFija_l = value; }
        }

        /// <summary>
        /// Leaves every key field at its default (0 or null). The caller must set the key and rate
        /// properties before calling Adicionar, Actualizar or Eliminar.
        /// </summary>
        public TarifaCorporativa()
        { }

        //TraerTarifa
        public TarifaCorporativa(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p,
                                 string strPaisDestino_p, string strCiudadDestino_p, double dblPesoMaximo_p)
        {
            // Copies the key into the instance and then calls PRD_GETTARIFACOR. Seven values go
            // in. The unit value, additional-fraction value, remarks, origin country and origin
            // city come back as output parameters and are copied into the properties once the call
            // ends.
            intCliente_l = intCliente_p;
            intProducto_l = intProducto_p;
            intTipoEnvio_l = intTipoEnvio_p;
            strOficinaOrigen_l = strOficinaOrigen_p;
            strPaisDestino_l = strPaisDestino_p;
            strCiudadDestino_l = strCiudadDestino_p;
            // Sets the inherited property before the query runs. It ends up with the same number
            // again at the end of the constructor.
            PesoMaximo = dblPesoMaximo_p;

            // A fresh connection is requested for this call alone. It is opened just before
            // execution and closed right after.
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlCommand cmdBD = new SqlCommand("PRD_GETTARIFACOR", cnnBD);
            cmdBD.CommandType = CommandType.StoredProcedure;

            SqlParameter spmCliente = new SqlParameter("@CODCLI", SqlDbType.Int);
            spmCliente.Value = intCliente_p;
            cmdBD.Parameters.Add(spmCliente);

            SqlParameter spmProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
            spmProducto.Value = intProducto_p;
            cmdBD.Parameters.Add(spmProducto);

            SqlParameter spmTipoEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            spmTipoEnvio.Value = intTipoEnvio_p;
            cmdBD.Parameters.Add(spmTipoEnvio);

            // The office code is sized to 6 characters and the destination codes to 3.
            // SqlParameter truncates longer input strings to the declared Size, so a longer value
            // is cut rather than rejected.
            SqlParameter spmOficinaOrigen = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            spmOficinaOrigen.Value = strOficinaOrigen_p;
            cmdBD.Parameters.Add(spmOficinaOrigen);

            SqlParameter spmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            spmPaisDestino.Value = strPaisDestino_p;
            cmdBD.Parameters.Add(spmPaisDestino);

            SqlParameter spmCiudadDestino = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            spmCiudadDestino.Value = strCiudadDestino_p;
            cmdBD.Parameters.Add(spmCiudadDestino);

            SqlParameter spmPesoMaximo = new SqlParameter("@PESMAX", SqlDbType.Float);
            spmPesoMaximo.Value = dblPesoMaximo_p;
            cmdBD.Parameters.Add(spmPesoMaximo);

            // Output parameters have no input value. The procedure writes them, and ADO.NET copies
            // their values back into these parameter objects when ExecuteNonQuery returns.
            SqlParameter spmValorUnidad = new SqlParameter("@VALUNI", SqlDbType.Float);
            spmValorUnidad.Direction = ParameterDirection.Output;
            cmdBD.Parameters.Add(spmValorUnidad);

            SqlParameter spmValorFraccionAdicional = new SqlParameter("@VALUNIADI", SqlDbType.Float);
            spmValorFraccionAdicional.Direction = ParameterDirection.Output;
            cmdBD.Parameters.Add(spmValorFraccionAdicional);

            SqlParameter spmObservaciones = new SqlParameter("@OBSTAR", SqlDbType.VarChar, 100);
            spmObservaciones.Direction = ParameterDirection.Output;
            cmdBD.Parameters.Add(spmObservaciones);

            // Output VarChar parameters need a Size, and here it is 3. A longer origin code
            // returned by the procedure would come back truncated to 3 characters.
            SqlParameter spmPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            spmPaisOrigen.Direction = ParameterDirection.Output;
            cmdBD.Parameters.Add(spmPaisOrigen);

            SqlParameter spmCiudadOrigen = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            spmCiudadOrigen.Direction = ParameterDirection.Output;
            cmdBD.Parameters.Add(spmCiudadOrigen);

            // If ExecuteNonQuery throws, Close is not reached here, and the exception leaves the
            // constructor without setting any output-derived property.
            cnnBD.Open();
            cmdBD.ExecuteNonQuery();
            cnnBD.Close();

            // Output values stay readable on the parameter objects after the connection is closed,
            // which is why they are read only now. A DBNull output becomes an empty string through
            // ToString.
            this.PaisOrigen = spmPaisOrigen.Value.ToString();
            this.CiudadOrigen = spmCiudadOrigen.Value.ToString();
            // @PESMAX is an input-direction parameter, so its Value is still dblPesoMaximo_p. For
            // example, 5.5 becomes "5.5" and then 5.5 again under the same culture.
            this.PesoMaximo = Convert.ToDouble(spmPesoMaximo.Value.ToString());
            this.ValorUnidad = Convert.ToDouble(spmValorUnidad.Value.ToString());
            this.ValorFraccionAdicional = Convert.ToDouble(spmValorFraccionAdicional.Value.ToString());
            this.Observaciones = spmObservaciones.Value.ToString();
        }

        //Insertar
        public void Adicionar()
        {
            // Inserts the instance's current state with PRD_INSERTARTARIFACOR. It sends the key,
            // maximum weight, sale values, cost values, remarks and the fixed-rate flag. Origin
            // country and city are not sent.
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlCommand cmdBD = new SqlCommand("PRD_INSERTARTARIFACOR", cnnBD);
            cmdBD.CommandType = CommandType.StoredProcedure;

            SqlParameter spmCliente = new SqlParameter("@CODCLI", SqlDbType.Int);
            spmCliente.Value = intCliente_l;
            cmdBD.Parameters.Add(spmCliente);

            SqlParameter spmProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
            spmProducto.Value = intProducto_l;
            cmdBD.Parameters.Add(spmProducto);

            SqlParameter spmTipoEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            spmTipoEnvio.Value = intTipoEnvio_l;
            cmdBD.Parameters.Add(spmTipoEnvio);

            SqlParameter spmOficinaOrigen = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            spmOficinaOrigen.Value = strOficinaOrigen_l;
            cmdBD.Parameters.Add(spmOficinaOrigen);

            SqlParameter spmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            spmPaisDestino.Value = strPaisDestino_l;
            cmdBD.Parameters.Add(spmPaisDestino);

            SqlParameter spmCiudadDestino = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            spmCiudadDestino.Value = strCiudadDestino_l;
            cmdBD.Parameters.Add(spmCiudadDestino);

            SqlParameter spmPesoMaximo = new SqlParameter("@PESMAX", SqlDbType.Float);
            spmPesoMaximo.Value = this.PesoMaximo;
            cmdBD.Parameters.Add(spmPesoMaximo);

            SqlParameter spmValorUnidad = new SqlParameter("@VALUNI", SqlDbType.Float);
            spmValorUnidad.Value = this.ValorUnidad;
            cmdBD.Parameters.Add(spmValorUnidad);

            SqlParameter spmValorFraccionAdicional = new SqlParameter("@VALUNIADI", SqlDbType.Float);
            spmValorFraccionAdicional.Value = this.ValorFraccionAdicional;
            cmdBD.Parameters.Add(spmValorFraccionAdicional);
            
            // Only the insert sends the two cost values. Actualizar leaves them out, so an update
            // does not pass costs to its procedure.
            SqlParameter spmCostoUnidad = new SqlParameter("@COSTOUNI", SqlDbType.Float);
            spmCostoUnidad.Value = this.CostoUnidad;
            cmdBD.Parameters.Add(spmCostoUnidad);

            SqlParameter spmCostoFraccionAdicional = new SqlParameter("@COSTOUNIADI", SqlDbType.Float);
            spmCostoFraccionAdicional.Value = this.CostoFraccionAdicional;
            cmdBD.Parameters.Add(spmCostoFraccionAdicional);

            SqlParameter spmObservaciones = new SqlParameter("@OBSTAR", SqlDbType.VarChar, 100);
            spmObservaciones.Value = this.Observaciones;
            cmdBD.Parameters.Add(spmObservaciones);

            // Parámetro para saber si la tarifa corporativa es fija o no
            // sin importar el peso máximo
            SqlParameter spmTarifaFija = new SqlParameter("@TARIFAFIJA", SqlDbType.VarChar, 100);
            // The bool is assigned to a parameter declared as VarChar of length 100, so ADO.NET
            // converts it before sending.
            spmTarifaFija.Value = blnTarifaFija_l;
            cmdBD.Parameters.Add(spmTarifaFija);

            cnnBD.Open();
            // The transaction has to begin on an open connection, so it comes after Open.
            SqlTransaction trnBD = cnnBD.BeginTransaction();
            // SqlCommand refuses to run on a connection that has a pending local transaction
            // unless the command is enlisted in that transaction. Removing this line makes
            // ExecuteNonQuery throw InvalidOperationException.
            cmdBD.Transaction = trnBD;

            try
            {
                // There is just one statement, so the transaction only makes the procedure's own
                // changes commit or roll back as a unit.
                cmdBD.ExecuteNonQuery();

                trnBD.Commit();
                cnnBD.Close();
            }
            catch (Exception e)
            {
                // Rolls back first, while the connection is still open, then closes it. After that
                // the original exception goes back to the caller.
                trnBD.Rollback();
                cnnBD.Close();
                throw e;
            }
        }

        //Modificar
        public void Actualizar()
        {
            // Updates the stored rate that matches the instance's key through
            // PRD_ACTUALIZARTARIFACOR. It sends the same fields as Adicionar except the two cost
            // values. The transaction, commit and rollback work exactly as in Adicionar.
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlCommand cmdBD = new SqlCommand("PRD_ACTUALIZARTARIFACOR", cnnBD);
            cmdBD.CommandType = CommandType.StoredProcedure;

            SqlParameter spmCliente = new SqlParameter("@CODCLI", SqlDbType.Int);
            spmCliente.Value = intCliente_l;
            cmdBD.Parameters.Add(spmCliente);

            SqlParameter spmProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
            spmProducto.Value = intProducto_l;
            cmdBD.Parameters.Add(spmProducto);

            SqlParameter spmTipoEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            spmTipoEnvio.Value = intTipoEnvio_l;
            cmdBD.Parameters.Add(spmTipoEnvio);

            SqlParameter spmOficinaOrigen = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            spmOficinaOrigen.Value = strOficinaOrigen_l;
            cmdBD.Parameters.Add(spmOficinaOrigen);

            SqlParameter spmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            spmPaisDestino.Value = strPaisDestino_l;
            cmdBD.Parameters.Add(spmPaisDestino);

            SqlParameter spmCiudadDestino = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            spmCiudadDestino.Value = strCiudadDestino_l;
            cmdBD.Parameters.Add(spmCiudadDestino);

            SqlParameter spmPesoMaximo = new SqlParameter("@PESMAX", SqlDbType.Float);
            spmPesoMaximo.Value = this.PesoMaximo;
            cmdBD.Parameters.Add(spmPesoMaximo);

            SqlParameter spmValorUnidad = new SqlParameter("@VALUNI", SqlDbType.Float);
            spmValorUnidad.Value = this.ValorUnidad;
            cmdBD.Parameters.Add(spmValorUnidad);

            SqlParameter spmValorFraccionAdicional = new SqlParameter("@VALUNIADI", SqlDbType.Float);
            spmValorFraccionAdicional.Value = this.ValorFraccionAdicional;
            cmdBD.Parameters.Add(spmValorFraccionAdicional);

            SqlParameter spmObservaciones = new SqlParameter("@OBSTAR", SqlDbType.VarChar, 100);
            spmObservaciones.Value = this.Observaciones;
            cmdBD.Parameters.Add(spmObservaciones);

            // Parámetro para saber si la tarifa corporativa es fija o no
            // sin importar el peso máximo
            SqlParameter spmTarifaFija = new SqlParameter("@TARIFAFIJA", SqlDbType.VarChar, 100);
            spmTarifaFija.Value = blnTarifaFija_l;
            cmdBD.Parameters.Add(spmTarifaFija);

            // As in Adicionar, the command must be enlisted in the transaction begun on this
            // connection, or execution is refused.
            cnnBD.Open();
            SqlTransaction trnBD = cnnBD.BeginTransaction();
            cmdBD.Transaction = trnBD;

            try
            {
                cmdBD.ExecuteNonQuery();

                trnBD.Commit();
                cnnBD.Close();
            }
            catch (Exception e)
            {
                trnBD.Rollback();
                cnnBD.Close();
                throw e;
            }
        }

        //Eliminar
        public void Eliminar()
        {
            // Deletes through PRD_ELIMINARTARIFACOR, identifying the row by the key fields plus
            // maximum weight and the fixed-rate flag. Value and remark properties are not sent.
            // Unlike the add and update, this call runs without an explicit transaction.
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlCommand cmdBD = new SqlCommand("PRD_ELIMINARTARIFACOR", cnnBD);
            cmdBD.CommandType = CommandType.StoredProcedure;

            SqlParameter spmCliente = new SqlParameter("@CODCLI", SqlDbType.Int);
            spmCliente.Value = intCliente_l;
            cmdBD.Parameters.Add(spmCliente);

            SqlParameter spmProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
            spmProducto.Value = intProducto_l;
            cmdBD.Parameters.Add(spmProducto);

            SqlParameter spmTipoEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            spmTipoEnvio.Value = intTipoEnvio_l;
            cmdBD.Parameters.Add(spmTipoEnvio);

            SqlParameter spmOficinaOrigen = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            spmOficinaOrigen.Value = strOficinaOrigen_l;
            cmdBD.Parameters.Add(spmOficinaOrigen);

            SqlParameter spmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            spmPaisDestino.Value = strPaisDestino_l;
            cmdBD.Parameters.Add(spmPaisDestino);

            SqlParameter spmCiudadDestino = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            spmCiudadDestino.Value = strCiudadDestino_l;
            cmdBD.Parameters.Add(spmCiudadDestino);

            SqlParameter spmPesoMaximo = new SqlParameter("@PESMAX", SqlDbType.Float);
            spmPesoMaximo.Value = this.PesoMaximo;
            cmdBD.Parameters.Add(spmPesoMaximo);

            // Parámetro para saber si la tarifa corporativa es fija o no
            // sin importar el peso máximo
            SqlParameter spmTarifaFija = new SqlParameter("@TARIFAFIJA", SqlDbType.VarChar, 100);
            spmTarifaFija.Value = blnTarifaFija_l;
            cmdBD.Parameters.Add(spmTarifaFija);

            // If ExecuteNonQuery throws here, the exception propagates before Close runs.
            cnnBD.Open();
            cmdBD.ExecuteNonQuery();
            cnnBD.Close();
        }

        //Eliminar
        public static void Eliminar(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p, string strPaisDestino_p, string strCiudadDestino_p, string strCiudadOrigen_p)
        {
            // Deletes through PRD_ELIMINARRANGOTARIFACOR using a partial key. Only the client is
            // mandatory. Every other argument is added as a parameter only when it holds a real
            // value, so one call can cover several routes at once. The filter rules match
            // TraerListadoTarifasEliminar, so that method can be used to preview what this call
            // will remove.
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlCommand cmdBD = new SqlCommand("PRD_ELIMINARRANGOTARIFACOR", cnnBD);
            cmdBD.CommandType = CommandType.StoredProcedure;

            SqlParameter spmCliente = new SqlParameter("@CODCLI", SqlDbType.Int);
            spmCliente.Value = intCliente_p;
            cmdBD.Parameters.Add(spmCliente);

            SqlParameter spmProducto;
            // A product of zero or less means "no product filter", and @CODPRD is then not sent at
            // all. If the procedure has no default for an omitted parameter, SQL Server rejects
            // the call.
            if(intProducto_p > 0)
            {
                spmProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
                spmProducto.Value = intProducto_p;
                cmdBD.Parameters.Add(spmProducto);
            }

            if(intTipoEnvio_p > 0)
            {
                SqlParameter spmTipoEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
                spmTipoEnvio.Value = intTipoEnvio_p;
                cmdBD.Parameters.Add(spmTipoEnvio);
            }

            // The office filter is skipped both for an empty string and for "0", which lets a
            // selection such as "all offices" pass through as "0".
            if(strOficinaOrigen_p != string.Empty && strOficinaOrigen_p != "0")
            {
                SqlParameter spmOficinaOrigen = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
                spmOficinaOrigen.Value = strOficinaOrigen_p;
                cmdBD.Parameters.Add(spmOficinaOrigen);
            }

            // The destination country is dropped only when empty. "0" is not treated as a blank
            // here and would be sent as a real country code.
            if(strPaisDestino_p != string.Empty)
            {
                SqlParameter spmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                spmPaisDestino.Value = strPaisDestino_p;
                cmdBD.Parameters.Add(spmPaisDestino);
            }

            // For example, with ("", "0", "XYZ") for office, destination city and origin city,
            // only @CODCIUORI is added among the three.
            if(strCiudadDestino_p != string.Empty && strCiudadDestino_p != "0")
            {
                SqlParameter spmCiudadDestino = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
                spmCiudadDestino.Value = strCiudadDestino_p;
                cmdBD.Parameters.Add(spmCiudadDestino);
            }

            if(strCiudadOrigen_p != string.Empty && strCiudadOrigen_p != "0")
            {
                SqlParameter spmCiudadOrigen = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
                spmCiudadOrigen.Value = strCiudadOrigen_p;
                cmdBD.Parameters.Add(spmCiudadOrigen);
            }

            // ExecuteNonQuery returns the number of rows affected, which this method keeps in a
            // local variable. The method itself returns nothing.
            cnnBD.Open();
            int intRegistrosAfectados = cmdBD.ExecuteNonQuery();
            cnnBD.Close();
        }

        public static DataTable TraerListadoTarifas(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p,
                                                    string strPaisDestino_p, string strCiudadDestino_p)
        {
            // Lists rates through PRD_GETLISTADOTARIFASCOR. Its filter rules are looser than those
            // of TraerListadoTarifasEliminar, which calls the same procedure.
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            // Fill opens and closes the connection on its own when it finds it closed, so this
            // method never calls Open or Close.
            SqlDataAdapter dadBD = new SqlDataAdapter("PRD_GETLISTADOTARIFASCOR", cnnBD);
            dadBD.SelectCommand.CommandType = CommandType.StoredProcedure;

            DataSet dstBD = new DataSet();

            SqlParameter spmCliente = new SqlParameter("@CODCLI", SqlDbType.Int);
            spmCliente.Value = intCliente_p;
            dadBD.SelectCommand.Parameters.Add(spmCliente);

            // Product is optional and is skipped when it is zero or less.
            if(intProducto_p > 0)
            {
                SqlParameter spmProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
                spmProducto.Value = intProducto_p;
                dadBD.SelectCommand.Parameters.Add(spmProducto);
            }

            // The shipment type is always sent, even when it is zero. This differs from
            // TraerListadoTarifasEliminar, which omits it for values of zero or less.
            SqlParameter spmTipoEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            spmTipoEnvio.Value = intTipoEnvio_p;
            dadBD.SelectCommand.Parameters.Add(spmTipoEnvio);

            // Here only an empty office code or destination city is skipped. A "0" is sent as a
            // real code, whereas the delete variants treat "0" as no filter.
            if(strOficinaOrigen_p != string.Empty)
            {
                SqlParameter spmOficinaOrigen = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
                spmOficinaOrigen.Value = strOficinaOrigen_p;
                dadBD.SelectCommand.Parameters.Add(spmOficinaOrigen);
            }

            if(strPaisDestino_p != string.Empty)
            {
                SqlParameter spmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                spmPaisDestino.Value = strPaisDestino_p;
                dadBD.SelectCommand.Parameters.Add(spmPaisDestino);
            }

            if(strCiudadDestino_p != string.Empty)
            {
                SqlParameter spmCiudadDestino = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
                spmCiudadDestino.Value = strCiudadDestino_p;
                dadBD.SelectCommand.Parameters.Add(spmCiudadDestino);
            }

            // The table is named PRD_TARIFASCOR, but the first table is returned by index. If the
            // procedure produced no result set, Tables[0] would throw.
            dadBD.Fill(dstBD, "PRD_TARIFASCOR");
            return dstBD.Tables[0];
        }

        //Eliminar
        public static DataTable TraerListadoTarifasEliminar(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p, string strPaisDestino_p, string strCiudadDestino_p, string strCiudadOrigen_p)
        {
            // Uses the same listing procedure as TraerListadoTarifas but applies the filter rules
            // of the static Eliminar. That includes the origin city, and a "0" for office or city
            // counts as no filter. For example, (5, 0, 2, "0", "ABC", "", "XYZ") sends @CODCLI=5,
            // @CODTIPENV=2, @CODPAIDES="ABC" and @CODCIUORI="XYZ" only.
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlDataAdapter dadBD = new SqlDataAdapter("PRD_GETLISTADOTARIFASCOR", cnnBD);
            dadBD.SelectCommand.CommandType = CommandType.StoredProcedure;

            DataSet dstBD = new DataSet();

            SqlParameter spmCliente = new SqlParameter("@CODCLI", SqlDbType.Int);
            spmCliente.Value = intCliente_p;
            dadBD.SelectCommand.Parameters.Add(spmCliente);

            if (intProducto_p > 0)
            {
                SqlParameter spmProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
                spmProducto.Value = intProducto_p;
                dadBD.SelectCommand.Parameters.Add(spmProducto);
            }

            // Unlike TraerListadoTarifas, the shipment type is dropped when it is zero or less.
            if (intTipoEnvio_p > 0)
            {
                SqlParameter spmTipoEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
                spmTipoEnvio.Value = intTipoEnvio_p;
                dadBD.SelectCommand.Parameters.Add(spmTipoEnvio);
            }

            if (strOficinaOrigen_p != string.Empty && strOficinaOrigen_p != "0")
            {
                SqlParameter spmOficinaOrigen = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
                spmOficinaOrigen.Value = strOficinaOrigen_p;
                dadBD.SelectCommand.Parameters.Add(spmOficinaOrigen);
            }

            if (strPaisDestino_p != string.Empty)
            {
                SqlParameter spmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                spmPaisDestino.Value = strPaisDestino_p;
                dadBD.SelectCommand.Parameters.Add(spmPaisDestino);
            }

            if (strCiudadDestino_p != string.Empty && strCiudadDestino_p != "0")
            {
                SqlParameter spmCiudadDestino = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
                spmCiudadDestino.Value = strCiudadDestino_p;
                dadBD.SelectCommand.Parameters.Add(spmCiudadDestino);
            }

            if (strCiudadOrigen_p != string.Empty && strCiudadOrigen_p != "0")
            {
                SqlParameter spmCiudadOrigen = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
                spmCiudadOrigen.Value = strCiudadOrigen_p;
                dadBD.SelectCommand.Parameters.Add(spmCiudadOrigen);
            }

            // As in TraerListadoTarifas, the first result set is returned, and Fill manages the
            // connection.
            dadBD.Fill(dstBD, "PRD_TARIFASCOR");
            return dstBD.Tables[0];
        }

        // Trae los datos de las tarifas fijas
        public static DataTable TraerListadoTarifasFijas(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p,
                                                    string strPaisDestino_p, string strCiudadDestino_p)
        {
            // Lists fixed rates through PRD_GETLISTADOTARIFASCORFIJA. There are no optional
            // filters here: all six arguments are always sent, including zeros and empty strings.
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();
            
            SqlDataAdapter dadBD = new SqlDataAdapter("PRD_GETLISTADOTARIFASCORFIJA", cnnBD);
            dadBD.SelectCommand.CommandType = CommandType.StoredProcedure;

            DataSet dstBD = new DataSet();

            SqlParameter spmCliente = new SqlParameter("@CODCLI", SqlDbType.Int);
            spmCliente.Value = intCliente_p;
            dadBD.SelectCommand.Parameters.Add(spmCliente);

            SqlParameter spmProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
            spmProducto.Value = intProducto_p;
            dadBD.SelectCommand.Parameters.Add(spmProducto);

            SqlParameter spmTipoEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            spmTipoEnvio.Value = intTipoEnvio_p;
            dadBD.SelectCommand.Parameters.Add(spmTipoEnvio);

            SqlParameter spmOficinaOrigen = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            spmOficinaOrigen.Value = strOficinaOrigen_p;
            dadBD.SelectCommand.Parameters.Add(spmOficinaOrigen);

            SqlParameter spmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            spmPaisDestino.Value = strPaisDestino_p;
            dadBD.SelectCommand.Parameters.Add(spmPaisDestino);

            SqlParameter spmCiudadDestino = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            spmCiudadDestino.Value = strCiudadDestino_p;
            dadBD.SelectCommand.Parameters.Add(spmCiudadDestino);

            dadBD.Fill(dstBD, "PRD_TARIFASCOR");
            return dstBD.Tables[0];
        }

        public static bool ExisteTarifa(int intCliente_p, int intProducto_p, int intTipoEnvio_p, string strOficinaOrigen_p,
                                        string strPaisDestino_p, string strCiudadDestino_p, double dblPesoMaximo_p)
        {
            // Runs PRD_GETVALTARIFACOR with the full key and the maximum weight. The method
            // answers with whether the first result set holds any row, so it never reads column
            // values.
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlDataAdapter dadBD = new SqlDataAdapter("PRD_GETVALTARIFACOR", cnnBD);
            dadBD.SelectCommand.CommandType = CommandType.StoredProcedure;

            DataSet dstBD = new DataSet();

            SqlParameter spmCliente = new SqlParameter("@CODCLI", SqlDbType.Int);
            spmCliente.Value = intCliente_p;
            dadBD.SelectCommand.Parameters.Add(spmCliente);

            SqlParameter spmProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
            spmProducto.Value = intProducto_p;
            dadBD.SelectCommand.Parameters.Add(spmProducto);

            SqlParameter spmTipoEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            spmTipoEnvio.Value = intTipoEnvio_p;
            dadBD.SelectCommand.Parameters.Add(spmTipoEnvio);

            SqlParameter spmOficinaOrigen = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            spmOficinaOrigen.Value = strOficinaOrigen_p;
            dadBD.SelectCommand.Parameters.Add(spmOficinaOrigen);

            SqlParameter spmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            spmPaisDestino.Value = strPaisDestino_p;
            dadBD.SelectCommand.Parameters.Add(spmPaisDestino);

            SqlParameter spmCiudadDestino = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            spmCiudadDestino.Value = strCiudadDestino_p;
            dadBD.SelectCommand.Parameters.Add(spmCiudadDestino);

            SqlParameter spmPesoMaximo = new SqlParameter("@PESMAX", SqlDbType.Float);
            spmPesoMaximo.Value = dblPesoMaximo_p;
            dadBD.SelectCommand.Parameters.Add(spmPesoMaximo);

            // Fill manages opening and closing the connection itself.
            dadBD.Fill(dstBD, "PRD_GETVALTARIFACOR");

            // A procedure that returns no result set leaves the DataSet without tables. That case
            // is treated as "does not exist" instead of failing on Tables[0].
            if (dstBD.Tables.Count > 0)
            {
                if (dstBD.Tables[0].Rows.Count == 0)
                    return false;
                else
                    return true;
            }
            else
                return false;
        }

        public static double PesoMaximoPermitido(int intCliente_p, string strOficinaOrigen_p, string strPaisDestino_p, string strCiudadDestino_p, 
                                                 int intProducto_p, int intTipoEnvio_p)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection cnnBD = objBD.GetConnectionPVentas();

            SqlCommand cmdBD = new SqlCommand("PRD_PESOMAXIMOTARIFACOR", cnnBD);
            cmdBD.CommandType = CommandType.StoredProcedure;

            SqlParameter spmCliente = new SqlParameter("@CODCLI", SqlDbType.Int);
            spmCliente.Value = intCliente_p;
            cmdBD.Parameters.Add(spmCliente);

            SqlParameter spmProducto = new SqlParameter("@CODPRD", SqlDbType.Int);
            spmProducto.Value = intProducto_p;
            cmdBD.Parameters.Add(spmProducto);

            SqlParameter spmTipoEnvio = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            spmTipoEnvio.Value = intTipoEnvio_p;
            cmdBD.Parameters.Add(spmTipoEnvio);

            SqlParameter spmOficinaOrigen = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            spmOficinaOrigen.Value = strOficinaOrigen_p;
            cmdBD.Parameters.Add(spmOficinaOrigen);

            SqlParameter spmPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            spmPaisDestino.Value = strPaisDestino_p;
            cmdBD.Parameters.Add(spmPaisDestino);

            SqlParameter spmCiudadDestino = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            spmCiudadDestino.Value = strCiudadDestino_p;
            cmdBD.Parameters.Add(spmCiudadDestino);

            // Declared as output only, so no weight is sent in. The procedure supplies the value.
            SqlParameter spmPesoMaximo = new SqlParameter("@PESMAX", SqlDbType.Float);
            spmPesoMaximo.Direction = ParameterDirection.Output;
            cmdBD.Parameters.Add(spmPesoMaximo);

            // If ExecuteNonQuery throws, the exception propagates before Close runs.
            cnnBD.Open();
            cmdBD.ExecuteNonQuery();
            cnnBD.Close();

            // A DBNull output means no rate matched. The method throws ApplicationException rather
            // than returning 0, so callers must catch it to handle routes that have no rates.
            if (spmPesoMaximo.Value == DBNull.Value)
                throw new ApplicationException("No existen tarifas para esta ruta-producto");

            // A non-null output goes through ToString and back to double under the current
            // culture. For example, 30 becomes "30" and then 30.0.
            return Convert.ToDouble(spmPesoMaximo.Value.ToString());
        }
    }
}
