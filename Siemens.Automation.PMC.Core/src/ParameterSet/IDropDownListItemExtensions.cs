/*
 * Turns a drop-down item's value string into an enum through EnumExtensions.Parse, or into an int
 * through int.Parse, which throws on non-numeric text.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public static class IDropDownListItemExtensions
    {
        public static T ToEnum<T>(this IDropDownListItem ddli)
        {
            return EnumExtensions.Parse<T>(ddli.ValueMember, false);
        }

        public static int ToInt(this IDropDownListItem ddli)
        {
            return int.Parse(ddli.ValueMember);
        }
    }
}
