/*
 * Base class for this device's message log events: each subclass supplies a warning level property
 * name, a category, an event id and a way to build localized text from a log entry. The base
 * itself describes an unknown event, and Invalid is a shared instance of it. The protected helpers
 * turn instance ids and phase bit masks into display text and fetch localized resources, falling
 * back to the key when a string is missing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using ParameterSetMacros = Siemens.Automation.PMC.Core.ParameterSet.Macros;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    public class Event
    {
        #region Enums

        /// <summary>
        /// Bit mask of phases, so one value can name several; for example 0x41 is L1N together with
        /// L12.
        /// </summary>
        [Flags]
        public enum MultiMeasureSignal : int
        {
            Unknown = 0x00000000,
            L1N = 0x00000001,
            L2N = 0x00000002,
            L3N = 0x00000004,
            L12 = 0x00000040,
            L23 = 0x00000080,
            L31 = 0x00000100
        };

        /// <summary>
        /// Sequential phase index 0 to 5 as carried in an entry's instance id; unlike
        /// MultiMeasureSignal it names exactly one phase.
        /// </summary>
        public enum SingleMeasureSignal : int
        {
            L1N = 0,
            L2N,
            L3N,
            L12,
            L23,
            L31
        };

        #endregion

        #region Public methods

        public virtual string WarningLevelPropertyName => "";

        internal virtual EventCategory Category => 0;

        internal virtual EventId Id => EventIds.Invalid;

        /// <summary>
        /// Fallback text for events without a subclass: the UnknownEvent pattern filled with the
        /// entry's event id.
        /// </summary>
        internal virtual Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(string.Format(
                GetResource("UnknownEvent", parameter.Culture),
                parameter.Entry.EventId.ToDisplayString()
            ));
        }

        #endregion

        #region Private Property

        internal static readonly Event Invalid = new Event();

        #endregion

        #region Private methods

        /// <summary>
        /// Instance ids 0 to 4 map to a localized interface name; any other id gives
        /// Interface_Unknown.
        /// </summary>
        protected static string GetInterfaceSource(ushort instanceId, CultureInfo culture)
        {
            string resourceKeyName = "Interface_Unknown";
            switch (instanceId)
            {
                case 0:
                    resourceKeyName = "Interface_Device";
                    break;
                case 1:
                    resourceKeyName = "Interface_Hmi";
                    break;
                case 2:
                    resourceKeyName = "Interface_Ethernet";
                    break;
                case 3:
                    resourceKeyName = "Interface_Slot1";
                    break;
                case 4:
                    resourceKeyName = "Interface_Slot2";
                    break;
            }

            return GetResource(resourceKeyName, culture);
        }

        protected static string GetSinglePhase(
            ushort instanceId,
            CultureInfo culture
        )
        {
            // The cast accepts any ushort; values above 5 match no case and fall through to
            // UnknownPhase, the only case that uses the culture.
            switch ((SingleMeasureSignal)instanceId)
            {
                case SingleMeasureSignal.L1N:
                    return ParameterSetMacros.Expand("{L1-N}");
                case SingleMeasureSignal.L2N:
                    return ParameterSetMacros.Expand("{L2-N}");
                case SingleMeasureSignal.L3N:
                    return ParameterSetMacros.Expand("{L3-N}");
                case SingleMeasureSignal.L12:
                    return ParameterSetMacros.Expand("{L1-L2}");
                case SingleMeasureSignal.L23:
                    return ParameterSetMacros.Expand("{L2-L3}");
                case SingleMeasureSignal.L31:
                    return ParameterSetMacros.Expand("{L3-L1}");
            }

            return GetResource("UnknownPhase", culture);
        }

        protected static string GetMultiPhase(
            MultiMeasureSignal measureSignal,
            CultureInfo culture
        )
        {
            // Each set flag becomes a phase label and the labels are joined with comma and space,
            // so L1N | L23 gives the L1-N and L2-L3 labels. A mask with no set flags joins to an
            // empty string, which is replaced by UnknownPhase.
            return
                measureSignal.GetFlags().Where(x => x != MultiMeasureSignal.Unknown)
                    .Select(signal =>
                    {
                        switch (signal)
                        {
                            case MultiMeasureSignal.L1N:
                                return ParameterSetMacros.Expand("{L1-N}");
                            case MultiMeasureSignal.L2N:
                                return ParameterSetMacros.Expand("{L2-N}");
                            case MultiMeasureSignal.L3N:
                                return ParameterSetMacros.Expand("{L3-N}");
                            case MultiMeasureSignal.L12:
                                return ParameterSetMacros.Expand("{L1-L2}");
                            case MultiMeasureSignal.L23:
                                return ParameterSetMacros.Expand("{L2-L3}");
                            case MultiMeasureSignal.L31:
                                return ParameterSetMacros.Expand("{L3-L1}");
                        }

                        return GetResource("UnknownPhase", culture);
                    })
                    .ToString(", ")
                    .ToStringIfNullOrEmpty(
                        GetResource("UnknownPhase", culture)
                    );
        }

        protected static string GetResource(string name, CultureInfo culture)
        {
            // A missing resource yields the key name itself, so callers never get null from here.
            return Resource.ResourceManager.GetString(name, culture) ?? name;
        }

        protected static string GetTextWithInterfaceSource(
            MessageLogEntryTextParameter parameter,
            string name
        )
        {
            // The entry's instance id picks the interface name that fills placeholder 0 of the
            // named pattern.
            string interfaceSource = GetInterfaceSource(parameter.Entry.InstanceId, parameter.Culture);
            return string.Format(GetResource(name, parameter.Culture), interfaceSource);
        }

        #endregion
    }
}
