/*
 * Derives read-only state, a length-limited conformance pattern, typed defaults and a visible
 * drop-down value for properties. IsReadOnly reads the read-only tags from the property's
 * container. ValueAssuranceAsync writes a visible fallback back into the property's value.
 */
using System.Text;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public static class IPropertyExtensions
  {
    public static T GetDefault<T>(this IProperty property)
    {
      return property.Default.ConvertValue<T>();
    }

    /// Returns the expression that also considers the non zero <see cref="IProperty.MaxValue"/>
    public static string GetLimitedConformanceExpression(this IProperty property)
    {
      var propertyConformanceExpression = property.ConformanceExpression;
      var propertyMaxValue = property.MaxValue;

      // With no pattern and no length limit, the result matches any string.
      if (propertyConformanceExpression.IsNullOrEmpty() && propertyMaxValue.IsEmptyOrZero)
        return ".*";

      StringBuilder stringBuilder = new StringBuilder();
      if (!propertyMaxValue.IsEmptyOrZero)
        stringBuilder.Append($"^(?!^.{{{propertyMaxValue + 1f}}})");

      if (propertyConformanceExpression.IsNullOrEmpty())
        stringBuilder.Append("(.*)");
      else
        stringBuilder.Append("(" + propertyConformanceExpression + ")");

      return stringBuilder.ToString();
    }

    public static bool IsReadOnly(this IProperty property)
    {
      return property.IsReadOnly(property.Instances.Container.ReadOnlyTags);
    }

    public static bool IsReadOnly(this IProperty property, Tags readOnlyTags)
    {
      // An explicit ReadOnly flag wins. Otherwise a non-empty tag expression decides, and only
      // without one does any overlap between the property's read-only tags and the given tags
      // count.
      if (property.ReadOnly)
        return true;
      if (property.ReadOnlyTagExpression?.IsNotEmpty ?? false)
        return property.ReadOnlyTagExpression.Evaluate(readOnlyTags);
      return (property.ReadOnlyTags?.Length > 0) && readOnlyTags.ContainsAny(property.ReadOnlyTags);
    }

    /// <summary>
    /// Checks if the current value is supported by the current device.
    /// </summary>
    /// <param name="selection">The <see cref="ValueAssuranceSelection"/> for a fallback value.</param>
    /// <returns>Always <c>false</c>.</returns>
    public static async System.Threading.Tasks.Task<bool> ValueAssuranceAsync(this IProperty property, ValueAssuranceSelection selection)
    {
      if (property.DropDownList == null)
        return false;
      // Only a current value whose drop-down item is not visible is replaced; a visible one is
      // left as is.
      var ddli = property.DropDownList.GetItemByValue(property.Value.ToStorageString());
      if (!await ddli.IsVisibleAsync().ConfigureAwait(false))
      {
        switch (selection)
        {
          case ValueAssuranceSelection.First:
            ddli = await property.DropDownList.GetFirstVisibleItemAsync().ConfigureAwait(false);
            break;
          case ValueAssuranceSelection.Default:
            // The Default case falls back to the first visible item when the default's own item is
            // not visible.
            ddli = property.DropDownList.GetItemByValue(property.Default);
            if (!await ddli.IsVisibleAsync().ConfigureAwait(false))
              ddli = await property.DropDownList.GetFirstVisibleItemAsync().ConfigureAwait(false);
            break;
          case ValueAssuranceSelection.Last:
            ddli = await property.DropDownList.GetLastVisibleItemAsync().ConfigureAwait(false);
            break;
          default:
            throw new System.ArgumentOutOfRangeException(nameof(selection), selection, null);
        }
        var value = ddli?.ValueMember;
        // If no fallback item is found, the value stays unchanged.
        if (value != null)
          property.Value.SetValue(value);
      }
      return false;
    }
  }
}
