/*
 * Holds an immutable platform string, which defaults to an empty string.
 */
namespace Siemens.Automation.PMC.Core
{
    public class DependencyBuilderOptions
    {
        public string Platform { get; }

        public DependencyBuilderOptions(string platform = "")
        {
            Platform = platform;
        }
    }
}
