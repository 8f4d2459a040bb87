/*
 * Exception type carrying only a message, named for helper timeouts.
 */
using System;

namespace Core.Utils
{
    public class BgHelperTimeoutException : Exception
    {
        public BgHelperTimeoutException(string message) : base(message)
        {
        }
    }
}
