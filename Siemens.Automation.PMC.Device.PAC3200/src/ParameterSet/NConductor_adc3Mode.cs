/*
 * Input modes for the N-conductor adc3 input, numbered from 1, so zero matches no named mode.
 */
namespace Siemens.Automation.PMC.Device.PAC3200.ParameterSet
{
    public enum NConductor_adc3Mode
    {
        Current = 1,
        _020mA = 2,  //UID-f8e3d311-8c7c-4bc2-8a8c-9c293d13bfed
        _420mA = 3  //UID-3796bf8a-f789-43fe-a0a8-69df51ee5ca0
    }
}
