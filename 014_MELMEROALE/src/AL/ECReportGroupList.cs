/*
 * Keeps report group members in a ConcurrentDictionary keyed by string and shows them to
 * XmlSerializer as a flat member array. Assigning member, as deserialization does, clears the
 * dictionary and rekeys the items by position. Any keys given earlier through addMemberField are
 * therefore lost, and getMemberField then finds members under "0", "1" and so on.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace MELMERO.ALE.AL
{
    /// <remarks/>
    [XmlTypeAttribute(Namespace = "urn:epcglobal:ale:xsd:1")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class ECReportGroupList
    {

        private ConcurrentDictionary<string, ECReportGroupListMember> memberFieldList = new ConcurrentDictionary<string, ECReportGroupListMember>();

        /// <remarks/>
        public void addMemberField(string key, ECReportGroupListMember member)
        {
            // A null member, or a null, empty or whitespace key, is ignored without error.
            if (member == null) return;
            if (string.IsNullOrWhiteSpace(key)) return;
            // The update delegate returns the existing value, so a repeated key keeps the first
            // member: adding m1 then m2 under "A" leaves m1.
            memberFieldList.AddOrUpdate(key, member, (exKey, exVal) => exVal );
        }
        /// <remarks/>
        public ECReportGroupListMember getMemberField(string key)
        {
            ECReportGroupListMember member = null;
            // A missing key leaves member null, and null is returned; a null key makes TryGetValue
            // throw ArgumentNullException.
            memberFieldList.TryGetValue(key,out member);
            return member;
        }

        /// <remarks/>
        public int memberFieldCount
        {
            get
            {
                return memberFieldList.Count;
            }
        }

        /// <remarks/>
        [XmlElementAttribute("member", Form = XmlSchemaForm.Unqualified, Order = 0)]
        public ECReportGroupListMember[] member
        {
            get
            {
                // Builds a new array snapshot on each call; dictionary values have no guaranteed
                // order.
                return memberFieldList.Values.ToArray();
            }
            set
            {
                memberFieldList.Clear();
                // Each non-null item is keyed by the count before it is added, and null items are
                // skipped without raising the count, so [a, null, b] gives "0" for a and "1" for
                // b.
                if (value != null) foreach (ECReportGroupListMember item in value) addMemberField(memberFieldList.Count.ToString(), item);
            }
        }

        private ECReportGroupListExtension extensionField;

        private System.Xml.XmlElement[] anyField;

        private System.Xml.XmlAttribute[] anyAttrField;

        /// <remarks/>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public ECReportGroupListExtension extension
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
        [XmlAnyElement(Order = 2, Namespace = "##other")]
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
