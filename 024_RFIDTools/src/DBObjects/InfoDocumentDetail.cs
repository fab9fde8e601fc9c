/*
 * Represents one line of a document for the database layer. A static constructor builds lookup
 * tables that link each property to a view column and each column to a stored-procedure parameter
 * and a SQL type; it also names the view and the modification procedure. Every property accessor
 * finds its own name at run time, maps it through these tables, and reads or writes the value
 * through helpers inherited from InfoRFID. Two static queries against the view return either all
 * lines of a document or the line for one unit, and each record is built from a row dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Reflection;

namespace RFIDTools.DBObjects
{
   /// <summary>
   /// The field helpers GetStringField, GetNullIntField, GetNullDTimeField and SetFieldValue,
   /// together with autoUpdateEnable and GetInfoByGUID, are inherited from InfoRFID; this class
   /// only supplies the column tables and the typed properties.
   /// </summary>
   public  class InfoDocumentDetail:InfoRFID
    {
  #region Feilds 
       /// <summary>
       /// Runs once, before any member of the class is first used, so the tables exist before an
       /// accessor looks a key up. The tables must stay in step: all twenty columns named as values
       /// in _ObjDBFieldLink also appear as keys in _ObjDBParamLink and _ObjFldType.
       /// </summary>
       static InfoDocumentDetail()
       {
           // DBObjectID names DETAIL_GUID, the column the property key GUID resolves to in
           // _ObjDBFieldLink. The view's own GUID column holds the parent document, which is what
           // both queries below filter on.
           _RefDBFieldLink = new Dictionary<RefDBFieldType, string>
            {
              {RefDBFieldType.ModMethod,"dbo.[MOD_DOCUMENT_DETAIL]"}
              ,{RefDBFieldType.ViewDBObject,"dbo.[VO_DOCUMENT_DETAIL]"}
              ,{RefDBFieldType.DBObjectID,"DETAIL_GUID"}
              ,{RefDBFieldType.ObjectID,"GUID"}
            };

            // Maps each view column to the stored-procedure parameter used for it. The names do
            // not follow one pattern: NUMBER goes to @Document_Number and LINE_STATUS to @Status,
            // so copy the exact parameter name when adding a column.
            _ObjDBParamLink = new Dictionary<string, string>
            {
                {"DETAIL_GUID", "@DocDetailGUID"}
                ,{"GUID", "@DocGuid"}
                ,{"UNIT_GUID", "@UnitGUID"}
                ,{"LOCATION", "@Location"}
                ,{"NEWLOCATION", "@NewLocation"}
                ,{"PRODUCT_GUID", "@ProductGUID"}
                ,{"PRODUCT_DESC_GUID", "@ProductDescGUID"}
                ,{"DESCRIPTION", "@Description"}
                ,{"OWNER_GUID", "@OwnerGUID"}
                ,{"NEWOWNER_GUID", "@NewOwnerGUID"}
                ,{"DOCUMENT_TYPE_CODE", "@Document_Type_Code"}
                ,{"DOCUMENT_PURPOSE_CODE", "@Document_Purpose_Code"}
                ,{"DOCUMENT_TYPE", "@Document_Type"}
                ,{"DOCUMENT_PURPOSE", "@Document_Purpose"}
                ,{"NUMBER", "@Document_Number"}
                ,{"LINE_STATUS", "@Status"}
                ,{"MODIFYDATE", "@ModifyDate"}
                ,{"REFERENCE1", "@Reference1"}
                ,{"REFERENCE2", "@Reference2"}
                ,{"SEQUENCE_NUMBER", "@SequenceNumber"}
            };

            // SQL type and size for each column, keyed by column like the parameter table. Every
            // text column is VarChar(256) except SEQUENCE_NUMBER at 50, and the Int and DateTime
            // entries carry size 0.
            _ObjFldType = new Dictionary<string, ObjDBType>
                {
                {"DETAIL_GUID", new ObjDBType(SqlDbType.VarChar,256)}
                ,{"GUID", new ObjDBType(SqlDbType.VarChar,256)}
                ,{"UNIT_GUID", new ObjDBType(SqlDbType.VarChar,256)}
                ,{"LOCATION", new ObjDBType(SqlDbType.VarChar,256)}
                ,{"NEWLOCATION", new ObjDBType(SqlDbType.VarChar,256)}
                ,{"PRODUCT_GUID", new ObjDBType(SqlDbType.VarChar,256)}
                ,{"PRODUCT_DESC_GUID", new ObjDBType(SqlDbType.VarChar,256)}
                ,{"DESCRIPTION", new ObjDBType(SqlDbType.VarChar,256)}
                ,{"OWNER_GUID", new ObjDBType(SqlDbType.VarChar,256)}
                ,{"NEWOWNER_GUID", new ObjDBType(SqlDbType.VarChar,256)}
               , {"DOCUMENT_TYPE_CODE", new ObjDBType(SqlDbType.VarChar,256)}
                ,{"DOCUMENT_PURPOSE_CODE", new ObjDBType(SqlDbType.VarChar,256)}
                ,{"DOCUMENT_TYPE", new ObjDBType(SqlDbType.VarChar,256)}
                ,{"DOCUMENT_PURPOSE", new ObjDBType(SqlDbType.VarChar,256)}
                ,{"NUMBER", new ObjDBType(SqlDbType.VarChar,256)}
                ,{"LINE_STATUS", new ObjDBType(SqlDbType.Int,0)}
                ,{"MODIFYDATE", new ObjDBType(SqlDbType.DateTime,0)}
                ,{"REFERENCE1", new ObjDBType(SqlDbType.VarChar,256)}
                ,{"REFERENCE2", new ObjDBType(SqlDbType.VarChar,256)}
                ,{"SEQUENCE_NUMBER", new ObjDBType(SqlDbType.VarChar,50)}};

            // The key is the public property name exactly as the accessors compute it, and the
            // value is the view column. The key GUID points at DETAIL_GUID while DOCGUID points at
            // the column GUID, so the two identifiers are easy to swap by mistake. Renaming a
            // property without renaming its key here makes both of its accessors throw
            // KeyNotFoundException.
            _ObjDBFieldLink = new Dictionary<string, string>
                          {
                                {"GUID","DETAIL_GUID" }
                                ,{"DOCGUID","GUID" }
                                ,{"UNITGUID","UNIT_GUID" }
                                ,{"LOCATIONGUID","LOCATION" }
                                ,{"NEWLOCATIONGUID","NEWLOCATION" }
                                ,{"PRODUCTGUID","PRODUCT_GUID" }
                                ,{"PRODUCTDESCGUID","PRODUCT_DESC_GUID" }
                                ,{"DESCRIPTION","DESCRIPTION" }
                                ,{"OWNERGUID","OWNER_GUID" }
                                ,{"NEWOWNERGUID","NEWOWNER_GUID" }
                                ,{"DOCUMENTTYPECODE","DOCUMENT_TYPE_CODE" }
                                ,{"DOCUMENTPURPOSECODE","DOCUMENT_PURPOSE_CODE" }
                                ,{"DOCUMENTTYPE","DOCUMENT_TYPE" }
                                ,{"DOCUMENTPURPOSE","DOCUMENT_PURPOSE" }
                                ,{"DOCUMENTNUMBER","NUMBER" }
                                ,{"LINESTATUS","LINE_STATUS" }
                                ,{"MODIFYDATE","MODIFYDATE" }
                                ,{"REFERENCE1","REFERENCE1" }
                                ,{"REFERENCE2","REFERENCE2" }
                                ,{"SEQUENCENUMBER","SEQUENCE_NUMBER" }};
      }

       /// <summary>
       /// These static fields have no initializers, so they stay null until the static constructor
       /// above fills them.
       /// </summary>
       private static Dictionary<RefDBFieldType, string> _RefDBFieldLink;

       private static Dictionary<string, string> _ObjDBParamLink;
       private static Dictionary<string, ObjDBType> _ObjFldType;
       private static Dictionary<string, string> _ObjDBFieldLink;

      /// <summary>
      /// Every property below follows the same pattern. At run time the accessor method is named
      /// get_NAME or set_NAME, so Substring(4) strips those four characters and leaves the property
      /// name, which is then looked up in _ObjDBFieldLink.
      /// </summary>
      public string DOCGUID
       {
           get
           {
               // Example: inside this getter the method name is get_DOCGUID. Substring(4) gives
               // DOCGUID, the table maps it to GUID, and the string stored for that column is
               // returned.
               return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
           }
           set
           {
               // The name is kept in a local because it is needed twice: as the lookup key and as
               // the third argument to SetFieldValue.
               string fieldName = MethodInfo.GetCurrentMethod().Name.Substring(4);

               SetFieldValue(_ObjDBFieldLink[fieldName], value, fieldName);
           }
       }
       public string UNITGUID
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
       public string LOCATIONGUID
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
       public string NEWLOCATIONGUID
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
       public string PRODUCTGUID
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
       public string PRODUCTDESCGUID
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
       public string OWNERGUID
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
       public string NEWOWNERGUID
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
       public string DOCUMENTTYPECODE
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
       public string DOCUMENTPURPOSECODE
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
       public string DOCUMENTTYPE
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
       public string DOCUMENTPURPOSE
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
       public string DOCUMENTNUMBER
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
       public string REFERENCE1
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
       public string REFERENCE2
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
       /// A nullable int, read with GetNullIntField instead of the string helper; its column is
       /// typed Int in _ObjFldType.
       /// </summary>
       public int? LINESTATUS
       {
           get
           {
               return GetNullIntField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
           }
           set
           {
               string fieldName = MethodInfo.GetCurrentMethod().Name.Substring(4);

               SetFieldValue(_ObjDBFieldLink[fieldName], value, fieldName);
           }
       }
       /// <summary>
       /// Kept as a string, matching the VarChar(50) type declared for SEQUENCE_NUMBER.
       /// </summary>
       public string SEQUENCENUMBER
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
       /// The only date property, read with GetNullDTimeField; its column is typed DateTime in
       /// _ObjFldType.
       /// </summary>
       public DateTime? MODIFYDATE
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

       #region Feilds Ref

       /// <summary>
       /// Read-only access to the static tables. The getters hand out the same dictionary
       /// instances, so any caller that adds or removes entries changes the mapping for every
       /// InfoDocumentDetail.
       /// </summary>
       public static Dictionary<RefDBFieldType, string> RefDBFieldLink
       {
           get { return _RefDBFieldLink; }
       }

       public static Dictionary<string, string> ObjDBParamLink
       {
           get { return _ObjDBParamLink; }
       }

       public static Dictionary<string, ObjDBType> ObjFldType
       {
           get { return _ObjFldType; }
       }

       public static Dictionary<string, string> ObjDBFieldLink
       {
           get { return _ObjDBFieldLink; }
       }

#endregion

       #region Method


       /// <summary>
       /// 获取单证单元列表
       /// </summary>
       public static List<InfoDocumentDetail> GetDocUnitList(string DocGUID)
       {
           // Created up front so that every exit returns a list, empty rather than null, when
           // nothing matches.
           List<InfoDocumentDetail> retVal = new List<InfoDocumentDetail>();

           // Blank or whitespace-only document identifiers skip the query entirely.
           if (string.IsNullOrWhiteSpace(DocGUID))
               return retVal;

           List<Dictionary<string, object>> results = new List<Dictionary<string, object>>();

           // Matching the view's GUID column against the document identifier returns every line of
           // that document. The dictionary key GUID pairs with @GUID in the text, and each row
           // comes back in results as a dictionary of column names to values.
           CommonTools.execSQL("select * from dbo.[VO_DOCUMENT_DETAIL] where [GUID] = @GUID",
                              new Dictionary<string, object>
                                  { { "GUID",DocGUID} }
               , ref results);

           if (results.Count == 0)
               return retVal;

           // Each row becomes a record through the dictionary constructor. The query has no ORDER
           // BY, so the order of the list is whatever order the view returns.
           results.ForEach(delegate(Dictionary<string, object> item)
                            {
                                retVal.Add(new InfoDocumentDetail(item));
                            });

           return retVal;
       }

       /// <summary>
       /// 获取特定单证单元
       /// </summary>
       public static InfoDocumentDetail GetExisted(string DocGUID,string UnitGUID)
       {
           // Null is the result for blank input, for no match, or for a null first row.
           InfoDocumentDetail retVal = null;

           // Both identifiers are required; if either is blank, null is returned without querying.
           if (string.IsNullOrWhiteSpace(DocGUID)||string.IsNullOrWhiteSpace(UnitGUID))
               return retVal;

           List<Dictionary<string, object>> results = new List<Dictionary<string, object>>();

           // Filters on document and unit together; the dictionary keys GUID and UNIT pair with
           // @GUID and @UNIT in the text.
           CommonTools.execSQL("select * from dbo.[VO_DOCUMENT_DETAIL] where [GUID] = @GUID AND [UNIT_GUID] = @UNIT "
               ,
                              new Dictionary<string, object>
                                  { { "GUID",DocGUID},{"UNIT",UnitGUID }}
               ,ref results);

           if(results.Count==0)
               return retVal;

           // Guards against a null entry in the results list as well as an empty list.
           if (results[0] == null)
               return retVal;

           // Only the first row is used. If the view holds several lines for the same document and
           // unit, the rest are ignored, and with no ORDER BY it is not fixed which row comes
           // first.
           retVal = new InfoDocumentDetail(results[0]);

           return retVal;
       }

       /// <summary>
       /// Overrides the base check and accepts every record unconditionally, so this type adds no
       /// validation of its own; any rule about required fields would belong here.
       /// </summary>
       protected override bool CheckSavedInfo()
       {
           return true;
       }

     #endregion

    #region Constructor
       /// <summary>
       /// The body does nothing beyond the base parameterless constructor and makes no database
       /// call.
       /// </summary>
       public InfoDocumentDetail()
       {
           
       }

       /// <summary>
       /// The base receives the identifier first; the row is then loaded with GetInfoByGUID only
       /// when autoUpdateEnable is set.
       /// </summary>
       public InfoDocumentDetail(string GUID)
           :base(GUID)
       {
           if (autoUpdateEnable)
               GetInfoByGUID();
       }

       /// <summary>
       /// Used by both queries above: the row dictionary from the view, keyed by column name, goes
       /// straight to the base with no extra work here.
       /// </summary>
       public InfoDocumentDetail(Dictionary<string ,object > FieldsData)
           : base(FieldsData)
       {

       }
#endregion
   }
}
