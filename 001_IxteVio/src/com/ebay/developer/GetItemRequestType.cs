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
    public class GetItemRequestType : AbstractRequestType {
        private string itemIDField;
        
        private bool includeWatchCountField;
        
        private bool includeWatchCountFieldSpecified;
        
        private bool includeCrossPromotionField;
        
        private bool includeCrossPromotionFieldSpecified;
        
        private bool includeItemSpecificsField;
        
        private bool includeItemSpecificsFieldSpecified;
        
        private bool includeTaxTableField;
        
        private bool includeTaxTableFieldSpecified;
        
        private string sKUField;
        
        private string variationSKUField;
        
        private NameValueListType[] variationSpecificsField;
        
        private string transactionIDField;
        
        private bool includeItemCompatibilityListField;
        
        private bool includeItemCompatibilityListFieldSpecified;
        
        /// <remarks/>
        public string ItemID {
            get {
                return this.itemIDField;
            }
            set {
                this.itemIDField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeWatchCount {
            get {
                return this.includeWatchCountField;
            }
            set {
                this.includeWatchCountField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool IncludeWatchCountSpecified {
            get {
                return this.includeWatchCountFieldSpecified;
            }
            set {
                this.includeWatchCountFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeCrossPromotion {
            get {
                return this.includeCrossPromotionField;
            }
            set {
                this.includeCrossPromotionField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool IncludeCrossPromotionSpecified {
            get {
                return this.includeCrossPromotionFieldSpecified;
            }
            set {
                this.includeCrossPromotionFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeItemSpecifics {
            get {
                return this.includeItemSpecificsField;
            }
            set {
                this.includeItemSpecificsField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool IncludeItemSpecificsSpecified {
            get {
                return this.includeItemSpecificsFieldSpecified;
            }
            set {
                this.includeItemSpecificsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeTaxTable {
            get {
                return this.includeTaxTableField;
            }
            set {
                this.includeTaxTableField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool IncludeTaxTableSpecified {
            get {
                return this.includeTaxTableFieldSpecified;
            }
            set {
                this.includeTaxTableFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string SKU {
            get {
                return this.sKUField;
            }
            set {
                this.sKUField = value;
            }
        }
        
        /// <remarks/>
        public string VariationSKU {
            get {
                return this.variationSKUField;
            }
            set {
                this.variationSKUField = value;
            }
        }
        
        /// <remarks/>
        [XmlArrayItemAttribute("NameValueList", IsNullable=false)]
        public NameValueListType[] VariationSpecifics {
            get {
                return this.variationSpecificsField;
            }
            set {
                this.variationSpecificsField = value;
            }
        }
        
        /// <remarks/>
        public string TransactionID {
            get {
                return this.transactionIDField;
            }
            set {
                this.transactionIDField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeItemCompatibilityList {
            get {
                return this.includeItemCompatibilityListField;
            }
            set {
                this.includeItemCompatibilityListField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool IncludeItemCompatibilityListSpecified {
            get {
                return this.includeItemCompatibilityListFieldSpecified;
            }
            set {
                this.includeItemCompatibilityListFieldSpecified = value;
            }
        }
    }
}
