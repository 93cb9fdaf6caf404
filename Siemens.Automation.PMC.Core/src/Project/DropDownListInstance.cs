/*
 * Wraps a drop-down list definition for one parameter set item and exposes the list and its
 * entries through IParameterSetItem. The constructor turns each entry of the definition into an
 * item instance once, and enumeration returns those wrappers in definition order. Most item
 * properties forward to the definition, while the name and visibility setters do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
  [DebuggerDisplay("{DropDownList.Name}")]
  public class DropDownListInstance : IDropDownList
  {
    private readonly List<IDropDownListItem> _items;

    public DropDownList DropDownList { get; }

    public IParameterSetItem Parent { get; }

    public IParameterSetItemInstances Instances { get; }

    public DropDownListInstance(DropDownList ddl, IParameterSetItem parent, IParameterSetItemInstances instances)
    {
      Instances = instances;
      Parent = parent;
      DropDownList = ddl;
      // Capacity matches the definition's count. Entries that are neither channel items nor plain
      // items are skipped, so the list can end up shorter.
      _items = new List<IDropDownListItem>(ddl.Count);
      foreach (var item in ddl)
      {
        switch (item)
        {
          // The channel case is tested first, so an entry that matches both patterns gets the
          // channel wrapper.
          case ChannelDropDownListItem channel:
            _items.Add(new ChannelDropDownListItemInstance(channel, this, instances));
            break;
          case DropDownListItem ddlItem:
            _items.Add(new DropDownListItemInstance(ddlItem, this, instances));
            break;
        }
      }
    }

    public static IDropDownList Create(IParameterSetItem item, IParameterSetItemInstances instances)
    {
      var parameter = item.Item.GetDropDownList();
      // Returns null, not an empty list, when the item's definition has no drop-down list, so
      // callers must check.
      return parameter != null ? new DropDownListInstance(parameter, item, instances) : null;
    }

    public IEnumerator<IParameterSetItem> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }


    IParameterSetItemInstances IParameterSetItem.Instances => Instances;

    ParameterSetItem IParameterSetItem.Item => DropDownList;

    IParameterSetItem IParameterSetItem.Parent => Parent;

    string IParameterSetItem.Name
    {
      get => DropDownList.Name;
      set { }
    }

    /// <summary>
    /// An internal list counts as hidden even when its Hidden flag is false.
    /// </summary>
    bool IParameterSetItem.Hidden => DropDownList.Hidden || DropDownList.Internal;

    HashSet<System.Version> IParameterSetItem.SupportedFirmware => DropDownList.SupportedFirmware;

    string[] IParameterSetItem.Tags => DropDownList.Tags;

    Core.ParameterSet.TagExpressions.TagExpression IParameterSetItem.TagExpression => DropDownList.TagExpression;

    /// <summary>
    /// The list itself is always visible and ignores assignments, unlike its items, which keep
    /// their own flag.
    /// </summary>
    bool IParameterSetItem.Visible
    {
      get => true;
      set { }
    }

    string IParameterSetItem.GetAbbreviation(CultureInfo culture)
    {
      return "";
    }

    string IParameterSetItem.GetDescription(CultureInfo culture)
    {
      return DropDownList.GetDescription(culture);
    }

    string IParameterSetItem.GetText(CultureInfo culture)
    {
      return DropDownList.GetText(culture);
    }

    Core.ParameterSet.DropDownList IDropDownList.DropDownList => DropDownList;
  }
}
