/*
 * Describes a filter as an XML-serializable class in the urn:epcglobal:ale:xsd:1 namespace. It
 * holds include and exclude pattern strings, a nested ECFilterSpecExtension, and elements and
 * attributes from other namespaces. The pattern strings are only carried here; nothing in this
 * class parses or applies them. Child elements are written in the sequence set by the Order values
 * 0 to 3.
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
    public class ECFilterSpec
    {
        /// <summary>
        /// Written as an includePatterns wrapper with one includePattern element per string, in
        /// array order.
        /// </summary>
        private string[] includePatternsField;

        /// <summary>
        /// Mirror of includePatterns using excludePattern items, placed second by Order 1.
        /// </summary>
        private string[] excludePatternsField;

        private ECFilterSpecExtension extensionField;

        /// <summary>
        /// Foreign-namespace child elements that follow the extension, kept as raw nodes so they
        /// are not lost on a round trip.
        /// </summary>
        private System.Xml.XmlElement[] anyField;

        private System.Xml.XmlAttribute[] anyAttrField;

        /// <remarks/>
        [XmlArray(Form = XmlSchemaForm.Unqualified, Order = 0)]
        [XmlArrayItem("includePattern", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public string[] includePatterns
        {
            get
            {
                return this.includePatternsField;
            }
            set
            {
                this.includePatternsField = value;
            }
        }

        /// <remarks/>
        [XmlArray(Form = XmlSchemaForm.Unqualified, Order = 1)]
        [XmlArrayItem("excludePattern", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public string[] excludePatterns
        {
            get
            {
                return this.excludePatternsField;
            }
            set
            {
                this.excludePatternsField = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public ECFilterSpecExtension extension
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
        [XmlAnyElement(Order = 3, Namespace = "##other")]
        public System.Xml.XmlElement[] Any
        {
            get
            {
                return this.anyField;
            }
            set
            {
                this.anyField = value;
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
