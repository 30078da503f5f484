 using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Diagnostics;

namespace IxteVio.com.ebay.developer {


    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    [Serializable()]
    public class GetCategory2CSRequestType : AbstractRequestType {
        
        private string categoryIDField;
        
        private string attributeSystemVersionField;
        
        /// <remarks/>
        public string CategoryID {
            get {
                return this.categoryIDField;
            }
            set {
                this.categoryIDField = value;
            }
        }
        
        /// <remarks/>
        public string AttributeSystemVersion {
            get {
                return this.attributeSystemVersionField;
            }
            set {
                this.attributeSystemVersionField = value;
            }
        }
    }
}
