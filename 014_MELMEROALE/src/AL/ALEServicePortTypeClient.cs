#pragma warning disable 1591

namespace MELMERO.ALE.AL {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ALEServicePortTypeClient : System.ServiceModel.ClientBase<ALEServicePortType>, ALEServicePortType {
        
        /// <remarks/>
        public ALEServicePortTypeClient() {
        }
        
        /// <remarks/>
        public ALEServicePortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <remarks/>
        public ALEServicePortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public ALEServicePortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public ALEServicePortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.ALE.AL.defineResponse MELMERO.ALE.AL.ALEServicePortType.define(MELMERO.ALE.AL.defineRequest request) {
            return base.Channel.define(request);
        }
        
        /// <remarks/>
        public MELMERO.ALE.AL.VoidHolder define(MELMERO.ALE.AL.Define Define1) {
            MELMERO.ALE.AL.defineRequest inValue = new MELMERO.ALE.AL.defineRequest();
            inValue.Define = Define1;
            MELMERO.ALE.AL.defineResponse retVal = ((MELMERO.ALE.AL.ALEServicePortType)(this)).define(inValue);
            return retVal.VoidHolder;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.ALE.AL.undefineResponse MELMERO.ALE.AL.ALEServicePortType.undefine(MELMERO.ALE.AL.undefineRequest request) {
            return base.Channel.undefine(request);
        }
        
        /// <remarks/>
        public MELMERO.ALE.AL.VoidHolder undefine(MELMERO.ALE.AL.Undefine Undefine1) {
            MELMERO.ALE.AL.undefineRequest inValue = new MELMERO.ALE.AL.undefineRequest();
            inValue.Undefine = Undefine1;
            MELMERO.ALE.AL.undefineResponse retVal = ((MELMERO.ALE.AL.ALEServicePortType)(this)).undefine(inValue);
            return retVal.VoidHolder;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.ALE.AL.getECSpecResponse MELMERO.ALE.AL.ALEServicePortType.getECSpec(MELMERO.ALE.AL.getECSpecRequest request) {
            return base.Channel.getECSpec(request);
        }
        
        /// <remarks/>
        public MELMERO.ALE.AL.ECSpec getECSpec(MELMERO.ALE.AL.GetECSpec GetECSpec1) {
            MELMERO.ALE.AL.getECSpecRequest inValue = new MELMERO.ALE.AL.getECSpecRequest();
            inValue.GetECSpec = GetECSpec1;
            MELMERO.ALE.AL.getECSpecResponse retVal = ((MELMERO.ALE.AL.ALEServicePortType)(this)).getECSpec(inValue);
            return retVal.GetECSpecResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.ALE.AL.getECSpecNamesResponse MELMERO.ALE.AL.ALEServicePortType.getECSpecNames(MELMERO.ALE.AL.getECSpecNamesRequest request) {
            return base.Channel.getECSpecNames(request);
        }
        
        /// <remarks/>
        public string[] getECSpecNames(MELMERO.ALE.AL.EmptyParms GetECSpecNames1) {
            MELMERO.ALE.AL.getECSpecNamesRequest inValue = new MELMERO.ALE.AL.getECSpecNamesRequest();
            inValue.GetECSpecNames = GetECSpecNames1;
            MELMERO.ALE.AL.getECSpecNamesResponse retVal = ((MELMERO.ALE.AL.ALEServicePortType)(this)).getECSpecNames(inValue);
            return retVal.GetECSpecNamesResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.ALE.AL.subscribeResponse MELMERO.ALE.AL.ALEServicePortType.subscribe(MELMERO.ALE.AL.subscribeRequest request) {
            return base.Channel.subscribe(request);
        }
        
        /// <remarks/>
        public MELMERO.ALE.AL.VoidHolder subscribe(MELMERO.ALE.AL.Subscribe Subscribe1) {
            MELMERO.ALE.AL.subscribeRequest inValue = new MELMERO.ALE.AL.subscribeRequest();
            inValue.Subscribe = Subscribe1;
            MELMERO.ALE.AL.subscribeResponse retVal = ((MELMERO.ALE.AL.ALEServicePortType)(this)).subscribe(inValue);
            return retVal.VoidHolder;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.ALE.AL.unsubscribeResponse MELMERO.ALE.AL.ALEServicePortType.unsubscribe(MELMERO.ALE.AL.unsubscribeRequest request) {
            return base.Channel.unsubscribe(request);
        }
        
        /// <remarks/>
        public MELMERO.ALE.AL.VoidHolder unsubscribe(MELMERO.ALE.AL.Unsubscribe Unsubscribe1) {
            MELMERO.ALE.AL.unsubscribeRequest inValue = new MELMERO.ALE.AL.unsubscribeRequest();
            inValue.Unsubscribe = Unsubscribe1;
            MELMERO.ALE.AL.unsubscribeResponse retVal = ((MELMERO.ALE.AL.ALEServicePortType)(this)).unsubscribe(inValue);
            return retVal.VoidHolder;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.ALE.AL.pollResponse MELMERO.ALE.AL.ALEServicePortType.poll(MELMERO.ALE.AL.pollRequest request) {
            return base.Channel.poll(request);
        }
        
        /// <remarks/>
        public MELMERO.ALE.AL.ECReports poll(MELMERO.ALE.AL.Poll Poll1) {
            MELMERO.ALE.AL.pollRequest inValue = new MELMERO.ALE.AL.pollRequest();
            inValue.Poll = Poll1;
            MELMERO.ALE.AL.pollResponse retVal = ((MELMERO.ALE.AL.ALEServicePortType)(this)).poll(inValue);
            return retVal.PollResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.ALE.AL.immediateResponse MELMERO.ALE.AL.ALEServicePortType.immediate(MELMERO.ALE.AL.immediateRequest request) {
            return base.Channel.immediate(request);
        }
        
        /// <remarks/>
        public MELMERO.ALE.AL.ECReports immediate(MELMERO.ALE.AL.Immediate Immediate1) {
            MELMERO.ALE.AL.immediateRequest inValue = new MELMERO.ALE.AL.immediateRequest();
            inValue.Immediate = Immediate1;
            MELMERO.ALE.AL.immediateResponse retVal = ((MELMERO.ALE.AL.ALEServicePortType)(this)).immediate(inValue);
            return retVal.ImmediateResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.ALE.AL.getSubscribersResponse MELMERO.ALE.AL.ALEServicePortType.getSubscribers(MELMERO.ALE.AL.getSubscribersRequest request) {
            return base.Channel.getSubscribers(request);
        }
        
        /// <remarks/>
        public string[] getSubscribers(MELMERO.ALE.AL.GetSubscribers GetSubscribers1) {
            MELMERO.ALE.AL.getSubscribersRequest inValue = new MELMERO.ALE.AL.getSubscribersRequest();
            inValue.GetSubscribers = GetSubscribers1;
            MELMERO.ALE.AL.getSubscribersResponse retVal = ((MELMERO.ALE.AL.ALEServicePortType)(this)).getSubscribers(inValue);
            return retVal.GetSubscribersResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.ALE.AL.getStandardVersionResponse MELMERO.ALE.AL.ALEServicePortType.getStandardVersion(MELMERO.ALE.AL.getStandardVersionRequest request) {
            return base.Channel.getStandardVersion(request);
        }
        
        /// <remarks/>
        public string getStandardVersion(MELMERO.ALE.AL.EmptyParms GetStandardVersion1) {
            MELMERO.ALE.AL.getStandardVersionRequest inValue = new MELMERO.ALE.AL.getStandardVersionRequest();
            inValue.GetStandardVersion = GetStandardVersion1;
            MELMERO.ALE.AL.getStandardVersionResponse retVal = ((MELMERO.ALE.AL.ALEServicePortType)(this)).getStandardVersion(inValue);
            return retVal.GetStandardVersionResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MELMERO.ALE.AL.getVendorVersionResponse MELMERO.ALE.AL.ALEServicePortType.getVendorVersion(MELMERO.ALE.AL.getVendorVersionRequest request) {
            return base.Channel.getVendorVersion(request);
        }
        
        /// <remarks/>
        public string getVendorVersion(MELMERO.ALE.AL.EmptyParms GetVendorVersion1) {
            MELMERO.ALE.AL.getVendorVersionRequest inValue = new MELMERO.ALE.AL.getVendorVersionRequest();
            inValue.GetVendorVersion = GetVendorVersion1;
            MELMERO.ALE.AL.getVendorVersionResponse retVal = ((MELMERO.ALE.AL.ALEServicePortType)(this)).getVendorVersion(inValue);
            return retVal.GetVendorVersionResult;
        }
    }
}

#pragma warning restore 1591
