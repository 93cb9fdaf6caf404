/*
 * Holds the per-device state of a Bluetooth connection: the device, its connection state and GATT
 * callback, and the completion sources through which asynchronous connect and write operations
 * hand back their results.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Bluetooth;

namespace Siemens.Automation.PMC.Bluetooth
{
    public class ConnectionRecord
    {
        /// <summary>
        /// Starts a record with fresh, uncompleted completion sources and no pending write.
        /// GattCallback, WriteRequest and ReadyToWrite keep their defaults of null, null and false.
        /// </summary>
        public static ConnectionRecord Create(BluetoothItemBase device, ConnectionState state)
        {
            return new ConnectionRecord
            {
                Device = device,
                ConnectionState = state,
                ConnectionTaskCompletionSource = new TaskCompletionSource<ConnectionState>(),
                WriteTaskCompletionSource = new TaskCompletionSource<byte[]>(),
                WriteRequestIsPending = false
            };
        }
        public TaskCompletionSource<ConnectionState> ConnectionTaskCompletionSource { get; set; }
        public TaskCompletionSource<byte[]> WriteTaskCompletionSource { get; set; }
        public ConnectionState ConnectionState { get; set; }
        public IBluetoothCallback GattCallback { get; set; }
        public bool WriteRequestIsPending { get; set; }
        public BluetoothItemBase Device { get; set; }
        public bool ReadyToWrite { get; set; }
        public byte[] WriteRequest { get; set; }
    }
}
