/*
 * Validates a connected device in two queued steps. The first checks that the device can be
 * reached and reports an order identifier. The second compares the configuration reported by the
 * device with the stored one. The configuration step reads identification and module data points
 * in one batch, records each value in the device information and registers the property of the
 * same name with a single validation object. The licensed-feature flags are then registered with
 * that same object before its differences are queried. A static helper turns a communication
 * module's order string into a module type for the two communication slots.
 */
namespace Siemens.Automation.PMC.Device.Sentron3WA
{
    using Siemens.Automation.PMC.Core;
    using Siemens.Automation.PMC.Core.Com;
    using Siemens.Automation.PMC.Core.ParameterSet;
    using Siemens.Automation.PMC.Core.Project;
    using Siemens.Automation.PMC.Device.Sentron3WA.ParameterSet;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Actions derived from this class, such as the blinking-mode action, inherit these validation
    /// steps.
    /// </summary>
    [DeviceAction("Default")]
    public class Sentron3WADeviceAction : DeviceAction
    {
        public Sentron3WADeviceAction(IDeviceActionEnvironment environment)
            : base(environment)
        {
        }

        /// <summary>
        /// Only schedules the work: nothing is read or awaited here, and the two steps are handed
        /// to the queue with the connectivity check ahead of the configuration check.
        /// </summary>
        protected override Task DeviceValidationAsync(DeviceActionContext context)
        {
            context.Queue.Insert(
                this.ValidateCanConnectAsync,
                this.ValidateConfigurationAsync);
            context.Queue.Continue();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns early without calling Queue.Continue when a check fails. The queue is continued
        /// only after the product name passes and a non-empty order identifier is read.
        /// </summary>
        private async Task ValidateCanConnectAsync(DeviceActionContext context)
        {
            if (!await ValidateProductNameAsync(context).ConfigureAwait(false))
            {
                return;
            }

            // The order identifier is read only after the product name check succeeds, so a device
            // that fails that check is never asked for it.
            IDataPointValues values = await context.ReadDataPointsAsync("Etu_IDENT_ORDER_ID").ConfigureAwait(false);

            // An empty raw value counts as an unknown order number and is reported through the
            // feedback helper instead of being stored or compared.
            if (values.GetValue("Etu_IDENT_ORDER_ID").RawValue.IsNullOrEmpty())
            {
                this.FeedbackErrorUnknownOrderNumber(context);
                return;
            }

            context.Queue.Continue();
        }

        /// <summary>
        /// Registers each reported configuration value for comparison. Every value is added to the
        /// device information under a key, and the property with that identical name is passed to
        /// the validation object. Key and property name are kept equal in every pair, so renaming
        /// one side means renaming the other.
        /// </summary>
        private async Task ValidateConfigurationAsync(DeviceActionContext context)
        {
            // initialize
            IParameterSetItemInstances parameterSetItemInstances = await context.Device.GetPropertiesAsync().ConfigureAwait(false);
            // Validate is called before any value is added. The object it returns is filled
            // property by property below and queried only at the very end, after the licensed
            // features have been added too.
            var validation = context.DeviceInformation.Validate();

            // All fourteen points come from one batched read. Each value is later fetched by name,
            // so the order of this list does not have to match the order of use below.
            IDataPointValues values = await context.ReadDataPointsAsync(
                "Etu_IDENT_BREAKER_SWITCH_CAPACITY",
                "Etu_RATING_MODE_GF",
                "Etu_IDENT_BREAKER_FRAME",
                "Etu_RATED_CURRENT_IN",
                "Etu_IDENT_BREAKER_POLES",
                "ComRoleA_IDENT_ORDER_ID",
                "ComRoleB_IDENT_ORDER_ID",
                "Etu_ETU_STATE_ETUState_VTAP_Connected",
                "DeviceGlobal_ACTIVE_MODULES_BSS",
                "DeviceGlobal_ACTIVE_MODULES_IOM_0",
                "DeviceGlobal_ACTIVE_MODULES_IOM_1",
                "DeviceGlobal_ACTIVE_MODULES_IOM_2",
                "DeviceGlobal_ACTIVE_MODULES_IOM_3",
                "DeviceGlobal_ACTIVE_MODULES_IOM_4").ConfigureAwait(false);

            // Each block repeats the same three steps: read the value, store it in the device
            // information, and register the matching property. A new configuration value needs all
            // three steps, with the same name used in both places.
            uint aic = values.GetUIntValue("Etu_IDENT_BREAKER_SWITCH_CAPACITY");
            context.DeviceInformation.Add("Aic", aic);
            validation.Property(parameterSetItemInstances.Get<IProperty>("Aic"));

            uint gfType = values.GetUIntValue("Etu_RATING_MODE_GF");
            context.DeviceInformation.Add("GFType", gfType);
            validation.Property(parameterSetItemInstances.Get<IProperty>("GFType"));

            uint moduleVTAP = values.GetUIntValue("Etu_ETU_STATE_ETUState_VTAP_Connected");
            context.DeviceInformation.Add("ModuleVTAP", moduleVTAP);
            validation.Property(parameterSetItemInstances.Get<IProperty>("ModuleVTAP"));

            uint frameSize = values.GetUIntValue("Etu_IDENT_BREAKER_FRAME");
            context.DeviceInformation.Add("FrameSize", frameSize);
            validation.Property(parameterSetItemInstances.Get<IProperty>("FrameSize"));

            uint inCurrent = values.GetUIntValue("Etu_RATED_CURRENT_IN");
            context.DeviceInformation.Add("In", inCurrent);
            validation.Property(parameterSetItemInstances.Get<IProperty>("In"));

            uint poles = values.GetUIntValue("Etu_IDENT_BREAKER_POLES");
            context.DeviceInformation.Add("Poles", poles);
            validation.Property(parameterSetItemInstances.Get<IProperty>("Poles"));

            // Slots A and B report order strings rather than numbers. Both are turned into a
            // module type by the same mapping helper before being stored, so an unrecognised
            // string is stored as NoModule.
            string comRoleAValue = values.GetStringValue("ComRoleA_IDENT_ORDER_ID");
            context.DeviceInformation.Add("ModuleSlotA", GetModuleSlotAType(comRoleAValue));
            validation.Property(parameterSetItemInstances.Get<IProperty>("ModuleSlotA"));

            string comRoleBValue = values.GetStringValue("ComRoleB_IDENT_ORDER_ID");
            context.DeviceInformation.Add("ModuleSlotB", GetModuleSlotAType(comRoleBValue));
            validation.Property(parameterSetItemInstances.Get<IProperty>("ModuleSlotB"));

            // The BSS value and the five IO slot values, indices 0 to 4, are stored as raw
            // unsigned numbers, unlike the converted slot A/B strings.
            uint moduleBSSValue = values.GetUIntValue("DeviceGlobal_ACTIVE_MODULES_BSS");
            context.DeviceInformation.Add("ModuleBSS", moduleBSSValue);
            validation.Property(parameterSetItemInstances.Get<IProperty>("ModuleBSS"));

            uint moduleSlotIO_0Value = values.GetUIntValue("DeviceGlobal_ACTIVE_MODULES_IOM_0");
            context.DeviceInformation.Add("ModuleSlotIO_0", moduleSlotIO_0Value);
            validation.Property(parameterSetItemInstances.Get<IProperty>("ModuleSlotIO_0"));

            uint moduleSlotIO_1Value = values.GetUIntValue("DeviceGlobal_ACTIVE_MODULES_IOM_1");
            context.DeviceInformation.Add("ModuleSlotIO_1", moduleSlotIO_1Value);
            validation.Property(parameterSetItemInstances.Get<IProperty>("ModuleSlotIO_1"));

            uint moduleSlotIO_2Value = values.GetUIntValue("DeviceGlobal_ACTIVE_MODULES_IOM_2");
            context.DeviceInformation.Add("ModuleSlotIO_2", moduleSlotIO_2Value);
            validation.Property(parameterSetItemInstances.Get<IProperty>("ModuleSlotIO_2"));

            uint moduleSlotIO_3Value = values.GetUIntValue("DeviceGlobal_ACTIVE_MODULES_IOM_3");
            context.DeviceInformation.Add("ModuleSlotIO_3", moduleSlotIO_3Value);
            validation.Property(parameterSetItemInstances.Get<IProperty>("ModuleSlotIO_3"));

            uint moduleSlotIO_4Value = values.GetUIntValue("DeviceGlobal_ACTIVE_MODULES_IOM_4");
            context.DeviceInformation.Add("ModuleSlotIO_4", moduleSlotIO_4Value);
            validation.Property(parameterSetItemInstances.Get<IProperty>("ModuleSlotIO_4"));

            // validate also the licensed features
            await ValidateLicensedFeaturesAsync(context, validation).ConfigureAwait(false);

            // validate the valid and new values
            validation.QueryDifferences(context);
        }

        /// <summary>
        /// Adds the licensed-feature flags to the caller's validation object, so they are compared
        /// together with the configuration values when the caller queries differences. Unlike those
        /// values, each boolean goes straight into validation.Property with its value and is not
        /// added to the device information.
        /// </summary>
        private async Task ValidateLicensedFeaturesAsync(DeviceActionContext context, DeviceInformation.Validation validation)
        {
            // initialize
            IParameterSetItemInstances parameterSetItemInstances = await context.Device.GetPropertiesAsync().ConfigureAwait(false);

            // Thirty-three flags are read in one batch. The registration order below differs from
            // this list, for example DAS_PLUS is read after ExtProt_PR but registered before
            // ExtProt_CU. This is harmless because every value is fetched by name.
            IDataPointValues values = await context.ReadDataPointsAsync(
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_LongTime",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_Neutral",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_ShortTime",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_dST",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_Instantaneous",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_MCR",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_STD",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_XTD",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_Residual",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_Direct",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_DualMode",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_HiZ",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_Alarm",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_RCD",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_RP",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_CU",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_VU",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_OTC",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_OTV",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_UV",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_OV",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_FP",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_RP",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_UF",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_OF",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_PR",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_DAS_PLUS",
                "Etu_AVAILABLE_PROTECTION_FUNCTIONS_ParaSet",
                "Etu_AVAILABLE_APPLICATION_FUNCTIONS_P_S_Q_PF",
                "Etu_AVAILABLE_APPLICATION_FUNCTIONS_COS_f_ASYM_T",
                "Etu_AVAILABLE_APPLICATION_FUNCTIONS_Energies",
                "Etu_AVAILABLE_APPLICATION_FUNCTIONS_DemandValues",
                "Etu_AVAILABLE_APPLICATION_FUNCTIONS_THD").ConfigureAwait(false);

            // Data point names and property names follow different schemes. The pairing is written
            // out by hand in each block, so a new feature needs its read name, its lookup name and
            // its property name added.
            bool protectionLT = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_LongTime");
            validation.Property(protectionLT, parameterSetItemInstances.Get<IProperty>("ProtectionLT"));

            bool protectionN = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_Neutral");
            validation.Property(protectionN, parameterSetItemInstances.Get<IProperty>("ProtectionN"));

            bool protectionST = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_ShortTime");
            validation.Property(protectionST, parameterSetItemInstances.Get<IProperty>("ProtectionST"));

            bool protectionDST = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_dST");
            validation.Property(protectionDST, parameterSetItemInstances.Get<IProperty>("ProtectionDST"));

            bool protectionI = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_Instantaneous");
            validation.Property(protectionI, parameterSetItemInstances.Get<IProperty>("ProtectionI"));

            bool protectionMCR = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_MCR");
            validation.Property(protectionMCR, parameterSetItemInstances.Get<IProperty>("ProtectionMCR"));

            bool protectionGFStd = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_STD");
            validation.Property(protectionGFStd, parameterSetItemInstances.Get<IProperty>("ProtectionGFStd"));

            bool protectionGFExt = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_XTD");
            validation.Property(protectionGFExt, parameterSetItemInstances.Get<IProperty>("ProtectionGFExt"));

            bool protectionGFRes = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_Residual");
            validation.Property(protectionGFRes, parameterSetItemInstances.Get<IProperty>("ProtectionGFRes"));

            bool protectionGFDir = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_Direct");
            validation.Property(protectionGFDir, parameterSetItemInstances.Get<IProperty>("ProtectionGFDir"));

            bool protectionGFDual = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_DualMode");
            validation.Property(protectionGFDual, parameterSetItemInstances.Get<IProperty>("ProtectionGFDual"));

            bool protectionGFHiz = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_HiZ");
            validation.Property(protectionGFHiz, parameterSetItemInstances.Get<IProperty>("ProtectionGFHiz"));

            bool protectionGFAlarm = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_GF_Alarm");
            validation.Property(protectionGFAlarm, parameterSetItemInstances.Get<IProperty>("ProtectionGFAlarm"));

            bool protectionRC = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_RCD");
            validation.Property(protectionRC, parameterSetItemInstances.Get<IProperty>("ProtectionRC"));

            // Two similar points are kept apart here: the plain RP flag maps to ProtectionRP,
            // while ExtProt_RP further down maps to ProtectionRPE.
            bool protectionRP = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_RP");
            validation.Property(protectionRP, parameterSetItemInstances.Get<IProperty>("ProtectionRP"));

            bool protectionDAS = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_DAS_PLUS");
            validation.Property(protectionDAS, parameterSetItemInstances.Get<IProperty>("ProtectionDAS"));

            // The extended protection points map to property names that differ from their
            // suffixes: ExtProt_CU becomes ProtectionIU, ExtProt_OTC becomes ProtectionOTHDI,
            // ExtProt_FP becomes ProtectionNPE and ExtProt_PR becomes ProtectionPRD.
            bool protectionIU = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_CU");
            validation.Property(protectionIU, parameterSetItemInstances.Get<IProperty>("ProtectionIU"));

            bool protectionVU = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_VU");
            validation.Property(protectionVU, parameterSetItemInstances.Get<IProperty>("ProtectionVU"));

            bool protectionOTHDI = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_OTC");
            validation.Property(protectionOTHDI, parameterSetItemInstances.Get<IProperty>("ProtectionOTHDI"));

            bool protectionOTHDV = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_OTV");
            validation.Property(protectionOTHDV, parameterSetItemInstances.Get<IProperty>("ProtectionOTHDV"));

            bool protectionUV = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_UV");
            validation.Property(protectionUV, parameterSetItemInstances.Get<IProperty>("ProtectionUV"));

            bool protectionOV = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_OV");
            validation.Property(protectionOV, parameterSetItemInstances.Get<IProperty>("ProtectionOV"));

            bool protectionNPE = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_FP");
            validation.Property(protectionNPE, parameterSetItemInstances.Get<IProperty>("ProtectionNPE"));

            bool protectionRPE = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_RP");
            validation.Property(protectionRPE, parameterSetItemInstances.Get<IProperty>("ProtectionRPE"));

            bool protectionUF = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_UF");
            validation.Property(protectionUF, parameterSetItemInstances.Get<IProperty>("ProtectionUF"));

            bool protectionOF = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_OF");
            validation.Property(protectionOF, parameterSetItemInstances.Get<IProperty>("ProtectionOF"));

            bool protectionPRD = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_ExtProt_PR");
            validation.Property(protectionPRD, parameterSetItemInstances.Get<IProperty>("ProtectionPRD"));

            // The application-function flags are registered in a different order than they were
            // read, for example THD before COS_f_ASYM_T. This again relies on lookup by name.
            bool featurePower = values.GetBoolValue("Etu_AVAILABLE_APPLICATION_FUNCTIONS_P_S_Q_PF");
            validation.Property(featurePower, parameterSetItemInstances.Get<IProperty>("FeaturePower"));

            bool featureEnergy = values.GetBoolValue("Etu_AVAILABLE_APPLICATION_FUNCTIONS_Energies");
            validation.Property(featureEnergy, parameterSetItemInstances.Get<IProperty>("FeatureEnergy"));

            bool featureDemand = values.GetBoolValue("Etu_AVAILABLE_APPLICATION_FUNCTIONS_DemandValues");
            validation.Property(featureDemand, parameterSetItemInstances.Get<IProperty>("FeatureDemand"));

            bool featureTHD = values.GetBoolValue("Etu_AVAILABLE_APPLICATION_FUNCTIONS_THD");
            validation.Property(featureTHD, parameterSetItemInstances.Get<IProperty>("FeatureTHD"));

            bool featureFreqTempAsymCos = values.GetBoolValue("Etu_AVAILABLE_APPLICATION_FUNCTIONS_COS_f_ASYM_T");
            validation.Property(featureFreqTempAsymCos, parameterSetItemInstances.Get<IProperty>("FeatureFreqTempAsymCos"));

            // ParaSet is read from the protection-functions group but is registered as a feature
            // property, FeatureParameterSetB.
            bool featureParameterSetB = values.GetBoolValue("Etu_AVAILABLE_PROTECTION_FUNCTIONS_ParaSet");
            validation.Property(featureParameterSetB, parameterSetItemInstances.Get<IProperty>("FeatureParameterSetB"));
        }

        /// <summary>
        /// Maps an order string to a module type by exact comparison after only trailing whitespace
        /// is removed. "X  " and "X" therefore map alike, while leading whitespace, other case or
        /// any other difference ends in NoModule. TrimEnd is called on the argument, so a null
        /// string throws instead of mapping to NoModule.
        /// </summary>
        internal static DDC_CommunicationModuleType GetModuleSlotAType(string mlfb)
        {
            const string COM190Module = "3WA9111-0EC13";
            const string ProfibusModule = "3WA9111-0EC14";
            const string ModbusRTUModule = "3WA9111-0EC15";
            const string SecureModule = "3WA9111-0EC1?";

            // A switch on a string compares ordinally and case-sensitively against the constant
            // labels above.
            switch (mlfb.TrimEnd())
            {
                case COM190Module:
                    return DDC_CommunicationModuleType.COM190Module;
                case ProfibusModule:
                    return DDC_CommunicationModuleType.ProfibusModule;
                case ModbusRTUModule:
                    return DDC_CommunicationModuleType.ModbusRTUModule;
                case SecureModule:
                    return DDC_CommunicationModuleType.SecureModule;
                default:
                    // consider also values like "3WA9111-0EC12" (no part number)
                    return DDC_CommunicationModuleType.NoModule;
            }
        }
    }
}
