/*
 * Keeps one file record attached to a case and moves it to and from the database through stored
 * procedures on the connection from BDAcceso.GetConnectionPVentas. Callers set the properties
 * first and then call a method. Adicionar inserts a row and writes the new key back into
 * CodigoArchivo, and Actualizar rewrites the row keyed by CodigoArchivo. ListarArchivosCaso reads
 * by CodigoCaso and ObtenerArchivo reads by CodigoArchivo. The two writes run inside a local
 * transaction that is committed on success and rolled back and rethrown on any exception, and each
 * call builds its own connection and command.
 */
using BRIDEVEL.Componentes.BD;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace BRIDEVEL.Clases.CallCenter
{
	public class ArchivoCaso
	{
        #region "Variables Privadas"

        /// <summary>
        /// Database key of the file. It stays zero until Adicionar fills it from the output
        /// parameter or a caller sets it before Actualizar or ObtenerArchivo.
        /// </summary>
        private long longCodigoArchivo;
        /// <summary>
        /// Key of the owning case. It is an input to Adicionar and Actualizar and the filter for
        /// ListarArchivosCaso.
        /// </summary>
        private long longCodigoCaso;        
        private string strNombreArchivo;
        private string strUbicacion;

        #endregion

        #region "Propiedades"

        public long CodigoArchivo
        {
            get { return longCodigoArchivo; }
            set { longCodigoArchivo = value; }
        }

        public long CodigoCaso
        {
            get { return longCodigoCaso; }
            set { longCodigoCaso = value; }
        }

        public string NombreArchivo
        {
            get { return strNombreArchivo; }
            set { strNombreArchivo = value; }
        }

        public string Ubicacion
        {
            get { return strUbicacion; }
            set { strUbicacion = value; }
        }
        #endregion

        #region "Constructo"
        public ArchivoCaso()
        {

        }
        #endregion

        #region "funciones"

        /// <summary>
        /// Inserts a new file row for CodigoCaso with the current name and location. On success it
        /// stores the generated key in CodigoArchivo, so a later Actualizar on the same object
        /// targets the new row.
        /// </summary>
        public void Adicionar()
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand(@"CCT_INSERTARARCHIVO",oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            // @ARCID is output only, so no value is bound here. The procedure sets it, and the
            // code reads it back after execution.
            SqlParameter oParCodigoArchivo = new SqlParameter("@ARCID", SqlDbType.BigInt);
            oParCodigoArchivo.Direction = ParameterDirection.Output;
            oCmd.Parameters.Add(oParCodigoArchivo);
            SqlParameter oParCodigoCaso = new SqlParameter("@CASOID", SqlDbType.BigInt); oParCodigoCaso.Value = longCodigoCaso; oCmd.Parameters.Add(oParCodigoCaso);
            SqlParameter oParNombreArchivo = new SqlParameter("@ARCNOMBRE", SqlDbType.VarChar, 300); oParNombreArchivo.Value = strNombreArchivo; oCmd.Parameters.Add(oParNombreArchivo);
            SqlParameter oParUbicacion = new SqlParameter("@ARCUBICACION", SqlDbType.VarChar, 500); oParUbicacion.Value = strUbicacion; oCmd.Parameters.Add(oParUbicacion);
            oCon.Open();
            SqlTransaction oTran = oCon.BeginTransaction();
            // SqlClient requires a command on a connection with an open local transaction to carry
            // that transaction; without this assignment ExecuteNonQuery throws.
            oCmd.Transaction = oTran;
            try
            {
                oCmd.ExecuteNonQuery();
                // The key is read before Commit. If the procedure leaves it NULL, DBNull turns
                // into an empty string, Convert.ToInt64 throws, and the catch rolls the insert
                // back.
                longCodigoArchivo = Convert.ToInt64(oParCodigoArchivo.Value.ToString());
                oTran.Commit();
                oCon.Close();
            }
            catch (Exception ex)
            {
                // Any failure undoes the transaction's work and closes the connection before the
                // exception reaches the caller.
                oTran.Rollback();
                oCon.Close();
                throw ex;
            }
        }

        /// <summary>
        /// CodigoArchivo must hold the key of an existing row, either from Adicionar or set by the
        /// caller, because it is what identifies the row to update.
        /// </summary>
        public void Actualizar()
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand(@"CCT_ACTUALIZARARCHIVO", oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter oParCodigoArchivo = new SqlParameter("@ARCID", SqlDbType.BigInt); oParCodigoArchivo.Value = longCodigoArchivo; oCmd.Parameters.Add(oParCodigoArchivo); 
            SqlParameter oParCodigoCaso = new SqlParameter("@CASOID", SqlDbType.BigInt); oParCodigoCaso.Value = longCodigoCaso; oCmd.Parameters.Add(oParCodigoCaso);
            SqlParameter oParNombreArchivo = new SqlParameter("@ARCNOMBRE", SqlDbType.VarChar, 300); oParNombreArchivo.Value = strNombreArchivo; oCmd.Parameters.Add(oParNombreArchivo);
            SqlParameter oParUbicacion = new SqlParameter("@ARCUBICACION", SqlDbType.VarChar, 500); oParUbicacion.Value = strUbicacion; oCmd.Parameters.Add(oParUbicacion);
            oCon.Open();
            SqlTransaction oTran = oCon.BeginTransaction();
            oCmd.Transaction = oTran;
            try
            {
                oCmd.ExecuteNonQuery();
                oTran.Commit();
                oCon.Close();
            }
            catch (Exception ex)
            {
                oTran.Rollback();
                oCon.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Returns the files of the case in CodigoCaso as a DataSet whose first table is named
        /// "CCT_CONTACTO". Callers that read the table by name must use that name.
        /// </summary>
        public DataSet ListarArchivosCaso()
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand(@"CCT_GETARCHIVO",oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter oParCodigoCaso = new SqlParameter("@CASOID", SqlDbType.BigInt); oParCodigoCaso.Value = longCodigoCaso; oCmd.Parameters.Add(oParCodigoCaso);
            // Fill opens the closed connection itself and closes it again when done, so this
            // method needs no explicit Open or Close.
            SqlDataAdapter oAdapter = new SqlDataAdapter(oCmd);
            DataSet oDs = new DataSet();
            oAdapter.Fill(oDs, "CCT_CONTACTO");
            return oDs;
        }
        /// <summary>
        /// Reads the row for CodigoArchivo into a DataSet with the same table name as
        /// ListarArchivosCaso, so CodigoArchivo must be set first.
        /// </summary>
        public DataSet ObtenerArchivo()
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand(@"CCT_GETARCHIVOINFO", oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter oParCodigoArchivo = new SqlParameter("@ARCID", SqlDbType.BigInt);
            oParCodigoArchivo.Value = longCodigoArchivo;
            oCmd.Parameters.Add(oParCodigoArchivo);
            SqlDataAdapter oAdapter = new SqlDataAdapter(oCmd);
            DataSet oDs = new DataSet();
            oAdapter.Fill(oDs, "CCT_CONTACTO");
            return oDs;
        }        
        #endregion
	}
}
