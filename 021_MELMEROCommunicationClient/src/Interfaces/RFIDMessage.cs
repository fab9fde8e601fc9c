/*
 * Messages that travel between readers, filters, the server and its subscribers: the base message
 * with its routing fields, tag data read by a reader, and GPI port events. DictionaryID keys a
 * message in the queues that keep only the newest message per key: the reader and tag for tag
 * data, the reader and port for GPI events, and the message itself otherwise.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
    [DataContract]
    [KnownType(typeof(RFIDMessageTagData))]
    [KnownType(typeof(RFIDMessageGPIEvent))]
    public class RFIDMessage : ICloneable
    {
        /// <summary>
        /// Направление движения метки
        /// </summary>
        public enum TagDirection
        {
            ND,
            IN,
            OUT
        }

        [DataMember(EmitDefaultValue = false)]
        private string messageKey = Guid.NewGuid().ToString();

        /// <summary>
        /// Имя ридера - источника сообщения
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Reader { get; set; }

        [DataMember]
        public DateTime CreationDate { get; set; } = DateTime.Now;

        [DataMember(EmitDefaultValue = false)]
        public string MessageFrom { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string MessageTo { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string MessageNumber { get; set; }

        public virtual string DictionaryID
        {
            get { return messageKey; }
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    [DataContract]
    public class RFIDMessageTagData : RFIDMessage
    {
        [DataMember(EmitDefaultValue = false)]
        public string RfidTag { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Antenna { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string RSSI { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string DopplerFreq { get; set; }

        [DataMember]
        public int Count { get; set; }

        [DataMember]
        public TagDirection Direction { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<TagMemBankInfo> MemBankInfo { get; set; }

        public override string DictionaryID
        {
            get { return Reader + "_" + RfidTag; }
        }
    }

    [DataContract]
    public class RFIDMessageGPIEvent : RFIDMessage
    {
        [DataMember]
        public int GPIPort { get; set; }

        [DataMember]
        public int GPIState { get; set; }

        public override string DictionaryID
        {
            get { return Reader + "_GPI" + GPIPort; }
        }
    }
}
