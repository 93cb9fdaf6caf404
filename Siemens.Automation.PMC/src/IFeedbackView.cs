/*
 * Declares an asynchronous prompt that shows a message and details for a device and returns the
 * chosen FeedbackChoice.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC
{
    public interface IFeedbackView
    {
        Task<FeedbackChoice> Show(string message, string details, FeedbackChoice choice, IDevice device);
    }
}
