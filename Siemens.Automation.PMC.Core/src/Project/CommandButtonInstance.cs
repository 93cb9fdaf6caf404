/*
 * Instance of a command button that exposes its command and implements IValueFormat with fixed
 * values. Display and value format come from the button definition, the scale factor is 1, there
 * is no unit or drop-down list, and every value is accepted.
 */
using System.Globalization;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public class CommandButtonInstance : ParameterSetItemInstance, ICommandButton
    {
        internal CommandButton CommandButton => (CommandButton) Item;

        public CommandButtonInstance(IParameterSetItemInstances instances, ParameterSetItem item) 
            : base(instances, item)
        {
        }

        string ICommandButton.Command => CommandButton.Command;

        DisplayFormat IValueFormat.DisplayFormat
        {
            get => CommandButton.DisplayFormat;
            // Setters for display format and scale factor are ignored, so these values cannot be
            // changed per instance.
            set {}
        }

        IDropDownList IValueFormat.DropDownList => null;

        float IValueFormat.ScaleFactor
        {
            get => 1;
            set {}
        }

        string IValueFormat.Unit => "";

        ValueFormat IValueFormat.ValueFormat => CommandButton.ValueFormat;

        bool IValueFormat.VerifyValue(object value, ChannelValue channelValue, CultureInfo culture) => true;
    }
}
