/*
 * Defines the XML shape of an ALE report set. An abstract Document base carries schemaVersion and
 * creationDate attributes and, through XmlInclude, lets the serializer handle ECSpec or ECReports
 * wherever a Document is expected. ECReports adds report-level attributes, an optional ECSpec, an
 * extension and catch-alls, and keeps its reports in a ConcurrentDictionary keyed by reportName
 * instead of an array field. The serializer reaches that store only through the reports property:
 * the setter rebuilds it via addReportsField and the getter copies the values out. addReportsField
 * and getReport give code direct access by name, and duplicate names collapse to the first report
 * added.
 */
#pragma warning disable 1591

namespace MELMERO.ALE.AL {
    using System.Linq;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:epcglobal:xsd:1")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ECSpec))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ECReports))]
    public abstract class Document {
        
        /// <summary>
        /// A non-nullable decimal attribute, so it is always written, as 0 when never set.
        /// </summary>
        private decimal schemaVersionField;
        
        /// <summary>
        /// Always written as an xs:dateTime attribute. A value never set goes out as
        /// DateTime.MinValue.
        /// </summary>
        private System.DateTime creationDateField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal schemaVersion {
            get {
                return this.schemaVersionField;
            }
            set {
                this.schemaVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime creationDate {
            get {
                return this.creationDateField;
            }
            set {
                this.creationDateField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:epcglobal:ale:xsd:1")]
    public class ECReports : Document {
        
        /// <summary>
        /// Backing store for reports, keyed by reportName, so a report can be found by name.
        /// ConcurrentDictionary permits adds and lookups from several threads at once.
        /// </summary>
        private System.Collections.Concurrent.ConcurrentDictionary<string, ECReport> reportsFieldList = new System.Collections.Concurrent.ConcurrentDictionary<string, ECReport>();
        
        private ECReportsExtension extensionField;
        
        private ECSpec eCSpecField;
        
        private System.Xml.XmlElement[] anyField;
        
        private string specNameField;
        
        private System.DateTime dateField;
        
        private string aLEIDField;
        
        private long totalMillisecondsField;
        
        private string initiationConditionField;
        
        private string initiationTriggerField;
        
        private string terminationConditionField;
        
        private string terminationTriggerField;
        
        private string schemaURLField;
        
        private System.Xml.XmlAttribute[] anyAttrField;

        /// <summary>
        /// Adds a report under its reportName and skips null. When the name is already present, the
        /// update delegate returns the existing entry, so the first report wins: adding A named x
        /// and then B named x leaves x mapped to A. A report whose reportName is null makes
        /// AddOrUpdate throw ArgumentNullException.
        /// </summary>
        public void addReportsField(ECReport reportsField){
            if (reportsField == null) return;
            reportsFieldList.AddOrUpdate(reportsField.reportName, reportsField, (exKey, exVal) => {
                return exVal;
            });            
        }

        /// <summary>
        /// Returns the report filed under reportName, or null when that name was never added. A
        /// null reportName makes TryGetValue throw ArgumentNullException.
        /// </summary>
        public ECReport getReport(string reportName){
            ECReport rep = null;
            reportsFieldList.TryGetValue(reportName, out rep);
            return rep;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("report", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public ECReport[] reports {
            // Builds a new array from the dictionary values on each call, so edits to the array do
            // not reach the store. Its order follows dictionary enumeration, not insertion order.
            get {
                return reportsFieldList.Values.ToArray();
            }
            // Replaces the whole set: it clears the dictionary, then re-adds each item through
            // addReportsField, which drops null items and later duplicates. Setting [A(x), B(x),
            // C(y)] leaves two reports, A and C, and setting null leaves none. XmlSerializer
            // assigns the deserialized array here, so incoming XML is filtered the same way.
            set {
                reportsFieldList.Clear();
                if (value != null) foreach (ECReport report in value) addReportsField(report);
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public ECReportsExtension extension {
            get {
                return this.extensionField;
            }
            set {
                this.extensionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public ECSpec ECSpec {
            get {
                return this.eCSpecField;
            }
            set {
                this.eCSpecField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute(Namespace="##other", Order=3)]
        public System.Xml.XmlElement[] Any {
            // Receives elements from namespaces other than the ALE namespace. They are written
            // after the known elements (Order 3).
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string specName {
            get {
                return this.specNameField;
            }
            set {
                this.specNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ALEID {
            get {
                return this.aLEIDField;
            }
            set {
                this.aLEIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long totalMilliseconds {
            get {
                return this.totalMillisecondsField;
            }
            set {
                this.totalMillisecondsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string initiationCondition {
            get {
                return this.initiationConditionField;
            }
            set {
                this.initiationConditionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string initiationTrigger {
            get {
                return this.initiationTriggerField;
            }
            set {
                this.initiationTriggerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string terminationCondition {
            get {
                return this.terminationConditionField;
            }
            set {
                this.terminationConditionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string terminationTrigger {
            get {
                return this.terminationTriggerField;
            }
            set {
                this.terminationTriggerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string schemaURL {
            get {
                return this.schemaURLField;
            }
            set {
                this.schemaURLField = value;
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
