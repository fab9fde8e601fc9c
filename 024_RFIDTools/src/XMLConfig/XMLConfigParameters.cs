using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.CodeDom.Compiler;
using System.Xml.Schema;
using System.Xml.XPath;

namespace RFIDTools.XMLConfig
{
    /// <summary>
    /// Класс работы с файлом конфигурации XML (MELMERO). В качестве ROOT-элемента используется MELMEROConfig 
    /// </summary>
    public class XMLConfigParameters
    {
        /// <summary>
        /// Объект MELMEROConfig - ROOT-элемент Xml-файла 
        /// </summary>
        public MELMEROConfig ConfigurationObject { get; set; }
        /// <summary>
        /// Полное имя Xml-файла (если предназначен для сериализации/десериализации), в противном случае может содержать любое удобное имя для идентификации объекта (в случае работы с объектом Xml в памяти) 
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// Конструктор по умолчанию - инициализирует объекты пустым MELMEROConfig 
        /// </summary>
        public XMLConfigParameters()
        {
            ConfigurationObject = new MELMEROConfig();
            FileName = null;
        }
        /// <summary>
        /// Конструктор с десериализацией из Xml-текста 
        /// </summary>
        /// <param name="XMLSource">Текст Xml-файла MELMERO</param>
        public XMLConfigParameters(string XMLSource)
        {
            ConfigurationObject = null;
            string status = "";
            if (String.IsNullOrWhiteSpace(XMLSource))
            {
                ConfigurationObject = new MELMEROConfig();
                return;
            }
            ConfigurationObject = Deserialize(XMLSource, out status);
            if (ConfigurationObject == null)
            {
                ConfigurationObject = new MELMEROConfig();
                if (!String.IsNullOrWhiteSpace(status))
                    throw new Exception((String.IsNullOrWhiteSpace(status) ? "" : (status + Environment.NewLine + Environment.NewLine)) + "Deserialize as \"MELMEROConfig\" Exception:" + Environment.NewLine + status);
            }
        }
        /// <summary>
        /// Конструктор с десериализацией из файла Xml 
        /// </summary>
        /// <param name="XMLSource">Имя катологов для чтения Xml-файла</param>
        public XMLConfigParameters(FileInfo XMLSource)
        {
            ConfigurationObject = null;
            string status = "";
            if (XMLSource == null)
                return;
            FileName = XMLSource.FullName;
            try
            {
                FileStream fs = XMLSource.Open(FileMode.Open, FileAccess.Read);
                ConfigurationObject = Deserialize(fs, out status);
                fs.Close();
            }
            catch (Exception ex)
            {
                status = ex.Message + (ex.InnerException == null ? "" : Environment.NewLine + ex.InnerException.Message) + (ex.StackTrace == null ? "" : Environment.NewLine + "StackTrace:" + Environment.NewLine + ex.StackTrace);
            }
            if (ConfigurationObject == null)
            {
                ConfigurationObject = new MELMEROConfig();
                if (!String.IsNullOrWhiteSpace(status))
                    throw new Exception((String.IsNullOrWhiteSpace(status) ? "" : (status + Environment.NewLine + Environment.NewLine)) + "Deserialize as \"MELMEROConfig\" Exception:" + Environment.NewLine + status);
            }
        }
        /// <summary>
        /// Десериализация из Xml-текста в объект MELMEROConfig 
        /// </summary>
        /// <param name="XMLSource">Xml-текста</param>
        /// <param name="Status">Текст ошибки или пустая строка</param>
        /// <returns>Объект MELMEROConfig или null</returns>
        public static MELMEROConfig Deserialize(string XMLSource, out string Status)
        {
            Status = "";
            MELMEROConfig ret = null;
            if (String.IsNullOrWhiteSpace(XMLSource))
            {
                Status = "Данные отсутсвуют";
                return ret;
            }
            MemoryStream ms = null;
            try
            {
                ms = new MemoryStream();
                StreamWriter sw = new StreamWriter(ms);
                sw.Write(XMLSource);
                sw.Flush();
                ms.Position = 0;
            }
            catch (Exception ex)
            {
                Status = ex.Message + (ex.InnerException == null ? "" : Environment.NewLine + ex.InnerException.Message) + (ex.StackTrace == null ? "" : Environment.NewLine + "StackTrace:" + Environment.NewLine + ex.StackTrace);
                return null;
            }
            ret = Deserialize(ms, out Status);
            try
            {
                ms.Close();
            }
            catch
            {
            }
            return ret;
        }
        /// <summary>
        /// Десериализация из потока данных (Stream) в объект MELMEROConfig 
        /// </summary>
        /// <param name="XMLSource">Поток данных</param>
        /// <param name="Status">Текст ошибки или пустая строка</param>
        /// <returns>Объект MELMEROConfig или null</returns>
        public static MELMEROConfig Deserialize(Stream XMLSource, out string Status)
        {
            Status = "";
            object ret = null;
            if (XMLSource == null)
            {
                Status = "Данные отсутсвуют";
                return ret as MELMEROConfig;
            }
            XmlSerializer xs = new XmlSerializer(typeof(MELMEROConfig));
            try
            {
                if (XMLSource.CanRead)
                {
                    XMLSource.Position = 0;
                    XmlReaderSettings readerSettings = new XmlReaderSettings
                                                           {
                                                               DtdProcessing = DtdProcessing.Ignore,
                                                               XmlResolver = null
                                                           };
                    using (XmlReader reader = XmlReader.Create(XMLSource, readerSettings))
                    {
                        ret = xs.Deserialize(reader);
                    }
                }
                else
                {
                    Status = "Не удалось прочитать данные";
                    return ret as MELMEROConfig;
                }
            }
            catch (Exception ex)
            {
                Status = ex.Message + (ex.InnerException == null ? "" : Environment.NewLine + ex.InnerException.Message) + (ex.StackTrace == null ? "" : Environment.NewLine + "StackTrace:" + Environment.NewLine + ex.StackTrace);
                return null;
            }
            return ret as MELMEROConfig;
        }
        /// <summary>
        /// Сериализация объекта MELMEROConfig в текстовую Xml-строку 
        /// </summary>
        /// <returns>Xml-текст</returns>
        public string Serialize()
        {
            string ret = string.Empty;
            if (ConfigurationObject == null)
                return "";
            try
            {
                var xs = new XmlSerializer(ConfigurationObject.GetType());
                var settings = new XmlWriterSettings
                                   {
                                       Encoding = System.Text.Encoding.UTF8,
                                       Indent = true,
                                       IndentChars = "\t",
                                       NewLineChars = Environment.NewLine,
                                       ConformanceLevel = ConformanceLevel.Document
                                   };
                using (var sww = new StringWriterUtf8())
                {

                    var writer = XmlWriter.Create(sww, settings);
                    try
                    {
                        xs.Serialize(writer, ConfigurationObject, new XmlSerializerNamespaces());
                    }
                    catch
                    {
                        writer.Close();
                        throw;
                    }
                    writer.Close();
                    ret = sww.ToString();
                }
                return ret;
            }
            catch
            {
                return ret;
            }
        }
        /// <summary>
        /// Сериализация объекта MELMEROConfig в файл
        /// </summary>
        /// <param name="FileOutput">Информация о выходном файле</param>
        /// <returns>Результат успешного выполнения операции</returns>
        public bool Serialize(FileInfo FileOutput)
        {
            bool ret = ConfigurationObject != null;
            if (!ret)
                ret = false;
            else if (FileOutput == null)
                ret = false;
            else
            {
                try
                {
                    var xs = new XmlSerializer(ConfigurationObject.GetType());
                    var settings = new XmlWriterSettings
                                       {
                                           Encoding = System.Text.Encoding.UTF8,
                                           Indent = true,
                                           IndentChars = "\t",
                                           NewLineChars = Environment.NewLine,
                                           ConformanceLevel = ConformanceLevel.Document
                                       } ;
                    var writer = XmlWriter.Create(FileOutput.FullName, settings);
                    try
                    {
                        xs.Serialize(writer, ConfigurationObject, new XmlSerializerNamespaces());
                    }
                    catch
                    {
                        writer.Close();
                        throw;
                    }
                    writer.Close();
                    ret = true;
                }
                catch
                {
                    ret = false;
                }
            }
            return ret;
        }
        /// <summary>
        /// Сохранить объект MELMEROConfig в файл 
        /// </summary>
        public void Save()
        {
            if (String.IsNullOrWhiteSpace(FileName))
                return;
            if (ConfigurationObject == null)
                return;
            FileInfo fi = new FileInfo(FileName);
            Serialize(fi);
        }
        /// <summary>
        /// Получить ссылки на объекты по указанному пути (ROOT-соответствует корневому объекту, TagHierachy - Иерархия объекста параметров) 
        /// </summary>
        /// <param name="root">Объект TagParameter ROOT</param>
        /// <param name="TagHierarchy">Иерархия объекста параметров</param>
        /// <returns></returns>
        public List<object> GetItems(TagParameter root, List<string> TagHierarchy)
        {
            List<object> ret = new List<object>();
            List<object> ReturnValue = new List<object>();
            if (ConfigurationObject == null)
                return ret;
            if (ConfigurationObject.Parameter == null)
                return ret;

            if (root != null)
            {
                if (root.Items != null)
                    ret.AddRange(root.Items.ToList());
            }
            else
            {
                if (ConfigurationObject.Parameter != null)
                    ret.AddRange(ConfigurationObject.Parameter.ToList());
            }

            if (ret.Count == 0)
                return ret;

            if (TagHierarchy == null)
                return ret;
            if (TagHierarchy.Count == 0)
                return ret;

            List<string> TestList = new List<string>();

            bool findParam = false;
            // Цикл разбора иерархии TagHierarchy. Выполняется, пока не найден последний названием параметра 
            for (int i = 0; i < TagHierarchy.Count; i++)
            {
                findParam = false;
                foreach (object item in ret)
                {
                    if (item == null)
                        continue;
                    if (item is TagParameter)
                    {
                        if ((item as TagParameter).Name != TagHierarchy[i])
                            continue;
                        if ((item as TagParameter).ActiveSpecified)
                            if (!(item as TagParameter).Active)
                                continue;

                        // Если нашли соответсвие и его есть еще элементы, то обнуляем итоговый список и повторяем цикл 
                        if ((item as TagParameter).Items != null)
                        {
                            ret = (item as TagParameter).Items.AsEnumerable().ToList<object>();
                            findParam = true;
                        }
                        else
                        {
                            ret = new List<object>();
                            findParam = true;
                        }
                    }
                    else
                    {
                        if ((item as ValueParameter).Name != TagHierarchy[i])
                            continue;
                        if (item is ValueParameter)
                            if ((item as ValueParameter).ActiveSpecified)
                                if (!(item as ValueParameter).Active)
                                    continue;
                        findParam = true;

                    }
                    if (findParam)
                    {
                        if (i == TagHierarchy.Count - 1)
                        {
                            ReturnValue.Add(item);
                            findParam = true;
                        }
                    }
                }
                if (!findParam)
                {
                    break;
                }
            }
            return ReturnValue;
        }
        /// <summary>
        /// Получить ссылки на объекты TagParameter по указанному пути (ROOT-соответствует корневому объекту, TagHierachy - Иерархия объекста параметров) 
        /// </summary>
        /// <param name="root">Объект TagParameter ROOT</param>
        /// <param name="TagHierarchy">Иерархия объекста параметров</param>
        /// <returns></returns>
        public List<TagParameter> GetParameters(TagParameter root, List<string> TagHierarchy)
        {
            List<TagParameter> ret = new List<TagParameter>();
            List<object> retObject = this.GetItems(root, TagHierarchy);
            if (retObject.Count == 0)
                return ret;

            foreach (object item in retObject)
            {
                if (item == null)
                    continue;
                else if (item is TagParameter)
                    ret.Add(item as TagParameter);
            }
            return ret;
        }
        /// <summary>
        /// Получить ссылки на объекты ValueParameter по указанному пути (ROOT-соответствует корневому объекту, TagHierachy - Иерархия объекста параметров) 
        /// </summary>
        /// <param name="root">Объект TagParameter ROOT</param>
        /// <param name="TagHierarchy">Иерархия объекста параметров</param>
        /// <returns></returns>
        public List<ValueParameter> GetValues(TagParameter root, List<string> TagHierarchy)
        {
            List<ValueParameter> ret = new List<ValueParameter>();
            List<object> retObject = this.GetItems(root, TagHierarchy);
            if (retObject.Count == 0)
                return ret;

            foreach (object item in retObject)
            {
                if (item == null)
                    continue;
                else if (item is ValueParameter)
                    ret.Add(item as ValueParameter);
            }
            return ret;
        }
        /// <summary>
        /// Установить значение указанного объекта. Если его нет - создаются необходимые объекты TagParameter от ROOT до присвоения значения включимельно 
        /// </summary>
        /// <param name="TagHierarchy">Иерархия объектов для создания пути или изменения значения</param>
        /// <param name="ValParam">Новое значение или параметр для установки в TagParam или ROOT</param>
        /// <param name="IsSingle">Признак уникальности добавляемого параметра. Если он истинен, то в TagParameter никогда не будут два одинаковых параметра - предыдущий параметр(ы) перед добавлением - будут удалены</param>
        public void SetValue(List<string> TagHierarchy, ValueParameter ValParam, bool IsSingle)
        {
            TagParameter TempRoot = null;
            List<object> TempItemList = null;
            List<TagParameter> TempRootList = null;

            if (TagHierarchy == null)
                return;
            if (TagHierarchy.Count == 0)
                return;

            for (int i = 0; i < TagHierarchy.Count; i++)
            {
                List<string> param = Enumerable.Range(i, 1).Select(item => TagHierarchy[item]).ToList<string>();
                TagParameter temp = this.GetParameters(TempRoot, param).FirstOrDefault(param2 => param2.Name == TagHierarchy[i]);
                if (temp == null)
                {
                    temp = new TagParameter();
                    temp.Name = TagHierarchy[i];
                    if (TempRoot == null)
                    {
                        if (ConfigurationObject.Parameter == null)
                            ConfigurationObject.Parameter = new TagParameter[] { };
                        TempRootList = ConfigurationObject.Parameter.ToList<TagParameter>();
                        TempRootList.Add(temp);
                        ConfigurationObject.Parameter = TempRootList.ToArray();
                    }
                    else
                    {
                        if (TempRoot.Items == null)
                            TempRoot.Items = new object[] { };
                        TempItemList = TempRoot.Items.ToList<object>();
                        TempItemList.Add(temp);
                        TempRoot.Items = TempItemList.ToArray();
                    }
                }
                TempRoot = temp;
            }
            // Записали TagParameter (если он отсутсвовал)
            // Далее делаем запись значения (или нового TagParameter): 
            if (TempRoot != null)
            {
                if (TempRoot.Items == null)
                    TempItemList = new List<object>();
                else
                    TempItemList = TempRoot.Items.ToList<object>();
                if (IsSingle == true)
                {
                    bool bFind = true;
                    while (bFind)
                    {
                        bFind = false;
                        foreach (object item in TempItemList)
                        {
                            if (item is ValueParameter)
                            {
                                if ((item as ValueParameter).Name == ValParam.Name)
                                {
                                    TempItemList.Remove(item);
                                    bFind = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                TempItemList.Add(ValParam);
                TempRoot.Items = TempItemList.ToArray();
            }
        }
        /// <summary>
        /// Получить ссылку на объект ValueParameter по указанному пути (ROOT-соответствует корневому объекту, TagHierachy - Иерархия объекста параметров) 
        /// </summary>
        /// <param name="root">Объект TagParameter ROOT</param>
        /// <param name="FullPath">Иерархия объекста параметров</param>
        /// <returns></returns>
        private ValueParameter GetSingleValue(TagParameter root, List<string> FullPath)
        {
            ValueParameter ret = null;
            if (FullPath == null)
                return ret;
            if (FullPath.Count == 0)
                return ret;
            List<ValueParameter> list = GetValues(root, FullPath);
            if (list.Count == 0)
                return ret;
            ret = list.FirstOrDefault<ValueParameter>(item => item.Name == FullPath[FullPath.Count - 1]);
            return ret;
        }
        /// <summary>
        /// Получить значение объекта ValueParameter по указанному пути как строку (ROOT-соответствует корневому объекту, TagHierachy - Иерархия объекста параметров) 
        /// </summary>
        /// <param name="root">Объект TagParameter ROOT</param>
        /// <param name="FullPath">Иерархия объекста параметров</param>
        /// <param name="Default">Значение по умолчанию, если объект не определен или ошибка преобразования</param>
        /// <returns></returns>
        public string GetSingleValue(TagParameter root, List<string> FullPath, string Default)
        {
            ValueParameter value = this.GetSingleValue(root, FullPath);
            if (value == null)
                return Default;
            return value.Value;
        }
        /// <summary>
        /// Получить значение объекта ValueParameter по указанному пути как булево значение (ROOT-соответствует корневому объекту, TagHierachy - Иерархия объекста параметров) 
        /// </summary>
        /// <param name="root">Объект TagParameter ROOT</param>
        /// <param name="FullPath">Иерархия объекста параметров</param>
        /// <param name="Default">Значение по умолчанию, если объект не определен или ошибка преобразования</param>
        /// <returns></returns>
        public bool GetSingleValue(TagParameter root, List<string> FullPath, bool Default)
        {
            ValueParameter value = this.GetSingleValue(root, FullPath);
            bool ret = (value != null);
            if (!ret)
                ret = Default;
            else
            {
                try
                {
                    ret = Convert.ToBoolean(value.Value);
                }
                catch
                {
                    ret = Default;
                }
            }
            return ret;
        }
        /// <summary>
        /// Получить значение объекта ValueParameter по указанному пути как целочисленное (ROOT-соответствует корневому объекту, TagHierachy - Иерархия объекста параметров) 
        /// </summary>
        /// <param name="root">Объект TagParameter ROOT</param>
        /// <param name="FullPath">Иерархия объекста параметров</param>
        /// <param name="Default">Значение по умолчанию, если объект не определен или ошибка преобразования</param>
        /// <returns></returns>
        public int GetSingleValue(TagParameter root, List<string> FullPath, int Default)
        {
            ValueParameter value = this.GetSingleValue(root, FullPath);
            int ret;
            if (value == null)
                ret = Default;
            else
            {
                try
                {
                    ret = Convert.ToInt32(value.Value);
                }
                catch
                {
                    ret = Default;
                }
            }
            return ret;
        }
        /// <summary>
        /// Получить значение объекта ValueParameter по указанному пути как десятичное целое (ROOT-соответствует корневому объекту, TagHierachy - Иерархия объекста параметров) 
        /// </summary>
        /// <param name="root">Объект TagParameter ROOT</param>
        /// <param name="FullPath">Иерархия объекста параметров</param>
        /// <param name="Default">Значение по умолчанию, если объект не определен или ошибка преобразования</param>
        /// <returns></returns>
        public decimal GetSingleValue(TagParameter root, List<string> FullPath, decimal Default)
        {
            ValueParameter value = this.GetSingleValue(root, FullPath);
            decimal ret;
            if (value == null)
                ret = Default;
            else
            {
                try
                {
                    ret = Convert.ToDecimal(value.Value);
                }
                catch
                {
                    ret = Default;
                }
            }
            return ret;
        }
        /// <summary>
        /// Очистить объект MELMEROConfig - объект инициализируется новым объектом MELMEROConfig, что равноценно соответствует пустому элементу в Xml 
        /// </summary>
        public void ClearConfigurationObject()
        {
            ConfigurationObject = new MELMEROConfig();
        }
        /// <summary>
        /// Класс для корректного формирования строки Xml в кодировке UTF8 
        /// </summary>
        protected class StringWriterUtf8 : StringWriter
        {
            /// <summary>
            /// Перегрузка свойства Encoding для кодировки UTF8 
            /// </summary>
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        }
    }
    /// <summary>
    /// Объекты для работы с файлом Xml для MELMERO. ПРЕДВАРИТЕЛЬНО создан с помощью утилиты XSD, а потом уже отредактирован вручную
    /// </summary>
    [GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class MELMEROConfig : System.ComponentModel.INotifyPropertyChanged
    {

        private TagParameter[] parameterField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Parameter")]
        public TagParameter[] Parameter
        {
            get
            {
                return this.parameterField;
            }
            set
            {
                this.parameterField = value;
                this.OnPropertyChanged("Parameter");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }


    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TagParameter : IParameter, System.ComponentModel.INotifyPropertyChanged
    {

        private object[] itemsField;

        private string nameField;

        private string descriptionField;

        private bool activeField;

        private bool activeFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Parameter", typeof(TagParameter))]
        [System.Xml.Serialization.XmlElementAttribute("Value", typeof(ValueParameter))]
        public object[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
                this.OnPropertyChanged("Items");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("Active")]
        public bool Active
        {
            get
            {
                return this.activeField;
            }
            set
            {
                this.activeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActiveSpecified
        {
            get
            {
                return this.activeFieldSpecified;
            }
            set
            {
                this.activeFieldSpecified = value;
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ValueParameter : IParameter
    {

        private string nameField;

        private string valueField;

        private string descriptionField;

        private bool activeField;

        private bool activeFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("Active")]
        public bool Active
        {
            get
            {
                return this.activeField;
            }
            set
            {
                this.activeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActiveSpecified
        {
            get
            {
                return this.activeFieldSpecified;
            }
            set
            {
                this.activeFieldSpecified = value;
            }
        }
    }
}
