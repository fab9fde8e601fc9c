/*
 * Runs an HTTP listener on a background thread that takes JSON RFID requests, answers each with a
 * JSON result and logs failures to the Windows event log. Settings come from an
 * XMLConfigParameters tree: the bind address, the message encoding, the RFID timeout, the event
 * source name and whether to stop after a listening error. Start launches Listen, which keeps one
 * asynchronous accept pending at a time. ListenerCallback handles each request through
 * GetResponse, ProcessInput and the JSON helpers. The isWorking flag, shared with Stop, ends the
 * loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MELMERO.CommunicationClient;
using MELMERO.CommunicationClient.Interfaces;
using MELMERO.JSON;
using RFIDTools.SerializedObjects;
using RFIDTools.XMLConfig;

namespace MELMERO.HTTP
{
    public class MelmeroHttpServer
    {
        /// <summary>
        /// Thread running Listen; Start aborts any previous one before replacing it.
        /// </summary>
        private Thread serverThread = null;
        private HttpListener listener;
        private readonly IPAddress serverAddress;
        private readonly int port;
        private readonly XMLConfigParameters wcfConfig;
        /// <summary>
        /// Loop flag read by Listen. Start sets it and Stop clears it, and Listen notices a cleared
        /// flag within one 2000 ms wait slice.
        /// </summary>
        private bool isWorking;
        /// <summary>
        /// RFID client that ProcessInput forwards RfidCommand requests to; while it is null, those
        /// requests get an error result instead.
        /// </summary>
        public Client ComClient { get; set; }

        /// <summary>
        /// True when the config is absent or the StopOnError key is missing, so by default Listen
        /// exits after the first exception in its accept loop.
        /// </summary>
        private bool StopOnError
        {
            get
            {
                return wcfConfig == null || wcfConfig.GetSingleValue(null, new List<string> { "TCPSettings", "HTTPServer", "StopOnError" }, true);
            }
        }

        /// <summary>
        /// Event log source name used for every WriteEntry call, falling back to the application
        /// domain's friendly name.
        /// </summary>
        private string SelfServiceName
        {
            get { return wcfConfig == null ? AppDomain.CurrentDomain.FriendlyName : wcfConfig.GetSingleValue(null, new List<string> { "General", "SelfServiceName" }, AppDomain.CurrentDomain.FriendlyName); }
        }

        private string ServerAddress
        {
            get
            {
                return "http://" + serverAddress.ToString() + ":" + port.ToString() + "/";
            }
        }

        /// <summary>
        /// Used both to decode incoming JSON in DeSerialiseFromJson and to encode every response
        /// body; utf-8 when the key is missing, and an unknown name makes Encoding.GetEncoding
        /// throw.
        /// </summary>
        public System.Text.Encoding MessageEncoding
        {
            get {
                return wcfConfig == null ? Encoding.Default : Encoding.GetEncoding(wcfConfig.GetSingleValue(null, new List<string> { "TCPSettings", "HTTPServer", "MessageEncoding" }, "utf-8")); 
            
            }
        }

        /// <summary>
        /// Converts configured seconds to milliseconds, so the default 5 gives 5000. It reads
        /// wcfConfig without a null check, which the constructor makes safe to rely on.
        /// </summary>
        private int MelmeroCommunicationTimeout
        {
            get { return wcfConfig.GetSingleValue(null, new List<string> { "TCPSettings", "HTTPServer", "MELMEROCommunicationTimeout" },5)*1000; }
        }

        public MelmeroHttpServer(XMLConfigParameters wcfConfig)
        {
            this.wcfConfig = wcfConfig;
            if (this.wcfConfig == null)
                throw new Exception("Не определены параметры конфигурации");

            string hostAndPort = this.wcfConfig.GetSingleValue(null, new List<string> { "TCPSettings", "HTTPServer", "Address" }, "");
            if (string.IsNullOrWhiteSpace(hostAndPort))
                throw new Exception("Отсутствуют настройки локального сервера HTTP");
            string[] parts = hostAndPort.Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 2)
                throw new Exception("Неверный формат адреса для регистрации сервера HTTP: \"" + hostAndPort + "\"");
            // IPAddress.Parse and Convert.ToInt32 throw on malformed text, so a bad host or port
            // also fails construction.
            serverAddress = IPAddress.Parse(parts[0]);
            port = Convert.ToInt32(parts[1]);
            isWorking = false;
        }

        /// <summary>
        /// Any previous listener thread is aborted first. isWorking is set before the new thread
        /// starts so that Listen's loop runs.
        /// </summary>
        public void Start()
        {
            if (serverThread != null)
                serverThread.Abort();
            isWorking = true;
            serverThread = new Thread(Listen);
            serverThread.Start();
        }


        /// <summary>
        /// Only clears the flag. Listen leaves its wait within 2000 ms, closes the listener and the
        /// thread ends; this method does not wait for that.
        /// </summary>
        public void Stop()
        {
            isWorking = false;
        }

        /// <summary>
        /// Returns an empty string when serialisation throws, after logging it, so the client then
        /// gets an empty body.
        /// </summary>
        private string SerialiseToJson(JsonRfidCommandResult dataToSerialize)
        {
            string result = string.Empty;
            try
            {
                result = JsonRfidCommandResult.SerialiseToJson(dataToSerialize);
            }
            catch (Exception ex)
            {
                System.Diagnostics.EventLog.WriteEntry(SelfServiceName, GetErrorMessage(ex), System.Diagnostics.EventLogEntryType.Error);
            }
            return result;
        }

        /// <summary>
        /// Returns null for blank input or a failed parse, logging the failure; ProcessInput
        /// answers both cases with "{}".
        /// </summary>
        private JsonRfidCommand DeSerialiseFromJson(string dataToDeSerialize)
        {
            JsonRfidCommand result = null;
            if (string.IsNullOrWhiteSpace(dataToDeSerialize))
                return null;
            try
            {
                result = JsonRfidCommand.DeSerialiseFromJson(dataToDeSerialize, MessageEncoding);
            }
            catch (Exception ex)
            {
                System.Diagnostics.EventLog.WriteEntry(SelfServiceName, GetErrorMessage(ex), System.Diagnostics.EventLogEntryType.Error);
            }
            return result;
        }

        /// <summary>
        /// Log text holds the server prefix, the exception message, the message of one level of
        /// inner exception if any, and the stack trace when present.
        /// </summary>
        private string GetErrorMessage(Exception exception)
        {
            string message = "Сервис HTTP (\"" + ServerAddress + "\"):\r\n" + exception.Message;
            if (exception.InnerException != null)
            {
                message += "\r\nInternalException:\r\n";
                message += exception.InnerException.Message;
            }
            if (!string.IsNullOrWhiteSpace(exception.StackTrace))
            {
                message += "\r\n";
                message += exception.StackTrace;
            }
            return message;
        }

        /// <summary>
        /// Reads the whole body with the encoding the request declares. A read failure is logged
        /// and leaves the body empty, which ProcessInput answers with "{}".
        /// </summary>
        private string GetResponse(HttpListenerRequest request)
        {
            string data = string.Empty;
            try
            {
                using (StreamReader reader = new StreamReader(request.InputStream, request.ContentEncoding))
                {
                    data = reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.EventLog.WriteEntry(SelfServiceName, GetErrorMessage(ex), System.Diagnostics.EventLogEntryType.Error);
            }
            return ProcessInput(data);
        }

        /// <summary>
        /// Handles only the first non-null part of the request, in the order RfidCommand,
        /// Контейнер, Сообщение. A request with none of them, or one that fails to parse, gets
        /// "{}".
        /// </summary>
        private string ProcessInput(string jsonData)
        {
            JsonRfidCommand incomeRequest = DeSerialiseFromJson(jsonData);
            if (incomeRequest == null)
                return "{}";
            if (incomeRequest.RfidCommand != null)
            {
                if (ComClient != null)
                {
                    // The command runs on a pool task so that the wait below can be bounded by
                    // MelmeroCommunicationTimeout.
                    Task<RFIDCommandResult> task = Task<RFIDCommandResult>.Factory.StartNew(() => ComClient.ExecCommand(this, incomeRequest.RfidCommand));
                    // After the timeout IsCompleted is false, and the error result states the
                    // limit in seconds: 5000 ms is reported as 5. A faulted task still counts as
                    // completed, so task.Result rethrows and ListenerCallback sends back the
                    // exception message.
                    task.Wait(MelmeroCommunicationTimeout);
                    if (task.IsCompleted)
                        return SerialiseToJson(new JsonRfidCommandResult(task.Result));
                    return SerialiseToJson(new JsonRfidCommandResult(new RFIDCommandGeneralErrorResult
                    {
                        IsOK = false,
                        Status = "Сервер RFID не ответил в течение" + (MelmeroCommunicationTimeout / 1000).ToString() + "сек."
                    }));
                }
                return SerialiseToJson(new JsonRfidCommandResult(new RFIDCommandGeneralErrorResult
                {
                    IsOK = false,
                    Status = "Отсутствует подключение к серверу RFID"
                }));
            }
            else if (incomeRequest.Контейнер != null)
            {
                // SaveObjectInfo reports success through its return value and fills
                // resultContainer and error through out parameters, so their initial values are
                // always replaced.
                XMLCommandContainer requestContainer = new XMLCommandContainer(incomeRequest.Контейнер);
                XMLCommandContainer resultContainer = new XMLCommandContainer();
                string error = string.Empty;
                // On success, an empty message list gets a single synthesised OperationStatus
                // message with comment OK; otherwise the returned container is sent back
                // unchanged.
                if (requestContainer.SaveObjectInfo(out resultContainer, out error))
                    if (!resultContainer.CommandContainer.Сообщение.Any())
                    {
                        return SerialiseToJson(new JsonRfidCommandResult(new ТипКонтейнер
                           {
                               Сообщение = new[] { 
                                   new типСообщение
                                       {
                                           ВидДокумента = ВидыДокументов.УправлениеРFID,
                                           ВидСообщения = "OperationStatus",
                                           Комментарий = "OK"
                                       }     }
                           }));
                    }
                    else
                        return SerialiseToJson(new JsonRfidCommandResult(resultContainer.CommandContainer));

                // Reached only when SaveObjectInfo fails; its error text becomes the comment of an
                // OperationStatus message.
                return SerialiseToJson(new JsonRfidCommandResult(new ТипКонтейнер
                         {
                             Сообщение = new[] { 
                                   new типСообщение
                                       {
                                           ВидДокумента = ВидыДокументов.УправлениеРFID,
                                           ВидСообщения = "OperationStatus",
                                           Комментарий = error
                                       }     }
                         }));
            }
            else if (incomeRequest.Сообщение != null)
            {
                // Follows the Контейнер branch for a single message, except that each synthesised
                // reply copies НомерДокумента and Дата from the request.
                XMLCommandInfo requestContainer = new XMLCommandInfo(incomeRequest.Сообщение);
                XMLCommandContainer resultContainer = new XMLCommandContainer();
                string error = string.Empty;
                if (requestContainer.SaveObjectInfo(out resultContainer, out error))
                    if (!resultContainer.CommandContainer.Сообщение.Any())
                    {
                        return SerialiseToJson(new JsonRfidCommandResult(new ТипКонтейнер
                        {
                            Сообщение = new[] { 
                                   new типСообщение
                                       {
                                           ВидДокумента = ВидыДокументов.УправлениеРFID,
                                           ВидСообщения = "OperationStatus",
                                           НомерДокумента = incomeRequest.Сообщение.НомерДокумента,
                                           Дата = incomeRequest.Сообщение.Дата,
                                           Комментарий = "OK"
                                       }     }
                        }));
                    }
                    else
                        return SerialiseToJson(new JsonRfidCommandResult(resultContainer.CommandContainer));

                return SerialiseToJson(new JsonRfidCommandResult(new ТипКонтейнер
                {
                    Сообщение = new[] { 
                                   new типСообщение
                                       {
                                           ВидДокумента = ВидыДокументов.УправлениеРFID,
                                           ВидСообщения = "OperationStatus",
                                           НомерДокумента = incomeRequest.Сообщение.НомерДокумента,
                                           Дата = incomeRequest.Сообщение.Дата,
                                           Комментарий = error
                                       }     }
                }));
            }
            else
                return "{}";
        }

        /// <summary>
        /// Runs when a pending accept completes. If building the reply throws, the exception
        /// message is sent in an OperationStatus message instead. Any other failure here is logged
        /// and no reply is written.
        /// </summary>
        private void ListenerCallback(IAsyncResult result)
        {
            try
            {
                HttpListener listener = (HttpListener)result.AsyncState;
                HttpListenerContext context = listener.EndGetContext(result);
                HttpListenerResponse response = context.Response;
                byte[] buffer = new byte[0];
                try
                {
                    buffer = MessageEncoding.GetBytes(GetResponse(context.Request));
                }
                catch (Exception ex)
                {
                    buffer = MessageEncoding.GetBytes(SerialiseToJson(new JsonRfidCommandResult(new ТипКонтейнер{ Сообщение = new []
                                   { 
                                    new типСообщение
                                       {
                                           ВидДокумента = ВидыДокументов.УправлениеРFID,
                                           ВидСообщения = "OperationStatus",
                                           Комментарий = ex.Message
                                       } } })));
                }
                // ContentLength64 must be set before the output stream is written; closing the
                // stream finishes the response.
                response.ContentLength64 = buffer.Length;
                response.OutputStream.Write(buffer, 0, buffer.Length);
                response.OutputStream.Flush();
                response.OutputStream.Close();
                buffer = null;
            }
            catch (Exception ex)
            {
                System.Diagnostics.EventLog.WriteEntry(SelfServiceName, GetErrorMessage(ex), System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Creates, starts and finally closes the listener. If adding the prefix or starting fails,
        /// the error is logged and the thread returns at once with isWorking still true.
        /// </summary>
        private void Listen()
        {
            listener = new HttpListener();

            try
            {
                listener.Prefixes.Add(ServerAddress);
                listener.Start();
            }
            catch (Exception ex)
            {
                System.Diagnostics.EventLog.WriteEntry(SelfServiceName, GetErrorMessage(ex), System.Diagnostics.EventLogEntryType.Error);
                return;
            }
            while (isWorking)
            {
                try
                {
                    AsyncCallback callback = new AsyncCallback(ListenerCallback);
                    // Passing the listener as the state lets ListenerCallback reach it without the
                    // field.
                    IAsyncResult result = listener.BeginGetContext(callback, listener);
                    // Waits in 2000 ms slices until this accept completes or Stop clears the flag;
                    // only then is the next accept begun.
                    while (isWorking && !result.AsyncWaitHandle.WaitOne(2000, true))
                    {
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.EventLog.WriteEntry(SelfServiceName, GetErrorMessage(ex), System.Diagnostics.EventLogEntryType.Error);
                    // With StopOnError false the loop just begins a new accept; with the default
                    // true it logs a warning and leaves.
                    if (StopOnError)
                    {
                        System.Diagnostics.EventLog.WriteEntry(SelfServiceName, "HTTP сервис остановлен", System.Diagnostics.EventLogEntryType.Warning);
                        break;
                    }
                }
            }
            try
            {
                // Closing also abandons any accept still pending when the loop ends; an exception
                // from Close is ignored.
                listener.Close();
            }
            catch { }
        }
    }
}
