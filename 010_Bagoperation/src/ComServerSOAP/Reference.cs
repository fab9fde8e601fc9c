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

namespace Bagoperation.ComServerSOAP {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Schema;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandLockTag))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandLockTagComplex))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandSelect))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandSetCAENTemperature))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandWriteTagByMask))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandWriteListTags))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandWriteTag))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandReadWriteTag))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandReadTag))]
    public class RFIDCommandTagOperation : RFIDCommand {
        
        private string accessPasswordField;
        
        private int addressReadIntField;

        private bool addressReadIntFieldSpecified;
        
        private string addressReadStrField;
        
        private string contextParametersField;
        
        private int numberOfAttemptsField;

        private bool numberOfAttemptsFieldSpecified;
        
        private string readerAntennaField;
        
        private string rfidTagToSeekField;
        
        private string tIDToSeekField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AccessPassword {
            get {
                return this.accessPasswordField;
            }
            set {
                this.accessPasswordField = value;
            }
        }
        
        /// <remarks/>
        public int AddressReadInt {
            get {
                return this.addressReadIntField;
            }
            set {
                this.addressReadIntField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AddressReadIntSpecified {
            get {
                return this.addressReadIntFieldSpecified;
            }
            set {
                this.addressReadIntFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddressReadStr {
            get {
                return this.addressReadStrField;
            }
            set {
                this.addressReadStrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ContextParameters {
            get {
                return this.contextParametersField;
            }
            set {
                this.contextParametersField = value;
            }
        }
        
        /// <remarks/>
        public int NumberOfAttempts {
            get {
                return this.numberOfAttemptsField;
            }
            set {
                this.numberOfAttemptsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumberOfAttemptsSpecified {
            get {
                return this.numberOfAttemptsFieldSpecified;
            }
            set {
                this.numberOfAttemptsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ReaderAntenna {
            get {
                return this.readerAntennaField;
            }
            set {
                this.readerAntennaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string RfidTagToSeek {
            get {
                return this.rfidTagToSeekField;
            }
            set {
                this.rfidTagToSeekField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TIDToSeek {
            get {
                return this.tIDToSeekField;
            }
            set {
                this.tIDToSeekField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandLockTagComplex))]
    public class RFIDCommandLockTag : RFIDCommandTagOperation {
        
        private string lockPasswordField;
        
        private LockPayload[] payloadsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string LockPassword {
            get {
                return this.lockPasswordField;
            }
            set {
                this.lockPasswordField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public LockPayload[] Payloads {
            get {
                return this.payloadsField;
            }
            set {
                this.payloadsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandLockTagComplex : RFIDCommandLockTag {
        
        private string passwordLockTypeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string PasswordLockType {
            get {
                return this.passwordLockTypeField;
            }
            set {
                this.passwordLockTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandSelect : RFIDCommandTagOperation {
        
        private string actionField;
        
        private int addressReadField;

        private bool addressReadFieldSpecified;
        
        private int addressSelectField;

        private bool addressSelectFieldSpecified;
        
        private string maskField;
        
        private int maskLengthField;

        private bool maskLengthFieldSpecified;
        
        private string memoryBankReadField;
        
        private string memoryBankSelectField;
        
        private int readWordLengthField;

        private bool readWordLengthFieldSpecified;
        
        private string targetField;
        
        private string truncateField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
            }
        }
        
        /// <remarks/>
        public int AddressRead {
            get {
                return this.addressReadField;
            }
            set {
                this.addressReadField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AddressReadSpecified {
            get {
                return this.addressReadFieldSpecified;
            }
            set {
                this.addressReadFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int AddressSelect {
            get {
                return this.addressSelectField;
            }
            set {
                this.addressSelectField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AddressSelectSpecified {
            get {
                return this.addressSelectFieldSpecified;
            }
            set {
                this.addressSelectFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Mask {
            get {
                return this.maskField;
            }
            set {
                this.maskField = value;
            }
        }
        
        /// <remarks/>
        public int MaskLength {
            get {
                return this.maskLengthField;
            }
            set {
                this.maskLengthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaskLengthSpecified {
            get {
                return this.maskLengthFieldSpecified;
            }
            set {
                this.maskLengthFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string MemoryBankRead {
            get {
                return this.memoryBankReadField;
            }
            set {
                this.memoryBankReadField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string MemoryBankSelect {
            get {
                return this.memoryBankSelectField;
            }
            set {
                this.memoryBankSelectField = value;
            }
        }
        
        /// <remarks/>
        public int ReadWordLength {
            get {
                return this.readWordLengthField;
            }
            set {
                this.readWordLengthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReadWordLengthSpecified {
            get {
                return this.readWordLengthFieldSpecified;
            }
            set {
                this.readWordLengthFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Target {
            get {
                return this.targetField;
            }
            set {
                this.targetField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Truncate {
            get {
                return this.truncateField;
            }
            set {
                this.truncateField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandSetCAENTemperature : RFIDCommandTagOperation {
        
        private ControlTemperature controlDataField;
        
        private TemperatureTag tagTypeField;

        private bool tagTypeFieldSpecified;
        
        private BinTemperature[] temperaturesField;
        
        /// <remarks/>
        public ControlTemperature ControlData {
            get {
                return this.controlDataField;
            }
            set {
                this.controlDataField = value;
            }
        }
        
        /// <remarks/>
        public TemperatureTag TagType {
            get {
                return this.tagTypeField;
            }
            set {
                this.tagTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TagTypeSpecified {
            get {
                return this.tagTypeFieldSpecified;
            }
            set {
                this.tagTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public BinTemperature[] Temperatures {
            get {
                return this.temperaturesField;
            }
            set {
                this.temperaturesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandWriteTagByMask : RFIDCommandTagOperation {
        
        private string ePCMaskField;
        
        private string hEXDataField;
        
        private string tagBankField;
        
        private string txPercentField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string EPCMask {
            get {
                return this.ePCMaskField;
            }
            set {
                this.ePCMaskField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string HEXData {
            get {
                return this.hEXDataField;
            }
            set {
                this.hEXDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TagBank {
            get {
                return this.tagBankField;
            }
            set {
                this.tagBankField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TxPercent {
            get {
                return this.txPercentField;
            }
            set {
                this.txPercentField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandWriteListTags : RFIDCommandTagOperation {
        
        private WriteData[] tagsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public WriteData[] Tags {
            get {
                return this.tagsField;
            }
            set {
                this.tagsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandWriteTag : RFIDCommandTagOperation {
        
        private int addressWriteField;

        private bool addressWriteFieldSpecified;
        
        private int byteCountField;

        private bool byteCountFieldSpecified;
        
        private string hEXDataField;
        
        private ushort[] readerAntennasField;
        
        private string tagBankField;
        
        /// <remarks/>
        public int AddressWrite {
            get {
                return this.addressWriteField;
            }
            set {
                this.addressWriteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AddressWriteSpecified {
            get {
                return this.addressWriteFieldSpecified;
            }
            set {
                this.addressWriteFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int ByteCount {
            get {
                return this.byteCountField;
            }
            set {
                this.byteCountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ByteCountSpecified {
            get {
                return this.byteCountFieldSpecified;
            }
            set {
                this.byteCountFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string HEXData {
            get {
                return this.hEXDataField;
            }
            set {
                this.hEXDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
        public ushort[] ReaderAntennas {
            get {
                return this.readerAntennasField;
            }
            set {
                this.readerAntennasField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TagBank {
            get {
                return this.tagBankField;
            }
            set {
                this.tagBankField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandReadTag))]
    public class RFIDCommandReadWriteTag : RFIDCommandTagOperation {
        
        private int addressReadField;

        private bool addressReadFieldSpecified;
        
        private int byteCountField;

        private bool byteCountFieldSpecified;
        
        private string tagBankField;
        
        /// <remarks/>
        public int AddressRead {
            get {
                return this.addressReadField;
            }
            set {
                this.addressReadField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AddressReadSpecified {
            get {
                return this.addressReadFieldSpecified;
            }
            set {
                this.addressReadFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int ByteCount {
            get {
                return this.byteCountField;
            }
            set {
                this.byteCountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ByteCountSpecified {
            get {
                return this.byteCountFieldSpecified;
            }
            set {
                this.byteCountFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TagBank {
            get {
                return this.tagBankField;
            }
            set {
                this.tagBankField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandSetAntennaPower : RFIDCommand {
        
        private AntennaInfo[] configToSetField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public AntennaInfo[] ConfigToSet {
            get {
                return this.configToSetField;
            }
            set {
                this.configToSetField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandSetSession : RFIDCommand {
        
        private AntennaInfo[] configToSetField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public AntennaInfo[] ConfigToSet {
            get {
                return this.configToSetField;
            }
            set {
                this.configToSetField = value;
            }
        }
    }
}

#pragma warning restore 1591

namespace Bagoperation.ComServerSOAP {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1038.0")]
    public delegate void ExecCommandCompletedEventHandler(object sender, ExecCommandCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1038.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ExecCommandCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal ExecCommandCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public RFIDCommandResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RFIDCommandResult)(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
