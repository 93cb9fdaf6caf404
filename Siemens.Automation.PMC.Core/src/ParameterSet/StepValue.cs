/*
 * An input step size held as a float, with shared instances for 0.001, 0.01, 0.1, 1 and 10. Parse
 * maps only those exact strings to them, and equality compares the stored float.
 */
using System;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public struct StepValue : IEquatable<StepValue>
    {
        /// <summary>
        /// Holds 0, the value of an uninitialised float.
        /// </summary>
        public static readonly StepValue Default = new StepValue();
        public static readonly StepValue Hundredth = new StepValue(0.01f);
        public static readonly StepValue Thousandth = new StepValue(0.001f);
        public static readonly StepValue Tenth = new StepValue(0.1f);
        public static readonly StepValue One = new StepValue(1);
        public static readonly StepValue Ten = new StepValue(10);

        private readonly float _value;

        private StepValue(float value)
        {
            _value = value;
        }

        /// <summary>
        /// Matching is on the exact text, so "1.0", " 1", null and any other input yield Default
        /// (0) rather than a parsed number.
        /// </summary>
        public static StepValue Parse(string s)
        {
            switch (s)
            {
                case "0.001":
                    return Thousandth;
                case "0.01":
                    return Hundredth;
                case "0.1":
                    return Tenth;
                case "1":
                    return One;
                case "10":
                    return Ten;
                default:
                    return Default;
            }
        }

        public bool Equals(StepValue other)
        {
            return _value.Equals(other._value);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is StepValue && Equals((StepValue)obj);
        }

        public override int GetHashCode()
        {
            // Hashes the same float that equality compares, so equal values hash alike.
            return _value.GetHashCode();
        }

        public static bool operator ==(StepValue left, StepValue right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(StepValue left, StepValue right)
        {
            return !left.Equals(right);
        }
    }
}
