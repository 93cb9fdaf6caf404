/*
 * Shares one Modbus link among many users and runs each Modbus function as a serialized
 * request/response exchange over it. Callers open and close references with ConnectAsync and
 * Disconnect, which count per key in a concurrent dictionary. Only the first reference opens the
 * client. When the last is released, a disconnect event fires; after five quiet seconds with still
 * no reference, the instance cancels its dispose token and disposes the client. Every operation
 * takes a single semaphore and links the caller's token with the dispose and connect tokens. It
 * then sends through ProcessAsync, which retries the abstract ProcessRequestAsync, and parses the
 * reply with the matching request type.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using System.Collections.Generic;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using System.Reactive.Disposables;
using System.Collections.Concurrent;
using System.Reactive.Linq;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Subclasses supply the protocol id and the raw transport in ProcessRequestAsync. This class
    /// adds locking, reference counting, cancellation and the multi-step Modbus transactions on
    /// top.
    /// </summary>
    public abstract class CommunicationModbus : ICommunicationModbus
    {
        /// <summary>
        /// One logger is shared by all instances and used for connect, disconnect and dispose
        /// tracing.
        /// </summary>
        private static readonly ILog _logger = Log.GetLogger(typeof(CommunicationModbus));

        protected abstract ProtocolId ProtocolId { get; }
        /// <summary>
        /// Receives the encoded request and returns the raw response bytes that the request type's
        /// Parse method decodes.
        /// </summary>
        protected abstract Task<IEnumerable<byte>> ProcessRequestAsync(byte modbusAddress, IModbusRequest request, CancellationToken token);

        private readonly ICommunicationFeatureFactory _featureFactory;
        private readonly ICommunicationClient _communicationClient;
        protected ICommunicationClient CommunicationClient => _communicationClient;

        /// <summary>
        /// Allows one exchange at a time, so multi-packet transactions such as file reads are never
        /// interleaved with other requests. ConnectAsync also holds it while connecting.
        /// </summary>
        private readonly SemaphoreSlim _comLock = new SemaphoreSlim(1);
        /// <summary>
        /// Guards only reads and swaps of _connectToken; the semaphore is a separate lock.
        /// </summary>
        private readonly object _connectLock = new object();
        /// <summary>
        /// Stays null until the first successful connect. Each new first connect cancels it, which
        /// aborts operations still linked to the previous connection.
        /// </summary>
        private CancellationTokenSource _connectToken = null;
        /// <summary>
        /// Cancelled only by the throttled disconnect handler. Once cancelled, ThrowIfDisposed
        /// fails and every linked operation token is cancelled.
        /// </summary>
        private readonly CancellationTokenSource _disposeToken = new CancellationTokenSource();

        /// <summary>
        /// Maps each reference key to its number of open connects. A key is removed when its count
        /// returns to zero, so IsEmpty means no open references.
        /// </summary>
        private readonly ConcurrentDictionary<RefCounter, int> _connectRefCounter = new ConcurrentDictionary<RefCounter, int>();
        
        private readonly IDisposable _disconnectDispose;

        private event EventHandler<EventArgs> DisconnectEvent;

        public CommunicationModbus(ICommunicationFeatureFactory featureFactory, ICommunicationClient communicationClient, Action<bool> onDispose = null)
        {
            _featureFactory = featureFactory;
            _communicationClient = communicationClient;

            // Raising DisconnectEvent feeds this stream. Throttle emits only after five seconds
            // without another event, so a quick reconnect delays disposal. The emptiness check
            // below cancels it if a reference is open again by then.
            _disconnectDispose = Observable
                .FromEventPattern<EventHandler<EventArgs>, EventArgs>(
                    h => DisconnectEvent += h,
                    h => DisconnectEvent -= h
                )
                .Throttle(TimeSpan.FromSeconds(5))
                .Subscribe(
                    _ =>
                    {
                        if (_connectRefCounter.IsEmpty)
                        {
                            _logger.Debug("DisconnectEvent: disposing...");
                            // Cancelling first makes IsDisposed true and aborts any operation
                            // whose token is linked to it. The client is disposed after that.
                            _disposeToken.Cancel();

                            // Disposes this subscription, the communication client, and finally
                            // reports to the optional onDispose callback with true.
                            Disposer.DisposeAll(_disconnectDispose, _communicationClient, Disposable.Create(() => onDispose?.Invoke(true)));

                            _comLock.Dispose();
                        }
                    },
                    ex => { }
                );
        }

        // NOTE: Must call Disconnect once the connection is no longer needed
        internal async Task ConnectAsync(RefCounter refCounter, CancellationToken token)
        {
            // Absent keys start at 1 and present keys are incremented. For example, two connects
            // with the same key give 1 and then 2.
            var counter = _connectRefCounter.AddOrUpdate(refCounter, 1, (k, v) => v + 1);
            _logger.Debug($"{nameof(ConnectAsync)}: refCounter={refCounter}, counter={counter}");

            // Only the transition to the first reference of a key opens the client. Later connects
            // just count.
            if (counter == 1)
            {
                // This token links only the dispose token and the caller's token, because this
                // method replaces _connectToken itself.
                using (var t = CreateConnectToken(token))
                {
                    await _comLock.WaitAsync(t.Token).ConfigureAwait(false);
                    try
                    {
                        lock (_connectLock)
                        {
                            // Cancelling the previous connection token ends operations still bound
                            // to it. Until the new token is set, CreateToken throws for new
                            // operations because the stored token is cancelled.
                            _connectToken?.Cancel();
                        }

                        await _communicationClient.ConnectAsync(t.Token).ConfigureAwait(false);

					    lock (_connectLock)
					    {
						    // Operations started from now on link to this fresh token.
						    _connectToken = new CancellationTokenSource();
					    }
				    }
				    finally
				    {
					    _comLock.Release();
				    }		
	    		}
            }
        }

        internal void Disconnect(RefCounter refCounter)
        {
            // When the key is absent, this inserts 0, so the removal below deletes it again. When
            // present, it decrements; for example, 2 becomes 1 and then 0.
            var counter = _connectRefCounter.AddOrUpdate(refCounter, default(int), (r, v) => v - 1);
            _logger.Debug($"{nameof(Disconnect)}: refCounter={refCounter}, counter={counter}, disposed={_disposeToken.IsCancellationRequested}");

            if (counter == 0)
            {
                // Removing the key at zero keeps IsEmpty meaning "no open references". Both
                // IsConnected and the throttled dispose rely on that. A connect that raised the
                // count again meanwhile keeps the key.
                _connectRefCounter.TryRemove(new KeyValuePair<RefCounter, int>(refCounter, 0));

                if (_connectRefCounter.IsEmpty)
                {
                    // Starts the five-second throttle in the constructor. Whether disposal happens
                    // is decided again when it expires.
                    DisconnectEvent?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The instance counts as disposed once the throttled handler has cancelled the dispose
        /// token.
        /// </summary>
        private bool IsDisposed => _disposeToken.IsCancellationRequested;

        /// <summary>
        /// Calls only the virtual hook, which does nothing here. Releasing the client is left to
        /// the reference count and the disconnect throttle.
        /// </summary>
        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool disposing)
        {
        }

        async Task<T> ICommunicationFeatureProvider.GetFeatureAsync<T>(IDevice device)
        {
            ThrowIfDisposed();
            // Resolves the device's communication interface first, because the factory selects by
            // protocol, device type and interface id.
            var itf = await device.GetComInterfaceAsync().ConfigureAwait(false);

            // When no factory was given, the null-conditional yields the default value instead of
            // a feature.
            return _featureFactory?.Get<T>(ProtocolId, device.TypeId, itf.DeviceInterfaceId, device);
        }

        /// <summary>
        /// Reports open references rather than the state of the transport. The flag turns false
        /// once all references are released or the instance is disposed.
        /// </summary>
        bool ICommunication.IsConnected => !_connectRefCounter.IsEmpty && !_disposeToken.IsCancellationRequested;

        async Task<ICommunication> ICommunication.ConnectAsync(CancellationToken token)
        {
            // Interface callers all share the RefCounter.Empty key, so they add to one common
            // count.
            await ConnectAsync(RefCounter.Empty, token).ConfigureAwait(false);

            return this;
        }

        void ICommunication.Disconnect(bool isCleanExit)
        {
            // The isCleanExit flag is not used. This releases one reference of the shared empty
            // key.
            Disconnect(RefCounter.Empty);
        }

        async Task<ReadDeviceIdentificationRequest.Return.ObjectCollection> ICommunicationModbus.ReadDeviceIdentificationAsync(byte modbusAddress, ReadDeviceIdCode code, byte objectId, CancellationToken token)
        {
            using (var t = CreateToken(token))
            {
                await _comLock.WaitAsync(t.Token).ConfigureAwait(false);
                try
                {
                    var objects = new List<ReadDeviceIdentificationRequest.Return.Object>(4);
                    // The loop runs once and then repeats while MoreFollows is set and this
                    // counter, tested before decrementing, is above zero. That allows at most 33
                    // requests, even if a device keeps reporting more objects.
                    var isMoreFollowsMaxCounter = 32;
                    bool isMoreFollows;
                    var nextObjectId = objectId;

                    do
                    {
                        t.Token.ThrowIfCancellationRequested();

                        var request = new ReadDeviceIdentificationRequest(code, nextObjectId);
                        var result =
                            ReadDeviceIdentificationRequest.Parse(
                                await ProcessAsync(modbusAddress, request, t.Token).ConfigureAwait(false));
                        // Checks each page before its objects are added, so a failure on a later
                        // page throws and discards the earlier pages.
                        result.ThrowIfException(modbusAddress, request);
                        objects.AddRange(result.Objects);

                        isMoreFollows = result.MoreFollows;
                        // The device's next object id becomes the start of the following request.
                        nextObjectId = result.NextObjectId;
                    } while (isMoreFollows && isMoreFollowsMaxCounter-- > 0);

                    return new ReadDeviceIdentificationRequest.Return.ObjectCollection(objects);
                }
                finally
                {
                    _comLock.Release();
                }
            }
        }

        async Task<BigEndianByteArray> ICommunicationModbus.ReadHoldingRegistersAsync(byte modbusAddress,
            ushort registerAddress, ushort registerCount, CancellationToken token)
        {
            using (var t = CreateToken(token))
            {
                await _comLock.WaitAsync(t.Token).ConfigureAwait(false);
                try
                {
                    var request = new ReadHoldingRegistersRequest(registerAddress, registerCount);
                    var result =
                        ReadHoldingRegistersRequest.Parse(
                            await ProcessAsync(modbusAddress, request, t.Token).ConfigureAwait(false));

                    result.ThrowIfException(modbusAddress, request);
                    // Raw register bytes are wrapped for big-endian access by the caller.
                    return new BigEndianByteArray(result.Bytes);
                }
                finally
                {
                    _comLock.Release();
                }
            }
        }

        async Task<IEnumerable<byte>> ICommunicationModbus.ReadFileAsync(byte modbusAddress,
            SystemFileFileId fileId, CancellationToken token)
        {
            using (var t = CreateToken(token))
            {
                await _comLock.WaitAsync(t.Token).ConfigureAwait(false);
                try
                {
                    // Opening a transaction yields its id and the total file size, which drives
                    // the packet loop.
                    var initRequest = new InitiateFileReadingRequest(fileId);
                    var initResult =
                        InitiateFileReadingRequest.Parse(
                            await ProcessAsync(modbusAddress, initRequest, t.Token).ConfigureAwait(false));
                    initResult.ThrowIfException(modbusAddress, initRequest);

                    var transactionId = initResult.TransactionId;
                    // Packets are appended as deferred Concat calls, and the returned sequence
                    // enumerates them in order.
                    IEnumerable<byte> data = new byte[0];

                    try
                    {
                        // Reading stops when the received payload sizes add up to the file size.
                        // For example, a 500-byte file answered with packets of 240, 240 and 20
                        // bytes uses packet ids 0, 1 and 2. A size of zero sends no packet
                        // request.
                        var remainingBytes = (long) initResult.FileSize;
                        var packetId = 0U;

                        while (remainingBytes > 0)
                        {
                            t.Token.ThrowIfCancellationRequested();

                            var readRequest = new ReadFilePacketRequest(transactionId, packetId);
                            var readResult =
                                ReadFilePacketRequest.Parse(
                                    await ProcessAsync(modbusAddress, readRequest, t.Token).ConfigureAwait(false));
                            readResult.ThrowIfException(modbusAddress, readRequest);

                            data = data.Concat(readResult.Payload);
                            remainingBytes -= readResult.PayloadSize;
                            packetId++;
                        }
                    }
                    finally
                    {
                        // The transaction is terminated whether the loop succeeded or threw.
                        // Because it uses the same token, the terminate request itself fails when
                        // that token is already cancelled.
                        var terminateRequest = new TerminateFileTransactionRequest(transactionId);
                        var terminateResult =
                            TerminateFileTransactionRequest.Parse(await ProcessAsync(modbusAddress, terminateRequest, t.Token).ConfigureAwait(false));
                        terminateResult.ThrowIfException(modbusAddress, terminateRequest);
                    }

                    return data;
                }
                finally
                {
                    _comLock.Release();
                }
            }
        }

        async Task ICommunicationModbus.WriteFileAsync(byte modbusAddress, SystemFileFileId fileId,
            IEnumerable<byte> payload, CancellationToken token)
        {
            using (var t = CreateToken(token))
            {
                await _comLock.WaitAsync(t.Token).ConfigureAwait(false);
                try
                {
                    // The announced size is the element count of the payload, which is enumerated
                    // here and again on every loop check.
                    var initRequest = new InitiateFileWritingRequest(fileId, (uint) payload.Count());
                    var initResult =
                        InitiateFileWritingRequest.Parse(
                            await ProcessAsync(modbusAddress, initRequest, t.Token).ConfigureAwait(false));
                    initResult.ThrowIfException(modbusAddress, initRequest);

                    var transactionId = initResult.TransactionId;

                    try
                    {
                        var packetId = 0U;
                        // A payload is split into slices of at most 240 bytes. For example, 500
                        // bytes are sent as packets 0 (bytes 0–239), 1 (240–479) and 2 (480–499),
                        // after which offset 720 ends the loop. An empty payload sends no packet.
                        const int bytesPerPacket = 240;
                        var offset = 0;

                        while (offset < payload.Count())
                        {
                            t.Token.ThrowIfCancellationRequested();

                            var writeRequest = new WriteFilePacketRequest(transactionId, packetId,
                                payload.Skip(offset).Take(bytesPerPacket).ToArray());
                            var writeResult =
                                WriteFilePacketRequest.Parse(
                                    await ProcessAsync(modbusAddress, writeRequest, t.Token).ConfigureAwait(false));
                            writeResult.ThrowIfException(modbusAddress, writeRequest);

                            offset += bytesPerPacket;
                            packetId++;
                        }
                    }
                    finally
                    {
                        // As in ReadFileAsync, the transaction is terminated even when sending a
                        // packet failed.
                        var terminateRequest = new TerminateFileTransactionRequest(transactionId);
                        var terminateResult =
                            TerminateFileTransactionRequest.Parse(await ProcessAsync(modbusAddress, terminateRequest, t.Token).ConfigureAwait(false));
                        terminateResult.ThrowIfException(modbusAddress, terminateRequest);
                    }
                }
                finally
                {
                    _comLock.Release();
                }
            }
        }

        async Task<BigEndianByteArray[]> ICommunicationModbus.ReadFileRecordAsync(byte modbusAddress,
            ReadFileRecordSubRequest[] subRequests, IReadFileRecordConfiguration configuration, CancellationToken token)
        {
            using (var t = CreateToken(token))
            {
                await _comLock.WaitAsync(t.Token).ConfigureAwait(false);
                try
                {
                    // All sub-requests go out in one exchange, and the parsed response yields one
                    // byte array for each returned record group.
                    var request = new ReadFileRecordRequest(subRequests, configuration);
                    var response =
                        ReadFileRecordRequest.ParseResponse(await ProcessAsync(modbusAddress, request, t.Token).ConfigureAwait(false));

                    response.ThrowIfException(modbusAddress, request);
                    return response.Bytes.ToArray();
                }
                finally
                {
                    _comLock.Release();
                }
            }
        }

        async Task<BigEndianByteArray> ICommunicationModbus.ReadWriteMultipleRegistersAsync(byte modbusAddress,
            ushort readRegisterAddress, ushort readRegisterCount, ushort writeRegisterAddress,
            ushort writeRegisterCount, byte[] value, CancellationToken token)
        {
            using (var t = CreateToken(token))
            {
                await _comLock.WaitAsync(t.Token).ConfigureAwait(false);
                try
                {
                    var request = new ReadWriteMultipleRegistersRequest(readRegisterAddress, readRegisterCount,
                        writeRegisterAddress, writeRegisterCount, value);
                    var result =
                        ReadWriteMultipleRegistersRequest.Parse(
                            await ProcessAsync(modbusAddress, request, t.Token).ConfigureAwait(false));

                    result.ThrowIfException(modbusAddress, request);
                    return new BigEndianByteArray(result.Bytes);
                }
                finally
                {
                    _comLock.Release();
                }
            }
        }

        async Task<byte[]> ICommunicationModbus.SendPduAsync(byte modbusAddress, byte[] pdu, CancellationToken token)
        {
            using (var t = CreateToken(token))
            {
                await _comLock.WaitAsync(t.Token).ConfigureAwait(false);
                try
                {
                    var request = new PduRequest(pdu);
                    // Raw PDUs go out without parsing, so an exception response is returned as
                    // bytes instead of being thrown.
                    var result = await ProcessAsync(modbusAddress, request, t.Token).ConfigureAwait(false);

                    return result.ToArray();
                }
                finally
                {
                    _comLock.Release();
                }
            }
        }

        IObservable<byte[]> ICommunicationModbus.WhenDataLogEntryRead(byte modbusAddress,
            DataLogId dataLogIdentifier,
            uint startOid, int numberOfRecords, IReadDataLogConfiguration configuration)
        {
            // Checked when the observable is created. Each subscription checks again through
            // CreateToken and runs its own read sequence under the semaphore.
            ThrowIfDisposed();

            return Observable.Create<byte[]>(async (observer, cancel) =>
            {
                // Linked to the subscription's cancellation and returned as the disposable, so
                // unsubscribing cancels the read loop.
                var source = CancellationTokenSource.CreateLinkedTokenSource(cancel);
                using (var t = CreateToken(source.Token))
                {
                    await _comLock.WaitAsync(t.Token).ConfigureAwait(false);
                    try
                    {
                        var numberOfRecordsToRead = numberOfRecords;
                        // Zero records completes at once without touching the device. A negative
                        // count means read until the log reports no more records.
                        if (numberOfRecordsToRead == 0)
                        {
                            observer.OnCompleted();
                            return source;
                        }

                        if (numberOfRecordsToRead < 0)
                        {
                            numberOfRecordsToRead = int.MaxValue;
                        }


                        if (!t.Token.IsCancellationRequested)
                        {
                            var currentStartOid = startOid;

                            var numberOfRecordsRead = 0;
                            while (!t.Token.IsCancellationRequested)
                            {
                                var recordData = await ReadDataLogAsync(modbusAddress, dataLogIdentifier,
                                    currentStartOid,
                                    (byte) Math.Min((int) configuration.ChunkSize,
                                        numberOfRecordsToRead - numberOfRecordsRead), t.Token).ConfigureAwait(false);

                                // Null records mean the log has no further entries at this oid,
                                // which ends the stream normally.
                                if (recordData.Records == null) break;

                                foreach (var recordEntry in recordData.Records)
                                    observer.OnNext(recordEntry);

                                numberOfRecordsRead += recordData.Records.Length;
                                // Stops once exactly the requested count is emitted. With an
                                // unlimited count, only the end of the log or cancellation stops
                                // the loop.
                                if (numberOfRecordsRead == numberOfRecordsToRead) break;

                                currentStartOid = recordData.oid;
                            }

                            // Completion is also signalled when the loop exits through
                            // cancellation.
                            observer.OnCompleted();
                        }
                    }
                    finally
                    {
                        _comLock.Release();
                    }
                }

                return source;
            });
        }

        Task ICommunicationModbus.WriteSingleRegisterAsync(byte modbusAddress, ushort registerAddress, byte[] value,
            CancellationToken token)
        {
            // The strict variant turns a Modbus exception response into a thrown exception.
            return WriteSingleRegisterImplAsync((request, returnValue) => returnValue.ThrowIfException(modbusAddress, request), modbusAddress, registerAddress, value, token);
        }

        Task<ModbusResponse> ICommunicationModbus.TryWriteSingleRegisterAsync(byte modbusAddress, ushort registerAddress,
            byte[] value, CancellationToken token)
        {
            // The try variant passes no handler, so an exception response is returned to the
            // caller as a ModbusResponse.
            return WriteSingleRegisterImplAsync(null, modbusAddress, registerAddress, value, token);
        }

        Task ICommunicationModbus.WriteMultipleRegistersAsync(byte modbusAddress, ushort registerAddress,
            ushort registerCount, byte[] value, CancellationToken token)
        {
            return WriteMultipleRegistersImplAsync((request, returnValue) =>
            {
                returnValue.ThrowIfException(modbusAddress, request);
                // The register count echoed by the device must match the requested count. A
                // shorter echo counts as a partial write and throws.
                if (returnValue.QuantityOfRegisters != registerCount) throw new CommunicationException($"Not all registers have been written, only {returnValue.QuantityOfRegisters} of {registerCount}");
            }, modbusAddress, registerAddress, registerCount, value, token);
        }

        Task<ModbusResponse> ICommunicationModbus.TryWriteMultipleRegistersAsync(byte modbusAddress,
            ushort registerAddress, ushort registerCount, byte[] value, CancellationToken token)
        {
            return WriteMultipleRegistersImplAsync((request, returnValue) =>
            {
                // Exception responses are returned rather than thrown. Only a normal reply with a
                // mismatched count throws.
                if (!returnValue.IsException && returnValue.QuantityOfRegisters != registerCount) throw new CommunicationException($"Not all registers have been written, only {returnValue.QuantityOfRegisters} of {registerCount}");
            }, modbusAddress, registerAddress, registerCount, value, token);
        }

        /// <summary>
        /// Exposes only the Modbus interface as a service, and gives null for any other type.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType) =>
            serviceType == typeof(ICommunicationModbus) ? this : (object) null;

        /// <summary>
        /// Only the transport call is retried, with two retries, a four-second delay value and a
        /// 200 ms retry delay, handed to the Retry helper. Parsing happens in the callers after
        /// this returns, so a reply that decodes to an exception is not retried.
        /// </summary>
        protected async Task<IEnumerable<byte>> ProcessAsync(byte modbusAddress, IModbusRequest request,
            CancellationToken token) =>
            await Retry.OnExceptionAsync(
                retryCount: 2,
                delay: TimeSpan.FromSeconds(4),
                delayOnRetry: TimeSpan.FromMilliseconds(200),
                token: token,
                execute: async t2 => await ProcessRequestAsync(modbusAddress, request, t2).ConfigureAwait(false)).ConfigureAwait(false);

        protected virtual async Task<(uint oid, byte[][] Records)> ReadDataLogAsync(byte modbusAddress,
            DataLogId dataLogIdentifier,
            uint startOid, byte numberOfRecords, CancellationToken token)
        {
            var request = new ReadDataLogRequest(dataLogIdentifier, startOid, numberOfRecords);
            var result = ReadDataLogRequest.Parse(
                await ProcessAsync(modbusAddress, request, token).ConfigureAwait(false));

            if (result.IsException)
            {
                throw new ModbusException(modbusAddress, result, request);
            }

            // No records, or a first oid below the requested start, are treated as the end of the
            // log.
            if (result.NumberOfRecords == 0 || result.OidOfFirstRecord < startOid)
            {
                return (startOid, null);
            }

            // Never takes more records than were requested, even when the device returns more.
            var minNumberOfRecords = Math.Min(result.NumberOfRecords, numberOfRecords);
            var records = result.Records.Take(minNumberOfRecords).Select(x => x.RecordData).ToArray();
            if (records.Length == 0)
            {
                return (startOid, null);
            }

            // The next read starts just past the records taken. For example, with start 100 and a
            // request for 10, a reply starting at oid 100 with 12 records keeps 10 and continues
            // at 110. A reply at oid 105 with 3 records continues at 108.
            var nextOid = result.OidOfFirstRecord + (uint) minNumberOfRecords;
            return (nextOid, records);
        }

        private CancellationTokenSource CreateConnectToken(CancellationToken token)
        {
            // Fails before linking when the instance is disposed or the caller already cancelled.
            ThrowIfDisposed();
            token.ThrowIfCancellationRequested();
            return CancellationTokenSource.CreateLinkedTokenSource(_disposeToken.Token, token);
        }

        private CancellationTokenSource CreateToken(CancellationToken token)
        {
            ThrowIfDisposed();
            token.ThrowIfCancellationRequested();
            lock (_connectLock)
            {
                // Throws while a reconnect has cancelled the current connection token and not yet
                // replaced it.
                _connectToken?.Token.ThrowIfCancellationRequested();

                // The operation is cancelled by disposal, by the next first connect, or by the
                // caller. Before any connect, the connection part is CancellationToken.None.
                return CancellationTokenSource.CreateLinkedTokenSource(_disposeToken.Token, _connectToken?.Token ?? CancellationToken.None, token);
            }
        }

        private async Task<ModbusResponse> WriteSingleRegisterImplAsync(Action<WriteSingleRegisterRequest, WriteSingleRegisterRequest.Return> handleResponse,
            byte modbusAddress, ushort registerAddress, byte[] value,  CancellationToken token)
        {
            using (var t = CreateToken(token))
            {
                await _comLock.WaitAsync(t.Token).ConfigureAwait(false);
                try
                {
                    var request = new WriteSingleRegisterRequest(registerAddress, value);
                    var returnValue = WriteSingleRegisterRequest.Parse(
                        await ProcessAsync(modbusAddress, request, t.Token).ConfigureAwait(false));

                    // The handler decides whether an exception reply throws. A null handler lets
                    // it pass to the returned response.
                    handleResponse?.Invoke(request, returnValue);
                    
                    // Builds the caller-facing response from the parsed reply and the original
                    // request.
                    return returnValue.GetResponseFromRequest(modbusAddress, request);
                }
                finally
                {
                    _comLock.Release();
                }
            }
        }

        private async Task<ModbusResponse> WriteMultipleRegistersImplAsync(Action<WriteMultipleRegistersRequest, WriteMultipleRegistersRequest.Return> handleResponse, 
            byte modbusAddress, ushort registerAddress,
            ushort registerCount, byte[] value,
            CancellationToken token)
        {
            using (var t = CreateToken(token))
            {
                await _comLock.WaitAsync(t.Token).ConfigureAwait(false);
                try
                {
                    var request = new WriteMultipleRegistersRequest(registerAddress, registerCount, value);
                    var returnValue = WriteMultipleRegistersRequest.Parse(
                        await ProcessAsync(modbusAddress, request, t.Token).ConfigureAwait(false));

                    // As for single registers, the handler chooses between throwing and returning
                    // the response.
                    handleResponse?.Invoke(request, returnValue);

                    return returnValue.GetResponseFromRequest(modbusAddress, request);
                }
                finally
                {
                    _comLock.Release();
                }
            }
        }

        private void ThrowIfDisposed()
        {
            // Disposed is set only by the throttled disconnect handler, so this throws once the
            // last reference has been gone for the throttle period.
            if (IsDisposed)
            {
                _logger.Warn($"CommuncationModbus instance is already disposed!");
                throw new ObjectDisposedException(nameof(CommunicationModbus));
            }
        }
    }
}
