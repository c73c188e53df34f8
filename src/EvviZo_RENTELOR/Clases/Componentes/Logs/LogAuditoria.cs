/*
 * Writes one audit entry for a user's operation on the data. The caller sets the four public
 * fields, then calls registrar, which sends them as the parameters of the stored procedure
 * INSERT_LOG_AUDITORIA on the connection from BDAcceso.GetConnectionPVentas. describirObjeto is a
 * separate static helper that turns an object's simple public properties into one line of text.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Reflection;
using System.Text;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Componentes.Logs
{
    /// <summary>
    /// Registro de auditoria de las operaciones que hace un usuario sobre los datos
    /// </summary>
    public class LogAuditoria
    {
        public int codigoOpcion;
        public int CodUsuario;
        public OperacionLog tipoOperacion;
        public string descripcion;

        public LogAuditoria()
        {
        }

        /// <summary>
        /// Describe las propiedades simples de un objeto como "Nombre: valor; "
        /// </summary>
        public static string describirObjeto(object objObjeto_p)
        {
            if (objObjeto_p == null)
                return String.Empty;

            StringBuilder sbDescripcion = new StringBuilder();
            foreach (PropertyInfo objPropiedad in objObjeto_p.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                Type tipo = objPropiedad.PropertyType;
                // Indexers, write-only properties and every type other than primitives, string,
                // decimal and DateTime are skipped, so an int? or enum property, or a nested
                // object, never appears in the text.
                if (!objPropiedad.CanRead || objPropiedad.GetIndexParameters().Length > 0 ||
                    !(tipo.IsPrimitive || tipo == typeof(string) || tipo == typeof(decimal) || tipo == typeof(DateTime)))
                    continue;

                object objValor;
                try
                {
                    objValor = objPropiedad.GetValue(objObjeto_p, null);
                }
                catch (Exception)
                {
                    // A getter that throws drops only that property, and the rest are still
                    // described.
                    continue;
                }
                // A null value appends nothing after the name, so Id = 5 and Nombre = null give
                // "Id: 5; Nombre: ; ", in the order reflection returns the properties.
                sbDescripcion.Append(objPropiedad.Name).Append(": ").Append(objValor).Append("; ");
            }
            return sbDescripcion.ToString();
        }

        public void registrar()
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection cnx = objAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("INSERT_LOG_AUDITORIA", cnx);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter p1 = new SqlParameter("@CODOPC", SqlDbType.Int);
            p1.Value = codigoOpcion;
            objComando.Parameters.Add(p1);

            SqlParameter p2 = new SqlParameter("@CODUSU", SqlDbType.Int);
            p2.Value = CodUsuario;
            objComando.Parameters.Add(p2);

            SqlParameter p3 = new SqlParameter("@TIPOPE", SqlDbType.Int);
            p3.Value = (int)tipoOperacion;
            objComando.Parameters.Add(p3);

            SqlParameter p4 = new SqlParameter("@DESCRIPCION", SqlDbType.NVarChar);
            p4.Value = descripcion;
            objComando.Parameters.Add(p4);

            // Open sits inside the try, so the finally still disposes the command and closes the
            // connection when opening or the procedure fails, and the exception still reaches the
            // caller.
            try
            {
                cnx.Open();
                objComando.ExecuteNonQuery();
            }
            finally
            {
                objComando.Dispose();
                cnx.Close();
            }
        }
    }
}
