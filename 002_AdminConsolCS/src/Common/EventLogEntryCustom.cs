/*
 * Wraps a System.Diagnostics event log entry in a plain object whose settable properties take
 * their values from the entry once, in the constructor, so later reads do not go back to the
 * entry.
 */
using System;
using System.Diagnostics;

namespace AdminConsolCS.Common
{
    public class EventLogEntryCustom
    {
        public int Index { get; set; }
        public string Source { get; set; }
        public DateTime TimeGenerated { get; set; }
        public DateTime TimeWritten { get; set; }
        public EventLogEntryType EntryType { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// The entry must not be null, because its members are read directly.
        /// </summary>
        public EventLogEntryCustom(EventLogEntry entry)
        {
            Index = entry.Index;
            Source = entry.Source;
            TimeGenerated = entry.TimeGenerated;
            TimeWritten = entry.TimeWritten;
            EntryType = entry.EntryType;
            Message = entry.Message;
        }
    }
}
