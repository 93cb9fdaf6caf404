/*
 * Resolves names used in expressions to numbers. Names starting with "v:" refer to variables from
 * the loaded variants; their values are checked in list order, and the first whose IfExpression
 * evaluates true supplies the result. That condition is evaluated with this same provider. Other
 * names, and "v:" names whose conditions all fail, are read from the container property of that
 * name. The variable table is built once, lazily.
 */
#region Using

using Siemens.Automation.PMC.Core.ParameterSet;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

#endregion

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public class Sentron3WLExpressionValueProvider : IExpressionValueProvider
    {
        private readonly IParameterSetContainer _container;

        private readonly Task<Sentron3WLVariants> _variants;

        private readonly object _lock = new object();

        private Dictionary<string, Sentron3WLVariable>? _variables;

        internal Sentron3WLExpressionValueProvider(IParameterSetContainer container, Task<Sentron3WLVariants> variants)
        {
            this._container = container;
            this._variants = variants;
        }

        double IExpressionValueProvider.GetValue(string name)
        {
            if (name.StartsWith("v:"))
            {
                var variable = GetVariable(name);
                foreach (var variableValue in variable.Values)
                {
                    if (System.Convert.ToBoolean(ExpressionEvaluator.Evaluate(variableValue.IfExpression, this)))
                        return variableValue.Content;
                }
            }
            var value = _container.Properties.Get<IProperty>(name).Value.ToDouble();
            return value;
        }

        private Sentron3WLVariable GetVariable(string name)
        {
            lock (_lock)
            {
                if (_variables == null)
                {
                    // Result blocks until the variants task finishes, and the lock stops
                    // concurrent callers from building the dictionary twice. Duplicate variable
                    // names make ToDictionary throw, and an unknown "v:" name makes the indexer
                    // throw KeyNotFoundException.
                    var variants = _variants.Result;
                    _variables = variants.Variables.ToDictionary(x => "v:" + x.Name, x => x);
                }
                return _variables[name];
            }
        }
    }
}
