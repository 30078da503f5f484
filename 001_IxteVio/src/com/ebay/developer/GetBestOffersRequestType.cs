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
    public class GetBestOffersRequestType : AbstractRequestType {
        
        private string itemIDField;
        
        private string bestOfferIDField;
        
        private BestOfferStatusCodeType bestOfferStatusField;
        
        private bool bestOfferStatusFieldSpecified;
        
        private PaginationType paginationField;
        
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
        public string BestOfferID {
            get {
                return this.bestOfferIDField;
            }
            set {
                this.bestOfferIDField = value;
            }
        }
        
        /// <remarks/>
        public BestOfferStatusCodeType BestOfferStatus {
            get {
                return this.bestOfferStatusField;
            }
            set {
                this.bestOfferStatusField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool BestOfferStatusSpecified {
            get {
                return this.bestOfferStatusFieldSpecified;
            }
            set {
                this.bestOfferStatusFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public PaginationType Pagination {
            get {
                return this.paginationField;
            }
            set {
                this.paginationField = value;
            }
        }
    }
}
