/*
 * Answers feedback without user interaction. Errors complete at once, and both query forms return
 * FeedbackChoice.Undefined whatever message, choice or device is passed.
 */
using Siemens.Automation.PMC.Core.Project;
using System.Threading.Tasks;



namespace Siemens.Automation.PMC.Core
{
    public class IgnoreFeedback : IFeedback
    {
        Task IFeedback.ErrorAsync(string title, string message)
        {
            return Task.CompletedTask;
        }

        Task<FeedbackChoice> IFeedback.QueryAsync(string message, FeedbackChoice choice, IDevice device)
        {
            return Task.FromResult(FeedbackChoice.Undefined);
        }

        public Task<FeedbackChoice> QueryAsync(string message, string details, FeedbackChoice choice, IDevice device)
        {
            return Task.FromResult(FeedbackChoice.Undefined);
        }
    }
}
