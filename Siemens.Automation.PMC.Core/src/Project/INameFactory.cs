/*
 * Internal contract, since it has no access modifier, that returns a unique form of a name.
 */
namespace Siemens.Automation.PMC.Core.Project
{
    interface INameFactory
    {
        string MakeUnique(string name);
    }
}
