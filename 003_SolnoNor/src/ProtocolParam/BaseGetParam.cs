/*
 * Base for parameter objects. Subclasses send a command on a connection id and build an instance
 * of themselves from a reply string. They share two message texts and the IsReturn flag, which
 * starts false.
 */
namespace SolnoNor.ProtocolParam
{
    public abstract class BaseGetParam
    {
        protected string S_TIMEOUT = "连接超时！";
        protected string S_EXCPTION = "参数错误！";
        /// <summary>
        /// 指令是否成功发送
        /// </summary>
        private bool _IsReturn = false;
        /// <summary>
        /// Tcp,Udp 异步发送时无返回，且返回超时等待
        /// </summary>
        public bool IsReturn
        {
            get
            {
                return _IsReturn;
            }
            set
            {
                _IsReturn = value;
            }
        }
        public abstract string SendCommand(string connID);
        public abstract BaseGetParam GetParamObject(string rtParam);
    }
}
