/*
 * The device model for this breaker type, built on the parameter set of its type. Its component
 * version comes from the FirmwareCom property when that property exists; otherwise the base
 * implementation supplies it. When variant values are refreshed, six configuration properties
 * select a variant from the type's variant table, and the variant updater then applies that
 * variant's ranges, defaults and visibility to the device.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.Sentron3VA.ParameterSet;
using System;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
	public class Sentron3VADevice : Core.Project.Device
	{
		private readonly Sentron3VAVariantUpdater _variantUpdater;

		public Sentron3VADevice(IRuntime runtime, IDeviceStorage storage, ObjectId objectId, IComInterfaceFactory comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory)
			: base(Sentron3VA.TypeId.GetParameterSetAsync(), runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory)
		{
			// The min/max handler comes from the service factory, because the device's own
			// services may not be ready while it is still being constructed.
			_variantUpdater = new Sentron3VAVariantUpdater(this, deviceServiceFactory.GetMinMaxValueHandler());
		}

		protected override TypeId GetTypeId()
		{
			return Sentron3VA.TypeId;
		}

		protected override async Task<Version> GetComponentVersionAsync()
		{
			// A missing FirmwareCom property yields null, which leads to the base version lookup
			// below.
			var firmwareCom = (await ((IParameterSetContainer)this).GetPropertiesAsync().ConfigureAwait(false)).Get<IProperty>("FirmwareCom");
			if (firmwareCom != null)
			{
				return firmwareCom.Value.ToVersion(2);
			}
			return await base.GetComponentVersionAsync();
		}

		protected override async Task UpdateVariantValuesAsync()
		{
			// The base update runs first, so its changes are in place before the variant is
			// applied.
			await base.UpdateVariantValuesAsync().ConfigureAwait(false);

			var properties = await ((IParameterSetContainer)this).GetPropertiesAsync().ConfigureAwait(false);

			// Market, FrameSize, EtuType, In, Poles and Aic together select the variant; each
			// property value is converted to its matching enum.
			var variant = (await Sentron3VA.GetVariantsAsync().ConfigureAwait(false)).GetVariant(properties.Get<IProperty>("Market").Value.ToEnum<DDC_Market>(), properties.Get<IProperty>("FrameSize").Value.ToEnum<DDC_FrameSize>(), properties.Get<IProperty>("EtuType").Value.ToEnum<ETU_TYPE>(), properties.Get<IProperty>("In").Value.ToEnum<DDC_In>(), properties.Get<IProperty>("Poles").Value.ToEnum<DDC_Poles>(), properties.Get<IProperty>("Aic").Value.ToEnum<DDC_Aic>());
			await _variantUpdater.UpdateValuesAsync(variant).ConfigureAwait(false);
		}
	}
}
