/*
 * Keeps one TCP connection to a fixed address and port, and runs connect, send and receive one at
 * a time by holding a single-slot semaphore for the whole operation. Connecting is lazy: send and
 * receive go through PrepareAsync, which connects only when no TcpClient exists yet. Any failure
 * calls Close, which clears the client and stream so the next call builds a new connection. A
 * second, plain lock guards just the two connection fields, so Close and IsConnected can run while
 * another operation holds the semaphore. Each send and receive arms a 4-second timer whose
 * callback closes the stream, which aborts the pending I/O.
 */
namespace Siemens.Automation.PMC.Core.Com
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Diagnostics.Contracts;
	using System.IO;
	using System.Net;
	using System.Net.Sockets;
	using System.Threading;
	using System.Threading.Tasks;
	using Logging;

	[SuppressMessage( "ReSharper", "InconsistentlySynchronizedField", Justification = "Lock ensures safe read" )]
	public class TcpClientImpl : ICommunicationClient, IDisposable
	{
		private static readonly ILog _logger = Log.GetLogger( typeof( TcpClientImpl ), typeof( TcpClientImpl ).Name );
		/// <summary>
		/// _connectTimeout bounds the connect race in ConnectTcpClientAsync; _timeout bounds each
		/// single send or receive, including any configured delay.
		/// </summary>
		private static readonly TimeSpan _connectTimeout = TimeSpan.FromSeconds( 4 );
		private static readonly TimeSpan _timeout = TimeSpan.FromSeconds( 4 );

		private readonly Guid _id = Guid.NewGuid();
		private readonly IPAddress _ipAddress;
		private readonly TcpPort _port;
		private readonly ICommunicationClientConfiguration _configuration;

		/// <summary>
		/// Shared by every ReceiveAsync call, which is only sound because _comLock lets one receive
		/// run at a time; a reply longer than 1024 bytes arrives over several calls.
		/// </summary>
		private readonly byte[] _readBuffer = new byte[ 1024 ];
		private TcpClient _tcpClient;
		private NetworkStream _networkStream;
		/// <summary>
		/// One-slot semaphore held for the whole of a connect, send or receive; Dispose disposes
		/// it, which is why ReleaseLock tolerates ObjectDisposedException.
		/// </summary>
		private readonly SemaphoreSlim _comLock = new SemaphoreSlim( 1 );
		/// <summary>
		/// Guards only _tcpClient and _networkStream for short synchronous sections, so Close never
		/// has to wait for a running send or receive.
		/// </summary>
		private readonly object _connectLock = new object();
		/// <summary>
		/// Kept only so receive errors can log the frame that was sent before them.
		/// </summary>
		private byte[] _lastSentFrame;

		public TcpClientImpl( IPAddress ipAddress, TcpPort port, ICommunicationClientConfiguration configuration = null )
		{
			_ipAddress = ipAddress;
			_port = port;
			_configuration = configuration;

			if ( _logger.IsDebugEnabled ) _logger.Debug( $"{_id}-Ctor: {_ipAddress}:{_port}" );
		}

		public override string ToString() => $"{_ipAddress}:{_port}";

		public void Dispose() => Dispose( true );

		/// <summary>
		/// Closes the connection before disposing the semaphore; an operation still holding it gets
		/// ObjectDisposedException on release, which ReleaseLock swallows.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if ( _logger.IsDebugEnabled ) _logger.Debug( $"{_id}-{"Dispose"} {_ipAddress}:{_port}" );
			if ( disposing )
			{
				Close();
				Disposer.DisposeAll( _comLock );
			}
		}

		#region ICommunicationClient

		/// <summary>
		/// Connected means a stream was obtained; a non-null _tcpClient alone only means a connect
		/// was started.
		/// </summary>
		bool ICommunicationClient.IsConnected
		{
			get
			{
				lock ( _connectLock )
				{
					return _networkStream != null;
				}
			}
		}

		async Task ICommunicationClient.ConnectAsync( CancellationToken token )
		{
			var l = await GetLockAsync( "ConnectAsync", token );
			try
			{
				await ConnectAsync( token ).ConfigureAwait( false );
			}
			finally
			{
				ReleaseLock( l, "ConnectAsync" );
			}
		}

		/// <summary>
		/// Reports the outcome instead of throwing; when a client already exists it returns
		/// Connected without checking the stream.
		/// </summary>
		async Task<ConnectResult> ICommunicationClient.TryConnectAsync( CancellationToken token )
		{
			var l = await GetLockAsync( "TryConnectAsync", token );
			try
			{
				return await TryConnectAsync( token ).ConfigureAwait( false );
			}
			finally
			{
				ReleaseLock( l, "TryConnectAsync" );
			}
		}

		/// <summary>
		/// Takes no semaphore, so it can close the stream under a running send or receive, which
		/// then fails and maps the error as below.
		/// </summary>
		void ICommunicationClient.Disconnect()
		{
			if ( _logger.IsDebugEnabled ) _logger.Debug( $"{_id}-{"Disconnect"} {_ipAddress}:{_port}" );
			Close();
		}

		async Task ICommunicationClient.SendAsync( byte[] frame, CancellationToken token )
		{
			var l = await GetLockAsync( "SendAsync", token );

			try
			{
				// Recorded before connecting, so a later receive error can still log it even if
				// this send fails.
				_lastSentFrame = frame;

				await PrepareAsync( token ).ConfigureAwait( false );
				// Copied to a local because Close may null the field at any time; the timer
				// callback closes this exact instance.
				var networkStream = _networkStream;
				if ( networkStream == null )
				{
					// The stream can be null here when a concurrent Close ran after PrepareAsync,
					// or when an earlier client exists without a stream.
					throw new OperationCanceledException();
				}

				// On expiry the timer both closes the stream and cancels the linked token, so a
				// pending delay or write fails with ObjectDisposedException, IOException or
				// cancellation.
				using ( var ctsTimeout = new CancellationTokenSource( _timeout ) )
				using ( var _ = ctsTimeout.Token.Register( () => { networkStream.Close(); } ) )
				using ( var cts = CancellationTokenSource.CreateLinkedTokenSource( token, ctsTimeout.Token ) )
				{
					try
					{
						if ( _logger.IsDebugEnabled ) _logger.Debug( $"{_id}-{"SendAsync"} Writing to {_ipAddress}:{_port}, frame={frame?.ToHexString()}" );

						// The pacing delay runs inside the 4-second window, so a configured delay
						// of about 4 s or more makes every send time out.
						var delay = _configuration?.DelayBetweenRequests;
						if ( delay.HasValue && delay.Value != TimeSpan.Zero )
						{
							await Task.Delay( delay.Value, cts.Token ).ConfigureAwait( false );
						}

						await networkStream.WriteAsync( frame, 0, frame.Length, cts.Token ).ConfigureAwait( false );
					}
					catch ( Exception ex )
					{
						if ( _logger.IsErrorEnabled ) _logger.Error( $"{_id}-{"SendAsync"} Error writing to {_ipAddress}:{_port}, frame={frame?.ToHexString()}: {ex.Message}" );
						Close();
						throw;
					}
				}
			}
			catch ( ObjectDisposedException )
			{
				if ( _logger.IsErrorEnabled ) _logger.Error( $"{_id}-{"SendAsync"} Error sending to {_ipAddress}:{_port}: ObjectDisposedException" );
				Close();
				throw new OperationCanceledException();
			}
			catch ( IOException iox )
			{
				if ( _logger.IsErrorEnabled ) _logger.Error( $"{_id}-{"SendAsync"} IO error sending to {_ipAddress}:{_port}: {iox}" );
				Close();
				throw new OperationCanceledException();
			}
			catch ( Exception ex )
			{
				if ( _logger.IsErrorEnabled ) _logger.Error( $"{_id}-{"SendAsync"} Error sending to {_ipAddress}:{_port}: {ex}" );
				Close();
				throw;
			}
			finally
			{
				ReleaseLock( l, "SendAsync" );
			}
		}

		/// <summary>
		/// Returns the bytes of a single read, 1 to 1024 of them, not a framed message; timeout,
		/// remote close and errors all close the connection first.
		/// </summary>
		async Task<byte[]> ICommunicationClient.ReceiveAsync( CancellationToken token )
		{
			var l = await GetLockAsync( "ReceiveAsync", token );

			try
			{
				await PrepareAsync( token ).ConfigureAwait( false );
				var networkStream = _networkStream;
				if ( networkStream == null )
				{
					throw new OperationCanceledException();
				}

				using ( var ctsTimeout = new CancellationTokenSource( _timeout ) )
				using ( var _ = ctsTimeout.Token.Register( () => { networkStream.Close(); } ) )
				using ( var cts = CancellationTokenSource.CreateLinkedTokenSource( token, ctsTimeout.Token ) )
				{
					try
					{
						var read = await networkStream.ReadAsync( _readBuffer, 0, _readBuffer.Length, cts.Token ).ConfigureAwait( false );
						// The caller's cancellation is checked before the timer, so a caller
						// cancel is reported as cancellation even when the timer also fired.
						token.ThrowIfCancellationRequested();
						if ( ctsTimeout.IsCancellationRequested )
						{
							throw new TimeoutException();
						}

						// A zero-byte read means the peer shut down the connection.
						if ( read == 0 )
						{
							throw new IOException( "Connection closed by remote side" );
						}

						// Copied out so the returned array is not overwritten by the next receive
						// into the shared buffer.
						byte[] received = new byte[ read ];
						Array.Copy( _readBuffer, 0, received, 0, read );

						if ( _logger.IsDebugEnabled ) _logger.Debug( $"{_id}-{"ReceiveAsync"} Read from {_ipAddress}:{_port}, frame={received?.ToHexString()}" );
						return received;
					}
					catch ( Exception ex )
					{
						if ( _logger.IsErrorEnabled ) _logger.Error( $"{_id}-{"ReceiveAsync"} Error receiving from {_ipAddress}:{_port}: {ex.Message}" );
						Close();
						throw;
					}
				}
			}
			catch ( ObjectDisposedException )
			{
				if ( _logger.IsErrorEnabled ) _logger.Error( $"{_id}-{"ReceiveAsync"} Error receiving from {_ipAddress}:{_port}, sent frame={_lastSentFrame?.ToHexString()}: ObjectDisposedException" );
				Close();
				throw new OperationCanceledException();
			}
			catch ( Exception ex )
			{
				if ( _logger.IsErrorEnabled ) _logger.Error( $"{_id}-{"ReceiveAsync"} Error receiving from {_ipAddress}:{_port}, sent frame={_lastSentFrame?.ToHexString()}: {ex}" );
				Close();
				throw;
			}
			finally
			{
				ReleaseLock( l, "ReceiveAsync" );
			}
		}

		#endregion

		/// <summary>
		/// Callable from any thread without the semaphore; clearing _tcpClient is what makes the
		/// next PrepareAsync or TryConnectAsync create a fresh client.
		/// </summary>
		public void Close()
		{
			if ( _logger.IsInfoEnabled ) _logger.Info( $"{_id}-Closing connection to {_ipAddress}:{_port}" );

			lock ( _connectLock )
			{
				Disposer.DisposeAll( _networkStream, _tcpClient );
				_networkStream = null;
				_tcpClient = null;
			}
		}

		/// <summary>
		/// Turns each non-connected result into an exception and closes first, so a retry always
		/// starts with no client.
		/// </summary>
		private async Task ConnectAsync( CancellationToken token )
		{
			var connectResult = await TryConnectAsync( token ).ConfigureAwait( false );
			if ( _logger.IsDebugEnabled ) _logger.Debug( $"{_id}-{"ConnectAsync"} Connect result from {_ipAddress}:{_port}: {connectResult}" );
			switch ( connectResult )
			{
				case ConnectResult.Undefined:
					Close();
					throw new InvalidOperationException( "Connect undefined" );
				case ConnectResult.Failed:
					Close();
					throw new ConnectionFailedException( "Connect failed" );
				case ConnectResult.Canceled:
					Close();
					throw new OperationCanceledException( "Connect canceled", token );
				case ConnectResult.Timeout:
					Close();
					throw new TimeoutException( "Connect timeout" );
				case ConnectResult.Connected:
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Races the connect against a 4-second delay that also observes the caller's token, so a
		/// caller cancel completes the delay as canceled and wins the race.
		/// </summary>
		private async Task<ConnectResult> ConnectTcpClientAsync( CancellationToken token )
		{
			var timeoutTask = Task.Delay( _connectTimeout, token );

			Task connectTask;
			try
			{
				if ( _logger.IsInfoEnabled ) _logger.Info( $"{_id}-Connecting to {_ipAddress}:{_port}" );
				lock ( _connectLock )
				{
					// _tcpClient is null here if Close ran after TryConnectAsync created it; the
					// resulting NullReferenceException is reported as Timeout.
					connectTask = _tcpClient.ConnectAsync( _ipAddress, _port.ToInt() );
				}
			}
			catch ( NullReferenceException )
			{
				Close();
				return ConnectResult.Timeout;
			}

			// WhenAny never throws, so the winner's state is inspected: cancel first, then fault,
			// then timeout.
			var firstCompleted = await Task.WhenAny( timeoutTask, connectTask ).ConfigureAwait( false );
			if ( firstCompleted.IsCanceled || token.IsCancellationRequested )
			{
				Close();
				return ConnectResult.Canceled;
			}

			if ( firstCompleted.IsFaulted )
			{
				Close();
				return ConnectResult.Failed;
			}

			// On timeout the connect task is left running and Close disposes the client underneath
			// it.
			if ( firstCompleted == timeoutTask )
			{
				Close();
				return ConnectResult.Timeout;
			}

			if ( _tcpClient.GetStream() == null )
			{
				Close();
				return ConnectResult.Failed;
			}

			lock ( _connectLock )
			{
				_networkStream = _tcpClient.GetStream();
			}

			if ( _logger.IsInfoEnabled ) _logger.Info( $"{_id}-Connected to {_ipAddress}:{_port}" );
			return ConnectResult.Connected;
		}

		/// <summary>
		/// The wait sits outside the callers' try blocks, so a wait cancelled by the token throws
		/// before the lock is held and nothing is released.
		/// </summary>
		private async Task<SemaphoreSlim> GetLockAsync( string methodName, CancellationToken token )
		{
			var l = _comLock;
			if ( l == null )
			{
				if ( _logger.IsErrorEnabled ) _logger.Error( $"{_id}-{methodName}-Lock: Is disposed {_ipAddress}:{_port}" );
				throw new ObjectDisposedException( $"Disposed {nameof(TcpClientImpl)}: {_ipAddress}:{_port}" );
			}

			await l.WaitAsync( token ).ConfigureAwait( false );
			return l;
		}

		private void ReleaseLock( SemaphoreSlim l, string methodName )
		{
			try
			{
				l.Release();
			}
			catch ( ObjectDisposedException )
			{
				// In case used lock was disposed by disconnect
				_logger.Debug( $"{_id}-{methodName}-Unlock: Lock is disposed {_ipAddress}:{_port}" );
			}
		}

		/// <summary>
		/// Connects only when no client exists; an existing client with a null stream is not
		/// reconnected, which is why callers recheck the stream.
		/// </summary>
		private async Task PrepareAsync( CancellationToken token )
		{
			token.ThrowIfCancellationRequested();

			bool isPrepared;
			lock ( _connectLock )
			{
				isPrepared = _tcpClient != null;
			}

			if ( !isPrepared )
			{
				await ConnectAsync( token ).ConfigureAwait( false );
			}
		}

		/// <summary>
		/// The client is created under _connectLock, so concurrent callers cannot both create one;
		/// only the creator runs the connect.
		/// </summary>
		private async Task<ConnectResult> TryConnectAsync( CancellationToken token )
		{
			var connectionResult = ConnectResult.Connected;

			bool isPrepared;
			lock ( _connectLock )
			{
				isPrepared = _tcpClient != null;
				if ( !isPrepared )
				{
					_tcpClient = new TcpClient();
				}
			}

			if ( !isPrepared )
			{
				connectionResult = await ConnectTcpClientAsync( token ).ConfigureAwait( false );
			}

			return connectionResult;
		}
	}
}
