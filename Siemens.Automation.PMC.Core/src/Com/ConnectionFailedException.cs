/*
 * Exception type that carries only a caller-supplied message text.
 */
using System;

namespace Siemens.Automation.PMC.Core.Com
{
    /// <inheritdoc />
    public class ConnectionFailedException : Exception
    {
        public ConnectionFailedException(string message) : base(message)
        {
        }
    }
}
