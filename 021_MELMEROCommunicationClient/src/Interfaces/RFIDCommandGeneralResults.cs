using System;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Выполнение команды вызвало Exception на сервере.
  /// </summary>
  [DataContract]
  public class RFIDCommandGeneralErrorResult : RFIDCommandResult
  {
  }

  /// <summary>
  /// Команда была успешно выполнена.
  /// </summary>
  [DataContract]
  public class RFIDCommandGeneralOKResult : RFIDCommandResult
  {
  }
}
