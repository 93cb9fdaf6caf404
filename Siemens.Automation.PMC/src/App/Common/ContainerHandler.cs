using System;
using Autofac;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Dependencies.Autofac;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.TD400;
using Siemens.Automation.PMC._Helper;
using Siemens.Automation.PMC._Interfaces;

namespace Siemens.Automation.PMC.App.Common
{
    /// <summary>
    /// Handles everything which is regarding to initializing IoC container
    /// </summary>
    public static class ContainerHandler
    {
        /// <summary>
        /// Build the container
        /// </summary>
        /// <param name="defBuilder">if u already have a builder of your own, use this parameter</param>
        /// <param name="addTD400">If you want to register TD400 features</param>
        /// <param name="platformSupport">If you want to register platform specific features</param>
        public static IContainer BuildContainer(ContainerBuilder defBuilder = null, bool addTD400 = false, ContainerSupportDelegate platformSupport = null)
        {
            // When a builder is passed in, its existing registrations are kept and the ones below
            // are added to it.
            var containerBuilder = defBuilder ?? new ContainerBuilder();
            containerBuilder.AddSentronSupport();
            // Keyed by the pair (Sentron3VA type id, action name), so resolving the
            // "ReadBreakerDetails" action for a 3VA device yields this class.
            containerBuilder.RegisterType<ReadBreakerDetails>().Keyed<IDeviceActionInit>(Tuple.Create(Sentron3VA.TypeId, "ReadBreakerDetails"));
            containerBuilder.RegisterType<FileBackupLocation>().As<ITransactionalSaveBackupLocation>();

            // TD400 support is registered only on request; without it no TD400 device support is
            // added.
            if (addTD400)
                ContainerBuilderExtensions.AddDeviceSupport(containerBuilder, TD400.TypeId);
            containerBuilder.RegisterType<DeviceCreatorHelper>().As<IDeviceCreatorHelper>().SingleInstance();
            containerBuilder.RegisterType<DeviceHandler>().As<IDeviceHandler>().SingleInstance();
            containerBuilder.RegisterType<EthernetDeviceCreator>().As<IEthernetDeviceCreator>().SingleInstance();
            containerBuilder.RegisterType<BleDeviceCreator>().As<IBleDeviceCreator>().SingleInstance();
            // Not a single instance, so each resolve of IFeedback gets a new Feedback.
            containerBuilder.RegisterType<Feedback>().As<IFeedback>();

            // Runs after all shared registrations, so for a single-service resolve Autofac picks
            // the platform's registration for the same service over the ones above.
            platformSupport?.Invoke(containerBuilder);
            return containerBuilder.Build();
        }
    }
}
