/*
 * Holds what every command result carries, a success flag and an optional diagnostic text, and
 * gives each result a Clone built on reflection. Clone creates a new instance of the runtime type
 * and walks its properties, public and private. Generic list and dictionary properties whose first
 * element is ICloneable are filled with clones of their elements; other lists and dictionaries end
 * up shared with the source. Status turns blank text into null, so that text is left out of the
 * serialized message.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  [DataContract]
  public abstract class RFIDCommandResult : ICloneable
  {
    /// <summary>
    /// Works on the runtime type, so a subclass gets back an instance of that subclass with its own
    /// properties filled; the caller casts the returned object.
    /// </summary>
    public object Clone()
    {
      // Activator needs a public parameterless constructor on the concrete result type, and every
      // property it sets is then overwritten from this instance.
      object newRfidCommand = Activator.CreateInstance(GetType());

      // If the concrete type declares a field named _useClone, it is true while properties are
      // copied and is set back to false before returning.
      FieldInfo fiUseClone = GetType().GetField("_useClone", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      if (fiUseClone != null)
      {
        fiUseClone.SetValue(newRfidCommand, true);
      }

      PropertyInfo[] properties = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      foreach (PropertyInfo pi in properties)
      {
        if (pi.PropertyType.IsGenericType)
        {
          if (pi.PropertyType.GetInterface("IList", true) != null)
          {
            var existingListIList = pi.GetValue(this, null) as IList;
            // Only the first item is tested, but every item is then cast to ICloneable, so all
            // items must be cloneable or the cast throws.
            if (existingListIList != null && existingListIList.Count > 0 && existingListIList[0].GetType().GetInterface("ICloneable", true) != null)
            {
              // Clones are added to the list the new instance already holds, so this path needs
              // the constructor to have created that list.
              var newListIList = (IList) pi.GetValue(newRfidCommand, null);
              foreach (var item in existingListIList)
              {
                var newItem = (ICloneable) item;
                newListIList.Add(newItem.Clone());
              }
            }
            else
            {
              // Null, empty and non-cloneable lists are assigned as they are, so the copy and the
              // source share one list object.
              pi.SetValue(newRfidCommand, existingListIList, null);
            }
          }
          if (pi.PropertyType.GetInterface("IDictionary", true) != null)
          {
            var existingListIDictionary = pi.GetValue(this, null) as IDictionary;
            if (existingListIDictionary != null && existingListIDictionary.Count > 0 && existingListIDictionary.Values.Cast<object>().First().GetType().GetInterface("ICloneable", true) != null)
            {
              var newListIDictionary = (IDictionary) pi.GetValue(newRfidCommand, null);
              foreach (DictionaryEntry item in existingListIDictionary)
              {
                var newItem = (ICloneable) item.Value;
                newListIDictionary[item.Key] = newItem.Clone();
              }
            }
            else
            {
              pi.SetValue(newRfidCommand, existingListIDictionary, null);
            }
          }
          // Any other generic property type, such as Nullable<T>, is not copied and keeps whatever
          // the constructor gave it.
          continue;
        }
        if (pi.PropertyType.GetInterface("ICloneable", true) != null && pi.GetValue(this, null) != null)
        {
          var newPiValueIClonable = (ICloneable) pi.GetValue(this, null);
          pi.SetValue(newRfidCommand, newPiValueIClonable.Clone(), null);
        }
        else
        {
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
    /// Признак, успешно ли выполнилась команда
    /// </summary>
    [DataMember(EmitDefaultValue = true)]
    public bool IsOK { get; set; }

    /// <summary>
    /// Текстовая строка для диагностики описывающая выполнение команды
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Status
    {
      get { return status; }
      set
      {
        // For example, "" or "   " becomes null, and with EmitDefaultValue false the Status
        // element is then not written at all.
        status = String.IsNullOrWhiteSpace(value) ? null : value;
      }
    }
    private string status = null;
  }
}
