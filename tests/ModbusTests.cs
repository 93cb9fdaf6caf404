using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Dependencies.Autofac;
using Stubs.Devices;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Modbus through the communications the container hands out, against the device stand-in.
    /// </summary>
    public sealed class ModbusTests : IDisposable
    {
        private const string DeviceJson = @"{
          ""modbusTcp"": [ { ""port"": 0, ""units"": { ""247"": { ""registers"": { ""1"": [ 258, 772 ] } } } } ],
          ""td400"": [ { ""port"": 0, ""units"": { ""1"": { ""registers"": { ""1"": [ 7, 8 ] } } } } ] }";

        private readonly DeviceHost _host = DeviceHost.Start(DeviceFile.Parse(DeviceJson));
        private readonly IContainer _container = new ContainerBuilder().AddCoreSupport()
            .AddProtocolSupport(ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId).Build();
        private readonly TcpListener _rtuPeer = new TcpListener(IPAddress.Loopback, 0);

        public void Dispose()
        {
            _rtuPeer.Stop();
            _container.Dispose();
            _host.Dispose();
        }

        private async Task<ICommunicationModbus> ConnectTcpAsync()
        {
            var port = TcpPort.FromInt(_host.ModbusTcp[0].EndPoint.Port);
            var communication = _container.Resolve<IModbusTcpCommunicationFactory>().Create(IPAddress.Loopback, port);
            return (await communication.ConnectAsync(CancellationToken.None)).GetService<ICommunicationModbus>();
        }

        /// <summary>
        /// RTU frames over TCP: the peer hands each request to the stand-in's TD400 unit, which checks
        /// its CRC, and sends back the RTU reply, with the CRC spoilt when asked.
        /// </summary>
        private async Task<ICommunicationModbus> ConnectRtuAsync(bool spoilCrc)
        {
            _rtuPeer.Start();
            _ = Task.Run(async () =>
            {
                using var client = await _rtuPeer.AcceptTcpClientAsync();
                var buffer = new byte[256];
                for (int n; (n = await client.Client.ReceiveAsync(buffer, SocketFlags.None)) > 0;)
                {
                    var reply = _host.Td400[0].Answer(buffer[..n])[4..];
                    if (spoilCrc) { reply[^1] ^= 0xFF; }
                    await client.Client.SendAsync(reply, SocketFlags.None);
                }
            });
            var port = TcpPort.FromInt(((IPEndPoint)_rtuPeer.LocalEndpoint).Port);
            var communication = _container.Resolve<IModbusTcpRtuCommunicationFactory>().Create(IPAddress.Loopback, port, null);
            return (await communication.ConnectAsync(CancellationToken.None)).GetService<ICommunicationModbus>();
        }

        [Fact]
        public async Task TcpReadsHoldingRegisters()
        {
            var modbus = await ConnectTcpAsync();
            var values = await modbus.ReadHoldingRegistersAsync(247, 1, 2, CancellationToken.None);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, values.Bytes);
        }

        [Fact]
        public async Task TcpWritesMultipleRegisters()
        {
            var modbus = await ConnectTcpAsync();
            await modbus.WriteMultipleRegistersAsync(247, 1, 2, new byte[] { 9, 8, 7, 6 }, CancellationToken.None);
            var values = await modbus.ReadHoldingRegistersAsync(247, 1, 2, CancellationToken.None);
            Assert.Equal(new byte[] { 9, 8, 7, 6 }, values.Bytes);
        }

        [Fact]
        public async Task TcpExceptionReplySurfacesAsModbusException()
        {
            var modbus = await ConnectTcpAsync();
            var e = await Assert.ThrowsAsync<ModbusException>(() => modbus.ReadHoldingRegistersAsync(247, 100, 1, CancellationToken.None));
            Assert.Equal(ModbusExceptionCode.IllegalDataAddress, e.Return.ExceptionCode);
        }

        [Fact]
        public async Task RtuFrameAndCrcRoundTrip()
        {
            var modbus = await ConnectRtuAsync(spoilCrc: false);
            var values = await modbus.ReadHoldingRegistersAsync(1, 1, 2, CancellationToken.None);
            Assert.Equal(new byte[] { 0, 7, 0, 8 }, values.Bytes);
        }

        [Fact]
        public async Task RtuReplyWithBadCrcIsRefused()
        {
            var modbus = await ConnectRtuAsync(spoilCrc: true);
            var e = await Assert.ThrowsAnyAsync<Exception>(() => modbus.ReadHoldingRegistersAsync(1, 1, 2, CancellationToken.None));
            Assert.Contains("Could not send/receive", e.Message);
        }
    }
}
