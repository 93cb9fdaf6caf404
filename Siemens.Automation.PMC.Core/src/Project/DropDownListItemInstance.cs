/*
 * Represents one entry of a drop-down list instance as an IParameterSetItem with no children.
 * Text, tags, firmware and value member forward to the item definition. Visibility is copied from
 * the definition at construction and is then tracked per instance.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
  [DebuggerDisplay("{DropDownListItem.Name}")]
  internal class DropDownListItemInstance : IDropDownListItem
  {
    protected DropDownListItem DropDownListItem { get; }

    protected IDropDownList Parent { get; }

    protected IParameterSetItemInstances Instances { get; }

    internal DropDownListItemInstance(DropDownListItem item, IDropDownList parent, IParameterSetItemInstances instances)
    {
      DropDownListItem = item;
      Parent = parent;
      Instances = instances;
      // Copying here lets this instance's visibility change without touching the shared
      // definition. Because Visible is virtual, an override's setter runs during this constructor.
      this.Visible = DropDownListItem.Visible;
    }

    public IEnumerator<IParameterSetItem> GetEnumerator()
    {
      // Entries are leaves, so enumeration yields nothing.
      yield break;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }


    IParameterSetItemInstances IParameterSetItem.Instances => Instances;

    ParameterSetItem IParameterSetItem.Item => DropDownListItem;

    IParameterSetItem IParameterSetItem.Parent => Parent;

    string IParameterSetItem.Name
    {
      get => DropDownListItem.Name;
      // The setter discards the value, so an entry cannot be renamed.
      set { }
    }

    /// <summary>
    /// Internal entries count as hidden regardless of their Hidden flag.
    /// </summary>
    bool IParameterSetItem.Hidden => DropDownListItem.Hidden || DropDownListItem.Internal;

    HashSet<System.Version> IParameterSetItem.SupportedFirmware => DropDownListItem.SupportedFirmware;

    string[] IParameterSetItem.Tags => DropDownListItem.Tags;

    Core.ParameterSet.TagExpressions.TagExpression IParameterSetItem.TagExpression => DropDownListItem.TagExpression;

    bool IParameterSetItem.Visible
    {
      get => Visible;
      set => Visible = value;
    }

    string IParameterSetItem.GetAbbreviation(CultureInfo culture)
    {
      return DropDownListItem.GetAbbreviation(culture);
    }

    string IParameterSetItem.GetDescription(CultureInfo culture)
    {
      return DropDownListItem.GetDescription(culture);
    }

    string IParameterSetItem.GetText(CultureInfo culture)
    {
      return DropDownListItem.GetText(culture);
    }

    string IDropDownListItem.ValueMember => DropDownListItem.ValueMember;

    protected virtual bool Visible { get; set; }
  }
}
