/*
 * Stores and reads the file records attached to a call-center case through stored procedures on
 * the connection that BDAcceso.GetConnectionPVentas returns. An instance holds one record's
 * fields. Adicionar inserts them and writes the generated id back into CodigoArchivo, and
 * Actualizar rewrites the row keyed by that id. ListarArchivosCaso reads every file for
 * CodigoCaso, and ObtenerArchivo reads one file by CodigoArchivo. So CodigoCaso must be set before
 * Adicionar or ListarArchivosCaso, and CodigoArchivo before Actualizar or ObtenerArchivo. Each
 * method builds its own BDAcceso and connection and keeps no state outside the fields.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.CallCenter
{
    public class ArchivoCaso
    {
        #region Atributos
        /// <summary>
        /// Database id of the file; it is zero until Adicionar fills it or a caller sets it.
        /// </summary>
        private long longCodigoArchivo;
        /// <summary>
        /// Id of the owning case; Adicionar and Actualizar store it, and ListarArchivosCaso filters
        /// by it.
        /// </summary>
        private long longCodigoCaso;
        private string strNombreArchivo;
        private string strUbicacion;
        #endregion

        #region Propiedades
        public long CodigoArchivo
        {
            get
            {
                return longCodigoArchivo;
            }
            set
            {
                longCodigoArchivo = value;
            }
        }
        public long CodigoCaso
        {
            get
            {
                return longCodigoCaso;
            }
            set
            {
                longCodigoCaso = value;
            }
        }
        public string NombreArchivo
        {
            get
            {
                return strNombreArchivo;
            }
            set
            {
                strNombreArchivo = value;
            }
        }
        public string Ubicacion
        {
            get
            {
                return strUbicacion;
            }
            set
            {
                strUbicacion = value;
            }
        }
        #endregion

        #region Metodos
        public ArchivoCaso()
        { }

        public void Adicionar()
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_INSERTARARCHIVO", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter prmarcid = new SqlParameter("@ARCID", SqlDbType.BigInt);
            prmarcid.Direction = ParameterDirection.Output;

            objSqlCommand.Parameters.Add(prmarcid);

            SqlParameter prmcasoid = new SqlParameter("@CASOID", SqlDbType.BigInt);
            prmcasoid.Value = longCodigoCaso;
            objSqlCommand.Parameters.Add(prmcasoid);

            // Name and location are sent exactly as the fields hold them, with declared sizes 300
            // and 500; Actualizar uses the same sizes.
            SqlParameter prmarcnombre = new SqlParameter("@ARCNOMBRE", SqlDbType.VarChar, 300);
            prmarcnombre.Value = strNombreArchivo;
            objSqlCommand.Parameters.Add(prmarcnombre);

            SqlParameter prmarcubicacion = new SqlParameter("@ARCUBICACION", SqlDbType.VarChar, 500);
            prmarcubicacion.Value = strUbicacion;
            objSqlCommand.Parameters.Add(prmarcubicacion);

            objConexion.Open();

            // The transaction has to be assigned to the command: SqlCommand will not execute on a
            // connection with a pending local transaction unless its Transaction property is that
            // transaction.
            SqlTransaction myTrans = objConexion.BeginTransaction();
            objSqlCommand.Transaction = myTrans;
            try
            {
                objSqlCommand.ExecuteNonQuery();
                // The output id is read after execution but before Commit, so a failed conversion
                // throws inside the try and rolls the insert back. An id left as DBNull has an
                // empty ToString and fails this way. Example: an output value of 42 sets
                // CodigoArchivo to 42.
                longCodigoArchivo = Convert.ToInt64(prmarcid.Value.ToString());
                myTrans.Commit();
                objConexion.Close();

            }
            catch (Exception ex)
            {
                // On any failure the insert is undone, the connection is closed, and the exception
                // is passed on to the caller.
                myTrans.Rollback();
                objConexion.Close();
                throw ex;
            }

        }

        /// <summary>
        /// Rewrites the case, name and location of the row whose id is CodigoArchivo, using the
        /// same transaction steps as Adicionar; nothing is read back.
        /// </summary>
        public void Actualizar()
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_ACTUALIZARARCHIVO", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter prmarcid = new SqlParameter("@ARCID", SqlDbType.BigInt);
            prmarcid.Value = longCodigoArchivo;
            objSqlCommand.Parameters.Add(prmarcid);

            SqlParameter prmcasoid = new SqlParameter("@CASOID", SqlDbType.BigInt);
            prmcasoid.Value = longCodigoCaso;
            objSqlCommand.Parameters.Add(prmcasoid);

            SqlParameter prmarcnombre = new SqlParameter("@ARCNOMBRE", SqlDbType.VarChar, 300);
            prmarcnombre.Value = strNombreArchivo;
            objSqlCommand.Parameters.Add(prmarcnombre);

            SqlParameter prmarcubicacion = new SqlParameter("@ARCUBICACION", SqlDbType.VarChar, 500);
            prmarcubicacion.Value = strUbicacion;
            objSqlCommand.Parameters.Add(prmarcubicacion);

            objConexion.Open();

            SqlTransaction myTrans = objConexion.BeginTransaction();
            objSqlCommand.Transaction = myTrans;
            try
            {
                objSqlCommand.ExecuteNonQuery();
                myTrans.Commit();
                objConexion.Close();

            }
            catch (Exception ex)
            {
                myTrans.Rollback();
                objConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Returns all file rows for CodigoCaso. Fill opens the closed connection and closes it
        /// again itself, so no Open is needed here.
        /// </summary>
        public DataSet ListarArchivosCaso()
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_GETARCHIVO", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter prmCasoID = new SqlParameter("@CASOID", SqlDbType.BigInt);
            prmCasoID.Value = longCodigoCaso;
            objSqlCommand.Parameters.Add(prmCasoID);

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objdataset = new DataSet();
            // The result table is named CCT_CONTACTO, so callers that look it up by name must use
            // that name.
            objSqlDataAdapter.Fill(objdataset, "CCT_CONTACTO");
            return objdataset;
        }

        public DataSet ObtenerArchivo()
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_GETARCHIVOINFO", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter prmCasoID = new SqlParameter("@ARCID", SqlDbType.BigInt);
            prmCasoID.Value = longCodigoArchivo;
            objSqlCommand.Parameters.Add(prmCasoID);

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objdataset = new DataSet();
            objSqlDataAdapter.Fill(objdataset, "CCT_CONTACTO");
            return objdataset;
        }

        #endregion

    }
}
