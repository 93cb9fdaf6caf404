/*
 * Builds a StatusCubicleBusModule from a big-endian byte buffer by reading fourteen flags from
 * fixed byte and bit positions in bytes 0 to 2. Bits that are not listed are ignored, for example
 * byte 0 bits 3 to 7, byte 1 bits 1 and 7, and byte 2 bits 0, 2 and 7. The factory keeps the
 * buffer it was given and reads it again on each Get call.
 */
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public class StatusCubicleBusModuleStructureFactory : IStructureFactory
    {
        private readonly BigEndianByteArray _bytes;

        public StatusCubicleBusModuleStructureFactory(BigEndianByteArray bytes)
        {
            _bytes = bytes;
        }

        T IStructureFactory.Get<T>()
        {
            // Every flag reads bytes 0, 1 or 2, so the buffer must hold at least three bytes.
            var status = new StatusCubicleBusModule
            {
                Com15 = _bytes.ToBool(0, 0),
                TripUnitEtu = _bytes.ToBool(0, 1),
                ZsiModule = _bytes.ToBool(0, 2),
                ConfigurableDigitalOutputModule = _bytes.ToBool(1, 0),
                DigitalOutputModule2 = _bytes.ToBool(1, 2),
                DigitalInputModule2 = _bytes.ToBool(1, 3),
                BreakerStatusSensorBss = _bytes.ToBool(1, 4),
                DigitalOutputModule1 = _bytes.ToBool(1, 5),
                DigitalInputModule1 = _bytes.ToBool(1, 6),
                BdaOrBdaPlus = _bytes.ToBool(2, 1),
                GraphicDisplay = _bytes.ToBool(2, 3),
                AnalogOutputModule2 = _bytes.ToBool(2, 4),
                AnalogOutputModule1 = _bytes.ToBool(2, 5),
                MeteringFunctionPlus = _bytes.ToBool(2, 6),
            };
            // Returns null when T is not StatusCubicleBusModule or one of its base types.
            return status as T;
        }
    }
}
