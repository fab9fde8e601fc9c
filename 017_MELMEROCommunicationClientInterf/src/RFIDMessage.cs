/*
 * Data contracts for RFID command and result messages: registering tags, sending reader info,
 * requesting a license, loading a license file and exchanging custom data. Commands derive from
 * RFIDCommand and their paired results from RFIDCommandResult, adding only their own payload
 * fields. Several pairs, such as the reader-info pair, carry no fields beyond their base classes.
 */
namespace MELMERO.CommunicationClient.Interfaces
{

    [System.Runtime.Serialization.DataContractAttribute]
    public class RFIDCommandRegTags : RFIDCommand
    {

        /// <summary>
        /// With EmitDefaultValue set to false, a null list is left out of the serialized message
        /// instead of being written as null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public System.Collections.Generic.List<RFIDMessageTagData> TagsList
        {
            get;
            set;
        }
    }

    [System.Runtime.Serialization.DataContractAttribute]
    public class RFIDCommandRegTagsResult : RFIDCommandResult
    {
    }

    [System.Runtime.Serialization.DataContractAttribute]
    public class RFIDCommandSendReadersInfo : RFIDCommand
    {
    }

    [System.Runtime.Serialization.DataContractAttribute]
    public class RFIDCommandSendReadersInfoResult : RFIDCommandResult
    {
    }

    [System.Runtime.Serialization.DataContractAttribute]
    public class RFIDCommandTryGetLicense : RFIDCommand
    {
    }

    /// <summary>
    /// Pairs a license field name with its string values; unlike its neighbours it carries no data
    /// contract attributes.
    /// </summary>
    public class LicenseDataItem
    {
        public string FieldName { get; set; }

        /// <summary>
        /// The setter copies the incoming items into the list created with the instance, and the
        /// getter returns that same list, so edits through the getter change the item. Assigning
        /// null clears it: setting ["a","b"] and then null leaves Count at 0, never a null list.
        /// </summary>
        public System.Collections.Generic.List<string> Values
        {
            get { return values; }
            set
            {
                values.Clear();
                if (value == null) return;
                values.AddRange(value);                
            }
        }
        private readonly System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();
    }

    [System.Runtime.Serialization.DataContractAttribute]
    public class RFIDCommandTryGetLicenseResult : RFIDCommandResult
    {

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public System.Collections.Generic.List<LicenseDataItem> LicenseData
        {
            get;
            set;
        }
    }

    [System.Runtime.Serialization.DataContractAttribute]
    public class RFIDCommandLoadLicenseFile : RFIDCommand
    {

        /// <summary>
        /// A null name is omitted from the message, like the other optional members here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public string FileName
        {
            get;
            set;
        }
    }

    [System.Runtime.Serialization.DataContractAttribute]
    public class RFIDCommandLoadLicenseFileResult : RFIDCommandResult
    {
    }

    [System.Runtime.Serialization.DataContractAttribute]
    public class RFIDCommandCustomData : RFIDCommand
    {

        /// <summary>
        /// Type, Data and Content are free-form strings that this class neither checks nor relates
        /// to each other.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public string Type
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public string Data
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public string Content
        {
            get;
            set;
        }
    }
    [System.Runtime.Serialization.DataContractAttribute]
    public class RFIDCommandCustomDataResult : RFIDCommandResult
    {

        /// <summary>
        /// The result repeats the command's three string fields, each omitted when null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public string Type
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public string Data
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public string Content
        {
            get;
            set;
        }
    }
}
