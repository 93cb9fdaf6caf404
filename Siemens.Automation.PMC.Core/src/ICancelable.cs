/*
 * Reports whether an operation ended by being canceled.
 */
namespace Siemens.Automation.PMC.Core
{
	public interface ICancelable
	{
		bool IsCanceled { get; }
	}
}
