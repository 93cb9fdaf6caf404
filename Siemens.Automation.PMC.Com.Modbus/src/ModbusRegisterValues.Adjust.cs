using System.Linq;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public partial class ModbusRegisterValues
    {
        /// <summary>
        /// Applies the adjust items below the data point, so its scale factor follows the flag each
        /// one names. These flags are among the dependant pollables and are read with the values.
        /// </summary>
        private void Adjust(IPollable pollable)
        {
            foreach (var adjust in (pollable as IParameterSetItem)?.OfType<IAdjust>() ?? Enumerable.Empty<IAdjust>())
            {
                adjust.Adjust(this);
            }
        }
    }
}
