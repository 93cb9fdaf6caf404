using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Embedded resources are found by the end of their name, so the namespace prefix the build
    /// puts in front does not matter, e.g. "Data.xml" finds "X.ParameterSet.Data.xml".
    /// </summary>
    public static class AssemblyExtensions
    {
        /// <summary>
        /// The first manifest resource name ending with nameEnd, or null.
        /// </summary>
        public static string GetManifestResourceNameEndsWith(this Assembly assembly, string nameEnd)
            => assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith(nameEnd, StringComparison.Ordinal));

        /// <summary>
        /// The stream of the first manifest resource whose name ends with nameEnd, or null.
        /// </summary>
        public static Stream GetManifestResourceStreamEndsWith(this Assembly assembly, string nameEnd)
        {
            var name = assembly.GetManifestResourceNameEndsWith(nameEnd);
            return name == null ? null : assembly.GetManifestResourceStream(name);
        }

        /// <summary>
        /// Runs action on the resource stream and disposes it; defaultValue if no resource matches.
        /// </summary>
        public static T DoOnManifestResourceStreamEndsWith<T>(this Assembly assembly, string nameEnd, Func<Stream, T> action, T defaultValue)
        {
            using (var stream = assembly.GetManifestResourceStreamEndsWith(nameEnd))
            {
                return stream == null ? defaultValue : action(stream);
            }
        }

        /// <summary>
        /// The zipped form of a resource is named like the content plus ".zip", e.g.
        /// "Variants.xml.zip", and holds the content as its first entry. Runs action on that entry;
        /// defaultValue if no resource matches.
        /// </summary>
        public static T DoOnZippedManifestResourceStreamEndsWith<T>(this Assembly assembly, string nameEnd, Func<Stream, T> action, T defaultValue)
        {
            return assembly.DoOnManifestResourceStreamEndsWith(nameEnd + ".zip", stream =>
            {
                using (var archive = new ZipArchive(stream))
                using (var entryStream = archive.Entries.First().Open())
                {
                    return action(entryStream);
                }
            }, defaultValue);
        }

        /// <summary>
        /// The types of the assembly; types that fail to load are left out instead of throwing.
        /// </summary>
        public static IEnumerable<TypeInfo> GetLoadableTypes(this Assembly assembly)
        {
            try
            {
                return assembly.DefinedTypes.ToList();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(x => x != null).Select(x => x.GetTypeInfo()).ToList();
            }
        }

        /// <summary>
        /// The base types from the direct base up to object; the type itself is not included.
        /// </summary>
        public static IEnumerable<TypeInfo> GetBaseTypes(this TypeInfo type)
        {
            for (var baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
                yield return baseType.GetTypeInfo();
        }
    }
}
