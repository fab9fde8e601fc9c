/*
 * Creates a T and returns what its GetParamObject builds from rtParam, cast to T; a result of
 * another subclass type makes the cast throw.
 */
namespace SolnoNor.ProtocolParam
{
    public class GetParamFactory
    {
        public GetParamFactory()
        {
        }
        public static T GetParamObject<T>(string rtParam) where T : BaseGetParam,new()
        {
            T t = new T();
            t = (T)t.GetParamObject(rtParam);
            return t;
        }
    }
}
