/*
 * Reads layout facts from a data point address and adapts the address to other roles.
 * ushort.MaxValue marks BitOffset and ByteCount as not set, so both IsCompound checks and
 * GetByteCount depend on it, and GetDefaultValue uses GetByteCount to size its default. The other
 * methods test the address for optional interfaces and fall back to null, false or a
 * PollableWrapper.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Com
{
    public static class IDataPointAddressExtensions
    {
        public static ushort GetBitOffset(this IDataPointAddress address)
        {
            return address.BitOffset;
        }

        public static ushort GetBitCount(this IDataPointAddress address)
        {
            return address.BitCount;
        }

        public static ushort GetByteOffset(this IDataPointAddress address)
        {
            return address.ByteOffset;
        }

        public static ushort GetByteCount(this IDataPointAddress address)
        {
            // An unset ByteCount is derived as two bytes per register, e.g. ByteCount 65535 with
            // RegisterCount 4 gives 8.
            return address.ByteCount != ushort.MaxValue ? address.ByteCount : (ushort)(address.RegisterCount * 2);

        }
        public static IDataPoint GetDataPoint(this IDataPointAddress address)
        {
            // A compound element resolves to its owning compound; otherwise the address itself if
            // it is a data point, else null.
            return address is ICompoundElement element ? element.Compound : address as IDataPoint;
        }

        public static object GetDefaultValue(this IDataPointAddress address, IValueFormat format = null)
        {
            // An explicit format wins over the address's own; if neither exists the default is
            // null.
            var f = format ?? address as IValueFormat;
            return f == null ? null : f.ValueFormat.GetDefaultValue(address.GetByteCount());
        }

        public static IValueFormat GetValueFormat(this IDataPointAddress address)
        {
            return address as IValueFormat;
        }

        public static bool IsCompoundBits(this IDataPointAddress address)
        {
            return address.BitOffset != ushort.MaxValue;
        }

        public static bool IsCompoundBytes(this IDataPointAddress address)
        {
            return address.ByteCount != ushort.MaxValue;
        }

        public static async Task<bool> IsVisibleAsync(this IDataPointAddress address)
        {
            return address is IParameterSetItem a && await a.IsVisibleAsync().ConfigureAwait(false);
        }
        public static IPollable ToPollable(this IDataPointAddress address)
        {
            return address as IPollable ?? new PollableWrapper(address);
        }
    }
}
