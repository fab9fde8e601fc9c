/*
 * Values of the ALE field names for a tag: the "epc" field in the EPC formats of ALE 1.1,
 * the built-in names of the memory banks and passwords, and absolute addresses "@bank.length.offset"
 * (lengths and offsets in bits). Variable fields "@bank.oid" need ISO/IEC 15962 decoding of the
 * memory bank, which this service does not hold: they read as absent.
 */
using System;
using System.Linq;
using System.Numerics;
using MELMERO.TagConverter;

namespace MELMERO.ALE.AL
{
    public static class StandardFieldParser
    {
        /// <summary>
        /// Only the "epc" field takes an output format; every other field is returned as its raw
        /// value.
        /// </summary>
        public static bool IsFormatedField(string FieldName)
        {
            return FieldName == "epc";
        }

        public static ALEFieldType GetFieldType(string FieldName)
        {
            // Null, empty or blank names are unknown, so GetFieldValue returns an empty string for
            // them.
            if (String.IsNullOrWhiteSpace(FieldName))
                return ALEFieldType.UnKnown;

            if (FieldName.StartsWith("@"))
            {
                // Splits once at the first dot. For "@3.urn:oid:1.0.15961", parts is ["3",
                // "urn:oid:1.0.15961"] and the field is Variable; the bank part is not checked.
                string[] parts = FieldName.Substring(1).Split(new char[] { '.' }, 2);
                if (parts.Length == 2 && parts[1].StartsWith("urn:oid:"))
                    return ALEFieldType.Variable;
                // Absolute needs exactly three non-empty, all-digit parts. "@1.96.32" qualifies.
                // "@1.96" and "@1.-8.0" are unknown.
                string[] address = FieldName.Substring(1).Split('.');
                if (address.Length == 3 && address.All(item => item.Length > 0 && item.All(Char.IsDigit)))
                    return ALEFieldType.Absolute;
                return ALEFieldType.UnKnown;
            }

            // The built-in names match exactly and are case-sensitive.
            switch (FieldName)
            {
                case "epc":
                case "epcBank":
                case "tidBank":
                case "userBank":
                case "killPwd":
                case "accessPwd":
                    return ALEFieldType.Recognized;
            }

            return ALEFieldType.UnKnown;
        }

        public static string GetFieldValue(string FieldName, ref TAGInfo TagInfo)
        {
            // GetFieldType decides the branch, so the readers below only see names that have
            // already passed its checks.
            switch (GetFieldType(FieldName))
            {
                case ALEFieldType.Recognized:
                    return GetRecognazedFieldVatlue(FieldName, ref TagInfo);
                case ALEFieldType.Absolute:
                    return GetAbsoluteFieldVatlue(FieldName, ref TagInfo, true);
                case ALEFieldType.Variable:
                    return GetVariableFieldValue(FieldName, ref TagInfo);
            }

            return String.Empty;
        }

        public static string FormatEPC(string Format, TAGInfo TagInfo)
        {
            UniTag uniTag = new UniTag(TagInfo.TAG);
            switch (Format)
            {
                case "epc-pure":
                    return uniTag.getPureEPC();
                case "epc-hex":
                    // The bit length is four times the hex digit count. A 24-digit TAG gives
                    // "urn:epc:raw:96.x" followed by the upper-case hex.
                    return "urn:epc:raw:" + (TagInfo.TAG.Length * 4) + ".x" + TagInfo.TAG.ToUpper();
                case "epc-decimal":
                    // The leading "0" keeps the hex parse positive: BigInteger reads "F0" as -16,
                    // but "0F0" as 240.
                    return "urn:epc:raw:" + (TagInfo.TAG.Length * 4) + "." + BigInteger.Parse("0" + TagInfo.TAG, System.Globalization.NumberStyles.HexNumber);
                default:
                    // "epc-tag" and any format not listed above both fall through to the tag URI.
                    return uniTag.getEPC();
            }
        }

        public static string GetRecognazedFieldVatlue(string FieldName, ref TAGInfo TagInfo)
        {
            switch (FieldName)
            {
                case "epc":
                    return FormatEPC("epc-tag", TagInfo);
                case "epcBank":
                    return TagInfo.EPC;
                case "tidBank":
                    return TagInfo.TID;
                case "userBank":
                    return TagInfo.USER;
                case "killPwd":
                    // RESERVED is hex. The kill password is its first 8 digits (32 bits) and the
                    // access password the next 8; shorter data gives an empty string.
                    return TagInfo.RESERVED.Length >= 8 ? TagInfo.RESERVED.Substring(0, 8) : String.Empty;
                case "accessPwd":
                    return TagInfo.RESERVED.Length >= 16 ? TagInfo.RESERVED.Substring(8, 8) : String.Empty;
            }

            return String.Empty;
        }

        // @bank.length.offset: bank 0 - reserved, 1 - EPC (the EPC from bit 20h, after CRC and PC), 2 - TID, 3 - user
        public static string GetAbsoluteFieldVatlue(string FieldName, ref TAGInfo TagInfo, bool AsHex)
        {
            // The three parts are the bank, the length in bits and the offset in bits, in that
            // order.
            int[] address = FieldName.Substring(1).Split('.').Select(item => Int32.Parse(item)).ToArray();
            // A bank number above 3 yields null, which the check below turns into an empty result.
            string bank = new string[] { TagInfo.RESERVED, TagInfo.EPC, TagInfo.TID, TagInfo.USER }.ElementAtOrDefault(address[0]);
            // TagInfo.EPC starts after CRC and PC, so 0x20 is removed from EPC-bank offsets.
            // "@1.96.32" reads from bit 0 of the stored EPC; "@1.8.16" gives a negative offset and
            // an empty result.
            int offset = address[0] == 1 ? address[2] - 0x20 : address[2];
            // The field must lie inside the bank. For a 24-digit EPC (96 bits), "@1.96.32" ends at
            // 96 and passes, while "@1.8.128" ends at 104 and returns empty.
            if (String.IsNullOrEmpty(bank) || offset < 0 || address[1] <= 0 || offset + address[1] > bank.Length * 4)
                return String.Empty;

            BigInteger value = BigInteger.Parse("0" + bank, System.Globalization.NumberStyles.HexNumber);
            // Shifts right past the bits after the field, then masks the field's length. For bank
            // "ABCD", "@3.8.4" shifts 16-4-8 = 4 to get 0xABC, and the mask 0xFF leaves 0xBC.
            value = (value >> (bank.Length * 4 - offset - address[1])) & ((BigInteger.One << address[1]) - 1);

            // Hex is padded to ceil(length/4) digits. For 0xBC with length 8, ToString gives
            // "0BC", trimming gives "BC", and padding to 2 keeps "BC". A value of 0 becomes "00".
            return AsHex ? value.ToString("X").TrimStart('0').PadLeft((address[1] + 3) / 4, '0') : value.ToString();
        }

        public static string GetVariableFieldValue(string FieldName, ref TAGInfo TagInfo)
        {
            return String.Empty;
        }
    }
}
