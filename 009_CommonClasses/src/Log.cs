/*
 * Reports a message to the Windows event log under EventLogSource. For errors, when the SendMail
 * setting is true, it also mails the message to the MailTo recipients. Write swallows every
 * exception, while WriteMessage lets exceptions from the configuration lookups reach its caller.
 * Settings come from ProgramConfiguration, which itself logs back through Write.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Net;
using System.Net.Mail;
using CommonClasses;

namespace CommonClasses
{
    public static class Log
    {
        public static string EventLogSource { private get; set; }

        /// <summary>
        /// Uses event id 0, so informational messages sent through this overload are never
        /// suppressed by the id-1000 rule below.
        /// </summary>
        public static void Write(string message, EventLogEntryType messageType)
        {
            Write(message, messageType, 0);
        }

        public static void Write(string message, EventLogEntryType messageType, EventIDExceptionsEnum eventID)
        {
            Write(message, messageType, (int)eventID);
        }

        public static void Write(string message, EventLogEntryType messageType, int eventID)
        {
            // инф. сооб-я не пишем в журнал, если эта настрока отключена 
            if (messageType == EventLogEntryType.Information
                    && !ProgramConfiguration.GetBoolean("EnableInfoMessages", false)
                    && eventID == 1000)
            {
                // Suppression needs all three conditions: Information type, EnableInfoMessages
                // false or unreadable (GetBoolean then returns false), and event id 1000.
                return;
            }

            // запись в Event Log
            try
            {
                // Any event-log failure is ignored, so the mail step below still runs.
                EventLog.WriteEntry(Log.EventLogSource, message, messageType, eventID);
            }
            catch
            {
            }

            // отправку почты в случае ошибки, если разрешена такая опция
            try
            {
                // A missing SendMail setting makes GetBooleanOnce throw; this catch keeps that
                // from reaching the caller.
                if (ProgramConfiguration.GetBooleanOnce("SendMail", false) && (messageType == EventLogEntryType.Error))
                    SendMail(message);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same flow as Write, but it reads EnableInfoMessages with GetBooleanOnce and has no catch
        /// around the configuration calls. A missing setting therefore throws to the caller; only
        /// the event-log write is guarded.
        /// </summary>
        public static void WriteMessage(string message, EventLogEntryType messageType, int eventID)
        {
            if (messageType == EventLogEntryType.Information
                    && !ProgramConfiguration.GetBooleanOnce("EnableInfoMessages", false)
                    && eventID == 1000)
            {
                return;
            }

            // запись в Event Log
            EventLogWriteEntry(EventLogSource, message, messageType, eventID);

            // отправку почты в случае ошибки, если разрешена такая опция
            if (ProgramConfiguration.GetBooleanOnce("SendMail", false) && (messageType == EventLogEntryType.Error))
                SendMail(message);
        }

        /// <summary>
        /// Builds an SSL SMTP client and an HTML message from the Mail settings and sends one mail
        /// addressed to every MailTo entry.
        /// </summary>
        private static void SendMail(string message)
        {
            try
            {
                using (var eMailClient = new SmtpClient(ProgramConfiguration.GetStringOnce("MailServerName", ""),
                                                 ProgramConfiguration.GetNumeric("MailServerPort", 0))
                {
                    EnableSsl = true,
                    Credentials =
                        new NetworkCredential(ProgramConfiguration.GetStringOnce("MailUser", ""),
                                              ProgramConfiguration.GetString("MailPassword", ""))
                })
                using (var eMailMsg = new MailMessage
                {
                    From = new MailAddress(ProgramConfiguration.GetStringOnce("MailFrom", "")),
                    Body = message,
                    IsBodyHtml = true,
                    Subject = "MELMERO Communication Server"
                })
                {
                    foreach (var sTo in ProgramConfiguration.GetList("MailTo"))
                    {
                        eMailMsg.To.Add(new MailAddress(sTo));
                    }
                    eMailClient.Send(eMailMsg);
                }
            }
            catch (Exception e)
            {
                // The failure is written straight to the event log rather than through Write, so
                // an error here cannot trigger another mail attempt.
                EventLogWriteEntry(EventLogSource, "SendMail : " + e.Message, EventLogEntryType.Error, 0);
            }
        }

        /// <summary>
        /// Event-log write that ignores every exception.
        /// </summary>
        private static void EventLogWriteEntry(string eventLogSource, string message, EventLogEntryType type, int index)
        {
            try
            {
                EventLog.WriteEntry(eventLogSource, message, type, index);
            }
            catch
            {
            }
        }
    }
}
