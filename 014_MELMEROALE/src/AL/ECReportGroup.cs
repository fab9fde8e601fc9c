/*
 * Maps one group inside a report for XmlSerializer. It holds a groupName attribute and then, in
 * schema order, optional groupList, groupCount and extension elements, followed by
 * foreign-namespace elements and unmatched attributes. The Order values fix the sequence in which
 * elements are written and expected, so a new element needs an Order that keeps this sequence.
 * Properties are plain field accessors with no validation.
 */
#pragma warning disable 1591

namespace MELMERO.ALE.AL {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:epcglobal:ale:xsd:1")]
    public class ECReportGroup {
        
        /// <summary>
        /// Written as an unqualified groupList element at position 0. A null value leaves the
        /// element out.
        /// </summary>
        private ECReportGroupList groupListField;
        
        /// <summary>
        /// Second in sequence. groupList and groupCount are separate fields, so either, both or
        /// neither may be set.
        /// </summary>
        private ECReportGroupCount groupCountField;
        
        private ECReportGroupExtension extensionField;
        
        /// <summary>
        /// Catch-all for elements from namespaces other than the type's namespace. It stays last
        /// (Order 3), after the known elements.
        /// </summary>
        private System.Xml.XmlElement[] anyField;
        
        private string groupNameField;
        
        /// <summary>
        /// Collects attributes the serializer cannot match to groupName, so they are written back
        /// unchanged.
        /// </summary>
        private System.Xml.XmlAttribute[] anyAttrField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public ECReportGroupList groupList {
            get {
                return this.groupListField;
            }
            set {
                this.groupListField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public ECReportGroupCount groupCount {
            get {
                return this.groupCountField;
            }
            set {
                this.groupCountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public ECReportGroupExtension extension {
            get {
                return this.extensionField;
            }
            set {
                this.extensionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute(Namespace="##other", Order=3)]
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
        public string groupName {
            get {
                return this.groupNameField;
            }
            set {
                this.groupNameField = value;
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
