/*
 * Display rules for a value: display format, dropdown list, scale factor, unit and value format.
 * It also verifies a value against a channel value under a culture.
 */
using System.Globalization;
using NodaTime;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com{
  public interface IValueFormat {
    DisplayFormat DisplayFormat { get; set; }
    IDropDownList DropDownList { get; }
    float ScaleFactor { get; set; }
    string Unit { get; }
    ValueFormat ValueFormat { get; }
    bool VerifyValue(object value, ChannelValue channelValue, CultureInfo culture);
  }
}
