/*
 * Loads the company record into an Empresa as soon as one is constructed, so each new instance
 * costs a database round trip. Two static helpers work without an instance: one stores the
 * cash-box email send date, the other reads one named company parameter. All three use a
 * connection from BDAcceso.GetConnectionPVentas and call stored procedures.
 */
namespace BraneTro.Clases.Transporte
{
    using BRIDEVEL.Componentes.BD;
    using System;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// Clase EMPRESA
    /// </summary>
    public class Empresa
    {
        #region " Declaración de Variables "

        int intId;
        string strNit;
        string strNombre;
        string strDireccion;
        string strTelefono1;
        string strTelefono2;
        string strEmail;
        string strResolucion;
        string strResolucionAnno;
        string strNumeroDepto;
        /// <summary>
        /// intIdOcasional starts at 0 and stays 0 when the constructor does not find exactly one
        /// row.
        /// </summary>
        int intIdOcasional = 0;
        string strEmailCaja;
        DateTime dtFechaEmailCaja;

        #endregion

        #region " Propiedades "

        public int Id
        {
            get { return intId; }
            set { intId = value; }
        }
        public string Nit
        {
            get { return strNit; }
            set { strNit = value; }
        }
        public string Nombre
        {
            get { return strNombre; }
            set { strNombre = value; }
        }
        public string Direccion
        {
            get { return strDireccion; }
            set { strDireccion = value; }
        }
        public string Telefono1
        {
            get { return strTelefono1; }
            set { strTelefono1 = value; }
        }
        public string Telefono2
        {
            get { return strTelefono2; }
            set { strTelefono2 = value; }
        }
        public string Email
        {
            get { return strEmail; }
            set { strEmail = value; }
        }
        public string Resolucion
        {
            get { return strResolucion; }
            set { strResolucion = value; }
        }
        public string ResolucionAnno
        {
            get { return strResolucionAnno; }
            set { strResolucionAnno = value; }
        }
        public string NumeroDepto
        {
            get { return strNumeroDepto; }
            set { strNumeroDepto = value; }
        }
        public int IdOcasional
        {
            get { return intIdOcasional; }
            set { intIdOcasional = value; }
        }
        public string EmailCaja
        {
            get { return strEmailCaja; }
            set { strEmailCaja = value; }
        }
        public DateTime FechaEmailCaja
        {
            get { return dtFechaEmailCaja; }
            set { dtFechaEmailCaja = value; }
        }

        #endregion

        #region " Métodos "

        /// <summary>
        /// Fields are copied only when get_TRP_EMPRESA returns exactly one row; zero or several
        /// rows leave every field at its default. The integer columns are parsed through their
        /// string form with Convert.ToInt32.
        /// </summary>
        public Empresa()
        {
            try
            {
                BDAcceso objBD = new BDAcceso();
                SqlConnection objConexion = objBD.GetConnectionPVentas();
                SqlCommand objSqlCommand = new SqlCommand("get_TRP_EMPRESA", objConexion);
                objSqlCommand.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter objAdaptador = new SqlDataAdapter(objSqlCommand);
                DataSet objDataSet = new DataSet();
                objAdaptador.Fill(objDataSet, "get_TRP_EMPRESA");
                if (objDataSet.Tables.Count > 0)
                {
                    if (objDataSet.Tables[0].Rows.Count == 1)
                    {
                        this.intId = Convert.ToInt32(objDataSet.Tables[0].Rows[0]["ID"].ToString());
                        this.strNit = objDataSet.Tables[0].Rows[0]["NIT"].ToString();
                        this.strNombre = objDataSet.Tables[0].Rows[0]["NOMBRE"].ToString();
                        this.strDireccion = objDataSet.Tables[0].Rows[0]["DIRECCION"].ToString();
                        this.strTelefono1 = objDataSet.Tables[0].Rows[0]["TELEFONO1"].ToString();
                        this.strTelefono2 = objDataSet.Tables[0].Rows[0]["TELEFONO2"].ToString();
                        this.strEmail = objDataSet.Tables[0].Rows[0]["EMAIL"].ToString();
                        this.strResolucion = objDataSet.Tables[0].Rows[0]["RESOLUCION"].ToString();
                        this.strResolucionAnno = objDataSet.Tables[0].Rows[0]["RESOLUCIONANNO"].ToString();
                        // NumeroDepto is filled from the NUMEROFUECDPTO column.
                        this.strNumeroDepto = objDataSet.Tables[0].Rows[0]["NUMEROFUECDPTO"].ToString();
                        this.intIdOcasional = Convert.ToInt32(objDataSet.Tables[0].Rows[0]["IDOCASIONAL"].ToString());
                        this.strEmailCaja = objDataSet.Tables[0].Rows[0]["EMAILCAJA"].ToString();
                        // DBNull.ToString returns an empty string, so a null date skips
                        // Convert.ToDateTime and leaves dtFechaEmailCaja at DateTime.MinValue.
                        if (objDataSet.Tables[0].Rows[0]["FECHAEMAILCAJA"].ToString() != string.Empty)
                            this.dtFechaEmailCaja = Convert.ToDateTime(objDataSet.Tables[0].Rows[0]["FECHAEMAILCAJA"].ToString());
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Función que permite actualizar la fecha de envio del correo electrónico de caja
        /// </summary>
        public static void ActualizarFechaEmailCaja(DateTime dtFecha)
        {
            // Sends the date as the only parameter of set_TRP_EMPRESA. SmallDateTime keeps minute
            // precision, so seconds are not stored. The using block disposes the connection even
            // when ExecuteNonQuery throws, and the exception still reaches the caller.
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConexion = objBD.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("set_TRP_EMPRESA", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter parameter = new SqlParameter("@FECHAEMAILCAJA", SqlDbType.SmallDateTime);
            parameter.Value = (object)dtFecha;
            objSqlCommand.Parameters.Add(parameter);
            //Conecto la base de datos
            using (objConexion)
            {
                objConexion.Open();
                objSqlCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Función que permite consultar el valor de un parámetro de la empresa
        /// </summary>
        public static string ParametroEmpresa(string strParametro)
        {
            // The argument serves twice: as @PARAMETRO and as the name of the column read from the
            // result. For that reason, the single returned row must have a column with exactly
            // that name, or the DataRow indexer throws.
            try
            {
                BDAcceso objBD = new BDAcceso();
                SqlConnection objConexion = objBD.GetConnectionPVentas();
                SqlCommand objSqlCommand = new SqlCommand("get_TRP_EMPRESA_PARAMETRO", objConexion);
                objSqlCommand.CommandType = CommandType.StoredProcedure;
                SqlParameter parameter = new SqlParameter("@PARAMETRO", SqlDbType.VarChar, 30);
                parameter.Value = (object)strParametro;
                objSqlCommand.Parameters.Add(parameter);
                //Conecto la base de datos
                using (objConexion)
                {
                    objConexion.Open();
                    objSqlCommand.ExecuteNonQuery();
                    // Fill reuses the connection that is already open and leaves it open; the
                    // using block then closes it.
                    SqlDataAdapter objAdaptador = new SqlDataAdapter(objSqlCommand);
                    DataSet objDataSet = new DataSet();
                    objAdaptador.Fill(objDataSet, "get_TRP_EMPRESA_PARAMETRO");
                    if (objDataSet.Tables.Count > 0)
                    {
                        if (objDataSet.Tables[0].Rows.Count == 1)
                        {
                            // Only a single-row result yields a value; no table or any other row
                            // count falls through to the empty string returned below.
                            return objDataSet.Tables[0].Rows[0][strParametro].ToString();
                        }
                    }
                }

                return "";
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion
    }
}
