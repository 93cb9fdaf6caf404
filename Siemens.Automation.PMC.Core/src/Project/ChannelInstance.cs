/*
 * Runtime instance of a channel data point with its own display format, scale factor and min and
 * max values. These are seeded from the channel definition in the constructor, so they can be
 * changed per instance. Unit and value format come from the data point, the drop-down list is
 * built on first use, and value checks go through the container's IValueVerifier service.
 */
using System.Collections.Generic;
using System.Globalization;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    internal class ChannelInstance : DataPointInstance, IChannel
    {
        private Channel Channel => (Channel)Item;

        private IDropDownList _dropDownList;

        /// <summary>
        /// Created lazily on first access and then reused.
        /// </summary>
        private IDropDownList DropDownList => _dropDownList ?? (_dropDownList = DropDownListInstance.Create(this, Instances));

        internal ChannelInstance(IParameterSetItemInstances instances, Channel item) 
            : base(instances, item)
        {
            ((IValueFormat) this).DisplayFormat = item.DisplayFormat;

            ((IChannel)this).MinValue = item.MinValue;
            ((IChannel)this).MaxValue = item.MaxValue;
            ((IValueFormat)this).ScaleFactor = item.ScaleFactor;
        }

        ExtremeValue IChannel.MinValue { get; set; }

        ExtremeValue IChannel.MaxValue { get; set; }

        HashSet<int> IChannel.SupportedConnectionTypes => Channel.SupportedConnectionTypes;

        DisplayFormat IValueFormat.DisplayFormat { get; set; }

        IDropDownList IValueFormat.DropDownList => DropDownList;

        float IValueFormat.ScaleFactor { get; set; }

        string IValueFormat.Unit => DataPoint.Unit;

        ValueFormat IValueFormat.ValueFormat => DataPoint.ValueFormat;
        
        bool IValueFormat.VerifyValue(object value, ChannelValue channelValue, CultureInfo culture) 
            => ValueFormatter.VerifyValue(Instances.Container.GetService<IValueVerifier>(), value, this, channelValue);
    }
}
