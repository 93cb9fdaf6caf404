/*
 * Breaker states stored as bytes 0 to 3; a raw byte above 3 casts to no named member.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet.UniformEnums
{
    public enum CircuitBreakerState : byte
    {
        Init = 0,
        Off = 1,
        On = 2,
        Tripped = 3
    }
}
