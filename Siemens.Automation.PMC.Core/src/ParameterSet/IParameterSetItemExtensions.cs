/*
 * Walks the parameter-set item tree and decides which items count as supported and visible. The
 * async traversal methods take a predicate, keep only the children it accepts and recurse into
 * those, so a rejected item hides its whole subtree. The Supported and Visible variants pass
 * IsSupportedAsync or IsVisibleAsync as that predicate. IsVisibleAsync adds the item's own Hidden
 * and Visible flags on top of IsSupportedAsync. IsSupportedAsync checks, in a fixed order,
 * services from the item's container, firmware and version mappings, a gateway parent's mapping
 * and tags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public static class IParameterSetItemExtensions
  {
    /// <summary>
    /// Returns null when the wrapped Item is not a T, because it uses an as-cast.
    /// </summary>
    public static T GetItem<T>(this IParameterSetItem item) where T : class
    {
      return item.Item as T;
    }

    /// <summary>
    /// Follows Parent links upward until one is null; an item without a parent is its own root.
    /// </summary>
    public static IParameterSetItem GetRoot(this IParameterSetItem item)
    {
      var rootItem = item;
      while (rootItem.Parent != null)
        rootItem = rootItem.Parent;
      return rootItem;
    }

    /// <summary>
    /// Unlike GetDescendantsAsync, the item itself is tested first: if the predicate rejects it,
    /// the result is empty even when descendants would pass. Items are added depth-first, each
    /// child before its own descendants.
    /// </summary>
    public static async Task<IEnumerable<T>> GetSelfAndDescendantsAsync<T>(this IParameterSetItem item, Func<IParameterSetItem, Task<bool>> predicate) where T : class
    {
      var items = new List<T>();
      if (await predicate(item).ConfigureAwait(false))
      {
        if (item is T tmp)
          items.Add(tmp);

        var childItems = await item.WhereAsync(predicate).ConfigureAwait(false);
        foreach (var childItem in childItems)
        {
          if (childItem is T childItemOfT)
            items.Add(childItemOfT);
          var descendants = await GetDescendantsAsync<T>(childItem, predicate).ConfigureAwait(false);
          foreach (var descendant in descendants)
            items.Add(descendant);
        }
      }
      return items;
    }

    /// <summary>
    /// Lazily yields a depth-first, pre-order walk with no filtering: each child of type T comes
    /// before its descendants, and children of other types are still descended into.
    /// </summary>
    public static IEnumerable<T> GetDescendants<T>(this IParameterSetItem item) where T : class
    {
      foreach (var childItem in item)
      {
        if (childItem is T tmp)
          yield return tmp;
        foreach (var descendant in childItem.GetDescendants<T>())
          yield return descendant;
      }
    }

    /// <summary>
    /// Each level is filtered by the predicate before recursing, so children of a rejected item are
    /// never visited. Accepted items that are not T are left out of the result, but their accepted
    /// children are still searched.
    /// </summary>
    public static async Task<IEnumerable<T>> GetDescendantsAsync<T>(this IParameterSetItem item, Func<IParameterSetItem, Task<bool>> predicate) where T : class
    {
      var items = new List<T>();
      var childItems = await item.WhereAsync(predicate).ConfigureAwait(false);
      foreach (var childItem in childItems)
      {
        if (childItem is T tmp)
          items.Add(tmp);
        var descendants = await GetDescendantsAsync<T>(childItem, predicate).ConfigureAwait(false);
        foreach (var descendant in descendants)
          items.Add(descendant);
      }
      return items;
    }

    public static async Task<IEnumerable<T>> GetSupportedDescendantsAsync<T>(this IParameterSetItem item) where T : class
    {
      return await GetDescendantsAsync<T>(item, async x => await x.IsSupportedAsync().ConfigureAwait(false)).ConfigureAwait(false);
    }

    public static async Task<IEnumerable<T>> GetSupportedSelfAndDescendantsAsync<T>(this IParameterSetItem item) where T : class
    {
      return await GetSelfAndDescendantsAsync<T>(item, async x => await x.IsSupportedAsync().ConfigureAwait(false));
    }

    /// <summary>
    /// Only direct children are returned; there is no recursion here.
    /// </summary>
    public static async Task<IEnumerable<T>> GetVisibleChildrenAsync<T>(this IParameterSetItem item) where T : class
    {
      var childItems = await item.WhereAsync(async x => await x.IsVisibleAsync().ConfigureAwait(false)).ConfigureAwait(false);
      return childItems.Where(i => i is T).Cast<T>();
    }

    public static async Task<IEnumerable<T>> GetVisibleSelfAndDescendantsAsync<T>(this IParameterSetItem item) where T : class
    {
      return await GetSelfAndDescendantsAsync<T>(item, async x => await x.IsVisibleAsync().ConfigureAwait(false));
    }

    public static async Task<IEnumerable<T>> GetVisibleDescendantsAsync<T>(this IParameterSetItem item) where T : class
    {
      return await GetDescendantsAsync<T>(item, async x => await x.IsVisibleAsync().ConfigureAwait(false)).ConfigureAwait(false);
    }

    public static async Task<bool> IsSupportedAsync(this IParameterSetItem item)
    {
      // A null item counts as unsupported.
      if (item == null)
        return false;
      var container = item.Instances.Container;
      var deviceSpecificDataPointSupport = container.GetService<IDeviceSpecificDataPointSupport>();
      // A device-specific answer, when it gives one, decides alone; a null answer falls through to
      // the generic checks below.
      if (deviceSpecificDataPointSupport != null)
      {
        var value = await deviceSpecificDataPointSupport.IsSupportedAsync(item).ConfigureAwait(false);
        if (value != null)
          return value.Value;
      }
      var channel = item as IChannel;
      // Only channels with a non-empty connection type list are checked; for non-channels the
      // null-conditional makes the comparison false. A channel is rejected when the current
      // connection type is known and not in its list.
      if (channel?.SupportedConnectionTypes.Count > 0)
      {
        var deviceSpecificDataPoints = container.GetService<IDeviceSpecificDataPoints>();
        if (deviceSpecificDataPoints != null)
        {
          var connectionType = await deviceSpecificDataPoints.GetConnectionTypeAsync().ConfigureAwait(false);
          if (connectionType != null)
          {
            if (!channel.SupportedConnectionTypes.Contains(connectionType.Value.ToInt()))
              return false;
          }
        }
      }
      var version = await container.GetVersionAsync().ConfigureAwait(false);
      // An empty SupportedFirmware list accepts any firmware version.
      if ((item.SupportedFirmware.Count > 0) && !item.SupportedFirmware.Contains(version))
        return false;
      var parameterSet = await container.GetParameterSetAsync().ConfigureAwait(false);
      if (parameterSet?.VersionMapping?.Count > 0)
      {
        // The first data set version derived from the item's firmware list is checked against the
        // device version. It is also checked against the component version when a component
        // mapping exists, and against the gateway parent's version when the gateway's own
        // parameter set has a mapping.
        var firstDataSetVersion = parameterSet.VersionMapping.GetFirstDataSetVersion(item.SupportedFirmware);
        if (!parameterSet.VersionMapping.IsCompatible(version, firstDataSetVersion))
          return false;
        if (parameterSet.ComponentVersionMapping?.Count > 0)
        {
          var componentVersion = await container.GetComponentVersionAsync().ConfigureAwait(false);
          if (!parameterSet.ComponentVersionMapping.IsCompatible(componentVersion, firstDataSetVersion))
            return false;
        }
        if (container is IDevice device)
        {
          var links = await device.GetLinksAsync().ConfigureAwait(false);
          var gatewayDevice = await links.GetGatewayParentAsync().ConfigureAwait(false);
          if (gatewayDevice != null)
          {
            // From here on, parameterSet and version refer to the gateway, not to the item's
            // container.
            parameterSet = await (gatewayDevice as IParameterSetContainer).GetParameterSetAsync().ConfigureAwait(false);
            if (parameterSet?.VersionMapping?.Count > 0)
            {
              version = await gatewayDevice.GetVersionAsync().ConfigureAwait(false);
              if (!parameterSet.VersionMapping.IsCompatible(version, firstDataSetVersion))
                return false;
            }
          }
        }
      }
      // A non-empty tag expression takes precedence over the plain tag list; with neither, the
      // item is supported.
      if (item.TagExpression?.IsNotEmpty ?? false)
        return item.TagExpression.Evaluate(container.Tags);
      // A single shared tag is enough.
      if (item.Tags?.Length > 0)
        return container.Tags.ContainsAny(item.Tags);
      return true;
    }

    public static async Task<bool> IsVisibleAsync(this IParameterSetItem item)
    {
      if (item == null)
        return false;
      // An item must be both not Hidden and Visible before the support checks run.
      if (item.Hidden)
        return false;
      if (!item.Visible)
        return false;
      return await item.IsSupportedAsync().ConfigureAwait(false);
    }
  }
}
