using System;
using System.Collections.Generic;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3VA.ParameterSet
{
    /// <summary>
    /// Holds all Motor protection classes defined for the device. Some values might be 0 depending
    /// on the device model
    ///
    ///  Equals and GetHashCode are needed for the Differ to check if values were changed
    /// </summary>
    public class MotorProtectionTrippingClasses
    {
        /// <summary>
        /// Each TC value is the class multiplier stored at device position 1 to 6; 0 marks a
        /// position the model does not support.
        /// </summary>
        public int TC1 { get; private set; }
        public int TC2 { get; private set; }
        public int TC3 { get; private set; }
        public int TC4 { get; private set; }
        public int TC5 { get; private set; }
        public int TC6 { get; private set; }

        /// <summary>
        /// Creates new Instance of Motor Protection TCs using the values of the given array
        /// </summary>
        /// <param name="values"></param>
        /// <returns>set of motor protection tcs or null in case of empty array</returns>
        public static MotorProtectionTrippingClasses CreateFromArray(int[] values)
        {
            // Null and empty arrays both yield null rather than an all-zero instance, so callers
            // must handle a missing set.
            if (values == null || values.Length == 0)
            {
                return null;
            }
            // Missing trailing entries are left to Get; an array shorter than six only fills the
            // leading positions.
            return new MotorProtectionTrippingClasses
            {
                TC1 = values.Get(0),
                TC2 = values.Get(1),
                TC3 = values.Get(2),
                TC4 = values.Get(3),
                TC5 = values.Get(4),
                TC6 = values.Get(5),
            };
        }

        /// <summary>
        /// Compares all six positions, so two sets with the same values in a different order are
        /// not equal.
        /// </summary>
        protected bool Equals(MotorProtectionTrippingClasses other)
        {
            return TC1 == other.TC1 && TC2 == other.TC2 && TC3 == other.TC3 && TC4 == other.TC4 && TC5 == other.TC5 && TC6 == other.TC6;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type match keeps equality symmetric if a subclass ever adds fields.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((MotorProtectionTrippingClasses)obj);
        }

        public override int GetHashCode()
        {
            // The multiply-by-397 chain may overflow; unchecked lets it wrap instead of throwing
            // in a checked build.
            unchecked
            {
                int hashCode = TC1;
                hashCode = (hashCode * 397) ^ TC2;
                hashCode = (hashCode * 397) ^ TC3;
                hashCode = (hashCode * 397) ^ TC4;
                hashCode = (hashCode * 397) ^ TC5;
                hashCode = (hashCode * 397) ^ TC6;
                return hashCode;
            }
        }

        /// <summary>
        /// Routes through object.Equals, which handles null on either side before calling the
        /// override.
        /// </summary>
        public static bool operator ==(MotorProtectionTrippingClasses left, MotorProtectionTrippingClasses right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(MotorProtectionTrippingClasses left, MotorProtectionTrippingClasses right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Returns the TC value installed at the given position
        /// </summary>
        /// <param name="valueInDevice">the actual position</param>
        /// <returns>TC as integer, 0 if valueinDevice is invalid</returns>
        public int GetValue(int valueInDevice)
        {
            // Position numbers are 1-based to match the device value; 0 and anything above 6 fall
            // to the default.
            switch (valueInDevice)
            {
                case 1:
                    return TC1;
                case 2:
                    return TC2;
                case 3:
                    return TC3;
                case 4:
                    return TC4;
                case 5:
                    return TC5;
                case 6:
                    return TC6;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns the configured tripping classes
        /// </summary>
        /// <returns>List of integer value(1-6), tripping class name and the TC multiplier</returns>
        public IEnumerable<Tuple<int, string, int>> GetTextValues()
        {
            // The dropdown is fetched once per enumeration; the iterator is lazy, so this runs on
            // first MoveNext, not on call.
            var tcItems = Sentron3VA.TypeId.GetParameterSet().DropDownCollectionTree.Get<DropDownList>("TcTrippingClass");
            // Unsupported positions (value 0) are skipped, so the result can have fewer than six
            // entries or none.
            if (0 != TC1)
            {
                yield return Tuple.Create(1, tcItems.GetTextByValue("1"), TC1);
            }
            if (0 != TC2)
            {
                yield return Tuple.Create(2, tcItems.GetTextByValue("2"), TC2);
            }
            if (0 != TC3)
            {
                yield return Tuple.Create(3, tcItems.GetTextByValue("3"), TC3);
            }
            if (0 != TC4)
            {
                yield return Tuple.Create(4, tcItems.GetTextByValue("4"), TC4);
            }
            if (0 != TC5)
            {
                yield return Tuple.Create(5, tcItems.GetTextByValue("5"), TC5);
            }
            if (0 != TC6)
            {
              // Only position 6 is checked for a missing dropdown text; that entry is dropped
              // rather than returned with null text.
              var text = tcItems.GetTextByValue("6");
              if (text != null)
              {
                  yield return Tuple.Create(6, text, TC6);
              }
            }
        }
    }
}
