/*
 * Builds the shared base for RFID event filters: per-filter-type settings held in one static
 * store, typed lookups with a per-reader override, and the output path for processed messages.
 * RefreshParam fills the store from SpecificFilterParameters.xml in the application folder and
 * also sets the static HTTP callback settings from the ClientHTTPCallback configuration list. A
 * subclass handles input in OnEvent and passes results to HandleFilterData, which calls
 * FilterEventOutHandler and, when callbacks are enabled, posts the message as JSON on a background
 * delegate. A filter type must be loaded by RefreshParam or UpdateSingleParam before
 * GetConfigParameter can find its values; until then every lookup returns the supplied default.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using CommonClasses;
using MELMERO.CommunicationClient.Interfaces;
using MELMERO.JSON;
using RFIDTools;
using FilterParameter = CommonClasses.FilterParameter;

namespace CommonFilter
{
    public delegate void FilterEventIn(RFIDMessage eventData);
    /// <summary>
    /// Signature of FilterEventOutHandler, which receives each message passed to HandleFilterData.
    /// </summary>
    public delegate void FilterEventOut(RFIDMessage eventData);

    /// <summary>
    /// Contract used by callers to stop a filter, feed it events, query tags and attach an output
    /// handler.
    /// </summary>
    public interface IFilter
    {
        void Stop();

        string FilterName { get; }

        void OnEvent(object sender, RFIDMessage e);

        RFIDCommandResult GetTags(string readerID);

        FilterEventOut FilterEventOutHandler { get; set; }
    }

    public abstract class Filter : IFilter
    {
        /// <summary>
        /// Static, so all filter instances of one type share a single inner dictionary; inner keys
        /// are either a plain parameter name or "reader_parameter" for a reader-specific value.
        /// </summary>
        public static ConcurrentDictionary<FilterParameter.FilterType, ConcurrentDictionary<string, string>> FilterParameters =
            new ConcurrentDictionary<FilterParameter.FilterType, ConcurrentDictionary<string, string>>();

        /// <summary>
        /// Same value as FilterName when the named constructor is used; the parameterless
        /// constructor leaves it null. HandleFilterData uses it in its error log.
        /// </summary>
        public readonly string Topic;

        protected abstract FilterParameter.FilterType FilterInstanceType { get; }
        /// <summary>
        /// Set by Stop and by the finalizer; within this class only the finalizer reads it.
        /// </summary>
        protected bool stopFilter;

        protected static string ServerAgentName
        {
            get { return "EventManagerInternal";}
        }

        #region Constructors

        protected Filter()
        {
            
        }

        /// <summary>
        /// Rejects a null, empty or whitespace-only name by throwing.
        /// </summary>
        protected Filter(string filterName) : this()
        {
            stopFilter = false;
            if (string.IsNullOrWhiteSpace(filterName)) throw new Exception("Название фильтра не определено.");
            FilterName = filterName;
            Topic = FilterName;
        }

        /// <summary>
        /// Only sets the flag; unlike Stop it does not call FilterClose.
        /// </summary>
        ~Filter()
        {
            if (!stopFilter)
            {
                try
                {
                    stopFilter = true;
                }
                catch 
                {
                    
                }
            }
        }

        #endregion

        /// <summary>
        /// The flag is set before FilterClose runs, so an override of FilterClose already sees the
        /// stopped state.
        /// </summary>
        public void Stop()
        {
            stopFilter = true;
            FilterClose();
        }

        /// <summary>
        /// Any failure while reading configuration or the XML file is logged and the method
        /// returns, leaving the stored settings for this type untouched. With isUpdateData false,
        /// an already-loaded type is not changed.
        /// </summary>
        public static void RefreshParam(FilterParameter.FilterType filterType, bool isUpdateData)
        {
            bool isRepeat = true;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            try
            {
                string path = AppDomain.CurrentDomain.BaseDirectory + "SpecificFilterParameters.xml";

                List<string> clientHTTPCallback = ProgramConfiguration.GetList("ClientHTTPCallback");
                if (clientHTTPCallback != null)
                {
                    foreach (string param in clientHTTPCallback)
                    {
                        // An entry must split into exactly two parts on '=', so "A=b=c" or a bare
                        // name is skipped; names not listed in the switch are ignored.
                        string[] paramArr = param.Trim().Split('=');
                        if (paramArr.Length != 2) continue;

                        switch (paramArr[0])
                        {
                            case "EnableEventCallback":
                                // Convert.ToBoolean throws on a value other than true or false,
                                // which ends the refresh through the catch below.
                                EnableEventCallback = Convert.ToBoolean(paramArr[1]);
                                break;
                            case "CallbackEndpoint":
                                CallbackEndpoint = paramArr[1];
                                break;
                            case "CallbackUserName":
                                CallbackUserName = paramArr[1];
                                break;
                            case "CallbackPassword":
                                CallbackPassword = paramArr[1];
                                break;
                        }
                    }
                }

                FilterParameter filterParametr = new FilterParameter(filterType, path);
                parameters = filterParametr.getFilterParameters();
            }
            catch (Exception exp)
            {
                Log.Write(string.Format("Ошибка при обновлении параметров фильтра \"{0}\":{1}\"{2}\"", filterType.ToString(), Environment.NewLine, exp.Message), EventLogEntryType.Error, 1);
                return;
            }

            ConcurrentDictionary<string, string> settings = null;
            // The first load of a type always happens; later loads only happen when isUpdateData
            // is true.
            if (isUpdateData || !FilterParameters.ContainsKey(filterType))
            {
                if (!FilterParameters.ContainsKey(filterType))
                {
                    settings = new ConcurrentDictionary<string, string>();
                    FilterParameters.TryAdd(filterType, settings);
                }
                else
                {
                    settings = FilterParameters[filterType];
                }

                // The loop body runs exactly once because isRepeat is cleared at its end. Keys
                // returns a snapshot, so removing entries while iterating it is allowed.
                while (isRepeat)
                {
                    ICollection<string> keys = settings.Keys;
                    string val = "";
                    foreach (string key in keys)
                    {
                        if (!parameters.ContainsKey(key))
                        {
                            settings.TryRemove(key , out val);
                            Log.WriteMessage(string.Format("Обновление параметров фильтра \"{0}\":{1}Удалено значение: \"{2}\"", filterType.ToString(), Environment.NewLine, key), EventLogEntryType.Information, 1);
                        }
                    }
                    isRepeat = false;
                }
                // Example: stored {A=1, B=2} and file {B=3, C=4} gives A removed, B updated to 3
                // and C added; a key whose value is unchanged is kept without a log entry.
                foreach (KeyValuePair<string, string> kvp in parameters)
                {
                    settings.AddOrUpdate(kvp.Key, newKey =>
                    {
                        Log.WriteMessage(string.Format("Обновление параметров фильтра \"{0}\":{1}Добавлено значение: \"{2}={3}\"", filterType, Environment.NewLine,  kvp.Key, kvp.Value), EventLogEntryType.Information, 1);
                        return kvp.Value;
                    }, (extKey, extVal) =>
                    {
                        if (extVal != kvp.Value)
                        {
                            extVal = kvp.Value;
                            Log.WriteMessage(string.Format("Обновление параметров фильтра \"{0}\":{1}Обновлено значение: \"{2}={3}\"", filterType, Environment.NewLine, kvp.Key, kvp.Value), EventLogEntryType.Information, 1);
                        }
                        return extVal;
                    });
                }
                // The inner dictionary is edited in place, so code already holding it sees the new
                // values; this line keeps the outer entry pointing at it.
                if (settings != null)
                    FilterParameters.AddOrUpdate(filterType, settings, (k, v) => v = settings);
            }           
        }

        #region Процедуры обработки событий фильтра

        /// <summary>
        /// Called by Stop; the default does nothing.
        /// </summary>
        protected virtual void FilterClose()
        {
           
        }

        /// <summary>
        /// The default ignores readerID and returns a successful result with an empty tag list.
        /// </summary>
        public virtual RFIDCommandResult GetTags(string readerID)
        {
            RFIDCommandGetTagsResult commandGetTagsResult = new RFIDCommandGetTagsResult();
            commandGetTagsResult.IsOK = true;
            commandGetTagsResult.TagsList = new List<RFIDMessageTagData>();
            commandGetTagsResult.Status = "OK";
            return commandGetTagsResult;
        }

        /// <summary>
        /// Forces a reload of this instance's filter type.
        /// </summary>
        public void RefreshParam()
        {
            RefreshParam(FilterInstanceType, true);
        }
        #endregion

        public string FilterName { get; private set; }

        public FilterEventOut FilterEventOutHandler { get; set; }

        /// <summary>
        /// These static values are shared by all filters and written by every RefreshParam call; a
        /// name missing from the configuration list keeps its previous value.
        /// </summary>
        private static bool EnableEventCallback { get; set; }
        private static string CallbackEndpoint { get; set; }
        private static string CallbackUserName { get; set; }
        private static string CallbackPassword { get; set; }
 
        /// <summary>
        /// A null message is ignored. The output handler runs synchronously first; an exception
        /// from it is logged with Topic and also prevents the HTTP callback for that message.
        /// </summary>
        protected void HandleFilterData(RFIDMessage eventData)
        {
            if (eventData == null) return;
            try
            {
                if (FilterEventOutHandler != null) FilterEventOutHandler(eventData);

                if (EnableEventCallback)
                {
                    Action act = delegate()
                    {
                        try
                        {
                            string data = JsonEventSerializer.GetJsonData(eventData);
                            string webResp = JsonEventPublisher.PostEventData(CallbackEndpoint, data, CallbackUserName, CallbackPassword);
                            // Any response other than the common OK status is logged as a warning
                            // together with the response text.
                            if (webResp != RFIDEnvironment.CommonStatusOK)
                                Log.Write(string.Format("Фильтр \"{0}\"; Статус \"HTTP Callback\": {1}", FilterName, webResp), EventLogEntryType.Warning, 1);
                        }
                        catch (Exception exp)
                        {
                            Log.Write(string.Format("Фильтр \"{0}\"; Ошибка \"HTTP Callback\": {1}", FilterName, exp.Message), EventLogEntryType.Error, 1);
                        }
                    };
                    // Runs the post on a thread-pool thread so the caller does not wait for the
                    // HTTP request; its errors are logged inside the delegate.
                    act.BeginInvoke(null, null);
                }
            }
            catch (Exception exp)
            {
                Log.Write("Ошибка при публикации данных фильтра [" + Topic + "] :\r\n" + exp.Message, EventLogEntryType.Error, 0);
            }
        }

        /// <summary>
        /// Sets one value, creating the inner dictionary when the type has none yet; a
        /// "reader_parameter" key targets a single reader.
        /// </summary>
        public static void UpdateSingleParam(FilterParameter.FilterType filterType, string param, string data)
        {
            if (FilterParameters.ContainsKey(filterType))
            {
                ConcurrentDictionary<string, string> settings = FilterParameters[filterType];
                settings.AddOrUpdate(param, data, (k, v) => data);
            }
            else
            {
                ConcurrentDictionary<string, string> settings = new ConcurrentDictionary<string, string>();
                settings.TryAdd(param, data);
                FilterParameters.TryAdd(filterType, settings);
            }
        }

        /// <summary>
        /// The typed overloads ask the string overload with the default converted to text, then
        /// convert back. Example: a missing key returns "5", which becomes 5; a stored "abc" throws
        /// FormatException, which is logged and the default is returned.
        /// </summary>
        public int GetConfigParameter(string reader, string paramName, int defaultValue)
        {
            int result = defaultValue;
            try
            {
                result = Convert.ToInt32(GetConfigParameter(reader, paramName, defaultValue.ToString()));
            }
            catch (Exception exp)
            {
                Log.Write("Ошибка при получении параметра фильтра \"DirectionFilter\":\r\nСчитыватель - " + reader + "\r\nПараметр - " + paramName + "\r\nУстановлено значение по умолчанию - " + defaultValue + "\r\nEror Message:\r\n" + exp.Message, EventLogEntryType.Error, 1);
                result = defaultValue;
            }
            return result;
        }

        public bool GetConfigParameter(string reader, string paramName, bool defaultValue)
        {
            bool result = defaultValue;
            try
            {
                result = Convert.ToBoolean(GetConfigParameter(reader, paramName, defaultValue.ToString()));
            }
            catch (Exception exp)
            {
                Log.Write("Ошибка при получении параметра фильтра \"DirectionFilter\":\r\nСчитыватель - " + reader + "\r\nПараметр - " + paramName + "\r\nУстановлено значение по умолчанию - " + defaultValue + "\r\nEror Message:\r\n" + exp.Message, EventLogEntryType.Error, 1);
                result = defaultValue;
            }
            return result;
        }

        public decimal GetConfigParameter(string reader, string paramName, decimal defaultValue)
        {
            decimal result = defaultValue;
            try
            {
                result = Convert.ToDecimal(GetConfigParameter(reader, paramName, defaultValue.ToString()));
            }
            catch (Exception exp)
            {
                Log.Write("Ошибка при получении параметра фильтра \"DirectionFilter\":\r\nСчитыватель - " + reader + "\r\nПараметр - " + paramName + "\r\nУстановлено значение по умолчанию - " + defaultValue + "\r\nEror Message:\r\n" + exp.Message, EventLogEntryType.Error, 1);
                result = defaultValue;
            }
            return result;
        }

        /// <summary>
        /// Lookup order is the reader-specific key, then the plain name, then the default. Example:
        /// reader "R1" and name "Timeout" checks "R1_Timeout" and then "Timeout"; a null reader
        /// makes the first key "_Timeout". A null or empty name returns the default without a
        /// lookup.
        /// </summary>
        public string GetConfigParameter(string reader, string paramName, string defaultValue)
        {
            string result = defaultValue;
            if (paramName == null) return defaultValue;
            if (paramName.Length == 0) return defaultValue;
            try
            {
                // Throws KeyNotFoundException when this filter type was never loaded; the catch
                // logs it and returns the default.
                ConcurrentDictionary<string, string> settings = FilterParameters[FilterInstanceType];
                if (settings.ContainsKey(reader + "_" + paramName))
                {
                    result = settings[reader + "_" + paramName];
                }
                else
                {
                    if (settings.ContainsKey(paramName))
                    {
                        result = settings[paramName];
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Write("Ошибка определения параметра фильтра \"DirectionFilter\":\r\n" + exp.Message, EventLogEntryType.Error, 2);
                result = defaultValue;
            }
            return result;
        }

        /// <summary>
        /// Subclasses process each incoming message here and emit results through HandleFilterData.
        /// </summary>
        public abstract void OnEvent(object sender, RFIDMessage e);
    }
}
