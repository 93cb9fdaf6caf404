using System;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Defines a Modbus exception codes like specified in "Modbus Application Protocol Specification 1.1a" document
    /// </summary>
    public struct ModbusExceptionCode : IEquatable<ModbusExceptionCode>
    {
        /// <summary>
        /// None
        /// </summary>
        public static readonly ModbusExceptionCode None = new ModbusExceptionCode(0);

        /// <summary>
        /// ILLEGAL FUNCTION
        /// </summary>
        public static readonly ModbusExceptionCode IllegalFunction = new ModbusExceptionCode(1);

        /// <summary>
        /// ILLEGAL DATA ADDRESS
        /// </summary>
        public static readonly ModbusExceptionCode IllegalDataAddress = new ModbusExceptionCode(2);

        /// <summary>
        /// ILLEGAL DATA VALUE
        /// </summary>
        public static readonly ModbusExceptionCode IllegalDataValue = new ModbusExceptionCode(3);

        /// <summary>
        /// SERVER DEVICE FAILURE
        /// </summary>
        public static readonly ModbusExceptionCode ServerDeviceFailure = new ModbusExceptionCode(4);

        /// <summary>
        /// ACKNOWLEDGE
        /// </summary>
        public static readonly ModbusExceptionCode Acknowledge = new ModbusExceptionCode(5);

        /// <summary>
        /// SERVER DEVICE BUSY
        /// </summary>
        public static readonly ModbusExceptionCode ServerDeviceBusy = new ModbusExceptionCode(6);

        /// <summary>
        /// MEMORY PARITY ERROR
        /// </summary>
        public static readonly ModbusExceptionCode MemoryParityError = new ModbusExceptionCode(8);

        /// <summary>
        /// GATEWAY PATH UNAVAILABLE
        /// </summary>
        public static readonly ModbusExceptionCode GatewayPathUnavaiable = new ModbusExceptionCode(10);

        /// <summary>
        /// GATEWAY TARGET DEVICE FAILED TO RESPOND
        /// </summary>
        public static readonly ModbusExceptionCode GatewayTargetDeviceFailedToRespond = new ModbusExceptionCode(11);


        // ReSharper disable InconsistentNaming
        private readonly byte _exceptionCode;


        /// <summary>
        /// Private so that instances come only from the named fields or FromByte.
        /// </summary>
        private ModbusExceptionCode(byte exceptionCode)
        {
            _exceptionCode = exceptionCode;
        }

        /// <summary>
        /// Creates an exception response to send.
        /// </summary>
        /// <param name="functionCode">The function code for which the exception was created.</param>
        /// <returns></returns>
        public byte[] CreateResponsePdu(byte functionCode)
        {
            // Setting the high bit marks an exception response, e.g. function 0x03 gives the
            // two-byte PDU { 0x83, code }. The byte cast keeps only the low 8 bits, so only
            // function codes below 0x80 come out with the high bit set.
            return new[] { (byte)(functionCode + 0x80), _exceptionCode };
        }

        /// <summary>
        /// Converts a byte to a <see cref="ModbusExceptionCode"/>.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ModbusExceptionCode FromByte(byte value)
        {
            // Any byte is accepted. A value with no named field still compares by its byte and
            // shows as "<unknown>" in ToText.
            return new ModbusExceptionCode(value);
        }
        
        /// <summary>
        /// Converts the <see cref="ModbusExceptionCode"/> to text.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return ToText();
        }

        /// <summary>
        /// returns the modbus exception code byte value
        /// </summary>
        /// <returns></returns>
        public byte ToByte()
        {
            return _exceptionCode;
        }

        /// <summary>
        /// Converts the <see cref="ModbusExceptionCode"/> to text.
        /// </summary>
        /// <returns></returns>
        public string ToText()
        {
            var name = "<unknown>";

            // The cases must stay in step with the static fields. nameof keeps the text in step
            // when a field is renamed.
            switch (_exceptionCode)
            {
                case 0:
                    name = "None";
                    break;
                case 1:
                    name = nameof(IllegalFunction);
                    break;
                case 2:
                    name = nameof(IllegalDataAddress);
                    break;
                case 3:
                    name = nameof(IllegalDataValue);
                    break;
                case 4:
                    name = nameof(ServerDeviceFailure);
                    break;
                case 5:
                    name = nameof(Acknowledge);
                    break;
                case 6:
                    name = nameof(ServerDeviceBusy);
                    break;
                case 8:
                    name = nameof(MemoryParityError);
                    break;
                case 10:
                    name = nameof(GatewayPathUnavaiable);
                    break;
                case 11:
                    name = nameof(GatewayTargetDeviceFailedToRespond);
                    break;
                // The file transfer codes 0xF1..0xF5 match the FileTransfer fields. Their names
                // are written out because nameof would drop the "FileTransfer." prefix.
                case 0xF0 + 1:
                    name = "FileTransfer.TruncatedPacket";
                    break;
                case 0xF0 + 2:
                    name = "FileTransfer.PacketsOutOfOrder";
                    break;
                case 0xF0 + 3:
                    name = "FileTransfer.FileWriteProtected";
                    break;
                case 0xF0 + 4:
                    name = "FileTransfer.FileLocked";
                    break;
                case 0xF0 + 5:
                    name = "FileTransfer.FileTransferTimeout";
                    break;
            }

            // Example: code 2 gives "2 (IllegalDataAddress)" and code 7 gives "7 (<unknown>)".
            return $"{_exceptionCode} ({name})";
        }

        /// <summary>
        /// Returns true if the argument is a <see cref="ModbusExceptionCode"/>
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(ModbusExceptionCode other)
        {
            // Equality depends only on the byte, so default(ModbusExceptionCode) equals None,
            // since both hold 0.
            return _exceptionCode == other._exceptionCode;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Null or a boxed value of any other type is never equal.
            if (obj is ModbusExceptionCode exceptionCode)
            {
                return Equals(exceptionCode);
            }
            
            return false;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The byte value (0..255) serves as the hash, which keeps it consistent with Equals.
            return _exceptionCode;
        }

        /// <summary>
        /// Equal
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator ==(ModbusExceptionCode lhs, ModbusExceptionCode rhs)
        {
            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Not equal
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator !=(ModbusExceptionCode lhs, ModbusExceptionCode rhs)
        {
            // Defined through == so that both operators always agree.
            return !(lhs == rhs);
        }


        /// <summary>
        /// The exceptions defined in "Modbus File Transfer Extensions to Modbus Protocol.pdf", Table 3
        /// Additionally the following file exceptions are defined in Table 5:
        /// <list type="bullet">
        /// <item><description><see cref="MemoryParityError"/> (Modbus ASCII only)</description></item>
        /// </list>
        /// </summary>
        public static class FileTransfer
        {
            /// <summary>
            /// Truncated packet
            /// </summary>
            public static readonly ModbusExceptionCode TruncatedPacket = new ModbusExceptionCode(0xF0 + 1);

            /// <summary>
            /// Packets out of order
            /// </summary>
            public static readonly ModbusExceptionCode PacketsOutOfOrder = new ModbusExceptionCode(0xF0 + 2);

            /// <summary>
            /// File is write-protected, or the write operation is not allowed due to internal file system reasons
            /// </summary>
            public static readonly ModbusExceptionCode FileWriteProtected = new ModbusExceptionCode(0xF0 + 3);

            /// <summary>
            /// File is locked by another user, the write operation is not allowed.
            /// </summary>
            public static readonly ModbusExceptionCode FileLocked = new ModbusExceptionCode(0xF0 + 4);

            /// <summary>
            /// File transfer timeout
            /// </summary>
            public static readonly ModbusExceptionCode FileTransferTimeout = new ModbusExceptionCode(0xF0 + 5);
        }
    }
}
