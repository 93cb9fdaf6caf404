using System;
using Newtonsoft.Json.Serialization;

namespace Siemens.Automation.PMC.Core
{
	/// <summary>
	/// Maps snake_case text (e.g. "widget_layout") to an enum member; text that matches no member gives default.
	/// </summary>
	public static class SnakeCaseStringEnumConverter
	{
		public static T GetEnumValue<T>(string value) where T : struct, Enum
		{
			var namingStrategy = new SnakeCaseNamingStrategy();
			foreach (var name in Enum.GetNames(typeof(T)))
			{
				if (string.Equals(namingStrategy.GetPropertyName(name, false), value, StringComparison.OrdinalIgnoreCase))
				{
					return Enum.Parse<T>(name);
				}
			}

			return default;
		}
	}
}
