/*
 * Turns a breaker status snapshot into display data: an embedded SVG image name and stream,
 * localized status texts looked up in a parameter-set drop-down list, and a reduced BreakerStatus.
 * Image names and text keys both start from the position, which is forced to Operational when no
 * draw-out frame is present, and then add the switching state.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.Breaker
{
	public static class BreakerProfileStatusExtensions
	{
		/// <summary>
		/// Example: draw-out present, Test and On gives "bs_do_test_on". No draw-out with Tripped
		/// gives "bs_nodo_tripped", since Operational adds no segment. A null status gives
		/// "bs_do_unknown" or "bs_nodo_unknown". NotPresent, reachable only with draw-out, returns
		/// "bs_unknown".
		/// </summary>
		public static string GetImageFileName(this BreakerProfileStatus breakerProfileStatus, bool isDrawOutPresent)
		{
			var name = new StringBuilder();
			name.Append("bs");
			name.Append(isDrawOutPresent ? "_do" : "_nodo");
			if (breakerProfileStatus == null)
			{
				name.Append("_unknown");
			}
			else
			{
				var position = breakerProfileStatus.PositionOfCircuitBreaker;
				var state = breakerProfileStatus.StateOfCircuitBreaker;
				if (!isDrawOutPresent)
					position = PositionOfCircuitBreaker.Operational;

				switch (position)
				{
					case PositionOfCircuitBreaker.Disconnected:
						name.Append("_disconnect");
						break;
					case PositionOfCircuitBreaker.Operational:
						break;
					case PositionOfCircuitBreaker.Test:
						name.Append("_test");
						break;
					case PositionOfCircuitBreaker.NotPresent:
						return "bs_unknown";
					default:
						break;
				}

				switch (state)
				{
					case StateOfCircuitBreaker.Init:
						name.Append("_unknown");
						break;
					case StateOfCircuitBreaker.Off:
						name.Append("_off");
						break;
					case StateOfCircuitBreaker.On:
						name.Append("_on");
						break;
					case StateOfCircuitBreaker.Tripped:
						name.Append("_tripped");
						break;

				}
			}

			return name.ToString();
		}

		public static Stream GetImageStream(this BreakerProfileStatus breakerProfileStatus, bool isDrawOutPresent)
		{
			var name = breakerProfileStatus.GetImageFileName(isDrawOutPresent) + ".svg";
			// Looks up an embedded resource of this assembly using the composed name with ".svg"
			// appended.
			var resStream = typeof(BreakerProfileStatusExtensions).Assembly.GetManifestResourceStreamEndsWith(name);
			return resStream;
		}

		public static string GetStatusMessageText(this BreakerProfileStatus breakerProfileStatus,
			bool isDrawOutPresent, Core.ParameterSet.ParameterSet parameterSet, CultureInfo culture)
		{
			return breakerProfileStatus != null
				? breakerProfileStatus.GetStatusTextEntries(isDrawOutPresent, parameterSet, culture).message
				: "";
		}

		public static string GetStatusStateText(this BreakerProfileStatus breakerProfileStatus,
			bool isDrawOutPresent, Core.ParameterSet.ParameterSet parameterSet, CultureInfo culture)
		{
			return breakerProfileStatus != null
				? breakerProfileStatus.GetStatusTextEntries(isDrawOutPresent, parameterSet, culture).state
				: "";
		}

		/// <summary>
		/// Builds a numeric key from bit flags and looks it up as a decimal string. Position bits
		/// are NotPresent 1, Operational 2, Disconnected 4 and Test 8, and Disconnected and
		/// NotPresent return at once without state bits. State bits are Init 16, On 32, Off 64 and
		/// Tripped 128. Example: Operational, On and an overload warning give 2|32|256 = 290,
		/// looked up as "290". The result is null when the list is missing.
		/// </summary>
		public static string GetStatusText(this BreakerProfileStatus breakerProfileStatus,
			bool isDrawOutPresent, Core.ParameterSet.ParameterSet parameterSet, CultureInfo culture, string dropDownListName = "TextsStatusDisplay")
		{
			if (breakerProfileStatus == null)
				return "";
			var position = breakerProfileStatus.PositionOfCircuitBreaker;
			if (!isDrawOutPresent)
				position = PositionOfCircuitBreaker.Operational;

			var value = 0;

			string GetText()
			{
				return parameterSet.DropDownCollectionTree.Get<DropDownList>(dropDownListName)?.GetTextByValue(value.ToString("D"), culture);
			}

			switch (position)
			{
				case PositionOfCircuitBreaker.Disconnected:
					value = 0b100;
					return GetText();
				case PositionOfCircuitBreaker.Operational:
					value = 0b010;
					break;
				case PositionOfCircuitBreaker.Test:
					value = 0b1000;
					break;
				case PositionOfCircuitBreaker.NotPresent:
					value = 0b1;
					return GetText();
				default:
					throw new System.ArgumentOutOfRangeException();
			}

			switch (breakerProfileStatus.StateOfCircuitBreaker)
			{
				case StateOfCircuitBreaker.Init:
					value |= 0b00010000;
					break;
				case StateOfCircuitBreaker.Off:
					value |= 0b01000000;
					break;
				case StateOfCircuitBreaker.On:
					value |= 0b00100000;
					break;
				case StateOfCircuitBreaker.Tripped:
					value |= 0b10000000;
					break;
				default:
					throw new System.ArgumentOutOfRangeException();
			}

			// A set release reason adds 512 and skips the warning check. Only without one do the
			// warning flags add 256.
			if (breakerProfileStatus.ReleaseReason != ReleaseReason.NoRelease)
				value |= 0b1000000000;
			else if (breakerProfileStatus.OverloadWarning || breakerProfileStatus.SetpointActivated || breakerProfileStatus.Warning)
				value |= 0b100000000;

			return GetText();
		}

		/// <summary>
		/// Any release reason other than NoRelease sets TrippedMessage, whatever the state. Warning
		/// reflects only OverloadWarning.
		/// </summary>
		public static BreakerStatus? ToBreakerStatus(this BreakerProfileStatus breakerProfileStatus)
		{
			if (breakerProfileStatus != null)
				return new BreakerStatus
				{
					TrippedMessage = breakerProfileStatus.ReleaseReason != ReleaseReason.NoRelease,
					Warning = breakerProfileStatus.OverloadWarning,
					Tripped = breakerProfileStatus.StateOfCircuitBreaker == StateOfCircuitBreaker.Tripped,
					SwitchedOn = breakerProfileStatus.StateOfCircuitBreaker == StateOfCircuitBreaker.On,
					SwitchedOff = breakerProfileStatus.StateOfCircuitBreaker == StateOfCircuitBreaker.Off
				};
			else
				return null;
		}

		/// <summary>
		/// Splits the status text on ". ". The message is the last entry after the first, or empty
		/// for a single entry. With three or more entries the state joins every entry but the last
		/// with ". ". With exactly two, a period is appended to the first, so "A. B" gives state
		/// "A." and message "B".
		/// </summary>
		private static (string state, string message) GetStatusTextEntries(this BreakerProfileStatus breakerProfileStatus, bool isDrawOutPresent, Core.ParameterSet.ParameterSet parameterSet, CultureInfo culture)
		{
			// A null text from GetStatusText is treated as empty.
			var statusEntries = (breakerProfileStatus.GetStatusText(isDrawOutPresent, parameterSet, culture) ?? "").Split(new[] { ". " }, StringSplitOptions.RemoveEmptyEntries);
			var state = statusEntries.Get(0);
			if (statusEntries.Length > 2)
				state = statusEntries.Take(statusEntries.Length - 1).ToString(". ", null);
			else if (statusEntries.Length > 1)
				state += ".";
			var message = statusEntries.Skip(1).LastOrDefault() ?? "";
			return (state, message);
		}
	}
}
