/*
 * Holds the property name strings for device identity, network settings and the Slot1 module, so
 * readers and writers use the same spelling.
 */
namespace Siemens.Automation.PMC.Device.PAC3200.ParameterSet
{
    public static class PropertyName
    {
        public const string Firmware = "Firmware"; //UID-85b5615a-eb76-41b4-8c04-d83d32c5e51c

        public const string Variant = "Variant"; //UID-e85dadd3-bc2d-499b-9b4c-dd0ebbda3c78

        /// <summary>
        /// Slot-specific properties carry the Slot1 prefix. The PROFINET entries below mirror the
        /// base MACAddress, SubnetMask and Gateway names for the slot module.
        /// </summary>
        public const string Slot1_PluggedModule = "Slot1_PluggedModule"; //UID-964cbd61-0b36-4bb2-a39a-bd547feb5102

        public const string PlantIdentifier = "PlantIdentifier"; //UID-1656a57a-96c5-4c9a-a167-d36c2fd69cb6

        public const string LocationIdentifier = "LocationIdentifier"; //UID-c5fba562-5a1d-44a3-a819-3282d12c0bae

        public const string IM0Data = "IM0Data"; //UID-df095311-0f4e-4940-8241-e55d7c427546

        public const string SubnetMask = "SubnetMask"; //UID-e7f16633-7256-4836-8473-485e5771a04e

        public const string Gateway = "Gateway"; //UID-ef343ff4-71ea-4110-8633-61c940877711

        public const string MACAddress = "MACAddress"; //UID-dd850438-a54a-4c5d-8e3b-849add56fa10

        public const string Slot1_PROFINET_MACAddress_1 = "Slot1_PROFINET_MACAddress_1"; //UID-72d9ecf5-823e-4c39-9041-128e62806ae8

        public const string Slot1_PROFINET_Subnet = "Slot1_PROFINET_Subnet"; //UID-0e294bac-29b2-46c3-ad28-9c28bc6e2203

        public const string Slot1_PROFINET_Gateway = "Slot1_PROFINET_Gateway"; //UID-c330d9e6-eb8d-41c2-8f0c-1728b390ace0

        public const string Slot1_NConductorData = "Slot1_NConductorData"; //UID-e9e0c78e-263c-42f4-9a70-b977abd080ad

        /// <summary>
        /// These mode property names share their wording with the NConductor_adc2Mode and
        /// NConductor_adc3Mode enums.
        /// </summary>
        public const string Slot1_NCONDUCTOR_adc2Mode = "Slot1_NCONDUCTOR_adc2Mode"; //UID-12814f8c-bf3c-4e04-9805-f3b2effb70fb

        public const string Slot1_NCONDUCTOR_adc3Mode = "Slot1_NCONDUCTOR_adc3Mode"; //UID-06d7332d-a507-4dad-96ed-1cb405abe9d4

        public const string Slot1_ModuleInfo = "Slot1_ModuleInfo"; //UID-4a833911-b022-434a-97bf-14bd71d15d84

        public const string ConnectionType = "ConnectionType"; //UID-ac123986-7675-40e0-8ece-20bcc317f6f4
    }
}
