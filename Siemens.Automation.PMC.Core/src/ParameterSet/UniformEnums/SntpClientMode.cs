/*
 * Client modes stored as ushort values 0 to 2; any other raw value casts to no named member.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet.UniformEnums
{
    public enum SntpClientMode : ushort
    {
        Off = 0x0000,
        ClientRequest = 0x0001,
        ServerBroadcast = 0x0002
    }
}
