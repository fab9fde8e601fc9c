/*
 * Parameterless request for physical readers, paired with a result carrying them as a list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
    [DataContract]
    public class RFIDCommandGetPhysicalReaders : RFIDCommand
    {

    }

    [DataContract]
    public class RFIDCommandGetPhysicalReadersResult:RFIDCommandResult
    {
        /// <summary>
        /// Omitted from the message when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<PhysicalReader> Readers { get; set; }

    }
}
