/*
 * Wraps one node of the location tree as a field dictionary inherited from InfoRFID. A node holds
 * its integer id, name, parent GUID, tag and barcode codes, a child flag, two attributes, reader
 * IP address and channel, and the LBX, LBY, RTX and RTY integers. Each property maps its own name
 * to a column through _ObjDBFieldLink and reads or writes through the base helpers. _ObjFldType
 * and _ObjDBParamLink are keyed by column and give the SQL type and the parameter for
 * dbo.[MOD_LOCATION_TREE], and dbo.[VO_LOCATION_TREE] is the named view. Nodes link to their
 * parent only by PARENT_GUID. Setting ID on a node with a blank GUID queries the view and
 * fills that GUID from it.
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
   /// <summary>
   /// Location object
   /// </summary>
   public class InfoLocation : InfoRFID
   {
      /// <summary>
      /// Ref fields
      /// </summary>
      static Dictionary<RefDBFieldType, string> _RefDBFieldLink = new Dictionary<InfoRFID.RefDBFieldType, string>() 
        { 
           { RefDBFieldType.ModMethod, "dbo.[MOD_LOCATION_TREE]" }, 
           { RefDBFieldType.ViewDBObject, "dbo.[VO_LOCATION_TREE]" }, 
           { RefDBFieldType.DBObjectID, "GUID" }, 
           { RefDBFieldType.ObjectID, "GUID" } 
        };
      /// <summary>
      /// Params
      /// </summary>
      static Dictionary<string, string> _ObjDBParamLink = new Dictionary<string, string>() { 
		           { "GUID", "@GUID" }
                  , { "ID", "@ID" }
                  , { "name", "@name" }
                  , { "PARENT_GUID", "@parent_guid" }
                  , { "rfid", "@rfid" }
                  , { "barcode", "@barcode" }
                  , { "IPADDRESS", "@IPADDRESS" }
                  , { "CHANNEL_NUM", "@CHANNEL_NUM" }
                  , { "ATTR1", "@attr1" }
                  , { "ATTR2", "@attr2" }
                  , { "LBX", "@LBX" }
                  , { "LBY", "@LBY" }
                  , { "RTX", "@RTX" }
                  , { "RTY", "@RTY" }

      };
      /// <summary>
      /// Object DB fields type
      /// </summary>
      static Dictionary<string, ObjDBType> _ObjFldType = new Dictionary<string, ObjDBType>() { 
		           { "GUID", new ObjDBType(SqlDbType.VarChar, 256) }
                  , { "ID", new ObjDBType(SqlDbType.Int, 0) }
                  , { "name", new ObjDBType(SqlDbType.NVarChar, 256) }
                  , { "PARENT_GUID", new ObjDBType(SqlDbType.VarChar, 256) }
                  , { "rfid", new ObjDBType(SqlDbType.VarChar, 256) }
                  , { "barcode", new ObjDBType(SqlDbType.VarChar, 256) }
                  , { "HasChildren", new ObjDBType(SqlDbType.Int, 0) }
                  , { "ATTR1", new ObjDBType(SqlDbType.VarChar, 256) }
                  , { "ATTR2", new ObjDBType(SqlDbType.VarChar, 256) }
                  , { "IPADDRESS", new ObjDBType(SqlDbType.VarChar, 256) }
                  , { "CHANNEL_NUM", new ObjDBType(SqlDbType.Int, 0) }
                  , { "LBX", new ObjDBType(SqlDbType.Int, 0) }
                  , { "LBY", new ObjDBType(SqlDbType.Int, 0) }
                  , { "RTX", new ObjDBType(SqlDbType.Int, 0) }
                  , { "RTY", new ObjDBType(SqlDbType.Int, 0) }

      };

      /// <summary>
      /// Property names are on the left and column names on the right: NAME maps to name, RFID to
      /// rfid, BARCODE to barcode and HAS_CHILDREN to HasChildren. Those right-hand spellings must
      /// be repeated exactly in _ObjFldType and _ObjDBParamLink, because these dictionaries compare
      /// string keys case-sensitively. HasChildren has a type entry but no parameter entry, unlike
      /// every other column.
      /// </summary>
      static Dictionary<string, string> _ObjDBFieldLink = new Dictionary<string, string>() { 
                { "GUID", "GUID" }
              , { "ID", "ID" }
              , { "NAME", "name" }
              , { "PARENT_GUID", "PARENT_GUID" }
              , { "RFID", "rfid" }
              , { "BARCODE", "barcode" }
              , { "HAS_CHILDREN", "HasChildren" }
              , { "ATTR1", "ATTR1" }
              , { "ATTR2", "ATTR2" }
              , { "IPADDRESS", "IPADDRESS" }
              , { "CHANNEL_NUM", "CHANNEL_NUM" }
              , { "LBX", "LBX" }
              , { "LBY", "LBY" }
              , { "RTX", "RTX" }
              , { "RTY", "RTY" }
      };

      /// <summary>
      /// The getter uses the same name-based lookup as the other properties. The setter first tries
      /// to align GUID with the view before storing the ID.
      /// </summary>
      public Nullable<Int32> ID 
      { 
          get 
          {
              return GetNullIntField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); 
          }
          set 
          {
              // A null ID skips the lookup and is simply stored.
              if (value != null)
              {
                  // The lookup runs only when the node's GUID is blank. A node that already has a
                  // GUID keeps it and only the ID is stored.
                  if (string.IsNullOrWhiteSpace(GUID))
                  {
                      List<Dictionary<string, object>> res = new List<Dictionary<string, object>>();
                      // Fills res with one dictionary per returned row, keyed by column, holding
                      // the GUID the view has for this ID.
                      CommonTools.execSQL(
                       @"select [GUID] from dbo.[VO_LOCATION_TREE] where [ID] = @ID",
                       new Dictionary<string, object>() { { "ID", value.Value } }, ref res);
                      // With no row, GUID stays blank. Otherwise the first row's GUID is
                      // taken.
                      if (res.Count > 0)
                      {
                          if (res[0]["GUID"] != null)
                          {
                              GUID = res[0]["GUID"] as string;
                          }
                      }

                  }
              }
              // The ID is stored only after the GUID change, so when SetFieldValue runs, both
              // fields already reflect the view.
              string prop = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);
              SetFieldValue(_ObjDBFieldLink[prop], value, prop); 
          }
      }
      /// <summary>
      /// Each accessor takes its key from its own method name, get_NAME or set_NAME minus the
      /// four-character prefix, and looks it up in _ObjDBFieldLink. A property renamed without its
      /// key throws KeyNotFoundException.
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
      public String PARENT_GUID 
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
      
      public String RFID 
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
      public String BARCODE 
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
      /// Maps to HasChildren, which has a type entry but no entry in _ObjDBParamLink, so it is not
      /// among the procedure parameters listed for this class.
      /// </summary>
      public Nullable<Int32> HAS_CHILDREN 
      { 
          get 
          {
              return GetNullIntField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); 
          }
          set 
          {
              string prop = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);
              SetFieldValue(_ObjDBFieldLink[prop], value, prop); 
          }
      }
      public String ATTR1 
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
      public String ATTR2 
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
      /// Held as VarChar(256) text, and no format is checked here.
      /// </summary>
      public String IPADDRESS 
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
      /// CHANNEL_NUM and the four integers after it are nullable Int columns with no range check in
      /// this class.
      /// </summary>
      public Nullable<Int32> CHANNEL_NUM 
      { 
          get 
          {
              return GetNullIntField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); 
          }
          set 
          {
              string prop = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);
              SetFieldValue(_ObjDBFieldLink[prop], value, prop); 
          }
      }
      public Nullable<Int32> LBX 
      { 
          get 
          {
              return GetNullIntField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); 
          }
          set 
          {
              string prop = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);
              SetFieldValue(_ObjDBFieldLink[prop], value, prop); 
          }
      }
      public Nullable<Int32> LBY 
      { 
          get 
          {
              return GetNullIntField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); 
          }
          set 
          {
              string prop = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);
              SetFieldValue(_ObjDBFieldLink[prop], value, prop); 
          }
      }
      public Nullable<Int32> RTX 
      { 
          get 
          {
              return GetNullIntField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); 
          }
          set 
          {
              string prop = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);
              SetFieldValue(_ObjDBFieldLink[prop], value, prop); 
          }
      }
      public Nullable<Int32> RTY 
      { 
          get 
          {
              return GetNullIntField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); 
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
              // InfoLocation.
              return InfoLocation._RefDBFieldLink;
          }
      }
      /// <summary>
      /// Params
      /// </summary>
      public static Dictionary<string, string> ObjDBParamLink
      {
          get
          {
              return InfoLocation._ObjDBParamLink;
          }
      }
      /// <summary>
      /// Object DB fields type
      /// </summary>
      public static Dictionary<string, ObjDBType> ObjFldType
      {
          get
          {
              return InfoLocation._ObjFldType;
          }
      }
      public static Dictionary<string, string> ObjDBFieldLink
      {
         get
         {
            return InfoLocation._ObjDBFieldLink;
         }
      }

      /// <summary>
      /// Creates an empty node with no database read.
      /// </summary>
      public InfoLocation() : base()
      {
      }

      /// <summary>
      /// Creating new single location wrapper from exists GUID
      /// </summary>
      public InfoLocation(string GUID) : base(GUID) { if (autoUpdateEnable) GetInfoByGUID(); }

      /// <summary>
      /// Wraps the given field values without querying the database.
      /// </summary>
      public InfoLocation(Dictionary<string, object> FieldsData) : base(FieldsData) { }

      /// <summary>
      /// Always returns true, so no node field is checked before a save.
      /// </summary>
      protected override bool CheckSavedInfo()
      {
          bool res = true;
          return res;
      }
   }
}
