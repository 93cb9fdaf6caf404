/*
 * Hands out an instance of a requested reference type.
 */
namespace Siemens.Automation.PMC.Core
{
	public interface IStructureFactory
	{
		T Get<T>() where T : class;
	}
}
