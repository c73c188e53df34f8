/*
 * Holds the fields of one record written by ENV_INSERTARCRUCEFINANCIERA and reads such records
 * back, using the sales connection from BDAcceso. The instance also serves as a filter. The
 * parameterless TraerFinanciera passes its filled-in search fields to a stored procedure, while
 * the overload builds a SQL query over CRUCEFINAN from office, region and a date range. Adicionar
 * inserts the record, sending optional fields only when they hold a value, and reports failure
 * through its returned string rather than an exception. Every method reads the properties
 * directly, so set them before calling.
 */
using System;
using System.Data;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
/// <summary>
/// Summary description for Financiera
/// </summary>
namespace BraneTro.Clases
{
    public class Financiera
    {

        /// <summary>
        /// String fields start as string.Empty because the methods treat an empty value as not
        /// given and leave out its parameter.
        /// </summary>
        private string strOficina = string.Empty;
        public string Oficina
        {
            get { return strOficina; }
            set { strOficina = value; }
        }
        private string strConsecutivo = string.Empty;
        public string Consecutivo
        {
            get { return strConsecutivo; }
            set { strConsecutivo = value; }
        }

        private string strFactura = string.Empty;
        public string Factura
        {
            get { return strFactura; }
            set { strFactura = value; }
        }

        /// <summary>
        /// Fecha is never initialized here, so until it is set it holds DateTime.MinValue, which is
        /// earlier than the SQL DateTime type accepts. Adicionar always sends it, so such a call
        /// fails and returns the error message.
        /// </summary>
        private DateTime dtFecha;
        public DateTime Fecha
        {
            get { return dtFecha; }
            set { dtFecha = value; }
        }

        /// <summary>
        /// Numeric fields start at 0, and Adicionar sends each one only when it is greater than
        /// zero.
        /// </summary>
        private double dblValorDeclarado = 0;
        public double ValorDeclarado 
        {
            get { return dblValorDeclarado; }
            set { dblValorDeclarado = value; }
        }

        private double dblFlete = 0;
        public double Flete
        {
            get { return dblFlete; }
            set { dblFlete = value; }
        }

        private double dblSeguro = 0;
        public double Seguro
        {
            get { return dblSeguro; }
            set { dblSeguro = value; }
        }

        private double dblFOB = 0;
        public double FOB
        {
            get { return dblFOB; }
            set { dblFOB = value; }
        }

        private double dblTRM = 0;
        public double TRM
        {
            get { return dblTRM; }
            set { dblTRM = value; }
        }

        private double dblCifPesos = 0;
        public double CifPesos
        {
            get { return dblCifPesos; }
            set { dblCifPesos = value; }
        }

        private double dblGravamen = 0;
        public double Gravamen
        {
            get { return dblGravamen; }
            set { dblGravamen = value; }
        }

        private double dblIva = 0;
        public double Iva
        {
            get { return dblIva; }
            set { dblIva = value; }
        }

        private double dblTotal = 0;
        public double Total
        {
            get { return dblTotal; }
            set { dblTotal = value; }
        }

        private string strPosArancel = string.Empty;
        public string PosArancel
        {
            get { return strPosArancel; }
            set { strPosArancel = value; }
        }

        private string strMaster = string.Empty;
        public string Master
        {
            get { return strMaster; }
            set { strMaster = value; }
        }

        private bool blnCollect = false;
        public bool Collect
        {
            get { return blnCollect; }
            set { blnCollect = value; }
        }

        private bool blnReajuste = false;
        public bool Reajuste
        {
            get { return blnReajuste; }
            set { blnReajuste = value; }
        }


        private int intUsuario = 0;
        public int Usuario
        {
            get { return intUsuario; }
            set { intUsuario = value; }
        }


        /// <summary>
        /// Regional is read only by the query overload of TraerFinanciera, as the CODREG filter.
        /// </summary>
        private string strRegional = string.Empty;
        public string Regional
        {
            get { return strRegional; }
            set { strRegional = value; }
        }


        /// <summary>
        /// FechaInicial and FechaFinal bound the date range of the query overload, which drops
        /// their time parts.
        /// </summary>
        private DateTime dtFechaInicial;
        public DateTime FechaInicial
        {
            get { return dtFechaInicial; }
            set { dtFechaInicial = value; }
        }

        private DateTime dtFechaFinal;
        public DateTime FechaFinal
        {
            get { return dtFechaFinal; }
            set { dtFechaFinal = value; }
        }

        public DataSet TraerFinanciera()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConn = objBD.GetConnectionPVentas();
            // The parameters below are added only for fields that hold a value. Any omitted one is
            // left to the procedure, which must declare a default for it or the call fails.
            SqlCommand objCommand = new SqlCommand("ENV_GETCRUCEFINANCIERA", objConn);
            objCommand.CommandType = CommandType.StoredProcedure;

            if (strOficina != string.Empty)
            {
                SqlParameter objParaCODIGO = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                objParaCODIGO.Value = strOficina;
                objCommand.Parameters.Add(objParaCODIGO);
            }

            if (strConsecutivo != string.Empty)
            {
                SqlParameter objParaCONSECUTIVO = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                objParaCONSECUTIVO.Value = strConsecutivo;
                objCommand.Parameters.Add(objParaCONSECUTIVO);
            }

            if (strFactura != string.Empty)
            {
                SqlParameter objParaFACTURA = new SqlParameter("@FACTURA", SqlDbType.VarChar, 50);
                objParaFACTURA.Value = strFactura;
                objCommand.Parameters.Add(objParaFACTURA);
            }
            if (strMaster != string.Empty)
            {
                SqlParameter objMaster = new SqlParameter("@MASTER", SqlDbType.VarChar, 50);
                objMaster.Value = strMaster;
                objCommand.Parameters.Add(objMaster);
            }
            if (intUsuario != 0)
            {
                SqlParameter objParaUsuarioCODIGO = new SqlParameter("@CODUSU", SqlDbType.Int);
                objParaUsuarioCODIGO.Value = intUsuario;
                objCommand.Parameters.Add(objParaUsuarioCODIGO);
            }

            DataSet DS = new DataSet();
            SqlDataAdapter DA = new SqlDataAdapter(objCommand);
            // Whatever the procedure returns, the result table inside the DataSet is named
            // GEN_CIUDADES and is found under that name.
            DA.Fill(DS, "GEN_CIUDADES");

            return DS;
        }

        public DataSet TraerFinanciera(bool blnTraerVista )
        {
             // The WHERE clause is built only from fixed fragments, and every value is bound
             // through a parameter, so no property text goes into the SQL.
             string strSQL = string.Empty;
             string strWhere = string.Empty;

            if (strOficina != string.Empty)
            {
                strWhere += "CODOFI = @CODOFI";
            }
            if (strRegional != string.Empty)
            {
                if (strWhere != string.Empty) strWhere += " AND ";
                strWhere += "CODREG = @CODREG";
            }
            // The date condition is always appended, so the clause is never empty and the check
            // before WHERE always passes. Example: with Oficina set and Regional empty, the text
            // becomes WHERE CODOFI = @CODOFI AND (FECHA >= @FECINI AND FECHA < @FECFIN).
            if (strWhere != string.Empty) strWhere += " AND ";
            strWhere += "(FECHA >= @FECINI AND FECHA < @FECFIN)";
            strSQL = "SELECT * FROM CRUCEFINAN ";

            if(strWhere != string.Empty ) strSQL +="WHERE "+ strWhere;

            BDAcceso objBD = new BDAcceso();
            SqlConnection objConn = objBD.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand(strSQL, objConn);
            objCommand.CommandType = CommandType.Text;

            // Each parameter is added under the same test as its fragment above, so every
            // placeholder in the text has a matching parameter. Changing one test without the
            // other breaks the query.
            if (strOficina != string.Empty)
            {
                SqlParameter objParaCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar);
                // A null Oficina passes the test above, since null differs from string.Empty, and
                // the coalesce then sends an empty string instead.
                objParaCODOFI.Value = (object)strOficina ?? string.Empty;
                objCommand.Parameters.Add(objParaCODOFI);
            }
            if (strRegional != string.Empty)
            {
                SqlParameter objParaCODREG = new SqlParameter("@CODREG", SqlDbType.VarChar);
                objParaCODREG.Value = (object)strRegional ?? string.Empty;
                objCommand.Parameters.Add(objParaCODREG);
            }
            SqlParameter objParaFECINI = new SqlParameter("@FECINI", SqlDbType.DateTime);
            objParaFECINI.Value = dtFechaInicial.Date;
            objCommand.Parameters.Add(objParaFECINI);

            SqlParameter objParaFECFIN = new SqlParameter("@FECFIN", SqlDbType.DateTime);
            // The end bound is midnight after FechaFinal's date, compared with strictly-less-than,
            // so rows at any time on the final day are included. A final date equal to the start
            // date returns that one whole day.
            objParaFECFIN.Value = dtFechaFinal.Date.AddDays(1);
            objCommand.Parameters.Add(objParaFECFIN);
            
            DataSet DS = new DataSet();
            SqlDataAdapter DA = new SqlDataAdapter(objCommand);
            // The result table inside the DataSet is named GEN_CRUCEFINANCIERO.
            DA.Fill(DS, "GEN_CRUCEFINANCIERO");

            return DS;
        }

        public string Adicionar()
        {

            BDAcceso objBD = new BDAcceso();
            System.Data.SqlClient.SqlConnection objConn = objBD.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("ENV_INSERTARCRUCEFINANCIERA", objConn);
            objCommand.CommandType = CommandType.StoredProcedure;

            // The connection is opened and the transaction begun before the try. An error in
            // either step is therefore thrown to the caller instead of being returned as a
            // message.
            objConn.Open();
            SqlTransaction objTrans = objConn.BeginTransaction();

            // The parameters are built inside the try, so an error while building them is also
            // rolled back and returned as a message.
            try
            {
                if (strOficina != string.Empty)
                {
                    SqlParameter objParaCODIGO = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
                    objParaCODIGO.Value = strOficina;
                    objCommand.Parameters.Add(objParaCODIGO);
                }

                if (strConsecutivo != string.Empty)
                {
                    SqlParameter objParaCONSECUTIVO = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
                    objParaCONSECUTIVO.Value = strConsecutivo;
                    objCommand.Parameters.Add(objParaCONSECUTIVO);
                }

                if (strFactura != string.Empty)
                {
                    SqlParameter objParaFACTURA = new SqlParameter("@FACTURA", SqlDbType.VarChar, 50);
                    objParaFACTURA.Value = strFactura;
                    objCommand.Parameters.Add(objParaFACTURA);
                }

                // The date is sent on every call, unlike the optional fields around it.
                SqlParameter objParaFECHACRUCE = new SqlParameter("@FECCRU", SqlDbType.DateTime);
                objParaFECHACRUCE.Value = dtFecha;
                objCommand.Parameters.Add(objParaFECHACRUCE);

                // Zero and negative amounts are left out, so the procedure cannot tell an amount
                // of 0 from one that was not given.
                if (dblValorDeclarado > 0)
                {
                    SqlParameter objParaVALDEC = new SqlParameter("@VALDEC", SqlDbType.Float);
                    objParaVALDEC.Value = dblValorDeclarado;
                    objCommand.Parameters.Add(objParaVALDEC);
                }

                if (dblFlete > 0)
                {
                    SqlParameter objParaFLETE = new SqlParameter("@FLETE_IMP", SqlDbType.Float);
                    objParaFLETE.Value = dblFlete;
                    objCommand.Parameters.Add(objParaFLETE);
                }

                if (dblSeguro > 0)
                {
                    SqlParameter objParaSEGURO = new SqlParameter("@SEGURO_IMP", SqlDbType.Float);
                    objParaSEGURO.Value = dblSeguro;
                    objCommand.Parameters.Add(objParaSEGURO);
                }

                if (dblFOB > 0)
                {
                    SqlParameter objParaFOB = new SqlParameter("@FOB", SqlDbType.Float);
                    objParaFOB.Value = dblFOB;
                    objCommand.Parameters.Add(objParaFOB);
                }

                if (dblTRM > 0)
                {
                    SqlParameter objParaTRM = new SqlParameter("@TRM", SqlDbType.Float);
                    objParaTRM.Value = dblTRM;
                    objCommand.Parameters.Add(objParaTRM);
                }

                if (dblCifPesos > 0)
                {
                    SqlParameter objParaCIFPESOS = new SqlParameter("@CIFPESOS", SqlDbType.Float);
                    objParaCIFPESOS.Value = dblCifPesos;
                    objCommand.Parameters.Add(objParaCIFPESOS);
                }


                if (dblGravamen > 0)
                {
                    SqlParameter objParaGRAVAMEN = new SqlParameter("@GRAVAMEN", SqlDbType.Float);
                    objParaGRAVAMEN.Value = dblGravamen;
                    objCommand.Parameters.Add(objParaGRAVAMEN);
                }

                if (dblIva > 0)
                {
                    SqlParameter objParaIVA = new SqlParameter("@IVA", SqlDbType.Float);
                    objParaIVA.Value = dblIva;
                    objCommand.Parameters.Add(objParaIVA);
                }
                if (dblTotal > 0)
                {
                    SqlParameter objParaTOTAL = new SqlParameter("@TOTAL", SqlDbType.Float);
                    objParaTOTAL.Value = dblTotal;
                    objCommand.Parameters.Add(objParaTOTAL);
                }

                if (strPosArancel != string.Empty)
                {
                    SqlParameter objParaPOSARANCEL = new SqlParameter("@POS_ARANCE", SqlDbType.VarChar, 30);
                    objParaPOSARANCEL.Value = strPosArancel;
                    objCommand.Parameters.Add(objParaPOSARANCEL);
                }

                if (strMaster != string.Empty)
                {
                    SqlParameter objParaMASTER = new SqlParameter("@MASTER", SqlDbType.VarChar, 50);
                    objParaMASTER.Value = strMaster;
                    objCommand.Parameters.Add(objParaMASTER);
                }

                // Collect and Reajuste are always sent, false included, with the boolean value
                // assigned to a VarChar parameter.
                SqlParameter objParaCOLLECT = new SqlParameter("@INDCOLLECT", SqlDbType.VarChar, 50);
                objParaCOLLECT.Value = blnCollect;
                objCommand.Parameters.Add(objParaCOLLECT);

                SqlParameter objParaREAJUSTE = new SqlParameter("@INDREAJ", SqlDbType.VarChar, 50);
                objParaREAJUSTE.Value = blnReajuste;
                objCommand.Parameters.Add(objParaREAJUSTE);

                if (intUsuario != 0)
                {
                    SqlParameter objParaUsuarioCODIGO = new SqlParameter("@CODUSU", SqlDbType.Int);
                    objParaUsuarioCODIGO.Value = intUsuario;
                    objCommand.Parameters.Add(objParaUsuarioCODIGO);
                }

                // The command is enlisted in the transaction just before it runs, since SqlClient
                // refuses a command on a connection with an open transaction unless it is
                // enlisted.
                objCommand.Transaction = objTrans;
                objCommand.ExecuteNonQuery();

                objTrans.Commit();
                objConn.Close();

                // An empty string means success, so the outcome is told by the returned text
                // rather than by an exception.
                return string.Empty;
            }
            catch (Exception exc)
            {
                objTrans.Rollback();
                objConn.Close();
                // On failure the insert is rolled back and only the message is returned; the
                // exception itself is not passed on.
                return exc.Message;
            }
        }
    }
}
