/*
 * Builds the list of every type that can appear as a command, as a result or as a value inside
 * them, mostly as pairs of a command and its result grouped by feature. Both public methods return
 * the same content; the internal variant only passes the call on to the external one. Each call
 * builds a new list, so a caller that changes its copy does not affect any other caller.
 */
using System;
using System.Collections.Generic;

namespace MELMERO.CommunicationClient.Interfaces
{
  public static class CommandInformer
  {
    /// <summary>
    /// Does no filtering of its own, so internal and external callers get identical lists.
    /// </summary>
    public static IEnumerable<Type> GetCommandTypesInternal()
    {
      return GetCommandTypesExternal();
    }

    public static IEnumerable<Type> GetCommandTypesExternal()
    {
      // The order of the list follows the Add calls below. Nothing rejects a duplicate, so each
      // type should be added only once.
      var types = new List<Type>();

      // Types used as values inside messages, not messages themselves.
      types.Add(typeof (MemBank));
      types.Add(typeof (TagMemBankInfo));

      // Results that are not tied to one particular command.
      types.Add(typeof (RFIDCommandGeneralErrorResult));
      types.Add(typeof (RFIDCommandGeneralOKResult));

      // From here on each command is mostly followed by its result. When this list serves as a
      // DataContractSerializer's known types, an unlisted subclass sent through a member typed as
      // its base fails to serialize, so a new command needs both of its lines here.
      types.Add(typeof (RFIDCommandReaderStart));
      types.Add(typeof (RFIDCommandReaderStartResult));
      types.Add(typeof (RFIDCommandReaderStop));
      types.Add(typeof (RFIDCommandReaderStopResult));

      // Starting and stopping the reading of tags.
      types.Add(typeof (RFIDCommandStartRead));
      types.Add(typeof (RFIDCommandStartReadResult));
      types.Add(typeof (RFIDCommandStopRead));
      types.Add(typeof (RFIDCommandStopReadResult));

      // Single tag read; its command derives from the abstract RFIDCommandReadWriteTag.
      types.Add(typeof (RFIDCommandReadTag));
      types.Add(typeof (RFIDCommandReadTagResult));

      // Three forms of writing: one tag, a prepared list of tags, and all tags that match a mask.
      types.Add(typeof (RFIDCommandWriteTag));
      types.Add(typeof (RFIDCommandWriteTagResult));
      types.Add(typeof (RFIDCommandWriteListTags));
      types.Add(typeof (RFIDCommandWriteListTagsResult));
      types.Add(typeof (RFIDCommandWriteTagByMask));
      types.Add(typeof (RFIDCommandWriteTagByMaskResult));

      // Getting the tags held in memory, and registering tags for the reader.
      types.Add(typeof (RFIDCommandGetTags));
      types.Add(typeof (RFIDCommandGetTagsResult));

      types.Add(typeof (RFIDCommandRegTags));
      types.Add(typeof (RFIDCommandRegTagsResult));

      types.Add(typeof (RFIDCommandSetSession));

      // Antenna power, start powers and active memory banks, each as a command followed by its
      // result.
      types.Add(typeof (RFIDCommandSetAntennaPower));
      types.Add(typeof (RFIDCommandSetAntennaPowerResult));
      types.Add(typeof (RFIDCommandGetStartPowers));
      types.Add(typeof (RFIDCommandGetStartPowersResult));
      types.Add(typeof (RFIDCommandSetStartPowers));
      types.Add(typeof (RFIDCommandSetStartPowersResult));
      types.Add(typeof (RFIDCommandChangeStartPowers));
      types.Add(typeof (RFIDCommandChangeStartPowersResult));
      types.Add(typeof (RFIDCommandSetActiveMemBanks));
      types.Add(typeof (RFIDCommandSetActiveMemBanksResult));
      types.Add(typeof (RFIDCommandGetAntennaPower));
      types.Add(typeof (RFIDCommandGetAntennaPowerResult));

      // Queries for counterpart, work mode, configuration, capabilities, antennas, power and
      // sensitivity indexes, and the stored product, unit and location data.
      types.Add(typeof (RFIDCommandGetCounterpartInfo));
      types.Add(typeof (RFIDCommandGetCounterpartInfoResult));
      types.Add(typeof (RFIDCommandGetCurrentWorkMode));
      types.Add(typeof (RFIDCommandGetCurrentWorkModeResult));
      types.Add(typeof (RFIDCommandGetCurrentConfig));
      types.Add(typeof (RFIDCommandGetCurrentConfigResult));
      types.Add(typeof (RFIDCommandGetCapabilities));
      types.Add(typeof(RFIDCommandGetCapabilitiesResult));
      types.Add(typeof (RFIDCommandGetMaxAntennas));
      types.Add(typeof (RFIDCommandGetMaxAntennasResult));
      types.Add(typeof (RFIDCommandGetTransmitPowerIndexes));
      types.Add(typeof(RFIDCommandGetTransmitPowerIndexesResult));
      types.Add(typeof (RFIDCommandGetReceiverSensitivityIndexes));
      types.Add(typeof(RFIDCommandGetReceiverSensitivityIndexesResult));
      types.Add(typeof (RFIDCommandGetProductInfo));
      types.Add(typeof(RFIDCommandGetProductInfoResult));
      types.Add(typeof (RFIDCommandGetUnitInfo));
      types.Add(typeof(RFIDCommandGetUnitInfoResult));
      types.Add(typeof (RFIDCommandGetLocationInfo));
      types.Add(typeof (RFIDCommandGetLocationInfoResult));

      // Abstract base of the tag commands, listed on its own next to its concrete subclasses.
      types.Add(typeof (RFIDCommandTagOperation));

      // Setting GPO outputs.
      types.Add(typeof (RFIDCommandSetGPO));
      types.Add(typeof (RFIDCommandSetGPOResult));

      // Loading and choosing work modes, then setting and deleting counterpart, product, unit and
      // location data.
      types.Add(typeof (RFIDCommandLoadWorkMode));
      types.Add(typeof (RFIDCommandLoadWorkModeResult));
      types.Add(typeof (RFIDCommandSetWorkMode));
      types.Add(typeof (RFIDCommandSetWorkModeResult));
      types.Add(typeof (RFIDCommandSetCounterpartInfo));
      types.Add(typeof (RFIDCommandSetCounterpartInfoResult));
      types.Add(typeof (RFIDCommandDelCounterpartInfo));
      types.Add(typeof (RFIDCommandDelCounterpartInfoResult));
      types.Add(typeof (RFIDCommandSetProductInfo));
      types.Add(typeof (RFIDCommandSetProductInfoResult));
      types.Add(typeof (RFIDCommandSetUnitInfo));
      types.Add(typeof (RFIDCommandSetUnitInfoResult));
      types.Add(typeof (RFIDCommandSetLocationInfo));
      types.Add(typeof (RFIDCommandSetLocationInfoResult));
      types.Add(typeof (RFIDCommandDelProductInfo));
      types.Add(typeof (RFIDCommandDelProductInfoResult));
      types.Add(typeof (RFIDCommandDelUnitInfo));
      types.Add(typeof (RFIDCommandDelUnitInfoResult));
      types.Add(typeof (RFIDCommandDelLocationInfo));
      types.Add(typeof (RFIDCommandDelLocationInfoResult));

      // APDU operations: loading a key, authenticating, reading and writing, each with its result.
      types.Add(typeof (RFIDCommandAPDULoadKey));
      types.Add(typeof (RFIDCommandAPDULoadKeyResult));
      types.Add(typeof (RFIDCommandAPDUAuthenticate));
      types.Add(typeof (RFIDCommandAPDUAuthenticateResult));
      types.Add(typeof (RFIDCommandAPDURead));
      types.Add(typeof (RFIDCommandAPDUReadResult));
      types.Add(typeof (RFIDCommandAPDUWrite));
      types.Add(typeof (RFIDCommandAPDUWriteResult));

      // Listed without a result type of its own.
      types.Add(typeof (RFIDCommandSendTags));

      // Temperature, GPIO status, listing physical and logical readers, reader type, filter data,
      // and adding or removing a physical reader.
      types.Add(typeof (RFIDCommandSetCAENTemperature));
      types.Add(typeof (RFIDCommandSetCAENTemperatureResult));
      types.Add(typeof (RFIDCommandGetStatusGPIO));
      types.Add(typeof (RFIDCommandGetStatusGPIOResult));
      types.Add(typeof (RFIDCommandGetPhysicalReaders));
      types.Add(typeof (RFIDCommandGetPhysicalReadersResult));
      types.Add(typeof (RFIDCommandGetLogicalReaders));
      types.Add(typeof (RFIDCommandGetLogicalReadersResult));
      types.Add(typeof (RFIDCommandGetReaderType));
      types.Add(typeof (RFIDCommandGetReaderTypeResult));
      types.Add(typeof (RFIDCommandGetFiltersData));
      types.Add(typeof (RFIDCommandGetFiltersDataResult));
      types.Add(typeof (RFIDCommandSetFiltersData));
      types.Add(typeof (RFIDCommandSetFiltersDataResult));
      types.Add(typeof (RFIDCommandAddPhysicalReader));
      types.Add(typeof (RFIDCommandAddPhysicalReaderResult));
      types.Add(typeof (RFIDCommandRemovePhysicalReader));
      types.Add(typeof (RFIDCommandRemovePhysicalReaderResult));
      // Second abstract base; it is registered even though only its subclasses are ever
      // instantiated.
      types.Add(typeof (RFIDCommandReadWriteTag));

      // Physical reader initialisation, then license status and license data queries.
      types.Add(typeof (RFIDCommandInitPhysicalReader));
      types.Add(typeof (RFIDCommandInitPhysicalReaderResult));

      types.Add(typeof (RFIDCommandGetPhysicalReaderLicenseStatus));
      types.Add(typeof (RFIDCommandGetPhysicalReaderLicenseStatusResult));
      types.Add(typeof (RFIDCommandGetLicenseData));
      types.Add(typeof (RFIDCommandGetLicenseDataResult));

      // Select, plain lock and complex lock commands with their results.
      types.Add(typeof (RFIDCommandSelect));
      types.Add(typeof (RFIDCommandSelectResult));

      types.Add(typeof (RFIDCommandLockTag));
      types.Add(typeof (RFIDCommandLockTagResult));

      types.Add(typeof (RFIDCommandLockTagComplex));
      types.Add(typeof (RFIDCommandLockTagComplexResult));


      // Sending reader information, getting a license and loading a license file.
      types.Add(typeof (RFIDCommandSendReadersInfo));
      types.Add(typeof (RFIDCommandSendReadersInfoResult));

      types.Add(typeof (RFIDCommandTryGetLicense));
      types.Add(typeof (RFIDCommandTryGetLicenseResult));
      types.Add(typeof (RFIDCommandLoadLicenseFile));
      types.Add(typeof (RFIDCommandLoadLicenseFileResult));

      // Custom data exchange, the last pair of message types.
      types.Add(typeof (RFIDCommandCustomData));
      types.Add(typeof (RFIDCommandCustomDataResult));

      // The list ends with int and string, so code that picks only commands out of it must check
      // for the RFIDCommand base class instead of taking every entry.
      types.Add(typeof (int));
      types.Add(typeof (string));

      return types;
    }
  }
}
