/*
 * Lists IP address classes A to C plus Undefined, with a change delegate.
 */
namespace AdminConsolCS.UserControls
{
    public delegate void ClassChangedEventHandler(object sender, IPClass newClass);

    public enum IPClass
    {
        ClassA = 0,
        ClassB = 1,
        ClassC = 2,
        Undefined = 3
    }
}
