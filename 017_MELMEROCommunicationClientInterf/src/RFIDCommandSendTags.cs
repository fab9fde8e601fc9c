/*
 * Request that carries a list of UnitMELMERO entries to send, paired with a result that adds no
 * fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
    [DataContract]
    public class RFIDCommandSendTags : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public List<UnitMELMERO> UnitInfo { get; set; }
    }

    [DataContract]
    public class RFIDCommandSendTagsResult:RFIDCommandResult
    {
    }
}
