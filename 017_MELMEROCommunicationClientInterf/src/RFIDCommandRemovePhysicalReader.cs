/*
 * Request to remove a physical reader identified by IP and port, with an empty result type.
 */
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
    [DataContract]
    public class RFIDCommandRemovePhysicalReader : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public string IP { get; set; }
        /// <summary>
        /// Port 0 is still written to the message.
        /// </summary>
        [DataMember(EmitDefaultValue = true)]
        public int Port { get; set; }

    }

    [DataContract]
    public class RFIDCommandRemovePhysicalReaderResult:RFIDCommandResult
    {

    }
}
