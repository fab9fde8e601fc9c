/*
 * Part of the communication server stand-in: the server's SOAP command service that the desktop
 * programs reach through their ComServerSOAP proxy (UserService.ExecCommand). Its only use there is
 * loading a licence file, and a licence command is always refused; other commands get an error.
 */
using System.ServiceModel;
using Bagoperation.ComServerSOAP;

namespace CommunicationServer
{
    [ServiceContract(Namespace = "urn:melmero:command:wsdl:1")]
    public interface IUserService
    {
        [OperationContract(Action = "ExecCommand"), XmlSerializerFormat]
        RFIDCommandResult ExecCommand(RFIDCommand ERFIDcommand);
    }

    public class SoapCommandService : IUserService
    {
        public RFIDCommandResult ExecCommand(RFIDCommand ERFIDcommand)
        {
            if (ERFIDcommand is RFIDCommandLoadLicenseFile)
                return new RFIDCommandLoadLicenseFileResult { IsOK = false, Status = "refused" };
            return new RFIDCommandGeneralErrorResult { IsOK = false, Status = "the server stand-in does not carry out " + ERFIDcommand.GetType().Name + " over SOAP" };
        }
    }
}
