/*
 * Reader descriptions returned by the reader list commands, the business objects carried by the
 * info commands, and the marker interfaces that Communicate implements.
 */
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
    [DataContract]
    public class PhysicalReader
    {
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IP { get; set; }

        [DataMember]
        public int Port { get; set; }
    }

    [DataContract]
    public class LogicalReader
    {
        [DataMember]
        public bool IsStarted { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Type { get; set; }
    }

    [DataContract]
    public class CounterpartMELMERO
    {
    }

    [DataContract]
    public class ProductMELMERO
    {
    }

    [DataContract]
    public class UnitMELMERO
    {
    }

    [DataContract]
    public class LocationMELMERO
    {
    }

    public interface ICommunicate
    {
    }

    public interface IProxy
    {
    }
}
