/*
 * Embedded messages widget that adds a row count to its base widget's properties, both when
 * reading them out and when restoring them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
  /// <summary>
  /// Ein gebundenes eingebettetes Widget für Messages.
  /// </summary>
  public class MessagesWidgetInstance : RefWidgetInstance, IMessagesWidget
  {
    private int _rows;


    /// <inheritdoc cref="IMessagesWidget.Rows"/>
    private int Rows
    {
      get => _rows;
      set
      {
        // SetModified runs only on a real change. Because _rows starts at 0, the constructor marks
        // the instance modified whenever the definition's Rows is non-zero.
        if (_rows != value)
        {
          _rows = value;
          SetModified();
        }
      }
    }

    /// <inheritdoc />
    public MessagesWidgetInstance(IParameterSetItemInstances instances, Core.ParameterSet.MessagesWidget item) : base(instances, item)
    {
      Rows = item.Rows;
    }

    /// <inheritdoc />
    protected override IEnumerable<(string Name, string Value)> GetProperties()
    {
      // Written with invariant culture, so 12 becomes "12".
      return base.GetProperties().ConcatElement(("Rows", Rows.ToString(CultureInfo.InvariantCulture)));
    }

    /// <inheritdoc />
    protected override async Task SetPropertyAsync((string Name, string Value) property)
    {
      // The base handles its own properties first. A Rows entry is then parsed, and int.Parse
      // throws FormatException on non-numeric text.
      await base.SetPropertyAsync(property).ConfigureAwait(false);

      switch (property.Name)
      {
        case "Rows":
          Rows = int.Parse(property.Value);
          break;
      }
    }

    int IMessagesWidget.Rows => Rows;
  }
}
