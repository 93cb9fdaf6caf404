/*
 * Declares a callback that takes an optional Autofac ContainerBuilder, which is null by default.
 */
using Autofac;

namespace Siemens.Automation.PMC.App.Common
{
    public delegate void ContainerSupportDelegate(ContainerBuilder builder = null);
}
