/*
 * Hands out Modbus TCP transaction ids from one counter, either as a ushort or as big-endian
 * bytes.
 */
namespace Siemens.Automation.PMC.Com.Modbus
{
    using System.Linq;
    using System.Threading;
    using Core;

    public class ModbusTcpTransactionIdFactory : IModbusTcpTransactionIdFactory
    {
        /// <summary>
        /// The field is static, so every instance shares one sequence; starting at -1 makes the
        /// first Increment return 0.
        /// </summary>
        private static int _lastTransactionId = -1;

        ushort IModbusTcpTransactionIdFactory.GetNext() => Increment();

        byte[] IModbusTcpTransactionIdFactory.GetNextAsBigEndianByteArray() => BigEndianConverter.GetBytes(Increment()).ToArray();

        protected virtual ushort Increment()
        {
            Interlocked.Increment(ref _lastTransactionId);
            // The int counter is cast to ushort, so ids wrap: a counter of 65536 yields 0 again.
            return (ushort)_lastTransactionId;
        }
    }
}
