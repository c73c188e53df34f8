/*
 * Builds a sales statistics query from a date range and up to three optional filters (regional,
 * office, destination country), runs the stored procedure ENV_GETESTADISTICAVENTAS over the
 * connection supplied by BDAcceso, and returns the rows in a DataSet table named ENV_GUIA. Callers
 * set the properties first and then call TraerDatosEstadisticaVentas. The two dates are always
 * sent. Each text filter is sent only when it is not an empty string.
 */
using System;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data;

namespace BraneTro.Clases.Estadistica
{
    public class Estadistica
    {
        #region Variables privadas
        /// <summary>
        /// Both dates default to the moment the object is created, so if neither is set the range
        /// covers almost no time.
        /// </summary>
        private DateTime dtFechaInicial_l = DateTime.Now;
        private DateTime dtFechaFinal_l = DateTime.Now;
        /// <summary>
        /// An empty string means "no filter" for this field and the two that follow; only a
        /// non-empty value turns into a procedure parameter.
        /// </summary>
        private String strRegional_l = String.Empty;
        private String strOficina_l = String.Empty;
        private String strPaisDestino_l = String.Empty;
        #endregion

        #region Propiedades
        public DateTime FechaInicial
        {
            get { return dtFechaInicial_l; }
            set { dtFechaInicial_l = value; }
        }

        public DateTime FechaFinal
        {
            get { return dtFechaFinal_l; }
            set { dtFechaFinal_l = value; }
        }

        public String Regional
        {
            get { return strRegional_l; }
            set { strRegional_l = value; }
        }

        public String Oficina
        {
            get { return strOficina_l; }
            set { strOficina_l = value; }
        }

        public String PaisDestino
        {
            get { return strPaisDestino_l; }
            set { strPaisDestino_l = value; }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Obtiene los datos de estadistica de ventas procesando los filtros asignados a los parámetros
        /// </summary>
        /// <returns>Lista de guias con la siguiente estructura: COUNT,CODREG,CODOFI,CODCIUDES</returns>
        public DataSet TraerDatosEstadisticaVentas()
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("ENV_GETESTADISTICAVENTAS",objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            // SmallDateTime keeps only minutes, so seconds in either date are rounded before they
            // reach the procedure.
            SqlParameter objFechainicial = new SqlParameter("@FECHAINICIAL",SqlDbType.SmallDateTime);
            objFechainicial.Value = dtFechaInicial_l;
            objComando.Parameters.Add(objFechainicial);

            SqlParameter objFechaFinal = new SqlParameter("@FECHAFINAL", SqlDbType.SmallDateTime);
            objFechaFinal.Value = dtFechaFinal_l;
            objComando.Parameters.Add(objFechaFinal);

            // When the regional is empty, @CODREG is left out and the procedure runs without it. A
            // value longer than the declared VarChar size of 5 is cut to that size.
            if (strRegional_l != String.Empty)
            {
                SqlParameter objCodReg = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
                objCodReg.Value = strRegional_l;
                objComando.Parameters.Add(objCodReg);
            }

            // Same rule as the regional filter, with @CODOFI limited to 6 characters.
            if (strOficina_l != String.Empty)
            {
                SqlParameter objCodOfi = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objCodOfi.Value = strOficina_l;
                objComando.Parameters.Add(objCodOfi);

            }
            
            // Same rule again, with @CODPAIDES limited to 3 characters.
            if(strPaisDestino_l != String.Empty)
            {
                SqlParameter objCodPaiDes = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                objCodPaiDes.Value = strPaisDestino_l;
                objComando.Parameters.Add(objCodPaiDes);
            }

            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet dsDataSet = new DataSet();
            // The connection is never opened here because Fill opens a closed connection itself
            // and closes it again after loading the result.
            objAdaptador.Fill(dsDataSet, "ENV_GUIA");

            return dsDataSet;
        }
        #endregion
    }
}
