/*
 * Two data-object classes built on InfoRFID map a warehouse document and a data-exchange setting
 * to SQL Server objects. Each class fills four static maps once: the routine used for changes, the
 * view used for reads and the key column, then per-property parameter names, SQL types and column
 * names. Every typed property reads or writes its value through the inherited field store, under
 * the column name found in those maps. InfoDocument adds work keyed by its GUID: finding a
 * document by type code, purpose and number, closing loading-place records, resetting line
 * statuses, running the document check and copying fact quantities into planned ones. Most of
 * these actions report through the status string returned by CommonTools.execSQL, compared against
 * RFIDEnvironment.CommonStatusOK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace RFIDTools.DBObjects
{
    /// <summary>
    /// Моделирует поведение объекта БД 
    /// </summary>
    public class InfoDocument : InfoRFID
    {
      #region Статическое

        /// <summary>
        /// Runs once per class before first use and fills the four maps. The property accessors
        /// index _ObjDBFieldLink by property name, so a property without an entry there throws
        /// KeyNotFoundException when it is read or written.
        /// </summary>
        static InfoDocument()
        {
            // Keys for the whole object: the routine for changes, the view for reads, and the key
            // column, which is GUID both in the database and in the object.
            _RefDBFieldLink = new Dictionary<RefDBFieldType, string>()
            {
              { RefDBFieldType.ModMethod,    "dbo.[MOD_DOCUMENT]" }
              , { RefDBFieldType.ViewDBObject, "dbo.[VO_DOCUMENT]" }
              , { RefDBFieldType.DBObjectID,   "GUID" }
              , { RefDBFieldType.ObjectID,     "GUID" }
            };

            // Property name to SQL parameter name. DOCUMENT_CLASS has no entry here, though it
            // appears in the type and column maps, and its property has no setter.
            _ObjDBParamLink = new Dictionary<string, string>()
            {
              { "GUID", "@GUID" }
            , { "DOCUMENT_TYPE_CODE", "@DOCUMENT_TYPE_CODE" }
            , { "DOCUMENT_PURPOSE_CODE", "@DOCUMENT_PURPOSE_CODE" }
            , { "DOCUMENT_TYPE", "@DOCUMENT_TYPE" }
            , { "DOCUMENT_PURPOSE", "@DOCUMENT_PURPOSE" }
            , { "NUMBER", "@NUMBER" }
            , { "DATE", "@DATE" }
            , { "STATUS", "@STATUS" }
            , { "REFERENCE1", "@REFERENCE1" }
            , { "REFERENCE2", "@REFERENCE2" }
            , { "LOCATION_FROM_GUID", "@LOCATION_FROM_GUID" }
            , { "LOCATION_TO_GUID", "@LOCATION_TO_GUID" }
            , { "LOCATION_LOAD_GUID", "@LOCATION_LOAD_GUID" }
            , { "MODIFYBY", "@MODIFYBY" }
            };
          
            // SQL type and, where given, size for each property.
            _ObjFldType = new Dictionary<string, ObjDBType>()
            {
              { "GUID", new ObjDBType(SqlDbType.VarChar,256) }
            , { "DOCUMENT_TYPE_CODE", new ObjDBType(SqlDbType.VarChar,256) }
            , { "DOCUMENT_PURPOSE_CODE", new ObjDBType(SqlDbType.VarChar,256) }
            , { "DOCUMENT_TYPE", new ObjDBType(SqlDbType.VarChar,256) }
            , { "DOCUMENT_PURPOSE", new ObjDBType(SqlDbType.VarChar,256) }
            , { "DOCUMENT_CLASS", new ObjDBType(SqlDbType.VarChar,256) }
            , { "NUMBER", new ObjDBType(SqlDbType.VarChar,256) }
            , { "DATE", new ObjDBType(SqlDbType.DateTime,256) }
            , { "STATUS", new ObjDBType(SqlDbType.Int) }
            , { "REFERENCE1", new ObjDBType(SqlDbType.VarChar,256) }
            , { "REFERENCE2", new ObjDBType(SqlDbType.VarChar,256) }
            , { "LOCATION_FROM_GUID", new ObjDBType(SqlDbType.VarChar,50) }
            , { "LOCATION_TO_GUID", new ObjDBType(SqlDbType.VarChar,50) }
            , { "LOCATION_LOAD_GUID", new ObjDBType(SqlDbType.VarChar,50) }
            , { "MODIFYBY", new ObjDBType(SqlDbType.VarChar,50) }
            };
          
            // Property name to column name, and every pair is identical here. Accessors look up
            // the column by their own property name, so the left-hand key must match the property
            // name exactly.
            _ObjDBFieldLink = new Dictionary<string, string>()
            {
              { "GUID", "GUID" }
            , { "DOCUMENT_TYPE_CODE", "DOCUMENT_TYPE_CODE" }
            , { "DOCUMENT_PURPOSE_CODE", "DOCUMENT_PURPOSE_CODE" }
            , { "DOCUMENT_TYPE", "DOCUMENT_TYPE" }
            , { "DOCUMENT_PURPOSE", "DOCUMENT_PURPOSE" }
            , { "DOCUMENT_CLASS", "DOCUMENT_CLASS" }
            , { "NUMBER", "NUMBER" }
            , { "DATE", "DATE" }
            , { "STATUS", "STATUS" }
            , { "REFERENCE1", "REFERENCE1" }
            , { "REFERENCE2", "REFERENCE2" }
            , { "LOCATION_FROM_GUID", "LOCATION_FROM_GUID" }
            , { "LOCATION_TO_GUID", "LOCATION_TO_GUID" }
            , { "LOCATION_LOAD_GUID", "LOCATION_LOAD_GUID" }
            , { "MODIFYBY", "MODIFYBY" }
            };
        }

        /// <summary>
        /// Each class holds its own copies of these maps, exposed through the public static
        /// properties further down.
        /// </summary>
        static private Dictionary<RefDBFieldType, string> _RefDBFieldLink;
        static private Dictionary<string, string> _ObjDBParamLink;
        static private Dictionary<string, ObjDBType> _ObjFldType;
        static private Dictionary<string, string> _ObjDBFieldLink;

        /// <summary>
        /// Turns a stored status integer into DocumentStatus, and the STATUS setter holds the
        /// reverse table, so both must change together. Codes -1 to 5 map to named states, while
        /// null and any other value give New. For example, 4 gives Filled and 7 gives New.
        /// </summary>
        public static DocumentStatus GetStatusByCode(Int32? StatusID)
        {
          try
          {
            if (StatusID == null) return DocumentStatus.New;

            switch (StatusID)
            {
              case (Int32?)-1    : return DocumentStatus.Deleted;
              case (Int32?)0     : return DocumentStatus.New;
              case (Int32?)1     : return DocumentStatus.Draft;
              case (Int32?)2     : return DocumentStatus.Closed;
              case (Int32?)3     : return DocumentStatus.RFIDInput;
              case (Int32?)4     : return DocumentStatus.Filled;
              case (Int32?)5     : return DocumentStatus.Verified;
            }
            
            return DocumentStatus.New;
          }
          catch { }

          return DocumentStatus.New;
        }
        
      #endregion Статическое
      /// <summary>
      /// Each accessor finds its own property name from the running accessor method. The compiler
      /// names these methods get_X and set_X, so Substring(4) drops the four-character prefix and
      /// leaves X; for example, "set_NUMBER" gives "NUMBER". That name is the key into
      /// _ObjDBFieldLink, so a renamed property needs a matching map key. The setter passes both
      /// the column name and the property name to SetFieldValue.
      /// </summary>
      public string DOCUMENT_TYPE_CODE { get { return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); } set { string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4); this.SetFieldValue(_ObjDBFieldLink[FieldName], value, FieldName); } }
      public string DOCUMENT_PURPOSE_CODE { get { return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); } set { string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4); this.SetFieldValue(_ObjDBFieldLink[FieldName], value, FieldName); } }
      public string DOCUMENT_TYPE { 
        get { return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); } 
        // After storing the name, fills DOCUMENT_TYPE_CODE by matching [Name] in table
        // DOCUMENT_TYPE. This happens only when the code is still blank and the new name is not
        // blank, so a code already set stays untouched, and with no match the code stays blank.
        // Setting DOCUMENT_TYPE_CODE before DOCUMENT_TYPE therefore keeps the given code, and with
        // several matches the first returned row wins.
        set {
          string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);
          this.SetFieldValue(_ObjDBFieldLink[FieldName], value, FieldName); 
          if (string.IsNullOrWhiteSpace(this.DOCUMENT_TYPE_CODE))
          {
            if (!string.IsNullOrWhiteSpace(value))
            {
              List<Dictionary<string, object>> Res = new List<Dictionary<string,object>>();
              CommonTools.execSQL(@"select [GUID] from DOCUMENT_TYPE where [Name] = @DOCNAME"
                                  , new Dictionary<string, object>() { { "DOCNAME", value } }, ref  Res);
              if (Res != null) 
              {
                if (Res.Count > 0)
                {
                  // The "as string" cast yields null when the returned value is not a string,
                  // which leaves the code null.
                  this.DOCUMENT_TYPE_CODE = Res[0]["GUID"] as string;
                }
              }
            }
          }
        } 
      }
      public string DOCUMENT_PURPOSE { 
        get { return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); } 
        set { string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4); this.SetFieldValue(_ObjDBFieldLink[FieldName], value, FieldName); }
      }
      /// <summary>
      /// Read-only, and a blank or missing class reads as "INFO".
      /// </summary>
      public string DOCUMENT_CLASS { get { string _Class = GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); return string.IsNullOrWhiteSpace(_Class) ? "INFO" : _Class; } }
      public string NUMBER { get { return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); } set { string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4); this.SetFieldValue(_ObjDBFieldLink[FieldName], value, FieldName); } }
      public DateTime? DATE { get { return GetNullDTimeField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); } set { string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4); this.SetFieldValue(_ObjDBFieldLink[FieldName], value, FieldName); } }
      public DocumentStatus STATUS
      { 
        // Reads the stored integer as nullable and maps it through GetStatusByCode, so a missing
        // value reads as New.
        get { return GetStatusByCode(GetNullIntField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)])); } 
        set 
        {
          string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4);     
          // Writes the integer code for each state, the inverse of GetStatusByCode. An unlisted
          // enum value is stored as 0, which reads back as New.
          switch (value) 
          {
          case DocumentStatus.Deleted      : this.SetFieldValue(_ObjDBFieldLink[FieldName], -1, FieldName); break;
          case DocumentStatus.New          : this.SetFieldValue(_ObjDBFieldLink[FieldName], 0, FieldName); break;
          case DocumentStatus.Draft        : this.SetFieldValue(_ObjDBFieldLink[FieldName], 1, FieldName); break;
          case DocumentStatus.Closed       : this.SetFieldValue(_ObjDBFieldLink[FieldName], 2, FieldName); break;
          case DocumentStatus.RFIDInput    : this.SetFieldValue(_ObjDBFieldLink[FieldName], 3, FieldName); break;
          case DocumentStatus.Filled       : this.SetFieldValue(_ObjDBFieldLink[FieldName], 4, FieldName); break;
          case DocumentStatus.Verified     : this.SetFieldValue(_ObjDBFieldLink[FieldName], 5, FieldName); break;
           default                         : this.SetFieldValue(_ObjDBFieldLink[FieldName], 0, FieldName); break;
          }
        }
      }
      public string REFERENCE1 { get { return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); } set { string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4); this.SetFieldValue(_ObjDBFieldLink[FieldName], value, FieldName); } }
      public string REFERENCE2 { get { return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); } set { string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4); this.SetFieldValue(_ObjDBFieldLink[FieldName], value, FieldName); } }
      public string LOCATION_FROM_GUID { get { return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); } set { string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4); this.SetFieldValue(_ObjDBFieldLink[FieldName], value, FieldName); } }
      public string LOCATION_TO_GUID { get { return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); } set { string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4); this.SetFieldValue(_ObjDBFieldLink[FieldName], value, FieldName); } }
      public string LOCATION_LOAD_GUID { get { return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); } set { string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4); this.SetFieldValue(_ObjDBFieldLink[FieldName], value, FieldName); } }
      public string MODIFYBY { get { return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); } set { string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4); this.SetFieldValue(_ObjDBFieldLink[FieldName], value, FieldName); } }

      public static Dictionary<RefDBFieldType, string> RefDBFieldLink { get { return _RefDBFieldLink; } }
      public static Dictionary<string, string> ObjDBParamLink { get { return _ObjDBParamLink; } }
      public static Dictionary<string, ObjDBType> ObjFldType { get { return _ObjFldType; } }
      public static Dictionary<string, string> ObjDBFieldLink { get { return _ObjDBFieldLink; } }

        /// <summary>
        /// Выбор документа по трем ключевым полям
        /// </summary>
        /// <param name="DocTypeCode">Код типа документа</param>
        /// <param name="DocPurpose">Назначение</param>
        /// <param name="DocNumber">Номер</param>
        public static InfoDocument GetExisted(string DocTypeCode, string DocPurpose, string DocNumber)
        {
            // Any blank key yields an object from the parameterless constructor rather than null.
            // The same happens when no row matches, so callers must inspect the result instead of
            // testing for null.
            if (string.IsNullOrWhiteSpace(DocTypeCode) || string.IsNullOrWhiteSpace(DocPurpose) || string.IsNullOrWhiteSpace(DocNumber)) return new InfoDocument();

            List<Dictionary<string, object>> Result = new List<Dictionary<string, object>>();

            // Each column must equal its parameter, so a row with a NULL key column never matches.
            // For example, purpose 'OUT', type 'T1' and number '7' match a row ('OUT','T1','7')
            // but not a row (NULL,'T1','7').
            CommonTools.execSQL(@"select * from VO_DOCUMENT dc 
   where dc.[DOCUMENT_PURPOSE] = @PURPOSE
     and dc.[DOCUMENT_TYPE_CODE] = @TYPE
     and dc.[NUMBER] = @NUMBER"
                                , new Dictionary<string, object>() { { "PURPOSE", DocPurpose }
                                                                    , { "TYPE", DocTypeCode }
                                                                    , { "NUMBER", DocNumber }
                                                                    }
                                , ref Result
                                );

            // Only the first row is used, and the query has no ORDER BY, so with several matches
            // the returned document is not fixed.
            if (Result.Count > 0) return new InfoDocument(Result[0]); else return new InfoDocument();
        }
      #region Конструкторы

        public InfoDocument() : base() { }

        /// <summary>
        /// Loads the fields by GUID only when the inherited autoUpdateEnable flag is set; otherwise
        /// no read happens here.
        /// </summary>
        public InfoDocument(string GUID) : base(GUID) { if (autoUpdateEnable) GetInfoByGUID(); }

        /// <summary>
        /// Builds the object from an already read row, as GetExisted does, without another query.
        /// </summary>
        public InfoDocument(Dictionary<String, object> FieldsData) : base(FieldsData) { }

      #endregion Конструкторы

        /// <summary>
        /// Accepts every save without extra checks.
        /// </summary>
        protected override bool CheckSavedInfo() { return true; }

        /// <summary>
        /// Removes the document's loading place in three steps. It nulls LOCATION_LOAD_GUID in
        /// dbo.[DOCUMENT], then closes the still-active 'LOADING_PLASE' location records of every
        /// unit in the document details by setting ACTIVE_TO to the current server time, and
        /// finally changes the cached value.
        /// </summary>
        public void ClearLoadingPlaceGUID()
        {
          // Without a GUID there is no row to change, so the method returns with nothing done.
          if (string.IsNullOrWhiteSpace(this.GUID)) return;
          string Result;
          Result = CommonTools.execSQL("UPDATE dbo.[DOCUMENT] SET [LOCATION_LOAD_GUID] = null WHERE [GUID] = @GUID", new Dictionary<string, object>() { { "GUID", this.GUID } });
          if (Result != RFIDEnvironment.CommonStatusOK) return;
          // Only records with ACTIVE_TO later than now are touched. Records already closed keep
          // their original end time, and a repeated call changes nothing more.
          Result = CommonTools.execSQL("update unl set unl.ACTIVE_TO = GETDATE() from dbo.[DOCUMENT] doc inner join dbo.[DOCUMENT_DETAIL] ddt on ddt.[DOCUMENT_GUID] = doc.[GUID] inner join dbo.[UNIT_LOCATION] unl on unl.[UNIT_GUID] = ddt.[UNIT_GUID] and unl.[LOCATION_TYPE] = 'LOADING_PLASE' where doc.[GUID] = @GUID and unl.[ACTIVE_TO] > GETDATE()", new Dictionary<string, object>() { { "GUID", this.GUID } });
          // Writes the cached field directly instead of going through the property setter, so the
          // object matches the database. NotifyChanged then tells listeners the value changed.
          this._FieldsData.AddOrUpdate("LOCATION_LOAD_GUID", null, (exKey, exVal) => null);
          this.NotifyChanged("LOCATION_LOAD_GUID");
        }

        /// <summary>
        /// Closes the active 'LOADING_FACT' location records of the document's units the same way,
        /// but leaves the document row and the cached fields unchanged.
        /// </summary>
        public void ClearLoadingFactGUID()
        {
          if (string.IsNullOrWhiteSpace(this.GUID)) return;
          CommonTools.execSQL("update unl set unl.ACTIVE_TO = GETDATE() from dbo.[DOCUMENT] doc inner join dbo.[DOCUMENT_DETAIL] ddt on ddt.[DOCUMENT_GUID] = doc.[GUID] inner join dbo.[UNIT_LOCATION] unl on unl.[UNIT_GUID] = ddt.[UNIT_GUID] and unl.[LOCATION_TYPE] = 'LOADING_FACT' where doc.[GUID] = @GUID and unl.[ACTIVE_TO] > GETDATE()", new Dictionary<string, object>() { { "GUID", this.GUID } });
        }

        /// <summary>
        /// Очистить детализацию документа
        /// </summary>
        public bool ClearDocDetails()
        {
            // Deletes the detail-view rows whose [GUID] equals this document's GUID, and returns
            // true only when execSQL reports CommonStatusOK.
            string Result = CommonTools.execSQL("delete from dbo.[VO_DOCUMENT_DETAIL] where [GUID] = @GUID", new Dictionary<string, object>() { { "GUID", this.GUID } });
            if (Result == RFIDEnvironment.CommonStatusOK) return true; else return false;
        }

        /// <summary>
        /// Sets LINE_STATUS on the document's detail lines, skipping lines at status 5 and lines
        /// already at the target. For example, lines at 1, 3 and 5 with StatгToSet 3 change only
        /// the line at 1. Returns false for a blank GUID or a result other than OK.
        /// </summary>
        public bool SetDocLineStatus(Int32 StatгToSet)
        {
            if (string.IsNullOrWhiteSpace(this.GUID)) return false;
            string Result = CommonTools.execSQL("update dbo.[VO_DOCUMENT_DETAIL] set [LINE_STATUS] = @STAT where [GUID] = @GUID and [LINE_STATUS] not in (5, @STAT)", new Dictionary<string, object>() { { "STAT", StatгToSet }, { "GUID", this.GUID } });
          if (Result == RFIDEnvironment.CommonStatusOK) return true; else return false;
        }

        public string CheckDocument()
        {
          // Runs stored procedure dbo.CHECK_DOCUMENT with this GUID and returns execSQL's status
          // string unchanged, so CommonStatusOK means the check passed.
          return CommonTools.execSQL("exec [dbo].[CHECK_DOCUMENT] @DocGuid = @GUID", new Dictionary<string, object>() { { "GUID", GUID } });  
        }

        /// <summary>
        /// Copies each product line's FACT into QUANTITY and saves it, but only after CheckDocument
        /// returns CommonStatusOK; any other check result is returned as it is.
        /// </summary>
        public string SetProguctQuantityFromFact()
        {
          string Res = CheckDocument();
          if (Res != RFIDEnvironment.CommonStatusOK) return Res;

          List<InfoRFID> LstInfoRFD = new List<InfoRFID>();

            // Builds the DOCGUID filter as SQL text. Doubling single quotes stops a quote inside
            // the GUID from ending the literal, and a null GUID becomes an empty string.
            Res = InfoRFID.GetObjectList(typeof(InfoDocumentProduct), "[DOCGUID] = '" + (GUID ?? string.Empty).Replace("'", "''") + "'", out LstInfoRFD);
            if (Res != RFIDEnvironment.CommonStatusOK) return Res;

            // The foreach casts each item to InfoDocumentProduct, so a list holding other InfoRFID
            // types would throw InvalidCastException.
            foreach (InfoDocumentProduct Product in LstInfoRFD)
            {
              Product.QUANTITY = Product.FACT;
              Res = Product.SaveDBInfo();
              // Stops at the first failed save and returns its status. Products saved before it
              // keep their new quantity, since the saves share no transaction here.
              if (Res != RFIDEnvironment.CommonStatusOK) return Res;
            }
            // An empty product list also ends here with OK.
            return RFIDEnvironment.CommonStatusOK;
        }
    }
    /// <summary>
    /// Holds one data-exchange setting, read through dbo.[VO_SYSINTERFACE] and changed through
    /// dbo.[MOD_SYSINTERFACE]. It uses the same map-driven accessors as InfoDocument but adds no
    /// actions of its own.
    /// </summary>
    public class InfoSetupDataExchange : InfoRFID
    {
      #region Статическое

        /// <summary>
        /// Fills this class's own four maps; they share names with InfoDocument's maps but are
        /// separate static fields.
        /// </summary>
        static InfoSetupDataExchange()
        {
            _RefDBFieldLink = new Dictionary<RefDBFieldType, string>()
            {
              { RefDBFieldType.ModMethod,    "dbo.[MOD_SYSINTERFACE]" }
              , { RefDBFieldType.ViewDBObject, "dbo.[VO_SYSINTERFACE]" }
              , { RefDBFieldType.DBObjectID,   "GUID" }
              , { RefDBFieldType.ObjectID,     "GUID" }
            };

            _ObjDBParamLink = new Dictionary<string, string>()
            {
              { "GUID", "@GUID" }
            , { "INTERFACEOBJECT", "@INTERFACEOBJECT" }
            , { "PERIOD", "@PERIOD" }
            , { "LASTCALL", "@LASTCALL" }
            , { "MESSAGEFORMAT", "@MESSAGEFORMAT" }
            , { "FILENAMETEMPLATE", "@FILENAMETEMPLATE" }
            };
          
            // PERIOD is an integer and LASTCALL a date-time, both without a size, while the other
            // fields are varchar(256).
            _ObjFldType = new Dictionary<string, ObjDBType>()
            {
              { "GUID", new ObjDBType(SqlDbType.VarChar,256) }
            , { "INTERFACEOBJECT", new ObjDBType(SqlDbType.VarChar,256) }
            , { "PERIOD", new ObjDBType(SqlDbType.Int) }
            , { "LASTCALL", new ObjDBType(SqlDbType.DateTime) }
            , { "MESSAGEFORMAT", new ObjDBType(SqlDbType.VarChar,256) }
            , { "FILENAMETEMPLATE", new ObjDBType(SqlDbType.VarChar,256) }
            };
          
            _ObjDBFieldLink = new Dictionary<string, string>()
            {
              { "GUID", "GUID" }
            , { "INTERFACEOBJECT", "INTERFACEOBJECT" }
            , { "PERIOD", "PERIOD" }
            , { "LASTCALL", "LASTCALL" }
            , { "MESSAGEFORMAT", "MESSAGEFORMAT" }
            , { "FILENAMETEMPLATE", "FILENAMETEMPLATE" }
            };
        }

        static private Dictionary<RefDBFieldType, string> _RefDBFieldLink;
        static private Dictionary<string, string> _ObjDBParamLink;
        static private Dictionary<string, ObjDBType> _ObjFldType;
        static private Dictionary<string, string> _ObjDBFieldLink;

      #endregion Статическое
      public string INTERFACEOBJECT { get { return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); } set { string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4); this.SetFieldValue(_ObjDBFieldLink[FieldName], value, FieldName); } }
      /// <summary>
      /// PERIOD and LASTCALL are nullable types, so a missing value can be held as null instead of
      /// zero or a default date.
      /// </summary>
      public Int32?  PERIOD { get { return GetNullIntField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); } set { string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4); this.SetFieldValue(_ObjDBFieldLink[FieldName], value, FieldName); } }
      public DateTime?  LASTCALL { get { return GetNullDTimeField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); } set { string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4); this.SetFieldValue(_ObjDBFieldLink[FieldName], value, FieldName); } }
      public string MESSAGEFORMAT { get { return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); } set { string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4); this.SetFieldValue(_ObjDBFieldLink[FieldName], value, FieldName); } }
      public string FILENAMETEMPLATE { get { return GetStringField(_ObjDBFieldLink[System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)]); } set { string FieldName = System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4); this.SetFieldValue(_ObjDBFieldLink[FieldName], value, FieldName); } }

      public static Dictionary<RefDBFieldType, string> RefDBFieldLink { get { return _RefDBFieldLink; } }
      public static Dictionary<string, string> ObjDBParamLink { get { return _ObjDBParamLink; } }
      public static Dictionary<string, ObjDBType> ObjFldType { get { return _ObjFldType; } }
      public static Dictionary<string, string> ObjDBFieldLink { get { return _ObjDBFieldLink; } }

      #region Конструкторы

        public InfoSetupDataExchange() : base() { }

        /// <summary>
        /// As in InfoDocument, the fields are read by GUID only when autoUpdateEnable is set.
        /// </summary>
        public InfoSetupDataExchange(string GUID) : base(GUID) { if (autoUpdateEnable) GetInfoByGUID(); }

        public InfoSetupDataExchange(Dictionary<String, object> FieldsData) : base(FieldsData) { }

      #endregion Конструкторы

        protected override bool CheckSavedInfo() { return true; }
    }
}
