/*
 * Memory bank data of a tag as commands and results carry it: one bank with its hex data, the
 * pages read from several banks, a tag to write (target and data), the outcome of one write, and
 * one lock instruction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
    [DataContract]
    public class TagMemBankInfo
    {
        [DataMember]
        public MemBank MemBank { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string HEXData { get; set; }
    }

    [DataContract]
    public class ReadDataResult
    {
        [DataMember(EmitDefaultValue = false)]
        public string Target { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<TagMemBankInfo> MemBankData { get; set; }
    }

    [DataContract]
    public class WriteData
    {
        [DataMember]
        public UInt16 Antenna { get; set; }

        /// <summary>
        /// Метка, в которую пишутся данные (банк и его значение для поиска)
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public TagMemBankInfo Target { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public TagMemBankInfo Data { get; set; }
    }

    [DataContract]
    public class WriteDataResult
    {
        [DataMember(EmitDefaultValue = false)]
        public string TagID { get; set; }

        [DataMember]
        public bool IsOK { get; set; }
    }

    [DataContract]
    public class LockPayload
    {
        [DataMember]
        public LockDataField DataField { get; set; }

        [DataMember]
        public LockPrivilege Privilege { get; set; }
    }
}
