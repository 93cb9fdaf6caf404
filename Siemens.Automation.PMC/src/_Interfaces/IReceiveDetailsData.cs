/*
 * Declares a callback for received details data whose parameter list matches
 * OnDataReceivedDelegate, so it can be bound to that delegate.
 */
using System.Reactive;

using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC._Interfaces
{
    public interface IReceiveDetailsData
    {
        void OnDetailsDataReceived(IPollable pollable, string abbreviation, string categoryTmp, string categoryAbbreviation, IPollable categoryPollable);
    }
}
