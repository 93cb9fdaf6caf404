/*
 * Queue of named asynchronous work items, each receiving a cancellation token; the overloads cover
 * plain actions, tasks, results and delayed starts, and FailAllQueued fails the pending items with
 * one exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core
{
	public interface ITaskQueue : IDisposable
	{
		string Owner { get; set; }

		TimeSpan Timeout { get; set; }

		Task AddAsync(string id, Action<CancellationToken> action, CancellationToken token);

		Task AddAsync(string id, Func<CancellationToken, Task> action, CancellationToken token);

		Task<T> AddAsync<T>(string id, Func<CancellationToken, Task<T>> action, CancellationToken token);

		Task AddAsync(string id, Func<CancellationToken, Task> action, TimeSpan delay, CancellationToken token);

		void FailAllQueued(Exception exception);
	}
}
