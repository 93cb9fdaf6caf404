/*
 * Immutable carrier for one progress message reported while a runtime starts.
 */
namespace Siemens.Automation.PMC.Core.Com
{
	public class RuntimeStartProgress
	{
		public string Message { get; }

		public RuntimeStartProgress(string message)
		{
			Message = message;
		}
	}
}
