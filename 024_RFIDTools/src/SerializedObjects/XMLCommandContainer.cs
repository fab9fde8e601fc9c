using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace RFIDTools.SerializedObjects
{
    /// <summary>
    /// Класс-обертка над сериализуемым объектом команды на общение с сервером - ТипКонтейнер, с целью скрыть логику работы с ним
    /// </summary>
    public class XMLCommandContainer : SerializedZensarioObject
    {
        #region SerializedZensarioObject members

        public override Object SerializedObject
        {
            get { return commandContainer; }
        }

        #endregion SerializedZensarioObject members

        #region public properties

        /// <summary>
        /// ТипКонтейнер - обертываемый сериализуемый объект
        /// </summary>
        public ТипКонтейнер CommandContainer
        {
            get { return commandContainer; }
        }

        #endregion public properties

        #region private fields

        private ТипКонтейнер commandContainer = null;

        #endregion private fields

        #region public constructors

        /// <summary>
        ///  Конструктор. Задает готоый объект ТипКонтейнер, в котором будут храниться цепочки сообщений
        /// </summary>
        /// <param name="commandData"></param>
        public XMLCommandContainer(ТипКонтейнер commandData)
        {
            if (commandData == null)
                SetEmptyContainer();
            else
                commandContainer = commandData;
        }

        /// <summary>
        /// Конструктор. Создает новый объект ТипКонтейнер, в котором будут храниться цепочки сообщений
        /// </summary>
        public XMLCommandContainer()
        {
            SetEmptyContainer();
        }

        #endregion public constructors

        #region public methods

        /// <summary>
        /// Метод создает новый пустой контейнер без сообщений
        /// </summary>
        public void SetEmptyContainer()
        {
            commandContainer = new ТипКонтейнер();
            commandContainer.Сообщение = new типСообщение[0];
        }

        /// <summary>
        /// Метод добавляет в контейнер пустое сообщение и возвращает ссылку на него
        /// </summary>
        /// <returns></returns>
        public типСообщение AddObject()
        {
            типСообщение messageToAdd = new типСообщение();
            if (commandContainer.Сообщение == null)
            {
                commandContainer.Сообщение = new типСообщение[] { messageToAdd };
            }
            else
            {
                List<типСообщение> message = commandContainer.Сообщение.ToList();
                message.Add(messageToAdd);
                commandContainer.Сообщение = message.ToArray();
            }

            return messageToAdd;
        }

        /// <summary>
        /// Метод добавляет в контейнер заполненное ранее сообщение
        /// </summary>
        /// <param name="objectToAdd"></param>
        public void AddObject(типСообщение objectToAdd)
        {
            if (objectToAdd == null)
                return;
            if (commandContainer.Сообщение == null)
            {
                commandContainer.Сообщение = new типСообщение[] { objectToAdd };
            }
            else
            {
                типСообщение[] messages = commandContainer.Сообщение;
                Array.Resize<типСообщение>(ref messages, messages.Length + 1);
                messages[messages.Length - 1] = objectToAdd;
                commandContainer.Сообщение = messages;
            }
        }

        #endregion public methods

        #region overridden methods

        /// <summary>
        /// Метод для расшифровки получаемых из реквестов объектов
        /// </summary>
        /// <param name="replyData"></param>
        /// <param name="oprStatus"></param>
        /// <returns></returns>
        public override bool SaveObjectInfo(out XMLCommandContainer replyData, out string oprStatus)
        {
            oprStatus = string.Empty;
            replyData = new XMLCommandContainer();
            replyData.SetEmptyContainer();

            Boolean retVal = CommandContainer != null;
            if (!retVal)
            { retVal = true;}
            else if (CommandContainer.Сообщение == null)
            {retVal = true; }
            else if (CommandContainer.Сообщение.Length == 0)
            {retVal = true; }
            else
            {
                foreach (типСообщение message in CommandContainer.Сообщение)
                {
                    XMLCommandInfo objCommand = new XMLCommandInfo(message);
                    XMLCommandContainer resultMessage;
                    bool saved = objCommand.SaveObjectInfo(out resultMessage, out oprStatus);
                    //Теперь строки ответа надо добавить в ответный контейнер
                    foreach (типСообщение item in resultMessage.CommandContainer.Сообщение) replyData.AddObject(item);
                    if (!saved)
                    {
                        if (!String.IsNullOrWhiteSpace(oprStatus))
                            oprStatus = String.Concat("Обработка сообщения прервана:", Environment.NewLine, oprStatus);
                        retVal = false;
                        return retVal;
                    }
                }

                retVal = true;
            }

            return retVal;
        }

        #endregion overridden methods
    }
}
