using System;
using System.Linq;
using Newtonsoft.Json.Serialization;

namespace Siemens.Automation.PMC.Core
{
    public static class SnakeCaseStringEnumConverter
    {
        /// <summary>
        /// Finds the member whose name in snake_case equals the text, e.g. "widget_layout" gives
        /// WidgetLayout. Text that matches no member, or null, gives default(T).
        /// </summary>
        public static T GetEnumValue<T>(string value) where T : struct, Enum
        {
            var naming = new SnakeCaseNamingStrategy();
            return Enum.GetValues<T>().FirstOrDefault(x => naming.GetPropertyName(x.ToString(), false) == value);
        }
    }
}
