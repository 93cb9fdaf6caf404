/*
 * Attribute carrying one settable string, CommandName, set unchanged from its constructor
 * argument.
 */
using System;

namespace Siemens.Automation.PMC.Core.Com {


    public class DeviceActionAttribute : Attribute {

        public string CommandName { get; set; }
        public DeviceActionAttribute(string commandName) {
            CommandName = commandName;
        }
    }
}
