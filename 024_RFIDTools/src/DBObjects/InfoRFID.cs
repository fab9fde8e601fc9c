using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Collections.Concurrent;
using System.Threading;

namespace RFIDTools.DBObjects
{

    /// <summary>
    /// Базовый класс для всех объектов
    /// </summary>
    public abstract class InfoRFID : INotifyPropertyChanged
    {
        /// <summary>
        /// внутренняя информация о объекте (структура необходима для определения в какой тип БД преобразовывать болванки)
        /// </summary>
        public struct ObjDBType
        {
            /// <summary>
            /// SQL Server type that SaveDBInfo assigns to the SqlParameter built for this column.
            /// </summary>
            public System.Data.SqlDbType FldType;
            /// <summary>
            /// Passed unchanged to SqlParameter.Size; the default of 0 is passed as is.
            /// </summary>
            public int Size;

            /// <summary>
            /// Size is optional, so a fixed-length type can be described by its SqlDbType alone.
            /// </summary>
            public ObjDBType(SqlDbType FldType, int Size = 0)
            {
                this.FldType = FldType;
                this.Size = Size;
            }
        }

        /// <summary>
        /// сопоставление с информацией о объекте
        /// </summary>
        public enum RefDBFieldType
        {
            /// <summary>
            /// сопоставление модифицирующих методов
            /// </summary>
            ModMethod,
            /// <summary>
            /// сопоставление имен полей
            /// </summary>
            ViewDBObject,
            /// <summary>
            /// сопоставление ключевых полей
            /// </summary>
            DBObjectID,
            /// <summary>
            /// сопоставление идентификатора объекта
            /// </summary>
            ObjectID,
        };

        /// <summary>
        /// абстрактный метод проверки заполнены ли обязательные параметры
        /// (к определению в наследуемых классах)
        /// </summary>
        /// <returns>false - запрещено записывать данные, true - можно записывать</returns>
        protected abstract bool CheckSavedInfo();

        /// <summary>
        /// Признак разрешенности автоматического обновления
        /// </summary>
        public bool autoUpdateEnable
        {
            // Monitor.Enter with the ref flag behaves like a lock statement: the finally block
            // releases the monitor only if it was actually taken.
            get
            {
                // All reads and writes of _autoUpdateEnable go through this one lock object, so a
                // reader never sees a write that is half done.
                var object_lock = _lockAutoUpdateEnable;
                bool acquired = false;
                try
                {
                    System.Threading.Monitor.Enter(object_lock, ref acquired);
                    return _autoUpdateEnable;
                }
                finally
                {
                    if (acquired) System.Threading.Monitor.Exit(object_lock);
                }
            }
            // GetInfoByGUID turns this off while it applies loaded fields and then restores the
            // earlier value through this setter.
            set
            {
                var object_lock = _lockAutoUpdateEnable;
                bool acquired = false;
                try
                {
                    System.Threading.Monitor.Enter(object_lock, ref acquired);
                    _autoUpdateEnable = value;
                }
                finally
                {
                    if (acquired) System.Threading.Monitor.Exit(object_lock);
                }

            }
        }

        /// <summary>
        /// сопоставление с информацией о объекте
        /// </summary>
        public static Dictionary<RefDBFieldType, string> RefDBFieldLink
        {
            // The base version hands out a new empty dictionary on every read, so changes to the
            // result are lost; GetRefDBFieldLink looks this property up by name on the runtime
            // type.
            get
            {
                return new Dictionary<RefDBFieldType, string>();
            }
        }

        /// <summary>
        /// сопоставление параметров процедуры, применяемой к объекту в БД (Программно)
        /// </summary>
        public static Dictionary<string, string> ObjDBParamLink
        {
            // Keys are column names, the same keys used in _FieldsData, and values are
            // stored-procedure parameter names used by SaveDBInfo.
            get
            {
                return new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Сопоставление типа и размера полей процедуры, применяемой к объекту в БД (Программно)
        /// </summary>
        public static Dictionary<string, ObjDBType> ObjFldType
        {
            // Keys are column names; SaveDBInfo indexes this map for every field that also has a
            // parameter mapping.
            get
            {
                return new Dictionary<string, ObjDBType>();
            }
        }

        /// <summary>
        /// сопоставление полей объекта и процедуры, применяемой к нему в БД (Программно)
        /// </summary>
        public static Dictionary<string, string> ObjDBFieldLink
        {
            // Keys are property names such as "GUID" and values are column names; the values
            // become the keys of _FieldsData and the SELECT column lists.
            get
            {
                return new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// данные объекта
        /// </summary>
        protected System.Collections.Concurrent.ConcurrentDictionary<string, object> _FieldsData = new System.Collections.Concurrent.ConcurrentDictionary<string, object>();

        /// <summary>
        /// объект для блокировки автоматического обновления
        /// </summary>
        private object _lockAutoUpdateEnable = new object();

        /// <summary>
        /// Признак разрешенности автоматического обновления
        /// </summary>
        private bool _autoUpdateEnable = true;

        /// <summary>
        /// конструктор, принимающий на вход данные объекта
        /// </summary>
        /// <param name="FieldsData"></param>
        public InfoRFID(System.Collections.Generic.Dictionary<string, object> FieldsData)
        {
            // With no row supplied, the object gets one null entry for each mapped column and
            // isExistedValue stays false.
            if (FieldsData == null)
            {
                var LinkList = GetObjDBFieldLink(this.GetType());
                _FieldsData = new ConcurrentDictionary<string, object>(LinkList.Select(item => new KeyValuePair<string, object>(item.Value, null)));
            }
            else
            {
                // The caller's row is copied, so later changes to that dictionary do not reach
                // this object; GetObjectList reaches this constructor by reflection and passes one
                // result row.
                _FieldsData = new System.Collections.Concurrent.ConcurrentDictionary<string, object>(FieldsData);
                _isExistedValue = true;
            }
        }

        /// <summary>
        /// конструктор по умолчанию
        /// </summary>
        public InfoRFID()
        {
            // Auto-update is switched on here, so the GUID constructor that chains to this one
            // loads from the database straight away.
            this.autoUpdateEnable = true;
            var LinkList = GetObjDBFieldLink(this.GetType());
            // A null map, which GetObjDBFieldLink returns when the type is not a direct subclass
            // or has no map property, leaves an empty field set.
            if (LinkList != null)
                _FieldsData = new ConcurrentDictionary<string,object>( LinkList.Select(item=>new KeyValuePair<string,object>(item.Value,null)));
            else
                _FieldsData = new System.Collections.Concurrent.ConcurrentDictionary<string, object>();
            _isExistedValue = false;
        }

        /// <summary>
        /// конструктор, принимающий на вход идентификатор объекта
        /// </summary>
        /// <param name="GUID">идентификатор</param>
        public InfoRFID(string GUID): this()
        {
            // This goes through the GUID setter, which runs GetInfoByGUID because the chained
            // constructor has just turned auto-update on.
            this.GUID = GUID;
        }

        /// <summary>
        /// признак наличия данных в базе
        /// </summary>
        protected bool _isExistedValue;
        /// <summary>
        /// признак наличия данных в базе
        /// </summary>
        public bool isExistedValue { get { return _isExistedValue; } }

        /// <summary>
        /// признак изменений
        /// </summary>
        protected bool _isChanged;
        /// <summary>
        /// признак изменений
        /// </summary>
        public bool isChanged { get { return _isChanged; } }

        /// <summary>
        /// Идентификатор объекта в системе
        /// </summary>
        public virtual string GUID
        {
            get
            {
                // "GUID" is a property-name key; its mapped column name is the key under which the
                // id is held, for example a map entry "GUID"→"ID_COL" reads _FieldsData["ID_COL"].
                var obj_fld = GetObjDBFieldLink(this.GetType())["GUID"];
                object rv = null;
                _FieldsData.TryGetValue(obj_fld, out rv);
                // The stored value must be a string or null for this cast to succeed.
                return (string)rv;
            }
            set
            {
                var newValFlg = false;
                var LinkList = GetObjDBFieldLink(this.GetType());
                var CurrentGUID = _FieldsData.ContainsKey(LinkList["GUID"]) ? (string)_FieldsData[LinkList["GUID"]] : null;
                // Null, empty and whitespace ids all count as "", so changing null to "  " is not
                // treated as a new id.
                if ((string.IsNullOrWhiteSpace(value) ? "" : value) != (string.IsNullOrWhiteSpace(CurrentGUID) ? "" : CurrentGUID))
                {
                    newValFlg = true;
                }

                if (newValFlg)
                {
                    // A different id wipes every field back to null, so values of the previously
                    // loaded record cannot survive into the new one; the same id keeps the fields.
                    if (LinkList != null)
                        _FieldsData = new ConcurrentDictionary<string, object>(LinkList.Select(item => new KeyValuePair<string, object>(item.Value, null)));
                    else
                        _FieldsData.Clear();

                }
                // The raw value is stored even when it is unchanged or only whitespace.
                _FieldsData.AddOrUpdate(LinkList["GUID"], value,(string exKey, object exVal) =>{return value;});

                // A non-null id with auto-update on triggers a full reload, which replaces fields
                // through setObjectInfo; GetInfoByGUID itself returns at once for a whitespace id.
                if (value != null)
                {
                    if (this.autoUpdateEnable)
                        this.GetInfoByGUID();
                    else NotifyChanged("GUID");
                }
                else NotifyChanged("GUID");
            }
        }

        /// <summary>
        /// признак удаления данных в базе
        /// </summary>
        private int _WAS_DELETED;

        /// <summary>
        /// признак удаления данных в базе (изменяется непосредственно перед сохранением в базе)
        /// </summary>
        public int WAS_DELETED { get { return _WAS_DELETED; } set { _WAS_DELETED = value; } }

        /// <summary>
        /// Установка значений полей объекта
        /// </summary>
        /// <param name="ObjData">Словарь значений</param>
        protected virtual void setObjectInfo(System.Collections.Generic.Dictionary<string, object> ObjData)
        {
            // A null row leaves the current fields untouched.
            if (ObjData == null) return;
            // The whole dictionary is replaced by a copy, so any column absent from ObjData
            // disappears from the object.
            _FieldsData = new ConcurrentDictionary<string, object>( ObjData);
            foreach (var Fld in ObjData.Keys)
            {
                // Notifications carry column names, not property names, and they mark the object
                // changed only when a handler is attached; GetInfoByGUID clears the flag
                // afterwards.
                NotifyChanged(Fld);
            }
        }

        /// <summary>
        /// строка подключения к базе данных
        /// </summary>
        public static string DBConnectionString { get { return RFIDEnvironment.DBConnectionString; } set { RFIDEnvironment.DBConnectionString = value; } }

        /// <summary>
        /// Расшифровывает из внутреннего представления имя объекта
        /// </summary>
        /// <param name="objInfo">Внутренне представление имени объекта</param>
        /// <returns>Внутреннее имя объекта</returns>
        private static string getDataObject(string objInfo)
        {
            // The dotted name is rebuilt segment by segment; for example "infoTag.Code" gives
            // segments "INFOTAG" and "CODE", and "INFOTAG" becomes the type name "InfoTag", whose
            // view name replaces it if that type resolves.
            var def = "";
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(objInfo)) return objInfo;

            var elements = objInfo.Trim().ToUpper().Split('.');
            var cube = "";
            for (int i = 0; i < elements.Length; i++)
            {
                cube = elements[i];

                // Blank segments, such as the one between two adjacent dots, are kept empty so
                // that the dots stay in place.
                if (!string.IsNullOrWhiteSpace(cube))
                {
                    if (cube.StartsWith("[")) cube = cube.Substring(1);
                    if (cube.EndsWith("]")) cube = cube.Substring(0, cube.Length - 1);
                    // Length above 4 leaves a bare "INFO" alone; the rebuilt type name has only
                    // its fifth letter capitalised, so "INFORFID" is looked up as "InfoRfid".
                    if (cube.StartsWith("INFO") && cube.Length > 4)
                    {
                        cube = "Info" + cube.Substring(4, 1) + cube.Substring(5).ToLower();
                        try
                        {
                            // Type.GetType with an unqualified name searches only the calling
                            // assembly and mscorlib; a null type or a missing ViewDBObject entry
                            // throws and lands in the catch.
                            cube = (((Type.GetType(@"RFIDTools.DBObjects." + cube)).GetProperty("RefDBFieldLink").GetValue(null, null) as Dictionary<RefDBFieldType, string>)[RefDBFieldType.ViewDBObject]);
                        }
                        catch
                        {
                            // On any failure the segment reverts to its upper-cased original,
                            // brackets included.
                            cube = elements[i];
                        }
                    }
                }
                // Segments are rejoined with dots, with no dot after the last one.
                def = def + cube + (i < elements.Length - 1 ? "." : "");
            }
            return def;
        }

        /// <summary>
        /// Парсинг и обработка строки фильтра
        /// </summary>
        /// <param name="caseTRoProcess">поле предварительной обработки</param>
        /// <returns>текст молуля</returns>
        private static string preParceWHERECase(string caseTRoProcess)
        {
            // Null or empty filters yield "", so callers append nothing.
            if (string.IsNullOrEmpty(caseTRoProcess)) return "";

            var literals = new List<string>();
            // Quoted literals are swapped for markers before upper-casing, so their text keeps its
            // case and is never treated as an object name.
            var data = MaskLiterals(caseTRoProcess.Trim(), literals).ToUpper();
            // The test splits on any whitespace, so a filter already containing WHERE in any case
            // is left as it is, and anything else is prefixed with WHERE.
            if (!data.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Contains("WHERE")) data = @"WHERE " + data;

            var operations = data.Split(new []{' '}, StringSplitOptions.RemoveEmptyEntries);
            // Each space-separated token is passed through getDataObject and rejoined with single
            // spaces, which also collapses runs of spaces; for example "infoTag.Code = 'a'"
            // becomes "WHERE <view of InfoTag>.CODE = 'a'".
            data = string.Concat(Enumerable.Range(0, operations.Length).Select(item => getDataObject(operations[item])+' ').ToArray());
            data = data.Trim();
            // A trailing dot left by the last token is removed.
            if (data.EndsWith(".")) data = data.Remove(data.Length - 1);
            return RestoreLiterals(data, literals);
        }

        private static string MaskLiterals(string text, List<string> literals)
        {
            var sb = new System.Text.StringBuilder();
            int start = -1;
            for (int i = 0; i < text.Length; i++)
            {
                // Characters are copied to the output only while outside a literal; inside one
                // they are gathered later by Substring.
                if (text[i] != '\'') { if (start < 0) sb.Append(text[i]); continue; }
                if (start < 0) { start = i; continue; }
                literals.Add(text.Substring(start, i - start + 1));
                sb.Append('\u0001').Append(literals.Count - 1).Append('\u0002');
                start = -1;
            }
            // An unterminated quote turns the rest of the text into one last literal.
            if (start >= 0)
            {
                literals.Add(text.Substring(start));
                sb.Append('\u0001').Append(literals.Count - 1).Append('\u0002');
            }
            return sb.ToString();
        }

        private static string RestoreLiterals(string text, List<string> literals)
        {
            for (int i = literals.Count - 1; i >= 0; i--)
                text = text.Replace("\u0001" + i + "\u0002", literals[i]);
            return text;
        }

        /// <summary>
        /// Парсинг и обработка строки фильтра
        /// </summary>
        /// <param name="FilterCase"></param>
        /// <param name="ObjDBFieldLink"></param>
        /// <returns>текст молуля</returns>
        private static string ParseFilterString(string FilterCase, System.Collections.Generic.Dictionary<string, string> ObjDBFieldLink)
        {
            // Works on the WHERE text from preParceWHERECase and replaces each whole word that is
            // a key of the property-to-column map with its column name in square brackets.
            string rv = "";
            if (string.IsNullOrEmpty(FilterCase)) return rv;
            var cases = preParceWHERECase(FilterCase);

            // Without a map, the preprocessed text is returned without the bracket stripping and
            // the cut at ';'.
            if (ObjDBFieldLink == null) return cases;
            string oper = "";
            
            // Only these characters start a new word; after any other character, such as '(' or
            // '<', the current word keeps growing and will not match a key.
            char[] Delimiters = { ' ', '=', '.', '[', ']' };
            char[] Quotes = { '[', ']' };

            var charData = cases.ToCharArray();
            var textTrenchFlg = false;
            for (int idx = 0; idx < charData.Length; idx++)
            {
                var operChar = charData[idx];
                // The quote flag toggles on every apostrophe, so no replacement or cut at ';'
                // happens inside quoted text.
                if (operChar == '\'') textTrenchFlg = !textTrenchFlg;
                // The first ';' outside quotes ends the filter, and everything after it is
                // dropped.
                if (operChar == ';')
                    if (!textTrenchFlg)
                        return rv;

                // Square brackets are dropped from the output everywhere, quoted text included;
                // the replacement step adds its own.
                if (Quotes.Contains(operChar)) continue;

                rv += operChar;
                oper += operChar;
                if (Delimiters.Contains(operChar)) oper = "";
                // Keys are matched against text that is upper case outside literals, so only
                // upper-case keys match unless the map uses a case-insensitive comparer.
                if (!textTrenchFlg && ObjDBFieldLink.ContainsKey(oper) &&
                    (idx + 1 >= charData.Length || !(char.IsLetterOrDigit(charData[idx + 1]) || charData[idx + 1] == '_')))
                {
                    // The word is cut off the output and replaced, so with key "SERIAL" mapped to
                    // "SER_NO" the text "WHERE SERIAL = 5" becomes "WHERE [SER_NO] = 5".
                    rv = rv.Substring(0, rv.Length - oper.Length);
                    rv = rv + "[" + ObjDBFieldLink[oper] + "]";
                    oper = "";
                }
            }
            return rv;
        }

        /// <summary>
        /// вернуть сопоставление с информацией о объекте данного типа
        /// </summary>
        /// <param name="TypeToSeek"></param>
        /// <returns></returns>
        private static Dictionary<RefDBFieldType, string> GetRefDBFieldLink(System.Type TypeToSeek)
        {
            // Only types whose immediate base is InfoRFID are accepted; a grandchild type returns
            // null.
            if (TypeToSeek.BaseType != typeof(InfoRFID)) return null;

            var ObjProp = TypeToSeek.GetProperty("RefDBFieldLink");
            if (ObjProp == null) return null;
            // The property is static, so it is read with a null target.
            return (System.Collections.Generic.Dictionary<RefDBFieldType, string>)ObjProp.GetValue(null, null);
        }

        /// <summary>
        /// вернуть сопоставление полей объекта и процедуры применяемой к нему в БД для типа
        /// </summary>
        /// <param name="TypeToSeek"></param>
        /// <returns></returns>
        private static Dictionary<string, string> GetObjDBFieldLink(System.Type TypeToSeek)
        {
            // Same direct-subclass rule as GetRefDBFieldLink; a null result here makes the
            // constructors start with an empty field set.
            if (TypeToSeek.BaseType != typeof(InfoRFID)) return null;

            var ObjProp = TypeToSeek.GetProperty("ObjDBFieldLink");
            if (ObjProp == null) return null;
            return (Dictionary<string, string>)ObjProp.GetValue(null, null);
        }

        /// <summary>
        /// вернуть сопоставление параметров процедуры, применяемой к объекту в БД для типа
        /// </summary>
        /// <param name="TypeToSeek"></param>
        /// <returns></returns>
        private static Dictionary<string, string> GetObjDBParamLink(System.Type TypeToSeek)
        {
            // Returns the column-to-parameter map that SaveDBInfo uses to name procedure
            // parameters.
            if (TypeToSeek.BaseType != typeof(InfoRFID)) return null;

            var ObjProp = TypeToSeek.GetProperty("ObjDBParamLink");
            if (ObjProp == null) return null;
            return (Dictionary<string, string>)ObjProp.GetValue(null, null);
        }

        /// <summary>
        /// вернуть сопоставление типа полей процедуры, применяемой к объекту в БД для типа
        /// </summary>
        /// <param name="TypeToSeek"></param>
        /// <returns></returns>
        private static Dictionary<string, ObjDBType> GetObjFldType(System.Type TypeToSeek)
        {
            // Returns the column-to-type map that SaveDBInfo uses for parameter types and sizes.
            if (TypeToSeek.BaseType != typeof(InfoRFID)) return null;

            var ObjProp = TypeToSeek.GetProperty("ObjFldType");
            if (ObjProp == null) return null;
            return (Dictionary<string, ObjDBType>)ObjProp.GetValue(null, null);
        }

        /// <summary>
        /// Получить список идентификаторов для объектов в БД
        /// </summary>
        /// <param name="ResObjectType">тип объектов</param>
        /// <param name="GUIDList">список идентификаторов</param>
        /// <param name="FilterString">текст фильтра</param>
        /// <returns>Сообщение о статусе завершения операции</returns>
        public static string GetGUIDList(Type ResObjectType, ref List<string> GUIDList, string FilterString)
        {
            // Types that are not direct subclasses get a message naming the type instead of the OK
            // status.
            if (ResObjectType.BaseType != typeof(InfoRFID)) return "Тип данных \"" + ResObjectType.ToString() + "\" не поддерживается";
            // The caller's list is reused or created and is always emptied first, even if the
            // query later fails.
            if (GUIDList == null) GUIDList = new List<string>(); else GUIDList.Clear();
            try
            {
                var Conn =  new SqlConnection(RFIDEnvironment.DBConnectionString);

                // Selects only the key column of the view object; the filter is appended after the
                // trailing space and begins with WHERE.
                string SQL = "SELECT "
                            +GetRefDBFieldLink(ResObjectType)[RefDBFieldType.ViewDBObject]+".["+ GetRefDBFieldLink(ResObjectType)[RefDBFieldType.DBObjectID]+"] from "                            
                            +GetRefDBFieldLink(ResObjectType)[RefDBFieldType.ViewDBObject]+ " with (nolock) ";

                if (FilterString!= null)
                    if (FilterString.Length>0)
                        SQL +=ParseFilterString(FilterString, GetObjDBFieldLink(ResObjectType));

                var obj = new List<Dictionary<string, object>>();
                // CommonTools.execSQL fills one dictionary per row, keyed by column name, and
                // returns a status string.
                var rv = CommonTools.execSQL(SQL, ref obj);
                if (rv != RFIDEnvironment.CommonStatusOK)
                {
                    return rv;
                }
                foreach (var ObjInfo in obj)
                {
                    // Each key value is converted with ToString, so a DBNull key is added as "".
                    GUIDList.Add(ObjInfo[GetRefDBFieldLink(ResObjectType)[RefDBFieldType.DBObjectID]].ToString());
                }

            }
            catch (Exception e)
            {
                // Exceptions, including a missing map entry, are returned as their message.
                return e.Message;
            }
            return RFIDEnvironment.CommonStatusOK;
        }

        /// <summary>
        /// Получить список объектов из БД
        /// </summary>
        /// <param name="ResObjectType">тип объектов</param>
        /// <param name="FilterString">текст фильтра</param>
        /// <param name="ObjectList">Список объектов</param>
        /// <returns>Сообщение о статусе завершения операции</returns>
        public static string GetObjectList(Type ResObjectType, string FilterString, out List<InfoRFID> ObjectList)
        {
            // The list is never null; an unsupported type or a missing row constructor returns OK
            // with an empty list, unlike GetGUIDList, which reports the unsupported type.
            ObjectList = new List<InfoRFID>();
            if(ResObjectType.BaseType!=typeof(InfoRFID)) return RFIDEnvironment.CommonStatusOK;
            try
            {

                // Looks for the public constructor that takes Dictionary<string, object>, the one
                // that copies a row and marks it as existing.
                var CtorDynamic = ResObjectType.GetConstructor(
                    BindingFlags.Instance | BindingFlags.Public, null,
                    new Type[] { typeof(System.Collections.Generic.Dictionary<string, object>) }, new ParameterModifier[0]);
                if (CtorDynamic == null) return RFIDEnvironment.CommonStatusOK;

                var FldList = "SELECT";
                // One view-qualified, bracketed column for each value of the property-to-column
                // map.
                foreach (var Fld in GetObjDBFieldLink(ResObjectType))
                {
                    FldList = FldList + " " + GetRefDBFieldLink(ResObjectType)[RefDBFieldType.ViewDBObject] + ".["+Fld.Value+"],";
                }
                // The Substring drops the comma left after the last column.
                FldList = FldList.Substring(0, FldList.Length - 1) + " from "                            
                            + GetRefDBFieldLink(ResObjectType)[RefDBFieldType.ViewDBObject] + " with (nolock) ";

                if (FilterString != null)
                    if (FilterString.Length>0)
                        FldList = FldList + " "+ParseFilterString(FilterString, GetObjDBFieldLink(ResObjectType));

               var resultTable = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
                var rv = CommonTools.execSQL(FldList, ref resultTable);
                if (rv != RFIDEnvironment.CommonStatusOK)
                {
                    // A failed query is turned into an exception so it comes back through the
                    // catch as a message.
                    throw new Exception(rv);
                }

                if (resultTable.Count != 0)
                {
                    foreach (var row in resultTable)
                    {
                        // Each row becomes one object; if a constructor throws, objects already
                        // built stay in ObjectList and the message is returned.
                        var obj = CtorDynamic.Invoke(new object[] { row });
                        ObjectList.Add(( obj as InfoRFID));
                    }
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return RFIDEnvironment.CommonStatusOK;
        }

        /// <summary>
        /// Получить список объектов из БД по GUID
        /// </summary>
        /// <param name="ResObjectType">тип объектов</param>
        /// <param name="SQLSelect">текст запроса с GUID объектов</param>
        /// <param name="ObjectList">Список объектов</param>
        /// <returns>Сообщение о статусе завершения операции</returns>
        public static string GetObjectListByGUIDSelect(Type ResObjectType, string SQLSelect, out List<InfoRFID> ObjectList)
        {
            ObjectList = new List<InfoRFID>();
            if (ResObjectType.BaseType != typeof(InfoRFID)) return RFIDEnvironment.CommonStatusOK; 

            try
            {

                var CtorDynamic = ResObjectType.GetConstructor(
                    BindingFlags.Instance | BindingFlags.Public, null,
                    new Type[] { typeof(System.Collections.Generic.Dictionary<string, object>) }, new ParameterModifier[0]);
                if (CtorDynamic == null) return RFIDEnvironment.CommonStatusOK;

                var FldList = "SELECT";
                foreach (var Fld in GetObjDBFieldLink(ResObjectType))
                {
                    FldList = FldList + " " + GetRefDBFieldLink(ResObjectType)[RefDBFieldType.ViewDBObject] + ".["+Fld.Value+"],";
                }
                FldList = FldList.Substring(0, FldList.Length - 1) + " from "
                            + GetRefDBFieldLink(ResObjectType)[RefDBFieldType.ViewDBObject] + " with (nolock)";

                // SQLSelect is placed inside IN (...), so it may be a subquery returning ids or a
                // list of quoted values; a blank value leaves no WHERE and returns every row.
                if (!string.IsNullOrWhiteSpace(SQLSelect))
                FldList = FldList + " where "+
                    GetRefDBFieldLink(ResObjectType)[RefDBFieldType.ViewDBObject] + ".[" + GetObjDBFieldLink(ResObjectType)["GUID"] + "] in (" + SQLSelect+")";

                var resultTable = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
                var rv = CommonTools.execSQL(FldList, ref resultTable);
                if (rv != RFIDEnvironment.CommonStatusOK)
                {
                    throw new Exception(rv);
                }

                if (resultTable.Count != 0)
                {
                    foreach (var row in resultTable)
                    {
                        var obj = CtorDynamic.Invoke(new object[] { row });
                        ObjectList.Add((obj as InfoRFID));
                    }
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return RFIDEnvironment.CommonStatusOK;
        }

        /// <summary>
        /// Удалить список объектов из БД
        /// </summary>
        /// <param name="ResObjectType">тип объектов</param>
        /// <param name="FilterString">текст фильтра</param>
        /// <returns>Сообщение о статусе завершения операции</returns>
        public static string DeleteObjectListFromDB(Type ResObjectType, string FilterString)
        {
            if (ResObjectType.BaseType != typeof(InfoRFID)) return "Тип данных \"" + ResObjectType.ToString() + "\" не поддерживается";

            try
            {
                // Without a filter, this deletes every row of the mapped view object.
                string DeleteSQL = "DELETE";
                DeleteSQL = DeleteSQL + " from " + GetRefDBFieldLink(ResObjectType)[RefDBFieldType.ViewDBObject];
                if (FilterString != null) 
                    if (FilterString.Length > 0) DeleteSQL = DeleteSQL + " "+ParseFilterString(FilterString, GetObjDBFieldLink(ResObjectType));

                var resultTable = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
                // The status string from execSQL is returned as is.
                var rv = CommonTools.execSQL(DeleteSQL, ref resultTable);
                return rv;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// Сохранения информации объекта в базе данных
        /// </summary>
        /// <returns>Сообщение о статусе завершения операции</returns>
        public string SaveDBInfo()
        {
            // Nothing is sent unless the object changed or was flagged for deletion.
            if (!isChanged && WAS_DELETED == 0) return RFIDEnvironment.CommonStatusOK;

            var type = this.GetType();
            var FldTypeList = GetObjFldType(type);
            var ParamList = GetObjDBParamLink(type);
            // An empty procedure name stops the save with a message before any validation runs.
            if (string.IsNullOrEmpty(GetRefDBFieldLink(type)[RefDBFieldType.ModMethod])) return "Метод не определен";
            try
            {
                // CheckSavedInfo is the subclass's validation; false returns "Not Saved" and an
                // exception returns its message.
                if (!CheckSavedInfo()) return "Not Saved";
            }
            catch (Exception e)
            {
                return e.Message;
            }
            var ProcName = GetRefDBFieldLink(type)[RefDBFieldType.ModMethod];

            var Parameters = new System.Collections.Generic.List<SqlParameter>();

            // Only fields that are not null, not DBNull and have a parameter mapping become input
            // parameters, each needing an entry in the type map.
            _FieldsData.Where(item => item.Value!=null).ToList().ForEach(item =>
            {
                if (ParamList.ContainsKey(item.Key))
                {
                    if ((item.Value != null) && (!(item.Value is DBNull)))
                    {
                        Parameters.Add(new SqlParameter
                        {
                            ParameterName = ParamList[item.Key],
                            Value = item.Value,
                            SqlDbType = FldTypeList[item.Key].FldType,
                            Size = FldTypeList[item.Key].Size,
                            Direction = ParameterDirection.Input
                        });
                    }
                }
            } );

            // The procedure hands back the id of the record it processed through this output
            // parameter.
            Parameters.Add(new SqlParameter
                            {
                                ParameterName = "@PROCESSED_GUID",
                                Value = null,
                                SqlDbType = SqlDbType.VarChar,
                                Size = 256,
                                Direction = ParameterDirection.Output
                            } );
                string rv =string.Empty;
                try
                {
                    rv = CommonTools.execSQLProcedure(ProcName, 1000, ref Parameters);
                }
                catch (Exception e)
                {
                    return e.Message;
                }

                if (rv == RFIDEnvironment.CommonStatusOK)
                {
                    try
                    {
                        // Assigning the returned id goes through the GUID setter, which resets
                        // fields if the id differs; a missing or unreadable value is ignored.
                        GUID = Parameters.FirstOrDefault(item=>item.ParameterName == "@PROCESSED_GUID").Value.ToString();
                    }
                    catch { }
                    // Reloads from the database after a successful call and then clears the change
                    // flag.
                    this.GetInfoByGUID();
                    this._isChanged = false;
                }

                // The direct delete runs even if the procedure call returned an error, and its
                // status then replaces rv.
                if (WAS_DELETED == 1)
                {
                    if (!string.IsNullOrWhiteSpace(GUID))
                    {
                        // The delete is parameterised on the column mapped to the property "GUID".
                        rv = CommonTools.execSQL("delete from " + GetRefDBFieldLink(type)[RefDBFieldType.ViewDBObject] +
                                                    " where [" + GetObjDBFieldLink(type)["GUID"] + "] = @GUID",
                                                    new System.Collections.Generic.Dictionary<string, object>() { { "GUID", GUID } });
                        if (rv == RFIDEnvironment.CommonStatusOK)
                        {
                            WAS_DELETED = 0;
                            this._isChanged = false;
                        }
                    }
                }
            return rv;
        }

        /// <summary>
        /// сохранение данных в БД
        /// </summary>
        /// <param name="SaveErrStatus">признак записи ошибок в журнал событий</param>
        /// <param name="SrcProc">источник</param> 
        /// <param name="Module">модуль</param>
        /// <param name="OutputType">тип записи</param>
        public virtual void SaveDBInfo(bool SaveErrStatus, string SrcProc, string Module, System.Diagnostics.EventLogEntryType OutputType)
        {
            // A blank result counts as success, the same as the OK status.
            var ER = SaveDBInfo();
            if ((string.IsNullOrWhiteSpace(ER) ? RFIDEnvironment.CommonStatusOK : ER) == RFIDEnvironment.CommonStatusOK) return;
            // Failures are written to the event log only when the caller asks.
            if (!SaveErrStatus) return;

            // A blank SrcProc falls back to a fixed source name; the entry holds the module name,
            // "Exception:" and the error text on separate lines.
            EventLog.WriteEntry(string.IsNullOrWhiteSpace(SrcProc) ? "MELMEROUserFunction" : SrcProc,
                (string.IsNullOrWhiteSpace(Module) ? "" : Module + Environment.NewLine) + "Exception:" + (string.IsNullOrWhiteSpace(ER) ? "" : Environment.NewLine + ER),
                OutputType);
        }

        /// <summary>
        /// Восстановление информации объекта по GUID
        /// </summary>
        public virtual void GetInfoByGUID()
        {
            // A blank id returns at once and leaves the existing flags and fields as they are.
            if (string.IsNullOrWhiteSpace(GUID)) return;
            
            var type = this.GetType();
            // Stays false unless exactly one row is found.
            _isExistedValue = false;

            var SQL = "SELECT";
            foreach( var Fld in GetObjDBFieldLink(type))
            {
                SQL = SQL + " ["+Fld.Value+"],";
            }
            SQL = SQL.Substring(0, SQL.Length - 1) + " from "
                        +GetRefDBFieldLink(type)[RefDBFieldType.ViewDBObject]+" with (nolock)";

            // The lookup filters on the DBObjectID column with a bound @GUID parameter, while the
            // id itself is read from the column mapped to "GUID".
            SQL = SQL + " where [" + GetRefDBFieldLink(type)[RefDBFieldType.DBObjectID] + "] = @GUID";

            var obj = new List<Dictionary<string, object>>();
            var rv = CommonTools.execSQL(SQL, new Dictionary<string, object>() { { "GUID", GUID } }, ref obj);
            if (rv != RFIDEnvironment.CommonStatusOK)
            {
                // Unlike the other database methods, a failed query here throws.
                throw new Exception(rv);
            }

            // No row, or more than one row, leaves the fields as they were.
            if (obj.Count == 1)
            {
                _isExistedValue = true;
                // Auto-update is switched off while fields are applied, so any GUID assignment
                // made by an override of setObjectInfo or a change handler does not start another
                // load.
                var autoUpdtStatus = autoUpdateEnable;
                autoUpdateEnable = false;
                setObjectInfo(obj[0]);
                autoUpdateEnable = autoUpdtStatus;
            }
            
            // The change flag is cleared even when no row was found, undoing the flags set by the
            // notifications above.
            this._isChanged = false;
        }

        /// <summary>
        /// Удаление информации о текущем объекте из базы данных
        /// </summary>
        /// <returns>Сообщение о статусе завершения операции</returns>
        public virtual string DeleteFromDB()
        {

            // The earlier change flag is kept so it can be restored if the delete throws.
            bool oldChange = _isChanged;
            var type = this.GetType();
            try
            {
                string DeleteSQL = "DELETE ";
                DeleteSQL = DeleteSQL + " from " + GetRefDBFieldLink(type)[RefDBFieldType.ViewDBObject];
                DeleteSQL = DeleteSQL + " where [" + GetRefDBFieldLink(type)[RefDBFieldType.DBObjectID] + "] = @GUID";

                var resultTable = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
                // Setting the flag before the delete stops a later SaveDBInfo from returning
                // early; it is restored only if an exception is thrown.
                _isChanged = true;
                // A null id is sent as "", and the filter uses the DBObjectID column.
                var rv = CommonTools.execSQL(DeleteSQL, new Dictionary<string, object>() { { "GUID", GUID ?? "" } }, ref resultTable);
                return rv;
            }
            catch(Exception e)
            {
                _isChanged = oldChange;
                return e.Message;
            }
        }

        /// <summary>
        /// Удаление информации о текущем объекте из базы данных
        /// </summary>
        /// <param name="SaveErrStatus">признак записи ошибок в журнал событий</param>
        /// <param name="SrcProc">источник</param>
        /// <param name="Module">модуль</param>
        /// <param name="OutputType">тип записи</param>
        public virtual void DeleteFromDB(bool SaveErrStatus, string SrcProc, string Module, System.Diagnostics.EventLogEntryType OutputType)
        {
            // Same handling as the logging SaveDBInfo overload: blank or OK means success, and
            // logging happens only when requested.
            var ER = DeleteFromDB();
            if ((string.IsNullOrWhiteSpace(ER) ? RFIDEnvironment.CommonStatusOK : ER) == RFIDEnvironment.CommonStatusOK) return;
            if (!SaveErrStatus) return;
 
            EventLog.WriteEntry(string.IsNullOrWhiteSpace(SrcProc) ? "MELMEROUserFunction" : SrcProc,
                (string.IsNullOrWhiteSpace(Module) ? "" : Module + Environment.NewLine) + "Exception:" + (string.IsNullOrWhiteSpace(ER) ? "" : Environment.NewLine + ER),
                OutputType);
        }

        /// <summary>
        /// преобразование в строку с выводом полей базы данных
        /// </summary>
        /// <returns>строка</returns>
        public override string ToString()
        {
            var retStr = "";
            object val = null;

            // Only public properties whose names are keys of the property-to-column map are
            // printed.
            var typeInstFields = this.GetType().GetProperties();
            var PropertyConfigFlds = GetObjDBFieldLink(this.GetType());

            foreach (var curField in typeInstFields)
            {
                if (curField == null) continue;
                if (!PropertyConfigFlds.ContainsKey(curField.Name)) continue;
                val = curField.GetValue(this, null);
                // Null and DBNull values are skipped, so unset fields do not appear in the output.
                if (val == null) continue;
                if (val.GetType() == typeof(System.DBNull)) continue;
                // Each printed property gets its own "Name : value" line.
                retStr = retStr + curField.Name + @" : " + val.ToString() + Environment.NewLine;
            }
            return retStr;
        }

        /// <summary>
        /// событие, сообщающее об изменениях
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
 
       /// <summary>
        /// уведомляет об изменении полей
        /// </summary>
        /// <param name="property">поле</param>
        protected void NotifyChanged(string property)
        {
            // The object is marked changed only when a handler is attached; SetFieldValue sets the
            // flag itself, so its changes do not depend on this.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
                this._isChanged = true;
            }
        }

        /// <summary>
        /// внутреннее приведение данных к запрошенному типу
        /// </summary>
        /// <param name="FldName"></param>
        /// <returns></returns>
        private object GetField(string FldName)
        {
            // A blank name or a column that is not present gives null.
            if (string.IsNullOrWhiteSpace(FldName)) return null;
            object res = null;
            try
            {
                _FieldsData.TryGetValue(FldName, out res);
            }
            catch { }
            return res;
        }

        /// <summary>
        /// приведение данных к типу (строка)
        /// </summary>
        /// <param name="FldName">имя поля</param>
        /// <returns>значение</returns>
        protected string GetStringField(string FldName)
        {
            // Null and DBNull both become null, and any conversion failure is also turned into
            // null.
            try
            {
                object obj = GetField(FldName);
                if (obj == null) return null;
                if (obj is DBNull) return null;
                return Convert.ToString(obj);
            }
            catch { return null; }
        }

        /// <summary>
        /// приведение данных к типу (целое)
        /// </summary>
        /// <param name="FldName">имя поля</param>
        /// <returns>значение</returns>
        protected int? GetNullIntField(string FldName)
        {
            try
            {
                object obj = GetField(FldName);
                if (obj == null) return null;
                if (obj is DBNull) return null;
                // Convert.ToInt32 rounds fractional values to the nearest even integer, so 2.5
                // gives 2, and strings are parsed; overflow or a bad format gives null.
                return Convert.ToInt32(obj);
            }
            catch { return null; }
        }

        /// <summary>
        /// приведение данных к типу (дата и время )
        /// </summary>
        /// <param name="FldName">имя поля</param>
        /// <returns>значение</returns>
        protected DateTime? GetNullDTimeField(string FldName)
        {
            try
            {
                object obj = GetField(FldName);
                if (obj == null) return null;
                if (obj is DBNull) return null;
                // Strings are parsed with the current culture; values that cannot be converted
                // give null.
                return Convert.ToDateTime(obj);
            }
            catch { return null; }
        }

        /// <summary>
        /// приведение данных к типу (дробное число 10:5)
        /// </summary>
        /// <param name="FldName">имя поля</param>
        /// <returns>значение</returns>
        protected decimal? GetNullDecimalField(string FldName)
        {
            try
            {
                object obj = GetField(FldName);
                if (obj == null) return null;
                if (obj is DBNull) return null;
                // Values that cannot be converted, or that do not fit a decimal, give null.
                return Convert.ToDecimal(obj);
            }
            catch { return null; }
        }

        /// <summary>
        /// приведение данных к типу (массив байт)
        /// </summary>
        /// <param name="FldName">имя поля</param>
        /// <returns>значение</returns>
        protected byte[] GetByteArrayField(string FldName)
        {
            try
            {
                object obj = GetField(FldName);
                if (obj == null) return null;
                if (obj is DBNull) return null;
                // This is a plain cast, so any value that is not a byte array gives null.
                return (byte[])obj;
            }
            catch { return null; }
        }

        /// <summary>
        /// изменить значение поля
        /// </summary>
        /// <param name="FldName">имя поля</param>
        /// <param name="FldValue">значение</param>
        /// <param name="NotifyName">отображаемое имя</param>
        public void SetFieldValue(string FldName, object FldValue, string NotifyName = null)
        {
            // A blank column name is ignored.
            if (string.IsNullOrWhiteSpace(FldName)) return;
            object OldValue = null;
            
            try
            {
                bool NewData = false;
                if (_FieldsData.ContainsKey(FldName))
                {
                    _FieldsData.TryGetValue(FldName, out OldValue);
                    // Byte arrays always count as new, because ToString on an array gives its type
                    // name and could not show a change in content.
                    if (FldValue is byte[])
                    {
                        NewData = true;
                    }
                    else
                    {
                        // Other values are compared by their text, so null equals "" and the int 1
                        // equals "1"; in those cases nothing is stored and no notification is
                        // raised.
                        if ((OldValue == null ? "" : OldValue.ToString()) != (FldValue == null ? "" : FldValue.ToString()))
                        {
                            NewData = true;
                        }
                    }
                }
                else
                {
                    // A column not yet present is always added.
                    NewData = true;
                }

                if (NewData)
                {
                    _FieldsData.AddOrUpdate(FldName, FldValue, (string exKey, object exVal) => { return FldValue; });
                    // The flag is set directly, so the change is saved even when no one is
                    // listening for PropertyChanged.
                    this._isChanged = true;
                    // The notification uses NotifyName, usually the property name, rather than the
                    // column name, and is skipped when that name is blank.
                    if (!string.IsNullOrWhiteSpace(NotifyName)) NotifyChanged(NotifyName);
                }
            }
            catch { }
        }
    }
    
}
