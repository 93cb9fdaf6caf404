using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC
{
    /// <summary>
    /// Result of checking a parameter value; only Success means the value is usable.
    /// </summary>
    public enum PropertyValueValidationStatus
    {
        OutOfRange,
        InvalidValue,
        LengthExceeded,
        Success,
        HighLimitViolation,

        // The names the app's parameter screen uses; a value out of range gets the message that
        // names both limits.
        Ok = Success,
        FormatInvalid = InvalidValue,
        LowLimitViolation = OutOfRange
    }

    /// <summary>
    /// Formats parameter values for display and storage and checks user input.
    /// </summary>
    public interface IFormatter
    {
        string FormatProjectParameters();
        string FormatDeviceParamters(string deviceValue);
        string GetValueForStorage(string rawValue, string formattedValue);
        /// <summary>
        /// outValue holds the checked value; callers read it only on Success.
        /// </summary>
        PropertyValueValidationStatus TryGetValidParameterValue(string value, out string outValue);
        string AutoCorrectValue(string value);
    }
}
