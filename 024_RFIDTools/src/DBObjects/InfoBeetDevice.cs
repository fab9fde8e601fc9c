/*
 * Holds a reader device's settings: location and the three type values. The record is stored
 * through MOD_BEETDEVICE and read from VO_BEETDEVICE, with GUID as its key. The static tables
 * connect the upper-case property names to mixed-case columns, parameters and SQL types. Every
 * accessor finds its column by its own name, so a property name and its _ObjDBFieldLink key must
 * stay identical.
 */
using System.Collections.Generic;
using System.Data;
using System.Collections.Concurrent;
using System.Reflection;

namespace RFIDTools.DBObjects
{
    public class InfoBeetDevice : InfoRFID
    {
        /// <summary>
        /// Names the modification procedure, the view and the GUID key column used for both the
        /// database row and the object.
        /// </summary>
        private static Dictionary<RefDBFieldType, string> _RefDBFieldLink = new Dictionary<RefDBFieldType, string>
        {
            { RefDBFieldType.ModMethod, "dbo.[MOD_BEETDEVICE]" },
            { RefDBFieldType.ViewDBObject, "dbo.[VO_BEETDEVICE]" },
            { RefDBFieldType.DBObjectID, "GUID" },
            { RefDBFieldType.ObjectID, "GUID" }
        };
        /// <summary>
        /// Keyed by the mixed-case column names, such as "Location", not by property names.
        /// </summary>
        private static Dictionary<string, string> _ObjDBParamLink = new Dictionary<string, string>
        {
            {"GUID", "@GUID"},
            {"Location", "@Location"},
            {"TypeBUM", "@TypeBUM"},
            {"TypeLab", "@TypeLab"},
            {"TypeTare", "@TypeTare"}
        };
        /// <summary>
        /// All four settings columns are typed Int, with length 0.
        /// </summary>
        private static Dictionary<string,ObjDBType> _ObjFldType = new Dictionary<string,ObjDBType>
        {
            { "GUID", new ObjDBType(SqlDbType.VarChar, 50) },
            { "Location", new ObjDBType(SqlDbType.Int, 0) },
            { "TypeBUM", new ObjDBType(SqlDbType.Int, 0) },
            { "TypeLab", new ObjDBType(SqlDbType.Int, 0) },
            { "TypeTare", new ObjDBType(SqlDbType.Int, 0) }
        };
        /// <summary>
        /// Maps upper-case property names to mixed-case columns. For example, LOCATION maps to
        /// Location and TYPEBUM maps to TypeBUM.
        /// </summary>
        private static Dictionary<string, string> _ObjDBFieldLink = new Dictionary<string, string>
        {
            {"GUID", "GUID"},
            {"LOCATION", "Location"},
            {"TYPEBUM", "TypeBUM"},
            {"TYPELAB", "TypeLab"},
            {"TYPETARE", "TypeTare"}
        };

        /// <summary>
        /// Even though the column is Int in _ObjFldType, this property and the three type
        /// properties below read and write the value as a string.
        /// </summary>
        public string LOCATION
        {
            get
            {
                // "get_LOCATION" loses its four-character "get_" prefix and becomes "LOCATION",
                // the key into _ObjDBFieldLink.
                string property = MethodBase.GetCurrentMethod().Name.Substring(4);
                return GetStringField(_ObjDBFieldLink[property]);
            }
            set
            {
                string property = MethodBase.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[property], value, property);
            }
        }

        public string TYPEBUM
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
        public string TYPELAB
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
        public string TYPETARE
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
        /// Returns the shared static dictionary, not a copy, so a change made by a caller reaches
        /// all device objects.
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

        public InfoBeetDevice() : base() { }

        /// <summary>
        /// The stored row is queried only when autoUpdateEnable is set.
        /// </summary>
        public InfoBeetDevice(string GUID)
            : base(GUID)
        {
            if (autoUpdateEnable) this.GetInfoByGUID();
        }

        /// <summary>
        /// Fills the object from an existing row dictionary and runs no query.
        /// </summary>
        public InfoBeetDevice(Dictionary<string, object> FieldsData) : base(FieldsData) { }

        /// <summary>
        /// No field checks are done before saving. Every state is reported as acceptable.
        /// </summary>
        protected override bool CheckSavedInfo()
        {
            return true;
        }
    }
}
