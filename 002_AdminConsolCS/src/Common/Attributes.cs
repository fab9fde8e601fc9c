using System;

namespace AdminConsolCS.Common
{
    /// <summary>
    /// Значения, которые перечисления типов ридеров и служб несут в атрибутах: журнал событий и
    /// раздел настроек службы, порты по умолчанию, число антенн и вид файла настроек ридера
    /// </summary>
    public abstract class ValueAttribute : Attribute
    {
        protected ValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }

    public class JournalNameAttribute : ValueAttribute { public JournalNameAttribute(string value) : base(value) { } }

    public class SectionNameAttribute : ValueAttribute { public SectionNameAttribute(string value) : base(value) { } }

    public class ReaderDefaultPortAttribute : ValueAttribute { public ReaderDefaultPortAttribute(string value) : base(value) { } }

    public class ReaderAntNumAttribute : ValueAttribute { public ReaderAntNumAttribute(string value) : base(value) { } }

    public class ReaderRxAntNumAttribute : ValueAttribute { public ReaderRxAntNumAttribute(string value) : base(value) { } }

    public class ReaderConifgFileTypeAttribute : ValueAttribute { public ReaderConifgFileTypeAttribute(string value) : base(value) { } }
}
