/*
 * Adapts a Bluetooth device to the communication-client contract by delegating to an
 * IBluetoothImplementation. Connecting asks the implementation to connect and records the outcome
 * in a flag. Sending only stores the frame; the following receive writes that stored frame to the
 * device and returns the reply. Every receive reuses the stored frame until the next send replaces
 * it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Bluetooth
{
	public class BluetoothClient : ICommunicationClient, IDisposable
    {
        /// <summary>
        /// Set only by the private connect helper and cleared on disconnect; the interface's
        /// IsConnected reports it.
        /// </summary>
        private bool _isConnected;

        private readonly IBluetoothDevice _device;
        private readonly IBluetoothImplementation _implementation;
        /// <summary>
        /// Holds the last frame passed to SendAsync. ReceiveAsync reads it, so a send must come
        /// before the receive that answers it.
        /// </summary>
        private byte[] _requestBytes;


        bool ICommunicationClient.IsConnected => _isConnected;

        public BluetoothClient(IBluetoothDevice device, IBluetoothImplementation implementation)
        {
	        _device = device;
            _implementation = implementation;
        }

        private async Task DisconnectAsync()
        {
            _isConnected = false;

            await _implementation.DisconnectAsync(_device).ConfigureAwait(false);
        }

        void IDisposable.Dispose()
        {
	        DisconnectAsync();
        }

        async Task ICommunicationClient.ConnectAsync(CancellationToken token)
        {
            await ConnectAsync(() => throw new ConnectionFailedException("Connect failed"));
        }

        async Task<ConnectResult> ICommunicationClient.TryConnectAsync(CancellationToken token)
        {
	        // Stays AlreadyConnected when the connection succeeds; for any other state the
	        // callback overwrites it with AdapterNotFound.
	        var returnStatus = ConnectResult.AlreadyConnected;
	        
            await ConnectAsync(() => returnStatus = ConnectResult.AdapterNotFound);
            
	        return returnStatus;
        }

        async void ICommunicationClient.Disconnect()
        {
            await DisconnectAsync().ConfigureAwait(false);
        }

        Task ICommunicationClient.SendAsync(byte[] frame, CancellationToken token)
        {
	        _requestBytes = frame;
	        
	        return Task.FromResult(true);
        }

        async Task<byte[]> ICommunicationClient.ReceiveAsync(CancellationToken token)
        {
	        if (_requestBytes == null || _requestBytes.Length == 0)
	        {
		        return new byte[0];
	        }
	        
	        // A null reply from the implementation becomes an empty array.
	        return await _implementation.WriteAsync(_device, _requestBytes) ?? new byte[0];
        }

        private async Task ConnectAsync(Action cannotConnectAction)
        {
	        var connectedResult = await _implementation.ConnectAsync(_device).ConfigureAwait(false);
	        
	        // Authenticated and Paired share Connected's value, so they also pass this check.
	        if (connectedResult != ConnectionState.Connected)
	        {
		        _isConnected = false;
		        cannotConnectAction();
		        return;
	        }

	        _isConnected = true;
        }
    }
}
