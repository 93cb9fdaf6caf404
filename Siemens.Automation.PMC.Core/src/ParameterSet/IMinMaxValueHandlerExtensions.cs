/*
 * Wraps a min/max value handler so that a null item gives false instead of being passed on. The
 * helpers report whether an item has min or max value items, or is itself one.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public static class IMinMaxValueHandlerExtensions
    {
        public static bool HasMinMaxValueItems(this IMinMaxValueHandler handler, IParameterSetItem item)
        {
            if (item == null)
                return false;

            return handler.HasMinValueItem(item) || handler.HasMaxValueItem(item);
        }

        public static bool IsMinOrMaxValueItem(this IMinMaxValueHandler handler, IParameterSetItem item)
        {
            // Unwraps the item to its underlying ParameterSetItem. A null item passes null onward
            // instead of throwing here.
            return handler.IsMinOrMaxValueItem(item?.Item);
        }

        public static bool IsMinOrMaxValueItem(this IMinMaxValueHandler handler, ParameterSetItem item)
        {
            if (item == null)
                return false;

            // Returns true if the item is either a min value item or a max value item.
            return handler.IsMinValueItem(item) || handler.IsMaxValueItem(item);
        }
    }
}
