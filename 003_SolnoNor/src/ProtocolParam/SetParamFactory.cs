/*
 * Empty factory and empty abstract base for parameter setting.
 */
namespace SolnoNor.ProtocolParam
{
    public class SetParamFactory
    {
        public SetParamFactory() { }
    }

    public abstract class BaseSetParam
    {
        public BaseSetParam() { }
    }
}
