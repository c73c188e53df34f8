using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Productos
{
    /// <summary>
    /// Product entity read and written through PRD_* procedures on the GetConnectionPVentas
    /// connection. Each method creates and opens its own connection.
    /// </summary>
    public class Producto
    {
        #region Atributos
        private int intCodigo_l;
        private string strNombre_l;
        private string strDescripcion_l;
        private int intDiasDiferencia_l;
        private float fltPesoDesde_l;
        protected IEnumerable arrTiposEnvio_l;
        private int intCodigoEquiAlertran_l;
        private string strNombreEquiAlertran_l;
        private bool blnIndCarMan_l;
        private bool blnIndVentaPost_l;
        private bool blnIndVentaCarga_l;
        /// <summary>
        /// Filled only by the (int, int) constructor or by the setter. No write method here sends
        /// it to the database.
        /// </summary>
        private int intFactactorVolumen;
        #endregion

        #region Propiedades

        public int CodigoAlertTran
        {
            get { return intCodigoEquiAlertran_l; }
            set { intCodigoEquiAlertran_l = value; }
        }

        public int FactorVolumen
        {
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
            get
            {
                return intCodigo_l;
            }
            set
            {
                intCodigo_l = value;
            }
        }
        //Manifiesto Carga
        public bool IndCarMan
        {
            get
            {
                return blnIndCarMan_l;
            }
            set
            {
                blnIndCarMan_l = value;
            }
        }
        public string Nombre
        {
            get
            {
                return strNombre_l;
            }
            set
            {
                strNombre_l = value;
            }
        }

        public string Descripcion
        {
            get
            {
                return strDescripcion_l;
            }
            set
            {
                strDescripcion_l = value;
            }
        }
        public int DiasEmbolsado
        {

            get
            {
                return intDiasDiferencia_l;
            }
            set
            {
                intDiasDiferencia_l = value;
            }
        }
        public float PesoDesde
        {
            get
            {
                return fltPesoDesde_l;
            }
            set
            {
                fltPesoDesde_l = value;
            }
        }
        public bool IndVentaPost
        {
            get
            {
                return blnIndVentaPost_l;
            }
            set
            {
                blnIndVentaPost_l = value;
            }
        }

        public bool IndVentaCarga
        {
            get
            {
                return blnIndVentaCarga_l;
            }
            set
            {
                blnIndVentaCarga_l = value;
            }
        }
        public IEnumerable TiposEnvio
        {
            get
            {
                // The getter never returns null. An unset collection reads as a new, empty
                // ArrayList each time, but the field itself stays null. Adicionar and Actualizar
                // still see null, and anything added to the returned list is not kept.
                if (arrTiposEnvio_l == null)
                    return new ArrayList();
                return arrTiposEnvio_l;
            }
            set
            {
                arrTiposEnvio_l = value;
            }
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Constructor
        /// </summary>
        public Producto()
        {

        }


        /// <summary>
        /// Crea un objeto de la clase que se le pasa como argummento
        /// y le asigna todos los valores de la base de datos
        /// </summary>
        /// <param name="intCodigoProducto_p">Código del producto</param>
        public Producto(int intCodigoProducto_p)
        {
            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            SqlCommand objCod_l = new SqlCommand("PRD_GETPRODUCTO", objCon_l);  //Crea el objeto comando de la BD
            objCod_l.CommandType = CommandType.StoredProcedure; //Configura el tipo de comando

            SqlParameter prmCodigo_l = new SqlParameter("@CODPRD", SqlDbType.Int);  //Crea el parámetro con los datos
            prmCodigo_l.Value = intCodigoProducto_p;
            objCod_l.Parameters.Add(prmCodigo_l);

            // The output size of 50 caps how many characters of the name are returned.
            SqlParameter prmNombre_l = new SqlParameter("@NOMPRD", SqlDbType.VarChar, 50);  //Crea el parámetro con los datos
            prmNombre_l.Direction = ParameterDirection.Output;
            objCod_l.Parameters.Add(prmNombre_l);

            SqlParameter prmDescripcion_l = new SqlParameter("@DESPRD", SqlDbType.VarChar, 1000);  //Crea el parámetro con los datos
            prmDescripcion_l.Direction = ParameterDirection.Output;
            objCod_l.Parameters.Add(prmDescripcion_l);

            SqlParameter prmDiaDif_l = new SqlParameter("@DIADIF", SqlDbType.SmallInt);  //Crea el parámetro con los datos
            prmDiaDif_l.Direction = ParameterDirection.Output;
            objCod_l.Parameters.Add(prmDiaDif_l);

            SqlParameter prmPesDesde_l = new SqlParameter("@PESDES", SqlDbType.Float);  //Crea el parámetro con los datos
            prmPesDesde_l.Direction = ParameterDirection.Output;
            objCod_l.Parameters.Add(prmPesDesde_l);

            //Modulo Manifiesto Carga
            SqlParameter prmIndCarMan = new SqlParameter("@INDCARMAN", SqlDbType.Bit);  //Crea el parámetro con los datos
            prmIndCarMan.Direction = ParameterDirection.Output;
            objCod_l.Parameters.Add(prmIndCarMan);

            SqlParameter paramIVenPost = new SqlParameter("@INDVTAPOST", SqlDbType.Bit);  //Crea el parámetro con los datos
            paramIVenPost.Direction = ParameterDirection.Output;
            objCod_l.Parameters.Add(paramIVenPost);

            SqlParameter paramIVenCarga = new SqlParameter("@INDVTACARGA", SqlDbType.Bit);  //Crea el parámetro con los datos
            paramIVenCarga.Direction = ParameterDirection.Output;
            objCod_l.Parameters.Add(paramIVenCarga);

            objCon_l.Open();    //Abre la conexión
            objCod_l.ExecuteNonQuery(); //Ejecuta el comando
            objCon_l.Close();   //Cierra la conexión
            // Output parameter values stay readable after the connection is closed, because they
            // are filled once ExecuteNonQuery returns.
            intCodigo_l = intCodigoProducto_p;
            arrTiposEnvio_l = TipoEnvio.TiposEnvioProducto(intCodigoProducto_p);
            // A null output comes back as DBNull, whose text is empty, so a code with no product
            // skips this block. The object then keeps default values but still carries the
            // requested code and, in the one-argument constructor, its loaded shipping types.
            if (prmNombre_l.Value.ToString() != string.Empty)
            {
                strNombre_l = prmNombre_l.Value.ToString();
                strDescripcion_l = prmDescripcion_l.Value.ToString();
                // The values are parsed from their text. If the procedure returns a name but
                // DBNull here, the empty text makes int.Parse and bool.Parse throw
                // FormatException. Bit outputs arrive as bool, whose text "True" or "False" is
                // what bool.Parse accepts.
                intDiasDiferencia_l = int.Parse(prmDiaDif_l.Value.ToString());
                // SQL float arrives as double and is narrowed to float. For example, 2.3 is kept
                // as about 2.2999999. A DBNull value here makes Convert.ToSingle throw
                // InvalidCastException.
                fltPesoDesde_l = Convert.ToSingle(prmPesDesde_l.Value); 
                blnIndCarMan_l = bool.Parse(prmIndCarMan.Value.ToString());
                blnIndVentaPost_l = bool.Parse(paramIVenPost.Value.ToString());
                blnIndVentaCarga_l = bool.Parse(paramIVenCarga.Value.ToString());

            }
        }


        /// <summary>
        /// Crea un objeto de la clase que se le pasa como argummento
        /// y le asigna todos los valores de la base de datos.
        /// Tiene como parámetro adicional un parámetro booleano que define si se cargan los
        /// tipos de envío de este producto.
        /// </summary>
        /// <param name="intCodigoProducto_p">Código del producto</param>
        public Producto(int intCodigoProducto_p, bool blnSinTiposEnvio)
        {
            // The same PRD_GETPRODUCTO call as the one-argument constructor. Only the loading of
            // the shipping types is optional.
            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            SqlCommand objCod_l = new SqlCommand("PRD_GETPRODUCTO", objCon_l);  //Crea el objeto comando de la BD
            objCod_l.CommandType = CommandType.StoredProcedure; //Configura el tipo de comando

            SqlParameter prmCodigo_l = new SqlParameter("@CODPRD", SqlDbType.Int);  //Crea el parámetro con los datos
            prmCodigo_l.Value = intCodigoProducto_p;
            objCod_l.Parameters.Add(prmCodigo_l);

            SqlParameter prmNombre_l = new SqlParameter("@NOMPRD", SqlDbType.VarChar, 50);  //Crea el parámetro con los datos
            prmNombre_l.Direction = ParameterDirection.Output;
            objCod_l.Parameters.Add(prmNombre_l);

            SqlParameter prmDescripcion_l = new SqlParameter("@DESPRD", SqlDbType.VarChar, 1000);  //Crea el parámetro con los datos
            prmDescripcion_l.Direction = ParameterDirection.Output;
            objCod_l.Parameters.Add(prmDescripcion_l);

            SqlParameter prmDiaDif_l = new SqlParameter("@DIADIF", SqlDbType.SmallInt);  //Crea el parámetro con los datos
            prmDiaDif_l.Direction = ParameterDirection.Output;
            objCod_l.Parameters.Add(prmDiaDif_l);

            SqlParameter prmPesDesde_l = new SqlParameter("@PESDES", SqlDbType.Float);  //Crea el parámetro con los datos
            prmPesDesde_l.Direction = ParameterDirection.Output;
            objCod_l.Parameters.Add(prmPesDesde_l);

            SqlParameter prmIndCarMan = new SqlParameter("@INDCARMAN", SqlDbType.Bit);  //Crea el parámetro con los datos
            prmIndCarMan.Direction = ParameterDirection.Output;
            objCod_l.Parameters.Add(prmIndCarMan);

            SqlParameter paramIVenPost = new SqlParameter("@INDVTAPOST", SqlDbType.Bit);  //Crea el parámetro con los datos
            paramIVenPost.Direction = ParameterDirection.Output;
            objCod_l.Parameters.Add(paramIVenPost);

            SqlParameter paramIVenCarga = new SqlParameter("@INDVTACARGA", SqlDbType.Bit);  //Crea el parámetro con los datos
            paramIVenCarga.Direction = ParameterDirection.Output;
            objCod_l.Parameters.Add(paramIVenCarga);

            objCon_l.Open();    //Abre la conexión
            objCod_l.ExecuteNonQuery(); //Ejecuta el comando
            objCon_l.Close();   //Cierra la conexión
            intCodigo_l = intCodigoProducto_p;
            // With blnSinTiposEnvio true, the field stays null and TiposEnvio reads as an empty
            // list. A later Actualizar on this object builds no code list, so its delete removes
            // every shipping type of the product unless TiposEnvio is set first.
            if (!blnSinTiposEnvio)
            {
                arrTiposEnvio_l = TipoEnvio.TiposEnvioProducto(intCodigoProducto_p);
            }
            if (prmNombre_l.Value.ToString() != string.Empty)
            {
            strNombre_l = prmNombre_l.Value.ToString();
            strDescripcion_l = prmDescripcion_l.Value.ToString();
            intDiasDiferencia_l = int.Parse(prmDiaDif_l.Value.ToString());
            fltPesoDesde_l = Convert.ToSingle(prmPesDesde_l.Value); 
            blnIndCarMan_l = bool.Parse(prmIndCarMan.Value.ToString());
            }
        }

        /// <summary>
        /// Loads only FactorVolumen for one product and shipping-type pair. Every other property
        /// keeps its default value, and TiposEnvio reads as empty.
        /// </summary>
        public Producto(int intCodPrd, int intCodTipEnv)
        {
            try
            {
                BDAcceso objDb_l = new BDAcceso();
                SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
                SqlCommand objCod_l = new SqlCommand("get_PRD_PRODUCTOSOPC_FACTORVOLUMEN", objCon_l);  //Crea el objeto comando de la BD
                objCod_l.CommandType = CommandType.StoredProcedure; //Configura el tipo de comando

                SqlParameter prmCodigo_l = new SqlParameter("@CODPRD", SqlDbType.Int);  //Crea el parámetro con los datos
                prmCodigo_l.Value = intCodPrd;
                objCod_l.Parameters.Add(prmCodigo_l);

                SqlParameter prmCodigoTransp_l = new SqlParameter("@CODTIPENV", SqlDbType.VarChar,50);  //Crea el parámetro con los datos
                prmCodigoTransp_l.Value = intCodTipEnv;
                objCod_l.Parameters.Add(prmCodigoTransp_l);

                SqlDataAdapter Dataadapter_l = new SqlDataAdapter(objCod_l);
                DataSet Ds_l = new DataSet();
                Dataadapter_l.Fill(Ds_l, "get_PRD_PRODUCTOSOPC");

                // The factor is set only when exactly one row comes back. With no rows or several
                // rows it stays 0.
                if (Ds_l.Tables.Count > 0 && Ds_l.Tables[0].Rows.Count == 1)
                {
                    // The column goes through ToString, so a DBNull value becomes empty text and
                    // Convert.ToInt32 throws FormatException, which the catch rethrows.
                    intFactactorVolumen = Convert.ToInt32( Ds_l.Tables[0].Rows[0]["FACTORVOLUMETRICO"].ToString());
                }
            }
            catch (Exception)
            {
                
                throw;
            }
        }


        /// <summary>
        /// Adiciona un objeto de la clase a la base de datos
        /// </summary>
        public void Adicionar()
        {
            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            SqlCommand objCod_l = new SqlCommand("PRD_INSERTARPRODUCTO", objCon_l);  //Crea el objeto comando de la BD
            objCod_l.CommandType = CommandType.StoredProcedure; //Configura el tipo de comando

            SqlParameter prmCodigo_l = new SqlParameter("@CODPRD", SqlDbType.Int);  //Crea el parámetro con los datos
            prmCodigo_l.Direction = ParameterDirection.Output;
            objCod_l.Parameters.Add(prmCodigo_l);

            SqlParameter prmNombre_l = new SqlParameter("@NOMPRD", SqlDbType.VarChar, 50);  //Crea el parámetro con los datos
            prmNombre_l.Value = strNombre_l;
            objCod_l.Parameters.Add(prmNombre_l);

            SqlParameter prmDescripcion_l = new SqlParameter("@DESPRD", SqlDbType.VarChar, 1000);  //Crea el parámetro con los datos
            prmDescripcion_l.Value = strDescripcion_l;
            objCod_l.Parameters.Add(prmDescripcion_l);

            SqlParameter prmDíaDif_l = new SqlParameter("@DIADIF", SqlDbType.SmallInt);  //Crea el parámetro con los datos
            prmDíaDif_l.Value = intDiasDiferencia_l;
            objCod_l.Parameters.Add(prmDíaDif_l);

            SqlParameter prmPesDesde_l = new SqlParameter("@PESDES", SqlDbType.Float);  //Crea el parámetro con los datos
            prmPesDesde_l.Value = fltPesoDesde_l;
            objCod_l.Parameters.Add(prmPesDesde_l);

            SqlParameter paramIVenPost = new SqlParameter("@INDVTAPOST", SqlDbType.Bit);  //Crea el parámetro con los datos
            paramIVenPost.Value = blnIndVentaPost_l;
            objCod_l.Parameters.Add(paramIVenPost);

            SqlParameter paramIVenCarga = new SqlParameter("@INDVTACARGA", SqlDbType.Bit);  //Crea el parámetro con los datos
            paramIVenCarga.Value = blnIndVentaCarga_l;
            objCod_l.Parameters.Add(paramIVenCarga);

            objCon_l.Open();    //Abre la conexión

            // The product row and its shipping-type rows share one transaction, so a failing type
            // insert also undoes the product insert.
            SqlTransaction objTran_l = objCon_l.BeginTransaction();
            objCod_l.Transaction = objTran_l;
            try
            {
                objCod_l.ExecuteNonQuery(); //Ejecuta el comando
                // The new code is read from the @CODPRD output parameter before the loop, because
                // every PRD_PRODUCTOSOPC row below is written with it.
                intCodigo_l = Convert.ToInt32(prmCodigo_l.Value.ToString());
                objCod_l.Parameters.Clear();    //Elimina los parámetros del comando.

                // Only the field is tested, so with a null collection just the product is inserted
                // and no shipping types are written.
                if (arrTiposEnvio_l != null)
                {
                    objCod_l.CommandText = "PRD_INSERTARPRODUCTOSOPC";
                    objCod_l.CommandType = CommandType.StoredProcedure;
                    objCod_l.Parameters.Clear();

                    // Both parameters are created once, and only their values change for each row.
                    objCod_l.Parameters.Add(new SqlParameter("@CODPRD", SqlDbType.Int));
                    objCod_l.Parameters.Add(new SqlParameter("@CODTIPENV", SqlDbType.Int));
                    // foreach over the non-generic IEnumerable casts each element to TipoEnvio. An
                    // element of another type throws InvalidCastException, and the catch rolls
                    // everything back.
                    foreach (TipoEnvio objTipoEnv_l in arrTiposEnvio_l)
                    {
                        objCod_l.Parameters["@CODPRD"].Value = intCodigo_l;
                        objCod_l.Parameters["@CODTIPENV"].Value = objTipoEnv_l.Codigo;
                        objCod_l.ExecuteNonQuery();
                    }
                }

                objTran_l.Commit();

                objCon_l.Close();   //Cierra la conexión
            }
            catch (Exception ex_l)
            {
                objTran_l.Rollback();

                objCon_l.Close();   //Cierra la conexión
                throw ex_l;
            }
        }


        /// <summary>
        /// Se actualiza en la base de datos, haciendo una búsqueda por su código 
        /// con los valores de las propiedades de la clase
        /// </summary>
        public void Actualizar()
        {
            String strListaTiposEnvio_l = "";

            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            SqlCommand objCod_l = new SqlCommand("PRD_ACTUALIZARPRODUCTO", objCon_l);  //Crea el objeto comando de la BD
            objCod_l.CommandType = CommandType.StoredProcedure; //Configura el tipo de comando

            SqlParameter prmCodigo_l = new SqlParameter("@CODPRD", SqlDbType.Int);  //Crea el parámetro con los datos
            prmCodigo_l.Value = intCodigo_l;
            objCod_l.Parameters.Add(prmCodigo_l);

            SqlParameter prmNombre_l = new SqlParameter("@NOMPRD", SqlDbType.VarChar, 50);  //Crea el parámetro con los datos
            prmNombre_l.Value = strNombre_l;
            objCod_l.Parameters.Add(prmNombre_l);

            SqlParameter prmDescripcion_l = new SqlParameter("@DESPRD", SqlDbType.VarChar, 1000);  //Crea el parámetro con los datos
            prmDescripcion_l.Value = strDescripcion_l;
            objCod_l.Parameters.Add(prmDescripcion_l);

            SqlParameter prmDíaDif_l = new SqlParameter("@DIADIF", SqlDbType.SmallInt);  //Crea el parámetro con los datos
            prmDíaDif_l.Value = intDiasDiferencia_l;
            objCod_l.Parameters.Add(prmDíaDif_l);

            SqlParameter prmPesDesde_l = new SqlParameter("@PESDES", SqlDbType.Float);  //Crea el parámetro con los datos
            prmPesDesde_l.Value = fltPesoDesde_l;
            objCod_l.Parameters.Add(prmPesDesde_l);

            SqlParameter paramIVenPost = new SqlParameter("@INDVTAPOST", SqlDbType.Bit);  //Crea el parámetro con los datos
            paramIVenPost.Value = blnIndVentaPost_l;
            objCod_l.Parameters.Add(paramIVenPost);

            SqlParameter paramIVenCarga = new SqlParameter("@INDVTACARGA", SqlDbType.Bit);  //Crea el parámetro con los datos
            paramIVenCarga.Value = blnIndVentaCarga_l;
            objCod_l.Parameters.Add(paramIVenCarga);

            // The equivalence code is sent only when it is positive. Otherwise the procedure is
            // called without @CODPRDINT.
            if (intCodigoEquiAlertran_l > 0)
            {
                SqlParameter prmCodigoEquiAlertran_l = new SqlParameter("@CODPRDINT", SqlDbType.Int);  
                prmCodigoEquiAlertran_l.Value = intCodigoEquiAlertran_l;
                objCod_l.Parameters.Add(prmCodigoEquiAlertran_l);
            }
            // This covers both null and "". In either case the procedure is called without
            // @NOMPRDINT.
            if (strNombreEquiAlertran_l != string.Empty && strNombreEquiAlertran_l != null)
            {
                SqlParameter prmNombreEquiAlertran_l = new SqlParameter("@NOMPRDINT", SqlDbType.VarChar, 50);  //Crea el parámetro con los datos
                prmNombreEquiAlertran_l.Value = strNombreEquiAlertran_l;
                objCod_l.Parameters.Add(prmNombreEquiAlertran_l);
            }

            objCon_l.Open();    //Abre la conexión
            SqlTransaction objTran_l = objCon_l.BeginTransaction();
            objCod_l.Transaction = objTran_l;
            try
            {
                objCod_l.ExecuteNonQuery(); //Ejecuta el comando
                // The same command object, bound to the open transaction, is reused for the delete
                // and the inserts, so the update's parameters must not be sent along with them.
                objCod_l.Parameters.Clear();    //Elimina los parámetros del comando.
                //Elimina todos lo tipos de envío de este producto que ya no están en el listado, si es que ha cambiado.
                if (arrTiposEnvio_l != null)
                {
                    foreach (TipoEnvio objTipoEnv_l in arrTiposEnvio_l)
                    {
                        strListaTiposEnvio_l += objTipoEnv_l.Codigo + ",";
                    }
                }
                // Drops the trailing comma. For example, codes 3 and 7 give "3,7," and become
                // "3,7".
                if (strListaTiposEnvio_l.Length > 0)
                    strListaTiposEnvio_l = strListaTiposEnvio_l.Remove(strListaTiposEnvio_l.Length - 1, 1);
                // This delete keeps only the shipping types in the comma list built above. When
                // that list is empty, because the collection is null or has no items, the NOT IN
                // condition is dropped and every PRD_PRODUCTOSOPC row of the product is removed.
                // The loop below then calls PRD_INSERTARPRODUCTOSOPC for every listed type,
                // including the ones the delete kept, all in the same transaction.
                objCod_l.CommandText = "DELETE FROM PRD_PRODUCTOSOPC WHERE CODPRD =" + intCodigo_l.ToString() + (strListaTiposEnvio_l.Length > 0 ? " AND CODTIPENV NOT IN (" + strListaTiposEnvio_l + ")" : "");
                objCod_l.CommandType = CommandType.Text;
                objCod_l.ExecuteNonQuery();

                if (arrTiposEnvio_l != null)
                {
                    objCod_l.CommandText = "PRD_INSERTARPRODUCTOSOPC";
                    objCod_l.CommandType = CommandType.StoredProcedure;
                    objCod_l.Parameters.Clear();

                    objCod_l.Parameters.Add(new SqlParameter("@CODPRD", SqlDbType.Int));
                    objCod_l.Parameters.Add(new SqlParameter("@CODTIPENV", SqlDbType.Int));
                    foreach (TipoEnvio objTipoEnv_l in arrTiposEnvio_l)
                    {
                        objCod_l.Parameters["@CODPRD"].Value = intCodigo_l;
                        objCod_l.Parameters["@CODTIPENV"].Value = objTipoEnv_l.Codigo;
                        objCod_l.ExecuteNonQuery();
                    }
                }

                objTran_l.Commit();

                objCon_l.Close();   //Cierra la conexión
            }
            catch (Exception ex_l)
            {
                objTran_l.Rollback();

                objCon_l.Close();   //Cierra la conexión
                throw ex_l;
            }

        }
        /// <summary>
        /// Calls the same procedure as Actualizar, but passes only the code, the name and the two
        /// equivalence values. Both equivalence values are sent even when they are 0 or null. The
        /// shipping types are not touched.
        /// </summary>
        public void ActualizarEquivAlertran()
        {
            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            SqlCommand objCod_l = new SqlCommand("PRD_ACTUALIZARPRODUCTO", objCon_l);  //Crea el objeto comando de la BD
            objCon_l.Open();    //Abre la conexión
            SqlTransaction objTran_l = objCon_l.BeginTransaction();
            try
            {
                objCod_l.CommandType = CommandType.StoredProcedure; //Configura el tipo de comando

                SqlParameter prmCodigo_l = new SqlParameter("@CODPRD", SqlDbType.Int);  //Crea el parámetro con los datos
                prmCodigo_l.Value = intCodigo_l;
                objCod_l.Parameters.Add(prmCodigo_l);

                SqlParameter prmNombre_l = new SqlParameter("@NOMPRD", SqlDbType.VarChar, 50);  //Crea el parámetro con los datos
                prmNombre_l.Value = strNombre_l;
                objCod_l.Parameters.Add(prmNombre_l);

                SqlParameter prmCodigoEquiAlertran_l = new SqlParameter("@CODPRDINT", SqlDbType.Int);  //Crea el parámetro con los datos
                prmCodigoEquiAlertran_l.Value = intCodigoEquiAlertran_l;
                objCod_l.Parameters.Add(prmCodigoEquiAlertran_l);

                SqlParameter prmNombreEquiAlertran_l = new SqlParameter("@NOMPRDINT", SqlDbType.VarChar, 50);  //Crea el parámetro con los datos
                prmNombreEquiAlertran_l.Value = strNombreEquiAlertran_l;
                objCod_l.Parameters.Add(prmNombreEquiAlertran_l);

                objCod_l.Transaction = objTran_l;
                objCod_l.ExecuteNonQuery(); //Ejecuta el comando
                objCod_l.Parameters.Clear();    //Elimina los parámetros del comando.
                objTran_l.Commit();

                objCon_l.Close();   //Cierra la conexión
            }
            catch (Exception ex_l)
            {
                objTran_l.Rollback();

                objCon_l.Close();   //Cierra la conexión
                throw ex_l;
            }
        }


        /// <summary>
        /// Actualiza el estado del producto
        /// </summary>
        /// <param name="intCodigo_p">código del producto</param>
        /// <param name="blnActivo_p">estado del producto</param>
        /// <param name="blnLunes_p">disponible o no en el dia lunes</param>
        /// <param name="blnMartes_p">disponible o no en el dia martes</param>
        /// <param name="blnMiercoles_p">disponible o no en el dia miercoles</param>
        /// <param name="blnJueves_p">disponible o no en el dia jueves</param>
        /// <param name="blnViernes_p">disponible o no en el dia viernes</param>
        /// <param name="blnSabado_p">disponible o no en el dia sabado</param>
        /// <param name="blnDomingo_p">disponible o no en el dia domigo</param>
        public static void ActualizarEstado(int intCodigo_p, bool blnActivo_p, bool blnLunes_p = true, bool blnMartes_p = true, bool blnMiercoles_p = true, bool blnJueves_p = true, bool blnViernes_p = true, bool blnSabado_p = true, bool blnDomingo_p = true)
        {
            // Every weekday flag defaults to true, so a call with only the code and the state
            // marks the product available all week.
            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            SqlCommand objCod_l = new SqlCommand("PRD_ACTUALIZARESTADOPRODUCTO", objCon_l);  //Crea el objeto comando de la BD
            objCon_l.Open();    //Abre la conexión
            SqlTransaction objTran_l = objCon_l.BeginTransaction();
            try
            {
                objCod_l.CommandType = CommandType.StoredProcedure; //Configura el tipo de comando

                SqlParameter prmCodigo_l = new SqlParameter("@CODPRD", SqlDbType.Int);  //Crea el parámetro con los datos
                prmCodigo_l.Value = intCodigo_p;
                objCod_l.Parameters.Add(prmCodigo_l);

                SqlParameter prmEstado_l = new SqlParameter("@INDESTACT", SqlDbType.Bit);  //Crea el parámetro con los datos
                prmEstado_l.Value = blnActivo_p;
                objCod_l.Parameters.Add(prmEstado_l);

                SqlParameter prmDiaDisponibleLunes_l = new SqlParameter("@DIAHABILLUNES", SqlDbType.Bit);  //Crea el parámetro con los datos
                prmDiaDisponibleLunes_l.Value = blnLunes_p;
                objCod_l.Parameters.Add(prmDiaDisponibleLunes_l);

                SqlParameter prmDiaDisponibleMartes_l = new SqlParameter("@DIAHABILMARTES", SqlDbType.Bit);  //Crea el parámetro con los datos
                prmDiaDisponibleMartes_l.Value = blnMartes_p;
                objCod_l.Parameters.Add(prmDiaDisponibleMartes_l);

                SqlParameter prmDiaDisponibleMiercoles_l = new SqlParameter("@DIAHABILMIERCOLES", SqlDbType.Bit);  //Crea el parámetro con los datos
                prmDiaDisponibleMiercoles_l.Value = blnMiercoles_p;
                objCod_l.Parameters.Add(prmDiaDisponibleMiercoles_l);

                SqlParameter prmDiaDisponibleJueves_l = new SqlParameter("@DIAHABILJUEVES", SqlDbType.Bit);  //Crea el parámetro con los datos
                prmDiaDisponibleJueves_l.Value = blnJueves_p;
                objCod_l.Parameters.Add(prmDiaDisponibleJueves_l);

                SqlParameter prmDiaDisponibleViernes_l = new SqlParameter("@DIAHABILVIERNES", SqlDbType.Bit);  //Crea el parámetro con los datos
                prmDiaDisponibleViernes_l.Value = blnViernes_p;
                objCod_l.Parameters.Add(prmDiaDisponibleViernes_l);

                SqlParameter prmDiaDisponibleSabado_l = new SqlParameter("@DIAHABILSABADO", SqlDbType.Bit);  //Crea el parámetro con los datos
                prmDiaDisponibleSabado_l.Value = blnSabado_p;
                objCod_l.Parameters.Add(prmDiaDisponibleSabado_l);

                SqlParameter prmDiaDisponibleDomingo_l = new SqlParameter("@DIAHABILDOMINGO", SqlDbType.Bit);  //Crea el parámetro con los datos
                prmDiaDisponibleDomingo_l.Value = blnDomingo_p;
                objCod_l.Parameters.Add(prmDiaDisponibleDomingo_l);

                objCod_l.Transaction = objTran_l;
                objCod_l.ExecuteNonQuery(); //Ejecuta el comando
                objCod_l.Parameters.Clear();    //Elimina los parámetros del comando.
                objTran_l.Commit();

                objCon_l.Close();   //Cierra la conexión
            }
            catch (Exception ex_l)
            {
                objTran_l.Rollback();

                objCon_l.Close();   //Cierra la conexión
                throw ex_l;
            }
        }


        /// <summary>
        /// Elimina un producto haciendo búsqueda por su código
        /// </summary>
        /// <param name="intCodigoProducto_p">Código del objeto</param>
        public static void Eliminar(int intCodigoProducto_p)
        {
            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            // The code is appended to the text, so the procedure runs as the first statement of a
            // text batch with the code as its argument. There is no transaction here.
            SqlCommand objCod_l = new SqlCommand("PRD_ELIMINARPRODUCTO " + intCodigoProducto_p, objCon_l);  //Crea el objeto comando de la BD
            objCod_l.CommandType = CommandType.Text;
            objCon_l.Open();    //Abre la conexión
            objCod_l.ExecuteNonQuery(); //Ejecuta el comando
            objCon_l.Close();   //Cierra la conexión
        }


        /// <summary>
        /// Retorna un Dataset con todos los productos disponibles
        /// </summary>
        /// <returns>Dataset</returns>
        public static DataSet TraerListadoProductos()
        {
            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            SqlDataAdapter dataSet_l = new SqlDataAdapter("PRD_GETLISTADOPRODUCTOS", objCon_l);
            DataSet Ds_l = new DataSet();
            // Fill opens the closed connection itself and closes it again when it finishes. The
            // lone procedure name runs as a text batch.
            dataSet_l.Fill(Ds_l, "PRD_PRODUCTOS");
            return Ds_l;
        }


        /// <summary>
        /// Retorna un Dataset con los productos que coinciden con el filtro
        /// </summary>
        /// <param name="strFiltro_p">Filtro para la búsqueda</param>
        /// <returns>Dataset filtrado</returns> 
        public static DataSet TraerListadoProductos(string strFiltro_p)
        {
            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            SqlDataAdapter dataSet_l = new SqlDataAdapter("PRD_GETlISTADOPRODUCTOSFILTRO", objCon_l);
            dataSet_l.SelectCommand.CommandType = CommandType.StoredProcedure;

            // Only "" leaves the parameter out. A null filter passes this test and is added with a
            // null value.
            if (strFiltro_p != string.Empty)
            {
                SqlParameter prmFiltro_l = new SqlParameter("@NOMFILTRO", SqlDbType.VarChar, 50);  //Crea el parámetro con los datos
                prmFiltro_l.Value = strFiltro_p;
                dataSet_l.SelectCommand.Parameters.Add(prmFiltro_l);
            }

            DataSet Ds_l = new DataSet();
            dataSet_l.Fill(Ds_l, "PRD_PRODUCTOS");
            return Ds_l;
        } 


        /// <summary>
        /// Retorna un Dataset con los productos disponibles para una ruta.
        /// Se debe pasar el parámetro del pais origen y del pais destino.
        /// </summary>
        /// <param name="strPaisOrigen_p">Pais del que parte la encomienda</param>
        /// <param name="strPaisDestino_p">País destino</param>
        /// <returns>Dataset con los productos de la ruta solicitada</returns>
        public static DataSet TraerProductosRuta(string strPaisOrigen_p, string strPaisDestino_p)
        {
            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            SqlDataAdapter dataSet_l = new SqlDataAdapter("SELECT * FROM PRD_GETPRODUCTOSRUTA(@CODPAIORI, @CODPAIDES)", objCon_l);
            // A null country is sent as an empty string. With no size given, the VarChar length is
            // taken from the value.
            dataSet_l.SelectCommand.Parameters.Add(new SqlParameter("@CODPAIORI", SqlDbType.VarChar)).Value = (object)strPaisOrigen_p ?? string.Empty;
            dataSet_l.SelectCommand.Parameters.Add(new SqlParameter("@CODPAIDES", SqlDbType.VarChar)).Value = (object)strPaisDestino_p ?? string.Empty;
            DataSet Ds_l = new DataSet();
            dataSet_l.Fill(Ds_l, "PRD_PRODUCTOSRUTA");
            return Ds_l;
        }

        /// <summary>
        /// Unlike TraerProductosRuta, this calls a stored procedure and limits both country codes
        /// to three characters.
        /// </summary>
        public static DataSet TraerProductosRutaBox(string strPaisOrigen_p, string strPaisDestino_p)
        {
            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            SqlCommand objCod_l = new SqlCommand("PRD_GETLISTADOPRODUCTOSRUTABOX", objCon_l);  //Crea el objeto comando de la BD
            objCod_l.CommandType = CommandType.StoredProcedure; //Configura el tipo de comando

            // The parameter size limits each country code to three characters, and longer values
            // are cut to that length.
            SqlParameter prmCodigoPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);  //Crea el parámetro con los datos
            prmCodigoPaisOrigen.Value = strPaisOrigen_p;
            objCod_l.Parameters.Add(prmCodigoPaisOrigen);

            SqlParameter prmCodigoPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);  //Crea el parámetro con los datos
            prmCodigoPaisDestino.Value = strPaisDestino_p;
            objCod_l.Parameters.Add(prmCodigoPaisDestino);

            SqlDataAdapter Dataadapter_l = new SqlDataAdapter(objCod_l);
            DataSet Ds_l = new DataSet();
            Dataadapter_l.Fill(Ds_l, "PRD_PRODUCTOSBOX");

            return Ds_l;
        }
        /// <summary>
        /// Retorna un Dataset con todos los productos disponibles
        /// que tienen condiciones de selección ej. peso maximo o
        /// factor de volumen
        /// </summary>
        /// <returns>Dataset</returns>
        public static DataSet TraerOpcionesProductos()
        {
            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            SqlCommand objCod_l = new SqlCommand("PRD_GETOPCIONESPRODUCTOS", objCon_l);  //Crea el objeto comando de la BD
            objCod_l.CommandType = CommandType.StoredProcedure; //Configura el tipo de comando
            SqlDataAdapter dataSet_l = new SqlDataAdapter(objCod_l);
            DataSet Ds_l = new DataSet();
            dataSet_l.Fill(Ds_l, "PRD_PRODUCTOS");
            return Ds_l;
        }
        /// <summary>
        /// Retorna un Dataset con los productos disponibles para una ruta.
        /// Se debe pasar el parámetro del pais origen y del pais destino.
        /// </summary>
        /// <param name="strPaisOrigen_p">Pais del que parte la encomienda</param>
        /// <param name="strPaisDestino_p">País destino</param>
        /// <returns>Dataset. En Nombre contiene CUANDO NO SE APLICA, EL MOTIVO POR LA
        /// CUAL NO SE PERMITE EL ENVIO. EN ESE CASO, EL PRODUCTO DISPONIBLE DEVUELVE 0</returns>
        public static DataSet TraerProductosDisponiblesRuta(string strPaisOrigen_p, string strPaisDestino_p)
        {
            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            SqlDataAdapter dataSet_l = new SqlDataAdapter("SELECT * FROM PRD_GETPRODUCTOSDISPRUTA (@CODPAIORI, @CODPAIDES)", objCon_l);
            dataSet_l.SelectCommand.Parameters.Add(new SqlParameter("@CODPAIORI", SqlDbType.VarChar)).Value = (object)strPaisOrigen_p ?? string.Empty;
            dataSet_l.SelectCommand.Parameters.Add(new SqlParameter("@CODPAIDES", SqlDbType.VarChar)).Value = (object)strPaisDestino_p ?? string.Empty;
            DataSet Ds_l = new DataSet();
            dataSet_l.Fill(Ds_l, "PRD_PRODUCTOSDISPRUTA");
            return Ds_l;
        }


        /// <summary>
        /// Retorna un Dataset con los productos existentes para una tarifa sin tipo de envio.
        /// </summary>
        /// <param name="strPaisOrigen_p">País origen</param>
        /// <param name="strPaisDestino_p">País destino</param>
        /// <param name="strCiudadOrigen_p">Ciudad origen</param>
        /// <returns>Dataset con los productos de la tarifas</returns> 
        public static DataSet TraerProductosTarifa(string strPaisOrigen_p, string strPaisDestino_p, string strCiudadOrigen_p)
        {
            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            SqlCommand objCod_l = new SqlCommand("PRD_GETPRODUCTOSTARIFA", objCon_l);  //Crea el objeto comando de la BD
            objCod_l.CommandType = CommandType.StoredProcedure; //Configura el tipo de comando

            SqlParameter prmCodigoPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);  //Crea el parámetro con los datos
            prmCodigoPaisOrigen.Value = strPaisOrigen_p;
            objCod_l.Parameters.Add(prmCodigoPaisOrigen);

            SqlParameter prmCodigoPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);  //Crea el parámetro con los datos
            prmCodigoPaisDestino.Value = strPaisDestino_p;
            objCod_l.Parameters.Add(prmCodigoPaisDestino);

            SqlParameter prmCodigoCiudad = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);  //Crea el parámetro con los datos
            prmCodigoCiudad.Value = strCiudadOrigen_p;
            objCod_l.Parameters.Add(prmCodigoCiudad);

            SqlDataAdapter Dataadapter_l = new SqlDataAdapter(objCod_l);
            DataSet Ds_l = new DataSet();
            Dataadapter_l.Fill(Ds_l, "PRD_PRODUCTOS");

            return Ds_l;
        }

        public static DataSet TraerProductosTarifaCorporativa(int intCodigoCliente_p, string strCodigoOficina_p, string strCodigoPais_p, string strCiudadDestino_p)
        {
            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            SqlCommand objCod_l = new SqlCommand("PRD_GETPRODUCTOSTARIFACORPORATIVA", objCon_l);  //Crea el objeto comando de la BD
            objCod_l.CommandType = CommandType.StoredProcedure; //Configura el tipo de comando

            SqlParameter prmCodigoClienteCorporativo = new SqlParameter("@CODCLI", SqlDbType.Int);  //Crea el parámetro con los datos
            prmCodigoClienteCorporativo.Value = intCodigoCliente_p;
            objCod_l.Parameters.Add(prmCodigoClienteCorporativo);

            SqlParameter prmCodigoOficina = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);  //Crea el parámetro con los datos
            prmCodigoOficina.Value = strCodigoOficina_p;
            objCod_l.Parameters.Add(prmCodigoOficina);

            SqlParameter prmCodigoPaisDestino_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);  //Crea el parámetro con los datos
            prmCodigoPaisDestino_l.Value = strCodigoPais_p;
            objCod_l.Parameters.Add(prmCodigoPaisDestino_l);

            SqlParameter prmCodigoCiudad = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);  //Crea el parámetro con los datos
            prmCodigoCiudad.Value = strCiudadDestino_p;
            objCod_l.Parameters.Add(prmCodigoCiudad);

            SqlDataAdapter Dataadapter_l = new SqlDataAdapter(objCod_l);
            DataSet Ds_l = new DataSet();
            Dataadapter_l.Fill(Ds_l, "PRD_PRODUCTOS");

            return Ds_l;
        }
        

        /// <summary>
        /// Retorna un Dataset con los productos activos existentes para una tarifa corporativa
        /// </summary>
        /// <param name="intCodigoCliente_p">Código del cliente corporativo</param>
        /// <param name="strCodigoOficina_p">Código de la oficina de venta</param>
        /// <param name="strCodigoPais_p">País destino</param>
        /// <param name="strCiudadDestino_p">Ciudad destino</param>
        /// <returns>Dataset con los productos activos de la tarifa</returns>
        public static DataSet TraerProductosActivosTarifaCorporativa(int intCodigoCliente_p, string strCodigoOficina_p, string strCodigoPais_p, string strCiudadDestino_p)
        {
            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            SqlCommand objCod_l = new SqlCommand("PRD_GETPRODUCTOSTARIFACORPORATIVA", objCon_l);  //Crea el objeto comando de la BD
            objCod_l.CommandType = CommandType.StoredProcedure; //Configura el tipo de comando

            SqlParameter prmCodigoClienteCorporativo = new SqlParameter("@CODCLI", SqlDbType.Int);  //Crea el parámetro con los datos
            prmCodigoClienteCorporativo.Value = intCodigoCliente_p;
            objCod_l.Parameters.Add(prmCodigoClienteCorporativo);

            SqlParameter prmCodigoOficina = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);  //Crea el parámetro con los datos
            prmCodigoOficina.Value = strCodigoOficina_p;
            objCod_l.Parameters.Add(prmCodigoOficina);

            SqlParameter prmCodigoPaisDestino_l = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);  //Crea el parámetro con los datos
            prmCodigoPaisDestino_l.Value = strCodigoPais_p;
            objCod_l.Parameters.Add(prmCodigoPaisDestino_l);

            SqlParameter prmCodigoCiudad = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);  //Crea el parámetro con los datos
            prmCodigoCiudad.Value = strCiudadDestino_p;
            objCod_l.Parameters.Add(prmCodigoCiudad);

            SqlParameter prmIndHabilitado = new SqlParameter("@INDESTACT", SqlDbType.Bit);  //Crea el parámetro con los datos
            // This is the only difference from TraerProductosTarifaCorporativa: the same procedure
            // is called with @INDESTACT set to 1.
            prmIndHabilitado.Value = 1;
            objCod_l.Parameters.Add(prmIndHabilitado);

            SqlDataAdapter Dataadapter_l = new SqlDataAdapter(objCod_l);
            DataSet Ds_l = new DataSet();
            Dataadapter_l.Fill(Ds_l, "PRD_PRODUCTOS");

            return Ds_l;
        }


        /// <summary>
        /// Retorna un Dataset con los tipos de envio existentes para una tarifa de un producto
        /// </summary>
        /// <param name="strPaisOrigen_p">País origen</param>
        /// <param name="strPaisDestino_p">País destino</param>
        /// <param name="strCiudadOrigen_p">Ciudad origen</param>
        /// <param name="intProducto_p">Código del producto</param>
        /// <param name="bolSoloPublicas">Indica si solo se consideran las tarifas públicas</param>
        /// <returns>Dataset con los tipos de envio de la tarifa</returns>
        public static DataSet TraerTiposEnvioTarifa(string strPaisOrigen_p, string strPaisDestino_p, string strCiudadOrigen_p, int intProducto_p, bool bolSoloPublicas)
        {
            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            SqlCommand objCod_l = new SqlCommand("PRD_GETTIPOSENVIOTARIFA", objCon_l);  //Crea el objeto comando de la BD
            objCod_l.CommandType = CommandType.StoredProcedure; //Configura el tipo de comando

            SqlParameter prmCodigoPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);  //Crea el parámetro con los datos
            prmCodigoPaisOrigen.Value = strPaisOrigen_p;
            objCod_l.Parameters.Add(prmCodigoPaisOrigen);

            SqlParameter prmCodigoPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);  //Crea el parámetro con los datos
            prmCodigoPaisDestino.Value = strPaisDestino_p;
            objCod_l.Parameters.Add(prmCodigoPaisDestino);

            SqlParameter prmCodigoCiudadOrigen = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);  //Crea el parámetro con los datos
            prmCodigoCiudadOrigen.Value = strCiudadOrigen_p;
            objCod_l.Parameters.Add(prmCodigoCiudadOrigen);

            SqlParameter prmCodigoProducto = new SqlParameter("@CODPRD", SqlDbType.Int);  //Crea el parámetro con los datos
            prmCodigoProducto.Value = intProducto_p;
            objCod_l.Parameters.Add(prmCodigoProducto);

            // @TARPUB is added only when it is true. False leaves it out instead of sending 0.
            if (bolSoloPublicas)
            {
                SqlParameter prmTarifaPublica = new SqlParameter("@TARPUB", SqlDbType.Bit);  //Crea el parámetro con los datos
                prmTarifaPublica.Value = true;
                objCod_l.Parameters.Add(prmTarifaPublica);
            }

            SqlDataAdapter Dataadapter_l = new SqlDataAdapter(objCod_l);
            DataSet Ds_l = new DataSet();
            Dataadapter_l.Fill(Ds_l, "PRD_PRODUCTOS");

            return Ds_l;
        }

        public static DataSet TraerTiposEnvioTarifaCorporativa(int intCodigoCliente_p, string strCodigoOficina_p, string strCodigoPais_p, string strCiudadDestino_p, int intProducto_p, bool bolSoloPublicas, String strNomTienve)
        {
            // Forwards with Aplara null, so the result depends on how
            // PRD_GETTIPOSENVIOTARIFACORPORATIVAAPP handles a missing @APLARA.
            return TraerTiposEnvioTarifaCorporativa(intCodigoCliente_p, strCodigoOficina_p, strCodigoPais_p, strCiudadDestino_p, intProducto_p, bolSoloPublicas, null, strNomTienve);
        }
        public static DataSet TraerTiposEnvioTarifaCorporativa(int intCodigoCliente_p, string strCodigoOficina_p, string strCodigoPais_p, string strCiudadDestino_p, int intProducto_p, bool bolSoloPublicas, bool? Aplara, String strNomTienve)
        {
            BDAcceso objDb_l = new BDAcceso();
            SqlConnection objCon_l = objDb_l.GetConnectionPVentas();
            SqlCommand objCod_l;
            
            objCod_l = new SqlCommand("PRD_GETTIPOSENVIOTARIFACORPORATIVAAPP", objCon_l);  //Crea el objeto comando de la BD
            SqlParameter p_App = new SqlParameter("@APLARA", SqlDbType.Bit);  //Crea el parámetro con los datos
            // A null Aplara boxes to null, not DBNull.Value. ADO.NET treats that as a parameter
            // with no value, not as SQL NULL.
            p_App.Value = Aplara;
            objCod_l.Parameters.Add(p_App);

            objCod_l.CommandType = CommandType.StoredProcedure; //Configura el tipo de comando
            
            SqlParameter p_Codcli = new SqlParameter("@CODCLI", SqlDbType.Int);  //Crea el parámetro con los datos
            p_Codcli.Value = intCodigoCliente_p;
            objCod_l.Parameters.Add(p_Codcli);

            SqlParameter p_Ciuorigen = new SqlParameter("@CODOFIORI", SqlDbType.VarChar, 6);  //Crea el parámetro con los datos
            p_Ciuorigen.Value = strCodigoOficina_p;
            objCod_l.Parameters.Add(p_Ciuorigen);

            SqlParameter p_Paicod = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);  //Crea el parámetro con los datos
            p_Paicod.Value = strCodigoPais_p;
            objCod_l.Parameters.Add(p_Paicod);

            // This query allows five characters for the destination city, while the other
            // corporate queries allow three.
            SqlParameter p_Codciudes = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 5);  //Crea el parámetro con los datos
            p_Codciudes.Value = strCiudadDestino_p;
            objCod_l.Parameters.Add(p_Codciudes);

            SqlParameter p_Codprd = new SqlParameter("@CODPRD", SqlDbType.Int);  //Crea el parámetro con los datos
            p_Codprd.Value = intProducto_p;
            objCod_l.Parameters.Add(p_Codprd);

            if (bolSoloPublicas)
            {
                SqlParameter prmTarifaPublica = new SqlParameter("@TARPUB", SqlDbType.Bit);  //Crea el parámetro con los datos
                prmTarifaPublica.Value = true;
                objCod_l.Parameters.Add(prmTarifaPublica);
            }
            SqlParameter p_namTipEnv =  new SqlParameter("@NOMENVIO", SqlDbType.VarChar, 1000);  //Crea el parámetro con los datos
            p_namTipEnv.Value = strNomTienve;
            objCod_l.Parameters.Add(p_namTipEnv);


            SqlDataAdapter Dataadapter_l = new SqlDataAdapter(objCod_l);
            DataSet Ds_l = new DataSet();
            Dataadapter_l.Fill(Ds_l, "PRD_PRODUCTOS");

            return Ds_l;
        }

        #endregion
    }
}
