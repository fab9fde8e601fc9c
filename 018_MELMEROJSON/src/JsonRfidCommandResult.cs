using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml.Serialization;

using MELMERO.CommunicationClient.Interfaces;

using RFIDTools.SerializedObjects;

namespace MELMERO.JSON
{
    /// <summary>
    /// Класс контейнера для сериализации и последующей десериализации объектов результатов команд
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class JsonRfidCommandResult
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RFIDCommandResult _rfidCommandResult;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ТипКонтейнер _контейнер;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private типСообщение _сообщение;

        /// <summary>
        /// Оборачиваемый объект - непосредственный источник сериализации
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public RFIDCommandResult RfidCommandResult
        {
            get { return _rfidCommandResult; }
            set { _rfidCommandResult = value; }
        }

        /// <summary>
        /// Оборачиваемый объект - непосредственный источник сериализации
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ТипКонтейнер Контейнер
        {
            get { return _контейнер; }
            set { _контейнер = value; }
        }

        /// <summary>
        /// Оборачиваемый объект - непосредственный источник сериализации
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public типСообщение Сообщение
        {
            get { return _сообщение; }
            set { _сообщение = value; }
        }

        /// <summary>
        /// Метод привязки конкретного объекта результата команды - последующая сериализация объекта, ограничена догматами основного интерфейса объекта
        /// </summary>
        /// <param name="baseRfidCommandResult"></param>
        public JsonRfidCommandResult ( RFIDCommandResult baseRfidCommandResult)
        {
            RfidCommandResult = baseRfidCommandResult;
        }
        
        public JsonRfidCommandResult(ТипКонтейнер контейнер)
        {
            Контейнер = контейнер;
        }
        
        public JsonRfidCommandResult(типСообщение сообщение)
        {
            Сообщение = сообщение;
        }

        /// <summary>
        /// Формирование списка моделированых в данный момент КСРИД объектов.
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<Type> GetKnownType()
        {
            List<Type> lst = new List<Type>();
            lst.AddRange(CommandInformer.GetCommandTypesInternal());

            var lst1 = SerializedZensarioObject.GetKnownType();
            lst.AddRange(lst1);
            return lst;
        }

        /// <summary>
        /// Десериализация предварительно сериализованного контейнера с результатом выполнения команды ридером
        /// </summary>
        /// <param name="dataToDeSerialize"></param>
        /// <param name="messageEncoding"></param>
        /// <returns></returns>
        public static JsonRfidCommandResult DeSerialiseFromJson(string dataToDeSerialize, Encoding messageEncoding)
        {
            JsonRfidCommandResult retVal = null;
            if (string.IsNullOrWhiteSpace(dataToDeSerialize)) return null;
            
            using (MemoryStream memStr = new MemoryStream(messageEncoding.GetBytes(dataToDeSerialize)))
            {
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(JsonRfidCommandResult));
                retVal = (JsonRfidCommandResult)ser.ReadObject(memStr);
                memStr.Close();
            }
            return retVal;
        }
        
        /// <summary>
        /// Сериализация конкретного объекта результата в JSON
        /// </summary>
        /// <param name="dataToSerialize"></param>
        /// <returns></returns>
        public static string SerialiseToJson(JsonRfidCommandResult dataToSerialize)
        {
            string retVal = string.Empty;
            if (dataToSerialize == null) return retVal;

            using (MemoryStream memStr = new MemoryStream())
            {
                
                DataContractJsonSerializer ser = new DataContractJsonSerializer(dataToSerialize.GetType());
                ser.WriteObject(memStr, dataToSerialize);
                memStr.Position = 0;

                using (StreamReader sr = new StreamReader(memStr))
                {
                    retVal = sr.ReadToEnd();
                    sr.Close();
                }
                memStr.Close();
            }
            return retVal;
        }
    }
}
