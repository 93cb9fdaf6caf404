/*
 * A widget that also carries a settable ObjectId in RefObjectId.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public interface IRefWidget : IWidget
    {
        ObjectId RefObjectId { get; set; }
    }
}
