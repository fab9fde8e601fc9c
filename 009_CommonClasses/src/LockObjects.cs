/*
 * Process-wide lock objects: one serializes ping attempts, the other arp runs.
 */
namespace CommonClasses
{
    public static class LockObjects
    {
        public static readonly object LockPing = new object();
        public static readonly object LockCmd = new object();
    }
}
