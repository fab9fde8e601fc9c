namespace MELMERO.ALE.LR {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ALELRServicePortTypeClient : System.ServiceModel.ClientBase<ALELRServicePortType>, ALELRServicePortType {
        
        public ALELRServicePortTypeClient() {
        }
        
        public ALELRServicePortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ALELRServicePortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ALELRServicePortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ALELRServicePortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        defineResponse ALELRServicePortType.define(defineRequest request) {
            return base.Channel.define(request);
        }
        
        public DefineResult define(Define Define1) {
            defineRequest inValue = new defineRequest();
            inValue.Define = Define1;
            defineResponse retVal = ((ALELRServicePortType)(this)).define(inValue);
            return retVal.DefineResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        updateResponse ALELRServicePortType.update(updateRequest request) {
            return base.Channel.update(request);
        }
        
        public UpdateResult update(Update Update1) {
            updateRequest inValue = new updateRequest();
            inValue.Update = Update1;
            updateResponse retVal = ((ALELRServicePortType)(this)).update(inValue);
            return retVal.UpdateResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        undefineResponse ALELRServicePortType.undefine(undefineRequest request) {
            return base.Channel.undefine(request);
        }
        
        public UndefineResult undefine(Undefine Undefine1) {
            undefineRequest inValue = new undefineRequest();
            inValue.Undefine = Undefine1;
            undefineResponse retVal = ((ALELRServicePortType)(this)).undefine(inValue);
            return retVal.UndefineResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getLogicalReaderNamesResponse ALELRServicePortType.getLogicalReaderNames(getLogicalReaderNamesRequest request) {
            return base.Channel.getLogicalReaderNames(request);
        }
        
        public string[] getLogicalReaderNames(EmptyParms GetLogicalReaderNames1) {
            getLogicalReaderNamesRequest inValue = new getLogicalReaderNamesRequest();
            inValue.GetLogicalReaderNames = GetLogicalReaderNames1;
            getLogicalReaderNamesResponse retVal = ((ALELRServicePortType)(this)).getLogicalReaderNames(inValue);
            return retVal.GetLogicalReaderNamesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getLRSpecResponse ALELRServicePortType.getLRSpec(getLRSpecRequest request) {
            return base.Channel.getLRSpec(request);
        }
        
        public LRSpec getLRSpec(GetLRSpec GetLRSpec1) {
            getLRSpecRequest inValue = new getLRSpecRequest();
            inValue.GetLRSpec = GetLRSpec1;
            getLRSpecResponse retVal = ((ALELRServicePortType)(this)).getLRSpec(inValue);
            return retVal.GetLRSpecResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        addReadersResponse ALELRServicePortType.addReaders(addReadersRequest request) {
            return base.Channel.addReaders(request);
        }
        
        public AddReadersResult addReaders(AddReaders AddReaders1) {
            addReadersRequest inValue = new addReadersRequest();
            inValue.AddReaders = AddReaders1;
            addReadersResponse retVal = ((ALELRServicePortType)(this)).addReaders(inValue);
            return retVal.AddReadersResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        setReadersResponse ALELRServicePortType.setReaders(setReadersRequest request) {
            return base.Channel.setReaders(request);
        }
        
        public SetReadersResult setReaders(SetReaders SetReaders1) {
            setReadersRequest inValue = new setReadersRequest();
            inValue.SetReaders = SetReaders1;
            setReadersResponse retVal = ((ALELRServicePortType)(this)).setReaders(inValue);
            return retVal.SetReadersResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        removeReadersResponse ALELRServicePortType.removeReaders(removeReadersRequest request) {
            return base.Channel.removeReaders(request);
        }
        
        public RemoveReadersResult removeReaders(RemoveReaders RemoveReaders1) {
            removeReadersRequest inValue = new removeReadersRequest();
            inValue.RemoveReaders = RemoveReaders1;
            removeReadersResponse retVal = ((ALELRServicePortType)(this)).removeReaders(inValue);
            return retVal.RemoveReadersResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        setPropertiesResponse ALELRServicePortType.setProperties(setPropertiesRequest request) {
            return base.Channel.setProperties(request);
        }
        
        public SetPropertiesResult setProperties(SetProperties SetProperties1) {
            setPropertiesRequest inValue = new setPropertiesRequest();
            inValue.SetProperties = SetProperties1;
            setPropertiesResponse retVal = ((ALELRServicePortType)(this)).setProperties(inValue);
            return retVal.SetPropertiesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getPropertyValueResponse ALELRServicePortType.getPropertyValue(getPropertyValueRequest request) {
            return base.Channel.getPropertyValue(request);
        }
        
        public string getPropertyValue(GetPropertyValue GetPropertyValue1) {
            getPropertyValueRequest inValue = new getPropertyValueRequest();
            inValue.GetPropertyValue = GetPropertyValue1;
            getPropertyValueResponse retVal = ((ALELRServicePortType)(this)).getPropertyValue(inValue);
            return retVal.GetPropertyValueResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getStandardVersionResponse ALELRServicePortType.getStandardVersion(getStandardVersionRequest request) {
            return base.Channel.getStandardVersion(request);
        }
        
        public string getStandardVersion(EmptyParms GetStandardVersion1) {
            getStandardVersionRequest inValue = new getStandardVersionRequest();
            inValue.GetStandardVersion = GetStandardVersion1;
            getStandardVersionResponse retVal = ((ALELRServicePortType)(this)).getStandardVersion(inValue);
            return retVal.GetStandardVersionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getVendorVersionResponse ALELRServicePortType.getVendorVersion(getVendorVersionRequest request) {
            return base.Channel.getVendorVersion(request);
        }
        
        public string getVendorVersion(EmptyParms GetVendorVersion1) {
            getVendorVersionRequest inValue = new getVendorVersionRequest();
            inValue.GetVendorVersion = GetVendorVersion1;
            getVendorVersionResponse retVal = ((ALELRServicePortType)(this)).getVendorVersion(inValue);
            return retVal.GetVendorVersionResult;
        }
    }
}
