/*
 * Static helpers for EPC tag URIs, ALE specification fields and serialization. IsTagInTemplate
 * finds the tag's URI prefix and field count, then checks each dot-separated field with
 * CheckPatternElement. GetGroupNameByGroupPattern builds on that match. The Is…Valid checks return
 * false and report a failure through an out string built by GenErrorMessage. Note that
 * GenErrorMessage resets the semicolon delimiter on the shared CsvWriter and CsvParser on each
 * call. Serialize writes any XmlSerializer-compatible object to UTF-8-labelled XML text through
 * StringWriterUtf8, and TagData uses IsHEXString to reject non-hex memory contents.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.IO;
using System.Reflection;

using RFIDTools.CSVOperations;

using MELMERO.ALE.AL;
using MELMERO.TCP;

using System.Data;
using System.Xml.Serialization;

namespace MELMERO.ALE
{
    #region Support Structures
    /// <summary>
    /// Stateless apart from the static tables below, so every member can be called from anywhere
    /// without setup.
    /// </summary>
    public static class ALTypeInformer
    {
        /// <summary>
        /// Holds only lowercase digits, so input must be lowercased before each character is looked
        /// up here.
        /// </summary>
        static string HEX_SYMBOLS = "0123456789abcdef";
        /// <summary>
        /// Any one of these characters makes IsNameValid reject a name: regex metacharacters plus
        /// the bell, form-feed, newline, carriage-return and tab control characters.
        /// </summary>
        static string RESTRICTED_NAME_CHARS = "^$[]|()?*+{}\a\f\n\r\t"; 
        /// <summary>
        /// Each entry pairs a URI prefix with NumParts, the count of dot-separated fields expected
        /// after it. Lookups test the lowercased tag with StartsWith in list order, and the first
        /// match wins. For example, "urn:epc:tag:sgtin-96:3.0614141.812345.6789" matches the first
        /// entry and has 4 fields.
        /// </summary>
        static List<UriEPCFormat> KNOWN_EPC_URI = new List<UriEPCFormat>()
        {
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:tag:sgtin-96:",
                NumParts = 4
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:tag:sgtin-198:",
                NumParts = 4
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:tag:sscc-96:",
                NumParts = 3
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:tag:sgln-96:",
                NumParts = 4
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:tag:sgln-195:",
                NumParts = 4
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:tag:grai-96:",
                NumParts = 4
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:tag:grai-170:",
                NumParts = 4
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:tag:giai-96:",
                NumParts = 3
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:tag:giai-202:",
                NumParts = 3
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:tag:gsrn-96:",
                NumParts = 3
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:tag:gdti-96:",
                NumParts = 4
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:tag:gdti-113:",
                NumParts = 4
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:tag:gid-96:",
                NumParts = 3
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:tag:usdod-96:",
                NumParts = 3
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:tag:adi-var:",
                NumParts = 4
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:raw:",
                NumParts = 2
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:id:sgtin:",
                NumParts = 3
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:id:sscc:",
                NumParts = 2
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:id:sgln:",
                NumParts = 3
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:id:grai:",
                NumParts = 3
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:id:giai:",
                NumParts = 2
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:id:gsrn:",
                NumParts = 2
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:id:gdti:",
                NumParts = 3
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:id:gid:",
                NumParts = 3
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:id:usdod:",
                NumParts = 2
            },
            new UriEPCFormat()
            {
                UriTemplate = "urn:epc:id:adi:",
                NumParts = 3
            }
        };

        //Test for HEX-String
        public static bool IsHEXString(String StringToCheck)
        {
            // Null, empty and whitespace-only input count as not hex.
            if (String.IsNullOrWhiteSpace(StringToCheck))
                return false;

            bool retVal = true;

            // Lowercasing lets "AB12" pass against the lowercase table. The loop cannot break
            // early, so it scans every character even after a miss.
            StringToCheck.ToLower()
                .ToCharArray()
                .ToList()
                .ForEach((char item) =>
                {
                    if (!HEX_SYMBOLS.Contains(item))
                    {
                        retVal = false;
                    }
                });

            return retVal;
        }

        //Check conformity of tag to the template
        public static bool IsTagInTemplate(String TagValue, String Template)
        {
            // Returns false for a missing tag or template, for an invalid template, for an unknown
            // tag prefix, for a field-count mismatch, and for any field that fails its pattern
            // element.
            if (String.IsNullOrWhiteSpace(TagValue))
                return false;
            else if (String.IsNullOrWhiteSpace(Template))
                return false;

            String s = String.Empty;

            String CheckTagValue = TagValue.ToLower();
            String CheckTemplate = Template.ToLower();

            // Rejects malformed brackets or asterisks before any matching starts, so the element
            // loop later can rely on that shape.
            if (!IsTagFilterValid(String.Empty, Template, out s))
                return false;

            UriEPCFormat tagFormat = null;

            List<String> templatesList = new List<String>();

//Find template format for the template
            if (CheckTemplate.Contains(":pat:"))
            {
                // A pattern URI can stand for raw, tag or id forms. The three candidates are made
                // from the original-case template, and the one whose prefix matches the tag's
                // scheme is picked later.
                templatesList.Add(Template.Replace(":pat:", ":raw:"));
                templatesList.Add(Template.Replace(":pat:", ":tag:"));
                templatesList.Add(Template.Replace(":pat:", ":id:"));
            }
            else
            {
                templatesList.Add(Template);
            }

            // List.ForEach cannot break, so the null check turns the remaining iterations into
            // no-ops once the first matching prefix is found.
            KNOWN_EPC_URI.ForEach((UriEPCFormat item) =>
                {
                    if (tagFormat != null)
                        return;

                    if (CheckTagValue.StartsWith(item.UriTemplate))
                        tagFormat = item;
                });

//if URI cannot be identified return false
            if (tagFormat == null)
                return false;

//get pattern which matches to the template
            CheckTemplate = templatesList.FirstOrDefault((String item) => item.StartsWith(tagFormat.UriTemplate));
            // Null here means no candidate template shares the tag's prefix; for example, an id
            // template paired with a tag URI.
            if (CheckTemplate == null)
                return false;

            // Both dot counts must equal NumParts - 1. That makes TagParts and TemplateParts the
            // same length, so TagParts[i] below cannot go out of range.
            if (CheckTagValue.ToCharArray().ToList().Count((item) => (item == '.')) != (tagFormat.NumParts - 1))
                return false;

            if (CheckTemplate.ToCharArray().ToList().Count((item) => (item == '.')) != (tagFormat.NumParts - 1))
                return false;

            // Cutting at the prefix length is valid for both strings because each was just shown
            // to start with tagFormat.UriTemplate.
            List<String> TagParts = CheckTagValue.Substring(tagFormat.UriTemplate.Length).Split('.').ToList();
            List<String> TemplateParts = CheckTemplate.Substring(tagFormat.UriTemplate.Length).Split('.').ToList();
            
            // Every field must pass. Example: fields "3", "0614141", "*" and "[1000-9999]" against
            // "3", "0614141", "812345" and "6789" all succeed, since 6789 lies inside the range.
            for (int i = 0; i < TemplateParts.Count; i++)
            {
                if (!CheckPatternElement(TemplateParts[i], TagParts[i]))
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Matches one pattern field against one tag field. Literal characters are consumed left to
        /// right. A trailing '*', an 'X', or a final [low-high] range decides the rest of the value
        /// at once.
        /// </summary>
        static bool CheckPatternElement (String PatternElement, String CheckValue)
        {
            if (String.IsNullOrWhiteSpace(PatternElement))
                return false;

            if (String.IsNullOrWhiteSpace(CheckValue))
                return false;

            String s = String.Empty;

            if (!ALTypeInformer.IsTagFilterValid(String.Empty, PatternElement, out s))
                return false;

            char[] PatternElementArray = PatternElement.ToCharArray();
            // A range must be a single bracket pair closing the element, as in "12[100-200]". Text
            // before '[' is matched literally first.
            if (PatternElement.Contains('['))
            {
                if (PatternElementArray.Count((char item) => (item == '[')) > 1)
                    return false;
                if (PatternElementArray.Count((char item) => (item == '[')) != PatternElementArray.Count((char item) => (item == ']')))
                    return false;
                if (PatternElementArray[PatternElementArray.Length - 1] != ']')
                    return false;
            }

//Comparision
            int i = 0;
            // i tracks how much of CheckValue the literal characters have consumed, so '*', '['
            // and 'X' apply only to the unconsumed tail.
            for (int j = 0; j < PatternElementArray.Length; j++)
            {
                switch(PatternElementArray[j])
                {
                    // '*' is accepted only as the last character and then matches any remainder,
                    // even an empty one. "12*" accepts "12" and "123".
                    case '*':
                        if (j != PatternElementArray.Length - 1)
                            return false;
                        return true;
                    // The range text is everything between '[' and the closing ']'. Splitting on
                    // '-' and dropping empty pieces must leave exactly a low and a high bound.
                    case '[':
                        String s1 = PatternElement.Substring(j + 1);
                        s1 = s1.Substring(0, s1.Length - 1);
                        String[] range = s1.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                        if (range.Length != 2)
                            return false;
                        ulong tagNum, lowNum, highNum;
                        // When the tail and both bounds parse as ulong, the comparison is numeric
                        // and inclusive. "[10-20]" accepts "15" and "20" but rejects "21".
                        if (ulong.TryParse(CheckValue.Substring(i), out tagNum) && ulong.TryParse(range[0], out lowNum) && ulong.TryParse(range[1], out highNum))
                            return tagNum >= lowNum && tagNum <= highNum;
                        // Non-numeric tails fall back to string CompareTo ordering, which is also
                        // inclusive of both bounds.
                        if (CheckValue.Substring(i).CompareTo(range[0]) < 0)
                            return false;
                        if (CheckValue.Substring(i).CompareTo(range[1]) > 0)
                            return false;
                        return true;
                    // Only an uppercase 'X' is a wildcard here. It accepts the whole remaining
                    // value without further checks.
                    case 'X':
                        return true;
                    default:
                        // A literal character beyond the end of the value fails, so pattern "123"
                        // rejects value "12".
                        if (i >= CheckValue.Length)
                            return false;
                        if (CheckValue[i] != PatternElementArray[j])
                            return false;
                        i++;
                        break;
                }
            }

            // Without a wildcard or range, the value must be consumed exactly. Pattern "12"
            // rejects "123" because i stops at 2 of 3.
            return i == CheckValue.Length;
        }
        //Tag Filter check
        //false - invalid
        //true - valid
        public static bool IsTagFilterValid(String FieldName, String Template, out String CheckStatus)
        {
            // The generic format-mismatch message is set first, so every early false return below
            // carries it unless replaced. Success clears it.
            CheckStatus = CheckStatus = GenErrorMessage("ECSpecValidationException", "Значение" + (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">") + " не соответствует формату шаблона метки");

            if (String.IsNullOrWhiteSpace(Template))
            {
                CheckStatus = GenErrorMessage("ECSpecValidationException", "Значение" + (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">") + " не определено");
                return false;
            }

            // Empty pieces from doubled or edge dots are dropped, so "a..b" is checked as two
            // segments.
            String[] arr = Template.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (arr.Length < 1)
                return false;

            foreach (String s in arr)
            {
                // Each segment may hold at most one bracket pair, and it must end the segment, as
                // in "[1-9]".
                if (s.Contains('['))
                {
                    if (s.ToCharArray().ToList().Count((char item) => (item == '[')) > 1)
                        return false;
                    if (s.ToCharArray().ToList().Count((char item) => (item == '[')) != s.ToCharArray().ToList().Count((char item) => (item == ']')))
                        return false;
                    if (s[s.Length - 1] != ']')
                        return false;
                }
                // At most one '*' per segment, and only at its end. "12*" is valid, while "*12"
                // and "1**" are not.
                if (s.Contains('*'))
                {
                    if (s.ToCharArray().ToList().Count((char item) => (item == '*')) > 1)
                        return false;
                    if (!s.EndsWith("*"))
                        return false;
                }
            }


            CheckStatus = String.Empty;
            return true;
        }
        /// <summary>
        /// Returns a fixed list of the ALE message, data and exception types, rebuilt on each call.
        /// The provider argument is not read.
        /// </summary>
        public static IEnumerable<Type> GetInterfaceTypes(ICustomAttributeProvider provider)
        {
            List<Type> retVal = new List<Type>();

            retVal.Add(typeof(ALEException));
            retVal.Add(typeof(ALEServicePortTypeClient));
            retVal.Add(typeof(Define));
            retVal.Add(typeof(defineRequest));
            retVal.Add(typeof(defineResponse));
            retVal.Add(typeof(Document));
            retVal.Add(typeof(AL.DuplicateNameException));
            retVal.Add(typeof(DuplicateSubscriptionException));
            retVal.Add(typeof(ECBoundarySpec));
            retVal.Add(typeof(ECBoundarySpecExtension));
            retVal.Add(typeof(ECBoundarySpecExtension2));
            retVal.Add(typeof(ECFieldSpec));
            retVal.Add(typeof(ECFieldSpecExtension));
            retVal.Add(typeof(ECFilterListMember));
            retVal.Add(typeof(ECFilterListMemberExtension));
            retVal.Add(typeof(ECFilterSpec));
            retVal.Add(typeof(ECFilterSpecExtension));
            retVal.Add(typeof(ECFilterSpecExtension2));
            retVal.Add(typeof(ECGroupSpec));
            retVal.Add(typeof(ECGroupSpecExtension));
            retVal.Add(typeof(ECGroupSpecExtension2));
            retVal.Add(typeof(ECReaderStat));
            retVal.Add(typeof(ECReport));
            retVal.Add(typeof(ECReportExtension));
            retVal.Add(typeof(ECReportGroup));
            retVal.Add(typeof(ECReportGroupCount));
            retVal.Add(typeof(ECReportGroupCountExtension));
            retVal.Add(typeof(ECReportGroupExtension));
            retVal.Add(typeof(ECReportGroupList));
            retVal.Add(typeof(ECReportGroupListExtension));
            retVal.Add(typeof(ECReportGroupListMember));
            retVal.Add(typeof(ECReportGroupListMemberExtension));
            retVal.Add(typeof(ECReportGroupListMemberExtension2));
            retVal.Add(typeof(ECReportMemberField));
            retVal.Add(typeof(ECReportMemberFieldExtension));
            retVal.Add(typeof(ECReportOutputFieldSpec));
            retVal.Add(typeof(ECReportOutputFieldSpecExtension));
            retVal.Add(typeof(ECReportOutputSpec));
            retVal.Add(typeof(ECReportOutputSpecExtension));
            retVal.Add(typeof(ECReportOutputSpecExtension2));
            retVal.Add(typeof(ECReports));
            retVal.Add(typeof(ECReportSetSpec));
            retVal.Add(typeof(ECReportsExtension));
            retVal.Add(typeof(ECReportSpec));
            retVal.Add(typeof(ECReportSpecExtension));
            retVal.Add(typeof(ECReportSpecExtension2));
            retVal.Add(typeof(ECSightingStat));
            retVal.Add(typeof(ECSpec));
            retVal.Add(typeof(ECSpecExtension));
            retVal.Add(typeof(ECSpecExtension2));
            retVal.Add(typeof(ECSpecValidationException));
            retVal.Add(typeof(ECTagStat));
            retVal.Add(typeof(ECTagTimestampStat));
            retVal.Add(typeof(ECTime));
            retVal.Add(typeof(EmptyParms));
            retVal.Add(typeof(EPC));
            retVal.Add(typeof(GetECSpec));
            retVal.Add(typeof(getECSpecNamesRequest));
            retVal.Add(typeof(getECSpecNamesResponse));
            retVal.Add(typeof(getECSpecRequest));
            retVal.Add(typeof(getECSpecResponse));
            retVal.Add(typeof(getStandardVersionRequest));
            retVal.Add(typeof(getStandardVersionResponse));
            retVal.Add(typeof(GetSubscribers));
            retVal.Add(typeof(getSubscribersRequest));
            retVal.Add(typeof(getSubscribersResponse));
            retVal.Add(typeof(getVendorVersionRequest));
            retVal.Add(typeof(getVendorVersionResponse));
            retVal.Add(typeof(Immediate));
            retVal.Add(typeof(immediateRequest));
            retVal.Add(typeof(immediateResponse));
            retVal.Add(typeof(ImplementationException));
            retVal.Add(typeof(InvalidURIException));
            retVal.Add(typeof(NoSuchNameException));
            retVal.Add(typeof(NoSuchSubscriberException));
            retVal.Add(typeof(Poll));
            retVal.Add(typeof(pollRequest));
            retVal.Add(typeof(pollResponse));
            retVal.Add(typeof(SecurityException));
            retVal.Add(typeof(Subscribe));
            retVal.Add(typeof(subscribeRequest));
            retVal.Add(typeof(subscribeResponse));
            retVal.Add(typeof(Undefine));
            retVal.Add(typeof(undefineRequest));
            retVal.Add(typeof(undefineResponse));
            retVal.Add(typeof(Unsubscribe));
            retVal.Add(typeof(unsubscribeRequest));
            retVal.Add(typeof(unsubscribeResponse));
            retVal.Add(typeof(VoidHolder));


            return retVal;
        }
        public static String GenErrorMessage(String ErrType, String ErrMessage)
        {
            String retVal = String.Empty;

            try
            {
                // One row with ERRType and ERRText columns. Null or whitespace parts become empty
                // cells.
                DataTable dt = new DataTable();
                // These delimiters are static, so setting them here also changes how every other
                // user of CsvWriter and CsvParser splits fields.
                CsvWriter.DelimChar = ';';
                CsvParser.DelimChar = ';';

                dt.Columns.Add("ERRType");
                dt.Columns.Add("ERRText");

                dt.Rows.Add(new object[] { String.IsNullOrWhiteSpace(ErrType) ? "" : ErrType, String.IsNullOrWhiteSpace(ErrMessage) ? "" : ErrMessage });

                // Any exception is swallowed, and the method then returns an empty string.
                retVal = CsvWriter.WriteToString(dt, true, true);
            }
            catch
            {

            }

            return retVal;
        }

        //check conformity to Binding type
        public static bool IsBindingValid (String FieldName, String BindingPath, String ExceptionType, out String CheckStatus)
        {
            CheckStatus = String.Empty;

            // A blank ExceptionType defaults to InvalidURIException for most failures, but an
            // unsupported scheme is always reported as ImplementationException.
            String AlException = String.IsNullOrWhiteSpace(ExceptionType) ? "InvalidURIException" : ExceptionType;

            if (String.IsNullOrWhiteSpace(BindingPath))
            {
                CheckStatus = GenErrorMessage(AlException, "Значение" + (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">") + " не определено");
                return false;
            }

            Uri bUri = null;

            try
            {
                bUri = new Uri(BindingPath);
            }
            catch (Exception ex)
            {
                CheckStatus = GenErrorMessage(AlException, (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">" + ": ") + "Не верный формат \"" + BindingPath + "\"");
                return false;
            }

            // Scheme matching ignores case. Only tcp, file and http pass; http URIs get no further
            // probing.
            if (bUri.Scheme.ToUpper() != "TCP" && bUri.Scheme.ToUpper() != "FILE" && bUri.Scheme.ToUpper() != "HTTP")
            {
                CheckStatus = GenErrorMessage("ImplementationException", (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">" + ": ") + "Формат \"" + bUri.Scheme + "\" не поддерживается");
                return false;
            }

            // Opens and at once closes the local path for shared reading, to test that it is
            // reachable.
            if (bUri.Scheme.ToUpper() == "FILE")
            {
                try
                {
                    using (FileStream fstr = File.Open(bUri.LocalPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                    }
                }
                catch (Exception ex)
                {
                    // Only these three exception types fail the check. Any other exception, such
                    // as a missing file in an existing folder, is ignored, and the binding is
                    // still accepted.
                    if (ex is NotSupportedException || ex is DirectoryNotFoundException || ex is PathTooLongException)
                    {
                        CheckStatus = GenErrorMessage(AlException, (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">" + ": ") + ex.Message);
                        return false;
                    }
                }
            }

            // The check runs Start followed by Stop on a TCPClient. It fails if either returns
            // false, and the err text becomes the message. Stop is skipped when Start fails.
            if (bUri.Scheme.ToUpper() == "TCP")
            {
                try
                {
                    String err = String.Empty;
                    bool isStarted = false;
                    TCPClient cl = new TCPClient(bUri.Host, bUri.Port, Encoding.Default, 0);
                    isStarted = cl.Start(out err);
                    if (isStarted)
                        isStarted = cl.Stop(out err);

                    if (!isStarted)
                    {
                        CheckStatus = GenErrorMessage(AlException, (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">" + ": ") + err);
                        return false;
                    }

                }
                catch (Exception ex)
                {
                    CheckStatus = GenErrorMessage(AlException, (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">" + ": ") + ex.Message);
                    return false;
                }
            }

            return true;
        }

        //check Name for correct format
        public static bool IsNameValid(String FieldName, String CheckName, out String CheckStatus)
        {
            bool isOk;

            CheckStatus = String.Empty;

            if (String.IsNullOrWhiteSpace(CheckName))
            {
                CheckStatus = GenErrorMessage("ECSpecValidationException", "Значение" + (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">")  + " не определено");
                return false;
            }

            isOk = true;
            // Every restricted character is tested; any single hit rejects the name.
            RESTRICTED_NAME_CHARS.ToCharArray()
                .ToList()
                .ForEach((char item) => 
                {
                    if (CheckName.Contains(item))
                    {
                        isOk = false;
                    }
                });

            if (!isOk)
            {
                CheckStatus = GenErrorMessage("ECSpecValidationException", "Значение" + (String.IsNullOrWhiteSpace(FieldName) ? "" : " <" + FieldName + ">" + ": ") + " Формат \"" + CheckName + "\" не поддерживается");
                return false;
            }

            return true;

        }
        public static ECReport GetECReportByName(ECReports ReportsToCheck, String reportName)
        {
            ECReport retval = null;

            if (ReportsToCheck == null)
                return retval;

            if (String.IsNullOrWhiteSpace(reportName))
                return retval;

            // addReportsField is called with a fresh ECReport carrying only reportName before
            // getReport looks up that name. The ReportsToCheck argument may therefore be changed
            // by this call.
            ReportsToCheck.addReportsField(new ECReport() { reportName = reportName });

            return ReportsToCheck.getReport(reportName);
        }

        public static String GetGroupNameByGroupPattern(String GroupPattern, String TagValue)
        {
//Check inputs
            String retVal = null;
            String s = String.Empty;

            if (String.IsNullOrWhiteSpace(GroupPattern))
                return retVal;

            if (!IsTagFilterValid(null, GroupPattern, out s))
                return retVal;

            if (!IsTagInTemplate(TagValue, GroupPattern))
                return retVal;

//top level
            retVal = GroupPattern.Substring(0, GroupPattern.LastIndexOf(":") + 1);

            // The returned prefix is the pattern up to its last colon, not the tag's. Pieces are
            // split without dropping empties so positions line up.
            List<String> lstpat = GroupPattern.Substring(GroupPattern.LastIndexOf(":") + 1).Split(new char[] { '.' }, StringSplitOptions.None).ToList();
            List<String> lsttag = TagValue.Substring(TagValue.LastIndexOf(":") + 1).Split(new char[] { '.' }, StringSplitOptions.None).ToList();

            // On a count mismatch the bare prefix is returned, not null.
            if (lstpat.Count != lsttag.Count)
                return retVal;

            // An "x" or "X" pattern field takes the tag's value; any other field is copied as
            // written. Pattern "urn:epc:pat:sgtin-96:3.X.*.*" with tag
            // "urn:epc:tag:sgtin-96:3.0614141.812345.6789" yields
            // "urn:epc:pat:sgtin-96:3.0614141.*.*".
            for (int i = 0; i < lstpat.Count; i++)
            {
                if (lstpat[i].ToLower() == "x")
                    retVal += lsttag[i];
                else
                    retVal += lstpat[i];

                if (i < (lstpat.Count - 1))
                    retVal += ".";
            }

            return retVal;
        }

        public static String Serialize(Object SerializedObject)
        {
            String retVal = String.Empty;

            if (SerializedObject == null)
                return "";

            try
            {
                // The serializer is built for the runtime type, not the declared Object type, so
                // the real type's XML mapping is used.
                var ser = new XmlSerializer(SerializedObject.GetType());
                var settings = new System.Xml.XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;
                settings.Indent = true;
                settings.IndentChars = "\t";
                settings.NewLineChars = Environment.NewLine;
                settings.ConformanceLevel = System.Xml.ConformanceLevel.Document;

                // StringWriterUtf8 makes the XML declaration report UTF-8; a plain StringWriter
                // would report UTF-16.
                using (var textWriter = new StringWriterUtf8())
                {
                    using (var xmlWriter = System.Xml.XmlWriter.Create(textWriter, settings))
                    {
                        ser.Serialize(xmlWriter, SerializedObject, new System.Xml.Serialization.XmlSerializerNamespaces());
                        // Closing flushes the XmlWriter's buffered output into textWriter, so
                        // ToString sees the complete document.
                        xmlWriter.Close();
                        retVal = textWriter.ToString();
                    }
                }

                return retVal;
            }
            catch
            {
                // A serialization failure yields the empty string, because retVal is assigned only
                // after a successful write.
                return retVal;
            }            
        }
    }

    /// <summary>
    /// A StringWriter whose Encoding property reports UTF-8. XmlWriter reads that property when it
    /// writes the encoding attribute of the declaration.
    /// </summary>
    public class StringWriterUtf8 : StringWriter
    {
        public override Encoding Encoding
        {
            get
            {
                return Encoding.UTF8;
            }
        }
        public StringWriterUtf8()
            :base()
        {
        }
    }

    /// <summary>
    /// Holds the ECSpec passed to the constructor and exposes it read-only. Nothing checks the
    /// value, so null is stored as given.
    /// </summary>
    public class ECSpecProc
    {
        private ECSpec _SpecParameters = null;
        
        public ECSpec SpecParameters 
        { 
            get
            {
                return _SpecParameters;
            } 
        }

        public ECSpecProc(ECSpec SpecParameters)
        {
            _SpecParameters = SpecParameters;
        }
    }

    /// <summary>
    /// Pairs a memory bank with its contents as a hex string. The setter keeps the string either
    /// empty or made of hex digits only.
    /// </summary>
    public class TagData
    {
        public TagMemoryBank MemoryBank { get; set; }

        String _HEXData = String.Empty;

        public String HEXData
        {
            get
            {
                return _HEXData;
            }
            set
            {
                // Null becomes empty, and only ordinary spaces are removed. "AB 12" is stored as
                // "AB12", with its letter case kept.
                String s = String.IsNullOrEmpty(value) ? "" : value;
                s = s.Replace(" ", "");
                // Input that is only whitespace after removing spaces, such as a tab, is stored
                // unchanged without the hex check.
                if (String.IsNullOrWhiteSpace(s))
                {
                    _HEXData = s;
                }
                else
                {
                    // Any non-hex character throws, and the previous value is kept, because
                    // _HEXData is assigned only after the check passes.
                    if (!ALTypeInformer.IsHEXString(s))
                        throw new Exception("Значение \"" + s + "\" не соответствует формату HEX-String ");

                    _HEXData = s;
                }
            }
        }
    }


    #endregion 
}
