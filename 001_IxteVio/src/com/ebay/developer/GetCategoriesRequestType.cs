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
    public class GetCategoriesRequestType : AbstractRequestType {
        
        private string categorySiteIDField;
        
        private string[] categoryParentField;
        
        private int levelLimitField;
        
        private bool levelLimitFieldSpecified;
        
        private bool viewAllNodesField;
        
        private bool viewAllNodesFieldSpecified;
        
        /// <remarks/>
        public string CategorySiteID {
            get {
                return this.categorySiteIDField;
            }
            set {
                this.categorySiteIDField = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute("CategoryParent")]
        public string[] CategoryParent {
            get {
                return this.categoryParentField;
            }
            set {
                this.categoryParentField = value;
            }
        }
        
        /// <remarks/>
        public int LevelLimit {
            get {
                return this.levelLimitField;
            }
            set {
                this.levelLimitField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool LevelLimitSpecified {
            get {
                return this.levelLimitFieldSpecified;
            }
            set {
                this.levelLimitFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool ViewAllNodes {
            get {
                return this.viewAllNodesField;
            }
            set {
                this.viewAllNodesField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool ViewAllNodesSpecified {
            get {
                return this.viewAllNodesFieldSpecified;
            }
            set {
                this.viewAllNodesFieldSpecified = value;
            }
        }
    }
}
