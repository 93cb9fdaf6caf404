/*
 * Makes names unique by appending _2, _3 and so on until the result is free. It checks either the
 * keys of a dictionary or the names of parameter set items. Neither factory records the names it
 * returns, so callers must add each new name before asking again.
 */
using System.Collections.Generic;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
  /// <summary>
  /// Definiert eine Factory für neue Namen.
  /// </summary>
  internal static class NameFactory
  {
    /// <summary>
    /// Erzeuge eine neue <see cref="INameFactory"/>.
    /// </summary>
    internal static INameFactory Create<T>(IDictionary<string, T> dictionary)
    {
      return new NameFactoryDictionary<T>(dictionary);
    }

    /// <summary>
    /// Erzeuge eine neue <see cref="INameFactory"/>.
    /// </summary>
    internal static INameFactory Create(IEnumerable<IParameterSetItem> items, bool isIgnoreCase = false)
    {
      return new NameFactoryParameterSetItemInstances(items, isIgnoreCase);
    }
  }

  /// <summary>
  /// Ein Dictionary als INameFactory
  /// </summary>
  internal class NameFactoryDictionary<T> : INameFactory
  {
    private readonly IDictionary<string, T> _dictionary;

    public NameFactoryDictionary(IDictionary<string, T> dictionary)
    {
      _dictionary = dictionary;
    }

    string INameFactory.MakeUnique(string name)
    {
      if (_dictionary.ContainsKey(name) == false)
      {
        return name;
      }

      string unique;
      var num = 2;
      do
      {
        // With Motor and Motor_2 taken, this returns Motor_3. Lookups use the dictionary's own
        // comparer and see keys added later, because the dictionary is held by reference.
        unique = $"{name}_{num++}";
      } while (_dictionary.ContainsKey(unique));
      return unique;
    }
  }

  /// <summary>
  /// Aller Namen als INameFactory
  /// </summary>
  internal class NameFactoryParameterSetItemInstances : INameFactory
  {
    private readonly HashSet<string> _items;

    public NameFactoryParameterSetItemInstances(IEnumerable<IParameterSetItem> items, bool isIgnoreCase)
    {
      var comparer = isIgnoreCase ? System.StringComparer.OrdinalIgnoreCase : System.StringComparer.Ordinal;
      // Names are copied into the set only here, so items added afterwards are not seen. With
      // isIgnoreCase set, motor and Motor collide.
      _items = items.ToHashSetSafe(x => x.Name, comparer);
    }

    string INameFactory.MakeUnique(string name)
    {
      if (_items.Contains(name) == false)
      {
        return name;
      }

      string unique;
      var num = 2;
      do
      {
        unique = $"{name}_{num++}";
      } while (_items.Contains(unique));
      return unique;
    }
  }
}
