/*
 * Wraps a DeviceInformation.Validation in a private field. No message is passed to the base
 * exception.
 */
using System;

namespace Siemens.Automation.PMC.Core.Com
{
    public class DeviceActionValidationException : Exception
    {
        private readonly DeviceInformation.Validation _validation;

        public DeviceActionValidationException(DeviceInformation.Validation validation)
        {
            _validation = validation;
        }
    }
}
