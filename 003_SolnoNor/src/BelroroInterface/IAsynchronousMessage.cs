/*
 * Callback interface the client implements to receive the library's output. It carries debug and
 * log text, link open and close events keyed by connection ID, each uploaded tag plus an
 * end-of-upload signal, and GPI state changes.
 */
using SolnoNor.Models;

namespace SolnoNor.BelroroInterface
{
    /// <summary>
    /// 接口类型
    /// 由客户端调用传入的类，拓展API的输出
    /// </summary>
    public interface IAsynchronousMessage
    {
        /// <summary>
        /// 查看调试日志
        /// </summary>
        void WriteDebugMsg(string msg);
        /// <summary>
        /// 查看日志到文本
        /// </summary>
        void WriteLog(string msg);
        /// <summary>
        /// 链接读写器
        /// </summary>
        void PortConneting(string connID);
        /// <summary>
        /// 关闭读写器
        /// </summary>
        void PortClosing(string connID);
        /// <summary>
        /// 不断传入标签到客户端
        /// </summary>
        void OutPutTags(Tag_Model tag);
        /// <summary>
        /// 主动上传命令结束，便于客户端判断结束
        /// </summary>
        void OutPutTagsOver();
		
		void GPIControlMsg(int gpiIndex,int gpiState,int startOrStop);
    }
}
