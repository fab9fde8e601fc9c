// Enumerations of the exchange XML schema (http://www.melmero.ru/xsd); XmlEnum gives the text the
// XML carries where it differs from the member name. EmunSerializer maps the same text for the
// data-contract form.
namespace RFIDTools.SerializedObjects
{
    /// <summary>
    /// Without an XmlEnum attribute XmlSerializer writes the member name itself, so renaming a
    /// member such as Команда changes the XML text.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.melmero.ru/xsd")]
    public enum ВидыДокументов
    {
        Команда,
        Справочник,
        Документ,
        Инвентаризация,
        [System.Xml.Serialization.XmlEnumAttribute("Карточка ОС")]
        КарточкаОС,
        Событие,
        [System.Xml.Serialization.XmlEnumAttribute("Статус выполнения")]
        Статусвыполнения,
        Предупреждение,
        УправлениеРFID
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.melmero.ru/xsd")]
    public enum КлассДокумента
    {
        Зачисление,
        Списание,
        Перемещение,
        Инвентаризация,
        Декларация
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.melmero.ru/xsd")]
    public enum ТипПроводки
    {
        Обычный,
        Сторно
    }

    /// <summary>
    /// Holds the first five states of DocumentStatus in upper case; DocumentStatus also has Deleted
    /// and RFIDInput, which have no member here, so a mapping between the two must handle them.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.melmero.ru/xsd")]
    public enum СтатусДокумента
    {
        NEW,
        DRAFT,
        FILLED,
        VERIFIED,
        CLOSED
    }

    /// <summary>
    /// The XML values +1 and -1 are not valid identifiers, so the member names carry no meaning of
    /// their own; ExchangeExample prints an operation through EmunSerializer.GetOperationTypeName
    /// instead of the member name.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.melmero.ru/xsd")]
    public enum ТипОперации
    {
        [System.Xml.Serialization.XmlEnumAttribute("+1")]
        Item1,
        [System.Xml.Serialization.XmlEnumAttribute("-1")]
        Item11
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.melmero.ru/xsd")]
    public enum СтатусОУ
    {
        NEW,
        FOUND,
        NOTFOUND,
        FOUNDOTHERPLACE,
        INTERNAL,
        NOTREGISTERED,
        ERROR
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.melmero.ru/xsd")]
    public enum Направление
    {
        ND,
        IN,
        OUT
    }
}
