/*
 * Shared static lock objects for callers to synchronise on.
 */
namespace CommonClasses
{
    public static class LockObjects
    {
        public static readonly object LockPing = new object();
        public static readonly object LockCmd = new object();
    }
}
