/*
 * Result of one ping: whether it succeeded and which device type answered.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.App.Common
{
    public class PingAction
    {
        public bool IsSuccess { get; set; }
        public TypeId FoundType { get; set; }
    }
}
