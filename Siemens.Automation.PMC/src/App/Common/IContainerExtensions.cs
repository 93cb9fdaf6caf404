/*
 * Extends an Autofac ContainerBuilder with one call that turns on the app's full set of core,
 * device, storage, conversion and protocol registrations. The class keeps no state of its own. It
 * passes the same builder through each Add* extension in turn and hands it back, so callers can
 * keep chaining further registrations.
 */
namespace Siemens.Automation.PMC.App.Common
{
    using Autofac;
    using Siemens.Automation.PMC.Core.Dependencies.Autofac;
    using Siemens.Automation.PMC.Device.Sentron3WL.Storage.Splx;
    using Siemens.Automation.PMC.Storage.Splx.Dependencies.Autofac;

    public static class IContainerExtensions
    {
        /// <summary>
        /// Call this on a builder that is still being configured. Each device, storage and protocol
        /// is named by its id, so supporting one more means adding its id to the matching list.
        /// </summary>
        public static ContainerBuilder AddSentronSupport(this ContainerBuilder builder)
        {
            // Registers core services, the listed device types, the two project storage formats,
            // the storage conversion type and the three protocols on one builder; every call is
            // chained on the same builder, so the order only decides registration order.
            builder
                    .AddCoreSupport()
                    .AddDeviceSupport(Device.COMx00.COM100.TypeId,
                                      Device.COMx00.COM800.TypeId,
                                      Device.PAC2200.PAC2200.TypeId,
                                      Device.PAC3100.PAC3100.TypeId,
                                      Device.PAC3120.PAC3120.TypeId,
                                      Device.PAC3200.PAC3200.TypeId,
                                      Device.PAC3200T.PAC3200T.TypeId,
                                      Device.PAC3220.PAC3220.TypeId,
                                      Device.PAC4200.PAC4200.TypeId,
                                      Device.Sentron3VA.Sentron3VA.TypeId,
                                      Siemens.Automation.PMC.Device.Sentron3WL.Sentron3WL.TypeId,
                                      Device.Sentron3WA.Sentron3WA.TypeId)
                    .AddProjectStorageSupport(Siemens.Automation.PMC.Storage.Splx.Splx.ProjectStorageId,
                                              Siemens.Automation.PMC.Com.IpLess.IpLess.ProjectStorageId)
                    .AddSplxConversion(typeof(Conversion))
                    .AddProtocolSupport(Siemens.Automation.PMC.Com.IpLess.IpLess.ProtocolId,
                                        Siemens.Automation.PMC.Com.Modbus.ModbusTcp.ProtocolId,
                                        Siemens.Automation.PMC.Com.Modbus.ModbusTcpRtu.ProtocolId);
            // The chain's own result is discarded and the original builder is returned, so callers
            // always get back the instance they passed in.
            return builder;
        }
    }
}
