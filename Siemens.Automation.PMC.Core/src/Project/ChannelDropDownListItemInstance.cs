/*
 * Drop-down list entry whose visibility follows a channel; the channel is looked up once in the
 * container's channels by the definition's source id and then cached.
 */
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    internal class ChannelDropDownListItemInstance : DropDownListItemInstance
    {
        private ChannelDropDownListItem ChannelDropDownListItem => (ChannelDropDownListItem)DropDownListItem;

        private IChannel _channel;

        private IChannel Channel
            => _channel ?? (_channel = Instances.Container.Channels.GetBySourceId<IChannel>(ChannelDropDownListItem.Channel.SourceId));

        internal ChannelDropDownListItemInstance(DropDownListItem item, IDropDownList parent, IParameterSetItemInstances instances) 
            : base(item, parent, instances) {}

        protected override bool Visible
        {
            get => Channel.Visible;
            // Visibility is derived from the channel, so assignments are ignored.
            set { }
        }
    }  
}
