/*
 * Disposable holder that yields a device asynchronously and can change its com interface to
 * another device address.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface ITemporaryDevice: IDisposable
    {

        Task<IDevice> GetDeviceAsync();
        Task ChangeComInterfaceAsync(IDeviceAddress deviceAddress);
    }
}
