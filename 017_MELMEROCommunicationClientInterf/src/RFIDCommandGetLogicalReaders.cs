/*
 * Parameterless request for logical readers; its result carries the reader list plus Accordance
 * and Filters maps.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace MELMERO.CommunicationClient.Interfaces
{
    [DataContract]
    public class RFIDCommandGetLogicalReaders : RFIDCommand
    {

    }

    [DataContract]
    public class RFIDCommandGetLogicalReadersResult:RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public List<LogicalReader> Readers { get; set; }
        /// <summary>
        /// Each key maps to a list of strings; any null member of this result is omitted when
        /// serialized.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Dictionary<string, List<string>> Accordance { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Dictionary<string, string> Filters { get; set; }
    }
}
