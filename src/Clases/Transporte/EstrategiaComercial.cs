/*
 * Lists the commercial-strategy types through get_TRP_TIPOESTRATEGIACOMERCIAL and returns them in
 * a DataSet; the Id and Descripcion properties hold one entry in memory.
 */
using System;
using System.Web;
using System.Web.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace BRIDEVEL.Clases.Transporte
{
    public class EstrategiaComercial
    {
        private int intId;
        private string strDescripcion;

        public int Id
        {
            get{ return this.intId; }
            set{ this.intId = value; }
        }
        public string Descripcion
        {
            get{ return this.strDescripcion; }
            set{ this.strDescripcion = value; }
        }

        /// <summary>
        /// Fill opens and closes the connection itself, and the result table is named after the
        /// procedure; exceptions pass to the caller unchanged.
        /// </summary>
        public static DataSet getLista()
        {
            try
            {
                BRIDEVEL.Componentes.BD.BDAcceso objAccessBD = new Componentes.BD.BDAcceso();
                SqlConnection objConn = objAccessBD.GetConnectionPVentas();
                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(new SqlCommand("get_TRP_TIPOESTRATEGIACOMERCIAL", objConn) { CommandType = CommandType.StoredProcedure });
                DataSet ds = new DataSet();
                objSqlDataAdapter.Fill(ds, "get_TRP_TIPOESTRATEGIACOMERCIAL");
                return ds;
            }
            catch (Exception) 
            {
                throw;
            }
        }
    }
}
