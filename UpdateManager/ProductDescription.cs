using System;
using System.Xml.Serialization;

namespace JaldeMex.SoftwareUpdate {
    public class ProductDescription {
        [XmlAttribute()]
        public Guid Code;
        [XmlAttribute()]
        public String Version;
    }
}
