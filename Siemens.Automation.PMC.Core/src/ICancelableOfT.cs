/*
 * Adds a result value to a cancelable outcome; covariant in T.
 */
namespace Siemens.Automation.PMC.Core
{
	public interface ICancelable<out T> : ICancelable
	{
		T Value { get; }
	}
}
