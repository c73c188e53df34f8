/*
 * Links users to process steps. AgregarUsuarioPaso and EliminarUsuarioPaso add or remove
 * responsible users, and AsignarEscalonamiento records escalation users at a given level and time.
 * The user code comes from CodigoUsuario, so it must be set before these calls and before
 * ObtenerListaUsuariosEscalonamiento; the step code is passed in on each call. The other Obtener
 * methods read lists of profiles, users per profile, step types and a step's responsible users.
 * Writes use one transaction per call on a new connection and roll back and rethrow on error;
 * reads fill a new DataTable.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;


namespace BraneTro.Clases.CallCenter
{
    /// <summary>
    /// Descripción breve de UsuarioPaso
    /// </summary>
    public class UsuarioPaso
    {
        #region "Propiedades"

        private short shrtUsuario;
        /// <summary>
        /// Set and read through the Escala and TiempoEscala properties. AsignarEscalonamiento takes
        /// its level and time as arguments and does not read these fields.
        /// </summary>
        private Int32 intEscala1;
        private Int32 intEscala2;
        private Int32 intEscala3;
        private Int32 intEscala4;
        private decimal decTiempoEscala1;
        private decimal decTiempoEscala2;
        private decimal decTiempoEscala3;

        public short CodigoUsuario
        {
            set { shrtUsuario = value; }
            get { return shrtUsuario; }
        }
        
        public Int32 Escala1
        {
            set { intEscala1 = value; }
            get { return intEscala1; }
        }

        public Int32 Escala2
        {
            set { intEscala2 = value; }
            get { return intEscala2; }
        }

        public Int32 Escala3
        {
            set { intEscala3 = value; }
            get { return intEscala3; }
        }

        public Int32 Escala4
        {
            set { intEscala4 = value; }
            get { return intEscala4; }
        }

        public decimal TiempoEscala1
        {
            set { decTiempoEscala1 = value; }
            get { return decTiempoEscala1; }
        }

        public decimal TiempoEscala2
        {
            set { decTiempoEscala2 = value; }
            get { return decTiempoEscala2; }
        }

        public decimal TiempoEscala3
        {
            set { decTiempoEscala3 = value; }
            get { return decTiempoEscala3; }
        }

        #endregion

        /// <summary>
        /// Adds this object's user as responsible for step codigoPaso in a committed transaction.
        /// </summary>
        public void AgregarUsuarioPaso(Int32 codigoPaso)
        {
            BDAcceso o = new BDAcceso();
            SqlConnection cn = o.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CCT_INSERTARUSUARIORESPONSABLEPASO", cn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p1 = new SqlParameter("@PASID", SqlDbType.Int);
            p1.Value = codigoPaso;
            cmd.Parameters.Add(p1);

            SqlParameter p2 = new SqlParameter("@USUID", SqlDbType.SmallInt);
            p2.Value = Convert.ToInt16(shrtUsuario);
            cmd.Parameters.Add(p2);

            cn.Open();
            SqlTransaction tr = cn.BeginTransaction();
            cmd.Transaction = tr;

            try
            {
                cmd.ExecuteNonQuery();
                tr.Commit();
                cn.Close();
            }
            catch (Exception e)
            {
                tr.Rollback();
                cn.Close();
                throw e;
            }
        }

        /// <summary>
        /// Records this object's user for step codigoPaso at level nivel with the time
        /// tiempoEscalonamiento, plus an optional second user code.
        /// </summary>
        public void AsignarEscalonamiento(Int32 codigoPaso, decimal tiempoEscalonamiento, short nivel, short usuarioEscalonamiento)
        {
            BDAcceso o = new BDAcceso();
            SqlConnection cn = o.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CCT_INSERTARUSUARIOSESCALONAMIENTO", cn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p1 = new SqlParameter("@PASID", SqlDbType.Int);
            p1.Value = codigoPaso;
            cmd.Parameters.Add(p1);
            
            SqlParameter p2 = new SqlParameter("@USUID", SqlDbType.SmallInt);
            p2.Value = Convert.ToInt16(shrtUsuario);
            cmd.Parameters.Add(p2);

            SqlParameter p3 = new SqlParameter("@TIEESCN", SqlDbType.Decimal);
            p3.Value = tiempoEscalonamiento;            
            cmd.Parameters.Add(p3);

            SqlParameter p4 = new SqlParameter("@NIVEL", SqlDbType.SmallInt);
            p4.Value = nivel;            
            cmd.Parameters.Add(p4);
          
            SqlParameter p5 = new SqlParameter("@USUESC", SqlDbType.SmallInt);
            
            // 0 means no second user and is sent as SQL NULL instead of 0; for example, nivel 2
            // with usuarioEscalonamiento 0 sends NULL in @USUESC.
            if (usuarioEscalonamiento == 0)
                p5.Value = DBNull.Value;
            else
                p5.Value = usuarioEscalonamiento;

            cmd.Parameters.Add(p5);
           
            cn.Open();
            SqlTransaction tr = cn.BeginTransaction();
            cmd.Transaction = tr;

            try
            {
                cmd.ExecuteNonQuery();
                tr.Commit();
                cn.Close();
            }
            catch (Exception e)
            {
                // The rollback discards the escalation insert, and the exception goes back to the
                // caller after the connection is closed.
                tr.Rollback();
                cn.Close();
                throw e;
            }
        }

        public DataTable ObtenerPerfiles()
        {
            BDAcceso o = new BDAcceso();
            SqlConnection cn = o.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CCT_GETLISTAPERFILESCALLCENTER", cn);
            cmd.CommandType = CommandType.StoredProcedure;            

            SqlDataAdapter da;
            da = new SqlDataAdapter(cmd);
            DataTable tabla = new DataTable();
            da.Fill(tabla);
            // Fill already closes a connection that it opened itself, so this Close finds it
            // closed and has no further effect.
            cn.Close();
            return tabla;
        }

        /// <summary>
        /// Returns the users of group codigoGrupo; no field of this object is used.
        /// </summary>
        public DataTable ObtenerUsuariosPorPerfil(short codigoGrupo)
        {
            BDAcceso o = new BDAcceso();
            SqlConnection cn = o.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CCT_GETLISTAUSUARIOSPORGRUPO", cn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p1 = new SqlParameter("@CODGRUUSU", SqlDbType.SmallInt);
            p1.Value = codigoGrupo;
            cmd.Parameters.Add(p1);

            SqlDataAdapter da;
            da = new SqlDataAdapter(cmd);
            DataTable tabla = new DataTable();
            da.Fill(tabla);
            cn.Close();
            return tabla;
        }

        public DataTable ObtenerListaTipoPaso()
        {
            BDAcceso o = new BDAcceso();
            SqlConnection cn = o.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CCT_GETLISTATIPOPASO", cn);
            cmd.CommandType = CommandType.StoredProcedure;            

            SqlDataAdapter da;
            da = new SqlDataAdapter(cmd);
            DataTable tabla = new DataTable();
            da.Fill(tabla);
            cn.Close();
            return tabla;
        }

        /// <summary>
        /// Lists the responsible users of step codigoPaso without filtering by CodigoUsuario.
        /// </summary>
        public DataTable ObtenerListaUsuariosResponsablesPaso(Int32 codigoPaso)
        {
            BDAcceso o = new BDAcceso();
            SqlConnection cn = o.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CCT_GETLISTAUSUARIOSRESPONSABLESPASO", cn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p1 = new SqlParameter("@PASID", SqlDbType.Int);
            p1.Value = codigoPaso;
            cmd.Parameters.Add(p1);            

            SqlDataAdapter da;
            da = new SqlDataAdapter(cmd);
            DataTable tabla = new DataTable();
            da.Fill(tabla);
            cn.Close();
            return tabla;
        }

        /// <summary>
        /// Lists escalation users for step codigoPaso, also filtered by this object's
        /// CodigoUsuario.
        /// </summary>
        public DataTable ObtenerListaUsuariosEscalonamiento(Int32 codigoPaso)
        {
            BDAcceso o = new BDAcceso();
            SqlConnection cn = o.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CCT_GETLISTAUSUARIOSESCALONAMIENTOPASO", cn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p1 = new SqlParameter("@PASID", SqlDbType.Int);
            p1.Value = codigoPaso;
            cmd.Parameters.Add(p1);

            SqlParameter p2 = new SqlParameter("@USUID", SqlDbType.SmallInt);
            p2.Value = Convert.ToInt16(shrtUsuario);
            cmd.Parameters.Add(p2);

            SqlDataAdapter da;
            da = new SqlDataAdapter(cmd);
            DataTable tabla = new DataTable();
            da.Fill(tabla);
            cn.Close();
            return tabla;
        }
        
        /// <summary>
        /// Removes the link between step codigoPaso and the user in CodigoUsuario, so that property
        /// must hold the user to remove.
        /// </summary>
        public void EliminarUsuarioPaso(Int32 codigoPaso)
        {
            BDAcceso o = new BDAcceso();
            SqlConnection cn = o.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CCT_ELIMINARUSUARIORESPONSABLEPASO", cn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p1 = new SqlParameter("@PASID", SqlDbType.Int);
            p1.Value = codigoPaso;
            cmd.Parameters.Add(p1);

            SqlParameter p2 = new SqlParameter("@USUID", SqlDbType.SmallInt);
            p2.Value = Convert.ToInt16(shrtUsuario);
            cmd.Parameters.Add(p2);

            cn.Open();
            SqlTransaction tr = cn.BeginTransaction();
            cmd.Transaction = tr;

            try
            {
                cmd.ExecuteNonQuery();
                tr.Commit();
                cn.Close();
            }
            catch (Exception e)
            {
                tr.Rollback();
                cn.Close();
                throw e;
            }
        }       
    }
}
