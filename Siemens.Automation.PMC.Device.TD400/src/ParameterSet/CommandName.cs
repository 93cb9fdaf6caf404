/*
 * Holds command names; TripTest looks up its command under the same literal and writes that
 * command's value.
 */
namespace Siemens.Automation.PMC.Device.TD400.ParameterSet
{
    public static class CommandName
    {
        public const string TripTest = "TripTest";
        public const string ActivateETU = "ActivateETU";
        public const string DeactivateETU = "DeactivateETU";
    }
}
