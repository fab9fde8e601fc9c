/*
 * Converts enum values to and from their text forms, and DateTime values to and from one fixed
 * text pattern. Each ...ByName method trims its input, needs an exact, case-sensitive match, and
 * falls back to one default member for null, blank or unknown text. The matching ...Name method is
 * its inverse and returns that same default text for any member it does not list. All members are
 * static and share no state, so calls can be made in any order.
 */
#pragma warning disable 1591

namespace RFIDTools.SerializedObjects {
    using System;
    using System.Globalization;

    /// <summary>
    /// Pairs one text-to-enum method with one enum-to-text method for each enum. Text that
    /// round-trips through a pair comes back unchanged only if it is one of the listed names.
    /// </summary>
    public class EmunSerializer {
        /// <summary>
        /// "Команда" has no case of its own: it reaches ВидыДокументов.Команда through the default
        /// branch, as do null, blank or misspelt input.
        /// </summary>
        public static ВидыДокументов GetDocumentKindByName(string documentKind) {
            if (string.IsNullOrWhiteSpace(documentKind))
                return ВидыДокументов.Команда;

            // Trimming lets " Документ " match "Документ". The switch compares ordinally, so
            // "документ" in a different case falls to the default.
            switch (documentKind.Trim()) {
                case "Справочник": return ВидыДокументов.Справочник;
                case "Документ": return ВидыДокументов.Документ;
                case "Инвентаризация": return ВидыДокументов.Инвентаризация;
                // The text contains a space, but the member name has none, so the text cannot be
                // derived from the enum member name.
                case "Карточка ОС": return ВидыДокументов.КарточкаОС;
                case "Событие": return ВидыДокументов.Событие;
                case "Статус выполнения": return ВидыДокументов.Статусвыполнения;
                case "Предупреждение": return ВидыДокументов.Предупреждение;
                default: return ВидыДокументов.Команда;
            }
        }

        /// <summary>
        /// The default branch also catches any integer cast to the enum that has no named case, and
        /// returns "Команда" for it.
        /// </summary>
        public static string GetDocumentKindName(ВидыДокументов documentKind) {
            switch (documentKind) {
                case ВидыДокументов.Справочник: return "Справочник";
                case ВидыДокументов.Документ: return "Документ";
                case ВидыДокументов.Инвентаризация: return "Инвентаризация";
                case ВидыДокументов.КарточкаОС: return "Карточка ОС";
                case ВидыДокументов.Событие: return "Событие";
                case ВидыДокументов.Статусвыполнения: return "Статус выполнения";
                case ВидыДокументов.Предупреждение: return "Предупреждение";
                default: return "Команда";
            }
        }

        /// <summary>
        /// Null, blank and unknown text all map to КлассДокумента.Зачисление, the same member the
        /// inverse method uses as its default.
        /// </summary>
        public static КлассДокумента GetDocumentClassByName(string documentClass) {
            if (string.IsNullOrWhiteSpace(documentClass))
                return КлассДокумента.Зачисление;

            switch (documentClass.Trim()) {
                case "Списание": return КлассДокумента.Списание;
                case "Перемещение": return КлассДокумента.Перемещение;
                case "Инвентаризация": return КлассДокумента.Инвентаризация;
                case "Декларация": return КлассДокумента.Декларация;
                default: return КлассДокумента.Зачисление;
            }
        }

        public static string GetDocumentClassName(КлассДокумента documentClass) {
            switch (documentClass) {
                case КлассДокумента.Списание: return "Списание";
                case КлассДокумента.Перемещение: return "Перемещение";
                case КлассДокумента.Инвентаризация: return "Инвентаризация";
                case КлассДокумента.Декларация: return "Декларация";
                default: return "Зачисление";
            }
        }

        /// <summary>
        /// Only "Сторно" is recognised. Every other string, including "Обычный", takes the default
        /// branch to ТипПроводки.Обычный.
        /// </summary>
        public static ТипПроводки GetTransactionTypeByName(string transactionType) {
            if (string.IsNullOrWhiteSpace(transactionType))
                return ТипПроводки.Обычный;

            switch (transactionType.Trim()) {
                case "Сторно": return ТипПроводки.Сторно;
                default: return ТипПроводки.Обычный;
            }
        }

        public static string GetTransactionTypeName(ТипПроводки transactionType) {
            switch (transactionType) {
                case ТипПроводки.Сторно: return "Сторно";
                default: return "Обычный";
            }
        }

        /// <summary>
        /// Status text is matched in upper case only. For example, "draft" does not match and
        /// yields СтатусДокумента.NEW.
        /// </summary>
        public static СтатусДокумента GetDocumentStatusByName(string documentStatus) {
            if (string.IsNullOrWhiteSpace(documentStatus))
                return СтатусДокумента.NEW;

            switch (documentStatus.Trim()) {
                case "DRAFT": return СтатусДокумента.DRAFT;
                case "FILLED": return СтатусДокумента.FILLED;
                case "VERIFIED": return СтатусДокумента.VERIFIED;
                case "CLOSED": return СтатусДокумента.CLOSED;
                default: return СтатусДокумента.NEW;
            }
        }

        public static string GetDocumentStatusName(СтатусДокумента documentStatus) {
            switch (documentStatus) {
                case СтатусДокумента.DRAFT: return "DRAFT";
                case СтатусДокумента.FILLED: return "FILLED";
                case СтатусДокумента.VERIFIED: return "VERIFIED";
                case СтатусДокумента.CLOSED: return "CLOSED";
                default: return "NEW";
            }
        }

        /// <summary>
        /// Maps signed text to member names that do not show a sign. " -1 " trims to "-1" and gives
        /// Item11, while "+1", "1" and any other text give Item1.
        /// </summary>
        public static ТипОперации GetOperationTypeByName(string operationType) {
            if (string.IsNullOrWhiteSpace(operationType))
                return ТипОперации.Item1;

            switch (operationType.Trim()) {
                case "-1": return ТипОперации.Item11;
                default: return ТипОперации.Item1;
            }
        }

        /// <summary>
        /// The inverse writes the sign explicitly: Item11 becomes "-1", and every other value
        /// becomes "+1".
        /// </summary>
        public static string GetOperationTypeName(ТипОперации operationType) {
            switch (operationType) {
                case ТипОперации.Item11: return "-1";
                default: return "+1";
            }
        }

        /// <summary>
        /// Follows the same rules as the other pairs: trim, then an exact upper-case match, with
        /// СтатусОУ.NEW for anything else.
        /// </summary>
        public static СтатусОУ GetObjectStatusByName(string objectStatus) {
            if (string.IsNullOrWhiteSpace(objectStatus))
                return СтатусОУ.NEW;

            switch (objectStatus.Trim()) {
                case "FOUND": return СтатусОУ.FOUND;
                case "NOTFOUND": return СтатусОУ.NOTFOUND;
                case "FOUNDOTHERPLACE": return СтатусОУ.FOUNDOTHERPLACE;
                case "INTERNAL": return СтатусОУ.INTERNAL;
                case "NOTREGISTERED": return СтатусОУ.NOTREGISTERED;
                case "ERROR": return СтатусОУ.ERROR;
                default: return СтатусОУ.NEW;
            }
        }

        public static string GetObjectStatusName(СтатусОУ objectStatus) {
            switch (objectStatus) {
                case СтатусОУ.FOUND: return "FOUND";
                case СтатусОУ.NOTFOUND: return "NOTFOUND";
                case СтатусОУ.FOUNDOTHERPLACE: return "FOUNDOTHERPLACE";
                case СтатусОУ.INTERNAL: return "INTERNAL";
                case СтатусОУ.NOTREGISTERED: return "NOTREGISTERED";
                case СтатусОУ.ERROR: return "ERROR";
                default: return "NEW";
            }
        }

        /// <summary>
        /// ND is the fallback for null, blank and unknown text, so no text maps to an error.
        /// </summary>
        public static Направление GetDirectionByName(string direction) {
            if (string.IsNullOrWhiteSpace(direction))
                return Направление.ND;

            switch (direction.Trim()) {
                case "IN": return Направление.IN;
                case "OUT": return Направление.OUT;
                default: return Направление.ND;
            }
        }

        public static string GetDirectionName(Направление direction) {
            switch (direction) {
                case Направление.IN: return "IN";
                case Направление.OUT: return "OUT";
                default: return "ND";
            }
        }
    }

    /// <summary>
    /// Reads and writes dates in one pattern with seconds precision, "yyyy-MM-ddTHH:mm:ss".
    /// </summary>
    public class StandartTypeSerializer {
        public static DateTime GetDateTimeFromString(string dateTimeValue) {
            if (string.IsNullOrWhiteSpace(dateTimeValue))
                return new DateTime();

            try {
                // ParseExact needs exactly this layout. "2020-09-29T11:44:19" parses, but a value
                // with fractional seconds or a trailing "Z" or offset throws and is caught below.
                return DateTime.ParseExact(dateTimeValue, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            }
            catch {
                // Any parse failure returns new DateTime(), which is 0001-01-01 00:00:00. Callers
                // cannot tell this result apart from a stored value at that instant.
                return new DateTime();
            }
        }

        public static string GetDateTimeAsString(DateTime dateTimeValue) {
            try {
                // Fractional seconds are dropped, so parsing the result with GetDateTimeFromString
                // gives back the value truncated to whole seconds.
                return String.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-ddTHH:mm:ss}", dateTimeValue); //  "2020-09-29T11:44:19"
            }
            catch {
                // The fallback formats the default DateTime with the same pattern, but under the
                // current culture rather than the invariant one.
                return String.Format("{0:yyyy-MM-ddTHH:mm:ss}", new DateTime());
            }
        }
    }
}

#pragma warning restore 1591
