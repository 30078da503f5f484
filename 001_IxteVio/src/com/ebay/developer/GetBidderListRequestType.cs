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
    public class GetBidderListRequestType : AbstractRequestType {
        
        private bool activeItemsOnlyField;
        
        private bool activeItemsOnlyFieldSpecified;
        
        private System.DateTime endTimeFromField;
        
        private bool endTimeFromFieldSpecified;
        
        private System.DateTime endTimeToField;
        
        private bool endTimeToFieldSpecified;
        
        private string userIDField;
        
        private GranularityLevelCodeType granularityLevelField;
        
        private bool granularityLevelFieldSpecified;
        
        /// <remarks/>
        public bool ActiveItemsOnly {
            get {
                return this.activeItemsOnlyField;
            }
            set {
                this.activeItemsOnlyField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool ActiveItemsOnlySpecified {
            get {
                return this.activeItemsOnlyFieldSpecified;
            }
            set {
                this.activeItemsOnlyFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime EndTimeFrom {
            get {
                return this.endTimeFromField;
            }
            set {
                this.endTimeFromField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool EndTimeFromSpecified {
            get {
                return this.endTimeFromFieldSpecified;
            }
            set {
                this.endTimeFromFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime EndTimeTo {
            get {
                return this.endTimeToField;
            }
            set {
                this.endTimeToField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool EndTimeToSpecified {
            get {
                return this.endTimeToFieldSpecified;
            }
            set {
                this.endTimeToFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }
        
        /// <remarks/>
        public GranularityLevelCodeType GranularityLevel {
            get {
                return this.granularityLevelField;
            }
            set {
                this.granularityLevelField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool GranularityLevelSpecified {
            get {
                return this.granularityLevelFieldSpecified;
            }
            set {
                this.granularityLevelFieldSpecified = value;
            }
        }
    }
}
