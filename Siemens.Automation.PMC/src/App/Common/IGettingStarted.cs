/*
 * Declares a single method that saves the current version code.
 */
namespace Siemens.Automation.PMC.App.Common
{
    public interface IGettingStarted
    {
        void SaveCurrentVersionCode();
    }
}
