/*
 * Lets each given conversion type register its services on an Autofac builder through one shared
 * mapper.
 */
using System;
using Autofac;
using Siemens.Automation.PMC.Core.Dependencies.Autofac;

namespace Siemens.Automation.PMC.Storage.Splx.Dependencies.Autofac
{
    public static class ContainerBuilderExtensions
    {
        public static ContainerBuilder AddSplxConversion(this ContainerBuilder builder, params Type[] conversionTypes)
        {
            var mapper = new ContainerBuilderMapper(builder);

            foreach (var type in conversionTypes)
            {
                // Calls the type's public static Register with the mapper; a type without one
                // throws NullReferenceException.
                type.GetMethod("Register").Invoke(null, new object[] {mapper});
            }

            return builder;
        }
    }
}
