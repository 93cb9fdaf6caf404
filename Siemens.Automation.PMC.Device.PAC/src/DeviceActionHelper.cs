/*
 * Static helpers read module identification data from the device and pass each read value, with
 * the matching project property, to a Validation object. Each method first checks the
 * plugged-module property against that data. It reads further data only when the module type that
 * data reports is present.
 */
using System.Globalization;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using static Siemens.Automation.PMC.Core.Com.DeviceInformation;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC
{
    public class DeviceActionHelper
    {
        /// <summary>
        /// Reads the module data from moduleInfoName. When IsNConductor is true, it also checks
        /// I5Mode against the ADC2 mode property and I6Mode against the ADC3 mode property, both as
        /// invariant-culture strings.
        /// </summary>
        public static async Task ValidateNConductorModuleAsync(DeviceActionContext context, Validation validate,
            IParameterSetItemInstances properties, string moduleInfoName, string pluggedModuleName,
            string nConductorDataName, string nConductorAdc2ModeName, string nConductorAdc3ModeName)
        {
            var moduleInfo = new ModuleInfo(await context.ReadDataPointAsync<Im0Data>(moduleInfoName).ConfigureAwait(false));
            validate.Property(moduleInfo.GetPluggedModuleValueMember(),
                properties.Get<IProperty>(pluggedModuleName));
            if (moduleInfo.IsNConductor)
            {
                var nConductorParameterSet = await context.ReadDataPointAsync<NConductorModuleParameter>(nConductorDataName).ConfigureAwait(false);
                validate.Property(nConductorParameterSet.I5Mode.ToString(CultureInfo.InvariantCulture),
                    properties.Get<IProperty>(nConductorAdc2ModeName));
                validate.Property(nConductorParameterSet.I6Mode.ToString(CultureInfo.InvariantCulture),
                    properties.Get<IProperty>(nConductorAdc3ModeName));
            }
        }


        public static async Task ValidateRs485ModuleAsync(DeviceActionContext context, Validation validate,
            IParameterSetItemInstances properties, string moduleInfoName, string pluggedModuleName, string rs485ProtocolName)
        {
            var moduleInfo = new ModuleInfo(await context.ReadDataPointAsync<Im0Data>(moduleInfoName).ConfigureAwait(false));
            validate.Property(moduleInfo.GetPluggedModuleValueMember(),
                properties.Get<IProperty>(pluggedModuleName));
            // An empty protocol name skips the RS485 check even when IsRs485 is true.
            if (moduleInfo.IsRs485 && rs485ProtocolName != "")
            {
                // The protocol data point is read first, then validated through the overload that
                // receives only the property.
                await context.ReadDataPointsAsync(new string [] {rs485ProtocolName}).ConfigureAwait(false);
                validate.Property(properties.Get<IProperty>(rs485ProtocolName));
            }
        }

    }
}
