/*
 * Request addressing a reader, filter and option by name with the data to set, plus two
 * default-related flags; the result adds no fields.
 */
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
    [DataContract]
    public class RFIDCommandSetFiltersData : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public string ReaderName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string FilterName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string OptionName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Data { get; set; }
        /// <summary>
        /// A false value is still written, so the receiver gets an explicit value either way.
        /// </summary>
        [DataMember(EmitDefaultValue = true)]
        public bool IsToDefault { get; set; }
        /// <summary>
        /// Unlike IsToDefault, this is a string and is omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string IsOnlyDefault { get; set; }
    }

    [DataContract]
    public class RFIDCommandSetFiltersDataResult : RFIDCommandResult
    {

    }
}
