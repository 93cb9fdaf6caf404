/*
 * Keeps two data point names for an archive chart widget: slot 0 holds the Archive1 name and slot
 * 1 the Archive2 name of the same channel. InitAsync checks that the stored first name still maps
 * to a visible pollable channel. If it does not, InitAsync falls back to the first visible
 * Archive1 data point and stores both of its archive names. Setting the DataPointNames property
 * resolves and validates a channel before filling both slots, while indexed keys fill a single
 * slot directly. Each slot change goes through SetDataPointName, which marks the instance
 * modified.
 */
using System.Collections.Generic;
using Siemens.Automation.PMC.Core.Archive;
using System.Globalization;
using Siemens.Automation.PMC.Core.Com;
using System;
using System.Linq;
using Siemens.Automation.PMC.Core.ParameterSet;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    /// <summary>
    /// Item instance for <see cref="ArchiveChartWidget"/> items.
    /// </summary>
    public class ArchiveChartWidgetInstance : RefWidgetInstance, IArchiveChartWidget
    {
        /// <summary>
        /// Both slots are normally written together from one channel, by InitAsync and by the
        /// DataPointNames property.
        /// </summary>
        private readonly string[] _dataPointNames;

        /// <summary>
        /// Constructor for the widget instance.
        /// The instance context is the parent item instance context.
        /// </summary>
        /// <param name="instances">The parent item context</param>
        /// <param name="item">Wrapped item</param>
        public ArchiveChartWidgetInstance(IParameterSetItemInstances instances, ArchiveChartWidget item) 
            : base(instances, item)
        {
            _dataPointNames = item.DataPointNames.ToArrayOfLength(2);
        }

        /// <inheritdoc />
        protected override async Task InitAsync()
        {
            await base.InitAsync().ConfigureAwait(false);

            var container = await GetContainerAsync().ConfigureAwait(false);
            // Without a container nothing is resolved and the stored names stay as they are.
            if (container != null)
            {
                IPollable channel;

                var channels = await container.GetChannelsAsync().ConfigureAwait(false);
                channel = channels.Get<IPollable>(_dataPointNames.Get(0));
                // The fallback runs only when slot 0 names no channel or that channel is not
                // visible.
                if (channel == null || !await channel.IsVisibleAsync().ConfigureAwait(false))
                {
                    var archiveHandler = container.GetService<IArchiveDataHandler>();
                    channel = await (await archiveHandler.GetDataPointsAsync(Archive.Archive.Archive1, true).ConfigureAwait(false))
                        .WhereAsync<IPollable>(async x => await x.IsVisibleAsync().ConfigureAwait(false))
                        .FirstOrDefaultAsync().ConfigureAwait(false);

                    // No visible Archive1 data point at all makes initialization fail.
                    if (channel == null)
                    {
                        throw new ArgumentException("There is no archive channel available!");
                    }

                    SetDataPointName(0, archiveHandler.GetDataPointName(channel, Archive.Archive.Archive1));
                    SetDataPointName(1, archiveHandler.GetDataPointName(channel, Archive.Archive.Archive2));
                }
            }
        }

        /// <inheritdoc />
        protected override IEnumerable<(string, string)> GetProperties()
        {
            // Names ["A", "B"] yield ("DataPointNames0", "A") and ("DataPointNames1", "B"), the
            // keys the regex branch below reads back.
            return base.GetProperties().Concat(_dataPointNames.Select((x, i) => ($"{nameof(IDataPointsWidget.DataPointNames)}{i}", x)));
        }

        /// <inheritdoc />
        protected override async Task SetPropertyAsync((string, string) property)
        {
            await base.SetPropertyAsync(property).ConfigureAwait(false);


            if (property.Item1 == nameof(IDataPointsWidget.DataPointNames))
            {
                var container = await GetContainerAsync().ConfigureAwait(false);
                if (container != null)
                {
                    var channels = await container.GetChannelsAsync().ConfigureAwait(false);
                    var archiveHandler = container.GetService<IArchiveDataHandler>();
                    var minMaxValueHandler = container.GetService<IMinMaxValueHandler>();

                    // Only the text before the first ';' is used, so "Temp;x" is resolved as
                    // "Temp".
                    var dataPointName = property.Item2.Split(new[] { ';' }).FirstOrDefault();
                    // Lookup order is plain name, then uniform name, then numeric source id;
                    // non-numeric text is looked up as source id -1.
                    var channel = channels.Get<IPollable>(dataPointName) ??
                                  await channels.GetByUniformNameAsync<IPollable>(dataPointName)
                                      .ConfigureAwait(false) ??
                                  channels.GetBySourceId<IPollable>(int.TryParse(dataPointName, out var id) ? id : -1);

                    // Validation throws before either slot is written, so a rejected channel
                    // leaves both names unchanged.
                    ValidateChannel(archiveHandler, minMaxValueHandler, channel, dataPointName);
                    SetDataPointName(0, archiveHandler.GetDataPointName(channel, Archive.Archive.Archive1));
                    SetDataPointName(1, archiveHandler.GetDataPointName(channel, Archive.Archive.Archive2));
                }
            }
            else
            {
                // Indexed keys such as "DataPointNames1" set one slot as given, with no channel
                // lookup or validation; the digit selects the slot.
                var match = new Regex(@"DataPointNames(\d)").Match(property.Item1);
                if (match.Success)
                {
                    var i = Int32.Parse(match.Groups[1].Value);

                    SetDataPointName(i, property.Item2);
                }
            }
        }

        string[] IDataPointsWidget.DataPointNames => _dataPointNames;

        private void SetDataPointName(int index, string value)
        {
            // Setting an unchanged value does not mark the instance modified.
            if (_dataPointNames[index] != value)
            {
                _dataPointNames[index] = value;
                SetModified();
            }
        }

        private  void ValidateChannel(IArchiveDataHandler archiveDataHandler,IMinMaxValueHandler minMaxValueHandler, IPollable channel, string name)
        {
            // Rejects three cases with ArgumentException: not a parameter set item, not an archive
            // data point, or a min/max item instead of a base data point.
            if (channel is IParameterSetItem pollable)
            {
                if (archiveDataHandler.IsArchiveDataPoint(pollable))
                {
                    if (minMaxValueHandler.IsMinOrMaxValueItem(pollable.Item))
                    {
                        throw new ArgumentException($"Channel '{pollable.GetText(CultureInfo.CurrentUICulture)}' / '{name}' is a min/max value not a base data point!");
                    }
                }
                else
                {
                    throw new ArgumentException($"Channel '{pollable.GetText(CultureInfo.CurrentUICulture)}' / '{name}' is not an archive data point!");
                }
            }
            else
            {
                throw new ArgumentException($"Data point '{name}' is not found!");
            }
        }
    }
}
