/*
 * Property key constants, each equal to its own identifier. Keys that are looked up must match
 * these strings exactly, including case.
 */
namespace Siemens.Automation.PMC.Device.PAC3100.ParameterSet
{
    public static class PropertyName
    {
        public const string Firmware = "Firmware";
        public const string Variant = "Variant";

        public const string PlantIdentifier = "PlantIdentifier";
        public const string LocationIdentifier = "LocationIdentifier";

        public const string IM0Data = "IM0Data";

        public const string ConnectionType = "ConnectionType";

        public const string ActiveEnergyCounterFunction = "ActiveEnergyCounterFunction";
        public const string ReactiveEnergyCounterFunction = "ReactiveEnergyCounterFunction";
    }
}
