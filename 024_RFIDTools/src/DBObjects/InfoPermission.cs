/*
 * Maps a permission record, with a name, description and object code, between the VO_PERMISSION
 * view, the MOD_PERMISSION procedure and typed properties. The static constructor fills the same
 * four maps as the other records; each column keeps its own name as property, column and
 * parameter. Each property derives its key from its accessor name and reads or writes through
 * GetStringField and SetFieldValue.
 */
using System.Data;
using System.Reflection;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace RFIDTools.DBObjects
{
    public class InfoPermission : InfoRFID
    {
        static InfoPermission()
        {
            _RefDBFieldLink = new Dictionary<RefDBFieldType, string>()
            {
                {RefDBFieldType.ModMethod, "dbo.[MOD_PERMISSION]"},
                {RefDBFieldType.ViewDBObject, "dbo.[VO_PERMISSION]"},
                {RefDBFieldType.DBObjectID, "GUID"},
                {RefDBFieldType.ObjectID, "GUID"}
            };

            _ObjDBParamLink = new Dictionary<string, string>()
            {
                {"GUID", "@GUID"},
                {"NAME", "@NAME"},
                {"DESCRIPTION", "@DESCRIPTION"},
                {"OBJECT_CODE", "@OBJECT_CODE"}
            };

            _ObjFldType = new Dictionary<string, ObjDBType>()
            {
                { "GUID", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "NAME", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "DESCRIPTION", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "OBJECT_CODE", new ObjDBType(System.Data.SqlDbType.VarChar, 256)}
            };

            _ObjDBFieldLink = new Dictionary<string, string>()
            {
                {"GUID", "GUID"},
                {"NAME", "NAME"},
                {"DESCRIPTION", "DESCRIPTION"},
                {"OBJECT_CODE", "OBJECT_CODE"}
            };
        }

        #region object fields
        public string NAME
        {
            get
            {
                // Substring(4) drops the get_ or set_ prefix from the accessor name, leaving NAME
                // as the key into _ObjDBFieldLink; a property renamed without its key throws
                // KeyNotFoundException.
                return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
            }
            set
            {
                string fieldName = MethodInfo.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[fieldName], value, fieldName);
            }
        }
        public string DESCRIPTION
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
        public string OBJECT_CODE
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
        #endregion

        #region static dictionaries
        private static Dictionary<RefDBFieldType, string> _RefDBFieldLink;
        /// <summary>
        /// Exposes the static map itself, shared by every InfoPermission, so edits made through it
        /// reach all instances.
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
        public InfoPermission()
        {
        }
        /// <summary>
        /// Loads the rest of the record by GUID when autoUpdateEnable is set; the dictionary
        /// constructor below makes no such call.
        /// </summary>
        public InfoPermission(string GUID) : base(GUID)
        {
            if (autoUpdateEnable)
                GetInfoByGUID();
        }
        /// <summary>
        /// Takes the supplied fields as they are, with no call to GetInfoByGUID.
        /// </summary>
        public InfoPermission(Dictionary<string, object> FieldsData) : base(FieldsData)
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
