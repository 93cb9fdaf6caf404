/*
 * Binds a fixed set of pollable channels to one observer and forwards runtime notifications to it.
 * A private cancellation source doubles as the disposed flag: once it is cancelled, OnNext,
 * OnError and OnCompleted no longer reach the observer, and the exposed token lets other work stop
 * with the subscription. Disposal first unregisters through the owning collection's runtime, then
 * cancels.
 */
using Siemens.Automation.PMC.Core.ParameterSet;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Siemens.Automation.PMC.Core.Com
{
	[DebuggerDisplay("{_channels.Count}, Disposed={IsDisposed}")]
	public class RuntimeSubscription : IDisposable, ICancelable
	{
		private readonly RuntimeSubscriptions _subscriptions;
		private readonly IReadOnlyCollection<IPollable> _channels;
		private readonly IObserver<ChangedValues> _observer;
		private readonly CancellationTokenSource _cts = new CancellationTokenSource();
		private readonly bool _isComputedOnly;

        internal IEnumerable<IDataPointAddress> Addresses => _channels;
        internal bool IsComputedOnly => _isComputedOnly;

        internal bool IsDisposed => _cts.IsCancellationRequested;

        internal CancellationToken Token => _cts.Token;
        
		internal RuntimeSubscription(RuntimeSubscriptions subscriptions, IReadOnlyCollection<IPollable> channels, IObserver<ChangedValues> observer)
		{
			_subscriptions = subscriptions;
			_observer = observer;
			_channels = channels;

			var computedDataPoints = _channels.OfType<IComputedDataPoint>().ToArray();
			// True only if there is at least one computed data point and every computed one has
			// zero source names; other channels are ignored. So {plain channel, computed with 0
			// sources} gives true, and a set with no computed channels gives false.
			_isComputedOnly = computedDataPoints.Length > 0 && computedDataPoints.All(cdp => cdp.SourceDataPointNames.Count == 0);
		}

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_subscriptions.RuntimeInternal.Unregister(this);
				_cts.Cancel();
			}
		}

		#region Interface ICancelable

		/// <summary>
		/// Cancellation and disposal are the same state here.
		/// </summary>
		bool ICancelable.IsCanceled => IsDisposed;

		#endregion

		internal void OnCompleted()
		{
			if (!IsDisposed)
				_observer.OnCompleted();
		}

		internal void OnError(Exception e)
		{
			if (!IsDisposed)
				_observer.OnError(e);
		}

		internal void OnNext(IDataPointValues dataPointValues)
		{
			if (!IsDisposed)
			{
				// Each delivery wraps the incoming values together with this subscription's own
				// channel list.
				var changedValues = new ChangedValues(_channels, dataPointValues);
				_observer.OnNext(changedValues);
			}
		}
	}
}
