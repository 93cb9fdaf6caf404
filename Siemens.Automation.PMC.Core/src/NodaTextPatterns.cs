namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// NodaTime text patterns for showing time stamps.
    /// </summary>
    public static class NodaTextPatterns
    {
        /// <summary>
        /// Local date and time with the UTC offset, e.g. "2020-05-01 13:45:10 +02".
        /// </summary>
        public const string WithOffset = "uuuu'-'MM'-'dd HH':'mm':'ss o<g>";
    }
}
