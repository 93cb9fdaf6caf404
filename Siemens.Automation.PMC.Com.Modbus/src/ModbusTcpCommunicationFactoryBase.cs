/*
 * Shares one communication for each IP address and port, wrapped in a CommunicationRefCounter. A
 * subclass only decides which CommunicationModbus to build. When a communication is disposed, its
 * cache entry is removed. If the disconnect was not clean, the instant is recorded and further
 * Create calls for that endpoint are refused for a short time.
 */
using System;
using System.Collections.Concurrent;
using System.Net;

using NodaTime;

using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public abstract class ModbusTcpCommunicationFactoryBase
    {
        private readonly IClock _clock;
        private readonly IModbusTcpTransactionIdFactory _transactionIdFactory;
        private readonly ICommunicationFeatureFactory _featureFactory;
        private readonly Func<ITaskQueue> _taskQueueFactory;

        private readonly Func<IPAddress, TcpPort, ICommunicationClientConfiguration, ICommunicationClient> _tcpClientFactory;

        protected abstract CommunicationModbus CreateCommunication(ICommunicationClient communicationClient, IModbusTcpTransactionIdFactory transactionIdFactory, ICommunicationFeatureFactory featureFactory, ITaskQueue taskQueue, Action<bool> onDispose);

        /// <summary>
        /// A Lazy value per endpoint makes concurrent callers for the same key share one
        /// construction, even if GetOrAdd runs its factory more than once.
        /// </summary>
        private readonly ConcurrentDictionary<(IPAddress, TcpPort), Lazy<ICommunication>> _tcpClients = new ConcurrentDictionary<(IPAddress, TcpPort), Lazy<ICommunication>>();
        /// <summary>
        /// Holds the instant of the last unclean disconnect for each endpoint.
        /// </summary>
        private readonly ConcurrentDictionary<(IPAddress, TcpPort), Instant> _delays = new ConcurrentDictionary<(IPAddress, TcpPort), Instant>();

        protected ModbusTcpCommunicationFactoryBase(IClock clock, IModbusTcpTransactionIdFactory transactionIdFactory, ICommunicationFeatureFactory featureFactory, Func<ITaskQueue> taskQueueFactory, Func<IPAddress, TcpPort, ICommunicationClientConfiguration, ICommunicationClient> tcpClientFactory)
        {
            _clock = clock;
            _transactionIdFactory = transactionIdFactory;
            _featureFactory = featureFactory;
            _taskQueueFactory = taskQueueFactory;
            _tcpClientFactory = tcpClientFactory;
        }

        protected ICommunication Create(IPAddress ipAddress, TcpPort port, ICommunicationClientConfiguration configuration)
        {
            var key = (ipAddress, port);
            if (_delays.TryGetValue(key, out var i))
            {
                // The window is inclusive. For example, after an unclean drop at 10.0 s, a call at
                // 10.8 s or 11.0 s gets null, while a call at 11.2 s removes the entry and
                // connects again.
                if (_clock.GetCurrentInstant() - i <= Duration.FromSeconds(1))
                {
                    return null;
                }
                _delays.TryRemove(key, out i);
            }
            var communicationLazy = _tcpClients.GetOrAdd(key, k =>
            {
                return new Lazy<ICommunication>(() =>
                {
                    // The configuration comes from the call that first builds the entry; later
                    // calls for a cached endpoint do not apply their own configuration.
                    var communicationClient = _tcpClientFactory(k.Item1, k.Item2, configuration);
                    var communication = CreateCommunication(communicationClient, _transactionIdFactory, _featureFactory, _taskQueueFactory(), isCleanDisconnect =>
                    {
                        if (!isCleanDisconnect)
                        {
                            _delays.AddOrUpdate(key, _clock.GetCurrentInstant(), (x, old) => _clock.GetCurrentInstant());
                        }
                        // Removing the entry on any dispose, clean or not, means the next Create
                        // builds a new client instead of returning a disposed one.
                        _tcpClients.TryRemove(key, out var c);
                    });
                    return new CommunicationRefCounter(_clock, communication);
                });
            });
            return communicationLazy.Value;
        }
    }
}
