/*
 * Wraps one tag read event as a field dictionary inherited from InfoRFID. An event holds its tag
 * code, sensor GUID, event type, direction, event time, actual direction and access. Properties
 * map their own names to columns through _ObjDBFieldLink, e.g. TAG to unit_epc and EVENT_TIME to
 * time. Those columns key _ObjFldType and _ObjDBParamLink, which give each field's type and its
 * parameter for dbo.[MOD_OBSERVATION], and dbo.[VO_OBSERVATION] is the named view. Only ID
 * bypasses the base helpers: it writes the dictionary directly and, when GUID is null, fetches the
 * GUID for that ID from the view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Win32;
using System.Windows;
using System.Linq;
using System.Reflection;

namespace RFIDTools.DBObjects
{
   public class InfoObservation : InfoRFID
   {
      /// <summary>
      /// Ref fields
      /// </summary>
      static Dictionary<RefDBFieldType, string> _RefDBFieldLink = new Dictionary<InfoRFID.RefDBFieldType, string>() 
        { 
           { RefDBFieldType.ModMethod, "dbo.[MOD_OBSERVATION]" }, 
           { RefDBFieldType.ViewDBObject, "dbo.[VO_OBSERVATION]" }, 
           { RefDBFieldType.DBObjectID, "GUID" }, 
           { RefDBFieldType.ObjectID, "GUID" } 
        };
      /// <summary>
      /// Params
      /// </summary>
      static Dictionary<string, string> _ObjDBParamLink = new Dictionary<string, string>() { 
		           { "GUID", "@GUID" }
                  , { "ID", "@ID" }
                  , { "unit_epc", "@TAG" }
                  , { "sensor_id", "@SENSOR_GUID" }
                  , { "event_type", "@EVENT_TYPE" }
                  , { "direction", "@DESCRIPTION" }
                  , { "time", "@EVENT_TIME" }
                  , { "actual_dir", "@ACTUAL_DIR" }
                  , { "access", "@ACCESS" }

      };
      /// <summary>
      /// Object DB fields type
      /// </summary>
      static Dictionary<string, ObjDBType> _ObjFldType = new Dictionary<string, ObjDBType>() { 
		           { "GUID", new ObjDBType(SqlDbType.VarChar, 256) }
                  , { "ID", new ObjDBType(SqlDbType.Int, 0) }
                  , { "unit_epc", new ObjDBType(SqlDbType.VarChar, 256) }
                  , { "sensor_id", new ObjDBType(SqlDbType.VarChar, 256) }
                  , { "event_type", new ObjDBType(SqlDbType.VarChar, 256) }
                  , { "direction", new ObjDBType(SqlDbType.VarChar, 256) }
                  , { "time", new ObjDBType(SqlDbType.DateTime, 0) }
                  , { "actual_dir", new ObjDBType(SqlDbType.VarChar, 50) }
                  , { "access", new ObjDBType(SqlDbType.VarChar, 50) }

      };

      static Dictionary<string, string> _ObjDBFieldLink = new Dictionary<string, string>() { 
                { "GUID", "GUID" }
              , { "ID", "ID" }
              , { "TAG", "unit_epc" }
              , { "SENSOR_GUID", "sensor_id" }
              , { "EVENT_TYPE", "event_type" }
              , { "DIRECTION", "direction" }
              , { "EVENT_TIME", "time" }
              , { "ACTUAL_DIR", "actual_dir" }
              , { "ACCESS", "access" }
      };

      /// <summary>
      /// Non-nullable, unlike ID in InfoLocation, so an absent value is reported as 0 rather than
      /// null.
      /// </summary>
      public Int32 ID 
      {
         get
         {
            try
            {
               // A missing key, a null value, or a value Convert.ToInt32 rejects all read as 0.
               // For example, a stored "12" reads as 12, while "abc" throws inside and is caught
               // as 0.
               return Convert.ToInt32(_FieldsData.ContainsKey("ID") ? (_FieldsData["ID"] == null ? (object)0 : _FieldsData["ID"]) : (object)0);
            }
            catch
            {
               return 0;
            }
         }
         set
         {
            // Writes straight into _FieldsData with AddOrUpdate, adding the key or replacing its
            // value, instead of going through SetFieldValue.
            _FieldsData.AddOrUpdate("ID", value, (exKey, exVal) => value);
            // The cast makes this a plain reference check, so an empty-string GUID counts as set
            // and skips the lookup.
            if ((object)GUID == null)
            {
               List<Dictionary<string, object>> res = new List<Dictionary<string, object>>();
               // Queries with the value just stored, so the lookup always matches the ID the
               // caller assigned.
               CommonTools.execSQL(@"SELECT [GUID] FROM dbo.[VO_OBSERVATION] WHERE [ID] = @ID",
                                   new Dictionary<string, object>() { { "ID", _FieldsData["ID"] } }, ref res);
               // Zero or several matching rows leave GUID unset, so only a unique match is ever
               // taken.
               if (res != null && res.Count == 1)
                  GUID = res[0]["GUID"].ToString();
            }
            // Raises the change notice for ID by name once any GUID lookup has finished.
            NotifyChanged("ID");
         }
      }
      /// <summary>
      /// Each accessor takes its key from its own method name, get_TAG or set_TAG minus the
      /// four-character prefix, and looks it up in _ObjDBFieldLink. A property renamed without its
      /// key throws KeyNotFoundException.
      /// </summary>
      public String TAG 
      { 
          get 
          {
              return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); 
          }
          set 
          {
              string prop = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);
              SetFieldValue(_ObjDBFieldLink[prop], value, prop); 
          }
      }
      
      public String SENSOR_GUID 
      { 
          get 
          {
              return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); 
          }
          set 
          {
              string prop = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);
              SetFieldValue(_ObjDBFieldLink[prop], value, prop); 
          }
      }
      public String EVENT_TYPE 
      { 
          get 
          {
              return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); 
          }
          set 
          {
              string prop = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);
              SetFieldValue(_ObjDBFieldLink[prop], value, prop); 
          }
      }
      public String DIRECTION 
      { 
          get 
          {
              return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); 
          }
          set 
          {
              string prop = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);
              SetFieldValue(_ObjDBFieldLink[prop], value, prop); 
          }
      }
      public String ACCESS 
      { 
          get 
          {
              return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); 
          }
          set 
          {
              string prop = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);
              SetFieldValue(_ObjDBFieldLink[prop], value, prop); 
          }
      }
      /// <summary>
      /// Maps to the DateTime column time and is nullable, read through GetNullDTimeField.
      /// </summary>
      public Nullable<DateTime> EVENT_TIME 
      { 
          get 
          {
              return GetNullDTimeField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); 
          }
          set 
          {
              string prop = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);
              SetFieldValue(_ObjDBFieldLink[prop], value, prop); 
          }
      }
      public String ACTUAL_DIR 
      { 
          get 
          {
              return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); 
          }
          set 
          {
              string prop = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);
              SetFieldValue(_ObjDBFieldLink[prop], value, prop); 
          }
      }
      /// <summary>
      /// Ref fields
      /// </summary>
      public static Dictionary<RefDBFieldType, string> RefDBFieldLink
      {
          get
          {
              // Returns the shared static dictionary itself, so a caller's change affects every
              // InfoObservation.
              return InfoObservation._RefDBFieldLink;
          }
      }
      /// <summary>
      /// Params
      /// </summary>
      public static Dictionary<string, string> ObjDBParamLink
      {
          get
          {
              return InfoObservation._ObjDBParamLink;
          }
      }
      /// <summary>
      /// Object DB fields type
      /// </summary>
      public static Dictionary<string, ObjDBType> ObjFldType
      {
          get
          {
              return InfoObservation._ObjFldType;
          }
      }
      public static Dictionary<string, string> ObjDBFieldLink
      {
         get
         {
            return InfoObservation._ObjDBFieldLink;
         }
      }
      /// <summary>
      /// Creates an empty event with no database read.
      /// </summary>
      public InfoObservation() : base()
      {
      }

      /// <summary>
      /// Creating new single observation wrapper from exists GUID
      /// </summary>
      public InfoObservation(string GUID) : base(GUID) { if (autoUpdateEnable) GetInfoByGUID(); }

      /// <summary>
      /// Wraps the given field values without querying the database.
      /// </summary>
      public InfoObservation(Dictionary<string, object> FieldsData) : base(FieldsData) { }

      /// <summary>
      /// Always returns true, so no event field is checked before a save.
      /// </summary>
      protected override bool CheckSavedInfo()
      {
          bool res = true;
          
          return res;
      }
   }
}
