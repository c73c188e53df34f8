/*
 * Holds one call-center call record and writes it, and bonus rows tied to it, to the database
 * through stored procedures on the connection from BDAcceso.GetConnectionPVentas. The caller fills
 * the properties and then calls Adicionar, which inserts the call inside a transaction and stores
 * the generated key in CodigoLlamada. AdicionarBono reads that key, so it must come after
 * Adicionar or after CodigoLlamada has been set by hand. The remaining methods ignore the instance
 * fields and return lookup data (countries, regionals, offices, shipment types, products for a
 * route, no-solution reasons, the call for a case) as DataSet or DataTable results.
 */
using System;

namespace BraneTro.Clases.CallCenter
{
    public class Llamada
    {
        #region "Variables locales"

        private long longCodigoLlamada = 0;
        private long LongCodigoContacto = 0;
        private short shortCodigoFuente = 0;
        private short shortCodigoMotivoContacto = 0;
        /// <summary>
        /// For the category, subcategory, shipment type, product, case and no-solution fields, zero
        /// means "not set": Adicionar sends SQL NULL instead of 0 for each of them.
        /// </summary>
        private short shortCodigoCategoria = 0;
        private short shortCodigoSubcategoria = 0;
        private int intCodigoTipoEnvio = 0;
        private int intCodigoProducto = 0;
        /// <summary>
        /// The country, destination country, regional, office and call-origin country codes are
        /// sent as NULL when null or empty; otherwise they go as VarChar parameters declared with
        /// sizes 3, 3, 5, 6 and 3.
        /// </summary>
        private string strCodigoPais;
        private string strCodigoPaisDestino;
        private string strCodigoRegional;
        private string strCodigoOficina;
        private long longCasoId = 0;
        /// <summary>
        /// Not read by Adicionar, which stamps the insert with DateTime.Now instead of this value.
        /// </summary>
        private DateTime dateFechaLlamada;
        private string strMotivoLlamada;
        private string strSolucionLlamada;
        private string strTipoContacto;
        private int intCodigoUsuario = 0;
        private string strCodigoPaisOrigenLlamada;
        private short shortMotivoNoSolucion = 0;

        #endregion

        #region "Propiedades"

        /// <summary>
        /// Setting this by hand lets AdicionarBono attach a bonus to an existing call without
        /// calling Adicionar first.
        /// </summary>
        public long CodigoLlamada
        {
            get { return longCodigoLlamada; }
            set { longCodigoLlamada = value; }
        }

        public long CodigoContacto
        {
            get { return LongCodigoContacto; }
            set { LongCodigoContacto = value; }
        }

        public short CodigoFuente
        {
            get { return shortCodigoFuente; }
            set { shortCodigoFuente = value; }
        }

        public short CodigoMotivoContacto
        {
            get { return shortCodigoMotivoContacto; }
            set { shortCodigoMotivoContacto = value; }
        }

        public short CodigoCategoria
        {
            get { return shortCodigoCategoria; }
            set { shortCodigoCategoria = value; }
        }

        public short CodigoSubcategoria
        {
            get { return shortCodigoSubcategoria; }
            set { shortCodigoSubcategoria = value; }
        }

        public int CodigoTipoEnvio
        {
            get { return intCodigoTipoEnvio; }
            set { intCodigoTipoEnvio = value; }
        }

        public int CodigoProducto
        {
            get { return intCodigoProducto; }
            set { intCodigoProducto = value; }
        }

        public string CodigoPais
        {
            get { return strCodigoPais; }
            set { strCodigoPais = value; }
        }

        public string CodigoPaisDestino
        {
            get { return strCodigoPaisDestino; }
            set { strCodigoPaisDestino = value; }
        }

        public string CodigoRegional
        {
            get { return strCodigoRegional; }
            set { strCodigoRegional = value; }
        }

        public string CodigoOficina
        {
            get { return strCodigoOficina; }
            set { strCodigoOficina = value; }
        }

        public long CasoId
        {
            get { return longCasoId; }
            set { longCasoId = value; }
        }

        public DateTime FechaLlamada
        {
            get { return dateFechaLlamada; }
            set { dateFechaLlamada = value; }
        }

        public string MotivoLlamada
        {
            get { return strMotivoLlamada; }
            set { strMotivoLlamada = value; }
        }

        public string SolucionLlamada
        {
            get { return strSolucionLlamada; }
            set { strSolucionLlamada = value; }
        }

        public int CodigoUsuario
        {
            get { return intCodigoUsuario; }
            set { intCodigoUsuario = value; }
        }

        public string TipoContacto
        {
            get { return strTipoContacto; }
            set { strTipoContacto = value; }
        }

        public string CodigoPaisOrigenLlamada
        {
            get { return strCodigoPaisOrigenLlamada; }
            set { strCodigoPaisOrigenLlamada = value; }
        }

        public short MotivoNoSolucion
        {
            get { return shortMotivoNoSolucion; }
            set { shortMotivoNoSolucion = value; }
        }

        #endregion

        public Llamada()
        {
        }
        public void Adicionar()
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            System.Data.SqlClient.SqlConnection SqlCnn = objAccesoBD.GetConnectionPVentas();
            System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand("CCT_INSERTARLLAMADA", SqlCnn);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            // Output only: the procedure fills it, and its value is read after ExecuteNonQuery
            // returns.
            System.Data.SqlClient.SqlParameter P1 = new System.Data.SqlClient.SqlParameter("@LLAMID", System.Data.SqlDbType.BigInt);
            P1.Direction = System.Data.ParameterDirection.Output;
            objCommand.Parameters.Add(P1);

            System.Data.SqlClient.SqlParameter P2 = new System.Data.SqlClient.SqlParameter("@CONID", System.Data.SqlDbType.BigInt);
            P2.Value = LongCodigoContacto;
            objCommand.Parameters.Add(P2);

            System.Data.SqlClient.SqlParameter P3 = new System.Data.SqlClient.SqlParameter("@FUENTEID", System.Data.SqlDbType.SmallInt);
            P3.Value = shortCodigoFuente;
            objCommand.Parameters.Add(P3);

            System.Data.SqlClient.SqlParameter P4 = new System.Data.SqlClient.SqlParameter("@MOTCONTID", System.Data.SqlDbType.SmallInt);
            P4.Value = shortCodigoMotivoContacto;
            objCommand.Parameters.Add(P4);

            System.Data.SqlClient.SqlParameter P5 = new System.Data.SqlClient.SqlParameter("@CATID", System.Data.SqlDbType.SmallInt);
            // Example: CodigoCategoria = 0 sends NULL for @CATID; CodigoCategoria = 7 sends 7.
            if (shortCodigoCategoria == 0)
                P5.Value = System.DBNull.Value;
            else
                P5.Value = shortCodigoCategoria;
            objCommand.Parameters.Add(P5);

            System.Data.SqlClient.SqlParameter P6 = new System.Data.SqlClient.SqlParameter("@SUBCATID", System.Data.SqlDbType.SmallInt);
            if (shortCodigoSubcategoria == 0)
                P6.Value = System.DBNull.Value;
            else
                P6.Value = shortCodigoSubcategoria;
            objCommand.Parameters.Add(P6);

            System.Data.SqlClient.SqlParameter P7 = new System.Data.SqlClient.SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            if (intCodigoTipoEnvio == 0)
                P7.Value = System.DBNull.Value;
            else
                P7.Value = intCodigoTipoEnvio;
            objCommand.Parameters.Add(P7);

            System.Data.SqlClient.SqlParameter P8 = new System.Data.SqlClient.SqlParameter("@CODPRD", System.Data.SqlDbType.Int);
            if (intCodigoProducto == 0)
                P8.Value = System.DBNull.Value;
            else
                P8.Value = intCodigoProducto;
            objCommand.Parameters.Add(P8);

            System.Data.SqlClient.SqlParameter P9 = new System.Data.SqlClient.SqlParameter("@CODPAI", System.Data.SqlDbType.VarChar, 3);
            // IsNullOrEmpty treats null and "" alike, so both an unset field and an empty string
            // become NULL rather than an empty code.
            if (string.IsNullOrEmpty(strCodigoPais))
                P9.Value = System.DBNull.Value;
            else
                P9.Value = strCodigoPais;
            objCommand.Parameters.Add(P9);

            System.Data.SqlClient.SqlParameter P10 = new System.Data.SqlClient.SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 5);
            if (string.IsNullOrEmpty(strCodigoRegional))
                P10.Value = System.DBNull.Value;
            else
                P10.Value = strCodigoRegional;
            objCommand.Parameters.Add(P10);

            System.Data.SqlClient.SqlParameter P11 = new System.Data.SqlClient.SqlParameter("@CODOF", System.Data.SqlDbType.VarChar, 6);
            if (string.IsNullOrEmpty(strCodigoOficina))
                P11.Value = System.DBNull.Value;
            else
                P11.Value = strCodigoOficina;
            objCommand.Parameters.Add(P11);

            System.Data.SqlClient.SqlParameter P12 = new System.Data.SqlClient.SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            if (string.IsNullOrEmpty(strCodigoPaisDestino))
                P12.Value = System.DBNull.Value;
            else
                P12.Value = strCodigoPaisDestino;
            objCommand.Parameters.Add(P12);

            System.Data.SqlClient.SqlParameter P13 = new System.Data.SqlClient.SqlParameter("@CASOID", System.Data.SqlDbType.BigInt);
            if (longCasoId == 0)
                P13.Value = System.DBNull.Value;
            else
                P13.Value = longCasoId;
            objCommand.Parameters.Add(P13);

            System.Data.SqlClient.SqlParameter P14 = new System.Data.SqlClient.SqlParameter("@LLAMFECHA", System.Data.SqlDbType.DateTime);
            // Uses the local clock of the machine running this code, not UTC.
            P14.Value = System.DateTime.Now;
            objCommand.Parameters.Add(P14);

            System.Data.SqlClient.SqlParameter P15 = new System.Data.SqlClient.SqlParameter("@MOTIVOLLAMADA", System.Data.SqlDbType.VarChar, 1000);
            P15.Value = strMotivoLlamada;
            objCommand.Parameters.Add(P15);

            System.Data.SqlClient.SqlParameter P16 = new System.Data.SqlClient.SqlParameter("@SOLUCIONLLAMADA", System.Data.SqlDbType.VarChar, 1000);
            P16.Value = strSolucionLlamada;
            objCommand.Parameters.Add(P16);

            System.Data.SqlClient.SqlParameter P17 = new System.Data.SqlClient.SqlParameter("@USUID", System.Data.SqlDbType.Int);
            P17.Value = intCodigoUsuario;
            objCommand.Parameters.Add(P17);

            // Fixed one-character type; the value is passed without the zero or empty to NULL
            // check used for the optional codes.
            System.Data.SqlClient.SqlParameter P18 = new System.Data.SqlClient.SqlParameter("@TIPCONID", System.Data.SqlDbType.Char, 1);
            P18.Value = strTipoContacto;
            objCommand.Parameters.Add(P18);

            System.Data.SqlClient.SqlParameter P19 = new System.Data.SqlClient.SqlParameter("@CODPAILLAMADA", System.Data.SqlDbType.VarChar, 3);
            if (string.IsNullOrEmpty(strCodigoPaisOrigenLlamada))
                P19.Value = System.DBNull.Value;
            else
                P19.Value = strCodigoPaisOrigenLlamada;
            objCommand.Parameters.Add(P19);

            System.Data.SqlClient.SqlParameter P20 = new System.Data.SqlClient.SqlParameter("@MOTNOSOLID", System.Data.SqlDbType.SmallInt);
            if (shortMotivoNoSolucion == 0)
                P20.Value = System.DBNull.Value;
            else
                P20.Value = shortMotivoNoSolucion;
            objCommand.Parameters.Add(P20);

            // The connection is opened only after every parameter is built, so an exception while
            // building them leaves no open connection or transaction.
            SqlCnn.Open();
            System.Data.SqlClient.SqlTransaction SqlTra = SqlCnn.BeginTransaction();
            objCommand.Transaction = SqlTra;
            try
            {
                objCommand.ExecuteNonQuery();
                // Read inside the try so a failed conversion also rolls back: if the procedure
                // left @LLAMID unset its value is DBNull, whose ToString is an empty string, and
                // Convert.ToInt64 then throws FormatException.
                this.longCodigoLlamada = Convert.ToInt64(P1.Value.ToString());
                SqlTra.Commit();
                SqlCnn.Close();
            }
            catch (Exception ex)
            {
                // Rolls back, closes and rethrows, so the caller receives the exception and
                // CodigoLlamada keeps its previous value when the procedure or the conversion
                // fails.
                SqlTra.Rollback();
                SqlCnn.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Links a bonus, given by its serial and percentage, to the call whose key is in
        /// CodigoLlamada through CCT_INSERTARBONO in its own transaction; if CodigoLlamada is still
        /// 0, the procedure receives 0 as the call key.
        /// </summary>
        public void AdicionarBono(string serialBono, int porcentaje)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            System.Data.SqlClient.SqlConnection SqlCnn = objAccesoBD.GetConnectionPVentas();
            System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand("CCT_INSERTARBONO", SqlCnn);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.SqlClient.SqlParameter P1 = new System.Data.SqlClient.SqlParameter("@LLAMID", System.Data.SqlDbType.BigInt);
            P1.Value = this.longCodigoLlamada;
            objCommand.Parameters.Add(P1);

            System.Data.SqlClient.SqlParameter P2 = new System.Data.SqlClient.SqlParameter("@BONOSERIAL", System.Data.SqlDbType.VarChar, 100);
            P2.Value = serialBono;
            objCommand.Parameters.Add(P2);

            System.Data.SqlClient.SqlParameter P3 = new System.Data.SqlClient.SqlParameter("@BONOPORCENTAJE", System.Data.SqlDbType.Int);
            P3.Value = porcentaje;
            objCommand.Parameters.Add(P3);

            // Same open, begin, execute, commit or roll back and rethrow sequence as Adicionar.
            SqlCnn.Open();
            System.Data.SqlClient.SqlTransaction SqlTra = SqlCnn.BeginTransaction();
            objCommand.Transaction = SqlTra;
            try
            {
                objCommand.ExecuteNonQuery();
                this.longCodigoLlamada = Convert.ToInt64(P1.Value.ToString());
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
        /// Returns all rows from CCT_GETLISTAPAISES in a DataSet table named GEN_PAISESOPERACION;
        /// no instance field is used. Fill opens the closed connection itself and closes it again
        /// when done.
        /// </summary>
        public System.Data.DataSet ListarPaises()
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();

            System.Data.SqlClient.SqlConnection SqlCnn = objAccesoBD.GetConnectionPVentas();

            // The procedure name is the command text with the default CommandType.Text; SQL Server
            // runs a batch made only of a procedure name as a call to that procedure.
            System.Data.SqlClient.SqlDataAdapter objAdapter = new System.Data.SqlClient.SqlDataAdapter("CCT_GETLISTAPAISES", SqlCnn);
            System.Data.DataSet objDataSet = new System.Data.DataSet();
            objAdapter.Fill(objDataSet, "GEN_PAISESOPERACION");
            SqlCnn.Close();
            return objDataSet;
        }

        /// <summary>
        /// Returns the offices for one regional code in table GEN_OFICINAS; the code is passed as
        /// given, without the empty to NULL conversion used in Adicionar.
        /// </summary>
        public System.Data.DataSet BusquedaOficinas(string strCodReg)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();

            System.Data.SqlClient.SqlConnection SqlCnn = objAccesoBD.GetConnectionPVentas();

            System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand("CCT_GETLISTAOFICINAS", SqlCnn);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.SqlClient.SqlParameter P1 = new System.Data.SqlClient.SqlParameter("@CODREG", System.Data.SqlDbType.VarChar, 3);
            P1.Value = strCodReg;
            objCommand.Parameters.Add(P1);

            System.Data.SqlClient.SqlDataAdapter objAdapter = new System.Data.SqlClient.SqlDataAdapter(objCommand);

            System.Data.DataSet objDataSet = new System.Data.DataSet();
            objAdapter.Fill(objDataSet, "GEN_OFICINAS");
            SqlCnn.Close();
            return objDataSet;
        }

        /// <summary>
        /// Returns the regionals of one country code from CCT_GETLISTAREGIONAL; the result table is
        /// named GEN_OFICINAS, the same name BusquedaOficinas uses, and callers must look it up by
        /// that name.
        /// </summary>
        public System.Data.DataSet BusquedarRegionales(string strCodPai)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();

            System.Data.SqlClient.SqlConnection SqlCnn = objAccesoBD.GetConnectionPVentas();

            System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand("CCT_GETLISTAREGIONAL", SqlCnn);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.SqlClient.SqlParameter P1 = new System.Data.SqlClient.SqlParameter("@CODPAI", System.Data.SqlDbType.VarChar, 3);
            P1.Value = strCodPai;
            objCommand.Parameters.Add(P1);

            System.Data.SqlClient.SqlDataAdapter objAdapter = new System.Data.SqlClient.SqlDataAdapter(objCommand);

            System.Data.DataSet objDataSet = new System.Data.DataSet();
            objAdapter.Fill(objDataSet, "GEN_OFICINAS");
            SqlCnn.Close();
            return objDataSet;
        }

        /// <summary>
        /// Gets the call data for a case id from CCT_GETLLAMADACASO into table CCT_LLAMADA; it
        /// fills no property of this instance, so the caller reads the DataSet directly.
        /// </summary>
        public System.Data.DataSet ObtenerLlamadaAbrirCaso(long longCodigoCaso)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            System.Data.SqlClient.SqlConnection SqlCnn = objAccesoBD.GetConnectionPVentas();

            System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand("CCT_GETLLAMADACASO", SqlCnn);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.SqlClient.SqlParameter P1 = new System.Data.SqlClient.SqlParameter("@CASOID", System.Data.SqlDbType.BigInt);
            P1.Value = longCodigoCaso;
            objCommand.Parameters.Add(P1);

            System.Data.SqlClient.SqlDataAdapter objAdapter = new System.Data.SqlClient.SqlDataAdapter(objCommand);

            System.Data.DataSet objDataSet = new System.Data.DataSet();
            objAdapter.Fill(objDataSet, "CCT_LLAMADA");
            SqlCnn.Close();

            return objDataSet;
        }
        /// <summary>
        /// Returns the rows of CCT_GETLISTAMOTIVONOSOLUCION as a bare DataTable rather than a
        /// DataSet, so there is no table name to look up.
        /// </summary>
        public System.Data.DataTable ListarMotivoNoSolucionLlamada()
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();

            System.Data.SqlClient.SqlConnection SqlCnn = objAccesoBD.GetConnectionPVentas();

            System.Data.SqlClient.SqlDataAdapter objAdapter = new System.Data.SqlClient.SqlDataAdapter("CCT_GETLISTAMOTIVONOSOLUCION", SqlCnn);
            System.Data.DataTable objDataTable = new System.Data.DataTable();
            objAdapter.Fill(objDataTable);
            SqlCnn.Close();
            return objDataTable;
        }

        /// <summary>
        /// Returns the products for an origin country, destination country and shipment type;
        /// unlike in Adicionar, a 0 type or an empty code is sent as is, not as NULL.
        /// </summary>
        public System.Data.DataTable ObtenerProductosRutaEnvio(string strPaisOrigen_p, string strPaisDestino_p, int intTipoEnvio)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();

            System.Data.SqlClient.SqlConnection SqlCnn = objAccesoBD.GetConnectionPVentas();

            System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand("CCT_GETLISTAPRODUCTOS", SqlCnn);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.SqlClient.SqlParameter P1 = new System.Data.SqlClient.SqlParameter("@CODPAIORI", System.Data.SqlDbType.VarChar, 3);
            P1.Value = strPaisOrigen_p;
            objCommand.Parameters.Add(P1);

            System.Data.SqlClient.SqlParameter P2 = new System.Data.SqlClient.SqlParameter("@CODPAIDES", System.Data.SqlDbType.VarChar, 3);
            P2.Value = strPaisDestino_p;
            objCommand.Parameters.Add(P2);

            System.Data.SqlClient.SqlParameter P3 = new System.Data.SqlClient.SqlParameter("@CODTIPENV", System.Data.SqlDbType.Int);
            P3.Value = intTipoEnvio;
            objCommand.Parameters.Add(P3);

            System.Data.SqlClient.SqlDataAdapter objAdapter = new System.Data.SqlClient.SqlDataAdapter(objCommand);

            System.Data.DataTable objDataTable = new System.Data.DataTable();
            objAdapter.Fill(objDataTable);
            SqlCnn.Close();
            return objDataTable;
        }

        /// <summary>
        /// Returns the shipment types in table PRD_TIPOSENVIO, loaded through the same text-command
        /// call as ListarPaises.
        /// </summary>
        public System.Data.DataSet TraerListadoTipoEnvios()
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccesoBD = new BRIDEVEL.Componentes.BD.BDAcceso();

            System.Data.SqlClient.SqlConnection SqlCnn = objAccesoBD.GetConnectionPVentas();

            System.Data.SqlClient.SqlDataAdapter objAdapter = new System.Data.SqlClient.SqlDataAdapter("CCT_GETLISTADOTIPOSENVIO", SqlCnn);
            System.Data.DataSet objDataSet = new System.Data.DataSet();
            objAdapter.Fill(objDataSet, "PRD_TIPOSENVIO");
            SqlCnn.Close();
            return objDataSet;
        }
    }
}
