/*
 * Two sources of variable values for ExpressionEvaluator: a fixed name-to-number map built up
 * front, and an adapter that reads a container property by name and converts its value to double.
 * Both implement GetValue explicitly, so it is reachable only through the interface.
 */
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class ExpressionValueProvider : IExpressionValueProvider
    {
        private readonly Dictionary<string, double> _mapping = new Dictionary<string, double>();

        public ExpressionValueProvider(params (string name, double value)[] expressions)
        {
            foreach (var (name, value) in expressions)
            {
                Add(name, value);
            }
        }

        public ExpressionValueProvider Add(string name, double value)
        {
            // Dictionary.Add throws ArgumentException on a repeated name, including repeats passed
            // to the constructor. Returning this allows calls to be chained.
            _mapping.Add(name, value);
            return this;
        }

        double IExpressionValueProvider.GetValue(string name)
        {
            // An unknown name throws KeyNotFoundException.
            return _mapping[name];
        }
    }

    public class ExpressionValueProviderParameterSetContainer : IExpressionValueProvider
    {
        private readonly IParameterSetContainer _container;

        internal ExpressionValueProviderParameterSetContainer(IParameterSetContainer container)
        {
            _container = container;
        }

        double IExpressionValueProvider.GetValue(string name)
        {
            return _container.Properties.Get<IProperty>(name).Value.ToDouble();
        }
    }
}
