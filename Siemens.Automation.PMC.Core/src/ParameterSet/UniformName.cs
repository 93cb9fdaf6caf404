/*
 * Describes one uniform name read from an XML element: its category, name, data type, unit and
 * per-device mnemonics. English and German text, description and abbreviation are fetched from the
 * UniformNames resources by suffixing Name with _Text, _Description or _Abbreviation. The string
 * constants are names of the same form as Name and can be used as keys with UniformNames, whose
 * lookups ignore case. Mnemonics are filtered per device type asynchronously, using the first
 * identifier the TypeId reports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    /// <summary>
    /// Shows name, data type and unit in the debugger instead of the type name.
    /// </summary>
    [DebuggerDisplay("{Name},{DataType},{Unit}")]
    public class UniformName
    {
        /// <summary>
        /// Fixed cultures shared by all instances, so the En and De properties do not depend on the
        /// current UI culture.
        /// </summary>
        private static readonly CultureInfo EnCulture = new CultureInfo("en-US");
        private static readonly CultureInfo DeCulture = new CultureInfo("de-DE");

        /// <summary>
        /// Each field is read from the child element of the same name; Mnemonics becomes an array
        /// of (device, mnemonic) pairs, one per Mnemonic element, in document order.
        /// </summary>
        public UniformName(XElement uniformName)
        {
            Category = uniformName.GetElement("Category").GetValue<string>();
            Name = uniformName.GetElement("Name").GetValue<string>();
            DataType = uniformName.GetElement("DataType").GetValue<string>();
            Unit = uniformName.GetElement("Unit").GetValue<string>();
            Mnemonics = uniformName.GetElements("Mnemonic")
                .Select(x => (device: x.GetAttributeValue("device", ""), mnemonic: x.GetValue())).ToArray();
        }

        /// <summary>
        /// Slot-numbered order number names, separate from ORDER_NUMBER below.
        /// </summary>
        public const string OrderNumberSlot1 = "ORDER_NUMBER_SLOT1";
        public const string OrderNumberSlot2 = "ORDER_NUMBER_SLOT2";

        /// <summary>
        /// A UniformName whose Name is one of these forms its resource keys from it, as in
        /// MANUFACTURER_ID_Text.
        /// </summary>
        public const string ManufacturerId = "MANUFACTURER_ID";
        public const string OrderNumber = "ORDER_NUMBER";
        public const string SerialNumber = "SERIAL_NUMBER";
        public const string HardwareVersion = "HARDWARE_VERSION";
        public const string FirmwareVersion = "FIRMWARE_VERSION";
        public const string PlantIdentifier = "PLANT_IDENTIFIER";
        public const string LocationIdentifier = "LOCATION_IDENTIFIER";
        public const string InstallationDate = "INSTALLATION_DATE";

        public const string IrA = "IR_A";
        /// <summary>
        /// L1, L2, L3 and N each have _MINTS and _MAXTS companions, while CURRENT_G and
        /// CURRENT_AVERAGE have none.
        /// </summary>
        public const string CurrentL1="CURRENT_L1";
        public const string CurrentL1Mints = "CURRENT_L1_MINTS";
        public const string CurrentL1Maxts = "CURRENT_L1_MAXTS";
        public const string CurrentL2="CURRENT_L2";
        public const string CurrentL2Mints = "CURRENT_L2_MINTS";
        public const string CurrentL2Maxts = "CURRENT_L2_MAXTS";
        public const string CurrentL3="CURRENT_L3";
        public const string CurrentL3Mints = "CURRENT_L3_MINTS";
        public const string CurrentL3Maxts = "CURRENT_L3_MAXTS";
        public const string CurrentN="CURRENT_N";
        public const string CurrentNMints = "CURRENT_N_MINTS";
        public const string CurrentNMaxts = "CURRENT_N_MAXTS";
        public const string CurrentG="CURRENT_G";
        public const string CurrentAverage="CURRENT_AVERAGE";

        /// <summary>
        /// CURRENT_MAX and CURRENT_MAX_PHASE stand outside the per-conductor pattern above.
        /// </summary>
        public const string CurrentMax = "CURRENT_MAX";
        public const string CurrentMaxPhase = "CURRENT_MAX_PHASE";

        /// <summary>
        /// Voltages for each of L1, L2, L3 and each pair L1L2, L2L3, L3L1, every one with _MINTS
        /// and _MAXTS companions.
        /// </summary>
        public const string VoltageL1="VOLTAGE_L1";
        public const string VoltageL1Mints = "VOLTAGE_L1_MINTS";
        public const string VoltageL1Maxts = "VOLTAGE_L1_MAXTS";
        public const string VoltageL2="VOLTAGE_L2";
        public const string VoltageL2Mints = "VOLTAGE_L2_MINTS";
        public const string VoltageL2Maxts = "VOLTAGE_L2_MAXTS";
        public const string VoltageL3="VOLTAGE_L3";
        public const string VoltageL3Mints = "VOLTAGE_L3_MINTS";
        public const string VoltageL3Maxts = "VOLTAGE_L3_MAXTS";
        public const string VoltageL1L2="VOLTAGE_L1L2";
        public const string VoltageL1L2Mints = "VOLTAGE_L1L2_MINTS";
        public const string VoltageL1L2Maxts = "VOLTAGE_L1L2_MAXTS";
        public const string VoltageL2L3="VOLTAGE_L2L3";
        public const string VoltageL2L3Mints = "VOLTAGE_L2L3_MINTS";
        public const string VoltageL2L3Maxts = "VOLTAGE_L2L3_MAXTS";
        public const string VoltageL3L1="VOLTAGE_L3L1";
        public const string VoltageL3L1Mints = "VOLTAGE_L3L1_MINTS";
        public const string VoltageL3L1Maxts = "VOLTAGE_L3L1_MAXTS";

        /// <summary>
        /// Per-phase active power names, each with _MINTS and _MAXTS companions; the total names
        /// follow.
        /// </summary>
        public const string ActivePowerL1 = "ACTIVE_POWER_L1";
        public const string ActivePowerL1Mints = "ACTIVE_POWER_L1_MINTS";
        public const string ActivePowerL1Maxts = "ACTIVE_POWER_L1_MAXTS";
        public const string ActivePowerL2 = "ACTIVE_POWER_L2";
        public const string ActivePowerL2Mints = "ACTIVE_POWER_L2_MINTS";
        public const string ActivePowerL2Maxts = "ACTIVE_POWER_L2_MAXTS";
        public const string ActivePowerL3 = "ACTIVE_POWER_L3";        
        public const string ActivePowerL3Mints = "ACTIVE_POWER_L3_MINTS";
        public const string ActivePowerL3Maxts = "ACTIVE_POWER_L3_MAXTS";
        /// <summary>
        /// The total ACTIVE_POWER has both _MIN/_MAX and _MINTS/_MAXTS forms, unlike the per-phase
        /// names.
        /// </summary>
        public const string ActivePower = "ACTIVE_POWER";
        public const string ActivePowerMin = "ACTIVE_POWER_MIN";
        public const string ActivePowerMints = "ACTIVE_POWER_MINTS";
        public const string ActivePowerMax = "ACTIVE_POWER_MAX";
        public const string ActivePowerMaxts = "ACTIVE_POWER_MAXTS";
        public const string ActivePowerSlidingMints = "ACTIVE_POWER_SLIDING_MINTS";
        public const string ActivePowerSlidingMaxts = "ACTIVE_POWER_SLIDING_MAXTS";
        /// <summary>
        /// These names split into export and import and into ACT and MOM periods; only the
        /// cumulated ones appear with both ACT and MOM.
        /// </summary>
        public const string ActivePowerAverageExportActPeriod = "ACTIVE_POWER_AVERAGE_EXPORT_ACT_PERIOD";
        public const string ActivePowerAverageImportActPeriod = "ACTIVE_POWER_AVERAGE_IMPORT_ACT_PERIOD";
        public const string ActivePowerActPeriodMin = "ACTIVE_POWER_ACT_PERIOD_MIN";
        public const string ActivePowerActPeriodMax = "ACTIVE_POWER_ACT_PERIOD_MAX";
        public const string ActivePowerCumulatedExportActPeriod = "ACTIVE_POWER_CUMULATED_EXPORT_ACT_PERIOD";
        public const string ActivePowerCumulatedImportActPeriod = "ACTIVE_POWER_CUMULATED_IMPORT_ACT_PERIOD";
        public const string ActivePowerCumulatedImportMomPeriod = "ACTIVE_POWER_CUMULATED_IMPORT_MOM_PERIOD";
        public const string ActivePowerCumulatedExportMomPeriod = "ACTIVE_POWER_CUMULATED_EXPORT_MOM_PERIOD";

        /// <summary>
        /// Reactive power per phase for Q1, QN and QTOT, with no _MINTS or _MAXTS companions.
        /// </summary>
        public const string ReactivePowerQ1L1 = "REACTIVE_POWER_Q1_L1";
        public const string ReactivePowerQ1L2 = "REACTIVE_POWER_Q1_L2";
        public const string ReactivePowerQ1L3 = "REACTIVE_POWER_Q1_L3";
        public const string ReactivePowerQnL1 = "REACTIVE_POWER_QN_L1";
        public const string ReactivePowerQnL2= "REACTIVE_POWER_QN_L2";
        public const string ReactivePowerQnL3= "REACTIVE_POWER_QN_L3";
        public const string ReactivePowerQtotL1  = "REACTIVE_POWER_QTOT_L1";
        public const string ReactivePowerQtotL2 = "REACTIVE_POWER_QTOT_L2";
        public const string ReactivePowerQtotL3 = "REACTIVE_POWER_QTOT_L3";

        /// <summary>
        /// Apparent power carries _MIN, _MINTS, _MAX and _MAXTS only on the total, not on L1 to L3.
        /// </summary>
        public const string ApparentPowerL1 = "APPARENT_POWER_L1";
        public const string ApparentPowerL2 = "APPARENT_POWER_L2";
        public const string ApparentPowerL3 = "APPARENT_POWER_L3";
        public const string ApparentPower = "APPARENT_POWER";
        public const string ApparentPowerMin = "APPARENT_POWER_MIN";
        public const string ApparentPowerMints = "APPARENT_POWER_MINTS";
        public const string ApparentPowerMax = "APPARENT_POWER_MAX";
        public const string ApparentPowerMaxts = "APPARENT_POWER_MAXTS";
        public const string ApparentPowerCumulatedActPeriod = "APPARENT_POWER_CUMULATED_ACT_PERIOD";
        public const string ApparentPowerActPeriodMin = "APPARENT_POWER_ACT_PERIOD_MIN";
        public const string ApparentPowerActPeriodMax = "APPARENT_POWER_ACT_PERIOD_MAX";

        /// <summary>
        /// POWER_FACTOR carries _MIN, _MINTS, _MAX and _MAXTS; the SLIDING variant carries only
        /// _MINTS and _MAXTS.
        /// </summary>
        public const string PowerFactor = "POWER_FACTOR";
        public const string PowerFactorMin = "POWER_FACTOR_MIN";
        public const string PowerFactorMints = "POWER_FACTOR_MINTS";
        public const string PowerFactorMax = "POWER_FACTOR_MAX";
        public const string PowerFactorMaxts = "POWER_FACTOR_MAXTS";
        public const string PowerFactorSliding = "POWER_FACTOR_SLIDING";
        public const string PowerFactorSlidingMints = "POWER_FACTOR_SLIDING_MINTS";
        public const string PowerFactorSlidingMaxts = "POWER_FACTOR_SLIDING_MAXTS";

        /// <summary>
        /// Energy names cover export and import across TARIFF1 and TARIFF2, for active and reactive
        /// energy alike.
        /// </summary>
        public const string ActiveEnergyExportTariff1 = "ACTIVE_ENERGY_EXPORT_TARIFF1";
        public const string ActiveEnergyExportTariff2 = "ACTIVE_ENERGY_EXPORT_TARIFF2";
        public const string ActiveEnergyImportTariff1 = "ACTIVE_ENERGY_IMPORT_TARIFF1";
        public const string ActiveEnergyImportTariff2 = "ACTIVE_ENERGY_IMPORT_TARIFF2";

        public const string ReactiveEnergyExportTariff1 = "REACTIVE_ENERGY_EXPORT_TARIFF1";
        public const string ReactiveEnergyExportTariff2 = "REACTIVE_ENERGY_EXPORT_TARIFF2";
        public const string ReactiveEnergyImportTariff1 = "REACTIVE_ENERGY_IMPORT_TARIFF1";
        public const string ReactiveEnergyImportTariff2 = "REACTIVE_ENERGY_IMPORT_TARIFF2";

        /// <summary>
        /// A UniformName whose Name is CIRCUIT_BREAKER_STATE looks up CIRCUIT_BREAKER_STATE_Text,
        /// CIRCUIT_BREAKER_STATE_Description and so on.
        /// </summary>
        public const string CircuitBreakerPosition = "CIRCUIT_BREAKER_POSITION";
        public const string CircuitBreakerState = "CIRCUIT_BREAKER_STATE";

        public const string DrawOutFrameAvailable  = "DRAW_OUT_FRAME_AVAILABLE";

        /// <summary>
        /// The five trip counter names are one each for L, S, I, N and G.
        /// </summary>
        public const string TripReason = "TRIP_REASON";
        public const string WarningReason = "WARNING_REASON";
        public const string Health = "HEALTH";
        public const string RemainingLifetime = "REMAINING_LIFETIME";
        public const string RemainingLifetimeStatus  = "REMAINING_LIFETIME_STATUS";
        public const string LTripCounter = "L_TRIP_COUNTER";
        public const string STripCounter = "S_TRIP_COUNTER";
        public const string ITripCounter = "I_TRIP_COUNTER";
        public const string NTripCounter = "N_TRIP_COUNTER";
        public const string GTripCounter = "G_TRIP_COUNTER";

        public const string LastMessagesOid = "LAST_MESSAGES_OID";

        public const string UniversalCounter1 = "UNIVERSAL_COUNTER1";
        public const string UniversalCounter2 = "UNIVERSAL_COUNTER2";

        /// <summary>
        /// For these last names too, GetText, GetDescription and GetAbbreviation form keys the same
        /// way as for the names above.
        /// </summary>
        public const string ChangeConnection = "CHANGE_CONNECTION";
        public const string Identify = "IDENTIFY";
        public const string SetDateTime = "SET_DATE_TIME";
        public const string Reboot = "REBOOT";
        public const string Reset = "RESET";
        public const string ImportProject = "IMPORT_PROJECT";
        public const string ExportProject = "EXPORT_PROJECT";
        public const string UpdateFirmware = "UPDATE_FIRMWARE";


        /// <summary>
        /// Category values also count as known names in UniformNames.Exists.
        /// </summary>
        public string Category { get; set; }

        public string Name { get; set; }

        public string DataType { get; set; }

        public string Unit { get; set; }

        /// <summary>
        /// A device may appear in several pairs, so GetMnemonicsAsync can return more than one
        /// mnemonic for a type.
        /// </summary>
        public IReadOnlyCollection<(string device, string mnemonic)> Mnemonics { get; set; }

        /// <summary>
        /// ResourceManager.GetString returns null when the key is found neither for that culture
        /// nor in its fallbacks.
        /// </summary>
        public string EnText => Resources.UniformNames.ResourceManager.GetString(Name + "_Text", EnCulture);

        public string DeText => Resources.UniformNames.ResourceManager.GetString(Name + "_Text", DeCulture);

        /// <summary>
        /// Keys here end in _Description, for example HEALTH_Description for Name HEALTH.
        /// </summary>
        public string EnDescription => Resources.UniformNames.ResourceManager.GetString(Name + "_Description", EnCulture);

        public string DeDescription => Resources.UniformNames.ResourceManager.GetString(Name + "_Description", DeCulture);

        /// <summary>
        /// Both cultures use the same key and differ only in the resource set consulted.
        /// </summary>
        public string EnAbbreviation => Resources.UniformNames.ResourceManager.GetString(Name + "_Abbreviation", EnCulture);

        public string DeAbbreviation => Resources.UniformNames.ResourceManager.GetString(Name + "_Abbreviation", DeCulture);

        /// <summary>
        /// The result is deferred: the filter over Mnemonics runs when the caller enumerates it,
        /// and device names are compared with ordinary case-sensitive string equality.
        /// </summary>
        public async Task<IEnumerable<string>> GetMnemonicsAsync(TypeId typeId)
        {
            // ConfigureAwait(false) lets the rest run without returning to the caller's
            // synchronization context.
            var identifiers = await typeId.GetIdentifierAsync().ConfigureAwait(false);
            // Only the first identifier is used; an empty result makes First throw
            // InvalidOperationException.
            var typeName = identifiers.First();
            return Mnemonics.Where(x => x.device == typeName).Select(x => x.mnemonic);
        }

        /// <summary>
        /// A null culture makes ResourceManager use the current UI culture, unlike the fixed En and
        /// De properties.
        /// </summary>
        public string GetAbbreviation(CultureInfo culture=null)
        {
            return Resources.UniformNames.ResourceManager.GetString(Name + "_Abbreviation", culture);
        }

        /// <summary>
        /// Same key as EnDescription and DeDescription, for any culture.
        /// </summary>
        public string GetDescription(CultureInfo culture=null)
        {
            return Resources.UniformNames.ResourceManager.GetString(Name + "_Description", culture);
        }

        /// <summary>
        /// Same key as EnText and DeText, so GetText(new CultureInfo("de-DE")) gives the same
        /// result as DeText.
        /// </summary>
        public string GetText(CultureInfo culture=null)
        {
            return Resources.UniformNames.ResourceManager.GetString(Name + "_Text", culture);
        }

    }
}
