/*
 * Reads and writes planilla header records through stored procedures, using the connection from
 * BDAcceso.GetConnectionPVentas. Adicionar inserts a header from the instance fields and copies
 * the id the database assigns back into Id. That id is the value DetallePlanilla.IdPlanilla can
 * then use. The static getPlanilla and getPlanillas overloads each build their own connection and
 * command and return a DataSet filled by SqlDataAdapter. They look planillas up by id, by exact
 * code, by partial code, or by code, provider or date range, and no state is shared between calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases
{
    public class Planilla
    {

        #region CAMPOS DE CLASE
        private int intId;
        private int intCodigo;
        private int intCliente;
        private int intCentroCosto;
        private DateTime dtFecha;
        private string strAutoriza;
        private int intUsuario;
        private bool blnActivo;
        private bool blnAreaRemota;
        #endregion

        #region PROPIEDADES

        public int Id
        {
            get { return intId; }
            set { intId = value; }
        }

        public int Codigo
        {
            get { return intCodigo; }
            set { intCodigo = value; }
        }

        public int Cliente
        {
            get { return intCliente; }
            set { intCliente = value; }
        }

        public int CentroCosto
        {
            get { return intCentroCosto; }
            set { intCentroCosto = value; }
        }

        public DateTime Fecha
        {
            get { return dtFecha; }
            set { dtFecha = value; }
        }

        public string Autoriza
        {
            get { return strAutoriza; }
            set { strAutoriza = value; }
        }

        public int Usuario
        {
            get { return intUsuario; }
            set { intUsuario = value; }
        }

        public bool Activo
        {
            get { return blnActivo; }
            set { blnActivo = value; }
        }

        public bool AreaRemota
        {
            get { return blnAreaRemota; }
            set { blnAreaRemota = value; }
        }
        #endregion

        public void Adicionar()
        {

            BDAcceso clsbd = new BDAcceso();
            SqlConnection mySqlConnection = clsbd.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("ENV_INSERTARPLANILLA", mySqlConnection);
            objCommand.CommandType = CommandType.StoredProcedure;


            SqlParameter parmID = new SqlParameter("@ID", SqlDbType.Int);
            parmID.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(parmID);

            SqlParameter parmCODIGO = new SqlParameter("@CODIGO", SqlDbType.Int);
            parmCODIGO.Value = intCodigo;
            objCommand.Parameters.Add(parmCODIGO);

            SqlParameter parmCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
            parmCODCLI.Value = intCliente;
            objCommand.Parameters.Add(parmCODCLI);

            SqlParameter parmCODEST = new SqlParameter("@ID_CENTROCOSTO", SqlDbType.Int);
            parmCODEST.Value = intCentroCosto;
            objCommand.Parameters.Add(parmCODEST);

            // The parameter size of 250 caps how much of Autoriza is sent.
            SqlParameter parmAutoriza = new SqlParameter("@AUTORIZA", SqlDbType.VarChar, 250);
            parmAutoriza.Value = strAutoriza;
            objCommand.Parameters.Add(parmAutoriza);

            SqlParameter parmAreaRemota = new SqlParameter("@INDAREAREMOTA", SqlDbType.Bit);
            parmAreaRemota.Value = blnAreaRemota;
            objCommand.Parameters.Add(parmAreaRemota);


            // The using block disposes, and so closes, the connection whether the insert finishes
            // or throws.
            using (mySqlConnection)
            {
                mySqlConnection.Open();
                objCommand.ExecuteNonQuery();
            }

            // The procedure writes output values into parmID only after execution completes, so
            // the id is read here, after the connection has closed. The value passes through its
            // string form. Example: if the procedure sets @ID to 57, Id reads 57 afterwards.
            if (parmID != null)
                intId = Convert.ToInt32(parmID.Value.ToString());
        }

        /// <summary>
        /// Fetches one planilla by id. The id goes to BDAcceso.getSqlParameter as text, declared
        /// SmallInt, under the name "ID". Fill opens the closed connection itself and closes it
        /// again, so no explicit Open or Close is needed. The result table is named
        /// get_ENV_PLANILLA.
        /// </summary>
        public static DataSet getPlanilla(int IdPlanilla)
        {

            try
            {
                BDAcceso clsbd = new BDAcceso();
                SqlConnection mySqlConnection = clsbd.GetConnectionPVentas();

                SqlCommand objCommand = new SqlCommand("get_ENV_PLANILLA", mySqlConnection);
                objCommand.CommandType = CommandType.StoredProcedure;

                objCommand.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.SmallInt, 0, IdPlanilla.ToString(), false));

                SqlDataAdapter da = new SqlDataAdapter(objCommand);
                DataSet ds = new DataSet();
                da.Fill(ds, "get_ENV_PLANILLA");

                return ds;

            }
            catch (Exception )
            {
                // Any failure (connection, parameter or procedure) reaches the caller as a new
                // plain Exception, with no inner exception and none of the original message.
                throw new Exception();
            }
        }

        /// <summary>
        /// Uses the same procedure as the id overload but filters by CODIGO, declared Int. The code
        /// travels as text, so strCodigo is expected to hold a whole number.
        /// </summary>
        public static DataSet getPlanilla(string strCodigo)
        {

            try
            {
                BDAcceso clsbd = new BDAcceso();
                SqlConnection mySqlConnection = clsbd.GetConnectionPVentas();

                SqlCommand objCommand = new SqlCommand("get_ENV_PLANILLA", mySqlConnection);
                objCommand.CommandType = CommandType.StoredProcedure;

                objCommand.Parameters.Add(BDAcceso.getSqlParameter("CODIGO", SqlDbType.Int, 0, strCodigo, false));

                SqlDataAdapter da = new SqlDataAdapter(objCommand);
                DataSet ds = new DataSet();
                da.Fill(ds, "get_ENV_PLANILLA");

                return ds;

            }
            catch (Exception )
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Lists planillas by running get_ENV_PLANILLAS with no parameters. The four-argument
        /// getPlanilla runs the same procedure with filters.
        /// </summary>
        public static DataSet getPlanillas()
        {

            try
            {
                BDAcceso clsbd = new BDAcceso();
                SqlConnection mySqlConnection = clsbd.GetConnectionPVentas();

                SqlCommand objCommand = new SqlCommand("get_ENV_PLANILLAS", mySqlConnection);
                objCommand.CommandType = CommandType.StoredProcedure;


                SqlDataAdapter da = new SqlDataAdapter(objCommand);
                DataSet ds = new DataSet();
                da.Fill(ds, "get_ENV_PLANILLAS");

                return ds;

            }
            catch (Exception )
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Searches by partial code through get_ENV_PLANILLASCONLIKE, sending the code as VarChar
        /// of up to 20 characters. The result table is named get_ENV_PLANILLAS, the same as the
        /// unfiltered list, so callers can read either result the same way.
        /// </summary>
        public static DataSet getPlanillas(string strCodigo)
        {

            try
            {
                BDAcceso clsbd = new BDAcceso();
                SqlConnection mySqlConnection = clsbd.GetConnectionPVentas();

                SqlCommand objCommand = new SqlCommand("get_ENV_PLANILLASCONLIKE", mySqlConnection);
                objCommand.CommandType = CommandType.StoredProcedure;

                objCommand.Parameters.Add(BDAcceso.getSqlParameter("CODIGO", SqlDbType.VarChar, 20, strCodigo, false));


                SqlDataAdapter da = new SqlDataAdapter(objCommand);
                DataSet ds = new DataSet();
                da.Fill(ds, "get_ENV_PLANILLAS");

                return ds;

            }
            catch (Exception )
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Which parameters get sent depends on which arguments are non-empty. The code and the
        /// provider are each sent when they are not the empty string, and the two dates are sent
        /// only when both are empty. Example: ("15", "", d1, d2) sends only CODIGO=15 and ignores
        /// the dates, while ("", "", d1, d2) sends just the date range.
        /// </summary>
        public static DataSet getPlanilla(string strCodigo, string strProveedor, DateTime dtFechaInicial, DateTime dtFechaFinal)
        {

            try
            {
                BDAcceso clsbd = new BDAcceso();
                SqlConnection mySqlConnection = clsbd.GetConnectionPVentas();

                SqlCommand objCommand = new SqlCommand("get_ENV_PLANILLAS", mySqlConnection);
                objCommand.CommandType = CommandType.StoredProcedure;

                if (strCodigo != string.Empty)
                    objCommand.Parameters.Add(BDAcceso.getSqlParameter("CODIGO", SqlDbType.Int, 0, strCodigo, false));

                if (strProveedor != string.Empty)
                    objCommand.Parameters.Add(BDAcceso.getSqlParameter("PROVEEDOR", SqlDbType.Int, 0, strProveedor, false));

                if (strCodigo == string.Empty && strProveedor == string.Empty)
                {
                    // Dates are passed as ToShortDateString text, which follows the current
                    // culture. Only the date part goes out, and the time of day is dropped.
                    objCommand.Parameters.Add(BDAcceso.getSqlParameter("FECHAINICIAL", SqlDbType.DateTime, 0, dtFechaInicial.ToShortDateString(), false));
                    objCommand.Parameters.Add(BDAcceso.getSqlParameter("FECHAFINAL", SqlDbType.DateTime, 0, dtFechaFinal.ToShortDateString(), false));
                }

                SqlDataAdapter da = new SqlDataAdapter(objCommand);
                DataSet ds = new DataSet();
                da.Fill(ds, "get_ENV_PLANILLAS");

                return ds;

            }
            catch (Exception )
            {
                throw new Exception();
            }
        }
    }
}
