/*
 * Models the two-byte control word of a protocol frame: the first byte holds bits 8 to 15, kept as
 * strings of binary digits, and the second holds the MID. The byte[] constructor splits a received
 * pair into these fields, and GetBytes joins them back. WaitResponse matches replies on CW_8_11
 * and CW_MID, and the parser reads CW_12.
 */
using SolnoNor.MyHelper;
using System;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 控制字
    /// </summary>
    public class ControlWord
    {
        /// <summary>
        /// Defaults are MID 0xFF with every bit zero.
        /// </summary>
        private byte _CW_MID = 0xFF;		///< Message ID
        private string _CW_8_11 = "0000";	///< Message 8-11bit
        private string _CW_12 = "0";
        private string _CW_13 = "0";
        private string _CW_14 = "0";
        private string _CW_15 = "0";

        public ControlWord() { }

        public ControlWord(byte mid, string cw_8_11, string cw_12, string cw_13)
        {
            _CW_MID = mid;
            _CW_8_11 = cw_8_11;
            _CW_12 = cw_12;
            _CW_13 = cw_13;
        }

        public ControlWord(byte[] data)
        {
            try
            {
                _CW_MID = data[1];
                // data[0] is written as 8 binary digits, most significant first: 0x11 gives
                // "00010001", so CW_8_11 is "0001", CW_12 is "1", and CW_13 to CW_15 are "0".
                string _cw8_15 = Convert.ToString(data[0], 2);
                _cw8_15 = _cw8_15.PadLeft(8, '0');
                _CW_8_11 = _cw8_15.Substring(4, 4);
                _CW_12 = _cw8_15.Substring(3, 1);
                _CW_13 = _cw8_15.Substring(2, 1);
                _CW_14 = _cw8_15.Substring(1, 1);
                _CW_15 = _cw8_15.Substring(0, 1);

            }
            catch
            {
                throw new Exception("协议控制字，解析异常！");
            }

        }

        public byte CW_MID
        {
            get { return _CW_MID; }
            set { _CW_MID = value; }
        }
        public string CW_8_11
        {
            get { return _CW_8_11; }
            set { _CW_8_11 = value; }
        }
        public string CW_12
        {
            get { return _CW_12; }
            set { _CW_12 = value; }
        }
        public string CW_13
        {
            get { return _CW_13; }
            set { _CW_13 = value; }
        }
        public string CW_14
        {
            get { return _CW_14; }
            set { _CW_14 = value; }
        }
        public string CW_15
        {
            get { return _CW_15; }
            set { _CW_15 = value; }
        }

        public byte[] GetBytes()
        {
            byte[] result = new byte[2];
            try
            {
                // Rebuilds the first byte in the same bit order. A field holding anything but 0
                // and 1, or more than 8 digits in total, makes the conversion fail and is rethrown
                // as the generic exception below.
                string buildStr = _CW_15 + _CW_14 + _CW_13 + _CW_12 + _CW_8_11;
                byte byteData = Convert.ToByte(buildStr, 2);
                result[1] = this._CW_MID;
                result[0] = byteData;
            }
            catch
            {
                throw new Exception("协议控制字，获取异常！");
            }
            return result;
        }

    }
}
