/*
 * Application exception that carries either a message with a fatal flag, non-fatal by default, or
 * a list of messages exposed as Mensajes.
 */
using System;
using System.Collections;

namespace BRIDEVEL.Componentes.Exceptions
{ 
	public class SREPException : Exception
	{
		protected bool m_IsFatal=false;
		protected ArrayList arrErrores_l=new ArrayList();
		
		public SREPException(){}

		public SREPException(string message): base(message){}

		public SREPException(string message, bool isFatal) : base(message) 
		{
			m_IsFatal=isFatal;
		}

		public SREPException(ArrayList arrMensajes_p)
		{
			arrErrores_l = arrMensajes_p;
		}

		public bool IsFatal
		{
			get { return m_IsFatal; }
		}

		public ArrayList Mensajes
		{
			get { return arrErrores_l; }
		}

		}
}
