/*
 * Status codes held in a ushort; Invalid is 0xFFFF, the largest ushort value (65535).
 */
namespace Siemens.Automation.PMC.Core.ParameterSet.UniformEnums
{
    public enum RemainingLifetimeStatus : ushort
    {
        Valid = 0x0000,
        AboveThreshold = 0x0001,
        Invalid = 0xFFFF
    }
}
