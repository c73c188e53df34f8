/*
 * Saves and reads one client's delivery and payment data through stored procedures on the
 * connection from GetConnectionPVentas. The caller fills the properties and then calls Insertar or
 * Actualizar; each method copies every field into typed parameters and runs its procedure on a
 * fresh connection. ActualizarDatosPago takes its values as arguments rather than from the fields,
 * and it can join a caller's transaction. TraerDatosEntrega returns the stored rows as a DataSet,
 * or null on any error.
 */
using System;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data;

namespace BraneTro.Clases.Clientes
{
    /// <summary>
    /// Holds one delivery record in private fields behind plain get/set properties. The properties
    /// do no validation, so any value set here goes to the database as given, within the parameter
    /// sizes below.
    /// </summary>
    public class CLI_DATOSENTREGA
    {
        /// <summary>
        /// Insertar and Actualizar never read this field, so setting Id has no effect on which row
        /// they write.
        /// </summary>
        private int intId;
        private int intCODCLI;
        private string strCODCIU;
        private string strDIRCLI_ENTREGA;
        private string strTELCLI;
        private string strCONTACTO1;
        private string strCELULAR1;
        private string strCONTACTO2;
        private string strCELULAR2;
        private int intTIPOPAGO;
        private string strOBSERVACIONENTREGA;
        private bool blnCollect = true;
        private string strCiudadCliente;

        public int Id
        {
            get { return intId; }
            set { this.intId = value; }
        }

        public int CODCLI
        {
            get { return intCODCLI; }
            set { this.intCODCLI = value; }
        }

        public string CODCIU
        {
            get { return strCODCIU; }
            set { this.strCODCIU = value; }
        }

        public string DIRCLI_ENTREGA
        {
            get { return strDIRCLI_ENTREGA; }
            set { this.strDIRCLI_ENTREGA = value; }
        }

        public string TELCLI
        {
            get { return strTELCLI; }
            set { this.strTELCLI = value; }
        }

        public string CONTACTO1
        {
            get { return strCONTACTO1; }
            set { this.strCONTACTO1 = value; }
        }

        public string CELULAR1
        {
            get { return strCELULAR1; }
            set { this.strCELULAR1 = value; }
        }

        public string CONTACTO2
        {
            get { return strCONTACTO2; }
            set { this.strCONTACTO2 = value; }
        }

        public string CELULAR2
        {
            get { return strCELULAR2; }
            set { this.strCELULAR2 = value; }
        }

        public int TIPOPAGO
        {
            get { return intTIPOPAGO; }
            set { this.intTIPOPAGO = value; }
        }

        public string OBSERVACIONENTREGA
        {
            get { return strOBSERVACIONENTREGA; }
            set { this.strOBSERVACIONENTREGA = value; }
        }

        public bool Collect
        {
            get { return blnCollect; }
            set { this.blnCollect = value; }
        }

        public string CiudadCliente
        {
            get { return strCiudadCliente; }
            set { this.strCiudadCliente = value; }
        }

        /// <summary>
        /// Opens its own connection, runs CLI_INSERTARDATOSENTREGACLIENTE once with all fields
        /// except Id, and then closes the connection. Errors from opening the connection or from
        /// the procedure reach the caller.
        /// </summary>
        public void Insertar()
        {
            BDAcceso bda = new BDAcceso();
            SqlConnection cnn = bda.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CLI_INSERTARDATOSENTREGACLIENTE", cnn);

            cmd.CommandType = CommandType.StoredProcedure;

            // This parameter is an output with no value set, so the procedure fills it; the code
            // does not read it back after the call.
            SqlParameter pID = new SqlParameter("@ID", SqlDbType.Int);
            pID.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(pID);

            SqlParameter pCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
            pCODCLI.Value = this.intCODCLI;
            cmd.Parameters.Add(pCODCLI);

            // With an explicit size, SqlClient sends at most that many characters of a string. For
            // example, a 5-character city code sends only its first 3, and a 120-character address
            // under @DIRCLI_ENTREGA sends its first 100.
            SqlParameter pCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            // A string field left null gives this parameter a null Value, which SqlClient does not
            // send as DBNull, so the procedure treats the argument as not supplied.
            pCODCIU.Value = this.strCODCIU;
            cmd.Parameters.Add(pCODCIU);

            SqlParameter pDIRCLI_ENTREGA = new SqlParameter("@DIRCLI_ENTREGA", SqlDbType.VarChar, 100);
            pDIRCLI_ENTREGA.Value = this.strDIRCLI_ENTREGA;
            cmd.Parameters.Add(pDIRCLI_ENTREGA);

            SqlParameter pTELCLI = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
            pTELCLI.Value = this.strTELCLI;
            cmd.Parameters.Add(pTELCLI);

            SqlParameter pCONTACTO1 = new SqlParameter("@CONTACTO1", SqlDbType.VarChar, 100);
            pCONTACTO1.Value = this.strCONTACTO1;
            cmd.Parameters.Add(pCONTACTO1);

            SqlParameter pCELULAR1 = new SqlParameter("@CELULAR1", SqlDbType.VarChar, 50);
            pCELULAR1.Value = this.strCELULAR1;
            cmd.Parameters.Add(pCELULAR1);

            // Allows 1000 characters, unlike the 100 allowed for @CONTACTO1, so a long second
            // contact is not cut at 100.
            SqlParameter pCONTACTO2 = new SqlParameter("@CONTACTO2", SqlDbType.VarChar, 1000);
            pCONTACTO2.Value = this.strCONTACTO2;
            cmd.Parameters.Add(pCONTACTO2);

            SqlParameter pCELULAR2 = new SqlParameter("@CELULAR2", SqlDbType.VarChar, 50);
            pCELULAR2.Value = this.strCELULAR2;
            cmd.Parameters.Add(pCELULAR2);

            SqlParameter pTIPOPAGO = new SqlParameter("@TIPOPAGO", SqlDbType.Int);
            pTIPOPAGO.Value = this.intTIPOPAGO;
            cmd.Parameters.Add(pTIPOPAGO);

            SqlParameter pOBSERVACIONENTREGA = new SqlParameter("@OBSERVACIONENTREGA", SqlDbType.VarChar, 500);
            pOBSERVACIONENTREGA.Value = this.strOBSERVACIONENTREGA;
            cmd.Parameters.Add(pOBSERVACIONENTREGA);

            // The bool maps to a bit: true is sent as 1 and false as 0.
            SqlParameter pIndCollect = new SqlParameter("@INDCOLLECT", SqlDbType.Bit);
            pIndCollect.Value = this.blnCollect;
            cmd.Parameters.Add(pIndCollect);

            SqlParameter pCodCiuCli = new SqlParameter("@CODCIUCLI", SqlDbType.VarChar, 3);
            pCodCiuCli.Value = this.strCiudadCliente;
            cmd.Parameters.Add(pCodCiuCli);

            // The finally block closes the connection whether or not ExecuteNonQuery succeeds, so
            // a failing procedure does not leave it open.
            try
            {
                cnn.Open();
                cmd.ExecuteNonQuery();
                cnn.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                cnn.Close();
            }

        }

        public void Actualizar()
        {
            BDAcceso bda = new BDAcceso();
            SqlConnection cnn = bda.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CLI_ACTUALIZARDATOSENTREGACLIENTE", cnn);

            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter pCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
            pCODCLI.Value = this.intCODCLI;
            cmd.Parameters.Add(pCODCLI);

            SqlParameter pCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            pCODCIU.Value = this.strCODCIU;
            cmd.Parameters.Add(pCODCIU);

            SqlParameter pDIRCLI_ENTREGA = new SqlParameter("@DIRCLI_ENTREGA", SqlDbType.VarChar, 100);
            pDIRCLI_ENTREGA.Value = this.strDIRCLI_ENTREGA;
            cmd.Parameters.Add(pDIRCLI_ENTREGA);

            SqlParameter pTELCLI = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
            pTELCLI.Value = this.strTELCLI;
            cmd.Parameters.Add(pTELCLI);

            SqlParameter pCONTACTO1 = new SqlParameter("@CONTACTO1", SqlDbType.VarChar, 100);
            pCONTACTO1.Value = this.strCONTACTO1;
            cmd.Parameters.Add(pCONTACTO1);

            SqlParameter pCELULAR1 = new SqlParameter("@CELULAR1", SqlDbType.VarChar, 50);
            pCELULAR1.Value = this.strCELULAR1;
            cmd.Parameters.Add(pCELULAR1);

            SqlParameter pCONTACTO2 = new SqlParameter("@CONTACTO2", SqlDbType.VarChar, 1000);
            pCONTACTO2.Value = this.strCONTACTO2;
            cmd.Parameters.Add(pCONTACTO2);

            SqlParameter pCELULAR2 = new SqlParameter("@CELULAR2", SqlDbType.VarChar, 50);
            pCELULAR2.Value = this.strCELULAR2;
            cmd.Parameters.Add(pCELULAR2);

            SqlParameter pTIPOPAGO = new SqlParameter("@TIPOPAGO", SqlDbType.Int);
            pTIPOPAGO.Value = this.intTIPOPAGO;
            cmd.Parameters.Add(pTIPOPAGO);

            SqlParameter pOBSERVACIONENTREGA = new SqlParameter("@OBSERVACIONENTREGA", SqlDbType.VarChar, 500);
            pOBSERVACIONENTREGA.Value = this.strOBSERVACIONENTREGA;
            cmd.Parameters.Add(pOBSERVACIONENTREGA);

            SqlParameter pIndCollect = new SqlParameter("@INDCOLLECT", SqlDbType.Bit);
            pIndCollect.Value = this.blnCollect;
            cmd.Parameters.Add(pIndCollect);

            SqlParameter pCodCiuCli = new SqlParameter("@CODCIUCLI", SqlDbType.VarChar, 3);
            pCodCiuCli.Value = this.strCiudadCliente;
            cmd.Parameters.Add(pCodCiuCli);

            try
            {
                cnn.Open();
                cmd.ExecuteNonQuery();
                cnn.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                cnn.Close();
            }
        }

        /// <summary>
        /// Actualiza unicamente los campos correspondientes a los datos de pago.
        /// </summary>
        public void ActualizarDatosPago(Int32 intCodigoCliente_p, Int32 intTipoPago_p, String strObservaciones_p, Boolean blnCollect_p
                                        , SqlTransaction pSqlTransaction = null)
        {
            // Starts as null so it can be assigned from one of two sources below: a new connection
            // or the transaction's connection.
            SqlConnection cnn = null;
            SqlCommand cmd;
            SqlParameter pCODCLI, pTIPOPAGO, pOBSERVACIONENTREGA, pIndCollect;
            // When no transaction is given, the method creates, opens and closes its own
            // connection. When one is given, it reuses that transaction's connection, which the
            // caller must keep open and later close.
            if (pSqlTransaction == null)
            {
                BDAcceso bda = new BDAcceso();
                cnn = bda.GetConnectionPVentas();
            }
            else
                cnn = pSqlTransaction.Connection;

            cmd = new SqlCommand("CLI_ACTUALIZARDATOSPAGO", cnn);

            cmd.CommandType = CommandType.StoredProcedure;

            pCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
            pCODCLI.Value = intCodigoCliente_p;
            cmd.Parameters.Add(pCODCLI);

            pTIPOPAGO = new SqlParameter("@TIPOPAGO", SqlDbType.Int);
            pTIPOPAGO.Value = intTipoPago_p;
            cmd.Parameters.Add(pTIPOPAGO);

            pOBSERVACIONENTREGA = new SqlParameter("@OBSERVACIONENTREGA", SqlDbType.VarChar, 500);
            pOBSERVACIONENTREGA.Value = strObservaciones_p;
            cmd.Parameters.Add(pOBSERVACIONENTREGA);

            pIndCollect = new SqlParameter("@INDCOLLECT", SqlDbType.Bit);
            pIndCollect.Value = blnCollect_p;
            cmd.Parameters.Add(pIndCollect);


            try
            {
                // A command on a connection that has a pending local transaction must have its
                // Transaction set, or SqlClient refuses to run it. For the same reason, the
                // connection is not opened again here.
                if (pSqlTransaction == null)
                    cnn.Open();
                else
                    cmd.Transaction = pSqlTransaction;
                
                cmd.ExecuteNonQuery();
                // Closing happens only for a connection this call opened, so the caller's
                // transaction and connection stay usable for its later commands.
                if (pSqlTransaction == null)
                    cnn.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The same check applies on failure: a caller's connection is left open so that it
                // can roll back its transaction.
                if (pSqlTransaction == null)
                    cnn.Close();
            }
        }

        /// <summary>
        /// Reads a client's rows through CLI_GETDATOSENTREGACLIENTE and returns them in a new
        /// DataSet.
        /// </summary>
        public DataSet TraerDatosEntrega(int pintCliente)
        {
            try
            {
                BDAcceso bda = new BDAcceso();
                SqlConnection cnn = bda.GetConnectionPVentas();
                SqlCommand cmd = new SqlCommand("CLI_GETDATOSENTREGACLIENTE", cnn);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlParameter pCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
                pCODCLI.Value = pintCliente;
                cmd.Parameters.Add(pCODCLI);

                // Fill opens the closed connection itself and closes it again afterwards, which is
                // why no explicit Open or Close appears here.
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // Callers find the rows under the table name CLI_DATOSENTREGACLIENTE. A client
                // with no rows still gets that table, with no rows in it.
                da.Fill(ds, "CLI_DATOSENTREGACLIENTE");
                return ds;
            }
            catch (Exception)
            {
                // Unlike the other methods, which pass errors to the caller, this one returns null
                // for any failure, so the caller has to check for null before using the result.
                return null;
            }
        }
    }
}
