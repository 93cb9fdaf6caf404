/*
 * Three adc3 modes with the same names and values as NConductor_adc2Mode.
 */
namespace Siemens.Automation.PMC.Device.PAC4200.ParameterSet
{
    public enum NConductor_adc3Mode
    {
        Current = 1,
        _020mA = 2,
        _420mA = 3
    }
}
