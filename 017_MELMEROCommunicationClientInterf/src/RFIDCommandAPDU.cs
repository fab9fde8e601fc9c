/*
 * Serializable request and result pairs for APDU authenticate, read and write operations on a tag;
 * requests extend RFIDCommandAPDUTagOperation, results extend RFIDCommandResult.
 */
using System.Runtime.Serialization;
namespace MELMERO.CommunicationClient.Interfaces
{
    [DataContract]
    public class RFIDCommandAPDUAuthenticate : RFIDCommandAPDUTagOperation
    {
        /// <summary>
        /// A KeyNum of 0 is left out of the serialized message, as is a KeyType of 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public byte KeyNum { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public byte KeyType { get; set; }

    }

    [DataContract]
    public class RFIDCommandAPDUAuthenticateResult : RFIDCommandResult
    {
    }

    [DataContract]
    public class RFIDCommandAPDURead : RFIDCommandAPDUTagOperation
    {
    }

    [DataContract]
    public class RFIDCommandAPDUReadResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public string HEXData { get; set; }
    }

    [DataContract]
    public class RFIDCommandAPDUWrite : RFIDCommandAPDUTagOperation
    {
        /// <summary>
        /// Data to write, as a hex string; null leaves it out of the message.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string HEXData { get; set; }

    }


    [DataContract]
    public class RFIDCommandAPDUWriteResult : RFIDCommandResult
    {
    }

}
