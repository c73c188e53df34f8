/*
 * Defines the XML shapes of three request documents for XmlSerializer, all in one shared XML
 * namespace: a shipment (WSEnvio), a corporate shipment (WSEnvioCorp) and an order (WSPedido).
 * Each root holds plain fields that become child elements in declaration order. It also holds
 * nested objects for origin, sender, recipient and contents, whose fields mostly become XML
 * attributes. The Corp and Pedido families repeat the shipment's helper types under their own
 * names, so each family maps to separately named XML types. Field and class names are the XML
 * names, so renaming any of them changes the wire format.
 */
using System.Xml.Serialization;

namespace BraneTro.Clases.WS{
    /// <summary>
    /// Root element for a shipment request; fields without an XmlAttribute become child elements
    /// named exactly as the fields are spelled.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="www.BRIDEVEL.co", IsNullable=false)]
    public class WSEnvio {
        public string Oficina;
        /// <summary>
        /// Declared as WSEnvioOrigen, so the element carries the Pais and Ciudad attributes
        /// inherited from TipoCiudad.
        /// </summary>
        public WSEnvioOrigen Origen;
        public string PaisDestino;
        public int TipoProducto;
        public int TipoEnvio;
        /// <summary>
        /// XmlSerializer writes float values through XmlConvert, so they always use a decimal point
        /// whatever the server culture is.
        /// </summary>
        public float Peso;
        public float ValorDeclarado;
        public float ValorAsegurado;
        /// <summary>
        /// The element name is the field name exactly as written, so the receiving side has to use
        /// this same spelling.
        /// </summary>
        public bool EsDomilicio;
        public string Bono;
        public bool EsCollect;
        public bool TaxesOrigen;
        public int Usuario;
        /// <summary>
        /// Holds the sender's name, contact data with email, birthday fields and identification.
        /// </summary>
        public WSEnvioRemitente Remitente;
        public WSEnvioDestinatario Destinatario;
        public string DescripcionContenido;
        public int FormaPago;
        public bool EsFragil;
        public string Observaciones;
        public string Referencia;

        /// <summary>
        /// Serialized as a Contenido wrapper element with one ItemContenido child per array entry;
        /// a null array leaves out the Contenido element entirely.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("ItemContenido", IsNullable=false)]
        public TipoContenidoItemContenido[] Contenido;
    }

    /// <summary>
    /// Adds no members; it exists to give the origin element its own XML type name while reusing
    /// TipoCiudad's attributes.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class WSEnvioOrigen : TipoCiudad {
    }

    /// <summary>
    /// The XmlInclude registers WSEnvioOrigen, so an instance of it held in a TipoCiudad-typed
    /// field can still be serialized, marked with an xsi:type attribute.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WSEnvioOrigen))]
    public class TipoCiudad {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Pais;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Ciudad;
    }

    /// <summary>
    /// One line of shipment content; all three values are attributes of an ItemContenido element,
    /// and ValorUnitario is decimal while the root's money fields are float.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class TipoContenidoItemContenido {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Producto;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Cantidad;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ValorUnitario;
    }

    /// <summary>
    /// Recipient contact data: the city is a child element and the address, phone and postal code
    /// are attributes; unlike TipoContactoEmail it has no Email.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class TipoContacto {
        public TipoCiudad Ciudad;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Direccion;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Telefono;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CodigoPostal;
    }

    /// <summary>
    /// Recipient block: the Nombre and Contacto child elements plus an Id attribute.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class WSEnvioDestinatario {
        public TipoNombre Nombre;
        public TipoContacto Contacto;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id;
    }

    /// <summary>
    /// Name parts, all written as attributes of one element; null strings are simply left out.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class TipoNombre {

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Apellido;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Nombre;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NombreCia;
    }

    /// <summary>
    /// Same layout as TipoContacto plus an Email attribute; its XmlInclude lets the sender's
    /// derived contact type be serialized where this base type is expected.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WSEnvioRemitenteContacto))]
    public class TipoContactoEmail {
        public TipoCiudad Ciudad;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Direccion;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Telefono;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Email;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CodigoPostal;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class WSEnvioRemitenteContacto : TipoContactoEmail {
    }

    /// <summary>
    /// Sender block. MesCumple and DiaCumple are value-type attributes, so they are always written,
    /// and show 0 when never set.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class WSEnvioRemitente {
        public TipoNombre Nombre;
        public WSEnvioRemitenteContacto Contacto;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MesCumple;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DiaCumple;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Conduccion;
    }

    /// <summary>
    /// Corporate shipment root: the same fields in the same order as WSEnvio, with Corp-named
    /// nested types and one extra Seguridad element written after Contenido.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="www.BRIDEVEL.co", IsNullable=false)]
    public class WSEnvioCorp {
        public string Oficina;
        public WSEnvioOrigenCorp Origen;
        public string PaisDestino;
        public int TipoProducto;
        public int TipoEnvio;
        public float Peso;
        public float ValorDeclarado;
        public float ValorAsegurado;
        public bool EsDomilicio;
        public string Bono;
        public bool EsCollect;
        public bool TaxesOrigen;
        public int Usuario;
        public WSEnvioRemitenteCorp Remitente;
        public WSEnvioDestinatarioCorp Destinatario;
        public string DescripcionContenido;
        public int FormaPago;
        public bool EsFragil;
        public string Observaciones;
        public string Referencia;

        /// <summary>
        /// Same wrapper rule as in WSEnvio: a Contenido element holding ItemContenido children.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("ItemContenido", IsNullable=false)]
        public TipoContenidoItemContenidoCorp[] Contenido;
        /// <summary>
        /// Written last in the element order because it is declared after Contenido.
        /// </summary>
        public WSSeguridad Seguridad;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class WSEnvioOrigenCorp : TipoCiudadCorp {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WSEnvioOrigen))]
    public class TipoCiudadCorp {
        
        /// <summary>
        /// Same Pais and Ciudad attribute layout as TipoCiudad, under a separate XML type name.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Pais;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Ciudad;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class TipoContenidoItemContenidoCorp {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Producto;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Cantidad;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ValorUnitario;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class TipoContactoCorp {
        public TipoCiudadCorp Ciudad;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Direccion;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Telefono;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CodigoPostal;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class WSEnvioDestinatarioCorp {
        public TipoNombreCorp Nombre;
        public TipoContactoCorp Contacto;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class TipoNombreCorp {

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Apellido;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Nombre;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NombreCia;
    }

    /// <summary>
    /// Corporate sender contact with Email; its XmlInclude covers the derived
    /// WSEnvioRemitenteContactoCorp.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WSEnvioRemitenteContactoCorp))]
    public class TipoContactoEmailCorp {
        public TipoCiudadCorp Ciudad;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Direccion;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Telefono;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Email;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CodigoPostal;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class WSEnvioRemitenteContactoCorp : TipoContactoEmailCorp {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class WSEnvioRemitenteCorp {
        public TipoNombreCorp Nombre;
        public WSEnvioRemitenteContactoCorp Contacto;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MesCumple;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DiaCumple;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Conduccion;
    }

    /// <summary>
    /// Security block of the corporate shipment; CodigoBarrasSeguridad and CodMensaje are ints, so
    /// both always appear as attributes, while a null Mensaje is left out.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class WSSeguridad {

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int CodigoBarrasSeguridad;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int CodMensaje;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Mensaje;
    }

    /// <summary>
    /// Order root. Compared with WSEnvio it has CodigoDependencia instead of Oficina and adds
    /// EsPagoContraEntrega, Cantidad, Codcli and Pedido. It has no Bono, EsCollect, TaxesOrigen,
    /// Referencia or Contenido.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="www.BRIDEVEL.co", IsNullable=false)]
    public class WSPedido {
        public string CodigoDependencia;
        public WSPedidoOrigen Origen;
        public string PaisDestino;
        public int TipoProducto;
        public int TipoEnvio;
        public float Peso;
        public float ValorDeclarado;
        public float ValorAsegurado;
        public bool EsDomilicio;
        public bool EsPagoContraEntrega;
        public int Usuario;
        public WSPedidoRemitente Remitente;
        public WSPedidoDestinatario Destinatario;
        public string DescripcionContenido;
        public int FormaPago;
        public bool EsFragil;
        public string Observaciones;
        public int Cantidad;
        /// <summary>
        /// The only nullable numeric field in these types, so a caller can leave it without a
        /// value; the other numbers are always written.
        /// </summary>
        public long? Codcli;
        public string Pedido;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class WSPedidoOrigen : TipoCiudadPedido {
    }

    /// <summary>
    /// Order-family copy of TipoCiudad; its XmlInclude covers WSPedidoOrigen.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WSPedidoOrigen))]
    public class TipoCiudadPedido {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Pais;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Ciudad;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class TipoContactoPedido {
        public TipoCiudadPedido Ciudad;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Direccion;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Telefono;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CodigoPostal;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class WSPedidoDestinatario {
        public TipoNombrePedido Nombre;
        public TipoContactoPedido Contacto;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class TipoNombrePedido {

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Apellido;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Nombre;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NombreCia;
    }

    /// <summary>
    /// Order-family contact with Email, used through the derived WSPedidoRemitenteContacto.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WSPedidoRemitenteContacto))]
    public class TipoContactoEmailPedido {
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

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class WSPedidoRemitenteContacto : TipoContactoEmailPedido {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.BRIDEVEL.co")]
    public class WSPedidoRemitente {
        public TipoNombrePedido Nombre;
        public WSPedidoRemitenteContacto Contacto;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id;
    }
}
