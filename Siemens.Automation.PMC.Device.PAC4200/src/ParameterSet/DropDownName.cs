/*
 * Name constant for the ChannelsDictionary drop-down.
 */
namespace Siemens.Automation.PMC.Device.PAC4200.ParameterSet
{
    public static class DropDownName
    {
        public const string ChannelsDictionary = "ChannelsDictionary";
    }
}
