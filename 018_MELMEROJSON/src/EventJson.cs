using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

using MELMERO.CommunicationClient.Interfaces;

namespace MELMERO.JSON
{
    /// <summary>
    /// Класс данных с информацией о метке - простое сопоставление значения properties по списку свойств информации о метке.
    /// </summary>
    [DataContract]
    public class JsonTagInfo
    {
        [DataMember] internal string MemBank;
        [DataMember] internal string Value;
    }

    /// <summary>
    /// Побликуемые данные: набор свойств cобытия - информации о считанных метках и указания источника события.
    /// </summary>
    [DataContract]
    public class JsonEvent
    {
        [DataMember] internal string Reader; // The name of the reader that read the tag.
        [DataMember] internal string Antenna; // The antenna that read the tag.
        [DataMember] internal List<JsonTagInfo> TagData;  // Tag data.
        [DataMember] internal string Direction; // The direction that indicates the direction of the tag.
        [DataMember] internal string EventTime; // Дата и время считывания тэга - хранится в виде строки 

        /// <summary>
        /// Основной Метод - преобразование данных RFIDMessage в Json собитие.
        /// </summary>
        /// <param name="tagInfo"></param>
        /// <returns></returns>
        public static JsonEvent GetJsonEventObject(RFIDMessage tagInfo)
        {
            if (tagInfo == null) return null;

            try
            {
                var retVal = new JsonEvent()
                    {
                        Reader = tagInfo.Reader,
                        TagData = new List<JsonTagInfo>(),
                        EventTime = string.Format("{0:yyyy-MM-ddTHH:mm:ss}", tagInfo.CreationDate)
                    };

                var props = tagInfo.GetType().GetProperties();
                foreach (PropertyInfo prop in props)
                {
                    if (prop == null) continue;

                    var v = prop.GetValue(tagInfo, null);
                    if (v == null) continue;

                    switch (prop.Name)
                    {
                        case "Antenna": retVal.Antenna = v.ToString(); break;
                        case "Direction": retVal.Direction = v.ToString(); break;
                        case "RfidTag": retVal.TagData.Add(new JsonTagInfo() { MemBank = "EPC", Value = v.ToString() }); break;
                        case "MemBankInfo": if (v is List<TagMemBankInfo>) ((List<TagMemBankInfo>)v).ForEach(item => { if (item.MemBank != MemBank.Undefined && !string.IsNullOrWhiteSpace(item.HEXData)) retVal.TagData.Add(new JsonTagInfo() { MemBank = item.MemBank.ToString(), Value = item.HEXData }); }); break;
                    }
                }

                return retVal;
            }
            catch (Exception) { return null; }
        }

    }

    /// <summary>
    /// Локальный класс - контейнер для сериализации набора событий
    /// </summary>
    [DataContract]
    public class JsonEventList
    {
        [DataMember] internal List<JsonEvent> EventList = new List<JsonEvent>();
    }

    /// <summary>
    /// Класс методов сериализации событий в строковый формат (json).
    /// </summary>
    public class JsonEventSerializer
    {
        /// <summary>
        /// Сериализация конкретно типизированного объекта.
        /// </summary>
        /// <param name="dataToSerialize">Сериализуемый объект.</param>
        /// <returns></returns>
        private static string SerialiseToJson(object dataToSerialize)
        {
            if (dataToSerialize == null) return string.Empty;

            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    var serializer = new DataContractJsonSerializer(dataToSerialize.GetType());
                    serializer.WriteObject(stream, dataToSerialize);
                    stream.Position = 0;

                    using (var sr = new StreamReader(stream)) { return sr.ReadToEnd(); }
                }
            }
            catch (Exception) { return string.Empty; }
        }

        /// <summary>
        /// Сериализация набора событий - представленного отдельными метками.
        /// </summary>
        /// <param name="tagListToSerialize"></param>
        /// <returns></returns>
        public static string GetJsonData(List<RFIDMessage> tagListToSerialize)
        {
            if (tagListToSerialize == null) return string.Empty;

            var eventsToSerialize = new JsonEventList();
            tagListToSerialize.ForEach(item =>
                {
                    JsonEvent h = JsonEvent.GetJsonEventObject(item);
                    if (h != null) eventsToSerialize.EventList.Add(h);
                });
            return SerialiseToJson(eventsToSerialize);
        }

        /// <summary>
        /// Сериализация единичного события - представленного отдельной меткой.
        /// </summary>
        /// <param name="tagToSerialize"></param>
        /// <returns></returns>
        public static string GetJsonData(RFIDMessage tagToSerialize)
        {
            JsonEvent h = JsonEvent.GetJsonEventObject(tagToSerialize);
            return SerialiseToJson(h);
        }
    }

    /// <summary>
    /// Класс методов публикации данных - событий в канале связи.
    /// </summary>
    public class JsonEventPublisher
    {
        #region Контроль доступа к каналу публикации события

        /// <summary> Время (в секундах) в течении которого канал будет отключен - считаясь недоступным </summary>
        private static readonly int channalResetTimeout = 30;

        /// <summary> Связь с каждым каналом публикации производится по недоступности произошедшей в определенное время - для возможности автоматического восстановления канала </summary>
        private struct ConnectionStatus
        {
            public DateTime CheckTime;
            public bool IsOk;
            public string Url;
        }

        /// <summary> Основной объект проверки состояния каналов публикаций хранимый в памяти </summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, ConnectionStatus> connectionStatus = new System.Collections.Concurrent.ConcurrentDictionary<string, ConnectionStatus>();

        #endregion

        #region Реализация методов публикации данных

        /// <summary>
        /// Установка Basic-текстовой авторизации для текущего соединения будет применен тогда, когда сервер передаст фрейм с заголовком "401"&"WWW-Authentication"
        /// </summary>
        /// <param name="request"></param>
        private static void SetBasicAuthHeader(WebRequest request, string userName, string userPassword)
        {
            var credentialCache = new CredentialCache();
            credentialCache.Add(request.RequestUri, "Basic", new NetworkCredential(userName, userPassword));
            request.Credentials = credentialCache;
        }

        /// <summary>
        /// Публикация значения в принимающий сервис. 
        /// </summary>
        /// <param name="url">Адрес публикации</param>
        /// <param name="dataToPub">Данные публикации - тело запроса</param>
        /// <returns></returns>
        public static string PostEventData(string url, string dataToPub, string userName = null, string userPassword = null)
        {
            string pubErrText = RFIDTools.RFIDEnvironment.CommonStatusOK;

            if (string.IsNullOrWhiteSpace(url)) return pubErrText;
            if (string.IsNullOrWhiteSpace(dataToPub)) return pubErrText;

            WebRequest webRequest = WebRequest.Create(url);
            if (!string.IsNullOrWhiteSpace(userName) && !string.IsNullOrWhiteSpace(userPassword))
            {
                SetBasicAuthHeader(webRequest, userName, userPassword);
            }

            var request = (HttpWebRequest)webRequest;
            request.ContentType = "application/json; charset=utf-8";
            request.Method = "POST";
            request.Timeout = 15000;
            try
            {
                ConnectionStatus oprStatus = connectionStatus.GetOrAdd(url, new ConnectionStatus { CheckTime = DateTime.Now, IsOk = true, Url = url });
                if (!oprStatus.IsOk) if (DateTime.Now.CompareTo(oprStatus.CheckTime.AddSeconds(channalResetTimeout)) < 0) return pubErrText;

                using (StreamWriter swrite = new StreamWriter(request.GetRequestStream()))
                {
                    swrite.Write(dataToPub);

                    swrite.Flush();
                    swrite.Close();
                }

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    using (StreamReader sread = new StreamReader(response.GetResponseStream())) { sread.Close(); }
                    response.Close();
                }

                if (!oprStatus.IsOk)
                {
                    oprStatus = new ConnectionStatus { CheckTime = DateTime.Now, IsOk = true, Url = url };
                    connectionStatus.AddOrUpdate(url, oprStatus, (key, existedVal) => oprStatus);
                    pubErrText = string.Format("Канал публикации \"{0}\" восстановлен ", url);
                }
            }
            catch (Exception ex)
            {
                var oprStatusNok = new ConnectionStatus { CheckTime = DateTime.Now, IsOk = false, Url = url };
                connectionStatus.AddOrUpdate(url, oprStatusNok, (key, existedVal) => oprStatusNok);

                pubErrText = string.Format("Ошибка публикации данных в канал \"{0}\"; Попытка восстановления через {1}сек. ", url, channalResetTimeout);
                pubErrText += ex.Message + (ex.InnerException != null ? "\r\nInnerException:\r\n" + ex.InnerException.Message : string.Empty);
            }

            return pubErrText;
        }
        #endregion
    }
}
