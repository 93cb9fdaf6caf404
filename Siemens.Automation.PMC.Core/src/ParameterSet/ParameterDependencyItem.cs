/*
 * Builds the full set of dependencies for one parameter from its XML element and evaluates them
 * together. The constructor creates each kind of sub-dependency from a child element in the
 * dependencies namespace. It then registers every name those dependencies read via AddReferences.
 * EvaluateAsync first runs the inherited tag evaluations, then each sub-dependency in a fixed
 * order, and reports visibility and support changes through the list passed in.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  #region Type

  internal class ParameterDependencyItem : ParameterDependencyItemBase
  {
    #region Construction

    internal ParameterDependencyItem( ParameterDependencies parameterDependencies, string namePattern, string name, XElement element )
      : base( parameterDependencies, namePattern, name, element )
    {
      // The short local holds the XML namespace that every child element name is combined with.
      var _ = global::Siemens.Automation.PMC.Core.ParameterSet.ParameterDependencies.Namespace;
      Active = ParameterDependencyActive.Create( this, element.GetElement( _ + "Active" ) );
      CanSend = ParameterDependencyCanSend.Create( this, element.GetElement( _ + "CanSend" ) );
      MaxValue = ParameterDependencyMaxValue.Create( this, element.GetElement( _ + "MaxValue" ) );
      MinMaxValue = ParameterDependencyMinMaxValue.Create( this, element.GetElement( _ + "MinMaxValue" ) );
      // Every Value child is kept, in document order, so several value rules can apply to one
      // parameter.
      Values = ParameterDependencyValue.Create( this, element.GetElements( _ + "Value" ) ).ToArray();
      ValueAssurance = ParameterDependencyValueAssurance.Create( this, element.GetElement( _ + "ValueAssurance" ) );
      ValueBitMask = ParameterDependencyValueBitMask.Create( this, element.GetElement( _ + "ValueBitMask" ) );
      Visible = ParameterDependencyVisible.Create( this, element.GetElement( _ + "Visible" ) );
      Supported = ParameterDependencySupported.Create( this, element.GetElement( _ + "Supported" ) );
      Readonly = ParameterDependencyReadonly.Create( this, element.GetElement( _ + "Readonly" ) );
      // Must run after all sub-dependencies are assigned, because it reads them through
      // GetReferencedNames. Any still unset would be missing from the registration.
      AddReferences();
    }

    #endregion

    #region Public Methods

    public override async Task EvaluateAsync( IParameterSetContainerParameterDependenciesFacade device, List<string> changedProperties )
    {
      // Tags, read-only tags and tag groups are evaluated before the item's own rules.
      await base.EvaluateAsync( device, changedProperties ).ConfigureAwait( false );
      // Missing child elements can leave these properties null; MaxValue and MinMaxValue, for
      // instance, are null when their element is absent. Hence the null check before each call.
      if( Active != null )
        await Active.EvaluateAsync( device ).ConfigureAwait( false );

      if( CanSend != null )
        await CanSend.EvaluateAsync( device ).ConfigureAwait( false );

      if( MaxValue != null )
        await MaxValue.EvaluateAsync( device ).ConfigureAwait( false );

      if( MinMaxValue != null )
        await MinMaxValue.EvaluateAsync( device ).ConfigureAwait( false );

      // Value rules run one after another in document order, each awaited before the next starts.
      foreach( var value in Values )
        await value.EvaluateAsync( device ).ConfigureAwait( false );

      if( ValueAssurance != null )
        await ValueAssurance.EvaluateAsync( device ).ConfigureAwait( false );

      if( ValueBitMask != null )
        await ValueBitMask.EvaluateAsync( device ).ConfigureAwait( false );

      // Only Visible and Supported report back. When either returns true, the item's name is
      // added, twice if both do. The list may be null, in which case the results are discarded.
      if( Visible != null && await Visible.EvaluateAsync( device ).ConfigureAwait( false ) )
        changedProperties?.Add( Name );

      if( Supported != null && await Supported.EvaluateAsync( device ).ConfigureAwait( false ) )
        changedProperties?.Add( Name );

      if( Readonly != null )
        await Readonly.EvaluateAsync( device ).ConfigureAwait( false );
    }

    #endregion

    #region Internal Properties

    internal ParameterDependencyActive Active { get; set; }

    internal ParameterDependencyCanSend CanSend { get; set; }

    internal ParameterDependencyMaxValue MaxValue { get; set; }

    internal ParameterDependencyMinMaxValue MinMaxValue { get; set; }

    internal ParameterDependencyValue[] Values { get; set; }

    internal ParameterDependencyValueAssurance ValueAssurance { get; set; }

    internal ParameterDependencyValueBitMask ValueBitMask { get; set; }

    internal ParameterDependencyVisible Visible { get; set; }

    internal ParameterDependencySupported Supported { get; set; }

    internal ParameterDependencyReadonly Readonly { get; set; }
    #endregion

    #region Protected Methods

    /// <summary>
    /// Registers this item under the given name in the owning dependency collection.
    /// </summary>
    protected override void AddReferences( string name )
    {
      ParameterDependencies.AddReference( name, this );
    }

    /// <summary>
    /// Yields the item's own name first, then each sub-dependency's names in the same order as
    /// evaluation. Duplicates are left in because the caller removes them.
    /// </summary>
    protected override IEnumerable<string> GetReferencedNames()
    {
      yield return Name;

      if( Active != null )
        foreach( var name in Active.GetReferencedNames() )
          yield return name;

      if( CanSend != null )
        foreach( var name in CanSend.GetReferencedNames() )
          yield return name;

      if( MaxValue != null )
        foreach( var name in MaxValue.GetReferencedNames() )
          yield return name;

      if( MinMaxValue != null )
        foreach( var name in MinMaxValue.GetReferencedNames() )
          yield return name;

      foreach( var value in Values )
        foreach( var name in value.GetReferencedNames() )
          yield return name;

      if( ValueAssurance != null )
        foreach( var name in ValueAssurance.GetReferencedNames() )
          yield return name;

      if( ValueBitMask != null )
        foreach( var name in ValueBitMask.GetReferencedNames() )
          yield return name;

      if( Visible != null )
        foreach( var name in Visible.GetReferencedNames() )
          yield return name;

      if( Supported != null )
        foreach( var name in Supported.GetReferencedNames() )
          yield return name;

      if( Readonly != null )
        foreach( string name in Readonly.GetReferencedNames() )
          yield return name;
    }
    #endregion
  }
  #endregion
}
