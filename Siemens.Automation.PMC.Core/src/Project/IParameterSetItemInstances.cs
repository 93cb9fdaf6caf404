/*
 * Finds items of one container, filtered by a type T that must be a class. GetAllItems and
 * GetRootItems return sequences. The single-item lookups go by name, compare id, uniform name,
 * mnemonic or source id, and only the uniform-name lookup is asynchronous.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IParameterSetItemInstances
    {
        IParameterSetContainer Container { get; }
        IEnumerable<T> GetAllItems<T>() where T : class;
        IEnumerable<T> GetRootItems<T>() where T : class;
        T Get<T>(string name) where T : class;
        T GetByCompareId<T>(string compareId) where T : class;
        Task<T> GetByUniformNameAsync<T>(string name) where T : class;
        T GetByMnemonic<T>(string mnemonic) where T : class;
        T GetBySourceId<T>(int sourceId) where T : class;
    }
}
