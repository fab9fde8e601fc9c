/*
 * Maps a coded reference value, made of a category, a code and its text, onto the VO_REFERENCE
 * view and the MOD_REFERENCE procedure through the same four tables as the unit record. The static
 * constructor fills them once per type, and each accessor strips get_/set_ from its own name to
 * find its key, so REFTYPE becomes category and is sent as @REFTYPE.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Data;

namespace RFIDTools.DBObjects
{
    public class InfoReference : InfoRFID
    {
        #region static
        /// <summary>
        /// Keys and parameters differ only for the category, which is exposed as REFTYPE; all four
        /// fields are strings of size 256.
        /// </summary>
        static InfoReference()
        {
            _RefDBFieldLink = new Dictionary<InfoRFID.RefDBFieldType, string> {
                {InfoRFID.RefDBFieldType.ModMethod, "dbo.[MOD_REFERENCE]"},
                {InfoRFID.RefDBFieldType.ViewDBObject, "dbo.[VO_REFERENCE]"},
                {InfoRFID.RefDBFieldType.DBObjectID, "GUID"},
                {InfoRFID.RefDBFieldType.ObjectID, "GUID"}
            };

            _ObjDBParamLink = new Dictionary<string, string>
            {
                {"GUID", "@GUID"},
                {"category", "@REFTYPE"},
                {"code", "@CODE"},
                {"value", "@VALUE"}
                };

            _ObjFldType = new Dictionary<string, InfoRFID.ObjDBType>
            {
                {"GUID", new InfoRFID.ObjDBType(SqlDbType.VarChar,256)},
                {"category", new InfoRFID.ObjDBType(SqlDbType.VarChar,256)},
                {"code", new InfoRFID.ObjDBType(SqlDbType.VarChar,256)},
                {"value", new InfoRFID.ObjDBType(SqlDbType.VarChar,256)}

            };
            _ObjDBFieldLink = new Dictionary<string, string> {
                {"GUID","GUID"},
                {"REFTYPE","category"},
                {"CODE","code"},
                {"VALUE","value"},
            };
        }
        #region fields
        /// <summary>
        /// No side effects: each setter only stores the value under its key, with no lookup or
        /// status logic.
        /// </summary>
        public string REFTYPE
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string CODE
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string VALUE
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }

        #endregion
        #endregion

        #region objDBTransferColumn
        /// <summary>
        /// Private per-type tables, reached through the hiding statics below so they never mix with
        /// another record type's maps.
        /// </summary>
        private static Dictionary<RefDBFieldType, string> _RefDBFieldLink;
        private static Dictionary<string, string> _ObjDBParamLink;
        private static Dictionary<string, ObjDBType> _ObjFldType;
        private static Dictionary<string, string> _ObjDBFieldLink;
        public static new Dictionary<RefDBFieldType, string> RefDBFieldLink { get { return _RefDBFieldLink; } }
        public static new Dictionary<string, string> ObjDBParamLink { get { return _ObjDBParamLink; } }
        public static new Dictionary<string, ObjDBType> ObjFldType { get { return _ObjFldType; } }
        public static new Dictionary<string, string> ObjDBFieldLink { get { return _ObjDBFieldLink; } }

        #endregion
        #region constructors
        public InfoReference() { }
        /// <summary>
        /// Loads the stored reference only when autoUpdateEnable is set.
        /// </summary>
        public InfoReference(string GUID)
            : base(GUID)
        { if (autoUpdateEnable) GetInfoByGUID(); }
        /// <summary>
        /// Builds from an existing field set without a database call here.
        /// </summary>
        public InfoReference(Dictionary<string, object> FieldsData)
            : base(FieldsData)
        { }


        /// <summary>
        /// Always returns true; references add no check of their own.
        /// </summary>
        protected override bool CheckSavedInfo()
        {
            return true;
        }
        #endregion
    }
}
