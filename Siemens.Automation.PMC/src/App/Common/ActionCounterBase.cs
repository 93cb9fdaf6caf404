namespace Siemens.Automation.PMC.App.Common
{
    /// <summary>
    /// Helper Class for Counting Devices
    /// </summary>
    public class ActionCounterBase
    {
        /// <summary>
        /// Counts that derived counters fill in.
        /// </summary>
        public int Added { get; set; }
        public int Removed { get; set; }

        /// <summary>
        /// Empty by default; derived counters override to build their text.
        /// </summary>
        public virtual string GetText()
        {
            return string.Empty;
        }
    }
}
