/*
 * Wraps one RFID command, container or message object in a data contract so it can be turned into
 * JSON and back with DataContractJsonSerializer. Each constructor fills one of the three wrapped
 * members, and SerialiseToJson writes whichever members are set. DeSerialiseFromJson rebuilds the
 * wrapper from text. GetKnownType supplies the concrete types the serializer may meet inside the
 * wrapped members.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

using MELMERO.CommunicationClient.Interfaces;

using RFIDTools.SerializedObjects;

namespace MELMERO.JSON
{
    /// <summary>
    /// Класс контейнера для сериализации и последующей десериализации объектов команд
    /// </summary>
    [DataContract(Namespace = "")]
    [KnownType("GetKnownType")]
    public class JsonRfidCommand
    {
        /// <summary>
        /// The backing fields are hidden from the debugger; the serializer reads and writes the
        /// data-member properties instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RFIDCommand _rfidCommand;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ТипКонтейнер _контейнер;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private типСообщение _сообщение;

        /// <summary>
        /// Оборачиваемый объект - непосредственный источник сериализации
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public RFIDCommand RfidCommand
        {
            get { return _rfidCommand; }
            set { _rfidCommand = value; }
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
        /// Only RfidCommand is set here, so Контейнер and Сообщение stay null; with
        /// EmitDefaultValue = false they are left out of the JSON, and the output holds the
        /// RfidCommand member alone.
        /// </summary>
        public JsonRfidCommand(RFIDCommand baseRfidCommand)
        {
            RfidCommand = baseRfidCommand;
        }
        
        public JsonRfidCommand(ТипКонтейнер контейнер)
        {
            Контейнер = контейнер;
        }
        
        public JsonRfidCommand(типСообщение сообщение)
        {
            Сообщение = сообщение;
        }

        /// <summary>
        /// Формирование списка моделированых в данный момент КСРИД объектов.
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<Type> GetKnownType()
        {
            // The KnownType attribute names this method, so the serializer calls it to learn which
            // derived types may appear in the wrapped members; a type missing from both lists
            // fails to serialize or deserialize.
            List<Type> lst = new List<Type>();
            lst.AddRange(CommandInformer.GetCommandTypesInternal());
            
            var lst1 = SerializedZensarioObject.GetKnownType();
            lst.AddRange(lst1);
            return lst;
        }
        
        /// <summary>
        /// Десериализация объекта из JSON
        /// </summary>
        /// <param name="dataToDeSerialize">Объект моделирующий команду ридеру RFIDCommand</param>
        /// <param name="messageEncoding">Кодировка строки передаваемой при вызове метода</param>
        /// <returns></returns>
        public static JsonRfidCommand DeSerialiseFromJson(string dataToDeSerialize, Encoding messageEncoding)
        {
            JsonRfidCommand res = null;
            // Null, empty or whitespace text returns null before the encoding is used.
            if (string.IsNullOrWhiteSpace(dataToDeSerialize)) return null;

            // The text becomes bytes through the caller's encoding; a null messageEncoding throws
            // here.
            using (MemoryStream memStr = new MemoryStream(messageEncoding.GetBytes(dataToDeSerialize)))
            {
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(JsonRfidCommand));
                // Malformed JSON or unknown types throw from ReadObject, and nothing here catches
                // them, so the caller gets the exception.
                res = (JsonRfidCommand)ser.ReadObject(memStr);
                memStr.Close();
            }
            return res;
        }
        
        /// <summary>
        /// Сериализация объекта в JSON
        /// </summary>
        /// <param name="dataToSerialize"></param>
        /// <returns></returns>
        public static string SerialiseToJson(JsonRfidCommand dataToSerialize)
        {
            string retVal = string.Empty;
            // A null wrapper gives an empty string, not JSON null.
            if (dataToSerialize == null) return retVal;
            
            using (MemoryStream memStr = new MemoryStream())
            {
                // Using the runtime type lets a subclass's data members be written too.
                DataContractJsonSerializer ser = new DataContractJsonSerializer(dataToSerialize.GetType());
                ser.WriteObject(memStr, dataToSerialize);
                // Rewinding is needed because WriteObject leaves the position at the end, and
                // ReadToEnd would otherwise return an empty string.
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
