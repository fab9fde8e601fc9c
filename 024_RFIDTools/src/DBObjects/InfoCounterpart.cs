/*
 * Wraps one counterpart record, a person or partner with name, type, clock number, INN, password,
 * permission and photo, as a field dictionary inherited from InfoRFID. Each property finds its
 * column through _ObjDBFieldLink and reads or writes it through the base helpers. _ObjFldType and
 * _ObjDBParamLink are keyed by column and give each field's SQL type and its parameter for
 * dbo.[MOD_MOL], and dbo.[VO_MOL] is the named view. Type and permission are stored as enum names
 * in text and parsed back on every read. Setting the photo to null deletes the person's stored
 * images at once, not at save time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Win32;
using System.Windows;
using System.Reflection;

namespace RFIDTools.DBObjects
{
   /// <summary>
   /// RFIDCounterpart class
   /// </summary>
   public class InfoCounterpart : InfoRFID
   {
      /// <summary>
      /// Ref fields
      /// </summary>
      static Dictionary<RefDBFieldType, string> _RefDBFieldLink = new Dictionary<InfoRFID.RefDBFieldType, string>() 
        { 
           { RefDBFieldType.ModMethod, "dbo.[MOD_MOL]" }, 
           { RefDBFieldType.ViewDBObject, "dbo.[VO_MOL]" }, 
           { RefDBFieldType.DBObjectID, "GUID" }, 
           { RefDBFieldType.ObjectID, "GUID" } 
        };
      /// <summary>
      /// Params
      /// </summary>
      static Dictionary<string, string> _ObjDBParamLink = new Dictionary<string, string>() { 
		           { "GUID", "@GUID" }
                  , { "NAME", "@NAME" }
                  , { "TYPE", "@TYPE" }
                  , { "CLOCKNUM", "@CLOCKNUM" }
                  , { "IMAGE", "@IMAGE" }
                  , { "INN", "@INN" }
                  , { "PSWD", "@PSWD" }
                  , { "PERMISSION", "@PERMISSION" }

      };
      /// <summary>
      /// Object DB fields type
      /// </summary>
      static Dictionary<string, ObjDBType> _ObjFldType = new Dictionary<string, ObjDBType>() { 
		           { "GUID", new ObjDBType(SqlDbType.VarChar, 256) }
                  , { "NAME", new ObjDBType(SqlDbType.NVarChar, 256) }
                  , { "TYPE", new ObjDBType(SqlDbType.VarChar, 50) }
                  , { "CLOCKNUM", new ObjDBType(SqlDbType.VarChar, 50) }
                  , { "INN", new ObjDBType(SqlDbType.NVarChar, 50) }
                  , { "PSWD", new ObjDBType(SqlDbType.VarChar, 50) }
                  , { "PERMISSION", new ObjDBType(SqlDbType.VarChar, 30) }
                  , { "IMAGE", new ObjDBType(SqlDbType.VarBinary, 0) }

      };

      /// <summary>
      /// Maps property names to column names. The keys must equal the property names exactly, since
      /// every accessor looks itself up here by its own name. The values are the column spellings
      /// that key _ObjFldType and _ObjDBParamLink.
      /// </summary>
      static Dictionary<string, string> _ObjDBFieldLink = new Dictionary<string, string>() { 
                { "GUID", "GUID" }
              , { "NAME", "NAME" }
              , { "TYPE", "TYPE" }
              , { "CLOCKNUM", "CLOCKNUM" }
              , { "IMAGE", "IMAGE" }
              , { "INN", "INN" }
              , { "PSWD", "PSWD" }
              , { "PERMISSION", "PERMISSION" }
      };

      /// <summary>
      /// Gets CounterpartType by name
      /// </summary>
      /// <param name="TypeName">Name of type</param>
      public static InfoCounterpartType GetCounterpartTypeByName(string TypeName)
      {
         try
         {
            // A null or blank type reads as External, so a record with no type still yields a
            // value.
            if (string.IsNullOrWhiteSpace(TypeName)) return InfoCounterpartType.External;
            // Matching trims and ignores case: " mol " gives MOL, and "Contragent", the text the
            // TYPE setter writes, gives Contragent back.
            switch (TypeName.Trim().ToUpper())
            {
               case "MOL": return InfoCounterpartType.MOL;
               case "CONTRAGENT": return InfoCounterpartType.Contragent;
               case "EXTERNAL": return InfoCounterpartType.External;
               default: return InfoCounterpartType.External;
            }
         }
         catch
         {
            // Any exception while parsing also falls back to External, so the TYPE getter never
            // fails here.
            return InfoCounterpartType.External;
         }
      }

      /// <summary>
      /// Gets CounterpartPermission by name
      /// </summary>
      /// <param name="TypeName">Name of permission</param>
      public static InfoCounterpartPermission GetCounterpartPermissionByName(string TypeName)
      {
         try
         {
            // Null or blank text gives ND, and so do unknown text and any exception, so ND covers
            // both unset and unrecognised permissions.
            if (string.IsNullOrWhiteSpace(TypeName)) return InfoCounterpartPermission.ND;
            switch (TypeName.Trim().ToUpper())
            {
               case "USER": return InfoCounterpartPermission.User; 
               case "ADMIN": return InfoCounterpartPermission.Admin; 
               default: return InfoCounterpartPermission.ND;
            }
         }
         catch
         {
            return InfoCounterpartPermission.ND;
         }
      }
      /// <summary>
      /// Each accessor takes its key from its own method name: get_NAME or set_NAME minus the
      /// four-character prefix gives NAME, which is then looked up in _ObjDBFieldLink. Renaming a
      /// property without renaming its key there makes both accessors throw KeyNotFoundException.
      /// </summary>
      public String NAME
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
      public InfoCounterpartType TYPE 
      { 
          get 
          {
              return GetCounterpartTypeByName(GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)])); 
          }
          set 
          {
              string prop = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);
              // Stores the enum name as text, e.g. Contragent, which fits the VarChar(50) column
              // and is parsed back by GetCounterpartTypeByName.
              SetFieldValue(_ObjDBFieldLink[prop], value.ToString(), prop); 
          }
      }
      public string CLOCKNUM 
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
      public String INN 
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
      public string PSWD 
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
      public InfoCounterpartPermission PERMISSION 
      { 
          get 
          {
              return GetCounterpartPermissionByName(GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)])); 
          }
          set 
          {
              string prop = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);
              // Stores User, Admin or ND as text. ND reads back through the default branch, so
              // every value round-trips.
              SetFieldValue(_ObjDBFieldLink[prop], value.ToString(), prop); 
          }
      }
      public byte[] IMAGE 
      { 
          get 
          {
              return GetByteArrayField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); 
          }
          set 
          {
              string prop = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);
              SetFieldValue(_ObjDBFieldLink[prop], value, prop);
              // Runs after SetFieldValue so it tests the value actually stored. A null photo
              // removes the person's images from dbo.[IMAGES] immediately, before any save, while
              // a non-null photo triggers no delete.
              if (_FieldsData["IMAGE"] == null)
              {
                  // Without a connection string or a non-blank GUID no delete is tried, since the
                  // rows are matched by REF_ID equal to this record's GUID.
                  if (!string.IsNullOrWhiteSpace(RFIDEnvironment.DBConnectionString))
                  {
                      if (!string.IsNullOrWhiteSpace(GUID))
                      {
                          // Only rows with REF_TYPE 'Person' are removed, so images of other kinds
                          // that share the same id are kept.
                          CommonTools.execSQL(
                            @"delete from dbo.[IMAGES] 
                                   where [REF_TYPE] = 'Person' and [REF_ID] = @GUID", new Dictionary<string, object>() { { "GUID", GUID } }
                          );
                      }
                  }
              }
          }
      }
      /// <summary>
      /// Ref fields
      /// </summary>
      public static Dictionary<RefDBFieldType, string> RefDBFieldLink
      {
          get
          {
              // Returns the shared static dictionary itself, not a copy, so a caller's change
              // applies to every InfoCounterpart.
              return InfoCounterpart._RefDBFieldLink;
          }
      }
      /// <summary>
      /// Params
      /// </summary>
      public static Dictionary<string, string> ObjDBParamLink
      {
          get
          {
              return InfoCounterpart._ObjDBParamLink;
          }
      }
      /// <summary>
      /// Object DB fields type
      /// </summary>
      public static Dictionary<string, ObjDBType> ObjFldType
      {
          get
          {
              return InfoCounterpart._ObjFldType;
          }
      }
      public static Dictionary<string, string> ObjDBFieldLink
      {
         get
         {
            return InfoCounterpart._ObjDBFieldLink;
         }
      }
      /// <summary>
      /// Creates an empty record with no database read.
      /// </summary>
      public InfoCounterpart() : base()
      {
      }

      /// <summary>
      /// Creating new single user wrapper from exists GUID
      /// </summary>
      public InfoCounterpart(string GUID) : base(GUID) { if (autoUpdateEnable) GetInfoByGUID(); }

      /// <summary>
      /// Wraps the given field values without querying the database.
      /// </summary>
      public InfoCounterpart(Dictionary<string, object> FieldsData) : base(FieldsData) { }

      /// <summary>
      /// Always returns true, so no counterpart field is checked before a save.
      /// </summary>
      protected override bool CheckSavedInfo()
      {
          bool res = true;
          return res;
      }
   }
}
