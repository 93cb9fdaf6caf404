/*
 * Decides, per device, whether a drop-down list item may be offered, based on the device's current
 * properties. Only items of four named lists get a yes/no answer. Every other item, and anything
 * that is not a drop-down item, yields null. Rating plugs are checked against frame size and
 * demand sub-periods against period length. The operating voltage and the switching capacity class
 * are checked against the conditions of the "ICS" variable in the device's variants.
 */
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
	/// <summary>
	/// Gets the information if a data point is supported by a specific device
	/// </summary>
	public class DeviceSpecificDataPointSupport : IDeviceSpecificDataPointSupport
	{
		/// <summary>
		/// Set only by Init. IsSupportedAsync dereferences it, so Init must run first.
		/// </summary>
		private IDevice _owner;

		#region ctors

		public DeviceSpecificDataPointSupport()
		{
		}

		#endregion

		#region IDeviceSpecificDataPointSupport

		void IDeviceSpecificDataPointSupport.Init(IDevice owner)
		{
			_owner = owner;
		}


		async Task<bool?> IDeviceSpecificDataPointSupport.IsSupportedAsync(IParameterSetItem item)
		{
			var ddli = item as IDropDownListItem;
			if(ddli == null)
			{
				return null;
			}

			// The list is identified by the parent list's name, not by the item itself.
			var dropDownListName = ddli.Parent.Name;

			switch(dropDownListName)
			{
				case "DDC_RatingPlug":
				case "DDC_Ue":
				case "PROP DETAIL Switching capacity class":
				case "PROP METER SETTINGS ParaDemandSubPeriods":
					// The list name is re-checked inside the helper, so both switch statements
					// must name the same four lists.
					return await IsSupportedAsync(dropDownListName, ddli).ConfigureAwait(false);
			}

			return null;
		}

		private async Task<bool?> IsSupportedAsync(string dropDownListName, IDropDownListItem ddli)
		{
			// Properties are read fresh on each call, so the answer follows the current
			// configuration.
			var properties = await _owner.GetPropertiesAsync().ConfigureAwait(false);
			switch(dropDownListName)
			{
				case "DDC_RatingPlug":
				{
					var frameSize = properties.Get<IProperty>(@"FrameSize").Value.ToEnum<PROP_DETAIL_Size>();
					var value = ddli.ToEnum<DDC_RatingPlug>();
					switch(value)
					{
						case DDC_RatingPlug._200:
						case DDC_RatingPlug._225:
						case DDC_RatingPlug._250:
						case DDC_RatingPlug._300:
						case DDC_RatingPlug._315:
						case DDC_RatingPlug._350:
						case DDC_RatingPlug._400:
						case DDC_RatingPlug._450:
						case DDC_RatingPlug._500:
						case DDC_RatingPlug._600:
						case DDC_RatingPlug._630:
						case DDC_RatingPlug._700:
							// Example: a 630 plug on a Size3 frame gives false, while 800 to 2000
							// fit any frame size.
							return frameSize == PROP_DETAIL_Size.Size1 || frameSize == PROP_DETAIL_Size.Size2;
						case DDC_RatingPlug._800:
						case DDC_RatingPlug._1000:
						case DDC_RatingPlug._1200:
						case DDC_RatingPlug._1250:
						case DDC_RatingPlug._1600:
						case DDC_RatingPlug._2000:
							return true;
						case DDC_RatingPlug._2500:
							return frameSize == PROP_DETAIL_Size.Size2 || frameSize == PROP_DETAIL_Size.Size3;
						case DDC_RatingPlug._3000:
							// 3000 is the only rating allowed solely on Size2.
							return frameSize == PROP_DETAIL_Size.Size2;
						case DDC_RatingPlug._3200:
						case DDC_RatingPlug._4000:
							return frameSize == PROP_DETAIL_Size.Size2 || frameSize == PROP_DETAIL_Size.Size3;
						case DDC_RatingPlug._5000:
						case DDC_RatingPlug._6000:
						case DDC_RatingPlug._6300:
							return frameSize == PROP_DETAIL_Size.Size3;
						default:
							return false;
					}
				}
				case "DDC_Ue":
				{
					var frameSizeValue = properties.Get<IProperty>(@"FrameSize").Value.ToInt();
					// The terms are built as text like "FrameSize=2", "Aic=3" and "Ue=5". An item
					// is supported when any ICS condition contains all three terms.
					var frameSizeExp = $"{"FrameSize"}={frameSizeValue}";
					var aicValue = properties.Get<IProperty>(@"Aic").Value.ToInt();
					var aicExp = $"{"Aic"}={aicValue}";
					var ueValue = ddli.ToInt();
					var ueExp = $"{"Ue"}={ueValue}";
					var variants = await Sentron3WL.GetVariantsAsync().ConfigureAwait(false);
					// First throws if the variants contain no variable named "ICS".
					var values = variants.Variables.First(x => x.Name == "ICS").Values.Select(x => x.IfExpression);
					foreach(var value in values)
					{
						if(value.Contains(frameSizeExp) &&
						   value.Contains(aicExp) &&
						   value.Contains(ueExp))
						{
							return true;
						}
					}
				}
					return false;
				case "PROP DETAIL Switching capacity class":
				{
					var frameSizeValue = properties.Get<IProperty>(@"FrameSize").Value.ToInt();
					var frameSizeExp = $"{"FrameSize"}={frameSizeValue}";
					var icsValue = ddli.ToInt();
					// The switching capacity class value is matched against the "Aic" term,
					// together with the frame size only.
					var icsExp = $"{"Aic"}={icsValue}";
					var variants = await Sentron3WL.GetVariantsAsync().ConfigureAwait(false);
					var values = variants.Variables.First(x => x.Name == "ICS").Values.Select(x => x.IfExpression);
					foreach(var value in values)
					{
						if(value.Contains(frameSizeExp) &&
						   value.Contains(icsExp))
						{
							return true;
						}
					}
				}
					return false;
				case "PROP METER SETTINGS ParaDemandSubPeriods":
				{
					var subPeriods = ddli.ToEnum<PROP_METER_SETTINGS_ParaDemandSubPeriods>();
					var demandPeriodLength = properties.Get<IProperty>(@"ParaDemandPeriodLength").Value
						.ToEnum<PROP_METER_SETTINGS_DemandPeriodLength>();
					// For a 15 min period only 1 or 3 sub-periods pass, so 2 sub-periods gives
					// false. At 30 min, 1, 2, 3 or 6 pass. At 60 min every value passes, and
					// unknown lengths give false.
					switch(demandPeriodLength)
					{
						case PROP_METER_SETTINGS_DemandPeriodLength._15_min:
							return subPeriods == PROP_METER_SETTINGS_ParaDemandSubPeriods._01SubPeriods ||
							       subPeriods == PROP_METER_SETTINGS_ParaDemandSubPeriods._03SubPeriods;
						case PROP_METER_SETTINGS_DemandPeriodLength._30_min:
							return subPeriods == PROP_METER_SETTINGS_ParaDemandSubPeriods._01SubPeriods ||
							       subPeriods == PROP_METER_SETTINGS_ParaDemandSubPeriods._02SubPeriods ||
							       subPeriods == PROP_METER_SETTINGS_ParaDemandSubPeriods._03SubPeriods ||
							       subPeriods == PROP_METER_SETTINGS_ParaDemandSubPeriods._06SubPeriods;
						case PROP_METER_SETTINGS_DemandPeriodLength._60_min:
							return true;
						default:
							return false;
					}
				}
			}

			return null;
		}

		#endregion
	}
}
