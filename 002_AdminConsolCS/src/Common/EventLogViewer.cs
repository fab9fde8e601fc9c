/*
 * Reads a Windows event log, on the given machine or the local one, once at construction into a
 * newest-first list of EventLogEntryCustom. If opening or reading fails, the list stays empty and
 * the message goes to the console log. Dispose releases the EventLog handle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace AdminConsolCS.Common
{
    /// <summary>
    /// Записи журнала событий службы, новые сверху, для показа в окне консоли
    /// </summary>
    public class EventLogViewer : IDisposable
    {
        private readonly EventLog eventLog;

        public EventLogViewer(string machineName, string logName)
        {
            try
            {
                eventLog = new EventLog(logName, string.IsNullOrEmpty(machineName) ? "." : machineName);
                Entries = eventLog.Entries.Cast<EventLogEntry>().Reverse().Select(entry => new EventLogEntryCustom(entry)).ToList();
            }
            catch (Exception ex)
            {
                Entries = new List<EventLogEntryCustom>();
                Helpers.WriteLog(ex.Message);
            }
        }

        public List<EventLogEntryCustom> Entries { get; private set; }

        public void Dispose()
        {
            if (eventLog != null) eventLog.Dispose();
        }
    }
}
