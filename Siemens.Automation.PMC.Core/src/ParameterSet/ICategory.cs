/*
 * A category with its uniform names and an icon name.
 */
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Core.ParameterSet {
  public interface ICategory {
    IReadOnlyCollection<string> UniformNames { get; }
    string Icon { get; }
  }
}
