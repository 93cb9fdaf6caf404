using System;

namespace Siemens.Automation.PMC.Core
{
    public static class SnakeCaseStringEnumConverter
    {
        /// <summary>
        /// Maps snake_case text to the member of the same words, e.g. "widget_layout" gives
        /// WidgetLayout; null or unmatched text gives default(T).
        /// </summary>
        public static T GetEnumValue<T>(string value) where T : struct, Enum
        {
            return Enum.TryParse(value?.Replace("_", ""), true, out T result) ? result : default(T);
        }
    }
}
