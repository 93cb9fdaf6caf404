/*
 * Splits topic strings of the form path?query into path segments and query pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.PMC.Core
{
	public static class TopicHelper
	{
		public static Dictionary<string, string> ParseQuery(string s)
		{
			// Example: "a/b?x=1&y=2" yields x→1 and y→2. Without a '?', or with nothing after it,
			// an empty dictionary is returned, and a repeated key makes ToDictionary throw.
			var index = s?.LastIndexOf('?') ?? -1;
			var arguments = index >= 0 ? s.Substring(index + 1) : null;
			if (arguments.IsNotNullOrEmpty())
			{
				return arguments
					.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
					.Select(x => x.Split(new[] { '=' }, StringSplitOptions.None))
					.ToDictionary(x => x[0], x => x[1]);
			}

			return new Dictionary<string, string>();
		}

		public static IEnumerable<string> ParseSegments(string s)
		{
			// Example: "a//b?x=1" gives "a" and "b"; empty segments are dropped.
			var arguments = s?.Split(new[] { '?' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
			if (arguments.IsNotNullOrEmpty())
			{
				return arguments
					.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			}

			return new string[0];
		}
	}
}
