/*
 * Exception for communication failures, carrying a message and, optionally, the exception that
 * caused it.
 */
using System;

namespace Siemens.Automation.PMC.Core.Com
{
    public class CommunicationException : Exception
    {
        public CommunicationException(string message)
            : base(message)
        {
        }
        public CommunicationException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
