/*
 * Lists the states of a Bluetooth characteristic; every value fits in one byte, and the two error
 * states are 128 and 129.
 */
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Bluetooth
{
    public enum CharacteristicStatus
    { 
        Idle = 0, 
        BusyLocal = 1, 
        BusyRemote = 2, 
        Ready = 3, 
        ErrorTimeout = 128, 
        Error = 129, 
        Finish = 255
    }

}
