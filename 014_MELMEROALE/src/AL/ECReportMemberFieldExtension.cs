/*
 * Holds extension data for a report member field as an XML-serializable class in the
 * urn:epcglobal:ale:xsd:1 namespace, used as ECReportMemberField.extension. It has no named
 * members and just stores foreign elements and attributes.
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
    public class ECReportMemberFieldExtension
    {
        /// <summary>
        /// Elements in a namespace other than this type's are gathered here as XmlElement nodes.
        /// </summary>
        private System.Xml.XmlElement[] anyField;

        /// <summary>
        /// Receives all attributes of the element.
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
}
