/*
 * The callback of an ALE subscriber reached over HTTP: the subscriber's SOAP service takes the
 * ECReports of each event cycle through callbackResults. The binding comes from the endpoint
 * configuration named by the setting ALEECBindingName.
 */
using System.ServiceModel;
using MELMERO.ALE.AL;

namespace ALEBase.ALEECCallback
{
    [ServiceContract(Namespace = "urn:epcglobal:ale:wsdl:1")]
    public interface ALEECCallbackSoap
    {
        [OperationContract(IsOneWay = true), XmlSerializerFormat]
        void callbackResults(ECReports reports);
    }

    public class ALEECCallbackSoapClient : ClientBase<ALEECCallbackSoap>, ALEECCallbackSoap
    {
        public ALEECCallbackSoapClient(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public void callbackResults(ECReports reports)
        {
            Channel.callbackResults(reports);
        }
    }
}
