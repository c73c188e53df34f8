/*
 * Represents one contact reason (id, name, active flag) and saves it through stored procedures on
 * the BDAcceso.GetConnectionPVentas connection. Adicionar inserts it and stores the generated id
 * in CodigoMotivoContacto, while Actualizar sends that id as the key, so it needs Adicionar to
 * have run or the id to be set first. ListarMotivoContacto is static and returns the reasons
 * without needing an instance.
 */
using System;

namespace BraneTro.Clases.CallCenter
{
    public class MotivoContacto
    {
        #region "Variables locales"
        /// <summary>
        /// Zero until Adicionar reads back the new id or a caller sets it; Actualizar uses it to
        /// choose the row to change.
        /// </summary>
        private short shortCodigoMotivoContacto = 0;
        private string stringNombreMotivoContacto;
        /// <summary>
        /// Sent as a SQL bit, true as 1 and false as 0; a new instance starts as false.
        /// </summary>
        private bool boolEstadoMotivoContacto;
        #endregion
        #region "Propiedades"

        public short CodigoMotivoContacto
        {
            get
            {
                return this.shortCodigoMotivoContacto;
            }
            set
            {
                this.shortCodigoMotivoContacto = value;
            }
        }
        public string NombreMotivoContacto
        {
            get
            {
                return stringNombreMotivoContacto;
            }
            set
            {
                stringNombreMotivoContacto = value;
            }
        }
        public bool EstadoMotivocontacto
        {
            get
            {
                return boolEstadoMotivoContacto;
            }
            set
            {
                boolEstadoMotivoContacto = value;
            }
        }
        #endregion
        public MotivoContacto()
        {
        }
        public void Adicionar()
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            System.Data.SqlClient.SqlConnection SqlCnn = objAccesoBD.GetConnectionPVentas();
            System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand("CCT_INSERTARMOTIVOCONTACTO", SqlCnn);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.SqlClient.SqlParameter P1 = new System.Data.SqlClient.SqlParameter("@MOTCONTID", System.Data.SqlDbType.SmallInt);
            P1.Direction = System.Data.ParameterDirection.Output;
            objCommand.Parameters.Add(P1);

            System.Data.SqlClient.SqlParameter P2 = new System.Data.SqlClient.SqlParameter("@MOTCONTNOMBRE", System.Data.SqlDbType.VarChar, 100);
            P2.Value = stringNombreMotivoContacto;
            objCommand.Parameters.Add(P2);

            System.Data.SqlClient.SqlParameter P3 = new System.Data.SqlClient.SqlParameter("@MOTCONTESTADO", System.Data.SqlDbType.Bit);
            P3.Value = boolEstadoMotivoContacto;
            objCommand.Parameters.Add(P3);

            SqlCnn.Open();
            System.Data.SqlClient.SqlTransaction SqlTra = SqlCnn.BeginTransaction();
            objCommand.Transaction = SqlTra;
            try
            {
                objCommand.ExecuteNonQuery();
                this.shortCodigoMotivoContacto = Convert.ToInt16(P1.Value.ToString());
                SqlTra.Commit();
                SqlCnn.Close();
            }
            catch (Exception ex)
            {
                // Rollback, close and rethrow leave CodigoMotivoContacto unchanged when the
                // procedure fails.
                SqlTra.Rollback();
                SqlCnn.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Overwrites the name and flag of the row whose id is CodigoMotivoContacto; nothing is
        /// read back, and with an id of 0 the procedure receives 0.
        /// </summary>
        public void Actualizar()
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            System.Data.SqlClient.SqlConnection SqlCnn = objAccesoBD.GetConnectionPVentas();
            System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand("CCT_ACTUALIZARMOTIVOCONTACTO", SqlCnn);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.SqlClient.SqlParameter P1 = new System.Data.SqlClient.SqlParameter("@MOTCONTID", System.Data.SqlDbType.SmallInt);
            P1.Value = shortCodigoMotivoContacto;
            objCommand.Parameters.Add(P1);

            System.Data.SqlClient.SqlParameter P2 = new System.Data.SqlClient.SqlParameter("@MOTCONTNOMBRE", System.Data.SqlDbType.VarChar, 100);
            P2.Value = stringNombreMotivoContacto;
            objCommand.Parameters.Add(P2);

            System.Data.SqlClient.SqlParameter P3 = new System.Data.SqlClient.SqlParameter("@MOTCONTESTADO", System.Data.SqlDbType.Bit);
            P3.Value = boolEstadoMotivoContacto;
            objCommand.Parameters.Add(P3);

            SqlCnn.Open();
            System.Data.SqlClient.SqlTransaction SqlTra = SqlCnn.BeginTransaction();
            objCommand.Transaction = SqlTra;
            try
            {
                objCommand.ExecuteNonQuery();
                SqlTra.Commit();
                SqlCnn.Close();
            }
            catch (Exception ex)
            {
                SqlTra.Rollback();
                SqlCnn.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Returns the reasons from CCT_GETLISTAMOTIVOCONTACTO in table CCT_MOTIVOCONTACTO; since
        /// the connection starts closed, Fill opens it and closes it again.
        /// </summary>
        public static System.Data.DataSet ListarMotivoContacto()
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();

            System.Data.SqlClient.SqlConnection SqlCnn = objAccesoBD.GetConnectionPVentas();

            System.Data.SqlClient.SqlDataAdapter objAdapter = new System.Data.SqlClient.SqlDataAdapter("CCT_GETLISTAMOTIVOCONTACTO", SqlCnn);
            System.Data.DataSet objDataSet = new System.Data.DataSet();
            objAdapter.Fill(objDataSet, "CCT_MOTIVOCONTACTO");

            return objDataSet;

        }
    }
}
