/*
 * Groups subscriptions into concurrent stacks keyed by cycle time and fans runtime notifications
 * out to them. Completion goes only to the subscriptions of one cycle time. Values and errors go
 * to every subscription across all cycle times. Each broadcast works on a snapshot array processed
 * with Parallel.ForEach, so the delivery order is unspecified.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Com
{
	internal class RuntimeSubscriptions : IDisposable
	{
		private readonly ConcurrentDictionary<TimeSpan, ConcurrentStack<RuntimeSubscription>> _subscriptions = new ConcurrentDictionary<TimeSpan, ConcurrentStack<RuntimeSubscription>>();

		public int NumberOfSubscriptions => _subscriptions.Values.Sum(x => x.Count);

		public IRuntimeInternalSubscription RuntimeInternal { get; }

		public RuntimeSubscriptions(IRuntimeInternalSubscription runtimeInternal)
		{
			RuntimeInternal = runtimeInternal;
		}

		public void Dispose()
		{
			// Each stack is handed to Disposer.DisposeAll before the dictionary is emptied.
			_subscriptions.Values.ForEach(Disposer.DisposeAll);
			_subscriptions.Clear();
		}

		public void Add(TimeSpan cycleTime, RuntimeSubscription subscription)
		{
			// The first subscription for a cycle time creates its stack, and later ones are pushed
			// onto the existing stack.
			_subscriptions.AddOrUpdate(cycleTime, add =>
												  {
													  var list = new ConcurrentStack<RuntimeSubscription>();
													  list.Push(subscription);
													  return list;
												  },
									   (update, list) =>
									   {
										   list.Push(subscription);
										   return list;
									   });
		}

		public IEnumerable<TimeSpan> GetCycleTimes()
		{
			// Keys whose stacks are empty are skipped.
			return _subscriptions.Where(x => x.Value.Count > 0).Select(x => x.Key);
		}

		public IReadOnlyCollection<RuntimeSubscription> GetSubscriptions(TimeSpan cycleTime)
		{
			// An unknown cycle time gets an empty stack inserted, so afterwards IsEmptyCycleTime
			// returns false for it although GetCycleTimes still leaves it out.
			var result = _subscriptions.GetOrAdd(cycleTime, new ConcurrentStack<RuntimeSubscription>());
			return result.ToArray();
		}

		public bool IsEmptyCycleTime(TimeSpan cycleTime)
		{
			return !_subscriptions.ContainsKey(cycleTime);
		}

		public void OnCompleted(TimeSpan cycleTime)
		{
			// The indexer throws KeyNotFoundException for a cycle time that was never added or
			// requested.
			Parallel.ForEach(_subscriptions[cycleTime], x => x.OnCompleted());
		}

		public void OnError(Exception e)
		{
			Parallel.ForEach(_subscriptions.Values.SelectMany(x => x).ToArray(), x => x.OnError(e));
		}

		public void OnNext(IDataPointValues dataPointValues)
		{
			if (dataPointValues == null)
				return;

			Parallel.ForEach(_subscriptions.Values.SelectMany(x => x).ToArray(), x => x.OnNext(dataPointValues));
		}

		public bool Remove(RuntimeSubscription runtimeSubscription)
		{
			foreach (var subscriptionList in _subscriptions)
			{
				// Stops at the first stack that reports a removal, so one call removes a
				// subscription from at most one cycle time.
				if (subscriptionList.Value.Remove(runtimeSubscription))
					return true;
			}

			return false;
		}
	}
}
