/*
 * Sets a parameter's upper limit from dependency rules and pulls its current value down to fit. A
 * Select rule, when it applies, supplies the limit from its return value. Afterwards the If
 * condition built from the same element, when true, applies the fixed value attribute, which
 * therefore overrides the Select result. Evaluation always reports true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  #region Type

  internal class ParameterDependencyMaxValue : ParameterDependencyBase
  {
    #region Internal Properties

    internal string Value { get; set; }

    internal ParameterDependencySelect Select { get; set; }

    internal ParameterDependencyIfExpression If { get; set; }
    #endregion

    #region Construction

    private ParameterDependencyMaxValue( ParameterDependencyItem item, XElement element )
      : base( item )
    {
      Value = ReplaceWithPattern( element.GetAttributeValue( "value", "" ), "" );
      Select = ParameterDependencySelect.Create( item, element.GetElement( ParameterDependencies.Namespace + "Select" ) );
      // Takes the first condition that ParameterDependencyIfExpression.Create builds from this
      // same element.
      If = ParameterDependencyIfExpression.Create( item, element ).First();
    }

    internal static ParameterDependencyMaxValue Create( ParameterDependencyItem item, XElement element )
    {
      return element != null ? new ParameterDependencyMaxValue( item, element ) : null;
    }
    #endregion

    internal override async Task<bool> EvaluateAsync( IParameterSetContainerParameterDependenciesFacade device )
    {
      if( Select != null )
      {
        var ok = await Select.EvaluateAsync( device ).ConfigureAwait( false );
        if( ok )
        {
          var maxValue = await Select.EvaluateReturnAsync( device ).ConfigureAwait( false );
          var property = await device.GetParameterSetItemAsync<IProperty>( Item.Name ).ConfigureAwait( false );
          // The selected result is converted to float with invariant culture before becoming the
          // new maximum.
          property.MaxValue = new ExtremeValue( Convert.ToSingle( maxValue, CultureInfo.InvariantCulture ) );
          // Example: a new maximum of 50 with a current value of 80 sets the value to 50, while a
          // value of 30 is left unchanged.
          if( property.Value.ToFloat() > property.MaxValue )
            property.Value.SetValue( property.MaxValue );
        }
      }
      var ifResult = await If.EvaluateAsync( device ).ConfigureAwait( false );
      if( ifResult && Value.IsNotNullOrEmpty() )
      {
        // Parsed as a double with invariant culture and then narrowed to float, so "12.5" reads
        // the same under any system locale.
        var doubleValue = double.Parse( Value, CultureInfo.InvariantCulture );
        var property = await device.GetParameterSetItemAsync<IProperty>( Item.Name ).ConfigureAwait( false );
        property.MaxValue = new ExtremeValue( Convert.ToSingle( doubleValue, CultureInfo.InvariantCulture ) );
        if( property.Value.ToFloat() > property.MaxValue )
          property.Value.SetValue( property.MaxValue );
      }
      return true;
    }

    /// <summary>
    /// Reports only the names read by Select and If, not the limited parameter itself.
    /// </summary>
    internal override IEnumerable<string> GetReferencedNames()
    {
      if( Select != null )
      {
        foreach( var name in Select.GetReferencedNames() )
          yield return name;
      }
      foreach( var name in If.GetReferencedNames() )
        yield return name;
    }
  }
  #endregion
}
