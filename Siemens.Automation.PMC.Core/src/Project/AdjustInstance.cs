using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    /// <summary>
    /// Item instance for <see cref="Adjust"/> items.
    /// </summary>
    public class AdjustInstance : ParameterSetItemInstance, IAdjust
    {
        /// <summary>
        /// Accessor to the item.
        /// </summary>
        internal Adjust Adjust => (Adjust)Item;

        /// <summary>
        /// Constructor for the adjust instance.
        /// The instance context is the parent item instance context.
        /// </summary>
        /// <param name="instances">The parent item context</param>
        /// <param name="item">Wrapped item</param>
        public AdjustInstance(IParameterSetItemInstances instances, Adjust item) 
            : base(instances, item)
        {
        }

        /// <summary>
        /// Read straight from the wrapped item, not from the parent.
        /// </summary>
        string IAdjust.IfNameRef => Adjust.IfNameRef;

        float IAdjust.ScaleFactor
        {
            // Reads the item value, while the setter writes to the parent, so a set need not
            // change what this getter returns.
            get => Adjust.ScaleFactor;
            set
            {
                // Silently ignored when the parent has no value format.
                if (Parent is Com.IValueFormat valueFormat) 
                {
                    valueFormat.ScaleFactor = value;
                }
            }
        }
    }
}
