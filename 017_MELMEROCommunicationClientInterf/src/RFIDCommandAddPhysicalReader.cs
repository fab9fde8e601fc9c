/*
 * Request to add a physical reader by network address and type, paired with a result that adds no
 * fields to RFIDCommandResult.
 */
using System;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
    [DataContract]
    public class RFIDCommandAddPhysicalReader : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public string IP { get; set; }
        /// <summary>
        /// Port 0 is still written to the message.
        /// </summary>
        [DataMember(EmitDefaultValue = true)]
        public int Port { get; set; }
	    [DataMember(EmitDefaultValue = false)]
        public string Type { get; set; }
    }

    [DataContract]
    public class RFIDCommandAddPhysicalReaderResult:RFIDCommandResult
    {

    }
}
