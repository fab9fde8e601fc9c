/*
 * Holds a name and value pair for a report entry as an XML-serializable class in the
 * urn:epcglobal:ale:xsd:1 namespace. It also carries an optional ECFieldSpec, an extension,
 * foreign elements and unmapped attributes. Both name and value are plain strings that the class
 * neither checks nor converts, and nothing ties value to fieldspec.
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
    public class ECReportMemberField
    {
        /// <summary>
        /// Element forms are unqualified, so name, value and fieldspec are written without the
        /// urn:epcglobal:ale:xsd:1 namespace.
        /// </summary>
        private string nameField;

        private string valueField;

        private ECFieldSpec fieldspecField;

        private ECReportMemberFieldExtension extensionField;

        private System.Xml.XmlElement[] anyField;

        private System.Xml.XmlAttribute[] anyAttrField;

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public string value
        {
            // Inside this property's setter, value means the incoming setter parameter rather than
            // the property itself, so the assignment stores the new string.
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public ECFieldSpec fieldspec
        {
            // A null fieldspec is omitted from the output.
            get
            {
                return this.fieldspecField;
            }
            set
            {
                this.fieldspecField = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 3)]
        public ECReportMemberFieldExtension extension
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
        [XmlAnyElement(Order = 4, Namespace = "##other")]
        public System.Xml.XmlElement[] Any
        {
            // Elements from other namespaces are kept here, after the extension at Order 4.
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
