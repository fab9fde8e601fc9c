/*
 * Validates and formats data for the CC side of the ALE layer. It checks hex strings, EPC tag URIs
 * against filter patterns, binding URIs and names, and it also builds semicolon-delimited error
 * messages, serializes objects to XML and does get-or-create lookups on nested report objects. Tag
 * matching starts in IsTagInTemplate, which checks template syntax with IsTagFilterValid, splits
 * tag and template on dots and compares each field with CheckPatternElement. The validators return
 * a bool and pass back an error text built by GenErrorMessage, or by ALTypeInformer's method in
 * IsNameValid. The report lookups grow the arrays of the objects passed in, so a CCReports tree
 * gains command, tag and op entries whenever a lookup misses.
 */
using MELMERO.TCP;
using RFIDTools.CSVOperations;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace MELMERO.ALE
{
    /// <summary>
    /// Holds no instance state. It shares only the static lookup tables below, which nothing here
    /// changes, and the CSV delimiter that GenErrorMessage sets on CsvWriter and CsvParser.
    /// </summary>
    public static class CCTypeInformer
    {
        /// <summary>
        /// Holds lowercase digits only, so callers must lowercase input before testing membership,
        /// as IsHEXString does.
        /// </summary>
        static string HEX_SYMBOLS = "0123456789abcdef";

        /// <summary>
        /// Lists characters that are special in regular expressions, plus the bell, form feed,
        /// newline, carriage return and tab controls. IsNameValid rejects a name containing any of
        /// them. The dot is not in the list.
        /// </summary>
        static string RESTRICTED_NAME_CHARS = "\\^$[]|()?*+{}\a\f\n\r\t";

        /// <summary>
        /// Lists the accepted URI prefixes. NumParts is the number of dot-separated fields that
        /// must follow the prefix. For example, an sgtin id needs three fields and therefore
        /// exactly two dots in the whole string.
        /// </summary>
        static List<UriEPCFormat> KNOWN_EPC_URI = new List<UriEPCFormat> { 
            new UriEPCFormat{ UriTemplate = "urn:epc:id:sgtin:", NumParts=3 } ,
            new UriEPCFormat{ UriTemplate = "urn:epc:tag:sgtin-96:", NumParts=4 },
            new UriEPCFormat{ UriTemplate = "urn:epc:raw:", NumParts=2 }
        };

        /// <summary>
        /// Returns false for null or whitespace-only input, otherwise true only if every character,
        /// after lowercasing, is one of HEX_SYMBOLS. "0x1F" fails on the 'x', and "ab cd" fails on
        /// the space.
        /// </summary>
        public static bool IsHEXString(string StringToCheck)
        {
            bool retVal = false;
            if (String.IsNullOrWhiteSpace(StringToCheck))
                return false;

            retVal = true;
            // Scans every character without stopping early; one miss clears the flag and nothing
            // sets it back.
            StringToCheck.ToLower().ToCharArray().ToList().ForEach(item => {
                if (!HEX_SYMBOLS.Contains(item))
                {
                    retVal = false;
                }
            });

            return retVal;
        }

        public static bool IsTagInTemplate(string TagValue, string Template)
        {
            string checkText = String.Empty;
            if (String.IsNullOrWhiteSpace(TagValue))
                return false;

            if (String.IsNullOrWhiteSpace(Template))
                return false;

            // Lowercasing both sides makes the prefix checks and literal character comparisons
            // case-insensitive.
            string CheckTagValue = TagValue.ToLower();
            string CheckTemplate = Template.ToLower();

            // Syntax is validated on the original, non-lowercased template; the error text is
            // discarded here.
            if (!IsTagFilterValid(String.Empty, Template, out checkText))
                return false;

            UriEPCFormat tagFormat = null;
            // The prefixes in KNOWN_EPC_URI do not start one another, so at most one entry can
            // match; a tag with no known prefix is rejected.
            KNOWN_EPC_URI.ForEach(item => {
                if (CheckTagValue.StartsWith(item.UriTemplate))
                {
                    tagFormat = item;
                }
            });

            if (tagFormat == null)
                return false;

            // A template for a different URI scheme than the tag can never match.
            if (!CheckTemplate.StartsWith(tagFormat.UriTemplate))
                return false;

            // Counting dots over the whole string works because none of the known prefixes
            // contains a dot. Equal dot counts on both sides guarantee the two split lists below
            // have the same length.
            int tagPartsCount = CheckTagValue.ToCharArray().ToList().Count(item => item == '.');
            if (tagPartsCount != tagFormat.NumParts - 1)
                return false;

            int templPartsCount = CheckTemplate.ToCharArray().ToList().Count(item => item == '.');
            if (templPartsCount != tagFormat.NumParts - 1)
                return false;

            // Strips the shared prefix so that only the data fields remain, for example "0614141",
            // "812345" and "6789".
            List<string> CheckTagParts = CheckTagValue.Substring(tagFormat.UriTemplate.Length).Split('.').ToList();
            List<string> CheckTemplParts = CheckTemplate.Substring(tagFormat.UriTemplate.Length).Split('.').ToList();

            string curRes = String.Empty;
            // Every field must match; the first failing field ends the check with false.
            for (int i = 0; i < CheckTemplParts.Count; i++)
            {
                if (!CheckPatternElement(CheckTemplParts[i], CheckTagParts[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Matches one template field against one tag field. Characters are compared literally from
        /// the start, until the pattern ends, a trailing '*' accepts the rest, or a final
        /// [low-high] range checks the remaining tag text. When the pattern runs out, only the
        /// compared prefix has been checked, so pattern "12" also accepts "123".
        /// </summary>
        private static bool CheckPatternElement(string PatternElement, string CheckValue)
        {
            if (String.IsNullOrWhiteSpace(PatternElement))
                return false;

            if (String.IsNullOrWhiteSpace(CheckValue))
                return false;

            string checkText = String.Empty;

            if (!IsTagFilterValid(String.Empty, PatternElement, out checkText))
                return false;

            char[] Elements = PatternElement.ToCharArray();
            // A range is only allowed as a single bracket pair that closes the field. The length
            // index is safe because blank patterns were rejected above.
            if (PatternElement.Contains('['))
            {
                if (Elements.Count(item => item == '[') > 1)
                    return false;

                if (Elements.Count(item => item == '[') != Elements.Count(item => item == ']'))
                    return false;

                if (Elements[Elements.Length - 1] != ']')
                    return false;
            }
      
            // TagRK is the read position in CheckValue. It advances only in step with literal
            // pattern characters.
            int TagRK = 0;
            for (int i = 0; i < Elements.Length; )
            {
                
                switch (Elements[i])
                {
                    // A '*' ends matching successfully, whatever the rest of the tag field holds,
                    // but only as the pattern's last character.
                    case '*':
                        if (i != Elements.Length - 1)    // '*' присутствует не в конце
                            return false;

                        return true;
                    case '[':
                        // Takes the text between '[' and the final ']'. For "12[3-9]" the range is
                        // "3-9", and by this point TagRK has consumed "12".
                        string range = PatternElement.Substring(i + 1);
                        range = range.Substring(0, range.Length - 1);
                        // Empty pieces are dropped, so "[-5]" or "[3-]" yields one piece and
                        // fails. A negative or multi-dash bound also fails the two-part check.
                        string[] rangeParts = range.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                        if (rangeParts.Length != 2)
                            return false;

                        string TagValue = CheckValue.Substring(TagRK);
                        ulong tagNum, lowNum, highNum;
                        // If the remaining tag text and both bounds parse as unsigned integers,
                        // the check is numeric and inclusive. Example: "[1000-9999]" with "6789"
                        // compares 6789 against 1000..9999 and returns true.
                        if (ulong.TryParse(TagValue, out tagNum) && ulong.TryParse(rangeParts[0], out lowNum) && ulong.TryParse(rangeParts[1], out highNum))
                            return tagNum >= lowNum && tagNum <= highNum;

                        // If any part is not numeric, the range falls back to a culture-sensitive
                        // string comparison against both bounds, also inclusive.
                        if (TagValue.CompareTo(rangeParts[0]) < 0)
                            return false;

                        if (TagValue.CompareTo(rangeParts[1]) > 0)
                            return false;

                        return true;
                    default:
                        // A literal pattern character must equal the tag character at TagRK.
                        // Running past the end of the tag field fails instead of throwing.
                        if (TagRK >= CheckValue.Length || CheckValue[TagRK] != Elements[i])
                            return false;

                        TagRK++;
                        i++;
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks template syntax only, without any tag value. Each dot-separated part may hold one
        /// bracket pair, which must end the part, and at most one '*', which must also end it. On
        /// failure CheckStatus holds a CSV error text; on success it is empty.
        /// </summary>
        public static bool IsTagFilterValid(string FieldName, string Template, out string CheckStatus)
        {
            // Preloads a mismatch message (value does not match the tag template format), so every
            // early return below reports it without setting it again.
            CheckStatus = CheckStatus = GenErrorMessage("ECSpecValidationException", "Значение" + (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">") + " не соответствует формату шаблона метки");
            if (String.IsNullOrWhiteSpace(Template))
            {
                CheckStatus = GenErrorMessage("ECSpecValidationException", "Значение" + (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">") + " не определено");
                return false;
            }

            // Empty pieces are dropped, so a template made only of dots leaves no parts and is
            // rejected.
            string[] Parts = Template.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (Parts.Length < 1)
                return false;

            foreach (string Part in Parts)
            {
                // Applies the same bracket rules that CheckPatternElement enforces again at match
                // time.
                if (Part.Contains('['))
                {
                    if (Part.ToCharArray().ToList().Count(item => item == '[') > 1)
                        return false;

                    if (Part.ToCharArray().ToList().Count(item => item == '[') != Part.ToCharArray().ToList().Count(item => item == ']'))
                        return false;

                    if (Part[Part.Length - 1] != ']')
                        return false;
                }
                // A part like "8123*" passes, while "*8123" or "81*2*" fails.
                if (Part.Contains('*'))
                {
                    if (Part.ToCharArray().ToList().Count(item => item == '*') > 1)
                        return false;

                    if (!Part.EndsWith("*"))
                        return false;
                }
            }
            // Clears the preloaded message, because only a fully valid template reaches this
            // point.
            CheckStatus = String.Empty;
            return true;
        }

        /// <summary>
        /// Packs an error type and text into a one-row, two-column DataTable (ERRType, ERRText) and
        /// renders it with CsvWriter. Blank arguments become empty cells. Any exception is
        /// swallowed, and the result is then an empty string.
        /// </summary>
        public static string GenErrorMessage(string ErrType, string ErrMessage)
        {
            string retVal = String.Empty;
            try
            {
                DataTable TestTable = new DataTable();
                // Sets the delimiter on both CSV classes as static state. This changes the
                // delimiter for every later CsvWriter or CsvParser use in the process, not only
                // for this call.
                CsvWriter.DelimChar = ';';
                CsvParser.DelimChar = ';';


                TestTable.Columns.Add("ERRType");
                TestTable.Columns.Add("ERRText");

                TestTable.Rows.Add(new object[] { (String.IsNullOrWhiteSpace(ErrType) ? "" : ErrType), (String.IsNullOrWhiteSpace(ErrMessage) ? "" : ErrMessage) });
                retVal = CsvWriter.WriteToString(TestTable, true, true);
            }
            catch
            {
            }

            return retVal;
        }

        /// <summary>
        /// Validates a binding URI. It must parse, and its scheme, compared case-insensitively,
        /// must be tcp, file or http. A file target gets an open attempt and a tcp target a
        /// connect-and-disconnect attempt; http gets no further check. Errors use ExceptionType, or
        /// InvalidURIException if that is blank, except an unsupported scheme, which always reports
        /// ImplementationException.
        /// </summary>
        public static bool IsBindingValid(string FieldName, string BindingPath, string ExceptionType, out string CheckStatus)
        {
            CheckStatus = String.Empty;

            string exceptionTypeToUse = String.IsNullOrWhiteSpace(ExceptionType) ? "InvalidURIException" : ExceptionType;

            if (String.IsNullOrWhiteSpace(BindingPath))
            {
                CheckStatus = GenErrorMessage(exceptionTypeToUse, "Значение" + (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">") + " не определено");
                return false;
            }

            Uri checkUri = null;
            try
            {
                // A relative path or malformed string throws here and is reported as a format
                // error, not as an unsupported scheme.
                checkUri = new Uri(BindingPath);
            }
            catch (Exception)
            {
                CheckStatus = GenErrorMessage(exceptionTypeToUse, (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">: ") + "Не верный формат \"" + BindingPath + "\"");
                return false;
            }

            if (checkUri.Scheme.ToUpper() != "TCP" && checkUri.Scheme.ToUpper() != "FILE" && checkUri.Scheme.ToUpper() != "HTTP")
            {
                CheckStatus = GenErrorMessage("ImplementationException", (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">: ") + "Формат \"" + checkUri.Scheme + "\" не поддерживается");
                return false;
            }

            // Opens the local path read-only with ReadWrite sharing, so a file another process is
            // writing to still opens, and then closes it at once.
            if (checkUri.Scheme.ToUpper() == "FILE")
            {
                try
                {
                    FileStream tmpFS = File.Open(checkUri.LocalPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    tmpFS.Close();
                }
                catch (Exception ex)
                {
                    // Only these three exception types fail validation. Any other, such as a
                    // missing file in an existing folder or an access error, falls through, and
                    // the binding is accepted.
                    if (ex is NotSupportedException || ex is DirectoryNotFoundException || ex is PathTooLongException)
                    {
                        CheckStatus = GenErrorMessage(exceptionTypeToUse, (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">: ") + ex.Message);
                        return false;
                    }
                }
            }

            // Checks reachability by starting a client on the URI's host and port and stopping it
            // again. A failed Start skips Stop, and outMsg from whichever call failed becomes the
            // error text.
            if (checkUri.Scheme.ToUpper() == "TCP")
            {
                try
                {
                    string outMsg = String.Empty;
                    bool tcpRes = false;
                    // The trailing 0 argument is passed to the TCPClient constructor as is; its
                    // meaning is defined by that class.
                    TCPClient tcpClient = new TCPClient(checkUri.Host, checkUri.Port, Encoding.Default, 0);
                    tcpRes = tcpClient.Start(out outMsg);
                    if (tcpRes)
                        tcpRes = tcpClient.Stop(out outMsg);

                    if (!tcpRes)
                    {
                        CheckStatus = GenErrorMessage(exceptionTypeToUse, (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">: ") + outMsg);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    CheckStatus = GenErrorMessage(exceptionTypeToUse, (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">: ") + ex.Message);
                    return false;
                }
            }
            // Reached for http, for files that opened or failed only in ignored ways, and for tcp
            // endpoints that started and stopped cleanly.
            return true;
        }

        /// <summary>
        /// Rejects a blank name, or one containing any RESTRICTED_NAME_CHARS character, and reports
        /// it as CCSpecValidationException through ALTypeInformer.GenErrorMessage rather than this
        /// class's own GenErrorMessage.
        /// </summary>
        public static bool IsNameValid(string FieldName, string CheckName, out string CheckStatus)
        {
            bool isOk = false;
            CheckStatus = String.Empty;
            if (String.IsNullOrWhiteSpace(CheckName))
            {
                CheckStatus = ALTypeInformer.GenErrorMessage("CCSpecValidationException", "Значение" + (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">") + " не определено");
                return false;
            }

            isOk = true;
            // Tests every restricted character even after one match has already been found.
            RESTRICTED_NAME_CHARS.ToCharArray().ToList().ForEach(item => {
                if(CheckName.Contains(item))
                {
                    isOk = false;
                }
            });

            if (!isOk)
            {
                CheckStatus = ALTypeInformer.GenErrorMessage("CCSpecValidationException", "Значение" + (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">: ") + " Формат \"" + CheckName + "\" не поддерживается");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Turns a valid group pattern into the pattern for its group by dropping the last
        /// dot-separated field and appending '*'. For example,
        /// urn:epc:id:sgtin:0614141.812345.[1-100] becomes urn:epc:id:sgtin:0614141.812345*. It
        /// returns null for blank or syntactically invalid input.
        /// </summary>
        public static string GetGroupNameByGroupPattern(string GroupPattern)
        {
            string retVal = null;
            string CheckStatus = string.Empty;
            if (String.IsNullOrWhiteSpace(GroupPattern))
                return retVal;

            if (!IsTagFilterValid(null, GroupPattern, out CheckStatus))
                return retVal;

            retVal = GroupPattern;
            // If there is no dot, or the only dot is at index 0, the pattern is returned
            // unchanged.
            if(retVal.LastIndexOf('.')>0)
                retVal = retVal.Substring(0, retVal.LastIndexOf('.')) + "*";

            return retVal;
        }

        /// <summary>
        /// Serializes an object to indented, tab-based XML using its runtime type. It returns ""
        /// for null and on any exception.
        /// </summary>
        public static string Serialize(object SerializedObject)
        {
            string retVal = String.Empty;
            if (SerializedObject == null)
                return "";

            try
            {
                Type SerType = SerializedObject.GetType();
                XmlSerializer serializer = new XmlSerializer(SerType);
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;
                settings.Indent = true;
                settings.IndentChars = "\t";
                settings.NewLineChars = Environment.NewLine;
                settings.ConformanceLevel = ConformanceLevel.Document;
                // StringWriterUtf8 is used as the target instead of a plain StringWriter.
                using (StringWriter stream = new StringWriterUtf8())
                {
                    XmlWriter writer = XmlWriter.Create(stream, settings);
                    // An empty XmlSerializerNamespaces stops the serializer from adding its
                    // default xsi and xsd namespace declarations to the root element.
                    serializer.Serialize(writer, SerializedObject, new XmlSerializerNamespaces());
                    // The writer must be closed before reading the string. Otherwise buffered
                    // output would still be missing from stream.ToString().
                    writer.Close();
                    
                    retVal = stream.ToString();
                }

                return retVal;
            }
            catch
            {
                return retVal;
            }
        }

        /// <summary>
        /// Ignores provider and returns a fixed list of CC message, report, spec and exception
        /// types. A static method taking ICustomAttributeProvider and returning
        /// IEnumerable&lt;Type&gt; has the shape ServiceKnownTypeAttribute expects of a known-type
        /// method. A new CC type that must be recognized has to be added to this list by hand.
        /// </summary>
        public static IEnumerable<Type> GetInerfaceTypes(ICustomAttributeProvider provider)
        {
            List<Type> types = new List<Type>();

            types.Add(typeof(MELMERO.ALE.CC.ALECCServicePortTypeClient));
            types.Add(typeof(MELMERO.ALE.CC.ALEException));
            types.Add(typeof(MELMERO.ALE.CC.AssocTableEntry));
            types.Add(typeof(MELMERO.ALE.CC.AssocTableEntryList));
            types.Add(typeof(MELMERO.ALE.CC.AssocTableSpec));
            types.Add(typeof(MELMERO.ALE.CC.AssocTableSpecExtension));
            types.Add(typeof(MELMERO.ALE.CC.AssocTableValidationException));
            types.Add(typeof(MELMERO.ALE.CC.CCBoundarySpec));
            types.Add(typeof(MELMERO.ALE.CC.CCBoundarySpecExtension));
            types.Add(typeof(MELMERO.ALE.CC.CCCmdReport));
            types.Add(typeof(MELMERO.ALE.CC.CCCmdReportExtension));
            types.Add(typeof(MELMERO.ALE.CC.CCCmdSpec));
            types.Add(typeof(MELMERO.ALE.CC.CCCmdSpecExtension));
            types.Add(typeof(MELMERO.ALE.CC.CCFilterSpec));
            types.Add(typeof(MELMERO.ALE.CC.CCFilterSpecExtension));
            types.Add(typeof(MELMERO.ALE.CC.CCOpDataSpec));
            types.Add(typeof(MELMERO.ALE.CC.CCOpDataSpecExtension));
            types.Add(typeof(MELMERO.ALE.CC.CCOpReport));
            types.Add(typeof(MELMERO.ALE.CC.CCOpReportExtension));
            types.Add(typeof(MELMERO.ALE.CC.CCOpSpec));
            types.Add(typeof(MELMERO.ALE.CC.CCOpSpecExtension));
            types.Add(typeof(MELMERO.ALE.CC.CCParameterList));
            types.Add(typeof(MELMERO.ALE.CC.CCParameterListEntry));
            types.Add(typeof(MELMERO.ALE.CC.CCReports));
            types.Add(typeof(MELMERO.ALE.CC.CCReportsExtension));
            types.Add(typeof(MELMERO.ALE.CC.CCSpec));
            types.Add(typeof(MELMERO.ALE.CC.CCSpecExtension));
            types.Add(typeof(MELMERO.ALE.CC.CCSpecValidationException));
            types.Add(typeof(MELMERO.ALE.CC.CCTagReport));
            types.Add(typeof(MELMERO.ALE.CC.CCTagReportExtension));
            types.Add(typeof(MELMERO.ALE.CC.CCTagStat));
            types.Add(typeof(MELMERO.ALE.CC.Define));
            types.Add(typeof(MELMERO.ALE.CC.DefineAssocTable));
            types.Add(typeof(MELMERO.ALE.CC.defineAssocTableRequest));
            types.Add(typeof(MELMERO.ALE.CC.defineAssocTableResponse));
            types.Add(typeof(MELMERO.ALE.CC.DefineAssocTableResult));
            types.Add(typeof(MELMERO.ALE.CC.DefineEPCCache));
            types.Add(typeof(MELMERO.ALE.CC.defineEPCCacheRequest));
            types.Add(typeof(MELMERO.ALE.CC.defineEPCCacheResponse));
            types.Add(typeof(MELMERO.ALE.CC.DefineEPCCacheResult));
            types.Add(typeof(MELMERO.ALE.CC.defineRequest));
            types.Add(typeof(MELMERO.ALE.CC.defineResponse));
            types.Add(typeof(MELMERO.ALE.CC.DefineResult));
            types.Add(typeof(MELMERO.ALE.CC.DefineRNG));
            types.Add(typeof(MELMERO.ALE.CC.defineRNGRequest));
            types.Add(typeof(MELMERO.ALE.CC.defineRNGResponse));
            types.Add(typeof(MELMERO.ALE.CC.DefineRNGResult));
            types.Add(typeof(MELMERO.ALE.CC.DepleteEPCCache));
            types.Add(typeof(MELMERO.ALE.CC.depleteEPCCacheRequest));
            types.Add(typeof(MELMERO.ALE.CC.depleteEPCCacheResponse));
            types.Add(typeof(MELMERO.ALE.CC.Document));
            types.Add(typeof(MELMERO.ALE.CC.DuplicateNameException));
            types.Add(typeof(MELMERO.ALE.CC.DuplicateSubscriptionException));
            types.Add(typeof(MELMERO.ALE.CC.ECFieldSpec));
            types.Add(typeof(MELMERO.ALE.CC.ECFieldSpecExtension));
            types.Add(typeof(MELMERO.ALE.CC.ECFilterListMember));
            types.Add(typeof(MELMERO.ALE.CC.ECFilterListMemberExtension));
            types.Add(typeof(MELMERO.ALE.CC.ECReaderStat));
            types.Add(typeof(MELMERO.ALE.CC.ECSightingStat));
            types.Add(typeof(MELMERO.ALE.CC.ECTime));
            types.Add(typeof(MELMERO.ALE.CC.EmptyParms));
            types.Add(typeof(MELMERO.ALE.CC.EPCCacheSpec));
            types.Add(typeof(MELMERO.ALE.CC.EPCCacheSpecExtension));
            types.Add(typeof(MELMERO.ALE.CC.EPCCacheSpecValidationException));
            types.Add(typeof(MELMERO.ALE.CC.EPCPatternList));
            types.Add(typeof(MELMERO.ALE.CC.GetAssocTable));
            types.Add(typeof(MELMERO.ALE.CC.GetAssocTableEntries));
            types.Add(typeof(MELMERO.ALE.CC.getAssocTableEntriesRequest));
            types.Add(typeof(MELMERO.ALE.CC.getAssocTableEntriesResponse));
            types.Add(typeof(MELMERO.ALE.CC.getAssocTableNamesRequest));
            types.Add(typeof(MELMERO.ALE.CC.getAssocTableNamesResponse));
            types.Add(typeof(MELMERO.ALE.CC.getAssocTableRequest));
            types.Add(typeof(MELMERO.ALE.CC.getAssocTableResponse));
            types.Add(typeof(MELMERO.ALE.CC.GetAssocTableValue));
            types.Add(typeof(MELMERO.ALE.CC.getAssocTableValueRequest));
            types.Add(typeof(MELMERO.ALE.CC.getAssocTableValueResponse));
            types.Add(typeof(MELMERO.ALE.CC.GetCCSpec));
            types.Add(typeof(MELMERO.ALE.CC.getCCSpecNamesRequest));
            types.Add(typeof(MELMERO.ALE.CC.getCCSpecNamesResponse));
            types.Add(typeof(MELMERO.ALE.CC.getCCSpecRequest));
            types.Add(typeof(MELMERO.ALE.CC.getCCSpecResponse));
            types.Add(typeof(MELMERO.ALE.CC.GetEPCCache));
            types.Add(typeof(MELMERO.ALE.CC.GetEPCCacheContents));
            types.Add(typeof(MELMERO.ALE.CC.getEPCCacheContentsRequest));
            types.Add(typeof(MELMERO.ALE.CC.getEPCCacheContentsResponse));
            types.Add(typeof(MELMERO.ALE.CC.getEPCCacheNamesRequest));
            types.Add(typeof(MELMERO.ALE.CC.getEPCCacheNamesResponse));
            types.Add(typeof(MELMERO.ALE.CC.getEPCCacheRequest));
            types.Add(typeof(MELMERO.ALE.CC.getEPCCacheResponse));
            types.Add(typeof(MELMERO.ALE.CC.GetRNG));
            types.Add(typeof(MELMERO.ALE.CC.getRNGNamesRequest));
            types.Add(typeof(MELMERO.ALE.CC.getRNGNamesResponse));
            types.Add(typeof(MELMERO.ALE.CC.getRNGRequest));
            types.Add(typeof(MELMERO.ALE.CC.getRNGResponse));
            types.Add(typeof(MELMERO.ALE.CC.getStandardVersionRequest));
            types.Add(typeof(MELMERO.ALE.CC.getStandardVersionResponse));
            types.Add(typeof(MELMERO.ALE.CC.GetSubscribers));
            types.Add(typeof(MELMERO.ALE.CC.getSubscribersRequest));
            types.Add(typeof(MELMERO.ALE.CC.getSubscribersResponse));
            types.Add(typeof(MELMERO.ALE.CC.getVendorVersionRequest));
            types.Add(typeof(MELMERO.ALE.CC.getVendorVersionResponse));
            types.Add(typeof(MELMERO.ALE.CC.Immediate));
            types.Add(typeof(MELMERO.ALE.CC.immediateRequest));
            types.Add(typeof(MELMERO.ALE.CC.immediateResponse));
            types.Add(typeof(MELMERO.ALE.CC.ImplementationException));
            types.Add(typeof(MELMERO.ALE.CC.InUseException));
            types.Add(typeof(MELMERO.ALE.CC.InvalidAssocTableEntryException));
            types.Add(typeof(MELMERO.ALE.CC.InvalidEPCException));
            types.Add(typeof(MELMERO.ALE.CC.InvalidPatternException));
            types.Add(typeof(MELMERO.ALE.CC.InvalidURIException));
            types.Add(typeof(MELMERO.ALE.CC.NoSuchNameException));
            types.Add(typeof(MELMERO.ALE.CC.NoSuchSubscriberException));
            types.Add(typeof(MELMERO.ALE.CC.ParameterException));
            types.Add(typeof(MELMERO.ALE.CC.ParameterForbiddenException));
            types.Add(typeof(MELMERO.ALE.CC.Poll));
            types.Add(typeof(MELMERO.ALE.CC.pollRequest));
            types.Add(typeof(MELMERO.ALE.CC.pollResponse));
            types.Add(typeof(MELMERO.ALE.CC.PutAssocTableEntries));
            types.Add(typeof(MELMERO.ALE.CC.putAssocTableEntriesRequest));
            types.Add(typeof(MELMERO.ALE.CC.putAssocTableEntriesResponse));
            types.Add(typeof(MELMERO.ALE.CC.PutAssocTableEntriesResult));
            types.Add(typeof(MELMERO.ALE.CC.RemoveAssocTableEntries));
            types.Add(typeof(MELMERO.ALE.CC.removeAssocTableEntriesRequest));
            types.Add(typeof(MELMERO.ALE.CC.removeAssocTableEntriesResponse));
            types.Add(typeof(MELMERO.ALE.CC.RemoveAssocTableEntriesResult));
            types.Add(typeof(MELMERO.ALE.CC.RemoveAssocTableEntry));
            types.Add(typeof(MELMERO.ALE.CC.removeAssocTableEntryRequest));
            types.Add(typeof(MELMERO.ALE.CC.removeAssocTableEntryResponse));
            types.Add(typeof(MELMERO.ALE.CC.RemoveAssocTableEntryResult));
            types.Add(typeof(MELMERO.ALE.CC.ReplenishEPCCache));
            types.Add(typeof(MELMERO.ALE.CC.replenishEPCCacheRequest));
            types.Add(typeof(MELMERO.ALE.CC.replenishEPCCacheResponse));
            types.Add(typeof(MELMERO.ALE.CC.ReplenishEPCCacheResult));
            types.Add(typeof(MELMERO.ALE.CC.RNGSpec));
            types.Add(typeof(MELMERO.ALE.CC.RNGSpecExtension));
            types.Add(typeof(MELMERO.ALE.CC.RNGValidationException));
            types.Add(typeof(MELMERO.ALE.CC.SecurityException));
            types.Add(typeof(MELMERO.ALE.CC.Subscribe));
            types.Add(typeof(MELMERO.ALE.CC.subscribeRequest));
            types.Add(typeof(MELMERO.ALE.CC.subscribeResponse));
            types.Add(typeof(MELMERO.ALE.CC.SubscribeResult));
            types.Add(typeof(MELMERO.ALE.CC.Undefine));
            types.Add(typeof(MELMERO.ALE.CC.UndefineAssocTable));
            types.Add(typeof(MELMERO.ALE.CC.undefineAssocTableRequest));
            types.Add(typeof(MELMERO.ALE.CC.undefineAssocTableResponse));
            types.Add(typeof(MELMERO.ALE.CC.UndefineAssocTableResult));
            types.Add(typeof(MELMERO.ALE.CC.UndefineEPCCache));
            types.Add(typeof(MELMERO.ALE.CC.undefineEPCCacheRequest));
            types.Add(typeof(MELMERO.ALE.CC.undefineEPCCacheResponse));
            types.Add(typeof(MELMERO.ALE.CC.undefineRequest));
            types.Add(typeof(MELMERO.ALE.CC.undefineResponse));
            types.Add(typeof(MELMERO.ALE.CC.UndefineResult));
            types.Add(typeof(MELMERO.ALE.CC.UndefineRNG));
            types.Add(typeof(MELMERO.ALE.CC.undefineRNGRequest));
            types.Add(typeof(MELMERO.ALE.CC.undefineRNGResponse));
            types.Add(typeof(MELMERO.ALE.CC.UndefineRNGResult));
            types.Add(typeof(MELMERO.ALE.CC.Unsubscribe));
            types.Add(typeof(MELMERO.ALE.CC.unsubscribeRequest));
            types.Add(typeof(MELMERO.ALE.CC.unsubscribeResponse));
            types.Add(typeof(MELMERO.ALE.CC.UnsubscribeResult));

            return types;
        }

        /// <summary>
        /// Finds a command report by cmdSpecName, ignoring case, or creates one with the given name
        /// and appends it. Repeated calls with the same name return the same instance. It returns
        /// null for a null container or a blank name.
        /// </summary>
        public static MELMERO.ALE.CC.CCCmdReport GetECReportByName(MELMERO.ALE.CC.CCReports ReportsToCheck, string reportName)
        {
            MELMERO.ALE.CC.CCCmdReport retVal = null;
            if (ReportsToCheck == null)
                return retVal;

            if (String.IsNullOrWhiteSpace(reportName))
                return retVal;

            // Replaces a null array with an empty one on the caller's object, so this mutates the
            // input even when nothing is found.
            if (ReportsToCheck.cmdReports == null)
                ReportsToCheck.cmdReports = new MELMERO.ALE.CC.CCCmdReport[0];

            List<MELMERO.ALE.CC.CCCmdReport> ECReports = ReportsToCheck.cmdReports.ToList();
            // Entries are assumed to carry a non-null cmdSpecName, because ToLower is called on
            // each one.
            retVal = ECReports.FirstOrDefault(item => item.cmdSpecName.ToLower().Equals(reportName.ToLower()));

            if (retVal != null)
                return retVal;

            // Arrays cannot grow, so the new report goes into a list copy that is written back as
            // a new array.
            retVal = new MELMERO.ALE.CC.CCCmdReport() { cmdSpecName = reportName };
            ECReports.Add(retVal);

            ReportsToCheck.cmdReports = ECReports.ToArray();
            return retVal;
        }

        /// <summary>
        /// Get-or-create for a tag report inside a command report, using the same grow-the-array
        /// approach. Unlike the command lookup, the id is compared case-sensitively.
        /// </summary>
        internal static MELMERO.ALE.CC.CCTagReport GetCCTagReportByName(MELMERO.ALE.CC.CCCmdReport curRpt, string tagCurrent)
        {
            MELMERO.ALE.CC.CCTagReport retVal = null;
            if (curRpt == null)
                return retVal;

            if (curRpt.tagReports == null)
                curRpt.tagReports = new MELMERO.ALE.CC.CCTagReport[0];

            List<MELMERO.ALE.CC.CCTagReport> ECTReports = curRpt.tagReports.ToList();
            // Equals is called on each stored id, so entries need a non-null id. A null tagCurrent
            // matches nothing, and a report with a null id is then added.
            retVal = ECTReports.FirstOrDefault(x => x.id.Equals(tagCurrent));

            if (retVal != null)
                return retVal;

            retVal = new MELMERO.ALE.CC.CCTagReport();
            retVal.id = tagCurrent;

            ECTReports.Add(retVal);
            curRpt.tagReports = ECTReports.ToArray();

            return retVal;

        }

        /// <summary>
        /// Get-or-create for an op report under a tag report. opName is matched case-sensitively,
        /// and a miss appends a new report carrying that name.
        /// </summary>
        internal static MELMERO.ALE.CC.CCOpReport GetCCOpReportByName(MELMERO.ALE.CC.CCTagReport curTagRpt, string opName)
        {
            MELMERO.ALE.CC.CCOpReport retVal = null;
            if (curTagRpt == null)
                return retVal;

            if (curTagRpt.opReports == null)
                curTagRpt.opReports = new MELMERO.ALE.CC.CCOpReport[0];

            List<MELMERO.ALE.CC.CCOpReport> ECORs = curTagRpt.opReports.ToList();
            // Stored op reports need a non-null opName for this lookup to run.
            retVal = ECORs.FirstOrDefault(x => x.opName.Equals(opName));

            if (retVal != null)
                return retVal;

            retVal = new MELMERO.ALE.CC.CCOpReport();
            retVal.opName = opName;

            ECORs.Add(retVal);
            curTagRpt.opReports = ECORs.ToArray();

            return retVal;
        }
    }
}
