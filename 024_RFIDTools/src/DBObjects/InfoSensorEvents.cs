/*
 * Holds one sensor event record: which sensor raised it, the event code and the GPO value. The
 * record is read from the VO_SENSOREVENTS view, and the static tables map its properties to
 * database columns and stored-procedure parameters. Every property accessor takes its own name
 * from the running accessor, looks up the matching column in _ObjDBFieldLink, and then reads or
 * writes the inherited field store. EVENT converts between stored text codes and SensorEventType
 * in both directions. GetSensorEventsInfo gets all events of one sensor with a single query and
 * builds one object per returned row.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections.Concurrent;
using System.Reflection;

namespace RFIDTools.DBObjects
{
    /// <summary>
    /// All property names in this class must match a key in _ObjDBFieldLink, because each accessor
    /// uses its own name as the lookup key.
    /// </summary>
    public class InfoSensorEvents : InfoRFID
    {
        /// <summary>
        /// Names the modification procedure, the view it reads from, and the GUID column that acts
        /// as the key for both the database row and the object.
        /// </summary>
        private static Dictionary<RefDBFieldType, string> _RefDBFieldLink = new Dictionary<RefDBFieldType, string>
        {
            { RefDBFieldType.ModMethod, "dbo.[MOD_SENSOREVENTS]" },
            { RefDBFieldType.ViewDBObject, "dbo.[VO_SENSOREVENTS]" },
            { RefDBFieldType.DBObjectID, "GUID" },
            { RefDBFieldType.ObjectID, "GUID" }
        };
        /// <summary>
        /// Keyed by column name. Each column maps to a stored-procedure parameter of the same name
        /// with an @ in front.
        /// </summary>
        private static Dictionary<string, string> _ObjDBParamLink = new Dictionary<string, string>
        {
            {"GUID", "@GUID"},
            {"SENSOR_GUID", "@SENSOR_GUID"},
            {"EVENT", "@EVENT"},
            {"GPO", "@GPO"}
        };
        /// <summary>
        /// Holds the SQL type and length for each column, keyed by column name. All four columns
        /// are VarChar.
        /// </summary>
        private static Dictionary<string,ObjDBType> _ObjFldType = new Dictionary<string,ObjDBType>
        {
            { "GUID", new ObjDBType(SqlDbType.VarChar, 50) },
            { "SENSOR_GUID", new ObjDBType(SqlDbType.VarChar, 50) },
            { "EVENT", new ObjDBType(SqlDbType.VarChar, 40) },
            { "GPO", new ObjDBType(SqlDbType.VarChar, 40) }
        };
        /// <summary>
        /// Maps a property name to a column name. Only SENSORGUID differs from its column
        /// (SENSOR_GUID).
        /// </summary>
        private static Dictionary<string, string> _ObjDBFieldLink = new Dictionary<string, string>
        {
            {"GUID", "GUID"},
            {"SENSORGUID", "SENSOR_GUID"},
            {"EVENT", "EVENT"},
            {"GPO", "GPO"}
        };

        /// <summary>
        /// The match is exact and case-sensitive. Both null and any unknown text, for example "ok"
        /// or "DEFAULT", give SensorEventType.DEFAULT, so this never fails on bad data.
        /// </summary>
        public static SensorEventType GetEventTypeByCode(string EventCode)
        {
            try
            {
                if (EventCode == null) return SensorEventType.DEFAULT;
                switch (EventCode)
                {
                    case "WARNING": return SensorEventType.WARNING;
                    case "OK": return SensorEventType.OK;
                    case "ALERT": return SensorEventType.ALERT;
                    case "ALERT_NF": return SensorEventType.ALERT_NF;
                    case "ALERT_RR": return SensorEventType.ALERT_RR;
                    case "ALERT_RE": return SensorEventType.ALERT_RE;
                    case "IN": return SensorEventType.IN;
                    case "OUT": return SensorEventType.OUT;
                    default: return SensorEventType.DEFAULT;
                }
            }
            catch
            {
                return SensorEventType.DEFAULT;
            }
        }

        public string SENSORGUID
        {
            get
            {
                // Accessor methods are named "get_X" and "set_X", so dropping the first four
                // characters leaves the property name, which is the key into _ObjDBFieldLink. For
                // example, "get_SENSORGUID" becomes "SENSORGUID".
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
        /// The column stores a text code, and the property exposes it as the enum. Reads parse the
        /// code with GetEventTypeByCode.
        /// </summary>
        public SensorEventType EVENT
        {
            get
            {
                string property = MethodBase.GetCurrentMethod().Name.Substring(4);
                return GetEventTypeByCode(GetStringField(_ObjDBFieldLink[property]));
            }
            set
            {
                string property = MethodBase.GetCurrentMethod().Name.Substring(4);
                // Each known enum value is written as its own name, so reading it back through
                // GetEventTypeByCode gives the same value.
                switch (value)
                {
                    case SensorEventType.WARNING:
                        SetFieldValue(_ObjDBFieldLink[property], "WARNING", property);
                        break;
                    case SensorEventType.OK:
                        SetFieldValue(_ObjDBFieldLink[property], "OK", property);
                        break;
                    case SensorEventType.ALERT:
                        SetFieldValue(_ObjDBFieldLink[property], "ALERT", property);
                        break;
                    case SensorEventType.ALERT_NF:
                        SetFieldValue(_ObjDBFieldLink[property], "ALERT_NF", property);
                        break;
                    case SensorEventType.ALERT_RR:
                        SetFieldValue(_ObjDBFieldLink[property], "ALERT_RR", property);
                        break;
                    case SensorEventType.ALERT_RE:
                        SetFieldValue(_ObjDBFieldLink[property], "ALERT_RE", property);
                        break;
                    case SensorEventType.IN:
                        SetFieldValue(_ObjDBFieldLink[property], "IN", property);
                        break;
                    case SensorEventType.OUT:
                        SetFieldValue(_ObjDBFieldLink[property], "OUT", property);
                        break;
                    // Any other value, DEFAULT included, is stored as "DEFAULT". On reading, that
                    // text falls into the default branch and becomes DEFAULT again.
                    default:
                        SetFieldValue(_ObjDBFieldLink[property], "DEFAULT", property);
                        break;
                }
            }
        }

        public string GPO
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
        /// These static properties return the shared dictionary instances, not copies, so a change
        /// made by a caller reaches every instance of the class.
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

        /// <summary>
        /// Returns one object per row whose SENSOR_GUID equals the given value. If nothing matches,
        /// it returns an empty list, not null.
        /// </summary>
        public static List<InfoSensorEvents> GetSensorEventsInfo(string SensorGUID)
        {
            List<InfoSensorEvents> result = new List<InfoSensorEvents>();

            List<Dictionary<string, object>> EventsInfo = new List<Dictionary<string, object>>();
            // The key in the parameter dictionary is the @READER placeholder name without the @
            // sign.
            CommonTools.execSQL("select * from VO_SENSOREVENTS where [SENSOR_GUID] = @READER",
                new Dictionary<string, object> 
                {
                    { "READER", SensorGUID }
                }
                , ref EventsInfo 
            );

            // With no rows, the new empty list from the start of the method is returned unchanged.
            if (EventsInfo.Count == 0) return result;

            // Each object is built straight from its row dictionary through the FieldsData
            // constructor, so no further query runs per event.
            result = EventsInfo
                .Select(item => new InfoSensorEvents(item))
                .ToList();

            return result;
        }

        public InfoSensorEvents() : base() { }

        /// <summary>
        /// Loads the stored row for this GUID only when autoUpdateEnable is set. Otherwise only the
        /// identifier is passed to the base class.
        /// </summary>
        public InfoSensorEvents(string GUID) : base(GUID)
        {
            if (autoUpdateEnable) this.GetInfoByGUID();
        }

        public InfoSensorEvents(Dictionary<string, object> FieldsData) : base(FieldsData) { }

        /// <summary>
        /// No field checks are done before saving. Every state is reported as acceptable.
        /// </summary>
        protected override bool CheckSavedInfo()
        {
            return true;
        }


    }
}
