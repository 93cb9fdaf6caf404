using System.Threading.Tasks;

using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core
{
	/// <summary>
	///     Feedback interface for user interaction.
	/// </summary>
	public interface IFeedback
	{
		/// <summary>
		///     Show the error message.
		/// </summary>
		/// <param name="title">The GUI window title.</param>
		/// <param name="message">The GUI message.
		/// </param>
		Task ErrorAsync(string title, string message);

		/// <summary>
		///     Query the user for confirmation.
		/// </summary>
		/// <param name="message">The GUI message.</param>
		/// <param name="choice">The choices that are offered.</param>
		/// <param name="device">The device where the job runs on.</param>
		/// <returns>The chosen option.</returns>
		Task<FeedbackChoice> QueryAsync(string message, FeedbackChoice choice, IDevice device);

		/// <summary>
		///     <see cref="QueryAsync(string,Siemens.Automation.PMC.Core.FeedbackChoice,Siemens.Automation.PMC.Core.Project.IDevice)" />
		/// </summary>
		/// <param name="message"><see cref="QueryAsync(string,Siemens.Automation.PMC.Core.FeedbackChoice,Siemens.Automation.PMC.Core.Project.IDevice)" /></param>
		/// <param name="details">The GUI string to be shown as the GUI element 'details'.</param>
		/// <param name="choice"><see cref="QueryAsync(string,Siemens.Automation.PMC.Core.FeedbackChoice,Siemens.Automation.PMC.Core.Project.IDevice)" /></param>
		/// <param name="device"><see cref="QueryAsync(string,Siemens.Automation.PMC.Core.FeedbackChoice,Siemens.Automation.PMC.Core.Project.IDevice)" /></param>
		/// <returns>The chosen option.</returns>
		Task<FeedbackChoice> QueryAsync(string message, string details, FeedbackChoice choice, IDevice device);
	}
}
