/*
 * Maps a node of the product catalogue tree between VO_PRODUCT_TREE, MOD_PRODUCT_TREE and typed
 * properties, covering GTIN, article, name, parent link, serial, image and a child flag. As with
 * the other records, a static constructor fills four maps, and each property derives its key from
 * its accessor name. Two setters do more. Setting GTIN on an object with no GUID can replace its
 * whole field set with a matching stored product. An IMAGE set that leaves the stored Image null
 * deletes the product's rows from the IMAGES table at once. GetProductByName finds a product by
 * name in VO_PRODUCT.
 */
using System;
using System.Data;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace RFIDTools.DBObjects
{
    public class InfoProduct : InfoRFID
    {
        static InfoProduct()
        {
            _RefDBFieldLink = new Dictionary<RefDBFieldType, string>()
            {
                {RefDBFieldType.ModMethod, "dbo.[MOD_PRODUCT_TREE]"},
                {RefDBFieldType.ViewDBObject, "dbo.[VO_PRODUCT_TREE]"},
                {RefDBFieldType.DBObjectID, "GUID"},
                {RefDBFieldType.ObjectID, "GUID"}
            };

            _ObjDBParamLink = new Dictionary<string, string>()
            {
                {"GUID", "@GUID"},
                {"GTIN", "@GTIN"},
                {"ARTICLE", "@article"},
                {"NAME", "@name"},
                {"MANUFACTURER_ID", "@manufacturer_id"},
                {"parent_guid", "@parent_guid"},
                {"PART_NUMBER", "@part_number"},
                {"LastSerial", "@last_serial"},
                {"Image", "@IMAGE"}
            };

            // NAME is NVarChar, unlike the other text columns. Image is VarBinary with no length,
            // and HasChildren is an Int with no entry in the parameter map.
            _ObjFldType = new Dictionary<string, ObjDBType>()
            {
                { "GUID", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "GTIN", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "ARTICLE", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "NAME", new ObjDBType(System.Data.SqlDbType.NVarChar, 256)},
                { "MANUFACTURER_ID", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "parent_guid", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "PART_NUMBER", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "LastSerial", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "Image", new ObjDBType(System.Data.SqlDbType.VarBinary)},
                { "HasChildren", new ObjDBType(System.Data.SqlDbType.Int)}
            };
            _ObjDBFieldLink = new Dictionary<string, string>()
            {
                {"GUID", "GUID"},
                {"GTIN", "GTIN"},
                {"ARTICLE", "ARTICLE"},
                {"NAME", "NAME"},
                {"MANUFACTURER_ID", "MANUFACTURER_ID"},
                {"PARENT_GUID", "parent_guid"},
                {"PART_NUMBER", "PART_NUMBER"},
                {"LAST_SERIAL", "LastSerial"},
                {"IMAGE", "Image"},
                {"HAS_CHILDREN", "HasChildren"}
            };
        }

        #region object fields
        public string GTIN
        {
            get
            {
                return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
            }
            set
            {
                // Only an object without a GUID looks the GTIN up; an object that already has a
                // GUID just stores the new value.
                if (GUID == null){
                    if (!String.IsNullOrWhiteSpace(value)){
                        List<Dictionary<string, object>> ProductsInfo = new List<Dictionary<string,object>>();
                        // Exactly one match is required. With none or several, the object's fields
                        // stay as they were, and only GTIN is set below.
                        CommonTools.execSQL("select * from VO_PRODUCT_TREE where [GTIN] = @GTIN", new Dictionary<string, object>() { {"GTIN", value} }, ref ProductsInfo);
                        if (ProductsInfo.Count == 1){
                            // The stored row replaces the whole field set, autoUpdateEnable is
                            // turned off and _isExistedValue is set, so the object now carries the
                            // existing product's data.
                            autoUpdateEnable = false;
                            _FieldsData = new ConcurrentDictionary<string, object>(ProductsInfo[0]);
                            _isExistedValue = true;
                        }
                    }
                }
                // The lookup runs before this store, so the new GTIN is written into the loaded
                // field set rather than the one it replaced.
                string fieldName = MethodInfo.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[fieldName], value, fieldName);
            }
        }
        public string ARTICLE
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
        public string NAME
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
        public string MANUFACTURER_ID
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
        public string PARENT_GUID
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
        public string PART_NUMBER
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
        public string LAST_SERIAL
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
        public byte[] IMAGE
        {
            get
            {
                return GetByteArrayField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
            }
            set
            {
                string fieldName = MethodInfo.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[fieldName], value, fieldName);
                // Checks what the field store holds under Image after the set, not the value
                // passed in.
                if (_FieldsData["Image"] == null){
                    if (!String.IsNullOrWhiteSpace(RFIDEnvironment.DBConnectionString)){
                        if (!String.IsNullOrWhiteSpace(GUID)){
                            // The delete runs immediately through execSQL rather than on a later
                            // save, and only when a connection string and a GUID are present.
                            CommonTools.execSQL("delete from dbo.[IMAGES] " +
                                                "where [REF_TYPE] = 'Product' and [REF_ID] = @GUID", new Dictionary<string, object>(){{"GUID", GUID}});
                        }
                    }
                }
            }
        }
        public int HAS_CHILDREN
        {
            get
            {
                // Any exception raised while reading or converting the HasChildren field gives 0.
                try{
                    return Convert.ToInt32(GetNullIntField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]));
                }catch {
                    return 0;
                }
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
        /// Returns the shared static map itself, so edits made through it reach every InfoProduct.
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
        public InfoProduct()
        {
        }
        /// <summary>
        /// Calls GetInfoByGUID after the base constructor when autoUpdateEnable is set;
        /// GetProductByName builds its result through this constructor.
        /// </summary>
        public InfoProduct(string GUID) : base(GUID)
        {
            if (autoUpdateEnable)
                GetInfoByGUID();
        }
        public InfoProduct(Dictionary<string, object> FieldsData) : base(FieldsData)
        {
        }
        /// <summary>
        /// Queries VO_PRODUCT, not the tree view, for rows whose NAME equals ProductName, and
        /// builds an InfoProduct from the first GUID returned. Returns null when nothing matches.
        /// With several matches the query sets no order, so the server decides which one is used.
        /// </summary>
        public static InfoProduct GetProductByName(string ProductName)
        {
            InfoProduct ProductInfo = null;
            List<Dictionary<string, object>> ProductsInfo = new List<Dictionary<string,object>>();
            CommonTools.execSQL("select [GUID] from VO_PRODUCT where NAME=@NAME", new Dictionary<string, object>() { {"NAME", ProductName} }, ref ProductsInfo);
            if (ProductsInfo.Count > 0)
                ProductInfo = new InfoProduct(ProductsInfo[0]["GUID"] as string);
            return ProductInfo;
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
