/*
 * Stands in for the RFID communication server, the program that commands the readers, which is
 * absent here. It drives no device. It hosts the WCF endpoints that MELMERO.CommunicationClient
 * calls (subscription with callback, publishing, commands) and fans each published message out to
 * the subscribers of its reader, through the filter that the setting EventsFilters names for that
 * reader (<Name>.dll, class <Name>.<Name>). It answers reader commands from the tags its readers
 * were sent, hosts the ALE reading service and starts the HTTP JSON gateway. Licence commands are
 * always refused.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using CommonClasses;
using CommonFilter;
using MELMERO.ALE;
using MELMERO.CommunicationClient;
using MELMERO.CommunicationClient.Interfaces;
using MELMERO.HTTP;
using RFIDTools;
using RFIDTools.XMLConfig;
using FilterParameter = CommonClasses.FilterParameter;

namespace CommunicationServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class Server : ISubscription, IEvent, IERFIDCommand
    {
        // the callback of each session subscribed to a reader (Mono hands a new callback object to each call)
        private readonly Dictionary<string, Dictionary<string, IEvent>> subscribers = new Dictionary<string, Dictionary<string, IEvent>>();
        private readonly Dictionary<string, IFilter> readerFilters = new Dictionary<string, IFilter>();
        // the newest message of each tag of each reader, and the memory banks of each tag by its EPC
        private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, RFIDMessageTagData>> tags = new ConcurrentDictionary<string, ConcurrentDictionary<string, RFIDMessageTagData>>();
        private readonly ConcurrentDictionary<string, ConcurrentDictionary<MemBank, string>> banks = new ConcurrentDictionary<string, ConcurrentDictionary<MemBank, string>>();
        private readonly ConcurrentDictionary<string, object> readerState = new ConcurrentDictionary<string, object>();
        private ServiceHost host, aleHost, soapHost;
        private MelmeroHttpServer http;

        public ALEECBaseAL Ale { get; private set; }

        public void Start()
        {
            RFIDEnvironment.DBConnectionString = ProgramConfiguration.GetString("ConnectionString", "");
            var loaded = new Dictionary<string, IFilter>();
            foreach (string entry in ProgramConfiguration.GetList("EventsFilters"))
            {
                string[] parts = entry.Split('=');
                string name = parts[1].Trim();
                if (!loaded.ContainsKey(name))
                {
                    var filter = (IFilter)Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".dll")).CreateInstance(name + "." + name);
                    filter.FilterEventOutHandler = Deliver;
                    loaded[name] = filter;
                }
                readerFilters[parts[0].Trim()] = loaded[name];
            }

            host = new ServiceHost(this);
            foreach (ServiceEndpoint endpoint in host.Description.Endpoints)
                CommandProxy.AddKnownTypes(endpoint);
            host.Open();

            Ale = new ALEECBaseAL(ExecCommand);
            aleHost = new ServiceHost(Ale);
            aleHost.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.Single;
            aleHost.Open();
            soapHost = new ServiceHost(typeof(SoapCommandService));
            soapHost.Open();

            string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["MELMEROConfig"] ?? "MELMEROConfig.xml");
            http = new MelmeroHttpServer(new XMLConfigParameters(new FileInfo(config))) { ComClient = new Client(ProtocolType.TCP) };
            http.Start();
        }

        public void Stop()
        {
            http.Stop();
            http.ComClient.Close();
            Ale.Stop();
            aleHost.Close();
            soapHost.Close();
            host.Close();
            foreach (IFilter filter in readerFilters.Values.Distinct())
                filter.Stop();
        }

        #region Subscription and publishing

        public void Subscribe(string topicName)
        {
            var callback = OperationContext.Current.GetCallbackChannel<IEvent>();
            lock (subscribers)
            {
                if (!subscribers.ContainsKey(topicName)) subscribers[topicName] = new Dictionary<string, IEvent>();
                subscribers[topicName][OperationContext.Current.SessionId] = callback;
            }
        }

        public void UnSubscribe(string topicName)
        {
            lock (subscribers)
                if (subscribers.ContainsKey(topicName)) subscribers[topicName].Remove(OperationContext.Current.SessionId);
        }

        public void KeepAlive(bool requestAnswer)
        {
            if (requestAnswer) OperationContext.Current.GetCallbackChannel<IEvent>().OnEvent(new RFIDMessage[0]);
        }

        public void SendMessage(RFIDMessage[] e)
        {
            OnEvent(e);
        }

        public void OnEvent(RFIDMessage[] e)
        {
            foreach (RFIDMessage message in e)
            {
                if (message is RFIDMessageTagData tag && !string.IsNullOrEmpty(tag.RfidTag)) Store(tag);
                Ale.OnEvent(this, message);
                IFilter filter;
                if (message.Reader != null && readerFilters.TryGetValue(message.Reader, out filter))
                    filter.OnEvent(this, message);
                else
                    Deliver(message);
            }
        }

        private void Deliver(RFIDMessage message)
        {
            List<KeyValuePair<string, IEvent>> targets;
            lock (subscribers)
                targets = message.Reader != null && subscribers.ContainsKey(message.Reader) ? subscribers[message.Reader].ToList() : new List<KeyValuePair<string, IEvent>>();
            foreach (var target in targets)
            {
                try { target.Value.OnEvent(new[] { message }); }
                catch (Exception) { lock (subscribers) subscribers[message.Reader].Remove(target.Key); }
            }
        }

        private void Store(RFIDMessageTagData tag)
        {
            tags.GetOrAdd(tag.Reader ?? "", r => new ConcurrentDictionary<string, RFIDMessageTagData>())[tag.RfidTag] = tag;
            var memory = banks.GetOrAdd(tag.RfidTag, t => new ConcurrentDictionary<MemBank, string>());
            memory[MemBank.EPC] = tag.RfidTag;
            if (!string.IsNullOrEmpty(tag.TID)) memory[MemBank.TID] = tag.TID;
            foreach (TagMemBankInfo bank in tag.MemBankInfo ?? new List<TagMemBankInfo>())
                memory[bank.MemBank] = bank.HEXData;
        }

        #endregion

        #region Commands

        public RFIDCommandResult ExecCommand(RFIDCommand command)
        {
            string reader = command.ReceiverName ?? "";
            switch (command)
            {
                case RFIDCommandGetPhysicalReaderLicenseStatus _:
                case RFIDCommandGetLicenseData _:
                case RFIDCommandTryGetLicense _:
                case RFIDCommandLoadLicenseFile _:
                    return Result(command, false, "refused");

                case RFIDCommandGetTags _:
                    IFilter filter;
                    if (readerFilters.TryGetValue(reader, out filter)) return filter.GetTags(reader);
                    return new RFIDCommandGetTagsResult { IsOK = true, TagsList = TagsOf(reader).ToList() };

                case RFIDCommandRegTags c:
                    OnEvent((c.TagsList ?? new List<RFIDMessageTagData>()).ToArray());
                    return Result(command, true);

                case RFIDCommandStartRead _:
                case RFIDCommandReaderStart _:
                    readerState[reader + "/reading"] = true;
                    return Result(command, true);

                case RFIDCommandStopRead _:
                case RFIDCommandReaderStop _:
                    readerState[reader + "/reading"] = false;
                    return Result(command, true);

                case RFIDCommandReadTag c:
                    return ReadTag(c);

                case RFIDCommandWriteTag c:
                    string written = Find(c);
                    if (written == null) return Result(command, false, "tag not found");
                    return Result(command, WriteBank(written, c.TagBank, c.AddressWrite, c.HEXData), null);

                case RFIDCommandWriteTagByMask c:
                    List<string> masked = TagsOf(reader).Select(t => t.RfidTag).Where(t => t.StartsWith(c.EPCMask ?? "", StringComparison.OrdinalIgnoreCase)).ToList();
                    masked.ForEach(t => WriteBank(t, c.TagBank, -1, c.HEXData));
                    return Result(command, masked.Count > 0, masked.Count > 0 ? null : "tag not found");

                case RFIDCommandWriteListTags c:
                    var results = new List<WriteDataResult>();
                    foreach (WriteData item in c.Tags ?? new List<WriteData>())
                    {
                        string target = banks.Where(b => b.Value.TryGetValue(item.Target.MemBank, out string hex) && string.Equals(hex, item.Target.HEXData, StringComparison.OrdinalIgnoreCase)).Select(b => b.Key).FirstOrDefault();
                        results.Add(new WriteDataResult { TagID = item.Target.HEXData, IsOK = target != null && WriteBank(target, item.Data.MemBank, -1, item.Data.HEXData) });
                    }
                    return new RFIDCommandWriteListTagsResult { IsOK = results.All(r => r.IsOK), TagsList = results };

                case RFIDCommandLockTag c:
                    string locked = Find(c);
                    if (locked != null) readerState[locked + "/lock"] = c.Payloads;
                    return Result(command, locked != null, locked != null ? null : "tag not found");

                case RFIDCommandSetGPO c:
                    readerState[reader + "/gpo"] = c.ChannelsConfig;
                    return Result(command, true);

                case RFIDCommandGetStatusGPIO _:
                    return new RFIDCommandGetStatusGPIOResult { IsOK = true, GPIStatus = new List<ChannelGPO>(), GPOStatus = State(reader + "/gpo", new List<ChannelGPO>()) };

                case RFIDCommandSetAntennaPower c:
                    readerState[reader + "/power"] = c.ConfigToSet;
                    return Result(command, true);

                case RFIDCommandGetMaxAntennas _:
                    return new RFIDCommandGetMaxAntennasResult { IsOK = true, antennas = uint.Parse(ConfigurationManager.AppSettings["ReaderAntennas"]) };

                case RFIDCommandGetTransmitPowerIndexes _:
                    return new RFIDCommandGetTransmitPowerIndexesResult { IsOK = true, powerIndexes = Indexes("ReaderTransmitPowerIndexes") };

                case RFIDCommandGetReceiverSensitivityIndexes _:
                    return new RFIDCommandGetReceiverSensitivityIndexesResult { IsOK = true, powerIndexes = Indexes("ReaderReceiverSensitivityIndexes") };

                case RFIDCommandGetAntennaPower _:
                    return new RFIDCommandGetAntennaPowerResult { IsOK = true, AntennasInfo = State(reader + "/power", new List<AntennaInfo>()) };

                case RFIDCommandLoadWorkMode c:
                    readerState[reader + "/mode"] = c.WorkModeParameters;
                    return new RFIDCommandLoadWorkModeResult { IsOK = true, WorkModeID = 1 };

                case RFIDCommandSetWorkMode c:
                    readerState[reader + "/modeid"] = c.WorkModeID;
                    return Result(command, true);

                case RFIDCommandGetCurrentWorkMode _:
                    return new RFIDCommandGetCurrentWorkModeResult { IsOK = true, WorkModeParameters = State(reader + "/mode", "") };

                case RFIDCommandGetLogicalReaders _:
                    return new RFIDCommandGetLogicalReadersResult
                    {
                        IsOK = true,
                        Readers = readerFilters.Keys.Union(tags.Keys).Select(r => new LogicalReader { Name = r, IsStarted = State(r + "/reading", false) }).ToList(),
                        Filters = readerFilters.ToDictionary(r => r.Key, r => r.Value.FilterName)
                    };

                case RFIDCommandGetFiltersData _:
                    return new RFIDCommandGetFiltersDataResult { IsOK = true, Filters = Filter.FilterParameters.ToDictionary(f => f.Key + "Filter", f => f.Value.ToDictionary(p => p.Key, p => p.Value)) };

                case RFIDCommandSetFiltersData c:
                    FilterParameter.FilterType type;
                    if (!Enum.TryParse((c.FilterName ?? "").Replace("Filter", ""), out type)) return Result(command, false, "unknown filter " + c.FilterName);
                    Filter.UpdateSingleParam(type, string.IsNullOrEmpty(c.ReaderName) ? c.OptionName : c.ReaderName + "_" + c.OptionName, c.Data);
                    return Result(command, true);

                default:
                    return new RFIDCommandGeneralErrorResult { IsOK = false, Status = "the server stand-in does not carry out " + command.GetType().Name };
            }
        }

        private RFIDCommandResult ReadTag(RFIDCommandReadTag c)
        {
            string epc = Find(c);
            if (epc == null) return Result(c, false, "tag not found");
            var memory = banks[epc];
            if (c.TagBank == MemBank.All)
                return new RFIDCommandReadTagResult { IsOK = true, AllMemBanks = new ReadDataResult { Target = epc, MemBankData = memory.Select(b => new TagMemBankInfo { MemBank = b.Key, HEXData = b.Value }).ToList() } };
            string data;
            int start = Offset(c.TagBank, c.AddressRead);
            if (!memory.TryGetValue(c.TagBank, out data) || start > data.Length || (c.ByteCount > 0 && start + c.ByteCount * 2 > data.Length))
                return Result(c, false, "no data at this address of bank " + c.TagBank);
            return new RFIDCommandReadTagResult { IsOK = true, HEXData = c.ByteCount > 0 ? data.Substring(start, c.ByteCount * 2) : data.Substring(start) };
        }

        private bool WriteBank(string epc, MemBank bank, int address, string hex)
        {
            if (string.IsNullOrEmpty(hex) || !banks.ContainsKey(epc)) return false;
            var memory = banks[epc];
            int start = Offset(bank, address);
            string data = (memory.TryGetValue(bank, out string old) ? old : "").PadRight(start + hex.Length, '0');
            data = data.Substring(0, start) + hex.ToUpper() + data.Substring(start + hex.Length);
            memory[bank] = data;
            if (bank == MemBank.EPC && data != epc)
            {
                banks.TryRemove(epc, out memory);
                banks[data] = memory;
                foreach (var readerTags in tags.Values)
                    if (readerTags.TryRemove(epc, out RFIDMessageTagData tag))
                    {
                        tag.RfidTag = data;
                        readerTags[data] = tag;
                    }
            }
            return true;
        }

        // word address to hex offset; the EPC bank holds the EPC from word 2 on (after CRC and PC)
        private static int Offset(MemBank bank, int address)
        {
            return Math.Max(bank == MemBank.EPC ? address - 2 : address, 0) * 4;
        }

        // the tag a command seeks by EPC or TID among its reader's tags, or the reader's only tag
        private string Find(RFIDCommandTagOperation c)
        {
            List<RFIDMessageTagData> candidates = TagsOf(c.ReceiverName ?? "").ToList();
            if (!string.IsNullOrEmpty(c.RfidTagToSeek))
                return candidates.Select(t => t.RfidTag).FirstOrDefault(t => string.Equals(t, c.RfidTagToSeek, StringComparison.OrdinalIgnoreCase));
            if (!string.IsNullOrEmpty(c.TIDToSeek))
                return candidates.Select(t => t.RfidTag).FirstOrDefault(t => banks.TryGetValue(t, out var memory) && memory.TryGetValue(MemBank.TID, out string tid) && string.Equals(tid, c.TIDToSeek, StringComparison.OrdinalIgnoreCase));
            return candidates.Count == 1 ? candidates[0].RfidTag : null;
        }

        private IEnumerable<RFIDMessageTagData> TagsOf(string reader)
        {
            ConcurrentDictionary<string, RFIDMessageTagData> readerTags;
            return tags.TryGetValue(reader, out readerTags) ? readerTags.Values : Enumerable.Empty<RFIDMessageTagData>();
        }

        // the index=value pairs of a setting of the readers, e.g. 1=1000,2=1500
        private static Dictionary<int, int> Indexes(string setting)
        {
            return (ConfigurationManager.AppSettings[setting] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(pair => pair.Split('=')).ToDictionary(pair => int.Parse(pair[0]), pair => int.Parse(pair[1]));
        }

        private T State<T>(string key, T empty)
        {
            object value;
            return readerState.TryGetValue(key, out value) && value is T ? (T)value : empty;
        }

        // the result type of a command is its own type name with "Result"
        private static RFIDCommandResult Result(RFIDCommand command, bool ok, string status = null)
        {
            Type type = command.GetType().Assembly.GetType(command.GetType().FullName + "Result") ?? typeof(RFIDCommandGeneralErrorResult);
            var result = (RFIDCommandResult)Activator.CreateInstance(type);
            result.IsOK = ok;
            result.Status = status ?? (ok ? RFIDEnvironment.CommonStatusOK : null);
            return result;
        }

        #endregion
    }
}
