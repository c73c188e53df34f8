/*
 * Manages air carriers and the country-to-country routes assigned to them, each call using its own
 * connection from BDAcceso.GetConnectionPVentas. The integer constructor loads a carrier's name
 * and vendor id through output parameters, and Adicionar stores a new carrier and keeps the code
 * the database returns. Either way intCodigo_l is then set. Actualizar, the two route combo
 * queries, AdicionarRuta and QuitarRuta all send that code. The static methods take the code or
 * route as arguments and need no instance.
 */
using System;

using System.Data;
using System.Data.SqlClient;

using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Administracion 
{
    /// <summary>
    /// Transporte Aereo
    /// </summary>
    public class TransporteAereo
    {

        #region Variables

        private int intCodigo_l = 0;
        private string strNombre_l = "";
        /// <summary>
        /// Starts as null, unlike strNombre_l; Actualizar and Adicionar send whatever it holds.
        /// </summary>
        private string strVendorID_l;

        #endregion

        #region Propiedades

        /// <summary>
        /// Código de la linea de transporte
        /// </summary>
        public int Codigo
        {
            get { return intCodigo_l; }
            set { intCodigo_l = value; }
        }

        /// <summary>
        /// Nombre de la linea de transporte
        /// </summary>
        public string Nombre
        {
            get { return strNombre_l; }
            set { strNombre_l = value; }
        }

        /// <summary>
        /// Vendor id de la linea de transporte
        /// </summary>
        public string VendorID
        {
            get { return strVendorID_l; }
            set { strVendorID_l = value; }
        }


        #endregion

        #region Constructores

        /// <summary>
        /// Constructor con el codigo
        /// </summary>
        /// <param name="intCodigo_p"></param>
        public TransporteAereo(int intCodigo_p)
        {
            // Name and vendor id come back as VarChar output parameters. Those need a size (100
            // and 20 here) so the driver knows how much to return.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlCon = objBDAcceso.GetConnectionPVentas();
            SqlCommand sqlCmd = new SqlCommand("GEN_GETTRANSPORTEAEREO", sqlCon);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam0 = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            sqlparam0.Value = intCodigo_p;
            sqlCmd.Parameters.Add(sqlparam0);
            SqlParameter sqlparam1 = new SqlParameter("@NOMTRAAER", SqlDbType.VarChar, 100);
            sqlparam1.Direction = ParameterDirection.Output;
            sqlCmd.Parameters.Add(sqlparam1);
            SqlParameter sqlparam2 = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            sqlparam2.Direction = ParameterDirection.Output;
            sqlCmd.Parameters.Add(sqlparam2);

            // The connection is closed right after the call and before the outputs are read; the
            // output values stay on the parameter objects.
            sqlCon.Open();
            sqlCmd.ExecuteNonQuery();
            sqlCon.Close();
            // Codigo is assigned first, then the outputs are turned into text, and a NULL output
            // (DBNull) becomes "" through ToString. Any exception inside the block is swallowed,
            // which can leave Nombre at "" and VendorID at null.
            try
            {
                this.intCodigo_l = intCodigo_p;
                this.strNombre_l = sqlparam1.Value.ToString();
                this.strVendorID_l = sqlparam2.Value.ToString();
            }
            catch { }
        }

        /// <summary>
        /// Constructor vacio
        /// </summary>
        public TransporteAereo()
        {
        }

        #endregion

        #region Metodos Instancia

        /// <summary>
        /// Actualiza una linea de transporte en la base de datos
        /// </summary>
        public void Actualizar()
        {
            // Writes the current name and vendor id for the carrier in intCodigo_l; on a
            // never-loaded object that code is 0.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlCon = objBDAcceso.GetConnectionPVentas();
            SqlCommand sqlCmd = new SqlCommand("GEN_ACTUALIZARTRANSPORTEAEREO", sqlCon);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam0 = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            sqlparam0.Value = intCodigo_l;
            sqlCmd.Parameters.Add(sqlparam0);
            SqlParameter sqlparam1 = new SqlParameter("@NOMTRAAER", SqlDbType.VarChar, 100);
            sqlparam1.Value = strNombre_l;
            sqlCmd.Parameters.Add(sqlparam1);
            SqlParameter sqlparam2 = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            sqlparam2.Value = strVendorID_l;
            sqlCmd.Parameters.Add(sqlparam2);

            sqlCon.Open();
            sqlCmd.ExecuteNonQuery();
            sqlCon.Close();
        }

        /// <summary>
        /// Adiciona una linea de transporte en la base de datos
        /// </summary>
        public void Adicionar()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlCon = objBDAcceso.GetConnectionPVentas();
            SqlCommand sqlCmd = new SqlCommand("GEN_INSERTARTRANSPORTEAEREO", sqlCon);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            // The code is output only. The procedure supplies it, and it is read back after the
            // call into intCodigo_l, so the same object can then add routes.
            SqlParameter sqlparam0 = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            sqlparam0.Direction = ParameterDirection.Output;
            sqlCmd.Parameters.Add(sqlparam0);
            SqlParameter sqlparam1 = new SqlParameter("@NOMTRAAER", SqlDbType.VarChar, 100);
            sqlparam1.Value = strNombre_l;
            sqlCmd.Parameters.Add(sqlparam1);
            SqlParameter sqlparam2 = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            sqlparam2.Value = strVendorID_l;
            sqlCmd.Parameters.Add(sqlparam2);
            sqlCon.Open();
            sqlCmd.ExecuteNonQuery();
            sqlCon.Close();
            // Convert.ToInt32 turns the returned object into the code; if the procedure leaves the
            // output NULL, this conversion throws.
            this.intCodigo_l = Convert.ToInt32(sqlparam0.Value);
        }

        /// <summary>
        ///  Trae los combos de las rutas asignadas al transporte aereo
        /// </summary>
        /// <param name="strSeparador_p">Separador del combo</param>
        /// <returns></returns>
        public DataSet TraerComboRutasAsignadasTransporteAereo(string strSeparador_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlCon = objBDAcceso.GetConnectionPVentas();
            // Selects from a table-valued function with the code and separator as parameters,
            // instead of calling a stored procedure.
            string strQuery = "SELECT * FROM GEN_GETRUTASASIGTRANSPORTEAEREO";
            strQuery += "(@CODTRAAER, @SEPARADOR)";
            SqlCommand sqlCmd = new SqlCommand(strQuery, sqlCon);
            sqlCmd.CommandType = CommandType.Text;
            sqlCmd.Parameters.AddWithValue("@CODTRAAER", intCodigo_l);
            // A null separator is sent as SQL NULL; with AddWithValue, a plain null value would
            // leave the parameter out of the call.
            sqlCmd.Parameters.AddWithValue("@SEPARADOR", (object)strSeparador_p ?? DBNull.Value);
            // There is no explicit Open, because Fill opens the closed connection itself and
            // closes it again when done.
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(sqlCmd);
            DataSet objDataSet = new DataSet();
            objDataAdapter.Fill(objDataSet, "GEN_RUTASASIGTRANSPORTEAEREO");
            return objDataSet;
        }

        /// <summary>
        ///  Trae los combos de las rutas disponibles para el transporte aereo
        /// </summary>
        /// <param name="strSeparador_p">Separador del combo</param>
        /// <returns></returns>
        public DataSet TraerComboRutasDisponiblesTransporteAereo(string strSeparador_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlCon = objBDAcceso.GetConnectionPVentas();
            // Same pattern as the assigned-routes query, but against the available-routes
            // function; results go into a table named GEN_RUTASDISPTRANSPORTEAEREO.
            string strQuery = "SELECT * FROM GEN_GETRUTASDISPTRANSPORTEAEREO";
            strQuery += "(@CODTRAAER, @SEPARADOR)";
            SqlCommand sqlCmd = new SqlCommand(strQuery, sqlCon);
            sqlCmd.CommandType = CommandType.Text;
            sqlCmd.Parameters.AddWithValue("@CODTRAAER", intCodigo_l);
            sqlCmd.Parameters.AddWithValue("@SEPARADOR", (object)strSeparador_p ?? DBNull.Value);
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(sqlCmd);
            DataSet objDataSet = new DataSet();
            objDataAdapter.Fill(objDataSet, "GEN_RUTASDISPTRANSPORTEAEREO");
            return objDataSet;
        }

        /// <summary>
        /// Adiciona una ruta de un pais origen y destino
        /// </summary>
        /// <param name="strPaisOrigen_p"></param>
        /// <param name="strPaisDestino_p"></param>
        public void AdicionarRuta(string strPaisOrigen_p, string strPaisDestino_p)
        {
            // Links the route from strPaisOrigen_p to strPaisDestino_p to the carrier in
            // intCodigo_l, so the object must already hold a code. QuitarRuta takes the same three
            // values to remove the link.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlCon = objBDAcceso.GetConnectionPVentas();
            SqlCommand sqlCmd = new SqlCommand("GEN_ADICIONARRUTATRANSPORTEAEREO", sqlCon);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam0 = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            sqlparam0.Value = intCodigo_l;
            sqlCmd.Parameters.Add(sqlparam0);
            SqlParameter sqlparam1 = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            sqlparam1.Value = strPaisOrigen_p;
            sqlCmd.Parameters.Add(sqlparam1);
            SqlParameter sqlparam2 = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlparam2.Value = strPaisDestino_p;
            sqlCmd.Parameters.Add(sqlparam2);
            sqlCon.Open();
            sqlCmd.ExecuteNonQuery();
            sqlCon.Close();
        }

        /// <summary>
        /// Quita una ruta 
        /// </summary>
        /// <param name="strPaisOrigen_p"></param>
        /// <param name="strPaisDestino_p"></param>
        public void QuitarRuta(string strPaisOrigen_p, string strPaisDestino_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlCon = objBDAcceso.GetConnectionPVentas();
            SqlCommand sqlCmd = new SqlCommand("GEN_QUITARRUTATRANSPORTEAEREO", sqlCon);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam0 = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            sqlparam0.Value = intCodigo_l;
            sqlCmd.Parameters.Add(sqlparam0);
            SqlParameter sqlparam1 = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            sqlparam1.Value = strPaisOrigen_p;
            sqlCmd.Parameters.Add(sqlparam1);
            SqlParameter sqlparam2 = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlparam2.Value = strPaisDestino_p;
            sqlCmd.Parameters.Add(sqlparam2);
            sqlCon.Open();
            sqlCmd.ExecuteNonQuery();
            sqlCon.Close();
        }

        #endregion

        #region Métodos Estáticos

        /// <summary>
        /// Elimina una linea de transporte
        /// </summary>
        /// <param name="intCodigo_p"></param>
        public static void Eliminar(int intCodigo_p)
        {
            // Static because only the code is needed; no instance state is read or changed.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlCon = objBDAcceso.GetConnectionPVentas();
            SqlCommand sqlCmd = new SqlCommand("GEN_ELIMINARTRANSPORTEAEREO", sqlCon);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam0 = new SqlParameter("@CODTRAAER", SqlDbType.Int);
            sqlparam0.Value = intCodigo_p;
            sqlCmd.Parameters.Add(sqlparam0);
            sqlCon.Open();
            sqlCmd.ExecuteNonQuery();
            sqlCon.Close();
        }

        /// <summary>
        /// Trae todos los registros de transporte aereo
        /// </summary>
        /// <returns></returns>
        public static DataSet TraerListado()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlCon = objBDAcceso.GetConnectionPVentas();
            // The procedure name is passed as plain command text with no parameters, and Fill
            // opens and closes the connection itself.
            SqlDataAdapter objDataAdapter = new SqlDataAdapter("GEN_GETLISTADOTRANSPORTEAEREO", sqlCon);
            DataSet objDataSet = new DataSet();
            objDataAdapter.Fill(objDataSet, "GEN_TRANSPORTEAEREO");
            return objDataSet;
        }

        /// <summary>
        /// Trae un dataset con los datos de los transporre aereo seleccionado desde la ruta origen y destino
        /// </summary>
        /// <param name="strPaisOrigen_p"></param>
        /// <param name="strPaisDestino_p"></param>
        /// <returns></returns>
        public static DataSet TraerListado(string strPaisOrigen_p, string strPaisDestino_p)
        {
            // Lists carriers for one origin-destination route. Both listings use the table name
            // GEN_TRANSPORTEAEREO, so callers can read either result the same way.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlCon = objBDAcceso.GetConnectionPVentas();
            SqlCommand sqlCmd = new SqlCommand("GEN_GETLISTADOTRANSAEREORUTA", sqlCon);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam0 = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            sqlparam0.Value = strPaisOrigen_p;
            sqlCmd.Parameters.Add(sqlparam0);
            SqlParameter sqlparam1 = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlparam1.Value = strPaisDestino_p;
            sqlCmd.Parameters.Add(sqlparam1);
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(sqlCmd);
            DataSet objDataSet = new DataSet();
            objDataAdapter.Fill(objDataSet, "GEN_TRANSPORTEAEREO");
            return objDataSet;
            
        }

        #endregion

    }
}
