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
    public class GetFeedbackRequestType : AbstractRequestType {
        
        private string userIDField;
        
        private string feedbackIDField;
        
        private string itemIDField;
        
        private string transactionIDField;
        
        private CommentTypeCodeType[] commentTypeField;
        
        private FeedbackTypeCodeType feedbackTypeField;
        
        private bool feedbackTypeFieldSpecified;
        
        private PaginationType paginationField;
        
        private string orderLineItemIDField;
        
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
        public string FeedbackID {
            get {
                return this.feedbackIDField;
            }
            set {
                this.feedbackIDField = value;
            }
        }
        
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
        public string TransactionID {
            get {
                return this.transactionIDField;
            }
            set {
                this.transactionIDField = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute("CommentType")]
        public CommentTypeCodeType[] CommentType {
            get {
                return this.commentTypeField;
            }
            set {
                this.commentTypeField = value;
            }
        }
        
        /// <remarks/>
        public FeedbackTypeCodeType FeedbackType {
            get {
                return this.feedbackTypeField;
            }
            set {
                this.feedbackTypeField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FeedbackTypeSpecified {
            get {
                return this.feedbackTypeFieldSpecified;
            }
            set {
                this.feedbackTypeFieldSpecified = value;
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
        
        /// <remarks/>
        public string OrderLineItemID {
            get {
                return this.orderLineItemIDField;
            }
            set {
                this.orderLineItemIDField = value;
            }
        }
    }
}
