/*
 * Supplies the part shared by every dependency item: its name, name pattern and owning collection,
 * the tag rules read from Tag, TagReadOnly and TagGroup child elements, and a per-item stack of
 * context strings. Derived items extend EvaluateAsync and supply their own referenced names and
 * registration. AddReferences here gathers names from both the tag rules and the derived item
 * before registering each one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using static Siemens.Automation.PMC.Core.Project.Tags;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  #region Type

  [System.Diagnostics.DebuggerDisplay( "{" + nameof(Name) + "}" )]
  internal abstract class ParameterDependencyItemBase : IParameterDependencyItem
  {
    #region Construction

    protected ParameterDependencyItemBase( ParameterDependencies parameterDependencies, string namePattern, string name, XElement element )
    {
      ParameterDependencies = parameterDependencies;
      NamePattern = namePattern;
      Name = name;

      var _ = global::Siemens.Automation.PMC.Core.ParameterSet.ParameterDependencies.Namespace;
      // The tag arrays are filled in the base constructor, so they exist before a derived
      // constructor body calls AddReferences.
      Tags = element.GetElements( _ + "Tag" ).Select( x => new ParameterDependencyTag( this, TagsType.Tags, x ) ).ToArray();
      TagsReadOnly = element.GetElements( _ + "TagReadOnly" ).Select( x => new ParameterDependencyTag( this, TagsType.ReadOnlyTags, x ) ).ToArray();
      TagGroups = element.GetElements( _ + "TagGroup" ).Select( x => new ParameterDependencyTagGroup( this, x ) ).ToArray();
    }
    #endregion

    #region Implementation of IParameterDependencyItem

    public IParameterDependenciesInternal ParameterDependencies { get; private set; }

    public string Name { get; set; }

    public string NamePattern { get; set; }

    #region Public Methods

    /// <summary>
    /// Runs plain tags, then read-only tags, then tag groups, each awaited in turn.
    /// changedProperties is not used at this level.
    /// </summary>
    public virtual async Task EvaluateAsync( IParameterSetContainerParameterDependenciesFacade device, List<string> changedProperties )
    {
      foreach( var item in Tags )
        await item.EvaluateAsync( device ).ConfigureAwait( false );

      foreach( var item in TagsReadOnly )
        await item.EvaluateAsync( device ).ConfigureAwait( false );

      foreach( var item in TagGroups )
        await item.EvaluateAsync( device ).ConfigureAwait( false );
    }

    /// <summary>
    /// Returns the most recently pushed context, or the empty string when nothing has been pushed.
    /// </summary>
    string IParameterDependencyItem.GetContext()
    {
      return _contextStack != null && _contextStack.Count > 0 ? _contextStack.Peek() : "";
    }

    /// <summary>
    /// Does nothing before the first push. After that, every pop must match a push, since popping
    /// an empty Stack throws InvalidOperationException.
    /// </summary>
    void IParameterDependencyItem.PopContext()
    {
      _contextStack?.Pop();
    }

    void IParameterDependencyItem.PushContext( string value )
    {
      if( _contextStack == null )
        _contextStack = new Stack<string>();
      _contextStack.Push( value );
    }

    public Task<string> GetHandleValueAsync( IParameterSetContainerParameterDependenciesFacade device ) => GetHandleValueAsync( device, Name );

    /// <summary>
    /// Only "Handle.Communication.DeviceInterface" is resolved, to the device interface id as
    /// storage text; every other name gives the empty string.
    /// </summary>
    internal static async Task<string> GetHandleValueAsync( IParameterSetContainerParameterDependenciesFacade device, string name )
    {
      switch( name )
      {
        case "Handle.Communication.DeviceInterface":
          var com = await device.GetComInterfaceAsync().ConfigureAwait( false );
          return com.DeviceInterfaceId.ToStorageString() ?? "";
        default:
          return "";
      }
    }
    #endregion
    #endregion

    #region Protected Methods

    protected void AddReferences()
    {
      // Names from each tag collection are deduplicated separately, then once more over the
      // combined list, so each name is registered once however many rules mention it.
      var names = new List<string>( 64 );
      names.AddRange( Tags.SelectMany( x => x.GetReferencedNames() ).Distinct() );
      names.AddRange( TagsReadOnly.SelectMany( x => x.GetReferencedNames() ).Distinct() );
      names.AddRange( TagGroups.SelectMany( x => x.GetReferencedNames() ).Distinct() );
      names.AddRange( GetReferencedNames() );
      foreach( var name in names.Distinct() )
        AddReferences( name );
    }

    protected abstract void AddReferences( string name );

    protected abstract IEnumerable<string> GetReferencedNames();
    #endregion

    #region Private Members

    /// <summary>
    /// Created on the first push, so items that never use a context carry no stack.
    /// </summary>
    private Stack<string> _contextStack;

    internal ParameterDependencyTag[] Tags { get; set; }

    internal ParameterDependencyTag[] TagsReadOnly { get; set; }

    internal ParameterDependencyTagGroup[] TagGroups { get; set; }
    #endregion
  }
  #endregion
}
