/*
 * Wraps socket receive and send operations built on SocketAsyncEventArgs in tasks. Each call
 * stores its TaskCompletionSource and token in UserToken. A completion routine per direction,
 * reached from the Completed event or called directly, then resolves the task. It cancels the task
 * if the token was cancelled, faults it with a SocketException on a socket error, and otherwise
 * completes it. The token is checked only at completion and does not abort a pending operation.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Core.Com
{
	public static class SocketExtensions
	{
		private static readonly ILog _logger = Log.GetLogger(typeof(SocketExtensions));

		public static Task ReceiveAsync(this Socket socket, byte[] bytes, CancellationToken token = default)
		{
			var tcs = new TaskCompletionSource<object>();

			var e = new SocketAsyncEventArgs();
			e.SetBuffer(bytes, 0, bytes.Length);
			e.Completed += (_, e2) => { ProcessReceiveCompleted(e2); }; // handler returns void, resp. is not async, but called asynchronously
			e.UserToken = (tcs, token);
			// A false return means the operation finished synchronously and Completed will not be
			// raised, so the result is processed here.
			if (!socket.ReceiveAsync(e))
			{
				ProcessReceiveCompleted(e);
			}

			return tcs.Task;
		}

		public static Task<int> SendAsync(this Socket socket, byte[] bytes, CancellationToken token = default)
		{
			// Logs at most the first 32 bytes as hex.
			_logger.Info($"Sending {bytes.Length} bytes: {bytes.Take(32).ToHexString(";")}...");

			var tcs = new TaskCompletionSource<int>();

			var e = new SocketAsyncEventArgs();
			e.SetBuffer(bytes, 0, bytes.Length);
			e.Completed += (_, e2) => { ProcessSendCompleted(e2); }; // handler returns void, resp. is not async, but called asynchronously
			e.UserToken = (tcs, token);
			if (!socket.SendAsync(e))
			{
				// As with receive, a synchronous completion is handled inline.
				ProcessSendCompleted(e);
			}

			return tcs.Task;
		}

		private static void ProcessReceiveCompleted(SocketAsyncEventArgs e)
		{
			var (tcs, token) = ((TaskCompletionSource<object>, CancellationToken))e.UserToken;
			if (token.IsCancellationRequested)
			{
				tcs.SetCanceled();
				return;
			}

			if (e.SocketError != SocketError.Success)
			{
				tcs.SetException(new SocketException((int)e.SocketError));
				return;
			}

			// Logs up to 32 bytes from the start of the buffer, whatever count arrived; the task
			// itself carries no byte count.
			_logger.Info($"Received {e.BytesTransferred} bytes: {e.Buffer.Take(32).ToHexString(";")}...");
			tcs.SetResult(null);
		}

		private static void ProcessSendCompleted(SocketAsyncEventArgs e)
		{
			var (tcs, token) = ((TaskCompletionSource<int>, CancellationToken))e.UserToken;
			if (token.IsCancellationRequested)
			{
				tcs.SetCanceled();
				return;
			}

			if (e.SocketError != SocketError.Success)
			{
				tcs.SetException(new SocketException((int)e.SocketError));
				return;
			}

			// A transfer count of zero or below resolves to 0 instead of faulting.
			if (e.BytesTransferred <= 0)
			{
				tcs.SetResult(0);
				return;
			}

			tcs.SetResult(e.BytesTransferred);
		}
	}
}
