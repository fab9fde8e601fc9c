/*
 * Holds the connection-type enum nested inside the MyEnum class.
 */
namespace SolnoNor
{
    public class MyEnum
    {
        /// <summary>
        /// 连接类型 3:tcp,4:serial
        /// </summary>
        public enum ConnectionType
        {
            TCP = 3,
            RS232 = 4
        }
    }
}
