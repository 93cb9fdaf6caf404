/*
 * Exposes a compound register block as a data point whose elements are the compound-element
 * instances that point back to it. The selector address and selector id come from the Compound
 * item. The value format is fixed as integer, with a scale of 1, no unit and no drop-down list.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public class CompoundInstance : DataPointInstance, ICompound
    {
        Compound Compound => (Compound)Item;

        public CompoundInstance(
            IParameterSetItemInstances instances,
            Compound item)
            : base(instances, item)
        {
        }

        ushort IDataPointAddress.SelectorAddress => Compound.SelectorAddress;

        ushort IDataPointAddress.SelectorId => Compound.SelectorId;

        string ICompound.Name => Compound.Name;

        private ICompoundElement[] _elements;
        /// <summary>
        /// Computed once and then cached. It holds every compound element whose Compound is this
        /// very object, so elements created after the first call are not included.
        /// </summary>
        IEnumerable<ICompoundElement> ICompound.GetElements() =>
            _elements ?? (_elements = Instances.GetAllItems<ICompoundElement>().Where(x => ReferenceEquals(x.Compound, this)).ToArray());

        DisplayFormat IValueFormat.DisplayFormat { get; set; }
        IDropDownList IValueFormat.DropDownList => null;
        float IValueFormat.ScaleFactor { get => 1; set { } }
        string IValueFormat.Unit => "";
        ValueFormat IValueFormat.ValueFormat => ValueFormat.Integer;

        bool IValueFormat.VerifyValue(object value, ChannelValue channelValue, System.Globalization.CultureInfo culture)
        {
            // Always returns false, whatever the value.
            return false;
        }
    }
}
