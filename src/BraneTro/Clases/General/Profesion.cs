/*
 * Defines three record classes: Profesion, Proveedor and ProveedorBox. Each has a static method
 * that runs a parameterless stored procedure and returns its rows as a DataSet. No listing method
 * fills the instance properties, so the records and the listings are used independently.
 */
using System;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using System.Data;

namespace BraneTro.Clases.Administracion
{
    public class Profesion
    {
        // Datos
        private long intId;     
        private string strNameProfesion;

        // Properties

        public long id
        {
            get { return intId; }
            set { intId = value; }
        }

        public string NameProfesion
        {
            get { return strNameProfesion; }
            set { strNameProfesion = value; }
        }

        // Metodos

        public static DataSet TraerListadoProfesion()
        {
            BDAcceso objBdAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objBdAcceso_l.GetConnectionPVentas();
            // Built from command text and a connection, the adapter sends the procedure name as a
            // text batch. SQL Server runs it as a procedure call because it is the batch's first
            // statement. Fill opens and closes the connection itself.
            SqlDataAdapter objAdaptador_l = new SqlDataAdapter("GEN_GETLISTADOPROFESIONES", objConexion_l);
            DataSet objDatos_l = new DataSet();
            // Callers must read the result from the DataSet under the table name CLI_PROFESIONES,
            // which differs from the procedure name.
            objAdaptador_l.Fill(objDatos_l, "CLI_PROFESIONES");
            return objDatos_l;
        }
    }
    public class Proveedor
    {

        // datos
        private int intId;
        private string strNombre;
        private Boolean blnActivo;

        // Properties
        
        public int Id
        {
            get { return intId; }
            set { intId = value; }
        }

        public string Nombre
        {
            get { return strNombre; }
            set { strNombre = value; }
        }

        public bool Activo
        {
            get { return blnActivo; }
            set { blnActivo = value; }
        }

        // metodos

        public static DataSet TraerListadoProveedores()
        {
            BDAcceso objBdAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objBdAcceso_l.GetConnectionPVentas();
            SqlDataAdapter objAdaptador_l = new SqlDataAdapter("GEN_GETLISTADOPROVEEDOR", objConexion_l);
            DataSet objDatos_l = new DataSet();
            // Here the table name repeats the procedure name, GEN_GETLISTADOPROVEEDOR, unlike the
            // other listings in this file.
            objAdaptador_l.Fill(objDatos_l, "GEN_GETLISTADOPROVEEDOR");
            return objDatos_l;
        }
    }
    public class ProveedorBox
    {

        // datos
        private int intTipo;
        private string strNombre;
        private Boolean blnActivo;

        // Properties

        public int Tipo
        {
            get { return intTipo; }
            set { intTipo = value; }
        }

        public string Nombre
        {
            get { return strNombre; }
            set { strNombre = value; }
        }

        public bool Activo
        {
            get { return blnActivo; }
            set { blnActivo = value; }
        }

        // metodos

        public static DataSet TraerListadoProveedores()
        {
            BDAcceso objBdAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objBdAcceso_l.GetConnectionPVentas();
            SqlDataAdapter objAdaptador_l = new SqlDataAdapter("GEN_GETLISTADOPROVEEDORBOX", objConexion_l);
            DataSet objDatos_l = new DataSet();
            // The rows are loaded into a table named GEN_PROVEEDORBOX. This record carries a Tipo
            // instead of the Id used by Proveedor.
            objAdaptador_l.Fill(objDatos_l, "GEN_PROVEEDORBOX");
            return objDatos_l;
        }
    }
}
