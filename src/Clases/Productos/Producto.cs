/*
 * Maps one product record of the sales database to an object and back, and offers static queries
 * that return product and shipping-type listings as DataSets. An instance is filled by one of
 * three constructors: a full load, a load without shipping types, or a load of only the volume
 * factor. It is then changed through its properties and written with Adicionar, Actualizar or
 * ActualizarEquivAlertran. Every method opens its own connection from
 * BDAcceso.GetConnectionPVentas, and the writers run all their commands inside one SqlTransaction
 * that is rolled back before the exception is passed on. The arrTiposEnvio_l list is the state
 * shared between loading and saving: loading fills it from TipoEnvio.TiposEnvioProducto and the
 * writers turn it into PRD_PRODUCTOSOPC rows.
 */
using System;
using System.Collections.Generic;
using System.Web;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using System.Data;


namespace BraneTro.Clases.Productos
{
    public class Producto
    {

        #region Variables
        /// <summary>
        /// Product code; the loading constructors set it from their argument, Adicionar overwrites
        /// it with the code the insert procedure generates, and Actualizar and
        /// ActualizarEquivAlertran send it as the key.
        /// </summary>
        private int intCodigo_l;
        private string strNombre_l;
        private string strDescripcion_l;
        /// <summary>
        /// Code and name in Alertran; no constructor fills them, Actualizar sends them only when
        /// set, and ActualizarEquivAlertran always sends them.
        /// </summary>
        private int intCodigoEquiAlertran_l;
        private string strNombreEquiAlertran_l;
        private bool blnIndCarMan_l;
        private bool blnIndVentaPost_l;
        private bool blnIndVentaCarga_l;
        /// <summary>
        /// Filled only by the (int, int) constructor from the FACTORVOLUMETRICO column; every other
        /// way of building the object leaves it at 0.
        /// </summary>
        private int intFactactorVolumen;
        #endregion

        #region Propiedades
        public int CodigoAlertTran {
            get { return intCodigoEquiAlertran_l; }
            set { intCodigoEquiAlertran_l = value; }
        }

        public int FactorVolumen {
            get { return intFactactorVolumen; }
            set { intFactactorVolumen = value; }
        }

        public string NombreAlertTran
        {
            get { return strNombreEquiAlertran_l; }
            set { strNombreEquiAlertran_l = value; }
        }
        public int Codigo
        {
            get { return intCodigo_l; }
            set { intCodigo_l = value; }
        }

        public bool IndCarMan
        {
            get { return blnIndCarMan_l; }
            set { blnIndCarMan_l = value; }
        }

        public string Nombre
        {
            get { return strNombre_l; }
            set { strNombre_l = value; }
        }

        public string Descripcion
        {
            get { return strDescripcion_l; }
            set { strDescripcion_l = value; }
        }

        public int DiasEmbolsado
        {
            get { return intDiasDiferencia_l; }
            set { intDiasDiferencia_l = value; }
        }

        /// <summary>
        /// Backed by a C# float while the procedures use SQL Float, so loading narrows the value
        /// through Convert.ToSingle and saving widens it again.
        /// </summary>
        public float PesoDesde
        {
            get { return fltPesoDesde_l; }
            set { fltPesoDesde_l = value; }
        }

        public bool IndVentaPost
        {
            get { return blnIndVentaPost_l; }
            set { blnIndVentaPost_l = value; }
        }
        public bool IndVentaCarga
        {
            get { return blnIndVentaCarga_l; }
            set { blnIndVentaCarga_l = value; }
        }

        /// <summary>
        /// When the field is null the getter hands out a new empty ArrayList without storing it, so
        /// the field stays null; Adicionar and Actualizar test the field, not this property, and
        /// treat null as no list at all.
        /// </summary>
        public System.Collections.IEnumerable TiposEnvio
        {
            get { if (arrTiposEnvio_l == null) return new System.Collections.ArrayList(); else return arrTiposEnvio_l; }
            set { arrTiposEnvio_l = value; }
        }
        #endregion

        #region Variables privadas
        private int intDiasDiferencia_l = 0;
        private float fltPesoDesde_l = 0;
        /// <summary>
        /// Protected so derived classes can set the list directly; it stays null until a
        /// constructor loads it or the TiposEnvio setter is used.
        /// </summary>
        protected System.Collections.IEnumerable arrTiposEnvio_l = null;
        #endregion
        #region Constructor

        /// <summary>
        /// Leaves every field at its default, with a null shipping-type list, for a product that
        /// will be filled through properties and then saved with Adicionar.
        /// </summary>
        public Producto()
        { }

        /// <summary>
        /// Loads the product through the output parameters of PRD_GETPRODUCTO, then loads its
        /// shipping types with a separate call.
        /// </summary>
        public Producto(int intCodigoProducto_p)
        {
            //Crea el objeto de Acceso a BD 
            BDAcceso objAccBD_l = new BDAcceso();
            SqlCommand objSqlCmd_l;
            // The connection comes from BDAcceso and is opened only around the single
            // ExecuteNonQuery below.
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            //Se crea el comando y se defina el nombre del procedimiento
            objSqlCmd_l = new SqlCommand("PRD_GETPRODUCTO", objSqlCon_l);
            objSqlCmd_l.CommandType = CommandType.StoredProcedure;
            //Define los parámetros de entrada
            SqlParameter secodigo_l = new SqlParameter("@CODPRD", SqlDbType.Int);
            secodigo_l.Value = intCodigoProducto_p; objSqlCmd_l.Parameters.Add(secodigo_l);
            //Define los parámetros de Salida
            SqlParameter senombre_l = new SqlParameter("@NOMPRD", SqlDbType.VarChar, 50);
            senombre_l.Direction = ParameterDirection.Output;
            objSqlCmd_l.Parameters.Add(senombre_l);

            SqlParameter sedescripcion_l = new SqlParameter("@DESPRD", SqlDbType.VarChar, 1000);
            sedescripcion_l.Direction = ParameterDirection.Output;
            objSqlCmd_l.Parameters.Add(sedescripcion_l);

            SqlParameter seDiasDiferencia_l = new SqlParameter("@DIADIF", SqlDbType.SmallInt);
            seDiasDiferencia_l.Direction = ParameterDirection.Output;
            objSqlCmd_l.Parameters.Add(seDiasDiferencia_l);

            SqlParameter sePesoDesde_l = new SqlParameter("@PESDES", SqlDbType.Float);
            sePesoDesde_l.Direction = ParameterDirection.Output;
            objSqlCmd_l.Parameters.Add(sePesoDesde_l);

            SqlParameter seIndCarMan_l = new SqlParameter("@INDCARMAN", SqlDbType.Bit);
            seIndCarMan_l.Direction = ParameterDirection.Output;
            objSqlCmd_l.Parameters.Add(seIndCarMan_l);

            SqlParameter seIndVentaPost_l = new SqlParameter("@INDVTAPOST", SqlDbType.Bit);
            seIndVentaPost_l.Direction = ParameterDirection.Output;
            objSqlCmd_l.Parameters.Add(seIndVentaPost_l);

            SqlParameter seIndVentaCarga_l = new SqlParameter("@INDVTACARGA", SqlDbType.Bit);
            seIndVentaCarga_l.Direction = ParameterDirection.Output;
            objSqlCmd_l.Parameters.Add(seIndVentaCarga_l);
            //Se abre la conexión ejecuta el comando, Se cierra la conexión
            objSqlCon_l.Open();
            objSqlCmd_l.ExecuteNonQuery();
            objSqlCon_l.Close();
            //Carga las variables con los datos del registro consultado
            intCodigo_l = intCodigoProducto_p;
            // The shipping types are loaded even when the product does not exist, so Codigo and
            // TiposEnvio can be set while every other field keeps its default.
            arrTiposEnvio_l=TipoEnvio.TiposEnvioProducto(intCodigoProducto_p);
            // A missing product leaves @NOMPRD as DBNull, and DBNull.ToString() gives an empty
            // string. For example, code 999 with no row leaves Nombre null, Codigo 999 and every
            // flag false.
            if (senombre_l.Value.ToString() != String.Empty)
            {
                this.strNombre_l = senombre_l.Value.ToString();
                this.strDescripcion_l = sedescripcion_l.Value.ToString();
                // The SmallInt comes back boxed and goes through its string form; a DBNull day
                // count alongside a non-empty name would make Int32.Parse throw FormatException.
                this.intDiasDiferencia_l = Int32.Parse(seDiasDiferencia_l.Value.ToString());
                this.fltPesoDesde_l = System.Convert.ToSingle(sePesoDesde_l.Value);
                // A Bit output parameter holds a bool whose ToString() is "True" or "False", which
                // is exactly what Boolean.Parse accepts.
                this.blnIndCarMan_l = Boolean.Parse(seIndCarMan_l.Value.ToString());
                this.blnIndVentaPost_l = Boolean.Parse(seIndVentaPost_l.Value.ToString());
                this.blnIndVentaCarga_l = Boolean.Parse(seIndVentaCarga_l.Value.ToString());
            }
        }

        /// <summary>
        /// Same call to PRD_GETPRODUCTO as the full loader, except that blnSinTiposEnvio = true
        /// skips loading the shipping types and fewer fields are copied.
        /// </summary>
        public Producto(int intCodigoProducto_p, bool blnSinTiposEnvio)
        {
            //Crea el objeto de Acceso a BD 
            BDAcceso objAccBD_l = new BDAcceso();
            SqlCommand objSqlCmd_l;
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            //Se crea el comando y se defina el nombre del procedimiento
            objSqlCmd_l = new SqlCommand("PRD_GETPRODUCTO", objSqlCon_l);
            objSqlCmd_l.CommandType = CommandType.StoredProcedure;
            //Define los parámetros de entrada
            SqlParameter secodigo_l = new SqlParameter("@CODPRD", SqlDbType.Int);
            secodigo_l.Value = intCodigoProducto_p; objSqlCmd_l.Parameters.Add(secodigo_l);
            //Define los parámetros de Salida
            SqlParameter senombre_l = new SqlParameter("@NOMPRD", SqlDbType.VarChar, 50);
            senombre_l.Direction = ParameterDirection.Output;
            objSqlCmd_l.Parameters.Add(senombre_l);

            SqlParameter sedescripcion_l = new SqlParameter("@DESPRD", SqlDbType.VarChar, 1000);
            sedescripcion_l.Direction = ParameterDirection.Output;
            objSqlCmd_l.Parameters.Add(sedescripcion_l);

            SqlParameter seDiasDiferencia_l = new SqlParameter("@DIADIF", SqlDbType.SmallInt);
            seDiasDiferencia_l.Direction = ParameterDirection.Output;
            objSqlCmd_l.Parameters.Add(seDiasDiferencia_l);

            SqlParameter sePesoDesde_l = new SqlParameter("@PESDES", SqlDbType.Float);
            sePesoDesde_l.Direction = ParameterDirection.Output;
            objSqlCmd_l.Parameters.Add(sePesoDesde_l);

            SqlParameter seIndCarMan_l = new SqlParameter("@INDCARMAN", SqlDbType.Bit);
            seIndCarMan_l.Direction = ParameterDirection.Output;
            objSqlCmd_l.Parameters.Add(seIndCarMan_l);

            SqlParameter seIndVentaPost_l = new SqlParameter("@INDVTAPOST", SqlDbType.Bit);
            seIndVentaPost_l.Direction = ParameterDirection.Output;
            objSqlCmd_l.Parameters.Add(seIndVentaPost_l);

            SqlParameter seIndVentaCarga_l = new SqlParameter("@INDVTACARGA", SqlDbType.Bit);
            seIndVentaCarga_l.Direction = ParameterDirection.Output;
            objSqlCmd_l.Parameters.Add(seIndVentaCarga_l);
            //Se abre la conexión ejecuta el comando, Se cierra la conexión
            objSqlCon_l.Open();
            objSqlCmd_l.ExecuteNonQuery();
            objSqlCon_l.Close();
            //Carga las variables con los datos del registro consultado
            intCodigo_l = intCodigoProducto_p;
            // When the load is skipped, arrTiposEnvio_l stays null. Calling Actualizar on such an
            // object then builds no NOT IN list, so its DELETE removes every PRD_PRODUCTOSOPC row
            // of the product.
            if(!blnSinTiposEnvio)
               arrTiposEnvio_l=TipoEnvio.TiposEnvioProducto(intCodigoProducto_p);
            if (senombre_l.Value.ToString() != String.Empty)
            {
            this.strNombre_l = senombre_l.Value.ToString();
            this.strDescripcion_l = sedescripcion_l.Value.ToString();
            this.intDiasDiferencia_l = Int32.Parse(seDiasDiferencia_l.Value.ToString());
            this.fltPesoDesde_l = System.Convert.ToSingle(sePesoDesde_l.Value);
            // IndCarMan is the only flag copied here; IndVentaPost and IndVentaCarga stay false
            // even though their output parameters were read.
            this.blnIndCarMan_l = Boolean.Parse(seIndCarMan_l.Value.ToString());
            }
        }


        /// <summary>
        /// Fills only the volume factor for one product and shipping type, read from the result set
        /// of get_PRD_PRODUCTOSOPC_FACTORVOLUMEN; Codigo and every other field keep their defaults.
        /// </summary>
        public Producto(int intCodPrd, int intCodTipEnv)
        {
            try
            {
                //Crea el objeto de Acceso a BD 
                BDAcceso objAccBD_l = new BDAcceso();
                SqlCommand objSqlCmd_l;
                SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
                //Se crea el comando y se defina el nombre del procedimiento
                objSqlCmd_l = new SqlCommand("get_PRD_PRODUCTOSOPC_FACTORVOLUMEN", objSqlCon_l);
                objSqlCmd_l.CommandType = CommandType.StoredProcedure;
                //Define los parámetros de entrada
                SqlParameter secodigo_l = new SqlParameter("@CODPRD", SqlDbType.Int);
                secodigo_l.Value = intCodPrd; objSqlCmd_l.Parameters.Add(secodigo_l);
                SqlParameter setipoproducto_l = new SqlParameter("@CODTIPENV", SqlDbType.VarChar, 50);
                setipoproducto_l.Value = intCodTipEnv; objSqlCmd_l.Parameters.Add(setipoproducto_l);
                // SqlDataAdapter.Fill opens a closed connection and closes it again itself, so
                // there is no explicit Open or Close here.
                SqlDataAdapter objSqlDapClientes_l = new SqlDataAdapter(objSqlCmd_l);
                DataSet objDstListado_l = new DataSet();
                objSqlDapClientes_l.Fill(objDstListado_l, "get_PRD_PRODUCTOSOPC");

                if (objDstListado_l.Tables.Count > 0)
                {
                    // Only a single matching row is used; zero rows or several rows leave
                    // FactorVolumen at 0.
                    if (objDstListado_l.Tables[0].Rows.Count == 1)
                    {
                        // The column goes through ToString() before Convert.ToInt32; a DBNull
                        // value becomes an empty string, which Convert.ToInt32 rejects with
                        // FormatException.
                        intFactactorVolumen = Convert.ToInt32(objDstListado_l.Tables[0].Rows[0]["FACTORVOLUMETRICO"].ToString());
                    }
                }

            }
            catch (Exception)
            {
                // A bare throw passes the exception on with its original stack trace; the catch
                // block does nothing else.
                throw;
            }
        }
        #endregion

        #region Metodos públicos
        /// <summary>
        /// Metodo para adicionar un registro de tipo producto nuevo
        /// </summary>
        public void Adicionar()
        {
            //Crea el objeto de Acceso a BD 
            BDAcceso objAccBD_l = new BDAcceso();
            // Inserts the product with PRD_INSERTARPRODUCTO, takes the generated code, and inserts
            // one PRD_PRODUCTOSOPC row per shipping type, all inside one transaction.
            SqlCommand objSqlCmd_l;
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            //Se crea el comando y se defina el nombre del procedimiento
            objSqlCmd_l = new SqlCommand("PRD_INSERTARPRODUCTO", objSqlCon_l);
            objSqlCmd_l.CommandType = CommandType.StoredProcedure;
            //Define los parámetros de entrada
            SqlParameter secodigo_l = new SqlParameter("@CODPRD", SqlDbType.Int);
            // The code is an output parameter: whatever intCodigo_l held before the call is
            // ignored and replaced by the value the procedure assigns.
            secodigo_l.Direction = ParameterDirection.Output;
            objSqlCmd_l.Parameters.Add(secodigo_l);
            SqlParameter sepNombre_l = new SqlParameter("@NOMPRD", SqlDbType.VarChar, 50);
            sepNombre_l.Value = strNombre_l;
            objSqlCmd_l.Parameters.Add(sepNombre_l);

            SqlParameter sepDescripcion_l = new SqlParameter("@DESPRD", SqlDbType.VarChar, 1000);
            sepDescripcion_l.Value = strDescripcion_l;
            objSqlCmd_l.Parameters.Add(sepDescripcion_l);

            SqlParameter sepDiasDiferencia_l = new SqlParameter("@DIADIF", SqlDbType.SmallInt);
            sepDiasDiferencia_l.Value = intDiasDiferencia_l;
            objSqlCmd_l.Parameters.Add(sepDiasDiferencia_l);
            
            SqlParameter sepPesoDesde_l = new SqlParameter("@PESDES", SqlDbType.Float);
            sepPesoDesde_l.Value = fltPesoDesde_l;
            objSqlCmd_l.Parameters.Add(sepPesoDesde_l);
            
            SqlParameter sepIndVentaPost_l = new SqlParameter("@INDVTAPOST", SqlDbType.Bit);
            sepIndVentaPost_l.Value = blnIndVentaPost_l;
            objSqlCmd_l.Parameters.Add(sepIndVentaPost_l);
            
            SqlParameter sepIndVentaCarga_l = new SqlParameter("@INDVTACARGA", SqlDbType.Bit);
            sepIndVentaCarga_l.Value = blnIndVentaCarga_l;
            objSqlCmd_l.Parameters.Add(sepIndVentaCarga_l);
            
            //Se abre la conexión y se crea la transacción
            objSqlCon_l.Open();
            // SqlClient requires every command on a connection with an open local transaction to
            // have its Transaction set, otherwise ExecuteNonQuery throws
            // InvalidOperationException.
            SqlTransaction objSqlTransac = objSqlCon_l.BeginTransaction();
            objSqlCmd_l.Transaction = objSqlTransac;
            try
            {
                //Ejecuta el comando que inserta el registro del producto
                objSqlCmd_l.ExecuteNonQuery();
                //Se almacena el codigo de acuerdo con el generado por el procedimiento almacenado
                intCodigo_l = Convert.ToInt32(secodigo_l.Value.ToString());
                //Borra los parámetros
                objSqlCmd_l.Parameters.Clear();
                //Si hay tipos de envío
                if (arrTiposEnvio_l != null)
                { 
                    //Carga el comando para insertar las opciones de productos
                    objSqlCmd_l.CommandText = "PRD_INSERTARPRODUCTOSOPC";
                    // The command object is reused under the same transaction, so its text, type
                    // and parameters are replaced rather than building a second command.
                    objSqlCmd_l.CommandType = CommandType.StoredProcedure;
                    objSqlCmd_l.Parameters.Clear();
                    objSqlCmd_l.Parameters.Add(new SqlParameter("@CODPRD", SqlDbType.Int));
                    // The two parameters are created once and only their values change on each
                    // pass of the loop.
                    objSqlCmd_l.Parameters.Add(new SqlParameter("@CODTIPENV", SqlDbType.Int));
                    //Recorre los tipos de envio
                    foreach(TipoEnvio objTip_l in arrTiposEnvio_l)
                    {
                        //Ingresa los parámetros al comando
                        objSqlCmd_l.Parameters["@CODPRD"].Value = intCodigo_l;
                        // The foreach casts each list item to TipoEnvio, so any other object in
                        // the list throws InvalidCastException, and the rollback then undoes the
                        // product insert as well.
                        objSqlCmd_l.Parameters["@CODTIPENV"].Value = objTip_l.Codigo;
                        //Ejecuta el comando de inserción de tipos de envio por producto
                        objSqlCmd_l.ExecuteNonQuery();
                    }
                }
                //Confirma la transacción
                objSqlTransac.Commit();
                // The commit happens only after the product row and every option row have been
                // written, so either all of them are saved or none are.
                objSqlCon_l.Close();
            }
            catch (Exception objExcep_l)
            {
                //Si hubo error cancela la transacción
                objSqlTransac.Rollback();
                // After a failure during the option inserts, intCodigo_l still holds the generated
                // code even though the rollback has removed that product row.
                objSqlCon_l.Close();
                throw objExcep_l;
            }
        }

        /// <summary>
        /// Actualiza la información del producto
        /// </summary>
        public void Actualizar()
        {
            // Collects the shipping-type codes as a comma-separated list with a trailing comma; it
            // is used to build the NOT IN clause of the DELETE below.
            string strCodTipoEnvio_l = "";
            //Crea el objeto de Acceso a BD 
            BDAcceso objAccBD_l = new BDAcceso();
            SqlCommand objSqlCmd_l;
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            //Se crea el comando y se defina el nombre del procedimiento
            objSqlCmd_l = new SqlCommand("PRD_ACTUALIZARPRODUCTO", objSqlCon_l);
            objSqlCmd_l.CommandType = CommandType.StoredProcedure;
            //Define los parámetros de entrada
            SqlParameter secodigo_l = new SqlParameter("@CODPRD", SqlDbType.Int);
            // The product is identified by intCodigo_l, so the object must already hold a loaded
            // or generated code.
            secodigo_l.Value = intCodigo_l;
            objSqlCmd_l.Parameters.Add(secodigo_l);

            SqlParameter sepNombre = new SqlParameter("@NOMPRD", SqlDbType.VarChar, 50);
            sepNombre.Value = strNombre_l;
            objSqlCmd_l.Parameters.Add(sepNombre);

            SqlParameter sepDescripcion_l = new SqlParameter("@DESPRD", SqlDbType.VarChar, 1000);
            sepDescripcion_l.Value = strDescripcion_l;
            objSqlCmd_l.Parameters.Add(sepDescripcion_l);

            SqlParameter sepDiasDiferencia_l = new SqlParameter("@DIADIF", SqlDbType.SmallInt);
            sepDiasDiferencia_l.Value = intDiasDiferencia_l;
            objSqlCmd_l.Parameters.Add(sepDiasDiferencia_l);
            
            SqlParameter sepPesoDesde_l = new SqlParameter("@PESDES", SqlDbType.Float);
            sepPesoDesde_l.Value = fltPesoDesde_l;
            objSqlCmd_l.Parameters.Add(sepPesoDesde_l);
            
            SqlParameter sepIndVentaPost_l = new SqlParameter("@INDVTAPOST", SqlDbType.Bit);
            sepIndVentaPost_l.Value = blnIndVentaPost_l;
            objSqlCmd_l.Parameters.Add(sepIndVentaPost_l);
            
            SqlParameter sepIndVentaCarga_l = new SqlParameter("@INDVTACARGA", SqlDbType.Bit);
            sepIndVentaCarga_l.Value = blnIndVentaCarga_l;
            objSqlCmd_l.Parameters.Add(sepIndVentaCarga_l);
            
            // @CODPRDINT is added only for a positive Alertran code; for 0 or a negative code the
            // parameter is left out of the call entirely.
            if (intCodigoEquiAlertran_l > 0)
            {
                SqlParameter seCodPrd_l = new SqlParameter("@CODPRDINT", SqlDbType.Int);
                seCodPrd_l.Value = intCodigoEquiAlertran_l;
                objSqlCmd_l.Parameters.Add(seCodPrd_l);
            }
            // A null name passes the first test, because null differs from an empty string, and is
            // stopped by the second test, so only a real name is sent.
            if (strNombreEquiAlertran_l != string.Empty && strNombreEquiAlertran_l!=null)
            {
                SqlParameter seNomPrd_l = new SqlParameter("@NOMPRDINT", SqlDbType.VarChar, 50);
                seNomPrd_l.Value = strNombreEquiAlertran_l;
                objSqlCmd_l.Parameters.Add(seNomPrd_l);
            }
            //Se abre la conexión y se crea la transacción
            objSqlCon_l.Open();
            // Only PRD_ACTUALIZARPRODUCTO, the DELETE and the option inserts run inside this
            // transaction; the parameters are built before it starts.
            SqlTransaction objSqlTransac = objSqlCon_l.BeginTransaction();
            objSqlCmd_l.Transaction = objSqlTransac;
            try
            {
                //Se ejecuta el commando para actualizar el producto
                objSqlCmd_l.ExecuteNonQuery();
                //Se borran los parámetros del commando
                objSqlCmd_l.Parameters.Clear();
                //Se crea una cadena con los codigos de tipos de envío
                if (arrTiposEnvio_l != null)
                {
                    // Example: shipping types with codes 3 and 7 give strCodTipoEnvio_l = "3,7,".
                    foreach (TipoEnvio objTipEnv_l in arrTiposEnvio_l)
                    {
                        strCodTipoEnvio_l += objTipEnv_l.Codigo + ",";
                    }
                }
                //Se elimina de las opciones de tipos envio, las que no pertenecen al producto.
                objSqlCmd_l.CommandText = "DELETE FROM PRD_PRODUCTOSOPC WHERE CODPRD =" + intCodigo_l.ToString();
                // With "3,7," the trailing comma is removed and the text ends in "AND CODTIPENV
                // NOT IN (3,7)", which keeps the options still in the list. With a null or empty
                // list there is no clause, and every option of the product is deleted.
                if (strCodTipoEnvio_l != string.Empty)
                    objSqlCmd_l.CommandText += " AND CODTIPENV NOT IN (" + strCodTipoEnvio_l.Remove(strCodTipoEnvio_l.Length - 1, 1) + ")";
                // CommandType is set back to Text because the same command was a stored procedure
                // call on the previous execution.
                objSqlCmd_l.CommandType = CommandType.Text;
                objSqlCmd_l.ExecuteNonQuery();
                //Si existen tipos de envio
                if (arrTiposEnvio_l != null)
                {
                    // After the stale options are deleted, every code in the list, both kept and
                    // new, is passed to PRD_INSERTARPRODUCTOSOPC on the same transaction.
                    objSqlCmd_l.CommandText = "PRD_INSERTARPRODUCTOSOPC";
                    objSqlCmd_l.CommandType = CommandType.StoredProcedure;
                    objSqlCmd_l.Parameters.Clear();
                    objSqlCmd_l.Parameters.Add(new SqlParameter("@CODPRD", SqlDbType.Int));
                    objSqlCmd_l.Parameters.Add(new SqlParameter("@CODTIPENV", SqlDbType.Int));
                    foreach (TipoEnvio objTipEnv_l in arrTiposEnvio_l)
                    {
                        objSqlCmd_l.Parameters["@CODPRD"].Value = intCodigo_l;
                        objSqlCmd_l.Parameters["@CODTIPENV"].Value = objTipEnv_l.Codigo;
                        objSqlCmd_l.ExecuteNonQuery();
                    }
                }
                // The product update, the DELETE and the inserts become visible together only at
                // this commit.
                objSqlTransac.Commit();
                objSqlCon_l.Close();
            }
            catch (Exception objExcep_l)
            {
                // Any failure in the update, the DELETE or the inserts undoes all three before the
                // exception is thrown again to the caller.
                objSqlTransac.Rollback();
                objSqlCon_l.Close();
                throw objExcep_l;
            }
        }

        /// <summary>
        /// Actualiza la información del codigo y nombre del producto en Alertran
        /// </summary>
        public void ActualizarEquivAlertran()
        {
            //Crea el objeto de Acceso a BD 
            BDAcceso objAccBD_l = new BDAcceso();
            // Calls the same PRD_ACTUALIZARPRODUCTO procedure, but sends only code, name and both
            // Alertran values; description, days, weight, flags and shipping types are not passed
            // and not touched by this method.
            SqlCommand objSqlCmd_l;
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            //Se crea el comando y se defina el nombre del procedimiento
            objSqlCmd_l = new SqlCommand("PRD_ACTUALIZARPRODUCTO", objSqlCon_l);
            // The connection is opened and the transaction begun before the parameters are built,
            // so any failure while building them also goes through the rollback.
            objSqlCon_l.Open();
            //Se inicia la transacción
            SqlTransaction objSqlTransac = objSqlCon_l.BeginTransaction();
            try
            {
                objSqlCmd_l.CommandType = CommandType.StoredProcedure;
                //Define los parámetros de entrada
                SqlParameter secodigo_l = new SqlParameter("@CODPRD", SqlDbType.Int);
                secodigo_l.Value = intCodigo_l;
                objSqlCmd_l.Parameters.Add(secodigo_l);

                SqlParameter sepNombre = new SqlParameter("@NOMPRD", SqlDbType.VarChar, 50);
                sepNombre.Value = strNombre_l;
                objSqlCmd_l.Parameters.Add(sepNombre);

                    // Unlike Actualizar, both Alertran parameters are always sent, even when the
                    // code is 0 or the name is null.
                    SqlParameter seCodPrd_l = new SqlParameter("@CODPRDINT", SqlDbType.Int);
                    seCodPrd_l.Value = intCodigoEquiAlertran_l;
                    objSqlCmd_l.Parameters.Add(seCodPrd_l);

                    SqlParameter seNomPrd_l = new SqlParameter("@NOMPRDINT", SqlDbType.VarChar, 50);
                    seNomPrd_l.Value = strNombreEquiAlertran_l;
                    objSqlCmd_l.Parameters.Add(seNomPrd_l);

                // The transaction must be attached to the command before ExecuteNonQuery, for the
                // same SqlClient rule as in Adicionar.
                objSqlCmd_l.Transaction = objSqlTransac;
                //Se ejecuta el commando para actualizar el producto
                objSqlCmd_l.ExecuteNonQuery();
                //Se borran los parámetros del commando
                objSqlCmd_l.Parameters.Clear();
                //Se confirma la transacción
                objSqlTransac.Commit();
                objSqlCon_l.Close();
            }
            catch (Exception objExcep_l)
            {
                objSqlTransac.Rollback();
                objSqlCon_l.Close();
                throw objExcep_l;
            }
        }

        /// <summary>
        /// Actualizar el estado de un producto
        /// </summary>
        /// <param name="intCodigo_p">Codigo del producto</param>
        /// <param name="blnActivo_p">Indicador del producto, activo o inactivo</param>
        /// <param name="blnLunes_p">Indicador del día lunes</param>
        /// <param name="blnMartes_p">Indicador del día martes</param>
        /// <param name="blnMiercoles_p">Indicador del día miercoles</param>
        /// <param name="blnJueves_p">Indicador del día jueves</param>
        /// <param name="blnViernes_p">Indicador del día viernes</param>
        /// <param name="blnSabado_p">Indicador del día sabado</param>
        /// <param name="blnDomingo_p">Indicador del día domingo</param>
        public static void ActualizarEstado(int intCodigo_p, bool blnActivo_p, bool blnLunes_p=true, bool blnMartes_p=true, bool blnMiercoles_p=true, bool blnJueves_p=true, bool blnViernes_p=true, bool blnSabado_p=true, bool blnDomingo_p=true)
        {
            //Crea el objeto de acceso a la base de datos
            BDAcceso objAccBD_l = new BDAcceso();
            // Static method that sets the active flag and the seven day flags of one product
            // through PRD_ACTUALIZARESTADOPRODUCTO. Any day the caller leaves out defaults to
            // true, so ActualizarEstado(5, false) marks product 5 inactive with all days enabled.
            SqlCommand objSqlCmd_l;
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            //Se crea el comando y se define el nombre del procedimiento
            objSqlCmd_l = new SqlCommand("PRD_ACTUALIZARESTADOPRODUCTO", objSqlCon_l);
            objSqlCon_l.Open();
            SqlTransaction objSqlTransac = objSqlCon_l.BeginTransaction();
            try
            {
                objSqlCmd_l.CommandType = CommandType.StoredProcedure;
                //Define los parámetros de entrada
                SqlParameter secodigo_l = new SqlParameter("@CODPRD", SqlDbType.Int);
                secodigo_l.Value = intCodigo_p;
                objSqlCmd_l.Parameters.Add(secodigo_l);

                // Each flag goes to the procedure as a Bit; the active flag has no default and
                // must always be given by the caller.
                SqlParameter sebActivo_l = new SqlParameter("@INDESTACT", SqlDbType.Bit);
                sebActivo_l.Value = blnActivo_p;
                objSqlCmd_l.Parameters.Add(sebActivo_l);

                SqlParameter seLunes_l = new SqlParameter("@DIAHABILLUNES", SqlDbType.Bit);
                seLunes_l.Value = blnLunes_p;
                objSqlCmd_l.Parameters.Add(seLunes_l);

                SqlParameter seMartes_l = new SqlParameter("@DIAHABILMARTES", SqlDbType.Bit);
                seMartes_l.Value = blnMartes_p;
                objSqlCmd_l.Parameters.Add(seMartes_l);

                SqlParameter seMiercoles_l = new SqlParameter("@DIAHABILMIERCOLES", SqlDbType.Bit);
                seMiercoles_l.Value = blnMiercoles_p;
                objSqlCmd_l.Parameters.Add(seMiercoles_l);

                SqlParameter seJueves_l = new SqlParameter("@DIAHABILJUEVES", SqlDbType.Bit);
                seJueves_l.Value = blnJueves_p;
                objSqlCmd_l.Parameters.Add(seJueves_l);

                SqlParameter seViernes_l = new SqlParameter("@DIAHABILVIERNES", SqlDbType.Bit);
                seViernes_l.Value = blnViernes_p;
                objSqlCmd_l.Parameters.Add(seViernes_l);

                SqlParameter seSabado_l = new SqlParameter("@DIAHABILSABADO", SqlDbType.Bit);
                seSabado_l.Value = blnSabado_p;
                objSqlCmd_l.Parameters.Add(seSabado_l);

                SqlParameter seDomingo_l = new SqlParameter("@DIAHABILDOMINGO", SqlDbType.Bit);
                seDomingo_l.Value = blnDomingo_p;
                objSqlCmd_l.Parameters.Add(seDomingo_l);

                // The command runs in its own single-statement transaction, which is committed
                // here or rolled back in the catch.
                objSqlCmd_l.Transaction = objSqlTransac;
                //Ejecuta el comando
                objSqlCmd_l.ExecuteNonQuery();
                //Borra los parámetros
                objSqlCmd_l.Parameters.Clear();
                objSqlTransac.Commit();
                objSqlCon_l.Close();
            }
            catch (Exception objExcep_l)
            {
                objSqlTransac.Rollback();
                objSqlCon_l.Close();
                throw objExcep_l;
            }
        }

        /// <summary>
        /// Eliminar un registro de tipo producto
        /// </summary>
        /// <param name="intCodigoProducto_p">Codigo del producto a eliminar</param>
        public static void Eliminar(int intCodigoProducto_p)
        {
            //Crea el objeto de Acceso a BD 
            BDAcceso objAccBD_l = new BDAcceso();
            // Deletes a product by running PRD_ELIMINARPRODUCTO as a text batch, with the code
            // appended to the procedure name, with no transaction around it.
            SqlCommand objSqlCmd_l;
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            //Se crea el comando y se defina el nombre del procedimiento
            String strSql_l = "PRD_ELIMINARPRODUCTO " + intCodigoProducto_p;
            objSqlCmd_l = new SqlCommand(strSql_l, objSqlCon_l);
            // As Text the batch is the procedure name followed by its argument, for example
            // "PRD_ELIMINARPRODUCTO 42".
            objSqlCmd_l.CommandType = CommandType.Text;
            objSqlCon_l.Open();
            objSqlCmd_l.ExecuteNonQuery();
            objSqlCon_l.Close();
        }
        /// <summary>
        /// Retorna la lista de productos
        /// </summary>
        /// <returns>La colección de productos</returns>
        public static DataSet TraerListadoProductos()
        {
            //Crea el objeto de Acceso a BD 
            BDAcceso objAccBD_l = new BDAcceso();
            // Returns every product in a DataTable named PRD_PRODUCTOS.
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            //Crea el adapter para consultar los productos
            SqlDataAdapter objSqlDapProductos_l = new SqlDataAdapter("PRD_GETLISTADOPRODUCTOS", objSqlCon_l);
            // The adapter built from a plain string runs as a Text command, and a batch made of
            // just the procedure name executes that procedure.
            DataSet objDstListado_l = new DataSet();
            // Fill opens and closes the connection itself, which is why this method never calls
            // Open or Close.
            objSqlDapProductos_l.Fill(objDstListado_l, "PRD_PRODUCTOS");
            return objDstListado_l;
        }

        public static DataSet TraerListadoProductos(string strFiltro_p)
        {
            //Crea el objeto de Acceso a BD 
            BDAcceso objAccBD_l = new BDAcceso();
            // Returns the products matching a name filter, from PRD_GETlISTADOPRODUCTOSFILTRO, in
            // a table named PRD_PRODUCTOS.
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            //Crea el adapter para consultar los productos
            SqlDataAdapter objSqlDapProductos_l = new SqlDataAdapter("PRD_GETlISTADOPRODUCTOSFILTRO", objSqlCon_l);
            objSqlDapProductos_l.SelectCommand.CommandType = CommandType.StoredProcedure;
            // An empty filter sends no @NOMFILTRO parameter at all; a null filter differs from an
            // empty string, so it is sent with a null value.
            if (strFiltro_p != string.Empty)
            {
                SqlParameter prmFiltro_l = new SqlParameter("@NOMFILTRO", SqlDbType.VarChar, 50);
                prmFiltro_l.Value = strFiltro_p;
                objSqlDapProductos_l.SelectCommand.Parameters.Add(prmFiltro_l);
            }
            DataSet objDstListado_l = new DataSet();
            objSqlDapProductos_l.Fill(objDstListado_l, "PRD_PRODUCTOS");
            return objDstListado_l;
        }

        /// <summary>
        /// Retorna la lista de productos para una ruta
        /// </summary>
        public static DataSet TraerProductosRuta(string strPaisOrigen_p, string strPaisDestino_p)
        {
            //Crea el objeto de Acceso a BD 
            BDAcceso objAccBD_l = new BDAcceso();
            // Queries the table-valued function PRD_GETPRODUCTOSRUTA through a parameterised
            // SELECT, and returns its rows in a table named PRD_PRODUCTOSRUTA.
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            //Crea el adapter para consultar los productos
            SqlDataAdapter objSqlDapProductos_l = new SqlDataAdapter("SELECT * FROM PRD_GETPRODUCTOSRUTA(@CODPAIORI, @CODPAIDES)", objSqlCon_l);
            // A null country is replaced by an empty string, so both function arguments always
            // receive a value.
            objSqlDapProductos_l.SelectCommand.Parameters.AddWithValue("@CODPAIORI", (object)strPaisOrigen_p ?? string.Empty);
            objSqlDapProductos_l.SelectCommand.Parameters.AddWithValue("@CODPAIDES", (object)strPaisDestino_p ?? string.Empty);
            DataSet objDstListado_l = new DataSet();
            objSqlDapProductos_l.Fill(objDstListado_l, "PRD_PRODUCTOSRUTA");
            return objDstListado_l;
        }

        public static DataSet TraerProductosRutaBox(string strPaisOrigen_p, string strPaisDestino_p)
        {
            //Crea el objeto de Acceso a BD 
            BDAcceso objAccBD_l = new BDAcceso();
            // Runs PRD_GETLISTADOPRODUCTOSRUTABOX for an origin and destination country, each
            // declared as VarChar(3), and returns a table named PRD_PRODUCTOSBOX.
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            //Crea el comando para consultar los productos
            SqlCommand objSqlCmd_l = new SqlCommand("PRD_GETLISTADOPRODUCTOSRUTABOX", objSqlCon_l);
            objSqlCmd_l.CommandType = CommandType.StoredProcedure;
            SqlParameter seCodPaiOri_l = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            seCodPaiOri_l.Value = strPaisOrigen_p;
            objSqlCmd_l.Parameters.Add(seCodPaiOri_l);
            SqlParameter seCodPaiDes_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            seCodPaiDes_l.Value = strPaisDestino_p;
            objSqlCmd_l.Parameters.Add(seCodPaiDes_l);
            SqlDataAdapter objSqlDapProductos_l = new SqlDataAdapter(objSqlCmd_l);
            DataSet objDstListado_l = new DataSet();
            objSqlDapProductos_l.Fill(objDstListado_l, "PRD_PRODUCTOSBOX");
            return objDstListado_l;
        }

        /// <summary>
        /// Retotna la lista de productos
        /// que deberan mostrarse al cliente
        /// </summary>
        /// <returns>La lista de productos que mostrar al cliente</returns>
        public static DataSet TraerOpcionesProductos()
        {
            //Crea el objeto de Acceso a BD 
            BDAcceso objAccBD_l = new BDAcceso();
            // Returns whatever PRD_GETOPCIONESPRODUCTOS yields, with no parameters, in a table
            // named PRD_PRODUCTOS.
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            //Crea el comando y se asigna el nombre del procedimiento almacenado
            SqlCommand objSqlCmd_l = new SqlCommand("PRD_GETOPCIONESPRODUCTOS", objSqlCon_l);
            //Asigna el tipo de comando
            objSqlCmd_l.CommandType = CommandType.StoredProcedure;
            //Crea el adapter para consultar la lista
            SqlDataAdapter objSqlDapProductos_l = new SqlDataAdapter(objSqlCmd_l);
            DataSet objDstListado_l = new DataSet();
            objSqlDapProductos_l.Fill(objDstListado_l, "PRD_PRODUCTOS");
            return objDstListado_l;
        }

        /// <summary>
        /// Retorna la lista de productos existentes para una ruta 
        /// </summary>
        /// <param name="strPaisOrigen_p">Codigo del pais de origen</param>
        /// <param name="strPaisDestino_p">Codigo del pais de destino</param>
        public static DataSet TraerProductosDisponiblesRuta(string strPaisOrigen_p, string strPaisDestino_p)
        {
            //Crea el objeto de Acceso a BD 
            BDAcceso objAccBD_l = new BDAcceso();
            // Same pattern as TraerProductosRuta, but queries the function
            // PRD_GETPRODUCTOSDISPRUTA and names the table PRD_PRODUCTOSDISPRUTA; null countries
            // again become empty strings.
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            //Crea el adapter para consultar los productos
            SqlDataAdapter objSqlDapProductos_l = new SqlDataAdapter("SELECT * FROM PRD_GETPRODUCTOSDISPRUTA (@CODPAIORI, @CODPAIDES)", objSqlCon_l);
            objSqlDapProductos_l.SelectCommand.Parameters.AddWithValue("@CODPAIORI", (object)strPaisOrigen_p ?? string.Empty);
            objSqlDapProductos_l.SelectCommand.Parameters.AddWithValue("@CODPAIDES", (object)strPaisDestino_p ?? string.Empty);
            DataSet objDstListado_l = new DataSet();
            objSqlDapProductos_l.Fill(objDstListado_l, "PRD_PRODUCTOSDISPRUTA");
            return objDstListado_l;
        }

        /// <summary>
        /// Retorna la lista de productos existentes para una ruta 
        /// </summary>
        /// <param name="strPaisOrigen_p">Codigo del pais de origen</param>
        /// <param name="strPaisDestino_p">Codigo del pais de destino</param>
        /// <param name="strCiudadOrigen_p">Codigo de la ciudad de origen</param>
        public static DataSet TraerProductosTarifa(string strPaisOrigen_p, string strPaisDestino_p, string strCiudadOrigen_p)
        {
            //Crea el objeto de Acceso a BD 
            BDAcceso objAccBD_l = new BDAcceso();
            // Runs PRD_GETPRODUCTOSTARIFA with origin country, destination country and origin
            // city, each as VarChar(3), and returns a table named PRD_PRODUCTOS.
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            SqlCommand objSqlCmd_l = new SqlCommand("PRD_GETPRODUCTOSTARIFA", objSqlCon_l);
            objSqlCmd_l.CommandType = CommandType.StoredProcedure;
            SqlParameter seCodPaiOri_l = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            seCodPaiOri_l.Value = strPaisOrigen_p;
            objSqlCmd_l.Parameters.Add(seCodPaiOri_l);
            SqlParameter seCodPaiDes_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            seCodPaiDes_l.Value = strPaisDestino_p;
            objSqlCmd_l.Parameters.Add(seCodPaiDes_l);
            SqlParameter seCodCiuOri_l = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            seCodCiuOri_l.Value = strCiudadOrigen_p;
            objSqlCmd_l.Parameters.Add(seCodCiuOri_l);
            SqlDataAdapter objSqlDapProductos_l = new SqlDataAdapter(objSqlCmd_l);
            DataSet objDstListado_l = new DataSet();
            objSqlDapProductos_l.Fill(objDstListado_l, "PRD_PRODUCTOS");
            return objDstListado_l;
        }

        public static DataSet TraerProductosTarifaCorporativa(int intCodigoCliente_p, string strCodigoOficina_p, string strCodigoPais_p, string strCiudadDestino_p)
        {
            //Crea el objeto de Acceso a BD 
            BDAcceso objAccBD_l = new BDAcceso();
            // Runs PRD_GETPRODUCTOSTARIFACORPORATIVA with a client code, a VarChar(6) office and a
            // VarChar(3) destination country and city.
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            SqlCommand objSqlCmd_l = new SqlCommand("PRD_GETPRODUCTOSTARIFACORPORATIVA", objSqlCon_l);
            objSqlCmd_l.CommandType = CommandType.StoredProcedure;
            SqlParameter seCodPaiOri_l = new SqlParameter("@CODCLI", SqlDbType.Int);
            seCodPaiOri_l.Value = intCodigoCliente_p;
            objSqlCmd_l.Parameters.Add(seCodPaiOri_l);
            SqlParameter seCodOfiOri_l = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            seCodOfiOri_l.Value = strCodigoOficina_p;
            objSqlCmd_l.Parameters.Add(seCodOfiOri_l);
            SqlParameter seCodPaiDes_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            seCodPaiDes_l.Value = strCodigoPais_p;
            objSqlCmd_l.Parameters.Add(seCodPaiDes_l);
            SqlParameter seCodCiuOri_l = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            seCodCiuOri_l.Value = strCiudadDestino_p;
            objSqlCmd_l.Parameters.Add(seCodCiuOri_l);
            SqlDataAdapter objSqlDapProductos_l = new SqlDataAdapter(objSqlCmd_l);
            DataSet objDstListado_l = new DataSet();
            objSqlDapProductos_l.Fill(objDstListado_l, "PRD_PRODUCTOS");
            return objDstListado_l;
        }
        public static DataSet TraerProductosActivosTarifaCorporativa(int intCodigoCliente_p, string strCodigoOficina_p, string strCodigoPais_p, string strCiudadDestino_p)
        {
            //Crea el objeto de Acceso a BD 
            BDAcceso objAccBD_l = new BDAcceso();
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            SqlCommand objSqlCmd_l = new SqlCommand("PRD_GETPRODUCTOSTARIFACORPORATIVA", objSqlCon_l);
            objSqlCmd_l.CommandType = CommandType.StoredProcedure;
            SqlParameter seCodPaiOri_l = new SqlParameter("@CODCLI", SqlDbType.Int);
            seCodPaiOri_l.Value = intCodigoCliente_p;
            objSqlCmd_l.Parameters.Add(seCodPaiOri_l);
            SqlParameter seCodOfiOri_l = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            seCodOfiOri_l.Value = strCodigoOficina_p;
            objSqlCmd_l.Parameters.Add(seCodOfiOri_l);
            SqlParameter seCodPaiDes_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            seCodPaiDes_l.Value = strCodigoPais_p;
            objSqlCmd_l.Parameters.Add(seCodPaiDes_l);
            SqlParameter seCodCiuOri_l = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
            seCodCiuOri_l.Value = strCiudadDestino_p;
            objSqlCmd_l.Parameters.Add(seCodCiuOri_l);
            SqlParameter seIndEstAct_l = new SqlParameter("@INDESTACT", SqlDbType.Bit);
            seIndEstAct_l.Value = 1;
            objSqlCmd_l.Parameters.Add(seIndEstAct_l);
            SqlDataAdapter objSqlDapProductos_l = new SqlDataAdapter(objSqlCmd_l);
            DataSet objDstListado_l = new DataSet();
            objSqlDapProductos_l.Fill(objDstListado_l, "PRD_PRODUCTOS");
            return objDstListado_l;
        }

        /// <summary>
        /// Retorna los tipos de envío para un producto y una ruta
        /// </summary>
        /// <param name="strPaisOrigen_p">Codigo del pais de origen</param>
        /// <param name="strPaisDestino_p">Codigo del pais de destino</param>
        /// <param name="strCiudadOrigen_p">Codigo de la ciudad de origen</param>
        /// <param name="intProducto_p">Codigo del producto</param>
        public static DataSet TraerTiposEnvioTarifa(string strPaisOrigen_p, string strPaisDestino_p, string strCiudadOrigen_p, int intProducto_p, bool bolSoloPublicas)
        {
            //Crea el objeto de Acceso a BD 
            BDAcceso objAccBD_l = new BDAcceso();
            // Runs PRD_GETTIPOSENVIOTARIFA for one product and route and returns the rows in a
            // table named PRD_PRODUCTOS.
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            SqlCommand objSqlCmd_l = new SqlCommand("PRD_GETTIPOSENVIOTARIFA", objSqlCon_l);
            objSqlCmd_l.CommandType = CommandType.StoredProcedure;
            SqlParameter seCodPaiOri_l = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            seCodPaiOri_l.Value = strPaisOrigen_p;
            objSqlCmd_l.Parameters.Add(seCodPaiOri_l);
            SqlParameter seCodPaiDes_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            seCodPaiDes_l.Value = strPaisDestino_p;
            objSqlCmd_l.Parameters.Add(seCodPaiDes_l);
            SqlParameter seCodCiuOri_l = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            seCodCiuOri_l.Value = strCiudadOrigen_p;
            objSqlCmd_l.Parameters.Add(seCodCiuOri_l);
            SqlParameter seCodProd_l = new SqlParameter("@CODPRD", SqlDbType.Int);
            seCodProd_l.Value = intProducto_p;
            objSqlCmd_l.Parameters.Add(seCodProd_l);
            // @TARPUB is added, set to true, only when bolSoloPublicas is true; otherwise the
            // parameter is left out of the call.
            if (bolSoloPublicas)
            {
                SqlParameter seCodTarPub_l = new SqlParameter("@TARPUB", SqlDbType.Bit);
                seCodTarPub_l.Value = true;
                objSqlCmd_l.Parameters.Add(seCodTarPub_l);
            }
            SqlDataAdapter objSqlDapProductos_l = new SqlDataAdapter(objSqlCmd_l);
            DataSet objDstListado_l = new DataSet();
            objSqlDapProductos_l.Fill(objDstListado_l, "PRD_PRODUCTOS");
            return objDstListado_l;
        }

        public static DataSet TraerTiposEnvioTarifaCorporativa(int intCodigoCliente_p, string strCodigoOficina_p, string strCodigoPais_p, string strCiudadDestino_p, int intProducto_p, bool bolSoloPublicas, string strNomTienve)
        {
            // Forwards to the full overload with a null Aplara, keeping every other argument as
            // given.
            return TraerTiposEnvioTarifaCorporativa(intCodigoCliente_p, strCodigoOficina_p, strCodigoPais_p, strCiudadDestino_p, intProducto_p, bolSoloPublicas, null, strNomTienve);
        }
          public static DataSet TraerTiposEnvioTarifaCorporativa(int intCodigoCliente_p, string strCodigoOficina_p, string strCodigoPais_p, string strCiudadDestino_p, int intProducto_p, bool bolSoloPublicas, bool? Aplara, string strNomTienve)
        {
            //Crea el objeto de Acceso a BD 
            BDAcceso objAccBD_l = new BDAcceso();
            // Builds the command for the corporate tariff's shipping types, adds the shared
            // parameters and fills a table named PRD_PRODUCTOS.
            SqlConnection objSqlCon_l = objAccBD_l.GetConnectionPVentas();
            SqlCommand objSqlCmd_l;
              if (Aplara != null || Aplara == null)
              {
                  objSqlCmd_l = new SqlCommand("PRD_GETTIPOSENVIOTARIFACORPORATIVAAPP", objSqlCon_l);
                  SqlParameter seaplara_l = new SqlParameter("@APLARA", SqlDbType.Bit);
                  seaplara_l.Value = Aplara;
                  objSqlCmd_l.Parameters.Add(seaplara_l);
              }
              else        
            objSqlCmd_l = new SqlCommand("PRD_GETTIPOSENVIOTARIFASPROD", objSqlCon_l);       
            
        // CommandType is set after the command is chosen, so it applies to whichever procedure
        // name was picked above.
        objSqlCmd_l.CommandType = CommandType.StoredProcedure;
            SqlParameter seCodCli_l = new SqlParameter("@CODCLI", SqlDbType.Int);
            seCodCli_l.Value = intCodigoCliente_p;
            objSqlCmd_l.Parameters.Add(seCodCli_l);
            SqlParameter seCodOfiOri_l = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);
            seCodOfiOri_l.Value = strCodigoOficina_p;
            objSqlCmd_l.Parameters.Add(seCodOfiOri_l);
            SqlParameter seCodPaiDes_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            seCodPaiDes_l.Value = strCodigoPais_p;
            objSqlCmd_l.Parameters.Add(seCodPaiDes_l);
            // The destination city is declared VarChar(5) here, while the corporate product
            // queries above declare it VarChar(3).
            SqlParameter seCodCiuDes_l = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 5);
            seCodCiuDes_l.Value = strCiudadDestino_p;
            objSqlCmd_l.Parameters.Add(seCodCiuDes_l);
            SqlParameter seCodProd_l = new SqlParameter("@CODPRD", SqlDbType.Int);
            seCodProd_l.Value = intProducto_p;
            objSqlCmd_l.Parameters.Add(seCodProd_l);
            // As in TraerTiposEnvioTarifa, @TARPUB is sent only when restricting to public
            // tariffs.
            if (bolSoloPublicas)
            {
                SqlParameter seCodTarPub_l = new SqlParameter("@TARPUB", SqlDbType.Bit);
                seCodTarPub_l.Value = true;
                objSqlCmd_l.Parameters.Add(seCodTarPub_l);
            }   
            // @NOMENVIO is always added, including when strNomTienve is null.
            SqlParameter seNomTipEnv_l = new SqlParameter("@NOMENVIO", SqlDbType.VarChar, 1000);
            seNomTipEnv_l.Value = strNomTienve;
            objSqlCmd_l.Parameters.Add(seNomTipEnv_l);
            SqlDataAdapter objSqlDapProductos_l = new SqlDataAdapter(objSqlCmd_l);
            DataSet objDstListado_l = new DataSet();
            objSqlDapProductos_l.Fill(objDstListado_l, "PRD_PRODUCTOS");
            return objDstListado_l;
        }
        #endregion
    }
}
