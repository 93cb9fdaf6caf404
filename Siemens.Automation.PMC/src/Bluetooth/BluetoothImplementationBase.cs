/*
 * Tracks Bluetooth devices by address and runs connect, disconnect, pairing, discovery and
 * request-reply writes for them, leaving the radio work to abstract members that derived classes
 * supply. Each address maps to a ConnectionRecord holding its state, its connect and write
 * completion sources, the pending request and a ready-to-write flag. The public async methods move
 * a record into a working state and call the matching Impl method. The GATT callback events then
 * complete those tasks, and they arrive only once CreateGattCallback has subscribed a record's
 * callback. A write is sent directly or after notifications are enabled, finishes on a data reply,
 * and one shared timer fails writes left pending.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Autofac;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Com.IpLess;
using ConnectionState = Siemens.Automation.PMC.Com.Bluetooth.ConnectionState;

namespace Siemens.Automation.PMC.Bluetooth
{
    public abstract class BluetoothImplementationBase : IBluetoothImplementation, IBluetoothDeviceListProvider, IDisposable
    {
        /// <summary>
        /// One counter for the whole instance: each WriteAsync sets it to zero, and
        /// OnDataResponseReceived raises it on every resend of an echoed request, stopping resends
        /// at five.
        /// </summary>
        private int _retry;

        /// <summary>
        /// Keyed by device address. Most update delegates below change the stored record in place
        /// and return it, rather than building a new record.
        /// </summary>
        protected readonly ConcurrentDictionary<string, ConnectionRecord> ConnectionRecords = new ConcurrentDictionary<string, ConnectionRecord>();

        private IBluetoothService _service;

        protected IBluetoothService Service
        {
            // Resolved from the container on first use with a fixed key, then cached; ServiceUuid
            // and both characteristic UUIDs are read through it.
            get { return _service ?? (_service = Container.ResolveKeyed<IBluetoothService>(Siemens.Automation.PMC.Device.TD400.TD400.TypeId)); }
        }

        protected IBluetoothNotification BluetoothNofication { get; }

        protected string ServiceUuid => Service.Uuid;

        /// <summary>
        /// Looked up by characteristic name on every access; the data characteristic is read in
        /// OnDataResponseReceived and the status one in OnStatusCharacteristicChangeReceived.
        /// </summary>
        protected string CharacteristicModbusUuid => Service.GetCharacteristicUuid("ModbusData");

        protected string CharacteristicStateUuid => Service.GetCharacteristicUuid("Status");

        /// <summary>
        /// One timer serves every device: WriteAsync starts it, and its elapse fails all writes
        /// still pending.
        /// </summary>
        protected System.Timers.Timer WriteTimer { get; }

        protected abstract Autofac.IContainer Container { get; }

        protected IBluetoothScanner Scanner { get; set; }

        protected abstract ILog Logger { get; }
        protected IBluetoothCallback BluetoothCallbackInstance { get; private set; }

        protected BluetoothImplementationBase(IBluetoothNotification bluetoothNotification)
        {
            BluetoothNofication = bluetoothNotification;
            // 120000 ms is two minutes. The timer keeps its default AutoReset, so
            // WriteTimerOnElapsed stops it itself after each elapse.
            WriteTimer = new System.Timers.Timer(120000);
            WriteTimer.Elapsed += WriteTimerOnElapsed;
            // Left stopped until the first WriteAsync starts it.
            WriteTimer.Stop();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Detaches the handlers of every record that still has a callback, empties the dictionary
        /// and releases the scanner if one was set. The null check is needed because UnSubscribe
        /// dereferences GattCallback.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            foreach (KeyValuePair<string, ConnectionRecord> record in ConnectionRecords)
            {
                if (record.Value.GattCallback != null)
                {
                    UnSubscribe(record.Value);
                }
            }

            ConnectionRecords.Clear();

            Scanner?.Release();
        }


        /// <summary>
        /// Resolves through the record's connection completion source, which OnGattConnected sets
        /// to Connected, OnGattDisconnected to Disconnected, OnUnknownTypeDetected to Failed and
        /// UpdateConnectionRecords to Connected. When InitConnect refuses, Failed is returned
        /// without creating or changing any record.
        /// </summary>
        public Task<ConnectionState> ConnectAsync(IBluetoothDevice device)
        {
            if (!InitConnect(device))
            {
                return Task.FromResult(ConnectionState.Failed);
            }

            // Any IBluetoothDevice that is not a BluetoothItemBase throws InvalidCastException
            // here.
            var bluetoothItem = (BluetoothItemBase)device;
            var inProgress = false;
            Task<ConnectionState> initTask = null;
            // Connect joins an operation already running (connecting, pairing or disconnecting),
            // or a connection already made, and returns its task. From any other state it starts
            // a fresh completion source and calls ConnectImpl.
            var connectTask = ConnectionRecords.AddOrUpdate(device.Address, k => ConnectionRecord.Create(bluetoothItem, ConnectionState.Connecting),
                (k, v) =>
                {
                    // Any other state, such as Failed or Disconnected, starts over: for example a
                    // record left Failed by OnUnknownTypeDetected gets a new completion source,
                    // turns Connecting, and ConnectImpl runs again.
                    if (v.ConnectionState == ConnectionState.Disconnecting ||
                        v.ConnectionState == ConnectionState.Connected ||
                        v.ConnectionState == ConnectionState.Connecting ||
                        v.ConnectionState == ConnectionState.Pairing)
                    {
                        initTask = v.ConnectionTaskCompletionSource.Task;
                        inProgress = true;
                    }
                    else
                    {
                        v.ConnectionTaskCompletionSource = new TaskCompletionSource<ConnectionState>();
                        v.ConnectionState = ConnectionState.Connecting;
                    }
                    return v;
                });

            // A joined operation returns the existing task without calling ConnectImpl. While
            // Disconnecting, the caller gets the disconnect's task, which OnGattDisconnected
            // completes with Disconnected.
            if (inProgress)
            {
                Logger.Debug($"Connecting state: {connectTask.ConnectionState} to: {device.Name}");
                return initTask;
            }

            // ConnectImpl gets the record already in Connecting with a new completion source, and
            // it is called outside the dictionary delegate so it runs once per call.
            ConnectImpl(connectTask, device);

            return connectTask.ConnectionTaskCompletionSource.Task;
        }

        /// <summary>
        /// Returns at once when the device's DisconnectEnabled flag is false, which it is until
        /// EnableDisconnect(true). Otherwise the returned task is already complete, holding the
        /// record's state at return time, usually Disconnecting; the drop itself is reported later
        /// through the record's completion source.
        /// </summary>
        public virtual Task DisconnectAsync(IBluetoothDevice device)
        {
            Logger.Debug("Disconnect request to " + device.Name);
            var bluetoothItem = (BluetoothItemBase)device;
            if (!bluetoothItem.DisconnectEnabled)
            {
                return Task.CompletedTask;
            }

            var inProgress = false;
            Task<ConnectionState> initTask = null;
            // An address with no record gets a new Disconnected record; that does not count as in
            // progress, so DisconnectImpl is still called for it.
            var connectTask = ConnectionRecords.AddOrUpdate(device.Address, k => ConnectionRecord.Create(bluetoothItem, ConnectionState.Disconnected),
                (k, v) =>
                {
                    // Disconnected and Disconnecting leave the record alone; any other state, such
                    // as Connected, Connecting or Pairing, gets a new completion source and turns
                    // Disconnecting.
                    if (v.ConnectionState == ConnectionState.Disconnected || v.ConnectionState == ConnectionState.Disconnecting)
                    {
                        initTask = v.ConnectionTaskCompletionSource.Task;
                        inProgress = true;
                    }
                    else
                    {
                        v.ConnectionTaskCompletionSource = new TaskCompletionSource<ConnectionState>();
                        v.ConnectionState = ConnectionState.Disconnecting;
                    }
                    return v;
                });

            if (inProgress)
            {
                Logger.Debug($"Disconnect state: {connectTask.ConnectionState} to: {device.Name}");
                return Task.FromResult(connectTask.ConnectionState);
            }
            DisconnectImpl(connectTask, device);

            return Task.FromResult(connectTask.ConnectionState);
        }

        public abstract IEnumerable<IBluetoothDevice> GetPairedDevices();

        /// <summary>
        /// Returns the stored device for the address, creating a Disconnected record with a new
        /// BluetoothItemBase on first sight. The name is used only when the record is created, so a
        /// later call with another name still returns the first one. A null or empty address
        /// returns null and adds nothing.
        /// </summary>
        public IBluetoothDevice GetBluetoothDevice(string name, string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return null;
            }
            return ConnectionRecords.GetOrAdd(address, k => ConnectionRecord.Create(new BluetoothItemBase(name, address), ConnectionState.Disconnected)).Device;
        }

        /// <summary>
        /// Only acts on addresses already recorded: it stores the given device object in the record
        /// and completes a still-open connect task with Connected. ConnectionState is left as it
        /// was, so IsConnected and WriteAsync see no change from this call.
        /// </summary>
        public void UpdateConnectionRecords(IBluetoothDevice device)
        {
            if (ConnectionRecords.TryGetValue(device.Address, out var records))
            {
                ConnectionRecords.AddOrUpdate(device.Address, k => records, (x, y) =>
                {
                    y.Device = device as BluetoothItemBase;
                    return y;
                });
                if (!records.ConnectionTaskCompletionSource.Task.IsCompleted)
                {
                    records.ConnectionTaskCompletionSource.SetResult(ConnectionState.Connected);
                }
            }
        }

        /// <summary>
        /// Pairing starts only from Connected. A record already Pairing joins the running attempt,
        /// and any other recorded state returns Failed and leaves the record untouched; for example
        /// a record still Connecting gets Failed at once. An address with no record gets a new
        /// Pairing record and goes straight to PairingImpl.
        /// </summary>
        public Task<ConnectionState> PairDeviceAsync(IBluetoothDevice device)
        {
            if (!InitPairDevice())
            {
                return Task.FromResult(ConnectionState.Failed);
            }
            TaskCompletionSource<ConnectionState> initSource = null;
            BluetoothItemBase deviceTemp = (BluetoothItemBase)device;
            var inProgress = false;
            var failed = false;
            var rec = ConnectionRecords.AddOrUpdate(device.Address, k => ConnectionRecord.Create(deviceTemp, ConnectionState.Pairing), (k, v) =>
            {
                if (v.ConnectionState == ConnectionState.Pairing)
                {
                    initSource = v.ConnectionTaskCompletionSource;
                    inProgress = true;
                }
                else if(v.ConnectionState != ConnectionState.Connected)
                {
                    failed = true;
                }
                else
                {
                    v.ConnectionTaskCompletionSource = new TaskCompletionSource<ConnectionState>();
                    v.ConnectionState = ConnectionState.Pairing;
                }
                return v;
            });

            if (inProgress)
            {
                return initSource.Task;
            }

            if (failed)
            {
                return Task.FromResult(ConnectionState.Failed);
            }

            // When PairingImpl returns false, the record goes back to Connected, and the caller
            // gets the new task, which is completed here as Failed.
            if(!PairingImpl(device))
            {
                ConnectionRecords.AddOrUpdate(device.Address, k => rec, (k, v) =>
               {
                   v.ConnectionState = ConnectionState.Connected;
                   if (initSource != null)
                   {
                       v.ConnectionTaskCompletionSource = initSource;
                   }

                   return v;
               });
                rec.ConnectionTaskCompletionSource.TrySetResult(ConnectionState.Failed);
            }

            return rec.ConnectionTaskCompletionSource.Task;
        }

        /// <summary>
        /// The scanner is fetched once, when WhenDiscovered is called. Each subscription then
        /// starts its own discovery on it, pushing found devices to that subscriber's observer.
        /// </summary>
        public IObservable<IBluetoothDevice> WhenDiscovered(CancellationToken token)
        {
            var scanner = GetBluetoothScanner();
            return Observable.Create<IBluetoothDevice>(observer =>
            {
                // The returned subscription holds the chained cancellation and cancels discovery,
                // which also stops on the caller's token, or after the time limit when no token is given.
                ChainedCancellation chainedCancellation = new ChainedCancellation(token, new TimeSpan(0, 0, 20));
                // A linked source lets disposing the subscription cancel discovery without
                // cancelling the caller's token.
                var discoverySource = CancellationTokenSource.CreateLinkedTokenSource(chainedCancellation.Token);
                scanner.StartDiscover(observer, discoverySource.Token);

                return new CompositeDisposable(chainedCancellation, Disposable.Create(discoverySource.Cancel));
            });
        }

        /// <summary>
        /// Sends one request to a connected device and returns a task for its reply. Three failures
        /// found here throw CommunicationException at once instead of faulting the task: no
        /// Connected record, a failed send, or failed notification setup. If the record is not yet
        /// ReadyToWrite, only notifications are enabled here, and OnDescriptorChanged sends the
        /// stored request once they are on. The reply arrives through OnDataResponseReceived, and
        /// an error status gives an empty array.
        /// </summary>
        public Task<byte[]> WriteAsync(IBluetoothDevice device, byte[] request)
        {
            _retry = 0;
            if (!ConnectionRecords.TryGetValue(device.Address, out var rec) || rec.ConnectionState != ConnectionState.Connected)
            {
                Logger.Debug("Device is disconnected!");
                throw new CommunicationException("Device is disconnected: " + device.Name);
            }

            if (rec.WriteRequestIsPending)
            {
                Logger.Debug("Write is already pending!");
                // A repeat of the pending request gets the pending task, and a different request
                // gets an empty reply, so only one write runs per device.
                return request.SequenceIsEqual(rec.WriteRequest) ? rec.WriteTaskCompletionSource.Task : Task.FromResult(new byte[0]);
            }

            // Marked pending before sending so a second call sees it. Each failure path below
            // clears it before throwing; otherwise every later write to this device would take the
            // pending branch.
            SetWriteIsPending(rec, true);

            var item = (BluetoothItemBase)device;
            // Kept on the record so the repeat check above, OnDescriptorChanged, the Idle status
            // and echo resends can match or resend it.
            rec.WriteRequest = request;

            if (rec.ReadyToWrite)
            {
                if (!SendModbusRequest(item, request))
                {
                    SetWriteIsPending(rec, false);
                    throw new CommunicationException("Unable to send write command to: " + device.Name);
                }
            }
            else
            {
                Logger.Debug("Write notification is not enabled yet.");
                if (!EnableCharacteristicNotification(rec.Device))
                {
                    Logger.Debug("Unable to set write notification!");
                    SetWriteIsPending(rec, false);
                    throw new CommunicationException("Unable to set write notification to: " + device.Name);
                }
            }

            // The timer is shared, so starting it here also bounds writes already pending on other
            // devices.
            WriteTimer.Enabled = true;
            WriteTimer.Start();
            // A new write completion source is stored for this request, so results set on an
            // earlier source do not reach this caller.
            ConnectionRecords.AddOrUpdate(item.Address, k => rec, (k, v) =>
            {
                v.WriteTaskCompletionSource = new TaskCompletionSource<byte[]>() ;
                return rec;
            });
            return rec.WriteTaskCompletionSource.Task;
        }

        /// <summary>
        /// Pairing counts as connected, since PairDeviceAsync enters Pairing only from Connected or
        /// for a new address.
        /// </summary>
        public bool IsConnected(IBluetoothDevice device)
        {
            return ConnectionRecords.TryGetValue(device.Address, out var rec) &&
                   (rec.ConnectionState == ConnectionState.Connected || rec.ConnectionState == ConnectionState.Pairing);
        }

        /// <summary>
        /// Hook for derived classes: returning false makes ConnectAsync report Failed without
        /// touching the records; InitPairDevice works the same way for PairDeviceAsync.
        /// </summary>
        protected virtual bool InitConnect(IBluetoothDevice device)
        {
            return true;
        }

        public virtual bool InitPairDevice()
        {
            return true;
        }

        /// <summary>
        /// Subscribes at most one callback per record: while GattCallback is set, further calls do
        /// nothing. Only UnSubscribe clears it, so that a later call can subscribe again.
        /// </summary>
        protected void CreateGattCallback(ConnectionRecord connectionRecord, BluetoothItemBase device)
        {
            if (connectionRecord.GattCallback == null)
            {
                CreateAndSubscribeCallback(connectionRecord, device);
            }
        }

        protected virtual void CreateAndSubscribeCallback(ConnectionRecord connectionRecord, BluetoothItemBase device)
        {
            // BluetoothCallbackInstance keeps only the latest callback created, whichever device
            // it belongs to; each record keeps its own callback in GattCallback.
            BluetoothCallbackInstance = CreateBluetoothCallback(device);
            connectionRecord.GattCallback = BluetoothCallbackInstance;
            connectionRecord.GattCallback.Connected += OnGattConnected;
            connectionRecord.GattCallback.Disconnected += OnGattDisconnected;
            connectionRecord.GattCallback.UnknownTypeDetected += OnUnknownTypeDetected;
            connectionRecord.GattCallback.DescriptorChanged += OnDescriptorChanged;
            connectionRecord.GattCallback.CharacteristicChangeReceived += OnStatusCharacteristicChangeReceived;
            connectionRecord.GattCallback.ReadResponseReceived += OnDataResponseReceived;
        }

        /// <summary>
        /// Needs a non-null GattCallback. Setting it to null afterwards lets CreateGattCallback
        /// subscribe a new one.
        /// </summary>
        protected virtual void UnSubscribe(ConnectionRecord connectionRecord)
        {
            connectionRecord.GattCallback.Connected -= OnGattConnected;
            connectionRecord.GattCallback.Disconnected -= OnGattDisconnected;
            connectionRecord.GattCallback.UnknownTypeDetected -= OnUnknownTypeDetected;
            connectionRecord.GattCallback.DescriptorChanged -= OnDescriptorChanged;
            connectionRecord.GattCallback.CharacteristicChangeReceived -= OnStatusCharacteristicChangeReceived;
            connectionRecord.GattCallback.ReadResponseReceived -= OnDataResponseReceived;
            connectionRecord.GattCallback = null;
        }

        /// <summary>
        /// Sets a known record to Connected, whatever state it was in, and completes its connect
        /// task if still open; events for unrecorded addresses are ignored.
        /// </summary>
        private void OnGattConnected(EventArgs<BluetoothItemBase> eventArgs)
        {
            if (ConnectionRecords.TryGetValue(eventArgs.Value.Address, out var rec))
            {
                ConnectionRecords.AddOrUpdate(eventArgs.Value.Address, k => rec, (k, v) =>
                {
                    v.ConnectionState = ConnectionState.Connected;
                    return v;
                });
                if (!rec.ConnectionTaskCompletionSource.Task.IsCompleted)
                {
                    Logger.Debug(rec.Device.Name + " successfully connected");
                    rec.ConnectionTaskCompletionSource.SetResult(ConnectionState.Connected);
                }
            }
        }

        private void OnGattDisconnected(EventArgs<BluetoothItemBase> eventArgs)
        {
            // Events for records already Disconnected or Failed are ignored, so a repeated event
            // changes nothing.
            if (ConnectionRecords.TryGetValue(eventArgs.Value.Address, out var rec) && (rec.ConnectionState != ConnectionState.Disconnected && rec.ConnectionState != ConnectionState.Failed))
            {
                ConnectionRecords.AddOrUpdate(eventArgs.Value.Address, k => rec, (k, v) =>
                {
                    v.ConnectionState = ConnectionState.Disconnected;
                    // Cleared so the next WriteAsync after reconnecting enables notifications
                    // again before sending.
                    v.ReadyToWrite = false;
                    SetWriteIsPending(v, false);
                    
                    return v;
                });

                if (!rec.ConnectionTaskCompletionSource.Task.IsCompleted)
                {
                    Logger.Debug(rec.Device.Name + " successfully disconnected");
                    rec.ConnectionTaskCompletionSource.SetResult(ConnectionState.Disconnected);
                }
            }
        }

        /// <summary>
        /// Marks the record Failed and completes an open connect task with Failed; a later
        /// ConnectAsync treats Failed as a state to start over from.
        /// </summary>
        private void OnUnknownTypeDetected(EventArgs<BluetoothItemBase> eventArgs)
        {
            if (ConnectionRecords.TryGetValue(eventArgs.Value.Address, out var rec))
            {
                ConnectionRecords.AddOrUpdate(eventArgs.Value.Address, k => rec, (k, v) =>
                {
                    v.ConnectionState = ConnectionState.Failed;
                    return v;
                });
                if (!rec.ConnectionTaskCompletionSource.Task.IsCompleted)
                {
                    rec.ConnectionTaskCompletionSource.SetResult(ConnectionState.Failed);
                }
            }
        }

        /// <summary>
        /// Second half of the WriteAsync path for a record that is not ready: once the descriptor
        /// change arrives, the record is marked ReadyToWrite and the stored request is sent. A
        /// failed send clears pending, stops the shared timer when no other write waits, and faults
        /// the write task.
        /// </summary>
        private void OnDescriptorChanged(EventArgs<BluetoothItemBase> eventArgs)
        {
            if (ConnectionRecords.TryGetValue(eventArgs.Value.Address, out var rec))
            {
                ConnectionRecords.AddOrUpdate(eventArgs.Value.Address, k => rec, (k, v) =>
                {
                    v.ReadyToWrite = true;
                    return v;
                });
                if (!SendModbusRequest(rec.Device, rec.WriteRequest))
                {
                    SetWriteIsPending(rec, false);
                    StopWriteTimerIfIdle();
                    if (!rec.WriteTaskCompletionSource.Task.IsCompleted)
                    {
                        // Reported through the caller's write task.
                        rec.WriteTaskCompletionSource.TrySetException(new CommunicationException("Unable send request to: " + rec.Device.Name));
                    }
                }
            }
        }

        /// <summary>
        /// Reads the status characteristic of a Connected record and ignores replies shorter than
        /// two bytes. Ready asks GetModbusData for the reply, which completes in
        /// OnDataResponseReceived. Error or ErrorTimeout clears pending and completes the write
        /// with an empty array. Idle resends the stored request, and other status values do
        /// nothing.
        /// </summary>
        private void OnStatusCharacteristicChangeReceived(EventArgs<BluetoothItemBase> eventArgs)
        {
            if (ConnectionRecords.TryGetValue(eventArgs.Value.Address, out var rec) && rec.ConnectionState == ConnectionState.Connected)
            {
                byte[] response = GetCharacteristicValue(eventArgs.Value, CharacteristicStateUuid);

                if (response != null && response.Length > 1)
                {
                    var status = (CharacteristicStatus)(response[1] * 255 + response[0]);
                    if (status == CharacteristicStatus.Ready)
                    {
                        Logger.Debug("Response ready for [" + rec.WriteRequest.Select(x=>x.ToString("X2")).ToString(",") + "]");
                        GetModbusData(eventArgs.Value);
                    }
                    else if (status == CharacteristicStatus.Error || status == CharacteristicStatus.ErrorTimeout)
                    {
                        SetWriteIsPending(rec, false);
                        if (!rec.WriteTaskCompletionSource.Task.IsCompleted)
                        {
                            rec.WriteTaskCompletionSource.SetResult(new byte[0]);
                        }
                    }
                    else if (status == CharacteristicStatus.Idle)
                    {
                        SendModbusRequest(rec.Device, rec.WriteRequest);
                    }
                }
            }
        }

        /// <summary>
        /// Completes the pending write with the data characteristic's value, unless that value
        /// equals the request. An echo is resent after 300 ms, blocking the callback thread, unless
        /// IsIdenticalRequestResponseAcceptable accepts it. With _retry starting at 0, five echoes
        /// cause five resends; the sixth identical reply finds _retry at 5 and is returned as the
        /// result.
        /// </summary>
        private void OnDataResponseReceived(EventArgs<BluetoothItemBase> eventArgs)
        {
            Console.WriteLine("OnDataResponseReceived callback came");
            if (ConnectionRecords.TryGetValue(eventArgs.Value.Address, out var rec) && rec.ConnectionState == ConnectionState.Connected)
            {
                byte[] response = GetCharacteristicValue(eventArgs.Value, CharacteristicModbusUuid);
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("Response [" + response.Select(x=>x.ToString("X2")).ToString(",") + "] to request [" + rec.WriteRequest.Select(x => x.ToString("X2")).ToString(",") + "]");
                }

                if (response.SequenceIsEqual(rec.WriteRequest) && !IsIdenticalRequestResponseAcceptable(rec.WriteRequest) && _retry < 5)
                {
                    _retry++;
                    Console.WriteLine($"Response is identical to request!!!");
                    Logger.Debug($"Response is identical to request!!!");
                    Console.WriteLine("Response [" + response.Select(x => x.ToString("X2")).ToString(",") + "] to request [" + rec.WriteRequest.Select(x => x.ToString("X2")).ToString(",") + "]");

                    Thread.Sleep(300);
                    SendModbusRequest(rec.Device, rec.WriteRequest);
                }
                else
                {
                    SetWriteIsPending(rec, false);
                    if (!rec.WriteTaskCompletionSource.Task.IsCompleted)
                    {
                        rec.WriteTaskCompletionSource.SetResult(response);
                    }
                    // The shared timer is only stopped when no device has a write pending.
                    StopWriteTimerIfIdle();

                }
            }
        }

        /// <summary>
        /// Decides whether an echoed reply is final. Index 1 holds the function code, so the
        /// request needs at least two bytes, and three when that byte is 108. For example, a
        /// request whose second byte is 0x03 is never accepted as an echo.
        /// </summary>
        private bool IsIdenticalRequestResponseAcceptable(byte[] request)
        {
            // Accept an echoed response for function code 0x06 (Preset Single Register)
            if (request[1] == 0x06)
            {
                return true;
            }

            // This hack is only for 3WL relay to make seamless breaker operations.
            if ((request[1]) == 108 && (request[2] == 5))
            {
                return true;
            }

                return false;
        }

        /// <summary>
        /// Runs on a thread-pool thread once the two minutes pass. Every record still pending, on
        /// any device, is cleared, and its open write task faults with CommunicationException; the
        /// timer is then stopped.
        /// </summary>
        private void WriteTimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            ConnectionRecords.Where(x => x.Value.WriteRequestIsPending == true).ForEach(rec =>
            {
                SetWriteIsPending(rec.Value, false);
                if (!rec.Value.WriteTaskCompletionSource.Task.IsCompleted)
                {
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.Debug("Timeout for request [" + rec.Value.WriteRequest.Select(x => x.ToString("X2")).ToString(",") + "]");
                    }

                    rec.Value.WriteTaskCompletionSource.SetException(new CommunicationException("Device is disconnected: " + rec.Value.Device.Name));
                }
            });
            WriteTimer.Stop();
        }

        /// <summary>
        /// Keeps the shared timer running while any device still has a write pending.
        /// </summary>
        private void StopWriteTimerIfIdle()
        {
            if (!ConnectionRecords.Values.Any(x => x.WriteRequestIsPending))
            {
                WriteTimer.Stop();
            }
        }

        /// <summary>
        /// Updates through the dictionary by the device's address; if the address is no longer
        /// recorded, rec is added back.
        /// </summary>
        protected void SetWriteIsPending(ConnectionRecord rec, bool pending)
        {
            ConnectionRecords.AddOrUpdate(rec.Device.Address, k => rec, (k, v) =>
            {
                v.WriteRequestIsPending = pending;
                return v;
            });
        }
        
        protected abstract IBluetoothCallback CreateBluetoothCallback(BluetoothItemBase bluetoothItem);
        public abstract void ConnectImpl(ConnectionRecord rec, IBluetoothDevice device);
        public abstract void DisconnectImpl(ConnectionRecord rec, IBluetoothDevice device);
        protected abstract byte[] GetCharacteristicValue(BluetoothItemBase bluetoothItem, string charactersticUuid);
        /// <summary>
        /// A false result makes WriteAsync throw and OnDescriptorChanged fault the write task;
        /// resends after an Idle status or an echo ignore the result.
        /// </summary>
        protected abstract bool SendModbusRequest(BluetoothItemBase bluetoothItem, byte[] request);
        protected abstract void GetModbusData(BluetoothItemBase bluetoothItem);
        public abstract IBluetoothScanner GetBluetoothScanner();
        public abstract bool PairingImpl(IBluetoothDevice device);
        /// <summary>
        /// A false result makes WriteAsync throw; on success, the request is sent only when
        /// OnDescriptorChanged runs.
        /// </summary>
        protected abstract bool EnableCharacteristicNotification(BluetoothItemBase bluetoothItem);
    }
}
