/*
 * Three adc2 modes numbered 1 to 3, so 0 is not a defined member.
 */
namespace Siemens.Automation.PMC.Device.PAC4200.ParameterSet
{
    public enum NConductor_adc2Mode
    {
        Current = 1,
        _020mA = 2,
        _420mA = 3
    }
}
