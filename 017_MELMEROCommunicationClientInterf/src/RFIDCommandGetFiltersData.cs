/*
 * Parameterless request for filter data and its result holding the filters.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
    [DataContract]
    public class RFIDCommandGetFiltersData : RFIDCommand
    {

    }

    [DataContract]
    public class RFIDCommandGetFiltersDataResult : RFIDCommandResult
    {
        /// <summary>
        /// A two-level string map; a null map is left out of the message.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Dictionary<string, Dictionary<string, string>> Filters { get; set; }
    }
}
