/*
 * Tag operation request carrying BinTemperature entries, control data and a tag type; its result
 * adds no fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
    [DataContract]
    public class RFIDCommandSetCAENTemperature : RFIDCommandTagOperation
    {
        /// <summary>
        /// These three members are each omitted when they hold their type's default value.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<BinTemperature> Temperatures { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public ControlTemperature ControlData { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public TemperatureTag TagType { get; set; }
    }

    [DataContract]
    public class RFIDCommandSetCAENTemperatureResult : RFIDCommandResult
    {

    }
}
