/*
 * Turns one raw tag report byte array into a flat record of strings and counters. The two-argument
 * constructor picks a parser by type: 0 selects the 6C layout and anything else the 6B layout.
 * Each parser walks param with a running offset and fills the properties. Any failure is rethrown
 * with the input bytes in the message. After parsing, the constructor raises the per-antenna
 * counter that matches ANT_NUM, and the three-argument constructor then sets ReaderName.
 * TotalCount starts at 1, so a freshly parsed record counts itself once.
 */
namespace SolnoNor.Models
{
    using SolnoNor.MyHelper;
    using System;
    using System.Runtime.CompilerServices;

    public class Tag_Model
    {
        /// <summary>
        /// Per-antenna read counters, all starting at 0. The parsing constructor raises at most one
        /// of them, and only when ANT_NUM is 1 to 4.
        /// </summary>
        private long _ANT1_COUNT = 0L;
        private long _ANT2_COUNT = 0L;
        private long _ANT3_COUNT = 0L;
        private long _ANT4_COUNT = 0L;
        /// <summary>
        /// Raw antenna byte from the frame, so it ranges from 0 to 255, though only 1 to 4 map to a
        /// counter.
        /// </summary>
        private int _ANT_NUM = 0;
        private string _EPC = "";
        private string _PC = "00";
        /// <summary>
        /// Result holds the status byte from field id 2, and a nonzero value stops field parsing.
        /// RSSI comes from field id 1 and stays 0 when that field is absent.
        /// </summary>
        private byte _Result = 0;
        private byte _RSSI = 0;
        private string _ReaderName = "";
        private string _TagetData = "";
        /// <summary>
        /// Defaults to "6C" and only Init6B overwrites it. Records from the parameterless
        /// constructor or the 6C parser therefore report "6C".
        /// </summary>
        private string _TagType = "6C";
        private string _TID = "";
        /// <summary>
        /// Starts at 1 rather than 0, unlike the antenna counters, which start at 0 and are raised
        /// in the constructor.
        /// </summary>
        private long _TotalCount = 1L;
        private string _UserData = "";

        /// <summary>
        /// Builds a record with every field at its default and no parsing, so all four antenna
        /// counters stay 0.
        /// </summary>
        public Tag_Model()
        {
        }

        public Tag_Model(byte[] param, int type)
        {
            // The type check is an equality test against 0, so any other value, not only 1, falls
            // through to the 6B parser.
            if (type == 0)
            {
                Init6C(param);
            }
            else
            {
                Init6B(param);
            }
            // Runs after parsing, so ANT_NUM already holds the antenna byte from the frame. For
            // example, an antenna byte of 3 leaves ANT3_COUNT at 1 and the others at 0, while 0 or
            // 5 raises none of them.
            switch (this.ANT_NUM)
            {
                case 1: this._ANT1_COUNT++; break;
                case 2: this._ANT2_COUNT++; break;
                case 3: this._ANT3_COUNT++; break;
                case 4: this._ANT4_COUNT++; break;
            }
        }

        /// <summary>
        /// Chains to the parsing constructor first, so ReaderName is assigned only after parsing
        /// finishes without throwing. If parsing throws, no object is produced at all.
        /// </summary>
        public Tag_Model(byte[] param, int type, string ReaderName) : this(param, type)
        {
            this.ReaderName = ReaderName;
        }

        /// <summary>
        /// The 6B layout is 8 fixed TID bytes at offsets 0-7, the antenna byte at offset 8, then up
        /// to three optional fields, each introduced by an id byte. Example: a 9-byte array yields
        /// TID and ANT_NUM, and the loop exits at once because offset equals param.Length.
        /// </summary>
        private void Init6B(byte[] param)
        {
            try
            {
                this.TagType = "6B";
                int offset = 0;
                byte[] destinationArray = new byte[8];
                Array.Copy(param, offset, destinationArray, 0, 8);
                this.TID = SolnoNor.MyHelper.MyString.ByteToString(destinationArray);
                offset += 8;
                this.ANT_NUM = param[offset];
                offset++;
                // At most three iterations, ending early when offset reaches the end of the array.
                // The id byte decides how many bytes a field consumes, so each branch must advance
                // offset past exactly what it read.
                for (int i = 0; (i < 3) && (offset < param.Length); i++)
                {
                    if (param[offset] == 1)
                    {
                        offset++;
                        this.RSSI = param[offset];
                        offset++;
                    }
                    else if (param[offset] == 2)
                    {
                        offset++;
                        this.Result = param[offset];
                        // A nonzero result ends parsing with offset still on the result byte, so
                        // any fields after it are not read.
                        if (this.Result != 0)
                        {
                            break;
                        }
                        offset++;
                    }
                    else if (param[offset] == 3)
                    {
                        offset++;
                        // Id 3 carries a two-byte length read by ReverseBytesToU16, followed by
                        // that many user-data bytes. A length larger than the remaining bytes
                        // makes Array.Copy throw, and the catch below rewraps it.
                        ushort userDataLength = SolnoNor.MyHelper.Helper_Protocol.ReverseBytesToU16(param, offset);
                        offset += 2;
                        destinationArray = new byte[userDataLength];
                        Array.Copy(param, offset, destinationArray, 0, destinationArray.Length);
                        this.UserData = SolnoNor.MyHelper.MyString.ByteToString(destinationArray);
                        offset += destinationArray.Length;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including reading past the end of a short array, is replaced by a
                // new Exception. Its message carries the whole input as rendered by ByteToString.
                throw new Exception("解析6B标签数据异常！" + SolnoNor.MyHelper.MyString.ByteToString(param));
            }
        }

        /// <summary>
        /// The 6C layout is a two-byte EPC length, the EPC bytes, two PC bytes, the antenna byte,
        /// then up to five optional id-tagged fields. Example: a length of 12 puts the EPC at
        /// offsets 2-13, PC at 14-15, the antenna byte at 16 and the first field id at 17.
        /// </summary>
        private void Init6C(byte[] param)
        {
            try
            {
                int offset = 0;
                // An EPC length of 0 yields an empty EPC string, and the PC bytes then begin right
                // at offset 2.
                ushort epcLength = SolnoNor.MyHelper.Helper_Protocol.ReverseBytesToU16(param, offset);
                offset += 2;
                byte[] destinationArray = new byte[epcLength];
                Array.Copy(param, offset, destinationArray, 0, destinationArray.Length);
                this.EPC = SolnoNor.MyHelper.MyString.ByteToString(destinationArray);
                offset += destinationArray.Length;
                byte[] pcBytes = new byte[2];
                Array.Copy(param, offset, pcBytes, 0, pcBytes.Length);
                this.PC = SolnoNor.MyHelper.MyString.ByteToString(pcBytes);
                offset += 2;
                this.ANT_NUM = param[offset];
                offset++;
                // The ids map to fields as follows: 1 is RSSI (one byte), 2 is the result (one
                // byte, nonzero stops), 3 is TID, 4 is UserData and 5 is TagetData. Ids 3 to 5
                // each use a two-byte length followed by that many bytes, and five iterations
                // leave room for each id once.
                for (int i = 0; (i < 5) && (offset < param.Length); i++)
                {
                    if (param[offset] == 1)
                    {
                        offset++;
                        this.RSSI = param[offset];
                        offset++;
                    }
                    else
                    {
                        ushort fieldLength;
                        if (param[offset] == 2)
                        {
                            offset++;
                            this.Result = param[offset];
                            if (this.Result != 0)
                            {
                                break;
                            }
                            offset++;
                        }
                        else if (param[offset] == 3)
                        {
                            offset++;
                            // Here TID comes from an optional length-prefixed field, unlike the 6B
                            // layout, where it is the fixed first 8 bytes.
                            fieldLength = SolnoNor.MyHelper.Helper_Protocol.ReverseBytesToU16(param, offset);
                            offset += 2;
                            destinationArray = new byte[fieldLength];
                            Array.Copy(param, offset, destinationArray, 0, destinationArray.Length);
                            this.TID = SolnoNor.MyHelper.MyString.ByteToString(destinationArray);
                            offset += destinationArray.Length;
                        }
                        else if (param[offset] == 4)
                        {
                            offset++;
                            fieldLength = SolnoNor.MyHelper.Helper_Protocol.ReverseBytesToU16(param, offset);
                            offset += 2;
                            destinationArray = new byte[fieldLength];
                            Array.Copy(param, offset, destinationArray, 0, destinationArray.Length);
                            this.UserData = SolnoNor.MyHelper.MyString.ByteToString(destinationArray);
                            offset += destinationArray.Length;
                        }
                        else if (param[offset] == 5)
                        {
                            offset++;
                            fieldLength = SolnoNor.MyHelper.Helper_Protocol.ReverseBytesToU16(param, offset);
                            offset += 2;
                            destinationArray = new byte[fieldLength];
                            Array.Copy(param, offset, destinationArray, 0, destinationArray.Length);
                            // TagetData is filled only from id 5 and otherwise stays an empty
                            // string.
                            this.TagetData = SolnoNor.MyHelper.MyString.ByteToString(destinationArray);
                            offset += destinationArray.Length;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Same rewrap as Init6B with the 6C wording, so callers see a plain Exception
                // rather than the exception raised inside.
                throw new Exception("解析6C标签数据异常！" + SolnoNor.MyHelper.MyString.ByteToString(param));
            }
        }

        public long ANT1_COUNT
        {
            get
            {
                return this._ANT1_COUNT;
            }
            set
            {
                this._ANT1_COUNT = value;
            }
        }

        public long ANT2_COUNT
        {
            get
            {
                return this._ANT2_COUNT;
            }
            set
            {
                this._ANT2_COUNT = value;
            }
        }

        public long ANT3_COUNT
        {
            get
            {
                return this._ANT3_COUNT;
            }
            set
            {
                this._ANT3_COUNT = value;
            }
        }

        public long ANT4_COUNT
        {
            get
            {
                return this._ANT4_COUNT;
            }
            set
            {
                this._ANT4_COUNT = value;
            }
        }

        public int ANT_NUM
        {
            get
            {
                return this._ANT_NUM;
            }
            set
            {
                this._ANT_NUM = value;
            }
        }

        public string EPC
        {
            get
            {
                return this._EPC;
            }
            set
            {
                this._EPC = value;
            }
        }

        public string PC
        {
            get
            {
                return this._PC;
            }
            set
            {
                this._PC = value;
            }
        }

        public byte Result
        {
            get
            {
                return this._Result;
            }
            set
            {
                this._Result = value;
            }
        }

        public byte RSSI
        {
            get
            {
                return this._RSSI;
            }
            set
            {
                this._RSSI = value;
            }
        }

        public string ReaderName
        {
            get
            {
                return this._ReaderName;
            }
            set
            {
                this._ReaderName = value;
            }
        }

        public string TagetData
        {
            get
            {
                return this._TagetData;
            }
            set
            {
                this._TagetData = value;
            }
        }

        public string TagType
        {
            get
            {
                return this._TagType;
            }
            set
            {
                this._TagType = value;
            }
        }

        public string TID
        {
            get
            {
                return this._TID;
            }
            set
            {
                this._TID = value;
            }
        }

        public long TotalCount
        {
            get
            {
                return this._TotalCount;
            }
            set
            {
                this._TotalCount = value;
            }
        }

        public string UserData
        {
            get
            {
                return this._UserData;
            }
            set
            {
                this._UserData = value;
            }
        }
    }
}
