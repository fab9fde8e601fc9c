/*
 * Shares a pattern matching four dot-separated runs of one to three digits.
 */
namespace CommonClasses
{
    public static class Constants
    {
        public const string ipPattern = @"\b\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}\b";
    }
}
