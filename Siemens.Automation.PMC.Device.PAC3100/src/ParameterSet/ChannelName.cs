/*
 * Channel path constants. The archive handler and the computed data point attributes refer to
 * these slash-separated paths as exact, case-sensitive strings.
 */
namespace Siemens.Automation.PMC.Device.PAC3100.ParameterSet
{
    public static class ChannelName
    {
        public const string Energy_Wh_Import = "Energy/Wh/Import";
        public const string Energy_Wh_Export = "Energy/Wh/Export";

        public const string Energy_varh_ImportExportNet = "Energy/varh/ImportExportNet";
        public const string Energy_varh_Import = "Energy/varh/Import";
        public const string Energy_varh_Export = "Energy/varh/Export";

        public const string Counter_Counters_counter_all_parameter_changes = "Counter/Counters/counter all parameter changes";
    }
}
