/*
 * Collects shipping guides (Guia objects) into one sales invoice and saves it through stored
 * procedures. Guides are added with IncluirGuia, and ValorTotal sums their ValorTotal values each
 * time it is read. PaisFactura and ClienteFactura must be set before Adicionar is called.
 * Adicionar opens a connection, starts one transaction and gets the invoice number from the
 * country object. It then inserts the header with FAC_INSERTARFACTURA and one
 * FAC_INSERTARFACTURADET row per guide through AdicionarDetalleFactura. The transaction commits
 * only when every insert succeeds; otherwise it is rolled back, the connection is closed and the
 * exception is rethrown.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Envios
{
    /// <summary>
    /// Clase que maneja las facturas de venta de las guias.
    /// </summary>
    public sealed class Factura
    {
        #region Variables Globales

        private Administracion.PaisOperacion objPais_l;
        /// <summary>
        /// Guides are kept in the order they were added and duplicates are not filtered, so a guide
        /// added twice is counted twice in the total and gets two detail rows.
        /// </summary>
        private ArrayList arrGuiasFactura_l = new ArrayList();
        /// <summary>
        /// Stays empty until Adicionar assigns the generated invoice number.
        /// </summary>
        private string strConsecutivo_l;
        private Clientes.Cliente objCliente_l;
        /// <summary>
        /// Starts as today's date. Adicionar overwrites it with the country's time from TraerHora,
        /// first for the header and again for each detail row.
        /// </summary>
        private DateTime fecFechaFactura_l;

        #endregion Variables Globales

        #region Propiedades
     
        public Administracion.PaisOperacion PaisFactura
        {
            get { return objPais_l; }
            set { objPais_l = value; }
        }

        public BraneTro.Clases.Clientes.Cliente ClienteFactura
        {
            get { return objCliente_l; }
            set { objCliente_l = value; }
        }

        public DateTime Fecha
        {
            get { return fecFechaFactura_l; }
        }

        public double ValorTotal
        {
            // Recomputed on every read, so guides added after a read are included in the next one.
            get { return ValorTotalFactura(); }
        }

        public string Consecutivo
        {
            get { return strConsecutivo_l; }
        }

        #endregion Propiedades

        #region Metodos

        public Factura()
        {
            fecFechaFactura_l = DateTime.Today;
            strConsecutivo_l = "";
        }

        /// <summary>
        /// Incluye la guia a la factura.
        /// </summary>
        public void IncluirGuia(Guia objGuia_p)
        {
            arrGuiasFactura_l.Add(objGuia_p);
        }

        /// <summary>
        /// Consulta el valor total de la factura.
        /// </summary>
        private double ValorTotalFactura()
        {
            // Adds the guides in insertion order, and an invoice with no guides totals 0. For
            // example, guides of 10.5 and 4.5 give 15.
            double dblValorTotal = 0;

            foreach (Guia objGuia in arrGuiasFactura_l)
            {
                dblValorTotal = dblValorTotal + objGuia.ValorTotal;
            }

            return dblValorTotal;
        }

        /// <summary>
        /// Ingresa la factura.
        /// </summary>
        public void Adicionar()
        {
            // All header parameters are built before the connection is opened. If the country or
            // client is missing, the call fails with a NullReferenceException before any
            // transaction starts.
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objConexionSQL = objConexion.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("FAC_INSERTARFACTURA", objConexionSQL);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmCodPais = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            prmCodPais.Value = objPais_l.Codigo;
            objComando.Parameters.Add(prmCodPais);
            SqlParameter prmFecha = new SqlParameter("@FECREGFAC", SqlDbType.DateTime);
            // The header date is the invoice country's current time, sent without its time part.
            // The full value is kept in fecFechaFactura_l.
            fecFechaFactura_l = BraneTro.Utilidades.General.TraerHora(objPais_l.Codigo);
            prmFecha.Value = fecFechaFactura_l.Date;
            objComando.Parameters.Add(prmFecha);
            SqlParameter prmApecli = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
            prmApecli.Value = objCliente_l.Apellido;
            objComando.Parameters.Add(prmApecli);
            SqlParameter prmNomcli = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
            prmNomcli.Value = objCliente_l.Nombre;
            objComando.Parameters.Add(prmNomcli);
            SqlParameter prmCodPaiCli = new SqlParameter("@CODPAICLI", SqlDbType.VarChar, 3);
            // The client's country, city and department codes all come from the client's Ciudad.
            prmCodPaiCli.Value = objCliente_l.Ciudad.Pais;
            objComando.Parameters.Add(prmCodPaiCli);
            SqlParameter prmCodCiuCli = new SqlParameter("@CODCIUCLI", SqlDbType.VarChar, 3);
            prmCodCiuCli.Value = objCliente_l.Ciudad.Codigo;
            objComando.Parameters.Add(prmCodCiuCli);
            SqlParameter prmCodDepCli = new SqlParameter("@CODDEPCLI", SqlDbType.Int);
            prmCodDepCli.Value = objCliente_l.Ciudad.Departamento;
            objComando.Parameters.Add(prmCodDepCli);
            SqlParameter prmAbrDepCli = new SqlParameter("@ABRDEPCLI", SqlDbType.VarChar, 5);
            // The department abbreviation is read from a Departamento built from the client's
            // numeric department code.
            prmAbrDepCli.Value = new Administracion.Departamento(objCliente_l.Ciudad.Departamento).Abreviatura;
            objComando.Parameters.Add(prmAbrDepCli);
            SqlParameter prmZipcodCli = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 5);
            prmZipcodCli.Value = objCliente_l.CodigoPostal;
            objComando.Parameters.Add(prmZipcodCli);
            SqlParameter prmDirCli = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
            prmDirCli.Value = objCliente_l.Direccion;
            objComando.Parameters.Add(prmDirCli);
            SqlParameter prmTelCli = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
            prmTelCli.Value = objCliente_l.Telefono;
            objComando.Parameters.Add(prmTelCli);
            SqlParameter prmCueCli = new SqlParameter("@CUEPUCCLI", SqlDbType.VarChar, 50);
            prmCueCli.Value = objCliente_l.CuentaPUC;
            objComando.Parameters.Add(prmCueCli);
            SqlParameter prmValTot = new SqlParameter("@VALTOTFAC", SqlDbType.Float);
            // The header total is computed from the guides at save time and equals what ValorTotal
            // returns.
            prmValTot.Value = ValorTotalFactura();
            objComando.Parameters.Add(prmValTot);
            SqlParameter prmCodCli = new SqlParameter("@CODCLI", SqlDbType.Int);
            prmCodCli.Value = objCliente_l.Codigo;
            objComando.Parameters.Add(prmCodCli);
            objConexionSQL.Open();
            // The transaction starts only after Open. The command must be bound to it, because
            // SqlClient rejects commands on a connection with a pending local transaction unless
            // their Transaction is set.
            SqlTransaction objTransaccion = objConexionSQL.BeginTransaction();
            objComando.Transaction = objTransaccion;
            try
            {
                SqlParameter prmCon = new SqlParameter("@CONFAC", SqlDbType.VarChar, 50);
                // The country object produces the invoice number and receives the open
                // transaction. The number is stored before the header insert so that every detail
                // row can reference it.
                prmCon.Value = objPais_l.GenerarConsecutivoFacturacion(objTransaccion);
                strConsecutivo_l = prmCon.Value.ToString();
                objComando.Parameters.Add(prmCon);
                objComando.ExecuteNonQuery();

                // Each detail row uses the same country code and invoice number as the header,
                // inside the same transaction.
                foreach (Guia objGuia in arrGuiasFactura_l)
                {
                    AdicionarDetalleFactura(objTransaccion, objPais_l.Codigo, strConsecutivo_l, objGuia);
                }
                // Commits only after the header and every detail row succeed. With no guides, only
                // the header is written.
                objTransaccion.Commit();
                objConexionSQL.Close();
            }
            catch (Exception ex)
            {
                // Any failure, including one from a detail row, undoes the whole invoice. If the
                // number was already generated, strConsecutivo_l still holds it after the
                // rollback.
                objTransaccion.Rollback();
                objConexionSQL.Close();
                throw ex;
            }
        }

        /// <summary>
        /// permite adicionar el detalle de la factura.
        /// </summary>
        private void AdicionarDetalleFactura(SqlTransaction objTransaccion_p, string strPais_p, string strConsecutivo_p, Guia objGuia_p)
        {
            try
            {
                // Reuses the caller's open connection through the transaction instead of opening a
                // new one.
                SqlCommand objComando = new SqlCommand("FAC_INSERTARFACTURADET", objTransaccion_p.Connection);
                objComando.Transaction = objTransaccion_p;
                objComando.CommandType = CommandType.StoredProcedure;

                SqlParameter prmCodPais = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
                prmCodPais.Value = strPais_p;
                objComando.Parameters.Add(prmCodPais);
                SqlParameter prmConFac = new SqlParameter("@CONFAC", SqlDbType.VarChar, 50);
                prmConFac.Value = strConsecutivo_p;
                objComando.Parameters.Add(prmConFac);
                SqlParameter prmCodOfi = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                // The guide's office code and its own consecutive identify which guide this row
                // covers.
                prmCodOfi.Value = objGuia_p.Oficina.Codigo;
                objComando.Parameters.Add(prmCodOfi);
                SqlParameter prmCon = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                prmCon.Value = objGuia_p.Consecutivo;
                objComando.Parameters.Add(prmCon);
                SqlParameter prmVal = new SqlParameter("@VALOR", SqlDbType.Float);
                prmVal.Value = objGuia_p.ValorTotal;
                objComando.Parameters.Add(prmVal);
                SqlParameter prmFecha = new SqlParameter("@FECREGGUI", SqlDbType.DateTime);
                // Overwrites the invoice date again, this time keeping the time part. After
                // Adicionar, Fecha holds the value taken for the last guide processed.
                fecFechaFactura_l = BraneTro.Utilidades.General.TraerHora(strPais_p);
                prmFecha.Value = fecFechaFactura_l;
                objComando.Parameters.Add(prmFecha);

                objComando.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // The exception goes back to Adicionar, which rolls back the transaction.
                throw ex;
            }
        }

        #endregion Metodos
    }
}
