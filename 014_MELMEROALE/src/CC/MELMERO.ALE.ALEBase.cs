namespace MELMERO.ALE.CC {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ALECCServicePortTypeClient : System.ServiceModel.ClientBase<ALECCServicePortType>, ALECCServicePortType {
        
        public ALECCServicePortTypeClient() {
        }
        
        public ALECCServicePortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ALECCServicePortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ALECCServicePortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ALECCServicePortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        defineResponse ALECCServicePortType.define(defineRequest request) {
            return base.Channel.define(request);
        }
        
        public DefineResult define(Define Define1) {
            defineRequest inValue = new defineRequest();
            inValue.Define = Define1;
            defineResponse retVal = ((ALECCServicePortType)(this)).define(inValue);
            return retVal.DefineResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        undefineResponse ALECCServicePortType.undefine(undefineRequest request) {
            return base.Channel.undefine(request);
        }
        
        public UndefineResult undefine(Undefine Undefine1) {
            undefineRequest inValue = new undefineRequest();
            inValue.Undefine = Undefine1;
            undefineResponse retVal = ((ALECCServicePortType)(this)).undefine(inValue);
            return retVal.UndefineResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getCCSpecResponse ALECCServicePortType.getCCSpec(getCCSpecRequest request) {
            return base.Channel.getCCSpec(request);
        }
        
        public CCSpec getCCSpec(GetCCSpec GetCCSpec1) {
            getCCSpecRequest inValue = new getCCSpecRequest();
            inValue.GetCCSpec = GetCCSpec1;
            getCCSpecResponse retVal = ((ALECCServicePortType)(this)).getCCSpec(inValue);
            return retVal.GetCCSpecResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getCCSpecNamesResponse ALECCServicePortType.getCCSpecNames(getCCSpecNamesRequest request) {
            return base.Channel.getCCSpecNames(request);
        }
        
        public string[] getCCSpecNames(EmptyParms GetCCSpecNames1) {
            getCCSpecNamesRequest inValue = new getCCSpecNamesRequest();
            inValue.GetCCSpecNames = GetCCSpecNames1;
            getCCSpecNamesResponse retVal = ((ALECCServicePortType)(this)).getCCSpecNames(inValue);
            return retVal.GetCCSpecNamesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        subscribeResponse ALECCServicePortType.subscribe(subscribeRequest request) {
            return base.Channel.subscribe(request);
        }
        
        public SubscribeResult subscribe(Subscribe Subscribe1) {
            subscribeRequest inValue = new subscribeRequest();
            inValue.Subscribe = Subscribe1;
            subscribeResponse retVal = ((ALECCServicePortType)(this)).subscribe(inValue);
            return retVal.SubscribeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        unsubscribeResponse ALECCServicePortType.unsubscribe(unsubscribeRequest request) {
            return base.Channel.unsubscribe(request);
        }
        
        public UnsubscribeResult unsubscribe(Unsubscribe Unsubscribe1) {
            unsubscribeRequest inValue = new unsubscribeRequest();
            inValue.Unsubscribe = Unsubscribe1;
            unsubscribeResponse retVal = ((ALECCServicePortType)(this)).unsubscribe(inValue);
            return retVal.UnsubscribeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        pollResponse ALECCServicePortType.poll(pollRequest request) {
            return base.Channel.poll(request);
        }
        
        public CCReports poll(Poll Poll1) {
            pollRequest inValue = new pollRequest();
            inValue.Poll = Poll1;
            pollResponse retVal = ((ALECCServicePortType)(this)).poll(inValue);
            return retVal.PollResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        immediateResponse ALECCServicePortType.immediate(immediateRequest request) {
            return base.Channel.immediate(request);
        }
        
        public CCReports immediate(Immediate Immediate1) {
            immediateRequest inValue = new immediateRequest();
            inValue.Immediate = Immediate1;
            immediateResponse retVal = ((ALECCServicePortType)(this)).immediate(inValue);
            return retVal.ImmediateResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getSubscribersResponse ALECCServicePortType.getSubscribers(getSubscribersRequest request) {
            return base.Channel.getSubscribers(request);
        }
        
        public string[] getSubscribers(GetSubscribers GetSubscribers1) {
            getSubscribersRequest inValue = new getSubscribersRequest();
            inValue.GetSubscribers = GetSubscribers1;
            getSubscribersResponse retVal = ((ALECCServicePortType)(this)).getSubscribers(inValue);
            return retVal.GetSubscribersResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getStandardVersionResponse ALECCServicePortType.getStandardVersion(getStandardVersionRequest request) {
            return base.Channel.getStandardVersion(request);
        }
        
        public string getStandardVersion(EmptyParms GetStandardVersion1) {
            getStandardVersionRequest inValue = new getStandardVersionRequest();
            inValue.GetStandardVersion = GetStandardVersion1;
            getStandardVersionResponse retVal = ((ALECCServicePortType)(this)).getStandardVersion(inValue);
            return retVal.GetStandardVersionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getVendorVersionResponse ALECCServicePortType.getVendorVersion(getVendorVersionRequest request) {
            return base.Channel.getVendorVersion(request);
        }
        
        public string getVendorVersion(EmptyParms GetVendorVersion1) {
            getVendorVersionRequest inValue = new getVendorVersionRequest();
            inValue.GetVendorVersion = GetVendorVersion1;
            getVendorVersionResponse retVal = ((ALECCServicePortType)(this)).getVendorVersion(inValue);
            return retVal.GetVendorVersionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        defineEPCCacheResponse ALECCServicePortType.defineEPCCache(defineEPCCacheRequest request) {
            return base.Channel.defineEPCCache(request);
        }
        
        public DefineEPCCacheResult defineEPCCache(DefineEPCCache DefineEPCCache1) {
            defineEPCCacheRequest inValue = new defineEPCCacheRequest();
            inValue.DefineEPCCache = DefineEPCCache1;
            defineEPCCacheResponse retVal = ((ALECCServicePortType)(this)).defineEPCCache(inValue);
            return retVal.DefineEPCCacheResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        undefineEPCCacheResponse ALECCServicePortType.undefineEPCCache(undefineEPCCacheRequest request) {
            return base.Channel.undefineEPCCache(request);
        }
        
        public EPCPatternList undefineEPCCache(UndefineEPCCache UndefineEPCCache1) {
            undefineEPCCacheRequest inValue = new undefineEPCCacheRequest();
            inValue.UndefineEPCCache = UndefineEPCCache1;
            undefineEPCCacheResponse retVal = ((ALECCServicePortType)(this)).undefineEPCCache(inValue);
            return retVal.UndefineEPCCacheResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getEPCCacheResponse ALECCServicePortType.getEPCCache(getEPCCacheRequest request) {
            return base.Channel.getEPCCache(request);
        }
        
        public EPCCacheSpec getEPCCache(GetEPCCache GetEPCCache1) {
            getEPCCacheRequest inValue = new getEPCCacheRequest();
            inValue.GetEPCCache = GetEPCCache1;
            getEPCCacheResponse retVal = ((ALECCServicePortType)(this)).getEPCCache(inValue);
            return retVal.GetEPCCacheResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getEPCCacheNamesResponse ALECCServicePortType.getEPCCacheNames(getEPCCacheNamesRequest request) {
            return base.Channel.getEPCCacheNames(request);
        }
        
        public string[] getEPCCacheNames(EmptyParms GetEPCCacheNames1) {
            getEPCCacheNamesRequest inValue = new getEPCCacheNamesRequest();
            inValue.GetEPCCacheNames = GetEPCCacheNames1;
            getEPCCacheNamesResponse retVal = ((ALECCServicePortType)(this)).getEPCCacheNames(inValue);
            return retVal.GetEPCCacheNamesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        replenishEPCCacheResponse ALECCServicePortType.replenishEPCCache(replenishEPCCacheRequest request) {
            return base.Channel.replenishEPCCache(request);
        }
        
        public ReplenishEPCCacheResult replenishEPCCache(ReplenishEPCCache ReplenishEPCCache1) {
            replenishEPCCacheRequest inValue = new replenishEPCCacheRequest();
            inValue.ReplenishEPCCache = ReplenishEPCCache1;
            replenishEPCCacheResponse retVal = ((ALECCServicePortType)(this)).replenishEPCCache(inValue);
            return retVal.ReplenishEPCCacheResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        depleteEPCCacheResponse ALECCServicePortType.depleteEPCCache(depleteEPCCacheRequest request) {
            return base.Channel.depleteEPCCache(request);
        }
        
        public EPCPatternList depleteEPCCache(DepleteEPCCache DepleteEPCCache1) {
            depleteEPCCacheRequest inValue = new depleteEPCCacheRequest();
            inValue.DepleteEPCCache = DepleteEPCCache1;
            depleteEPCCacheResponse retVal = ((ALECCServicePortType)(this)).depleteEPCCache(inValue);
            return retVal.DepleteEPCCacheResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getEPCCacheContentsResponse ALECCServicePortType.getEPCCacheContents(getEPCCacheContentsRequest request) {
            return base.Channel.getEPCCacheContents(request);
        }
        
        public EPCPatternList getEPCCacheContents(GetEPCCacheContents GetEPCCacheContents1) {
            getEPCCacheContentsRequest inValue = new getEPCCacheContentsRequest();
            inValue.GetEPCCacheContents = GetEPCCacheContents1;
            getEPCCacheContentsResponse retVal = ((ALECCServicePortType)(this)).getEPCCacheContents(inValue);
            return retVal.GetEPCCacheContentsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        defineAssocTableResponse ALECCServicePortType.defineAssocTable(defineAssocTableRequest request) {
            return base.Channel.defineAssocTable(request);
        }
        
        public DefineAssocTableResult defineAssocTable(DefineAssocTable DefineAssocTable1) {
            defineAssocTableRequest inValue = new defineAssocTableRequest();
            inValue.DefineAssocTable = DefineAssocTable1;
            defineAssocTableResponse retVal = ((ALECCServicePortType)(this)).defineAssocTable(inValue);
            return retVal.DefineAssocTableResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        undefineAssocTableResponse ALECCServicePortType.undefineAssocTable(undefineAssocTableRequest request) {
            return base.Channel.undefineAssocTable(request);
        }
        
        public UndefineAssocTableResult undefineAssocTable(UndefineAssocTable UndefineAssocTable1) {
            undefineAssocTableRequest inValue = new undefineAssocTableRequest();
            inValue.UndefineAssocTable = UndefineAssocTable1;
            undefineAssocTableResponse retVal = ((ALECCServicePortType)(this)).undefineAssocTable(inValue);
            return retVal.UndefineAssocTableResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getAssocTableNamesResponse ALECCServicePortType.getAssocTableNames(getAssocTableNamesRequest request) {
            return base.Channel.getAssocTableNames(request);
        }
        
        public string[] getAssocTableNames(EmptyParms GetAssocTableNames1) {
            getAssocTableNamesRequest inValue = new getAssocTableNamesRequest();
            inValue.GetAssocTableNames = GetAssocTableNames1;
            getAssocTableNamesResponse retVal = ((ALECCServicePortType)(this)).getAssocTableNames(inValue);
            return retVal.GetAssocTableNamesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getAssocTableResponse ALECCServicePortType.getAssocTable(getAssocTableRequest request) {
            return base.Channel.getAssocTable(request);
        }
        
        public AssocTableSpec getAssocTable(GetAssocTable GetAssocTable1) {
            getAssocTableRequest inValue = new getAssocTableRequest();
            inValue.GetAssocTable = GetAssocTable1;
            getAssocTableResponse retVal = ((ALECCServicePortType)(this)).getAssocTable(inValue);
            return retVal.GetAssocTableResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        putAssocTableEntriesResponse ALECCServicePortType.putAssocTableEntries(putAssocTableEntriesRequest request) {
            return base.Channel.putAssocTableEntries(request);
        }
        
        public PutAssocTableEntriesResult putAssocTableEntries(PutAssocTableEntries PutAssocTableEntries1) {
            putAssocTableEntriesRequest inValue = new putAssocTableEntriesRequest();
            inValue.PutAssocTableEntries = PutAssocTableEntries1;
            putAssocTableEntriesResponse retVal = ((ALECCServicePortType)(this)).putAssocTableEntries(inValue);
            return retVal.PutAssocTableEntriesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getAssocTableValueResponse ALECCServicePortType.getAssocTableValue(getAssocTableValueRequest request) {
            return base.Channel.getAssocTableValue(request);
        }
        
        public string getAssocTableValue(GetAssocTableValue GetAssocTableValue1) {
            getAssocTableValueRequest inValue = new getAssocTableValueRequest();
            inValue.GetAssocTableValue = GetAssocTableValue1;
            getAssocTableValueResponse retVal = ((ALECCServicePortType)(this)).getAssocTableValue(inValue);
            return retVal.GetAssocTableValueResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getAssocTableEntriesResponse ALECCServicePortType.getAssocTableEntries(getAssocTableEntriesRequest request) {
            return base.Channel.getAssocTableEntries(request);
        }
        
        public AssocTableEntryList getAssocTableEntries(GetAssocTableEntries GetAssocTableEntries1) {
            getAssocTableEntriesRequest inValue = new getAssocTableEntriesRequest();
            inValue.GetAssocTableEntries = GetAssocTableEntries1;
            getAssocTableEntriesResponse retVal = ((ALECCServicePortType)(this)).getAssocTableEntries(inValue);
            return retVal.GetAssocTableEntriesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        removeAssocTableEntryResponse ALECCServicePortType.removeAssocTableEntry(removeAssocTableEntryRequest request) {
            return base.Channel.removeAssocTableEntry(request);
        }
        
        public RemoveAssocTableEntryResult removeAssocTableEntry(RemoveAssocTableEntry RemoveAssocTableEntry1) {
            removeAssocTableEntryRequest inValue = new removeAssocTableEntryRequest();
            inValue.RemoveAssocTableEntry = RemoveAssocTableEntry1;
            removeAssocTableEntryResponse retVal = ((ALECCServicePortType)(this)).removeAssocTableEntry(inValue);
            return retVal.RemoveAssocTableEntryResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        removeAssocTableEntriesResponse ALECCServicePortType.removeAssocTableEntries(removeAssocTableEntriesRequest request) {
            return base.Channel.removeAssocTableEntries(request);
        }
        
        public RemoveAssocTableEntriesResult removeAssocTableEntries(RemoveAssocTableEntries RemoveAssocTableEntries1) {
            removeAssocTableEntriesRequest inValue = new removeAssocTableEntriesRequest();
            inValue.RemoveAssocTableEntries = RemoveAssocTableEntries1;
            removeAssocTableEntriesResponse retVal = ((ALECCServicePortType)(this)).removeAssocTableEntries(inValue);
            return retVal.RemoveAssocTableEntriesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        defineRNGResponse ALECCServicePortType.defineRNG(defineRNGRequest request) {
            return base.Channel.defineRNG(request);
        }
        
        public DefineRNGResult defineRNG(DefineRNG DefineRNG1) {
            defineRNGRequest inValue = new defineRNGRequest();
            inValue.DefineRNG = DefineRNG1;
            defineRNGResponse retVal = ((ALECCServicePortType)(this)).defineRNG(inValue);
            return retVal.DefineRNGResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        undefineRNGResponse ALECCServicePortType.undefineRNG(undefineRNGRequest request) {
            return base.Channel.undefineRNG(request);
        }
        
        public UndefineRNGResult undefineRNG(UndefineRNG UndefineRNG1) {
            undefineRNGRequest inValue = new undefineRNGRequest();
            inValue.UndefineRNG = UndefineRNG1;
            undefineRNGResponse retVal = ((ALECCServicePortType)(this)).undefineRNG(inValue);
            return retVal.UndefineRNGResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getRNGNamesResponse ALECCServicePortType.getRNGNames(getRNGNamesRequest request) {
            return base.Channel.getRNGNames(request);
        }
        
        public string[] getRNGNames(EmptyParms GetRNGNames1) {
            getRNGNamesRequest inValue = new getRNGNamesRequest();
            inValue.GetRNGNames = GetRNGNames1;
            getRNGNamesResponse retVal = ((ALECCServicePortType)(this)).getRNGNames(inValue);
            return retVal.GetRNGNamesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getRNGResponse ALECCServicePortType.getRNG(getRNGRequest request) {
            return base.Channel.getRNG(request);
        }
        
        public RNGSpec getRNG(GetRNG GetRNG1) {
            getRNGRequest inValue = new getRNGRequest();
            inValue.GetRNG = GetRNG1;
            getRNGResponse retVal = ((ALECCServicePortType)(this)).getRNG(inValue);
            return retVal.GetRNGResult;
        }
    }
}
