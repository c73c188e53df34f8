/*
 * Ties an account setting from CuentaPUC to one office. The loading constructor sends the office
 * code, its country code and an account type to GEN_GETCUENTAPUCOFICINA and copies six output
 * parameters into the inherited properties. Actualizar sends the same three keys plus all six
 * values to GEN_ACTUALIZARCUENTAPUCOFICINA, so an object loaded this way can be edited and saved
 * back. The office is read through Codigo and Pais.Codigo, so OficinaCuenta and its Pais must be
 * set before saving.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Administracion
{
    public class CuentaPUCOficina : CuentaPUC
    {
        private Oficina objOficina_l;
        private Ruta objRuta_l;

        public Oficina OficinaCuenta
        {
            get
            {
                return objOficina_l;
            }
            set
            {
                objOficina_l = value;
            }
        }

        /// <summary>
        /// Creates an empty Oficina so OficinaCuenta is not null on a new object; its codes still
        /// have to be filled before Actualizar.
        /// </summary>
        public CuentaPUCOficina()
        {
            objOficina_l = new Oficina();
            objRuta_l = new Ruta();
        }

        /// <summary>
        /// Trae la información sobre la CuentaPUCOficina
        /// </summary>
        /// <param name="objOficina_p">Con la oficina</param>
        public CuentaPUCOficina(Oficina objOficina_p, int intTipoCuenta_p)
        {
            BDAcceso objBDAcceso_t = new BDAcceso();
            SqlConnection objCon_t = objBDAcceso_t.GetConnectionPVentas();
            SqlCommand objCommand_t = new SqlCommand("GEN_GETCUENTAPUCOFICINA", objCon_t);
            objCommand_t.CommandType = CommandType.StoredProcedure;

            /* Parametros entrada */
            SqlParameter objCODOFI = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            objCODOFI.Value = objOficina_p.Codigo;
            objCommand_t.Parameters.Add(objCODOFI);
            SqlParameter objCODPAI = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
            objCODPAI.Value = objOficina_p.Pais.Codigo;
            objCommand_t.Parameters.Add(objCODPAI);
            SqlParameter objCODCUEN = new SqlParameter("@CODCUEN", SqlDbType.Int);
            objCODCUEN.Value = intTipoCuenta_p;
            objCommand_t.Parameters.Add(objCODCUEN);
            /* Parametros salida */
            SqlParameter objCUEPUC = new SqlParameter("@CUEPUC", SqlDbType.NVarChar, 20);
            // Each output is capped by its declared size, so returned text longer than 20, 100, 1,
            // 10 or 500 characters comes back cut to that length.
            objCUEPUC.Direction = ParameterDirection.Output;
            objCommand_t.Parameters.Add(objCUEPUC);
            SqlParameter objDESCUEPUC = new SqlParameter("@DESCUEPUC", SqlDbType.NVarChar, 100);
            objDESCUEPUC.Direction = ParameterDirection.Output;
            objCommand_t.Parameters.Add(objDESCUEPUC);
            SqlParameter objNATASICON = new SqlParameter("@NATASICON", SqlDbType.NVarChar, 1);
            objNATASICON.Direction = ParameterDirection.Output;
            objCommand_t.Parameters.Add(objNATASICON);
            SqlParameter objTIPDISCON = new SqlParameter("@TIPDISCON", SqlDbType.NVarChar, 10);
            objTIPDISCON.Direction = ParameterDirection.Output;
            objCommand_t.Parameters.Add(objTIPDISCON);
            SqlParameter objFORASICON = new SqlParameter("@FORASICON", SqlDbType.NVarChar, 500);
            objFORASICON.Direction = ParameterDirection.Output;
            objCommand_t.Parameters.Add(objFORASICON);
            SqlParameter objCODDOC = new SqlParameter("@CODDOC", SqlDbType.Int);
            objCODDOC.Direction = ParameterDirection.Output;
            objCommand_t.Parameters.Add(objCODDOC);
            objCon_t.Open();
            objCommand_t.ExecuteNonQuery();
            objCon_t.Close();
            // Properties are assigned only after the call succeeds; a failing call throws before
            // any of them change.
            objOficina_l = objOficina_p;
            TipoCuenta = intTipoCuenta_p;
            // An output the procedure leaves NULL turns into an empty string through
            // DBNull.ToString, so an unmatched key yields blank text rather than an error.
            Cuenta = objCUEPUC.Value.ToString();
            Descripcion = objDESCUEPUC.Value.ToString();
            NaturalezaAsiento = objNATASICON.Value.ToString();
            TipoDistribucion = objTIPDISCON.Value.ToString();
            Formula = objFORASICON.Value.ToString();
            // Convert.ToInt32 throws InvalidCastException on DBNull, so the procedure must return
            // a document number for the constructor to finish.
            DocumentoOrigen = Convert.ToInt32(objCODDOC.Value);
        }

        /// <summary>
        /// Actualiza la CuentaPUCOficina
        /// </summary>
        public void Actualizar()
        {
            BDAcceso objBDAcceso_t = new BDAcceso();
            SqlConnection objCon_t = objBDAcceso_t.GetConnectionPVentas();
            SqlCommand objCommand_t = new SqlCommand("GEN_ACTUALIZARCUENTAPUCOFICINA", objCon_t);
            objCommand_t.CommandType = CommandType.StoredProcedure;

            /* Parámetros */
            SqlParameter objCODOFI = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            objCODOFI.Value = objOficina_l.Codigo;
            objCommand_t.Parameters.Add(objCODOFI);
            SqlParameter objCODPAI = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
            objCODPAI.Value = objOficina_l.Pais.Codigo;
            objCommand_t.Parameters.Add(objCODPAI);
            SqlParameter objCODCUEN = new SqlParameter("@CODCUEN", SqlDbType.Int);
            // TipoCuenta and the two office codes identify the row; the other six properties are
            // the values written.
            objCODCUEN.Value = this.TipoCuenta;
            objCommand_t.Parameters.Add(objCODCUEN);
            SqlParameter objCUEPUC = new SqlParameter("@CUEPUC", SqlDbType.NVarChar, 20);
            objCUEPUC.Value = this.Cuenta;
            objCommand_t.Parameters.Add(objCUEPUC);
            SqlParameter objDESCUEPUC = new SqlParameter("@DESCUEPUC", SqlDbType.NVarChar, 100);
            objDESCUEPUC.Value = this.Descripcion;
            objCommand_t.Parameters.Add(objDESCUEPUC);
            SqlParameter objNATASICON = new SqlParameter("@NATASICON", SqlDbType.NVarChar, 1);
            objNATASICON.Value = this.NaturalezaAsiento;
            objCommand_t.Parameters.Add(objNATASICON);
            SqlParameter objTIPDISCON = new SqlParameter("@TIPDISCON", SqlDbType.NVarChar, 10);
            objTIPDISCON.Value = this.TipoDistribucion;
            objCommand_t.Parameters.Add(objTIPDISCON);
            SqlParameter objFORASICON = new SqlParameter("@FORASICON", SqlDbType.NVarChar, 500);
            objFORASICON.Value = this.Formula;
            objCommand_t.Parameters.Add(objFORASICON);
            SqlParameter objCODDOC = new SqlParameter("@CODDOC", SqlDbType.Int);
            objCODDOC.Value = this.DocumentoOrigen;
            objCommand_t.Parameters.Add(objCODDOC);

            /* Ejecución */
            objCon_t.Open();
            // The connection is closed whether the call succeeds or fails, and failures are
            // rethrown.
            try
            {
                objCommand_t.ExecuteNonQuery();
                objCon_t.Close();
            }
            catch (Exception ex)
            {
                objCon_t.Close();
                throw ex;
            }
            // Reached only on success, after the connection has already been closed.
            objCon_t.Dispose();
        }
    }
}
