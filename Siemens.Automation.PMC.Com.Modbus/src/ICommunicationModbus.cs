using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public interface ICommunicationModbus
        : ICommunication, ICommunicationFeatureProvider
    {
        Task<ReadDeviceIdentificationRequest.Return.ObjectCollection> ReadDeviceIdentificationAsync(byte modbusAddress, ReadDeviceIdCode code, byte objectId, CancellationToken token);
        Task<Core.BigEndianByteArray> ReadHoldingRegistersAsync(byte modbusAddress, ushort startRegisterAddress, ushort registerCount, CancellationToken token);
        Task<IEnumerable<byte>> ReadFileAsync(byte modbusAddress, SystemFileFileId fileId, CancellationToken token);
        Task<Core.BigEndianByteArray[]> ReadFileRecordAsync(byte modbusAddress, ReadFileRecordSubRequest[] subRequests, IReadFileRecordConfiguration configuration, CancellationToken token);
        Task WriteFileAsync(byte modbusAddress, SystemFileFileId fileId, IEnumerable<byte> payload, CancellationToken token);
        /// <summary>
        /// The read and the write go in one exchange. The value must hold writeRegisterCount * 2
        /// bytes.
        /// </summary>
        Task<Core.BigEndianByteArray> ReadWriteMultipleRegistersAsync(byte modbusAddress, ushort readRegisterAddress, ushort readRegisterCount, ushort writeRegisterAddress, ushort writeRegisterCount, byte[] value, CancellationToken token);
        Task<byte[]> SendPduAsync(byte modbusAddress, byte[] pdu, CancellationToken token);
        /// <summary>
        /// Reads log entries in chunks whose size comes from the configuration, and pushes each raw
        /// record as it arrives.
        /// </summary>
        IObservable<byte[]> WhenDataLogEntryRead(byte modbusAddress, DataLogId dataLogIdentifier, uint startOid, int numberOfRecords, IReadDataLogConfiguration configuration);
        Task WriteSingleRegisterAsync(byte modbusAddress, ushort registerAddress, byte[] value, CancellationToken token);
        /// <summary>
        /// The Try variants hand back the response so the caller can inspect a failure without
        /// catching an exception.
        /// </summary>
        Task<ModbusResponse> TryWriteSingleRegisterAsync(byte modbusAddress, ushort registerAddress, byte[] value, CancellationToken token);
        Task WriteMultipleRegistersAsync(byte modbusAddress, ushort registerAddress, ushort registerCount, byte[] value, CancellationToken token);
        Task<ModbusResponse> TryWriteMultipleRegistersAsync(byte modbusAddress, ushort registerAddress, ushort registerCount, byte[] value, CancellationToken token);
    }
}
