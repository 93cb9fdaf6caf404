/*
 * Builds a DiscoveredEndDevice from a slot's raw big-endian status bytes. Only State is set; the
 * state is mapped from the status code.
 */
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
	public class DiscoveredEndDeviceFactory : IStructureFactory
	{
		private readonly BigEndianByteArray _bytes;

		public DiscoveredEndDeviceFactory(BigEndianByteArray bytes)
		{
            _bytes = bytes;
		}


		public T Get<T>() where T : class
		{
		    EndDeviceSlotState state = EndDeviceSlotState.Undefined;

            // Reads only byte 1, the low byte of the first big-endian register.
            switch (_bytes.Bytes[1])
			{
                case 0:
                    state = EndDeviceSlotState.Idle;
                    break;
                case 1:
					state = EndDeviceSlotState.Pairing;
                    break;
                case 2:
					state = EndDeviceSlotState.Connected;
					break;
                // Codes 3, 4 and any unlisted value leave the state Undefined.
                case 3:
					break;
                case 4:
					break;
                case 5:
					state = EndDeviceSlotState.PairingTimedOut;
					break;
                case 9:
				    state = EndDeviceSlotState.Removing;
				    break;
                case 11:
					state = EndDeviceSlotState.RemovingTimedOut;
				    break;
                default:
					break;
			}
                                               
			// Yields null when T cannot hold a DiscoveredEndDevice.
			return new DiscoveredEndDevice {State = state} as T;
		}
	}
}
