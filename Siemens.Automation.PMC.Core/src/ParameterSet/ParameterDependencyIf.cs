/*
 * Decides one condition of a parameter dependency from the attributes of one XML element. The
 * constructor reads each attribute once, and EvaluateAsync tests them in a fixed priority order.
 * The first attribute that is set picks the test, so an element with several attributes is judged
 * by the highest-ranked one alone. The exception is when a lookup yields null, in which case
 * evaluation falls through to the next check. Most tests read the parameter chosen by the Name,
 * then HandleName, then item-name precedence that GetReferencedNames reports for indexing. When no
 * attribute is set, or no check returns, the condition counts as true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  #region Type

  internal class ParameterDependencyIf : ParameterDependencyIfExpression
  {
    #region Internal Properties

    internal string Name { get; set; }

    internal string HandleName { get; set; }

    internal string Active { get; set; }

    /// <summary>
    /// A missing compareType defaults to "string". Only "numeric" and, for the less-than checks,
    /// "version" change how values are compared; any other text compares ordinally.
    /// </summary>
    internal string CompareType { get; set; }

    internal string GatewayHandleName { get; set; }

    internal string DropDownName { get; set; }

    internal string DropDownNameNot { get; set; }

    internal string DropDownNamePattern { get; set; }

    internal string OutOfDropDownRange { get; set; }

    /// <summary>
    /// True whenever the outOfMinMax attribute exists, whatever its text.
    /// </summary>
    internal bool OutOfMinMax { get; set; }

    internal string TagExpression { get; set; }

    internal string Value { get; set; }

    internal string ValueGt { get; set; }

    internal string ValueGtEq { get; set; }

    internal string ValueLt { get; set; }

    internal string ValueLtEq { get; set; }

    internal string ValueNot { get; set; }

    internal string ValueIsEmpty { get; set; }

    internal string ValueNotIsEmpty { get; set; }

    internal string Visible { get; set; }
    #endregion

    #region Construction

    internal ParameterDependencyIf( IParameterDependencyItem item, XElement element )
      : base( item )
    {
      Name = ReplaceWithPattern( element.GetAttributeValue( "name", "" ), "" );
      HandleName = ReplaceWithPattern( element.GetAttributeValue( "handleName", "" ), "Handle." );
      Active = ReplaceWithPattern( element.GetAttributeValue( "active", "" ), "" );
      CompareType = ReplaceWithPattern( element.GetAttributeValue<string>( "compareType", "string" ), "" );
      GatewayHandleName = ReplaceWithPattern( element.GetAttributeValue( "gatewayHandleName", "" ), "" );
      DropDownName = ReplaceWithPattern( element.GetAttributeValue( "dropDownName", "" ), "" );
      DropDownNameNot = ReplaceWithPattern( element.GetAttributeValue( "dropDownNameNot", "" ), "" );
      DropDownNamePattern = ReplaceWithPattern( element.GetAttributeValue( "dropDownNamePattern", "" ), "" );
      OutOfDropDownRange = ReplaceWithPattern( element.GetAttributeValue( "outOfDropDownRange", "" ), "" );
      OutOfMinMax = element.Attributes( "outOfMinMax" ).Any();
      // The tag expression is the one text attribute stored as written, without going through
      // ReplaceWithPattern.
      TagExpression = element.GetAttributeValue( "tag", "" );
      Value = ReplaceWithPattern( element.GetAttributeValue( "value", "" ), "" );
      ValueGt = ReplaceWithPattern( element.GetAttributeValue( "valueGt", "" ), "" );
      ValueGtEq = ReplaceWithPattern( element.GetAttributeValue( "valueGtEq", "" ), "" );
      ValueLt = ReplaceWithPattern( element.GetAttributeValue( "valueLt", "" ), "" );
      ValueLtEq = ReplaceWithPattern( element.GetAttributeValue( "valueLtEq", "" ), "" );
      ValueNot = ReplaceWithPattern( element.GetAttributeValue( "valueNot", "" ), "" );
      ValueIsEmpty = ReplaceWithPattern( element.GetAttributeValue( "valueIsEmpty", "" ), "" );
      ValueNotIsEmpty = ReplaceWithPattern( element.GetAttributeValue( "valueNotIsEmpty", "" ), "" );
      Visible = ReplaceWithPattern( element.GetAttributeValue( "visible", "" ), "" );
    }
    #endregion

    /// <summary>
    /// Checks run in the order below and the first one that returns decides. An element setting
    /// both dropDownName and value, for example, is judged by the drop-down alone, so reordering
    /// the blocks changes results.
    /// </summary>
    internal override async Task<bool> EvaluateAsync( IParameterSetContainerParameterDependenciesFacade device )
    {
      if( Active.IsNotNullOrEmpty() )
      {
        // If the referenced data point cannot be found, the active check is skipped and evaluation
        // continues with the next attribute.
        var isActive = await GetPropertyAsync<IDataPoint>( device ).ConfigureAwait( false );
        if( isActive != null )
          return isActive.Active == Convert.ToBoolean( Active, CultureInfo.InvariantCulture );
      }

      // Gateway checks compare a property of the parent gateway device instead of this device's
      // parameter. They always return from inside this block: false when there is no gateway, or
      // when none of value, valueLt or valueGtEq is set.
      if( GatewayHandleName.IsNotNullOrEmpty() )
      {
        var gatewayDevice = await device.GetGatewayParentAsync().ConfigureAwait( false );
        if( gatewayDevice != null )
        {
          var name = "";
          // An unrecognised handle name leaves name as the empty string, which never equals a
          // non-empty expected value.
          switch( GatewayHandleName )
          {
            case "Communication.Firmware":
              name = ( await gatewayDevice.GetPropertiesAsync().ConfigureAwait( false ) ).Get<IProperty>( "Firmware" ).Value.ToString();
              break;

            case "TypeId":
              name = ( await gatewayDevice.TypeId.GetInfoAsync().ConfigureAwait( false ) ).GetDeviceProductName();
              break;
          }

          if( Value.IsNotNullOrEmpty() )
            return name == Value;
          // With compareType "version", firmware "4.2" against valueLt "4.10" is true, because
          // Version compares 2 with 10 per component. An ordinal comparison would put "4.2" after
          // "4.10" and return false.
          if( ValueLt.IsNotNullOrEmpty() )
            return EvaluateValueLt( name );
          if( ValueGtEq.IsNotNullOrEmpty() )
            return EvaluateValueGtEq( name );
        }

        return false;
      }

      if( DropDownName.IsNotNullOrEmpty() )
        return await EvaluateDropDownNameAsync( device, DropDownName ).ConfigureAwait( false );
      if( DropDownNameNot.IsNotNullOrEmpty() )
        return !await EvaluateDropDownNameAsync( device, DropDownNameNot ).ConfigureAwait( false );

      // The drop-down item is found by name pattern rather than exact name, and a missing match
      // throws instead of returning false. A match counts when the item's ValueMember equals the
      // property's current value as text.
      if( DropDownNamePattern.IsNotNullOrEmpty() )
      {
        var          property = await GetPropertyAsync<IProperty>( device ).ConfigureAwait( false );
        IDropDownListItem ddlItem = property.DropDownList.GetItemByNamePattern( DropDownNamePattern );
        if( ddlItem == null )
          throw new ArgumentException( $"DropDownNamePattern '{DropDownNamePattern}' not found" );
        return ddlItem.ValueMember == property.Value.ToString();
      }

      // The tag expression is evaluated synchronously against the device and its result returned
      // unchanged.
      if( TagExpression.IsNotNullOrEmpty() )
      {
        var tagExpression = new TagExpression { Expression = TagExpression };
        return tagExpression.Evaluate( device );
      }

      // True when the property's current value, as text, is not among the values of the named
      // drop-down list fetched from the device. An unknown list name throws.
      if( OutOfDropDownRange.IsNotNullOrEmpty() )
      {
        var dropDownList = await device.GetDropDownListAsync( OutOfDropDownRange ).ConfigureAwait( false );
        if( dropDownList == null)
          throw new ArgumentException( $"OutOfDropDownRange '{OutOfDropDownRange}' not found" );
        var          property = await GetPropertyAsync<IProperty>( device ).ConfigureAwait(false);
        return !dropDownList.ContainsValue( property.Value.ToString() );
      }

      // A value rendered as "NaN" counts as out of range before any conversion. Otherwise, with
      // MinValue 0 and MaxValue 100, a value of 150 or -1 gives true and 100 gives false.
      if( OutOfMinMax )
      {
        var property = await GetPropertyAsync<IProperty>( device ).ConfigureAwait( false );
        if( property.Value.ToString() == "NaN" )
          return true;
        var value = property.Value.ToFloat();
        return value < property.MinValue || value > property.MaxValue;
      }

      // valueIsEmpty="true" with no value passes the empty string, so the test becomes whether the
      // compared text equals "".
      if( Value.IsNotNullOrEmpty() || ValueIsEmpty == "true" )
        return await EvaluateValueAsync( device, Value ).ConfigureAwait( false );

      if( ValueGt.IsNotNullOrEmpty() )
      {
        // Each ordered comparison is skipped, not failed, when the property is missing, so later
        // attributes can still decide.
        var isGt = await GetPropertyAsync<IProperty>( device ).ConfigureAwait( false );
        if( isGt != null )
          return EvaluateValueGt( isGt.Value.ToString() );
      }

      if( ValueGtEq.IsNotNullOrEmpty() )
      {
        var isGtEq = await GetPropertyAsync<IProperty>( device ).ConfigureAwait( false );
        if( isGtEq != null )
          return EvaluateValueGtEq( isGtEq.Value.ToString() );
      }
      if( ValueLt.IsNotNullOrEmpty() )
      {
        var isLt = await GetPropertyAsync<IProperty>( device ).ConfigureAwait( false );
        if( isLt != null )
          return EvaluateValueLt( isLt.Value.ToString() );
      }
      if( ValueLtEq.IsNotNullOrEmpty() )
      {
        var isLtEq = await GetPropertyAsync<IProperty>( device ).ConfigureAwait( false );
        if( isLtEq != null )
          return EvaluateValueLtEq( isLtEq.Value.ToString() );
      }

      // Mirrors the value check above and inverts its outcome. valueNotIsEmpty="true" with no
      // valueNot is true when the compared text is not empty.
      if( ValueNot.IsNotNullOrEmpty() || ValueNotIsEmpty == "true" )
        return !await EvaluateValueAsync( device, ValueNot ).ConfigureAwait( false );

      // A visible check that cannot find its item falls through to the default of true.
      if( Visible.IsNotNullOrEmpty() )
      {
        var isVisible = await GetPropertyAsync<IParameterSetItem>( device ).ConfigureAwait( false );
        if( isVisible != null )
          return isVisible.Visible == Convert.ToBoolean( Visible, CultureInfo.InvariantCulture );
      }
      // Reached when no attribute is set, or when every matching check found no item to compare.
      return true;
    }

    /// <summary>
    /// Yields exactly one name, using the same precedence as GetReferencedName, so the name
    /// reported for indexing is the parameter this condition reads.
    /// </summary>
    internal override IEnumerable<string> GetReferencedNames()
    {
      if( Name.IsNotNullOrEmpty() )
        yield return Name;
      else if( HandleName.IsNotNullOrEmpty() )
        yield return HandleName;
      else
        yield return Item.Name;
    }

    /// <summary>
    /// Shared by dropDownName and dropDownNameNot. An unknown item name throws ArgumentException
    /// rather than counting as a mismatch.
    /// </summary>
    private async Task<bool> EvaluateDropDownNameAsync( IParameterSetContainerParameterDependenciesFacade device, string dropDownName )
    {
      var          property = await GetPropertyAsync<IProperty>( device ).ConfigureAwait( false );
      IDropDownListItem ddlItem = property.DropDownList.GetItemByName( dropDownName );
      if( ddlItem == null )
        throw new ArgumentException( $"DropDownName '{dropDownName}' not found" );
      return ddlItem.ValueMember == property.Value.ToString();
    }

    /// <summary>
    /// "true" and "false" are matched as booleans against the property; any other text by exact
    /// string equality. When no property exists, a handle item or a set handleName falls back to a
    /// handle value, and only the device interface handle yields non-empty text. In all other cases
    /// the missing property throws.
    /// </summary>
    private async Task<bool> EvaluateValueAsync( IParameterSetContainerParameterDependenciesFacade device, string value )
    {
      var property = await GetPropertyAsync<IProperty>( device ).ConfigureAwait( false );
      if( property != null)
      {
        switch( value )
        {
          case "true":
            return property.Value.ToBool();
          case "false":
            return !property.Value.ToBool();
        }

        return value == property.Value.ToString();
      }
      if( Item is IParameterDependencyHandleItem || HandleName.IsNotNullOrEmpty() )
      {
        var handleValue = HandleName.IsNotNullOrEmpty()
          ? await ParameterDependencyItemBase.GetHandleValueAsync( device, HandleName ).ConfigureAwait( false )
          : await Item.GetHandleValueAsync( device ).ConfigureAwait( false );
        return value == handleValue;
      }
      throw new ArgumentException( $"Property '{GetReferencedName()}' not found" );
    }

    /// <summary>
    /// With compareType "numeric", "10" is greater than "9". With the ordinal default it is not,
    /// because '1' sorts before '9'.
    /// </summary>
    private bool EvaluateValueGt( string value )
    {
      switch( CompareType )
      {
        case "numeric":
          return Convert.ToDouble( value, CultureInfo.InvariantCulture ) > Convert.ToDouble( ValueGt, CultureInfo.InvariantCulture );
        default:
          return string.Compare( value, ValueGt, StringComparison.Ordinal ) > 0;
      }
    }

    /// <summary>
    /// Unlike the less-than checks, there is no version branch here, so a "version" compareType
    /// compares ordinally.
    /// </summary>
    private bool EvaluateValueGtEq( string value )
    {
      switch( CompareType )
      {
        case "numeric":
          return Convert.ToDouble( value, CultureInfo.InvariantCulture ) >= Convert.ToDouble( ValueGtEq, CultureInfo.InvariantCulture );
        default:
          return string.Compare( value, ValueGtEq, StringComparison.Ordinal ) >= 0;
      }
    }

    /// <summary>
    /// Both sides must parse as the chosen type or the conversion throws: numeric text through
    /// invariant double conversion, version text as two to four dot-separated numbers.
    /// </summary>
    private bool EvaluateValueLt( string value )
    {
      switch( CompareType )
      {
        case "numeric":
          return Convert.ToDouble( value, CultureInfo.InvariantCulture ) < Convert.ToDouble( ValueLt, CultureInfo.InvariantCulture );
        case "version":
          return new Version( value ) < new Version( ValueLt );
        default:
          return string.Compare( value, ValueLt, StringComparison.Ordinal ) < 0;
      }
    }

    /// <summary>
    /// Same rules as EvaluateValueLt, with equality included.
    /// </summary>
    private bool EvaluateValueLtEq( string value )
    {
      switch( CompareType )
      {
        case "numeric":
          return Convert.ToDouble( value, CultureInfo.InvariantCulture ) <= Convert.ToDouble( ValueLtEq, CultureInfo.InvariantCulture );
        case "version":
          return new Version( value ) <= new Version( ValueLtEq );
        default:
          return string.Compare( value, ValueLtEq, StringComparison.Ordinal ) <= 0;
      }
    }

    /// <summary>
    /// Fetches the parameter named by GetReferencedName from the device, as type T.
    /// </summary>
    private async Task<T> GetPropertyAsync<T>( IParameterSetContainerParameterDependenciesFacade device )
      where T : class
    {
      return await device.GetParameterSetItemAsync<T>( GetReferencedName() ).ConfigureAwait( false );
    }

    /// <summary>
    /// Name wins over HandleName, which wins over the owning item's own name, so a condition with
    /// neither attribute tests its own parameter.
    /// </summary>
    private string GetReferencedName()
    {
      if( Name.IsNotNullOrEmpty() )
        return Name;
      if( HandleName.IsNotNullOrEmpty() )
        return HandleName;
      return Item.Name;
    }
  }
  #endregion
}
