/*
 * Holds the fixed string keys that name device properties, as compile-time constants in one static
 * class with no state or methods. Because they are const, C# copies each value into every assembly
 * that uses it, so a changed value only reaches callers once they are rebuilt. Most member names
 * equal their key; where a key holds characters a C# name cannot, the name puts underscores in
 * their place.
 */
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using System;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    /// <summary>
    /// Property keys. Several contain spaces, dots or "#", and lookups must use these strings
    /// exactly.
    /// </summary>
    public static class DataPoints
    {
        public const string COM = "COM";
        /// <summary>
        /// Each underscore in this name stands for a space in the key, so the key has two spaces
        /// and no underscore.
        /// </summary>
        public const string COM35_firmware_version = "COM35 firmware version";
        public const string FrameSize = "FrameSize";
        public const string ETU = "ETU";
        public const string In = "In";
        public const string Aic = "Aic";
        public const string Poles = "Poles";
        public const string Ue = "Ue";
        public const string ICW = "ICW";
        public const string GroundFaultModule = "GroundFaultModule";
        /// <summary>
        /// The first underscore stands for the space and the trailing one for the dot in the key.
        /// </summary>
        public const string Metering_Fct_ = "Metering Fct.";
        public const string BSS = "BSS";
        public const string BDA = "BDA";
        public const string ModulZSI = "ModulZSI";
        /// <summary>
        /// The double underscore in the member names stands for " #" in the key.
        /// </summary>
        public const string ModulDI__1 = "ModulDI #1";
        public const string ModulDI__2 = "ModulDI #2";
        /// <summary>
        /// The output keys follow the same " #" pattern as the input keys above, differing only in
        /// the letters after Modul and the number.
        /// </summary>
        public const string ModulDO__1 = "ModulDO #1";
        public const string ModulDO__2 = "ModulDO #2";
        public const string ModulAO__1 = "ModulAO #1";
        public const string ModulAO__2 = "ModulAO #2";
        public const string ModulConfOutput = "ModulConfOutput";
        public const string ControlEnableDPWrite = "ControlEnableDPWrite";
        /// <summary>
        /// GFModule and GFModule_COM15 are separate keys, apart from GroundFaultModule.
        /// </summary>
        public const string GFModule = "GFModule";
        public const string GFModule_COM15 = "GFModule_COM15";
        public const string StatusCubicleBusModule = "StatusCubicleBusModule";
        public const string EnvTripUnitName = "EnvTripUnitName";
        /// <summary>
        /// Here the underscore belongs to the key itself, unlike in COM35_firmware_version; the
        /// same holds for Baudrate_PropertyByte and EnvICWLine_ICW.
        /// </summary>
        public const string ControlInOutComBoxEx_PropertyByte = "ControlInOutComBoxEx_PropertyByte";
        public const string Baudrate_PropertyByte = "Baudrate_PropertyByte";
        public const string SubnetMask = "SubnetMask";
        public const string Gateway = "Gateway";
        public const string MACAddress = "MACAddress";
        public const string VersionFirmwareBinary = "VersionFirmwareBinary";
        public const string Type = "Type";
        public const string EnvRatingPlug = "EnvRatingPlug";
        public const string EnvInterruptClass = "EnvInterruptClass";
        public const string EnvSizeCircuitBreaker = "EnvSizeCircuitBreaker";
        public const string EnvPol = "EnvPol";
        public const string EnvICWLine_ICW = "EnvICWLine_ICW";
        public const string EnvLL = "EnvLL";
        public const string EnvIdentCircuitBreaker = "EnvIdentCircuitBreaker";
        public const string EnvEquipID = "EnvEquipID";
        public const string EnvHardSoftTripUnit = "EnvHardSoftTripUnit";
        /// <summary>
        /// Its values are those of PROP_METER_SETTINGS_DemandPeriodLength.
        /// </summary>
        public const string ParaDemandPeriodLength = "ParaDemandPeriodLength";
    }
}
