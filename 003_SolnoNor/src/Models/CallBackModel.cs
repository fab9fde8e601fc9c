/*
 * Holds one callback as a CallBackEnum kind plus an untyped parameter. Both properties only read
 * and write their backing fields, so readers must cast the parameter to whatever type the caller
 * stored.
 */
using System;

namespace SolnoNor.Models
{
    public class CallBackModel
    {
        private CallBackEnum _CallBackType;
        private Object _CallBackParam;

        /// <summary>
        /// 回调类型
        /// </summary>
        public CallBackEnum CallBackType
        {
            get
            {
                return _CallBackType;
            }
            set
            {
                _CallBackType = value;
            }
        }
        /// <summary>
        /// 回调参数
        /// </summary>
        public Object CallBackParam
        {
            get
            {
                return _CallBackParam;
            }
            set
            {
                _CallBackParam = value;
            }
        }
    }
}
