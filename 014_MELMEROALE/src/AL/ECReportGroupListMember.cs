/*
 * Represents one report group entry as an XML-serializable class in the urn:epcglobal:ale:xsd:1
 * namespace. It carries up to four EPC-typed values (epc, tag, rawHex, rawDecimal), an
 * ECReportGroupListMemberExtension, foreign elements and unmapped attributes. Each is an
 * independent property, and nothing here requires any of them to be set or keeps them consistent
 * with each other. ECReportGroupList stores instances of this type and serializes them as its
 * member elements.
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
    public class ECReportGroupListMember
    {
        /// <summary>
        /// The four EPC properties are written at Order 0 to 3, and a null one is left out of the
        /// output.
        /// </summary>
        private EPC epcField;

        private EPC tagField;

        /// <summary>
        /// rawHex and rawDecimal are typed EPC like epc and tag; the class holds whichever are set
        /// and derives none of them from another.
        /// </summary>
        private EPC rawHexField;

        private EPC rawDecimalField;

        /// <summary>
        /// Extension element, written after the four EPC values.
        /// </summary>
        private ECReportGroupListMemberExtension extensionField;

        /// <summary>
        /// Foreign-namespace elements, written last among the children at Order 5.
        /// </summary>
        private System.Xml.XmlElement[] anyField;

        private System.Xml.XmlAttribute[] anyAttrField;

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public EPC epc
        {
            get
            {
                return this.epcField;
            }
            set
            {
                this.epcField = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public EPC tag
        {
            get
            {
                return this.tagField;
            }
            set
            {
                this.tagField = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public EPC rawHex
        {
            get
            {
                return this.rawHexField;
            }
            set
            {
                this.rawHexField = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 3)]
        public EPC rawDecimal
        {
            get
            {
                return this.rawDecimalField;
            }
            set
            {
                this.rawDecimalField = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 4)]
        public ECReportGroupListMemberExtension extension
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
        [XmlAnyElement(Order = 5, Namespace = "##other")]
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
