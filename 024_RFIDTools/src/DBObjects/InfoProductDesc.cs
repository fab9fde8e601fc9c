/*
 * Represents a product description, made up of a barcode, a text and details tied to one product,
 * as a row of VO_PRODUCT_DESC, saved through MOD_PRODUCT_DESC. The static tables give each
 * property its column, its procedure parameter and its SQL type, and every accessor goes through
 * the property-to-column map. GetExisted finds a description by product and exact text and wraps
 * the first row it finds.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace RFIDTools.DBObjects
{
    /// <summary>
    /// Описание объекта "Описание товара"
    /// </summary>
    public class InfoProductDesc : InfoRFID
    {
        #region Статическая информация на основе таблиц БД

        private static Dictionary<RefDBFieldType, string> _RefDBFieldLink;
        private static Dictionary<string, string> _ObjDBParamLink;
        private static Dictionary<string, ObjDBType> _ObjFldType;
        private static Dictionary<string, string> _ObjDBFieldLink;

        static InfoProductDesc()
        {

            _RefDBFieldLink = new Dictionary<RefDBFieldType, string>() {
                { RefDBFieldType.ModMethod, "dbo.[MOD_PRODUCT_DESC]"},
                { RefDBFieldType.ViewDBObject, "dbo.[VO_PRODUCT_DESC]"},
                { RefDBFieldType.DBObjectID, "GUID" },
                { RefDBFieldType.ObjectID,  "GUID" }
            };

            // Most parameters repeat their column name, but BARCODE is sent as @GROUP_BARCODE.
            _ObjDBParamLink = new Dictionary<string, string>() {
                {"GUID", "@GUID"},
                { "PRODUCT_GUID", "@PRODUCT_GUID"},
                { "BARCODE", "@GROUP_BARCODE"},
                { "DESCRIPTION", "@DESCRIPTION"},
                { "DETAILS", "@DETAILS"},
            };

            // The key columns are VarChar(50) here, not 256 as in the other objects. DESCRIPTION
            // is NVarChar, so it keeps Unicode text, and DETAILS has no size given.
            _ObjFldType = new Dictionary<string, ObjDBType>() {
                { "GUID", new ObjDBType(SqlDbType.VarChar, 50)},
                { "PRODUCT_GUID", new ObjDBType(SqlDbType.VarChar, 50)},
                { "BARCODE", new ObjDBType(SqlDbType.VarChar, 256)},
                { "DESCRIPTION", new ObjDBType(SqlDbType.NVarChar, 256)},
                { "DETAILS", new ObjDBType(SqlDbType.VarChar)},
            };

            // The property PRODUCTGUID reads column PRODUCT_GUID; the other properties share their
            // column's name.
            _ObjDBFieldLink = new Dictionary<string, string>() {
                {"GUID", "GUID"},
                {"PRODUCTGUID", "PRODUCT_GUID"},
                {"BARCODE", "BARCODE"},
                {"DESCRIPTION", "DESCRIPTION"},
                {"DETAILS", "DETAILS"},
            };

        }

        #endregion

        #region Описание полей объекта в соответствии с таблицей БД

        public string PRODUCTGUID // Ссылка на товар
        {
            get { return GetStringField(_ObjDBFieldLink["PRODUCTGUID"]); }
            // Substring(4) turns set_PRODUCTGUID into PRODUCTGUID, the property name that is
            // passed along with the value.
            set { SetFieldValue(_ObjDBFieldLink["PRODUCTGUID"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public string BARCODE // Код
        {
            get { return GetStringField(_ObjDBFieldLink["BARCODE"]); }
            set { SetFieldValue(_ObjDBFieldLink["BARCODE"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public string DESCRIPTION // Описание продукта
        {
            get { return GetStringField(_ObjDBFieldLink["DESCRIPTION"]); }
            set { SetFieldValue(_ObjDBFieldLink["DESCRIPTION"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public string DETAILS
        {
            get { return GetStringField(_ObjDBFieldLink["DETAILS"]); }
            set { SetFieldValue(_ObjDBFieldLink["DETAILS"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }
        #endregion

        #region Реализация интерфейса

        /// <summary>
        /// These return the shared static dictionaries themselves, so a change made through them
        /// affects every instance.
        /// </summary>
        public static Dictionary<RefDBFieldType, string> RefDBFieldLink { get { return _RefDBFieldLink; } }
        public static Dictionary<string, string> ObjDBParamLink { get { return _ObjDBParamLink; } }
        public static Dictionary<string, ObjDBType> ObjFldType { get { return _ObjFldType; } }
        public static Dictionary<string, string> ObjDBFieldLink { get { return _ObjDBFieldLink; } }
        #endregion

        #region Конструкторы, деструкторы

        public InfoProductDesc() : base() { }
        /// <summary>
        /// Loads the row only when autoUpdateEnable is set; the other constructors run no query.
        /// </summary>
        public InfoProductDesc(string GUID) : base(GUID) { if (autoUpdateEnable) GetInfoByGUID(); }
        public InfoProductDesc(Dictionary<string, object> FieldsData) : base(FieldsData) { }
        /// <summary>
        /// Always returns true, adding no save check for this type.
        /// </summary>
        protected override bool CheckSavedInfo()
        {
            return true;
        }
        #endregion

        #region Статические методы, для работы с объектом

        /// <summary>
        /// DESCRIPTION is compared with plain equality, not wrapped in isnull as in
        /// InfoDocumentProduct.GetExisted, so an empty text does not match a row whose column is
        /// null.
        /// </summary>
        public static InfoProductDesc GetExisted(string ProguctGUID, string Description)
        {
            InfoProductDesc retVal = null;
            var res = new List<Dictionary<string, object>>();
            CommonTools.execSQL(
@"SELECT * FROM [dbo].[VO_PRODUCT_DESC] WHERE [PRODUCT_GUID] = @PRODUCT AND [DESCRIPTION] = @DESCRIPTION", 

                new Dictionary<string, object>() { 
                    { "PRODUCT", ProguctGUID}, 
                    { "DESCRIPTION", Description}
                },
                ref res);
            // Only the first row is used. No row, or a null or DBNull GUID, returns null, so
            // callers must check the result before using it.
            if (res.Count == 0) return retVal;
            if (res[0]["GUID"] == null) return retVal;
            if (res[0]["GUID"] is DBNull) return retVal;

            retVal = new InfoProductDesc(res[0]);
            return retVal;
        }
        #endregion
    }
}
