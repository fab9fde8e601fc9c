/*
 * The parts of an ECSpec and of an ECReports that the reading service reads or fills: boundary,
 * report set, group, output and field specs, filter list members, times, group counts and EPC
 * values, with the extension types of the ALE 1.1 schema.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace MELMERO.ALE.AL
{
    /// <summary>
    /// Order fixes the element sequence from startTrigger to extension; once any member of a class
    /// carries Order, XmlSerializer requires it on every serialized element of that class. Null
    /// members are left out of the output.
    /// </summary>
    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECBoundarySpec
    {
        /// <summary>
        /// Held as a plain string: the anyURI data type only marks the schema type, and the trigger
        /// text is not checked here.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified, DataType = "anyURI", Order = 0)]
        public string startTrigger { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public ECTime repeatPeriod { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified, DataType = "anyURI", Order = 2)]
        public string stopTrigger { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 3)]
        public ECTime duration { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 4)]
        public ECTime stableSetInterval { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 5)]
        public ECBoundarySpecExtension extension { get; set; }
    }

    /// <summary>
    /// A time reads as an attribute plus element text. For example, &lt;duration
    /// unit="MS"&gt;500&lt;/duration&gt; gives unit "MS" and Value 500.
    /// </summary>
    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECTime
    {
        [XmlAttribute]
        public string unit { get; set; }

        /// <summary>
        /// Because Value is a long, the element text must be an integer; other text makes
        /// deserialization fail.
        /// </summary>
        [XmlText]
        public long Value { get; set; }
    }

    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECReportSetSpec
    {
        [XmlAttribute]
        public string set { get; set; }
    }

    /// <summary>
    /// XmlElement on an array writes each pattern as its own repeated &lt;pattern&gt; element, with
    /// no wrapper. An empty or null array writes none.
    /// </summary>
    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECGroupSpec
    {
        [XmlElement("pattern", Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string[] pattern { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public ECGroupSpecExtension extension { get; set; }
    }

    /// <summary>
    /// The extension carries a single field spec, not a list.
    /// </summary>
    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECGroupSpecExtension
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public ECFieldSpec fieldspec { get; set; }
    }

    /// <summary>
    /// This type and the other member-less types serialize as empty elements of the schema
    /// namespace.
    /// </summary>
    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECGroupSpecExtension2 { }

    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECReportOutputSpec
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public ECReportOutputSpecExtension extension { get; set; }

        /// <summary>
        /// Bool attributes have no Specified companions, so they are always written, false
        /// included. An absent attribute reads as false.
        /// </summary>
        [XmlAttribute]
        public bool includeEPC { get; set; }

        [XmlAttribute]
        public bool includeTag { get; set; }

        [XmlAttribute]
        public bool includeRawHex { get; set; }

        [XmlAttribute]
        public bool includeCount { get; set; }
    }

    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECReportOutputSpecExtension
    {
        /// <summary>
        /// XmlArray adds a &lt;fieldList&gt; wrapper holding one &lt;field&gt; per item; with
        /// IsNullable false, null items are skipped rather than written as nil.
        /// </summary>
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("field", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public ECReportOutputFieldSpec[] fieldList { get; set; }
    }

    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECReportOutputSpecExtension2 { }

    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECReportOutputFieldSpec
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public ECFieldSpec fieldspec { get; set; }
    }

    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECReportOutputFieldSpecExtension { }

    /// <summary>
    /// The same field spec shape serves groups, output fields and filter members.
    /// </summary>
    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECFieldSpec
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string fieldname { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public string datatype { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public string format { get; set; }
    }

    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECFieldSpecExtension { }

    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECFilterListMember
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string includeExclude { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public ECFieldSpec fieldspec { get; set; }

        /// <summary>
        /// patList is wrapped: &lt;patList&gt; holds one &lt;pat&gt; element per pattern string.
        /// </summary>
        [XmlArray(Form = XmlSchemaForm.Unqualified, Order = 2)]
        [XmlArrayItem("pat", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public string[] patList { get; set; }
    }

    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECFilterListMemberExtension { }

    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECFilterSpecExtension2 { }

    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECSpecExtension { }

    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECSpecExtension2 { }

    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECReportSpecExtension { }

    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECReportSpecExtension2 { }

    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECReportGroupCount
    {
        /// <summary>
        /// count is an int and is always written, 0 included.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public int count { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public ECReportGroupCountExtension extension { get; set; }
    }

    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECSightingStat { }

    /// <summary>
    /// Only the element type is declared here; its members come from ECTagStat.
    /// </summary>
    [XmlType(Namespace = "urn:epcglobal:ale:xsd:1")]
    public class ECTagTimestampStat : ECTagStat { }

    /// <summary>
    /// EPC values use the urn:epcglobal:xsd:1 namespace, not the ALE one, and carry the EPC as
    /// element text.
    /// </summary>
    [XmlType(Namespace = "urn:epcglobal:xsd:1")]
    public class EPC
    {
        [XmlText]
        public string Value { get; set; }
    }
}
