/*
 * Decides whether an entry in one of six order-code drop-down lists is offered for a 3VA device.
 * Each entry is checked against the variant table together with the selections already stored in
 * the device properties. This makes a chain: market, then frame size, ETU type, In, poles and Aic,
 * where each list is filtered by all the lists before it. Items outside these lists get null. Init
 * must run first, because the owner's properties and com interface are read through it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Device.Sentron3VA.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
	public class DeviceSpecificDataPointSupport : IDeviceSpecificDataPointSupport
	{
		/// <summary>
		/// Set by Init and dereferenced with ! in the checks below.
		/// </summary>
		private IDevice? _owner;
		void IDeviceSpecificDataPointSupport.Init(IDevice owner)
		{
			_owner = owner;
		}

		async Task<bool?> IDeviceSpecificDataPointSupport.IsSupportedAsync(IParameterSetItem item)
		{
			// Only drop-down entries are judged; any other item gets null.
			if (!(item is IDropDownListItem ddli))
			{
				return null;
			}
			switch (((IParameterSetItem)ddli.Parent).Name)
			{
				case "DDC_Market":
				case "DDC_FrameSize":
				case "ETU_TYPE":
				case "DDC_In":
				case "DDC_Poles":
				case "DDC_Aic":
					return await IsSupportedAsync(((IParameterSetItem)ddli.Parent).Name, ddli).ConfigureAwait(continueOnCapturedContext: false);
				default:
					return null;
			}
		}

		private async Task<bool?> IsSupportedAsync(string? dropDownListName, IDropDownListItem ddli)
		{
			// This await completes only after the 3VA parameter set has loaded and the variant
			// table has been filled.
			Sentron3VAVariants variants = await Sentron3VA.GetVariantsAsync().ConfigureAwait(continueOnCapturedContext: false);
			IParameterSetItemInstances properties = await _owner!.GetPropertiesAsync().ConfigureAwait(continueOnCapturedContext: false);
			if (dropDownListName != null)
			{
				switch (dropDownListName)
				{
					case "DDC_Market":
						// Market is the first list, so only the candidate itself is checked. For
						// DDC_Poles, by contrast, market, frame size, ETU type and In come from
						// the properties, plus the candidate poles.
						return variants.IsValidOrderNumber(ddli.ToEnum<DDC_Market>());
					case "DDC_FrameSize":
						return variants.IsValidOrderNumber(GetMarket(), ddli.ToEnum<DDC_FrameSize>());
					case "ETU_TYPE":
						// An ETU entry is rejected outright when the helper below returns true.
						// Otherwise it is checked against the variant table.
						if (await IsSupportedForCurrentInterfaceAsync().ConfigureAwait(continueOnCapturedContext: false))
						{
							return false;
						}
						return variants.IsValidOrderNumber(GetMarket(), GetFrameSize(), ddli.ToEnum<ETU_TYPE>());
					case "DDC_In":
						return variants.IsValidOrderNumber(GetMarket(), GetFrameSize(), GetEtuType(), ddli.ToEnum<DDC_In>());
					case "DDC_Poles":
						return variants.IsValidOrderNumber(GetMarket(), GetFrameSize(), GetEtuType(), GetIn(), ddli.ToEnum<DDC_Poles>());
					case "DDC_Aic":
						return variants.IsValidOrderNumber(GetMarket(), GetFrameSize(), GetEtuType(), GetIn(), GetPoles(), ddli.ToEnum<DDC_Aic>());
				}
			}
			return null;

			// These helpers read the current selections at call time, converting each stored
			// property value to its enum.
			DDC_Market GetMarket()
			{
				return properties.Get<IProperty>("Market").Value.ToEnum<DDC_Market>();
			}

			DDC_FrameSize GetFrameSize()
			{
				return properties.Get<IProperty>("FrameSize").Value.ToEnum<DDC_FrameSize>();
			}

			ETU_TYPE GetEtuType()
			{
				return properties.Get<IProperty>("EtuType").Value.ToEnum<ETU_TYPE>();
			}

			DDC_In GetIn()
			{
				return properties.Get<IProperty>("In").Value.ToEnum<DDC_In>();
			}

			DDC_Poles GetPoles()
			{
				return properties.Get<IProperty>("Poles").Value.ToEnum<DDC_Poles>();
			}

			async Task<bool> IsSupportedForCurrentInterfaceAsync()
			{
				IComInterface comInterface = await _owner!.GetComInterfaceAsync().ConfigureAwait(continueOnCapturedContext: false);
				// Returns true when the entry carries the ETUJim tag and the interface is anything
				// but FrontSideBus.
				return ddli.Tags.Contains("ETUJim") && comInterface.DeviceInterfaceId != DeviceInterfaceId.FrontSideBus;
			}
		}
	}
}
