/*
 * Declares a private string field and an Agregar method that takes four integer codes and has an
 * empty body.
 */
using System;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.CallCenter
{
    /// <summary>
    /// Descripción breve de ValoresCampo
    /// </summary>
    public class ValoresCampo
    {
        private String Valor;

        public void Agregar(int Paso, int Caso, int Campo, int Formulario)
        {
        }
    }
}
