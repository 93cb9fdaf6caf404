/*
 * A widget item with a settable column span, a read-only minimum span, template names and a
 * settable TypeId. Its settings travel as name/value string pairs: GetProperties reads them
 * synchronously and SetPropertiesAsync applies them asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public interface IWidget: IParameterSetItem
    {
        ColSpan ColSpan { get; set; }
        ColSpan MinColSpan { get; }
        string Icon { get; }
        string TemplateName { get; }
        string TemplateInstanceName { get; }
        TypeId TypeId { get; set; }

        Task InitAsync();
        IEnumerable<(string Name, string Value)> GetProperties();
        Task SetPropertiesAsync(IEnumerable<(string Name, string Value)> properties);
    }
}
