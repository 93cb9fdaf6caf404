/*
 * Loads and holds what a registered type needs at run time: its registration data, an optional
 * parameter set and optional parameter dependencies. CreateAsync does the loading on a thread-pool
 * task, reading resources from the configure type's assembly when one is set, and the getters
 * return the stored results unchanged.
 */
using System.Threading.Tasks;
using System.Globalization;
using System.Reflection;
using Siemens.Automation.PMC.Core.ParameterSet;
using System;

namespace Siemens.Automation.PMC.Core.Project
{
    /// <summary>
    /// メモリー上のデータに依存します。
    /// </summary>
    internal class TypeIdInfo
    {
        private readonly TypeIdInfoRegistrationData _data;

        private readonly ParameterSet.ParameterSet? _parameterSet;

        private readonly IParameterDependencies _parameterDependencies;

        private TypeIdInfo(TypeIdInfoRegistrationData data, ParameterSet.ParameterSet? parameterSet, IParameterDependencies? parameterDependencies)
        {
            _data = data;
            _parameterSet = parameterSet;
            _parameterDependencies = parameterDependencies;
        }

        internal static Task<TypeIdInfo> CreateAsync(TypeIdInfoRegistrationData data)
        {
            // Task.Run keeps loading off the caller, so Register returns before loading ends;
            // exceptions surface only where the task is awaited or its Result read.
            return Task.Run(async () =>
            {
                ParameterSet.ParameterSet? parameterSet = null;
                if (data.ParameterSetName.IsNotNullOrEmpty())
                {
                    parameterSet = ParameterSet.ParameterSet.OpenFromName(data.ParameterSetName, data.ConfigureType?.GetTypeInfo().Assembly);
                    // The optional callback runs once after the set loads and before dependencies
                    // are loaded, so it can adjust the set they are read against.
                    if (data.OnParameterSetLoadedAsync != null)
                    {
                        await data.OnParameterSetLoadedAsync!(parameterSet).ConfigureAwait(false);
                    }
                }

                ParameterDependencies? parameterDependencies = null;
                if (data.ParameterDependenciesName.IsNotNullOrEmpty())
                {
                    // Dependencies are bound to the loaded parameter set, which is null when no
                    // set name was given.
                    parameterDependencies = ParameterDependencies.Load(
                        data.ParameterDependenciesName!,
                        data.ConfigureType?.GetTypeInfo().Assembly,
                        parameterSet);
                }

                return new TypeIdInfo(data, parameterSet, parameterDependencies);
            });
        }

        /// <summary>
        /// The name comes from the registration delegate, called anew on each request.
        /// </summary>
        internal string GetDeviceProductName(CultureInfo? culture = null) => _data.ProductName(culture);

        internal string[] GetDeviceProductIdentifier() => _data.ProductIdentifier;

        internal ParameterSet.ParameterSet? GetParameterSet() => _parameterSet;

        internal IParameterDependencies GetParameterDependencies() => _parameterDependencies;
    }
}
