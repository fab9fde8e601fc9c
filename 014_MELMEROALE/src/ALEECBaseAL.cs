/*
 * Implements an event-cycle service for RFID readers. Clients define named specs, subscribe to
 * them, poll them or run one-off immediate requests, while tag reads from readers are gathered
 * into grouped reports. OnEvent queues each tag read into IncomeData, but only while some spec is
 * requested, active or immediate. The timer created in Start, and restarted by define when it
 * looks idle, runs BackgroundWorker about once a second under a lock on the static spec list. Each
 * run merges queued reads into SpecTagData and into the reports of matching active specs, moves
 * specs between states by trigger and subscriber rules, and emits reports by notification or by
 * setting ImmediateReportAvl, which poll and immediate wait on for up to 60 seconds.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using MELMERO.ALE.AL;
using MELMERO.CommunicationClient.Interfaces;
using MELMERO.TagConverter;
using RFIDTools;
using RFIDTools.DBObjects;

namespace MELMERO.ALE
{
    /// <summary>
    /// ECSpecList is static, so every instance of this class sees the same specs. Tag buffers and
    /// the timer belong to each instance.
    /// </summary>
    public class ALEECBaseAL : ALEServicePortType
    {
        // время задержки выполнения порций операций считывания, мс
        private int _ReaderCycleTime = 1000;

        public int ReaderCycleTime
        {
            get { return _ReaderCycleTime; }
        }

        // очередь прочитанных при выполнении операции считывания меток
        private ConcurrentQueue<TAGInfo> IncomeData = new ConcurrentQueue<TAGInfo>();
        /// <summary>
        /// Every tag seen since the last report emission, keyed by EPC. TagReportSet marks each
        /// record: ADDITIONS when first seen, DELETIONS after an emission, and CURRENT when a
        /// DELETIONS tag is read again. Emission uses these marks to report tags that disappeared.
        /// </summary>
        private ConcurrentDictionary<string, TAGInfo> SpecTagData = new ConcurrentDictionary<string, TAGInfo>();

        // фоновый обработчик операций
        private System.Timers.Timer BackgroundProcessing = null;

        /// <summary>
        /// True while a BackgroundWorker pass is running. System.Timers.Timer can raise Elapsed
        /// again before the previous handler returns, so this flag makes overlapping ticks skip
        /// instead of running at the same time.
        /// </summary>
        private bool _BackgroundActive = false;

        /// <summary>
        /// Guards every read and write of _BackgroundActive, so the test and the set in
        /// WaitForBackgroundActive happen as one step.
        /// </summary>
        private object lockBackgroundActive = new object();

        /// <summary>
        /// Does not block. This is a test-and-set: if no pass is running, it claims the flag and
        /// returns true. If a pass is already running, it returns false so the caller gives up its
        /// tick.
        /// </summary>
        private bool WaitForBackgroundActive()
        {
            lock (lockBackgroundActive)
            {
                if (!_BackgroundActive)
                    _BackgroundActive = true;
                else
                    return false;

                // Can only be reached after the flag was just set, so it always returns true here.
                return _BackgroundActive;
            }
        }

        /// <summary>
        /// Releases the flag claimed by WaitForBackgroundActive. It is called from the worker's
        /// finally block and from Start, so a new timer begins with the flag clear.
        /// </summary>
        private void ResetBackgroundActive()
        {
            lock (lockBackgroundActive)
            {
                _BackgroundActive = false;
            }
        }

        /// <summary>
        /// DoEvent checks this property and drops reader events when it is false, so tags are
        /// buffered only while some spec can use them.
        /// </summary>
        public bool HasActiveSpec
        {
            get
            {
                if (ECSpecList.Count == 0)
                    return false;

                // A spec counts if it is Requested or Active, or if it is flagged immediate
                // whatever its state. For example, a spec in state UnRequested with IsImmediate
                // set by poll still makes this true.
                SpecProcessingInfo curSp = ECSpecList.Where(item => item.State == SpecInfoState.Requested || item.State == SpecInfoState.Active || item.IsImmediate).FirstOrDefault();

                if (curSp != null)
                {
                    // есть активные или выполняемые операции
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Used as a set of logical reader names taken from defined and immediate specs. Values are
        /// always 0, because AddOrUpdate adds 0 and keeps the existing value on update.
        /// </summary>
        private ConcurrentDictionary<string, byte> Subscriptions = new ConcurrentDictionary<string, byte>();

        /// <summary>
        /// Lets outside code ask whether a reader name is in use by any spec. A null name makes
        /// ContainsKey throw ArgumentNullException, and the catch turns that into false.
        /// </summary>
        public bool HasSubscription(string Name)
        {
            try
            {
                // ConcurrentDictionary lookup. No extra locking is needed against define adding
                // names at the same time.
                return Subscriptions.ContainsKey(Name);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A pure pass-through to the static RFIDEnvironment setting. This class keeps no copy of
        /// its own.
        /// </summary>
        public string DBConnectionString
        {
            get { return RFIDEnvironment.DBConnectionString; }
            set { RFIDEnvironment.DBConnectionString = value; }
        }

        /// <summary>
        /// Returned as-is by getStandardVersion.
        /// </summary>
        private static string STANDARD_VERSION = "1.1";
        /// <summary>
        /// Returned as-is by getVendorVersion.
        /// </summary>
        private static string VENDOR_VERSION = "0.0.0.1";
        /// <summary>
        /// Shared by all instances and changed under lock(ECSpecList) in the worker, define,
        /// undefine and immediate. Name lookups in the request methods read it by enumeration.
        /// </summary>
        private static List<SpecProcessingInfo> ECSpecList = new List<SpecProcessingInfo>();
        /// <summary>
        /// Time the worker last started a pass or paused while draining a long queue. define
        /// restarts the timer when this is more than 5 seconds old.
        /// </summary>
        private DateTime lastWorkTime = DateTime.Now;

        /// <summary>
        /// Обработчик команд от клиентов
        /// </summary>
        public DlgExecServerCommand dlgExecServerCommand = null;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public ALEECBaseAL(DlgExecServerCommand delegateExecServerCommand, int ReaderCycleTime = 1000)
        {
            // Stored only. Start creates its timer with a fixed 1000 ms interval.
            _ReaderCycleTime = ReaderCycleTime;

            // Each SpecProcessingInfo created by define receives this delegate.
            dlgExecServerCommand = delegateExecServerCommand;
        }

        /// <summary>
        /// Обработчик сообщений об событиях от считывателя
        /// </summary>
        public void OnEvent(object sender, RFIDMessage e)
        {
            // Matches the standard event handler shape, so it can be attached directly to a
            // reader's event. All the work is in DoEvent.
            DoEvent(e);
        }

        // Обработка полученного события
        private void DoEvent(RFIDMessage parameters)
        {
            // The outer catch swallows every exception, so a failure here never reaches the code
            // that raised the reader event.
            try
            {
                if (parameters == null)
                    return;

                // Only tag data messages carry a tag. Any other RFIDMessage type is ignored.
                if (!(parameters is RFIDMessageTagData))
                    return;

                // Reads that arrive while no spec is requested, active or immediate are dropped,
                // not stored for later.
                if (!HasActiveSpec)
                    return;

                RFIDMessageTagData evnt = parameters as RFIDMessageTagData;

                try
                {
                    // Removes duplicates among reads still waiting in the queue. For example, if
                    // reader R1 reports tag X twice before the next worker pass, only one entry is
                    // queued. A read of X by reader R2 adds a second entry. Once the worker drains
                    // the queue, the same pair can be queued again.
                    TAGInfo TI = IncomeData.Where(item => item.READER == ((RFIDMessage)evnt).Reader && item.TAG == evnt.RfidTag).FirstOrDefault();
                    if (TI != null)
                        return;

                    TI = new TAGInfo(evnt);

                    // The worker thread drains IncomeData in ProcessMsgQueue, so this enqueue may
                    // race with a dequeue. ConcurrentQueue handles that.
                    IncomeData.Enqueue(TI);
                }
                catch (Exception exc)
                {
                    throw exc;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Can be called again to restart processing. Any existing timer is stopped and replaced
        /// rather than reused.
        /// </summary>
        public void Start()
        {
            if (BackgroundProcessing != null)
            {
                BackgroundProcessing.Stop();
                BackgroundProcessing = null;
            }

            // Clears the running flag so the new timer's first tick is not skipped because of a
            // flag left set by an earlier pass.
            ResetBackgroundActive();

            // The tick interval is fixed at one second. BackgroundWorker does all the periodic
            // work on each tick.
            BackgroundProcessing = new System.Timers.Timer(1000);
            BackgroundProcessing.Elapsed += BackgroundWorker;
            BackgroundProcessing.Start();
        }

        /// <summary>
        /// Only stops the timer and keeps the object, so a later Start or define will replace it.
        /// </summary>
        public void Stop()
        {
            if (BackgroundProcessing != null)
                BackgroundProcessing.Stop();

        }

        /// <summary>
        /// Stops the timer when the object is finalized. Errors are swallowed because finalizers
        /// must not throw.
        /// </summary>
        ~ALEECBaseAL()
        {
            try
            {
                if (BackgroundProcessing != null)
                    BackgroundProcessing.Stop();
            }
            catch
            {

            }
        }

        /// <summary>
        /// периодическая обработка поступающих дынных
        /// </summary>
        private void BackgroundWorker(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Another pass is still running, so this tick does nothing. Work waits for the next
            // tick.
            if (!WaitForBackgroundActive())
                return;

            // define compares against this stamp to decide whether the worker has stalled and must
            // be restarted.
            lastWorkTime = DateTime.Now;

            try
            {
                // Holding the list lock for the whole pass keeps define, undefine and immediate
                // from adding or removing specs mid-pass. The order matters: queued reads are
                // merged into reports before CheckECSpecStatus changes states and before
                // ProcessECSpec decides whether to emit those reports.
                lock (ECSpecList)
                {
                    // Обработка сообщений от считывателей
                    ProcessMsgQueue();

                    // Проверка статуса выполняемых спецификаций
                    CheckECSpecStatus();

                    // Выполнение спецификации
                    ProcessECSpec();

                    // очистка от неопределенных (при откате разрушенных подписок или не 
                    // корректном вызове define) спецификаций
                    SpecProcessingInfo curSpIn = ECSpecList.Where(item => item.State == SpecInfoState.UnDefined).FirstOrDefault();
                    // Removes UnDefined specs one at a time and searches again after each removal.
                    // Removing items while enumerating the same List would throw.
                    while (curSpIn != null)
                    {
                        ECSpecList.Remove(curSpIn);
                        curSpIn = ECSpecList.Where(item => item.State == SpecInfoState.UnDefined).FirstOrDefault();
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Runs even when a step above throws, so a failed pass does not block all later
                // ticks.
                ResetBackgroundActive();
            }
        }

        /// <summary>
        /// Decides whether a tag passes a report's filterSpec. The tag's EPC must match at least
        /// one includePatterns entry, and at least one INCLUDE entry of extension.filterList when
        /// any exist. It then must match no excludePatterns entry and no EXCLUDE filterList entry.
        /// With no filterSpec the result is true. Used both for live reads and for re-adding
        /// deleted tags.
        /// </summary>
        public static bool IsTagInReport(ECReportSpec curRptSpec, TAGInfo curTI)
        {
            bool tmpBool = false;

            String uniTagEPC = null;

            try
            {
                UniTag uniTag = null;

                // A tag value that UniTag cannot parse makes the tag fail every report, through
                // the false returned below.
                uniTag = new UniTag(curTI.TAG);
                uniTagEPC = uniTag.getEPC();
            }
            catch
            {
                return false;
            }

            // проверка включения
            if (curRptSpec.filterSpec != null)
            {
                if (curRptSpec.filterSpec.includePatterns != null)
                {
                    // An empty includePatterns array is treated like a missing one, so it does not
                    // filter anything out.
                    if (curRptSpec.filterSpec.includePatterns.Length > 0)
                    {
                        tmpBool = false;
                        // List.ForEach cannot break, so tmpBool latches the first match and makes
                        // the remaining patterns skip the template check.
                        curRptSpec.filterSpec.includePatterns.ToList().ForEach(item =>
                        {
                            if (!tmpBool)
                                tmpBool = ALTypeInformer.IsTagInTemplate(uniTagEPC, item);

                            if (tmpBool)
                            {
                            }
                        });

                        if (!tmpBool)
                        {
                            return false;
                        }
                    }
                }

                if (curRptSpec.filterSpec.extension != null)
                {
                    if (curRptSpec.filterSpec.extension.filterList != null)
                    {
                        // The INCLUDE pass runs only when at least one entry is marked INCLUDE.
                        // includeExclude is compared in upper case, so "include" also counts, and
                        // a blank value counts as neither INCLUDE nor EXCLUDE.
                        if (curRptSpec.filterSpec.extension.filterList.ToList().Any(item => (String.IsNullOrWhiteSpace(item.includeExclude) ? "" : item.includeExclude).ToUpper() == "INCLUDE"))
                        {
                            tmpBool = false;
                            curRptSpec.filterSpec.extension.filterList.ToList().ForEach(item =>
                            {
                                // A match was already found by an earlier entry. The remaining
                                // entries are skipped.
                                if (tmpBool)
                                    return;

                                if ((String.IsNullOrWhiteSpace(item.includeExclude) ? "" : item.includeExclude).ToUpper() != "INCLUDE")
                                    return;

                                if (item.patList == null)
                                    return;

                                if (item.fieldspec == null)
                                    return;

                                if (String.IsNullOrWhiteSpace(item.fieldspec.fieldname))
                                    return;

                                // Gets the named field's value for this tag. A blank value means
                                // this entry cannot match, and the next entry is tried.
                                String fieldVal = StandardFieldParser.GetFieldValue(item.fieldspec.fieldname, ref curTI);

                                if (String.IsNullOrWhiteSpace(fieldVal))
                                    return;

                                foreach (string curPat in item.patList)
                                {
                                    if (String.IsNullOrWhiteSpace(curPat))
                                    {
                                        continue;
                                    }

                                    // Fields that StandardFieldParser treats as formatted are
                                    // matched as templates. All other fields need an exact,
                                    // case-sensitive string match. For example, pattern "A1"
                                    // matches value "A1" but not "a1".
                                    if (StandardFieldParser.IsFormatedField(item.fieldspec.fieldname))
                                    {
                                        tmpBool = ALTypeInformer.IsTagInTemplate(fieldVal, curPat);
                                    }
                                    else
                                    {
                                        if (curPat == fieldVal)
                                            tmpBool = true;
                                    }

                                    if (tmpBool)
                                        return;
                                }
                            });

                            // INCLUDE entries existed but none matched, so the tag is rejected
                            // before any exclude check.
                            if (!tmpBool)
                            {
                                return false;
                            }
                        }
                    }
                }

                // проверка исключения                       
                if (curRptSpec.filterSpec.excludePatterns != null)
                {
                    // Same latching scan as the include patterns, but here a match rejects the
                    // tag.
                    if (curRptSpec.filterSpec.excludePatterns.Length > 0)
                    {
                        tmpBool = false;
                        curRptSpec.filterSpec.excludePatterns.ToList().ForEach(item =>
                            {
                                if (!tmpBool)
                                    tmpBool = ALTypeInformer.IsTagInTemplate(uniTagEPC, item);

                                if (tmpBool)
                                {
                                }
                            });

                        if (tmpBool)
                        {
                            return false;
                        }
                    }
                }

                if (curRptSpec.filterSpec.extension != null)
                {
                    if (curRptSpec.filterSpec.extension.filterList != null)
                    {
                        // Mirrors the INCLUDE pass above with EXCLUDE entries. Any single match
                        // rejects the tag.
                        if (curRptSpec.filterSpec.extension.filterList.ToList().Any(item => (String.IsNullOrWhiteSpace(item.includeExclude) ? "" : item.includeExclude).ToUpper() == "EXCLUDE"))
                        {
                            tmpBool = false;
                            curRptSpec.filterSpec.extension.filterList.ToList().ForEach(item =>
                            {
                                if (tmpBool)
                                    return;

                                if ((String.IsNullOrWhiteSpace(item.includeExclude) ? "" : item.includeExclude).ToUpper() != "EXCLUDE")
                                    return;

                                if (item.patList == null)
                                    return;

                                if (item.fieldspec == null)
                                    return;

                                if (String.IsNullOrWhiteSpace(item.fieldspec.fieldname))
                                    return;

                                String fieldVal = StandardFieldParser.GetFieldValue(item.fieldspec.fieldname, ref curTI);

                                if (String.IsNullOrWhiteSpace(fieldVal))
                                    return;

                                foreach (string curPat in item.patList)
                                {
                                    if (String.IsNullOrWhiteSpace(curPat))
                                    {
                                        continue;
                                    }

                                    if (StandardFieldParser.IsFormatedField(item.fieldspec.fieldname))
                                    {
                                        tmpBool = ALTypeInformer.IsTagInTemplate(fieldVal, curPat);
                                    }
                                    else
                                    {
                                        if (curPat == fieldVal)
                                            tmpBool = true;
                                    }

                                    if (tmpBool)
                                        return;
                                }
                            });

                            if (tmpBool)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            // The tag passed every filter that is present, including the case where no filterSpec
            // exists at all.
            return true;
        }

        /// <summary>
        /// Drains IncomeData into SpecTagData and into the reports of active specs. A tag goes to a
        /// spec only if the spec lists the tag's reader, and to each of that spec's reportSpecs
        /// whose filter it passes. Called by the worker while it holds the ECSpecList lock.
        /// </summary>
        private void ProcessMsgQueue()
        {
            TAGInfo curTI = null;

            if (IncomeData.Count == 0)
                return;

            String curGrpName = String.Empty;
            ECReports curRpts = null;
            TAGInfo curTI2 = null;
            String MemberDescriptor = String.Empty;
            int picNum = 0;
            DateTime curpicTime = DateTime.Now;

            // Peek tests whether anything is left. The loop ends as soon as the queue is empty.
            while (IncomeData.TryPeek(out curTI))
            {
                picNum++;
                // After every 150 tags the method pauses 20 ms and refreshes lastWorkTime, so a
                // long drain is not taken as a stalled worker by define's 5 second check.
                if (picNum > 150)
                {
                    lastWorkTime = DateTime.Now;
                    System.Threading.Thread.Sleep(20);
                    picNum = 0;
                }
                // Retries until the item seen by TryPeek is removed. This thread is the only
                // consumer in the shown code, so the retry normally succeeds at once.
                while (!IncomeData.TryDequeue(out curTI))
                    System.Threading.Thread.Sleep(20);

                MemberDescriptor = String.Empty;

                // Looks up the existing record for this EPC, so state such as TagReportSet carries
                // over between reads of the same tag.
                SpecTagData.TryGetValue(curTI.EPC, out curTI2);

                if (curTI2 != null)
                {
                    // The stored record takes over from the queued one and only records the reader
                    // from the latest read.
                    curTI2.READER = curTI.READER;
                    curTI = curTI2;

                    // A tag marked DELETIONS at the last emission has been seen again, so it
                    // becomes CURRENT and will not be reported as deleted.
                    if (curTI.TagReportSet == TagSetType.DELETIONS)
                        curTI.TagReportSet = TagSetType.CURRENT;

                }
                else
                {
                    // First sighting since the last emission, or since the tag was removed as a
                    // deletion, so it is reported as an addition.
                    curTI.TagReportSet = TagSetType.ADDITIONS;

                    SpecTagData.TryAdd(curTI.EPC, curTI);
                }

                foreach (SpecProcessingInfo curSpec in ECSpecList)
                {
                    try
                    {
                        // Only Active specs collect tags. Requested, UnRequested and UnDefined
                        // specs are skipped.
                        if (curSpec.State != SpecInfoState.Active)
                        {
                            continue;
                        }


                        // The reader name must appear exactly in the spec's logicalReaders. A tag
                        // from any other reader is ignored for this spec.
                        if (curSpec.SpecInfo.spec.logicalReaders.FirstOrDefault(item => item == curTI.READER) == null)
                        {
                            continue;
                        }

                        if (curSpec.SpecInfo.spec.reportSpecs == null)
                        {
                            continue;
                        }

                        if (curSpec.SpecInfo.spec.reportSpecs.Length == 0)
                        {
                            continue;
                        }

                        curRpts = curSpec.ECReportList;

                        foreach (ECReportSpec curRptSpec in curSpec.SpecInfo.spec.reportSpecs)
                        {
                            // The tag goes only into those reports of this spec whose filters it
                            // passes.
                            if (!IsTagInReport(curRptSpec, curTI))
                            {
                                continue;
                            }

                            AddTagInReport(curSpec, curRptSpec, curTI);
                        }
                    }
                    catch
                    {
                        // Any exception for a spec makes that spec send a notification and leave
                        // the list. The loop breaks because the list just changed, so specs later
                        // in the list miss this tag.
                        curSpec.Notify();
                        ECSpecList.Remove(curSpec);
                        break;
                    }
                }
                // Each drained tag also waits 50 ms, so 100 queued tags take about 5 seconds while
                // the ECSpecList lock is held.
                System.Threading.Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Adds a tag to one named report of a spec. It checks the reportSet rule, works out the
        /// groups from groupSpec patterns, and adds the tag as a member once per group. It fills
        /// the output extension fields and updates groupCount. HasNewInfo is always set when the
        /// report exists; LastChangeTime is refreshed only when a new member is added.
        /// </summary>
        private void AddTagInReport(SpecProcessingInfo curSpec, ECReportSpec curRptSpec, TAGInfo TagToInsert)
        {
            bool SendSuccess = false;
            // список групп, в которые должна быть помещена метка curTag
            List<string> rptGroupName = new List<string>();
            String curGrpName = String.Empty;
            ECReportGroup curGroup = null;
            ECReport curRpt = null;
            String uniTagEPC = null;
            String uniTagPureEPC = null;
            String uniTagHex = null;

            // находим отчет, в который надо добавить тег
            curRpt = ALTypeInformer.GetECReportByName(curSpec.ECReportList, curRptSpec.reportName);
            // The spec has no report with this name, so nothing changes, and HasNewInfo is not set
            // either.
            if (curRpt == null)
                return;

            try
            {
                UniTag uniTag = null;

                // A parse failure is swallowed and leaves the three EPC strings null. Later
                // template checks and output fields then work with null values.
                uniTag = new UniTag(TagToInsert.TAG);
                uniTagEPC = uniTag.getEPC();
                uniTagPureEPC = uniTag.getPureEPC();
                uniTagHex = uniTag.getHEX();
            }
            catch
            {
            }

            // подходит ли метка по признаку удаления / добавления
            if (curRptSpec.reportSet != null)
            {
                if (!String.IsNullOrWhiteSpace(curRptSpec.reportSet.set))
                {
                    // A reportSet of "DELETIONS" accepts only tags marked DELETIONS, and
                    // "ADDITIONS" accepts only ADDITIONS. Any other value, such as "CURRENT",
                    // accepts tags in every state. The comparison is case-sensitive.
                    switch (curRptSpec.reportSet.set)
                    {
                        case "DELETIONS":
                            try
                            {
                                if (TagToInsert.TagReportSet != TagSetType.DELETIONS)
                                    return;
                            }
                            catch
                            {

                            }
                            break;

                        case "ADDITIONS":
                            try
                            {
                                if (TagToInsert.TagReportSet != TagSetType.ADDITIONS)
                                    return;
                            }
                            catch
                            {

                            }
                            break;
                    }
                }
            }

            // определяем список групп, в которую попадает добавляемая метка

            curGrpName = "";
            Boolean grpExists = false;

            if (curRptSpec.groupSpec != null)
            {
                if (curRptSpec.groupSpec.pattern != null)
                {
                    if (curRptSpec.groupSpec.pattern.Length > 0)
                    {
                        // Each non-blank pattern is tried against the full EPC first and the pure
                        // EPC second. A non-blank result marks a match and adds that group name
                        // once. For example, two patterns that both produce group "G1" add "G1"
                        // only once.
                        curRptSpec.groupSpec.pattern.ToList().ForEach(item =>
                        {
                            if (String.IsNullOrWhiteSpace(item))
                                return;

                            curGrpName = ALTypeInformer.GetGroupNameByGroupPattern(item, uniTagEPC);
                            if (String.IsNullOrWhiteSpace(curGrpName))
                                curGrpName = ALTypeInformer.GetGroupNameByGroupPattern(item, uniTagPureEPC);

                            if (String.IsNullOrWhiteSpace(curGrpName))
                                return;

                            grpExists = true;

                            // Duplicate group names from different patterns are not added twice.
                            if (rptGroupName.Contains(curGrpName))
                                return;

                            rptGroupName.Add(curGrpName);
                        });
                    }
                }
            }


            // массив групп не создан
            if (curRpt.group == null)
                curRpt.group = new ECReportGroup[0];


            // указанная группа не найдена
            // добавим метку без группы
            if (!grpExists)
                if (String.IsNullOrWhiteSpace(curGrpName))
                    if (!rptGroupName.Contains(""))
                        rptGroupName.Add("");


            // Places the tag in each collected group. An empty name stands for the unnamed group
            // used when no pattern matched.
            foreach (string rptGroup in rptGroupName)
            {
                // curGrpName keeps the result of the last pattern tried. When it is non-blank, the
                // unnamed entry is skipped.
                if (!String.IsNullOrWhiteSpace(curGrpName))
                    if (String.IsNullOrWhiteSpace(rptGroup))
                    {
                        continue;
                    }

                // pattern в разделе groupSpec не определен - добавим метку без группы
                if (!String.IsNullOrWhiteSpace(rptGroup))
                    if (!ALTypeInformer.IsTagInTemplate(uniTagEPC, rptGroup))
                        if (!ALTypeInformer.IsTagInTemplate(uniTagPureEPC, rptGroup))
                        {
                            // A named group is used only if the tag's EPC or pure EPC also matches
                            // that group name as a template.
                            continue;
                        }

                // Finds the group by name, treating a null or blank groupName the same as the
                // unnamed group.
                curGroup = curRpt.group.FirstOrDefault(item => (String.IsNullOrWhiteSpace(item.groupName) ? "" : item.groupName) == (String.IsNullOrWhiteSpace(rptGroup) ? "" : rptGroup));
                if (curGroup == null)
                {
                    // создадим группу или раздел (если группа без названия)
                    curGroup = new ECReportGroup()
                    {
                        groupName = rptGroup,
                        groupList = new ECReportGroupList(),
                        groupCount = new ECReportGroupCount() { count = 0 }
                    };

                    ECReportGroup[] tmpGroups = curRpt.group;
                    // Array.Resize allocates a new array, so the grown copy must be assigned back
                    // to curRpt.group.
                    Array.Resize(ref tmpGroups, tmpGroups.Length + 1);
                    tmpGroups[tmpGroups.Length - 1] = curGroup;

                    curRpt.group = tmpGroups;
                }

                // Members are keyed by the raw TAG value. A tag already in this group is left
                // unchanged, so each tag appears at most once per group.
                ECReportGroupListMember curMemberField = curGroup.groupList.getMemberField(TagToInsert.TAG);

                if (curMemberField != null)
                {
                    // метка уже в списке -> дополнительных действий не требуется
                    continue;
                }
                else
                {
                    // The output flags below decide which of the three tag forms are written into
                    // the member.
                    curMemberField = new ECReportGroupListMember();

                    // задается формат в теге member
                    if (curRptSpec.output.includeTag)
                    {
                        // Each tag form comes from the UniTag parse above and may be null if that
                        // parse failed.
                        curMemberField.tag = new EPC() { Value = uniTagEPC };
                    }

                    // задается формат в теге member
                    if (curRptSpec.output.includeRawHex)
                    {
                        curMemberField.rawHex = new EPC() { Value = uniTagHex };
                    }

                    // задается формат в теге member
                    if (curRptSpec.output.includeEPC)
                    {
                        curMemberField.epc = new EPC() { Value = uniTagPureEPC };
                    }

                    // добавим сведения о метке
                    curGroup.groupList.addMemberField(TagToInsert.TAG, curMemberField);

                    // Marks that a new member was added, so LastChangeTime is refreshed at the
                    // end. A refreshed LastChangeTime postpones stableSetInterval reports.
                    SendSuccess = true;

                    if (curMemberField != null)
                    {
                        // добавление в member произвольных параметров
                        // extension = { [произвольные параметры] }
                        if (curRptSpec.output.extension != null)
                        {
                            if (curRptSpec.output.extension.fieldList != null)
                            {
                                if (curRptSpec.output.extension.fieldList.Length > 0)
                                {
                                    if (curMemberField.extension == null)
                                        curMemberField.extension = new ECReportGroupListMemberExtension();

                                    if (curMemberField.extension.fieldList == null)
                                        curMemberField.extension.fieldList = new ECReportMemberField[0];

                                    // A new member starts with an empty field list, so its
                                    // extension fields are always filled here.
                                    if (curMemberField.extension.fieldList.Length == 0)
                                    {
                                        List<ECReportMemberField> tmpField = new List<ECReportMemberField>();
                                        Boolean tmpInfoUnitLoaded = false;
                                        InfoUnit tmpInfoUnit = null;
                                        String tmpStr = "";

                                        // A field's value comes from one of several sources. A
                                        // formatted field uses its format string when one is
                                        // given, otherwise its recognized value. Other fields are
                                        // resolved by GetFieldType. UnKnown fields are read by
                                        // reflection from a database-backed InfoUnit.
                                        foreach (ECReportOutputFieldSpec fldSpec in curRptSpec.output.extension.fieldList)
                                        {
                                            if (fldSpec.fieldspec == null)
                                            {
                                                continue;
                                            }

                                            if (String.IsNullOrWhiteSpace(fldSpec.fieldspec.fieldname))
                                            {
                                                continue;
                                            }

                                            if (StandardFieldParser.IsFormatedField(fldSpec.fieldspec.fieldname))
                                            {
                                                if (!String.IsNullOrWhiteSpace(fldSpec.fieldspec.format))
                                                {
                                                    tmpStr = StandardFieldParser.FormatEPC(fldSpec.fieldspec.format, TagToInsert);
                                                }
                                                else
                                                {
                                                    tmpStr = StandardFieldParser.GetRecognazedFieldVatlue(fldSpec.fieldspec.fieldname, ref TagToInsert);
                                                }

                                            }
                                            else
                                            {
                                                switch (StandardFieldParser.GetFieldType(fldSpec.fieldspec.fieldname))
                                                {
                                                    case ALEFieldType.Absolute:
                                                        tmpStr = StandardFieldParser.GetAbsoluteFieldVatlue(fldSpec.fieldspec.fieldname, ref TagToInsert, true);
                                                        break;

                                                    case ALEFieldType.Recognized:
                                                        tmpStr = StandardFieldParser.GetRecognazedFieldVatlue(fldSpec.fieldspec.fieldname, ref TagToInsert);
                                                        break;

                                                    case ALEFieldType.Variable:
                                                        tmpStr = StandardFieldParser.GetVariableFieldValue(fldSpec.fieldspec.fieldname, ref TagToInsert);
                                                        break;

                                                    // The InfoUnit is created at most once per member,
                                                    // with its RFID set to the hex form of the tag, and
                                                    // is shared by all UnKnown fields of that member.
                                                    case ALEFieldType.UnKnown:
                                                        {
                                                            try
                                                            {
                                                                if (!tmpInfoUnitLoaded)
                                                                {
                                                                    tmpInfoUnit = new InfoUnit();
                                                                    tmpInfoUnit.RFID = uniTagHex;

                                                                    tmpInfoUnitLoaded = true;

                                                                }

                                                                // Here break leaves the switch, not the loop. With
                                                                // no stored record, tmpStr is not assigned for this
                                                                // field.
                                                                if (!tmpInfoUnit.isExistedValue)
                                                                    break;

                                                                // Finds a public InfoUnit property whose name
                                                                // exactly matches the field name and takes its value
                                                                // as text.
                                                                PropertyInfo pi = tmpInfoUnit.GetType().GetProperties().FirstOrDefault(item => item.Name == fldSpec.fieldspec.fieldname);
                                                                if (pi != null)
                                                                    tmpStr = pi.GetValue(tmpInfoUnit, null).ToString();


                                                            }
                                                            catch
                                                            {

                                                            }
                                                            break;
                                                        }


                                                }
                                            }

                                            // Fields that resolve to a blank value are left out of
                                            // the member.
                                            if (String.IsNullOrWhiteSpace(tmpStr))
                                                continue;

                                            tmpField.Add(new ECReportMemberField()
                                            {
                                                name = fldSpec.fieldspec.fieldname,
                                                value = tmpStr
                                            });

                                            // Keeps the field list sorted by name after each
                                            // addition, using the culture-sensitive
                                            // String.Compare.
                                            tmpField.Sort(
                                                delegate(ECReportMemberField x, ECReportMemberField y)
                                                {
                                                    return String.Compare(x.name, y.name);
                                                });
                                        }

                                        // A member with no resolvable fields keeps its empty array
                                        // and does not get null.
                                        if (tmpField.Count > 0)
                                            curMemberField.extension.fieldList = tmpField.ToArray();
                                    }

                                }
                            }
                        }
                    }


                    // обновим в группе поле count
                    if (curRptSpec.output.includeCount)
                    {
                        if (curGroup.groupCount == null)
                            curGroup.groupCount = new ECReportGroupCount() { count = 0 };

                        // The count is taken from the group list after the add. For example, the
                        // third distinct tag in a group makes count 3.
                        curGroup.groupCount.count = curGroup.groupList.memberFieldCount;
                    }
                }
            }

            // Only a real addition counts as a change. A tag already present leaves LastChangeTime
            // as it was.
            if (SendSuccess)
                curSpec.LastChangeTime = DateTime.Now;

            // Set on every call that finds the report, even when the tag was already present. With
            // whenDataAvailable this alone triggers an emission.
            curSpec.HasNewInfo = true;

        }

        /// <summary>
        /// Runs just before an emission. It puts into each DELETIONS report every tag still marked
        /// DELETIONS, meaning tags seen before the last emission and not read since, when they pass
        /// that report's filter.
        /// </summary>
        private void InsertDeletedRecords(SpecProcessingInfo curSpec)
        {
            // добавим "умершие" теги с соответствующим признаком через TagReportSet
            if (curSpec == null)
                return;

            // Specs that are UnRequested or UnDefined get no deletion records. This includes a
            // spec that its duration just ended in ProcessECSpec.
            if (curSpec.State != SpecInfoState.Requested && curSpec.State != SpecInfoState.Active)
                return;

            if (curSpec.SpecInfo.spec.reportSpecs == null)
                return;

            if (curSpec.SpecInfo.spec.reportSpecs.Length == 0)
                return;

            foreach (ECReportSpec curRptSpec in curSpec.SpecInfo.spec.reportSpecs)
            {
                // если не определен запрос на удаления
                // если значение в set не определено или отлично от "DELETIONS", то пропускаем
                if (curRptSpec.reportSet == null)
                {
                    continue;
                }
                if (String.IsNullOrWhiteSpace(curRptSpec.reportSet.set))
                {
                    continue;
                }
                // Only an exact "DELETIONS" set asks for deletion records. Other reportSets get
                // nothing from this method.
                if (curRptSpec.reportSet.set != "DELETIONS")
                {
                    continue;
                }


                if (SpecTagData == null)
                {
                    continue;
                }

                // ToList takes a snapshot of the matching records, so the loop iterates over a
                // fixed list of tags while AddTagInReport runs for each.
                SpecTagData.Values
                    .Where(val => val.TagReportSet == TagSetType.DELETIONS).ToList()
                    .ForEach(item =>
                        {
                            if (IsTagInReport(curRptSpec, item))
                                AddTagInReport(curSpec, curRptSpec, item);
                        });
            }
        }

        /// <summary>
        /// Decides for each Active spec whether to emit a report on this tick. Three rules apply:
        /// whenDataAvailable with new data, a repeatPeriod that has elapsed, and a duration that
        /// has elapsed. After an emission it moves every tag in SpecTagData on to its next deletion
        /// state.
        /// </summary>
        private void ProcessECSpec()
        {
            if (ECSpecList.Count == 0)
                return;

            DateTime CurTime = DateTime.Now;

            Boolean SpecIsExecuted = false;
            foreach (SpecProcessingInfo curSpec in ECSpecList)
            {
                // Reset for each spec, so one spec's emission does not trigger another's.
                SpecIsExecuted = false;
                if (curSpec.State != SpecInfoState.Active)
                    continue;

                // Выводить отчет при каждом обновлении набора меток
                if (curSpec.whenDataAvailable)
                {
                    // With whenDataAvailable, any tag added since the last tick makes the spec
                    // Requested and emits at once.
                    if (curSpec.HasNewInfo)
                    {
                        SpecIsExecuted = true;
                        curSpec.LastChangeTime = DateTime.Now;
                        curSpec.State = SpecInfoState.Requested;
                    }
                }

                // При периодическом выводе
                if (curSpec.RepeatPeriod > 0)
                {
                    // Checked only if whenDataAvailable did not already switch the spec to
                    // Requested on this tick.
                    if (curSpec.State == SpecInfoState.Active)
                    {
                        // Times are compared in whole ticks and converted to seconds. For example,
                        // with RepeatPeriod 10 and a cycle start 10.3 s ago, 10.3 >= 10 emits, and
                        // the cycle restarts from this tick.
                        if ((new TimeSpan(CurTime.Ticks - curSpec.ReportCycleStartTime.Ticks).TotalSeconds) >= curSpec.RepeatPeriod)
                        {
                            SpecIsExecuted = true;
                            curSpec.LastChangeTime = DateTime.Now;
                            curSpec.ReportCycleStartTime = CurTime;
                        }
                    }
                }

                if (curSpec.Duration > 0)
                {
                    // Measured from EventCycleStartTime. Reaching it ends the spec's run by
                    // setting UnRequested, whatever the two rules above decided.
                    if ((new TimeSpan(CurTime.Ticks - curSpec.EventCycleStartTime.Ticks).TotalSeconds) >= curSpec.Duration)
                    {
                        curSpec.State = SpecInfoState.UnRequested;
                        curSpec.ReportCycleStartTime = CurTime;
                        curSpec.LastChangeTime = DateTime.Now;

                        SpecIsExecuted = true;
                    }
                }

                if (SpecIsExecuted)
                {
                    // Deletion records go in before the report leaves, so they are part of it. For
                    // a spec just made UnRequested by duration, InsertDeletedRecords adds nothing.
                    this.InsertDeletedRecords(curSpec);

                    // посылка отчета о выполнении подписки
                    if (curSpec.IsImmediate)
                        curSpec.ImmediateReportAvl = true;
                    else
                        curSpec.Notify();

                    TAGInfo TI = null;
                    // First drops the tags that were already marked DELETIONS, because they have
                    // now been reported as gone. It then marks every remaining tag DELETIONS for
                    // the next cycle. For example, if A and B were marked and only A was read
                    // again, B is removed and A becomes DELETIONS again.
                    KeyValuePair<String, TAGInfo> curTag = SpecTagData.Where(item => item.Value.TagReportSet == TagSetType.DELETIONS).FirstOrDefault();
                    // FirstOrDefault on an empty sequence gives a default KeyValuePair whose Value
                    // is null, which ends the loop.
                    while (curTag.Value != null)
                    {
                        SpecTagData.TryRemove(curTag.Key, out TI);
                        curTag = SpecTagData.Where(item => item.Value.TagReportSet == TagSetType.DELETIONS).FirstOrDefault();
                    }
                    // SpecTagData belongs to this instance, not to one spec, so an emission by any
                    // spec resets these marks for every spec.
                    SpecTagData.Values.ToList().ForEach(item =>
                        {
                            item.TagReportSet = TagSetType.DELETIONS;
                        });
                }

                // Reached only for Active specs because of the continue above. New data is counted
                // only until the next tick.
                curSpec.HasNewInfo = false;

            }
        }

        /// <summary>
        /// Moves specs between states on each worker tick. A received start trigger makes a spec
        /// Active, and a stop trigger on an Active spec makes it Requested and emits. A
        /// non-immediate spec with no subscribers becomes UnRequested. An Active spec with no
        /// change for stableSetInterval seconds emits a report without changing state.
        /// </summary>
        private void CheckECSpecStatus()
        {
            if (ECSpecList.Count == 0)
                return;

            DateTime CurTime = DateTime.Now;

            foreach (SpecProcessingInfo curSpec in ECSpecList)
            {
                // Проверка статуса спецификации
                if (curSpec.State == SpecInfoState.UnDefined)
                {

                }
                else if (curSpec.StartTriggerReceived)
                {
                    // A start trigger wins over every other rule on this tick, and the flag is
                    // cleared so it acts only once.
                    curSpec.LastChangeTime = DateTime.Now;
                    curSpec.State = SpecInfoState.Active;
                    curSpec.StartTriggerReceived = false;
                }
                else
                {
                    if (curSpec.State == SpecInfoState.Active)
                    {
                        if (curSpec.StopTriggerReceived)
                        {
                            // A stop trigger ends collection and sends the report now: immediate
                            // specs set ImmediateReportAvl, the rest notify their subscribers.
                            curSpec.State = SpecInfoState.Requested;
                            if (curSpec.IsImmediate)
                                curSpec.ImmediateReportAvl = true;
                            else
                                curSpec.Notify();

                            curSpec.StopTriggerReceived = false;

                            // Skips the subscriber and stable-set checks for a spec that just
                            // stopped on this tick.
                            continue;
                        }
                    }

                    // Without subscribers a non-immediate spec stops collecting. Immediate specs
                    // keep running, because poll and immediate collect their results directly.
                    if (curSpec.SubscribersList.Count == 0)
                        if (!curSpec.IsImmediate)
                            curSpec.State = SpecInfoState.UnRequested;


                    // отправка отчета при отсутствии изменений в зоне считывания в течение
                    // curSpec.stableSetInterval, если выполнениие спецификации уже запущено
                    long stableSetInterval = 0;
                    try
                    {
                        // A failure reading the interval is treated as 0, which turns off the
                        // stable-set rule for this spec.
                        stableSetInterval = curSpec.StableSetInterval;
                    }
                    catch
                    {
                    }

                    if (stableSetInterval > 0)
                    {
                        if (curSpec.State == SpecInfoState.Active)
                        {
                            // For example, with stableSetInterval 3 and the last change 3.2 s ago,
                            // 3.2 >= 3 emits. Any new member or state change refreshes
                            // LastChangeTime and restarts this wait.
                            if ((new TimeSpan(CurTime.Ticks - curSpec.LastChangeTime.Ticks).TotalSeconds) >= stableSetInterval)
                            {
                                if (curSpec.IsImmediate)
                                {
                                    curSpec.ImmediateReportAvl = true;
                                }
                                else
                                {
                                    curSpec.Notify();
                                }
                            }
                            else
                            {
                            }
                        }
                        else
                        {
                        }
                    }
                    else
                    {
                    }

                }
            }
        }

        #region Методы определения параметров подписок

        // -- Операции определения параметров подписок --
        public defineResponse define(Define request)
        {
            // This overload takes a Define directly and only returns an empty response. Real
            // validation and registration happen in the defineRequest overload.
            return new defineResponse();
        }

        /// <summary>
        /// Validates a spec request and registers it as a new SpecProcessingInfo. It checks the
        /// name, readers, boundary and stop conditions, triggers, report names and patterns, and
        /// output and group field names. Every rejection is an Exception whose message comes from
        /// GenErrorMessage with the error kind, such as ECSpecValidationException or
        /// DuplicateNameException. immediate also calls it with a generated name.
        /// </summary>
        public defineResponse define(defineRequest request)
        {
            // нельзя отдать http 200 без результата - в этом случае нет возможности восстановить sequence поверженного -защитой  
            // от дурака, а нескольких параллельно протекающих - многопоточностью
            defineResponse result = new defineResponse();

            // Удаление в процессе откатов неопределенных подписок (при исключениях на очередной итерации define)
            lock (ECSpecList)
            {
                // Removes and undefines specs whose SpecInfo is null before anything else. That
                // also lets the duplicate-name check below read item.SpecInfo.specName for every
                // entry.
                SpecProcessingInfo curUndefSp = ECSpecList.Where(item => item.SpecInfo == null).FirstOrDefault();
                while (curUndefSp != null)
                {
                    ECSpecList.Remove(curUndefSp);
                    curUndefSp.UnDefine();
                    curUndefSp = ECSpecList.Where(item => item.SpecInfo == null).FirstOrDefault();
                }
            }

            // Запуск фонового процесса мониторинга при первой удаленной подписке
            if (BackgroundProcessing != null)
            {
                // The timer exists but the worker has not started a pass in over 5 seconds, so
                // processing is restarted.
                if (DateTime.Now.CompareTo(lastWorkTime.AddSeconds(5)) > 0)
                    Start();
            }
            else
                Start();

            String tmpString = String.Empty;
            Boolean tmpBool = false;

            Boolean stopConditionDefied = false;
            List<string> tmpStringList = new List<string>();
            List<string> curSubscriptions = new List<string>();

            if (request == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("ECSpecValidationException", "Параметры операции не определены"));


            #region Проверка спецификации

            if (request.Define == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("ECSpecValidationException", "Параметры операции не определены"));

            if (String.IsNullOrWhiteSpace(request.Define.specName))
                throw new Exception(ALTypeInformer.GenErrorMessage("ECSpecValidationException", "Параметры операции не определены"));

            if (request.Define.spec == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("ECSpecValidationException", "Параметры операции не определены"));

            // Spec names must be unique across the static list, so two instances cannot define the
            // same name either.
            if (ECSpecList.FirstOrDefault(item => item.SpecInfo.specName == request.Define.specName) != null)
                throw new Exception(ALTypeInformer.GenErrorMessage("DuplicateNameException", "Параметр \"ECSpec\" с названием \"" + request.Define.specName + "\" уже определен"));

            // specName：Внутренний идентификатор спецификации (наименование)
            if (!ALTypeInformer.IsNameValid("specName", request.Define.specName, out tmpString))
                throw new Exception(tmpString);

            // ## Проверка логических считывателей

            if (request.Define.spec.logicalReaders == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("ECSpecValidationException", "Список \"logicalReaders\" не определен"));

            if (request.Define.spec.logicalReaders.Length == 0)
                throw new Exception(ALTypeInformer.GenErrorMessage("ECSpecValidationException", "Список \"logicalReaders\" не определен"));

            // Проверка логических считывателей
            tmpBool = true;
            // Checks every reader name. tmpBool latches the first failure, and its message in
            // tmpString becomes the exception text.
            request.Define.spec.logicalReaders.ToList().ForEach(item =>
            {
                if (!tmpBool) return;
                tmpBool = ALTypeInformer.IsNameValid("logicalReader", item, out tmpString);
                if (!tmpBool)
                {
                }
            });

            if (!tmpBool)
                throw new Exception(tmpString);

            // Добавление списка считывателей в список необходимых для работы

            try
            {
                // Readers are added to Subscriptions at this point, before the boundary and report
                // checks below. A request rejected later has still registered its reader names.
                if (request.Define.spec.logicalReaders != null)
                {
                    request.Define.spec.logicalReaders.ToList().ForEach(item =>
                    {
                        // The update function returns the existing value, so a name already
                        // present keeps its entry.
                        Subscriptions.AddOrUpdate(item, 0, (exKey, exVal) => { return exVal; });
                        curSubscriptions.Add(item);
                    });
                }
            }
            catch
            {
            }

            #endregion

            #region ## boundarySpec - Условия остановки выполнения определения подписки

            // Проверка границ выполнения ecspecboundary
            if (request.Define.spec.boundarySpec == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("ECSpecValidationException", "\"boundarySpec\" не определен"));


            // A negative duration is rejected. A positive one counts as a stop condition, and zero
            // counts as none.
            if (request.Define.spec.boundarySpec.duration != null)
            {
                if (request.Define.spec.boundarySpec.duration.Value < 0)
                    throw new Exception(ALTypeInformer.GenErrorMessage("ECSpecValidationException", "\"boundarySpec.duration\" не может быть меньше 0"));

                if (request.Define.spec.boundarySpec.duration.Value > 0)
                    stopConditionDefied = true;
            }

            // stableSetInterval follows the same rule: negative is rejected, and positive counts
            // as a stop condition.
            if (request.Define.spec.boundarySpec.stableSetInterval != null)
            {
                if (request.Define.spec.boundarySpec.stableSetInterval.Value < 0)
                    throw new Exception(ALTypeInformer.GenErrorMessage("ECSpecValidationException", "\"boundarySpec.stableSetInterval\" не может быть меньше 0"));

                if (request.Define.spec.boundarySpec.stableSetInterval.Value > 0)
                    stopConditionDefied = true;
            }

            // repeatPeriod only controls when reports repeat, so it is range-checked but never
            // counts as a stop condition.
            if (request.Define.spec.boundarySpec.repeatPeriod != null)
                if (request.Define.spec.boundarySpec.repeatPeriod.Value < 0)
                    throw new Exception(ALTypeInformer.GenErrorMessage("ECSpecValidationException", "\"boundarySpec.repeatPeriod\" не может быть меньше 0"));

            // проверка признака начала считывания
            tmpStringList.Clear();

            // Start triggers come from the single startTrigger field and from the optional
            // extension list. Both are validated together.
            if (!String.IsNullOrWhiteSpace(request.Define.spec.boundarySpec.startTrigger))
                tmpStringList.Add(request.Define.spec.boundarySpec.startTrigger);

            try
            {
                if (request.Define.spec.boundarySpec.extension != null)
                    if (request.Define.spec.boundarySpec.extension.startTriggerList != null)
                        tmpStringList.AddRange(request.Define.spec.boundarySpec.extension.startTriggerList);
            }
            catch
            {
            }

            if (tmpStringList.Count > 0)
            {
                tmpBool = true;
                // Each trigger must pass name validation and then binding validation. The first
                // failure's message is kept.
                tmpStringList.ForEach(item =>
                {
                    if (!tmpBool) return;
                    tmpBool = ALTypeInformer.IsNameValid("startTrigger", item, out tmpString);
                    if (!tmpBool)
                        return;

                    tmpBool = ALTypeInformer.IsBindingValid("startTrigger", item, "ECSpecValidationException", out tmpString);
                    if (!tmpBool)
                    {
                    }
                });

                if (!tmpBool)
                    throw new Exception(tmpString);
            }

            // проверка признака конца считывания
            tmpStringList.Clear();

            if (!String.IsNullOrWhiteSpace(request.Define.spec.boundarySpec.stopTrigger))
                tmpStringList.Add(request.Define.spec.boundarySpec.stopTrigger);

            try
            {
                // When extension or its stopTriggerList is null, the resulting exception is
                // caught, so only the single stopTrigger field is checked.
                tmpStringList.AddRange(request.Define.spec.boundarySpec.extension.stopTriggerList);
            }
            catch
            {
            }

            if (tmpStringList.Count > 0)
            {
                tmpBool = true;
                tmpStringList.ForEach(item =>
                {
                    if (!tmpBool) return;
                    tmpBool = ALTypeInformer.IsNameValid("stopTrigger", item, out tmpString);
                    if (!tmpBool)
                        return;

                    tmpBool = ALTypeInformer.IsBindingValid("stopTrigger", item, "ECSpecValidationException", out tmpString);
                    if (!tmpBool)
                        return;

                    // Any valid stop trigger is enough to count as a stop condition.
                    stopConditionDefied = true;
                });

                if (!tmpBool)
                    throw new Exception(tmpString);
            }




            // Проверка признака ECSpec.whenDataAvailable, который также определяет условия остановки 
            // выполнения подписки. Если ECSpec.whenDataAvailable определен true, то отчет будет 
            // выведен по первому считыванию метки.
            // Если это условие не определено, далее ищем параметр duration в ECSpec.BoundarySpec.
            // Если признак всё-таки неопределен, проверяем параметр stableSetInterval в ECSpec.BoundarySpec.

            tmpBool = false;

            // whenDataAvailable counts as a stop condition. Without it, a positive duration or a
            // given duration unit sets tmpBool, and then stableSetInterval is not looked at here.
            if (request.Define.spec.boundarySpec.extension != null)
            {
                if (!request.Define.spec.boundarySpec.extension.whenDataAvailable)
                {
                    tmpBool = false;
                    if (request.Define.spec.boundarySpec.duration != null)
                    {
                        if (request.Define.spec.boundarySpec.duration.Value > 0)
                        {
                            tmpBool = true;
                            stopConditionDefied = true;
                        }

                        if (!String.IsNullOrWhiteSpace(request.Define.spec.boundarySpec.duration.unit))
                            tmpBool = true;
                    }
                }
                else
                {
                    tmpBool = true;
                    stopConditionDefied = true;
                }
            }

            // Positive values for duration and stableSetInterval were already counted above, so
            // this block does not change the outcome for them.
            if (!tmpBool)
            {
                if (request.Define.spec.boundarySpec.stableSetInterval != null)
                {
                    if (request.Define.spec.boundarySpec.stableSetInterval.Value > 0)
                    {
                        tmpBool = true;
                        stopConditionDefied = true;
                    }

                    if (!String.IsNullOrWhiteSpace(request.Define.spec.boundarySpec.stableSetInterval.unit))
                        tmpBool = true;
                }
            }

            // For example, a spec with only repeatPeriod 5, with no duration, stableSetInterval,
            // stop trigger or whenDataAvailable, is rejected here.
            if (!stopConditionDefied)
                throw new Exception(ALTypeInformer.GenErrorMessage("ECSpecValidationException", "Не определены условия остановки"));

            #endregion

            #region  ### reportSpecs - "Определения" формируемых в результате выполения запроса отчетов

            // проверка формирования "Определений отчетов"
            if (request.Define.spec.reportSpecs == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("ECSpecValidationException", "\"reportSpecs\" не определен"));

            // A spec must produce at least one report. Both a null and an empty reportSpecs are
            // rejected.
            if (request.Define.spec.reportSpecs.Length == 0)
                throw new Exception(ALTypeInformer.GenErrorMessage("ECSpecValidationException", "\"reportSpecs\" не определен"));

            // reportName - Уникальность определения "Определения отчетов"
            tmpBool = true;
            // Every reportName must pass the same name validation as the spec name.
            request.Define.spec.reportSpecs.ToList().ForEach(item =>
            {
                if (!tmpBool) return;
                tmpBool = ALTypeInformer.IsNameValid("reportName", item.reportName, out tmpString);
                if (!tmpBool)
                {
                }
            });

            if (!tmpBool)
                throw new Exception(tmpString);

            tmpStringList.Clear();
            tmpString = String.Empty;
            tmpBool = true;
            // reportName must be unique within the spec, using an exact, case-sensitive
            // comparison. For example, "R1" twice is rejected, but "R1" and "r1" are both
            // accepted.
            request.Define.spec.reportSpecs.ToList().ForEach(item =>
            {
                if (tmpStringList.Any(val => val == item.reportName))
                {
                    tmpBool = false;
                    tmpString = ALTypeInformer.GenErrorMessage("ECSpecValidationException", "\"reportSpecs\" - Определено несколько экземпляров \"reportSpec\" с одинаковыми \"reportName\" = \"" + item.reportName + "\"");
                }
                else
                {
                    tmpStringList.Add(item.reportName);
                }

                if (!tmpBool)
                {
                }
            });

            if (!tmpBool)
                throw new Exception(tmpString);


            // filterSpec:includePatterns - Шаблоны для включения
            // Шаблоны в нотации "Standard Gen2 Filter Pattern Language"
            tmpBool = true;
            tmpString = String.Empty;
            // Include patterns are checked with IsTagFilterValid. A report without filterSpec or
            // includePatterns throws inside the try and is treated as valid.
            request.Define.spec.reportSpecs.ToList().ForEach(item =>
            {
                if (!tmpBool) return;
                try
                {
                    item.filterSpec.includePatterns.ToList().ForEach(val =>
                    {
                        if (!tmpBool) return;
                        tmpBool = ALTypeInformer.IsTagFilterValid("includePatterns", val, out tmpString);
                        if (!tmpBool)
                        {
                        }
                    });
                }
                catch
                {
                    tmpBool = true;
                }

                if (!tmpBool)
                {
                }
            });

            if (!tmpBool)
                throw new Exception(tmpString);


            // filterSpec:excludePatterns - Шаблоны для исключения
            // Шаблоны в нотации "Standard Gen2 Filter Pattern Language"
            tmpBool = true;
            tmpString = String.Empty;
            // Same check for excludePatterns. A missing filterSpec or list is again treated as
            // valid.
            request.Define.spec.reportSpecs.ToList().ForEach(item =>
            {
                if (!tmpBool) return;
                try
                {
                    item.filterSpec.excludePatterns.ToList().ForEach(val =>
                    {
                        if (!tmpBool) return;
                        tmpBool = ALTypeInformer.IsTagFilterValid("excludePatterns", val, out tmpString);
                        if (!tmpBool)
                        {
                        }
                    });
                }
                catch
                {
                    tmpBool = true;
                }

                if (!tmpBool)
                {
                }
            });

            if (!tmpBool)
                throw new Exception(tmpString);



            // output.fieldList.fieldname - Дополнительные поля, выводимые в результате выполнения запроса
            request.Define.spec.reportSpecs.ToList().ForEach(item =>
            {
                if (!tmpBool) return;
                // Cleared for each report, so output field names must be unique within one report
                // but may repeat across reports.
                tmpStringList.Clear();
                try
                {
                    // A report without output.extension.fieldList throws here and is treated as
                    // having no fields to check.
                    item.output.extension.fieldList.ToList().ForEach(val =>
                    {
                        if (!tmpBool) return;
                        if (!String.IsNullOrWhiteSpace(val.fieldspec.fieldname))
                        {
                            tmpBool = ALTypeInformer.IsNameValid("output.fieldspec.fieldname", val.fieldspec.fieldname, out tmpString);
                            if (!tmpBool)
                                return;

                            // For example, a report that asks twice for the same fieldname is
                            // rejected with the report's name in the message.
                            if (tmpStringList.Contains(val.fieldspec.fieldname))
                            {
                                tmpBool = false;
                                tmpString = ALTypeInformer.GenErrorMessage("ECSpecValidationException", "\"output\" " + item.reportName + "- Определено несколько экземпляров \"fieldspec\" с одинаковыми \"fieldname\" = \"" + val.fieldspec.fieldname + "\"");
                            }
                            else
                            {
                                tmpStringList.Add(val.fieldspec.fieldname);
                            }
                        }
                    });
                }
                catch
                {
                    tmpBool = true;
                }

                if (tmpBool)
                {
                }
            });

            if (!tmpBool)
                throw new Exception(tmpString);



            // groupSpec.extension.fieldspec.fieldname - Дополнительное поле, по значениям которых группируются данные при выводе
            tmpBool = true;
            tmpString = String.Empty;
            try
            {
                // Validates each report's groupSpec.extension.fieldspec.fieldname. A missing link
                // in that chain throws, and the catch treats that as valid.
                request.Define.spec.reportSpecs.ToList().ForEach(item =>
                {
                    if (!tmpBool) return;
                    // Шаблоны в нотации "Standard Gen2 Filter Pattern Language"
                    tmpBool = ALTypeInformer.IsNameValid("groupSpec.extension.fieldspec.fieldname", item.groupSpec.extension.fieldspec.fieldname, out tmpString);
                    if (!tmpBool)
                    {
                    }
                });
            }
            catch
            {
                tmpBool = true;
            }

            if (!tmpBool)
                throw new Exception(tmpString);

            #endregion

            // Создание подписки
            SpecProcessingInfo newSp;
            try
            {
                // The spec is added to the list only after Define succeeds. A failure is wrapped
                // as ImplementationException and nothing is added.
                newSp = new SpecProcessingInfo(dlgExecServerCommand);

                newSp.Define(request.Define);

                // Taken under the lock, so the worker never sees the list half changed.
                lock (ECSpecList) ECSpecList.Add(newSp);
            }
            catch (Exception exc)
            {
                throw new Exception(ALTypeInformer.GenErrorMessage("ImplementationException", exc.Message));
            }

            // Success returns an empty response with no payload.
            return result;
        }

        /// <summary>
        /// Looks up the spec by SpecName, calls UnDefine on it, then removes it from the list under
        /// the lock. An unknown name raises NoSuchNameException.
        /// </summary>
        public undefineResponse undefine(undefineRequest request)
        {
            if (request == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            if (request.Undefine == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            if (String.IsNullOrWhiteSpace(request.Undefine.specName))
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            SpecProcessingInfo curSp = ECSpecList.FirstOrDefault(item => item.SpecName == request.Undefine.specName);
            if (curSp == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "\"SpecInfo\" с названием \"" + request.Undefine.specName + "\" не найден"));

            try
            {
                curSp.UnDefine();
                // UnDefine runs before removal, so the spec is still in the list while it is torn
                // down.
                lock (ECSpecList) ECSpecList.Remove(curSp);
            }
            catch (Exception exc)
            {
                throw new Exception(ALTypeInformer.GenErrorMessage("ImplementationException", exc.Message));
            }

            undefineResponse result = new undefineResponse() { VoidHolder = new VoidHolder() };

            return result;
        }

        public getECSpecResponse getECSpec(getECSpecRequest request)
        {
            if (request == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            if (request.GetECSpec == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            if (String.IsNullOrWhiteSpace(request.GetECSpec.specName))
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            SpecProcessingInfo curSp = ECSpecList.FirstOrDefault(item => item.SpecName == request.GetECSpec.specName);
            if (curSp == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "\"SpecInfo\" с названием \"" + request.GetECSpec.specName + "\" не найден"));

            // Returns the stored spec object that was defined, not a copy made here.
            getECSpecResponse result = new getECSpecResponse() { GetECSpecResult = curSp.SpecInfo.spec };

            return result;

        }

        public getECSpecNamesResponse getECSpecNames(getECSpecNamesRequest request)
        {
            List<string> curNames = new List<string>();

            try
            {
                // Names are listed in the order the specs were defined. An empty list gives an
                // empty array.
                curNames = ECSpecList.Select(item => item.SpecName).ToList();
            }
            catch (Exception exc)
            {
                throw new Exception(ALTypeInformer.GenErrorMessage("ImplementationException", exc.Message));
            }


            getECSpecNamesResponse result = new getECSpecNamesResponse() { GetECSpecNamesResult = curNames.ToArray() };

            return result;

        }

        #endregion

        /// <summary>
        /// Adds a notification URI to an existing spec. The URI must pass binding validation, or
        /// InvalidURIException is raised. Registering the same URI twice raises
        /// DuplicateSubscriptionException.
        /// </summary>
        public subscribeResponse subscribe(subscribeRequest request)
        {
            String tmpString = "";

            if (request == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            if (request.Subscribe == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            if (String.IsNullOrWhiteSpace(request.Subscribe.specName))
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            SpecProcessingInfo curSp = ECSpecList.FirstOrDefault(item => item.SpecName == request.Subscribe.specName);
            if (curSp == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "\"SpecInfo\" с названием \"" + request.Subscribe.specName + "\" не найден"));

            if (!ALTypeInformer.IsBindingValid("request.Subscribe.notificationURI", request.Subscribe.notificationURI, "InvalidURIException", out tmpString))
                throw new Exception(tmpString);


            // URIs are compared with exact string equality, so addresses that differ only in case
            // count as different subscribers.
            SubscriberInfo Subscriber = curSp.SubscribersList.FirstOrDefault(item => item.NotificationURI == request.Subscribe.notificationURI);
            if (Subscriber != null)
                throw new Exception(ALTypeInformer.GenErrorMessage("DuplicateSubscriptionException", "Получатель отчета с адресом \"" + request.Subscribe.notificationURI + "\" уже зарегистрирован"));

            try
            {
                // Refreshing LastChangeTime makes the stableSetInterval wait start from the moment
                // of subscription.
                curSp.LastChangeTime = DateTime.Now;
                curSp.Subscribe(new SubscriberInfo() { NotificationURI = request.Subscribe.notificationURI, SpecInfo = curSp.SpecInfo.spec });
            }
            catch (Exception exc)
            {
                throw new Exception(ALTypeInformer.GenErrorMessage("ImplementationException", exc.Message));
            }

            subscribeResponse result = new subscribeResponse() { VoidHolder = new VoidHolder() };

            return result;
        }

        /// <summary>
        /// Removes one notification URI from a spec. It raises NoSuchSubscriberException when the
        /// URI is not registered for that spec.
        /// </summary>
        public unsubscribeResponse unsubscribe(unsubscribeRequest request)
        {
            String tmpString = "";

            if (request == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            if (request.Unsubscribe == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            if (String.IsNullOrWhiteSpace(request.Unsubscribe.specName))
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            SpecProcessingInfo curSp = ECSpecList.FirstOrDefault(item => item.SpecName == request.Unsubscribe.specName);
            if (curSp == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "\"SpecInfo\" с названием \"" + request.Unsubscribe.specName + "\" не найден"));

            if (!ALTypeInformer.IsBindingValid("request.Subscribe.notificationURI", request.Unsubscribe.notificationURI, "InvalidURIException", out tmpString))
                throw new Exception(tmpString);


            SubscriberInfo Subscriber = curSp.SubscribersList.FirstOrDefault(item => item.NotificationURI == request.Unsubscribe.notificationURI);
            if (Subscriber == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchSubscriberException", "Получатель отчета с адресом \"" + request.Unsubscribe.notificationURI + "\" не найден"));

            try
            {
                curSp.UnSubscribe(request.Unsubscribe.notificationURI);
            }
            catch (Exception exc)
            {
                throw new Exception(ALTypeInformer.GenErrorMessage("ImplementationException", exc.Message));
            }

            unsubscribeResponse result = new unsubscribeResponse() { VoidHolder = new VoidHolder() };

            return result;
        }


        /// <summary>
        /// Runs the spec on demand and waits for the result. The spec is flagged immediate so tags
        /// are accepted and its emission sets ImmediateReportAvl instead of notifying. The call
        /// then blocks for up to 60 seconds, checking every 100 ms, and returns the spec's reports
        /// before clearing them.
        /// </summary>
        public pollResponse poll(pollRequest request)
        {
            if (request == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            if (request.Poll == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            if (String.IsNullOrWhiteSpace(request.Poll.specName))
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            SpecProcessingInfo curSp = ECSpecList.FirstOrDefault(item => item.SpecName == request.Poll.specName);
            if (curSp == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "\"SpecInfo\" с названием \"" + request.Poll.specName + "\" не найден"));

            try
            {
                // IsImmediate makes HasActiveSpec true, so DoEvent stores reads even if no other
                // spec is active.
                curSp.IsImmediate = true;
                // Cleared before Poll, so a flag left from an earlier run cannot end the wait
                // below early.
                curSp.ImmediateReportAvl = false;
                curSp.LastChangeTime = DateTime.Now;

                curSp.Poll();
            }
            catch (Exception exc)
            {
                throw new Exception(ALTypeInformer.GenErrorMessage("ImplementationException", exc.Message));
            }

            DateTime tmpStart = DateTime.Now;
            while (!curSp.ImmediateReportAvl)
            {
                // After 60 seconds the loop stops waiting and the reports collected so far are
                // returned anyway.
                if (DateTime.Now.CompareTo(tmpStart.AddSeconds(60)) >= 0)
                    break;

                System.Threading.Thread.Sleep(100);
            }

            pollResponse result = new pollResponse();

            result.PollResult = curSp.ECReportList;

            // From here on, emissions for this spec go back to notifying subscribers.
            curSp.IsImmediate = false;

            curSp.ClearReports();

            return result;
        }

        /// <summary>
        /// Runs a spec once without keeping it. It defines a temporary spec under a fresh GUID name
        /// through define, polls it, and waits up to 60 seconds for ImmediateReportAvl. It then
        /// returns the collected reports and undefines the spec. A null request returns an empty
        /// ECReports.
        /// </summary>
        public immediateResponse immediate(immediateRequest request)
        {
            ECReports result = new ECReports();

            // The GUID name cannot collide with a client-chosen name, so define's duplicate-name
            // check passes.
            String imSpecName = Guid.NewGuid().ToString();

            // нельзя отдать http 200 без результата - в этом случае нет возможности восстановить sequence поверженного -защитой  
            // от дурака, а нескольких параллельно протекающих - многопоточностью

            // Удаление в процессе откатов неопределенных подписок (при исключениях на очередной итерации immediate)
            lock (ECSpecList)
            {
                // Same cleanup of specs with null SpecInfo as at the start of define.
                SpecProcessingInfo curUndefSp = ECSpecList.Where(item => item.SpecInfo == null).FirstOrDefault();
                while (curUndefSp != null)
                {
                    ECSpecList.Remove(curUndefSp);
                    curUndefSp.UnDefine();
                    curUndefSp = ECSpecList.Where(item => item.SpecInfo == null).FirstOrDefault();
                }
            }

            List<string> curSubscriptions = new List<string>();

            if (request == null)
                return new immediateResponse() { ImmediateResult = result };

            Define defParams = new Define();
            defParams.spec = request.Immediate.spec;
            defParams.specName = imSpecName;

            defineRequest defReq = new defineRequest();
            defReq.Define = defParams;

            try
            {
                // Validation errors from define propagate out through the catch below, after any
                // partly registered temporary spec is removed.
                define(defReq);

                SpecProcessingInfo curSp = ECSpecList.FirstOrDefault(item => item.SpecName == imSpecName);
                if (curSp != null)
                {
                    curSp.IsImmediate = true;
                    curSp.ImmediateReportAvl = false;

                    try
                    {
                        // define has already registered these readers. AddOrUpdate keeps the
                        // existing entries, so repeating the call changes nothing.
                        if (request.Immediate.spec.logicalReaders != null)
                        {
                            request.Immediate.spec.logicalReaders.ToList().ForEach(item =>
                            {
                                Subscriptions.AddOrUpdate(item, 0, (exKey, exVal) => { return exVal; });
                                curSubscriptions.Add(item);
                            });
                        }
                    }
                    catch
                    {
                    }

                    curSp.Poll();

                    DateTime tmpStart = DateTime.Now;
                    // Same 60 second wait, checked every 100 ms, as in poll.
                    while (!curSp.ImmediateReportAvl)
                    {
                        if (DateTime.Now.CompareTo(tmpStart.AddSeconds(60)) >= 0)
                            break;

                        System.Threading.Thread.Sleep(100);
                    }

                    result = curSp.ECReportList;


                    // The temporary spec is always removed once its reports are taken, so it never
                    // shows up in getECSpecNames afterwards.
                    curSp.UnDefine();
                    lock (ECSpecList) ECSpecList.Remove(curSp);

                }

            }
            catch
            {
                // On failure, the temporary spec is removed if it was created, and the original
                // exception is rethrown unchanged.
                SpecProcessingInfo curIrregularSp = ECSpecList.FirstOrDefault(item => item.SpecName == imSpecName);
                if (curIrregularSp != null)
                {
                    curIrregularSp.UnDefine();
                    lock (ECSpecList) ECSpecList.Remove(curIrregularSp);
                }

                throw;
            }



            return new immediateResponse() { ImmediateResult = result };
        }


        /// <summary>
        /// Lists the notification URIs of one spec in subscription order. Unknown or missing spec
        /// names raise NoSuchNameException.
        /// </summary>
        public getSubscribersResponse getSubscribers(getSubscribersRequest request)
        {
            List<string> curNames = new List<string>();

            if (request == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            if (request.GetSubscribers == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            if (String.IsNullOrWhiteSpace(request.GetSubscribers.specName))
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "Не определены параметры подписки"));

            SpecProcessingInfo curSp = ECSpecList.FirstOrDefault(item => item.SpecName == request.GetSubscribers.specName);
            if (curSp == null)
                throw new Exception(ALTypeInformer.GenErrorMessage("NoSuchNameException", "\"SpecInfo\" с названием \"" + request.GetSubscribers.specName + "\" не найден"));

            try
            {
                curNames = curSp.SubscribersList.Select(item => item.NotificationURI).ToList();
            }
            catch (Exception exc)
            {
                throw new Exception(ALTypeInformer.GenErrorMessage("ImplementationException", exc.Message));
            }

            getSubscribersResponse result = new getSubscribersResponse() { GetSubscribersResult = curNames.ToArray() };

            return result;
        }

        public getStandardVersionResponse getStandardVersion(getStandardVersionRequest request)
        {
            // Returns the fixed standard version string.
            return new getStandardVersionResponse() { GetStandardVersionResult = STANDARD_VERSION };
        }

        public getVendorVersionResponse getVendorVersion(getVendorVersionRequest request)
        {
            // Returns the fixed vendor version string.
            return new getVendorVersionResponse() { GetVendorVersionResult = VENDOR_VERSION };
        }
    }
}
