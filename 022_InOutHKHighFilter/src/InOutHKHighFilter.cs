/*
 * Debounces RFID tag reads per reader and publishes entry and exit events to the server agent.
 * OnEvent admits tag reads whose signal level is enabled for the reader and records each
 * reader/tag pair as one row in an in-memory table. When direction checking is on, it also lets
 * GPI input events give IN or OUT to rows still marked ND. A background thread started by the
 * constructor polls that table every 100 ms, publishes a row once it meets the reader's
 * observation time and count, and drops rows that stop being read, optionally publishing an exit
 * event. Both threads share the table and hold lockObj around every access; GetTags reads it under
 * the same lock.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using CommonClasses;
using CommonFilter;
using MELMERO.CommunicationClient.Interfaces;

namespace InOutHKHighFilter
{
    /// <summary>
    /// Every behaviour switch is read per reader through GetConfigParameter with a string default,
    /// so each reader can have its own observation time, count, direction mode and publication
    /// flags.
    /// </summary>
    public class InOutHKHighFilter : Filter
    {
        /// <summary>
        /// Milliseconds between RefreshParam calls in the polling loop; zero or less turns periodic
        /// refresh off. It is static, so all instances share it.
        /// </summary>
        private static int _refreshPeriod;
        /// <summary>
        /// One row per reader/tag pair, written by OnEvent and by the polling thread; every read or
        /// write must hold lockObj.
        /// </summary>
        internal readonly DataTable Tags;
        /// <summary>
        /// Runs CheckData for the life of the process; as a background thread it does not keep the
        /// process alive.
        /// </summary>
        internal readonly Thread Thread;
        /// <summary>
        /// First gate of SaveDebugInfo: when false, no debug text is written whatever the
        /// per-reader settings say.
        /// </summary>
        private static bool _isDebugMode;
        /// <summary>
        /// Minimum row lifetime in milliseconds; CheckData removes a row only after the larger of
        /// this and ObservationTime, times TriggerResetRate, has passed.
        /// </summary>
        private static int _timeOut = 1500;
        /// <summary>
        /// Start of the current refresh period; static, so all instances share one schedule.
        /// </summary>
        private static DateTime _lastRefreshTime = DateTime.Now;
        // the per-reader signal switches (<Reader>_<signal>) among the parameters the base Filter keeps
        private static System.Collections.Concurrent.ConcurrentDictionary<string, string> InOutHKHighFilterParameters { get { return FilterParameters.GetOrAdd(FilterParameter.FilterType.InOutHKHigh, type => new System.Collections.Concurrent.ConcurrentDictionary<string, string>()); } }
        /// <summary>
        /// Tells the base Filter which filter type this instance is; the same value keys
        /// InOutHKHighFilterParameters.
        /// </summary>
        protected override FilterParameter.FilterType FilterInstanceType
        {
            get
            {
                return FilterParameter.FilterType.InOutHKHigh;
            }
        }

        /// <summary>
        /// Guards Tags. Monitor is reentrant, so the nested lock blocks in OnEvent and CheckData,
        /// taken while this thread already holds it, do not block.
        /// </summary>
        private readonly object lockObj = new object();

        public InOutHKHighFilter()
            : base("InOutHKHighFilter")
        {
            // Parameters are loaded before the polling thread starts, so its first pass already
            // sees them.
            RefreshParam();

            Log.Write("Для фильтра [" + Topic + "] установлено время ожидания = " + _timeOut + " миллисекунд.",
                      EventLogEntryType.Information, 1);

            Tags = new DataTable("TagsRFID");
            Tags.Columns.Add("Reader", typeof(string));
            Tags.Columns.Add("Antenna", typeof(int));
            Tags.Columns.Add("RFID", typeof(string));
            Tags.Columns.Add("RSSI", typeof(string));
            Tags.Columns.Add("CountOfRead", typeof(int));
            Tags.Columns.Add("Time", typeof(long));
            Tags.Columns.Add("Direction", typeof(string));
            Tags.Columns.Add("Sent", typeof(bool));
            Tags.Columns.Add("Reset", typeof(bool));
            // The composite key allows at most one row per Reader and RFID; OnEvent selects first
            // and adds only when no row exists.
            Tags.PrimaryKey = new[] { Tags.Columns["Reader"], Tags.Columns["RFID"] };

            // Started last, after the table and its columns exist, because CheckData reads Tags
            // straight away.
            ThreadStart checkDataAsync = CheckData;
            Thread = new Thread(checkDataAsync) { IsBackground = true };
            Thread.Start();
        }

        /// <summary>
        /// Doubles single quotes so a value stays one string literal inside a DataTable.Select
        /// expression; for example A'B becomes A''B. Null stays null, which the concatenation turns
        /// into an empty literal.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Lists every row held for the reader, whether published or not and whatever its
        /// direction. Antenna is always "1", direction IN and creation time now; no matching rows
        /// give an empty list, and IsOK is always true.
        /// </summary>
        public override RFIDCommandResult GetTags(string readerID)
        {
            RFIDCommandGetTagsResult res = new RFIDCommandGetTagsResult
            {
                IsOK = true,
                Status = "",
                TagsList = new List<RFIDMessageTagData>()
            };
            // Holding the lock keeps the polling thread from removing rows while they are copied.
            lock (lockObj)
            {
                DataRow[] rows = Tags.Select("Reader = '" + EscapeFilterValue(readerID) + "'");
                res.TagsList.AddRange(rows.Select(item => new RFIDMessageTagData
                {
                    Antenna = "1",
                    Count = (int)item["CountOfRead"],
                    Direction = RFIDMessageTagData.TagDirection.IN,
                    MessageFrom = Topic,
                    MessageTo = ServerAgentName,
                    RSSI = item["RSSI"].ToString(),
                    Reader = readerID,
                    RfidTag = (string)item["RFID"],
                    CreationDate = DateTime.Now,
                }).ToList());
            }
            return res;
        }

        /// <summary>
        /// Entry point for reader messages. Tag reads create or update rows; GPI events give a
        /// direction to undirected rows. Any exception is logged and the message is dropped.
        /// </summary>
        public override void OnEvent(object sender, RFIDMessage e)
        {
            if (e == null) return;
            // Exact type checks: subclasses of either message type are ignored as well.
            if (e.GetType() != typeof(RFIDMessageTagData) && e.GetType() != typeof(RFIDMessageGPIEvent)) return;

            try
            {
                if (Tags == null)
                {
                    Log.Write("Произошел сбой при работе фильтра [" + Topic + "] :\nТаблица фильтра не инициализирована.", EventLogEntryType.Error);
                    return;
                }


                // The RSSI field carries a signal level name; a null RSSI counts as "Low", which
                // then passes only if the reader enables it.
                string signal = "Low";
                if (e.GetType() == typeof(RFIDMessageTagData))
                {
                    signal = ((RFIDMessageTagData)e).RSSI != null ? ((RFIDMessageTagData)e).RSSI : signal;

                    bool compCase = false;
                    bool compCaseOnOff = false;
                    // For reader R1 with RSSI "Low" the switch key is "R1_Low"; a present key
                    // decides alone, and the "High" fallback below applies only when the key is
                    // absent.
                    if (InOutHKHighFilterParameters.ContainsKey(((RFIDMessageTagData)e).Reader + "_" + signal))
                        compCase = true;
                    if (compCase)
                    {
                        try
                        {
                            compCaseOnOff = Convert.ToBoolean(InOutHKHighFilterParameters[((RFIDMessageTagData)e).Reader + "_" + signal]);
                        }
                        catch
                        {
                            // A value that does not parse as a boolean counts as off, so the read
                            // is dropped.
                            compCaseOnOff = false;
                        }
                    }

                    // Key present and true lets the read through; present and false drops it; an
                    // absent key lets only the "High" level through.
                    if (compCase)
                    {
                        if (!compCaseOnOff)
                        {
                            SaveDebugInfo(((RFIDMessageTagData)e).Reader + " " + ((RFIDMessageTagData)e).RfidTag + ": compCase = false; Tag event was ingored. ", ((RFIDMessageTagData)e).RfidTag, ((RFIDMessageTagData)e).Reader);
                            return;
                        }
                    }
                    else if (signal != "High")
                    {
                        SaveDebugInfo(((RFIDMessageTagData)e).Reader + " " + ((RFIDMessageTagData)e).RfidTag + ": signal != High; Tag event was ingored. ", ((RFIDMessageTagData)e).RfidTag, ((RFIDMessageTagData)e).Reader);
                        return;
                    }
                }

                // Read before the lock is taken; an unparsable value throws into the outer catch,
                // so the event is logged and dropped.
                bool isInOut = Convert.ToBoolean(GetConfigParameter((e is RFIDMessageTagData ? ((RFIDMessageTagData)e).Reader : ((RFIDMessageGPIEvent)e).Reader), "DirectionCheckEnabled", "false"));
                bool lockTaken = false;
                try
                {
                    // The ref flag makes the finally release the lock only if it was actually
                    // taken.
                    Monitor.Enter(lockObj, ref lockTaken);
                    string priority = GetConfigParameter(e.Reader, "PublicationPriority", "Tag");
                    // ObservationTime is a window in milliseconds and ObservationCount a minimum
                    // read count; both zero means publish without waiting.
                    int timeout = Convert.ToInt32(GetConfigParameter(e.Reader, "ObservationTime", "0"));
                    int min_observations = Convert.ToInt32(GetConfigParameter(e.Reader, "ObservationCount", "0"));

                    if (e.GetType() == typeof(RFIDMessageTagData))
                    {
                        DataRow[] rows = Tags.Select("Reader = '" + EscapeFilterValue(((RFIDMessageTagData)e).Reader) + "' AND RFID = '" + EscapeFilterValue(((RFIDMessageTagData)e).RfidTag) + "'");
                        // First read of this tag on this reader: the row starts with no direction
                        // (ND) and its timer set to now.
                        if (rows.Count() == 0)
                        {
                            bool returnFirstReadEvent = Convert.ToBoolean(GetConfigParameter(((RFIDMessageTagData)e).Reader, "EventINPubEnabled", "false"));
                            DataRow newRow = Tags.NewRow();
                            newRow["Reader"] = ((RFIDMessageTagData)e).Reader;
                            newRow["Antenna"] = ((RFIDMessageTagData)e).Antenna;
                            newRow["RSSI"] = ((RFIDMessageTagData)e).RSSI;
                            newRow["RFID"] = ((RFIDMessageTagData)e).RfidTag;
                            newRow["CountOfRead"] = ((RFIDMessageTagData)e).Count;
                            newRow["Time"] = DateTime.Now.Ticks;
                            newRow["Reset"] = false;
                            newRow["Direction"] = "ND";
                            // Sent true means there is no window to wait for, so CheckData never
                            // publishes an IN event for the row. Direction mode forces false so
                            // the GPI path or CheckData can publish it later with a direction.
                            if (timeout <= 0 && min_observations <= 0)
                                newRow["Sent"] = true;
                            else
                                newRow["Sent"] = false;
                            if (isInOut)
                                newRow["Sent"] = false;
                            Tags.Rows.Add(newRow);
                            // An immediate IN is sent only when both limits are exactly zero and
                            // direction mode is off. The message is cloned, so the incoming object
                            // keeps its values.
                            if (returnFirstReadEvent)
                            {
                                if (timeout == 0 && min_observations == 0 && !isInOut)
                                {
                                    RFIDMessageTagData newEvent = (RFIDMessageTagData)e.Clone();
                                    newEvent.Direction = RFIDMessageTagData.TagDirection.IN;
                                    newEvent.MessageFrom = Topic; //info about message sender - this filter
                                    newEvent.MessageTo = ServerAgentName; //info about message receiver - only server
                                    HandleFilterData(newEvent);
                                }
                            }
                        }
                        else if (rows.Count() == 1)
                        {
                            // Repeat reads add the message's own count, so a message reporting 3
                            // reads raises CountOfRead by 3.
                            rows[0]["CountOfRead"] = ((int)rows[0]["CountOfRead"]) + Convert.ToInt32(((RFIDMessageTagData)e).Count);
                            // Time is refreshed only for published rows, keeping them alive while
                            // the tag stays in the field; unpublished rows keep their first-read
                            // time so the window counts from the first read.
                            if ((bool)rows[0]["Sent"])
                            {
                                rows[0]["Time"] = DateTime.Now.Ticks;
                            }
                            Tags.AcceptChanges();
                        }
                        else
                        {
                            // The primary key allows only one row per pair, so this branch only
                            // logs; the return still runs the finally that releases the lock.
                            Log.Write("Произошел сбой при работе фильтра [" + Topic + "] :\nДанные не обработаны",
                            EventLogEntryType.Error);
                            return;
                        }
                    }
                    // GPI events change rows only in direction mode; otherwise they are ignored.
                    if (e.GetType() == typeof(RFIDMessageGPIEvent))
                    {
                        if (isInOut)
                        {
                            string curReader = ((RFIDMessageGPIEvent)e).Reader;
                            string curConfigNamePrefix = "GPI";
                            string curConfigNameGPIPortNum = ((RFIDMessageGPIEvent)e).GPIPort.ToString();
                            string curConfigNameSeparator = "_";
                            string curConfigNameGPIStateNum = ((RFIDMessageGPIEvent)e).GPIState.ToString();

                            // Port 1 in state 0 reads setting "GPI1_0", whose value names the
                            // direction; the "ND" default means this input gives no direction.
                            string direction = GetConfigParameter(curReader, curConfigNamePrefix + curConfigNameGPIPortNum + curConfigNameSeparator + curConfigNameGPIStateNum, "ND");
                            if (direction != "ND")
                            {
                                SaveDebugInfo(((RFIDMessageGPIEvent)e).Reader + " GPI" + ((RFIDMessageGPIEvent)e).GPIPort.ToString() + "_" + ((RFIDMessageGPIEvent)e).GPIState.ToString() + ": direction = " + direction.ToUpper(),
                                "ND",
                                ((RFIDMessageGPIEvent)e).Reader);
                                // Only rows without a direction are picked, so each tag takes the
                                // first direction that is set on it.
                                DataRow[] rows = Tags.Select("Reader = '" + EscapeFilterValue(((RFIDMessageGPIEvent)e).Reader) + "' AND Direction = 'ND'");
                                if (rows.Count() != 0)
                                {
                                    foreach (DataRow row in rows)
                                    {
                                        SaveDebugInfo(((RFIDMessageGPIEvent)e).Reader + " " + row["RFID"].ToString() + ": direction = " + direction,
                                         row["RFID"].ToString(),
                                         ((RFIDMessageGPIEvent)e).Reader);

                                        bool returnFirstReadEventTrigger = false;
                                        try
                                        {
                                            // The key uses the uppercased direction, so "out"
                                            // reads EventOUTPubEnabled. When the flag is off the
                                            // row is left untouched and stays ND for a later GPI
                                            // event.
                                            returnFirstReadEventTrigger = Convert.ToBoolean(GetConfigParameter(((RFIDMessageGPIEvent)e).Reader, "Event" + direction.ToUpper() + "PubEnabled", "false"));
                                        }
                                        catch
                                        {
                                            returnFirstReadEventTrigger = false;
                                        }
                                        if (returnFirstReadEventTrigger)

                                        {
                                            SaveDebugInfo(((RFIDMessageGPIEvent)e).Reader + " " + row["RFID"].ToString() + ": direction = " + direction + "\r\nMessage was sent",
                                                                                     row["RFID"].ToString(),
                                                                                     ((RFIDMessageGPIEvent)e).Reader);
                                            lock (lockObj)
                                            {
                                                // The direction is stored before any publication, so
                                                // CheckData can publish the row later with it.
                                                row["Direction"] = direction;
                                                Tags.AcceptChanges();
                                            }
                                            // With no observation window the row is published at
                                            // once. Only exact "IN" or "OUT" map to those
                                            // directions; any other text, or blank, becomes ND.
                                            if (timeout == 0 && min_observations == 0)
                                            {
                                                lock (lockObj)
                                                {
                                                    row["Sent"] = true;
                                                    Tags.AcceptChanges();

                                                    RFIDMessageTagData HEM = new RFIDMessageTagData
                                                    {
                                                        Antenna = row["Antenna"].ToString(),
                                                        Reader = (string)row["Reader"],
                                                        RfidTag = (string)row["RFID"],
                                                        RSSI = row["RSSI"].ToString(),
                                                        Count = (int)row["CountOfRead"],
                                                        Direction = (string.IsNullOrWhiteSpace(direction)
                                                                                 ? RFIDMessageTagData.TagDirection.ND
                                                                                 : (direction == "IN" ?
                                                                                                      RFIDMessageTagData.TagDirection.IN
                                                                                                    : (direction == "OUT" ?
                                                                                                                          RFIDMessageTagData.TagDirection.OUT
                                                                                                                        : RFIDMessageTagData.TagDirection.ND
                                                                                                       )
                                                                                   )
                                                                      ),
                                                        MessageFrom = Topic,
                                                        MessageTo = ServerAgentName
                                                    };
                                                    RFIDMessageTagData gpiData = HEM;
                                                    HandleFilterData(gpiData);

                                                }
                                            }
                                            else
                                            {
                                                long currentTime = DateTime.Now.Ticks;
                                                // With ObservationTime 500 and ObservationCount 3, a
                                                // row first read 700 ms ago with 4 reads is
                                                // published now; with 2 reads or 300 ms it waits for
                                                // CheckData.
                                                long dif = currentTime - Convert.ToInt64(row["Time"]);
                                                TimeSpan ts = new TimeSpan(dif);
                                                if ((ts.TotalMilliseconds >= timeout) && ((int)row["CountOfRead"]) >= min_observations)
                                                {

                                                    lock (lockObj)
                                                    {
                                                        row["Sent"] = true;
                                                        row["Time"] = currentTime;
                                                        Tags.AcceptChanges();
                                                    }

                                                    dif = 0;
                                                    ts = new TimeSpan(dif);
                                                    // Direction mode is always on in this branch, so the
                                                    // row's own stored direction is used.
                                                    string usedDirection = isInOut ? row["Direction"].ToString() : "IN";
                                                    RFIDMessageTagData HEM = new RFIDMessageTagData
                                                    {
                                                        Antenna = row["Antenna"].ToString(),
                                                        Reader = (string)row["Reader"],
                                                        RfidTag = (string)row["RFID"],
                                                        RSSI = row["RSSI"].ToString(),
                                                        Count = (int)row["CountOfRead"],
                                                        Direction = (string.IsNullOrWhiteSpace(usedDirection)
                                                                                 ? RFIDMessageTagData.TagDirection.ND
                                                                                 : (usedDirection == "IN" ?
                                                                                                      RFIDMessageTagData.TagDirection.IN
                                                                                                    : (usedDirection == "OUT" ?
                                                                                                                          RFIDMessageTagData.TagDirection.OUT
                                                                                                                        : RFIDMessageTagData.TagDirection.ND
                                                                                                       )
                                                                                   )
                                                                      ),
                                                        MessageFrom = Topic,
                                                        MessageTo = ServerAgentName
                                                    };
                                                    RFIDMessageTagData gpiData = HEM;
                                                    HandleFilterData(gpiData);
                                                }
                                                else
                                                {
                                                    // The row stays unsent with its direction, so
                                                    // CheckData publishes it once its limits are met.
                                                    lock (lockObj)
                                                        row["Direction"] = direction;
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                finally { if (lockTaken) Monitor.Exit(lockObj); }
            }

            catch (Exception ex)
            {
                // The lock has already been released by the inner finally before this logs the
                // message and exception.
                Log.Write(
                   "Произошел сбой при работе фильтра [" + Topic + "] :\nMessage : " + e.ToString()
                   + "\n--Exception :\n" + ex.Message + "\n\n--InnerException :\n" + ex.InnerException,
                    EventLogEntryType.Error, 1);
            }
        }

        /// <summary>
        /// Endless polling loop. Each pass refreshes parameters when due, walks the rows under the
        /// lock, publishes rows whose limits are met, removes at most one expired row, then sleeps
        /// 100 ms.
        /// </summary>
        private void CheckData()
        {
            while (true)
            {
                long currentTime = DateTime.Now.Ticks;
                if (_refreshPeriod > 0)
                {
                    long lastRefTime = _lastRefreshTime.Ticks;
                    // With a period of 60000 the parameters reload about once a minute; checks run
                    // once per 100 ms pass, so reloads can run up to one pass late.
                    if ((new TimeSpan((currentTime - lastRefTime))).TotalMilliseconds >= (_refreshPeriod))
                    {
                        _lastRefreshTime = DateTime.Now;
                        RefreshParam();
                    }
                }
                // Without a table the thread ends and no further checks run.
                if (Tags == null) return;
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(lockObj, ref lockTaken);
                    // Rows.Count is read again each iteration, since OnEvent cannot add rows while
                    // the lock is held.
                    for (int i = 0; i < Tags.Rows.Count; i++)
                    {
                        DataRow row;
                        try
                        {
                            row = Tags.Rows[i];
                        }
                        catch
                        {
                            // An index past the end stops this pass early instead of failing it.
                            break;
                        }
                        // Settings are read again for every row on every pass, so a refresh takes
                        // effect on the next pass.
                        bool isInOut = Convert.ToBoolean(GetConfigParameter(row["Reader"].ToString(), "DirectionCheckEnabled", "false"));
                        long dif = currentTime - Convert.ToInt64(row["Time"]);
                        TimeSpan ts = new TimeSpan(dif);

                        string priority = "Tag";

                        int timeoutTmp = Convert.ToInt32(GetConfigParameter(row["Reader"].ToString(), "ObservationTime", "0"));

                        int min_observations = Convert.ToInt32(GetConfigParameter(row["Reader"].ToString(), "ObservationCount", "0"));

                        priority = GetConfigParameter(row["Reader"].ToString(), "PublicationPriority", "Tag");
                        // The observation window applies only when either limit is positive;
                        // otherwise only the lifetime check below applies.
                        if (timeoutTmp > 0 || min_observations > 0)
                        {
                            // The window has run out with too few reads, so the count goes back to
                            // 1 and the timer restarts. This happens once per row because Reset is
                            // never cleared. With 1000 ms and 5 reads, 3 reads after 1000 ms
                            // trigger it; a second shortfall leaves the row to the lifetime check.
                            if (ts.TotalMilliseconds >= timeoutTmp && ((int)row["CountOfRead"]) < min_observations)
                            {
                                lock (lockObj)
                                {
                                    if (!(bool)row["Reset"])
                                    {
                                        row["CountOfRead"] = 1;
                                        row["Time"] = currentTime;
                                        row["Reset"] = true;
                                        Tags.AcceptChanges();
                                        SaveDebugInfo(row["Reader"].ToString() + " " + row["RFID"].ToString() + ": filter RESET - " + row["CountOfRead"].ToString() + " tiks in " + ts.TotalMilliseconds.ToString() + " mSec.",
                                        row["RFID"].ToString(),
                                        row["Reader"].ToString());
                                        // Zero elapsed time keeps this same pass from publishing
                                        // on old counts or removing the row that was just
                                        // restarted.
                                        dif = 0;
                                        ts = new TimeSpan(dif);
                                    }
                                }
                            }

                            if (((bool)row["Sent"] == false))
                            {
                                // Publishes only while still inside the window with enough reads;
                                // the first pass that sees both limits met decides it.
                                if (ts.TotalMilliseconds <= timeoutTmp && ((int)row["CountOfRead"]) >= min_observations)
                                {
                                    SaveDebugInfo(row["Reader"].ToString() + " " + row["RFID"].ToString() + ": Check limits is OK",
                                        row["RFID"].ToString(),
                                        row["Reader"].ToString());
                                    // Direction mode reads the flag for the row's uppercased
                                    // direction, so a row still ND reads EventNDPubEnabled;
                                    // otherwise EventINPubEnabled. When the flag is off the row
                                    // stays unsent and is checked again on each pass.
                                    bool returnTriggerTag = Convert.ToBoolean(GetConfigParameter(row["Reader"].ToString(), "Event" + (isInOut ? row["Direction"].ToString().ToUpper() : "IN") + "PubEnabled", "false"));
                                    SaveDebugInfo(row["Reader"].ToString() + " " + row["RFID"].ToString() + ": PubEnabled = " + returnTriggerTag.ToString() + "; Current \"Sent\" status is \"" + row["Sent"].ToString() + "\"",
                                        row["RFID"].ToString(),
                                        row["Reader"].ToString());
                                    if (returnTriggerTag)
                                    {
                                        lock (lockObj)
                                        {
                                            // Restarting the timer at publication makes the row's
                                            // lifetime count from now.
                                            row["Sent"] = true;
                                            row["Time"] = currentTime;

                                            Tags.AcceptChanges();
                                        }
                                        dif = 0;
                                        ts = new TimeSpan(dif);

                                        string usedDirection = isInOut ? row["Direction"].ToString() : "IN";
                                        RFIDMessageTagData HEM = new RFIDMessageTagData
                                        {
                                            Antenna = row["Antenna"].ToString(),
                                            Reader = (string)row["Reader"],
                                            RfidTag = (string)row["RFID"],
                                            RSSI = row["RSSI"].ToString(),
                                            Count = (int)row["CountOfRead"],
                                            Direction = (string.IsNullOrWhiteSpace(usedDirection)
                                                                     ? RFIDMessageTagData.TagDirection.IN
                                                                     : (usedDirection == "IN" ?
                                                                                          RFIDMessageTagData.TagDirection.IN
                                                                                        : (usedDirection == "OUT" ?
                                                                                                              RFIDMessageTagData.TagDirection.OUT
                                                                                                            : RFIDMessageTagData.TagDirection.IN
                                                                                           )
                                                                       )
                                                          ),
                                            MessageFrom = Topic,
                                            MessageTo = ServerAgentName
                                        };
                                        RFIDMessageTagData data = HEM;
                                        HandleFilterData(data);

                                    }
                                }
                            }
                        }
                        // TriggerResetRate multiplies the lifetime; a missing or unparsable value
                        // leaves it at 1.
                        int deletedTimeoutSpecialCoeff = 1;
                        try
                        {
                            deletedTimeoutSpecialCoeff = Convert.ToInt32(GetConfigParameter(row["Reader"].ToString(), "TriggerResetRate", "1"));
                        }
                        catch
                        {
                            deletedTimeoutSpecialCoeff = 1;
                        }

                        // With _timeOut 1500, ObservationTime 2000 and TriggerResetRate 2, a row
                        // goes after 4000 ms. That counts from its last refresh if published, or
                        // else from its first read or reset.
                        if (ts.TotalMilliseconds > ((_timeOut > timeoutTmp ? _timeOut : timeoutTmp) * deletedTimeoutSpecialCoeff))
                        {
                            // An exit event goes only for rows that were published, and in
                            // direction mode only when PublicationPriority is "Tag".
                            if ((bool)row["Sent"] == true && (isInOut == false || (priority == "Tag")))
                            {
                                bool returnTriggerTimeout = false;
                                try
                                {
                                    // The flag key uses the stored direction as is, not
                                    // uppercased; without direction mode it is EventOUTPubEnabled.
                                    returnTriggerTimeout = Convert.ToBoolean(GetConfigParameter(row["Reader"].ToString(), "Event" + (isInOut ? row["Direction"].ToString() : "OUT") + "PubEnabled", "false"));
                                }
                                catch
                                {
                                    returnTriggerTimeout = false;
                                }
                                if (returnTriggerTimeout)
                                {
                                    // Blank or unknown direction text becomes OUT in the exit
                                    // event.
                                    string usedDirection = isInOut ? row["Direction"].ToString() : "OUT";

                                    RFIDMessageTagData HEM = new RFIDMessageTagData
                                    {
                                        Antenna = row["Antenna"].ToString(),
                                        Reader = (string)row["Reader"],
                                        RfidTag = (string)row["RFID"],
                                        RSSI = row["RSSI"].ToString(),
                                        Count = (int)row["CountOfRead"],
                                        Direction = (string.IsNullOrWhiteSpace(usedDirection)
                                                                 ? RFIDMessageTagData.TagDirection.OUT
                                                                 : (usedDirection == "IN" ?
                                                                                      RFIDMessageTagData.TagDirection.IN
                                                                                    : (usedDirection == "OUT" ?
                                                                                                          RFIDMessageTagData.TagDirection.OUT
                                                                                                        : RFIDMessageTagData.TagDirection.OUT
                                                                                       )
                                                                   )
                                                      ),
                                        MessageFrom = Topic,
                                        MessageTo = ServerAgentName
                                    };
                                    RFIDMessageTagData gpiData = HEM;
                                    HandleFilterData(gpiData);
                                }
                            }
                            SaveDebugInfo(row["Reader"].ToString() + " " + row["RFID"].ToString() + ": DELETED FROM filter table - Total timeout\r\n" +
                            row["CountOfRead"].ToString() + " tiks in "
                            + ts.TotalMilliseconds.ToString() + " mSec. Published - " + row["Sent"].ToString() + "\r\nRequired:\r\n" + min_observations.ToString() + " tiks in " + timeoutTmp.ToString() + " mSec. ",
                            row["RFID"].ToString(),
                                        row["Reader"].ToString());
                            // The row is removed even when no exit event was sent.
                            lock (lockObj)
                            {
                                Tags.Rows.Remove(row);
                                Tags.AcceptChanges();
                            }
                            // Removal shifts the indexes, so the pass stops here and the remaining
                            // rows wait for the next pass 100 ms later.
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure ends only this pass; the finally releases the lock and the loop
                    // goes on.
                    Log.Write(
                    "Произошел сбой при работе фильтра [" + Topic + "] :\n--Message :\n" + ex.Message
                    + "\n\n--InnerException :\n" + ex.InnerException,
                    EventLogEntryType.Error, 2);
                }
                finally { if (lockTaken) Monitor.Exit(lockObj); }
                // Sleeping outside the lock lets OnEvent and GetTags reach the table between
                // passes.
                Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Writes a debug warning only when debug mode is on, the reader's
        /// "&lt;reader&gt;_DebugEnabled" common setting is true, and the tag matches DebugTag.
        /// </summary>
        private void SaveDebugInfo(string messageToSave, string curTag, string curReader)
        {
            if (_isDebugMode)
            {
                bool enabled = false;
                try
                {
                    // An unparsable setting counts as disabled, so nothing is written.
                    enabled = Convert.ToBoolean(GetConfigParameter("@@CommonSettings", curReader + "_DebugEnabled", "false"));
                }
                catch
                {
                    enabled = false;
                }
                if (enabled)
                {
                    // DebugTag defaults to the current tag, so with no DebugTag set every tag
                    // matches. GPI messages pass "ND", so they are written only when DebugTag is
                    // "ND" or unset.
                    string debugtag = GetConfigParameter("@@CommonSettings", "DebugTag", curTag == null ? "" : curTag); ;
                    if ((curTag == null ? "" : curTag) == debugtag)
                        Log.Write(messageToSave, EventLogEntryType.Warning, 1);
                }
            }
        }
    }

}
