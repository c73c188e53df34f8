/*
 * Holds a TipoTercero record as an Id and a Descripcion, with no database access of its own.
 */
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Transporte
{
    public class TipoTercero
    {
        private int intId;
        private string strDescripcion;

        public int Id { get; set; }
        public string Descripcion { get; set; }
    }
}
