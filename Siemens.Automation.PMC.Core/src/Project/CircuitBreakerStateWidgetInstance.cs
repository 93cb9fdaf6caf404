/*
 * Instance of a circuit breaker state widget; it adds no behaviour of its own and passes the
 * instances collection and widget definition to RefWidgetInstance.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Newtonsoft.Json;
using NodaTime;

namespace Siemens.Automation.PMC.Core.Project
{
    public class CircuitBreakerStateWidgetInstance : RefWidgetInstance
    {
        public CircuitBreakerStateWidgetInstance(IParameterSetItemInstances instances, CircuitBreakerStateWidget item)
            : base(instances, item)
        {
        }
    }
}
