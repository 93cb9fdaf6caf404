/*
 * Holds property names as string constants; each value is the same text as its constant's name.
 */
namespace Siemens.Automation.PMC.Device.PAC2200.ParameterSet
{
    /// <summary>
    /// to get a valid property name call e.g. <c>var name = PropertyName.Variant;</c>
    /// </summary>
    public static class PropertyName
    {
        public const string Firmware = "Firmware";
        public const string Variant = "Variant";
        public const string PlantIdentifier = "PlantIdentifier";
        public const string LocationIdentifier = "LocationIdentifier";
        public const string IM0Data = "IM0Data";
        public const string SubnetMask = "SubnetMask";
        public const string Gateway = "Gateway";
        public const string MACAddress = "MACAddress";
        public const string ConnectionType = "ConnectionType";
        /// <summary>
        /// These two names are also passed to ArchiveDataProvider's base constructor, so they must
        /// stay in step with it.
        /// </summary>
        public const string AggregationStage1Periodlength = "AggregationStage1Periodlength";
        public const string AggregationStage2Periodlength = "AggregationStage2Periodlength";
    }
}
