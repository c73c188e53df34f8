/*
 * Reads and rewrites the list of items stored for an office and content code, and also offers city
 * lookups and a most-used-products query. Each of these calls a database procedure on the
 * connection returned by BDAcceso.GetConnectionPVentas. The loading constructor fills
 * ContenidoData under the table name CONTENIDO, and Insertar reads rows back from that same table
 * name, so a loaded object can be edited and saved. Saving goes through Actualizar, which opens
 * one transaction and calls Eliminar and then Insertar on it, keyed by the Oficina and Guia
 * properties. The city methods share no state with the content fields; each opens its own
 * connection and returns a DataSet or a filtered or sorted DataView.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Administracion
{
    public class Contenido
    {
        /// <summary>
        /// Set by the ContenidoData constructor, the loading constructor or ContenidoGuia; Insertar
        /// expects it to hold a CONTENIDO table with PRODUCTO, CANTIDAD, VALOR_UNITARIO and
        /// VALOR_TOTAL columns.
        /// </summary>
        private ContenidoData contenido_l;
        /// <summary>
        /// Office and content codes that Actualizar and Insertar use as the key; no constructor
        /// sets them, so callers assign Oficina and Guia before saving.
        /// </summary>
        private string oficina_l;
        private string guia_l;

        public ContenidoData ContenidoGuia
        {
            get
            {
                return contenido_l;
            }
            set
            {
                contenido_l = value;
            }
        }
        public string Oficina
        {
            get
            {
                return oficina_l;
            }
            set
            {
                oficina_l = value;
            }
        }
        public string Guia
        {
            get
            {
                return guia_l;
            }
            set
            {
                guia_l = value;
            }
        }

        public Contenido() { }
        public Contenido(ContenidoData datos)
        {
            contenido_l = datos;
        }

        /// <summary>
        /// Trae la contenido de la guia o del producto
        /// </summary>
        /// <param name="strCODOFI_p">Oficina</param>
        /// <param name="strCONGUI_p">Codigo del contenido</param>
        public Contenido(string strCODOFI_p, string strCONGUI_p)
        {
            // Loads the items for one office and content code; Oficina and Guia are not set here,
            // so a caller that later saves must assign them to the same codes.
            BDAcceso objBDAcceso_t = new BDAcceso();
            SqlConnection objCon_t = objBDAcceso_t.GetConnectionPVentas();
            SqlCommand objCommand_t = new SqlCommand("ENV_GETCONTENIDOGUIA", objCon_t);
            objCommand_t.CommandType = CommandType.StoredProcedure;
            SqlParameter objCODOFI_p = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objCODOFI_p.Value = strCODOFI_p;
            objCommand_t.Parameters.Add(objCODOFI_p);
            SqlParameter objCONGUI_p = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objCONGUI_p.Value = strCONGUI_p;
            objCommand_t.Parameters.Add(objCONGUI_p);
            // The connection is opened before Fill, so the adapter leaves it open and the explicit
            // Close afterwards is what releases it.
            objCon_t.Open();
            SqlDataAdapter objSqlData_t = new SqlDataAdapter(objCommand_t);
            // A fresh object replaces any earlier one, and CONTENIDO is the table name Insertar
            // iterates over.
            contenido_l = new ContenidoData();
            objSqlData_t.Fill(contenido_l, "CONTENIDO");
            objCon_t.Close();
        }

        /// <summary>
        /// Actualiza la contenido
        /// </summary>
        public void Actualizar()
        {
            // Replaces the stored items as a whole: all rows for Oficina and Guia are deleted,
            // then every row of the CONTENIDO table is inserted, inside one transaction.
            BDAcceso objBDAcceso_t = new BDAcceso();
            SqlConnection objCon_t = objBDAcceso_t.GetConnectionPVentas();
            objCon_t.Open();
            SqlTransaction objTransaction_t = objCon_t.BeginTransaction();

            try
            {
                // Delete runs first so the inserts do not sit next to old rows; if any insert
                // fails, the rollback also restores the deleted rows.
                this.Eliminar(objTransaction_t, oficina_l, guia_l);
                Insertar(objTransaction_t);

                objTransaction_t.Commit();
            }
            catch (Exception)
            {
                // Any failure, including a parse error in Insertar, undoes both steps before the
                // exception is rethrown with its original stack.
                objTransaction_t.Rollback();
                throw;
            }
            finally
            {
                // Runs after commit or rollback, closing the connection either way.
                objCon_t.Close();
            }
        }

        /// <summary>
        /// Elimina la contenido de las guias o del producto
        /// </summary>
        /// <param name="objTransaction_t">Objeto de transaccion</param>
        /// <param name="strCODOFI_p">Oficina</param>
        /// <param name="strCONGUI_p">Codigo del contenido</param>
        public void Eliminar(SqlTransaction objTransaction_t,string strCODOFI_p, string strCONGUI_p)
        {
            // Takes its codes as arguments rather than from the fields, and needs a live
            // transaction because the command runs on that transaction's connection.
            SqlCommand objCommand_t = new SqlCommand("ENV_ELIMINARCONTENIDOGUIA", objTransaction_t.Connection);
            objCommand_t.Transaction = objTransaction_t;
            objCommand_t.CommandType = CommandType.StoredProcedure;
            SqlParameter objODOFI_p = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objODOFI_p.Value = strCODOFI_p;
            objCommand_t.Parameters.Add(objODOFI_p);
            SqlParameter objCONGUI_p = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objCONGUI_p.Value = strCONGUI_p;
            objCommand_t.Parameters.Add(objCONGUI_p);
            objCommand_t.ExecuteNonQuery();
        }

        /// <summary>
        /// Inserta la contenido de la guia o del producto
        /// </summary>
        public void Insertar(SqlTransaction objTransaction_t)
        {
            // Needs an open transaction; the key comes from the fields oficina_l and guia_l, not
            // from arguments.
            SqlCommand objCommand_t = new SqlCommand("ENV_INSERTARCONTENIDOGUIA", objTransaction_t.Connection);
            objCommand_t.Transaction = objTransaction_t;
            objCommand_t.CommandType = CommandType.StoredProcedure;
            SqlParameter objODOFI_p = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objODOFI_p.Value = oficina_l;
            objCommand_t.Parameters.Add(objODOFI_p);
            SqlParameter objCONGUI_p = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objCONGUI_p.Value = guia_l;
            objCommand_t.Parameters.Add(objCONGUI_p);
            // The four item parameters are created once without values and refilled for each row,
            // so one command is reused for the whole table.
            SqlParameter objPRODUCTO_p = new SqlParameter("@PRODUCTO", SqlDbType.VarChar, 255);
            objCommand_t.Parameters.Add(objPRODUCTO_p);
            SqlParameter objCANTIDAD_p = new SqlParameter("@CANTIDAD", SqlDbType.Int);
            objCommand_t.Parameters.Add(objCANTIDAD_p);
            SqlParameter objVALOR_UNITARIO_p = new SqlParameter("@VALOR_UNITARIO", SqlDbType.Money);
            objCommand_t.Parameters.Add(objVALOR_UNITARIO_p);
            SqlParameter objVALOR_TOTAL_p = new SqlParameter("@VALOR_TOTAL", SqlDbType.Money);
            objCommand_t.Parameters.Add(objVALOR_TOTAL_p);

            // An empty table inserts nothing, which after Eliminar leaves no items; a null
            // contenido_l or a missing CONTENIDO table throws before any insert.
            foreach (DataRow objRow_t in contenido_l.Tables["CONTENIDO"].Rows)
            {
                objPRODUCTO_p.Value = objRow_t["PRODUCTO"].ToString();
                // Values pass through ToString and Parse, so a DBNull cell becomes an empty string
                // and throws FormatException; the decimals use the current culture, so "12.5"
                // reads as 12.5 only where the period is the decimal separator.
                objCANTIDAD_p.Value = int.Parse(objRow_t["CANTIDAD"].ToString());
                objVALOR_UNITARIO_p.Value = decimal.Parse(objRow_t["VALOR_UNITARIO"].ToString());
                objVALOR_TOTAL_p.Value = decimal.Parse(objRow_t["VALOR_TOTAL"].ToString());

                objCommand_t.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Elimina una ciudad
        /// </summary>
        /// <param name="strPais_p">Código del país</param>
        /// <param name="strCodigo_p">Código de la ciudad</param>
        public static void Eliminar(string strPais_p, string strCodigo_p)
        {
            // Deletes a city by country and city code, each sent as up to three characters, on its
            // own connection and outside any transaction.
            BDAcceso objBDAcceso_t = new BDAcceso();
            SqlConnection objCon_t = objBDAcceso_t.GetConnectionPVentas();
            SqlCommand objCommand_t = new SqlCommand("GEN_ELIMINARCIUDAD", objCon_t);
            objCommand_t.CommandType = CommandType.StoredProcedure;
            SqlParameter objODOFI_p = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objODOFI_p.Value = strPais_p;
            objCommand_t.Parameters.Add(objODOFI_p);
            SqlParameter objCONGUI_p = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            objCONGUI_p.Value = strCodigo_p;
            objCommand_t.Parameters.Add(objCONGUI_p);
            objCon_t.Open();
            objCommand_t.ExecuteNonQuery();
            objCon_t.Close();
        }

        /// <summary>
        /// Trae el listado de ciudades
        /// </summary>
        public DataSet TraerListadoCiudades()
        {
            // The procedure name is the adapter's command text, so it runs as a text batch; Fill
            // opens and closes the connection itself because it is passed closed.
            BDAcceso objBDAcceso_t = new BDAcceso();
            SqlConnection objCon_t = objBDAcceso_t.GetConnectionPVentas();
            SqlDataAdapter objSqlData_t = new SqlDataAdapter("GEN_GETLISTADOCIUDADES", objCon_t);
            DataSet objSqlDataset_t = new DataSet();

            objSqlData_t.Fill(objSqlDataset_t, "GEN_CIUDADES");
            return objSqlDataset_t;
        }

        /// <summary>
        /// Trae la información sobre los productos enviados más utilizados por la oficina
        /// </summary>
        public DataTable TraerProductosMasUtilizados(string pOficina)
        {
            BDAcceso objBDAcceso_t = new BDAcceso();
            SqlConnection objCon_t = objBDAcceso_t.GetConnectionPVentas();
            // The adapter opens and closes the connection during Fill, and only the LISTAPRODUCTOS
            // table is handed back.
            SqlCommand m_sqlCmd = new SqlCommand("ENV_GETCONTENIDOMASFRECUENTE", objCon_t);
            m_sqlCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter parCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            parCODOFI.Value = pOficina;
            m_sqlCmd.Parameters.Add(parCODOFI);
            SqlDataAdapter objSqlData_t = new SqlDataAdapter(m_sqlCmd);
            DataSet objSqlDataset_t = new DataSet();

            objSqlData_t.Fill(objSqlDataset_t, "LISTAPRODUCTOS");
            return objSqlDataset_t.Tables["LISTAPRODUCTOS"];
        }

        /// <summary>
        /// Trae el listado de ciudades filtrado por el pais y el departamento
        /// </summary>
        public static DataView TraerListadoCiudades(string strPais_p, int intEstado_p)
        {
            BDAcceso objBDAcceso_t = new BDAcceso();
            SqlConnection objCon_t = objBDAcceso_t.GetConnectionPVentas();
            SqlDataAdapter objSqlData_t = new SqlDataAdapter("GEN_GETLISTADOCIUDADES", objCon_t);
            DataSet objSqlDataset_t = new DataSet();

            objSqlData_t.Fill(objSqlDataset_t, "GEN_CIUDADES");

            DataView objDATVIEW = objSqlDataset_t.Tables[0].DefaultView;
            // Builds a DataView filter, e.g. country ABC and department 7 give CODPAI = 'ABC' AND
            // CODDEP = 7; the full city list is fetched and narrowed in memory.
            string strFilter = "CODPAI = '" + strPais_p + "' AND CODDEP = " + intEstado_p.ToString();
            objDATVIEW.RowFilter = strFilter;
            return objDATVIEW;
        }

        /// <summary>
        /// Trae la información sobre las ciudades en un adta view filtrado por el pais
        /// </summary>
        public static DataView TraerListadoCiudades(string strPais_p)
        {
            BDAcceso objBDAcceso_t = new BDAcceso();
            SqlConnection objCon_t = objBDAcceso_t.GetConnectionPVentas();
            SqlDataAdapter objSqlData_t = new SqlDataAdapter("GEN_GETLISTADOCIUDADES", objCon_t);
            DataSet objSqlDataset_t = new DataSet();

            objSqlData_t.Fill(objSqlDataset_t, "GEN_CIUDADES");

            DataView objDATVIEW = objSqlDataset_t.Tables[0].DefaultView;
            // Same fetch as the two-argument overload but filtering on country alone, e.g. CODPAI
            // = 'ABC'.
            string strFilter = "CODPAI = '" + strPais_p + "'";
            objDATVIEW.RowFilter = strFilter;
            return objDATVIEW;
        }

        public static DataView TraerListadoCiudadesOficina(string strPais_p)
        {
            BDAcceso objBDAcceso_t = new BDAcceso();
            SqlConnection objCon_t = objBDAcceso_t.GetConnectionPVentas();
            // The command text names the procedure and passes @CODPAI positionally, because
            // CommandType stays Text.
            SqlCommand objCommand_t = new SqlCommand("GEN_GETCIUDADESOFICINA @CODPAI", objCon_t);
            SqlParameter objCODPAI_p = new SqlParameter("@CODPAI", SqlDbType.VarChar);
            // A null country is sent as an empty string rather than DBNull.
            objCODPAI_p.Value = strPais_p ?? string.Empty;
            objCommand_t.Parameters.Add(objCODPAI_p);
            SqlDataAdapter objSqlData_t = new SqlDataAdapter(objCommand_t);
            DataSet objSqlDataset_t = new DataSet();

            objSqlData_t.Fill(objSqlDataset_t, "GEN_CIUDADES");

            DataView objDATVIEW = objSqlDataset_t.Tables[0].DefaultView;
            // Sorts the view by city name ascending; no RowFilter is set, so any narrowing by
            // country happens in the procedure.
            objDATVIEW.Sort = "NOMCIU";
            return objDATVIEW;
        }
    }
}
