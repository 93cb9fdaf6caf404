using System.Globalization;

namespace Siemens.Automation.PMC.Core
{
	/// <summary>
	///     Provides details about an error, that can be used to display a detailed message in the GUI.
	/// </summary>
	public interface IErrorDetails
	{
		string GetTitle(CultureInfo culture);

		string GetDetails(CultureInfo culture);

		string GetExplanation(CultureInfo culture);
	}
}
