/*
 * Emits when the wall clock jumps. A timer ticks at once and then every interval, and a tick
 * passes only if the clock has moved at least gap since the previous tick, in either direction.
 */
using NodaTime;
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace Siemens.Automation.PMC.Core
{
	public static class TimeObserver
	{
		static readonly TimeSpan _cycle = TimeSpan.FromMinutes(1);
		static readonly TimeSpan _cycleGap = TimeSpan.FromMinutes(2);

		public static IObservable<Unit> WhenTimeChanged(IClock clock = null, IScheduler scheduler = null)
		{
			return WhenTimeChanged(_cycle, _cycleGap, clock, scheduler);
		}

		public static IObservable<Unit> WhenTimeChanged(TimeSpan interval, TimeSpan gap, IClock clock = null, IScheduler scheduler = null)
		{
			var clockTmp = clock ?? SystemClock.Instance;
			var schedulerTmp = scheduler ?? ThreadPoolScheduler.Instance;

			// Shared by every subscription to the returned observable.
			Instant? previous = null;

			return Observable
				.Timer(TimeSpan.Zero, interval, schedulerTmp)
				.Where(_ =>
				{
					var result = false;

					var now = clockTmp.GetCurrentInstant();
					if (previous != null)
					{
						// Example with the defaults: ticks one minute apart pass nothing. If the
						// clock is set back ten minutes, the difference is about nine minutes,
						// over the two-minute gap, so the tick emits. The first tick only records
						// the time.
						result = Math.Abs((now - previous.Value).ToTimeSpan().Ticks) >= gap.Ticks;
					}
					previous = now;

					return result;
				})
				.Select(x =>
				{
					return Unit.Default;
				});
		}
	}
}
