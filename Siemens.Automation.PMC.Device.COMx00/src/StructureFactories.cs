using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.COMx00
{
    /// <summary>
    /// Array of structure factories
    /// </summary>
    public static class COMx00
    {
        /// <summary>
        /// Builds dependent instances in the dependency hierarchy
        /// </summary>
        /// <param name="builder">Dependency builder</param>
        public static void Configure(Siemens.Automation.PMC.Core.IDependencyBuilder builder)
        {
            // Registered for both Modbus protocols, so breaker entries decode over TCP and over
            // TCP-RTU.
            foreach (var protocol in new[] { ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId })
            {
                // The single-entry and array types share one factory, which chooses its result
                // shape from T.
                builder.RegisterStructureFactory<BreakerEntryStructureFactory, BreakerEntry>(protocol);
                builder.RegisterStructureFactory<BreakerEntryStructureFactory, BreakerEntry[]>(protocol);
            }
        }
    }
}
