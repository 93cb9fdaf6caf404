/*
 * Returns the computed data point action registered for a type id and data point name, looked up
 * in a keyed store by that pair.
 */
using System;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com
{
    public class ComputedDataPointActionFactory : IComputedDataPointActionFactory
    {
        private readonly IKeyed<Tuple<TypeId, string>, IComputedDataPointAction> _computedDataPointImplFactory        ;
        public ComputedDataPointActionFactory(IKeyed<Tuple<TypeId, string>, IComputedDataPointAction> computedDataPointImplFactory)
        {
            _computedDataPointImplFactory = computedDataPointImplFactory;
        }

        IComputedDataPointAction IComputedDataPointActionFactory.Create(TypeId typeId, string computedDataPointName)
        {
            // Uses GetValue, not TryGetValue, so the result for an unknown pair depends on the
            // IKeyed implementation.
            return _computedDataPointImplFactory.GetValue(new Tuple<TypeId, string>(typeId, computedDataPointName));
        }
    }
}
