/*
 * Describes progress as a percentage with an optional message and optional details. Each text is a
 * function from CultureInfo to string and is null when absent. All three properties stay settable.
 */
using System;
using System.Globalization;



namespace Siemens.Automation.PMC.Core
{
    public class ExecuteProgress
    {
        public int                              Percentage   { get; set; }
        public Func<CultureInfo, string>        Message      { get; set; }
        public Func<CultureInfo, string>        Details      { get; set; }

        public ExecuteProgress(int percentage, Func<CultureInfo, string> message = null, Func<CultureInfo, string> details = null)
        {
            Percentage                      = percentage;
            Message                         = message;
            Details                         = details;
        }
    }
}
