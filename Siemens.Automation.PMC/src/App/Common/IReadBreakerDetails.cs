/*
 * Declares a disposable device action that exposes Im0Data and Im1Data, combining IDeviceAction
 * with IDisposable.
 */
using Siemens.Automation.PMC.Core.Com;
using System;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.App.Common
{
    public interface IReadBreakerDetails : IDeviceAction, IDisposable
    {
        Im0Data Im0Data { get; }
        Im1Data Im1Data { get; }
    }
}
