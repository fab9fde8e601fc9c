/*
 * Base of every command: it carries a message id, a receiver kind and a receiver name, and it has
 * the same reflection-based Clone as the result base. The id is created on first read as a new
 * GUID string and is kept in StoredMessageID. The receiver enum is not a data member itself; it
 * goes over the wire as its name string through a private property and is rebuilt from that name
 * when a message is read.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Базовый класс для всех используемых команд. Содержит поля, которые используются как минимум в подклассах.
  /// </summary>
  [DataContract]
  public abstract class RFIDCommand : ICloneable
  {
    /// <summary>
    /// The copy reads MessageID through its getter, so a source that has no id yet gets a new GUID
    /// at that moment, and the clone receives the same value.
    /// </summary>
    public object Clone()
    {
      object newRfidCommand = Activator.CreateInstance(GetType());

      FieldInfo fiUseClone = GetType().GetField("_useClone", BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic);
      if (fiUseClone != null)
      {
        fiUseClone.SetValue(newRfidCommand, true);
      }

      // NonPublic brings in the private SerializedComandReceiver as well, so the receiver is
      // written to the copy both as the enum and through its name string.
      PropertyInfo[] properties = GetType().GetProperties(BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic);
      foreach (PropertyInfo pi in properties)
      {
        if (pi.PropertyType.IsGenericType)
        {
          if (pi.PropertyType.GetInterface("IList", true) != null)
          {
            var existingListIList = pi.GetValue(this, null) as IList;
            // The cloneable check looks only at item 0; every later item is cast to ICloneable as
            // well.
            if (existingListIList != null && existingListIList.Count > 0 && existingListIList[0].GetType().GetInterface("ICloneable", true) != null)
            {
              // Clones go into the list the new command already holds, so this path needs that
              // list to be created by the constructor.
              var newListIList = (IList) pi.GetValue(newRfidCommand, null);
              foreach (var item in existingListIList)
              {
                var newItem = (ICloneable)item;
                newListIList.Add(newItem.Clone());
              }
            }
            else
            {
              // Lists that are null, empty or not cloneable are shared by reference between the
              // source and the copy.
              pi.SetValue(newRfidCommand, existingListIList, null);
            }
          }
          if (pi.PropertyType.GetInterface("IDictionary", true) != null)
          {
            var existingListIDictionary = pi.GetValue(this, null) as IDictionary;
            if (existingListIDictionary != null && existingListIDictionary.Count > 0 && existingListIDictionary.Values.Cast<object>().First().GetType().GetInterface("ICloneable", true) != null)
            {
              var newListIDictionary = (IDictionary)pi.GetValue(newRfidCommand, null);
              foreach (DictionaryEntry item in existingListIDictionary)
              {
                var newItem = (ICloneable)item.Value;
                newListIDictionary[item.Key] = newItem.Clone();
              }
            }
            else
            {
              pi.SetValue(newRfidCommand, existingListIDictionary, null);
            }
          }
          // Generic properties that are neither lists nor dictionaries are skipped, so they keep
          // the constructor's value in the copy.
          continue;
        }
        if (pi.PropertyType.GetInterface("ICloneable", true) != null)
        {
          var newPiValueIClonable = (ICloneable) pi.GetValue(this, null);
          pi.SetValue(newRfidCommand, newPiValueIClonable == null ? null : newPiValueIClonable.Clone(), null);
        }
        else
        {
          // Values go across as they are, so a property of reference type points to the same
          // object in both commands.
          pi.SetValue(newRfidCommand, pi.GetValue(this, null), null);
        }
      }

      if (fiUseClone != null)
      {
        fiUseClone.SetValue(newRfidCommand, false);
      }
      return newRfidCommand;
    }

    /// <summary>
    /// Not a data member. Reading this field, unlike reading MessageID, never creates an id; it is
    /// null until an id has been made or after a blank value was set.
    /// </summary>
    internal string StoredMessageID = null;

    /// <summary>
    /// GUID, преобразованный в формат String, для идентификации соответствия командного сообщения и сообщения с результатом выполнения команды.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string MessageID
    {
      get
      {
        // The first read on a command without an id creates one and keeps it, so later reads and
        // the serialized message agree; because the getter never returns null, EmitDefaultValue
        // false never drops MessageID.
        if (String.IsNullOrWhiteSpace(StoredMessageID)) StoredMessageID = Guid.NewGuid().ToString();
        return StoredMessageID;
      }
      set
      {
        // Setting a blank value clears the id, and the next read then makes a new GUID.
        StoredMessageID = String.IsNullOrWhiteSpace(value) ? null : value;
      }
    }

    /// <summary>
    /// Получатель команды - см. класс RFIDComandReceiver
    /// </summary>
    [DataMember(EmitDefaultValue = false, Name = "ComandReceiver")]
    private string SerializedComandReceiver
    {
      // An enum's ToString is never null, so the receiver name is always written even though
      // EmitDefaultValue is false.
      get { return ComandReceiver.ToString(); }
      // When a message is read, the name is passed to EnumConverter.GetRFIDComandReceiverByName,
      // and what it returns becomes ComandReceiver.
      set { ComandReceiver = EnumConverter.GetRFIDComandReceiverByName(value); }
    }

    /// <summary>
    /// Has no DataMember attribute, so it reaches the message only through SerializedComandReceiver
    /// above.
    /// </summary>
    public RFIDComandReceiver ComandReceiver { get; set; }

    /// <summary>
    /// Имя получателя команды
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string ReceiverName { get; set; }
  }
}
