/*
 * Each helper records one change with the handler: it builds a value context for one named item of
 * the container, wraps it in a ParameterSetItemValueInstance and passes null for both remaining
 * arguments.
 */
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public static class IChangeHandlerExtensions
    {
        public static void AddComInterfaceChanges(this IChangeHandler handler, IParameterSetContainer container)
        {
            // The value passed is the storage-string form of the Ethernet interface id, not the
            // enum value.
            var value = new ParameterSetItemValueInstance(new ValueContext(container, "Communication.DeviceInterface", DeviceInterfaceId.Ethernet.ToStorageString()), null);
            handler.Add(value, null, null);
        }

        public static void AddGatewayParentChanges(this IChangeHandler handler, IParameterSetContainer container)
        {
            var value = new ParameterSetItemValueInstance(new ValueContext(container, "GatewayParent", ""), null);
            handler.Add(value, null, null);
        }
    }
}
