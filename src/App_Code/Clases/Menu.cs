/*
 * Reads menu options through the security procedures. TraerListadoMenu returns every option in a
 * DataSet, and TraerOpcionMenu resolves a page address to its option code, returning -1 when the
 * lookup fails for any reason. The parent and child code and name properties are plain holders
 * that neither method reads or writes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Menu
{
    public class Menu
    {
        #region VARIABLES
        /// <summary>
        /// Parent and child codes start at 0 and names at an empty string until they are set
        /// through the properties.
        /// </summary>
        private int intCodpadre_g = 0;
        private string strNompadre_g = "";
        private int intCodhijo_g = 0;
        private string strNomhijo_g = "";
        #endregion

        #region PROPIEDADES
        public int CodigoPadre
        {
            get { return intCodpadre_g; }
            set { intCodpadre_g = value; }
        }

        public string NombrePadre
        {
            get { return strNompadre_g; }
            set { strNompadre_g = value; }
        }

        public int CodigoHijo
        {
            get { return intCodhijo_g; }
            set { intCodhijo_g = value; }
        }

        public string NombreHijo
        {
            get { return strNomhijo_g; }
            set { strNomhijo_g = value; }
        }
        #endregion

        #region CONSTRUCTORES
        /// <summary>
        /// INICIALIZA UNA NUEVA INSTANCIA DE MENU
        /// </summary>
        public Menu()
        { }
        #endregion
        
        #region METODOS
        /// <summary>
        /// CONSULTAR OPCIONES/MENU
        /// </summary>
        /// <returns></returns>
        public DataSet TraerListadoMenu()
        {
            BDAcceso bd = new BDAcceso();
            SqlConnection cnn = bd.GetConnectionPVentas();

            // The bare procedure name runs as a Text command. Fill opens and closes the connection
            // itself and names the result table SEG_MENU.
            SqlDataAdapter cmd = new SqlDataAdapter("SEG_GETLISTADOMENUOPCIONES", cnn);
            DataSet ds = new DataSet();
            cmd.Fill(ds, "SEG_MENU");
            return ds;
        }

        /// <summary>
        /// DEVUELVE LA OPCION DEL MENU SEGUN LA DIRECCION
        /// </summary>
        /// <param name="pstrUrl"></param>
        /// <returns></returns>
        public int TraerOpcionMenu(string pstrUrl)
        {
            // Any exception, from opening the connection to converting the result, is caught and
            // reported as -1. Callers therefore cannot tell a database failure from an unknown
            // address.
            try
            {
                BDAcceso bd = new BDAcceso();
                SqlConnection cnn = bd.GetConnectionPVentas();

                SqlCommand cmd = new SqlCommand("SEG_GETOPCIONMENU", cnn);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p_DIRURLMEN = new SqlParameter("@DIRURLMEN", SqlDbType.VarChar, 1000);
                p_DIRURLMEN.Value = pstrUrl;
                cmd.Parameters.Add(p_DIRURLMEN);

                SqlParameter p_CODOPC = new SqlParameter("@CODOPC", SqlDbType.Int);
                p_CODOPC.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(p_CODOPC);

                cnn.Open();
                cmd.ExecuteNonQuery();
                cnn.Close();
                // If the procedure leaves @CODOPC as DBNull, Convert.ToInt32 throws
                // InvalidCastException, which the catch turns into -1.
                return Convert.ToInt32(p_CODOPC.Value);
            }
            catch (Exception)
            {
                return -1;
            }
        }
        #endregion
    }
}
