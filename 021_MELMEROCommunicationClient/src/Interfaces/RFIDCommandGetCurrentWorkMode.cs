namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Команда на получение текущего режима с которым работает сервер
  /// </summary>
  public class RFIDCommandGetCurrentWorkMode : RFIDCommand
  {
  }

}
