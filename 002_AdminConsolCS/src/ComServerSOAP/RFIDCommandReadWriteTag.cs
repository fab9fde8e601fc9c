namespace AdminConsolCS.ComServerSOAP {
    using System.Xml.Serialization;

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
}
