/*
 * Defines data-contract message types that pair each command deriving from RFIDCommand with a
 * result deriving from RFIDCommandResult. Reader queries return a configuration string, a
 * capability string, an antenna count or int-to-int index tables. Object operations get, save or
 * delete counterpart, product, unit and location records, and one APDU command loads a key.
 * Members marked EmitDefaultValue = false are left out of the serialized message when null or
 * default, so a receiver must treat a missing member as null or zero.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;



namespace MELMERO.CommunicationClient.Interfaces
{
    #region Interaction

    /// <summary>
    /// The current configuration travels back as one string, which is omitted when null.
    /// </summary>
    [DataContract]
    public class RFIDCommandGetCurrentConfigResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public string currentConfig { get; set; }
    }

    /// <summary>
    /// Has no members of its own, so the request type alone selects the operation.
    /// </summary>
    public class RFIDCommandGetCapabilities : RFIDCommand
    {
    }
    [DataContract]
    public class RFIDCommandGetCapabilitiesResult : RFIDCommandResult
    {
        [DataMember(EmitDefaultValue = false)]
        public string Capabilities { get; set; }
    }

    /// <summary>
    /// Like the other memberless requests, this type carries only what RFIDCommand holds.
    /// </summary>
    public class RFIDCommandGetMaxAntennas : RFIDCommand
    {
    }
    [DataContract]
    public class RFIDCommandGetMaxAntennasResult : RFIDCommandResult
    {
        /// <summary>
        /// EmitDefaultValue is true here, so a count of 0 is still written out, unlike every other
        /// member in these types.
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
        /// Maps int keys to int values, and a null dictionary is omitted from the message.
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
        /// Has the same shape as the transmit power result, including the property name
        /// powerIndexes.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Dictionary<int, int> powerIndexes { get; set; }
    }
    #endregion


    #region Object operations

    /// <summary>
    /// Fetches counterpart records selected by CaseWHERE, and a null CaseWHERE is not serialized.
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
        /// <summary>
        /// Holds the list of matching counterpart records, which reads back as null when absent
        /// from the message.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<CounterpartMELMERO> CounterpartInfo { get; set; }
    }

    /// <summary>
    /// The product, unit and location queries follow the same CaseWHERE-in, list-out pattern as the
    /// counterpart query.
    /// </summary>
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
    /// Sends counterpart records to be saved, and the result that goes with it adds no members.
    /// </summary>
    [DataContract]
    public class RFIDCommandSetCounterpartInfo : RFIDCommand
    {
        [DataMember(EmitDefaultValue = false)]
        public List<CounterpartMELMERO> ObjectsToSave { get; set; }
    }
    /// <summary>
    /// Adds nothing to RFIDCommandResult, so any outcome is reported only through the base class.
    /// </summary>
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
    /// Names the counterpart records to delete by GUID strings, one per list entry.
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
    #endregion

    #region APDU operations
    /// <summary>
    /// Is a tag operation that supplies a key string together with a key number.
    /// </summary>
    [DataContract]
	public class RFIDCommandAPDULoadKey : RFIDCommandAPDUTagOperation
	{
        [DataMember(EmitDefaultValue = false)]
        public string Key { get; set; }
        /// <summary>
        /// Because KeyNum is a byte with EmitDefaultValue false, a value of 0 is omitted from the
        /// message and reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public byte KeyNum { get; set; }
	}
    /// <summary>
    /// Returns nothing beyond the base result.
    /// </summary>
    [DataContract]
	public class RFIDCommandAPDULoadKeyResult : RFIDCommandResult
	{
	}

	#endregion

}
