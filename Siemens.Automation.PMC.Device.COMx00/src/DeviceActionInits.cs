/*
 * Setter-only and observable members through which callers configure a breaker address assignment
 * and receive the breaker entries that a read produces.
 */
using Siemens.Automation.PMC.Core.Com;
using System;

namespace Siemens.Automation.PMC.Device.COMx00
{
    public interface IReadBreakerDeviceActionInit : IDeviceActionInit
    {
        IObservable<BreakerEntry> WhenBreakerRead { get; }
    }

    public interface ISetBreakerAddressDeviceActionInit : IDeviceActionInit
    {
        string OrderNumberComModule { set; }

        string SerialNumberComModule { set; }

        byte BreakerAddress { set; }
    }
}
