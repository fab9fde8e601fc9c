#pragma warning disable 1591

namespace Bagoperation.ComServerSOAP {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1038.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="MELMEROCommunicationServer", Namespace="http://tempuri.org/")]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDMessage))]
	public partial class UserService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ExecCommandOperationCompleted;
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public UserService() : base() {
            this.Url = global::Bagoperation.Properties.Settings.Default.Bagoperation_ComServerSOAP_UserService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        /// <remarks/>
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event ExecCommandCompletedEventHandler ExecCommandCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ExecCommand", RequestNamespace="urn:melmero:command:wsdl:1", ResponseNamespace="urn:melmero:command:wsdl:1", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public RFIDCommandResult ExecCommand([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] RFIDCommand ERFIDcommand) {
            object[] results = this.Invoke("ExecCommand", new object[] {
                        ERFIDcommand});
            return ((RFIDCommandResult)(results[0]));
        }
        
        /// <remarks/>
        public void ExecCommandAsync(RFIDCommand ERFIDcommand) {
            this.ExecCommandAsync(ERFIDcommand, null);
        }
        
        /// <remarks/>
        public void ExecCommandAsync(RFIDCommand ERFIDcommand, object userState) {
            if ((this.ExecCommandOperationCompleted == null)) {
                this.ExecCommandOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecCommandOperationCompleted);
            }
            this.InvokeAsync("ExecCommand", new object[] {
                        ERFIDcommand}, this.ExecCommandOperationCompleted, userState);
        }
        
        private void OnExecCommandOperationCompleted(object arg) {
            if ((this.ExecCommandCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExecCommandCompleted(this, new ExecCommandCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandLoadLicenseFile))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandTryGetLicense))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandSendReadersInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetLicenseData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetPhysicalReaderLicenseStatus))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandInitPhysicalReader))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandRemovePhysicalReader))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandAddPhysicalReader))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandSetFiltersData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetFiltersData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetReaderType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetLogicalReaders))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetPhysicalReaders))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetStatusGPIO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandSendTags))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandAPDUTagOperation))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandAPDUWrite))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandAPDURead))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandAPDUAuthenticate))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandAPDULoadKey))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandDelLocationInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandDelUnitInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandDelProductInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandSetLocationInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandSetUnitInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandSetProductInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandSetCounterpartInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandSetWorkMode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandLoadWorkMode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandSetGPO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetLocationInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetUnitInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetProductInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetReceiverSensitivityIndexes))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetTransmitPowerIndexes))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetMaxAntennas))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetCapabilities))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetCurrentConfig))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetCurrentWorkMode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetCounterpartInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetAntennaPower))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandSetActiveMemBanks))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandChangeStartPowers))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandSetStartPowers))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetStartPowers))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandSetAntennaPower))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandSetSession))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGetTags))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandTagOperation))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandLockTag))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandLockTagComplex))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandSelect))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandSetCAENTemperature))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandWriteTagByMask))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandWriteListTags))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandWriteTag))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandReadWriteTag))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandReadTag))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandStopRead))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandStartRead))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandReaderStop))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandReaderStart))]
    public partial class RFIDCommand {
        
        private string comandReceiverField;
        
        private string messageIDField;
        
        private string receiverNameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ComandReceiver {
            get {
                return this.comandReceiverField;
            }
            set {
                this.comandReceiverField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string MessageID {
            get {
                return this.messageIDField;
            }
            set {
                this.messageIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ReceiverName {
            get {
                return this.receiverNameField;
            }
            set {
                this.receiverNameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public partial class LicenseDataItem {
        
        private string fieldNameField;
        
        private string[] valuesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string FieldName {
            get {
                return this.fieldNameField;
            }
            set {
                this.fieldNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
        public string[] Values {
            get {
                return this.valuesField;
            }
            set {
                this.valuesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public partial class LogicalReader {
        
        private bool isStartedField;
        
        private bool isStartedFieldSpecified;
        
        private string nameField;
        
        private string typeField;
        
        /// <remarks/>
        public bool IsStarted {
            get {
                return this.isStartedField;
            }
            set {
                this.isStartedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsStartedSpecified {
            get {
                return this.isStartedFieldSpecified;
            }
            set {
                this.isStartedFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }
}

#pragma warning restore 1591
