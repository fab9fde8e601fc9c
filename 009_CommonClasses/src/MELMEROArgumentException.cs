/*
 * ArgumentException subtype that carries only a message, so callers can catch it separately.
 */
using System;

namespace CommonClasses
{
    public class MELMEROArgumentException : ArgumentException
    {
        public MELMEROArgumentException(string message)
            : base(message)
        {
        }
    }
}
