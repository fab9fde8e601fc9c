/*
 * Request to initialize a physical reader given by name and type, paired with a result that adds
 * no fields.
 */
using System;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
    [DataContract]
    public class RFIDCommandInitPhysicalReader : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        /// <summary>
        /// Both strings are omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Type { get; set; }
    }

    [DataContract]
    public class RFIDCommandInitPhysicalReaderResult:RFIDCommandResult
    {

    }
}
