/*
 * Groups several polled channels with one set of data point values. Two instances are equal when
 * they list the same channels in the same order and each channel has the same raw value and
 * quality in both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Siemens.Automation.PMC.Core.Com
{
    public class ChangedValues : IEquatable<ChangedValues>
    {
        public IReadOnlyCollection<IPollable> Channels { get; }
        public IDataPointValues Values { get; }
        public ChangedValues(IReadOnlyCollection<IPollable> channels, IDataPointValues dataPointValues)
        {
            Channels = channels;
            Values = dataPointValues;
        }

        public bool Equals(ChangedValues rhs)
        {
            if (ReferenceEquals(rhs, null))
            {
                return false;
            }
            var lhs = this;
            // Order matters: the same channels in another order compare unequal. A null Channels
            // on either side makes SequenceEqual throw.
            if (!lhs.Channels.SequenceEqual(rhs.Channels))
            {
                return false;
            }
            foreach (var channel in Channels)
            {
                var leftValue = lhs.Values.GetValue(channel, CultureInfo.InvariantCulture);
                var rightValue = rhs.Values.GetValue(channel, CultureInfo.InvariantCulture);
                // Only raw value and quality are compared, so a difference in any other part of a
                // channel's value does not make two instances unequal.
                if (leftValue.RawValue != rightValue.RawValue)
                {
                    return false;
                }
                if (leftValue.Quality != rightValue.Quality)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
