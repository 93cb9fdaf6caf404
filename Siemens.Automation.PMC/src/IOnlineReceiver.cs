/*
 * Declares events raised when one online value, carried as a string payload, or all online values
 * have been received, plus a delegate for details data callbacks.
 */
using System;
using System.Reactive;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Breaker;

namespace Siemens.Automation.PMC
{
    /// <summary>
    /// Its parameter list matches IReceiveDetailsData.OnDetailsDataReceived, so that method can be
    /// bound to this delegate.
    /// </summary>
    public delegate void OnDataReceivedDelegate(IPollable pollable, string abbreviation, string categoryTmp, string categoryAbbreviation, IPollable categoryPollable);

    public interface IOnlineReceiver
    {
        event EventHandler<EventArgs> OnAllOnlineValueReceived;
        event EventHandler<EventArgs<string>> OnOnlineValueReceived;
    }
}
