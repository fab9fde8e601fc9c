using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;
using MELMERO.EPCIS.Query;

namespace MELMERO.EPCIS.Interface
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(Namespace = "urn:epcglobal:epcis:wsdl:1", ConfigurationName = "MELMERO.EPCIS.Interface.EPCISServicePortType")]
    public interface EPCISServicePortType
    {
        [OperationContract(Name = "getQueryNames")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(Document))]
        [ServiceKnownType(typeof(StandardBusinessDocument))]
        [ServiceKnownType(typeof(EPCISMasterDataHeaderExtensionType))]
        [ServiceKnownType(typeof(EPCISEventType))]
        [ServiceKnownType(typeof(EPCISException))]
        [FaultContract(typeof(SecurityException), Action = "", Name = "SecurityException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(ValidationException), Action = "", Name = "ValidationException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(ImplementationException), Action = "", Name = "ImplementationException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        getQueryNamesResponse getQueryNames(getQueryNamesRequest request);

        [OperationContract(Name = "getQueryNamesAsync")]
        Task<getQueryNamesResponse> getQueryNamesAsync(getQueryNamesRequest request);

        [OperationContract(Name = "subscribe")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(Document))]
        [ServiceKnownType(typeof(StandardBusinessDocument))]
        [ServiceKnownType(typeof(EPCISMasterDataHeaderExtensionType))]
        [ServiceKnownType(typeof(EPCISEventType))]
        [ServiceKnownType(typeof(EPCISException))]
        [FaultContract(typeof(NoSuchNameException), Action = "", Name = "NoSuchNameException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(InvalidURIException), Action = "", Name = "InvalidURIException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(DuplicateSubscriptionException), Action = "", Name = "DuplicateSubscriptionException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(QueryParameterException), Action = "", Name = "QueryParameterException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(QueryTooComplexException), Action = "", Name = "QueryTooComplexException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(SubscriptionControlsException), Action = "", Name = "SubscriptionControlsException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(SubscribeNotPermittedException), Action = "", Name = "SubscribeNotPermittedException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(SecurityException), Action = "", Name = "SecurityException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(ValidationException), Action = "", Name = "ValidationException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(ImplementationException), Action = "", Name = "ImplementationException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        subscribeResponse subscribe(subscribeRequest request);

        [OperationContract(Name = "subscribeAsync")]
        Task<subscribeResponse> subscribeAsync(subscribeRequest request);

        [OperationContract(Name = "unsubscribe")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(Document))]
        [ServiceKnownType(typeof(StandardBusinessDocument))]
        [ServiceKnownType(typeof(EPCISMasterDataHeaderExtensionType))]
        [ServiceKnownType(typeof(EPCISEventType))]
        [ServiceKnownType(typeof(EPCISException))]
        [FaultContract(typeof(NoSuchSubscriptionException), Action = "", Name = "NoSuchSubscriptionException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(SecurityException), Action = "", Name = "SecurityException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(ValidationException), Action = "", Name = "ValidationException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(ImplementationException), Action = "", Name = "ImplementationException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        unsubscribeResponse unsubscribe(unsubscribeRequest request);

        [OperationContract(Name = "unsubscribeAsync")]
        Task<unsubscribeResponse> unsubscribeAsync(unsubscribeRequest request);

        [OperationContract(Name = "getSubscriptionIDs")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(Document))]
        [ServiceKnownType(typeof(StandardBusinessDocument))]
        [ServiceKnownType(typeof(EPCISMasterDataHeaderExtensionType))]
        [ServiceKnownType(typeof(EPCISEventType))]
        [ServiceKnownType(typeof(EPCISException))]
        [FaultContract(typeof(NoSuchNameException), Action = "", Name = "NoSuchNameException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(SecurityException), Action = "", Name = "SecurityException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(ValidationException), Action = "", Name = "ValidationException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(ImplementationException), Action = "", Name = "ImplementationException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        getSubscriptionIDsResponse getSubscriptionIDs(getSubscriptionIDsRequest request);

        [OperationContract(Name = "getSubscriptionIDsAsync")]
        Task<getSubscriptionIDsResponse> getSubscriptionIDsAsync(getSubscriptionIDsRequest request);

        [OperationContract(Name = "poll")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(Document))]
        [ServiceKnownType(typeof(StandardBusinessDocument))]
        [ServiceKnownType(typeof(EPCISMasterDataHeaderExtensionType))]
        [ServiceKnownType(typeof(EPCISEventType))]
        [ServiceKnownType(typeof(EPCISException))]
        [FaultContract(typeof(QueryParameterException), Action = "", Name = "QueryParameterException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(QueryTooLargeException), Action = "", Name = "QueryTooLargeException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(QueryTooComplexException), Action = "", Name = "QueryTooComplexException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(NoSuchNameException), Action = "", Name = "NoSuchNameException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(SecurityException), Action = "", Name = "SecurityException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(ValidationException), Action = "", Name = "ValidationException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(ImplementationException), Action = "", Name = "ImplementationException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        pollResponse poll(pollRequest request);

        [OperationContract(Name = "pollAsync")]
        Task<pollResponse> pollAsync(pollRequest request);

        [OperationContract(Name = "getStandardVersion")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(Document))]
        [ServiceKnownType(typeof(StandardBusinessDocument))]
        [ServiceKnownType(typeof(EPCISMasterDataHeaderExtensionType))]
        [ServiceKnownType(typeof(EPCISEventType))]
        [ServiceKnownType(typeof(EPCISException))]
        [FaultContract(typeof(SecurityException), Action = "", Name = "SecurityException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(ValidationException), Action = "", Name = "ValidationException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(ImplementationException), Action = "", Name = "ImplementationException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        getStandardVersionResponse getStandardVersion(getStandardVersionRequest request);

        [OperationContract(Name = "getStandardVersionAsync")]
        Task<getStandardVersionResponse> getStandardVersionAsync(getStandardVersionRequest request);

        [OperationContract(Name = "getVendorVersion")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(Document))]
        [ServiceKnownType(typeof(StandardBusinessDocument))]
        [ServiceKnownType(typeof(EPCISMasterDataHeaderExtensionType))]
        [ServiceKnownType(typeof(EPCISEventType))]
        [ServiceKnownType(typeof(EPCISException))]
        [FaultContract(typeof(SecurityException), Action = "", Name = "SecurityException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(ValidationException), Action = "", Name = "ValidationException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        [FaultContract(typeof(ImplementationException), Action = "", Name = "ImplementationException", Namespace = "urn:epcglobal:epcis-query:xsd:1")]
        getVendorVersionResponse getVendorVersion(getVendorVersionRequest request);

        [OperationContract(Name = "getVendorVersionAsync")]
        Task<getVendorVersionResponse> getVendorVersionAsync(getVendorVersionRequest request);
    }
}
