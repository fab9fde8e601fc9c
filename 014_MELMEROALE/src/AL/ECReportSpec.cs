/*
 * Defines one report as an XML-serializable class in the urn:epcglobal:ale:xsd:1 namespace. Its
 * child elements cover the report set, filter, grouping, output and an extension, while
 * reportName, reportIfEmpty and reportOnlyOnChange are carried as XML attributes. The class only
 * stores these settings; whatever produces reports must read them. The two flags start false and,
 * through DefaultValue(false), are written only when true.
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
    public class ECReportSpec
    {
        /// <summary>
        /// The five named child elements follow Order 0 to 4, with foreign elements at 5, and
        /// reading expects them in that sequence.
        /// </summary>
        private ECReportSetSpec reportSetField;

        private ECFilterSpec filterSpecField;

        /// <summary>
        /// A null groupSpec, like any null child here, is left out of the output.
        /// </summary>
        private ECGroupSpec groupSpecField;

        private ECReportOutputSpec outputField;

        private ECReportSpecExtension extensionField;

        /// <summary>
        /// Captures elements from other namespaces that follow the extension.
        /// </summary>
        private System.Xml.XmlElement[] anyField;

        /// <summary>
        /// Serialized as an unqualified attribute on the report spec element rather than as a
        /// child; a null name writes no attribute.
        /// </summary>
        private string reportNameField;

        /// <summary>
        /// Backing store for reportIfEmpty, whose false default must agree with the
        /// DefaultValue(false) on the property.
        /// </summary>
        private bool reportIfEmptyField;

        private bool reportOnlyOnChangeField;

        private System.Xml.XmlAttribute[] anyAttrField;

        /// <summary>
        /// Setting both flags to false makes a newly built spec, and one read from XML that lacks
        /// the attributes, hold the same value that DefaultValue(false) tells the serializer to
        /// omit: reportIfEmpty true is written as reportIfEmpty="true", while false writes nothing.
        /// </summary>
        public ECReportSpec()
        {
            this.reportIfEmptyField = false;
            this.reportOnlyOnChangeField = false;
        }

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public ECReportSetSpec reportSet
        {
            get
            {
                return this.reportSetField;
            }
            set
            {
                this.reportSetField = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public ECFilterSpec filterSpec
        {
            get
            {
                return this.filterSpecField;
            }
            set
            {
                this.filterSpecField = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public ECGroupSpec groupSpec
        {
            get
            {
                return this.groupSpecField;
            }
            set
            {
                this.groupSpecField = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 3)]
        public ECReportOutputSpec output
        {
            get
            {
                return this.outputField;
            }
            set
            {
                this.outputField = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 4)]
        public ECReportSpecExtension extension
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
        [XmlAttribute()]
        public string reportName
        {
            get
            {
                return this.reportNameField;
            }
            set
            {
                this.reportNameField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValueAttribute(false)]
        public bool reportIfEmpty
        {
            get
            {
                return this.reportIfEmptyField;
            }
            set
            {
                this.reportIfEmptyField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValueAttribute(false)]
        public bool reportOnlyOnChange
        {
            get
            {
                return this.reportOnlyOnChangeField;
            }
            set
            {
                this.reportOnlyOnChangeField = value;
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
