/*
 * Lock command carrying a list of LockPayload entries and a lock password on top of the tag
 * operation fields; its result holds only IsOK and Status.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  [DataContract]
  public class RFIDCommandLockTag : RFIDCommandTagOperation
  {
    [DataMember(EmitDefaultValue = false)]
    public List<LockPayload> Payloads { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string LockPassword { get; set; }
  }

  [DataContract]
  public class RFIDCommandLockTagResult : RFIDCommandResult
  {
  }
}
