/*
 * Holds one tag's memory areas (EPC, TID, RESERVED, USER) together with a type and status, stored
 * in the TAGDATA procedure and view. Most properties map straight to a column of the same name
 * through the shared lookup tables. Setting EPC on an object that has no GUID yet looks for an
 * existing row with that EPC. If one is found, its data replaces the object's fields and the
 * object is marked as existing. Because of this, the order in which properties are set matters for
 * new objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections.Concurrent;
using System.Reflection;

namespace RFIDTools.DBObjects
{
    public class InfoTagData : InfoRFID
    {
        private static Dictionary<RefDBFieldType, string> _RefDBFieldLink = new Dictionary<RefDBFieldType, string>
        {
            { RefDBFieldType.ModMethod, "dbo.[MOD_TAGDATA]" },
            { RefDBFieldType.ViewDBObject, "dbo.[VO_TAGDATA]" },
            { RefDBFieldType.DBObjectID, "GUID" },
            { RefDBFieldType.ObjectID, "GUID" }
        };
        /// <summary>
        /// The keys are the column names, and each maps to an @-prefixed parameter of the same
        /// name.
        /// </summary>
        private static Dictionary<string, string> _ObjDBParamLink = new Dictionary<string, string>
        {
            {"GUID", "@GUID"},
            {"EPC", "@EPC"},
            {"TID", "@TID"},
            {"RESERVED", "@RESERVED"},
            {"USER", "@USER"},
            {"TYPE", "@TYPE"},
            {"STATUS", "@STATUS"}
        };
        /// <summary>
        /// USER is the only column with a length of 0.
        /// </summary>
        private static Dictionary<string,ObjDBType> _ObjFldType = new Dictionary<string,ObjDBType>
        {
            { "GUID", new ObjDBType(SqlDbType.VarChar, 50) },
            { "EPC", new ObjDBType(SqlDbType.VarChar, 128) },
            { "TID", new ObjDBType(SqlDbType.VarChar, 128) },
            { "RESERVED", new ObjDBType(SqlDbType.VarChar, 10) },
            { "USER", new ObjDBType(SqlDbType.VarChar, 0) },
            { "TYPE", new ObjDBType(SqlDbType.VarChar, 50) },
            { "STATUS", new ObjDBType(SqlDbType.VarChar, 10) }
        };
        /// <summary>
        /// Property names and column names are the same for every entry.
        /// </summary>
        private static Dictionary<string, string> _ObjDBFieldLink = new Dictionary<string, string>
        {
            {"GUID", "GUID"},
            {"EPC", "EPC"},
            {"TID", "TID"},
            {"RESERVED", "RESERVED"},
            {"USER", "USER"},
            {"TYPE", "TYPE"},
            {"STATUS", "STATUS"}
        };

        public string EPC
        {
            get
            {
                // "get_EPC" becomes "EPC" once the "get_" prefix is dropped.
                string property = MethodBase.GetCurrentMethod().Name.Substring(4);
                return GetStringField(_ObjDBFieldLink[property]);
            }
            // The value is always stored first. The lookup by EPC runs only while GUID is null or
            // whitespace, so an object that already has an identity never reloads here.
            set
            {
                string property = MethodBase.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[property], value, property);

                // Загрузка данных
                if (!string.IsNullOrWhiteSpace(this.GUID)) return;

                List<Dictionary<string, Object>> tagInfoData = new List<Dictionary<string, Object>>();
                // The lookup runs even when the value is null or blank.
                CommonTools.execSQL("SELECT * FROM [dbo].[VO_TAGDATA] WHERE [EPC] = @EPC", 
                    new Dictionary<string, Object> { {"EPC", value } },
                ref tagInfoData);
                // When no row matches, the object keeps the fields set so far, including the new
                // EPC.
                if (tagInfoData.Count == 0) return;

                // Replaces the whole field store with the first matching row, and any further rows
                // are ignored. Fields set earlier are lost. For example, after new InfoTagData {
                // TID = "A", EPC = "E1" }, if a stored row for E1 exists, TID becomes that row's
                // value, not "A".
                _FieldsData = new ConcurrentDictionary<string, Object>(tagInfoData[0]);
                // Marks the object as loaded from an existing record, so it now holds that row's
                // GUID and data.
                _isExistedValue = true;
            }
        }
        public string TID
        {
            get
            {
                string property = MethodBase.GetCurrentMethod().Name.Substring(4);
                return GetStringField(_ObjDBFieldLink[property]);
            }
            set
            {
                string property = MethodBase.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[property], value, property);
            }
        }
        public string RESERVED
        {
            get
            {
                string property = MethodBase.GetCurrentMethod().Name.Substring(4);
                return GetStringField(_ObjDBFieldLink[property]);
            }
            set
            {
                string property = MethodBase.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[property], value, property);
            }
        }
        public string USER
        {
            get
            {
                string property = MethodBase.GetCurrentMethod().Name.Substring(4);
                return GetStringField(_ObjDBFieldLink[property]);
            }
            set
            {
                string property = MethodBase.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[property], value, property);
            }
        }
        public string TYPE
        {
            get
            {
                string property = MethodBase.GetCurrentMethod().Name.Substring(4);
                return GetStringField(_ObjDBFieldLink[property]);
            }
            set
            {
                string property = MethodBase.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[property], value, property);
            }
        }
        public string STATUS
        {
            get
            {
                string property = MethodBase.GetCurrentMethod().Name.Substring(4);
                return GetStringField(_ObjDBFieldLink[property]);
            }
            set
            {
                string property = MethodBase.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[property], value, property);
            }
        }

        /// <summary>
        /// Returns the shared static dictionary, not a copy.
        /// </summary>
        public static Dictionary<RefDBFieldType, string> RefDBFieldLink
        {
            get
            {
                return _RefDBFieldLink;
            }
        }

        public static Dictionary<string, string> ObjDBParamLink
        {
            get
            {
                return _ObjDBParamLink;
            }
        }

        public static Dictionary<string, ObjDBType> ObjFldType
        {
            get
            {
                return _ObjFldType;
            }
        }

        public static Dictionary<string, string> ObjDBFieldLink
        {
            get
            {
                return _ObjDBFieldLink;
            }
        }

        public InfoTagData() : base() { }

        /// <summary>
        /// Loads the row for this GUID only when autoUpdateEnable is set. Because GUID is then
        /// present, a later EPC assignment does not reload.
        /// </summary>
        public InfoTagData(string GUID)
            : base(GUID)
        {
            if (autoUpdateEnable) this.GetInfoByGUID();
        }

        /// <summary>
        /// Fills the object from an existing row without querying by EPC.
        /// </summary>
        public InfoTagData(Dictionary<string, object> FieldsData) : base(FieldsData) { }

        /// <summary>
        /// No field checks are done before saving. Every state is reported as acceptable.
        /// </summary>
        protected override bool CheckSavedInfo()
        {
            return true;
        }
    }
}
