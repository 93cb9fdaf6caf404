/*
 * Takes a parameter's minimum and maximum from a channel chosen by another parameter and clamps
 * the value into them. The constructor derives the channel source name once from the item's name
 * pattern. At evaluation, the source parameter's value picks the channel and a handler supplies
 * its limits. An optional default limit then moves one bound by one.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  #region Type

  internal class ParameterDependencyMinMaxValue
  {
    #region Private Members

    private readonly ParameterDependencyItem _item;

    internal string ChannelSourceId { get; set; }

    internal string DefaultLimit { get; set; }
    #endregion

    #region Construction

    private ParameterDependencyMinMaxValue( ParameterDependencyItem item, XElement element )
    {
      _item = item;
      ChannelSourceId = element.GetAttributeValue( "channelSourceId", "" );
      DefaultLimit = element.GetAttributeValue( "defaultLimit", "" );
      if( ChannelSourceId.IsNotNullOrEmpty() )
        ChannelSourceId = new Regex( _item.NamePattern ).Replace( _item.Name, ChannelSourceId );
    }

    internal static ParameterDependencyMinMaxValue Create( ParameterDependencyItem item, XElement element )
    {
      return element != null ? new ParameterDependencyMinMaxValue( item, element ) : null;
    }
    #endregion

    internal async Task EvaluateAsync( IParameterSetContainerParameterDependenciesFacade device )
    {
      var channelSource = await device.GetParameterSetItemAsync<IProperty>( ChannelSourceId ).ConfigureAwait( false );
      var channel = await device.GetChannelAsync( channelSource.Value.ToInt() ).ConfigureAwait( false );
      // When no channel exists for the source's value, the parameter keeps its current limits and
      // value.
      if( channel != null )
      {
        var itemProperty = await device.GetParameterSetItemAsync<IProperty>( _item.Name ).ConfigureAwait( false );
        var (minValue, maxValue) = await device.GetMinMaxValueHandler().GetMinMaxValueAsync( channel ).ConfigureAwait( false );
        itemProperty.MinValue = minValue;
        itemProperty.MaxValue = maxValue;
        // "MAX" makes the maximum the default and raises the minimum by one, so limits 0..100
        // become 1..100 with default "100". "MIN" mirrors this at the lower end, and any other
        // text changes nothing.
        if( DefaultLimit.IsNotNullOrEmpty() )
        {
          switch( DefaultLimit )
          {
            case "MAX":
              itemProperty.Default = maxValue.ToString();
              itemProperty.MinValue += 1;
              break;
            case "MIN":
              itemProperty.Default = minValue.ToString();
              itemProperty.MaxValue -= 1;
              break;
          }
        }
        // The current value is passed through GetValueInRange with the possibly narrowed bounds
        // and written back.
        var value = itemProperty.Value.ToFloat().GetValueInRange( itemProperty.MinValue, itemProperty.MaxValue );
        itemProperty.Value.SetValue( value );
      }
    }

    /// <summary>
    /// Yields the derived channel source name, even when it is empty.
    /// </summary>
    internal IEnumerable<string> GetReferencedNames()
    {
      yield return ChannelSourceId;
    }
  }
  #endregion
}
