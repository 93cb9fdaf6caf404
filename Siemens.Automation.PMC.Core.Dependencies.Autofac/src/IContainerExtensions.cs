/*
 * Resolve helpers that wrap each argument as a TypedParameter matched by its runtime type, so a
 * constructor parameter of exactly that type receives it. A null argument cannot be wrapped,
 * because GetType needs an instance.
 */
using System.Linq;
using Autofac;

namespace Siemens.Automation.PMC.Core.Dependencies.Autofac
{
    public static class IContainerExtensions
    {
        public static T ResolveTyped<T>(this IContainer container, object serviceKey, params object[] parameter) => container.Resolve<T>(parameter.Select(p => new TypedParameter(p.GetType(), p)));
        public static T ResolveKeyedTyped<T>(this IContainer container, object serviceKey, params object[] parameter) => container.ResolveKeyed<T>(serviceKey, parameter.Select(p => new TypedParameter(p.GetType(), p)));

    }
}
