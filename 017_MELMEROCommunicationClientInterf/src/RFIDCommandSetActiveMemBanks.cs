/*
 * Request naming the memory banks to set active, with an empty result type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace MELMERO.CommunicationClient.Interfaces
{
    public class RFIDCommandSetActiveMemBanks : RFIDCommand
    {
        /// <summary>
        /// Left out when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<MemBank> MemBanks { get; set; }
    }

    [DataContract]
    public class RFIDCommandSetActiveMemBanksResult : RFIDCommandResult
    {

    }
}
