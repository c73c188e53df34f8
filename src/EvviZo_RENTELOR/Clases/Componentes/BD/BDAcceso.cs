/*
 * Creates SQL Server connections from the connectionStringBD app setting and lets several calls
 * share one connection and transaction. GetTransaction opens a new connection only when the caller
 * passes none, and it reports this through pCreoConexion. CommitTransaction, RollBackTransaction
 * and CloseTransaction act only when that flag is true, so only the call that opened the
 * connection finishes it. getSqlParameter builds parameters whose names get an "@" prefix.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;

namespace BRIDEVEL.Componentes.BD
{
    public class BDAcceso
    {
        /// <summary>
        /// Read when the type is first used and read again by every constructor, so all instances
        /// share one string.
        /// </summary>
        protected static string strConeccion_g = ConfigurationSettings.AppSettings["connectionStringBD"];

        public BDAcceso()
        {
            strConeccion_g = ConfigurationSettings.AppSettings["connectionStringBD"];
        }

        /// <summary>
        /// This method and GetConnectionPVentas only create the connection, so callers must open it
        /// themselves.
        /// </summary>
        public static SqlConnection GetConnection()
        {
            SqlConnection objConnection;
            objConnection = BDAcceso.GetConnection1(strConeccion_g);
            return objConnection;
        }

        public SqlConnection GetConnectionPVentas()
        {
            SqlConnection objConnection;
            objConnection = BDAcceso.GetConnection1(strConeccion_g);
            return objConnection;
        }

        private static SqlConnection GetConnection1(string strConeccion_p)
        {
            SqlConnection objConnection;
            objConnection = new SqlConnection(strConeccion_p);
            return objConnection;
        }

        /// <summary>
        /// Pass a null connection to get a new open one, plus a transaction when pExigeTransaccion
        /// is true. With an existing connection both refs stay as they are and pCreoConexion
        /// becomes false, so an inner call reuses the outer connection and transaction.
        /// </summary>
        public void GetTransaction(ref SqlConnection pConnection, ref SqlTransaction pTransaction, bool pExigeTransaccion, ref bool pCreoConexion)
		{
			if (pConnection == null) 
			{
				pCreoConexion = true;  
                pConnection = GetConnectionPVentas();
				pConnection.Open();
				if (pExigeTransaccion) 
				{
					pTransaction = pConnection.BeginTransaction();
				}
			}
			else 
			{
				pCreoConexion = false;
			}
		}

		public void CommitTransaction(SqlTransaction pTransaction, bool pCreoConexion) 
		{
			// If this caller did not create the connection, the commit is left to the caller that
			// did.
			if (pCreoConexion) 
			{
				if(pTransaction!=null) pTransaction.Commit();		
			}
		}
    
		public void RollBackTransaction(SqlTransaction pTransaction, bool pCreoConexion) 
		{
			if (pCreoConexion) 
			{
				if(pTransaction!=null)pTransaction.Rollback();		
			}
		}

		public void CloseTransaction(SqlConnection pConnection,SqlTransaction pTransaction, bool pCreoConexion) 
		{
			if (pCreoConexion) 
			{
				if( pConnection != null) 
				{
					pConnection.Close();
				}
				pConnection = null;
				pTransaction = null;
			}
		}

		public static SqlParameter getSqlParameter(string strParametro, SqlDbType sdtTipoDato, int intTamanna, string strValor, bool blnOutput = false)
		{
			try 
			{
				SqlParameter objSqlParameter = null;
				
				// Only character and text types take the size, so an Int with intTamanna 4 gets no
				// size.
				if (sdtTipoDato == SqlDbType.Char || sdtTipoDato == SqlDbType.NText || sdtTipoDato == SqlDbType.NVarChar || sdtTipoDato == SqlDbType.Text || sdtTipoDato == SqlDbType.VarChar || sdtTipoDato == SqlDbType.NChar)
					objSqlParameter = new SqlParameter("@" + strParametro, sdtTipoDato, intTamanna);
        
				else
					objSqlParameter = new SqlParameter("@" + strParametro, sdtTipoDato);
                    
				// Output parameters get no value. Otherwise strValor is set as the value, even for
				// non-text types.
				if (blnOutput) 
					objSqlParameter.Direction = System.Data.ParameterDirection.Output;
				else
					objSqlParameter.Value = strValor;

				return objSqlParameter;
			}
			catch(Exception) 
			{
				throw;
			}
		}
    }
}
