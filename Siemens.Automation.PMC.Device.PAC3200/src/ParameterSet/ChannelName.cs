/*
 * Holds the channel path strings used for this device's energy, counter, module and status
 * channels, so every caller uses the same spelling.
 */
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.PAC3200.ParameterSet 
{ 
    public static class ChannelName
    {
        /// <summary>
        /// The eight energy names combine a unit (Wh or varh), a direction and a tariff period.
        /// ArchiveDataHandler archives all eight, mapping OnPeak to tariff1 and OffPeak to tariff2.
        /// </summary>
        public const string Energy_Wh_Import_OnPeak_Sum = "Energy/Wh/Import/OnPeak/Sum"; //UID-2b955ca9-c769-45e8-a659-1ce754e84dc6

        public const string Energy_Wh_Import_OffPeak_Sum = "Energy/Wh/Import/OffPeak/Sum"; //UID-82166309-c044-4df9-91a0-e17e29748c39

        public const string Energy_Wh_Export_OnPeak_Sum = "Energy/Wh/Export/OnPeak/Sum"; //UID-fdfb7c54-a813-45b4-b1e7-f14b65631963

        public const string Energy_Wh_Export_OffPeak_Sum = "Energy/Wh/Export/OffPeak/Sum"; //UID-59e2d11d-c678-4f67-99d1-639c55f06860

        public const string Energy_varh_Import_OnPeak_Sum = "Energy/varh/Import/OnPeak/Sum"; //UID-a7ea47a2-a0ef-48f2-a11c-d2fcebcfade0

        public const string Energy_varh_Import_OffPeak_Sum = "Energy/varh/Import/OffPeak/Sum"; //UID-ac1befad-c9e3-48c7-9f5f-c33c239e77cf

        public const string Energy_varh_Export_OnPeak_Sum = "Energy/varh/Export/OnPeak/Sum"; //UID-56b4e99a-9450-418f-9555-ed05605042e7

        public const string Energy_varh_Export_OffPeak_Sum = "Energy/varh/Export/OffPeak/Sum"; //UID-44d6c3a2-04f3-4c35-81af-41c55e2f4edf

        /// <summary>
        /// Unlike the names around it, this one contains spaces, and it is not among the archived
        /// points.
        /// </summary>
        public const string Counter_counter_all_parameter_changes = "Counter/counter all parameter changes"; //UID-a50de9bd-49f4-4051-a028-e52aa7feeb9d

        /// <summary>
        /// Archived as an unsigned integer into the record field counter_universal1.
        /// </summary>
        public const string Counter_Universal = "Counter/Universal"; //UID-9f1207aa-ee57-48f1-ad51-99a1d62adec8

        public const string Module = "Module"; //UID-0ed8241f-7a3c-4055-94cb-3b39747fe135

        /// <summary>
        /// The Slot1 channel names use underscores instead of the slash-separated path style above,
        /// matching the Slot1 names in PropertyName.
        /// </summary>
        public const string Slot1_NCONDUCTOR_NCurrent = "Slot1_NCONDUCTOR_NCurrent"; //UID-07aba2c6-3b87-47f9-ab00-f79ac3269528

        public const string Slot1_NCONDUCTOR_Adc2_020mA = "Slot1_NCONDUCTOR_Adc2_020mA"; //UID-f8c6c9cf-19b0-4124-9c03-51b3b00d367b

        public const string Slot1_NCONDUCTOR_Adc3_020mA = "Slot1_NCONDUCTOR_Adc3_020mA"; //UID-dbf5e948-c794-4d50-939d-9fe81b2b8869

        public const string Local_Device_Status_DiagnosticsAndStatus = "Local_Device_Status/DiagnosticsAndStatus"; //UID-fcb7f110-6b87-48ac-b501-d39242659b68
    }
}
