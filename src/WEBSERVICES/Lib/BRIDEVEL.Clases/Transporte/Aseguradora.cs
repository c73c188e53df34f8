/*
 * Holds an insurer's id, identification type, document number and name, and offers a static query
 * that returns the rows of the stored procedure get_TRP_ASEGURADORA as a DataSet. The properties
 * are plain field wrappers with no checks.
 */
using System;

namespace BRIDEVEL.Clases.Transporte
{
    public class Aseguradora
    {
        private Int32 intId;
        private TipoIdentificacion entTipoIdentificacion;
        /// <summary>
        /// Kept as a Double, so the document number holds only numeric values and cannot keep
        /// leading zeros or letters.
        /// </summary>
        private Double dblDocumento;
        private String strNombre;

        public Int32 Id
        {
            get { return intId; }
            set { intId = value; }
        } 
        
        public TipoIdentificacion TipoIdentificacion
        {
            get { return entTipoIdentificacion; }
            set { entTipoIdentificacion = value; }
        }        
        
        public Double Documento
        {
            get { return dblDocumento; }
            set { dblDocumento = value; }
        }        
        
        public String Nombre
        {
            get { return strNombre; }
            set { strNombre = value; }
        }

        #region consultas

        public static System.Data.DataSet AllAseguradora()
        {
            try
            {
                Componentes.BD.BDAcceso objBDAcceso = new Componentes.BD.BDAcceso();
                System.Data.SqlClient.SqlConnection objConnection = objBDAcceso.GetConnectionPVentas();
                System.Data.DataSet ds = new System.Data.DataSet();
                // The connection is handed to the adapter unopened; Fill opens it for the call and
                // closes it again, so no explicit Open or Close is needed. Rows land in a table
                // named TRP_ASEGURADORA inside the returned DataSet.
                System.Data.SqlClient.SqlDataAdapter objDA = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand("get_TRP_ASEGURADORA", objConnection) { CommandType = System.Data.CommandType.StoredProcedure });
                objDA.Fill(ds, "TRP_ASEGURADORA");
                return ds;
            }
            catch (Exception)
            {
                // Rethrows unchanged, so database errors reach the caller with their original
                // stack.
                throw;
            }
        }
        #endregion
    }
}
