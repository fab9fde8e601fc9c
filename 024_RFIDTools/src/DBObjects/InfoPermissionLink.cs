/*
 * Maps a permission link, which ties a permission to an object of a given type for a validity
 * period, between VO_PERMISSION_LINK, MOD_PERMISSION_LINK and typed properties. The static
 * constructor builds the class's maps once. Properties turn their accessor names into map keys and
 * go through GetStringField, GetNullDTimeField and SetFieldValue. Loading by GUID happens in the
 * string constructor when autoUpdateEnable is set.
 */
using System;
using System.Data;
using System.Reflection;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace RFIDTools.DBObjects
{
    public class InfoPermissionLink : InfoRFID
    {
        /// <summary>
        /// Runs once, before first use of the type, so every accessor finds its maps filled.
        /// </summary>
        static InfoPermissionLink()
        {
            _RefDBFieldLink = new Dictionary<RefDBFieldType, string>()
            {
                {RefDBFieldType.ModMethod, "dbo.[MOD_PERMISSION_LINK]"},
                {RefDBFieldType.ViewDBObject, "dbo.[VO_PERMISSION_LINK]"},
                {RefDBFieldType.DBObjectID, "GUID"},
                {RefDBFieldType.ObjectID, "GUID"}
            };

            // VALID_FROM and VALID_TO go to @VALIDFROM and @VALIDTO, without the underscore;
            // PERMISSION_GUID goes to @PERMISSION.
            _ObjDBParamLink = new Dictionary<string, string>()
            {
                {"GUID", "@GUID"},
                {"PERMISSION_GUID", "@PERMISSION"},
                {"OBJECT_TYPE", "@OBJECT_TYPE"},
                {"OBJECT_GUID", "@OBJECT_GUID"},
                {"VALID_FROM", "@VALIDFROM"},
                {"VALID_TO", "@VALIDTO"}
            };

            // The two validity columns are DateTime with no length; the others are VarChar(256).
            _ObjFldType = new Dictionary<string, ObjDBType>()
            {
                { "GUID", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "PERMISSION_GUID", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "OBJECT_TYPE", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "OBJECT_GUID", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "VALID_FROM", new ObjDBType(System.Data.SqlDbType.DateTime)},
                { "VALID_TO", new ObjDBType(System.Data.SqlDbType.DateTime)}
            };
            // The PERMISSION property reads column PERMISSION_GUID, the key of the parameter and
            // type maps above; every other name maps to itself.
            _ObjDBFieldLink = new Dictionary<string, string>()
            {
                {"GUID", "GUID"},
                {"PERMISSION", "PERMISSION_GUID"},
                {"OBJECT_TYPE", "OBJECT_TYPE"},
                {"OBJECT_GUID", "OBJECT_GUID"},
                {"VALID_FROM", "VALID_FROM"},
                {"VALID_TO", "VALID_TO"}
            };
        }

        #region object fields
        public string PERMISSION
        {
            get
            {
                // Substring(4) strips get_ from the accessor name, giving PERMISSION as the lookup
                // key, which resolves to column PERMISSION_GUID.
                return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
            }
            set
            {
                string fieldName = MethodInfo.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[fieldName], value, fieldName);
            }
        }
        public string OBJECT_TYPE
        {
            get
            {
                return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
            }
            set
            {
                string fieldName = MethodInfo.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[fieldName], value, fieldName);
            }
        }
        public string OBJECT_GUID
        {
            get
            {
                return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
            }
            set
            {
                string fieldName = MethodInfo.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[fieldName], value, fieldName);
            }
        }
        /// <summary>
        /// The return type is DateTime?, so callers must handle null as well as a date.
        /// </summary>
        public DateTime? VALID_FROM
        {
            get
            {
                return GetNullDTimeField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
            }
            set
            {
                string fieldName = MethodInfo.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[fieldName], value, fieldName);
            }
        }
        public DateTime? VALID_TO
        {
            get
            {
                return GetNullDTimeField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
            }
            set
            {
                string fieldName = MethodInfo.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[fieldName], value, fieldName);
            }
        }
        #endregion

        #region static dictionaries
        private static Dictionary<RefDBFieldType, string> _RefDBFieldLink;
        /// <summary>
        /// Returns the shared static map itself, so edits made through it reach every instance.
        /// </summary>
        public static Dictionary<RefDBFieldType, string> RefDBFieldLink
        {
            get { return _RefDBFieldLink; }
        }

        private static Dictionary<string, string> _ObjDBParamLink;
        public static Dictionary<string, string> ObjDBParamLink
        {
            get { return _ObjDBParamLink; }
        }

        private static Dictionary<string, ObjDBType> _ObjFldType;
        public static Dictionary<string, ObjDBType> ObjFldType
        {
            get { return _ObjFldType; }
        }

        private static Dictionary<string, string> _ObjDBFieldLink;
        public static Dictionary<string, string> ObjDBFieldLink
        {
            get { return _ObjDBFieldLink; }
        }
        #endregion

        #region constructors
        public InfoPermissionLink()
        {
        }
        /// <summary>
        /// Calls GetInfoByGUID after the base constructor when autoUpdateEnable is set; the
        /// dictionary constructor makes no such call.
        /// </summary>
        public InfoPermissionLink(string GUID) : base(GUID)
        {
            if (autoUpdateEnable)
                GetInfoByGUID();
        }
        public InfoPermissionLink(Dictionary<string, object> FieldsData) : base(FieldsData)
        {
        }

        #endregion

        #region overrides
        /// <summary>
        /// Returns true whatever the field values, adding no check of its own.
        /// </summary>
        protected override bool CheckSavedInfo()
        {
            return true;
        }
        #endregion
    }
}
