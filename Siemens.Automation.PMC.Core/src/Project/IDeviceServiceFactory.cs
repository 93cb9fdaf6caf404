/*
 * A per-device service source and general IServiceProvider. It hands out archive, monitoring,
 * message log, min/max and value-verifier services and is disposable. Init receives the owning
 * device; the getters take no device argument of their own.
 */
using System;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IDeviceServiceFactory: IServiceProvider, IDisposable
    {
        void Init(IDevice owner);

        IArchiveDataProvider GetArchiveDataProvider();
        IArchiveDataHandler GetArchiveDataHandler();
        IDeviceMonitoringDataProvider GetDeviceMonitoringDataProvider();
        IMessageLogEntryFactory GetMessageLogEntryFactory();
        IMinMaxValueHandler GetMinMaxValueHandler();
        IValueVerifier GetValueVerifier();
    }
}
