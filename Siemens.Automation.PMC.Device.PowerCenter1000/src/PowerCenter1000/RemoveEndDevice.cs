/*
 * Device action that sends a pairing command, RemoveDevice by default, to one end device slot. It
 * writes a 24-byte array to CMD_PAIR_UNPAIR in which only the chosen slot's byte carries the
 * command and every other byte stays zero. The Modbus address and the command are set through the
 * init interface.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    [DeviceAction("RemoveEndDevice")]
    public class RemoveEndDevice : PowerCenter1000DeviceAction,
        IRemoveEndDeviceInit
    {
        private byte _modbusAddress;
        private PairingCommands _command = PairingCommands.RemoveDevice;

        public RemoveEndDevice(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        byte IRemoveEndDeviceInit.ModbusAddress
        {
            set
            {
                // Valid addresses are 1 to 24, one per byte of the command array below; 0 and 25
                // both throw.
                if (value < 0x01 || value > 0x18)
                {
                    throw new ArgumentException(string.Format("Modbus address ({0}) is out of range!", value));
                }

                _modbusAddress = value;
            }
        }

        PairingCommands IRemoveEndDeviceInit.Command
        {
            set => _command = value;
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            byte[] pairingCommand = new byte[24];
            // Addresses start at 1, so address 1 writes index 0 and address 24 writes index 23;
            // for address 5, byte 4 holds the command.
            pairingCommand[_modbusAddress - 1] = (byte)_command;

            IParameterSetItemInstances commands = await context.Device.GetCommandsAsync().ConfigureAwait(false);
            ICommand unpair = commands.Get<ICommand>("CMD_PAIR_UNPAIR");

            var feature = await context.Communication.GetFeatureAsync<ICommunicationFeatureDataPoints>(context.Device).ConfigureAwait(false);
            await feature.WriteDataPointAsync<ByteArrayCommandValue>(context.Communication, unpair, new ByteArrayCommandValue(pairingCommand), context.CancellationToken);

            context.Queue.Continue();
        }
    }
}
