/*
 * Applies a breaker variant to a device, covering its properties, its channel data points and a
 * few drop-down selections. For each data point whose mnemonic has an entry in the variant, the
 * updater sets the read-only state, activity, visibility, step, defaults and bounds. Current
 * property values are either reset to their defaults or moved into the new range. Channels get
 * display resolution and clamped min/max values. Limit sources and threshold sources whose
 * selected entry is no longer visible fall back to the first visible entry. The whole pass runs
 * only when the variant differs from the last one applied, unless an update is forced.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3VA.ParameterSet;
using System.Reactive.Linq;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
	internal class Sentron3VAVariantUpdater
	{
		private readonly IDevice _device;
		private readonly IMinMaxValueHandler _minMaxValueHandler;
		/// <summary>
		/// Holds the last variant applied, so an unchanged variant can be skipped on the next call.
		/// </summary>
		private Sentron3VAVariant _currentVariant;

		internal Sentron3VAVariant Variant => _currentVariant;

		internal Sentron3VAVariantUpdater(IDevice device)
			: this(device, device.GetService<IMinMaxValueHandler>())
		{
		}

		internal Sentron3VAVariantUpdater(IDevice device, IMinMaxValueHandler minMaxValueHandler)
		{
			_device = device;
			_minMaxValueHandler = minMaxValueHandler;
		}

		internal async Task<Boolean> UpdateValuesAsync(Sentron3VAVariant variant, Boolean isResetToDefaults = false, Boolean forceUpdate = false)
		{
			// Returns false when nothing was applied, and true after a full update.
			if (_currentVariant == variant && !forceUpdate)
			{
				return false;
			}

			_currentVariant = variant;

			var properties = await _device.GetPropertiesAsync().ConfigureAwait(false);
			var channels = await _device.GetChannelsAsync().ConfigureAwait(false);

			// Data points without a mnemonic can't be matched to a variant entry, so they are left
			// untouched.
			var dataPoints = properties.GetAllItems<IDataPoint>().Where(x => x.Mnemonic.IsNotNullOrEmpty());
			var channelDataPoints = channels.GetAllItems<IDataPoint>().Where(x => x.Mnemonic.IsNotNullOrEmpty());

			properties.Get<IProperty>("MLFB").Value.SetValue(variant.OrderNumber);

			foreach (var dataPoint in dataPoints)
			{
				// Data points that the variant doesn't list keep their current settings.
				var dataPointVariant = variant.GetDataPointVariant((dataPoint.Mnemonic));
				if (dataPointVariant != null)
				{
					dataPoint.CanSend = !dataPointVariant.ReadOnly;
					dataPoint.SetActive(dataPointVariant.Visible);

					var deviceProperty = dataPoint as IDeviceProperty;
					if (deviceProperty != null)
					{
						deviceProperty.ReadOnly = dataPointVariant.ReadOnly;
						deviceProperty.Step = dataPointVariant.Step;
					}

					var compound = dataPoint as ICompound;
					if (compound != null)
					{
						// Compound elements are taken in sorted order, and that position is used
						// as the index into the variant's Min, Max and Default values; for
						// example, the third element reads index 2.
						var index = 0;
						foreach (var compoundElement in compound.GetSortedElements())
						{
							compoundElement.MinValue = new ExtremeValue(dataPointVariant.Min.ToFloat(index));
							compoundElement.MaxValue = new ExtremeValue(dataPointVariant.Max.ToFloat(index));
							compoundElement.Default = dataPointVariant.Default.ToString(index);
							compoundElement.ReadOnly = dataPointVariant.ReadOnly;
							compoundElement.SetActive(dataPointVariant.Visible);
							compoundElement.Visible = dataPointVariant.Visible;
							index++;
						}
					}

					var property = dataPoint as IProperty;
					if (property != null)
					{
						property.Default = dataPointVariant.Default.ToString();
						property.DefaultExpression = dataPointVariant.DefaultExpression;

						// only set to default value if reset to defaults is explizitly called or even if it was hidden so far but will be shown
						if (isResetToDefaults)
						{
							await property.Value.SetDefaultAsync().ConfigureAwait(false);
						}
						else
						{
							// And set a valid value in range from current value
							switch (property.ValueFormat)
							{
								case ValueFormat.Boolean:
									await property.Value.SetDefaultAsync().ConfigureAwait(false);
									break;
								case ValueFormat.Signed16:
									await UpdateValueInRangeAsync(property, property.Value.ToInt(), dataPointVariant.Min.ToInt(), dataPointVariant.Max.ToInt(), dataPointVariant.Visible).ConfigureAwait(false);
									break;
								case ValueFormat.Float:
									if (dataPointVariant.JimProperties.IsNullOrEmpty())
									{
										await UpdateValueInRangeAsync(property, property.Value.ToFloat(), dataPointVariant.Min.ToFloat(), dataPointVariant.Max.ToFloat(), dataPointVariant.Visible).ConfigureAwait(false);
									}
									else
									{
										// When JimProperties is set, each of its expressions is
										// evaluated against the device's values. FirstDoubleMin
										// then combines those results with the current value, and
										// the result is stored as a float instead of being
										// range-clamped.
										property.Value.SetValue(Convert.ToSingle(dataPointVariant.JimProperties.Select(x => ExpressionEvaluator.Evaluate(x, _device.ExpressionValueProvider)).FirstDoubleMin(property.Value.ToFloat())));
									}

									break;
								case ValueFormat.Unsigned32:
									await UpdateValueInRangeAsync(property, property.Value.ToUInt(), dataPointVariant.Min.ToUInt(), dataPointVariant.Max.ToUInt(), dataPointVariant.Visible).ConfigureAwait(false);
									break;
								default:
									break;
							}
						}

						// Only the first entry of the variant's Min and Max, at index 0, applies
						// to a plain property.
						property.MinValue = new ExtremeValue(dataPointVariant.Min.ToFloat(0));
						property.MinValueExpression = dataPointVariant.MinExpression;
						property.MaxValue = new ExtremeValue(dataPointVariant.Max.ToFloat(0));
						property.MaxValueExpression = dataPointVariant.MaxExpression;
						property.Visible = dataPointVariant.Visible;

						// Runs for each property right after it changes, so that dependent items
						// follow the new values.
						await _device.AdjustDependenciesAsync(property.Name).ConfigureAwait(false);
					}
				}
			}

			foreach (var channelDataPoint in channelDataPoints)
			{
				var dataPointVariant = variant.GetDataPointVariant((channelDataPoint.Mnemonic));
				if (dataPointVariant != null)
				{
					channelDataPoint.SetActive(dataPointVariant.Visible);
					var compound = channelDataPoint as ICompound;
					if (compound != null)
					{
						foreach (var compoundElement in compound.GetSortedElements())
						{
							compoundElement.ReadOnly = dataPointVariant.ReadOnly;
							compoundElement.SetActive(dataPointVariant.Visible);
							compoundElement.Visible = dataPointVariant.Visible;
						}
					}
					else
					{
						var channel = channelDataPoint as IChannel;
						if (channel != null)
						{

							IValueFormat channelFormat = channel;
							// Only float display formats are adjusted, and only when the variant
							// sets a resolution; the min and max items of the channel are given
							// the same format so that they display alike.
							if ((channelFormat.DisplayFormat == DisplayFormat.IeeeFloat
								 || channelFormat.DisplayFormat == DisplayFormat.IeeeFloat2
								 || channelFormat.DisplayFormat == DisplayFormat.IeeeFloat3
								 || channelFormat.DisplayFormat == DisplayFormat.IeeeFloat4
								 || channelFormat.DisplayFormat == DisplayFormat.IeeeFloat50)
								&& dataPointVariant.Resolution != ResolutionValue.NotSet)
							{
								channelFormat.DisplayFormat = dataPointVariant.Resolution.ToDisplayFormat();
								//update display format of min/max-values
								var minValueItem = _minMaxValueHandler.GetMinValueItem(channel) as IValueFormat;
								if (minValueItem != null)
								{
									minValueItem.DisplayFormat = channelFormat.DisplayFormat;
								}

								var maxValueItem = _minMaxValueHandler.GetMaxValueItem(channel) as IValueFormat;
								if (maxValueItem != null)
								{
									maxValueItem.DisplayFormat = channelFormat.DisplayFormat;
								}

								// For value formats that carry a timestamp, the display formats
								// switch to their timestamp variants.
								if (channelFormat.ValueFormat.IsWithTimestamp())
								{
									channelFormat.DisplayFormat = channelFormat.DisplayFormat.WithTimestamp();
									if (minValueItem != null)
									{
										minValueItem.DisplayFormat = channelFormat.DisplayFormat.WithTimestamp();
									}

									if (maxValueItem != null)
									{
										maxValueItem.DisplayFormat = channelFormat.DisplayFormat.WithTimestamp();
									}
								}
							}

							channel.MinValue = new ExtremeValue(dataPointVariant.Min.ToInt(0));
							// The upper bound is clamped to int range; for example, a Max of
							// 4294967295 becomes 2147483647.
							channel.MaxValue = new ExtremeValue(dataPointVariant.Max.ToUInt() > int.MaxValue ? int.MaxValue : dataPointVariant.Max.ToInt(0));
							channel.Visible = dataPointVariant.Visible;
						}
					}
				}
			}

			// Runs after all data points have been updated. LIMIT0 to LIMIT9 are checked, and a
			// source whose selected entry is hidden moves to the first visible entry, or to its
			// default if no entry is visible.
			for (int index = 0; index < 10; index++)
			{
				var linkDataPoint = String.Format("LIMIT{0}_PARA_STLIMITPARAM_LIMIT_SOURCE_Link", index);
				var limitSource = properties.Get<ICompoundElement>(linkDataPoint);
				if (limitSource.DropDownList != null)
				{
					var value = limitSource.DropDownList.GetItemByValue(limitSource.Value.ToStorageString());
					if (!await value.IsVisibleAsync().ConfigureAwait(false))
					{
						var firstVisibleDropdownEntryValue = (await limitSource.DropDownList.GetVisibleItemsAsync().ConfigureAwait(false)).FirstOrDefault()?.ValueMember;
						limitSource.Value.SetValue(firstVisibleDropdownEntryValue ?? limitSource.Default);
					}
				}
			}

			// The same fallback applies to threshold sources 0 to 3.
			for (int index = 0; index < 4; index++)
			{
				var linkDataPoint = String.Format("EFB_MMB_THRESHOLD_{0}/EFB_MMB_THRESHOLD_CONFIG_SOURCE", index);
				var limitSource = properties.Get<ICompoundElement>(linkDataPoint);
				if (limitSource.DropDownList != null)
				{
					var value = limitSource.DropDownList.GetItemByValue(limitSource.Value.ToStorageString());
					if (!await value.IsVisibleAsync().ConfigureAwait(false))
					{
						var firstVisibleDropdownEntryValue = (await limitSource.DropDownList.GetVisibleItemsAsync().ConfigureAwait(false)).FirstOrDefault()?.ValueMember;
						limitSource.Value.SetValue(firstVisibleDropdownEntryValue ?? limitSource.Default);
					}
				}
			}

			// The ETU350M trip unit type always has this selector deactivated, whatever the
			// variant entries say.
			if (variant.EtuType == ETU_TYPE.SnG_CD_ETU_TYPE_ETU350M)
			{
				properties.Get<IDeviceProperty>("MP_TcTp_SELECTOR").SetActive(false);
			}

			return true;
		}

		private async Task UpdateValueInRangeAsync<T>(IProperty property, T oldValue, T newMinValue, T newMaxValue, bool newVisible) where T : IComparable<T>
		{
			// Here property.Visible is still the old visibility. A value that was hidden and
			// becomes visible while lying outside the new range is reset to its default first.
			if (!property.Visible & newVisible && !oldValue.IsBetween(newMinValue, newMaxValue))
			{
				// the value has to be set to default if it was hide so far but will be shown
				await property.Value.SetDefaultAsync().ConfigureAwait(false);
			}

			// When both new bounds are within 1e-05 of zero, for example 0 and 0, the current
			// value is left as it is.
			if ((Math.Abs(Convert.ToSingle(newMinValue)) > 1e-05) || (Math.Abs(Convert.ToSingle(newMaxValue)) > 1e-05))
			{
				// just adjust the value if the new range is not zero. Setting to zero would make no sense
				// find out the value where it has to be set so that it is inside of the new range
				var minValue = (T)Convert.ChangeType(property.MinValue, typeof(T));
				var maxValue = (T)Convert.ChangeType(property.MaxValue, typeof(T));
				// The previous bounds read from the property are passed along with the new ones,
				// so GetValueInRange can work out a value that lies inside the new range.
				var newValue = oldValue.GetValueInRange(minValue, newMinValue, maxValue, newMaxValue);
				property.Value.SetValue(newValue);
			}
		}
	}
}
