/*
 * Stands in for a change handler that tracks nothing: Begin returns an empty disposable and added
 * changes are discarded.
 */
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public class ChangeHandlerNullObject : IChangeHandler
    {
        IAsyncDisposable IChangeHandler.Begin() => AsyncDisposable.Empty;

        void IChangeHandler.Add(IParameterSetItemValue itemValue, object oldValue, object newValue) {}        
    }
}
