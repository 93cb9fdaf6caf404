/*
 * Exception whose main message is the culture-specific "ServiceFailed" resource, with
 * caller-supplied details resolved per culture.
 */
using System;
using System.Globalization;

namespace Siemens.Automation.PMC.Core.Com
{
	public class ServiceFailedException : DetailedException
	{
		public ServiceFailedException(Func<CultureInfo, string> details, Exception innerException = null)
			: base(c => Resource.ResourceManager.GetString("ServiceFailed", c), details, inner: innerException)
		{ }
	}
}
