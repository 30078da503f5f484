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
    public class GetCrossPromotionsRequestType : AbstractRequestType {
        private string itemIDField;
        
        private PromotionMethodCodeType promotionMethodField;
        
        private bool promotionMethodFieldSpecified;
        
        private TradingRoleCodeType promotionViewModeField;
        
        private bool promotionViewModeFieldSpecified;
        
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
        public PromotionMethodCodeType PromotionMethod {
            get {
                return this.promotionMethodField;
            }
            set {
                this.promotionMethodField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool PromotionMethodSpecified {
            get {
                return this.promotionMethodFieldSpecified;
            }
            set {
                this.promotionMethodFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public TradingRoleCodeType PromotionViewMode {
            get {
                return this.promotionViewModeField;
            }
            set {
                this.promotionViewModeField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool PromotionViewModeSpecified {
            get {
                return this.promotionViewModeFieldSpecified;
            }
            set {
                this.promotionViewModeFieldSpecified = value;
            }
        }
    }
}
