/*
 * Defines two XML-serializable classes in the urn:epcglobal:ale:xsd:1 namespace that XmlSerializer
 * reads and writes. ECBoundarySpecExtension holds start and stop trigger strings, a
 * whenDataAvailable flag, a nested ECBoundarySpecExtension2 and unmapped attributes.
 * ECBoundarySpecExtension2 has no named content and only keeps foreign elements and attributes.
 * Every property stores and returns the reference it is given, with no checks or copies.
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
    public class ECBoundarySpecExtension2
    {
        /// <summary>
        /// Child elements from any namespace other than this type's own are kept here as XmlElement
        /// nodes, so they survive a read and write.
        /// </summary>
        private System.Xml.XmlElement[] anyField;

        /// <summary>
        /// All attributes on the element end up here, since the class maps none by name.
        /// </summary>
        private System.Xml.XmlAttribute[] anyAttrField;

        /// <remarks/>
        [XmlAnyElement(Namespace = "##other", Order = 0)]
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

    /// <remarks/>
    [XmlTypeAttribute(Namespace = "urn:epcglobal:ale:xsd:1")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class ECBoundarySpecExtension
    {
        /// <summary>
        /// Written as a startTriggerList wrapper holding one unqualified startTrigger element per
        /// string, in array order.
        /// </summary>
        private string[] startTriggerListField;

        /// <summary>
        /// Same layout with stopTrigger items, placed after the start triggers by Order 1.
        /// </summary>
        private string[] stopTriggerListField;

        /// <summary>
        /// Only written when whenDataAvailableSpecified is true: XmlSerializer links the two by the
        /// Specified suffix, so setting this alone to true still leaves it out of the output.
        /// </summary>
        private bool whenDataAvailableField;

        /// <summary>
        /// XmlSerializer sets this to true when the whenDataAvailable element was present on
        /// reading, which tells an explicit false apart from a missing element.
        /// </summary>
        private bool whenDataAvailableFieldSpecified;

        private ECBoundarySpecExtension2 extensionField;

        private System.Xml.XmlAttribute[] anyAttrField;

        /// <remarks/>
        [XmlArray(Form = XmlSchemaForm.Unqualified, Order = 0)]
        [XmlArrayItem("startTrigger", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public string[] startTriggerList
        {
            get
            {
                return this.startTriggerListField;
            }
            set
            {
                this.startTriggerListField = value;
            }
        }

        /// <remarks/>
        [XmlArray(Form = XmlSchemaForm.Unqualified, Order = 1)]
        [XmlArrayItem("stopTrigger", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public string[] stopTriggerList
        {
            get
            {
                return this.stopTriggerListField;
            }
            set
            {
                this.stopTriggerListField = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public bool whenDataAvailable
        {
            get
            {
                return this.whenDataAvailableField;
            }
            set
            {
                this.whenDataAvailableField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool whenDataAvailableSpecified
        {
            get
            {
                return this.whenDataAvailableFieldSpecified;
            }
            set
            {
                this.whenDataAvailableFieldSpecified = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 3)]
        public ECBoundarySpecExtension2 extension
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
