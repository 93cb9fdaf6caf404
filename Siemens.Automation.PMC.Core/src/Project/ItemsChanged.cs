/*
 * Describes a change to project items. Refresh carries no items, while Added and Removed carry the
 * affected items, and each constructor rejects the other kind.
 */
using System;

namespace Siemens.Automation.PMC.Core.Project
{
  public class ItemsChanged
  {
    public enum Type
    {
      Refresh,
      Added,
      Removed
    }

    private readonly Type _type;

    public bool IsAdded => _type == Type.Added;
    public bool IsRemoved => _type == Type.Removed;

    /// <summary>
    /// Null for Refresh events.
    /// </summary>
    public IProjectItem[] Items { get; }

    public ItemsChanged(Type type)
    {
      if (type != Type.Refresh)
      {
        throw new ArgumentException("Only Type.Refresh allowed without a projectItem", nameof(type));
      }

      _type = type;
    }

    /// <summary>
    /// new ItemsChanged(Type.Added) with no items binds to the other constructor and throws. To get
    /// Added with no items, pass an empty array explicitly.
    /// </summary>
    public ItemsChanged(Type type, params IProjectItem[] projectItems)
    {
      if (type == Type.Refresh)
      {
        throw new ArgumentException("Use ctor without projectItem for Type.Refresh", nameof(type));
      }

      _type = type;
      Items = projectItems;
    }
  }
}
