using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Enum members by their snake_case names, e.g. "widget_layout" gives WidgetLayout.
    /// </summary>
    public static class SnakeCaseStringEnumConverter
    {
        /// <summary>
        /// The member whose snake_case name equals the text; any other text, or null, gives
        /// default(T).
        /// </summary>
        public static T GetEnumValue<T>(string value) where T : struct, Enum
        {
            return Enum.GetValues<T>().FirstOrDefault(x => Regex.Replace(x.ToString(), "(?<=[a-z0-9])([A-Z])", "_$1").ToLowerInvariant() == value);
        }
    }
}
