/*
 * Reads and writes one bagging-type record and its list of linked shipping types through stored
 * procedures. Each instance holds the header values, plus a DataTable of detail rows that share
 * its code. Insert and update write the header first and then the detail rows. Every step of a
 * write passes the same instance connection and transaction fields into BDAcceso, so the nested
 * calls work against whatever those fields hold. The static methods run independent queries on a
 * fresh connection and return the result table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Productos
{
    public class TipoEmbolsado
    {
        /// <summary>
        /// Shared by every write method on this instance and passed by ref into BDAcceso. Whatever
        /// an outer call leaves here is what the nested detail calls receive when they ask for
        /// their own transaction.
        /// </summary>
        private SqlConnection cCurrentConnection = null;
        private SqlTransaction cCurrentTransaction = null;
        private int intCodigo_l;
        private string strNombre_l = "";
        private string strPaisOrigen_l = "";
        private string strPaisDestino_l = "";
        private bool bolActivo_l = true;
        /// <summary>
        /// Detail rows written by InsertarListaTipoEmbolsadoDet. Each row needs an int CODTIPENV
        /// column to read and a CODTIPEMBDET column to receive the generated id.
        /// </summary>
        private DataTable datEnvio_l;

        public int Codigo
        {
            get { return intCodigo_l; }
            set { intCodigo_l = value; }
        }

        public string Nombre
        {
            get { return strNombre_l; }
            set { strNombre_l = value; }
        }

        public string PaisOrigen
        {
            get { return strPaisOrigen_l; }
            set { strPaisOrigen_l = value; }
        }

        public string PaisDestino
        {
            get { return strPaisDestino_l; }
            set { strPaisDestino_l = value; }
        }

        public bool Activo
        {
            get { return bolActivo_l; }
            set { bolActivo_l = value; }
        }

        /// <summary>
        /// Replacing this table changes what the next insert or update writes. Any table assigned
        /// here must carry the CODTIPENV and CODTIPEMBDET columns used by the detail writes.
        /// </summary>
        public DataTable DetalleEnvios
        {
            get { return datEnvio_l; }
            set { datEnvio_l = value; }
        }
	
        /// <summary>
        /// Builds an empty in-memory record. It defines the three detail columns so rows can be
        /// added before InsertarTipoEmbolsado is called. Codigo stays 0 until the insert sets it.
        /// </summary>
        public TipoEmbolsado()
        {
            datEnvio_l = new DataTable("TIPEMBDET");
            datEnvio_l.Columns.Add("CODTIPEMBDET", typeof(Int32));
            datEnvio_l.Columns.Add("CODTIPENV", typeof(Int32));
            datEnvio_l.Columns.Add("NOMTIPENV", typeof(string));
        }

        /// <summary>
        /// Loads one record by code. The header comes from PRD_GETTIPOEMBOLSADO and the detail list
        /// from a second query. The detail table then has whatever columns that procedure returns,
        /// not the three defined by the parameterless constructor.
        /// </summary>
        public TipoEmbolsado(int intCodigo_p)
        {
            BDAcceso cConMaestra = new BDAcceso();
            SqlConnection cCon = cConMaestra.GetConnectionPVentas();
            //
            SqlCommand cCmd = new SqlCommand("PRD_GETTIPOEMBOLSADO", cCon);
            cCmd.CommandType = CommandType.StoredProcedure;
            //
            SqlParameter cParIntCod = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
            cParIntCod.Value = intCodigo_p;
            cCmd.Parameters.Add(cParIntCod);
            //
            SqlDataAdapter cSqdAdap = new SqlDataAdapter(cCmd);
            DataSet cDatSet = new DataSet();
            // The connection is never opened here because SqlDataAdapter.Fill opens a closed
            // connection itself and closes it again when done.
            cSqdAdap.Fill(cDatSet, "PRD_TIPOEMBOLSADO");
            //
            if (cDatSet.Tables[0].Rows.Count == 0)
            {
                // An unknown code stops construction, so no half-filled instance is returned.
                throw new System.ApplicationException("No se encontro Tipo de Consolidado");
            }
            //
            intCodigo_l = (int)cDatSet.Tables["PRD_TIPOEMBOLSADO"].Rows[0]["CODTIPEMB"];
            strNombre_l = (string)cDatSet.Tables["PRD_TIPOEMBOLSADO"].Rows[0]["NOMTIPEMB"];
            strPaisOrigen_l = (string)cDatSet.Tables["PRD_TIPOEMBOLSADO"].Rows[0]["CODPAIORI"];
            strPaisDestino_l = (string)cDatSet.Tables["PRD_TIPOEMBOLSADO"].Rows[0]["CODPAIDES"];
            bolActivo_l = (bool)cDatSet.Tables["PRD_TIPOEMBOLSADO"].Rows[0]["ACTTIPEMB"];
            // Runs on its own connection after the header query, not inside any transaction.
            datEnvio_l = TraerTipoEnvioPorTipoEmbolsado(intCodigo_p);
        }

        /// <summary>
        /// Writes the header and then all detail rows. The true flag asks BDAcceso for a
        /// transaction, so a failure anywhere goes to the rollback in the catch.
        /// </summary>
        public void InsertarTipoEmbolsado()
        {
            BDAcceso cConMaestra = null;
            SqlConnection cCon = null;
            SqlTransaction cTra = null;
            bool bolCerrarCon = false;
            try
            {
                cConMaestra = new BDAcceso();
                // bolCerrarCon comes back from BDAcceso and is handed on unchanged to commit,
                // rollback and close. It stays local to this call, so a nested call gets its own
                // flag.
                cConMaestra.GetTransaction(ref cCurrentConnection, ref cCurrentTransaction, true, ref bolCerrarCon);
                cCon = cCurrentConnection;
                cTra = cCurrentTransaction;
                //
                SqlCommand cCmd = new SqlCommand("PRD_INSERTARTIPOEMBOLSADO", cCon);
                cCmd.CommandType = CommandType.StoredProcedure;
                if (cTra != null) cCmd.Transaction = cTra;
                //
                SqlParameter cParIntCod = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
                // The code is produced by the procedure, so any value already in intCodigo_l is
                // ignored on insert.
                cParIntCod.Direction = ParameterDirection.Output;
                cCmd.Parameters.Add(cParIntCod);
                //
                SqlParameter cParStrNom = new SqlParameter("@NOMTIPEMB", SqlDbType.VarChar, 50);
                cParStrNom.Value = strNombre_l;
                cCmd.Parameters.Add(cParStrNom);
                //
                SqlParameter cParStrPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
                cParStrPaisOrigen.Value = strPaisOrigen_l;
                cCmd.Parameters.Add(cParStrPaisOrigen);
                //
                SqlParameter cParStrPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                cParStrPaisDestino.Value = strPaisDestino_l;
                cCmd.Parameters.Add(cParStrPaisDestino);
                //
                SqlParameter cParBolAct = new SqlParameter("@ACTTIPEMB", SqlDbType.Bit);
                cParBolAct.Value = bolActivo_l;
                cCmd.Parameters.Add(cParBolAct);

                //
                cCmd.ExecuteNonQuery();
                // The output value is readable only after execution. A NULL here would make the
                // int cast throw, and that exception would trigger the rollback.
                intCodigo_l = (int)cParIntCod.Value;
                //
                InsertarListaTipoEmbolsadoDet(datEnvio_l);
                //
                cConMaestra.CommitTransaction(cTra, bolCerrarCon);
            }
            catch (Exception)
            {
                // Rethrowing after rollback keeps the original exception for the caller.
                cConMaestra.RollBackTransaction(cTra, bolCerrarCon);
                throw;
            }
            finally
            {
                // Runs after both commit and rollback, with the same flag, so BDAcceso decides
                // whether the shared connection is closed.
                cConMaestra.CloseTransaction(cCurrentConnection, cCurrentTransaction, bolCerrarCon);
            }
        }

        /// <summary>
        /// Deletes by code on a fresh connection, outside any transaction and independent of any
        /// instance state.
        /// </summary>
        public static void EliminarTipoEmbolsado(int intCodigo_p)
        {
            BDAcceso cConMaestra = new BDAcceso();
            SqlConnection cCon = cConMaestra.GetConnectionPVentas();
            //
            SqlCommand cCmd = new SqlCommand("PRD_ELIMINARTIPOEMBOLSADO", cCon);
            cCmd.CommandType = CommandType.StoredProcedure;
            //
            SqlParameter cParIntCod = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
            cParIntCod.Value = intCodigo_p;
            cCmd.Parameters.Add(cParIntCod);
            //
            cCon.Open();
            cCmd.ExecuteNonQuery();
            cCon.Close();
        }

        /// <summary>
        /// Rewrites the header for intCodigo_l and replaces its detail rows, all under one
        /// transaction requested with the true flag.
        /// </summary>
        public void ActualizarTipoEmbolsado()
        {
            BDAcceso cConMaestra = null;
            SqlConnection cCon = null;
            SqlTransaction cTra = null;
            bool bolCerrarCon = false;
            try
            {
                cConMaestra = new BDAcceso();
                cConMaestra.GetTransaction(ref cCurrentConnection, ref cCurrentTransaction, true, ref bolCerrarCon);
                cCon = cCurrentConnection;
                cTra = cCurrentTransaction;
                //
                SqlCommand cCmd = new SqlCommand("PRD_ACTUALIZARTIPOEMBOLSADO", cCon);
                cCmd.CommandType = CommandType.StoredProcedure;
                if (cTra != null) cCmd.Transaction = cTra;
                //
                SqlParameter cParIntCod = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
                cParIntCod.Value = intCodigo_l;
                cCmd.Parameters.Add(cParIntCod);
                //
                SqlParameter cParStrNom = new SqlParameter("@NOMTIPEMB", SqlDbType.VarChar, 50);
                cParStrNom.Value = strNombre_l;
                cCmd.Parameters.Add(cParStrNom);
                //
                SqlParameter cParStrCtaAux = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
                cParStrCtaAux.Value = strPaisOrigen_l;
                cCmd.Parameters.Add(cParStrCtaAux);
                //
                SqlParameter cParStrCtaCont = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                cParStrCtaCont.Value = strPaisDestino_l;
                cCmd.Parameters.Add(cParStrCtaCont);
                //
                SqlParameter cParBolAct = new SqlParameter("@ACTTIPEMB", SqlDbType.Bit);
                cParBolAct.Value = bolActivo_l;
                cCmd.Parameters.Add(cParBolAct);
                //
                cCmd.ExecuteNonQuery();
                //
                EliminarTipoEmbolsadoDetPorTipoEmbolsado();
                InsertarListaTipoEmbolsadoDet(datEnvio_l);
                //
                cConMaestra.CommitTransaction(cTra, bolCerrarCon);
            }
            catch (Exception)
            {
                cConMaestra.RollBackTransaction(cTra, bolCerrarCon);
                throw;
            }
            finally
            {
                cConMaestra.CloseTransaction(cCurrentConnection, cCurrentTransaction, bolCerrarCon);
            }
        }

        /// <summary>
        /// Returns the bagging types matching an origin and destination country pair. The table may
        /// be empty, and its columns are whatever the procedure returns.
        /// </summary>
        public static DataTable TraerTipoEmbolsadoPorRuta(string pOrigen, string pDestino)
        {
            BDAcceso cConMaestra = new BDAcceso();
            SqlConnection cCon = cConMaestra.GetConnectionPVentas();
            //
            cCon.Open();
            //
            SqlCommand cCmd = new SqlCommand("PRD_GETTIPOEMBOLSADOBYRUTA", cCon);
            cCmd.CommandType = CommandType.StoredProcedure;
            //
            SqlParameter cParStrOrig = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            cParStrOrig.Value = pOrigen;
            cCmd.Parameters.Add(cParStrOrig);
            //
            SqlParameter cParStrDes = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            cParStrDes.Value = pDestino;
            cCmd.Parameters.Add(cParStrDes);
            //
            SqlDataAdapter cSqdAdap = new SqlDataAdapter(cCmd);
            DataSet cDatSet = new DataSet();
            cSqdAdap.Fill(cDatSet, "TIPEMB");
            //
            cCon.Close();
            return cDatSet.Tables["TIPEMB"];
        }

        /// <summary>
        /// Returns the shipping types linked to one bagging code. The loading constructor uses this
        /// result as its detail table.
        /// </summary>
        public static DataTable TraerTipoEnvioPorTipoEmbolsado(int intCodigo_p)
        {
            BDAcceso cConMaestra = new BDAcceso();
            SqlConnection cCon = cConMaestra.GetConnectionPVentas();
            //
            cCon.Open();
            //
            SqlCommand cCmd = new SqlCommand("PRD_GETTIPOENVIOBYTIPOEMBOLSADO", cCon);
            cCmd.CommandType = CommandType.StoredProcedure;
            //
            SqlParameter cParIntCod = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
            cParIntCod.Value = intCodigo_p;
            cCmd.Parameters.Add(cParIntCod);
            //
            SqlDataAdapter cSqdAdap = new SqlDataAdapter(cCmd);
            DataSet cDatSet = new DataSet();
            cSqdAdap.Fill(cDatSet, "TIPEMBDET");
            //
            cCon.Close();
            return cDatSet.Tables["TIPEMBDET"];
        }

        /// <summary>
        /// Same parameter set as the route query plus a bagging code. Its result goes into a table
        /// with the same name as the linked-types query, and the rows returned depend only on the
        /// procedure.
        /// </summary>
        public static DataTable TraerTipoEnvioEXTipoEmbolsado(int intCodigo_p, string pOrigen, string pDestino)
        {
            BDAcceso cConMaestra = new BDAcceso();
            SqlConnection cCon = cConMaestra.GetConnectionPVentas();
            //
            cCon.Open();
            //
            SqlCommand cCmd = new SqlCommand("PRD_GETTIPOENVIOEXTIPOEMBOLSADO", cCon);
            cCmd.CommandType = CommandType.StoredProcedure;
            //
            SqlParameter cParIntCod = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
            cParIntCod.Value = intCodigo_p;
            cCmd.Parameters.Add(cParIntCod);
            //
            SqlParameter cParStrOrig = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            cParStrOrig.Value = pOrigen;
            cCmd.Parameters.Add(cParStrOrig);
            //
            SqlParameter cParStrDes = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            cParStrDes.Value = pDestino;
            cCmd.Parameters.Add(cParStrDes);
            //
            SqlDataAdapter cSqdAdap = new SqlDataAdapter(cCmd);
            DataSet cDatSet = new DataSet();
            cSqdAdap.Fill(cDatSet, "TIPEMBDET");
            //
            cCon.Close();
            return cDatSet.Tables["TIPEMBDET"];
        }
	
        /// <summary>
        /// Writes one detail row under intCodigo_l and returns the generated detail id. The false
        /// flag is passed so the call can run inside the transaction of
        /// InsertarListaTipoEmbolsadoDet.
        /// </summary>
        public int InsertarTipoEmbolsadoDet(DataRow pTIPEMBDET)
        {
            BDAcceso cConMaestra = null;
            SqlConnection cCon = null;
            SqlTransaction cTra = null;
            bool bolCerrarCon = false;
            try
            {
                cConMaestra = new BDAcceso();
                cConMaestra.GetTransaction(ref cCurrentConnection, ref cCurrentTransaction, false, ref bolCerrarCon);
                cCon = cCurrentConnection;
                cTra = cCurrentTransaction;
                
                SqlCommand cCmd = new SqlCommand("PRD_INSERTARTIPOEMBOLSADODET", cCon);
                cCmd.CommandType = CommandType.StoredProcedure;
                if (cTra != null) cCmd.Transaction = cTra;
                
                SqlParameter cParIntCod = new SqlParameter("@CODTIPEMBDET", SqlDbType.Int);
                cParIntCod.Direction = ParameterDirection.Output;
                cCmd.Parameters.Add(cParIntCod);
                
                SqlParameter cParIntCab = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
                cParIntCab.Value = intCodigo_l;
                cCmd.Parameters.Add(cParIntCab);
                
                SqlParameter cParIntConso = new SqlParameter("@CODTIPENV", SqlDbType.Int);
                // A missing or NULL CODTIPENV in the row makes this cast throw before anything is
                // sent.
                cParIntConso.Value = (int)pTIPEMBDET["CODTIPENV"];
                cCmd.Parameters.Add(cParIntConso);

                //
                cCmd.ExecuteNonQuery();
                //
                return (int)cParIntCod.Value;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // There is no commit or rollback here. The finally only hands the flag back to
                // BDAcceso, leaving transaction outcome to the caller.
                cConMaestra.CloseTransaction(cCurrentConnection, cCurrentTransaction, bolCerrarCon);
            }
        }

        /// <summary>
        /// Deletes every detail row whose parent is intCodigo_l. It uses the same no-commit pattern
        /// as the single-row insert, so it relies on the caller's transaction.
        /// </summary>
        public void EliminarTipoEmbolsadoDetPorTipoEmbolsado()
        {
            BDAcceso cConMaestra = null;
            SqlConnection cCon = null;
            SqlTransaction cTra = null;
            bool bolCerrarCon = false;

            try
            {
                cConMaestra = new BDAcceso();
                cConMaestra.GetTransaction(ref cCurrentConnection, ref cCurrentTransaction, false, ref bolCerrarCon);
                cCon = cCurrentConnection;
                cTra = cCurrentTransaction;
                
                SqlCommand cCmd = new SqlCommand("PRD_ELIMINARTIPOEMBOLSADODETBYTIPOEMBOLSADO", cCon);
                cCmd.CommandType = CommandType.StoredProcedure;
                if (cTra != null) cCmd.Transaction = cTra;
                
                SqlParameter cParIntCab = new SqlParameter("@CODTIPEMB", SqlDbType.Int);
                cParIntCab.Value = intCodigo_l;
                cCmd.Parameters.Add(cParIntCab);
                //
                cCmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                cConMaestra.CloseTransaction(cCurrentConnection, cCurrentTransaction, bolCerrarCon);
            }
        }

        /// <summary>
        /// Inserts each row in order and writes the returned id back into the row. For example, two
        /// rows with CODTIPENV 4 and 7 that get ids 10 and 11 end with CODTIPEMBDET 10 and 11. An
        /// exception on the second row rolls back and rethrows, but the first row already holds its
        /// id in memory.
        /// </summary>
        public void InsertarListaTipoEmbolsadoDet(DataTable pTIPEMBDET)
        {
            BDAcceso cConMaestra = null;
            SqlConnection cCon = null;
            SqlTransaction cTra = null;
            bool bolCerrarCon = false;

            try
            {
                cConMaestra = new BDAcceso();
                cConMaestra.GetTransaction(ref cCurrentConnection, ref cCurrentTransaction, true, ref bolCerrarCon);
                cCon = cCurrentConnection;
                cTra = cCurrentTransaction;
                //
                int intCod;
                //
                foreach (DataRow R in pTIPEMBDET.Rows)
                {
                    // Each call reaches the same instance fields, so every row runs with the
                    // connection and transaction this method obtained.
                    intCod = InsertarTipoEmbolsadoDet(R);
                    R["CODTIPEMBDET"] = intCod;
                }
                //
                cConMaestra.CommitTransaction(cTra, bolCerrarCon);
            }
            catch (Exception)
            {
                cConMaestra.RollBackTransaction(cTra, bolCerrarCon);
                throw;
            }
            finally
            {
                cConMaestra.CloseTransaction(cCurrentConnection, cCurrentTransaction, bolCerrarCon);
            }
        }
    }
}
