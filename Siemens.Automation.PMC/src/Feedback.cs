using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC
{
    /// <summary>
    /// Shows user prompts through a view registered statically, so every instance shares the same
    /// view.
    /// </summary>
    public class Feedback : IFeedback
    {
        private static IFeedbackView View = null;

        public static void RegisterView(IFeedbackView view)
        {
            View = view;
        }

        public static void UnregisterView()
        {
            View = null;
        }

        /// <summary>
        /// This overload never asks the user; it always answers OK.
        /// </summary>
        public Task<FeedbackChoice> QueryAsync(string message, FeedbackChoice choice, IDevice device)
        {
            return Task.FromResult(FeedbackChoice.OK);
        }

        /// <summary>
        /// Display the message to initiate a user action. Buttons offer the user choices. 
        /// Depending on the button chosen, the program can continue or stop the action.
        /// </summary>
        /// <param name="message">The message contents</param>
        /// <param name="details">Some informational details. Add line breaks (CR | LF) to format long contents.</param>
        /// <param name="choice">Choose the buttons to display: <see cref="FeedbackChoice.YesNo"/>, <see cref="FeedbackChoice.YesNoCancel"/>, <see cref="FeedbackChoice.OkCancel"/> or <see cref="FeedbackChoice.OK"/></param>
        /// <param name="device">Add device as sender, e.g. when asking to abort device communication.</param>
        /// <returns>The chosen option of the dialog, e.g. the pressed button.</returns>
        public Task<FeedbackChoice> QueryAsync(string message, string details, FeedbackChoice choice, IDevice device)
        {
            // With no registered view, the query answers OK at once so callers continue without a
            // prompt.
            Task<FeedbackChoice> task = Task.FromResult(FeedbackChoice.OK);
            if (View != null)
                task = View.Show(message, details, choice, device);
            return task;
        }

        /// <summary>
        /// Errors are not shown; the task completes at once.
        /// </summary>
        public Task ErrorAsync(string title, string message)
        {
            return Task.CompletedTask;
        }
    }
}
