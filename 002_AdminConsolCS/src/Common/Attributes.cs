using System;
using System.Collections.Generic;
using System.Linq;

namespace AdminConsolCS.Common
{
    /// <summary>
    /// Значения, которые перечисления типов ридеров и служб несут в атрибутах: журнал событий и
    /// раздел настроек службы, число антенн и вид файла настроек ридера. Helpers.GetAttribute
    /// создает атрибут конструктором без параметров для значения перечисления без атрибута.
    /// </summary>
    public abstract class ValueAttribute : Attribute
    {
        protected ValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }

    public class JournalNameAttribute : ValueAttribute
    {
        public JournalNameAttribute() : base("") { }

        public JournalNameAttribute(string value) : base(value) { }
    }

    public class SectionNameAttribute : ValueAttribute
    {
        public SectionNameAttribute() : base("") { }

        public SectionNameAttribute(string value) : base(value) { }
    }

    public class ReaderAntNumAttribute : ValueAttribute
    {
        public ReaderAntNumAttribute() : base("") { }

        public ReaderAntNumAttribute(string value) : base(value) { }
    }

    public class ReaderRxAntNumAttribute : ValueAttribute
    {
        public ReaderRxAntNumAttribute() : base("") { }

        public ReaderRxAntNumAttribute(string value) : base(value) { }
    }

    public class ReaderConifgFileTypeAttribute : ValueAttribute
    {
        public ReaderConifgFileTypeAttribute() : base("") { }

        public ReaderConifgFileTypeAttribute(string value) : base(value) { }
    }

    /// <summary>
    /// Порты ридера по умолчанию для каждого вида подключения, "tcp:4333;com:-1"; -1 - порта нет
    /// </summary>
    public class ReaderDefaultPortAttribute : Attribute
    {
        public ReaderDefaultPortAttribute() : this("tcp:-1;com:-1") { }

        public ReaderDefaultPortAttribute(string value)
        {
            Value = value.Split(';').Select(item => item.Split(':'))
                .ToDictionary(item => (ReaderConnectType)Enum.Parse(typeof(ReaderConnectType), item[0], true), item => int.Parse(item[1]));
        }

        public Dictionary<ReaderConnectType, int> Value { get; private set; }
    }
}
