/*
 * Serial baud rates whose numeric values equal the rate, so an int cast yields the rate itself.
 */
namespace Siemens.Automation.PMC.Device.PAC4200.ParameterSet
{
    public enum Baudrate
    {
        _4800 = 4800,
        _9600 = 9600,
        _19200 = 19200,
        _38400 = 38400,
        _115200 = 115200,
        _57600 = 57600
    }
}
