/*
 * Declares writing a list of pollable data points to a device, with one event per written point
 * and one event when all points are written.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC
{
    public interface IWriteParameterHandler
    {
        Task WriteToDeviceAsync(IList<IPollable> dataPoints);
        event EventHandler<EventArgs> OnAllValueWritten;
        event EventHandler<EventArgs<IPollable>> OnValueWritten;
    }
}
