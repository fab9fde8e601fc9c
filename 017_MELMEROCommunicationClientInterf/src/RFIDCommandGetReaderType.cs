/*
 * Parameterless request for the reader type; its result returns type and model, each with a code
 * string.
 */
using System;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
    [DataContract]
    public class RFIDCommandGetReaderType : RFIDCommand
    {
    }

    [DataContract]
    public class RFIDCommandGetReaderTypeResult : RFIDCommandResult
    {
        /// <summary>
        /// Any of the four strings that is null is left out of the message.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Type { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string TypeCode { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Model { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ModelCode { get; set; }
    }

}
