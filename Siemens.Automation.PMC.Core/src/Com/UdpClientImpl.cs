/*
 * Sends and receives UDP datagrams through one UdpClient bound to a fixed local address and port
 * with broadcast enabled, created lazily by Prepare. Each call starts the begin/end operation and
 * then blocks a pool thread until completion, the caller's token or a 4-second timer. On cancel or
 * timeout the client is closed and dropped, so the next call binds a new one; send then reports
 * false and receive null.
 */
namespace Siemens.Automation.PMC.Core.Com
{
	using System;
	using System.Net;
	using System.Net.Sockets;
	using System.Threading;
	using System.Threading.Tasks;

	public class UdpClientImpl : IUdpClient, IDisposable
	{
		private readonly IPAddress _ipAddress;
		private readonly UdpPort _port;
		/// <summary>
		/// Local endpoint used for binding; each successful EndReceive overwrites it with the
		/// sender's endpoint.
		/// </summary>
		private IPEndPoint _ipEndPoint;
		private UdpClient _udpClient;

		public UdpClientImpl( IPAddress ipAddress, UdpPort port )
		{
			_ipAddress = ipAddress;
			_port = port;
		}

		public void Dispose()
		{
			_udpClient?.Dispose();
			_udpClient = null;
		}

		async Task<bool> IUdpClient.SendAsync( IPAddress destinationAddress, UdpPort destinationPort, byte[] datagram, CancellationToken token )
		{
			Prepare();
			var dstEndPoint = new IPEndPoint( destinationAddress, destinationPort.ToInt() );
			var ar = _udpClient.BeginSend( datagram, datagram.Length, dstEndPoint, null, null );

			return await Task.Run( () =>
			{
				var waitHandle = ar.AsyncWaitHandle;

				using ( var cts = new CancellationTokenSource( TimeSpan.FromSeconds( 4 ) ) )
				{
					// WaitAny returns 0 only when the send completed; index 1 is the caller's
					// token and 2 the timeout.
					if ( WaitHandle.WaitAny( new[] {waitHandle, token.WaitHandle, cts.Token.WaitHandle} ) != 0 )
					{
						_udpClient.Close();
						try
						{
							_udpClient.EndSend( ar );
						}
						catch ( ObjectDisposedException )
						{
						}

						_udpClient = null;
						return false;
					}

					// True only when every byte of the datagram was sent.
					var packetsSent = _udpClient.EndSend( ar ) == datagram.Length;
					return packetsSent;
				}
			} ).ConfigureAwait( false );
		}

		async Task<byte[]> IUdpClient.ReceiveAsync( CancellationToken token )
		{
			Prepare();
			var ar = _udpClient.BeginReceive( null, null );

			return await Task.Run( () =>
			{
				using ( var cts = new CancellationTokenSource( TimeSpan.FromSeconds( 4 ) ) )
				{
					var waitHandle = ar.AsyncWaitHandle;
					if ( WaitHandle.WaitAny( new[] { waitHandle, token.WaitHandle, cts.Token.WaitHandle } ) != 0 )
					{
						try
						{
							_udpClient.Close();
							try
							{
								_udpClient.EndReceive( ar, ref _ipEndPoint );
							}
							catch ( ObjectDisposedException )
							{
							}

							return null;
						}
						finally
						{
							_udpClient = null;
						}
					}

					// Returns one whole datagram and records its sender in _ipEndPoint.
					var packet = _udpClient.EndReceive( ar, ref _ipEndPoint );
					return packet;
				}
			} ).ConfigureAwait( false );
		}

		#region Private Methods

		private void Prepare()
		{
			if ( _udpClient == null )
			{
				_ipEndPoint = new IPEndPoint( _ipAddress, _port.ToInt() );
				_udpClient = new UdpClient( _ipEndPoint ) {EnableBroadcast = true};
			}
		}

		#endregion
	}
}
