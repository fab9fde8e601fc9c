/*
 * Maps a pass card record between the VO_PASSCARD view, the MOD_PASSCARD procedure and typed
 * properties, and finds a card's GUID by RFID tag, barcode or number for a working date. A static
 * constructor fills four maps once for the class: table-level names, property name to column,
 * column to procedure parameter, and column to SQL type. Each property turns its own accessor name
 * into a property name, looks up the column, and reads or writes through GetStringField,
 * GetNullDTimeField and SetFieldValue. The GetFromHistory methods only set GUID and load no other
 * field.
 */
using System;
using System.Data;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace RFIDTools.DBObjects
{
    public class InfoPassCard : InfoRFID
    {
        static InfoPassCard()
        {
            // Names the modify procedure and the view for this record; both the DBObjectID and
            // ObjectID entries name GUID.
            _RefDBFieldLink = new Dictionary<RefDBFieldType, string>()
            {
                {RefDBFieldType.ModMethod, "dbo.[MOD_PASSCARD]"},
                {RefDBFieldType.ViewDBObject, "dbo.[VO_PASSCARD]"},
                {RefDBFieldType.DBObjectID, "GUID"},
                {RefDBFieldType.ObjectID, "GUID"}
            };

            // Keyed by column name, not property name: LOCATION goes to @LASTPLACE, while every
            // other column keeps its own name with an @ prefix.
            _ObjDBParamLink = new Dictionary<string, string>()
            {
                {"GUID", "@GUID"},
                {"BASE_GUID", "@BASE_GUID"},
                {"NUMBER", "@NUMBER"},
                {"RFID", "@RFID"},
                {"BARCODE", "@BARCODE"},
                {"DESCRIPTION", "@DESCRIPTION"},
                {"OWNER_GUID", "@OWNER_GUID"},
                {"USEFROM", "@USEFROM"},
                {"USETO", "@USETO"},
                {"LOCATION", "@LASTPLACE"},
                {"LASTACTION", "@LASTACTION"},
                {"LASTACTIONTIME", "@LASTACTIONTIME"}
            };

            // Also keyed by column name. String columns are VarChar of length 256, and the three
            // time columns are DateTime with no length.
            _ObjFldType = new Dictionary<string, ObjDBType>()
            {
                { "GUID", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "BASE_GUID", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "NUMBER", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "RFID", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "BARCODE", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "DESCRIPTION", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "OWNER_GUID", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "USEFROM", new ObjDBType(System.Data.SqlDbType.DateTime)},
                { "USETO", new ObjDBType(System.Data.SqlDbType.DateTime)},
                { "LOCATION", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "LASTACTION", new ObjDBType(System.Data.SqlDbType.VarChar, 256)},
                { "LASTACTIONTIME", new ObjDBType(System.Data.SqlDbType.DateTime)}
            };
            // Maps property name to column name, the key every accessor looks up. Three properties
            // read differently named columns: LOCATION_GUID reads LOCATION, DIRECTION reads
            // LASTACTION and LASTEVENT reads LASTACTIONTIME. A property whose name has no key here
            // throws KeyNotFoundException on its first get or set.
            _ObjDBFieldLink = new Dictionary<string, string>()
            {
                {"GUID", "GUID"},
                {"BASE_GUID", "BASE_GUID"},
                {"RFID", "RFID"},
                {"BARCODE", "BARCODE"},
                {"NUMBER", "NUMBER"},
                {"DESCRIPTION", "DESCRIPTION"},
                {"OWNER_GUID", "OWNER_GUID"},
                {"USEFROM", "USEFROM"},
                {"USETO", "USETO"},
                {"LOCATION_GUID", "LOCATION"},
                {"DIRECTION", "LASTACTION"},
                {"LASTEVENT", "LASTACTIONTIME"}
            };
        }

        #region object fields
        public string NUMBER
        {
            get
            {
                // GetCurrentMethod names the accessor itself, get_NUMBER, and Substring(4) strips
                // the get_ prefix to leave NUMBER. Renaming the property therefore also means
                // renaming its key in _ObjDBFieldLink.
                return GetStringField(_ObjDBFieldLink[MethodInfo.GetCurrentMethod().Name.Substring(4)]);
            }
            set
            {
                // The same step turns set_NUMBER into NUMBER; the property name is passed as the
                // third argument to SetFieldValue, alongside the column.
                string fieldName = MethodInfo.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[fieldName], value, fieldName);
            }
        }
        public string BASE_GUID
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
        public string RFID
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
        public string BARCODE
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
        public string OWNER_GUID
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
        /// Returned as DateTime?; a null USEFROM counts as having no start in the GetFromHistory
        /// queries.
        /// </summary>
        public DateTime? USEFROM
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
        /// <summary>
        /// A null USETO counts as having no end in the GetFromHistory queries.
        /// </summary>
        public DateTime? USETO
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
        public string LOCATION_GUID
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
        /// Stored in column LASTACTION.
        /// </summary>
        public string DIRECTION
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
        /// Stored in column LASTACTIONTIME.
        /// </summary>
        public DateTime? LASTEVENT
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
        /// Returns the shared static instance itself, not a copy, so a change made through it
        /// affects every InfoPassCard.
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
        public InfoPassCard()
        {
        }
        public InfoPassCard(string GUID) : base(GUID)
        {
        }
        /// <summary>
        /// After the base constructor takes the supplied fields, GetInfoByGUID is called when
        /// autoUpdateEnable is set; the GUID-only constructor above makes no such call.
        /// </summary>
        public InfoPassCard(Dictionary<string, object> FieldsData) : base(FieldsData)
        {
            if (autoUpdateEnable)
                GetInfoByGUID();
        }

        /// <summary>
        /// Finds the card whose RFID equals the tag and whose validity window holds WorkingDate,
        /// then adopts its GUID. A null USEFROM or USETO is replaced with a far-past or far-future
        /// bound, so a missing end counts as open. BETWEEN includes both ends, so a card whose
        /// USETO is midnight of a day matches at that midnight but not later that day. With no
        /// match the object is left unchanged. With several matches the first row returned is used,
        /// as the query sets no order.
        /// </summary>
        public void GetFromHistoryByRFID(DateTime WorkingDate, string RFID)
        {
            List<Dictionary<string, object>> PassCards = new List<Dictionary<string, object>>();
            // Parameter keys are given without the @ that the SQL text uses; CONVERT style 101
            // reads the bound literals as mm/dd/yyyy.
            CommonTools.execSQL("select [GUID] from VO_PASSCARD where [RFID] = @RFID " + 
                                "and @WorkingDate between IsNull([USEFROM], CONVERT(DateTime, '01/01/1900', 101)) " +
                                "and IsNull([USETO], CONVERT(DateTime, '01/01/2999', 101))", 
                new Dictionary<string, object>()
                    {
                        {"RFID", RFID}, 
                        {"WorkingDate", WorkingDate}
                    }, 
                ref PassCards);
            if (PassCards.Count == 0)
                return;
            // Only GUID is set here; no other field is loaded.
            GUID = PassCards[0]["GUID"].ToString();
        }

        /// <summary>
        /// Same lookup as GetFromHistoryByRFID, matching on the BARCODE column instead.
        /// </summary>
        public void GetFromHistoryByBARCODE(DateTime WorkingDate, string BARCODE)
        {
            List<Dictionary<string, object>> PassCards = new List<Dictionary<string, object>>();
            CommonTools.execSQL("select [GUID] from VO_PASSCARD where [BARCODE] = @BARCODE " +
                                "and @WorkingDate between IsNull([USEFROM], CONVERT(DateTime, '01/01/1900', 101)) " +
                                "and IsNull([USETO], CONVERT(DateTime, '01/01/2999', 101))",
                new Dictionary<string, object>()
                    {
                        {"BARCODE", BARCODE}, 
                        {"WorkingDate", WorkingDate}
                    }, 
                ref PassCards);
            if (PassCards.Count == 0)
                return;
            GUID = PassCards[0]["GUID"].ToString();
        }
        /// <summary>
        /// Same lookup again, matching on NUMBER.
        /// </summary>
        public void GetFromHistoryByNUMBER(DateTime WorkingDate, string NUMBER)
        {
            List<Dictionary<string, object>> PassCards = new List<Dictionary<string, object>>();
            CommonTools.execSQL("select [GUID] from VO_PASSCARD where [NUMBER] = @NUMBER " +
                                "and @WorkingDate between IsNull([USEFROM], CONVERT(DateTime, '01/01/1900', 101)) " +
                                "and IsNull([USETO], CONVERT(DateTime, '01/01/2999', 101))",
                new Dictionary<string, object>()
                    {
                        {"NUMBER", NUMBER}, 
                        {"WorkingDate", WorkingDate}
                    }, 
                ref PassCards);
            if (PassCards.Count == 0)
                return;
            GUID = PassCards[0]["GUID"].ToString();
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
