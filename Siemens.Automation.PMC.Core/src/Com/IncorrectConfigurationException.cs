/*
 * Exception carrying only a message, which lets configuration errors be caught separately by type.
 */
using System;

namespace Siemens.Automation.PMC.Core.Com
{
	public class IncorrectConfigurationException : Exception
	{
		public IncorrectConfigurationException(string message)
			: base(message)
		{
		}
	}
}
