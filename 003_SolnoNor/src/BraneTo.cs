/*
 * Keeps every open reader connection in the static DIC_CONNECT, keyed by the parameter string used
 * to open it, and holds a single TCP Listener. The serial, TCP and 485 creators open a connection
 * and store it under a lock only if the open succeeds. CloseConn removes entries, and both
 * CloseAllConnect and CloseTcpServer go through it. SendCustomCommand and GetParam look
 * connections up by that same key, so callers must pass the exact creation string. Both then block
 * on the connection's WaitResponse, which pairs a reply with its request by control word.
 */
using SolnoNor.BelroroInterface;
using SolnoNor.Models;
using SolnoNor.MyConnect;
using SolnoNor.MyHelper;
using SolnoNor.Protocol;
using SolnoNor.ProtocolParam;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor
{
    public class BraneTo
    {
        public BraneTo() { }
        /// <summary>
        /// Only one listener is kept: OpenTcpServer closes and replaces it, and CloseTcpServer
        /// closes it and sets it back to null.
        /// </summary>
        public static Listener LISTENER = null;

        /// <summary>
        /// 关闭服务器时，是否关闭所有监听产生的连接
        /// </summary>
        public static bool ISCLOSE_LISTENER_CHILD_CONNECT = true;

        /// <summary>
        /// 存储连接对象
        /// </summary>
        public static Dictionary<string, BaseConnect> DIC_CONNECT = new Dictionary<string, BaseConnect>();

        /// <summary>
        /// One limit shared by all connection kinds: once DIC_CONNECT holds this many entries,
        /// every Create call returns false until a connection is closed.
        /// </summary>
        public static int MAX_CONNCET_COUNT = 10;

        public static Param_Set PARAM_SET = new Param_Set();
        public static RFID_Option RFID_OPTION = new RFID_Option();

        #region 1.创建网口连接客户端链接

        /// <summary>
        /// 创建串口连接
        /// </summary>
        /// <param name="seriaParam"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public static bool CreateSerialConn(string seriaParam, IAsynchronousMessage log)
        {
            // A key that is already open, or a full dictionary, is rejected with a log line, so
            // the same parameter string cannot be opened twice.
            if (!DIC_CONNECT.ContainsKey(seriaParam) && DIC_CONNECT.Count < MAX_CONNCET_COUNT)
            {
                BaseConnect connect = new SerialConnect(seriaParam);
                connect.log = log;
                // Only a connection that opened is stored; if OpenConnect fails, the object is
                // dropped and false is returned.
                if (connect.OpenConnect()) lock (DIC_CONNECT) DIC_CONNECT.Add(seriaParam, connect);
                else return false;
                return true;
            }
            else
            {
                log.WriteDebugMsg("当前连接已经打开，或连接达到上限！");
                return false;
            }
        }
        /// <summary>
        /// 创建Tcp连接
        /// </summary>
        /// <param name="tcpParam"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public static bool CreateTcpConn(string tcpParam, IAsynchronousMessage log)
        {
            // Same checks as CreateSerialConn, but a rejection returns false without logging.
            if (!DIC_CONNECT.ContainsKey(tcpParam) && DIC_CONNECT.Count < MAX_CONNCET_COUNT)
            {
                BaseConnect connect = new TcpConnect(tcpParam);
                connect.log = log;
                if (connect.OpenConnect()) lock (DIC_CONNECT) DIC_CONNECT.Add(tcpParam, connect);
                else return false;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// 创建485连接
        /// </summary>
        /// <param name="_485Param"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public static bool Create485Conn(string _485Param, IAsynchronousMessage log)
        {
            bool ret = false;
            try
            {
                // Expects three colon-separated parts: the first is the 485 address byte, and the
                // second and third are rejoined as the serial parameter, while the whole string
                // stays the dictionary key.
                string[] tmpArray = _485Param.Split(':');
                if (!DIC_CONNECT.ContainsKey(_485Param) && DIC_CONNECT.Count < MAX_CONNCET_COUNT)
                {
                    // For example "5:X:Y" opens a serial connection with "X:Y" and keeps only
                    // frames for address 5; fewer than three parts, or a first part outside 0 to
                    // 255, ends in the catch and returns false.
                    BaseConnect connect = new SerialConnect(tmpArray[1] + ":" + tmpArray[2]);
                    connect.Is485 = true;
                    connect._485Mac = Byte.Parse(tmpArray[0]);
                    connect.log = log;
                    if (connect.OpenConnect()) lock (DIC_CONNECT) DIC_CONNECT.Add(_485Param, connect);
                    else return false;
                    return true;
                }
            }
            catch { return false; }

            // Reached only when the key is already open or the limit is hit, so it returns false.
            return ret;
        }

        /// <summary>
        /// 关闭指定连接
        /// </summary>
        /// <param name="ConnectID"></param>
        public static void CloseConn(string ConnectID)
        {
            // Unknown IDs are ignored, and any exception from CloseConnect is swallowed.
            lock (DIC_CONNECT)
            {
                try
                {
                    if (DIC_CONNECT.ContainsKey(ConnectID))
                    {
                        DIC_CONNECT[ConnectID].CloseConnect();
                        DIC_CONNECT.Remove(ConnectID);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// 关闭所有连接
        /// </summary>
        public static void CloseAllConnect()
        {
            try
            {
                // Iterates over a copy of the keys because CloseConn removes entries from
                // DIC_CONNECT.
                foreach (string key in new List<string>(DIC_CONNECT.Keys))
                {
                    CloseConn(key);
                }
            }
            catch { }
        }

        #endregion

        #region 2.创建服务器TCP监听客户端链接

        /// <summary>
        /// 创建监听Tcp连接
        /// </summary>
        /// <param name="serverIP"></param>
        /// <param name="serverPort"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public static bool OpenTcpServer(string serverIP, string serverPort, IAsynchronousMessage log)
        {
            bool ret = false;
            try
            {
                // A second call closes the earlier listener first, so this also restarts the
                // server on new settings.
                if (LISTENER != null) LISTENER.Close();
                LISTENER = new Listener(serverIP, serverPort, log);
                LISTENER.Start();
                ret = true;
            }
            catch { ret = false; }
            return ret;
        }


        /// <summary>
        /// 关闭tcp服务
        /// </summary>
        public static void CloseTcpServer()
        {
            if (LISTENER != null)
            {
                LISTENER.Close();
                LISTENER = null;
            }

            //是否关闭子连接
            if (ISCLOSE_LISTENER_CHILD_CONNECT)
            {
                // Copy of the keys, since CloseConn removes entries while looping.
                foreach (string key in new List<string>(DIC_CONNECT.Keys))
                {
                    if (DIC_CONNECT[key].ConnectType == 3)
                    {
                        CloseConn(key);
                    }
                }
            }
        }

        /// <summary>
        /// 获取服务器开启状态
        /// </summary>
        /// <returns></returns>
        public static bool GetServerStartUp()
        {
            // False when no listener exists; otherwise the listener's own started flag.
            if (LISTENER == null) return false;
            else return LISTENER.isLisStartOrStop;
        }

        #endregion

        /// <summary>
        /// 发送自定数据，返回回复帧的解析结果
        /// 如果超时或者异常等都返回空字符串
        /// </summary>
        /// <param name="connID"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string SendCustomCommand(string connID, string param)
        {
            string ret = "";
            try
            {
                // Frame layout: 0xAA, then the bytes of the hex string param, then a two-byte
                // CRC16 computed over the param bytes only, without the 0xAA. For example, param
                // "01 02" gives AA 01 02 followed by the CRC.
                List<byte> list = new List<byte>();
                //固定AA
                list.Add(0xAA);
                //固定参数
                byte[] param_Byte = MyString.StringToByte(param);
                list.AddRange(param_Byte);
                //生成CRC
                byte[] lenCrc = Helper_Protocol.CRC16_8005(param_Byte, param_Byte.Length);
                list.AddRange(lenCrc);
                //生成协议对象
                BaseFrame frame = new BaseFrame(list.ToArray());
                // An unknown connID throws KeyNotFoundException here, which the catch turns into
                // an empty string.
                if (frame != null) DIC_CONNECT[connID].SendSingleFrame(frame);
                // BaseFrame's type name carries no control word, so the reply is matched against
                // the sent frame. On timeout WaitResponse returns null, the next call throws into
                // the catch, and "" is returned.
                BaseFrame bf = DIC_CONNECT[connID].WaitResponse<BaseFrame>(frame);
                ret=bf.GetReturnData() ;
            }
            catch (Exception) { ret = ""; }
            return ret;
        }

        /// <summary>
        /// 通用获取参数接口
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="connID"></param>
        /// <returns></returns>
        public static T GetParam<T>(string connID) where T : BaseGetParam, new()
        {
            // The T instance is used only to send the query; the object returned is the one
            // GetParamFactory builds from the reply string.
            T temp = new T();
            string res = temp.SendCommand(connID);
            temp=GetParamFactory.GetParamObject<T>(res);
            return temp;
        }

    }
}
