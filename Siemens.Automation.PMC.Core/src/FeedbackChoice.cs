/*
 * Choice flags; OK and One equal Yes, and Yes|No gives 3.
 */
using System;

namespace Siemens.Automation.PMC.Core
{
	[Flags]
	public enum FeedbackChoice
	{
		Undefined = 0,
		Yes = 1,
		No = 2,
		OK = Yes,
		One = Yes
	}
}
