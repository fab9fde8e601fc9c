/*
 * Describes a statistics block as an XML-serializable class in the urn:epcglobal:ale:xsd:1
 * namespace, naming a profile and listing per-reader ECReaderStat entries. XmlInclude registers
 * ECTagTimestampStat with the serializer, so objects of that type can appear where ECTagStat is
 * declared, tagged with xsi:type.
 */
using System;

using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;
using System.Diagnostics;
namespace MELMERO.ALE.AL
{
    /// <remarks/>
    [XmlIncludeAttribute(typeof(ECTagTimestampStat))]
    [XmlTypeAttribute(Namespace = "urn:epcglobal:ale:xsd:1")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class ECTagStat
    {
        private string profileField;

        /// <summary>
        /// Written as a statBlocks wrapper with one statBlock element per reader entry, after
        /// profile.
        /// </summary>
        private ECReaderStat[] statBlocksField;

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string profile
        {
            get
            {
                return this.profileField;
            }
            set
            {
                this.profileField = value;
            }
        }

        /// <remarks/>
        [XmlArray(Form = XmlSchemaForm.Unqualified, Order = 1)]
        [XmlArrayItem("statBlock", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public ECReaderStat[] statBlocks
        {
            get
            {
                return this.statBlocksField;
            }
            set
            {
                this.statBlocksField = value;
            }
        }
    }
}
