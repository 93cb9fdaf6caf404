/*
 * Raised by the password check after the user declines and the link is dropped.
 */
using System;

namespace Siemens.Automation.PMC.Device.TD400
{
    public class PasswordExpiredException : Exception
    {
        public PasswordExpiredException(string message) : base(message)
        {
        }
    }
}
