/*
 * Contract for a breaker current display: callers register for data updates, pass each change to
 * UpdateChangedValues, then read the formatted threshold, current, text and phase values.
 */
using System;
using System.Globalization;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Breaker
{
	public interface IBreakerCurrentDisplay
	{
		Task<IDisposable> RegisterAsync(Action<ChangedValues> updateCurrentDisplay,
			IDevice device,
			CultureInfo cultureInfo);


		void UpdateChangedValues(ChangedValues values);

		string CurrentThreshold { get; }
		string ActualCurrent { get; }
		string DisplayText { get; }
		string PhaseOfMaximalCurrent { get; }
		(float IpuDisplay, float InDisplay) Current { get; }
	}
}
