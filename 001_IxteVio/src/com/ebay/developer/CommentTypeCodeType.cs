 using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Diagnostics;

namespace IxteVio.com.ebay.developer {

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    [Serializable()]
    public enum CommentTypeCodeType {
    }
}
