/*
 * Maps one named report of the ALE XML schema for XmlSerializer. It holds a reportName attribute,
 * an ordered run of group elements, an optional extension, and catch-alls for foreign elements and
 * unmatched attributes. Each property only stores and returns its backing field, so nothing is
 * checked on read or write.
 */
#pragma warning disable 1591

namespace MELMERO.ALE.AL {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:epcglobal:ale:xsd:1")]
    public class ECReport {
        
        /// <summary>
        /// Written as repeated unqualified group elements directly under the report, with no
        /// wrapping element. A null array writes no group elements at all.
        /// </summary>
        private ECReportGroup[] groupField;
        
        private ECReportExtension extensionField;
        
        /// <summary>
        /// On read, this receives elements whose namespace differs from the type's own namespace.
        /// They are written back after the known elements, so they survive a round trip.
        /// </summary>
        private System.Xml.XmlElement[] anyField;
        
        /// <summary>
        /// This is the key under which ECReports.addReportsField files the report, so it decides
        /// which report wins when names repeat.
        /// </summary>
        private string reportNameField;
        
        private System.Xml.XmlAttribute[] anyAttrField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("group", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public ECReportGroup[] group {
            get {
                return this.groupField;
            }
            set {
                this.groupField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public ECReportExtension extension {
            get {
                return this.extensionField;
            }
            set {
                this.extensionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute(Namespace="##other", Order=2)]
        public System.Xml.XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string reportName {
            get {
                return this.reportNameField;
            }
            set {
                this.reportNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr {
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
            }
        }
    }
}

#pragma warning restore 1591
