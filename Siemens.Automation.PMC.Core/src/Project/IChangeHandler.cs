/*
 * Records value changes. Add takes the changed item value with its old and new objects, and Begin
 * returns a handle that is disposed asynchronously.
 */
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IChangeHandler
    {
        IAsyncDisposable Begin();
        void Add(IParameterSetItemValue itemValue, object oldValue, object newValue);
    }
}
