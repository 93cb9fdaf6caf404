/*
 * Input modes for the N-conductor adc2 input, numbered from 1, so zero matches no named mode.
 */
namespace Siemens.Automation.PMC.Device.PAC3200.ParameterSet
{
    public enum NConductor_adc2Mode
    {
        Current = 1,
        _020mA = 2,  //UID-b593a5b5-4b00-471a-9fb0-1c75764b9cab
        _420mA = 3  //UID-2a99c19c-3be5-4f9c-917d-3c9c74f1c69a
    }
}
