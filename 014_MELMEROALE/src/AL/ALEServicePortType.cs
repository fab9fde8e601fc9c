/*
 * The ALE 1.1 reading API as the EPCglobal WSDL (urn:epcglobal:ale:wsdl:1) defines it: the
 * ALEServicePortType contract, its request and response messages, the operation arguments and
 * the ALE exceptions, serialised with the names of its schema.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace MELMERO.ALE.AL
{
    /// <summary>
    /// Each operation takes one request message class below and returns one response class;
    /// XmlSerializerFormat makes the service serialise them with XmlSerializer, so the Xml
    /// attributes on those classes decide the element names, order and namespaces on the wire.
    /// </summary>
    [ServiceContract(Namespace = "urn:epcglobal:ale:wsdl:1")]
    public interface ALEServicePortType
    {
        /// <summary>
        /// Takes a spec name with an ECSpec and answers with an empty result element.
        /// </summary>
        [OperationContract, XmlSerializerFormat]
        defineResponse define(defineRequest request);

        [OperationContract, XmlSerializerFormat]
        undefineResponse undefine(undefineRequest request);

        /// <summary>
        /// Takes a spec name and returns an ECSpec.
        /// </summary>
        [OperationContract, XmlSerializerFormat]
        getECSpecResponse getECSpec(getECSpecRequest request);

        /// <summary>
        /// Takes an empty element and returns an array of names.
        /// </summary>
        [OperationContract, XmlSerializerFormat]
        getECSpecNamesResponse getECSpecNames(getECSpecNamesRequest request);

        /// <summary>
        /// Takes a spec name and a notification URI and answers with an empty result element;
        /// unsubscribe carries the same pair.
        /// </summary>
        [OperationContract, XmlSerializerFormat]
        subscribeResponse subscribe(subscribeRequest request);

        [OperationContract, XmlSerializerFormat]
        unsubscribeResponse unsubscribe(unsubscribeRequest request);

        /// <summary>
        /// Takes only a spec name and returns ECReports.
        /// </summary>
        [OperationContract, XmlSerializerFormat]
        pollResponse poll(pollRequest request);

        /// <summary>
        /// Takes a whole ECSpec rather than a name and returns ECReports.
        /// </summary>
        [OperationContract, XmlSerializerFormat]
        immediateResponse immediate(immediateRequest request);

        /// <summary>
        /// Takes a spec name and returns an array of strings, shaped like the names response.
        /// </summary>
        [OperationContract, XmlSerializerFormat]
        getSubscribersResponse getSubscribers(getSubscribersRequest request);

        /// <summary>
        /// This and the vendor version take an empty element and return a single string.
        /// </summary>
        [OperationContract, XmlSerializerFormat]
        getStandardVersionResponse getStandardVersion(getStandardVersionRequest request);

        [OperationContract, XmlSerializerFormat]
        getVendorVersionResponse getVendorVersion(getVendorVersionRequest request);
    }

    #region Operation arguments

    /// <summary>
    /// AnonymousType makes this the inner type of the element the request message names, not a
    /// named schema type; Order puts specName before spec in the XML.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class Define
    {
        /// <summary>
        /// Unqualified form writes the child element with no namespace, even though its parent
        /// element is in the ALE namespace.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string specName { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public ECSpec spec { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class Undefine
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string specName { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class GetECSpec
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string specName { get; set; }
    }

    /// <summary>
    /// A named, empty type shared by the three requests that carry no arguments; it serialises as
    /// an empty element.
    /// </summary>
    [XmlType(Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class EmptyParms
    {
    }

    [XmlType(AnonymousType = true, Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class Subscribe
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string specName { get; set; }

        /// <summary>
        /// The anyURI data type is for the schema only; in code the value stays a plain string.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified, DataType = "anyURI", Order = 1)]
        public string notificationURI { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class Unsubscribe
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string specName { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified, DataType = "anyURI", Order = 1)]
        public string notificationURI { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class Poll
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string specName { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class Immediate
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public ECSpec spec { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class GetSubscribers
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string specName { get; set; }
    }

    /// <summary>
    /// Stands for a result with no content; the define, undefine, subscribe and unsubscribe
    /// responses create one at once so their reply always holds the result element.
    /// </summary>
    [XmlType(Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class VoidHolder
    {
    }

    #endregion

    #region Messages

    /// <summary>
    /// IsWrapped = false leaves out any wrapper element: the message body is just the Define
    /// element in the ALE namespace, with children from the Define class.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class defineRequest
    {
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(Namespace = "urn:epcglobal:ale:wsdl:1")]
        public Define Define;
    }

    [MessageContract(IsWrapped = false)]
    public class defineResponse
    {
        /// <summary>
        /// Name and ElementName both give DefineResult so the message contract and XmlSerializer
        /// agree on the element, though the field is called VoidHolder.
        /// </summary>
        [MessageBodyMember(Name = "DefineResult", Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(ElementName = "DefineResult", Namespace = "urn:epcglobal:ale:wsdl:1")]
        public VoidHolder VoidHolder = new VoidHolder();
    }

    [MessageContract(IsWrapped = false)]
    public class undefineRequest
    {
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(Namespace = "urn:epcglobal:ale:wsdl:1")]
        public Undefine Undefine;
    }

    [MessageContract(IsWrapped = false)]
    public class undefineResponse
    {
        [MessageBodyMember(Name = "UndefineResult", Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(ElementName = "UndefineResult", Namespace = "urn:epcglobal:ale:wsdl:1")]
        public VoidHolder VoidHolder = new VoidHolder();
    }

    [MessageContract(IsWrapped = false)]
    public class getECSpecRequest
    {
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(Namespace = "urn:epcglobal:ale:wsdl:1")]
        public GetECSpec GetECSpec;
    }

    [MessageContract(IsWrapped = false)]
    public class getECSpecResponse
    {
        /// <summary>
        /// Null here would leave the body without a result element.
        /// </summary>
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(Namespace = "urn:epcglobal:ale:wsdl:1")]
        public ECSpec GetECSpecResult;
    }

    [MessageContract(IsWrapped = false)]
    public class getECSpecNamesRequest
    {
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(Namespace = "urn:epcglobal:ale:wsdl:1")]
        public EmptyParms GetECSpecNames;
    }

    [MessageContract(IsWrapped = false)]
    public class getECSpecNamesResponse
    {
        /// <summary>
        /// Written as one GetECSpecNamesResult element holding an unqualified string child per
        /// name; with IsNullable false a null entry gets no element.
        /// </summary>
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlArray(Namespace = "urn:epcglobal:ale:wsdl:1")]
        [XmlArrayItem("string", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public string[] GetECSpecNamesResult;
    }

    [MessageContract(IsWrapped = false)]
    public class subscribeRequest
    {
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(Namespace = "urn:epcglobal:ale:wsdl:1")]
        public Subscribe Subscribe;
    }

    [MessageContract(IsWrapped = false)]
    public class subscribeResponse
    {
        [MessageBodyMember(Name = "SubscribeResult", Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(ElementName = "SubscribeResult", Namespace = "urn:epcglobal:ale:wsdl:1")]
        public VoidHolder VoidHolder = new VoidHolder();
    }

    [MessageContract(IsWrapped = false)]
    public class unsubscribeRequest
    {
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(Namespace = "urn:epcglobal:ale:wsdl:1")]
        public Unsubscribe Unsubscribe;
    }

    [MessageContract(IsWrapped = false)]
    public class unsubscribeResponse
    {
        [MessageBodyMember(Name = "UnsubscribeResult", Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(ElementName = "UnsubscribeResult", Namespace = "urn:epcglobal:ale:wsdl:1")]
        public VoidHolder VoidHolder = new VoidHolder();
    }

    [MessageContract(IsWrapped = false)]
    public class pollRequest
    {
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(Namespace = "urn:epcglobal:ale:wsdl:1")]
        public Poll Poll;
    }

    [MessageContract(IsWrapped = false)]
    public class pollResponse
    {
        /// <summary>
        /// Poll and immediate answer with the same ECReports type, each under its own result
        /// element name.
        /// </summary>
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(Namespace = "urn:epcglobal:ale:wsdl:1")]
        public ECReports PollResult;
    }

    [MessageContract(IsWrapped = false)]
    public class immediateRequest
    {
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(Namespace = "urn:epcglobal:ale:wsdl:1")]
        public Immediate Immediate;
    }

    [MessageContract(IsWrapped = false)]
    public class immediateResponse
    {
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(Namespace = "urn:epcglobal:ale:wsdl:1")]
        public ECReports ImmediateResult;
    }

    [MessageContract(IsWrapped = false)]
    public class getSubscribersRequest
    {
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(Namespace = "urn:epcglobal:ale:wsdl:1")]
        public GetSubscribers GetSubscribers;
    }

    [MessageContract(IsWrapped = false)]
    public class getSubscribersResponse
    {
        /// <summary>
        /// Same array shape as the names response: one unqualified string element per entry.
        /// </summary>
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlArray(Namespace = "urn:epcglobal:ale:wsdl:1")]
        [XmlArrayItem("string", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public string[] GetSubscribersResult;
    }

    [MessageContract(IsWrapped = false)]
    public class getStandardVersionRequest
    {
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(Namespace = "urn:epcglobal:ale:wsdl:1")]
        public EmptyParms GetStandardVersion;
    }

    [MessageContract(IsWrapped = false)]
    public class getStandardVersionResponse
    {
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(Namespace = "urn:epcglobal:ale:wsdl:1")]
        public string GetStandardVersionResult;
    }

    [MessageContract(IsWrapped = false)]
    public class getVendorVersionRequest
    {
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(Namespace = "urn:epcglobal:ale:wsdl:1")]
        public EmptyParms GetVendorVersion;
    }

    [MessageContract(IsWrapped = false)]
    public class getVendorVersionResponse
    {
        [MessageBodyMember(Namespace = "urn:epcglobal:ale:wsdl:1"), XmlElement(Namespace = "urn:epcglobal:ale:wsdl:1")]
        public string GetVendorVersionResult;
    }

    #endregion

    #region Exceptions

    /// <summary>
    /// Each XmlInclude lets the serializer write or read that subclass wherever ALEException is
    /// declared, marking it with xsi:type; a subclass not listed here cannot travel as an
    /// ALEException.
    /// </summary>
    [XmlInclude(typeof(DuplicateNameException))]
    [XmlInclude(typeof(DuplicateSubscriptionException))]
    [XmlInclude(typeof(ECSpecValidationException))]
    [XmlInclude(typeof(ImplementationException))]
    [XmlInclude(typeof(InvalidURIException))]
    [XmlInclude(typeof(NoSuchNameException))]
    [XmlInclude(typeof(NoSuchSubscriberException))]
    [XmlInclude(typeof(SecurityException))]
    [XmlType(Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class ALEException
    {
        /// <summary>
        /// The only field; the subclasses add none, so only the type name tells the cases apart.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string reason { get; set; }
    }

    /// <summary>
    /// Each subclass below sits in the same namespace as its base, so its xsi:type name matches the
    /// schema.
    /// </summary>
    [XmlType(Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class DuplicateNameException : ALEException { }

    [XmlType(Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class DuplicateSubscriptionException : ALEException { }

    [XmlType(Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class ECSpecValidationException : ALEException { }

    [XmlType(Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class ImplementationException : ALEException { }

    [XmlType(Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class InvalidURIException : ALEException { }

    [XmlType(Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class NoSuchNameException : ALEException { }

    [XmlType(Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class NoSuchSubscriberException : ALEException { }

    [XmlType(Namespace = "urn:epcglobal:ale:wsdl:1")]
    public class SecurityException : ALEException { }

    #endregion
}
