/*
 * Records one geolocation reading for a user through the SEG_INSERTARGEOLOCALIZACION stored
 * procedure on the sales connection from BDAcceso. The instance properties hold the same kind of
 * values, but the static Adicionar takes every value as an argument and reads none of them. Each
 * call opens its own connection and transaction, commits after the single insert, and rethrows any
 * failure after rolling back.
 */
using System;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using System.Data;

namespace BraneTro.Clases
{
    /// <summary>
    /// Summary description for Geolocalizacion
    /// </summary>
    public class Geolocalizacion
    {
        #region Propiedades
        /// <summary>
        /// These properties are plain holders with no checks. Latitud, Longitud, Velocidad and
        /// Distancia are kept as strings, matching the text parameters Adicionar sends.
        /// </summary>
        private int intId;
        public int Id
        {
            set { intId = value; }
            get { return intId; }
        }

        private int intCodigoUsuario;
        public int CodigoUsuario
        {
            set { intCodigoUsuario = value; }
            get { return intCodigoUsuario; }
        }

        private DateTime dtFecha;
        public DateTime Fecha
        {
            set { dtFecha = value; }
            get { return dtFecha; }
        }

        private string strLatitud;
        public string Latitud
        {
            set { strLatitud = value; }
            get { return strLatitud; }
        }

        private string strLongitud;
        public string Longitud
        {
            set { strLongitud = value; }
            get { return strLongitud; }
        }

        private string strVelocidad;
        public string Velocidad
        {
            set { strVelocidad = value; }
            get { return strVelocidad; }
        }

        private string strDistancia;
        public string Distancia
        {
            set { strDistancia = value; }
            get { return strDistancia; }
        }

        private string strObservaciones;
        public string Observaciones
        {
            set { strObservaciones = value; }
            get { return strObservaciones; }
        }
        #endregion



        /// <summary>
        /// All nine arguments are sent on every call, including Reserva and Recogida when they are
        /// 0. Strings are not trimmed or checked against their parameter sizes here.
        /// </summary>
        public static void Adicionar(int IdUsuario, DateTime Fecha, string Latitud, string Longitud, string Velocidad, string Distancia, string Observaciones,int Reserva,int Recogida)
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objConn = objBD.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("SEG_INSERTARGEOLOCALIZACION", objConn);
            // The transaction starts as null so the catch block can tell whether BeginTransaction
            // was reached. If building a parameter or opening the connection fails, the rollback
            // is skipped.
            SqlTransaction objTrans = null;
            try
            {
                objCommand.CommandType = CommandType.StoredProcedure;

                SqlParameter objParaCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int);
                objParaCODUSU.Value = IdUsuario;
                objCommand.Parameters.Add(objParaCODUSU);

                SqlParameter objParaFECHA = new SqlParameter("@FECHA", SqlDbType.DateTime);
                objParaFECHA.Value = Fecha;
                objCommand.Parameters.Add(objParaFECHA);

                // Coordinates, speed and distance each go as NVarChar of up to 50 characters,
                // while Observaciones goes as VarChar of up to 800.
                SqlParameter objParaLATITUD = new SqlParameter("@LATITUD", SqlDbType.NVarChar,50);
                objParaLATITUD.Value = Latitud;
                objCommand.Parameters.Add(objParaLATITUD);

                SqlParameter objParaLONGITUD = new SqlParameter("@LONGITUD", SqlDbType.NVarChar,50);
                objParaLONGITUD.Value = Longitud;
                objCommand.Parameters.Add(objParaLONGITUD);

                SqlParameter objParaVELOCIDAD = new SqlParameter("@VELOCIDAD", SqlDbType.NVarChar, 50);
                objParaVELOCIDAD.Value = Velocidad;
                objCommand.Parameters.Add(objParaVELOCIDAD);

                SqlParameter objParaDISTANCIA = new SqlParameter("@DISTANCIA", SqlDbType.NVarChar,50);
                objParaDISTANCIA.Value = Distancia;
                objCommand.Parameters.Add(objParaDISTANCIA);

                SqlParameter objParaOBSERVACIONES = new SqlParameter("@OBSERVACIONES", SqlDbType.VarChar, 800);
                objParaOBSERVACIONES.Value = Observaciones;
                objCommand.Parameters.Add(objParaOBSERVACIONES);

                SqlParameter objParaRESERVA = new SqlParameter("@CODRESERVA", SqlDbType.Int);
                objParaRESERVA.Value = Reserva;
                objCommand.Parameters.Add(objParaRESERVA);

                SqlParameter objParaRECOGIDA = new SqlParameter("@CODRECOGIDA", SqlDbType.Int);
                objParaRECOGIDA.Value = Recogida;
                objCommand.Parameters.Add(objParaRECOGIDA);

                // The connection is opened only after every parameter is built, so it stays open
                // just for the insert and the commit.
                objConn.Open();
                objTrans = objConn.BeginTransaction();
                objCommand.Transaction = objTrans;
                objCommand.ExecuteNonQuery();
                objTrans.Commit();
                objConn.Close();

            }
            catch (Exception exc)
            {
                // After any rollback the connection is closed and the exception rethrown, so the
                // caller sees the failure and no row is left behind.
                if (objTrans != null) objTrans.Rollback();
                objConn.Close();
                throw exc;
            }
        }
    }
}
