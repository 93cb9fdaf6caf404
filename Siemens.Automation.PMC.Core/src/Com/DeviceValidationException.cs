/*
 * Device action exception that also carries a DeviceValidationError; its fixed title string is
 * returned unchanged for every culture asked for.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com
{
    /// <inheritdoc />
    public class DeviceValidationException : DeviceActionException
    {
        public DeviceValidationError Error { get; }

        public DeviceValidationException(DeviceValidationError error, string title, DeviceAction deviceAction)
            : base(c => title, deviceAction: deviceAction)
        {
            Error = error;
        }
    }
}
