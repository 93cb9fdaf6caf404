/*
 * Exception whose title, details and explanation are functions of a CultureInfo, so the text is
 * produced per requested culture; it can also hold the related device action and an inner
 * exception.
 */
using System;
using System.Globalization;

namespace Siemens.Automation.PMC.Core.Com
{
    /// <inheritdoc />
    public class DeviceActionException : DetailedException
    {
        public IDeviceAction DeviceAction { get; }

        public DeviceActionException(Func<CultureInfo, string> title = null,
            Func<CultureInfo, string> details = null,
            Func<CultureInfo, string> explanation = null, IDeviceAction deviceAction = null,
            Exception innerException = null) : base(title, details, explanation, innerException)
        {
            DeviceAction = deviceAction;
        }
    }
}
