/*
 * Contract for a breaker status display: callers register for updates, feed each change to
 * UpdateChangedValuesAsync, then read the decoded state, frame presence and localized texts.
 */
using System;
using System.Globalization;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Breaker
{
	public interface IBreakerStatusDisplay
	{
		bool BreakerIsInFrame { get; }
		BreakerProfileStatus DisplayedBreakerState { get; }
		string GetBreakerStateText(CultureInfo culture);
		string GetTripReasonText(CultureInfo culture);
		Task<IDisposable> RegisterAsync(IDevice device, Action<ChangedValues> onUpdate);
		Task<bool> UpdateChangedValuesAsync(ChangedValues values);
	}
}
