/*
 * Holds one report record (a code, a name and an image) and writes it through stored procedures on
 * the connection from GetConnectionPVentas. Adicionar sends the name and image to
 * SEG_INSERTARREPORTE. Actualizar sends the same values plus the code to SEG_ACTUALIZARREPORTE, so
 * Codigo must be set before an update. Each call opens its own connection and closes it after the
 * command; on failure it closes the connection and passes the exception to the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases
{
    public class Reportes
    {
        #region Atributos Privados
        /// <summary>
        /// Stays 0 unless set; only Actualizar sends it, as the key of the row to change.
        /// </summary>
        private Int32 intCodigo = 0;
        private string strNombre = string.Empty;
        private byte[] bytImagen = null;
        #endregion Atributos Privados


        #region Propiedades
        public Int32 Codigo
        {
            get { return intCodigo; }
            set { intCodigo = value; }
        }

        public string Nombre
        {
            get { return strNombre; }
            set { strNombre = value; }
        }

        public byte[] Imagen
        {
            get { return bytImagen; }
            set { bytImagen = value; }
        }
       
        #endregion
       
        #region Metodos

        public void Adicionar()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection consqlPVentas = objBDAcceso.GetConnectionPVentas();
            SqlCommand comandoSql = new SqlCommand("SEG_INSERTARREPORTE", consqlPVentas);
            try
            {
                comandoSql.CommandType = CommandType.StoredProcedure;

                // The name is sent as VarChar(50), so a longer value is cut to 50 characters; the
                // image goes as an Image parameter taken from Imagen.
                SqlParameter parNOMREPORTE = new SqlParameter("@NOMREPORTE", SqlDbType.VarChar, 50);
                parNOMREPORTE.Value = strNombre;
                comandoSql.Parameters.Add(parNOMREPORTE);

                SqlParameter parLOGO = new SqlParameter("@LOGO", SqlDbType.Image);
                parLOGO.Value = bytImagen;
                comandoSql.Parameters.Add(parLOGO);
                
                consqlPVentas.Open();

                comandoSql.ExecuteNonQuery();

                consqlPVentas.Close();
            }
            catch (Exception Err)
            {
                // The connection is opened inside the try, so it is closed here before the
                // exception is thrown again, whether the failure came from Open or from
                // ExecuteNonQuery.
                consqlPVentas.Close();
                throw Err;
            }
        }

        public void Actualizar()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection consqlPVentas = objBDAcceso.GetConnectionPVentas();
            SqlCommand comandoSql = new SqlCommand("SEG_ACTUALIZARREPORTE", consqlPVentas);
            try
            {
                comandoSql.CommandType = CommandType.StoredProcedure;

                SqlParameter parCODREPORTE = new SqlParameter("@CODREPORTE", SqlDbType.Int);
                parCODREPORTE.Value = intCodigo;
                comandoSql.Parameters.Add(parCODREPORTE);

                SqlParameter parNOMREPORTE = new SqlParameter("@NOMREPORTE", SqlDbType.VarChar, 50);
                parNOMREPORTE.Value = strNombre;
                comandoSql.Parameters.Add(parNOMREPORTE);

                SqlParameter parLOGO = new SqlParameter("@LOGO", SqlDbType.Image);
                parLOGO.Value = bytImagen;
                comandoSql.Parameters.Add(parLOGO);
                
                consqlPVentas.Open();

                comandoSql.ExecuteNonQuery();

                consqlPVentas.Close();
            }
            catch (Exception Err)
            {
                consqlPVentas.Close();
                throw Err;
            }

        }

        #endregion
    }
}
