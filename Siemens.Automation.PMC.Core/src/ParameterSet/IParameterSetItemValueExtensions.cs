/*
 * Writes values into parameter-set item values while keeping them within a drop-down list's
 * visible entries. It also reads the stored string form back as typed values, arrays or a
 * SecureString. Writes go through SetValue; the async variants first ask the drop-down list
 * whether a value is visible and substitute a visible item's value when it is not.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public static class IParameterSetItemValueExtensions
  {
    public static async Task SetDefaultAsync(this IParameterSetItemValue itemValue, bool forceChangeEvent = false)
    {
      var defaultValue = itemValue.Context.Default;
      var dropDownList = itemValue.Context.DropDownList;
      if (dropDownList != null)
      {
        // When the default is not among the visible values, the first visible item's value
        // replaces it; with no visible items the original default is kept.
        if (!await dropDownList.ContainsVisibleValueAsync(defaultValue.ToString()).ConfigureAwait(false))
        {
          var item = (await dropDownList.GetVisibleItemsAsync().ConfigureAwait(false)).FirstOrDefault();
          defaultValue = item?.ValueMember ?? defaultValue;
        }
      }
      itemValue.SetValue(defaultValue, forceChangeEvent);
    }

    public static void SetDropDownValue(this IParameterSetItemValue itemValue, string dropDownListItemName)
    {
      // A null or empty name, or a name with no matching item, leaves the value unchanged.
      if (dropDownListItemName.IsNotNullOrEmpty())
      {
        var item = itemValue.Context.DropDownList.GetItemByName(dropDownListItemName);
        if (item != null)
          itemValue.SetValue(item.ValueMember);
      }
    }

    public static async Task SetValueAsync(this IParameterSetItemValue itemValue, object value, bool forceChangeEvent = false, DropDownListValueFallback fallback = DropDownListValueFallback.None)
    {
      // A null value is ignored entirely, so no change event is raised even when forceChangeEvent
      // is set.
      if (value == null)
        return;
      var dropDownList = itemValue.Context.DropDownList;
      var valueTmp = value;
      if (dropDownList != null)
      {
        switch (fallback)
        {
          case DropDownListValueFallback.None:
            break;
          case DropDownListValueFallback.FirstVisible:
            {
              // Replaces valueTmp only when the value is not visible; if no item is visible,
              // valueTmp becomes null and null is passed to SetValue.
              async Task FirstVisibleFallback(Func<System.Collections.Generic.IEnumerable<IDropDownListItem>, IDropDownListItem> getItem)
              {
                if (!await dropDownList.ContainsVisibleValueAsync(valueTmp.ToString(CultureInfo.InvariantCulture)).ConfigureAwait(false))
                {
                  var items = await dropDownList.GetVisibleItemsAsync().ConfigureAwait(false);
                  var item = getItem?.Invoke(items);
                  valueTmp = item?.ValueMember;
                }
              }

              await FirstVisibleFallback(items => items.FirstOrDefault()).ConfigureAwait(false);
            }
            break;
          case DropDownListValueFallback.LastVisible:
            {
              // Same as the FirstVisible case, except that the selector picks the last visible
              // item.
              async Task LastVisibleFallback(Func<System.Collections.Generic.IEnumerable<IDropDownListItem>, IDropDownListItem> getItem)
              {
                if (!await dropDownList.ContainsVisibleValueAsync(valueTmp.ToString(CultureInfo.InvariantCulture)).ConfigureAwait(false))
                {
                  var items = await dropDownList.GetVisibleItemsAsync().ConfigureAwait(false);
                  var item = getItem?.Invoke(items);
                  valueTmp = item?.ValueMember;
                }
              }

              await LastVisibleFallback(items => items.LastOrDefault()).ConfigureAwait(false);
            }
            break;
        }
      }
      itemValue.SetValue(valueTmp, forceChangeEvent);
    }

    public static T To<T>(this IParameterSetItemValue value, Func<string, T> map)
    {
      return map(value.ToStorageString());
    }

    public static T[] ToArray<T>(this IParameterSetItemValue value, Func<string, T> map, string separator = ",")
    {
      // StringSplitOptions.None keeps empty entries: "1,,3" maps three strings, the middle one
      // empty, and an empty storage string maps one empty string.
      return value.ToStorageString().Split(new[] { separator }, StringSplitOptions.None).Select(map).ToArray();
    }

    public static SecureString ToSecureString(this IParameterSetItemValue value)
    {
      // NetworkCredential only serves to turn the plain string into a SecureString through its
      // SecurePassword property.
      return new NetworkCredential("", value.ToStorageString()).SecurePassword;
    }
  }
}
