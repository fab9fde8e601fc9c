namespace MELMERO.EPCIS.Interface {
    using System.ServiceModel;
    using System.ComponentModel;
    using System.CodeDom.Compiler;
    using System.Threading.Tasks;
    using MELMERO.EPCIS;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class EPCISServicePortTypeClient : System.ServiceModel.ClientBase<MELMERO.EPCIS.Interface.EPCISServicePortType>, MELMERO.EPCIS.Interface.EPCISServicePortType {
        
        public EPCISServicePortTypeClient() {
        }
        
        public EPCISServicePortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public EPCISServicePortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public EPCISServicePortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public EPCISServicePortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.EPCIS.Interface.getQueryNamesResponse MELMERO.EPCIS.Interface.EPCISServicePortType.getQueryNames(MELMERO.EPCIS.Interface.getQueryNamesRequest request) {
            return base.Channel.getQueryNames(request);
        }
        
        public string[] getQueryNames(MELMERO.EPCIS.EmptyParms GetQueryNames1) {
            MELMERO.EPCIS.Interface.getQueryNamesRequest inValue = new MELMERO.EPCIS.Interface.getQueryNamesRequest();
            inValue.GetQueryNames = GetQueryNames1;
            MELMERO.EPCIS.Interface.getQueryNamesResponse retVal = ((MELMERO.EPCIS.Interface.EPCISServicePortType)(this)).getQueryNames(inValue);
            return retVal.GetQueryNamesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MELMERO.EPCIS.Interface.getQueryNamesResponse> MELMERO.EPCIS.Interface.EPCISServicePortType.getQueryNamesAsync(MELMERO.EPCIS.Interface.getQueryNamesRequest request) {
            return base.Channel.getQueryNamesAsync(request);
        }
        
        public System.Threading.Tasks.Task<MELMERO.EPCIS.Interface.getQueryNamesResponse> getQueryNamesAsync(MELMERO.EPCIS.EmptyParms GetQueryNames) {
            MELMERO.EPCIS.Interface.getQueryNamesRequest inValue = new MELMERO.EPCIS.Interface.getQueryNamesRequest();
            inValue.GetQueryNames = GetQueryNames;
            return ((MELMERO.EPCIS.Interface.EPCISServicePortType)(this)).getQueryNamesAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.EPCIS.Interface.subscribeResponse MELMERO.EPCIS.Interface.EPCISServicePortType.subscribe(MELMERO.EPCIS.Interface.subscribeRequest request) {
            return base.Channel.subscribe(request);
        }
        
        public MELMERO.EPCIS.VoidHolder subscribe(MELMERO.EPCIS.Subscribe Subscribe1) {
            MELMERO.EPCIS.Interface.subscribeRequest inValue = new MELMERO.EPCIS.Interface.subscribeRequest();
            inValue.Subscribe = Subscribe1;
            MELMERO.EPCIS.Interface.subscribeResponse retVal = ((MELMERO.EPCIS.Interface.EPCISServicePortType)(this)).subscribe(inValue);
            return retVal.SubscribeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MELMERO.EPCIS.Interface.subscribeResponse> MELMERO.EPCIS.Interface.EPCISServicePortType.subscribeAsync(MELMERO.EPCIS.Interface.subscribeRequest request) {
            return base.Channel.subscribeAsync(request);
        }
        
        public System.Threading.Tasks.Task<MELMERO.EPCIS.Interface.subscribeResponse> subscribeAsync(MELMERO.EPCIS.Subscribe Subscribe) {
            MELMERO.EPCIS.Interface.subscribeRequest inValue = new MELMERO.EPCIS.Interface.subscribeRequest();
            inValue.Subscribe = Subscribe;
            return ((MELMERO.EPCIS.Interface.EPCISServicePortType)(this)).subscribeAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.EPCIS.Interface.unsubscribeResponse MELMERO.EPCIS.Interface.EPCISServicePortType.unsubscribe(MELMERO.EPCIS.Interface.unsubscribeRequest request) {
            return base.Channel.unsubscribe(request);
        }
        
        public MELMERO.EPCIS.VoidHolder unsubscribe(MELMERO.EPCIS.Unsubscribe Unsubscribe1) {
            MELMERO.EPCIS.Interface.unsubscribeRequest inValue = new MELMERO.EPCIS.Interface.unsubscribeRequest();
            inValue.Unsubscribe = Unsubscribe1;
            MELMERO.EPCIS.Interface.unsubscribeResponse retVal = ((MELMERO.EPCIS.Interface.EPCISServicePortType)(this)).unsubscribe(inValue);
            return retVal.UnsubscribeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MELMERO.EPCIS.Interface.unsubscribeResponse> MELMERO.EPCIS.Interface.EPCISServicePortType.unsubscribeAsync(MELMERO.EPCIS.Interface.unsubscribeRequest request) {
            return base.Channel.unsubscribeAsync(request);
        }
        
        public System.Threading.Tasks.Task<MELMERO.EPCIS.Interface.unsubscribeResponse> unsubscribeAsync(MELMERO.EPCIS.Unsubscribe Unsubscribe) {
            MELMERO.EPCIS.Interface.unsubscribeRequest inValue = new MELMERO.EPCIS.Interface.unsubscribeRequest();
            inValue.Unsubscribe = Unsubscribe;
            return ((MELMERO.EPCIS.Interface.EPCISServicePortType)(this)).unsubscribeAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.EPCIS.Interface.getSubscriptionIDsResponse MELMERO.EPCIS.Interface.EPCISServicePortType.getSubscriptionIDs(MELMERO.EPCIS.Interface.getSubscriptionIDsRequest request) {
            return base.Channel.getSubscriptionIDs(request);
        }
        
        public MELMERO.EPCIS.ArrayOfString getSubscriptionIDs(MELMERO.EPCIS.GetSubscriptionIDs GetSubscriptionIDs1) {
            MELMERO.EPCIS.Interface.getSubscriptionIDsRequest inValue = new MELMERO.EPCIS.Interface.getSubscriptionIDsRequest();
            inValue.GetSubscriptionIDs = GetSubscriptionIDs1;
            MELMERO.EPCIS.Interface.getSubscriptionIDsResponse retVal = ((MELMERO.EPCIS.Interface.EPCISServicePortType)(this)).getSubscriptionIDs(inValue);
            return retVal.GetSubscriptionIDsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MELMERO.EPCIS.Interface.getSubscriptionIDsResponse> MELMERO.EPCIS.Interface.EPCISServicePortType.getSubscriptionIDsAsync(MELMERO.EPCIS.Interface.getSubscriptionIDsRequest request) {
            return base.Channel.getSubscriptionIDsAsync(request);
        }
        
        public System.Threading.Tasks.Task<MELMERO.EPCIS.Interface.getSubscriptionIDsResponse> getSubscriptionIDsAsync(MELMERO.EPCIS.GetSubscriptionIDs GetSubscriptionIDs) {
            MELMERO.EPCIS.Interface.getSubscriptionIDsRequest inValue = new MELMERO.EPCIS.Interface.getSubscriptionIDsRequest();
            inValue.GetSubscriptionIDs = GetSubscriptionIDs;
            return ((MELMERO.EPCIS.Interface.EPCISServicePortType)(this)).getSubscriptionIDsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.EPCIS.Interface.pollResponse MELMERO.EPCIS.Interface.EPCISServicePortType.poll(MELMERO.EPCIS.Interface.pollRequest request) {
            return base.Channel.poll(request);
        }
        
        public MELMERO.EPCIS.QueryResults poll(MELMERO.EPCIS.Poll Poll1) {
            MELMERO.EPCIS.Interface.pollRequest inValue = new MELMERO.EPCIS.Interface.pollRequest();
            inValue.Poll = Poll1;
            MELMERO.EPCIS.Interface.pollResponse retVal = ((MELMERO.EPCIS.Interface.EPCISServicePortType)(this)).poll(inValue);
            return retVal.QueryResults;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MELMERO.EPCIS.Interface.pollResponse> MELMERO.EPCIS.Interface.EPCISServicePortType.pollAsync(MELMERO.EPCIS.Interface.pollRequest request) {
            return base.Channel.pollAsync(request);
        }
        
        public System.Threading.Tasks.Task<MELMERO.EPCIS.Interface.pollResponse> pollAsync(MELMERO.EPCIS.Poll Poll) {
            MELMERO.EPCIS.Interface.pollRequest inValue = new MELMERO.EPCIS.Interface.pollRequest();
            inValue.Poll = Poll;
            return ((MELMERO.EPCIS.Interface.EPCISServicePortType)(this)).pollAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.EPCIS.Interface.getStandardVersionResponse MELMERO.EPCIS.Interface.EPCISServicePortType.getStandardVersion(MELMERO.EPCIS.Interface.getStandardVersionRequest request) {
            return base.Channel.getStandardVersion(request);
        }
        
        public string getStandardVersion(MELMERO.EPCIS.EmptyParms GetStandardVersion1) {
            MELMERO.EPCIS.Interface.getStandardVersionRequest inValue = new MELMERO.EPCIS.Interface.getStandardVersionRequest();
            inValue.GetStandardVersion = GetStandardVersion1;
            MELMERO.EPCIS.Interface.getStandardVersionResponse retVal = ((MELMERO.EPCIS.Interface.EPCISServicePortType)(this)).getStandardVersion(inValue);
            return retVal.GetStandardVersionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MELMERO.EPCIS.Interface.getStandardVersionResponse> MELMERO.EPCIS.Interface.EPCISServicePortType.getStandardVersionAsync(MELMERO.EPCIS.Interface.getStandardVersionRequest request) {
            return base.Channel.getStandardVersionAsync(request);
        }
        
        public System.Threading.Tasks.Task<MELMERO.EPCIS.Interface.getStandardVersionResponse> getStandardVersionAsync(MELMERO.EPCIS.EmptyParms GetStandardVersion) {
            MELMERO.EPCIS.Interface.getStandardVersionRequest inValue = new MELMERO.EPCIS.Interface.getStandardVersionRequest();
            inValue.GetStandardVersion = GetStandardVersion;
            return ((MELMERO.EPCIS.Interface.EPCISServicePortType)(this)).getStandardVersionAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.EPCIS.Interface.getVendorVersionResponse MELMERO.EPCIS.Interface.EPCISServicePortType.getVendorVersion(MELMERO.EPCIS.Interface.getVendorVersionRequest request) {
            return base.Channel.getVendorVersion(request);
        }
        
        public string getVendorVersion(MELMERO.EPCIS.EmptyParms GetVendorVersion1) {
            MELMERO.EPCIS.Interface.getVendorVersionRequest inValue = new MELMERO.EPCIS.Interface.getVendorVersionRequest();
            inValue.GetVendorVersion = GetVendorVersion1;
            MELMERO.EPCIS.Interface.getVendorVersionResponse retVal = ((MELMERO.EPCIS.Interface.EPCISServicePortType)(this)).getVendorVersion(inValue);
            return retVal.GetVendorVersionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MELMERO.EPCIS.Interface.getVendorVersionResponse> MELMERO.EPCIS.Interface.EPCISServicePortType.getVendorVersionAsync(MELMERO.EPCIS.Interface.getVendorVersionRequest request) {
            return base.Channel.getVendorVersionAsync(request);
        }
        
        public System.Threading.Tasks.Task<MELMERO.EPCIS.Interface.getVendorVersionResponse> getVendorVersionAsync(MELMERO.EPCIS.EmptyParms GetVendorVersion) {
            MELMERO.EPCIS.Interface.getVendorVersionRequest inValue = new MELMERO.EPCIS.Interface.getVendorVersionRequest();
            inValue.GetVendorVersion = GetVendorVersion;
            return ((MELMERO.EPCIS.Interface.EPCISServicePortType)(this)).getVendorVersionAsync(inValue);
        }
    }
}
