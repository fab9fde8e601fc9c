/*
 * Extends a report group entry as an XML-serializable class in the urn:epcglobal:ale:xsd:1
 * namespace. It holds a list of ECReportMemberField values, a list of ECTagStat statistics, a
 * further nested extension and unmapped attributes. It has no member for foreign elements directly
 * at this level.
 */
using System;

using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;
using System.Diagnostics;
namespace MELMERO.ALE.AL
{
    /// <remarks/>
    [XmlTypeAttribute(Namespace = "urn:epcglobal:ale:xsd:1")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class ECReportGroupListMemberExtension
    {
        /// <summary>
        /// Written as a fieldList wrapper with one field element per entry.
        /// </summary>
        private ECReportMemberField[] fieldListField;

        /// <summary>
        /// Written as a stats wrapper with one stat element per entry; entries may be
        /// ECTagTimestampStat instances, which ECTagStat admits through XmlInclude.
        /// </summary>
        private ECTagStat[] statsField;
        
        /// <summary>
        /// Next-level extension point, written after stats at Order 2.
        /// </summary>
        private ECReportGroupListMemberExtension2 extensionField;

        private System.Xml.XmlAttribute[] anyAttrField;

        /// <remarks/>
        [XmlArray(Form = XmlSchemaForm.Unqualified, Order = 0)]
        [XmlArrayItem("field", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public ECReportMemberField[] fieldList
        {
            get
            {
                return this.fieldListField;
            }
            set
            {
                this.fieldListField = value;
            }
        }

        /// <remarks/>
        [XmlArray(Form = XmlSchemaForm.Unqualified, Order = 1)]
        [XmlArrayItem("stat", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public ECTagStat[] stats
        {
            get
            {
                return this.statsField;
            }
            set
            {
                this.statsField = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public ECReportGroupListMemberExtension2 extension
        {
            get
            {
                return this.extensionField;
            }
            set
            {
                this.extensionField = value;
            }
        }

        /// <remarks/>
        [XmlAnyAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr
        {
            get
            {
                return this.anyAttrField;
            }
            set
            {
                this.anyAttrField = value;
            }
        }
    }
}
