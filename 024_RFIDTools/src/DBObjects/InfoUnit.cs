/*
 * Maps an inventory unit between a SQL Server view, a modification procedure and typed properties,
 * all held in the base class's field dictionary. A static constructor fills four lookup tables
 * once per type: property name to internal key, internal key to procedure parameter, internal key
 * to SQL type and size, and the view, procedure and id column names. Each accessor strips the
 * four-character get_/set_ prefix off its own method name to find its key, so property names and
 * table keys must match exactly. Setting the tag, barcode or inventory number on an unsaved unit
 * looks up a stored unit and adopts its data, and the tag and permission setters recompute STATUS.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;


namespace RFIDTools.DBObjects
{
    /// <summary>
    /// Keeps all values in the inherited _FieldsData dictionary under lowercase internal keys; the
    /// properties below are typed views over it, and _isExistedValue marks a unit whose data was
    /// adopted from a stored row.
    /// </summary>
    public class InfoUnit : InfoRFID
    {
        #region Static
        /// <summary>
        /// Runs once before the type is first used, so every table is ready before any property or
        /// constructor touches it; a property whose name is missing from _ObjDBFieldLink throws
        /// KeyNotFoundException on its first access.
        /// </summary>
        static InfoUnit()
        {
            // View, procedure and id names that the base class reads to load and save units; both
            // the stored id column and the object key are GUID.
            _RefDBFieldLink = new Dictionary<InfoRFID.RefDBFieldType, string>
            {
                {InfoRFID.RefDBFieldType.ModMethod, "dbo.[MOD_UNIT]"},
                {InfoRFID.RefDBFieldType.ViewDBObject, "dbo.[VO_UNIT]"},
                {InfoRFID.RefDBFieldType.DBObjectID, "GUID"},
                {InfoRFID.RefDBFieldType.ObjectID, "GUID"}
            };

            // Internal key to stored-procedure parameter; several differ from the key, e.g.
            // counterpart goes to @respperson_GUID and recordtype to @unit_type, so renaming a key
            // here must be matched in the other two tables.
            _ObjDBParamLink = new Dictionary<string, string>
            {
                {"amortizationcost", "@amortization_cost"},
                {"balancecost", "@balance_cost"},
                {"GUID", "@GUID"},
                {"name", "@name"},
                {"description", "@description"},
                {"GTIN", "@GTIN"},
                {"product", "@product_GUID"},
                {"rfid", "@rfid"},
                {"barcode", "@barcode"},
                {"status", "@status"},
                {"date", "@date"},
                {"comment", "@comment"},
                {"serial", "@serialnum"},
                {"invnum", "@invnum"},
                {"location", "@location_GUID"},
                {"counterpart", "@respperson_GUID"},
                {"ownerguid", "@owner_GUID"},
                {"custom_status", "@custom_status"},
                {"new_location", "@new_location_GUID"},
                {"gate_status", "@gate_status"},
                {"permission", "@permission"},
                {"purchasedate", "@purchase_date"},
                {"place", "@place"},
                {"last_event", "@last_event"},
                {"recordtype", "@unit_type"},
                {"IMAGE", "@IMAGE"},
                {"usr_field01", "@usr_field01"},
                {"usr_field02", "@usr_field02"},
                {"usr_field03", "@usr_field03"},
                {"usr_field04", "@usr_field04"},
                {"usr_field05", "@usr_field05"},
                {"manufacture_date", "@manufacturedate"},
                {"expiry_date", "@expirydate"}
            };

            // Parameter type per internal key; the number is 2 for the two decimal costs, 256 for
            // text and 0 for the int, the dates and the image. Entry order differs from the
            // parameter table, which does not matter for dictionary lookups.
            _ObjFldType = new Dictionary<string, InfoRFID.ObjDBType>
            {
                {"amortizationcost", new InfoRFID.ObjDBType(SqlDbType.Decimal, 2)},
                {"balancecost", new InfoRFID.ObjDBType(SqlDbType.Decimal, 2)},
                {"GUID", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"name", new InfoRFID.ObjDBType(SqlDbType.NVarChar, 256)},
                {"description", new InfoRFID.ObjDBType(SqlDbType.NVarChar, 256)},
                {"GTIN", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"product", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"rfid", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"barcode", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"status", new InfoRFID.ObjDBType(SqlDbType.Int, 0)},
                {"date", new InfoRFID.ObjDBType(SqlDbType.DateTime, 0)},
                {"comment", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"invnum", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"serial", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"location", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"counterpart", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"ownerguid", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"custom_status", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"new_location", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"gate_status", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"permission", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"place", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"purchasedate", new InfoRFID.ObjDBType(SqlDbType.DateTime, 0)},
                {"last_event", new InfoRFID.ObjDBType(SqlDbType.DateTime, 0)},
                {"recordtype", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"IMAGE", new InfoRFID.ObjDBType(SqlDbType.VarBinary, 0)},
                {"usr_field01", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"usr_field02", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"usr_field03", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"usr_field04", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"usr_field05", new InfoRFID.ObjDBType(SqlDbType.VarChar, 256)},
                {"manufacture_date", new InfoRFID.ObjDBType(SqlDbType.DateTime, 0)},
                {"expiry_date", new InfoRFID.ObjDBType(SqlDbType.DateTime, 0)}

            };

            // Property name to internal key, the table every accessor indexes with its own name;
            // e.g. set_GPO_STATUS minus four characters gives GPO_STATUS, which resolves to
            // gate_status and then to @gate_status. MODIFYDATE is the one property whose key,
            // date, shares no text with it.
            _ObjDBFieldLink = new Dictionary<string, string>
            {
                {"AMORTIZATIONCOST", "amortizationcost"},
                {"BALANCECOST", "balancecost"},
                {"GUID", "GUID"},
                {"NAME", "name"},
                {"DESCRIPTION", "description"},
                {"GTIN", "GTIN"},
                {"PRODUCT_GUID", "product"},
                {"RFID", "rfid"},
                {"BARCODE", "barcode"},
                {"STATUS", "status"},
                {"COMMENT", "comment"},
                {"INVNUM", "invnum"},
                {"SERIAL", "serial"},
                {"LOCATION_GUID", "location"},
                {"PERSON_GUID", "counterpart"},
                {"OWNER_GUID", "ownerguid"},
                {"CUSTOM_STATUS", "custom_status"},
                {"NEW_LOCATION_GUID", "new_location"},
                {"GPO_STATUS", "gate_status"},
                {"PERMISSION", "permission"},
                {"PLACE", "place"},
                {"PURCHASEDATE", "purchasedate"},
                {"LAST_EVENT", "last_event"},
                {"UNIT_TYPE", "recordtype"},
                {"IMAGE", "IMAGE"},
                {"USR_FIELD01", "usr_field01"},
                {"USR_FIELD02", "usr_field02"},
                {"USR_FIELD03", "usr_field03"},
                {"USR_FIELD04", "usr_field04"},
                {"USR_FIELD05", "usr_field05"},
                {"MODIFYDATE", "date"},
                {"MANUFACTURE_DATE", "manufacture_date"},
                {"EXPIRY_DATE", "expiry_date"}
            };
        }
        #region fields



        /// <summary>
        /// Like every plain accessor here, passes the internal key plus the bare property name to
        /// SetFieldValue, and reads back through the base getter that matches the property type.
        /// </summary>
        public decimal? AMORTIZATIONCOST
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetNullDecimalField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public decimal? BALANCECOST
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetNullDecimalField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string GTIN
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string NAME
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string DESCRIPTION
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string PRODUCT_GUID
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        /// <summary>
        /// Writing a tag can replace the whole record and also rewrites STATUS; HAS_RFID is derived
        /// from this value, hence the extra change notification.
        /// </summary>
        public string RFID
        {
            set
            {
                SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4));
                NotifyChanged("HAS_RFID");
                // Only an unsaved unit, one without a GUID, is matched against stored units; the
                // query reads the just-stored value back from _FieldsData rather than using value.
                if (this.GUID == null)
                {
                    List<Dictionary<string, object>> dReturn = new List<Dictionary<string, object>>();
                    CommonTools.execSQL("SELECT * FROM dbo.[VO_UNIT] WHERE [rfid] = @RFID", new Dictionary<string, object>() { { "RFID", this._FieldsData["rfid"] } }, ref dReturn);
                    // Exactly one match is adopted: the row becomes the new field set and the unit
                    // is flagged as existing. Zero or several matches leave the typed-in tag on an
                    // otherwise unsaved unit.
                    if (dReturn != null && dReturn.Count == 1)
                    {
                        // Replacing the dictionary discards every value set earlier on this
                        // object, including fields entered before the tag.
                        this._FieldsData = new System.Collections.Concurrent.ConcurrentDictionary<string, object>(dReturn[0]);
                        _isExistedValue = true;
                    }

                }
                // Reads RFID back after any adoption, so a blank tag forces STATUS 0, while with a
                // tag a stored non-zero status is kept and only a null or 0 status becomes 2; e.g.
                // adopting a row whose status is 5 leaves 5.
                if (string.IsNullOrWhiteSpace(RFID))
                { STATUS = 0; }
                else
                {
                    if ((STATUS ?? 0) == 0)
                        STATUS = 2;
                }


            }
            get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); }
        }
        /// <summary>
        /// Same lookup as RFID but keyed on barcode, and it leaves STATUS alone.
        /// </summary>
        public string BARCODE
        {
            set
            {
                SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); if (this.GUID == null)
                {
                    List<Dictionary<string, object>> dReturn = new List<Dictionary<string, object>>();
                    CommonTools.execSQL("SELECT * FROM dbo.[VO_UNIT] WHERE [barcode] = @BCODE", new Dictionary<string, object>() { { "BCODE", this._FieldsData["barcode"] } }, ref dReturn);
                    // A failed or ambiguous lookup ends the setter with the entered barcode kept;
                    // only a single matching row reaches the adoption below.
                    if (dReturn == null) return;
                    if (!(dReturn.Count == 1)) return;
                    if (dReturn != null && dReturn.Count == 1)
                    {
                        this._FieldsData = new System.Collections.Concurrent.ConcurrentDictionary<string, object>(dReturn[0]);
                        _isExistedValue = true;
                    }
                }

            }
            get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); }
        }
        /// <summary>
        /// The tag setter reads this as (STATUS ?? 0), so a null status counts as 0 there.
        /// </summary>
        public int? STATUS
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetNullIntField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public DateTime? MODIFYDATE
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetNullDTimeField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string COMMENT
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        /// <summary>
        /// Same lookup on an unsaved unit as RFID, but skipped for a null value, sends value
        /// directly, and adopts a row only when execSQL reports OK and returns exactly one row.
        /// </summary>
        public string INVNUM
        {
            set
            {
                SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4));
                if (value != null && this.GUID == null)
                {
                    List<Dictionary<string, object>> dReturn = new List<Dictionary<string, object>>();
                    string err = "";
                    err = CommonTools.execSQL("SELECT * FROM dbo.[VO_UNIT] WHERE [invnum] = @INVNUM", new Dictionary<string, object>() { { "INVNUM", value } }, ref dReturn);
                    // Any return text other than OK counts as failure and leaves the unit
                    // untouched apart from the new number.
                    if (err == "OK")
                    {
                        if (dReturn.Count > 0)
                        {
                            if (dReturn != null && dReturn.Count == 1)
                            {
                                this._FieldsData = new System.Collections.Concurrent.ConcurrentDictionary<string, object>(dReturn[0]);
                                _isExistedValue = true;
                            }
                        }
                    }
                }
            }
            get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); }
        }
        public string SERIAL
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string LOCATION_GUID
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string PERSON_GUID
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string OWNER_GUID
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string CUSTOM_STATUS
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string NEW_LOCATION_GUID
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string GPO_STATUS
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        /// <summary>
        /// Rewrites STATUS each time it is set, from the permission just stored and the current tag
        /// and barcode.
        /// </summary>
        public string PERMISSION
        {
            set
            {
                SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4));
                // Exact, case-sensitive match on UnLocked; a null or non-string value falls to the
                // else branch.
                if (_FieldsData["permission"] as string == "UnLocked")
                {
                    STATUS = 5;

                }
                else
                {
                    // The two tests are complements: blank tag and barcode give 0, either one
                    // present gives 2; e.g. a barcode only, permission not UnLocked, yields 2.
                    if (string.IsNullOrWhiteSpace(RFID) && string.IsNullOrWhiteSpace(BARCODE)) STATUS = 0;
                    if (!string.IsNullOrWhiteSpace(RFID) || !string.IsNullOrWhiteSpace(BARCODE)) STATUS = 2;
                }
            }
            get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); }
        }
        public string PLACE
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string USR_FIELD01
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string USR_FIELD02
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string USR_FIELD03
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string USR_FIELD04
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string USR_FIELD05
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public DateTime? PURCHASEDATE
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetNullDTimeField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public DateTime? MANUFACTURE_DATE
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetNullDTimeField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public DateTime? EXPIRY_DATE
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetNullDTimeField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public DateTime? LAST_EVENT
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetNullDTimeField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        public string UNIT_TYPE
        { set { SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4)); } get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); } }
        /// <summary>
        /// Clearing the image deletes stored images straight away, not when the unit is saved.
        /// </summary>
        public byte[] IMAGE
        {
            set
            {
                SetFieldValue(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)], value, MethodBase.GetCurrentMethod().Name.Substring(4));
                // Checks the stored value after SetFieldValue, so assigning null is what triggers
                // the delete.
                if (_FieldsData["IMAGE"] == null)
                {
                    // Deletion needs a configured connection string and a saved unit; otherwise
                    // only the in-memory field is cleared.
                    if (!String.IsNullOrWhiteSpace(RFIDEnvironment.DBConnectionString))
                    {
                        if (!String.IsNullOrWhiteSpace(GUID))
                        {
                            // Removes every IMAGES row tied to this unit by REF_TYPE Unit and its
                            // GUID.
                            CommonTools.execSQL(@"delete from dbo.[IMAGES] 
                                   where [REF_TYPE] = 'Unit' and [REF_ID] = @GUID", new Dictionary<string, object>() { { "GUID", GUID } });
                        }
                    }
                }
            }
            get { return GetByteArrayField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); }
        }
        #endregion
        #region function
        /// <summary>
        /// Derived from RFID with no field of its own; a blank or whitespace tag counts as none.
        /// </summary>
        public bool HAS_RFID { get { return !String.IsNullOrWhiteSpace(this.RFID); } }
        /// <summary>
        /// Queried from the UNIT table on every read rather than kept in the field set. A blank
        /// DESCRIPTION returns null without a query; otherwise the first row's GROUPDETAILS_GUID is
        /// returned, with no row, a null or a non-string value giving null and any exception turned
        /// into null.
        /// </summary>
        public string PRODUCT_DESC_GUID
        {
            get
            {
                try
                {
                    if (String.IsNullOrWhiteSpace(DESCRIPTION)) return null;
                    else
                    {
                        List<Dictionary<string, object>> dReturn = new List<Dictionary<string, object>> { };
                        CommonTools.execSQL(@"select [GROUPDETAILS_GUID] from dbo.[UNIT] with (nolock) where [GUID] = @GUID", new Dictionary<string, object>() { { "GUID", GUID } }, ref dReturn);
                        if (dReturn!=null) if (dReturn.Count>0) if (dReturn[0]["GROUPDETAILS_GUID"]!=null) return dReturn[0]["GROUPDETAILS_GUID"] as string;
                        return null;
                    }
                }
                catch { return null; }
            }
        }



        #endregion
        #endregion

        #region objDBTransferColumn
        /// <summary>
        /// Per-type copies of the mapping tables; each record class keeps its own private statics,
        /// so units and other record types never share maps.
        /// </summary>
        private static Dictionary<RefDBFieldType, string> _RefDBFieldLink;
        private static Dictionary<string, string> _ObjDBParamLink;
        private static Dictionary<string, ObjDBType> _ObjFldType;
        private static Dictionary<string, string> _ObjDBFieldLink;
        /// <summary>
        /// new hides the base members, so code reaching them through InfoUnit gets the unit tables;
        /// access through the base type does not reach these.
        /// </summary>
        public static new Dictionary<RefDBFieldType, string> RefDBFieldLink { get { return _RefDBFieldLink; } }
        public static new Dictionary<string, string> ObjDBParamLink { get { return _ObjDBParamLink; } }
        public static new Dictionary<string, ObjDBType> ObjFldType { get { return _ObjFldType; } }
        public static new Dictionary<string, string> ObjDBFieldLink { get { return _ObjDBFieldLink; } }

        #endregion
        #region constructors
        /// <summary>
        /// Empty unit with no GUID, the state in which the tag, barcode and inventory setters look
        /// up stored units.
        /// </summary>
        public InfoUnit() { }
        /// <summary>
        /// Loads the stored unit at construction only when autoUpdateEnable is set; otherwise only
        /// the id is handed to the base.
        /// </summary>
        public InfoUnit(string GUID)
            : base(GUID)
        { if (autoUpdateEnable) GetInfoByGUID(); }
        /// <summary>
        /// Builds from an existing field set, e.g. a query row, with no database call here.
        /// </summary>
        public InfoUnit(Dictionary<string, object> FieldsData)
            : base(FieldsData)
        { }
        /// <summary>
        /// Always returns true, so the unit adds no check of its own at this point.
        /// </summary>
        protected override bool CheckSavedInfo()
        {
            return true;
        }
        #endregion
        #region procedures
        /// <summary>
        /// Sets LOCATION_ID to null in the UNIT table immediately, outside the save path, and
        /// leaves the in-memory location field as it was; does nothing for a unit without a GUID.
        /// </summary>
        public void ClearLocation()
        {
            if (String.IsNullOrWhiteSpace(this.GUID)) return;
            CommonTools.execSQL(@"UPDATE UNIT SET [LOCATION_ID] = null WHERE [GUID] = @GUID", new Dictionary<string, object>() { { "GUID", this.GUID } });
        }
        #endregion
    }
}
