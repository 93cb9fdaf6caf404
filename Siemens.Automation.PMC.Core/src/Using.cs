/*
 * Async counterparts of a using block: each method runs the action or awaits the function, then
 * awaits DisposeAsync in a finally, so disposal happens even when the work throws.
 */
using System;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core
{
	public class Using
	{
		public static async Task Async(
			IAsyncDisposable disposable,
			Action action)
		{
			try
			{
				// A synchronous action runs to completion before disposal is awaited.
				action();
			}
			finally
			{
				await disposable
					.DisposeAsync()
					.ConfigureAwait(false);
			}
		}

		public static async Task Async<T>(
			T disposable,
			Action<T> action)
				where T : IAsyncDisposable
		{
			try
			{
				action(disposable);
			}
			finally
			{
				await disposable
					.DisposeAsync()
					.ConfigureAwait(false);
			}
		}

		public static async Task Async(
			IAsyncDisposable disposable,
			Func<Task> func)
		{
			try
			{
				await
					func()
						.ConfigureAwait(false);
			}
			finally
			{
				await disposable
					.DisposeAsync()
					.ConfigureAwait(false);
			}
		}

		public static async Task Async<T>(
			T disposable,
			Func<T, Task> func)
				where T : IAsyncDisposable
		{
			try
			{
				await
					func(disposable)
						.ConfigureAwait(false);
			}
			finally
			{
				await disposable
					.DisposeAsync()
					.ConfigureAwait(false);
			}
		}

		public static async Task Async<T, U>(
			T disposable1,
			U disposable2,
			Func<T, U, Task> func)
				where T : IAsyncDisposable
				where U : IAsyncDisposable
		{
			try
			{
				await
					func(disposable1, disposable2)
						.ConfigureAwait(false);
			}
			finally
			{
				// The nested finally disposes the second object even if disposing the first one
				// throws; the first is always disposed before the second.
				try
				{
					await disposable1
						.DisposeAsync()
						.ConfigureAwait(false);
				}
				finally
				{
					await disposable2
						.DisposeAsync()
						.ConfigureAwait(false);
				}
			}
		}
	}
}
