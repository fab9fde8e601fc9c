/*
 * Argument exception that only forwards its message to ArgumentException.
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
