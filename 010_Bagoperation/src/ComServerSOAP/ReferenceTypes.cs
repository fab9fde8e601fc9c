/*
 * The rest of the types of the server's command service that the proxy in Reference.cs names (as the
 * service describes them: http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces),
 * with the members that the programs set or read: the licence file command and the result of a command.
 * The other commands and parts travel only as their type names here.
 */
namespace Bagoperation.ComServerSOAP {

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandLoadLicenseFile : RFIDCommand {
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string FileName { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandLoadLicenseFileResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RFIDCommandGeneralErrorResult))]
    public class RFIDCommandResult {
        public bool IsOK { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Status { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandLoadLicenseFileResult : RFIDCommandResult { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGeneralErrorResult : RFIDCommandResult { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandReadTag : RFIDCommandReadWriteTag { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandAPDUTagOperation : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandAPDUWrite : RFIDCommandAPDUTagOperation { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandAPDURead : RFIDCommandAPDUTagOperation { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandAPDUAuthenticate : RFIDCommandAPDUTagOperation { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandAPDULoadKey : RFIDCommandAPDUTagOperation { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandTryGetLicense : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandSendReadersInfo : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetLicenseData : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetPhysicalReaderLicenseStatus : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandInitPhysicalReader : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandRemovePhysicalReader : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandAddPhysicalReader : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandSetFiltersData : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetFiltersData : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetReaderType : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetLogicalReaders : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetPhysicalReaders : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetStatusGPIO : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandSendTags : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandDelLocationInfo : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandDelUnitInfo : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandDelProductInfo : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandSetLocationInfo : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandSetUnitInfo : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandSetProductInfo : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandSetCounterpartInfo : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandSetWorkMode : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandLoadWorkMode : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandSetGPO : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetLocationInfo : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetUnitInfo : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetProductInfo : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetReceiverSensitivityIndexes : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetTransmitPowerIndexes : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetMaxAntennas : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetCapabilities : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetCurrentConfig : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetCurrentWorkMode : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetCounterpartInfo : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetAntennaPower : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandSetActiveMemBanks : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandChangeStartPowers : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandSetStartPowers : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetStartPowers : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandGetTags : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandStopRead : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandStartRead : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandReaderStop : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDCommandReaderStart : RFIDCommand { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class RFIDMessage { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class LockPayload { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class WriteData { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class AntennaInfo { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class BinTemperature { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public class ControlTemperature { }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public enum TemperatureTag
    {
        DefaultType = 0,
        CAENRT0005 = 1,
        CAENA927Z = 2,
    }
}
