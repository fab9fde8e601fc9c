/*
 * Links a sensor to a storage location as one row of VO_SENSORCONTROL, saved through
 * MOD_SENSORCONTROL. The static tables map each name to itself and to its @-prefixed parameter,
 * all three columns are VarChar(256), and both key roles use GUID. The two properties read and
 * write through that map. The constructors either start empty, load by key when autoUpdateEnable
 * is set, or wrap a row that has already been read.
 */
using System.Collections.Generic;
using System.Data;

namespace RFIDTools.DBObjects
{
    /// <summary>
    /// Unlike InfoDocumentProduct, property names here equal column names, so the key GUID means
    /// this link's own row.
    /// </summary>
    public class InfoSensorControl : InfoRFID
    {
        #region Статическая информация на основе таблиц БД

        private static Dictionary<RefDBFieldType, string> _RefDBFieldLink;
        private static Dictionary<string, string> _ObjDBParamLink;
        private static Dictionary<string, ObjDBType> _ObjFldType;
        private static Dictionary<string, string> _ObjDBFieldLink;

        static InfoSensorControl()
        {

            // DBObjectID and ObjectID both name GUID, so the object key and the view's key column
            // are the same column.
            _RefDBFieldLink = new Dictionary<RefDBFieldType, string>() {
                { RefDBFieldType.ModMethod, "dbo.[MOD_SENSORCONTROL]"},
                { RefDBFieldType.ViewDBObject, "dbo.[VO_SENSORCONTROL]"},
                { RefDBFieldType.DBObjectID, "GUID" },
                { RefDBFieldType.ObjectID,  "GUID" }
            };

            _ObjDBParamLink = new Dictionary<string, string>() {
                {"GUID", "@GUID"},
                {"SENSOR_GUID", "@SENSOR_GUID"},
                 {"LOCATION_GUID", "@LOCATION_GUID"},
            };

            _ObjFldType = new Dictionary<string, ObjDBType>() {
                { "GUID", new ObjDBType(SqlDbType.VarChar, 256)},
                 { "SENSOR_GUID", new ObjDBType(SqlDbType.VarChar, 256)},
                { "LOCATION_GUID", new ObjDBType(SqlDbType.VarChar, 256)},
            };

            _ObjDBFieldLink = new Dictionary<string, string>() {
                {"GUID", "GUID"},
                {"SENSOR_GUID", "SENSOR_GUID"},
                {"LOCATION_GUID", "LOCATION_GUID"},
            };
        }

        #endregion

        #region Описание полей объекта в соответствии с таблицей БД

        /// <summary>
        /// The setter name comes from set_SENSOR_GUID with its four-character prefix removed,
        /// giving SENSOR_GUID, which matches the map key.
        /// </summary>
        public string SENSOR_GUID // Ссылка на датчик
        {
            get { return GetStringField(_ObjDBFieldLink["SENSOR_GUID"]); }
            set { SetFieldValue(_ObjDBFieldLink["SENSOR_GUID"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        public string LOCATION_GUID // Ссылка на склад
        {
            get { return GetStringField(_ObjDBFieldLink["LOCATION_GUID"]); }
            set { SetFieldValue(_ObjDBFieldLink["LOCATION_GUID"], value, System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        #endregion

        #region Реализация интерфейса

        /// <summary>
        /// These return the shared static dictionaries, so a change made through them is seen by
        /// every instance.
        /// </summary>
        public static Dictionary<RefDBFieldType, string> RefDBFieldLink { get { return _RefDBFieldLink; } }
        public static Dictionary<string, string> ObjDBParamLink { get { return _ObjDBParamLink; } }
        public static Dictionary<string, ObjDBType> ObjFldType { get { return _ObjFldType; } }
        public static Dictionary<string, string> ObjDBFieldLink { get { return _ObjDBFieldLink; } }
        #endregion

        #region Конструкторы, деструкторы

        public InfoSensorControl() : base() { }
        /// <summary>
        /// Loads the row only when autoUpdateEnable is set.
        /// </summary>
        public InfoSensorControl(string GUID) : base(GUID) { if (autoUpdateEnable) GetInfoByGUID(); }
        public InfoSensorControl(Dictionary<string, object> FieldsData) : base(FieldsData) { }
        /// <summary>
        /// Always returns true: no save check for this type.
        /// </summary>
        protected override bool CheckSavedInfo()
        {
            return true;
        }
        #endregion
    }
}
