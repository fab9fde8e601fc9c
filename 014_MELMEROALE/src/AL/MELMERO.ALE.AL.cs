/*
 * Maps one XML element in the urn:epcglobal:ale:xsd:1 namespace to an object for XmlSerializer,
 * extending Document with logical reader names, a boundary spec, report specs, an extension and
 * open slots for unknown content. Each public property simply reads or writes its private backing
 * field. The Order values on the elements fix the sequence in which the serializer writes them and
 * expects to read them.
 */
#pragma warning disable 1591

namespace MELMERO.ALE.AL {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:epcglobal:ale:xsd:1")]
    public class ECSpec : Document {
        
        private string[] logicalReadersField;
        
        private ECBoundarySpec boundarySpecField;
        
        private ECReportSpec[] reportSpecsField;
        
        private ECSpecExtension extensionField;
        
        private System.Xml.XmlElement[] anyField;
        
        private bool includeSpecInReportsField;
        
        private System.Xml.XmlAttribute[] anyAttrField;
        
        public ECSpec() {
            // Starting at false matches the DefaultValue below, so a new instance writes no
            // includeSpecInReports attribute until it is set to true.
            this.includeSpecInReportsField = false;
        }
        
        /// <summary>
        /// Written as a logicalReaders wrapper element holding one unqualified logicalReader child
        /// per string, first in the element sequence (Order 0).
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("logicalReader", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public string[] logicalReaders {
            get {
                return this.logicalReadersField;
            }
            set {
                this.logicalReadersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public ECBoundarySpec boundarySpec {
            get {
                return this.boundarySpecField;
            }
            set {
                this.boundarySpecField = value;
            }
        }
        
        /// <summary>
        /// Each report spec becomes a reportSpec child inside a reportSpecs wrapper, placed after
        /// boundarySpec (Order 2).
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute("reportSpec", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public ECReportSpec[] reportSpecs {
            get {
                return this.reportSpecsField;
            }
            set {
                this.reportSpecsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public ECSpecExtension extension {
            get {
                return this.extensionField;
            }
            set {
                this.extensionField = value;
            }
        }
        
        /// <summary>
        /// Collects elements from namespaces other than this type's own, so they survive a read and
        /// rewrite; they come last, after extension.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElementAttribute(Order=4, Namespace="##other")]
        public System.Xml.XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
        
        /// <summary>
        /// Because of DefaultValue(false), XmlSerializer leaves this attribute out whenever the
        /// value is false.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool includeSpecInReports {
            get {
                return this.includeSpecInReportsField;
            }
            set {
                this.includeSpecInReportsField = value;
            }
        }
        
        /// <summary>
        /// Holds attributes that match no declared member, so they can be written back unchanged.
        /// </summary>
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
