/*
 * Holds a report record with a code, a name and an image, and saves it through two stored
 * procedures: Adicionar inserts the name and image, and Actualizar updates the record with the
 * given code. The properties must be set before either call, since both read the fields directly.
 * Errors close the connection and are rethrown to the caller.
 */
using System;

using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases
{
    /// <summary>
    /// Gestiona la existencia de imagenes en la tabla reportes
    /// </summary>
    public class Reportes
    {
        #region  Zona de declaración de variables privadas.

        /// <summary>
        /// An unset code is sent as 0 and an unset name as an empty string; the image has no
        /// default and stays null until set.
        /// </summary>
        int intCodigo = 0;
        string strNombre = string.Empty;
        byte[] bytImagen;

        #endregion 

        #region  Zona de definición constructores.

        #endregion

        #region  Zona de definición métodos.

        #endregion

        #region  Zona de definición propiedades.

        public int Codigo
        {
            get { return intCodigo; }
            set { intCodigo = value; }
        }

        public string Nombre
        {
            get { return strNombre; }
            set { strNombre = value; }
        }

        public Byte[] Imagen
        {
            get { return bytImagen; }
            set { bytImagen = value; }
        }

        #endregion

        #region metodos

        /// <summary>
        /// Inserts the name and image only; Codigo is not sent, so any value set in it is ignored
        /// here.
        /// </summary>
        public void Adicionar()
        {
            BDAcceso bda = new BDAcceso();
            SqlConnection conn = bda.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("SEG_INSERTARREPORTE", conn);

            try
            {
                cmd.CommandType = CommandType.StoredProcedure;

                // A name longer than the 50-character size of @NOMREPORTE is cut to 50 by the
                // parameter before it is sent.
                SqlParameter paraNomreporte = new SqlParameter("@NOMREPORTE", SqlDbType.VarChar, 50); paraNomreporte.Value = strNombre; cmd.Parameters.Add(paraNomreporte);

                SqlParameter paraLogo = new SqlParameter("@LOGO", SqlDbType.Image); paraLogo.Value = bytImagen; cmd.Parameters.Add(paraLogo);

                conn.Open();
                cmd.ExecuteNonQuery();
                conn.Close();

            }
            catch (Exception exp)
            {
                // The connection is closed on failure before the exception goes back to the
                // caller; on success it is closed right after ExecuteNonQuery.
                conn.Close();
                throw exp;
            }
        }

        public void Actualizar()
        {
            BDAcceso bda = new BDAcceso();
            SqlConnection conn = bda.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("SEG_ACTUALIZARREPORTE", conn);

            try
            {
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter paraCodigo = new SqlParameter("@CODREPORTE", SqlDbType.Int); paraCodigo.Value = intCodigo; cmd.Parameters.Add(paraCodigo);

                SqlParameter paraNomreporte = new SqlParameter("@NOMREPORTE", SqlDbType.VarChar, 50); paraNomreporte.Value = strNombre; cmd.Parameters.Add(paraNomreporte);

                SqlParameter paraLogo = new SqlParameter("@LOGO", SqlDbType.Image); paraLogo.Value = bytImagen; cmd.Parameters.Add(paraLogo);

                conn.Open();
                cmd.ExecuteNonQuery();
                conn.Close();

            }
            catch (Exception exp)
            {
                conn.Close();
                throw exp;
            }
        }

        #endregion
    }
}
