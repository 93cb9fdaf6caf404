/*
 * Lets an implementer report a single byte-sized DataLength value.
 */
namespace Siemens.Automation.PMC.Device.TD400
{
    public interface ICustomPduLength
    {
        byte DataLength { get; }
    }
}
