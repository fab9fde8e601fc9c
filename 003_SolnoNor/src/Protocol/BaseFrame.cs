/*
 * Builds and parses the device's byte frames. A frame is a head byte, a two-byte control word, an
 * optional serial byte, a big-endian payload length, the payload and a two-byte CRC. The
 * byte-array constructor splits a received frame into these fields and keeps the CRC-covered span
 * so CheckCRC can verify it. GetFreamData does the reverse once a subclass constructor has set CW,
 * Data and Data_Len. Subclasses override GetReturnData to render a reply payload as text, and they
 * use the protected big-endian helpers here for multi-byte numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SolnoNor.MyHelper;

//其他 error Code = 8，对应描述：其他错误
namespace SolnoNor.Protocol
{
    /// <summary>
    /// 170,0xAA,
    /// </summary>
    public class BaseFrame
    {
        /// <summary>
        /// Written as the first byte of every built frame; parsing skips index 0 without comparing
        /// it to this value.
        /// </summary>
        public const byte _Head = 0xAA;

        private ControlWord _CW = null;
        private byte _Serial_Mac = 0;
        private UInt16 _Data_Len = 0;
        private byte[] _Data = null;
        private byte[] _CRC = null;

        /// <summary>
        /// Bytes the CRC is computed over: everything after the head byte and before the two CRC
        /// bytes. Both parsing and GetFreamData set it, and CheckCRC reads it.
        /// </summary>
        private byte[] _CRCData = null;

        private byte[] _FreamData = null;

        private bool _IsErrorCommandResponse = false;

        /// <summary>
        /// Shared lookup from an error code byte, 0x00 to 0x08, to its text description.
        /// </summary>
        public static Dictionary<byte, string> ERROR_DICTIONARY = new Dictionary<byte, string>()
        {
            {0X00,"错误的类型号"},
            {0X01,"CRC校验错误"},
            {0X02,"错误的MID"},
            {0X03,"协议控制字其他错误"},
            {0X04,"当前状态无法执行该指令"},
            {0X05,"指令队列已满"},
            {0X06,"消息参数不完整"},
            {0X07,"帧长度超过限制"},
            {0X08,"其他错误"}
        };

        public BaseFrame()
        {
        }

        /// <summary>
        /// Reads the control word from bytes 1-2, then the serial byte only when CW_13 is "1", then
        /// a big-endian length, that many payload bytes and the CRC. For example, a frame with no
        /// serial byte and a 2-byte payload is 9 bytes long: head 0, control word 1-2, length 3-4,
        /// payload 5-6, CRC 7-8.
        /// </summary>
        public BaseFrame(byte[] data)
        {
            try
            {
                _FreamData = data;
                // Length minus 3 drops the head byte and the two trailing CRC bytes; in the 9-byte
                // example this copies indices 1 to 6.
                _CRCData = new byte[data.Length - 3];
                Array.Copy(data, 1, _CRCData, 0, _CRCData.Length);

                byte[] cwB = new byte[2];
                int iStart = 1;
                Array.Copy(data, iStart, cwB, 0, 2);
                iStart += 2;
                _CW = new ControlWord(cwB);
                
                if (_CW.CW_13.Equals("1"))
                {
                    _Serial_Mac = data[iStart];
                    iStart++;
                }

                byte[] dlenB = new byte[2];
                Array.Copy(data, iStart, dlenB, 0, 2);
                // Wire order is most significant byte first; reversing lets BitConverter read it
                // on a little-endian host, so bytes 00 02 give 2.
                Array.Reverse(dlenB);
                _Data_Len = BitConverter.ToUInt16(dlenB, 0);
                iStart += 2;

                // The Data setter assigns _Data, so the copy below fills this same array.
                Data = new byte[_Data_Len];
                Array.Copy(data, iStart, _Data, 0, _Data_Len);
                iStart += _Data_Len;

                _CRC = new byte[2];
                Array.Copy(data, iStart, _CRC, 0, 2);

            }
            catch
            {
                // Any failure, such as a frame shorter than its declared length, reaches the
                // caller as this one exception.
                throw new Exception("BaseFrame(byte[] data),解析数据帧异常_帧数据长度不对，或较验失败！");
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_Is585">是否是585系列</param>
        /// <returns></returns>
        public byte[] GetFreamData(bool _Is585)
        {
            // The serial byte is written only when _Is585 is true, whatever the control word says.
            // Data_Len, not Data's actual length, goes into the length field, so subclasses must
            // keep the two in step.
            byte[] returnFreamData = null;
            try
            {
                List<byte> li = new List<byte>();
                li.Add(_Head);
                li.AddRange(_CW.GetBytes());
                if (_Is585)
                {
                    li.Add(_Serial_Mac);
                }
                var ss = BitConverter.GetBytes(Data_Len);  
                Array.Reverse(ss);
                li.AddRange(ss);
                if (_Data != null) li.AddRange(_Data);
                returnFreamData = li.ToArray();
                // The CRC covers everything but the head byte and is computed before the CRC
                // itself is appended. Storing it in _CRCData and _CRC means a later CheckCRC tests
                // this built frame.
                _CRCData = new byte[returnFreamData.Length - 1];
                Array.Copy(returnFreamData, 1, _CRCData, 0, _CRCData.Length);
                _CRC = Helper_Protocol.CRC16_8005(_CRCData, _CRCData.Length);
                li.AddRange(_CRC);
                returnFreamData = li.ToArray();
            }
            catch (Exception ex)
            {
                throw new Exception("组合发送帧失败！");
            }
            return returnFreamData;
        }

        public ControlWord CW { get { return _CW; } set { _CW = value; } }

        public byte Serial_Mac { get { return _Serial_Mac; } set { _Serial_Mac = value; } }

        public UInt16 Data_Len { get { return _Data_Len; } set { _Data_Len = value; } }

        public byte[] Data { get { return _Data; } set { _Data = value; } }

        public byte[] CRC { get { return _CRC; } set { _CRC = value; } }

        public byte[] FreamData { get { return _FreamData; } set { _FreamData = value; } }

        /// <summary>
        /// Returns false when either the covered bytes or the CRC was never set, as after the
        /// parameterless constructor. Otherwise it recomputes Helper_Protocol.CRC16_8005 and
        /// compares the result with the stored CRC byte by byte.
        /// </summary>
        public bool CheckCRC()
        {
            if (_CRCData != null && _CRC != null)
            {
                var calCRC = Helper_Protocol.CRC16_8005(_CRCData, _CRCData.Length);
                if (Helper_Protocol.EqualsByteArray(calCRC, _CRC))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// 默认直接返回ASCII字符串
        /// </summary>
        /// <returns></returns>
        public virtual string GetReturnData()
        {
            string retnString = "";
            try
            {
                retnString = MyString.ByteToString(this.Data);
            }
            catch { }
            return retnString;
        }

        /// <summary>
        /// Parses "key,value&amp;key,value": each key is a decimal byte and each value goes through
        /// MyString.StringToByte. Pieces that are not exactly two parts are skipped. A bad or
        /// duplicate key makes the whole result null rather than partial. For example,
        /// "1,10&amp;2,5" yields keys 1 and 2.
        /// </summary>
        protected Dictionary<byte, byte[]> GetOptionalParam(string param)
        {
            Dictionary<byte, byte[]> dicOption = new Dictionary<byte, byte[]>();
            try
            {
                var temp1 = param.Split('&');
                foreach (var temp in temp1)
                {
                    var kv = temp.Split(',');
                    if (kv.Length == 2)
                    {
                        dicOption.Add(Byte.Parse(kv[0]), MyString.StringToByte(kv[1]));
                    }
                }
            }
            catch
            {
                return null;
            }
            return dicOption;
        }

        protected byte[] GetReverseU16(string data)
        {
            return GetReverseU16(UInt16.Parse(data));
        }

        /// <summary>
        /// On a little-endian host this returns the most significant byte first, so 10000 (0x2710)
        /// becomes 27 10. The U32 and S32 variants below do the same over four bytes.
        /// </summary>
        protected byte[] GetReverseU16(UInt16 data)
        {
            byte[] F = new byte[2];
            F = BitConverter.GetBytes(data);
            Array.Reverse(F);
            return F;
        }

        protected byte[] GetReverseU32(UInt32 data)
        {
            byte[] F = new byte[4];
            F = BitConverter.GetBytes(data);
            Array.Reverse(F);
            return F;
        }

        protected byte[] GetReverseS32(int data)
        {
            byte[] F = new byte[4];
            F = BitConverter.GetBytes(data);
            Array.Reverse(F);
            return F;
        }

        /// <summary>
        /// Reads two bytes at startIndex, most significant first, so 01 02 gives 258. Too few bytes
        /// throws a wrapped exception. The U32 and S32 readers below follow the same pattern over
        /// four bytes.
        /// </summary>
        protected UInt16 GetU16ByBytes(byte[] data, int startIndex)
        {
            UInt16 retn = UInt16.MaxValue;
            try
            {
                byte[] temp = new byte[2];
                Array.Copy(data, startIndex, temp, 0, 2);
                Array.Reverse(temp);
                retn = BitConverter.ToUInt16(temp, 0);
            }
            catch
            {
                throw new Exception("网络字节序转换成U16异常！");
            }
            return retn;
        }

        protected UInt32 GetU32ByBytes(byte[] data, int startIndex)
        {
            UInt32 retn = UInt32.MaxValue;
            try
            {
                byte[] temp = new byte[4];
                Array.Copy(data, startIndex, temp, 0, 4);
                Array.Reverse(temp);
                retn = BitConverter.ToUInt32(temp, 0);
            }
            catch
            {
                throw new Exception("网络字节序转换成U32异常！");
            }
            return retn;
        }

        protected int GetS32ByBytes(byte[] data, int startIndex)
        {
            int retn = int.MaxValue;
            try
            {
                byte[] temp = new byte[4];
                Array.Copy(data, startIndex, temp, 0, 4);
                Array.Reverse(temp);
                retn = BitConverter.ToInt32(temp, 0);
            }
            catch
            {
                throw new Exception("网络字节序转换成Int32异常！");
            }
            return retn;
        }

    }
}
