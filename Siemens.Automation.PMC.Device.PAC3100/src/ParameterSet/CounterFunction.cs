/*
 * Counter modes with implicit values: Import is 0, Export 1, Net 2.
 */
namespace Siemens.Automation.PMC.Device.PAC3100.ParameterSet
{
    public enum CounterFunction
    {
        Import = 0,
        Export,
        Net,
    }
}
