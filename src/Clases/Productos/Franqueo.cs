/*
 * Represents one postage rate, keyed by a country code and a maximum weight, with the unit value
 * it inherits from TarifaFranqueo. The two-argument constructor loads ValorUnidad for that key
 * through PRD_GETFRANQUEOPOSTAL. Adicionar, Actualizar, Eliminar and EliminarAll send the object's
 * current Pais, PesoMaximo and ValorUnidad, or a subset of them, to the matching stored
 * procedures. Every call takes its own connection from BDAcceso and closes it before returning on
 * success. The static helpers list all rows and read the maximum weight allowed for a country
 * without needing an instance.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Productos
{
	/// <summary>
	/// ClaseTarifaFranqueo .
	/// </summary>
	
	public class Franqueo : TarifaFranqueo
	{
		        
        #region Propiedades
        private string strPais_l;

        public string Pais
        {
           get { return strPais_l; }
           set { strPais_l = value; }
        }
        #endregion

        #region Constructores
        public Franqueo()
		{
		}
        public Franqueo(string strPais_p,double dblPesoMax_p)
        {
            #region Código
            strPais_l=strPais_p;
            PesoMaximo=dblPesoMax_p;

            //---Crear la Conexion
            BDAcceso objBD=new BDAcceso();
            SqlConnection objCon=objBD.GetConnectionPVentas();

            //---Create a SqlCommand object
            SqlCommand objCommand=new SqlCommand("PRD_GETFRANQUEOPOSTAL",objCon);
            //---Specifies the type of command is a store procedure
            objCommand.CommandType=CommandType.StoredProcedure;

            //---Add parameters
            SqlParameter pPais=new SqlParameter("@CODPAI",SqlDbType.VarChar,3);
            pPais.Value = strPais_p;
            objCommand.Parameters.Add(pPais);								
		
            SqlParameter pPesoMax = new SqlParameter("@PESMAX",SqlDbType.Float);
            pPesoMax.Value=dblPesoMax_p;
            objCommand.Parameters.Add(pPesoMax);

            SqlParameter pValorUnidad = new SqlParameter("@VALUNI",SqlDbType.Float);
            pValorUnidad.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(pValorUnidad);
    
            objCon.Open();
                
            objCommand.ExecuteNonQuery();
            objCon.Close();

            strPais_l=strPais_p;
            PesoMaximo=dblPesoMax_p;
            ValorUnidad=Convert.ToDouble(pValorUnidad.Value.ToString());
            #endregion
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Inserts the current Pais, PesoMaximo and ValorUnidad, so set all three first, through
        /// the loading constructor or the setters.
        /// </summary>
        public void Adicionar()
        {
            #region Código
            //---Crear la Conexion
            BDAcceso objBD=new BDAcceso();
            SqlConnection objCon=objBD.GetConnectionPVentas();

            //---Crear un SqlCommand objeto
            SqlCommand objCommand=new SqlCommand("PRD_INSERTARFRANQUEOPOSTAL",objCon);
            //---Especificar que es un objeto tipo procedimiento almacenado
            objCommand.CommandType=CommandType.StoredProcedure;

            SqlParameter pPais=new SqlParameter("@CODPAI",SqlDbType.VarChar,3);
            pPais.Value = strPais_l;
            objCommand.Parameters.Add(pPais);								
		
            SqlParameter pPesoMax = new SqlParameter("@PESMAX",SqlDbType.Float);
            pPesoMax.Value=PesoMaximo;
            objCommand.Parameters.Add(pPesoMax);

            SqlParameter pValorUnidad = new SqlParameter("@VALUNI",SqlDbType.Float);
            pValorUnidad.Value=ValorUnidad;
            objCommand.Parameters.Add(pValorUnidad);
            
            objCon.Open();
            // BeginTransaction needs an open connection, so it comes after Open. The command must
            // be tied to the transaction, or ExecuteNonQuery throws because the connection has a
            // pending local transaction.
            SqlTransaction transaccion = objCon.BeginTransaction();
            objCommand.Transaction=transaccion;

            #region LLAMAR PROCEDIMIENTO ALMACENADO

            try
            {
                objCommand.ExecuteNonQuery();
                transaccion.Commit();
              
                objCon.Close();
            }
            catch(Exception e)
            {
                // On failure the insert is rolled back and the connection is closed before the
                // exception goes back to the caller.
                transaccion.Rollback();
                objCon.Close();
                throw e;
            }
            #endregion 
            #endregion 
        }
        /// <summary>
        /// Sends the same three values as Adicionar to the update procedure, with the same
        /// transaction, rollback and rethrow steps.
        /// </summary>
        public void Actualizar()
        {
            #region Código
            //---Crear la Conexion
            BDAcceso objBD=new BDAcceso();
            SqlConnection objCon=objBD.GetConnectionPVentas();

            //---Crear un SqlCommand objeto
            SqlCommand objCommand=new SqlCommand("PRD_ACTUALIZARFRANQUEOPOSTAL",objCon);
            //---Especificar que es un objeto tipo procedimiento almacenado
            objCommand.CommandType=CommandType.StoredProcedure;

            SqlParameter pPais=new SqlParameter("@CODPAI",SqlDbType.VarChar,3);
            pPais.Value = strPais_l;
            objCommand.Parameters.Add(pPais);								
		
            SqlParameter pPesoMax = new SqlParameter("@PESMAX",SqlDbType.Float);
            pPesoMax.Value=PesoMaximo;
            objCommand.Parameters.Add(pPesoMax);

            SqlParameter pValorUnidad = new SqlParameter("@VALUNI",SqlDbType.Float);
            pValorUnidad.Value=ValorUnidad;
            objCommand.Parameters.Add(pValorUnidad);
            
            objCon.Open();
            SqlTransaction transaccion = objCon.BeginTransaction();
            objCommand.Transaction=transaccion;

            #region LLAMAR PROCEDIMIENTO ALMACENADO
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
        /// <summary>
        /// Sends only Pais and PesoMaximo; ValorUnidad is not passed. The single call runs without
        /// a transaction.
        /// </summary>
        public void Eliminar()
        {
            #region Código
            //---Crear la Conexion
            BDAcceso objBD=new BDAcceso();
            SqlConnection objCon=objBD.GetConnectionPVentas();

            //---Crear un SqlCommand objeto
            SqlCommand objCommand=new SqlCommand("PRD_ELIMINARFRANQUEOPOSTAL",objCon);

            //---Especificar que es un objeto tipo procedimiento almacenado
            objCommand.CommandType=CommandType.StoredProcedure;

            SqlParameter pPais=new SqlParameter("@CODPAI",SqlDbType.VarChar,3);
            pPais.Value = strPais_l;
            objCommand.Parameters.Add(pPais);								
		
            SqlParameter pPesoMax = new SqlParameter("@PESMAX",SqlDbType.Float);
            pPesoMax.Value=PesoMaximo;
            objCommand.Parameters.Add(pPesoMax);

   
            #region LLAMAR PROCEDIMIENTO ALMACENADO
            objCon.Open();
          
            objCommand.ExecuteNonQuery();
            objCon.Close();
            #endregion 
            #endregion
        }
        /// <summary>
        /// Sends only Pais, so the procedure receives no weight, and PesoMaximo and ValorUnidad
        /// play no part.
        /// </summary>
        public void EliminarAll()
        {
            #region Código
            //---Crear la Conexion
            BDAcceso objBD=new BDAcceso();
            SqlConnection objCon=objBD.GetConnectionPVentas();

            //---Crear un SqlCommand objeto
            SqlCommand objCommand=new SqlCommand("PRD_ELIMINARFRANQUEOPOSTAL_ALL",objCon);

            //---Especificar que es un objeto tipo procedimiento almacenado
            objCommand.CommandType=CommandType.StoredProcedure;

            SqlParameter pPais=new SqlParameter("@CODPAI",SqlDbType.VarChar,3);
            pPais.Value = strPais_l;
            objCommand.Parameters.Add(pPais);								
		
   
            #region LLAMAR PROCEDIMIENTO ALMACENADO
            objCon.Open();
          
            objCommand.ExecuteNonQuery();
            objCon.Close();
            #endregion 
            #endregion
        }

        #endregion
       
        #region Métodos Estaticos
        /// <summary>
        /// Static, so no instance is needed. Fill opens and closes the connection itself and puts
        /// the rows in a table named PRD_FRANQUEOPOSTAL.
        /// </summary>
        public static DataSet TraerListadoFranqueoPostal()
        {
            #region Código
            //Crear conexion
            BDAcceso objBD=new BDAcceso();
            SqlConnection objCon=objBD.GetConnectionPVentas();

            //crear Adaptador
            SqlDataAdapter objAdp=new SqlDataAdapter("PRD_GETLISTADOFRANQUEOPOSTAL",objCon);

            //LLenar Dataset
            DataSet ds=new DataSet();
            objAdp.Fill(ds,"PRD_FRANQUEOPOSTAL");
            return ds;
            #endregion 
        }
        public static Double PesoMaximoPermitido(string strPais_p)
        {
            #region Código
            //Crear conexion
            BDAcceso objBD=new BDAcceso();
            SqlConnection objCon=objBD.GetConnectionPVentas();

            //---Crear un SqlCommand objeto
            SqlCommand objCommand=new SqlCommand("PRD_PESOMAXIMOFRANQUEOPOSTAL",objCon);

            //---Especificar que es un objeto tipo procedimiento almacenado
            objCommand.CommandType=CommandType.StoredProcedure;

            SqlParameter pPais=new SqlParameter("@CODPAI",SqlDbType.VarChar,3);
            pPais.Value = strPais_p;
            objCommand.Parameters.Add(pPais);								
		
            // Here @PESMAX is output-only; in the constructor and the write methods the same name
            // carries an input value.
            SqlParameter pPesoMax = new SqlParameter("@PESMAX",SqlDbType.Float);
            pPesoMax.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(pPesoMax);

   
            #region LLAMAR PROCEDIMIENTO ALMACENADO
            objCon.Open();
          
            objCommand.ExecuteNonQuery();
            objCon.Close();
 
            return  Convert.ToDouble(pPesoMax.Value.ToString());
            #endregion 
            #endregion
        }
        #endregion 
        

	}
}
