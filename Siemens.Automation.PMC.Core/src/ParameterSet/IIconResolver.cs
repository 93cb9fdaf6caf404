/*
 * Maps an icon name to a resolved name, or loads its SVG as an XML document.
 */
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet {
  public interface IIconResolver {
    string ResolveName(string iconName);
    Task<XDocument> ResolveRawSvgAsync(string iconName);
  }
}
