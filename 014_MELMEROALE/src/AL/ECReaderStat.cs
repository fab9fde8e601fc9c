/*
 * Pairs a reader name with an array of ECSightingStat entries as an XML-serializable record in the
 * urn:epcglobal:ale:xsd:1 namespace. It has no members for foreign elements or attributes, so such
 * nodes are not kept when reading.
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
    public class ECReaderStat
    {
        private string readerNameField;

        /// <summary>
        /// Written as a sightings wrapper holding one sighting element per entry, after readerName.
        /// </summary>
        private ECSightingStat[] sightingsField;

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string readerName
        {
            get
            {
                return this.readerNameField;
            }
            set
            {
                this.readerNameField = value;
            }
        }

        /// <remarks/>
        [XmlArray(Form = XmlSchemaForm.Unqualified, Order = 1)]
        [XmlArrayItem("sighting", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public ECSightingStat[] sightings
        {
            get
            {
                return this.sightingsField;
            }
            set
            {
                this.sightingsField = value;
            }
        }
    }
}
