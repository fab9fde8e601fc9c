/*
 * Represents one product line of a stock document as a row of the VO_DOCUMENT_PRODUCT view, saved
 * through the MOD_DOCUMENT_PRODUCT procedure. Four static tables, filled once, tie each property
 * name to a column, each column to a procedure parameter and a SQL type, and name the view, the
 * procedure and the key columns. Every property getter and setter reaches its column through the
 * property-to-column table. Static queries list the lines of one document or find a single line by
 * document, product and description. Instance methods read or delete the matching rows of
 * VO_DOCUMENT_DETAIL and run a stored quantity check that reloads the line when it passes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace RFIDTools.DBObjects
{
    /// <summary>
    /// The key naming is crossed: the property GUID reads column DETAIL_GUID, the line's own key,
    /// while DOCGUID reads column GUID, the owning document. Any query here that filters on [GUID]
    /// therefore selects by document, not by line.
    /// </summary>
    public class InfoDocumentProduct : InfoRFID
    {
        #region Статическая информация на основе таблиц БД

        /// <summary>
        /// Names the modify procedure, the view and the two key columns; DBObjectID is DETAIL_GUID
        /// and ObjectID is GUID, which matches the crossed naming of the property map.
        /// </summary>
        private static Dictionary<RefDBFieldType, string> _RefDBFieldLink;
        private static Dictionary<string, string> _ObjDBParamLink;
        /// <summary>
        /// Column name to SQL type: every text column is VarChar(256), and QUANTITY, FACT and
        /// STATUS are Int.
        /// </summary>
        private static Dictionary<string, ObjDBType> _ObjFldType;
        /// <summary>
        /// Property name to column name, the lookup used by every accessor below; a name missing
        /// here makes that accessor throw KeyNotFoundException from the dictionary indexer.
        /// </summary>
        private static Dictionary<string, string> _ObjDBFieldLink;

        /// <summary>
        /// A static constructor runs once, before the first use of the class, so all four tables
        /// are filled before any accessor or query reads them.
        /// </summary>
        static InfoDocumentProduct()
        {

            _RefDBFieldLink = new Dictionary<RefDBFieldType, string>() {
                { RefDBFieldType.ModMethod, "dbo.[MOD_DOCUMENT_PRODUCT]"},
                { RefDBFieldType.ViewDBObject, "dbo.[VO_DOCUMENT_PRODUCT]"},
                { RefDBFieldType.DBObjectID, "DETAIL_GUID" },
                { RefDBFieldType.ObjectID,  "GUID" }
            };

            _ObjDBParamLink = new Dictionary<string, string>() {
                {"DETAIL_GUID", "@DocProductGUID"},
                {"GUID", "@DocGuid"},
                {"PRODUCT_GUID", "@ProdGUID"},
                {"PRODUCT_DESC_GUID", "@ProdDescGUID"},
                {"DESCRIPTION", "@Description"},
                {"LOCATION", "@Location"},
                {"NEWLOCATION", "@NewLocation"},
                {"DOCUMENT_TYPE_CODE", "@Document_Type_Code"},
                {"DOCUMENT_PURPOSE_CODE", "@Document_Purpose_Code"},
                {"DOCUMENT_TYPE", "@Document_Type"},
                {"DOCUMENT_PURPOSE", "@Document_Purpose"},
                {"NUMBER", "@Document_Number"},
                {"OWNER_GUID", "@OwnerGUID"},
                {"NEWOWNER_GUID", "@NewOwnerGUID"},
                {"QUANTITY", "@Quantity"},
                {"STATUS", "@Status"},
                {"REFERENCE1", "@Reference1"},
                {"REFERENCE2", "@Reference2"},
            };

            _ObjFldType = new Dictionary<string, ObjDBType>() {
                 { "DETAIL_GUID", new ObjDBType(SqlDbType.VarChar, 256)},
                { "GUID", new ObjDBType(SqlDbType.VarChar, 256)},
                { "PRODUCT_GUID", new ObjDBType(SqlDbType.VarChar, 256)},
                { "PRODUCT_DESC_GUID", new ObjDBType(SqlDbType.VarChar, 256)},
                { "DESCRIPTION", new ObjDBType(SqlDbType.VarChar, 256)},
                { "LOCATION", new ObjDBType(SqlDbType.VarChar, 256)},
                { "NEWLOCATION", new ObjDBType(SqlDbType.VarChar, 256)},
                { "DOCUMENT_TYPE_CODE", new ObjDBType(SqlDbType.VarChar, 256)},
                { "DOCUMENT_PURPOSE_CODE", new ObjDBType(SqlDbType.VarChar, 256)},
                { "DOCUMENT_TYPE", new ObjDBType(SqlDbType.VarChar, 256)},
                { "DOCUMENT_PURPOSE", new ObjDBType(SqlDbType.VarChar, 256)},
                { "NUMBER", new ObjDBType(SqlDbType.VarChar, 256)},
                { "OWNER_GUID", new ObjDBType(SqlDbType.VarChar, 256)},
                { "NEWOWNER_GUID", new ObjDBType(SqlDbType.VarChar, 256)},
                { "QUANTITY", new ObjDBType(SqlDbType.Int)},
                { "FACT", new ObjDBType(SqlDbType.Int)},
                { "STATUS", new ObjDBType(SqlDbType.Int)},
                { "REFERENCE1", new ObjDBType(SqlDbType.VarChar, 256)},
                { "REFERENCE2", new ObjDBType(SqlDbType.VarChar, 256)},
            };

            _ObjDBFieldLink = new Dictionary<string, string>() {
                {"GUID", "DETAIL_GUID"},
                {"DOCGUID", "GUID" },
                {"PRODUCTGUID", "PRODUCT_GUID" },
                {"PRODUCTDESCGUID", "PRODUCT_DESC_GUID" },
                {"DESCRIPTION", "DESCRIPTION" },
                {"LOCATIONGUID", "LOCATION" },
                {"NEWLOCATIONGUID", "NEWLOCATION" },
                {"QUANTITY", "QUANTITY" },
                {"DOCUMENTTYPECODE", "DOCUMENT_TYPE_CODE"},
                {"DOCUMENTPURPOSECODE", "DOCUMENT_PURPOSE_CODE"},
                {"DOCUMENTTYPE", "DOCUMENT_TYPE"},
                {"DOCUMENTPURPOSE", "DOCUMENT_PURPOSE"},
                {"DOCUMENTNUMBER", "NUMBER"},
                {"OWNERGUID", "OWNER_GUID"},
                {"NEWOWNERGUID", "NEWOWNER_GUID"},
                {"FACT", "FACT"},
                {"STATUS", "STATUS"},
                {"REFERENCE1", "REFERENCE1"},
                {"REFERENCE2", "REFERENCE2"},
            };
        }

        #endregion

        #region Описание полей объекта в соответствии с таблицей БД

        /// <summary>
        /// Each setter passes its own property name: inside the setter the current method is
        /// set_DOCGUID, and Substring(4) drops the four-character "set_" prefix to give DOCGUID.
        /// Both getter and setter reach column GUID through _ObjDBFieldLink.
        /// </summary>
        public string DOCGUID // Ссылка на документ
        {
            get { return GetStringField(_ObjDBFieldLink["DOCGUID"]); }
            set { SetFieldValue(_ObjDBFieldLink["DOCGUID"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public string PRODUCTGUID // Ссылка на товар
        {
            get { return GetStringField(_ObjDBFieldLink["PRODUCTGUID"]); }
            set { SetFieldValue(_ObjDBFieldLink["PRODUCTGUID"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public string PRODUCTDESCGUID // Ссылка на описание товара
        {
            get { return GetStringField(_ObjDBFieldLink["PRODUCTDESCGUID"]); }
            set { SetFieldValue(_ObjDBFieldLink["PRODUCTDESCGUID"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public string LOCATIONGUID // Ссылка на склад
        {
            get { return GetStringField(_ObjDBFieldLink["LOCATIONGUID"]); }
            set { SetFieldValue(_ObjDBFieldLink["LOCATIONGUID"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public string NEWLOCATIONGUID // Ссылка на склад куда идет товар (только для перемещения)
        {
            get { return GetStringField(_ObjDBFieldLink["NEWLOCATIONGUID"]); }
            set { SetFieldValue(_ObjDBFieldLink["NEWLOCATIONGUID"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public string DOCUMENTTYPECODE // Код типа документа
        {
            get { return GetStringField(_ObjDBFieldLink["DOCUMENTTYPECODE"]); }
            set { SetFieldValue(_ObjDBFieldLink["DOCUMENTTYPECODE"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public string DOCUMENTPURPOSECODE // Код назначения документа
        {
            get { return GetStringField(_ObjDBFieldLink["DOCUMENTPURPOSECODE"]); }
            set { SetFieldValue(_ObjDBFieldLink["DOCUMENTPURPOSECODE"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public string DOCUMENTTYPE // Тип документа
        {
            get { return GetStringField(_ObjDBFieldLink["DOCUMENTTYPE"]); }
            set { SetFieldValue(_ObjDBFieldLink["DOCUMENTTYPE"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public string DOCUMENTPURPOSE // Назначение документа
        {
            get { return GetStringField(_ObjDBFieldLink["DOCUMENTPURPOSE"]); }
            set { SetFieldValue(_ObjDBFieldLink["DOCUMENTPURPOSE"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public string DOCUMENTNUMBER // Номер документа
        {
            get { return GetStringField(_ObjDBFieldLink["DOCUMENTNUMBER"]); }
            set { SetFieldValue(_ObjDBFieldLink["DOCUMENTNUMBER"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public string OWNERGUID // Ссылка на организацию - собственника
        {
            get { return GetStringField(_ObjDBFieldLink["OWNERGUID"]); }
            set { SetFieldValue(_ObjDBFieldLink["OWNERGUID"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public string NEWOWNERGUID // Ссылка на организацию - собственника (для передачи подразделения)
        {
            get { return GetStringField(_ObjDBFieldLink["NEWOWNERGUID"]); }
            set { SetFieldValue(_ObjDBFieldLink["NEWOWNERGUID"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public string REFERENCE1 // Внешняя ссылка 1
        {
            get { return GetStringField(_ObjDBFieldLink["REFERENCE1"]); }
            set { SetFieldValue(_ObjDBFieldLink["REFERENCE1"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public string REFERENCE2 // Внешняя ссылка 2
        {
            get { return GetStringField(_ObjDBFieldLink["REFERENCE2"]); }
            set { SetFieldValue(_ObjDBFieldLink["REFERENCE2"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        /// <summary>
        /// QUANTITY, FACT and STATUS are read through GetNullIntField and typed int?, so callers
        /// have to handle a null value.
        /// </summary>
        public int? QUANTITY // Количество, в п.е.
        {
            get { return GetNullIntField(_ObjDBFieldLink["QUANTITY"]); }
            set { SetFieldValue(_ObjDBFieldLink["QUANTITY"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public int? FACT
        {
            get { return GetNullIntField(_ObjDBFieldLink["FACT"]); }
            set { SetFieldValue(_ObjDBFieldLink["FACT"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public int? STATUS // Статус
        {
            get { return GetNullIntField(_ObjDBFieldLink["STATUS"]); }
            set { SetFieldValue(_ObjDBFieldLink["STATUS"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        #endregion

        #region Реализация интерфейса

        /// <summary>
        /// These accessors return the shared static dictionaries themselves, not copies, so a
        /// change made through one of them is seen by every instance of the class.
        /// </summary>
        public static Dictionary<RefDBFieldType, string> RefDBFieldLink { get { return _RefDBFieldLink; } }
        public static Dictionary<string, string> ObjDBParamLink { get { return _ObjDBParamLink; } }
        public static Dictionary<string, ObjDBType> ObjFldType { get { return _ObjFldType; } }
        public static Dictionary<string, string> ObjDBFieldLink { get { return _ObjDBFieldLink; } }
        #endregion

        #region Получение различной информации по объекту 

        /// <summary>
        /// Returns every line of one document, each built from its view row without a further
        /// query.
        /// </summary>
        public static List<InfoDocumentProduct> GetDocProductList(string DocGUID)
        {
            var retVal = new List<InfoDocumentProduct>();
            // A null, empty or whitespace document key gives an empty list and sends no query.
            if (String.IsNullOrWhiteSpace(DocGUID)) return retVal;
            var res = new List<Dictionary<string, object>>();
            // Filters on [GUID], which in this view is the document column, so one row comes back
            // per line; a document with three lines yields three objects.
            CommonTools.execSQL(
                "select * from dbo.[VO_DOCUMENT_PRODUCT] where [GUID] = @GUID",
                new Dictionary<string, object>() { { "GUID", DocGUID } },
                ref res);
            if (res.Count == 0) return retVal;

            res.ForEach(item => retVal.Add(new InfoDocumentProduct(item)));
            return retVal;
        }

        /// <summary>
        /// Reads the detail rows that belong to this line, matched on document, product and
        /// description key, and wraps each one without a further query.
        /// </summary>
        public List<InfoDocumentDetail> GetExistedDetails()
        {
            List<InfoDocumentDetail> retVal = new List<InfoDocumentDetail>();
            var res = new List<Dictionary<string, object>>();

            CommonTools.execSQL(
                "select * from dbo.[VO_DOCUMENT_DETAIL] where [GUID] = @GUID and [PRODUCT_GUID] = @PRODUCT and IsNull([PRODUCT_DESC_GUID], '') = IsNull(@DESC, '')",
                new Dictionary<string, object>() { 
                    {"GUID", DOCGUID},
                    { "PRODUCT", PRODUCTGUID},
                    { "DESC", String.IsNullOrWhiteSpace(PRODUCTDESCGUID) ? null : PRODUCTDESCGUID},
                }, 
                ref res
            );

            if (res.Count == 0) return retVal;

            res.ForEach(item => retVal.Add(new InfoDocumentDetail(item)));
            return retVal;
        }

        /// <summary>
        /// Deletes with the same three-part filter as GetExistedDetails, so it removes exactly the
        /// rows that method would return for this line.
        /// </summary>
        public void ClearDetails()
        {
            var res = new List<Dictionary<string, object>>();
            CommonTools.execSQL(
                "delete from dbo.[VO_DOCUMENT_DETAIL] where [GUID] = @GUID and [PRODUCT_GUID] = @PRODUCT and IsNull([PRODUCT_DESC_GUID], '') = IsNull(@DESC, '')",
                new Dictionary<string, object>() { 
                    {"GUID", DOCGUID},
                    { "PRODUCT", PRODUCTGUID},
                    { "DESC", String.IsNullOrWhiteSpace(PRODUCTDESCGUID) ? null : PRODUCTDESCGUID},
                }
            );
        }

        #endregion

        #region Конструкторы, деструкторы

        public InfoDocumentProduct() : base() { }
        /// <summary>
        /// Loads the row during construction only when autoUpdateEnable is set; otherwise no load
        /// happens here.
        /// </summary>
        public InfoDocumentProduct(string GUID) : base(GUID) { if (autoUpdateEnable) GetInfoByGUID(); }
        /// <summary>
        /// Wraps a row that has already been read, such as one returned by execSQL, and runs no
        /// query.
        /// </summary>
        public InfoDocumentProduct(Dictionary<string, object> FieldsData) : base(FieldsData) { }
        /// <summary>
        /// Always returns true, so this type adds no check of its own when it is saved.
        /// </summary>
        protected override bool CheckSavedInfo()
        {
            return true;
        }

        #endregion

        #region Статические методы, для работы с объектом

        /// <summary>
        /// Finds the line of a document for a given product and description text, or returns null
        /// when there is none.
        /// </summary>
        public static InfoDocumentProduct GetExisted(string DocumentGUID, string ProguctGUID, string Description)
        {
            InfoDocumentProduct retVal = null;
            var res = new List<Dictionary<string, object>>();
            CommonTools.execSQL(
@"SELECT dpr.*
   FROM [dbo].[VO_DOCUMENT_PRODUCT] dpr left join
        [dbo].[VO_PRODUCT_DESC] prd on prd.[GUID] = dpr.[PRODUCT_DESC_GUID]
  WHERE (dpr.[GUID] = @DOCUMENT) 
    AND (dpr.[PRODUCT_GUID] = @PRODUCT) 
    AND (isnull([DESCRIPTION], '') = isnull(@DESCRIPTION, ''))",

                new Dictionary<string, object>() { 
                    { "DOCUMENT", DocumentGUID }, 
                    { "PRODUCT", ProguctGUID}, 
                    { "DESCRIPTION", Description}
                },
                ref res);
            // Only the first matching row is used. No rows, or a null or DBNull value in GUID (the
            // document column in this view), give null.
            if (res.Count == 0) return retVal;
            if (res[0]["GUID"] == null) return retVal;
            if (res[0]["GUID"] is DBNull) return retVal;

            retVal = new InfoDocumentProduct(res[0]);
            return retVal;
        }

        /// <summary>
        /// Runs CHECK_DOCPRODUCT_QUAN for the whole document and returns its text result. Only the
        /// exact string "OK" triggers GetInfoByGUID; any other result leaves the fields as they
        /// were and is passed back to the caller.
        /// </summary>
        public string CheckFactDetails()
        {
            // The dictionary key GUID supplies @GUID, which the statement passes on as the
            // procedure's @DocGUID.
            var res = CommonTools.execSQL("exec [dbo].[CHECK_DOCPRODUCT_QUAN] @DocGUID = @GUID", new Dictionary<string, object>() { { "GUID", DOCGUID } });
            if (res == "OK") GetInfoByGUID();
            return res;
        }
        #endregion
    }
}
