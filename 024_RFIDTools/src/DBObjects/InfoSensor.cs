/*
 * Describes a sensor record through three name maps that chain together: a property name maps to a
 * table column, and that column maps to a stored-procedure parameter and to a SQL type and length.
 * Each property accessor finds its own name through reflection, looks up its column in
 * _ObjDBFieldLink and reads or writes through the base class field helpers. The sensor type is
 * stored as text and turned back into InfoSensorType on read. Static properties expose the maps,
 * and the GUID constructor loads the record only when autoUpdateEnable is set.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Reflection;

namespace RFIDTools.DBObjects
{
    public class InfoSensor : InfoRFID
    {
        /// <summary>
        /// Keys the database objects for this type: the modify procedure, the view, the table's
        /// identifier column and the object key that carries it.
        /// </summary>
        private static Dictionary<RefDBFieldType, string> _RefDBFieldLink = new Dictionary<RefDBFieldType, string>
        {
            { RefDBFieldType.ModMethod, "dbo.[MOD_SENSOR]" },
            { RefDBFieldType.ViewDBObject, "dbo.[VO_SENSOR]" },
            { RefDBFieldType.DBObjectID, "SensorID" },
            { RefDBFieldType.ObjectID, "GUID" }
        };

        #region OBJ <-> DB для "простых" операций - update
        private static Dictionary<string, string> _ObjDBParamLink = new Dictionary<string, string>
        {
            { "SensorID", "@GUID" },
            { "NAME", "@CODE" },
            { "TYPE", "@TYPE" },
            { "DESCRIPTION", "@DESCRIPTION" },
            { "GLN", "@GLN" },
            { "PHISICAL_READER", "@PHISICALREADER" },
            { "LOCATION", "@LOCATIONGUID" },
            { "LAST_TAG", "@LASTTAG" },
            { "ALERT_CHANNEL", "@ALERTCHANNEL" }
        };

        /// <summary>
        /// Uses the same nine column keys as _ObjDBParamLink, one entry per column. Every type is
        /// VarChar, 50 long, except DESCRIPTION at 256 and PHISICAL_READER at 80.
        /// </summary>
        private static Dictionary<string, InfoRFID.ObjDBType> _ObjFldType = new Dictionary<string, InfoRFID.ObjDBType>
        {
           {"SensorID", new InfoRFID.ObjDBType(SqlDbType.VarChar,50)},
           {"NAME", new InfoRFID.ObjDBType(SqlDbType.VarChar,50)},
           {"TYPE", new InfoRFID.ObjDBType(SqlDbType.VarChar,50)},
           {"DESCRIPTION", new InfoRFID.ObjDBType(SqlDbType.VarChar,256)},
           {"GLN", new InfoRFID.ObjDBType(SqlDbType.VarChar,50)},
           {"PHISICAL_READER", new InfoRFID.ObjDBType(SqlDbType.VarChar,80)},
           {"LAST_TAG", new InfoRFID.ObjDBType(SqlDbType.VarChar,50)},
           {"LOCATION", new InfoRFID.ObjDBType(SqlDbType.VarChar,50)},
           {"ALERT_CHANNEL", new InfoRFID.ObjDBType(SqlDbType.VarChar,50)}
        };

        /// <summary>
        /// Maps property names to column names. The accessors below look their own name up here
        /// with the indexer, so renaming a property without changing its key here throws
        /// KeyNotFoundException on first access.
        /// </summary>
        private static Dictionary<string, string> _ObjDBFieldLink = new Dictionary<string, string>
        {
            { "GUID", "SensorID" },
            { "CODE", "NAME" },
            { "TYPE", "TYPE" },
            { "DESCRIPTION", "DESCRIPTION" },
            { "GLN", "GLN" },
            { "PHISICALREADER", "PHISICAL_READER" },
            { "LASTTAG", "LAST_TAG" },
            { "LOCATION_GUID", "LOCATION" },
            { "ALERT_CHANNEL", "ALERT_CHANNEL" }
        };

        #endregion

        #region Функции обработки полей объекта


        /// <summary>
        /// Matching trims and upper-cases the text, so " gate " gives Gate. Null, empty or blank
        /// text gives Reader, while any other unknown word gives ND; the catch also returns ND.
        /// </summary>
        public InfoSensorType GetSensorTypeByName(string TypeName)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(TypeName)) return InfoSensorType.Reader;
                switch (TypeName.Trim().ToUpper())
                {
                    case "READER":
                        return InfoSensorType.Reader;
                    case "LOADINGPLACE":
                        return InfoSensorType.LoadingPlace;
                    case "ZONE":
                        return InfoSensorType.Zone;
                    case "GATE":
                        return InfoSensorType.Gate;
                    case "LOGICAL":
                        return InfoSensorType.Logical;
                    case "PRINTER":
                        return InfoSensorType.Printer;
                    case "SIGHTING":
                        return InfoSensorType.Sighting;
                    default:
                        return InfoSensorType.ND;
                }
            }
            catch
            {
               return InfoSensorType.ND;
            }
        }
        /// <summary>
        /// Номер сенсора
        /// </summary>
        public String CODE
        {
            set
            {
                // Accessor methods are named set_ or get_ plus the property name, so Substring(4)
                // on set_CODE yields CODE, which maps to column NAME.
                string FldName = MethodBase.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[FldName], value, FldName);
            }
            // The getter finds get_CODE the same way and reads column NAME.
            get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); }
        }
        /// <summary>
        /// Тип сенсора
        /// </summary>
        public InfoSensorType TYPE
        {
            set
            {
                // ND is ignored and the stored type is left unchanged, so ND is never written.
                if (value == InfoSensorType.ND) return;
                string FldName = MethodBase.GetCurrentMethod().Name.Substring(4);
                // Stores the enum member name, so Gate is stored as "Gate". The getter upper-cases
                // it to GATE and returns Gate, so the members matched in GetSensorTypeByName
                // round-trip.
                string val = value.ToString();
                SetFieldValue(_ObjDBFieldLink[FldName], val, FldName);
            }
            // A blank stored type reads back as Reader, and an unrecognised one as ND.
            get { return GetSensorTypeByName(GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)])); }
        }
        /// <summary>
        /// Описание
        /// </summary>
        public string DESCRIPTION
        {
            set
            {
                string FldName = MethodBase.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[FldName], value, FldName);
            }

            get
            {
                return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]);
            }
        }
        /// <summary>
        /// GLN
        /// </summary>
        public String GLN
        {
            set
            {
                string FldName = MethodBase.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[FldName], value, FldName);
            }
            get { return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]); }
        }
        public string PHISICALREADER
        {
            set
            {
                // The property PHISICALREADER writes column PHISICAL_READER, whose parameter is
                // @PHISICALREADER and whose length is 80.
                string FldName = MethodBase.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[FldName], value, FldName);
            }
            get
            {
                return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]);
            }
        }
        public string LASTTAG
        {
            set
            {
                string FldName = MethodBase.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[FldName], value, FldName);
            }
            get
            {
                return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]);
            }
        }
        /// <summary>
        /// Идентификатор локации, которой принадлежит объект
        /// </summary>
        public String LOCATION_GUID
        {
            set
            {
                string FldName = MethodBase.GetCurrentMethod().Name.Substring(4);
                // Writes column LOCATION, whose parameter is @LOCATIONGUID.
                SetFieldValue(_ObjDBFieldLink[FldName], value, FldName);
            }
            get
            {
                return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]);
            }
        }
        public string ALERT_CHANNEL
        {
            set
            {
                string FldName = MethodBase.GetCurrentMethod().Name.Substring(4);
                SetFieldValue(_ObjDBFieldLink[FldName], value, FldName);
            }
            get
            {
              return GetStringField(_ObjDBFieldLink[MethodBase.GetCurrentMethod().Name.Substring(4)]);
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// The new modifier hides the base class member of the same name, so the map returned
        /// depends on which type name the call uses.
        /// </summary>
        public new static Dictionary<RefDBFieldType, string> RefDBFieldLink
        {
            get { return _RefDBFieldLink; }
        }
        /// <summary>
        /// Список и связка объектных параметров и параметров таблицы БД - параметров, используемые ман
        /// апуляциями ИЗМЕНЕНИЯ полей ОБЪЕКТА.
        /// </summary>
        public static Dictionary<string, string> ObjDBParamLink
        {
            get { return _ObjDBParamLink; }
        }
        /// <summary>
        /// Список полей таблицы БД и их типов
        /// </summary>
        public static Dictionary<string, InfoRFID.ObjDBType> ObjFldType
        {
            get { return _ObjFldType; }
        }

        /// <summary>
        /// Связка объектных имен полей и соответствующих им имен таблицы БД
        /// </summary>
        public static Dictionary<string, string> ObjDBFieldLink
        {
            get { return _ObjDBFieldLink; }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Конструктор пустого объекта
        /// </summary>
        public InfoSensor() : base() { }
        /// <summary>
        /// Создает объект на основании уникального ID записи в БД
        /// </summary>
        /// <param name="GUID"></param>
        public InfoSensor(string GUID) : base(GUID)
        {
            // Reads the record only when the base flag autoUpdateEnable is set; otherwise
            // GetInfoByGUID is not called here.
            if (autoUpdateEnable)
                GetInfoByGUID();
        }
        /// <summary>
        /// Builds the object from field values passed to the base constructor, with no database
        /// read here.
        /// </summary>
        public InfoSensor(Dictionary<string, Object> FieldsData) : base(FieldsData)
        { }

        #endregion

        #region Functions

        /// <summary>
        /// Returns true for every object state, so this type adds no field check of its own.
        /// </summary>
        protected override bool CheckSavedInfo()
        {
            return true;
        }
        #endregion
    }
}
