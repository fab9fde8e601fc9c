/*
 * Abstract parameter-query contract used by BraneTo.GetParam, plus an empty Param_Set holder.
 */
namespace SolnoNor.ProtocolParam
{
    public abstract class BaseGetParam
    {
        public abstract string SendCommand(string connID);
        public abstract object GetParamObject(string res);
    }

    public class Param_Set
    {

        public Param_Set()
        {

        }

    }
}
