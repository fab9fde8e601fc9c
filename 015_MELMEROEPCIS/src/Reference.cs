namespace MELMERO.EPCIS {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:epcglobal:epcis:xsd:1")]
    public enum ActionType {
        
        /// <remarks/>
        ADD,
        
        /// <remarks/>
        OBSERVE,
        
        /// <remarks/>
        DELETE,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:epcglobal:epcis-query:xsd:1")]
    public enum ImplementationExceptionSeverity {
        
        /// <remarks/>
        ERROR,
        
        /// <remarks/>
        SEVERE,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:epcglobal:epcis-query:xsd:1", IncludeInSchema=false)]
    public enum ItemChoiceType {
        
        /// <remarks/>
        DuplicateNameException,
        
        /// <remarks/>
        DuplicateSubscriptionException,
        
        /// <remarks/>
        GetQueryNames,
        
        /// <remarks/>
        GetQueryNamesResult,
        
        /// <remarks/>
        GetStandardVersion,
        
        /// <remarks/>
        GetStandardVersionResult,
        
        /// <remarks/>
        GetSubscriptionIDs,
        
        /// <remarks/>
        GetSubscriptionIDsResult,
        
        /// <remarks/>
        GetVendorVersion,
        
        /// <remarks/>
        GetVendorVersionResult,
        
        /// <remarks/>
        ImplementationException,
        
        /// <remarks/>
        InvalidURIException,
        
        /// <remarks/>
        NoSuchNameException,
        
        /// <remarks/>
        NoSuchSubscriptionException,
        
        /// <remarks/>
        Poll,
        
        /// <remarks/>
        QueryParameterException,
        
        /// <remarks/>
        QueryResults,
        
        /// <remarks/>
        QueryTooComplexException,
        
        /// <remarks/>
        QueryTooLargeException,
        
        /// <remarks/>
        SecurityException,
        
        /// <remarks/>
        Subscribe,
        
        /// <remarks/>
        SubscribeNotPermittedException,
        
        /// <remarks/>
        SubscribeResult,
        
        /// <remarks/>
        SubscriptionControlsException,
        
        /// <remarks/>
        Unsubscribe,
        
        /// <remarks/>
        UnsubscribeResult,
        
        /// <remarks/>
        ValidationException,
    }
    
    public enum QUERYEventType {
        
        ObjectEvent,
        
        AggregationEvent,
        
        QuantityEvent,
        
        TransactionEvent,
        
        TransformationEvent,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.unece.org/cefact/namespaces/StandardBusinessDocumentHeader")]
    public enum TypeOfServiceTransaction {
        
        /// <remarks/>
        RequestingServiceTransaction,
        
        /// <remarks/>
        RespondingServiceTransaction,
    }
}
