using System;
using System.Globalization;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Exception whose title, details and explanation are built in the culture they are shown in.
    /// </summary>
    public class DetailedException : Exception, IErrorDetails
    {
        private readonly Func<CultureInfo, string> _title;
        private readonly Func<CultureInfo, string> _details;
        private readonly Func<CultureInfo, string> _explanation;

        public DetailedException(Func<CultureInfo, string> title = null,
            Func<CultureInfo, string> details = null,
            Func<CultureInfo, string> explanation = null,
            Exception inner = null)
            : base(details?.Invoke(CultureInfo.InvariantCulture) ?? title?.Invoke(CultureInfo.InvariantCulture), inner)
        {
            _title = title;
            _details = details;
            _explanation = explanation;
        }

        public string GetTitle(CultureInfo culture) => _title?.Invoke(culture) ?? "";

        public string GetDetails(CultureInfo culture) => _details?.Invoke(culture) ?? "";

        public string GetExplanation(CultureInfo culture) => _explanation?.Invoke(culture) ?? "";
    }
}
