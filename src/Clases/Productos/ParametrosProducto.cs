/*
 * Loads and saves the parameters of one product on one route, identified by origin country,
 * destination country, product code and shipment type. The four-argument constructor passes those
 * keys to PRD_GETPARAMETROSPRODUCTO_SREP. It receives about twenty values back as output
 * parameters: value limits, percentages, flags and texts. It stores them in its own field or in
 * properties inherited from ParametrosBasicos. Actualizar writes the keys and most of those values
 * back under a transaction. A static method lists parameter rows, filtered by optional origin,
 * destination and description.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Productos
{
    public class ParametrosProducto : ParametrosBasicos
    {      
        #region Propiedades
        /// <summary>
        /// Route and product keys. They are the inputs of the load procedure and the identifying
        /// parameters sent by Actualizar; each country is declared VarChar(3).
        /// </summary>
        private string strPaisOrigen_l;
        private string strPaisDestino_l;
        private int intProducto_l;
        private int intTipoEnvio_l;
        private bool bolRequiereSeguro_l;

        public string PaisOrigen
        {
            get{ return strPaisOrigen_l;}
            set{ strPaisOrigen_l=value;}
        }
        public string PaisDestino
        {
            get{ return strPaisDestino_l;}
            set{ strPaisDestino_l=value;}
        }
        public int Producto
        {
            get{ return intProducto_l;}
            set{ intProducto_l=value;}
        }
        public int TipoEnvio
        {
            get{ return intTipoEnvio_l;}
            set{ intTipoEnvio_l=value;}
        }

        public bool RequiereDeclaracionSeguro
        {
            get{ return bolRequiereSeguro_l; }
        }
        #endregion 

        #region Constructores
        public ParametrosProducto()
        {
        }
        /// <summary>
        /// Loads every parameter for the route in one ExecuteNonQuery. Output parameter values are
        /// filled only after that call, so every read of .Value must follow it.
        /// </summary>
        public ParametrosProducto(string strPaisOrigen_p, string strPaisDestino_p, int intProducto_p, int intTipoEnvio_p)
        {
            #region Código
            strPaisOrigen_l=strPaisOrigen_p;
            strPaisDestino_l=strPaisDestino_p;
            intProducto_l=intProducto_p;
            intTipoEnvio_l=intTipoEnvio_p;

            //---Crear la Conexion
            BDAcceso objBD=new BDAcceso();
            SqlConnection objCon=objBD.GetConnectionPVentas();

            //---Crear un SqlCommand objeto
            SqlCommand objCommand=new SqlCommand("PRD_GETPARAMETROSPRODUCTO_SREP",objCon);
            //---Especificar que es un objeto tipo procedimiento almacenado
            objCommand.CommandType=CommandType.StoredProcedure;

            //---Agregar Porametros
            SqlParameter pPaisO=new SqlParameter("@CODPAIORI",SqlDbType.VarChar,3);
            pPaisO.Value = strPaisOrigen_p;
            objCommand.Parameters.Add(pPaisO);								
		
            SqlParameter pPaisD=new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
            pPaisD.Value=strPaisDestino_p;
            objCommand.Parameters.Add(pPaisD);
            
            SqlParameter pProducto=new SqlParameter("@CODPRD",SqlDbType.Int);
            pProducto.Value=intProducto_p;
            objCommand.Parameters.Add(pProducto);	
            
            SqlParameter pTipoEnvio=new SqlParameter("@CODTIPENV",SqlDbType.Int);
            pTipoEnvio.Value=intTipoEnvio_p;
            objCommand.Parameters.Add(pTipoEnvio);																	
	
            // This output bit is used below as the presence test. If it comes back NULL,
            // construction aborts with an ApplicationException.
            SqlParameter pRequiereDoc=new SqlParameter("@REQDECSEG",SqlDbType.Bit);
            pRequiereDoc.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pRequiereDoc);	
		
            SqlParameter pMaxDeclarado=new SqlParameter("@VALMAXDECPRD",SqlDbType.Float);
            pMaxDeclarado.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pMaxDeclarado);	 
            
            SqlParameter pMaxAsegurado=new SqlParameter("@VALMAXASEPRD",SqlDbType.Float);
            pMaxAsegurado.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pMaxAsegurado);	 
         
            SqlParameter pMinDeclarado=new SqlParameter("@VALMINDECPRD",SqlDbType.Float);
            pMinDeclarado.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pMinDeclarado);	 
            
            SqlParameter pMinAsegurado=new SqlParameter("@VALMINASEPRD",SqlDbType.Float);
            pMinAsegurado.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pMinAsegurado);	

            SqlParameter pPrcAplDeclarado=new SqlParameter("@PRCAPLSEGDEC",SqlDbType.Float);
            pPrcAplDeclarado.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pPrcAplDeclarado);	 
            
            SqlParameter pPrcAplAsegurado=new SqlParameter("@PRCAPLSEGASE",SqlDbType.Float);
            pPrcAplAsegurado.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pPrcAplAsegurado);	

            SqlParameter pValBaseInc=new SqlParameter("@VALBASINC",SqlDbType.Float);
            pValBaseInc.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pValBaseInc);	 

            SqlParameter pPrcIVA=new SqlParameter("@PRCIVA",SqlDbType.Float);
            pPrcIVA.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pPrcIVA);	
            
            SqlParameter pPrcIVAOri=new SqlParameter("@PRCIVAORI",SqlDbType.Float);
            pPrcIVAOri.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pPrcIVAOri);	
            
            SqlParameter pPrcARL=new SqlParameter("@PRCARL",SqlDbType.Float);
            pPrcARL.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pPrcARL);	

            SqlParameter pPrcITBM=new SqlParameter("@PRCITBM",SqlDbType.Float);
            pPrcITBM.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pPrcITBM);	

            SqlParameter pPrcCombusbible=new SqlParameter("@PRCCOMBUS",SqlDbType.Float);
            pPrcCombusbible.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pPrcCombusbible);	

            SqlParameter pValImpuestoDoc=new SqlParameter("@VALIMPDOC",SqlDbType.Float);
            pValImpuestoDoc.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pValImpuestoDoc);	

    
            //AGREGADO 08/04/2005//
            SqlParameter pDescripcionTiempo=new SqlParameter("@DESCRIPCION_TIEMPO",SqlDbType.VarChar,255);
            pDescripcionTiempo.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pDescripcionTiempo);

            SqlParameter pImpuestoPaisDestino=new SqlParameter("@IMPPAISDESTINO",SqlDbType.Bit);
            pImpuestoPaisDestino.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pImpuestoPaisDestino);
            
            SqlParameter pAcumulaPuntos=new SqlParameter("@ACUMULAPUNTOS",SqlDbType.Bit);
            pAcumulaPuntos.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pAcumulaPuntos);

            // The declared size caps the returned text at 15 characters.
            SqlParameter pPosicionArancelaria = new SqlParameter("@VALPOSARANCEL",SqlDbType.VarChar,15);
            pPosicionArancelaria.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pPosicionArancelaria);

            // The code below maps a NULL here to 0, unlike the other numeric outputs.
            SqlParameter pValorCollect= new SqlParameter("@VALCOLLECT",SqlDbType.Float);
            pValorCollect.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pValorCollect);

            SqlParameter pPorc_ServicioCompra = new SqlParameter("@PORC_SERVICIOCOMPRA",SqlDbType.Float);
            pPorc_ServicioCompra.Direction=ParameterDirection.Output;
            objCommand.Parameters.Add(pPorc_ServicioCompra);

            #region LLAMAR PROCEDIMIENTO ALMACENADO
            // The connection is opened just for this call and closed before any output is read.
            // The values stay on the SqlParameter objects after Close.
            objCon.Open();
            objCommand.ExecuteNonQuery();
            objCon.Close();

            

            strPaisOrigen_l=strPaisOrigen_p;
            strPaisDestino_l=strPaisDestino_p;
            intProducto_l=intProducto_p;
            intTipoEnvio_l=intTipoEnvio_p;
            // Only @REQDECSEG is tested before conversion. If it is NULL the constructor throws,
            // so no half-filled object is returned.
            if(System.DBNull.Value == pRequiereDoc.Value)
            {
                throw new ApplicationException("No existen parametros para este producto/ruta - RUTASEGURO");
            }

            bolRequiereSeguro_l=Convert.ToBoolean(pRequiereDoc.Value.ToString());
            ValorMaximoDeclarado=Convert.ToDouble(pMaxDeclarado.Value.ToString());
            ValorMaximoAsegurado=Convert.ToDouble(pMaxAsegurado.Value.ToString());
            ValorMinimoDeclarado=Convert.ToDouble(pMinDeclarado.Value.ToString());
            ValorMinimoAsegurado=Convert.ToDouble(pMinAsegurado.Value.ToString());
            PrcAplicarDeclarado=Convert.ToDouble(pPrcAplDeclarado.Value.ToString());
            PrcAplicarAsegurado=Convert.ToDouble(pPrcAplAsegurado.Value.ToString());

            ValBaseIncremental=Convert.ToDouble(pValBaseInc.Value.ToString());
            IVA=Convert.ToDouble(pPrcIVA.Value.ToString());
            IVAORI=Convert.ToDouble(pPrcIVAOri.Value.ToString());
            ARANCEL=Convert.ToDouble(pPrcARL.Value.ToString());
            ITBM=Convert.ToDouble(pPrcITBM.Value.ToString());
            COMBUSTIBLE=Convert.ToDouble(pPrcCombusbible.Value.ToString());
            IMPUESTODOC=Convert.ToDouble(pValImpuestoDoc.Value.ToString());
    
            //AGREGADO 08/04/2005//
            DescripcionTiempo=pDescripcionTiempo.Value.ToString();
            ImpuestosPaisDestino=Convert.ToBoolean(pImpuestoPaisDestino.Value.ToString());
            AcumulaPuntos=Convert.ToBoolean(pAcumulaPuntos.Value.ToString());  
            // Convert.ToSingle narrows the Float output to float, so digits beyond about seven
            // significant places are lost. This value is read here but is not sent by Actualizar.
            prcServicioCompra=Convert.ToSingle(pPorc_ServicioCompra.Value.ToString());
            
            // A NULL collect value becomes 0 instead of throwing.
            if (pValorCollect.Value == DBNull.Value)
            {
                ValorServicioCollect=0;
            }
            else
            {
                ValorServicioCollect=Convert.ToDouble(pValorCollect.Value.ToString());
            }
            // A NULL @VALPOSARANCEL likewise becomes an empty string.
            PosicionArancelaria=pPosicionArancelaria.Value.ToString();

            #endregion 
            #endregion 
        }
        #endregion 

        #region Métodos
        /// <summary>
        /// Writes the current keys and values back through PRD_ACTUALIZARPARAMETROSPRODUCTO. It
        /// sends every loaded value except RequiereDeclaracionSeguro and prcServicioCompra. With
        /// the empty constructor, the four keys must be set through the setters before calling.
        /// </summary>
        public void Actualizar()
        {
            #region Código
            //---Crear la Conexion
            BDAcceso objBD=new BDAcceso();
            SqlConnection objCon=objBD.GetConnectionPVentas();

            //---Crear un SqlCommand objeto
            SqlCommand objCommand=new SqlCommand("PRD_ACTUALIZARPARAMETROSPRODUCTO",objCon);
            //---Especificar que es un objeto tipo procedimiento almacenado
            objCommand.CommandType=CommandType.StoredProcedure;

            
            // Keys are read from the current fields, so values changed through the setters are
            // what the procedure receives.
            SqlParameter pPaisO=new SqlParameter("@CODPAIORI",SqlDbType.VarChar,3);
            pPaisO.Value = strPaisOrigen_l;
            objCommand.Parameters.Add(pPaisO);								
		
            SqlParameter pPaisD=new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
            pPaisD.Value=strPaisDestino_l;
            objCommand.Parameters.Add(pPaisD);
            
            SqlParameter pProducto=new SqlParameter("@CODPRD",SqlDbType.Int);
            pProducto.Value=intProducto_l;
            objCommand.Parameters.Add(pProducto);	
            
            
            SqlParameter pTipoEnvio=new SqlParameter("@CODTIPENV",SqlDbType.Int);
            pTipoEnvio.Value=intTipoEnvio_l;
            objCommand.Parameters.Add(pTipoEnvio);																	
	
            SqlParameter pMaxDeclarado=new SqlParameter("@VALMAXDECPRD",SqlDbType.Float);
            pMaxDeclarado.Value=ValorMaximoDeclarado;
            objCommand.Parameters.Add(pMaxDeclarado);	 
            
            SqlParameter pMaxAsegurado=new SqlParameter("@VALMAXASEPRD",SqlDbType.Float);
            pMaxAsegurado.Value=ValorMaximoAsegurado;
            objCommand.Parameters.Add(pMaxAsegurado);	 
         
            SqlParameter pMinDeclarado=new SqlParameter("@VALMINDECPRD",SqlDbType.Float);
            pMinDeclarado.Value=ValorMinimoDeclarado;
            objCommand.Parameters.Add(pMinDeclarado);	 
            
            SqlParameter pMinAsegurado=new SqlParameter("@VALMINASEPRD",SqlDbType.Float);
            pMinAsegurado.Value=ValorMinimoAsegurado;
            objCommand.Parameters.Add(pMinAsegurado);	

            SqlParameter pPrcAplDeclarado=new SqlParameter("@PRCAPLSEGDEC",SqlDbType.Float);
            pPrcAplDeclarado.Value=PrcAplicarDeclarado;
            objCommand.Parameters.Add(pPrcAplDeclarado);	 
            
            SqlParameter pPrcAplAsegurado=new SqlParameter("@PRCAPLSEGASE",SqlDbType.Float);
            pPrcAplAsegurado.Value=PrcAplicarAsegurado;
            objCommand.Parameters.Add(pPrcAplAsegurado);	

            SqlParameter pValBaseInc=new SqlParameter("@VALBASINC",SqlDbType.Float);
            pValBaseInc.Value=ValBaseIncremental;
            objCommand.Parameters.Add(pValBaseInc);	 

            SqlParameter pPrcIVA=new SqlParameter("@PRCIVA",SqlDbType.Float);
            pPrcIVA.Value=IVA;
            objCommand.Parameters.Add(pPrcIVA);	
            
            SqlParameter pPrcIVAOri=new SqlParameter("@PRCIVAORI",SqlDbType.Float);
            pPrcIVAOri.Value=IVAORI;
            objCommand.Parameters.Add(pPrcIVAOri);	
            
            SqlParameter pPrcARL=new SqlParameter("@PRCARL",SqlDbType.Float);
            pPrcARL.Value=ARANCEL;
            objCommand.Parameters.Add(pPrcARL);

            
            SqlParameter pPrcITBM=new SqlParameter("@PRCITBM",SqlDbType.Float);
            pPrcITBM.Value=ITBM;
            objCommand.Parameters.Add(pPrcITBM);	

            SqlParameter pPrcCombusbible=new SqlParameter("@PRCCOMBUS",SqlDbType.Float);
            pPrcCombusbible.Value=COMBUSTIBLE;
            objCommand.Parameters.Add(pPrcCombusbible);	

            SqlParameter pValImpuestoDoc=new SqlParameter("@VALIMPDOC",SqlDbType.Float);
            pValImpuestoDoc.Value=IMPUESTODOC;
            objCommand.Parameters.Add(pValImpuestoDoc);	
            //AGREGADO 08/04/2005//
            SqlParameter pDescripcionTiempo=new SqlParameter("@DESCRIPCION_TIEMPO",SqlDbType.VarChar,255);
            pDescripcionTiempo.Value=DescripcionTiempo;
            objCommand.Parameters.Add(pDescripcionTiempo);

            SqlParameter pImpuestoPaisDestino=new SqlParameter("@IMPPAISDESTINO",SqlDbType.Bit);
            pImpuestoPaisDestino.Value=ImpuestosPaisDestino;
            objCommand.Parameters.Add(pImpuestoPaisDestino);
            
            SqlParameter pAcumulaPuntos=new SqlParameter("@ACUMULAPUNTOS",SqlDbType.Bit);
            pAcumulaPuntos.Value=AcumulaPuntos;
            objCommand.Parameters.Add(pAcumulaPuntos);

            // VarChar(15), so a longer PosicionArancelaria is truncated to 15 characters on send.
            SqlParameter pPosicionArancelaria = new SqlParameter("@VALPOSARANCEL",SqlDbType.VarChar,15);
            pPosicionArancelaria.Value=PosicionArancelaria;
            objCommand.Parameters.Add(pPosicionArancelaria);

            SqlParameter pValorCollect = new SqlParameter("@VALCOLLECT",SqlDbType.Float);
            // A collect value that was NULL on load is sent back as 0, because the constructor
            // stored it as 0.
            pValorCollect.Value=ValorServicioCollect;
            objCommand.Parameters.Add(pValorCollect);

            #region LLAMAR PROCEDIMIENTO ALMACENADO
            objCon.Open();
            // The transaction covers the single update. On failure it is rolled back and the
            // connection is closed before the exception is rethrown.
            SqlTransaction transaccion = objCon.BeginTransaction();
            objCommand.Transaction=transaccion;
            try
            {
                objCommand.ExecuteNonQuery();
                transaccion.Commit();
                objCon.Close();
            }
            catch(Exception e)
            {
                transaccion.Rollback();
                objCon.Close();
                throw e;
            }
            #endregion 
            #endregion 
        }
        #endregion

        #region método estático
        public static DataSet TraerListadoParametrosProductos(string codigoPaisOrigen, string codigoPaisDestino, string filtro)
        {
            #region Código
           
            //Crear conexion
            BDAcceso objBD=new BDAcceso();
            SqlConnection objCon=objBD.GetConnectionPVentas();

            //crear Adaptador
            SqlDataAdapter objAdp=new SqlDataAdapter("PRD_GETLISTADOPARAMETROSPRODUCTO",objCon);
            // Marked as a stored procedure so that the named parameters added below are passed to
            // it.
            objAdp.SelectCommand.CommandType=CommandType.StoredProcedure;
            
 
            if (codigoPaisOrigen != null && codigoPaisOrigen != string.Empty)
            {
                SqlParameter pCodigoPaisOrigen=new SqlParameter("@CODPAIORI",SqlDbType.VarChar,3);
                pCodigoPaisOrigen.Value = codigoPaisOrigen;
                objAdp.SelectCommand.Parameters.Add(pCodigoPaisOrigen);
            }

            if (codigoPaisDestino != null && codigoPaisDestino!=string.Empty)
            {
                SqlParameter pCodigoPaisDestino=new SqlParameter("@CODPAIDES",SqlDbType.VarChar,3);
                pCodigoPaisDestino.Value = codigoPaisDestino;
                objAdp.SelectCommand.Parameters.Add(pCodigoPaisDestino);
            }

            if (filtro != null && filtro!=string.Empty)
            {
                SqlParameter pFiltro=new SqlParameter("@DESCRIPCION",SqlDbType.VarChar,100);
                pFiltro.Value = filtro;
                objAdp.SelectCommand.Parameters.Add(pFiltro);
            }


            //LLenar Dataset
            DataSet ds=new DataSet();
            // Fill opens and closes the connection itself, so no Open or Close appears here.
            objAdp.Fill(ds,"PRD_PARAMETROSPRODUCTO");
            return ds;
            #endregion 
        }
        #endregion
    }
}
