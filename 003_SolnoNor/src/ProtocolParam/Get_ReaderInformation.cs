/*
 * Queries a connected reader for its information and parses the answer into Version, Name and
 * PowerOnTime. SendCommand sends a Frame_0001_00 over the connection stored under connID in
 * BraneTo.DIC_CONNECT and returns the reply's GetReturnData string, or S_TIMEOUT or S_EXCPTION.
 * GetParamObject takes that string and fills the properties, so the two calls are used in that
 * order with the string passed between them.
 */
using System;

namespace SolnoNor.ProtocolParam
{
    /// <summary>
    /// 命令==》02 17 aa|bb|cc|dd|ee|ff|gg|hh
    /// </summary>
    public class Get_ReaderInformation : BaseGetParam 
    {
        private string _Version;
        /// <summary>
        /// 协议版本
        /// </summary>
        public string Version
        {
            get { return _Version; }
            set { _Version = value; }
        }
        private string _Name;
        /// <summary>
        /// 设备名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        /// <summary>
        /// Filled by uint.Parse from the third reply field.
        /// </summary>
        private uint _PowerOnTime;
        /// <summary>
        /// 读写器上电时间
        /// </summary>
        public uint PowerOnTime
        {
            get { return _PowerOnTime; }
            set { _PowerOnTime = value; }
        }

        public override string SendCommand(string connID)
        {
            // Starts as S_TIMEOUT, so a null reply from WaitResponse is reported as a timeout.
            string rt = S_TIMEOUT;
            try
            {
                Protocol.BaseFrame cmd = new Protocol.Frame_0001_00();
                // An unknown connID throws KeyNotFoundException here, and the catch turns it into
                // S_EXCPTION.
                BraneTo.DIC_CONNECT[connID].SendSingleFrame(cmd);
                Protocol.BaseFrame rtCmd = BraneTo.DIC_CONNECT[connID].WaitResponse<Protocol.Frame_0001_00>();
                if (rtCmd != null)
                    rt = rtCmd.GetReturnData();
            }
            catch (Exception)
            {
                // Any failure, including one from GetReturnData, returns S_EXCPTION instead of
                // throwing.
                rt = S_EXCPTION;
            }
            return rt;
        }

        public override BaseGetParam GetParamObject(string rtParam)
        {
            // Both sentinel strings set IsReturn to false and leave the properties unchanged.
            if (rtParam.Equals(S_TIMEOUT))
            {
                this.IsReturn = false;
            }
            else if (rtParam.Equals(S_EXCPTION))
            {
                this.IsReturn = false;
            }
            else
            {
                this.IsReturn = true;
                string[] Params = rtParam.Split('|');
                // The properties are set on this instance only when the reply splits into exactly
                // three fields. With any other count IsReturn is still true, but the values stay
                // as they were. A non-numeric third field makes uint.Parse throw, and nothing here
                // catches it.
                if (Params.Length == 3)
                {
                    this.Version = Params[0];
                    this.Name = Params[1];
                    this.PowerOnTime = uint.Parse(Params[2]);
                }
            }
            return this;
        }
    }
}
