/*
 * Members have no explicit values, so C# numbers them by order: _3p4w is 0 and _1p2w is 4, and
 * reordering changes every stored number.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet.UniformEnums
{
    public enum ConnectionType : ushort
    {
        _3p4w,
        _3p3w,
        _3p4wb,
        _3p3wb,
        _1p2w
    }
}
