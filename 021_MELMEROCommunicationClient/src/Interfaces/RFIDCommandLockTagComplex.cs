/*
 * Extends the lock command with a LockPrivilege that goes into the message as its name string
 * under PasswordLockType; on receipt, that name is passed to EnumConverter.GetLockPrivilegeByName.
 */
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  [DataContract]
  public class RFIDCommandLockTagComplex : RFIDCommandLockTag
  {
    [DataMember(EmitDefaultValue = false, Name = "PasswordLockType")]
    private string SerializedPasswordLockType
    {
      get { return PasswordLockType.ToString(); }
      set { PasswordLockType = EnumConverter.GetLockPrivilegeByName(value); }
    }

    public LockPrivilege PasswordLockType { get; set; }
  }

  [DataContract]
  public class RFIDCommandLockTagComplexResult : RFIDCommandResult
  {
  }
}
