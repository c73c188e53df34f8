/*
 * Keeps a zone and its list of cities and moves them to and from the database through stored
 * procedures, on the connection that BDAcceso.GetConnectionPVentas returns. The constructor that
 * takes a code reads the zone name and its cities. AdicionarZona inserts the zone, reads back the
 * new code and inserts each city. ActualizarZona deletes the zone's city links, updates the name
 * and inserts the current list again. Both save methods run in one transaction that is committed
 * or rolled back as a whole. ZonaCiudad writes single city links inside the transaction the caller
 * passes in.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using System.Data;
using BraneTro.Utilidades;

namespace BraneTro.Clases
{
    public class Zona
    {
        /// <summary>
        /// Stays 0 until the loading constructor sets it or AdicionarZona stores the code that the
        /// database returns.
        /// </summary>
        private int intCodigo = 0;
        private string strNombre;
        /// <summary>
        /// Sent only by AdicionarZona; the loading constructor does not fill it and ActualizarZona
        /// does not send it.
        /// </summary>
        private string strPais = string.Empty;
        /// <summary>
        /// Each save sets Zona on every entry to this zone's code before inserting it, so entries
        /// may come in with any Zona value.
        /// </summary>
        private List<ZonaCiudad> lstZonaCiudad = new List<ZonaCiudad>();

        public int Codigo
        {
            get
            {
                return intCodigo;
            }
            set
            {
                intCodigo = value;
            }

        }

        public string Nombre
        {
            get
            {
                return strNombre;
            }
            set
            {
                strNombre = value;
            }
        }

        public string Pais
        {
            get
            {
                return strPais;
            }
            set
            {
                strPais = value;
            }
        }

        public List<ZonaCiudad> ZonaCiudad
        {
            get
            {
                return lstZonaCiudad;
            }
            set
            {
                lstZonaCiudad = value;
            }
        }

        public Zona()
        {

        }

        /// <summary>
        /// Metodo para crear el objeto Zona mediante la información que se recibe en la base de datos.
        /// </summary>
        /// <param name="intCodigoZona_p">Codigo de la zona que se desea recuparar de la base de datos.</param>
        public Zona(int intCodigoZona_p)
        {
            // SqlDataAdapter.Fill opens the closed connection and closes it again, so no explicit
            // Open is needed here.
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexionSql = objAcceso.GetConnectionPVentas();

            SqlCommand objCommandSql = new SqlCommand("GEN_GETZONA", objConexionSql);
            objCommandSql.CommandType = CommandType.StoredProcedure;

            SqlParameter SqlParam = new SqlParameter("@CODZONA", SqlDbType.Int);
            SqlParam.Value = intCodigoZona_p;
            objCommandSql.Parameters.Add(SqlParam);
            
            SqlDataAdapter objDataAdapterSql = new SqlDataAdapter(objCommandSql);

            DataSet objDatasetSql = new DataSet();
            // GEN_GETZONA has to return two result sets: the zone name, then one row per city. If
            // no row matches the code, Rows[0] throws and no Zona is built.
            objDataAdapterSql.Fill(objDatasetSql, "ENV_ZONAS");

            // Pais is not read from the result, so it keeps its empty default on a loaded zone.
            intCodigo = intCodigoZona_p;
            strNombre = objDatasetSql.Tables[0].Rows[0]["NOMZONA"].ToString();

            foreach (DataRow objRow in objDatasetSql.Tables[1].Rows)
            {
                ZonaCiudad objZonaCiudad = new ZonaCiudad();
                objZonaCiudad.Pais = objRow["CODPAI"].ToString();
                objZonaCiudad.Ciudad = objRow["CODCIU"].ToString();
                objZonaCiudad.NombreCiudad = objRow["NOMCIU"].ToString();
                objZonaCiudad.Zona = intCodigo;
                lstZonaCiudad.Add(objZonaCiudad);
            }
        }

        /// <summary>
        /// Metodo para realizar las operaciones de actualización de Zonas a la base de datos.
        /// 1. Elimina todas las ciudades que se relacionan con la zona.
        /// 2. Actualiza la zona.
        /// 3. Ingresa nuevamente todas las ciudades de la zona a la base de datos.
        /// </summary>
        public void ActualizarZona()
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexionSql = objAcceso.GetConnectionPVentas();

            SqlCommand objCommandSql = new SqlCommand("GEN_ACTUALIZARZONA", objConexionSql);
            objCommandSql.CommandType = CommandType.StoredProcedure;

            SqlParameter SqlParam = new SqlParameter("@CODZONA", SqlDbType.Int);
            SqlParam.Value = intCodigo;
            objCommandSql.Parameters.Add(SqlParam);

            SqlParam = new SqlParameter("@NOMZONA", SqlDbType.VarChar, 150);
            SqlParam.Value = strNombre;
            objCommandSql.Parameters.Add(SqlParam);

            // The connection is opened before BeginTransaction; once a local transaction is
            // pending, every command on this connection has to be given it, which is why the
            // transaction is passed down to each helper.
            objConexionSql.Open();
            SqlTransaction PSqlTransaction = objConexionSql.BeginTransaction();
            objCommandSql.Transaction = PSqlTransaction;
            try
            {
                //Elimina la zonaCiudad
                EliminarZona(PSqlTransaction);

                //Actualiza la zona
                objCommandSql.ExecuteNonQuery();

                // Inserting every entry after the delete makes the list the complete new set of
                // cities; an empty list leaves the zone with none.
                foreach (ZonaCiudad objZonaCiudad in lstZonaCiudad)
                {
                    objZonaCiudad.Zona = intCodigo;
                    objZonaCiudad.AdicionarZonaCiudad(PSqlTransaction);
                }

                PSqlTransaction.Commit();
                objConexionSql.Close();
            }
            catch (Exception e)
            {
                // Rolling back undoes the delete, the update and any inserts together, and the
                // exception then goes to the caller.
                PSqlTransaction.Rollback();
                objConexionSql.Close();
                throw e;//Manejo en la función principal
            }
        }

        /// <summary>
        /// Metodo para realizar las operaciones de adición de Zonas a la base de datos.
        /// 1. Ingresa la zona.
        /// 2. Ingresa todas las ciudades de la zona a la base de datos.
        /// </summary>
        public void AdicionarZona()
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexionSql = objAcceso.GetConnectionPVentas();

            SqlCommand objCommandSql = new SqlCommand("GEN_INSERTARZONA", objConexionSql);
            objCommandSql.CommandType = CommandType.StoredProcedure;

            SqlParameter SqlParam = new SqlParameter("@CODZONA", SqlDbType.Int);
            // Output only: the procedure supplies the new zone code, which is read after
            // ExecuteNonQuery.
            SqlParam.Direction = ParameterDirection.Output;
            objCommandSql.Parameters.Add(SqlParam);

            SqlParam = new SqlParameter("@NOMZONA", SqlDbType.VarChar, 150);
            SqlParam.Value = strNombre;
            objCommandSql.Parameters.Add(SqlParam);

            SqlParam = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            SqlParam.Value = strPais;
            objCommandSql.Parameters.Add(SqlParam);

            objConexionSql.Open();
            SqlTransaction PSqlTransaction = objConexionSql.BeginTransaction();
            objCommandSql.Transaction = PSqlTransaction;
            try
            {
                //Inserta la zona
                objCommandSql.ExecuteNonQuery();

                // If the procedure returns 12, intCodigo becomes 12 and each city below is
                // inserted under 12. A DBNull value turns into an empty string, which
                // Convert.ToInt32 rejects, and the whole insert is rolled back.
                intCodigo = Convert.ToInt32(objCommandSql.Parameters["@CODZONA"].Value.ToString());

                // The cities are inserted in the same transaction as the zone, so a failed city
                // insert also removes the new zone.
                foreach (ZonaCiudad objZonaCiudad in lstZonaCiudad)
                {
                    objZonaCiudad.Zona = intCodigo;
                    objZonaCiudad.AdicionarZonaCiudad(PSqlTransaction);
                }

                PSqlTransaction.Commit();
                objConexionSql.Close();

            }
            catch (Exception e)
            {
                PSqlTransaction.Rollback();
                objConexionSql.Close();
                throw e;//Manejo en la funcion principal
            }
        }

        /// <summary>
        /// Removes only the zone's city links, not the zone row. It runs on the connection of the
        /// transaction it is given, so that transaction has to be open and still pending.
        /// </summary>
        public void EliminarZona(SqlTransaction pSqlTransaction)
        {
                SqlCommand objCommandSql = new SqlCommand("GEN_ELIMINARZONACIUDAD",
                    pSqlTransaction.Connection);
                objCommandSql.CommandType = CommandType.StoredProcedure;

                // Declared as SmallInt here, so for this call the code has to fit that type's
                // range of -32768 to 32767.
                SqlParameter SqlParam = new SqlParameter("@CODZONA",
                    SqlDbType.SmallInt);
                SqlParam.Value = intCodigo;
                objCommandSql.Parameters.Add(SqlParam);
                objCommandSql.Transaction = pSqlTransaction;

                // The exception is passed on, so ActualizarZona's catch can roll back.
                try
                {
                    objCommandSql.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    throw e;
                }
        }

        /// <summary>
        /// Static lookup of zones for one country code; Fill manages the connection, and the first
        /// table returned is named ENV_ZONAS.
        /// </summary>
        public static DataSet TraerListadoZonas(string pstrPais)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexionSql = objAcceso.GetConnectionPVentas();

            SqlCommand objCommandSql = new SqlCommand("GEN_GETLISTADOZONAS", objConexionSql);
            objCommandSql.CommandType = CommandType.StoredProcedure;

            SqlParameter SqlParam = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            SqlParam.Value = pstrPais;
            objCommandSql.Parameters.Add(SqlParam);

            SqlDataAdapter objDataAdapterSql = new SqlDataAdapter(objCommandSql);

            DataSet objDatasetSql = new DataSet();
            objDataAdapterSql.Fill(objDatasetSql, "ENV_ZONAS");

            return objDatasetSql;
        }

    }

    /// <summary>
    /// One city link of a zone. NombreCiudad is filled only when Zona's constructor loads the link
    /// and is not sent on insert.
    /// </summary>
    public class ZonaCiudad
    {
        private int intZona = 0;
        private string strPais = string.Empty;
        private string strCiudad = string.Empty;
        private string strNombreCiudad = string.Empty;

        public int Zona
        {
            get
            {
                return intZona;
            }
            set
            {
                intZona = value;
            }
        }

        public string Pais
        {
            get
            {
                return strPais;
            }
            set
            {
                strPais = value;
            }
        }

        public string Ciudad
        {
            get
            {
                return strCiudad;
            }
            set
            {
                strCiudad = value;
            }
        }

        public string NombreCiudad
        {
            get
            {
                return strNombreCiudad;
            }
            set
            {
                strNombreCiudad = value;
            }
        }

        /// <summary>
        /// Needs an open, pending transaction; Zona must hold the zone's code first, which both
        /// save methods in Zona set just before calling.
        /// </summary>
        public void AdicionarZonaCiudad(SqlTransaction pSqlTransaction)
        {
                SqlCommand objCommandSql = new SqlCommand("GEN_INSERTARZONACIUDAD",
                    pSqlTransaction.Connection);
                objCommandSql.CommandType = CommandType.StoredProcedure;

                SqlParameter SqlParam = new SqlParameter("@CODZONA", 
                    SqlDbType.Int);
                SqlParam.Value = intZona;
                objCommandSql.Parameters.Add(SqlParam);

                // Country and city codes are sent as VarChar(3), so SqlClient cuts longer values
                // to 3 characters before they reach the procedure.
                SqlParam = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
                SqlParam.Value = strPais;
                objCommandSql.Parameters.Add(SqlParam);

                SqlParam = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
                SqlParam.Value = strCiudad;
                objCommandSql.Parameters.Add(SqlParam);

                objCommandSql.Transaction = pSqlTransaction;

                try
                {
                    objCommandSql.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    throw e;
                }
        }

        /// <summary>
        /// Calls the same procedure as Zona.EliminarZona with only the zone code, so it removes
        /// every city of that zone, not just this one.
        /// </summary>
        public void EliminarZonaCiudad(SqlTransaction pSqlTransaction)
        {
            SqlCommand objCommandSql = new SqlCommand("GEN_ELIMINARZONACIUDAD",
                pSqlTransaction.Connection);
            objCommandSql.CommandType = CommandType.StoredProcedure;

            SqlParameter SqlParam = new SqlParameter("@CODZONA",
                SqlDbType.Int);
            SqlParam.Value = intZona;
            objCommandSql.Parameters.Add(SqlParam);
            objCommandSql.Transaction = pSqlTransaction;

            try
            {
                objCommandSql.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw e;//Manejar en la funcion Principal.
            }
        }

    }
}
