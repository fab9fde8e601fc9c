/*
 * Extends a filter spec as an XML-serializable class in the urn:epcglobal:ale:xsd:1 namespace,
 * carrying a list of ECFilterListMember entries, a further nested ECFilterSpecExtension2 and
 * unmapped attributes. Its properties store and return the given references with no checks.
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
    public class ECFilterSpecExtension
    {
        /// <summary>
        /// Serialized as a filterList wrapper element with one unqualified filter child per member,
        /// in array order.
        /// </summary>
        private ECFilterListMember[] filterListField;

        /// <summary>
        /// Deeper extension point, written after filterList because of Order 1.
        /// </summary>
        private ECFilterSpecExtension2 extensionField;

        private System.Xml.XmlAttribute[] anyAttrField;

        /// <remarks/>
        [XmlArray(Form = XmlSchemaForm.Unqualified, Order = 0)]
        [XmlArrayItem("filter", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public ECFilterListMember[] filterList
        {
            get
            {
                return this.filterListField;
            }
            set
            {
                this.filterListField = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public ECFilterSpecExtension2 extension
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
