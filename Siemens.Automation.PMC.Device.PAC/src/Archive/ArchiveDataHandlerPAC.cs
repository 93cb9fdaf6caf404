/*
 * Builds the list of items to archive for two aggregation stages and translates item names between
 * them. Items of the two stages differ only by an "/Aggregation1/" or "/Aggregation2/" path
 * segment, and a subclass can add a fixed list of extra names. GetDataPointsAsync collects the
 * items for one stage. GetDataPointName and GetDataId rewrite names to a given stage or to a
 * stage-neutral id. GetIntervalFromPropertyAsync reads a stage's period from a device property,
 * and GetValueType marks the extra names as discrete. Every name lookup uses ordinal,
 * case-sensitive comparison.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.PAC.Archive
{
    public class ArchiveDataHandlerPAC : ArchiveDataHandlerBase
    {
        #region Fields

        private readonly ILog _logger;

        /// <summary>
        /// Exact item names archived in both stages besides the aggregation items; the array is
        /// kept as passed in by the subclass.
        /// </summary>
        private readonly string[] _additionalArchiveDataPointNames;
        
        #endregion

        #region Constructors

        protected ArchiveDataHandlerPAC(ILog logger, string[] additionalArchiveDataPointNames)
        {
            _additionalArchiveDataPointNames = additionalArchiveDataPointNames;
            _logger = logger;
        }
        
        #endregion
        
        #region Methods

        /// <summary>
        /// Both stage segments are rewritten to "/Aggregation/", so the same quantity in either
        /// stage maps to one id; e.g. "A/Aggregation2/B" is looked up as "A/Aggregation/B". A null
        /// item yields an empty string.
        /// </summary>
        protected string GetDataId(IParameterSetItem item)
        {
            if (item == null)
            {
                return "";
            }
            
            return ParameterSetItem.GetId(
                item.Name.Replace("/Aggregation1/", "/Aggregation/")
                    .Replace("/Aggregation2/", "/Aggregation/")
            );
        }
        
        /// <summary>
        /// Only the two aggregation stages yield items; any other archive value returns an empty
        /// array before the device is queried. The result lists the extra names first, then each
        /// channel whose name contains the stage segment. Min/max items are removed when not
        /// wanted, and only items that report visible are kept.
        /// </summary>
        protected async Task<IPollable[]> GetDataPointsAsync(Core.Archive.Archive archive, bool includeMinMax)
        {
            string filter;
            switch (archive)
            {
                case Core.Archive.Archive.Aggregation1:
                    filter = "/Aggregation1/";
                    break;
                case Core.Archive.Archive.Aggregation2:
                    filter = "/Aggregation2/";
                    break;
                default:
                    return Array.Empty<IPollable>();
            }
            
            var channels = await ((IParameterSetContainer) Device).GetChannelsAsync().ConfigureAwait(false);

            var dataPointsToArchive = _additionalArchiveDataPointNames.Select(x => channels.Get<IPollable>(x))
                .Concat(channels.GetAllItems<IPollable>()
                    .Where(x => x.Name.Contains(filter, StringComparison.Ordinal)));

            // The handler is fetched only when needed and captured by the deferred filter, which
            // runs when WhereAsync below enumerates the sequence.
            if (!includeMinMax)
            {
                var minMaxValueHandler = Device.GetService<IMinMaxValueHandler>();
                dataPointsToArchive = dataPointsToArchive.Where(x => !minMaxValueHandler.IsMinOrMaxValueItem(x as IParameterSetItem));
            }
            
            return (await dataPointsToArchive.WhereAsync(async x => await x.IsVisibleAsync().ConfigureAwait(false))
                    .ConfigureAwait(false))
                .ToArray();
        }
        
        /// <summary>
        /// Swaps the stage segment to the target archive, e.g. "A/Aggregation2/B" for Aggregation1
        /// becomes "A/Aggregation1/B". An extra name without a segment comes back unchanged.
        /// Non-archive items and other archive values give an empty string.
        /// </summary>
        protected string GetDataPointName(IParameterSetItem item, Core.Archive.Archive archive)
        {
            if (IsArchiveDataPoint(item))
            {
                switch (archive)
                {
                    case Core.Archive.Archive.Aggregation1:
                        return item.Name.Replace("/Aggregation2/", "/Aggregation1/");
                    case Core.Archive.Archive.Aggregation2:
                        return item.Name.Replace("/Aggregation1/", "/Aggregation2/");
                }
            }

            return "";
        }
        
        /// <summary>
        /// A visible period property gives the interval in seconds, with 0 replaced by the
        /// property's default, so a value of 900 yields 15 minutes. A hidden property defers to
        /// GetIntervalAsync.
        /// </summary>
        protected async Task<TimeSpan> GetIntervalFromPropertyAsync(Core.Archive.Archive archive)
        {
            var properties = await((IParameterSetContainer) Device).GetPropertiesAsync().ConfigureAwait(false);

            var intervalProperty = properties.Get<IProperty>($"AggregationStage{archive.ToId()}Periodlength");

            if (await intervalProperty.IsVisibleAsync().ConfigureAwait(false))
            {
                var seconds = intervalProperty.Value.ToUInt();
                if (seconds == 0)
                {
                    seconds = intervalProperty.GetDefault<uint>();
                }

                return TimeSpan.FromSeconds(seconds);
            }
            
            return await GetIntervalAsync(archive).ConfigureAwait(false);
        }
        
        /// <summary>
        /// Only an exact ordinal match with an extra name is discrete; every aggregation item is
        /// Normal.
        /// </summary>
        protected ArchiveValueType GetValueType(string dataPointName)
        {
            if (_additionalArchiveDataPointNames.Contains(dataPointName, StringComparer.Ordinal))
            {
                return ArchiveValueType.Discrete;
            }
           
            return ArchiveValueType.Normal;
        }
        
        /// <summary>
        /// The "/Aggregation" substring matches both stage segments and the neutral form, so an
        /// item of any stage qualifies, as does any exact extra name.
        /// </summary>
        protected bool IsArchiveDataPoint(IParameterSetItem item)
        {
            if (item == null)
            {
                return false;
            }
            
            return item.Name.Contains("/Aggregation", StringComparison.Ordinal) ||
                   _additionalArchiveDataPointNames.Contains(item.Name, StringComparer.Ordinal);
        }

        #endregion
    }
}
