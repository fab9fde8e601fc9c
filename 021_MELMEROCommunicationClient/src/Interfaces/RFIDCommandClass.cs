/*
 * Request and result message classes for RFID commands: reader configuration and power queries,
 * lookup and editing of reference records, tag memory and APDU operations, physical and logical
 * reader management, licensing and free-form custom data. Requests derive from RFIDCommand or a
 * tag-operation base, and answers derive from RFIDCommandResult. Most pair by name as Xxx and
 * XxxResult. DataContract attributes drive serialization: a member marked EmitDefaultValue = false
 * is dropped when it is null or zero, and one marked true is always written. The classes hold no
 * logic apart from LicenseDataItem's copying list setter and RFIDCommandSelect's enum-to-name
 * mapping.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
    [DataContract]
    public class RFIDCommandGetCurrentWorkModeResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public String WorkModeParameters { get; set; }
    }
  
    /// <summary>
    /// It has no fields, so the type alone identifies the request, and its serialized form holds
    /// only what the base class adds.
    /// </summary>
    public class RFIDCommandGetCurrentConfig : RFIDCommand
    {
        
    }

    [DataContract]
    public class RFIDCommandGetCurrentConfigResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public string currentConfig { get; set; }
    }


    public class RFIDCommandGetCapabilities : RFIDCommand
    {
    }
    

    [DataContract]
    public class RFIDCommandGetCapabilitiesResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public string Capabilities { get; set; }
    }

    public class RFIDCommandGetMaxAntennas : RFIDCommand
    {
    }

    [DataContract]
    public class RFIDCommandGetMaxAntennasResult : RFIDCommandResult
    {
        /// <summary>
        /// EmitDefaultValue is true here, so a count of 0 still appears in the serialized result
        /// instead of being left out.
        /// </summary>
        [DataMember(EmitDefaultValue = true)]
        public uint antennas { get; set; }
    }

    public class RFIDCommandGetTransmitPowerIndexes : RFIDCommand
    {
    }

    [DataContract]
    public class RFIDCommandGetTransmitPowerIndexesResult : RFIDCommandResult
    {
        /// <summary>
        /// A null dictionary is left out of the message, but an empty one is not null and is still
        /// written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Dictionary<int, int> powerIndexes { get; set; }
    }

    public class RFIDCommandGetReceiverSensitivityIndexes : RFIDCommand
    {
    }

    [DataContract]
    public class RFIDCommandGetReceiverSensitivityIndexesResult : RFIDCommandResult
    {
        /// <summary>
        /// This result reuses the member name powerIndexes, so code that reads either index result
        /// looks for the same name.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Dictionary<int, int> powerIndexes { get; set; }
    }

    /// <summary>
    /// The four Get*Info requests have one shape: a single CaseWHERE string, left out when null.
    /// Each is answered by a result that holds a list of the matching record type.
    /// </summary>
    [DataContract]
    public class RFIDCommandGetCounterpartInfo : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public string CaseWHERE { get; set; }
    }

    [DataContract]
    public class RFIDCommandGetCounterpartInfoResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public List<CounterpartMELMERO> CounterpartInfo { get; set; }
    }

    [DataContract]
    public class RFIDCommandGetProductInfo : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public string CaseWHERE { get; set; }
    }

    [DataContract]
    public class RFIDCommandGetProductInfoResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public List<ProductMELMERO> ProductInfo { get; set; }
    }
    
    [DataContract]
    public class RFIDCommandGetUnitInfo : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public string CaseWHERE { get; set; }
    }

    [DataContract]
    public class RFIDCommandGetUnitInfoResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public List<UnitMELMERO> UnitInfo { get; set; }
    }


    [DataContract]
    public class RFIDCommandGetLocationInfo : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public string CaseWHERE { get; set; }
    }

    [DataContract]
    public class RFIDCommandGetLocationInfoResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public List<LocationMELMERO> LocationInfo { get; set; }
    }

    /// <summary>
    /// The Set*Info requests send whole records in ObjectsToSave and get back a result class that
    /// adds no members, so any outcome has to come from what RFIDCommandResult carries.
    /// </summary>
    [DataContract]
    public class RFIDCommandSetCounterpartInfo : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public List<CounterpartMELMERO> ObjectsToSave { get; set; }
    }

    [DataContract]
    public class RFIDCommandSetCounterpartInfoResult : RFIDCommandResult
    {
    }

    [DataContract]
    public class RFIDCommandSetProductInfo : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public List<ProductMELMERO> ObjectsToSave { get; set; }
    }

    [DataContract]
    public class RFIDCommandSetProductInfoResult : RFIDCommandResult
    {
    }

    [DataContract]
    public class RFIDCommandSetUnitInfo : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public List<UnitMELMERO> ObjectsToSave { get; set; }

    }

    [DataContract]
    public class RFIDCommandSetUnitInfoResult : RFIDCommandResult
    {
    }

    [DataContract]
    public class RFIDCommandSetLocationInfo : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public List<LocationMELMERO> ObjectsToSave { get; set; }
    }

    [DataContract]
    public class RFIDCommandSetLocationInfoResult : RFIDCommandResult
    {
    }

    /// <summary>
    /// The Del*Info requests name records only by strings in ObjectGUID. Nothing here checks that
    /// the strings are GUIDs, and a null list is left out of the message.
    /// </summary>
    [DataContract]
    public class RFIDCommandDelCounterpartInfo : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public List<string> ObjectGUID { get; set; }
    }

    [DataContract]
    public class RFIDCommandDelCounterpartInfoResult : RFIDCommandResult
    {
    }

    [DataContract]
    public class RFIDCommandDelProductInfo : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public List<string> ObjectGUID { get; set; }
    }

    [DataContract]
    public class RFIDCommandDelProductInfoResult : RFIDCommandResult
    {
    }

    [DataContract]
    public class RFIDCommandDelUnitInfo : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public List<string> ObjectGUID { get; set; }
    }

    [DataContract]
    public class RFIDCommandDelUnitInfoResult : RFIDCommandResult
    {
    }

    [DataContract]
    public class RFIDCommandDelLocationInfo : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public List<string> ObjectGUID { get; set; }
    }

    [DataContract]
    public class RFIDCommandDelLocationInfoResult : RFIDCommandResult
    {
    }

    /// <summary>
    /// Because KeyNum uses EmitDefaultValue = false, key number 0 is left out of the serialized
    /// request. The key itself travels as a string.
    /// </summary>
    [DataContract]
    public class RFIDCommandAPDULoadKey : RFIDCommandAPDUTagOperation
    {
        [DataMember(EmitDefaultValue = false)]
        public string Key { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public byte KeyNum { get; set; }

    }
    
    [DataContract]
    public class RFIDCommandAPDULoadKeyResult : RFIDCommandResult
    {
    }

    /// <summary>
    /// KeyNum and KeyType are both bytes that are omitted when 0, so a value of 0 for either
    /// travels only as an absent member.
    /// </summary>
    [DataContract]
    public class RFIDCommandAPDUAuthenticate : RFIDCommandAPDUTagOperation
    {
        [DataMember(EmitDefaultValue = false)]
        public byte KeyNum { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public byte KeyType { get; set; }
    }
    
    [DataContract]
    public class RFIDCommandAPDUAuthenticateResult : RFIDCommandResult
    {
    }

    [DataContract]
    public class RFIDCommandAPDURead : RFIDCommandAPDUTagOperation
    {
    }
    
    /// <summary>
    /// HEXData is kept as a string, and this class neither checks the hex text nor turns it into
    /// bytes.
    /// </summary>
    [DataContract]
    public class RFIDCommandAPDUReadResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public string HEXData { get; set; }
    }

    [DataContract]
    public class RFIDCommandAPDUWrite : RFIDCommandAPDUTagOperation
    {
        [DataMember(EmitDefaultValue = false)]
        public string HEXData { get; set; }
    }
    
    [DataContract]
    public class RFIDCommandAPDUWriteResult : RFIDCommandResult
    {
    }

    /// <summary>
    /// This request carries UnitMELMERO records, and a result class that adds no members answers
    /// it.
    /// </summary>
    [DataContract]
    public class RFIDCommandSendTags : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public List<UnitMELMERO> UnitInfo { get; set; }
    }

    [DataContract]
    public class RFIDCommandSendTagsResult : RFIDCommandResult
    {
    }

    public class RFIDCommandGetStartPowers : RFIDCommand
    {
    }

    /// <summary>
    /// AntennaInfo is a struct, so the List indexer returns a copy. Changing a field on an item
    /// read from Powers does not change the stored entry unless the copy is assigned back.
    /// </summary>
    [DataContract]
    public class RFIDCommandGetStartPowersResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public List<AntennaInfo> Powers {get; set;}
    }

    /// <summary>
    /// Unlike the other power requests, this one takes Antennas as a ushort array rather than
    /// AntennaInfo entries, and its result returns AntennaInfo values in Powers.
    /// </summary>
    public class RFIDCommandSetStartPowers : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public ushort[] Antennas { get; set; }
    }

    [DataContract]
    public class RFIDCommandSetStartPowersResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public List<AntennaInfo> Powers { get; set; }
    }

    /// <summary>
    /// ConfigToSet carries full AntennaInfo values. Both flags are always serialized, so false is
    /// sent explicitly and not omitted.
    /// </summary>
    public class RFIDCommandChangeStartPowers : RFIDCommand
    {
        //-- by default - false
        [DataMember(EmitDefaultValue = true)]
        public bool IsPercent { get { return isPercent; } set { isPercent = value; } }
        
        [DataMember(EmitDefaultValue = false)]
        public List<AntennaInfo> ConfigToSet { get; set; }

        //-- by default - false
        [DataMember(EmitDefaultValue = true)]
        public bool IsActivate { get; set; }

        /// <summary>
        /// This is the backing field for IsPercent. The false initializer matches the default that
        /// a bool would have anyway.
        /// </summary>
        private bool isPercent = false;
    }

    [DataContract]
    public class RFIDCommandChangeStartPowersResult : RFIDCommandResult
    {
    }

    /// <summary>
    /// A null MemBanks list is left out of the message. The MemBank type is the same one that
    /// RFIDCommandSelect maps to and from names.
    /// </summary>
    public class RFIDCommandSetActiveMemBanks : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public List<MemBank> MemBanks { get; set; }
    }

    [DataContract]
    public class RFIDCommandSetActiveMemBanksResult : RFIDCommandResult
    {
    }

    /// <summary>
    /// This tag operation sends three things together: a list of BinTemperature entries, one
    /// ControlTemperature struct and a tag type.
    /// </summary>
    [DataContract]
    public class RFIDCommandSetCAENTemperature : RFIDCommandTagOperation
    {
        [DataMember(EmitDefaultValue = false)]
        public List<BinTemperature> Temperatures { get; set; }

        /// <summary>
        /// ControlData is a struct, so it cannot be null. A caller that never sets it sends default
        /// values: DateTime.MinValue and a null InitControl.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ControlTemperature ControlData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public TemperatureTag TagType { get; set; }
    }

    [DataContract]
    public class RFIDCommandSetCAENTemperatureResult : RFIDCommandResult
    {
    }

    [DataContract]
    public class RFIDCommandGetPhysicalReaders : RFIDCommand
    {
    }

    [DataContract]
    public class RFIDCommandGetPhysicalReadersResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public List<PhysicalReader> Readers { get; set; }
    }

    [DataContract]
    public class RFIDCommandGetReaderType : RFIDCommand
    {
    }

    /// <summary>
    /// Type and Model each come with a separate code string, and any of the four is left out when
    /// null.
    /// </summary>
    [DataContract]
    public class RFIDCommandGetReaderTypeResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public string Type { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TypeCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Model { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ModelCode { get; set; }
    }

    [DataContract]
    public class RFIDCommandGetLogicalReaders : RFIDCommand
    {
    }

    /// <summary>
    /// Besides the reader list, the result carries two string-keyed maps, Accordance to string
    /// lists and Filters to strings. The code that fills them decides what the keys mean.
    /// </summary>
    [DataContract]
    public class RFIDCommandGetLogicalReadersResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public List<LogicalReader> Readers { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Dictionary<string, List<string>> Accordance { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Dictionary<string, string> Filters { get; set; }
    }

    [DataContract]
    public class RFIDCommandGetFiltersData : RFIDCommand
    {
    }

    [DataContract]
    public class RFIDCommandGetFiltersDataResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public Dictionary<string, Dictionary<string, string>> Filters { get; set; }
    }

    /// <summary>
    /// ReaderName, FilterName and OptionName identify what to change, and Data holds the new value.
    /// IsToDefault is a bool that is always written, while IsOnlyDefault is a string that is
    /// dropped when null.
    /// </summary>
    [DataContract]
    public class RFIDCommandSetFiltersData : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public string ReaderName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string FilterName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string OptionName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Data { get; set; }

        [DataMember(EmitDefaultValue = true)]
        public bool IsToDefault { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IsOnlyDefault { get; set; }
    }

    [DataContract]
    public class RFIDCommandSetFiltersDataResult : RFIDCommandResult
    {
    }

    /// <summary>
    /// Port is always serialized, even when it is 0, whereas IP and Type drop out of the message
    /// when null. The remove and suspend requests below use the same IP and Port pair.
    /// </summary>
    [DataContract]
    public class RFIDCommandAddPhysicalReader : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public string IP { get; set; }

        [DataMember(EmitDefaultValue = true)]
        public int Port { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Type { get; set; }
    }

    [DataContract]
    public class RFIDCommandAddPhysicalReaderResult : RFIDCommandResult
    {
    }

    /// <summary>
    /// This request names the reader by Name and Type instead of the IP and Port pair used by add,
    /// remove and suspend.
    /// </summary>
    [DataContract]
    public class RFIDCommandInitPhysicalReader : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Type { get; set; }
    }

    [DataContract]
    public class RFIDCommandInitPhysicalReaderResult : RFIDCommandResult
    {
    }

    [DataContract]
    public class RFIDCommandRemovePhysicalReader : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public string IP { get; set; }

        [DataMember(EmitDefaultValue = true)]
        public int Port { get; set; }
    }

    [DataContract]
    public class RFIDCommandRemovePhysicalReaderResult : RFIDCommandResult
    {
    }

    [DataContract]
    public class RFIDCommandSuspendPhysicalReader : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public string IP { get; set; }

        [DataMember(EmitDefaultValue = true)]
        public int Port { get; set; }
    }

    [DataContract]
    public class RFIDCommandSuspendPhysicalReaderResult : RFIDCommandResult
    {
    }

    [DataContract]
    public class RFIDCommandGetPhysicalReaderLicenseStatus : RFIDCommand
    {
    }

    [DataContract]
    public class RFIDCommandGetPhysicalReaderLicenseStatusResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public string SerialNumber{ get; set; }
    }

    [DataContract]
    public class RFIDCommandGetLicenseData : RFIDCommand
    {
    }

    [DataContract]
    public class RFIDCommandGetLicenseDataResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public List<string> SerialNumbers { get; set; }
    }

    [DataContract]
    public class RFIDCommandSendReadersInfo : RFIDCommand
    {
    }

    [DataContract]
    public class RFIDCommandSendReadersInfoResult : RFIDCommandResult
    {
    }

    /// <summary>
    /// It carries no fields. Its result lists LicenseDataItem entries, each a field name with
    /// several values.
    /// </summary>
    [DataContract]
    public class RFIDCommandTryGetLicense : RFIDCommand
    {

    }

    /// <summary>
    /// Unlike the classes around it, LicenseDataItem has no DataContract attribute, and its members
    /// carry no DataMember marks.
    /// </summary>
    public class LicenseDataItem
    {
        public string FieldName { get; set; }
        /// <summary>
        /// The getter always returns the same internal list, so callers can add to it directly. The
        /// setter copies the given items into that list and does not keep the caller's list.
        /// </summary>
        public List<string> Values 
        { 
            get 
            { 
                return values; 
            } 
            set 
            { 
                // Clear runs before AddRange, so assigning null leaves an empty list. Assigning
                // the list read from this getter back to Values clears it before the copy, which
                // also leaves it empty.
                values.Clear(); 
                if (value == null) return;
                values.AddRange(value); 
            } 
        }
        /// <summary>
        /// Because the field is readonly, the list instance stays fixed for the object's life, and
        /// Values returns a list rather than null on an object built through its constructor.
        /// </summary>
        private readonly List<string> values = new List<string>();
    }

    [DataContract]
    public class RFIDCommandTryGetLicenseResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public List<LicenseDataItem> LicenseData { get; set; }
    }

    /// <summary>
    /// FileName is a plain string, and this class does not open or check the file.
    /// </summary>
    [DataContract]
    public class RFIDCommandLoadLicenseFile : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public string FileName { get; set; }
    }

    [DataContract]
    public class RFIDCommandLoadLicenseFileResult : RFIDCommandResult
    {
    }

    /// <summary>
    /// One tag operation combines a select step, set by the bank, address, mask and target fields,
    /// with a read step given by bank, address and word length.
    /// </summary>
    [DataContract]
    public class RFIDCommandSelect : RFIDCommandTagOperation
    {
        /// <summary>
        /// The MemBank value travels as its name under the member name MemoryBankSelect. The getter
        /// writes MemoryBankSelect.ToString(), and the setter maps the name back through
        /// EnumConverter.GetMemBankByName. An enum's ToString never returns null, so this member is
        /// always written despite EmitDefaultValue = false.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "MemoryBankSelect"), ]
        private string SerializedMemoryBankSelect 
        {
            get { return MemoryBankSelect.ToString(); }
            set { MemoryBankSelect = EnumConverter.GetMemBankByName(value); }
        }
        /// <summary>
        /// This property has no DataMember mark and reaches the message only through the private
        /// string property above, so renaming a MemBank member changes the serialized text.
        /// </summary>
        public MemBank MemoryBankSelect { get; set; }
        /// <summary>
        /// AddressSelect and MaskLength are always written, so 0 is sent explicitly.
        /// </summary>
        [DataMember(EmitDefaultValue = true)]
        public int AddressSelect { get; set; }
        [DataMember(EmitDefaultValue = true)]
        public int MaskLength { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Mask { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Target { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Action { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Truncate { get; set; }

        /// <summary>
        /// This uses the same name mapping as the select bank, under the member name
        /// MemoryBankRead.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "MemoryBankRead")]
        private string SerializedMemoryBankRead
        {
            get { return MemoryBankRead.ToString(); }
            set { MemoryBankRead = EnumConverter.GetMemBankByName(value); }
        }
        public MemBank MemoryBankRead { get; set; }
        [DataMember(EmitDefaultValue = true)]
        public int AddressRead { get; set; }
        /// <summary>
        /// ReadWordLength is always written, so 0 is sent rather than omitted.
        /// </summary>
        [DataMember(EmitDefaultValue = true)]
        public int ReadWordLength { get; set; }

    }

    [DataContract]
    public class RFIDCommandSelectResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public string HEXData { get; set; }
    }

    /// <summary>
    /// Request and result share the three strings Type, Data and Content, so custom payloads pass
    /// through this layer without typed fields.
    /// </summary>
    [DataContract]
    public class RFIDCommandCustomData : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public string Type { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Data { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Content { get; set; }
    }

    [DataContract]
    public class RFIDCommandCustomDataResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public string Type { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Data { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Content { get; set; }
    }
}
