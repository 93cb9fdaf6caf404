/*
 * Base for breaker status displays. RegisterAsync subscribes a callback to the supported polled
 * channels the subclass names. Each update given to UpdateChangedValuesAsync loads the parameter
 * set for TypeId, then lets the subclass decode status, draw-out presence and trip-reason text
 * into protected fields. The interface members read those fields, so the texts stay null until an
 * update has decoded a status.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Breaker
{
	public abstract class BreakerStatusDisplay : IBreakerStatusDisplay
	{
		protected Core.ParameterSet.ParameterSet ParameterSet;
		protected BreakerProfileStatus BreakerProfileStatus;
		protected bool IsDrawOutPresent;
		protected CultureInfoString ReleaseReasonText;

		protected abstract TypeId TypeId { get; }
		protected abstract IEnumerable<string> GetDataPointsNamesToRegister();
		protected abstract void GetBreakerProfileStatus(ChangedValues values);
		protected abstract void GetIsDrawOutPresent(ChangedValues values);
		protected abstract void GetReleaseReasonText(ChangedValues values);

		bool IBreakerStatusDisplay.BreakerIsInFrame => IsDrawOutPresent;

		BreakerProfileStatus IBreakerStatusDisplay.DisplayedBreakerState => BreakerProfileStatus;

		string IBreakerStatusDisplay.GetBreakerStateText(CultureInfo culture)
		{
			return BreakerProfileStatus?.GetStatusText(IsDrawOutPresent, ParameterSet, culture);
		}

		string IBreakerStatusDisplay.GetTripReasonText(CultureInfo culture)
		{
			return ReleaseReasonText?.ToString(culture);
		}

		async Task<IDisposable> IBreakerStatusDisplay.RegisterAsync(IDevice device, Action<ChangedValues> onUpdate)
		{
			var channels = await device.GetChannelsAsync().ConfigureAwait(false);
			var polledValues = await GetDataPointsNamesToRegister()
					.Select(x => channels.Get<IPollable>(x))
					.WhereAsync(async x => await x.IsSupportedAsync().ConfigureAwait(false))
					.ToArrayAsync()
					.ConfigureAwait(false);
			// Unlike the current display, this class does not keep the subscription, so the caller
			// owns and disposes the returned handle.
			return device.Runtime.WhenDataAvailable(polledValues, TimeSpan.FromSeconds(1)).Subscribe(onUpdate, ex => { });
		}

		/// <summary>
		/// The parameter set is refreshed even when values is null, which returns true. Otherwise
		/// the result is false only when the subclass decoded no status.
		/// </summary>
		async Task<bool> IBreakerStatusDisplay.UpdateChangedValuesAsync(ChangedValues values)
		{
			var parameterSet = await TypeId.GetParameterSetAsync().ConfigureAwait(false);
			ParameterSet = parameterSet;
			if (values == null)
				return true;
			GetBreakerProfileStatus(values);
			GetIsDrawOutPresent(values);
			GetReleaseReasonText(values);
			return BreakerProfileStatus != null;
		}
	}
}
