/*
 * Holds one flag per module the breaker reports as present. StatusCubicleBusModuleStructureFactory
 * fills the flags from a byte buffer.
 */
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    /// <summary>
    /// Defines no equality members, so == and Equals compare references, not flag values.
    /// </summary>
    public class StatusCubicleBusModule
    {
        public bool Com15 { get; set; }
        public bool TripUnitEtu { get; set; }
        public bool ZsiModule { get; set; }
        public bool ConfigurableDigitalOutputModule { get; set; }
        public bool DigitalOutputModule2 { get; set; }
        public bool DigitalInputModule2 { get; set; }
        public bool BreakerStatusSensorBss { get; set; }
        public bool DigitalOutputModule1 { get; set; }
        public bool DigitalInputModule1 { get; set; }
        public bool BdaOrBdaPlus { get; set; }
        public bool GraphicDisplay { get; set; }
        public bool AnalogOutputModule2 { get; set; }
        public bool AnalogOutputModule1 { get; set; }
        public bool MeteringFunctionPlus { get; set; }
    }
}
