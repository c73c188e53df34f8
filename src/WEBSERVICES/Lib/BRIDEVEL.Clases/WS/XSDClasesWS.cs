namespace BRIDEVEL.Clases.WS
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "www.BRIDEVEL.co")]
    public  class WSPedidoDestinatario
    {
        public TipoNombrePedido Nombre;
        public TipoContactoPedido Contacto;
        /// <summary>
        /// Written as an attribute of the recipient element rather than as a child element.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string Id;

    }      
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class TipoNombrePedido
    {       
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Apellido;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Nombre;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NombreCia;
    }
    /// <summary>
    /// XmlInclude registers WSPedidoRemitenteContacto, so the serializer accepts that class where
    /// this base type is declared.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WSPedidoRemitenteContacto))]
    public class TipoContactoEmailPedido
    {        
        public TipoCiudadPedido Ciudad;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Direccion;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Telefono;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Email;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CodigoPostal;
    }
    /// <summary>
    /// Adds no members; it only gives the sender's contact its own XML type name while keeping the
    /// base type's fields.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class WSPedidoRemitenteContacto : TipoContactoEmailPedido
    {
    }
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "www.BRIDEVEL.co")]
    public class WSPedidoRemitente
    {
        public TipoNombrePedido Nombre;

        /// <summary>
        /// Typed as the derived contact class, so a sender's contact carries the same fields as
        /// TipoContactoEmailPedido.
        /// </summary>
        public WSPedidoRemitenteContacto Contacto;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id;
    }
}
